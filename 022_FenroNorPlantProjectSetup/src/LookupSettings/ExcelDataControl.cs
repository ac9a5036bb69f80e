/*
 * Lets the user pick a sheet and a value and description column from a spreadsheet file, and keeps
 * an ExcelSLSettings object in step with those controls. The constructor resolves the file path,
 * lists the sheets through ExcelDataSource, selects the stored sheet or the first one, then
 * replays a snapshot of the incoming settings. Sheet selection and the header-row checkbox share
 * one handler, which reloads the headers, rebinds both column combo boxes and rebuilds the
 * column-order and selected-columns lists. Edits are announced through NotifyHasChanges and
 * NotifyColumnChanges, and GetSettings and IsValid read the state back.
 */
using System.Diagnostics.CodeAnalysis;

using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Utilities;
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
    public partial class ExcelDataControl : UserControl, ISettingsControl
    {
        #region Static Properties
        /// <summary>
        /// Calls LogHelper.Log() on every access rather than caching a logger.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }


        #endregion Static Properties

        #region Private Fields
        /// <summary>
        /// Starts as an empty instance, so GetSettings and IsValid still have an object to fill
        /// when the constructor receives null settings.
        /// </summary>
        ExcelSLSettings _settings = new ExcelSLSettings();
        private string _filePath;
        /// <summary>
        /// Created in FillContent; it stays null when the constructor gets null settings, and every
        /// header lookup goes through it.
        /// </summary>
        private ExcelDataSource _controller;


        /// <summary>
        /// Every header of the selected sheet, as offered to other consumers through ColumnOrder.
        /// </summary>
        private List<string> _columnOrder;
        /// <summary>
        /// Columns chosen for use; the handlers keep the current value and description column names
        /// in it.
        /// </summary>
        private List<string> _columns;
        /// <summary>
        /// Snapshot of the settings as passed in, replayed by RestoreContent after the controls are
        /// filled.
        /// </summary>
        private ExcelSLSettings _copy;
        /// <summary>
        /// While true, the sheet handler treats every call as a header-row change, so stored column
        /// names are translated and the combo boxes are rebound.
        /// </summary>
        private bool _restoreInProgress;
        /// <summary>
        /// Set while the sheet handler rebuilds the column lists; OnColumn_SelectedIndexChanged
        /// ignores the combo box events that rebinding raises during that time.
        /// </summary>
        private bool _isheaderRowChanged;
        #endregion Private Fields

        #region Constructor
        public ExcelDataControl(string filePath, ExcelSLSettings settings)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            _filePath = filePath;
            InitializeComponent();
            Localize();

            // With null settings, no sheets are loaded and the controls stay empty.
            if (settings is null)
            {
                return;
            }

            // The caller's object is kept by reference, so GetSettings and the handlers change
            // that same instance.
            _settings = settings;
            _copy = settings.Copy();
            _settings.FileNameInternal = _filePath;

            // FillContent must run first: it creates _controller and the sheet list that
            // RestoreContent selects from.
            FillContent();
            RestoreContent();
        }
        #endregion Constructor

        #region ATT Properties
        /// <summary>
        /// Hidden from designer serialization so the designer never writes the list into
        /// InitializeComponent.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> ColumnOrder
        {
            get => _columnOrder;
            set => _columnOrder = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<string> Columns
        {
            get => _columns;
            set => _columns = value;
        }

        #endregion ATT Properties

        public event EventHandler NotifyHasChanges;
        public event EventHandler NotifyColumnChanges;

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing && components is not null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Private Methods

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
            // The stored path may hold path variables, which are resolved before the file is
            // opened.
            string path = PlantProjectConfig.Utilities.PathVariablesUtilities.PathVariables.SolvePath(_filePath, true, string.Empty);
            // Assigned before the list box is bound, because binding can raise
            // SelectedIndexChanged, and that handler reads headers through _controller.
            _controller = new ExcelDataSource(path);
            List<string> names = _controller.GetSheetNames();
            names.Sort();
            _lbSheets.DataSource = names;

            // Keeps the stored sheet if the file still has it; otherwise the first sheet in sorted
            // order is selected and written back.
            if (!string.IsNullOrEmpty(_settings.SheetName) && names.Contains(_settings.SheetName))
            {
                _lbSheets.SelectedItem = _settings.SheetName;
            }
            else if (names.Count > 0)
            {
                _lbSheets.SelectedIndex = 0;
                _settings.SheetName = _lbSheets.SelectedItem.ToString();
            }

            // Drops stored column names that the selected sheet no longer has as headers.
            UpdateColumNamesLists();
            FireNotifyHasChangesEvent();
        }

        private void RestoreContent()
        {
            // The snapshot is replayed only when it refers to the same file, compared
            // case-insensitively under the current culture.
            if (_copy is not null
           && !string.IsNullOrEmpty(_copy.FileName)
           && !string.IsNullOrEmpty(_settings.FileName)
           && _copy.FileName.Equals(_settings.FileName, StringComparison.CurrentCultureIgnoreCase))
            {
                _restoreInProgress = true;

                if (!string.IsNullOrEmpty(_copy.SheetName))
                {
                    _lbSheets.SelectedItem = _copy.SheetName;
                }

                _isHeaderRow.Checked = _copy.HasHeaderRow;
                // Called directly because assigning an unchanged checkbox value or sheet raises no
                // event; with _restoreInProgress set, the handler rebuilds everything.
                OnSheets_SelectedIndexChanged(null, null);

                if (_copy.ColumnOrder != null)
                {
                    // Restores the snapshot's lists after the handler has rebuilt them from the
                    // headers.
                    _columnOrder = _copy.ColumnOrder;
                }

                if (_copy.Columns != null)
                {
                    _columns = _copy.Columns;
                }

                if (!string.IsNullOrEmpty(_copy.ValueColumnName))
                {
                    // These assignments raise OnColumn_SelectedIndexChanged, which updates
                    // _settings and _columns for the restored names.
                    _cbValuesColumn.SelectedItem = _copy.ValueColumnName;
                }

                if (!string.IsNullOrEmpty(_copy.DescriptionColumnName))
                {
                    _cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
                }

                _restoreInProgress = false;
            }
        }

        private void UpdateColumNamesLists()
        {
            // Reads the headers of the selected sheet, as names or in the other notation depending
            // on the checkbox. The order of ColumnOrder is kept, and only entries present in that
            // header list survive.
            List<string> headers = _controller.GetHeaders(_lbSheets.SelectedItem.ToString(), _isHeaderRow.Checked);

            if (_settings.ColumnOrder is not null)
            {
                _columnOrder = new List<string>();

                foreach (string column in _settings.ColumnOrder)
                {
                    if (headers.Contains(column))
                    {
                        _columnOrder.Add(column);
                    }
                }

                _settings.ColumnOrder = _columnOrder;
            }

            if (_settings.Columns is not null)
            {
                _columns = new List<string>();

                foreach (string column in _settings.Columns)
                {
                    if (headers.Contains(column))
                    {
                        _columns.Add(column);
                    }

                }

                _settings.Columns = _columns;
            }
        }

        #endregion Private Methods

        #region Public methods

        /// <summary>
        /// Syncs _settings from the controls first, then requires the file name, sheet, value
        /// column and description column in turn; the first empty one makes the result false.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = true;
            _ = GetSettings();
            isValid = !string.IsNullOrEmpty(_settings.FileNameInternal);
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.SheetName) : isValid;
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.ValueColumnName) : isValid;
            isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.DescriptionColumnName) : isValid;
            return isValid;
        }

        /// <summary>
        /// Copies the control state into _settings and returns that same instance. Empty selections
        /// leave the earlier stored values in place.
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

        /// <summary>
        /// Serves both the sheet list and the header-row checkbox. It does work only when the sheet
        /// differs from the stored one, or when the header flag changed on the same sheet (or
        /// during a restore).
        /// </summary>
        private void OnSheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A header toggle shows as a mismatch between the stored flag and the checkbox;
            // storing the flag right away means the next call sees no change.
            _isheaderRowChanged = _settings.HasHeaderRow != _isHeaderRow.Checked;
            _settings.HasHeaderRow = _isHeaderRow.Checked;

            if (_lbSheets.SelectedItem is null)
            {
                return;
            }

            // After a sheet switch the old column names are not translated: the else branch below
            // starts fresh lists instead.
            _isheaderRowChanged = _restoreInProgress ? true : _isheaderRowChanged && _settings.SheetName == _lbSheets.SelectedItem.ToString();

            if (_settings.SheetName != _lbSheets.SelectedItem.ToString() || _isheaderRowChanged)
            {
                _settings.SheetName = _lbSheets.SelectedItem.ToString();
                _settings.HasHeaderRow = _isHeaderRow.Checked;
                string spreadSheet = _lbSheets.SelectedItem.ToString();

                _lpDataColumns.Enabled = true;

                // The stored names are captured before rebinding, because rebinding can fire the
                // column handler, and that handler overwrites _settings.ValueColumnName.
                string valueColumn = _settings.ValueColumnName;
                _cbValuesColumn.DataSource = null;

                string descriptionColumn = _settings.DescriptionColumnName;
                _cbDescriptionColumn.DataSource = null;

                List<string> names = _controller.GetHeaders(spreadSheet, _isHeaderRow.Checked);

                if (names is not null && names.Count > 0)
                {
                    names.Sort();
                    // With the header row on, stored entries are mapped through AANotationVsName;
                    // with it off, through NameVsAANotation. Entries missing from the map are kept
                    // unchanged.
                    Dictionary<string, string> aaVsName = _isHeaderRow.Checked ? _controller.AANotationVsName : _controller.NameVsAANotation;

                    if (_isheaderRowChanged)
                    {
                        _settings.ColumnOrder = new List<string>(names);

                        if (_settings.ColumnOrder is not null && _settings.ColumnOrder.Count > 0)
                        {
                            _columnOrder = new List<string>();

                            foreach (string column in _settings.ColumnOrder)
                            {
                                if (aaVsName.ContainsKey(column))
                                {
                                    _columnOrder.Add(aaVsName[column]);
                                }
                                else
                                {
                                    _columnOrder.Add(column);
                                }
                            }
                        }
                        else
                        {
                            _columnOrder = new List<string>(names);
                        }

                        if (_settings.Columns is not null && _settings.Columns.Count > 0)
                        {
                            _columns = new List<string>();

                            foreach (string column in _settings.Columns)
                            {
                                if (aaVsName.ContainsKey(column))
                                {
                                    _columns.Add(aaVsName[column]);
                                }
                                else
                                {
                                    _columns.Add(column);
                                }
                            }
                        }
                        else
                        {
                            _columns = new List<string>();
                        }

                        if (!string.IsNullOrEmpty(valueColumn) && aaVsName.ContainsKey(valueColumn))
                        {
                            valueColumn = aaVsName[valueColumn];
                        }

                        if (!string.IsNullOrEmpty(descriptionColumn) && aaVsName.ContainsKey(descriptionColumn))
                        {
                            descriptionColumn = aaVsName[descriptionColumn];
                        }
                    }
                    else
                    {
                        // A new sheet gets its full header list as order and an empty selection,
                        // which is then filled with only the value and description columns.
                        _columnOrder = new List<string>(names);
                        _columns = new List<string>();
                    }

                    _settings.ColumnOrder = _columnOrder;
                    _settings.Columns = _columns;

                    // Each combo box gets its own list copy. Controls bound to one list share a
                    // currency manager, so a shared list would make both selections move together.
                    List<string> valueNames = new List<string>(names);
                    _cbValuesColumn.DataSource = valueNames;

                    // A previous column that is still a header stays selected; otherwise the first
                    // sorted header is taken. For example, with headers [Code, Name] and a lost
                    // previous value, Code is chosen.
                    if (!string.IsNullOrEmpty(valueColumn) && valueNames.Contains(valueColumn))
                    {
                        _cbValuesColumn.SelectedItem = valueColumn;
                        _settings.ValueColumnName = valueColumn;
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

                    List<string> descriptionNames = new List<string>(names);

                    _cbDescriptionColumn.DataSource = descriptionNames;

                    if (!string.IsNullOrEmpty(descriptionColumn) && descriptionNames.Contains(descriptionColumn))
                    {
                        _cbDescriptionColumn.SelectedItem = descriptionColumn;
                        _settings.DescriptionColumnName = descriptionColumn;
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
                    // A sheet with no headers clears both combo boxes and both stored column
                    // names.
                    _cbDescriptionColumn.DataSource = null;
                    _settings.DescriptionColumnName = null;
                    _cbValuesColumn.DataSource = null;
                    _settings.ValueColumnName = null;
                }

                // Cleared before the events fire, so combo box changes made by listeners are
                // handled normally again.
                _isheaderRowChanged = false;
                FireNotifyColumnChangesEvent();
                FireNotifyHasChangesEvent();
            }
        }

        private void OnColumn_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips events that rebinding raises while the sheet handler is still rebuilding the
            // lists.
            if (_isheaderRowChanged)
            {
                return;
            }

            ComboBox currentComboBox = sender as ComboBox;

            if (currentComboBox == _cbValuesColumn)
            {
                if (_cbValuesColumn.SelectedItem is not null)
                {
                    // The old name is left in _columns when it is also the description column. For
                    // example, with value and description both "A" and columns [A], choosing "B"
                    // as value gives [A, B]; if they differed, A would be removed first.
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                    {
                        _ = _columns.Remove(_settings.ValueColumnName);
                    }

                    _settings.ValueColumnName = _cbValuesColumn.SelectedItem.ToString();

                    if (!_columns.Contains(_settings.ValueColumnName))
                    {
                        _columns.Add(_settings.ValueColumnName);
                    }

                    FireNotifyColumnChangesEvent();
                }
            }
            else if (currentComboBox == _cbDescriptionColumn)
            {
                if (_cbDescriptionColumn.SelectedItem is not null)
                {
                    // The same rule applies the other way: the old description name stays when the
                    // value column still uses it.
                    if (_settings.DescriptionColumnName != _settings.ValueColumnName)
                    {
                        _ = _columns.Remove(_settings.DescriptionColumnName);
                    }

                    _settings.DescriptionColumnName = _cbDescriptionColumn.SelectedItem.ToString();

                    if (!_columns.Contains(_settings.DescriptionColumnName))
                    {
                        _columns.Add(_settings.DescriptionColumnName);
                    }

                    FireNotifyColumnChangesEvent();
                }
            }

            // Raised on every non-skipped call, even when neither combo box had a selection.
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
        #endregion Public methods

    }
}
