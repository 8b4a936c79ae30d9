/*
 * Battery icon control that reacts only while DeviceInfoViewModel.IsEnable is true. Clicking opens
 * the Power Options applet. Hovering shows a hand cursor and a native tooltip, and leaving
 * restores the arrow cursor and removes the tooltip. The click is logged whether or not the
 * control is enabled.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using TosUILibrary.Base;
using ZenteRa.Helper;
using TosUILibrary;

namespace ZenteRa
{
    /// <summary>
    /// Bat1Gray.xaml 的交互逻辑
    /// </summary>
    public partial class Bat1Gray : UserControl
    {
        public Bat1Gray()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (DeviceInfoViewModel.IsEnable == true)
            {
                // The path is built from the System folder, for example
                // C:\Windows\System32\powercfg.cpl. Starting a .cpl file depends on the shell
                // opening it through its file association.
                string power = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
                if (File.Exists(power))
                {
                    Process.Start(power);
                }
            }
            // Sits outside the IsEnable check, so disabled clicks are logged too.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (DeviceInfoViewModel.IsEnable == true)
            {
                MainWindow.instance.Cursor = Cursors.Hand;
                // The tooltip is attached to the main window handle. OnMouseLeave destroys it
                // under the same IsEnable check.
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA") as string);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if (DeviceInfoViewModel.IsEnable == true)
            {
                MainWindow.instance.Cursor = Cursors.Arrow;
                Disk3DSensorHelper.DestroyToolTip();
            }
        }
    }
}
