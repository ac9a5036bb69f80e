// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column of a grid view: which field of each row it shows.</summary>
    public class GridColumn : Component
    {
        private bool _visible;
        private int _visibleIndex = -1;
        private string _caption, _fieldName = "";
        private int _width = 75;
        private ColumnSortOrder _sortOrder;

        public GridColumn() { AppearanceCell = new AppearanceObject(); AppearanceHeader = new AppearanceObject(); DisplayFormat = new FormatInfo(); }

        public string Name { get; set; }
        public string FieldName { get => _fieldName; set { _fieldName = value ?? ""; View?.OnColumnsChanged(); } }
        public string Caption { get => _caption; set { _caption = value; View?.OnColumnsChanged(); } }
        public string CustomizationCaption { get; set; }
        public string ToolTip { get; set; }
        public bool Visible
        {
            get => _visible;
            set { if (_visible == value) return; _visible = value; _visibleIndex = value ? (View?.Columns.Count(c => c.Visible && c != this) ?? 0) : -1; View?.OnColumnsChanged(); }
        }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; _visible = value >= 0; View?.OnColumnsChanged(); } }
        public int Width { get => _width; set { _width = value; View?.OnColumnWidthChanged(this); } }
        public int MinWidth { get; set; } = 20;
        public int MaxWidth { get; set; }
        public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
        public int ColumnHandle => AbsoluteIndex;
        public ColumnView View { get; internal set; }
        public Type ColumnType { get => _columnType ?? View?.GetColumnType(this) ?? typeof(object); set => _columnType = value; }
        private Type _columnType;
        public UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public string UnboundDataType { get; set; }
        public bool IsUnbound => UnboundType != UnboundColumnType.Bound;
        public ColumnSortOrder SortOrder { get => _sortOrder; set { if (View != null) View.SetColumnSortOrder(this, value); else _sortOrder = value; } }
        internal void SetVisibleIndexSilently(int index) => _visibleIndex = index;
        internal void SetSortOrderSilently(ColumnSortOrder order) => _sortOrder = order;
        /// <summary>
        /// Only a negative value does anything here: it clears the sort. Setting 0 or more is
        /// ignored, whereas the real SortIndex moves the column to that sort position.
        /// </summary>
        public int SortIndex { get => View?.SortInfo.IndexOf(View.SortInfo[this]) ?? -1; set { if (value < 0) SortOrder = ColumnSortOrder.None; } }
        public ColumnSortMode SortMode { get; set; }
        /// <summary>
        /// GroupIndex is only stored. The real column groups the view's rows by itself when this is
        /// 0 or more.
        /// </summary>
        public int GroupIndex { get; set; } = -1;
        public FixedStyle Fixed { get; set; }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum ShowButtonMode { get; set; }
        /// <summary>True when the column's cells cannot be edited.</summary>
        public bool ReadOnly => OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit;
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsColumnEditForm OptionsEditForm { get; } = new OptionsColumnEditForm();
        public AppearanceObject AppearanceCell { get; }
        public AppearanceObject AppearanceHeader { get; }
        public FormatInfo DisplayFormat { get; }
        public RepositoryItem ColumnEdit { get; set; }
        /// <summary>
        /// This gives ColumnEdit as it is, which may be null. The real property falls back to the
        /// view's default editor for the column's type.
        /// </summary>
        public RepositoryItem RealColumnEdit => ColumnEdit;
        public object Tag { get; set; }
        public ColumnFilterInfo FilterInfo { get; set; } = ColumnFilterInfo.Empty;
        public string FilterMode { get; set; }
        public GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
        public int ImageIndex { get; set; } = -1;
        public DevExpress.XtraEditors.SimpleButtonImageOptions ImageOptions { get; } = new DevExpress.XtraEditors.SimpleButtonImageOptions();
        public DevExpress.XtraGrid.Views.BandedGrid.GridBand OwnerBand { get; set; }
        public void BestFit() => View?.BestFitColumn(this);
        public string GetCaption() => string.IsNullOrEmpty(_caption) ? SplitName(_fieldName) : _caption;
        public string GetTextCaption() => GetCaption();
        public void ClearFilter() { FilterInfo = ColumnFilterInfo.Empty; View?.RefreshData(); }
        /// <summary>
        /// This returns the field name unchanged, so GetCaption gives "FirstName" for that field.
        /// The real column splits such a name into words, giving "First Name".
        /// </summary>
        private static string SplitName(string s) => s ?? "";
        public override string ToString() => GetCaption();
    }
}
