/*
 * Borderless about box whose constructor copies the product name and version into static fields
 * shared by every instance and shows them in the labels; the X button closes it.
 */
using System;
using System.Windows.Forms;
using MLMSIIni;

namespace MLDockLib
{
    public partial class AboutForm : Form
    {
        public static string version = "1.0.0.0";
        public static string Product_Name = "Default_Product_Name";

        public AboutForm(string CompanyName, string ProductName, string AppVersion)
        {
            InitializeComponent();
            Product_Name = ProductName;
            version = AppVersion;
            lb_Version.Text = "Version " + version;
            lb_Product_Name.Text = Product_Name;
        }

        private void Close_button_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
