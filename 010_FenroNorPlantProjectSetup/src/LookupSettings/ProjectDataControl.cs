/*
 * Lets the user pick one regular picklist from the project part chosen by the project type ("PnId"
 * or "Piping") and choose which of its columns give the lookup value and description. The
 * constructor keeps the caller's settings object, clones it as a snapshot and runs RestoreContent.
 * RestoreContent binds the picklist box and then rebuilds both column combos through
 * UpdateColumNamesLists. Combo changes write straight into the shared settings object and keep its
 * column list in step, while the picklist choice is only read back later by GetSettings. Both
 * kinds of change raise NotifyHasChanges or NotifyColumnChanges for the host.
 */
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectSetup.LookupSettings.Events;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.ProjectManager;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    public class ProjectDataControl : UserControl, ISettingsControl
    {
        public event EventHandler NotifyHasChanges;
        public event EventHandler NotifyColumnChanges;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// The constructor replaces this initial value with the caller's object, not a copy, so
        /// every change made here is seen by whoever passed it in.
        /// </summary>
        ProjectDataSLSettings _settings = new ProjectDataSLSettings();
        /// <summary>
        /// Snapshot taken in the constructor before this control changes anything; RestoreContent
        /// reads saved column choices from it.
        /// </summary>
        ProjectDataSLSettings _copy = null;
        private List<string> _columnOrder;
        /// <summary>
        /// After UpdateColumNamesLists runs, _columns is the same list instance as
        /// _settings.Columns, so the adds and removes in OnColumn_SelectedIndexChanged change the
        /// settings directly.
        /// </summary>
        private List<string> _columns;
        private string _projectType;
        /// <summary>
        /// Set only around the constructor's RestoreContent call; while it is true, the column
        /// handler adds the new choice but does not remove the old one.
        /// </summary>
        private bool _restoreInProgress = false;

        private IContainer components = null;
        private ListBox m_lbSheets;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel m_lpDataColumns;
        private ComboBox m_cbDescriptionColumn;
        private Label m_lbValue;
        private Label m_lbDescription;
        private ComboBox m_cbValuesColumn;


        public ProjectDataControl(string projectType, ProjectDataSLSettings settings)
        {
            // Removing before adding keeps exactly one subscription to the static language event;
            // Dispose removes it again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            _projectType = projectType;
            InitializeComponent();
            Localize();
            _settings = settings;
            // Cloned before the next line assigns ProjectType on the live settings.
            _copy = _settings.Clone();
            _settings.ProjectType = projectType;

            // The flag covers the whole restore, including the data-source rebinding in
            // FillContent, which can raise OnColumn_SelectedIndexChanged.
            _restoreInProgress = true;
            RestoreContent();
            _restoreInProgress = false;
        }

        /// <summary>
        /// Replaces the designer placeholder label texts with the resource strings for the current
        /// language; it runs again on each language change.
        /// </summary>
        private void Localize()
        {
            m_lbValue.Text = PlantToolsResources.SettingsControl_ValueColumn;
            m_lbDescription.Text = PlantToolsResources.SettingsControl_DescriptionColumn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The language event is static, so without this it would keep a reference to the
                // disposed control and keep calling Localize on it.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FillContent()
        {
            Project project = null;

            // Any project type other than "PnId" or "Piping" leaves project null, and the list box
            // ends up empty.
            switch (_settings.ProjectType)
            {
                case "PnId":
                    project = ProjectUtils.GetCurrentProjectPnIdPart();
                    break;
                case "Piping":
                    project = ProjectUtils.GetCurrentProjectPipingPart();
                    break;
            }

            StringCollection pickLists = new StringCollection();
            if (project != null)
            {
                foreach (PnPPicklist pl in project.Picklists)
                {
                    // Only regular picklists are offered, and one whose name equals the
                    // end-connection constant is skipped as well.
                    if (pl.Type != Project.PicklistRegular)
                        continue;

                    if (pl.Name == Project.PicklistEndConnection)
                        continue;

                    if (pl.Type == Project.PicklistEndConnection)
                        continue;

                    pickLists.Add(pl.Name);
                }
            }

            // The selection is cleared before rebinding; the saved picklist name is reselected
            // only if the new list still contains it.
            m_lbSheets.SelectedIndex = -1;
            m_lbSheets.DataSource = pickLists;
            if (!string.IsNullOrEmpty(_settings.PickListName))
            {
                if (pickLists.Contains(_settings.PickListName))
                {
                    m_lbSheets.SelectedItem = _settings.PickListName;
                }
            }

            // The column lists are rebuilt on every fill, after the picklist selection is settled.
            UpdateColumNamesLists();
            FireNotifyHasChangesEvent();
        }

        private void RestoreContent()
        {
            // Saved column choices come from the snapshot only when it and the live settings name
            // the same picklist, compared case-insensitively in the current culture; if either
            // name is empty, the code goes straight to FillContent.
            if (_copy != null)
            {
                if (!string.IsNullOrEmpty(_copy.PickListName) &&
                    !string.IsNullOrEmpty(_settings.PickListName) &&
                    _copy.PickListName.Equals(_settings.PickListName, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (_copy.ColumnOrder != null)
                    {
                        _columnOrder = _copy.ColumnOrder;
                    }

                    if (_copy.Columns != null)
                    {
                        _columns = _copy.Columns;
                    }

                    if (!string.IsNullOrEmpty(_copy.ValueColumnName))
                    {
                        m_cbValuesColumn.SelectedItem = _copy.ValueColumnName;
                    }

                    if (!string.IsNullOrEmpty(_copy.DescriptionColumnName))
                    {
                        m_cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
                    }

                    // The snapshot's project type is used only when the constructor received an
                    // empty one.
                    if (!string.IsNullOrEmpty(_copy.ProjectType) && string.IsNullOrEmpty(_projectType))
                    {
                        _projectType = _copy.ProjectType;
                        _settings.ProjectType = _projectType;
                    }

                    if (!string.IsNullOrEmpty(_copy.PickListName))
                    {
                        m_lbSheets.SelectedItem = _copy.PickListName;
                    }
                }
            }

            // FillContent runs whether or not anything was restored.
            FillContent();
        }

        private void UpdateColumNamesLists()
        {
            // The saved choices are read before the combos are unbound and rebound, because
            // binding a data source can select an item and run OnColumn_SelectedIndexChanged,
            // which overwrites these settings values.
            string valueColumn = _settings.ValueColumnName;
            m_cbValuesColumn.DataSource = null;

            string descriptionColumn = _settings.DescriptionColumnName;
            m_cbDescriptionColumn.DataSource = null;

            List<string> columns = _settings.GetTableColumnNames();
            // The saved order is trimmed to columns the table still has, dropping duplicates and
            // keeping the saved order; e.g. saved [B, X, A, B] with table columns [A, B, C] gives
            // [B, A]. With no saved order, all table columns are used in table order.
            if (_settings.ColumnOrder != null)
            {
                _columnOrder = new List<string>();
                foreach (string column in _settings.ColumnOrder)
                {
                    if (columns.Contains(column) && !_columnOrder.Contains(column))
                    {
                        _columnOrder.Add(column);
                    }
                }

                _settings.ColumnOrder = _columnOrder;
            }
            else
            {
                _columnOrder = new List<string>(columns);
                _settings.ColumnOrder = _columnOrder;
            }

            // The visible column list is filtered the same way; it is a new list assigned back
            // into settings, so _columns and _settings.Columns are shared from here on.
            if (_settings.Columns != null)
            {
                _columns = new List<string>();
                foreach (string column in _settings.Columns)
                {
                    if (columns.Contains(column) && !_columns.Contains(column))
                    {
                        _columns.Add(column);
                    }
                }

                _settings.Columns = _columns;
            }
            else
            {
                _columns = new List<string>(columns);
                _settings.Columns = _columns;
            }

            var valueColumns = new List<string>(_settings.GetTableColumnNames());
            m_cbValuesColumn.DataSource = valueColumns;

            // A saved value column that is still in the table is kept; otherwise the first table
            // column is chosen and stored.
            if (!string.IsNullOrEmpty(valueColumn) && valueColumns.Contains(valueColumn))
            {
                m_cbValuesColumn.SelectedItem = valueColumn;
                _settings.ValueColumnName = valueColumn;
            }
            else
            {
                m_cbValuesColumn.SelectedIndex = 0;
                _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
            }

            // The chosen value column is added to the column list even if the saved list had
            // dropped it; the description column gets the same treatment below.
            if (!_columns.Contains(_settings.ValueColumnName))
            {
                _columns.Add(_settings.ValueColumnName);
            }

            // Each combo gets its own list instance, so the two bindings do not share one currency
            // position and selecting in one does not move the other.
            var descriptionColumns = new List<string>(_settings.GetTableColumnNames());
            m_cbDescriptionColumn.DataSource = descriptionColumns;
            if (!string.IsNullOrEmpty(descriptionColumn) && descriptionColumns.Contains(descriptionColumn))
            {
                m_cbDescriptionColumn.SelectedItem = descriptionColumn;
                _settings.DescriptionColumnName = descriptionColumn;
            }
            else
            {
                m_cbDescriptionColumn.SelectedIndex = 0;
                _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
            }

            if (!_columns.Contains(_settings.DescriptionColumnName))
            {
                _columns.Add(_settings.DescriptionColumnName);
            }
        }

        #region ISettingsControl
        public bool IsValid()
        {
            bool result = true;
            // GetSettings first copies the current picklist selection and project type into
            // settings, so the checks see what is on screen.
            GetSettings();
            result = !string.IsNullOrEmpty(_settings.ProjectType);
            // Each check runs only if the previous one passed; project type, picklist name and
            // picklist type must all be non-empty.
            result = result ? result && !string.IsNullOrEmpty(_settings.PickListName) : result;
            result = result ? result && !string.IsNullOrEmpty(_settings.PickListType) : result;
            return result;
        }

        /// <summary>
        /// Returns the same settings object this control edits, not a copy; the picklist name is
        /// null when nothing is selected, and IsValid rejects that.
        /// </summary>
        public ASLSettings GetSettings()
        {
            _settings.ProjectType = _projectType;
            _settings.PickListName = m_lbSheets.SelectedItem?.ToString();
            return _settings;
        }
        #endregion

        #region Private

        /// <summary>
        /// This event is just for update the list of columns. 
        /// </summary>
        private void OnPickList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Touches no settings; the selected name is picked up later by GetSettings.
            FireNotifyColumnChangesEvent();
            FireNotifyHasChangesEvent();
        }

        private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both combos share this handler and are told apart by sender; a null SelectedItem,
            // such as while a data source is cleared, is ignored.
            ComboBox combo = sender as ComboBox;
            if (combo == m_cbValuesColumn)
            {
                if (m_cbValuesColumn.SelectedItem != null)
                {
                    if (!_restoreInProgress)
                    {
                        // The old value column is dropped from the column list unless the
                        // description uses the same column. E.g. with value Code and description
                        // Name, picking Tag removes Code and adds Tag; if both had been Code, Code
                        // would stay.
                        if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                        {
                            _columns.Remove(_settings.ValueColumnName);
                        }
                    }
                    // The choice is stored before the contains check, so the new column is added
                    // only once.
                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.ValueColumnName))
                    {
                        _columns.Add(_settings.ValueColumnName);
                    }
                    FireNotifyColumnChangesEvent();
                }
            }
            else if (combo == m_cbDescriptionColumn)
            {
                if (m_cbDescriptionColumn.SelectedItem != null)
                {
                    if (!_restoreInProgress)
                    {
                        // Mirrors the value-column rule: the old description column is removed
                        // only when the value column is different.
                        if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                        {
                            _columns.Remove(_settings.DescriptionColumnName);
                        }
                    }
                    _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.DescriptionColumnName))
                    {
                        _columns.Add(_settings.DescriptionColumnName);
                    }
                    FireNotifyColumnChangesEvent();
                }
            }

            // Raised for both combos, and also when the sender is neither of them.
            FireNotifyHasChangesEvent();
        }
        #endregion

        #region Events
        /// <summary>
        /// The null-conditional invoke makes raising with no subscribers a no-op.
        /// </summary>
        private void FireNotifyHasChangesEvent()
        {
            NotifyHasChanges?.Invoke(this, EventArgs.Empty);
        }

        private void FireNotifyColumnChangesEvent()
        {
            NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer layout: the picklist box fills the stretching first row, the label/combo pairs
        /// sit in an auto-sized second row, and both combos share OnColumn_SelectedIndexChanged.
        /// </summary>
        private void InitializeComponent()
        {
            m_lbSheets = new ListBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            m_lpDataColumns = new TableLayoutPanel();
            m_cbDescriptionColumn = new ComboBox();
            m_lbValue = new Label();
            m_lbDescription = new Label();
            m_cbValuesColumn = new ComboBox();
            tableLayoutPanel1.SuspendLayout();
            m_lpDataColumns.SuspendLayout();
            SuspendLayout();
            // 
            // m_lbSheets
            // 
            m_lbSheets.Dock = DockStyle.Fill;
            m_lbSheets.FormattingEnabled = true;
            m_lbSheets.Location = new Point(3, 3);
            m_lbSheets.Name = "m_lbSheets";
            m_lbSheets.Size = new Size(491, 269);
            m_lbSheets.TabIndex = 0;
            m_lbSheets.SelectedIndexChanged += new EventHandler(OnPickList_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(m_lpDataColumns, 0, 1);
            tableLayoutPanel1.Controls.Add(m_lbSheets, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(497, 335);
            tableLayoutPanel1.TabIndex = 1;
            // 
            // m_lpDataColumns
            // 
            m_lpDataColumns.AutoSize = true;
            m_lpDataColumns.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            m_lpDataColumns.ColumnCount = 2;
            m_lpDataColumns.ColumnStyles.Add(new ColumnStyle());
            m_lpDataColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_lpDataColumns.Controls.Add(m_cbDescriptionColumn, 1, 1);
            m_lpDataColumns.Controls.Add(m_lbValue, 0, 0);
            m_lpDataColumns.Controls.Add(m_lbDescription, 0, 1);
            m_lpDataColumns.Controls.Add(m_cbValuesColumn, 1, 0);
            m_lpDataColumns.Dock = DockStyle.Fill;
            m_lpDataColumns.Location = new Point(3, 278);
            m_lpDataColumns.Name = "m_lpDataColumns";
            m_lpDataColumns.RowCount = 2;
            m_lpDataColumns.RowStyles.Add(new RowStyle());
            m_lpDataColumns.RowStyles.Add(new RowStyle());
            m_lpDataColumns.Size = new Size(491, 54);
            m_lpDataColumns.TabIndex = 7;
            // 
            // m_cbDescriptionColumn
            // 
            m_cbDescriptionColumn.Dock = DockStyle.Fill;
            m_cbDescriptionColumn.FormattingEnabled = true;
            m_cbDescriptionColumn.Location = new Point(150, 30);
            m_cbDescriptionColumn.Name = "m_cbDescriptionColumn";
            m_cbDescriptionColumn.Size = new Size(338, 21);
            m_cbDescriptionColumn.TabIndex = 3;
            m_cbDescriptionColumn.SelectedIndexChanged += new EventHandler(OnColumn_SelectedIndexChanged);
            // 
            // m_lbValue
            // 
            m_lbValue.AutoSize = true;
            m_lbValue.Dock = DockStyle.Fill;
            m_lbValue.Location = new Point(3, 5);
            m_lbValue.Margin = new Padding(3, 5, 0, 0);
            m_lbValue.Name = "m_lbValue";
            m_lbValue.Size = new Size(144, 22);
            m_lbValue.TabIndex = 0;
            m_lbValue.Text = "ResXX:Value Column";
            m_lbValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_lbDescription
            // 
            m_lbDescription.AutoSize = true;
            m_lbDescription.Dock = DockStyle.Fill;
            m_lbDescription.Location = new Point(3, 27);
            m_lbDescription.Margin = new Padding(3, 0, 10, 0);
            m_lbDescription.Name = "m_lbDescription";
            m_lbDescription.Size = new Size(134, 27);
            m_lbDescription.TabIndex = 2;
            m_lbDescription.Text = "ResXX:Description Column";
            m_lbDescription.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // m_cbValuesColumn
            // 
            m_cbValuesColumn.Dock = DockStyle.Fill;
            m_cbValuesColumn.FormattingEnabled = true;
            m_cbValuesColumn.Location = new Point(150, 3);
            m_cbValuesColumn.Name = "m_cbValuesColumn";
            m_cbValuesColumn.Size = new Size(338, 21);
            m_cbValuesColumn.TabIndex = 1;
            m_cbValuesColumn.SelectedIndexChanged += new EventHandler(OnColumn_SelectedIndexChanged);
            // 
            // ProjectDataControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ProjectDataControl";
            Size = new Size(497, 335);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            m_lpDataColumns.ResumeLayout(false);
            m_lpDataColumns.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
