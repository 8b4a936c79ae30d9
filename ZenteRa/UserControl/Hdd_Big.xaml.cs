/*
 * User control whose click and hover behaviour depends on the OS flags on App. On Windows 7 a
 * click starts an alert program from Program Files, or shows an error box if it is absent. On
 * Windows 8 and 8.1 a click opens control.exe with a different control panel name for each. Every
 * click is then reported as an event. Hovering shows a hand cursor and an OS-specific tooltip on
 * the main window, and leaving clears both.
 */
namespace ZenteRa
{
    using Helper;
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TosUILibrary;
    public partial class Hdd_Big : UserControl
    {
        public Hdd_Big()
        {
            this.InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (App.IsWin7)
            {
                string exe_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\SOLVIMEX\SOLVIMEX HDD SSD Alert\TosSSDAlert.exe";
                if (File.Exists(exe_path))
                {
                    System.Diagnostics.Process.Start(exe_path);
                }
                else
                {
                    // The message box is owned by the main window; the Windows 8 branches below
                    // skip silently when control.exe is missing.
                    TMessageBox.Show(MainWindow.instance, (string)Application.Current.FindResource("IDS_ERR_KICKAPL_SSD"), (string)Application.Current.FindResource("IDS_TITLE"));
                }
            }
            else
            {
                string exe_path;
                // The Win8 and Win8_1 checks are separate ifs. When neither flag is set, a click
                // opens nothing and only the event below is reported.
                if (App.IsWin8)
                {
                    exe_path = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\control.exe";
                    string exe_Param = @"/name Microsoft.BackupAndRestoreCenter";
                    if (File.Exists(exe_path))
                    {
                        System.Diagnostics.Process.Start(exe_path, exe_Param);
                    }
                }
                if (App.IsWin8_1)
                {
                    exe_path = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\control.exe";
                    string exe_Param = @"/name Microsoft.Recovery";
                    if (File.Exists(exe_path))
                    {
                        System.Diagnostics.Process.Start(exe_path, exe_Param);
                    }
                }
            }
            // Runs for every OS branch, whether or not anything was launched.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "HDD_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // Same OS split as the click. With no flag set the cursor still changes but no tooltip
            // is created, and OnMouseLeave still calls DestroyToolTip.
            if (App.IsWin7)
            {
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)Application.Current.FindResource("IDS_GUIDE_SSDALERT_WIN7"));
            }
            else
            {
                if (App.IsWin8)
                {
                    Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)Application.Current.FindResource("IDS_GUIDE_SSDALERT"));
                }
                if (App.IsWin8_1)
                {
                    Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)Application.Current.FindResource("IDS_GUIDE_SSDRecovery"));
                }
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
