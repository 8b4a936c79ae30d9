/*
 * Turns the orange battery icon into a shortcut to the power options panel, which a left click
 * launches from the system folder when the file exists, and logs each click as a battery-health
 * icon event. Hovering shows a hand cursor and a resource-text tooltip on the main window; leaving
 * restores the arrow.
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
	/// Bat2Orange.xaml 的互動邏輯
	/// </summary>

	public partial class Bat2Orange : UserControl
	{
		public Bat2Orange()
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
            // The tooltip text comes from the IDS_GUIDE_POWERSAVER_VISTA resource and is attached
            // to MainWindow.hwnd, not to this control.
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
