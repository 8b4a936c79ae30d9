/*
 * Link-button user control that, on Loaded, gets a LinkButtonViewModel and shows at most one of
 * seven layouts, Layout1 to Layout7. It also moves keyboard focus to that layout's PHideBtn. The
 * choice depends on App.IsWin7, DeviceInfoViewModel.BIOSType, DeviceInfoViewModel.IsEnable and
 * App.IsAIO. The constructor records each new instance in a static field.
 */
using TosUILibrary.Helper;
using System.Windows;
using System.Windows.Controls;

namespace ZenteRa
{
    /// <summary>
    /// PLinkButton.xaml 的交互逻辑
    /// </summary>
    public partial class PLinkButton : UserControl
    {
        /// <summary>
        /// Static field that holds the most recently constructed control. A later instance
        /// overwrites it.
        /// </summary>
        public static PLinkButton instance;
        public PLinkButton()
        {
            InitializeComponent();
            instance = this;
            this.Loaded += new RoutedEventHandler(PLinkButton_Loaded);
        }

        private void PLinkButton_Loaded(object sender, RoutedEventArgs e)
        {
            LogHelper.WriteWithMethod("Begin");
            // The data context is set on Loaded rather than in the constructor, so bindings
            // resolve only once the control is in the tree.
            this.DataContext = new LinkButtonViewModel();

            // On Windows 7 with IsEnable true, AIO shows Layout7 and other machines show Layout1.
            // When IsEnable is false, no layout is made visible.
            if (App.IsWin7)
            {
                if (DeviceInfoViewModel.IsEnable == true)
                {
                    if (App.IsAIO)
                    {
                        this.Layout7.Visibility = Visibility.Visible;
                        this.PHideBtn7.Focus();
                    }
                    else
                    {
                        this.Layout1.Visibility = Visibility.Visible;
                        this.PHideBtn1.Focus();
                    }
                }
                    
            }
            else  if (DeviceInfoViewModel.BIOSType == 512)
            {
               
                // On other versions with BIOSType 512, an enabled AIO shows Layout6 and an enabled
                // non-AIO shows Layout2. When disabled, Layout4 shows.
                if (DeviceInfoViewModel.IsEnable == true)
                {
                    if (App.IsAIO)
                    {
                        this.Layout6.Visibility = Visibility.Visible;
                        this.PHideBtn6.Focus();
                    }
                    else
                    {
                        this.Layout2.Visibility = Visibility.Visible;
                        this.PHideBtn2.Focus();
                    }

                }
                else
                {
                    this.Layout4.Visibility = Visibility.Visible;
                    this.PHideBtn4.Focus();
                }

            }
            else
            {
                // For any other BIOS type, AIO is not checked: enabled shows Layout3 and disabled
                // shows Layout5.
                if (DeviceInfoViewModel.IsEnable == true)
                {
                    this.Layout3.Visibility = Visibility.Visible;
                    this.PHideBtn3.Focus();
                }
                else
                {
                    this.Layout5.Visibility = Visibility.Visible;
                    this.PHideBtn5.Focus();
                }
            }
            LogHelper.WriteWithMethod("end");
        }


    }
}
