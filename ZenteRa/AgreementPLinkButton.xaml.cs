/*
 * Binds a new LinkButtonViewModel when the control loads. Outside Windows 7 it shows one of two
 * layouts, picked by BIOS type, and focuses that layout's hidden button. It also hooks the
 * layout's pc button so that losing focus moves keyboard focus to rb1 on the agreement information
 * control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenteRa.Helper;
using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// AgreementPLinkButton.xaml 的交互逻辑
    /// </summary>
    public partial class AgreementPLinkButton : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed control so other code can reach it.
        /// </summary>
        public static AgreementPLinkButton instance;

        public AgreementPLinkButton()
        {
            InitializeComponent();
            instance = this;
            // Setup runs on Loaded, which can fire again if the control re-enters a visual tree.
            this.Loaded += new RoutedEventHandler(AgreementPLinkButton_Loaded);
        }

        private void AgreementPLinkButton_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteWithMethod("Begin");
            this.DataContext = new LinkButtonViewModel();

            // On Windows 7 neither layout is made visible here.
            if (App.IsWin7 == false)
            {
                if (DeviceInfoViewModel.BIOSType == 0x200)
                {
                    this.Layout1.Visibility = Visibility.Visible;
                    this.hidebtn1.Focus(); // Agreement timing focus transfer
                    // Removing before adding keeps one subscription even when Loaded runs more
                    // than once.
                    this.pcbtn1.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(pcbtn1_LostKeyboardFocus);
                    this.pcbtn1.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(pcbtn1_LostKeyboardFocus);
                }
                else
                {
                    this.Layout2.Visibility = Visibility.Visible;
                    this.hidebtn2.Focus(); // Agreement timing focus transfer
                    this.pcbtn2.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(pcbtn2_LostKeyboardFocus);
                    this.pcbtn2.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(pcbtn2_LostKeyboardFocus);
                }
            }
            LogHelper.WriteWithMethod("end");
        }

        private void pcbtn2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            AgreementInformation.instance.rb1.Focus();
        }

        private void pcbtn1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            AgreementInformation.instance.rb1.Focus();
        }
    }
}
