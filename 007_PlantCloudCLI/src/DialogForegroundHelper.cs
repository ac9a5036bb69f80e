using System;
using System.Windows.Forms;

namespace PlantCloudCLI
{
    /// <summary>
    /// While it lives, brings the dialogs that this console process shows (e.g. a sign-in dialog)
    /// to the front every <c>intervalMs</c> milliseconds, since the console has no visible main
    /// window that would do it. Runs on the message loop of the thread that creates it.
    /// </summary>
    internal sealed class DialogForegroundHelper : IDisposable
    {
        private readonly System.Windows.Forms.Timer _timer;

        public DialogForegroundHelper(int intervalMs)
        {
            _timer = new System.Windows.Forms.Timer { Interval = intervalMs };
            _timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible && form.Opacity > 0 && !form.ContainsFocus)
                    {
                        form.TopMost = true;
                        form.Activate();
                    }
                }
            };
            _timer.Start();
        }

        public void Dispose()
        {
            _timer.Stop();
            _timer.Dispose();
        }
    }
}
