/*
 * Gives a grid a sorted, bindable list of row views over one table and keeps that list in step
 * with the table's events. Setting Table moves the event subscriptions from the old table to the
 * new one and calls Refresh. Refresh is the single place where _rows is rebuilt: it makes a fresh
 * list of views, sorts it by _sort and then raises RowsGenerated and a Reset. Added, deleted and
 * cleared rows trigger a full Refresh. An edited value only raises ItemChanged at the row's
 * current index, so an edited sort key doesn't move its row until the next Refresh. Find and the
 * list interfaces read only _rows, so they see view order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace FenroNor.ElriTor
{
    /// <summary>
    /// The rows of a <see cref="PelberaDataTable"/> as a grid binds them: one
    /// <see cref="PelberaRowView"/> per row, in the order of the applied sort, with a property per
    /// column. The rows are generated anew (<see cref="RowsGenerated"/>) when the table, its rows
    /// or the sort change.
    /// </summary>
    public class PelberaDataView : IBindingList, ITypedList, IDisposable
    {
        /// <summary>
        /// The source table; null after Dispose, when the view is empty.
        /// </summary>
        private PelberaDataTable _table;
        /// <summary>
        /// Replaced as a whole by Refresh, never changed in place, so an enumeration already
        /// running keeps walking the old list.
        /// </summary>
        private List<PelberaRowView> _rows = new List<PelberaRowView>();
        /// <summary>
        /// Sort levels as (column name, direction), first level most significant. Names of columns
        /// the table doesn't hold stay stored but are skipped at each Refresh.
        /// </summary>
        private List<KeyValuePair<string, ListSortDirection>> _sort = new List<KeyValuePair<string, ListSortDirection>>();

        public PelberaDataView(PelberaDataTable table)
        {
            Table = table;
        }

        /// <summary>
        /// Raised after the row views were generated, with the new rows in view order.
        /// </summary>
        public event EventHandler<List<PelberaRowView>> RowsGenerated;

        public event ListChangedEventHandler ListChanged;

        public PelberaDataTable Table
        {
            get { return _table; }
            set
            {
                // Unsubscribing first keeps a replaced table from still refreshing this view.
                if (_table != null)
                {
                    _table.RowChanged -= OnTableRowChanged;
                    _table.RowDeleted -= OnTableRowChanged;
                    _table.TableCleared -= OnTableCleared;
                    _table.Columns.CollectionChanged -= OnTableColumnsChanged;
                }
                _table = value;
                if (_table != null)
                {
                    _table.RowChanged += OnTableRowChanged;
                    _table.RowDeleted += OnTableRowChanged;
                    _table.TableCleared += OnTableCleared;
                    _table.Columns.CollectionChanged += OnTableColumnsChanged;
                }
                // Runs even when value is null, so clearing the table empties the view and raises
                // both events.
                Refresh();
            }
        }

        public int Count => _rows.Count;

        /// <summary>
        /// An index out of range gives null rather than throwing.
        /// </summary>
        public PelberaRowView this[int index] => index >= 0 && index < _rows.Count ? _rows[index] : null;

        /// <summary>
        /// Sorts the rows by the given columns, the first one first; columns that the table doesn't
        /// hold are ignored.
        /// </summary>
        public void ApplySort(List<KeyValuePair<string, ListSortDirection>> sort)
        {
            // Copies the list so later changes to the caller's list don't alter the sort; null
            // means no sorting.
            _sort = sort != null ? new List<KeyValuePair<string, ListSortDirection>>(sort) : new List<KeyValuePair<string, ListSortDirection>>();
            Refresh();
        }

        /// <summary>
        /// Generates the row views anew from the table.
        /// </summary>
        public void Refresh()
        {
            var rows = new List<PelberaRowView>();
            if (_table != null)
            {
                foreach (DataRow row in _table.Rows)
                {
                    // Deleted and detached rows have no current values to show, so they get no
                    // view. Each Refresh makes new view objects, so views kept from an earlier
                    // refresh are not found by IndexOf or Contains.
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && row is PelberaDataRow pelberaRow)
                    {
                        rows.Add(new PelberaRowView(this, pelberaRow));
                    }
                }
                // Filtering here lets a sort outlive the removal of a column; with all levels
                // filtered out the rows keep table order.
                var sort = _sort.FindAll(s => _table.Columns.Contains(s.Key));
                if (sort.Count > 0)
                {
                    // A stable sort, so rows with equal keys keep the table's order.
                    var positions = new Dictionary<PelberaRowView, int>();
                    // Records each view's table position before sorting, for the final tie-break.
                    for (int i = 0; i < rows.Count; i++) positions.Add(rows[i], i);
                    rows.Sort((a, b) =>
                    {
                        foreach (var level in sort)
                        {
                            int result = CompareValues(a.Row[level.Key], b.Row[level.Key]);
                            if (result != 0)
                            {
                                return level.Value == ListSortDirection.Descending ? -result : result;
                            }
                        }
                        // List.Sort is not stable by itself. The tie-break makes rows equal on
                        // every level keep table order, in either direction.
                        return positions[a].CompareTo(positions[b]);
                    });
                }
            }
            // The new list is in place before the events run, so handlers already read the new
            // order.
            _rows = rows;
            RowsGenerated?.Invoke(this, rows);
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        /// Empty values first, then by value (as text where the types differ).
        /// </summary>
        private static int CompareValues(object x, object y)
        {
            bool xEmpty = x == null || x == DBNull.Value;
            bool yEmpty = y == null || y == DBNull.Value;
            if (xEmpty || yEmpty)
            {
                // Empty values sort first ascending and, because the result is negated, last
                // descending.
                return xEmpty == yEmpty ? 0 : (xEmpty ? -1 : 1);
            }
            // Only values of the same type are compared natively. An int 3 and a long 10 fall to
            // text, "3" against "10", and 10 sorts first.
            if (x.GetType() == y.GetType() && x is IComparable comparable)
            {
                return comparable.CompareTo(y);
            }
            return string.Compare(x.ToString(), y.ToString(), StringComparison.CurrentCulture);
        }

        private void OnTableRowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Change)
            {
                int index = _rows.FindIndex(r => r.Row == e.Row);
                if (index >= 0)
                {
                    ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.ItemChanged, index));
                }
            }
            else if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Delete)
            {
                // An added or deleted row changes membership and possibly order, so the whole list
                // is rebuilt. Other row actions, such as a commit, raise nothing.
                Refresh();
            }
        }

        private void OnTableCleared(object sender, DataTableClearEventArgs e)
        {
            Refresh();
        }

        private void OnTableColumnsChanged(object sender, CollectionChangeEventArgs e)
        {
            // Only announces the new set of properties; rows are not regenerated.
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.PropertyDescriptorChanged, -1));
        }

        /// <summary>
        /// The first cell after (<paramref name="startRow"/>, <paramref name="startColumn"/>) whose text matches
        /// <paramref name="findInfo"/>, as (row index, column name), or null. Rows are searched in view order, the
        /// columns of a row in <paramref name="columnsOrder"/> (or the table's order); only
        /// <paramref name="searchField"/> is searched unless all fields are. A start row below 0 starts at the
        /// first cell.
        /// </summary>
        public Pair<int, string> Find(int startRow, string startColumn, FenroNor.PlantToolsCommon.FindReplaceInfo findInfo, string searchField,
            System.Collections.Specialized.StringCollection columnsOrder = null) =>
            Find(startRow, startColumn, int.MaxValue, null, findInfo, searchField, columnsOrder);

        /// <summary>As the other Find, stopping at (<paramref name="endRow"/>, <paramref name="endColumn"/>), which is searched last.</summary>
        public Pair<int, string> Find(int startRow, string startColumn, int endRow, string endColumn, FenroNor.PlantToolsCommon.FindReplaceInfo findInfo,
            string searchField, System.Collections.Specialized.StringCollection columnsOrder = null)
        {
            // An empty search string or a missing table finds nothing, not every cell.
            if (findInfo == null || string.IsNullOrEmpty(findInfo.FindString) || _table == null) return null;
            var columns = new List<string>();
            if (!findInfo.SearchAllFields)
            {
                // With one field searched, a missing or unknown field leaves no columns, so the
                // search returns null.
                if (!string.IsNullOrEmpty(searchField) && _table.Columns.Contains(searchField)) columns.Add(searchField);
            }
            else if (columnsOrder != null)
            {
                foreach (string name in columnsOrder) if (_table.Columns.Contains(name)) columns.Add(name);
            }
            else
            {
                foreach (DataColumn column in _table.Columns) columns.Add(column.ColumnName);
            }
            if (columns.Count == 0) return null;

            bool matchCase = (findInfo.Options & FenroNor.PlantToolsCommon.FindOptions.MatchCase) != 0;
            bool wholeField = (findInfo.Options & FenroNor.PlantToolsCommon.FindOptions.MatchWholeField) != 0;
            StringComparison comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int row = Math.Max(startRow, 0);
            // A startColumn that isn't among the searched columns gives IndexOf -1, so the search
            // starts at column 0. With columns A, B, C, startRow 2 and startColumn "B", the search
            // begins at (2, "C").
            int col = startRow < 0 ? 0 : columns.IndexOf(startColumn) + 1;
            // The column is reset to 0 for every row after the first. There is no wrap to the top,
            // and an endRow below startRow searches nothing.
            for (; row < _rows.Count && row <= endRow; row++, col = 0)
            {
                for (; col < columns.Count; col++)
                {
                    object value = _rows[row][columns[col]];
                    // Convert.ToString formats in the current culture, so numbers and dates match
                    // as they would print there.
                    string text = value == null || value == DBNull.Value ? null : Convert.ToString(value);
                    bool match = text != null && (wholeField ? string.Equals(text, findInfo.FindString, comparison)
                                                             : text.IndexOf(findInfo.FindString, comparison) >= 0);
                    if (match) return new Pair<int, string>(row, columns[col]);
                    // The end cell is checked only after its own match test, so it is searched
                    // last. With endColumn null, as in the shorter overload, only the row limit
                    // stops the search.
                    if (row == endRow && columns[col] == endColumn) return null;
                }
            }
            return null;
        }

        public void Dispose()
        {
            // Setting Table to null unsubscribes from the table and leaves the view empty.
            Table = null;
        }

        #region ITypedList

        /// <summary>
        /// One descriptor per table column, in table order; listAccessors are ignored because the
        /// rows hold no nested lists.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var properties = new List<PropertyDescriptor>();
            if (_table != null)
            {
                foreach (DataColumn column in _table.Columns)
                {
                    properties.Add(new ColumnPropertyDescriptor(column));
                }
            }
            return new PropertyDescriptorCollection(properties.ToArray());
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return _table?.TableName ?? string.Empty;
        }

        /// <summary>
        /// A column's value in a row view.
        /// </summary>
        private sealed class ColumnPropertyDescriptor : PropertyDescriptor
        {
            private readonly DataColumn _column;

            public ColumnPropertyDescriptor(DataColumn column)
                : base(column.ColumnName, null)
            {
                _column = column;
            }

            public override string DisplayName => _column.Caption;
            public override Type ComponentType => typeof(PelberaRowView);
            public override bool IsReadOnly => _column.ReadOnly;
            public override Type PropertyType => _column.DataType;
            public override bool CanResetValue(object component) => false;
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) => false;
            public override object GetValue(object component) => ((PelberaRowView)component).Row[_column];
            /// <summary>
            /// A null becomes DBNull, which DataRow needs for an empty cell. The write goes through
            /// the row's indexer, so the table's column-change handling and its RowChanged event
            /// still run.
            /// </summary>
            public override void SetValue(object component, object value) => ((PelberaRowView)component).Row[_column] = value ?? DBNull.Value;
        }

        #endregion

        #region IBindingList

        public bool AllowNew => false;
        public bool AllowEdit => true;
        public bool AllowRemove => false;
        public bool SupportsChangeNotification => true;
        public bool SupportsSearching => false;
        public bool SupportsSorting => true;
        public bool IsSorted => _sort.Count > 0;
        /// <summary>
        /// Sorting may span several columns, so no single descriptor is reported. SortDirection
        /// gives only the first level's direction.
        /// </summary>
        public PropertyDescriptor SortProperty => null;
        public ListSortDirection SortDirection => _sort.Count > 0 ? _sort[0].Value : ListSortDirection.Ascending;

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            // Replaces all sort levels with this single column.
            ApplySort(new List<KeyValuePair<string, ListSortDirection>> { new KeyValuePair<string, ListSortDirection>(property.Name, direction) });
        }

        public void RemoveSort()
        {
            ApplySort(null);
        }

        public object AddNew() => throw new NotSupportedException();
        /// <summary>
        /// Indexes are not kept, so these are accepted and ignored.
        /// </summary>
        public void AddIndex(PropertyDescriptor property) { }
        public void RemoveIndex(PropertyDescriptor property) { }
        public int Find(PropertyDescriptor property, object key) => throw new NotSupportedException();

        #endregion

        #region IList

        object IList.this[int index]
        {
            get { return this[index]; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The list itself can't be changed; cell edits go through the property descriptors, which
        /// is why AllowEdit is still true.
        /// </summary>
        public bool IsReadOnly => true;
        public bool IsFixedSize => true;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public int Add(object value) => throw new NotSupportedException();
        public void Clear() => throw new NotSupportedException();
        public bool Contains(object value) => value is PelberaRowView rowView && _rows.Contains(rowView);
        public int IndexOf(object value) => value is PelberaRowView rowView ? _rows.IndexOf(rowView) : -1;
        public void Insert(int index, object value) => throw new NotSupportedException();
        public void Remove(object value) => throw new NotSupportedException();
        public void RemoveAt(int index) => throw new NotSupportedException();
        public void CopyTo(Array array, int index) => ((ICollection)_rows).CopyTo(array, index);
        public IEnumerator GetEnumerator() => _rows.GetEnumerator();

        #endregion
    }
}
