using System;
using System.Diagnostics;
using System.Windows.Forms;
using MLMSIIni;

namespace MLDockLib
{
    /// <summary>
    /// The app's settings file, Setting.ini. Program sets Fullfilepath before any value is read;
    /// a missing value gives the code's own default. Bools are stored as "1" or "0".
    /// </summary>
    public static class SetupIni
    {
        public static string filename = "Setting.ini";
        public static string Fullfilepath = filename;
        /// <summary>
        /// In the CKVM_IPRecord folder that Program creates in the public documents.
        /// </summary>
        public static string IPRecordfilepath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\CKVM_IPRecord\\CKVM_IPRecord.ini";

        private const string Section_Setting = "Setting";

        public static string GetIniStr(string In_Section, string In_Key)
        {
            return CIfINI.GetIniStr(In_Section, In_Key, "", Fullfilepath);
        }

        public static bool GetIniBool(string In_Section, string In_Key)
        {
            return CIfINI.GetIniBool(In_Section, In_Key, Fullfilepath);
        }

        public static void SetIniStr(string In_Section, string In_Key, string In_Value)
        {
            CIfINI.SetIniStr(In_Section, In_Key, In_Value, Fullfilepath);
        }

        public static int GetPTimeout()
        {
            return CIfINI.GetIniInt(Section_Setting, "PTimeout", 5000, Fullfilepath);
        }

        public static int GetUACBuffer()
        {
            return CIfINI.GetIniInt(Section_Setting, "UACBuffer", 0, Fullfilepath);
        }

        public static int GetSsTimeout()
        {
            return CIfINI.GetIniInt(Section_Setting, "SsTimeout", 2, Fullfilepath);
        }

        public static int GetTimeout()
        {
            return CIfINI.GetIniInt(Section_Setting, "Timeout", 5, Fullfilepath);
        }

        public static int GetPingCount()
        {
            return CIfINI.GetIniInt(Section_Setting, "PingCount", 1, Fullfilepath);
        }

        public static int GetCheckServer_Time()
        {
            return CIfINI.GetIniInt(Section_Setting, "CheckServer_Time", 6, Fullfilepath);
        }

        public static int GetStartDelay()
        {
            return CIfINI.GetIniInt(Section_Setting, "StartDelay", 5, Fullfilepath);
        }

        public static int GetdeviceRecover2Delay()
        {
            return CIfINI.GetIniInt(Section_Setting, "deviceRecover2Delay", 13, Fullfilepath);
        }

        public static int GetDelayCount()
        {
            return CIfINI.GetIniInt(Section_Setting, "DelayCount", 13, Fullfilepath);
        }

        public static string GetMAC_Begin()
        {
            return CIfINI.GetIniStr(Section_Setting, "MAC_Begin", "70B3D553", Fullfilepath);
        }

        /// <summary>
        /// "D1" opens a console window, "D2" logs the console to a file, anything else is normal.
        /// </summary>
        public static string GetDebugMode()
        {
            return GetIniStr(Section_Setting, "DebugMode");
        }

        /// <summary>
        /// True once the ping check has run for this setup; a new Setting.ini clears it.
        /// </summary>
        public static bool BoolCheckOnce()
        {
            return GetIniBool(Section_Setting, "CheckOnce");
        }

        public static void BoolCheckOnce(bool In_IsChecked)
        {
            CIfINI.SetIniBool(Section_Setting, "CheckOnce", In_IsChecked, Fullfilepath);
        }

        /// <summary>
        /// True when the version stored in the file equals In_Version.
        /// </summary>
        public static bool BoolCheckAppVersion(string In_Version)
        {
            return GetIniStr(Section_Setting, "Version") == In_Version;
        }

        /// <summary>
        /// The main window of another running instance of this app, or 0.
        /// </summary>
        public static int GetFormHwnd()
        {
            int curId = Process.GetCurrentProcess().Id;
            foreach (Process p in Process.GetProcessesByName(Application.ProductName))
            {
                if (p.Id != curId && p.MainWindowHandle != IntPtr.Zero)
                {
                    return (int)p.MainWindowHandle;
                }
            }
            return 0;
        }
    }
}
