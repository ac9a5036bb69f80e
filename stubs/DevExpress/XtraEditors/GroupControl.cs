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
    /// <summary>A captioned group box: a WinForms group box.</summary>
    public class GroupControl : GroupBox
    {
        public GroupControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            AppearanceCaption = new AppearanceObject();
            AppearanceCaption.Changed += (s, e) => { if (AppearanceCaption.Font != null) Font = AppearanceCaption.Font; };
            LookAndFeel = new UserLookAndFeel(this);
        }
        public new AppearanceObject Appearance { get; }
        public AppearanceObject AppearanceCaption { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public bool ShowCaption { get; set; } = true;
        public Locations CaptionLocation { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public GroupElementLocation GroupStyle { get; set; }
        public SimpleButtonImageOptions CaptionImageOptions { get; } = new SimpleButtonImageOptions();
    }
}
