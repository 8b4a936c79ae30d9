/*
 * Builds the device information panel in its constructor. It binds the shared view model, embeds a
 * 3D disk sensor when supported, shows one of two layouts depending on IsEnable, and reveals one
 * disk image chosen by the reported disk count.
 */
using System.Windows;
using System.Windows.Controls;
using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// DeviceInfo.xaml 的交互逻辑
    /// </summary>
    public partial class DeviceInfo : UserControl
    {
        private Disk3DSensor disk3DSensor;
        /// <summary>
        /// Holds the most recently constructed panel so other code can reach it.
        /// </summary>
        public static DeviceInfo instance;

        public DeviceInfo()
        {
            this.InitializeComponent();
            instance = this;
            LogHelper.WriteWithMethod("Begin");

            this.DataContext = DeviceInfoViewModel.GetViewModel();

            //Set 3D disk sensor
            if (DeviceInfoViewModel.IsSupport3D)
            {
                if (this.disk3DSensor == null)
                {
                    this.disk3DSensor = new Disk3DSensor();
                }
                this.contentControl.Content = this.disk3DSensor;
            }
            //set layout
            if (DeviceInfoViewModel.IsEnable)
            {
                layout.Visibility = Visibility.Visible;
                // Hidden, unlike Collapsed, keeps the other layout's space reserved in the panel.
                layout1.Visibility = Visibility.Hidden;
            }
            else
            {
                layout.Visibility = Visibility.Hidden;
                layout1.Visibility = Visibility.Visible;
            }

            //Set disk display count
            if (DeviceInfoViewModel.diskinfo.dwDiskNum == 1)
            {
                // Only one of disk1, disk2 or disk3 is made visible: a count of 2 shows disk2
                // alone, a count of 5 shows disk3, and a count of 0 shows none.
                this.disk1.Visibility = Visibility.Visible;
            }
            if (DeviceInfoViewModel.diskinfo.dwDiskNum == 2)
            {
                this.disk2.Visibility = Visibility.Visible;
            }
            if (DeviceInfoViewModel.diskinfo.dwDiskNum >= 3)
            {
                this.disk3.Visibility = Visibility.Visible;
            }
            LogHelper.WriteWithMethod("end");
        }
    }
}
