/*
 * Clickable control that, on a left click, opens a tool chosen by Windows version and then reports
 * an SSD_ICON click event. On Windows 7 it starts an SSD alert program, or shows an error box when
 * that program is missing. On Windows 8 and 8.1 it opens a Control Panel page through control.exe
 * with a /name argument. Hovering turns the main window's cursor into a hand and shows a
 * version-specific tooltip through Disk3DSensorHelper; leaving restores the arrow and removes the
 * tooltip.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TosUILibrary;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using ZenteRa.Helper;


namespace ZenteRa
{
    /// <summary>
    /// SSD_Small.xaml 的交互逻辑
    /// </summary>
    public partial class SSD_Small : UserControl
    {
        public SSD_Small()
        {
            InitializeComponent();
            
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // The Windows 8 and 8.1 checks are two separate ifs, so if both flags were true, both
            // pages would open.
            if (App.IsWin7)
            {
                // SC W7
                // 执行SC的Win7 Kick后续Hotkey，只启动TosSSDAlert.exe
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SOLVIMEX\\SOLVIMEX HDD SSD Alert\\TosSSDAlert.exe";
                if (File.Exists(path))
                {
                    Process.Start(path);
                }
                else
                {
                    // When the program is missing, nothing is launched; the error box is owned by
                    // MainWindow.instance.
                    TMessageBox.Show(MainWindow.instance, (string)Application.Current.FindResource("IDS_ERR_KICKAPL_SSD"), (string)Application.Current.FindResource("IDS_TITLE"));
                }
            }
            else
            {
                if (App.IsWin8)
                {
                    //Win8使用该方式直接显示"备份和还原"界面。
                    string execpath = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\control.exe";
                    string arg = "/name Microsoft.BackupAndRestoreCenter";
                    if (File.Exists(execpath))
                    {
                        Process.Start(execpath, arg);
                    }
                }
                if (App.IsWin8_1)
                {
                    //Win8.1使用该方式直接显示"恢复"界面。
                    string execpath = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\control.exe";
                    string arg = "/name Microsoft.Recovery";
                    if (File.Exists(execpath))
                    {
                        Process.Start(execpath, arg);
                    }
                }
            }

            // AppComDTHelper
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "SSD_ICON", "Click", "", 0);
        }


        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The cursor is set on the main window, not on this control, so it changes for the
            // whole main window while the pointer is over this control.
            MainWindow.instance.Cursor = Cursors.Hand;
            if (App.IsWin7)
            {
                // The tooltip is attached to the main window handle, and OnMouseLeave destroys it.
                Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, (string)Application.Current.FindResource("IDS_GUIDE_SSDALERT_WIN7"));
            }
            else
            {
                // On Windows versions other than 7, 8 and 8.1, no tooltip is created, though the
                // cursor still changes.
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
