/*
 * Runs a tray-resident window that lists network docks, lets the user add, remove, scan for, start
 * and stop them, and mirrors their state from a CMLDockManagement instance. The constructor builds
 * the controls and reads INI settings. It can add the configured target dock before the manager
 * starts, then starts the manager and queues a forced start for that dock. State machine events
 * arrive through UIProcessStateEvent, wait until the window has been shown, and reach the list
 * through UpdateDockItem, which marshals each change onto the UI thread. Row actions use one pair
 * of overlay buttons that follow the selected row. Static curIP and curID carry the selected dock
 * to the settings window through GetCurIP and GetCurID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MLDockLib;
using MLDockCtrl;

namespace MediaServerCenter
{
    /// <summary>
    /// Tray dashboard. Each list row is one dock, keyed by the IP text in its Idx_IP column. The
    /// Idx_Button and Idx_ButtonSetting columns hold no text: the shared btn and btnSetting
    /// buttons are laid over the selected row instead.
    /// </summary>
    public class DockForm : Form
    {
        /// <summary>
        /// IP of the row selected when btnSetting_Click ran, read through GetCurIP. It becomes an
        /// empty string when no row was selected.
        /// </summary>
        public static string curIP;
        /// <summary>
        /// ID name of that dock from CDockInfo.GetDockIDName. It keeps its earlier value when
        /// btnSetting_Click returns before the lookup.
        /// </summary>
        public static string curID;
        public static bool isSettingPIKA;
        /// <summary>
        /// Read from FormSetting/DockForm_Hide by GetIniSetting. When true, the window hides itself
        /// right after being shown and on a double click on its surface, leaving the tray icon as
        /// the way back.
        /// </summary>
        public bool LF_Hidden = false;
        /// <summary>
        /// Installed as the list's ListViewItemSorter in the constructor. ListViewSorting sets its
        /// column and order before each Sort call.
        /// </summary>
        private DockForm.ListViewColumnSorter lvwColumnSorter;
        private System.ComponentModel.IContainer components;
        private ListView listView1_DeviceList;
        private ColumnHeader columnHeader_Device;
        private ColumnHeader columnHeader_Button;
        private ColumnHeader columnHeader_Status;
        private ColumnHeader columnHeader_Name;
        private Panel Panel_Status;
        private Panel panel_Control;
        private Button btn_scan;
        private Button button2_Add;
        private Button button2_Remove;
        private TextBox textBox_info;
        private Button btn_Setting;
        private NotifyIcon MLnotifyIcon;
        private ContextMenuStrip MLMenuStrip;
        private ColumnHeader columnHeader_MAC;
        private ColumnHeader columnHeader_Setting;
        /// <summary>
        /// Owns the dock handlers, the scan state machine and the command queue. Every dock action
        /// in this form goes through it, with the dock's IP string as the key.
        /// </summary>
        public CMLDockManagement mDockManagement = new CMLDockManagement();
        /// <summary>
        /// Taken, with a 100 ms timeout, only by button2_Remove_Click around removing a handler and
        /// its row. If the wait fails, nothing is removed.
        /// </summary>
        private Mutex listView1_DeviceList_mutex = new Mutex();
        /// <summary>
        /// Single Start/Stop button that is moved over the Action cell of whichever row is
        /// selected. Its current text decides which command button_Click sends.
        /// </summary>
        private Button btn = new Button();
        /// <summary>
        /// Single settings button laid over the Setting cell of the selected row. Its text is
        /// always three dots.
        /// </summary>
        private Button btnSetting = new Button();
        /// <summary>
        /// Set once the window is shown. State machine events wait for it, so that every UI change
        /// they make goes through Invoke on the UI thread.
        /// </summary>
        private ManualResetEvent mFormShown = new ManualResetEvent(false);

        /// <summary>
        /// Signature ButtonStatus uses to re-invoke itself on the button's owning thread.
        /// </summary>
        private delegate void ButtonStatusHander(Button btn, bool status);
        /// <summary>
        /// Order matters. The sorter is installed before any row is added. GetIniSetting runs
        /// before the window can be shown, so DockForm_Shown sees LF_Hidden. AutoConnect_A adds the
        /// target row before InitialCMLDock starts the manager. AutoConnect_B, which selects
        /// Items[0] and queues the start, runs only after that.
        /// </summary>
        public DockForm()
        {
            this.InitializeComponent();
            this.Text = Application.ProductName;
            Console.WriteLine(Application.ProductName);
            this.lvwColumnSorter = new DockForm.ListViewColumnSorter();
            this.listView1_DeviceList.ListViewItemSorter = this.lvwColumnSorter;
            this.SetupForm();
            this.SetupNotifyIcon();
            this.GetIniSetting();
            this.AutoConnect_A();
            this.InitialCMLDock();
            this.AutoConnect_B();
        }
        /// <summary>
        /// Adds the dock named by Scan/TargetDockIP to the manager and the list, but only when
        /// Scan/AutoStart is true and the trimmed IP is not blank. For example, if that IP already
        /// appears in a row's IP column, the loop returns and no second handler is created.
        /// </summary>
        private void AutoConnect_A()
        {
            Console.WriteLine("[INFO] AutoConnect");
            if (!SetupIni.GetIniBool("Scan", "AutoStart"))
            {
                Console.WriteLine("");
                return;
            }
            string targetDockIP = SetupIni.GetIniStr("Scan", "TargetDockIP").Trim();
            if (targetDockIP == "")
            {
                Console.WriteLine("");
                return;
            }
            if (this.listView1_DeviceList.Items.Count > 0)
            {
                for (int i = 0; i < this.listView1_DeviceList.Items.Count; i++)
                {
                    // A dock already listed is not added a second time.
                    if (targetDockIP == this.listView1_DeviceList.Items[i].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text)
                    {
                        return;
                    }
                }
            }
            CDockHandler newDockHandler = this.mDockManagement.AddDockHandlerToList(targetDockIP);
            this.AddDockListitem(newDockHandler);
        }
        /// <summary>
        /// Repeats the AutoStart and TargetDockIP checks and selects the first row so the overlay
        /// buttons move there. It then waits 500 + 1000 = 1500 ms on the constructor's thread and
        /// queues a forced start for the target dock.
        /// </summary>
        private void AutoConnect_B()
        {
            if (!SetupIni.GetIniBool("Scan", "AutoStart"))
            {
                Console.WriteLine("");
                return;
            }
            string targetDockIP = SetupIni.GetIniStr("Scan", "TargetDockIP").Trim();
            if (targetDockIP == "")
            {
                Console.WriteLine("");
                return;
            }
            this.listView1_DeviceList.Items[0].Selected = true;
            Thread.Sleep(500);
            Thread.Sleep(1000);
            // Clearing IsAviable makes the next UpdateBtn or Update_btnSetting call disable the
            // overlay buttons while the start is pending.
            this.mDockManagement.GetTargetDock(targetDockIP).mDock.mCtrlInterface.IsAviable = false;
            CUICmdMessage cUICmdMessage = new CUICmdMessage();
            cUICmdMessage.DockIP = targetDockIP;
            cUICmdMessage.mUICtrlCmd = UICtrlCmd.start;
            cUICmdMessage.IsForce = true;
            // PutTask returns false when the command is not queued; that case is only logged, and
            // the row is not changed.
            if (!this.mDockManagement.PutTask(cUICmdMessage))
            {
                Console.WriteLine("Send cmd fail: Dock: " + targetDockIP + " " + cUICmdMessage.mUICtrlCmd);
            }
        }
        /// <summary>
        /// A 1×36 image list makes every row 36 pixels high, which leaves room for a 29-pixel
        /// button placed 4 pixels below the cell top (4 + 29 = 33). Both buttons become child
        /// controls of the list, so their Location is relative to the list's client area and they
        /// scroll with it.
        /// </summary>
        private void DockForm_Load(object sender, EventArgs e)
        {
            ImageList imageList = new ImageList();
            imageList.ImageSize = new System.Drawing.Size(1, 36);
            this.listView1_DeviceList.SmallImageList = imageList;
            this.btn.Visible = false;
            this.btn.Text = "...";
            this.btn.Click += new EventHandler(this.button_Click);
            this.btnUISettings();
            this.listView1_DeviceList.Controls.Add(this.btn);
            this.btnSetting.Visible = false;
            this.btnSetting.Text = "...";
            this.btnSetting.Click += new EventHandler(this.btnSetting_Click);
            this.btnSettingUISettings();
            this.listView1_DeviceList.Controls.Add(this.btnSetting);
        }
        /// <summary>
        /// Uses the Scan button's font family at 9 pt bold with a flat 66×29 style. The
        /// EnabledChanged handler hooked here restyles the button whenever UpdateBtn or
        /// button_Click changes Enabled.
        /// </summary>
        private void btnUISettings()
        {
            System.Drawing.Font font = new System.Drawing.Font(new System.Drawing.FontFamily(this.btn_scan.Font.Name), 9f, System.Drawing.FontStyle.Bold);
            this.btn.Font = font;
            this.btn.Size = new System.Drawing.Size(66, 29);
            this.btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btn.Cursor = Cursors.Hand;
            this.btn.AutoSize = false;
            this.btn.FlatStyle = FlatStyle.Flat;
            this.btn.FlatAppearance.BorderSize = 2;
            this.btn.BackColor = System.Drawing.Color.Gray;
            this.btn.ForeColor = System.Drawing.Color.GhostWhite;
            this.btn.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.GhostWhite;
            this.btn.EnabledChanged += new EventHandler(this.btn_EnabledChanged);
        }
        /// <summary>
        /// Same styling as btnUISettings, but with a square 29×29 size for the settings button.
        /// </summary>
        private void btnSettingUISettings()
        {
            System.Drawing.Font font = new System.Drawing.Font(new System.Drawing.FontFamily(this.btn_scan.Font.Name), 9f, System.Drawing.FontStyle.Bold);
            this.btnSetting.Font = font;
            this.btnSetting.Size = new System.Drawing.Size(29, 29);
            this.btnSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnSetting.Cursor = Cursors.Hand;
            this.btnSetting.AutoSize = false;
            this.btnSetting.FlatStyle = FlatStyle.Flat;
            this.btnSetting.FlatAppearance.BorderSize = 2;
            this.btnSetting.BackColor = System.Drawing.Color.Gray;
            this.btnSetting.ForeColor = System.Drawing.Color.GhostWhite;
            this.btnSetting.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnSetting.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
            this.btnSetting.FlatAppearance.MouseDownBackColor = System.Drawing.Color.GhostWhite;
            this.btnSetting.EnabledChanged += new EventHandler(this.btnSetting_EnabledChanged);
        }
        /// <summary>
        /// When enabled, restores the colors set in btnUISettings. When disabled, sets fixed RGB
        /// colors for the back, fore and border, and leaves the hover and press colors as they
        /// were.
        /// </summary>
        private void btn_EnabledChanged(object sender, System.EventArgs e)
        {
            if (this.btn.Enabled)
            {
                this.btn.BackColor = System.Drawing.Color.Gray;
                this.btn.ForeColor = System.Drawing.Color.GhostWhite;
                this.btn.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
                this.btn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
                this.btn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.GhostWhite;
                return;
            }
            this.btn.BackColor = System.Drawing.Color.FromArgb(111, 113, 112);
            this.btn.ForeColor = System.Drawing.Color.FromArgb(196, 190, 182);
            this.btn.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(111, 113, 112);
        }
        /// <summary>
        /// Same restyling as btn_EnabledChanged, applied to btnSetting.
        /// </summary>
        private void btnSetting_EnabledChanged(object sender, System.EventArgs e)
        {
            if (this.btnSetting.Enabled)
            {
                this.btnSetting.BackColor = System.Drawing.Color.Gray;
                this.btnSetting.ForeColor = System.Drawing.Color.GhostWhite;
                this.btnSetting.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
                this.btnSetting.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Silver;
                this.btnSetting.FlatAppearance.MouseDownBackColor = System.Drawing.Color.GhostWhite;
                return;
            }
            this.btnSetting.BackColor = System.Drawing.Color.FromArgb(111, 113, 112);
            this.btnSetting.ForeColor = System.Drawing.Color.FromArgb(196, 190, 182);
            this.btnSetting.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(111, 113, 112);
        }
        /// <summary>
        /// Sends start or stop to the selected dock, based on the button's current text, then flips
        /// the text at once. For example, the text Start queues UICtrlCmd.start, shows Stop and
        /// writes two lines to the info box. The dock's IsAviable is cleared, so a later UpdateBtn
        /// keeps the button disabled.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (this.listView1_DeviceList.SelectedItems.Count == 0)
            {
                Console.Write("button_Click=NoItem");
                return;
            }
            // Disabling before the command is queued stops a second click from sending another
            // command for the same row.
            this.btn.Enabled = false;
            string dockIP = this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text;
            Console.WriteLine("CKVM: " + dockIP + " start/stop");
            CUICmdMessage cUICmdMessage = new CUICmdMessage();
            cUICmdMessage.DockIP = dockIP;
            this.mDockManagement.GetTargetDock(dockIP).mDock.mCtrlInterface.IsAviable = false;
            if (this.btn.Text == "Start")
            {
                cUICmdMessage.mUICtrlCmd = UICtrlCmd.start;
                this.btn.Text = "Stop";
                this.textBox_info.AppendText("CKVM ip: " + dockIP + " Start\r\n");
                this.textBox_info.AppendText("Please Wait For Connecting...\r\n");
            }
            else
            {
                cUICmdMessage.mUICtrlCmd = UICtrlCmd.stop;
                this.btn.Text = "Start";
                this.textBox_info.AppendText("CKVM ip: " + dockIP + " Stop\r\n");
                this.textBox_info.AppendText("Please Wait For Disconnect...\r\n");
            }
            if (!this.mDockManagement.PutTask(cUICmdMessage))
            {
                Console.WriteLine("Send cmd fail: Dock: " + dockIP + " " + cUICmdMessage.mUICtrlCmd);
            }
        }
        /// <summary>
        /// Stores the selected dock's IP and ID name in the static fields and opens SettingForm.
        /// With no selection, both fields become empty and the form still opens. An IP that is
        /// empty or starts with Exception, or an ID lookup that starts with Exception, returns
        /// before the form opens.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e)
        {
            Console.WriteLine("[Info] btnSetting_Click");
            if (this.listView1_DeviceList.SelectedItems.Count < 1)
            {
                DockForm.curIP = "";
                DockForm.curID = "";
            }
            else
            {
                DockForm.curIP = this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text;
                if (DockForm.curIP.StartsWith("Exception") || DockForm.curIP == "")
                {
                    return;
                }
                DockForm.curID = CDockInfo.GetDockIDName(DockForm.curIP);
                if (DockForm.curID.StartsWith("Exception"))
                {
                    return;
                }
            }
            SettingForm.Show();
        }
        /// <summary>
        /// Both updates do nothing when no row is selected;
        /// listView1_DeviceList_ItemSelectionChanged hides the buttons in that case.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateBtn();
            this.Update_btnSetting();
        }
        /// <summary>
        /// Places btn 12 pixels right of and 4 pixels below the selected row's Action cell. The
        /// column widths 176 + 160 + 129 + 112 put that cell's left edge at 577, so a row whose top
        /// is 40 gets the button at (589, 44). Text and Enabled come from the dock's status. When
        /// GetSelectedDockStatus returns null, the button keeps its previous text and state but is
        /// still shown.
        /// </summary>
        private void UpdateBtn()
        {
            if (this.listView1_DeviceList.SelectedItems.Count > 0)
            {
                this.btn.Location = new System.Drawing.Point(this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_Button].Bounds.Left + 12, this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_Button].Bounds.Top + 4);
                string dockIP = this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text;
                CUICtrlIF cUICtrlIF = this.mDockManagement.GetSelectedDockStatus(dockIP);
                if (cUICtrlIF != null)
                {
                    this.btn.Text = (cUICtrlIF.isDocking ? "Stop" : "Start");
                    this.btn.Enabled = cUICtrlIF.IsAviable;
                }
                this.btn.Visible = true;
            }
        }
        /// <summary>
        /// Same placement as UpdateBtn for the Setting cell, with a 16-pixel offset. That cell
        /// starts at 577 + 90 = 667, so the button's left edge is 683. Enabled follows the dock's
        /// IsAviable.
        /// </summary>
        private void Update_btnSetting()
        {
            if (this.listView1_DeviceList.SelectedItems.Count > 0)
            {
                this.btnSetting.Location = new System.Drawing.Point(this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_ButtonSetting].Bounds.Left + 16, this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_ButtonSetting].Bounds.Top + 4);
                string dockIP = this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text;
                CUICtrlIF cUICtrlIF = this.mDockManagement.GetSelectedDockStatus(dockIP);
                if (cUICtrlIF != null)
                {
                    this.btnSetting.Text = "...";
                    this.btnSetting.Enabled = cUICtrlIF.IsAviable;
                }
                this.btnSetting.Visible = true;
            }
        }
        /// <summary>
        /// Puts the window in the bottom-right corner of the primary screen's working area and
        /// keeps it out of the taskbar. Manual start position replaces the CenterScreen set in
        /// InitializeComponent, so the computed Location is used. The Shown hook is what releases
        /// events waiting in UIProcessStateEvent.
        /// </summary>
        private void SetupForm()
        {
            this.Text = Application.ProductName;
            base.Icon = Properties.Resources.Obvivan_logo_256x256;
            Console.WriteLine("Local UserName : " + Environment.UserName);
            base.StartPosition = FormStartPosition.Manual;
            base.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Width - base.Width, Screen.PrimaryScreen.WorkingArea.Height - base.Height);
            base.ShowInTaskbar = false;
            base.Opacity = 0.95;
            base.Shown += new EventHandler(this.DockForm_Shown);
        }
        /// <summary>
        /// mFormShown is set first, so waiting state events can go on even when LF_Hidden hides the
        /// window again right after.
        /// </summary>
        private void DockForm_Shown(object sender, System.EventArgs e)
        {
            this.mFormShown.Set();
            this.Visible = true;
            if (this.LF_Hidden)
            {
                this.Visible = false;
            }
        }
        /// <summary>
        /// Assigns a new NotifyIcon on the components container, so Dispose releases it with the
        /// form. Then sets its text and icon and adds an Exit menu item that closes the form.
        /// </summary>
        private void SetupNotifyIcon()
        {
            this.MLnotifyIcon = new NotifyIcon(this.components);
            this.MLnotifyIcon.Text = this.ProductName;
            Console.WriteLine("ProductName: " + this.ProductName);
            this.MLnotifyIcon.Icon = Properties.Resources.Obvivan_logo_256x256;
            this.MLnotifyIcon.MouseDoubleClick += new MouseEventHandler(this.MLnotifyIcon_MouseDoubleClick);
            this.MLnotifyIcon.Visible = true;
            this.MLnotifyIcon.ContextMenuStrip = this.MLMenuStrip;
            this.MLMenuStrip.Items.Add("Exit", null, new EventHandler(this.ExitToolStripMenuItem_Click));
        }
        private void GetIniSetting()
        {
            this.LF_Hidden = SetupIni.GetIniBool("FormSetting", "DockForm_Hide");
        }
        /// <summary>
        /// Only a left double click restores the window. The bottom-right position is recomputed
        /// from the current working area before the window is activated.
        /// </summary>
        private void MLnotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                base.Show();
                this.Visible = true;
                base.WindowState = FormWindowState.Normal;
                base.Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Width - base.Width, Screen.PrimaryScreen.WorkingArea.Height - base.Height);
                this.Visible = true;
                base.Activate();
            }
        }
        /// <summary>
        /// Closing raises FormClosing, which tells the dock manager to shut down.
        /// </summary>
        private void ExitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            base.Close();
        }
        /// <summary>
        /// Registers UIProcessStateEvent for the manager's state machine events. Events raised from
        /// now on block in that handler until the window has been shown.
        /// </summary>
        private void InitialCMLDock()
        {
            this.mDockManagement.start(new EventHandler<CStateMachineInfo>(this.UIProcessStateEvent));
        }
        /// <summary>
        /// Lets the manager stop its work during closing; the close is never cancelled here.
        /// </summary>
        private void DockForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Console.WriteLine("-------------------------------Closing this App-------------------------------");
            this.mDockManagement.FormClose();
        }
        /// <summary>
        /// Has the manager rebuild its lists, adds rows for ListDock2Add and updates the status
        /// text for ListDock2StatusChanged. When any status changed, it re-sorts and repositions
        /// the overlay buttons once. It finally re-enables Scan through ButtonStatus, which
        /// marshals to the UI thread when called from elsewhere.
        /// </summary>
        public void UpdateScanResult()
        {
            this.mDockManagement.UpdateDockList();
            if (this.mDockManagement.ListDock2Add.Count > 0)
            {
                this.ShowNetworkListToUI(this.mDockManagement.ListDock2Add, DockForm.UI_DockUIEvent.AddDock);
            }
            if (this.mDockManagement.ListDock2StatusChanged.Count > 0)
            {
                // A failure while writing status text is logged, and the button update after it
                // still runs.
                try
                {
                    this.ShowNetworkListToUI(this.mDockManagement.ListDock2StatusChanged, DockForm.UI_DockUIEvent.UpdateStatus);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ListDock2StatusChanged.Count > 0 ; e.Message: " + ex.Message);
                }
                this.UpdateDockItem(DockForm.UI_DockUIEvent.UpdateButton, null);
            }
            if (!this.btn_scan.Enabled)
            {
                ButtonStatus(this.btn_scan, true);
            }
        }
        /// <summary>
        /// Adds every IP returned by UpdateDockList_ScanBtn and then moves the state machine to
        /// idle. An empty ExistsDock or an empty result list leaves the state unchanged.
        /// </summary>
        public void UpdateResult_Scanbtn()
        {
            if (!this.mDockManagement.mUIstatemachine.ExistsDock.Any())
            {
                Console.WriteLine("ExistsDock is Empty");
                return;
            }
            System.Collections.Generic.List<string> newDockIPs = this.mDockManagement.UpdateDockList_ScanBtn();
            if (newDockIPs.Count <= 0)
            {
                return;
            }
            foreach (string newDockIP in newDockIPs)
            {
                CDockHandler newDockHandler = this.mDockManagement.AddDockHandlerToList(newDockIP);
                this.UpdateDockItem(DockForm.UI_DockUIEvent.AddDock, newDockHandler);
            }
            this.mDockManagement.mUIstatemachine.SetState(CStateMachine.DockState.idle);
        }
        /// <summary>
        /// Shared handler for the manager's events and for each dock handler's events subscribed in
        /// AddDockListitem. The sender argument is not used.
        /// </summary>
        public void UIProcessStateEvent(object CMLUIStateMachine, CStateMachineInfo e)
        {
            // The first scan can end before the window exists; its event waits for the window.
            this.mFormShown.WaitOne();
            this.UIEventProcess(e);
        }
        /// <summary>
        /// ScanDone refreshes the list from the scan results. If isScanBtn is set, it also adds the
        /// Scan-button results and clears that flag, then puts back the Scan text on the UI thread.
        /// Status, start and stop events update that dock's row and the overlay buttons. Other
        /// events are only logged.
        /// </summary>
        private void UIEventProcess(CStateMachineInfo In_Event)
        {
            if (In_Event.Event == CStateMachineEvent.ScanDone)
            {
                this.UpdateScanResult();
                if (this.mDockManagement.mUIstatemachine.isScanBtn)
                {
                    this.UpdateResult_Scanbtn();
                    this.mDockManagement.mUIstatemachine.isScanBtn = false;
                }
                this.Invoke(new MethodInvoker(delegate()
                {
                    this.btn_scan.Text = "Scan";
                }));
                return;
            }
            if (In_Event.Event == CStateMachineEvent.DockStatusUpdate || In_Event.Event == CStateMachineEvent.DockStart || In_Event.Event == CStateMachineEvent.DockStop)
            {
                Console.WriteLine("----------------" + In_Event.Event + " Event Start------------------");
                Console.WriteLine(In_Event.Event + " IP : " + In_Event.DockIP);
                Console.WriteLine(this.mDockManagement.GetCurDockStatus(In_Event.DockIP));
                this.UpdateDockItem(DockForm.UI_DockUIEvent.UpdateStatus, this.mDockManagement.GetTargetDock(In_Event.DockIP));
                this.UpdateDockItem(DockForm.UI_DockUIEvent.UpdateButton, null);
                Console.WriteLine("----------------" + In_Event.Event + " Event End--------------------");
                return;
            }
            Console.WriteLine("UIEventProcess: Undefined:" + In_Event.ToString());
        }
        /// <summary>
        /// Wraps each change in an Action that runs through the list's Invoke when called off the
        /// UI thread, or directly otherwise. Callers on any thread can therefore come through here.
        /// RemoveDock builds an empty action, and an unknown event returns before anything runs.
        /// </summary>
        private void UpdateDockItem(DockForm.UI_DockUIEvent dockUIEvent, CDockHandler In_Dock = null)
        {
            Action action;
            switch (dockUIEvent)
            {
                case DockForm.UI_DockUIEvent.AddDock:
                    Console.WriteLine("UI_DockUIEvent.AddDock");
                    action = delegate ()
                   {
                       this.AddDockListitem(In_Dock);
                   };
                    break;
                case DockForm.UI_DockUIEvent.RemoveDock:
                    Console.WriteLine("UI_DockUIEvent.RemoveDock");
                    action = delegate
                    {
                    };
                    break;
                case DockForm.UI_DockUIEvent.UpdateStatus:
                    Console.WriteLine("UI_DockUIEvent.UpdateStatus");
                    action = delegate ()
                   {
                       this.ChangeSubItemText(In_Dock);
                   };
                    break;
                // The buttons are hidden before sorting because the sort can move the selected
                // row. UpdateBtn and Update_btnSetting then place them over that row's new cell
                // bounds.
                case DockForm.UI_DockUIEvent.UpdateButton:
                    Console.WriteLine("UI_DockUIEvent.UpdateButton");
                    action = delegate ()
                   {
                       this.btnSetting.Visible = false;
                       this.btn.Visible = false;
                       this.ListViewSorting();
                       this.UpdateBtn();
                       this.Update_btnSetting();
                   };
                    break;
                default:
                    Console.WriteLine("UI_DockUIEvent: Undefined");
                    return;
            }
            if (this.listView1_DeviceList.InvokeRequired)
            {
                this.listView1_DeviceList.Invoke(action);
                return;
            }
            action();
        }
        /// <summary>
        /// Every row whose IP text equals the dock's IP gets the new status text and a line in the
        /// info box. Only an Offline-to-Online change reloads the ID name and MAC from the dock,
        /// and MediaNode is shown when the ID name is blank.
        /// </summary>
        private void ChangeSubItemText(CDockHandler In_Dock)
        {
            for (int i = 0; i < this.listView1_DeviceList.Items.Count; i++)
            {
                if (In_Dock.mDock.DockIP == this.listView1_DeviceList.Items[i].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text)
                {
                    System.Windows.Forms.ListViewItem.ListViewSubItem statusSubItem = this.listView1_DeviceList.Items[i].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_status];
                    // Status text comes from the English row of arry_status, indexed by the USB
                    // server status value.
                    string newStatus = CMLUIUX.arry_status[(int)CMLUIUX.Message_languageIdx.English, (int)In_Dock.mDock.mUSBServer.mStatus];
                    string oldStatus = statusSubItem.Text;
                    statusSubItem.Text = newStatus;
                    if (newStatus == "Online" && oldStatus == "Offline")
                    {
                        System.Windows.Forms.ListViewItem.ListViewSubItem idSubItem = this.listView1_DeviceList.Items[i].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_Name];
                        string dockIDName = CDockInfo.GetDockIDName(In_Dock.mDock.DockIP);
                        if (dockIDName.Trim() == "")
                        {
                            dockIDName = "MediaNode";
                        }
                        idSubItem.Text = dockIDName;
                        System.Windows.Forms.ListViewItem.ListViewSubItem macSubItem = this.listView1_DeviceList.Items[i].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_MAC];
                        string mac = CDockInfo.Get_ETHDock_SYSConfigs(In_Dock.mDock.DockIP, "MAC");
                        Console.WriteLine(In_Dock.mDock.DockIP + "MAC=" + mac);
                        if (mac.Trim() == "")
                        {
                            // A MAC that is only whitespace is stored as empty text.
                            mac = "";
                        }
                        macSubItem.Text = mac;
                    }
                    string dockIP = this.listView1_DeviceList.Items[i].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text;
                    this.textBox_info.AppendText(dockIP + " Status Changed: " + CMLUIUX.arry_status[(int)CMLUIUX.Message_languageIdx.English, (int)In_Dock.mDock.mUSBServer.mStatus] + "\r\n");
                }
            }
        }
        /// <summary>
        /// Applies one UI event to each handler in list order. UpdateDockItem marshals each item
        /// separately.
        /// </summary>
        private void ShowNetworkListToUI(System.Collections.Generic.List<CDockHandler> In_List, DockForm.UI_DockUIEvent listUIEvent)
        {
            Console.WriteLine("ShowNetworkListToUI " + listUIEvent);
            foreach (CDockHandler dockItem in In_List)
            {
                this.UpdateDockItem(listUIEvent, dockItem);
            }
        }
        /// <summary>
        /// Builds a row whose six texts follow UI_DockListitemIdx, leaving the two button columns
        /// empty for the overlays. It subscribes the form to this dock's state machine events. It
        /// writes straight to the list, so it runs on the UI thread; callers elsewhere use
        /// UpdateDockItem.
        /// </summary>
        public void AddDockListitem(CDockHandler In_Dock)
        {
            System.Windows.Forms.ListViewItem listViewItem = new System.Windows.Forms.ListViewItem(new string[]
            {
                In_Dock.mDock.Name,
                In_Dock.mDock.MAC,
                In_Dock.mDock.DockIP,
                CMLUIUX.arry_status[(int)CMLUIUX.Message_languageIdx.English, (int)In_Dock.mDock.mUSBServer.mStatus],
                "",
                ""
            });
            // Lets each cell keep its own style rather than the row's.
            listViewItem.UseItemStyleForSubItems = false;
            this.listView1_DeviceList.Items.Add(listViewItem);
            In_Dock.mHandler.StateMachineEventHandler += new System.EventHandler<CStateMachineInfo>(this.UIProcessStateEvent);
            this.UpdateDockItem(DockForm.UI_DockUIEvent.UpdateButton, null);
            this.textBox_info.AppendText("Find Device: " + In_Dock.mDock.Name + "\r\n");
            this.textBox_info.AppendText("IP: " + In_Dock.mDock.DockIP + "\r\n");
            this.textBox_info.AppendText("Status: " + CMLUIUX.arry_status[(int)CMLUIUX.Message_languageIdx.English, (int)In_Dock.mDock.mUSBServer.mStatus] + "\r\n");
            this.listView1_DeviceList.Focus();
            // The sort done by UpdateDockItem above leaves the row with the smallest MAC text at
            // Items[0], which need not be the row just added. Selecting it places the overlay
            // buttons.
            this.listView1_DeviceList.Items[0].Selected = true;
        }
        /// <summary>
        /// Disables Scan and starts a ping scan. The button is re-enabled in UpdateScanResult, and
        /// its text is put back when the ScanDone event is handled.
        /// </summary>
        private void btn_scan_Click(object sender, EventArgs e)
        {
            this.btn_scan.Text = "Scaning...";
            ButtonStatus(this.btn_scan, false);
            this.mDockManagement.ScanByPing();
        }
        /// <summary>
        /// Sets Enabled on the button's owning thread. From another thread it re-invokes itself
        /// through Invoke, which waits for the UI thread to run it.
        /// </summary>
        public static void ButtonStatus(Button btn, bool status)
        {
            if (btn.InvokeRequired)
            {
                DockForm.ButtonStatusHander method = new DockForm.ButtonStatusHander(DockForm.ButtonStatus);
                btn.Invoke(method, new object[] { btn, status });
                return;
            }
            btn.Enabled = status;
        }
        /// <summary>
        /// MultiSelect is off, so the count is 0 or 1. On 0, both overlay buttons are hidden so
        /// they do not sit over a row that is no longer selected.
        /// </summary>
        private void listView1_DeviceList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (this.listView1_DeviceList.SelectedItems.Count == 1)
            {
                return;
            }
            this.btn.Visible = false;
            this.btnSetting.Visible = false;
        }
        /// <summary>
        /// Ignored while the state machine reports an IP scan. AddIPForm receives the current IP
        /// list. Only when it reports isInputIP is its inputIP added to the manager and shown as a
        /// new row.
        /// </summary>
        private void button2_Add_Click(object sender, System.EventArgs e)
        {
            Console.WriteLine("1.button2_Add_Click");
            if (this.mDockManagement.mUIstatemachine.isScanip)
            {
                Console.WriteLine("2.scaningIP&MAC//scanip=true");
                return;
            }
            string inputIP = "";
            using (MLDockLib.AddIPForm addIPForm = new MLDockLib.AddIPForm())
            {
                addIPForm.TopMost = true;
                addIPForm.StartPosition = FormStartPosition.CenterScreen;
                addIPForm.cDockIPList = this.mDockManagement.GetCurDockListIP();
                addIPForm.ShowDialog();
                if (!addIPForm.isInputIP)
                {
                    Console.WriteLine("button2_Add_Click: Cancel to add");
                    return;
                }
                inputIP = addIPForm.inputIP;
            }
            this.AddDockListitem(this.mDockManagement.AddDockHandlerToList(inputIP));
        }
        /// <summary>
        /// Ignored during an IP scan or with no selection. UIupdateInterval_Stop and
        /// UIupdateInterval_Start bracket the removal. The start still runs when the 100 ms mutex
        /// wait fails and nothing is removed.
        /// </summary>
        private void button2_Remove_Click(object sender, System.EventArgs e)
        {
            Console.WriteLine("1.button2_Remove_Click");
            if (this.mDockManagement.mUIstatemachine.isScanip)
            {
                Console.WriteLine("2.scaningIP&MAC//scanip=true");
                return;
            }
            if (this.listView1_DeviceList.SelectedItems.Count == 0)
            {
                Console.WriteLine("button_Click//this sould controls in listview");
                return;
            }
            this.mDockManagement.UIupdateInterval_Stop();
            if (this.listView1_DeviceList_mutex.WaitOne(100))
            {
                // The handler is removed first because the IP text is read from the selected row,
                // which the next line deletes.
                this.mDockManagement.RemoveDock_ByIP(this.listView1_DeviceList.SelectedItems[0].SubItems[(int)DockForm.UI_DockListitemIdx.Idx_IP].Text);
                this.listView1_DeviceList.SelectedItems[0].Remove();
                this.listView1_DeviceList_mutex.ReleaseMutex();
            }
            else
            {
                Console.WriteLine("isScaning");
            }
            this.mDockManagement.UIupdateInterval_Start();
        }
        /// <summary>
        /// Cancels every width change and keeps the current width. Column widths therefore stay as
        /// set in InitializeComponent, and the fixed cell offsets used by UpdateBtn stay valid.
        /// </summary>
        private void listView1_DeviceList_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            e.Cancel = true;
            e.NewWidth = this.listView1_DeviceList.Columns[e.ColumnIndex].Width;
        }
        private void listView1_DeviceList_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
        }
        private void listView1_DeviceList_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // SortColumn is always Idx_MAC after any sort, so clicking the MAC column does nothing
            // and clicking any other column re-sorts by MAC.
            if (e.Column == this.lvwColumnSorter.SortColumn)
            {
                return;
            }
            this.ListViewSorting();
        }
        /// <summary>
        /// Always sorts ascending on the MAC column text, ignoring case. For example, 00-1b and
        /// 00-1A sort with 00-1A first.
        /// </summary>
        private void ListViewSorting()
        {
            this.lvwColumnSorter.SortColumn = (int)DockForm.UI_DockListitemIdx.Idx_MAC;
            this.lvwColumnSorter.Order = SortOrder.Ascending;
            this.listView1_DeviceList.Sort();
        }
        /// <summary>
        /// Opens AutoConnectIPForm; this is the panel button, not the per-row settings overlay.
        /// </summary>
        private void btn_Setting_Click(object sender, EventArgs e)
        {
            AutoConnectIPForm.Show();
        }
        /// <summary>
        /// Returns whatever the last btnSetting_Click stored. The field is static, so the value is
        /// shared across all DockForm instances.
        /// </summary>
        public static string GetCurIP()
        {
            return DockForm.curIP;
        }
        public static string GetCurID()
        {
            return DockForm.curID;
        }
        private void AutoStart_checkBox_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void DockForm_Resize(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Minimizing hides the window and keeps the tray icon visible; a left double click on the
        /// icon restores it.
        /// </summary>
        private void DockForm_SizeChanged(object sender, EventArgs e)
        {
            if (base.WindowState == FormWindowState.Minimized)
            {
                this.Hide();
                this.MLnotifyIcon.Visible = true;
            }
        }
        /// <summary>
        /// When LF_Hidden is set, a double click on the form's own surface hides it again.
        /// </summary>
        private void DockForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            Console.WriteLine("DockForm_MouseDoubleClick");
            if (this.LF_Hidden)
            {
                this.Visible = false;
            }
        }
        /// <summary>
        /// Disposing the container also releases the tray icon and context menu created on it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Column order here is the order UI_DockListitemIdx relies on. The widths 176, 160, 129,
        /// 112 and 90 fix the cell edges that the overlay button offsets depend on. StartPosition
        /// is set again later by SetupForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(DockForm));
            this.listView1_DeviceList = new ListView();
            this.columnHeader_Name = new ColumnHeader();
            this.columnHeader_MAC = new ColumnHeader();
            this.columnHeader_Device = new ColumnHeader();
            this.columnHeader_Status = new ColumnHeader();
            this.columnHeader_Button = new ColumnHeader();
            this.columnHeader_Setting = new ColumnHeader();
            this.Panel_Status = new Panel();
            this.textBox_info = new TextBox();
            this.panel_Control = new Panel();
            this.btn_Setting = new Button();
            this.btn_scan = new Button();
            this.button2_Add = new Button();
            this.button2_Remove = new Button();
            this.MLnotifyIcon = new NotifyIcon(this.components);
            this.MLMenuStrip = new ContextMenuStrip(this.components);
            this.Panel_Status.SuspendLayout();
            this.panel_Control.SuspendLayout();
            base.SuspendLayout();
            this.listView1_DeviceList.BackColor = System.Drawing.SystemColors.Menu;
            this.listView1_DeviceList.BorderStyle = BorderStyle.FixedSingle;
            this.listView1_DeviceList.Columns.AddRange(new ColumnHeader[]
            {
                 this.columnHeader_Name,
                 this.columnHeader_MAC,
                 this.columnHeader_Device,
                 this.columnHeader_Status,
                 this.columnHeader_Button,
                 this.columnHeader_Setting
            });
            this.listView1_DeviceList.Font = new System.Drawing.Font("Times New Roman", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.listView1_DeviceList.ForeColor = System.Drawing.SystemColors.ControlText;
            this.listView1_DeviceList.FullRowSelect = true;
            this.listView1_DeviceList.HideSelection = false;
            this.listView1_DeviceList.ImeMode = ImeMode.Off;
            this.listView1_DeviceList.Location = new System.Drawing.Point(5, 5);
            this.listView1_DeviceList.Margin = new Padding(10, 10, 3, 3);
            this.listView1_DeviceList.MultiSelect = false;
            this.listView1_DeviceList.Name = "listView1_DeviceList";
            this.listView1_DeviceList.Size = new System.Drawing.Size(730, 197);
            this.listView1_DeviceList.TabIndex = 0;
            this.listView1_DeviceList.UseCompatibleStateImageBehavior = false;
            this.listView1_DeviceList.View = View.Details;
            this.listView1_DeviceList.ColumnClick += new ColumnClickEventHandler(this.listView1_DeviceList_ColumnClick);
            this.listView1_DeviceList.ColumnWidthChanging += new ColumnWidthChangingEventHandler(this.listView1_DeviceList_ColumnWidthChanging);
            this.listView1_DeviceList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.listView1_DeviceList_ItemSelectionChanged);
            this.listView1_DeviceList.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
            this.columnHeader_Name.Text = "ID";
            this.columnHeader_Name.TextAlign = HorizontalAlignment.Center;
            this.columnHeader_Name.Width = 176;
            this.columnHeader_MAC.Text = "MAC";
            this.columnHeader_MAC.TextAlign = HorizontalAlignment.Center;
            this.columnHeader_MAC.Width = 160;
            this.columnHeader_Device.Text = "IP";
            this.columnHeader_Device.TextAlign = HorizontalAlignment.Center;
            this.columnHeader_Device.Width = 129;
            this.columnHeader_Status.Text = "Status";
            this.columnHeader_Status.TextAlign = HorizontalAlignment.Center;
            this.columnHeader_Status.Width = 112;
            this.columnHeader_Button.Text = "Action";
            this.columnHeader_Button.TextAlign = HorizontalAlignment.Center;
            this.columnHeader_Button.Width = 90;
            this.columnHeader_Setting.Text = "Setting";
            this.columnHeader_Setting.TextAlign = HorizontalAlignment.Center;
            this.Panel_Status.BackColor = System.Drawing.SystemColors.Menu;
            this.Panel_Status.BackgroundImageLayout = ImageLayout.None;
            this.Panel_Status.Controls.Add(this.textBox_info);
            this.Panel_Status.Dock = DockStyle.Bottom;
            this.Panel_Status.Location = new System.Drawing.Point(0, 207);
            this.Panel_Status.Name = "Panel_Status";
            this.Panel_Status.Size = new System.Drawing.Size(866, 114);
            this.Panel_Status.TabIndex = 6;
            this.textBox_info.Dock = DockStyle.Fill;
            this.textBox_info.Location = new System.Drawing.Point(0, 0);
            this.textBox_info.Multiline = true;
            this.textBox_info.Name = "textBox_info";
            this.textBox_info.ReadOnly = true;
            this.textBox_info.Size = new System.Drawing.Size(866, 114);
            this.textBox_info.TabIndex = 6;
            this.panel_Control.BackColor = System.Drawing.SystemColors.Menu;
            this.panel_Control.BackgroundImageLayout = ImageLayout.None;
            this.panel_Control.Controls.Add(this.btn_Setting);
            this.panel_Control.Controls.Add(this.listView1_DeviceList);
            this.panel_Control.Controls.Add(this.btn_scan);
            this.panel_Control.Controls.Add(this.button2_Add);
            this.panel_Control.Controls.Add(this.button2_Remove);
            this.panel_Control.Dock = DockStyle.Fill;
            this.panel_Control.Location = new System.Drawing.Point(0, 0);
            this.panel_Control.Name = "panel_Control";
            this.panel_Control.Size = new System.Drawing.Size(866, 321);
            this.panel_Control.TabIndex = 7;
            this.btn_Setting.BackColor = System.Drawing.Color.Transparent;
            this.btn_Setting.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_Setting.Cursor = Cursors.Default;
            this.btn_Setting.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            this.btn_Setting.Location = new System.Drawing.Point(749, 166);
            this.btn_Setting.Margin = new Padding(10, 10, 3, 3);
            this.btn_Setting.Name = "btn_Setting";
            this.btn_Setting.Size = new System.Drawing.Size(100, 25);
            this.btn_Setting.TabIndex = 3;
            this.btn_Setting.TabStop = false;
            this.btn_Setting.Text = "AutoConnect";
            this.btn_Setting.UseVisualStyleBackColor = false;
            this.btn_Setting.Click += new EventHandler(this.btn_Setting_Click);
            this.btn_scan.BackColor = System.Drawing.Color.Transparent;
            this.btn_scan.BackgroundImageLayout = ImageLayout.Stretch;
            this.btn_scan.Cursor = Cursors.Default;
            this.btn_scan.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            this.btn_scan.Location = new System.Drawing.Point(749, 14);
            this.btn_scan.Margin = new Padding(10, 10, 3, 3);
            this.btn_scan.Name = "btn_scan";
            this.btn_scan.Size = new System.Drawing.Size(100, 25);
            this.btn_scan.TabIndex = 1;
            this.btn_scan.TabStop = false;
            this.btn_scan.Text = "Scan";
            this.btn_scan.UseVisualStyleBackColor = false;
            this.btn_scan.Click += new EventHandler(this.btn_scan_Click);
            this.button2_Add.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            this.button2_Add.Location = new System.Drawing.Point(749, 52);
            this.button2_Add.Margin = new Padding(10, 10, 3, 3);
            this.button2_Add.Name = "button2_Add";
            this.button2_Add.Size = new System.Drawing.Size(100, 25);
            this.button2_Add.TabIndex = 2;
            this.button2_Add.TabStop = false;
            this.button2_Add.Text = "Add";
            this.button2_Add.UseVisualStyleBackColor = true;
            this.button2_Add.Click += new EventHandler(this.button2_Add_Click);
            this.button2_Remove.Font = new System.Drawing.Font("Microsoft JhengHei UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 136);
            this.button2_Remove.Location = new System.Drawing.Point(749, 90);
            this.button2_Remove.Margin = new Padding(10, 10, 3, 3);
            this.button2_Remove.Name = "button2_Remove";
            this.button2_Remove.Size = new System.Drawing.Size(100, 25);
            this.button2_Remove.TabIndex = 4;
            this.button2_Remove.TabStop = false;
            this.button2_Remove.Text = "Remove";
            this.button2_Remove.UseVisualStyleBackColor = true;
            this.button2_Remove.Click += new EventHandler(this.button2_Remove_Click);
            this.MLnotifyIcon.Text = "notifyIcon1";
            this.MLnotifyIcon.Visible = true;
            this.MLMenuStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.MLMenuStrip.Name = "MLMenuStrip";
            this.MLMenuStrip.Size = new System.Drawing.Size(61, 4);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(866, 321);
            base.Controls.Add(this.Panel_Status);
            base.Controls.Add(this.panel_Control);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "DockForm";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "IPCKVM_DashBoard";
            base.FormClosing += new FormClosingEventHandler(this.DockForm_FormClosing);
            base.Load += new EventHandler(this.DockForm_Load);
            base.SizeChanged += new EventHandler(this.DockForm_SizeChanged);
            base.MouseDoubleClick += new MouseEventHandler(this.DockForm_MouseDoubleClick);
            base.Resize += new EventHandler(this.DockForm_Resize);
            this.Panel_Status.ResumeLayout(false);
            this.Panel_Status.PerformLayout();
            this.panel_Control.ResumeLayout(false);
            base.ResumeLayout(false);
        }
        /// <summary>
        /// Matches the column order in InitializeComponent. SubItems are indexed by these values.
        /// </summary>
        private enum UI_DockListitemIdx : int
        {
            Idx_Name,
            Idx_MAC,
            Idx_IP,
            Idx_status,
            Idx_Button,
            Idx_ButtonSetting
        }
        /// <summary>
        /// Kinds of change UpdateDockItem can apply to the list; RemoveDock maps to an empty
        /// action.
        /// </summary>
        private enum UI_DockUIEvent : int
        {
            AddDock,
            RemoveDock,
            UpdateStatus,
            UpdateButton
        }
        /// <summary>
        /// Compares two rows by the text of one column using CaseInsensitiveComparer. The column
        /// index must exist in both rows' SubItems.
        /// </summary>
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            private int ColumnToSort;
            private SortOrder OrderOfSort;
            private System.Collections.CaseInsensitiveComparer ObjectCompare;
            /// <summary>
            /// Starts at column 0 with order None, which makes every pair compare equal until
            /// ListViewSorting sets the column and order.
            /// </summary>
            public ListViewColumnSorter()
            {
                this.ColumnToSort = 0;
                this.OrderOfSort = SortOrder.None;
                this.ObjectCompare = new System.Collections.CaseInsensitiveComparer();
            }
            /// <summary>
            /// Ascending returns the comparer's result and Descending returns its negation. For
            /// example, texts b and A give a positive result when ascending and a negative one when
            /// descending. Any other order returns 0.
            /// </summary>
            public int Compare(object x, object y)
            {
                System.Windows.Forms.ListViewItem listviewX = (System.Windows.Forms.ListViewItem)x;
                System.Windows.Forms.ListViewItem listviewY = (System.Windows.Forms.ListViewItem)y;
                int compareResult = this.ObjectCompare.Compare(
                    listviewX.SubItems[this.ColumnToSort].Text,
                    listviewY.SubItems[this.ColumnToSort].Text
                );
                if (this.OrderOfSort == SortOrder.Ascending)
                {
                    return compareResult;
                }
                if (this.OrderOfSort == SortOrder.Descending)
                {
                    return -compareResult;
                }
                return 0;
            }
            public int SortColumn
            {
                get
                {
                    return this.ColumnToSort;
                }
                set
                {
                    this.ColumnToSort = value;
                }
            }
            public SortOrder Order
            {
                get
                {
                    return this.OrderOfSort;
                }
                set
                {
                    this.OrderOfSort = value;
                }
            }
        }
    }
}
