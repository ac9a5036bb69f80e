// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>A skinnable panel: a WinForms panel.</summary>
    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            LookAndFeel = new UserLookAndFeel(this);
        }
        public new AppearanceObject Appearance { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public IStyleController StyleController { get; set; }
        /// <summary>
        /// Each style but NoBorder becomes a plain single line here, while DevExpress draws styles
        /// such as Simple or Style3D each in its own way.
        /// </summary>
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get => _border;
            set { _border = value; base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        private DevExpress.XtraEditors.Controls.BorderStyles _border = DevExpress.XtraEditors.Controls.BorderStyles.Default;
        public bool ContentImageAlignment { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
