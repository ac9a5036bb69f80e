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
    /// <summary>A group of layout items (the root of a layout is one).</summary>
    public class LayoutControlGroup : BaseLayoutItem, ISupportInitialize
    {
        public LayoutControlGroup() { Items = new LayoutGroupItemCollection(this); }
        public LayoutGroupItemCollection Items { get; }
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; } = true;
        public bool ExpandButtonVisible { get; set; }
        public bool Expanded { get; set; } = true;
        public AppearanceObject AppearanceGroup { get; } = new AppearanceObject();
        internal LayoutControl OwnerControl { get; set; }
        public LayoutControlItem AddItem(string text, Control control) { var i = new LayoutControlItem { Text = text, Control = control }; Items.Add(i); return i; }
        public void AddItem(BaseLayoutItem item) => Items.Add(item);
        public LayoutControlGroup AddGroup(string text) { var g = new LayoutControlGroup { Text = text }; Items.Add(g); return g; }
        /// <summary>The height of the caption strip a bordered group draws.</summary>
        internal int CaptionHeight => GroupBordersVisible && TextVisible && Parent != null ? 20 : 0;
    }
}
