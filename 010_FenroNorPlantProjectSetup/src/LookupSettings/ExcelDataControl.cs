/*
 * Lets the user pick a worksheet of a spreadsheet file and the value and description columns to
 * read from it, and writes those choices into an ExcelSLSettings object. The constructor resolves
 * the file path and lists sheet names through ExcelDataSource, then replays a snapshot of the
 * incoming settings. Sheet and header-row changes rebuild both column pickers in
 * OnSheets_SelectedIndexChanged, and column picks update the shared _columns list in
 * OnColumn_SelectedIndexChanged. The flags _restoreInProgress and _isheaderRowChanged decide which
 * of these handlers does work while the other is rebuilding the lists. Owners read the result
 * through GetSettings or IsValid and listen to NotifyHasChanges and NotifyColumnChanges.
 */
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectSetup.Common;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings
{
    public partial class ExcelDataControl : UserControl, ISettingsControl
    {
        #region Constants
        #endregion

        #region Properties
        private  static log4net.ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }


        /// <summary>
        /// Path as given to the constructor, possibly holding path variables; it is stored in
        /// FileNameInternal unresolved and is only resolved in FillContent before the file is
        /// opened.
        /// </summary>
        private string _filePath;

        /// <summary>
        /// Ordered column names as last built by OnSheets_SelectedIndexChanged or filtered by
        /// UpdateColumNamesLists; Hidden keeps the Windows Forms designer from serializing this
        /// runtime list into InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ColumnOrder
        {
            get { return _columnOrder; }
            set { _columnOrder = value; }
        }
        /// <summary>
        /// Replaced by the constructor's settings argument when one is given; that same instance is
        /// then changed and returned by GetSettings, so the caller sees every change. The default
        /// instance is kept only when settings is null.
        /// </summary>
        private ExcelSLSettings _settings = new ExcelSLSettings();


        /// <summary>
        /// Created in FillContent and stays null when the constructor got no settings; the handlers
        /// that read headers from it rely on FillContent having run.
        /// </summary>
        private ExcelDataSource _controller;

        private List<string> _columnOrder;
        /// <summary>
        /// The columns in use: the value and description column names, each held once and kept in
        /// step by the two selection handlers.
        /// </summary>
        private List<string> _columns;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Columns
        {
            get { return _columns; }
            set { _columns = value; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the sheet, the header flag or either column pick changes, and once at the
        /// end of FillContent.
        /// </summary>
        public event EventHandler NotifyHasChanges;
        /// <summary>
        /// Raised only when the column lists were rebuilt or a value or description pick changed.
        /// </summary>
        public event EventHandler NotifyColumnChanges;
        #endregion

        #region CreatorsAndInitialization

        /// <summary>
        /// Order matters: InitializeComponent must run before Localize and FillContent touch the
        /// controls, and FillContent must create _controller before RestoreContent replays the
        /// snapshot. When settings is null, the control is left with no sheets listed.
        /// </summary>
        public ExcelDataControl(string filePath, ExcelSLSettings settings)
        {
           
            // Removing before adding keeps the handler from being registered twice on the static
            // event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            _filePath = filePath ;
            InitializeComponent();
            Localize();

            if (settings == null)
            {
                return;
            }
            _settings = settings;

            // Snapshot taken before FillContent, whose default sheet choice and column filtering
            // change _settings, so that RestoreContent can reapply the values as they were passed
            // in.
            _copy = settings.Copy();

            _settings.FileNameInternal = _filePath;

            FillContent();
            RestoreContent();
        }


        
        #endregion


        #region Protected Method
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Eventhandling
        /// <summary>
        /// Replaces the designer's placeholder captions with resource strings in the current
        /// language; it runs again whenever that language changes.
        /// </summary>
        private void Localize()
        {
            _isHeaderRow.Text = PlantToolsResources.SLForm_FileHasHeader;
            _lbValue.Text = PlantToolsResources.SettingsControl_ValueColumn;
            _lbDescription.Text = PlantToolsResources.SettingsControl_DescriptionColumn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        private void FillContent()
        {
            // Path variables are resolved only for opening the file; _settings keeps the
            // unresolved _filePath.
            string path = PlantProjectConfig.Utilities.PathVariablesUtilities.PathVariables.SolvePath(_filePath, true, string.Empty);

            _controller = new ExcelDataSource(path);
            List<string> sheetNames = _controller.GetSheetNames();
            sheetNames.Sort();
            // Binding the list can already raise OnSheets_SelectedIndexChanged, which is why
            // _controller must exist before this line.
            _lbSheets.DataSource = sheetNames;
            // A saved sheet that still exists is reselected; otherwise the first sheet is chosen
            // and written back. For example, a saved "Data" that is missing from ["Parts","Tags"]
            // selects "Parts".
            if (!string.IsNullOrEmpty(_settings.SheetName) && sheetNames.Contains(_settings.SheetName))
            {
                _lbSheets.SelectedItem = _settings.SheetName;
            }
            else if (sheetNames.Count > 0)
            {
                _lbSheets.SelectedIndex = 0;
                _settings.SheetName = _lbSheets.SelectedItem.ToString();
            }
            UpdateColumNamesLists();
            FireNotifyHasChangesEvent();
        }


        /// <summary>
        /// Replays the constructor snapshot only when it names the same file as the current
        /// settings, compared ignoring case. _restoreInProgress makes OnSheets_SelectedIndexChanged
        /// treat the call as a header change, so both pickers are rebuilt even when the sheet and
        /// header flag look unchanged.
        /// </summary>
        private void RestoreContent()
        {
            if (_copy != null && !string.IsNullOrEmpty(_copy.FileName) && !string.IsNullOrEmpty(_settings.FileName)
                && _copy.FileName.Equals(_settings.FileName, StringComparison.CurrentCultureIgnoreCase))
            {
                _restoreInProgress = true;
                if (!string.IsNullOrEmpty(_copy.SheetName))
                {
                    _lbSheets.SelectedItem = _copy.SheetName;
                }
                _isHeaderRow.Checked = _copy.HasHeaderRow;
                // Called directly because setting SelectedItem or Checked to the value already
                // shown raises no change event.
                OnSheets_SelectedIndexChanged(null, null);

                if (_copy.ColumnOrder != null)
                {
                    // The snapshot lists replace the ones the rebuild just produced. Since
                    // _isheaderRowChanged is false again, the combo selections below then adjust
                    // _columns through OnColumn_SelectedIndexChanged.
                    _columnOrder = _copy.ColumnOrder;
                }
                if (_copy.Columns != null)
                {
                    _columns = _copy.Columns;
                }

                if (!string.IsNullOrEmpty(_copy.ValueColumnName))
                {
                    _cbValuesColumn.SelectedItem = _copy.ValueColumnName;
                }
                if (!string.IsNullOrEmpty(_copy.DescriptionColumnName))
                {
                    _cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
                }
                _restoreInProgress = false;
            }
        }
        /// <summary>
        /// Drops from the stored ColumnOrder and Columns any name that is not among the current
        /// sheet's headers, keeping the stored order; for example, Columns ["Tag","Old"] with
        /// headers ["Tag","Desc"] becomes ["Tag"]. A null list stays null.
        /// </summary>
        private void UpdateColumNamesLists()
        {
            List<string> sourceColumns = _controller.GetHeaders(_lbSheets.SelectedItem.ToString(), _isHeaderRow.Checked);

            if (_settings.ColumnOrder != null)
            {
                _columnOrder = new List<string>();
                foreach (string colName in _settings.ColumnOrder)
                {
                    if (sourceColumns.Contains(colName))
                    {
                        _columnOrder.Add(colName);
                    }
                }

                _settings.ColumnOrder = _columnOrder;
            }

            if (_settings.Columns != null)
            {

                _columns = new List<string>();
                foreach (string col in _settings.Columns)
                {
                    if (sourceColumns.Contains(col))
                    {
                        _columns.Add(col);
                    }
                }
                _settings.Columns = _columns;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Pulls the current UI state into _settings first, then requires the file name, sheet,
        /// value column and description column to be non-empty. Each check runs only while all
        /// previous ones passed.
        /// </summary>
        public bool IsValid()
        {
            bool result = true;

            GetSettings();
            result = !string.IsNullOrEmpty(_settings.FileNameInternal);

            result = result ? (result && !string.IsNullOrEmpty(_settings.SheetName)) : result;

            result = result ? (result && !string.IsNullOrEmpty(_settings.ValueColumnName)) : result;

            result = result ? (result && !string.IsNullOrEmpty(_settings.DescriptionColumnName)) : result;
            return result;
        }

        /// <summary>
        /// A control with nothing selected leaves the earlier value in _settings instead of
        /// clearing it. The returned object is _settings itself, not a copy.
        /// </summary>
        public ASLSettings GetSettings()
        {
            _settings.FileNameInternal = _filePath;
            if (_lbSheets.SelectedItem != null)
            {
                _settings.SheetName = _lbSheets.SelectedItem.ToString();
            }
            _settings.HasHeaderRow = _isHeaderRow.Checked;

            if (_cbValuesColumn.SelectedItem != null)
            {
                _settings.ValueColumnName = _cbValuesColumn.SelectedItem.ToString();
            }
            if (_cbDescriptionColumn.SelectedItem != null)
            {
                _settings.DescriptionColumnName = _cbDescriptionColumn.SelectedItem.ToString();
            }

            _settings.ColumnOrder = _columnOrder;
            _settings.Columns = _columns;

            return _settings;
        }


        #endregion

        #region PermanentMethods

        /// <summary>
        /// Handles both sheet selection and toggles of the header-row checkbox. The checkbox state
        /// is compared with the stored flag before the flag is updated, so a toggle is detected
        /// only once.
        /// </summary>
        private void OnSheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            _isheaderRowChanged = _settings.HasHeaderRow != _isHeaderRow.Checked;
            _settings.HasHeaderRow = _isHeaderRow.Checked;
            if (_lbSheets.SelectedItem == null)
            {
                return;
            }

            // && binds tighter than ||, so a header toggle counts only while the sheet is
            // unchanged, and a restore always counts. Toggling the box on sheet "Parts" gives
            // true; switching to "Tags" gives false, and the sheet change alone drives the
            // rebuild.
            _isheaderRowChanged = _restoreInProgress || _isheaderRowChanged && (_settings.SheetName == _lbSheets.SelectedItem.ToString());

            if (_settings.SheetName != _lbSheets.SelectedItem.ToString() || _isheaderRowChanged)
            {
                _settings.SheetName = _lbSheets.SelectedItem.ToString();
                _settings.HasHeaderRow = _isHeaderRow.Checked;

                string sheetName = _lbSheets.SelectedItem.ToString();
                _lpDataColumns.Enabled = true;

                // The old picks are saved before the DataSources are cleared, because clearing and
                // rebinding can reach OnColumn_SelectedIndexChanged and overwrite the names in
                // _settings.
                string formatedValueColName = _settings.ValueColumnName;
                _cbValuesColumn.DataSource = null;
                string formatedDescriptionColName = _settings.DescriptionColumnName;
                _cbDescriptionColumn.DataSource = null;


                List<string> columnNames = _controller.GetHeaders(sheetName, _isHeaderRow.Checked);
                if (columnNames != null && columnNames.Count > 0)
                {
                    columnNames.Sort();

                    // The dictionary is chosen by the new header flag and is used below to rewrite
                    // stored column names; a name that is not a key passes through unchanged.
                    Dictionary<string, string> translationDictionary = _isHeaderRow.Checked ? _controller.AANotationVsName : _controller.NameVsAANotation;
                    List<string> valueList;
                    List<string> descriptionList;

                    // Only a header toggle or a restore rewrites the stored lists and picks
                    // through the dictionary. A plain sheet change starts from the new headers
                    // with an empty Columns list.
                    if (_isheaderRowChanged)
                    {
                        _settings.ColumnOrder = new List<string>(columnNames);
                        if (_settings.ColumnOrder != null && _settings.ColumnOrder.Count > 0)
                        {
                            _columnOrder = new List<string>();
                            foreach (string col in _settings.ColumnOrder)
                            {
                                if (translationDictionary.ContainsKey(col))
                                {
                                    _columnOrder.Add(translationDictionary[col]);
                                }
                                else
                                {
                                    _columnOrder.Add(col);
                                }
                            }
                        }
                        else
                        {
                            _columnOrder = new List<string>(columnNames);
                        }
                        if (_settings.Columns != null && _settings.Columns.Count > 0)
                        {
                            _columns = new List<string>();
                            foreach (string col in _settings.Columns)
                            {
                                if (translationDictionary.ContainsKey(col))
                                {
                                    _columns.Add(translationDictionary[col]);
                                }
                                else
                                {
                                    _columns.Add(col);
                                }
                            }
                        }
                        else
                        {
                            _columns = new List<string>();
                        }

                        // The saved picks are translated the same way so they can still be matched
                        // against the new header list.
                        if (!string.IsNullOrEmpty(formatedValueColName) && translationDictionary.ContainsKey(formatedValueColName))
                        {
                            formatedValueColName = translationDictionary[formatedValueColName];
                        }

                        if (!string.IsNullOrEmpty(formatedDescriptionColName) && translationDictionary.ContainsKey(formatedDescriptionColName))
                        {
                            formatedDescriptionColName = translationDictionary[formatedDescriptionColName];
                        }

                    }
                    else
                    {
                        _columnOrder = new List<string>(columnNames);
                        _columns = new List<string>();
                    }
                    _settings.ColumnOrder = _columnOrder;
                    _settings.Columns = _columns;
                    // Each combo box gets its own copy of the list, because two controls bound to
                    // one list share a currency position and would change selection together.
                    valueList = new List<string>(columnNames);
                    _cbValuesColumn.DataSource = valueList;

                    // The previous pick is kept when the sheet still has it; otherwise the first
                    // sorted header is taken. Either way, the pick is then added to _columns once.
                    if (!string.IsNullOrEmpty(formatedValueColName) && valueList.Contains(formatedValueColName))
                    {
                        _cbValuesColumn.SelectedItem = formatedValueColName;
                        _settings.ValueColumnName = formatedValueColName;
                    }
                    else
                    {
                        _cbValuesColumn.SelectedIndex = 0;
                        _settings.ValueColumnName = _cbValuesColumn.SelectedItem.ToString();
                    }

                    if (!_columns.Contains(_settings.ValueColumnName))
                    {
                        _columns.Add(_settings.ValueColumnName);
                    }


                    descriptionList = new List<string>(columnNames);
                    _cbDescriptionColumn.DataSource = descriptionList;

                    if (!string.IsNullOrEmpty(formatedDescriptionColName) && descriptionList.Contains(formatedDescriptionColName))
                    {
                        _cbDescriptionColumn.SelectedItem = formatedDescriptionColName;
                        _settings.DescriptionColumnName = formatedDescriptionColName;
                    }
                    else
                    {
                        _cbDescriptionColumn.SelectedIndex = 0;
                        _settings.DescriptionColumnName = _cbDescriptionColumn.SelectedItem.ToString();
                    }

                    if (!_columns.Contains(_settings.DescriptionColumnName))
                    {
                        _columns.Add(_settings.DescriptionColumnName);
                    }

                }
                else
                {
                    // A sheet with no headers leaves both pickers empty and clears both names,
                    // which makes IsValid fail.
                    _cbDescriptionColumn.DataSource = null;
                    _settings.DescriptionColumnName = null;
                    _cbValuesColumn.DataSource = null;
                    _settings.ValueColumnName = null;
                }

                // Cleared before the events fire, so that listeners and later combo changes see
                // normal state and OnColumn_SelectedIndexChanged does its work again.
                _isheaderRowChanged = false;
                FireNotifyColumnChangesEvent();
                FireNotifyHasChangesEvent();
            }
        }



        /// <summary>
        /// Ignored while a rebuild from a header toggle or a restore is running. The old pick is
        /// removed from _columns unless the other combo uses the same column. For example, with
        /// value and description both "Tag" and _columns ["Tag"], picking "Desc" as the value keeps
        /// "Tag" and adds "Desc", giving ["Tag","Desc"].
        /// </summary>
        private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isheaderRowChanged)
            {
                return;
            }
            ComboBox cb = sender as ComboBox;
            if (cb == _cbValuesColumn)
            {
                if (_cbValuesColumn.SelectedItem != null)
                {
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                    {
                        _columns.Remove(_settings.ValueColumnName);
                    }
                    _settings.ValueColumnName = _cbValuesColumn.SelectedItem.ToString();
                    if (!_columns.Contains(_settings.ValueColumnName))
                    {
                        _columns.Add(_settings.ValueColumnName);
                    }
                    FireNotifyColumnChangesEvent();

                }
            }
            else if (cb == _cbDescriptionColumn && _cbDescriptionColumn.SelectedItem != null)
            {
                if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                {
                    _columns.Remove(_settings.DescriptionColumnName);
                }
                _settings.DescriptionColumnName = _cbDescriptionColumn.SelectedItem.ToString();
                if (!_columns.Contains(_settings.DescriptionColumnName))
                {
                    _columns.Add(_settings.DescriptionColumnName);
                }
                FireNotifyColumnChangesEvent();
            }

            // Fired even when the changed combo has no selection, so owners re-check state after
            // every pick.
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

        #endregion
    }

    #region Region VarableInitialization
    partial class ExcelDataControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent wires both its SelectedIndexChanged and the CheckedChanged of
        /// _isHeaderRow to OnSheets_SelectedIndexChanged.
        /// </summary>
        private ListBox _lbSheets;
        private CheckBox _isHeaderRow;
        private TableLayoutPanel _lpDataColumns;
        /// <summary>
        /// Both column combo boxes share OnColumn_SelectedIndexChanged, which tells them apart by
        /// sender.
        /// </summary>
        private ComboBox _cbDescriptionColumn;
        private Label _lbValue;
        private Label _lbDescription;
        private ComboBox _cbValuesColumn;
        /// <summary>
        /// Snapshot of the constructor's settings, read only by RestoreContent; it is null when no
        /// settings were given.
        /// </summary>
        private ExcelSLSettings _copy;
        /// <summary>
        /// True only while RestoreContent is running.
        /// </summary>
        private bool _restoreInProgress = false;
        /// <summary>
        /// Set by OnSheets_SelectedIndexChanged for the length of a rebuild; it also makes
        /// OnColumn_SelectedIndexChanged return early.
        /// </summary>
        private bool _isheaderRowChanged;


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._lbSheets = new System.Windows.Forms.ListBox();
            this._isHeaderRow = new System.Windows.Forms.CheckBox();
            this._lpDataColumns = new System.Windows.Forms.TableLayoutPanel();
            this._cbDescriptionColumn = new System.Windows.Forms.ComboBox();
            this._lbValue = new System.Windows.Forms.Label();
            this._lbDescription = new System.Windows.Forms.Label();
            this._cbValuesColumn = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._lpDataColumns.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _lbSheets
            // 
            this._lbSheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lbSheets.FormattingEnabled = true;
            this._lbSheets.Location = new System.Drawing.Point(3, 20);
            this._lbSheets.Name = "_lbSheets";
            this._lbSheets.Size = new System.Drawing.Size(494, 267);
            this._lbSheets.TabIndex = 0;
            this._lbSheets.SelectedIndexChanged += new System.EventHandler(this.OnSheets_SelectedIndexChanged);
            // 
            // _isHeaderRow
            // 
            this._isHeaderRow.AutoSize = true;
            this._isHeaderRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._isHeaderRow.Location = new System.Drawing.Point(0, 0);
            this._isHeaderRow.Margin = new System.Windows.Forms.Padding(0);
            this._isHeaderRow.Name = "_isHeaderRow";
            this._isHeaderRow.Size = new System.Drawing.Size(500, 17);
            this._isHeaderRow.TabIndex = 2;
            this._isHeaderRow.Text = "ResXX:Has header row";
            this._isHeaderRow.UseVisualStyleBackColor = true;
            this._isHeaderRow.CheckedChanged += new System.EventHandler(this.OnSheets_SelectedIndexChanged);
            // 
            // _lpDataColumns
            // 
            this._lpDataColumns.AutoSize = true;
            this._lpDataColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpDataColumns.ColumnCount = 2;
            this._lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpDataColumns.Controls.Add(this._cbDescriptionColumn, 1, 1);
            this._lpDataColumns.Controls.Add(this._lbValue, 0, 0);
            this._lpDataColumns.Controls.Add(this._lbDescription, 0, 1);
            this._lpDataColumns.Controls.Add(this._cbValuesColumn, 1, 0);
            this._lpDataColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpDataColumns.Location = new System.Drawing.Point(3, 293);
            this._lpDataColumns.Name = "_lpDataColumns";
            this._lpDataColumns.RowCount = 2;
            this._lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpDataColumns.Size = new System.Drawing.Size(494, 54);
            this._lpDataColumns.TabIndex = 5;
            // 
            // _cbDescriptionColumn
            // 
            this._cbDescriptionColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._cbDescriptionColumn.FormattingEnabled = true;
            this._cbDescriptionColumn.Location = new System.Drawing.Point(150, 30);
            this._cbDescriptionColumn.Name = "_cbDescriptionColumn";
            this._cbDescriptionColumn.Size = new System.Drawing.Size(341, 21);
            this._cbDescriptionColumn.TabIndex = 3;
            this._cbDescriptionColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
            // 
            // _lbValue
            // 
            this._lbValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._lbValue.AutoSize = true;
            this._lbValue.Location = new System.Drawing.Point(3, 5);
            this._lbValue.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
            this._lbValue.Name = "_lbValue";
            this._lbValue.Size = new System.Drawing.Size(144, 22);
            this._lbValue.TabIndex = 0;
            this._lbValue.Text = "ResXX:Value Column";
            this._lbValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _lbDescription
            // 
            this._lbDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._lbDescription.AutoSize = true;
            this._lbDescription.Location = new System.Drawing.Point(3, 27);
            this._lbDescription.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
            this._lbDescription.Name = "_lbDescription";
            this._lbDescription.Size = new System.Drawing.Size(134, 27);
            this._lbDescription.TabIndex = 2;
            this._lbDescription.Text = "ResXX:Description Column";
            this._lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _cbValuesColumn
            // 
            this._cbValuesColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._cbValuesColumn.FormattingEnabled = true;
            this._cbValuesColumn.Location = new System.Drawing.Point(150, 3);
            this._cbValuesColumn.Name = "_cbValuesColumn";
            this._cbValuesColumn.Size = new System.Drawing.Size(341, 21);
            this._cbValuesColumn.TabIndex = 1;
            this._cbValuesColumn.SelectedIndexChanged += new System.EventHandler(this.OnColumn_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this._isHeaderRow, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this._lpDataColumns, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this._lbSheets, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(500, 350);
            this.tableLayoutPanel1.TabIndex = 6;
            // 
            // ExcelDataControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ExcelDataControl";
            this.Size = new System.Drawing.Size(500, 350);
            this._lpDataColumns.ResumeLayout(false);
            this._lpDataColumns.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }


        #endregion

        /// <summary>
        /// Outer single-column layout: the header checkbox on top, the sheet list filling the
        /// middle row, and the column pickers at the bottom.
        /// </summary>
        private TableLayoutPanel tableLayoutPanel1;




    }
    #endregion

}
