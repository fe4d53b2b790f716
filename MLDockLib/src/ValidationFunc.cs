using System;
using System.Linq;
using System.Net.NetworkInformation;
using MLDockCtrl;

namespace MLDockLib
{
    public static class ValidationFunc
    {
        /// <summary>
        /// True for a dotted IPv4 address: four numbers from 0 to 255.
        /// </summary>
        public static bool ValidateIP(string In_IP)
        {
            string[] parts = (In_IP ?? "").Trim().Split('.');
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string part in parts)
            {
                if (part.Length == 0 || part.Length > 3 || !part.All(char.IsDigit) || !byte.TryParse(part, out byte value))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when the address answers one ping within a second.
        /// </summary>
        public static bool ByPing(string In_IP)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    return ping.Send(In_IP, 1000).Status == IPStatus.Success;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ByPing " + In_IP + " e.Message:" + e.Message);
                return false;
            }
        }

        /// <summary>
        /// The MAC that the dock at In_IP reports, as 12 upper-case hex digits; "" when no dock
        /// answers.
        /// </summary>
        public static string getRemoteMac(string In_IP)
        {
            string mac = CDockInfo.Get_ETHDock_SYSConfigs(In_IP, "MAC");
            if (mac.StartsWith("Exception"))
            {
                return "";
            }
            return mac.Replace(":", "").Replace("-", "").Trim().ToUpper();
        }
    }
}
