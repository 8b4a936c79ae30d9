using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;

namespace GARNORADataLib
{
    /// <summary>
    /// Stand-in for the hardware data service that can't be had (COM class GARNORAGetData). Its readings come
    /// from GARNORAData.txt beside the program, read again on each call; SendPipeMsg stores a setting where the
    /// service keeps it, under HKLM\SOFTWARE\Solvimex\TPHM. Registered by RegAsm /codebase, it is also the class
    /// that its CLSID creates.
    /// </summary>
    [ComVisible(true)]
    [Guid("3434749F-C504-4CAD-A5F1-E134CB3DECE2")]
    public class GARNORAGetData
    {
        private const string DataFile = "GARNORAData.txt";
        private const string REGKEY_TPHM_PATH = @"SOFTWARE\Solvimex\TPHM";

        /// <summary>
        /// The readings: each "name=value" line of the data file; lines starting with '#' are comments.
        /// No file, no readings.
        /// </summary>
        public Dictionary<string, string> GetData()
        {
            Dictionary<string, string> readings = new Dictionary<string, string>();
            string path = AppDomain.CurrentDomain.BaseDirectory + DataFile;
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int equals = line.IndexOf('=');
                    if (!line.StartsWith("#") && equals > 0)
                    {
                        readings[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                    }
                }
            }
            return readings;
        }

        /// <summary>
        /// Called by RegAsm, run as administrator: creates the settings key and lets the built-in Users group
        /// write in it, so SendPipeMsg stores a setting for a standard user as the service does.
        /// </summary>
        [ComRegisterFunction]
        private static void Register(Type type)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(REGKEY_TPHM_PATH))
            {
                RegistrySecurity security = key.GetAccessControl();
                security.AddAccessRule(new RegistryAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                    RegistryRights.WriteKey, AccessControlType.Allow));
                key.SetAccessControl(security);
            }
        }

        /// <summary>
        /// Stores value as the setting that the pipe names (\\.\pipe\REG_BatMsg_Pipe: BatMsg). result is 0 when
        /// stored, else the error's HRESULT. A standard user may write there once the registration has opened the key.
        /// </summary>
        public void SendPipeMsg(string pipeName, int value, out int result)
        {
            string setting = pipeName.Substring(pipeName.LastIndexOf('\\') + 1);
            setting = setting.Substring("REG_".Length, setting.Length - "REG_".Length - "_Pipe".Length);
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(REGKEY_TPHM_PATH))
                {
                    key.SetValue(setting, value.ToString());
                }
                result = 0;
            }
            catch (Exception ex)
            {
                result = Marshal.GetHRForException(ex);
            }
        }
    }
}
