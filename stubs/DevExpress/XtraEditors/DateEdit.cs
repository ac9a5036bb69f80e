// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A date editor over a WinForms date-time picker.</summary>
    public class DateEdit : BaseEdit
    {
        public DateEdit() { Picker.ValueChanged += (s, e) => { if (!UpdatingInner) SetEditValue(Picker.Value, true); }; }
        private DateTimePicker Picker => (DateTimePicker)InnerControl;
        protected override Control CreateInnerControl() => new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = false };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemDateEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemDateEdit Properties => (RepositoryItemDateEdit)base.Properties;
        public DateTime DateTime { get => EditValue is DateTime d ? d : Properties.NullDate; set => EditValue = value; }
        protected override void ShowValue(object value) { if (value is DateTime d && d >= Picker.MinDate && d <= Picker.MaxDate) Picker.Value = d; }
    }
}
