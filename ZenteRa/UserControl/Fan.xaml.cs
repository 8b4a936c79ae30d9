/*
 * Fan icon control that works the same way as the CPU icon. A click logs the event, then either
 * launches the TCCMain.exe cooling tool and kills this process, or falls back to powercfg.cpl when
 * the tool is missing. On hover, the tooltip depends on whether the tool is installed and on
 * App.IsWin7. Leaving restores the cursor and removes the tooltip.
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
    /// Fan.xaml 的交互逻辑
    /// </summary>
    public partial class Fan : UserControl
    {
        public Fan()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // Logging comes first: once the cooling tool is found, Kill ends the process and later
            // statements never execute.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Fan_ICON", "Click", "", 0);
            
            // The cooling tool is looked up under Program Files (x86)\SOLVIMEX\CoolingChk, the
            // same path the CPU icon uses.
            string program = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";
            if (File.Exists(program))
            {
                Process.Start(program);
                // The application closes itself right after handing off to the cooling tool,
                // without any orderly shutdown.
                Process.GetCurrentProcess().Kill();
            }
            else
            {
                // This path is reached only when TCCMain.exe is absent. If powercfg.cpl is also
                // missing, the click does nothing beyond the log entry.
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
            string program = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";

            // Three tooltip cases: tool present on Windows 7, tool present on other versions, and
            // tool absent, which shows the power-saver text.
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
            // Ends the hover state begun in OnMouseEnter.
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
