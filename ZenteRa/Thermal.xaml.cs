/*
 * Shows the thermal dialog as a single instance tracked by static instance and IsOpen fields,
 * which MainWindow checks before creating another. When its template is applied and again on every
 * display or setting change, the window reads the screen DPI into Win32Type.dDpi, reads the work
 * area and picks its size and position. It is sized from the main window's zoom rate and centered
 * on that window when MainWindow.hwnd is set, or shrunk to fit and centered in the work area
 * otherwise. The top border drags the window by mouse or touch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
using TosUILibrary;
using TosUILibrary.Base;
using System.Diagnostics;
using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Thermal.xaml 的交互逻辑
    /// </summary>
    public partial class Thermal : Window
    {
        /// <summary>
        /// Private message that starts the main window through App.instance.startWindow when it
        /// does not exist yet.
        /// </summary>
        public const int ShowSubWnd = 0x07d1;

        /// <summary>
        /// Design size of the dialog in device-independent units; physical size is this times dDPI,
        /// so 500 by 260 at dDPI 1.5 needs 750 by 390 pixels.
        /// </summary>
        private const double MaxW = 500.0;//定义对话框窗口的最大、最小值，便于构造缩放功能
        private const double MaxH = 260.0;

        /// <summary>
        /// Static, so the last measured work area is shared by every Thermal instance.
        /// </summary>
        internal static Rectangle gLastWorkArea;//记录源用户屏幕工作区大小
        internal Rectangle currWorkArea = new Rectangle();//记录当前系统屏幕工作区大小
        public static Thermal instance = null;
        public static bool IsOpen = false;

        /// <summary>
        /// Fraction to shrink by, from isZoomView; 0 means no shrinking.
        /// </summary>
        internal static double dZoomRate = 0.0;//缩放系数

        public Thermal()
        {
            InitializeComponent();
            instance = this;
            this.Loaded += Thermal_Loaded;
            topborder.TouchDown += new EventHandler<TouchEventArgs>(topBorder_TouchDown);
            topborder.TouchEnter += new EventHandler<TouchEventArgs>(topBorder_TouchEnter);
            topborder.TouchMove += new EventHandler<TouchEventArgs>(topBorder_TouchMove);
        }

        /// <summary>
        /// DragMove throws InvalidOperationException unless the left mouse button is pressed; every
        /// exception in the three touch handlers is discarded, so a touch that cannot start a drag
        /// does nothing.
        /// </summary>
        private void topBorder_TouchMove(object sender, TouchEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_TouchEnter(object sender, TouchEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_TouchDown(object sender, TouchEventArgs e)
        {
            try
            {
                this.DragMove();
            }
            catch (Exception)
            {
            }
        }

        void Thermal_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = new ThermalViewModel();
            this.topborder.MouseLeftButtonDown += new MouseButtonEventHandler(topborder_MouseLeftButtonDown);
            // MainWindow and App code check this flag before creating another Thermal; nothing in
            // this class resets it.
            IsOpen = true;
            this.hideBtn.Focus();
        }

        //拖动主窗口
        void topborder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
            catch (SystemException ex)
            {
                LogHelper.WriteException(ex);
            }
        }

        //获取DPI数值，构造缩放的依据
        internal void GetDisplayDPI(ref double dDPI)
        {
            // GetDeviceCaps LOGPIXELSX gives logical pixels per inch, so 144 becomes a factor of
            // 1.5 after division by 96.
            Win32Type.SetProcessDPIAware();
            IntPtr hdc = Win32Type.GetDC(IntPtr.Zero);
            dDPI = Win32Type.GetDeviceCaps(hdc, (int)Win32Type.DeviceCap.LOGPIXELSX);
            Win32Type.ReleaseDC(IntPtr.Zero, hdc);
            dDPI = dDPI / 96;
        }

        //获取当前系统的工作区大小
        internal void GetCurWorkArea(ref Rectangle workAreaRect)
        {
            // Uses the screen holding the process's main window, not necessarily the screen
            // holding this dialog.
            workAreaRect = System.Windows.Forms.Screen.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
        }

        //构造可缩放窗口
        internal bool isZoomView(Rectangle workArea, double dDPI, ref double zoomRate)
        {
            bool bZConfig = false;
            double zW = 0.0;
            double zH = 0.0;
            zoomRate = 0.0;

            // Each axis that overflows gets a shrink fraction with a 40-pixel margin, and the
            // larger fraction wins. Example at dDPI 1.5 with a 700 by 380 work area: zW = (750 -
            // 700 + 40) / 750 = 0.12 and zH = (390 - 380 + 40) / 390 ≈ 0.128, so zoomRate ≈ 0.128.
            if (MaxW * dDPI > workArea.Width)
            {
                zW = (MaxW * dDPI - workArea.Width + 40.0) / (MaxW * dDPI);//定义出将主程序是否缩放以及缩放的大小
                bZConfig = true;
            }

            if (MaxH * dDPI > workArea.Height)
            {
                zH = (MaxH * dDPI - workArea.Height + 40.0) / (MaxH * dDPI);
                bZConfig = true;
            }

            zoomRate = (zW > zH) ? zW : zH;

            return bZConfig;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Runs before the window is first shown, so it opens already sized and placed.
            InitWindowsPosition();
        }


        //初始化窗口位置和开启方式
        internal void InitWindowsPosition()
        {
            // Win32Type.dDpi is passed by ref, so this refreshes the shared static DPI factor that
            // MainWindow and LinkButtonViewModel also read.
            dZoomRate = 0.0;
            GetDisplayDPI(ref Win32Type.dDpi);
            GetCurWorkArea(ref currWorkArea);

            gLastWorkArea = currWorkArea;
            // Both outer branches handle a known main window identically; isZoomView's rate only
            // matters when MainWindow.hwnd is still zero.
            if (isZoomView(gLastWorkArea, Win32Type.dDpi, ref dZoomRate))
            {
                if (MainWindow.hwnd != IntPtr.Zero)
                {
                    double w = this.MaxWidth * TLPWindow.GetZoomRate();
                    double h = this.MaxHeight * TLPWindow.GetZoomRate();
                    this.Width = w;
                    this.Height = h;
                    this.viewbox.Width = w;
                    this.viewbox.Height = h;

                    if (MainWindow.instance.WindowState == System.Windows.WindowState.Minimized)
                    {
                        // Work-area pixels are divided by dDPI to get device-independent units.
                        // Example: top 0, height 1040 at dDPI 1.0, dialog height 260 gives Top =
                        // 390.
                        this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                        this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                    }
                    else if (TLPWindow.IsLandspace)
                    {
                        // In landscape, 187 is added to the main window width before centering,
                        // which shifts the dialog right by 93.5 units.
                        this.Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187.0 - this.Width) / 2;
                        this.Top = MainWindow.instance.Top + (MainWindow.instance.Height - this.Height) / 2;
                    }
                    else
                    {
                        this.Left = MainWindow.instance.Left + (MainWindow.instance.Width - this.Width) / 2;
                        this.Top = MainWindow.instance.Top + (MainWindow.instance.Height - this.Height) / 2;
                    }
                }
                else
                {
                    // With the example rate 0.128 the factor is 0.872, giving 436 by about 226.7.
                    double dwh = (1.0 - dZoomRate);
                    this.Width = MaxW * dwh;
                    this.Height = MaxH * dwh;
                    this.viewbox.Width = MaxW * dwh;
                    this.viewbox.Height = MaxH * dwh;
                    //左上角基于当前窗口工作区域计算
                    this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                    this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                }
            }
            else
            {
                if (MainWindow.hwnd != IntPtr.Zero)
                {
                    double w = this.MaxWidth * TLPWindow.GetZoomRate();
                    double h = this.MaxHeight * TLPWindow.GetZoomRate();
                    this.Width = w;
                    this.Height = h;
                    this.viewbox.Width = w;
                    this.viewbox.Height = h;

                    if (MainWindow.instance.WindowState == System.Windows.WindowState.Minimized)
                    {
                        this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                        this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                    }
                    else if (TLPWindow.IsLandspace)
                    {
                        this.Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187.0 - this.Width) / 2;
                        this.Top = MainWindow.instance.Top + (MainWindow.instance.Height - this.Height) / 2;
                    }
                    else
                    {
                        this.Left = MainWindow.instance.Left + (MainWindow.instance.Width - this.Width) / 2;
                        this.Top = MainWindow.instance.Top + (MainWindow.instance.Height - this.Height) / 2;
                    }
                }
                else
                {
                    this.Width = MaxW;
                    this.Height = MaxH;
                    this.viewbox.Width = MaxW;
                    this.viewbox.Height = MaxH;
                    this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                    this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                }
            }
        }

        //窗口消息处理方法，绑定指定在任务栏菜单上的消息和处理方法
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            source.AddHook(new System.Windows.Interop.HwndSourceHook(this.WndProc));
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case Win32Type.WM_DISPLAYCHANGE:
                case 0x001A://WM_SETTINGCHANGE
                    InitWindowsPosition();
                    // Each assignment changes MaxWidth or Width and then restores it, so the final
                    // size is unchanged but WPF processes each change after the repositioning.
                    this.MaxWidth = this.MaxWidth + 1;
                    this.Width = this.Width + 1;
                    this.Width = this.Width - 1;
                    this.MaxWidth = this.MaxWidth - 1;
                    break;
                case ShowSubWnd:
                    if (MainWindow.instance == null)
                    {
                        App.instance.startWindow();
                    }
                    // The message is marked handled even when the main window already exists and
                    // nothing is started.
                    handled = true;
                    break;
            }
            return IntPtr.Zero;
        }



    }
}
