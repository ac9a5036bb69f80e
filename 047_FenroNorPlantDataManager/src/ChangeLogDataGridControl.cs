/*
 * Hosts a DevExpress grid that shows a change-log DataView supplied by a ChangeLogViewHandler,
 * plus a context menu that acts on the focused or selected plant object. Initialize binds the data
 * through SetCurrentDataSource, which resets columns, filter and source on each bind; it then
 * copies captions, makes every column non-editable and lets UpdateColumnsVisibility hide empty
 * columns when the view option asks for it. Grid events feed back into the control: selection and
 * sort changes raise CurrentSelectionChanged, string columns sort numerically when both values
 * parse, and emptied editor input becomes DBNull. Menu handlers turn the row into a PlantObjectId
 * through GetCurrentObjectId or GetSelectedObjectIds and pass the work to the project part's
 * ChangesManager, the palettes, the tag editor, the owner relator or the external data viewer. The
 * static properties that reach these objects walk from the manager's current project down to its
 * ACP database, and any missing link yields null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using log4net;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantToolsCommon;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using AcFilterUtils = FenroNor.PlantToolsCommon.FilterUtils;
using FenroNor.PluginUtils.PlantLink;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// WinForms control that encapsulates a <see cref="GridControl"/> and a <see cref="GridView"/> that are used to display the data in the GridView.
    /// </summary>
    internal partial class ChangeLogDataGridControl : XtraUserControl
    {
        /// <summary>
        /// Set by Initialize and null before it; GetSelectedObjectIds uses it to map a row GUID to
        /// a PnP id, and the NPO menu conditions check it for null.
        /// </summary>
        private ChangeLogViewHandler _view;
        /// <summary>
        /// Stored by Initialize; nothing else in this class reads it.
        /// </summary>
        private MainForm _mainForm;

        #region Constants

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ChangeLogDataGridControl()
        {
            // Removing the handler before adding it keeps at most one subscription of this
            // instance on the static language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Localize must run after InitializeComponent because it overwrites the designer's
            // menu texts with resource strings.
            InitializeComponent();
            Localize();

            // Columns keep their own widths instead of being squeezed to the control width, so the
            // BestFitColumns call in SetCurrentDataSource decides how wide each one is.
            _gridView.OptionsView.ColumnAutoWidth = false;

            // In order to have valid cell selections for the entire view we cannot hide the selection, so we make it look like the focused row
            _gridView.Appearance.HideSelectionRow.Assign( _gridView.Appearance.FocusedRow );

            // Used to prevent Escape key from deselecting the selected cells.
            _gridView.KeyDown += OnGridView_KeyDown;

            // Used to capture focused cell changes.
            _gridView.SelectionChanged += OnGridView_SelectionChanged;

            // Used to capture click on column title; when column is not sorted
            _gridView.EndSorting += OnGridView_EndSorting;

            // Uses to use a custom filter for numeric data columns
            _gridView.SubstituteFilter += OnGridView_SubstituteFilter;

            // Assign the GridView context menu
            _gridControl.ContextMenuStrip = _gridViewContextMenuStrip;

            //Used to show ToolTip fo changed cell value
            ToolTipController.DefaultController.GetActiveObjectInfo += OnDefController_GetActiveObjectInfo;
        }

        /// <summary>
        /// This event is always fired after a row selection change in the GridView
        /// </summary>
        public event EventHandler<EventArgs> CurrentSelectionChanged;

        #endregion Constants


        #region Public Methods

        /// <summary>
        /// Reapplies the text of every menu item from the resource strings, and the tooltip of two
        /// of them, so the menu follows the current language; it runs at construction and again on
        /// each language change.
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

        private void OnCurrentLanguageChanged(object sender, LanguageCultureEventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Passing null makes SetCurrentDataSource clear columns, filter and data source and bind
        /// nothing, which leaves the grid empty.
        /// </summary>
        public void ClearData()
        {
            SetCurrentDataSource( null );
        }

        public void SetSkin(string skinName)
        {
            this.LookAndFeel.SetSkinStyle( skinName );
        }

        /// <summary>
        /// Must be called before the NPO menu items can be enabled or GetSelectedObjectIds can map
        /// GUIDs, since both depend on the stored view handler.
        /// </summary>
        public void Initialize(ChangeLogViewHandler view, MainForm mainForm)
        {
            // The try/finally pairs BeginUpdate and SuspendLayout with EndUpdate and ResumeLayout
            // even if GetData or binding throws, so the grid never stays frozen.
            try
            {
                _gridControl.SuspendLayout();
                _gridView.BeginUpdate();

                _view = view;
                _mainForm = mainForm;

                var dataView = view.GetData();
                var data = dataView.Table;
                // When the view's table is null nothing is rebound, so the grid keeps whatever
                // data it showed before, even though the view handler has been replaced.
                if (data != null)
                {
                    SetCurrentDataSource( dataView );
                    // Captions are copied by index, which relies on the grid having generated one
                    // column per table column in the same order; a grid with more columns than the
                    // table would index past the table's column list.
                    for (var ii = 0; ii < _gridView.Columns.Count; ii++)
                    {
                        _gridView.Columns[ii].Caption = data.Columns[ii].Caption;
                        // Every column becomes non-editable, so the grid is a read-only display of
                        // the change log.
                        _gridView.Columns[ii].OptionsColumn.AllowEdit = false;
                    }
                    // Runs after binding because emptiness is judged from the rows the grid now
                    // holds.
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
        /// Shows or hides each column according to the HideEmptyColumns view option; with the
        /// option off every column is made visible.
        /// </summary>
        public void UpdateColumnsVisibility()
        {
            // With no rows every column would count as empty, so visibility is left untouched
            // rather than hiding everything.
            if (_gridView.RowCount == 0)
            {
                return;
            }

            foreach (GridColumn column in _gridView.Columns)
            {
                // A column stays visible when the option is off or when it has a non-empty value;
                // with the option on, a column whose cells are all null or blank is hidden.
                column.Visible = !Manager.Instance.Settings.ViewOptions.HideEmptyColumns || !IsColumnEmpty(column.FieldName);
            }
        }

        public bool IsEditing()
        {
            return _gridView.IsEditing;
        }

        /// <summary>
        /// Focuses the row of the given object and selects its cell in the first visible column;
        /// returns whether such a row was found.
        /// </summary>
        public bool SelectRowForObjectId(PlantObjectId objId)
        {
            bool found = false;

            try
            {
                if ( objId.IsValid )
                {
                    // FindRowHandle scans every data row, so the cost grows with the row count.
                    int rowHandle = FindRowHandle( objId );

                    if ( _gridView.IsValidRowHandle( rowHandle ) )
                    {
                        _gridView.FocusedRowHandle = rowHandle;
                        // A view whose columns are all hidden still gets the focused row, just
                        // without a selected cell.
                        if ( _gridView.VisibleColumns.Count > 0 )
                        {
                            _gridView.SelectCell( rowHandle, _gridView.VisibleColumns[0] );
                        }

                        found = true;
                    }
                }

                // found is set only after the row is focused and the cell selected, so an
                // exception thrown before that makes the catch return false.
                return found;
            }
            catch
            {
                return found;
            }
        }

        /// <summary>
        /// Clears the fixed style of every column, walking the collection from the last column to
        /// the first; any exception is ignored.
        /// </summary>
        public void UnfreezeColumns()
        {
            try
            {
                for (int ii = _gridView.Columns.Count - 1; ii >= 0; ii--)
                {
                    _gridView.Columns[ii].Fixed = FixedStyle.None;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fixes to the left every column whose absolute index is lower than the focused column's,
        /// leaving the focused column itself scrollable.
        /// </summary>
        public void FreezeFocusedColumn()
        {
            if (_gridView.FocusedColumn != null)
            {
                // The absolute index is the position in the Columns collection, not on screen; for
                // a focused column at absolute index 3, columns 0, 1 and 2 are fixed.
                int columnAbsoluteIndex = _gridView.FocusedColumn.AbsoluteIndex;
                for (int ii = 0; ii < columnAbsoluteIndex; ii++)
                {
                    _gridView.Columns[ii].Fixed = FixedStyle.Left;
                }
            }
            else
            {
                // With no focused column there is nothing to freeze against, so a warning dialog
                // is shown instead.
                string mainInstruction = PlantToolsResources.Msg_NoColumnsToFreeze_MainInstruction;
                string content0 = PlantToolsResources.Msg_NoColumnsToFreeze_Conten0;
                // Joining a one-item list with "|" yields content0 unchanged; the dialog takes
                // "|"-separated content.
                string content1 = string.Join("|", new List<string>() { content0 });
                const int id = 121;
                GenericDialog.ShowWarning(id, mainInstruction, content1);
            }

        }

        /// <summary>
        /// Fixes to the left the column currently shown first, whatever its position in the Columns
        /// collection.
        /// </summary>
        public void FreezeFirstColumn()
        {
            int absoluteColumnIndex = _gridView.GetAbsoluteColumnIndexFromDisplayIndex( 0 );
            // The lookup returns -1 when no column sits at display index 0, and the range check
            // keeps that case from indexing the collection.
            if (absoluteColumnIndex > -1 && absoluteColumnIndex < _gridView.Columns.Count)
            {
                _gridView.Columns[absoluteColumnIndex].Fixed = FixedStyle.Left;
            }
        }

        /// <summary>
        /// Returns the object of the focused row, or PlantObjectId.Null when no row is focused or
        /// the row lookup yields null.
        /// </summary>
        public PlantObjectId GetCurrentObjectId()
        {
            if ( _gridView.FocusedRowHandle != GridControl.InvalidRowHandle )
            {
                var row = _gridView.GetAqaDataRow( _gridView.FocusedRowHandle );
                if (row != null)
                {
                    return row.PlantObjectId;
                }
            }
            return PlantObjectId.Null;
        }

        /// <summary>
        /// Works only when the user does a single GridView row selection cell
        /// </summary>
        /// <returns></returns>
        public List<PlantObjectId> GetSelectedObjectIds()
        {
            // Selection is counted by rows, so several cells within one row still count as a
            // single row, while zero rows or two or more rows give an empty list.
            if ( _gridView.SelectedRowsCount == 0 ||
                 _gridView.SelectedRowsCount > 1 )
            {
                return new List<PlantObjectId>();
            }

            // The count is exactly one at this point, so Single returns that one row handle.
            int selectedRowHandle = _gridView.GetSelectedRows().Single();
            var dataRow = _gridView.GetRow( selectedRowHandle ) as DataRowView;
            if (dataRow == null)
            {
                return new List<PlantObjectId>();
            }

            // The row is identified through its GUID column, which the view handler maps to a PnP
            // row id.
            var rowGuid = dataRow["GUID"] as string;
            int rowId = _view.GetPnpId( rowGuid );

            var objId = new PlantObjectId( rowId, PlantObjectType.PnP );
            // An id that the current database does not accept as a valid object gives an empty
            // list, so callers get either no id or one valid one.
            if ( !CurrentDatabase.IsObjectValid( objId ) )
            {
                return new List<PlantObjectId>();
            }

            return new List<PlantObjectId>() { objId };
        }

        #endregion Public Methods


        #region Private Properties

        /// <summary>
        /// Each access asks LogHelper for a logger, without caching it.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        private static ProjectManager CurrentProject
        {
            get { return Manager.Instance.CurrentProject; }
        }

        /// <summary>
        /// Null when there is no active project part, so callers must check before dereferencing.
        /// </summary>
        private static IDatabase_ CurrentDatabase
        {
            get { return ( CurrentProjectPart == null ) ? null : CurrentProjectPart.Database; }
        }

        /// <summary>
        /// Null when there is no database or it has no ACP database; the NPO handlers treat null as
        /// a reason to do nothing.
        /// </summary>
        private static IACPDatabase CurrentACPDatabase
        {
            get { return ( CurrentDatabase == null ) ? null : CurrentDatabase.ACPDatabase; }
        }

        /// <summary>
        /// Null when there is no current project; the other static properties build on this one.
        /// </summary>
        private static ProjectPartManager CurrentProjectPart
        {
            get { return ( CurrentProject == null ) ? null : CurrentProject.ActivePart; }
        }

        #endregion Private Properties


        #region Private Methods

        /// <summary>
        /// Populates the GridView using the given data
        /// </summary>
        /// <param name="value">The data to display; null leaves the GridView empty.</param>
        private void SetCurrentDataSource( DataView value )
        {
            // BeginUpdate and EndUpdate bracket the whole rebuild, so the grid redraws once at the
            // end, even when a step throws.
            try
            {
                _gridControl.BeginUpdate();

                // In case any of these operations fail (due to the data being empty), no worries.
                _gridView.ClearColumnsFilter();
                // Clearing the columns lets the grid generate a fresh set of columns from the new
                // source's schema instead of keeping columns from an earlier table.
                _gridView.Columns.Clear();

                // Clear any legacy data that might have been loaded
                _gridControl.DataSource = null;
                // An active filter string from earlier data could name columns that no longer
                // exist, so it is dropped before binding.
                _gridView.ActiveFilterString = null;

                // With null the grid stays with no columns and no data source.
                if ( value != null )
                {
                    _gridControl.DataSource = value;
                }

                // set sort mode on string columns to the custom, numeric aware sort:
                _gridView.BestFitColumns();

                // Only string columns get the custom sort mode, which routes their comparisons
                // through OnGridView_CustomColumnSort.
                foreach (GridColumn column in _gridView.Columns)
                {
                    if (column.ColumnType == typeof(String))
                    {
                        column.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
                    }
                }
            }
            finally
            {
                _gridControl.EndUpdate();
            }
        }

        /// <summary>
        /// True only when a view handler is set, the active part is a PID part, and the view is
        /// either EQUI or DrawingData with at least one selected drawing.
        /// </summary>
        private bool IsAddingNGNPOEnabled
        {
            get
            {
                return _view != null && ( CurrentProjectPart.PartType == ProjectPartType.PID ) && ( _view.ViewType == DataViewType.EQUI || ( _view.ViewType == DataViewType.DrawingData && CurrentProjectPart.SelectedDrawings.Count > 0 ) );
            }
        }

        /// <summary>
        /// Uses the same condition as IsAddingNGNPOEnabled, so the graphical and non-graphical add
        /// items are enabled or disabled together.
        /// </summary>
        private bool IsAddingGNPOEnabled
        {
            get
            {
                return _view != null && ( CurrentProjectPart.PartType == ProjectPartType.PID ) && ( _view.ViewType == DataViewType.EQUI || ( _view.ViewType == DataViewType.DrawingData && CurrentProjectPart.SelectedDrawings.Count > 0 ) );
            }
        }

        /// <summary>
        /// Compares only the RowId of each data row with the object's RowId and returns
        /// InvalidRowHandle when nothing matches.
        /// </summary>
        private int FindRowHandle(PlantObjectId objId)
        {
            int rowHandle = GridControl.InvalidRowHandle;
            // The loop does not stop at the first match, so if several rows share a RowId the last
            // handle found is returned.
            for ( int rh = 0; rh < _gridView.DataRowCount; ++rh )
            {
                var row = _gridView.GetAqaDataRow( rh );
                if ( row != null && row.RowId == objId.RowId )
                {
                    rowHandle = rh;
                }
            }

            return rowHandle;
        }

        /// <summary>
        /// Same lookup as GetCurrentObjectId but for any row handle; the tooltip handler uses it
        /// for the row under the mouse.
        /// </summary>
        private PlantObjectId GetObjectId(int rowHandle)
        {
            var row = _gridView.GetAqaDataRow( rowHandle );
            if ( row != null )
            {
                return row.PlantObjectId;
            }
            return PlantObjectId.Null;
        }

        /// <summary>
        /// A column counts as empty when every cell visited is null or converts to an empty string;
        /// with no rows it reports empty.
        /// </summary>
        private bool IsColumnEmpty( string colName )
        {
            for (int rowIndex = 0; rowIndex < _gridView.DataRowCount; rowIndex++)
            {
                var objCell = _gridView.GetRowCellValue( rowIndex, colName );
                // A null cell is skipped like an empty one, so a column of nulls only is empty.
                if ( objCell == null )
                {
                    continue;
                }

                // DBNull converts to an empty string here, so DBNull cells count as empty too,
                // while a cell holding a single space counts as a value.
                var v = objCell.ToString();
                if ( !String.IsNullOrEmpty( v ) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Collects the link configurations that apply to the focused cell; the context menu uses
        /// the count to enable its item and the click handler passes the list to the external data
        /// viewer.
        /// </summary>
        private List<ILinkConfigurationHandler> GetCurrentCellLinkConfigurations()
        {
            var matchingLinkConfigs = new List<ILinkConfigurationHandler>();
            // Each guard returns the empty list, so callers always get a list and only check its
            // count.
            if ( _gridView.FocusedColumn == null )
            {
                return matchingLinkConfigs;
            }

            var objId = GetCurrentObjectId();
            if ( objId.IsNull)
            {
                return matchingLinkConfigs;
            }
            // Only columns whose Tag holds an AqaDataColumn take part; related columns are
            // excluded just below.
            var column = _gridView.FocusedColumn.Tag as AqaDataColumn;
            if (column == null)
            {
                return matchingLinkConfigs;
            }
            if ( column.IsRelatedColumn )
            {
                return matchingLinkConfigs;
            }
            // The column name is undecorated before the lookup because the link configuration
            // matches plain class property names.
            string undecoratedColumnName = StringUtils.GetUndecoratedColumnName( column.ColumnName );
            // The object's class name is compared below with each configuration's class through
            // AreClassesRelated rather than by plain equality.
            var className = CurrentProjectPart.Database.GetObjectClassName(objId);

            // get list of valid/linked link configs
            var linkManager = CurrentProject.LinksManager;
            if ( linkManager == null )
            {
                return matchingLinkConfigs;
            }

            // A configuration is kept only if its link status is valid, its class is related to
            // the object's class and the column's property is linked in it.
            foreach (ILinkConfigurationHandler linkConfigHandler in linkManager.LinkConfigurationHandlers)
            {
                if ( linkConfigHandler.LinkStatus.Status != FenroNor.PluginUtils.PlantLink.Status.LinkValid )
                {
                    continue;
                }

                if ( !CurrentProjectPart.Database.AreClassesRelated( linkConfigHandler.ClassName, className ) )
                {
                    continue;
                }

                // at this point the current link configuration matches the class name
                // check if the column is linked
                if ( !linkConfigHandler.IsClassPropertyLinked( undecoratedColumnName ) )
                {
                    continue;
                }

                matchingLinkConfigs.Add(linkConfigHandler);
            }

            return matchingLinkConfigs;
        }

        /// <summary>
        /// Adds a condition to the active filter instead of replacing it, so repeated
        /// filter-by-selection steps narrow the rows further.
        /// </summary>
        private void ApplyFilter(string filter)
        {
            try
            {
                // CombineFilters merges the existing filter string with the new one; the result is
                // assigned only when that call returns.
                string newFilter = AcFilterUtils.CombineFilters(_gridView.ActiveFilterString, filter);
                _gridView.ActiveFilterString = newFilter;
            }
            catch ( Exception e )
            {
                // On failure the error is logged, an error dialog with id 123 is shown, and the
                // message text is logged a second time.
                Log.Error( "[ApplyFilter] - caught exception", e );
                string mainInstruction = PlantToolsResources.Msg_InvalidFilter_MainInstruction;
                string content0 = PlantToolsResources.Msg_InvalidFilter_Content0;
                string m = string.Join( "|", new List<string>() { content0 } );
                const int id = 123;
                GenericDialog.ShowError(id, mainInstruction, m, e );
                Log.Error( m );
            }
        }

        /// <summary>
        /// Offers to create the missing ACP database before an NPO is added; it does nothing when
        /// the database already exists.
        /// </summary>
        private void CheckCreateACPDatabaseForNPO()
        {
            if ( CurrentACPDatabase == null )
            {
                // The prompt text depends on whether the active part is a PID part or not.
                string s_noSQLdb = (CurrentProjectPart.PartType == ProjectPartType.PID)
                   ? PlantToolsResources.Msg_PID_ACPDatabaseCreation
                   : PlantToolsResources.Msg_P3D_ACPDatabaseCreation;

                string mainInstruction = PlantToolsResources.Msg_PID_P3D_ACPDatabaseCreation_MainInstruction;
                const int id = 124;
                var res = GenericDialog.ShowYNQuestion(id, this, mainInstruction, s_noSQLdb );
                // Any answer other than Yes leaves the database missing, and the caller checks
                // again afterwards.
                if ( res == DialogResult.Yes )
                {
                    try
                    {
                        // The wait cursor is shown during creation and restored in finally,
                        // whether creation succeeds or fails.
                        Cursor.Current = Cursors.WaitCursor;
                        CurrentProjectPart.CreateACPDatabase();
                    }
                    catch (Exception ex)
                    {
                        string s_CreateACPfailed = (CurrentProjectPart.PartType == ProjectPartType.PID)
                            ? PlantToolsResources.Msg_PID_FailedToCreateACPDatabase
                            : PlantToolsResources.Msg_P3D_FailedToCreateACPDatabase;

                        const int id1 = 125;
                        GenericDialog.ShowError(id1, this, PlantToolsResources.ErrorText, s_CreateACPfailed, ex);
                        Log.Error( ex.Message, ex );
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the add-NPO dialog for an object owned by the focused row's object, as a graphical
        /// or non-graphical object depending on the flag.
        /// </summary>
        private void AddOwnedNPO(bool addGraphicalObject)
        {
            CheckCreateACPDatabaseForNPO();

            // Checked again after the creation offer because the user may have declined or
            // creation may have failed.
            if ( CurrentACPDatabase == null )
            {
                return;
            }

            var objId = GetCurrentObjectId();
            if ( objId.IsNull )
            {
                return;
            }

            // The dialog receives the focused object, which the context menu only enables for
            // single-cell selections on qualifying classes.
            NPOUtils.LaunchAddNPODialog( CurrentProjectPart, objId, addGraphicalObject );
        }

        #endregion Private Methods


        #region GridView Event Handlers

        /// <summary>
        /// Marking Escape as handled stops it from reaching the grid, so the cell selection
        /// survives it.
        /// </summary>
        private void OnGridView_KeyDown(object sender, KeyEventArgs e)
        {
            if ( e.KeyCode == Keys.Escape )
            {
                e.Handled = true;
                return;
            }
            
            if(e.KeyCode == Keys.Delete)
            {
                // Delete writes DBNull into each selected cell except those in read-only or
                // non-editable columns. No confirmation is asked.
                foreach(GridCell cell in _gridView.GetSelectedCells())
                {
                    if(cell.Column.ReadOnly || !cell.Column.OptionsColumn.AllowEdit)
                        continue;

                    _gridView.SetRowCellValue(cell.RowHandle, cell.Column, System.DBNull.Value);
                }
            }
        }

        /// <summary>
        /// A column-header sort can move the focused row, so listeners are told the selection may
        /// have changed.
        /// </summary>
        private void OnGridView_EndSorting(object sender, EventArgs e)
        {
            if ( CurrentSelectionChanged != null )
            {
                CurrentSelectionChanged( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Raised for each grid selection change; the null check skips raising when nobody has
        /// subscribed.
        /// </summary>
        private void OnGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ( CurrentSelectionChanged != null )
            {
                CurrentSelectionChanged( this, EventArgs.Empty );
            }
        }

        /// <summary>
        /// Normalises editor values before they are stored: null always becomes DBNull.
        /// </summary>
        private void OnGridView_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            if ( e.Value == null )
            {
                e.Value = DBNull.Value;
                return;
            }

            // An emptied cell in a non-string column, such as a number column cleared to "", is
            // stored as DBNull instead of an empty string the column type cannot hold, while
            // string columns keep "".
            if ( string.IsNullOrEmpty( e.Value.ToString() ) && _gridView.FocusedColumn.ColumnType != typeof( string ) )
            {
                e.Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Called only for string columns, which SetCurrentDataSource set to custom sort mode; it
        /// compares numerically when both values parse as double.
        /// </summary>
        private void OnGridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            try
            {
                double d1, d2;
                // For "9" and "10" both parse, 9.CompareTo(10) gives -1 and "9" sorts first,
                // whereas text order would put "10" first; if either value is null, empty or not
                // numeric, Handled stays false and the grid uses its default comparison.
                if ((e.Value1 != null) &&
                    (e.Value2 != null) &&
                    !String.IsNullOrEmpty(e.Value1.ToString()) &&
                    !String.IsNullOrEmpty(e.Value2.ToString()) &&
                    Double.TryParse(e.Value1.ToString(), out d1) &&
                    Double.TryParse(e.Value2.ToString(), out d2))
                {
                    // Double.TryParse without a culture argument uses the current culture, so
                    // decimal separators are read accordingly.
                    e.Result = d1.CompareTo(d2);
                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Replaces the grid's filter with the numeric-aware one built by the helper, so filtering
        /// on numbers held as strings matches by value.
        /// </summary>
        private void OnGridView_SubstituteFilter(object sender, SubstituteFilterEventArgs e)
        {
            _gridView.SubstituteNumericAwareFilter( e );
        }

        #endregion GridView Event Handlers


        #region Menu Handlers

        /// <summary>
        /// Recomputes the visibility and enabled state of every menu item from the current
        /// selection each time the menu opens.
        /// </summary>
        private void OnGridViewContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
			// Don't show the context menu when no project part is open (i.e. N/A for duplicate drawing state)
			if ( CurrentProjectPart == null )
			{
				e.Cancel = true;
				return;
			}

            // Counts selected cells, which differs from the row count GetSelectedObjectIds uses;
            // two cells in one row give 2 here but still one id.
            int selectedCellsCount = _gridView.GetSelectedCells().Length;
            // Holds at most one id, since GetSelectedObjectIds returns an empty list for anything
            // but a single selected row.
            var ids = GetSelectedObjectIds();
            var objId = GetCurrentObjectId();
            bool hasFocusedColumn = ( _gridView.FocusedColumn != null && _gridView.IsValidRowHandle( _gridView.FocusedRowHandle ) );

            // Enabled only when the selected id is a valid object that is not placed.
            _deleteNPOToolStripMenuItem.Enabled = false;
            foreach (var id in ids)
            {
                if ( id.IsValid && id.IsNotPlaced )
                {
                    _deleteNPOToolStripMenuItem.Enabled = true;
                    break;
                }
            }

            // The convert-to-graphical item is shown for any non-graphical NPO but enabled only
            // when the object's class can have graphics.
            bool isGraphicalClass = CurrentProjectPart.Database.IsGraphicalClass(ids);
            bool hasNonGraphical = ids.Any( o => o.IsValid && o.IsNonGraphicalNotPlaced );
            _convertToGraphicalNPOToolStripMenuItem.Visible = hasNonGraphical;
            _convertToGraphicalNPOToolStripMenuItem.Enabled = hasNonGraphical && isGraphicalClass;

            // The convert-to-non-graphical item is shown and enabled together, whenever a
            // graphical NPO is selected.
            bool hasGraphical = ids.Any( o => o.IsValid && o.IsGraphicalNotPlaced );
            _convertToNonGraphicalNPOToolStripMenuItem.Visible = hasGraphical ;
            _convertToNonGraphicalNPOToolStripMenuItem.Enabled = hasGraphical;

            // Properties, relationships and both filter items need at least one selected cell.
            _propertiesToolStripMenuItem.Enabled = ( selectedCellsCount > 0 );
            _relationshipsToolStripMenuItem.Enabled = ( selectedCellsCount > 0 );
            _filterBySelectionToolStripMenuItem.Enabled = ( selectedCellsCount > 0 );
            _filterExcludingSelectionToolStripMenuItem.Enabled = ( selectedCellsCount > 0 );
			// Remove Filter is enabled only while a filter string is active.
			_removeToolStripMenuItem.Enabled = !String.IsNullOrEmpty(_gridView.ActiveFilterString);

			// Assign Tag, and the separator above it, appear only for exactly one selected cell in
			// a tag column of a valid focused row.
			bool canAssignTags = selectedCellsCount == 1 && hasFocusedColumn && _gridView.IsTagColumn(_gridView.FocusedColumn);
			_assignTagToolStripMenuItem.Visible = canAssignTags;
			_gridViewContextMenuSeparator6.Visible = canAssignTags;

            // Owned objects can be added only under objects of the three listed types; any other
            // type leaves both add items disabled.
            bool validClass = false;
            if ( objId.IsValid )
            {
                validClass = CurrentProjectPart.IsObjectOfType( objId, "EngineeringItems" ) ||
                    CurrentProjectPart.IsObjectOfType( objId, "PipeLineGroup" ) ||
                    CurrentProjectPart.IsObjectOfType( objId, "SignalLineGroup" );
            }
            // Adding an owned NPO also requires exactly one selected cell and the view conditions
            // of the IsAdding properties.
            _addOwnedNGNPOToolStripMenuItem.Enabled = IsAddingNGNPOEnabled && selectedCellsCount == 1 && validClass;
            _addOwnedGNPOToolStripMenuItem.Enabled = IsAddingGNPOEnabled && selectedCellsCount == 1 && validClass;

            // With several rows selected, both owner items are disabled; otherwise the relator
            // decides whether an owner can be picked and whether the focused object can be related
            // to it.
            if ( _gridView.IsMultipleRowSelection() )
            {
                _setAsOwnerToolStripMenuItem.Enabled = false;
                _setAsOwnedToolStripMenuItem.Enabled = false;
            }
            else
            {
                _setAsOwnerToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanSelectOwner();
                _setAsOwnedToolStripMenuItem.Enabled = OwnerOwnedRelator.Instance.CanRelateOwnerWith( objId );
            }

            // With more than one selected cell the link item is disabled without looking up
            // configurations; with zero or one it depends on whether any apply to the focused
            // cell.
            if ( selectedCellsCount > 1 )
            {
                _linkConfigExtDataToolStripMenuItem.Enabled = false;
            }
            else
            {
                _linkConfigExtDataToolStripMenuItem.Enabled = (GetCurrentCellLinkConfigurations().Count > 0 );
            }

        }

        /// <summary>
        /// Supplies change-log tooltip text for grid cells; the handler is attached to the shared
        /// default tooltip controller, so it sees requests for other controls too.
        /// </summary>
        private void OnDefController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Requests for controls other than this grid are ignored and their info is left as it
            // was.
            if (e.SelectedControl == _gridControl)
            {
                GridHitInfo hit = _gridView.CalcHitInfo( e.ControlMousePosition );
                // Only hits on a data cell with a column and a row handle other than int.MinValue
                // get a tooltip.
                if (hit.InRowCell && hit.Column != null && int.MinValue != hit.RowHandle )
                {
                   
                        // Related columns and columns without an AqaDataColumn tag show no
                        // tooltip.
                        var column = hit.Column.Tag as AqaDataColumn;
                        if ( column != null && !column.IsRelatedColumn )
                        {
                            var PlantObjectId = GetObjectId( hit.RowHandle );
                            if (PlantObjectId.IsValid)
                            {
                                // The ChangesManager builds the text from the object and the
                                // cell's field name.
                                var tooltipText = CurrentProjectPart.ChangesManager.GetTooltipText( PlantObjectId, hit.Column.FieldName );
                                e.Info = new ToolTipControlInfo( _gridControl, tooltipText );
                            }
                        }
                
                }
            }
        }
        
        /// <summary>
        /// Converts the selected graphical NPO to non-graphical; does nothing without an ACP
        /// database.
        /// </summary>
        private void OnConvertToNonGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ( CurrentACPDatabase == null )
            {
                return;
            }

            var objIds = GetSelectedObjectIds();
            // The toggle call flips the graphical state, so only objects currently graphical are
            // passed to make the direction certain.
            objIds = objIds.Where( o => o.IsGraphicalNotPlaced ).ToList();
            if (objIds.Count > 0)
            {
                CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml( objIds );
            }
        }

        /// <summary>
        /// Same toggle as the opposite conversion, but filtered to non-graphical NPOs so they
        /// become graphical.
        /// </summary>
        private void OnConvertToGraphicalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ( CurrentACPDatabase == null )
            {
                return;
            }

            var objIds = GetSelectedObjectIds();
            objIds = objIds.Where( o => o.IsNonGraphicalNotPlaced ).ToList();
            if ( objIds.Count > 0 )
            {
                CurrentProjectPart.ChangesManager.ToggleNPOGraphicalProperty_Xml( objIds );
            }
        }

        /// <summary>
        /// Deletes the selected NPO after confirmation, optionally with the objects it owns; does
        /// nothing without an ACP database or a selection.
        /// </summary>
        private void OnDeleteNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ( CurrentACPDatabase == null )
            {
                return;
            }

            var objIds = GetSelectedObjectIds();
            if ( objIds.Count > 0 )
            {
                string content;
                // The confirmation text is singular for one id and plural otherwise.
                if (objIds.Count == 1)
                {
                    content = PlantToolsResources.Msg_NPO_ObjectDeleteConfirmation;
                }
                else
                {
                    content = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation;
                }

                string mainInstruction = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction;
                const int id = 129;
                // Any answer but Yes cancels the whole deletion.
                var res = GenericDialog.ShowYNQuestion(id, this, mainInstruction, content );

                if ( res != DialogResult.Yes )
                {
                    return;
                }

                // Ask the user to confirm cascade deletion
                bool deleteSubEntities = false;
                // For each not-placed object that owns others, the user is asked Yes/No/Cancel:
                // Yes sets cascading deletion and stops asking, No goes on to the next object,
                // Cancel aborts the delete.
                foreach (var id1 in objIds)
                {
                    if (id1.IsValid && id1.IsNotPlaced)
                    {
                        // The owned-object lookup runs on the ACP database with its second
                        // argument set to true.
                        var ownedObjects = CurrentACPDatabase.GetOwnedObjects( id1, true );
                        if (ownedObjects.Count > 0)
                        {
                            if (objIds.Count > 1)
                            {
                                content = PlantToolsResources.Msg_NPO_Object_SubObjectsDeleteConfirmation;
                            }
                            else
                            {
                                content = PlantToolsResources.Msg_NPO_Objects_SubObjectsDeleteConfirmation;
                            }

                            string mainInstruction1 = PlantToolsResources.Msg_NPO_ObjectsDeleteConfirmation_MainInstruction;
                            const int id2 = 130;
                            var result = GenericDialog.ShowYNCQuestion(id2, this, mainInstruction1, content);
                            if ( result == DialogResult.Yes )
                            {
                                deleteSubEntities = true;
                                break;
                            }

                            if ( result == DialogResult.Cancel )
                            {
                                return;
                            }
                        }
                    }
                }

                // deleteSubEntities stays false unless some prompt was answered Yes, in which case
                // the flag covers every id in the list.
                CurrentProjectPart.ChangesManager.DeleteNPO_Xml(objIds, deleteSubEntities);
            }
        }

        /// <summary>
        /// Opens the properties palette for the selected object; needs a focused row and one
        /// selected row.
        /// </summary>
        private void OnPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if ( _gridView.FocusedRowHandle == GridControl.InvalidRowHandle )
            {
                return;
            }

            // An empty list, as for a multi-row selection, means nothing is opened.
            var objIds = GetSelectedObjectIds();

            if ( objIds == null || objIds.Count == 0)
            {
                return;
            }

            Manager.Instance.PalettesControler.ShowPropertiesPalette( objIds );
        }

        /// <summary>
        /// Passes the list to the relationships palette even when it is empty.
        /// </summary>
        private void OnRelationshipsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var objIds = GetSelectedObjectIds();
            Manager.Instance.PalettesControler.ShowRelationshipsPalette(objIds, true, true);
        }

        /// <summary>
        /// True builds a filter that keeps rows matching the selection; an empty result leaves the
        /// filter unchanged.
        /// </summary>
        private void OnFilterBySelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var filter = _gridView.CreateSelectedObjectsFilter(true);
            if (String.IsNullOrEmpty(filter) == false)
            {
                ApplyFilter( filter );
            }
        }
        
        /// <summary>
        /// False builds the excluding form of the same selection filter.
        /// </summary>
        private void OnFilterExcludingSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = _gridView.CreateSelectedObjectsFilter(false);
            if (String.IsNullOrEmpty(filter) == false)
            {
                ApplyFilter( filter );
            }
        }

        /// <summary>
        /// Drops the whole active filter, including every condition ApplyFilter combined into it.
        /// </summary>
        private void OnRemoveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _gridView.ActiveFilterString = null;
        }

		/// <summary>
		/// Opens the assign-tag dialog for the focused object; errors are shown with dialog id 131
		/// and logged.
		/// </summary>
		private void OnAssignTagToolStripMenuItem_Click( object sender, EventArgs e )
		{
			try
			{
				var objId = GetCurrentObjectId();
				if ( objId.IsValid )
				{
                    // The launcher is built for the active part, the focused object and the
                    // property name "Tag".
                    var tagEditorLauncher = new ObjectTagEditorLauncher(CurrentProjectPart, objId, "Tag" );
					tagEditorLauncher.OpenAssignTagDialog();
				}
			}
			catch ( Exception ex )
			{
                const int id = 131;
                GenericDialog.ShowError(id, this, PlantToolsResources.ErrorText, ex.Message, ex);
				Log.Error( ex.Message, ex );
			}
		}

        /// <summary>
        /// Both add handlers share AddOwnedNPO and differ only in the graphical flag.
        /// </summary>
        private void OnAddOwnedNGNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddOwnedNPO( false );
        }

        private void OnAddOwnedGNPOToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddOwnedNPO( true );
        }

        /// <summary>
        /// First step of relating two objects: stores the focused object as the pending owner in
        /// the shared relator, which Set as owned then uses.
        /// </summary>
        private void OnSetAsOwnerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OwnerOwnedRelator.Instance.OwnerId = GetCurrentObjectId();
            }
            catch (Exception ex)
            {
                const int id = 132;
                GenericDialog.ShowError(id, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error( ex.Message, ex );
            }
        }

        /// <summary>
        /// Second step: relates the focused object to the owner stored earlier; the menu enables it
        /// only when the relator allows that relation.
        /// </summary>
        private void OnSetAsOwnedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                OwnerOwnedRelator.Instance.RelateWithOwned( GetCurrentObjectId() );
            }
            catch (Exception ex)
            {
                const int id = 133;
                GenericDialog.ShowError(id, this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error( ex.Message, ex );
            }
        }

        /// <summary>
        /// Lets the user pick an external data row through a link configuration and imports its
        /// values into the focused object.
        /// </summary>
        private void OnLinkConfigExtDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var objId = GetCurrentObjectId();
            // Without a focused object there is nothing to import into.
            if ( objId.IsNull)
            {
                return;
            }
            try
            {
                // get list of valid/linked link configs
                var availableLinkConfigurations = GetCurrentCellLinkConfigurations();
                if (availableLinkConfigurations.Count > 0)
                {
                    // The static flag is set for the whole time the viewer is open and cleared in
                    // finally, so it does not stay set after a cancel or an exception.
                    ClassLink._assignData = true;
                    using (var linkConfigExtViewer = new ExternalDataViewer( PlantToolsResources.ApplicationPDM_Name, availableLinkConfigurations, objId, (IPropertyAccessor)null, false ))
                    {
                        // Values are imported only on OK with both a link configuration and a row
                        // chosen.
                        if ( linkConfigExtViewer.ShowDialog() == DialogResult.OK &&
                            linkConfigExtViewer.SelectedLinkConfigurationHandler != null &&
                            linkConfigExtViewer.SelectedRow != null )
                        {
                            linkConfigExtViewer.SelectedLinkConfigurationHandler.ImportValues( objId, linkConfigExtViewer.SelectedRow );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                const int id = 134;
                GenericDialog.ShowError(id, this, PlantToolsResources.ErrorText, ex.Message, ex);
               Log.Error( ex.Message, ex );
            }
            finally
            {
                // Runs on every path through the try, including an empty configuration list.
                ClassLink._assignData = false;
            }
        }

        #endregion Menu Handlers
    }
}
