/*
 * Code-behind for a 600 by 360 window that the user can drag by its top border with touch or
 * mouse. The window sizes and centres itself against the screen work area and the DPI, or against
 * the main window when `MainWindow.hwnd` is set. Sizing runs from OnApplyTemplate and again from a
 * window hook whenever Windows reports a settings or display change. The same hook answers the
 * ShowSubWnd message by asking the app to start its main window when none exists. The instance,
 * IsOpen, gLastWorkArea and dZoomRate fields are static, so they hold one value for the class
 * rather than one per window.
 */
using System;
using System.Windows;
using TosUILibrary;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

namespace ZenteRa
{
	/// <summary>
	/// BatteryInformation.xaml 的交互逻辑
	/// </summary>
	public partial class BatteryInformation : Window
	{
        /// <summary>
        /// Set in the constructor, so it refers to the most recently created window.
        /// </summary>
        public static BatteryInformation instance = null;
        public static bool IsOpen = false;
        /// <summary>
        /// Window message number 0x7D1 (2001), which lies in the WM_USER range (0x0400 and up);
        /// WndProc answers it.
        /// </summary>
        public const int ShowSubWnd = 0x7D1;

		public BatteryInformation()
		{
			this.InitializeComponent();           
			BatteryInformation.instance = this;
			this.Loaded+=new RoutedEventHandler(BatteryInformation_Loaded);

			// All three touch events call DragMove, so a finger on the top border drags the window
			// from first contact onward.
			this.topborder.TouchDown += new EventHandler<TouchEventArgs>(topBorder_TouchDown);
			this.topborder.TouchEnter += new EventHandler<TouchEventArgs>(topBorder_TouchEnter);
			this.topborder.TouchMove += new EventHandler<TouchEventArgs>(topBorder_TouchMove);	
		}
		
		void topBorder_TouchMove(object sender, TouchEventArgs e)
		{
			// DragMove throws InvalidOperationException when the primary mouse button is not down,
			// which can happen with touch input; the exception is ignored and that touch simply
			// does not drag.
			try
			{
				this.DragMove();
			}
			catch (Exception)
			{
			}
		}

		void topBorder_TouchEnter(object sender, TouchEventArgs e)
		{
			// Same swallowed DragMove as on touch move, here when a touch enters the border.
			try
			{
				this.DragMove();
			}
			catch (Exception)
			{
			} 
		}

		void topBorder_TouchDown(object sender, TouchEventArgs e)
		{
			try
			{
				// Same swallowed DragMove, here on the first touch contact.
				this.DragMove();
			}
			catch (Exception)
			{
			} 
		}
        private void BatteryInformation_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model is created on every Loaded and replaces any earlier DataContext.
            this.DataContext = new BatteryInformationViewModel();

            // Mouse dragging of the top border is enabled only once the window has loaded, unlike
            // touch dragging, which is wired in the constructor.
            this.topborder.MouseLeftButtonDown += new MouseButtonEventHandler(topborder_MouseLeftButtonDown);
            IsOpen = true;
            this.hideBtn.Focus();
        }
		#region Fields

		/// <summary>
		/// Work area from the last InitWindowsPosition call, in physical pixels.
		/// </summary>
		internal static System.Drawing.Rectangle gLastWorkArea;
		internal System.Drawing.Rectangle currWorkArea = new System.Drawing.Rectangle();
		/// <summary>
		/// Shrink fraction from isZoomView, 0 when the window fits; it is reset at the start of
		/// every InitWindowsPosition.
		/// </summary>
		internal static double dZoomRate = 0;

		#endregion

		private void topborder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			try
			{

				// DragMove runs only while the left button is held; any SystemException it still
				// throws is logged rather than allowed to escape the handler.
				if (e.LeftButton == MouseButtonState.Pressed)
				{
					this.DragMove();
				}
			}
			catch (SystemException x)
			{
				LogHelper.WriteException(x);
			}
		}

		#region for Multi-Resolution supprot
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Size and position are recomputed each time the template is applied.
            InitWindowsPosition();
        }

        /// <summary>
        /// Returns the display scale as a multiple of 96 DPI; for example, 144 logical pixels per
        /// inch gives 1.5.
        /// </summary>
        internal void GetDisplayDPI(ref double dDPI)
        {
            // The process is made DPI-aware first, so GetDeviceCaps reports the real setting
            // rather than the 96 that a non-aware process sees.
            Win32Type.SetProcessDPIAware();
            IntPtr hDC = Win32Type.GetDC(IntPtr.Zero);

            // Reads from the screen DC (GetDC with a zero window) and releases it right after;
            // only the horizontal DPI is read, and it is used for both axes.
            dDPI = Win32Type.GetDeviceCaps(hDC, (int)Win32Type.DeviceCap.LOGPIXELSX);
            Win32Type.ReleaseDC(IntPtr.Zero, hDC);

            dDPI = dDPI / 96.0;
        }
        internal void GetCurWorkArea(ref System.Drawing.Rectangle workAreaRect)
        {
            // The screen is chosen from the process main window handle, not from this window;
            // WorkingArea leaves out the taskbar and is in physical pixels.
            workAreaRect = Screen.FromHandle(Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
        }

        /// <summary>
        /// Returns true when the 600 by 360 design size, scaled by dDPI, is wider or taller than
        /// the work area, and outputs the larger shrink fraction. Each fraction is the overflow
        /// plus 40 pixels, divided by the scaled size. For example, dDPI 1.5 gives a width of 900;
        /// on an 800-wide work area, zoomRateW = (900 - 800 + 40) / 900 ≈ 0.156, so the window
        /// becomes 600 × 0.844 ≈ 506 wide.
        /// </summary>
        internal bool isZoomView(System.Drawing.Rectangle workArea, double dDPI, ref double zoomRate)
        {
            bool isZoomFlag = false;
            double zoomRateW = 0.0;
            double zoomRateH = 0.0;
            zoomRate = 0.0;
            if ((MaxW * dDPI) > workArea.Width)
            {
                //计算出需要缩小的比率
                zoomRateW = ((MaxW * dDPI) - workArea.Width + 40) / (MaxW * dDPI);
                isZoomFlag = true;
            }

            if ((MaxH * dDPI) > workArea.Height)
            {
                //计算出需要缩小的比率
                zoomRateH = ((MaxH * dDPI) - workArea.Height + 40) / (MaxH * dDPI);
                isZoomFlag = true;
            }
            // An axis that fits keeps 0, so the overflowing axis decides the rate.
            zoomRate = (zoomRateW > zoomRateH ? zoomRateW : zoomRateH);
            return isZoomFlag;
        }

        /// <summary>
        /// Sizes the window and its viewbox to the same value, then centres the window. Work-area
        /// pixels are divided by Win32Type.dDpi to get WPF units.
        /// </summary>
        internal void InitWindowsPosition()
        {
            dZoomRate = 0.00;
            // Writes the DPI factor into the static Win32Type.dDpi, which the centring code below
            // reads.
            GetDisplayDPI(ref Win32Type.dDpi);
            GetCurWorkArea(ref currWorkArea);
            gLastWorkArea = currWorkArea;

            // The zoom test changes the outcome only when MainWindow.hwnd is zero; with a main
            // window, both branches size from MaxWidth and MaxHeight times
            // TLPWindow.GetZoomRate().
            if (isZoomView(gLastWorkArea, Win32Type.dDpi, ref dZoomRate))
            {
                if (MainWindow.hwnd != IntPtr.Zero)
                {
                    double zoomWidth = this.MaxWidth * TLPWindow.GetZoomRate();
                    double zoomHeight = this.MaxHeight * TLPWindow.GetZoomRate();
                    this.Width = zoomWidth;
                    this.Height = zoomHeight;
                    this.viewbox.Width = zoomWidth;
                    this.viewbox.Height = zoomHeight;

                    // When the main window is minimised, the dialog is centred on the work area
                    // instead of over the main window.
                    if (MainWindow.instance.WindowState == WindowState.Minimized)
                    {
                        // Centring example: a work area with Top 0 and Height 1080 at dDpi 1.25 is
                        // 864 units tall, so a 360-high window gets Top = 0 + (864 - 360) / 2 =
                        // 252.
                        this.Top = (gLastWorkArea.Top / Win32Type.dDpi) + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                        this.Left = (gLastWorkArea.Left / Win32Type.dDpi) + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                    }
                    else
                    {
                        if (TLPWindow.IsLandspace)
                        {
                            // In landscape layout, 187 units are added to the main window width
                            // before centring, which shifts the dialog right by 93.5.
                            this.Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187 - this.Width) / 2;
                        }
                        else
                        {
                            this.Left = MainWindow.instance.Left + (MainWindow.instance.Width - this.Width) / 2;
                        }
                        this.Top = MainWindow.instance.Top + (MainWindow.instance.Height - this.Height) / 2;
                    }
                }
                else
                {
                    // Both sides shrink by the same fraction, so the 600:360 shape is kept.
                    double zoomWidth = MaxW * (1 - dZoomRate);
                    double zoomHeight = MaxH * (1 - dZoomRate);
                    this.Width = zoomWidth;
                    this.Height = zoomHeight;
                    this.viewbox.Width = zoomWidth;
                    this.viewbox.Height = zoomHeight;

                    this.Top = (gLastWorkArea.Top / Win32Type.dDpi) + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                    this.Left = (gLastWorkArea.Left / Win32Type.dDpi) + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                }
            }
            else
            {
                if (MainWindow.hwnd != IntPtr.Zero)
                {
                    double zoomWidth = this.MaxWidth * TLPWindow.GetZoomRate();
                    double zoomHeight = this.MaxHeight * TLPWindow.GetZoomRate();
                    this.Width = zoomWidth;
                    this.Height = zoomHeight;
                    this.viewbox.Width = zoomWidth;
                    this.viewbox.Height = zoomHeight;

                    if (MainWindow.instance.WindowState == WindowState.Minimized)
                    {
                        this.Top = (gLastWorkArea.Top / Win32Type.dDpi) + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                        this.Left = (gLastWorkArea.Left / Win32Type.dDpi) + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;
                    }
                    else
                    {
                        if (TLPWindow.IsLandspace)
                        {
                            this.Left = MainWindow.instance.Left + (MainWindow.instance.Width + 187 - this.Width) / 2;
                        }
                        else
                        {
                            this.Left = MainWindow.instance.Left + (MainWindow.instance.Width - this.Width) / 2;
                        }
                        this.Top = MainWindow.instance.Top + (MainWindow.instance.Height - this.Height) / 2;
                    }
                }
                else
                {
                    // The window fits and there is no main window, so the design size is used
                    // unscaled.
                    this.Width = MaxW;
                    this.Height = MaxH;
                    this.viewbox.Width = MaxW;
                    this.viewbox.Height = MaxH;

                    this.Top = (gLastWorkArea.Top / Win32Type.dDpi) + (gLastWorkArea.Height / Win32Type.dDpi - this.Height) / 2;
                    this.Left = (gLastWorkArea.Left / Win32Type.dDpi) + (gLastWorkArea.Width / Win32Type.dDpi - this.Width) / 2;

                }
            }
        }
        #endregion

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // The HwndSource exists only once the native window has been created, which is why the
            // hook is added here and not in the constructor.
            System.Windows.Interop.HwndSource source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            source.AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
        }

        #region Constant
        private const double MaxW = 600;
        private const double MaxH = 360;
        private const int WM_SETTINGCHANGE = 0x001A;
        private const int WM_DISPLAYCHANGE = 0x007E;
        #endregion

        #region WndProc

        /// <summary>
        /// Every message returns a zero result; only ShowSubWnd is marked handled, so all others
        /// still reach default processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_SETTINGCHANGE:
                case WM_DISPLAYCHANGE:
                    {
                        InitWindowsPosition();
                        //因在DpiChange时，中途会有获取错误的Update，所以需在DPI Update动作再Follow一个获取的流程，才会正确
                        MaxWidth = MaxWidth + 1;
                        // Each size is changed and then put back, so the final values equal those
                        // InitWindowsPosition set.
                        Width = Width + 1;
                        Width = Width - 1;
                        MaxWidth = MaxWidth - 1;
                    }
                    break;
                case BatteryInformation.ShowSubWnd:
                    {
                        // The app is asked to start its main window only when none exists yet;
                        // otherwise the message is consumed with no action.
                        if (MainWindow.instance == null)
                        {
                            App.instance.startWindow();
                        }
                        handled = true;
                    }
                    break;
                default:
                    break;
            }
            return IntPtr.Zero;
        }

        #endregion
    }
}
