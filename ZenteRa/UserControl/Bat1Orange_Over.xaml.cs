/*
 * Makes this battery icon clickable. Hovering turns the main window's cursor into a hand and shows
 * a native tooltip on the main window handle, leaving undoes both, and a left click opens the
 * power options panel from the system folder.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZenteRa.Helper;
using System.Diagnostics;
using System.IO;

namespace ZenteRa
{
	/// <summary>
	/// Bat1Orange_Over.xaml 的互動邏輯
	/// </summary>
	public partial class Bat1Orange_Over : UserControl
	{
		public Bat1Orange_Over()
		{
			this.InitializeComponent();
		}
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			string filePath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\powercfg.cpl";
			// The panel is launched only if the file exists, but the click event is logged either
			// way.
			if (File.Exists(filePath))
			{
				Process.Start(filePath);
			}
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
		}
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			MainWindow.instance.Cursor = Cursors.Hand;
			Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)App.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA"));
		}
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			MainWindow.instance.Cursor = Cursors.Arrow;
			Disk3DSensorHelper.DestroyToolTip();
		}
	}
}
