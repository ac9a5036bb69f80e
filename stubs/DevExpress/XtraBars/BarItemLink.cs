// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    /// <summary>A place where an item stands in a bar or menu.</summary>
    public class BarItemLink
    {
        public BarItemLink(BarItem item, BarItemLinkCollection links) { Item = item; Links = links; }
        public BarItem Item { get; }
        public BarItemLinkCollection Links { get; }
        public bool BeginGroup { get; set; }
        public bool Visible { get; set; } = true;
        public string Caption { get => Item.Caption; set => Item.Caption = value; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public BarLinkUserDefines UserDefine { get; set; }
        public int Width { get; set; }
        public Rectangle Bounds => Rectangle.Empty;
        public Rectangle ScreenBounds => Rectangle.Empty;
        public BarItemLink OwnerItemLink => null;
        public Bar Bar => Links?.OwnerBar;
        public void Focus() { }
    }
}
