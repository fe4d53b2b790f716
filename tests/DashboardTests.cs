/*
 * Drives the dashboard end to end. Each test calls Setup to reset the environment, seeds docks
 * with Dock, then works a DockForm inside WithDashboard by clicking named controls. Handlers for
 * modal dialogs are registered with OnDialog before the click that opens them. Results are read
 * from the list view rows, from Servers and from DockValue, and WaitFor polls for them because the
 * form is updated from other threads. One test instead launches the built executable under mono as
 * its own process and checks the files it writes and its console output. The App collection keeps
 * these tests from running alongside LibraryTests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MediaServerCenter;
using MLDockLib;
using Xunit;
using static Tests.TestEnv;

namespace Tests
{
    /// <summary>
    /// What the dashboard does, each on a DockForm driven as its user drives it.
    /// </summary>
    [Collection("App")]
    public class DashboardTests
    {
        /// <summary>
        /// Runs MediaServerCenter.exe in In_Dir until In_Done holds for its console output, and
        /// returns that output. Without MONO_IOMAP its "\MediaServerCenter\..." paths are files
        /// in In_Dir.
        /// </summary>
        private static string RunExe(string In_Dir, Func<string, bool> In_Done)
        {
            // The assembly path is quoted so a path with spaces stays one argument to mono.
            // UseShellExecute must be false for RedirectStandardOutput to work.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + typeof(DockForm).Assembly.Location + "\"")
            {
                WorkingDirectory = In_Dir,
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            // Only the child's copy of the environment loses the variable; the test process keeps
            // its own.
            info.EnvironmentVariables.Remove("MONO_IOMAP");
            string output = "";
            using (Process exe = Process.Start(info))
            {
                // Output lines arrive on another thread, so every append, the wait below and the
                // final read lock the same object, info. At end of stream e.Data is null, which
                // appends only a newline.
                exe.OutputDataReceived += (s, e) => { lock (info) output += e.Data + "\n"; };
                exe.BeginOutputReadLine();
                // The wait ends once In_Done accepts the output or the process exits. WaitFor's
                // result is ignored, so a timeout simply falls through to the kill.
                WaitFor(() => { lock (info) return In_Done(output) || exe.HasExited; }, 30000);
                // The pause lets lines written just after the match reach output before the
                // process can be killed.
                System.Threading.Thread.Sleep(500);
                if (!exe.HasExited) exe.Kill();
                // WaitForExit after Kill makes sure the process is gone before its output is
                // returned and the next run starts in the same directory.
                exe.WaitForExit();
            }
            lock (info) return output;
        }

        [Fact]
        public void StartWritesTheSettingsAndRecordFilesAndShowsTheDashboard()
        {
            Setup();
            // On Mono a backslash is not a separator, so Combine treats the second part as
            // unrooted and the result is a single file directly in Dir, with the backslashes in
            // its name.
            string settings = Path.Combine(Dir, "\\MediaServerCenter\\Setting.ini");
            // An outdated Version=0.9 file is seeded, so the wait below can end only after the exe
            // has rewritten it to Version=1.0.0 and created the IP record file.
            File.WriteAllText(settings, "[Setting]\nVersion=0.9\n");
            string output = RunExe(Dir, o => File.Exists(settings) && File.ReadAllText(settings).Contains("Version=1.0.0")
                && File.Exists(Path.Combine(Dir, "\\CKVM_IPRecord\\CKVM_IPRecord.ini")));
            // The rewritten file must equal the embedded Setting resource exactly, so nothing from
            // the 0.9 file survives.
            Assert.Equal(MediaServerCenter.Properties.Resources.Setting, File.ReadAllText(settings));
            Assert.Equal("[IPConnected]", File.ReadAllText(Path.Combine(Dir, "\\CKVM_IPRecord\\CKVM_IPRecord.ini")));
            Assert.Contains("ProductName: MediaServerCenter", output);

            // D2 logs the console to a timestamped file.
            SetupIni.Fullfilepath = settings;
            SetupIni.SetIniStr("Setting", "DebugMode", "D2");
            // The log name carries a timestamp, so it is found by pattern; log() is evaluated
            // again on each poll until the file exists.
            Func<string> log = () => Directory.GetFiles(Dir, "*Debuglog_*.bin").FirstOrDefault();
            RunExe(Dir, o => log() != null && File.ReadAllText(log()).Contains("ProductName"));
            // The line holding ProductName must start with ten digits and a space, the stamp put
            // before each console write.
            Assert.Matches(@"^\d{10} ", File.ReadAllLines(log()).First(x => x.Contains("ProductName")));

            // Each failed check shows its error dialog instead of the dashboard.
            SetupIni.SetIniStr("Setting", "DebugMode", "");
            // With the service's Running value at 0 the exe shows its error dialog instead of the
            // dashboard. The run stops as soon as "[MessageForm]" appears in the output.
            Service("Running", "0");
            output = RunExe(Dir, o => o.Contains("[MessageForm]"));
            Assert.Contains("[MessageForm] An Unexpected error has occurred!!", output);
            // Running is restored first, so that only the VirtualHub check fails and its own
            // message is the one shown.
            Service("Running", "1");
            Service("VirtualHub", "0");
            output = RunExe(Dir, o => o.Contains("[MessageForm]"));
            Assert.Contains("[MessageForm] Virtual USB Hub fail!", output);
        }

        [Fact]
        public void DiscoveryListsRegisteredServersAndMarksVanishedDocksOffline()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            Dock("127.0.0.3", "70:B3:D5:53:00:03");
            new MLUSBService.CUSBService("127.0.0.2", 0).AddServer();
            new MLUSBService.CUSBService("127.0.0.3", 0).ConnectServer(true);
            WithDashboard(form =>
            {
                Assert.True(WaitFor(() => Row(form, "127.0.0.2") != null && Row(form, "127.0.0.3") != null));
                Assert.True(WaitFor(() => Row(form, "127.0.0.3")[3] == "Online" && Row(form, "127.0.0.2")[3] == "Ready"));

                new MLUSBService.CUSBService("127.0.0.2", 0).ConnectServer(true);
                File.Delete(Path.Combine(Docks, "127.0.0.3.ini"));
                Assert.True(WaitFor(() => Row(form, "127.0.0.3")[3] == "Offline" && Row(form, "127.0.0.2")[3] == "Online", 25000));
                // Status changes are also logged to the textBox_info pane.
                Assert.Contains("127.0.0.2 Status Changed: Online", Find<TextBox>(form, "textBox_info").Text);
            });
        }

        [Fact]
        public void ScanAddsTheHostsWhoseMacStartsWithMacBegin()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            Dock("127.0.0.3", "70:B3:D5:53:00:03");
            Dock("127.0.0.4", "00:11:22:33:44:55");
            WithDashboard(form =>
            {
                Click(form, "btn_scan");
                // The button text returning to "Scan" marks the end of the scan, so the Null check
                // below does not race a scan still running.
                Assert.True(WaitFor(() => Row(form, "127.0.0.2") != null && Row(form, "127.0.0.3") != null
                    && Find<Button>(form, "btn_scan").Text == "Scan"));
                Assert.Null(Row(form, "127.0.0.4"));
                // Column 1 of a row holds the MAC address.
                Assert.Equal("70:B3:D5:53:00:03", Row(form, "127.0.0.3")[1]);
            });
        }

        [Fact]
        public void AddDialogAddsAValidNewIpAndRefusesInvalidOrListedOnes()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            WithDashboard(form =>
            {
                foreach (string ip in new[] { "300.1.1.1", "127.0.0.2", "127.0.0.2" })
                {
                    string refusal = null;
                    OnDialog<AddIPForm>(dlg =>
                    {
                        Find<TextBox>(dlg, "tbox_IP").Text = ip;
                        // The message handler is registered before btn_Add because a refusal opens
                        // its MessageForm from that click.
                        OnDialog<MessageForm>(msg => { refusal = msg.Text; msg.Close(); });
                        Click(dlg, "btn_Add");
                        // If a refusal left the dialog open, Cancel closes it, so the modal ends
                        // and the Click on button2_Add returns.
                        if (dlg.Visible) Click(dlg, "btn_Cancel");
                    });
                    Click(form, "button2_Add");
                    Assert.Equal(ip == "300.1.1.1" ? "Invalid IP address" : List(form).Items.Count == 1 && refusal != null ? "Duplicate IP address" : null, refusal);
                    Assert.Equal(ip == "300.1.1.1" ? 0 : 1, List(form).Items.Count);
                }
                Assert.Equal("Dock-127.0.0.2", Row(form, "127.0.0.2")[0]);

                // Cancel adds nothing even with a valid, unlisted address typed in.
                OnDialog<AddIPForm>(dlg => { Find<TextBox>(dlg, "tbox_IP").Text = "127.0.0.3"; Click(dlg, "btn_Cancel"); });
                Click(form, "button2_Add");
                Assert.Equal(1, List(form).Items.Count);
            });
        }

        [Fact]
        public void StartConnectsTheDockAndStopDisconnectsIt()
        {
            // Setup takes "Section/Key=Value" settings; net100M is the one the existing comment
            // below ties to U2.
            Setup("Scan/net100M=1");
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            string pipe = MLMSIIni.CIfINI.ini_path_MLMS_pipe;
            // The pipe file marks the service available and ready with no pending command
            // (CmdType=0). TopQuality starts at 50, so the 83 checked below can only come from the
            // app.
            File.WriteAllText(pipe, "[SrvCtrl]\nIsAviable=1\nIsReady=1\n[AppCtrl]\nCmdType=0\n[SM768Public]\nTopQuality=50\n");
            WithDashboard(form =>
            {
                // The row is added directly, bypassing the Add dialog, so the test starts from a
                // listed dock.
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.2"));
                Select(form, "127.0.0.2");
                // The first row button is kept in a variable because its text toggles between
                // Start and Stop while the object stays the same.
                Button action = RowButton(form, 0);
                Assert.True(WaitFor(() => Row(form, "127.0.0.2")[3] == "Ready" && action.Text == "Start"));

                action.PerformClick();
                Assert.True(WaitFor(() => Row(form, "127.0.0.2")[3] == "Online" && action.Text == "Stop" && action.Enabled));
                Assert.Equal("127.0.0.2", Servers("Connected"));
                // net100M asks for U2: the dock's U3 is changed and the dock rebooted.
                Assert.Equal("U2", DockValue("127.0.0.2", "USBV"));
                Assert.Equal("1", DockValue("127.0.0.2", "REBOOTS"));
                // [SMI] isCheckImgQuality: the service gets the SM768 quality from Setting.ini.
                Assert.Equal(83, MLMSIIni.CIfINI.GetIniInt("SM768Public", "TopQuality", 0, pipe));

                action.PerformClick();
                // Stopping takes longer, so the wait is extended; Enabled confirms the stop has
                // finished.
                Assert.True(WaitFor(() => action.Text == "Start" && action.Enabled, 40000));
                Assert.Equal("", Servers("Connected"));
                // Stop disconnects the server but leaves it registered.
                Assert.Equal("127.0.0.2", Servers("Registered"));
            });
        }

        [Fact]
        public void DeviceSettingAppliesChangesRecordsTheIpAndReboots()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            WithDashboard(form =>
            {
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.2"));
                Select(form, "127.0.0.2");
                // The second row button opens the device settings; it becomes usable only once the
                // dock has been read.
                Assert.True(WaitFor(() => RowButton(form, 1).Enabled));

                string error = null;
                OnDialog<SettingForm>(dlg =>
                {
                    Assert.Equal("Dock-127.0.0.2", Find<TextBox>(dlg, "tbox_mdSSID").Text);
                    Assert.Equal("STATIC", Find<ComboBox>(dlg, "cbox_DeviceMode").Text);
                    // The last octet, 300, is out of range, so Apply must refuse the address.
                    // Check_Btn then closes the dialog.
                    Find<TextBox>(dlg, "tbox_mdIP").Text = "127.0.0.300";
                    OnDialog<MessageForm>(msg => { error = msg.Text; msg.Close(); });
                    Click(dlg, "btn_apply");
                    Click(dlg, "Check_Btn");
                });
                RowButton(form, 1).PerformClick();
                // The assert uses the message exactly as the app spells it.
                Assert.Equal("Invaild IP address", error);

                // A malformed mask is refused the same way, and Cancel answers Cancel.
                OnDialog<SettingForm>(dlg =>
                {
                    Find<TextBox>(dlg, "tbox_mdMASK").Text = "255.255.0";
                    OnDialog<MessageForm>(msg => { error = msg.Text; msg.Close(); });
                    Click(dlg, "btn_apply");
                    Click(dlg, "Check_Btn");
                });
                // This time the dialog is opened through SettingForm.Show rather than the row
                // button, so its result can be checked.
                Assert.Equal(DialogResult.Cancel, SettingForm.Show());
                Assert.Equal("Invalid subnet mask", error);
                // A refused apply writes nothing: MASK keeps its seeded value and no reboot is
                // recorded.
                Assert.Equal("255.255.255.0", DockValue("127.0.0.2", "MASK"));
                Assert.Null(DockValue("127.0.0.2", "REBOOTS"));

                OnDialog<SettingForm>(dlg =>
                {
                    Find<TextBox>(dlg, "tbox_mdSSID").Text = "Desk";
                    Find<TextBox>(dlg, "tbox_mdMASK").Text = "255.255.0.0";
                    Click(dlg, "btn_apply");
                });
                RowButton(form, 1).PerformClick();
                // A valid apply writes IDNAME and MASK to the dock and reboots it once.
                Assert.Equal(new[] { "Desk", "255.255.0.0", "1" }, new[] { "IDNAME", "MASK", "REBOOTS" }.Select(k => DockValue("127.0.0.2", k)));

                OnDialog<SettingForm>(dlg =>
                {
                    Find<TextBox>(dlg, "tbox_mdIP").Text = "127.0.0.9";
                    // Changing the IP raises a confirmation, which is accepted with OK.
                    OnDialog<MessageForm>(msg => Click(msg, "btn_OK"));
                    Click(dlg, "btn_apply");
                });
                RowButton(form, 1).PerformClick();
                Assert.Equal("Desk", DockValue("127.0.0.9", "IDNAME"));
                // The IP record line names the dock's ID, MAC and SN and the old->new address.
                // TargetDockIP follows the dock to its new address.
                Assert.Contains("[ID]:Desk [MAC]:70:B3:D5:53:00:02 [SN]:SN-127.0.0.2 [Set IP]: 127.0.0.2->127.0.0.9", File.ReadAllText(SetupIni.IPRecordfilepath));
                Assert.Equal("127.0.0.9", SetupIni.GetIniStr("Scan", "TargetDockIP"));
            });
        }

        [Fact]
        public void AutoConnectDialogEditsTargetDockIpAndAutoStart()
        {
            Setup();
            WithDashboard(form =>
            {
                OnDialog<AutoConnectIPForm>(dlg =>
                {
                    // AutoStart and the target IP are both written only when btn_apply is clicked.
                    Find<CheckBox>(dlg, "AutoStart_checkBox").Checked = true;
                    Find<TextBox>(dlg, "tbox_mdAutoIP").Text = "127.0.0.3";
                    Click(dlg, "btn_apply");
                });
                Click(form, "btn_Setting");
                Assert.Equal("127.0.0.3", SetupIni.GetIniStr("Scan", "TargetDockIP"));
                Assert.True(SetupIni.GetIniBool("Scan", "AutoStart"));

                OnDialog<AutoConnectIPForm>(dlg =>
                {
                    Find<TextBox>(dlg, "tbox_mdAutoIP").Text = "127.0.0.4";
                    Click(dlg, "Check_Btn");
                });
                Assert.Equal(DialogResult.Cancel, AutoConnectIPForm.Show());
                Assert.Equal("127.0.0.3", SetupIni.GetIniStr("Scan", "TargetDockIP"));
            });
        }

        [Fact]
        public void AutoStartListsAndStartsTheTargetDock()
        {
            // Both Scan settings are present before the form opens, so the target dock must be
            // listed and started without any click.
            Setup("Scan/AutoStart=1", "Scan/TargetDockIP=127.0.0.2");
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            WithDashboard(form =>
            {
                // No wait is used: the row must already exist when the form is handed over.
                Assert.NotNull(Row(form, "127.0.0.2"));
                Assert.True(WaitFor(() => Row(form, "127.0.0.2")[3] == "Online" && RowButton(form, 0).Text == "Stop"));
                Assert.Equal("127.0.0.2", Servers("Connected"));
            });
        }

        [Fact]
        public void RemoveDropsTheSelectedDocksServerAndRow()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            WithDashboard(form =>
            {
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.2"));
                // Listing the dock registers its server in the background, so the test waits for
                // that before removing it.
                Assert.True(WaitFor(() => Servers("Registered") == "127.0.0.2"));
                Select(form, "127.0.0.2");
                Click(form, "button2_Remove");
                Assert.Null(Row(form, "127.0.0.2"));
                // Remove must clear both the row and the dock manager's IP list.
                Assert.Empty(form.mDockManagement.GetCurDockListIP());
                Assert.Equal("", Servers("Registered"));

                // Removed while its Stop waits to add the server back, a dock stays removed.
                Dock("127.0.0.3", "70:B3:D5:53:00:03");
                CDockHandler dock = form.mDockManagement.AddDockHandlerToList("127.0.0.3");
                form.AddDockListitem(dock);
                Select(form, "127.0.0.3");
                Button action = RowButton(form, 0);
                Assert.True(WaitFor(() => action.Text == "Start" && action.Enabled));
                action.PerformClick();
                Assert.True(WaitFor(() => action.Text == "Stop" && action.Enabled));
                action.PerformClick();
                // Stop has taken the server off the registered list; the remove below happens in
                // that window.
                Assert.True(WaitFor(() => Servers("Registered") == ""));
                Click(form, "button2_Remove");
                // The dock's state machine must settle in idle, with its server still not
                // registered.
                Assert.True(WaitFor(() => dock.mHandler.statehandler == CStateMachine.DockState.idle));
                Assert.Equal("", Servers("Registered"));
            });
        }

        [Fact]
        public void TrayIconRestoresTheWindowAndExitRemovesEveryServer()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:02");
            WithDashboard(form =>
            {
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.2"));
                Assert.True(WaitFor(() => Servers("Registered") == "127.0.0.2"));

                // Minimizing needs a window manager, which Xvfb lacks; the form goes to the tray
                // (hidden) as DockForm_SizeChanged leaves it.
                form.Hide();
                // The tray icon is a non-public field of DockForm, so it is read through
                // reflection.
                NotifyIcon tray = (NotifyIcon)typeof(DockForm).GetField("MLnotifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.True(tray.Visible);
                // OnMouseDoubleClick is not public, so it is invoked through reflection to stand
                // in for the user double-clicking the tray icon.
                typeof(NotifyIcon).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(tray, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
                Assert.True(WaitFor(() => form.Visible && form.WindowState == FormWindowState.Normal));
                System.Drawing.Rectangle area = Screen.PrimaryScreen.WorkingArea;
                // The restored window sits in the bottom-right corner of the working area. For
                // example, on a 1024×738 working area a 400×300 form is placed at (624, 438).
                Assert.Equal(new System.Drawing.Point(area.Width - form.Width, area.Height - form.Height), form.Location);

                // StopStateMachines is called before Exit, which then has to remove every
                // registered server.
                StopStateMachines(form);
                tray.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(x => x.Text == "Exit").PerformClick();
                Assert.True(WaitFor(() => form.IsDisposed || !form.Visible));
                Assert.Equal("", Servers("Registered"));
            });
        }

        [Fact]
        public void HubRemovalOfAStartedDockRunsTheRecoveryAndStartsItAgain()
        {
            Setup();
            // The third argument gives the dock a USB device with vendor 090c and product 768; the
            // PNPDeviceID checked below is built from these and the dock's SN.
            Dock("127.0.0.2", "70:B3:D5:53:00:02", "090c:768");
            WithDashboard(form =>
            {
                CDockHandler handler = form.mDockManagement.AddDockHandlerToList("127.0.0.2");
                form.AddDockListitem(handler);
                Select(form, "127.0.0.2");
                Assert.True(WaitFor(() => RowButton(form, 0).Enabled));
                RowButton(form, 0).PerformClick();
                CMLDock dock = handler.mDock;
                Assert.True(WaitFor(() => dock.mSM768 != null && Row(form, "127.0.0.2")[3] == "Online"));
                Assert.Equal("USB\\VID_090C&PID_768\\SN-127.0.0.2", dock.mSM768.PNPDeviceID);

                CMLPNPDevice hub = dock.mSM768;
                // Disconnecting the device plays the part of pulling it from the hub. The old
                // device object is kept in hub so the new one can be told apart.
                Assert.True(dock.mUSBservice.DisconnectDevice("090c", "768"));
                Assert.True(WaitFor(() => !hub.isConnected && form.mDockManagement.mUIstatemachine.isSMIRecoverTriggered));
                // Recovery is done when a new device object is attached, the dock is docking again
                // and the recovery flag has cleared.
                Assert.True(WaitFor(() => dock.mSM768 != null && dock.mSM768 != hub && dock.mCtrlInterface.isDocking
                    && !form.mDockManagement.mUIstatemachine.isSMIRecoverTriggered, 40000));
                Assert.Equal("127.0.0.2", Servers("Connected"));
                // After recovery the server is connected again and nothing is left in the
                // DeviceOff list.
                Assert.Equal("", Servers("DeviceOff"));
            });
        }

        [Fact]
        public void ColumnClickSortsTheRowsByMac()
        {
            Setup();
            Dock("127.0.0.2", "70:B3:D5:53:00:09");
            Dock("127.0.0.3", "70:B3:D5:53:00:01");
            WithDashboard(form =>
            {
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.2"));
                form.AddDockListitem(form.mDockManagement.AddDockHandlerToList("127.0.0.3"));
                ListView list = List(form);
                // The columns are clicked in the order 0, 2, 1, and each is clicked only once.
                foreach (int column in new[] { 0, 2, 1 })
                {
                    typeof(ListView).GetMethod("OnColumnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(list, new object[] { new ColumnClickEventArgs(column) });
                    Assert.Equal(new[] { "127.0.0.3", "127.0.0.2" }, list.Items.Cast<ListViewItem>().Select(x => x.SubItems[2].Text));
                }
            });
        }
    }
}
