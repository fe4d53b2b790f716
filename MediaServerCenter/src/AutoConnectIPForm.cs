/*
 * Shows a small modal dialog for the device IP and the auto-connect flag, both kept in the Scan
 * section of the settings INI through MLDockLib.SetupIni. The constructor fills the label and text
 * box from TargetDockIP and the checkbox from AutoStart. Toggling the checkbox writes AutoStart at
 * once, while Apply writes TargetDockIP only if it changed, and either button closes the form.
 * Callers go through the static Show, which runs the dialog modally and then disposes it.
 */
using System;
using System.Timers;
using System.Windows.Forms;


namespace MediaServerCenter
{
  public partial class AutoConnectIPForm : Form
    {
    public System.Timers.Timer ReadingTimer;


    private static bool isOpenForm = false;
    private static DialogResult result = DialogResult.Cancel;

    private static DockForm dkForm;
    private string CurAutoDockIP;

    private static AutoConnectIPForm AutoConnectIPform;
    public AutoConnectIPForm()
    {
      InitializeComponent();
      SetupUI();

      this.FormClosing += new FormClosingEventHandler(AutoConnectIPForm_FormClosing);

      bool AutoStart_status = MLDockLib.SetupIni.GetIniBool("Scan", "AutoStart");
      AutoStart_checkBox.Checked = AutoStart_status;
      AutoStart_checkBox.CheckedChanged += new EventHandler(AutoStart_checkBox_CheckedChanged);

    }
    private void SetupUI()
    {
      // Trimmed once here, so the later comparison in btn_apply_Click is made against a trimmed
      // value.
      CurAutoDockIP = MLDockLib.SetupIni.GetIniStr("Scan", "TargetDockIP").Trim();
      lb_curAutoIP.Text = CurAutoDockIP;
      tbox_mdAutoIP.Text = CurAutoDockIP;
    }
    private void AutoConnectIPForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // ReadingTimer is not assigned in this class; it is only closed and disposed if outside code
      // has set it.
      if (ReadingTimer != null)
      {
        ReadingTimer.Close();
        ReadingTimer.Dispose();
      }

      Console.WriteLine("Closing SettingForm...");
    }

    private void AutoConnectIPForm_Load(object sender, EventArgs e)
    {
      Console.WriteLine("Setting Form is loading...");

      btn_apply.Enabled = true;
    }

    /// <summary>
    /// Blocks in ShowDialog until the dialog closes, then disposes it. isOpenForm is true only
    /// during that time. The returned value is the shared static result, which only
    /// Check_Btn_Click assigns.
    /// </summary>
    public static DialogResult Show()
    {
      AutoConnectIPform = new AutoConnectIPForm();
      AutoConnectIPform.TopMost = true;
      isOpenForm = true;
      AutoConnectIPform.ShowDialog();
      AutoConnectIPform.Dispose();

      isOpenForm = false;
      return result;
    }

    private void Check_Btn_Click(object sender, EventArgs e)
    {
      result = DialogResult.Cancel;
      this.Close();
    }

    private void btn_apply_Click(object sender, EventArgs e)
    {
      // Disabled first so a repeated click cannot run the write again while the form is closing.
      btn_apply.Enabled = false;
      Console.WriteLine("[INFO] SettingForm Apply Click");
      
      // Both sides are trimmed, so changing only surrounding spaces writes nothing; when the value
      // does differ, the untrimmed text is what gets stored.
      if (CurAutoDockIP != tbox_mdAutoIP.Text.Trim())
      {
        string mdIP = tbox_mdAutoIP.Text;
        Console.WriteLine("[INFO] Set AutoIP: " + CurAutoDockIP + "->" + mdIP);
        MLDockLib.SetupIni.SetIniStr("Scan", "TargetDockIP", mdIP);
      }
      
      this.Close();
    }
    private void AutoStart_checkBox_CheckedChanged(object sender, EventArgs e)
    {
      // Each toggle is saved at once as "1" or "0", whether the dialog later ends through Apply or
      // Cancel.
      if (AutoStart_checkBox.Checked)
      {
        MLDockLib.SetupIni.SetIniStr("Scan", "AutoStart", "1");
      }
      else
      {
        MLDockLib.SetupIni.SetIniStr("Scan", "AutoStart", "0");
      }

      Console.WriteLine("[INFO] AutoStart Click");
    }

  }
}
