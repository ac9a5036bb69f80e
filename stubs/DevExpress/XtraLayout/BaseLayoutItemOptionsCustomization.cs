// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    /// <summary>Whether the user may drag an item in layout customization (the layout here is not customized by the user).</summary>
    public class BaseLayoutItemOptionsCustomization
    {
        public ItemDragDropMode AllowDrag { get; set; }
        public ItemDragDropMode AllowDrop { get; set; }
    }
}
