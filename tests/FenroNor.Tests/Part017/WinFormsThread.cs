using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace FenroNor.Tests.Part017
{
    /// <summary>
    /// Runs licence code that opens modal windows on a UI thread of its own (under Xvfb), and lets a
    /// test act on each window that is open: <c>onForm</c> is called for the topmost open window every
    /// few hundred milliseconds; whatever it leaves open is closed when the time is up.
    /// </summary>
    internal static class WinFormsThread
    {
        public static void Run(Action action, Action<Form> onForm, int timeoutMs = 60000)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                Application.ThreadException += (s, e) => error = error ?? e.Exception;
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
                bool busy = false;
                timer.Tick += (s, e) =>
                {
                    if (busy)
                    {
                        return;
                    }
                    busy = true;
                    try
                    {
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                        if (top == null)
                        {
                            return;
                        }
                        if (DateTime.Now > end)
                        {
                            top.Close();
                        }
                        else
                        {
                            onForm(top);
                        }
                    }
                    catch (Exception ex)
                    {
                        error = error ?? ex;
                    }
                    finally
                    {
                        busy = false;
                    }
                };
                timer.Start();
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = error ?? ex;
                }
                timer.Stop();
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                throw new Exception("failed on the UI thread", error);
            }
        }

        /// <summary>
        /// The texts of a window and all its controls, for asserting on what it shows.
        /// </summary>
        public static List<string> Texts(Control control)
        {
            var texts = new List<string> { control.Text };
            foreach (Control child in control.Controls)
            {
                texts.AddRange(Texts(child));
            }
            return texts.Where(t => !string.IsNullOrEmpty(t)).ToList();
        }

        public static IEnumerable<T> Find<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T match)
                {
                    yield return match;
                }
                foreach (T inner in Find<T>(child))
                {
                    yield return inner;
                }
            }
        }
    }
}
