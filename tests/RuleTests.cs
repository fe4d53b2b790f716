using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MLDockLib;
using MLMSIIni;
using MLUSBService;
using Xunit;
using static Tests.TestEnv;
using Status = MLUSBService.CUSBServerInfo.USBServiceStatus;

namespace Tests
{
    /// <summary>
    /// The rules that the dashboard and the library rest on.
    /// </summary>
    [Collection("App")]
    public class RuleTests
    {
        [Fact]
        public void SettingsGiveTheCodesDefaultsAndReadBackWhatIsWritten()
        {
            Setup();
            // The file does not exist, so every getter below falls back to its built-in default
            // rather than the values Setup wrote.
            SetupIni.Fullfilepath = Path.Combine(Dir, "missing.ini");
            // The defaults are read in this order: SsTimeout 2, PTimeout 5000, Timeout 5,
            // PingCount 1, CheckServer_Time 6, StartDelay 5, deviceRecover2Delay 13, DelayCount
            // 13.
            Assert.Equal(new[] { 2, 5000, 5, 1, 6, 5, 13, 13 }, new[] { SetupIni.GetSsTimeout(), SetupIni.GetPTimeout(), SetupIni.GetTimeout(),
                SetupIni.GetPingCount(), SetupIni.GetCheckServer_Time(), SetupIni.GetStartDelay(), SetupIni.GetdeviceRecover2Delay(), SetupIni.GetDelayCount() });
            Assert.Equal("70B3D553", SetupIni.GetMAC_Begin());
            Assert.False(SetupIni.BoolCheckOnce());

            // The first write creates the missing file with a [Setting] section.
            SetupIni.BoolCheckOnce(true);
            SetupIni.SetIniStr("Scan", "TargetDockIP", "127.0.0.2");
            SetupIni.SetIniStr("setting", "TIMEOUT", "x");
            // The write to "setting" landed in the existing [Setting] section, so section names
            // match regardless of case, while the key keeps the case it was written in.
            Assert.Equal(new[] { "[Setting]", "CheckOnce=1", "TIMEOUT=x", "[Scan]", "TargetDockIP=127.0.0.2" }, File.ReadAllLines(SetupIni.Fullfilepath));
            Assert.True(SetupIni.BoolCheckOnce());
            // "x" does not parse as a number, so GetTimeout still returns its default of 5.
            Assert.Equal(5, SetupIni.GetTimeout());
            // "Timeout" overwrites the "TIMEOUT" key, since the next read gives 7, so key names
            // also match regardless of case.
            SetupIni.SetIniStr("Setting", "Timeout", "7");
            Assert.Equal(7, SetupIni.GetTimeout());
            Assert.Equal("127.0.0.2", SetupIni.GetIniStr("SCAN", "targetdockip"));

            SetupIni.SetIniStr("Setting", "Version", "1.0.0");
            Assert.True(SetupIni.BoolCheckAppVersion("1.0.0"));
            // The version check is an exact string match, so "1.0" fails against a stored "1.0.0".
            Assert.False(SetupIni.BoolCheckAppVersion("1.0"));
            CIfINI.SetIniStr("Scan", "AutoStart", "true", SetupIni.Fullfilepath);
            // GetIniBool does not read the text "true" as true; CheckOnce=1 reads as true above.
            Assert.False(SetupIni.GetIniBool("Scan", "AutoStart"));
        }

        [Fact]
        public void UpdateDockListReportsAddedVanishedAndChangedDocks()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            Dock("127.0.0.3", "70:B3:D5:53:00:03");
            CMLDockManagement management = new CMLDockManagement();
            // The handler list is empty, so only listDockInSubnet acts as the service's report of
            // which docks are in the subnet.
            management.mUIstatemachine = new CMLUIStateMachine(new List<CDockHandler>());
            management.mUIstatemachine.listDockInSubnet = new List<CUSBServerInfo>
            {
                new CUSBServerInfo { ServerIP = "127.0.0.2", mStatus = Status.WaitingForConnect },
                new CUSBServerInfo { ServerIP = "127.0.0.3", mStatus = Status.Docking }
            };
            // First pass: both servers are new, so both appear in ListDock2Add in report order.
            management.UpdateDockList();
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, management.ListDock2Add.Select(x => x.mDock.DockIP));
            // A server that the service reports docking gives a docking dock.
            Assert.True(management.GetTargetDock("127.0.0.3").mDock.mCtrlInterface.isDocking);
            CDockHandler dock2 = management.GetTargetDock("127.0.0.2");
            // The dock reported as WaitingForConnect is not docking, and its handler's own machine
            // settles to idle.
            Assert.True(WaitFor(() => dock2.mHandler.statehandler == CStateMachine.DockState.idle));

            management.mUIstatemachine.listDockInSubnet = new List<CUSBServerInfo>
            {
                new CUSBServerInfo { ServerIP = "127.0.0.2", mStatus = Status.OnlineAndReady }
            };
            // Second pass: .3 is missing from the report and .2 changed status, so nothing is
            // added and both count as changed.
            management.UpdateDockList();
            Assert.Empty(management.ListDock2Add);
            Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, management.ListDock2StatusChanged.Select(x => x.mDock.DockIP).OrderBy(x => x));
            // A dock absent from the report is kept but marked OfflineAndRemove rather than
            // dropped.
            Assert.Equal(Status.OfflineAndRemove, management.GetTargetDock("127.0.0.3").mDock.mUSBServer.mStatus);
            // OnlineAndReady makes .2 a docking dock.
            Assert.True(dock2.mDock.mCtrlInterface.isDocking);

            management.mUIstatemachine.listDockInSubnet = new List<CUSBServerInfo>
            {
                new CUSBServerInfo { ServerIP = "127.0.0.2", mStatus = Status.OnlineAndBusy },
                new CUSBServerInfo { ServerIP = "127.0.0.3", mStatus = Status.WaitingForConnect }
            };
            management.UpdateDockList();
            // .3 coming back counts as a status change, not an addition, so the list still holds
            // exactly two docks.
            Assert.Equal(2, management.ListDock2StatusChanged.Count);
            Assert.Equal(2, management.GetCurDockListIP().Count);
        }

        [Fact]
        public void UIStateMachineGoesIdleWhenItsDockLeavesTheListOrTheService()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            List<CDockHandler> docks = new List<CDockHandler>();
            CMLUIStateMachine machine = new CMLUIStateMachine(docks);
            List<CStateMachineEvent> events = new List<CStateMachineEvent>();
            machine.StateMachineEventHandler += (s, e) => { lock (events) events.Add(e.Event); };
            CDockHandler handler = new CDockHandler(new CMLDock("127.0.0.2"), true);
            // The dock's own machine and queue are held still, so the dock stays in the state set here.
            Assert.True(WaitFor(() => handler.mHandler.statehandler == CStateMachine.DockState.idle));
            // Stopping the dock's own machine lets the test set its state by hand without it
            // moving on.
            handler.mHandler.StateMachineStop();
            handler.isStopDockHandler = true;
            machine.StateMachineStart();
            try
            {
                // Removed while the machine waits on it, connecting or stopping.
                handler.mHandler.SetState(CStateMachine.DockState.connecting | CStateMachine.DockState.check_server);
                foreach (UICtrlCmd cmd in new[] { UICtrlCmd.start, UICtrlCmd.stop })
                {
                    docks.Add(handler);
                    machine.PutTask(new CUICmdMessage { DockIP = "127.0.0.2", mUICtrlCmd = cmd });
                    // A start command moves the UI machine to connecting, and a stop command moves
                    // it to stop, while the dock is in the list.
                    Assert.True(WaitFor(() => machine.statehandler == (cmd == UICtrlCmd.start ? CStateMachine.DockState.connecting : CStateMachine.DockState.stop)));
                    docks.Remove(handler);
                    // Taking the dock out of the list must bring the machine back to idle within 2
                    // seconds.
                    Assert.True(WaitFor(() => machine.statehandler == CStateMachine.DockState.idle, 2000));
                }

                // Started, then gone from the service's list before the machine reads it back.
                docks.Add(handler);
                handler.mHandler.SetState(CStateMachine.DockState.working);
                File.Delete(Path.Combine(Docks, "127.0.0.2.ini"));
                machine.PutTask(new CUICmdMessage { DockIP = "127.0.0.2", mUICtrlCmd = UICtrlCmd.start });
                // The DockStart event is still raised before the machine finds that the dock is
                // gone.
                Assert.True(WaitFor(() => { lock (events) return events.Contains(CStateMachineEvent.DockStart); }));
                Assert.True(WaitFor(() => machine.statehandler == CStateMachine.DockState.idle, 2000));
            }
            finally
            {
                // Stopping the machine keeps it from taking later tests' commands or raising
                // events after the test ends.
                machine.StateMachineStop();
            }
        }

        [Fact]
        public void CommandQueuesKeepOrderPopOnlyMatchesAndStayUsableWhenEmpty()
        {
            Setup();
            CMLOrderedBuffer<CUICmdMessage> buffer = new CMLOrderedBuffer<CUICmdMessage>();
            CUICmdMessage scan = new CUICmdMessage { mUICtrlCmd = UICtrlCmd.ScanByUSBService };
            CUICmdMessage stop = new CUICmdMessage { mUICtrlCmd = UICtrlCmd.stop };
            CUICmdMessage recover = new CUICmdMessage { mUICtrlCmd = UICtrlCmd.SM768_Recover };
            Assert.True(buffer.Enqueue(scan));
            Assert.True(buffer.Enqueue(stop));
            // Insert at index 0 puts recover ahead of scan, so the order becomes recover, scan,
            // stop.
            Assert.True(buffer.Insert(0, recover));
            // When nothing matches, PopItem returns false and leaves the queue as it was.
            Assert.False(buffer.PopItem(out CUICmdMessage none, x => x.mUICtrlCmd == UICtrlCmd.start));
            // PopItem can take a match from anywhere in the queue, not only the head.
            Assert.True(buffer.PopItem(out CUICmdMessage popped, x => x.mUICtrlCmd == UICtrlCmd.stop));
            Assert.Same(stop, popped);
            Assert.True(buffer.TryDequeue(out CUICmdMessage first));
            Assert.Same(recover, first);
            // MLFind only looks and removes nothing, so scan is still there to be dequeued next.
            Assert.True(buffer.MLFind(out CUICmdMessage found, x => x.mUICtrlCmd == UICtrlCmd.ScanByUSBService));
            Assert.Same(scan, found);

            // An empty queue answers false or null, and the next caller, on any thread, gets in.
            Assert.True(buffer.TryDequeue(out CUICmdMessage last));
            Assert.False(buffer.TryDequeue(out CUICmdMessage empty));
            // Running this on another thread checks that the failed dequeue on the empty queue did
            // not leave the buffer blocked.
            Assert.True(Task.Run(() => buffer.Enqueue(stop)).Result);
            CUICtrlIF dockQueue = new CUICtrlIF();
            Assert.Null(dockQueue.GetTask());
            Assert.True(Task.Run(() => dockQueue.PutTask(stop)).Result);
            CMLDockManagement management = new CMLDockManagement();
            // The management queue also returns null when it is empty, instead of waiting.
            Assert.Null(management.GetTask());
            Assert.True(Task.Run(() => management.PutTask(new CUICmdMessage { IsRequireOrder = false })).Result);
        }

        [Fact]
        public void ValidateIPTakesOnlyDottedIPv4()
        {
            Assert.True(ValidationFunc.ValidateIP("192.168.0.254"));
            // Each octet must be at most 255.
            Assert.False(ValidationFunc.ValidateIP("300.1.1.1"));
            // The input needs exactly four dotted parts, none empty and none signed, and an empty
            // string is rejected.
            Assert.False(ValidationFunc.ValidateIP("127.0.0"));
            Assert.False(ValidationFunc.ValidateIP("127.0..2"));
            Assert.False(ValidationFunc.ValidateIP("127.0.0.+2"));
            Assert.False(ValidationFunc.ValidateIP(""));
        }
    }
}
