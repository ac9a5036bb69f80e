// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>A table view shown by the grid control's WinForms DataGridView (virtual mode: cells are read from the view).</summary>
    public class GridView : ColumnView
    {
        private bool _syncing;
        private readonly DevExpress.XtraGrid.Scrolling.ScrollInfo scrollInfo;

        public GridView() { scrollInfo = new DevExpress.XtraGrid.Scrolling.ScrollInfo(this); }
        public GridView(GridControl grid) : base(grid) { scrollInfo = new DevExpress.XtraGrid.Scrolling.ScrollInfo(this); }
        /// <summary>Horizontal scroll offset of the rows, in pixels.</summary>
        public int LeftCoord { get => Grid?.HorizontalScrollingOffset ?? 0; set { if (Grid != null) try { Grid.HorizontalScrollingOffset = Math.Max(0, value); } catch (ArgumentOutOfRangeException) { } } }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsHint OptionsHint { get; } = new GridOptionsHint();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public int RowHeight { get; set; } = -1;
        public int IndicatorWidth { get; set; } = -1;
        /// <summary>The number of grouped columns asked for; rows are shown ungrouped here, so there are no group rows.</summary>
        public int GroupCount { get; set; }
        public string GroupFormat { get; set; }
        /// <summary>
        /// Returns Appearance itself, so it holds only what code set; in DevExpress it is the
        /// appearance actually painted, with skin defaults merged in.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridViewAppearances PaintAppearance => Appearance;
        public int TopRowIndex { get => Grid?.FirstDisplayedScrollingRowIndex ?? 0; set { if (Grid != null && value >= 0 && value < Grid.RowCount) Grid.FirstDisplayedScrollingRowIndex = value; } }
        public string NewItemRowText { get; set; }
        public int LevelIndent { get; set; }
        /// <summary>The column meant to take the width left over by the others.</summary>
        public DevExpress.XtraGrid.Columns.GridColumn AutoFillColumn { get; set; }
        protected override bool MultiSelectEnabled => OptionsSelection.MultiSelect;
        private GridControl Grid => GridControl;

        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        /// <summary>
        /// Never raised in this stub, since editing uses the control's own cell editor; DevExpress
        /// raises it to choose the in-place editor.
        /// </summary>
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event RowCellClickEventHandler RowCellClick;
        public event DevExpress.XtraGrid.Views.Base.ColumnEventHandler ColumnWidthChanged;
        public event RowClickEventHandler RowClick;
        /// <summary>Group-row events: the grid here shows no group rows, so these are never raised.</summary>
        public event DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler CustomDrawGroupRow;
        public event DevExpress.XtraGrid.Views.Base.RowEventHandler GroupRowExpanded;
        public event DevExpress.XtraGrid.Views.Base.RowEventHandler GroupRowCollapsed;
        public event DevExpress.XtraGrid.Views.Base.RowAllowEventHandler GroupRowExpanding;
        public event DevExpress.XtraGrid.Views.Base.RowAllowEventHandler GroupRowCollapsing;
        /// <summary>
        /// Fixed results: with no group rows here, any handle gives null and an empty text, where
        /// DevExpress returns the grouped value of a group row.
        /// </summary>
        public object GetGroupRowValue(int rowHandle) => null;
        public string GetGroupRowDisplayText(int rowHandle) => "";
        public event EventHandler ColumnPositionChanged;
        /// <summary>
        /// Never raised in this stub, unlike DevExpress, which raises it after grouping changes.
        /// </summary>
        public event EventHandler EndGrouping;
        public event EventHandler TopRowChanged;

        // ----- control sync -----
        protected override void OnGridControlChanged()
        {
            base.OnGridControlChanged();
            OnColumnsChanged();
        }

        /// <summary>Builds the DataGridView columns from the visible columns.</summary>
        internal override void OnColumnsChanged()
        {
            var g = Grid;
            if (g == null || IsLockUpdate || g.MainView != this) return;
            _syncing = true;
            try
            {
                g.Columns.Clear();
                foreach (var c in VisibleColumns)
                {
                    bool check = c.ColumnEdit is RepositoryItemCheckEdit || (c.ColumnEdit == null && c.ColumnType == typeof(bool));
                    var choices = Choices(c.ColumnEdit);
                    DataGridViewColumn dc = check ? new DataGridViewCheckBoxColumn { ThreeState = (c.ColumnEdit as RepositoryItemCheckEdit)?.AllowGrayed ?? false }
                        : choices != null ? new DataGridViewComboBoxColumn { DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox, FlatStyle = FlatStyle.Flat, DataSource = choices }
                        : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    dc.HeaderText = c.GetCaption();
                    dc.Name = c.Name ?? c.FieldName;
                    dc.Tag = c;
                    dc.Width = Math.Max(c.MinWidth, c.Width);
                    dc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    dc.ReadOnly = !IsColumnEditable(c);
                    dc.Visible = true;
                    dc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
                    if (c.AppearanceHeader.Options.UseFont && c.AppearanceHeader.Font != null) dc.HeaderCell.Style.Font = c.AppearanceHeader.Font;
                    g.Columns.Add(dc);
                }
                g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                g.RowHeadersVisible = OptionsView.ShowIndicator;
                g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
                g.MultiSelect = OptionsSelection.MultiSelect;
                // Any mode but CellSelect, CheckBoxRowSelect included, becomes full-row selection
                // with no check-box selector column, which DevExpress adds in CheckBoxRowSelect
                // mode.
                g.SelectionMode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                g.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
                g.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
                g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            }
            finally { _syncing = false; }
            OnDataChanged();
        }

        internal bool IsColumnEditable(GridColumn c) => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly && c.OptionsColumn.AllowEdit && !c.OptionsColumn.ReadOnly;

        internal override void OnColumnWidthChanged(GridColumn column)
        {
            var dc = Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(d => d.Tag == column);
            if (dc != null && !_syncing) { _syncing = true; try { dc.Width = Math.Max(column.MinWidth, column.Width); } finally { _syncing = false; } }
            ColumnWidthChanged?.Invoke(this, new DevExpress.XtraGrid.Views.Base.ColumnEventArgs(column));
        }

        protected override void OnDataChanged()
        {
            var g = Grid;
            if (g == null || g.MainView != this || IsLockUpdate) return;
            _syncing = true;
            try
            {
                int count = g.Columns.Count == 0 ? 0 : RowCount;
                if (g.RowCount != count) { if (count == 0) g.Rows.Clear(); else g.RowCount = count; }
                SyncFocusToControl();
                SyncSelectionToControl();
            }
            catch (InvalidOperationException) { }
            finally { _syncing = false; }
            g.Invalidate();
        }

        private void SyncFocusToControl()
        {
            var g = Grid;
            if (g == null || g.Columns.Count == 0) return;
            int row = FocusedRowHandle;
            if (!IsValidRowHandle(row) || row >= g.RowCount) return; // the control's rows follow in OnDataChanged
            var dc = g.Columns.Cast<DataGridViewColumn>().FirstOrDefault(d => d.Tag == FocusedColumn) ?? g.Columns.Cast<DataGridViewColumn>().FirstOrDefault();
            if (dc == null) return;
            var cell = g.Rows[row].Cells[dc.Index];
            if (g.CurrentCell != cell) { try { g.CurrentCell = cell; } catch (InvalidOperationException) { } }
        }

        private void SyncSelectionToControl()
        {
            var g = Grid;
            if (g == null || g.Columns.Count == 0) return;
            var selected = new HashSet<int>(GetSelectedRows());
            for (int i = 0; i < g.RowCount; i++) { bool s = selected.Contains(i); if (g.Rows[i].Selected != s) g.Rows[i].Selected = s; }
        }

        protected override void OnFocusedRowChangedCore(int prev, int handle)
        {
            if (_syncing || Grid == null) return;
            _syncing = true;
            try { SyncFocusToControl(); } finally { _syncing = false; }
        }
        protected override void OnFocusedColumnChangedCore() => OnFocusedRowChangedCore(FocusedRowHandle, FocusedRowHandle);

        protected override void OnSelectionChangedCore(CollectionChangeAction action, int rowHandle)
        {
            if (!_syncing && Grid != null) { _syncing = true; try { SyncSelectionToControl(); } finally { _syncing = false; } }
            base.OnSelectionChangedCore(action, rowHandle);
        }

        internal void OnControlCurrentCellChanged()
        {
            if (_syncing) return;
            var cell = Grid.CurrentCell;
            if (cell == null) return;
            _syncing = true;
            try
            {
                SetFocusedColumnCore(Grid.Columns[cell.ColumnIndex].Tag as GridColumn);
                SetFocusedRowCore(cell.RowIndex);
            }
            finally { _syncing = false; }
        }

        internal void OnControlSelectionChanged()
        {
            if (_syncing) return;
            var rows = Grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Concat(Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)).Distinct().ToList();
            _syncing = true;
            try { SetSelectionFromControl(rows); } finally { _syncing = false; }
        }

        internal object GetCellValueForControl(int rowIndex, DataGridViewColumn dc)
        {
            var c = dc.Tag as GridColumn;
            if (c == null || !IsValidRowHandle(rowIndex)) return null;
            object v = GetRowCellValue(rowIndex, c);
            if (dc is DataGridViewCheckBoxColumn)
            {
                var ri = c.ColumnEdit as RepositoryItemCheckEdit;
                var state = ri != null ? ri.GetCheckState(v) : v is bool b ? (b ? CheckState.Checked : CheckState.Unchecked) : CheckState.Unchecked;
                return ((DataGridViewCheckBoxColumn)dc).ThreeState ? (object)state : state == CheckState.Checked;
            }
            return GetRowCellDisplayText(rowIndex, c);
        }

        /// <summary>A value typed into the control: converted to the column's type, validated, then written.</summary>
        internal void OnControlValuePushed(int rowIndex, DataGridViewColumn dc, object value)
        {
            var c = dc.Tag as GridColumn;
            if (c == null) return;
            object v = value;
            if (dc is DataGridViewCheckBoxColumn && c.ColumnEdit is RepositoryItemCheckEdit ri) v = ri.GetValue(value is CheckState cs ? cs : value is bool b && b ? CheckState.Checked : CheckState.Unchecked);
            else if (value is string shown && dc is DataGridViewComboBoxColumn && ValueOfChoice(c.ColumnEdit, shown, out object chosen)) v = chosen;
            else if (value is string s)
            {
                v = c.ColumnEdit != null ? c.ColumnEdit.ParseText(s) : s;
                var t = c.ColumnType;
                if (v is string sv && t != typeof(string) && t != typeof(object))
                {
                    if (sv.Length == 0) v = null;
                    else try { v = t.IsEnum ? Enum.Parse(t, sv) : Convert.ChangeType(sv, t, System.Globalization.CultureInfo.CurrentCulture); } catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException) { Grid.Rows[rowIndex].Cells[dc.Index].ErrorText = ex.Message; return; }
                }
            }
            EditingValue = v;
            if (!PostValue(rowIndex, c, v)) Grid.Rows[rowIndex].Cells[dc.Index].ErrorText = LastEditorError ?? "Invalid value";
            else Grid.Rows[rowIndex].Cells[dc.Index].ErrorText = "";
        }

        /// <summary>The texts a cell of a combo-like column may take (items of a combo box, display values of a look-up), else null.</summary>
        private static List<string> Choices(RepositoryItem item)
        {
            switch (item)
            {
                case RepositoryItemComboBox cb when cb.TextEditStyle != DevExpress.XtraEditors.Controls.TextEditStyles.Standard || cb is RepositoryItemImageComboBox:
                    return new[] { "" }.Concat(cb.Items.Cast<object>().Select(i => i is DevExpress.XtraEditors.Controls.ImageComboBoxItem ii ? ii.Description ?? Convert.ToString(ii.Value) : Convert.ToString(i))).Distinct().ToList();
                case RepositoryItemLookUpEditBase lu:
                    return new[] { "" }.Concat(lu.GetRows().Cast<object>().Select(r => Convert.ToString(RepositoryItemLookUpEditBase.GetFieldValue(r, lu.DisplayMember)))).Distinct().ToList();
                default: return null;
            }
        }

        /// <summary>The value of the choice shown as the text.</summary>
        private static bool ValueOfChoice(RepositoryItem item, string shown, out object value)
        {
            value = null;
            if (string.IsNullOrEmpty(shown)) return true;
            if (item is RepositoryItemComboBox cb)
                foreach (var i in cb.Items)
                {
                    object v = i is DevExpress.XtraEditors.Controls.ComboBoxItem ci ? ci.Value : i;
                    string text = i is DevExpress.XtraEditors.Controls.ImageComboBoxItem ii ? ii.Description ?? Convert.ToString(ii.Value) : Convert.ToString(i);
                    if (text == shown) { value = v; return true; }
                }
            if (item is RepositoryItemLookUpEditBase lu) { value = lu.GetKeyValueByDisplayValue(shown); return value != null; }
            return false;
        }

        internal void ApplyCellStyle(int rowIndex, DataGridViewColumn dc, DataGridViewCellStyle style)
        {
            var c = dc.Tag as GridColumn;
            if (c == null || !IsValidRowHandle(rowIndex)) return;
            var app = new AppearanceObject();
            // Appearance.Row alone is the base, so the even, odd, focused and selected row
            // appearances DevExpress applies are not used here.
            app.Assign(Appearance.Row);
            if (c.AppearanceCell.Options.UseForeColor || c.AppearanceCell.Options.UseBackColor || c.AppearanceCell.Options.UseFont) app.Assign(c.AppearanceCell);
            // Raised for each cell painted, so a handler runs once per column; DevExpress raises
            // RowStyle once per row.
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(rowIndex, app));
            if (RowCellStyle != null) RowCellStyle(this, new RowCellStyleEventArgs(rowIndex, c, app));
            if (!app.BackColor.IsEmpty) style.BackColor = app.BackColor;
            if (!app.ForeColor.IsEmpty) style.ForeColor = app.ForeColor;
            if (app.Font != null) style.Font = app.Font;
            if (app.Options.UseTextOptions) style.Alignment = (DataGridViewContentAlignment)(int)app.TextOptions.ToContentAlignment();
        }

        internal void OnControlHeaderClick(DataGridViewColumn dc, MouseButtons button)
        {
            var c = dc.Tag as GridColumn;
            // A left click toggles ascending and descending, and Shift keeps other sorted columns;
            // no column is ever unsorted here, while Ctrl-click clears a sort in DevExpress.
            if (c == null || button != MouseButtons.Left || !OptionsCustomization.AllowSort || c.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            var order = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            bool keep = (Control.ModifierKeys & Keys.Shift) != 0;
            if (!keep) SortInfo.ClearAndAddRange(new[] { new GridColumnSortInfo(c, order) });
            else c.SortOrder = order;
            OnColumnsChanged();
        }

        internal void OnControlMouseUp(MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right || PopupMenuShowing == null) return;
            var hit = CalcHitInfo(e.Location);
            var type = hit.InColumn ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : GridMenuType.User;
            var menu = type == GridMenuType.User ? null : new DevExpress.XtraGrid.Menu.GridViewMenu(this);
            var args = new PopupMenuShowingEventArgs(type, menu, hit, e.Location);
            PopupMenuShowing(this, args);
            if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.Show(Grid, e.Location);
        }

        internal void OnControlCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var c = Grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (RowClick != null)
            {
                var cell = Grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                var at = new MouseEventArgs(e.Button, e.Clicks, cell.X + e.X, cell.Y + e.Y, e.Delta);
                RowClick(this, new RowClickEventArgs(at, e.RowIndex, CalcHitInfo(at.Location)));
            }
            if (RowCellClick == null) return;
            // X and Y stay relative to the cell, unlike RowClick above and unlike DevExpress,
            // where they are in the grid control's client coordinates.
            var args = new RowCellClickEventArgs(new MouseEventArgs(e.Button, e.Clicks, e.X, e.Y, e.Delta), e.RowIndex, c) { CellValue = GetRowCellValue(e.RowIndex, c) };
            RowCellClick(this, args);
        }

        /// <summary>Lets CustomDrawRowIndicator handlers draw a row header cell; true when one drew it.</summary>
        internal bool RaiseCustomDrawRowIndicator(DataGridViewCellPaintingEventArgs cell)
        {
            if (CustomDrawRowIndicator == null || !IsValidRowHandle(cell.RowIndex)) return false;
            var args = new RowIndicatorCustomDrawEventArgs(new GraphicsCache(cell.Graphics), cell.RowIndex, cell.CellBounds) { Painter = new DevExpress.XtraGrid.Drawing.IndicatorObjectPainter(cell) };
            CustomDrawRowIndicator(this, args);
            return args.Handled;
        }

        private readonly HashSet<Tuple<int, int>> _drawnErrors = new HashSet<Tuple<int, int>>();
        /// <summary>
        /// Lets CustomDrawCell handlers draw a data cell: true when one drew it. Appearance changes colour the cell;
        /// a changed DisplayText is drawn in place of the value; an error icon asked for through Cell.ViewInfo shows as the cell's error.
        /// </summary>
        internal bool RaiseCustomDrawCell(DataGridViewCellPaintingEventArgs cell)
        {
            if (CustomDrawCell == null || !IsValidRowHandle(cell.RowIndex)) return false;
            var c = Grid.Columns[cell.ColumnIndex].Tag as GridColumn;
            if (c == null) return false;
            var app = new AppearanceObject { ForeColor = cell.CellStyle.ForeColor, BackColor = cell.CellStyle.BackColor, Font = cell.CellStyle.Font };
            string shown = Convert.ToString(cell.FormattedValue);
            var info = new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo(c, cell.RowIndex, cell.CellBounds, GetRowCellEditor(cell.RowIndex, c));
            var args = new RowCellCustomDrawEventArgs(new GraphicsCache(cell.Graphics), cell.CellBounds, app, cell.RowIndex, c, GetRowCellValue(cell.RowIndex, c), shown) { Cell = info };
            CustomDrawCell(this, args);
            var key = Tuple.Create(cell.RowIndex, cell.ColumnIndex);
            var gridCell = Grid.Rows[cell.RowIndex].Cells[cell.ColumnIndex];
            if (info.ViewInfo.ShowErrorIcon) { _drawnErrors.Add(key); if (gridCell.ErrorText != (info.ViewInfo.ErrorIconText ?? "")) gridCell.ErrorText = info.ViewInfo.ErrorIconText ?? ""; }
            else if (_drawnErrors.Remove(key) && gridCell.ErrorText != "") gridCell.ErrorText = "";
            if (args.Handled) return true;
            if (!app.ForeColor.IsEmpty) cell.CellStyle.ForeColor = app.ForeColor;
            if (!app.BackColor.IsEmpty) cell.CellStyle.BackColor = app.BackColor;
            if (app.Font != null) cell.CellStyle.Font = app.Font;
            // A changed DisplayText is drawn only in text box cells; check box and combo box cells
            // keep the control's own drawing, where DevExpress also shows the new text in combo
            // box cells.
            if (args.DisplayText == shown || !(gridCell is DataGridViewTextBoxCell)) return false;
            cell.PaintBackground(cell.ClipBounds, gridCell.Selected);
            var fore = gridCell.Selected ? cell.CellStyle.SelectionForeColor : cell.CellStyle.ForeColor;
            TextRenderer.DrawText(cell.Graphics, args.DisplayText ?? "", cell.CellStyle.Font ?? Grid.Font, cell.CellBounds, fore, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            cell.Paint(cell.ClipBounds, DataGridViewPaintParts.ErrorIcon);
            return true;
        }

        internal void RaiseColumnPositionChanged() => ColumnPositionChanged?.Invoke(this, EventArgs.Empty);
        internal void RaiseTopRowChanged() => TopRowChanged?.Invoke(this, EventArgs.Empty);

        // ----- editor over the control -----
        public override void ShowEditor()
        {
            if (Grid == null || !RaiseShowingEditor()) return;
            if (Grid.CurrentCell != null && Grid.BeginEdit(true)) { IsEditing = true; RaiseShownEditor(); }
        }
        public override bool PostEditor() { if (Grid != null && Grid.IsCurrentCellInEditMode) return Grid.CommitEdit(DataGridViewDataErrorContexts.Commit); return true; }
        public override void CloseEditor() { if (Grid != null && Grid.IsCurrentCellInEditMode) { PostEditor(); Grid.EndEdit(); } if (IsEditing) { IsEditing = false; RaiseHiddenEditor(); } }
        public override void HideEditor() { if (Grid != null && Grid.IsCurrentCellInEditMode) Grid.CancelEdit(); base.HideEditor(); }
        internal void OnControlEditStarted() { IsEditing = true; }
        internal void OnControlEditEnded() { if (IsEditing) { IsEditing = false; RaiseHiddenEditor(); } }
        internal bool OnControlBeginEdit(DataGridViewColumn dc) => RaiseShowingEditor();

        // ----- geometry -----
        /// <summary>What lies under a point given in the grid control's client coordinates.</summary>
        public GridHitInfo CalcHitInfo(Point pt)
        {
            var info = new GridHitInfo { HitPoint = pt, View = this };
            if (Grid == null) return info;
            var h = Grid.HitTest(pt.X, pt.Y);
            if (h.ColumnIndex >= 0) info.Column = Grid.Columns[h.ColumnIndex].Tag as GridColumn;
            switch (h.Type)
            {
                case DataGridViewHitTestType.Cell: info.HitTest = GridHitTest.RowCell; info.RowHandle = h.RowIndex; break;
                case DataGridViewHitTestType.RowHeader: info.HitTest = GridHitTest.RowIndicator; info.RowHandle = h.RowIndex; break;
                case DataGridViewHitTestType.ColumnHeader: info.HitTest = GridHitTest.Column; break;
                case DataGridViewHitTestType.HorizontalScrollBar: info.HitTest = GridHitTest.HScrollBar; break;
                case DataGridViewHitTestType.VerticalScrollBar: info.HitTest = GridHitTest.VScrollBar; break;
                default: info.HitTest = GridHitTest.EmptyRow; break;
            }
            return info;
        }
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
        public GridViewInfo GetViewInfo() => new GridViewInfo(this);
        public void MakeRowVisible(int rowHandle) { if (Grid != null && IsValidRowHandle(rowHandle) && (rowHandle < Grid.FirstDisplayedScrollingRowIndex || rowHandle >= Grid.FirstDisplayedScrollingRowIndex + Grid.DisplayedRowCount(false))) TopRowIndex = rowHandle; }
        /// <summary>
        /// The invalidate argument is ignored.
        /// </summary>
        public void MakeRowVisible(int rowHandle, bool invalidate) => MakeRowVisible(rowHandle);
        /// <summary>
        /// Empty body: nothing scrolls, while DevExpress scrolls horizontally to bring the column
        /// into view.
        /// </summary>
        public void MakeColumnVisible(GridColumn column) { }
        /// <summary>
        /// Rebuilds every control column and then re-syncs rows, focus and selection; DevExpress
        /// only recalculates the layout.
        /// </summary>
        public override void LayoutChanged() => OnColumnsChanged();
        public void BestFitColumns() { foreach (var c in VisibleColumns) BestFitColumn(c); }
        public void BestFitColumns(bool applyAutoWidth) => BestFitColumns();
        internal override void BestFitColumn(GridColumn column)
        {
            var dc = Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(d => d.Tag == column);
            if (dc == null) return;
            column.Width = CalcColumnBestWidth(column);
        }
        /// <summary>The width that shows the column's caption and the text of its (first 200) rows.</summary>
        public int CalcColumnBestWidth(GridColumn column)
        {
            var font = Grid?.Font ?? Control.DefaultFont;
            int w = TextRenderer.MeasureText(column.GetCaption(), font).Width + 24;
            // Measures at most 200 rows and ignores OptionsView.BestFitMaxRowCount, which
            // DevExpress uses to cap the rows measured.
            for (int i = 0; i < Math.Min(RowCount, 200); i++) w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(i, column) ?? "", font).Width + 12);
            return w;
        }
        /// <summary>
        /// These group-row members do nothing or give fixed answers (not expanded, no parent, no
        /// children), as no group rows exist here; DevExpress expands, collapses and navigates
        /// them.
        /// </summary>
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        public bool GetRowExpanded(int rowHandle) => false;
        public void SetRowExpanded(int rowHandle, bool expanded) { }
        public void CollapseGroupRow(int rowHandle) => SetRowExpanded(rowHandle, false);
        public void ExpandGroupRow(int rowHandle) => SetRowExpanded(rowHandle, true);
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive) { }
        public int GetParentRowHandle(int rowHandle) => GridControl.InvalidRowHandle;
        public int GetChildRowHandle(int rowHandle, int childIndex) => GridControl.InvalidRowHandle;
        public int GetChildRowCount(int rowHandle) => 0;
        /// <summary>
        /// True for any valid handle, even a row scrolled off screen, unlike DevExpress, which
        /// reports whether the row is actually shown.
        /// </summary>
        public bool IsRowVisible(int rowHandle) => IsValidRowHandle(rowHandle);

        // ----- cells -----
        public void SelectCell(int rowHandle, GridColumn column) => SelectRow(rowHandle);
        /// <summary>
        /// Acts on the whole row, as SelectCell does, whereas DevExpress in CellSelect mode selects
        /// and unselects single cells.
        /// </summary>
        public void UnselectCell(int rowHandle, GridColumn column) => UnselectRow(rowHandle);
        public bool IsCellSelected(int rowHandle, GridColumn column) => IsRowSelected(rowHandle);
        public GridCell[] GetSelectedCells()
        {
            // With no control, every visible column of each selected row counts as selected.
            if (Grid == null) return GetSelectedRows().SelectMany(h => VisibleColumns.Select(c => new GridCell(h, c))).ToArray();
            return Grid.SelectedCells.Cast<DataGridViewCell>().Where(c => Grid.Columns[c.ColumnIndex].Tag is GridColumn).Select(c => new GridCell(c.RowIndex, (GridColumn)Grid.Columns[c.ColumnIndex].Tag)).OrderBy(c => c.RowHandle).ThenBy(c => c.Column.VisibleIndex).ToArray();
        }
        public GridColumn[] GetSelectedCells(int rowHandle) => GetSelectedCells().Where(c => c.RowHandle == rowHandle).Select(c => c.Column).ToArray();

        /// <summary>Copies the selected rows as tab-separated text.</summary>
        public void CopyToClipboard()
        {
            // Copies whole rows of all visible columns even in cell-select mode, where DevExpress
            // copies only the selected cells.
            var rows = GetSelectedRows();
            if (rows.Length == 0 && IsValidRowHandle(FocusedRowHandle)) rows = new[] { FocusedRowHandle };
            var cols = VisibleColumns;
            var sb = new System.Text.StringBuilder();
            if (OptionsClipboard.CopyColumnHeaders != DefaultBoolean.False) sb.AppendLine(string.Join("\t", cols.Select(c => c.GetCaption())));
            foreach (var r in rows) sb.AppendLine(string.Join("\t", cols.Select(c => GetRowCellDisplayText(r, c))));
            try { Clipboard.SetText(sb.ToString()); } catch (Exception ex) when (ex is System.Runtime.InteropServices.ExternalException || ex is System.Threading.ThreadStateException) { }
        }

        internal RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
        {
            // The item chosen here does not change the control's editor or drawing:
            // OnColumnsChanged builds each control column from ColumnEdit alone.
            var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit, GetRowCellValue(rowHandle, column));
            CustomRowCellEdit?.Invoke(this, e);
            return e.RepositoryItem;
        }
        public RepositoryItem GetRowCellEditor(int rowHandle, GridColumn column) => GetRowCellRepositoryItem(rowHandle, column);
    }
}
