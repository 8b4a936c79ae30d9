/*
 * Purple variant of the health icon with the same behavior: a left click opens the power options
 * applet if present and logs a battery health click. Mouse enter and leave toggle the main window
 * cursor and a native tooltip.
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
    /// Health_Purple.xaml 的交互逻辑
    /// </summary>
    public partial class Health_Purple : UserControl
    {
        public Health_Purple()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            string path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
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
            // The tooltip text is looked up in application resources on every enter; FindResource
            // throws if IDS_GUIDE_POWERSAVER_VISTA is missing.
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA").ToString());
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            // Removes the tooltip created on enter.
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
