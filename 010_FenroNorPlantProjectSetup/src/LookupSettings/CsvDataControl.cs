/*
 * Lets the user edit CSV lookup settings: the separator, whether the first row is a header, and
 * which columns supply the value and the description. The constructor keeps a copy of the incoming
 * settings, fills the controls with the init flag set, then replays the saved selections from that
 * copy. _settings is the working object shared by every handler, and GetSettings writes the
 * control state back into it. Toggling the header row rebuilds both combo boxes from the headers
 * read through CsvDataSource and remaps saved column names through its dictionaries. Hosts learn
 * of edits through NotifyHasChanges and NotifyColumnChanges.
 */
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Utilities.PathVariablesUtilities;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantProjectSetup.LookupSettings;

/// <summary>
/// User control that allow the user to customize LookUp Settings on CSV table.
/// </summary>
public class CsvDataControl : UserControl, ISettingsControl
{
    /// <summary>
    /// Log4NetLog instance.
    /// </summary>
    private static ILog Log => PlantToolLogger.LogHelper.Log();

    /// <summary>
    /// Path where CSV table is located.
    /// </summary>
    private string _filePath;

    /// <summary>
    /// synchronise data from array values and control settings
    /// </summary>
    private CsvDataSource? _controller;

    /// <summary>
    /// List of Column used to sort value function of Column name
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<string> ColumnOrder
    {
        get => _columnOrder;
        set => _columnOrder = value;
    }

    /// <summary>
    /// Ordered column names, kept in step with _settings.ColumnOrder whenever the header state is
    /// rebuilt or the lists are filtered against the headers.
    /// </summary>
    private List<string> _columnOrder;
    /// <summary>
    /// list of columns used to create value and description
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<string> Columns
    {
        get => _columns;
        set => _columns = value;
    }

    /// <summary>
    /// Columns used to build value and description; a rebuild with headers adds the chosen value
    /// and description names to it if they are missing.
    /// </summary>
    private List<string> _columns;

    /// <summary>
    /// Copy of  <see cref="CsvSLSettings"/>.
    /// </summary>
    private CsvSLSettings? _copy;

    /// <summary>
    /// CSV lookup settings edited by the control.
    /// </summary>
    private CsvSLSettings _settings = new CsvSLSettings();

    /// <summary>
    /// Indicate the content of the control is being restored.
    /// </summary>
    private bool _restoreInProgress;

    /// <summary>
    /// Indicate the content of the control is being filled.
    /// </summary>
    private bool _isInitInProgress;

    /// <summary>
    /// indicate is the check is changing (display name or aa notation)
    /// </summary>
    private bool _isheaderRowChanged;

    private IContainer? components = null;
    private TableLayoutPanel m_lpDataColumns;
    private ComboBox m_cbDescriptionColumn;
    private Label m_lbValue;
    private Label m_lbDescription;
    private ComboBox m_cbValuesColumn;
    private FlowLayoutPanel flowLayoutPanel1;
    private Label m_lbCsvSeparator;
    private TextBox m_tbCsvSeparatorText;
    private CheckBox m_isHeaderRow;
    private TableLayoutPanel tableLayoutPanel1;

    #region ctor

    /// <summary>
    /// Initializes a new instance of the <see cref="CsvDataControl"/> class.
    /// </summary>
    /// <param name="filePath">Path of the CSV table.</param>
    /// <param name="settings">CSV Lookup settings.</param>
    public CsvDataControl(string filePath, CsvSLSettings? settings)
    {
        // Removing before adding leaves at most one subscription of this handler on the static
        // event; Dispose detaches it again.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
        _filePath = filePath;
        // InitializeComponent must run before Localize, which writes texts into the controls it
        // creates.
        InitializeComponent();
        Localize();
        // Without settings, the control keeps a fresh CsvSLSettings, no CsvDataSource is created,
        // and the combo boxes stay unbound.
        if (settings is null)
        {
            return;
        }
        _settings = settings;
        // The copy holds the selections as passed in, before FillContent and the header handler
        // rewrite _settings; RestoreContent replays them from it.
        _copy = _settings.Copy();
        _settings.FileNameInternal = _filePath;

        // The flag makes OnIsHeaderRow_CheckedChanged rebuild the combo boxes even though the
        // check state has not changed.
        _isInitInProgress = true;
        FillContent();
        _isInitInProgress = false;
        RestoreContent();
    }

    #endregion ctor

    /// <summary>
    /// Set the localized texts of the controls.
    /// </summary>
    private void Localize()
    {
        m_isHeaderRow.Text = PlantToolsResources.SLForm_FileHasHeader;
        m_lbCsvSeparator.Text = PlantToolsResources.ImpExp_CsvSeparator;
        // Each call resets the separator box to ';', which raises TextChanged; FillContent then
        // writes the settings separator over it.
        m_tbCsvSeparatorText.Text = ";";
        m_lbValue.Text = PlantToolsResources.SettingsControl_ValueColumn;
        m_lbDescription.Text = PlantToolsResources.SettingsControl_DescriptionColumn;
    }

    /// <summary>
    /// Called when <see cref="PlantToolResources.PlantToolResources.PlantToolsLanguageChanged"/> is trigged.
    /// </summary>
    /// <param name="sender">PlantToolResources.</param>
    /// <param name="e">EventArgs.</param>
    private void OnCurrentLanguageChanged(object? sender, EventArgs e)
    {
        Localize();
    }

    /// <summary>
    /// Display values onto the control.
    /// </summary>
    private void FillContent()
    {
        // An empty separator falls back to the current culture's list separator, for example ','
        // under en-US.
        if (string.IsNullOrEmpty(_settings.CsvSeparator))
        {
            _settings.CsvSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        }
        m_tbCsvSeparatorText.Text = _settings.CsvSeparator;

        // The path is resolved to a full name before the CSV is opened with the separator now in
        // the text box; later separator edits only raise events and do not rebuild this source.
        var tablePath = PathVariables.SolvePath(_filePath, doGetFullName: true, string.Empty);
        _controller = new CsvDataSource(tablePath, m_tbCsvSeparatorText.Text);

        // Called directly with null arguments; with _isInitInProgress set, the handler performs a
        // full rebuild.
        OnIsHeaderRow_CheckedChanged(null, null);

        // Runs after the rebuild, dropping names from ColumnOrder and Columns that are not among
        // the current headers.
        UpdateColumNamesLists();
        FireNotifyHasChangesEvent();
    }

    /// <summary>
    /// Update the control according to the <see cref="_copy"/>.
    /// </summary>
    private void RestoreContent()
    {
        // Restores only when both file names are non-empty and match, ignoring case under the
        // current culture; otherwise the choices made by FillContent stay.
        if (_copy is not null
            && !string.IsNullOrEmpty(_copy.FileName)
            && !string.IsNullOrEmpty(_settings.FileName)
            && _copy.FileName.Equals(_settings.FileName, StringComparison.CurrentCultureIgnoreCase))
        {
            _restoreInProgress = true;

            // Setting Checked raises CheckedChanged only when the value differs; the explicit call
            // below rebuilds with _restoreInProgress set in either case.
            m_isHeaderRow.Checked = _copy.HasHeaderRow;

            OnIsHeaderRow_CheckedChanged(null, null);

            // The copy's lists were taken before FillContent filtered them, and they replace the
            // lists the rebuild produced.
            if (_copy.ColumnOrder is not null)
            {
                _columnOrder = _copy.ColumnOrder;
            }
            if (_copy.Columns != null)
            {
                _columns = _copy.Columns;
            }
            // The header handler has cleared its flag by now, so a selection change here runs
            // OnColumn_SelectedIndexChanged and updates _columns.
            if (!string.IsNullOrEmpty(_copy.ValueColumnName))
            {
                m_cbValuesColumn.SelectedItem = _copy.ValueColumnName;
            }
            if (!string.IsNullOrEmpty(_copy.DescriptionColumnName))
            {
                m_cbDescriptionColumn.SelectedItem = _copy.DescriptionColumnName;
            }

            _restoreInProgress = false;
        }
    }

    /// <summary>
    /// Keep only the column names that exist in the table headers.
    /// </summary>
    private void UpdateColumNamesLists()
    {
        // With ColumnOrder [A, X, B] and headers [A, B, C], the order becomes [A, B]; a null list
        // in settings is left null.
        var headers = _controller!.GetHeaders(m_isHeaderRow.Checked);

        if (_settings.ColumnOrder is not null)
        {
            _columnOrder = new List<string>();
            foreach (var col in _settings.ColumnOrder)
            {
                if (headers.Contains(col))
                {
                    _columnOrder.Add(col);
                }
            }
            _settings.ColumnOrder = _columnOrder;
        }
        if (_settings.Columns is not null)
        {
            _columns = new List<string>();
            foreach (var col in _settings.Columns)
            {
                if (headers.Contains(col))
                {
                    _columns.Add(col);
                }
            }
            _settings.Columns = _columns;
        }
    }

    /// <inheritdoc />
    public bool IsValid()
    {
        // GetSettings runs first so the checks see the current text box contents; the result is
        // true only when the internal file name and the separator are both non-empty, and the
        // column selections are not checked.
        var isValid = true;
        GetSettings();

        isValid = !string.IsNullOrEmpty(_settings.FileNameInternal);
        isValid = isValid ? isValid && !string.IsNullOrEmpty(_settings.CsvSeparator) : false;
        return isValid;
    }

    /// <inheritdoc />
    public ASLSettings GetSettings()
    {
        // Writes the control state into _settings and returns that same instance, so the caller
        // and the control share one object.
        _settings.FileNameInternal = _filePath;
        _settings.CsvSeparator = m_tbCsvSeparatorText.Text;
        _settings.HasHeaderRow = m_isHeaderRow.Checked;

        // A null selection leaves the previous column name in place instead of clearing it.
        if (m_cbValuesColumn.SelectedItem is not null)
        {
            _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
        }

        if (m_cbDescriptionColumn.SelectedItem is not null)
        {
            _settings.DescriptionColumnName = m_cbDescriptionColumn.SelectedItem.ToString();
        }
        _settings.ColumnOrder = _columnOrder;
        _settings.Columns = _columns;

        return _settings;
    }

    /// <summary>
    /// Called when <see cref="m_isHeaderRow"/> <see cref="CheckBox.CheckedChanged"/> event is fired.
    /// </summary>
    /// <param name="sender"><see cref="CheckBox"/>.</param>
    /// <param name="e">EventArgs.</param>
    private void OnIsHeaderRow_CheckedChanged(object? sender, EventArgs? e)
    {
        // Rebuild runs when the box differs from the stored HasHeaderRow, or during init or
        // restore; for example, HasHeaderRow false with the box checked gives true. The flag stays
        // set until the rebuild ends, which mutes OnColumn_SelectedIndexChanged while the combo
        // boxes are rebound.
        _isheaderRowChanged = _settings.HasHeaderRow == m_isHeaderRow.Checked ? false : true;
        _settings.HasHeaderRow = m_isHeaderRow.Checked;
        _isheaderRowChanged = _isInitInProgress || _restoreInProgress ? true : _isheaderRowChanged;
        // header row state has changed. Update controls according to this.
        if (_isheaderRowChanged)
        {
            _settings.HasHeaderRow = m_isHeaderRow.Checked;

            m_lpDataColumns.Enabled = true;

            var oldValuesColumnName = _settings.ValueColumnName;
            // Old names are read before the DataSource is cleared, because unbinding and rebinding
            // can fire SelectedIndexChanged and change the selection.
            m_cbValuesColumn.DataSource = null;

            var oldDescriptionColumnName = _settings.DescriptionColumnName;
            m_cbDescriptionColumn.DataSource = null;

            // Sorting puts both combo boxes in alphabetical order, so index 0 is the first header
            // alphabetically.
            var headers = _controller!.GetHeaders(m_isHeaderRow.Checked);
            headers.Sort();
            if (headers != null && headers.Count > 0)
            {
                // AANotationVsName is used when the box is checked and NameVsAANotation otherwise.
                // Each stored name that is a key of the chosen dictionary is replaced by its
                // value, and other names are kept: with key X mapped to Y, [X, Z] becomes [Y, Z].
                var aaNotationVsName = m_isHeaderRow.Checked ? _controller.AANotationVsName : _controller.NameVsAANotation;

                if (_isheaderRowChanged)
                {
                    if (_settings.ColumnOrder is not null && _settings.ColumnOrder.Count > 0)
                    {
                        _columnOrder = new List<string>();
                        foreach (var order in _settings.ColumnOrder)
                        {
                            if (aaNotationVsName.ContainsKey(order))
                            {
                                _columnOrder.Add(aaNotationVsName[order]);
                            }
                            else
                            {
                                _columnOrder.Add(order);
                            }
                        }
                    }
                    else
                    {
                        // With no saved order, all headers in sorted order become the order.
                        _columnOrder = new List<string>(headers);
                    }

                    if (_settings.Columns is not null && _settings.Columns.Count > 0)
                    {
                        _columns = new List<string>();
                        foreach (var col in _settings.Columns)
                        {
                            if (aaNotationVsName.ContainsKey(col))
                            {
                                _columns.Add(aaNotationVsName[col]);
                            }
                            else
                            {
                                _columns.Add(col);
                            }
                        }
                    }
                    else
                    {
                        // With no saved columns, the list starts empty and receives only the value
                        // and description names below.
                        _columns = new List<string>();
                    }
                    if (!string.IsNullOrEmpty(oldValuesColumnName) && aaNotationVsName.ContainsKey(oldValuesColumnName))
                    {
                        oldValuesColumnName = aaNotationVsName[oldValuesColumnName];
                    }
                    if (!string.IsNullOrEmpty(oldDescriptionColumnName) && aaNotationVsName.ContainsKey(oldDescriptionColumnName))
                    {
                        oldDescriptionColumnName = aaNotationVsName[oldDescriptionColumnName];
                    }
                }
                else
                {
                    _columnOrder = new List<string>(headers);
                    _columns = new List<string>();
                }

                _settings.ColumnOrder = _columnOrder;
                _settings.Columns = _columns;

                // Each combo box gets its own list, so the two do not share one binding position
                // and their selections cannot move together.
                var valuesColummns = new List<string>(headers);
                m_cbValuesColumn.DataSource = valuesColummns;
                // A previous name still among the headers is reselected; otherwise the first
                // sorted header is picked, and the chosen name is then added to _columns if
                // absent.
                if (!string.IsNullOrEmpty(oldValuesColumnName) && valuesColummns.Contains(oldValuesColumnName))
                {
                    m_cbValuesColumn.SelectedItem = oldValuesColumnName;
                    _settings.ValueColumnName = oldValuesColumnName;
                }
                else
                {
                    m_cbValuesColumn.SelectedIndex = 0;
                    _settings.ValueColumnName = m_cbValuesColumn.SelectedItem.ToString();
                }
                if (!_columns.Contains(_settings.ValueColumnName))
                {
                    _columns.Add(_settings.ValueColumnName);
                }

                var lstDescriptionColumn = new List<string>(headers);
                m_cbDescriptionColumn.DataSource = lstDescriptionColumn;
                if (!string.IsNullOrEmpty(oldDescriptionColumnName) && lstDescriptionColumn.Contains(oldDescriptionColumnName))
                {
                    m_cbDescriptionColumn.SelectedItem = oldDescriptionColumnName;
                    _settings.DescriptionColumnName = oldDescriptionColumnName;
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
                // With no headers, both combo boxes are unbound and both names cleared, while
                // _columnOrder and _columns keep their previous values.
                m_cbDescriptionColumn.DataSource = null;
                _settings.DescriptionColumnName = null;
                m_cbValuesColumn.DataSource = null;
                _settings.ValueColumnName = null;
            }

            // Clearing the flag lets OnColumn_SelectedIndexChanged track the user's later
            // selections again.
            _isheaderRowChanged = false;

            FireNotifyColumnChangesEvent();
            FireNotifyHasChangesEvent();
        }
    }

    /// <summary>
    /// Notify that the separator has changed.
    /// </summary>
    /// <param name="sender">Called sender.</param>
    /// <param name="e">EventArgs.</param>
    private void OnCsvSeparatorText_TextChanged(object? sender, EventArgs e)
    {
        // Only events are raised here; GetSettings reads the new separator text when the host asks
        // for the settings.
        FireNotifyHasChangesEvent();
        FireNotifyColumnChangesEvent();
    }

    /// <summary>
    /// Called when the <see cref="m_cbValuesColumn"/> or <see cref="m_cbDescriptionColumn"/> selected index is changed.
    /// </summary>
    /// <param name="sender"><see cref="ComboBox"/>.</param>
    /// <param name="e">EventArgs.</param>
    private void OnColumn_SelectedIndexChanged(object? sender, EventArgs e)
    {
        // During a rebuild the combo boxes are being rebound, so those selection changes are not
        // recorded in _columns.
        if (_isheaderRowChanged)
        {
            return;
        }

        var combobox = sender as ComboBox;
        if (combobox == m_cbValuesColumn)
        {
            if (m_cbValuesColumn.SelectedItem is not null)
            {
                // The old value name leaves _columns only if the description does not use it. With
                // value A and description B, picking C turns [A, B] into [B, C]; with both set to
                // A, A stays for the description and C is added.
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
        else
        {
            if (combobox == m_cbDescriptionColumn)
            {
                if (m_cbDescriptionColumn.SelectedItem is not null)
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
            }
        }
        // Fires for either combo box even when nothing is selected, while the column event fires
        // only after a non-null pick.
        FireNotifyHasChangesEvent();
    }

    #region Events handling

    /// <summary>
    /// Called when a event to notify the control has changed is triggered.
    /// </summary>
    public event EventHandler? NotifyHasChanges;

    /// <summary>
    /// Call to trigger the <see cref="NotifyHasChanges"/> when Control changed.
    /// </summary>
    private void FireNotifyHasChangesEvent()
    {
        this.NotifyHasChanges?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called when a event to notify the control has columns changed is triggered.
    /// </summary>
    public event EventHandler? NotifyColumnChanges;

    /// <summary>
    /// Call to trigger the <see cref="NotifyColumnChanges"/> when Control Columns changed.
    /// </summary>
    private void FireNotifyColumnChangesEvent()
    {
        this.NotifyColumnChanges?.Invoke(this, EventArgs.Empty);
    }

    #endregion Events handling

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        if (disposing)
        {
            // Detaching from the static language event stops it from holding this control and
            // calling Localize after disposal.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds a single-column layout: the header check box, the separator row, and a two-row grid
    /// pairing the value and description labels with their combo boxes. It also wires the
    /// CheckedChanged, TextChanged and SelectedIndexChanged handlers, and Localize replaces the
    /// design-time texts.
    /// </summary>
    private void InitializeComponent()
    {
        m_lpDataColumns = new System.Windows.Forms.TableLayoutPanel();
        m_cbValuesColumn = new System.Windows.Forms.ComboBox();
        m_lbDescription = new System.Windows.Forms.Label();
        m_lbValue = new System.Windows.Forms.Label();
        m_cbDescriptionColumn = new System.Windows.Forms.ComboBox();
        flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        m_tbCsvSeparatorText = new System.Windows.Forms.TextBox();
        m_lbCsvSeparator = new System.Windows.Forms.Label();
        m_isHeaderRow = new System.Windows.Forms.CheckBox();
        tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        m_lpDataColumns.SuspendLayout();
        flowLayoutPanel1.SuspendLayout();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // m_lpDataColumns
        // 
        m_lpDataColumns.AutoSize = true;
        m_lpDataColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        m_lpDataColumns.ColumnCount = 2;
        m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        m_lpDataColumns.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        m_lpDataColumns.Controls.Add(m_cbDescriptionColumn, 1, 1);
        m_lpDataColumns.Controls.Add(m_lbValue, 0, 0);
        m_lpDataColumns.Controls.Add(m_lbDescription, 0, 1);
        m_lpDataColumns.Controls.Add(m_cbValuesColumn, 1, 0);
        m_lpDataColumns.Dock = System.Windows.Forms.DockStyle.Fill;
        m_lpDataColumns.Location = new System.Drawing.Point(3, 293);
        m_lpDataColumns.Name = "m_lpDataColumns";
        m_lpDataColumns.RowCount = 2;
        m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
        m_lpDataColumns.RowStyles.Add(new System.Windows.Forms.RowStyle());
        m_lpDataColumns.Size = new System.Drawing.Size(494, 54);
        m_lpDataColumns.TabIndex = 6;
        // 
        // m_cbValuesColumn
        // 
        m_cbValuesColumn.Dock = System.Windows.Forms.DockStyle.Fill;
        m_cbValuesColumn.FormattingEnabled = true;
        m_cbValuesColumn.Location = new System.Drawing.Point(150, 3);
        m_cbValuesColumn.Name = "m_cbValuesColumn";
        m_cbValuesColumn.Size = new System.Drawing.Size(341, 21);
        m_cbValuesColumn.TabIndex = 1;
        m_cbValuesColumn.SelectedIndexChanged += OnColumn_SelectedIndexChanged;
        // 
        // m_lbDescription
        // 
        m_lbDescription.AutoSize = true;
        m_lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
        m_lbDescription.Location = new System.Drawing.Point(3, 27);
        m_lbDescription.Margin = new System.Windows.Forms.Padding(3, 0, 10, 0);
        m_lbDescription.Name = "m_lbDescription";
        m_lbDescription.Size = new System.Drawing.Size(134, 27);
        m_lbDescription.TabIndex = 2;
        m_lbDescription.Text = "ResXX:Description Column";
        m_lbDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // m_lbValue
        // 
        m_lbValue.AutoSize = true;
        m_lbValue.Dock = System.Windows.Forms.DockStyle.Fill;
        m_lbValue.Location = new System.Drawing.Point(3, 5);
        m_lbValue.Margin = new System.Windows.Forms.Padding(3, 5, 0, 0);
        m_lbValue.Name = "m_lbValue";
        m_lbValue.Size = new System.Drawing.Size(144, 22);
        m_lbValue.TabIndex = 0;
        m_lbValue.Text = "ResXX:Value Column";
        m_lbValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // m_cbDescriptionColumn
        // 
        m_cbDescriptionColumn.Dock = System.Windows.Forms.DockStyle.Fill;
        m_cbDescriptionColumn.FormattingEnabled = true;
        m_cbDescriptionColumn.Location = new System.Drawing.Point(150, 30);
        m_cbDescriptionColumn.Name = "m_cbDescriptionColumn";
        m_cbDescriptionColumn.Size = new System.Drawing.Size(341, 21);
        m_cbDescriptionColumn.TabIndex = 3;
        m_cbDescriptionColumn.SelectedIndexChanged += OnColumn_SelectedIndexChanged;
        // 
        // flowLayoutPanel1
        // 
        flowLayoutPanel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        flowLayoutPanel1.Controls.Add(m_lbCsvSeparator);
        flowLayoutPanel1.Controls.Add(m_tbCsvSeparatorText);
        flowLayoutPanel1.Location = new System.Drawing.Point(3, 20);
        flowLayoutPanel1.Name = "flowLayoutPanel1";
        flowLayoutPanel1.Size = new System.Drawing.Size(494, 21);
        flowLayoutPanel1.TabIndex = 1;
        flowLayoutPanel1.WrapContents = false;
        // 
        // m_tbCsvSeparatorText
        // 
        m_tbCsvSeparatorText.Location = new System.Drawing.Point(113, 0);
        m_tbCsvSeparatorText.Margin = new System.Windows.Forms.Padding(0);
        m_tbCsvSeparatorText.Name = "m_tbCsvSeparatorText";
        m_tbCsvSeparatorText.Size = new System.Drawing.Size(37, 20);
        m_tbCsvSeparatorText.TabIndex = 1;
        m_tbCsvSeparatorText.Text = "ResXX:;";
        m_tbCsvSeparatorText.TextChanged += OnCsvSeparatorText_TextChanged;
        // 
        // m_lbCsvSeparator
        // 
        m_lbCsvSeparator.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
        m_lbCsvSeparator.AutoSize = true;
        m_lbCsvSeparator.Location = new System.Drawing.Point(0, 0);
        m_lbCsvSeparator.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
        m_lbCsvSeparator.Name = "m_lbCsvSeparator";
        m_lbCsvSeparator.Size = new System.Drawing.Size(108, 20);
        m_lbCsvSeparator.TabIndex = 0;
        m_lbCsvSeparator.Text = "ResXX:Csv separator";
        m_lbCsvSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // m_isHeaderRow
        // 
        m_isHeaderRow.AutoSize = true;
        m_isHeaderRow.Dock = System.Windows.Forms.DockStyle.Fill;
        m_isHeaderRow.Location = new System.Drawing.Point(3, 0);
        m_isHeaderRow.Margin = new System.Windows.Forms.Padding(3, 0, 30, 0);
        m_isHeaderRow.Name = "m_isHeaderRow";
        m_isHeaderRow.Size = new System.Drawing.Size(467, 17);
        m_isHeaderRow.TabIndex = 0;
        m_isHeaderRow.Text = "ResXX:Is first row header";
        m_isHeaderRow.UseVisualStyleBackColor = true;
        m_isHeaderRow.CheckedChanged += OnIsHeaderRow_CheckedChanged;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 1;
        tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.Controls.Add(m_isHeaderRow, 0, 0);
        tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 1);
        tableLayoutPanel1.Controls.Add(m_lpDataColumns, 0, 3);
        tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
        tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 4;
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
        tableLayoutPanel1.Size = new System.Drawing.Size(500, 350);
        tableLayoutPanel1.TabIndex = 0;
        // 
        // CsvDataControl
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        Controls.Add(tableLayoutPanel1);
        Name = "CsvDataControl";
        Size = new System.Drawing.Size(500, 350);
        m_lpDataColumns.ResumeLayout(false);
        m_lpDataColumns.PerformLayout();
        flowLayoutPanel1.ResumeLayout(false);
        flowLayoutPanel1.PerformLayout();
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ResumeLayout(false);
    }
}
