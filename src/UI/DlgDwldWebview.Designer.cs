using System.Drawing;
using System.Windows.Forms;

namespace PowerPointAddIn1.UI
{
    partial class DlgDwldWebview
    {
        private void InitializeComponent()
        {
            this.labelInfo = new Label() { Location = new Point(12, 12), Size = new Size(360, 40),
                Text = "The Microsoft Edge WebView2 Runtime is needed to show the picker. Download and install it from:" };
            this.linkDownload = new LinkLabel() { Location = new Point(12, 56), AutoSize = true,
                Text = "https://developer.microsoft.com/microsoft-edge/webview2/" };
            this.linkDownload.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkDownload_LinkClicked);
            this.buttonClose = new Button() { Location = new Point(297, 88), Text = "Close" };
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);

            this.ClientSize = new Size(384, 123);
            this.Controls.AddRange(new Control[] { this.labelInfo, this.linkDownload, this.buttonClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "DlgDwldWebview";
            this.Text = "WebView2 Runtime needed";
        }

        private Label labelInfo;
        private LinkLabel linkDownload;
        private Button buttonClose;
    }
}
