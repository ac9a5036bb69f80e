// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraTreeList.Columns
{
    /// <summary>A column of a tree list: which value of each node it shows.</summary>
    public class TreeListColumn : Component
    {
        private bool _visible;
        private int _visibleIndex = -1;
        private string _caption;
        public TreeListColumn() { OptionsColumn = new OptionsColumn(); AppearanceCell = new AppearanceObject(); AppearanceHeader = new AppearanceObject(); Format = new FormatInfo(); }
        public string Name { get; set; }
        public string FieldName { get; set; } = "";
        public string Caption { get => _caption ?? FieldName; set { _caption = value; TreeList?.OnColumnsChanged(); } }
        public string CustomizationCaption { get; set; }
        public bool Visible { get => _visible; set { _visible = value; if (value && _visibleIndex < 0) _visibleIndex = TreeList?.Columns.Count(c => c.Visible && c != this) ?? 0; if (!value) _visibleIndex = -1; TreeList?.OnColumnsChanged(); } }
        public int VisibleIndex { get => _visibleIndex; set { _visibleIndex = value; _visible = value >= 0; TreeList?.OnColumnsChanged(); } }
        public int Width { get; set; } = 75;
        public int MinWidth { get; set; } = 20;
        public int AbsoluteIndex => TreeList?.Columns.IndexOf(this) ?? -1;
        public Type ColumnType { get; set; } = typeof(object);
        public DevExpress.XtraTreeList.Data.UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        private SortOrder _sortOrder;
        public SortOrder SortOrder { get => _sortOrder; set { _sortOrder = value; TreeList?.OnColumnSortChanged(this); } }
        public DevExpress.XtraGrid.ColumnSortMode SortMode { get; set; }
        public TreeListOptionsColumnEditForm OptionsEditForm { get; } = new TreeListOptionsColumnEditForm();
        public int SortIndex { get; set; } = -1;
        public bool Fixed { get; set; }
        public OptionsColumn OptionsColumn { get; }
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; }
        public AppearanceObject AppearanceHeader { get; }
        public FormatInfo Format { get; }
        public RepositoryItem ColumnEdit { get; set; }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public bool AllNodesSummary { get; set; }
        public TreeList TreeList { get; internal set; }
        public int ImageIndex { get; set; } = -1;
        /// <summary>
        /// Empty in this stub, so the width stays as set; DevExpress resizes the column to fit its
        /// content.
        /// </summary>
        public void BestFit() { }
        public string GetTextCaption() => Caption;
        public override string ToString() => Caption;
    }
}
