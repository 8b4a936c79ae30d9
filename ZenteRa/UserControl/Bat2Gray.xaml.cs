/*
 * Gives the gray battery icon the same link behavior as the other battery icons, but only while
 * DeviceInfoViewModel.IsEnable is true: then a click opens the power options applet and hovering
 * shows the hand cursor and tooltip.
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
    /// Bat2Gray.xaml 的交互逻辑
    /// </summary>
    public partial class Bat2Gray : UserControl
    {
        public Bat2Gray()
        {
            this.InitializeComponent();
            // 在此点之下插入创建对象所需的代码。
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // When disabled the click opens nothing, yet the event below is still logged.
            if (DeviceInfoViewModel.IsEnable)
            {
                String OnClickpath = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
                if (File.Exists(OnClickpath))
                {
                    Process.Start(OnClickpath);
                }
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // Enter and leave check the same flag, so a disabled icon shows neither the hand
            // cursor nor the tooltip.
            if (DeviceInfoViewModel.IsEnable)
            {
                MainWindow.instance.Cursor = Cursors.Hand;
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA").ToString());
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (DeviceInfoViewModel.IsEnable)
            {
                // Leave only restores the cursor and removes the tooltip that an enabled enter
                // created.
                MainWindow.instance.Cursor = Cursors.Arrow;
                Disk3DSensorHelper.DestroyToolTip();
            }
        }
    }
}
