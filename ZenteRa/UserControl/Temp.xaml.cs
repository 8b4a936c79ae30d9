/*
 * Makes the internal temperature icon a link. A click logs an event, then either starts
 * TCCMain.exe from the 32-bit Program Files folder and ends this application, or opens the power
 * options applet when that program is absent. Hover picks a tooltip by the same file check and by
 * App.IsWin7.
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
    /// Temp.xaml 的交互逻辑
    /// </summary>
    public partial class Temp : UserControl
    {
        public Temp()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Logged before anything starts, because the branch below kills this process and any
            // code after it would never run.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Internal_System_Temperature_ICON", "Click", "", 0);
            String OnClickpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";

            if (File.Exists(OnClickpath))
            {
                System.Diagnostics.Process.Start(OnClickpath);
                // Kill ends the process at once, so no normal shutdown handlers of this
                // application run.
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
            else
            {
                String path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
                if (File.Exists(path))
                {
                    Process.Start(path);
                }
            }
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // Must match the path used in OnMouseLeftButtonDown so the tooltip describes what a
            // click will actually do.
            String OnClickpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";
            string onMouseTip;
            if (File.Exists(OnClickpath))
            {
                if (App.IsWin7)
                {
                    onMouseTip = Application.Current.FindResource("IDS_GUIDE_COOLINGPERFORMANCE_WIN7").ToString() ;
                }
                else
                {
                    onMouseTip = Application.Current.FindResource("IDS_GUIDE_COOLINGPERFORMANCE").ToString() ;
                }
            }
            else
            {
                // Without the program the tooltip falls back to the power saver text, matching the
                // applet fallback on click.
                onMouseTip = Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA").ToString() ;
            }
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, onMouseTip);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
