/*
 * Clickable power icon. A left click launches a program at a fixed path under Program Files, or
 * the Windows power options applet from the system folder when that program is missing, and
 * reports the click through AppComDTHelper. Hovering sets a hand cursor on MainWindow and shows
 * the IDS_GUIDE_POWERSAVER_VISTA_ECO tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Timers;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for AC.xaml
    /// </summary>
    public partial class AC : UserControl
    {   
        public AC()
        {
            InitializeComponent();
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SOLVIMEX\\Teco\\Teco.exe";
            if (System.IO.File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
            else
            {
                string path1 = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
                // If neither file exists nothing starts, but the click is still reported below.
                if (System.IO.File.Exists(path1))
                {
                    System.Diagnostics.Process.Start(path1);
                }
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "AC_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The cursor is set on MainWindow.instance rather than on this control, so that
            // instance must exist; OnMouseLeave restores the arrow and removes the tooltip.
            MainWindow.instance.Cursor = System.Windows.Input.Cursors.Hand;
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, App.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA_ECO").ToString());

        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = System.Windows.Input.Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
