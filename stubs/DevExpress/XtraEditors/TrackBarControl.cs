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
    /// <summary>A slider: a WinForms track bar whose range and ticks are its Properties.</summary>
    public class TrackBarControl : TrackBar
    {
        private bool _applying;
        public TrackBarControl() { Properties = new RepositoryItemTrackBar(); Properties.PropertiesChanged += (s, e) => Apply(); Apply(); }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTrackBar Properties { get; }
        public object EditValue { get => Value; set => Value = Math.Max(Minimum, Math.Min(Maximum, value == null ? Minimum : Convert.ToInt32(value))); }
        public string ToolTip { get; set; }
        public event EventHandler EditValueChanged;
        /// <summary>
        /// Never raised in this stub, so handlers cannot see or cancel a change, unlike DevExpress,
        /// which raises it before the value changes.
        /// </summary>
        public event DevExpress.XtraEditors.Controls.ChangingEventHandler EditValueChanging;
        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            if (_applying) return;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseValueChanged(this);
            Properties.RaiseEditValueChanged(EventArgs.Empty);
        }
        private void Apply()
        {
            _applying = true;
            try
            {
                Minimum = Math.Min(Properties.Minimum, Properties.Maximum);
                Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
                TickFrequency = Math.Max(1, Properties.TickFrequency);
                SmallChange = Properties.SmallChange;
                LargeChange = Properties.LargeChange;
                TickStyle = Properties.TickStyle;
                Orientation = Properties.Orientation;
            }
            finally { _applying = false; }
        }
    }
}
