/*
 * Declares static P/Invoke bindings to functions exported by the native 3dvlib.dll, all using the
 * cdecl calling convention. The class holds no state of its own. The user controls shown here use
 * only the tooltip pair: CreateToolTipForRect with MainWindow.hwnd on mouse enter, and
 * DestroyToolTip on mouse leave.
 */
using System;
using System.Timers;
using System.Runtime.InteropServices;

namespace ZenteRa
{
    public class Disk3DSensorHelper
    {
        /// <summary>
        /// With no MarshalAs on the return, a bool is marshalled as a 4-byte Win32 BOOL, so any
        /// nonzero native result reads as true.
        /// </summary>
        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool Start3dv(IntPtr hwnd);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void End3dv();

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Refresh();

        /// <summary>
        /// Both sizes are passed as 32-bit unsigned integers, matching a native DWORD.
        /// </summary>
        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetDisplaySize(uint dwWidth, uint dwHight);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool Create(IntPtr instance, IntPtr hwnd);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool InitPlus3DEnvironment();

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteRes();

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetObjectSize(int dwSize);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetObjectSize();

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DisableAnimation(bool bDisable);

        /// <summary>
        /// A C# long is 64 bits wide, so the native return is read as a 64-bit value.
        /// </summary>
        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern long Reset3DEnvironment(IntPtr hWndPar);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void GravityChanged(IntPtr intptr);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Adjust3DPos(int nWidth, int nHeight);

        [DllImport("3dvlib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetDrawBKTexture(bool bDraw);
        
        /// <summary>
        /// CharSet.Unicode with LPTStr passes the text as a pointer to a null-terminated UTF-16
        /// string.
        /// </summary>
        [DllImport("3dvlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetTooltipText([MarshalAs(UnmanagedType.LPTStr)]string text);
        
        /// <summary>
        /// The MarshalAs Bool attribute sends the flag as a 4-byte BOOL. CharSet has no effect here
        /// because no string is passed.
        /// </summary>
        [DllImport("3dvlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool SetRotationFlag([MarshalAs(UnmanagedType.Bool)]bool bRotation);

        /// <summary>
        /// The tooltip is attached to the given window handle. The callers here always pass
        /// MainWindow.hwnd and a string looked up from application resources.
        /// </summary>
        [DllImport("3dvlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void CreateToolTipForRect(IntPtr hwnd, [MarshalAs(UnmanagedType.LPTStr)]string text);
        
        /// <summary>
        /// Takes no handle, so it removes whatever tooltip the last CreateToolTipForRect call made.
        /// The controls call it from OnMouseLeave.
        /// </summary>
        [DllImport("3dvlib.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DestroyToolTip();
    }
}
