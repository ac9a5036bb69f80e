// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>Geometry of a toggle switch: the track on one side (by GlyphAlignment), the thumb at its on or off end, the caption in the rest.</summary>
    public class ToggleSwitchViewInfo : BaseCheckEditViewInfo
    {
        public ToggleSwitchViewInfo(RepositoryItem item) : base(item) { }
        protected override CheckObjectInfoArgs CreateCheckInfo() => new ToggleObjectInfoArgs();
        public override void CalcViewInfo(Graphics g)
        {
            var t = (ToggleObjectInfoArgs)CheckInfo;
            var item = Item as RepositoryItemToggleSwitch;
            var r = Bounds;
            int trackW = Math.Min(r.Width, Math.Max(40, r.Height * 2));
            var align = item?.GlyphAlignment ?? DevExpress.Utils.HorzAlignment.Near;
            int x = align == DevExpress.Utils.HorzAlignment.Center ? r.X + (r.Width - trackW) / 2 : align == DevExpress.Utils.HorzAlignment.Far ? r.Right - trackW : r.X;
            t.GlyphRect = new Rectangle(x, r.Y + 2, trackW, Math.Max(0, r.Height - 4));
            int thumbW = t.GlyphRect.Width / 2;
            t.SwitchRect = new Rectangle(t.IsOn ? t.GlyphRect.Right - thumbW : t.GlyphRect.X, t.GlyphRect.Y, thumbW, t.GlyphRect.Height);
            t.CaptionRect = align == DevExpress.Utils.HorzAlignment.Center ? t.GlyphRect : new Rectangle(t.GlyphRect.Right + 4, r.Y, Math.Max(0, r.Right - t.GlyphRect.Right - 4), r.Height);
            t.Caption = item == null || !item.ShowText ? null : t.IsOn ? item.OnText : item.OffText;
        }
    }
}
