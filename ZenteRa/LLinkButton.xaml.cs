/*
 * A link-button control that, on load, binds a LinkButtonViewModel, makes one of seven layout
 * panels visible and focuses that panel's hide button. The panel is chosen from App.IsWin7,
 * DeviceInfoViewModel.IsEnable, DeviceInfoViewModel.BIOSType and App.IsAIO. The static instance
 * refers to the most recently constructed control.
 */
using System.Windows;
using System.Windows.Controls;

using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// LLinkButton.xaml 的交互逻辑
    /// </summary>
    public partial class LLinkButton : UserControl
    {
        public static LLinkButton instance;

        public LLinkButton()
        {
            this.InitializeComponent();
            instance = this;
            this.Loaded += LLinkButton_Loaded;
        }

        void LLinkButton_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteWithMethod("Begin");
            this.DataContext = new LinkButtonViewModel();

            // On Win7 a panel is shown only when the device is enabled: Layout7 for AIO and
            // Layout1 otherwise. A disabled device on Win7 makes nothing visible here.
            if (App.IsWin7)
            {
                if (DeviceInfoViewModel.IsEnable)
                {
                    if (App.IsAIO)
                    {
                        this.Layout7.Visibility = Visibility.Visible;
                        this.LHideBtn7.Focus();
                    }
                    else
                    {
                        this.Layout1.Visibility = Visibility.Visible;
                        this.LHideBtn1.Focus();
                    }
                }
            }
            else
            {
                // BIOSType 0x200 gives Layout6 or Layout2 by AIO when the device is enabled, and
                // Layout4 when it is disabled.
                if (DeviceInfoViewModel.BIOSType == 0x200)
                {
                    if (DeviceInfoViewModel.IsEnable)
                    {
                        if (App.IsAIO)
                        {
                            this.Layout6.Visibility = Visibility.Visible;
                            this.LHideBtn6.Focus();
                        }
                        else
                        {
                            this.Layout2.Visibility = Visibility.Visible;
                            this.LHideBtn2.Focus();
                        }
                    }
                    else
                    {
                        this.Layout4.Visibility = Visibility.Visible;
                        this.LHideBtn4.Focus();
                    }
                }
                else
                {
                    // For other BIOSType values AIO is ignored: Layout3 when the device is
                    // enabled, Layout5 when it is disabled.
                    if (DeviceInfoViewModel.IsEnable)
                    {
                        this.Layout3.Visibility = Visibility.Visible;
                        this.LHideBtn3.Focus();
                    }
                    else
                    {
                        this.Layout5.Visibility = Visibility.Visible;
                        this.LHideBtn5.Focus();
                    }
                }
            }

            LogHelper.WriteWithMethod("end");
        }
    }
}
