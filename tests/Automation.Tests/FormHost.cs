using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The form's tests share static state (language, Localization, PostHelper's addresses, MainForm.BalerPort,
// the log files): they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Automation.Tests
{
    /// <summary>
    /// Runs a MainForm on its own STA thread with a message loop. Code runs on that thread through Invoke;
    /// private members are reached by name (Call, Get, Set). Every modal dialog other than the form (a MessageBox
    /// or another Form) that opens on any thread is answered and closed: its text is added to Dialogs (a MessageBox's
    /// message, another form's Name) and Answer chooses its result (default: Cancel, which a Yes/No question
    /// takes as No); Answer may also fill the dialog's fields first. Dispose disposes the form and ends the thread.
    /// </summary>
    public sealed class FormHost : IDisposable
    {
        static FormHost()
        {
            // As Program.Main: Mono's HttpWebRequest resumes on the caller's SynchronizationContext inside GetResponse,
            // which deadlocks the form's thread waiting for it (until the 100 s timeout).
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        public MainForm Form { get; private set; }
        public readonly List<string> Dialogs = new List<string>();
        public Func<Form, string, DialogResult> Answer = (dialog, text) => DialogResult.Cancel;

        private readonly Thread thread;
        private readonly Thread watcher;
        private Control marshal;
        private volatile bool stopping;
        private readonly HashSet<Form> answered = new HashSet<Form>();

        /// <param name="show">true: the form is shown, so its Load (the services part of start-up) runs; false: only
        /// the constructor runs.</param>
        public FormHost(bool show = true)
        {
            watcher = new Thread(Watch) { IsBackground = true, Name = "FormHost dialogs" };
            watcher.Start();
            Exception error = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            thread = new Thread(() =>
            {
                try
                {
                    Form = new MainForm();
                    if (show)
                        Form.Show();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                // The loop's own form (1x1, off screen): Mono sends the end of a loop to the thread's main form,
                // so every host thread needs one for ExitThread to end its loop. It is made after MainForm so that
                // Application.Exit asks MainForm first, and it refuses to close before Dispose, so that the loop
                // outlives an exit the form's question declined.
                Form loop = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(-2000, -2000), Size = new System.Drawing.Size(1, 1) };
                loop.FormClosing += (s, e) => e.Cancel = !stopping;
                loop.Show();
                marshal = loop;
                ready.Set();
                Application.Run(new ApplicationContext(loop));
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            if (error != null)
            {
                Dispose();
                throw new InvalidOperationException("MainForm failed to start", error);
            }
        }

        /// <summary>Runs code on the form's thread and waits for it; its exception is rethrown here.</summary>
        public T Invoke<T>(Func<T> code)
        {
            T result = default(T);
            Exception error = null;
            marshal.Invoke(new Action(() =>
            {
                try { result = code(); }
                catch (Exception ex) { error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex; }
            }));
            if (error != null)
                throw new InvalidOperationException("on the form's thread: " + error.Message, error);
            return result;
        }

        public void Invoke(Action code)
        {
            Invoke<object>(() => { code(); return null; });
        }

        /// <summary>Calls the form's method (any access) with these arguments on the form's thread.</summary>
        public object Call(string method, params object[] args)
        {
            MethodInfo m = typeof(MainForm).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(x => x.Name == method && Fits(x.GetParameters(), args));
            return Invoke(() => m.Invoke(Form, args));
        }

        /// <summary>Reads a field or property of the form (a control, a flag…) on the form's thread.</summary>
        public T Get<T>(string name)
        {
            return Invoke(() => (T)Member(name, null, false));
        }

        public void Set(string name, object value)
        {
            Invoke(() => Member(name, value, true));
        }

        /// <summary>Waits until the condition, checked on the form's thread, holds; false after the timeout.</summary>
        public bool WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                if (Invoke(condition))
                    return true;
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(50);
            }
        }

        /// <summary>The dialogs' texts so far.</summary>
        public string[] DialogTexts()
        {
            lock (Dialogs)
                return Dialogs.ToArray();
        }

        public void Dispose()
        {
            if (stopping)
                return;
            stopping = true;
            try
            {
                // (the loop has already ended when the form called Application.Exit)
                marshal.BeginInvoke(new Action(() =>
                {
                    if (Form != null && !Form.IsDisposed)
                        Form.Dispose();
                    Application.ExitThread();
                }));
            }
            catch (Exception) { }
            thread.Join(10000);
            // (Application.OpenForms is the process's: a watcher left running would answer the next host's dialogs)
            watcher.Join();
            if (Form != null && !Form.IsDisposed)
            {
                try { Form.Dispose(); }
                catch (Exception) { }
            }
        }

        private object Member(string name, object value, bool set)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = typeof(MainForm).GetField(name, flags);
            if (f != null)
            {
                if (set) f.SetValue(Form, value);
                return f.GetValue(Form);
            }
            PropertyInfo p = typeof(MainForm).GetProperty(name, flags);
            if (p == null)
                throw new MissingMemberException("MainForm", name);
            if (set) p.SetValue(Form, value);
            return p.GetValue(Form);
        }

        private static bool Fits(ParameterInfo[] ps, object[] args)
        {
            if (ps.Length != args.Length)
                return false;
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType.IsByRef ? ps[i].ParameterType.GetElementType() : ps[i].ParameterType;
                if (args[i] == null ? t.IsValueType : !t.IsInstanceOfType(args[i]))
                    return false;
            }
            return true;
        }

        // Closes every modal dialog (on any thread) other than the form, recording its text.
        private void Watch()
        {
            while (!stopping)
            {
                Thread.Sleep(100);
                Form[] open;
                try
                {
                    open = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (Exception)
                {
                    continue;
                }
                answered.RemoveWhere(d => d.IsDisposed);
                foreach (Form dialog in open)
                {
                    if (dialog == Form || dialog == marshal || !dialog.Modal || !dialog.IsHandleCreated || !answered.Add(dialog))
                        continue;
                    FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    string text = message != null ? (string)message.GetValue(dialog) : dialog.Name;
                    lock (Dialogs)
                        Dialogs.Add(text);
                    try
                    {
                        dialog.BeginInvoke(new Action(() =>
                        {
                            DialogResult result = DialogResult.Cancel;
                            try { result = Answer(dialog, text); }
                            catch (Exception) { }
                            dialog.DialogResult = result;
                        }));
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>What a log file holds from byte start on ("" while it does not exist).</summary>
        public static string ReadFrom(string path, long start)
        {
            if (!File.Exists(path))
                return "";
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader sr = new StreamReader(fs))
            {
                fs.Seek(start, SeekOrigin.Begin);
                return sr.ReadToEnd();
            }
        }
    }
}
