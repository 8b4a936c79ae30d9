/*
 * SSD icon control. On Windows 7, a click starts the TosSSDAlert.exe tool, or shows an error box
 * when it is missing. On other versions it opens a Control Panel page through control.exe: Backup
 * and Restore when IsWin8 is set, Recovery when IsWin8_1 is set. The hover tooltip follows the
 * same version flags, and every click is logged at the end.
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
    /// SSD_Big.xaml 的交互逻辑
    /// </summary>
    public partial class SSD_Big : UserControl
    {
        public SSD_Big()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (App.IsWin7)
            {
                // This lookup uses ProgramFiles, not ProgramFilesX86. In a 32-bit process on
                // 64-bit Windows, ProgramFiles still resolves to the x86 folder.
                string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                string exe = programFiles + "\\SOLVIMEX\\SOLVIMEX HDD SSD Alert\\TosSSDAlert.exe";
                if (File.Exists(exe))
                {
                    Process.Start(exe);
                }
                else
                {
                    // The error box is owned by the main window. Its text and title come from
                    // application resources.
                    TMessageBox.Show(MainWindow.instance, Application.Current.FindResource("IDS_ERR_KICKAPL_SSD") as string, Application.Current.FindResource("IDS_TITLE") as string);
                }
            }
            else
            {
                // The Windows 8 and 8.1 flags are checked as separate ifs. If both were set, both
                // pages would open. If neither is set, the click only logs.
                if (App.IsWin8)
                {
                    string program = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\control.exe";
                    // The /name argument tells control.exe which Control Panel item to open by its
                    // canonical name.
                    string commandline = "/name Microsoft.BackupAndRestoreCenter";
                    if (File.Exists(program))
                    {
                        Process.Start(program, commandline);
                    }
                }

                if (App.IsWin8_1)
                {
                    string program = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\control.exe";
                    // With the Recovery canonical name, control.exe opens the Recovery page
                    // instead of Backup and Restore.
                    string commandline = "/name Microsoft.Recovery";
                    if (File.Exists(program))
                    {
                        Process.Start(program, commandline);
                    }
                }
            }

            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "SSD_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // Windows 7 gets the SSD alert text and Windows 8 the generic alert text.
            if (App.IsWin7)
            {
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_SSDALERT_WIN7") as string);
            }
            else if (App.IsWin8)
            {
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_SSDALERT") as string);
            }

            // Checked apart from the chain above, so if IsWin8 and IsWin8_1 were both set, a
            // second tooltip call with the recovery text would follow the first.
            if (!App.IsWin7 && App.IsWin8_1)
            {
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_SSDRecovery") as string);
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            // A single DestroyToolTip call clears whichever tooltip was last created.
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
