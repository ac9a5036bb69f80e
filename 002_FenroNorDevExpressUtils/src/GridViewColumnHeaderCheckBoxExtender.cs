/*
 * Draws a check box in the header cells of registered grid columns and flips it on a left click of
 * the header. Each registered GridColumn maps to a ColumnStateRepository holding its Checked flag
 * and ObjectState. A column stays undrawn while its state is Disabled, and SetChecked lifts that
 * state to Normal. Setting View hooks the painting and click handlers to the view's grid control,
 * which matches header cells to GridColumns through each grid column's Tag. SetChecked lets
 * ColumnCheckedChanged handlers override the new value before the header is repainted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace FenroNor.DevExpressUtils
{
    /// <summary>
    /// Puts a check box into the header of chosen columns of a grid view. A click on such a header
    /// toggles its check box (the column does not sort) and raises ColumnCheckedChanged; the state
    /// of each column (checked, hot, pressed) is kept in a ColumnStateRepository.
    /// </summary>
    public class GridViewColumnHeaderCheckBoxExtender : Component
    {
        /// <summary>
        /// Registered columns; a column missing here is never painted with a check box and never
        /// toggled.
        /// </summary>
        private readonly Dictionary<GridColumn, ColumnStateRepository> _columns = new Dictionary<GridColumn, ColumnStateRepository>();
        private GridView _view;
        private GridControl _grid;

        /// <summary>
        /// Whether a registered column shows its check box from the start.
        /// </summary>
        public bool _DrawCheckBoxByDefault { get; set; }

        public event EventHandler<ColumnCheckedChangedEventArgs> ColumnCheckedChanged;

        public GridView View
        {
            get => _view;
            set
            {
                _view = value;
                AttachGrid(value?.GridControl);
            }
        }

        public void AddColumnWithCheckBox(GridColumn column)
        {
            if (column == null || _columns.ContainsKey(column))
                return;

            // Disabled keeps the check box undrawn until the first SetChecked. Sorting is turned
            // off so a header click only toggles.
            _columns[column] = new ColumnStateRepository { Checked = false, State = _DrawCheckBoxByDefault ? ObjectState.Normal : ObjectState.Disabled };
            column.OptionsColumn.AllowSort = DefaultBoolean.False;
            // AttachGrid returns early for the grid already attached, so repeated registrations
            // add no second set of handlers.
            AttachGrid(_view?.GridControl);
            InvalidateHeader(column);
        }

        public bool IsChecked(GridColumn column) => column != null && _columns.TryGetValue(column, out var state) && state.Checked;

        /// <summary>
        /// Sets the check box of the column; ColumnCheckedChanged is raised only when asked.
        /// </summary>
        public void SetChecked(GridColumn column, bool isChecked, bool raiseEvent)
        {
            if (column == null || !_columns.TryGetValue(column, out var state))
                return;

            state.Checked = isChecked;
            if (state.State == ObjectState.Disabled)
                state.State = ObjectState.Normal;

            if (raiseEvent)
            {
                var args = new ColumnCheckedChangedEventArgs(column, isChecked);
                ColumnCheckedChanged?.Invoke(this, args);
                // A handler may change args.Checked, and that value is what is stored, so setting
                // it back to false keeps the box unchecked.
                state.Checked = args.Checked;
            }

            InvalidateHeader(column);
        }

        /// <summary>
        /// Toggles the check box of the column, as a click on its header does.
        /// </summary>
        public void ToggleChecked(GridColumn column)
        {
            if (column != null && _columns.TryGetValue(column, out var state))
                SetChecked(column, !state.Checked, true);
        }

        private void AttachGrid(GridControl grid)
        {
            // Unhooking the old grid before hooking the new one keeps the handlers attached to one
            // grid at a time.
            if (grid == _grid)
                return;

            if (_grid != null)
            {
                _grid.CellPainting -= OnGrid_CellPainting;
                _grid.ColumnHeaderMouseClick -= OnGrid_ColumnHeaderMouseClick;
            }

            _grid = grid;
            if (_grid != null)
            {
                _grid.CellPainting += OnGrid_CellPainting;
                _grid.ColumnHeaderMouseClick += OnGrid_ColumnHeaderMouseClick;
            }
        }

        /// <summary>Repaints the column's header, when the column is shown.</summary>
        private void InvalidateHeader(GridColumn column)
        {
            int index = ColumnIndex(column);
            if (index >= 0)
                _grid.InvalidateColumn(index);
        }

        /// <summary>
        /// Finds the grid column whose Tag is the GridColumn. It returns -1 when no grid is
        /// attached or none matches, and InvalidateHeader then does nothing.
        /// </summary>
        private int ColumnIndex(GridColumn column)
        {
            if (_grid == null)
                return -1;

            foreach (DataGridViewColumn dc in _grid.Columns)
            {
                if (dc.Tag == column)
                    return dc.Index;
            }

            return -1;
        }

        private void OnGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Any left click on a header whose Tag is a GridColumn goes to ToggleChecked, which
            // ignores columns that are not registered.
            if (e.Button == MouseButtons.Left && e.ColumnIndex >= 0 && _grid.Columns[e.ColumnIndex].Tag is GridColumn column)
                ToggleChecked(column);
        }

        private void OnGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only header cells (RowIndex -1) of registered, non-Disabled columns are drawn here;
            // every other cell paints as usual.
            if (e.RowIndex != -1 || e.ColumnIndex < 0 || !(_grid.Columns[e.ColumnIndex].Tag is GridColumn column) || !_columns.TryGetValue(column, out var state) || state.State == ObjectState.Disabled)
                return;

            // Background, border and the other parts paint normally, leaving out the content
            // foreground; the header text is drawn below, beside the box.
            e.Paint(e.CellBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
            var glyph = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.UncheckedNormal);
            // Example: a cell at X 100, Y 0, 80 wide and 24 high with a 13-pixel glyph puts the
            // box at (104, 5) and the text at X 121, 59 wide.
            var location = new Point(e.CellBounds.X + 4, e.CellBounds.Y + (e.CellBounds.Height - glyph.Height) / 2);
            CheckBoxRenderer.DrawCheckBox(e.Graphics, location, state.Checked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);
            var textBounds = new Rectangle(location.X + glyph.Width + 4, e.CellBounds.Y, Math.Max(0, e.CellBounds.Right - location.X - glyph.Width - 4), e.CellBounds.Height);
            TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue ?? e.Value), e.CellStyle.Font, textBounds, e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            // Marks the cell as painted so the grid does not draw its default header over the
            // check box.
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Detaching here unhooks the grid's events from this component.
            if (disposing)
                AttachGrid(null);

            base.Dispose(disposing);
        }
    }
}
