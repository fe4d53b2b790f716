// Stand-in for MLDockCtrl, the library that reads and sets a network dock's configuration over
// the network. Here each dock is one INI file, <IP>.ini, in the docks folder: "docks" beside this
// assembly, or the folder that the environment variable STUB_DOCKS names. A dock answers only
// while its file exists; otherwise a read returns a text starting "Exception" and a write false.
using System;
using System.IO;
using MLMSIIni;

namespace MLDockCtrl
{
    public static class CDockInfo
    {
        private const string Section_Dock = "Dock";

        internal static string DocksFolder
        {
            get
            {
                return Environment.GetEnvironmentVariable("STUB_DOCKS")
                    ?? Path.Combine(Path.GetDirectoryName(typeof(CDockInfo).Assembly.Location), "docks");
            }
        }

        internal static string DockFile(string In_IP)
        {
            return Path.Combine(DocksFolder, In_IP + ".ini");
        }

        internal static bool IsAnswering(string In_IP)
        {
            return !string.IsNullOrEmpty(In_IP) && File.Exists(DockFile(In_IP));
        }

        internal static string GetValue(string In_IP, string In_Key)
        {
            if (!IsAnswering(In_IP))
            {
                return "Exception: no dock answers at " + In_IP;
            }
            return CIfINI.GetIniStr(Section_Dock, In_Key, "", DockFile(In_IP));
        }

        internal static bool SetValue(string In_IP, string In_Key, string In_Value)
        {
            if (!IsAnswering(In_IP))
            {
                return false;
            }
            CIfINI.SetIniStr(Section_Dock, In_Key, In_Value, DockFile(In_IP));
            return true;
        }

        public static string GetDockIDName(string In_IP) { return GetValue(In_IP, "IDNAME"); }
        public static bool SetDockIDName(string In_IP, string In_ID) { return SetValue(In_IP, "IDNAME", In_ID); }
        public static string Get_ETHDock_SYSConfigs(string In_IP, string In_Key) { return GetValue(In_IP, In_Key); }
        public static string Get_ETHDock_ETHConfigs(string In_IP, string In_Key) { return GetValue(In_IP, In_Key); }
        public static bool Set_ETHDock_ETHConfigs(string In_IP, string In_Key, string In_Value) { return SetValue(In_IP, In_Key, In_Value); }
        public static string GetDockMASK(string In_IP) { return GetValue(In_IP, "MASK"); }
        public static bool SetDockMASK(string In_IP, string In_MASK) { return SetValue(In_IP, "MASK", In_MASK); }
        public static string GetDockSN(string In_IP) { return GetValue(In_IP, "SN"); }
        public static string GetUSBversion(string In_IP) { return GetValue(In_IP, "USBV"); }
        public static bool SetUSBversion(string In_IP, string In_USBV) { return SetValue(In_IP, "USBV", In_USBV); }
        public static bool SetDockFreq(string In_IP, int In_Freq) { return SetValue(In_IP, "FREQ", In_Freq.ToString()); }

        /// <summary>
        /// The dock's file moves to the new IP; refused when no dock answers at the old one or a
        /// dock already answers at the new one.
        /// </summary>
        public static bool SetDockIP(string In_IP, string In_NewIP)
        {
            if (!IsAnswering(In_IP) || IsAnswering(In_NewIP))
            {
                return false;
            }
            File.Move(DockFile(In_IP), DockFile(In_NewIP));
            return true;
        }
    }

    public static class CDockCtrl
    {
        public static int msSshTimeout = 2;

        /// <summary>
        /// Counts the reboot in the dock's REBOOTS key; false when no dock answers.
        /// </summary>
        public static bool RebootDock(string In_IP)
        {
            string count = CDockInfo.GetValue(In_IP, "REBOOTS");
            if (count.StartsWith("Exception"))
            {
                return false;
            }
            int.TryParse(count, out int reboots);
            Console.WriteLine("[Stub] RebootDock " + In_IP);
            return CDockInfo.SetValue(In_IP, "REBOOTS", (reboots + 1).ToString());
        }
    }
}
