/*
 * Lets the blue health icon open the power options applet from the system folder on a left click,
 * logging a battery health click event each time. It shows a hand cursor and a native tooltip on
 * the main window while the pointer is over it.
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
    /// Health_Blue.xaml 的交互逻辑
    /// </summary>
    public partial class Health_Blue : UserControl
    {
        public Health_Blue()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // A missing applet file means nothing starts, but the event is still logged.
            String path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
            if (File.Exists(path))
            {
                Process.Start(path);
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA").ToString());
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Leave reverses both effects of OnMouseEnter, the cursor and the tooltip.
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }

}
