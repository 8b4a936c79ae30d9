/*
 * Code-behind for the main window: lets the user drag the window by its top border with touch or
 * mouse, and sizes and centres it on the current monitor's working area. The design size is
 * 633×473 units, multiplied by the DPI factor; if that does not fit, it is shrunk by a computed
 * rate. OnApplyTemplate runs the first layout, and the hook added in OnSourceInitialized runs it
 * again on display changes. The layout state is shared: Win32Type.dDpi, currWorkArea and the
 * statics gLastWorkArea and dZoomRate.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using TosUILibrary.Base;
using System.Windows.Forms;

namespace RaltaNix
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Custom message handled in WndProc: it restores a minimized window and brings it to the
        /// front.
        /// </summary>
        internal const Int32 WindowShow = 0x7D0;
        public const Int32 ShowSubWnd = 0x7D1;

        /// <summary>
        /// Design size in device-independent units; isZoomView multiplies it by the DPI factor to
        /// compare it with the pixel-based work area.
        /// </summary>
        private const Double MaxW = 633;
        private const Double MaxH = 473;

        internal System.Drawing.Rectangle currWorkArea = new System.Drawing.Rectangle();
        internal static System.Drawing.Rectangle gLastWorkArea;
        /// <summary>
        /// Shrink fraction from isZoomView, reset to 0 at the start of each InitWindowsPosition; 0
        /// means full size.
        /// </summary>
        internal static double dZoomRate = 0;

        public MainWindow()
        {
            InitializeComponent();

            // 设置数据模型
            DataContext = new MainWindowViewModel();

            // All three touch events start a drag, so the window can be moved by touch on
            // topBorder.
            topBorder.TouchDown += new EventHandler<TouchEventArgs>(topBorder_TouchDown);
            topBorder.TouchEnter += new EventHandler<TouchEventArgs>(topBorder_TouchEnter);
            topBorder.TouchMove += new EventHandler<TouchEventArgs>(topBorder_TouchMove);

            topBorder.MouseLeftButtonDown += new MouseButtonEventHandler(topBorder_MouseLeftButtonDown);
            
        }

        #region 鼠标事件
        private void topBorder_TouchMove(object sender, TouchEventArgs e)
        {
            // The empty catch keeps a DragMove that cannot start, for example with no primary
            // button press in effect, from escaping the handler.
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_TouchEnter(object sender, TouchEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_TouchDown(object sender, TouchEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception)
            {
            }
        }

        private void topBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // DragMove requires the left button to be down; the catch covers the remaining
                // cases because InvalidOperationException derives from SystemException.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    DragMove();
                }
            }
            catch (SystemException)
            {
            }
        }
        #endregion

        /// <summary>
        /// 获取系统DPI
        /// </summary>
        internal void GetDisplayDPI(ref Double dDPI)
        {
            // Declaring the process DPI-aware makes GetDeviceCaps report the real pixels per inch,
            // not a virtualized 96.
            Win32Type.SetProcessDPIAware();
            IntPtr dc = Win32Type.GetDC(IntPtr.Zero);
            dDPI = Win32Type.GetDeviceCaps(dc, (int)Win32Type.DeviceCap.LOGPIXELSX);
            Win32Type.ReleaseDC(IntPtr.Zero, dc);

            // Converts DPI to a scale factor, e.g. 144 / 96 = 1.5.
            dDPI = dDPI / 96;
        }

        /// <summary>
        /// 获取当前显示器工作区
        /// </summary>
        /// <param name="workAreaRect"></param>
        internal void GetCurWorkArea(ref System.Drawing.Rectangle workAreaRect)
        {
            // WorkingArea is in pixels and excludes the taskbar; the monitor is the one holding
            // the process's main window.
            workAreaRect = Screen.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
        }

        /// <summary>
        /// 判断是否在该工作区上是否需要缩放
        /// </summary>
        /// <param name="workArea">工作区大小+位置</param>
        /// <param name="dDPI">dpi缩放比</param>
        /// <param name="zoomRate">结果缩放比例</param>
        internal Boolean isZoomView(System.Drawing.Rectangle workArea, Double dDPI, ref Double zoomRate)
        {
            Boolean bIsZoomView = false;
            Double dTempWZoomRate = 0;
            Double dTempHZoomRate = 0;
            zoomRate = 0;

            // 宽高的界面大小需求+dpi拉伸的大小，再留出40的余量
            if (MaxW * dDPI > workArea.Width)
            {
                dTempWZoomRate = (MaxW * dDPI - workArea.Width + 40) / (MaxW * dDPI);
                bIsZoomView = true;
            }

            if (MaxH * dDPI > workArea.Height)
            {
                dTempHZoomRate = (MaxH * dDPI - workArea.Height + 40) / (MaxH * dDPI);
                bIsZoomView = true;
            }

            zoomRate = dTempWZoomRate > dTempHZoomRate ? dTempWZoomRate : dTempHZoomRate;
            return bIsZoomView;
        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            InitWindowsPosition();
        }

        /// <summary>
        /// 初始化窗口位置
        /// </summary>
        internal void InitWindowsPosition()
        {
            dZoomRate = 0;

            // Win32Type.dDpi is filled by reference here and must be set before isZoomView and the
            // centring below use it.
            GetDisplayDPI(ref Win32Type.dDpi);
            GetCurWorkArea(ref currWorkArea);
            
            gLastWorkArea = currWorkArea;
            
            // 平滑适应缩放
            if (isZoomView(gLastWorkArea, Win32Type.dDpi, ref dZoomRate))
            {
                // With rate 0.211 the height becomes 473 × 0.789 ≈ 373.
                Double zoomWidth = MaxW * (1 - dZoomRate);
                Double zoomHeight = MaxH * (1 - dZoomRate);

                Width = zoomWidth;
                Height = zoomHeight;

                viewbox.Width = zoomWidth;
                viewbox.Height = zoomHeight;

                // Work-area pixels are divided by dDpi to get units before centring; e.g. height
                // 600 / 1.5 = 400, so Top = (400 - 373) / 2 ≈ 13.
                Top = (gLastWorkArea.Top / Win32Type.dDpi) + ((gLastWorkArea.Height / Win32Type.dDpi - Height) / 2d);
                Left = (gLastWorkArea.Left / Win32Type.dDpi) + ((gLastWorkArea.Width / Win32Type.dDpi - Width) / 2d);
            }
            else
            {
                Width = MaxW;
                Height = MaxH;

                viewbox.Width = MaxW;
                viewbox.Height = MaxH;

                Top = (gLastWorkArea.Top / Win32Type.dDpi) + ((gLastWorkArea.Height / Win32Type.dDpi - Height) / 2d);
                Left = (gLastWorkArea.Left / Win32Type.dDpi) + ((gLastWorkArea.Width / Win32Type.dDpi - Width) / 2d);
            }
        }

        #region 消息处理
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            // The HwndSource exists only once the source is initialized, so the message hook can
            // be attached no earlier than here.
            source.AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // 桌面大小变化(ddpi发生变化也是当前显示设置)，处理窗口显示大小
                case 0x001A:
                case Win32Type.WM_DISPLAYCHANGE:
                    InitWindowsPosition();

                    // Both values end unchanged. The order raises MaxWidth before Width grows and
                    // lowers Width before MaxWidth shrinks, so Width never exceeds MaxWidth.
                    MaxWidth += 1.0d; Width += 1.0d; Width -= 1.0d; MaxWidth -= 1.0d;
            
                    break;

                // 显示窗口消息，恢复窗口并刷新置顶
                case WindowShow:
                    if (WindowState == WindowState.Minimized)
                    {
                        WindowState = WindowState.Normal;
                    }

                    // Setting Topmost on and off raises the window without leaving it always on
                    // top.
                    Topmost = true;
                    Topmost = false;

                    handled = true;
                    break;
            }

            // Other messages leave handled false, so default processing continues.
            return IntPtr.Zero;
        }
        #endregion
    }
}
