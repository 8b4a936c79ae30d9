/*
 * Backs the About view with text read from HKEY_LOCAL_MACHINE keys opened with ExecuteKey rights.
 * The constructor fills VERSION, decides through ReadDate whether the acceptance date is shown
 * (NoticeAccept and ACCEPTDATE), and picks one of two notice messages for NOTICEACCEPTMSG. An
 * activation flag decides the date: a value of "1" hides the date, and any other outcome,
 * including a missing key or an exception, goes to ReadAcceptDate. The static ReadMessage reads
 * the same flag, plus whether another key exists, to set the shared MsgNum code without touching
 * any instance. OnCloseCommand closes the About window and reports the click.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TosUILibrary;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using ZenteRa.Helper;

namespace ZenteRa
{
    
    /// <summary>
    /// AboutViewModel
    /// </summary>
    public class AboutViewModel : NotifyPropertyChanged
    {
        #region 成员变量
        /// <summary>
        /// Registry PCHM
        /// </summary>
        private const string REGKEY_TPHM_PATH = @"SOFTWARE\Solvimex\TPHM";

        /// <summary>
        /// Value name under REGKEY_TPHM_PATH that ReadVersion copies into VERSION as text.
        /// </summary>
        private const string VersionKey = "CurrentVersion";

        /// <summary>
        /// Activation flag value read by ReadDate and ReadOOBE; only its string form "1" counts as
        /// set, and every other content is treated like an absent flag.
        /// </summary>
        private const string PCHM_Key = "PCHM OOBE Activated";

        /// <summary>
        /// Value name under REGKEY_TPHM_PATH whose contents ReadAcceptDate appends to the
        /// IDS_ACCEPTDATE resource text.
        /// </summary>
        private const string ActiveDateKey = "ActiveDate";

        #endregion

        /// <summary>
        /// NOTICEACCEPTMSG
        /// </summary>
        private String nOTICEACCEPTMSG;
        /// <summary>
        /// NOTICEACCEPTMSG
        /// </summary>
        public String NOTICEACCEPTMSG
        {
            get
            {
                return this.nOTICEACCEPTMSG;
            }

            set
            {
                // The comparison before assigning means bindings are notified only on a real
                // change; assigning the same string again raises nothing.
                if (nOTICEACCEPTMSG != value)
                {
                    nOTICEACCEPTMSG = value;

                    OnPropertyChanged("NOTICEACCEPTMSG");
                }
            }
        }

        /// <summary>
        /// VERSION
        /// </summary>
        private String vERSION;
        /// <summary>
        /// VERSION
        /// </summary>
        public String VERSION
        {
            get
            {
                return this.vERSION;
            }

            set
            {
                // Same change check as the other properties, so ReadVersion can assign an empty
                // string repeatedly without extra notifications.
                if (vERSION != value)
                {
                    vERSION = value;

                    OnPropertyChanged("VERSION");
                }
            }
        }

        /// <summary>
        /// ACCEPTDATE
        /// </summary>
        private String aCCEPTDATE;
        /// <summary>
        /// ACCEPTDATE
        /// </summary>
        public String ACCEPTDATE
        {
            get
            {
                return this.aCCEPTDATE;
            }

            set
            {
                // Only ReadAcceptDate assigns this, so it keeps its previous value (null on a
                // fresh instance) when ReadDate takes the flag "1" path.
                if (aCCEPTDATE != value)
                {
                    aCCEPTDATE = value;

                    OnPropertyChanged("ACCEPTDATE");
                }
            }
        }

        /// <summary>
        /// noticeAccept
        /// </summary>
        private bool noticeAccept;
        /// <summary>
        /// noticeAccept
        /// </summary>
        public bool NoticeAccept
        {
            // False when ReadDate finds the activation flag "1", true whenever ReadAcceptDate
            // runs, which presumably lets the view hide or show the date.
            get
            {
                return this.noticeAccept;
            }

            set
            {
                if (noticeAccept != value)
                {
                    noticeAccept = value;

                    OnPropertyChanged("NoticeAccept");
                }
            }
        }

        /// <summary>
        /// OnCloseCommand
        /// </summary>
        public ICommand OnCloseCommand
        {
            // Assigned once by InitCommand during construction; the private setter keeps outside
            // code from replacing it.
            get;
            private set;
        }

        /// <summary>
        /// AboutViewModel构造函数
        /// </summary>
        public AboutViewModel()
        {
            // InitData runs before InitCommand, so all registry-backed properties hold values by
            // the time the command exists; InitData is public and can be called again later to
            // re-read them.
            InitData();
            InitCommand();
        }

        /// <summary>
        /// InitData
        /// </summary>
        public void InitData()
        {
            LogHelper.WriteWithMethod("Begin");
            // ReadInformation fills VERSION, NoticeAccept and ACCEPTDATE; ReadString then fills
            // NOTICEACCEPTMSG from a different key and does not depend on the earlier results.
            ReadInformation();
            ReadString();
            LogHelper.WriteWithMethod("End");
        }

        /// <summary>
        /// ReadInformation
        /// </summary>
        private void ReadInformation()
        {
            // The two reads are independent and each catches its own exceptions around the
            // registry access, so a failure while reading the version does not stop the date
            // lookup.
            ReadVersion();

            ReadDate();
        }

        private void ReadString()
        {
            // OpenSubKey returns null when the key does not exist, which is the case the outer
            // else handles.
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey
            (
               REGKEY_TSU_PATH,
               RegistryKeyPermissionCheck.Default,
               System.Security.AccessControl.RegistryRights.ExecuteKey
               );
            if (registryKey != null)
            {
                Object obj = registryKey.GetValue(PCHMActivateDataTransferKey);
                // The value is already held in obj, so the key can be closed before it is
                // examined.
                registryKey.Close();

                if (obj != null)
                {
                    string value = obj.ToString();

                    // Only the exact string "1" selects the NO_TSS_RELATION message; any other
                    // value, a missing value or a missing key all select the WITH_TSS_RELATION
                    // message. For example, a stored DWORD 1 gives obj.ToString() == "1", while 0
                    // or "yes" give the other text.
                    if (value == "1")
                    {
                        this.NOTICEACCEPTMSG = (string)Application.Current.FindResource("IDS_NOTICEACCEPTMSG_NO_TSS_RELATION");
                    }
                    else
                    {
                        this.NOTICEACCEPTMSG = (string)Application.Current.FindResource("IDS_NOTICEACCEPTMSG_WITH_TSS_RELATION");
                    }
                }
                else
                {
                    this.NOTICEACCEPTMSG = (string)Application.Current.FindResource("IDS_NOTICEACCEPTMSG_WITH_TSS_RELATION");
                }
            }
            else
            {
                this.NOTICEACCEPTMSG = (string)Application.Current.FindResource("IDS_NOTICEACCEPTMSG_WITH_TSS_RELATION");
            }
        }
        #region TSS关联
        /// <summary>
        /// Public, so other code can reach the same settings key and value name that ReadString
        /// uses.
        /// </summary>
        public const string REGKEY_TSU_PATH = @"SOFTWARE\SOLVIMEX\TSU\Plugins\pchealthinfo\Settings";

        public const string PCHMActivateDataTransferKey = "PCHMActivateDataTransfer";

        /// <summary>
        /// Where the activation flag is read on systems other than Win7; TPHM_OOBE plays that role
        /// on Win7.
        /// </summary>
        private const string TSS_PATH = @"SOFTWARE\Solvimex\TSU\TSS";

        private const string TPHM_OOBE = @"SOFTWARE\SOLVIMEX\OOBE_EULA";

        /// <summary>
        /// Keys that ReadTSS only tests for existence: TSSRegPath on systems other than Win7,
        /// TSSRegPathWin7 on Win7.
        /// </summary>
        private const string TSSRegPath = @"SOFTWARE\SOLVIMEX\SOLVIMEX Service Station";

        private const string TSSRegPathWin7 = @"SOFTWARE\SOLVIMEX\TSU\TSS";
        /// <summary>
        /// 状态
        /// </summary>
        public static int MsgNum;

        /// <summary>
        /// ReadMessage
        /// </summary>
        public static void ReadMessage()
        {
            //检查Key
            if (App.IsAIO)
            {
                //OOBE
                ReadOOBE();
                //TSS状态+3
                MsgNum += 3;
            }
            else
            {
                //OOBE
                ReadOOBE();
            }
        }

        /// <summary>
        /// Sets MsgNum to 1 when the activation flag under the OS-specific key is "1", and
        /// otherwise hands over to ReadTSS, which sets 3 or 2. A missing key, a different value or
        /// any exception takes the ReadTSS path. Every path assigns rather than adds, so repeated
        /// calls don't pile up. ReadMessage adds 3 afterwards on AIO machines, e.g. flag "1" gives
        /// 1 + 3 = 4, and an existing TSS key gives 3 + 3 = 6.
        /// </summary>
        private static void ReadOOBE()
        {
            LogHelper.WriteWithMethod("Begin");
            RegistryKey registryKey;
            // Win7 reads the flag from TPHM_OOBE, other systems from TSS_PATH; apart from the key
            // path and the log lines, the two branches follow the same rules.
            if (App.IsWin7)
            {
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey
                       (
                       TPHM_OOBE,
                       RegistryKeyPermissionCheck.Default,
                       System.Security.AccessControl.RegistryRights.ExecuteKey
                       );
                    if (registryKey != null)
                    {
                        Object obj = registryKey.GetValue(PCHM_Key);
                        registryKey.Close();

                        if (obj.ToString() == "1")
                        {
                            MsgNum = 1;
                            LogHelper.WriteWithMethod("MsgNum = 1");
                        }
                        else
                        {
                            LogHelper.WriteWithMethod("value != 1");
                            ReadTSS();
                        }
                    }
                    else
                    {
                        LogHelper.WriteWithMethod("registryKey == 1");
                        ReadTSS();
                    }
                    registryKey?.Close();
                }
                catch (Exception ex)
                {
                    // On Win7 the exception is logged before falling back; the other branch falls
                    // back without logging.
                    LogHelper.WriteException(ex);
                    ReadTSS();
                }
            }
            else
            {
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey
                       (
                       TSS_PATH,
                       RegistryKeyPermissionCheck.Default,
                       System.Security.AccessControl.RegistryRights.ExecuteKey
                       );
                    if (registryKey != null)
                    {
                        Object obj = registryKey.GetValue(PCHM_Key);
                        registryKey.Close();

                        if (obj.ToString() == "1")
                        {
                            MsgNum = 1;
                        }
                        else
                        {
                            ReadTSS();
                        }
                    }
                    else
                    {
                        ReadTSS();
                    }
                    registryKey?.Close();
                }
                catch (Exception)
                {
                    ReadTSS();
                }
            }
            LogHelper.WriteWithMethod("End");
        }

        /// <summary>
        /// Only whether the OS-specific key can be opened matters here; no value is read. An
        /// existing key gives 3, and an absent key or any exception gives 2.
        /// </summary>
        private static void ReadTSS()
        {
            RegistryKey registryKey;
            if (App.IsWin7)
            {
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey
                                    (
                                    TSSRegPathWin7,
                                    RegistryKeyPermissionCheck.Default,
                                    System.Security.AccessControl.RegistryRights.ExecuteKey
                                    );
                    if (registryKey != null)
                    {
                        // The key was opened only to test its existence, and the Close below
                        // releases it.
                        MsgNum = 3;
                    }
                    else
                    {
                        MsgNum = 2;
                    }
                    registryKey?.Close();
                }
                catch (Exception)
                {
                    MsgNum = 2;
                }
            }
            else
            {
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey
                                    (
                                    TSSRegPath,
                                    RegistryKeyPermissionCheck.Default,
                                    System.Security.AccessControl.RegistryRights.ExecuteKey
                                    );
                    if (registryKey != null)
                    {
                        MsgNum = 3;
                    }
                    else
                    {
                        MsgNum = 2;
                    }
                    registryKey?.Close();
                }
                catch (Exception)
                {
                    MsgNum = 2;
                }
            }
        }
        #endregion

        /// <summary>
        /// ReadVersion
        /// </summary>
        private void ReadVersion()
        {
            // Every failure, whether a missing key, a missing value or an exception, leaves
            // VERSION as an empty string rather than null.
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey
                   (
                   REGKEY_TPHM_PATH,
                   RegistryKeyPermissionCheck.Default,
                   System.Security.AccessControl.RegistryRights.ExecuteKey
                   );
                if (registryKey != null)
                {
                    Object obj = registryKey.GetValue(VersionKey);
                    registryKey.Close();

                    if (obj != null)
                    {
                        // Whatever type the registry holds is shown through ToString without
                        // parsing.
                        this.VERSION = obj.ToString();
                    }
                    else
                    {
                        this.VERSION = "";
                    }
                }
                else
                {
                    this.VERSION = "";
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                this.VERSION = "";
            }
        }

        /// <summary>
        /// ReadDate
        /// </summary>
        private void ReadDate()
        {
            LogHelper.WriteWithMethod("Begin");
            RegistryKey registryKey;
            // Same key choice and flag as ReadOOBE, but this one checks for a null value first and
            // drives NoticeAccept and ACCEPTDATE instead of MsgNum.
            if (App.IsWin7)
            {
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey
                    (
                    TPHM_OOBE,
                    RegistryKeyPermissionCheck.Default,
                    System.Security.AccessControl.RegistryRights.ExecuteKey
                    );
                    if (registryKey != null)
                    {
                        Object obj = registryKey.GetValue(PCHM_Key);
                        registryKey.Close();

                        if (obj != null)
                        {
                            // Flag "1" clears NoticeAccept and leaves ACCEPTDATE as it was; any
                            // other value goes to ReadAcceptDate, which shows the date.
                            if (obj.ToString() == "1")
                            {
                                this.NoticeAccept = false;
                                LogHelper.WriteWithMethod("NoticeAccept = false");
                            }
                            else
                            {
                                LogHelper.WriteWithMethod("value != 1");
                                ReadAcceptDate();
                            }
                        }
                        else
                        {
                            LogHelper.WriteWithMethod("value != 1");
                            ReadAcceptDate();
                        }
                    }
                    else
                    {
                        LogHelper.WriteWithMethod("registryKey == null");
                        ReadAcceptDate();
                    }
                    registryKey?.Close();
                }
                catch (Exception ex)
                {
                    // A failed lookup also ends in ReadAcceptDate, so errors lead to the date
                    // being shown rather than hidden.
                    LogHelper.WriteException(ex);
                    ReadAcceptDate();
                }
            }
            else
            {
                try
                {
                    registryKey = Registry.LocalMachine.OpenSubKey
                                   (
                                   TSS_PATH,
                                   RegistryKeyPermissionCheck.Default,
                                   System.Security.AccessControl.RegistryRights.ExecuteKey
                                   );
                    // On systems other than Win7 the flag comes from TSS_PATH; the decisions below
                    // match the Win7 branch without the logging.
                    if (registryKey != null)
                    {
                        Object obj = registryKey.GetValue(PCHM_Key);
                        registryKey.Close();

                        if (obj != null)
                        {
                            if (obj.ToString() == "1")
                            {
                                this.NoticeAccept = false;
                            }
                            else
                            {
                                ReadAcceptDate();
                            }
                        }
                        else
                        {
                            ReadAcceptDate();
                        }
                    }
                    else
                    {
                        ReadAcceptDate();
                    }
                    registryKey?.Close();
                }
                catch (Exception)
                {
                    ReadAcceptDate();
                }
            }
            LogHelper.WriteWithMethod("End");
        }

        /// <summary>
        /// ReadAcceptDate
        /// </summary>
        private void ReadAcceptDate()
        {
            // NoticeAccept is set before any registry access, so it stays true even when reading
            // the date fails.
            this.NoticeAccept = true;
            try
            {
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey
                   (
                   REGKEY_TPHM_PATH,
                   RegistryKeyPermissionCheck.Default,
                   System.Security.AccessControl.RegistryRights.ExecuteKey
                   );
                if (registryKey != null)
                {
                    Object obj = registryKey.GetValue(ActiveDateKey);

                    if (obj != null)
                    {
                        // The resource text is a prefix and the stored value is appended directly
                        // with ToString, with no date parsing or formatting. A prefix P and a
                        // stored value V give exactly P followed by V.
                        this.ACCEPTDATE = (string)Application.Current.FindResource("IDS_ACCEPTDATE") + obj.ToString();
                    }
                    else
                    {
                        this.ACCEPTDATE = (string)Application.Current.FindResource("IDS_ACCEPTDATE");
                    }
                    // Here the key stays open until the value has been used, and is then closed.
                    registryKey.Close();
                }
                else
                {
                    // With no key, ACCEPTDATE holds the prefix alone, the same result as a missing
                    // value.
                    this.ACCEPTDATE = (string)Application.Current.FindResource("IDS_ACCEPTDATE");
                    registryKey?.Close();
                }
            }
            catch
            {
                // The bare catch turns any failure into the prefix-only text.
                this.ACCEPTDATE = (string)Application.Current.FindResource("IDS_ACCEPTDATE");
            }
        }

        /// <summary>
        /// InitCommand
        /// </summary>
        public void InitCommand()
        {
            // Called from the constructor, so the command exists before any view binds to it.
            this.OnCloseCommand = new DelegateCommand(this.OnClose);
        }

        /// <summary>
        /// OnClose
        /// </summary>
        private void OnClose()
        {
            // Both are static members of About: the open flag is reset and the window held in
            // About.instance is closed.
            About.IsOpen = false;
            About.instance.Close();

            // Reports the close click through AppComDTHelper after the window has been closed.
            AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "About", "Close", "Click", 0);
        }

    }
}
