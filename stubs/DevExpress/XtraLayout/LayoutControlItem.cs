// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    /// <summary>A layout item holding one control, with its caption at its left.</summary>
    public class LayoutControlItem : BaseLayoutItem, ISupportInitialize
    {
        private Control _control;
        public LayoutControlItem() { }
        public LayoutControlItem(LayoutControl layout, Control control) { Control = control; layout?.Root.AddItem(this); }
        public Control Control { get => _control; set { _control = value; Owner?.RequestLayout(); } }
        public HorzAlignment ContentHorzAlignment { get; set; }
        /// <summary>Where the control sits inside the item.</summary>
        public System.Drawing.ContentAlignment ControlAlignment { get; set; } = System.Drawing.ContentAlignment.TopLeft;
        public bool Enabled { get => Control?.Enabled ?? true; set { if (Control != null) Control.Enabled = value; } }
        public VertAlignment ContentVertAlignment { get; set; }
        public TextAlignModeItem TextAlignMode { get; set; }
        internal Label CaptionLabel { get; set; }
    }
}
