/*
 * Edits two parts of the spec-driven catalog settings: a per-port mapping of size, end type and
 * extra port columns to properties, and a pair of class and spec properties used for the part
 * family check. On each entry to the page, UpdateControls rebuilds the port grid and both combo
 * boxes from the wizard's class definition, its external data source and the values already stored
 * in SpecDrivenConfig. User edits flow back the other way: a cell change rewrites the whole
 * PortsInfo list, and a combo or delete-button action rewrites the two part family fields. The
 * shared _updatingControls flag marks programmatic refills, so handlers fired by those refills do
 * not write back into the configuration.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Auto pipe page for spec driven link configuration wizard, this page can be used in spec driven wizard only.
    /// </summary>
    internal class WizardPage12_AutoPipe : LinkConfigWizardPage
    {
        #region Fields
        /// <summary>
        /// Column names shared by every DataTable built here and used as ValueMember and
        /// DisplayMember. Name holds the stored property name and DisplayName holds the text shown
        /// in the drop-downs.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";

        /// <summary>
        /// Whether the controls updating is in progress.
        /// </summary>
        private bool _updatingControls;

        /// <summary>
        /// The dictionary of display names and names.
        /// </summary>
        private Dictionary<string, string> _displayNameToNameDict;

        /// <summary>
        /// The data view of class combobox.
        /// </summary>
        private DataView _classPropertyCombobox_DataView = null;

        /// <summary>
        /// The data view of spec property combobox.
        /// </summary>
        private DataView _specPropertyCombobox_DataView = null;

        /// <summary>
        /// Owns the ErrorProvider created in InitializeComponent and is disposed with it in
        /// Dispose.
        /// </summary>
        private IContainer components;
        private DBufferedTableLayoutPanel _tableLayoutPanel1;
        private ErrorProvider _errorProvider;
        /// <summary>
        /// Has one row per PortName value. The first three columns come from the designer, and
        /// extra combo columns are added at runtime, each tagged with an external Port column name.
        /// </summary>
        private DataGridView _portsDgv;
        private DataGridViewTextBoxColumn _portColumn;
        private DataGridViewComboBoxColumn _sizeColumn;
        private DataGridViewComboBoxColumn _endTypeColumn;
        private Label _classPropLbl;
        private ComboBox _classpropertycombo;
        private Label _specPropLbl;
        private ComboBox _specpropertycombo;
        private DevExpress.XtraEditors.SimpleButton _deleteClassPropBtn;
        private DevExpress.XtraEditors.SimpleButton _deleteSpecPropBtn;
        private TableLayoutPanel _tableLayoutPanel2;
        private GroupBox _portsInfoGb;
        private GroupBox _partfamilycheckGb;
        #endregion
        #region Properties
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// When catalog data is enabled, the page is complete only if both part family properties
        /// are non-empty; otherwise it is always complete. For example, a class property set with
        /// an empty spec property gives false.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
                {
                    if (!string.IsNullOrEmpty(SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty)
                        && !string.IsNullOrEmpty(SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        public override string PageName
        {
            get { return PlantToolsResources.AutoPipePage_Name; }
        }
        public override string PageDescription
        {
            get { return PlantToolsResources.AutoPipe_Description; }
        }
        public override string PageTitle
        {
            // Produces the wizard name followed by the localized spec-driven label in parentheses.
            get { return $"{Wizard.WizardName}" + $" ({PlantToolsResources.SpecDriven})"; }
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wizard"></param>
        public WizardPage12_AutoPipe(LinkConfigWizard wizard) : base(wizard)
        {
            //localization.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged; //ensures only subscribed once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged; //listen to language changes.

            // Must run before Localize and SetVisualStyle, because both set properties on controls
            // that InitializeComponent creates.
            InitializeComponent();

            //visual style for controls (like buttons)
            SkinColorHelper.ApplySkinColors(this);

            Localize();
            SetVisualStyle();
        }

        /// <summary>
        /// Reloads the controls from the configuration on every visit, because earlier pages can
        /// change the class, the data source or CatalogDataEnabled. It then notifies the wizard,
        /// since IsCompleted may now give a different answer.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            UpdateControls();
            Localize();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Nothing needs saving here, because the event handlers already write each edit into
        /// SpecDrivenConfig as it happens.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            return true;
        }
        /// <summary>
        /// Localize
        /// </summary>
        private void Localize()
        {
            // Only the three fixed columns are localized; extra port columns keep their raw
            // external column name as the header.
            _portColumn.HeaderText = PlantToolsResources.portColumn_AutoPipeWizard;
            _sizeColumn.HeaderText = PlantToolsResources.sizeColumn_AutoPipeWizard;
            _endTypeColumn.HeaderText = PlantToolsResources.endTypeColumn_AutoPipeWizard;

            _portsInfoGb.Text = PlantToolsResources.portsInfoLbl_AutoPipeWizard;
            _classPropLbl.Text = PlantToolsResources.SizeMappedFields_lbl;
            _specPropLbl.Text = PlantToolsResources.SpecMappedFileds_Lbl;
            _partfamilycheckGb.Text = PlantToolsResources.PartFamilyCheck_Lbl_AutoPipePage;
        }

        /// <summary>
        /// The language culture changed event handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event args</param>
        private void OnCurrentLanguageChanged(object sender, System.EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Sets the visual style.
        /// </summary>
        private void SetVisualStyle()
        {
            //delete class property button.
            _deleteClassPropBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(
                PlantToolsResources.DeleteImage, System.Drawing.Color.White);

            //delete spec property button.
            _deleteSpecPropBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(
                PlantToolsResources.DeleteImage, System.Drawing.Color.White);
        }
        #endregion
        #region Methods
        /// <summary>
        /// Updates the UI controls.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                // Set before any control is touched, so that SelectedIndexChanged and
                // CellValueChanged raised by the refill return early. The finally block resets it
                // even when the refill throws, for example on duplicate display names.
                _updatingControls = true;

                _portsDgv.Enabled = true;
                _classpropertycombo.Enabled = true;
                _specpropertycombo.Enabled = true;
                // The delete buttons start disabled; the combo SelectedIndexChanged handlers
                // enable them again when the refill selects an item with text.
                _deleteClassPropBtn.Enabled = false;
                _deleteSpecPropBtn.Enabled = false;


                UpdatePortsInfo();
                UpdatePartFamily();
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Updates the port dataGridView.
        /// </summary>
        private void UpdatePortsInfo()
        {
            // Clearing rows and columns removes the extra port columns from a previous visit. The
            // three designer column instances are then added back, so their Index and Name stay
            // valid for the save code.
            _portsDgv.Rows.Clear();
            _portsDgv.Columns.Clear();

            //Generate a datatable with all properties.
            //We reuse the datasource created for the part/catalog tab. 
            DataTable allProperties = GenerateDataTableWithAllProperties();
            // This one sorted view is the DataSource of the size, end type and every extra column,
            // so each drop-down lists the same properties ordered by display name.
            DataView dataview = new DataView(allProperties)
            {
                Sort = DisplayNameColumn
            };
            _portsDgv.Columns.Add(_portColumn);
            _portsDgv.Columns.Add(_sizeColumn);
            _portsDgv.Columns.Add(_endTypeColumn);

            //size mapping, use the same data source as the part/catalog tab.
            _sizeColumn.DataSource = dataview;
            _sizeColumn.ValueMember = NameColumn;
            _sizeColumn.DisplayMember = DisplayNameColumn;

            //end type mapping
            _endTypeColumn.DataSource = dataview;
            _endTypeColumn.ValueMember = NameColumn;
            _endTypeColumn.DisplayMember = DisplayNameColumn;

            //other properties mapping
            List<string> otherProps = GetOtherPortProperties();
            // Maps each extra Port column name to its grid column index; the loop over rows below
            // uses it to place stored class property values. The ContainsKey check gives a
            // repeated name only one column.
            Dictionary<string, int> otherPropsMapping = new Dictionary<string, int>();
            if (otherProps != null)
            {
                foreach (string propName in otherProps)
                {
                    if (!otherPropsMapping.ContainsKey(propName))
                    {
                        // Tag holds the external Port column name. UpdatePortsInfoInLinkConfig
                        // treats a column as an extra column only if its Tag is a non-empty
                        // string, and the designer columns have no Tag.
                        DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn
                        {
                            HeaderText = propName,
                            Tag = propName,
                            DataSource = dataview,
                            ValueMember = NameColumn,
                            DisplayMember = DisplayNameColumn
                        };
                        int propNameIndex = _portsDgv.Columns.Add(col);
                        otherPropsMapping.Add(propName, propNameIndex);
                    }
                }
            }

            // Adds one row per PortName enum member, in enum order. The port cell holds the
            // member's name, which Enum.Parse turns back into the enum value when saving.
            var portValues = (PortName[])System.Enum.GetValues(typeof(PortName));
            foreach (var portValue in portValues)
            {
                int rowIndex = _portsDgv.Rows.Add(portValue.ToString());
                 
                //Check existing mapping.
                PortInfo portInfo = GetPortInfo(portValue);
                // Stored values are written while _updatingControls is true, so CellValueChanged
                // does not rebuild PortsInfo halfway through loading.
                if(portInfo != null)
                {
                    DataGridViewRow row = _portsDgv.Rows[rowIndex];
                    row.Cells[_sizeColumn.Index].Value = portInfo.SizeProperty;
                    row.Cells[_endTypeColumn.Index].Value = portInfo.EndTypeProperty;
                    if(portInfo.OtherProperties != null)
                    {
                        foreach(var otherProp in portInfo.OtherProperties)
                        {
                            // Shows a stored mapping only if it has both names and its spec
                            // property still exists as an extra column. A mapping for a column no
                            // longer in the Port table is not displayed, and the next save
                            // rebuilds PortsInfo from the grid without it.
                            if (!string.IsNullOrEmpty(otherProp.ClassProperty) 
                                && !string.IsNullOrEmpty(otherProp.SpecProperty)
                                && otherPropsMapping.ContainsKey(otherProp.SpecProperty))
                            {
                                int otherColIndex = otherPropsMapping[otherProp.SpecProperty];
                                row.Cells[otherColIndex].Value = otherProp.ClassProperty;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the part family.
        /// </summary>
        private void UpdatePartFamily()
        {
            // Fills the two part family combo boxes and selects the stored values.
            var classDef = Wizard.LinkConfigClassDefinition;

            // With no class selected, both combos are disabled and keep their previous contents.
            if (classDef == null) //WizardPage02_SelectClass for initial setting
            {
                _classpropertycombo.Enabled = false;
                _specpropertycombo.Enabled = false;
                return;
            }

            //Data source is not ready
            if (Wizard.ExternalDataSource == null)
            {
                // Without a data source, both combos stay enabled and keep whatever they were last
                // bound to.
                return;
            }

            try
            {
                _updatingControls = true; 
                // The class and spec lists are rebuilt on every visit, so a change of class or
                // data source after the first visit is picked up here.
                _classPropertyCombobox_DataView = null;
                _specPropertyCombobox_DataView = null;
                if (_classPropertyCombobox_DataView == null)
                {
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add(NameColumn);
                    dataTable.Columns.Add(DisplayNameColumn);

                    _displayNameToNameDict = new Dictionary<string, string>();

                    foreach (var prop in classDef.Properties)
                    {
                        // Display names key the lookup dictionary, so two properties sharing one
                        // display name throw a PSDException naming both. The exception aborts the
                        // refill, and the finally block still clears the flag.
                        if (_displayNameToNameDict.ContainsKey(prop.LocalizedDisplayName))
                        {
                            // Should never happen with AutoCAD properties as it wouldn't make sense to have two properties with the same all names...
                            string problematicName = _displayNameToNameDict[prop.LocalizedDisplayName];
                            throw new PlantProjectConfig.Utilities.PSDException($"Properties \'{problematicName}\' and \'{prop.Name}\' have the same display name \'{prop.LocalizedDisplayName}\'.", false);
                        }
                        else _displayNameToNameDict.Add(prop.LocalizedDisplayName, prop.Name);

                        DataRow dataRow = dataTable.NewRow();
                        dataRow[NameColumn] = prop.Name;
                        dataRow[DisplayNameColumn] = prop.LocalizedDisplayName;
                        dataTable.Rows.Add(dataRow);
                    }
                    _classPropertyCombobox_DataView = new DataView(dataTable)
                    {
                        Sort = DisplayNameColumn
                    };
                }
                // A data-bound ComboBox cannot be sorted, so the designer's Sorted setting is
                // switched off before binding. The order comes from the view's Sort instead.
                _classpropertycombo.Sorted = false;
                _classpropertycombo.DataSource = _classPropertyCombobox_DataView;
                _classpropertycombo.ValueMember = NameColumn;
                _classpropertycombo.DisplayMember = DisplayNameColumn;

                if (!string.IsNullOrWhiteSpace(SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty))
                {
                    // The SelectedIndexChanged raised by this assignment only enables the delete
                    // button, because the flag is still set.
                    _classpropertycombo.SelectedValue = SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty;
                }

                if (_specPropertyCombobox_DataView == null)
                {
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add(NameColumn);
                    dataTable.Columns.Add(DisplayNameColumn);

                    // Lists the columns of the configured external table. Each display name comes
                    // from DataSourceLocalizedProperties when that dictionary has an entry for the
                    // column, and is the raw column name otherwise; the raw name is always the
                    // stored value.
                    var externDataSourceProps = Wizard.ExternalDataSource.GetTableColumnNames(
                        SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
                    foreach (string prop in externDataSourceProps)
                    {
                        string localizedName = prop;
                        if (SpecDrivenConfig.DataSourceSettings.DataSourceLocalizedProperties != null
                            && SpecDrivenConfig.DataSourceSettings.DataSourceLocalizedProperties.ContainsKey(prop))
                        {
                            localizedName = SpecDrivenConfig.DataSourceSettings.DataSourceLocalizedProperties[prop];
                        }

                        DataRow dataRow = dataTable.NewRow();
                        dataRow[NameColumn] = prop;
                        dataRow[DisplayNameColumn] = localizedName;
                        dataTable.Rows.Add(dataRow);
                    }
                    _specPropertyCombobox_DataView = new DataView(dataTable)
                    {
                        Sort = DisplayNameColumn
                    };
                }
                _specpropertycombo.Sorted = false;
                _specpropertycombo.DataSource = _specPropertyCombobox_DataView;
                _specpropertycombo.ValueMember = NameColumn;
                _specpropertycombo.DisplayMember = DisplayNameColumn;

                if (!string.IsNullOrWhiteSpace(SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty))
                {
                    _specpropertycombo.SelectedValue = SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty;
                }
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Gets other ports properties.
        /// </summary>
        /// <returns> The other port properties.</returns>
        private List<string> GetOtherPortProperties()
        {
            // Returns null when there is no data source, no "Port" table, or no Port columns.
            // Otherwise it returns the Port columns minus six fixed names, compared
            // case-insensitively, and that list may be empty. For example, the columns PnPID,
            // PortName, EndType and Facing yield just Facing.
            List<string> otherPortPropNames = null;
            if (Wizard.ExternalDataSource != null && Wizard.ExternalDataSource.TableNames.Contains("Port"))
            {
                List<string> portColumns = Wizard.ExternalDataSource.GetTableColumnNames("Port");
                if(portColumns != null && portColumns.Count > 0)
                {
                    otherPortPropNames = new List<string>();
                    foreach (string column in portColumns)
                    {
                        if(!string.Equals("PnPID",column, System.StringComparison.OrdinalIgnoreCase)
                            && !string.Equals("SizeRecordId",column, System.StringComparison.OrdinalIgnoreCase)
                            && !string.Equals("PortName",column, System.StringComparison.OrdinalIgnoreCase)
                            && !string.Equals("NominalDiameter",column, System.StringComparison.OrdinalIgnoreCase)
                            && !string.Equals("NominalUnit",column, System.StringComparison.OrdinalIgnoreCase)
                            && !string.Equals("EndType", column, System.StringComparison.OrdinalIgnoreCase))
                        {
                            otherPortPropNames.Add(column);
                        }                   
                    }
                }
            }
            return otherPortPropNames;
        }

        /// <summary>
        /// Generate a dataTable with all class properties and catalog properties.
        /// The name column stores the class property name and catalog property name.
        /// Should have a DisplayName column with the localized class property or catalog property name, used by the combobox to show the name.
        /// </summary>
        /// <returns> Returns class properties and catalog properties</returns>
        private DataTable GenerateDataTableWithAllProperties()
        {
            // Returns null without a class definition. Otherwise each entry from GetAllProperties
            // becomes one row, with the key as Name and the value as DisplayName.
            var classDef = Wizard.LinkConfigClassDefinition;

            if (classDef == null)  //WizardPage02_SelectClass for initial setting
            {
                return null;
            }

            DataTable result = new DataTable();
            DataColumn nameColumn = new DataColumn(NameColumn);
            DataColumn displayNameColumn = new DataColumn(DisplayNameColumn);
            result.Columns.Add(nameColumn);
            result.Columns.Add(displayNameColumn);

            Dictionary<string, IClassPropertyDefinition> classMappedProperties;
            Dictionary<string, string> allProps = SpecDrivenLinkConfiguration.GetAllProperties(classDef, out classMappedProperties, true);

            foreach (var keyValuePair in allProps)
            {
                DataRow dataRow = result.NewRow();
                dataRow[NameColumn] = keyValuePair.Key;
                dataRow[DisplayNameColumn] = keyValuePair.Value;
                result.Rows.Add(dataRow);
            }
            return result;
        }

        /// <summary>
        /// Gets the port info for port name.
        /// </summary>
        /// <param name="portName">name of port</param>
        /// <returns>port info</returns>
        private PortInfo GetPortInfo(PortName portName)
        {
            // Returns the first stored entry whose PortName matches, or null when the list is null
            // or has no entry for that port.
            if (SpecDrivenConfig.AssignCatalogSettings.PortsInfo != null)
            {
                foreach (var port in SpecDrivenConfig.AssignCatalogSettings.PortsInfo)
                {
                    if (port.PortName == portName)
                    {
                        return port;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Updates the port info in link config
        /// </summary>
        private void UpdatePortsInfoInLinkConfig()
        {
            // PortsInfo is rebuilt from the whole grid on every cell change: an existing list is
            // cleared and refilled, and a missing one is created.
            if (SpecDrivenConfig.AssignCatalogSettings.PortsInfo == null)
            {
                SpecDrivenConfig.AssignCatalogSettings.PortsInfo = new List<PortInfo>();
            }
            else
            {
                SpecDrivenConfig.AssignCatalogSettings.PortsInfo.Clear();
            }
            foreach (DataGridViewRow row in _portsDgv.Rows)
            {
                List<PropertyMapping> otherProperties = null;
                // Only extra columns, recognized by their string Tag, with a non-null cell become
                // PropertyMapping entries; the list stays null when a row has none.
                foreach (DataGridViewColumn col in _portsDgv.Columns)
                {
                    string specPropertyName = col.Tag as string;
                    if (!string.IsNullOrEmpty(specPropertyName)
                        && row.Cells[col.Index].Value != null)
                    {
                        string classPropertyName = (string)row.Cells[col.Index].Value;
                        if (otherProperties == null)
                        {
                            otherProperties = new List<PropertyMapping>();
                        }
                        PropertyMapping otherProp = new PropertyMapping()
                        {
                            SpecProperty = specPropertyName,
                            ClassProperty = classPropertyName
                        };
                        otherProperties.Add(otherProp);
                    }
                }
                // A row is saved only if it has a size, an end type or at least one extra mapping,
                // so an empty row gets no PortInfo and GetPortInfo returns null for that port next
                // time. A port with only an end type is saved with SizeProperty left unset and no
                // OtherProperties.
                if(row.Cells[_sizeColumn.Name].Value != null  || row.Cells[_endTypeColumn.Name].Value != null ||  otherProperties != null)
                {
                    PortInfo portInfo = new PortInfo
                    {
                        PortName = (PortName)System.Enum.Parse(typeof(PortName), row.Cells[_portColumn.Name].Value.ToString())
                    };

                    if (row.Cells[_sizeColumn.Name].Value != null)
                    {
                        portInfo.SizeProperty = (string)row.Cells[_sizeColumn.Name].Value;
                    }
                    if (row.Cells[_endTypeColumn.Name].Value != null)
                    {
                        portInfo.EndTypeProperty = (string)row.Cells[_endTypeColumn.Name].Value;
                    }
                    if(otherProperties != null)
                    {
                          portInfo.OtherProperties = otherProperties;
                    }
                    SpecDrivenConfig.AssignCatalogSettings.PortsInfo.Add(portInfo);
                }
            }

        }
        /// <summary>
        /// Update the part family for link config
        /// </summary>
        private void UpdatePartFamilyLinkConfig()
        {
            // A missing selection is stored as an empty string, which IsCompleted treats as unset.
            if (_classpropertycombo.SelectedValue != null)
            {
                SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty = _classpropertycombo.SelectedValue.ToString();
            }
            else
            {
                SpecDrivenConfig.AssignCatalogSettings.PartFamilyClassProperty = string.Empty;
            }

            if (_specpropertycombo.SelectedValue != null)
            {
                SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty = _specpropertycombo.SelectedValue.ToString();
            }
            else
            {
                SpecDrivenConfig.AssignCatalogSettings.PartFamilySpecProperty = string.Empty;
            }
        }
        #endregion

        #region ER handlers
        private void OnPortsDgv_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores changes made while the grid is being filled from the configuration.
            if (_updatingControls)
            {
                return;
            }
            // An index of -1 refers to a header cell rather than a data cell, so such events save
            // nothing.
            if(e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdatePortsInfoInLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }

        }

        /// <summary>
        /// During a refill, only the delete button state is updated. A user selection also writes
        /// both part family fields and re-evaluates completion. This handler only ever enables the
        /// button; the delete handlers and UpdateControls disable it.
        /// </summary>
        private void _classpropertycombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_updatingControls)
            {
                if (!string.IsNullOrEmpty(_classpropertycombo.Text))
                {
                    _deleteClassPropBtn.Enabled = true;
                }
                return;
            }
            if (!string.IsNullOrEmpty(_classpropertycombo.Text))
            {
                _deleteClassPropBtn.Enabled = true;
            }
            UpdatePartFamilyLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Works the same way as the class property handler, but for the spec property combo and
        /// its delete button.
        /// </summary>
        private void _specpropertycombo_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_updatingControls)
            {
                if (!string.IsNullOrEmpty(_specpropertycombo.Text))
                {
                    _deleteSpecPropBtn.Enabled = true;
                }
                return;
            }
            if (!string.IsNullOrEmpty(_specpropertycombo.Text))
            {
                _deleteSpecPropBtn.Enabled = true;
            }
            UpdatePartFamilyLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Clears both selections and disables both buttons, so the part family pair is removed
        /// together. The final UpdatePartFamilyLinkConfig stores whatever the combos hold after
        /// clearing.
        /// </summary>
        private void _deleteClassPropBtn_Click(object sender, System.EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }
            _classpropertycombo.SelectedValue = null;
            _specpropertycombo.SelectedIndex = -1;
            _deleteClassPropBtn.Enabled = false;
            _deleteSpecPropBtn.Enabled = false;
            UpdatePartFamilyLinkConfig();
        }

        /// <summary>
        /// Does exactly the same as the class property delete button: it clears both combos
        /// together.
        /// </summary>
        private void _deleteSpecPropBtn_Click(object sender, System.EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }
            _classpropertycombo.SelectedValue = null;
            _specpropertycombo.SelectedIndex = -1;
            _deleteClassPropBtn.Enabled = false;
            _deleteSpecPropBtn.Enabled = false;
            UpdatePartFamilyLinkConfig();
        }
        #endregion

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the ErrorProvider it owns.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: an upper group box holds the ports grid and a lower group box holds the
        /// two combos with their delete buttons. The combos are created with Sorted set to true,
        /// and UpdatePartFamily turns that off before binding; the grid columns added here are
        /// cleared and re-added by UpdatePortsInfo.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            _tableLayoutPanel1 = new DBufferedTableLayoutPanel();
            _classPropLbl = new Label();
            _classpropertycombo = new ComboBox();
            _specPropLbl = new Label();
            _specpropertycombo = new ComboBox();
            _deleteSpecPropBtn = new DevExpress.XtraEditors.SimpleButton();
            _deleteClassPropBtn = new DevExpress.XtraEditors.SimpleButton();
            _portsDgv = new DataGridView();
            _portColumn = new DataGridViewTextBoxColumn();
            _sizeColumn = new DataGridViewComboBoxColumn();
            _endTypeColumn = new DataGridViewComboBoxColumn();
            _errorProvider = new ErrorProvider(components);
            _tableLayoutPanel2 = new TableLayoutPanel();
            _portsInfoGb = new GroupBox();
            _partfamilycheckGb = new GroupBox();
            _tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)_portsDgv).BeginInit();
            ((ISupportInitialize)_errorProvider).BeginInit();
            _tableLayoutPanel2.SuspendLayout();
            _portsInfoGb.SuspendLayout();
            _partfamilycheckGb.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.AutoSize = true;
            _tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel1.ColumnCount = 3;
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel1.Controls.Add(_classPropLbl, 0, 0);
            _tableLayoutPanel1.Controls.Add(_classpropertycombo, 1, 0);
            _tableLayoutPanel1.Controls.Add(_specPropLbl, 0, 1);
            _tableLayoutPanel1.Controls.Add(_specpropertycombo, 1, 1);
            _tableLayoutPanel1.Controls.Add(_deleteSpecPropBtn, 2, 1);
            _tableLayoutPanel1.Controls.Add(_deleteClassPropBtn, 2, 0);
            _tableLayoutPanel1.Dock = DockStyle.Fill;
            _tableLayoutPanel1.Location = new System.Drawing.Point(5, 18);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.Padding = new Padding(10);
            _tableLayoutPanel1.RowCount = 2;
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.Size = new System.Drawing.Size(378, 74);
            _tableLayoutPanel1.TabIndex = 2;
            // 
            // _classPropLbl
            // 
            _classPropLbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _classPropLbl.AutoSize = true;
            _classPropLbl.Location = new System.Drawing.Point(10, 10);
            _classPropLbl.Margin = new Padding(0);
            _classPropLbl.Name = "_classPropLbl";
            _classPropLbl.Padding = new Padding(0, 5, 0, 0);
            _classPropLbl.Size = new System.Drawing.Size(77, 27);
            _classPropLbl.TabIndex = 12;
            _classPropLbl.Text = "Class Property:";
            // 
            // _classpropertycombo
            // 
            _classpropertycombo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _classpropertycombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _classpropertycombo.FormattingEnabled = true;
            _classpropertycombo.Location = new System.Drawing.Point(90, 13);
            _classpropertycombo.Name = "_classpropertycombo";
            _classpropertycombo.Size = new System.Drawing.Size(236, 21);
            _classpropertycombo.Sorted = true;
            _classpropertycombo.TabIndex = 13;
            _classpropertycombo.SelectedIndexChanged += _classpropertycombo_SelectedIndexChanged;
            // 
            // _specPropLbl
            // 
            _specPropLbl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _specPropLbl.AutoSize = true;
            _specPropLbl.Location = new System.Drawing.Point(10, 37);
            _specPropLbl.Margin = new Padding(0);
            _specPropLbl.Name = "_specPropLbl";
            _specPropLbl.Padding = new Padding(0, 5, 0, 0);
            _specPropLbl.Size = new System.Drawing.Size(77, 27);
            _specPropLbl.TabIndex = 14;
            _specPropLbl.Text = "Spec Property:";
            // 
            // _specpropertycombo
            // 
            _specpropertycombo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _specpropertycombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _specpropertycombo.FormattingEnabled = true;
            _specpropertycombo.Location = new System.Drawing.Point(90, 40);
            _specpropertycombo.Name = "_specpropertycombo";
            _specpropertycombo.Size = new System.Drawing.Size(236, 21);
            _specpropertycombo.Sorted = true;
            _specpropertycombo.TabIndex = 15;
            _specpropertycombo.SelectedIndexChanged += _specpropertycombo_SelectedIndexChanged;
            // 
            // _deleteSpecPropBtn
            // 
            _deleteSpecPropBtn.Location = new System.Drawing.Point(332, 40);
            _deleteSpecPropBtn.Name = "_deleteSpecPropBtn";
            _deleteSpecPropBtn.Size = new System.Drawing.Size(33, 21);
            _deleteSpecPropBtn.TabIndex = 29;
            _deleteSpecPropBtn.Click += _deleteSpecPropBtn_Click;
            // 
            // _deleteClassPropBtn
            // 
            _deleteClassPropBtn.Location = new System.Drawing.Point(332, 13);
            _deleteClassPropBtn.Name = "_deleteClassPropBtn";
            _deleteClassPropBtn.Size = new System.Drawing.Size(33, 21);
            _deleteClassPropBtn.TabIndex = 28;
            _deleteClassPropBtn.Click += _deleteClassPropBtn_Click;
            // 
            // _portsDgv
            // 
            _portsDgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            _portsDgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _portsDgv.Columns.AddRange(new DataGridViewColumn[] { _portColumn, _sizeColumn, _endTypeColumn });
            _portsDgv.Dock = DockStyle.Fill;
            _portsDgv.Location = new System.Drawing.Point(5, 18);
            _portsDgv.Margin = new Padding(0);
            _portsDgv.Name = "_portsDgv";
            _portsDgv.RowHeadersVisible = false;
            _portsDgv.Size = new System.Drawing.Size(378, 179);
            _portsDgv.TabIndex = 9;
            _portsDgv.CellValueChanged += OnPortsDgv_CellValueChanged;
            // 
            // _portColumn
            // 
            _portColumn.DefaultCellStyle = dataGridViewCellStyle1;
            _portColumn.HeaderText = "Port";
            _portColumn.Name = "_portColumn";
            _portColumn.ReadOnly = true;
            _portColumn.Width = 51;
            // 
            // _sizeColumn
            // 
            _sizeColumn.HeaderText = "Size property";
            _sizeColumn.Name = "_sizeColumn";
            _sizeColumn.Width = 67;
            // 
            // _endTypeColumn
            // 
            _endTypeColumn.HeaderText = "End type property";
            _endTypeColumn.Name = "_endTypeColumn";
            _endTypeColumn.Width = 86;
            // 
            // _errorProvider
            // 
            _errorProvider.ContainerControl = this;
            // 
            // _tableLayoutPanel2
            // 
            _tableLayoutPanel2.AutoSize = true;
            _tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel2.ColumnCount = 1;
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel2.Controls.Add(_portsInfoGb, 0, 0);
            _tableLayoutPanel2.Controls.Add(_partfamilycheckGb, 0, 1);
            _tableLayoutPanel2.Dock = DockStyle.Fill;
            _tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel2.Name = "_tableLayoutPanel2";
            _tableLayoutPanel2.Padding = new Padding(10);
            _tableLayoutPanel2.RowCount = 2;
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel2.Size = new System.Drawing.Size(408, 329);
            _tableLayoutPanel2.TabIndex = 3;
            // 
            // _portsInfoGb
            // 
            _portsInfoGb.AutoSize = true;
            _portsInfoGb.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _portsInfoGb.Controls.Add(_portsDgv);
            _portsInfoGb.Dock = DockStyle.Fill;
            _portsInfoGb.Location = new System.Drawing.Point(10, 10);
            _portsInfoGb.Margin = new Padding(0, 0, 0, 10);
            _portsInfoGb.MinimumSize = new System.Drawing.Size(0, 200);
            _portsInfoGb.Name = "_portsInfoGb";
            _portsInfoGb.Padding = new Padding(5);
            _portsInfoGb.Size = new System.Drawing.Size(388, 202);
            _portsInfoGb.TabIndex = 0;
            _portsInfoGb.TabStop = false;
            _portsInfoGb.Text = "Ports size and end type";
            // 
            // _partfamilycheckGb
            // 
            _partfamilycheckGb.AutoSize = true;
            _partfamilycheckGb.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _partfamilycheckGb.Controls.Add(_tableLayoutPanel1);
            _partfamilycheckGb.Dock = DockStyle.Fill;
            _partfamilycheckGb.Location = new System.Drawing.Point(10, 222);
            _partfamilycheckGb.Margin = new Padding(0);
            _partfamilycheckGb.Name = "_partfamilycheckGb";
            _partfamilycheckGb.Padding = new Padding(5);
            _partfamilycheckGb.Size = new System.Drawing.Size(388, 97);
            _partfamilycheckGb.TabIndex = 1;
            _partfamilycheckGb.TabStop = false;
            _partfamilycheckGb.Text = "Part Family check";
            // 
            // WizardPage12_AutoPipe
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel2);
            Name = "WizardPage12_AutoPipe";
            Size = new System.Drawing.Size(408, 329);
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)_portsDgv).EndInit();
            ((ISupportInitialize)_errorProvider).EndInit();
            _tableLayoutPanel2.ResumeLayout(false);
            _tableLayoutPanel2.PerformLayout();
            _portsInfoGb.ResumeLayout(false);
            _partfamilycheckGb.ResumeLayout(false);
            _partfamilycheckGb.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
