/*
 * Keeps at most one splash form in a static field. Show builds and paints the form on the calling
 * thread, before MainForm's constructor runs. Close uses BeginInvoke to move itself to that
 * thread, so it only takes effect once a message loop is pumping. It then clears the field
 * atomically and disposes the form.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Automation.SplashScreen
{
    /// <summary>
    /// 启动画面：Show 在调用的（界面）线程上显示一个小窗体并立即画出，主窗体加载期间保持显示；
    /// Close 可在任意线程调用（转到界面线程关闭），没有显示启动画面时什么也不做。
    /// 不另开界面线程：Mono 的 libgdiplus/pango 不能两个线程同时量字绘字（会崩溃）。
    /// </summary>
    public class Splasher
    {
        private static Form splash;

        public static void Show()
        {
            // A second Show while a splash is up returns here, so two splash forms never exist at
            // once.
            if (splash != null)
                return;
            splash = CreateForm();
            splash.Show();
            // 主窗体的构造期间界面线程不处理消息，这里先处理一次消息并画出来
            Application.DoEvents();
            splash.Refresh();
        }

        public static void Close()
        {
            Form form = splash;
            if (form == null)
                return;
            if (form.InvokeRequired)
            {
                try
                {
                    form.BeginInvoke(new MethodInvoker(Close));
                }
                catch (InvalidOperationException) { }//窗体已关闭
                return;
            }
            // The field is cleared only if it still holds this form. The form is therefore closed
            // and disposed once, and any later Close or Show sees null.
            if (Interlocked.CompareExchange(ref splash, null, form) != form)
                return;
            form.Close();
            form.Dispose();
        }

        private static Form CreateForm()
        {
            Form form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;
            form.TopMost = true;
            form.Size = new Size(420, 200);
            form.BackColor = Color.FromArgb(45, 62, 80);

            Label title = new Label();
            title.Text = Application.ProductName;
            title.ForeColor = Color.White;
            title.Font = new Font(FontFamily.GenericSansSerif, 20F, FontStyle.Bold);
            title.TextAlign = ContentAlignment.MiddleCenter;
            title.Dock = DockStyle.Fill;

            Label status = new Label();
            // 启动画面出现时语言还没加载，没有文本时显示 "Loading..."
            status.Text = string.IsNullOrEmpty(language.ProgramInitialization) ? "Loading..." : language.ProgramInitialization;
            status.ForeColor = Color.White;
            status.TextAlign = ContentAlignment.MiddleCenter;
            status.Dock = DockStyle.Bottom;
            status.Height = 40;

            // Dock layout works from the last added control to the first. Status therefore claims
            // the bottom 40 pixels before title fills what is left; in the reverse order, title
            // would cover status.
            form.Controls.Add(title);
            form.Controls.Add(status);
            return form;
        }
    }
}
