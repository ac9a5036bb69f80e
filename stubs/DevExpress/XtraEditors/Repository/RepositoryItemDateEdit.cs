// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public RepositoryItemDateEdit() { DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime; DisplayFormat.FormatString = "d"; }
        public DateTime MinValue { get; set; } = DateTime.MinValue;
        public DateTime MaxValue { get; set; } = DateTime.MaxValue;
        public DateTime NullDate { get; set; } = DateTime.MinValue;
        public bool ShowToday { get; set; } = true;
        public bool ShowClear { get; set; } = true;
        /// <summary>Whether the calendar also edits the time.</summary>
        public DevExpress.Utils.DefaultBoolean CalendarTimeEditing { get; set; }
        /// <summary>The time editor of the calendar.</summary>
        public RepositoryItemButtonEdit CalendarTimeProperties { get; } = new RepositoryItemButtonEdit();
        public override BaseEdit CreateEditor() { var e = new DateEdit(); e.Properties.Assign(this); return e; }
    }
}
