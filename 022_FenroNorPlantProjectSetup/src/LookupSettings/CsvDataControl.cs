/*
 * A Windows Forms control that edits the CSV lookup settings: the separator, whether the first row
 * is a header, and which columns supply the values and the descriptions. The constructor snapshots
 * the incoming settings, reads headers through a CsvDataSource built from the resolved file path,
 * rebuilds the column lists through the header checkbox handler, and then reapplies the snapshot's
 * choices if it names the same file. The handlers share `_settings`, `_columnOrder` and
 * `_columns`. Three flags coordinate them: two force a rebuild during construction and restore,
 * and one silences the combo box handler while a rebuild runs. The host reads the result through
 * GetSettings or IsValid and listens to the two notification events.
 */
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
	/// <summary>
	/// UserContorl for LU Csv settings
	/// </summary>
	public class CsvDataControl : UserControl, ISettingsControl
    {
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Raised after any edit to the settings, including the separator text, the header flag and
        /// the column choices.
        /// </summary>
        public event EventHandler NotifyHasChanges;
        /// <summary>
        /// Raised when the set of usable or selected columns may have changed: after a header
        /// rebuild, a combo selection, or any separator edit.
        /// </summary>
        public event EventHandler NotifyColumnChanges;
        /// <summary>
        /// Unresolved path as given; GetSettings stores it as FileNameInternal, and only
        /// FillContent resolves it for reading.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// Stays null when the control is built with null settings; OnIsHeaderRow_CheckedChanged
        /// tests for that and does nothing.
        /// </summary>
        private CsvDataSource _controller;
        /// <summary>
        /// Hidden from designer serialization so the form designer never writes this runtime list
        /// into generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ColumnOrder
        {
            get
            {
                return _columnOrder;
            }
            set
            {
                _columnOrder = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Columns
        {
            get
            {
                return _columns;
            }
            set
            {
                _columns = value;
            }
        }
        /// <summary>
        /// Replaced by the constructor argument when one is given; GetSettings mutates and returns
        /// this same instance.
        /// </summary>
        private CsvSLSettings _settings = new CsvSLSettings();
        private List<string> _columnOrder;
        private List<string> _columns;
        /// <summary>
        /// Snapshot of the incoming settings, taken before FillContent changes them, so
        /// RestoreContent can reapply the user's earlier choices.
        /// </summary>
        private CsvSLSettings _copy;
        /// <summary>
        /// True while RestoreContent runs; it forces the header handler to rebuild even when the
        /// checkbox state did not change.
        /// </summary>
        private bool _restoreInProgress;
        /// <summary>
        /// True only during the constructor's FillContent call, with the same forcing effect as the
        /// restore flag.
        /// </summary>
        private bool _isInitInProgress;
        /// <summary>
        /// Set while a header rebuild runs; OnColumn_SelectedIndexChanged returns at once while it
        /// is true, so rebinding the combo boxes does not edit `_columns`.
        /// </summary>
        private bool _isheaderRowChanged;

		/// <summary>
		/// ctor
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="settings"></param>
		public CsvDataControl(string filePath, CsvSLSettings settings)
        {
            // Removing before adding means the static event holds this handler at most once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            _filePath = filePath;
            InitializeComponent();
            Localize();
            // With null settings the control keeps its default settings object and never creates a
            // data source, so the column lists stay null and the combo boxes stay empty.
            if (settings == null)
            {
                return;
            }
            _settings = settings;
            // Copied before FileNameInternal is set and before the column lists are pruned, so the
            // snapshot holds the values exactly as passed in.
            _copy = _settings.Copy();
            _settings.FileNameInternal = _filePath;
            // The flag makes the header handler called inside FillContent rebuild the columns even
            // though the checkbox has not changed.
            _isInitInProgress = true;
            FillContent();
        
            _isInitInProgress = false;
            // Runs after the init flag is cleared; RestoreContent sets its own flag for the
            // rebuild it triggers.
            RestoreContent();
        }

		/// <summary>
		/// Localize component
		/// </summary>
		private void Localize()
        {
            m_isHeaderRow.Text = PlantToolResources.Resources.PlantToolsResources.SLForm_FileHasHeader;
            m_lbCsvSeparator.Text = PlantToolResources.Resources.PlantToolsResources.ImpExp_CsvSeparator;
            // Setting Text raises TextChanged whenever the text differs, so both notification
            // events fire here as well.
            m_tbCsvSeparatorText.Text = ";";
            m_lbValue.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.SettingsControl_ValueColumn;
            m_lbDescription.Text = FenroNor.PlantToolResources.Resources.PlantToolsResources.SettingsControl_DescriptionColumn;
        }

		/// <summary>
		/// Handle the OnCurrentLanguage changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        

		/// <summary>
		/// Fill csv specific settings
		/// </summary>
		private void FillContent()
        {
            // An empty separator falls back to the current culture's list separator, for example
            // "," under en-US.
            if (string.IsNullOrEmpty(_settings.CsvSeparator))
            {
                _settings.CsvSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
            m_tbCsvSeparatorText.Text = _settings.CsvSeparator;
            // Only the data source gets the resolved path; `_filePath` stays unresolved for
            // storage.
            var tempfullPath = FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities.PathVariables.SolvePath(_filePath, true, string.Empty);
            _controller = new CsvDataSource(tempfullPath, m_tbCsvSeparatorText.Text);
            // Null sender and args mark a direct call; with `_isInitInProgress` set, this builds
            // the combo boxes and column lists.
            OnIsHeaderRow_CheckedChanged(null, null);
            // Pruning after the rebuild drops any stored column name that the file's headers no
            // longer contain.
            UpdateColumNamesLists();
            FireNotifyHasChangesEvent();
        }

        private void OnSheets_SelectedIndexChanged()
        {
         
        }

		/// <summary>
		/// Restore Controls to the previous setting. FileName, Sheets..
		/// </summary>
		private void RestoreContent()
        {
            // Restores only when the snapshot and the current settings name the same file,
            // compared case-insensitively in the current culture; otherwise the defaults chosen by
            // the rebuild stay.
            if ((_copy != null) && !String.IsNullOrEmpty(_copy.FileName) && !String.IsNullOrEmpty(_settings.FileName) && _copy.FileName.Equals(_settings.FileName, StringComparison.CurrentCultureIgnoreCase))
            {
                _restoreInProgress = true;
                // Assigning Checked raises CheckedChanged itself when the value differs; the
                // explicit call that follows makes sure the rebuild also runs when it does not.
                m_isHeaderRow.Checked = _copy.HasHeaderRow;
                OnIsHeaderRow_CheckedChanged(null, null);
                if (_copy.ColumnOrder != null)
                {
                    _columnOrder = _copy.ColumnOrder;
                }
                if (_copy.Columns != null)
                {
                    _columns = _copy.Columns;
                }
                if (!String.IsNullOrEmpty(_copy.ValueColumnName))
                {
                    // Setting SelectedItem raises SelectedIndexChanged, which adds the chosen name
                    // to `_columns` through OnColumn_SelectedIndexChanged.
                    m_cbValuesColumn.SelectedItem = _copy.ValueColumnName;
                }
                if (!String.IsNullOrEmpty(_copy.DescriptionColumnName))
                {
                    m_cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
                }
                _restoreInProgress = false;
            }
        }

		/// <summary>
		/// update of the internal column name list(s)
		/// </summary>
		private void UpdateColumNamesLists()
        {
            var columns = _controller.GetHeaders(m_isHeaderRow.Checked);
            if (_settings.ColumnOrder != null)
            {
                _columnOrder = new List<string>();
                foreach (var s in _settings.ColumnOrder)
                {
                    if (columns.Contains(s))
                    {
                        _columnOrder.Add(s);
                    }
                }
                _settings.ColumnOrder = _columnOrder;
            }
            if (_settings.Columns != null)
            {
                _columns = new List<string>();
                foreach (var s in _settings.Columns)
                {
                    if (columns.Contains(s))
                    {
                        _columns.Add(s);
                    }
                }
                _settings.Columns = _columns;
            }
        }

		/// <summary>
		/// Return true if settings are valid
		/// </summary>
		/// <returns></returns>
		public bool IsValid()
        {
            var valid = true;
            GetSettings();
            valid = (!string.IsNullOrEmpty(_settings.FileNameInternal));
            valid = valid ? (valid && !string.IsNullOrEmpty(_settings.CsvSeparator)) : valid;
            return valid;
        }

		/// <summary>
		/// Return the current settings as <see cref="ASLSettings"/>
		/// </summary>
		/// <returns></returns>
		public ASLSettings GetSettings()
        {
            _settings.FileNameInternal = _filePath;
            _settings.CsvSeparator = m_tbCsvSeparatorText.Text;
            _settings.HasHeaderRow = m_isHeaderRow.Checked;
            if (m_cbValuesColumn.SelectedItem != null)
            {
                _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
            }
            if (m_cbDescriptionColumn.SelectedItem != null)
            {
                _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
            }
            _settings.ColumnOrder = _columnOrder;
            _settings.Columns = _columns;
            return _settings;
        }

		/// <summary>
		/// Use first row as column name
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnIsHeaderRow_CheckedChanged(object sender, EventArgs e)
        {
            // Compared before the stored flag is overwritten on the next line; otherwise no change
            // could ever be seen.
            _isheaderRowChanged = !(_settings.HasHeaderRow == m_isHeaderRow.Checked);
            _settings.HasHeaderRow = m_isHeaderRow.Checked;
            if (_controller == null)
            {
                _isheaderRowChanged = false;
                return;
            }
            // From here the flag also acts as the guard that makes OnColumn_SelectedIndexChanged
            // ignore the selection events caused by rebinding.
            _isheaderRowChanged = _isInitInProgress || _restoreInProgress || _isheaderRowChanged;
            if (_isheaderRowChanged)
            {
                _settings.HasHeaderRow = m_isHeaderRow.Checked;
                m_lpDataColumns.Enabled = true;
                // The names are kept in locals so they can be translated and reselected after the
                // combo boxes are rebound.
                var tempValueColumn = _settings.ValueColumnName;
                m_cbValuesColumn.DataSource = null;
                var tempDescriptionColumn = _settings.DescriptionColumnName;
                m_cbDescriptionColumn.DataSource = null;
                var columns = _controller.GetHeaders(m_isHeaderRow.Checked);
                columns.Sort();
                if (columns != null && columns.Count > 0)
                {
                    // The map follows the new mode. Names keyed in it are translated; any other
                    // name passes through unchanged. Example: with a map {p→q}, ColumnOrder [p, r]
                    // becomes [q, r].
                    var aaCellNames = m_isHeaderRow.Checked ? _controller.AANotationVsName : _controller.NameVsAANotation;
                    if (_isheaderRowChanged)
                    {
                        if (_settings.ColumnOrder != null && _settings.ColumnOrder.Count > 0)
                        {
                            _columnOrder = new List<string>();
                            foreach (var s in _settings.ColumnOrder)
                            {
                                if (aaCellNames.ContainsKey(s))
                                {
                                    _columnOrder.Add(aaCellNames[s]);
                                }
                                else
                                {
                                    _columnOrder.Add(s);
                                }
                            }
                        }
                        else
                        {
                            // With no stored order, the order defaults to every header in sorted
                            // order.
                            _columnOrder = new List<string>(columns);
                        }
                     
                        if (_settings.Columns != null && _settings.Columns.Count > 0)
                        {
                            _columns = new List<string>();
                            foreach (var s in _settings.Columns)
                            {
                                if (aaCellNames.ContainsKey(s))
                                {
                                    _columns.Add(aaCellNames[s]);
                                }
                                else
                                {
                                    _columns.Add(s);
                                }
                            }
                        }
                        else
                        {
                            _columns = new List<string>();
                        }
                        if (!string.IsNullOrEmpty(tempValueColumn) )
                        {
                            if (aaCellNames.ContainsKey(tempValueColumn))
                            {
                                tempValueColumn = aaCellNames[tempValueColumn];
                            }
                        }
                        if (!string.IsNullOrEmpty(tempDescriptionColumn))
                        {
                            if (aaCellNames.ContainsKey(tempDescriptionColumn))
                            {
                                tempDescriptionColumn = aaCellNames[tempDescriptionColumn];
                            }
                        }
                    }
                    else
                    {
                        _columnOrder = new List<string>(columns);
                        _columns = new List<string>();
                    }
                    _settings.ColumnOrder = _columnOrder;
                    _settings.Columns = _columns;
                    // Each combo box gets its own list. Binding both to one list would share a
                    // single CurrencyManager and tie their selections together.
                    var header = new List<string>(columns);
                    m_cbValuesColumn.DataSource = header;
                    if (!string.IsNullOrEmpty(tempValueColumn) && header.Contains(tempValueColumn))
                    {
                        m_cbValuesColumn.SelectedItem = tempValueColumn;
                        _settings.ValueColumnName = tempValueColumn;
                    }
                    else
                    {
                        // Count > 0 guarantees that index 0 exists. When the saved name is missing
                        // or unknown, the first sorted header is chosen.
                        m_cbValuesColumn.SelectedIndex = 0;
                        _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                    }
                    // After a rebuild `_columns` always contains both the value and the
                    // description column names.
                    if (!_columns.Contains(_settings.ValueColumnName))
                    {
                        _columns.Add(_settings.ValueColumnName);
                    }
                    var descriptionHeader = new List<string>(columns);
                    m_cbDescriptionColumn.DataSource = descriptionHeader;
                    if (!string.IsNullOrEmpty(tempDescriptionColumn) && descriptionHeader.Contains(tempDescriptionColumn)
                    )
                    {
                        m_cbDescriptionColumn.SelectedItem = tempDescriptionColumn;
                        _settings.DescriptionColumnName = tempDescriptionColumn;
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
                else
                {
                    // When the file yields no headers, both combo boxes are cleared and both
                    // column names become null.
                    m_cbDescriptionColumn.DataSource = null;
                    _settings.DescriptionColumnName = null;
                    m_cbValuesColumn.DataSource = null;
                    _settings.ValueColumnName = null;
                }
                // The flag is cleared before the events fire, so selection changes made by
                // listeners are handled normally again.
                _isheaderRowChanged = false;
                FireNotifyColumnChangesEvent();
                FireNotifyHasChangesEvent();
            }
        }

		/// <summary>
		/// column separator character was changed notify about column changes..
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnCsvSeparatorText_TextChanged(object sender, EventArgs e)
        {
            FireNotifyHasChangesEvent();
            FireNotifyColumnChangesEvent();
        }

		/// <summary>
		/// value/description column changed. Notify about column change
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isheaderRowChanged)
            {
                return;
            }
            if (sender is ComboBox && sender.Equals(m_cbValuesColumn))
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
                    FireNotifyColumnChangesEvent();
                }
            }
            else if (sender is ComboBox && sender.Equals(m_cbDescriptionColumn) && (m_cbDescriptionColumn.SelectedItem != null))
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
                FireNotifyColumnChangesEvent();
            }
            FireNotifyHasChangesEvent();
        }

		/// <summary>
		/// Fire NotifyHasChangesEvent
		/// </summary>
		private void FireNotifyHasChangesEvent()
        {
            // Reading the delegate once into a local means the null test and the call use the same
            // delegate.
            var handler = NotifyHasChanges;
            handler?.Invoke(this, EventArgs.Empty);
        }

		/// <summary>
		/// Fire NotifyColumnChangesEvent
		/// </summary>
		private void FireNotifyColumnChangesEvent()
        {
            var handler = NotifyColumnChanges;
            handler?.Invoke(this, EventArgs.Empty);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
		protected override void Dispose(bool disposing)
        {
            // The static language event keeps a reference to this control; unsubscribing stops
            // Localize from running on a disposed control.
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.m_lpDataColumns = new System.Windows.Forms.TableLayoutPanel();
            this.m_cbValuesColumn = new System.Windows.Forms.ComboBox();
            this.m_lbDescription = new System.Windows.Forms.Label();
            this.m_lbValue = new System.Windows.Forms.Label();
            this.m_cbDescriptionColumn = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.m_tbCsvSeparatorText = new System.Windows.Forms.TextBox();
            this.m_lbCsvSeparator = new System.Windows.Forms.Label();
            this.m_isHeaderRow = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_lpDataColumns.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lpDataColumns
            // 
            this.m_lpDataColumns.AutoSize = true;
            this.m_lpDataColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_lpDataColumns.ColumnCount = 2;
            this.m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_lpDataColumns.Controls.Add(this.m_cbDescriptionColumn, 1, 1);
            this.m_lpDataColumns.Controls.Add(this.m_lbValue, 0, 0);
            this.m_lpDataColumns.Controls.Add(this.m_lbDescription, 0, 1);
            this.m_lpDataColumns.Controls.Add(this.m_cbValuesColumn, 1, 0);
            this.m_lpDataColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lpDataColumns.Location = new System.Drawing.Point(3, 293);
            this.m_lpDataColumns.Name = "m_lpDataColumns";
            this.m_lpDataColumns.RowCount = 2;
            this.m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_lpDataColumns.Size = new System.Drawing.Size(494, 54);
            this.m_lpDataColumns.TabIndex = 6;
            // 
            // m_cbValuesColumn
            // 
            this.m_cbValuesColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_cbValuesColumn.FormattingEnabled = true;
            this.m_cbValuesColumn.Location = new System.Drawing.Point(150, 3);
            this.m_cbValuesColumn.Name = "m_cbValuesColumn";
            this.m_cbValuesColumn.Size = new System.Drawing.Size(341, 21);
            this.m_cbValuesColumn.TabIndex = 1;
            this.m_cbValuesColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
            // 
            // m_lbDescription
            // 
            this.m_lbDescription.AutoSize = true;
            this.m_lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lbDescription.Location = new System.Drawing.Point(3, 27);
            this.m_lbDescription.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this.m_lbDescription.Name = "m_lbDescription";
            this.m_lbDescription.Size = new System.Drawing.Size(134, 27);
            this.m_lbDescription.TabIndex = 2;
            this.m_lbDescription.Text = "ResXX:Description Column";
            this.m_lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lbValue
            // 
            this.m_lbValue.AutoSize = true;
            this.m_lbValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_lbValue.Location = new System.Drawing.Point(3, 5);
            this.m_lbValue.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this.m_lbValue.Name = "m_lbValue";
            this.m_lbValue.Size = new System.Drawing.Size(144, 22);
            this.m_lbValue.TabIndex = 0;
            this.m_lbValue.Text = "ResXX:Value Column";
            this.m_lbValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_cbDescriptionColumn
            // 
            this.m_cbDescriptionColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_cbDescriptionColumn.FormattingEnabled = true;
            this.m_cbDescriptionColumn.Location = new System.Drawing.Point(150, 30);
            this.m_cbDescriptionColumn.Name = "m_cbDescriptionColumn";
            this.m_cbDescriptionColumn.Size = new System.Drawing.Size(341, 21);
            this.m_cbDescriptionColumn.TabIndex = 3;
            this.m_cbDescriptionColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.Controls.Add(this.m_lbCsvSeparator);
            this.flowLayoutPanel1.Controls.Add(this.m_tbCsvSeparatorText);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 20);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(494, 21);
            this.flowLayoutPanel1.TabIndex = 1;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // m_tbCsvSeparatorText
            // 
            this.m_tbCsvSeparatorText.Location = new System.Drawing.Point(113, 0);
            this.m_tbCsvSeparatorText.Margin = new System.Windows.Forms.Padding(0);
            this.m_tbCsvSeparatorText.Name = "m_tbCsvSeparatorText";
            this.m_tbCsvSeparatorText.Size = new System.Drawing.Size(37, 20);
            this.m_tbCsvSeparatorText.TabIndex = 1;
            this.m_tbCsvSeparatorText.Text = "ResXX:;";
            this.m_tbCsvSeparatorText.TextChanged += new System.EventHandler(this.OnCsvSeparatorText_TextChanged);
            // 
            // m_lbCsvSeparator
            // 
            this.m_lbCsvSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.m_lbCsvSeparator.AutoSize = true;
            this.m_lbCsvSeparator.Location = new System.Drawing.Point(0, 0);
            this.m_lbCsvSeparator.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.m_lbCsvSeparator.Name = "m_lbCsvSeparator";
            this.m_lbCsvSeparator.Size = new System.Drawing.Size(108, 20);
            this.m_lbCsvSeparator.TabIndex = 0;
            this.m_lbCsvSeparator.Text = "ResXX:Csv separator";
            this.m_lbCsvSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_isHeaderRow
            // 
            this.m_isHeaderRow.AutoSize = true;
            this.m_isHeaderRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_isHeaderRow.Location = new System.Drawing.Point(3, 0);
            this.m_isHeaderRow.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
            this.m_isHeaderRow.Name = "m_isHeaderRow";
            this.m_isHeaderRow.Size = new System.Drawing.Size(467, 17);
            this.m_isHeaderRow.TabIndex = 0;
            this.m_isHeaderRow.Text = "ResXX:Is first row header";
            this.m_isHeaderRow.UseVisualStyleBackColor = true;
            this.m_isHeaderRow.CheckedChanged += new System.EventHandler(this.OnIsHeaderRow_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_isHeaderRow, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_lpDataColumns, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(500, 350);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // CsvDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "CsvDataControl";
            this.Size = new System.Drawing.Size(500, 350);
            this.m_lpDataColumns.ResumeLayout(false);
            this.m_lpDataColumns.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the value and description rows; the header rebuild enables it.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel m_lpDataColumns;
        private System.Windows.Forms.ComboBox m_cbDescriptionColumn;
        private System.Windows.Forms.Label m_lbValue;
        private System.Windows.Forms.Label m_lbDescription;
        private System.Windows.Forms.ComboBox m_cbValuesColumn;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label m_lbCsvSeparator;
        /// <summary>
        /// Its TextChanged event is wired to OnCsvSeparatorText_TextChanged in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.TextBox m_tbCsvSeparatorText;
        /// <summary>
        /// Its CheckedChanged event is wired to OnIsHeaderRow_CheckedChanged, the same method the
        /// constructor and RestoreContent call directly.
        /// </summary>
        private System.Windows.Forms.CheckBox m_isHeaderRow;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        #endregion

	}
}
