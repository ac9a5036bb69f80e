/*
 * Builds the wizard page where the user maps external table columns to extension fields of a link
 * configuration, each with an optional alias, a write-back flag and a sync mode. Entering the page
 * rebuilds the grid from LinkConfig.ExtensionColumns, and every cell edit or row deletion rebuilds
 * that collection from the grid. The grid rows are the working copy and LinkConfig is derived from
 * them. Validation writes messages into each row's ErrorText and sets HasErrorOnPage, which
 * IsCompleted reads. The _updatingDataGrid flag stops CellValueChanged from writing back into
 * LinkConfig while the code itself is filling cells.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace FenroNor.PluginUtils.PlantLink.Wizard;

internal partial class ExtensionFieldsWizardPage : LinkConfigWizardPage {
	/// <summary>
	/// True while code fills grid cells, so OnDataGridView_CellValueChanged returns at once instead
	/// of rebuilding LinkConfig from a half-filled grid.
	/// </summary>
	private bool _updatingDataGrid;

	#region Constructor

	public ExtensionFieldsWizardPage(LinkConfigWizard wizard) : base(wizard) {
		// Removing the handler before adding it leaves at most one subscription from this
		// instance, even if the handler was already attached.
		PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

		// Subscribe to changed language event, so we can change our Culture when it changes
		PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

		// This call is required by the designer.
		InitializeComponent();

		// Support skin color switch
		SkinColorHelper.ApplySkinColors(this);

		// Runs after InitializeComponent so the resource texts replace the fixed English texts the
		// designer code sets.
		Localize();

		ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
		ControlUtils.SetControlDoubleBuffer(_dataGridView);
	}
	#endregion

	#region Properties

	private static ILog Log { get { return LogHelper.Log(); } }
	/// <summary>
	/// The page counts as complete only with at least one extension column and no validation error;
	/// an empty or null collection counts as incomplete.
	/// </summary>
	public override bool IsCompleted { get { return LinkConfig.ExtensionColumns is { Count: > 0 } && !HasErrorOnPage; } }

	public override string PageName { get { return PlantToolResources.Resources.PlantToolsResources.ExtensionFieldsPage_Title; } }

	public override string PageNumber { get { return ""; } }

	public override string PageDescription { get { return PlantToolResources.Resources.PlantToolsResources.ExtensionFieldsPage_Description; } }
	#endregion

	#region Implementation methods

	/// <summary>
	/// The grid is rebuilt from LinkConfig on every entry, so edits made on other pages, such as a
	/// changed external table, show up here.
	/// </summary>
	public override void OnEnterWizardPage() {
		// To keep UI components in sync!
		UpdateControls();
	}

	/// <summary>
	/// A duplicate external column makes ValidateExtensionColumns throw; the message is shown and
	/// false is returned to the wizard. Row-level errors only set HasErrorOnPage and do not block
	/// leaving.
	/// </summary>
	public override bool OnLeaveWizardPage() {
		try {
			ValidateExtensionColumns();
		} catch (ValidationException e) {
			ShowError(e.Message);
			return false;
		}

		return true;
	}
	#endregion

	#region Private methods

	/// <summary>
	/// Reset at the start of each validation or rebuild pass and set again by any error found in
	/// it, so it reflects only the latest pass.
	/// </summary>
	private bool HasErrorOnPage { get; set; }

	private void Localize() {
		_extFieldsLbl.Text = PlantToolResources.Resources.PlantToolsResources.ExtensionFieldsPage_ExtensionFields;

		_externalTableColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.ExternalTableColumn;
		_aliasColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.Alias;
		_writeBackOptionColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.WriteBack;
		_syncModeColumn.HeaderText = PlantToolResources.Resources.PlantToolsResources.SyncMode;
	}

	/// <summary>
	/// Eventhandler from PlantToolResources to notify language has been changed
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnCurrentLanguageChanged(object? sender, EventArgs e) {
		// Update control texts
		Localize();
	}

	/// <summary>
	/// Reloads the external column list into the combo column and fills one row per configured
	/// extension column. If the wizard has no external data source, the grid stays empty and the
	/// method returns before HasErrorOnPage is reset.
	/// </summary>
	[SuppressMessage("Performance", "CA1862:Use the \'StringComparison\' method overloads to perform case-insensitive string comparisons", Justification = "<Pending>")]
	private void UpdateControls() {
		// Remove all rows
		_dataGridView.Rows.Clear();

		ExternalDataSource? externalDataSource = Wizard.ExternalDataSource;

		if (externalDataSource is null) {
			return;
		}

		HasErrorOnPage = false;
		List<string> externalTableColumns = externalDataSource.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);

		// Add empty string as a first value in the list
		externalTableColumns.Add(string.Empty);
		// Sort the external table columns
		externalTableColumns.Sort();

		// Set data soure to the table column
		_externalTableColumn.DataSource = externalTableColumns;
		// Set datasource
		_syncModeColumn.DataSource = PrepareSyncModeColumnDataSource();
		// Set value and display member explicitly to avoid enum getting rawdatasource
		_syncModeColumn.ValueMember = SyncModeValue.ValueProperty;
		// With ValueMember set, the cell value is the SyncMode itself, which lets UpdateLinkConfig
		// cast it straight to SyncMode.
		_syncModeColumn.DisplayMember = SyncModeValue.DisplayNameProperty;

		try {
			// Set inside try so the finally clears the flag even if filling a row throws.
			_updatingDataGrid = true;

			if (LinkConfig.ExtensionColumns is { Count: > 0 }) {
				List<ExtensionColumnInfo> deleteList = new();
				// A configured column missing from the external table is not shown in the grid. It
				// gets an error message, is queued in deleteList and is removed after the loop, so
				// the collection being enumerated is not changed mid-loop.
				foreach (ExtensionColumnInfo extInfo in LinkConfig.ExtensionColumns) {
					// If the External column doesn't exist in LinkConfig external table, prepare for deletion
					if (!externalTableColumns.Contains(extInfo.ExternalColumn)) {
						HasErrorOnPage |= true;
						ShowError(string.Format(PlantToolResources.Resources.PlantToolsResources.MissingExternalColumnToBeRemoved, extInfo.ExternalColumn, LinkConfig.DataSource.ExternalTableName));
						deleteList.Add(extInfo);
						continue;
					}
					// Rows.Add returns the new row's index, which is used to fetch the row and
					// fill its cells by column name.
					int index = _dataGridView.Rows.Add();
					DataGridViewRow row = _dataGridView.Rows[index];
					row.ErrorText = null;
					// Add the object as a Tag
					row.Tag = extInfo;

					row.Cells[_externalTableColumn.Name].Value = extInfo.ExternalColumn;
					row.Cells[_aliasColumn.Name].Value = extInfo.Alias;
					row.Cells[_writeBackOptionColumn.Name].Value = extInfo.WriteBack;
					row.Cells[_syncModeColumn.Name].Value = extInfo.SyncMode;

					// Validate ExternalColumn
					ValidateExtensionColumnsExternal(row, extInfo.ExternalColumn);
					// Validate alias
					ValidateExtensionColumnsAlias(row, extInfo.Alias, extInfo.ExternalColumn);
				}
				// Delete the extInfo for missing external column from `LinkConfig.ExtensionColumns` collection.
				foreach  (ExtensionColumnInfo removeExtInfo in deleteList) {
					LinkConfig.ExtensionColumns.Remove(removeExtInfo);
				}
			}
		} finally {
			_updatingDataGrid = false;
		}
	}

	[SuppressMessage("Performance", "CA1862:Use the \'StringComparison\' method overloads to perform case-insensitive string comparisons", Justification = "<Pending>")]
	private void UpdateLinkConfig() {
		HasErrorOnPage = false;
		LinkConfig.ExtensionColumns.Clear();
		foreach (DataGridViewRow row in _dataGridView.Rows) {
			row.ErrorText = null;

			if (row.Cells[_externalTableColumn.Name].Value is not null) {
				string extCol = (string)row.Cells[_externalTableColumn.Name].Value;
				ExtensionColumnInfo extInfo = new ExtensionColumnInfo { ExternalColumn = extCol };

				// Validate ExternalColumn
				ValidateExtensionColumnsExternal(row, extInfo.ExternalColumn);

				string? alias = null;

				// Alias can be empty
				if (row.Cells[_aliasColumn.Name].Value is not null) {
					alias = (string)row.Cells[_aliasColumn.Name].Value;
				}

				// Alias can be empty
				if (!string.IsNullOrEmpty(alias)) {
					extInfo.Alias = alias;
				}
				// Validate alias
				ValidateExtensionColumnsAlias(row, alias, extCol);

				// WriteBackOption can be null
				if (row.Cells[_writeBackOptionColumn.Name].Value is not null) {
					extInfo.WriteBack = (bool)row.Cells[_writeBackOptionColumn.Name].Value;
				}

				// Sync mode can be null
				if (row.Cells[_syncModeColumn.Name].Value is not null) {
					extInfo.SyncMode = (SyncMode)row.Cells[_syncModeColumn.Name].Value;
				}

				LinkConfig.ExtensionColumns.Add(extInfo);
			}
		}
	}

	[SuppressMessage("Performance", "CA1862:Use the \'StringComparison\' method overloads to perform case-insensitive string comparisons", Justification = "<Pending>")]
	[SuppressMessage("Major Code Smell", "S3267:Loops should be simplified with \"LINQ\" expressions", Justification = "<Pending>")]
	private void ValidateExtensionColumns() {
		HasErrorOnPage = false;

		if (Wizard.LinkConfigClassDefinition is null) {
			return;
		}

		foreach (DataGridViewRow row in _dataGridView.Rows) {
			row.ErrorText = null;

			string extColVal = (string)row.Cells[_externalTableColumn.Name].Value;

			if (!string.IsNullOrWhiteSpace(extColVal)) {
				// Only validate it if it exist
				ValidateExtensionColumnsExternal(row, extColVal);

				string? aliasVal = null;
				if (row.Cells[_aliasColumn.Name].Value is not null) {
					aliasVal = (string)row.Cells[_aliasColumn.Name].Value;
				}

				ValidateExtensionColumnsAlias(row, aliasVal, extColVal);
			}
		}

		// Compares each pair once, with j starting after i. For [A, B, A], the pair i=0, j=2
		// matches and the first duplicate found is thrown. The == comparison is ordinal and
		// case-sensitive.
		for (var i = 0; i < LinkConfig.ExtensionColumns.Count; i++) {
			var extColInfo = LinkConfig.ExtensionColumns[i];

			for (var j = i + 1; j < LinkConfig.ExtensionColumns.Count; j++) {
				var extColInfo2 = LinkConfig.ExtensionColumns[j];

				if (extColInfo.ExternalColumn == extColInfo2.ExternalColumn) {
					HasErrorOnPage |= true;
					throw new ValidationException(string.Format(PlantToolResources.Resources.PlantToolsResources.DuplicateExtColumn, extColInfo.ExternalColumn));
				}
			}
		}
	}

	[SuppressMessage("Performance", "CA1862:Use the \'StringComparison\' method overloads to perform case-insensitive string comparisons", Justification = "<Pending>")]
	private void ValidateExtensionColumnsExternal(DataGridViewRow currentRow, string externalTableColumnValue) {
		string? errorText = null;
		if (!ExtensionColumnInfo.ValidateExtensionLinkExternalColumnName(externalTableColumnValue, LinkConfig.Name)) {
			errorText = string.Format(PlantToolResources.Resources.PlantToolsResources.ExternalColumnInvalid, externalTableColumnValue, LinkConfig.DataSource.ExternalTableName);
		}

		UpdateRowErrorText(currentRow, errorText);
	}

	[SuppressMessage("Performance", "CA1862:Use the \'StringComparison\' method overloads to perform case-insensitive string comparisons", Justification = "<Pending>")]
	[SuppressMessage("Major Code Smell", "S3267:Loops should be simplified with \"LINQ\" expressions", Justification = "<Pending>")]
	private void ValidateExtensionColumnsAlias(DataGridViewRow currentRow, string? extColInfoAlias, string externalColumn) {

		if (Wizard.LinkConfigClassDefinition is null) {
			return;
		}

		string nameOfProperty = !string.IsNullOrWhiteSpace(extColInfoAlias) ? extColInfoAlias : externalColumn;
		if (Wizard.LinkConfigClassDefinition.IsPropertyNameInUse(nameOfProperty)) {
			string errorText = string.Format(PlantToolResources.Resources.PlantToolsResources.AliasNameUsedInClassOrDerivedClasses, nameOfProperty, Wizard.LinkConfigClassDefinition.LocalizedDisplayName);
			UpdateRowErrorText(currentRow, errorText);
		}

		string? duplicateErrorText = null;
		foreach (DataGridViewRow row in _dataGridView.Rows) {

			if (row != currentRow) {
				string? currentRowAlias = null;

				if (row.Cells[_aliasColumn.Name].Value is not null) {
					currentRowAlias = (string)row.Cells[_aliasColumn.Name].Value;
				}

				if (string.IsNullOrWhiteSpace(currentRowAlias)) {
					string? otherExternalColumn = null;

					if (row.Cells[_externalTableColumn.Name].Value is not null) {
						otherExternalColumn = (string)row.Cells[_externalTableColumn.Name].Value;
					}

					currentRowAlias = otherExternalColumn;
				}

				// Both rows in a collision are flagged. For example, if row 1 has no alias and
				// external column "Tag" and row 2 has alias "Tag", checking either row marks both
				// with DuplicateAlias.
				if (nameOfProperty == currentRowAlias) {
					duplicateErrorText = string.Format(PlantToolResources.Resources.PlantToolsResources.DuplicateAlias, nameOfProperty);
					UpdateRowErrorText(row, duplicateErrorText);
				}
			}
		}

		// duplicateErrorText stays null when no other row collides, and UpdateRowErrorText ignores
		// null, so the current row is only marked when a duplicate exists.
		UpdateRowErrorText(currentRow, duplicateErrorText);
	}

	/// <summary>
	/// Wraps each sync mode reported as supported in a SyncModeValue, giving the combo column
	/// display and value members to bind to.
	/// </summary>
	private static List<SyncModeValue> PrepareSyncModeColumnDataSource() {
		List<SyncModeValue> models = new List<SyncModeValue>();
		foreach (SyncMode syncMode in ExtensionColumnInfo.GetSupportedSyncModes()) {
			SyncModeValue model = new SyncModeValue(syncMode);
			models.Add(model);
		}
		return models;
	}

	#endregion

	#region Event handlers

	private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
		if (_updatingDataGrid) {
			return;
		}
		// Index -1 means a header cell, which holds no configuration value.
		if (e.RowIndex != -1 && e.ColumnIndex != -1) {
			UpdateLinkConfig();
			RaiseCompletedStatusChangedEvent();
		}
	}

	/// <summary>
	/// A new row takes its write-back and sync mode defaults from a fresh ExtensionColumnInfo. The
	/// flag makes any CellValueChanged raised here return early, so LinkConfig is not rebuilt for
	/// an unfinished row.
	/// </summary>
	private void OnDataGridView_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e) {
		if (e.Row is not null) {
			try {
				_updatingDataGrid = true;
				ExtensionColumnInfo extInfo = new ExtensionColumnInfo();
				// Add the object as a Tag
				e.Row.Tag = extInfo;
				e.Row.Cells[_writeBackOptionColumn.Name].Value = extInfo.WriteBack;
				e.Row.Cells[_syncModeColumn.Name].Value = extInfo.SyncMode;
			} finally {
				_updatingDataGrid = false;
			}
		}
	}

	private void OnDataGridView_UserDeletedRow(object? sender, DataGridViewRowEventArgs e) {
		UpdateLinkConfig();
		RaiseCompletedStatusChangedEvent();
	}

	/// <summary>
	/// Once this handler is attached, the grid no longer shows its default error dialog for cell
	/// data errors, such as a value not found in a combo's list, even though the handler body is
	/// empty.
	/// </summary>
	private void OnDataGridView_DataError(object? sender, DataGridViewDataErrorEventArgs e) {
	}

	[SuppressMessage("Performance", "CA1862:Use the \'StringComparison\' method overloads to perform case-insensitive string comparisons", Justification = "<Pending>")]
	private void OnDataGridView_EditingControlShowing(object? sender, DataGridViewEditingControlShowingEventArgs? e) {

		// Only the external column combo is adjusted. Its list is rebuilt so it offers only
		// columns that no other row has chosen yet.
		if (_dataGridView.CurrentCell.ColumnIndex == _externalTableColumn.Index && e.Control is ComboBox) {
			// Get the collection from where to remove the items
			List<string> externalTableColumns = Wizard.ExternalDataSource!.GetTableColumnNames(LinkConfig.DataSource.ExternalTableName);
			// Current row
			DataGridViewRow currentRow = _dataGridView.CurrentRow;
			// Make sure that we don't remove the already selected values in other rows
			foreach (DataGridViewRow row in _dataGridView.Rows) {
				if (row != currentRow) {
					// For example, if the table has A, B and C and another row holds B, this combo
					// offers "", A and C. The empty entry lets the user clear the selection.
					string externalTableColumnValue = (string)row.Cells[_externalTableColumn.Name].Value;
					// Exclude and make sure that the string isn't empty
					if (!string.IsNullOrWhiteSpace(externalTableColumnValue) && externalTableColumns.Contains(externalTableColumnValue)) {
						externalTableColumns.Remove(externalTableColumnValue);
					}
				}
			}

			// Add empty string to be able to deselect
			externalTableColumns.Add(string.Empty);
			// Sort the external table columns
			externalTableColumns.Sort();

			// The grid can reuse one editing combo across cells. The selection is saved before
			// rebinding and restored afterwards, and the handler is removed before being added so
			// it is attached only once.
			if (e.Control is ComboBox comboBox) {
				comboBox.AutoCompleteMode = AutoCompleteMode.Suggest;
				// Save the object since the source changes
				object? cb = comboBox.SelectedItem;

				// Set data soure to the table column
				comboBox.DataSource = externalTableColumns;
				// Get back the the last selected item
				comboBox.SelectedItem = cb;
				// Remove the event in case it's already added
				comboBox.SelectedIndexChanged -= OnExternalTableColumn_SelectedIndexChanged;

				// Add the event for when selecting a new value from list
				comboBox.SelectedIndexChanged += OnExternalTableColumn_SelectedIndexChanged;
			}
		}
	}

	/// <summary>
	/// Adds a message to a row without repeating one already there, and separates messages with new
	/// lines. A null or blank message changes nothing; any real message sets HasErrorOnPage.
	/// </summary>
	private void UpdateRowErrorText(DataGridViewRow currentRow, string? errorText) {
		if (!string.IsNullOrWhiteSpace(errorText)) {
			if (!string.IsNullOrWhiteSpace(currentRow.ErrorText)) {
				if (!currentRow.ErrorText.Contains(errorText)) {
					currentRow.ErrorText = $"{currentRow.ErrorText}{Environment.NewLine}{errorText}";
				}
			} else {
				currentRow.ErrorText = errorText;
			}
			HasErrorOnPage |= true;
		}

	}

	#endregion
}
