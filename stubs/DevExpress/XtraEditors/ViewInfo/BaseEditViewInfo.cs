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
    /// <summary>Geometry of an editor, computed from its settings.</summary>
    public class BaseEditViewInfo : BaseControlViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) { Item = item; }
        public RepositoryItem Item { get; }
        public Control OwnerEdit { get; set; }
        public object EditValue { get; set; }
        public DevExpress.Utils.AppearanceObject PaintAppearance => Item.Appearance;
        public virtual void CalcViewInfo(Graphics g) { }
        /// <summary>An error icon with this tooltip text is shown in the editor (a grid cell shows it as the cell's error).</summary>
        public bool ShowErrorIcon { get; set; }
        public string ErrorIconText { get; set; }
        public Image ErrorIcon { get; set; }
        public bool FillBackground { get; set; }
    }
}
