using System;
using System.Windows.Forms;

namespace MLDockLib
{
    /// <summary>
    /// A small modal message. OK_Cancel offers OK and Cancel; the other types only OK. Closing it
    /// any other way answers Cancel.
    /// </summary>
    public partial class MessageForm : Form
    {
        public enum MsgType
        {
            Error,
            Warning,
            OK_Cancel
        }

        public MessageForm(string In_Title, string In_Message, MsgType In_Type)
        {
            InitializeComponent();
            this.Text = In_Title;
            lb_Message.Text = In_Message;
            if (In_Type != MsgType.OK_Cancel)
            {
                btn_Cancel.Visible = false;
                btn_OK.Location = btn_Cancel.Location;
            }
        }

        public static DialogResult Show(string In_Title, string In_Message, MsgType In_Type, bool In_TopMost)
        {
            Console.WriteLine("[MessageForm] " + In_Title);
            using (MessageForm form = new MessageForm(In_Title, In_Message, In_Type))
            {
                form.TopMost = In_TopMost;
                return form.ShowDialog();
            }
        }
    }
}
