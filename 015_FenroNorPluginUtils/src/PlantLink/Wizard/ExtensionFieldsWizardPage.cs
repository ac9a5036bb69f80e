/*
 * Shows the link configuration's extension columns in an editable grid: each row pairs an external
 * table column with an optional alias, a write-back flag and a sync mode. Entering the page
 * rebuilds the grid from LinkConfig.ExtensionColumns and drops entries whose external column is no
 * longer in the table. Each committed cell edit or row deletion rebuilds
 * LinkConfig.ExtensionColumns from the grid through UpdateLinkConfig and raises the
 * completed-status event. Validation appends messages to each row's ErrorText through
 * UpdateRowErrorText, which also sets HasErrorOnPage, and IsCompleted reads that flag. The
 * _updatingDataGrid flag makes the CellValueChanged handler ignore cells the code fills itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using ExtensionColumnInfo = FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.ExtensionColumnInfo;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    
  internal class ExtensionFieldsWizardPage : LinkConfigWizardPage
  {
    #region Instance fields

    /// <summary>
    /// True while code writes cells in UpdateControls or DefaultValuesNeeded.
    /// OnDataGridView_CellValueChanged returns early while it is set. Otherwise each programmatic
    /// write would clear and rebuild LinkConfig.ExtensionColumns from a partly filled grid.
    /// </summary>
    private Boolean _updatingDataGrid;

    private IContainer components;
    private DBufferedTableLayoutPanel _tableLayoutPanel;
    private Label _extFieldsLbl;
    private DataGridView _dataGridView;
    private DataGridViewComboBoxColumn _externalTableColumn;
    private DataGridViewTextBoxColumn _aliasColumn;
    private DataGridViewCheckBoxColumn _writeBackOptionColumn;
    private DataGridViewComboBoxColumn _syncModeColumn;

    #endregion

    #region Properties

    private static ILog Log
    {
      get { return LogHelper.Log(); }
    }

    #endregion

    #region Constructors

    public ExtensionFieldsWizardPage(LinkConfigWizard wizard)
      : base(wizard)
    {
      // Removing the handler before adding it keeps this instance's handler from being attached
      // twice to the static language event.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      InitializeComponent();

      // Localize runs after InitializeComponent because it writes to the controls created there
      // and replaces the designer's header texts.
      SkinColorHelper.ApplySkinColors(this);

      Localize();

      ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
      ControlUtils.SetControlDoubleBuffer(_dataGridView);
    }

    #endregion

    #region Implementation of LinkConfigWizardPage

    public override Boolean IsCompleted
    {
      // The page is complete only with at least one extension column and no error recorded by the
      // last validation or grid load.
      get { return (LinkConfig.ExtensionColumns != null && LinkConfig.ExtensionColumns.Count > 0 && !HasErrorOnPage); }
    }
    
    public override String PageName
    {
      get { return PlantToolsResources.ExtensionFieldsPage_Title; }
    }

    public override String PageNumber
    {
      get { return ""; }
    }

    public override String PageDescription
    {
      get { return PlantToolsResources.ExtensionFieldsPage_Description; }
    }

    public override void OnEnterWizardPage()
    {
      UpdateControls();
    }

    /// <summary>
    /// A ValidationException comes only from the duplicate external column check, so only that
    /// check keeps the user on the page. Row errors still set HasErrorOnPage, but the method
    /// returns true.
    /// </summary>
    public override Boolean OnLeaveWizardPage()
    {
      try
      {
        ValidateExtensionColumns();
      }
      catch (ValidationException exc)
      {
        ShowError(exc.Message);
        return false;
      }

      return true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Each full pass (UpdateControls, UpdateLinkConfig, ValidateExtensionColumns) resets this
    /// flag. UpdateRowErrorText or a missing configured column sets it again.
    /// </summary>
    private Boolean HasErrorOnPage
    {
      get;
      set;
    }

    private void Localize()
    {
      _extFieldsLbl.Text      = PlantToolsResources.ExtensionFieldsPage_ExtensionFields;

      _externalTableColumn.HeaderText = PlantToolsResources.ExternalTableColumn;
      _aliasColumn.HeaderText         = PlantToolsResources.Alias;
      _writeBackOptionColumn.HeaderText    = PlantToolsResources.WriteBack;
      _syncModeColumn.HeaderText = PlantToolsResources.SyncMode;
    }

    private void OnCurrentLanguageChanged(Object sender, EventArgs e)
    {
      Localize();
    }

    private void UpdateControls()
    {
      // Rows are cleared before the null check, so with no external data source the grid stays
      // empty and HasErrorOnPage keeps its previous value.
      _dataGridView.Rows.Clear();
      
      var externalDataSource = Wizard.ExternalDataSource;
      if (externalDataSource == null)
      {
        return;
      }
      
      HasErrorOnPage = false;

      // Get column info
      List<String> extensionColumnNames =
        externalDataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);
      // The empty entry gives the combo cells a blank choice, and the sort puts it first. A combo
      // cell value missing from this list would make the grid raise DataError.
      extensionColumnNames.Add(string.Empty);
      
      extensionColumnNames.Sort();      
      _externalTableColumn.DataSource = extensionColumnNames;
      _syncModeColumn.DataSource = PrepareSyncModeColumnDataSource();
      _syncModeColumn.ValueMember = SyncModeValue.ValueProperty;
      _syncModeColumn.DisplayMember = SyncModeValue.DisplayNameProperty;

      try
      {
        _updatingDataGrid = true;

        if (LinkConfig.ExtensionColumns != null && LinkConfig.ExtensionColumns.Count > 0)
        {
          // Stale entries are collected and removed after the loop, because removing from the list
          // inside its own foreach would throw InvalidOperationException.
          List<ExtensionColumnInfo> columnsToBeDeleted = new List<ExtensionColumnInfo>();

          foreach (var info in LinkConfig.ExtensionColumns)
          {
            if (!extensionColumnNames.Contains(info.ExternalColumn))
            {
              HasErrorOnPage = true;
              ShowError(string.Format(PlantToolsResources.MissingExternalColumnToBeRemoved,
                info.ExternalColumn, LinkConfig.DataSource.ExternalTableName));

              columnsToBeDeleted.Add(info);

              continue;
            }

            Int32 index = _dataGridView.Rows.Add();
            DataGridViewRow row = _dataGridView.Rows[index];
            row.ErrorText = null;
            row.Tag       = info;

            row.Cells[_externalTableColumn.Name].Value = info.ExternalColumn;
            row.Cells[_aliasColumn.Name].Value = info.Alias;
            row.Cells[_writeBackOptionColumn.Name].Value = info.WriteBack;
            row.Cells[_syncModeColumn.Name].Value = info.SyncMode;

            // Rows are checked as they are added, so the alias duplicate check sees only earlier
            // rows. A duplicate pair is caught when its second row arrives, and both rows are
            // marked.
            ValidateExtensionColumnsExternal(row, info.ExternalColumn);
            ValidateExtensionColumnsAlias(row, info.Alias, info.ExternalColumn);
          }

          foreach (var info in columnsToBeDeleted)
          {
            LinkConfig.ExtensionColumns.Remove(info);
          }
        }
      }
      finally
      {
        _updatingDataGrid = false;
      }
    }

    /// <summary>
    /// Rebuilds the list from scratch, so configuration order follows grid row order. Rows whose
    /// external column cell is null are skipped. A picked empty entry is kept as a column with an
    /// empty name.
    /// </summary>
    private void UpdateLinkConfig()
    {
      HasErrorOnPage = false;

      LinkConfig.ExtensionColumns.Clear();

      foreach (DataGridViewRow row in _dataGridView.Rows)
      {

        row.ErrorText = null;

        if (row.Cells[_externalTableColumn.Name].Value != null)
        {
          String externalColumn = (String)row.Cells[_externalTableColumn.Name].Value;

          ExtensionColumnInfo info = new ExtensionColumnInfo
          {
            ExternalColumn = externalColumn
          };

          ValidateExtensionColumnsExternal(row, info.ExternalColumn);

          String alias = null;
          if (row.Cells[_aliasColumn.Name].Value != null)
          {
            alias = (String) row.Cells[_aliasColumn.Name].Value;
            if (!string.IsNullOrEmpty(alias))
            {
              info.Alias = alias;
            }
          }

          // A blank alias leaves info.Alias at its default, but the local value is passed, so the
          // alias check falls back to the external column name.
          ValidateExtensionColumnsAlias(row, alias, externalColumn);

          if (row.Cells[_writeBackOptionColumn.Name].Value != null)
          {
            info.WriteBack = (Boolean) row.Cells[_writeBackOptionColumn.Name].Value;
          }

          if (row.Cells[_syncModeColumn.Name].Value != null)
          {
            // The cast relies on the cell holding a SyncMode value, as set by UpdateControls and
            // DefaultValuesNeeded.
            info.SyncMode = (SyncMode) row.Cells[_syncModeColumn.Name].Value;
          }

          LinkConfig.ExtensionColumns.Add(info);
        }
      }
    }

    private void ValidateExtensionColumns()
    {
      HasErrorOnPage = false;

      // Without a class definition, the flag stays cleared and the duplicate check below is
      // skipped as well.
      if (Wizard.LinkConfigClassDefinition == null) return;
      
      foreach (DataGridViewRow row in _dataGridView.Rows)
      {
        row.ErrorText = null;

        string externalTableColumnValue = (string)row.Cells[_externalTableColumn.Name].Value;
        // Rows with a blank external column are not validated.
        if (!string.IsNullOrWhiteSpace(externalTableColumnValue))
        {
          ValidateExtensionColumnsExternal(row, externalTableColumnValue);

          string aliasValue = null;
          if (row.Cells[_aliasColumn.Name].Value != null)
          {
            aliasValue = (string)row.Cells[_aliasColumn.Name].Value;
          }

          ValidateExtensionColumnsAlias(row, aliasValue, externalTableColumnValue);
        }
      }
      
      //Test duplicates external columns in the config object
      for (int i = 0; i < LinkConfig.ExtensionColumns.Count; i++)
      {
        var extColInfo1 = LinkConfig.ExtensionColumns[i];
        for (int j = i + 1; j < LinkConfig.ExtensionColumns.Count; j++)
        {
          var extColInfo2 = LinkConfig.ExtensionColumns[j];
          if (extColInfo1.ExternalColumn == extColInfo2.ExternalColumn)
          {
            HasErrorOnPage = true;
            throw new ValidationException(string.Format(PlantToolsResources.DuplicateExtColumn, extColInfo1.ExternalColumn));
          }
        }
      }
    }

    private void ValidateExtensionColumnsExternal(DataGridViewRow currentRow, string externalTableColumnValue)
    {
      string newErrorText = null;

      // ExtensionColumnInfo's static check decides validity using the link name. A null message
      // leaves the row's error text unchanged.
      if (!ExtensionColumnInfo.ValidateExtensionLinkExternalColumnName(externalTableColumnValue, LinkConfig.Name))
      {
        newErrorText = String.Format(PlantToolsResources.ExternalColumnInvalid, externalTableColumnValue,
          LinkConfig.DataSource.ExternalTableName);
      }

      UpdateRowErrorText(currentRow, newErrorText);
    }

    private void ValidateExtensionColumnsAlias(DataGridViewRow currentRow, string extColInfoAlias, string externalColumn)
    {

      IClassDefinition linkConfigClassDefinition = Wizard.LinkConfigClassDefinition;
      if (linkConfigClassDefinition == null) { return; }
      
      // The effective alias is the typed alias, or the external column name when the alias is
      // blank. It is compared with the class definition's property names and with every other
      // row's effective alias.
      string aliasToTest = string.IsNullOrWhiteSpace(extColInfoAlias) ? externalColumn : extColInfoAlias;

      //Test collision from class definition
      if (linkConfigClassDefinition.IsPropertyNameInUse(aliasToTest))
      {
        string newErrorText3 = string.Format(PlantToolsResources.AliasNameUsedInClassOrDerivedClasses,
          aliasToTest,
          linkConfigClassDefinition.LocalizedDisplayName);
        UpdateRowErrorText(currentRow, newErrorText3);
      }

      //Test duplicate alias types in dataGridView.
      string newErrorText4 = null;
      foreach (DataGridViewRow row in _dataGridView.Rows)
      {
        //skip current row
        if (row == currentRow) continue;

        string aliasValue = null;
        if (row.Cells[_aliasColumn.Name].Value != null)
        {
          aliasValue = (string)row.Cells[_aliasColumn.Name].Value;
        }

        //use ExternalColumn name as default alias
        if (string.IsNullOrWhiteSpace(aliasValue))
        {
          string externalTableColumnValue = null;
          if (row.Cells[_externalTableColumn.Name].Value != null)
          {
            externalTableColumnValue = (string)row.Cells[_externalTableColumn.Name].Value;
          }
          aliasValue = externalTableColumnValue;
        }

        // Example: row 1 maps external "Len" with no alias, and row 2 has alias "Len". Both
        // effective aliases are "Len", so the other row is marked here and the current row below.
        if (aliasToTest == aliasValue)
        {
          newErrorText4 = string.Format(PlantToolsResources.DuplicateAlias, aliasToTest);
          UpdateRowErrorText(row, newErrorText4);
        }
      }
      // The current row gets the duplicate message if any other row matched; otherwise null adds
      // nothing.
      UpdateRowErrorText(currentRow, newErrorText4);
    }

    /// <summary>
    /// Wraps each supported sync mode so the combo column can bind to its value and display-name
    /// members.
    /// </summary>
    private static List<SyncModeValue> PrepareSyncModeColumnDataSource()
    {
      List<SyncModeValue> syncModes = new List<SyncModeValue>();

      foreach (SyncMode syncMode in ExtensionColumnInfo.GetSupportedSyncModes())
      {
        SyncModeValue val = new SyncModeValue(syncMode);

        syncModes.Add(val);
      }

      return syncModes;
    }
    
    #endregion

    #region Events

    private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      if (_updatingDataGrid)
      {
        return;
      }

      // An index of -1 means a header cell rather than a data cell.
      if (e.RowIndex != -1 && e.ColumnIndex != -1)
      {
        UpdateLinkConfig();
        RaiseCompletedStatusChangedEvent();
      }
    }

    /// <summary>
    /// Fires when the user starts a new row. It fills write-back and sync mode with a fresh
    /// ExtensionColumnInfo's defaults, so UpdateLinkConfig's casts find values. The flag keeps
    /// these writes from rebuilding the configuration.
    /// </summary>
    private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
    {
      if (e.Row != null)
      {
        try
        {
          _updatingDataGrid = true;

          ExtensionColumnInfo info = new ExtensionColumnInfo();
          e.Row.Tag = info;
          e.Row.Cells[_writeBackOptionColumn.Name].Value = info.WriteBack;
          e.Row.Cells[_syncModeColumn.Name].Value = info.SyncMode;
        }
        finally
        {
          _updatingDataGrid = false;
        }
      }
    }

    private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
    {
      UpdateLinkConfig();
      RaiseCompletedStatusChangedEvent();
    }

    /// <summary>
    /// Having a handler at all stops DataGridView from showing its default error dialog; the data
    /// errors are then ignored.
    /// </summary>
    private void OnDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {

    }


    /// <summary>
    /// While an external column cell is being edited, its combo list is narrowed to table columns
    /// not chosen in other rows, plus the empty entry. This keeps the editor from offering a column
    /// twice.
    /// </summary>
    private void OnDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
    {
      if (_dataGridView.CurrentCell.ColumnIndex == _externalTableColumn.Index
        && e.Control is ComboBox)
      {

        var extTableColumns = Wizard.ExternalDataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);
        var currentItem = _dataGridView.CurrentRow;
        
        foreach (DataGridViewRow row in _dataGridView.Rows)
        {
          if (row == currentItem) continue;

          string value = (string)row.Cells[_externalTableColumn.Name].Value;
          if (!string.IsNullOrWhiteSpace(value) && extTableColumns.Contains(value))
          {
            extTableColumns.Remove(value);
          }
        }

        extTableColumns.Add(string.Empty);
        extTableColumns.Sort();

        ComboBox cmb1 = e.Control as ComboBox;
        cmb1.AutoCompleteMode = AutoCompleteMode.Suggest;
        // Assigning DataSource resets the selection, so the current item is saved first and
        // restored afterwards.
        var currentValue = cmb1.SelectedItem;
        cmb1.DataSource = extTableColumns;
        cmb1.SelectedItem = currentValue;
        // DataGridView reuses its editing control across edits, so the handler is removed before
        // being added to avoid stacking subscriptions.
        cmb1.SelectedIndexChanged -= new EventHandler(OnExternalTableColumn_SelectedIndexChanged);
        cmb1.SelectedIndexChanged += new EventHandler(OnExternalTableColumn_SelectedIndexChanged);
      }

    }

    /// <summary>
    /// Validates on each selection in the editor and reports duplicates without blocking. The
    /// configuration itself changes only when the cell value is committed.
    /// </summary>
    private void OnExternalTableColumn_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        ValidateExtensionColumns();
      }
      catch (ValidationException exc)
      {
        ShowError(exc.Message);
      }
    }
    #endregion

    /// <summary>
    /// Update DataGridViewRow.ErrorText.
    /// It will be concatenated if already has a error text.
    /// </summary>
    /// <param name="currentRow">DataGridViewRow to be updated.</param>
    /// <param name="errorText">The error text to add to DataGridViewRow.ErrorText.</param>
    private void UpdateRowErrorText(DataGridViewRow currentRow, string errorText)
    {
      // A blank message does nothing, so callers pass null for "no error". The Contains test is a
      // substring match, so a message already inside the existing text is not appended again.
      if (!string.IsNullOrWhiteSpace(errorText))
      {
        if (!string.IsNullOrWhiteSpace(currentRow.ErrorText))
        {
          // combine error text without duplicates.
          if (!currentRow.ErrorText.Contains(errorText))
          {
            currentRow.ErrorText =
              currentRow.ErrorText + Environment.NewLine + errorText;
          }
        }
        else
        {
          currentRow.ErrorText = errorText;
        }

        HasErrorOnPage = true;
      }
    }

    #region Component Designer generated code

    /// <summary>
    /// Disposes the designer's component container, if any, before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Places the label in layout row 0 and the grid in row 1, with the grid spanning all three
    /// layout columns. The grid's event handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      _tableLayoutPanel = new DBufferedTableLayoutPanel();
      _dataGridView = new DataGridView();
      _externalTableColumn = new DataGridViewComboBoxColumn();
      _aliasColumn = new DataGridViewTextBoxColumn();
      _writeBackOptionColumn = new DataGridViewCheckBoxColumn();
      _syncModeColumn = new DataGridViewComboBoxColumn();
      _extFieldsLbl = new Label();
      _tableLayoutPanel.SuspendLayout();
      ((ISupportInitialize)_dataGridView).BeginInit();
      SuspendLayout();
      // 
      // _tableLayoutPanel
      // 
      _tableLayoutPanel.ColumnCount = 3;
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.Controls.Add(_dataGridView, 0, 1);
      _tableLayoutPanel.Controls.Add(_extFieldsLbl, 0, 0);
      _tableLayoutPanel.Dock = DockStyle.Fill;
      _tableLayoutPanel.Location = new Point(0, 0);
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.Padding = new Padding(10);
      _tableLayoutPanel.RowCount = 2;
      _tableLayoutPanel.RowStyles.Add(new RowStyle());
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
      _tableLayoutPanel.Size = new Size(343, 223);
      _tableLayoutPanel.TabIndex = 0;
      // 
      // _dataGridView
      // 
      _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      _dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
      _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      _dataGridView.Columns.AddRange(new DataGridViewColumn[]
      {
        _externalTableColumn,
        _aliasColumn,
        _writeBackOptionColumn,
        _syncModeColumn
      });
      _tableLayoutPanel.SetColumnSpan(_dataGridView, 3);
      _dataGridView.Dock = DockStyle.Fill;
      _dataGridView.Location = new Point(13, 26);
      _dataGridView.Name = "_dataGridView";
      _dataGridView.Size = new Size(317, 184);
      _dataGridView.TabIndex = 10;
      _dataGridView.CellValueChanged += new DataGridViewCellEventHandler(OnDataGridView_CellValueChanged);
      _dataGridView.DataError += new DataGridViewDataErrorEventHandler(OnDataGridView_DataError);
      _dataGridView.DefaultValuesNeeded += new DataGridViewRowEventHandler(OnDataGridView_DefaultValuesNeeded);
      _dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(OnDataGridView_EditingControlShowing);
      _dataGridView.UserDeletedRow += new DataGridViewRowEventHandler(OnDataGridView_UserDeletedRow);
      // 
      // _externalTableColumn
      // 
      _externalTableColumn.HeaderText = "External table column";
      _externalTableColumn.Name = "_externalTableColumn";
      // 
      // _aliasColumn
      // 
      _aliasColumn.HeaderText = "Alias";
      _aliasColumn.Name = "_aliasColumn";
      _aliasColumn.Resizable = DataGridViewTriState.True;
      _aliasColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
      // 
      // _writeBackOptionColumn
      // 
      _writeBackOptionColumn.HeaderText = "Write back";
      _writeBackOptionColumn.Name = "_writeBackOptionColumn";
      // 
      // _syncModeColumn
      // 
      _syncModeColumn.HeaderText = "Sync Mode";
      _syncModeColumn.Name = "_syncModeColumn";
      // 
      // _extFieldsLbl
      // 
      _extFieldsLbl.AutoSize = true;
      _extFieldsLbl.Dock = DockStyle.Bottom;
      _extFieldsLbl.Location = new Point(13, 10);
      _extFieldsLbl.Name = "_extFieldsLbl";
      _extFieldsLbl.Size = new Size(83, 13);
      _extFieldsLbl.TabIndex = 9;
      _extFieldsLbl.Text = "Extension fields:";
      // 
      // ExtensionFieldsWizardPage
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_tableLayoutPanel);
      Name = "ExtensionFieldsWizardPage";
      Size = new Size(343, 223);
      _tableLayoutPanel.ResumeLayout(false);
      _tableLayoutPanel.PerformLayout();
      ((ISupportInitialize)_dataGridView).EndInit();
      ResumeLayout(false);
    }

    #endregion
  }
}
