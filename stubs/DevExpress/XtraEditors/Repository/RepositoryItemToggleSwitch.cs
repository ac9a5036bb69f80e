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
    public class RepositoryItemToggleSwitch : RepositoryItemCheckEdit
    {
        public RepositoryItemToggleSwitch() { ValueOn = true; ValueOff = false; }
        public string OnText { get; set; } = "On";
        public string OffText { get; set; } = "Off";
        public bool ShowText { get; set; } = true;
        public object ValueOn { get => ValueChecked; set => ValueChecked = value; }
        public object ValueOff { get => ValueUnchecked; set => ValueUnchecked = value; }
        public new virtual DevExpress.Utils.HorzAlignment GlyphAlignment { get => base.GlyphAlignment; set => base.GlyphAlignment = value; }
        public event EventHandler Toggled;
        internal void RaiseToggled(object sender) => Toggled?.Invoke(sender, EventArgs.Empty);
        public override string EditorTypeName => "ToggleSwitch";
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemToggleSwitch t) { OnText = t.OnText; OffText = t.OffText; ShowText = t.ShowText; }
        }
    }
}
