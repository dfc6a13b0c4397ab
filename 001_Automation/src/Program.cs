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
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Splasher.Show();
            Application.Run(new MainForm());
        }
    }
}
