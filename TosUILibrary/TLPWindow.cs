using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using TosUILibrary.Base;

namespace TosUILibrary
{
    /// <summary>
    /// The top-level window of a program. Its MaxWidth and MaxHeight (set in its XAML) are its full size:
    /// it opens at that size times GetZoomRate(), centred in the work area. The dialogs size themselves by
    /// the same rate.
    /// </summary>
    public class TLPWindow : Window
    {
        /// <summary>
        /// The most recently created top-level window, whose size GetZoomRate measures.
        /// </summary>
        private static TLPWindow current;

        public TLPWindow()
        {
            current = this;
        }

        public IntPtr Hwnd
        {
            get { return new WindowInteropHelper(this).Handle; }
        }

        /// <summary>
        /// True when the work area is wider than high: the link buttons then stand beside the panel.
        /// </summary>
        public static bool IsLandspace
        {
            get
            {
                System.Drawing.Rectangle workArea = GetWorkArea();
                return workArea.Width > workArea.Height;
            }
        }

        /// <summary>
        /// Reads the DPI into Win32Type.dDpi and returns 1 when the window fits the work area at that DPI,
        /// else the share it keeps, leaving 40 pixels spare on the tighter side (as the dialogs' isZoomView).
        /// </summary>
        public static double GetZoomRate()
        {
            Win32Type.SetProcessDPIAware();
            IntPtr hdc = Win32Type.GetDC(IntPtr.Zero);
            Win32Type.dDpi = Win32Type.GetDeviceCaps(hdc, (int)Win32Type.DeviceCap.LOGPIXELSX) / 96.0;
            Win32Type.ReleaseDC(IntPtr.Zero, hdc);
            if (current == null)
            {
                return 1.0;
            }

            System.Drawing.Rectangle workArea = GetWorkArea();
            double width = current.MaxWidth * Win32Type.dDpi;
            double height = current.MaxHeight * Win32Type.dDpi;
            double zoomRate = 0;
            if (width > workArea.Width)
            {
                zoomRate = (width - workArea.Width + 40) / width;
            }
            if (height > workArea.Height)
            {
                zoomRate = Math.Max(zoomRate, (height - workArea.Height + 40) / height);
            }
            return 1 - zoomRate;
        }

        /// <summary>
        /// Sizes and centres the window when it opens, and again on a display or settings (DPI) change. The hook
        /// is added before a derived window adds its own, so a message that the derived hook marks handled
        /// doesn't reach it.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            InitWindowsPosition();
            HwndSource.FromHwnd(Hwnd).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Win32Type.WM_DISPLAYCHANGE || msg == 0x001A) // WM_SETTINGCHANGE
            {
                InitWindowsPosition();
            }
            return IntPtr.Zero;
        }

        private void InitWindowsPosition()
        {
            double zoomRate = GetZoomRate();
            System.Drawing.Rectangle workArea = GetWorkArea();
            Width = MaxWidth * zoomRate;
            Height = MaxHeight * zoomRate;
            Left = workArea.Left / Win32Type.dDpi + (workArea.Width / Win32Type.dDpi - Width) / 2;
            Top = workArea.Top / Win32Type.dDpi + (workArea.Height / Win32Type.dDpi - Height) / 2;
        }

        /// <summary>
        /// The work area, in pixels, of the screen that holds the program's main window.
        /// </summary>
        private static System.Drawing.Rectangle GetWorkArea()
        {
            return System.Windows.Forms.Screen.FromHandle(Process.GetCurrentProcess().MainWindowHandle).WorkingArea;
        }
    }
}
