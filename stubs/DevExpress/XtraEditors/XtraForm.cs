// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>A skinnable form: a WinForms form.</summary>
    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel = new UserLookAndFeel(this); IconOptions = new FormIconOptions(this); Appearance = new DevExpress.Utils.AppearanceObject(); }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UserLookAndFeel LookAndFeel { get; }
        public FormIconOptions IconOptions { get; }
        public DevExpress.Utils.AppearanceObject Appearance { get; }
        public bool AllowFormSkin { get; set; } = true;
        public bool ShowMdiChildCaptionInParentTitle { get; set; }
        public FormBorderEffect FormBorderEffect { get; set; }
        /// <summary>The painter of the border and caption; WinForms draws them, so it is only created for forms that ask for it.</summary>
        protected virtual DevExpress.Skins.XtraForm.FormPainter CreateFormBorderPainter() => new DevExpress.Skins.XtraForm.FormPainter(this, LookAndFeel);

        /// <summary>The form's surface look (kept with the workspace layout).</summary>
        public object SurfaceMaterial { get; set; }
}
}
