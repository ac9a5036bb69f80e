/*
 * A user control that edits, for one port, the mappings between columns of an external table and
 * properties of the wizard's class definition, as grid rows with Visible and use-as-filter check
 * boxes. The constructor fills the grid from the port's MappedColumns and drops any mapping whose
 * external column or class property is no longer offered, showing and logging an error for each.
 * Whenever the user edits a cell or deletes a row, MappedColumns is rebuilt from the grid and
 * handed to the WizardPage07_SizeMappedFields page that contains this control. The
 * _updatingDataGrid flag keeps that write-back from running while the grid is being filled.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.ElriTor;
using log4net;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    public partial class SizeMappingUserControl : UserControl
    {
        #region Class variables

        private readonly LinkConfigWizard _wizard;

        private readonly PortColumnInfo _portColumnInfo;

        /// <summary>
        /// True only while UpdateControls writes rows; CellValueChanged returns early while it is
        /// set.
        /// </summary>
        private bool _updatingDataGrid;

        /// <summary>
        /// Class property names mapped to their display names; the keys are the values stored in
        /// the class property cells.
        /// </summary>
        private readonly Dictionary<string, string> _allClsDefProperties;
        private readonly List<string> _extColumns; // Columns in the external db
        #endregion

        #region Constructors

        /// <summary>
        /// The handler is removed before it is added, so this instance holds at most one
        /// subscription to the language event. Localize and UpdateControls run after
        /// InitializeComponent because they use the designer-built columns, and the group box title
        /// is then replaced by the port name.
        /// </summary>
        public SizeMappingUserControl(LinkConfigWizard wizard, PortColumnInfo pci, List<string> extColumns, Dictionary<string, string> allClsDefProperties)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            _wizard = wizard;
            _portColumnInfo = pci;

            _extColumns = extColumns;
            _allClsDefProperties = allClsDefProperties;

            InitializeComponent();
            PlantToolsCommon.SkinColorHelper.ApplySkinColors(this);
            Localize();
            _grpSize.Text = pci.PortName;
            UpdateControls();
        }

        #endregion

        #region Private methods

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Rebuilds the grid from scratch: it sets the combo box choices, then adds one row per
        /// still-valid mapping. It stops early, leaving the grid empty, when the wizard has no
        /// class definition or no external data source.
        /// </summary>
        private void UpdateControls()
        {
            _dataGridView.Rows.Clear();

            // Whether the grid can be edited follows the static _assigncatalogcheck flag of
            // WizardPage05_LinkedFields.
            if (!WizardPage05_LinkedFields._assigncatalogcheck) _dataGridView.Enabled = false;
            else _dataGridView.Enabled = true;

            
            // Fill up class properties DataGrid.
            // Used a datatable as a hack to have 2 columns as input.
            var table = new DataTable();
            var colName = new DataColumn("Name", typeof (string));
            var colDisplayName = new DataColumn("DisplayName", typeof (string));
            table.Columns.Add(colName);
            table.Columns.Add(colDisplayName);

            if (!WizardPage05_LinkedFields._assigncatalogcheck) _dataGridView.Enabled = false;

            IClassDefinition cd = _wizard.LinkConfigClassDefinition;

            if (cd == null)
            {
                _dataGridView.Enabled = false;
                return;
            }

            if (_wizard.ExternalDataSource == null)
                return;
            
            // Rows are ordered by display name, so for {"B": "Alpha", "A": "Zeta"} the list shows
            // Alpha before Zeta while the cell stores "B" or "A".
            foreach (var entry in _allClsDefProperties.OrderBy(entry => entry.Value))
            {
                DataRow row = table.NewRow();
                row["Name"] = entry.Key;
                row[colDisplayName.ColumnName] = entry.Value;
                table.Rows.Add(row);
            }

            _classPropertyColumn.DataSource = table;
            _classPropertyColumn.ValueMember = "Name";
            _classPropertyColumn.DisplayMember = "DisplayName";

            _externalTablePropertyColumn.DataSource = _extColumns;

            try
            {
                // Setting cell values raises CellValueChanged. Without the flag, that handler
                // would clear MappedColumns while this loop is still indexing into it.
                _updatingDataGrid = true;

                if (_portColumnInfo.MappedColumns != null && _portColumnInfo.MappedColumns.Count > 0)
                {
                    // Invalid entries are collected and removed after the loop, because removing
                    // them inside the indexed loop would shift the list and skip the entry that
                    // follows each removal.
                    List<LinkedPortColumnInfo> toRemove = new List<LinkedPortColumnInfo>();

                    for (int i = 0; i < _portColumnInfo.MappedColumns.Count; i++)
                    {
                        LinkedPortColumnInfo entry = _portColumnInfo.MappedColumns[i];

                        if (!_extColumns.Contains(entry.ExternalColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved, entry.ExternalColumn, "Port"));
                            toRemove.Add(entry);
                        }
                        else if (!_allClsDefProperties.ContainsKey(entry.ClassColumn))
                        {
                            ShowError(string.Format(PlantToolsResources.MissingClassPropertyToBeRemoved, entry.ClassColumn, cd.LocalizedDisplayName));
                            toRemove.Add(entry);
                        }
                        else
                        {
                            // Rows.Add() returns the index of the new empty row, which is then
                            // filled cell by cell by column name.
                            DataGridViewRow row = _dataGridView.Rows[_dataGridView.Rows.Add()];
                            row.Cells[_classPropertyColumn.Name].Value = entry.ClassColumn;
                            row.Cells[_externalTablePropertyColumn.Name].Value = entry.ExternalColumn;
                            row.Cells[_asFilterColumn.Name].Value = entry.UseAsFilter;
                            row.Cells[_visibleOptionColumn.Name].Value = entry.Visible;
                        }
                    }

                    foreach(var entry in toRemove)
                    {
                        _portColumnInfo.MappedColumns.Remove(entry);
                    }
                }
            }

            finally
            {
                _updatingDataGrid = false;
            }
        }


        /// <summary>
        /// Shows the message in a dialog owned by the parent form and titled with the wizard name,
        /// then writes it to the log.
        /// </summary>
        private void ShowError(string message)
        {
			GenericDialog.ShowError(826, ParentForm ,_wizard.WizardName,message);
            Log.Error(message);
        }
        #endregion

        #region Event handling

        private void Localize()
        {
            _externalTablePropertyColumn.HeaderText = PlantToolsResources.ExternalTableColumn;
            _classPropertyColumn.HeaderText = PlantToolsResources.Class_Property_spec_name_Wizard;
            _visibleOptionColumn.HeaderText = PlantToolsResources.NewPropertyForm_VisibleAttribute;
            _asFilterColumn.HeaderText = PlantToolsResources.AsFilterColumn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Replaces MappedColumns with the grid's current contents. A row is kept only when its
        /// first two cells, the external column and the class property, both hold a value. An unset
        /// check box is stored as false.
        /// </summary>
        private void UpdatePortColumnInfo()
        {
            _portColumnInfo.MappedColumns.Clear();

            foreach (DataGridViewRow gridRow in _dataGridView.Rows)
            {
                if (gridRow.Cells[0].Value != null && gridRow.Cells[1].Value != null)
                {
                    LinkedPortColumnInfo data = new LinkedPortColumnInfo()
                    {
                        ClassColumn = (string)gridRow.Cells[_classPropertyColumn.Name].Value,
                        ExternalColumn = (string)gridRow.Cells[_externalTablePropertyColumn.Name].Value
                    };
                    if (gridRow.Cells[_visibleOptionColumn.Name].Value != null) data.Visible = (bool)gridRow.Cells[_visibleOptionColumn.Name].Value;
                    else data.Visible = false;
                    if (gridRow.Cells[_asFilterColumn.Name].Value != null) data.UseAsFilter = (bool)gridRow.Cells[_asFilterColumn.Name].Value;
                    else data.UseAsFilter = false;
                    _portColumnInfo.MappedColumns.Add(data);
                }
            }
        }


        /// <summary>
        /// Header cells report -1 as their row or column index, so changes there are ignored.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid)
                return;

            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdatePortColumnInfo();
                Control parent = this.Parent;

                // Walks up the parent chain to the wizard page that hosts this control, so the
                // changed mapping is passed to it.
                while (parent.GetType() != typeof(WizardPage07_SizeMappedFields))
                {
                    parent = parent.Parent;
                }

                if (parent.GetType() == typeof(WizardPage07_SizeMappedFields))
                {
                    ((WizardPage07_SizeMappedFields)parent).UpdateLinkConfig(_portColumnInfo);
                }
            }
        }

        /// <summary>
        /// After the user deletes a row, MappedColumns is rebuilt and handed to the page in the
        /// same way as after a cell edit.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdatePortColumnInfo();
            Control parent = this.Parent;

            while (parent.GetType() != typeof(WizardPage07_SizeMappedFields))
            {
                parent = parent.Parent;
            }

            if (parent.GetType() == typeof(WizardPage07_SizeMappedFields))
            {
                ((WizardPage07_SizeMappedFields)parent).UpdateLinkConfig(_portColumnInfo);
            }
        }

        #endregion
    }
}
