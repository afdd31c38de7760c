/*
 * Fills in the about dialog after the designer builds it: the constructor replaces the placeholder
 * label texts with licensee details and the program version, and the link opens one of two web
 * pages depending on the licence type.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace BigPrint
{
    public partial class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();
            LicenseeName.Text = Verify.Licensee.Name;
            LicenseeEmail.Text = Verify.Licensee.Email;
            LicenseeAddress.Text = Verify.Licensee.Address;

            VersionLabel.Text = Program.FullVersion;
        }

        private void AboutOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Full-version licences open the product page; all others open the buy page.
            if (Verify.Licensee.IsFullVersion) {
                System.Diagnostics.Process.Start("http://shopsite.example/bigprint");
            } else {
                System.Diagnostics.Process.Start("http://shopsite.example/bigprint/buy.html");
            }
        }
    }
}
