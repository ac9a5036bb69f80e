// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors
{
    /// <summary>An on/off switch: a check box drawn as a switch by the painter registered for its editor name.</summary>
    public class ToggleSwitch : CheckEdit
    {
        private static readonly EditorClassInfo _default = new EditorClassInfo("ToggleSwitch", typeof(ToggleSwitch), typeof(RepositoryItemToggleSwitch), typeof(ToggleSwitchViewInfo), new ToggleSwitchPainter(), true);

        public ToggleSwitch() { SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true); Size = new Size(95, 24); }
        public override string EditorTypeName => "ToggleSwitch";
        protected override RepositoryItemCheckEdit CreateRepositoryItem() => new RepositoryItemToggleSwitch();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemToggleSwitch Properties => (RepositoryItemToggleSwitch)base.Properties;
        public bool IsOn { get => Checked; set => Checked = value; }
        public event EventHandler Toggled;
        public void Toggle() => IsOn = !IsOn;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            Toggled?.Invoke(this, EventArgs.Empty);
            Properties.RaiseToggled(this);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var info = EditorRegistrationInfo.Default.Editors[EditorTypeName] ?? _default;
            var vi = info.ViewInfoType != null ? (BaseEditViewInfo)Activator.CreateInstance(info.ViewInfoType, (RepositoryItem)Properties) : new ToggleSwitchViewInfo(Properties);
            vi.OwnerEdit = this;
            vi.Bounds = ClientRectangle;
            vi.EditValue = EditValue;
            if (vi is BaseCheckEditViewInfo cv)
            {
                cv.CheckInfo.Appearance.Assign(Properties.Appearance);
                if (cv.CheckInfo.Appearance.Font == null) cv.CheckInfo.Appearance.Font = Font;
                cv.CheckInfo.CheckState = CheckState;
                if (cv.CheckInfo is ToggleObjectInfoArgs t) t.IsOn = IsOn;
            }
            vi.CalcViewInfo(e.Graphics);
            using (var back = new SolidBrush(BackColor)) e.Graphics.FillRectangle(back, ClientRectangle);
            (info.Painter ?? _default.Painter).Draw(new ControlGraphicsInfoArgs(vi, new GraphicsCache(e), ClientRectangle));
        }
    }
}
