/*
 * User control that opens powercfg.cpl from the system folder on left click if the file is there,
 * then logs a click event. While the pointer is over it, the main window shows a hand cursor and a
 * tooltip from resources; leaving restores the arrow and removes the tooltip.
 */
namespace ZenteRa
{
    using Helper;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class Bat2Purple_Over : UserControl
    {
        public Bat2Purple_Over()
        {
            this.InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\powercfg.cpl";
            if (File.Exists(filePath))
            {
                System.Diagnostics.Process.Start(filePath);
            }
            // Logged even when the file check fails and nothing is launched.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // The tooltip is attached to the main window's handle, so OnMouseLeave must destroy
            // it.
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
