/*
 * Lets the user pick one regular picklist of the current plant project part and choose which of
 * its table columns supply lookup values and descriptions. Every choice is written straight into a
 * ProjectDataSLSettings object. The constructor snapshots the incoming settings, then
 * RestoreContent reapplies the snapshot and calls FillContent, which lists the picklists and calls
 * UpdateColumNamesLists to rebuild the column lists and combo boxes. The selection handlers keep
 * the settings' column list in step with the chosen value and description columns and raise
 * NotifyColumnChanges and NotifyHasChanges. GetSettings and IsValid copy the selected picklist
 * back into the settings before returning or checking them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    public partial class ProjectDataControl : UserControl, ISettingsControl
    {
        /// <summary>
        /// Snapshot of the settings taken in the constructor; RestoreContent reapplies its choices.
        /// </summary>
        ProjectDataSLSettings _copy;
        /// <summary>
        /// After UpdateColumNamesLists these two lists are the same instances as
        /// _settings.ColumnOrder and _settings.Columns, so edits made in the selection handler
        /// change the settings directly.
        /// </summary>
        List<string> _columnOrder;
        List<string> _columns;
        string _projectType;
        ProjectDataSLSettings _settings = new ProjectDataSLSettings();
        /// <summary>
        /// True only while the constructor runs RestoreContent; it stops the selection handler from
        /// removing the previous column from _columns.
        /// </summary>
        bool _restoreInProgress;

        private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        public ProjectDataControl(string projectType, ProjectDataSLSettings settings)
        {
            // Removing before adding keeps the handler attached once; the static event holds a
            // reference to this control until Dispose detaches it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _projectType = projectType;

            // The controls must exist before Localize sets their label text.
            InitializeComponent();
            Localize();

            _settings = settings;
            _copy = _settings.Clone();
            // Set before restoring so FillContent can choose the project part from it.
            _settings.ProjectType = projectType;

            // The flag brackets the restore so column selections made there do not prune _columns.
            // Events raised now reach no handler, because a subscriber can only attach after the
            // constructor returns.
            _restoreInProgress = true;
            RestoreContent();
            _restoreInProgress = false;
        }

        private void Localize()
        {
            this.m_lbValue.Text = PlantToolsResources.SettingsControl_ValueColumn;
            this.m_lbDescription.Text = PlantToolsResources.SettingsControl_DescriptionColumn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the static language event so it no longer calls Localize on this
                // disposed control or keeps it reachable.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void FillContent()
        {
            Project project = null;
            // Only "PnId" and "Piping" pick a project part; any other type leaves project null and
            // the picklist list empty.
            switch (_settings.ProjectType)
            {
                case "PnId":
                    project = ProjectUtils.GetCurrentProjectPnIdPart();
                    break;
                case "Piping":
                    project = ProjectUtils.GetCurrentProjectPipingPart();
                    break;
            }

            StringCollection sheets = new StringCollection();
            if (project != null)
            {
                foreach (PnPPicklist picklist in project.Picklists)
                {
                    // Keeps regular picklists only and drops the end-connection one, whether it
                    // matches by name or by type.
                    if (picklist.Type == Project.PicklistRegular &&
                        picklist.Name != Project.PicklistEndConnection &&
                        picklist.Type != Project.PicklistEndConnection
                       )
                    {
                        sheets.Add(picklist.Name);
                    }
                }
            }

            // The selection is cleared before rebinding, and the stored name is reselected only if
            // the new list still has it. Rebinding raises SelectedIndexChanged, which fires both
            // notification events.
            m_lbSheets.SelectedIndex = -1;
            m_lbSheets.DataSource = sheets;
            if (!string.IsNullOrEmpty(_settings.PickListName) && sheets.Contains(_settings.PickListName))
                m_lbSheets.SelectedItem = _settings.PickListName;

            UpdateColumNamesLists();
            FireNotifyHasChangesEvent();
        }

        void RestoreContent()
        {
            if (_copy != null)
            { 
                // The snapshot is reapplied only when both it and the live settings name a
                // picklist and the names match ignoring case; otherwise only FillContent runs.
                if (!string.IsNullOrEmpty(_copy.PickListName) && 
                    !string.IsNullOrEmpty(_settings.PickListName) &&
                    _copy.PickListName.Equals(_settings.PickListName, StringComparison.CurrentCultureIgnoreCase)
                   )
                {
                    if (_copy.ColumnOrder != null)
                        _columnOrder = _copy.ColumnOrder;
                    if (_copy.Columns != null)
                        _columns = _copy.Columns;
                    if (!string.IsNullOrEmpty(_copy.ValueColumnName))
                        m_cbValuesColumn.SelectedItem = _copy.ValueColumnName;
                    if (!string.IsNullOrEmpty(_copy.DescriptionColumnName)) 
                        m_cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
                    // A project type from the snapshot is used only when the constructor received
                    // none.
                    if (!string.IsNullOrEmpty(_copy.ProjectType) && string.IsNullOrEmpty(_projectType))
                    {
                        _projectType = _copy.ProjectType;
                        _settings.ProjectType = _projectType;
                    }
                    if (!string.IsNullOrEmpty(_copy.PickListName))
                        m_lbSheets.SelectedItem = _copy.PickListName;

                }
            }

            // Runs in every case, so the picklist and column lists are rebuilt from the current
            // project.
            FillContent();
        }

        void UpdateColumNamesLists()
        {
            // Restore selected Item, because after clearing the datasource the selection is lost
            string savedValueColumn = _settings.ValueColumnName;
            this.m_cbValuesColumn.DataSource = null;   
            
            string savedDescriptionColumn = _settings.DescriptionColumnName;
            this.m_cbDescriptionColumn.DataSource = null;   

            List<string> settingsColumnNames = _settings.GetTableColumnNames();

            // The stored order is filtered to columns the table still has, with duplicates dropped
            // and stored order kept. For example, stored [B, X, A, B] with table columns [A, B, C]
            // gives [B, A]. With no stored order, all table columns are used in table order.
            if (_settings.ColumnOrder != null)
            {
                _columnOrder = new List<string>();
                foreach (string columnName in _settings.ColumnOrder)
                    if (settingsColumnNames.Contains(columnName) && !_columnOrder.Contains(columnName))
                        _columnOrder.Add(columnName);
                
                _settings.ColumnOrder = _columnOrder;
            }
            else
            {
                _columnOrder = new List<string>(settingsColumnNames);
                _settings.ColumnOrder = _columnOrder;
            }

            // Columns is pruned by the same rule.
            if (_settings.Columns != null)
            {
                _columns = new List<string>();
                foreach (string columnName in _settings.Columns)
                    if (settingsColumnNames.Contains(columnName) && !_columns.Contains(columnName))
                        _columns.Add(columnName);
                
                _settings.Columns = _columns;
            }
            else
            {
                _columns = new List<string>(settingsColumnNames);
                _settings.Columns = _columns;
            }

            // Each combo gets its own list copy; binding both to one list would share a currency
            // manager and tie their selections together.
            List<string> valueColumnNames = new List<string>(_settings.GetTableColumnNames());
            // Binding selects the first item and runs the selection handler, which overwrites
            // ValueColumnName; the saved name is put back just below.
            this.m_cbValuesColumn.DataSource = valueColumnNames;   
            if (!string.IsNullOrEmpty(savedValueColumn) && valueColumnNames.Contains(savedValueColumn))
            { 
                this.m_cbValuesColumn.SelectedItem = savedValueColumn;
                _settings.ValueColumnName = savedValueColumn;
            }
            else
            { 
                // set default value to first Item
                this.m_cbValuesColumn.SelectedIndex = 0;
                // Falls back to the first column when the saved name is empty or no longer in the
                // table.
                _settings.ValueColumnName = this.m_cbValuesColumn.SelectedItem.ToString();
            }
            // The chosen value column, and below it the description column, are kept in _columns
            // even when the stored list had dropped them.
            if(!_columns.Contains(_settings.ValueColumnName))
                _columns.Add(_settings.ValueColumnName);

            List<string> descriptionColumnNames = new List<string>(_settings.GetTableColumnNames());
            this.m_cbDescriptionColumn.DataSource = descriptionColumnNames;   
            if (!string.IsNullOrEmpty(savedDescriptionColumn) && descriptionColumnNames.Contains(savedDescriptionColumn))
            { 
                this.m_cbDescriptionColumn.SelectedItem = savedDescriptionColumn;
                _settings.DescriptionColumnName = savedDescriptionColumn;
            }
            else
            { 
                // set default value to first Item
                this.m_cbDescriptionColumn.SelectedIndex = 0;
                _settings.DescriptionColumnName = this.m_cbDescriptionColumn.SelectedItem.ToString();
            }
            if (!_columns.Contains(_settings.DescriptionColumnName))
                _columns.Add(_settings.DescriptionColumnName);
        }

        public bool IsValid()
        {
            // GetSettings first copies the project type and the selected picklist into the
            // settings. The chain then turns false at the first empty one of project type,
            // picklist name and picklist type.
            bool isValid = true;
            GetSettings();
            isValid = !string.IsNullOrEmpty(_settings.ProjectType);
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.PickListName) : isValid;            
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.PickListType) : isValid;            
            return isValid;

        }
        
        public ASLSettings GetSettings()
        {
            _settings.ProjectType = _projectType;
            // Null when no picklist is selected.
            _settings.PickListName = m_lbSheets.SelectedItem?.ToString();
            
            return _settings;
        }

        private void OnPickList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A different picklist can mean different columns, so both notifications are raised.
            FireNotifyColumnChangesEvent();
            FireNotifyHasChangesEvent();
        }
        
        private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbSender = sender as ComboBox;
            if (cbSender == m_cbValuesColumn)
            {
                if (m_cbValuesColumn.SelectedItem != null)
                {
                    // Outside the restore, the previous value column leaves _columns unless it is
                    // also the description column. For example, value A, description B and columns
                    // [A, B, C] become [B, C] when C is chosen.
                    if (!_restoreInProgress)
                    { 
                        if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                            _columns.Remove(_settings.ValueColumnName);
                    }
                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                    if(!_columns.Contains(_settings.ValueColumnName))
                        _columns.Add(_settings.ValueColumnName);
                    FireNotifyColumnChangesEvent();
                }
            }
            else if (cbSender == m_cbDescriptionColumn)
            {
                if (m_cbDescriptionColumn.SelectedItem != null)
                {
                    if (!_restoreInProgress)
                    {
                        // Same rule for the description column: the old one is kept when it is
                        // also the value column.
                        if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                            _columns.Remove(_settings.DescriptionColumnName);
                    }
                    _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.DescriptionColumnName))
                        _columns.Add(_settings.DescriptionColumnName);
                    FireNotifyColumnChangesEvent();
                }
            }            
            
            // Raised for either combo, even when the selection became null.
            FireNotifyHasChangesEvent();
        }

        private void FireNotifyHasChangesEvent()
        {
            NotifyHasChanges?.Invoke(this, EventArgs.Empty);
        }

        private void FireNotifyColumnChangesEvent()
        {
            NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
        }
        
        public event EventHandler NotifyHasChanges;
        public event EventHandler NotifyColumnChanges;

    }
}
