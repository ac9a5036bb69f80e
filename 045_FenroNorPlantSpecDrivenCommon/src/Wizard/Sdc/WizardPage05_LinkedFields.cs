/*
 * Lets the user turn catalog data assignment on or off, choose which class property holds the spec
 * name, and map class properties to columns of an external table. Entering the page runs
 * UpdateControls, which rebuilds the combo box and grid from the wizard's class definition and
 * external data source, drops saved links whose column or property no longer exists, and seeds a
 * default row when no links are saved. Grid edits are copied back into
 * SpecDrivenConfig.LinkedFieldsSettings by UpdateLinkConfig, except while _updatingControls is set
 * during a rebuild. Leaving the page stores the checkbox state and, when it is checked, validates
 * the spec column and looks for duplicate links. The static _assigncatalogcheck mirrors the
 * checkbox and decides IsCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc;

/// <summary>
/// Hidden from the designer toolbox; the page is built by its wizard, which passes itself to the
/// constructor.
/// </summary>
[ToolboxItem(false)]
internal class WizardPage05_LinkedFields : LinkConfigWizardPage
{
    #region Logging

    // ReSharper disable once InconsistentNaming
    private static ILog Log => LogHelper.Log();

    #endregion

    #region Members

    /// <summary>
    /// True while UpdateControls fills the grid, so OnDataGridView_CellValueChanged does not
    /// rebuild the config from a half-filled grid; reset in UpdateControls' finally block.
    /// </summary>
    private bool _updatingControls;
    /// <summary>
    /// Static, so every instance of the page shares one value; it is written on leave and in the
    /// checkbox handler and read by IsCompleted.
    /// </summary>
    public static bool _assigncatalogcheck;
    /// <summary>
    /// Maps each localized display name shown in the combo box back to the property's internal
    /// name; it stays null until UpdateControls gets past the class definition and data source
    /// checks.
    /// </summary>
    private Dictionary<string, string> _displayNameToNameDict;

    #endregion

    public WizardPage05_LinkedFields(LinkConfigWizard wizard)
        : base(wizard)
    {
        // The language event is static, so the page stays subscribed and is re-localized whenever
        // the language changes.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=OnCurrentLanguageChanged;
        InitializeComponent();
        SkinColorHelper.ApplySkinColors(this);
        Localize();
        // Double buffering cuts flicker while the layout, grid and combo box repaint.
        ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
        ControlUtils.SetControlDoubleBuffer(_dataGridView);
        ControlUtils.SetControlDoubleBuffer(_specColumnCmbBox);
    }

    // ReSharper disable once UnusedMember.Global
    public override bool IsCompleted
    {
        get
        {
            // Reads as !_assigncatalogcheck || (list not null && Count > 0): with catalog data off
            // the page is always complete; with it on, at least one linked column must exist.
            return !_assigncatalogcheck || SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns != null &&
                SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count > 0;
        }
    }

    // ReSharper disable once UnusedMember.Global
    public override string PageName => PlantToolResources.Resources.PlantToolsResources.LinkedFieldsPage_Title;

    // ReSharper disable once UnusedMember.Global
    public override string PageDescription => PlantToolResources.Resources.PlantToolsResources.LinkedFieldsPage_Description;

    // ReSharper disable once UnusedMember.Global
    public override string PageTitle => Wizard.WizardName + " (" + PlantToolResources.Resources.PlantToolsResources.SpecDriven + ")";

    public override void OnEnterWizardPage()
    {
        // The controls are rebuilt on every entry, so changes made on earlier pages (class or
        // external table) are picked up.
        UpdateControls();
    }

    public override bool OnLeaveWizardPage()
    {
        try
        {
            // Both branches store the checkbox state in the static flag and in the config, so they
            // always agree after leaving.
            if (_catalogDataCheckBox.Checked)
            {
                _assigncatalogcheck = true;
                SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled =_assigncatalogcheck;
            }
            else
            {
                _assigncatalogcheck = false;
                SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _assigncatalogcheck;
            }
            if (_assigncatalogcheck)
            {
                // Validation runs only when catalog data is enabled; with it off, incomplete or
                // duplicate links are let through.
                ValidateLinkFields();
            }
        }
        catch (ValidationException ex)
        {
            // Only ValidationException is caught and shown; returning false reports the failure to
            // the wizard, and other exceptions propagate.
            ShowError(ex.Message);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Localize all fields.
    /// </summary>
    private void Localize()
    {
        _linkedFieldsLbl.Text = PlantToolResources.Resources.PlantToolsResources.LinkedFieldsPage_LinkedFields;
        _classPropertyColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.ClassProperty;
        _externalTablePropertyColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.ExternalTableColumn;
        _visibleFlagColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.NewPropertyForm_VisibleAttribute;
        _catalogDataEnabled.Text = PlantToolResources.Resources.PlantToolsResources.AssignCatalogDataEnabledWizard;
        _lblRohrklasse.Text = PlantToolResources.Resources.PlantToolsResources.Class_Property_spec_name_Wizard;


    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
        Localize();
    }

    private void ValidateLinkFields()
    {
        // The combo box is a DropDownList, so its text is either empty or one of the display
        // names; both the empty case and a name missing from the map fail.
        if (_specColumnCmbBox.Text == null || string.IsNullOrWhiteSpace(_specColumnCmbBox.Text) ||
            !_displayNameToNameDict.ContainsKey(_specColumnCmbBox.Text))
        {
            throw new ValidationException(
                string.Format(
                    PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed,
                    PlantToolResources.Resources.PlantToolsResources.WizardErrorMsg));
        }

        // The internal property name is stored, not the localized display name.
        SpecDrivenConfig.LinkedFieldsSettings.SpecColumn = _displayNameToNameDict[_specColumnCmbBox.Text];

        // check for existing duplicates of all given a property, since it should not be presented in another column
        for (int i = 0; i < SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count; i++)
        {
            // Each pair is compared once (j starts at i + 1); for a pair, the external column is
            // checked before the class column, so only the first clash found is reported.
            var iCol = SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns[i];
            for (int j = i + 1; j < SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count; j++)
            {
                var jCol = SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns[j];
                // ToUpper makes the comparison case-insensitive: "Size" and "SIZE" count as
                // duplicates.
                if (iCol.ExternalColumn.ToUpper().Equals(jCol.ExternalColumn.ToUpper()))
                {
                    throw new ValidationException(
                        string.Format(
                            PlantToolResources.Resources.PlantToolsResources.DuplicateExtColumn,
                            iCol.ExternalColumn));
                }

                if (iCol.ClassColumn.ToUpper().Equals(jCol.ClassColumn.ToUpper()))
                {
                    throw new ValidationException(
                        string.Format(
                            PlantToolResources.Resources.PlantToolsResources.DuplicateClassColumn,
                            iCol.ClassColumn));
                }
            }
        }
    }

    /// <summary>
    /// Update the controls.
    /// </summary>
    private void UpdateControls()
    {
        try
        {
            Localize();
            // Controls are set from the saved config; setting Checked can raise CheckedChanged,
            // which writes the same value back since _updatingControls is still false here.
            if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled==false)
            {
                _dataGridView.Enabled = false;
                _specColumnCmbBox.Enabled = false;
                _catalogDataCheckBox.Enabled = true;
                _catalogDataCheckBox.Checked = false;
                SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = false;
            }
            else
            {
                _dataGridView.Enabled = true;
                _specColumnCmbBox.Enabled = true;
                _catalogDataCheckBox.Enabled = true;
                _catalogDataCheckBox.Checked = true;
                SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = true;
            }
            // The grid is rebuilt from scratch on every entry.
            _dataGridView.Rows.Clear();
            // Backing table for the class property combo column: Name is the stored value,
            // DisplayName the shown text.
            DataTable classPropTable = new DataTable();
            DataColumn nameColumn = new DataColumn("Name");
            DataColumn displayNameColumn = new DataColumn("DisplayName");
            classPropTable.Columns.Add(nameColumn);
            classPropTable.Columns.Add(displayNameColumn);

            IClassDefinition classDefinition = Wizard.LinkConfigClassDefinition;
            // Without a class definition the grid is disabled and the method returns; the finally
            // block still runs.
            if (classDefinition == null)
            {
                _dataGridView.Enabled = false;
                return;
            }

            if (Wizard.ExternalDataSource == null) return;

            _specColumnCmbBox.Items.Clear();
            string defaultSelection = null;

            // A new map on each rebuild, so names from a previous class definition do not remain.
            _displayNameToNameDict = new Dictionary<string, string>();

            // Properties are sorted by localized display name before being listed.
            foreach (IClassPropertyDefinition propDef in
                classDefinition.Properties.OrderBy(o => o.LocalizedDisplayName).ToList())
            {
                DataRow newRow = classPropTable.NewRow();
                newRow[0] = propDef.Name;
                newRow[1] = propDef.LocalizedDisplayName;
                classPropTable.Rows.Add(newRow);

                // Two properties with the same display name could not be told apart in the map or
                // the combo box, so UpdateControls throws a PSDException instead.
                if (_displayNameToNameDict.ContainsKey(propDef.LocalizedDisplayName))
                {
                    var otherName = _displayNameToNameDict[propDef.LocalizedDisplayName];
                    throw new PSDException(string.Format(
                        "Properties '{0}' and '{1}' have the same display name '{2}'.",
                        otherName, propDef.Name,
                        propDef.LocalizedDisplayName), false);
                }

                _displayNameToNameDict.Add(propDef.LocalizedDisplayName, propDef.Name);

                _specColumnCmbBox.Items.Add(propDef.LocalizedDisplayName);
                // A property named "Spec", in any letter case, becomes the default selection used
                // further down.
                if (propDef.Name.Equals("Spec", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultSelection = propDef.LocalizedDisplayName;
                }
            }

            // Restores the saved spec column by reverse lookup: the first display name whose
            // internal name equals the saved one is selected.
            if (_displayNameToNameDict.ContainsValue(SpecDrivenConfig.LinkedFieldsSettings.SpecColumn))
            {
                foreach (string key in _displayNameToNameDict.Keys)
                {
                    if (_displayNameToNameDict[key] == SpecDrivenConfig.LinkedFieldsSettings.SpecColumn)
                    {
                        // Setting Text selects the matching item and raises SelectedIndexChanged,
                        // which writes the same internal name back to the config.
                        _specColumnCmbBox.Text = key;
                        break;
                    }
                }
            }

            _classPropertyColumn.DataSource = classPropTable;
            _classPropertyColumn.ValueMember = "Name";
            _classPropertyColumn.DisplayMember = "DisplayName";

            // The external column names are both the grid combo's choices and the list that saved
            // links are checked against.
            List<string> extTableColumns =
                Wizard.ExternalDataSource.GetTableColumnNames(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
            extTableColumns.Sort();

            _externalTablePropertyColumn.DataSource = extTableColumns;

            // From here on grid cell changes must not trigger UpdateLinkConfig.
            _updatingControls = true;

            if (SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns != null
                && SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count > 0)
            {
                List<SpecDrivenConfig.LinkedColumnInfo> removeList = new List<SpecDrivenConfig.LinkedColumnInfo>();

                for (int i = 0; i < SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count; i++)
                {
                    SpecDrivenConfig.LinkedColumnInfo linkedFieldsEntry =
                        SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns[i];

                    // check that provided keys are still valid
                    if (!extTableColumns.Contains(linkedFieldsEntry.ExternalColumn))
                    {
                        // One error message is shown per stale entry before it is queued for
                        // removal.
                        ShowError(string.Format(
                            PlantToolResources.Resources.PlantToolsResources.MissingExternalColumnToBeRemoved,
                            linkedFieldsEntry.ExternalColumn,
                            SpecDrivenConfig.ExternalTableSettings.ExternalTableName));
                        removeList.Add(linkedFieldsEntry);
                        continue;
                    }

                    // check the same for the class property
                    if (!classDefinition.HasProperty(linkedFieldsEntry.ClassColumn, false))
                    {
                        ShowError(string.Format(
                            PlantToolResources.Resources.PlantToolsResources.MissingClassPropertyToBeRemoved,
                            linkedFieldsEntry.ClassColumn, classDefinition.LocalizedDisplayName));
                        removeList.Add(linkedFieldsEntry);
                        continue;
                    }

                    // Each still-valid link becomes one grid row: class property, external column
                    // and visible flag.
                    DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                    row.Cells[_classPropertyColumn.Name].Value = linkedFieldsEntry.ClassColumn;
                    row.Cells[_externalTablePropertyColumn.Name].Value = linkedFieldsEntry.ExternalColumn;
                    row.Cells[_visibleFlagColumn.Name].Value = linkedFieldsEntry.Visible;
                }

                // remove outdated entries if any
                foreach (SpecDrivenConfig.LinkedColumnInfo linkedFieldsEntry in removeList)
                {
                    SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Remove(linkedFieldsEntry);
                }
            }
            else if (SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Count == 0)
            {
                DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                row.Cells[_classPropertyColumn.Name].Value = _classPropertyColumn.Name = "Size";
                row.Cells[_externalTablePropertyColumn.Name].Value = _externalTablePropertyColumn.Name = "NominalDiameter";
                row.Cells[_visibleFlagColumn.Name].Value = _visibleFlagColumn.Visible;

                // The seeded row is copied into the config here, because CellValueChanged is
                // suppressed during the rebuild.
                foreach (DataGridViewRow rows in _dataGridView.Rows)
                {
                    if (rows.Cells[0].Value != null && rows.Cells[1].Value != null)
                    {
                        SpecDrivenConfig.LinkedColumnInfo newColumn = new SpecDrivenConfig.LinkedColumnInfo();
                        newColumn.ClassColumn = (string)rows.Cells[_classPropertyColumn.Name].Value;
                        newColumn.ExternalColumn = (string)rows.Cells[_externalTablePropertyColumn.Name].Value;
                        if(rows.Cells[_visibleFlagColumn.Name].Value != null)
                        {
                            newColumn.Visible = (bool)rows.Cells[_visibleFlagColumn.Name].Value;
                        }
                        SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Add(newColumn);
                    }
                }                
            }

            // With no saved spec column the "Spec" property is selected; if none exists,
            // defaultSelection is null and nothing is selected.
            if (SpecDrivenConfig.LinkedFieldsSettings.SpecColumn == null)
            {
                _specColumnCmbBox.SelectedItem = defaultSelection;
            }
        }
        finally
        {
            // Runs after the early returns and after a PSDException too, so the flag never stays
            // set.
            _updatingControls = false;
        }
    }

    /// <summary>
    /// Update link configuration.
    /// </summary>
    private void UpdateLinkConfig()
    {
        // clear all rows.
        SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Clear();

        // add rows from grid.
        foreach (DataGridViewRow row in _dataGridView.Rows)
        {
            // Cells 0 and 1 are the external table column and the class property (grid column
            // order); rows missing either, such as the empty new-row, are skipped.
            if (row.Cells[0].Value != null && row.Cells[1].Value != null)
            {
                SpecDrivenConfig.LinkedColumnInfo newColumn = new SpecDrivenConfig.LinkedColumnInfo();
                newColumn.ClassColumn = (string)row.Cells[_classPropertyColumn.Name].Value;
                newColumn.ExternalColumn = (string)row.Cells[_externalTablePropertyColumn.Name].Value;
                // A row with no visible value keeps LinkedColumnInfo's default for Visible.
                if (row.Cells[_visibleFlagColumn.Name].Value != null)
                {
                    newColumn.Visible = (bool) row.Cells[_visibleFlagColumn.Name].Value;
                }
                // The list is cleared and refilled, so its order always follows the grid's row
                // order.
                SpecDrivenConfig.LinkedFieldsSettings.ClassSpecColumns.Add(newColumn);
            }
        }
    }

    #region Event Handling

    private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
        // Skips changes made by UpdateControls itself.
        if (_updatingControls) return;

        // Index -1 marks a header cell, not a data cell.
        if (e.RowIndex != -1 && e.ColumnIndex != -1)
        {
            UpdateLinkConfig();

            // IsCompleted depends on the link count, so the wizard is told it may have changed.
            RaiseCompletedStatusChangedEvent();
        }
    }

    private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
        // A deleted row is not in the grid any more, so rebuilding from the grid drops its link.
        UpdateLinkConfig();

        RaiseCompletedStatusChangedEvent();
    }

    private void OnCatalogDataCheckBox_CheckedChanged(object sender, EventArgs e)
    {
        // During a rebuild the config keeps its saved value instead of the checkbox's.
        if (!_updatingControls)
        {
            SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _catalogDataCheckBox.Checked;
        }

        // Enabled states follow the config value, which during a rebuild may differ from the
        // checkbox.
        if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
        {
            _specColumnCmbBox.Enabled = false;
            _dataGridView.Enabled = false;
            _assigncatalogcheck = false;
        }

        if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
        {
            _specColumnCmbBox.Enabled = true;
            _dataGridView.Enabled = true;
            _assigncatalogcheck = true;
        }
    }

    private void OnSpecColumnCmbBox_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Maps the chosen display name back to the internal property name; this also runs when
        // UpdateControls sets Text or SelectedItem.
        SpecDrivenConfig.LinkedFieldsSettings.SpecColumn =
            _displayNameToNameDict[_specColumnCmbBox.Text];
    }

    private void OnCatalogDataCheckBox_Leave(object sender, EventArgs e)
    {
        // Stores the checkbox state again when focus leaves it and updates the grid and combo box
        // to match; the checkbox itself always stays enabled.
        SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled = _catalogDataCheckBox.Checked;
        if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
        {
            _dataGridView.Enabled = false;
            _specColumnCmbBox.Enabled = false;
            _catalogDataCheckBox.Enabled = true;
            return;
        }

        _dataGridView.Enabled = true;
        _specColumnCmbBox.Enabled = true;
        _catalogDataCheckBox.Enabled = true;
    }
    #endregion

    #region Windows UI Designer Code

    /// <summary>
    /// Container for designer-created components, disposed in Dispose.
    /// </summary>
    private IContainer components;
    private DataGridView _dataGridView;
    private Label _linkedFieldsLbl;
    private DBufferedTableLayoutPanel _tableLayoutPanel;
    private Label _lblRohrklasse;
    private ComboBox _specColumnCmbBox;
    private Label _catalogDataEnabled;
    private CheckBox _catalogDataCheckBox;
    /// <summary>
    /// Added to the grid before _classPropertyColumn, so it is cell index 0 and the class property
    /// is index 1.
    /// </summary>
    private DataGridViewComboBoxColumn _externalTablePropertyColumn;
    private DataGridViewComboBoxColumn _classPropertyColumn;
    private DataGridViewCheckBoxColumn _visibleFlagColumn;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Managed components are disposed only on an explicit Dispose, not from a finalizer.
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Initialize the components.
    /// </summary>
    private void InitializeComponent()
    {
        this._dataGridView = new System.Windows.Forms.DataGridView();
        this._linkedFieldsLbl = new System.Windows.Forms.Label();
        this._tableLayoutPanel = new PlantToolsCommon.DBufferedTableLayoutPanel();
        this._specColumnCmbBox = new System.Windows.Forms.ComboBox();
        this._lblRohrklasse = new System.Windows.Forms.Label();
        this._catalogDataEnabled = new Label();
        this._catalogDataCheckBox = new CheckBox();
        this._externalTablePropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this._classPropertyColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this._visibleFlagColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
        this._tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // _dataGridView
        // 
        this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
        this._dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
        this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._externalTablePropertyColumn,
            this._classPropertyColumn,
            this._visibleFlagColumn});
        this._tableLayoutPanel.SetColumnSpan(this._dataGridView, 3);
        this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
        this._dataGridView.EnableHeadersVisualStyles = false;
        this._dataGridView.Location = new System.Drawing.Point(13, 79);
        this._dataGridView.Name = "_dataGridView";
        this._dataGridView.RowHeadersWidth = 25;
        this._dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.EnableResizing;
        this._dataGridView.Size = new System.Drawing.Size(354, 218);
        this._dataGridView.TabIndex = 4;
        this._dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
        this._dataGridView.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
        // 
        // _linkedFieldsLbl
        // 
        this._linkedFieldsLbl.AutoSize = true;
        this._tableLayoutPanel.SetColumnSpan(this._linkedFieldsLbl, 3);
        this._linkedFieldsLbl.Dock = System.Windows.Forms.DockStyle.Top;
        this._linkedFieldsLbl.Location = new System.Drawing.Point(13, 60);
        this._linkedFieldsLbl.Margin = new System.Windows.Forms.Padding(3);
        this._linkedFieldsLbl.Name = "_linkedFieldsLbl";
        this._linkedFieldsLbl.Size = new System.Drawing.Size(354, 13);
        this._linkedFieldsLbl.TabIndex = 5;
        this._linkedFieldsLbl.Text = "Linked fields:";
        this._linkedFieldsLbl.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
        // 
        // _tableLayoutPanel
        // 
        this._tableLayoutPanel.ColumnCount = 3;
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.Controls.Add(this._specColumnCmbBox, 1, 1);
        this._tableLayoutPanel.Controls.Add(this._lblRohrklasse, 0, 1);
        this._tableLayoutPanel.Controls.Add(this._linkedFieldsLbl, 0, 2);
        this._tableLayoutPanel.Controls.Add(this._dataGridView, 0, 3);
        // 
        // _catalogDataEnabled
        // 
        this._tableLayoutPanel.Controls.Add(this._catalogDataEnabled, 0, 0);
        // 
        // _catalogDataCheckBox
        // 
        this._tableLayoutPanel.Controls.Add(this._catalogDataCheckBox, 1, 0);
        this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
        this._tableLayoutPanel.Name = "_tableLayoutPanel";
        this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
        this._tableLayoutPanel.RowCount = 4;
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this._tableLayoutPanel.Size = new System.Drawing.Size(380, 310);
        this._tableLayoutPanel.TabIndex = 8;
        // 
        // _specColumnCmbBox
        // 
        this._specColumnCmbBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this._specColumnCmbBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this._specColumnCmbBox.FormattingEnabled = true;
        this._specColumnCmbBox.Location = new System.Drawing.Point(162, 33);
        this._specColumnCmbBox.MaximumSize = new System.Drawing.Size(150, 0);
        this._specColumnCmbBox.Name = "_specColumnCmbBox";
        this._specColumnCmbBox.Size = new System.Drawing.Size(150, 21);
        this._specColumnCmbBox.Sorted = true;
        this._specColumnCmbBox.TabIndex = 0;
        this._specColumnCmbBox.SelectedIndexChanged += new System.EventHandler(this.OnSpecColumnCmbBox_SelectedIndexChanged);
        // 
        // _lblRohrklasse
        // 
        this._lblRohrklasse.AutoSize = true;
        this._lblRohrklasse.Dock = System.Windows.Forms.DockStyle.Fill;
        this._lblRohrklasse.Location = new System.Drawing.Point(13, 30);
        this._lblRohrklasse.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
        this._lblRohrklasse.Name = "_lblRohrklasse";
        this._lblRohrklasse.Size = new System.Drawing.Size(143, 24);
        this._lblRohrklasse.TabIndex = 1;
        this._lblRohrklasse.Text = "Class property for spec name";
        this._lblRohrklasse.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
        // 
        // _catalogDataEnabled
        //
        this._catalogDataEnabled.AutoSize = true;
        this._catalogDataEnabled.Dock = System.Windows.Forms.DockStyle.Fill;
        this._catalogDataEnabled.Location = new System.Drawing.Point(13, 10);
        this._catalogDataEnabled.Name = "_catalogDataEnabled";
        this._catalogDataEnabled.Size = new System.Drawing.Size(143, 20);
        this._catalogDataEnabled.TabIndex = 6;
        this._catalogDataEnabled.Text = "Assign Catalog Data";
        this._catalogDataEnabled.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
        //
        // _catalogDataCheckBox
        //
        this._catalogDataCheckBox.AutoSize = true;
        this._catalogDataCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
        this._catalogDataCheckBox.Location = new System.Drawing.Point(162, 13);
        this._catalogDataCheckBox.Name = "_catalogDataCheckBox";
        this._catalogDataCheckBox.Size = new System.Drawing.Size(150, 14);
        this._catalogDataCheckBox.TabIndex = 7;
        this._catalogDataCheckBox.UseVisualStyleBackColor = true;
        this._catalogDataCheckBox.CheckedChanged += new EventHandler(this.OnCatalogDataCheckBox_CheckedChanged);
        this._catalogDataCheckBox.Leave += new EventHandler(this.OnCatalogDataCheckBox_Leave);
        // 
        // _externalTablePropertyColumn
        // 
        this._externalTablePropertyColumn.HeaderText = "External table column";
        this._externalTablePropertyColumn.Name = "_externalTablePropertyColumn";
        // 
        // _classPropertyColumn
        // 
        this._classPropertyColumn.HeaderText = "Class property";
        this._classPropertyColumn.Name = "_classPropertyColumn";
        // 
        // _visibleFlagColumn
        // 
        this._visibleFlagColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this._visibleFlagColumn.FillWeight = 5F;
        this._visibleFlagColumn.HeaderText = "Visible";
        this._visibleFlagColumn.Name = "_visibleFlagColumn";
        this._visibleFlagColumn.Width = 42;
        // 
        // WizardPage05_LinkedFields
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this._tableLayoutPanel);
        this.Name = "WizardPage05_LinkedFields";
        this.Size = new System.Drawing.Size(380, 310);
        ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
        this._tableLayoutPanel.ResumeLayout(false);
        this._tableLayoutPanel.PerformLayout();
        this.ResumeLayout(false);

    }

    #endregion
}
