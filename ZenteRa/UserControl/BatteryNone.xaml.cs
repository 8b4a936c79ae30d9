/*
 * Control that, on a left click, opens the Windows power options panel (powercfg.cpl from the
 * System folder) if that file exists, and reports a Battery_Remaining_ICON click event either way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using TosUILibrary.Helper;
using ZenteRa.Helper;
using System.Diagnostics;
using System.IO;

namespace ZenteRa
{
    /// <summary>
    /// BatteryNone.xaml 的交互逻辑
    /// </summary>
    public partial class BatteryNone : UserControl
    {
        public BatteryNone()
        {
            InitializeComponent();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            string path = Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\powercfg.cpl";
            if (File.Exists(path))
            {
                // Starting a .cpl path relies on the shell file association, which Process.Start
                // uses by default on .NET Framework.
                Process.Start(path);
            }

            // AppComDTHelper
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Battery_Remaining_ICON", "Click", "", 0);
        }
    }
}
