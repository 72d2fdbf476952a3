using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Runs test code on one UI thread and answers the modal dialogs that it opens: a timer, which
    /// also ticks inside modal loops, hands each new form to the first handler that takes it;
    /// message boxes are read and closed, file dialogs get the next queued path.
    /// </summary>
    public static class Ui
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static readonly List<Func<Form, bool>> handlers = new List<Func<Form, bool>>();
        private static readonly HashSet<Form> seen = new HashSet<Form>();
        public static readonly List<string> Messages = new List<string>();
        public static readonly Queue<string> FilePaths = new Queue<string>();
        public static readonly string Root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Ui).Assembly.Location), "../../../.."));

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
                timer.Tick += (s, e) => Answer();
                timer.Start();
                foreach (Action action in work.GetConsumingEnumerable())
                {
                    action();
                }
            });
            // Forms left at exit must not be finalized: Mono's Form finalizer fails once GDI+ has shut down.
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                foreach (Form form in seen.Concat(Application.OpenForms.Cast<Form>()))
                {
                    GC.SuppressFinalize(form);
                }
            };
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Runs the action on the UI thread and waits for it.</summary>
        public static void Run(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { Messages.Clear(); handlers.Clear(); FilePaths.Clear(); action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
            {
                throw new TargetInvocationException(error);
            }
        }

        /// <summary>Lets the UI work until the condition holds.</summary>
        public static void Pump(Func<bool> until, int seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    throw new TimeoutException("UI condition not met; messages: " + string.Join(" | ", Messages));
                }
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>The next form for which the handler returns true goes to it, before the defaults.</summary>
        public static void OnForm(Func<Form, bool> handler)
        {
            handlers.Add(handler);
        }

        public static void OnForm<T>(Action<T> handler) where T : Form
        {
            OnForm(f => { if (!(f is T)) return false; handler((T)f); return true; });
        }

        public static T Get<T>(object target, string name)
        {
            for (Type type = target.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (field != null)
                {
                    return (T)field.GetValue(target);
                }
            }
        }

        public static void Click(object form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static void ClickTool(object form, string button)
        {
            Get<ToolStripButton>(form, button).PerformClick();
        }

        /// <summary>
        /// Hands each new form on through BeginInvoke, so that a dialog which the handling opens
        /// in turn runs its modal loop outside this timer's tick.
        /// </summary>
        private static void Answer()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.Visible && seen.Add(form))
                {
                    form.BeginInvoke(new Action(() => Handle(form)));
                }
            }
        }

        private static void Handle(Form form)
        {
            Func<Form, bool> handler = handlers.FirstOrDefault(h => h(form));
            if (handler != null)
            {
                handlers.Remove(handler);
            }
            else if (form.GetType().Name == "MessageBoxForm")
            {
                Messages.Add(Get<string>(form, "msgbox_text"));
                form.Close();
            }
            else if (form.GetType().Name == "DialogForm")
            {
                object dialog = Get<object>(form, "owner");
                string path = FilePaths.Count > 0 ? FilePaths.Dequeue() : null;
                if (path == null)
                {
                    form.Close();
                    return;
                }
                Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Get<Button>(dialog, "openSaveButton").PerformClick();
            }
        }
    }
}
