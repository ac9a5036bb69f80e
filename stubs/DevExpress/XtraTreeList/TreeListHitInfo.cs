// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList
{
    /// <summary>What lies under a point of a tree list.</summary>
    public class TreeListHitInfo
    {
        public TreeListNode Node { get; internal set; }
        public TreeListColumn Column { get; internal set; }
        public HitInfoType HitInfoType { get; internal set; }
        public Point MousePoint { get; internal set; }
        public bool InRow => Node != null;
        public bool InRowCell => Node != null && HitInfoType == HitInfoType.Cell;
        public bool InColumn => HitInfoType == HitInfoType.Column;
        public bool InColumnPanel => HitInfoType == HitInfoType.Column;
    }
}
