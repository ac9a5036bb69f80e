// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    /// <summary>A page of a tab control: a WinForms tab page that can be hidden (PageVisible).</summary>
    public class XtraTabPage : TabPage
    {
        private bool _pageVisible = true;
        public XtraTabPage() { UseVisualStyleBackColor = true; }
        public XtraTabPage(string text) : this() { Text = text; }
        public bool PageVisible { get => _pageVisible; set { _pageVisible = value; (Parent as XtraTabControl ?? OwnerControl)?.UpdateVisiblePages(); } }
        public bool PageEnabled { get => Enabled; set => Enabled = value; }
        public string Tooltip { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public new AppearanceObject Appearance { get; } = new AppearanceObject();
        public XtraEditors.SimpleButtonImageOptions ImageOptions { get; } = new XtraEditors.SimpleButtonImageOptions();
        public DefaultBoolean ShowCloseButton { get; set; }
        public int TabPageWidth { get; set; }
        public bool IsActive => OwnerControl?.SelectedTabPage == this;
        public string TabName => Name;
        internal XtraTabControl OwnerControl { get; set; }
    }
}
