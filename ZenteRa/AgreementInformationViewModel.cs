/*
 * Runs the agreement dialog. Construction reads a message number through AboutViewModel, picks the
 * matching disclaimer resource, fills a 1–14 day list with "7" preselected, and binds four
 * commands. The accept, decline and later commands each set their own flag and enable OK; later
 * also enables the day combo. OnOK finds a native window by class and window name and sends it the
 * message for whichever flags are set. Accept then shuts this app down and starts ZenteRa.exe
 * again; decline and later hide the agreement window and show the main window.
 */
namespace ZenteRa
{
    using Helper;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Windows;
    using System.Windows.Input;
    using TosUILibrary.Base;
    public class AgreementInformationViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Class and window name that OnOK passes to FindWindow to locate the native window that
        /// receives the user's choice.
        /// </summary>
        private const string GARNORAClassName = "TPCHWMsg";
        private const string GARNORAWindowName = "GARNORAWarnMsg";
        private const int MSG_CUSTOM = 0xc00;
        /// <summary>
        /// Message ids that OnOK sends, one per choice; only the remind message carries data, the
        /// day count in wParam.
        /// </summary>
        private const int MSG_ACTIVE_ACCEPT = 0xc01;
        private const int MSG_ACTIVE_DECLINE = 0xc02;
        private const int MSG_ACTIVE_REMIND = 0xc03;
        private string stringMSG;
        /// <summary>
        /// True only after the later command runs, so the day list can be changed only for that
        /// choice.
        /// </summary>
        private bool isComboxEnable;
        private bool isOkEnable;
        private bool isAcceptChecked;
        private bool isDecLineChecked;
        private bool isLaterChecked;
        private List<string> daysItem;
        /// <summary>
        /// Selected day count as text, converted with Convert.ToInt32 in OnOK; it starts at "7".
        /// </summary>
        private string result;
        public string StringMSG
        {
            get { return this.stringMSG; }
            set
            {
                if (this.stringMSG != value)
                {
                    this.stringMSG = value;
                    this.OnPropertyChanged("StringMSG");
                }
            }
        }
        public bool IsComboxEnable
        {
            get { return this.isComboxEnable; }
            set
            {
                if (this.isComboxEnable != value)
                {
                    this.isComboxEnable = value;
                    this.OnPropertyChanged("IsComboxEnable");
                }
            }
        }
        public bool IsOkEnable
        {
            get { return this.isOkEnable; }
            set
            {
                if (this.isOkEnable != value)
                {
                    this.isOkEnable = value;
                    this.OnPropertyChanged("IsOkEnable");
                }
            }
        }
        public bool IsAcceptChecked
        {
            get
            {
                return this.isAcceptChecked;
            }
            set
            {
                if (this.isAcceptChecked != value)
                {
                    this.isAcceptChecked = value;
                    this.OnPropertyChanged("IsAcceptChecked");
                }
            }
        }
        public bool IsDecLineChecked
        {
            get { return this.isDecLineChecked; }
            set
            {
                if (this.isDecLineChecked != value)
                {
                    this.isDecLineChecked = value;
                    this.OnPropertyChanged("IsDecLineChecked");
                }
            }
        }
        public bool IsLaterChecked
        {
            get { return this.isLaterChecked; }
            set
            {
                if (this.isLaterChecked != value)
                {
                    this.isLaterChecked = value;
                    this.OnPropertyChanged("IsLaterChecked");
                }
            }
        }
        public List<string> DaysItem
        {
            get { return this.daysItem; }
            set
            {
                if (this.daysItem != value)
                {
                    this.daysItem = value;
                    this.OnPropertyChanged("DaysItem");
                }
            }
        }
        public string Result
        {
            get { return this.result; }
            set
            {
                if (this.result != value)
                {
                    this.result = value;
                    this.OnPropertyChanged("Result");
                }
            }
        }
        public ICommand OnOKCommand { get; set; }
        public ICommand AcceptCommand { get; set; }
        public ICommand DecLineCommand { get; set; }
        public ICommand LaterCommand { get; set; }
        /// <summary>
        /// InitData runs before InitCommand, so every property has its starting value before any
        /// command can run.
        /// </summary>
        public AgreementInformationViewModel()
        {
            this.InitData();
            this.InitCommand();
        }
        private void InitData()
        {
            this.IsComboxEnable = false;
            this.IsOkEnable = false;
            this.IsAcceptChecked = false;
            this.IsDecLineChecked = false;
            this.IsLaterChecked = false;
            // ReadMessage has to run first, because the switch below reads the MsgNum it leaves
            // behind.
            AboutViewModel.ReadMessage();
            // MsgNum 1 to 6 selects one of six resource keys; any other value, such as 0 or 7,
            // gets the same text as 2. FindResource throws if a key is not in the application
            // resources.
            switch (AboutViewModel.MsgNum)
            {
                case 1:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_OOBE");
                    break;
                case 2:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG");
                    break;
                case 3:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG2");
                    break;
                case 4:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_OOBE_AIO");
                    break;
                case 5:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG_AIO");
                    break;
                case 6:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG2_AIO");
                    break;
                default:
                    this.StringMSG = (string)Application.Current.FindResource("IDS_DISCLAIMERMSG");
                    break;
            }
            List<string> list = new List<string>();
            // The bounds run from 1 to 14, giving the 14 entries "1" through "14".
            for (int i = 1; i < 15; i++)
            {
                list.Add(i.ToString());
            }
            this.DaysItem = list;
            // Default so that choosing later without touching the list sends 7 days.
            this.Result = "7";
        }
        private void InitCommand()
        {
            this.OnOKCommand = new DelegateCommand(this.OnOK);
            this.AcceptCommand = new DelegateCommand(this.OnAccept);
            this.DecLineCommand = new DelegateCommand(this.OnDecLine);
            this.LaterCommand = new DelegateCommand(this.OnLater);
        }
        private void OnOK()
        {
            // FindWindow returns 0 when no window matches; the throw then happens before any
            // message is sent, and the dialog stays open.
            int garnoraHandle = Win32Type.FindWindow(GARNORAClassName, GARNORAWindowName);
            if (garnoraHandle == 0)
            {
                throw new Exception("Cold not find the window");
            }
            if (this.IsAcceptChecked)
            {
                Win32Type.SendMessage(new IntPtr(garnoraHandle), MSG_ACTIVE_ACCEPT, IntPtr.Zero, IntPtr.Zero);
                AppComDTHelper.OutPutEventA("SOLVIMEX PC Health Monitor", "Active", "OK", "Click", 0);
                // Shutdown returns to this handler, so the lines after it still run and the
                // restart is launched while this instance closes.
                Application.Current.Shutdown();
                // BaseDirectory ends with a separator, so plain concatenation gives a full path;
                // if the file is missing, the app closes with no restart.
                string zenteRaPath = AppDomain.CurrentDomain.BaseDirectory + "ZenteRa.exe";
                if (File.Exists(zenteRaPath))
                {
                    Process.Start(zenteRaPath, App.argRestart);
                }
            }
            if (this.IsDecLineChecked)
            {
                Win32Type.SendMessage(new IntPtr(garnoraHandle), MSG_ACTIVE_DECLINE, IntPtr.Zero, IntPtr.Zero);
                // Hidden, not closed: closing the agreement window ends the process before the main window shows.
                AgreementWindow.instance.Hide();
                MainWindow.instance.Show();
            }
            if (this.IsLaterChecked)
            {
                // Result "7" becomes wParam 7; a text that is not numeric would make
                // Convert.ToInt32 throw before the message is sent.
                Win32Type.SendMessage(new IntPtr(garnoraHandle), MSG_ACTIVE_REMIND, new IntPtr(Convert.ToInt32(this.Result)), IntPtr.Zero);
                AgreementWindow.instance.Hide();
                MainWindow.instance.Show();
            }
        }
        /// <summary>
        /// Leaves the combo disabled and enables OK; the other choice flags are left as they are.
        /// </summary>
        private void OnAccept()
        {
            this.IsComboxEnable = false;
            this.IsOkEnable = true;
            this.IsAcceptChecked = true;
        }
        private void OnDecLine()
        {
            this.IsComboxEnable = false;
            this.IsOkEnable = true;
            this.IsDecLineChecked = true;
        }
        private void OnLater()
        {
            this.IsComboxEnable = true;
            this.IsOkEnable = true;
            this.IsLaterChecked = true;
        }
    }
}
