// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, Row, RowCell, RowIndicator, Column, ColumnEdge, ColumnButton, EmptyRow, GroupPanel, GroupPanelColumn, FilterPanel, Footer, RowFooter, RowDetail, RowEdge, RowPreview, HScrollBar, VScrollBar, MasterTabPageHeader, ViewCaption, CustomizationForm, FixedLeftDiv, FixedRightDiv, RowGroupButton, RowGroupCheckSelector, ColumnFilterButton, RowIndicatorCheckSelector, RowCellButton, Indicator, IndicatorRow }
}
