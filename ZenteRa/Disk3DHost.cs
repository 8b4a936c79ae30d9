/*
 * Embeds a native Win32 child window in WPF. WPF calls BuildWindowCore with the parent handle to
 * create a visible "static" child sized from the constructor values, exposes its handle through
 * HwndControl, and calls DestroyWindowCore to tear it down.
 */
using System;
using System.Windows.Interop;
using System.Windows;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ZenteRa
{
	public class Disk3DHost : HwndHost
	{
		public enum WindowStyle : int
		{
			WS_CHILD = 0x40000000,
			WS_VISIBLE = 0x10000000,
		}

		/// <summary>
		/// Passed as hMenu, which for a child window is its control identifier.
		/// </summary>
		internal const int CHILD_WND_ID = 100;

		private IntPtr hwndHost;

		private int hostHeight, hostWidth;

		/// <summary>
		/// Zero until BuildWindowCore has run.
		/// </summary>
		public IntPtr HwndControl
		{
			get
			{
				return this.hwndHost;
			}
		}

		#region HwndHost Members
		[DllImport("user32.dll", EntryPoint = "CreateWindowEx", CharSet = CharSet.Unicode)]
		public static extern IntPtr CreateWindowEx(
			int dwExStyle, string lpszClassName, string lpszWindowName,
			int style, int x, int y, int width, int height,
			IntPtr hwndParent, IntPtr hMenu, IntPtr hInst,
			[MarshalAs(UnmanagedType.AsAny)] object pvParam);

		[DllImport("user32.dll", EntryPoint = "DestroyWindow", CharSet = CharSet.Unicode)]
		public static extern bool DestroyWindow(IntPtr hwnd);

		public Disk3DHost(double height, double width)
			:
			base()
		{
			// Sizes are truncated to whole pixels, so 120.7 becomes 120.
			this.hostHeight = (int)height;
			this.hostWidth = (int)width;
		}

		protected override HandleRef BuildWindowCore(HandleRef hwndParent)
		{
			this.hwndHost = IntPtr.Zero;
			// WS_CHILD | WS_VISIBLE combine to 0x50000000.
			this.hwndHost = CreateWindowEx(
						0, "static", "",
							(int)(Disk3DHost.WindowStyle.WS_CHILD | Disk3DHost.WindowStyle.WS_VISIBLE),	0, 0, 
							hostWidth, hostHeight, hwndParent.Handle,
							(IntPtr)Disk3DHost.CHILD_WND_ID, IntPtr.Zero, 0);
			
			return new HandleRef(this, this.hwndHost);
		}

		protected override void DestroyWindowCore(HandleRef hwnd)
		{
			DestroyWindow(hwnd.Handle);
		}

		#endregion
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
