/*
 * Gives the normal battery icon the same hover tooltip and hand cursor as the other battery icons
 * and opens the power options panel on a left click. Unlike them, its click is logged under
 * Battery_Remaining_ICON rather than Battery_Health_ICON.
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
	/// BatteryNormal.xaml 的互動邏輯
	/// </summary>

	public partial class BatteryNormal : UserControl
	{
		public BatteryNormal()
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
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Remaining_ICON", "Click", "", 0);
		}
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// Cursor changes go to MainWindow.instance, so the hand cursor shows over the whole
			// main window until OnMouseLeave resets it to the arrow.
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
