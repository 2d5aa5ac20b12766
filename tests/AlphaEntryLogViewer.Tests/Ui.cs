/*
 * Test helpers that drive WinForms from a test. Run puts the test body on its own STA thread and
 * carries its exceptions back to the test thread. Start, Pump and Until give the form's messages
 * time to be handled. Find, Raise and Call reach designer fields and protected or private methods
 * by reflection. OnDialog answers modal windows from a timer. RepoRoot and FreePort locate the
 * repository and pick a port.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlphaEntryLogViewer.Tests
{
    /// <summary>
    /// Runs the program's forms on a UI thread of their own, pumps their messages, finds their
    /// controls by name, and raises control events the way a user's input does.
    /// </summary>
    static class Ui
    {
        public static void Run(Action body)
        {
            Exception error = null;
            Thread t = new Thread(() =>
            {
                // An exception on this thread would not fail the test, so it is kept and rethrown
                // on the test thread.
                try { body(); }
                catch (Exception e) { error = e; }
                // Open forms are disposed even after a failure, so the next test starts with no
                // windows left over.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) { f.Dispose(); }
            });
            // WinForms needs a single-threaded apartment for its forms and dialogs.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (error != null)
            {
                throw new Exception("UI thread failed", error);
            }
        }

        public static frmMain Start()
        {
            frmMain form = new frmMain();
            form.Show();
            // Gives load-time handlers and their messages 300 ms to run before the test inspects
            // the form.
            Pump(300);
            return form;
        }

        /// <summary>Pumps messages until the condition holds; fails after the timeout.</summary>
        public static void Until(Func<bool> condition, string what, int timeoutMs = 15000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // The condition is checked before each pump, so an already-true condition returns
            // without waiting.
            while (!condition())
            {
                Assert.True(sw.ElapsedMilliseconds < timeoutMs, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Component
        {
            // Designer controls are usually non-public instance fields. If no field has the name,
            // GetField returns null and the next line throws.
            FieldInfo field = parent.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)field.GetValue(parent);
        }

        /// <summary>Raises a protected On... event method of a control, as the user's input would.</summary>
        public static void Raise(object control, string method, EventArgs e)
        {
            // Non-public instance lookup also finds protected On... methods inherited from the
            // WinForms base classes. Exceptions from the handler arrive wrapped in a
            // TargetInvocationException.
            control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Reaches private methods on the target's own type, such as the form's helpers.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>
        /// Starts a timer that hands each newly opened form whose type name contains typeName to
        /// the action, for the dialogs the program shows modally.
        /// </summary>
        public static System.Windows.Forms.Timer OnDialog(string typeName, Action<Form> action)
        {
            // A WinForms timer ticks on the thread that created it, including inside a modal
            // dialog's message loop. That is what lets it answer dialogs opened by a blocking
            // call. The caller must Stop it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            var seen = new System.Collections.Generic.List<Form>();
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The seen list makes the action run only once for each form, even if the form
                    // stays open over several ticks.
                    if (f.GetType().Name.Contains(typeName) && f.Visible && !seen.Contains(f))
                    {
                        seen.Add(f);
                        action(f);
                    }
                }
            };
            timer.Start();
            return timer;
        }

        public static string RepoRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs the directory tree from the test binaries until it reaches the folder holding
            // src/AlphaEntryLogViewer.csproj. If no ancestor has that file, dir becomes null at
            // the root and Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "src", "AlphaEntryLogViewer.csproj")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return dir;
        }

        public static string EventLogText()
        {
            // The event log is one file per month, named with the year and month.
            string path = GlobalClass.appDataPath + "Log Viewer Event Log " + DateTime.Now.ToString("yyyy-MM") + ".txt";
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public static int FreePort()
        {
            // Binding to port 0 lets the system pick a free loopback port, which is read back
            // before the listener is stopped.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
