/*
 * Tracks the docks found by subnet scans, watches USB hubs through WMI, and queues UI commands. A
 * CMLUIStateMachine created in start() shares DockList and owns the subnet scan results. A
 * 10-second timer asks that state machine for a new scan whenever it is idle. UpdateDockList()
 * then merges the results into DockList and fills the add and status-change lists for the UI. USB
 * removal of a matching device queues a single forced recover command. A background thread started
 * in the constructor drains the local UITaskQueue every 10 ms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.Sockets;
using System.Timers;
using MLNetwork; 

namespace MLDockLib
{
    public class CMLDockManagement
    {
        /// <summary>
        /// Null until start() runs, so methods that read it (UpdateDockList, ScanByPing, the USB
        /// and timer handlers) need start() first.
        /// </summary>
        public CMLUIStateMachine mUIstatemachine;
        /// <summary>
        /// Shared by reference with mUIstatemachine in start(), so both sides see the same handler
        /// objects.
        /// </summary>
        private List<CDockHandler> DockList = new List<CDockHandler>();
        /// <summary>
        /// Rebuilt by UpdateDockList on each merge and cleared by UIupdateInterval_Start.
        /// </summary>
        public List<CDockHandler> ListDock2Remove = new List<CDockHandler>();
        public List<CDockHandler> ListDock2Add = new List<CDockHandler>();
        /// <summary>
        /// Holds docks whose status differs from the previous scan, and docks that left the subnet,
        /// which are flagged OfflineAndRemove rather than removed.
        /// </summary>
        public List<CDockHandler> ListDock2StatusChanged = new List<CDockHandler>();
        CMLThread Thread_UIMsgHandler = new CMLThread();
        /// <summary>
        /// Guards UITaskQueue between PutTask and GetTask; both wait at most 100 ms and give up
        /// rather than block.
        /// </summary>
        private System.Threading.Mutex UITaskQueue_mutex = new System.Threading.Mutex();
        public Queue<CUICmdMessage> UITaskQueue = new Queue<CUICmdMessage>();

        public static int iUIupdateInterval = 10000;
        /// <summary>
        /// The interval is read from iUIupdateInterval once, at construction; changing the static
        /// afterwards does not change this timer.
        /// </summary>
        public Timer UIupdateInterval = new Timer(iUIupdateInterval);

        ManagementEventWatcher USBDeviceWatcher_Remove;
        ManagementEventWatcher USBDeviceWatcher_Arrive;
        WqlEventQuery USBEventQuery_Remove;
        WqlEventQuery USBEventQuery_Arrive;

        public MLDeviceManagement.CMLDeviceManagement mDeviceManage = new MLDeviceManagement.CMLDeviceManagement();

        /// <summary>
        /// Set by FormClose and the finalizer so the timer and network callbacks return at once
        /// during teardown.
        /// </summary>
        public bool isClosing = false;

        #region Initial
        /// <summary>
        /// Stale USB server entries are cleared first, which can block for 13 s. The message thread
        /// is then started, though tasks only arrive after start().
        /// </summary>
        public CMLDockManagement() {
            CleanUpUSBServer();
            Thread_UIMsgHandler.CMLThreadStart(() => UIMsgHandler());
        }

        private void GetIniSetting() {
        }
        #endregion Initial


        #region EventHandle


        private void SetNetworkNotification() {
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged += new System.Net.NetworkInformation.NetworkAddressChangedEventHandler(AddressChangedCallback);
        }

        private void AddressChangedCallback(object sender, EventArgs e) {
            if (isClosing)
                return;
        }

        /// <summary>
        /// Two WMI watchers poll every 2 seconds (WITHIN 2) for Win32_USBHub instances being
        /// deleted or created, and each routes to its own handler.
        /// </summary>
        private void InitialUSBEventHandle() {

            USBDeviceWatcher_Remove = new ManagementEventWatcher();
            USBEventQuery_Remove = new WqlEventQuery(String.Format("SELECT * FROM {0} WITHIN 2 "
                + "WHERE TargetInstance ISA 'Win32_USBHub'", "__InstanceDeletionEvent"));
            USBDeviceWatcher_Remove.EventArrived += new EventArrivedEventHandler(watcher_DeviceEvent_Remove);
            USBDeviceWatcher_Remove.Query = USBEventQuery_Remove;
            USBDeviceWatcher_Remove.Start();

            USBDeviceWatcher_Arrive = new ManagementEventWatcher();
            USBEventQuery_Arrive = new WqlEventQuery(String.Format("SELECT * FROM {0} WITHIN 2 "
                + "WHERE TargetInstance ISA 'Win32_USBHub'", "__InstanceCreationEvent"));
            USBDeviceWatcher_Arrive.EventArrived += new EventArrivedEventHandler(watcher_DeviceEvent_Arrive);
            USBDeviceWatcher_Arrive.Query = USBEventQuery_Arrive;

            USBDeviceWatcher_Arrive.Start();
        }

        /// <summary>
        /// On removal of a hub whose DeviceID contains the shown ID, finds the docked handler whose
        /// SM768 PNPDeviceID matches and marks it unavailable and removed.
        /// </summary>
        private void watcher_DeviceEvent_Remove(object sender, EventArrivedEventArgs e) {
            Console.WriteLine("watcher_DeviceEvent_Remove");
            PropertyDataCollection events = e.NewEvent.Properties;
            string ePath = e.NewEvent.ClassPath.ToString();
            Console.WriteLine("[Test] ePath:" + ePath);
            ManagementBaseObject RemovedDevice = (ManagementBaseObject)events["TargetInstance"].Value;
            string RemovedDeviceID = RemovedDevice.Properties["DeviceID"].Value.ToString();
            Console.WriteLine("Device removed " + RemovedDeviceID);

            if (RemovedDeviceID.Contains("VID_090C&PID_768")) {
                Console.WriteLine(" RemovedDeviceID.Contains(VID_090C & PID_768) ");
                if (DockList.Count == 0)
                    return;

                foreach (CDockHandler mDockHandler in DockList) {
                    if ((mDockHandler.mDock.mCtrlInterface.isDocking == true) &&
                        (mDockHandler.mDock.mSM768 != null) &&
                        (RemovedDevice.Properties["PNPDeviceID"].Value.ToString() == mDockHandler.mDock.mSM768.PNPDeviceID)
                        ) {
                        mDockHandler.mDock.mCtrlInterface.IsAviable = false;
                        mDockHandler.mDock.mSM768.SetRemoved();

                        // isSMIRecoverTriggered lets only one SM768_Recover task through until the
                        // flag is cleared elsewhere; ScanByPing also checks it, so pings stop
                        // while recovery is pending.
                        if (mUIstatemachine.isSMIRecoverTriggered) return;
                        mUIstatemachine.isSMIRecoverTriggered = true; 
                        CUICmdMessage mUiMsg = new CUICmdMessage();
                        mUiMsg.DockIP = mDockHandler.mDock.DockIP;
                        mUiMsg.IsForce = true;
                        mUiMsg.mUICtrlCmd = UICtrlCmd.SM768_Recover;
                        // IsForce is set so that, if the message needs ordering, PutTask inserts
                        // it at the head of the state machine queue.
                        PutTask(mUiMsg);
                    }
                }
            }
        }

        /// <summary>
        /// On arrival, only the state machine is told about the device; DockList is not touched
        /// here.
        /// </summary>
        private void watcher_DeviceEvent_Arrive(object sender, EventArrivedEventArgs e) {
            Console.WriteLine("watcher_DeviceChangeEvent");
            ManagementBaseObject ArriveDevice =
                    (ManagementBaseObject)e.NewEvent.Properties["TargetInstance"].Value;
            string ArriveDeviceID = ArriveDevice.Properties["DeviceID"].Value.ToString();
            Console.WriteLine("Device Arrive: " + ArriveDeviceID);

            if (ArriveDeviceID.Contains("VID_090C&PID_768")) {
                CMLPNPDevice arrivedDevice = new CMLPNPDevice(ArriveDevice.Properties["PNPDeviceID"].Value.ToString());
                mUIstatemachine.NotifyPNPDeviceArrive(arrivedDevice);
            }

        }


        private void watcher_DeviceChangeEvent(object sender, EventArrivedEventArgs e) {
            Console.WriteLine("watcher_DeviceChangeEvent Occur");
        }
        #endregion EventHandle

        #region UIOperation

        private void SystemEventInitial() {
            InitialUSBEventHandle();
            SetNetworkNotification();
        }

        public bool CheckMLHub() {
            return mDeviceManage.CheckMLHub();
        }

        /// <summary>
        /// Call order matters: the state machine must exist before the USB watchers and the timer
        /// start, because their handlers read mUIstatemachine.
        /// </summary>
        public void start(EventHandler<CStateMachineInfo> In_Handles) {
            mUIstatemachine = new CMLUIStateMachine(DockList);
            mUIstatemachine.StateMachineEventHandler += In_Handles;
            mUIstatemachine.StateMachineStart();

            SystemEventInitial();

            // AutoReset makes Elapsed fire every interval on a thread-pool thread until Stop is
            // called.
            UIupdateInterval.Elapsed += UIstatemachineScanInSubnet;
            UIupdateInterval.AutoReset = true;
            UIupdateInterval.Start();
        }

        public void UIupdateInterval_Stop() {
            UIupdateInterval.Stop();
        }

        /// <summary>
        /// Restarting the timer also clears the three change lists, so results from before the
        /// pause are dropped.
        /// </summary>
        public void UIupdateInterval_Start() {
            UIupdateInterval.Start();
            ListDock2Remove.Clear();
            ListDock2Add.Clear();
            ListDock2StatusChanged.Clear();
        }

        /// <summary>
        /// Runs only when the object is collected; it stops and closes the timer but not the
        /// watchers or the thread, which FormClose handles.
        /// </summary>
        ~CMLDockManagement() {
            isClosing = true;
            UIupdateInterval.Stop();
            UIupdateInterval.Close();
        }

        /// <summary>
        /// A tick only queues a service scan when the state machine reports idle, so a slow scan is
        /// never overlapped by the next tick.
        /// </summary>
        private void UIstatemachineScanInSubnet(System.Object source, ElapsedEventArgs e) {
            if (isClosing)
                return;

            if (mUIstatemachine.Statehandler_StateCheck(CStateMachine.DockState.idle) == false)
                return;

            mUIstatemachine.PutTaskScanByService();
        }

        /// <summary>
        /// Returns the IPs the state machine knows that are not yet in DockList, or every DockList
        /// IP if the state machine set is empty. Example: DockList {A,B} and ExistsDock {B,C} give
        /// {C}.
        /// </summary>
        public List<string> UpdateDockList_ScanBtn() {
            Console.WriteLine("UpdateDockList_ScanBtn");
            List<string> ListDockIP = DockList.Select(x => x.mDock.DockIP).ToList();
            // ExistsDock is locked because the state machine thread may change it while Except
            // enumerates it.
            lock (mUIstatemachine.ExistsDock) {
                if (mUIstatemachine.ExistsDock.Any()) {
                    ListDockIP = mUIstatemachine.ExistsDock.Except(ListDockIP).ToList();
                }
            }
            return ListDockIP;
        }

        private void RemoveDock(List<CDockHandler> In_list) {
            foreach (CDockHandler iter in In_list) {
                DockList.Remove(iter);
            }
        }

        /// <summary>
        /// Returns right after the first match, so removing from DockList inside the foreach never
        /// reaches the next iteration. Only the first handler with that IP is removed.
        /// </summary>
        public void RemoveDock_ByIP(string ip) {
            foreach (CDockHandler iter in DockList) {
                Console.WriteLine("RemoveDock_ByIP (" + iter.mDock.DockIP + ")");
                if (iter.mDock.DockIP == ip) {
                    iter.mDock.RemoveServer();
                    DockList.Remove(iter);
                    return;
                }
            }
        }

        /// <summary>
        /// Three-way merge of scan results into DockList. Example: DockList {A,B} and scan {B,C}
        /// give Dock2Add {C} and Dock2Remove {A}. C is built and appended, A is flagged
        /// OfflineAndRemove, and B's old and new status are compared.
        /// </summary>
        public void UpdateDockList() {
            List<MLUSBService.CUSBServerInfo> TmpListData = mUIstatemachine.listDockInSubnet;
            if (TmpListData == null) {
                Console.WriteLine("[Error] GetDockListStatus() = null -> return");
                return;
            }

            // ToDictionary throws if the scan lists the same ServerIP twice.
            var dict = TmpListData.ToDictionary(k => k.ServerIP, v => v);

            List<string> ListNewDockServerIP = dict.Keys.ToList();
            List<string> myDockList = DockList.Select(x => x.mDock.DockIP).ToList();


            IEnumerable<string> Dock2Add = ListNewDockServerIP.Except(myDockList);
            // Dock2Remove is lazy but built over myDockList, a copy taken before the AddRange, so
            // new docks never appear in it.
            IEnumerable<string> Dock2Remove = myDockList.Except(ListNewDockServerIP);

            ListDock2Remove.Clear();
            ListDock2Add.Clear();
            ListDock2StatusChanged.Clear();

            foreach (string item in Dock2Add) {
                CDockHandler List2Add = new CDockHandler(new CMLDock(dict[item], true), false);
                ListDock2Add.Add(List2Add);
                Console.WriteLine("[Info] Add Dock IP : " + item);
            }
            if (ListDock2Add.Count > 0) {
                DockList.AddRange(ListDock2Add);
            }


            foreach (CDockHandler dockItem in DockList) {
                string dockIP = dockItem.mDock.DockIP;
                // Docks missing from the scan stay in DockList; only their status changes, and the
                // caller decides whether to drop them.
                if (Dock2Remove.Count() > 0 && Dock2Remove.Contains(dockIP)) {
                    dockItem.mDock.mUSBServer.mStatus = MLUSBService.CUSBServerInfo.USBServiceStatus.OfflineAndRemove;
                    ListDock2StatusChanged.Add(dockItem);
                    continue;
                }
                MLUSBService.CUSBServerInfo.USBServiceStatus OldStatus = dockItem.mDock.mUSBServer.mStatus;
                // Safe lookup: any dock not in Dock2Remove, including docks just added, has its IP
                // among the scan keys.
                MLUSBService.CUSBServerInfo newItem = dict[dockIP];
                MLUSBService.CUSBServerInfo.USBServiceStatus NewStatus = newItem.mStatus;
                bool DockStatusChange = false;

                if (OldStatus.Equals(NewStatus) == false) {
                    ListDock2StatusChanged.Add(dockItem);
                    Console.WriteLine("[Info] ListDock2StatusChanged:" + dockIP + " DockList Status Update : " + NewStatus);
                    DockStatusChange = true;

                }

                // The stored server info is swapped for the new scan entry after the comparison,
                // so the next merge compares against this scan.
                dockItem.mDock.mUSBServer = newItem;
                // isDocking is set only on a change into one of the three statuses; a busy server
                // puts the handler into the AddingDockByIP state on every merge.
                switch (NewStatus) {
                    case MLUSBService.CUSBServerInfo.USBServiceStatus.OnlineButNoDevice:
                    case MLUSBService.CUSBServerInfo.USBServiceStatus.IllegalPIDVID:
                    case MLUSBService.CUSBServerInfo.USBServiceStatus.OnlineAndReady: {
                            if (DockStatusChange)
                                dockItem.mDock.mCtrlInterface.isDocking = true;
                            break;
                        }
                    case MLUSBService.CUSBServerInfo.USBServiceStatus.OnlineAndBusy: {
                            dockItem.mHandler.SetState(CStateMachine.DockState.AddingDockByIP);
                            break;
                        }
                    default: {
                            break;
                        }
                }
            }
        }
        #endregion UI Operation

        #region Packet process
        /// <summary>
        /// Polls rather than blocks: it sleeps 10 ms between checks and after each task, so at most
        /// about 100 tasks run per second.
        /// </summary>
        private void UIMsgHandler() {
            Console.WriteLine("UIMsgHandler_launch");
            while (Thread_UIMsgHandler.ThreadOn) {
                if (UITaskQueue.Count > 0) {
                    ProcessTask(GetTask());
                    System.Threading.Thread.Sleep(10);
                }
                else
                    System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Ordered commands go to the state machine, and IsForce puts them at index 0; unordered
        /// ones go to the local queue. Returns false if the local mutex is not won within 100 ms.
        /// </summary>
        public bool PutTask(CUICmdMessage In_Cmd) {
            if (In_Cmd.IsRequireOrder) {
                if (In_Cmd.IsForce) {
                    return mUIstatemachine.InsertTask(0, In_Cmd);
                }
                else {
                    return mUIstatemachine.PutTask(In_Cmd);
                }
            }
            else {
                if (UITaskQueue_mutex.WaitOne(100)) {
                    UITaskQueue.Enqueue(In_Cmd);
                    UITaskQueue_mutex.ReleaseMutex();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns null when the mutex is not won within 100 ms or the queue is empty.
        /// </summary>
        public CUICmdMessage GetTask() {
            CUICmdMessage ret = null;
            if (UITaskQueue_mutex.WaitOne(100)) {
                ret = (UITaskQueue.Count > 0) ? UITaskQueue.Dequeue() : null;
                UITaskQueue_mutex.ReleaseMutex();
            }
            return ret;
        }

        /// <summary>
        /// Returns the first dock with that IP, or null when none matches.
        /// </summary>
        public CUICtrlIF GetSelectedDockStatus(string in_IP) {
            foreach (CDockHandler dockItem in DockList) {
                if (in_IP == dockItem.mDock.DockIP) {
                    return dockItem.mDock.mCtrlInterface;
                }
            }
            Console.WriteLine("GetSelectedDockStatus: No match dock ip");
            return null;
        }

        private void ProcessTask(CUICmdMessage In_Task) {
            if (In_Task == null) return;

            switch (In_Task.mUICtrlCmd) {

                default:
                break;
            }

        }

        /// <summary>
        /// Returns the handlers of the second list whose IP is absent from the first. Except also
        /// removes duplicate IPs, so two handlers with one new IP yield one entry.
        /// </summary>
        public List<CDockHandler> CompareDockHandlerList(List<CDockHandler> In_DocList_1, List<CDockHandler> In_DockList_2) {
            var new_network = In_DockList_2.Except(In_DocList_1, new MLDockHandlerCmparerByIP()).ToList();
            List<CDockHandler> RetMLList = new List<CDockHandler>();

            foreach (CDockHandler item in new_network) {
                Console.WriteLine("add new dock: " + item.mDock.DockIP);
                RetMLList.Add(item);
            }
            return RetMLList;
        }

        public CDockHandler AddDockHandlerToList(string In_DockIP) {
            CDockHandler pMLDockHandler = new CDockHandler(new CMLDock(In_DockIP), true);
            DockList.Add(pMLDockHandler);
            
            return pMLDockHandler;
        }

        /// <summary>
        /// Handlers are equal when they are the same reference or their docks share a DockIP. Null
        /// equals only null.
        /// </summary>
        public class MLDockHandlerCmparerByIP : IEqualityComparer<CDockHandler> {
            public bool Equals(CDockHandler x, CDockHandler y) {
                //Check whether the compared objects reference the same data.
                if (Object.ReferenceEquals(x, y)) return true;

                //Check whether any of the compared objects is null.
                if (Object.ReferenceEquals(x, null) || Object.ReferenceEquals(y, null))
                    return false;

                //Check whether the dock IPs are equal.
                return x.mDock.DockIP == y.mDock.DockIP;
            }
            /// <summary>
            /// Hashes only DockIP, which keeps it consistent with Equals; a null IP hashes to 0.
            /// </summary>
            public int GetHashCode(CDockHandler e) {
                //Check whether the object is null
                if (Object.ReferenceEquals(e, null)) return 0;

                //Get hash code for the dock IP if it is not null.
                return e.mDock.DockIP == null ? 0 : e.mDock.DockIP.GetHashCode();
            }
        }

        /// <summary>
        /// Tears down every dock's server with a 100 ms pause between docks, but leaves DockList
        /// itself unchanged.
        /// </summary>
        public void CleanUpDockList() {
            foreach (CDockHandler iter in DockList) {
                Console.WriteLine("CleanUpDoclList (" + iter.mDock.DockIP + ")");
                iter.mDock.RemoveServer();
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Ping scans go through the state machine queue, not the local UITaskQueue.
        /// </summary>
        public void ScanByPing() {
            if (mUIstatemachine.isSMIRecoverTriggered) return;
            CUICmdMessage pScankbyPingMsg = new CUICmdMessage();
            pScankbyPingMsg.mUICtrlCmd = UICtrlCmd.ScanByPing;
            mUIstatemachine.PutTask(pScankbyPingMsg);
        }

        /// <summary>
        /// Before any dock is handled, removes each server reported OnlineButNoDevice that still
        /// lists a device with PID "768" and VID "090c".
        /// </summary>
        private void CleanUpUSBServer() {
            Console.WriteLine("INFO: CleanUpUSBServer()");
            List<MLUSBService.CUSBServerInfo> TmpListData = CMLDock.GetDockListStatus();
            bool CleanUpState = false;
            if ((TmpListData == null) || (TmpListData.Count == 0)) {
                Console.WriteLine("INFO: CleanUpUSBServer() - return");
                return;
            }
            foreach (MLUSBService.CUSBServerInfo serverItem in TmpListData) {
                if (MLUSBService.CUSBServerInfo.USBServiceStatus.OnlineButNoDevice == serverItem.mStatus) {
                    if (serverItem.mdeviceList != null && serverItem.mdeviceList.Count != 0) {
                        foreach (MLUSBService.CUSBServerDeviceInfo deviceItem in serverItem.mdeviceList) {
                            // One server with several matching devices gets RemoveServerByID once
                            // per match.
                            if ("768" == deviceItem.DevicePID && "090c" == deviceItem.DeviceVID) {
                                CMLDock.RemoveServerByID(serverItem.ServerID);
                                CleanUpState = true;
                            }
                        }
                    }
                }
            }

            // The 13 s blocking wait happens only if something was removed, and it runs on the
            // constructor's thread.
            if (CleanUpState) {
                Console.WriteLine( " * * * CleanUpUSBServer Initail - Sleep(13000) * * * ");
                System.Threading.Thread.Sleep(13000);
            }


            return;
        }

        /// <summary>
        /// isClosing is set first so timer and network callbacks return early. Watchers are stopped
        /// and disposed before docks are torn down; the network handler and the message thread end
        /// last. Requires start() to have run, or the watchers are null.
        /// </summary>
        public void FormClose() {
            isClosing = true;
            StopUSBWatch();
            UIupdateInterval_Stop();
            CleanUpDockList();
            System.Net.NetworkInformation.NetworkChange.NetworkAddressChanged -= AddressChangedCallback;
            Thread_UIMsgHandler.ThreadStop();
        }

        /// <summary>
        /// Watchers are stopped before they are disposed so no event arrives during disposal.
        /// </summary>
        private void StopUSBWatch() {
            USBDeviceWatcher_Remove.Stop();
            USBDeviceWatcher_Arrive.Stop();
            USBDeviceWatcher_Remove.Dispose();
            USBDeviceWatcher_Arrive.Dispose();
        }
        #endregion Packet process


        #region For Test Used 

        public List<string> GetCurDockListIP() {
            return DockList.Select(x => x.mDock.DockIP).ToList();
        }

        public string GetCurDockStatus(string tarDockIP) {
            // ToDictionary throws if DockList holds two docks with the same IP; an unknown IP
            // gives "".
            var dict = DockList.ToDictionary(k => k.mDock.DockIP, v => v.mDock.mUSBServer.mStatus.ToString());
            if (!dict.ContainsKey(tarDockIP)) return "";
            return dict[tarDockIP];
        }

        public CDockHandler GetTargetDock(string tarDockIP) {
            // Same duplicate-IP rule as GetCurDockStatus; an unknown IP gives null.
            var dict = DockList.ToDictionary(k => k.mDock.DockIP, v => v);
            if (!dict.ContainsKey(tarDockIP)) return null;
            return dict[tarDockIP];
        }
        #endregion For Test Used
    }
}
