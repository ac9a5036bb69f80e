/*
 * Lets the user map columns of an external table to object properties, each with a sync mode, and
 * set the layer-formatting, default-value and multiple-record options; all of these are stored on
 * the wizard's link configuration. On entering the page, UpdateControls fills the grid's three
 * combo columns from enum values and the external table's column names. It then loads one row per
 * stored mapping and drops mappings whose column no longer exists. Grid edits flow back through
 * UpdateLinkConfig, which rebuilds the mapping list from the rows, and the wizard is told whenever
 * completion may have changed. While controls are filled from code, the _updatingControls flag
 * keeps the guarded handlers from writing back. Leaving the page runs ValidateMappings and stays
 * on the page if it fails.
 */
namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    using FenroNor.ElriTor;
    using FenroNor.ElriTor.Enums;
    using FenroNor.PlantProjectConfig.Configs;
    using FenroNor.PlantProjectConfig.Configs.Enums;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;

    internal class MappedAcadPropsWizardPage : LinkConfigWizardPage
    {
        /// <summary>
        /// True only while UpdateControls or DefaultValuesNeeded set control values from code, so
        /// the grid, checkbox and default-value handlers return early instead of writing a
        /// half-filled state back to the configuration.
        /// </summary>
        private bool _updatingControls;

        /// <summary>
        /// Set only once UpdateControls has passed every early return and has an external data
        /// source. UpdateLinkConfig clears the stored list only when this is true, so a grid left
        /// empty for lack of class, table or data source cannot wipe the mappings.
        /// </summary>
        private bool _gridLoaded;

        private readonly DataGridViewCellStyle _readOnlyCellStyle;

        private IContainer components;

        public MappedAcadPropsWizardPage(LinkConfigWizard wizard)
            : base(wizard)
        {
            PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            this.InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            this.Localize();

            ControlUtils.SetControlDoubleBuffer(this._tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(this._dataGridView);

            // Takes the default cell style of a new check box column, then recolors it to light
            // gray, including the selection background, with black selected text.
            _readOnlyCellStyle = new DataGridViewCheckBoxColumn().DefaultCellStyle;
            _readOnlyCellStyle.BackColor = Color.LightGray;
            _readOnlyCellStyle.SelectionBackColor = Color.LightGray;
            _readOnlyCellStyle.SelectionForeColor = Color.Black;
        }

        /// <summary>
        /// Needs a non-null list with at least one entry. Because UpdateLinkConfig drops incomplete
        /// rows, a grid whose rows all lack a column or property leaves the page incomplete.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                return this.LinkConfig.MappedAcadProperties != null && this.LinkConfig.MappedAcadProperties.Count > 0;
            }
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.MappedFieldsPage_Title;
            }
        }

        public override string PageNumber
        {
            get
            {
                return string.Empty;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.MappedFieldsPage_Description;
            }
        }

        /// <summary>
        /// Runs a full reload every time the page is shown, so a class or external table changed on
        /// another page is picked up here.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            this.UpdateControls();
        }

        /// <summary>
        /// Only ValidationException is caught: the first problem found is shown and false keeps the
        /// wizard on this page; any other exception propagates.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            try
            {
                this.ValidateMappings();
            }
            catch (ValidationException ex)
            {
                this.ShowError(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called once from the constructor and again on every language change; it overwrites the
        /// designer's default texts with resource strings.
        /// </summary>
        private void Localize()
        {
            this._mappedFieldsLbl.Text = PlantToolsResources.MappedFieldsPage_MappedFields;
            this._externalTableProperty.HeaderText = PlantToolsResources.ExternalTableColumn;
            this._syncModeColumn.HeaderText = PlantToolsResources.SyncMode;
            this._acadPropertyColumn.HeaderText = PlantToolsResources.AcObjectProperty;
            this._formattedlayerLbl.Text = PlantToolsResources.FormattedLayer;
            this._defaultValueLbl.Text = PlantToolsResources.UnsuccessfulMapping;
            this._defaultValueNoneRadioBtn.Text = PlantToolsResources.AcadProps_DefaultValue_None;
            this._defaultValueClassSymbolRadioBtn.Text = PlantToolsResources.AcadProps_DefaultValue_ClassSymbol;
            this._Multiplerecordslbl.Text = PlantToolsResources.MappedFieldsPage_multirecordText;
            this._AskUserRadioBtn.Text = PlantToolsResources.MappedFieldsPage_AskUser;
            this._SelectFirstRadioBtn.Text = PlantToolsResources.MappedFieldsPage_SelectFirst;
            this._deactivateColorAndColorNoteLbl.Text = PlantToolsResources.MappedFields_DeactivatingColorAndLayerSettings_Note;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }

        /// <summary>
        /// Reads MappedAcadProperties directly and stops at the first problem by throwing.
        /// Duplicates are found by comparing each pair once; for example, with [Color, LayerName,
        /// Color], the pair i=0 and j=2 matches and the message names Color.
        /// </summary>
        private void ValidateMappings()
        {
            // Check for duplicate mappings
            for (int i = 0; i < this.LinkConfig.MappedAcadProperties.Count; i++)
            {
                var info = this.LinkConfig.MappedAcadProperties[i];
                for (int j = i + 1; j < this.LinkConfig.MappedAcadProperties.Count; j++)
                {
                    var info1 = this.LinkConfig.MappedAcadProperties[j];
                    if (info.AcProperty == info1.AcProperty)
                    {
                        // The value object is built only to get the property's display name for
                        // the message.
                        var prop = new AcadPropertyValue(info.AcProperty);
                        throw new ValidationException(string.Format(PlantToolsResources.DuplicateAcapPropMapping, prop.DisplayName));
                    }
                }
            }

            // check for url mapping
            for (int i = 0; i < this.LinkConfig.MappedAcadProperties.Count; i++)
            {
                // Each HyperlinkUrl entry triggers a scan for any GraphicsHyperlink entry in the
                // whole list, so a list with HyperlinkUrl and no GraphicsHyperlink fails, whatever
                // the order.
                if (this.LinkConfig.MappedAcadProperties[i].AcProperty == AcProperty.HyperlinkUrl)
                {
                    bool found = false;
                    foreach (PlantLinkConfig.MappedAcadPropertyInfo info in this.LinkConfig.MappedAcadProperties)
                    {
                        if (info.AcProperty == AcProperty.GraphicsHyperlink)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        throw new ValidationException(PlantToolsResources.HyperlinkUrlMappingNeeded);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the link configuration's mapped acad properties.
        /// </summary>
        private void UpdateLinkConfig()
        {
            // This rebuilds the whole list from the grid rows once the grid has been filled. A row is kept only when it has both
            // an external column and a property, and it carries its info object in Tag. Incomplete
            // rows are silently left out, so IsCompleted turns false when no complete row remains.
            if (this._gridLoaded)
            {
                // The rows' Tag objects are the same instances that UpdateControls took from this
                // list, or new ones from DefaultValuesNeeded. Clearing and re-adding them
                // therefore keeps their identity while updating their fields in place.
                this.LinkConfig.MappedAcadProperties.Clear();
            }

            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                // Cells are indexed by each column's Name, so renaming a column in the designer
                // must keep these lookups in step.
                if (row.Cells[this._acadPropertyColumn.Name].Value != null &&
                    row.Cells[this._externalTableProperty.Name].Value != null)
                {
                    // A complete row with no info object in Tag is skipped; new rows get one in
                    // DefaultValuesNeeded.
                    var info = row.Tag as PlantLinkConfig.MappedAcadPropertyInfo;
                    if (info != null)
                    {
                        info.ExternalColumn = (string)row.Cells[this._externalTableProperty.Name].Value;
                        info.AcProperty = (AcProperty)row.Cells[this._acadPropertyColumn.Name].Value;
                        // An empty sync mode cell leaves the info's existing SyncMode untouched.
                        if (row.Cells[this._syncModeColumn.Name].Value != null)
                        {
                            info.SyncMode = (SyncMode)row.Cells[this._syncModeColumn.Name].Value;
                        }
                        this.LinkConfig.MappedAcadProperties.Add(info);
                    }
                }
            }

            // Any state other than Ask User checked, including neither button checked, gives
            // SelectFirst.
            MutipleRecordBehaviorConfigType type;
            if (_AskUserRadioBtn.Checked)
            {
                type = MutipleRecordBehaviorConfigType.UserPick;
            }
            else
            {
                type = MutipleRecordBehaviorConfigType.SelectFirst;
            }
            if (type != this.LinkConfig.MutipleRecordBehaviorType)
            {
                this.LinkConfig.MutipleRecordBehaviorType = type;
            }
        }

        /// <summary>
        /// Updates the controls.
        /// </summary>
        private void UpdateControls()
        {
            // Rows are cleared and the flag reset before any early return, so a page whose
            // prerequisites are missing shows an empty grid.
            _dataGridView.Rows.Clear();
            this._gridLoaded = false;

            // Reads DataSource.ExternalTableName directly, so DataSource is expected to be
            // non-null here.
            if (string.IsNullOrEmpty(this.LinkConfig.ClassName) || string.IsNullOrEmpty(this.LinkConfig.DataSource.ExternalTableName))
            {
                this._dataGridView.Enabled = false;
                return;
            }

            if (this.Wizard.LinkConfigClassDefinition == null)
            {
                this._dataGridView.Enabled = false;
                return;
            }

            this._dataGridView.Enabled = true;

            // With no data source, the grid stays enabled but empty. The options below are also
            // not refreshed, because this return comes before them.
            if (this.Wizard.ExternalDataSource == null)
            {
                return;
            }

            // Each combo column's item source is set before any row gets a value, so the values
            // written below can match list items.
            this._gridLoaded = true;
            this._acadPropertyColumn.DataSource = this.PrepareAcPropertyColumnDataSource();
            this._acadPropertyColumn.ValueMember = AcadPropertyValue.ValueProperty;
            this._acadPropertyColumn.DisplayMember = AcadPropertyValue.DisplayNameProperty;

            // The same list serves as the combo items and as the check that each stored mapping's
            // column still exists.
            List<string> externalTableColumnValues = this.Wizard.ExternalDataSource.GetTableColumnNames(this.LinkConfig.DataSource.ExternalTableName);
            this._externalTableProperty.DataSource = externalTableColumnValues;

            this._syncModeColumn.DataSource = PrepareSyncModeColumnDataSource();
            this._syncModeColumn.ValueMember = SyncModeValue.ValueProperty;
            this._syncModeColumn.DisplayMember = SyncModeValue.DisplayNameProperty;

            try
            {
                // Keeps CellValueChanged, raised by the rows added below, and the checkbox and
                // default-value handlers from writing back during the fill.
                this._updatingControls = true;

                if (this.LinkConfig.MappedAcadProperties != null && this.LinkConfig.MappedAcadProperties.Count > 0)
                {
                    // if the link configuration was not validated since external table changed
                    // remove columns and show the information
                    var removeInfos = new List<PlantLinkConfig.MappedAcadPropertyInfo>();
                    // Each mapping whose column is missing produces its own error message. Removal
                    // waits until after the loop because changing a list while enumerating it with
                    // foreach throws.
                    foreach (PlantLinkConfig.MappedAcadPropertyInfo info in this.LinkConfig.MappedAcadProperties)
                    {
                        if (!externalTableColumnValues.Contains(info.ExternalColumn))
                        {
                            this.ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, info.ExternalColumn, this.LinkConfig.DataSource.ExternalTableName));

                            removeInfos.Add(info);
                        }
                        else
                        {
                            // Rows.Add returns the new row's index. Tag holds the very info object
                            // from the configuration, which UpdateLinkConfig later updates and
                            // re-adds.
                            int row = this._dataGridView.Rows.Add();
                            this._dataGridView.Rows[row].Tag = info;
                            this._dataGridView.Rows[row].Cells[this._externalTableProperty.Name].Value = info.ExternalColumn;
                            this._dataGridView.Rows[row].Cells[this._acadPropertyColumn.Name].Value = info.AcProperty;
                            this._dataGridView.Rows[row].Cells[this._syncModeColumn.Name].Value = info.SyncMode;
                        }
                    }

                    foreach (PlantLinkConfig.MappedAcadPropertyInfo info in removeInfos)
                    {
                        this.LinkConfig.MappedAcadProperties.Remove(info);
                    }
                }

                this._formattedLayerCheckBox.Checked = this.LinkConfig.LayerIsFormatted;
                this._defaultValueNoneRadioBtn.Checked = this.LinkConfig.AcadPropertyDefaultValue == AcadPropertyDefaultValue.None;
                this._defaultValueClassSymbolRadioBtn.Checked = this.LinkConfig.AcadPropertyDefaultValue == AcadPropertyDefaultValue.ClassSymbol;
                this._defaultValueClassSymbolRadioBtn.Enabled = true;
                // For AutoCad classes, None is shown checked and the class-symbol option is
                // disabled. Because the flag is set, the None handler returns early, so the
                // configuration value itself is not changed here.
                if (this.LinkConfig.ClassType == ClassType.AutoCad)
                {
                    this._defaultValueNoneRadioBtn.Checked = true;
                    this._defaultValueClassSymbolRadioBtn.Enabled = false;
                }
                // looking for MultipleRecordBehaviorType
                if (this.LinkConfig.MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.UserPick)
                {
                    this._AskUserRadioBtn.Checked = true;
                }
                else
                {
                    this._SelectFirstRadioBtn.Checked = true;
                }

                // The note on color and layer mapping is shown only for AutoCad class types.
                this._deactivateColorAndColorNoteLbl.Visible = (LinkConfig.ClassType == ClassType.AutoCad);
            }
            finally
            {
                // The finally resets the flag even if ShowError or a cell assignment throws, so
                // later user edits are not ignored.
                this._updatingControls = false;
            }
        }

        /// <summary>
        /// Prepares the sync mode column data source.
        /// </summary>
        /// <returns>Sync mode property values</returns>
        private static List<SyncModeValue> PrepareSyncModeColumnDataSource()
        {
            var values = new List<SyncModeValue>();
            var mappedAcPropVals = Enum.GetValues(typeof(SyncMode));
            foreach (var value in mappedAcPropVals)
            {
                var val = new SyncModeValue((SyncMode)value);
                if (!string.IsNullOrWhiteSpace(val.DisplayName))
                {
                    values.Add(val);
                }
            }

            return values;
        }

        /// <summary>
        /// Prepares the ac property column data source.
        /// </summary>
        /// <returns>Ac property values</returns>
        private List<AcadPropertyValue> PrepareAcPropertyColumnDataSource()
        {
            var values = new List<AcadPropertyValue>();
            var mappedAcPropVals = Enum.GetValues(typeof(AcProperty));
            foreach (var value in mappedAcPropVals)
            {
                if ((AcProperty)value == AcProperty.None)
                {
                    continue;
                }
                // Filter valid AcProperty values
                bool mappingValidity = true;
                if ((AcProperty)value == AcProperty.InsertionPoint)
                {
                    // "InsertionPoint" is only valid for
                    // AcLink classes of kind "Lines"
                    mappingValidity = false;
                    if (LinkConfig.ClassType == ClassType.AcLink && this.Wizard.LinkConfigClassDefinition != null && this.Wizard.LinkConfigClassDefinition.IsKindOf("Lines"))
                    {
                        mappingValidity = true;
                    }
                }
                if (LinkConfig.ClassType == ClassType.AutoCad)
                {
                    switch ((AcProperty)value)
                    {
                        case AcProperty.LayerName:
                        case AcProperty.Color:
                        case AcProperty.Area:
                            mappingValidity = false;
                            break;
                    }
                }
                if (mappingValidity)
                {
                    var val = new AcadPropertyValue((AcProperty)value);
                    values.Add(val);
                }
            }

            return values;
        }

        /// <summary>
        /// An index of -1 means a header cell, which is ignored. Every committed edit of a real
        /// cell rebuilds the list and tells the wizard that completion may have changed.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this._updatingControls)
            {
                return;
            }

            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                this.UpdateLinkConfig();
                this.RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Attaching a handler, even an empty one, stops the grid from showing its default error
        /// dialog, for example when a cell value is not among its combo items.
        /// </summary>
        private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Raised when the user enters the new-row placeholder. It attaches the fresh info object
        /// that UpdateLinkConfig requires in Tag and seeds the sync mode cell from that object's
        /// default. The flag stops this seeding from triggering a rebuild while the row still lacks
        /// a column and a property.
        /// </summary>
        private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (e.Row != null)
            {
                try
                {
                    this._updatingControls = true;

                    var info = new PlantLinkConfig.MappedAcadPropertyInfo();
                    e.Row.Tag = info;
                    e.Row.Cells[this._syncModeColumn.Name].Value = info.SyncMode;
                }
                finally
                {
                    this._updatingControls = false;
                }
            }
        }

        /// <summary>
        /// Called when a row is deleted from a data grid.
        /// </summary>
        /// <remarks>
        /// This method calls the <see cref="UpdateLinkConfig"/> method.
        /// </remarks>
        /// <param name="sender">
        /// The sender parameter.
        /// </param>
        /// <param name="e">
        /// The e parameter.
        /// </param>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The deleted row's info is no longer in any row, so the rebuild drops it; deleting
            // the last complete row makes IsCompleted false.
            this.UpdateLinkConfig();
            this.RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Called when current cell dirty state changed.
        /// </summary>
        /// <remarks>
        /// This method commits the edit for checkbox cells and raises cell value changed event.
        /// </remarks>
        /// <param name="sender">
        /// The sender parameter.
        /// </param>
        /// <param name="e">
        /// The e parameter.
        /// </param>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this._dataGridView.IsCurrentCellDirty &&
                this._dataGridView.CurrentCell != null &&
                this._dataGridView.CurrentCell is DataGridViewCheckBoxCell)
            {
                this._dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Called when formatted layer check box checked changed.
        /// </summary>
        /// <param name="sender">
        /// The sender parameter.
        /// </param>
        /// <param name="e">
        /// The e parameter.
        /// </param>
        private void OnFormattedLayerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this._updatingControls)
            {
                return;
            }

            // Skipped while controls are filled; the configuration is written only when the value
            // actually differs.
            if (this.LinkConfig.LayerIsFormatted != this._formattedLayerCheckBox.Checked)
            {
                this.LinkConfig.LayerIsFormatted = this._formattedLayerCheckBox.Checked;
            }
        }

        /// <summary>
        /// Called when the <c>_defaultValueNoneRadioBtn</c> radio button check changed.
        /// </summary>
        private void OnDefaultValueNoneRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (this._updatingControls)
            {
                return;
            }

            // Both buttons raise CheckedChanged on a switch, but only the one becoming checked
            // passes this test and writes.
            if (this._defaultValueNoneRadioBtn.Checked &&
                this.LinkConfig.AcadPropertyDefaultValue != AcadPropertyDefaultValue.None)
            {
                this.LinkConfig.AcadPropertyDefaultValue = AcadPropertyDefaultValue.None;
            }
        }

        /// <summary>
        /// Called when the <c>_defaultValueClassSymbolRadioBtn</c> radio button check changed.
        /// </summary>
        private void OnDefaultValueClassSymbolRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (this._updatingControls)
            {
                return;
            }

            // Mirrors the None handler: only the button becoming checked writes ClassSymbol, and
            // only if it differs.
            if (this._defaultValueClassSymbolRadioBtn.Checked &&
                this.LinkConfig.AcadPropertyDefaultValue != AcadPropertyDefaultValue.ClassSymbol)
            {
                this.LinkConfig.AcadPropertyDefaultValue = AcadPropertyDefaultValue.ClassSymbol;
            }
        }

        /// <summary>
        /// This runs for both the unchecking and the checking button, and it is not guarded by
        /// _updatingControls, so each switch, including during UpdateControls, rebuilds the whole
        /// mapping list from the grid once the grid has been filled.
        /// </summary>
        private void OnAskUserRadioBtn_CheckedChanged(Object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }

        private void OnSelectFirstRadioBtn_CheckedChanged(Object sender, EventArgs e)
        {
            UpdateLinkConfig();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a 5-column, 10-row layout. The first column is a fixed 20 pixels wide for the
        /// checkbox, row 1 holds the grid and takes all spare height, and row 4 is a fixed 10-pixel
        /// spacer. The two multiple-record buttons sit in the nested _tableLayoutPanel1 rather than
        /// beside the default-value buttons. Radio buttons group by parent container, so the two
        /// pairs switch independently.
        /// </summary>
        private void InitializeComponent()
        {
            this._tableLayoutPanel = new DBufferedTableLayoutPanel();
            this._Multiplerecordslbl = new Label();
            this._dataGridView = new DataGridView();
            this._externalTableProperty = new DataGridViewComboBoxColumn();
            this._acadPropertyColumn = new DataGridViewComboBoxColumn();
            this._syncModeColumn = new DataGridViewComboBoxColumn();
            this._mappedFieldsLbl = new Label();
            this._formattedLayerCheckBox = new CheckBox();
            this._defaultValueLbl = new Label();
            this._defaultValueNoneRadioBtn = new RadioButton();
            this._defaultValueClassSymbolRadioBtn = new RadioButton();
            this._formattedlayerLbl = new Label();
            this._tableLayoutPanel1 = new TableLayoutPanel();
            this._AskUserRadioBtn = new RadioButton();
            this._SelectFirstRadioBtn = new RadioButton();
            this._deactivateColorAndColorNoteLbl = new Label();
            this._tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this._dataGridView)).BeginInit();
            this._tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 5;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._Multiplerecordslbl, 0, 8);
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._mappedFieldsLbl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._formattedLayerCheckBox, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._defaultValueLbl, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._defaultValueNoneRadioBtn, 0, 6);
            this._tableLayoutPanel.Controls.Add(this._defaultValueClassSymbolRadioBtn, 0, 7);
            this._tableLayoutPanel.Controls.Add(this._formattedlayerLbl, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._tableLayoutPanel1, 0, 9);
            this._tableLayoutPanel.Controls.Add(this._deactivateColorAndColorNoteLbl, 0, 3);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Location = new Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new Padding(10);
            this._tableLayoutPanel.RowCount = 10;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.Size = new Size(628, 375);
            this._tableLayoutPanel.TabIndex = 0;
            // 
            // _Multiplerecordslbl
            // 
            this._Multiplerecordslbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._Multiplerecordslbl, 5);
            this._Multiplerecordslbl.Dock = DockStyle.Fill;
            this._Multiplerecordslbl.Location = new Point(13, 324);
            this._Multiplerecordslbl.Margin = new Padding(3);
            this._Multiplerecordslbl.Name = "_Multiplerecordslbl";
            this._Multiplerecordslbl.Size = new Size(602, 13);
            this._Multiplerecordslbl.TabIndex = 16;
            this._Multiplerecordslbl.Text = "Behavior for multiple records :";
            // 
            // _dataGridView
            // 
            this._dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridView.Columns.AddRange(new DataGridViewColumn[] { this._externalTableProperty, this._acadPropertyColumn, this._syncModeColumn });
            this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 5);
            this._dataGridView.Dock = DockStyle.Fill;
            this._dataGridView.EnableHeadersVisualStyles = false;
            this._dataGridView.Location = new Point(13, 26);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this._dataGridView.RowHeadersWidth = 25;
            this._dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this._dataGridView.Size = new Size(602, 184);
            this._dataGridView.TabIndex = 10;
            this._dataGridView.CellValueChanged += this.OnDataGridView_CellValueChanged;
            this._dataGridView.CurrentCellDirtyStateChanged += this.OnDataGridView_CurrentCellDirtyStateChanged;
            this._dataGridView.DataError += this.OnDataGridView_DataError;
            this._dataGridView.DefaultValuesNeeded += this.OnDataGridView_DefaultValuesNeeded;
            this._dataGridView.UserDeletedRow += this.OnDataGridView_UserDeletedRow;
            // 
            // _externalTableProperty
            // 
            this._externalTableProperty.FillWeight = 20F;
            this._externalTableProperty.HeaderText = "External table column";
            this._externalTableProperty.Name = "_externalTableProperty";
            // 
            // _acadPropertyColumn
            // 
            this._acadPropertyColumn.FillWeight = 20F;
            this._acadPropertyColumn.HeaderText = "Object Property";
            this._acadPropertyColumn.Name = "_acadPropertyColumn";
            // 
            // _syncModeColumn
            // 
            this._syncModeColumn.FillWeight = 15F;
            this._syncModeColumn.HeaderText = "Sync mode";
            this._syncModeColumn.Name = "_syncModeColumn";
            // 
            // _mappedFieldsLbl
            // 
            this._mappedFieldsLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._mappedFieldsLbl, 5);
            this._mappedFieldsLbl.Dock = DockStyle.Bottom;
            this._mappedFieldsLbl.Location = new Point(13, 10);
            this._mappedFieldsLbl.Name = "_mappedFieldsLbl";
            this._mappedFieldsLbl.Size = new Size(602, 13);
            this._mappedFieldsLbl.TabIndex = 9;
            this._mappedFieldsLbl.Text = "Mapped fields:";
            // 
            // _formattedLayerCheckBox
            // 
            this._formattedLayerCheckBox.AutoSize = true;
            this._formattedLayerCheckBox.Dock = DockStyle.Fill;
            this._formattedLayerCheckBox.Location = new Point(13, 216);
            this._formattedLayerCheckBox.Name = "_formattedLayerCheckBox";
            this._formattedLayerCheckBox.Size = new Size(14, 14);
            this._formattedLayerCheckBox.TabIndex = 11;
            this._formattedLayerCheckBox.UseVisualStyleBackColor = true;
            this._formattedLayerCheckBox.CheckedChanged += this.OnFormattedLayerCheckBox_CheckedChanged;
            // 
            // _defaultValueLbl
            // 
            this._defaultValueLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._defaultValueLbl, 5);
            this._defaultValueLbl.Dock = DockStyle.Fill;
            this._defaultValueLbl.Location = new Point(13, 265);
            this._defaultValueLbl.Margin = new Padding(3);
            this._defaultValueLbl.Name = "_defaultValueLbl";
            this._defaultValueLbl.Size = new Size(602, 13);
            this._defaultValueLbl.TabIndex = 12;
            this._defaultValueLbl.Text = "In case of unsuccessful mapping:";
            // 
            // _defaultValueNoneRadioBtn
            // 
            this._defaultValueNoneRadioBtn.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._defaultValueNoneRadioBtn, 5);
            this._defaultValueNoneRadioBtn.Dock = DockStyle.Fill;
            this._defaultValueNoneRadioBtn.Location = new Point(13, 281);
            this._defaultValueNoneRadioBtn.Margin = new Padding(3, 0, 3, 3);
            this._defaultValueNoneRadioBtn.Name = "_defaultValueNoneRadioBtn";
            this._defaultValueNoneRadioBtn.Size = new Size(602, 17);
            this._defaultValueNoneRadioBtn.TabIndex = 13;
            this._defaultValueNoneRadioBtn.Text = "do not change the object current properties";
            this._defaultValueNoneRadioBtn.UseVisualStyleBackColor = true;
            this._defaultValueNoneRadioBtn.CheckedChanged += this.OnDefaultValueNoneRadioBtn_CheckedChanged;
            // 
            // _defaultValueClassSymbolRadioBtn
            // 
            this._defaultValueClassSymbolRadioBtn.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._defaultValueClassSymbolRadioBtn, 5);
            this._defaultValueClassSymbolRadioBtn.Dock = DockStyle.Fill;
            this._defaultValueClassSymbolRadioBtn.Location = new Point(13, 301);
            this._defaultValueClassSymbolRadioBtn.Margin = new Padding(3, 0, 3, 3);
            this._defaultValueClassSymbolRadioBtn.Name = "_defaultValueClassSymbolRadioBtn";
            this._defaultValueClassSymbolRadioBtn.Size = new Size(602, 17);
            this._defaultValueClassSymbolRadioBtn.TabIndex = 14;
            this._defaultValueClassSymbolRadioBtn.Text = "use the value from the class symbol as defined in the project configuration";
            this._defaultValueClassSymbolRadioBtn.UseVisualStyleBackColor = true;
            this._defaultValueClassSymbolRadioBtn.CheckedChanged += this.OnDefaultValueClassSymbolRadioBtn_CheckedChanged;
            // 
            // _formattedlayerLbl
            // 
            this._formattedlayerLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._formattedlayerLbl, 4);
            this._formattedlayerLbl.Dock = DockStyle.Fill;
            this._formattedlayerLbl.Location = new Point(33, 213);
            this._formattedlayerLbl.Name = "_formattedlayerLbl";
            this._formattedlayerLbl.Size = new Size(582, 20);
            this._formattedlayerLbl.TabIndex = 15;
            this._formattedlayerLbl.Text = "The layer values in external database may contain formatted values (e.g [PipeLineGroup.Size])";
            this._formattedlayerLbl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _tableLayoutPanel1
            // 
            this._tableLayoutPanel1.ColumnCount = 2;
            this._tableLayoutPanel.SetColumnSpan(this._tableLayoutPanel1, 5);
            this._tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 31.02307F));
            this._tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 68.97694F));
            this._tableLayoutPanel1.Controls.Add(this._AskUserRadioBtn, 0, 0);
            this._tableLayoutPanel1.Controls.Add(this._SelectFirstRadioBtn, 1, 0);
            this._tableLayoutPanel1.Dock = DockStyle.Fill;
            this._tableLayoutPanel1.Location = new Point(10, 340);
            this._tableLayoutPanel1.Margin = new Padding(0);
            this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
            this._tableLayoutPanel1.RowCount = 1;
            this._tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            this._tableLayoutPanel1.Size = new Size(608, 25);
            this._tableLayoutPanel1.TabIndex = 19;
            // 
            // _AskUserRadioBtn
            // 
            this._AskUserRadioBtn.AutoSize = true;
            this._AskUserRadioBtn.Dock = DockStyle.Fill;
            this._AskUserRadioBtn.Location = new Point(3, 0);
            this._AskUserRadioBtn.Margin = new Padding(3, 0, 3, 3);
            this._AskUserRadioBtn.Name = "_AskUserRadioBtn";
            this._AskUserRadioBtn.Size = new Size(182, 22);
            this._AskUserRadioBtn.TabIndex = 17;
            this._AskUserRadioBtn.Text = "Ask User";
            this._AskUserRadioBtn.UseVisualStyleBackColor = true;
            this._AskUserRadioBtn.CheckedChanged += this.OnAskUserRadioBtn_CheckedChanged;
            // 
            // _SelectFirstRadioBtn
            // 
            this._SelectFirstRadioBtn.AutoSize = true;
            this._SelectFirstRadioBtn.Dock = DockStyle.Fill;
            this._SelectFirstRadioBtn.Location = new Point(191, 0);
            this._SelectFirstRadioBtn.Margin = new Padding(3, 0, 3, 3);
            this._SelectFirstRadioBtn.Name = "_SelectFirstRadioBtn";
            this._SelectFirstRadioBtn.Size = new Size(414, 22);
            this._SelectFirstRadioBtn.TabIndex = 18;
            this._SelectFirstRadioBtn.Text = "Select first matching records";
            this._SelectFirstRadioBtn.UseVisualStyleBackColor = true;
            this._SelectFirstRadioBtn.CheckedChanged += this.OnSelectFirstRadioBtn_CheckedChanged;
            // 
            // _deactivateColorAndColorNoteLbl
            // 
            this._deactivateColorAndColorNoteLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._deactivateColorAndColorNoteLbl, 5);
            this._deactivateColorAndColorNoteLbl.Dock = DockStyle.Fill;
            this._deactivateColorAndColorNoteLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._deactivateColorAndColorNoteLbl.Location = new Point(13, 236);
            this._deactivateColorAndColorNoteLbl.Margin = new Padding(3);
            this._deactivateColorAndColorNoteLbl.Name = "_deactivateColorAndColorNoteLbl";
            this._deactivateColorAndColorNoteLbl.Size = new Size(602, 13);
            this._deactivateColorAndColorNoteLbl.TabIndex = 20;
            this._deactivateColorAndColorNoteLbl.Text = "Mapping Color or Layer will deactivate \"Color and Layer Settings\" in Project Setup.";
            // 
            // MappedAcadPropsWizardPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "MappedAcadPropsWizardPage";
            this.Size = new Size(628, 375);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this._dataGridView)).EndInit();
            this._tableLayoutPanel1.ResumeLayout(false);
            this._tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// LogHelper is called on every access rather than the result being held in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private Label _mappedFieldsLbl;
        private DataGridView _dataGridView;
        /// <summary>
        /// The combo items are the external table's column names. Its Name is the key used to index
        /// row cells.
        /// </summary>
        private DataGridViewComboBoxColumn _externalTableProperty;
        /// <summary>
        /// The combo items are the filtered property list, with AcProperty values shown by display
        /// name.
        /// </summary>
        private DataGridViewComboBoxColumn _acadPropertyColumn;
        /// <summary>
        /// The combo items are the SyncMode values that have a non-blank display name.
        /// </summary>
        private DataGridViewComboBoxColumn _syncModeColumn;
        private CheckBox _formattedLayerCheckBox;
        private Label _defaultValueLbl;
        private RadioButton _defaultValueNoneRadioBtn;
        private RadioButton _defaultValueClassSymbolRadioBtn;
        private Label _formattedlayerLbl;
        private Label _Multiplerecordslbl;
        /// <summary>
        /// Holds only the Ask User and Select First buttons, which makes them their own radio
        /// group.
        /// </summary>
        private TableLayoutPanel _tableLayoutPanel1;
        /// <summary>
        /// Checked maps to UserPick in UpdateLinkConfig; unchecked maps to SelectFirst.
        /// </summary>
        private RadioButton _AskUserRadioBtn;
        private RadioButton _SelectFirstRadioBtn;
        private Label _deactivateColorAndColorNoteLbl;
    }
}
