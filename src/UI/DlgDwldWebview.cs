/*
 * Shows a dialog when the WebView2 runtime is missing. Clicking the link starts its text, the
 * download address, as a process, and the Close button shuts the dialog.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace PowerPointAddIn1.UI
{
    public partial class DlgDwldWebview : Form
    {
        public DlgDwldWebview()
        {
            InitializeComponent();
        }

        private void linkDownload_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(linkDownload.Text);
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
