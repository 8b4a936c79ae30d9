using System;
using System.Runtime.InteropServices;

namespace TosUILibrary.Base
{
    /// <summary>
    /// The Win32 constants and user32 / gdi32 / kernel32 imports that the programs call.
    /// </summary>
    public static class Win32Type
    {
        /// <summary>
        /// The display scale against 96 DPI (1.5 at 144 DPI). A field, so that callers can fill it by ref.
        /// </summary>
        public static double dDpi = 1.0;

        public const int WM_DISPLAYCHANGE = 0x7E;

        public enum GetWindowLongOffsets
        {
            GWL_EXSTYLE = -20
        }

        public enum DeviceCap
        {
            LOGPIXELSX = 88
        }

        #region user32
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Copies the UTF-16 string resource uID into lpBuffer; returns its length in characters, 0 when missing.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "LoadStringW")]
        public static extern int LoadString(IntPtr hInstance, uint uID, byte[] lpBuffer, int nBufferMax);

        [DllImport("user32.dll")]
        public static extern bool SetProcessDPIAware();

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);
        #endregion

        #region gdi32
        [DllImport("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        #endregion

        #region kernel32
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);
        #endregion
    }
}
