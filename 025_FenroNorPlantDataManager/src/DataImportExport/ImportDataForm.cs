/*
 * Runs a dialog in which the user picks which worksheets of an Excel file to import, either all of
 * them or a checked subset. The caller passes sheet names to InitializeData, which builds a
 * two-column DataTable bound to the checked list, so ticking an item writes back into the table's
 * IsChecked column. Two radio-style check edits decide whether that list can be edited, and
 * choosing "all" re-ticks every row. Pressing OK copies the checked names and the mode into fields
 * that the public properties return, so the caller should read them after the dialog closes. While
 * open, the form also follows language and skin changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using DevExpress.LookAndFeel;

using log4net;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;


namespace FenroNor.PlantDataManager.DataImportExport
{
    public partial class ImportDataForm : XtraFormWithHelpButton
    {
        #region Private Variables

        /// <summary>
        /// Expression-bodied, so LogHelper.Log() runs on every access rather than once.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        private const string Key_Name = "Name";
        private const string Key_IsChecked = "IsChecked";
        /// <summary>
        /// Mode and selection are written only by OnOk_Click. Until then the properties report
        /// "all" with an empty list.
        /// </summary>
        private bool _importAllWorksheets = true;
        private readonly List<string> _selectedWorksheets = new List<string>();
        private DataTable _dataTable;
        #endregion Private Variables

        #region Constructor
        public ImportDataForm()
        {
            // Removing before adding keeps the handler registered at most once on the static
            // event. A static event holds a reference to this form, and OnFormClosed removes the
            // handler again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            this.Icon = PlantToolsResources.ApplicationIconPDM;
            Localize();
            Activated -= OnImportDataForm_Activated;
            Activated += OnImportDataForm_Activated;
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Setting Checked to true raises the radio handler before the new table exists, so
        /// UpdateList works on the previous table or skips a null one. The tree list is hidden and
        /// its row collapsed to height 0, so the checked list fills the group.
        /// </summary>
        public void InitializeData(List<string> worksheetList)
        {
            _chkAllWorkSheets.Checked = true;
            var rs1 = _tlpSelectWorksheets.RowStyles[1];
            var rs2 = _tlpSelectWorksheets.RowStyles[2];
            _tlsSelectWorksheets.Visible = false;
            _clvSelectWorksheets.Visible = true;
            rs1.SizeType = SizeType.Percent;
            rs1.Height = 100.0f;
            rs2.SizeType = SizeType.Absolute;
            rs2.Height = 0.0f;
            SetWorksheets(worksheetList);
        }
        /// <summary>
        /// Each row starts with the current "all" state, which InitializeData has just set to true,
        /// so sheets A and B both arrive ticked. Replacing _dataTable drops any ticks from an
        /// earlier call.
        /// </summary>
        private DataTable SetWorksheets(List<string> worksheetList)
        {
            _dataTable = new DataTable();
            var column1 = new DataColumn(Key_Name, typeof(string));
            var column2 = new DataColumn(Key_IsChecked, typeof(bool));
            _dataTable.Columns.AddRange(new DataColumn[2] { column1, column2 });
            foreach (var item in worksheetList)
            {
                _dataTable.Rows.Add(item, _chkAllWorkSheets.Checked);
            }
            _clvSelectWorksheets.DataSource = _dataTable;
            _clvSelectWorksheets.DisplayMember = Key_Name;
            _clvSelectWorksheets.CheckMember = Key_IsChecked;
            return _dataTable;
        }
        public bool ImportAllWorksheets => _importAllWorksheets;
        public bool ImportSelectedWorksheets => !_importAllWorksheets;
        public List<string> SelectedWorksheets => _selectedWorksheets;
        #endregion Public Methods

        #region Private Methods

        private void Localize()
        {
            Text = PlantToolsResources.ImportDataFormTitle;
            _header.Text = PlantToolsResources.DataImport_ImportDataForm_Header;
            _description.Text = PlantToolsResources.DataImport_ImportDataForm_Description;
            _btnOk.Text = PlantToolsResources.OKBtn;
            _btnCancel.Text = PlantToolsResources.CancelBtn;
            _grpSelectWorksheets.Text = PlantToolsResources.ImportDataFormGroupTitle;
            _chkAllWorkSheets.Text = PlantToolsResources.DataImport_Excel_AllWorksheets;
            _chkSelectedWorksheets.Text = PlantToolsResources.DataImport_Excel_SelectedWorksheets;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// In "all" mode every row is forced to true, so OnOk_Click collects every sheet. In
        /// "selected" mode earlier ticks are kept and the list is unlocked for editing.
        /// </summary>
        private void UpdateList()
        {
            if (_dataTable != null && _chkAllWorkSheets.Checked)
            {
                foreach (DataRow row in _dataTable.Rows)
                {
                    row[Key_IsChecked] = true;
                }
            }
            _clvSelectWorksheets.Refresh();
            _clvSelectWorksheets.Enabled = _chkSelectedWorksheets.Checked;
        }

        private void OnAllWorkSheetsRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            _clvSelectWorksheets.Enabled = _chkSelectedWorksheets.Checked;
            UpdateList();
        }
        private void OnSelectedWorksheetsRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            _clvSelectWorksheets.Enabled = _chkSelectedWorksheets.Checked;
        }

        /// <summary>
        /// Example: in "selected" mode with only B ticked, _selectedWorksheets becomes [B]. In
        /// "all" mode it holds every sheet, because UpdateList ticked them all.
        /// </summary>
        private void OnOk_Click(object sender, EventArgs e)
        {
            _importAllWorksheets = _chkAllWorkSheets.Checked;
            _selectedWorksheets.Clear();
            if (_dataTable != null)
            {
                foreach (DataRow row in _dataTable.Rows)
                {
                    if (Convert.ToBoolean(row[Key_IsChecked]))
                    {
                        _selectedWorksheets.Add(row[Key_Name].ToString());
                    }
                }
            }
            // An empty worksheet list, or no ticked rows, ends here. Joining a one-item list
            // returns that item unchanged, so finalError equals content. When the form is shown
            // with ShowDialog, setting DialogResult to Cancel closes it, so the caller sees a
            // cancel rather than a chance to fix the selection.
            if (_selectedWorksheets.Count == 0) 
            {
                string errorText = PlantToolsResources.DataImport_Excel_NoWorksheetSelected_MainInstruction;
                string content = PlantToolsResources.DataImport_Excel_NoWorksheetSelected_Content0;
                string finalError = string.Join("|", new List<string> { content });
                GenericDialog.ShowError(110, errorText, finalError);
                Log.Error(finalError);
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void OnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The skin name is read from the registry on each activation, so a name stored there since
        /// the last activation is applied when the dialog regains focus. The info panel is then
        /// recoloured through the active skin, because its plain system colours would not follow
        /// the skin.
        /// </summary>
        private void OnImportDataForm_Activated(object sender, EventArgs e)
        {
            var existingSkin = LookAndFeel.SkinName;
            var newSkin = SkinStyleManager.GetSkinNameFromRegistry();
            if (!string.IsNullOrEmpty(newSkin) && !existingSkin.Equals(newSkin))
            {
                SkinStyleManager.Instance.PreferedSkin = newSkin;
                UserLookAndFeel.Default.SetSkinStyle(newSkin);
                Refresh();
            }
            var skin = DevExpress.Skins.CommonSkins.GetSkin(UserLookAndFeel.Default);
            _lpInfo.BackColor = skin.TranslateColor(System.Drawing.SystemColors.Window);
            _lpInfo.ForeColor = skin.TranslateColor(System.Drawing.SystemColors.WindowText);
        }

        private void OnImportDataForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnImportDataForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Help opens through HelpViewer. If that throws, the same target is handed to the shell,
        /// and a second failure is swallowed so a help request cannot end the dialog with an
        /// exception.
        /// </summary>
        private void ShowHelp()
        {
            string target = PlantToolsResources.PDMImportDataForm_HelpSource;
            try
            {
                HelpViewer.ShowHelp(target);
            }
            catch (Exception)
            {
                // Fall back to ShellExecute.
                try
                {
                    Process.Start(new ProcessStartInfo(target) { UseShellExecute = true });
                }
                catch (Exception)
                {
                    // Give up.
                }
            }
        }
        #endregion Private Methods
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The dialog is shown modally and never disposed, so the static event is left on close.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.OnFormClosed(e);
        }
        /// <summary>
        /// Disposes the designer components before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
