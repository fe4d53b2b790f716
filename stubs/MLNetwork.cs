// Stand-in for MLNetwork, the Wi-Fi adapter and Wi-Fi Direct library. The air is the docks folder
// (see MLDockCtrl.cs): a scan lists each dock whose file has an SSID, with its BSSID, RSSI,
// CHANNEL and PHY keys, and connecting, by access point or by Wi-Fi Direct, succeeds only to an
// SSID that a scan lists. The PC has one Wi-Fi adapter, index 0.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using MLDockCtrl;

namespace MLNetwork
{
    public class CMLNetworkInfo
    {
        public string ssid;
        public string Bssid;
        public double rssi;
        public string channel;
        public string phykind;
        public bool IsDock;
        public string Dock_IPv4;

        /// <summary>
        /// Wi-Fi channel number to its centre frequency in MHz.
        /// </summary>
        public static Dictionary<string, int> WiFiChannelSet = Enumerable.Range(1, 13).ToDictionary(ch => ch.ToString(), ch => 2407 + 5 * ch)
            .Concat(new[] { 36, 40, 44, 48, 52, 56, 60, 64, 149, 153, 157, 161, 165 }.ToDictionary(ch => ch.ToString(), ch => 5000 + 5 * ch))
            .ToDictionary(x => x.Key, x => x.Value);

        /// <summary>
        /// Orders the strongest signal first.
        /// </summary>
        public static int CompareDinosByRSSI(CMLNetworkInfo x, CMLNetworkInfo y)
        {
            return y.rssi.CompareTo(x.rssi);
        }

        internal static List<CMLNetworkInfo> ScanAir()
        {
            List<CMLNetworkInfo> result = new List<CMLNetworkInfo>();
            if (!Directory.Exists(CDockInfo.DocksFolder))
            {
                return result;
            }
            foreach (string file in Directory.GetFiles(CDockInfo.DocksFolder, "*.ini"))
            {
                string ip = Path.GetFileNameWithoutExtension(file);
                string ssid = CDockInfo.GetValue(ip, "SSID");
                if (ssid == "" || ssid.StartsWith("Exception"))
                {
                    continue;
                }
                double.TryParse(CDockInfo.GetValue(ip, "RSSI"), NumberStyles.Float, CultureInfo.InvariantCulture, out double rssi);
                result.Add(new CMLNetworkInfo
                {
                    ssid = ssid,
                    Bssid = CDockInfo.GetValue(ip, "BSSID"),
                    rssi = rssi,
                    channel = CDockInfo.GetValue(ip, "CHANNEL"),
                    phykind = CDockInfo.GetValue(ip, "PHY"),
                    Dock_IPv4 = ip
                });
            }
            return result;
        }
    }

    public class MLNetworkComparer : IEqualityComparer<CMLNetworkInfo>
    {
        public bool Equals(CMLNetworkInfo x, CMLNetworkInfo y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return x.ssid == y.ssid;
        }

        public int GetHashCode(CMLNetworkInfo e)
        {
            return (e == null || e.ssid == null) ? 0 : e.ssid.GetHashCode();
        }
    }

    public class CMLLinkInfo
    {
    }

    public class CMLWiFiLinkInfo : CMLLinkInfo
    {
    }

    /// <summary>
    /// The Wi-Fi adapter: its scan, its access point link and the Wi-Fi Direct link.
    /// </summary>
    public class CMLWiFiInfo
    {
        public bool isNicConnecting = false;
        public bool isConnected = false;
        private string mLinkedSSID;
        internal string mP2PLinkedSSID;

        public List<CMLNetworkInfo> mScanResult
        {
            get { return CMLNetworkInfo.ScanAir(); }
        }

        public List<string> GetAllIP()
        {
            return NetworkInterface.GetAllNetworkInterfaces().SelectMany(x => x.GetIPProperties().UnicastAddresses)
                .Where(x => x.Address.AddressFamily == AddressFamily.InterNetwork).Select(x => x.Address.ToString()).ToList();
        }

        public bool SetWiFiAdapter(int In_NICIdx)
        {
            return In_NICIdx == 0;
        }

        public bool GetTargetNetowrkBySSID(string In_SSID)
        {
            return mScanResult.Any(x => x.ssid == In_SSID);
        }

        public bool IsLinked(int In_NICIdx)
        {
            return In_NICIdx == 0 && mLinkedSSID != null && GetTargetNetowrkBySSID(mLinkedSSID);
        }

        public string LinkedWiFiSSID(int In_NICIdx)
        {
            return IsLinked(In_NICIdx) ? mLinkedSSID : "";
        }

        public CMLNetworkInfo GetLinkedNetwork(int In_NICIdx)
        {
            return IsLinked(In_NICIdx) ? mScanResult.First(x => x.ssid == mLinkedSSID) : null;
        }

        public CMLWiFiLinkInfo GetRFLinkStatus(int In_NICIdx, string In_SSID)
        {
            return LinkedWiFiSSID(In_NICIdx) == In_SSID ? new CMLWiFiLinkInfo() : null;
        }

        public CMLWiFiLinkInfo GetRFLinkStatusBySSID(string In_SSID)
        {
            return GetTargetNetowrkBySSID(In_SSID) ? new CMLWiFiLinkInfo() : null;
        }

        public bool IsP2PLinked()
        {
            return mP2PLinkedSSID != null && GetTargetNetowrkBySSID(mP2PLinkedSSID);
        }

        internal void Connect(string In_SSID)
        {
            isNicConnecting = true;
            isConnected = GetTargetNetowrkBySSID(In_SSID);
            mLinkedSSID = isConnected ? In_SSID : null;
            isNicConnecting = false;
        }

        internal void Disconnect()
        {
            mLinkedSSID = null;
            isConnected = false;
        }
    }

    public class CWFDConnector
    {
        public enum WiFiStatus
        {
            ScanInit,
            IsScanning,
            ScanDone,
            ScanTimeout,
            Connected,
            ConnectFail,
            ConnectTimeout,
            P2P_ReScan,
            P2P_Connected
        }

        public CMLWiFiInfo wifiInfo = new CMLWiFiInfo();
        public string TarSSID;
        public bool isStillScanning = false;
        public WiFiStatus p2pStatus = WiFiStatus.ScanInit;
        public List<CMLNetworkInfo> mWFDScanResult = new List<CMLNetworkInfo>();
        public bool IsP2PAccociateProcessing = false;
        public WiFiStatus P2PAccociateResultl = WiFiStatus.P2P_ReScan;

        public CWFDConnector(string In_PINCode, string In_SSID)
        {
            TarSSID = In_SSID;
        }

        public void WiFiConnectToDock(string In_SSID, string In_PINCode)
        {
            wifiInfo.Connect(In_SSID);
        }

        public void APDisconnect()
        {
            wifiInfo.Disconnect();
        }

        /// <summary>
        /// Scans for Wi-Fi Direct devices; the scan ends at once.
        /// </summary>
        public void StartWatcher(bool In_IsScan)
        {
            isStillScanning = true;
            p2pStatus = WiFiStatus.IsScanning;
            mWFDScanResult = CMLNetworkInfo.ScanAir();
            p2pStatus = WiFiStatus.ScanDone;
            isStillScanning = false;
        }

        public void P2PConnectToDevice(CMLNetworkInfo In_Device)
        {
            IsP2PAccociateProcessing = true;
            bool isFound = In_Device != null && wifiInfo.GetTargetNetowrkBySSID(In_Device.ssid);
            wifiInfo.mP2PLinkedSSID = isFound ? In_Device.ssid : null;
            P2PAccociateResultl = isFound ? WiFiStatus.P2P_Connected : WiFiStatus.ConnectFail;
            IsP2PAccociateProcessing = false;
        }

        public void P2PDisconnect()
        {
            wifiInfo.mP2PLinkedSSID = null;
            P2PAccociateResultl = WiFiStatus.P2P_ReScan;
        }

        public void P2PConnecterClean(CMLNetworkInfo In_Device)
        {
            P2PDisconnect();
        }
    }
}
