// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManagerUI): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Windows.Forms;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.ProjectManagerUI
{
    /// <summary>The project manager's progress window for document-server transfers: a title, a message and a step bar.</summary>
    public class frmProgressDialog : Form
    {
        private readonly Label _message = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 40 };
        private readonly Label _step = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
        private readonly ProgressBar _progress = new ProgressBar { Dock = DockStyle.Top, Minimum = 0 };

        public frmProgressDialog(DocumentServer documentServer, string title, string message, int steps)
        {
            DocumentServer = documentServer;
            Text = title;
            _message.Text = message;
            _progress.Maximum = Math.Max(1, steps);
            Width = 400;
            Height = 140;
            Controls.Add(_progress);
            Controls.Add(_step);
            Controls.Add(_message);
        }

        public DocumentServer DocumentServer { get; }

        /// <summary>Shows the window without blocking, owned by the window <paramref name="owner"/>.</summary>
        public void ShowAsModeless(IntPtr owner)
        {
            Show(owner == IntPtr.Zero ? null : NativeWindow.FromHandle(owner));
        }

        /// <summary>Shows the current step and advances the bar by one.</summary>
        public void UpdateProgress(string stepText)
        {
            _step.Text = stepText;
            if (_progress.Value < _progress.Maximum)
            {
                _progress.Value++;
            }

            Application.DoEvents();
        }
    }
}
