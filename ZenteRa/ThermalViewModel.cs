/*
 * View model for a thermal prompt window. It loads message text chosen by Windows version and a
 * checkbox state read from the registry, and exposes OK and Close commands. OK reports the
 * checkbox choice as events and sends 1 or 0 over a named pipe. When the box is checked, OK also
 * launches a cooling check program and may end this process; otherwise it closes the Thermal
 * window. Property setters raise change notices only when the value actually changes.
 */
using System;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.IO.Pipes;
using System.Security.AccessControl;
using System.Security.Principal;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using ZenteRa.Helper;

namespace ZenteRa {
	public class ThermalViewModel: NotifyPropertyChanged {
		#region Registry
		private const string REGKEY_TPHM_PATH = @"SOFTWARE\Solvimex\TPHM";
		private const string CoolingMsg_KEY = "CoolingMsg";
		#endregion

		#region Constant
		/// <summary>
		/// Named pipe on the local machine that receives the checkbox value in OnOk.
		/// </summary>
		private const string GARNORA_REG_CoolingMsg_PIPE = @"\\.\pipe\REG_CoolingMsg_Pipe";
		#endregion

		#region Fields
		private string tHERMALMSG;
		private string rUNMODULE;
		#endregion

		#region Properties
		public string THERMALMSG {
			get { return tHERMALMSG; }
			set {
				if (tHERMALMSG != value) {
					tHERMALMSG = value;
					OnPropertyChanged("THERMALMSG");
				}
			}
		}
		public string RUNMODULE {
			get { return rUNMODULE; }
			set {
				if (rUNMODULE != value) {
					rUNMODULE = value;
					OnPropertyChanged("RUNMODULE");
				}
			}
		}
		private bool thermalIsCheck;
		public bool ThermalIsCheck {
			get {
				return thermalIsCheck;
			}

			set {
				if (thermalIsCheck != value) {
					thermalIsCheck = value;
					OnPropertyChanged("ThermalIsCheck");
				}
			}
		}
		
		public ICommand OkCommand {
			get;
			set;
		}
		public ICommand CloseCommand {
			get;
			set;
		}
		#endregion
		#region Constructor
		public ThermalViewModel() {
			InitData();
			InitCommand();
		}
		#endregion
		#region Methods

		private void InitData() {
			// These resource lookups sit outside the try block, and FindResource throws when a key
			// is missing.
			if (App.IsWin7) {
				THERMALMSG = (string)Application.Current.FindResource("IDS_THERMALMSG_WIN7");
				RUNMODULE = (string)Application.Current.FindResource("IDS_RUNMODULE_WIN7");
			} else {
				THERMALMSG = (string)Application.Current.FindResource("IDS_THERMALMSG");
				RUNMODULE = (string)Application.Current.FindResource("IDS_RUNMODULE");
			}

			try {
				// Opened for reading only; a missing key yields null and leaves the box unchecked.
				RegistryKey rkLocalMachineKey = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH,RegistryKeyPermissionCheck.Default ,RegistryRights.ExecuteKey);
				if (rkLocalMachineKey != null) {
					Object pathValue = rkLocalMachineKey.GetValue(CoolingMsg_KEY);
					rkLocalMachineKey.Close();
					// Only the exact text "1" checks the box. A missing value makes ToString
					// throw, which the catch logs and treats as unchecked.
					if (pathValue.ToString() == "1") {
						ThermalIsCheck = true;
					} else {
						ThermalIsCheck = false;
					}
				} else {
					ThermalIsCheck = false;
				}
			} catch (Exception ex) {
				LogHelper.WriteException(ex);
				ThermalIsCheck = false;
			}
		}

		private void InitCommand() {
			this.OkCommand = new DelegateCommand(OnOk);
			this.CloseCommand = new DelegateCommand(OnClose);
		}

		private void OnOk() {
			int res = 0;
			int HWErr = 0;
			GARNORADataLib.GARNORAGetData dataService = new GARNORADataLib.GARNORAGetData();
			// HWErr carries the checkbox state to the pipe: 1 when checked, 0 otherwise.
			if (ThermalIsCheck) {
				HWErr = 1;
				AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Thermal", "Run CoolingCheck", "Ckeck", 0);
			} else {
				HWErr = 0;
				AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Thermal", "Run CoolingCheck", "UnCheck", 0);
			}
			AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Thermal", "Ok", "Click", 0);
			dataService.SendPipeMsg(GARNORA_REG_CoolingMsg_PIPE, HWErr, out res);
			if (HWErr == 1) {
				// The cooling check program is looked up under the 32-bit Program Files folder and
				// started only if the file is present.
				string CoolingCheck = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\SOLVIMEX\\CoolingChk\\TCCMain.exe";
				if (File.Exists(CoolingCheck)) {
					Process.Start(CoolingCheck);
				}
				// When a main window handle is set, the process terminates itself here, so the
				// Thermal window is closed below only when no handle is set or the box is
				// unchecked.
				if (ZenteRa.MainWindow.hwnd != IntPtr.Zero) {
					Process.GetCurrentProcess().Kill();
				}
            }
            Thermal.IsOpen = false;
            Thermal.instance.Close();
		}

		private void OnClose() {
            // Unlike OnOk, Close reports its click event after the window has been closed.
            Thermal.IsOpen = false;
            Thermal.instance.Close();
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Thermal", "Close", "Click", 0);
		}
		#endregion
	}
}
