/*
 * Battery icon that, on left click, opens powercfg.cpl from the system folder when that file
 * exists and always reports the click. While the pointer is over it, the main window shows a hand
 * cursor and a tooltip, and both are undone when the pointer leaves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Bat2Orange_Over.xaml 的交互逻辑
    /// </summary>
    public partial class Bat2Orange_Over : UserControl
    {
        public Bat2Orange_Over()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OnMouseLeftButtonDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // The applet path is built from the System special folder; if the file is missing,
            // nothing opens and no message is shown.
            base.OnMouseLeftButtonDown(e);
            //VISTA
            //按如下路径读取
            //system32/powercfg.cpl(和XP相同文件名)

            //显示不同的页面
            string exe_path = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\powercfg.cpl";

            //调用系统
            if (File.Exists(exe_path))
            {
                //打开完整路径
                Process.Start(exe_path);
            }


            // Reported whether or not the applet was found and started.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        /// <summary>
        /// OnMouseEnter
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The cursor is changed on MainWindow.instance rather than on this control, so
            // OnMouseLeave has to restore it.
            MainWindow.instance.Cursor = Cursors.Hand;

            //显示对应文言内容
            Disk3DSensorHelper.CreateToolTipForRect
                (
                MainWindow.hwnd,
                (string)Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA")
                );
        }

        /// <summary>
        /// OnMouseLeave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Restores the arrow and destroys the tooltip created in OnMouseEnter; the enter and
            // leave handlers must stay paired.
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
