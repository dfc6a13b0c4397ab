/*
 * Modal dialog asking for a preset name. On OK it trims the input, rejects empty names and
 * DEFAULT, stores the name in paramName and closes with DialogResult.OK. Cancel or Escape closes
 * with Cancel and leaves paramName null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Automation
{
    /// <summary>
    /// 保存参数配置：输入配置名称，确定后名称在 paramName 中
    /// </summary>
    public class FormParamSave : Form
    {
        private TextBox tbxName;

        /// <summary>
        /// 输入的配置名称（确定时设置）
        /// </summary>
        public string paramName { get; private set; }

        public FormParamSave()
        {
            this.Name = "FormParamSave";
            this.Text = language.Tips;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(360, 120);

            Label lblName = new Label { Name = "lblName", Text = "Name", Location = new Point(15, 22), AutoSize = true };
            tbxName = new TextBox { Name = "tbxName", Location = new Point(90, 18), Width = 255 };
            Button btnOK = new Button { Name = "btnOK", Text = "OK", Location = new Point(170, 70), Size = new Size(80, 30) };
            // Its DialogResult closes the dialog without a handler.
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Location = new Point(265, 70), Size = new Size(80, 30), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            this.Controls.AddRange(new Control[] { lblName, tbxName, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            Localization.RefreshDialogLanguage(this);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trimming means " DEFAULT " is also caught below; the check is case-sensitive, so
            // "default" is accepted.
            string name = tbxName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                MessageBox.Show(language.ConfigNameNull, language.Tips);
                return;
            }
            // DEFAULT 是随程序发布的预设，不在列表里，不能被覆盖
            if (name == "DEFAULT")
            {
                MessageBox.Show(language.SameNameError, language.Tips);
                return;
            }
            // Set only on a successful OK, so callers should read it only after ShowDialog returns
            // OK.
            paramName = name;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
