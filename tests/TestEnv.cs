using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MediaServerCenter;
using MLDockLib;
using MLMSIIni;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test's own world: a temporary docks folder for the stand-ins (STUB_DOCKS) whose
    /// service runs with its virtual hub, and a Setting.ini from the embedded default with short
    /// delays, plus helpers that drive the dashboard on the test's thread.
    /// </summary>
    static class TestEnv
    {
        public static string Dir;

        public static string Docks { get { return Path.Combine(Dir, "docks"); } }

        public static void Setup(params string[] In_Settings)
        {
            Dir = Path.Combine(Path.GetTempPath(), "msc_tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Docks);
            Environment.SetEnvironmentVariable("STUB_DOCKS", Docks);
            // Relative paths, like the service's pipe file under Mono, land here.
            Environment.CurrentDirectory = Dir;
            Service("Running", "1");
            Service("VirtualHub", "1");
            SetupIni.Fullfilepath = Path.Combine(Dir, "Setting.ini");
            SetupIni.IPRecordfilepath = Path.Combine(Dir, "IPRecord.ini");
            File.WriteAllText(SetupIni.Fullfilepath, MediaServerCenter.Properties.Resources.Setting);
            Set("Setting", "CheckOnce=1", "StartDelay=1", "DelayCount=1", "deviceRecover2Delay=1");
            foreach (string item in In_Settings)
            {
                Set(item.Split('/')[0], item.Split('/')[1]);
            }
        }

        /// <summary>
        /// Sets key=value pairs in a Setting.ini section.
        /// </summary>
        public static void Set(string In_Section, params string[] In_Pairs)
        {
            foreach (string pair in In_Pairs)
            {
                SetupIni.SetIniStr(In_Section, pair.Split('=')[0], pair.Substring(pair.IndexOf('=') + 1));
            }
        }

        public static void Service(string In_Key, string In_Value)
        {
            CIfINI.SetIniStr("Service", In_Key, In_Value, Path.Combine(Docks, "usbservice.ini"));
        }

        public static string Servers(string In_Key)
        {
            return CIfINI.GetIniStr("Servers", In_Key, "", Path.Combine(Docks, "usbservice.ini"));
        }

        public static void Dock(string In_IP, string In_MAC, string In_Devices = "", params string[] In_Extra)
        {
            string file = Path.Combine(Docks, In_IP + ".ini");
            foreach (string pair in new[] { "IDNAME=Dock-" + In_IP, "MAC=" + In_MAC, "SN=SN-" + In_IP, "MASK=255.255.255.0",
                "MODE=STATIC", "USBV=U3", "DEVICES=" + In_Devices }.Concat(In_Extra))
            {
                CIfINI.SetIniStr("Dock", pair.Split('=')[0], pair.Substring(pair.IndexOf('=') + 1), file);
            }
        }

        public static string DockValue(string In_IP, string In_Key)
        {
            return CIfINI.GetIniStr("Dock", In_Key, null, Path.Combine(Docks, In_IP + ".ini"));
        }

        /// <summary>
        /// Pumps this thread's messages until In_Cond holds or In_Ms pass.
        /// </summary>
        public static bool WaitFor(Func<bool> In_Cond, int In_Ms = 30000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!In_Cond())
            {
                if (sw.ElapsedMilliseconds > In_Ms)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Runs In_Act on the next shown dialog of type T, from within its modal loop.
        /// </summary>
        public static void OnDialog<T>(Action<T> In_Act) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (form != null)
                {
                    timer.Stop();
                    In_Act(form);
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control In_Root, string In_Name) where T : Control
        {
            return (T)In_Root.Controls.Find(In_Name, true)[0];
        }

        public static void Click(Control In_Root, string In_Name)
        {
            Find<Button>(In_Root, In_Name).PerformClick();
        }

        /// <summary>
        /// Runs In_Test on a new dashboard, shown as Program shows it, and closes it after.
        /// </summary>
        public static void WithDashboard(Action<DockForm> In_Test)
        {
            DockForm form = new DockForm();
            Program.DkForm = form;
            form.Show();
            WaitFor(() => form.Visible);
            try
            {
                In_Test(form);
            }
            finally
            {
                if (!form.IsDisposed) CloseDashboard(form);
            }
        }

        /// <summary>
        /// Stops the dashboard's state machines, so that none takes a later test's commands from
        /// the queue all instances share or raises events on a closed form, and closes it.
        /// </summary>
        public static void CloseDashboard(DockForm In_Form)
        {
            StopStateMachines(In_Form);
            In_Form.Close();
        }

        public static void StopStateMachines(DockForm In_Form)
        {
            In_Form.mDockManagement.mUIstatemachine.StateMachineStop();
            foreach (string ip in In_Form.mDockManagement.GetCurDockListIP())
            {
                In_Form.mDockManagement.GetTargetDock(ip).mHandler.StateMachineStop();
            }
            // A pass already under way ends, and the UI changes it invokes are made.
            WaitFor(() => false, 500);
        }

        public static ListView List(DockForm In_Form)
        {
            return Find<ListView>(In_Form, "listView1_DeviceList");
        }

        /// <summary>
        /// The row's texts (ID, MAC, IP, status), or null when no row shows In_IP.
        /// </summary>
        public static string[] Row(DockForm In_Form, string In_IP)
        {
            ListViewItem item = List(In_Form).Items.Cast<ListViewItem>().FirstOrDefault(x => x.SubItems[2].Text == In_IP);
            return item == null ? null : item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text).ToArray();
        }

        public static void Select(DockForm In_Form, string In_IP)
        {
            List(In_Form).Items.Cast<ListViewItem>().First(x => x.SubItems[2].Text == In_IP).Selected = true;
            Application.DoEvents();
        }

        /// <summary>
        /// The row's Start/Stop button (Controls[0]) or its "..." setting button (Controls[1]).
        /// </summary>
        public static Button RowButton(DockForm In_Form, int In_Idx)
        {
            return (Button)List(In_Form).Controls[In_Idx];
        }
    }
}

namespace Tests
{
    /// <summary>
    /// All tests share one collection, so this runs once after the last. Mono closes the console
    /// before it runs the finalizers that still write to it (~CMLThread), which would end the run
    /// with a fatal error; from here on a failed console write is dropped.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppCollection>, IDisposable
    {
        public void Dispose()
        {
            Console.SetOut(new ForgivingWriter(Console.Out));
        }

        private class ForgivingWriter : TextWriter
        {
            private readonly TextWriter mOut;

            public ForgivingWriter(TextWriter In_Out) { mOut = In_Out; }

            public override System.Text.Encoding Encoding { get { return mOut.Encoding; } }

            public override void Write(char value)
            {
                try { mOut.Write(value); } catch (Exception) { }
            }

            public override void Write(string value)
            {
                try { mOut.Write(value); } catch (Exception) { }
            }
        }
    }
}
