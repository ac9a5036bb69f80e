/*
 * Builds the P&ID to 3D relationships page of the spec-driven link configuration wizard. One combo
 * picks a 3D property from the external table class. Two combos pick the PipeLineGroup size and
 * spec properties from the P&ID class. A grid maps P&ID class properties to 3D class properties,
 * with map, inconsistency and update-type options per row. On entry the page rebuilds its lists
 * from the project databases, then loads the stored PID3DRelationshipsSettings into the controls.
 * Combo choices are written to the settings at once, and grid rows are written on row leave, row
 * deletion and page leave. The shared _updating flag keeps handlers from saving while values are
 * loaded in code.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.ProjectSetup;
using FenroNor.PlantProjectConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.SpecDrivenLinkConfig.PlantSpecDrivenClasses;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

#endregion

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    ///     Link Configuration wizard page: P&ID<->P3D Relationships: If the new project contains a
    ///     link configuration from an existing project, the page's controls will contain the
    ///     relationship information from the stored link configuration.
    /// </summary>
    internal class WizardPage15_PID3DRelationships : LinkConfigWizardPage
    {
        #region Class Variables

        /// <summary>
        /// Column names of the property tables built for the combos: Name holds the stored property
        /// key (the ValueMember) and DisplayName holds the text shown (the DisplayMember).
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";


        /// <summary>
        /// True while code, not the user, changes combo selections or grid cells. The selection and
        /// cell handlers check it so that loading lists and stored values does not write back to
        /// the configuration or rebuild rows. Each setter resets it in a finally block.
        /// </summary>
        private bool _updating;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _pidPnPID_PropLbl;
        private Label _pipegroupsizeLbl;
        private Label _pipegroupSpecLbl;
        private Label _pid3DMapLbl;
        private ComboBox _pid_pnpid_propCombo;
        private ComboBox _pipeLineGroupSizeCombo;
        private ComboBox _pipeLineGroupSpecCombo;
        /// <summary>
        /// Column order, set in InitializeComponent, is class, P&amp;ID property, 3D property, map,
        /// use-for-inconsistency and update type. The code reaches the first three by index 0, 1
        /// and 2, so reordering the columns breaks those lookups.
        /// </summary>
        private DataGridView _mapDGV;
        private ErrorProvider _errorProvider;
        private DevExpress.XtraEditors.SimpleButton _deletePipeLineGrpSpecBtn;
        private DevExpress.XtraEditors.SimpleButton _deletePipeLineGrpSizeBtn;
        private DevExpress.XtraEditors.SimpleButton _deletePnPIDPropBtn;
        private DataGridViewComboBoxColumn _pidClassGridColumn;
        private DataGridViewComboBoxColumn _pidPropertyGridColumn;
        private DataGridViewComboBoxColumn _p3dPropertyGridColumn;
        private DataGridViewCheckBoxColumn _mapGridColumn;
        private DataGridViewCheckBoxColumn _useForInconsistencyGridCol;
        private DataGridViewComboBoxColumn _updatetypeGridColumn;

        #endregion

        #region Constructor & Log

        #region Log4Net

        /// <summary>
        ///     Reference Log4Net singleton
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();

        #endregion

        /// <summary>
        ///     Initializes a new instance of the <see cref="WizardPage15_PID3DRelationships" /> class.
        /// </summary>
        public WizardPage15_PID3DRelationships()
        {
            // Removing the handler before adding it keeps a repeated subscription from running
            // Localize twice per change. Only this constructor subscribes; the wizard constructor
            // below does not follow language changes.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Controls must exist before Localize and SetVisualStyle set their texts and images.
            InitializeComponent();
            Localize();
            SetVisualStyle();
            SkinColorHelper.ApplySkinColors(this);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="WizardPage15_PID3DRelationships" /> class.
        /// </summary>
        /// <param name="wizard">The wizard page owner.</param>
        public WizardPage15_PID3DRelationships(LinkConfigWizard wizard)
            : base(wizard)
        {
            InitializeComponent();
            Localize();
            SetVisualStyle();
            SkinColorHelper.ApplySkinColors(this);
        }

        #endregion

        #region OVERRIDES

        /// <summary>
        /// Page name and description come from the localized resources, so they follow the current
        /// language each time they are read.
        /// </summary>
        public override string PageName => PlantToolsResources.PIDP3DRelationship_PageName;
        public override string PageDescription => PlantToolsResources.PIDP3DRelationship_Desc;

        /// <summary>
        /// The title is the owning wizard's name with the localized spec-driven label in
        /// parentheses, so this page needs a wizard that is not null when the title is read.
        /// </summary>
        public override string PageTitle => Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";

        /// <summary>
        /// Always complete, so this page never blocks the wizard from moving on; every setting on
        /// it may be left empty.
        /// </summary>
        public override bool IsCompleted => true;

        /// <summary>
        ///     Implement processing to prepare a wizard page to be displayed.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // Double buffering reduces flicker while the grid and combos are refilled below.
            DoubleBuffered = true;

            // The main combo is always usable. The dependent controls are enabled only if it
            // already shows text when the page is entered. Later, UpdateControls can enable them
            // again through the selection handler once a stored property is selected.
            _pid_pnpid_propCombo.Enabled = true;
            if (!string.IsNullOrEmpty(_pid_pnpid_propCombo.SelectedText))
            {
                _mapDGV.Enabled = true;
                _pipeLineGroupSizeCombo.Enabled = true;
                _pipeLineGroupSpecCombo.Enabled = true;
                _deletePnPIDPropBtn.Enabled = true;
                _deletePipeLineGrpSizeBtn.Enabled = true;
                _deletePipeLineGrpSpecBtn.Enabled = true;
            }
            else
            {
                _mapDGV.Enabled = false;
                _pipeLineGroupSizeCombo.Enabled = false;
                _pipeLineGroupSpecCombo.Enabled = false;
                _deletePnPIDPropBtn.Enabled = false;
                _deletePipeLineGrpSizeBtn.Enabled = false;
                _deletePipeLineGrpSpecBtn.Enabled = false;
            }

            // The designer's class items are replaced. InLineAssets and InlineInstruments are
            // offered only when chosen in the class selection settings, while PipeLines and
            // PipeLineGroup are always offered. For example, with only InlineInstruments selected,
            // the list is InlineInstruments, PipeLines, PipeLineGroup.
            _pidClassGridColumn.Items.Clear();
            if (SpecDrivenConfig.ClassSelectedSettings.ClassNames.Contains("InLineAssets"))
            {
                _pidClassGridColumn.Items.Add("InLineAssets");
            }

            if (SpecDrivenConfig.ClassSelectedSettings.ClassNames.Contains("InlineInstruments"))
            {
                _pidClassGridColumn.Items.Add("InlineInstruments");
            }

            _pidClassGridColumn.Items.Add("PipeLines");
            _pidClassGridColumn.Items.Add("PipeLineGroup");
            // Order matters: the combo lists and the grid's update-type choices must be filled
            // before UpdateControls assigns stored values. A SelectedValue that is missing from a
            // list, or a cell value outside its choices, would not be shown.
            Populate3DPnPIDProperties();
            PopulatePipeLineGroupSpecProperties();
            PopulatePipeLineGroupSizeProperties();
            PopulateDataGrid();
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        ///     Implement processing to clean up after a wizard page has been hidden and a new one
        ///     displayed.
        /// </summary>
        /// <returns>Return true for pages that require a call to OnEnterWizardPage</returns>
        public override bool OnLeaveWizardPage()
        {
            // The grid is saved to the configuration before its rows are cleared. Returning true
            // makes the wizard call OnEnterWizardPage again, which rebuilds the rows from the
            // saved configuration.
            AddGridValuetoLinkConfig();
            _mapDGV.Rows.Clear();
            return true;
        }

        #endregion

        #region Display Logic

        private void SetVisualStyle()
        {
            // Each delete button shows the shared delete image with its white pixels made
            // transparent, so the button background shows through.
            _deletePipeLineGrpSpecBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
            _deletePipeLineGrpSizeBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
            _deletePnPIDPropBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
        }

        private DialogResult ShowYNQuestion(string msg)
        {
            // Asks a yes/no question under the link configurations caption, with this page as the
            // owner.
            return GenericDialog.ShowYNQuestion(825, this,
                PlantToolsResources.LinkConfigurations, msg);
        }

        /// <summary>
        ///     Localize labels and tooltips
        /// </summary>
        public void Localize()
        {
            // Reapplies the resource texts to the grid headers and labels. It runs at construction
            // and on each language change, replacing the designer's default English texts.
            _useForInconsistencyGridCol.HeaderText = PlantToolsResources.PIDuseForInconsistencyGridHeader;
            _p3dPropertyGridColumn.HeaderText = PlantToolsResources.P3DPropertyGridHeader;
            _pidClassGridColumn.HeaderText = PlantToolsResources.PIDClassGridHeader;
            _pidPropertyGridColumn.HeaderText = PlantToolsResources.PIDPropertyGridHeader;
            _mapGridColumn.HeaderText = PlantToolsResources.PIDMapGridHeader; //"Map"
            _updatetypeGridColumn.HeaderText = PlantToolsResources.PIDUpdateTypeGridHeader;

            _pipegroupsizeLbl.Text = PlantToolsResources.PipeLineGroup_SizeProperty;
            _pipegroupSpecLbl.Text = PlantToolsResources.PipeLineGroup_SpecProperty;
            _pid3DMapLbl.Text = PlantToolsResources.PIDP3D_MappingDGVLbl;
            _pidPnPID_PropLbl.Text = PlantToolsResources.PIDPnPID_Property;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Relocalizes the page when the tools language changes.
            Localize();
        }


        #region Populate Logic

        private void PopulateDataGrid()
        {
            // Rows are cleared here, so if UpdateControls finds no stored map, the grid is left
            // empty.
            _mapDGV.Rows.Clear();
            PopulateUpdateTypeGrid();
        }

        private void PopulateUpdateTypeGrid()
        {
            // The update-type column lists the inconsistency update choices, showing their Name
            // and storing their Value. DefaultValuesNeeded and UpdateGrid put
            // InconsistencyUpdateType values into these cells, and AddGridValuetoLinkConfig casts
            // them back.
            _updatetypeGridColumn.DataSource = InconsistencyUpdateTypeChoice.GetChoices();
            _updatetypeGridColumn.DisplayMember = NameColumn;
            _updatetypeGridColumn.ValueMember = "Value";
        }

        private void PopulatePIDPropertyGrid(string classname, DataGridViewRow dgvRow)
        {
            // Fills only this row's P&ID property cell, so each row's list matches the class
            // chosen in that row. Nothing changes when the P&ID database has no class of that
            // name.
            if (Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(classname) is { } cls)
            {
                var propTable = new DataTable();
                var nameCol = new DataColumn(NameColumn);
                var dispNameCol = new DataColumn(DisplayNameColumn);
                propTable.Columns.Add(nameCol);
                propTable.Columns.Add(dispNameCol);
                // Properties are sorted by display name, and the view sorts by display name again.
                // Each entry's key becomes the stored value and its display text becomes what the
                // cell shows.
                foreach (var (key, value) in SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration
                             .GetAllProperties(cls, out _, true).OrderBy(entry => entry.Value))
                {
                    var row = propTable.NewRow();
                    row[NameColumn] = key;
                    row[DisplayNameColumn] = value;
                    propTable.Rows.Add(row);
                }

                // Cells[1] is the P&ID property column, so its value must be one of the Name keys
                // set here.
                var propView = new DataView(propTable) { Sort = DisplayNameColumn };
                ((DataGridViewComboBoxCell)dgvRow.Cells[1]).DataSource = propView;
                ((DataGridViewComboBoxCell)dgvRow.Cells[1]).ValueMember = NameColumn;
                ((DataGridViewComboBoxCell)dgvRow.Cells[1]).DisplayMember = DisplayNameColumn;
            }
        }

        private void Populate3DPnPIDProperties()
        {
            try
            {
                // Setting DataSource fires SelectedIndexChanged. The flag makes the handler skip
                // saving and only enable controls when a property is already stored.
                _updating = true;
                IClassDefinition cls = null;
                // The class is looked up in the piping (3D) database under the name of the
                // configured external table. A missing piping part or database leaves cls null,
                // and the combo keeps whatever list it had before.
                if (Wizard.Project.PipingProjectPart != null && Wizard.Project.PipingProjectPart.Database != null)
                {
                    cls = Wizard.Project.PipingProjectPart.Database
                        .GetClassDefinition(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
                }

                if (cls != null)
                {
                    var propTable = new DataTable();
                    var nameCol = new DataColumn(NameColumn);
                    var dispNameCol = new DataColumn(DisplayNameColumn);
                    propTable.Columns.Add(nameCol);
                    propTable.Columns.Add(dispNameCol);
                    foreach (var (key, value) in SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration
                                 .GetAllProperties(cls, out _, true).OrderBy(entry => entry.Value))
                    {
                        var row = propTable.NewRow();
                        row[NameColumn] = key;
                        row[DisplayNameColumn] = value;
                        propTable.Rows.Add(row);
                    }

                    var propView = new DataView(propTable) { Sort = DisplayNameColumn };
                    _pid_pnpid_propCombo.DataSource = propView;
                    _pid_pnpid_propCombo.ValueMember = NameColumn;
                    _pid_pnpid_propCombo.DisplayMember = DisplayNameColumn;
                }

                try
                {
                    // Clears the selection the binding makes, so the combo starts empty until
                    // UpdateControls selects the stored value. Any exception thrown by the combo
                    // here is ignored.
                    _pid_pnpid_propCombo.SelectedItem = null;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // The flag is reset even if a lookup throws, so later user changes are saved
                // again.
                _updating = false;
            }
        }

        private void Populate3DGridProperties(string p3dClassname, DataGridViewRow dgvRow)
        {
            IClassDefinition cls = null;
            // With an empty class name no lookup is made, and the row's 3D property cell keeps its
            // current list.
            if (!string.IsNullOrEmpty(p3dClassname))
            {
                cls = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(p3dClassname);
            }

            if (cls != null)
            {
                var propTable = new DataTable();
                var nameCol = new DataColumn(NameColumn);
                var dispNameCol = new DataColumn(DisplayNameColumn);
                propTable.Columns.Add(nameCol);
                propTable.Columns.Add(dispNameCol);
                foreach (var (key, value) in SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration
                             .GetAllProperties(cls, out _, true).OrderBy(entry => entry.Value))
                {
                    var row = propTable.NewRow();
                    row[NameColumn] = key;
                    row[DisplayNameColumn] = value;
                    propTable.Rows.Add(row);
                }

                // Cells[2] is the 3D property column, filled here from the 3D class's properties.
                var propView = new DataView(propTable) { Sort = DisplayNameColumn };
                ((DataGridViewComboBoxCell)dgvRow.Cells[2]).DataSource = propView;
                ((DataGridViewComboBoxCell)dgvRow.Cells[2]).ValueMember = NameColumn;
                ((DataGridViewComboBoxCell)dgvRow.Cells[2]).DisplayMember = DisplayNameColumn;
            }
        }

        private void PopulatePipeLineGroupSizeProperties()
        {
            try
            {
                _updating = true;
                // Both PipeLineGroup combos are filled from the same P&ID PipeLineGroup class, so
                // they offer the same properties. Only the chosen value differs.
                var cls = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition("PipeLineGroup");
                if (cls != null)
                {
                    var propTable = new DataTable();
                    var nameCol = new DataColumn(NameColumn);
                    var dispNameCol = new DataColumn(DisplayNameColumn);
                    propTable.Columns.Add(nameCol);
                    propTable.Columns.Add(dispNameCol);
                    foreach (var (key, value) in SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration
                                 .GetAllProperties(cls, out _, true).OrderBy(entry => entry.Value))
                    {
                        var row = propTable.NewRow();
                        row[NameColumn] = key;
                        row[DisplayNameColumn] = value;
                        propTable.Rows.Add(row);
                    }

                    var propView = new DataView(propTable) { Sort = DisplayNameColumn };
                    _pipeLineGroupSizeCombo.DataSource = propView;
                    _pipeLineGroupSizeCombo.ValueMember = NameColumn;
                    _pipeLineGroupSizeCombo.DisplayMember = DisplayNameColumn;
                }

                try
                {
                    // Starts with no selection, the same as the other combos. A thrown exception
                    // is ignored, and the finally block still clears the flag.
                    _pipeLineGroupSizeCombo.SelectedItem = null;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private void PopulatePipeLineGroupSpecProperties()
        {
            try
            {
                _updating = true;
                // Lists the same PipeLineGroup properties as the size combo, into the spec combo.
                var cls = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition("PipeLineGroup");
                if (cls != null)
                {
                    var propTable = new DataTable();
                    var nameCol = new DataColumn(NameColumn);
                    var dispNameCol = new DataColumn(DisplayNameColumn);
                    propTable.Columns.Add(nameCol);
                    propTable.Columns.Add(dispNameCol);
                    foreach (var (key, value) in SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration
                                 .GetAllProperties(cls, out _, true).OrderBy(entry => entry.Value))
                    {
                        var row = propTable.NewRow();
                        row[NameColumn] = key;
                        row[DisplayNameColumn] = value;
                        propTable.Rows.Add(row);
                    }

                    var propView = new DataView(propTable) { Sort = DisplayNameColumn };
                    _pipeLineGroupSpecCombo.DataSource = propView;
                    _pipeLineGroupSpecCombo.ValueMember = NameColumn;
                    _pipeLineGroupSpecCombo.DisplayMember = DisplayNameColumn;
                }

                try
                {
                    _pipeLineGroupSpecCombo.SelectedItem = null;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                _updating = false;
            }
        }

        #endregion

        #region AddtoLinkConfig

        /// <summary>
        /// A cleared combo clears the setting in the configuration. The delete buttons call these
        /// methods after clearing, so the stored value is removed.
        /// </summary>
        private void AddPipeLineSizetoLinkConfig()
        {
            // A cleared combo clears the setting in the configuration.
            // The delete buttons call these methods after clearing, so the stored value is
            // removed.
            if (_pipeLineGroupSizeCombo.SelectedItem != null)
            {
                // Stores the selected Name key, not the display text.
                SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty =
                    _pipeLineGroupSizeCombo.SelectedValue.ToString();
            }
            else
            {
                SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty = null;
            }
        }

        private void AddPipeLineSpectoLinkConfig()
        {
            // Same rule as the size setting: a selected item stores its Name key, and no selection
            // stores null.
            if (_pipeLineGroupSpecCombo.SelectedItem != null)
            {
                SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty =
                    _pipeLineGroupSpecCombo.SelectedValue.ToString();
            }
            else
            {
                SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty = null;
            }
        }

        private void AddPnPIDProptoLinkConfig()
        {
            // Stores the chosen 3D property key. Clearing the combo stores null, which
            // UpdateControls reads as no property chosen and then does not rebuild the grid.
            if (_pid_pnpid_propCombo.SelectedItem != null)
            {
                SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty =
                    _pid_pnpid_propCombo.SelectedValue.ToString();
            }
            else
            {
                SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty = null;
            }
        }

        private void AddGridValuetoLinkConfig()
        {
            // The whole map is rebuilt from the grid each time, so rows removed from the grid
            // disappear from the configuration. A row is skipped unless its class, P&ID property
            // and 3D property are all set, which also skips the empty new-row line.
            SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Clear();
            foreach (DataGridViewRow dgvRow in _mapDGV.Rows)
            {
                // The Tag holds the map the row was loaded from, if any. New rows typed by the
                // user have no Tag.
                var tag = dgvRow.Tag as ClassPropertiesMap;
                if (dgvRow.Cells[_pidClassGridColumn.Name].Value != null
                    && dgvRow.Cells[_pidPropertyGridColumn.Name].Value != null
                    && dgvRow.Cells[_p3dPropertyGridColumn.Name].Value != null)
                {
                    // Each row becomes its own map holding one property pair. Two rows loaded from
                    // one stored map therefore come back as two maps, each carrying that map's
                    // guid.
                    var cpm = new ClassPropertiesMap { PIDClass = dgvRow.Cells[_pidClassGridColumn.Name].Value.ToString(), MappedProperties = new List<PropertyPair>() };
                    if (tag != null)
                        cpm.ClassPropertiesMapGuid = tag.ClassPropertiesMapGuid;
                    var pidProperty = (string)dgvRow.Cells[_pidPropertyGridColumn.Name].Value;
                    var p3dProperty = (string)dgvRow.Cells[_p3dPropertyGridColumn.Name].Value;
                    PropertyPair propertyPair = null;

                    // The stored pair's guid is kept only when both properties are unchanged. For
                    // example, with a stored pair X/Y holding guid G, a row still showing X/Y
                    // keeps G. Changing Y to Z finds no match, so no guid is copied.
                    if (tag != null && tag.MappedProperties != null && tag.MappedProperties.Count > 0)
                    {
                        propertyPair = tag.MappedProperties.FirstOrDefault(o =>
                            o.PIDProperty == pidProperty && o.P3DProperty == p3dProperty);
                    }

                    var pp = new PropertyPair
                    {
                        PIDProperty = pidProperty,
                        P3DProperty = p3dProperty
                    };
                    if (propertyPair != null)
                    {
                        pp.PropertyPairGuid = propertyPair.PropertyPairGuid;
                    }

                    // Checkbox and update-type cells are copied only when set, so pair defaults
                    // stand for any cell left null.
                    if (dgvRow.Cells[_mapGridColumn.Name].Value != null)
                    {
                        pp.MapProperty = (bool)dgvRow.Cells[_mapGridColumn.Name].Value;
                    }

                    if (dgvRow.Cells[_useForInconsistencyGridCol.Name].Value != null)
                    {
                        pp.UseForInconsistencyCheck =
                            (bool)dgvRow.Cells[_useForInconsistencyGridCol.Name].Value;
                    }

                    if (dgvRow.Cells[_updatetypeGridColumn.Name].Value != null)
                    {
                        pp.InconsistencyUpdateType =
                            (InconsistencyUpdateType)dgvRow.Cells[_updatetypeGridColumn.Name].Value;
                    }

                    cpm.MappedProperties.Add(pp);
                    SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Add(cpm);
                }
            }
        }

        /**
         * Populates the P&ID and P3D property columns in the data grid for the specified row.
         * 
         * This method reads the selected class from the P&ID class column of the provided DataGridViewRow,
         * and then populates the P&ID property column and the P3D property column
         * based on the class name. It checks the class name case-insensitively to determine the appropriate
         * 3D class and property mappings.
         * 
         * @param row The DataGridViewRow for which the P&ID and P3D properties need to be populated.
         */
        private void PopulatePIDAndP3DPropertiesColumnsForRow(DataGridViewRow row)
        {
            // A row without a class keeps its lists unchanged.
            if (row.Cells[_pidClassGridColumn.Name].Value != null)
            {
                string classname = row.Cells[_pidClassGridColumn.Name].Value.ToString();
                PopulatePIDPropertyGrid(classname, row);
                // Matching ignores case. Inline assets and inline instruments both map to
                // PipeRunComponent, PipeLines to EngineeringItems, and PipeLineGroup to
                // P3dLineGroup. Any other class name fills only the P&ID property list.
                if (classname.Equals("InLineAssets", StringComparison.InvariantCultureIgnoreCase))
                {
                    Populate3DGridProperties("PipeRunComponent", row);
                }

                if (classname.Equals("InlineInstruments", StringComparison.InvariantCultureIgnoreCase))
                {
                    Populate3DGridProperties("PipeRunComponent", row);
                }

                if (classname.Equals("PipeLines", StringComparison.InvariantCultureIgnoreCase))
                {
                    Populate3DGridProperties("EngineeringItems", row);
                }

                if (classname.Equals("PipeLineGroup", StringComparison.InvariantCultureIgnoreCase))
                {
                    Populate3DGridProperties("P3dLineGroup", row);
                }
            }
        }

        private void UpdateGrid()
        {
            try
            {
                // Layout is suspended while the rows are rebuilt and resumed in finally, even if a
                // row fails.
                _mapDGV.SuspendLayout();
                _mapDGV.Rows.Clear();

                foreach (var cpm in SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap)
                {
                    // One grid row is added per mapped property pair, and every row of a map is
                    // tagged with that map so AddGridValuetoLinkConfig can keep its guids.
                    foreach (var mapProp in cpm.MappedProperties)
                    {
                        var dgvRow = _mapDGV.Rows[_mapDGV.Rows.Add()];
                        dgvRow.Tag = cpm;
                        // The class cell is set first and its property lists filled before the
                        // property values are assigned, so those values are present in the cells'
                        // lists. Stored names are trimmed of surrounding spaces.
                        dgvRow.Cells[_pidClassGridColumn.Name].Value = cpm.PIDClass.Trim();
                        PopulatePIDAndP3DPropertiesColumnsForRow(dgvRow);

                        dgvRow.Cells[_pidPropertyGridColumn.Name].Value = mapProp.PIDProperty.Trim();
                        dgvRow.Cells[_p3dPropertyGridColumn.Name].Value = mapProp.P3DProperty.Trim();
                        dgvRow.Cells[_mapGridColumn.Name].Value = mapProp.MapProperty;
                        dgvRow.Cells[_useForInconsistencyGridCol.Name].Value = mapProp.UseForInconsistencyCheck;
                        dgvRow.Cells[_updatetypeGridColumn.Name].Value = mapProp.InconsistencyUpdateType;
                        dgvRow.Tag = cpm;
                    }
                }
            }
            finally
            {
                _mapDGV.ResumeLayout();
            }
        }


        #endregion

        #region Page Specific Logic

        /// <summary>
        ///     Update the wizard page controls.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                // Assigning SelectedValue fires the combos' selection handlers. The flag makes
                // them skip saving, and for the main combo it only enables the dependent controls.
                _updating = true;

                // The main property is checked only for null, while the size and spec values are
                // also skipped when empty. A value missing from a combo's list leaves that combo
                // without a selection.
                if (SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty != null)
                {
                    _pid_pnpid_propCombo.SelectedValue = SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty;
                }

                if (!string.IsNullOrEmpty(SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty))
                {
                    _pipeLineGroupSizeCombo.SelectedValue =
                        SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SizeProperty;
                }

                if (!string.IsNullOrEmpty(SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty))
                {
                    _pipeLineGroupSpecCombo.SelectedValue =
                        SpecDrivenConfig.PID3DRelationshipsSettings.PipeLineGroup_SpecProperty;
                }

                // The grid is rebuilt only when a map is stored and the 3D property is set.
                // Otherwise it stays as PopulateDataGrid left it, empty.
                if (SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap != null &&
                    SpecDrivenConfig.PID3DRelationshipsSettings.PIDToP3DPropertiesMap.Count > 0 &&
                    SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty != null)
                {
                    UpdateGrid();
                }
            }
            finally
            {
                _updating = false;
            }
        }

        private void OnMapDGV_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Fills the new row with the defaults of a fresh PropertyPair, so an untouched row
            // saves the same flags and update type as the configuration model.
            if (e.Row != null)
            {
                try
                {
                    _updating = true;
                    var pp = new PropertyPair();
                    e.Row.Cells[_mapGridColumn.Name].Value = pp.MapProperty;
                    e.Row.Cells[_useForInconsistencyGridCol.Name].Value = pp.UseForInconsistencyCheck;
                    e.Row.Cells[_updatetypeGridColumn.Name].Value = pp.InconsistencyUpdateType;
                }
                finally
                {
                    _updating = false;
                }
            }
        }

        #endregion

        #region UI Actions

        private void OnPid_pnpid_propCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // During loading the combo's change is not saved. Dependent controls are enabled only
            // if the stored property is not empty, so they turn on when a saved selection is
            // restored.
            if (_updating)
            {
                if (!string.IsNullOrEmpty(SpecDrivenConfig.PID3DRelationshipsSettings.P3D_PIDPnPIDProperty))
                {
                    _pid_pnpid_propCombo.Enabled = true;
                    _mapDGV.Enabled = true;
                    _pipeLineGroupSizeCombo.Enabled = true;
                    _pipeLineGroupSpecCombo.Enabled = true;
                    _deletePnPIDPropBtn.Enabled = true;
                }
            }
            else
            {
                // A user choice enables the dependent controls, saves the property and tells the
                // wizard to recheck completion.
                _pid_pnpid_propCombo.Enabled = true;
                _mapDGV.Enabled = true;
                _pipeLineGroupSizeCombo.Enabled = true;
                _pipeLineGroupSpecCombo.Enabled = true;
                _deletePnPIDPropBtn.Enabled = true;
                AddPnPIDProptoLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }


        private void OnPipeLineGroupSizeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Code-driven changes, such as populating or restoring values, must not overwrite the
            // stored setting.
            if (_updating)
            {
                return;
            }

            // The delete button is enabled once the user makes a choice. Clearing the combo in
            // code also lands here when the flag is off, then saves null.
            _deletePipeLineGrpSizeBtn.Enabled = true;
            AddPipeLineSizetoLinkConfig();
        }

        private void OnPipeLineGroupSpecCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }

            _deletePipeLineGrpSpecBtn.Enabled = true;
            AddPipeLineSpectoLinkConfig();
        }

        /// <summary>
        /// An empty handler keeps the grid from showing its default error dialog, for example when
        /// a combo cell holds a value missing from its list while the lists are rebuilt.
        /// </summary>
        private void OnMapDGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        private void OnMapDGV_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The configuration is rebuilt from the remaining rows, so the deleted row's pair is
            // removed.
            AddGridValuetoLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        private void OnMapDGV_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updating)
            {
                return;
            }

            // Header clicks report -1 and are ignored. Only column 0, the class column, resets the
            // row.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                if (e.ColumnIndex == 0) //Classname
                {
                    // The handler is detached while the two property cells are cleared, so those
                    // writes do not reenter it. The old property values would not fit the new
                    // class's lists.
                    _mapDGV.CellValueChanged -= OnMapDGV_CellValueChanged;
                    _mapDGV.Rows[e.RowIndex].Cells[_pidPropertyGridColumn.Name].Value = null;
                    _mapDGV.Rows[e.RowIndex].Cells[_p3dPropertyGridColumn.Name].Value = null;
                    _mapDGV.CellValueChanged += OnMapDGV_CellValueChanged;

                    PopulatePIDAndP3DPropertiesColumnsForRow(_mapDGV.Rows[e.RowIndex]);
                }

                // Any cell edit makes the wizard recheck completion, even though IsCompleted is
                // always true.
                RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnMapDGV_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (_updating)
            {
                return;
            }

            // Leaving a real row saves the whole grid, so edits reach the configuration before the
            // page is left.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                AddGridValuetoLinkConfig();
            }
        }


        private void OnDeletePnPIDPropBtn_Click(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }

            // Only a Yes answer clears anything, and the answer is not cached.
            var res = ShowYNQuestion(PlantToolsResources.PnPIDComboDeleteBtnMsg);
            if (res == DialogResult.Yes)
            {
                _pid_pnpid_propCombo.SelectedText = string.Empty;
                // SelectedIndex -1 fires the selection handler, which enables the dependent
                // controls and saves null. The disabling steps further down must therefore come
                // after each clear to win.
                _pid_pnpid_propCombo.SelectedIndex = -1;
                _pid_pnpid_propCombo.Enabled = true;
                AddPnPIDProptoLinkConfig();
                // Without the main property, the PipeLineGroup settings and the grid map are also
                // cleared in the configuration. Each combo is cleared before its Add method, so
                // null is stored.
                _pipeLineGroupSizeCombo.Enabled = false;
                _pipeLineGroupSizeCombo.SelectedText = string.Empty;
                _pipeLineGroupSizeCombo.SelectedIndex = -1;
                AddPipeLineSizetoLinkConfig();
                _pipeLineGroupSpecCombo.Enabled = false;
                _pipeLineGroupSpecCombo.SelectedText = string.Empty;
                _pipeLineGroupSpecCombo.SelectedIndex = -1;
                AddPipeLineSpectoLinkConfig();
                // Clearing the rows and then saving the grid leaves the stored map empty.
                _mapDGV.Rows.Clear();
                _mapDGV.Enabled = false;
                AddGridValuetoLinkConfig();
                // The combos' handlers re-enabled these buttons during the clears above, so they
                // are disabled last.
                _deletePnPIDPropBtn.Enabled = false;
                _deletePipeLineGrpSizeBtn.Enabled = false;
                _deletePipeLineGrpSpecBtn.Enabled = false;
            }
        }

        private void OnDeletePipeLineGrpSizeBtn_Click(object sender, EventArgs e)
        {
            // Both delete buttons clear the size and the spec together and store null for both.
            _pipeLineGroupSizeCombo.SelectedText = string.Empty;
            _pipeLineGroupSizeCombo.SelectedIndex = -1;
            _pipeLineGroupSpecCombo.SelectedText = string.Empty;
            _pipeLineGroupSpecCombo.SelectedIndex = -1;
            AddPipeLineSizetoLinkConfig();
            AddPipeLineSpectoLinkConfig();
            // The combos' handlers turned the delete buttons back on during the clears, so they
            // are turned off again last.
            _deletePipeLineGrpSizeBtn.Enabled = false;
            _deletePipeLineGrpSpecBtn.Enabled = false;
        }

        private void OnDeletePipeLineGrpSpecBtn_Click(object sender, EventArgs e)
        {
            // Same steps as the size delete button: both PipeLineGroup settings are cleared and
            // stored as null.
            _pipeLineGroupSizeCombo.SelectedText = string.Empty;
            _pipeLineGroupSizeCombo.SelectedIndex = -1;
            _pipeLineGroupSpecCombo.SelectedText = string.Empty;
            _pipeLineGroupSpecCombo.SelectedIndex = -1;
            AddPipeLineSizetoLinkConfig();
            AddPipeLineSpectoLinkConfig();
            // Disabled after the clears, for the same reason as in the size delete handler.
            _deletePipeLineGrpSizeBtn.Enabled = false;
            _deletePipeLineGrpSpecBtn.Enabled = false;
        }

        #endregion


        #region Component Designer generated code

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///     true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the error provider, before the base
            // control cleans up its child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support - do not modify the contents of this method with
        ///     the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _tableLayoutPanel = new TableLayoutPanel();
            _deletePipeLineGrpSpecBtn = new DevExpress.XtraEditors.SimpleButton();
            _deletePipeLineGrpSizeBtn = new DevExpress.XtraEditors.SimpleButton();
            _deletePnPIDPropBtn = new DevExpress.XtraEditors.SimpleButton();
            _pidPnPID_PropLbl = new Label();
            _pipegroupsizeLbl = new Label();
            _pipegroupSpecLbl = new Label();
            _pid3DMapLbl = new Label();
            _pid_pnpid_propCombo = new ComboBox();
            _pipeLineGroupSizeCombo = new ComboBox();
            _pipeLineGroupSpecCombo = new ComboBox();
            _mapDGV = new DataGridView();
            _pidClassGridColumn = new DataGridViewComboBoxColumn();
            _pidPropertyGridColumn = new DataGridViewComboBoxColumn();
            _p3dPropertyGridColumn = new DataGridViewComboBoxColumn();
            _mapGridColumn = new DataGridViewCheckBoxColumn();
            _useForInconsistencyGridCol = new DataGridViewCheckBoxColumn();
            _updatetypeGridColumn = new DataGridViewComboBoxColumn();
            _errorProvider = new ErrorProvider(components);
            _tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_mapDGV).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_errorProvider).BeginInit();
            SuspendLayout();
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.ColumnCount = 4;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 168F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_deletePipeLineGrpSpecBtn, 2, 2);
            _tableLayoutPanel.Controls.Add(_deletePipeLineGrpSizeBtn, 2, 1);
            _tableLayoutPanel.Controls.Add(_deletePnPIDPropBtn, 2, 0);
            _tableLayoutPanel.Controls.Add(_pidPnPID_PropLbl, 0, 0);
            _tableLayoutPanel.Controls.Add(_pipegroupsizeLbl, 0, 1);
            _tableLayoutPanel.Controls.Add(_pipegroupSpecLbl, 0, 2);
            _tableLayoutPanel.Controls.Add(_pid3DMapLbl, 0, 3);
            _tableLayoutPanel.Controls.Add(_pid_pnpid_propCombo, 1, 0);
            _tableLayoutPanel.Controls.Add(_pipeLineGroupSizeCombo, 1, 1);
            _tableLayoutPanel.Controls.Add(_pipeLineGroupSpecCombo, 1, 2);
            _tableLayoutPanel.Controls.Add(_mapDGV, 0, 4);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(3);
            _tableLayoutPanel.RowCount = 5;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 28F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(453, 435);
            _tableLayoutPanel.TabIndex = 0;

            _deletePipeLineGrpSpecBtn.Dock = DockStyle.Left;
            _deletePipeLineGrpSpecBtn.Location = new Point(374, 60);
            _deletePipeLineGrpSpecBtn.Name = "_deletePipeLineGrpSpecBtn";
            _deletePipeLineGrpSpecBtn.Size = new Size(33, 22);
            _deletePipeLineGrpSpecBtn.TabIndex = 33;
            _deletePipeLineGrpSpecBtn.Click += new EventHandler(OnDeletePipeLineGrpSpecBtn_Click);

            _deletePipeLineGrpSizeBtn.Dock = DockStyle.Left;
            _deletePipeLineGrpSizeBtn.Location = new Point(374, 33);
            _deletePipeLineGrpSizeBtn.Name = "_deletePipeLineGrpSizeBtn";
            _deletePipeLineGrpSizeBtn.Size = new Size(33, 21);
            _deletePipeLineGrpSizeBtn.TabIndex = 32;
            _deletePipeLineGrpSizeBtn.Click += new EventHandler(OnDeletePipeLineGrpSizeBtn_Click);

            _deletePnPIDPropBtn.Dock = DockStyle.Left;
            _deletePnPIDPropBtn.Location = new Point(374, 6);
            _deletePnPIDPropBtn.Name = "_deletePnPIDPropBtn";
            _deletePnPIDPropBtn.Size = new Size(33, 21);
            _deletePnPIDPropBtn.TabIndex = 31;
            _deletePnPIDPropBtn.Click += new EventHandler(OnDeletePnPIDPropBtn_Click);

            _pidPnPID_PropLbl.AutoSize = true;
            _pidPnPID_PropLbl.Location = new Point(6, 10);
            _pidPnPID_PropLbl.Margin = new Padding(3, 7, 3, 0);
            _pidPnPID_PropLbl.Name = "_pidPnPID_PropLbl";
            _pidPnPID_PropLbl.Size = new Size(107, 13);
            _pidPnPID_PropLbl.TabIndex = 0;
            _pidPnPID_PropLbl.Text = "P&&ID PnPID Property";

            _pipegroupsizeLbl.AutoSize = true;
            _pipegroupsizeLbl.Location = new Point(6, 37);
            _pipegroupsizeLbl.Margin = new Padding(3, 7, 3, 0);
            _pipegroupsizeLbl.Name = "_pipegroupsizeLbl";
            _pipegroupsizeLbl.Size = new Size(100, 13);
            _pipegroupsizeLbl.TabIndex = 1;
            _pipegroupsizeLbl.Text = "PipeLineGroup Size";

            _pipegroupSpecLbl.AutoSize = true;
            _pipegroupSpecLbl.Location = new Point(6, 64);
            _pipegroupSpecLbl.Margin = new Padding(3, 7, 3, 0);
            _pipegroupSpecLbl.Name = "_pipegroupSpecLbl";
            _pipegroupSpecLbl.Size = new Size(105, 13);
            _pipegroupSpecLbl.TabIndex = 2;
            _pipegroupSpecLbl.Text = "PipeLineGroup Spec";

            _pid3DMapLbl.AutoSize = true;
            _pid3DMapLbl.Location = new Point(6, 90);
            _pid3DMapLbl.Margin = new Padding(3, 5, 3, 0);
            _pid3DMapLbl.Name = "_pid3DMapLbl";
            _pid3DMapLbl.Size = new Size(113, 13);
            _pid3DMapLbl.TabIndex = 3;
            _pid3DMapLbl.Text = "P&&ID <--> 3D Mapping";
            _pid_pnpid_propCombo.Dock = DockStyle.Fill;
            _pid_pnpid_propCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _pid_pnpid_propCombo.FormattingEnabled = true;
            _pid_pnpid_propCombo.Location = new Point(174, 6);
            _pid_pnpid_propCombo.Name = "_pid_pnpid_propCombo";
            _pid_pnpid_propCombo.Size = new Size(194, 21);
            _pid_pnpid_propCombo.TabIndex = 4;
            _pid_pnpid_propCombo.SelectedIndexChanged += new EventHandler(OnPid_pnpid_propCombo_SelectedIndexChanged);

            _pipeLineGroupSizeCombo.Dock = DockStyle.Fill;
            _pipeLineGroupSizeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _pipeLineGroupSizeCombo.FormattingEnabled = true;
            _pipeLineGroupSizeCombo.Location = new Point(174, 33);
            _pipeLineGroupSizeCombo.Name = "_pipeLineGroupSizeCombo";
            _pipeLineGroupSizeCombo.Size = new Size(194, 21);
            _pipeLineGroupSizeCombo.TabIndex = 5;
            _pipeLineGroupSizeCombo.SelectedIndexChanged +=
                new EventHandler(OnPipeLineGroupSizeCombo_SelectedIndexChanged);

            _pipeLineGroupSpecCombo.Dock = DockStyle.Fill;
            _pipeLineGroupSpecCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            _pipeLineGroupSpecCombo.FormattingEnabled = true;
            _pipeLineGroupSpecCombo.Location = new Point(174, 60);
            _pipeLineGroupSpecCombo.Name = "_pipeLineGroupSpecCombo";
            _pipeLineGroupSpecCombo.Size = new Size(194, 21);
            _pipeLineGroupSpecCombo.TabIndex = 6;
            _pipeLineGroupSpecCombo.SelectedIndexChanged +=
                new EventHandler(OnPipeLineGroupSpecCombo_SelectedIndexChanged);

            _mapDGV.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            _mapDGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _mapDGV.Columns.AddRange(new DataGridViewColumn[]
            {
                _pidClassGridColumn,
                _pidPropertyGridColumn,
                _p3dPropertyGridColumn,
                _mapGridColumn,
                _useForInconsistencyGridCol,
                _updatetypeGridColumn
            });
            _tableLayoutPanel.SetColumnSpan(_mapDGV, 4);
            _mapDGV.Dock = DockStyle.Fill;
            _mapDGV.Location = new Point(6, 112);
            _mapDGV.Name = "_mapDGV";
            _mapDGV.Size = new Size(441, 317);
            _mapDGV.TabIndex = 7;
            _mapDGV.CellValueChanged += new DataGridViewCellEventHandler(OnMapDGV_CellValueChanged);
            _mapDGV.DataError += new DataGridViewDataErrorEventHandler(OnMapDGV_DataError);
            _mapDGV.DefaultValuesNeeded += new DataGridViewRowEventHandler(OnMapDGV_DefaultValuesNeeded);
            _mapDGV.RowLeave += new DataGridViewCellEventHandler(OnMapDGV_RowLeave);
            _mapDGV.UserDeletedRow += new DataGridViewRowEventHandler(OnMapDGV_UserDeletedRow);
            _pidClassGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _pidClassGridColumn.FillWeight = 86.49746F;
            _pidClassGridColumn.HeaderText = "P&ID Class";
            _pidClassGridColumn.Items.AddRange(new object[] { "InLineAssets", "PipeLines", "PipeLineGroup" });
            _pidClassGridColumn.MaxDropDownItems = 10;
            _pidClassGridColumn.Name = "_pidClassGridColumn";

            _pidPropertyGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _pidPropertyGridColumn.FillWeight = 86.49746F;
            _pidPropertyGridColumn.HeaderText = "P&ID Property";
            _pidPropertyGridColumn.Name = "_pidPropertyGridColumn";

            _p3dPropertyGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _p3dPropertyGridColumn.FillWeight = 86.49746F;
            _p3dPropertyGridColumn.HeaderText = "3D Property";
            _p3dPropertyGridColumn.Name = "_p3dPropertyGridColumn";

            _mapGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            _mapGridColumn.FillWeight = 167.5127F;
            _mapGridColumn.HeaderText = "Map";
            _mapGridColumn.Name = "_mapGridColumn";
            _mapGridColumn.Width = 34;

            _useForInconsistencyGridCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            _useForInconsistencyGridCol.FillWeight = 86.49746F;
            _useForInconsistencyGridCol.HeaderText = "Use for Inconsistency";
            _useForInconsistencyGridCol.Name = "_useForInconsistencyGridCol";
            _useForInconsistencyGridCol.Width = 104;
            _updatetypeGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _updatetypeGridColumn.FillWeight = 86.49746F;
            _updatetypeGridColumn.HeaderText = "Update Type";
            _updatetypeGridColumn.Name = "_updatetypeGridColumn";
            _errorProvider.ContainerControl = this;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_tableLayoutPanel);
            Name = "WizardPage15_PID3DRelationships";
            Size = new Size(453, 435);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_mapDGV).EndInit();
            ((System.ComponentModel.ISupportInitialize)_errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
    }
}
