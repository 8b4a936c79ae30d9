/*
 * Receives a registered window message that carries a disk sensor status and mirrors that status
 * into the shared DeviceInfoViewModel and the 3D model. OnSourceInitialized attaches WndProc to
 * the window's Win32 message stream once its handle exists. WndProc acts only while
 * DeviceInfoViewModel.IsEnable is true, and maps the status code in wParam to a status text, a
 * text brush, a heart icon and the model's rotation and animation flags.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using TosUILibrary;
using TosUILibrary.Base;


namespace ZenteRa
{
    /// <summary>
    /// RevMsgWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RevMsgWindow : Window
    {
        public RevMsgWindow()
        {
            InitializeComponent();
        }

        #region 窗体消息处理

        /// <summary>
        /// SENSOR_STATUS
        /// </summary>
        private enum SENSOR_STATUS : int
        {
            /// <summary>
            /// Integer codes compared with wParam of the registered message; any code outside 0 to
            /// 4 falls to the default case and changes nothing.
            /// </summary>
            HDD_STATUS_UNKNOWN = 0,
            HDD_STATUS_ACTIVE = 1,
            HDD_STATUS_HEADPARK = 2,
            HDD_STATUS_DISABLE_OFF = 3,
            HDD_STATUS_DISABLE_UNINSTALL = 4,
        }

        /// <summary>
        /// WM_HDDPTROTECTION_STATUS
        /// </summary>
        private int WM_HDDPTROTECTION_STATUS = Win32Type.RegisterWindowMessage("TPHM_WM_NOTIFY_HDDSTATUS");

        /// <summary>
        /// OnSourceInitialized
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The HwndSource exists only after the source is initialized, which is why the hook is
            // added here and not in the constructor; from then on it sees every message sent to
            // this window.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(new HwndSourceHook(WndProc));
        }

        /// <summary>
        /// WndProc
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // While IsEnable is false, status messages are ignored entirely and the display keeps
            // whatever state it last had.
            if (DeviceInfoViewModel.IsEnable)
            {
                if (msg == WM_HDDPTROTECTION_STATUS)
                {
                    // wParam carries the status code; the cast to int narrows the pointer-sized
                    // value before it is compared.
                    switch ((int)wParam)
                    {
                        // Unknown, disable-off and disable-uninstall look the same: gray text,
                        // gray heart, no rotation and no animation. Only the resource text
                        // differs.
                        case (int)SENSOR_STATUS.HDD_STATUS_UNKNOWN:
                            DeviceInfoViewModel.deviceInfoViewModel.Status3D = (string)Application.Current.FindResource("IDS_BATTERYSTATUS_UNKNOWN");
                            DeviceInfoViewModel.deviceInfoViewModel.Text3DColor = Brushes.Gray;
                            DeviceInfoViewModel.deviceInfoViewModel.D3DStatusSource = new Uri("UserControl/Heart_Gray.xaml", UriKind.RelativeOrAbsolute);
                            Disk3DSensorHelper.SetRotationFlag(false);
                            Disk3DSensorHelper.DisableAnimation(true);
                            break;

                        // Active is the only state that both rotates the model and enables
                        // animation.
                        case (int)SENSOR_STATUS.HDD_STATUS_ACTIVE:
                            DeviceInfoViewModel.deviceInfoViewModel.Status3D = (string)Application.Current.FindResource("IDS_ACTIVE");
                            DeviceInfoViewModel.deviceInfoViewModel.Text3DColor = (Brush)Application.Current.FindResource("TextBrush");
                            DeviceInfoViewModel.deviceInfoViewModel.D3DStatusSource = new Uri("UserControl/Heart_Blue.xaml", UriKind.RelativeOrAbsolute);
                            Disk3DSensorHelper.SetRotationFlag(true);
                            Disk3DSensorHelper.DisableAnimation(false);
                            break;

                        // Head-park keeps the normal text brush and blue heart of the active state
                        // but stops rotation and animation.
                        case (int)SENSOR_STATUS.HDD_STATUS_HEADPARK:
                            DeviceInfoViewModel.deviceInfoViewModel.Status3D = (string)Application.Current.FindResource("IDS_HEADPARK");
                            DeviceInfoViewModel.deviceInfoViewModel.Text3DColor = (Brush)Application.Current.FindResource("TextBrush");
                            DeviceInfoViewModel.deviceInfoViewModel.D3DStatusSource = new Uri("UserControl/Heart_Blue.xaml", UriKind.RelativeOrAbsolute);
                            Disk3DSensorHelper.SetRotationFlag(false);
                            Disk3DSensorHelper.DisableAnimation(true);
                            break;

                        case (int)SENSOR_STATUS.HDD_STATUS_DISABLE_OFF:
                            DeviceInfoViewModel.deviceInfoViewModel.Status3D = (string)Application.Current.FindResource("IDS_DISABLEOFF");
                            DeviceInfoViewModel.deviceInfoViewModel.Text3DColor = Brushes.Gray;
                            DeviceInfoViewModel.deviceInfoViewModel.D3DStatusSource = new Uri("UserControl/Heart_Gray.xaml", UriKind.RelativeOrAbsolute);
                            Disk3DSensorHelper.SetRotationFlag(false);
                            Disk3DSensorHelper.DisableAnimation(true);
                            break;

                        case (int)SENSOR_STATUS.HDD_STATUS_DISABLE_UNINSTALL:
                            DeviceInfoViewModel.deviceInfoViewModel.Status3D = (string)Application.Current.FindResource("IDS_DISABLEUNINSTALL");
                            DeviceInfoViewModel.deviceInfoViewModel.Text3DColor = Brushes.Gray;
                            DeviceInfoViewModel.deviceInfoViewModel.D3DStatusSource = new Uri("UserControl/Heart_Gray.xaml", UriKind.RelativeOrAbsolute);
                            Disk3DSensorHelper.SetRotationFlag(false);
                            Disk3DSensorHelper.DisableAnimation(true);
                            break;

                        default:
                            // Do nothing.
                            break;
                    }
                }
            }
            // handled is never set, so WPF and the default window procedure still process every
            // message, and this return value is not used.
            return IntPtr.Zero;
        }
        #endregion
    }
}
