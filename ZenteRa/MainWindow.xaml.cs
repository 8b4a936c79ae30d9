/*
 * Runs the main window and routes Win32 messages to it. On load it records its handle and instance
 * in statics that dialogs read, pings a separate window found by class and title, brings itself to
 * the front and takes ownership of any dialog already open. A hook added in OnSourceInitialized
 * handles a registered message that opens dialogs, as well as restore requests, DPI and setting
 * changes that resize the 3D disk object and reset focus, gravity vectors, mouse events over the
 * 3D view and resume from sleep. Closing logs the session length and kills the process, and F1
 * opens a DPI-specific help page.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TosUILibrary;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using ZenteRa.Helper;
namespace ZenteRa
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : TLPWindow
    {
        const double DIP_150 = 1.5;
        const double DIP_185 = 1.85;

        /// <summary>
        /// Private message ids that WndProc handles: gravity data to forward to the 3D view and a
        /// request to rebuild the 3D environment.
        /// </summary>
        internal const Int32 GRAVITY_CHANGED = 0x1401;
        internal const Int32 FAILED_RANDER_3D_ENVIRONMENT = 0x1402;

        /// <summary>
        /// Restores the window from minimized; Thermal uses the neighbouring value 0x07d1 for its
        /// own message.
        /// </summary>
        internal const Int32 WindowShow = 0x07d0;//从Tray switch到Home和关闭Dialog后，恢复Mainwindow显示

        internal const Int32 WM_APP = 0x8000;
        internal const Int32 WM_APP_UPDATEWND = WM_APP + 1;
        internal const int WM_POWERBROADCAST = 0x218;//电源管理消息，WM_POWERBROADCAST从系统睡眠后返回的消息
        internal const int PBT_APMRESUMECRITICAL = 0x06;
        internal const int PBT_APMRESUMESUSPEND = 0x07;
        internal const int PBT_APMRESUMESTANDBY = 0x08;

        /// <summary>
        /// Mouse notifications about the 3D view arrive as these message ids and are handled in
        /// WndProc rather than as WPF mouse events.
        /// </summary>
        private const int WM_POST_MOUSEENTER = 0xC2DD;//自定义的鼠标在3D窗口上方移动
        private const int WM_POST_MOUSELEAVE = 0xC26A;//自定义的鼠标离开3D窗口
        private const int WM_POST_MOUSELEFTCLICK = 0xC2D9;//自定义的鼠标点击3D窗口

        /// <summary>
        /// Base edge size of the 3D object, scaled by the zoom rate on each setting change; at a
        /// rate of 1.5 it becomes 198.
        /// </summary>
        internal const int SIZE3D = 132;

        /// <summary>
        /// Zero until MainWindow_Loaded runs; Thermal.InitWindowsPosition checks it to decide
        /// whether to center on this window or on the work area.
        /// </summary>
        public static IntPtr hwnd = IntPtr.Zero;
        public static MainWindow instance = null;

        /// <summary>
        /// Set by WndProc when WM_SETTINGCHANGE arrives while minimized; nothing in this class
        /// clears it.
        /// </summary>
        internal bool MinAndDisplayChanged = false;
        const string GARNORAClassName = "TPCHWMsg";
        const string GARNORAWindowName = "GARNORAWarnMsg";
        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process, so
        /// another process can post these ids to this window.
        /// </summary>
        public static int WM_SHOW_DIALOG = Win32Type.RegisterWindowMessage("TPHM_SHOW_MESSAGE_DIALOG");//是一个Window消息，进程间通讯
        public static int WM_TPHM_ACTIVE_STATUES = Win32Type.RegisterWindowMessage("TPHM_WM_ACTIVATE_STATUES");//是一个Window消息，进程间通讯,重新获取消息

        //消息所带参数
        public enum DialogType
        {
            About_Dialog,
            BatteryInformation_Dialog,
            Thermal_Dialog
        }
        /// <summary>
        /// Field layout must match the memory pointed to by wParam in GRAVITY_CHANGED, because the
        /// struct is read with PtrToStructure and copied without its fields being read.
        /// </summary>
        struct C3dvRadianXYZ
        {
            float RadianX;
            float RadianY;
            float RadianZ;
        }

        public MainWindow()
        {
            this.InitializeComponent();
            instance = this;
            this.Loaded += MainWindow_Loaded;
        }
        /// <summary>
        /// Set when the window loads and subtracted from the close time to give the session length
        /// in seconds.
        /// </summary>
        DateTime StartTime;
        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            StartTime = DateTime.Now;
            hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            //Bug934079 启动HMonitor主程序(启动后点击TrayIcon切换显示)，进入睡眠再唤醒，TrayIndicator图标显示异常 激活托盘图标
            int GARNORAHandle = 0;
            // FindWindow returns 0 when no such window exists, and the message is posted only when
            // one is found; PostMessage does not wait for it to be processed.
            GARNORAHandle = Win32Type.FindWindow(GARNORAClassName, GARNORAWindowName);
            if (GARNORAHandle != 0)
            {
                Win32Type.PostMessage((IntPtr)GARNORAHandle, WM_TPHM_ACTIVE_STATUES, IntPtr.Zero, IntPtr.Zero);//是一个Window消息
            }

            //每次MainWindow_Loaded()指示激活SOLVIMEX PC Health Monitor主窗口
            //此两行代码列Bug555822
            this.Topmost = true;
            // Switching Topmost on and then off raises the window above others without leaving it
            // permanently topmost.
            this.Topmost = false;

            //解决主窗口被盖住，打开dialog窗体之后，切换tray到主窗体将dialog窗体盖住的问题
            if (About.IsOpen)
            {
                About.instance.Owner = this;
            }
            if (BatteryInformation.IsOpen)
            {
                BatteryInformation.instance.Owner = this;
            }
            if (Thermal.IsOpen)
            {
                Thermal.instance.Owner = this;
            }

            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Launch", "", "", 0);
        }

        protected override void OnStateChanged(EventArgs e)
        {
            base.OnStateChanged(e);
            if (this.WindowState == WindowState.Minimized)
            {
                AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Minimized", "Click", "", 0);
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            //为了传入自定义的Message消息定义了一个Hook
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            // The hook sees each message before WPF handles it; setting handled to true stops
            // further processing.
            source.AddHook(new System.Windows.Interop.HwndSourceHook(this.WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //此处处理指定来自任务栏托盘菜单的消息
            if (msg == MainWindow.WM_SHOW_DIALOG)
            {
                // Values other than the three DialogType members are ignored, and the registered
                // message then falls through to the second switch, which ignores it as well.
                switch ((int)wParam)
                {
                    case (int)MainWindow.DialogType.About_Dialog:
                        if (!About.IsOpen)
                        {
                            About dlgAbout = new About();//要求此句应该放在此处,否则About.IsOpen无法被检测到
                            dlgAbout.Owner = this;
                            dlgAbout.Show();
                        }
                        break;
                    case (int)MainWindow.DialogType.BatteryInformation_Dialog:
                        if (!BatteryInformation.IsOpen)
                        {
                            BatteryInformation dlgBatteryInformation = new BatteryInformation();
                            dlgBatteryInformation.Owner = this;
                            dlgBatteryInformation.Show();
                        }
                        break;
                    case (int)MainWindow.DialogType.Thermal_Dialog:
                        if (!Thermal.IsOpen)
                        {
                            Thermal dlgThermal = new Thermal();
                            dlgThermal.Owner = this;
                            dlgThermal.Show();
                        }
                        break;
                }//switch
            }

            switch (msg)
            {
                // The restore request is marked handled whatever the current state, so the default
                // window procedure never sees it.
                case WindowShow:
                    if (this.WindowState == System.Windows.WindowState.Minimized)
                    {
                        this.WindowState = System.Windows.WindowState.Normal;
                    }
                    handled = true;
                    break;
                // Only on Windows 7 is the display change swallowed; elsewhere it passes on to
                // WPF.
                case Win32Type.WM_DISPLAYCHANGE:
                    if (App.IsWin7)
                    {
                        handled = true;
                    }
                    break;
                case 0x001A://WM_SETTINGCHANGE
                    // Example: grid 100 by 60, dDPI 1.5 and zoom rate 1.0 give a position argument
                    // of 153 by 93, because 2 is added to each side before scaling.
                    double dDPI = Win32Type.dDpi;
                    double curZoomRate = GetZoomRate();
                    Disk3DSensorHelper.SetObjectSize(Convert.ToInt32(SIZE3D * curZoomRate));//根据DPI调整3DObject的大小
                    if (Disk3DSensor.instance != null)
                    {
                        Disk3DSensorHelper.Adjust3DPos((int)((Disk3DSensor.instance.grid.Width + 2) * dDPI * curZoomRate), (int)((Disk3DSensor.instance.grid.Height + 2) * dDPI * curZoomRate));
                    }

                    if (this.WindowState == System.Windows.WindowState.Minimized)
                    {
                        this.MinAndDisplayChanged = true;
                    }

                    //主窗口DPI变化后,重新设置隐藏按钮的Focus
                    if (TLPWindow.IsLandspace)
                    {
                        // Breaking here skips only the focus step; resizing and the minimized flag
                        // are already done.
                        if (LLinkButton.instance == null)
                            break;
                        if (App.IsWin7)
                        {
                            if (DeviceInfoViewModel.IsEnable)
                            {
                                LLinkButton.instance.LHideBtn1.Focus();
                            }
                        }
                        else
                        {
                            if (DeviceInfoViewModel.BIOSType == 512)
                            {
                                if (DeviceInfoViewModel.IsEnable)
                                {
                                    LLinkButton.instance.LHideBtn2.Focus();
                                }
                                else
                                {
                                    LLinkButton.instance.LHideBtn4.Focus();
                                }
                            }
                            else
                            {
                                if (DeviceInfoViewModel.IsEnable)
                                {
                                    LLinkButton.instance.LHideBtn3.Focus();
                                }
                                else
                                {
                                    LLinkButton.instance.LHideBtn5.Focus();
                                }
                            }
                        }
                    }
                    else
                    {
                        if (PLinkButton.instance == null)
                            break;
                        if (App.IsWin7)
                        {
                            if (DeviceInfoViewModel.IsEnable)
                            {
                                PLinkButton.instance.PHideBtn1.Focus();
                            }
                        }
                        else
                        {
                            if (DeviceInfoViewModel.BIOSType == 512)
                            {
                                if (DeviceInfoViewModel.IsEnable)
                                {
                                    PLinkButton.instance.PHideBtn2.Focus();
                                }
                                else
                                {
                                    PLinkButton.instance.PHideBtn4.Focus();
                                }
                            }
                            else
                            {
                                if (DeviceInfoViewModel.IsEnable)
                                {
                                    PLinkButton.instance.PHideBtn3.Focus();
                                }
                                else
                                {
                                    PLinkButton.instance.PHideBtn5.Focus();
                                }
                            }
                        }
                    }
                    break;
                case MainWindow.GRAVITY_CHANGED:
                    // wParam must point to readable memory holding three floats. The copy lives in
                    // a new unmanaged block that is freed as soon as GravityChanged returns, so
                    // the helper cannot keep the pointer.
                    C3dvRadianXYZ vector3d = (C3dvRadianXYZ)Marshal.PtrToStructure(wParam, typeof(C3dvRadianXYZ));
                    IntPtr uDataSource3DVect = Marshal.AllocHGlobal(Marshal.SizeOf(vector3d));
                    Marshal.StructureToPtr(vector3d, uDataSource3DVect, true);
                    Disk3DSensorHelper.GravityChanged(uDataSource3DVect);
                    Marshal.FreeHGlobal(uDataSource3DVect);
                    break;
                case MainWindow.FAILED_RANDER_3D_ENVIRONMENT:
                    // Rebuilds the 3D environment on the static handle recorded at load, not the
                    // hook's hwnd parameter.
                    Disk3DSensorHelper.Reset3DEnvironment(hwnd);
                    handled = true;
                    break;
                case 0x0010://WM_CLOSE
                case 0x0012://WM_QUIT
                    // The elapsed time is truncated to whole seconds, so 90.7 s is logged as 90.
                    // Kill then ends the process, so normal WPF shutdown does not follow.
                    DateTime Endtime = DateTime.Now;
                    TimeSpan totaltime = Endtime - StartTime;
                    AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "MainWindow", "Close", "Click", (int)(totaltime.TotalSeconds));
                    Process.GetCurrentProcess().Kill();
                    break;
                // The three mouse messages do nothing while DeviceInfoViewModel.IsEnable is false.
                case WM_POST_MOUSELEFTCLICK:
                    if (!DeviceInfoViewModel.IsEnable)
                        break;

                    // If the tool is missing, a localized error from application resources is
                    // shown instead; the click is logged either way.
                    if (System.IO.File.Exists(@"C:\Program Files\SOLVIMEX\HDD Protection\ThpProp.exe"))
                    {
                        Process.Start(@"C:\Program Files\SOLVIMEX\HDD Protection\ThpProp.exe");
                    }
                    else
                    {
                        TMessageBox.Show(this, (string)Application.Current.FindResource("IDS_ERR_KICKAPL_HDDPROTECTION"), (string)Application.Current.FindResource("IDS_TITLE"));
                    }
                    AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "D3DSensor", "Click", "", 0);
                    break;
                case WM_POST_MOUSELEAVE:
                    if (!DeviceInfoViewModel.IsEnable)
                        break;
                    // Leave shrinks the object by 12 and enter grows it by 12, so the size returns
                    // to its base only when each enter is matched by one leave.
                    Disk3DSensorHelper.SetObjectSize(Disk3DSensorHelper.GetObjectSize() - 12);
                    Disk3DSensorHelper.SetDrawBKTexture(false);
                    break;
                case WM_POST_MOUSEENTER:
                    if (!DeviceInfoViewModel.IsEnable)
                        break;
                    Disk3DSensorHelper.SetObjectSize(Disk3DSensorHelper.GetObjectSize() + 12);
                    Disk3DSensorHelper.SetDrawBKTexture(true);
                    break;
                case MainWindow.WM_POWERBROADCAST:
                    // Only the three resume codes refresh the 3D view; other power events are
                    // ignored.
                    switch ((int)wParam)
                    {
                        case MainWindow.PBT_APMRESUMECRITICAL:
                        case MainWindow.PBT_APMRESUMESUSPEND:
                        case MainWindow.PBT_APMRESUMESTANDBY:
                            Disk3DSensorHelper.Refresh();//通知3D更新
                            break;
                    }
                    break;
                default:
                    break;
            }//switch
            // Zero is returned for every message; only the handled flag tells WPF whether to
            // continue.
            return IntPtr.Zero;
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            // Uses the same DPI-to-page mapping as LinkButtonViewModel.OnHelp, but logs no event.
            if (e.Key == Key.F1)
            {
                String path = String.Empty;
                double dDPI = Win32Type.dDpi;
                if (dDPI < DIP_150)
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Lang\\" + App.langName + @"\index100.hta";
                }
                else if (DIP_150 <= dDPI && dDPI < DIP_185)
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Lang\\" + App.langName + @"\index165.hta";
                }
                else
                {
                    path = AppDomain.CurrentDomain.BaseDirectory + "Lang\\" + App.langName + @"\index200.hta";
                }
                if (System.IO.File.Exists(path))
                {
                    System.Diagnostics.Process.Start(path);
                }
            }
        }
    }
}
