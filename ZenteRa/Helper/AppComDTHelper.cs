/*
 * Imports two Unicode entry points of PCHMAppComDT.dll that report a view name, or an event with
 * three text parts and a number, tagged with an app name. OutPutEventA wraps the event call so
 * that a failure to load or call the DLL is logged instead of thrown. The return code is
 * discarded.
 */
using System;
using System.Runtime.InteropServices;
using TosUILibrary.Helper;

namespace ZenteRa.Helper
{
    public class AppComDTHelper
    {
        [DllImport("PCHMAppComDT.dll", CharSet = CharSet.Unicode)]
        public static extern int OutPutView(string lpstrAppName, string lpstrView);

        [DllImport("PCHMAppComDT.dll", CharSet = CharSet.Unicode)]
        public static extern int OutPutEvent(string lpstrAppName, string lpstrEvent1, string lpstrEvent2, string lpstrEvent3, int dwEventVlue);

        public static void OutPutEventA(string lpstrAppName, string lpstrEvent1, string lpstrEvent2, string lpstrEvent3, int dwEventVlue)
        {
            try
            {
                OutPutEvent(lpstrAppName, lpstrEvent1, lpstrEvent2, lpstrEvent3, dwEventVlue);
            }
            catch (Exception ex)
            {
                LogHelper.WriteException(ex);
            }
        }

    }
}
