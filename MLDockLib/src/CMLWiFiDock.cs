/*
 * Adds Wi-Fi links to a dock, either joining its access point or forming a Wi-Fi Direct link,
 * through a CWFDConnector built for the dock SSID. The connect methods start an action on the
 * connector and then poll its flags in 10 ms steps until the action ends or the step budget runs
 * out. They record success in IsDeviceAPLinked or IsDeviceP2PLinked, which WiFiDisconnect clears
 * and IsDockLinkActive reads. Scan helpers pick dock networks by SSID prefix or BSSID prefix, fill
 * P2P signal strength from the AP scan, and choose the strongest entry. SetTargetDock keeps the
 * connector's target SSID in step with DockSSID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MLDockCtrl;
using MLNetwork; 

namespace MLDockLib
{
    public class CMLWiFiDock : CMLDock
    {
        public string DockSSID;
        public string PINCode = "00000000";
        public CWFDConnector wfdConnector;
        /// <summary>
        /// Set only by SetWiFiAdapter and read by GetRFLinkStatus, GetLinkedNetworkAP and
        /// IsLinkedToTargetDockAP; IsWiFiLinked takes its index as a parameter instead.
        /// </summary>
        public int mNicIdx;     //For remember usb adapter we use, only use when the network information is being used.
        public bool isUsingWiFiDirect;

        public bool EnableWiFiDirect;
        public bool IsSTALinked;
        public bool IsDeviceAPLinked;
        public bool IsDeviceP2PLinked;
        public CMLNetworkInfo P2PTargetDevice;
        /// <summary>
        /// Filled by GetLinkedNetworkAP or IsWiFiLinked; CheckLinkedAP_PhyType and GetLinkedAPCh
        /// read it and need one of those to have run.
        /// </summary>
        public CMLNetworkInfo LinkedAPNetwork;// windows link network
        /// <summary>
        /// Compared as a prefix of each scanned BSSID in FilterDock.
        /// </summary>
        public const string DockBSSIDFilter = "72:b3:d5";

        #region Initial
        public CMLWiFiDock(string In_DockIP, string In_DockSSID, bool In_EnableWiFiDirect, int In_SshTimeout, int In_Processtimeout)
            : base(In_DockIP, In_SshTimeout, In_Processtimeout) {
            DockSSID = In_DockSSID;
            EnableWiFiDirect = In_EnableWiFiDirect; // get by user setting

            // The connector is built with the PIN and SSID of this moment; later SSID changes
            // reach it only through SetTargetDock.
            wfdConnector = new CWFDConnector(PINCode, DockSSID);
        }

        /// <summary>
        /// The base server is stopped before the Wi-Fi link is dropped.
        /// </summary>
        public override void RemoveServer() {
            StopServer();
            WiFiDisconnect();
        }
        #endregion

        #region WiFi
        public List<string> GetAllIP_list() {
            return wfdConnector.wifiInfo.GetAllIP();
        }

        public CMLWiFiLinkInfo GetRFLinkStatus() {
            return wfdConnector.wifiInfo.GetRFLinkStatus(mNicIdx, DockSSID);
        }

        public CMLWiFiLinkInfo GetRFLinkStatusFromScanResult() {
            return wfdConnector.wifiInfo.GetRFLinkStatusBySSID(DockSSID);
        }

        public bool SetWiFiAdapter(int In_NICIdx) {
            mNicIdx = In_NICIdx;
            return wfdConnector.wifiInfo.SetWiFiAdapter(In_NICIdx);
        }

        public CMLNetworkInfo GetLinkedNetworkAP() {
            LinkedAPNetwork = wfdConnector.wifiInfo.GetLinkedNetwork(mNicIdx);

            return LinkedAPNetwork;
        }

        public bool IsWiFiLinked(int In_NICIdx) {
            if (wfdConnector.wifiInfo.IsLinked(In_NICIdx)) {
                LinkedAPNetwork = wfdConnector.wifiInfo.GetLinkedNetwork(In_NICIdx);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Shows a warning and returns false when the phy kind, read as an integer, is below 8.
        /// </summary>
        public bool CheckLinkedAP_PhyType() {
            Console.WriteLine("CheckLinkedAP_PhyType, AP speed: " + LinkedAPNetwork.phykind);
            if (Convert.ToInt32(LinkedAPNetwork.phykind) < 8) {
                MessageForm.Show("WiFi speed is low", "WiFi is working in 802.11n or lower.\nThe applicantion may have bad performance!", MessageForm.MsgType.Warning, false);
                return false;
            }
            return true;
        }

        public string GetLinkedAPCh() {
            return LinkedAPNetwork.channel;
        }

        /// <summary>
        /// Sets IsDeviceAPLinked on a match but never clears it; only WiFiDisconnect resets it.
        /// </summary>
        public bool IsLinkedToTargetDockAP() {
            if (!wfdConnector.wifiInfo.IsLinked(mNicIdx)) {
                return false;
            }

            if (wfdConnector.wifiInfo.LinkedWiFiSSID(mNicIdx) == DockSSID) {
                IsDeviceAPLinked = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Never sets the flag true: it only checks the connector while the flag is set and clears
        /// it when the connector reports no P2P link.
        /// </summary>
        public bool IsP2PLinked() {
            if (!IsDeviceP2PLinked) {
                return false;
            }

            if (!wfdConnector.wifiInfo.IsP2PLinked()) {
                IsDeviceP2PLinked = false;
            }
            return IsDeviceP2PLinked;
        }

        public bool IsDockLinkActive() {
            if ((IsDeviceAPLinked) || (IsDeviceP2PLinked)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// In_timeout counts 10 ms polls, and the loop runs In_timeout+1 times. For example, 100
        /// gives about 1 s; a timeout returns false and leaves IsDeviceAPLinked unchanged.
        /// </summary>
        public bool ConnectToTargetAP(int In_timeout) {
            wfdConnector.WiFiConnectToDock(DockSSID, PINCode);
            Thread.Sleep(1);

            while (In_timeout-- >= 0) {
                if (!wfdConnector.wifiInfo.isNicConnecting) {
                    IsDeviceAPLinked = wfdConnector.wifiInfo.isConnected;
                    return wfdConnector.wifiInfo.isConnected;
                }
                Thread.Sleep(10);
            }

            return false;
        }

        public bool IsFindTargetAviableNetwork() {
            return wfdConnector.wifiInfo.GetTargetNetowrkBySSID(DockSSID);
        }

        /// <summary>
        /// Matches on the first 4 characters of DockSSID, or 11 with Wi-Fi Direct on. Example:
        /// DockSSID "ABCD1234" with cmpLen 4 accepts any SSID starting "ABCD". Substring throws if
        /// DockSSID is shorter than cmpLen.
        /// </summary>
        public bool IsDockSSID(string In_SSID) {
            int cmpLen = 4;
            if (EnableWiFiDirect == true) {
                cmpLen = 11;
            }

            return In_SSID.StartsWith(DockSSID.Substring(0, cmpLen));
        }

        /// <summary>
        /// Keeps the matching network with the highest rssi; on a tie the earlier one stays. With
        /// no match, the empty object created first is returned.
        /// </summary>
        public CMLNetworkInfo SelectDockSSIDFromWiFiAvailableNetwork() {
            CMLNetworkInfo TargetDock = new CMLNetworkInfo();
            foreach (CMLNetworkInfo item in wfdConnector.wifiInfo.mScanResult) {
                if (IsDockSSID(item.ssid)) {
                    if (TargetDock.ssid == null) {
                        TargetDock = item;
                    }
                    else if (item.rssi > TargetDock.rssi) {
                        TargetDock = item;
                    }
                }
            }
            return TargetDock;
        }

        /// <summary>
        /// Starts the watcher only from ScanInit, then polls while scanning. The timeout check
        /// comes before each sleep, so In_timeout 3 allows four 10 ms sleeps before ScanTimeout.
        /// </summary>
        public CWFDConnector.WiFiStatus WiFiDirectScan(int In_timeout) {
            if (wfdConnector.isStillScanning) {
                Console.WriteLine("WiFiDirectScan busy");
                return CWFDConnector.WiFiStatus.IsScanning;
            }
            
            if (CWFDConnector.WiFiStatus.ScanInit == wfdConnector.p2pStatus) {
                Console.WriteLine("WiFiDirectScan: StartWatcher");
                wfdConnector.StartWatcher(true);
            }
            
            while (wfdConnector.isStillScanning) {
                if (In_timeout-- < 0)
                    break;
                Thread.Sleep(10);
            }

            if (wfdConnector.isStillScanning) {
                Console.WriteLine("WiFiDirectScan timeout");
                return CWFDConnector.WiFiStatus.ScanTimeout;
            }
            else {
                Console.WriteLine("WiFiDirectScan scan_done");
                return CWFDConnector.WiFiStatus.ScanDone;
            }
        }

        public bool IsFindTargetWiFiDirectDevice() {
            for (int i = 0; i < wfdConnector.mWFDScanResult.Count; ++i) {
                if (wfdConnector.mWFDScanResult[i].ssid == DockSSID) {
                    P2PTargetDevice = wfdConnector.mWFDScanResult[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Relies on IsDock, which EnumerateP2PDevice sets, so that method must run first or
        /// nothing is picked.
        /// </summary>
        public CMLNetworkInfo SelectDockSSIDFromWiFiP2PAvailableNetwork() {
            CMLNetworkInfo TargetDock = new CMLNetworkInfo();
            for (int i = 0; i < wfdConnector.mWFDScanResult.Count; ++i) {
                CMLNetworkInfo item = wfdConnector.mWFDScanResult[i];
                if (item.IsDock) {
                    if (TargetDock.ssid == null) {
                        TargetDock = item;
                    }
                    else if (item.rssi > TargetDock.rssi) {
                        TargetDock = item;
                    }
                }
            }
            return TargetDock;
        }


        /// <summary>
        /// Marks P2P results whose SSID matches as docks and copies their rssi from the AP scan
        /// list, since this rssi is what the selection compares.
        /// </summary>
        public void EnumerateP2PDevice() {
            for (int i = 0; i < wfdConnector.mWFDScanResult.Count; ++i) {
                CMLNetworkInfo item = wfdConnector.mWFDScanResult[i];
                if (IsDockSSID(item.ssid)) {
                    wfdConnector.mWFDScanResult[i].IsDock = true;
                    wfdConnector.mWFDScanResult[i].rssi = GetP2PDeviceRSSIBySSID(item.ssid);
                }
            }
        }

        /// <summary>
        /// -99.0 is returned when the SSID is not in the AP scan list, so such devices rank low in
        /// selection.
        /// </summary>
        public double GetP2PDeviceRSSIBySSID(string In_SSID) {
            foreach (CMLNetworkInfo iter in wfdConnector.wifiInfo.mScanResult) {
                if (iter.ssid == In_SSID) {
                    return iter.rssi;
                }
            }
            return -99.0;
        }

        /// <summary>
        /// A new P2P connection starts only when the last result is P2P_ReScan; otherwise this just
        /// waits on the association already under way. The timeout counts 10 ms polls, as in
        /// ConnectToTargetAP.
        /// </summary>
        public CWFDConnector.WiFiStatus ConnectToP2PTarget(int In_timeout) {
            if (CWFDConnector.WiFiStatus.P2P_ReScan == wfdConnector.P2PAccociateResultl) {
                wfdConnector.P2PConnectToDevice(P2PTargetDevice);
            }
            Thread.Sleep(1);

            while (In_timeout-- >= 0) {
                if (!wfdConnector.IsP2PAccociateProcessing) {
                    if (CWFDConnector.WiFiStatus.P2P_Connected == wfdConnector.P2PAccociateResultl) {
                        IsDeviceP2PLinked = true;
                        return CWFDConnector.WiFiStatus.Connected;
                    }
                    return CWFDConnector.WiFiStatus.ConnectFail;
                }
                Thread.Sleep(10);
            }

            return CWFDConnector.WiFiStatus.ConnectTimeout;
        }

        /// <summary>
        /// The channel string picks the frequency from WiFiChannelSet, and the call goes to DockIP;
        /// on failure an error dialog is shown and false returned.
        /// </summary>
        public bool SetDockChannel(string In_channel) {

            if (!MLDockCtrl.CDockInfo.SetDockFreq(DockIP, CMLNetworkInfo.WiFiChannelSet[In_channel])) {
                MessageForm.Show("Setting channel is failed!!", "Please check the connection and try again", MessageForm.MsgType.Error, false);
                return false;
            }
            else {
                return true;
            }
        }

        /// <summary>
        /// Each flag is cleared only after its link is dropped, so a dock linked both ways is
        /// disconnected on both.
        /// </summary>
        public void WiFiDisconnect() {
            if (IsDeviceAPLinked) {
                wfdConnector.APDisconnect();
                IsDeviceAPLinked = false;
            }
            if (IsDeviceP2PLinked) {
                wfdConnector.P2PDisconnect();
                IsDeviceP2PLinked = false;
            }
        }

        public List<CMLNetworkInfo> GetWiFiScanResult() {
            List<CMLNetworkInfo> ret = FilterDock(wfdConnector.wifiInfo.mScanResult);
            ret.Sort(CMLNetworkInfo.CompareDinosByRSSI);
            return ret;
        }

        /// <summary>
        /// Keeps entries whose SSID starts with "DIRECT-" and whose BSSID starts with
        /// DockBSSIDFilter. IsDock is set on the input objects themselves, not on copies.
        /// </summary>
        public List<CMLNetworkInfo> FilterDock(List<CMLNetworkInfo> In_NetworkList) {
            List<CMLNetworkInfo> RetMLList = new List<CMLNetworkInfo>();

            foreach (CMLNetworkInfo item in In_NetworkList) {
                if ((item.ssid.StartsWith("DIRECT-")) && (item.Bssid.StartsWith(DockBSSIDFilter))) {
                    item.IsDock = true;
                    RetMLList.Add(item);
                }
            }
            return RetMLList;
        }

        /// <summary>
        /// Returns entries of the second list absent from the first under MLNetworkComparer; Except
        /// also drops repeats within the second list.
        /// </summary>
        public List<CMLNetworkInfo> CompareNetworkList(List<CMLNetworkInfo> In_NetworkList_1, List<CMLNetworkInfo> In_NetworkList_2) {
            var new_network = In_NetworkList_2.Except(In_NetworkList_1, new MLNetworkComparer()).ToList();
            List<CMLNetworkInfo> RetMLList = new List<CMLNetworkInfo>();

            foreach (CMLNetworkInfo item in new_network) {
                Console.WriteLine("add new dock: " + item.ssid);
                RetMLList.Add(item);
            }
            return RetMLList;
        }

        /// <summary>
        /// The base is updated first, then DockSSID and the connector target, so later scans and
        /// connects use the new SSID.
        /// </summary>
        public override void SetTargetDock(CMLNetworkInfo In_Dock) {
            base.SetTargetDock(In_Dock);
            DockSSID = In_Dock.ssid;
            wfdConnector.TarSSID = DockSSID;
        }

        public void p2pConnectErrorHandle() {
            wfdConnector.P2PConnecterClean(P2PTargetDevice);
        }

        /// <summary>
        /// Putting the status back to ScanInit lets the next WiFiDirectScan start the watcher
        /// again.
        /// </summary>
        public void ResetP2PScan() {
            wfdConnector.p2pStatus = CWFDConnector.WiFiStatus.ScanInit;
        }

        #endregion


    }
}
