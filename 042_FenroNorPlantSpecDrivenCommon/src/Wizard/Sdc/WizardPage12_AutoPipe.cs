/*
 * Edits the catalog-assignment settings of the spec-driven link configuration. It offers a grid
 * that maps each port to class properties for size, end type and any extra columns of the external
 * Port table, and two combo boxes that pick the part-family class property and spec property. On
 * entry, UpdateControls rebuilds the grid and the combo lists from the wizard's link class
 * definition, its external data source and the stored settings. The _updatingControls flag is set
 * during that rebuild so the change handlers do not write back. After that, each cell edit or
 * combo selection writes straight into AssignCatalogSettings and raises the completed-status
 * event, which rereads IsCompleted.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using log4net;
    using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.ElriTor;

    internal class WizardPage12_AutoPipe : LinkConfigWizardPage {

        /// <summary>
        /// Column names shared by every two-column DataTable built here: Name is the stored value
        /// member and DisplayName the text shown, for the grid combo columns and both combo boxes.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";

        /// <summary>
        /// Set while controls are filled from the configuration; the change handlers check it so
        /// that populating the page does not rewrite AssignCatalogSettings or raise the
        /// completed-status event.
        /// </summary>
        private bool _updatingControls;

        /// <summary>
        /// Maps a class property's localized display name to its name, rebuilt in UpdatePartFamily
        /// so two properties sharing one display name are caught before they become
        /// indistinguishable in the combo.
        /// </summary>
        private Dictionary<string, string> _displayNameToNameDict;

        /// <summary>
        /// Sorted views that back the class and spec combo boxes; the sort by display name supplies
        /// the list order, because a data-bound ComboBox cannot sort itself.
        /// </summary>
        private DataView _classPropertyCombobox_DataView;
        private DataView _specPropertyCombobox_DataView;

        private System.ComponentModel.IContainer components;
        private DBufferedTableLayoutPanel _tableLayoutPanel1;
        private System.Windows.Forms.ErrorProvider _errorProvider;
        private System.Windows.Forms.DataGridView _portsDgv;
        private System.Windows.Forms.DataGridViewTextBoxColumn _portColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _sizeColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn _endTypeColumn;
        private System.Windows.Forms.Label _classPropLbl;
        private System.Windows.Forms.ComboBox _classpropertycombo;
        private System.Windows.Forms.Label _specPropLbl;
        private System.Windows.Forms.ComboBox _specpropertycombo;
        private DevExpress.XtraEditors.SimpleButton _deleteClassPropBtn;
        private DevExpress.XtraEditors.SimpleButton _deleteSpecPropBtn;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel2;
        private System.Windows.Forms.GroupBox _portsInfoGb;
        private System.Windows.Forms.GroupBox _partfamilycheckGb;

        #region --- ILog ---
        static private ILog Log
        {
            get 
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }
        #endregion --- ILog ---

        public WizardPage12_AutoPipe(LinkConfigWizard wizard)
            : base(wizard) {

            // Removing the handler before adding it keeps one subscription per page on this static
            // event, and the Disposed handler removes it so the static event no longer refers to a
            // disposed page.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;
            Disposed += (s, e) => FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            this.Localize();
            this.SetVisualStyle();
        }

        public override bool IsCompleted {
            get {
                // The part-family pair is only required when catalog data is enabled; then both
                // the spec and class property must be non-empty, and an empty string (as written
                // by UpdatePartFamilyLinkConfig when nothing is selected) keeps the page
                // incomplete.
                if (this.SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled) {
                    if (!string.IsNullOrEmpty(this.SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty) && !string.IsNullOrEmpty(this.SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty))
                        return true;
                    return false;
                }
                return true;
            }
        }

        public override string PageName {
            get {
                return PlantToolsResources.AutoPipePage_Name;
            }
        }

        public override string PageDescription {
            get {
                return PlantToolsResources.AutoPipe_Description;
            }
        }

        public override string PageTitle {
            get {
                // Combines the wizard name with the localized spec-driven label in parentheses.
                return (this.Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")");
            }
        }

        #region --- Wizard page overrides ---

        public override void OnEnterWizardPage() {
            // Controls are refreshed first so the completed-status event, raised last, reflects
            // the settings as now shown.
            this.UpdateControls();
            this.Localize();
            this.RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage() {
            // Leaving is never blocked; every edit has already been written to the configuration
            // by the change handlers.
            return true;
        }

        #endregion --- Wizard page overrides ---

        private void Localize() {
            this._portColumn.HeaderText = PlantToolsResources.portColumn_AutoPipeWizard;
            this._sizeColumn.HeaderText = PlantToolsResources.sizeColumn_AutoPipeWizard;
            this._endTypeColumn.HeaderText = PlantToolsResources.endTypeColumn_AutoPipeWizard;
            this._portsInfoGb.Text = PlantToolsResources.portsInfoLbl_AutoPipeWizard;

            this._classPropLbl.Text = PlantToolsResources.SizeMappedFields_lbl;
            this._specPropLbl.Text = PlantToolsResources.SpecMappedFileds_Lbl;
            this._partfamilycheckGb.Text = PlantToolsResources.PartFamilyCheck_Lbl_AutoPipePage;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e) {
            this.Localize();
        }
        private void SetVisualStyle() {
            this._deleteClassPropBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
            this._deleteSpecPropBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
        }
        /// <summary>
        /// Updates the page controls using the current link configuration object.
        /// </summary>
        private void UpdateControls() {

            try {
                // The flag is a plain bool, not a counter: UpdatePartFamily sets and clears it
                // again in its own finally, so any step added after that call would run with the
                // flag already false.
                this._updatingControls = true;

                this._portsDgv.Enabled = true;

                this._classpropertycombo.Enabled = true;
                this._specpropertycombo.Enabled = true;
                // Delete buttons start disabled and are re-enabled by the combo
                // SelectedIndexChanged handlers once a selection with text is bound.
                this._deleteClassPropBtn.Enabled = false;
                this._deleteSpecPropBtn.Enabled = false;

                this.UpdatePortsInfo();
                this.UpdatePartFamily();

            }
            finally {
                this._updatingControls = false;
            }
        }

        private void UpdatePortsInfo() {
            // Rows are cleared before columns, and the three designer columns are added back, so
            // the extra columns from the Port table are rebuilt from scratch on every visit
            // instead of accumulating.
            _portsDgv.Rows.Clear();
            this._portsDgv.Columns.Clear();
            // One sorted view serves as data source for the size, end type and every extra column,
            // so all of them offer the same class properties with name as value and display name
            // as text.
            DataView portPropDataView = new DataView(this.GenerateDataTableWithAllProperties()) { Sort = DisplayNameColumn };
            this._portsDgv.Columns.Add(this._portColumn);
            this._portsDgv.Columns.Add(this._sizeColumn);
            this._portsDgv.Columns.Add(this._endTypeColumn);
            this._sizeColumn.DataSource = portPropDataView;
            this._sizeColumn.ValueMember = NameColumn;
            this._sizeColumn.DisplayMember = DisplayNameColumn;
            this._endTypeColumn.DataSource = portPropDataView;
            this._endTypeColumn.ValueMember = NameColumn;
            this._endTypeColumn.DisplayMember = DisplayNameColumn;

            // Each distinct extra Port column becomes a combo column whose Tag holds the external
            // column name; UpdatePortsInfoInLinkConfig recognises these columns by that Tag, since
            // the designer columns have none.
            List<string> otherPortProperties = this.GetOtherPortProperties();
            Dictionary<string, int> otherPropertyToColumnIndexDict = new Dictionary<string, int>();
            if (otherPortProperties != null) {
                foreach (string display in otherPortProperties) {
                    if (!otherPropertyToColumnIndexDict.ContainsKey(display)) {
                        var column = new DataGridViewComboBoxColumn
                        {
                            HeaderText = display,
                            Tag = display,
                            DataSource = portPropDataView,
                            ValueMember = NameColumn,
                            DisplayMember = DisplayNameColumn
                        };
                        int columnIndex = this._portsDgv.Columns.Add(column);
                        otherPropertyToColumnIndexDict.Add(display, columnIndex);
                    }
                }
            }

            // One row per PortName enum value, with the enum's text in the port column;
            // UpdatePortsInfoInLinkConfig parses that text back with Enum.Parse, so the cell must
            // keep exactly the enum name.
            foreach (PortName portName in (PortName[])Enum.GetValues(typeof(PortName))) {
                int rowIndex = this._portsDgv.Rows.Add(portName.ToString());
                PortInfo portInfo = this.GetPortInfo(portName);
                if (portInfo != null) {
                    DataGridViewRow portRow = this._portsDgv.Rows[rowIndex];
                    portRow.Cells[this._sizeColumn.Index].Value = portInfo.SizeProperty;
                    portRow.Cells[this._endTypeColumn.Index].Value = portInfo.EndTypeProperty;
                    if (portInfo.OtherProperties != null) {
                        foreach (PropertyMapping mapping in portInfo.OtherProperties) {
                            // A stored extra mapping is shown only when both sides are filled and
                            // its spec property is still a column of the Port table; any other
                            // mapping is not shown, and the next grid edit rewrites PortsInfo
                            // without it.
                            if (!string.IsNullOrEmpty(mapping.ClassProperty) && !string.IsNullOrEmpty(mapping.SpecProperty) && otherPropertyToColumnIndexDict.ContainsKey(mapping.SpecProperty)) {
                                int index = otherPropertyToColumnIndexDict[mapping.SpecProperty];
                                portRow.Cells[index].Value = mapping.ClassProperty;
                            }
                        }
                    }
                }
            }
        }
        private void UpdatePartFamily()
        {
            FenroNor.ElriTor.IClassDefinition classDef = this.Wizard.LinkConfigClassDefinition;
            // Without a class definition both combos are disabled and left with whatever they were
            // bound to before; without an external data source the method returns before binding,
            // leaving the combos enabled by UpdateControls.
            if (classDef == null) {
                this._classpropertycombo.Enabled = false;
                this._specpropertycombo.Enabled = false;
                return;
            }

            if (this.Wizard.ExternalDataSource == null) {
                return;
            }
            try {
                this._updatingControls = true;

                // The class and spec property views are rebuilt on every visit, so changes to the
                // class definition or external table after the first visit are picked up.
                this._classPropertyCombobox_DataView = null;
                this._specPropertyCombobox_DataView = null;
                if (this._classPropertyCombobox_DataView == null) {
                    DataTable propertiesTable = new DataTable();
                    propertiesTable.Columns.Add(NameColumn);
                    propertiesTable.Columns.Add(DisplayNameColumn);

                    this._displayNameToNameDict = new Dictionary<string, string>();

                    foreach (FenroNor.ElriTor.IClassPropertyDefinition prop in classDef.Properties) {
                        // Two class properties with the same localized display name would be
                        // indistinguishable in the list, so this throws a PSDException naming both
                        // property names and the shared display name.
                        if (this._displayNameToNameDict.ContainsKey(prop.LocalizedDisplayName)) {
                            string name = this._displayNameToNameDict[prop.LocalizedDisplayName];
                            throw new PSDException(string.Format("Properties '{0}' and '{1}' have the same display name '{2}'.", name, prop.Name, prop.LocalizedDisplayName), false);
                        }
                        this._displayNameToNameDict.Add(prop.LocalizedDisplayName, prop.Name);

                        DataRow newRow = propertiesTable.NewRow();
                        newRow[NameColumn] = prop.Name;
                        newRow[DisplayNameColumn] = prop.LocalizedDisplayName;
                        propertiesTable.Rows.Add(newRow);
                    }

                    this._classPropertyCombobox_DataView = new DataView(propertiesTable) { Sort = DisplayNameColumn };
                }
                // A ComboBox cannot be sorted while it has a DataSource, and the designer sets
                // Sorted to true, so it is turned off before binding and order comes from the
                // view's Sort.
                this._classpropertycombo.Sorted = false;
                this._classpropertycombo.DataSource = this._classPropertyCombobox_DataView;
                this._classpropertycombo.ValueMember = NameColumn;
                this._classpropertycombo.DisplayMember = DisplayNameColumn;

                // A stored value is only applied when it is not blank; otherwise the selection the
                // binding chooses stays. Setting SelectedValue fires SelectedIndexChanged, which
                // at this point only enables the delete button.
                if (!string.IsNullOrWhiteSpace(this.SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty))
                    this._classpropertycombo.SelectedValue = this.SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty;



                if (this._specPropertyCombobox_DataView == null) {

                    DataTable propertiesTable = new DataTable();
                    propertiesTable.Columns.Add(NameColumn);
                    propertiesTable.Columns.Add(DisplayNameColumn);


                    // Lists the columns of the external table named in the settings; a column's
                    // display text comes from DataSourceLocalizedProperties when that map has an
                    // entry for it, otherwise the column name itself is shown.
                    foreach (string columnName in this.Wizard.ExternalDataSource.GetTableColumnNames(this.SpecDrivenConfig.ExternalTableSettings.ExternalTableName)) {
                        string display = columnName;
                        if (this.SpecDrivenConfig.DataSourceSettings.DataSourceLocalizedProperties != null && this.SpecDrivenConfig.DataSourceSettings.DataSourceLocalizedProperties.ContainsKey(columnName)) {
                            display = this.SpecDrivenConfig.DataSourceSettings.DataSourceLocalizedProperties[columnName];
                        }
                        DataRow newRow = propertiesTable.NewRow();
                        newRow[NameColumn] = columnName;
                        newRow[DisplayNameColumn] = display;
                        propertiesTable.Rows.Add(newRow);
                    }

                    this._specPropertyCombobox_DataView = new DataView(propertiesTable) { Sort = DisplayNameColumn };
                }
                this._specpropertycombo.Sorted = false;
                this._specpropertycombo.DataSource = this._specPropertyCombobox_DataView;
                this._specpropertycombo.ValueMember = NameColumn;
                this._specpropertycombo.DisplayMember = DisplayNameColumn;

                if (!string.IsNullOrWhiteSpace(this.SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty))
                    this._specpropertycombo.SelectedValue = this.SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty;
            }
            finally {
                this._updatingControls = false;
            }
        }

        /// <summary>
        /// Returns null when there is no external data source, no Port table or no columns, and
        /// otherwise the columns left after the six excluded names are removed (possibly an empty
        /// list). The comparison ignores case, so a column named "pnpid" is removed as well.
        /// </summary>
        private List<string> GetOtherPortProperties() {
            // Other port properties are the external port properties that are not one of the known port properties.
            List<string> otherProperties = null;
            if (this.Wizard.ExternalDataSource != null && this.Wizard.ExternalDataSource.TableNames.Contains("Port")) {
                List<string> columns = this.Wizard.ExternalDataSource.GetTableColumnNames("Port");
                if (columns != null && columns.Count > 0) {
                    otherProperties = new List<string>();
                    foreach (var column in columns) {
                        if (!string.Equals("PnPID", column, StringComparison.OrdinalIgnoreCase) &&
                            !string.Equals("SizeRecordId", column, StringComparison.OrdinalIgnoreCase) &&
                            !string.Equals("PortName", column, StringComparison.OrdinalIgnoreCase) &&
                            !string.Equals("NominalDiameter", column, StringComparison.OrdinalIgnoreCase) &&
                            !string.Equals("NominalUnit", column, StringComparison.OrdinalIgnoreCase) &&
                            !string.Equals("EndType", column, StringComparison.OrdinalIgnoreCase)) {
                            otherProperties.Add(column);
                        }
                    }
                }
            }
            return otherProperties;
        }

        /// <summary>
        /// Returns null when the wizard has no link class definition; otherwise each entry from
        /// GetAllProperties becomes a row, with the key as Name and the value as DisplayName.
        /// </summary>
        private DataTable GenerateDataTableWithAllProperties() {
            FenroNor.ElriTor.IClassDefinition linkClassDef = this.Wizard.LinkConfigClassDefinition;
            if (linkClassDef == null) {
                return null;
            }

            DataTable dataTable = new DataTable();
            DataColumn nameColumn = new DataColumn(NameColumn);
            DataColumn displayNameColumn = new DataColumn(DisplayNameColumn);
            dataTable.Columns.Add(nameColumn);
            dataTable.Columns.Add(displayNameColumn);

            Dictionary<string, FenroNor.ElriTor.IClassPropertyDefinition> classProperties;
            Dictionary<string, string> specdrivenProperties = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(linkClassDef, out classProperties, true);

            foreach (KeyValuePair<string, string> prop in specdrivenProperties) {
                DataRow newRow = dataTable.NewRow();
                newRow[NameColumn] = prop.Key;
                newRow[DisplayNameColumn] = prop.Value;
                dataTable.Rows.Add(newRow);
            }
            return dataTable;
        }

        /// <summary>
        /// Returns the first stored PortInfo whose PortName matches, or null when PortsInfo is null
        /// or holds no entry for that port.
        /// </summary>
        private PortInfo GetPortInfo(PortName portName) {
            if (this.SpecDrivenConfig.AssignCatalogSettings.PortsInfo != null) {
                foreach (PortInfo info in this.SpecDrivenConfig.AssignCatalogSettings.PortsInfo) {
                    if (info.PortName == portName) {
                        return info;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the whole PortsInfo list from the grid on every call rather than patching one
        /// entry, so the stored list always mirrors the grid; the list is cleared in place when it
        /// exists.
        /// </summary>
        private void UpdatePortsInfoInLinkConfig() {
            if (this.SpecDrivenConfig.AssignCatalogSettings.PortsInfo == null) {
                this.SpecDrivenConfig.AssignCatalogSettings.PortsInfo = new List<PortInfo>();
            }
            else {
                this.SpecDrivenConfig.AssignCatalogSettings.PortsInfo.Clear();
            }
            foreach (DataGridViewRow portRow in this._portsDgv.Rows) {
                List<PropertyMapping> otherProperties = null;
                // Only columns with a non-empty string Tag are extra columns; each non-null cell
                // among them becomes a mapping from that spec column to the chosen class property.
                foreach (DataGridViewColumn column in this._portsDgv.Columns) {
                    string columnName = column.Tag as string;
                    if (!string.IsNullOrEmpty(columnName) && portRow.Cells[column.Index].Value != null) {
                        string classProp = (string)portRow.Cells[column.Index].Value;
                        if (otherProperties == null) {
                            otherProperties = new List<PropertyMapping>();
                        }
                        PropertyMapping mapping = new PropertyMapping() {
                            SpecProperty = columnName,
                            ClassProperty = classProp
                        };
                        otherProperties.Add(mapping);
                    }
                }

                // A row is stored only when it names a port and has at least one of size, end type
                // or an extra mapping. For example, a row with only the end type chosen yields a
                // PortInfo with PortName and EndTypeProperty set, while a row with nothing chosen
                // is dropped.
                if (portRow.Cells[this._portColumn.Name].Value != null && (portRow.Cells[this._sizeColumn.Name].Value != null || portRow.Cells[this._endTypeColumn.Name].Value != null || otherProperties != null)) {

                    PortInfo portInfo = new PortInfo() {
                        PortName = (PortName)Enum.Parse(typeof(PortName), portRow.Cells[this._portColumn.Name].Value.ToString())
                    };
                    if (portRow.Cells[this._sizeColumn.Name].Value != null) {
                        portInfo.SizeProperty = (string)portRow.Cells[this._sizeColumn.Name].Value;
                    }
                    if (portRow.Cells[this._endTypeColumn.Name].Value != null) {
                        portInfo.EndTypeProperty = (string)portRow.Cells[this._endTypeColumn.Name].Value;
                    }
                    if (otherProperties != null) {
                        portInfo.OtherProperties = otherProperties;
                    }

                    this.SpecDrivenConfig.AssignCatalogSettings.PortsInfo.Add(portInfo);
                }
            }
        }

        private void UpdatePartFamilyLinkConfig() {
            // A missing selection is stored as an empty string rather than null, which IsCompleted
            // treats as unset.
            if (this._classpropertycombo.SelectedValue != null) {
                this.SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty = this._classpropertycombo.SelectedValue.ToString();
            }
            else {
                this.SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty = string.Empty;
            }

            if (this._specpropertycombo.SelectedValue != null) {
                this.SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty = this._specpropertycombo.SelectedValue.ToString();
            }
            else {
                this.SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty = string.Empty;
            }
        }

        private void OnPortsDgv_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            if (this._updatingControls) {
                return;
            }

            // Header cells report -1 for the row or column index and are ignored; any real cell
            // change rewrites all of PortsInfo and then raises the completed-status event.
            if (e.RowIndex != -1 && e.ColumnIndex != -1) {
                this.UpdatePortsInfoInLinkConfig();
                this.RaiseCompletedStatusChangedEvent();
            }
        }

        private void _classpropertycombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // During a refresh the handler only enables the delete button and must not write the
            // selection back, since the other combo may not be bound yet.
            if (this._updatingControls) {
                if (!string.IsNullOrEmpty(this._classpropertycombo.Text)) {
                    this._deleteClassPropBtn.Enabled = true;
                }
                return;
            }
            if (!string.IsNullOrEmpty(this._classpropertycombo.Text)) {
                this._deleteClassPropBtn.Enabled = true;
            }
            this.UpdatePartFamilyLinkConfig();
            this.RaiseCompletedStatusChangedEvent();
        }

        private void _specpropertycombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._updatingControls) {
                if (!string.IsNullOrEmpty(this._specpropertycombo.Text)) {
                    this._deleteSpecPropBtn.Enabled = true;
                }
                return;
            }
            if (!string.IsNullOrEmpty(this._specpropertycombo.Text)) {
                this._deleteSpecPropBtn.Enabled = true;
            }
            this.UpdatePartFamilyLinkConfig();
            this.RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// The two properties form one pair, so clearing either clears both combos and disables
        /// both buttons. Setting SelectedIndex to -1 fires the SelectedIndexChanged handlers, which
        /// write the settings and raise the completed-status event; the final call then stores
        /// empty strings for both.
        /// </summary>
        private void _deleteClassPropBtn_Click(object sender, EventArgs e) {
            if (this._updatingControls) {
                return;
            }
            this._classpropertycombo.SelectedIndex = -1;
            this._specpropertycombo.SelectedIndex = -1;
            this._deleteClassPropBtn.Enabled = false;
            this._deleteSpecPropBtn.Enabled = false;
            this.UpdatePartFamilyLinkConfig();
        }
        /// <summary>
        /// Same as the class-property delete button: both halves of the pair are cleared together
        /// and the settings are written with empty strings.
        /// </summary>
        private void _deleteSpecPropBtn_Click(object sender, EventArgs e) {
            if (this._updatingControls) {
                return;
            }
            this._classpropertycombo.SelectedIndex = -1;
            this._specpropertycombo.SelectedIndex = -1;
            this._deleteClassPropBtn.Enabled = false;
            this._deleteSpecPropBtn.Enabled = false;
            this.UpdatePartFamilyLinkConfig();
        }

        protected override void Dispose(bool disposing) {
            // The container owns the ErrorProvider created in InitializeComponent; the static
            // language event is detached by the Disposed handler added in the constructor.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the ports group box fills the top row and the part-family group box
        /// sits below it with the two labelled combos and their delete buttons. The grid's three
        /// designer columns here are removed and added again by UpdatePortsInfo, and the combos'
        /// Sorted setting is turned off before binding.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this._tableLayoutPanel1 = new DBufferedTableLayoutPanel();
            this._classPropLbl = new System.Windows.Forms.Label();
            this._classpropertycombo = new System.Windows.Forms.ComboBox();
            this._specPropLbl = new System.Windows.Forms.Label();
            this._specpropertycombo = new System.Windows.Forms.ComboBox();
            this._deleteSpecPropBtn = new DevExpress.XtraEditors.SimpleButton();
            this._deleteClassPropBtn = new DevExpress.XtraEditors.SimpleButton();
            this._portsDgv = new System.Windows.Forms.DataGridView();
            this._portColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._sizeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._endTypeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._portsInfoGb = new System.Windows.Forms.GroupBox();
            this._partfamilycheckGb = new System.Windows.Forms.GroupBox();
            this._tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._portsDgv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).BeginInit();
            this._tableLayoutPanel2.SuspendLayout();
            this._portsInfoGb.SuspendLayout();
            this._partfamilycheckGb.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            this._tableLayoutPanel1.AutoSize = true;
            this._tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel1.ColumnCount = 3;
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel1.Controls.Add(this._classPropLbl, 0, 0);
            this._tableLayoutPanel1.Controls.Add(this._classpropertycombo, 1, 0);
            this._tableLayoutPanel1.Controls.Add(this._specPropLbl, 0, 1);
            this._tableLayoutPanel1.Controls.Add(this._specpropertycombo, 1, 1);
            this._tableLayoutPanel1.Controls.Add(this._deleteSpecPropBtn, 2, 1);
            this._tableLayoutPanel1.Controls.Add(this._deleteClassPropBtn, 2, 0);
            this._tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel1.Location = new System.Drawing.Point(5, 18);
            this._tableLayoutPanel1.Name = "_tableLayoutPanel1";
            this._tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel1.RowCount = 2;
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel1.Size = new System.Drawing.Size(378, 74);
            this._tableLayoutPanel1.TabIndex = 2;
            // 
            // _classPropLbl
            // 
            this._classPropLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._classPropLbl.AutoSize = true;
            this._classPropLbl.Location = new System.Drawing.Point(10, 10);
            this._classPropLbl.Margin = new System.Windows.Forms.Padding(0);
            this._classPropLbl.Name = "_classPropLbl";
            this._classPropLbl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._classPropLbl.Size = new System.Drawing.Size(77, 27);
            this._classPropLbl.TabIndex = 12;
            this._classPropLbl.Text = "Class Property:";
            // 
            // _classpropertycombo
            // 
            this._classpropertycombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._classpropertycombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._classpropertycombo.FormattingEnabled = true;
            this._classpropertycombo.Location = new System.Drawing.Point(90, 13);
            this._classpropertycombo.Name = "_classpropertycombo";
            this._classpropertycombo.Size = new System.Drawing.Size(236, 21);
            this._classpropertycombo.Sorted = true;
            this._classpropertycombo.TabIndex = 13;
            this._classpropertycombo.SelectedIndexChanged += new System.EventHandler(this._classpropertycombo_SelectedIndexChanged);
            // 
            // _specPropLbl
            // 
            this._specPropLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._specPropLbl.AutoSize = true;
            this._specPropLbl.Location = new System.Drawing.Point(10, 37);
            this._specPropLbl.Margin = new System.Windows.Forms.Padding(0);
            this._specPropLbl.Name = "_specPropLbl";
            this._specPropLbl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this._specPropLbl.Size = new System.Drawing.Size(77, 27);
            this._specPropLbl.TabIndex = 14;
            this._specPropLbl.Text = "Spec Property:";
            // 
            // _specpropertycombo
            // 
            this._specpropertycombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._specpropertycombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._specpropertycombo.FormattingEnabled = true;
            this._specpropertycombo.Location = new System.Drawing.Point(90, 40);
            this._specpropertycombo.Name = "_specpropertycombo";
            this._specpropertycombo.Size = new System.Drawing.Size(236, 21);
            this._specpropertycombo.Sorted = true;
            this._specpropertycombo.TabIndex = 15;
            this._specpropertycombo.SelectedIndexChanged += new System.EventHandler(this._specpropertycombo_SelectedIndexChanged);
            // 
            // _deleteSpecPropBtn
            // 
            this._deleteSpecPropBtn.Location = new System.Drawing.Point(332, 40);
            this._deleteSpecPropBtn.Name = "_deleteSpecPropBtn";
            this._deleteSpecPropBtn.Size = new System.Drawing.Size(33, 21);
            this._deleteSpecPropBtn.TabIndex = 29;
            this._deleteSpecPropBtn.Click += new System.EventHandler(this._deleteSpecPropBtn_Click);
            // 
            // _deleteClassPropBtn
            // 
            this._deleteClassPropBtn.Location = new System.Drawing.Point(332, 13);
            this._deleteClassPropBtn.Name = "_deleteClassPropBtn";
            this._deleteClassPropBtn.Size = new System.Drawing.Size(33, 21);
            this._deleteClassPropBtn.TabIndex = 28;
            this._deleteClassPropBtn.Click += new System.EventHandler(this._deleteClassPropBtn_Click);
            // 
            // _portsDgv
            // 
            this._portsDgv.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this._portsDgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._portsDgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._portColumn,
            this._sizeColumn,
            this._endTypeColumn});
            this._portsDgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this._portsDgv.Location = new System.Drawing.Point(5, 18);
            this._portsDgv.Margin = new System.Windows.Forms.Padding(0);
            this._portsDgv.Name = "_portsDgv";
            this._portsDgv.RowHeadersVisible = false;
            this._portsDgv.Size = new System.Drawing.Size(378, 179);
            this._portsDgv.TabIndex = 9;
            this._portsDgv.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnPortsDgv_CellValueChanged);
            // 
            // _portColumn
            // 
            this._portColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this._portColumn.HeaderText = "Port";
            this._portColumn.Name = "_portColumn";
            this._portColumn.ReadOnly = true;
            this._portColumn.Width = 51;
            // 
            // _sizeColumn
            // 
            this._sizeColumn.HeaderText = "Size property";
            this._sizeColumn.Name = "_sizeColumn";
            this._sizeColumn.Width = 67;
            // 
            // _endTypeColumn
            // 
            this._endTypeColumn.HeaderText = "End type property";
            this._endTypeColumn.Name = "_endTypeColumn";
            this._endTypeColumn.Width = 86;
            // 
            // _errorProvider
            // 
            this._errorProvider.ContainerControl = this;
            // 
            // _tableLayoutPanel2
            // 
            this._tableLayoutPanel2.AutoSize = true;
            this._tableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel2.ColumnCount = 1;
            this._tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel2.Controls.Add(this._portsInfoGb, 0, 0);
            this._tableLayoutPanel2.Controls.Add(this._partfamilycheckGb, 0, 1);
            this._tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel2.Name = "_tableLayoutPanel2";
            this._tableLayoutPanel2.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel2.RowCount = 2;
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tableLayoutPanel2.Size = new System.Drawing.Size(408, 329);
            this._tableLayoutPanel2.TabIndex = 3;
            // 
            // _portsInfoGb
            // 
            this._portsInfoGb.AutoSize = true;
            this._portsInfoGb.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._portsInfoGb.Controls.Add(this._portsDgv);
            this._portsInfoGb.Dock = System.Windows.Forms.DockStyle.Fill;
            this._portsInfoGb.Location = new System.Drawing.Point(10, 10);
            this._portsInfoGb.Margin = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this._portsInfoGb.MinimumSize = new System.Drawing.Size(0, 200);
            this._portsInfoGb.Name = "_portsInfoGb";
            this._portsInfoGb.Padding = new System.Windows.Forms.Padding(5);
            this._portsInfoGb.Size = new System.Drawing.Size(388, 202);
            this._portsInfoGb.TabIndex = 0;
            this._portsInfoGb.TabStop = false;
            this._portsInfoGb.Text = "Ports size and end type";
            // 
            // _partfamilycheckGb
            // 
            this._partfamilycheckGb.AutoSize = true;
            this._partfamilycheckGb.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._partfamilycheckGb.Controls.Add(this._tableLayoutPanel1);
            this._partfamilycheckGb.Dock = System.Windows.Forms.DockStyle.Fill;
            this._partfamilycheckGb.Location = new System.Drawing.Point(10, 222);
            this._partfamilycheckGb.Margin = new System.Windows.Forms.Padding(0);
            this._partfamilycheckGb.Name = "_partfamilycheckGb";
            this._partfamilycheckGb.Padding = new System.Windows.Forms.Padding(5);
            this._partfamilycheckGb.Size = new System.Drawing.Size(388, 97);
            this._partfamilycheckGb.TabIndex = 1;
            this._partfamilycheckGb.TabStop = false;
            this._partfamilycheckGb.Text = "Part Family check";
            // 
            // WizardPage12_AutoPipe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel2);
            this.Name = "WizardPage12_AutoPipe";
            this.Size = new System.Drawing.Size(408, 329);
            this._tableLayoutPanel1.ResumeLayout(false);
            this._tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._portsDgv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._errorProvider)).EndInit();
            this._tableLayoutPanel2.ResumeLayout(false);
            this._tableLayoutPanel2.PerformLayout();
            this._portsInfoGb.ResumeLayout(false);
            this._partfamilycheckGb.ResumeLayout(false);
            this._partfamilycheckGb.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
