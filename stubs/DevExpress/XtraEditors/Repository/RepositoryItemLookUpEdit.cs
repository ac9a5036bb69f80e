// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        /// <summary>The column the drop-down list is sorted by (-1: none).</summary>
        public int SortColumnIndex { get; set; } = -1;
        public bool ShowLines { get; set; } = true;
        public BestFitMode BestFitMode { get; set; }
        public int BestFitRowCount { get; set; }
        public PopupFilterMode PopupFilterMode { get; set; }
        public DevExpress.Utils.DefaultBoolean ShowPopupButtons { get; set; }
        public SearchMode SearchMode { get; set; }
        public int AutoSearchColumnIndex { get; set; }
        public bool HeaderClickMode { get; set; }
        public bool CaseSensitiveSearch { get; set; }
        /// <summary>Initialization is never deferred here: nothing is left to finish.</summary>
        public void ForceInitialize() { }
        /// <summary>A column for each field of the data source rows.</summary>
        public void PopulateColumns()
        {
            Columns.Clear();
            var rows = GetRows();
            var props = rows.Count > 0 || rows is System.ComponentModel.ITypedList ? System.Windows.Forms.ListBindingHelper.GetListItemProperties(rows) : null;
            if (props != null) foreach (System.ComponentModel.PropertyDescriptor p in props) Columns.Add(new LookUpColumnInfo(p.Name, p.DisplayName));
        }
        /// <summary>Column widths follow the WinForms list; nothing to measure here.</summary>
        public void BestFit() { }
        public override BaseEdit CreateEditor() { var e = new LookUpEdit(); e.Properties.Assign(this); return e; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemLookUpEditBase l) { DataSource = l.DataSource; DisplayMember = l.DisplayMember; ValueMember = l.ValueMember; }
        }
    }
}
