/*
 * Dialog collecting a printer IP address and port. On OK it checks both values and, if valid,
 * exposes them as normalized strings through IP and Port and closes with OK. Invalid input shows
 * an error and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Automation
{
    /// <summary>
    /// 连接打印机：输入打印机的 IP 和端口，确定后在 IP、Port 中
    /// </summary>
    public class FormPrinterConnect : Form
    {
        private TextBox tbxIP;
        private TextBox tbxPort;

        /// <summary>打印机 IP（确定时设置）</summary>
        public string IP { get; private set; }
        /// <summary>打印机端口（确定时设置）</summary>
        public string Port { get; private set; }

        public FormPrinterConnect()
        {
            this.Name = "FormPrinterConnect";
            // Drops a trailing ASCII or full-width colon from the label text; the ?. leaves the
            // title null if the text is missing.
            this.Text = language.PrinterAddress?.TrimEnd(':', '：');
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 150);

            Label lblIP = new Label { Name = "lblIP", Text = "IP", Location = new Point(15, 22), AutoSize = true };
            tbxIP = new TextBox { Name = "tbxIP", Location = new Point(80, 18), Width = 205 };
            Label lblPort = new Label { Name = "lblPort", Text = "Port", Location = new Point(15, 57), AutoSize = true };
            // 标签打印机网口常用的原始打印端口
            tbxPort = new TextBox { Name = "tbxPort", Location = new Point(80, 53), Width = 205, Text = "9100" };
            Button btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(110, 100), Size = new Size(80, 30) };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(205, 100), Size = new Size(80, 30), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            this.Controls.AddRange(new Control[] { lblIP, tbxIP, lblPort, tbxPort, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            Localization.RefreshDialogLanguage(this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // TcpObject 用 IPAddress.Parse，只认 IP，不解析主机名
            IPAddress address;
            int port;
            // The IP must be an IPv4 or IPv6 literal, so a host name is rejected. The port must be
            // an integer from 1 to 65535, so "0" or "70000" fails.
            if (!IPAddress.TryParse(tbxIP.Text.Trim(), out address) || !int.TryParse(tbxPort.Text.Trim(), out port) || port < 1 || port > 65535)
            {
                MessageBox.Show(language.PrinterConnectError, language.Tips);
                return;
            }
            IP = address.ToString();
            Port = port.ToString();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
