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
    /// <summary>A progress bar: a WinForms progress bar whose range and step are its Properties.</summary>
    public class ProgressBarControl : ProgressBar
    {
        /// <summary>
        /// In this stub the control is a WinForms ProgressBar, so it inherits that control's
        /// members. The DevExpress ProgressBarControl derives from BaseEdit instead.
        /// </summary>
        public ProgressBarControl() { Properties = new RepositoryItemProgressBar(); Properties.PropertiesChanged += (s, e) => Apply(); Apply(); }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemProgressBar Properties { get; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        public IStyleController StyleController { get; set; }
        public int Position { get => Value; set => EditValue = value; }
        public object EditValue
        {
            get => Value;
            set { int v = value == null ? Minimum : Convert.ToInt32(value); int clamped = Math.Max(Minimum, Math.Min(Maximum, v)); if (Value != clamped) { Value = clamped; EditValueChanged?.Invoke(this, EventArgs.Empty); PositionChanged?.Invoke(this, EventArgs.Empty); } }
        }
        public event EventHandler EditValueChanged;
        public event EventHandler PositionChanged;
        public new void PerformStep() => EditValue = Value + Properties.Step;
        public new void Increment(int value) => EditValue = Value + value;
        public void Reset() => EditValue = Minimum;
        private void Apply()
        {
            Minimum = Math.Min(Properties.Minimum, Properties.Maximum);
            Maximum = Math.Max(Properties.Minimum, Properties.Maximum);
            Step = Properties.Step;
        }
    }
}
