/*
 * Binds a DevExpress lookup editor, and a grid repository item built the same way, to a configured
 * picklist. Setting FieldName or ProjectType runs FillLookUp, which resolves an ASLSettings either
 * from SettingsManager's definitions or from a picklist in the current PnId or Piping project
 * part. UpdateLookUp then binds the cached values table and copies the UI settings onto the
 * editor. Both classes keep the selected value in _value, expressed in the settings' value column,
 * and translate it to and from the editor's EditValue. Value and binding changes end in
 * FireValueChangedEvent, which resolves the description and raises ValueChanged. Tag keeps the
 * last bound settings so the standalone editor can detect a replacement when its popup opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectSetup.LookupSettings.Events;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using log4net;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.LookupSettings.Controls
{
    /// <summary>
    /// Custom LookUpEdit designed for usage inside this project
    /// </summary>
    [DesignerCategory("")]
    public class PlantTools_LookUpEdit : LookUpEdit
    {
        #region Log

        /// <summary>
        /// Logger for this class
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        #endregion

        /// <summary>
        /// Adds the delete button with its supertip only on the first call, guarded by _clearButton
        /// being null; FillLookUp calls this on every rebuild, so the null check is what keeps the
        /// buttons collection from growing.
        /// </summary>
        public void CreateAdditionalButtons()
        {
            if (_clearButton == null)
            {
                // The Delete predefine matters: OnButtonClick recognises the clear request by
                // ButtonPredefines.Delete, not by reference to this button.
                _clearButton = new EditorButton(ButtonPredefines.Delete);

                // Add a supertip to the custom button.
                SuperToolTip supertip = new SuperToolTip();

                supertip.AllowHtmlText = DefaultBoolean.True;

                var ttHeader = new ToolTipTitleItem();
                ttHeader.Text = PlantToolsResources.PlantTools_LookUpEdit_Supertip_ToolTipTitleItem_Text;
                supertip.Items.Add(ttHeader);
                var ttItem = new ToolTipItem();
                ttItem.LeftIndent = 6;
                ttItem.Text = PlantToolsResources.PlantTools_LookUpEdit_Supertip_ToolTipContentsItem_Text;
                supertip.Items.Add(ttItem);

                _clearButton.SuperTip = supertip;
                // Inserting at index 0 shifts the editor's existing button to index 1, so
                // ActionButtonIndex is moved to 1 to keep that shifted button as the action button
                // instead of the new clear button.
                Properties.Buttons.Insert(0, _clearButton);
                Properties.ActionButtonIndex = 1;
            }

            ButtonClick += OnButtonClick;
        }


        #region Events

        /// <summary>
        /// Event is raised when user triggers the value change.
        /// </summary>
        [DXCategory("Events")]
        public event EventHandler<ValueChangedArgs> ValueChanged;
        #endregion

        /// <summary>
        /// Field name of this lookup, used to get appropriated configuration
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FieldName
        {
            get { return _fieldName; }
            // Only a different name triggers a rebuild; assigning the same name again leaves the
            // bound data untouched.
            set { if (_fieldName != value) { _fieldName = value; FillLookUp(); } }
        }
        /// <summary>
        /// Project type which contains listed field
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ProjectType
        {
            get { return _projectType; }
            // A change here rebuilds as well, so setting FieldName and then ProjectType runs
            // FillLookUp twice; the second pass uses the explicit type instead of probing the
            // project parts.
            set { if (_projectType != value) { _projectType = value;  FillLookUp(); } }
        }

        /// <summary>
        /// Resolves settings in a fixed order: a SettingsManager definition for the field wins,
        /// otherwise the project type (given or probed) yields a ProjectDataSLSettings; an empty
        /// field name or no match leaves _settings null, and UpdateLookUp then clears the binding.
        /// </summary>
        private void FillLookUp()
        {
            try
            {
                CreateAdditionalButtons();

                if (!string.IsNullOrEmpty(_fieldName))
                {
                    // Handlers are detached before the reset so clearing ItemIndex and the data
                    // source cannot run OnEditValueChanged against a half-cleared state, and so
                    // UpdateLookUp can attach them again afterwards.
                    EditValueChanged -= OnEditValueChanged;
                    QueryPopUp -= OnQueryPopUp;
                    // -1 deselects any row before the data source is dropped.
                    ItemIndex = -1;
                    Properties.DataSource = null;
                    ValuesAsDataTable = null;

                    Properties.Columns.Clear();
                    _settings = null;

                    // # Read Picklist by settings
                    var slSettings = SettingsManager.Instance.SLSettings;

                    // HasDefinition is checked first so the indexer is only used for names that
                    // have a definition; SLSettings itself may be null and then the project
                    // picklists are used.
                    if ((slSettings != null) && slSettings.HasDefinition(_fieldName))
                    {
                        _settings = slSettings[_fieldName];
                    }
                    else
                    {
                        // Check the project of which is current the picklist from
                        if (string.IsNullOrEmpty(_projectType))
                        {
                            Project prj = null;
                            // Order decides ties: a picklist present in both parts resolves to
                            // PnId because the loop stops at the first part that contains it.
                            List<string> projectTypes = new List<string> {"PnId", "Piping"};
                            foreach (var projectType in projectTypes)
                            {
                                switch (projectType)
                                {
                                    case "PnId":
                                        prj = AcPlant.Project.ProjectUtils.GetCurrentProjectPnIdPart();
                                        break;
                                    case "Piping":
                                        prj = AcPlant.Project.ProjectUtils.GetCurrentProjectPipingPart();
                                        break;
                                }

                                // A part that is not available returns null here and is skipped,
                                // so the probe falls through to the next type.
                                if (prj != null && prj.Picklists.Contains(_fieldName))
                                {
                                    // The detected type is stored in _projectType, so later
                                    // rebuilds skip the probe; if neither part has the picklist
                                    // the type stays empty and no settings are created.
                                    _projectType = projectType;
                                    break;
                                }
                            }
                        }

                        // check if the project type could have been updated by the check
                        // immedately before.
                        if (!string.IsNullOrEmpty(_projectType))
                        {
                            _settings = new ProjectDataSLSettings()
                            {
                                PickListName = _fieldName,
                                ProjectType = _projectType
                            };
                        }
                    }
                }
                else
                {
                    _settings = null;
                }

                UpdateLookUp(_settings);
            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the caller of FieldName or ProjectType still receives the
                // exception.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Binds wSettings' values table and applies its UI settings; with null settings or no
        /// table it only clears the data source, stores Tag and raises ValueChanged so listeners
        /// see the current value without a description lookup.
        /// </summary>
        private void UpdateLookUp(ASLSettings wSettings)
        {
            try
            {
                Properties.DataSource = null;
                if (wSettings != null)
                {
                    // The result of HasBaseDefinitionChanges is passed to GetCachedValues as its
                    // create-new flag.
                    bool bCreateNew = wSettings.HasBaseDefinitionChanges();
                    ValuesAsDataTable = wSettings.GetCachedValues(bCreateNew);
                    if (ValuesAsDataTable != null)
                    {
                        Properties.Columns.Clear();
                        Properties.DataSource = ValuesAsDataTable;
                        Properties.DisplayMember = wSettings.GetDescriptionColumnName();
                        Properties.ValueMember = wSettings.GetValueColumnName();
                        Tag = wSettings;

                        Properties.BestFitMode = BestFitMode.BestFit;
                        // Caps the visible popup rows at the table size: a configured 10 with 4
                        // rows gives 4, with 25 rows gives 10; an empty table gives 0.
                        Properties.DropDownRows = wSettings.UiSettings.DropDownRows <= ValuesAsDataTable.Rows.Count ? wSettings.UiSettings.DropDownRows : ValuesAsDataTable.Rows.Count;

                        Properties.PopupFilterMode = wSettings.UiSettings.PopupFilterMode;
                        Properties.SearchMode = wSettings.UiSettings.SearchMode;
                        Properties.TextEditStyle = TextEditStyles.Standard;

                        // Mirrors the AllowTextEdit setting into AcceptEditorTextAsNewValue, so
                        // typed text that matches no row is only accepted when that setting is on.
                        Properties.AcceptEditorTextAsNewValue = wSettings.UiSettings.AllowTextEdit ? DefaultBoolean.True : DefaultBoolean.False;


                        // Goes through the AllowNullValue property, which also sets AllowNullInput
                        // and shows or hides the clear button if it already exists.
                        AllowNullValue = wSettings.UiSettings.AllowNullValue;

                        Properties.ShowHeader = wSettings.UiSettings.ShowHeader;

                        // Select default item
                        if (!AllowNullValue && string.IsNullOrEmpty(Value))
                        {
                            if (ValuesAsDataTable.Rows.Count > 0)
                            {
                                Value = ValuesAsDataTable.Rows[0][wSettings.GetValueColumnName()].ToString();
                            }
                        }

                        // Handlers are attached last, after binding and default selection, so the
                        // setup above does not feed back into _value.
                        QueryPopUp += OnQueryPopUp;
                        EditValueChanged += OnEditValueChanged;
                    }

                }

                // Tag is set even when wSettings is null; OnQueryPopUp compares it with _settings
                // to spot settings replaced outside this method.
                Tag = wSettings; // Remember current settings
                FireValueChangedEvent();

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns actual value
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            get { return _value; }
            set
            {
                // Equal values are ignored, so re-assigning the current value raises no event.
                if (_value != value)
                {
                    _value = value;
                    if ((_value != null) && (_settings != null) && (ValuesAsDataTable != null))
                    {
                        // Matches on the string form of the settings' value column; with duplicate
                        // values the first row in table order wins.
                        var selectedRowHandle = ValuesAsDataTable
                            .AsEnumerable()
                            .Where(o => o[_settings.GetValueColumnName()].ToString() == _value)
                            .ToList();

                        // EditValue is expressed in the ValueMember column, so the match is
                        // translated only when that column exists; if no row matches, EditValue
                        // keeps its previous content while _value already holds the new text.
                        if (ValuesAsDataTable.Columns.Contains(Properties.ValueMember))
                        {
                            if (selectedRowHandle.Count > 0)
                            {
                                // With the edit-value handler attached, this assignment can also
                                // run OnEditValueChanged, which rewrites _value from the row and
                                // raises ValueChanged before the setter raises it again.
                                EditValue = selectedRowHandle[0][Properties.ValueMember];
                            }
                        }
                    }
                    else
                    {
                        // A null value, or no bound settings or table, clears the editor.
                        EditValue = null;
                    }

                    FireValueChangedEvent();
                }
            }
        }

        /// <summary>
        /// Returns current settings for our super list
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ASLSettings Settings
        {
            get { return _settings; }
            set
            {
                // Replaces any settings resolved from FieldName and rebinds immediately, without
                // the handler detachment that FillLookUp performs first.
                _settings = value;
                UpdateLookUp(_settings);
            }
        }

        /// <summary>
        /// Value as data table
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable ValuesAsDataTable
        {
            get { return _valuesAsDataTable; }
            set { _valuesAsDataTable = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowNullValue
        {
            get { return _allowNullValue; }
            set
            {
                _allowNullValue = value;
                // AllowNullInput and the clear button's visibility always follow this flag
                // together.
                Properties.AllowNullInput = _allowNullValue ? DefaultBoolean.True : DefaultBoolean.False;

                if (_clearButton != null)
                {
                    _clearButton.Visible = _allowNullValue;
                }


            }
        }

        public override void Clear()
        {
            // Routing through Value clears EditValue as well and raises ValueChanged with a null
            // value.
            Value = null;
        }

        #region Private Functions

        /// <summary>
        /// Converts the editor's EditValue, which is in ValueMember terms, into the settings' value
        /// column by looking up the matching row; UpdateLookUp sets both to the same column, so
        /// normally the string passes through unchanged.
        /// </summary>
        public void OnEditValueChanged(object sender, EventArgs e)
        {
            string resultString = null;
            LookUpEditBase lookUp = sender as LookUpEditBase;
            if (lookUp == null)
                return;

            // Any failed precondition, including a null EditValue, leaves the result null, so
            // _value becomes null.
            if ((lookUp.EditValue != null) && (_settings != null) &&
                (ValuesAsDataTable != null) && !string.IsNullOrEmpty(Properties.ValueMember) &&
                ValuesAsDataTable.Columns.Contains(Properties.ValueMember))
            {
                resultString = lookUp.EditValue.ToString();
                var selectedRowHandle = ValuesAsDataTable
                    .AsEnumerable()
                    .Where(o => o[Properties.ValueMember].ToString() == resultString)
                    .ToList();

                // Without a matching row the raw EditValue string is kept, which is how accepted
                // free text reaches _value.
                if (selectedRowHandle.Count > 0)
                {
                    resultString = selectedRowHandle[0][_settings.GetValueColumnName()].ToString();
                }
            }

            _value = resultString;
            FireValueChangedEvent();
        }

        /// <summary>
        /// Detects settings swapped since the last bind by comparing Tag with _settings and
        /// rebuilds through FillLookUp, then regenerates the columns because each popup starts from
        /// PopulateColumns.
        /// </summary>
        private void OnQueryPopUp(object sender, CancelEventArgs e)
        {
            if (Tag as ASLSettings != _settings)
            {
                _settings = null;
                FillLookUp();
            }

            Properties.PopulateColumns();
            if (_settings != null)
            {
                string sortColumn = null;

                // Value and description columns are hidden unless the settings list them for
                // display; a displayed one becomes the sort and search column.
                if (!_settings.GetColumnsForDisplay().Contains(_settings.GetValueColumnName()))
                {
                    var valueCollumn = Properties.Columns[_settings.GetValueColumnName()];
                    if (valueCollumn != null)
                    {
                        valueCollumn.Visible = false;
                    }
                }
                else
                {
                    sortColumn = _settings.GetValueColumnName();
                }

                // Checked after the value column, so when both are displayed the description
                // column wins as sort column.
                if (!_settings.GetColumnsForDisplay().Contains(_settings.GetDescriptionColumnName()))
                {
                    var descriptionColumn = Properties.Columns[_settings.GetDescriptionColumnName()];
                    if (descriptionColumn != null)
                    {
                        descriptionColumn.Visible = false;
                    }
                }
                else
                {
                    sortColumn = _settings.GetDescriptionColumnName();
                }

                if (!string.IsNullOrEmpty(sortColumn))
                {
                    Properties.SearchMode = _settings.UiSettings.SearchMode;
                    // Typing searches in the same column the list is sorted by, sorted ascending.
                    Properties.AutoSearchColumnIndex = Properties.Columns.IndexOf(Properties.Columns[sortColumn]);
                    Properties.Columns[sortColumn].AllowSort = DefaultBoolean.True;
                    Properties.Columns[sortColumn].SortOrder = ColumnSortOrder.Ascending;
                    Properties.SortColumnIndex = Properties.Columns.IndexOf(Properties.Columns[sortColumn]);
                }
            }

            // Sizes the columns to their content after the visibility changes, every time the
            // popup opens.
            Properties.BestFit();
        }

        private void OnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the Delete button clears; other buttons, including the dropdown, fall through.
            if (e.Button.Kind == ButtonPredefines.Delete)
                this.Clear();
        }

        /// <summary>
        /// Resolves the description for _value: with value A1 in a row whose description reads
        /// Alpha, DisplayValue is Alpha; with no match, an empty value or invalid settings,
        /// DisplayValue equals the value.
        /// </summary>
        private void FireValueChangedEvent()
        {
            var valueDescription = _value;
            if ((ValuesAsDataTable != null) && (!string.IsNullOrEmpty(_value) && (_settings != null)) && _settings.IsValid())
            {
                var selectedRows = ValuesAsDataTable
                    .AsEnumerable()
                    .Where(o => o[_settings.GetValueColumnName()].ToString() == _value)
                    .ToList();

                if (selectedRows.Count > 0)
                {
                    valueDescription = selectedRows[0][_settings.GetDescriptionColumnName()].ToString();
                }
            }

            // Fire value changed event
            if (ValueChanged != null)
            {
                ValueChanged(this, new ValueChangedArgs() {Value = _value, DisplayValue = valueDescription});
            }
        }

        #endregion

        #region Fields

        private string _projectType;
        private ASLSettings _settings;
        private DataTable _valuesAsDataTable;
        private string _fieldName;
        private string _value;
        private bool _allowNullValue;

        /// <summary>
        /// Null until CreateAdditionalButtons first runs; AllowNullValue changes made before that
        /// cannot reach the button.
        /// </summary>
        private EditorButton _clearButton = null;

        #endregion
    }

    /// <summary>
    /// Custom LookUpEdit designed for usage inside this project
    /// </summary>
    [DesignerCategory("")]
    public class PlantTools_RepositoryItemLookUpEdit : RepositoryItemLookUpEdit
    {
        /// <summary>
        /// -1 until the grid host assigns a row; copied with ColumnFieldName into every
        /// ValueChangedArgs.
        /// </summary>
        private int _rowHandle = -1;

        /// <summary>
        /// Same button setup as the standalone editor, applied to the repository item's own Buttons
        /// collection so every in-cell editor created from it gets the clear button.
        /// </summary>
        public void CreateAdditionalButtons()
        {
            if (_clearButton == null)
            {
                _clearButton = new EditorButton(ButtonPredefines.Delete);

                // Add a supertip to the custom button.
                SuperToolTip supertip = new SuperToolTip();

                supertip.AllowHtmlText = DefaultBoolean.True;

                var ttHeader = new ToolTipTitleItem();
                ttHeader.Text = PlantToolsResources.PlantTools_LookUpEdit_Supertip_ToolTipTitleItem_Text;
                supertip.Items.Add(ttHeader);
                var ttItem = new ToolTipItem();
                ttItem.LeftIndent = 6;
                ttItem.Text = PlantToolsResources.PlantTools_LookUpEdit_Supertip_ToolTipContentsItem_Text;
                supertip.Items.Add(ttItem);

                _clearButton.SuperTip = supertip;
                Buttons.Insert(0, _clearButton);
                ActionButtonIndex = 1;
            }

            ButtonClick += OnButtonClick;
        }


        #region Events

        /// <summary>
        /// Event is raised when user triggers the value change.
        /// </summary>
        [DXCategory("Events")]
        public event EventHandler<ValueChangedArgs> ValueChanged;

        #endregion

        /// <summary>
        /// Field name of this lookup, used to get appropriated configuration
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FieldName
        {
            get { return _fieldName; }
            set
            {
                if (_fieldName != value)
                {
                    _fieldName = value;
                    FillLookUp();
                }
            }
        }

        /// <summary>
        /// Project type which contains listed field
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ProjectType
        {
            get { return _projectType; }
            set
            {
                if (_projectType != value)
                {
                    _projectType = value;
                    FillLookUp();
                }
            }
        }

        /// <summary>
        /// Same resolution order as the standalone editor, but without logging: exceptions from the
        /// settings or project lookups reach the caller directly.
        /// </summary>
        private void FillLookUp()
        {
            CreateAdditionalButtons();

            if (!string.IsNullOrEmpty(_fieldName))
            {
                // Detached first so UpdateLookUp can attach them again after rebinding.
                EditValueChanged -= OnEditValueChanged;
                QueryPopUp -= OnQueryPopUp;
                DataSource = null;
                ValuesAsDataTable = null;

                Columns.Clear();
                _settings = null;

                // # Read Picklist by settings
                var slSettings = SettingsManager.Instance.SLSettings;

                if ((slSettings != null) && slSettings.HasDefinition(_fieldName))
                {
                    _settings = slSettings[_fieldName];
                }
                else
                {
                    // Check the project of which is current the picklist from
                    if (string.IsNullOrEmpty(_projectType))
                    {
                        Project prj = null;
                        // PnId is checked before Piping, so a picklist present in both resolves to
                        // PnId.
                        List<string> projectTypes = new List<string> { "PnId", "Piping" };
                        foreach (var projectType in projectTypes)
                        {
                            switch (projectType)
                            {
                                case "PnId":
                                    prj = AcPlant.Project.ProjectUtils.GetCurrentProjectPnIdPart();
                                    break;
                                case "Piping":
                                    prj = AcPlant.Project.ProjectUtils.GetCurrentProjectPipingPart();
                                    break;
                            }

                            if (prj != null && prj.Picklists.Contains(_fieldName))
                            {
                                // Cached so later rebuilds skip the probe; with no match the type
                                // stays empty and _settings stays null.
                                _projectType = projectType;
                                break;
                            }
                        }
                    }

                    // check if the project type could have been updated by the check
                    // immedately before.
                    if (!string.IsNullOrEmpty(_projectType))
                    {
                        _settings = new ProjectDataSLSettings()
                        {
                            PickListName = _fieldName,
                            ProjectType = _projectType
                        };
                    }
                }
            }
            else
            {
                _settings = null;
            }

            UpdateLookUp(_settings);
        }

        /// <summary>
        /// Unlike the standalone editor, this configures the columns at bind time, because the
        /// repository item's popup handler only runs BestFit.
        /// </summary>
        private void UpdateLookUp(ASLSettings wSettings)
        {
            DataSource = null;
            if (wSettings != null)
            {
                bool bCreateNew = wSettings.HasBaseDefinitionChanges();
                ValuesAsDataTable = wSettings.GetCachedValues(bCreateNew);
                if (ValuesAsDataTable != null)
                {
                    Columns.Clear();
                    DataSource = ValuesAsDataTable;
                    DisplayMember = wSettings.GetDescriptionColumnName();
                    ValueMember = wSettings.GetValueColumnName();
                    Tag = wSettings;

                    BestFitMode = BestFitMode.BestFit;
                    // Same cap as the editor: the configured row count, but never more than the
                    // table holds.
                    DropDownRows = wSettings.UiSettings.DropDownRows <= ValuesAsDataTable.Rows.Count ? wSettings.UiSettings.DropDownRows : ValuesAsDataTable.Rows.Count;

                    PopupFilterMode = wSettings.UiSettings.PopupFilterMode;
                    SearchMode = wSettings.UiSettings.SearchMode;
                    TextEditStyle = TextEditStyles.Standard;

                    AcceptEditorTextAsNewValue = wSettings.UiSettings.AllowTextEdit ? DefaultBoolean.True : DefaultBoolean.False;


                    // The override can only widen the setting: override true with a settings value
                    // of false still allows empty values.
                    AllowNullValue = _overrideAllowNullValue || wSettings.UiSettings.AllowNullValue;

                    // Columns are generated from the data source here so they exist before being
                    // hidden and sorted below.
                    PopulateColumns();

                    // configure columns for display
                    string sortColumn = null;
                    if (!wSettings.GetColumnsForDisplay().Contains(wSettings.GetValueColumnName()))
                    {
                        var valueCollumn = Columns[wSettings.GetValueColumnName()];
                        if (valueCollumn != null)
                        {
                            valueCollumn.Visible = false;
                        }
                    }
                    else
                    {
                        sortColumn = wSettings.GetValueColumnName();
                    }
                    // Evaluated after the value column, so a displayed description column takes
                    // precedence as sort column.
                    if (!wSettings.GetColumnsForDisplay().Contains(wSettings.GetDescriptionColumnName()))
                    {
                        var descriptionColumn = Columns[wSettings.GetDescriptionColumnName()];
                        if (descriptionColumn != null)
                        {
                            descriptionColumn.Visible = false;
                        }
                    }
                    else
                    {
                        sortColumn = wSettings.GetDescriptionColumnName();
                    }

                    // set column sort order and search criteria
                    if (!string.IsNullOrEmpty(sortColumn))
                    {
                        SearchMode = wSettings.UiSettings.SearchMode;
                        // The search column and ascending sort use the same column.
                        AutoSearchColumnIndex = Columns.IndexOf(Columns[sortColumn]);
                        Columns[sortColumn].AllowSort = DefaultBoolean.True;
                        Columns[sortColumn].SortOrder = ColumnSortOrder.Ascending;
                        SortColumnIndex = Columns.IndexOf(Columns[sortColumn]);
                    }

                    ShowHeader = wSettings.UiSettings.ShowHeader;

                    QueryPopUp += OnQueryPopUp;
                    EditValueChanged += OnEditValueChanged;
                }

            }

            Tag = wSettings; // Remember current settings
            FireValueChangedEvent();
        }

        /// <summary>
        /// Returns actual value
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Value
        {
            // Read-only: _value changes only through OnEditValueChanged or Clear.
            get { return _value; }
        }

        /// <summary>
        /// Returns current settings for our super list
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ASLSettings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                // Rebinds at once with the new settings, bypassing the field and project
                // resolution.
                UpdateLookUp(_settings);
            }
        }

        /// <summary>
        /// Value as data table
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataTable ValuesAsDataTable
        {
            get { return _valuesAsDataTable; }
            set { _valuesAsDataTable = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowNullValue
        {
            get { return _allowNullValue; }
            set
            {
                _allowNullValue = value;
                AllowNullInput = _allowNullValue ? DefaultBoolean.True : DefaultBoolean.False;

                if (_clearButton != null)
                {
                    _clearButton.Visible = _allowNullValue;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ColumnFieldName
        {
            get { return _columnFieldName; }
            set { _columnFieldName = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowHandle
        {
            get { return _rowHandle; }
            set { _rowHandle = value; }
        }


        /// <summary>
        /// Indicates whether the combo box allows empty value. Can override settings in the repository.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool OverrideAllowNullValue
        {
            get { return _overrideAllowNullValue; }
            set
            {
                _overrideAllowNullValue = value;
                // Combines the override with the current flag by OR and routes it through
                // AllowNullValue, so AllowNullInput and the clear button follow.
                AllowNullValue = _overrideAllowNullValue || _allowNullValue;
            }
        }

        /// <summary>
        /// Resets only the stored value and raises the event with a null value; unlike the editor's
        /// Clear it does not assign EditValue.
        /// </summary>
        public void Clear()
        {
            _value = null;
            FireValueChangedEvent();
        }

        #region Private Functions

        /// <summary>
        /// The sender is the in-cell editor created from this repository item; its EditValue is
        /// mapped through this item's ValueMember back to the settings' value column, and without a
        /// matching row the raw string is kept.
        /// </summary>
        public void OnEditValueChanged(object sender, EventArgs e)
        {
            string resultString = null;
            LookUpEditBase lookUp = sender as LookUpEditBase;
            if (lookUp == null)
                return;

            if ((lookUp.EditValue != null) && (_settings != null) &&
                (ValuesAsDataTable != null) && !string.IsNullOrEmpty(ValueMember) &&
                ValuesAsDataTable.Columns.Contains(ValueMember))
            {
                resultString = lookUp.EditValue.ToString();
                var selectedRowHandle = ValuesAsDataTable
                    .AsEnumerable()
                    .Where(o => o[ValueMember].ToString() == resultString)
                    .ToList();

                if (selectedRowHandle.Count > 0)
                {
                    resultString = selectedRowHandle[0][_settings.GetValueColumnName()].ToString();
                }
            }

            _value = resultString;
            FireValueChangedEvent();
        }

        private void OnQueryPopUp(object sender, CancelEventArgs e)
        {
            // Only resizes the columns, since their visibility and sort order were already set in
            // UpdateLookUp.
            BestFit();
        }

        private void OnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Delete)
                this.Clear();
        }

        /// <summary>
        /// Resolves the description the same way as the standalone editor, falling back to the
        /// value itself when no row matches.
        /// </summary>
        private void FireValueChangedEvent()
        {
            var valueDescription = _value;
            if ((ValuesAsDataTable != null) && (!string.IsNullOrEmpty(_value) && (_settings != null)) && _settings.IsValid())
            {
                var selectedRows = ValuesAsDataTable
                    .AsEnumerable()
                    .Where(o => o[_settings.GetValueColumnName()].ToString() == _value)
                    .ToList();

                if (selectedRows.Count > 0)
                {
                    valueDescription = selectedRows[0][_settings.GetDescriptionColumnName()].ToString();
                }
            }

            // Fire value changed event
            if (ValueChanged != null)
            {
                // ColumnFieldName and RowHandle are added so a handler shared by the grid can tell
                // which cell raised the change.
                ValueChanged(this, new ValueChangedArgs() { Value = _value, DisplayValue = valueDescription, ColumnFieldName = ColumnFieldName, RowHandle = RowHandle});
            }
        }

        #endregion

        #region Fields

        private string _projectType;
        private ASLSettings _settings;
        private DataTable _valuesAsDataTable;
        private string _fieldName;
        /// <summary>
        /// Held in the settings' value column, not the ValueMember; both refer to the same column
        /// after UpdateLookUp.
        /// </summary>
        private string _value;
        private bool _allowNullValue;
        /// <summary>
        /// Stored separately so UpdateLookUp can OR it with each newly bound settings' own
        /// AllowNullValue.
        /// </summary>
        private bool _overrideAllowNullValue;

        private EditorButton _clearButton = null;
        private string _columnFieldName;

        #endregion
    }
}
