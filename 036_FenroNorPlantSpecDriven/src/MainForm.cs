/*
 * Shows a window of link configurations for the current project with a close button, and relabels
 * itself whenever the plant tools language changes. The constructor subscribes to the static
 * language event and closing the form unsubscribes it; on load the configurations control either
 * gets the current project and its configuration manager or is disabled when either is missing.
 */
using System;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// The plug-in's main window: the link configurations (spec-driven and non-spec-driven) of the
    /// current project, to create, edit, import, delete and refresh.
    /// </summary>
    internal class MainForm : XtraFormWithHelpButton
    {
        private readonly ConfigurationsUserControl _configurationsUserControl;
        private readonly DevExpress.XtraEditors.SimpleButton _closeBtn;

        public MainForm()
        {
            // Removing before adding keeps this form's handler subscribed at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _configurationsUserControl = new ConfigurationsUserControl { Dock = DockStyle.Fill };
            _closeBtn = new DevExpress.XtraEditors.SimpleButton { Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // WinForms docks later-added controls first, so the bottom button claims its strip and
            // the configurations fill the rest.
            Controls.Add(_configurationsUserControl);
            Controls.Add(_closeBtn);
            // Enter and Escape both press the same button and close with OK.
            AcceptButton = _closeBtn;
            CancelButton = _closeBtn;
            StartPosition = FormStartPosition.CenterScreen;
            Width = 900;
            Height = 600;
            Icon = PlantToolsResources.ApplicationIconPSD;
            Localize();
        }

        internal ConfigurationsUserControl ConfigurationsUserControl => _configurationsUserControl;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var projectManager = Manager.Instance.CurrentProjectManager;
            if (projectManager?.ConfigsMng == null)
            {
                _configurationsUserControl.DisableFunctionality();
                return;
            }

            _configurationsUserControl.SetCurrentProject(projectManager, projectManager.ConfigsMng);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The static event would otherwise keep a reference to the closed form and keep
            // relabelling it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.OnFormClosed(e);
        }

        private void Localize()
        {
            Text = PlantToolsResources.ApplicationPSD_Name;
            _closeBtn.Text = PlantToolsResources.Close;
            _configurationsUserControl.Localize();
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e) => Localize();
    }
}
