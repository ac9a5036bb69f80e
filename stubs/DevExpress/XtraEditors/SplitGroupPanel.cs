// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>One side of a split container: a WinForms panel filling the split container's side.</summary>
    public class SplitGroupPanel : Panel, ISupportInitialize
    {
        public SplitGroupPanel() { Dock = DockStyle.Fill; }
        public int MinSize { get; set; }
        public bool ShowCaption { get; set; }
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public void BeginInit() { }
        public void EndInit() { }
    }
}
