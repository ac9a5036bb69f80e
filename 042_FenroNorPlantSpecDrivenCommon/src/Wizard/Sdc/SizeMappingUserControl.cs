/*
 * Shows one port's column mappings as grid rows, each linking an external table column to a class
 * property and carrying Visible and use-as-filter flags. The constructor stores its inputs, builds
 * and localizes the UI, titles the group box with the port name and fills the grid through
 * UpdateControls. Filling reads the port's MappedColumns into rows and drops any mapping whose
 * external column or class property is no longer offered, reporting each one. After a user edit or
 * row deletion, MappedColumns is rebuilt from the grid rows and handed to the enclosing
 * WizardPage07_SizeMappedFields through UpdateLinkConfig. The _updatingDataGrid flag keeps the
 * grid's own filling from triggering that rebuild.
 */
namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
    using FenroNor.PlantToolLogger;
    using FenroNor.PlantToolResources;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Controls UserControl
    /// </summary>
    public partial class SizeMappingUserControl : UserControl
    {
        #region Private Variables
        private readonly LinkConfigWizard _wizard;
        private readonly PortColumnInfo _portColumnInfo;
        /// <summary>
        /// Set only while UpdateControls writes rows, so OnDataGridView_CellValueChanged ignores
        /// those writes; otherwise each cell assignment would clear and rebuild MappedColumns while
        /// UpdateControls is still looping over it by index.
        /// </summary>
        private bool _updatingDataGrid;
        /// <summary>
        /// Keys are the property names stored in the class-property cells; values are the display
        /// names shown in the dropdown.
        /// </summary>
        private readonly Dictionary<string, string> _allClsDefProperties;
        /// <summary>
        /// Serves both as the external-column dropdown's items and as the list that decides whether
        /// a saved mapping is still valid.
        /// </summary>
        private readonly List<string> _extColumns;

        /// <summary>
        /// Obtain the ILog object
        /// </summary>
        private static ILog Log
        {
            // Resolved through LogHelper on every access rather than cached.
            get { return LogHelper.Log(); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wizard">Wizard</param>
        /// <param name="pci">The Port Column Info</param>
        /// <param name="extColumns">Column info from Excel</param>
        /// <param name="allClsDefProperties">Class properties to link to</param>
        public SizeMappingUserControl(LinkConfigWizard wizard, PortColumnInfo pci, List<string> extColumns, Dictionary<string, string> allClsDefProperties)
        {
            //-------------------------------------------------------
            // Attach events to keep localized strings up to date.
            //
            PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing before adding keeps this handler from being registered twice for this
            // instance.
            PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // Unsubscribes on disposal so a disposed control is no longer called on language
            // changes.
            Disposed += (s, e) => PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            _wizard = wizard;
            _portColumnInfo = pci;
            _extColumns = extColumns;
            _allClsDefProperties = allClsDefProperties;

            //
            // Initialize component.
            //
            InitializeComponent();
            // Must follow InitializeComponent, since the child controls have to exist before
            // colors are applied.
            SkinColorHelper.ApplySkinColors(this);

            //-------------------------------------------------------
            // Localize strings.
            //
            Localize();

            // Replaces the designer's placeholder title with the port name; Localize does not
            // touch this text, so it survives language changes.
            _grpSize.Text = pci.PortName;

            // Runs last so the columns already exist and carry localized headers before rows are
            // added.
            UpdateControls();
        }

        #endregion

        #region Functions


        /// <summary>
        /// Updates the controls with attribute definitions.
        /// </summary>
        private void UpdateControls()
        {
            //-----------------------------------------------------------
            // Update the controls
            //
            _dataGridView.Rows.Clear();
            // The grid is read-only whenever the static flag on the linked-fields page is false.
            if (WizardPage05_LinkedFields._assigncatalogcheck == false)
            {
                _dataGridView.Enabled = false;
            }
            else
            {
                _dataGridView.Enabled = true;
            }
            //-----------------------------------------------------------
            // Create data source
            //
            DataTable classProperties = new DataTable();

            DataColumn nameColumn = new DataColumn("Name");
            DataColumn displayNameColumn = new DataColumn("DisplayName");
            DataColumn useasfilterColumn = new DataColumn("AsFilter");
            DataColumn visibleColumn = new DataColumn("Visible");
            useasfilterColumn.DefaultValue = false;

            classProperties.Columns.Add(nameColumn);
            classProperties.Columns.Add(displayNameColumn);

            //--------------------------------------------------------
            // If user has no permission to modify ACAD catalog
            //
            if (WizardPage05_LinkedFields._assigncatalogcheck == false)
            {
                _dataGridView.Enabled = false;
            }
            //-----------------------------------------------------------
            // Get class defintion
            //
            IClassDefinition classDefinition = _wizard.LinkConfigClassDefinition;
            // Without a class definition the grid is disabled and left empty.
            if (classDefinition == null)
            {
                _dataGridView.Enabled = false;
            }
            else
            {
                // Returns before any data source is bound or any row is loaded.
                if (_wizard.ExternalDataSource == null) { return; }

                // Sorting by display name orders the dropdown alphabetically; for example
                // {"P1":"Zeta","P2":"Alpha"} lists Alpha before Zeta.
                foreach (var entry in _allClsDefProperties.OrderBy(entry => entry.Value))
                {
                    DataRow dr = classProperties.NewRow();
                    dr[nameColumn.ColumnName] = entry.Key;
                    dr[displayNameColumn.ColumnName] = entry.Value;
                    classProperties.Rows.Add(dr);
                }

                // With ValueMember Name and DisplayMember DisplayName, cells hold the property key
                // while showing its display name, which is why ClassColumn values can be written
                // straight into the cells.
                _classPropertyColumn.DataSource = classProperties;
                _classPropertyColumn.ValueMember = nameColumn.ToString();
                _classPropertyColumn.DisplayMember = displayNameColumn.ToString();

                // Bound directly to the string list, so cell values are those same strings.
                _externalTablePropertyColumn.DataSource = _extColumns;

                try
                {
                    _updatingDataGrid = true;
                    // A null or empty list loads no rows.
                    if (_portColumnInfo.MappedColumns != null && _portColumnInfo.MappedColumns.Count > 0)
                    {
                        var toRemove = new List<LinkedPortColumnInfo>();

                        // Stale entries are collected rather than removed here, because removing
                        // inside an index loop would shift later entries and skip one.
                        for (var i = 0; i < _portColumnInfo.MappedColumns.Count; i++)
                        {
                            LinkedPortColumnInfo mci = _portColumnInfo.MappedColumns[i];

                            // For example, a mapping to external column "DN" when the external
                            // list lacks "DN" raises an error, gets no row and is removed after
                            // the loop.
                            if (!_extColumns.Contains(mci.ExternalColumn))
                            {
                                ShowError($"{string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, mci.ExternalColumn, "Port")}");
                                toRemove.Add(mci);
                                continue;
                            }

                            if (!_allClsDefProperties.ContainsKey(mci.ClassColumn))
                            {
                                ShowError(
                                    $"{string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, mci.ClassColumn, classDefinition.LocalizedDisplayName)}");
                                toRemove.Add(mci);
                                continue;
                            }

                            // Rows.Add() returns the new row's index; cells are then addressed by
                            // column name.
                            DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];

                            row.Cells[_classPropertyColumn.Name].Value = mci.ClassColumn;
                            row.Cells[_externalTablePropertyColumn.Name].Value = mci.ExternalColumn;
                            row.Cells[_asFilterColumn.Name].Value = mci.UseAsFilter;
                            row.Cells[_visibleOptionColumn.Name].Value = mci.Visible;
                        }

                        // The removals change the port's stored mappings, not just the grid.
                        foreach (var rem in toRemove)
                        {
                            _portColumnInfo.MappedColumns.Remove(rem);
                        }
                    }
                }
                finally
                {
                    // Resetting in finally keeps later user edits from being ignored if loading
                    // throws.
                    _updatingDataGrid = false;
                }
            }
        }

        private void ShowError(string message)
        {
            // Each message is both shown in a dialog and written to the log.
            GenericDialog.ShowError(826, this.ParentForm, _wizard.WizardName, message);
            Log.Error(message);
        }
        /// <summary>
        /// Localizes this instance.
        /// </summary>
        private void Localize()
        {
            // Overrides the designer's header texts; also called again on each language change.
            _externalTablePropertyColumn.HeaderText = PlantToolsResources.ExternalTableColumn;
            _classPropertyColumn.HeaderText = PlantToolsResources.Class_Property_spec_name_Wizard;
            _visibleOptionColumn.HeaderText = PlantToolsResources.NewPropertyForm_VisibleAttribute;
            _asFilterColumn.HeaderText = PlantToolsResources.AsFilterColumn;
        }

        #endregion

        #region Events

        /// <summary>
        /// Update the UI to display the new language.
        /// </summary>
        /// <param name="sender">The source of the event</param>
        /// <param name="e">Culture information for the current language</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Only the column headers are refreshed; the group title keeps the port name.
            Localize();
        }

        /// <summary>
        /// Updates the port column information.
        /// </summary>
        private void UpdatePortColumnInfo()
        {
            //----------------------------------------------------------------
            // Clear current port column info
            _portColumnInfo.MappedColumns.Clear();

            //----------------------------------------------------------------
            // Gets all the rows
            //
            foreach (DataGridViewRow row in _dataGridView.Rows)
            {
                //------------------------------------------------------------
                // If all columns in a row are populated, create a size column info 
                // and add it to the port size mapping.
                //
                if ((row.Cells[0].Value != null) && (row.Cells[1].Value != null))
                {
                    // Only rows whose first two cells, the external column and class property by
                    // the designer's column order, are both set get here; half-filled rows and the
                    // empty new row are left out, since the list was cleared beforehand.
                    LinkedPortColumnInfo mci = new LinkedPortColumnInfo();
                    mci.ClassColumn = (string)row.Cells[_classPropertyColumn.Name].Value;
                    mci.ExternalColumn = (string)row.Cells[_externalTablePropertyColumn.Name].Value;

                    if (row.Cells[_visibleOptionColumn.Name].Value != null)
                    {
                        // A checkbox the user never touched holds null and is stored as false; a
                        // row with both dropdowns picked and no box ticked gives Visible false and
                        // UseAsFilter false.
                        mci.Visible = (bool)row.Cells[_visibleOptionColumn.Name].Value;
                    }
                    else
                    {
                        mci.Visible = false;
                    }
                    if (row.Cells[_asFilterColumn.Name].Value != null)
                    {
                        mci.UseAsFilter = (bool)row.Cells[_asFilterColumn.Name].Value;
                    }
                    else
                    {
                        mci.UseAsFilter = false;
                    }
                    // Mappings are rebuilt in the grid's row order.
                    _portColumnInfo.MappedColumns.Add(mci);
                }
            }
        }

        #endregion

        /// <summary>
        /// Handles the CellValueChanged event of the DataGridView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips changes made while UpdateControls loads rows.
            if (_updatingDataGrid)
            {
                return;
            }
            // Header cells report an index of -1 and are not treated as data edits.
            if ((e.RowIndex != -1) && (e.ColumnIndex != -1))
            {
                UpdatePortColumnInfo();
                Control parentCtrl = this;
                // Walks up the parent chain until it reaches the enclosing page that owns the link
                // configuration.
                while (parentCtrl.GetType() != typeof(WizardPage07_SizeMappedFields))
                {
                    parentCtrl = parentCtrl.Parent;
                }
                if (parentCtrl.GetType() == typeof(WizardPage07_SizeMappedFields))
                {
                    ((WizardPage07_SizeMappedFields)parentCtrl)
                        .UpdateLinkConfig(_portColumnInfo);
                }
            }
        }
        /// <summary>
        /// Handles the UserDeletedRow event of the DataGridView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.DataGridViewRowEventArgs"/> instance containing the event data.</param>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // UserDeletedRow fires after the row has left the grid, so the rebuild no longer
            // includes it.
            UpdatePortColumnInfo();
            Control parentCtrl = this;
            // Same upward search as in the cell-change handler, ending at the enclosing page.
            while (parentCtrl.GetType() != typeof(WizardPage07_SizeMappedFields))
            {
                parentCtrl = parentCtrl.Parent;
            }
            if (parentCtrl.GetType() == typeof(WizardPage07_SizeMappedFields))
            {
                ((WizardPage07_SizeMappedFields)parentCtrl)
                    .UpdateLinkConfig(_portColumnInfo);
            }

        }

    }
}
