/*
 * Shows the data of the selected tree node as a DevExpress banded grid split over tab pages, one
 * page per tab definition of the node's class configuration, and routes every edit back through
 * the active project part's ChangesManager. Initialize builds the pages; selecting a page moves
 * the one shared grid onto it and calls UpdateCurrentData, which rebinds the view, builds bands
 * from the tab's groups, tags each grid column with its PelberaDataColumn and restores the saved
 * layout. Cell styling, the row indicator and tooltips read change status back from the
 * ChangesManager. Per-cell editors are picked in CustomRowCellEdit and cached per object and
 * property, and change history loaded on each RowsGenerated adds a history button to changed
 * cells. The context menu works out which items are enabled each time it opens, from the current
 * selection.
 */
using FenroNor.PlantToolResources.Resources;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenroNor.AcPlant.DataViews;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantDataManager.PropertiesPalette;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
using FenroNor.PlantReporterCommon.Revisions;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PluginUtils.PropertiesPalette;
using FenroNor.PluginUtils.PropertiesPalette.Editors;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using Exception = System.Exception;

namespace FenroNor.PlantDataManager
{
  /// <summary>
  /// One GridControl with one BandedGridView serves all tab pages. Only the page being shown holds
  /// the grid as a child, and switching tabs swaps the data source and bands instead of creating a
  /// new grid.
  /// </summary>
  internal class TabbedDataGridControl : XtraUserControl
  {
    // events
    public event EventHandler<EventArgs> CurrentSelectionChanged;

    // fields
    private TabbedViewHandler _tabbedViewHandler;
    /// <summary>
    /// Tree node whose data is shown. The view handler takes it to look up the class configuration,
    /// the data, the last used tab and the saved column settings. It stays null until Initialize
    /// runs, and the load and save of column settings do nothing while it is null.
    /// </summary>
    private TreeListNode _selectedNode;
    private MainForm _mainForm;
    private Font _bandFont;
    /// <summary>
    /// Foreground colours for objects that are not placed: graphical and non-graphical, each with a
    /// second variant used when the object IsInXmlDataCache. They are read from the colour settings
    /// here and again when HighlightColorChanged fires.
    /// </summary>
    private Color _ngnpoColor;
    private Color _gnpoColor;
    private Color _ngnpoNiColor;
    private Color _gnpoNiColor;
    /// <summary>
    /// True while the CurrentDataSource setter rebinds the grid, so that CellValueChanged ignores
    /// the events raised by rebinding and does not write them back as user edits.
    /// </summary>
    private bool _updatingDataGrid;
    /// <summary>
    /// True while ClearData removes pages, so that SelectedPageChanged does not load data for a
    /// page that is being torn down.
    /// </summary>
    private bool _updatingTabControl;
    /// <summary>
    /// Shared editors for related-class PnPID and Tag list cells. UpdateCurrentData creates them
    /// again after it clears the grid's RepositoryItems, and CustomRowCellEdit gives them fresh
    /// data for each cell they are shown in.
    /// </summary>
    private RepositoryItemPnPidListEdit _pnpidListRepositoryItem;
    private RepositoryItemTagListEdit _tagListRepositoryItem;
    /// <summary>
    /// Dirty flag for the column layout. It is set by the move, resize, filter, grouping and
    /// sorting handlers. SaveDataGridViewColumnsSettings writes only while it is set, and a load,
    /// save or reset clears it.
    /// </summary>
    private bool _currentNodeViewSettingsChanged;
    /// <summary>
    /// Popup listing the change history of one property. It is added to this control's Controls,
    /// and the history button's click handler fills it and shows it.
    /// </summary>
    private readonly DataGridChangeHistoryPopup _historyPopup;
    /// <summary>
    /// Null when history icons are switched off or the revisions database could not be opened. In
    /// that case RowsGenerated and the history part of CustomRowCellEdit return early.
    /// </summary>
    private IPropertyChangeInfoCreator _propertyChangeInfoCreator;
    /// <summary>
    /// RowGuids of objects that have change history. The set is rebuilt on every RowsGenerated and
    /// read per cell in CustomRowCellEdit.
    /// </summary>
    private HashSet<string> _objectsWithChangeHistory;
    /// <summary>
    /// Change rows keyed by RowGuid, filled by one batch query on each RowsGenerated for only the
    /// rows that have history.
    /// </summary>
    private Dictionary<string, List<PropertyChangeRow>> _objectsChangesCache;
    /// <summary>
    /// Grid configuration captured at the last save and applied again at the end of every load of
    /// column settings. It is null until the first save.
    /// </summary>
    private GridConfig _gridConfig;
    /// <summary>
    /// Cell editors keyed "objectId-propertyName", so each object and property pair keeps its own
    /// editor instance across repaints, sorting and filtering.
    /// </summary>
    Dictionary<string, RepositoryItem> _riCache = new();

    /// <summary>
    /// Fetches the logger from LogHelper on each access instead of storing it.
    /// </summary>
    private static ILog Log => LogHelper.Log();

    public TabbedDataGridControl()
    {
      // Removing the handler before adding it means this instance is attached at most once to the
      // language change event.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      // Must run first: it creates the grid, view, tab control and menu items that every following
      // line uses.
      InitializeComponent();

      // The accessor works on whatever cell of this control's view has focus at call time; the
      // history popup uses it to read and set the focused property.
      IDataGridCellAccessor cellAccessor = new TabbedDataGridCellAccessor(this);
      _historyPopup = new DataGridChangeHistoryPopup(cellAccessor);

      // add changes history popup to the control
      Controls.Add(_historyPopup);

      // Called again on each language change, so menu texts always come from the resources of the
      // current language.
      Localize();

      // This only sets the text shown beside the menu items; ShortcutKeys is not set here.
      _cutMenuItem.ShortcutKeyDisplayString = @"Ctrl+X";
      _copyMenuItem.ShortcutKeyDisplayString = "Ctrl+C";
      _pasteMenuItem.ShortcutKeyDisplayString = "Ctrl+V";

      // The reset-value items stay hidden until the context menu's Opening handler finds that
      // IsResetValueAllowed holds for the focused cell.
      _gridViewContextMenuSeparator5.Visible = false;
      _changeToDbValueToolStripMenuItem.Visible = false;
      _changeToOldValueToolStripMenuItem.Visible = false;

      // Each setting holds a packed ARGB integer that Color.FromArgb turns back into a colour. The
      // same four settings are read again in OnSettings_HighlightColorChanged.
      _ngnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
      _gnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
      _ngnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status017Color);
      _gnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status016Color);

      _gridControl.Dock = DockStyle.Fill;
      // Grid view events are wired here, CustomColumnSort and ValidatingEditor in
      // InitializeComponent, and CustomRowCellEdit is attached at the end of UpdateCurrentData.
      _gridView.RowCellStyle += On_bandedGridView_RowCellStyle;
      _gridView.CustomColumnDisplayText += On_bandedGridView_CustomColumnDisplayText;
      _gridView.KeyDown += On_bandedGridView_KeyDown;
      _gridView.CustomDrawRowIndicator += On_bandedGridView_CustomDrawRowIndicator;
      _gridView.CellValueChanged += On_bandedGridView_CellValueChanged;
      _gridView.ShowingEditor += On_bandedGridView_ShowingEditor;
      _gridView.ShownEditor += On_bandedGridView_ShownEditor;
      _gridView.EndSorting += On_bandedGridView_EndSorting;
      _gridView.SelectionChanged += On_bandedGridView_SelectionChanged;
      _gridView.ColumnPositionChanged += On_bandedGridView_ColumnPositionChanged;
      _gridView.EndGrouping += On_bandedGridView_EndGrouping;
      _gridView.ColumnFilterChanged += On_bandedGridView_ColumnFilterChanged;
      _gridView.ColumnWidthChanged += On_bandedGridView_ColumnWidthChanged;
      _gridView.SubstituteFilter += On_bandedGridView_SubstituteFilter;
      // Closing the editor on wheel scrolling ends any open in-place edit before the rows move
      // under it.
      _gridControl.MouseWheel += On_gridControl_MouseWheel;

      // Changing moves the shared grid onto the incoming page before Changed loads that page's
      // data.
      _tabControl.SelectedPageChanging += On_tabControl_SelectedPageChanging;
      _tabControl.SelectedPageChanged += On_tabControl_SelectedPageChanged;


      // this is temporary for the design of the control, so that we can see the view
      if (_tableLayoutPanel.Controls.Contains(_gridControl))
      {
        // The designer puts the grid in the second row of the table layout. After it is removed
        // the grid has no parent until a tab page is selected, so nothing shows beneath the tabs.
        _tableLayoutPanel.Controls.Remove(_gridControl);
      }

      // The same strip serves every tab, because the grid control itself moves between pages.
      _gridControl.ContextMenuStrip = _gridViewContextMenuStrip;

      // The default tooltip controller raises this for every control that uses it, so the handler
      // first checks that the control under the mouse is this grid.
      ToolTipController.DefaultController.GetActiveObjectInfo += OnDefController_GetActiveObjectInfo;

      // Reloads the not-placed colours when the user changes them in the settings.
      Manager.Instance.Settings.HighlightColorChanged += OnSettings_HighlightColorChanged;
    }

    /// <summary>
    /// Hidden from designer serialization so the designer never writes a value for it. It maps
    /// straight onto the view's OptionsBehavior.Editable, which the Delete key handler also checks.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Editable
    {
      get => _gridView.OptionsBehavior.Editable;
      set => _gridView.OptionsBehavior.Editable = value;
    }

    // methods        
    internal void Localize()
    {
      // Resource strings are read at call time, so calling this again after a language change
      // picks up the new texts.
      this._cutMenuItem.Text = PlantToolsResources.CutText;
      this._copyMenuItem.Text = PlantToolsResources.CopyText;
      this._pasteMenuItem.Text = PlantToolsResources.PasteText;
      this._propertiesToolStripMenuItem.Text = PlantToolsResources.PropertiesContextMenuItem;
      this._propertiesToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenPropertiesPalette;
      this._assignTagToolStripMenuItem.Text = PlantToolsResources.AssignTagContextMenu;
      this._deleteNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_DeleteNPO;
      this._relationshipsToolStripMenuItem.Text = PlantToolsResources.Relationships;
      this._relationshipsToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenRelationshipPanel;

      this._filterBySelectionMenuItem.Text = PlantToolsResources.FilterBySelection;
      this._filterExcludingSelectionMenuItem.Text = PlantToolsResources.FilterExcludingSelection;
      this._removeFilterMenuItem.Text = PlantToolsResources.RemoveFilter;
      this._addOwnedNGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedNGNPO;
      this._addOwnedGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedGNPO;
      this._setAsOwnerToolStripMenuItem.Text = PlantToolsResources.SetAsOwner;
      this._setAsOwnedToolStripMenuItem.Text = PlantToolsResources.SetAsOwned;
      this._linkConfigExtDataToolStripMenuItem.Text = PlantToolsResources.LinkConfigExternalData;
      this._convertToGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToGraphical;
      this._convertToNonGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToNonGraphical;

    }

    private void OnCurrentLanguageChanged(object sender, LanguageCultureEventArgs e)
    {
      Localize();
    }

    /// <summary>
    /// Detaches the grid from every page before the pages are removed with dispose set to true.
    /// Disposing a page disposes its child controls, and the shared grid must survive.
    /// </summary>
    public void ClearData()
    {
      foreach (XtraTabPage tabPage in _tabControl.TabPages)
      {
        if (tabPage.Controls.Contains(_gridControl))
        {
          tabPage.Controls.Remove(_gridControl);
        }
      }

      try
      {
        // The flag is set inside try and cleared in finally so that an exception cannot leave page
        // change events muted.
        _updatingTabControl = true;
        // Always removes index 0 until no pages are left, which also drops the designer's
        // placeholder pages on the first call.
        while (_tabControl.TabPages.Count > 0)
        {
          var tabPage = _tabControl.TabPages[0];
          _tabControl.TabPages.Remove(tabPage, true);
        }
      }
      finally
      {
        _updatingTabControl = false;
      }
    }

    /// <summary>
    /// Resets the editor cache, removes the old pages, stores the handler, node and form, and adds
    /// one page per shown tab. Data is not loaded here; the SelectedPageChanged handler loads it
    /// when a page becomes selected.
    /// </summary>
    public void Initialize(TabbedViewHandler tabbedView, TreeListNode selectedNode, MainForm mainForm)
    {
      // Cached cell editors are keyed by object id, and those objects belong to the previous
      // data. The cache is replaced before the new data is loaded.
      _riCache = new();

      ClearData();

      _tabbedViewHandler = tabbedView;
      _selectedNode = selectedNode;
      _mainForm = mainForm;

      // With no class configuration the method returns after clearing, leaving no pages and an
      // unbound grid.
      ClassConfiguration classConfig = tabbedView.GetClassConfig(selectedNode);

      if (classConfig == null)
      {
        return;
      }

      // The last used tab is matched against the page Name. If no page matches, the tab control
      // keeps its own choice of selected page.
      string currentTabName = tabbedView.GetClassLastUsedTab(selectedNode);

      XtraTabPage activeTabPage = null;

      foreach (TabDefinition tabDefinition in classConfig.Tabs)
      {
        // continue if this tab has only acad properties, if this is the case, we will not add it
        if (tabDefinition.HasOnlyAcadProperties())
        {
          continue;
        }


        // Name keeps the raw tab name for matching, and Tag carries the TabDefinition that
        // SelectedPageChanged reads back. Text doubles each ampersand, so a tab named "A&B" shows
        // as "A&B" instead of underlining B as a mnemonic.
        XtraTabPage tabPage = new XtraTabPage
        {
          Name = tabDefinition.Name,
          Text = EscapeText(tabDefinition.Name),
          Tag = tabDefinition
        };

        _tabControl.TabPages.Add(tabPage);

        if (currentTabName == tabPage.Name)
        {
          activeTabPage = tabPage;
        }
      }


      if (activeTabPage != null)
      {
        _tabControl.SelectedTabPage = activeTabPage;
      }
    }

    /// <summary>
    /// Refreshes the bound table's values for the given objects, then updates the related-object
    /// groups of other rows that point at those objects. PostEditor commits any open editor before
    /// RefreshData repaints. It does nothing when no data is bound.
    /// </summary>
    public void HandleObjectsDataChanged(List<PlantObjectId> objIds)
    {
      if (CurrentDataSource != null)
      {
        PelberaDataTable dt = CurrentDataSource.Table;
        if (dt != null)
        {
          CurrentProjectPart.ChangesManager.UpdateTableValues(dt, objIds);

          UpdateRelatedObjectsData(dt, objIds);

          _gridView.PostEditor();
          _gridView.RefreshData();
        }
      }
    }

    /// <summary>
    /// Copies the selection to the clipboard, then clears every writable selected cell by writing
    /// DBNull through the ChangesManager. A cell is skipped when its column is ReadOnly or
    /// IsCellReadOnly holds (related, tag, To/From or acquire-mode cells). Failures are logged and
    /// shown in an error dialog.
    /// </summary>
    public void HandleCut()
    {
      try
      {
        _gridView.CopyToClipboard();

        // All target cells are gathered before any value is written, so the writes run over a
        // fixed list built from the selection as it was when the cut began.
        var valuesToRemove = new List<Tuple<PelberaDataRow, PelberaDataColumn>>();

        GridCell[] cells = _gridView.GetSelectedCells();

        if (cells.Length != 0)
        {
          PelberaDataView dataView = CurrentDataSource;

          for (int i = 0; i < cells.Length; i++)
          {
            if (!cells[i].Column.ReadOnly)
            {
              var cell = cells[i];
              PelberaDataRow dataRow = _gridView.GetAqaDataRow(cell.RowHandle);
              var column = (PelberaDataColumn)dataView.Table.Columns[cell.Column.FieldName];

              if (dataRow != null && column != null && !IsCellReadOnly(dataRow, column))
              {
                valuesToRemove.Add(new Tuple<PelberaDataRow, PelberaDataColumn>(dataRow, column));
              }
            }
          }
        }

        foreach (Tuple<PelberaDataRow, PelberaDataColumn> valueToRemove in valuesToRemove)
        {
          // Each cleared value is sent with ChangeSource.User, the same way a typed edit is.
          CurrentProject.ActivePart.ChangesManager.SetNewData(valueToRemove.Item1, valueToRemove.Item2.ColumnName, DBNull.Value, ChangeSource.User, null);
        }
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(135, this, PlantToolsResources.ErrorText,
          ex.Message, ex);

        Log.Error(ex.Message, ex);
      }
    }

    public void HandleCopy()
    {
      try
      {
        _gridView.CopyToClipboard();
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(136, this, PlantToolsResources.ErrorText,
          ex.Message, ex);

        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Pastes clipboard text into the grid. Text with a line break or tab is read as a table and
    /// laid out from each starting cell; any other text goes into every selected cell. Each target
    /// then passes through PasteValue, which drops cells that are read-only or whose type does not
    /// match. Paste does nothing unless IsPasteAllowed finds at least one accepting cell.
    /// </summary>
    public void HandlePaste()
    {
      try
      {
        if (IsPasteAllowed() == false)
        {
          return;
        }

        GridCell[] cells = _gridView.GetSelectedCells();

        if (cells.Length != 0)
        {
          try
          {
            if (Clipboard.ContainsText())
            {
              PelberaDataView dataView = CurrentDataSource;

              var valuesToUpdate = new List<Tuple<PelberaDataRow, PelberaDataColumn, string>>();

              string text = Clipboard.GetText();

              if (text.Contains("\r\n") || text.Contains("\t"))
              {
                // it is a list
                var valueList = _gridView.ClipboardTextToCellValues(text);

                if (valueList != null)
                {
                  // The widest parsed row sets the column span. For rows ["a","b"] and ["c"],
                  // maxColNumber is 2 and the block asked for is 2 rows by 2 columns.
                  int maxColNumber = 0;
                  foreach (List<string> t in valueList)
                  {
                    if (maxColNumber < t.Count)
                    {
                      maxColNumber = t.Count;
                    }
                  }

                  // Each starting cell gets the whole block. With a start at row 5 and visible
                  // column 3, "a" goes to (5,3), "b" to (5,4) and "c" to (6,3).
                  List<Tuple<int, GridColumn>> startingCells = _gridView.GetStartingCellsForPaste(valueList.Count, maxColNumber);

                  if (startingCells != null)
                  {
                    foreach (Tuple<int, GridColumn> startingCell in startingCells)
                    {
                      for (int i = 0; i < valueList.Count; i++)
                      {
                        int row = startingCell.Item1 + i;

                        for (int j = 0; j < valueList[i].Count; j++)
                        {
                          int col = startingCell.Item2.VisibleIndex + j;

                          // Targets below the last data row or right of the last visible column
                          // are dropped, not wrapped, so a block pasted near the edge is cut off.
                          if (_gridView.IsValidRowHandle(row) && row < _gridView.DataRowCount && col < _gridView.VisibleColumns.Count)
                          {
                            // col is a visible position; it is turned into an absolute index into
                            // Columns, where -1 means no column sits at that position.
                            int colAbsIndex = _gridView.GetAbsoluteColumnIndexFromDisplayIndex(col);

                            if (colAbsIndex != -1 && !IsCellReadOnly(row, _gridView.Columns[colAbsIndex]))
                            {
                              PelberaDataRow dataRow = _gridView.GetAqaDataRow(row);
                              var column = (PelberaDataColumn)dataView.Table.Columns[_gridView.Columns[colAbsIndex].FieldName];

                              valuesToUpdate.Add(new Tuple<PelberaDataRow, PelberaDataColumn, string>(dataRow, column, valueList[i][j]));
                            }
                          }
                        }
                      }
                    }
                  }
                }
              }
              else
              {
                for (int i = 0; i < cells.Length; i++)
                {
                  if (!cells[i].Column.ReadOnly)
                  {
                    var cell = cells[i];
                    PelberaDataRow dataRow = _gridView.GetAqaDataRow(cell.RowHandle);
                    var column = (PelberaDataColumn)dataView.Table.Columns[cell.Column.FieldName];

                    if (dataRow != null && column != null && !IsCellReadOnly(dataRow, column))
                    {
                      valuesToUpdate.Add(new Tuple<PelberaDataRow, PelberaDataColumn, string>(dataRow, column, text));
                    }
                  }
                }
              }

              // PasteValue checks read-only and data type again for each value, so a value that
              // does not fit its column is skipped without a message.
              foreach (var valueTpUpdate in valuesToUpdate)
              {
                PasteValue(valueTpUpdate.Item1, valueTpUpdate.Item2, valueTpUpdate.Item3);
              }
            }
          }
          catch (ExternalException)
          {
          }
        }
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(137, this, PlantToolsResources.ErrorText,
          ex.Message, ex);

        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Delegates to the view's GetSelectedObjectIds helper; the context menu and menu actions use
    /// this list.
    /// </summary>
    public List<PlantObjectId> GetSelectedObjectIds()
    {
      return _gridView.GetSelectedObjectIds();
    }

    public PlantObjectId GetCurrentObjectId()
    {
      // int.MinValue is the grid's invalid row handle. With no focused row, or a focused row that
      // is not a data row, PlantObjectId.Null is returned.
      if (_gridView.FocusedRowHandle != int.MinValue)
      {
        var dataRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
        if (dataRow != null)
        {
          return dataRow.PlantObjectId;
        }
      }

      return PlantObjectId.Null;
    }

    public bool IsEditing()
    {
      return _gridView.IsEditing;
    }

    /// <summary>
    /// Focuses the row of the given object and selects its first visible cell. It returns false for
    /// an invalid id, an object with no visible row, or any exception.
    /// </summary>
    public bool SelectRowForObjectId(PlantObjectId objId)
    {
      bool rc = false;
      try
      {
        if (objId.IsValid)
        {
          int rowHandle = FindRowHandle(objId);
          if (_gridView.IsValidRowHandle(rowHandle))
          {
            _gridView.FocusedRowHandle = rowHandle;

            if (_gridView.VisibleColumns.Count > 0)
            {
              _gridView.SelectCell(rowHandle, _gridView.VisibleColumns[0]);
            }

            rc = true;
          }
        }

        return rc;
      }
      catch
      {
        return rc;
      }
    }

    /// <summary>
    /// With no rows the current visibility is kept, because every column would count as empty.
    /// Otherwise every column is made visible, except that when HideEmptyColumns is on a column
    /// with no non-empty value in any data row is hidden.
    /// </summary>
    public void UpdateColumnsVisibility()
    {
      if (_gridView.RowCount == 0)
      {
        return;
      }

      foreach (GridColumn col in _gridView.Columns)
      {
        col.Visible = !Manager.Instance.Settings.ViewOptions.HideEmptyColumns || !IsColumnEmpty(col.FieldName);
      }
    }

    /// <summary>
    /// Refresh on the bound data view followed by RefreshData makes the grid read its rows again;
    /// the hide-without-history filtering is done in OnDataSource_RowsGenerated.
    /// </summary>
    public void HandleRecordsWithoutChangeVisibility()
    {
      CurrentDataSource?.Refresh();
      _gridView.RefreshData();
    }

    /// <summary>
    /// Applies saved widths and column order first, then restores the full saved layout stream on
    /// top. Without saved settings it resets to defaults only when resetIfNeeded is true.
    /// GridConfig is restored in both cases, and the dirty flag is cleared because a load is not a
    /// user change.
    /// </summary>
    public void LoadDataGridViewColumnsSettings(bool resetIfNeeded)
    {
      if (CurrentDataSource == null || _selectedNode == null)
      {
        _currentNodeViewSettingsChanged = false;
        return;
      }

      // get the views
      ViewNodeSettings settings = _tabbedViewHandler.GetViewNodeColumnsSettings(_selectedNode, true);
      if (settings != null)
      {
        int selectedColIndex = 0;
        // The saved array is indexed by visible position, and hidden columns leave null slots. For
        // saved [A, null, B], A moves to 0 and B to 1, because selectedColIndex only grows on a
        // match.
        foreach (ColumnSettings colSettings in settings.ColumnsSettings)
        {
          if (colSettings != null)
          {
            BandedGridColumn col = _gridView.Columns.ColumnByFieldName(colSettings.Name);
            if (col != null)
            {
              col.Width = colSettings.Width;
              // Order is set inside the column's owner band; a column without a band keeps its
              // place and still takes a slot in the count.
              col.OwnerBand?.Columns.MoveTo(selectedColIndex, col);

              ++selectedColIndex;
            }
          }
        }

        if (settings.DataSettings != null)
        {
          OptionsLayoutGrid options = CreateSettingsStorageOptions();
          _gridView.RestoreLayoutFromStream(settings.DataSettings, options);
          // Rewinds the stream after reading so the same stored settings can be restored again on
          // the next load.
          settings.DataSettings.Seek(0, SeekOrigin.Begin);
        }
      }
      else if (resetIfNeeded)
      {
        ResetColumnSettingsToDefault();
      }

      GridConfig.Restore(_gridConfig, _gridView);

      _currentNodeViewSettingsChanged = false;
    }

    public void CloseEditor()
    {
      _gridView.CloseEditor();
    }

    /// <summary>
    /// Stores the column layout of the current node, but only after a layout change has set the
    /// dirty flag. Errors are logged and do not reach the caller.
    /// </summary>
    public void SaveDataGridViewColumnsSettings()
    {
      if (_tabbedViewHandler == null)
      {
        return;
      }

      try
      {
        if (!_currentNodeViewSettingsChanged || CurrentDataSource == null || _selectedNode == null)
        {
          _currentNodeViewSettingsChanged = false;
          return;
        }

        // The node name and its path joined with backslashes identify which node these settings
        // belong to.
        var viewSettings = new ViewNodeSettings(ViewHandler.GetNodeName(_selectedNode), ViewHandler.GetNodePath(_selectedNode, @"\"));

        // The array has one slot per column, indexed by VisibleIndex. With columns A, B, C, D
        // where C is hidden, the result is [A, B, D, null].
        var colSettings = new ColumnSettings[_gridView.Columns.Count];

        foreach (GridColumn col in _gridView.Columns)
        {
          var colSetting = new ColumnSettings(col.FieldName, col.Width);

          // Hidden columns have VisibleIndex -1 and are left out, which leaves null slots at the
          // end that the load skips.
          if (col.VisibleIndex >= 0 && col.VisibleIndex < colSettings.Length)
          {
            colSettings[col.VisibleIndex] = colSetting;
          }
        }

        viewSettings.ColumnsSettings = new List<ColumnSettings>(colSettings);

        // data settings -> the column layout
        viewSettings.DataSettings = new MemoryStream();
        OptionsLayoutGrid options = CreateSettingsStorageOptions();
        // Saves column layout together with data settings (sorting, grouping, filter), as set by
        // CreateSettingsStorageOptions.
        _gridView.SaveLayoutToStream(viewSettings.DataSettings, options);
        // Rewinds so whoever reads the stored stream later starts at the beginning.
        viewSettings.DataSettings.Seek(0, SeekOrigin.Begin);

        // Settings are stored per project part type and per view handler name, under the node name
        // and path.
        Manager.Instance.CurrentProject.ProjectUserSettings.SetViewSettings(CurrentProjectPart.PartTypeName, _tabbedViewHandler.Name, viewSettings);

        // Kept only in this field and applied again at the end of the next load.
        _gridConfig = GridConfig.Save(_gridView);

        _currentNodeViewSettingsChanged = false;
      }
      catch (Exception ex)
      {
        Log.Error(ex.Message, ex);
      }
    }

    /// <summary>
    /// Puts every column back in its absolute order with a width of 100. Any non-negative
    /// VisibleIndex makes a column visible, so hidden columns reappear as well. Exceptions are
    /// ignored.
    /// </summary>
    public void ResetColumnSettingsToDefault()
    {
      try
      {
        foreach (GridColumn col in _gridView.Columns)
        {
          col.VisibleIndex = col.AbsoluteIndex;
          col.Width = 100;
        }

        _currentNodeViewSettingsChanged = false;
      }
      catch (Exception)
      {
        //ignore
      }
    }

    // properties
    private static ProjectManager CurrentProject => Manager.Instance.CurrentProject;

    /// <summary>
    /// Each link in this chain of properties may be null, and a missing project, part or database
    /// yields null instead of throwing.
    /// </summary>
    private static IDatabase_ CurrentDatabase => CurrentProjectPart?.Database;

    private static IACPDatabase CurrentACPDatabase => CurrentDatabase?.ACPDatabase;

    private static ProjectPartManager CurrentProjectPart => CurrentProject?.ActivePart;

    /// <summary>
    /// Setting rebuilds the grid inside Begin/End update pairs, so it repaints once at the end.
    /// Bands, columns and the filter are cleared, and the new view is bound through a
    /// BindingSource, after which the grid creates its columns from the new source. Getting returns
    /// the bound PelberaDataView or null.
    /// </summary>
    private PelberaDataView CurrentDataSource
    {
      set
      {
        try
        {
          // Set first so that CellValueChanged events raised while rebinding are ignored.
          _updatingDataGrid = true;

          _gridControl.BeginUpdate();
          _gridView.BeginUpdate();
          _gridView.BeginDataUpdate();


          foreach (GridBand band in _gridView.Bands)
          {
            band.Columns.Clear();
          }

          _gridView.Bands.Clear();
          _gridView.Columns.Clear();

          _gridControl.DataSource = null;

          // A filter from the previous data may name columns that no longer exist, so it is
          // dropped before rebinding.
          _gridView.ActiveFilterString = null;

          if (value != null)
          {
            // Binding through a BindingSource is what lets the getter recover the PelberaDataView. Any
            // other kind of data source reads back as null.
            var bs = new BindingSource(value, null);
            _gridControl.DataSource = bs;
          }

          // When value is null there are no columns and this loop does nothing.
          foreach (GridColumn col in _gridView.Columns)
          {
            if (col.ColumnType == typeof(string))
            {
              // String columns get custom sorting, which OnGridView_CustomColumnSort uses to
              // compare numeric text as numbers.
              col.SortMode = ColumnSortMode.Custom;
            }

            if (col.FieldName.Equals("PnID"))
            {
              // The PnID column gets a hypertext label editor built with the drawing number
              // delimiter of the data views.
              new GridViewUtils(AcPlant.DataViews.DataView.DrawingNumberDelimiter).SetRepositoryItemHypertextLabel(col, _gridControl);
            }
          }
        }
        finally
        {
          // Runs even when binding throws, so the update counters are always balanced; the
          // rebinding flag is cleared last.
          _gridControl.EndUpdate();
          _gridView.EndDataUpdate();
          _gridView.EndUpdate();
          _updatingDataGrid = false;
        }
      }
      get
      {
        if (_gridControl.DataSource != null)
        {
          if (_gridControl.DataSource is BindingSource bs)
          {
            return bs.DataSource as PelberaDataView;
          }
        }

        return null;
      }
    }

    /// <summary>
    /// Adding an owned object without graphic is possible only in a P&amp;ID part, in the project
    /// data view, or in the drawing data view while at least one drawing is selected.
    /// </summary>
    private bool IsAddingNGNPOEnabled => _tabbedViewHandler != null && CurrentProjectPart.PartType == ProjectPartType.PnId && (_tabbedViewHandler.ViewType == DataViewType.ProjectDataPP || ((_tabbedViewHandler.ViewType == DataViewType.DrawingDataPP) && (CurrentProjectPart.SelectedDrawings.Count > 0)));

    /// <summary>
    /// Same condition as IsAddingNGNPOEnabled, used for the owned object with graphic.
    /// </summary>
    private bool IsAddingGNPOEnabled => _tabbedViewHandler != null && CurrentProjectPart.PartType == ProjectPartType.PnId && (_tabbedViewHandler.ViewType == DataViewType.ProjectDataPP || ((_tabbedViewHandler.ViewType == DataViewType.DrawingDataPP) && (CurrentProjectPart.SelectedDrawings.Count > 0)));

    // methods
    private static OptionsLayoutGrid CreateSettingsStorageOptions()
    {
      // Stores column layout plus data settings such as sorting, grouping and filter, and is used
      // for both saving and restoring so the two sides match.
      return new OptionsLayoutGrid { Columns = { StoreLayout = true }, StoreDataSettings = true };
    }

    /// <summary>
    /// Scans the data rows, which exclude rows hidden by the filter. A null value or one whose text
    /// is empty counts as empty; DBNull prints as an empty string, so DBNull counts as empty too.
    /// </summary>
    private bool IsColumnEmpty(string colName)
    {
      for (int i = 0; i < _gridView.DataRowCount; i++)
      {
        object val = _gridView.GetRowCellValue(i, colName);
        if (val != null && !string.IsNullOrEmpty(val.ToString()))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Read through SettingsManager on every access, so a changed setting applies on the next data
    /// load.
    /// </summary>
    public static PlantProjectConfig.Configs.ChangeLoggingConfig.ChangeLoggingSettings ChangeLoggingSettings =>
      SettingsManager.Instance.ChangeLoggingSettings;

    /// <summary>
    /// Returns null when no revisions handler could be created. The handler is disposed in finally
    /// right after the table is read, even if reading throws.
    /// </summary>
    private static DataTable GetRevisionsTable(ProjectManager project)
    {
      var revHandler = GetRevisionsHandler(project);
      if (revHandler == null) return null;

      try
      {
        return revHandler.GetRevisionsTable();
      }
      finally
      {
        revHandler.Dispose();
      }
    }

    /// <summary>
    /// Opens the revisions database in a subfolder of the project folder. If the constructor
    /// throws, the error is logged and null is returned, which switches the change history feature
    /// off for this load. The database is registered with Manager only after the handler was
    /// created.
    /// </summary>
    private static RevisionsHandler GetRevisionsHandler(ProjectManager project)
    {
      var revDatabasePath = Path.Combine(
        project.ProjectFolder,
        "ACPlantTools");

      try
      {
        var handler = new RevisionsHandler(
          revDatabasePath,
          null,
          project.ProjectFolder,
          project.User,
          project.Password);

        Manager.RegisterRevisionDatabase(project);

        return handler;
      }
      catch (Exception ex)
      {
        Log.Error($"Revisions database unavailable, continuing without change history: {ex.Message}", ex);
        return null;
      }
    }

    /// <summary>
    /// Creates a change log for the current project with the project's credentials and returns its
    /// database processor, which the change info provider queries.
    /// </summary>
    private static IADBProcessor GetChangeLogDbProcessor(ProjectManager project)
    {
      var changeLog = new AcPlant.ChangeLog.ChangeLog(
        project.ProjectFolder,
        project.User,
        project.Password);

      return changeLog.DbProcessor;
    }

    /// <summary>
    /// Returns null, which switches history icons off, when the setting hides them or the revisions
    /// table is unavailable. Otherwise it builds a provider over the change log for the active
    /// part, sorted newest first when ChangeLogOrder is 0.
    /// </summary>
    private static PropertyChangeInfoCreator GetPropertyChangeInfoCreator()
    {
      if (!ChangeLoggingSettings.IsHistoryIconInDataGridVisible)
      {
        return null;
      }

      var revisionsTable = GetRevisionsTable(Manager.Instance.CurrentProject);
      if (revisionsTable == null) return null;

      var dbProcessor = GetChangeLogDbProcessor(Manager.Instance.CurrentProject);

      var objChangeInfoProvider = new ObjectChangeInfoProvider(
        dbProcessor,
        Manager.Instance.CurrentProject.ActivePart.ProjectPart,
        revisionsTable)
      {
        SortHistoryNewToOld = ChangeLoggingSettings.ChangeLogOrder == 0
      };

      return new PropertyChangeInfoCreator(objChangeInfoProvider);
    }

    /// <summary>
    /// Returns default(PlantObjectId) for a row that is not a PelberaDataRow; CustomRowCellEdit,
    /// which uses it, checks both IsNull and IsValid.
    /// </summary>
    private PlantObjectId GetPlantObjectId(int rowHandle)
    {
      var dataRow = _gridView.GetAqaDataRow(rowHandle);
      return dataRow?.PlantObjectId ?? default(PlantObjectId);
    }

    /// <summary>
    /// Loads the data of one tab into the grid. It binds the node's data, builds one band per
    /// group, captions and tags every column, recreates the shared list editors, then restores
    /// saved layout and column visibility. CustomRowCellEdit stays detached from before the history
    /// creator is fetched until after EndUpdate, so no editor is requested while columns and
    /// repository items are half rebuilt.
    /// </summary>
    private void UpdateCurrentData(TabDefinition tabDefinition)
    {
      _gridView.BeginUpdate();

      PelberaDataView data = _tabbedViewHandler.GetData(_selectedNode);

      // The setter clears and rebinds everything, so any band or column state from the previous
      // tab is lost here.
      CurrentDataSource = data;

      if (data == null)
      {
        _gridView.EndUpdate();
        return;
      }

      if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
      {
        _gridControl.LookAndFeel.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
      }

      // OnDataSource_RowsGenerated builds the change history caches for the rows the data view
      // generates and may cut the list down to rows with history.
      data.RowsGenerated += OnDataSource_RowsGenerated;

      // first populate the grid view with all available columns
      if (_gridView.Columns.Count <= 0)
      {
        // do nothing
      }
      else
      {
        // Each group becomes one band, and the columns of its properties are moved into it and
        // shown. Related-class properties are found by their name including the class name.
        // Columns whose property is in no group get no band.
        foreach (GroupDefinition group in tabDefinition.Groups)
        {
          GridBand band = new GridBand
          {
            Caption = group.Name
          };

          _gridView.Bands.Add(band);

          // The bold font is made once from the first band's header font and then reused for all
          // bands of all later loads.
          if (_bandFont == null)
          {
            _bandFont = new Font(band.AppearanceHeader.Font, FontStyle.Bold);
          }

          band.AppearanceHeader.Font = _bandFont;

          foreach (Property property in group.Properties)
          {
            if (property is ClassProperty || property is SpecialClassProperty || property is AcadProperty)
            {
              BandedGridColumn col = _gridView.Columns.ColumnByFieldName(property.Name);

              if (col != null)
              {
                col.Visible = true;
                col.OwnerBand = band;
              }
            }
            else if (property is RelatedClassProperty relatedClassProperty)
            {
              BandedGridColumn col = _gridView.Columns.ColumnByFieldName(relatedClassProperty.GetNameIncludingClassName());

              if (col != null)
              {
                col.Visible = true;
                col.OwnerBand = band;
              }
            }
          }
        }

        // Best fit runs before LoadDataGridViewColumnsSettings, so saved widths override the
        // fitted ones when they exist.
        _gridView.BestFitColumns();
      }

      var dt = data.Table;

      if (dt == null)
      {
        _gridView.EndUpdate();
        return;
      }

      // fill in the columns captions
      _gridView.CustomRowCellEdit -= OnGridView_CustomRowCellEdit;

      // Fetched on every tab load, so a changed history setting or a revisions database that has
      // become reachable takes effect without restarting.
      _propertyChangeInfoCreator = GetPropertyChangeInfoCreator();

      // Refresh runs after the creator is assigned, because OnDataSource_RowsGenerated reads
      // _propertyChangeInfoCreator.
      data.Refresh();

      // Drops the editors of the previous tab before the two shared list editors are recreated and
      // registered.
      _gridControl.RepositoryItems.Clear();

      _pnpidListRepositoryItem = new RepositoryItemPnPidListEdit();
      _gridControl.RepositoryItems.Add(_pnpidListRepositoryItem);

      _tagListRepositoryItem = new RepositoryItemTagListEdit();
      _gridControl.RepositoryItems.Add(_tagListRepositoryItem);

      // Captions are copied by position, on the rule that grid column i was created from table
      // column i.
      for (int i = 0; i < _gridView.Columns.Count; i++)
      {
        _gridView.Columns[i].Caption = dt.Columns[i].Caption;
      }

      // now for each column set the various data needed in the tag PelberaDataColumn object of the appropriate GridColumn            
      foreach (DataColumn dc in dt.Columns)
      {
        if (dc is PelberaDataColumn adc)
        {
          var col = _gridView.Columns.ColumnByFieldName(adc.ColumnName);
          if (col != null)
          {
            // The PelberaDataColumn in the column tag is what the read-only, history, acquisition and
            // tag logic use to recognise a column. A column without it is skipped by those
            // handlers.
            col.Tag = adc;

            // set the link, mapping or extension image
            LinkTypeColumn tableColumnType = _tabbedViewHandler.GetColumnLinkType(adc);
            if (tableColumnType != LinkTypeColumn.None)
            {
              Image image = null;
              if (tableColumnType == LinkTypeColumn.Linked)
              {
                image = PlantToolsResources.LinkedPropertyImage;
              }
              else if (tableColumnType == LinkTypeColumn.Mapped)
              {
                image = PlantToolsResources.MappedPropertyImage;
              }
              else if (tableColumnType == LinkTypeColumn.Extension)
              {
                image = PlantToolsResources.ExtensionPropertyImage;
              }

              col.ImageOptions.Image = image;
            }
            else if (adc.IsAcquisitionColumn)
            {
              col.ImageOptions.Image = PlantToolsResources.AcquisitionPropertyImage;
            }
          }
        }
      }

      // Loaded without reset, so a node with no saved settings keeps the best-fit widths from
      // above; visibility is then worked out from the loaded rows.
      LoadDataGridViewColumnsSettings(false);
      UpdateColumnsVisibility();

      _gridView.EndUpdate();
      // Attached only after the grid is fully rebuilt, and detached at the start of the next
      // rebuild, so the handler is never attached twice.
      _gridView.CustomRowCellEdit += OnGridView_CustomRowCellEdit;
    }

    /// <summary>
    /// XtraTab treats a single ampersand as a mnemonic marker; doubling it shows the character
    /// literally.
    /// </summary>
    private string EscapeText(string text)
    {
      return text.Replace("&", "&&");
    }

    /// <summary>
    /// Returns PlantObjectId.Null for a row that is not a PelberaDataRow; the indicator, tooltip
    /// and focus code test IsValid on the result.
    /// </summary>
    private PlantObjectId GetObjectId(int rowHandle)
    {
      var dataRow = _gridView.GetAqaDataRow(rowHandle);
      return dataRow?.PlantObjectId ?? PlantObjectId.Null;
    }

    private bool IsCellReadOnly(GridCell cell)
    {
      return IsCellReadOnly(cell.RowHandle, cell.Column);
    }

    /// <summary>
    /// Returns false, not read-only, when the row handle is invalid or the row is not a data row.
    /// Otherwise it resolves the table column by field name and applies the row and column rules.
    /// </summary>
    private bool IsCellReadOnly(int rowHandle, GridColumn gridCol)
    {
      if (_gridView.IsValidRowHandle(rowHandle) && gridCol != null)
      {
        var dataRow = _gridView.GetAqaDataRow(rowHandle);
        if (dataRow != null)
        {
          PelberaDataView adv = CurrentDataSource;
          string columnName = gridCol.FieldName;
          PelberaDataColumn dTableColunm = (PelberaDataColumn)adv.Table.Columns[columnName];

          return IsCellReadOnly(dataRow, dTableColunm);
        }
      }

      return false;
    }

    /// <summary>
    /// A cell is read-only when either argument is null, the column is ReadOnly, it is a related or
    /// tag column, it is named "To" or "From", or the object's property is in Acquire mode. Acquire
    /// mode is looked up under the undecorated column name.
    /// </summary>
    private bool IsCellReadOnly(PelberaDataRow aqaDataRow, PelberaDataColumn column)
    {
      if (aqaDataRow == null || column == null)
      {
        return true;
      }


      if (column.ReadOnly)
      {
        return true;
      }
      else if (column.IsRelatedColumn || column.IsTagColumn || column.ColumnName == "To" || column.ColumnName == "From")
      {
        return true;
      }

      // acquisitions are handled explicitly from the context menu
      if (CurrentProjectPart.ChangesManager.GetAcquisitionMode(aqaDataRow.PlantObjectId, column.ColumnName.GetUndecoratedColumnName()) == AcquisitionMode.Acquire)
      {
        return true;
      }

      return false;
    }

    private void PasteValue(int rowHandle, GridColumn gridColumn, string text)
    {
      PelberaDataView adv = CurrentDataSource;
      PelberaDataRow dataRow = _gridView.GetAqaDataRow(rowHandle);
      if (dataRow != null && gridColumn != null)
      {
        string columnName = gridColumn.FieldName;
        PelberaDataColumn dTableColunm = (PelberaDataColumn)adv.Table.Columns[columnName];

        PasteValue(dataRow, dTableColunm, text);
      }
    }

    /// <summary>
    /// Writes the text through the ChangesManager only when the cell is writable and the text
    /// matches the column's data type; otherwise it does nothing without a message.
    /// </summary>
    private void PasteValue(PelberaDataRow aqaDataRow, PelberaDataColumn column, string text)
    {
      PelberaDataView adv = CurrentDataSource;
      if (aqaDataRow != null && column != null)
      {
        string columnName = column.ColumnName;

        if (IsCellReadOnly(aqaDataRow, column) == false && PlantDataManagerCommon.Utils.IsDataTypeMatch(text, adv.Table.Columns[columnName].DataType))
        {
          CurrentProject.ActivePart.ChangesManager.SetNewData(aqaDataRow, columnName, text, ChangeSource.User, null);
        }
      }
    }

    private bool IsFocusedCellReadOnly()
    {
      return IsCellReadOnly(_gridView.FocusedRowHandle, _gridView.FocusedColumn);
    }

    /// <summary>
    /// True as soon as one selected cell would accept the whole clipboard text, checked against
    /// read-only rules and the column's data type. False for no text, no selection, or cells that
    /// are not data rows.
    /// </summary>
    private bool IsPasteAllowed()
    {
      if (Clipboard.ContainsText())
      {
        string text = Clipboard.GetText();

        GridCell[] cells = _gridView.GetSelectedCells();

        if (cells != null && cells.Length != 0)
        {
          for (int i = 0; i < cells.Length; i++)
          {
            GridCell cell = cells[i];

            PelberaDataView dataView = CurrentDataSource;
            PelberaDataRow dataRow = _gridView.GetAqaDataRow(cell.RowHandle);
            if (dataRow != null)
            {
              string columnName = cell.Column.FieldName;
              var column = (PelberaDataColumn)dataView.Table.Columns[columnName];

              if (IsCellReadOnly(dataRow, column) == false && PlantDataManagerCommon.Utils.IsDataTypeMatch(text,
                    dataView.Table.Columns[columnName].DataType))
              {
                return true;
              }
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Reset to the database or old value is offered only when exactly one object is selected, the
    /// focused cell is valid and writable, the object is valid and placed, and the ChangesManager
    /// holds a change for that property whose IsValueChanged is true.
    /// </summary>
    private bool IsResetValueAllowed()
    {
      var objIds = GetSelectedObjectIds();

      if (objIds.Count != 1)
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

      // The property is looked up by GetPropertyNameForColumn, so acquisition columns are checked
      // under their source property.
      PropertyDataChange pdc = CurrentProjectPart.ChangesManager.GetPropertyDataChange(focusedObjId, GetPropertyNameForColumn(_gridView.FocusedColumn));

      if (pdc == null)
      {
        return false;
      }

      return pdc.IsValueChanged;
    }

    /// <summary>
    /// Collects the link configurations that could supply the focused cell's value. The list is
    /// empty for no focused column, a null object, a column without a PelberaDataColumn tag, or a
    /// related column. Otherwise a handler counts when its link status is Success, its class is
    /// related to the object's class and it links the undecorated property name.
    /// </summary>
    private List<ILinkConfigurationHandler> GetCurrentCellLinkConfigurations()
    {
      var linkConfigurations = new List<ILinkConfigurationHandler>();

      if (_gridView.FocusedColumn == null)
      {
        return linkConfigurations;
      }

      PlantObjectId focusedObjId = GetCurrentObjectId();

      if (focusedObjId.IsNull)
      {
        return linkConfigurations;
      }

      var focusedColumn = _gridView.FocusedColumn.Tag as PelberaDataColumn;

      if (focusedColumn == null)
      {
        return linkConfigurations;
      }

      if (focusedColumn.IsRelatedColumn)
      {
        return linkConfigurations;
      }

      string propName = focusedColumn.ColumnName.GetUndecoratedColumnName();
      string className = CurrentProjectPart.Database.GetObjectClassName(focusedObjId);

      LinkConfigurationsManager linksManager = CurrentProject.LinksManager;
      if (linksManager != null)
      {
        foreach (ILinkConfigurationHandler lch in linksManager.LinkConfigurationHandlers)
        {
          if (lch.LinkStatus.Status == Status.Success && CurrentProjectPart.Database.AreClassesRelated(lch.ClassName, className) && lch.IsClassPropertyLinked(propName))
          {
            linkConfigurations.Add(lch);
          }
        }
      }

      return linkConfigurations;
    }

    /// <summary>
    /// Offers to create the ACP database when the part has none. Declining or a failed creation
    /// leaves it missing, so callers check CurrentACPDatabase again afterwards. The wait cursor is
    /// restored in finally.
    /// </summary>
    private void CheckCreateACPDatabaseForNPO()
    {
      if (CurrentACPDatabase == null)
      {
        string questionMessage = CurrentProjectPart.PartType == ProjectPartType.PnId ? PlantToolsResources.Msg_PID_ACPDatabaseCreation : PlantToolsResources.Msg_P3D_ACPDatabaseCreation;

        if (GenericDialog.ShowYNQuestion(138, this,
              PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_MainInstruction,
              questionMessage) != DialogResult.Yes)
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
          string mainInstructionMsg = CurrentProjectPart.PartType == ProjectPartType.PnId ? PlantToolsResources.Msg_PID_FailedToCreateACPDatabase : PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;
          GenericDialog.ShowError(139, this, PlantToolsResources.ErrorText, mainInstructionMsg, ex);
          Log.Error(ex.Message, ex);
        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Opens the add-object dialog with the focused object as owner. It stops if the ACP database
    /// still does not exist after the offer to create it, or if no object is focused.
    /// </summary>
    private void AddOwnedNPO(bool addGraphicalObject)
    {
      CheckCreateACPDatabaseForNPO();

      if (CurrentACPDatabase == null)
      {
        return;
      }

      PlantObjectId focusedObjId = GetCurrentObjectId();

      if (focusedObjId.IsNull)
      {
        return;
      }

      NPOUtils.LaunchAddNPODialog(CurrentProjectPart, focusedObjId, addGraphicalObject);
    }

    /// <summary>
    /// Other rows can show properties of a related object through their RelatedPropertiesInfo
    /// groups. A group whose selected object is among the changed ids reloads its values, even
    /// though its own row is not in the list.
    /// </summary>
    private void UpdateRelatedObjectsData(PelberaDataTable dt, List<PlantObjectId> objIds)
    {
      foreach (PelberaDataRow dr in dt.Rows)
      {
        if (dr.Tag is TabbedViewHandler.RelatedPropertiesInfo obj && obj.Groups.Count > 0)
        {
          foreach (var relPropertyGroup in obj.Groups)
          {
            if (relPropertyGroup != null)
            {
              if (relPropertyGroup.SelectedId.IsValid && objIds.Contains(relPropertyGroup.SelectedId))
              {
                relPropertyGroup.UpdatePropertiesValues();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Compares RowId only, over the data rows that pass the current filter, and returns
    /// int.MinValue when none matches, so a row hidden by a filter is not found.
    /// </summary>
    private int FindRowHandle(PlantObjectId objId)
    {
      int rowHandle = int.MinValue;

      for (int i = 0; i < _gridView.DataRowCount; i++)
      {
        var dataRow = _gridView.GetAqaDataRow(i);
        if (dataRow != null)
        {
          if (dataRow.RowId == objId.RowId)
          {
            rowHandle = i;
            break;
          }
        }
      }

      return rowHandle;
    }

    /// <summary>
    /// Acquisition columns write through their SourceObjectProperty, so history, change status,
    /// reset, delete and tooltips all use that name when it is set; every other column uses its
    /// FieldName. Null for a null column.
    /// </summary>
    private string GetPropertyNameForColumn(GridColumn gridColumn)
    {
      if (gridColumn == null)
      {
        return null;
      }

      // if column is acquisition column then we need to use the selected object property
      // from the data view to add a new data row in the project part data
      if (gridColumn.Tag is PelberaDataColumn adtc)
      {
        if (!string.IsNullOrEmpty(adtc.SourceObjectProperty))
        {
          return adtc.SourceObjectProperty;
        }
      }

      return gridColumn.FieldName;
    }

    /// <summary>
    /// Writes the value picked by getValue (CurrentDbValue or PDMOldValue) of the focused cell's
    /// recorded change. It is reached only from menu items that stay hidden unless
    /// IsResetValueAllowed found such a change.
    /// </summary>
    private void ResetValue(Func<PropertyDataChange, object> getValue)
    {
      int focusedRowHandle = _gridView.FocusedRowHandle;
      PelberaDataRow dataRow = _gridView.GetAqaDataRow(focusedRowHandle);

      var focusedObjId = GetCurrentObjectId();
      PropertyDataChange pdc = CurrentProjectPart.ChangesManager.GetPropertyDataChange(focusedObjId, GetPropertyNameForColumn(_gridView.FocusedColumn));

      var propName = GetPropertyNameForColumn(_gridView.FocusedColumn);
      CurrentProject.ActivePart.ChangesManager.SetNewData(dataRow, propName, getValue(pdc), ChangeSource.User, null);
    }

    /// <summary>
    /// ANDs the new filter into the active one through FilterUtils.CombineFilters. A filter string
    /// the grid cannot parse throws on assignment, and that is logged and reported with an error
    /// dialog.
    /// </summary>
    private void ApplyFilter(string filter)
    {
      try
      {
        string activeFilter = _gridView.ActiveFilterString;
        _gridView.ActiveFilterString = FilterUtils.CombineFilters(activeFilter, filter);
      }
      catch (Exception ex)
      {
        Log.Error("[ApplyFilter] - caught exception", ex);

        string mainInstructionMessage = PlantToolsResources.Msg_InvalidFilter_MainInstruction;
        string content0 = PlantToolsResources.Msg_InvalidFilter_Content0;
        string combinedContent = string.Join("|", new List<string> { content0 });
        GenericDialog.ShowError(140, mainInstructionMessage,
          combinedContent, ex);

        Log.Error(combinedContent);
      }
    }

    private void UpdateCurrentCellRepositoryItem()
    {
      try
      {
        if (_gridView.FocusedRowHandle != int.MinValue && _gridView.FocusedColumn != null)
        {
          if (!(_gridView.FocusedColumn.Tag is PelberaDataColumn atdc))
          {
            return;
          }

          RepositoryItem currentRepItm = null;
          if (_gridView.GetViewInfo() is GridViewInfo gview)
          {
            GridDataRowInfo gridDataRowInfo = gview.RowsInfo.FindRow(_gridView.FocusedRowHandle) as GridDataRowInfo;
            if (gridDataRowInfo != null)
            {
              currentRepItm = gridDataRowInfo.Cells[_gridView.FocusedColumn].Editor;
            }
          }

          if (currentRepItm == null)
          {
            return;
          }

          if (atdc.Tag is RelatedClassProperty relClsProp)
          {
            PelberaDataRow dataRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
            if (dataRow != null)
            {
              if (dataRow.Tag is TabbedViewHandler.RelatedPropertiesInfo rpi)
              {
                TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relClsProp.RelatedClassName);
                if (group != null)
                {
                  if (atdc.IsAcquisitionColumn)
                  {
                    if (currentRepItm is RepositoryItemAcquisitionEdit repAcquisitionEdit)
                    {
                      repAcquisitionEdit.SetData(
                        new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relClsProp.Name));
                    }
                    else
                    {
                      if (currentRepItm is RepositoryItemAcquisitionListEdit repAcquisitionListEdit)
                      {
                        repAcquisitionListEdit.SetData(
                          new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relClsProp.Name));
                      }
                    }
                  }
                  else if (atdc.IsTagColumn)
                  {
                    if (currentRepItm is RepositoryItemObjectTagEdit riote)
                    {
                      riote.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, group.SelectedId, relClsProp.Name);
                    }
                  }
                }
              }
            }
          }
          else
          {
            if (atdc.IsAcquisitionColumn)
            {
              if (currentRepItm is RepositoryItemAcquisitionEdit repAcquisitionEdit)
              {
                PlantObjectId focusedObjId = GetCurrentObjectId();
                repAcquisitionEdit.SetData(
                  new AcquisitionAccessor(CurrentProjectPart, focusedObjId,
                    GetPropertyNameForColumn(_gridView.FocusedColumn)));
              }
              else
              {
                if (currentRepItm is RepositoryItemAcquisitionListEdit repAcquisitionListEdit)
                {
                  PlantObjectId focusedObjId = GetCurrentObjectId();
                  repAcquisitionListEdit.SetData(
                    new AcquisitionAccessor(CurrentProjectPart, focusedObjId,
                      GetPropertyNameForColumn(_gridView.FocusedColumn)));
                }
              }
            }
            else if (atdc.IsTagColumn)
            {
              if (currentRepItm is RepositoryItemObjectTagEdit riote)
              {
                PlantObjectId focusedObjId = GetCurrentObjectId();
                riote.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, focusedObjId,
                  GetPropertyNameForColumn(_gridView.FocusedColumn));
              }
            }
          }
        }
      }
      catch
      {
        // ignored
      }
    }

    // event handlers
    private void On_gridControl_MouseWheel(object sender, MouseEventArgs e)
    {
      ((GridControl)sender).FocusedView.CloseEditor();
    }

    /// <summary>
    /// Paints each data cell in layers. Read-only columns get the skin's disabled colours. Related
    /// columns take the status colour of the related object's property, or light gray when it
    /// cannot be resolved. Other columns take the status colour of the row's object with a
    /// contrasting text colour. The not-placed text colours then override, and selected cells that
    /// are not focused get the selection colour.
    /// </summary>
    private void On_bandedGridView_RowCellStyle(object sender, RowCellStyleEventArgs e)
    {
      // Negative handles are group rows and other non-data rows, which keep their default look.
      if (e.RowHandle < 0)
      {
        return;
      }

      if (CurrentProject?.ActivePart == null)
      {
        return;
      }

      var dataRow = _gridView.GetRow(e.RowHandle) is PelberaRowView rowView ? rowView.Row as PelberaDataRow : null;
      if (dataRow == null)
      {
        return;
      }

      // Empty means no status colour; it is still assigned at the end, which clears any background
      // left from before.
      Color cellBkgColor = Color.Empty;

      // if read only then show the skinned style for disabled combobox controls            
      if (e.Column.ReadOnly)
      {
        DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(_gridControl.LookAndFeel);
        cellBkgColor = skin.Colors["DisabledControl"];
        e.Appearance.ForeColor = skin.Colors["DisabledText"];
      }

      // first set the color according to the status for related class columns looking up the current properties value
      if (e.Column.Tag is PelberaDataColumn atdc && atdc.IsRelatedColumn)
      {
        if (atdc.Tag is RelatedClassProperty relClsProp)
        {
          if (dataRow.Tag is TabbedViewHandler.RelatedPropertiesInfo rpi)
          {
            TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relClsProp.RelatedClassName);
            if (group != null)
            {
              // A PnPID cell whose group lists by another property is grayed, because PnPID is
              // only editable when it is the group's list property.
              if (relClsProp.Name == "PnPID" && relClsProp.Name != group.TagOrIdListProperty)
              {
                cellBkgColor = Color.LightGray;
              }
              else if (group.SelectedId.IsValid)
              {
                // Status comes from the group's selected related object, not from the row's own
                // object.
                ChangeStatus status = CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(group.SelectedId, relClsProp.Name);
                if (status != ChangeStatus.None)
                {
                  cellBkgColor = Manager.Instance.GetStatusColor(status);
                }
              }
            }
            else
            {
              // No group for that related class, or no related info on the row, means there is no
              // related object to show, so the cell is grayed.
              cellBkgColor = Color.LightGray;
            }
          }
          else
          {
            cellBkgColor = Color.LightGray;
          }
        }
      }
      else // not a related class property, but can be an acad col - either no color or acc - get the property name of the column
      {
        var propName = GetPropertyNameForColumn(e.Column);

        ChangeStatus status = CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(dataRow.PlantObjectId, propName);
        if (status != ChangeStatus.None)
        {
          cellBkgColor = Manager.Instance.GetStatusColor(status);
          // Text colour is picked to contrast with the status background.
          e.Appearance.ForeColor = FenroNor.PlantDataManagerCommon.Utils.ContrastColor(cellBkgColor);
        }
      }

      e.Appearance.BackColor = cellBkgColor;

      // The not-placed colours override the contrast text colour set above.
      if (dataRow.PlantObjectId.IsGraphicalNotPlaced)
      {
        e.Appearance.ForeColor = dataRow.PlantObjectId.IsInXmlDataCache ? _gnpoNiColor : _gnpoColor;
      }
      else if (dataRow.PlantObjectId.IsNonGraphicalNotPlaced)
      {
        e.Appearance.ForeColor = dataRow.PlantObjectId.IsInXmlDataCache ? _ngnpoNiColor : _ngnpoColor;
      }

      if (_gridView.IsCellSelected(e.RowHandle, e.Column))
      {
        // The focused cell keeps its own appearance. Other selected cells get the plain selection
        // colour, or a blend of it with the status colour so the status stays visible.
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

    private void On_bandedGridView_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
    }


    /// <summary>
    /// Escape is marked handled. Delete on an editable grid clears every writable selected cell in
    /// one batch call to the ChangesManager, with DBNull and ChangeSource.User.
    /// </summary>
    private void On_bandedGridView_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        e.Handled = true;
        // just swallow the escape to prevent the default behavior wich is closing the window
      }
      else if (e.KeyCode == Keys.Delete && Editable)
      {
        GridCell[] cells = _gridView.GetSelectedCells();
        var objChanges = new List<ObjectPropertyChangeData>();

        foreach (GridCell cell in cells)
        {
          // Both the column's own ReadOnly and the cell rules of IsCellReadOnly have to pass.
          if (!cell.Column.ReadOnly && !IsCellReadOnly(cell))
          {
            var dataRow = _gridView.GetAqaDataRow(cell.RowHandle);
            if (dataRow != null)
            {
              // Delete clears the selected cells as one batch under the property name. Read-only
              // columns and read-only cells are skipped.
              var propName = GetPropertyNameForColumn(cell.Column);

              objChanges.Add(new ObjectPropertyChangeData(
                dataRow.PlantObjectId,
                propName,
                DBNull.Value,
                ChangeSource.User));
            }
          }
        }

        // No batch is sent when every selected cell was read-only.
        if (objChanges.Count > 0)
        {
          CurrentProject.ActivePart.ChangesManager.SetNewDataBatch(objChanges, PlantObjectId.Null);
        }
      }
    }

    /// <summary>
    /// Paints the row indicator in the colour of the highest change status among the row's
    /// non-related columns, then draws the indicator glyph centred over it. Rows without a valid
    /// object id are not handled and keep the default drawing.
    /// </summary>
    private void On_bandedGridView_CustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
    {
      if (!(sender is GridView view))
      {
        return;
      }

      if (e.Info.IsRowIndicator && view.IsValidRowHandle(e.RowHandle))
      {
        try
        {
          var id = GetObjectId(e.RowHandle);
          if (!id.IsValid)
          {
            return;
          }

          // The default indicator is drawn first, and Handled stops the grid from drawing it again
          // over the custom fill.
          e.Painter.DrawObject(e.Info);
          e.Handled = true;

          Color indColor = Color.Empty;

          ChangeStatus rowStatus = ChangeStatus.None;
          for (int i = 0; i < _gridView.Columns.Count; i++)
          {
            var fieldName = _gridView.Columns[i].FieldName;
            ChangeStatus colStatus = ChangeStatus.None;

            try
            {
              // related class columns replicate the data for each object in the same row, hence the code below would result in changing the row color for all rows, not only the one we are drawing the color for
              if (!(_gridView.Columns[i].Tag is PelberaDataColumn atdc && atdc.IsRelatedColumn))
              {
                colStatus = CurrentProject.ActivePart.ChangesManager.GetPropChangeStatus(id, fieldName);
              }
            }
            catch (Exception)
            {
              // ignored
            }

            // Taking the largest enum value means the status declared last in ChangeStatus wins
            // for the row.
            if (rowStatus < colStatus)
            {
              rowStatus = colStatus;
            }
          }

          if (rowStatus != ChangeStatus.None)
          {
            indColor = Manager.Instance.GetStatusColor(rowStatus);
          }

          // With no status, indColor stays Color.Empty, whose alpha is zero, so the fill leaves
          // the default drawing showing.
          using (var brush = new SolidBrush(indColor))
          {
            var rect = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            e.Graphics.FillRectangle(brush, rect);
          }

          var imageSize = ImageCollection.GetImageListSize(e.Info.ImageCollection);
          var imageBounds = e.Bounds;
          // Centres the glyph. In a 30-pixel-wide indicator with a 16-pixel image, the image
          // starts at X + (30 - 16) / 2 = X + 7.
          ImageCollection.DrawImageListImage(e.Cache, e.Info.ImageCollection, e.Info.ImageIndex,
            new Rectangle(imageBounds.X + (imageBounds.Width - imageSize.Width) / 2, imageBounds.Y + (imageBounds.Height - imageSize.Height) / 2,
              imageSize.Width, imageSize.Height));
        }
        catch (Exception)
        {
          // ignored
        }
      }
    }

    /// <summary>
    /// When the shown editor is a popup editor, its Closed event is hooked. Removing the handler
    /// before adding it keeps one subscription when the same editor instance is shown again.
    /// </summary>
    private void On_bandedGridView_ShownEditor(object sender, EventArgs e)
    {
      if (!(_gridView.ActiveEditor is PopupBaseEdit cellEditor))
      {
        return;
      }

      cellEditor.Closed -= OnCellPopupEditor_Closed;
      cellEditor.Closed += OnCellPopupEditor_Closed;
    }

    /// <summary>
    /// On a normal close the popup's value is posted. BeginInvoke delays the post until the popup
    /// has finished closing, and posting writes the value to the grid, which raises
    /// CellValueChanged without waiting for the user to leave the cell. Other close modes post
    /// nothing.
    /// </summary>
    private void OnCellPopupEditor_Closed(object sender, ClosedEventArgs e)
    {
      if (e.CloseMode != PopupCloseMode.Normal)
      {
        return;
      }

      BeginInvoke((System.Windows.Forms.MethodInvoker)(() =>
      {
        try
        {
          _gridView.PostEditor();
        }
        catch (Exception exception)
        {
          Log.Error($"[OnCellPopupEditor_Closed]", exception);
        }
      }));
    }

    /// <summary>
    /// Writes an edited cell through the ChangesManager. A related column writes to the group's
    /// selected related object, except PnPID, which is never written here; any other column writes
    /// to the row's object. If the write throws, the old value is put back into the row and an
    /// error dialog is shown.
    /// </summary>
    private void On_bandedGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      // Ignores values set while the grid is being rebound.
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

      if (!(e.Column.Tag is PelberaDataColumn atdc))
      {
        return;
      }

      if (!(_gridView.GetRow(e.RowHandle) is PelberaRowView rowView))
      {
        return;
      }

      if (!(rowView.Row is PelberaDataRow dataRow))
      {
        return;
      }

      if (atdc.Tag is RelatedClassProperty relClsProp)
      {
        if (!(dataRow.Tag is TabbedViewHandler.RelatedPropertiesInfo rpi))
        {
          return;
        }

        TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relClsProp.RelatedClassName);
        if (group == null || relClsProp.Name == "PnPID")
        {
          return;
        }

        if (!group.SelectedId.IsValid)
        {
          return;
        }

        // The old value is read before the write so a failed write can be undone in the grid row.
        object oldValue = CurrentProject.ActivePart.ChangesManager.GetObjectProperty(group.SelectedId, relClsProp.Name);
        try
        {
          CurrentProject.ActivePart.ChangesManager.SetNewData(group.SelectedId, relClsProp.Name, e.Value, ChangeSource.User, null);
        }
        catch (Exception ex)
        {
          try
          {
            dataRow[e.Column.FieldName] = oldValue;
          }
          catch (Exception)
          {
            // ignored
          }

          Log.Error("[On_bandedGridView_CellValueChanged] - exception caught", ex);

          int errorCode;
          if (ex is PDMException pdmProjectException)
          {
            // Read-only and range errors get one dialog code and other PDMException types another.
            errorCode = pdmProjectException.ErrorType switch
            {
              PDMErrorType.Exception_ReadOnly or PDMErrorType.Exception_Range => 141,
              _ => 142
            };
          }
          else
          {
            errorCode = 143;
          }

          GenericDialog.ShowError(errorCode, this, PlantToolsResources.ErrorText, ex.Message, ex);
          Log.Error(ex.Message, ex);
        }
      }
      else
      {
        string fieldName = e.Column.FieldName;
        string propName = GetPropertyNameForColumn(e.Column);

        // The old value is read under the property name, while the write below goes under the
        // field name; the two differ for acquisition columns with a source property.
        object oldValue = CurrentProject.ActivePart.ChangesManager.GetObjectProperty(dataRow.PlantObjectId, propName);
        try
        {
          CurrentProject.ActivePart.ChangesManager.SetNewData(dataRow, fieldName, e.Value, ChangeSource.User, null);
        }
        catch (Exception ex)
        {
          try
          {
            dataRow[fieldName] = oldValue;
          }
          catch (Exception)
          {
            // ignored
          }

          Log.Error("[On_bandedGridView_CellValueChanged] - exception caught", ex);

          if (ex is PDMException pdmProjectException)
          {
            if (pdmProjectException.ErrorType is PDMErrorType.Exception_ReadOnly or PDMErrorType.Exception_Range)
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

    /// <summary>
    /// Refuses to open an editor on a related column when the row has no related info, the group
    /// for the related class is missing, or the column is PnPID and the group has at most one
    /// candidate id to choose from.
    /// </summary>
    private void On_bandedGridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      if (_gridView.IsValidFocusedCell())
      {
        if (_gridView.FocusedColumn.Tag is PelberaDataColumn atdc)
        {
          if (atdc.Tag is RelatedClassProperty relClsProp)
          {
            PelberaDataRow dataRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
            if (dataRow != null)
            {
              if (dataRow.Tag is TabbedViewHandler.RelatedPropertiesInfo rpi)
              {
                TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relClsProp.RelatedClassName);
                if (group != null)
                {
                  if (relClsProp.Name == "PnPID" && (group.Ids == null || group.Ids.Count <= 1))
                  {
                    e.Cancel = true;
                  }
                }
                else
                {
                  e.Cancel = true;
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
    /// Forwards every selection change of the view as CurrentSelectionChanged.
    /// </summary>
    private void On_bandedGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
      // raise event that the selected row has changed
      CurrentSelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// This handler and the four after it only mark the column layout as changed; the layout is
    /// saved later by SaveDataGridViewColumnsSettings.
    /// </summary>
    private void On_bandedGridView_ColumnPositionChanged(object sender, EventArgs e)
    {
      _currentNodeViewSettingsChanged = true;
    }

    private void On_bandedGridView_ColumnWidthChanged(object sender, ColumnEventArgs e)
    {
      _currentNodeViewSettingsChanged = true;
    }

    private void On_bandedGridView_ColumnFilterChanged(object sender, EventArgs e)
    {
      _currentNodeViewSettingsChanged = true;
    }

    private void On_bandedGridView_EndGrouping(object sender, EventArgs e)
    {
      _currentNodeViewSettingsChanged = true;
    }

    private void On_bandedGridView_EndSorting(object sender, EventArgs e)
    {
      _currentNodeViewSettingsChanged = true;
    }

    /// <summary>
    /// Chooses the editor for each cell. Related columns get the shared PnPID or Tag list editor,
    /// or have the column's existing editor pointed at the related object, and return early without
    /// a history button. Other columns get a cached tag editor, picklist combo or acquisition
    /// editor where that applies. The not-placed text colour is then set, and changed cells get a
    /// history button.
    /// </summary>
    private void OnGridView_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
    {
      if (e.Column == null)
      {
        return;
      }

      if (!(e.Column.Tag is PelberaDataColumn atd))
      {
        return;
      }

      // Cells of rows without a valid object id keep the column's default editor.
      PlantObjectId objId = GetPlantObjectId(e.RowHandle);
      if (objId.IsNull || !objId.IsValid)
      {
        return;
      }

      string propName = GetPropertyNameForColumn(e.Column);

      // The cache key pairs the object's id (row id, GUID and type) with the property name, so
      // each cell gets its own editor and sorting or filtering never hands one object's editor
      // (and its history button) to another. Initialize replaces the cache whenever a new node is
      // loaded.
      var key = $"{objId}-{propName}";
      // ri stays null when this object and property has no cached editor yet.
      _riCache.TryGetValue(key, out RepositoryItem ri);

      if (atd.Tag is RelatedClassProperty relClsProp)
      {
        PelberaDataRow dataRow = _gridView.GetAqaDataRow(e.RowHandle);
        if (dataRow == null)
        {
          return;
        }

        if (dataRow.Tag is not TabbedViewHandler.RelatedPropertiesInfo rpi)
        {
          return;
        }

        TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(relClsProp.RelatedClassName);
        if (group == null)
        {
          return;
        }

        // The shared list editors are used only when this property is the group's list property.
        // Their accessor refreshes the group's candidate list on creation, once for each call of
        // this handler.
        if (relClsProp.Name == "PnPID" && group.TagOrIdListProperty == relClsProp.Name)
        {
          _pnpidListRepositoryItem.SetData(new TagOrIdListAccessor(group));
          e.RepositoryItem = _pnpidListRepositoryItem;
        }
        else if (relClsProp.Name == "Tag" && group.TagOrIdListProperty == relClsProp.Name)
        {
          var teInfo = new TagEditInfo(CurrentProjectPart, group.SelectedId);
          _tagListRepositoryItem.SetData(new TagOrIdListAccessor(group), new OpenTag(), teInfo);
          e.RepositoryItem = _tagListRepositoryItem;
        }
        else
        {
          // These related-column editors come from the column and are not cached. Their data is
          // reset for each cell so they point at the group's selected object.
          if (atd.IsAcquisitionColumn)
          {
            if (e.RepositoryItem is RepositoryItemAcquisitionEdit repAcquisitionEdit)
            {
              repAcquisitionEdit.SetData(
                new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relClsProp.Name));
            }
            else if (e.RepositoryItem is RepositoryItemAcquisitionListEdit repAcquisitionListEdit)
            {
              repAcquisitionListEdit.SetData(
                new AcquisitionAccessor(CurrentProjectPart, group.SelectedId, relClsProp.Name));
            }
          }
          else if (atd.IsTagColumn)
          {
            if (e.RepositoryItem is RepositoryItemObjectTagEdit riote)
            {
              riote.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, group.SelectedId, relClsProp.Name);
            }
          }
        }

        return;
      }
      else
      {
        if (atd.IsTagColumn)
        {
          // A cached tag editor is reused, but its launcher is replaced so it opens for this
          // object and property.
          if (ri is RepositoryItemObjectTagEdit riote)
          {
            riote.TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, propName);
          }
          else
          {
            // A new editor is made and cached when the cache holds none or an editor of another
            // type.
            riote = new()
            {
              TagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, propName)
            };
            _riCache[key] = riote;
          }

          e.RepositoryItem = riote;
        }
        else if (!atd.ReadOnly && atd.IsPicklistColumn && atd.Picklist != null && !atd.IsAcquisitionColumn)
        {
          if (ri == null)
          {
            var rieb = new RepositoryItemComboBox();
            rieb.Tag = atd.Picklist;
            rieb.AutoComplete = Manager.Instance.Settings.SelectionBehaviour.SelectionListAutoComplete;
            ri = rieb;
            RepositoryItemComboBox comboBox = (RepositoryItemComboBox)ri;

            if (Manager.Instance.Settings.SelectionBehaviour.RestrictToSelectionList)
            {
              // With RestrictToSelectionList on, typing is disabled so only list values can be
              // chosen.
              comboBox.TextEditStyle = TextEditStyles.DisableTextEditor;
            }

            // The empty first item lets the user clear the value from the list.
            comboBox.Items.Add(string.Empty);

            comboBox.Items.AddRange(atd.Picklist.GetSortedValues());

            comboBox.CustomItemDisplayText += On_ComboBoxEditor_CustomItemDisplayText;
            _riCache[key] = ri;
          }

          e.RepositoryItem = ri;
        }
        else if (atd.IsAcquisitionColumn)
        {
          // Acquisition columns with a picklist get a list editor, others a plain acquisition
          // editor. In both cases SetData runs on every call so the editor follows the current
          // object and property.
          if (atd.IsPicklistColumn && atd.Picklist != null)
          {
            if (ri == null)
            {
              ri = new RepositoryItemAcquisitionListEdit
              {
                Tag = atd.Picklist,
                AutoComplete = Manager.Instance.Settings.SelectionBehaviour.SelectionListAutoComplete
              };

              if (ri is RepositoryItemAcquisitionListEdit riale)
              {
                if (Manager.Instance.Settings.SelectionBehaviour.RestrictToSelectionList)
                {
                  riale.TextEditStyle = TextEditStyles.DisableTextEditor;
                }

                riale.Items.Add(string.Empty);

                riale.Items.AddRange(atd.Picklist.GetSortedValues());

                riale.CustomItemDisplayText += On_ComboBoxEditor_CustomItemDisplayText;
              }

              _riCache[key] = ri;
            }

            if (ri is RepositoryItemAcquisitionListEdit listEdit)
            {
              listEdit.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
            }

            e.RepositoryItem = ri;
          }
          else
          {
            if (ri == null)
            {
              ri = new RepositoryItemAcquisitionEdit
              {
              };

              _riCache[key] = ri;
            }

            if (ri is RepositoryItemAcquisitionEdit rise)
            {
              rise.SetData(new AcquisitionAccessor(CurrentProjectPart, objId, propName));
            }

            e.RepositoryItem = ri;
          }
        }
      }

      // The not-placed colour is set on the editor's Appearance so in-place editors show the same
      // text colour as the painted cell.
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
        return;
      }

      // History is keyed by RowGuid through the palette's object id wrapper.
      var selectedObjId = new PropertiesPaletteObjectId(objId);

      // check if the object has changes
      if (!_objectsWithChangeHistory.Contains(selectedObjId.Id.RowGuid))
      {
        return;
      }

      if (!_objectsChangesCache.TryGetValue(selectedObjId.Id.RowGuid, out List<PropertyChangeRow> objRows))
      {
        return;
      }

      // A history icon needs a "Modified" entry. When its timestamp equals that of the "Created"
      // entry the object was only created, and no icon is shown.
      var objectModified = objRows.Find(o => o.Status == "Modified");
      if (objectModified == null)
      {
        return;
      }

      var objectCreated = objRows.Find(o => o.Status == "Created");
      if (objectModified.TimeStamp == objectCreated?.TimeStamp)
      {
        // nvm, appearance same as class
        return;
      }

      // finding last change info at or after object modified time
      var lastChange = objRows.LastOrDefault(o =>
        o.PropertyName == propName &&
        o.TimeStamp >= objectModified.TimeStamp);

      if (lastChange == null)
      {
        return;
      }

      // Green when the cell still shows the logged new value, orange when it differs. In the
      // example above, a cell showing "10" is green and one showing "12" is orange. A cell value
      // that is not a string reads as null here.
      var image = e.CellValue as string == lastChange.NewValue
        ? PlantToolsResources.history_green16x16
        : PlantToolsResources.history_orange16x16;

      RepositoryItem riBfrTag = e.RepositoryItem;

      // A button editor gets the history button once; an existing button with the same tooltip
      // text counts as already added. Editor types other than button and text editors get no
      // history button.
      if (riBfrTag is RepositoryItemButtonEdit riBfrTagBtn)
      {
        // if still no clock found, add one
        if (riBfrTagBtn.Buttons.All(b =>
              b.ToolTip != PlantToolsResources.PropertiesPalette_ShowChangeHistory))
        {
          var editorButtonImageOptions = new EditorButton(ButtonPredefines.Glyph)
          {
            Image = image,
            ToolTip = PlantToolsResources.PropertiesPalette_ShowChangeHistory
          };

          riBfrTagBtn.Buttons.Add(editorButtonImageOptions);
          AddClickEventToShowChangesHistoryButton(editorButtonImageOptions, selectedObjId, propName);
        }
      }
      else if (riBfrTag == null || riBfrTag is RepositoryItemTextEdit)
      {
        // If it's TextEdit or null, convert to RepositoryItemButtonEdit
        var riButtonEdit = new RepositoryItemButtonEdit();

        var clockButton = riButtonEdit.Buttons[0]; // Reuse default image so we can assign a new one
        clockButton.Kind = ButtonPredefines.Glyph;
        clockButton.Image = image;
        clockButton.ToolTip = PlantToolsResources.PropertiesPalette_ShowChangeHistory;

        AddClickEventToShowChangesHistoryButton(clockButton, selectedObjId, propName);
        e.RepositoryItem = riButtonEdit;
      }
    }

    /// <summary>
    /// The history is queried at click time, so it always shows the latest log, and the popup opens
    /// at the mouse position.
    /// </summary>
    private void AddClickEventToShowChangesHistoryButton(EditorButton editorButton, PropertiesPaletteObjectId id, string propName)
    {
      editorButton.Click += (_, _) =>
      {
        _historyPopup.SetDataSource(_propertyChangeInfoCreator.GetPropertyChangeHistory(id, propName));
        _historyPopup.Show(MousePosition);
      };
    }

    /// <summary>
    /// An empty text in a non-string column becomes DBNull so numeric columns store null instead of
    /// failing conversion; an empty string column keeps "".
    /// </summary>
    private void OnGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
    {
      // This event is raised when the repository item editor is not valid (OnVisibleChanged)
      // This will happen when editor is non-nullable and 
      // the underlying property is also not nullable.
      // Number conversions will throw exceptions.
      // Alpha -> converted to string as exceptions dont make it through Grid

      if (e.Value == null)
      {
        e.Value = DBNull.Value;
        return;
      }

      if (string.IsNullOrEmpty(e.Value.ToString()))
      {
        // get the focused column type
        if (_gridView.FocusedColumn.ColumnType != typeof(string))
        {
          e.Value = DBNull.Value;
        }
      }
    }

    /// <summary>
    /// Runs for columns whose SortMode is Custom, which the data source setter gives to string
    /// columns. When both values parse as doubles under the current culture they are compared as
    /// numbers, so "9" sorts before "10". Otherwise Handled stays false and the grid compares them
    /// as text.
    /// </summary>
    private void OnGridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
    {
      // make sure the grid is sorted numerically if the displayed values are numbers
      try
      {
        if (e.Value1 != null && e.Value2 != null && !string.IsNullOrEmpty(e.Value1.ToString()) && !string.IsNullOrEmpty(e.Value2.ToString()))
        {
          if (double.TryParse(e.Value1.ToString(), out double val1) && double.TryParse(e.Value2.ToString(), out double val2))
          {
            e.Result = val1.CompareTo(val2);
            e.Handled = true;
          }
        }
      }
      catch
      {
        // this is not fatal so we just ignore it
      }
    }

    private void On_bandedGridView_SubstituteFilter(object sender, DevExpress.Data.SubstituteFilterEventArgs e)
    {
      // Filtering on numeric text is delegated to the view's numeric-aware filter helper.
      _gridView.SubstituteNumericAwareFilter(e);
    }

    // context menu events
    private void OnCutMenuItem_Click(object sender, EventArgs e)
    {
      HandleCut();
    }

    private void OnCopyMenuItem_Click(object sender, EventArgs e)
    {
      HandleCopy();
    }

    private void OnPasteMenuItem_Click(object sender, EventArgs e)
    {
      HandlePaste();
    }

    /// <summary>
    /// Only the selected graphical not-placed objects are passed on. The same toggle call serves
    /// both conversion directions, so this filter decides which way the objects flip.
    /// </summary>
    private void OnConvertToNonGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (CurrentACPDatabase == null)
      {
        return;
      }

      var selObjs = GetSelectedObjectIds();
      selObjs = selObjs.Where(o => o.IsGraphicalNotPlaced).ToList();

      if (selObjs.Count > 0)
      {
        CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(selObjs);
      }
    }

    /// <summary>
    /// Mirror of the handler above, limited to non-graphical not-placed objects.
    /// </summary>
    private void OnConvertToGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (CurrentACPDatabase == null)
      {
        return;
      }

      var selObjs = GetSelectedObjectIds();
      selObjs = selObjs.Where(o => o.IsNonGraphicalNotPlaced).ToList();

      if (selObjs.Count > 0)
      {
        CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(selObjs);
      }
    }

    /// <summary>
    /// Deletes the selected objects after a confirmation. For each valid not-placed object that
    /// owns objects, the user is asked whether owned objects go too. Yes sets deleteOwned for the
    /// whole batch and stops asking, No moves to the next object, and Cancel aborts the delete.
    /// </summary>
    private void OnDeleteNPOToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (CurrentACPDatabase == null)
      {
        return;
      }

      var selObjs = GetSelectedObjectIds();

      if (selObjs.Count > 0)
      {
        var msg = selObjs.Count == 1 ? PlantToolsResources.Msg_NPO_ObjectDeleteConfirmation : PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation;

        if (GenericDialog.ShowYNQuestion(147, this,
              PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction, msg) !=
            DialogResult.Yes)
        {
          return;
        }

        // does any object have any owned child? If so ask the user if they should be deleted as well
        bool deleteOwned = false;
        foreach (var selObj in selObjs)
        {
          if (!selObj.IsValid || !selObj.IsNotPlaced || CurrentACPDatabase.GetOwnedObjects(selObj, false).Count <= 0)
          {
            continue;
          }

          msg = selObjs.Count > 1 ? PlantToolsResources.Msg_NPO_Object_SubObjectsDeleteConfirmation : PlantToolsResources.Msg_NPO_Objects_SubObjectsDeleteConfirmation;

          var res = GenericDialog.ShowYNCQuestion(148, this, PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction, msg);

          if (res == DialogResult.Yes)
          {
            deleteOwned = true;
            break;
          }

          if (res == DialogResult.Cancel)
          {
            return;
          }
        }

        CurrentProjectPart.ChangesManager.DeleteNPO_Xml(selObjs, deleteOwned);
      }
    }

    /// <summary>
    /// Opens the properties palette for all selected objects, and does nothing without a focused
    /// row or a selection.
    /// </summary>
    private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (_gridView.FocusedRowHandle == int.MinValue)
      {
        return;
      }

      var selectedIds = GetSelectedObjectIds();

      if (selectedIds == null || selectedIds.Count == 0)
      {
        return;
      }


      Manager.Instance.PalettesControler.ShowPropertiesPalette(selectedIds);
    }

    /// <summary>
    /// Opens the relationships palette for the selection, even when it is empty.
    /// </summary>
    private void OnRelationshipsToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var selectedIds = GetSelectedObjectIds();

      Manager.Instance.PalettesControler.ShowRelationshipsPalette(selectedIds, true, true);
    }

    private void OnAssignTagToolStripMenuItem_Click(object sender, EventArgs e)
    {
      try
      {
        var focusedObjId = GetCurrentObjectId();

        if (focusedObjId.IsValid)
        {
          // The launcher always targets the "Tag" property of the focused object.
          var tagLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, focusedObjId, "Tag");
          tagLauncher.OpenAssignTagDialog();
        }
      }
      catch (Exception ex)
      {
        GenericDialog.ShowError(149, this, PlantToolsResources.ErrorText, ex.Message, ex);

        Log.Error(ex.Message, ex);
      }
    }

    private void OnAddOwnedNGNPOToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AddOwnedNPO(false);
    }

    private void OnAddOwnedGNPOToolStripMenuItem_Click(object sender, EventArgs e)
    {
      AddOwnedNPO(true);
    }

    /// <summary>
    /// The relator is a single shared instance. Set as owner remembers the focused object, and Set
    /// as owned later relates another focused object with it.
    /// </summary>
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
    /// Lets the user pick an external data row for the focused object and imports its values.
    /// ClassLink._assignData is true for as long as the viewer is open and is reset in finally,
    /// even on error.
    /// </summary>
    private void OnLinkConfigExtDataToolStripMenuItem_Click(object sender, EventArgs e)
    {
      PlantObjectId focusedObjId = GetCurrentObjectId();

      if (focusedObjId.IsNull)
      {
        return;
      }


      try
      {
        List<ILinkConfigurationHandler> lchs = GetCurrentCellLinkConfigurations();
        if (lchs.Count > 0)
        {
          ClassLink._assignData = true;

          using var extDataViewer = new ExternalDataViewer(PlantToolsResources.ApplicationPDM_Name, lchs, focusedObjId, null, false);
          // Values are imported only when the dialog closes with OK and both a handler and a row
          // were chosen.
          if (extDataViewer.ShowDialog() == DialogResult.OK && extDataViewer.SelectedLinkConfigurationHandler != null && extDataViewer.SelectedRow != null)
          {
            extDataViewer.SelectedLinkConfigurationHandler.ImportValues(focusedObjId, extDataViewer.SelectedRow);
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
    /// This handler and the next build a filter that keeps or excludes the selected objects and AND
    /// it into the active filter; an empty filter string is ignored.
    /// </summary>
    private void OnFilterBySelectionMenuItem_Click(object sender, EventArgs e)
    {
      var filter = _gridView.CreateSelectedObjectsFilter(true);

      if (!string.IsNullOrEmpty(filter))
      {
        ApplyFilter(filter);
      }
    }

    private void OnFilterExcludingSelectionMenuItem_Click(object sender, EventArgs e)
    {
      var filter = _gridView.CreateSelectedObjectsFilter(false);

      if (!string.IsNullOrEmpty(filter))
      {
        ApplyFilter(filter);
      }
    }

    private void OnRemoveFilterMenuItem_Click(object sender, EventArgs e)
    {
      _gridView.ActiveFilterString = null;
    }

    /// <summary>
    /// Gives the list editors the candidate objects of one related group and lets them change the
    /// group's selected object. The candidate list is refreshed when the accessor is created.
    /// </summary>
    private class TagOrIdListAccessor : ITagOrIdListAccessor
    {
      private readonly TabbedViewHandler.RelatedPropertiesGroup _group;

      public List<ObjectIdValuePair> RelatedTagOrIdSelectionList => _group.TagOrIdList;

      public TagOrIdListAccessor(TabbedViewHandler.RelatedPropertiesGroup group)
      {
        _group = group;
        group.UpdateTagOrIdList();
      }

      public void SetGroupSelectedObject(ObjectIdValuePair value)
      {
        // Expects the pair's ObjectId to be a PropertiesPaletteObjectId and stores the id it wraps
        // as the group's selection.
        _group.SelectedId = ((PropertiesPaletteObjectId)value.ObjectId).Id;
      }

      public void UpdateTagOrIdList()
      {
        _group.UpdateTagOrIdList();
      }
    }

    /// <summary>
    /// Gives the tag list editor the related object's id, the current Tag value and a background
    /// colour from its Tag change status. Both are read from the ChangesManager on each access.
    /// </summary>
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
          ChangeStatus status = _prjPartMng.ChangesManager.GetPropChangeStatus(((PropertiesPaletteObjectId)ObjectId).Id, "Tag");
          if (status != ChangeStatus.None)
          {
            return Manager.Instance.GetStatusColor(status);
          }

          return Color.Empty;
        }
      }

      public object GetValue()
      {
        return _prjPartMng.ChangesManager.GetObjectProperty(((PropertiesPaletteObjectId)ObjectId).Id, "Tag");
      }
    }

    /// <summary>
    /// Rebuilds the change history caches each time the data view generates rows. Only rows whose
    /// RowGuid has history are queried, in a single batch call. When
    /// HideRecordsWithoutChangeHistory is on, the event's list is changed in place to keep only
    /// those rows. With 100 rows of which 7 have history, the query covers 7 ids and the list
    /// shrinks to 7.
    /// </summary>
    private void OnDataSource_RowsGenerated(object sender, List<PelberaRowView> e)
    {
      if (_propertyChangeInfoCreator == null)
      {
        return;
      }

      _objectsWithChangeHistory = new HashSet<string>(
        _propertyChangeInfoCreator.GetRowGuidsWithChangeHistory());

      var objectsWithHistory = new List<PelberaRowView>();
      foreach (var rowView in e)
      {
        if (rowView?.Row is not PelberaDataRow row)
        {
          continue;
        }

        if (_objectsWithChangeHistory.Contains(row.PlantObjectId.RowGuid))
        {
          objectsWithHistory.Add(rowView);
        }
      }

      // one batch call: one table scan for all N objects combined,
      //    returns Dictionary<RowGuid, List<PropertyChangeRow>>
      //    IObjectId is an interface so convert PlantObjectId objects to PropertiesPaletteObjectId objects
      var allIds = new List<IObjectId>();
      foreach (var rowView in objectsWithHistory)
      {
        var row = rowView.Row;
        var objId = new PropertiesPaletteObjectId(row.PlantObjectId);

        allIds.Add(objId);

      }

      _objectsChangesCache = _propertyChangeInfoCreator.GetPropertyChangeRows(allIds.ToArray());

      if (Manager.Instance.Settings.ViewOptions.HideRecordsWithoutChangeHistory)
      {
        e.Clear(); // filter rows to show only the ones with changes history
        e.AddRange(objectsWithHistory);
      }
    }

    /// <summary>
    /// Assigns the same four settings as the constructor.
    /// </summary>
    private void OnSettings_HighlightColorChanged(object sender, EventArgs e)
    {
      // if the settings of the plant tool change the colors, then read the stored colors again from the settings
      _gnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status005Color);
      _ngnpoColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status006Color);
      _gnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status016Color);
      _ngnpoNiColor = Color.FromArgb(Manager.Instance.Settings.ColorSettings.Status017Color);
    }

    /// <summary>
    /// Shows the picklist item's display text for a stored value, found by matching the item's
    /// Value to the value's text. The sender's Tag must be the combo repository item, whose Tag
    /// holds the picklist set when the combo editors are built in OnGridView_CustomRowCellEdit.
    /// Otherwise the default text stays.
    /// </summary>
    private void On_ComboBoxEditor_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
    {
      if (sender is ComboBoxEdit intComboEditor)
      {
        if (intComboEditor.Tag is RepositoryItemComboBox comboBoxRep)
        {
          if (comboBoxRep.Tag is PicklistItemCollection pickItemCol)
          {
            foreach (var pitm in pickItemCol)
            {
              if (e.Value != null && pitm.Value == e.Value.ToString())
              {
                e.DisplayText = pitm.ToString();
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Ignored while ClearData removes pages. For a page carrying a TabDefinition it records the
    /// tab as active and as the class's last used tab, then loads its data.
    /// </summary>
    private void On_tabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
    {
      if (_updatingTabControl)
      {
        return;
      }

      if (e.Page != null)
      {
        if (e.Page.Tag is TabDefinition tab)
        {
          if (tab != null && _tabbedViewHandler != null && _selectedNode != null)
          {
            _tabbedViewHandler.ActiveTabName = tab.Name;
            _tabbedViewHandler.SetClassLastUsedTab(_selectedNode, tab.Name);

            UpdateCurrentData(tab);
          }
        }
      }
    }

    /// <summary>
    /// Moves the shared grid from the page being left to the page being entered, so the grid is
    /// always a child of the visible page only.
    /// </summary>
    private void On_tabControl_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
    {
      if (e.PrevPage != null)
      {
        if (e.PrevPage.Controls.Contains(_gridControl))
        {
          e.PrevPage.Controls.Remove(_gridControl);
        }
      }

      if (e.Page != null)
      {
        if (!e.Page.Controls.Contains(_gridControl))
        {
          e.Page.Controls.Add(_gridControl);
        }
      }
    }

    /// <summary>
    /// Works out which items are enabled or visible each time the menu opens, from the selected
    /// cells, the selected objects and the focused cell. The menu is cancelled when there is no
    /// active project part.
    /// </summary>
    private void OnGridViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      if (CurrentProjectPart == null)
      {
        e.Cancel = true;
        return;
      }

      int cellCount = _gridView.GetSelectedCells().Length;
      var objIds = GetSelectedObjectIds();
      var focusedObjId = GetCurrentObjectId();
      bool isSingleValidCellSelected = _gridView.FocusedColumn != null && _gridView.IsValidRowHandle(_gridView.FocusedRowHandle);
      bool isReadOnlyFocusedCell = IsFocusedCellReadOnly();

      // cut & copy
      _copyMenuItem.Enabled = isSingleValidCellSelected && cellCount > 0;
      // Cut also needs a writable focused cell; copy does not.
      _cutMenuItem.Enabled = isSingleValidCellSelected && cellCount > 0 && !isReadOnlyFocusedCell;

      // paste
      _pasteMenuItem.Enabled = IsPasteAllowed();

      // The reset items show the database value and the old value in their text, with the EMPTY
      // resource text standing in for a null or empty value.
      if (IsResetValueAllowed())
      {
        _gridViewContextMenuSeparator5.Visible = true;
        _changeToDbValueToolStripMenuItem.Visible = true;
        _changeToOldValueToolStripMenuItem.Visible = true;

        var propChange = CurrentProjectPart.ChangesManager.GetPropertyDataChange(focusedObjId, GetPropertyNameForColumn(_gridView.FocusedColumn));
        var propDbValue = propChange?.CurrentDbValue?.ToString();
        var propOldValue = propChange?.PDMOldValue?.ToString();

        if (string.IsNullOrEmpty(propDbValue))
        {
          propDbValue = PlantToolsResources.ContextMenu_ChangeValue_EMPTY;
        }

        if (string.IsNullOrEmpty(propOldValue))
        {
          propOldValue = PlantToolsResources.ContextMenu_ChangeValue_EMPTY;
        }

        _changeToDbValueToolStripMenuItem.Text = string.Format(PlantToolsResources.ContextMenu_ChangeToDbValue, propDbValue);
        _changeToOldValueToolStripMenuItem.Text = string.Format(PlantToolsResources.ContextMenu_ChangeToOldValue, propOldValue);
      }
      else
      {
        _gridViewContextMenuSeparator5.Visible = false;
        _changeToDbValueToolStripMenuItem.Visible = false;
        _changeToOldValueToolStripMenuItem.Visible = false;
      }

      // delete not placed objects              
      _deleteNPOToolStripMenuItem.Enabled = false;

      // Delete is enabled when any selected object is valid and not placed.
      foreach (var objId in objIds)
      {
        if (objId.IsValid && objId.IsNotPlaced)
        {
          _deleteNPOToolStripMenuItem.Enabled = true;
          break;
        }
      }

      // convert to graphical 
      var isGraphicalClass = CurrentProjectPart.Database.IsGraphicalClass(objIds);
      // Convert to graphical is visible when any selected object is a non-graphical not-placed
      // object, but enabled only when the selection's class is graphical.
      bool canConvertNPOsToGraphical = objIds.Any(o => o.IsValid && o.IsNonGraphicalNotPlaced);
      _convertToGraphicalNPOToolStripMenuItem.Visible = canConvertNPOsToGraphical;
      _convertToGraphicalNPOToolStripMenuItem.Enabled = canConvertNPOsToGraphical && isGraphicalClass;

      // convert to non-graphical      
      bool canConvertToNONGraphical = objIds.Any(o => o.IsValid && o.IsGraphicalNotPlaced);
      _convertToNonGraphicalNPOToolStripMenuItem.Visible = canConvertToNONGraphical;
      _convertToNonGraphicalNPOToolStripMenuItem.Enabled = canConvertToNONGraphical;

      // properties and relationships
      _propertiesToolStripMenuItem.Enabled = cellCount > 0;
      _relationshipsToolStripMenuItem.Enabled = cellCount > 0;

      // filter by / exclude filter
      _filterBySelectionMenuItem.Enabled = cellCount > 0;
      _filterExcludingSelectionMenuItem.Enabled = cellCount > 0;

      // remove filter
      _removeFilterMenuItem.Enabled = !string.IsNullOrEmpty(_gridView.ActiveFilterString);

      // assign tag  
      _assignTagToolStripMenuItem.Visible = cellCount == 1 && isGraphicalClass && _gridView.IsTagColumn(_gridView.FocusedColumn);
      _gridViewContextMenuSeparator6.Visible = _assignTagToolStripMenuItem.Visible;

      // owner - owned
      bool isValidOwnerType = false;
      if (focusedObjId.IsValid)
      {
        // Only objects of these three types can own other objects.
        isValidOwnerType = CurrentProjectPart.IsObjectOfType(focusedObjId, "EngineeringItems") || CurrentProjectPart.IsObjectOfType(focusedObjId, "PipeLineGroup") || CurrentProjectPart.IsObjectOfType(focusedObjId, "SignalLineGroup");
      }

      // add owned NP object
      _addOwnedNGNPOToolStripMenuItem.Enabled = IsAddingNGNPOEnabled && cellCount == 1 && isValidOwnerType;
      _addOwnedGNPOToolStripMenuItem.Enabled = IsAddingGNPOEnabled && cellCount == 1 && isValidOwnerType;

      // relationships enable        
      if (_gridView.IsMultipleRowSelection())
      {
        _setAsOwnerToolStripMenuItem.Enabled = false;
        _setAsOwnedToolStripMenuItem.Enabled = false;
      }
      else
      {
        _setAsOwnerToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanSelectOwner();
        _setAsOwnedToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanRelateOwnerWith(focusedObjId);
      }


      // Link configurations need a single cell whose property some link configuration handles.
      if (cellCount > 1)
      {
        _linkConfigExtDataToolStripMenuItem.Enabled = false;
      }
      else
      {
        _linkConfigExtDataToolStripMenuItem.Enabled = GetCurrentCellLinkConfigurations().Count > 0;
      }

    }

    /// <summary>
    /// Cut, copy and paste are enabled again once the menu closes; the next Opening works out their
    /// state afresh.
    /// </summary>
    private void OnGridViewContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
    {
      _copyMenuItem.Enabled = true;
      _cutMenuItem.Enabled = true;
      _pasteMenuItem.Enabled = true;
    }

    /// <summary>
    /// Takes the class of the first data row with a valid object and looks up the property's
    /// description in that class definition. It returns null for related columns, columns without a
    /// PelberaDataColumn tag, a grid with no valid rows, or an error, which is logged as a warning.
    /// </summary>
    private string CalcColumnDescription(GridColumn column)
    {
      if (column == null || CurrentProjectPart == null || !(column.Tag is PelberaDataColumn adc) || adc.IsRelatedColumn)
      {
        return null;
      }

      try
      {
        var propName = column.FieldName.GetUndecoratedColumnName();

        for (int i = 0; i < _gridView.DataRowCount; i++)
        {
          var objId = GetObjectId(i);
          if (objId.IsValid)
          {
            var className = CurrentProjectPart.Database.GetObjectClassName(objId);
            return PlantUtils.FindPropertyDescription(CurrentProjectPart.Database.GetClassDefinition(className),
              propName);
          }
        }
      }
      catch (Exception e)
      {
        Log.Warn($"TabbedDataGridControl.CalcColumnDescription <{column.FieldName}>: {e.Message}");
      }

      return null;
    }

    /// <summary>
    /// Shows the property description on column headers and the ChangesManager's tooltip text on
    /// data cells. For related columns the text belongs to the group's selected related object.
    /// </summary>
    private void OnDefController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      if (e.SelectedControl != _gridControl)
      {
        return;
      }

      GridHitInfo hit = _gridView.CalcHitInfo(e.ControlMousePosition);

      // first check if there is a column tooltip
      if (hit.HitTest == GridHitTest.Column)
      {
        if (hit.Column != null)
        {
          var description = CalcColumnDescription(hit.Column);
          if (!string.IsNullOrWhiteSpace(description))
          {
            e.Info = new ToolTipControlInfo(hit.Column, description);
          }
        }
      }
      else if (hit.InRowCell && hit.Column != null && int.MinValue != hit.RowHandle)
      {
        if (hit.Column.Tag is PelberaDataColumn adc)
        {
          if (!adc.IsRelatedColumn)
          {
            PlantObjectId objId = GetObjectId(hit.RowHandle);
            if (objId.IsValid)
            {
              string textToShow = CurrentProjectPart.ChangesManager.GetTooltipText(objId, hit.Column.FieldName);
              e.Info = new ToolTipControlInfo(_gridControl, textToShow);
            }
          }
          else
          {
            PelberaDataRow aqaDataRow = _gridView.GetAqaDataRow(hit.RowHandle);
            if (aqaDataRow != null)
            {
              if (adc.Tag is RelatedClassProperty rcProperty)
              {
                if (aqaDataRow.Tag is TabbedViewHandler.RelatedPropertiesInfo rpi)
                {
                  TabbedViewHandler.RelatedPropertiesGroup group = rpi.FindGroup(rcProperty.RelatedClassName);
                  if (group != null)
                  {
                    string textToShow = CurrentProjectPart.ChangesManager.GetTooltipText(group.SelectedId, rcProperty.Name);
                    e.Info = new ToolTipControlInfo(_gridControl, textToShow);
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// This handler and the next differ only in which recorded value ResetValue writes back.
    /// </summary>
    private void OnChangeToDbValueToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ResetValue(o => o.CurrentDbValue);
    }

    private void OnChangeToOldValueToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ResetValue(o => o.PDMOldValue);
    }

    /// <summary>
    /// Disposes only the designer's components container before the base class; handlers subscribed
    /// to Manager settings and the tooltip controller are not removed here.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    // designer fields
    private IContainer components;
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
    /// Builds the designer layout: the tab control in the first row of a table layout and the grid
    /// in the second, which the constructor then removes. The two placeholder pages are dropped by
    /// the first ClearData. The view is set to cell-based multi-selection, editors that open on
    /// mouse down, an auto-filter row and a find panel that is always shown.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      GridLevelNode gridLevelNode1 = new GridLevelNode();
      gridBand2 = new GridBand();
      _gridControl = new GridControl();
      _gridView = new BandedGridView();
      _tabControl = new XtraTabControl();
      xtraTabPage1 = new XtraTabPage();
      xtraTabPage2 = new XtraTabPage();
      _tableLayoutPanel = new TableLayoutPanel();
      gridBand1 = new GridBand();
      _gridViewContextMenuStrip = new ContextMenuStrip(components);
      _cutMenuItem = new ToolStripMenuItem();
      _copyMenuItem = new ToolStripMenuItem();
      _pasteMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator2 = new ToolStripSeparator();
      _deleteNPOToolStripMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator3 = new ToolStripSeparator();
      _propertiesToolStripMenuItem = new ToolStripMenuItem();
      _relationshipsToolStripMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator4 = new ToolStripSeparator();
      _gridViewContextMenuSeparator5 = new ToolStripSeparator();
      _filterBySelectionMenuItem = new ToolStripMenuItem();
      _filterExcludingSelectionMenuItem = new ToolStripMenuItem();
      _removeFilterMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator6 = new ToolStripSeparator();
      _assignTagToolStripMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator7 = new ToolStripSeparator();
      _addOwnedNGNPOToolStripMenuItem = new ToolStripMenuItem();
      _addOwnedGNPOToolStripMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator8 = new ToolStripSeparator();
      _setAsOwnerToolStripMenuItem = new ToolStripMenuItem();
      _setAsOwnedToolStripMenuItem = new ToolStripMenuItem();
      _gridViewContextMenuSeparator9 = new ToolStripSeparator();
      _linkConfigExtDataToolStripMenuItem = new ToolStripMenuItem();
      _changeToDbValueToolStripMenuItem = new ToolStripMenuItem();
      _changeToOldValueToolStripMenuItem = new ToolStripMenuItem();
      _convertToGraphicalNPOToolStripMenuItem = new ToolStripMenuItem();
      _convertToNonGraphicalNPOToolStripMenuItem = new ToolStripMenuItem();
      ((ISupportInitialize)_gridControl).BeginInit();
      ((ISupportInitialize)_gridView).BeginInit();
      ((ISupportInitialize)_tabControl).BeginInit();
      _tabControl.SuspendLayout();
      _tableLayoutPanel.SuspendLayout();
      _gridViewContextMenuStrip.SuspendLayout();
      SuspendLayout();
      // 
      // gridBand2
      // 
      gridBand2.Caption = "gridBand2";
      gridBand2.Name = "gridBand2";
      gridBand2.VisibleIndex = -1;
      // 
      // _gridControl
      // 
      _gridControl.Dock = DockStyle.Fill;
      _gridControl.EmbeddedNavigator.Buttons.Append.Enabled = false;
      _gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
      _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Enabled = false;
      _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
      _gridControl.EmbeddedNavigator.Buttons.Edit.Enabled = false;
      _gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
      _gridControl.EmbeddedNavigator.Buttons.EndEdit.Enabled = false;
      _gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
      _gridControl.EmbeddedNavigator.Buttons.Remove.Enabled = false;
      _gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
      gridLevelNode1.RelationName = "Level1";
      _gridControl.LevelTree.Nodes.AddRange(new GridLevelNode[] { gridLevelNode1 });
      _gridControl.Location = new Point(3, 284);
      _gridControl.MainView = _gridView;
      _gridControl.Name = "_gridControl";
      _gridControl.Size = new Size(714, 200);
      _gridControl.TabIndex = 1;
      _gridControl.UseEmbeddedNavigator = true;
      _gridControl.ViewCollection.AddRange(new BaseView[] { _gridView });
      // 
      // _gridView
      // 
      _gridView.GridControl = _gridControl;
      _gridView.Name = "_gridView";
      _gridView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
      _gridView.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;
      _gridView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
      _gridView.OptionsFilter.DefaultFilterEditorView = FilterEditorViewMode.VisualAndText;
      _gridView.OptionsFind.AlwaysVisible = true;
      _gridView.OptionsSelection.MultiSelect = true;
      _gridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
      _gridView.OptionsView.ColumnAutoWidth = false;
      _gridView.OptionsView.ShowAutoFilterRow = true;
      _gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
      _gridView.CustomColumnSort += OnGridView_CustomColumnSort;
      _gridView.ValidatingEditor += OnGridView_ValidatingEditor;
      // 
      // _tabControl
      // 
      _tabControl.Dock = DockStyle.Fill;
      _tabControl.Location = new Point(0, 0);
      _tabControl.Margin = new Padding(0);
      _tabControl.Name = "_tabControl";
      _tabControl.SelectedTabPage = xtraTabPage1;
      _tabControl.Size = new Size(720, 281);
      _tabControl.TabIndex = 0;
      _tabControl.TabPages.AddRange(new XtraTabPage[] { xtraTabPage1, xtraTabPage2 });
      // 
      // xtraTabPage1
      // 
      xtraTabPage1.Name = "xtraTabPage1";
      xtraTabPage1.Size = new Size(718, 256);
      xtraTabPage1.Text = "xtraTabPage1";
      // 
      // xtraTabPage2
      // 
      xtraTabPage2.Name = "xtraTabPage2";
      xtraTabPage2.Size = new Size(718, 256);
      xtraTabPage2.Text = "xtraTabPage2";
      // 
      // _tableLayoutPanel
      // 
      _tableLayoutPanel.ColumnCount = 1;
      _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.Controls.Add(_tabControl, 0, 0);
      _tableLayoutPanel.Controls.Add(_gridControl, 0, 1);
      _tableLayoutPanel.Dock = DockStyle.Fill;
      _tableLayoutPanel.Location = new Point(0, 0);
      _tableLayoutPanel.Margin = new Padding(0);
      _tableLayoutPanel.Name = "_tableLayoutPanel";
      _tableLayoutPanel.RowCount = 2;
      _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      _tableLayoutPanel.RowStyles.Add(new RowStyle());
      _tableLayoutPanel.Size = new Size(720, 487);
      _tableLayoutPanel.TabIndex = 1;
      // 
      // gridBand1
      // 
      gridBand1.Caption = "gridBand1";
      gridBand1.Name = "gridBand1";
      gridBand1.VisibleIndex = -1;
      // 
      // _gridViewContextMenuStrip
      // 
      _gridViewContextMenuStrip.Items.AddRange(new ToolStripItem[]
      {
        _cutMenuItem,
        _copyMenuItem,
        _pasteMenuItem,
        _gridViewContextMenuSeparator5,
        _changeToDbValueToolStripMenuItem,
        _changeToOldValueToolStripMenuItem,
        _gridViewContextMenuSeparator2,
        _deleteNPOToolStripMenuItem,
        _convertToGraphicalNPOToolStripMenuItem,
        _convertToNonGraphicalNPOToolStripMenuItem,
        _gridViewContextMenuSeparator3,
        _propertiesToolStripMenuItem,
        _relationshipsToolStripMenuItem,
        _gridViewContextMenuSeparator4,
        _filterBySelectionMenuItem,
        _filterExcludingSelectionMenuItem,
        _removeFilterMenuItem,
        _gridViewContextMenuSeparator6,
        _assignTagToolStripMenuItem,
        _gridViewContextMenuSeparator7,
        _addOwnedNGNPOToolStripMenuItem,
        _addOwnedGNPOToolStripMenuItem,
        _gridViewContextMenuSeparator8,
        _setAsOwnerToolStripMenuItem,
        _setAsOwnedToolStripMenuItem,
        _gridViewContextMenuSeparator9,
        _linkConfigExtDataToolStripMenuItem
      });
      _gridViewContextMenuStrip.Name = "m_gridViewContextMenuStrip";
      _gridViewContextMenuStrip.RenderMode = ToolStripRenderMode.System;
      _gridViewContextMenuStrip.Size = new Size(259, 442);
      _gridViewContextMenuStrip.Closing += OnGridViewContextMenuStrip_Closing;
      _gridViewContextMenuStrip.Opening += OnGridViewContextMenuStrip_Opening;
      // 
      // _cutMenuItem
      // 
      _cutMenuItem.Name = "_cutMenuItem";
      _cutMenuItem.Size = new Size(258, 22);
      _cutMenuItem.Text = "Cut";
      _cutMenuItem.Click += OnCutMenuItem_Click;
      // 
      // _copyMenuItem
      // 
      _copyMenuItem.Name = "_copyMenuItem";
      _copyMenuItem.Size = new Size(258, 22);
      _copyMenuItem.Text = "Copy";
      _copyMenuItem.Click += OnCopyMenuItem_Click;
      // 
      // _pasteMenuItem
      // 
      _pasteMenuItem.Name = "_pasteMenuItem";
      _pasteMenuItem.Size = new Size(258, 22);
      _pasteMenuItem.Text = "Paste";
      _pasteMenuItem.Click += OnPasteMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator2
      // 
      _gridViewContextMenuSeparator2.Name = "_gridViewContextMenuSeparator2";
      _gridViewContextMenuSeparator2.Size = new Size(255, 6);
      // 
      // _deleteNPOToolStripMenuItem
      // 
      _deleteNPOToolStripMenuItem.Name = "_deleteNPOToolStripMenuItem";
      _deleteNPOToolStripMenuItem.Size = new Size(258, 22);
      _deleteNPOToolStripMenuItem.Text = "Delete not placed object";
      _deleteNPOToolStripMenuItem.Click += OnDeleteNPOToolStripMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator3
      // 
      _gridViewContextMenuSeparator3.Name = "_gridViewContextMenuSeparator3";
      _gridViewContextMenuSeparator3.Size = new Size(255, 6);
      // 
      // _propertiesToolStripMenuItem
      // 
      _propertiesToolStripMenuItem.Image = PlantToolsResources.PDMPropertiesPaletteGreen;
      _propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
      _propertiesToolStripMenuItem.Size = new Size(258, 22);
      _propertiesToolStripMenuItem.Text = "Properties";
      _propertiesToolStripMenuItem.Click += OnPropertiesToolStripMenuItem_Click;
      // 
      // _relationshipsToolStripMenuItem
      // 
      _relationshipsToolStripMenuItem.Image = PlantToolsResources.RelationshipPanel;
      _relationshipsToolStripMenuItem.Name = "_relationshipsToolStripMenuItem";
      _relationshipsToolStripMenuItem.Size = new Size(258, 22);
      _relationshipsToolStripMenuItem.Text = "Relationships";
      _relationshipsToolStripMenuItem.Click += OnRelationshipsToolStripMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator4
      // 
      _gridViewContextMenuSeparator4.Name = "_gridViewContextMenuSeparator4";
      _gridViewContextMenuSeparator4.Size = new Size(255, 6);
      // 
      // _gridViewContextMenuSeparator5
      // 
      _gridViewContextMenuSeparator5.Name = "_gridViewContextMenuSeparator5";
      _gridViewContextMenuSeparator5.Size = new Size(255, 6);
      // 
      // _filterBySelectionMenuItem
      // 
      _filterBySelectionMenuItem.Name = "_filterBySelectionMenuItem";
      _filterBySelectionMenuItem.Size = new Size(258, 22);
      _filterBySelectionMenuItem.Text = "Filter By Selection";
      _filterBySelectionMenuItem.Click += OnFilterBySelectionMenuItem_Click;
      // 
      // _filterExcludingSelectionMenuItem
      // 
      _filterExcludingSelectionMenuItem.Name = "_filterExcludingSelectionMenuItem";
      _filterExcludingSelectionMenuItem.Size = new Size(258, 22);
      _filterExcludingSelectionMenuItem.Text = "Filter Excluding Selection";
      _filterExcludingSelectionMenuItem.Click += OnFilterExcludingSelectionMenuItem_Click;
      // 
      // _removeFilterMenuItem
      // 
      _removeFilterMenuItem.Name = "_removeFilterMenuItem";
      _removeFilterMenuItem.Size = new Size(258, 22);
      _removeFilterMenuItem.Text = "Remove Filter";
      _removeFilterMenuItem.Click += OnRemoveFilterMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator6
      // 
      _gridViewContextMenuSeparator6.Name = "_gridViewContextMenuSeparator6";
      _gridViewContextMenuSeparator6.Size = new Size(255, 6);
      // 
      // _assignTagToolStripMenuItem
      // 
      _assignTagToolStripMenuItem.Name = "_assignTagToolStripMenuItem";
      _assignTagToolStripMenuItem.Size = new Size(258, 22);
      _assignTagToolStripMenuItem.Text = "Assign Tag...";
      _assignTagToolStripMenuItem.Click += OnAssignTagToolStripMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator7
      // 
      _gridViewContextMenuSeparator7.Name = "_gridViewContextMenuSeparator7";
      _gridViewContextMenuSeparator7.Size = new Size(255, 6);
      // 
      // _addOwnedNGNPOToolStripMenuItem
      // 
      _addOwnedNGNPOToolStripMenuItem.Image = PlantToolsResources.AddNGNPOBmp;
      _addOwnedNGNPOToolStripMenuItem.Name = "_addOwnedNGNPOToolStripMenuItem";
      _addOwnedNGNPOToolStripMenuItem.Size = new Size(258, 22);
      _addOwnedNGNPOToolStripMenuItem.Text = "Add owned object without graphic";
      _addOwnedNGNPOToolStripMenuItem.Click += OnAddOwnedNGNPOToolStripMenuItem_Click;
      // 
      // _addOwnedGNPOToolStripMenuItem
      // 
      _addOwnedGNPOToolStripMenuItem.Image = PlantToolsResources.AddGNPOBmp;
      _addOwnedGNPOToolStripMenuItem.Name = "_addOwnedGNPOToolStripMenuItem";
      _addOwnedGNPOToolStripMenuItem.Size = new Size(258, 22);
      _addOwnedGNPOToolStripMenuItem.Text = "Add owned object with graphic";
      _addOwnedGNPOToolStripMenuItem.Click += OnAddOwnedGNPOToolStripMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator8
      // 
      _gridViewContextMenuSeparator8.Name = "_gridViewContextMenuSeparator8";
      _gridViewContextMenuSeparator8.Size = new Size(255, 6);
      // 
      // _setAsOwnerToolStripMenuItem
      // 
      _setAsOwnerToolStripMenuItem.Name = "_setAsOwnerToolStripMenuItem";
      _setAsOwnerToolStripMenuItem.Size = new Size(258, 22);
      _setAsOwnerToolStripMenuItem.Text = "Set as owner";
      _setAsOwnerToolStripMenuItem.Click += OnSetAsOwnerToolStripMenuItem_Click;
      // 
      // _setAsOwnedToolStripMenuItem
      // 
      _setAsOwnedToolStripMenuItem.Name = "_setAsOwnedToolStripMenuItem";
      _setAsOwnedToolStripMenuItem.Size = new Size(258, 22);
      _setAsOwnedToolStripMenuItem.Text = "Set as owned";
      _setAsOwnedToolStripMenuItem.Click += OnSetAsOwnedToolStripMenuItem_Click;
      // 
      // _changeToDbValueToolStripMenuItem
      // 
      _changeToDbValueToolStripMenuItem.Name = "_changeToDbValueToolStripMenuItem";
      _changeToDbValueToolStripMenuItem.Size = new Size(258, 22);
      _changeToDbValueToolStripMenuItem.Text = "Change to database value";
      _changeToDbValueToolStripMenuItem.Click += OnChangeToDbValueToolStripMenuItem_Click;
      // 
      // _changeToOldValueToolStripMenuItem
      // 
      _changeToOldValueToolStripMenuItem.Name = "_changeToOldValueToolStripMenuItem";
      _changeToOldValueToolStripMenuItem.Size = new Size(258, 22);
      _changeToOldValueToolStripMenuItem.Text = "Change to old value";
      _changeToOldValueToolStripMenuItem.Click += OnChangeToOldValueToolStripMenuItem_Click;
      // 
      // _gridViewContextMenuSeparator9
      // 
      _gridViewContextMenuSeparator9.Name = "_gridViewContextMenuSeparator9";
      _gridViewContextMenuSeparator9.Size = new Size(255, 6);
      // 
      // _linkConfigExtDataToolStripMenuItem
      // 
      _linkConfigExtDataToolStripMenuItem.Name = "_linkConfigExtDataToolStripMenuItem";
      _linkConfigExtDataToolStripMenuItem.Size = new Size(258, 22);
      _linkConfigExtDataToolStripMenuItem.Text = "Link configurations external data...";
      _linkConfigExtDataToolStripMenuItem.Click += OnLinkConfigExtDataToolStripMenuItem_Click;
      // 
      // _convertToGraphicalNPOToolStripMenuItem
      // 
      _convertToGraphicalNPOToolStripMenuItem.Name = "_convertToGraphicalNPOToolStripMenuItem";
      _convertToGraphicalNPOToolStripMenuItem.Size = new Size(258, 22);
      _convertToGraphicalNPOToolStripMenuItem.Text = "Convert to Graphical NPO";
      _convertToGraphicalNPOToolStripMenuItem.Click += OnConvertToGraphicalToolStripMenuItem_Click;
      // 
      // _convertToNonGraphicalNPOToolStripMenuItem
      // 
      _convertToNonGraphicalNPOToolStripMenuItem.Name = "_convertToNonGraphicalNPOToolStripMenuItem";
      _convertToNonGraphicalNPOToolStripMenuItem.Size = new Size(258, 22);
      _convertToNonGraphicalNPOToolStripMenuItem.Text = "Convert to Non-Graphical NPO";
      _convertToNonGraphicalNPOToolStripMenuItem.Click += OnConvertToNonGraphicalToolStripMenuItem_Click;
      // 
      // TabbedDataGridControl
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      Controls.Add(_tableLayoutPanel);
      Name = "TabbedDataGridControl";
      Size = new Size(720, 487);
      ((ISupportInitialize)_gridControl).EndInit();
      ((ISupportInitialize)_gridView).EndInit();
      ((ISupportInitialize)_tabControl).EndInit();
      _tabControl.ResumeLayout(false);
      _tableLayoutPanel.ResumeLayout(false);
      _gridViewContextMenuStrip.ResumeLayout(false);
      ResumeLayout(false);
    }

    /// <summary>
    /// Gives the history popup access to the owning grid. Every member works on the cell that has
    /// focus at call time, not on the cell the popup was opened for.
    /// </summary>
    private sealed class TabbedDataGridCellAccessor : IDataGridCellAccessor
    {
      private readonly TabbedDataGridControl _dataGrid;

      public TabbedDataGridCellAccessor(TabbedDataGridControl dataGrid)
      {
        _dataGrid = dataGrid;
      }

      // gets the attribute (property) acquisition mode for an object in the grid
      public AcquisitionMode GetPropertyAcquisitionMode()
      {
        // The acquisition mode is read through an AcquisitionAccessor for the focused object and
        // its property name, which is the source property for acquisition columns.
        var propName = GetPropertyName();
        var objId = GetPlantObjectId();

        var aa = new AcquisitionAccessor(TabbedDataGridControl.CurrentProjectPart, objId, propName);

        return aa.GetAcquisitionMode();
      }

      public string GetPropertyValue()
      {
        // Non-string focused values read as null.
        return _dataGrid._gridView.FocusedValue as string;
      }

      public void SetPropertyAcquisitionMode(AcquisitionMode mode)
      {
        var propName = GetPropertyName();
        var objId = GetPlantObjectId();

        var aa = new AcquisitionAccessor(TabbedDataGridControl.CurrentProjectPart, objId, propName);

        // The mode is stored first, and then the open editor is closed so the cell shows the new
        // state.
        aa.SetAcquisitionMode(mode);

        // close the editor before resetting the value
        _dataGrid._gridView.CloseEditor();
      }

      public void SetPropertyValue(object value)
      {
        // SetRowCellValue raises CellValueChanged, so the value is written through the
        // ChangesManager like a typed edit.
        _dataGrid._gridView.SetRowCellValue(GetFocusedRow(), GetFocusedColumn(), value);

        // close the editor before resetting the value
        _dataGrid._gridView.CloseEditor();
      }

      public bool IsPropertyReadOnly()
      {
        // Checks only the column's ReadOnly flag, not the per-cell rules of IsCellReadOnly.
        return GetFocusedColumn().ReadOnly;
      }

      public bool IsPropertyTag()
      {
        return GetFocusedColumn().Tag is PelberaDataColumn col && col.IsTagColumn;
      }

      private string GetPropertyName()
      {
        var adc = GetFocusedColumn();
        return _dataGrid.GetPropertyNameForColumn(adc);
      }

      private PlantObjectId GetPlantObjectId()
      {
        int row = GetFocusedRow();
        return _dataGrid.GetPlantObjectId(row);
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
  }
}
