/*
 * Lets the user shape a query's result columns in a grid and preview the result rows. Grid columns
 * are rebuilt from the bound query's column list, and each grid column carries its ViewColumn
 * model in Tag. Cell values are computed on demand from a source table that MergedTableBuilder
 * produces on refresh. Drops, sorting, resizing, moving, hiding, renaming and removing in the grid
 * are written back into that column list and reported through ModelChanged. Initialize must supply
 * the context before RefreshPreview does any work, and BindQuery rebuilds the columns without
 * reloading data. The _syncingColumns flag stops grid events raised during a rebuild from writing
 * back into the model.
 */
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantProjectConfig.Configs.ProjectQueriesConfig;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// A top strip holds the refresh button and a status label, and the grid fills the rest of the
    /// control; the grid's columns are unbound and read their values through events.
    /// </summary>
    internal sealed class QueriesTableSetupArea : XtraUserControl
    {
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Used when neither an earlier grid width nor a positive model width exists; a model width
        /// of 0 next to a grid width of 150 is also not written back, so the default is never
        /// saved.
        /// </summary>
        private const int DefaultColumnWidth = 150;
        private readonly SimpleButton _btnRefresh;
        private readonly LabelControl _lblStatus;
        private readonly GridControl _grid;
        private readonly GridView _view;
        private QueriesProjectContext _context;
        private ProjectQuery _query;
        /// <summary>
        /// Result of the last successful preview, owned by this control; it is disposed before it
        /// is replaced and when the control is disposed.
        /// </summary>
        private PelberaDataTable _sourceTable;
        /// <summary>
        /// True only while RebuildColumns runs, so the sort and width handlers don't copy
        /// half-built grid state into the model.
        /// </summary>
        private bool _syncingColumns;
        /// <summary>
        /// Message of the last failed refresh; UpdateStatus shows it ahead of every other status.
        /// </summary>
        private string _previewError;
        /// <summary>
        /// Raised after the grid has changed the query's column list, widths, sort state or
        /// headers.
        /// </summary>
        public event EventHandler ModelChanged;
        /// <summary>
        /// Raised before the source table is rebuilt, and only when both a query and a context are
        /// set.
        /// </summary>
        public event EventHandler PreviewRefreshing;
        /// <summary>
        /// Back and fore colours for cells whose column does not cover the class selected for that
        /// row.
        /// </summary>
        private readonly Color _nonCoveredBack = System.Drawing.Color.FromArgb(242, 243, 244);
        private readonly Color _nonCoveredFore = System.Drawing.Color.Gray;
        /// <summary>
        /// Starts true, so the stale hint shows until the first successful refresh.
        /// </summary>
        private bool _previewStale = true;
        /// <summary>
        /// Filled by BuildSourceTable during a refresh and cleared at the start of the next one;
        /// the status line joins its entries.
        /// </summary>
        private readonly List<string> _filterErrors = new List<string>();

        public QueriesTableSetupArea()
        {
            // The first column sizes itself to the button and the second takes the remaining width
            // for the status label.
            TableLayoutPanel topLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 2
            };
            topLayout.ColumnStyles.Add(new ColumnStyle());
            topLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _btnRefresh = new SimpleButton
            {
                AutoSize = true,
                Margin = new Padding(3)
            };
            _btnRefresh.Click += OnRefresh_Click;
            _lblStatus = new LabelControl
            {
                Dock = DockStyle.Fill,
                Margin = new Padding(6, 6, 3, 3),
                AutoSizeMode = LabelAutoSizeMode.None,
                AutoEllipsis = true
            };
            _lblStatus.Appearance.Options.UseTextOptions = true;
            _lblStatus.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            topLayout.Controls.Add(_btnRefresh, 0, 0);
            topLayout.Controls.Add(_lblStatus, 1, 0);
            // AllowDrop lets class-property maps be dropped onto headers or onto empty grid space.
            _grid = new GridControl
            {
                Dock = DockStyle.Fill,
                AllowDrop = true
            };
            _view = new GridView(_grid);
            _grid.MainView = _view;
            _view.OptionsBehavior.Editable = false;
            // Columns come only from the query model, never from the columns of the bound data
            // table.
            _view.OptionsBehavior.AutoPopulateColumns = false;
            _view.OptionsView.ColumnAutoWidth = false;
            _view.OptionsView.ShowGroupPanel = false;
            _view.OptionsCustomization.AllowColumnMoving = true;
            _view.OptionsCustomization.AllowQuickHideColumns = true;
            _view.OptionsCustomization.AllowSort = true;
            _view.OptionsCustomization.AllowGroup = false;
            _view.OptionsCustomization.AllowFilter = false;
            // The columns are unbound, so every cell value is supplied by this handler.
            _view.CustomUnboundColumnData += OnCustomUnboundColumnData;
            _view.RowCellStyle += OnRowCellStyle;
            _view.DoubleClick += OnGrid_DoubleClick;
            _view.PopupMenuShowing += OnGrid_PopupMenuShowing;
            _view.EndSorting += OnView_EndSorting;
            _view.ColumnWidthChanged += OnView_ColumnWidthChanged;
            _view.Layout += OnView_Layout;
            _view.CustomColumnSort += OnView_CustomColumnSort;
            _grid.DragEnter += OnGrid_DragEnter;
            _grid.DragOver += OnGrid_DragOver;
            _grid.DragDrop += OnGrid_DragDrop;
            _grid.MouseUp += OnGrid_MouseUp;
            // Docked controls are laid out from the end of the collection, so the top strip, added
            // last, claims its band first and the Fill grid takes what remains.
            Controls.Add(_grid);
            Controls.Add(topLayout);
            Localize();
        }

    /// <summary>
    /// Until this runs, RefreshPreview returns at once and tooltips show raw class and property
    /// names.
    /// </summary>
    public void Initialize(QueriesProjectContext context)
    {
        _context = context;
    }

    private void Localize()
    {
         _btnRefresh.Text = PlantToolsResources.Queries_Setup_TableSetup_RefreshPreview;          
    }

        /// <summary>
        /// Only the columns are rebuilt; the current source table stays bound until RefreshPreview
        /// runs, and the status asks for a refresh unless an error or an empty column list comes
        /// first.
        /// </summary>
        public void BindQuery(ProjectQuery query)
        {
            _query = query;
            RebuildColumns();
            MarkPreviewStale();
        }

        /// <summary>
        /// Sets the stale flag and recomputes the status text and button state.
        /// </summary>
        public void MarkPreviewStale()
        {
            _previewStale = true;
            UpdateStatus();
        }

        /// <summary>
        /// Recreates every grid column from the query model, keeping widths the user already set.
        /// Earlier widths are captured before the column collection is cleared.
        /// </summary>
        private void RebuildColumns()
        {
            _view.BeginUpdate();
            _syncingColumns = true;
            try
            {
                // Keyed by FieldName with ordinal comparison, so two columns with the same field
                // name share one saved width.
                Dictionary<string, int> previousWidths = new Dictionary<string, int>(StringComparer.Ordinal);
                foreach (GridColumn column in _view.Columns)
                {
                    if (column.Tag is ViewColumn meta && !string.IsNullOrEmpty(meta.FieldName))
                    {
                        previousWidths[meta.FieldName] = column.Width;
                    }
                }
                _view.Columns.Clear();
                // With no query or column list the grid stays empty; the return still runs the
                // finally block, but the UpdateStatus call after it is skipped.
                if (_query?.Columns?.Columns == null)
                {
                    return;
                }
                int visibleIndex = 0;
                List<GridColumn> sortedColumns = new List<GridColumn>();
                foreach (ViewColumn viewColumn in _query.Columns.Columns)
                {
                    // Null entries in the model get no grid column.
                    if (viewColumn == null)
                    {
                        continue;
                    }
                    GridColumn column = _view.Columns.AddField(viewColumn.FieldName);
                    column.Caption = viewColumn.Header;
                    column.UnboundType = UnboundColumnType.Object;
                    column.Visible = true;
                    column.VisibleIndex = visibleIndex++;
                    // Width precedence: the earlier grid width, then a positive model width, then
                    // 150; a new column whose model width is 0 gets 150.
                    column.Width = previousWidths.TryGetValue(viewColumn.FieldName, out int w) ? w : viewColumn.Width > 0 ? viewColumn.Width : DefaultColumnWidth;
                    column.OptionsColumn.AllowEdit = false;
                    column.OptionsColumn.AllowSort = DefaultBoolean.True;
                    // Custom mode sends every comparison on this column through
                    // OnView_CustomColumnSort.
                    column.SortMode = ColumnSortMode.Custom;
                    column.ToolTip = BuildMapsToolTip(viewColumn);
                    column.Tag = viewColumn;
                    if (viewColumn.SortOrder != ViewColumnSortOrder.None)
                    {
                        sortedColumns.Add(column);
                    }
                }
                // Sorted by the model's SortIndex, so sort orders are applied to the grid in the
                // model's priority order.
                sortedColumns.Sort((a, b) =>
                    ((ViewColumn)a.Tag).SortIndex.CompareTo(((ViewColumn)b.Tag).SortIndex));
                foreach (GridColumn column in sortedColumns)
                {
                    column.SortOrder = ((ViewColumn)column.Tag).SortOrder == ViewColumnSortOrder.Descending
                        ? DevExpress.Data.ColumnSortOrder.Descending
                        : DevExpress.Data.ColumnSortOrder.Ascending;
                }
            }
            finally
            {
                // EndUpdate runs while _syncingColumns is still true, so events it raises do not
                // write back into the model.
                _view.EndUpdate();
                _syncingColumns = false;
            }
            UpdateStatus();
        }

        /// <summary>
        /// One "Class.Property" line per non-null map, joined with new lines; a column without maps
        /// gets an empty tooltip.
        /// </summary>
        private string BuildMapsToolTip(ViewColumn viewColumn)
        {
            if (viewColumn?.Maps == null)
            {
                return string.Empty;
            }
            List<string> lines = new List<string>();
            foreach (ClassPropertyMap map in viewColumn.Maps)
            {
                if (map != null)
                {
                    lines.Add(DescribeMap(map));
                }
            }
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>
        /// Uses localized display names where the context knows them. A map for class Pipe and
        /// property Size with no definition found gives "Pipe.Size".
        /// </summary>
        private string DescribeMap(ClassPropertyMap map)
        {
            // Looking up a definition needs both the query, for its Mode, and the context.
            IClassDefinition classDefinition = _query == null ? null : _context?.GetClassDefinition(_query.Mode, map.ClassName);
            string className = string.IsNullOrEmpty(classDefinition?.LocalizedDisplayName)
                ? map.ClassName
                : classDefinition.LocalizedDisplayName;
            string propertyName = map.PropertyName;
            if (classDefinition?.AllProperties != null)
            {
                // The first property whose Name matches ordinally decides the result; when its
                // display name is empty, the raw property name stays.
                foreach (IClassPropertyDefinition property in classDefinition.AllProperties)
                {
                    if (property == null || !string.Equals(property.Name, map.PropertyName, StringComparison.Ordinal))
                    {
                        continue;
                    }
                    if (!string.IsNullOrEmpty(property.LocalizedDisplayName))
                    {
                        propertyName = property.LocalizedDisplayName;
                    }
                    break;
                }
            }
            return $"{className}.{propertyName}";
        }

        private void OnView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Only model columns are compared here; any other column keeps the grid's own
            // comparison.
            if (!(e.Column?.Tag is ViewColumn))
            {
                return;
            }
            e.Handled = true;
            e.Result = CompareCellValues(e.Value1, e.Value2);
        }

        /// <summary>
        /// Empty values (null or DBNull) sort before all others, so (null, 5) gives -1 and two
        /// empties give 0. Values of the same comparable type use their own CompareTo. Mixed types
        /// compare as text, ignoring case, so int 10 against string "9" sorts 10 first, because "1"
        /// precedes "9".
        /// </summary>
        private static int CompareCellValues(object a, object b)
        {
            bool aEmpty = a == null || a == DBNull.Value;
            bool bEmpty = b == null || b == DBNull.Value;
            if (aEmpty || bEmpty)
            {
                if (!aEmpty)
                {
                    return 1;
                }
                if (!bEmpty)
                {
                    return -1;
                }
                return 0;
            }
            if (a.GetType() == b.GetType() && a is IComparable comparable)
            {
                return comparable.CompareTo(b);
            }
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Copies the grid's sort state into each ViewColumn. Unsorted columns get SortIndex -1,
        /// and ModelChanged is raised only when a value actually differed.
        /// </summary>
        private void OnView_EndSorting(object sender, EventArgs e)
        {
            if (_syncingColumns || _query?.Columns?.Columns == null)
            {
                return;
            }
            bool changed = false;
            foreach (GridColumn column in _view.Columns)
            {
                if (!(column.Tag is ViewColumn viewColumn))
                {
                    continue;
                }
                ViewColumnSortOrder order = column.SortOrder == DevExpress.Data.ColumnSortOrder.None
                    ? ViewColumnSortOrder.None
                    : column.SortOrder == DevExpress.Data.ColumnSortOrder.Descending
                        ? ViewColumnSortOrder.Descending
                        : ViewColumnSortOrder.Ascending;
                int sortIndex = order == ViewColumnSortOrder.None ? -1 : column.SortIndex;
                if (viewColumn.SortOrder != order || viewColumn.SortIndex != sortIndex)
                {
                    viewColumn.SortOrder = order;
                    viewColumn.SortIndex = sortIndex;
                    changed = true;
                }
            }
            if (changed)
            {
                RaiseModelChanged();
            }
        }

        private void OnView_ColumnWidthChanged(object sender, ColumnEventArgs e)
        {
            // Widths are synced both here and on Layout, so any path that changes a width ends in
            // the model.
            SyncColumnWidthsToModel();
        }

        private void OnView_Layout(object sender, EventArgs e)
        {
            SyncColumnWidthsToModel();
        }

        private void SyncColumnWidthsToModel()
        {
            if (_syncingColumns || _query?.Columns?.Columns == null)
            {
                return;
            }
            bool changed = false;
            foreach (GridColumn column in _view.Columns)
            {
                if (!(column.Tag is ViewColumn viewColumn))
                {
                    continue;
                }
                // A model width of 0 means "default"; leaving it at 0 while the grid shows 150
                // keeps the default unsaved, but a grid width of 200 would be stored.
                if (viewColumn.Width == 0 && column.Width == DefaultColumnWidth)
                {
                    continue;
                }
                if (viewColumn.Width != column.Width)
                {
                    viewColumn.Width = column.Width;
                    changed = true;
                }
            }
            if (changed)
            {
                RaiseModelChanged();
            }
        }

        /// <summary>
        /// Answers only read requests for model columns. The value comes from
        /// MergedTableBuilder.ResolveValue for the underlying source row, the query and the column.
        /// </summary>
        private void OnCustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!e.IsGetData || !(e.Column.Tag is ViewColumn viewColumn))
            {
                return;
            }
            // The bound row is used when it is a DataRowView; otherwise the list index is looked
            // up in _sourceTable.
            DataRow sourceRow = GetSourceRow(e.ListSourceRowIndex, e.Row);
            if (sourceRow == null)
            {
                return;
            }
            e.Value = MergedTableBuilder.ResolveValue(sourceRow, _query, viewColumn);
        }

        /// <summary>
        /// Greys out a cell when the row's selected class is not covered by the cell's column; rows
        /// without a selected class keep the normal look.
        /// </summary>
        private void OnRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (!(e.Column.Tag is ViewColumn viewColumn))
            {
                return;
            }
            // With one argument this binds to the row-handle overload, because C# prefers a
            // candidate whose optional parameters need no filling in.
            DataRow sourceRow = GetSourceRow(e.RowHandle);
            if (sourceRow == null)
            {
                return;
            }
            string selectedClass = MergedTableBuilder.GetSelectedClassName(sourceRow, _query);
            if (string.IsNullOrEmpty(selectedClass) || MergedTableBuilder.ColumnCoversRow(_query, selectedClass, viewColumn))
            {
                return;
            }
            e.Appearance.BackColor = _nonCoveredBack;
            e.Appearance.ForeColor = _nonCoveredFore;
        }

        /// <summary>
        /// Gives the row behind a DataRowView first, then the row at an in-range index of the
        /// source table, and otherwise null.
        /// </summary>
        private DataRow GetSourceRow(int listSourceRowIndex, object boundRow = null)
        {
            if (boundRow is DataRowView view)
            {
                return view.Row;
            }
            if (_sourceTable != null && listSourceRowIndex >= 0 && listSourceRowIndex < _sourceTable.Rows.Count)
            {
                return _sourceTable.Rows[listSourceRowIndex];
            }
            return null;
        }

        /// <summary>
        /// Anything the view returns that is not a DataRowView, including null, gives null.
        /// </summary>
        private DataRow GetSourceRow(int rowHandle)
        {
            object row = _view.GetRow(rowHandle);
            return (row as DataRowView)?.Row;
        }

        private static bool HasMapPayload(IDataObject data)
        {
            // A drag counts as a map only when its data offers the ClassPropertyMap type as a
            // format.
            return data != null && data.GetDataPresent(typeof(ClassPropertyMap));
        }

        private void OnGrid_DragEnter(object sender, DragEventArgs e)
        {
            // Copy is offered only for map payloads, so other drags show the no-drop cursor.
            e.Effect = HasMapPayload(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void OnGrid_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = HasMapPayload(e.Data) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Dropping on a model column's header remaps that column; dropping anywhere else appends a
        /// new column built from the payload's property and class. Payloads without a class name
        /// are ignored. Errors are logged and rethrown.
        /// </summary>
        private void OnGrid_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (!HasMapPayload(e.Data) || _query?.Columns == null)
                {
                    return;
                }
                if (!(e.Data.GetData(typeof(ClassPropertyMap)) is ClassPropertyMap payload)
                    || string.IsNullOrEmpty(payload.ClassName))
                {
                    return;
                }
                // Drag coordinates are in screen space and must become grid client coordinates for
                // hit testing.
                Point client = _grid.PointToClient(new Point(e.X, e.Y));
                GridHitInfo hit = _view.CalcHitInfo(client);
                if (hit.InColumn && hit.Column?.Tag is ViewColumn target)
                {
                    target.SetMap(payload.ClassName, payload.PropertyName);
                }
                else
                {
                    _query.Columns.AddColumn(payload.PropertyName, payload.ClassName, payload.PropertyName);
                }
                // A full rebuild refreshes captions, tooltips and the new column from the model.
                RebuildColumns();
                RaiseModelChanged();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        private void OnGrid_MouseUp(object sender, MouseEventArgs e)
        {
            // Deferred with BeginInvoke so reconciliation runs after the grid has finished the
            // current mouse action, such as a header drag or a quick hide, and reads its final
            // state.
            BeginInvoke((Action)ReconcileModelFromGrid);
        }

        /// <summary>
        /// First removes hidden columns from both the model and the grid, then makes the model
        /// order match the grid's VisibleIndex order. The column collection is copied first because
        /// the loop removes columns from it.
        /// </summary>
        private void ReconcileModelFromGrid()
        {
            if (_query?.Columns?.Columns == null || _view.Columns.Count == 0)
            {
                return;
            }
            try
            {
                bool changed = false;
                List<GridColumn> currentColumns = new List<GridColumn>();
                for (int i = 0; i < _view.Columns.Count; i++)
                {
                    currentColumns.Add(_view.Columns[i]);
                }
                foreach (GridColumn column in currentColumns)
                {
                    if (!(column.Tag is ViewColumn viewColumn))
                    {
                        continue;
                    }
                    if (!column.Visible)
                    {
                        _query.Columns.Remove(viewColumn);
                        _view.Columns.Remove(column);
                        changed = true;
                    }
                }
                List<GridColumn> visibleColumns = new List<GridColumn>();
                for (int i = 0; i < _view.Columns.Count; i++)
                {
                    visibleColumns.Add(_view.Columns[i]);
                }
                // With a model [A, B, C] and headers dragged to show B, A, C, the model becomes
                // [B, A, C].
                visibleColumns.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
                List<ViewColumn> orderedModel = new List<ViewColumn>();
                foreach (GridColumn column in visibleColumns)
                {
                    if (column.Tag is ViewColumn viewColumn)
                    {
                        orderedModel.Add(viewColumn);
                    }
                }
                // A model that holds null entries never matches the grid's count, so it is
                // rewritten without them.
                if (!SameOrder(orderedModel, _query.Columns.Columns))
                {
                    _query.Columns.Columns.Clear();
                    _query.Columns.Columns.AddRange(orderedModel);
                    changed = true;
                }
                if (changed)
                {
                    UpdateStatus();
                    RaiseModelChanged();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        /// <summary>
        /// Positions are compared by reference, so equal but distinct ViewColumn objects count as
        /// different.
        /// </summary>
        private static bool SameOrder(List<ViewColumn> a, List<ViewColumn> b)
        {
            if (a.Count != b.Count)
            {
                return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
                if (!ReferenceEquals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private void OnGrid_DoubleClick(object sender, EventArgs e)
        {
            // Uses the current mouse position; only a double-click on a model column's header
            // starts a rename.
            Point client = _grid.PointToClient(Control.MousePosition);
            GridHitInfo hit = _view.CalcHitInfo(client);
            if (!hit.InColumn || !(hit.Column?.Tag is ViewColumn viewColumn))
            {
                return;
            }
            BeginRenameHeader(hit.Column, viewColumn);
        }

        private void OnGrid_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Rename and Remove are added only to the header menu of model columns.
            if (e.MenuType != GridMenuType.Column)
            {
                return;
            }
            GridColumn column = e.HitInfo?.Column;
            if (!(column?.Tag is ViewColumn viewColumn))
            {
                return;
            }
            e.Menu.Items.Add(new DXMenuItem(PlantToolsResources.Queries_Setup_TableSetup_RenameColumn, (s, a) =>
            {
                BeginRenameHeader(column, viewColumn);
            }));
            e.Menu.Items.Add(new DXMenuItem(PlantToolsResources.Queries_Setup_TableSetup_RemoveColumn, (s, a) =>
            {
                RemoveColumn(viewColumn);
            }));
        }

        /// <summary>
        /// The column is removed from the model and the grid is rebuilt from it, so the grid never
        /// keeps a column the model has lost.
        /// </summary>
        private void RemoveColumn(ViewColumn viewColumn)
        {
            try
            {
                _query?.Columns?.Remove(viewColumn);
                RebuildColumns();
                RaiseModelChanged();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                throw;
            }
        }

        /// <summary>
        /// Lays a TextEdit over the header's current bounds to edit its caption; nothing happens
        /// when the header has no layout info. Enter and leaving the editor commit the text, Escape
        /// discards it.
        /// </summary>
        private void BeginRenameHeader(GridColumn column, ViewColumn viewColumn)
        {
            GridViewInfo info = _view.GetViewInfo() as GridViewInfo;
            if (info == null)
            {
                return;
            }
            GridColumnInfoArgs columnInfo = info.ColumnsInfo[column];
            if (columnInfo == null)
            {
                return;
            }
            // Shared by the commit path and Escape, so the editor's text is applied at most once.
            bool done = false;
            TextEdit edit = new TextEdit
            {
                Bounds = columnInfo.Bounds,
                Text = viewColumn.Header
            };
            edit.Parent = _grid;
            edit.BringToFront();
            edit.Focus();
            edit.SelectAll();
            void Done()
            {
                if (done)
                {
                    return;
                }
                done = true;
                string text = (edit.Text ?? string.Empty).Trim();
                // Empty or whitespace-only text keeps the old header.
                if (text.Length > 0)
                {
                    viewColumn.Header = text;
                    column.Caption = text;
                    UpdateStatus();
                    RaiseModelChanged();
                }
                RemoveEditor(edit);
            }
            edit.Leave += (s, a) => Done();
            edit.KeyDown += (s, a) =>
            {
                if (a.KeyCode == Keys.Return)
                {
                    a.Handled = true;
                    Done();
                    _view.Focus();
                }
                else if (a.KeyCode == Keys.Escape)
                {
                    a.Handled = true;
                    // Marked done before the editor is removed, so a later Leave cannot commit the
                    // text.
                    done = true;
                    RemoveEditor(edit);
                }
            };
        }

        /// <summary>
        /// Detaches the overlay editor from its parent and disposes it.
        /// </summary>
        private static void RemoveEditor(TextEdit edit)
        {
            edit.Parent?.Controls.Remove(edit);
            edit.Dispose();
        }

        private void OnRefresh_Click(object sender, EventArgs e)
        {
            RefreshPreview();
        }

        /// <summary>
        /// Rebuilds the source table and binds it. The grid is detached before the old table is
        /// disposed, so the grid never holds a disposed table. When the query has no classes the
        /// grid stays empty. On failure the error message is kept, the stale flag is left as it
        /// was, and the status shows the error.
        /// </summary>
        public void RefreshPreview()
        {
            if (_query == null || _context == null)
            {
                return;
            }
            PreviewRefreshing?.Invoke(this, EventArgs.Empty);
            Cursor previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                _grid.DataSource = null;
                DisposeSourceTable();
                _filterErrors.Clear();
                _previewError = null;
                if (_query.HasClasses)
                {
                    // The last argument is the Pid database only when the query is in P3d mode,
                    // and null otherwise.
                    IDatabase_ selectedDatabase = _context.GetDatabase(_query.Mode);
                    _sourceTable = MergedTableBuilder.BuildSourceTable(
                        _query,
                        selectedDatabase,
                        NPOUtils.Instance,
                        true,
                        _query.ObjectTypes,
                        null,
                        null,
                        _filterErrors,
                        _query.Mode == ProjectQueryClassMode.P3d ? _context.GetDatabase(ProjectQueryClassMode.Pid) : null);
                }
                _grid.DataSource = _sourceTable;
                     _previewStale = false;
                    // Rebuilding after binding also reapplies the model's sort state to the new
                    // data.
                    RebuildColumns();
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                _previewError = exception.Message;
            }
            finally
            {
                Cursor.Current = previous;
                UpdateStatus();
            }
        }

        /// <summary>
        /// The status shows the first of these that applies: the preview error, the drop hint when
        /// there are no columns, the stale hint, then the row count. With 12 rows and two filter
        /// errors, the filter-error text shows 12 and both messages joined by "; ".
        /// </summary>
        private void UpdateStatus()
        {
            int columnCount = _query?.Columns?.Columns?.Count ?? 0;
            if (_previewError != null)
            {
                SetStatus(string.Format(PlantToolsResources.Queries_Setup_TableSetup_PreviewError, _previewError));
            }
            else if (columnCount == 0)
            {
                SetStatus(PlantToolsResources.Queries_Setup_TableSetup_DropHint);
            }
            else if (_previewStale)
            {
                SetStatus(PlantToolsResources.Queries_Setup_TableSetup_PreviewStale);
            }
            else
            {
                int rows = _sourceTable?.Rows.Count ?? 0;
                SetStatus(_filterErrors.Count == 0
                    ? string.Format(PlantToolsResources.Queries_Setup_TableSetup_RowCount, rows)
                    : string.Format(PlantToolsResources.Queries_Setup_TableSetup_FilterError, rows, string.Join("; ", _filterErrors)));
            }
            // Refresh is enabled only for a query that has classes.
            _btnRefresh.Enabled = _query != null && _query.HasClasses;
        }

        private void SetStatus(string text)
        {
            _lblStatus.Text = text;
            // The label cuts long text with an ellipsis, so the full text is also given as the
            // tooltip.
            _lblStatus.ToolTip = text;
        }

        /// <summary>
        /// A failure while disposing is logged as a warning only, and the field is cleared either
        /// way.
        /// </summary>
        private void DisposeSourceTable()
        {
            try
            {
                _sourceTable?.Dispose();
            }
            catch (Exception exception)
            {
                Log.Warn(exception.Message, exception);
            }
            finally
            {
                _sourceTable = null;
            }
        }

        private void RaiseModelChanged()
        {
            ModelChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The grid is detached before the table is disposed, as in RefreshPreview.
                _grid.DataSource = null;
                DisposeSourceTable();
            }
            base.Dispose(disposing);
        }
    }
}
