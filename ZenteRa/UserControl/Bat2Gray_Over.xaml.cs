/*
 * Handles pointer input for the gray battery icon. Clicking opens powercfg.cpl from the system
 * directory when it is present and logs a battery-health icon click, while entering and leaving
 * swap the main window's cursor and create or remove its tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ZenteRa.Helper;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Threading;

namespace ZenteRa
{
	/// <summary>
	/// Bat2Gray_Over.xaml 的互動邏輯
	/// </summary>

	public partial class Bat2Gray_Over : UserControl
	{
		public Bat2Gray_Over()
		{
			this.InitializeComponent();
		}
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			string filePath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\powercfg.cpl";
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
			// The tooltip made in OnMouseEnter is destroyed here, so enter and leave have to stay
			// paired.
			Disk3DSensorHelper.DestroyToolTip();
		}
	}
}
