/*
 * Runs a polling state machine that turns queued UI commands into dock actions and follows each
 * dock until its own handler reports a result. Callers enqueue CUICmdMessage items with PutTask or
 * InsertTask. In working state one item is taken per pass and is either passed to the matching
 * dock's control interface (start, stop) or turned into a scan or an SM768 recovery. Start and
 * stop then track the dock named in monitorDockIP through the connecting or stop states. PNP
 * arrival notices either mark a known SM768 as recovered or finish a connecting wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MLDeviceManagement;
using MLUSBService;
using MLDockCtrl;
using static MLDockLib.CStateMachine;
using System.Threading;
using Windows.UI.Core;

namespace MLDockLib
{
    public class CMLUIStateMachine : CStateMachine
    {
        /// <summary>
        /// The caller's own dock list, held by reference rather than copied, so docks added or
        /// removed by the owner are seen on the next pass. Docks are matched against it by DockIP,
        /// and the first match wins.
        /// </summary>
        private List<CDockHandler> m_ref_CMLDockManagement_dockList = null;
        public CMLDock mVirtualDock = null;
        public List<CUSBServerInfo> listDockInSubnet;
        public bool isScanip = false;
        public bool isScanBtn = false;
        /// <summary>
        /// Static, so every instance of this class shares one command queue. Its ordering and
        /// Insert/PopItem behaviour come from CMLOrderedBuffer.
        /// </summary>
        private static CMLOrderedBuffer<CUICmdMessage> mUIStateMachineConQueue = new CMLOrderedBuffer<CUICmdMessage>();
        /// <summary>
        /// Filled from the ping threads started by ScanIPandMAC, so every access except the clear
        /// at the start of a scan takes a lock on the list itself.
        /// </summary>
        public List<string> ExistsDock = new List<string>();
        /// <summary>
        /// Counts 20 ms delay steps for DeviceRecover2 across passes. It goes back to 0 when the
        /// delay ends or the state changes.
        /// </summary>
        private int Counter_DeviceRecover2 = 0;
        /// <summary>
        /// Upper bound on polling passes in WaitProcess. At 100 ms each, 60 passes give about 6 s
        /// after the first 6 s wait.
        /// </summary>
        private int WaitSMITimeOut = 60;
        /// <summary>
        /// The dock that the current start, stop or SM768_Recover command targets. The connecting,
        /// WaitSMIArrive and stop states look this address up in the dock list on every pass.
        /// </summary>
        private string monitorDockIP = null;
        /// <summary>
        /// Set while a ping scan or a service scan is queued or running. ProcessTask and
        /// PutTaskScanByService ignore new scan requests until StateProcess_scan clears the flag.
        /// </summary>
        private bool isSbPScanning = false;
        private bool isSbSScanning = false;
        /// <summary>
        /// Hand-off from CheckPNPDeviceArriveAsync to StateProcess_connecting_WaitSMIArrive. Only
        /// the latest unmatched device is kept, because a new arrival overwrites ArrivePNPDevice.
        /// </summary>
        private bool isDeviceArrive = false;
        private CMLPNPDevice ArrivePNPDevice = null;
        /// <summary>
        /// Stays false until CleanCmdBuffer finds no queued stop command. Until then WaitProcess
        /// only cleans and does not start waiting.
        /// </summary>
        private bool isCmdBufferCleaned = false;
        /// <summary>
        /// Docks whose SM768 dropped and got a forced restart in DeviceRecover1. CheckRecoverDock
        /// removes each one as its start finishes in connecting.
        /// </summary>
        private List<CDockHandler> RecoverDockList = new List<CDockHandler>();
        private bool isProcessDelay = false;
        /// <summary>
        /// While true, PutTaskScanByService queues nothing. It is cleared when DeviceRecover1 finds
        /// nothing to recover, or when RecoverDockList becomes empty.
        /// </summary>
        public bool isSMIRecoverTriggered = false;
        /// <summary>
        /// Passes spent polling in WaitProcess. 0 marks the first pass, which also does the 6 s
        /// wait.
        /// </summary>
        private int GetWaitSMICounter = 0;
        /// <summary>
        /// Device list of the dock last seen in working state by StateProcess_connecting. It is
        /// assigned, not copied, from that dock's mUSBServer.
        /// </summary>
        public List<CUSBServerDeviceInfo> DeviceList = new List<CUSBServerDeviceInfo>();

        /// <summary>
        /// The list is only stored here. Nothing runs until StateMachineProcess is called, and it
        /// blocks until StateMachineOn becomes false.
        /// </summary>
        public CMLUIStateMachine(List<CDockHandler> In_list)
        {
            m_ref_CMLDockManagement_dockList = In_list;
        }
        public override void StateMachineProcess()
        {
            Console.WriteLine("CMLUIStateMachine StateMachineProcess");
            // Each handler does one short step and returns, so a pass costs at least 10 ms.
            // Multi-step work such as delays and polling keeps its progress in fields between
            // passes.
            while (StateMachineOn)
            {
                switch (statehandler)
                {
                    case DockState.launch:
                        StateProcess_launch();
                        break;
                    case DockState.scan:
                        StateProcess_scan();
                        break;
                    case DockState.working:
                        StateProcess_working_QueueProcess();
                        break;
                    // Combined states match only the exact flag combination. A value not listed
                    // here does nothing and the loop just sleeps.
                    case DockState.working | DockState.DeviceRecover1:
                        StateProcess_working_DeviceRecover1();
                        break;
                    case DockState.working | DockState.DeviceRecover2:
                        StateProcess_working_DeviceRecover2();
                        break;
                    case DockState.working | DockState.WaitProcess:
                        StateProcess_working_WaitProcess();
                        break;
                    case DockState.idle:
                        // Idle only watches the queue. A command queued by PutTask wakes the
                        // machine within one pass.
                        if (mUIStateMachineConQueue.Count > 0)
                            SetState(DockState.working);
                        break;
                    case DockState.stop:
                        StateProcess_stop();
                        break;
                    case DockState.connecting:
                        StateProcess_connecting();
                        break;
                    case DockState.connecting | DockState.WaitSMIArrive:
                        StateProcess_connecting_WaitSMIArrive();
                        break;
                }
                Thread.Sleep(10);
            }
        }
        /// <summary>
        /// Each probed address gets its own background thread, so a long ping never blocks the scan
        /// loop or keeps the process alive.
        /// </summary>
        public override void PingProcessStart(string ScanIp)
        {
            Ping_Thread = new Thread(new ThreadStart(() => PingProcess(ScanIp)));
            Ping_Thread.IsBackground = true;
            Ping_Thread.Start();
        }
        /// <summary>
        /// Only hosts that answer the ping and whose MAC address starts with MAC_Begin are
        /// recorded. Hosts that do not answer are dropped without any log line.
        /// </summary>
        public override void PingProcess(string ScanIP)
        {
            if (ValidationFunc.ByPing(ScanIP))
            {
                string CheckMacString = ValidationFunc.getRemoteMac(ScanIP);
                if (CheckMacString.StartsWith(MAC_Begin))
                {
                    Console.WriteLine("ExistsDock Add IP:" + ScanIP + " MAC:" + CheckMacString);
                    lock (ExistsDock) ExistsDock.Add(ScanIP);
                }
            }
        }
        /// <summary>
        /// Launch does nothing but move to scan, so the first pass always runs one service scan.
        /// </summary>
        private void StateProcess_launch()
        {
            Console.WriteLine("CMLUIStateMachine StateProcess_launch");
            Console.WriteLine("Scan once at the StateProcess_launch");
            SetState(DockState.scan);
        }
        private void StateProcess_scan()
        {
            // The service list is read on every scan. A ping sweep runs in addition only when the
            // pending request came from ScanByPing.
            ScanInSubnet();
            if (isScanip)
            {
                isScanip = false;
                ScanIPandMAC();
                isSbPScanning = false;
            }
            else
            {
                isSbSScanning = false;
            }
            // Both scan flags are cleared before ScanDone is raised, so a listener can queue
            // another scan right away.
            SetState(DockState.idle);
            InformStateMachineEvent(CStateMachineEvent.ScanDone, null);
        }
        /// <summary>
        /// Runs for an SM768_Recover command. First it forwards every queued stop and drops queued
        /// scans, one stop per pass. Then it waits 6 s and polls until no docking dock has an SM768
        /// waiting for reset, or the timeout is reached. In either case it moves to DeviceRecover1.
        /// </summary>
        private void StateProcess_working_WaitProcess()
        {
            if (!Statehandler_StateCheck(DockState.working | DockState.WaitProcess)) return;
            int RemoveDockCounter = 0;
            if (!isCmdBufferCleaned)
            {
                CleanCmdBuffer();
            }
            else
            {
                if (GetWaitSMICounter == 0)
                {
                    int WaitTime = 6000;
                    Console.WriteLine("Start to wait " + WaitTime + "ms for SMI768 recover!! ");
                    Thread.Sleep(WaitTime);
                }

                RemoveDockCounter = GetWaitSMIRemoveDockCount();

                // The counter is raised before it is compared. With WaitSMITimeOut 60 the wait
                // ends on the pass where the counter reaches 61. It ends sooner on the first pass
                // where no dock is still waiting.
                if ((++GetWaitSMICounter <= WaitSMITimeOut) && (RemoveDockCounter != 0))
                {
                    Thread.Sleep(100);
                }
                else
                {
                    if (GetWaitSMICounter > WaitSMITimeOut)
                        Console.WriteLine("SMI768 recover is timeOut!! Still " + RemoveDockCounter + " devices are not removed!!");
                    else
                        Console.WriteLine("All SMI768 devices were removed!!");

                    GetWaitSMICounter = 0;
                    isCmdBufferCleaned = false;
                    SetState(DockState.working | DockState.DeviceRecover1);
                }
            }
        }
        /// <summary>
        /// One command per pass. The machine stays in working until the queue is empty and then
        /// returns to idle.
        /// </summary>
        private void StateProcess_working_QueueProcess()
        {
            if (mUIStateMachineConQueue.Count > 0)
            {
                CUICmdMessage task;
                if (GetTask(out task))
                {
                    ProcessTask(task);
                }
            }
            else
            {
                SetState(DockState.idle);
            }
        }
        /// <summary>
        /// Follows the dock being started by reading its own handler state on each pass. A dock
        /// state not listed below leaves this machine in connecting, so the check repeats on the
        /// next pass. If the dock is not in the list, the recover bookkeeping is still updated and
        /// the machine goes idle.
        /// </summary>
        private void StateProcess_connecting()
        {
            foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
            {
                if (monitorDockIP == p_dock.mDock.DockIP)
                {
                    switch (p_dock.mHandler.statehandler)
                    {
                        case DockState.AddingDockByIP:
                        case DockState.idle:
                            {
                                // If the dock is idle but its control interface is not available,
                                // its handler is restarted in connecting|start_server. This
                                // machine stays in connecting and waits for the dock to reach
                                // working.
                                if (p_dock.mDock.mCtrlInterface.IsAviable == false)
                                {
                                    Console.WriteLine("[Warn] Current Dock Status is " + p_dock.mHandler.statehandler.ToString());
                                    Console.WriteLine("[Warn] Restart to dock USB server connecting...");
                                    p_dock.mHandler.SetState(DockState.connecting | DockState.start_server);
                                }
                                else
                                {
                                    Console.WriteLine("[Warn] ignore this connecting, reset to idle");
                                    SetState(DockState.idle);
                                }
                                break;
                            }
                        case DockState.working:
                            {
                                InformStateMachineEvent(CStateMachineEvent.DockStart, p_dock.mDock.DockIP);

                                CheckRecoverDock(monitorDockIP);
                                // The dock's USB server entry is refreshed from the service list
                                // so that the device-list check below sees the dock's current
                                // devices.
                                if (CMLDock.GetDockListStatus() != null)
                                {
                                    // A dock that the service no longer lists keeps the entry it had.
                                    p_dock.mDock.mUSBServer = CMLDock.GetDockListStatus().Find(x => x.ServerIP == monitorDockIP) ?? p_dock.mDock.mUSBServer;
                                    Thread.Sleep(500);
                                }
                                else
                                {
                                    Console.WriteLine("[Warn] Update USBServer failed, ignore this step!!");
                                }

                                DeviceList = p_dock.mDock.mUSBServer.mdeviceList;


                                // A device PID containing "768" marks a dock with an SM768, so the
                                // machine waits for that device's PNP arrival. Docks without one
                                // finish here.
                                if (DeviceList.Exists(DeviceList_item => DeviceList_item.DevicePID.Contains("768") == true))
                                {
                                    WaitSMIArriveInterval_Start();
                                    SetState(DockState.connecting | DockState.WaitSMIArrive);
                                }
                                else
                                {
                                    Console.WriteLine("[Warn] Without SM768, ignore WaitSMIArrive and set state to idle");
                                    SetState(DockState.idle);
                                }
                                break;
                            }
                        case (DockState.connecting | DockState.USBServerFail):
                            {
                                p_dock.mHandler.RecoverUSBServerFail();
                                InformStateMachineEvent(CStateMachineEvent.DockStatusUpdate, p_dock.mDock.DockIP);

                                CheckRecoverDock(monitorDockIP);
                                SetState(DockState.idle);
                                break;
                            }
                    }
                    return;
                }
            }
            CheckRecoverDock(monitorDockIP);
            Console.WriteLine("[Error] CMLUIStateMachine: StateProcess_connecting: can NOT find match IP:" + monitorDockIP);
            SetState(DockState.idle);
        }
        /// <summary>
        /// Ends the wait when isWaitSMIArrive is set, or when a PNP device arrives that
        /// CheckPNPDeviceArriveAsync did not match to a known dock. The arriving device is then
        /// stored as this dock's SM768.
        /// </summary>
        private void StateProcess_connecting_WaitSMIArrive()
        {
            if(isWaitSMIArrive)
            {
                WaitSMIArriveInterval.Stop();
                isWaitSMIArrive = false;
                SetState(DockState.idle);
                return;
            }
            foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
            {
                if (monitorDockIP == p_dock.mDock.DockIP)
                {

                    if (isDeviceArrive)
                    {
                        // The timeout is stopped too, so it cannot end a later wait early.
                        WaitSMIArriveInterval.Stop();
                        isDeviceArrive = false;
                        // Binds the unmatched arrival to the dock being connected. Later arrivals
                        // with this PNPDeviceID are then recognised as recoveries in
                        // CheckPNPDeviceArriveAsync.
                        p_dock.mDock.mSM768 = ArrivePNPDevice;
                        Console.WriteLine("[Info] StateProcess_connecting_WaitSMIArrive: dock " + monitorDockIP);
                        Console.WriteLine("[Info] DeviceWatch:" + ArrivePNPDevice.PNPDeviceID);
                        ArrivePNPDevice = null;
                        SetState(DockState.idle);
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// Returns false while the dock is not yet idle; the machine stays in stop and checks again
        /// each pass until the dock reports idle or leaves the dock list.
        /// </summary>
        private bool StateProcess_stop(bool isSetState = true)
        {
            foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
            {
                if (monitorDockIP == p_dock.mDock.DockIP)
                {
                    // Only the dock reaching idle counts as stopped. DockStop is raised once, on
                    // that pass.
                    switch (p_dock.mHandler.statehandler)
                    {
                        case DockState.idle:
                            {
                                InformStateMachineEvent(CStateMachineEvent.DockStop, monitorDockIP);
                                if (isSetState)
                                {
                                    SetState(DockState.idle);
                                }
                                break;
                            }
                        default:
                            {
                                return false;
                            }
                    }
                    return true;
                }
            }
            Console.WriteLine("CMLUIStateMachine: StateProcess_stop: can NOT find match IP:" + monitorDockIP);
            if (isSetState)
            {
                SetState(DockState.idle);
            }
            return true;
        }
        /// <summary>
        /// Collects every docking dock whose SM768 is known but disconnected, removes its server
        /// and queues a forced start for it. The delay in DeviceRecover2 then hands those starts to
        /// working. With no such dock the recovery ends here.
        /// </summary>
        private void StateProcess_working_DeviceRecover1()
        {
            bool isNeedRecover2 = false;
            if (RecoverDockList.Count > 0)
            {
                // The list is rebuilt from scratch on each recovery, so docks from an earlier
                // round that never finished connecting are dropped.
                RecoverDockList.Clear();
            }
            foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
            {
                if (p_dock.mDock.mCtrlInterface.isDocking
                    && p_dock.mDock.mSM768 != null
                    && p_dock.mDock.mSM768.isConnected == false)
                {
                    RecoverDockList.Add(p_dock);
                    isNeedRecover2 = true;
                    p_dock.mDock.RemoveServer();
                    Console.WriteLine("StateProcess_working_DeviceRecover1: " + p_dock.mDock.DockIP + " RemoveServer");

                    //Put Task start task into Buffer
                    CUICmdMessage task = new CUICmdMessage();
                    task.DockIP = p_dock.mDock.DockIP;
                    task.mUICtrlCmd = UICtrlCmd.start;
                    task.IsForce = true;
                    PutTask(task);
                }
            }
            if (isNeedRecover2)
            {
                SetState(DockState.working | DockState.DeviceRecover2);
            }
            else
            {
                isSMIRecoverTriggered = false;
                SetState(DockState.idle);
            }
        }
        private void StateProcess_working_DeviceRecover2()
        {
            // Delay in 20 ms steps. For example, a deviceRecover2Delay of 3 gives 3*1000/20 = 150
            // passes. Each pass also sleeps 10 ms in the main loop.
            if (StateProcess_Delay_DeviceRecover2(CStateMachine.deviceRecover2Delay * 1000 / 20))
            {
                SetState(DockState.working);
            }
            else
            {
                if (Statehandler_StateCheck((DockState.working | DockState.DeviceRecover2)) == false)
                {
                    Console.WriteLine("Delay_DeviceRecover2 : State Changed");
                    Counter_DeviceRecover2 = 0;
                }
            }
        }
        //Scan function
        public void ScanInSubnet()
        {
            // Replaces the list reference with whatever GetDockListStatus returns, including null.
            listDockInSubnet = CMLDock.GetDockListStatus();
        }
        private void ScanIPandMAC()
        {
            string IPrange = "";

            var IPrange_list = new List<string>();

            List<string> GetAllIPList = GetAllIP();

            GetAllIPList.Sort();
            GetAllIPList = GetAllIPList.Distinct().ToList();


            ExistsDock.Clear();

            foreach (var items in GetAllIPList)
            {
                var octets = items.Split('.');
                IPrange = (octets[0] + "." + octets[1] + "." + octets[2]);
                IPrange_list.Add(IPrange);
            }

            IPrange_list.Sort();
            IPrange_list = IPrange_list.Distinct().ToList();

            foreach (var items in IPrange_list)
            {
                for (int i = 2; i < 255; i++)
                {
                    var ScanIp = items + "." + Convert.ToString(i);

                    lock (ExistsDock)
                    {
                        // As soon as a probed address has been recorded in ExistsDock, the method
                        // returns and skips the remaining addresses and ranges.
                        if (ExistsDock.Contains(ScanIp))
                        {
                            return;
                        }
                    }
                    PingProcessStart(ScanIp);
                    Thread.Sleep(10);

                }
            }

            Console.WriteLine("ScanFin...");
        }
        public List<string> GetAllIP()
        {
            List<string> IP_list = new List<string>();
            string AllIP = null;

            // Collects the IPv4 unicast addresses of every interface, including loopback, so each
            // interface contributes its own /24 range to the scan.
            foreach (System.Net.NetworkInformation.NetworkInterface InterFace in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                Console.WriteLine(InterFace.Description);
                foreach (var unica in InterFace.GetIPProperties().UnicastAddresses)
                {
                    if (unica.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {

                        AllIP = unica.Address.ToString();
                        Console.WriteLine(AllIP);
                        if (AllIP != null)
                        {
                            IP_list.Add(AllIP);
                        }
                    }
                }
            }
            return IP_list;

        }
        public bool PutTask(CUICmdMessage In_Cmd)
        {
            return mUIStateMachineConQueue.Enqueue(In_Cmd);
        }
        public bool GetTask(out CUICmdMessage out_task)
        {
            return mUIStateMachineConQueue.TryDequeue(out out_task);
        }
        /// <summary>
        /// Start and stop are first queued on the dock's own control interface. If that fails, the
        /// UI state and monitorDockIP stay as they were. Scan commands are dropped while either
        /// scan is running. SetConfig and reboot are taken from the queue without any action.
        /// </summary>
        private void ProcessTask(CUICmdMessage In_Task)
        {
            if (In_Task == null) return;
            switch (In_Task.mUICtrlCmd)
            {
                case UICtrlCmd.start:
                    {
                        if (!PutTaskDock(In_Task))
                        {
                            break;
                        }
                        monitorDockIP = In_Task.DockIP;
                        // Clears any arrival left from an earlier wait, so WaitSMIArrive only
                        // reacts to a device that arrives during this start.
                        isDeviceArrive = false;
                        Console.WriteLine("INFO: UIStateMachine_ProcessTask_start SetState connecting - " + In_Task.DockIP);
                        SetState(DockState.connecting);
                        break;
                    }
                case UICtrlCmd.stop:
                    {
                        if (!PutTaskDock(In_Task))
                        {
                            break;
                        }
                        monitorDockIP = In_Task.DockIP;
                        Console.WriteLine("INFO: UIStateMachine_ProcessTask_stop SetState stop --StopServer()--");
                        SetState(DockState.stop);
                        break;
                    }
                case UICtrlCmd.ScanByPing:
                    {
                        if (isSbSScanning || isSbPScanning) break;
                        isScanip = true;
                        isScanBtn = true;
                        isSbPScanning = true;
                        Console.WriteLine("INFO: UIStateMachine_ProcessTask_ScanByPing SetState scan");
                        SetState(DockState.scan);
                        break;
                    }
                case UICtrlCmd.ScanByUSBService:
                    {
                        if (isSbSScanning || isSbPScanning) break;
                        isSbSScanning = true;
                        isScanip = false;
                        Console.WriteLine("INFO: UIStateMachine_ProcessTask_ScanByUSBService SetState scan");
                        SetState(DockState.scan);
                        break;
                    }
                case UICtrlCmd.SM768_Recover:
                    {
                        monitorDockIP = In_Task.DockIP;
                        Console.WriteLine("SM768_Recover: SetState(CStateMachine.DockState.working | CStateMachine.DockState.WaitProcess)");
                        SetState(DockState.working | DockState.WaitProcess);
                        break;
                    }
                case UICtrlCmd.SetConfig:
                case UICtrlCmd.reboot:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Returns false when no dock has the address or when the dock's PutTask cannot get its
        /// mutex within 100 ms.
        /// </summary>
        private bool PutTaskDock(CUICmdMessage In_Task)
        {
            bool ret;
            foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
            {
                if (In_Task.DockIP == p_dock.mDock.DockIP)
                {
                    ret = p_dock.mDock.mCtrlInterface.PutTask(In_Task);
                    if (!ret)
                    {
                        Console.WriteLine("CMLUIStateMachine: PutTaskDock: " + In_Task.DockIP + ", cmd = " + In_Task.mUICtrlCmd.ToString() + " fail!!");
                    }
                    return ret;
                }
            }
            Console.WriteLine("CMLUIStateMachine: PutTaskDock: " + In_Task.DockIP + ", cmd = " + In_Task.mUICtrlCmd.ToString() + " fail!!");
            Console.WriteLine("can NOT find match IP");
            return false;
        }
        public void PutTaskScanByService()
        {
            if (isSbSScanning || isSbPScanning) return;
            if (isSMIRecoverTriggered) return;
            CUICmdMessage task = new CUICmdMessage();
            task.mUICtrlCmd = UICtrlCmd.ScanByUSBService;
            PutTask(task);
        }
        public void NotifyPNPDeviceArrive(CMLPNPDevice in_PNPDevice)
        {
            CheckPNPDeviceArriveAsync(in_PNPDevice);
        }
        /// <summary>
        /// A device whose ID matches a docking dock's known SM768 is treated as a recovery of that
        /// device. Any other device, or any device when the list is empty, is left for
        /// StateProcess_connecting_WaitSMIArrive.
        /// </summary>
        private async System.Threading.Tasks.Task CheckPNPDeviceArriveAsync(CMLPNPDevice in_PNPDevice)
        {
            if (m_ref_CMLDockManagement_dockList.Count == 0)
            {
                ArrivePNPDevice = in_PNPDevice;
                isDeviceArrive = true;
            }
            else
            {
                foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
                {
                    if (p_dock.mDock.mCtrlInterface.isDocking 
                        && p_dock.mDock.mSM768 != null 
                        && in_PNPDevice.PNPDeviceID == p_dock.mDock.mSM768.PNPDeviceID)
                    {
                        p_dock.mDock.mSM768.SetRecovered();
                        p_dock.mDock.mCtrlInterface.IsAviable = true;
                        return;
                    }
                }
                ArrivePNPDevice = in_PNPDevice;
                isDeviceArrive = true;
            }
        }
        public bool InsertTask(int In_idx, CUICmdMessage In_Cmd)
        {
            return mUIStateMachineConQueue.Insert(In_idx, In_Cmd);
        }
        /// <summary>
        /// Counts the docking docks whose SM768 still reports isSMIWaitingReset. WaitProcess leaves
        /// early once this reaches 0.
        /// </summary>
        private int GetWaitSMIRemoveDockCount()
        {
            int SM768RemoveDockCounter = 0;
            foreach (CDockHandler p_dock in m_ref_CMLDockManagement_dockList)
            {
                if (p_dock.mDock.mCtrlInterface.isDocking && p_dock.mDock.mSM768 != null && p_dock.mDock.mSM768.isSMIWaitingReset())
                {
                    SM768RemoveDockCounter++;
                }
            }
            return SM768RemoveDockCounter;
        }
        /// <summary>
        /// Every queued scan command is dropped. At most one stop is taken per call and sent to its
        /// dock, so the caller keeps calling on later passes until no stop is left and
        /// isCmdBufferCleaned is set.
        /// </summary>
        private void CleanCmdBuffer()
        {
            CUICmdMessage task = null;

            while (mUIStateMachineConQueue.PopItem(out task, x => { return (x.mUICtrlCmd == UICtrlCmd.ScanByPing || x.mUICtrlCmd == UICtrlCmd.ScanByUSBService); }))
            {
                Console.WriteLine("CleanCmdBuffer remove scan, count= " + mUIStateMachineConQueue.Count.ToString());
            }
            if (mUIStateMachineConQueue.PopItem(out task, x => { return (x.mUICtrlCmd == UICtrlCmd.stop); }))
            {
                Console.WriteLine("CleanCmdBuffer remove scan, count= " + mUIStateMachineConQueue.Count.ToString());
                PutTaskDock(task);
            }
            else
            {
                isCmdBufferCleaned = true;
            }
        }
        /// <summary>
        /// Does anything only during an SM768 recovery. It removes the first recovered dock with
        /// this address and ends the recovery once none are left.
        /// </summary>
        private void CheckRecoverDock(string in_IP)
        {
            if (isSMIRecoverTriggered == true)
            {
                if (RecoverDockList.Count > 0)
                {
                    foreach (CDockHandler p_dock in RecoverDockList)
                    {
                        if (p_dock.mDock.DockIP == in_IP)
                        {
                            RecoverDockList.Remove(p_dock);
                            break;
                        }
                    }
                }
                if (RecoverDockList.Count == 0) isSMIRecoverTriggered = false;
            }
        }
        /// <summary>
        /// Returns true on the call after CountTimes steps have passed and resets the counter, so
        /// the next DeviceRecover2 starts from zero.
        /// </summary>
        private bool StateProcess_Delay_DeviceRecover2(int CountTimes)
        {
            if (Counter_DeviceRecover2 < CountTimes)
            {
                Thread.Sleep(20);
                Counter_DeviceRecover2++;
                return false;
            }
            else
            {
                Counter_DeviceRecover2 = 0;
                return true;
            }
        }
    }
}
