/*
 * Represents one network dock reached by IP. It reads the dock's ID and MAC, owns a USB service
 * client for that address, and tracks the server status and the docking flag on the command
 * interface. Constructors differ in timeouts and in whether they start a one-time background ping
 * check, which sets the status to ping and then to WaitingForConnect. StartServer, StopServer,
 * AddServer and RemoveServer drive the USB service and keep isDocking in step, with Docking,
 * HaveBeenAdded and NeverAdded all counting as docked. Static helpers enumerate servers, and the
 * list helpers find docks present in the second list but not the first.
 */
using System;
using System.Collections.Generic;
using MLNetwork;
using MLMSIIni;

using System.Threading;
using System.Linq;

using Status = MLUSBService.CUSBServerInfo.USBServiceStatus;
using MLMsg;
using MLUSBService;
using MLDockCtrl;

namespace MLDockLib
{
    public class CMLDock : IDisposable
    {
        #region Properties
        /// <summary>
        /// Default address, used only by the parameterless constructor; the other constructors
        /// overwrite it before GetId and GetMAC read it.
        /// </summary>
        public string DockIP = "169.254.70.254";
        public string Name;
        public string MAC;

        /// <summary>
        /// Shared by all docks; InitialUSBService reloads both from the ini, and the CUSBServerInfo
        /// constructor reads mPTimeout before that reload.
        /// </summary>
        public static int mSsTimeout = 2;
        public static int mPTimeout = 5000;

        public CUSBService mUSBservice;
        private Thread CheckPingTime_Thread;
        public CUSBServerInfo mUSBServer = new CUSBServerInfo();

        public CUICtrlIF mCtrlInterface = new CUICtrlIF();

        /// <summary>
        /// Cleared after a successful reconnect in RecoverSMI; nothing in this class sets it true.
        /// </summary>
        public bool IsSMIRemoved = false;
        /// <summary> Set by RemoveServer and cleared by AddServer, so a Stop does not add back a removed server </summary>
        private bool IsServerRemoved = false;
        /// <summary>
        /// RecoverSMI sets it when it starts and clears it when it ends.
        /// </summary>
        public bool IsRecoverSMIProcessing = false;
        private Thread Recover_Thread;

        public CMLPNPDevice mSM768 = null;

        /// <summary>
        /// Overwritten from the ini by the ping check before it is used.
        /// </summary>
        public int timeout = 5;
        public int pingtime = 1;

        /// <summary> Eneble/Disable USB Service auto connect </summary>
        private bool IsUsbSrvAutoConnect = true;

        public CMLMServiceClient mMLMSSrvClient = new CMLMServiceClient();

        private bool isDisposed = false;
        #endregion

        #region Constructor
        public CMLDock()
        {
            Name = GetId();
            MAC = GetMAC();
            mUSBservice = new CUSBService(DockIP, SetupIni.GetPTimeout());
            mUSBservice.mUACBuffer = SetupIni.GetUACBuffer();
            // Runs after mUSBservice exists, because the ping thread it may start calls
            // mUSBservice.CheckPingtime.
            InitialUSBService();
            // Sets the static SSH timeout in CDockCtrl, so the last dock built decides it for all
            // of them.
            CDockCtrl.msSshTimeout = SetupIni.GetSsTimeout();
        }

        public CMLDock(string In_DockIP)
        {
            DockIP = In_DockIP;
            Name = GetId();
            MAC = GetMAC();
            mUSBservice = new CUSBService(In_DockIP, SetupIni.GetPTimeout());
            mUSBservice.mUACBuffer = SetupIni.GetUACBuffer();
            CDockCtrl.msSshTimeout = SetupIni.GetSsTimeout();
            mUSBServer = new CUSBServerInfo();
            // This constructor skips InitialUSBService, so no ping check runs and mSsTimeout and
            // mPTimeout are not reloaded.
            mUSBServer.mStatus = Status.NoAdminAuthority;
        }

        public CMLDock(string In_DockIP, int In_SshTimeout, int In_Processtimeout)
        {
            DockIP = In_DockIP;
            Name = GetId();
            MAC = GetMAC();
            mUSBservice = new CUSBService(DockIP, In_Processtimeout);
            mUSBservice.mUACBuffer = SetupIni.GetUACBuffer();
            InitialUSBService();
            CDockCtrl.msSshTimeout = In_SshTimeout;
        }

        public CMLDock(CUSBServerInfo In_USBServer, bool IsCheckPin)
        {
            DockIP = In_USBServer.ServerIP;
            Name = GetId();
            MAC = GetMAC();
            // Uses the static mPTimeout as it stands now, before InitialUSBService below may
            // reload it.
            mUSBservice = new CUSBService(DockIP, mPTimeout);
            mUSBservice.mUACBuffer = SetupIni.GetUACBuffer();
            mUSBservice.DockSNum = In_USBServer.ServerID;
            if (IsCheckPin)
            {
                InitialUSBService();
            }
            // Taken after InitialUSBService, which resets the status, so the server's own status
            // stays.
            mUSBServer = In_USBServer;

            // Reads the status of the server that was passed in, so a server that is already
            // docked marks this dock docked without a connect call.
            if (Status.Docking == mUSBServer.mStatus ||
                Status.HaveBeenAdded == mUSBServer.mStatus ||
                Status.NeverAdded == mUSBServer.mStatus)
            {
                mCtrlInterface.isDocking = true;
            }
            CDockCtrl.msSshTimeout = mSsTimeout;
        }

        ~CMLDock()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool isDisposing)
        {
            if (isDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                DeleteCMLDock();
            }
            isDisposed = true;
        }
        #endregion

        #region Private Method
        private string GetId()
        {
            // Asks the dock for its IDNAME config; a result starting with "Exception" gives an
            // empty name.
            string result = CDockInfo.Get_ETHDock_SYSConfigs(DockIP, "IDNAME");
            if (result.StartsWith("Exception"))
            {
                return "";
            }
            return result;
        }

        private string GetMAC()
        {
            string result = CDockInfo.Get_ETHDock_SYSConfigs(DockIP, "MAC");
            if (result.StartsWith("Exception"))
            {
                return "";
            }
            return result;
        }

        private void DeleteCMLDock()
        {
            Console.WriteLine("------------------CMLDock " + DockIP + " destructer------------------");
            // Only the recovery thread is stopped; the ping thread is a background thread and is
            // not touched.
            if (Recover_Thread != null && Recover_Thread.IsAlive)
            {
                try
                {
                    Recover_Thread.Abort();
                }
                catch (Exception e)
                {
                    Console.WriteLine("~CMLDock() e.Message:" + e.Message);
                }
            }
            // Clears the server info, so members that read mUSBServer must not run on a disposed
            // dock.
            mUSBServer = null;
        }

        private void InitialUSBService()
        {
           // The ping check runs once per setup: after a check has finished, later docks go
           // straight to WaitingForConnect.
           if (SetupIni.BoolCheckOnce() == false)
            {
                CheckPingTime_Thread = new Thread(new ThreadStart(CheckpingFunc));
                CheckPingTime_Thread.IsBackground = true;
                CheckPingTime_Thread.Start();
            }
            else
            {
                Console.WriteLine("No trigger for checking ping time");
                // With no ping thread, the status is set here directly.
                mUSBServer.mStatus = Status.WaitingForConnect;
            }

            mSsTimeout = SetupIni.GetSsTimeout();
            mPTimeout = SetupIni.GetPTimeout();
        }
        private void CheckpingFunc()
        {
            // AddServer refuses while this status is set, so adds wait until the check ends.
            mUSBServer.mStatus = Status.ping;
              
         
             timeout = SetupIni.GetTimeout();
            pingtime = SetupIni.GetPingCount();
            Console.WriteLine("Setting Timeout : " + timeout + ", Pingtime : " + pingtime);

            mUSBservice.CheckPingtime(timeout, pingtime);
            // Recorded before the status changes, so docks built from now on skip the check.
            SetupIni.BoolCheckOnce(true);

            mUSBServer.mStatus = Status.WaitingForConnect;
        }

        public bool StartServer()
        {
            // Fetches the server ID once if it is missing and keeps it for later calls.
            if (String.IsNullOrWhiteSpace(mUSBservice.DockSNum))
            {
                mUSBservice.DockSNum = mUSBservice.GetServerID();
            }
            // The status comes straight from ConnectServer; isDocking is only set true here and
            // never cleared, so a failed connect returns the earlier value.
            mUSBServer.mStatus = mUSBservice.ConnectServer(IsUsbSrvAutoConnect);
            Console.WriteLine("StartServer()" + DockIP + "ConnectServer IsUsbSrvAutoConnect: " + IsUsbSrvAutoConnect.ToString() + ", result: " + mUSBServer.mStatus.ToString());
            if (Status.Docking == mUSBServer.mStatus ||
                Status.HaveBeenAdded == mUSBServer.mStatus ||
                Status.NeverAdded == mUSBServer.mStatus)
            {
                mCtrlInterface.isDocking = true;
            }
            return mCtrlInterface.isDocking;
        }

        public bool AddServer()
        {
            if (Status.ping == mUSBServer.mStatus)
            {
                Console.WriteLine("Wait for checking ping time finished");
                return false;
            }

            // Clearing this lets a later StopServer add the server back again.
            IsServerRemoved = false;
            return mUSBservice.AddServer();
        }

        public void StopServer()
        {
            Console.WriteLine(DockIP + " StopServer() ");       // for debug
            // Returns at once when not docked, so it neither deletes nor re-adds.
            if (mCtrlInterface.isDocking == false)
            {
                Console.WriteLine("StopServer_!isDocking_return");
                return;
            }

            mCtrlInterface.isDocking = false;   // to clear the yellow triangle

            mUSBServer.mStatus = Status.NotExist;   // it's necessary, USBService will check status
            Console.WriteLine("StopServer_isDocking = false");       // for debug
            mUSBservice.DeleteServer();

            mSM768 = null;

            // Blocks the calling thread for 12 seconds between the delete and the re-add. A dock
            // removed during the wait stays removed.
            Thread.Sleep(12000);

            if (!IsServerRemoved) mUSBservice.AddServer();
        }

        public virtual void RemoveServer()
        {
            Console.WriteLine(DockIP + " RemoveServer() ");       // for debug
            // Unlike StopServer, it ignores isDocking, leaves mUSBServer.mStatus alone and never
            // re-adds.
            mCtrlInterface.isDocking = false;
            IsServerRemoved = true;
            // Errors from the delete are logged and swallowed; isDocking and the removed flag are
            // already set by then.
            try
            {
                mUSBservice.DeleteServer();
                mSM768 = null;
            }
            catch (Exception e)
            {
                Console.WriteLine("virtual RemoveServer() e.Message: " + e.Message);       // for debug
            }
        }

        /// <summary>
        /// The fresh status is returned without being stored in mUSBServer, and isDocking can only
        /// become true here.
        /// </summary>
        public MLUSBService.CUSBServerInfo.USBServiceStatus GetUSBServiceSerStatus(bool In_IsChkSrvOnly)
        {
            MLUSBService.CUSBServerInfo statusTmp = mUSBservice.GetServerStatus();

            if (Status.Docking == statusTmp.mStatus ||
                Status.HaveBeenAdded == statusTmp.mStatus ||
                Status.NeverAdded == statusTmp.mStatus)
            {
                mCtrlInterface.isDocking = true;
                Console.WriteLine("GetUSBServiceSerStatus isDocking = true");       // for debug
            }
            Console.WriteLine(mUSBServer.ServerIP + " - statusTmp.mStatus: " + statusTmp.mStatus);       // for debug

            return statusTmp.mStatus;
        }

        public Boolean RebootDock()
        {
            // Flags a reboot on the command interface before sending it, and returns true whatever
            // the result.
            mCtrlInterface.IsReboot = true;

            CDockCtrl.RebootDock(DockIP);

            return true;
        }

        public CMLLinkInfo GetLinkStatus()
        {
            return null;
        }

        /// <summary>
        /// Runs RecoverSMI on a background thread with the interval in seconds, and keeps the
        /// thread so disposal can abort it.
        /// </summary>
        public void StartThread_RecoverSMI(int In_interval)
        {
            IsRecoverSMIProcessing = true;
            Recover_Thread = new System.Threading.Thread(() => RecoverSMI(In_interval));
            Recover_Thread.IsBackground = true;
            Recover_Thread.Start(); 
        }

        /// <summary>
        /// Recover SM768 by disconnect/reconnect
        /// </summary>
        public void RecoverSMI(int In_interval)
        {
            IsRecoverSMIProcessing = true;
            if (mCtrlInterface.isDocking == true)
            {
                // Disconnects, waits In_interval seconds, then reconnects; isDocking is checked
                // again after the wait, so a stop during it skips the reconnect. Example: 3 gives
                // a 3000 ms sleep.
                if (mUSBservice.DisconnectDevice("090c","768"))
                {
                    Thread.Sleep(In_interval*1000);
                    if (mCtrlInterface.isDocking == true)
                    {
                        if (mUSBservice.ConnectDevice("090c","768"))
                        {
                            // IsSMIRemoved is cleared only when both the disconnect and the
                            // reconnect succeed.
                            IsSMIRemoved = false;
                            IsRecoverSMIProcessing = false;
                        }
                    }
                }
            }
            IsRecoverSMIProcessing = false;
        }

        public virtual void SetTargetDock(CMLNetworkInfo In_Dock)
        {
            // Changes only the address used by the USB service; Name and MAC keep the values read
            // for the old IP.
            DockIP = In_Dock.Dock_IPv4;
            mUSBservice.ServerIP = DockIP;   
        }

        /// <summary>
        /// Singleton reveals all client and servers registered ,
        /// then returns mServerStruct.mStatus only
        /// </summary>
        /// <returns></returns>
        public static List<MLUSBService.CUSBServerInfo> GetDockListStatus()
        {
            Status statusTmp = Status.WaitingForConnect;   // not used
            return MLUSBService.CUSBService.EnumerateServer(ref statusTmp);
        }
        /// <summary>
        /// One list reused by every call, so a list returned earlier is cleared and refilled by the
        /// next call.
        /// </summary>
        List<MLUSBService.CUSBServerInfo> diff_dockList = new List<MLUSBService.CUSBServerInfo>();
        public List<MLUSBService.CUSBServerInfo> CompareCUSBServerInfoList(List<MLUSBService.CUSBServerInfo> In_NetworkList_1,
           List<MLUSBService.CUSBServerInfo> In_NetworkList_2)
        {
            diff_dockList.Clear();
            // Returns servers in the second list that are absent from the first, as judged by
            // MLUSBServiceServerCmparer; servers found only in the first list are dropped.
            // Example: first {A,B}, second {B,C} gives {C}.
            IEnumerable<MLUSBService.CUSBServerInfo> diffDocks = In_NetworkList_2.Except(In_NetworkList_1, new MLUSBService.MLUSBServiceServerCmparer());
            foreach (MLUSBService.CUSBServerInfo d in diffDocks)
            {
                Console.WriteLine("CompareCUSBServerInfoList _add new dock: " + d.ServerIP);
                diff_dockList.Add(d);
            }

            return diff_dockList;
            // no need for process the delta part
        }

        public List<CMLDock> CompareDockList(List<CMLDock> In_DocList_1, List<CMLDock> In_DockList_2)
        {
            List<CMLDock> addedlist = new List<CMLDock>();
            // The same diff by DockIP, into a new list on each call; Except also drops repeats, so
            // two docks with one IP in the second list yield one.
            IEnumerable<CMLDock> diffDocks = In_DockList_2.Except(In_DocList_1, new MLDockCmparerByIP());
            foreach (var d in diffDocks)
            {
                Console.WriteLine("add new dock: " + d.DockIP);
                addedlist.Add(d);
            }

            return addedlist;
        }

        public static void RemoveServerByID(string in_ID)
        {
            MLUSBService.CUSBService.DeleteServerByID(in_ID);
        }
        #endregion



        /// <summary>
        /// Custom comparer for the MLDock class comparing by dockip
        /// </summary>
        public class MLDockCmparerByIP : IEqualityComparer<CMLDock>
        {
            public bool Equals(CMLDock x, CMLDock y)
            {

                //Check whether the compared objects reference the same data.
                if (ReferenceEquals(x, y)) return true;

                //Check whether any of the compared objects is null.
                if (x == null || y == null)
                    return false;

                //Check whether the dock IPs are equal.
                return x.DockIP == y.DockIP;
            }

            // If Equals() returns true for a pair of objects 
            // then GetHashCode() must return the same value for these objects.

            public int GetHashCode(CMLDock e)
            {
                //Check whether the object is null
                if (Object.ReferenceEquals(e, null)) return 0;

                //Get hash code for the DockIP field if it is not null.
                int hashDockIP = e.DockIP == null ? 0 : e.DockIP.GetHashCode();

                // The hash comes from DockIP alone, matching Equals, so docks with the same IP
                // land in one bucket.
                return hashDockIP;
            }
        }
    }
}
