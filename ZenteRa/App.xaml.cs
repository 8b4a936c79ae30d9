/*
 * Starts the application: it sets up logging, merges language strings and enforces a single
 * instance through a named mutex. A duplicate instance asks the running one to show its window and
 * then kills itself. After that it fills the static OS and AIO flags from the registry. A
 * recognised first argument opens one sub-window. Otherwise a background STA thread initialises
 * device data while the UI thread waits on initFlag, and then the windows are built. The static
 * fields are shared state that other controls read, and they are set before any window is created.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Threading;
using System.Security.AccessControl;
using System.Resources;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Microsoft.Win32;

using TosUILibrary.Base;
using TosUILibrary.Helper;

namespace ZenteRa
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Set to true by the GetData thread once InitComData returns. startWindow waits on it, and
        /// GetData's polling loop runs while it stays true.
        /// </summary>
        public static bool initFlag = false;
        /// <summary>
        /// OsVersion sets exactly one of IsWin7, IsWin8 and IsWin8_1. All three are false until it
        /// runs.
        /// </summary>
        public static bool IsWin7 = false;
        public static bool IsWin8 = false;
        public static bool IsWin8_1 = false;
        /// <summary>
        /// Resolved by LoadLanguage. It becomes "DefaultLanguage" when the language DLL or its
        /// string cannot be read.
        /// </summary>
        public static string langName = string.Empty;
        /// <summary>
        /// True when the key at AIORegPath is missing or cannot be opened, false when it exists.
        /// </summary>
        public static bool IsAIO = false;
        public static App instance = null;

        private const string AIORegPath = "SYSTEM\\CurrentControlSet\\Enum\\ACPI\\PNP0C0A";
        private const string OSPath = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
        private const string OSKey = "CurrentVersion";

        /// <summary>
        /// Compared exactly, with case sensitivity, against the first command-line argument in
        /// OnStartup.
        /// </summary>
        public static string argRestart = "restart";
        public static string argAbout = "about";
        public static string argBat = "battery";
        public static string argThermal = "thermal";

        /// <summary>
        /// Window message numbers. WindowsShow is posted to the running main window, and ShowSubWnd
        /// to an open sub-window.
        /// </summary>
        public const int WindowsShow = 0x7D0;
        public const int ShowSubWnd = 0x7D1;

        /// <summary>
        /// Held in a field so the named mutex created in CheckMultiInstance stays referenced for
        /// the life of the App.
        /// </summary>
        private Mutex mutex;

        public App()
        {
            instance = this;
        }

        /// <summary>
        /// Background STA thread running GetData, created in startWindow.
        /// </summary>
        public static Thread thread;
        private ThreadStart threadStart;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // With "restart", an 800 ms pause runs before the mutex check, so a previous instance
            // that is still exiting has that time to close first.
            if ((e.Args.Length > 0) && (e.Args[0] == argRestart))
            {
                Thread.Sleep(800);
            }

            // Logging must be initialised before any WriteWithMethod call below.
            LogHelper.Init();

            LoadLanguage();

            LogHelper.WriteWithMethod("LoadLanguage End");

            #region Multi Instance
            LogHelper.WriteWithMethod("Multi Begin");

            // A false result means the mutex already existed, so another instance is running.
            if (!CheckMultiInstance())
            {
                Process process = GetProcess();
                LogHelper.WriteWithMethod(Convert.ToString(process));

                if (process != null)
                {
                    LogHelper.WriteWithMethod("SendMessage Begin");
                    LogHelper.WriteWithMethod(process.MainWindowHandle.ToString());
                    LogHelper.WriteWithMethod(process.MainWindowTitle.ToString());

                    // A running instance with no main window handle may be showing only a
                    // sub-window. Top-level windows titled "about", then "BatteryInformation",
                    // then "Thermal" are tried in that order. ShowSubWnd is posted to the first
                    // one found, and FindWindow returns 0 when none matches.
                    if (process.MainWindowHandle == IntPtr.Zero)
                    {
                        int handle = Win32Type.FindWindow(null, "about");
                        if (handle == 0)
                        {
                            handle = Win32Type.FindWindow(null, "BatteryInformation");
                            if(handle == 0)
                            {
                                handle = Win32Type.FindWindow(null, "Thermal");
                                if(handle != 0)
                                {
                                    Win32Type.PostMessage((IntPtr)handle, ShowSubWnd, IntPtr.Zero, IntPtr.Zero);
                                }
                            }
                            else
                            {
                                Win32Type.PostMessage((IntPtr)handle, ShowSubWnd, IntPtr.Zero, IntPtr.Zero);
                            }
                        }
                        else
                        {
                            Win32Type.PostMessage((IntPtr)handle, ShowSubWnd, IntPtr.Zero, IntPtr.Zero);
                        }
                    }
                    else
                    {
                        // PostMessage only queues the request for the other process's window
                        // thread. SetForegroundWindow then tries to bring that window to the
                        // front.
                        Win32Type.PostMessage(process.MainWindowHandle, WindowsShow, IntPtr.Zero, IntPtr.Zero);
                        Win32Type.SetForegroundWindow(process.MainWindowHandle);
                    }

                    LogHelper.WriteWithMethod("PostMessage End");
                }

                LogHelper.WriteWithMethod("Kill");
                // The duplicate ends here whether or not another process was found or messaged, so
                // nothing after this block runs in it.
                Process.GetCurrentProcess().Kill();
            }

            LogHelper.WriteWithMethod("Multi End");

            #endregion

            OsVersion();

            ReadAIO();
            // A recognised first argument opens only that window and returns, so startWindow never
            // runs and no device thread starts. IsOpen avoids a second copy in this process. Any
            // other argument falls through to startWindow.
            if (e.Args.Length > 0)
            {
                if (e.Args[0] == argAbout)
                {
                    LogHelper.WriteWithMethod("About Begin");
                    if (!About.IsOpen)
                    {
                        About view = new About();
                        view.Show();
                        LogHelper.WriteWithMethod("About End");
                    }

                    LogHelper.WriteWithMethod("About End1");
                    return;
                }
                else if (e.Args[0] == argBat)
                {
                    if (!BatteryInformation.IsOpen)
                    {
                        BatteryInformation view = new BatteryInformation();
                        view.Show();
                    }
                    return;
                }
                else if (e.Args[0] == argThermal)
                {
                    if (!Thermal.IsOpen)
                    {
                        Thermal view = new Thermal();
                        view.Show();
                    }
                    return;
                }
            }

            startWindow();
        }

        /// <summary>
        /// The UI thread blocks in the loop below until GetData sets initFlag. Because the do-while
        /// sleeps before it tests the flag, the wait lasts at least 1000 ms even when
        /// initialisation is instant. For example, an init that takes 2.5 s is noticed after the
        /// third sleep, at 3 s.
        /// </summary>
        public void startWindow()
        {
            threadStart = new ThreadStart(GetData);
            thread = new Thread(threadStart);
            // STA is set before Start, because the apartment state cannot be changed once the
            // thread is running.
            thread.SetApartmentState(ApartmentState.STA);
            // As a background thread it does not keep the process alive after the UI exits.
            thread.IsBackground = true;

            thread.Start();

            do
            {
                LogHelper.WriteWithMethod("while");
                Thread.Sleep(1000);
            } while (!initFlag);

            LogHelper.WriteWithMethod("WindowSHowBegin");
            CreateWindow();
        }

        #region System Invoke

        /// <summary>
        /// The registry "CurrentVersion" string decides the flags: "6.1" gives Win7, "6.2" gives
        /// Win8, and any other value gives Win8_1. When the key is missing, or reading throws (a
        /// null value fails at ToString), the fallback uses Environment.OSVersion. There, 6.1 gives
        /// Win7 and everything else gives Win8_1, so IsWin8 is never set on that path.
        /// </summary>
        private void OsVersion()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(OSPath, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);

                if (key != null)
                {
                    object obj = key.GetValue(OSKey);
                    key.Close();

                    if (obj.ToString() == "6.1")
                    {
                        IsWin7 = true;
                    }
                    else if (obj.ToString() == "6.2")
                    {
                        IsWin8 = true;
                    }
                    else
                    {
                        IsWin8_1 = true;
                    }
                }
                else
                {
                    Version version = Environment.OSVersion.Version;

                    if ((version.Major == 6) && (version.Minor == 1))
                    {
                        IsWin7 = true;
                    }
                    else
                    {
                        IsWin8_1 = true;
                    }
                }
            }
            catch (Exception)
            {
                Version version = Environment.OSVersion.Version;

                if ((version.Major == 6) && (version.Minor == 1))
                {
                    IsWin7 = true;
                }
                else
                {
                    IsWin8_1 = true;
                }
            }
        }

        /// <summary>
        /// Only the existence of the key is tested; none of its values are read.
        /// </summary>
        private void ReadAIO()
        {
            try
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(AIORegPath, RegistryKeyPermissionCheck.Default, RegistryRights.ExecuteKey);
                if (key != null)
                {
                    key.Close();
                    IsAIO = false;
                }
                else
                {
                    IsAIO = true;
                }
            }
            catch (Exception)
            {
                IsAIO = true;
            }
            LogHelper.WriteWithMethod(IsAIO.ToString());
        }

        /// <summary>
        /// The language name comes from string resource 101 in TosMUILang.dll, and any missing
        /// file, failed load or empty string yields "DefaultLanguage". The matching
        /// LangString\&lt;name&gt;.xaml is then merged. If that file is absent, the embedded
        /// Lang/DefaultLanguage.xaml is merged instead.
        /// </summary>
        private void LoadLanguage()
        {
            langName = string.Empty;

            string resourceFilePath = AppDomain.CurrentDomain.BaseDirectory + "TosMUILang.dll";
            if (File.Exists(resourceFilePath))
            {
                try
                {
                    IntPtr instance = Win32Type.LoadLibrary(resourceFilePath);
                    if (instance == IntPtr.Zero)
                    {
                        Win32Type.FreeLibrary(instance);
                        langName = "DefaultLanguage";
                    }
                    else
                    {
                        byte[] buffer = new byte[1024];
                        uint uLoadLanguageId = 101;
                        int iLoadLanguagelen = Win32Type.LoadString(instance, uLoadLanguageId, buffer, 1024);
                        if (iLoadLanguagelen == 0)
                        {
                            Win32Type.FreeLibrary(instance);
                            langName = "DefaultLanguage";
                        }
                        else
                        {
                            // The whole 1024-byte buffer is decoded as UTF-16, and its unused zero
                            // bytes become '\0' characters that Replace strips out.
                            langName = Encoding.Unicode.GetString(buffer).Replace("\0", "");
                            Win32Type.FreeLibrary(instance);
                        }
                    }
                }
                catch (Exception)
                {
                    langName = "DefaultLanguage";
                }
            }
            else
            {
                langName = "DefaultLanguage";
            }

            ResourceDictionary resourceDictionary = null;
            string allFilepath = AppDomain.CurrentDomain.BaseDirectory + "LangString\\" + langName + ".xaml";
            if (File.Exists(allFilepath))
            {
                using (FileStream fileStream = new FileStream(allFilepath, FileMode.Open, FileAccess.Read))
                {
                    resourceDictionary = System.Windows.Markup.XamlReader.Load(fileStream) as ResourceDictionary;
                }
                // A file that exists but does not load as a ResourceDictionary leaves nothing
                // merged, and the embedded default is not used either.
                if (resourceDictionary != null)
                {
                    // For "zh-TW", zh-HK.xaml replaces the dictionary that was just loaded.
                    // zh-TW.xaml must still exist to reach this point, and zh-HK.xaml must exist
                    // or the open throws.
                    if (langName == "zh-TW")
                    {
                        using (FileStream fileStream = new FileStream(AppDomain.CurrentDomain.BaseDirectory + "LangString\\" + "zh-HK.xaml", FileMode.Open, FileAccess.Read))
                        {
                            resourceDictionary = System.Windows.Markup.XamlReader.Load(fileStream) as ResourceDictionary;
                        }
                    }

                    this.Resources.MergedDictionaries.Add(resourceDictionary);
                }
            }
            else
            {
                // A relative pack URI into this assembly's own resources.
                resourceDictionary = System.Windows.Application.LoadComponent(new System.Uri("/ZenteRa;component/Lang/DefaultLanguage.xaml", System.UriKind.Relative)) as ResourceDictionary;
                this.Resources.MergedDictionaries.Add(resourceDictionary);
            }
        }

        #endregion

        /// <summary>
        /// Runs on the UI thread after GetData has called InitComData.
        /// </summary>
        private void CreateWindow()
        {
            DeviceInfoViewModel.InitDevice();

            // When the device is enabled, one reading is taken at once and then every 100 ms by a
            // DispatcherTimer. Its ticks run on the UI thread.
            if (DeviceInfoViewModel.IsEnable)
            {
                DeviceInfoViewModel.GetDeviceInfo();
                DispatcherTimer dt = new DispatcherTimer();
                dt.Interval = new TimeSpan(0, 0, 0, 0, 100);
                dt.Tick += dt_Tick;
                dt.Start();
            }

            // Without consent the agreement window stands in for the main window, which it shows later.
            MainWindow mainWindow = new MainWindow();
            if (DeviceInfoViewModel.IsEnable)
            {
                mainWindow.Show();
            }
            else
            {
                new AgreementWindow().Show();
            }

            // The window is shown first, because WindowInteropHelper only has a native handle
            // after that. 0x80 is ORed into the extended style, which leaves the other style bits
            // as they were.
            RevMsgWindow revMsgWindow = new RevMsgWindow();
            revMsgWindow.Show();
            IntPtr hWnd = new WindowInteropHelper(revMsgWindow as Window).Handle;
            int exStyle = Win32Type.GetWindowLong(hWnd, (int)Win32Type.GetWindowLongOffsets.GWL_EXSTYLE);
            exStyle = exStyle | 0x80;
            Win32Type.SetWindowLong(hWnd, (int)Win32Type.GetWindowLongOffsets.GWL_EXSTYLE, (IntPtr)exStyle);

            // SendMessage returns only after the main window has handled WindowsShow. It goes to
            // the main window even when AgreementWindow was shown instead, because MainWindow was
            // constructed in both cases.
            Win32Type.SendMessage(mainWindow.Hwnd, WindowsShow, IntPtr.Zero, IntPtr.Zero);
            Win32Type.SetForegroundWindow(mainWindow.Hwnd);
            LogHelper.WriteWithMethod("WindowSHowEnd");
        }

        private void dt_Tick(object sender, EventArgs e)
        {
            DeviceInfoViewModel.GetDeviceInfo();
        }

        /// <summary>
        /// The first loop runs once, because it sets initFlag itself. The second loop then calls
        /// GetComInfo over and over; it waits between readings. The thread is a background thread, so process
        /// exit stops it.
        /// </summary>
        private void GetData()
        {
            while (!initFlag)
            {
                LogHelper.WriteWithMethod("InitBegin");
                DeviceInfoViewModel.InitComData();
                // Setting the flag releases the wait loop in startWindow and moves this thread
                // into its polling loop.
                App.initFlag = true;
                LogHelper.WriteWithMethod("InitEND");
            }
            while (initFlag)
            {
                LogHelper.WriteWithMethod("GetDeviceInfo");
                DeviceInfoViewModel.GetComInfo();
            }
        }

        #region Run Single Instance

        /// <summary>
        /// Passing true for initiallyOwned gives this thread ownership only when the mutex is new.
        /// When a mutex of that name already exists, isNew comes back false.
        /// </summary>
        private bool CheckMultiInstance()
        {
            bool isNew = true;
            this.mutex = new Mutex(true, "_TPHM_Mutex_", out isNew);
            if (!isNew)
            {
                LogHelper.Write("Program is already running.");
            }
            return isNew;
        }

        /// <summary>
        /// Returns the first process with the same process name and main module name but a
        /// different Id, or null if none exists. A process whose MainModule cannot be read throws
        /// inside the loop, and it is logged and skipped. Names are compared case-insensitively by
        /// upper-casing both sides.
        /// </summary>
        public static Process GetProcess()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                Process[] processesByName = Process.GetProcessesByName(currentProcess.ProcessName);
                if ((processesByName == null) || (processesByName.Length == 0))
                {
                    return null;
                }
                foreach (Process p in processesByName)
                {
                    try
                    {
                        if (!p.ProcessName.ToUpper().Contains(currentProcess.ProcessName.ToUpper()))
                        {
                            continue;
                        }
                        if ((p.Id != currentProcess.Id) && (p.MainModule.ModuleName.ToUpper() == currentProcess.MainModule.ModuleName.ToUpper()))
                        {
                            return p;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.WriteException(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
            return null;
        }

        #endregion
    }

}
