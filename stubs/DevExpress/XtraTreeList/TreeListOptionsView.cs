// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTreeList
{
    /// <summary>Option settings the view reads.</summary>
    public class TreeListOptionsView
    {
        private bool _showCheckBoxes;
        /// <summary>The tree whose check boxes follow <see cref="ShowCheckBoxes"/> when it changes.</summary>
        internal TreeList TreeList { get; set; }
        /// <summary>
        /// In this stub the value is stored and also copied to the tree's CheckBoxes, but only if
        /// TreeList is already set when it changes; a value set before TreeList is assigned stays
        /// stored and is not copied later.
        /// </summary>
        public bool ShowCheckBoxes { get => _showCheckBoxes; set { _showCheckBoxes = value; if (TreeList != null) TreeList.CheckBoxes = value; } }
        public bool ShowColumns { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowRoot { get; set; } = true;
        public bool ShowButtons { get; set; } = true;
        public DefaultBoolean ShowTreeLines { get; set; }
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public DefaultBoolean ShowVerticalLines { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowBandsMode { get; set; }
        public bool AutoWidth { get; set; } = true;
        public bool ShowAutoFilterRow { get; set; }
        public bool ShowFilterPanelMode { get; set; }
        public bool ShowSummaryFooter { get; set; }
        public bool ShowPreview { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
        public bool EnableAppearanceOddRow { get; set; }
        public bool ShowFocusedFrame { get; set; } = true;
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public RowImagesShowMode RowImagesShowMode { get; set; }
        public TreeListBestFitMode BestFitMode { get; set; }
        public TreeListBestFitNodes BestFitNodes { get; set; }
        public int BestFitMaxNodeCount { get; set; }
        public DefaultNodeCheckBoxStyle CheckBoxStyle { get; set; }
        public NodeCheckBoxStyle RootCheckBoxStyle { get; set; }
        public LineStyle TreeLineStyle { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool AutoCalcPreviewLineCount { get; set; }
        public DefaultBoolean ColumnHeaderAutoHeight { get; set; }
    }
}
