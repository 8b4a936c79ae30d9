/*
 * Sizes and centers the About window from the screen DPI and work area, lets the user drag it by
 * topBorder with mouse or touch, and reacts to display messages. InitWindowsPosition runs from
 * OnApplyTemplate and runs again from the window hook on a settings or display change. It stores
 * the DPI scale in Win32Type.dDpi, reads the work area of the screen holding the process main
 * window, and asks isZoomView whether the 623 by 432 design size must shrink. Positions are
 * work-area pixels divided by that scale, which gives WPF units.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using TosUILibrary.Helper;
using ZenteRa.Helper;
using TosUILibrary.Base;
using System.Drawing;
using TosUILibrary;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        #region members

        internal const int WindowShow = 2000;
        /// <summary>
        /// Custom window message id: WndProc marks it handled and calls App.instance.startWindow()
        /// when MainWindow.instance is null.
        /// </summary>
        public const int ShowSubWnd = 2001;
        /// <summary>
        /// Design width and height in WPF units; isZoomView multiplies them by the DPI scale to
        /// compare them with the pixel work area.
        /// </summary>
        private const double MaxW = 623;
        private const double MaxH = 432;

        public static bool IsOpen = false;
        /// <summary>
        /// Holds the most recently constructed About window; each constructor call overwrites it.
        /// </summary>
        public static About instance = null;
        /// <summary>
        /// Shrink fraction that isZoomView fills on each InitWindowsPosition call; 0 means no
        /// shrinking.
        /// </summary>
        internal static double dZoomRate = 0;

        static private System.Drawing.Rectangle gLastWorkArea;
        private System.Drawing.Rectangle currWorkArea = new System.Drawing.Rectangle();
        #endregion

        #region Constructor
        public About()
        {
            InitializeComponent();
            instance = this;
            this.Loaded += new RoutedEventHandler(About_Loaded);
            topBorder.TouchDown += new EventHandler<System.Windows.Input.TouchEventArgs>(topBorder_TouchDown);
            topBorder.TouchEnter += new EventHandler<System.Windows.Input.TouchEventArgs>(topBorder_TouchEnter);
            topBorder.TouchMove += new EventHandler<System.Windows.Input.TouchEventArgs>(topBorder_TouchMove);
        }

        /// <summary>
        /// The touch handlers call DragMove and discard any exception it throws, so a touch that
        /// cannot start a drag leaves the window where it is.
        /// </summary>
        void topBorder_TouchMove(object sender, TouchEventArgs e)
        {
            try{
                DragMove();
            
            }
            catch(Exception){

            }
        }

        void topBorder_TouchEnter(object sender, TouchEventArgs e)
        {
            try
            {
                DragMove();

            }
            catch (Exception)
            {

            }
        }

        void topBorder_TouchDown(object sender, TouchEventArgs e)
        {
            try
            {
                DragMove();

            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Sets up the DataContext and the mouse drag handler once the window has loaded, then
        /// gives focus to hideBtn.
        /// </summary>
        void About_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = new AboutViewModel();

            topBorder.MouseLeftButtonDown += new MouseButtonEventHandler(topBorder_MouseLeftButtonDown);
            IsOpen = true;
            hideBtn.Focus();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the horizontal DPI as a scale over 96, so 144 gives 1.5. SetProcessDPIAware runs
        /// first so that Windows reports the real setting rather than a virtualized 96, and the
        /// screen DC is released after the read.
        /// </summary>
        internal void GetDisplayDPI(ref double dDPI)
        {
            Win32Type.SetProcessDPIAware();
            IntPtr hDC = Win32Type.GetDC(IntPtr.Zero);
            dDPI = Win32Type.GetDeviceCaps(hDC, (int)Win32Type.DeviceCap.LOGPIXELSX);
            Win32Type.ReleaseDC(IntPtr.Zero, hDC);
            dDPI = dDPI / 96;
        }

        /// <summary>
        /// Reads the working area, in pixels, of the screen that holds the process main window; the
        /// working area leaves out docked bars such as the taskbar.
        /// </summary>
        internal void GetCurWorkArea(ref System.Drawing.Rectangle workAreaRect)
        {
            workAreaRect = System.Windows.Forms.Screen.FromHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
        }

        /// <summary>
        /// Returns true when the DPI-scaled design size overflows the work area on either axis, and
        /// sets zoomRate to the larger per-axis shrink fraction, which includes a 40-pixel margin.
        /// For example, scale 1.5 and a 900 by 860 area need 934.5 pixels of width, so fw = (934.5
        /// - 900 + 40) / 934.5 ≈ 0.08. The needed height of 648 fits, so fh stays 0 and zoomRate is
        /// about 0.08. When both axes fit, it returns false with zoomRate 0.
        /// </summary>
        internal bool isZoomView(System.Drawing.Rectangle workArea, double dDPI, ref double zoomRate)
        {
            bool bRet = false;
            double fw = 0;
            double fh = 0;
            zoomRate = 0;
            if (MaxW * dDPI > workArea.Width)
            {
                fw = (MaxW * dDPI - workArea.Width + 40) / (MaxW * dDPI);
                bRet = true;
            }
            if (MaxH * dDPI > workArea.Height)
            {
                fh = (MaxH * dDPI - workArea.Height + 40) / (MaxH * dDPI);
                bRet = true;
            }
            zoomRate = fw > fh ? fw : fh;
            return bRet;
        }


        /// <summary>
        /// Size and position are first computed here, when the window template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitWindowsPosition();
        }

        internal void InitWindowsPosition()
        {
            dZoomRate = 0;

            // The scale goes into the shared Win32Type.dDpi, and every centering step below
            // divides by it.
            GetDisplayDPI(ref Win32Type.dDpi);
            GetCurWorkArea(ref currWorkArea);
            LogHelper.WriteWithMethod("currWorkArea:" + currWorkArea.Width.ToString() + "*" + currWorkArea.Height.ToString());
            gLastWorkArea = currWorkArea;

            double zoomWidth, zoomHeight;
            
            // When MainWindow.hwnd is set, both outcomes size the window by MaxWidth and MaxHeight
            // times TLPWindow.GetZoomRate() and place it the same way. dZoomRate therefore changes
            // the result only when hwnd is zero.
            if (isZoomView(gLastWorkArea, Win32Type.dDpi, ref dZoomRate))
            {
                if (MainWindow.hwnd != IntPtr.Zero)
                {
                    zoomWidth = MaxWidth * TLPWindow.GetZoomRate();
                    zoomHeight = MaxHeight * TLPWindow.GetZoomRate();
                    Width = zoomWidth;
                    Height = zoomHeight;
                    viewbox.Width = zoomWidth;
                    viewbox.Height = zoomHeight;
                    // With the main window minimized there is nothing to center over, so the
                    // window is centered on the work area instead.
                    if (MainWindow.instance.WindowState == WindowState.Minimized)
                    {
                        this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - Height) / 2;
                        this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - Width) / 2;

                    }
                    else
                    {
                        // In landscape the centering width is the main window width plus 187,
                        // which moves the window 93.5 units right of the main window's center.
                        if (TLPWindow.IsLandspace)
                        {
                            Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187 - Width) / 2;
                            Top = MainWindow.instance.Top + (MainWindow.instance.Height - Height) / 2;
                        }
                        else
                        {
                            Left = MainWindow.instance.Left + (MainWindow.instance.Width - Width) / 2;
                            Top = MainWindow.instance.Top + (MainWindow.instance.Height - Height) / 2;
                        }
                    }
                }
                else
                {
                    // Without a main window the design size shrinks by dZoomRate; at 0.08 this
                    // gives about 573 by 397.
                    zoomWidth = MaxW * (1 - dZoomRate);
                    zoomHeight = MaxH * (1 - dZoomRate);
                    Width = zoomWidth;
                    Height = zoomHeight;
                    viewbox.Width = zoomWidth;
                    viewbox.Height = zoomHeight;
                    // Work-area pixels are divided by the scale to get WPF units. For example,
                    // left 0 and width 1920 at scale 1.5 give 1280, so a 623-wide window gets Left
                    // = (1280 - 623) / 2 = 328.5.
                    this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - Height) / 2;
                    this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - Width) / 2;
                }
            }
            else
            {
                if (MainWindow.hwnd != IntPtr.Zero)
                {
                    zoomWidth = MaxWidth * TLPWindow.GetZoomRate();
                    zoomHeight = MaxHeight * TLPWindow.GetZoomRate();
                    Width = zoomWidth;
                    Height = zoomHeight;
                    viewbox.Width = zoomWidth;
                    viewbox.Height = zoomHeight;
                    if (MainWindow.instance.WindowState == WindowState.Minimized)
                    {
                        this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - Height) / 2;
                        this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - Width) / 2;

                    }
                    else
                    {
                        if (TLPWindow.IsLandspace)
                        {
                            Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187 - Width) / 2;
                            Top = MainWindow.instance.Top + (MainWindow.instance.Height - Height) / 2;
                        }
                        else
                        {
                            Left = MainWindow.instance.Left + (MainWindow.instance.Width - Width) / 2;
                            Top = MainWindow.instance.Top + (MainWindow.instance.Height - Height) / 2;
                        }
                    }
                }
                else
                {
                    // With no overflow and no main window, the window keeps its full design size
                    // and is centered on the work area.
                    this.Width = MaxW;
                    this.Height = MaxH;
                    viewbox.Width = MaxW;
                    viewbox.Height = MaxH;
                    this.Top = gLastWorkArea.Top / Win32Type.dDpi + (gLastWorkArea.Height / Win32Type.dDpi - Height) / 2;
                    this.Left = gLastWorkArea.Left / Win32Type.dDpi + (gLastWorkArea.Width / Win32Type.dDpi - Width) / 2;
                }
            }

        }
        #endregion

        #region Events
        /// <summary>
        /// A left-button press on topBorder starts a drag. The state check keeps DragMove from
        /// running without the button held, and a SystemException from it is logged rather than
        /// rethrown.
        /// </summary>
        void topBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
            catch (SystemException se)
            {
                LogHelper.WriteException(se);
            }
        }
        #endregion
        /// <summary>
        /// The HwndSource exists from this point on, so WndProc can be hooked into the window's
        /// message handling here.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            source.AddHook(WndProc);
        }

        /// <summary>
        /// Always returns zero and sets handled only for ShowSubWnd, so the settings and display
        /// messages still reach default processing after the window is repositioned.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 26: // WM_SETTINGCHANGE
                case Win32Type.WM_DISPLAYCHANGE:
                    InitWindowsPosition();
                    // For Unknow reason, the ZoomRate don't take changes. Ignore to search and remove it.
                    MaxWidth += 1;
                    // Each increment is undone right after, so MaxWidth and Width end at the
                    // values InitWindowsPosition just set.
                    Width += 1;
                    Width -= 1;
                    MaxWidth -= 1;

                    break;
                case ShowSubWnd:
                    if (MainWindow.instance == null)
                        App.instance.startWindow();
                    handled = true;
                    break;
            }
            return IntPtr.Zero;
        }
    }
}
