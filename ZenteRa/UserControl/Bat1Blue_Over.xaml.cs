/*
 * Battery icon control: a left click opens the Power Options control panel applet from the system
 * folder when the file exists and logs the click. Hovering sets the main window cursor to a hand
 * and shows a localized tooltip through Disk3DSensorHelper on the main window handle, and leaving
 * restores the arrow and destroys the tooltip. MainWindow.instance must be set before the pointer
 * enters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Bat1Blue_Over.xaml 的交互逻辑
    /// </summary>
    public partial class Bat1Blue_Over : UserControl
    {
        public Bat1Blue_Over()
        {
            InitializeComponent();
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            //打开电源选项
            string PowerConfigPath = System.Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\powercfg.cpl";
            // A missing applet is skipped silently, but the click event is still logged.
            if (System.IO.File.Exists(PowerConfigPath) == true)
            {
                System.Diagnostics.Process.Start(PowerConfigPath);
            }

            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The cursor is changed on the whole main window rather than on this control, so
            // OnMouseLeave has to restore it.
            MainWindow.instance.Cursor = System.Windows.Input.Cursors.Hand;
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA"));
        }
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = System.Windows.Input.Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
