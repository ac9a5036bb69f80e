/*
 * Builds a wizard page where the user maps external table columns to object properties, each with
 * a sync mode, and sets the layer-format flag, the fallback used when mapping fails, and what
 * happens when several records match. UpdateControls fills the grid and options from the wizard's
 * LinkConfig each time the page is entered. Grid and option events write back into that same
 * LinkConfig, mostly through UpdateLinkConfig, which rebuilds the mapping list from the rows. The
 * _updatingControls flag keeps the flagged handlers from writing back while the page is being
 * filled. Leaving the page runs ValidateMappings and blocks on the first rule that fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolResources;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;

using log4net;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    internal class MappedAcadPropsWizardPage : LinkConfigWizardPage
    {
        #region Fields

        /// <summary>
        /// Fetches the logger from LogHelper on every access rather than caching it in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        // Updating controls will not change the wizard config
        private bool _updatingControls;

        // Set once UpdateControls has filled the grid from the config's mappings.
        private bool _gridLoaded;

        /// <summary>
        /// Built once in the constructor from a fresh checkbox column's default style, recolored so
        /// selected cells look the same light gray as unselected ones.
        /// </summary>
        private readonly DataGridViewCellStyle _readOnlyCellStyle;

        #endregion Fields

        public MappedAcadPropsWizardPage(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Unregister before register to be sure we are only getting notified once
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Localize must come after InitializeComponent, because it writes to the labels and
            // columns that InitializeComponent creates.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(_dataGridView);

            _readOnlyCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
            _readOnlyCellStyle.BackColor = Color.LightGray;
            _readOnlyCellStyle.SelectionBackColor = Color.LightGray;
            _readOnlyCellStyle.SelectionForeColor = Color.Black;
        }

        #region LinkConfigWizardPage

        /// <summary>
        /// Complete as soon as one mapping exists; a null or empty list counts as incomplete. The
        /// grid handlers raise the completed-status event after each rebuild so this is read again.
        /// </summary>
        public override bool IsCompleted
        {
            get { return LinkConfig.MappedAcadProperties != null && LinkConfig.MappedAcadProperties.Count > 0; }
        }

        public override string PageName
        {
            get { return PlantToolsResources.MappedFieldsPage_Title; }
        }

        /// <summary>
        /// Returns an empty string, not a number, for this page.
        /// </summary>
        public override string PageNumber
        {
            get { return ""; }
        }

        public override string PageDescription
        {
            get { return PlantToolsResources.MappedFieldsPage_Description; }
        }

        /// <summary>
        /// Rebuilds the whole page on each entry, so a class or external table chosen on another
        /// page decides which columns and properties are offered here.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
        }

        /// <summary>
        /// A ValidationException is shown to the user and turned into false; any other exception
        /// from ValidateMappings is not caught here.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                ValidateMappings();
            }
            catch (ValidationException e)
            {
                ShowError(e.Message);
                return false;
            }

            return true;
        }

        #endregion LinkConfigWizardPage

        #region Private - Methods

        /// <summary>
        /// Runs at construction and again on every language change, replacing the English texts set
        /// in InitializeComponent.
        /// </summary>
        private void Localize()
        {
            _mappedFieldsLbl.Text = PlantToolsResources.MappedFieldsPage_MappedFields;
            _externalTableProperty.HeaderText = PlantToolsResources.ExternalTableColumn;
            _syncModeColumn.HeaderText = PlantToolsResources.SyncMode;
            _acadPropertyColumn.HeaderText = PlantToolsResources.AcObjectProperty;
            _formattedlayerLbl.Text = PlantToolsResources.FormattedLayer;
            _defaultValueLbl.Text = PlantToolsResources.UnsuccessfulMapping;
            _defaultValueNoneRadioBtn.Text = PlantToolsResources.AcadProps_DefaultValue_None;
            _defaultValueClassSymbolRadioBtn.Text = PlantToolsResources.AcadProps_DefaultValue_ClassSymbol;
            _Multiplerecordslbl.Text = PlantToolsResources.MappedFieldsPage_multirecordText;
            _AskUserRadioBtn.Text = PlantToolsResources.MappedFieldsPage_AskUser;
            _SelectFirstRadioBtn.Text = PlantToolsResources.MappedFieldsPage_SelectFirst;
            _deactivateColorAndColorNoteLbl.Text = PlantToolsResources.MappedFields_DeactivatingColorAndLayerSettings_Note;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Compares every pair of mappings, so the first duplicate wins: for [A→Layer, B→Color,
        /// C→Layer], the pair i=0, j=2 matches and the message names Layer. An empty list passes
        /// both checks.
        /// </summary>
        private void ValidateMappings()
        {
            // Check for duplicates
            for (int i = 0; i < LinkConfig.MappedAcadProperties.Count; i++)
            {
                MappedAcadPropertyInfo ma1 = LinkConfig.MappedAcadProperties[i];

                for (int j = i + 1; j < LinkConfig.MappedAcadProperties.Count; j++)
                {
                    MappedAcadPropertyInfo ma2 = LinkConfig.MappedAcadProperties[j];

                    if (ma1.AcProperty == ma2.AcProperty)
                    {
                        var avColum = new AcadPropertyValue(ma1.AcProperty);
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateAcapPropMapping, avColum.DisplayName));
                    }
                }
            }

            // Hypelinkbase should be mandatory mapped if hyperlink adress is mapped
            for (int i = 0; i < LinkConfig.MappedAcadProperties.Count; ++i)
            {
                // Only a HyperlinkUrl mapping triggers the search, and the HyperLinkBase mapping
                // may sit anywhere in the list. Without any HyperlinkUrl mapping, nothing more is
                // required.
                if(LinkConfig.MappedAcadProperties[i].AcProperty == AcProperty.HyperlinkUrl)
                {
                    bool hyperlinkbaseFound = false;
                    foreach (MappedAcadPropertyInfo map in LinkConfig.MappedAcadProperties)
                    {
                        if (map.AcProperty == AcProperty.HyperLinkBase)
                        {
                            hyperlinkbaseFound = true;
                            break;
                        }
                    }
                    if (!hyperlinkbaseFound)
                    {
                        throw new ValidationException(PlantToolsResources.HyperlinkUrlMappingNeeded);
                    }
                }
            }
        }

        /// <summary>
        /// Rows missing their Tag are skipped. The sync mode is overwritten only when its cell
        /// holds a value, so a blank cell keeps the mapping's current mode. The multiple-record
        /// choice is copied from the radio buttons on every call.
        /// </summary>
        private void UpdateLinkConfig()
        {
            // The mapping list is rebuilt from the grid on every change, once the grid has been
            // filled. The MappedAcadPropertyInfo instances stored in row.Tag are reused, so edits
            // change the same objects the config holds.
            if (_gridLoaded)
            {
                LinkConfig.MappedAcadProperties.Clear();
            }

            AcadPropertyValue acPropEmpty = new AcadPropertyValue(AcProperty.None);
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                // A row that lacks either the external column or the property is left out, so a
                // half-filled row reaches the config only once both values are chosen.
                if (row.Cells[_acadPropertyColumn.Name].Value != null && row.Cells[_externalTableProperty.Name].Value != null)
                {
                    MappedAcadPropertyInfo mapping = row.Tag as MappedAcadPropertyInfo;
                    if (mapping != null)
                    {
                        mapping.ExternalColumn = (string)row.Cells[_externalTableProperty.Name].Value;
                        mapping.AcProperty = (AcProperty)row.Cells[_acadPropertyColumn.Name].Value;

                        if (row.Cells[_syncModeColumn.Name].Value != null)
                        {
                            mapping.SyncMode = (SyncMode)row.Cells[_syncModeColumn.Name].Value;
                        }

                        LinkConfig.MappedAcadProperties.Add(mapping);
                    }
                }
            }

            // Any state other than Ask User checked, including neither button checked, is stored
            // as SelectFirst.
            MutipleRecordBehaviorConfigType mutTypeConfigType;
            if (_AskUserRadioBtn.Checked)
            {
                mutTypeConfigType = MutipleRecordBehaviorConfigType.AskUser;
            }
            else
            {
                mutTypeConfigType = MutipleRecordBehaviorConfigType.SelectFirst;
            }

            // The config is assigned only when the value actually differs.
            if(mutTypeConfigType != LinkConfig.MutipleRecordBehaviorType)
            {
                LinkConfig.MutipleRecordBehaviorType = mutTypeConfigType;
            }
        }

        /// <summary>
        /// Clears the grid first. If the class name or external table name is empty, or the class
        /// definition is missing, the grid is disabled and the method returns without touching the
        /// checkbox or the radio buttons. A null data source returns the same way, but leaves an
        /// empty, enabled grid.
        /// </summary>
        private void UpdateControls()
        {
            _dataGridView.Rows.Clear();
            _gridLoaded = false;

            if (string.IsNullOrEmpty(LinkConfig.ClassName) || string.IsNullOrEmpty(LinkConfig.DataSource.ExternalTableName))
            {
                _dataGridView.Enabled = false;
                return;
            }

            if (Wizard.LinkConfigClassDefinition == null)
            {
                _dataGridView.Enabled = false;
                return;
            }

            _dataGridView.Enabled = true;

            FenroNor.ElriTor.ExternalData.ExternalDataSource dataSource = Wizard.ExternalDataSource;
            if (dataSource == null)
            {
                return;
            }

            // Set before any rows are added, so from here on UpdateLinkConfig clears and rebuilds
            // the list instead of appending to it.
            _gridLoaded = true;
            _acadPropertyColumn.DataSource = PrepareAcPropertyColumnDataSource();
            _acadPropertyColumn.ValueMember = AcadPropertyValue.ValueProperty;
            _acadPropertyColumn.DisplayMember = AcadPropertyValue.DisplayNameProperty;

            // The same list serves as the column combo's items and as the test for stale mappings
            // below.
            List<string> columns = dataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);
            _externalTableProperty.DataSource = columns;

            _syncModeColumn.DataSource = PrepareSyncModeColumnDataSource();
            _syncModeColumn.ValueMember = SyncModeValue.ValueProperty;
            _syncModeColumn.DisplayMember = SyncModeValue.DisplayNameProperty;

            // While this flag is set, the handlers that check it ignore the values being loaded
            // instead of writing them back to the config.
            try
            {
                _updatingControls = true;

                if (LinkConfig.MappedAcadProperties != null && LinkConfig.MappedAcadProperties.Count > 0)
                {
                    // Stale mappings are collected and removed after the loop, because removing
                    // from a list while a foreach runs over it throws.
                    List<MappedAcadPropertyInfo> removeMapping = new List<MappedAcadPropertyInfo>();
                    foreach (MappedAcadPropertyInfo mapping in LinkConfig.MappedAcadProperties)
                    {
                        // Example: a mapping on column "TAG_NO" in a table that no longer has it
                        // shows one error, gets no row and is dropped from the config.
                        if (!columns.Contains(mapping.ExternalColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved,
                                mapping.ExternalColumn, LinkConfig.DataSource.ExternalTableName));

                            removeMapping.Add(mapping);
                            continue;
                        }

                        // The row is tagged with the config's own mapping object, so
                        // UpdateLinkConfig later edits that object in place.
                        DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                        row.Tag = mapping;
                        row.Cells[_externalTableProperty.Name].Value = mapping.ExternalColumn;
                        row.Cells[_acadPropertyColumn.Name].Value = mapping.AcProperty;
                        row.Cells[_syncModeColumn.Name].Value = mapping.SyncMode;
                    }

                    foreach (MappedAcadPropertyInfo mapping in removeMapping)
                    {
                        LinkConfig.MappedAcadProperties.Remove(mapping);
                    }
                }

                _formattedLayerCheckBox.Checked = LinkConfig.LayerIsFormatted;

                _defaultValueNoneRadioBtn.Checked = LinkConfig.AcadPropertyDefaultValue == AcadPropertyDefaultValue.None;
                _defaultValueClassSymbolRadioBtn.Checked = LinkConfig.AcadPropertyDefaultValue == AcadPropertyDefaultValue.ClassSymbol;

                // For OPCIP classes, None is forced and the class-symbol choice is disabled.
                // Because _updatingControls is set, the None handler returns early and the config
                // keeps its stored value.
                _defaultValueClassSymbolRadioBtn.Enabled = true;
                if(LinkConfig.ClassType == ClassType.OPCIP)
                {
                    _defaultValueNoneRadioBtn.Checked = true;
                    _defaultValueClassSymbolRadioBtn.Enabled = false;
                }



                // Any stored value other than AskUser selects the Select First button.
                if(LinkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.AskUser)
                {
                    _AskUserRadioBtn.Checked = true;
                }
                else
                {
                    _SelectFirstRadioBtn.Checked = true;
                }

                // The note about color and layer settings appears only for OPCIP classes.
                _deactivateColorAndColorNoteLbl.Visible = LinkConfig.ClassType == ClassType.OPCIP;
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Returns one entry per SyncMode value, in enum order, leaving out values whose display
        /// name is blank or whitespace.
        /// </summary>
        private static List<SyncModeValue> PrepareSyncModeColumnDataSource()
        {
            List<SyncModeValue> syncModes = new List<SyncModeValue>();

            foreach (SyncMode syncMode in Enum.GetValues(typeof(SyncMode)))
            {
                SyncModeValue syncModeValue = new SyncModeValue(syncMode);

                // Only add sync modes that have a display name
                if (!string.IsNullOrWhiteSpace(syncModeValue.DisplayName))
                {
                    syncModes.Add(syncModeValue);
                }
            }

            return syncModes;
        }

        /// <summary>
        /// Builds the property combo items, dropping None always. PrimaryLength is kept only for a
        /// P3D class whose definition is a kind of "Lines", so it is hidden for OPCIP classes too.
        /// For OPCIP classes, ColorIndex, OIDNumber and HyperLinkCollection are also hidden.
        /// </summary>
        private List<AcadPropertyValue> PrepareAcPropertyColumnDataSource()
        {
            List<AcadPropertyValue> acadProperties = new List<AcadPropertyValue>();

            foreach (AcProperty acadProperty in Enum.GetValues(typeof(AcProperty)))
            {
                // dont show None
                if (acadProperty == AcProperty.None)
                {
                    continue;
                }

                bool showColumn = true;

                if (acadProperty == AcProperty.PrimaryLength)
                {
                    // Only show PrimaryLength if the class is line class and from the lines kind. 
                    showColumn = false;

                    if(LinkConfig.ClassType == ClassType.P3D)
                    {
                        IClassDefinition clsDef = Wizard.LinkConfigClassDefinition;

                        if (clsDef != null && clsDef.IsKindOf("Lines")) { 
                            showColumn = true;
                        }
                    }
                }

                if (LinkConfig.ClassType == ClassType.OPCIP && (
                    acadProperty == AcProperty.ColorIndex ||
                    acadProperty == AcProperty.OIDNumber ||
                    acadProperty == AcProperty.HyperLinkCollection
                    ))
                {
                    // Not implemented for OPCIP class
                    showColumn = false;
                }


                    if (showColumn)
                {
                    AcadPropertyValue acadPropertyValue = new AcadPropertyValue(acadProperty);

                    acadProperties.Add(acadPropertyValue);
                }
            }

            return acadProperties;
        }
        #endregion Private - Methods

        #region Events

        /// <summary>
        /// Ignored while the page is being filled and for header cells, which report index -1. Any
        /// other change rebuilds the mapping list and tells the wizard that completeness may have
        /// changed.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdateLinkConfig();

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Handling this event stops the grid from showing its own error dialog, for example when a
        /// loaded value is missing from a combo column's list.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Do nothing
        }

        /// <summary>
        /// Each new row gets a fresh mapping in its Tag and that mapping's default sync mode. The
        /// flag stops CellValueChanged from rebuilding the config while the row is only half set
        /// up.
        /// </summary>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                try
                {
                    _updatingControls = true;

                    MappedAcadPropertyInfo mapping = new MappedAcadPropertyInfo();

                    e.Row.Tag = mapping;
                    e.Row.Cells[_syncModeColumn.Name].Value = mapping.SyncMode;
                }
                finally
                {
                    _updatingControls = false;
                }
            }
        }

        /// <summary>
        /// The deleted row is already gone from the grid, so the rebuild drops its mapping and
        /// completeness is checked again.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Only checkbox cells are committed at once, so CellValueChanged fires on the click
        /// itself; other cell types commit in the usual way.
        /// </summary>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_dataGridView.IsCurrentCellDirty)
            {
                if (_dataGridView.CurrentCell != null && _dataGridView.CurrentCell is DataGridViewCheckBoxCell)
                {
                    _dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Writes to the config only on a real change, and not while the page is being filled.
        /// </summary>
        private void OnFormattedLayerCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if (LinkConfig.LayerIsFormatted != _formattedLayerCheckBox.Checked)
            {
                LinkConfig.LayerIsFormatted = _formattedLayerCheckBox.Checked;
            }
        }

        /// <summary>
        /// Reacts only when this button becomes checked; the unchecking event is left to the other
        /// button's handler.
        /// </summary>
        private void OnDefaultValueNoneRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if (_defaultValueNoneRadioBtn.Checked && LinkConfig.AcadPropertyDefaultValue != AcadPropertyDefaultValue.None)
            {
                LinkConfig.AcadPropertyDefaultValue = AcadPropertyDefaultValue.None;
            }
        }

        private void OnDefaultValueClassSymbolRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if (_defaultValueClassSymbolRadioBtn.Checked && LinkConfig.AcadPropertyDefaultValue != AcadPropertyDefaultValue.ClassSymbol)
            {
                LinkConfig.AcadPropertyDefaultValue = AcadPropertyDefaultValue.ClassSymbol;
            }
        }

        /// <summary>
        /// Moving the selection fires this handler and the Select First handler, one for each
        /// button, and each call rebuilds the whole mapping list as well as the multiple-record
        /// choice.
        /// </summary>
        private void OnAskUserRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }

        private void OnSelectFirstRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }

        #endregion Events

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 5-column, 10-row table in which the grid in row 1 takes all spare height; the
        /// three combo columns share width by fill weights 20, 20 and 15. The grid and option event
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
            _Multiplerecordslbl = new System.Windows.Forms.Label();
            _dataGridView = new System.Windows.Forms.DataGridView();
            _externalTableProperty = new System.Windows.Forms.DataGridViewComboBoxColumn();
            _acadPropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            _syncModeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            _mappedFieldsLbl = new System.Windows.Forms.Label();
            _formattedLayerCheckBox = new System.Windows.Forms.CheckBox();
            _defaultValueLbl = new System.Windows.Forms.Label();
            _defaultValueNoneRadioBtn = new System.Windows.Forms.RadioButton();
            _defaultValueClassSymbolRadioBtn = new System.Windows.Forms.RadioButton();
            _formattedlayerLbl = new System.Windows.Forms.Label();
            _tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            _AskUserRadioBtn = new System.Windows.Forms.RadioButton();
            _SelectFirstRadioBtn = new System.Windows.Forms.RadioButton();
            _deactivateColorAndColorNoteLbl = new System.Windows.Forms.Label();
            _tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_dataGridView)).BeginInit();
            _tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_Multiplerecordslbl, 0, 8);
            _tableLayoutPanel.Controls.Add(_dataGridView, 0, 1);
            _tableLayoutPanel.Controls.Add(_mappedFieldsLbl, 0, 0);
            _tableLayoutPanel.Controls.Add(_formattedLayerCheckBox, 0, 2);
            _tableLayoutPanel.Controls.Add(_defaultValueLbl, 0, 5);
            _tableLayoutPanel.Controls.Add(_defaultValueNoneRadioBtn, 0, 6);
            _tableLayoutPanel.Controls.Add(_defaultValueClassSymbolRadioBtn, 0, 7);
            _tableLayoutPanel.Controls.Add(_formattedlayerLbl, 1, 2);
            _tableLayoutPanel.Controls.Add(_tableLayoutPanel1, 0, 9);
            _tableLayoutPanel.Controls.Add(_deactivateColorAndColorNoteLbl, 0, 3);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            _tableLayoutPanel.RowCount = 10;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.Size = new System.Drawing.Size(628, 375);
            _tableLayoutPanel.TabIndex = 0;
            // 
            // _Multiplerecordslbl
            // 
            _Multiplerecordslbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_Multiplerecordslbl, 5);
            _Multiplerecordslbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _Multiplerecordslbl.Location = new System.Drawing.Point(13, 324);
            _Multiplerecordslbl.Margin = new System.Windows.Forms.Padding(3);
            _Multiplerecordslbl.Name = "_Multiplerecordslbl";
            _Multiplerecordslbl.Size = new System.Drawing.Size(602, 13);
            _Multiplerecordslbl.TabIndex = 16;
            _Multiplerecordslbl.Text = "Behavior for multiple records :";
            // 
            // _dataGridView
            // 
            _dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            _dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            _dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridView.Columns.AddRange(_externalTableProperty, _acadPropertyColumn, _syncModeColumn);
            _tableLayoutPanel.SetColumnSpan(_dataGridView, 5);
            _dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            _dataGridView.EnableHeadersVisualStyles = false;
            _dataGridView.Location = new System.Drawing.Point(13, 26);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            _dataGridView.RowHeadersWidth = 25;
            _dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            _dataGridView.Size = new System.Drawing.Size(602, 184);
            _dataGridView.TabIndex = 10;
            _dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(OnDataGridView_CellValueChanged);
            _dataGridView.CurrentCellDirtyStateChanged += OnDataGridView_CurrentCellDirtyStateChanged;
            _dataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(OnDataGridView_DataError);
            _dataGridView.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(OnDataGridView_DefaultValuesNeeded);
            _dataGridView.UserDeletedRow += OnDataGridView_UserDeletedRow;
            // 
            // _externalTableProperty
            // 
            _externalTableProperty.FillWeight = 20F;
            _externalTableProperty.HeaderText = "External table column";
            _externalTableProperty.Name = "_externalTableProperty";
            // 
            // _acadPropertyColumn
            // 
            _acadPropertyColumn.FillWeight = 20F;
            _acadPropertyColumn.HeaderText = "Object Property";
            _acadPropertyColumn.Name = "_acadPropertyColumn";
            // 
            // _syncModeColumn
            // 
            _syncModeColumn.FillWeight = 15F;
            _syncModeColumn.HeaderText = "Sync mode";
            _syncModeColumn.Name = "_syncModeColumn";
            // 
            // _mappedFieldsLbl
            // 
            _mappedFieldsLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_mappedFieldsLbl, 5);
            _mappedFieldsLbl.Dock = System.Windows.Forms.DockStyle.Bottom;
            _mappedFieldsLbl.Location = new System.Drawing.Point(13, 10);
            _mappedFieldsLbl.Name = "_mappedFieldsLbl";
            _mappedFieldsLbl.Size = new System.Drawing.Size(602, 13);
            _mappedFieldsLbl.TabIndex = 9;
            _mappedFieldsLbl.Text = "Mapped fields:";
            // 
            // _formattedLayerCheckBox
            // 
            _formattedLayerCheckBox.AutoSize = true;
            _formattedLayerCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _formattedLayerCheckBox.Location = new System.Drawing.Point(13, 216);
            _formattedLayerCheckBox.Name = "_formattedLayerCheckBox";
            _formattedLayerCheckBox.Size = new System.Drawing.Size(14, 14);
            _formattedLayerCheckBox.TabIndex = 11;
            _formattedLayerCheckBox.UseVisualStyleBackColor = true;
            _formattedLayerCheckBox.CheckedChanged += new System.EventHandler(OnFormattedLayerCheckBox_CheckedChanged);
            // 
            // _defaultValueLbl
            // 
            _defaultValueLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_defaultValueLbl, 5);
            _defaultValueLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _defaultValueLbl.Location = new System.Drawing.Point(13, 265);
            _defaultValueLbl.Margin = new System.Windows.Forms.Padding(3);
            _defaultValueLbl.Name = "_defaultValueLbl";
            _defaultValueLbl.Size = new System.Drawing.Size(602, 13);
            _defaultValueLbl.TabIndex = 12;
            _defaultValueLbl.Text = "In case of unsuccessful mapping:";
            // 
            // _defaultValueNoneRadioBtn
            // 
            _defaultValueNoneRadioBtn.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_defaultValueNoneRadioBtn, 5);
            _defaultValueNoneRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _defaultValueNoneRadioBtn.Location = new System.Drawing.Point(13, 281);
            _defaultValueNoneRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            _defaultValueNoneRadioBtn.Name = "_defaultValueNoneRadioBtn";
            _defaultValueNoneRadioBtn.Size = new System.Drawing.Size(602, 17);
            _defaultValueNoneRadioBtn.TabIndex = 13;
            _defaultValueNoneRadioBtn.Text = "do not change the object current properties";
            _defaultValueNoneRadioBtn.UseVisualStyleBackColor = true;
            _defaultValueNoneRadioBtn.CheckedChanged += new System.EventHandler(OnDefaultValueNoneRadioBtn_CheckedChanged);
            // 
            // _defaultValueClassSymbolRadioBtn
            // 
            _defaultValueClassSymbolRadioBtn.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_defaultValueClassSymbolRadioBtn, 5);
            _defaultValueClassSymbolRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _defaultValueClassSymbolRadioBtn.Location = new System.Drawing.Point(13, 301);
            _defaultValueClassSymbolRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            _defaultValueClassSymbolRadioBtn.Name = "_defaultValueClassSymbolRadioBtn";
            _defaultValueClassSymbolRadioBtn.Size = new System.Drawing.Size(602, 17);
            _defaultValueClassSymbolRadioBtn.TabIndex = 14;
            _defaultValueClassSymbolRadioBtn.Text = "use the value from the class symbol as defined in the project configuration";
            _defaultValueClassSymbolRadioBtn.UseVisualStyleBackColor = true;
            _defaultValueClassSymbolRadioBtn.CheckedChanged += new System.EventHandler(OnDefaultValueClassSymbolRadioBtn_CheckedChanged);
            // 
            // _formattedlayerLbl
            // 
            _formattedlayerLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_formattedlayerLbl, 4);
            _formattedlayerLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _formattedlayerLbl.Location = new System.Drawing.Point(33, 213);
            _formattedlayerLbl.Name = "_formattedlayerLbl";
            _formattedlayerLbl.Size = new System.Drawing.Size(582, 20);
            _formattedlayerLbl.TabIndex = 15;
            _formattedlayerLbl.Text = "The layer values in external database may contain formatted values (e.g [PipeLineGroup.Size])";
            _formattedlayerLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.ColumnCount = 2;
            _tableLayoutPanel.SetColumnSpan(_tableLayoutPanel1, 5);
            _tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 31.02307F));
            _tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 68.97694F));
            _tableLayoutPanel1.Controls.Add(_AskUserRadioBtn, 0, 0);
            _tableLayoutPanel1.Controls.Add(_SelectFirstRadioBtn, 1, 0);
            _tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel1.Location = new System.Drawing.Point(10, 340);
            _tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.RowCount = 1;
            _tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            _tableLayoutPanel1.Size = new System.Drawing.Size(608, 25);
            _tableLayoutPanel1.TabIndex = 19;
            // 
            // _AskUserRadioBtn
            // 
            _AskUserRadioBtn.AutoSize = true;
            _AskUserRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _AskUserRadioBtn.Location = new System.Drawing.Point(3, 0);
            _AskUserRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            _AskUserRadioBtn.Name = "_AskUserRadioBtn";
            _AskUserRadioBtn.Size = new System.Drawing.Size(182, 22);
            _AskUserRadioBtn.TabIndex = 17;
            _AskUserRadioBtn.Text = "Ask User";
            _AskUserRadioBtn.UseVisualStyleBackColor = true;
            _AskUserRadioBtn.CheckedChanged += new System.EventHandler(OnAskUserRadioBtn_CheckedChanged);
            // 
            // _SelectFirstRadioBtn
            // 
            _SelectFirstRadioBtn.AutoSize = true;
            _SelectFirstRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            _SelectFirstRadioBtn.Location = new System.Drawing.Point(191, 0);
            _SelectFirstRadioBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            _SelectFirstRadioBtn.Name = "_SelectFirstRadioBtn";
            _SelectFirstRadioBtn.Size = new System.Drawing.Size(414, 22);
            _SelectFirstRadioBtn.TabIndex = 18;
            _SelectFirstRadioBtn.Text = "Select first matching records";
            _SelectFirstRadioBtn.UseVisualStyleBackColor = true;
            _SelectFirstRadioBtn.CheckedChanged += new System.EventHandler(OnSelectFirstRadioBtn_CheckedChanged);
            // 
            // _deactivateColorAndColorNoteLbl
            // 
            _deactivateColorAndColorNoteLbl.AutoSize = true;
            _tableLayoutPanel.SetColumnSpan(_deactivateColorAndColorNoteLbl, 5);
            _deactivateColorAndColorNoteLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            _deactivateColorAndColorNoteLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            _deactivateColorAndColorNoteLbl.Location = new System.Drawing.Point(13, 236);
            _deactivateColorAndColorNoteLbl.Margin = new System.Windows.Forms.Padding(3);
            _deactivateColorAndColorNoteLbl.Name = "_deactivateColorAndColorNoteLbl";
            _deactivateColorAndColorNoteLbl.Size = new System.Drawing.Size(602, 13);
            _deactivateColorAndColorNoteLbl.TabIndex = 20;
            _deactivateColorAndColorNoteLbl.Text = "Mapping Color or Layer will deactivate \"Color and Layer Settings\" in Project Setup.";
            // 
            // MappedAcadPropsWizardPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "MappedAcadPropsWizardPage";
            Size = new System.Drawing.Size(628, 375);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_dataGridView)).EndInit();
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridViewComboBoxColumn _externalTableProperty;
        private System.Windows.Forms.DataGridViewComboBoxColumn _acadPropertyColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _syncModeColumn; PlantToolsCommon.DBufferedTableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _mappedFieldsLbl;
        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.CheckBox _formattedLayerCheckBox;
        private System.Windows.Forms.Label _defaultValueLbl;
        private System.Windows.Forms.RadioButton _defaultValueNoneRadioBtn;
        private System.Windows.Forms.RadioButton _defaultValueClassSymbolRadioBtn;
        private System.Windows.Forms.Label _formattedlayerLbl;
        private System.Windows.Forms.Label _Multiplerecordslbl;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel1;
        private System.Windows.Forms.RadioButton _AskUserRadioBtn;
        private System.Windows.Forms.RadioButton _SelectFirstRadioBtn;
        private System.Windows.Forms.Label _deactivateColorAndColorNoteLbl;
        #endregion Windows Form Designer generated code
    }
}
