/*
 * A user control that, once loaded, binds a new AgreementInformationViewModel and steers keyboard
 * focus out of its own controls. When rb3 loses focus, focus moves to okbtn if it is enabled, and
 * otherwise to a button in the landscape or portrait link-button control. When okbtn loses focus,
 * focus goes to that link button. The choice of link button reads shared static state:
 * TLPWindow.IsLandspace, App.IsWin7 and DeviceInfoViewModel.BIOSType.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Resources;

namespace ZenteRa
{
    /// <summary>
    /// AgreementInformation.xaml 的交互逻辑
    /// </summary>
    public partial class AgreementInformation : UserControl
    {
        /// <summary>
        /// Overwritten by each constructor call, so it refers to the most recently built control.
        /// </summary>
        public static AgreementInformation instance;

        public AgreementInformation()
        {
            this.InitializeComponent();
            instance = this;
            this.Loaded += new RoutedEventHandler(AgreementInformation_Loaded);
        }

        void AgreementInformation_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = new AgreementInformationViewModel();

            // Removing each handler before adding it keeps a single subscription if Loaded fires
            // more than once, so one focus loss never runs a handler twice.
            this.rb3.LostKeyboardFocus -= new System.Windows.Input.KeyboardFocusChangedEventHandler(rb3_LostKeyboardFocus);
            this.rb3.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(rb3_LostKeyboardFocus);
            this.okbtn.LostKeyboardFocus -= new System.Windows.Input.KeyboardFocusChangedEventHandler(okbtn_LostKeyboardFocus);
            this.okbtn.LostKeyboardFocus += new System.Windows.Input.KeyboardFocusChangedEventHandler(okbtn_LostKeyboardFocus);
        }

        private void okbtn_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            SetFocusToLinkButton();
        }

        private void rb3_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            // A disabled okbtn cannot take focus, so the link button receives it instead.
            if (this.okbtn.IsEnabled)
            {
                this.okbtn.Focus();
            }
            else
            {
                SetFocusToLinkButton();
            }
        }

        private void SetFocusToLinkButton()
        {
            // Landscape uses AgreementLLinkButton.instance and portrait uses
            // AgreementPLinkButton.instance, so the matching control must already be constructed.
            // On Win7 nothing is focused. BIOSType equal to 0x200 picks pcbtn1, and any other
            // value picks ccbtn.
            if (TosUILibrary.TLPWindow.IsLandspace)
            {
                if (!App.IsWin7)
                {
                    if (DeviceInfoViewModel.BIOSType == 0x200)
                    {
                        AgreementLLinkButton.instance.pcbtn1.Focus();
                    }
                    else
                    {
                        AgreementLLinkButton.instance.ccbtn.Focus();
                    }
                }
            }
            else
            {
                if (!App.IsWin7)
                {
                    if (DeviceInfoViewModel.BIOSType == 0x200)
                    {
                        AgreementPLinkButton.instance.pcbtn1.Focus();
                    }
                    else
                    {
                        AgreementPLinkButton.instance.ccbtn.Focus();
                    }
                }
            }
        }
    }
}
