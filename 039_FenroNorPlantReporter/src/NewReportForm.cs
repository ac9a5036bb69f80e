/*
 * Lets the user start a new report either blank or from an existing report configuration, and
 * enforces a valid, unused name before OK can be pressed. Every editor change handler and the Load
 * handler route through UpdateFields, which revalidates the name and recomputes which controls are
 * enabled. Load fills the template list only with configs that have a matching entry in the
 * manager's report file map. After the dialog closes, the caller reads ReportName,
 * GetChoosenReportType and TemplateReportFilePath. Language changes re-run Localize through a
 * static event that Dispose unsubscribes.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;

namespace FenroNor.PlantReporter
{
    public partial class NewReportForm : PlantToolsCommon.XtraFormWithHelpButton
    {
        static log4net.ILog Log => LogHelper.Log();

        public string ReportName => _repNameTextBox.Text;

        public NewReportForm()
        {
            // Removing before adding keeps the handler attached at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Localize writes to controls, so it must run after InitializeComponent creates them.
            InitializeComponent();
            Localize();
        }

        internal NewReportType GetChoosenReportType()
        {
            // The two buttons share one radio group, so anything other than blank means template.
            return _blankReportRadioBtn.Checked ? NewReportType.Blank : NewReportType.Template;
        }

        internal string TemplateReportFilePath()
        {
            // Returns null when no template is selected, including when the list is empty.
            if (_repConfigCmbBox.SelectedIndex != -1)
                return Manager.Instance.GetRepConfigFullPath((string)_repConfigCmbBox.SelectedItem);

            return null;
        }

        void Localize()
        {
            this.Text = PlantToolsResources.NewRepForm_Title;
            _grpChooseReportType.Text = PlantToolsResources.NewRepForm_ChooseReportTypeLbl;
            _blankReportRadioBtn.Text = PlantToolsResources.NewRepForm_BlankReport;
            _templateReportRadioBtn.Text = PlantToolsResources.NewRepForm_FromTemplateReport;

            _okBtn.Text = PlantToolsResources.OKBtn;
            _cancelBtn.Text = PlantToolsResources.CancelBtn;
        }

        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void UpdateFields()
        {
            // Validation runs first on every path so the error icon stays current even when the
            // template branch already disables OK.
            bool nameValid = ValidateReportName();

            _repConfigCmbBox.Enabled = this._templateReportRadioBtn.Checked;
            if (this._templateReportRadioBtn.Checked)
            {
                this._okBtn.Enabled = _repConfigCmbBox.SelectedIndex != -1 && nameValid;
            }
            else // Blank report chosen
            {
                _okBtn.Enabled = nameValid;
            }
        }

        private void OnOKBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void OnNewReportForm_Load(object sender, EventArgs e)
        {
            System.Collections.Specialized.StringCollection configCol = null;
            try
            {
                // Any failure here is swallowed, which leaves the template list empty rather than
                // stopping the dialog from opening.
                configCol = Manager.Instance.GetAvailableReportConfigs();
            }
            catch
            {
                // Ignore
            }

            if (configCol != null &&
                Manager.Instance.ReportFilesPath != null)
            {
                foreach (var name in configCol)
                {
                    // A config is listed if the map has it as an exact key, or if some key matches
                    // case-insensitively either whole or without its extension; for example,
                    // "Daily" matches the key "daily.xml" because GetFileNameWithoutExtension
                    // gives "daily".
                    if (Manager.Instance.ReportFilesPath.TryGetValue(name, out var _)
                        || Manager.Instance.ReportFilesPath.Any(o =>
                            name.Equals(o.Key, StringComparison.CurrentCultureIgnoreCase) ||
                            name.Equals(Path.GetFileNameWithoutExtension(o.Key),
                                StringComparison.CurrentCultureIgnoreCase)))
                        _repConfigCmbBox.Properties.Items.Add(name);
                }
            }

            // Sets the initial enabled state: the template option starts checked, so OK stays
            // disabled until a template and a valid name are chosen.
            UpdateFields();
        }

        private void OnTemplateReportRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private void OnRepConfigCmbBox_SelectedValueChanged(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private void OnRepConfigNameTextBox_EditValueChanged(object sender, EventArgs e)
        {
            UpdateFields();
        }

        private bool ValidateReportName()
        {
            // Clears any earlier error so that a corrected name no longer shows a stale message.
            dxErrorProvider.SetError(_repNameTextBox, string.Empty);

            // Checks run in order, and only the first failure is reported; for example, "Q1/Q2"
            // fails on '/' and is never checked for duplicates.
            if (string.IsNullOrWhiteSpace(this.ReportName))
            {
                dxErrorProvider.SetError(_repNameTextBox, "File name cannot be empty or whitespace.");
                return false;
            }

            foreach (var i in Path.GetInvalidFileNameChars())
            {
                if (!this.ReportName.Contains(i.ToString())) continue;
                dxErrorProvider.SetError(_repNameTextBox, $"File name contains invalid character: {i}");
                return false;
            }

            foreach (var i in Manager.Instance.GetAvailableReportConfigs())
            {
                // The duplicate check ignores case, so "Daily" clashes with an existing "DAILY".
                if (!string.Equals(i, this.ReportName, StringComparison.OrdinalIgnoreCase)) continue;
                dxErrorProvider.SetError(_repNameTextBox, "File name already exists.");
                return false;
            }

            return true;
        }

        private void OnNewReportForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnNewReportForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            string helpFile = PlantToolsResources.PRNewReportForm_HelpSource;

            try
            {
                // If the viewer throws, the same resource string is passed to the shell instead,
                // and a failure there is ignored as well.
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpFile);
            }
            catch (Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(helpFile);
                }
                catch
                {
                }
            }
        }
    }
}
