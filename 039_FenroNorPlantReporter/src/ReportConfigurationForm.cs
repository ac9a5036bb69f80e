/*
 * Runs a modal dialog that edits one report configuration at a time: its query source, report and
 * revision-table layouts, output type, export target and path, and versioning options. Before
 * showing the form, the caller either passes a name to SetCurrentReportConfig or sets
 * SelectNewOnStartup so that Load opens the new-report dialog. With neither, _currentReportConfig
 * stays null and the first field refresh closes the form. Each control handler writes its value
 * straight into _currentReportConfig and then calls UpdateSaveDeleteOkBtnState, which enables OK
 * only while the configuration reports itself valid. Saving writes the file, adds the name to the
 * hidden configuration list and synchronises the shared report-configuration collection. OK closes
 * with DialogResult.OK only after a save succeeds.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Query;
using FenroNor.PlantProjectConfig.Configs.PRSettings.Enums;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace FenroNor.PlantReporter
{
    public class ReportConfigurationForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Created in InitializeComponent rather than at declaration, so it cannot be readonly; its
        /// TextChanged handler mirrors every edit into the configuration's ExportFilePath.
        /// </summary>
        private TextEdit _exportFilePathTxtBox;
        /// <summary>
        /// Disabled box that shows the current configuration name in the cell where the hidden
        /// combo sits; SaveCurrentReportConfig reads the name to save from this box.
        /// </summary>
        private readonly TextEdit _repConfigTxtBox;
        /// <summary>
        /// The single configuration being edited. Null means nothing is loaded, and
        /// UpdateCurrentRepConfigFields then closes the form.
        /// </summary>
        private ReportConfiguration _currentReportConfig;
        /// <summary>
        /// Set when a save triggered from the list popup fails, so the selection change that
        /// follows is ignored and the unsaved configuration stays loaded; the next popup clears it.
        /// </summary>
        private bool _forbidRepConfigCmbBoxIndexChange;
        /// <summary>
        /// These three are built in InitQuerySourceControls after Localize has already run, so
        /// helpers that touch them return early while they are still null.
        /// </summary>
        private CheckEdit m_standardQueryRadioBtn;
        private CheckEdit m_projectQueryRadioBtn;
        private ComboBoxEdit m_projectQueryCmbBox;

        /// <summary>
        /// Owns the error provider and tooltip controller and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl m_repConfigLbl;
        private DevExpress.XtraEditors.LabelControl m_targetAttrLbl;
        private System.Windows.Forms.TableLayoutPanel m_mainTableLayoutPanel;
        private DevExpress.XtraEditors.SimpleButton m_okBtn;
        private DevExpress.XtraEditors.SimpleButton m_deleteBtn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.LabelControl m_exportFilePathLbl;
        private DevExpress.XtraEditors.SimpleButton m_exportDirBrowseBtn;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.CheckEdit m_oneReportObjectRadioBtn;
        private DevExpress.XtraEditors.CheckEdit m_oneReportDrawingRadioBtn;
        private DevExpress.XtraEditors.CheckEdit m_oneReportProjectRadioBtn;
        private DevExpress.XtraEditors.LabelControl m_outputTypeLbl;
        private DevExpress.XtraEditors.CheckEdit m_overrideFileChkBox;
        private DevExpress.XtraEditors.SimpleButton m_varsBtn;
        private DevExpress.XtraEditors.CheckEdit m_showPrintOptionsChkBox;
        private DevExpress.XtraEditors.CheckEdit m_allInOneChkBox;
        private DevExpress.XtraEditors.LabelControl m_versioningLbl;
        private DevExpress.XtraEditors.CheckEdit m_createVersionRevisionChkBox;
        private DevExpress.XtraEditors.CheckEdit m_includeRevisionTableChkBox;
        private DevExpress.XtraEditors.CheckEdit m_includeVersionsChkBox;
        private DevExpress.XtraEditors.SimpleButton m_cancelBtn;
        private DevExpress.XtraEditors.SimpleButton m_saveBtn;
        private DevExpress.XtraEditors.ComboBoxEdit m_targetCmbBox;
        private DevExpress.XtraEditors.SimpleButton m_editQryBtn;
        private DevExpress.XtraEditors.SimpleButton m_editReportLayoutBtn;
        private DevExpress.XtraEditors.SimpleButton m_editRevisionTableLayoutBtn;
        private DevExpress.XtraEditors.SimpleButton m_importRevisionTableLayoutBtn;
        private DBufferedPanel m_projectLinePanel;
        private DBufferedPanel m_repDataLinePanel;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider _errorProvider;
        private DevExpress.Utils.ToolTipController _toolTip;
        /// <summary>
        /// Kept hidden but still used as the list of saved configuration names, with the New entry
        /// always at index 0. Its selection state decides which configuration is loaded.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit m_repConfigCmbBox;

        #region Logger
        /// <summary>
        /// Resolved through LogHelper on every access instead of being cached in a field.
        /// </summary>
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
        #endregion

        #region Constructor
        public ReportConfigurationForm()
        {
            // Removing the handler before adding it keeps this instance subscribed to the static
            // language event at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            // The combo stays in the layout as a data holder; the read-only text box added below
            // takes over the same cell (column 1, row 1).
            m_repConfigCmbBox.Visible = false;

            _repConfigTxtBox = new DevExpress.XtraEditors.TextEdit
            {
                Enabled = false,
                Dock = DockStyle.Fill,
            };
            // Save and delete are not shown; saving still happens through OK and Ctrl+S.
            this.m_saveBtn.Visible = false;
            this.m_deleteBtn.Visible = false;
            this.m_mainTableLayoutPanel.Controls.Add(this._repConfigTxtBox, 1, 1);

            Icon = PlantToolsResources.ApplicationIconPR;
            // Localize runs before InitQuerySourceControls, so LocalizeQuerySource returns early
            // here and is called again once the radios exist.
            Localize();
            SetVisualStyle();

            // Offers every TargetType enum value, in enum order, as a target choice.
            m_targetCmbBox.Properties.Items.AddRange(Enum.GetValues(typeof(TargetType)));
            InitQuerySourceControls();
        }
        #endregion

        #region SetVisualStyle
        /// <summary>
        /// Assigns the delete, save and import button images from the shared resources; only the
        /// first two get left-aligned image text.
        /// </summary>
        internal void SetVisualStyle()
        {
            m_deleteBtn.ImageOptions.Image = PlantToolsResources.DeleteImage;
            m_deleteBtn.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;

            m_saveBtn.ImageOptions.Image = PlantToolsResources.SaveImage;
            m_saveBtn.ImageOptions.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            m_importRevisionTableLayoutBtn.ImageOptions.Image = PlantToolsResources.ImportFiles;
        }
        #endregion

        #region Localization
        /// <summary>
        /// Re-applies every caption from the current resource language. It runs once from the
        /// constructor and again on each language change event.
        /// </summary>
        internal void Localize()
        {
            Text = PlantToolsResources.RepConfigForm_Title;
            m_repConfigLbl.Text = PlantToolsResources.RepConfigForm_ReportConfigLbl;
            m_editReportLayoutBtn.Text = PlantToolsResources.RepConfigForm_EditReportLayout;
            m_editRevisionTableLayoutBtn.Text = PlantToolsResources.RepConfigForm_EditRevisionTableLayout;
            m_importRevisionTableLayoutBtn.ToolTip = PlantToolsResources.RepConfigForm_ImportRevisionTableLayout;
            m_editQryBtn.Text = PlantToolsResources.RepConfigForm_EditQuery;
            m_outputTypeLbl.Text = PlantToolsResources.RepConfig_OutputTypeField;
            m_targetAttrLbl.Text = PlantToolsResources.RepConfig_TargetField;
            m_exportFilePathLbl.Text = PlantToolsResources.RepConfigForm_ExportFile;
            m_okBtn.Text = PlantToolsResources.OKBtn;
            m_cancelBtn.Text = PlantToolsResources.CancelBtn;
            m_overrideFileChkBox.Text = PlantToolsResources.RepConfig_OverwriteField;
            m_showPrintOptionsChkBox.Text = PlantToolsResources.RepConfig_ShowPrintOptionsField;
            m_allInOneChkBox.Text = PlantToolsResources.RepConfig_AllInOneField;
            m_versioningLbl.Text = PlantToolsResources.RepConfig_VersioningField;
            m_createVersionRevisionChkBox.Text = PlantToolsResources.RepConfig_CreateVersionRevisionField;
            m_includeRevisionTableChkBox.Text = PlantToolsResources.RepConfig_IncludeRevisionTableField;
            m_includeVersionsChkBox.Text = PlantToolsResources.RepConfig_IncludeVersionsField;
            LocalizeQuerySource();
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the name of the configuration last loaded, created or saved, or an empty string
        /// when none is loaded, for example after a delete.
        /// </summary>
        internal string LastEditedReportConfigurationName()
        {
            if (_currentReportConfig != null)
            {
                return _currentReportConfig.Name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Resolves the name to a full file path through Manager and loads it. If Load throws a
        /// PRException, the assignment never happens, so the previously loaded configuration stays
        /// in place and only an error dialog and log entry result.
        /// </summary>
        internal void SetCurrentReportConfig(string name)
        {
            string fileName = Manager.Instance.GetRepConfigFullPath(name);
            try
            {
                _currentReportConfig = ReportConfiguration.Instance.Load(fileName, false);
                UpdateCurrentRepConfigFields();
            }
            catch (PRException ex)
            {
                GenericDialog.ShowError(733, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Hidden from designer serialization. Load reads it to start with the new-report dialog,
        /// and the selection handler reads it to skip a second dialog when index 0 gets selected.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool SelectNewOnStartup { get; set; }
        #endregion

        #region private helpers
        /// <summary>
        /// Pushes every value of _currentReportConfig into the controls. Assigning Checked,
        /// SelectedItem or Text raises the controls' change handlers, which write the same values
        /// back into the configuration and re-run the button checks.
        /// </summary>
        private void UpdateCurrentRepConfigFields()
        {
            // Reached after a delete, a cancelled new-report dialog or a missing initial load. The
            // whole dialog closes instead of showing an empty editor.
            if (_currentReportConfig == null)
            {
                Close();
                return;
            }

            _repConfigTxtBox.Text = _currentReportConfig.Name;

            if (_currentReportConfig != null)
            {
                // Resynchronizes the hidden combo for a saved configuration when nothing is
                // selected or its name differs from the selected entry. New configurations are not
                // in the list yet, so they skip this lookup.
                if (!_currentReportConfig.IsNew
                    && (m_repConfigCmbBox.SelectedItem == null ||
                    (_currentReportConfig.Name != null
                    && (m_repConfigCmbBox.SelectedItem as string) != _currentReportConfig.Name)))
                {

                    // IndexOf gives -1 when the name is not in the list. The early return then
                    // leaves every field and button in its previous state, including the final
                    // button refresh.
                    var ind = m_repConfigCmbBox.Properties.Items.IndexOf(_currentReportConfig.Name);
                    m_repConfigCmbBox.SelectedIndex = ind;
                    if (ind == -1)
                    {
                        return;
                    }
                }

                // A new configuration is not in the list, so its name is written into the combo
                // text and selected.
                if (_currentReportConfig.IsNew)
                {
                    m_repConfigCmbBox.Text = _currentReportConfig.Name;
                    m_repConfigCmbBox.SelectAll();
                }

                // UpdateQuerySourceFields runs after this line and may disable the query button
                // again when the configuration uses a project query; swapping the two lines would
                // leave it enabled in project mode.
                m_editQryBtn.Enabled = true;
                UpdateQuerySourceFields(true);
                m_editReportLayoutBtn.Enabled = true;
                m_oneReportProjectRadioBtn.Enabled = true;
                m_oneReportDrawingRadioBtn.Enabled = true;
                m_oneReportObjectRadioBtn.Enabled = true;
                // OneReport and OneReportPerProject both select the project radio; output types
                // not listed here leave the radios as they are.
                switch (_currentReportConfig.OutputType)
                {
                    case OutputType.OneReportPerProject:
                    case OutputType.OneReport:
                        m_oneReportProjectRadioBtn.Checked = true;
                        break;
                    case OutputType.OneReportPerDrawing:
                        m_oneReportDrawingRadioBtn.Checked = true;
                        break;
                    case OutputType.OneReportPerObject:
                        m_oneReportObjectRadioBtn.Checked = true;
                        break;
                }

                m_targetCmbBox.Enabled = true;
                // Setting SelectedItem raises the target combo's SelectedIndexChanged handler,
                // which copies the type back and re-validates the export path for it.
                m_targetCmbBox.SelectedItem = _currentReportConfig.TargetType;
                _exportFilePathTxtBox.Enabled = true;
                // Setting Text raises OnExportFilePathTxtBox_TextChanged, which writes the path
                // back into the configuration and validates it against the target type set just
                // above.
                _exportFilePathTxtBox.Text = _currentReportConfig.ExportFilePath;
                m_exportDirBrowseBtn.Enabled = true;
                m_varsBtn.Enabled = true;
                ExportFilePathTxtBox_ToolTip();
                m_overrideFileChkBox.Enabled = true;
                m_overrideFileChkBox.Checked = _currentReportConfig.ExportFileOverwrite;
                m_showPrintOptionsChkBox.Enabled = true;
                m_showPrintOptionsChkBox.Checked = _currentReportConfig.ShowPrintOptions;
                m_allInOneChkBox.Enabled = true;
                m_allInOneChkBox.Checked = _currentReportConfig.AllInOne;

                // The shared revision setting gates the whole versioning block. When it is off,
                // the saved checkbox values are still shown but cannot be changed.
                var revisionEnabled = FenroNor.PlantProjectConfig.SettingsManager.Instance.PRSharedSettings.RevisionDefinitionEnabled;
                m_versioningLbl.Enabled = revisionEnabled;
                m_createVersionRevisionChkBox.Enabled = revisionEnabled;
                m_createVersionRevisionChkBox.Checked = _currentReportConfig.CreateVersionRevision;
                m_includeRevisionTableChkBox.Checked = _currentReportConfig.IncludeRevisionTable;
                m_includeVersionsChkBox.Checked = _currentReportConfig.IncludeVersions;
                // Derives the enabled state of the dependent versioning checkboxes and
                // revision-layout buttons from the values just loaded.
                UpdateVersioningDependencies();
            }
            else
            {
                m_repConfigCmbBox.SelectedIndex = -1;
                m_editQryBtn.Enabled = false;
                UpdateQuerySourceFields(false);
                m_editReportLayoutBtn.Enabled = false;
                m_editRevisionTableLayoutBtn.Enabled = false;
                m_importRevisionTableLayoutBtn.Enabled = false;
                m_oneReportProjectRadioBtn.Enabled = false;
                m_oneReportDrawingRadioBtn.Enabled = false;
                m_oneReportObjectRadioBtn.Enabled = false;
                m_targetCmbBox.Enabled = false;
                m_targetCmbBox.SelectedIndex = -1;
                _exportFilePathTxtBox.Enabled = false;
                _exportFilePathTxtBox.Clear();
                m_exportDirBrowseBtn.Enabled = false;
                m_varsBtn.Enabled = false;
                m_overrideFileChkBox.Enabled = false;
                m_overrideFileChkBox.Checked = false;
                m_showPrintOptionsChkBox.Enabled = false;
                m_showPrintOptionsChkBox.Checked = false;
                m_allInOneChkBox.Enabled = false;
                m_allInOneChkBox.Checked = false;
                m_versioningLbl.Enabled = false;
                m_createVersionRevisionChkBox.Enabled = false;
                m_createVersionRevisionChkBox.Checked = false;
                m_includeRevisionTableChkBox.Enabled = false;
                m_includeRevisionTableChkBox.Checked = false;
                m_includeVersionsChkBox.Enabled = false;
                m_includeVersionsChkBox.Checked = false;
            }

            // Runs after both branches but not after the early return on an unknown name.
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Rebuilds the configuration list from disk while keeping the current selection by name.
        /// Errors are shown and logged rather than thrown.
        /// </summary>
        private void UpdateAvailableRepConfigs()
        {
            try
            {
                string currentName = null;
                if (m_repConfigCmbBox.SelectedItem != null)
                {
                    currentName = m_repConfigCmbBox.SelectedItem as string;
                }
                // The previous selection is captured before clearing because clearing drops it.
                m_repConfigCmbBox.Properties.Items.Clear();

                // The New entry is always at index 0; the selection handler treats index 0 as a
                // request for a new configuration.
                m_repConfigCmbBox.Properties.Items.Add(PlantToolsResources.New);

                var reportConfigs = Manager.Instance.GetAvailableReportConfigs();
                if (reportConfigs != null)
                {
                    foreach (string repConf in reportConfigs)
                    {
                        m_repConfigCmbBox.Properties.Items.Add(repConf);
                    }
                }
                // Reselects by name. If the configuration vanished from disk, IndexOf yields -1
                // and nothing is selected.
                if (!String.IsNullOrEmpty(currentName))
                {
                    m_repConfigCmbBox.SelectedIndex = m_repConfigCmbBox.Properties.Items.IndexOf(currentName);
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(734, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Central place that recomputes the OK, delete and save buttons after any change, and
        /// refreshes the export path tooltip first. An exception from the configuration checks is
        /// caught and leaves the remaining buttons as they were.
        /// </summary>
        private void UpdateSaveDeleteOkBtnState()
        {
            try
            {
                ExportFilePathTxtBox_ToolTip();
                // OK needs a loaded configuration that passes its own IsValid check.
                m_okBtn.Enabled = _currentReportConfig != null && _currentReportConfig.IsValid();
                // Delete needs a configuration that already exists on disk; an unsaved new one is
                // discarded through the same handler but not offered here.
                m_deleteBtn.Enabled = _currentReportConfig != null && !_currentReportConfig.IsNew;
                // Save is enabled only when OK would be and there are unsaved changes.
                m_saveBtn.Enabled = m_okBtn.Enabled && _currentReportConfig != null && _currentReportConfig.HasChanges();

            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shows the new-report dialog and, on OK, creates either a blank configuration or one
        /// copied from the chosen template in the current report files directory. It returns
        /// whether the user confirmed.
        /// </summary>
        private bool CreateNewReportConfig()
        {
            NewReportForm newRepDlg = new NewReportForm();
            bool res = false;
            if (newRepDlg.ShowDialog() == DialogResult.OK)
            {
                res = true;
                string savePath = Manager.Instance.GetCurrentReportFilesDirectory();
                // Blank builds an empty configuration; any other choice copies the template file
                // chosen in the dialog.
                if (newRepDlg.GetChoosenReportType() == NewReportType.Blank)
                {
                    _currentReportConfig = ReportConfiguration.CreateBlankReport(savePath, newRepDlg.ReportName);
                }
                else
                {
                    string templateFullPath = newRepDlg.TemplateReportFilePath();
                    _currentReportConfig = ReportConfiguration.CreateFromTemplate(templateFullPath, savePath,
                        newRepDlg.ReportName);
                }
            }
            // Also runs after a cancel. If nothing was loaded before, _currentReportConfig is
            // still null and the form closes here.
            UpdateCurrentRepConfigFields();
            return res;
        }

        /// <summary>
        /// Writes the current configuration to the report files directory and returns true on
        /// success; validation and PRException failures are reported to the user and yield false.
        /// Other exception types are not caught here.
        /// </summary>
        private bool SaveCurrentReportConfig()
        {
            string name = _repConfigTxtBox.Text;
            // Example: a New resource of "New..." gives "New", so a configuration still carrying
            // that placeholder keeps its existing Name instead of being renamed.
            string newStr = PlantToolsResources.New.TrimEnd(new[] { '.' });// remove '.' from end
            bool res = false;
            try
            {
                // save changes for name... Check case where it is New (named 'new...')
                if (name != newStr) _currentReportConfig.Name = name;
                // The save location always follows the current report files directory, whatever
                // FilePath was loaded with.
                _currentReportConfig.FilePath = Manager.Instance.GetCurrentReportFilesDirectory();
                _currentReportConfig.Save(false);
                // Items.Add returns the index of the added entry, which is used to select it.
                var indexer = m_repConfigCmbBox.Properties.Items.Add(name);
                m_repConfigCmbBox.SelectedIndex = indexer;
                res = true;
            }
            catch (ValidationException vex)
            {
                // Shows the full list of validation problems in its own dialog, which is disposed
                // when closed.
                using (ValidationInfoForm validationInfoForm = new ValidationInfoForm(vex))
                {
                    validationInfoForm.ShowDialog();
                }
            }
            catch (PRException ex)
            {
                GenericDialog.ShowError(735, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);

            }
            // Both the button refresh and Sync run whether or not the save succeeded.
            UpdateSaveDeleteOkBtnState();
            Sync();

            return res;
        }

        /// <summary>
        /// Brings the shared report-configuration collection in line with the files on disk and
        /// saves it.
        /// </summary>
        private void Sync()
        {
            bool isProjectPathPseudonymized = false;
            // Only when report files live in the project does it prepare the collaboration helper,
            // from the directory of the first project manager's file path.
            if (SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesLocationType == LocationType.Project)
            {
                var projectDir = PlantProject_.ProjectFolderPath;
                // Without an existing project folder, the method returns before the collection is
                // synced or saved.
                if (String.IsNullOrEmpty(projectDir) || !Directory.Exists(projectDir)) return;
                var projectFolder = Manager.Instance.CurrentProjectManagers[0].FilePath;
                isProjectPathPseudonymized = Utils.IsCollaborationProject(Path.GetDirectoryName(projectFolder));
                SettingsManager.Instance.CollaborationUtils = new CollaborationUtilsCli(Path.GetDirectoryName(projectFolder), isProjectPathPseudonymized);
            }

            // Sync then Save: the collection is persisted only after it has been reconciled.
            var collection = SettingsManager.Instance.ReportConfigurationCollection;
            collection.Sync();
            collection.Save(false);
        }

        #endregion

        #region Form event handlers
        /// <summary>
        /// Fills the list, labels the output-type radios from their enum values, then either starts
        /// the new-report flow or shows the configuration already set by SetCurrentReportConfig.
        /// </summary>
        private void OnReportConfigurationForm_Load(object sender, EventArgs e)
        {
            UpdateAvailableRepConfigs();
            // The enum's TypeConverter supplies the display text for each radio, and Tag keeps the
            // matching OutputType value.
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(OutputType));

            m_oneReportProjectRadioBtn.Tag = OutputType.OneReportPerProject;
            m_oneReportProjectRadioBtn.Text = converter.ConvertToString(OutputType.OneReportPerProject);

            m_oneReportDrawingRadioBtn.Tag = OutputType.OneReportPerDrawing;
            m_oneReportDrawingRadioBtn.Text = converter.ConvertToString(OutputType.OneReportPerDrawing);

            m_oneReportObjectRadioBtn.Tag = OutputType.OneReportPerObject;
            m_oneReportObjectRadioBtn.Text = converter.ConvertToString(OutputType.OneReportPerObject);

            m_targetCmbBox.SelectedIndex = -1;

            // Cancelling the new-report dialog closes the form at once.
            if (SelectNewOnStartup)
            {
                if (!CreateNewReportConfig())
                {
                    Close();
                }
                // Selects the New entry; the selection handler skips a second dialog because
                // SelectNewOnStartup is still set.
                m_repConfigCmbBox.SelectedIndex = 0;
            }
            else
            {
                UpdateCurrentRepConfigFields();
            }
        }

        /// <summary>
        /// Wired to the combo's SelectedIndexChanged, so it also runs when code changes
        /// SelectedIndex, not only when the user picks an entry.
        /// </summary>
        private void OnRepConfigComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Set by the popup handler after a failed save, which keeps the unsaved configuration
            // instead of loading another one.
            if (_forbidRepConfigCmbBoxIndexChange) return;

            int selInd = m_repConfigCmbBox.SelectedIndex;
            if (selInd != -1)
            {
                // Index 0 is the New entry; any higher index is a saved configuration loaded by
                // its name.
                if (selInd == 0)
                {
                    if (!SelectNewOnStartup)
                    {
                        CreateNewReportConfig();
                    }
                }
                else
                {
                    SetCurrentReportConfig((m_repConfigCmbBox.SelectedItem as string));
                }
            }
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Runs when the list opens. Before the user can switch away it offers to save unsaved
        /// changes, and then refreshes the list from disk.
        /// </summary>
        private void OnRepConfigCmbBox_DropDown(object sender, EventArgs e)
        {
            // Each popup starts with selection changes allowed again.
            _forbidRepConfigCmbBoxIndexChange = false;

            if (_currentReportConfig != null
                && _currentReportConfig.HasChanges())
            {
                // An unsaved new configuration only prompts once it has a query; without one it is
                // dropped silently when another entry is chosen.
                if (_currentReportConfig.IsNew)
                {
                    if (_currentReportConfig.Query != null)
                    {
                        string caption = PlantToolsResources.Msg_SaveModifiedRepConfig_MainInstruction;
                        string info1 = PlantToolsResources.Msg_SaveModifiedRepConfig_Content0_Line0;
                        string info2 = PlantToolsResources.Msg_SaveModifiedRepConfig_Content0_Line1;
                        string info = string.Join(Environment.NewLine, new List<string>() { info1, info2 });
                        // Joining a one-element list adds no separator, so message equals the two
                        // joined lines.
                        string message = (string.Join("|", new List<string> { info }));
                        if (GenericDialog.ShowYNQuestion(736, caption, message) == DialogResult.Yes)
                            if (!SaveCurrentReportConfig())
                            {
                                // Blocks the selection change that follows and skips the list
                                // refresh, so the unsaved configuration stays loaded.
                                _forbidRepConfigCmbBoxIndexChange = true;
                                return;
                            }
                    }
                }
                else
                {
                    string caption = PlantToolsResources.Msg_SaveModifiedRepConfig_MainInstruction;
                    string info1 = PlantToolsResources.Msg_SaveModifiedRepConfig_Content0_Line0;
                    string info2 = PlantToolsResources.Msg_SaveModifiedRepConfig_Content0_Line1;
                    var info = string.Join(Environment.NewLine, new List<string>() { info1, info2 });
                    string message = (string.Join("|", new List<string> { info }));
                    if (GenericDialog.ShowYNQuestion(737, caption, message) == DialogResult.Yes)
                        if (!SaveCurrentReportConfig())
                        {
                            _forbidRepConfigCmbBoxIndexChange = true;
                            return;
                        }
                }
            }
            // Refreshing here picks up configurations saved just above or added on disk since the
            // last popup.
            UpdateAvailableRepConfigs(); //finally update the repconfs going to be changed
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Opens the revision-table designer for the current configuration with a wait cursor,
        /// which the finally block restores even on error.
        /// </summary>
        private void OnEditRevisionTableLayoutBtn_Click(object sender, EventArgs e)
        {
            if (_currentReportConfig == null) return;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                Manager.Instance.StartRevisionTableDesigner(_currentReportConfig);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(738, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Lets the user pick a revision layout file through the project file manager and stores
        /// its text as the configuration's revision table layout.
        /// </summary>
        private void OnImportRevisionTableLayoutBtn_Click(object sender, EventArgs e)
        {
            string[] selectedPath = null;
            if (_currentReportConfig == null)
                return;
            string sTempFolder = null;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The manager is rooted at the project folder, and the dialog starts from the
                // project-relative report files path in the shared settings.
                PTZipFileManager ptFileMgr = new PTZipFileManager(PlantProject_.ProjectFolderPath);
                if (ptFileMgr.ShowImportDialog(".revlayout.*",
                        PlantToolsResources.FileExtension_RevLayout_Description,
                        SettingsManager.Instance.PRSharedSettings.PlantDataSettings.ReportFilesProjectRelativePath,
                        out selectedPath, out sTempFolder, false) == DialogResult.OK)
                {
                    if (selectedPath != null && selectedPath.Length > 0)
                    {
                        // Only the first selected file is read, as UTF-8 text; the layout is kept
                        // as a string in the configuration, not as a file reference.
                        string strFileLoc = File.ReadAllText(selectedPath[0], System.Text.Encoding.UTF8);
                        _currentReportConfig.RevisionTableLayout = strFileLoc;
                    }
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(738, ex, PlantToolsResources.ErrorText);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // The temp folder produced by the import dialog is removed on every path,
                // including errors and cancels.
                PTZipFileManager.CleanupTempFolder(ref sTempFolder);
                Cursor.Current = Cursors.Default;
            }
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// The designer opens only when a standard query exists or the configuration uses a project
        /// query; otherwise the click does nothing.
        /// </summary>
        private void OnEditReportLayoutBtn_Click(object sender, EventArgs e)
        {
            if (_currentReportConfig.Query != null || _currentReportConfig.QueryMode == QuerySourceMode.Project)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    Manager.Instance.StartDesigner(_currentReportConfig);
                }
                catch (QueryColumnNameTooLongException qex)
                {
                    // Column names that are too long get their own dialog instead of the generic
                    // error.
                    QueryColumnNameTooLongDialog.Show(qex);
                    Log.Error(qex.Message, qex);
                }
                catch (Exception ex)
                {
                    GenericDialog.ShowError(738, ex, PlantToolsResources.ErrorText);
                    Log.Error(ex.Message, ex);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
                UpdateSaveDeleteOkBtnState();
            }
        }

        /// <summary>
        /// Edits a clone of the query so that cancelling the dialog discards every change. On OK
        /// the clone replaces the stored query.
        /// </summary>
        private void OnEditQryBtn_Click(object sender, EventArgs e)
        {
            // An empty query is stored even if the dialog is then cancelled, so Query is non-null
            // from here on; that affects the popup prompt and the layout button.
            if (_currentReportConfig.Query == null)
            {
                _currentReportConfig.Query = new QueryDefinition();
            }

            QueryDefinition qry = _currentReportConfig.Query.Clone(false); // Have to clone (we may do or may not do changes)
            QueryDefinitionForm queryForm = new QueryDefinitionForm(qry);
            queryForm.LookAndFeel.Assign(base.LookAndFeel);
            if (queryForm.ShowDialog() == DialogResult.OK)
            {
                _currentReportConfig.FilePath = Manager.Instance.GetCurrentReportFilesDirectory();
                _currentReportConfig.Query = qry;
                // A configuration that already exists is written to disk at once; a new one waits
                // for OK or Save.
                if (!_currentReportConfig.IsNew)
                {
                    try
                    {
                        _currentReportConfig.Save(false);
                    }
                    catch (Exception ex)
                    {
                        // A failed save is only logged; the new query stays in memory and the
                        // configuration counts as changed.
                        Log.Error("[OnEditQryBtn_Click] - caught away ex", ex);
                    }
                }
            }
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Lets the user choose the export folder while keeping the file-name part of the export
        /// path. The chosen folder is stored in formula form.
        /// </summary>
        private void OnExportDirBrowseBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog savedlg = new FolderBrowserDialog();
            savedlg.Description = PlantToolsResources.OutputFolderBrowserDescription;
            string fullpath = _currentReportConfig.ExportFilePath;
            string filename = Path.GetFileName(_currentReportConfig.ExportFilePath);
            string fullResolvedPath = ResolvedExportFilePath;

            string path = null;
            if (!string.IsNullOrWhiteSpace(fullpath))
            {
                // Splitting on both separator kinds keeps the last segment even when it has no
                // extension. Example: reports/[RCF].pdf gives the file name [RCF].pdf and the
                // folder reports.
                string[] partsExportPath = _currentReportConfig.ExportFilePath.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); //maybe no extension given
                filename = partsExportPath.Last();
                path = Path.GetDirectoryName(_currentReportConfig.ExportFilePath);
                Array.Resize(ref partsExportPath, partsExportPath.Length - 1);
                path = Path.Combine(partsExportPath);
            }

            // When the last segment has no bracket variable, the default formula name replaces it
            // and the whole stored path is used as the start folder.
            if (filename != null && !filename.Contains("["))
            {
                filename = "[RCF] - [D:YYMMDD]";
                path = _currentReportConfig.ExportFilePath;
            }

            //Prioritize use of resolved path.
            if (!string.IsNullOrWhiteSpace(fullResolvedPath))
            {
                // The folder of the resolved path is preferred; the raw folder is used only if it
                // exists on disk.
                savedlg.SelectedPath = Path.GetDirectoryName(fullResolvedPath);
            }
            else if (!string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
            {
                savedlg.SelectedPath = path;
            }

            if (string.IsNullOrEmpty(filename))
                filename = "[RCF] - [D:YYMMDD]";
            if (savedlg.ShowDialog() == DialogResult.OK)
            {
                var choice = savedlg.SelectedPath;
                // Converts the absolute folder into the path-variable form before appending the
                // kept file name.
                var formulaString = FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables.ToFormulaPath(choice);
                _currentReportConfig.ExportFilePath = Path.Combine(formulaString, filename);
                // Setting the text raises TextChanged, which stores the same path again and
                // validates it.
                _exportFilePathTxtBox.Text = _currentReportConfig.ExportFilePath;
            }
            ExportFilePathTxtBox_ToolTip();
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// The dialog closes with OK only when the save succeeds; on failure it stays open with the
        /// error shown.
        /// </summary>
        private void OnOKBtn_Click(object sender, EventArgs e)
        {
            if (SaveCurrentReportConfig())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// After confirmation, a saved configuration's files go to the recycle bin and a new one is
        /// simply dropped. In both cases the configuration becomes null and the refresh closes the
        /// form.
        /// </summary>
        private void OnDeleteBtn_Click(object sender, EventArgs e)
        {
            if (_currentReportConfig == null) return;

            string caption = PlantToolsResources.Msg_RepConfigDeleteConfirmation_MainInstruction;
            string info1 = PlantToolsResources.Msg_RepConfigDeleteConfirmation_Content0;
            string info = string.Join(Environment.NewLine, new List<string>() { info1 });
            string message = (string.Join("|", new List<string> { info }));

            if (GenericDialog.ShowYNQuestion(739, caption, message) != DialogResult.Yes) return;

            if (!_currentReportConfig.IsNew)
            {
                string fileName = _currentReportConfig.CalcFileName;
                // DirectoryNotFoundException derives from IOException, so its catch has to come
                // before the IOException one to get the file-not-found message.
                try
                {
                    if (_currentReportConfig.CalcFileName != null)
                    {
                        // Recycles every file whose name is the configuration name plus any
                        // extension, searching FilePath and all its subdirectories.
                        DeleteToRecycleBinExtension.FileRecycle(Path.Combine(_currentReportConfig.FilePath, _currentReportConfig.Name + ".*"), SearchOption.AllDirectories);
                        _currentReportConfig = null;
                        UpdateCurrentRepConfigFields();
                    }
                }
                catch (DirectoryNotFoundException)
                {
                    caption = PlantToolsResources.Msg_FileNotFound_MainInstruction;
                    info1 = string.Format(PlantToolsResources.Msg_FileNotFound_Content0, fileName);
                    info = string.Join(Environment.NewLine, new List<string>() { info1 });
                    message = (string.Join("|", new List<string> { info }));
                    GenericDialog.ShowError(740, caption, message);
                    Log.Error(message);
                }
                catch (IOException ex)
                {
                    GenericDialog.ShowError(741, PlantToolsResources.ErrorText, PlantToolsResources.Msg_FileInUse, ex);
                    Log.Error(PlantToolsResources.Msg_FileInUse, ex);
                }
                catch (UnauthorizedAccessException ex)
                {
                    GenericDialog.ShowError(742, PlantToolsResources.ErrorText,
                        PlantToolsResources.Msg_DeletePermissionRequired, ex);
                    Log.Error(PlantToolsResources.Msg_DeletePermissionRequired, ex);
                }
            }
            else
            {
                _currentReportConfig = null;
                UpdateCurrentRepConfigFields();
            }
        }

        /// <summary>
        /// Keeps the configuration's export path in step with each keystroke, then validates.
        /// </summary>
        private void OnExportFilePathTxtBox_TextChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.ExportFilePath = _exportFilePathTxtBox.Text;
            }
            ExportFilePathTxtBox_Validate();
        }

        private void OnExportFilePathTxtBox_Validating(object sender, CancelEventArgs e)
        {
            ExportFilePathTxtBox_Validate();
        }

        /// <summary>
        /// Checks the export path syntax for the current target and shows the result on the error
        /// provider. An error disables OK directly, without the full button refresh.
        /// </summary>
        private void ExportFilePathTxtBox_Validate()
        {
            string message = null;
            bool enabled = true;
            // For the Xlsx target the path is not checked and any earlier error is cleared.
            if (_currentReportConfig.TargetType == TargetType.Xlsx)
            {
                enabled = true;
                _errorProvider.SetError(_exportFilePathTxtBox, null);
            }
            else
            {
                try
                {
                    // ResolvePath is called only for its SyntaxException; the resolved parts are
                    // discarded.
                    string[] _ = _currentReportConfig.PathVariables.ResolvePath(_exportFilePathTxtBox.Text, _currentReportConfig.TargetType.GetTargetExtension(ImageFormat.Bmp));
                }
                catch (SyntaxException ex)
                {
                    message = (new ValidationExceptionInfo(PlantToolsResources.RepConfig_ExportFilePathField, ex.Message)).UserErrorMessage;
                }

                // A null message clears the error icon, and a non-empty one shows it next to the
                // box.
                _errorProvider.SetError(_exportFilePathTxtBox, message);

                enabled = String.IsNullOrWhiteSpace(message);
            }

            if (enabled)
            {
                UpdateSaveDeleteOkBtnState();
            }
            else
            {
                m_okBtn.Enabled = false;
            }
        }

        /// <summary>
        /// The export path with variables expanded and the target extension ensured, or null when
        /// the box is empty, the variable syntax is invalid, or resolution yields fewer than two
        /// parts. paths[0] is the folder and paths[1] the file name.
        /// </summary>
        private string ResolvedExportFilePath
        {
            // Example with a .pdf extension: parts "out" and "rep" give out/rep.pdf, "rep.PDF" is
            // kept since the compare ignores case, and "rep.txt" becomes rep.txt.pdf.
            get
            {
                string resolvedExportFilePath = null;
                string filePath = _exportFilePathTxtBox.Text;
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Utils.PathVariables pathVars = _currentReportConfig.PathVariables;
                    string exportExtension = _currentReportConfig.TargetType.GetTargetExtension(ImageFormat.Bmp);
                    string[] paths;
                    try
                    {
                        paths = pathVars.ResolvePath(filePath, exportExtension);
                    }
                    catch (SyntaxException)
                    {
                        return null;
                    }
                    if (paths != null && paths.Length >= 2)
                    {
                        string absPath = Path.Combine(paths[0], paths[1]);
                        resolvedExportFilePath = absPath;
                        if (!string.IsNullOrWhiteSpace(exportExtension))
                        {
                            if (Path.HasExtension(absPath))
                            {
                                string existingExtension = Path.GetExtension(absPath);
                                if (!exportExtension.Equals(existingExtension, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    resolvedExportFilePath = absPath + exportExtension;
                                }
                            }
                            else
                            {
                                resolvedExportFilePath = absPath + exportExtension;
                            }
                        }
                    }
                }

                return resolvedExportFilePath;
            }
        }

        /// <summary>
        /// Shows the resolved export path as the box's tooltip; null leaves no tooltip when the
        /// path cannot be resolved.
        /// </summary>
        private void ExportFilePathTxtBox_ToolTip()
        {
            _toolTip.SetToolTip(_exportFilePathTxtBox, ResolvedExportFilePath);
        }

        /// <summary>
        /// The checkbox handlers below copy their state into the configuration when one is loaded
        /// and then refresh the buttons.
        /// </summary>
        private void OnOverrideFileChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.ExportFileOverwrite = m_overrideFileChkBox.Checked;
            }
            UpdateSaveDeleteOkBtnState();
        }

        private void OnShowPrintOptionsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.ShowPrintOptions = m_showPrintOptionsChkBox.Checked;
            }
            UpdateSaveDeleteOkBtnState();
        }

        private void OnAllInOneChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.AllInOne = m_allInOneChkBox.Checked;
            }
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Changing this cascades to the dependent versioning checkboxes and revision-layout
        /// buttons before the button refresh.
        /// </summary>
        private void OnCreateVersionRevisionChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.CreateVersionRevision = m_createVersionRevisionChkBox.Checked;
            }
            UpdateVersioningDependencies();
            UpdateSaveDeleteOkBtnState();
        }

        private void OnIncludeRevisionTableChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.IncludeRevisionTable = m_includeRevisionTableChkBox.Checked;
            }
            UpdateVersioningDependencies();
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Applies the versioning hierarchy: include-table needs create enabled and checked, while
        /// include-versions and both revision-layout buttons also need include-table checked.
        /// Example: shared revision setting off, so create is disabled, so all of them are disabled
        /// whatever their checked values.
        /// </summary>
        private void UpdateVersioningDependencies()
        {
            bool createVersionRevison = m_createVersionRevisionChkBox.Enabled && m_createVersionRevisionChkBox.Checked;
            m_includeRevisionTableChkBox.Enabled = createVersionRevison;
            m_includeVersionsChkBox.Enabled = createVersionRevison && m_includeRevisionTableChkBox.Checked;
            var editRevisionTable = createVersionRevison && m_includeRevisionTableChkBox.Checked;
            m_editRevisionTableLayoutBtn.Enabled = editRevisionTable;
            m_importRevisionTableLayoutBtn.Enabled = editRevisionTable;
        }

        private void OnIncludeVersionsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.IncludeVersions = m_includeVersionsChkBox.Checked;
            }
            UpdateSaveDeleteOkBtnState();
        }

        /// <summary>
        /// Switching radios raises CheckedChanged on both the radio losing and the one gaining the
        /// check, so each handler acts only on the one now checked.
        /// </summary>
        private void OnOneReportProjectRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null && m_oneReportProjectRadioBtn.Checked)
            {
                _currentReportConfig.OutputType = OutputType.OneReportPerProject;
                UpdateSaveDeleteOkBtnState();
            }
        }

        private void OnOneReportDrawingRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null && m_oneReportDrawingRadioBtn.Checked)
            {
                _currentReportConfig.OutputType = OutputType.OneReportPerDrawing;
                UpdateSaveDeleteOkBtnState();
            }
        }

        private void OnOneReportObjectRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null && m_oneReportObjectRadioBtn.Checked)
            {
                _currentReportConfig.OutputType = OutputType.OneReportPerObject;
                UpdateSaveDeleteOkBtnState();
            }
        }

        /// <summary>
        /// Shows the path variable help modally; nothing is read back from it.
        /// </summary>
        private void OnVarsBtn_Click(object sender, EventArgs e)
        {
            VariablesInfoForm varsInfoForm = new VariablesInfoForm();
            varsInfoForm.ShowDialog();
        }

        /// <summary>
        /// The same button is also the form's CancelButton, so Esc takes this path too; nothing is
        /// saved.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        #endregion

        /// <summary>
        /// Same save as OK but keeps the dialog open.
        /// </summary>
        private void OnSaveBtn_Click(object sender, EventArgs e)
        {
            SaveCurrentReportConfig();
        }

        /// <summary>
        /// Wired to SelectedIndexChanged, so programmatic selection also runs it. The export path
        /// is re-validated because the allowed path and extension depend on the target.
        /// </summary>
        private void OnTargetCmbBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.TargetType = (TargetType)(m_targetCmbBox.SelectedItem);
                ExportFilePathTxtBox_Validate();
                UpdateSaveDeleteOkBtnState();
            }
        }

        /// <summary>
        /// KeyPreview is on, so Ctrl+S reaches the form from any focused control and saves without
        /// closing.
        /// </summary>
        private void OnReportConfigurationForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.S && e.Control)
            {
                SaveCurrentReportConfig();
            }
        }

        /// <summary>
        /// The configuration name is not stored here; only the buttons are recomputed.
        /// </summary>
        private void OnRepConfigCmbBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSaveDeleteOkBtnState();
        }

        private void OnTargetCmbBox_TextChanged(object sender, EventArgs e)
        {
            UpdateSaveDeleteOkBtnState();
        }


        private void OnReportConfigurationForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnReportConfigurationForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Tries the help viewer first and falls back to opening the same source with the shell. If
        /// both fail, nothing is shown.
        /// </summary>
        private void ShowHelp()
        {
            string helpFilePath = PlantToolsResources.PRReportConfigurationForm_HelpSource;

            try
            {
                HelpViewer.ShowHelp(helpFilePath);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(helpFilePath);
                }
                catch (Exception)
                {
                }
            }
        }

        #region Query-source radio group (one of project query / standard query)

        /// <summary>
        /// Builds the standard/project query choice and nests it with the query button and project
        /// query combo in a 2x2 grid that replaces the button's original cell.
        /// </summary>
        private void InitQuerySourceControls()
        {
            // Standard is checked before the handler is attached, so this default does not write
            // into a configuration.
            m_standardQueryRadioBtn = CreateQuerySourceRadio();
            m_standardQueryRadioBtn.EditValue = true;
            m_standardQueryRadioBtn.CheckedChanged += OnStandardQueryRadioBtn_CheckedChanged;

            m_projectQueryRadioBtn = CreateQuerySourceRadio();
            m_projectQueryRadioBtn.CheckedChanged += OnProjectQueryRadioBtn_CheckedChanged;

            m_projectQueryCmbBox = new ComboBoxEdit
            {
                Dock = DockStyle.Fill,
                Margin = new Padding(3, 1, 3, 1)
            };
            // Text editing is turned off, so only names from the project query list can be chosen.
            m_projectQueryCmbBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            m_projectQueryCmbBox.SelectedIndexChanged += OnProjectQueryCmbBox_SelectedIndexChanged;

            LocalizeQuerySource();

            // "Edit query..." moves under the two radio columns: Standard left, Project right.
            TableLayoutPanel sourceRow = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = System.Drawing.Color.Transparent,
                ColumnCount = 2,
                RowCount = 2,
                Margin = new Padding(0)
            };
            sourceRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            sourceRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            sourceRow.RowStyles.Add(new RowStyle());
            sourceRow.RowStyles.Add(new RowStyle());

            // Reading the cell before removing the button lets the nested grid take exactly its
            // former place.
            int queryRow = m_mainTableLayoutPanel.GetRow(m_editQryBtn);
            int queryCol = m_mainTableLayoutPanel.GetColumn(m_editQryBtn);
            m_mainTableLayoutPanel.Controls.Remove(m_editQryBtn);
            m_editQryBtn.Size = new System.Drawing.Size(10, m_editQryBtn.Height); // container is larger than the button

            sourceRow.Controls.Add(m_standardQueryRadioBtn, 0, 0);
            sourceRow.Controls.Add(m_projectQueryRadioBtn, 1, 0);
            sourceRow.Controls.Add(m_editQryBtn, 0, 1);
            sourceRow.Controls.Add(m_projectQueryCmbBox, 1, 1);

            // Row 0 holds the two radios and row 1 the query button under Standard and the combo
            // under Project.
            m_mainTableLayoutPanel.Controls.Add(sourceRow, queryCol, queryRow);

            // The project query list is filled once, at construction.
            PopulateProjectQueryCombo();
        }

        /// <summary>
        /// RadioGroupIndex 2 makes the two query-source radios exclusive with each other but
        /// independent of the output-type radios in group 1.
        /// </summary>
        private static CheckEdit CreateQuerySourceRadio()
        {
            return new CheckEdit
            {
                AutoSize = true,
                Margin = new Padding(3, 1, 3, 1),
                Properties = { CheckStyle = CheckStyles.Radio, RadioGroupIndex = 2 }
            };
        }

        /// <summary>
        /// Widths are recomputed from the captions because the radios are AutoSize in a
        /// percent-width grid and a language change can lengthen them.
        /// </summary>
        private void LocalizeQuerySource()
        {
            // Localize calls this from the constructor before InitQuerySourceControls has created
            // the radios.
            if (m_standardQueryRadioBtn == null) return;

            m_standardQueryRadioBtn.Properties.Caption = PlantToolsResources.RepConfigForm_StandardQuery;
            m_projectQueryRadioBtn.Properties.Caption = PlantToolsResources.RepConfigForm_ProjectQuery;

            // Size to the (longer) German/English caption so it is never cut off.
            m_standardQueryRadioBtn.Width = m_standardQueryRadioBtn.CalcBestSize().Width;
            m_projectQueryRadioBtn.Width = m_projectQueryRadioBtn.CalcBestSize().Width;
        }

        /// <summary>
        /// Loads QueryMode and ProjectQueryName into the radios and combo, or disables all three
        /// when no configuration is loaded.
        /// </summary>
        private void UpdateQuerySourceFields(bool configLoaded)
        {
            if (m_standardQueryRadioBtn == null) return;

            if (!configLoaded || _currentReportConfig == null)
            {
                m_standardQueryRadioBtn.Enabled = false;
                m_projectQueryRadioBtn.Enabled = false;
                m_projectQueryCmbBox.Enabled = false;
                return;
            }

            m_standardQueryRadioBtn.Enabled = true;
            m_projectQueryRadioBtn.Enabled = true;

            // Any mode other than Project shows as Standard.
            bool project = _currentReportConfig.QueryMode == QuerySourceMode.Project;
            m_standardQueryRadioBtn.Checked = !project;
            m_projectQueryRadioBtn.Checked = project;
            // Setting EditValue can raise the combo's SelectedIndexChanged, which stores the
            // selected item back as ProjectQueryName.
            m_projectQueryCmbBox.EditValue = _currentReportConfig.ProjectQueryName;
            UpdateQuerySourceEnablement();
        }

        /// <summary>
        /// In project mode the combo is enabled and the standard query button is disabled; in
        /// standard mode it is the other way round.
        /// </summary>
        private void UpdateQuerySourceEnablement()
        {
            if (m_projectQueryRadioBtn == null) return;

            bool projectMode = m_projectQueryRadioBtn.Checked;
            m_projectQueryCmbBox.Enabled = projectMode;
            // The standard building blocks (tables/columns/filters/top) aren't used in project mode.
            m_editQryBtn.Enabled = !projectMode && _currentReportConfig != null;
        }

        /// <summary>
        /// Lists the names of the project queries in the shared settings. A missing query set
        /// leaves the combo empty, and null or unnamed entries are skipped.
        /// </summary>
        private void PopulateProjectQueryCombo()
        {
            m_projectQueryCmbBox.Properties.Items.Clear();

            QueriesSettings queries = SettingsManager.Instance.Queries;
            if (queries?.Configs == null) return;

            foreach (ProjectQuery query in queries.Configs)
            {
                if (query == null || string.IsNullOrEmpty(query.Name)) continue;
                m_projectQueryCmbBox.Properties.Items.Add(query.Name);
            }
        }

        /// <summary>
        /// Both radios act only when they become checked, and then store the mode and refresh the
        /// dependent controls.
        /// </summary>
        private void OnStandardQueryRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null && m_standardQueryRadioBtn.Checked)
            {
                _currentReportConfig.QueryMode = QuerySourceMode.Standard;
                UpdateQuerySourceEnablement();
                UpdateSaveDeleteOkBtnState();
            }
        }

        private void OnProjectQueryRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null && m_projectQueryRadioBtn.Checked)
            {
                _currentReportConfig.QueryMode = QuerySourceMode.Project;
                UpdateQuerySourceEnablement();
                UpdateSaveDeleteOkBtnState();
            }
        }

        /// <summary>
        /// Stores the chosen project query name; with no selection the as-cast yields null.
        /// </summary>
        private void OnProjectQueryCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_currentReportConfig != null)
            {
                _currentReportConfig.ProjectQueryName = m_projectQueryCmbBox.SelectedItem as string;
                UpdateSaveDeleteOkBtnState();
            }
        }

        #endregion

        /// <summary>
        /// Disposes the container that owns the error provider and tooltip controller before the
        /// base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the controls and the four-column, 21-row main grid. The constructor later
        /// overlays the name text box on cell (1,1), and InitQuerySourceControls replaces the query
        /// button's cell (1,3); the handler wiring, including the combo popup and selection
        /// handlers, is set up here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_repConfigLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_targetAttrLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_varsBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_overrideFileChkBox = new DevExpress.XtraEditors.CheckEdit();
            this._exportFilePathTxtBox = new DevExpress.XtraEditors.TextEdit();
            this.m_exportFilePathLbl = new DevExpress.XtraEditors.LabelControl();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_okBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_oneReportObjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_oneReportDrawingRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_oneReportProjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this.m_outputTypeLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_projectLinePanel = new DBufferedPanel();
            this.m_repDataLinePanel = new DBufferedPanel();
            this.m_exportDirBrowseBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_showPrintOptionsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_allInOneChkBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_versioningLbl = new DevExpress.XtraEditors.LabelControl();
            this.m_createVersionRevisionChkBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_includeRevisionTableChkBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_includeVersionsChkBox = new DevExpress.XtraEditors.CheckEdit();
            this.m_saveBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_deleteBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_targetCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.m_editQryBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_editReportLayoutBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_editRevisionTableLayoutBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_importRevisionTableLayoutBtn = new DevExpress.XtraEditors.SimpleButton();
            this.m_repConfigCmbBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this._errorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this._toolTip = new DevExpress.Utils.ToolTipController(this.components);
            this.m_mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_overrideFileChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._exportFilePathTxtBox.Properties)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oneReportObjectRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oneReportDrawingRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oneReportProjectRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_showPrintOptionsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_allInOneChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_createVersionRevisionChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_includeRevisionTableChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_includeVersionsChkBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_targetCmbBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repConfigCmbBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this.SuspendLayout();

            this.m_repConfigLbl.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this.m_repConfigLbl.Appearance.Options.UseFont = true;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_repConfigLbl, 2);
            this.m_repConfigLbl.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_repConfigLbl.Location = new System.Drawing.Point(23, 23);
            this.m_repConfigLbl.Name = "m_repConfigLbl";
            this.m_repConfigLbl.Size = new System.Drawing.Size(121, 13);
            this.m_repConfigLbl.TabIndex = 1;
            this.m_repConfigLbl.Text = "Report Configuration:";

            this.m_targetAttrLbl.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this.m_targetAttrLbl.Appearance.Options.UseFont = true;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_targetAttrLbl, 2);
            this.m_targetAttrLbl.Location = new System.Drawing.Point(23, 282);
            this.m_targetAttrLbl.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_targetAttrLbl.Name = "m_targetAttrLbl";
            this.m_targetAttrLbl.Size = new System.Drawing.Size(41, 13);
            this.m_targetAttrLbl.TabIndex = 8;
            this.m_targetAttrLbl.Text = "Target:";

            this.m_mainTableLayoutPanel.AutoSize = true;
            this.m_mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_mainTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_mainTableLayoutPanel.ColumnCount = 4;
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_mainTableLayoutPanel.Controls.Add(this.m_varsBtn, 4, 10);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_repConfigLbl, 0, 0);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_overrideFileChkBox, 1, 11);
            this.m_mainTableLayoutPanel.Controls.Add(this._exportFilePathTxtBox, 1, 10);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_exportFilePathLbl, 1, 9);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_targetAttrLbl, 0, 7);
            this.m_mainTableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 1, 20);
            this.m_mainTableLayoutPanel.Controls.Add(this.panel1, 1, 6);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_outputTypeLbl, 0, 5);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_projectLinePanel, 0, 2);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_repDataLinePanel, 0, 19);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_editRevisionTableLayoutBtn, 1, 18);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_importRevisionTableLayoutBtn, 2, 18);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_exportDirBrowseBtn, 2, 10);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_showPrintOptionsChkBox, 1, 12);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_allInOneChkBox, 1, 13);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_versioningLbl, 0, 14);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_createVersionRevisionChkBox, 1, 15);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_includeRevisionTableChkBox, 1, 16);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_includeVersionsChkBox, 1, 17);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_saveBtn, 2, 1);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_deleteBtn, 3, 1);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_targetCmbBox, 1, 8);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_editQryBtn, 1, 3);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_editReportLayoutBtn, 1, 4);
            this.m_mainTableLayoutPanel.Controls.Add(this.m_repConfigCmbBox, 1, 1);
            this.m_mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            this.m_mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(20, 20, 20, 10);
            this.m_mainTableLayoutPanel.RowCount = 21;
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_mainTableLayoutPanel.Size = new System.Drawing.Size(415, 526);
            this.m_mainTableLayoutPanel.TabIndex = 0;

            this.m_varsBtn.AutoSize = true;
            this.m_varsBtn.Location = new System.Drawing.Point(367, 346);
            this.m_varsBtn.MinimumSize = new System.Drawing.Size(25, 0);
            this.m_varsBtn.Name = "m_varsBtn";
            this.m_varsBtn.Size = new System.Drawing.Size(25, 22);
            this.m_varsBtn.TabIndex = 9;
            this.m_varsBtn.Text = "?";
            this.m_varsBtn.Click += new System.EventHandler(this.OnVarsBtn_Click);

            this.m_overrideFileChkBox.Location = new System.Drawing.Point(43, 374);
            this.m_overrideFileChkBox.Name = "m_overrideFileChkBox";
            this.m_overrideFileChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_overrideFileChkBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_overrideFileChkBox.Properties.Caption = "Overwrite existing file";
            this.m_overrideFileChkBox.Size = new System.Drawing.Size(131, 19);
            this.m_overrideFileChkBox.TabIndex = 10;
            this.m_overrideFileChkBox.CheckedChanged += new System.EventHandler(this.OnOverrideFileChkBox_CheckedChanged);

            this._exportFilePathTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._exportFilePathTxtBox.Location = new System.Drawing.Point(43, 346);
            this._exportFilePathTxtBox.Name = "_exportFilePathTxtBox";
            this._exportFilePathTxtBox.Size = new System.Drawing.Size(287, 20);
            this._exportFilePathTxtBox.TabIndex = 7;
            this._exportFilePathTxtBox.TextChanged += new System.EventHandler(this.OnExportFilePathTxtBox_TextChanged);
            this._exportFilePathTxtBox.Validating += new System.ComponentModel.CancelEventHandler(this.OnExportFilePathTxtBox_Validating);

            this.m_exportFilePathLbl.Location = new System.Drawing.Point(40, 327);
            this.m_exportFilePathLbl.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.m_exportFilePathLbl.Name = "m_exportFilePathLbl";
            this.m_exportFilePathLbl.Size = new System.Drawing.Size(74, 13);
            this.m_exportFilePathLbl.TabIndex = 8;
            this.m_exportFilePathLbl.Text = "Export file path";

            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Controls.Add(this.m_okBtn, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_cancelBtn, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(43, 470);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(287, 43);
            this.tableLayoutPanel1.TabIndex = 13;

            this.m_okBtn.AutoSize = true;
            this.m_okBtn.Location = new System.Drawing.Point(3, 3);
            this.m_okBtn.MinimumSize = new System.Drawing.Size(120, 0);
            this.m_okBtn.Name = "m_okBtn";
            this.m_okBtn.Size = new System.Drawing.Size(120, 22);
            this.m_okBtn.TabIndex = 0;
            this.m_okBtn.Text = "OK";
            this.m_okBtn.Click += new System.EventHandler(this.OnOKBtn_Click);

            this.m_cancelBtn.AutoSize = true;
            this.m_cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelBtn.Location = new System.Drawing.Point(152, 3);
            this.m_cancelBtn.MinimumSize = new System.Drawing.Size(120, 0);
            this.m_cancelBtn.Name = "m_cancelBtn";
            this.m_cancelBtn.Size = new System.Drawing.Size(120, 22);
            this.m_cancelBtn.TabIndex = 1;
            this.m_cancelBtn.Text = "Cancel";
            this.m_cancelBtn.Click += new System.EventHandler(this.OnCancelBtn_Click);

            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.m_oneReportObjectRadioBtn);
            this.panel1.Controls.Add(this.m_oneReportDrawingRadioBtn);
            this.panel1.Controls.Add(this.m_oneReportProjectRadioBtn);
            this.panel1.Location = new System.Drawing.Point(43, 180);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(287, 61);
            this.panel1.TabIndex = 6;

            this.m_oneReportObjectRadioBtn.Location = new System.Drawing.Point(2, 44);
            this.m_oneReportObjectRadioBtn.Name = "m_oneReportObjectRadioBtn";
            this.m_oneReportObjectRadioBtn.Properties.Caption = "_one report / object";
            this.m_oneReportObjectRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_oneReportObjectRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_oneReportObjectRadioBtn.Size = new System.Drawing.Size(122, 19);
            this.m_oneReportObjectRadioBtn.TabIndex = 2;
            this.m_oneReportObjectRadioBtn.TabStop = false;
            this.m_oneReportObjectRadioBtn.CheckedChanged += new System.EventHandler(this.OnOneReportObjectRadioBtn_CheckedChanged);

            this.m_oneReportDrawingRadioBtn.Location = new System.Drawing.Point(2, 22);
            this.m_oneReportDrawingRadioBtn.Name = "m_oneReportDrawingRadioBtn";
            this.m_oneReportDrawingRadioBtn.Properties.Caption = "_one report / drawing";
            this.m_oneReportDrawingRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_oneReportDrawingRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_oneReportDrawingRadioBtn.Size = new System.Drawing.Size(130, 19);
            this.m_oneReportDrawingRadioBtn.TabIndex = 1;
            this.m_oneReportDrawingRadioBtn.TabStop = false;
            this.m_oneReportDrawingRadioBtn.CheckedChanged += new System.EventHandler(this.OnOneReportDrawingRadioBtn_CheckedChanged);

            this.m_oneReportProjectRadioBtn.EditValue = true;
            this.m_oneReportProjectRadioBtn.Location = new System.Drawing.Point(2, -1);
            this.m_oneReportProjectRadioBtn.Name = "m_oneReportProjectRadioBtn";
            this.m_oneReportProjectRadioBtn.Properties.Caption = "_one report / project";
            this.m_oneReportProjectRadioBtn.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.m_oneReportProjectRadioBtn.Properties.RadioGroupIndex = 1;
            this.m_oneReportProjectRadioBtn.Size = new System.Drawing.Size(126, 19);
            this.m_oneReportProjectRadioBtn.TabIndex = 0;
            this.m_oneReportProjectRadioBtn.CheckedChanged += new System.EventHandler(this.OnOneReportProjectRadioBtn_CheckedChanged);

            this.m_outputTypeLbl.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this.m_outputTypeLbl.Appearance.Options.UseFont = true;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_outputTypeLbl, 2);
            this.m_outputTypeLbl.Location = new System.Drawing.Point(23, 161);
            this.m_outputTypeLbl.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_outputTypeLbl.Name = "m_outputTypeLbl";
            this.m_outputTypeLbl.Size = new System.Drawing.Size(71, 13);
            this.m_outputTypeLbl.TabIndex = 29;
            this.m_outputTypeLbl.Text = "Output type:";

            this.m_projectLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_projectLinePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_projectLinePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_projectLinePanel, 4);
            this.m_projectLinePanel.Location = new System.Drawing.Point(23, 77);
            this.m_projectLinePanel.Name = "m_projectLinePanel";
            this.m_projectLinePanel.Size = new System.Drawing.Size(369, 1);
            this.m_projectLinePanel.TabIndex = 30;

            this.m_repDataLinePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_repDataLinePanel.BackColor = System.Drawing.Color.Transparent;
            this.m_repDataLinePanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_repDataLinePanel, 4);
            this.m_repDataLinePanel.Location = new System.Drawing.Point(23, 461);
            this.m_repDataLinePanel.Margin = new System.Windows.Forms.Padding(3, 15, 3, 5);
            this.m_repDataLinePanel.Name = "m_repDataLinePanel";
            this.m_repDataLinePanel.Size = new System.Drawing.Size(369, 1);
            this.m_repDataLinePanel.TabIndex = 25;

            this.m_exportDirBrowseBtn.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.m_exportDirBrowseBtn.Appearance.Options.UseForeColor = true;
            this.m_exportDirBrowseBtn.Location = new System.Drawing.Point(336, 346);
            this.m_exportDirBrowseBtn.MinimumSize = new System.Drawing.Size(25, 0);
            this.m_exportDirBrowseBtn.Name = "m_exportDirBrowseBtn";
            this.m_exportDirBrowseBtn.Size = new System.Drawing.Size(25, 22);
            this.m_exportDirBrowseBtn.TabIndex = 8;
            this.m_exportDirBrowseBtn.Text = "...";
            this.m_exportDirBrowseBtn.Click += new System.EventHandler(this.OnExportDirBrowseBtn_Click);

            this.m_showPrintOptionsChkBox.Location = new System.Drawing.Point(43, 399);
            this.m_showPrintOptionsChkBox.Name = "m_showPrintOptionsChkBox";
            this.m_showPrintOptionsChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_showPrintOptionsChkBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_showPrintOptionsChkBox.Properties.Caption = "Show options when Printing/Exporting";
            this.m_showPrintOptionsChkBox.Size = new System.Drawing.Size(208, 19);
            this.m_showPrintOptionsChkBox.TabIndex = 11;
            this.m_showPrintOptionsChkBox.CheckedChanged += new System.EventHandler(this.OnShowPrintOptionsChkBox_CheckedChanged);

            this.m_allInOneChkBox.Location = new System.Drawing.Point(43, 424);
            this.m_allInOneChkBox.Name = "m_allInOneChkBox";
            this.m_allInOneChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_allInOneChkBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_allInOneChkBox.Properties.Caption = "All reports in one file";
            this.m_allInOneChkBox.Size = new System.Drawing.Size(124, 19);
            this.m_allInOneChkBox.TabIndex = 12;
            this.m_allInOneChkBox.CheckedChanged += new System.EventHandler(this.OnAllInOneChkBox_CheckedChanged);

            this.m_versioningLbl.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
            this.m_versioningLbl.Appearance.Options.UseFont = true;
            this.m_mainTableLayoutPanel.SetColumnSpan(this.m_versioningLbl, 2);
            this.m_versioningLbl.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.m_versioningLbl.Name = "m_versioningLbl";
            this.m_versioningLbl.Size = new System.Drawing.Size(71, 13);
            this.m_versioningLbl.TabIndex = 30;
            this.m_versioningLbl.Text = "Versioning:";

            this.m_createVersionRevisionChkBox.Name = "m_createVersionRevisionChkBox";
            this.m_createVersionRevisionChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_createVersionRevisionChkBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_createVersionRevisionChkBox.Properties.Caption = "Create Version/Revision";
            this.m_createVersionRevisionChkBox.Size = new System.Drawing.Size(180, 19);
            this.m_createVersionRevisionChkBox.TabIndex = 13;
            this.m_createVersionRevisionChkBox.CheckedChanged += new System.EventHandler(this.OnCreateVersionRevisionChkBox_CheckedChanged);

            this.m_includeRevisionTableChkBox.Name = "m_includeRevisionTableChkBox";
            this.m_includeRevisionTableChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_includeRevisionTableChkBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_includeRevisionTableChkBox.Properties.Caption = "Include Version/Revision table";
            this.m_includeRevisionTableChkBox.Size = new System.Drawing.Size(200, 19);
            this.m_includeRevisionTableChkBox.TabIndex = 14;
            this.m_includeRevisionTableChkBox.CheckedChanged += new System.EventHandler(this.OnIncludeRevisionTableChkBox_CheckedChanged);

            this.m_includeVersionsChkBox.Margin = new System.Windows.Forms.Padding(23, 3, 3, 3);
            this.m_includeVersionsChkBox.Name = "m_includeVersionsChkBox";
            this.m_includeVersionsChkBox.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.m_includeVersionsChkBox.Properties.Appearance.Options.UseBackColor = true;
            this.m_includeVersionsChkBox.Properties.Caption = "Include Versions";
            this.m_includeVersionsChkBox.Size = new System.Drawing.Size(160, 19);
            this.m_includeVersionsChkBox.TabIndex = 15;
            this.m_includeVersionsChkBox.CheckedChanged += new System.EventHandler(this.OnIncludeVersionsChkBox_CheckedChanged);

            this.m_saveBtn.Location = new System.Drawing.Point(336, 42);
            this.m_saveBtn.Name = "m_saveBtn";
            this.m_saveBtn.Size = new System.Drawing.Size(25, 23);
            this.m_saveBtn.TabIndex = 34;
            this.m_saveBtn.Click += new System.EventHandler(this.OnSaveBtn_Click);

            this.m_deleteBtn.Location = new System.Drawing.Point(367, 42);
            this.m_deleteBtn.MinimumSize = new System.Drawing.Size(20, 0);
            this.m_deleteBtn.Name = "m_deleteBtn";
            this.m_deleteBtn.Size = new System.Drawing.Size(25, 23);
            this.m_deleteBtn.TabIndex = 1;
            this.m_deleteBtn.TabStop = false;
            this.m_deleteBtn.Click += new System.EventHandler(this.OnDeleteBtn_Click);

            this.m_targetCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_targetCmbBox.Location = new System.Drawing.Point(43, 301);
            this.m_targetCmbBox.Name = "m_targetCmbBox";
            this.m_targetCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_targetCmbBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.m_targetCmbBox.Size = new System.Drawing.Size(287, 20);
            this.m_targetCmbBox.TabIndex = 35;
            this.m_targetCmbBox.SelectedIndexChanged += new System.EventHandler(this.OnTargetCmbBox_SelectionChangeCommitted);
            this.m_targetCmbBox.TextChanged += new System.EventHandler(this.OnTargetCmbBox_TextChanged);

            this.m_editQryBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_editQryBtn.Location = new System.Drawing.Point(43, 91);
            this.m_editQryBtn.Name = "m_editQryBtn";
            this.m_editQryBtn.Size = new System.Drawing.Size(287, 23);
            this.m_editQryBtn.TabIndex = 36;
            this.m_editQryBtn.Text = "Edit query...";
            this.m_editQryBtn.Click += new System.EventHandler(this.OnEditQryBtn_Click);

            this.m_editReportLayoutBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_editReportLayoutBtn.Location = new System.Drawing.Point(43, 120);
            this.m_editReportLayoutBtn.Name = "m_editReportLayoutBtn";
            this.m_editReportLayoutBtn.Size = new System.Drawing.Size(287, 23);
            this.m_editReportLayoutBtn.TabIndex = 37;
            this.m_editReportLayoutBtn.Text = "Edit report layout...";
            this.m_editReportLayoutBtn.Click += new System.EventHandler(this.OnEditReportLayoutBtn_Click);

            this.m_editRevisionTableLayoutBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_editRevisionTableLayoutBtn.Name = "m_editRevisionTableLayoutBtn";
            this.m_editRevisionTableLayoutBtn.Size = new System.Drawing.Size(287, 23);
            this.m_editRevisionTableLayoutBtn.TabIndex = 38;
            this.m_editRevisionTableLayoutBtn.Text = "Edit revision table layout...";
            this.m_editRevisionTableLayoutBtn.Click += new System.EventHandler(this.OnEditRevisionTableLayoutBtn_Click);

            this.m_importRevisionTableLayoutBtn.MinimumSize = new System.Drawing.Size(25, 0);
            this.m_importRevisionTableLayoutBtn.Name = "m_importRevisionTableLayoutBtn";
            this.m_importRevisionTableLayoutBtn.Size = new System.Drawing.Size(25, 23);
            this.m_importRevisionTableLayoutBtn.TabIndex = 39;
            this.m_importRevisionTableLayoutBtn.Click += new System.EventHandler(this.OnImportRevisionTableLayoutBtn_Click);

            this.m_repConfigCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_repConfigCmbBox.Location = new System.Drawing.Point(43, 42);
            this.m_repConfigCmbBox.Name = "m_repConfigCmbBox";
            this.m_repConfigCmbBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_repConfigCmbBox.Size = new System.Drawing.Size(287, 20);
            this.m_repConfigCmbBox.TabIndex = 38;
            this.m_repConfigCmbBox.SelectedIndexChanged += new System.EventHandler(this.OnRepConfigComboBox_SelectionChangeCommitted);
            this.m_repConfigCmbBox.Popup += new System.EventHandler(this.OnRepConfigCmbBox_DropDown);
            this.m_repConfigCmbBox.TextChanged += new System.EventHandler(this.OnRepConfigCmbBox_TextChanged);

            this._errorProvider.ContainerControl = this;

            this._toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;

            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.m_cancelBtn;
            this.ClientSize = new System.Drawing.Size(415, 526);
            this.Controls.Add(this.m_mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.IconOptions.ShowIcon = false;
            this.KeyPreview = true;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReportConfigurationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Configuration";
            this.Load += new System.EventHandler(this.OnReportConfigurationForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnReportConfigurationForm_KeyDown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnReportConfigurationForm_HelpRequested);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnReportConfigurationForm_HelpButtonClicked);
            this.m_mainTableLayoutPanel.ResumeLayout(false);
            this.m_mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_overrideFileChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._exportFilePathTxtBox.Properties)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_oneReportObjectRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oneReportDrawingRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oneReportProjectRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_showPrintOptionsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_allInOneChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_createVersionRevisionChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_includeRevisionTableChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_includeVersionsChkBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_targetCmbBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repConfigCmbBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
