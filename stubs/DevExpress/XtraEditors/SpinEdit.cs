// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A numeric editor over a WinForms numeric up-down.</summary>
    public class SpinEdit : BaseEdit
    {
        public SpinEdit()
        {
            Spin.ValueChanged += (s, e) => { if (!UpdatingInner) SetEditValue(Spin.Value, true); };
            Spin.TextChanged += (s, e) => RaiseTextChanged();
            base.EditValue = 0m;
            EditValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
        }
        /// <summary>Raised with EditValueChanged: the number changed.</summary>
        public event EventHandler ValueChanged;
        private NumericUpDown Spin => (NumericUpDown)InnerControl;
        protected override Control CreateInnerControl() => new NumericUpDown { Minimum = decimal.MinValue, Maximum = decimal.MaxValue, DecimalPlaces = 0 };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemSpinEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemSpinEdit Properties => (RepositoryItemSpinEdit)base.Properties;
        public decimal Value { get => EditValue == null || EditValue == DBNull.Value ? 0m : Convert.ToDecimal(EditValue); set => EditValue = value; }
        public override object EditValue { get => base.EditValue; set => base.EditValue = value == null || value == DBNull.Value ? value : (object)Clamp(Convert.ToDecimal(value)); }
        private decimal Clamp(decimal v) => Properties.MinValue == 0 && Properties.MaxValue == 0 ? v : Math.Max(Properties.MinValue, Math.Min(Properties.MaxValue, v));
        protected override void ShowValue(object value) { Spin.Value = value == null || value == DBNull.Value ? 0 : Math.Max(Spin.Minimum, Math.Min(Spin.Maximum, Convert.ToDecimal(value))); }
        /// <summary>
        /// SpinStyle is never read here, so the up-down buttons stay stacked whatever it says,
        /// unlike DevExpress, where a horizontal spin style puts them side by side.
        /// </summary>
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            var p = Properties;
            bool range = !(p.MinValue == 0 && p.MaxValue == 0);
            Spin.Minimum = range ? p.MinValue : decimal.MinValue;
            Spin.Maximum = range ? p.MaxValue : decimal.MaxValue;
            Spin.Increment = p.Increment;
            Spin.ReadOnly = p.ReadOnly;
            Spin.DecimalPlaces = p.IsFloatValue ? DecimalsOf(p) : 0;
        }
        private static int DecimalsOf(RepositoryItemSpinEdit p)
        {
            string m = p.Mask.EditMask ?? "";
            int dot = m.IndexOf('.');
            if (dot >= 0) return m.Length - dot - 1;
            if (m.Length > 1 && (m[0] == 'n' || m[0] == 'N' || m[0] == 'f' || m[0] == 'F') && int.TryParse(m.Substring(1), out int d)) return d;
            return p.Increment == Math.Floor(p.Increment) ? 2 : BitConverter.GetBytes(decimal.GetBits(p.Increment)[3])[2];
        }
    }
}
