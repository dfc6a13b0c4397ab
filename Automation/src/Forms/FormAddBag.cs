/*
 * Dialog that takes a recharge code and sends it as an AddBalerConsume request through
 * PostHelper.PostConsume. A ResultCode of 200 shows success with data.num and closes with OK. Any
 * other code keeps the dialog open and shows the service's Reason or a generic error. Exceptions,
 * including an unparsable reply, are logged and shown as the network message.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Automation
{
    /// <summary>
    /// 充值袋子：输入充值码，按 AddBalerConsume 发给计费服务（PostHelper.PostConsume 签名并发送），显示服务的回复
    /// </summary>
    public class FormAddBag : Form
    {
        private TextBox tbxCode;
        private Button btnOK;
        private Button btnCancel;

        public FormAddBag()
        {
            this.Name = "FormAddBag";
            this.Text = language.Tips;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 120);

            Label lblCode = new Label { Name = "lblCode", Text = "Code", Location = new Point(15, 22), AutoSize = true };
            tbxCode = new TextBox { Name = "tbxCode", Location = new Point(90, 18), Width = 255 };
            btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(170, 70), Size = new Size(80, 30) };
            // Cancel closes the modal dialog through its DialogResult; OK has none, so the dialog
            // stays open until btnOK_Click decides.
            btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(265, 70), Size = new Size(80, 30), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            this.Controls.AddRange(new Control[] { lblCode, tbxCode, btnOK, btnCancel });
            // Enter runs btnOK_Click and Escape acts as Cancel.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            // Runs after every control has been added, so it can reach all of them.
            Localization.RefreshDialogLanguage(this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string code = tbxCode.Text.Trim();
            // An empty or all-space code sends nothing and puts focus back in the box.
            if (string.IsNullOrEmpty(code))
            {
                tbxCode.Focus();
                return;
            }
            try
            {
                PostHelper.AddBalerConsume t = new PostHelper.AddBalerConsume();
                // Signature is left empty here; the timestamp comes from local time.
                t.signature = "";
                t.requestType = "Consume";
                t.fun = "AddBalerConsume";
                t.appId = PostHelper.appID;
                t.timestamp = PostHelper.GetTimeStamp(DateTime.Now);
                t.enc = code;
                t.sn = PostHelper.deviceId;
                string r = PostHelper.PostConsume(t);
                var Mydata = JsonConvert.DeserializeObject<PostHelper.ConsumeReturn>(r);
                if (Mydata.ResultCode == 200)
                {
                    // If the reply has no data object, only the success text is shown.
                    MessageBox.Show(string.Format("{0} {1}", language.SettingSuccessed, Mydata.data?.num), language.Tips);
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    // 充值失败：显示服务的原因，窗口留着可以重新输入
                    MessageBox.Show(string.IsNullOrEmpty(Mydata.Reason) ? language.Error : Mydata.Reason, language.Tips);
                }
            }
            catch (Exception ex)
            {
                Atlas.SimpleLog_sdk.ExceptionLog("充值失败：" + ex.Message);
                MessageBox.Show(language.NetworkDelay, language.Tips);
            }
        }
    }
}
