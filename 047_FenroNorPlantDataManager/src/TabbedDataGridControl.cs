using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Export;
using DevExpress.Skins;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using log4net;
using FenroNor.AcPlant.ChangeLog;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PluginUtils.PropertiesPalette;
using FenroNor.PluginUtils.PropertiesPalette.Editors;
using FenroNor.DevExpressUtils.Editors;
using FenroNor.PlantDataManager.PropertiesPalette;
using FenroNor.AcPlant.DataViews;
using DataView = FenroNor.ElriTor.AqaDataView;

namespace FenroNor.PlantDataManager
{
	internal class TabbedDataGridControl : DevExpress.XtraEditors.XtraUserControl
	{
		#region Private Fields

		private TabbedViewHandler    _tabbedViewHandler = null;
		private DevExpress.XtraTreeList.Nodes.TreeListNode _selectedNode = null;
		private MainForm             _mainForm = null;
		private Font                 _bandFont = null;
		private Color                _ngnpoColor;
		private Color                _gnpoColor;
		private Color                _ngnpoNiColor;
		private Color                _gnpoNiColor;
		private bool                 _updatingDataGrid = false;
		private bool                 _updatingTabControl = false;
		private RepositoryItemPnPidListEdit _pnpidListRepositoryItem = null;
		private RepositoryItemTagListEdit _tagListRepositoryItem = null;
		private Dictionary<string, RepositoryItem> _riCache = new Dictionary<string, RepositoryItem>();
		private bool                 _currentNodeViewSettingsChanged = false;
		private readonly DataGridChangeHistoryPopup _historyPopup;
		private IPropertyChangeInfoCreator _propertyChangeInfoCreator = null;
		private HashSet<string>      _objectsWithChangeHistory = null;
		private Dictionary<string, List<PropertyChangeRow>> _objectsChangesCache = null;
		private static ILog Log => LogHelper.Log();
		private GridConfig _gridConfig = null;

		#endregion Private Fields

		#region Constructor

		public TabbedDataGridControl()
		{
			// localization
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
			PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged; 
			InitializeComponent();
			
			IDataGridCellAccessor accessor = new TabbedDataGridCellAccessor(this);
			_historyPopup = new DataGridChangeHistoryPopup(accessor);
			Controls.Add(_historyPopup);

			Localize();

			// Custom menu items do not display shortcut keys
			_cutMenuItem.ShortcutKeyDisplayString = "Ctrl+X";
			_copyMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
			_pasteMenuItem.ShortcutKeyDisplayString = "Ctrl+V";

			// Make sure those menu items are not visible for now
			_gridViewContextMenuSeparator5.Visible = false;
			_changeToDbValueToolStripMenuItem.Visible = false;
			_changeToOldValueToolStripMenuItem.Visible = false;

			// Create highlight colors
			_ngnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
			_gnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
			_ngnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status017Color);
			_gnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status016Color);

			_gridControl.Dock = DockStyle.Fill;

			_gridView.RowCellStyle += OnBandedGridView_RowCellStyle;
			_gridView.CustomColumnDisplayText += OnBandedGridView_CustomColumnDisplayText;
			_gridView.KeyDown += OnBandedGridView_KeyDown;
			_gridView.CustomDrawRowIndicator += OnBandedGridView_CustomDrawRowIndicator;
			_gridView.CellValueChanged += OnBandedGridView_CellValueChanged;
			_gridView.ShowingEditor += OnBandedGridView_ShowingEditor;
			_gridView.ShownEditor += OnBandedGridView_ShownEditor;
			_gridView.EndSorting += OnBandedGridView_EndSorting;
			_gridView.SelectionChanged += OnBandedGridView_SelectionChanged;
			_gridView.ColumnPositionChanged += OnBandedGridView_ColumnPositionChanged;
			_gridView.EndGrouping += OnBandedGridView_EndGrouping;
			_gridView.ColumnFilterChanged += OnBandedGridView_ColumnFilterChanged;
			_gridView.ColumnWidthChanged += OnBandedGridView_ColumnWidthChanged;

			_gridView.SubstituteFilter += OnBandedGridView_SubstituteFilter;

			_gridControl.MouseWheel += OnGridControl_MouseWheel;

			// tab control
			_tabControl.SelectedPageChanging += OnTabControl_SelectedPageChanging;
			_tabControl.SelectedPageChanged += OnTabControl_SelectedPageChanged;

			// The grid control has to be added to a container on the current tab, so remove it from the layout
			if (_tableLayoutPanel.Controls.Contains(_gridControl))
			{
				_tableLayoutPanel.Controls.Remove(_gridControl);
			}

			// Set control settings
			_gridControl.ContextMenuStrip = _gridViewContextMenuStrip;

			// Register for tooltip events
			DevExpress.Utils.ToolTipController.DefaultController.GetActiveObjectInfo += OnDefController_GetActiveObjectInfo;

		    Manager.Instance.Settings.HighlightColorChanged += OnSettings_HighlightColorChanged;
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Event raised whenever a user selects a different record.
		/// </summary>
		public event EventHandler<EventArgs> CurrentSelectionChanged;

		/// <summary>
		/// Boolean property indicating if this control is editable or not.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Editable
		{
			get { return _gridView.OptionsBehavior.Editable; }
			set { _gridView.OptionsBehavior.Editable = value; }
		}

		/// <summary>
		/// Localize control.
		/// </summary>
		internal void Localize()
		{
			// Context menu
			_cutMenuItem.Text = PlantToolsResources.CutText;
			_copyMenuItem.Text = PlantToolsResources.CopyText;
			_pasteMenuItem.Text = PlantToolsResources.PasteText;
			_propertiesToolStripMenuItem.Text = PlantToolsResources.PropertiesContextMenuItem;
			_propertiesToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenPropertiesPalette;
			_assignTagToolStripMenuItem.Text = PlantToolsResources.AssignTagContextMenu;
			_deleteNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_DeleteNPO;
			_relationshipsToolStripMenuItem.Text = PlantToolsResources.Relationships;
			_relationshipsToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenRelationshipPanel;
			_filterBySelectionMenuItem.Text = PlantToolsResources.FilterBySelection;
			_filterExcludingSelectionMenuItem.Text = PlantToolsResources.FilterExcludingSelection;
			_removeFilterMenuItem.Text = PlantToolsResources.RemoveFilter;
			_addOwnedNGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedNGNPO;
			_addOwnedGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedGNPO;
			_setAsOwnerToolStripMenuItem.Text = PlantToolsResources.SetAsOwner;
			_setAsOwnedToolStripMenuItem.Text = PlantToolsResources.SetAsOwned;
			_linkConfigExtDataToolStripMenuItem.Text = PlantToolsResources.LinkConfigExternalData;
			_convertToGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToGraphical;
			_convertToNonGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToNonGraphical;
		}

		/// <summary>
		/// Event handler for current language changed event in Plant tools (PDM, ReportBuilder, ...).
		/// </summary>
		/// <param name="sender">Object Where Event Occured</param>
		/// <param name="e">Event Arguments</param>
		private void OnCurrentLanguageChanged(object sender, EventArgs e)
		{
			Localize();
		}

		/// <summary>
		/// Clears all data from the control.
		/// </summary>
		public void ClearData()
		{
			// Remove the grid from the container
			foreach (XtraTabPage page in _tabControl.TabPages)
			{
				// The shared grid control is detached before the pages are disposed, so disposing
				// a page does not dispose the grid.
				if (page.Controls.Contains(_gridControl))
				{
					page.Controls.Remove(_gridControl);
				}
			}

			try
			{
				// The flag stops the page-changed handler from loading data while pages are being
				// removed.
				_updatingTabControl = true;
				while (_tabControl.TabPages.Count > 0)
				{
					XtraTabPage page = _tabControl.TabPages[0];
					// The true argument also disposes each removed page.
					_tabControl.TabPages.Remove(page, true);
				}
			}
			finally
			{
				_updatingTabControl = false;
			}
		}

		/// <summary>
		/// Initializes the control's data.
		/// </summary>
		public void Initialize(TabbedViewHandler tabbedView, DevExpress.XtraTreeList.Nodes.TreeListNode selectedNode, MainForm mainForm)
		{
			// create local instance of repository cache
			_riCache = new Dictionary<string,RepositoryItem>();

			ClearData();

			_tabbedViewHandler = tabbedView;
			_selectedNode = selectedNode;

			_mainForm = mainForm;

			// Create grid tabs

			ClassConfiguration classConfig = tabbedView.GetClassConfig(selectedNode);
			if (classConfig == null)
			{
				return;
			}

			string lastUsedTabName = tabbedView.GetClassLastUsedTab(selectedNode);
			XtraTabPage lastUsedTab = null;

			foreach (TabDefinition tabDef in classConfig.Tabs)
			{
				// Tabs that would show only AutoCAD properties are not created.
				if (tabDef.HasOnlyAcadProperties())
				{
					// There are no properties to display in this tab, skip it
					continue;
				}

				XtraTabPage tab = new XtraTabPage
				{
					Name = tabDef.Name,
					Text = EscapeText(tabDef.Name),
					Tag = tabDef
				};

				_tabControl.TabPages.Add(tab);

				if (lastUsedTabName == tab.Name)
				{
					lastUsedTab = tab;
				}
			}

			// Without a remembered tab, the control's default selection applies.
			if (lastUsedTab != null)
			{
				// The same tab was active when we used this same node the last time, so make it active now
				_tabControl.SelectedTabPage = lastUsedTab;
			}
		}

		/// <summary>
		/// Handles changes in one or more objects.
		/// </summary>
		/// <param name="objIds"></param>
		public void HandleObjectsDataChanged(List<PlantObjectId> objIds)
		{
			if (CurrentDataSource != null)
			{
				AqaDataTable dt = CurrentDataSource.Table;
				if (dt != null)
				{
					// The table values are refreshed from the changes manager before the view
					// repaints, so changed cells show new values and colours.
					CurrentProjectPart.ChangesManager.UpdateTableValues(dt, objIds);
					UpdateRelatedObjectsData(dt, objIds);

					_gridView.PostEditor();
					_gridView.RefreshData();
				}
			}
		}

		/// <summary>
		/// Handles cut operation invoked by clipboard shortcut or context menu.
		/// </summary>
		public void HandleCut()
		{
			try
			{
				// First copy
				_gridView.CopyToClipboard();

				// Cut

				// Do not modify changes manager while iterating the selected cells
				List<Tuple<AqaDataRow, AqaDataColumn>> valuesToEmpty = new List<Tuple<AqaDataRow, AqaDataColumn>>();

				GridCell[] cells = _gridView.GetSelectedCells();
				if (cells.Length > 0)
				{
					DataView cur = CurrentDataSource;
					for (int c = 0; c < cells.Length; c++)
					{
						// Read-only grid columns are skipped before the data row is touched. The
						// full read-only rules, including forced acquisition, are checked next.
						if (cells[c].Column.ReadOnly)
						{
							// To avoid exceptions, skip any read-only cell
							continue;
						}

						GridCell cell = cells[c];

						AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(cell.RowHandle);
						AqaDataColumn column = (AqaDataColumn)cur.Table.Columns[cell.Column.FieldName];

                        if (aqaDataRow != null && column != null && !IsCellReadOnly(aqaDataRow, column))
						{
							valuesToEmpty.Add(new Tuple<AqaDataRow, AqaDataColumn>(aqaDataRow, column));
						}
					}
				}

				// Now modify the changes manager
				foreach (var item in valuesToEmpty)
				{
                    // Cut empties a cell by writing DBNull through the changes manager, so the
                    // change is tracked and highlighted like an edit.
                    CurrentProject.ActivePart.ChangesManager.SetNewData(item.Item1, item.Item2.ColumnName, DBNull.Value, ChangeSource.PropertiesPalette, null);
                }
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(135, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Handles copy operation invoked by clipboard shortcut or context menu.
		/// </summary>
		public void HandleCopy()
		{
			try
			{
				_gridView.CopyToClipboard();
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(136, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Handles paste operation invoked by clipboard shortcut or context menu.
		/// </summary>
		public void HandlePaste()
		{
			try
			{
				// Paste proceeds only when at least one selected cell accepts the clipboard text's
				// data type. Per-cell type checks are repeated later in PasteValue.
				if (!IsPasteAllowed())
				{
					return;
				}

				GridCell[] selectedCells = _gridView.GetSelectedCells();
				if (selectedCells.Length > 0)
				{
					try
					{
						if (Clipboard.ContainsText())
						{
							DataView cur = CurrentDataSource;

							// Do not modify changes manager while iterating the selected cells
							// Instead save the changes to apply them later
							List<Tuple<AqaDataRow, AqaDataColumn, string>> valuesToSet = new List<Tuple<AqaDataRow, AqaDataColumn, string>>();

							string clipboardText = Clipboard.GetText();
							// A CR-LF pair or a tab means the clipboard holds a block of cells.
							// Any other text is treated as one value and copied into every
							// selected cell.
							if (clipboardText.Contains("\r\n") || clipboardText.Contains("\t")) // Mult-cell content, Excel style
							{
								// Handle a multi-cell paste, adhering to the shape of the original copy
								List<List<String>> values = _gridView.ClipboardTextToCellValues(clipboardText);

								if (values != null)
								{
									// find the maximum number of columns in values to handle auto-expansion per row
									int maxCols = 0;
									foreach(List<String> line in values)
									{
										if (maxCols < line.Count) maxCols = line.Count;
									}
									// One paste target is returned per starting cell. The whole
									// clipboard block is laid out from each start, so several
									// selected starts repeat the block.
									List<Tuple<int, GridColumn>> startingGridLocations = _gridView.GetStartingCellsForPaste(values.Count, maxCols);

									if (startingGridLocations != null)
									{
										foreach (Tuple<int, GridColumn> rowHandleAndGridColumn in startingGridLocations)
										{
											for (int val = 0; val < values.Count; val++)
											{
												// The target row is the start row plus the clipboard
												// line index, and the target column is the start
												// column's visible index plus the value index. For
												// example, start (row 5, visible column 2) with
												// value [1][1] lands on row 6, visible column 3.
												int rowHandle = rowHandleAndGridColumn.Item1 + val;

												for (int col = 0; col < values[val].Count; col++)
												{
													int columnIndexToUse = rowHandleAndGridColumn.Item2.VisibleIndex + col;

													// Cells falling past the last data row or the last
													// visible column are skipped, not wrapped.
													if (!_gridView.IsValidRowHandle(rowHandle) ||
														rowHandle >= _gridView.DataRowCount ||
														columnIndexToUse >= _gridView.VisibleColumns.Count)
													{
														continue;
													}

													// The visible position is mapped back to the
													// absolute column index. A result of -1 (no matching
													// column) or a read-only cell is skipped.
													int absoluteColumnIndexToUse = _gridView.GetAbsoluteColumnIndexFromDisplayIndex(columnIndexToUse);
													if (absoluteColumnIndexToUse == -1 || IsCellReadOnly(rowHandle, _gridView.Columns[absoluteColumnIndexToUse]))
													{
														continue;
													}

													AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(rowHandle);
													AqaDataColumn column = (AqaDataColumn)cur.Table.Columns[_gridView.Columns[absoluteColumnIndexToUse].FieldName];

                                                    valuesToSet.Add(new Tuple<AqaDataRow, AqaDataColumn, string>(aqaDataRow, column, values[val][col]));
												}
											}
										}
									}
								}
							}
							else // Singled-cell content read from clipboard
							{
								for (int c = 0; c < selectedCells.Length; c++)
								{
									if (selectedCells[c].Column.ReadOnly)
									{
										// To avoid exceptions, skip any read-only cell
										continue;
									}

									GridCell cell = selectedCells[c];

									AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(cell.RowHandle);
									AqaDataColumn column = (AqaDataColumn)cur.Table.Columns[cell.Column.FieldName];
                                    if (aqaDataRow != null && column != null && !IsCellReadOnly(aqaDataRow, column))
									{
										valuesToSet.Add(new Tuple<AqaDataRow, AqaDataColumn, string>(aqaDataRow, column, clipboardText));
									}
								}
							}

							// Now modify the changes manager
							foreach (var item in valuesToSet)
							{
								PasteValue(item.Item1, item.Item2, item.Item3);
							}
						}
					}
					catch (System.Runtime.InteropServices.ExternalException)
					{
					}
				}
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(137, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Gets a list containing the ids of the objects corresponding to the currently selected rows.
		/// </summary>
		/// <returns>List containing the selected objects ids.</returns>
		public List<PlantObjectId> GetSelectedObjectIds()
		{
			return _gridView.GetSelectedObjectIds();
		}

		/// <summary>
		/// Gets the id of the object corresponding to the currently selected row.
		/// </summary>
		/// <returns>Selected object id or <c>PlantObjectId.Null</c> object id if there is no selection.</returns>
		public PlantObjectId GetCurrentObjectId()
		{
			if (_gridView.FocusedRowHandle != GridControl.InvalidRowHandle)
			{
				AqaDataRow dr = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
				if (dr != null)
				{
					return dr.PlantObjectId;
				}
			}

			return PlantObjectId.Null;
		}

		/// <summary>
		/// Determines whether this control has an active editor.
		/// </summary>
		/// <returns>Is there an active editor or not.</returns>
		public bool IsEditing()
		{
			return _gridView.IsEditing;
		}

		/// <summary>
		/// Selects (and also makes current) a row specified by the given object id (i.e. selects the row corresponding to the object).
		/// </summary>
		/// <param name="objId">The id of the object.</param>
		/// <returns>
		/// True if the row was selected.
		/// False otherwise.
		/// </returns>
		public bool SelectRowForObjectId(PlantObjectId objId)
		{
			bool rowSelected = false;

			try
			{
				if (objId.IsValid)
				{
					int rowHandle = FindRowHandle(objId);
					if (_gridView.IsValidRowHandle(rowHandle))
					{
						_gridView.FocusedRowHandle = rowHandle;

						// The first visible cell is also selected so that the row's selection, not
						// only its focus, changes.
						if (_gridView.VisibleColumns.Count > 0)
						{
							_gridView.SelectCell(rowHandle, _gridView.VisibleColumns[0]);
						}

						rowSelected = true;
					}
				}

				return rowSelected;
			}
			catch
			{
				return rowSelected;
			}
		}

		/// <summary>
		/// Updates columns visibility according to settings.
		/// </summary>
		public void UpdateColumnsVisibility()
		{
			if (_gridView.RowCount == 0)
			{
				return;
			}

			foreach (GridColumn col in _gridView.Columns)
			{
				// A column is hidden only when the hide-empty setting is on and every data row has
				// a null or empty value in it. An empty grid leaves column visibility unchanged.
				col.Visible = !Manager.Instance.Settings.ViewOptions.HideEmptyColumns ||
					         !IsColumnEmpty(col.FieldName);
			}
		}

		/// <summary>
		/// Handles the case where the setting to un-hide records without change log history changed.
		/// The data set is refreshed to apply the updated filter.
		/// </summary>
		public void HandleRecordsWithoutChangeVisibility()
		{
			CurrentDataSource?.Refresh();
			_gridView.RefreshData();
		}

		/// <summary>
		/// Loads data grid columns and the current selection path view settings(column widths, col index, etc.).
		/// </summary>
		/// <param name="resetIfNeeded">Specifies if the grid should be reset if no settings are found.</param>
		public void LoadDataGridViewColumnsSettings(bool resetIfNeeded)
		{
			if (CurrentDataSource == null || _selectedNode == null)
			{
				_currentNodeViewSettingsChanged = false;
				return;
			}

			// Load settings if any
			ViewNodeSettings viewSettings = _tabbedViewHandler.GetViewNodeColumnsSettings(_selectedNode, true);
			// Widths and order are applied from the per-column settings first. The stored layout
			// stream then restores the remaining settings.
			if (viewSettings != null)
			{
				// column settings; Use column ordering/zero based index instead of absolute index values
				int curIndex = 0;
				foreach (ColumnSettings setting in viewSettings.ColumnsSettings)
				{
					if (setting == null)
					{
						continue;
					}

					BandedGridColumn column = _gridView.Columns.ColumnByFieldName(setting.Name);
					if (column != null)
					{
						column.Width = setting.Width;

                        if (column.OwnerBand != null)
                        {
                            column.OwnerBand.Columns.MoveTo(curIndex, column);
                        }

						++curIndex;
					}
				}

				// Restore other settings and layout by using stream
				if (viewSettings.DataSettings != null)
				{
					OptionsLayoutGrid options = CreateSettingsStorageOptions();

					_gridView.RestoreLayoutFromStream(viewSettings.DataSettings, options);
					// The stream is rewound after use so that the same settings object can be
					// restored again later.
					viewSettings.DataSettings.Seek(0, SeekOrigin.Begin);
				}
			}
			else if (resetIfNeeded)
			{
				// no settings and must reset
				ResetColumnSettingsToDefault();
			}

			// Grid settings kept from the last save are re-applied after the layout stream.
			GridConfig.Restore(_gridConfig, _gridView);

			// The flag is cleared last because loading itself raises width and position events
			// that set it.
			_currentNodeViewSettingsChanged = false;
		}

		/// <summary>
		/// Closes the active editor.
		/// </summary>
		public void CloseEditor()
		{
			_gridView.CloseEditor();
		}

		/// <summary>
		/// Saves data grid columns and the current selection path view settings (column widths, col index, etc.).
		/// </summary>
		public void SaveDataGridViewColumnsSettings()
		{
			if (_tabbedViewHandler == null)
			{
				return;
			}

			try
			{
				// Save settings if changed and the current node has data (i.e. it is a class node)
				if (_currentNodeViewSettingsChanged && CurrentDataSource != null && _selectedNode != null)
				{
					// Create node view settings object
					ViewNodeSettings viewSettings = new ViewNodeSettings(ViewHandler.GetNodeName(_selectedNode),
																		 ViewHandler.GetNodePath(_selectedNode, "\\"));

					// Column settings by Z-index
					ColumnSettings[] tempSettings = new ColumnSettings[_gridView.Columns.Count];

					// Populate column settings
					foreach (GridColumn column in _gridView.Columns)
					{
						ColumnSettings columnSettings = new ColumnSettings(column.FieldName,
																			column.Width);

						if (column.VisibleIndex >= 0 && column.VisibleIndex < tempSettings.Length)
						{
							tempSettings[column.VisibleIndex] = columnSettings; // Z-Based
						}
					}

					viewSettings.ColumnsSettings = new List<ColumnSettings>(tempSettings);

					// Save layout by using stream
					viewSettings.DataSettings = new MemoryStream();
					OptionsLayoutGrid options = CreateSettingsStorageOptions();
					_gridView.SaveLayoutToStream(viewSettings.DataSettings, options);
					// The stream is rewound before it is handed over, so the reader starts at the
					// beginning.
					viewSettings.DataSettings.Seek(0, SeekOrigin.Begin);

					// Pass settings obj to tabbed view handler
					Manager.Instance.CurrentProject.ProjectUserSettings.SetViewSettings(CurrentProjectPart.PartTypeName, _tabbedViewHandler.Name,
																						viewSettings);

					// Store as prev settings used for change comparison
					_gridConfig = GridConfig.Save(_gridView);

					_currentNodeViewSettingsChanged = false;
				}
				else
				{
					_currentNodeViewSettingsChanged = false;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// Resets the data grid columns and the view setting configuration.
		/// </summary>
		public void ResetColumnSettingsToDefault()
		{
			try
			{
				foreach (GridColumn column in _gridView.Columns)
				{
					// The default order is the absolute column order, each column 100 pixels wide.
					// Errors are ignored so that a reset never throws.
					column.VisibleIndex = column.AbsoluteIndex; // default
					column.Width = 100;						  // default
				}

				_currentNodeViewSettingsChanged = false;
			}
			catch (Exception)
			{
			}
		}
		#endregion Public Methods

		#region Private Properties

		private static ProjectManager CurrentProject => Manager.Instance.CurrentProject;
		private static IDatabase_ CurrentDatabase => CurrentProjectPart?.Database;
		private static IACPDatabase CurrentACPDatabase => CurrentDatabase?.ACPDatabase;
		private static ProjectPartManager CurrentProjectPart => CurrentProject?.ActivePart;

		private DataView CurrentDataSource
		{
			get
			{
				if (_gridControl.DataSource != null)
				{
					BindingSource bs = _gridControl.DataSource as BindingSource;
					if (bs != null)
					{
						return bs.DataSource as DataView;
					}
				}

				return null;
			}
			set
			{
				try
				{
					// The flag makes OnBandedGridView_CellValueChanged ignore value changes raised
					// while the source is rebound, so rebinding never writes into the changes
					// manager.
					_updatingDataGrid = true;

					_gridControl.BeginUpdate();
					_gridView.BeginUpdate();
					_gridView.BeginDataUpdate();

					// remove any existing columns prior to adding the new ones; otherwise we will get problems with the "Choose columns" window.
					foreach (GridBand band in _gridView.Bands)
					{
						band.Columns.Clear(); // guideline: remove columns first
					}

					_gridView.Bands.Clear();
					_gridView.Columns.Clear();

					// The cast selects the typed null for DataSource. Clearing the filter stops a
					// filter for the old columns from being applied to the new ones.
					_gridControl.DataSource = (BindingSource)null;
					_gridView.ActiveFilterString = null;
					if (value != null)
					{
						// The grid is always bound through a BindingSource. The CurrentDataSource
						// getter unwraps that BindingSource and returns null for any other kind of
						// source.
						BindingSource bs = new BindingSource(value, null);
						_gridControl.DataSource = bs;
					}

					// The grid has generated columns from the new source by this point, so the
					// per-column setup below sees the new set.
					foreach (GridColumn column in _gridView.Columns)
					{
						// We set this explicitly here because sometimes it was not set to
						// string type when column contains mixed numbers and text.
						if (column.ColumnType == typeof(string))
						{
							// Custom sort mode routes string columns through
							// OnGridView_CustomColumnSort. There, two values that both parse as
							// double compare numerically, so "10" sorts after "9". Any other pair
							// falls back to the default comparison.
							column.SortMode = ColumnSortMode.Custom;
						}

						// The "PnID" column gets a hypertext label built with the drawing-number
						// delimiter, so each drawing number in the cell is rendered as a link.
						if (column.FieldName.Equals("PnID"))
						{
							new GridViewUtils(AcPlant.DataViews.DataView.DrawingNumberDelimiter).SetRepositoryItemHypertextLabel(column, _gridControl);
						}
					}
				}
				finally
				{
					// The finally block ends all three updates and clears the flag even when
					// binding throws, so the grid never stays locked.
					_gridControl.EndUpdate();
					_gridView.EndDataUpdate();
					_gridView.EndUpdate();

					_updatingDataGrid = false;
				}
			}
		}
		
		/// <summary>
		/// Flag indicating if adding new non-graphical NPO objects is enabled.
		/// </summary>
		private bool IsAddingNGNPOEnabled
		{
			get
			{
				return _tabbedViewHandler != null && (
				(CurrentProjectPart.PartType == ProjectPartType.PID && (_tabbedViewHandler.ViewType == DataViewType.ProjectDataPP || (_tabbedViewHandler.ViewType == DataViewType.DrawingDataPP && CurrentProjectPart.SelectedDrawings.Count > 0))));
			}
		}

		/// <summary>
		/// Flag indicating if adding new graphical NPO objects is enabled.
		/// </summary>
		private bool IsAddingGNPOEnabled
		{
			get
			{
				return _tabbedViewHandler != null && (
				(CurrentProjectPart.PartType == ProjectPartType.PID && (_tabbedViewHandler.ViewType == DataViewType.ProjectDataPP || (_tabbedViewHandler.ViewType == DataViewType.DrawingDataPP && CurrentProjectPart.SelectedDrawings.Count > 0))));
			}
		}

		#endregion Private Properties

		#region Private Methods

		/// <summary>
		/// Creates settings storage options object.
		/// </summary>
		/// <returns>Option settings.</returns>
		private static OptionsLayoutGrid CreateSettingsStorageOptions()
		{
			OptionsLayoutGrid options = new OptionsLayoutGrid() { Columns = { StoreLayout = true }, StoreDataSettings = true };

			return options;
		}

		/// <summary>
		/// Determines if all the values in a column in all rows are empty.
		/// </summary>
		/// <param name="colName">The name of the col.</param>
		/// <returns>True if all the values in the col of all the rows are empty. false otherwise.</returns>
		private bool IsColumnEmpty(string colName)
		{
			// The loop goes over data row handles 0 to DataRowCount-1, which covers only rows that
			// pass the current filter.
			for (int rowIndex = 0; rowIndex < _gridView.DataRowCount; rowIndex++)
			{
				object val = _gridView.GetRowCellValue(rowIndex, colName);
				if (val != null)
				{
					if (!String.IsNullOrEmpty(val.ToString()))
					{
						return false;
					}
				}
			}

			return true;
		}

		public static ChangeLoggingSettings ChangeLoggingSettings => SettingsManager.Instance.ChangeLoggingSettings;

		/// <summary>
		/// Retrieves the Changelog revision database per PDM configuration and tries to connect to it.
		/// </summary>
		/// <param name="project">Current project.</param>
		/// <returns>Data table to the database.</returns>
		private static System.Data.DataTable GetRevisionsTable(ProjectManager project)
		{
			RevisionsHandler handler = GetRevisionsHandler(project);
			if (handler == null)
			{
				return null;
			}

			try
			{
				System.Data.DataTable table = handler.GetRevisionsTable();

				return table;
			}
			finally
			{
				// The handler is disposed once the table is read. The returned table is used on
				// its own afterwards.
				handler.Dispose();
			}
		}

		/// <summary>
		/// Retrieves the ChangeLog revision database per PDM configuration and tries to connect to it.
		/// </summary>
		/// <param name="project">Current project</param>
		/// <returns>Remote revisions database handler</returns>
		private static RevisionsHandler GetRevisionsHandler(ProjectManager project)
		{
			// The revisions handler uses the "ACPlantTools" folder under the project folder. Any
			// failure is logged and returns null, so change history is turned off without an error
			// dialog.
			string path = Path.Combine(project.ProjectFolder, "ACPlantTools");
			try
			{
				var handler = new RevisionsHandler(path, null, project.ProjectFolder, project.User, project.Password);
				Manager.RegisterRevisionDatabase(project, true);

				return handler;
			}
			catch (Exception e)
			{
				Log.Error("Revisions database unavailable, continuing without change history: " + e.Message, e);

				return null;
			}
		}

		/// <summary>
		/// Retrieves the ChangeLog processor for the LOG database.
		/// </summary>
		/// <returns>ChangeLog database processor or null.</returns>
		private static IADBProcessor GetChangeLogDbProcessor(ProjectManager project)
		{
			ChangeLog logHandler = new ChangeLog(project.ProjectFolder, project.User, project.Password);
			return logHandler.DbProcessor;
		}

		/// <summary>
		/// Retrieves the property change information creator that presents the change log information.
		/// </summary>
		/// <returns>Information creator or null.</returns>
		private static PropertyChangeInfoCreator GetPropertyChangeInfoCreator()
		{
			// Handlers are only created if the app does not forbid displaying change log history
			if (!ChangeLoggingSettings.IsHistoryIconInDataGridVisible)
			{
				return null; // No icons displayed, no need to create the objects
			}

			var table = GetRevisionsTable(Manager.Instance.CurrentProject);
			if (table == null)
			{
				return null;
			}

			var logDbProcessor = GetChangeLogDbProcessor(Manager.Instance.CurrentProject);
			var projectPart = Manager.Instance.CurrentProject.ActivePart.ProjectPart;
			var infoProvider = new ObjectChangeInfoProvider(logDbProcessor, projectPart, table)
			{
				SortHistoryNewToOld = ChangeLoggingSettings.ChangeLogOrder == 0
			};
			return new PropertyChangeInfoCreator(infoProvider);
		}

		/// <summary>
		/// Gets a PlantObjectId for an AqaDataRow at a specified row handle.
		/// </summary>
		/// <param name="rowHandle">Row handle specifying the database row.</param>
		/// <returns>PlantObjectId or an empty id.</returns>
		private PlantObjectId GetPlantObjectId(int rowHandle)
		{
			// A missing row yields a default-constructed id, which callers reject through IsNull
			// or IsValid.
			return _gridView.GetAqaDataRow(rowHandle)?.PlantObjectId ?? new PlantObjectId();
		}

		/// <summary>
		/// Updates the contents of the data in the grid control according to the specified tab.
		/// </summary>
		/// <param name="tabDefinition">Tab on which data will be displayed.</param>
		private void UpdateCurrentData(TabDefinition tabDefinition)
		{
			// BeginUpdate is called before the data source is swapped so that band and column
			// changes are painted once.
			_gridView.BeginUpdate();

			DataView adv = _tabbedViewHandler.GetData(_selectedNode);
			CurrentDataSource = adv;

			if (adv == null)
			{
				_gridView.EndUpdate();
				return;
			}

			// Some skins use a lot of space between rows
			if (!String.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
			{
				_gridControl.LookAndFeel.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
            }

			// needed here because of the explicite call to Refresh() later
			adv.RowsGenerated += OnDataSource_RowsGenerated;

			if (_gridView.Columns.Count > 0)
			{
				foreach (GroupDefinition groupDef in tabDefinition.Groups)
				{
					GridBand band = new GridBand()
					{
						Caption = groupDef.Name
					};
					_gridView.Bands.Add(band);

					if (_bandFont == null)
					{
						_bandFont = new Font(band.AppearanceHeader.Font, System.Drawing.FontStyle.Bold);
					}
					band.AppearanceHeader.Font = _bandFont;

					foreach (Property prop in groupDef.Properties)
					{
						if (prop is ClassProperty || prop is SpecialClassProperty || prop is AcadProperty)
						{
							BandedGridColumn col = _gridView.Columns.ColumnByFieldName(prop.Name);
							if (col != null)
							{
								col.Visible = true;
								col.OwnerBand = band;
							}
						}
						else if (prop is RelatedClassProperty)
						{
							RelatedClassProperty prop2 = (RelatedClassProperty)prop;
							BandedGridColumn col = _gridView.Columns.ColumnByFieldName(prop2.GetNameIncludingClassName());
							if (col != null)
							{
								col.Visible = true;
								col.OwnerBand = band;
							}
						}
					}
				}

				_gridView.BestFitColumns();
			}

			AqaDataTable dt = adv.Table;
			if (dt == null)
			{
				_gridView.EndUpdate();
				return;
			}

			// CustomRowCellEdit is detached while the columns and repository items are rebuilt and
			// re-attached at the end. This stops it from running against half-initialised columns
			// or cleared repository items.
			_gridView.CustomRowCellEdit -= OnGridView_CustomRowCellEdit;
			// The history creator must exist before adv.Refresh(), because
			// OnDataSource_RowsGenerated returns early when it is null.
			_propertyChangeInfoCreator = GetPropertyChangeInfoCreator();
			adv.Refresh(); // Trigger a refresh method for the dataview
			// Clearing the repository items drops the editors of the previous tab. The two shared
			// list editors are then recreated and registered with the grid.
			_gridControl.RepositoryItems.Clear();
			_pnpidListRepositoryItem = new RepositoryItemPnPidListEdit();
			_gridControl.RepositoryItems.Add(_pnpidListRepositoryItem);
			_tagListRepositoryItem = new RepositoryItemTagListEdit();
			_gridControl.RepositoryItems.Add(_tagListRepositoryItem);

			// Column captions must be set manually, otherwise they would be treated as expressions
			for (int i = 0; i < _gridView.Columns.Count; i++)
			{
				_gridView.Columns[i].Caption = dt.Columns[i].Caption;
			}

			// Initialization of the property acquisition columns
			foreach (System.Data.DataColumn col in dt.Columns)
			{
				AqaDataColumn dataCol = col as AqaDataColumn;
				if (dataCol != null)
				{
					BandedGridColumn column = _gridView.Columns.ColumnByFieldName(dataCol.ColumnName);
					if (column != null)
					{
						column.Tag = dataCol;

						LinkTypeColumn linkType = _tabbedViewHandler.GetColumnLinkType(dataCol);
						if (linkType != LinkTypeColumn.None)
						{
							Image image = null;
							if (linkType == LinkTypeColumn.Linked)
							{
								image = PlantToolsResources.LinkedPropertyImage;
							}
							if (linkType == LinkTypeColumn.Mapped)
							{
								image = PlantToolsResources.MappedPropertyImage;
							}
							if (linkType == LinkTypeColumn.Extension)
							{
								image = PlantToolsResources.ExtensionPropertyImage;
							}
							column.ImageOptions.Image = image;
						}
						else if (dataCol.IsAcquisitionColumn)
						{
							column.ImageOptions.Image = PlantToolsResources.AcquisitionPropertyImage;
						}
					}
				}
			}

			// Saved layout is applied after bands and captions exist, and the false argument means
			// missing settings do not reset widths. The best-fit widths from above then stay.
			LoadDataGridViewColumnsSettings(false);

			UpdateColumnsVisibility();

			// This EndUpdate matches the BeginUpdate at the top on this path. The two early
			// returns above end the update themselves.
			_gridView.EndUpdate();

			_gridView.CustomRowCellEdit += OnGridView_CustomRowCellEdit;
		}

		/// <summary>
		/// Escapes a text string that would be otherwise treated as expression.
		/// </summary>
		/// <param name="text">Text to escape</param>
		/// <returns>Escaped text</returns>
		private string EscapeText(string text)
		{
			// Doubling '&' makes it display literally instead of underlining the next character.
			return text.Replace("&", "&&");
		}

		/// <summary>
		/// Gets the plant object id for the underlying data row of the grid view.
		/// </summary>
		/// <param name="rowHandle">Row handle specifying the DevExpress data row.</param>
		/// <returns>
		/// Plant object id.
		/// Empty plant object id in case of error.
		/// </returns>
		private PlantObjectId GetObjectId(int rowHandle)
		{
			AqaDataRow dr = _gridView.GetAqaDataRow(rowHandle);
			if (dr != null)
			{
				return dr.PlantObjectId;
			}

			return PlantObjectId.Null;
		}

		/// <summary>
		/// Checks if the cell is read-only.
		/// </summary>
		/// <param name="cell">Grid cell.</param>
		/// <returns>True if the cell is read-only false otherwise.</returns>
		private bool IsCellReadOnly(GridCell cell)
		{
			return IsCellReadOnly(cell.RowHandle, cell.Column);
		}

		private bool IsCellReadOnly(int rowHandle, GridColumn gridCol)
		{
			if (_gridView.IsValidRowHandle(rowHandle) && gridCol != null)
			{
				AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(rowHandle);
				if (aqaDataRow != null)
				{
					DataView cur = CurrentDataSource;
					string columnName = gridCol.FieldName;
					AqaDataColumn column = (AqaDataColumn)cur.Table.Columns[columnName];
					return IsCellReadOnly(aqaDataRow, column);
				}
			}

			return false;
		}

		/// <summary>
		/// Checks if the cell is read-only.
		/// </summary>
		/// <param name="aqaDataRow">Aqa data row.</param>
		/// <param name="column">Aqa data column.</param>
		/// <returns>True if the cell is read-only false otherwise.</returns>
		private bool IsCellReadOnly(AqaDataRow aqaDataRow, AqaDataColumn column)
		{
			// A missing row or column counts as read-only, so callers skip the cell.
			if (aqaDataRow == null || column == null)
			{
				return true;
			}

			if (column.ReadOnly)
			{
				return true;
			}

			// Related, tag, "To" and "From" columns are never editable here, whatever the column's
			// ReadOnly flag says.
			if (column.IsRelatedColumn || column.IsTagColumn ||
				column.ColumnName == "To" || column.ColumnName == "From")
			{
				return true;
			}

			// A property whose acquisition mode is Forced is treated as read-only for cut, paste
			// and the reset menu items.
			if (CurrentProjectPart.ChangesManager.GetAcquisitionMode(aqaDataRow.PlantObjectId,
				 column.ColumnName.GetUndecoratedColumnName()) == AcquisitionMode.Forced)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Pastes a value read from clipboard on the underlying data of the grid view
		/// on a specified cell.
		/// </summary>
		/// <param name="rowHandle">Row handle specifying the target data cell row.</param>
		/// <param name="gridColumn">
		/// Grid column specifing the target data cell column.
		/// It will be used to obtain the column containing the aqaDataTable.
		/// </param>
		/// <param name="text">Text obtained by pasting from clipboard.</param>
		private void PasteValue(int rowHandle, GridColumn gridColumn, String text)
		{
			DataView cur = CurrentDataSource;
			AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(rowHandle);
			if (aqaDataRow != null && gridColumn != null)
			{
				string columnName = gridColumn.FieldName;
				AqaDataColumn column = (AqaDataColumn)cur.Table.Columns[columnName];
				PasteValue(aqaDataRow, column, text);
			}
		}

		/// <summary>
		/// Pastes a value read from clipboard on the underlying data of the grid view
		/// on a specified cell.
		/// </summary>
		/// <param name="aqaDataRow">Target data row.</param>
		/// <param name="column">Target data column.</param>
		/// <param name="text">Text obtained by pasting from clipboard.</param>
		private void PasteValue(AqaDataRow aqaDataRow, AqaDataColumn column, String text)
		{
			DataView cur = CurrentDataSource;
			if (aqaDataRow != null && column != null)
			{
				string columnName = column.ColumnName;
				if (!IsCellReadOnly(aqaDataRow, column))
				{
					// Text that does not match the column's data type is silently dropped, and the
					// cell keeps its value.
					if (text.IsDataTypeMatch(cur.Table.Columns[columnName].DataType))
					{
						CurrentProject.ActivePart.ChangesManager.SetNewData(aqaDataRow, columnName, text, ChangeSource.PropertiesPalette, null);
					}
				}
			}
		}

		/// <summary>
		/// Gets a flag that indicates that if the focused cell is read-only.
		/// </summary>
		/// <returns>True if the focused cell is read-only or false otherwise.</returns>
		private bool IsFocusedCellReadOnly()
		{
			return IsCellReadOnly(_gridView.FocusedRowHandle, _gridView.FocusedColumn);
		}

		/// <summary>
		/// Determines if pasting the contents of the clipboard is allowed for the currently selected cells.
		/// </summary>
		/// <returns>Is pasting allowed or not.</returns>
		private bool IsPasteAllowed()
		{
			if (Clipboard.ContainsText())
			{
				string text = Clipboard.GetText();
				GridCell[] cells = _gridView.GetSelectedCells();
				if (cells != null)
				{
					if (cells.Length != 0)
					{
						for (int i = 0; i < cells.Length; i++)
						{
							GridCell cell = cells[i];
							DataView cur = CurrentDataSource;
							AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(cell.RowHandle);
							if (aqaDataRow != null)
							{
								string columnName = cell.Column.FieldName;
								AqaDataColumn column = (AqaDataColumn)cur.Table.Columns[columnName];
								if (!IsCellReadOnly(aqaDataRow, column))
								{
									if (text.IsDataTypeMatch(cur.Table.Columns[columnName].DataType))
									{
										return true;
									}
								}
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Handles reset value
		/// </summary>
		/// <returns>Allowed or not.</returns>
		private bool IsResetValueAllowed()
		{
			// Reset is offered only for one selected, placed, editable object whose property has a
			// recorded changed value.
			if (GetSelectedObjectIds().Count != 1)
			{
				return false;
			}

			if (_gridView.FocusedColumn == null || !_gridView.IsValidRowHandle(_gridView.FocusedRowHandle))
			{
				return false;
			}

			if (IsFocusedCellReadOnly())
			{
				return false;
			}

			var focusedObjId = GetCurrentObjectId();
			if (!focusedObjId.IsValid || focusedObjId.IsNotPlaced)
			{
				return false;
			}

			PropertyDataChange chng = CurrentProjectPart.ChangesManager.GetPropertyDataChange(focusedObjId, GetPropertyNameForColumn(_gridView.FocusedColumn));
			if (chng == null)
			{
				return false;
			}

			if (!chng.IsValueChanged)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the link configurations corresponding to the current cell.
		/// </summary>
		/// <returns>List containing the link configurations of the current cell.</returns>
		private List<ILinkConfigurationHandler> GetCurrentCellLinkConfigurations()
		{
			List<ILinkConfigurationHandler> currentCellLinkConfigs = new List<ILinkConfigurationHandler>();

			if (_gridView.FocusedColumn == null)
			{
				return currentCellLinkConfigs;
			}

			PlantObjectId currentObjId = GetCurrentObjectId();
			if (currentObjId.IsNull)
			{
				return currentCellLinkConfigs;
			}

			AqaDataColumn adc = _gridView.FocusedColumn.Tag as AqaDataColumn;
			if (adc == null)
			{
				return currentCellLinkConfigs;
			}

			// Related columns show values of another object, so no link configurations are offered
			// for them.
			if (adc.IsRelatedColumn) // ex. PnID for Equipment in Process Instrumentation
			{
				return currentCellLinkConfigs;
			}

			string propertyName = adc.ColumnName.GetUndecoratedColumnName();
			string objectClassName = CurrentProjectPart.Database.GetObjectClassName(currentObjId);

			LinkConfigurationsManager lcm = CurrentProject.LinksManager;
			if (lcm != null)
			{
				foreach (ILinkConfigurationHandler lc in lcm.LinkConfigurationHandlers)
				{
					// A link applies only when it is ready to display, its class is related to the
					// object's class, and it links this property.
					if (lc.LinkStatus.Status == Status.GoodToDisplay &&
						CurrentProjectPart.Database.AreClassesRelated(lc.ClassName, objectClassName) &&
					    lc.IsClassPropertyLinked(propertyName))
					{
						currentCellLinkConfigs.Add(lc);
					}
				}
			}

			return currentCellLinkConfigs;
		}

		/// <summary>
		/// Verifies that the ACPDatabase exists and asks the user for permission if it has to be created.
		/// </summary>
		private void CheckCreateACPDatabaseForNPO()
		{
			if (CurrentACPDatabase == null)
			{
				string msg = CurrentProjectPart.PartType == ProjectPartType.PID
								 ? PlantToolsResources.Msg_PID_ACPDatabaseCreation
								 : PlantToolsResources.Msg_P3D_ACPDatabaseCreation;

				string mainInstr = PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_MainInstruction;

				// The ACP database is created only after the user confirms. If creation fails,
				// CurrentACPDatabase stays null and AddOwnedNPO returns.
				if (GenericDialog.ShowYNQuestion(138, this, mainInstr, msg) != DialogResult.Yes)
				{
					return;
				}

				try
				{
					Cursor.Current = Cursors.WaitCursor;
					CurrentProjectPart.CreateACPDatabase();
				}
				catch (Exception ex)
				{
					string errorDialogMessage = CurrentProjectPart.PartType == ProjectPartType.PID
													? PlantToolsResources.Msg_PID_FailedToCreateACPDatabase
													: PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;

					GenericDialog.ShowError(139, this, PlantToolsResources.ErrorText, errorDialogMessage, ex);
					Log.Error(ex.Message, ex);
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Opens the add NPO dialog with selections prepopulated based on availability.
		/// </summary>
		/// <param name="addGraphicalObject">Flag indicating if it is a graphical object or not.</param>
		private void AddOwnedNPO(bool addGraphicalObject)
		{
			CheckCreateACPDatabaseForNPO();

			if (CurrentACPDatabase == null)
			{
				return;
			}

			PlantObjectId parentObjId = GetCurrentObjectId();
			if (parentObjId.IsNull)
			{
				return;
			}

			NPOUtils.LaunchAddNPODialog(CurrentProjectPart, parentObjId, addGraphicalObject);
		}

		/// <summary>
		/// Updates the table of having the changed related object.
		/// </summary>
		/// <param name="dt">Changed data table.</param>
		/// <param name="objIds">Changed object ids.</param>
		private void UpdateRelatedObjectsData(AqaDataTable dt, List<PlantObjectId> objIds)
		{
			foreach (AqaDataRow row in dt.Rows)
			{
				TabbedViewHandler.RelatedPropertiesInfo rpi = row.Tag as TabbedViewHandler.RelatedPropertiesInfo;

				if (rpi == null || rpi.Groups.Count == 0)
				{
					continue; // There are no groups with related id list or this is a related id column
				}

				foreach (TabbedViewHandler.RelatedPropertiesGroup group in rpi.Groups)
				{
					if (group == null)
					{
						continue;
					}

					// Related properties are refreshed only when the group's selected object is
					// among the changed ids.
					if (group.SelectedId.IsValid && objIds.Contains(group.SelectedId))
					{
						// Update related properties through an accessor
						group.UpdatePropertiesValues();
					}
				}
			}
		}

		/// <summary>
		/// Finds the handle corresponding to a grid row containing an aqaDataRow containing the PlantObjectId.
		/// </summary>
		/// <param name="objId">PlantObjectId to find the handle for.</param>
		/// <returns>Row handle or <c>GridControl.InvalidRowHandle</c> if the object id has not been found.</returns>
		private int FindRowHandle(PlantObjectId objId)
		{
			int targetHandle = GridControl.InvalidRowHandle;

			for (int rowHandle = 0; rowHandle < _gridView.DataRowCount; rowHandle++)
			{
				AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(rowHandle);
				// Rows are matched by RowId only, using a linear scan over the filtered data rows.
				if (aqaDataRow != null && aqaDataRow.RowId == objId.RowId)
				{
					targetHandle = rowHandle;
					break;
				}
			}

			return targetHandle;
		}

		/// <summary>
		/// Gets the real name of the property associated with the current column.
		/// This method takes into account columns associated with related object properties.
		/// </summary>
		/// <param name="gridColumn">Grid column</param>
		/// <returns>Name of the property associated with <paramref name="gridColumn"/>.</returns> 
		private string GetPropertyNameForColumn(GridColumn gridColumn)
		{
			if (gridColumn == null)
			{
				return null;
			}

			AqaDataColumn plantColumn = gridColumn.Tag as AqaDataColumn;
			if (plantColumn == null)
			{
				return gridColumn.FieldName;
			}

			if (!String.IsNullOrEmpty(plantColumn.SourceObjectProperty))
			{
				return plantColumn.SourceObjectProperty;
			}

			return gridColumn.FieldName;
		}

		/// <summary>
		/// Handles reset the value per parameter.
		/// </summary>
		private void ResetValue(Func<PropertyDataChange, object> getValue)
		{
			var focusedRow = _gridView.FocusedRowHandle;
			AqaDataRow focusedAqaDataRow = _gridView.GetAqaDataRow(focusedRow);

			var focusedObjId = GetCurrentObjectId();
			PropertyDataChange chng = CurrentProjectPart.ChangesManager.GetPropertyDataChange(focusedObjId, GetPropertyNameForColumn(_gridView.FocusedColumn));
			string propertyName = GetPropertyNameForColumn(_gridView.FocusedColumn);

			// The chosen value (database or old) is written back as a new change to the focused
			// property.
			CurrentProject.ActivePart.ChangesManager.SetNewData(focusedAqaDataRow, propertyName, getValue(chng), ChangeSource.PropertiesPalette, null);
			return;
		}

		/// <summary>
		/// Applies a filter on top of the existing one.
		/// </summary>
		/// <param name="filter">Filter string</param>
		private void ApplyFilter(string filter)
		{
			try
			{
				string oldFilter = _gridView.ActiveFilterString;
				// The new condition is combined with the existing filter, so repeated
				// filter-by-selection narrows the rows further.
				_gridView.ActiveFilterString = oldFilter.CombineFilters(filter);
			}
			catch (Exception ex)
			{
				Log.Error("[ApplyFilter] - caught exception", ex);

				string incorrectFilterMessage = PlantToolsResources.Msg_InvalidFilter_MainInstruction;
				string incorrectFilterDescription0 = PlantToolsResources.Msg_InvalidFilter_Content0;

				var descriptions = new List<string> { incorrectFilterDescription0 };
				string message = String.Join("|", descriptions);
				GenericDialog.ShowError(140, incorrectFilterMessage, message, ex);

				Log.Error(message);
			}
		}

		/// <summary>
		/// Updates the current cell repository item to the "new"
		/// currently focused editor.
		/// </summary>
		/// <remarks>
		/// This method is a workaround to allow updating of the related data in the editor
		/// </remarks>
		private void UpdateCurrentCellRepositoryItem()
		{
			try
			{
				// check that we have a valid cell, etc.
				if (_gridView.FocusedRowHandle == GridControl.InvalidRowHandle || _gridView.FocusedColumn == null)
				{
					return;
				}

				AqaDataColumn aqaDataColumn = _gridView.FocusedColumn.Tag as AqaDataColumn;
				if (aqaDataColumn == null)
				{
					return;
				}

				RepositoryItem ri = null;

				// current item in the cell
				var gridViewInfo = _gridView.GetViewInfo() as GridViewInfo;
				if (gridViewInfo != null)
				{
					GridRowInfo rowInfoAtHandle = gridViewInfo.RowsInfo.FindRow(_gridView.FocusedRowHandle);
					if (rowInfoAtHandle is GridDataRowInfo cellInfoAtHandle)
					{
						// The editor is taken from the drawn cell's view info. If the row is not
						// currently drawn, nothing is updated.
						ri = cellInfoAtHandle.Cells[_gridView.FocusedColumn].Editor;
					}
				}


				if (ri == null)
				{
					return;
				}

				RelatedClassProperty relatedClassProperty = aqaDataColumn.Tag as RelatedClassProperty;

				// The column is always from the first updatable related group. First get the selected related properties group (may be null), then find the property id of what is selected
				if (relatedClassProperty != null)
				{
					AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
					if (aqaDataRow != null)
					{
						TabbedViewHandler.RelatedPropertiesInfo rpi = aqaDataRow.Tag as TabbedViewHandler.RelatedPropertiesInfo;
						if (rpi != null)
						{
							var group = rpi.FindGroup(relatedClassProperty.RelatedClassName);
							if (group != null)
							{
								if (aqaDataColumn.IsAcquisitionColumn)
								{
									RepositoryItemAcquisitionEdit acquisitionRi = ri as RepositoryItemAcquisitionEdit;
									if (acquisitionRi != null)
									{
										acquisitionRi.SetData(new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relatedClassProperty.Name));
									}
									else
									{
										RepositoryItemAcquisitionListEdit listAcquisitionRi = ri as RepositoryItemAcquisitionListEdit;
										if (listAcquisitionRi != null)
										{
											listAcquisitionRi.SetData(new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relatedClassProperty.Name));
										}
									}
								}
								else if (aqaDataColumn.IsTagColumn)
								{
									var tagEditorRepo = ri as RepositoryItemObjectTagEdit;
									if (tagEditorRepo != null)
									{
										// The accessor object dictates the availability of the editor.
										tagEditorRepo.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, group.SelectedId, relatedClassProperty.Name);
									}
								}
							}
						}
					}
				}
				else if (aqaDataColumn.IsAcquisitionColumn)
				{
					RepositoryItemAcquisitionEdit acquisitionRi = ri as RepositoryItemAcquisitionEdit;
					if (acquisitionRi != null)
					{
						PlantObjectId plantObjectId = GetCurrentObjectId();
						acquisitionRi.SetData(new AcquisitionAccessor(CurrentProjectPart, plantObjectId, GetPropertyNameForColumn(_gridView.FocusedColumn)));
					}
					else
					{
						RepositoryItemAcquisitionListEdit listAcquisitionRi = ri as RepositoryItemAcquisitionListEdit;
						if (listAcquisitionRi != null)
						{
							PlantObjectId plantObjectId = GetCurrentObjectId();
							listAcquisitionRi.SetData(new AcquisitionAccessor(CurrentProjectPart, plantObjectId, GetPropertyNameForColumn(_gridView.FocusedColumn)));
						}
					}
				}
				else if (aqaDataColumn.IsTagColumn)
				{
					var tagEditorRepo = ri as RepositoryItemObjectTagEdit;
					if (tagEditorRepo != null)
					{
						PlantObjectId plantObjectId = GetCurrentObjectId();
						tagEditorRepo.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, plantObjectId, GetPropertyNameForColumn(_gridView.FocusedColumn));
					}
				}
			}
			catch
			{
				// do not crash for any reason here. The call should only be called "on-demand" if needed, not to crash the data grid view
			}
		}

		/// <summary>
		/// Handles mouse wheel events over the grid control.
		/// </summary>
		/// <param name="sender">Grid control that scrolled.</param>
		/// <param name="e">Event arguments.</param>
		/// <remarks>
		/// We need to close the cell editor because the grid control contains a pop-up window that
		/// follows the grid scrolling. If the cell editor is open, it could end up in weird loop.
		/// </remarks>
		private void OnGridControl_MouseWheel(object sender, MouseEventArgs e)
		{
			((GridControl)sender).FocusedView.CloseEditor();
		}

		/// <summary>
		/// Handles the RowCellStyle event of the gridView control that is used
		/// to color cells according to the change status of the property values.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">
		/// The RowCellStyleEventArgs instance containing the event data.
		/// </param>
		private void OnBandedGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
		{
			// No idea why this event occurs two times with values -2147483648 and -2147483647,
			// but anyway, do not do nothing in those cases.
			if (e.RowHandle < 0)
			{
				return;
			}

			if (CurrentProject?.ActivePart == null)
			{
				return;
			}

			AqaDataRow adr;
			var gridRow = _gridView.GetRow(e.RowHandle) as AqaRowView;
			if (gridRow == null)
			{
				return;
			}

			adr = gridRow.Row as AqaDataRow;
			if (adr == null)
			{
				return;
			}

			// default read-only, alternating shading
			var backColor = Color.Empty;

			if (e.Column.ReadOnly)
			{
				Skin currentSkin = CommonSkins.GetSkin(_gridControl.LookAndFeel);
				backColor = currentSkin.Colors["DisabledControl"];
				e.Appearance.ForeColor = currentSkin.Colors["DisabledText"];
			}

			var plantCol = e.Column.Tag as AqaDataColumn;
			if (plantCol != null && plantCol.IsRelatedColumn) // ex. PnID for Equipment in Process Instrumentation
			{
				// Default is related property group is empty or there is one but property value is not set
				RelatedClassProperty rcProp = plantCol.Tag as RelatedClassProperty;
				if (rcProp != null)
				{
					TabbedViewHandler.RelatedPropertiesInfo rpi = adr.Tag as TabbedViewHandler.RelatedPropertiesInfo;
					if (rpi != null)
					{
						TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(rcProp.RelatedClassName);
						if (group != null)
						{
							// A related PnPID column is shaded grey unless the group uses PnPID as
							// its tag-or-id list property.
							if (rcProp.Name == "PnPID" && rcProp.Name != group.TagOrIdListProperty)
							{
								backColor = Color.LightGray;
							}
							else
							{
								if (group.SelectedId.IsValid)
								{
									ChangeStatus cs = CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(group.SelectedId, rcProp.Name);
									if (cs != ChangeStatus.None)
									{
										backColor = Manager.Instance.GetStatusColor(cs);
									}
								}
							}
						}
						else
						{
							// Related property group is empty.
							backColor = Color.LightGray;
						}
					}
					else
					{
						// No data available.
						backColor = Color.LightGray;
					}
				}
			}
			else
			{
				string propertyName = GetPropertyNameForColumn(e.Column);
				ChangeStatus cs = CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(adr.PlantObjectId, propertyName);
				if (cs != ChangeStatus.None)
				{
					backColor = Manager.Instance.GetStatusColor(cs);
					// The foreground is set to a colour that contrasts with the status colour, so
					// text stays readable on highlighted cells.
					e.Appearance.ForeColor = backColor.ContrastColor();
				}
			}

			e.Appearance.BackColor = backColor;

			// Make the NPO values stand out with their per-type colors
			if (adr.PlantObjectId.IsGraphicalNotPlaced)
			{
				e.Appearance.ForeColor = adr.PlantObjectId.IsInXmlDataCache ? _gnpoNiColor : _gnpoColor;
			}
			else if (adr.PlantObjectId.IsNonGraphicalNotPlaced)
			{
				e.Appearance.ForeColor = adr.PlantObjectId.IsInXmlDataCache ? _ngnpoNiColor : _ngnpoColor;
			}

			// Selected cells other than the focused cell get a selection tint. This is blended
			// with any status colour so that the highlight stays visible.
			if (_gridView.IsCellSelected(e.RowHandle, e.Column))
			{
				if (_gridView.FocusedRowHandle != e.RowHandle || _gridView.FocusedColumn != e.Column)
				{
					if (e.Appearance.BackColor.IsEmpty)
					{
						e.Appearance.BackColor = ColorUtils.CellSelectionColor;
					}
					else
					{
						e.Appearance.BackColor = ColorUtils.ComputeSelectionColor(e.Appearance.BackColor, ColorUtils.CellSelectionColor);
					}
				}
			}
		}

		/// <summary>
		/// Handles the CustomColumnDisplayText event of the gridView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">
		/// The DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventArgs instance
		/// containing the event data.
		/// </param>
		private void OnBandedGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
		{
		}

		/// <summary>
		/// Handles the KeyDown event of the gridView control to input/remove values in multiple rows.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">
		/// The System.Drawing.KeyEventArgs instance containing the event data.
		/// </param>
		private void OnBandedGridView_KeyDown(object sender, KeyEventArgs e)
		{
			// Marking Escape as handled stops the grid from processing the key further.
			if (e.KeyCode == Keys.Escape) // Clears the textbox when the user hits the ESC key.
			{
				e.Handled = true;
			}

			// Delete clears all selected editable cells in one batch, so the changes manager
			// receives them as a single operation. Only the grid column's ReadOnly flag is checked
			// here, not the acquisition or related-column rules.
			if (e.KeyCode == Keys.Delete)
			{
				GridCell[] cells = _gridView.GetSelectedCells();
				List<ObjectPropertyChangeData> propertyChanges = new List<ObjectPropertyChangeData>();
				foreach (GridCell cell in cells)
				{
					if (cell.Column.ReadOnly) // To avoid exceptions.
					{
						continue;
					}

					AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(cell.RowHandle);
					if (aqaDataRow != null)
					{
						string columnName = GetPropertyNameForColumn(cell.Column);
						propertyChanges.Add(new ObjectPropertyChangeData(aqaDataRow.PlantObjectId, columnName, DBNull.Value, ChangeSource.PropertiesPalette, null));
					}
				}

				if (propertyChanges.Count > 0)
				{
					CurrentProject.ActivePart.ChangesManager.SetNewDataBatch(propertyChanges, PlantObjectId.Null);
				}
			}
		}

		/// <summary>
		/// Handles the CustomDrawRowIndicator event of the _gridView control that can be used
		/// to draw custom indicators to graphically emphasize modified property values.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">
		/// The DevExpress.Utils.DrawEventArgs instance containing the event data.
		/// </param>
		private void OnBandedGridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
		{
			GridView view = sender as GridView;

			if (e.Info.IsRowIndicator && view.IsValidRowHandle(e.RowHandle))
			{
				try
				{
					PlantObjectId objId = GetObjectId(e.RowHandle);
					if (!objId.IsValid)
					{
						return;
					}

					// Keep the original indicator which will draw on the colored background
					e.Painter.DrawObject(e.Info);

					e.Handled = true; // handled

					// Use the PDM status of the object for the row to compute the indicator color
					Color color = Color.Empty;
					ChangeStatus overallStatus = ChangeStatus.None;

					// The indicator colour comes from the highest change status over all
					// non-related columns of the row. This depends on ChangeStatus values being
					// ordered by severity.
					for (int colHandle = 0; colHandle < _gridView.Columns.Count; colHandle++)
					{
						string propName = _gridView.Columns[colHandle].FieldName;
						ChangeStatus cs = ChangeStatus.None;
						try
						{
							AqaDataColumn aqaDataColumn = _gridView.Columns[colHandle].Tag as AqaDataColumn;
							if (aqaDataColumn == null || !aqaDataColumn.IsRelatedColumn)
							{
								cs = CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(objId, propName);
							}
						}
						catch (Exception)
						{
							// ignore any error
						}

						if (overallStatus < cs)
						{
							overallStatus = cs;
						}
					}

					if (overallStatus != ChangeStatus.None)
					{
						color = Manager.Instance.GetStatusColor(overallStatus);
					}

					using (SolidBrush brush = new SolidBrush(color))
					{
						Rectangle crect = new Rectangle(e.Bounds.X,
														e.Bounds.Y,
														e.Bounds.Width - 1,
														e.Bounds.Height - 1);

						e.Graphics.FillRectangle(brush, crect);
					}

					Size imgSz = ImageCollection.GetImageListSize(e.Info.ImageCollection);
					Rectangle rf = e.Bounds;
					// The image is centred in the indicator bounds. For example, a 16-pixel image
					// in a 40-pixel-wide cell is drawn at X + 12.
					ImageCollection.DrawImageListImage(e.Cache,
													  e.Info.ImageCollection,
													  e.Info.ImageIndex,
													  new Rectangle(rf.X + (rf.Width - imgSz.Width) / 2,
																	rf.Y + (rf.Height - imgSz.Height) / 2,
																	imgSz.Width,
																	imgSz.Height));
				}
				catch (Exception)
				{
				}
			}
		}

		private void OnBandedGridView_ShownEditor(object sender, EventArgs e)
		{
			PopupBaseEdit popupEditor = _gridView.ActiveEditor as PopupBaseEdit;
			if (popupEditor == null)
			{
				return;
			}

			// The handler is removed before it is added, so a reused editor is never subscribed
			// twice.
			popupEditor.Closed -= OnCellPopupEditor_Closed;
			popupEditor.Closed += OnCellPopupEditor_Closed;
		}

		private void OnCellPopupEditor_Closed(object sender, ClosedEventArgs e)
		{
			if (e.CloseMode != PopupCloseMode.Normal)
			{
				return;
			}
		    
			// PostEditor is deferred until the popup has finished closing. The value chosen in the
			// popup is then committed by a normal close, but not by a cancel.
			BeginInvoke(new MethodInvoker(() =>
			    {
			        try
			        {
			            _gridView.PostEditor();
			        }
			        catch(Exception ex1)
			        {
			            Log.Error("[OnCellPopupEditor_Closed]", ex1);
			        }
			    }));

		}

		/// <summary>
		/// Occurs after the value of a cell has been modified.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">A DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs that contains the event data.</param>
		private void OnBandedGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			// Value changes raised while CurrentDataSource is being rebound are ignored and never
			// written to the changes manager.
			if (_updatingDataGrid)
			{
				return;
			}

			if (e.RowHandle < 0)
			{
				return;
			}

			if (CurrentProject == null || CurrentProject.ActivePart == null)
			{
				return;
			}

			AqaDataColumn aqaDataColumn = e.Column.Tag as AqaDataColumn;
			if (aqaDataColumn != null)
			{
				AqaRowView rv = _gridView.GetRow(e.RowHandle) as AqaRowView;
				if (rv != null)
				{
					AqaDataRow aqaDataRow = rv.Row as AqaDataRow;
					if (aqaDataRow != null)
					{
						// Related-class columns are written to the related group's selected
						// object, not to this row's object. A PnPID column is never written here.
						RelatedClassProperty relatedClassProperty = aqaDataColumn.Tag as RelatedClassProperty;
						if (relatedClassProperty != null) // It is a related class property - PnId; Relation Manager is not taking care of it since we are not modifying the column directly
						{
							TabbedViewHandler.RelatedPropertiesInfo rpi = aqaDataRow.Tag as TabbedViewHandler.RelatedPropertiesInfo;
							if (rpi != null)
							{
								TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relatedClassProperty.RelatedClassName);
								if (group != null)
								{
									if (relatedClassProperty.Name != "PnPID")
									{
										if (group.SelectedId.IsValid)
										{
											// I need to get the current value in memory here, cannot rely on e.OldValue since it doesn't include the production value
											object oldValue = CurrentProject.ActivePart.ChangesManager.GetObjectProperty(@group.SelectedId, relatedClassProperty.Name);

											try
											{
												CurrentProject.ActivePart.ChangesManager.SetNewData(@group.SelectedId, relatedClassProperty.Name, e.Value,
												 ChangeSource.PropertiesPalette, null);
											}
											catch (Exception ex)
											{
												// Restore PDM cell value to SW value
												try
												{
													// Restoring the value writes into the row again. Any
													// error from that restore is swallowed so that the
													// original error is still reported.
													aqaDataRow[e.Column.FieldName] = oldValue;
												}
												catch (Exception)
												{
													// Ignore
												}

												Log.Error("[On_bandedGridView_CellValueChanged] - exception caught", ex);

												// DeniedAccess and NotFound show a separate dialog
												// id from other PDMException types. Every other
												// exception type gets a third id.
												if (ex is PDMException)
												{
													PDMException pdmEx = (PDMException)ex;
													if (pdmEx.ErrorType == PDMErrorType.DeniedAccess ||
														pdmEx.ErrorType == PDMErrorType.NotFound)
													{
														GenericDialog.ShowError(141, this, PlantToolsResources.ErrorText, ex.Message, ex);
														Log.Error(ex.Message, ex);
													}
													else
													{
														GenericDialog.ShowError(142, this, PlantToolsResources.ErrorText, ex.Message, ex);
														Log.Error(ex.Message, ex);
													}
												}
												else
												{
													GenericDialog.ShowError(143, this, PlantToolsResources.ErrorText, ex.Message, ex);
													Log.Error(ex.Message, ex);
												}
											}
										}
									}
								}

								// NOTE: we skip on the related Ids list for the same reasons we skip tags:
								// - When the changes manager data is committed, the relations manager takes
								// care of making any needed updates in the related object data;
								// - The data in the main or main table won't (cannot) be updated without
								// forcing a full refresh.
							}
						}
						else
						{
							string columnName = e.Column.FieldName;
							string propertyName = GetPropertyNameForColumn(e.Column);

							// I need to get the current value in memory here, cannot rely on e.OldValue since it doesn't include the production value
							object oldValue = CurrentProject.ActivePart.ChangesManager.GetObjectProperty(aqaDataRow.PlantObjectId, propertyName);

							try
							{
								CurrentProject.ActivePart.ChangesManager.SetNewData(aqaDataRow, columnName, e.Value, ChangeSource.PropertiesPalette, null);
							}
							catch (Exception ex)
							{
								// Restore PDM cell value to SW value
								try
								{
									aqaDataRow[columnName] = oldValue;
								}
								catch (Exception)
								{
									// Ignore
								}

								Log.Error("[On_bandedGridView_CellValueChanged] - exception caught", ex);

								if (ex is PDMException)
								{
									PDMException pdmEx = (PDMException)ex;
									if (pdmEx.ErrorType == PDMErrorType.DeniedAccess ||
										pdmEx.ErrorType == PDMErrorType.NotFound)
									{
										GenericDialog.ShowError(144, this, PlantToolsResources.ErrorText, ex.Message, ex);
										Log.Error(ex.Message, ex);
									}
									else
									{
										GenericDialog.ShowError(145, this, PlantToolsResources.ErrorText, ex.Message, ex);
										Log.Error(ex.Message, ex);
									}
								}
								else
								{
									GenericDialog.ShowError(146, this, PlantToolsResources.ErrorText, ex.Message, ex);
									Log.Error(ex.Message, ex);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks if the active editor has to be shown depending on the attribute IsReadOnly
		/// (this must be set to support cell selection with Ctrl+Click Or Ctrl+A).
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">A System.ComponentModel.CancelEventArgs that contains the event data.</param>
		private void OnBandedGridView_ShowingEditor(object sender, CancelEventArgs e)
		{
			if (GridViewExtensions.IsValidFocusedCell(_gridView))
			{
				AqaDataColumn aqaDataColumn = _gridView.FocusedColumn.Tag as AqaDataColumn;
				if (aqaDataColumn != null)
				{
					RelatedClassProperty relatedClassProperty = aqaDataColumn.Tag as RelatedClassProperty;
					if (relatedClassProperty != null) // It is a related class property - PnID
					{
						AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
						if (aqaDataRow != null)
						{
							TabbedViewHandler.RelatedPropertiesInfo rpi = aqaDataRow.Tag as TabbedViewHandler.RelatedPropertiesInfo;
							if (rpi != null)
							{
								// The column is always from the first updatable related group. First get
								// the selected related properties group (may be null), then find the property
								// id of what is selected.
								TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relatedClassProperty.RelatedClassName);
								if (group != null)
								{
									// The PnPID list editor opens only when the group has more
									// than one id to choose from.
									if (relatedClassProperty.Name == "PnPID" && (group.Ids == null || group.Ids.Count <= 1))
									{
										// If there is only one item, nothing to show, cancel the editor
										e.Cancel = true;
										return;
									}
								}
								else
								{
									// When there are no selected objects, hide it too
									e.Cancel = true;
									return;
								}
							}
							else
							{
								e.Cancel = true;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Occurs when the user changes the currently focused row.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">A DevExpress.Data.SelectionChangedEventArgs that contains the event data.</param>
		private void OnBandedGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			if (CurrentSelectionChanged != null)
			{
				CurrentSelectionChanged(this, System.EventArgs.Empty);
			}
		}

		private void OnBandedGridView_ColumnPositionChanged(object sender, EventArgs e)
		{
			_currentNodeViewSettingsChanged = true;
		}

		private void OnBandedGridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
		{
			_currentNodeViewSettingsChanged = true;
		}

		private void OnBandedGridView_ColumnFilterChanged(object sender, EventArgs e)
		{
			_currentNodeViewSettingsChanged = true;
		}

		private void OnBandedGridView_EndGrouping(object sender, EventArgs e)
		{
			_currentNodeViewSettingsChanged = true;
		}

		private void OnBandedGridView_EndSorting(object sender, EventArgs e)
		{
			_currentNodeViewSettingsChanged = true;
		}

		private void OnGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
		{
			if (e.Column == null)
			{
				return;
			}

			AqaDataColumn aqaDataColumn = e.Column.Tag as AqaDataColumn;
			if (aqaDataColumn == null)
			{
				return;
			}

			PlantObjectId objId = GetPlantObjectId(e.RowHandle);
			if (objId.IsNull || !objId.IsValid)
			{
				return;
			}
			string propName = GetPropertyNameForColumn(e.Column);
			// The cache key combines the object's id (row id, GUID and type) and the property
			// name, so sorting or filtering never hands one object's editor to another. The cache
			// is recreated in Initialize, so editors from a previous node are never reused.
			string riKey = $"{objId}-{propName}";

			// This may leave ri null. Each branch below either reuses the cached item or builds
			// and caches a new one.
			_riCache.TryGetValue(riKey, out RepositoryItem ri);

			RelatedClassProperty relatedClassProperty = aqaDataColumn.Tag as RelatedClassProperty;

			if (relatedClassProperty != null) // It is a related class property - PnId
			{
				AqaDataRow aqaDataRow = _gridView.GetAqaDataRow(e.RowHandle);
				if (aqaDataRow == null)
				{
					return;
				}

				TabbedViewHandler.RelatedPropertiesInfo rpi = aqaDataRow.Tag as TabbedViewHandler.RelatedPropertiesInfo;
				if (rpi == null)
				{
					return;
				}

				// The column is always from the first updateable related group. First get
				// the selected related properties group (may be null), then find the property
				// id of what is selected.
				TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relatedClassProperty.RelatedClassName);
				if (group == null)
				{
					return;
				}

				// A related PnPID or Tag column gets the shared list editor only when it is the
				// group's tag-or-id list property. Each call re-points the single shared
				// repository item at this row's group.
				if (relatedClassProperty.Name == "PnPID" && group.TagOrIdListProperty == relatedClassProperty.Name)
				{
					_pnpidListRepositoryItem.SetData(new TagOrIdListAccessor(group));
					e.RepositoryItem = _pnpidListRepositoryItem;
				}
				else if (relatedClassProperty.Name == "Tag" && group.TagOrIdListProperty == relatedClassProperty.Name)
				{
					TagEditInfo tagEditInfo = new TagEditInfo(CurrentProjectPart, group.SelectedId);
					_tagListRepositoryItem.SetData(new TagOrIdListAccessor(group),
												   new OpenTag(),
												   tagEditInfo);
					e.RepositoryItem = _tagListRepositoryItem;
				}
				else if (aqaDataColumn.IsAcquisitionColumn)
				{
					RepositoryItemAcquisitionEdit acquisitionRi = e.RepositoryItem as RepositoryItemAcquisitionEdit;
					if (acquisitionRi != null)
					{
						acquisitionRi.SetData(new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relatedClassProperty.Name));
					}
					else
					{
						RepositoryItemAcquisitionListEdit listAcquisitionRi = e.RepositoryItem as RepositoryItemAcquisitionListEdit;
						if (listAcquisitionRi != null)
						{
							listAcquisitionRi.SetData(new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relatedClassProperty.Name));
						}
					}
				}
				else if (aqaDataColumn.IsTagColumn)
				{
					var tagEditorRepo = e.RepositoryItem as RepositoryItemObjectTagEdit;
					if (tagEditorRepo != null)
					{
						tagEditorRepo.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, group.SelectedId, relatedClassProperty.Name);
					}
				}
			}
			else
			{
				if (aqaDataColumn.IsTagColumn)
				{
					RepositoryItemObjectTagEdit tagEditorRepo = ri as RepositoryItemObjectTagEdit;
					if (tagEditorRepo != null)
					{
						tagEditorRepo.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, propName);
					}
					else
					{
						ri = new RepositoryItemObjectTagEdit() { TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, propName) };
						_riCache[riKey] = ri;
					}

					e.RepositoryItem = ri;
				}
				else if (!aqaDataColumn.ReadOnly && aqaDataColumn.IsPicklistColumn && aqaDataColumn.Picklist != null && !aqaDataColumn.IsAcquisitionColumn)
				{
					if (ri == null)
					{
						ri = new RepositoryItemComboBox() { Tag = aqaDataColumn.Picklist, AutoComplete = Manager.Instance.Settings.SelectionBehaviour.SelectionListAutoComplete };
						var riComboBox = (RepositoryItemComboBox)ri;

						// Only if the setting(AllowEditingPopulateFromSelectionList) is enabled to "false"(default), the value should be allowed to be just 
						// one of predefined values in Selection List (P&ID and P3D Verified Attributes)
						if (Manager.Instance.Settings.SelectionBehaviour.RestrictToSelectionList)
						{
							((RepositoryItemButtonEdit)riComboBox).TextEditStyle = TextEditStyles.DisableTextEditor;
						}

						riComboBox.Items.Add(string.Empty); // Empty value allowed always
						riComboBox.Items.AddRange(aqaDataColumn.Picklist.GetSortedValues());
						riComboBox.CustomItemDisplayText += OnComboBoxEditor_CustomItemDisplayText;
						_riCache[riKey] = ri;
					}

					e.RepositoryItem = ri;
				}
				else if (aqaDataColumn.IsAcquisitionColumn)
				{
					if (aqaDataColumn.IsPicklistColumn && aqaDataColumn.Picklist != null)
					{
						if (ri == null)
						{
							ri = new RepositoryItemAcquisitionListEdit() { Tag = aqaDataColumn.Picklist, AutoComplete = Manager.Instance.Settings.SelectionBehaviour.SelectionListAutoComplete };
							var riAList = (RepositoryItemAcquisitionListEdit)ri;

							// Only if the setting(AllowEditingPopulateFromSelectionList) is enabled to "false"(default), the value should be allowed to be just 
							// one of predefined values in Selection List (P&ID and P3D Verified Attributes)
							if (Manager.Instance.Settings.SelectionBehaviour.RestrictToSelectionList)
							{
								((RepositoryItemButtonEdit)riAList).TextEditStyle = TextEditStyles.DisableTextEditor;
							}

							riAList.Items.Add(string.Empty); // Empty value allowed always
							riAList.Items.AddRange(aqaDataColumn.Picklist.GetSortedValues());
							riAList.CustomItemDisplayText += OnComboBoxEditor_CustomItemDisplayText;

							riAList.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
							_riCache[riKey] = ri;
						}

						e.RepositoryItem = ri;
					}
					else
					{
						if (ri == null)
						{
							ri = new RepositoryItemAcquisitionEdit();
							((RepositoryItemAcquisitionEdit)ri).SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
							_riCache[riKey] = ri;
						}

						e.RepositoryItem = ri;
					}
				}

				// e.RepositoryItem can still be the grid's default editor here, so this colour
				// applies to whatever editor the cell ends up with.
				if (objId.IsNonGraphicalNotPlaced)
				{
					e.RepositoryItem.Appearance.ForeColor = objId.IsInXmlDataCache ? _ngnpoNiColor : _ngnpoColor;
				}
				else if (objId.IsGraphicalNotPlaced)
				{
					e.RepositoryItem.Appearance.ForeColor = objId.IsInXmlDataCache ? _gnpoNiColor : _gnpoColor;
				}

				if (_propertyChangeInfoCreator == null)
				{
					// Feature to show change history of property disabled.
					return;
				}

				PropertiesPaletteObjectId palId = new PropertiesPaletteObjectId(objId);
				// Change history is looked up by the object's row GUID. That set and the cache
				// below are filled in OnDataSource_RowsGenerated, so they hold data only after the
				// data view has generated rows with the history feature enabled.
				if (!_objectsWithChangeHistory.Contains(palId.Id.RowGuid))
				{
					// NPO do not have change history or change history not found for this object. 
					return;
				}

				if (!_objectsChangesCache.TryGetValue(palId.Id.RowGuid, out var objectsChages))
				{

					// unexpected, it should have existed
					return;

				}

				// get mod row
				var objectModified = objectsChages.Find(o => o.Status == "Modified");
				if (objectModified == null)
				{
					return; // no changes
				}

				// find the created row object
				var created = objectsChages.Find(o => o.Status == "Created");
				// Two rows with the same timestamp mean the object was only created and never
				// edited afterwards, so no history button is added.
				if (created != null && objectModified.TimeStamp == created.TimeStamp)
				{
					// no changes
					return;
				}

				// get the change row for the modified property
				var rowNew = objectsChages.LastOrDefault(o => o.PropertyName == propName && o.TimeStamp >= objectModified.TimeStamp);
				if (rowNew == null)
				{
					// not found
					return;
				}

				//Set the history button to orange if the cell value != to the last changed value and green if it is equal to the last changed value
				var imageIcon = e.CellValue as string == rowNew.NewValue ? PlantToolsResources.history_green16x16 : PlantToolsResources.history_orange16x16;

				var localRI = e.RepositoryItem;

				// The history button is added only once per button edit, detected by its tooltip.
				// Without this check, every CustomRowCellEdit call on a cached item would append
				// another button.
				if (localRI is RepositoryItemButtonEdit riButtonEdit)
				{
					if (riButtonEdit.Buttons.All(b => b.ToolTip != PlantToolsResources.PropertiesPalette_ShowChangeHistory))
					{
						// The button edit contains no history button yet: create the history button and add it to the button edit.
						EditorButton changeHistoryBtn = new EditorButton(ButtonPredefines.Glyph)
						{
							Image = imageIcon,
							ToolTip = PlantToolsResources.PropertiesPalette_ShowChangeHistory
						};
						riButtonEdit.Buttons.Add(changeHistoryBtn);

						AddClickEventToShowChangesHistoryButton(changeHistoryBtn, palId, propName);
					}
				}
				else if (localRI == null || localRI is RepositoryItemTextEdit)
				{
					// The repository item was null or replaceable: create the history button and the button edit.
					riButtonEdit = new RepositoryItemButtonEdit();
					var btn = riButtonEdit.Buttons[0];
					btn.Kind = ButtonPredefines.Glyph;
					btn.Image = imageIcon;
					btn.ToolTip = PlantToolsResources.PropertiesPalette_ShowChangeHistory;

					AddClickEventToShowChangesHistoryButton(btn, palId, propName);

					e.RepositoryItem = riButtonEdit;
				}
			}
		}

		/// <summary>
		/// This method adds the click event to the show change actions button.
		/// </summary>
		/// <param name="editorButton">Editor button.</param>
		/// <param name="id">Element Object id.</param>
		/// <param name="propName">Name of the property.</param>
		private void AddClickEventToShowChangesHistoryButton(EditorButton editorButton, PropertiesPaletteObjectId id, string propName)
		{
			// The click handler captures the object and property, so each button always shows
			// history for the cell it was created for.
			editorButton.Click += delegate (object o, EventArgs args)
			{
				_historyPopup.SetDataSource(_propertyChangeInfoCreator.GetPropertyChangeHistory(id, propName));
				_historyPopup.Show(Control.MousePosition);
			};
		}

		private void OnGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
		{
			// A null value and an empty string in a non-string column both become DBNull, so
			// clearing a numeric cell stores no value instead of failing conversion. String
			// columns keep the empty string.
			if (e.Value == null)
			{
				e.Value = DBNull.Value;
				return;
			}

			if (String.IsNullOrEmpty(e.Value.ToString()) && _gridView.FocusedColumn.ColumnType != typeof(string))
			{
				e.Value = DBNull.Value;
			}
		}

		private void OnGridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			try
			{
				// Only pairs where both values are non-empty and both parse as double are compared
				// numerically. All other pairs are left for the grid's default comparison.
				if (e.Value1 != null && e.Value2 != null &&
					!String.IsNullOrEmpty(e.Value1.ToString()) && !String.IsNullOrEmpty(e.Value2.ToString()))
				{
					double value1 = 0;
					double value2 = 0;
					if (Double.TryParse(e.Value1.ToString(), out value1) &&
						Double.TryParse(e.Value2.ToString(), out value2))
					{
						e.Result = value1.CompareTo(value2);
						e.Handled = true;
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Handles filter substitution in the gridview, required to implement numeric
		/// sensitive filtering.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">Filter substitution event arguments.</param>
		private void OnBandedGridView_SubstituteFilter(object sender, SubstituteFilterEventArgs e)
		{
			_gridView.SubstituteNumericAwareFilter(e);
		}

		/// <summary>
		/// The grid view context menu cut menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnCutMenuItem_Click(object sender, EventArgs e)
		{
			HandleCut();
		}

		/// <summary>
		/// The grid view context menu copy menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnCopyMenuItem_Click(object sender, EventArgs e)
		{
			HandleCopy();
		}

		/// <summary>
		/// The grid view context menu paste menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnPasteMenuItem_Click(object sender, EventArgs e)
		{
			HandlePaste();
		}

		/// <summary>
		/// The grid view context menu convert to non-graphical NPO menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnConvertToNonGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (CurrentACPDatabase == null)
			{
				return;
			}

			List<PlantObjectId> objIds = GetSelectedObjectIds();
			// Only graphical not-placed objects are toggled to non-graphical. Other selected
			// objects are ignored.
			objIds = objIds.Where(o => o.IsGraphicalNotPlaced).ToList();
			if (objIds.Count > 0)
			{
				// Toggle NPOGraphical property to indicate that the object should be drawn as non-graphical.
				CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(objIds);
			}
		}

		/// <summary>
		/// The grid view context menu convert to graphical NPO menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnConvertToGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (CurrentACPDatabase == null)
			{
				return;
			}

			List<PlantObjectId> objIds = GetSelectedObjectIds();
			// Only non-graphical not-placed objects are toggled to graphical.
			objIds = objIds.Where(o => o.IsNonGraphicalNotPlaced).ToList();
			if (objIds.Count > 0)
			{
				// Toggle NPOGraphical property to indicate that the object should be drawn as graphical.
				CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(objIds);
			}
		}

		/// <summary>
		/// The grid view context menu delete NPO menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnDeleteNPOToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (CurrentACPDatabase == null)
			{
				return;
			}

			List<PlantObjectId> objIds = GetSelectedObjectIds();
			if (objIds.Count > 0)
			{
				string message;
				if (objIds.Count == 1)
				{
					message = PlantToolsResources.Msg_NPO_ObjectDeleteConfirmation;
				}
				else
				{
					message = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation;
				}

				if (GenericDialog.ShowYNQuestion(147, this, PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction, message) != DialogResult.Yes)
				{
					return;
				}

				bool deleteOwned = false;

				foreach (PlantObjectId objId in objIds)
				{
					// The prompt about owned sub-objects stops at the first object that has any.
					// Yes deletes owned objects for the whole selection, No deletes without them,
					// and Cancel aborts everything.
					if (objId.IsValid && objId.IsNotPlaced)
					{
						if (CurrentACPDatabase.GetOwnedObjects(objId, false).Count > 0)
						{
							if (objIds.Count > 1)
							{
								message = PlantToolsResources.Msg_NPO_Object_SubObjectsDeleteConfirmation;
							}
							else
							{
								message = PlantToolsResources.Msg_NPO_Objects_SubObjectsDeleteConfirmation;
							}

							DialogResult dr = GenericDialog.ShowYNCQuestion(148, this,
							 				PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction, message);

							if (dr == DialogResult.Yes)
							{
								deleteOwned = true;
								break;
							}

							if (dr == DialogResult.Cancel)
							{
								return;
							}
						}
					}
				}

				CurrentProjectPart.ChangesManager.DeleteNPO_Xml(objIds, deleteOwned);
			}
		}

		/// <summary>
		/// The grid view context menu properties menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Nothing selected
			if (_gridView.FocusedRowHandle == GridControl.InvalidRowHandle)
			{
				return;
			}

			List<PlantObjectId> selectedObjsIds = GetSelectedObjectIds();

			if (selectedObjsIds == null || selectedObjsIds.Count == 0)
			{
				return;
			}

			// show the properties palette panel
			Manager.Instance.PalettesControler.ShowPropertiesPalette(selectedObjsIds);
		}

		/// <summary>
		/// The grid view context menu relationships menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnRelationshipsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Get object ids
			List<PlantObjectId> selectedObjsIds = GetSelectedObjectIds();

			// show the relationships palette panel
			Manager.Instance.PalettesControler.ShowRelationshipsPalette(selectedObjsIds, true, true);
		}

		/// <summary>
		/// The grid view context menu assign tag menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnAssignTagToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				PlantObjectId currentObjId = GetCurrentObjectId();
				if (currentObjId.IsValid)
				{
					ObjectTagEditorLauncher otel = new ObjectTagEditorLauncher(CurrentProjectPart,
																			   currentObjId,
																			   "Tag");
					otel.OpenAssignTagDialog();
				}
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(149, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// The grid view context menu add owned NGNPO menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnAddOwnedNGNPOToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddOwnedNPO(false);
		}

		/// <summary>
		/// The grid view context menu add owned GNPO menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnAddOwnedGNPOToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AddOwnedNPO(true);
		}

		/// <summary>
		/// The grid view context menu set as owner menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnSetAsOwnerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OwnerOwnedRelator.Instance.OwnerId = GetCurrentObjectId();
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(150, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// The grid view context menu set as owned menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnSetAsOwnedToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OwnerOwnedRelator.Instance.RelateWithOwned(GetCurrentObjectId());
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(151, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
		}

		/// <summary>
		/// The grid view context menu link config ext data menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnLinkConfigExtDataToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PlantObjectId currentObjId = GetCurrentObjectId();
			if (currentObjId.IsNull)
			{
				return;
			}

			try
			{
				List<ILinkConfigurationHandler> currentCellLinkConfigs = GetCurrentCellLinkConfigurations();
				if (currentCellLinkConfigs.Count > 0)
				{
					// This static flag is set only while the external data viewer is open and is
					// always reset in finally.
					ClassLink._assignData = true;
					using (ExternalDataViewer extViewer = new ExternalDataViewer(PlantToolsResources.ApplicationPDM_Name,
																				 currentCellLinkConfigs,
																				 currentObjId,
																				 null,
																				 false))
					{
						if (extViewer.ShowDialog() == DialogResult.OK && extViewer.SelectedLinkConfigurationHandler != null && extViewer.SelectedRow != null)
						{
							// Copy the link configuration external data to the P&ID or P3D
							extViewer.SelectedLinkConfigurationHandler.ImportValues(currentObjId, extViewer.SelectedRow);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GenericDialog.ShowError(152, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error(ex.Message, ex);
			}
			finally
			{
				ClassLink._assignData = false;
			}
		}

		/// <summary>
		/// The grid view context menu filter by selection menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnFilterBySelectionMenuItem_Click(object sender, EventArgs e)
		{
			// Create a filter matching the selected rows
			string filter = _gridView.CreateSelectedObjectsFilter(true);
			if (!String.IsNullOrEmpty(filter))
			{
				ApplyFilter(filter);
			}
		}

		/// <summary>
		/// The grid view context menu filter excluding selection menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnFilterExcludingSelectionMenuItem_Click(object sender, EventArgs e)
		{
			// Create a filter not matching the selected rows
			string filter = _gridView.CreateSelectedObjectsFilter(false);
			if (!String.IsNullOrEmpty(filter))
			{
				ApplyFilter(filter);
			}
		}

		/// <summary>
		/// The grid view context menu remove filter menu item Click event handler.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnRemoveFilterMenuItem_Click(object sender, EventArgs e)
		{
			_gridView.ActiveFilterString = null;
		}

		/// <summary>
		/// The callback function for rows updates per view from the data source.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnDataSource_RowsGenerated(object sender, List<AqaRowView> e)
		{
			if (_propertyChangeInfoCreator == null)
			{
				// Data change history feature is disabled.
				return;
			}

			// The set of GUIDs with history is rebuilt on every row generation, so it reflects the
			// revisions table as of this refresh.
			_objectsWithChangeHistory = new HashSet<string>(
				 _propertyChangeInfoCreator.GetRowGuidsWithChangeHistory());

			// Filter the list of rows
			List<AqaRowView> displayedRows = new List<AqaRowView>();
			foreach (var row in e)
			{
				var aqaRow = row?.Row as AqaDataRow;
				if (aqaRow == null)
				{
					continue;
				}

				// Objects without change history, or in which the change history does exist yet
				// will not be displayed if the setting was used to hide records without revision.
				if (!_objectsWithChangeHistory.Contains(aqaRow.PlantObjectId.RowGuid))
				{
					continue;
				}

				displayedRows.Add(row);
			}

			List<IObjectId> objectIds = new List<IObjectId>();
			foreach (AqaRowView rv in displayedRows)
			{
				AqaDataRow dr = rv.Row as AqaDataRow;

				PropertiesPaletteObjectId palId = new PropertiesPaletteObjectId(dr.PlantObjectId);
				objectIds.Add(palId);
			}

			// Get and cache the change data for the objects
			_objectsChangesCache = _propertyChangeInfoCreator.GetPropertyChangeRows(objectIds.ToArray());

			// The rows are filtered in place. The data view shows only what remains in e, so
			// records without history disappear only while this setting is on.
			if (Manager.Instance.Settings.ViewOptions.HideRecordsWithoutChangeHistory)
			{
				e.Clear();
				e.AddRange(displayedRows);
			}
		}

		private void OnSettings_HighlightColorChanged(object sender, EventArgs e)
		{
			_gnpoColor = Color.Empty;
			_ngnpoColor = Color.Empty;
			_gnpoNiColor = Color.Empty;
			_ngnpoNiColor = Color.Empty;
		}

		private void OnComboBoxEditor_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
		{
			var comboEdit = sender as ComboBoxEdit;
			if (comboEdit != null)
			{
				var repositoryItemCombo = comboEdit.Tag as RepositoryItemComboBox;
				if (repositoryItemCombo != null)
				{
					PicklistItemCollection items = repositoryItemCombo.Tag as PicklistItemCollection;
					if (items != null)
					{
						foreach (var item in items)
						{
							if (e.Value != null && item.Value == e.Value.ToString())
							{
								e.DisplayText = item.ToString();
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles data class selection changing - redraws the current tab for the selected class.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void OnTabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
		{
			// This returns while pages are being removed in ClearData.
			if (_updatingTabControl)
			{
				return;
			}

			if (e.Page != null)
			{
				// Get the tab definition from the tab tag
				TabDefinition tabDef = e.Page.Tag as TabDefinition;
				if (tabDef != null && _tabbedViewHandler != null && _selectedNode != null)
				{
					_tabbedViewHandler.ActiveTabName = tabDef.Name;
					_tabbedViewHandler.SetClassLastUsedTab(_selectedNode, tabDef.Name);

					// Update the data on the active tab
					UpdateCurrentData(tabDef);
				}
			}
		}

		private void OnTabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
		{
			// The grid control has to be inside a container object, such as TabPage or Panel, so swap it around accordingly
			if (e.PrevPage != null && e.PrevPage.Controls.Contains(_gridControl))
			{
				e.PrevPage.Controls.Remove(_gridControl);
			}
			if (e.Page != null && !e.Page.Controls.Contains(_gridControl))
			{
				e.Page.Controls.Add(_gridControl);
			}
		}

		/// <summary>
		/// Event handler for context menu strip opening event.
		/// </summary>
		/// <param name="sender">Mneu strip</param>
		/// <param name="e">Empty clancel event</param>
		private void OnGridViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			if (CurrentProjectPart == null)
			{
				e.Cancel = true;
				return;
			}

			int numSelectedCells = _gridView.GetSelectedCells().Length;
			List<PlantObjectId> selectedObjsIds = GetSelectedObjectIds();
			PlantObjectId currentObjId = GetCurrentObjectId();
			bool focusedCellInBounds = _gridView.FocusedColumn != null && _gridView.IsValidRowHandle(_gridView.FocusedRowHandle);
			bool isFocusedCellReadOnly = IsFocusedCellReadOnly();

			// Enable states are recomputed on every opening. The Closing handler re-enables cut,
			// copy and paste so that the keyboard shortcuts are not blocked by a stale menu state.
			_copyMenuItem.Enabled = focusedCellInBounds && numSelectedCells > 0;
			_cutMenuItem.Enabled = focusedCellInBounds && numSelectedCells > 0 && !isFocusedCellReadOnly;
			_pasteMenuItem.Enabled = IsPasteAllowed();

			// Cell reset allowed menu items visibility
			if (IsResetValueAllowed())
			{
				_gridViewContextMenuSeparator5.Visible = true;
				_changeToDbValueToolStripMenuItem.Visible = true;
				_changeToOldValueToolStripMenuItem.Visible = true;

				var pdc = CurrentProjectPart.ChangesManager.GetPropertyDataChange(currentObjId, GetPropertyNameForColumn(_gridView.FocusedColumn));
				// Null values are shown with the localised EMPTY text in the menu captions.
				string newValString = pdc?.CurrentDbValue?.ToString();
				string oldValString = pdc?.PDMOldValue?.ToString();

				// add some user friendly text to empty values
				if (String.IsNullOrEmpty(newValString))
				{
					newValString = PlantToolsResources.ContextMenu_ChangeValue_EMPTY;
				}
				if (String.IsNullOrEmpty(oldValString))
				{
					oldValString = PlantToolsResources.ContextMenu_ChangeValue_EMPTY;
				}

				// add changed values for the user input
				_changeToDbValueToolStripMenuItem.Text = string.Format(PlantToolsResources.ContextMenu_ChangeToDbValue, newValString);
				_changeToOldValueToolStripMenuItem.Text = string.Format(PlantToolsResources.ContextMenu_ChangeToOldValue, oldValString);
			}
			else
			{
				_gridViewContextMenuSeparator5.Visible = false;
				_changeToDbValueToolStripMenuItem.Visible = false;
				_changeToOldValueToolStripMenuItem.Visible = false;
			}

			// Display the item in the context menu if at least one of the selected items is not placed in the drawing
			_deleteNPOToolStripMenuItem.Enabled = false;
			foreach (PlantObjectId objectId in selectedObjsIds)
			{
				if (objectId.IsValid && objectId.IsNotPlaced)
				{
					_deleteNPOToolStripMenuItem.Enabled = true;
					break;
				}
			}

			bool graphChecker = CurrentProjectPart.Database.IsGraphicalClass(selectedObjsIds);
			// The convert items are shown only when some selected object can be converted in that
			// direction. Convert to graphical additionally needs the database's graphical class
			// check to pass.
			bool anyGraphicalClass = selectedObjsIds.Any(o => o.IsNonGraphicalNotPlaced);
			_convertToGraphicalNPOToolStripMenuItem.Visible = anyGraphicalClass;
			_convertToGraphicalNPOToolStripMenuItem.Enabled = anyGraphicalClass && graphChecker;

			bool anyNonGraphicalClass = selectedObjsIds.Any(o => o.IsGraphicalNotPlaced);
			_convertToNonGraphicalNPOToolStripMenuItem.Visible = anyNonGraphicalClass;
			_convertToNonGraphicalNPOToolStripMenuItem.Enabled = anyNonGraphicalClass;

			// Properties context menu item
			_propertiesToolStripMenuItem.Enabled = numSelectedCells > 0;

			// Relationships context menu item
			_relationshipsToolStripMenuItem.Enabled = numSelectedCells > 0;

			// Filter By Selection context menu item
			_filterBySelectionMenuItem.Enabled = numSelectedCells > 0;

			// Filter Excluding Selection context menu item
			_filterExcludingSelectionMenuItem.Enabled = numSelectedCells > 0;

			// Remove Filter context menu item
			_removeFilterMenuItem.Enabled = !String.IsNullOrEmpty(_gridView.ActiveFilterString);

			// Assign Tag context menu item
			_assignTagToolStripMenuItem.Visible = (numSelectedCells == 1 && focusedCellInBounds && _gridView.IsTagColumn(_gridView.FocusedColumn));
			_gridViewContextMenuSeparator6.Visible = _assignTagToolStripMenuItem.Visible;

			// Validate that the target objects is not a child of the engineering root aspect object
			bool isParentEngRoot = false;
			if (currentObjId.IsValid && (CurrentProjectPart.IsObjectOfType(currentObjId, "EngineeringItems") ||
										CurrentProjectPart.IsObjectOfType(currentObjId, "PipeLineGroup") ||
										CurrentProjectPart.IsObjectOfType(currentObjId, "SignalLineGroup")))
			{
				// Parent items for NPO are engineering items
				isParentEngRoot = true;
			}

			// Owned NGNPO context menu items
			_addOwnedNGNPOToolStripMenuItem.Enabled = IsAddingNGNPOEnabled && numSelectedCells == 1 && isParentEngRoot;
			_addOwnedGNPOToolStripMenuItem.Enabled = IsAddingGNPOEnabled && numSelectedCells == 1 && isParentEngRoot;

			if (_gridView.IsMultipleRowSelection)
			{
				// Owner and owned are currently not supported for multiple selection.
				_setAsOwnerToolStripMenuItem.Enabled = false;
				_setAsOwnedToolStripMenuItem.Enabled = false;
			}
			else
			{
				// Set owner and owned context menu items
				_setAsOwnerToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanSelectOwner();
				_setAsOwnedToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanRelateOwnerWith(currentObjId);
			}

			// Link configurations are looked up only for a single selected cell.
			if (numSelectedCells > 1)
			{
				// Scanning multiple cell selection is bot supported
				_linkConfigExtDataToolStripMenuItem.Enabled = false;
			}
			else
			{
				_linkConfigExtDataToolStripMenuItem.Enabled = GetCurrentCellLinkConfigurations().Count > 0;
			}
		}

		/// <summary>
		/// Context strip closing - ensure the enabled status is ok.
		/// </summary>
		/// <param name="sender">Object where the event handler is attached.</param>
		/// <param name="e">Event arguments describing the event.</param>
		private void OnGridViewContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
		{
			_copyMenuItem.Enabled = true;
			_cutMenuItem.Enabled = true;
			_pasteMenuItem.Enabled = true;
		}


		/// <summary>
		/// Calculates the column description for a grid column.
		/// </summary>
		/// <param name="column">Grid column</param>
		/// <returns>Column description</returns>
		private string CalcColumnDescription(GridColumn column)
		{
			if (column == null || CurrentProjectPart == null || column.Tag as AqaDataColumn == null || ((AqaDataColumn)column.Tag).IsRelatedColumn)
			{
				return null;
			}

			try
			{
				string colName = column.FieldName.GetUndecoratedColumnName();

				// The description comes from the class of the first valid row. This assumes every
				// row in the grid is of that class.
				for (int rowHandle = 0; rowHandle < _gridView.DataRowCount; rowHandle++)
				{
					PlantObjectId objId = GetObjectId(rowHandle);
					if (objId.IsValid)
					{
						string className = CurrentProjectPart.Database.GetObjectClassName(objId);
						return CurrentProjectPart.Database.GetClassDefinition(className).FindPropertyDescription(colName);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Warn("TabbedDataGridControl.CalcColumnDescription <" + column.FieldName + ">: " + ex.Message);
			}

			return null;
		}

		private void OnDefController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == _gridControl)
			{
				GridHitInfo gridHitInfo = _gridView.CalcHitInfo(e.ControlMousePosition);

				if (gridHitInfo.HitTest == GridHitTest.Column && gridHitInfo.Column != null)
				{
					string desc = CalcColumnDescription(gridHitInfo.Column);
					if (!String.IsNullOrWhiteSpace(desc))
					{
						e.Info = new ToolTipControlInfo(gridHitInfo.Column, desc);
					}
				}
				else if (gridHitInfo.InRowCell && gridHitInfo.Column != null && GridControl.InvalidRowHandle != gridHitInfo.RowHandle)
				{
					AqaDataColumn plantCol = gridHitInfo.Column.Tag as AqaDataColumn;
					if (plantCol != null)
					{
						if (!plantCol.IsRelatedColumn)
						{
							PlantObjectId objId = GetObjectId(gridHitInfo.RowHandle);
							if (objId.IsValid)
							{
								// Cell tooltips come from the changes manager for the row's own
								// object. Related columns use the related group's selected object
								// instead.
								string toolTip = CurrentProjectPart.ChangesManager.GetTooltipText(objId, gridHitInfo.Column.FieldName);
								e.Info = new ToolTipControlInfo(_gridControl, toolTip);
							}
						}
						else // ex. PnID for Equipment in Process Instrumentation
						{
							AqaDataRow adr = _gridView.GetAqaDataRow(gridHitInfo.RowHandle);
							if (adr != null)
							{
								RelatedClassProperty rcProp = plantCol.Tag as RelatedClassProperty;
								if (rcProp != null)
								{
									TabbedViewHandler.RelatedPropertiesInfo rpi = adr.Tag as TabbedViewHandler.RelatedPropertiesInfo;
									if (rpi != null)
									{
										TabbedViewHandler.RelatedPropertiesGroup rpg = rpi.FindGroup(rcProp.RelatedClassName);
										if (rpg != null)
										{
											string tooltipText = CurrentProjectPart.ChangesManager.GetTooltipText(rpg.SelectedId, rcProp.Name);
											e.Info = new ToolTipControlInfo(_gridControl, tooltipText);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		private void OnChangeToDbValueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ResetValue(o => o.CurrentDbValue);
		}

		private void OnChangeToOldValueToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ResetValue(o => o.PDMOldValue);
		}

		#endregion Private Methods

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private GridBand gridBand2;
		private GridControl _gridControl;
		private XtraTabControl _tabControl;
		private XtraTabPage xtraTabPage1;
		private XtraTabPage xtraTabPage2;
		private TableLayoutPanel _tableLayoutPanel;
		private BandedGridView _gridView;
		private GridBand gridBand1;
		private ContextMenuStrip _gridViewContextMenuStrip;
		private ToolStripMenuItem _cutMenuItem;
		private ToolStripMenuItem _copyMenuItem;
		private ToolStripMenuItem _pasteMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator2;
		private ToolStripMenuItem _deleteNPOToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator3;
		private ToolStripMenuItem _propertiesToolStripMenuItem;
		private ToolStripMenuItem _relationshipsToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator6;
		private ToolStripMenuItem _assignTagToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator7;
		private ToolStripMenuItem _addOwnedNGNPOToolStripMenuItem;
		private ToolStripMenuItem _addOwnedGNPOToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator8;
		private ToolStripMenuItem _setAsOwnerToolStripMenuItem;
		private ToolStripMenuItem _setAsOwnedToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator9;
		private ToolStripMenuItem _linkConfigExtDataToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator4;
		private ToolStripMenuItem _filterBySelectionMenuItem;
		private ToolStripMenuItem _filterExcludingSelectionMenuItem;
		private ToolStripMenuItem _removeFilterMenuItem;
		private ToolStripMenuItem _convertToGraphicalNPOToolStripMenuItem;
		private ToolStripMenuItem _convertToNonGraphicalNPOToolStripMenuItem;
		private ToolStripSeparator _gridViewContextMenuSeparator5;
		private ToolStripMenuItem _changeToDbValueToolStripMenuItem;
		private ToolStripMenuItem _changeToOldValueToolStripMenuItem;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			GridLevelNode gridLevelNode1 = new GridLevelNode();
			this.gridBand2 = new GridBand();
			this._gridControl = new GridControl();
			this._gridView = new BandedGridView();
			this._tabControl = new XtraTabControl();
			this.xtraTabPage1 = new XtraTabPage();
			this.xtraTabPage2 = new XtraTabPage();
			this._tableLayoutPanel = new TableLayoutPanel();
			this.gridBand1 = new GridBand();
			this._gridViewContextMenuStrip = new ContextMenuStrip(this.components);
			this._cutMenuItem = new ToolStripMenuItem();
			this._copyMenuItem = new ToolStripMenuItem();
			this._pasteMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator2 = new ToolStripSeparator();
			this._deleteNPOToolStripMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator3 = new ToolStripSeparator();
			this._propertiesToolStripMenuItem = new ToolStripMenuItem();
			this._relationshipsToolStripMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator4 = new ToolStripSeparator();
			this._gridViewContextMenuSeparator5 = new ToolStripSeparator();
			this._filterBySelectionMenuItem = new ToolStripMenuItem();
			this._filterExcludingSelectionMenuItem = new ToolStripMenuItem();
			this._removeFilterMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator6 = new ToolStripSeparator();
			this._assignTagToolStripMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator7 = new ToolStripSeparator();
			this._addOwnedNGNPOToolStripMenuItem = new ToolStripMenuItem();
			this._addOwnedGNPOToolStripMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator8 = new ToolStripSeparator();
			this._setAsOwnerToolStripMenuItem = new ToolStripMenuItem();
			this._setAsOwnedToolStripMenuItem = new ToolStripMenuItem();
			this._gridViewContextMenuSeparator9 = new ToolStripSeparator();
			this._linkConfigExtDataToolStripMenuItem = new ToolStripMenuItem();
			this._changeToDbValueToolStripMenuItem = new ToolStripMenuItem();
			this._changeToOldValueToolStripMenuItem = new ToolStripMenuItem();
			this._convertToGraphicalNPOToolStripMenuItem = new ToolStripMenuItem();
			this._convertToNonGraphicalNPOToolStripMenuItem = new ToolStripMenuItem();
			((System.ComponentModel.ISupportInitialize)(this._gridControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._tabControl)).BeginInit();
			this._tabControl.SuspendLayout();
			this._tableLayoutPanel.SuspendLayout();
			this._gridViewContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// gridBand2
			// 
			this.gridBand2.Caption = "gridBand2";
			this.gridBand2.Name = "gridBand2";
			this.gridBand2.VisibleIndex = -1;
			// 
			// _gridControl
			// 
			this._gridControl.Dock = DockStyle.Fill;
			this._gridControl.EmbeddedNavigator.Buttons.Append.Enabled = false;
			this._gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
			this._gridControl.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
			this._gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
			this._gridControl.EmbeddedNavigator.Buttons.Edit.Enabled = false;
			this._gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
			this._gridControl.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
			this._gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
			this._gridControl.EmbeddedNavigator.Buttons.Remove.Enabled = false;
			this._gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
			gridLevelNode1.RelationName = "Level1";
			this._gridControl.LevelTree.Nodes.AddRange(new GridLevelNode[] {
			gridLevelNode1});
			this._gridControl.Location = new Point(3, 284);
			this._gridControl.MainView = this._gridView;
			this._gridControl.Name = "_gridControl";
			this._gridControl.Size = new Size(714, 200);
			this._gridControl.TabIndex = 1;
			this._gridControl.UseEmbeddedNavigator = true;
			this._gridControl.ViewCollection.AddRange(new BaseView[] {
			this._gridView});
			// 
			// _gridView
			// 
			this._gridView.GridControl = this._gridControl;
			this._gridView.Name = "_gridView";
			this._gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
			this._gridView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
			this._gridView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
			this._gridView.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.VisualAndText;
			this._gridView.OptionsFind.AlwaysVisible = true;
			this._gridView.OptionsSelection.MultiSelect = true;
			this._gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
			this._gridView.OptionsView.ColumnAutoWidth = false;
			this._gridView.OptionsView.ShowAutoFilterRow = true;
			this._gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
			this._gridView.CustomColumnSort += new CustomColumnSortEventHandler(this.OnGridView_CustomColumnSort);
			this._gridView.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.OnGridView_ValidatingEditor);
			// 
			// _tabControl
			// 
			this._tabControl.Dock = DockStyle.Fill;
			this._tabControl.Location = new Point(0, 0);
			this._tabControl.Margin = new Padding(0);
			this._tabControl.Name = "_tabControl";
			this._tabControl.SelectedTabPage = this.xtraTabPage1;
			this._tabControl.Size = new Size(720, 281);
			this._tabControl.TabIndex = 0;
			this._tabControl.TabPages.AddRange(new XtraTabPage[] {
			this.xtraTabPage1,
			this.xtraTabPage2});
			// 
			// xtraTabPage1
			// 
			this.xtraTabPage1.Name = "xtraTabPage1";
			this.xtraTabPage1.Size = new Size(718, 256);
			this.xtraTabPage1.Text = "xtraTabPage1";
			// 
			// xtraTabPage2
			// 
			this.xtraTabPage2.Name = "xtraTabPage2";
			this.xtraTabPage2.Size = new Size(718, 256);
			this.xtraTabPage2.Text = "xtraTabPage2";
			// 
			// _tableLayoutPanel
			// 
			this._tableLayoutPanel.ColumnCount = 1;
			this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this._tableLayoutPanel.Controls.Add(this._tabControl, 0, 0);
			this._tableLayoutPanel.Controls.Add(this._gridControl, 0, 1);
			this._tableLayoutPanel.Dock = DockStyle.Fill;
			this._tableLayoutPanel.Location = new Point(0, 0);
			this._tableLayoutPanel.Margin = new Padding(0);
			this._tableLayoutPanel.Name = "_tableLayoutPanel";
			this._tableLayoutPanel.RowCount = 2;
			this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this._tableLayoutPanel.RowStyles.Add(new RowStyle());
			this._tableLayoutPanel.Size = new Size(720, 487);
			this._tableLayoutPanel.TabIndex = 1;
			// 
			// gridBand1
			// 
			this.gridBand1.Caption = "gridBand1";
			this.gridBand1.Name = "gridBand1";
			this.gridBand1.VisibleIndex = -1;
			// 
			// _gridViewContextMenuStrip
			// 
			this._gridViewContextMenuStrip.Items.AddRange(new ToolStripItem[] {
			this._cutMenuItem,
			this._copyMenuItem,
			this._pasteMenuItem,
			this._gridViewContextMenuSeparator5,
			this._changeToDbValueToolStripMenuItem,
			this._changeToOldValueToolStripMenuItem,
			this._gridViewContextMenuSeparator2,
			this._deleteNPOToolStripMenuItem,
			this._convertToGraphicalNPOToolStripMenuItem,
			this._convertToNonGraphicalNPOToolStripMenuItem,
			this._gridViewContextMenuSeparator3,
			this._propertiesToolStripMenuItem,
			this._relationshipsToolStripMenuItem,
			this._gridViewContextMenuSeparator4,
			this._filterBySelectionMenuItem,
			this._filterExcludingSelectionMenuItem,
			this._removeFilterMenuItem,
			this._gridViewContextMenuSeparator6,
			this._assignTagToolStripMenuItem,
			this._gridViewContextMenuSeparator7,
			this._addOwnedNGNPOToolStripMenuItem,
			this._addOwnedGNPOToolStripMenuItem,
			this._gridViewContextMenuSeparator8,
			this._setAsOwnerToolStripMenuItem,
			this._setAsOwnedToolStripMenuItem,
			this._gridViewContextMenuSeparator9,
			this._linkConfigExtDataToolStripMenuItem});
			this._gridViewContextMenuStrip.Name = "m_gridViewContextMenuStrip";
			this._gridViewContextMenuStrip.RenderMode = ToolStripRenderMode.System;
			this._gridViewContextMenuStrip.Size = new Size(259, 442);
			this._gridViewContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(this.OnGridViewContextMenuStrip_Closing);
			this._gridViewContextMenuStrip.Opening += new CancelEventHandler(this.OnGridViewContextMenuStrip_Opening);
			// 
			// _cutMenuItem
			// 
			this._cutMenuItem.Name = "_cutMenuItem";
			this._cutMenuItem.Size = new Size(258, 22);
			this._cutMenuItem.Text = "Cut";
			this._cutMenuItem.Click += new EventHandler(this.OnCutMenuItem_Click);
			// 
			// _copyMenuItem
			// 
			this._copyMenuItem.Name = "_copyMenuItem";
			this._copyMenuItem.Size = new Size(258, 22);
			this._copyMenuItem.Text = "Copy";
			this._copyMenuItem.Click += new EventHandler(this.OnCopyMenuItem_Click);
			// 
			// _pasteMenuItem
			// 
			this._pasteMenuItem.Name = "_pasteMenuItem";
			this._pasteMenuItem.Size = new Size(258, 22);
			this._pasteMenuItem.Text = "Paste";
			this._pasteMenuItem.Click += new EventHandler(this.OnPasteMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator2
			// 
			this._gridViewContextMenuSeparator2.Name = "_gridViewContextMenuSeparator2";
			this._gridViewContextMenuSeparator2.Size = new Size(255, 6);
			// 
			// _deleteNPOToolStripMenuItem
			// 
			this._deleteNPOToolStripMenuItem.Name = "_deleteNPOToolStripMenuItem";
			this._deleteNPOToolStripMenuItem.Size = new Size(258, 22);
			this._deleteNPOToolStripMenuItem.Text = "Delete not placed object";
			this._deleteNPOToolStripMenuItem.Click += new EventHandler(this.OnDeleteNPOToolStripMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator3
			// 
			this._gridViewContextMenuSeparator3.Name = "_gridViewContextMenuSeparator3";
			this._gridViewContextMenuSeparator3.Size = new Size(255, 6);
			// 
			// _propertiesToolStripMenuItem
			// 
			this._propertiesToolStripMenuItem.Image = PlantToolsResources.PDMPropertiesPaletteGreen;
			this._propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
			this._propertiesToolStripMenuItem.Size = new Size(258, 22);
			this._propertiesToolStripMenuItem.Text = "Properties";
			this._propertiesToolStripMenuItem.Click += new EventHandler(this.OnPropertiesToolStripMenuItem_Click);
			// 
			// _relationshipsToolStripMenuItem
			// 
			this._relationshipsToolStripMenuItem.Image = PlantToolsResources.RelationshipPanel;
			this._relationshipsToolStripMenuItem.Name = "_relationshipsToolStripMenuItem";
			this._relationshipsToolStripMenuItem.Size = new Size(258, 22);
			this._relationshipsToolStripMenuItem.Text = "Relationships";
			this._relationshipsToolStripMenuItem.Click += new EventHandler(this.OnRelationshipsToolStripMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator4
			// 
			this._gridViewContextMenuSeparator4.Name = "_gridViewContextMenuSeparator4";
			this._gridViewContextMenuSeparator4.Size = new Size(255, 6);
			// 
			// _gridViewContextMenuSeparator5
			// 
			this._gridViewContextMenuSeparator5.Name = "_gridViewContextMenuSeparator5";
			this._gridViewContextMenuSeparator5.Size = new Size(255, 6);
			// 
			// _filterBySelectionMenuItem
			// 
			this._filterBySelectionMenuItem.Name = "_filterBySelectionMenuItem";
			this._filterBySelectionMenuItem.Size = new Size(258, 22);
			this._filterBySelectionMenuItem.Text = "Filter By Selection";
			this._filterBySelectionMenuItem.Click += new EventHandler(this.OnFilterBySelectionMenuItem_Click);
			// 
			// _filterExcludingSelectionMenuItem
			// 
			this._filterExcludingSelectionMenuItem.Name = "_filterExcludingSelectionMenuItem";
			this._filterExcludingSelectionMenuItem.Size = new Size(258, 22);
			this._filterExcludingSelectionMenuItem.Text = "Filter Excluding Selection";
			this._filterExcludingSelectionMenuItem.Click += new EventHandler(this.OnFilterExcludingSelectionMenuItem_Click);
			// 
			// _removeFilterMenuItem
			// 
			this._removeFilterMenuItem.Name = "_removeFilterMenuItem";
			this._removeFilterMenuItem.Size = new Size(258, 22);
			this._removeFilterMenuItem.Text = "Remove Filter";
			this._removeFilterMenuItem.Click += new EventHandler(this.OnRemoveFilterMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator6
			// 
			this._gridViewContextMenuSeparator6.Name = "_gridViewContextMenuSeparator6";
			this._gridViewContextMenuSeparator6.Size = new Size(255, 6);
			// 
			// _assignTagToolStripMenuItem
			// 
			this._assignTagToolStripMenuItem.Name = "_assignTagToolStripMenuItem";
			this._assignTagToolStripMenuItem.Size = new Size(258, 22);
			this._assignTagToolStripMenuItem.Text = "Assign Tag...";
			this._assignTagToolStripMenuItem.Click += new EventHandler(this.OnAssignTagToolStripMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator7
			// 
			this._gridViewContextMenuSeparator7.Name = "_gridViewContextMenuSeparator7";
			this._gridViewContextMenuSeparator7.Size = new Size(255, 6);
			// 
			// _addOwnedNGNPOToolStripMenuItem
			// 
			this._addOwnedNGNPOToolStripMenuItem.Image = PlantToolsResources.AddNGNPOBmp;
			this._addOwnedNGNPOToolStripMenuItem.Name = "_addOwnedNGNPOToolStripMenuItem";
			this._addOwnedNGNPOToolStripMenuItem.Size = new Size(258, 22);
			this._addOwnedNGNPOToolStripMenuItem.Text = "Add owned object without graphic";
			this._addOwnedNGNPOToolStripMenuItem.Click += new EventHandler(this.OnAddOwnedNGNPOToolStripMenuItem_Click);
			// 
			// _addOwnedGNPOToolStripMenuItem
			// 
			this._addOwnedGNPOToolStripMenuItem.Image = PlantToolsResources.AddGNPOBmp;
			this._addOwnedGNPOToolStripMenuItem.Name = "_addOwnedGNPOToolStripMenuItem";
			this._addOwnedGNPOToolStripMenuItem.Size = new Size(258, 22);
			this._addOwnedGNPOToolStripMenuItem.Text = "Add owned object with graphic";
			this._addOwnedGNPOToolStripMenuItem.Click += new EventHandler(this.OnAddOwnedGNPOToolStripMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator8
			// 
			this._gridViewContextMenuSeparator8.Name = "_gridViewContextMenuSeparator8";
			this._gridViewContextMenuSeparator8.Size = new Size(255, 6);
			// 
			// _setAsOwnerToolStripMenuItem
			// 
			this._setAsOwnerToolStripMenuItem.Name = "_setAsOwnerToolStripMenuItem";
			this._setAsOwnerToolStripMenuItem.Size = new Size(258, 22);
			this._setAsOwnerToolStripMenuItem.Text = "Set as owner";
			this._setAsOwnerToolStripMenuItem.Click += new EventHandler(this.OnSetAsOwnerToolStripMenuItem_Click);
			// 
			// _setAsOwnedToolStripMenuItem
			// 
			this._setAsOwnedToolStripMenuItem.Name = "_setAsOwnedToolStripMenuItem";
			this._setAsOwnedToolStripMenuItem.Size = new Size(258, 22);
			this._setAsOwnedToolStripMenuItem.Text = "Set as owned";
			this._setAsOwnedToolStripMenuItem.Click += new EventHandler(this.OnSetAsOwnedToolStripMenuItem_Click);
			// 
			// _changeToDbValueToolStripMenuItem
			// 
			this._changeToDbValueToolStripMenuItem.Name = "_changeToDbValueToolStripMenuItem";
			this._changeToDbValueToolStripMenuItem.Size = new Size(258, 22);
			this._changeToDbValueToolStripMenuItem.Text = "Change to database value";
			this._changeToDbValueToolStripMenuItem.Click += new EventHandler(this.OnChangeToDbValueToolStripMenuItem_Click);
			// 
			// _changeToOldValueToolStripMenuItem
			// 
			this._changeToOldValueToolStripMenuItem.Name = "_changeToOldValueToolStripMenuItem";
			this._changeToOldValueToolStripMenuItem.Size = new Size(258, 22);
			this._changeToOldValueToolStripMenuItem.Text = "Change to old value";
			this._changeToOldValueToolStripMenuItem.Click += new EventHandler(this.OnChangeToOldValueToolStripMenuItem_Click);
			// 
			// _gridViewContextMenuSeparator9
			// 
			this._gridViewContextMenuSeparator9.Name = "_gridViewContextMenuSeparator9";
			this._gridViewContextMenuSeparator9.Size = new Size(255, 6);
			// 
			// _linkConfigExtDataToolStripMenuItem
			// 
			this._linkConfigExtDataToolStripMenuItem.Name = "_linkConfigExtDataToolStripMenuItem";
			this._linkConfigExtDataToolStripMenuItem.Size = new Size(258, 22);
			this._linkConfigExtDataToolStripMenuItem.Text = "Link configurations external data...";
			this._linkConfigExtDataToolStripMenuItem.Click += new EventHandler(this.OnLinkConfigExtDataToolStripMenuItem_Click);
			// 
			// _convertToGraphicalNPOToolStripMenuItem
			// 
			this._convertToGraphicalNPOToolStripMenuItem.Name = "_convertToGraphicalNPOToolStripMenuItem";
			this._convertToGraphicalNPOToolStripMenuItem.Size = new Size(258, 22);
			this._convertToGraphicalNPOToolStripMenuItem.Text = "Convert to Graphical NPO";
			this._convertToGraphicalNPOToolStripMenuItem.Click += new EventHandler(this.OnConvertToGraphicalToolStripMenuItem_Click);
			// 
			// _convertToNonGraphicalNPOToolStripMenuItem
			// 
			this._convertToNonGraphicalNPOToolStripMenuItem.Name = "_convertToNonGraphicalNPOToolStripMenuItem";
			this._convertToNonGraphicalNPOToolStripMenuItem.Size = new Size(258, 22);
			this._convertToNonGraphicalNPOToolStripMenuItem.Text = "Convert to Non-Graphical NPO";
			this._convertToNonGraphicalNPOToolStripMenuItem.Click += new EventHandler(this.OnConvertToNonGraphicalToolStripMenuItem_Click);
			// 
			// TabbedDataGridControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this._tableLayoutPanel);
			this.Name = "TabbedDataGridControl";
			this.Size = new Size(720, 487);
			((System.ComponentModel.ISupportInitialize)(this._gridControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._tabControl)).EndInit();
			this._tabControl.ResumeLayout(false);
			this._tableLayoutPanel.ResumeLayout(false);
			this._gridViewContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Internal Classes

		private class TagOrIdListAccessor : ITagOrIdListAccessor
		{
			private readonly TabbedViewHandler.RelatedPropertiesGroup _group;

			public List<ObjectIdValuePair> RelatedTagOrIdSelectionList => _group.TagOrIdList;

			public TagOrIdListAccessor(TabbedViewHandler.RelatedPropertiesGroup group)
			{
				_group = group;
				// Creating the accessor refreshes the group's list, so the editor always opens
				// with current ids.
				group.UpdateTagOrIdList();
			}

			public void SetGroupSelectedObject(ObjectIdValuePair value)
			{
				// Choosing an entry changes which related object the group's columns read and
				// write.
				_group.SelectedId = ((PropertiesPaletteObjectId)value.ObjectId).Id;
			}

			public void UpdateTagOrIdList()
			{
				_group.UpdateTagOrIdList();
			}
		}

		private class TagEditInfo : ITagEditInfo
		{
			private readonly ProjectPartManager _prjPartMng;

			public TagEditInfo(ProjectPartManager prjPartMng, PlantObjectId objId)
			{
				_prjPartMng = prjPartMng;
				ObjectId = new PropertiesPaletteObjectId(objId);
			}

			public IObjectId ObjectId { get; private set; }

			public Color BackColor
			{
				get
				{
					var cs = _prjPartMng.ChangesManager.GetPropChangeStatus(((PropertiesPaletteObjectId)ObjectId).Id, "Tag");
					if (cs != ChangeStatus.None)
					{
						return Manager.Instance.GetStatusColor(cs);
					}

					return Color.Empty;
				}
			}

			public object GetValue()
			{
				return _prjPartMng.ChangesManager.GetObjectProperty(((PropertiesPaletteObjectId)ObjectId).Id, "Tag");
			}
		}

		private sealed class TabbedDataGridCellAccessor : IDataGridCellAccessor
		{
			private readonly TabbedDataGridControl _dataGrid;

			public TabbedDataGridCellAccessor(TabbedDataGridControl dataGrid)
			{
				_dataGrid = dataGrid;
			}

			public AcquisitionMode GetPropertyAcquisitionMode()
			{
				string propertyName = GetPropertyName();
				var objId = GetPlantObjectId();
				var accessor = new AcquisitionAccessor(CurrentProjectPart, objId, propertyName);
				return accessor.GetAcquisitionMode();
			}

			public string GetPropertyValue()
			{
				return _dataGrid._gridView.FocusedValue as string;
			}

			public void SetPropertyAcquisitionMode(AcquisitionMode mode)
			{
				string propertyName = GetPropertyName();
				var objId = GetPlantObjectId();
				var accessor = new AcquisitionAccessor(CurrentProjectPart, objId, propertyName);
				accessor.SetAcquisitionMode(mode);
				// The editor is closed after the acquisition mode changes, so the cell is redrawn
				// with the new mode.
				_dataGrid._gridView.CloseEditor();
			}

			public void SetPropertyValue(object value)
			{
				// The value is written through the grid, which raises CellValueChanged and records
				// it in the changes manager like a user edit.
				_dataGrid._gridView.SetRowCellValue(GetFocusedRow(), GetFocusedColumn(), value);
				_dataGrid._gridView.CloseEditor();
			}

			public bool IsPropertyReadOnly()
			{
				return GetFocusedColumn().ReadOnly;
			}

			public bool IsPropertyTag()
			{
				AqaDataColumn column = GetFocusedColumn().Tag as AqaDataColumn;
				return column != null && column.IsTagColumn;
			}

			private string GetPropertyName()
			{
				return _dataGrid.GetPropertyNameForColumn(GetFocusedColumn());
			}

			private PlantObjectId GetPlantObjectId()
			{
				return _dataGrid.GetPlantObjectId(GetFocusedRow());
			}

			private GridColumn GetFocusedColumn()
			{
				return _dataGrid._gridView.FocusedColumn;
			}

			private int GetFocusedRow()
			{
				return _dataGrid._gridView.FocusedRowHandle;
			}
		}

		#endregion
	}
}
