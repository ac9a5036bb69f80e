/*
 * A dialog where the user chooses how a report is produced: without versioning, as a new version,
 * as a new revision, or as a comparison of two stored versions or revisions, with options for
 * fields, value display and colouring. The constructor loads the stored revisions for the report
 * name, reverses their order, splits them into versions and revisions, builds the creation and
 * compare grids and then sets the starting control state. Query data is fetched lazily by
 * GetQueryTable and cached in _queryTable. OnShown classifies the selection only once but
 * refreshes the creation grid every time. The remaining helpers read the active revision
 * definition and master-reset numbering from project settings.
 */
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PlantReporterConfig.Enums;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraReports.UI;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantReporter.Revisions
{
    public partial class PrePrintForm : XtraFormWithHelpButton
    {
        #region Fields

        /// <summary>
        /// Key passed to RevisionsHandler.GetAllRevisions when the revisions are loaded.
        /// </summary>
        private readonly string _reportName;
        private readonly XtraReport _report;
        /// <summary>
        /// Not readonly: it stays null until GetQueryTable fills it, unless the constructor
        /// received a table, and a table once set is reused.
        /// </summary>
        private DataTable _queryTable;
        private readonly PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinition _queryDefinition;
        /// <summary>
        /// Holds the revisions in the reverse of the order GetAllRevisions returned them, because
        /// the list is reversed in place in the constructor.
        /// </summary>
        private readonly List<PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Revision> _allRevisions;
        /// <summary>
        /// Filtered from _allRevisions, so it keeps the reversed order, as does _existingRevisions
        /// below.
        /// </summary>
        private readonly List<PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Revision> _existingVersions;
        private readonly List<PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Revision> _existingRevisions;
        /// <summary>
        /// Created empty in the constructor and exposed read-only to callers through Model.
        /// </summary>
        private PrePrintModel _model;
        private readonly string _projectFolder;

        /// <summary>
        /// OnShown calls ClassifySelection only while this is false.
        /// </summary>
        private bool _classified;
        private bool _isProjectSource;
        private List<SelectionUnit> _selectionUnits;

        private GridControl _creationGrid;
        private GridView _creationGridView;
        private DataTable _creationGridData;
        private const string PnPDrawingGuidColumn = "PnPDrawingGuid";
        private const string PnPDrawingGuidJoinedColumn = "PnPDrawings_PnPDrawingGuid";
        private RepositoryItemMemoEdit _creationGridMemoEdit;
        private RepositoryItemDateEdit _creationGridDateEdit;

        private GridControl _compareGrid;
        private GridView _compareGridView;
        private DataTable _compareGridData;
        private List<CompareRowInfo> _compareRows;
        private RepositoryItemTextEdit _compareReadOnlyEditor;

        private IContainer components;
        private DBufferedTableLayoutPanel _prePrintTableLayoutPanel;
        private SimpleButton _cancelButton;
        private SimpleButton _createButton;
        private CheckEdit _compareVersionsRevisionsRadioButton;
        private CheckEdit _createNewRevisionRadioButton;
        private CheckEdit _createNewVersionRadioButton;
        private CheckEdit _createNoVersionRadioButton;
        private LabelControl _nextVersionLabel;
        private LabelControl _previousVersionLabel;
        private LabelControl _previousRevisionLabel;
        private LabelControl _nextRevisionLabel;
        private TextEdit _nextRevisionTextBox;
        private TextEdit _nextVersionTextBox;
        private LabelControl _selectVersionsRevisionsLabel;
        private LabelControl _previousVersionRevisionLabel;
        private LabelControl _datasetsLabel;
        private LabelControl _newerVersionRevisionLabel;
        private LookUpEdit _newerVersionRevisionComboBox;
        private LookUpEdit _previousVersionRevisionComboBox;
        private LabelControl _fieldsLabel;
        private LabelControl _valuesLabel;
        private LabelControl _coloringLabel;
        private CheckEdit _coloringCheckBox;
        private DBufferedTableLayoutPanel _datasetsTableLayoutPanel;
        private DBufferedTableLayoutPanel _fieldsTableLayoutPanel;
        private CheckEdit _fieldsInQueryRadioButton;
        private CheckEdit _fieldsInReportRadioButton;
        private DBufferedTableLayoutPanel _valuesTableLayoutPanel;
        private CheckEdit _valuesShowOldAndNewRadioButton;
        private CheckEdit _valuesShowOnlyNewRadioButton;
        private CheckEdit _valuesShowOnlyOldRadioButton;
        private DBufferedTableLayoutPanel _valuesPrefixSuffixTableLayoutPanel;
        private LabelControl _valuesPrefixNewLabel;
        private LabelControl _valuesPrefixOldLabel;
        private TextEdit _valuesPrefixNewTextBox;
        private TextEdit _valuesPrefixOldTextBox;
        private LabelControl _valuesSuffixNewLabel;
        private LabelControl _valuesSuffixOldLabel;
        private TextEdit _valuesSuffixNewTextBox;
        private TextEdit _valuesSuffixOldTextBox;
        private DBufferedTableLayoutPanel _valuesDelimiterTableLayoutPanel;
        private CheckEdit _valuesLineBreakRadioButton;
        private CheckEdit _valuesDelimiterRadioButton;
        private TextEdit _valuesDelimiterTextBox;
        private TextEdit _previousRevisionTextBox;
        private TextEdit _previousVersionTextBox;
        private CheckEdit _noChangesCheckBox;
        private CheckEdit _changesCheckBox;
        private CheckEdit _additionsCheckBox;
        private CheckEdit _deletionsCheckBox;

        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();
        /// <summary>
        /// Read from the Manager singleton on every access, so it always reflects the handler
        /// Manager currently holds.
        /// </summary>
        private RevisionsHandler RevisionsHandler => Manager.Instance.RevisionsHandler;

        /// <summary>
        /// Hidden from designer serialization so the designer does not write these runtime-only
        /// values into the form code; callers can set them but only the form reads them.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TreeListNodes TreeNodes { private get; set; }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PlantProjectConfig.Configs.PlantReporterConfig.Enums.OutputType OutputType { private get; set; } = PlantProjectConfig.Configs.PlantReporterConfig.Enums.OutputType.OneReport;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseProjectData { private get; set; } = true;

        /// <summary>
        /// Keys are compared case-insensitively, so "AB12" and "ab12" address the same entry.
        /// </summary>
        public Dictionary<string, string> FolderNamesByDrawingGuid { get; } =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private List<PlantProjectConfig.Configs.RevisionFieldsPropertyConfig.RevisionFieldsProperty>
            _creationCustomFields = new List<PlantProjectConfig.Configs.RevisionFieldsPropertyConfig.RevisionFieldsProperty>();
        private readonly List<string> _creationCustomDateColumns = new List<string>();

        #endregion

        #region ctor

        /// <summary>
        /// Control setup, localization, revision loading, model creation, grid building and initial
        /// state run in this fixed order.
        /// </summary>
        public PrePrintForm(string revisionsDatabaseFolder, string revisionsSettingsFolder,
            string reportName, XtraReport report, DataTable queryTable,
            PlantProjectConfig.Configs.PlantReporterConfig.Query.QueryDefinition queryDefinition)
        {
            // Removing the handler before adding it keeps at most one subscription of this handler
            // for this instance on the static event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Localize writes to the controls, so it must run after InitializeComponent has
            // created them.
            InitializeComponent();
            Localize();

            _reportName = reportName;
            _report = report;
            _queryTable = queryTable;
            _queryDefinition = queryDefinition;
            // Uses the folder of the first entry in CurrentProjectManagers.
            _projectFolder = Manager.Instance.CurrentProjectManagers[0].ProjectFolder;

            // On failure the error is logged and an empty list is used, so the form still opens
            // with no stored versions or revisions.
            try { _allRevisions = RevisionsHandler.GetAllRevisions(_reportName); }
            catch (Exception ex)
            {
                Log.Error('[' + nameof(PrePrintForm) + ".ctor] GetAllRevisions failed for report <" + _reportName + ">: " + ex.Message, ex);
                _allRevisions = new List<PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Revision>();
            }

            // Reverses in place: a returned order A, B, C becomes C, B, A, and both filtered lists
            // below inherit that order.
            _allRevisions.Reverse();

            _existingVersions  = _allRevisions.Where(r => r.RevisionType == PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums.RevisionTypes.Version).ToList();
            _existingRevisions = _allRevisions.Where(r => r.RevisionType == PlantProjectConfig.Configs.PlantReporterConfig.Revisions.Enums.RevisionTypes.Revision).ToList();

            _model = new PrePrintModel();

            BuildCreationGrid();
            BuildCompareGrid();

            SetInitialGuiState();
        }

        /// <summary>
        /// Returns the cached table when one exists; only when it is null and a query definition is
        /// present does it run the query, and with neither it returns null.
        /// </summary>
        private DataTable GetQueryTable()
        {
            if (_queryTable == null && _queryDefinition != null)
            {
                // Passed by reference to GetQueryData; the value it comes back with is not read
                // afterwards.
                List<string> projectIds = null;

                // Show a progress overlay while the query executes.
                bool wantProgress = _queryDefinition.QueryType == PlantProjectConfig.Configs.PlantReporterConfig.Enums.QueryType.PIDClasses
                                 || _queryDefinition.QueryType == PlantProjectConfig.Configs.PlantReporterConfig.Enums.QueryType.Plant3DClasses;

                ProgressDialog progress = null;
                try
                {
                    Action<int, int, string> onRebuildProgress = null;
                    if (wantProgress)
                    {
                        // One step per project and query item, at least 1: 2 projects with 3 items
                        // give 6, while 0 items still give 1 so the dialog never has a zero
                        // maximum.
                        int totalClasses = Math.Max(1, Manager.Instance.CurrentProjectManagers.Count * _queryDefinition.Items.Count);
                        progress = new ProgressDialog(
                            PlantToolsResources.PrePrintForm_CreateProgress_Header,
                            description: null,
                            progressComment: PlantToolsResources.ProgressBar_Comment,
                            progressMessage: null,
                            maximum: totalClasses,
                            showPercentage: true);
                        // Shown before the query starts so it is visible while GetQueryData
                        // blocks.
                        progress.Show(this, false);
                        // Position over the parent form explicitly, so it is always visible and centred
                        progress.Location = new System.Drawing.Point(
                            this.Left + (this.Width  - progress.Width)  / 2,
                            this.Top  + (this.Height - progress.Height) / 2);

                        var pf = progress;
                        // Counts callback invocations; the callback ignores its currentIndex and
                        // total arguments and numbers steps by this counter instead.
                        int done = 0;
                        onRebuildProgress = (currentIndex, total, className) =>
                        {
                            // The caption shows the step being started (done + 1) while the bar is
                            // set to the steps already finished: on the first call with 6 classes
                            // the caption says step 1 of 6 and the bar is at 0.
                            string caption = string.Format(PlantToolsResources.PrePrintForm_QueryProgress, done + 1, totalClasses, className);
                            pf.UpdateProgress(done, caption);
                            done++;
                        };
                    }

                    // Storing the result in _queryTable makes later calls return it without
                    // querying again.
                    _queryTable = Manager.Instance.GetQueryData(_queryDefinition, ref projectIds, onRebuildProgress);
                }
                finally
                {
                    // Runs in finally so the dialog closes even when the query throws; it is null
                    // when no dialog was created.
                    progress?.Close();
                }
            }

            return _queryTable;
        }

        #endregion

        #region Properties

        public PrePrintModel Model
        {
            get => _model;
            private set => _model = value;
        }

        #endregion

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Classification happens only on the first show while _classified is false, but the
            // grid refresh below runs on every show.
            if(_classified == false)
            {
                ClassifySelection();
            }
            RefreshCreationGrid();
            // Brings the form to the front and gives it focus, so it is not left behind the owner
            // window after any progress dialog has closed.
            this.BringToFront();
            this.Activate();
        }

        #region GUI / Localization

        /// <summary>
        /// Reassigns every caption from the current resource strings; it is called again on each
        /// language change, so the texts switch while the form is open.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.VersioningSlashRevisioning;

            _createNoVersionRadioButton.Text             = PlantToolsResources.CreateWithoutVersioning;
            _createNewVersionRadioButton.Text            = PlantToolsResources.CreateNewVersion;
            _previousVersionLabel.Text                   = PlantToolsResources.PreviousVersion_Colon;
            _nextVersionLabel.Text                       = PlantToolsResources.NextVersion_Colon;
            _createNewRevisionRadioButton.Text           = PlantToolsResources.CreateNewRevision;
            _previousRevisionLabel.Text                  = PlantToolsResources.PreviousRevision_Colon;
            _nextRevisionLabel.Text                      = PlantToolsResources.NextRevision_Colon;
            _compareVersionsRevisionsRadioButton.Text    = PlantToolsResources.CompareVersionsRevisions;
            _selectVersionsRevisionsLabel.Text           = PlantToolsResources.SelectVersionsRevisions_Colon;
            _previousVersionRevisionLabel.Text           = PlantToolsResources.PreviousVersionRevision_Colon;
            _newerVersionRevisionLabel.Text              = PlantToolsResources.NewerVersionRevision_Colon;
            _datasetsLabel.Text                          = PlantToolsResources.Datasets_Colon;

            // The four compare-mode check boxes are captioned separately from the radio buttons
            // around them.
            _noChangesCheckBox.Text  = PlantToolsResources.CompareMode_NoChanges;
            _changesCheckBox.Text    = PlantToolsResources.CompareMode_Changes;
            _additionsCheckBox.Text  = PlantToolsResources.CompareMode_Additions;
            _deletionsCheckBox.Text  = PlantToolsResources.CompareMode_Deletions;

            _fieldsLabel.Text                            = PlantToolsResources.Fields_Colon;
            _fieldsInReportRadioButton.Text              = PlantToolsResources.OnlyFieldsUsedInReportLayout;
            _fieldsInQueryRadioButton.Text               = PlantToolsResources.AllFieldsUsedInReportQuery;
            _valuesLabel.Text                            = PlantToolsResources.Values_Colon;
            _valuesShowOldAndNewRadioButton.Text         = PlantToolsResources.ShowOldAndNewValues;
            _valuesLineBreakRadioButton.Text             = PlantToolsResources.LineBreak;
            _valuesDelimiterRadioButton.Text             = PlantToolsResources.Delimiter_Colon;
            _valuesPrefixNewLabel.Text                   = PlantToolsResources.PrefixNewValue_Colon;
            _valuesPrefixOldLabel.Text                   = PlantToolsResources.PrefixOldValue_Colon;
            _valuesSuffixNewLabel.Text                   = PlantToolsResources.SuffixNewValue_Colon;
            _valuesSuffixOldLabel.Text                   = PlantToolsResources.SuffixOldValue_Colon;
            _valuesShowOnlyNewRadioButton.Text           = PlantToolsResources.ShowOnlyNewValues;
            _valuesShowOnlyOldRadioButton.Text           = PlantToolsResources.ShowOnlyOldValues;

            _coloringLabel.Text                          = PlantToolsResources.Coloring_Colon;
            _coloringCheckBox.Text                       = PlantToolsResources.UseColorsToIndicateDifferencesInTheReport;

            _cancelButton.Text = PlantToolsResources.CancelBtn;
            _createButton.Text = PlantToolsResources.Create;
        }

        /// <summary>
        /// Handler for the static language event subscribed in the constructor.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e) => Localize();

        /// <summary>
        /// Read from SettingsManager on every access, so changes to the settings instance are
        /// picked up without caching.
        /// </summary>
        private PlantProjectConfig.Configs.VersionsRevisionsConfig.VersionsRevisionsSettings VersionsRevisionsSettings => PlantProjectConfig.SettingsManager.Instance.VersionsRevisionsSettings;

        /// <summary>
        /// Looks up the active Revision Definition through ProjectSharedSettings.RevisionDefinitionKey in the
        /// Versions &amp; Revisions settings. Returns null when no key is set or no definition is found.
        /// </summary>
        private PlantProjectConfig.Configs.RevDefinitionConfig.RevDefinition GetActiveRevisionDefinition()
        {
            // Any exception during the lookup is logged and turned into a null result, so callers
            // only need to handle null.
            try
            {
                string key = Manager.Instance.PRSharedSettings.RevisionDefinitionKey;
                if(string.IsNullOrWhiteSpace(key))
                {
                    return null;
                }
                var vrs = VersionsRevisionsSettings;
                if(vrs != null && vrs.Contains(key))
                {
                    // The settings entry itself may be null, in which case the null-conditional
                    // access yields null instead of throwing.
                    return vrs[key]?.RevisionDefinition;
                }
            }
            catch(Exception e)
            {
                Log.Error(e.Message, e);
            }
            return null;
        }

        /// <summary>
        /// True when the active Revision Definition is configured as the version master
        /// </summary>
        private bool IsRevisionMaster()
        {
            // With no key, no matching entry or a failed lookup, the definition is null and the
            // result is false.
            var def = GetActiveRevisionDefinition();
            return def != null && def.RevisionIsVersionMaster;
        }

        /// <summary>
        /// Returns the version number to set after a master reset: the next automatic number from the
        /// settings' VersionData (NumberingMode, Length) when versions are automatic, otherwise the
        /// definition's master version default, falling back to "0".
        /// </summary>
        private string GetMasterResetVersionNumber(PlantProjectConfig.Configs.RevisionSettings.RevisionsSettings revisionSettings,
                                                   PlantProjectConfig.Configs.RevDefinitionConfig.RevDefinition def)
        {
            // Automatic numbering applies only when settings are present and VersionsAutomatic is
            // set; otherwise the definition's default is used.
            if(revisionSettings != null && revisionSettings.VersionData.VersionsAutomatic)
            {
                // An empty list of existing numbers is passed, so the result depends only on
                // NumberingMode and Length, not on versions already stored.
                return RevisionsFirstVersion.GetNextNumberingValue(
                    revisionSettings.VersionData.VersionsNumberingMode, new List<string>(),
                    revisionSettings.VersionData.VersionsLength);
            }
            // Without a definition the fallback is "0"; with one, its RevisionMasterVersionDefault
            // is returned as-is, even if empty.
            return def != null ? def.RevisionMasterVersionDefault : "0";
        }
        #endregion
    }
}
