/*
 * Battery health icon control, like the battery icon but with no IsEnable check. Every click opens
 * powercfg.cpl if it exists and logs the event. Every hover shows the power-saver tooltip with a
 * hand cursor, and leaving removes both.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TosUILibrary.Base;
using ZenteRa.Helper;
using TosUILibrary;

namespace ZenteRa
{
    /// <summary>
    /// Health_Gray.xaml 的交互逻辑
    /// </summary>
    public partial class Health_Gray : UserControl
    {
        public Health_Gray()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Resolves to powercfg.cpl in the System folder. When the file is missing, the click
            // only logs.
            string program = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
            if (File.Exists(program))
            {
                Process.Start(program);
            }
            // Uses the same event name as the battery icon, so both controls show up as one icon
            // in the log.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Health_ICON", "Click", "", 0);

        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA") as string);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            // Always paired with the unconditional create in OnMouseEnter.
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
