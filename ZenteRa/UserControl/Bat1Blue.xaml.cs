/*
 * Turns the battery icon into a link: a left click opens the power options applet from the Windows
 * system folder and logs a click event. Hovering swaps the main window cursor and shows a native
 * tooltip, and leaving removes both.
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
    /// Bat1Blue.xaml 的交互逻辑
    /// </summary>
    public partial class Bat1Blue : UserControl
    {
        public Bat1Blue()
        {
            this.InitializeComponent();
            // 在此点之下插入创建对象所需的代码。
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // If the applet file is missing nothing opens, but the click is still logged.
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
            // FindResource throws if the IDS_GUIDE_POWERSAVER_VISTA key is not in the application
            // resources.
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
