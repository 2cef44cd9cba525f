using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs a form as its program would, on the one UI thread these tests share, and closes each
    /// message box it shows, recording "caption|text". Bounded: a form still open after the
    /// timeout fails the test.
    /// </summary>
    internal static class BugReportUpdaterRunner
    {
        private static readonly BlockingCollection<Action> sWork = new BlockingCollection<Action>();
        // Mono's WindowsFormsSynchronizationContext posts every callback (WebClient's events among
        // them) through one static control, made on the first thread that makes a control. While
        // a form runs here it is this thread's; between runs the thread goes on pumping messages.
        private static readonly FieldInfo sInvokeControl = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static);
        private static Control sInvoker;

        static BugReportUpdaterRunner()
        {
            var thread = new Thread(() =>
            {
                sInvoker = new Control();
                sInvoker.CreateControl();
                while (true)
                {
                    Action work;
                    if (sWork.TryTake(out work, 50)) work();
                    else Application.DoEvents();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static List<string> run(Func<Form> make, Action<Form> whenShown, int timeoutMs = 30000)
        {
            var messages = new List<string>();
            Form form = null;
            Exception error = null;
            var done = new ManualResetEvent(false);
            sWork.Add(() =>
            {
                try
                {
                    form = make();
                    using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                    {
                        timer.Tick += (s, e) =>
                        {
                            foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                            {
                                FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                                lock (messages) messages.Add(open.Text + "|" + text?.GetValue(open));
                                open.DialogResult = DialogResult.OK;
                            }
                        };
                        form.Shown += (s, e) =>
                        {
                            timer.Start();
                            if (whenShown != null) form.BeginInvoke(new Action(() => whenShown(form)));
                        };
                        object previous = sInvokeControl?.GetValue(null);
                        sInvokeControl?.SetValue(null, sInvoker);
                        try
                        {
                            Application.Run(form);
                        }
                        finally
                        {
                            sInvokeControl?.SetValue(null, previous);
                        }
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done.Set();
                }
            });
            bool ended = done.WaitOne(timeoutMs);
            if (!ended && form != null && form.IsHandleCreated)
            {
                form.BeginInvoke(new Action(form.Close));
                done.WaitOne(5000);
            }
            Assert.True(ended, "The form did not close within " + timeoutMs + " ms");
            if (error != null) throw new Exception("The form failed", error);
            return messages;
        }

        public static T field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>The arguments (split at NUL) of this machine's processes, by process id.</summary>
        public static Dictionary<int, string[]> commandLines()
        {
            var lines = new Dictionary<int, string[]>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int id;
                if (!int.TryParse(Path.GetFileName(dir), out id)) continue;
                try { lines[id] = File.ReadAllText(Path.Combine(dir, "cmdline")).Split('\0'); } catch (Exception) { }   // ended meanwhile
            }
            return lines;
        }

        /// <summary>Ends the processes with an argument that contains the text.</summary>
        public static void kill(string text)
        {
            foreach (var p in commandLines().Where(p => p.Value.Any(a => a.Contains(text))))
            {
                try { Process.GetProcessById(p.Key).Kill(); } catch (Exception) { }
            }
        }

        public static bool waitFor(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }
}
