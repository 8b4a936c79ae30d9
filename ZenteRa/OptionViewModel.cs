/*
 * View model for the options dialog, which holds one checkbox for battery health notifications.
 * The constructor first reads BatMsg under HKLM\SOFTWARE\Solvimex\TPHM to set the starting check
 * state, then binds the two commands. OK does not write the registry itself: it sends 1 or 0
 * through a COM data service to a named pipe. Both OK and Close clear Option.IsOpen, close the
 * static Option.instance and log a usage event.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TosUILibrary.Base;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Runtime.InteropServices;

namespace ZenteRa
{
    public class OptionViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Relative to HKEY_LOCAL_MACHINE. It is only read here, in InitData.
        /// </summary>
        private const String REGKEY_TPHM_PATH = "SOFTWARE\\Solvimex\\TPHM";
        private const String BatMsg_KEY = "BatMsg";

        /// <summary>
        /// Local named pipe that receives the new setting when OK is pressed.
        /// </summary>
        private const String GARNORA_REG_BATMSG_PIPE = @"\\.\pipe\REG_BatMsg_Pipe";

        #region パブリック変数

        public ICommand OnCloseCommand { get; set; }

        public ICommand OnOKCommand { get; set; }

        private bool cBIsCheck;
        public bool CBIsCheck
        {
            get
            {
                return cBIsCheck;
            }

            set
            {
                // Raises PropertyChanged only on a real change, so setting the same value again
                // does not notify the bound checkbox.
                if (this.cBIsCheck != value)
                {
                    cBIsCheck = value;
                    this.OnPropertyChanged("CBIsCheck");
                }
            }
        }

        #endregion
        public OptionViewModel()
        {
            InitData();
            InitCommand();
        }

        /// <summary>
        /// 初期化Data
        /// </summary>
        private void InitData()
        {
            try
            {
                // Opened with ExecuteKey rights, which allow reading only. OpenSubKey returns null
                // when the key does not exist.
                RegistryKey subKey = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH, RegistryKeyPermissionCheck.Default,
                      RegistryRights.ExecuteKey);

                if (subKey != null)
                {
                    object val = subKey.GetValue(BatMsg_KEY);
                    // The key is closed as soon as the value has been read. The comparison below
                    // works on the object already fetched.
                    subKey.Close();
                    // A DWORD 1 and a string "1" both give "1" here, and any other value leaves
                    // the box unchecked. If BatMsg is absent, GetValue returns null and ToString
                    // throws, so control falls to the catch block.
                    if (val.ToString() == "1")
                    {
                        CBIsCheck = true;
                    }
                    else
                    {
                        CBIsCheck = false;
                    }
                }
                else
                {
                    CBIsCheck = false;
                }
            }
            catch (Exception e)
            {
                // Any failure, from a missing value to denied access, is logged, and the option
                // starts unchecked.
                TosUILibrary.Helper.LogHelper.WriteException(e);
                CBIsCheck = false;
            }
        }

        /// <summary>
        /// 初始化Command
        /// </summary>
        private void InitCommand()
        {
            OnCloseCommand = new DelegateCommand(OnClose);
            OnOKCommand = new DelegateCommand(OnOK);
        }

        /// <summary>
        /// 閉じるボタンのコマンド
        /// </summary>
        private void OnClose()
        {
            // IsOpen is cleared before closing the window, so the flag already reads false while
            // the close is running.
            Option.IsOpen = false;
            Option.instance.Close();
            Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Option", "Cancel", "Click", 0);
        }

        /// <summary>
        /// OKボタンのコマンド
        /// </summary>
        private void OnOK()
        {
            int res = 0;
            int nSetData = 0;
            // Creates the COM data service from its CLSID. This throws if that class is not
            // registered.
            GARNORADataLib.GARNORAGetData dataService = (GARNORADataLib.GARNORAGetData)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("3434749F-C504-4CAD-A5F1-E134CB3DECE2")));

            // Maps the checkbox to the pipe payload: checked sends 1 and unchecked sends 0. Each
            // choice is logged as its own event.
            if (CBIsCheck == true)
            {
                nSetData = 1;
                Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Option", "Enable battery health notification", "Checked", 0);
            }
            else
            {
                nSetData = 0;
                Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Option", "Enable battery health notification", "UnChecked", 0);
            }
            // The setting leaves through the pipe. The status comes back in res.
            dataService.SendPipeMsg(GARNORA_REG_BATMSG_PIPE, nSetData, out res);

            // The dialog closes after the send, whatever value res holds.
            Option.IsOpen = false;
            Option.instance.Close();

            Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Option", "Ok", "Click", 0);


        }
    }
}
