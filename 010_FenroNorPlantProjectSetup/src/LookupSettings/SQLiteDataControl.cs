/*
 * Lets the user pick a table or view from SQLite lookup settings, plus the column for values and
 * the column for descriptions, and writes those choices back into the settings object. The
 * constructor localizes the controls and, given settings, calls RestoreContent. RestoreContent
 * runs FillContent and then reapplies a snapshot taken at construction. Selection handlers keep
 * the settings' table name, column names, ColumnOrder and Columns in step with the list and combo
 * boxes, and raise NotifyHasChanges and NotifyColumnChanges. GetSettings and IsValid read the
 * current UI state back into the same settings instance.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    public class SQLiteDataControl : UserControl, ISettingsControl
    {
        /// <summary>
        /// Path given to the constructor; GetSettings writes it into the settings each time it
        /// runs.
        /// </summary>
        string _filePath;
        /// <summary>
        /// Column names in display order; each update replaces the list and assigns it to the
        /// settings too, so both refer to the same instance.
        /// </summary>
        List<string> _columnOrder;
        /// <summary>
        /// Columns in use; after a table change it holds the value and description columns, each
        /// once.
        /// </summary>
        List<string> _columns;
        /// <summary>
        /// Snapshot taken by the constructor before any UI handler can change the settings;
        /// RestoreContent reads it back. It stays null when no settings are passed.
        /// </summary>
        private SQLiteSLSettings _copy;
        SQLiteSLSettings _settings = new SQLiteSLSettings();
        /// <summary>
        /// True while OnTables_SelectedIndexChanged rebinds the combo boxes, so
        /// OnColumn_SelectedIndexChanged does not raise NotifyColumnChanges for every intermediate
        /// selection; the table handler raises it once at the end.
        /// </summary>
        bool _isTableChangeInProgress;

        private IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton m_rbTables;
        private RadioButton m_rbViews;
        private ListBox m_tablesList;
        private Label m_lbValue;
        private ComboBox m_cbValuesColumn;
        private Label m_lbDescription;
        private ComboBox m_cbDescriptionColumn;
        private TableLayoutPanel m_lpDataColumns;

        private static ILog Log => LogHelper.Log();

        #region public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ColumnOrder
        {
            get { return _columnOrder; }
            set { _columnOrder = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        #endregion

        #region Constructor

        public SQLiteDataControl(string filePath, SQLiteSLSettings settings)
        {
            // Removing before adding keeps the handler attached only once. The event is static, so
            // Dispose must detach it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _filePath = filePath;
            InitializeComponent();
            Localize();

            // With no settings the control keeps its default empty settings and fills nothing.
            if (settings == null)
                return;
            _settings = settings;
            _copy = settings.Copy();
            _settings.FileNameInternal = filePath;

            RestoreContent();
        }

        #endregion

        #region private Methods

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

        private void FillContent()
        {
            // The DataSource is cleared before the list is rebuilt, so the old names are not shown
            // while GetTableNames runs.
            m_tablesList.DataSource = null;

            //Solange der wizard nicht komplett überarbetitet wirst ohne views, für den Fehlerfall
            if (!_settings.HasViews && _settings.DataSourceType == DataSourceEntityType.View)
            {
                // Checking this radio raises CheckedChanged, which calls FillContent again. By
                // then m_rbTables is checked, so the nested call sets the type to Table and skips
                // this branch.
                m_rbTables.Checked = true;
                _settings.DataSourceType = DataSourceEntityType.Table;
            }

            m_rbViews.Enabled = _settings.HasViews;
            var names = _settings.GetTableNames(true);

            m_tablesList.DataSource = names;
            if (names != null && names.Count > 0)
            {
                // Setting SelectedItem or SelectedIndex raises SelectedIndexChanged when the
                // selection changes, which reloads the column combo boxes through
                // OnTables_SelectedIndexChanged.
                if (!string.IsNullOrEmpty(_settings.TableName) && m_tablesList.Items.Contains(_settings.TableName))
                    m_tablesList.SelectedItem = _settings.TableName;
                else
                {
                    m_tablesList.SelectedIndex = 0;
                    _settings.TableName = m_tablesList.SelectedItem.ToString();
                }
            }
            else
            {
                // No tables or views means no columns, so both column choices are cleared in the
                // UI and in the settings.
                m_cbValuesColumn.DataSource = null;
                _settings.ValueColumnName = null;
                m_cbDescriptionColumn.DataSource = null;
                _settings.DescriptionColumnName = null;
            }

            UpdateColumNamesLists();

            FireNotifyHasChangesEvent();
        }
        private void RestoreContent()
        {
            FillContent();

            // The snapshot is reapplied only when both file names are non-empty and equal,
            // ignoring case under the current culture. Otherwise the defaults chosen by
            // FillContent stay.
            if (_copy != null
                && !string.IsNullOrEmpty(_copy.FileName)
                && !string.IsNullOrEmpty(_settings.FileName)
                 && _copy.FileName.Equals(_settings.FileName, StringComparison.CurrentCultureIgnoreCase))
  
            {
                if (!string.IsNullOrEmpty(_copy.TableName))
                    m_tablesList.SelectedItem = _copy.TableName;

                m_rbTables.Checked = (_copy.DataSourceType == DataSourceEntityType.Table);
                m_rbViews.Checked = (_copy.DataSourceType == DataSourceEntityType.View);

                _settings.GetTableColumnNames(_settings.TableName, false);

                // The snapshot's lists replace the column lists that OnTables_SelectedIndexChanged
                // reset while FillContent selected the table. UpdateColumNamesLists then drops
                // names the table lacks.
                if (_copy.ColumnOrder != null)
                    _columnOrder = _settings.ColumnOrder = _copy.ColumnOrder;
                if (_copy.Columns != null)
                    _columns = _settings.Columns = _copy.Columns;
                UpdateColumNamesLists();

                if (!string.IsNullOrEmpty(_copy.ValueColumnName))
                    m_cbValuesColumn.SelectedItem = _copy.ValueColumnName;

                if (!string.IsNullOrEmpty(_copy.DescriptionColumnName))
                    m_cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
            }
        }

        /// <summary>
        /// Keeps only the names in ColumnOrder and Columns that the current table still has, in
        /// their stored order. For example, ColumnOrder [A, X, B] against table columns [A, B]
        /// becomes [A, B]. A null list stays null.
        /// </summary>
        private void UpdateColumNamesLists()
        {
            List<string> list = _settings.GetTableColumnNames(_settings.TableName, false);
            if (_settings.ColumnOrder != null)
            {
                _columnOrder = new List<string>();
                foreach (string s in _settings.ColumnOrder)
                {
                    if (list.Contains(s))
                        _columnOrder.Add(s);
                }
                _settings.ColumnOrder = _columnOrder;
            }
            if (_settings.Columns != null)
            {
                _columns = new List<string>();
                foreach (string s in _settings.Columns)
                {
                    if (list.Contains(s))
                        _columns.Add(s);
                }
                _settings.Columns = _columns;
            }

        }

        #endregion

        #region FileDataControl Members

        /// <summary>
        /// Pulls the UI state into the settings first, then checks file, table, value column and
        /// description column in that order. Once one is empty, the rest are not tested and the
        /// result is false.
        /// </summary>
        public bool IsValid()
        {
            bool valid = true;

            GetSettings();

            valid = !string.IsNullOrEmpty(_settings.FileNameInternal);
            valid = valid ? valid && !string.IsNullOrEmpty(_settings.TableName) : valid;
            valid = valid ? valid && !string.IsNullOrEmpty(_settings.ValueColumnName) : valid;
            valid = valid ? valid && !string.IsNullOrEmpty(_settings.DescriptionColumnName) : valid;
            
            return valid;
        }

        /// <summary>
        /// A null selection leaves the earlier stored value in place. The settings instance itself
        /// is returned, so callers see later changes made by this control.
        /// </summary>
        public ASLSettings GetSettings()
        {
            _settings.FileNameInternal = _filePath;

            if (m_tablesList.SelectedItem != null)
                _settings.TableName = m_tablesList.SelectedItem.ToString();
            if (m_cbValuesColumn.SelectedItem != null)
                _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
            if (m_cbDescriptionColumn.SelectedItem != null)
                _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
            DataSourceEntityType dsType = DataSourceEntityType.Table;
            if (m_rbViews.Checked)
                dsType = DataSourceEntityType.View;
            _settings.DataSourceType = dsType;

            _settings.ColumnOrder = _columnOrder;
            _settings.Columns = _columns;

            return _settings;
        }
        #endregion

        #region GUI Elements Events

        /// <summary>
        /// Only m_rbTables is wired to this handler. Because both radios sit in one panel, checking
        /// either one changes m_rbTables and lands here. FillContent already raises
        /// NotifyHasChanges, so one switch raises it twice.
        /// </summary>
        private void OnDataSourceType_CheckedChanged(object sender, EventArgs e)
        {
            DataSourceEntityType dsType = DataSourceEntityType.Table;

            if (m_rbTables.Checked)
                dsType = DataSourceEntityType.Table;
            else
                dsType = DataSourceEntityType.View;

            _settings.DataSourceType = dsType;
            FillContent();
            FireNotifyHasChangesEvent();
        }

        private void OnTables_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_tablesList.SelectedItem == null)
                return;

            string tableName = m_tablesList.SelectedItem.ToString();
            m_lpDataColumns.Enabled = true;

            // The old column names are read before the DataSources are cleared, because rebinding
            // can run OnColumn_SelectedIndexChanged and overwrite them.
            string value = _settings.ValueColumnName;
            m_cbValuesColumn.DataSource = null;
            string desc = _settings.DescriptionColumnName;
            m_cbDescriptionColumn.DataSource = null;

            _isTableChangeInProgress = true;
            List<string> names = _settings.GetTableColumnNames(tableName, true);
            names.Sort();
            if (names != null && names.Count > 0)
            {
                // A new table resets ColumnOrder to all its columns, sorted, and Columns to just
                // the chosen value and description columns.
                _columnOrder = new List<string>(names);
                _settings.ColumnOrder = _columnOrder;
                _columns = new List<string>();
                _settings.Columns = _columns;

                // Each combo box gets its own list copy. Binding both to one list would give them
                // a shared currency manager, so picking in one would move the other.
                var named = new List<string>(names);
                m_cbValuesColumn.DataSource = named;

                // The previous column is kept if the new table has it; otherwise the first sorted
                // column is used. With columns [Id, Name] and an earlier value "Code", the value
                // becomes Id.
                if (!string.IsNullOrEmpty(value) && named.Contains(value))
                    m_cbValuesColumn.SelectedItem = value;
                else
                {
                    m_cbValuesColumn.SelectedIndex = 0;
                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                }
                if (!_columns.Contains(_settings.ValueColumnName))
                    _columns.Add(_settings.ValueColumnName);

                var named2 = new List<string>(names);
                m_cbDescriptionColumn.DataSource = named2;
                if (!string.IsNullOrEmpty(desc) && named2.Contains(desc))
                    m_cbDescriptionColumn.SelectedItem = desc;
                else
                {
                    m_cbDescriptionColumn.SelectedIndex = 0;
                    _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
                }
                if (!_columns.Contains(_settings.DescriptionColumnName))
                    _columns.Add(_settings.DescriptionColumnName);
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

        private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            var box = sender as ComboBox;
            if (box == m_cbValuesColumn)
            {
                if (m_cbValuesColumn.SelectedItem != null)
                {
                    // The old column is removed from Columns only if the other box is not also
                    // using it. For example, with value and description both Id and Columns [Id],
                    // choosing Name as value keeps Id and gives [Id, Name].
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                        _columns.Remove(_settings.ValueColumnName);
                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.ValueColumnName))
                        _columns.Add(_settings.ValueColumnName);
                    if (!_isTableChangeInProgress)
                        FireNotifyColumnChangesEvent();
                }
            }
            else if (box == m_cbDescriptionColumn)
            {
                if (m_cbDescriptionColumn.SelectedItem != null)
                {
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                        _columns.Remove(_settings.DescriptionColumnName);
                    _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.DescriptionColumnName))
                        _columns.Add(_settings.DescriptionColumnName);
                    if (!_isTableChangeInProgress)
                        FireNotifyColumnChangesEvent();
                }
            }
            FireNotifyHasChangesEvent();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after any change of source type, table or column selection.
        /// </summary>
        public event EventHandler NotifyHasChanges;

        private void FireNotifyHasChangesEvent()
        {
            NotifyHasChanges?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised when the set of used columns may have changed: once per table change, or per
        /// column pick outside a table change.
        /// </summary>
        public event EventHandler NotifyColumnChanges;

        private void FireNotifyColumnChangesEvent()
        {
            NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Detaching from the static language event lets the disposed control stop receiving
            // language updates and no longer be held by that event.
            if (disposing)
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The "ResXX:" texts are replaced by Localize right after this runs.
        /// Selection handlers are attached here, so changing these lines changes which UI actions
        /// update the settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.m_rbTables = new RadioButton();
            this.m_rbViews = new RadioButton();
            this.m_tablesList = new ListBox();
            this.m_lbValue = new Label();
            this.m_cbValuesColumn = new ComboBox();
            this.m_lbDescription = new Label();
            this.m_cbDescriptionColumn = new ComboBox();
            this.m_lpDataColumns = new TableLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.m_lpDataColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.Controls.Add(this.m_rbTables);
            this.flowLayoutPanel1.Controls.Add(this.m_rbViews);
            this.flowLayoutPanel1.Location = new Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(507, 20);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // m_rbTables
            // 
            this.m_rbTables.AutoSize = true;
            this.m_rbTables.Checked = true;
            this.m_rbTables.Location = new Point(3, 3);
            this.m_rbTables.Margin = new Padding(3, 3, 15, 3);
            this.m_rbTables.Name = "m_rbTables";
            this.m_rbTables.Size = new Size(93, 17);
            this.m_rbTables.TabIndex = 0;
            this.m_rbTables.TabStop = true;
            this.m_rbTables.Text = "ResXX:Tables";
            this.m_rbTables.UseVisualStyleBackColor = true;
            this.m_rbTables.CheckedChanged += new EventHandler(this.OnDataSourceType_CheckedChanged);
            // 
            // m_rbViews
            // 
            this.m_rbViews.AutoSize = true;
            this.m_rbViews.Location = new Point(114, 3);
            this.m_rbViews.Name = "m_rbViews";
            this.m_rbViews.Size = new Size(89, 17);
            this.m_rbViews.TabIndex = 1;
            this.m_rbViews.Text = "ResXX:Views";
            this.m_rbViews.UseVisualStyleBackColor = true;
            // 
            // m_tablesList
            // 
            this.m_tablesList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_tablesList.FormattingEnabled = true;
            this.m_tablesList.Location = new Point(3, 29);
            this.m_tablesList.Name = "m_tablesList";
            this.m_tablesList.Size = new Size(507, 277);
            this.m_tablesList.TabIndex = 1;
            this.m_tablesList.SelectedIndexChanged += new EventHandler(this.OnTables_SelectedIndexChanged);
            // 
            // m_lbValue
            // 
            this.m_lbValue.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_lbValue.AutoSize = true;
            this.m_lbValue.Location = new Point(3, 5);
            this.m_lbValue.Margin = new Padding(3, 5, 0, 0);
            this.m_lbValue.Name = "m_lbValue";
            this.m_lbValue.Size = new Size(133, 20);
            this.m_lbValue.TabIndex = 0;
            this.m_lbValue.Text = "ResXX:Value Column";
            this.m_lbValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_cbValuesColumn
            // 
            this.m_cbValuesColumn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_cbValuesColumn.FormattingEnabled = true;
            this.m_cbValuesColumn.Location = new Point(139, 3);
            this.m_cbValuesColumn.Name = "m_cbValuesColumn";
            this.m_cbValuesColumn.Size = new Size(365, 21);
            this.m_cbValuesColumn.TabIndex = 1;
            this.m_cbValuesColumn.SelectedIndexChanged += new EventHandler(this.OnColumn_SelectedIndexChanged);
            // 
            // m_lbDescription
            // 
            this.m_lbDescription.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_lbDescription.AutoSize = true;
            this.m_lbDescription.Location = new Point(3, 25);
            this.m_lbDescription.Margin = new Padding(3, 0, 10, 0);
            this.m_lbDescription.Name = "m_lbDescription";
            this.m_lbDescription.Size = new Size(123, 25);
            this.m_lbDescription.TabIndex = 2;
            this.m_lbDescription.Text = "ResXX:Description Column";
            this.m_lbDescription.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_cbDescriptionColumn
            // 
            this.m_cbDescriptionColumn.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_cbDescriptionColumn.FormattingEnabled = true;
            this.m_cbDescriptionColumn.Location = new Point(139, 28);
            this.m_cbDescriptionColumn.Name = "m_cbDescriptionColumn";
            this.m_cbDescriptionColumn.Size = new Size(365, 21);
            this.m_cbDescriptionColumn.TabIndex = 3;
            this.m_cbDescriptionColumn.SelectedIndexChanged += new EventHandler(this.OnColumn_SelectedIndexChanged);
            // 
            // m_lpDataColumns
            // 
            this.m_lpDataColumns.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_lpDataColumns.ColumnCount = 2;
            this.m_lpDataColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 26.82446F));
            this.m_lpDataColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 73.17554F));
            this.m_lpDataColumns.Controls.Add(this.m_cbDescriptionColumn, 1, 1);
            this.m_lpDataColumns.Controls.Add(this.m_lbValue, 0, 0);
            this.m_lpDataColumns.Controls.Add(this.m_lbDescription, 0, 1);
            this.m_lpDataColumns.Controls.Add(this.m_cbValuesColumn, 1, 0);
            this.m_lpDataColumns.Location = new Point(3, 312);
            this.m_lpDataColumns.Name = "m_lpDataColumns";
            this.m_lpDataColumns.RowCount = 2;
            this.m_lpDataColumns.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_lpDataColumns.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            this.m_lpDataColumns.Size = new Size(507, 50);
            this.m_lpDataColumns.TabIndex = 4;
            // 
            // SQLiteDataControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_lpDataColumns);
            this.Controls.Add(this.m_tablesList);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "SQLiteDataControl";
            this.Size = new Size(513, 365);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.m_lpDataColumns.ResumeLayout(false);
            this.m_lpDataColumns.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
