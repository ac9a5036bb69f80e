// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>Option settings the view reads.</summary>
    public class GridOptionsView
    {
        /// <summary>
        /// These setters only store the value, unlike DevExpress, where a changed option makes the
        /// view update at once; the GridView stub reads them when it rebuilds its columns, as on
        /// LayoutChanged.
        /// </summary>
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ColumnAutoWidth { get; set; } = true;
        public DefaultBoolean ShowVerticalLines { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowGroupPanelColumnsAsSingleRow { get; set; }
        public bool ShowPreview { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool AllowCellMerge { get; set; }
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
        public GridBestFitMode BestFitMode { get; set; }
        public int BestFitMaxRowCount { get; set; } = -1;
        public NewItemRowPosition NewItemRowPosition { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public DevExpress.XtraEditors.Controls.CheckBoxStyle CheckBoxStyle { get; set; }
        public bool ShowBands { get; set; } = true;
        public bool ShowErrorPanel { get; set; }
    }
}
