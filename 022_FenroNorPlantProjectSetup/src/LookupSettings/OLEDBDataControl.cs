using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
	/// <summary>
	/// Ole db data control
	/// </summary>
	/// <seealso cref="System.Windows.Forms.UserControl" />
	/// <seealso cref="ISettingsControl" />
    public partial class OLEDBDataControl : UserControl, ISettingsControl
    {
		/// <summary>
		/// Gets the log.
		/// </summary>
		/// <value>
		/// The log.
		/// </value>
		private static ILog Log
		{
			get
			{
				return LogHelper.Log();
			}
		}

		#region Members
		/// <summary>
		/// Full path for file, which is used for reading source
		/// </summary>
		private string _filePath;

		/// <summary>
		/// Gets or sets the column order.
		/// </summary>
		/// <value>
		/// The column order.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<string> ColumnOrder
		{
			get
			{
				return this._columnOrder;
			}
			set
			{
				this._columnOrder = value;
			}
		}

		/// <summary>
		/// Gets or sets the columns.
		/// </summary>
		/// <value>
		/// The columns.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<string> Columns
		{
			get
			{
				return this._columns;
			}
			set
			{
				this._columns = value;
			}
		}

        /// <summary>
        /// Order of the columns for the lookup view
        /// </summary>
        private List<string> _columnOrder;

        /// <summary>
        /// Columns for which the lookup view will be extended
        /// </summary>
        private List<string> _columns;

        /// <summary>
        /// Lookup file settings
        /// </summary>
        private UDLSLSettings _settings = new UDLSLSettings();
				
				
		/// <summary>
		/// Copy of settings
		/// </summary>
		private UDLSLSettings _copy;

		/// <summary>
		/// Tell if selection in table/view combo box has changed
		/// </summary>
		private bool _isTableChangeInProgress;
		#endregion

		#region Events
		/// <summary>
		/// Occurs when [notify has changes].
		/// </summary>
		public event EventHandler NotifyHasChanges;

        /// <summary>
        /// Occurs when [notify column changes].
        /// </summary>
        public event EventHandler NotifyColumnChanges;
        #endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OLEDBDataControl" /> class.
		/// </summary>
		/// <param name="filePath">Path to file from which source is being taken</param>
		/// <param name="settings">The settings.</param>
		public OLEDBDataControl(string filePath, UDLSLSettings settings)
		{
			// Removing the handler before adding it keeps one subscription on the static language
			// event. Without the removal, each construction would add another handler to the
			// static event.
			FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			FenroNor.PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

			_filePath = filePath;
			InitializeComponent();

			Localize();

			if (settings == null)
			{
				return;
			}
			_settings = settings;

			// The copy is taken before FillContent runs, because FillContent may reset the table
			// name, data source type and column names on _settings. RestoreContent then reapplies
			// the user's earlier choices from this copy.
			_copy = settings.Copy();
			_settings.FileNameInternal = filePath;
			RestoreContent();
		} 
		#endregion

		#region Private methods
		/// <summary>
		/// Localizes this instance.
		/// </summary>
		private void Localize()
		{
			this.m_rbTables.Text = PlantToolsResources.LBL_Tables;
			this.m_rbViews.Text = PlantToolsResources.LBL_Views;
			m_lbValue.Text = PlantToolsResources.SettingsControl_ValueColumn;
			m_lbDescription.Text = PlantToolsResources.SettingsControl_DescriptionColumn;
		}

		/// <summary>
		/// Handles the <see cref="E:CurrentLanguageChanged" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		/// <summary>
		/// Fills this instance.
		/// </summary>
		private void FillContent()
		{
			m_tablesList.DataSource = null;

			// If the source has no views but View was stored, the control falls back to Table so
			// the list is not loaded from a type that has no entries.
			if (!_settings.HasViews && _settings.DataSourceType == DataSourceEntityType.View)
			{
				m_rbTables.Checked = true;
				_settings.DataSourceType = DataSourceEntityType.Table;
			}
			m_rbViews.Enabled = _settings.HasViews;

			List<string> tableOrViewNames = _settings.GetTableNames(true);

			m_tablesList.DataSource = tableOrViewNames;
			if (tableOrViewNames != null && tableOrViewNames.Count > 0)
			{
				if (!string.IsNullOrEmpty(_settings.TableName) && m_tablesList.Items.Contains(_settings.TableName))
				{
					m_tablesList.SelectedItem = _settings.TableName;
				}
				else
				{
					// When the stored table name is missing or no longer in the list, the first
					// entry is selected and written back to the settings.
					m_tablesList.SelectedIndex = 0;
					_settings.TableName = m_tablesList.SelectedItem.ToString();
				}
			}
			else
			{
				// With no tables or views, both column selections are cleared. IsValid then
				// returns false.
				m_cbValuesColumn.DataSource = null;
				_settings.ValueColumnName = null;
				m_cbDescriptionColumn.DataSource = null;
				_settings.DescriptionColumnName = null;
			}

            UpdateColumNamesLists();

            FireNotifyHasChangesEvent();
		}

		/// <summary>
		/// Restores the content.
		/// </summary>
		private void RestoreContent()
		{
			FillContent();

			// Earlier choices are restored only when the copy and the current settings point to
			// the same file, compared ignoring case. If either file name is empty, or they differ,
			// the control keeps the defaults that FillContent chose.
			if (_copy != null && string.IsNullOrEmpty(_copy.FileName) == false && string.IsNullOrEmpty(_settings.FileName) == false
				//filenames are equqal (ignore case to be as close to machne as possible)
				&& _copy.FileName.Equals(_settings.FileName, StringComparison.CurrentCultureIgnoreCase))
			{
				if (!string.IsNullOrEmpty(_copy.TableName))
				{
					m_tablesList.SelectedItem = _copy.TableName;
				}
				m_rbTables.Checked = _copy.DataSourceType == DataSourceEntityType.Table;
				m_rbViews.Checked = _copy.DataSourceType == DataSourceEntityType.View;
                List<string> tableColumns = _settings.GetTableColumnNames(_settings.TableName, false);
                if (_copy.ColumnOrder != null)
                {
                    // The copy's lists are put on _settings too, so that UpdateColumNamesLists
                    // filters them and not the lists the table selection reset.
                    _columnOrder = _copy.ColumnOrder;
                    _settings.ColumnOrder = _columnOrder;
                }

                if (_copy.Columns != null)
                {
                    _columns = _copy.Columns;
                    _settings.Columns = _columns;
                }

                UpdateColumNamesLists();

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
        /// Updates the column names lists.
        /// </summary>
        private void UpdateColumNamesLists()
        {
            // This keeps only the stored columns that still exist in the current table, and the
            // stored order is preserved. A null list on _settings is left null rather than
            // replaced with an empty one.
            List<string> tableColumns = _settings.GetTableColumnNames(_settings.TableName, false);

            if (_settings.ColumnOrder != null)
            {
                this._columnOrder = new List<string>();
                // remove columns which are not in tableColumns list
                foreach (var columnOrderColumnName in _settings.ColumnOrder)
                {
                    if (tableColumns.Contains(columnOrderColumnName))
                    {
                        this._columnOrder.Add(columnOrderColumnName);
                    }
                }
                _settings.ColumnOrder = this._columnOrder;
            }


            if (_settings.Columns != null)
            {
                this._columns = new List<string>();
                // remove columns which are not in tableColumns list
                foreach (var columnName in _settings.Columns)
                {
                    if (tableColumns.Contains(columnName))
                    {
                        this._columns.Add(columnName);
                    }
                }
                _settings.Columns = this._columns;
            }
		}
		#endregion

		#region ISettingsControl implementation

		/// <summary>
		/// Returns true if control has valid input otherwise false
		/// </summary>
		/// <returns></returns>
		public bool IsValid()
        {
			bool isvalid = true;
			// GetSettings is called first so the checks see the current selections in the UI. File
			// name, table, value column and description column must all be non-empty, and the
			// first empty one makes the result false.
			GetSettings();
			isvalid = !string.IsNullOrEmpty(_settings.FileNameInternal);
			isvalid = isvalid ? isvalid &&!string.IsNullOrEmpty(_settings.TableName) : isvalid;
			isvalid = isvalid ? isvalid && !string.IsNullOrEmpty(_settings.ValueColumnName) : isvalid;
			isvalid = isvalid ? isvalid && !string.IsNullOrEmpty(_settings.DescriptionColumnName) : isvalid;			

			return isvalid;
        }

		/// <summary>
		/// Gets the lookup settings.
		/// </summary>
		/// <returns></returns>
		public ASLSettings GetSettings()
        {
			_settings.FileNameInternal = _filePath;
			// A null selection leaves the earlier value in place. A column name cleared elsewhere
			// therefore stays null.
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

			// Table is the default; View is used only when its radio button is checked.
			DataSourceEntityType type = DataSourceEntityType.Table;
			if (this.m_rbViews.Checked)
			{
				type = DataSourceEntityType.View;
			}
            _settings.DataSourceType = type;
            _settings.ColumnOrder = this._columnOrder;
            _settings.Columns = this._columns;

			return _settings;
        }
		#endregion

		#region Event handlers
		/// <summary>
		/// Handles the CheckedChanged event of the OnDataSourceType control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnDataSourceType_CheckedChanged(object sender, EventArgs e)
		{
			// The handler is attached only to the Tables radio button. Because the two radio
			// buttons share one group, it also runs when Views is checked.
			DataSourceEntityType type = DataSourceEntityType.Table;
			if (m_rbTables.Checked)
			{
				type = DataSourceEntityType.Table;
			}
			else
			{
				type = DataSourceEntityType.View;
			}
			_settings.DataSourceType = type;
			// FillContent reloads the table list for the new type. That reload may trigger
			// OnTables_SelectedIndexChanged and reset the column choices.
			FillContent();
			FireNotifyHasChangesEvent();
		}
		
		/// <summary>
		/// Handles the SelectedIndexChanged event of the OnTables control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnTables_SelectedIndexChanged(object sender, EventArgs e)
        {
			// SelectedItem is null while the list has no data source or is being rebound. Nothing
			// is changed in that case.
			if (m_tablesList.SelectedItem == null)
			{
				return;
			}

			string tableName = m_tablesList.SelectedItem.ToString();

			m_lpDataColumns.Enabled = true;
			//remember last selections
			string valueColumn = _settings.ValueColumnName;
			// Setting DataSource to null or to a new list raises SelectedIndexChanged on the combo
			// boxes. The previous value and description columns are read from _settings first, so
			// those handlers do not overwrite them before they are reapplied below.
			m_cbValuesColumn.DataSource = null;
			string descriptionColumn = _settings.DescriptionColumnName;
			m_cbDescriptionColumn.DataSource = null;

			// While this flag is set, the column combo handlers update _settings but do not raise
			// NotifyColumnChanges. This method raises that event once at the end instead.
			_isTableChangeInProgress = true;
			List<string> tableColumns = _settings.GetTableColumnNames(tableName, true);
			// GetTableColumnNames is not checked for null before Sort, so the null check below
			// applies only to the count.
			tableColumns.Sort();
			
			if (tableColumns != null && tableColumns.Count > 0)
			{
                // all columns should be displyed in the lookup view
                
                this._columnOrder = new List<string>(tableColumns);
                _settings.ColumnOrder = this._columnOrder;

                this._columns = new List<string>();
                _settings.Columns = _columns;
                
                // Each combo box gets its own copy of the list. If both were bound to the same
                // list they would share one currency manager, and a selection in one box would
                // move the other.
                List<string> notSelected = new List<string>(tableColumns);
				m_cbValuesColumn.DataSource = notSelected;
				if (!string.IsNullOrEmpty(valueColumn) && notSelected.Contains(valueColumn))
				{
					m_cbValuesColumn.SelectedItem = valueColumn;
				}
				else
				{
					// If the earlier column is not in the new table, the first sorted column is
					// used.
					m_cbValuesColumn.SelectedIndex = 0;
					_settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
				}

                if (!this._columns.Contains(_settings.ValueColumnName))
                {
                    this._columns.Add(_settings.ValueColumnName);
                }

				List<string> notSelected2 = new List<string>(tableColumns);
				m_cbDescriptionColumn.DataSource = notSelected2;
				if (!string.IsNullOrEmpty(descriptionColumn) && notSelected2.Contains(descriptionColumn))
				{
					m_cbDescriptionColumn.SelectedItem = descriptionColumn;
				}
				else
				{
					m_cbDescriptionColumn.SelectedIndex = 0;
					_settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
				}
                if (!this._columns.Contains(_settings.DescriptionColumnName))
                {
                    this._columns.Add(_settings.DescriptionColumnName);
                }
			}
			else
			{
				m_cbDescriptionColumn.DataSource = null;
				_settings.DescriptionColumnName = null;
				m_cbValuesColumn.DataSource = null;
				_settings.ValueColumnName = null;
			}
			_isTableChangeInProgress = false;
            FireNotifyColumnChangesEvent();
            FireNotifyHasChangesEvent();
        }

		/// <summary>
		/// Handles the SelectedIndexChanged event of the OnColumn control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComboBox cb = sender as ComboBox;
			if (cb == m_cbValuesColumn)
            {
                if (m_cbValuesColumn.SelectedItem != null)
                {
                    // The old column is removed only if it is not also used by the other combo
                    // box. For example, if value and description are both "CODE" and value changes
                    // to "NAME", "CODE" stays in _columns because the description still uses it.
                    if (this._settings.DescriptionColumnName != this._settings.ValueColumnName)
                    {
                        this._columns.Remove(this._settings.ValueColumnName);
                    }
                    this._settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();

                    if (!this._columns.Contains(_settings.ValueColumnName))
                    {
                        this._columns.Add(_settings.ValueColumnName);
                    }

                    if (!_isTableChangeInProgress)
                    {
                        this.FireNotifyColumnChangesEvent();
                    }
                }
			}
			else if (cb == m_cbDescriptionColumn)
			{
                if (m_cbDescriptionColumn.SelectedItem != null)
                {
                    if (this._settings.DescriptionColumnName != this._settings.ValueColumnName)
                    {
                        this._columns.Remove(this._settings.DescriptionColumnName);
                    }
                    this._settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();

                    if (!this._columns.Contains(_settings.DescriptionColumnName))
                    {
                        this._columns.Add(_settings.DescriptionColumnName);
                    }

                    if (!_isTableChangeInProgress)
                    {
                        this.FireNotifyColumnChangesEvent();
                    }
                }
				
			}
			// NotifyHasChanges is raised for every selection change, including ones made while a
			// table change is in progress.
			FireNotifyHasChangesEvent();
		}

		/// <summary>
		/// Fires the <see cref="NotifyHasChanges"/> event.
		/// </summary>
		private void FireNotifyHasChangesEvent()
		{
			NotifyHasChanges?.Invoke(this, EventArgs.Empty);
		}

        /// <summary>
        /// Fires the <see cref="NotifyColumnChanges"/> event.
        /// </summary>
        private void FireNotifyColumnChangesEvent()
        {
            NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
        }
        #endregion
    }
}
