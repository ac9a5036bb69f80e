/*
 * Binds one lookup data source, held in a UDLSLSettings, to a UI for choosing an entity kind
 * (tables or views), one table and its value and description columns. The constructor keeps the
 * passed settings, snapshots them into _copy and runs RestoreContent, which first fills defaults
 * through FillContent and then reapplies the snapshot's selections. Selecting a table rebuilds
 * both column combos, which fires the column handler, so _settings, _columnOrder and _columns are
 * updated by event handlers as well as by GetSettings. Changes are reported to the host through
 * NotifyHasChanges and NotifyColumnChanges.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.ACPlantUtilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    /// <summary>
    /// Datacontrol for UDLs.
    /// </summary>
    public partial class OLEDBDataControl : UserControl, ISettingsControl
    {
        #region fields
        /// <summary>
        /// Set once by the constructor and written back into FileNameInternal on every GetSettings
        /// call.
        /// </summary>
        private string _filePath;
        
        /// <summary>
        /// Get or sets the current column order.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ColumnOrder
        {
            // Hidden from designer serialization, so it is only set from code; the setter swaps
            // the list reference without pruning it.
            get { return _columnOrder; }
            set { _columnOrder = value; }
        }
        private List<string> _columnOrder;

        /// <summary>
        /// Get or sets the columns in the order they are defined.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }
        private List<string> _columns;

        /// <summary>
        /// Starts as a fresh default instance, so a null settings argument still leaves a usable
        /// object for GetSettings and IsValid.
        /// </summary>
        private UDLSLSettings _settings = new UDLSLSettings();
        /// <summary>
        /// Snapshot of the incoming settings, taken before this control overwrites them; stays null
        /// when no settings were passed.
        /// </summary>
        private UDLSLSettings _copy;
        /// <summary>
        /// True while OnTables_SelectedIndexChanged rebinds the combos, so the column handler
        /// withholds NotifyColumnChanges and the table handler raises it once at the end.
        /// </summary>
        private bool _isTableChangeInProgress;
        #endregion fields

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filePath">File name to use.</param>
        /// <param name="settings">Current lookup settings.</param>
        public OLEDBDataControl(string filePath, UDLSLSettings settings)
        {
            // Removing before adding keeps this instance's handler from being registered twice;
            // removing a handler that is not registered does nothing.
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _filePath = filePath;
            InitializeComponent();
            Localize();

            // With null settings the lists stay empty, nothing is selected and _copy remains null.
            if (settings == null) { return; }

            _settings = settings;
            // The copy is made before FileNameInternal is overwritten and before FillContent
            // replaces the table and column choices with defaults.
            _copy = settings.Copy();

            _settings.FileNameInternal = filePath;

            RestoreContent();
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// Logging
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }
        #endregion Properties

        #region Methods

        #region private
        /// <summary>
        /// Reapplied on every language change, so label texts always come from the current resource
        /// culture.
        /// </summary>
        private void Localize()
        {
            m_rbTables.Text = PlantToolsResources.LBL_Tables;
            m_rbViews.Text = PlantToolsResources.LBL_Views;
            m_lbValue.Text = PlantToolsResources.SettingsControl_ValueColumn;
            m_lbDescription.Text = PlantToolsResources.SettingsControl_DescriptionColumn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Fill the content in the ui, determined by the settings.
        /// </summary>
        private void FillContent()
        {
            // get list of tables in data source 
            m_tablesList.DataSource = null;
            // Falls back to tables when the source has no views. If m_rbTables was unchecked,
            // checking it raises CheckedChanged, which re-enters FillContent through
            // OnDataSourceType_CheckedChanged with the type already set to Table.
            if (!_settings.HasViews && _settings.DataSourceType == DataSourceEntityType.View)
            {
                m_rbTables.Checked = true;
                _settings.DataSourceType = DataSourceEntityType.Table;
            }
            
            m_rbViews.Enabled = _settings.HasViews;
            // Binding a non-empty list or setting the selection below can raise
            // SelectedIndexChanged, which runs OnTables_SelectedIndexChanged and rebuilds the
            // column combos.
            List<string> tablesList = _settings.GetTableNames(true);
            m_tablesList.DataSource = tablesList;

            // Select Item from Settings or the first
            if (tablesList != null && tablesList.Count > 0)
            {
                // A stored table name is kept only if it still exists; otherwise the first entry
                // wins and is written back, e.g. stored "Old" with tables [A, B] selects and
                // stores "A".
                if (!string.IsNullOrEmpty(_settings.TableName) && m_tablesList.Items.Contains(_settings.TableName))
                {
                    m_tablesList.SelectedItem = _settings.TableName;
                }
                else
                {
                    m_tablesList.SelectedIndex = 0;
                    _settings.TableName = m_tablesList.SelectedItem.ToString();
                }
            }
            else
            {
                // No tables means no columns, so both combos and both stored column names are
                // cleared.
                m_cbValuesColumn.DataSource = null;
                _settings.ValueColumnName = null;
                m_cbDescriptionColumn.DataSource = null;
                _settings.DescriptionColumnName = null;
            }

            UpdateColumNamesLists();
            FireNotifyHasChangesEvent();
        }

        /// <summary>
        /// Restore the content in the ui, determined by the settings.
        /// </summary>
        private void RestoreContent()
        {
            FillContent();

            // Saved selections are reapplied only when the snapshot points to the same file,
            // compared ignoring case under the current culture; otherwise the defaults chosen by
            // FillContent stand.
            if (_copy != null && !string.IsNullOrEmpty(_copy.FileName) && !string.IsNullOrEmpty(_settings.FileName) && _copy.FileName.Equals(_settings.FileName, System.StringComparison.CurrentCultureIgnoreCase))
            {
                if (!string.IsNullOrEmpty(_copy.TableName))
                {
                    m_tablesList.SelectedItem = _copy.TableName;
                }

                // Checking the matching radio button can raise CheckedChanged and refill the table
                // list before the saved column lists are restored below.
                m_rbTables.Checked = _copy.DataSourceType == DataSourceEntityType.Table;
                m_rbViews.Checked = _copy.DataSourceType == DataSourceEntityType.View;

                _settings.GetTableColumnNames(_settings.TableName, false);
                if (_copy.ColumnOrder != null)
                {
                    // The table selection above rebuilt the column lists with defaults, so the
                    // saved order and column set replace them here.
                    _columnOrder = _copy.ColumnOrder;
                    _settings.ColumnOrder = _columnOrder;
                }

                if (_copy.Columns != null)
                {
                    _columns = _copy.Columns;
                    _settings.Columns = _columns;
                }

                // Prunes the restored lists to columns that exist in the now selected table before
                // the combos are set.
                UpdateColumNamesLists();

                // Setting SelectedItem raises the column handler, which updates _settings and
                // _columns to match.
                if (!string.IsNullOrEmpty(_copy.ValueColumnName))
                {
                    m_cbValuesColumn.SelectedItem = _copy.ValueColumnName;
                }

                if (!string.IsNullOrEmpty(_copy.DescriptionColumnName))
                {
                    m_cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
                }
            }
        }

        /// <summary>
        /// Filters both saved lists against the current table's columns, keeping their order.
        /// Example: ColumnOrder [A, X, B] with table columns [A, B, C] becomes [A, B]. A null list
        /// stays null.
        /// </summary>
        private void UpdateColumNamesLists()
        {
            // Check columns that are already in settings
            List<string> tableColumnNames = _settings.GetTableColumnNames(_settings.TableName, false);

            if (_settings.ColumnOrder != null)
            {
                _columnOrder = new List<string>();
                foreach (var column in _settings.ColumnOrder)
                {
                    // if all ok - add item to new list
                    if (tableColumnNames.Contains(column))
                    {
                        _columnOrder.Add(column);
                    }
                }

                _settings.ColumnOrder = _columnOrder;
            }

            if (_settings.Columns != null)
            {
                _columns = new List<string>();
                foreach (var column in _settings.Columns)
                {
                    // if all ok - add item to new list
                    if (tableColumnNames.Contains(column))
                    {
                        _columns.Add(column);
                    }
                }

                _settings.Columns = _columns;
            }
        }

        /// <summary>
        /// Checks for validity of the settings.
        /// </summary>
        public bool IsValid()
        {
            // GetSettings runs first so the checks see the current UI state; the four fields are
            // checked in order and any empty one makes the result false.
            bool isValid = true;
            GetSettings();
            isValid = !string.IsNullOrEmpty(_settings.FileNameInternal);
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.TableName) : isValid;
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.ValueColumnName) : isValid;
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.DescriptionColumnName) : isValid;
            return isValid;
        }

        /// <summary>
        /// Get settings collected from the table UI control.
        /// </summary>
        public ASLSettings GetSettings()
        {
            // Each field is overwritten only when the UI has a selection, so a missing selection
            // keeps the previously stored name.
            _settings.FileNameInternal = _filePath;
            if (m_tablesList.SelectedItem != null)
            {
                _settings.TableName = m_tablesList.SelectedItem.ToString();
            }

            if (m_cbValuesColumn.SelectedItem != null)
            {
                _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
            }

            if (m_cbDescriptionColumn.SelectedItem != null)
            {
                _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
            }

            DataSourceEntityType dataSourceType = DataSourceEntityType.Table;
            if (m_rbViews.Checked) { dataSourceType = DataSourceEntityType.View; }

            _settings.DataSourceType = dataSourceType;
            _settings.ColumnOrder = _columnOrder;
            _settings.Columns = _columns;

            // Returns the same _settings object this control keeps editing, not a copy.
            return _settings;
        }

        /// <summary>
        /// Only m_rbTables is wired to this handler; both radio buttons share one container, so
        /// checking Views unchecks Tables and still raises it.
        /// </summary>
        private void OnDataSourceType_CheckedChanged(object sender, EventArgs e)
        {
            DataSourceEntityType dataSourceType = DataSourceEntityType.Table;
            if (m_rbTables.Checked)
            {
                dataSourceType = DataSourceEntityType.Table;
            }
            else
            {
                dataSourceType = DataSourceEntityType.View;
            }

            _settings.DataSourceType = dataSourceType;
            FillContent();
            FireNotifyHasChangesEvent();
        }

        /// <summary>
        /// Switching tables resets the column order to all columns in sorted order and the selected
        /// column set to just the value and description columns.
        /// </summary>
        private void OnTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_tablesList.SelectedItem == null) { return; }
           
            string tableName = m_tablesList.SelectedItem.ToString();
           
            m_lpDataColumns.Enabled = true;

            // remeber current selected value
            string oldValueColumn = _settings.ValueColumnName;
            // The previous names are read first because rebinding a combo can raise
            // SelectedIndexChanged, whose handler overwrites the stored column names with the
            // first item.
            m_cbValuesColumn.DataSource = null;

            
            // remeber current selected description
            string oldColumnDescription = _settings.DescriptionColumnName;
            m_cbDescriptionColumn.DataSource = null;

            // Suppresses NotifyColumnChanges from the column handler while both combos are
            // rebound.
            _isTableChangeInProgress = true;

            // get all items
            List<string> columnNames = _settings.GetTableColumnNames(tableName, true);
            columnNames.Sort();

            if (columnNames != null && columnNames.Count > 0)
            {
                // Example: columns [Name, ID, Code] sort to [Code, ID, Name]; with old value "ID"
                // and an old description missing from the table, value stays "ID", description
                // becomes "Code" and _columns ends as [ID, Code].
                _columnOrder = new List<string>(columnNames);
                _settings.ColumnOrder = _columnOrder;

                _columns = new List<string>();
                _settings.Columns = _columns;

                // Each combo gets its own list copy; two combos bound to one list instance would
                // share a currency manager and move their selections together.
                List<string> valueItems = new List<string>(columnNames);
                m_cbValuesColumn.DataSource = valueItems;

                // check for selected value column
                if (!string.IsNullOrEmpty(oldValueColumn) && valueItems.Contains(oldValueColumn))
                {
                    m_cbValuesColumn.SelectedItem = oldValueColumn;
                }
                else
                {
                    // Use first
                    m_cbValuesColumn.SelectedIndex = 0;
                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                }

                // The value column always belongs to the selected column set.
                if (!_columns.Contains(_settings.ValueColumnName))
                {
                    _columns.Add(_settings.ValueColumnName);
                }

                List<string> descriptionItems = new List<string>(columnNames);
                m_cbDescriptionColumn.DataSource = descriptionItems;

                // check for selected Name column
                if (!string.IsNullOrEmpty(oldColumnDescription) && descriptionItems.Contains(oldColumnDescription))
                {
                    m_cbDescriptionColumn.SelectedItem = oldColumnDescription;
                }
                else
                {
                    // Use first
                    m_cbDescriptionColumn.SelectedIndex = 0;
                    _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
                }

                // If value and description name the same column, it is added only once.
                if (!_columns.Contains(_settings.DescriptionColumnName))
                {
                    _columns.Add(_settings.DescriptionColumnName);
                }
            }
            else
            {
                m_cbDescriptionColumn.DataSource = null;
                _settings.DescriptionColumnName = null;

                m_cbValuesColumn.DataSource = null;
                _settings.ValueColumnName = null;
            }

            // Both events are raised once here for the whole table change.
            _isTableChangeInProgress = false;

            FireNotifyColumnChangesEvent();
            FireNotifyHasChangesEvent();
        }

        /// <summary>
        /// Keeps _columns in step with the two combos by swapping the old column for the new one. A
        /// column still used by the other combo is not removed: with value and description both
        /// "ID" and _columns [ID], choosing "Code" as value gives [ID, Code]; with value "ID",
        /// description "Name" it gives [Name, Code].
        /// </summary>
        private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;
            if (combo == m_cbValuesColumn)
            {
                if (m_cbValuesColumn.SelectedItem != null)
                {
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                    {
                        _columns.Remove(_settings.ValueColumnName);
                    }

                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();

                    if (!_columns.Contains(_settings.ValueColumnName))
                    {
                        _columns.Add(_settings.ValueColumnName);
                    }

                    if (!_isTableChangeInProgress) { FireNotifyColumnChangesEvent(); }
                }
            }
            else if(combo == m_cbDescriptionColumn)
            {
                if (m_cbDescriptionColumn.SelectedItem != null)
                {
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                    {
                        _columns.Remove(_settings.DescriptionColumnName);
                    }

                    _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.DescriptionColumnName))
                    {
                        _columns.Add(_settings.DescriptionColumnName);
                    }

                    if (!_isTableChangeInProgress) { FireNotifyColumnChangesEvent(); }
                }
            }

            // Raised on every column selection change, including those made while a table change
            // is in progress.
            FireNotifyHasChangesEvent();
        }
        #endregion private

        #region events
        /// <summary>
        /// Gets fired if control content has changed.
        /// </summary>
        public event EventHandler NotifyHasChanges;

        /// <summary>
        /// Gets fired if the column selection has changed.
        /// </summary>
        public event EventHandler NotifyColumnChanges;

        /// <summary>
        /// Sends the event.
        /// </summary>
        private void FireNotifyHasChangesEvent()
        {
            // Does nothing when no handler is attached.
            NotifyHasChanges?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sends the event.
        /// </summary>
        private void FireNotifyColumnChangesEvent()
        {
            // Raised once per completed table change or, outside a table change, for each column
            // combo selection.
            NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
        }
        #endregion events
        #endregion Methods
    }
}
