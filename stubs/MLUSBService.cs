// Stand-in for MLUSBService, the USB-over-network service that connects a dock's USB devices to
// this PC. The service outlives the dashboard: the servers registered with it, and which of them
// are connected, are kept in usbservice.ini in the docks folder (see MLDockCtrl.cs), whose
// [Service] section also says whether the service runs (Running) and its virtual USB hub driver is
// installed (VirtualHub). A dock's devices are the DEVICES key of its file (vid:pid list); when a
// dock with 090c:768 connects or leaves, its hub arrives or leaves through the WMI stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Management;
using MLDockCtrl;
using MLMSIIni;

namespace MLUSBService
{
    public class CUSBServerInfo
    {
        /// <summary>
        /// The first 15 values index CMLUIUX.arry_status; the label each gets is in its comment.
        /// </summary>
        public enum USBServiceStatus
        {
            ping,               // ""
            WaitingForConnect,  // Ready
            Docking,            // Online
            OnlineAndBusy,      // Busy
            OnlineAndReady,     // Online
            ServiceReady,       // Ready
            IllegalPIDVID,      // Error
            NotExist,           // Offline
            DeviceBusy,         // Error
            Loading,            // Loading
            ExistUsing,         // Ready
            NoAdminAuthority,   // Offline
            OnlineButNoDevice,  // Online
            OfflineAndRemove,   // Offline
            UpdateReady,        // Ready
            ServiceBusy,
            AllPortsAreInUsing,
            DeviceUnavailable,
            HaveBeenAdded,
            NeverAdded
        }

        public string ServerIP;
        public string ServerID;
        public USBServiceStatus mStatus;
        public List<CUSBServerDeviceInfo> mdeviceList = new List<CUSBServerDeviceInfo>();
    }

    public class CUSBServerDeviceInfo
    {
        public string DeviceVID;
        public string DevicePID;
    }

    public class MLUSBServiceServerCmparer : IEqualityComparer<CUSBServerInfo>
    {
        public bool Equals(CUSBServerInfo x, CUSBServerInfo y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;
            return x.ServerIP == y.ServerIP;
        }

        public int GetHashCode(CUSBServerInfo e)
        {
            return (e == null || e.ServerIP == null) ? 0 : e.ServerIP.GetHashCode();
        }
    }

    public class CUSBService
    {
        public static string exefileName = Path.GetFileName(typeof(CUSBService).Assembly.Location);
        public static string APPPath = Path.GetDirectoryName(typeof(CUSBService).Assembly.Location) + Path.DirectorySeparatorChar;

        public string ServerIP;
        public string DockSNum;
        public int mUACBuffer;

        private const string Section_Servers = "Servers";
        private const string SM768 = "090c:768";
        private static readonly object mStateLock = new object();

        internal static string StateFile
        {
            get { return Path.Combine(CDockInfo.DocksFolder, "usbservice.ini"); }
        }

        public CUSBService(string In_IP, int In_Timeout)
        {
            ServerIP = In_IP;
        }

        public static bool checkServiceProcess()
        {
            return CIfINI.GetIniBool("Service", "Running", StateFile);
        }

        public bool AddServer()
        {
            SetIn("Registered", ServerIP, true);
            return true;
        }

        public string GetServerID()
        {
            return GetInfo(ServerIP).ServerID;
        }

        public CUSBServerInfo GetServerStatus()
        {
            CUSBServerInfo info = GetInfo(ServerIP);
            if (!CDockInfo.IsAnswering(ServerIP) || !IsIn("Registered", ServerIP))
                info.mStatus = CUSBServerInfo.USBServiceStatus.NotExist;
            else if (IsIn("Connected", ServerIP))
                info.mStatus = CUSBServerInfo.USBServiceStatus.Docking;
            else
                info.mStatus = CUSBServerInfo.USBServiceStatus.ServiceReady;
            return info;
        }

        public CUSBServerInfo.USBServiceStatus ConnectServer(bool In_IsAutoConnect)
        {
            if (!CDockInfo.IsAnswering(ServerIP))
            {
                return CUSBServerInfo.USBServiceStatus.NotExist;
            }
            SetIn("Registered", ServerIP, true);
            if (!IsIn("Connected", ServerIP))
            {
                SetIn("Connected", ServerIP, true);
                RaiseHubEvent(SM768, true);
            }
            return CUSBServerInfo.USBServiceStatus.Docking;
        }

        public void DeleteServer()
        {
            if (IsIn("Connected", ServerIP) && !IsIn("DeviceOff", ServerIP + "/" + SM768))
            {
                RaiseHubEvent(SM768, false);
            }
            SetIn("Connected", ServerIP, false);
            SetIn("Registered", ServerIP, false);
            foreach (string device in GetList("DeviceOff").Where(x => x.StartsWith(ServerIP + "/")))
            {
                SetIn("DeviceOff", device, false);
            }
        }

        /// <summary>
        /// Pings the dock In_Count times, In_Timeout seconds each, and logs the round trips.
        /// </summary>
        public void CheckPingtime(int In_Timeout, int In_Count)
        {
            using (Ping ping = new Ping())
            {
                for (int i = 0; i < In_Count; i++)
                {
                    try
                    {
                        PingReply reply = ping.Send(ServerIP, In_Timeout * 1000);
                        Console.WriteLine("[Stub] CheckPingtime " + ServerIP + ": " + reply.Status + " " + reply.RoundtripTime + " ms");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("[Stub] CheckPingtime " + ServerIP + " e.Message:" + e.Message);
                    }
                }
            }
        }

        public bool DisconnectDevice(string In_VID, string In_PID)
        {
            string device = In_VID + ":" + In_PID;
            if (!IsIn("Connected", ServerIP) || !HasDevice(GetInfo(ServerIP), device) || IsIn("DeviceOff", ServerIP + "/" + device))
            {
                return false;
            }
            SetIn("DeviceOff", ServerIP + "/" + device, true);
            RaiseHubEvent(device, false);
            return true;
        }

        public bool ConnectDevice(string In_VID, string In_PID)
        {
            string device = In_VID + ":" + In_PID;
            if (!IsIn("Connected", ServerIP) || !IsIn("DeviceOff", ServerIP + "/" + device))
            {
                return false;
            }
            SetIn("DeviceOff", ServerIP + "/" + device, false);
            RaiseHubEvent(device, true);
            return true;
        }

        /// <summary>
        /// Each registered server whose dock answers; null when the service does not run.
        /// </summary>
        public static List<CUSBServerInfo> EnumerateServer(ref CUSBServerInfo.USBServiceStatus In_Status)
        {
            if (!checkServiceProcess())
            {
                return null;
            }
            List<CUSBServerInfo> servers = new List<CUSBServerInfo>();
            List<string> devicesOff = GetList("DeviceOff");
            foreach (string ip in GetList("Registered").Where(CDockInfo.IsAnswering))
            {
                CUSBServerInfo info = GetInfo(ip);
                if (!IsIn("Connected", ip))
                    info.mStatus = CUSBServerInfo.USBServiceStatus.WaitingForConnect;
                else if (devicesOff.Any(x => x.StartsWith(ip + "/")))
                    info.mStatus = CUSBServerInfo.USBServiceStatus.OnlineButNoDevice;
                else
                    info.mStatus = CUSBServerInfo.USBServiceStatus.OnlineAndReady;
                servers.Add(info);
            }
            return servers;
        }

        public static void DeleteServerByID(string In_ID)
        {
            foreach (string ip in GetList("Registered").Where(x => GetInfo(x).ServerID == In_ID))
            {
                new CUSBService(ip, 0).DeleteServer();
            }
        }

        private static CUSBServerInfo GetInfo(string In_IP)
        {
            CUSBServerInfo info = new CUSBServerInfo { ServerIP = In_IP, ServerID = "" };
            if (CDockInfo.IsAnswering(In_IP))
            {
                info.ServerID = CDockInfo.GetDockSN(In_IP);
                foreach (string device in CDockInfo.GetValue(In_IP, "DEVICES").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] vidpid = device.Trim().Split(':');
                    info.mdeviceList.Add(new CUSBServerDeviceInfo { DeviceVID = vidpid[0], DevicePID = vidpid.Length > 1 ? vidpid[1] : "" });
                }
            }
            return info;
        }

        /// <summary>
        /// The hub of an SM768 device (090c:768) on this server arrives or leaves.
        /// </summary>
        private void RaiseHubEvent(string In_Device, bool In_IsArrive)
        {
            CUSBServerInfo info = GetInfo(ServerIP);
            if (In_Device != SM768 || !HasDevice(info, SM768))
            {
                return;
            }
            string id = "USB\\VID_090C&PID_768\\" + info.ServerID;
            ManagementEventWatcher.RaiseEvent(In_IsArrive ? "__InstanceCreationEvent" : "__InstanceDeletionEvent",
                new ManagementBaseObject("Win32_USBHub", new Dictionary<string, object> { { "DeviceID", id }, { "PNPDeviceID", id } }));
        }

        private static bool HasDevice(CUSBServerInfo In_Info, string In_Device)
        {
            return In_Info.mdeviceList.Any(x => x.DeviceVID + ":" + x.DevicePID == In_Device);
        }

        private static List<string> GetList(string In_Key)
        {
            return CIfINI.GetIniStr(Section_Servers, In_Key, "", StateFile).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        private static bool IsIn(string In_Key, string In_Item)
        {
            return GetList(In_Key).Contains(In_Item);
        }

        private static void SetIn(string In_Key, string In_Item, bool In_IsIn)
        {
            lock (mStateLock)
            {
                List<string> list = GetList(In_Key);
                list.Remove(In_Item);
                if (In_IsIn)
                {
                    list.Add(In_Item);
                }
                CIfINI.SetIniStr(Section_Servers, In_Key, string.Join(",", list), StateFile);
            }
        }
    }
}
