/*
 * Link-button control that shows one of two layouts and passes keyboard focus onward. On load it
 * sets a LinkButtonViewModel. Outside Windows 7 it picks Layout1 or Layout2 by
 * DeviceInfoViewModel.BIOSType and focuses that layout's hide button. When focus leaves that
 * layout's pc button, it moves focus to rb1 on AgreementInformation.instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for AgreementLLinkButton.xaml
    /// </summary>
    public partial class AgreementLLinkButton : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed control; AgreementWindow reads it to refocus the
        /// hide buttons.
        /// </summary>
        public static AgreementLLinkButton instance = null;
        public AgreementLLinkButton()
        {
            InitializeComponent();
            instance = this;
            this.Loaded += AgreementLLinkButton_Loaded;
        }

        void AgreementLLinkButton_Loaded(object sender, RoutedEventArgs e)
        {
            TosUILibrary.Helper.LogHelper.WriteWithMethod("Begin");
            DataContext = new LinkButtonViewModel();
            // On Windows 7 neither layout is made visible here.
            if (!App.IsWin7)
            {
                // BIOSType 512 selects Layout1; any other value selects Layout2.
                if (DeviceInfoViewModel.BIOSType == 512)
                {
                    Layout1.Visibility = Visibility.Visible;
                    hidebtn1.Focus();
                    // Removing the handler before adding it keeps a single subscription even if
                    // Loaded fires more than once.
                    pcbtn1.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(pcbtn1_LostKeyboardFocus);
                    pcbtn1.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(pcbtn1_LostKeyboardFocus);
                }
                else
                {
                    Layout2.Visibility = Visibility.Visible; 
                    hidebtn2.Focus();
                    pcbtn2.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(pcbtn2_LostKeyboardFocus);
                    pcbtn2.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(pcbtn2_LostKeyboardFocus);
                }
            }
            TosUILibrary.Helper.LogHelper.WriteWithMethod("end");
        }

        void pcbtn2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // AgreementInformation.instance must already be set when focus leaves the button.
            AgreementInformation.instance.rb1.Focus();
        }

        void pcbtn1_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            AgreementInformation.instance.rb1.Focus();
        }
    }
}
