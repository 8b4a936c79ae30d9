/*
 * Starts the WPF application as a single instance. OnStartup logs the first argument and claims a
 * named mutex; if another instance already owns it, it brings that process's main window forward
 * and exits. Otherwise it reads a language name from a string resource in a native library, loads
 * the matching XAML dictionary from the Lang folder beside the executable or falls back to a
 * built-in default, merges it after a shared resource dictionary, and shows the main window. The
 * mutex lives as long as the App, and OnExit shuts down logging before forcing the process to end.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Windows;
using System.Threading;
using System.Diagnostics;
using SyraTro.Base;
using SyraTro.View;
using TosUILibrary.Helper;
using System.Windows.Markup;
using System.Windows.Forms;

namespace SyraTro
{
    /// <summary>
    /// App.xaml 
    /// </summary>
    public partial class App : System.Windows.Application, IDisposable
    {
        /// <summary>
        /// Reads a value from an INI-style file into retval, up to size characters, and yields def
        /// when the section or key is missing.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
        public static extern long GetPrivateProfileString(string section, string key, string def, StringBuilder retval, int size, string filePath);

        /// <summary>
        /// Returns IntPtr.Zero on failure, which LoadLanguage checks before using the handle.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryA")]
        public static extern IntPtr LoadLibrary(String sLibName);

        [DllImport("kernel32.dll")]
        public static extern int FreeLibrary(IntPtr hLib);

        /// <summary>
        /// Copies string resource resID into buf, truncated to bufSize including the terminator,
        /// and returns the number of characters copied, or 0 when the resource is not found.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "LoadStringA", CharSet = CharSet.Ansi)]
        public static extern int LoadString(IntPtr hLib, uint resID, StringBuilder buf, int bufSize);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern int SetForegroundWindow(IntPtr hwnd);

        /// <summary>
        /// The DEVMODE passed here must have dmSize set to the struct's size before the call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        //SendMessage function sends the specified message to a window or windows by directly calling the 
        //window's procedure. It does not return until the window procedure has processed the message.
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern int SendMessage(IntPtr wnd, int msg, IntPtr wP, IntPtr lP);

        // The PostMessage function places (posts) a message in the message queue associated with the 
        // thread that created the specified window and returns without waiting for the thread to process the message.
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        internal static extern int PostMessage(IntPtr wnd, int msg, IntPtr wP, IntPtr lP);

        private const string DefaultLangPath = "Lang\\DefaultLanuage.xaml";
        /// <summary>
        /// Filled lazily by AppMainWindwHandle.
        /// </summary>
        private static IntPtr appmainwindwHandle = IntPtr.Zero;
        /// <summary>
        /// Stays "en-US" unless LoadLanguage reads the resource string; after that it holds that
        /// string even when no matching file exists.
        /// </summary>
        private static string currentLanguage = "en-US";

        /// <summary>
        /// Held in a field so the named mutex stays owned for the App's lifetime and can be closed
        /// in Dispose.
        /// </summary>
        private Mutex mutex;

        /// <summary>
        /// Marshalled by reference into native code, so field order, types and the ByValTStr sizes
        /// must keep the native layout.
        /// </summary>
        public struct DEVMODE
        {
            private const int CCHDEVICENAME = 32;
            private const int CCHFORMNAME = 32;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHDEVICENAME)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public ScreenOrientation dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CCHFORMNAME)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// cbSize must be set to the struct's size before GetMonitorInfo is called.
        /// </summary>
        public struct MONITORINFO
        {
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public int dwFlags;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr MonitorFromRect(ref RECT lprc, int flags);

        [DllImport("user32.dll")]
        public static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        public static string EXENAME
        {
            get { return "PririNix.exe"; }
        }

        public static string CurrentLanguage
        {
            get { return currentLanguage; }
        }

        public static IntPtr AppMainWindwHandle
        {
            get {
                // A zero result is not cached as final, so a later call retries once the process
                // has a main window.
                if (appmainwindwHandle == IntPtr.Zero)
                    appmainwindwHandle = Process.GetCurrentProcess().MainWindowHandle;
                return appmainwindwHandle; 
            }
        }



        /// <summary>
        /// Returns another running process whose name and main module match the current one's,
        /// excluding the current process by Id, or null if none is found.
        /// </summary>
        public static Process GetExistCurrentProcess()
        {
            try
            {
                Process currentProc = Process.GetCurrentProcess();
                // The result includes the current process itself, which the Id check below skips.
                Process[] sameNameProcs = Process.GetProcessesByName(currentProc.ProcessName);
                if (sameNameProcs == null || sameNameProcs.Length == 0)
                    return null;

                foreach (Process p in sameNameProcs)
                {
                    // Reading MainModule can throw for processes the caller cannot inspect; such
                    // processes are logged and skipped.
                    try
                    {
                        if (!p.ProcessName.ToUpper().Contains(currentProc.ProcessName.ToUpper()))
                            continue;                            

                        if (p.Id != currentProc.Id && p.MainModule.ModuleName.ToUpper() == currentProc.MainModule.ModuleName.ToUpper())
                        {
                            return p;
                        }
                    }
                    catch(Exception ex)
                    {
                        LogHelper.WriteException(ex);
                        continue;
                    }
                }
            }
            catch(NullReferenceException exx)
            {
                LogHelper.WriteException(exx);
            }
            
            return null;
        }

        public void Dispose()
        {
            if (mutex != null)
                mutex.Close();
        }
        private bool CheckMultiInstance()
        {
            bool flag = true;
            // With initiallyOwned true, flag comes back true only when this call created the
            // mutex, so false means another instance already holds the name.
            mutex = new Mutex(true, "_TPCD_Mutex_", out flag);
            if (!flag)
            {
                LogHelper.Write("Program is already running.");
            }
            return flag;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            LogHelper.UnInit();
            base.OnExit(e);
            // Forces termination after the base handler runs, always with exit code 0.
            Environment.Exit(0);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // Only the first argument is logged, and a blank one shows as "null".
                if (e.Args != null && e.Args.Length > 0)
                {
                    string startarg = e.Args[0];
                    LogHelper.Write(string.Format("Start Args:{0}", string.IsNullOrWhiteSpace(startarg) ? "null" : startarg));
                }  
             
                if(!CheckMultiInstance())
                {
                    Process existProc = GetExistCurrentProcess();
                    LogHelper.Write(string.Format("exe exist:{0}", (existProc != null).ToString()));
                    // When the existing process has no main window its handle is zero, and nothing
                    // is brought forward.
                    if (existProc != null)                     
                        SetForegroundWindow(existProc.MainWindowHandle);                    
                    Environment.Exit(0);
                }

                // Runs before the main window is created, so the window is built with the merged
                // dictionaries already in place.
                LoadLanguage();

                NewMainWindow mainwindow = new NewMainWindow();
                mainwindow.Show();
                base.OnStartup(e);
            }
            catch(Exception ex)
            {
                // Any startup failure is logged and ends the process with code 0.
                LogHelper.WriteException(ex, "Start Exception!");
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// For example, if resource 101 yields "fr-FR", it loads &lt;exe
        /// folder&gt;\Lang\fr-FR.xaml. If the library fails to load or the resource is missing, no
        /// dictionaries are merged and CurrentLanguage stays "en-US".
        /// </summary>
        private void LoadLanguage()
        {
            ResourceDictionary resourceDictionary = null;
            IntPtr pt = LoadLibrary("DorviNor.dll");
            if(IntPtr.Zero != pt)
            {
                // The capacity matches the size passed to LoadString, so names up to 9 characters
                // fit.
                StringBuilder str = new StringBuilder(10); 
                if(LoadString(pt, 101, str, 10) != 0)
                {
                    string langPath = Directory.GetParent(Process.GetCurrentProcess().MainModule.FileName).FullName + Path.DirectorySeparatorChar
                       + "Lang" + Path.DirectorySeparatorChar + str.ToString() + ".xaml";
                    currentLanguage = str.ToString();
                    if (File.Exists(langPath))
                    {
                        using (FileStream fileStream = new FileStream(langPath, FileMode.Open, FileAccess.Read))
                        {
                            resourceDictionary = XamlReader.Load(fileStream) as ResourceDictionary;
                        }
                        LogHelper.Write(string.Format("Current Language:{0}", currentLanguage));
                    }

                    // Covers both a missing file and a file whose root is not a
                    // ResourceDictionary, since the as cast then gives null.
                    if (resourceDictionary == null)
                    {
                        resourceDictionary = LoadComponent(new Uri(DefaultLangPath, UriKind.Relative)) as ResourceDictionary;
                    }

                    if (Resources.MergedDictionaries.Count > 0)
                    {
                        // Cleared first so repeated calls do not stack duplicate dictionaries.
                        Resources.MergedDictionaries.Clear();
                    }
                    Resources.MergedDictionaries.Add(LoadComponent(new Uri(@"Resource\ResouceDictionary.xaml", UriKind.Relative)) as ResourceDictionary);
                    // Added after the shared dictionary, so for a key present in both, the
                    // language entry wins.
                    Resources.MergedDictionaries.Add(resourceDictionary);
                }
                else
                {
                    LogHelper.Write("LoadString failed");
                }
                // The string has already been copied into the StringBuilder, so freeing the module
                // here does not affect it.
                FreeLibrary(pt);
            }
            else
            {
                LogHelper.Write("LoadLibrary DorviNor.dll failed");
            }
        }
    }
}
