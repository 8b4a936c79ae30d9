/*
 * Hosts a 3D disk model in a WPF user control. The constructor replaces the XAML content with a
 * Disk3DHost sized from grid and registers a Loaded handler. When the control loads, and only if
 * DeviceInfoViewModel.IsSupport3D is set, the handler sizes and starts the model through
 * Disk3DSensorHelper, at most once per control. The latest control constructed is kept in the
 * static instance field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ZenteRa;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using TosUILibrary;

namespace ZenteRa
{
    /// <summary>
    /// Disk3DSensor.xaml 的交互逻辑
    /// </summary>
    public partial class Disk3DSensor : UserControl
    {
        /// <summary>
        /// D3D控制管理类实例。
        /// </summary>
        private Disk3DHost disk3DHost;

        /// <summary>
        /// 是否已经启动3D模型。
        /// </summary>
        private bool Is3DRun = false;

        /// <summary>
        /// singleton
        /// </summary>
        public static Disk3DSensor instance;

        /// <summary>
        /// Disk3DSensor
        /// </summary>
        public Disk3DSensor()
        {
            InitializeComponent();
            // Each new control overwrites instance, so it always refers to the most recently
            // constructed one.
            instance = this;

            //创建D3D控制宿主区域。
            disk3DHost = new Disk3DHost(grid.Height, grid.Width);
            // The host's size was taken from grid's Height and Width, which are read before grid
            // is replaced as the content.
            this.Content = disk3DHost;

            this.Loaded += new RoutedEventHandler(Disk3DSensor_Loaded);
        }

        private void Disk3DSensor_Loaded(object sender, RoutedEventArgs e)
        {
            //启动3D模型。
            LogHelper.WriteWithMethod("Begin");
            // Is3DRun prevents starting the model again when Loaded fires more than once, for
            // example when the control is added to the tree again.
            if (DeviceInfoViewModel.IsSupport3D && !Is3DRun)
            {
                IntPtr window_handle = new WindowInteropHelper(MainWindow.instance).Handle;
                IntPtr d3d_handle = disk3DHost.Handle;
                // Pixel size = (layout size + 1) × Win32Type.dDpi × zoom rate. For example, a
                // 200-wide grid with dDpi 1.25 and zoom 1 gives 201 × 1.25 = 251.25, which
                // Convert.ToUInt32 rounds to 251.
                uint width = Convert.ToUInt32((grid.Width + 1) * Win32Type.dDpi * TLPWindow.GetZoomRate());
                uint height = Convert.ToUInt32((grid.Height + 1) * Win32Type.dDpi * TLPWindow.GetZoomRate());

                try
                {
                    //指定3D显示窗口的大小。
                    Disk3DSensorHelper.SetDisplaySize(width, height);

                    //根据显卡的信息判断3D模型文件地址。
                    Disk3DSensorHelper.InitPlus3DEnvironment();

                    bool bret = Disk3DSensorHelper.Create(window_handle, d3d_handle);
                    // A false result from Create leads to the path that starts the model; a true
                    // result hides the main window, shows an error box and shuts the application
                    // down.
                    if (bret == false)
                    {
                        if (DeviceInfoViewModel.IsEnable)
                        {
                            Disk3DSensorHelper.SetTooltipText((string)Application.Current.FindResource("IDS_GUIDE_HDDPROTECTION"));
                        }

                        //指定3D模型窗口的大小。
                        Disk3DSensorHelper.SetObjectSize(MainWindow.SIZE3D);

                        //启用3D模型显示。
                        Disk3DSensorHelper.Start3dv(window_handle);

                        // The tooltip above and the animation both follow
                        // DeviceInfoViewModel.IsEnable, so a disabled device shows a static model
                        // with no tooltip.
                        if (DeviceInfoViewModel.IsEnable)
                        {
                            Disk3DSensorHelper.DisableAnimation(false);
                        }
                        else
                        {
                            Disk3DSensorHelper.DisableAnimation(true);
                        }

                        // Set only on this path, so after a caught exception Is3DRun stays false
                        // and a later Loaded tries again.
                        Is3DRun = true;
                    }
                    else
                    {
                        //没有支持3D模型显示的显卡时，弹出对话框说明此特性不可用，然后退出APP。
                        MainWindow.instance.Hide();

                        TMessageBox.Show(
                           (string)Application.Current.FindResource("IDS_ERROR_D3D")
                           , (string)Application.Current.FindResource("IDS_TITLE"), MessageBoxButton.OK, MessageBoxImage.None);

                        Application.Current.Shutdown();
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the helper calls are logged and swallowed, which leaves the
                    // control without a running model.
                    LogHelper.WriteException(ex);
                }
            }
            LogHelper.WriteWithMethod("end");
        }
    }
}
