/*
 * Runs a dialog that reads a stored choice and date from HKEY_LOCAL_MACHINE, picks a disclaimer
 * text from application resources by registry flags, OS and region code, and offers a day count
 * from 1 to 14. The constructor loads all bound state first and then creates the commands. The
 * option handlers set the bound flags, and OnOK reads them. OnOK finds a window by class name and
 * title and sends it one of three custom messages, carrying the day count for the remind choice.
 * It may also start ZenteRa.exe, and then kills its own process.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Security.AccessControl;
using TosUILibrary.Base;
using System.IO;
using System.Diagnostics;

namespace RaltaNix
{
    /// <summary>
    /// Each property setter below raises OnPropertyChanged with its own name only when the new
    /// value differs, so assigning the current value again sends no notification; the string passed
    /// must match the property name exactly for bindings to update.
    /// </summary>
    public class MainWindowViewModel : NotifyPropertyChanged
    {
        #region Win32Define
        /// <summary>
        /// OnOK passes this class name and window title to FindWindow. A choice can only be
        /// reported while a window with exactly this pair exists.
        /// </summary>
        private const string GARNORAClassName = "TPCHWMsg";
        private const string GARNORAWindowName = "GARNORAWarnMsg";


        //For TPHM
        public const string REGKEY_TPHM_PATH = @"SOFTWARE\Solvimex\TPHM";
        /// <summary>
        /// Value name under REGKEY_TPHM_PATH whose text "0", "1" or "2" InitData maps to the later,
        /// decline or accept option.
        /// </summary>
        public const string ActiveKey = "Active";

        /// <summary>
        /// Base of the three message ids sent by OnOK: accept is 0x0C01, decline 0x0C02 and remind
        /// 0x0C03.
        /// </summary>
        private const int MSG_CUSTOM = 0x0C00;
        private const int MSG_ACTIVE_ACCEPT = MSG_CUSTOM + 1;
        private const int MSG_ACTIVE_DECLINE = MSG_CUSTOM + 2;
        private const int MSG_ACTIVE_REMIND = MSG_CUSTOM + 3;

        //For the webcam, check the PCHM Enable or Disable 
        public const string REGKEY_TSU_PATH = @"SOFTWARE\SOLVIMEX\TSU\Plugins\pchealthinfo\Settings";
        /// <summary>
        /// ReadString compares this value under REGKEY_TSU_PATH with "1". A missing key or value is
        /// treated like any other text.
        /// </summary>
        public const string PCHMActivateDataTransferKey = "PCHMActivateDataTransfer";
        
        //For Win7
        public const string REGKEY_WIN7_OOBE_PATH = @"SOFTWARE\SOLVIMEX\OOBE_EULA";
        //For TSS
        public const string REGKEY_OOBE_PATH = @"SOFTWARE\SOLVIMEX\TSU\TSS";
        /// <summary>
        /// Value under REGKEY_WIN7_OOBE_PATH that ReadString checks for "1", and only on the Win7
        /// path where ReadTAIS is true.
        /// </summary>
        public const string OOBEKey = "PCHM OOBE Activated";
        /// <summary>
        /// Value under REGKEY_TPHM_PATH that ReadTAIS compares against its fixed list of codes.
        /// </summary>
        public const string TAISKey = "RegionCode";

        public static string TPCHWMsgPath = @"C:\Program Files\SOLVIMEX\TPHM\TPCHWMsg.exe";

        #endregion

        #region Registry Define
        /// <summary>
        /// InitData appends the text of this value under REGKEY_TPHM_PATH to AcceptDay when it is
        /// not empty.
        /// </summary>
        private const string ActiveDateKey = "ActiveDate";
        #endregion

        #region Variable
        string acceptDay;
        string stringMSG;
        bool isComboxEnable;
        bool isOkEnable;
        bool isAcceptChecked;
        bool isDecLineChecked;
        bool isLaterChecked;
        List<string> daysItem;
        /// <summary>
        /// Selected day count as text. OnOK converts it with Convert.ToInt32 for the remind
        /// message, so text that is not a number would throw FormatException there.
        /// </summary>
        string result;
        #endregion

        #region PropertyBinging

        public string AcceptDay
        {
            set
            {
                if (acceptDay != value)
                {
                    acceptDay = value;
                    OnPropertyChanged("AcceptDay");
                }
            }
            get
            {
                return acceptDay;
            }
        }

        public string StringMSG
        {
            set
            {
                if (stringMSG != value)
                {
                    stringMSG = value;
                    OnPropertyChanged("StringMSG");
                }
            }
            get
            {
                return stringMSG;
            }
        }

        public bool IsComboxEnable
        {
            set
            {
                if (isComboxEnable != value)
                {
                    isComboxEnable = value;
                    OnPropertyChanged("IsComboxEnable");
                }
            }
            get
            {
                return isComboxEnable;
            }
        }

        public bool IsOkEnable
        {
            set
            {
                if (isOkEnable != value)
                {
                    isOkEnable = value;
                    OnPropertyChanged("IsOkEnable");
                }
            }
            get
            {
                return isOkEnable;
            }
        }

        public bool IsAcceptChecked
        {
            set
            {
                if (isAcceptChecked != value)
                {
                    isAcceptChecked = value;
                    OnPropertyChanged("IsAcceptChecked");
                }
            }
            get
            {
                return isAcceptChecked;
            }
        }

        public bool IsDecLineChecked
        {
            set
            {
                if (isDecLineChecked != value)
                {
                    isDecLineChecked = value;
                    OnPropertyChanged("IsDecLineChecked");
                }
            }
            get
            {
                return isDecLineChecked;
            }
        }

        public bool IsLaterChecked
        {
            set
            {
                if (isLaterChecked != value)
                {
                    isLaterChecked = value;
                    OnPropertyChanged("IsLaterChecked");
                }
            }
            get
            {
                return isLaterChecked;
            }
        }

        /// <summary>
        /// The change check compares list references, so assigning a new list with the same items
        /// still notifies, while changing the existing list's contents does not.
        /// </summary>
        public List<string> DaysItem
        {
            set
            {
                if (daysItem != value)
                {
                    daysItem = value;
                    OnPropertyChanged("DaysItem");
                }
            }
            get
            {
                return daysItem;
            }
        }

        public string Result
        {
            set
            {
                if (result != value)
                {
                    result = value;
                    OnPropertyChanged("Result");
                }
            }
            get
            {
                return result;
            }
        }
        #endregion

        #region Command Binding

        /// <summary>
        /// All five commands are assigned in InitCommand, so they stay null until the constructor
        /// has finished.
        /// </summary>
        public ICommand OnOKCommand { set; get; }
        public ICommand AcceptCommand { set; get; }
        public ICommand DecLineCommand { set; get; }
        public ICommand LaterCommand { set; get; }
        public ICommand OnCloseCommand { set; get; }

        #endregion

        #region Constructers
        /// <summary>
        /// Loads registry state and texts before creating the commands. Every text comes from
        /// Application.Current.FindResource, so construction needs a running Application that holds
        /// the IDS_ resources, since FindResource throws on a missing key.
        /// </summary>
        public MainWindowViewModel()
        {
            InitData();
            InitCommand();
        }
        #endregion

        #region InitData
        private void InitData()
        {
            // Starts with every option cleared and disabled. The Active value below only turns
            // flags on, so a missing key keeps this state.
            IsComboxEnable = false;
            IsOkEnable = false;
            IsAcceptChecked = false;
            IsDecLineChecked = false;
            IsLaterChecked = false;

            // OpenSubKey returns null when the key is absent, and GetValue returns null when the
            // value is absent. Both cases fall back to the plain IDS_AGREEMSG text.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
            if (key != null)
            {
                object o2 = key.GetValue(ActiveDateKey);
                key.Close();
                if (o2 != null)
                {
                    // With ActiveDate set to "D", AcceptDay becomes the IDS_AGREEMSG text, two
                    // spaces, "(", the IDS_ACCEPTDATE text, "D" and ")". An empty value drops the
                    // bracketed part.
                    if (o2.ToString() == "")
                    {
                        AcceptDay = (string)Application.Current.FindResource("IDS_AGREEMSG");
                    }
                    else
                    {
                        AcceptDay = (string)Application.Current.FindResource("IDS_AGREEMSG") +
                                         "  (" + (string)Application.Current.FindResource("IDS_ACCEPTDATE") + o2.ToString() + ")";
                    }
                }
                else
                {
                    AcceptDay = (string)Application.Current.FindResource("IDS_AGREEMSG");
                }
            }
            else
            {
                AcceptDay = (string)Application.Current.FindResource("IDS_AGREEMSG");
            }

            // The key is opened again because the first handle was closed right after reading
            // ActiveDate.
            key = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
            if (key != null)
            {
                object o = key.GetValue(ActiveKey);
                key.Close();
                // A missing Active value becomes empty text and so takes the last branch.
                string active = string.Empty;
                if (o != null)
                {
                    active = o.ToString();
                }
                // Only "0" (later) enables the day list and OK at load time. After "1" or "2" the
                // matching option shows checked, but OK stays disabled until an option command
                // runs.
                if (active == "0")
                {
                    IsLaterChecked = true;
                    IsComboxEnable = true;
                    IsOkEnable = true;
                }
                else if (active == "1")
                {
                    IsDecLineChecked = true;
                }
                else if (active == "2")
                {
                    IsAcceptChecked = true;
                }
                else
                {//error
                    // Repeats the initial cleared state, so any value other than "0", "1" or "2"
                    // shows no option selected.
                    IsComboxEnable = false;
                    IsOkEnable = false;
                    IsAcceptChecked = false;
                    IsDecLineChecked = false;
                    IsLaterChecked = false;
                }
            }

            // ReadString only sets StringMSG and leaves the option flags as set above.
            ReadString();

            List<string> items = new List<string>();
            // The bound i < 15 gives the 14 entries "1" to "14".
            for (int i = 1; i < 15; i++)
            {
                items.Add(i.ToString());
            }
            DaysItem = items;
            // The default day count "7" is one of the DaysItem entries.
            Result = "7";
        }
        #endregion

        #region Private
        /// <summary>
        /// Picks the disclaimer. On Win7 with a listed region code: if the webcam data transfer
        /// flag is "1", the OOBE flag "1" gives the OOBE text and anything else gives
        /// NO_TSS_RELATION. If the transfer value is missing or not "1", or its key is missing, the
        /// OOBE flag "1" gives the OOBE text and anything else gives WITH_TSS_RELATION. Everywhere else, a transfer
        /// flag of "1" gives NO_TSS_RELATION and anything else gives WITH_TSS_RELATION.
        /// </summary>
        private void ReadString()
        {
            if (App.IsWin7)
            {
                if (ReadTAIS())
                {
                    #region CR: PCHM OOBE Work with WEBCAM
                    // In this region branch, the OOBE text wins whenever the OOBE flag is "1". The
                    // transfer flag only chooses between NO_TSS_RELATION and WITH_TSS_RELATION as
                    // the fallback.
                    RegistryKey key1 = Registry.LocalMachine.OpenSubKey(REGKEY_TSU_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                    if (key1 != null)
                    {
                        object o2 = key1.GetValue(PCHMActivateDataTransferKey);
                        key1.Close();
                        if (o2 != null && o2.ToString() == "1")
                        {
                            if (o2.ToString() == "1")
                            {
                                RegistryKey key2 = Registry.LocalMachine.OpenSubKey(REGKEY_WIN7_OOBE_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                                if (key2 != null)
                                {
                                    object o1 = key2.GetValue(OOBEKey);
                                    key2.Close();
                                    if (o1 != null)
                                    {
                                        if (o1.ToString() == "1")
                                        {
                                            StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_OOBE");
                                        }
                                        else
                                        {
                                            StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_NO_TSS_RELATION");
                                        }
                                    }
                                    else
                                    {
                                        StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_NO_TSS_RELATION");
                                    }
                                }
                                else
                                {
                                    StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_NO_TSS_RELATION");
                                }
                            }
                        }
                        else
                        {
                            RegistryKey key4 = Registry.LocalMachine.OpenSubKey(REGKEY_WIN7_OOBE_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                            if (key4 != null)
                            {
                                object o1 = key4.GetValue(OOBEKey);
                                key4.Close();
                                if (o1 != null)
                                {
                                    if (o1.ToString() == "1")
                                    {
                                        StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_OOBE");
                                    }
                                    else
                                    {
                                        StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                                    }
                                }
                                else
                                {
                                    StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                                }
                            }
                            else
                            {
                                StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                            }
                        }

                    }
                    else
                    {
                        RegistryKey key5 = Registry.LocalMachine.OpenSubKey(REGKEY_WIN7_OOBE_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                        if (key5 != null)
                        {
                            object o = key5.GetValue(OOBEKey);
                            key5.Close();
                            if (o != null)
                            {
                                if (o.ToString() == "1")
                                {
                                    StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_OOBE");
                                }
                                else
                                {
                                    StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                                }
                            }
                            else
                            {
                                StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                            }
                        }
                        else
                        {
                            StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                        }
                    }
                    #endregion
                }
                else
                {
                    // Win7 outside the listed region codes ignores the OOBE flag and applies the
                    // same transfer-flag rule as the non-Win7 branch.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_TSU_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                    if (key != null)
                    {
                        object o1 = key.GetValue(PCHMActivateDataTransferKey);
                        key.Close();
                        if (o1 != null)
                        {
                            if (o1.ToString() == "1")
                            {
                                StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_NO_TSS_RELATION");
                            }
                            else
                            {
                                StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                            }
                        }
                        else
                        {
                            StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                        }
                    }
                    else
                    {
                        StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                    }
                }
            }
            else
            {
                #region CR: PCHM OOBE Work with WEBCAM
                RegistryKey key1 = Registry.LocalMachine.OpenSubKey(REGKEY_TSU_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                if (key1 != null)
                {
                    object o1 = key1.GetValue(PCHMActivateDataTransferKey);
                    key1.Close();
                    if (o1 != null)
                    {
                        if (o1.ToString() == "1")
                        {
                            StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_NO_TSS_RELATION");
                        }
                        else
                        {
                            StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                        }
                    }
                    else
                    {
                        StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                    }

                }
                else
                {
                    StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_WITH_TSS_RELATION");
                }
                #endregion

            }
        }

        /// <summary>
        /// Returns true only when the RegionCode text equals one of three fixed codes. A missing
        /// key, a missing value or any other text gives false. Comparing ToString results lets a
        /// numeric value and a string value with the same digits match alike.
        /// </summary>
        private bool ReadTAIS()
        {
            bool res = false;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
            if (key != null)
            {
                object o = key.GetValue(TAISKey);
                key.Close();
                if (o != null)
                {
                    if (o.ToString() == "85" || o.ToString() == "80" || o.ToString() == "77")
                    {
                        res = true;
                    }
                }
            }
            return res;
        }
        #endregion


        #region InitCommand
        /// <summary>
        /// Binds each command to its private handler. LaterCommand is the only one whose handler
        /// enables the day list.
        /// </summary>
        private void InitCommand()
        {
            OnOKCommand = new DelegateCommand(OnOK);
            AcceptCommand = new DelegateCommand(OnAccept);
            DecLineCommand = new DelegateCommand(OnDecLine);
            LaterCommand = new DelegateCommand(OnLater);

            OnCloseCommand = new DelegateCommand(OnClose);
        }
        #endregion

        #region Commands State

        /// <summary>
        /// Reports the checked option to the window found by class name and title, then ends this
        /// process. If that window is not found, the process ends without sending anything.
        /// </summary>
        private void OnOK()
        {
            // FindWindow gives 0 when no window has this class name and title.
            int garnoraHandle = Win32Type.FindWindow(GARNORAClassName, GARNORAWindowName);
            if (garnoraHandle == 0)
            {
                Process.GetCurrentProcess().Kill();
                return;
            }
            // Checks run in the order accept, decline, later, and each matching branch ends with
            // Kill on the current process. With no option checked, nothing is sent and the dialog
            // stays open.
            if (IsAcceptChecked)
            {
                Win32Type.SendMessage(new IntPtr(garnoraHandle), MSG_ACTIVE_ACCEPT, IntPtr.Zero, IntPtr.Zero);

                // ZenteRa.exe is looked up in this application's base directory and started only
                // if the file exists, before the process ends.
                string zenteRaPath = AppDomain.CurrentDomain.BaseDirectory + "ZenteRa.exe";
                if (File.Exists(zenteRaPath))
                {
                    Process.Start(zenteRaPath);
                }
                Process.GetCurrentProcess().Kill();

            }
            if (IsDecLineChecked)
            {
                Win32Type.SendMessage(new IntPtr(garnoraHandle), MSG_ACTIVE_DECLINE, IntPtr.Zero, IntPtr.Zero);
                Process.GetCurrentProcess().Kill();
            }
            if (IsLaterChecked)
            {
                // The day count goes in wParam and lParam is zero. With Result "7", the message
                // carries 7.
                Win32Type.SendMessage(new IntPtr(garnoraHandle), MSG_ACTIVE_REMIND, new IntPtr(Convert.ToInt32(Result)), IntPtr.Zero);
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// Sets only the accept flag, disables the day list and enables OK. The other option flags
        /// keep their current values.
        /// </summary>
        private void OnAccept()
        {
            IsComboxEnable = false;
            IsOkEnable = true;
            IsAcceptChecked = true;
        }

        /// <summary>
        /// Like OnAccept, but it sets the decline flag. The day list stays disabled because no
        /// count is sent for a decline.
        /// </summary>
        private void OnDecLine()
        {
            IsComboxEnable = false;
            IsOkEnable = true;
            IsDecLineChecked = true;
        }

        /// <summary>
        /// The only option that enables the day list, since OnOK sends Result only with the remind
        /// message.
        /// </summary>
        private void OnLater()
        {
            IsComboxEnable = true;
            IsOkEnable = true;
            IsLaterChecked = true;
        }

        /// <summary>
        /// Closing ends the process without sending any message to the other window, so the stored
        /// choice in the registry is left as it was read.
        /// </summary>
        private void OnClose()
        {
            Process.GetCurrentProcess().Kill();
        }
        #endregion
    }
}
