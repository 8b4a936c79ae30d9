/*
 * CPU temperature icon control. A click logs the event, then starts the TCCMain.exe cooling tool
 * if it exists and kills this application. Without the tool, it opens the Power Options applet
 * instead. On hover, the same file check picks the tooltip: a cooling text when the tool exists,
 * using a separate Windows 7 variant, and the power-saver text when it does not.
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
    /// CPU.xaml 的交互逻辑
    /// </summary>
    public partial class CPU : UserControl
    {
        public CPU()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // The event is logged before anything else because Kill below ends the process at
            // once, so nothing after it would run.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "CPU_Temperature_ICON", "Click", "", 0);

            // On 32-bit Windows, ProgramFilesX86 resolves to the ordinary Program Files folder.
            string program = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";
            if (File.Exists(program))
            {
                Process.Start(program);
                // Kill terminates immediately, so no window closing or shutdown handlers run in
                // this process.
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                // Fallback used only when the cooling tool is not installed. Here the application
                // keeps running.
                string program2 = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
                if (File.Exists(program2))
                {
                    Process.Start(program2);
                }
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);

            MainWindow.instance.Cursor = Cursors.Hand;
            // The file is checked again on every hover, so the tooltip always matches what a click
            // would launch.
            string program = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";
            if (File.Exists(program))
            {
                if (App.IsWin7)
                    Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_COOLINGPERFORMANCE_WIN7") as string);
                else
                    Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_COOLINGPERFORMANCE") as string);
            }
            else
            {
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA") as string);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            MainWindow.instance.Cursor = Cursors.Arrow;
            // Removes the tooltip created in OnMouseEnter and puts back the default cursor.
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
