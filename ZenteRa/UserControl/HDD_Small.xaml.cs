/*
 * Disk icon whose click opens a tool chosen by OS version and whose hover shows a matching
 * tooltip. On Win7 it starts an executable under Program Files, or shows an error if the file is
 * missing. On Win8 and Win8.1 it opens a Control Panel page through control.exe. Every click is
 * reported through AppComDTHelper, and leaving the control restores the cursor and removes the
 * tooltip.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using TosUILibrary;
using ZenteRa.Helper;

namespace ZenteRa
{
    /// <summary>
    /// HDD_Small.xaml 的交互逻辑
    /// </summary>
    public partial class HDD_Small : UserControl
    {
        public HDD_Small()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OnMouseLeftButtonDown
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            //显示不同的页面
            if (App.IsWin7)
            {
                // SpecialFolder.ProgramFiles resolves to the folder that matches the bitness of
                // the running process.
                string exe_path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\SOLVIMEX\SOLVIMEX HDD SSD Alert\TosSSDAlert.exe";

                //賦值TosSSDAlert.exe的路径
                if (File.Exists(exe_path))
                {
                    //打开完整路径
                    Process.Start(exe_path);
                }
                else
                {
                    // Only the Win7 branch tells the user when its program is missing; the
                    // control.exe branches fail silently.
                    TMessageBox.Show(MainWindow.instance, (string)Application.Current.FindResource("IDS_ERR_KICKAPL_SSD"), ((string)Application.Current.FindResource("IDS_TITLE")));
                }
            }
            else
            {
                // IsWin8 and IsWin8_1 are checked separately, so both pages would open if both
                // flags were set, and none opens if neither is set.
                if (App.IsWin8)
                {
                    string exe_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\control.exe";
                    // control.exe /name opens a Control Panel item by its canonical name.
                    string exe_Param = "/name Microsoft.BackupAndRestoreCenter";
                    if (File.Exists(exe_path))
                    {
                        Process.Start(exe_path, exe_Param);
                    }
                }
                if (App.IsWin8_1)
                {
                    string exe_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\control.exe";
                    string exe_Param = "/name Microsoft.Recovery";
                    if (File.Exists(exe_path))
                    {
                        Process.Start(exe_path, exe_Param);
                    }
                }
            }

            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "HDD_ICON", "Click", "", 0);
        }

        /// <summary>
        /// OnMouseEnter
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;

            // The Win7 and Win8 tooltips exclude each other, but the Win8.1 check below is
            // separate and would call CreateToolTipForRect a second time if IsWin8 were also set.
            if (App.IsWin7)
            {
                //显示对应文言内容
                Disk3DSensorHelper.CreateToolTipForRect
                    (
                    MainWindow.hwnd,
                    (string)Application.Current.FindResource("IDS_GUIDE_SSDALERT_WIN7")
                    );
            }
            else if (App.IsWin8)
            {
                //显示对应文言内容
                Disk3DSensorHelper.CreateToolTipForRect
                    (
                    MainWindow.hwnd,
                    (string)Application.Current.FindResource("IDS_GUIDE_SSDALERT")
                    );
            }
            // The !App.IsWin7 test keeps this from adding a second tooltip after the Win7 one.
            if (!App.IsWin7 && App.IsWin8_1)
            {
                //显示对应文言内容
                Disk3DSensorHelper.CreateToolTipForRect
                    (
                    MainWindow.hwnd,
                    (string)Application.Current.FindResource("IDS_GUIDE_SSDRecovery")
                    );
            }
        }

        /// <summary>
        /// OnMouseLeave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            // Pairs with OnMouseEnter: resets the main window's cursor and removes the tooltip.
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
