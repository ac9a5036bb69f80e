// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using DevExpress.Utils;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view with columns over the rows of the data source: values, filter, find text, sorting, focus and selection by row handle.</summary>
    public class ColumnView : BaseView
    {
        private IList _list;
        private PropertyDescriptorCollection _props;
        private List<int> _rows = new List<int>();
        private readonly Dictionary<(int, GridColumn), object> _unbound = new Dictionary<(int, GridColumn), object>();
        private readonly HashSet<int> _selected = new HashSet<int>();
        private string _filter = "";
        private string _find = "";
        private ExpressionEvaluator _filterEvaluator;
        private int _focusedRow = GridControl.InvalidRowHandle;
        private GridColumn _focusedColumn;
        private IBindingList _bindingList;

        public ColumnView() { Columns = CreateColumnCollection(); SortInfo = new GridColumnSortInfoCollection(this); }
        public ColumnView(GridControl grid) : this() { GridControl = grid; }

        public GridColumnCollection Columns { get; }
        protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);
        protected virtual GridColumn CreateColumn() => new GridColumn();
        public GridColumnSortInfoCollection SortInfo { get; }
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public ColumnViewOptionsClipboard OptionsClipboard { get; } = new ColumnViewOptionsClipboard();
        public object DataSource => _list;
        public int SortedColumnCount => SortInfo.Count;
        public List<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
        public GridColumn GetVisibleColumn(int visibleIndex) => VisibleColumns.ElementAtOrDefault(visibleIndex);

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event SelectionChangedEventHandler SelectionChanged;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler RowCountChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnSortEventHandler CustomColumnSort;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;
        public event EventHandler FilterEditorCreated;
        public event RowAllowEventHandler CustomRowFilterAllow;
        public event DevExpress.Data.RowDeletedEventHandler RowDeleted;
        public event RowObjectEventHandler RowUpdated;
        public event InitNewRowEventHandler InitNewRow;
        public event ValidateRowEventHandler ValidateRow;
        public event DevExpress.Data.SubstituteFilterEventHandler SubstituteFilter;

        // ----- data -----
        protected override void OnGridControlChanged() => OnDataSourceChanged();

        /// <summary>Takes the rows of the grid control's data source.</summary>
        internal void OnDataSourceChanged()
        {
            if (_bindingList != null) _bindingList.ListChanged -= OnListChanged;
            object ds = GridControl?.DataSource;
            if (ds is IListSource ls) ds = ls.GetList();
            if (ds is DataSet set && !string.IsNullOrEmpty(GridControl?.DataMember) && set.Tables.Contains(GridControl.DataMember)) ds = set.Tables[GridControl.DataMember].DefaultView;
            _list = ds as IList ?? (ds is IEnumerable en && !(ds is string) ? en.Cast<object>().ToList() : null);
            _props = _list == null ? null : ListBindingHelper.GetListItemProperties(_list);
            _bindingList = _list as IBindingList;
            if (_bindingList != null) _bindingList.ListChanged += OnListChanged;
            _unbound.Clear();
            _selected.Clear();
            if (Columns.Count == 0 && _props != null && AutoPopulate) PopulateColumns();
            RaiseDataSourceChanged();
            RefreshData();
            if (_rows.Count > 0 && _focusedRow == GridControl.InvalidRowHandle) SetFocusedRowCore(0);
            else if (_rows.Count == 0) SetFocusedRowCore(GridControl.InvalidRowHandle);
        }

        protected virtual bool AutoPopulate => true;

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged) { OnDataChanged(); return; }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged) _props = ListBindingHelper.GetListItemProperties(_list);
            RefreshData();
        }

        public override void PopulateColumns()
        {
            if (_props == null) return;
            BeginUpdate();
            try
            {
                Columns.Clear();
                int i = 0;
                foreach (PropertyDescriptor p in _props)
                    if (p.IsBrowsable) { var c = CreateColumn(); c.FieldName = p.Name; c.Caption = p.DisplayName; c.Name = "col" + p.Name; c.VisibleIndex = i++; Columns.Add(c); }
            }
            finally { EndUpdate(); }
        }
        /// <summary>
        /// This overload ignores its dataSource argument and rebuilds the columns from the rows the
        /// view already holds, unlike DevExpress, which populates the columns from the data source
        /// it is given.
        /// </summary>
        public void PopulateColumns(object dataSource) => PopulateColumns();

        internal Type GetColumnType(GridColumn column)
        {
            if (column.IsUnbound) switch (column.UnboundType) { case UnboundColumnType.Boolean: return typeof(bool); case UnboundColumnType.DateTime: return typeof(DateTime); case UnboundColumnType.Decimal: return typeof(decimal); case UnboundColumnType.Integer: return typeof(int); case UnboundColumnType.String: return typeof(string); default: return typeof(object); }
            var p = _props?.Find(column.FieldName, false);
            return p == null ? typeof(object) : Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
        }

        /// <summary>Rebuilds the visible rows: filter, find text, then sort.</summary>
        public override void RefreshData()
        {
            var rows = new List<int>();
            if (_list != null)
            {
                for (int i = 0; i < _list.Count; i++) if (RowFits(i)) rows.Add(i);
                if (SortInfo.Count > 0)
                {
                    StartSorting?.Invoke(this, EventArgs.Empty);
                    var sorted = rows.ToArray();
                    MergeSort(sorted, CompareRows);
                    rows = sorted.ToList();
                    EndSorting?.Invoke(this, EventArgs.Empty);
                }
            }
            bool countChanged = rows.Count != _rows.Count;
            _rows = rows;
            if (countChanged) RowCountChanged?.Invoke(this, EventArgs.Empty);
            if (_focusedRow >= _rows.Count) SetFocusedRowCore(_rows.Count - 1);
            else if (_focusedRow < 0 && _rows.Count > 0 && _focusedRow == GridControl.InvalidRowHandle && GridControl != null) SetFocusedRowCore(0);
            OnDataChanged();
        }

        private static void MergeSort(int[] a, Comparison<int> cmp)
        {
            if (a.Length < 2) return;
            var tmp = new int[a.Length];
            void Sort(int lo, int hi)
            {
                if (hi - lo < 2) return;
                int mid = (lo + hi) / 2;
                Sort(lo, mid); Sort(mid, hi);
                int i = lo, j = mid, k = lo;
                while (i < mid && j < hi) tmp[k++] = cmp(a[i], a[j]) <= 0 ? a[i++] : a[j++];
                while (i < mid) tmp[k++] = a[i++];
                while (j < hi) tmp[k++] = a[j++];
                Array.Copy(tmp, lo, a, lo, hi - lo);
            }
            Sort(0, a.Length);
        }

        private int CompareRows(int x, int y)
        {
            foreach (var s in SortInfo)
            {
                int r;
                object v1 = GetListSourceRowCellValue(x, s.Column), v2 = GetListSourceRowCellValue(y, s.Column);
                if (s.Column.SortMode == ColumnSortMode.Custom && CustomColumnSort != null)
                {
                    var e = new CustomColumnSortEventArgs(s.Column, v1, v2, s.SortOrder, x, y) { RowObject1 = _list[x], RowObject2 = _list[y] };
                    CustomColumnSort(this, e);
                    r = e.Handled ? e.Result : CompareValues(v1, v2);
                    if (e.Handled) { if (r != 0) return s.SortOrder == ColumnSortOrder.Descending ? -r : r; continue; }
                }
                else if (s.Column.SortMode == ColumnSortMode.DisplayText) r = string.Compare(GetDisplayText(x, s.Column, v1), GetDisplayText(y, s.Column, v2), StringComparison.CurrentCulture);
                else r = CompareValues(v1, v2);
                if (r != 0) return s.SortOrder == ColumnSortOrder.Descending ? -r : r;
            }
            return x.CompareTo(y);
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || a == DBNull.Value) return b == null || b == DBNull.Value ? 0 : -1;
            if (b == null || b == DBNull.Value) return 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, StringComparison.CurrentCulture);
            try { return Comparer.Default.Compare(a, b); }
            catch (ArgumentException) { return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture); }
        }

        private bool RowFits(int dsIndex)
        {
            if (_filterEvaluator != null && !_filterEvaluator.Fit(dsIndex)) return false;
            if (!string.IsNullOrEmpty(_find))
            {
                bool any = false;
                foreach (var c in VisibleColumns)
                    if ((GetDisplayText(dsIndex, c, GetListSourceRowCellValue(dsIndex, c)) ?? "").IndexOf(_find, StringComparison.CurrentCultureIgnoreCase) >= 0) { any = true; break; }
                if (!any) return false;
            }
            if (CustomRowFilterAllow != null) { var e = new RowAllowEventArgs(dsIndex, true); CustomRowFilterAllow(this, e); if (!e.Allow) return false; }
            return true;
        }

        /// <summary>The value of a field of a data source row (by its index in the data source).</summary>
        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
        {
            if (column == null || _list == null || listSourceRowIndex < 0 || listSourceRowIndex >= _list.Count) return null;
            object row = _list[listSourceRowIndex];
            if (column.IsUnbound)
            {
                _unbound.TryGetValue((listSourceRowIndex, column), out var stored);
                if (CustomUnboundColumnData != null) { var e = new CustomColumnDataEventArgs(column, listSourceRowIndex, row, stored, true); CustomUnboundColumnData(this, e); return e.Value; }
                if (!string.IsNullOrEmpty(column.UnboundExpression))
                {
                    try { return new ExpressionEvaluator(new RowDescriptor(this), CriteriaOperator.Parse(column.UnboundExpression), false).Evaluate(listSourceRowIndex); }
                    catch (Exception ex) when (!(ex is OutOfMemoryException)) { return "#Err"; }
                }
                return stored;
            }
            return GetFieldValue(row, column.FieldName);
        }
        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) => GetListSourceRowCellValue(listSourceRowIndex, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });

        private object GetFieldValue(object row, string field)
        {
            if (row == null || string.IsNullOrEmpty(field)) return null;
            if (row is DataRowView drv) return drv.Row.Table.Columns.Contains(field) && drv.Row.RowState != DataRowState.Detached || drv.IsNew ? (drv.Row.Table.Columns.Contains(field) ? drv[field] : null) : null;
            var p = _props?.Find(field, false) ?? TypeDescriptor.GetProperties(row).Find(field, false);
            return p?.GetValue(row);
        }

        private void SetFieldValue(int dsIndex, GridColumn column, object value)
        {
            object row = _list[dsIndex];
            if (column.IsUnbound)
            {
                _unbound[(dsIndex, column)] = value;
                CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, dsIndex, row, value, false));
                return;
            }
            if (row is DataRowView drv) { drv.Row[column.FieldName] = value ?? DBNull.Value; return; }
            var p = _props?.Find(column.FieldName, false) ?? TypeDescriptor.GetProperties(row).Find(column.FieldName, false);
            if (p == null || p.IsReadOnly) return;
            var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (value != null && !t.IsInstanceOfType(value))
            {
                if (t.IsEnum) value = value is string s ? Enum.Parse(t, s) : Enum.ToObject(t, value);
                else if (value is IConvertible) value = Convert.ChangeType(value, t, System.Globalization.CultureInfo.CurrentCulture);
            }
            p.SetValue(row, value);
        }

        /// <summary>The text shown in a cell (display format, repository item, CustomColumnDisplayText).</summary>
        internal string GetDisplayText(int dsIndex, GridColumn column, object value)
        {
            string text;
            if (column.ColumnEdit != null) text = column.ColumnEdit.GetDisplayText(value);
            else text = value == null || value == DBNull.Value ? "" : column.DisplayFormat.GetDisplayText(value);
            if (CustomColumnDisplayText != null) { var e = new CustomColumnDisplayTextEventArgs(dsIndex, column, value, text); CustomColumnDisplayText(this, e); text = e.DisplayText; }
            return text;
        }

        private sealed class RowDescriptor : EvaluatorContextDescriptor
        {
            private readonly ColumnView _view;
            public RowDescriptor(ColumnView view) { _view = view; }
            public override object GetPropertyValue(object source, EvaluatorProperty propertyPath)
            {
                int ds = (int)source;
                var col = _view.Columns.ColumnByFieldName(propertyPath.PropertyPath) ?? _view.Columns.FirstOrDefault(c => string.Equals(c.FieldName, propertyPath.PropertyPath, StringComparison.OrdinalIgnoreCase));
                object v = col != null ? _view.GetListSourceRowCellValue(ds, col) : _view.GetFieldValue(_view._list[ds], propertyPath.PropertyPath);
                return v == DBNull.Value ? null : v;
            }
            public override EvaluatorContext GetNestedContext(object source, string propertyPath) => null;
            public override IEnumerable GetCollectionContexts(object source, string collectionName) => null;
        }

        // ----- rows by handle -----
        public int RowCount => _rows.Count;
        public int DataRowCount => _rows.Count;
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < _rows.Count;
        public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);
        /// <summary>
        /// This stub has no grouping, so it reports no row as a group row; in DevExpress, grouped
        /// views give group rows their own negative handles, and this method returns true for them.
        /// </summary>
        public bool IsGroupRow(int rowHandle) => false;
        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;
        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? _rows[rowHandle] : -1;
        public int GetRowHandle(int listSourceRowIndex) { int i = _rows.IndexOf(listSourceRowIndex); return i >= 0 ? i : GridControl.InvalidRowHandle; }
        public int GetVisibleIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rowHandle : -1;
        public int GetVisibleRowHandle(int rowVisibleIndex) => IsValidRowHandle(rowVisibleIndex) ? rowVisibleIndex : GridControl.InvalidRowHandle;
        /// <summary>The handle of the row showing the object, or InvalidRowHandle.</summary>
        /// <summary>The handle of the first row whose field holds the value (InvalidRowHandle if none).</summary>
        public int LocateByValue(string fieldName, object value) { for (int h = 0; h < _rows.Count; h++) if (Equals(GetRowCellValue(h, fieldName), value)) return h; return GridControl.InvalidRowHandle; }
        public int FindRow(object row) { for (int h = 0; h < _rows.Count; h++) if (Equals(GetRow(h), row)) return h; return GridControl.InvalidRowHandle; }
        public object GetRow(int rowHandle) => IsValidRowHandle(rowHandle) ? _list[_rows[rowHandle]] : null;
        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row ?? GetRow(rowHandle) as DataRow;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
        public object GetRowCellValue(int rowHandle, GridColumn column) => IsValidRowHandle(rowHandle) ? GetListSourceRowCellValue(_rows[rowHandle], column) : null;
        public object GetRowCellValue(int rowHandle, string fieldName) { var c = Columns.ColumnByFieldName(fieldName); return c != null ? GetRowCellValue(rowHandle, c) : IsValidRowHandle(rowHandle) ? GetFieldValue(GetRow(rowHandle), fieldName) : null; }
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => IsValidRowHandle(rowHandle) && column != null ? GetDisplayText(_rows[rowHandle], column, GetRowCellValue(rowHandle, column)) : "";
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(fieldName));
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
        public string GetFocusedRowCellDisplayText(GridColumn column) => GetRowCellDisplayText(FocusedRowHandle, column);
        public string GetFocusedRowCellDisplayText(string fieldName) => GetRowCellDisplayText(FocusedRowHandle, fieldName);
        public string GetFocusedDisplayText() => GetRowCellDisplayText(FocusedRowHandle, FocusedColumn);
        public object FocusedValue => GetRowCellValue(FocusedRowHandle, FocusedColumn);
        public bool SetFocusedValue(object value) => SetRowCellValueCore(FocusedRowHandle, FocusedColumn, value);
        public bool SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValueCore(FocusedRowHandle, column, value);
        public bool SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValueCore(FocusedRowHandle, Columns.ColumnByFieldName(fieldName), value);
        public void SetRowCellValue(int rowHandle, GridColumn column, object value) => SetRowCellValueCore(rowHandle, column, value);
        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValueCore(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName }, value);

        /// <summary>Writes a cell value to the data source row and raises CellValueChanging / CellValueChanged.</summary>
        protected bool SetRowCellValueCore(int rowHandle, GridColumn column, object value)
        {
            if (!IsValidRowHandle(rowHandle) || column == null) return false;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            SetFieldValue(_rows[rowHandle], column, value);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            OnDataChanged();
            return true;
        }

        /// <summary>Validates a value typed into the focused cell (ValidatingEditor), then writes it.</summary>
        public bool PostValue(int rowHandle, GridColumn column, object value)
        {
            var e = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, e);
            if (!e.Valid) { LastEditorError = e.ErrorText; return false; }
            LastEditorError = null;
            return SetRowCellValueCore(rowHandle, column, e.Value);
        }
        /// <summary>The error text of the last value the ValidatingEditor handlers refused.</summary>
        public string LastEditorError { get; private set; }

        public void DeleteRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle) || _list == null || _list.IsFixedSize || _list.IsReadOnly) return;
            object row = GetRow(rowHandle);
            if (row is DataRowView drv) drv.Delete(); else _list.RemoveAt(_rows[rowHandle]);
            if (!(_list is IBindingList)) RefreshData();
            RowDeleted?.Invoke(this, new DevExpress.Data.RowDeletedEventArgs(rowHandle, row));
        }
        public void DeleteSelectedRows() { foreach (var h in GetSelectedRows().OrderByDescending(h => h)) DeleteRow(h); }
        public void AddNewRow()
        {
            if (_list == null) return;
            object row = _list is IBindingList bl && bl.AllowNew ? bl.AddNew() : null;
            if (row is IEditableObject eo) eo.EndEdit();
            RefreshData();
            int handle = GetRowHandle(_list.IndexOf(row));
            if (handle >= 0) { FocusedRowHandle = handle; InitNewRow?.Invoke(this, new InitNewRowEventArgs(handle)); }
        }
        public bool UpdateCurrentRow() { var e = new ValidateRowEventArgs(FocusedRowHandle, GetFocusedRow()); ValidateRow?.Invoke(this, e); if (!e.Valid) return false; (GetFocusedRow() as IEditableObject)?.EndEdit(); RowUpdated?.Invoke(this, new RowObjectEventArgs(FocusedRowHandle, GetFocusedRow())); return true; }
        /// <summary>
        /// Here this and the four invalidate methods below only call OnDataChanged for the whole
        /// view, whatever row or cell they are given, while DevExpress refreshes or repaints just
        /// the named row or cell.
        /// </summary>
        public void RefreshRow(int rowHandle) => OnDataChanged();
        public void RefreshRowCell(int rowHandle, GridColumn column) => OnDataChanged();
        public void InvalidateRow(int rowHandle) => OnDataChanged();
        public void InvalidateRowCell(int rowHandle, GridColumn column) => OnDataChanged();
        public void InvalidateRows() => OnDataChanged();

        // ----- filter / find -----
        public string ActiveFilterString
        {
            get => _filter;
            set
            {
                _filter = value ?? "";
                var criteria = string.IsNullOrWhiteSpace(_filter) ? null : CriteriaOperator.Parse(_filter);
                _filterEvaluator = ReferenceEquals(criteria, null) ? null : new ExpressionEvaluator(new RowDescriptor(this), criteria, false);
                RefreshData();
                ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public CriteriaOperator ActiveFilterCriteria { get => CriteriaOperator.TryParse(_filter); set => ActiveFilterString = value?.ToString(); }
        /// <summary>
        /// This flag is stored but never consulted: the filter set through ActiveFilterString
        /// applies whether it is true or false. In DevExpress, setting it to false turns the active
        /// filter off without clearing it.
        /// </summary>
        public bool ActiveFilterEnabled { get; set; } = true;
        public ViewFilter ActiveFilter => new ViewFilter(this);
        public void ClearColumnsFilter() => ActiveFilterString = "";
        public string FindFilterText { get => _find; set => ApplyFindFilter(value); }
        public void ApplyFindFilter(string text) { _find = text ?? ""; RefreshData(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); }
        public void ClearFindFilter() => ApplyFindFilter("");
        /// <summary>
        /// The find panel methods have empty bodies in this stub, so no panel opens or closes,
        /// unlike DevExpress, where they show and hide the find panel above the grid. Find text
        /// still filters rows through ApplyFindFilter.
        /// </summary>
        public void ShowFindPanel() { }
        public void HideFindPanel() { }
        /// <summary>
        /// Visibility here comes only from OptionsFind.AlwaysVisible, since ShowFindPanel and
        /// HideFindPanel change nothing.
        /// </summary>
        public bool IsFindPanelVisible => OptionsFind.AlwaysVisible;
        internal void RaiseSubstituteFilter(DevExpress.Data.SubstituteFilterEventArgs e) => SubstituteFilter?.Invoke(this, e);

        // ----- sorting -----
        internal void SetColumnSortOrder(GridColumn column, ColumnSortOrder order)
        {
            if (order == ColumnSortOrder.None) { var s = SortInfo[column]; if (s != null) SortInfo.Remove(s); else column.SetSortOrderSilently(order); }
            else SortInfo.Add(new GridColumnSortInfo(column, order));
        }
        internal void OnSortChanged() { if (!IsLockUpdate) RefreshData(); }
        public void ClearSorting() => SortInfo.Clear();
        public void BeginSort() => BeginUpdate();
        public void EndSort() => EndUpdate();
        protected override void OnEndUpdate() { RefreshData(); OnColumnsChanged(); }

        // ----- focus -----
        public virtual int FocusedRowHandle { get => _focusedRow; set { if (IsValidRowHandle(value) || value == GridControl.InvalidRowHandle) SetFocusedRowCore(value); } }
        public virtual GridColumn FocusedColumn { get => _focusedColumn; set => SetFocusedColumnCore(value); }
        protected void SetFocusedRowCore(int handle)
        {
            if (_focusedRow == handle) return;
            int prev = _focusedRow;
            _focusedRow = handle;
            OnFocusedRowChangedCore(prev, handle);
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, handle));
        }
        protected void SetFocusedColumnCore(GridColumn column)
        {
            if (_focusedColumn == column) return;
            var prev = _focusedColumn;
            _focusedColumn = column;
            OnFocusedColumnChangedCore();
            FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, column));
        }
        protected virtual void OnFocusedRowChangedCore(int prev, int handle) { }
        protected virtual void OnFocusedColumnChangedCore() { }
        public void MoveFirst() => FocusedRowHandle = RowCount > 0 ? 0 : GridControl.InvalidRowHandle;
        public void MoveLast() => FocusedRowHandle = RowCount - 1;
        public void MoveNext() { if (_focusedRow + 1 < RowCount) FocusedRowHandle = _focusedRow + 1; }
        public void MovePrev() { if (_focusedRow > 0) FocusedRowHandle = _focusedRow - 1; }
        public void MoveBy(int delta) { int h = Math.Max(0, Math.Min(RowCount - 1, _focusedRow + delta)); FocusedRowHandle = h; }

        // ----- selection -----
        public int[] GetSelectedRows() => _selected.Select(GetRowHandle).Where(IsValidRowHandle).OrderBy(h => h).ToArray();
        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => IsValidRowHandle(rowHandle) && _selected.Contains(_rows[rowHandle]);
        public void SelectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && _selected.Add(_rows[rowHandle])) OnSelectionChangedCore(CollectionChangeAction.Add, rowHandle); }
        public void UnselectRow(int rowHandle) { if (IsValidRowHandle(rowHandle) && _selected.Remove(_rows[rowHandle])) OnSelectionChangedCore(CollectionChangeAction.Remove, rowHandle); }
        public void SelectRows(int startRowHandle, int endRowHandle) { for (int h = Math.Min(startRowHandle, endRowHandle); h <= Math.Max(startRowHandle, endRowHandle); h++) if (IsValidRowHandle(h)) _selected.Add(_rows[h]); OnSelectionChangedCore(CollectionChangeAction.Refresh, -1); }
        public void SelectRange(int startRowHandle, int endRowHandle) => SelectRows(startRowHandle, endRowHandle);
        public void ClearSelection() { if (_selected.Count == 0) return; _selected.Clear(); OnSelectionChangedCore(CollectionChangeAction.Refresh, -1); }
        public void SelectAll() { foreach (var r in _rows) _selected.Add(r); OnSelectionChangedCore(CollectionChangeAction.Refresh, -1); }
        public bool IsMultiSelect => MultiSelectEnabled;
        /// <summary>
        /// Multi-selection stays off in this base class unless a subclass overrides the property;
        /// DevExpress grid views take it from their selection options.
        /// </summary>
        protected virtual bool MultiSelectEnabled => false;
        /// <summary>Sets the selection from the control without echoing it back.</summary>
        internal void SetSelectionFromControl(IEnumerable<int> rowHandles)
        {
            var next = new HashSet<int>(rowHandles.Where(IsValidRowHandle).Select(h => _rows[h]));
            if (next.SetEquals(_selected)) return;
            _selected.Clear(); _selected.UnionWith(next);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(CollectionChangeAction.Refresh, -1));
        }
        protected virtual void OnSelectionChangedCore(CollectionChangeAction action, int rowHandle)
        {
            if (_selectionLock > 0) { _selectionChangedInBatch = true; return; }
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(action, rowHandle));
        }
        private int _selectionLock;
        private bool _selectionChangedInBatch;
        /// <summary>Selection changes up to EndSelection are reported once, at its end.</summary>
        public void BeginSelection() => _selectionLock++;
        public void EndSelection()
        {
            if (_selectionLock == 0 || --_selectionLock > 0 || !_selectionChangedInBatch) return;
            _selectionChangedInBatch = false;
            OnSelectionChangedCore(CollectionChangeAction.Refresh, -1);
        }

        // ----- editor -----
        public bool IsEditing { get; protected set; }
        public DevExpress.XtraEditors.BaseEdit ActiveEditor { get; protected set; }
        public object EditingValue { get; set; }
        public bool EditingValueModified { get; protected set; }
        /// <summary>
        /// ShowEditor only raises the events and sets IsEditing. It creates no in-place editor, so
        /// ActiveEditor stays as it was, unlike DevExpress, which opens an editor for the focused
        /// cell.
        /// </summary>
        public virtual void ShowEditor() { var e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e); if (e.Cancel) return; IsEditing = true; ShownEditor?.Invoke(this, EventArgs.Empty); }
        public virtual void HideEditor() { if (!IsEditing) return; IsEditing = false; HiddenEditor?.Invoke(this, EventArgs.Empty); }
        /// <summary>
        /// PostEditor writes nothing and returns true, unlike DevExpress, which saves the active
        /// editor's value to the focused cell. Values reach the data here only through PostValue or
        /// the SetRowCellValue methods.
        /// </summary>
        public virtual bool PostEditor() => true;
        public override void CloseEditor() => HideEditor();
        /// <summary>
        /// ValidateEditor returns true without raising ValidatingEditor. In DevExpress it validates
        /// the active editor's value. Here only PostValue runs those handlers.
        /// </summary>
        public bool ValidateEditor() => true;
        internal bool RaiseShowingEditor() { var e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e); return !e.Cancel; }
        internal void RaiseShownEditor() => ShownEditor?.Invoke(this, EventArgs.Empty);
        internal void RaiseHiddenEditor() => HiddenEditor?.Invoke(this, EventArgs.Empty);

        // ----- layout / change notification -----
        internal virtual void OnColumnsChanged() { }
        internal virtual void OnColumnWidthChanged(GridColumn column) { }
        internal virtual void BestFitColumn(GridColumn column) { }
        protected virtual void OnDataChanged() { }

        /// <summary>Writes column order, width, visibility, sorting and the filter as XML.</summary>
        public override void SaveLayoutToStream(System.IO.Stream stream)
        {
            var root = new System.Xml.Linq.XElement("Layout", new System.Xml.Linq.XAttribute("Filter", _filter ?? ""),
                Columns.Select(c => new System.Xml.Linq.XElement("Column", new System.Xml.Linq.XAttribute("Name", c.Name ?? c.FieldName), new System.Xml.Linq.XAttribute("FieldName", c.FieldName),
                    new System.Xml.Linq.XAttribute("Visible", c.Visible), new System.Xml.Linq.XAttribute("VisibleIndex", c.VisibleIndex), new System.Xml.Linq.XAttribute("Width", c.Width),
                    new System.Xml.Linq.XAttribute("SortOrder", c.SortOrder), new System.Xml.Linq.XAttribute("SortIndex", c.SortIndex))));
            root.Save(stream);
        }
        public override void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var root = System.Xml.Linq.XElement.Load(stream);
            BeginUpdate();
            try
            {
                var sorts = new List<(int, GridColumnSortInfo)>();
                foreach (var x in root.Elements("Column"))
                {
                    var c = Columns.ColumnByName((string)x.Attribute("Name")) ?? Columns.ColumnByFieldName((string)x.Attribute("FieldName"));
                    if (c == null) continue;
                    c.Width = (int)x.Attribute("Width");
                    c.VisibleIndex = (bool)x.Attribute("Visible") ? (int)x.Attribute("VisibleIndex") : -1;
                    var order = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)x.Attribute("SortOrder"));
                    if (order != ColumnSortOrder.None) sorts.Add(((int)x.Attribute("SortIndex"), new GridColumnSortInfo(c, order)));
                }
                SortInfo.ClearAndAddRange(sorts.OrderBy(s => s.Item1).Select(s => s.Item2).ToArray());
                ActiveFilterString = (string)root.Attribute("Filter") ?? "";
            }
            finally { EndUpdate(); }
        }
    }
}
