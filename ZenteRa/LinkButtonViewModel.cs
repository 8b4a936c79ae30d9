/*
 * Backs a set of link buttons. The constructor publishes the object through the static instance
 * field and wraps five private handlers in DelegateCommand objects exposed as read-only
 * properties. Each handler launches an external program, opens a single Option or About dialog
 * owned by MainWindow.instance, or opens a DPI-specific help page, and reports a usage event
 * through AppComDTHelper.OutPutEventA.
 */
using System;
using System.IO;
using System.Windows.Input;
using TosUILibrary;
using TosUILibrary.Base;
using ZenteRa.Helper;

namespace ZenteRa
{
    public class LinkButtonViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Thresholds compared with Win32Type.dDpi, which Thermal.GetDisplayDPI stores as logical
        /// pixels per inch divided by 96, to choose one of three help pages.
        /// </summary>
        const double DIP_150 = 1.5;
        const double DIP_185 = 1.85;
        /// <summary>
        /// Holds the most recently constructed view model; each construction overwrites it.
        /// </summary>
        public static LinkButtonViewModel instance;
        public ICommand OnCoolingCheckCommand { get; private set; }
        public ICommand OnPCDiagnosticCommand { get; private set; }
        public ICommand OnOptionCommand { get; private set; }
        public ICommand OnHelpCommand { get; private set; }
        public ICommand OnAboutCommand { get; private set; }

        public LinkButtonViewModel()
        {
            instance = this;
            InitCommand();
        }

        /// <summary>
        /// Public, so calling it again replaces all five command objects with new ones.
        /// </summary>
        public void InitCommand()
        {
            OnCoolingCheckCommand = new DelegateCommand(OnCoolingCheck);
            OnPCDiagnosticCommand = new DelegateCommand(OnPCDiagnostic);
            OnOptionCommand = new DelegateCommand(OnOption);
            OnHelpCommand = new DelegateCommand(OnHelp);
            OnAboutCommand = new DelegateCommand(OnAbout);
        }

        /// <summary>
        /// The event is logged before the existence check, so it is recorded even when the tool is
        /// absent. When the tool exists, it is started and the current process is killed at once,
        /// so this application ends right after the launch.
        /// </summary>
        private void OnCoolingCheck()
        {
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "LinkButton_CoolingCheck", "Select", "", 0);
            String CoolingCheckProcPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\SOLVIMEX\CoolingChk\TCCMain.exe";
            if (System.IO.File.Exists(CoolingCheckProcPath))
            {
                System.Diagnostics.Process.Start(CoolingCheckProcPath);
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        /// <summary>
        /// Unlike the cooling check, the current process keeps running, and the event is logged
        /// after the launch attempt whether or not the file was found.
        /// </summary>
        private void OnPCDiagnostic()
        {
            String PCDiagProcPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\SOLVIMEX\PCDiag\TosPCDiag.exe";
            if (System.IO.File.Exists(PCDiagProcPath))
            {
                System.Diagnostics.Process.Start(PCDiagProcPath);
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "LinkButton_PCD", "Select", "", 0);
        }
        private void OnOption()
        {
            // The static IsOpen flag stops a second Option dialog from opening; the event is
            // logged only when a new dialog is shown.
            if (!Option.IsOpen)
            {
                Option dlgOp = new Option();
                dlgOp.Owner = MainWindow.instance;
                dlgOp.Show();
                AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "LinkButton_Option", "Select", "", 0);
            }
        }
        private void OnHelp()
        {
            String path = String.Empty;
            double dDPI = Win32Type.dDpi;
            // Example: dDPI 1.25 picks index100.hta, 1.5 and 1.75 pick index165.hta, and 1.85 or
            // more picks index200.hta, all under Lang plus the App.langName folder beside the
            // executable.
            if (dDPI < DIP_150)
            {
                path = AppDomain.CurrentDomain.BaseDirectory + "Lang\\" + App.langName + @"\index100.hta";
            }
            else if (DIP_150 <= dDPI && dDPI < DIP_185)
            {
                path = AppDomain.CurrentDomain.BaseDirectory + "Lang\\" + App.langName + @"\index165.hta";
            }
            else
            {
                path = AppDomain.CurrentDomain.BaseDirectory + "Lang\\" + App.langName + @"\index200.hta";
            }
            // A missing page is skipped silently, but the help event is still logged.
            if (File.Exists(path))
            {
                System.Diagnostics.Process.Start(path);
            }
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "LinkButton_Help", "Select", "", 0);
        }
        private void OnAbout()
        {
            // Same single-instance rule as OnOption, using the About dialog's own IsOpen flag.
            if (!About.IsOpen)
            {
                About dlgAbout = new About();
                dlgAbout.Owner = MainWindow.instance;
                dlgAbout.Show();
                AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "LinkButton_About", "Select", "", 0);
            }
        }
    }
}
