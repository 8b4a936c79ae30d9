/*
 * Makes the DC icon a link. A left click starts Teco.exe from the Program Files folder when it
 * exists, otherwise the power options applet from the system folder, then logs a DC_ICON click.
 * Hovering shows a hand cursor and the ECO variant of the power saver tooltip.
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
    /// DC.xaml 的交互逻辑
    /// </summary>
    public partial class DC : UserControl
    {
        public DC()
        {
            this.InitializeComponent();

            // 在此点之下插入创建对象所需的代码。
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Teco.exe takes priority and the applet is only the fallback; when neither file
            // exists nothing starts.
            String path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\SOLVIMEX\\Teco\\Teco.exe";
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
            else
            {
                String OnClickpath = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
                if (File.Exists(OnClickpath))
                {
                    Process.Start(OnClickpath);
                }
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "DC_ICON", "Click", "", 0);
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            MainWindow.instance.Cursor = Cursors.Hand;
            // Unlike the battery icons, the tooltip key here is IDS_GUIDE_POWERSAVER_VISTA_ECO.
            Disk3DSensorHelper.CreateToolTipForRect(MainWindow.hwnd, Application.Current.FindResource("IDS_GUIDE_POWERSAVER_VISTA_ECO").ToString());
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            MainWindow.instance.Cursor = Cursors.Arrow;
            Disk3DSensorHelper.DestroyToolTip();
        }
    }
}
