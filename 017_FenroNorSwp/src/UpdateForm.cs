/*
 * Mirrors the state of an UpdateManager and turns button clicks into calls on it. The constructor
 * builds a fixed layout, wires each button to a manager call, subscribes to StateChangedEvent and
 * drops that subscription when the form is disposed. State changes are sent to the UI thread and
 * redrawn by RefreshState, which derives the label, the progress bar and the enabled buttons from
 * the manager alone. The constructor sets no captions, so Localize must be called before the
 * dialog is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.Swp
{
    /// <summary>
    /// The update dialog of <see cref="UpdateManager"/>: shows the manager's state (checking, new
    /// version, download progress, errors) and offers to check again, download, install or close,
    /// optionally with a "disable automatic update" choice.
    /// </summary>
    public class UpdateForm : Form
    {
        private readonly UpdateManager _updateManager;
        private readonly Label _stateLbl;
        private readonly ProgressBar _progressBar;
        private readonly CheckBox _disableAutomaticUpdateChk;
        private readonly Button _checkBtn;
        private readonly Button _downloadBtn;
        private readonly Button _installBtn;
        private readonly Button _closeBtn;

        public UpdateForm(UpdateManager updateManager)
        {
            _updateManager = updateManager;

            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 170);

            _stateLbl = new Label { Location = new Point(12, 12), Size = new Size(436, 60) };
            _progressBar = new ProgressBar { Location = new Point(12, 76), Size = new Size(436, 18), Minimum = 0, Maximum = 100 };
            _disableAutomaticUpdateChk = new CheckBox { Location = new Point(12, 100), Size = new Size(436, 22) };
            _checkBtn = new Button { Location = new Point(12, 134), Size = new Size(100, 26) };
            _downloadBtn = new Button { Location = new Point(120, 134), Size = new Size(100, 26) };
            _installBtn = new Button { Location = new Point(228, 134), Size = new Size(100, 26) };
            // With DialogResult.Cancel and CancelButton both set, both the button and Escape close
            // the dialog. Both also run the Click handler below, so a running check or download is
            // cancelled either way.
            _closeBtn = new Button { Location = new Point(348, 134), Size = new Size(100, 26), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { _stateLbl, _progressBar, _disableAutomaticUpdateChk, _checkBtn, _downloadBtn, _installBtn, _closeBtn });
            CancelButton = _closeBtn;

            _checkBtn.Click += (s, e) => _updateManager.CheckUpdate();
            _downloadBtn.Click += (s, e) => _updateManager.Download();
            _installBtn.Click += OnInstallBtn_Click;
            _closeBtn.Click += (s, e) =>
            {
                // A running check or download stops with the dialog; a finished download stays.
                if (_updateManager.State == StatusCode.CheckUpdateStarted || _updateManager.State == StatusCode.DownloadStarted)
                {
                    _updateManager.Cancel();
                }
            };

            _updateManager.StateChangedEvent += OnStateChanged;
            // The manager's event holds a reference to this form, so without this line a disposed
            // dialog would keep receiving state changes.
            Disposed += (s, e) => _updateManager.StateChangedEvent -= OnStateChanged;
            // No event fires for the state the manager is already in, so the first view is drawn
            // here.
            RefreshState();
        }

        public void Localize()
        {
            Text = PlantToolsResources.UpdateForm_Title;
            _disableAutomaticUpdateChk.Text = PlantToolsResources.UpdateForm_DisableAutomaticUpdate;
            _checkBtn.Text = PlantToolsResources.CheckForUpdates;
            _downloadBtn.Text = PlantToolsResources.Download;
            _installBtn.Text = PlantToolsResources.Install;
            _closeBtn.Text = PlantToolsResources.Cancel;
        }

        public void ShowDisableAutomaticUpdateOption()
        {
            _disableAutomaticUpdateChk.Visible = true;
        }

        public void HideDisableAutomaticUpdateOption()
        {
            _disableAutomaticUpdateChk.Visible = false;
            _disableAutomaticUpdateChk.Checked = false;
        }

        public bool IsAutomaticUpdateDisabled()
        {
            // A hidden option always reads as not disabled, even if it was ticked before it was
            // hidden.
            return _disableAutomaticUpdateChk.Visible && _disableAutomaticUpdateChk.Checked;
        }

        private void OnInstallBtn_Click(object sender, EventArgs e)
        {
            // A plugin install closes the dialog at once, while a normal install leaves it open.
            if (_updateManager.IsPluginUpdater)
            {
                _updateManager.InstallPlugin();
                Close();
            }
            else
            {
                _updateManager.Install();
            }
        }

        private void OnStateChanged()
        {
            // A state change that reaches the form after disposal is ignored, because its controls
            // can no longer be updated.
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                // The manager may raise the event on another thread. BeginInvoke queues the redraw
                // on the UI thread without blocking that thread.
                BeginInvoke(new Action(RefreshState));
            }
            else
            {
                RefreshState();
            }
        }

        private void RefreshState()
        {
            StatusCode state = _updateManager.State;
            _stateLbl.Text = _updateManager.GetStateDescriptionForUpdateForm();

            ProgressInfo progress = _updateManager.DownloadProgressInfo;
            _progressBar.Visible = state == StatusCode.DownloadStarted;
            // The percentage comes from the downloaded and total sizes, e.g. 30 of 120 gives 25.
            // An unknown total of 0 gives 0 instead of dividing by zero, and Min keeps overshoot
            // at 100.
            _progressBar.Value = progress.TotalSize > 0 ? (int)Math.Min(100, progress.DownloadedSize * 100 / progress.TotalSize) : 0;

            // Only Check depends on busy. Download and Install follow the manager's own flags.
            bool busy = state == StatusCode.CheckUpdateStarted || state == StatusCode.DownloadStarted;
            _checkBtn.Enabled = !busy;
            _downloadBtn.Enabled = _updateManager.IsNewVersionAvailable;
            _installBtn.Enabled = _updateManager.IsPendingUpdatePresent();
        }
    }
}
