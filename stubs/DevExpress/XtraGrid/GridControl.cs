// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraGrid
{
    /// <summary>A data grid over a WinForms DataGridView in virtual mode; its MainView supplies the rows and cells.</summary>
    public class GridControl : DataGridView, ISupportInitialize
    {
        /// <summary>
        /// Built on a DataGridView in virtual mode rather than drawing its own grid as the
        /// DevExpress control does. Cell values, pushed edits, painting, formatting, header clicks
        /// and edit start and end go to the main view when it is a GridView. Mouse, key, click and
        /// focus events are re-raised on the main view whatever its type.
        /// </summary>
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;

        private object _dataSource;
        private string _dataMember = "";
        private BaseView _mainView;
        private ToolTipController _toolTipController;
        private int _updates;

        public GridControl()
        {
            VirtualMode = true;
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersWidth = 24;
            BackgroundColor = SystemColors.Window;
            ViewCollection = new ViewCollection(this);
            RepositoryItems = new RepositoryItemCollection();
            LookAndFeel = new UserLookAndFeel(this);
            LevelTree = new GridLevelTree();
            EmbeddedNavigator = new DevExpress.XtraEditors.ControlNavigator();
        }

        public BaseView MainView
        {
            get => _mainView;
            set { _mainView = value; if (value != null) { if (!ViewCollection.Contains(value)) ViewCollection.Add(value); if (value.GridControl != this) value.GridControl = this; else (value as ColumnView)?.OnDataSourceChanged(); (value as ColumnView)?.OnColumnsChanged(); } }
        }
        public BaseView DefaultView => _mainView;
        /// <summary>
        /// Setting FocusedView is ignored, and reading it gives the main view; in DevExpress the
        /// focused view can be a detail view.
        /// </summary>
        public BaseView FocusedView { get => _mainView; set { } }
        public ViewCollection ViewCollection { get; }
        public ViewCollection Views => ViewCollection;
        public RepositoryItemCollection RepositoryItems { get; }
        public RepositoryItemCollection ExternalRepository { get; set; }
        public UserLookAndFeel LookAndFeel { get; }
        public GridLevelTree LevelTree { get; }
        public DevExpress.XtraEditors.ControlNavigator EmbeddedNavigator { get; }
        public bool UseEmbeddedNavigator { get; set; }
        public bool ShowOnlyPredefinedDetails { get; set; }
        public bool UseDisabledStatePainter { get; set; } = true;
        public ToolTipController ToolTipController { get => _toolTipController; set { _toolTipController?.RemoveClientControl(this); _toolTipController = value; value?.AddClientControl(this); } }
        public bool IsLoading => _updates > 0;
        public object MenuManager { get; set; }
        /// <summary>Raised once the control is created.</summary>
        public event EventHandler Load;
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Load?.Invoke(this, EventArgs.Empty); }

        public new object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; foreach (var v in ViewCollection.OfType<ColumnView>()) v.OnDataSourceChanged(); OnDataSourceChanged(EventArgs.Empty); }
        }
        public new string DataMember { get => _dataMember; set { _dataMember = value ?? ""; DataSource = _dataSource; } }

        public void BeginUpdate() { _updates++; _mainView?.BeginUpdate(); }
        public void EndUpdate() { if (_updates > 0) _updates--; _mainView?.EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { (_mainView as ColumnView)?.OnColumnsChanged(); }
        public void RefreshDataSource() { foreach (var v in ViewCollection.OfType<ColumnView>()) v.RefreshData(); }
        public void ForceInitialize() => (_mainView as ColumnView)?.OnColumnsChanged();
        /// <summary>
        /// Gives the main view for any point, where DevExpress returns the view under that point.
        /// </summary>
        public BaseView GetViewAt(Point pt) => _mainView;
        /// <summary>
        /// Does nothing here; DevExpress opens a print preview of the grid.
        /// </summary>
        public void ShowPrintPreview() { }
        /// <summary>
        /// Writes comma-separated text, not an XLSX workbook as DevExpress does, so the file holds
        /// CSV whatever its extension.
        /// </summary>
        public void ExportToXlsx(string path) => ExportToCsv(path);
        public void ExportToCsv(string path)
        {
            if (!(_mainView is ColumnView v)) return;
            var cols = v.VisibleColumns;
            using (var w = new System.IO.StreamWriter(path))
            {
                w.WriteLine(string.Join(",", cols.Select(c => Csv(c.GetCaption()))));
                for (int r = 0; r < v.RowCount; r++) w.WriteLine(string.Join(",", cols.Select(c => Csv(v.GetRowCellDisplayText(r, c)))));
            }
        }
        private static string Csv(string s) => s == null ? "" : s.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;

        private GridView View => _mainView as GridView;

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e) { base.OnCellValueNeeded(e); if (View != null && e.ColumnIndex >= 0) e.Value = View.GetCellValueForControl(e.RowIndex, Columns[e.ColumnIndex]); }
        protected override void OnCellValuePushed(DataGridViewCellValueEventArgs e) { base.OnCellValuePushed(e); if (View != null && e.ColumnIndex >= 0) View.OnControlValuePushed(e.RowIndex, Columns[e.ColumnIndex], e.Value); }
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e) { base.OnCellPainting(e); if (!e.Handled && View != null && e.ColumnIndex < 0 && e.RowIndex >= 0) e.Handled = View.RaiseCustomDrawRowIndicator(e); else if (!e.Handled && View != null && e.ColumnIndex >= 0 && e.RowIndex >= 0) e.Handled = View.RaiseCustomDrawCell(e); }
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e) { base.OnCellFormatting(e); if (View != null && e.RowIndex >= 0 && e.ColumnIndex >= 0) View.ApplyCellStyle(e.RowIndex, Columns[e.ColumnIndex], e.CellStyle); }
        protected override void OnCurrentCellChanged(EventArgs e) { base.OnCurrentCellChanged(e); View?.OnControlCurrentCellChanged(); }
        protected override void OnSelectionChanged(EventArgs e) { base.OnSelectionChanged(e); View?.OnControlSelectionChanged(); }
        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e) { base.OnColumnHeaderMouseClick(e); if (View != null && e.ColumnIndex >= 0) View.OnControlHeaderClick(Columns[e.ColumnIndex], e.Button); }
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e) { base.OnCellMouseClick(e); View?.OnControlCellMouseClick(e); }
        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e) { base.OnCellBeginEdit(e); if (View != null && e.ColumnIndex >= 0) { e.Cancel = !View.OnControlBeginEdit(Columns[e.ColumnIndex]); if (!e.Cancel) View.OnControlEditStarted(); } }
        protected override void OnCellEndEdit(DataGridViewCellEventArgs e) { base.OnCellEndEdit(e); View?.OnControlEditEnded(); }
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e) { base.OnColumnWidthChanged(e); if (e.Column.Tag is DevExpress.XtraGrid.Columns.GridColumn c && c.Width != e.Column.Width) c.Width = e.Column.Width; }
        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            if (e.Column.Tag is DevExpress.XtraGrid.Columns.GridColumn c && View != null && e.Column.DisplayIndex != c.VisibleIndex) { c.SetVisibleIndexSilently(e.Column.DisplayIndex); View.RaiseColumnPositionChanged(); }
        }
        protected override void OnScroll(ScrollEventArgs e) { base.OnScroll(e); if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) View?.RaiseTopRowChanged(); }
        protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e) { base.OnDataError(false, e); }
        protected override void OnClick(EventArgs e) { base.OnClick(e); _mainView?.RaiseClick(e); }
        protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); _mainView?.RaiseDoubleClick(e); }
        protected override void OnKeyDown(KeyEventArgs e) { _mainView?.RaiseKeyDown(e); if (!e.Handled) base.OnKeyDown(e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); _mainView?.RaiseKeyUp(e); }
        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); _mainView?.RaiseKeyPress(e); }
        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); _mainView?.RaiseMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); _mainView?.RaiseMouseUp(e); View?.OnControlMouseUp(e); }
        protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); _mainView?.RaiseMouseMove(e); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); _mainView?.RaiseMouseWheel(e); }
        protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); _mainView?.RaiseMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); _mainView?.RaiseMouseLeave(e); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); _mainView?.RaiseGotFocus(e); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); _mainView?.RaiseLostFocus(e); }
    }
}
