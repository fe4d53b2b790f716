using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading.Tasks;
using MLDockLib;
using MLMsg;
using MLMSIIni;
using MLNetwork;
using MLUSBService;
using Windows.UI.Core;
using Xunit;
using static Tests.TestEnv;

namespace Tests
{
    /// <summary>
    /// What the library does for its callers.
    /// </summary>
    [Collection("App")]
    public class LibraryTests
    {
        [Fact]
        public void WiFiDockPicksTheStrongestDockConnectsSetsItsChannelAndDisconnects()
        {
            Setup();
            Dock("127.0.0.5", "70:B3:D5:53:00:05", "", "SSID=DIRECT-ab-DockA", "BSSID=72:b3:d5:00:00:05", "RSSI=-70", "CHANNEL=6", "PHY=7");
            Dock("127.0.0.6", "70:B3:D5:53:00:06", "", "SSID=DIRECT-ab-DockB", "BSSID=72:b3:d5:00:00:06", "RSSI=-40", "CHANNEL=36", "PHY=9");
            // The Office network is the strongest at -20 but its SSID lacks the DIRECT- form, so
            // it must not be chosen or appear in the scan result below.
            Dock("127.0.0.7", "10:00:00:00:00:07", "", "SSID=Office", "BSSID=10:00:00:00:00:07", "RSSI=-20", "CHANNEL=1", "PHY=9");
            CMLWiFiDock dock = new CMLWiFiDock("127.0.0.5", "DIRECT-ab-DockA", false, 2, 5000);

            // Of the two dock networks, DockB at -40 beats DockA at -70, so it is picked even
            // though the connector was created for DockA.
            CMLNetworkInfo target = dock.SelectDockSSIDFromWiFiAvailableNetwork();
            Assert.Equal("DIRECT-ab-DockB", target.ssid);
            // The scan result holds only dock networks, strongest first.
            Assert.Equal(new[] { "DIRECT-ab-DockB", "DIRECT-ab-DockA" }, dock.GetWiFiScanResult().Select(x => x.ssid));
            dock.SetTargetDock(target);
            // Setting the target moves DockIP to the chosen dock's address.
            Assert.Equal("127.0.0.6", dock.DockIP);

            Assert.True(dock.ConnectToTargetAP(300));
            Assert.True(dock.IsLinkedToTargetDockAP());
            Assert.True(dock.IsWiFiLinked(0));
            Assert.True(dock.CheckLinkedAP_PhyType());
            Assert.True(dock.SetDockChannel("149"));
            // Channel 149 is stored as its frequency: 5000 + 5 × 149 = 5745 MHz.
            Assert.Equal("5745", DockValue("127.0.0.6", "FREQ"));

            Assert.Equal(CWFDConnector.WiFiStatus.ScanDone, dock.WiFiDirectScan(100));
            Assert.True(dock.IsFindTargetWiFiDirectDevice());
            Assert.Equal(CWFDConnector.WiFiStatus.Connected, dock.ConnectToP2PTarget(100));
            Assert.True(dock.IsP2PLinked());

            dock.WiFiDisconnect();
            // After disconnecting, neither the dock link nor the WiFi link reports active.
            Assert.False(dock.IsDockLinkActive());
            Assert.False(dock.IsWiFiLinked(0));

            // A dock that has left the air cannot be joined.
            File.Delete(Path.Combine(Docks, "127.0.0.6.ini"));
            Assert.False(dock.ConnectToTargetAP(300));
        }

        [Fact]
        public void ServiceClientSendsCommandsOnlyWhenTheServiceIsReadyAndSyncsQuality()
        {
            Setup();
            string pipe = CIfINI.ini_path_MLMS_pipe;
            CMLMServiceClient client = new CMLMServiceClient();
            // No pipe file exists yet, so the check fails with NotFound_INI.
            Assert.False(client.CheckIniFile());
            Assert.Equal(CPipeMsg.MLMSStatus.NotFound_INI, client.mSrvStatus);

            // The service is available but not ready, with no pending command.
            CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsAviable, true, pipe);
            CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, false, pipe);
            CIfINI.SetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, 0, pipe);
            int counter = CMLMServiceClient.setTimeOutCounter;
            // A short timeout makes the not-ready calls fail quickly. The finally block restores
            // the static value so later tests get the normal timeout.
            CMLMServiceClient.setTimeOutCounter = 2;
            try
            {
                Assert.False(client.ResetVirtualHub());
                // While the service is not ready the command is refused and CmdType stays 0.
                Assert.Equal(0, CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, -1, pipe));

                CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, true, pipe);
                Assert.True(client.ResetVirtualHub());
                // Once the service is ready, the command is posted as VirtualHubInit, and the
                // service no longer reports ready.
                Assert.Equal((int)CPipeMsg.MLPipeMsgType.VirtualHubInit, CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, -1, pipe));
                Assert.False(client.GetServiceState().m_ready);
                // A command is pending, so the next one waits.
                CIfINI.SetIniBool(CMSSrvIni.Section_SrvCtrl, CMSSrvIni.key_IsReady, true, pipe);
                Assert.False(client.CheckNicPowerConfig());
                client.SetSMI768Quality(new CSM768Quality_Public { TopQulity = 70 });
                // The refused quality update left VirtualHubInit in place as the pending command.
                Assert.Equal((int)CPipeMsg.MLPipeMsgType.VirtualHubInit, CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, -1, pipe));
            }
            finally
            {
                CMLMServiceClient.setTimeOutCounter = counter;
            }

            // The service has taken the pending command.
            CIfINI.SetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, 0, pipe);
            client.SetSMI768Quality(new CSM768Quality_Public { TopQulity = 70 });
            Assert.Equal(70, client.GetSMI768Quality().TopQulity);
            // With no command pending, the quality is stored and posted as SetSM768Quality.
            Assert.Equal((int)CPipeMsg.MLPipeMsgType.SetSM768Quality, CIfINI.GetIniInt(CMSSrvIni.Section_AppCtrl, CMSSrvIni.Key_CmdType, -1, pipe));
        }

        [Fact]
        public void DockRebootsRecoversItsSM768AndComparesLists()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02", "090c:768");
            CMLDock dock = new CMLDock("127.0.0.2");
            Assert.Equal("Dock-127.0.0.2", dock.Name);
            Assert.True(dock.RebootDock());
            // Each reboot is recorded in the dock's REBOOTS value.
            Assert.Equal("1", DockValue("127.0.0.2", "REBOOTS"));

            List<string> events = new List<string>();
            ManagementEventWatcher watcher = new ManagementEventWatcher
            {
                Query = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent, __InstanceDeletionEvent WITHIN 2")
            };
            watcher.EventArrived += (s, e) => { lock (events) events.Add(e.NewEvent.ClassPath); };
            watcher.Start();
            try
            {
                dock.RecoverSMI(0);
                Assert.Empty(events);   // not docking: nothing to recover

                Assert.True(dock.AddServer());
                Assert.True(dock.StartServer());
                dock.RecoverSMI(0);
                // Events arrive on pool threads, so the list is read under its lock and polled
                // until all three are in.
                Assert.True(WaitFor(() => { lock (events) return events.Count == 3; }));
                // The events are compared in order: created, deleted, created.
                Assert.Equal(new[] { "__InstanceCreationEvent", "__InstanceDeletionEvent", "__InstanceCreationEvent" }, events);
                // After recovery the processing flag must be cleared.
                Assert.False(dock.IsRecoverSMIProcessing);
            }
            finally
            {
                watcher.Stop();
            }

            CMLDock a = new CMLDock("127.0.0.10"), b = new CMLDock("127.0.0.11"), c = new CMLDock("127.0.0.12");
            Assert.Equal(new[] { c }, dock.CompareDockList(new List<CMLDock> { a, b }, new List<CMLDock> { b, c, new CMLDock("127.0.0.12") }));
            CUSBServerInfo sa = new CUSBServerInfo { ServerIP = "127.0.0.10" }, sb = new CUSBServerInfo { ServerIP = "127.0.0.11" };
            // sb is the only server in the second list that the first one lacks.
            Assert.Equal(new[] { sb }, dock.CompareCUSBServerInfoList(new List<CUSBServerInfo> { sa }, new List<CUSBServerInfo> { sa, sb }));
        }

        [Fact]
        public void AboutFormShowsNameAndVersionAndClosesOnX()
        {
            AboutForm about = new AboutForm("Company", "MediaServerCenter", "1.2.3");
            about.Show();
            Assert.Equal("MediaServerCenter", Find<System.Windows.Forms.Label>(about, "lb_Product_Name").Text);
            Assert.Equal("Version 1.2.3", Find<System.Windows.Forms.Label>(about, "lb_Version").Text);
            // Close_button may dispose the form or only hide it; either counts as closed.
            Click(about, "Close_button");
            Assert.True(WaitFor(() => about.IsDisposed || !about.Visible));
        }

        [Fact]
        public async Task RunTaskAsyncReturnsTheResultOrTheException()
        {
            CoreDispatcher dispatcher = new CoreDispatcher();
            // The task completes with the handler's own result after its awaited delay, not at
            // that first await.
            Assert.Equal(42, await dispatcher.RunTaskAsync(async () => { await Task.Delay(10); return 42; }));
            InvalidOperationException e = await Assert.ThrowsAsync<InvalidOperationException>(
                () => dispatcher.RunTaskAsync(async () => { await Task.Delay(10); throw new InvalidOperationException("dock"); }));
            Assert.Equal("dock", e.Message);
        }

        [Fact]
        public void DebugConsoleStampsEachWriteOnItsOwnLine()
        {
            // GetTempFileName creates an empty file, so the console writes into an existing path.
            string path = Path.GetTempFileName();
            using (DebugConsole console = new DebugConsole(path))
            {
                console.Write("first");
                // Write and WriteLine each produce one line, and each line starts with a ten-digit
                // stamp and a space.
                console.WriteLine("second");
            }
            string[] lines = File.ReadAllLines(path);
            Assert.Equal(2, lines.Length);
            Assert.Matches(@"^\d{10} first$", lines[0]);
            Assert.Matches(@"^\d{10} second$", lines[1]);
        }
    }
}
