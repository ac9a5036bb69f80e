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
    /// <summary>A rectangle of a layout (in the layout's designed coordinates) with an optional caption.</summary>
    public class BaseLayoutItem : Component
    {
        private string _text;
        private DevExpress.XtraLayout.Utils.LayoutVisibility _visibility;
        public string Name { get; set; }
        public string Text { get => _text; set { _text = value; Owner?.RequestLayout(); } }
        public string CustomizationFormText { get; set; }
        public bool TextVisible { get; set; } = true;
        public Size TextSize { get; set; }
        public DevExpress.XtraLayout.Utils.Locations TextLocation { get; set; }
        public Point Location { get; set; }
        public Size Size { get; set; }
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public DevExpress.XtraLayout.Utils.Padding Padding { get; set; } = new DevExpress.XtraLayout.Utils.Padding(2);
        public DevExpress.XtraLayout.Utils.Padding Spacing { get; set; }
        public AppearanceObject AppearanceItemCaption { get; } = new AppearanceObject();
        public DevExpress.XtraEditors.SimpleButtonImageOptions ImageOptions { get; } = new DevExpress.XtraEditors.SimpleButtonImageOptions();
        public DevExpress.XtraLayout.Utils.LayoutVisibility Visibility { get => _visibility; set { _visibility = value; Owner?.RequestLayout(); } }
        public bool Visible => _visibility != DevExpress.XtraLayout.Utils.LayoutVisibility.Never && _visibility != DevExpress.XtraLayout.Utils.LayoutVisibility.OnlyInCustomization;
        public LayoutControlGroup Parent { get; internal set; }
        public bool AllowHide { get; set; } = true;
        public object Tag { get; set; }
        public BaseLayoutItemOptionsCustomization OptionsCustomization { get; } = new BaseLayoutItemOptionsCustomization();
        public int Height { get => Size.Height; set => Size = new Size(Size.Width, value); }
        public int Width { get => Size.Width; set => Size = new Size(value, Size.Height); }
        public void Update() => Owner?.RequestLayout();
        internal LayoutControl Owner => Parent?.Owner ?? (this as LayoutControlGroup)?.OwnerControl;
        /// <summary>
        /// These do nothing in this stub. DevExpress defers layout updates between them, but here
        /// setting Text or Visibility requests a layout at once.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }
}
