/*
 * Shows the rows of a DataView from a ChangeLogViewHandler in a DevExpress grid and offers a
 * context menu of actions on the plant objects behind those rows. Initialize binds the data
 * through SetCurrentDataSource, copies captions, turns editing off in each column and hides empty
 * columns. The focused row is mapped to a PlantObjectId through its PelberaDataRow, and the single
 * selected row through its "GUID" cell and the view handler. Those ids feed the menu handlers,
 * which call ChangesManager, the palettes, OwnerOwnedRelator and the external data viewer. The
 * project, part and database properties are read afresh on each access through Manager.Instance,
 * and two static events are subscribed in the constructor and removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using log4net;
using FenroNor.PlantToolLogger;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using FenroNor.ElriTor;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.Data;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraGrid.Menu;
using FenroNor.PlantToolResources;
using System.Linq;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager
{
    internal class ChangeLogDataGridControl : XtraUserControl
    {
        /// <summary>
        /// Fetched from LogHelper on every access rather than cached in a field.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }
        #region Fields
        /// <summary>
        /// Handler that supplies the data and GUID-to-id lookups; null until Initialize is called,
        /// which the add-owned checks test for.
        /// </summary>
        private ChangeLogViewHandler _view = null;
        /// <summary>
        /// Owning form, set by Initialize.
        /// </summary>
        private MainForm _mainForm = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Wires grid and tooltip events that the designer code does not wire, then applies
        /// localized texts over the designer's default menu texts.
        /// </summary>
        public ChangeLogDataGridControl()
        {
            //Disconnect localization event handler, if not done it will be connected twice to the same handler and on each change it will be called multiple times.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing before adding leaves this instance with exactly one subscription, so
            // Localize runs once per language change.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            Localize();
            // Columns keep their own widths, which BestFitColumns in SetCurrentDataSource
            // computed, instead of being squeezed to the control width.
            _gridView.OptionsView.ColumnAutoWidth = false;
            // Copies the focused-row look onto the selection shown while the grid lacks focus, so
            // the selection stays visible when another control is active.
            _gridView.Appearance.HideSelectionRow.Assign(_gridView.Appearance.FocusedRow);
            _gridView.KeyDown += new KeyEventHandler(OnGridView_KeyDown);
            _gridView.SelectionChanged += new SelectionChangedEventHandler(OnGridView_SelectionChanged);
            _gridView.EndSorting += OnGridView_EndSorting;
            _gridView.SubstituteFilter += OnGridView_SubstituteFilter;
            _gridControl.ContextMenuStrip = _gridViewContextMenuStrip;
            // DefaultController is shared by every control that uses the default tooltips, so the
            // handler has to filter on the control it is asked about.
            ToolTipController.DefaultController.GetActiveObjectInfo += OnDefController_GetActiveObjectInfo;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised after a selection change and after a sort, because sorting can move the selected
        /// rows; listeners re-read the selection through GetSelectedObjectIds or
        /// GetCurrentObjectId.
        /// </summary>
        public event EventHandler<EventArgs> CurrentSelectionChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Read from the Manager singleton each time, so a project switch is seen at once.
        /// </summary>
        private static ProjectManager CurrentProject { get { return Manager.Instance.CurrentProject; } }
        /// <summary>
        /// Null when there is no project or no active part; the null passes down the chain
        /// CurrentProject, CurrentProjectPart, CurrentDatabase, CurrentACPDatabase.
        /// </summary>
        private static IDatabase_ CurrentDatabase
        {
            get
            {
                if (CurrentProjectPart != null)
                    return CurrentProjectPart.Database;
                else
                    return null;
            }
        }
        /// <summary>
        /// Null also when the database exists but has no ACP database yet;
        /// CheckCreateACPDatabaseForNPO offers to create it in that case.
        /// </summary>
        private static IACPDatabase CurrentACPDatabase
        {
            get
            {
                if (CurrentDatabase != null)
                    return CurrentDatabase.ACPDatabase;
                else
                    return null;
            }
        }
        /// <summary>
        /// Active part of the current project, or null without a project; the context menu is
        /// cancelled when this is null.
        /// </summary>
        private static ProjectPartManager CurrentProjectPart
        {
            get
            {
                if (CurrentProject != null)
                    return CurrentProject.ActivePart;
                else
                    return null;
            }
        }

        /// <summary>
        /// True for a P&amp;ID part when the view shows project data, or drawing data with at least
        /// one drawing selected. It reads CurrentProjectPart without a null test and is evaluated
        /// in the Opening handler after that handler has checked the part.
        /// </summary>
        private bool IsAddingNGNPOEnabled
        {
            get
            {
                return _view != null && CurrentProjectPart.PartType == ProjectPartType.PnId
                    && (_view.ViewType == DataViewType.ProjectData
                    || _view.ViewType == DataViewType.DrawingData && CurrentProjectPart.SelectedDrawings.Count > 0);
            }
        }
        /// <summary>
        /// Uses the same test as IsAddingNGNPOEnabled; the two menu items are enabled independently
        /// from these two properties.
        /// </summary>
        private bool IsAddingGNPOEnabled
        {
            get
            {
                return _view != null && CurrentProjectPart.PartType == ProjectPartType.PnId
                    && (_view.ViewType == DataViewType.ProjectData
                    || _view.ViewType == DataViewType.DrawingData && CurrentProjectPart.SelectedDrawings.Count > 0);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets every context menu text and tooltip from the resource strings of the current
        /// language; runs in the constructor and on each language change event.
        /// </summary>
        internal void Localize()
        {
            _propertiesToolStripMenuItem.Text = PlantToolsResources.PropertiesContextMenuItem;
            _propertiesToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenPropertiesPalette;

            _filterBySelectionToolStripMenuItem.Text = PlantToolsResources.FilterBySelection;
            _filterExcludingSelectionToolStripMenuItem.Text = PlantToolsResources.FilterExcludingSelection;
            _removeToolStripMenuItem.Text = PlantToolsResources.RemoveFilter;
            _assignTagToolStripMenuItem.Text = PlantToolsResources.AssignTagContextMenu;
            _deleteNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_DeleteNPO;
            _relationshipsToolStripMenuItem.Text = PlantToolsResources.Relationships;
            _relationshipsToolStripMenuItem.ToolTipText = PlantToolsResources.ContextMenu_OpenRelationshipPanel;
            _addOwnedNGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedNGNPO;
            _addOwnedGNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_AddOwnedGNPO;
            _setAsOwnerToolStripMenuItem.Text = PlantToolsResources.SetAsOwner;
            _setAsOwnedToolStripMenuItem.Text = PlantToolsResources.SetAsOwned;
            _linkConfigExtDataToolStripMenuItem.Text = PlantToolsResources.LinkConfigExternalData;
            _convertToGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToGraphical;
            _convertToNonGraphicalNPOToolStripMenuItem.Text = PlantToolsResources.ContextMenu_ConvertToNonGraphical;
        }
        /// <summary>
        /// Handler for the static language event; it stays attached until Dispose removes it.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Passing null unbinds the grid and removes its columns and filters without binding a new
        /// source.
        /// </summary>
        public void ClearData()
        {
            SetCurrentDataSource(null);
        }
        public void SetSkin(string skinName)
        {
            this.LookAndFeel.SetSkinStyle(skinName);
        }

        /// <summary>
        /// Layout and view updates are suspended for the whole rebinding and resumed in the finally
        /// block, so an exception still leaves the grid repainting.
        /// </summary>
        public void Initialize(ChangeLogViewHandler view, MainForm mainForm)
        {
            try
            {
                // Suspending here avoids a repaint for each column added when the data source
                // changes.
                _gridControl.SuspendLayout();
                _gridView.BeginUpdate();
                _view = view;
                _mainForm = mainForm;

                // Only the table is tested for null; with no table the data source and columns are
                // left as they were.
                DataView dataView = view.GetData();
                DataTable dataTable = dataView.Table;
                if (dataTable != null)
                {
                    // Set data source
                    SetCurrentDataSource(dataView);
                    // Change columns captions, setting also that AllowEdit is false for all columns
                    for (int i = 0; i < _gridView.Columns.Count; i++)
                    {
                        // Matches by position: the grid columns were generated from the view just
                        // bound, in the table's column order, so index i in both refers to the
                        // same field.
                        _gridView.Columns[i].Caption = dataTable.Columns[i].Caption;
                        _gridView.Columns[i].OptionsColumn.AllowEdit = false;
                    }
                    // Runs after binding, because IsColumnEmpty scans the rows that the newly
                    // bound grid shows.
                    UpdateColumnsVisibility();
                }
            }
            finally
            {
                _gridView.EndUpdate();
                _gridControl.ResumeLayout();
            }
        }
        /// <summary>
        /// Shows a column when HideEmptyColumns is off or the column has a non-empty value in some
        /// data row. With no rows, for example when a filter matches nothing, it returns at once
        /// and leaves visibility as it was, so a filter cannot hide every column.
        /// </summary>
        public void UpdateColumnsVisibility()
        {
            // Is there any row displayed (filtered rows)?
            if (_gridView.RowCount == 0)
                return;
            // Check visibility for each column
            foreach (GridColumn gridColumn in _gridView.Columns)
            {
                // Example: with HideEmptyColumns on and a column whose cells are all null or "",
                // IsColumnEmpty is true and the column is hidden; one cell holding "A" keeps it
                // visible.
                gridColumn.Visible = !Manager.Instance.Settings.ViewOptions.HideEmptyColumns || !IsColumnEmpty(gridColumn.FieldName);
            }
        }
        public bool IsEditing()
        {
            return _gridView.IsEditing;
        }
        /// <summary>
        /// Returns true only when a row for the id is found and focused. Any exception is swallowed
        /// and the flag is returned as it stood, so false is returned when the failure occurs
        /// before the row is focused.
        /// </summary>
        public bool SelectRowForObjectId(PlantObjectId objId)
        {
            bool selected = false;
            try
            {
                if (objId.IsValid)
                {
                    // Int32.MinValue, the grid's invalid row handle, comes back when no row
                    // matches and fails the IsValidRowHandle test.
                    int rowHandle = FindRowHandle(objId);
                    if (_gridView.IsValidRowHandle(rowHandle))
                    {
                        _gridView.FocusedRowHandle = rowHandle;
                        if (_gridView.VisibleColumns.Count > 0)
                        {
                            // In cell-select mode a row is selected through a cell, so the first
                            // visible column is used; with no visible columns only focus moves.
                            _gridView.SelectCell(rowHandle, _gridView.VisibleColumns[0]);
                        }
                        selected = true;
                    }
                }
                // The result is still true when the row was focused but no cell could be selected.
                return selected;
            }
            catch
            {
                return selected;
            }
        }
        /// <summary>
        /// Clears fixing from every column; any exception during the loop is ignored and the
        /// remaining columns keep their state.
        /// </summary>
        public void UnfreezeColumns()
        {
            try
            {
                int i;
                for (i = _gridView.Columns.Count - 1; i >= 0; i--)
                {
                    _gridView.Columns[i].Fixed = FixedStyle.None;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Fixes to the left every column whose absolute index is lower than the focused column's,
        /// but not the focused column itself. With no focused column a warning dialog is shown
        /// instead.
        /// </summary>
        public void FreezeFocusedColumn()
        {
            int i, columnDisplayIndex;

            if (_gridView.FocusedColumn != null)
            {
                // Absolute index is the position in the Columns collection, not on screen, even
                // though the variable is named for display index.
                columnDisplayIndex = _gridView.FocusedColumn.AbsoluteIndex;
                // Example: focused column at absolute index 3 fixes columns 0, 1 and 2; focus on
                // index 0 fixes nothing.
                for (i = 0; i < columnDisplayIndex; i++)
                {
                    _gridView.Columns[i].Fixed = FixedStyle.Left;
                }
            }
            else
            {
                string mainInstruction = PlantToolsResources.Msg_NoColumnsToFreeze_MainInstruction;
                string content0 = PlantToolsResources.Msg_NoColumnsToFreeze_Conten0;
                // Joining a one-item list yields content0 unchanged; GenericDialog receives the
                // content as a "|" separated string.
                string content = String.Join("|", new List<string>() { content0 });
                GenericDialog.ShowWarning(121, mainInstruction, content);
            }
        }
        /// <summary>
        /// Fixes whichever column is shown first on screen, found by turning display position 0
        /// into an index within Columns.
        /// </summary>
        public void FreezeFirstColumn()
        {
            // The bounds test covers a -1 result, for example when no column is visible.
            int absoluteIndex = GridViewExtensions.GetAbsoluteColumnIndexFromDisplayIndex(_gridView, 0);
            if (absoluteIndex > -1 && absoluteIndex < _gridView.Columns.Count)
            {
                _gridView.Columns[absoluteIndex].Fixed = FixedStyle.Left;
            }
        }
        /// <summary>
        /// Returns PlantObjectId.Null when no row is focused or the focused row has no
        /// PelberaDataRow, such as a group row or the auto filter row.
        /// </summary>
        public PlantObjectId GetCurrentObjectId()
        {
            // Int32.MinValue is the grid's invalid row handle, meaning nothing is focused.
            if (_gridView.FocusedRowHandle != Int32.MinValue)
            {
                PelberaDataRow aqaDataRow = _gridView.GetAqaDataRow(_gridView.FocusedRowHandle);
                if (aqaDataRow != null)
                    return aqaDataRow.PlantObjectId;
            }
            return PlantObjectId.Null;
        }
        /// <summary>
        /// Yields at most one id: an empty list for zero or several selected rows, a row that is
        /// not a DataRowView, or an id the database rejects.
        /// </summary>
        public List<PlantObjectId> GetSelectedObjectIds()
        {
            // With cell selection, several cells in one row still count as one selected row, so
            // they pass this test.
            if (_gridView.SelectedRowsCount == 0 || _gridView.SelectedRowsCount > 1)
            {
                return new List<PlantObjectId>();
            }
            // Single cannot throw here, because the count was checked to be exactly one.
            int rowHandle = _gridView.GetSelectedRows().Single<int>();
            DataRowView dataRowView = _gridView.GetRow(rowHandle) as DataRowView;
            if (dataRowView == null)
            {
                return new List<PlantObjectId>();
            }
            // The id is rebuilt from the row's "GUID" cell through the view handler, not taken
            // from the PelberaDataRow used by GetCurrentObjectId.
            string guid = dataRowView["GUID"] as string;
            int pnpId = _view.GetPnpId(guid);

            // The id is always built with PlantObjectType.Placed.
            PlantObjectId plantObjectId = new PlantObjectId(pnpId, PlantObjectType.Placed);
            // Rows whose object is no longer in the database, for example after deletion, give an
            // empty list.
            if (!CurrentDatabase.IsObjectValid(plantObjectId))
            {
                return new List<PlantObjectId>();
            }
            return new List<PlantObjectId>() { plantObjectId };
        }
        #region Non public methods
        /// <summary>
        /// Rebuilds the grid around a new DataView or null. Columns are cleared first so the grid
        /// regenerates them from the new source, and EndUpdate runs in the finally block.
        /// </summary>
        private void SetCurrentDataSource(DataView value)
        {
            try
            {
                _gridControl.BeginUpdate();
                // Must delete all columns from view, clear active filter and then set data source null (please DevExpress.DevExpress.XtraGrid.GridControl  documentation)
                _gridView.ClearColumnsFilter();
                _gridView.Columns.Clear();
                _gridControl.DataSource = null;
                _gridView.ActiveFilterString = null;

                if (value != null)
                {
                    _gridControl.DataSource = value;
                }
                // Column widths are fitted to the new content, which the ColumnAutoWidth = false
                // setting keeps.
                _gridView.BestFitColumns();
                // String columns get custom sorting so OnGridView_CustomColumnSort can order
                // numeric-looking text by value.
                foreach (GridColumn column in _gridView.Columns)
                {
                    if (column.ColumnType == typeof(string))
                        column.SortMode = ColumnSortMode.Custom;
                }
            }
            finally
            {
                _gridControl.EndUpdate();
            }
        }
        /// <summary>
        /// Scans every data row and returns the handle of the last row whose RowId matches, or
        /// Int32.MinValue when none does.
        /// </summary>
        private int FindRowHandle(PlantObjectId objId)
        {
            int rowHandle = Int32.MinValue;
            for (int row = 0; row < _gridView.DataRowCount; row++)
            {
                PelberaDataRow aqaDataRow = _gridView.GetAqaDataRow(row);

                // The loop does not stop at the first match, so with duplicate RowIds the later
                // row wins.
                if (aqaDataRow != null && aqaDataRow.RowId == objId.RowId)
                    rowHandle = row;
            }
            return rowHandle;
        }

        private PlantObjectId GetObjectId(int rowHandle)
        {
            PelberaDataRow aqaDataRow = _gridView.GetAqaDataRow(rowHandle);
            if (aqaDataRow != null)
                return aqaDataRow.PlantObjectId;

            return PlantObjectId.Null;
        }

        /// <summary>
        /// A column is empty when every data row's value is null or converts to an empty string; a
        /// column with no data rows counts as empty.
        /// </summary>
        private bool IsColumnEmpty(string colName)
        {
            for (int row = 0; row < _gridView.DataRowCount; row++)
            {
                object obj = _gridView.GetRowCellValue(row, colName);
                // DBNull.Value converts to an empty string, so database nulls count as empty like
                // null and "".
                if (obj != null && !String.IsNullOrEmpty(obj.ToString()))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Returns an empty list when there is no focused column, no current object, a column
        /// without PelberaDataColumn metadata, or a related column. Otherwise it returns the link
        /// configurations that are linked OK, whose class is related to the object's class, and
        /// that link the column's undecorated property name.
        /// </summary>
        private List<ILinkConfigurationHandler> GetCurrentCellLinkConfigurations()
        {
            var linkConfigurations = new List<ILinkConfigurationHandler>();

            if (_gridView.FocusedColumn == null)
                return linkConfigurations;

            PlantObjectId objectId = GetCurrentObjectId();

            if (objectId.IsNull)
                return linkConfigurations;

            PelberaDataColumn column = _gridView.FocusedColumn.Tag as PelberaDataColumn;
            if (column == null)
                return linkConfigurations;

            if (column.IsRelatedColumn)
                return linkConfigurations;

            // Column names may carry decoration in the grid; the bare property name is what the
            // link configurations are checked against.
            string plantpropName = StringUtils.GetUndecoratedColumnName(column.ColumnName);
            string plantClassName = CurrentProjectPart.Database.GetObjectClassName(objectId);
            LinkConfigurationsManager linkConfigurationsManager = CurrentProject.LinksManager;
            if (linkConfigurationsManager != null)
            {
                foreach (var linkConfiguration in linkConfigurationsManager.LinkConfigurationHandlers)
                {
                    // All three tests must pass: a successful link status, the configuration's
                    // class related to the object's class, and the property linked in that
                    // configuration.
                    if (linkConfiguration.LinkStatus.Status == Status.Success &&
                        CurrentProjectPart.Database.AreClassesRelated(linkConfiguration.ClassName, plantClassName) &&
                        linkConfiguration.IsClassPropertyLinked(plantpropName))
                    {
                        linkConfigurations.Add(linkConfiguration);
                    }
                }
            }
            return linkConfigurations;
        }

        /// <summary>
        /// Adds the new filter to the active one through FilterUtils.CombineFilters, so
        /// filter-by-selection steps stack up until the filter is removed.
        /// </summary>
        private void ApplyFilter(string filter)
        {
            try
            {
                string previousFilter = _gridView.ActiveFilterString;
                // Example: an active filter on one column plus a new filter on another gives a
                // filter that combines both conditions.
                _gridView.ActiveFilterString = FilterUtils.CombineFilters(previousFilter, filter);
            }
            catch (Exception exc)
            {
                // A filter the grid rejects is logged and shown in an error dialog; the exception
                // does not propagate to the menu handler.
                Log.Error("[ApplyFilter] - caught exception", exc);

                string mainInstruction = PlantToolsResources.Msg_InvalidFilter_MainInstruction;
                string content0 = PlantToolsResources.Msg_InvalidFilter_Content0;
                string content = String.Join("|", new List<string>() { content0 });
                GenericDialog.ShowError(123, mainInstruction, content, exc);

                Log.Error(content);
            }
        }
        /// <summary>
        /// Offers to create the ACP database when the part has none. Callers have to test
        /// CurrentACPDatabase again afterwards, because the user may answer No or creation may
        /// fail.
        /// </summary>
        private void CheckCreateACPDatabaseForNPO()
        {
            // Nothing happens when the ACP database already exists.
            if (CurrentACPDatabase == null)
            {
                string content = CurrentProjectPart.PartType == ProjectPartType.PnId ?
                    PlantToolsResources.Msg_PID_ACPDatabaseCreation :
                    PlantToolsResources.Msg_P3D_ACPDatabaseCreation;
                string question = PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_MainInstruction;
                // The message text depends on the part type; P&ID has its own text and every other
                // type gets the P3D text.
                DialogResult dlgRes = GenericDialog.ShowYNQuestion(124, this, question, content);
                if (dlgRes == DialogResult.Yes)
                {
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        // On failure the error is shown and logged and the method returns, leaving
                        // the database null for the caller's check.
                        CurrentProjectPart.CreateACPDatabase();
                    }
                    catch (Exception ex)
                    {
                        string errorText = CurrentProjectPart.PartType == ProjectPartType.PnId ?
                            PlantToolsResources.Msg_PID_FailedToCreateACPDatabase :
                            PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;
                        GenericDialog.ShowError(125, this, PlantToolsResources.ErrorText, errorText, ex);
                        Log.Error(ex.Message, ex);
                        return;
                    }
                    finally
                    {
                        // Restores the cursor whether creation succeeded, failed or returned
                        // early.
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }
        /// <summary>
        /// Order matters: the ACP database must exist before the add dialog is opened, and the
        /// owner is the focused row's object.
        /// </summary>
        private void AddOwnedNPO(bool addGraphicalObject)
        {
            CheckCreateACPDatabaseForNPO();

            // Stops here when the user declined creation or creation failed.
            if (CurrentACPDatabase == null)
                return;

            PlantObjectId ownerId = GetCurrentObjectId();

            if (ownerId.IsNull)
                return;

            // addGraphicalObject chooses between the graphical and non-graphical form of the new
            // owned object.
            NPOUtils.LaunchAddNPODialog(CurrentProjectPart, ownerId, addGraphicalObject);
        }
        #endregion
        #endregion

        #region Event handlers
        #region GridView event handlers
        /// <summary>
        /// Escape is marked handled so the grid ignores it. Delete writes DBNull.Value into each
        /// selected cell whose column is not ReadOnly.
        /// </summary>
        private void OnGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Delete)
            {
                foreach (var cell in _gridView.GetSelectedCells())
                {
                    if (!cell.Column.ReadOnly)
                    {
                        // DBNull.Value rather than null is stored, in keeping with
                        // OnGridView_ValidatingEditor for a DataView source.
                        _gridView.SetRowCellValue(cell.RowHandle, cell.Column, DBNull.Value);
                    }
                }
            }
        }
        /// <summary>
        /// A sort can change which rows sit under the selection, so listeners are told as if the
        /// selection had changed.
        /// </summary>
        private void OnGridView_EndSorting(object sender, EventArgs e)
        {
            if (CurrentSelectionChanged != null)
            {
                CurrentSelectionChanged.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the same event as EndSorting with empty arguments; the arguments say nothing
        /// about what changed.
        /// </summary>
        private void OnGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (CurrentSelectionChanged != null)
            {
                CurrentSelectionChanged.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Turns editor values into what a DataView column can hold: null always becomes
        /// DBNull.Value. An empty string becomes DBNull.Value only for non-string columns, because
        /// "" cannot be stored in a numeric or date column; string columns keep "".
        /// </summary>
        private void OnGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if (e.Value == null)
            {
                e.Value = DBNull.Value;
                return;
            }

            // Example: clearing a cell in an int column gives "" here, which becomes DBNull.Value;
            // clearing a string column keeps "".
            if (String.IsNullOrEmpty(e.Value.ToString()) && _gridView.FocusedColumn.ColumnType != typeof(string))
            {
                e.Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Runs for the string columns set to custom sort in SetCurrentDataSource. When both values
        /// are non-empty and parse as doubles they are compared as numbers; otherwise e.Handled
        /// stays false and the grid uses its default comparison.
        /// </summary>
        private void OnGridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            try
            {
                if (e.Value1 != null && e.Value2 != null
                && !String.IsNullOrEmpty(e.Value1.ToString())
                && !String.IsNullOrEmpty(e.Value2.ToString()))
                {
                    double value1, value2;
                    // Example: "10" against "9" as text puts "10" first, but as doubles 10 > 9, so
                    // the result is positive and "9" sorts first.
                    if (Double.TryParse(e.Value1.ToString(), out value1) && Double.TryParse(e.Value2.ToString(), out value2))
                    {
                        //Sorting (x,"0123456") and (x, "123456789")
                        e.Result = value1.CompareTo(value2);
                        // Handled must be set or the grid ignores e.Result.
                        e.Handled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hands each auto filter row condition to SubstituteNumericAwareFilter, which can replace
        /// the condition the grid built.
        /// </summary>
        private void OnGridView_SubstituteFilter(Object sender, SubstituteFilterEventArgs e)
        {
            _gridView.SubstituteNumericAwareFilter(e);
        }
        #endregion

        #region GridViewContextMenu event handlers
        /// <summary>
        /// Runs on every opening, so item states always follow the current selection, filter and
        /// owner relator state. The menu does not open when there is no active project part.
        /// </summary>
        private void OnGridViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Returning here also keeps the properties below from reading CurrentProjectPart when
            // it is null.
            if (CurrentProjectPart == null) { e.Cancel = true; return; }
            int selCellsCount = _gridView.GetSelectedCells().Length;
            List<PlantObjectId> ids = GetSelectedObjectIds();
            var curObjId = GetCurrentObjectId();
            bool isFocusedColumnValid = _gridView.FocusedColumn != null && _gridView.IsValidRowHandle(_gridView.FocusedRowHandle);

            // Disabled first, then enabled if any selected id is valid and not placed.
            _deleteNPOToolStripMenuItem.Enabled = false;
            // If any of selected objects is NPO valid, the delete menu item is enabled
            foreach (PlantObjectId poid in ids)
            {
                if (poid.IsValid && poid.IsNotPlaced)
                {
                    _deleteNPOToolStripMenuItem.Enabled = true;
                    break;
                }
            }

            // Computed from the selected ids; it decides whether conversion to graphical is
            // offered as enabled.
            bool isGraphicalDb = CurrentDatabase.IsGraphicalClass(ids);

            // Any, not All: the item shows when at least one selected id is a valid non-graphical
            // NPO, and the click handler filters the list again.
            bool onlyNonGraphicalSelected = ids.Any(o => o.IsValid && o.IsNonGraphicalNotPlaced);
            _convertToGraphicalNPOToolStripMenuItem.Visible = onlyNonGraphicalSelected;
            _convertToGraphicalNPOToolStripMenuItem.Enabled = onlyNonGraphicalSelected && isGraphicalDb;

            // Conversion to non-graphical needs no database test, only a valid graphical NPO among
            // the selection.
            bool onlyGraphicalSelected = ids.Any(o => o.IsValid && o.IsGraphicalNotPlaced);
            _convertToNonGraphicalNPOToolStripMenuItem.Visible = onlyGraphicalSelected;
            _convertToNonGraphicalNPOToolStripMenuItem.Enabled = onlyGraphicalSelected;

            _propertiesToolStripMenuItem.Enabled = selCellsCount > 0;
            
            _relationshipsToolStripMenuItem.Enabled = selCellsCount > 0;
            _filterBySelectionToolStripMenuItem.Enabled = selCellsCount > 0;
            _filterExcludingSelectionToolStripMenuItem.Enabled = selCellsCount > 0;
            // Enabled whenever some filter is active, including one typed in the filter editor.
            _removeToolStripMenuItem.Enabled = !String.IsNullOrEmpty(_gridView.ActiveFilterString);

            // The tag item and its separator are shown only for exactly one selected cell in a tag
            // column on a valid focused row.
            bool isValidAndTagColumn = selCellsCount == 1 && isFocusedColumnValid && _gridView.IsTagColumn(_gridView.FocusedColumn);
            _assignTagToolStripMenuItem.Visible = isValidAndTagColumn;
            _gridViewContextMenuSeparator6.Visible = isValidAndTagColumn;

            bool curRowSupportOwnership = false;
            // Ownership is offered only when the focused object is of type EngineeringItems,
            // PipeLineGroup or SignalLineGroup; an invalid id leaves it false.
            if (curObjId.IsValid) curRowSupportOwnership = CurrentProjectPart.IsObjectOfType(curObjId, "EngineeringItems") || CurrentProjectPart.IsObjectOfType(curObjId, "PipeLineGroup") || CurrentProjectPart.IsObjectOfType(curObjId, "SignalLineGroup");

            _addOwnedNGNPOToolStripMenuItem.Enabled = IsAddingNGNPOEnabled && selCellsCount == 1 && curRowSupportOwnership;
            _addOwnedGNPOToolStripMenuItem.Enabled = IsAddingGNPOEnabled && selCellsCount == 1 && curRowSupportOwnership;

            // Owner and owned relations are set for one row at a time, so both items are off with
            // several rows selected.
            if (_gridView.IsMultipleRowSelection())
            {
                _setAsOwnerToolStripMenuItem.Enabled = false;
                _setAsOwnedToolStripMenuItem.Enabled = false;
            }
            else
            {
                _setAsOwnerToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanSelectOwner();
                _setAsOwnedToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanRelateOwnerWith(curObjId);
            }

            // Link configurations are looked up for the single focused cell, so several selected
            // cells disable the item.
            if (selCellsCount > 1)
            {
                _linkConfigExtDataToolStripMenuItem.Enabled = false;
            }
            else
            {
                _linkConfigExtDataToolStripMenuItem.Enabled = GetCurrentCellLinkConfigurations().Count > 0;
            }
        }

        #endregion

        #region GridViewControl event handlers

        /// <summary>
        /// Shows, for a data cell of a non-related PelberaDataColumn on a row with a valid object
        /// id, the ChangesManager tooltip text for that object and field. Other positions leave
        /// e.Info unset.
        /// </summary>
        private void OnDefController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The default controller also asks about other controls; only this grid is answered
            // here.
            if (e.SelectedControl == _gridControl)
            {
                // Hit information turns the mouse position into a row handle and column.
                GridHitInfo gridHitInfo = _gridView.CalcHitInfo(e.ControlMousePosition);

                //show only if we are within column&row bounds for the valid columns
                if (gridHitInfo.InRowCell && gridHitInfo.Column != null && int.MinValue != gridHitInfo.RowHandle)
                {
                    // Columns without PelberaDataColumn metadata and related columns get no
                    // tooltip.
                    var plantColumn = gridHitInfo.Column.Tag as PelberaDataColumn;
                    if (plantColumn != null && !plantColumn.IsRelatedColumn)
                    {
                        PlantObjectId objId = GetObjectId(gridHitInfo.RowHandle);
                        if (objId.IsValid)
                        {
                            // The text is keyed on the column's FieldName, so each cell of a row
                            // can show its own text.
                            string text = CurrentProjectPart.ChangesManager.GetTooltipText(objId, gridHitInfo.Column.FieldName);
                            e.Info = new ToolTipControlInfo(_gridControl, text);
                        }
                    }
                }
            }
        }

        #endregion
        #region Context menu event handlers
        /// <summary>
        /// Keeps only the selected graphical NPOs and hands them to the same toggle call as the
        /// opposite conversion; this filter decides the direction.
        /// </summary>
        private void OnConvertToNonGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentACPDatabase == null)
                return;
            List<PlantObjectId> selectedIds = GetSelectedObjectIds();

            // A selection with no graphical NPO ends up empty and nothing is called.
            selectedIds = selectedIds.Where(o => o.IsGraphicalNotPlaced).ToList();
            if (selectedIds.Count > 0)
            {
                CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(selectedIds);
            }
        }

        /// <summary>
        /// Mirror of the non-graphical conversion: only non-graphical NPOs are kept before the
        /// toggle.
        /// </summary>
        private void OnConvertToGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentACPDatabase == null)
                return;
            List<PlantObjectId> selectedIds = GetSelectedObjectIds();

            selectedIds = selectedIds.Where(o => o.IsNonGraphicalNotPlaced).ToList();
            if (selectedIds.Count > 0)
            {
                CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml(selectedIds);
            }
        }
        /// <summary>
        /// Asks for confirmation, then may ask whether owned sub-objects go too, before one
        /// DeleteNPO_Xml call for the whole selection.
        /// </summary>
        private void OnDeleteNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (CurrentACPDatabase == null)
                return;
            List<PlantObjectId> selectedIds = GetSelectedObjectIds();
            if (selectedIds.Count > 0)
            {
                string content;
                // The confirmation text differs between one object and several.
                if (selectedIds.Count == 1)
                {
                    content = PlantToolsResources.Msg_NPO_ObjectDeleteConfirmation;
                }
                else
                {
                    content = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation;
                }

                string question = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction;
                var dlgRes = GenericDialog.ShowYNQuestion(129, this, question, content);
                if (dlgRes != DialogResult.Yes)
                {
                    return;
                }

                // Each selected NPO with owned objects gets a Yes/No/Cancel question. Yes sets
                // deleteSubowned and stops asking, No moves on to the next object, and Cancel ends
                // the handler without deleting anything.
                bool deleteSubowned = false;
                foreach (PlantObjectId id in selectedIds)
                {
                    // The true argument is passed to GetOwnedObjects; the question is asked only
                    // when it returns at least one object.
                    if (id.IsValid && id.IsNotPlaced &&
                        CurrentACPDatabase.GetOwnedObjects(id, true).Count > 0)
                    {
                        if (selectedIds.Count > 1)
                        {
                            content = PlantToolsResources.Msg_NPO_Object_SubObjectsDeleteConfirmation;
                        }
                        else
                        {
                            content = PlantToolsResources.Msg_NPO_Objects_SubObjectsDeleteConfirmation;
                        }

                        var question2 = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction;
                        // Yes/No/Cancel question, unlike the Yes/No question before it, so the
                        // user can still back out here.
                        dlgRes = GenericDialog.ShowYNCQuestion(130, this, question2, content);
                        if (dlgRes == DialogResult.Yes)
                        {
                            deleteSubowned = true;
                            break;
                        }
                        // No falls through and keeps deleteSubowned as it was for the remaining
                        // ids.
                        if (dlgRes == DialogResult.Cancel)
                        {
                            return;
                        }
                    }
                }
                // A single flag covers all selected ids: one Yes deletes sub-objects for every id
                // in the list.
                CurrentProjectPart.ChangesManager.DeleteNPO_Xml(selectedIds, deleteSubowned);
            }
        }

        /// <summary>
        /// Needs a focused row and a non-empty id list; otherwise the palette is not opened.
        /// </summary>
        private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Int32.MinValue is the grid's invalid row handle.
            if (_gridView.FocusedRowHandle == Int32.MinValue)
            {
                return;
            }
            List<PlantObjectId> selectedObjectIds = GetSelectedObjectIds();
            if (selectedObjectIds == null || selectedObjectIds.Count == 0)
                return;

            Manager.Instance.PalettesControler.ShowPropertiesPalette(selectedObjectIds);
        }

        /// <summary>
        /// Passes the selected ids, possibly an empty list, to the relationships palette with both
        /// flags true.
        /// </summary>
        private void OnRelationshipsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<PlantObjectId> selectedObjectIds = GetSelectedObjectIds();
            Manager.Instance.PalettesControler.ShowRelationshipsPalette(selectedObjectIds, true, true);
        }
        /// <summary>
        /// Builds a filter that keeps the selected values (argument true) and adds it to the active
        /// filter; an empty filter string is ignored.
        /// </summary>
        private void OnFilterBySelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = _gridView.CreateSelectedObjectsFilter(true);
            if (!String.IsNullOrEmpty(filter))
            {
                ApplyFilter(filter);
            }
        }
        /// <summary>
        /// Same as filter by selection but with false, building a filter that excludes the selected
        /// values.
        /// </summary>
        private void OnFilterExcludingSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = _gridView.CreateSelectedObjectsFilter(false);
            if (!String.IsNullOrEmpty(filter))
            {
                ApplyFilter(filter);
            }

        }
        /// <summary>
        /// Clears the whole active filter, including every condition added by ApplyFilter.
        /// </summary>
        private void OnRemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _gridView.ActiveFilterString = null;
        }
        /// <summary>
        /// Opens the tag dialog on the "Tag" property of the focused object; errors are shown and
        /// logged instead of propagating.
        /// </summary>
        private void OnAssignTagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                PlantObjectId objId = GetCurrentObjectId();
                if (objId.IsValid)
                {
                    // The launcher works on the active part and the focused object only, not the
                    // whole selection.
                    ObjectTagEditorLauncher launcher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, "Tag");
                    launcher.OpenAssignTagDialog();
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(131, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Adds a non-graphical owned object to the focused object.
        /// </summary>
        private void OnAddOwnedNGNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddOwnedNPO(false);
        }
        private void OnAddOwnedGNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddOwnedNPO(true);
        }
        /// <summary>
        /// Stores the focused object as the owner in the shared relator, where Set as owned and
        /// CanRelateOwnerWith read it later.
        /// </summary>
        private void OnSetAsOwnerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The focused object is stored even when it is PlantObjectId.Null.
                OwnerOwnedRelator.Instance.OwnerId = GetCurrentObjectId();
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(132, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Relates the focused object to the owner stored earlier by Set as owner; relator errors
        /// are shown and logged.
        /// </summary>
        private void OnSetAsOwnedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OwnerOwnedRelator.Instance.RelateWithOwned(GetCurrentObjectId());
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(133, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
        }
        /// <summary>
        /// Opens the external data viewer for the focused object with the link configurations of
        /// the focused cell, and imports values only when OK is pressed with both a configuration
        /// and a row chosen.
        /// </summary>
        private void OnLinkConfigExtDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PlantObjectId curObjId = GetCurrentObjectId();
            // Returns before the try, so the static flag is not touched when there is no focused
            // object.
            if (curObjId.IsNull)
                return;

            try
            {
                List<ILinkConfigurationHandler> linkConfigurations = GetCurrentCellLinkConfigurations();
                if (linkConfigurations.Count > 0)
                {
                    // Static flag raised while the viewer is open and import runs; the finally
                    // block lowers it again on every path through the try.
                    ClassLink._assignData = true;

                    using (ExternalDataViewer viewer = new ExternalDataViewer(PlantToolsResources.ApplicationPDM_Name, linkConfigurations, curObjId, null, false))
                    {
                        // The viewer is disposed by the using block whatever the dialog result.
                        if (viewer.ShowDialog() == DialogResult.OK)
                        {
                            if (viewer.SelectedLinkConfigurationHandler != null && viewer.SelectedRow != null)
                                viewer.SelectedLinkConfigurationHandler.ImportValues(curObjId, viewer.SelectedRow);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(134, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
            }
            finally
            {
                // Reset even after an exception, so later code does not see the flag left raised.
                ClassLink._assignData = false;
            }
        }
        #endregion
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Container for the designer components, such as the context menu, disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl _gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView _gridView;
        private System.Windows.Forms.ContextMenuStrip _gridViewContextMenuStrip;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator2;
        private System.Windows.Forms.ToolStripMenuItem _deleteNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator3;
        private System.Windows.Forms.ToolStripMenuItem _propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _relationshipsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator4;
        private System.Windows.Forms.ToolStripMenuItem _filterBySelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _filterExcludingSelectionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator6;
        private System.Windows.Forms.ToolStripMenuItem _assignTagToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator7;
        private System.Windows.Forms.ToolStripMenuItem _addOwnedNGNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _addOwnedGNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator8;
        private System.Windows.Forms.ToolStripMenuItem _setAsOwnerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _setAsOwnedToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator _gridViewContextMenuSeparator9;
        private System.Windows.Forms.ToolStripMenuItem _linkConfigExtDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _convertToNonGraphicalNPOToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem _convertToGraphicalNPOToolStripMenuItem;

        /// <summary>
        /// The static language event and the shared default tooltip controller hold references to
        /// this control's handlers, so both are removed when disposing to let the control be
        /// collected.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Matches the subscription made in the constructor.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                ToolTipController.DefaultController.GetActiveObjectInfo -= OnDefController_GetActiveObjectInfo;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: grid with the edit, append and remove navigator buttons hidden, cell
        /// multi-selection, paste that updates cells, an auto filter row and an always visible find
        /// panel. Sorting and validation handlers are wired here, the other grid handlers in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._gridControl = new DevExpress.XtraGrid.GridControl();
            this._gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this._gridViewContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._gridViewContextMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this._deleteNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._convertToGraphicalNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._convertToNonGraphicalNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._gridViewContextMenuSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this._propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._relationshipsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._gridViewContextMenuSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this._filterBySelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._filterExcludingSelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._gridViewContextMenuSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this._assignTagToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._gridViewContextMenuSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this._addOwnedNGNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._addOwnedGNPOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._gridViewContextMenuSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this._setAsOwnerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._setAsOwnedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._gridViewContextMenuSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this._linkConfigExtDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            this._gridViewContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gridControl
            // 
            this._gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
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
            this._gridControl.Location = new System.Drawing.Point(0, 0);
            this._gridControl.MainView = this._gridView;
            this._gridControl.Name = "_gridControl";
            this._gridControl.Size = new System.Drawing.Size(797, 422);
            this._gridControl.TabIndex = 6;
            this._gridControl.UseEmbeddedNavigator = true;
            this._gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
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
            this._gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this._gridView.OptionsView.ShowAutoFilterRow = true;
            this._gridView.OptionsView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this._gridView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.OnGridView_CustomColumnSort);
            this._gridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnGridView_ValidatingEditor);
            // 
            // _gridViewContextMenuStrip
            // 
            this._gridViewContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._gridViewContextMenuSeparator2,
            this._deleteNPOToolStripMenuItem,
            this._convertToGraphicalNPOToolStripMenuItem,
            this._convertToNonGraphicalNPOToolStripMenuItem,
            this._gridViewContextMenuSeparator3,
            this._propertiesToolStripMenuItem,
            this._relationshipsToolStripMenuItem,
            this._gridViewContextMenuSeparator4,
            this._filterBySelectionToolStripMenuItem,
            this._filterExcludingSelectionToolStripMenuItem,
            this._removeToolStripMenuItem,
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
            this._gridViewContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this._gridViewContextMenuStrip.Size = new System.Drawing.Size(259, 442);
            this._gridViewContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnGridViewContextMenuStrip_Opening);
            // 
            // _gridViewContextMenuSeparator2
            // 
            this._gridViewContextMenuSeparator2.Name = "_gridViewContextMenuSeparator2";
            this._gridViewContextMenuSeparator2.Size = new System.Drawing.Size(255, 6);
            // 
            // _deleteNPOToolStripMenuItem
            // 
            this._deleteNPOToolStripMenuItem.Name = "_deleteNPOToolStripMenuItem";
            this._deleteNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._deleteNPOToolStripMenuItem.Text = "Delete not placed object";
            this._deleteNPOToolStripMenuItem.Click += new System.EventHandler(this.OnDeleteNPOToolStripMenuItem_Click);
            // 
            // _convertToGraphicalNPOToolStripMenuItem
            // 
            this._convertToGraphicalNPOToolStripMenuItem.Name = "_convertToGraphicalNPOToolStripMenuItem";
            this._convertToGraphicalNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._convertToGraphicalNPOToolStripMenuItem.Text = "Convert to Graphical NPO";
            this._convertToGraphicalNPOToolStripMenuItem.Click += new System.EventHandler(this.OnConvertToGraphicalToolStripMenuItem_Click);
            // 
            // _convertToNonGraphicalNPOToolStripMenuItem
            // 
            this._convertToNonGraphicalNPOToolStripMenuItem.Name = "_convertToNonGraphicalNPOToolStripMenuItem";
            this._convertToNonGraphicalNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._convertToNonGraphicalNPOToolStripMenuItem.Text = "Convert to Non-Graphical NPO";
            this._convertToNonGraphicalNPOToolStripMenuItem.Click += new System.EventHandler(this.OnConvertToNonGraphicalToolStripMenuItem_Click);
            // 
            // _gridViewContextMenuSeparator3
            // 
            this._gridViewContextMenuSeparator3.Name = "_gridViewContextMenuSeparator3";
            this._gridViewContextMenuSeparator3.Size = new System.Drawing.Size(255, 6);
            // 
            // _propertiesToolStripMenuItem
            // 
            this._propertiesToolStripMenuItem.Image = PlantToolsResources.PDMPropertiesPaletteGreen;
            this._propertiesToolStripMenuItem.Name = "_propertiesToolStripMenuItem";
            this._propertiesToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._propertiesToolStripMenuItem.Text = "Properties";
            this._propertiesToolStripMenuItem.Click += new System.EventHandler(this.OnPropertiesToolStripMenuItem_Click);
            // 
            // _relationshipsToolStripMenuItem
            // 
            this._relationshipsToolStripMenuItem.Image = PlantToolsResources.RelationshipPanel;
            this._relationshipsToolStripMenuItem.Name = "_relationshipsToolStripMenuItem";
            this._relationshipsToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._relationshipsToolStripMenuItem.Text = "Relationships";
            this._relationshipsToolStripMenuItem.Click += new System.EventHandler(this.OnRelationshipsToolStripMenuItem_Click);
            // 
            // _gridViewContextMenuSeparator4
            // 
            this._gridViewContextMenuSeparator4.Name = "_gridViewContextMenuSeparator4";
            this._gridViewContextMenuSeparator4.Size = new System.Drawing.Size(255, 6);
            // 
            // _filterBySelectionToolStripMenuItem
            // 
            this._filterBySelectionToolStripMenuItem.Name = "_filterBySelectionToolStripMenuItem";
            this._filterBySelectionToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._filterBySelectionToolStripMenuItem.Text = "Filter by Selection";
            this._filterBySelectionToolStripMenuItem.Click += new System.EventHandler(this.OnFilterBySelectionToolStripMenuItem_Click);
            // 
            // _filterExcludingSelectionToolStripMenuItem
            // 
            this._filterExcludingSelectionToolStripMenuItem.Name = "_filterExcludingSelectionToolStripMenuItem";
            this._filterExcludingSelectionToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._filterExcludingSelectionToolStripMenuItem.Text = "Filter Excluding Selection";
            this._filterExcludingSelectionToolStripMenuItem.Click += new System.EventHandler(this.OnFilterExcludingSelectionToolStripMenuItem_Click);
            // 
            // _removeToolStripMenuItem
            // 
            this._removeToolStripMenuItem.Name = "_removeToolStripMenuItem";
            this._removeToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._removeToolStripMenuItem.Text = "Remove Filter";
            this._removeToolStripMenuItem.Click += new System.EventHandler(this.OnRemoveToolStripMenuItem_Click);
            // 
            // _gridViewContextMenuSeparator6
            // 
            this._gridViewContextMenuSeparator6.Name = "_gridViewContextMenuSeparator6";
            this._gridViewContextMenuSeparator6.Size = new System.Drawing.Size(255, 6);
            // 
            // _assignTagToolStripMenuItem
            // 
            this._assignTagToolStripMenuItem.Name = "_assignTagToolStripMenuItem";
            this._assignTagToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._assignTagToolStripMenuItem.Text = "Assign Tag...";
            this._assignTagToolStripMenuItem.Click += new System.EventHandler(this.OnAssignTagToolStripMenuItem_Click);
            // 
            // _gridViewContextMenuSeparator7
            // 
            this._gridViewContextMenuSeparator7.Name = "_gridViewContextMenuSeparator7";
            this._gridViewContextMenuSeparator7.Size = new System.Drawing.Size(255, 6);
            // 
            // _addOwnedNGNPOToolStripMenuItem
            // 
            this._addOwnedNGNPOToolStripMenuItem.Image = PlantToolsResources.AddNGNPOBmp;
            this._addOwnedNGNPOToolStripMenuItem.Name = "_addOwnedNGNPOToolStripMenuItem";
            this._addOwnedNGNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._addOwnedNGNPOToolStripMenuItem.Text = "Add owned object without graphic";
            this._addOwnedNGNPOToolStripMenuItem.Click += new System.EventHandler(this.OnAddOwnedNGNPOToolStripMenuItem_Click);
            // 
            // _addOwnedGNPOToolStripMenuItem
            // 
            this._addOwnedGNPOToolStripMenuItem.Image = PlantToolsResources.AddGNPOBmp;
            this._addOwnedGNPOToolStripMenuItem.Name = "_addOwnedGNPOToolStripMenuItem";
            this._addOwnedGNPOToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._addOwnedGNPOToolStripMenuItem.Text = "Add owned object with graphic";
            this._addOwnedGNPOToolStripMenuItem.Click += new System.EventHandler(this.OnAddOwnedGNPOToolStripMenuItem_Click);
            // 
            // _gridViewContextMenuSeparator8
            // 
            this._gridViewContextMenuSeparator8.Name = "_gridViewContextMenuSeparator8";
            this._gridViewContextMenuSeparator8.Size = new System.Drawing.Size(255, 6);
            // 
            // _setAsOwnerToolStripMenuItem
            // 
            this._setAsOwnerToolStripMenuItem.Name = "_setAsOwnerToolStripMenuItem";
            this._setAsOwnerToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._setAsOwnerToolStripMenuItem.Text = "Set as owner";
            this._setAsOwnerToolStripMenuItem.Click += new System.EventHandler(this.OnSetAsOwnerToolStripMenuItem_Click);
            // 
            // _setAsOwnedToolStripMenuItem
            // 
            this._setAsOwnedToolStripMenuItem.Name = "_setAsOwnedToolStripMenuItem";
            this._setAsOwnedToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._setAsOwnedToolStripMenuItem.Text = "Set as owned";
            this._setAsOwnedToolStripMenuItem.Click += new System.EventHandler(this.OnSetAsOwnedToolStripMenuItem_Click);
            // 
            // _gridViewContextMenuSeparator9
            // 
            this._gridViewContextMenuSeparator9.Name = "_gridViewContextMenuSeparator9";
            this._gridViewContextMenuSeparator9.Size = new System.Drawing.Size(255, 6);
            // 
            // _linkConfigExtDataToolStripMenuItem
            // 
            this._linkConfigExtDataToolStripMenuItem.Name = "_linkConfigExtDataToolStripMenuItem";
            this._linkConfigExtDataToolStripMenuItem.Size = new System.Drawing.Size(258, 22);
            this._linkConfigExtDataToolStripMenuItem.Text = "Link configurations external data...";
            this._linkConfigExtDataToolStripMenuItem.Click += new System.EventHandler(this.OnLinkConfigExtDataToolStripMenuItem_Click);
            // 
            // ChangeLogDataGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gridControl);
            this.Name = "ChangeLogDataGridControl";
            this.Size = new System.Drawing.Size(797, 422);
            ((System.ComponentModel.ISupportInitialize)(this._gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
            this._gridViewContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
