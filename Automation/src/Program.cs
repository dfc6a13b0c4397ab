/*
 * Prepares WinForms, shows the splash screen on this STA thread, then runs MainForm's message loop
 * on that same thread.
 */
using System;
using System.Windows.Forms;
using Automation.SplashScreen;

namespace Automation
{
    static class Program
    {
        /// <summary>
        /// 程序入口：先显示启动画面，主窗体启动完成后关闭它
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Mono 的 HttpWebRequest 在 GetResponse 内部回到调用方的同步上下文，界面线程上的请求会因此卡到超时
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.EnableVisualStyles();
            // This has to come before Splasher.Show creates the first window, because the call
            // throws once any window exists.
            Application.SetCompatibleTextRenderingDefault(false);
            Splasher.Show();
            Application.Run(new MainForm());
        }
    }
}
