using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MLDockLib
{
    /// <summary>
    /// Asks for a dock IP. Add accepts a valid IP that is not in cDockIPList and sets isInputIP
    /// and inputIP; Cancel or closing leaves isInputIP false.
    /// </summary>
    public partial class AddIPForm : Form
    {
        public List<string> cDockIPList = new List<string>();
        public bool isInputIP = false;
        public string inputIP = "";

        public AddIPForm()
        {
            InitializeComponent();
        }

        private void btn_Add_Click(object sender, EventArgs e)
        {
            string ip = tbox_IP.Text.Trim();
            if (!ValidationFunc.ValidateIP(ip))
            {
                MessageForm.Show("Invalid IP address", "Please input a valid IP address", MessageForm.MsgType.Error, true);
                return;
            }
            if (cDockIPList.Contains(ip))
            {
                MessageForm.Show("Duplicate IP address", "The IP address " + ip + " is already listed", MessageForm.MsgType.Error, true);
                return;
            }
            inputIP = ip;
            isInputIP = true;
            this.Close();
        }
    }
}
