/*
 * Shows a device's current ID, IP, subnet mask, address mode and auto-connect target IP in a modal
 * dialog, lets the user edit them, and writes the changes back to the device. SetupUI reads the
 * current values once, from the device and the ini file, and seeds both the read-only labels and
 * the edit boxes. Apply compares each box with those cached values, sends only the fields that
 * differ, and then reboots the device once if anything changed. Show builds a single static
 * instance and runs it modally. CloseForm lets other code close that instance while it is open,
 * and the hidden checkbox toggles the main dock window's visibility and saves the choice to the
 * ini file.
 */
using System;
using System.IO;
using System.Drawing;
using System.Timers;
using System.Threading;
using System.Windows.Forms;

using MLDockCtrl;
using MLDockLib;
using MLNetwork;

namespace MediaServerCenter
{
    using Timer = System.Timers.Timer;

    public partial class SettingForm : Form
    {
        /// <summary>
        /// True only while Show is blocked in ShowDialog, so CloseForm does nothing before the
        /// dialog opens or after it closes.
        /// </summary>
        private static bool isOpenForm = false;

        /// <summary>
        /// Show returns this value after the dialog closes; in this file it is only ever assigned
        /// Cancel.
        /// </summary>
        private static DialogResult result = DialogResult.Cancel;

        /// <summary>
        /// Removes colons, spaces, hyphens and the trailing Z from the "u" format, leaving digits
        /// in yyyyMMddHHmmss order. It is static, so it is computed once and every IP record
        /// written during one run carries the same stamp.
        /// </summary>
        private static string timeStamp = DateTime.Now.ToString("u").Replace(":", "").Replace(" ", "").Replace("-", "").Replace("Z", "");

        private bool isGetChannel;

        private string GetChValue = "";
        public Timer ReadingTimer;

        private static DockForm dkForm;

        private static SettingForm Settingform;

        /// <summary>
        /// These are snapshots taken in SetupUI. Apply compares the boxes against them, so a box
        /// edited back to its original value sends nothing.
        /// </summary>
        private string CurIP;
        private string CurID;
        private string CurMASK;
        private string CurAutoDockIP;

        private string CurMODE;

        private bool isSettingPIKA;

        private bool isSetDockSSID;
        private bool isSetDockPWD;
        private string OldDockSSID;
        private int OldChIdx = -1;
        private string getSetSSID_str;

        /// <summary>
        /// SetupUI must run after InitializeComponent because it fills controls that only exist
        /// from then on. The checkbox handler is attached afterwards, so seeding the controls does
        /// not trigger it.
        /// </summary>
        public SettingForm()
        {
            InitializeComponent();
            SetupUI();
            Hidden_checkBox.CheckedChanged += Hidden_checkBox_CheckedChanged;
            FormClosing += SettingForm_FormClosing;
            dkForm = Program.DkForm;
        }

        private void SetupUI()
        {
            CurIP = DockForm.GetCurIP();
            CurID = DockForm.GetCurID();
            CurMASK = MLDockCtrl.CDockInfo.GetDockMASK(CurIP);
            CurAutoDockIP = SetupIni.GetIniStr("Scan", "TargetDockIP").Trim();
            CurMODE = CDockInfo.Get_ETHDock_ETHConfigs(CurIP, "MODE");
            lb_curIP.Text = CurIP;
            lb_curSSID.Text = CurID;
            lb_curMASK.Text = CurMASK;
            lb_curAutoIP.Text = CurAutoDockIP;
            tbox_mdIP.Text = CurIP;
            tbox_mdSSID.Text = CurID;
            tbox_mdMASK.Text = CurMASK;
            tbox_mdAutoIP.Text = CurAutoDockIP;
            // With no current IP, the three edit boxes are locked; a later DHCP or STATIC mode can
            // still change the IP and mask boxes again.
            if (CurIP == "")
            {
                tbox_mdIP.Enabled = false;
                tbox_mdSSID.Enabled = false;
                tbox_mdMASK.Enabled = false;
            }
            // Index 0 is DHCP and index 1 is STATIC; the SelectedIndex values below depend on this
            // order. Setting SelectedIndex also fires cbox_DeviceMode_SelectedIndexChanged.
            string[] modes_arr = "DHCP,STATIC".Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            cbox_DeviceMode.Items.AddRange(modes_arr);
            if (CurMODE == "DHCP")
            {
                cbox_DeviceMode.SelectedIndex = 0;
                tbox_mdIP.Enabled = false;
                tbox_mdMASK.Enabled = false;
            }
            else if (CurMODE == "STATIC")
            {
                cbox_DeviceMode.SelectedIndex = 1;
                tbox_mdIP.Enabled = true;
                tbox_mdMASK.Enabled = true;
            }
            else
            {
                // For any other mode value, no item is selected and the combo is locked, so its
                // Text stays empty.
                cbox_DeviceMode.Enabled = false;
            }
        }

        private void SettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The timer is released only if one was assigned.
            if (ReadingTimer != null)
            {
                ReadingTimer.Close();
                ReadingTimer.Dispose();
            }
            Console.WriteLine("Closing SettingForm...");
        }

        private void SettingForm_Load(object sender, EventArgs e)
        {
            Console.WriteLine("Setting Form is loading...");
            Console.WriteLine("Can not read the Channel yet!!");
            UpdateSettingFormUI();
        }
        
        /// <summary>
        /// The Advanced Settings button is enabled only after isGetChannel is set; Apply is always
        /// re-enabled.
        /// </summary>
        private void UpdateSettingFormUI()
        {
            if (isGetChannel) btn_Mddockssid.Enabled = true;
            else btn_Mddockssid.Enabled = false;
            btn_apply.Enabled = true;
        }

        private void UpdateDropDownList_Ch()
        {
        }
        
        /// <summary>
        /// Returns false for an empty array or one with more entries than WiFiChannelSet holds.
        /// Each entry must be non-empty, parse as an integer and be a key of WiFiChannelSet. For
        /// example, {"1","abc"} fails on "abc".
        /// </summary>
        private bool CheckreadingChSet(string[] getChSet)
        {
            if (getChSet.Length == 0 || getChSet.Length > MLNetwork.CMLNetworkInfo.WiFiChannelSet.Count)
                return false;
            foreach (string item in getChSet)
            {
                if (string.IsNullOrEmpty(item) || !Int32.TryParse(item, out _) || !MLNetwork.CMLNetworkInfo.WiFiChannelSet.ContainsKey(item))
                {
                    Console.WriteLine("Reading channel wrong format detected!!");
                    return false;
                }
            }
            return true;
        }

        private delegate void LabelShowHander(Label lb, string text, Color text_color);

        /// <summary>
        /// When called from another thread, this re-invokes itself through the delegate with
        /// Control.Invoke, which waits for the UI thread; on the UI thread it sets the text and
        /// color directly.
        /// </summary>
        public static void LabelShow(Label lb, string text, Color text_color)
        {
            if (lb.InvokeRequired)
            {
                LabelShowHander d = new LabelShowHander(LabelShow);
                lb.Invoke(d, new object[] { lb, text, text_color });
            }
            else
            {
                lb.Text = text;
                lb.ForeColor = text_color;
            }
        }

        private delegate void ButtonStatusHander(Button btn, bool status);

        /// <summary>
        /// Uses the same marshalling pattern as LabelShow, here for the button's Enabled state.
        /// </summary>
        public static void ButtonStatus(Button btn, bool status)
        {
            if (btn.InvokeRequired)
            {
                ButtonStatusHander d = new ButtonStatusHander(ButtonStatus);
                btn.Invoke(d, new object[] { btn, status });
            }
            else
            {
                btn.Enabled = status;
            }
        }

        /// <summary>
        /// Blocks until the dialog closes, then disposes it. isOpenForm is true only in that
        /// window, which CloseForm relies on.
        /// </summary>
        public static DialogResult Show()
        {
            Settingform = new SettingForm();
            Settingform.TopMost = true;
            // The constructor has already set dkForm. If LF_Hidden is true, this changes Checked
            // and fires the handler, which rewrites the ini entry and visibility with the same
            // value.
            Settingform.Hidden_checkBox.Checked = dkForm.LF_Hidden;
            isOpenForm = true;
            Settingform.ShowDialog();
            isOpenForm = false;
            Settingform.Dispose();
            return result;
        }

        /// <summary>
        /// Saves "1" or "0" under FormSetting/DockForm_Hide and applies the choice to the dock
        /// window at once.
        /// </summary>
        private void Hidden_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Hidden_checkBox.Checked) SetupIni.SetIniStr("FormSetting", "DockForm_Hide", "1");
            else SetupIni.SetIniStr("FormSetting", "DockForm_Hide", "0");
            dkForm.Visible = !Hidden_checkBox.Checked;
            dkForm.LF_Hidden = Hidden_checkBox.Checked;
            Console.WriteLine("Change Hidden : " + dkForm.LF_Hidden.ToString());
        }

        public static void CloseForm()
        {
            if (Settingform != null && isOpenForm)
            {
                Settingform.Close();
                Console.WriteLine("Closing the setting form...");
            }
            else Console.WriteLine("No need to close setting form...");
        }

        private void Check_Btn_Click(object sender, EventArgs e)
        {
            result = DialogResult.Cancel;
            Close();
        }

        private void cbox_DeviceMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching to DHCP restores the IP and mask boxes to the current values and locks
            // them, so Apply sees no IP or mask change.
            if (cbox_DeviceMode.Text == "DHCP")
            {
                tbox_mdIP.Text = CurIP;
                tbox_mdMASK.Text = CurMASK;
                tbox_mdIP.Enabled = false;
                tbox_mdMASK.Enabled = false;
                Console.WriteLine("cbox_DeviceMode -> DHCP");
            }
            else if (cbox_DeviceMode.Text == "STATIC")
            {
                tbox_mdIP.Enabled = true;
                tbox_mdMASK.Enabled = true;
                Console.WriteLine("cbox_DeviceMode -> STATIC");
            }
            else
            {
                Console.WriteLine("cbox_DeviceMode_SelectedIndexChanged_BAD");
            }
        }
        
        /// <summary>
        /// Steps run in this order: mode, ID, IP, mask, auto-connect IP, then one reboot. If the IP
        /// or mask fails validation, the method returns after the earlier steps have already been
        /// sent, and no reboot happens.
        /// </summary>
        private void btn_apply_Click(object sender, EventArgs e)
        {
            btn_apply.Enabled = false;
            Console.WriteLine("[INFO] SettingForm Apply Click");
            bool needToReboot = false;
            bool isSetIP = false;

            if (cbox_DeviceMode.Text != CurMODE)
            {
                needToReboot = true;
                string set_mode = cbox_DeviceMode.Text;
                // An empty selection, as left by an unknown mode, returns here with Apply still
                // disabled and nothing sent.
                if (set_mode.Trim() == "")
                {
                    return;
                }
                Console.WriteLine("[INFO]" + CurIP + " Set Mode: " + CurMODE + "->" + set_mode);
                CDockInfo.Set_ETHDock_ETHConfigs(CurIP, "MODE", set_mode);
            }

            if (CurID != tbox_mdSSID.Text.Trim())
            {
                needToReboot = true;
                string set_ID = tbox_mdSSID.Text.Trim();
                Console.WriteLine("[INFO]" + CurIP + " Set ID: " + CurID + "->" + set_ID);
                CDockInfo.SetDockIDName(CurIP, set_ID);
                // Waits 200 ms after the ID change before sending the next request.
                Thread.Sleep(200);
            }

            if (CurIP != tbox_mdIP.Text.Trim())
            {
                needToReboot = true;
                isSetIP = true;
                string set_IP = tbox_mdIP.Text;
                // The comparison above uses trimmed text, but validation and SetDockIP receive the
                // box text untrimmed.
                if (!ValidationFunc.ValidateIP(set_IP))
                {
                    MessageForm.Show("Invaild IP address", "Please input an vaild IP address", MessageForm.MsgType.Error, false);
                    tbox_mdIP.Focus();
                    btn_apply.Enabled = true;
                    return;
                }
                // The record is written before the address changes, so MAC and SN are still read
                // from CurIP.
                SetCableDockIPRecord("[" + timeStamp + "] [ID]:" + CurID + " [MAC]:" + CDockInfo.Get_ETHDock_SYSConfigs(CurIP, "MAC") + " [SN]:" + CDockInfo.GetDockSN(CurIP) + " [Set IP]: " + CurIP + "->" + set_IP);
                Console.WriteLine("[INFO]" + CurIP + " Set IP: " + CurIP + "->" + set_IP);
                // Every call in this method, including the mask change and the reboot, targets
                // CurIP, the address read when the form opened.
                CDockInfo.SetDockIP(CurIP, set_IP);
            }

            if (CurMASK != tbox_mdMASK.Text.Trim())
            {
                needToReboot = true;
                string set_MASK = tbox_mdMASK.Text;
                if (!ValidationFunc.ValidateIP(set_MASK))
                {
                    MessageForm.Show("Invalid subnet mask", "Please input a valid subnet mask", MessageForm.MsgType.Error, false);
                    tbox_mdMASK.Focus();
                    btn_apply.Enabled = true;
                    return;
                }
                Console.WriteLine("[INFO]" + CurIP + " Set MASK: " + CurMASK + "->" + set_MASK);
                CDockInfo.SetDockMASK(CurIP, set_MASK);
            }

            // The prompt appears only when the IP changed and passed validation.
            if (isSetIP && IsChangeAutoConnectIPToo())
            {
                Console.WriteLine("[INFO]" + CurIP + " Set AutoIP: " + CurAutoDockIP + "->" + tbox_mdIP.Text);
                SetupIni.SetIniStr("Scan", "TargetDockIP", tbox_mdIP.Text);
            }

            if (needToReboot)
            {
                // Waits one second before the single reboot that covers all changed fields.
                Thread.Sleep(1000);
                CDockCtrl.RebootDock(CurIP);
            }
            Close();
        }

        private bool IsChangeAutoConnectIPToo()
        {
            //If need change Auto connect IP too!
            if (DialogResult.Cancel == MessageForm.Show("Auto Connect Setting", "Would you like to change auto connect setting too?", MessageForm.MsgType.OK_Cancel, true))
            {
                Console.WriteLine("Close denied");
                return false;
            }
            return true;
        }

        public static void SetCableDockIPRecord(string setStr)
        {
            // Opening with append set to true adds one line per call to the record file and
            // creates the file if it is absent.
            using (StreamWriter outputFile = new StreamWriter(SetupIni.IPRecordfilepath, true))
            {
                outputFile.WriteLine(setStr);
                outputFile.Close();
            }
        }
    }
}
