/*
 * Prepares the WPF application at startup. It merges a language resource dictionary into the
 * application resources and records in the static IsWin7 flag whether the OS reports version 6.1.
 * A named mutex then detects a second copy; that copy finds the first process, tries to surface
 * its window, and kills itself. A running first copy goes on to create a folder tree under
 * ProgramData and starts a helper executable when the helper's window cannot be found. The static
 * langName and IsWin7 are left for other code to read.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Threading;
using System.IO;
using System.Runtime;
using System.Diagnostics;
using Microsoft.Win32;
using TosUILibrary.Base;

namespace RaltaNix
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : Application
    {
        //訊息
        public const int WindowsShow = 2000;

        /// <summary>
        /// Class name and window title passed together to FindWindow to tell whether the helper
        /// program is already running.
        /// </summary>
        public const string GARNORAClassName="TPCHWMsg";
        public const string GARNORAWindowName = "GARNORAWarnMsg";
        /// <summary>
        /// Filled by LoadLanguage with the culture string read from the resource DLL, or with
        /// "DefaultLanguage"; it also forms the name of the XAML file that gets loaded.
        /// </summary>
        public static string langName = string.Empty;
        /// <summary>
        /// Started only when no window with the class name and title above exists and this file is
        /// present.
        /// </summary>
        public static string TPCHWMsgPath = @"C:\Program Files\SOLVIMEX\TPHM\TPCHWMsg.exe";

        //OS路徑
        private const string OSPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        //OS的Key
        private const string OSKey = "CurrentVersion";

        /// <summary>
        /// Only ever set to true, never back to false, so it reflects the last OsVersion call.
        /// </summary>
        public static bool IsWin7 = false;

        /// <summary>
        /// Kept in a field so the mutex created with initial ownership stays referenced for the
        /// life of the process.
        /// </summary>
        private Mutex mutex = null;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Both run before the single-instance check, so a duplicate copy also loads its
            // language and reads the OS version before it is killed.
            LoadLanguage();
            OsVersion();

            //重複開啟,執行另一個Process
            if (CheckMultiInstance() == false)
            {
                // Null when no other process with the same name and main module could be found, in
                // which case only the kill below happens.
                Process process = GetProcess();
                if (process != null)
                {
                    //視窗被最小化
                    if (process.MainWindowHandle == IntPtr.Zero)
                    {
                        // MainWindowHandle is zero when the other copy's window is hidden or
                        // minimized, so its window is found by the "RaltaNix" title and sent
                        // the custom WindowsShow (2000) message before being brought to the front.
                        int hwnd = TosUILibrary.Base.Win32Type.FindWindow(null, "RaltaNix");
                        // FindWindow returns 0 when no window has that title, and then nothing is
                        // posted or brought forward.
                        if (hwnd != 0)
                        {
                            TosUILibrary.Base.Win32Type.PostMessage((IntPtr)hwnd, WindowsShow, IntPtr.Zero, IntPtr.Zero);
                            TosUILibrary.Base.Win32Type.SetForegroundWindow((IntPtr)hwnd);
                        }
                    }
                }

                //結束自己的process
                Process.GetCurrentProcess().Kill();
            }

            // Builds the three nested folders, and each branch creates only the levels found
            // missing; for example, if both upper folders exist but BOPENED does not, only the
            // last branch runs. Any I/O error is swallowed so startup continues.
            try
            {
                string topLevelPath = @"C:\ProgramData\SOLVIMEX\";
                string firstLevelPath = @"C:\ProgramData\SOLVIMEX\TPHM";
                string subLevelPath = @"C:\ProgramData\SOLVIMEX\TPHM\BOPENED";

                if (Directory.Exists(topLevelPath) == false)
                {
                    Directory.CreateDirectory(topLevelPath);

                    if (Directory.Exists(firstLevelPath) == false)
                    {
                        Directory.CreateDirectory(firstLevelPath);

                        if (Directory.Exists(subLevelPath) == false)
                        {
                            Directory.CreateDirectory(subLevelPath);
                        }
                    }
                }
                else if (Directory.Exists(firstLevelPath) == false)
                {
                    Directory.CreateDirectory(firstLevelPath);

                    if (Directory.Exists(subLevelPath) == false)
                    {
                        Directory.CreateDirectory(subLevelPath);
                    }
                }
                else if (Directory.Exists(subLevelPath) == false)
                {
                    Directory.CreateDirectory(subLevelPath);
                }
            }
            catch
            {
            }

            // Zero means no helper window was found.
            int iFindTPCHWMsgHwnd = TosUILibrary.Base.Win32Type.FindWindow(GARNORAClassName, GARNORAWindowName);
            if (iFindTPCHWMsgHwnd == 0)
            {
                //啟動TPCHWMsg
                if (File.Exists(TPCHWMsgPath) == true)
                {
                    // Starts the helper without waiting for it and ignores the returned process.
                    System.Diagnostics.Process.Start(TPCHWMsgPath);
                }
            }
        }

        private bool CheckMultiInstance()
        {
            bool res = true;
            // With initiallyOwned true, res comes back true only when this call created the named
            // mutex; false means another process already created it, so the method returns false.
            mutex = new System.Threading.Mutex(true, "_TosAgreement_Mutex_", out res);

            return res;
        }

        public static System.Diagnostics.Process GetProcess()
        {
            try
            {
                System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
                // The returned array includes the current process, which the Id comparison below
                // skips.
                System.Diagnostics.Process[] processes = System.Diagnostics.Process.GetProcessesByName(current.ProcessName);
                if (processes == null || processes.Length == 0)
                {
                    return null;
                }

                foreach (System.Diagnostics.Process p in processes)
                {
                    // An exception from any single process entry, such as reading MainModule, is
                    // ignored and the loop moves on to the next entry.
                    try
                    {
                        if (p.ProcessName.ToUpper().Contains(current.ProcessName.ToUpper()))
                        {
                            if (p.Id != current.Id)
                            {
                                if (p.MainModule.ModuleName.ToUpper() == current.MainModule.ModuleName.ToUpper())
                                {
                                    return p;
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }


        private void OsVersion()
        {
            try
            {
                //檢查register
                RegistryKey rkey = Registry.LocalMachine.OpenSubKey(OSPath, RegistryKeyPermissionCheck.Default, System.Security.AccessControl.RegistryRights.ExecuteKey);
                if (rkey != null)
                {
                    object keyValue = rkey.GetValue(OSKey);
                    rkey.Close();
                    // A value of "6.1" sets IsWin7; any other value, such as "6.3", leaves it
                    // unchanged.
                    if (keyValue != null && keyValue.ToString() == "6.1")
                    {
                        IsWin7 = true;
                    }
                }
                else
                {
                    // Used when the registry key is missing, and compares major and minor version
                    // numbers instead of text.
                    Version osVer = Environment.OSVersion.Version;
                    //win7 6.1
                    if (osVer.Major == 6 &&
                        osVer.Minor == 1)
                    {
                        IsWin7 = true;
                    }
                }
            }
            catch (Exception)
            {
                // The same version check is repeated when opening or reading the registry throws.
                Version osVer = Environment.OSVersion.Version;
                //win7 6.1
                if (osVer.Major == 6 &&
                    osVer.Minor == 1)
                {
                    IsWin7 = true;
                }
            }
        }

        #region Language

        private void LoadLanguage()
        {
            string currentLang = System.Globalization.CultureInfo.InstalledUICulture.Name;
            langName = string.Empty;

            // The language DLL must sit in the application base directory; if it is absent, the
            // default language is chosen at once.
            string nativeDllPath = System.AppDomain.CurrentDomain.BaseDirectory + @"TosMUILang.dll";
            if (System.IO.File.Exists(nativeDllPath) == false)
            {
                langName = "DefaultLanguage";
            }
            else
            {
                try
                {
                    IntPtr dllHandler = Win32Type.LoadLibrary(nativeDllPath);
                    if (dllHandler == IntPtr.Zero)
                    {
                        Win32Type.FreeLibrary(dllHandler);
                        langName = "DefaultLanguage";
                    }
                    else
                    {
                        byte[] array = new byte[1024];
                        // Reads string resource 101 into a 1024-byte buffer; a return of 0 means
                        // the string was not loaded, so the default language is used.
                        int iResult = Win32Type.LoadString(dllHandler, 101, array, 1024);
                        if (iResult == 0)
                        {
                            Win32Type.FreeLibrary(dllHandler);
                            langName = "DefaultLanguage";
                        }
                        else
                        {
                            // Decodes the buffer as UTF-16 and strips the NUL padding of the
                            // unused tail, so "zh-TW" followed by zero bytes becomes "zh-TW".
                            langName = System.Text.Encoding.Unicode.GetString(array).Replace("\0", "");

                            Win32Type.FreeLibrary(dllHandler);
                        }
                    }
                }
                catch (Exception)
                {
                    langName = "DefaultLanguage";
                }
            }

            ResourceDictionary rd = null;
            // For example, langName "en-US" gives BaseDirectory plus "LangString\en-US.xaml".
            string langPath = AppDomain.CurrentDomain.BaseDirectory + @"LangString\" + langName + ".xaml";
            if (System.IO.File.Exists(langPath) == true)
            {
                using (FileStream fs = new FileStream(langPath, FileMode.Open, FileAccess.Read))
                {
                    // The as cast yields null when the file's root is not a ResourceDictionary,
                    // and then nothing is merged.
                    rd = System.Windows.Markup.XamlReader.Load(fs) as ResourceDictionary;
                }
                if (rd != null)
                {
                    // For "zh-TW" the loaded dictionary is replaced by the one read from
                    // zh-HK.xaml in the same folder before merging.
                    if(langName == "zh-TW")
                    {
                        using (FileStream fs = new FileStream(AppDomain.CurrentDomain.BaseDirectory + @"LangString\" + @"zh-HK.xaml", FileMode.Open, FileAccess.Read))
                        {
                            rd = System.Windows.Markup.XamlReader.Load(fs) as ResourceDictionary;
                        }
                    }

                    Application.Current.Resources.MergedDictionaries.Add(rd);
                }
            }
            else
            {
                // When no loose XAML file exists for langName, the DefaultLanguage dictionary
                // compiled into the assembly is merged instead.
                rd = Application.LoadComponent(new Uri("/RaltaNix;component/Lang/DefaultLanguage.xaml", UriKind.Relative)) as ResourceDictionary;
                Application.Current.Resources.MergedDictionaries.Add(rd);
            }
        }

        #endregion
    }
}
