/*
 * Handles the blue battery icon's mouse input. Clicking opens the power options applet from the
 * system folder if it exists and logs a click. Hovering shows a hand cursor on the main window
 * plus a native tooltip, and both are undone when the pointer leaves.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using ZenteRa.Helper;
using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Bat2Blue_Over.xaml 的交互逻辑
    /// </summary>
    public partial class Bat2Blue_Over : UserControl
    {
        public Bat2Blue_Over()
        {
            this.InitializeComponent();
            // 在此点之下插入创建对象所需的代码。
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            String OnClickpath = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
            if (File.Exists(OnClickpath))
            {
                Process.Start(OnClickpath);
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // The tooltip is anchored to the main window handle and uses the
            // IDS_GUIDE_POWERSAVER_VISTA text; a missing key makes FindResource throw.
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA").ToString());
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
