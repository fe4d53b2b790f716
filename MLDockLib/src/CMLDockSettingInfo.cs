/*
 * Holds a dock's Wi-Fi SSID and password as plain fields.
 */
using System.Net.NetworkInformation;

namespace MLDockLib
{
    public class CMLDockSettingInfo {
        public string SSID;
        public string PASSWD;

        public CMLDockSettingInfo(  ) {
        }
    }
}
