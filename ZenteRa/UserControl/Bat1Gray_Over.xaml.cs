/*
 * A battery icon control. A left click opens powercfg.cpl from the system folder and reports a
 * click event through AppComDTHelper. Hovering turns MainWindow's cursor into a hand and shows a
 * localised tooltip, and leaving restores the arrow and removes the tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Diagnostics;
using System.IO;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Bat1Gray_Over.xaml 的交互逻辑
    /// </summary>
    public partial class Bat1Gray_Over : UserControl
    {
        public Bat1Gray_Over()
        {
            this.InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            string powerCenter = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl"; ;
            // If the applet file is missing the launch is skipped silently, but the click event
            // below is still reported.
            if (File.Exists(powerCenter))
            {
                Process.Start(powerCenter);
            }

            //ComDT function A
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // FindResource throws if the key is absent from the merged language dictionaries.
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA"));
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
