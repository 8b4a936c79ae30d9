/*
 * Backs the battery information dialog. On construction it fills two text properties from
 * application resources, collapsing the matching grid on the dialog when a resource reads "None",
 * and sets BatteryIsCheck from a registry value. OK sends the checkbox state through a COM data
 * service down a named pipe and then closes the dialog; Close only closes it. Both set
 * BatteryInformation.IsOpen to false before closing the static window instance, and each action
 * logs a usage event.
 */
using System;
using GARNORADataLib;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Automation;
using TosUILibrary.Base;
using TosUILibrary.Helper;
using Microsoft.Win32;
using System.Security.AccessControl;

namespace ZenteRa
{
    public class BatteryInformationViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Subkey under HKLM, read once in InitData; its BatMsg value holds the saved notification
        /// choice.
        /// </summary>
        private const string REGKEY_TPHM_PATH = @"SOFTWARE\Solvimex\TPHM";
        private const string BatMsg_KEY = "BatMsg";
        /// <summary>
        /// Named pipe that OnOk writes the 0 or 1 choice to through the data service's SendPipeMsg.
        /// </summary>
        private const string GARNORA_REG_BATMSG_PIPE = @"\\.\pipe\REG_BatMsg_Pipe";

        /// <summary>
        /// Scale-factor cut-offs OnHelp uses to pick a help page; 1.5 and 1.85 split scales into
        /// three bands.
        /// </summary>
        private const double DIP_150 = 1.5;
        private const double DIP_185 = 1.85;

        private string url;
        public string URL
        {
            get
            {
                return url;
            }
            set
            {
                // The inequality check means bound views get no change notice when the same string
                // is set again; the other two setters follow the same pattern.
                if (url != value)
                {
                    url = value;
                    OnPropertyChanged("URL");
                }
            }
        }

        private string urlmsg;
        public string URLDESCMSG
        {
            get
            {
                return urlmsg;
            }
            set
            {
                if (urlmsg != value)
                {
                    urlmsg = value;
                    OnPropertyChanged("URLDESCMSG");
                }
            }
        }

        private bool batteryIsCheck;
        public bool BatteryIsCheck
        {
            get
            {
                return batteryIsCheck;
            }
            set
            {
                if (batteryIsCheck != value)
                {
                    batteryIsCheck = value;
                    OnPropertyChanged("BatteryIsCheck");
                }
            }
        }

        public ICommand HttpCommand { get; set; }
        public ICommand HelpCommand { get; set; }
        public ICommand OkCommand { get; set; }
        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// InitData dereferences BatteryInformation.instance, so that static window instance has to
        /// be assigned before this view model is built.
        /// </summary>
        public BatteryInformationViewModel()
        {
            InitData();
            InitCommand();
        }

        private void InitData()
        {
            string url = (string)Application.Current.FindResource("IDS_URL");

            // A resource text of "None" means there is no link: the grid showing it is collapsed
            // and URL stays null.
            if (url != "None")
            {
                this.URL = url;
            }
            else
            {
                BatteryInformation.instance.grid2.Visibility = Visibility.Collapsed;
            }

            string urlmsg = (string)Application.Current.FindResource("IDS_URLDESCMSG");
            if (urlmsg != "None")
            {
                this.URLDESCMSG = urlmsg;
            }
            else
            {
                BatteryInformation.instance.grid1.Visibility = Visibility.Collapsed;
            }

            try
            {
                // Opened with read-only rights; a null key means the subkey is absent, which
                // counts as checked.
                RegistryKey regKey_TPHM = Registry.LocalMachine.OpenSubKey(REGKEY_TPHM_PATH, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                if (regKey_TPHM != null)
                {
                    object rValue = regKey_TPHM.GetValue(BatMsg_KEY);
                    regKey_TPHM.Close();

                    // A stored "1" reads as unchecked and anything else as checked; a missing
                    // BatMsg value makes ToString throw, and the catch below also leaves the box
                    // checked.
                    if (rValue.ToString() == "1")
                    {
                        BatteryIsCheck = false;
                    }
                    else
                    {
                        BatteryIsCheck = true;
                    }
                }
                else
                {
                    BatteryIsCheck = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
                BatteryIsCheck = true;
            }
        }

        private void InitCommand()
        {
            HttpCommand = new DelegateCommand(OnHttp);
            HelpCommand = new DelegateCommand(OnHelp);
            OkCommand = new DelegateCommand(OnOk);
            CloseCommand = new DelegateCommand(OnClose);
        }
        
        private void OnHttp()
        {
            string http = (string)Application.Current.FindResource("IDS_URL");
            // Only a single-space resource skips the launch; otherwise the URL is passed as the
            // argument to the browser process started here.
            if (http != " ")
            {
                ProcessStartInfo startInfo = new ProcessStartInfo("iexplore.exe", http);
                System.Diagnostics.Process.Start(startInfo);

            }
        }

        private void OnHelp()
        {
            string helpstr = String.Empty;
            double dDPI = Win32Type.dDpi;

            // Example: a scale of 1.25 picks index100.hta, 1.75 picks index165.hta, and 2.0 picks
            // index200.hta, each under Lang\<language>\ in the app's base directory.
            if (dDPI < DIP_150)
            {
                helpstr = AppDomain.CurrentDomain.BaseDirectory + @"Lang\" + App.langName + @"\index100.hta";
            }
            else if (DIP_150 <= dDPI && dDPI < DIP_185)
            {
                helpstr = AppDomain.CurrentDomain.BaseDirectory + @"Lang\" + App.langName + @"\index165.hta";
            }
            else
            {
                helpstr = AppDomain.CurrentDomain.BaseDirectory + @"Lang\" + App.langName + @"\index200.hta";
            }

            if (System.IO.File.Exists(helpstr))
            {
                System.Diagnostics.Process.Start(helpstr);
            }
            // Runs even when the help file is missing, so the dialog stops staying above other
            // windows.
            BatteryInformation.instance.Topmost = false;

            ZenteRa.Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "BatteryInformation", "Help", "Click", 0);
        }

        private void OnOk()
        {
            int ret = 0;
            int regValue = 0;

            // A new COM data-service object is created from its class ID on every OK click.
            Type type = Type.GetTypeFromCLSID(new Guid("3434749F-C504-4CAD-A5F1-E134CB3DECE2"));
            GARNORAGetData dataService = (GARNORAGetData)Activator.CreateInstance(type);

            // Checked sends 0 and unchecked sends 1, the same mapping InitData reads back from the
            // registry value.
            if (BatteryIsCheck)
            {
                regValue = 0;
                ZenteRa.Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "BatteryInformation", "Disable the battery health notification", "Check", 0);

            }
            else
            {
                regValue = 1;
                ZenteRa.Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "BatteryInformation", "Disable the battery health notification", "UnCheck", 0);
            }

            dataService.SendPipeMsg(GARNORA_REG_BATMSG_PIPE, regValue, out ret);
            BatteryInformation.IsOpen = false;
            BatteryInformation.instance.Close();
            ZenteRa.Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "BatteryInformation", "Ok", "Click", 0);
        }

        private void OnClose()
        {
            BatteryInformation.IsOpen = false;
            BatteryInformation.instance.Close();
            ZenteRa.Helper.AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "BatteryInformation", "Close", "Click", 0);
        }
    }
}
