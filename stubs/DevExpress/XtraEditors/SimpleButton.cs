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
    /// <summary>A skinnable push button: a WinForms button.</summary>
    public class SimpleButton : Button
    {
        public SimpleButton()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            ImageOptions = new SimpleButtonImageOptions();
            ImageOptions.Changed += (s, e) => base.Image = ImageOptions.Image;
            LookAndFeel = new UserLookAndFeel(this);
            UseVisualStyleBackColor = true;
        }
        public new AppearanceObject Appearance { get; }
        /// <summary>
        /// This, AppearancePressed, AppearanceDisabled, ToolTip, PaintStyle and ButtonStyle are
        /// only stored: nothing in this stub paints or shows them, unlike DevExpress, which draws
        /// the button with these settings.
        /// </summary>
        public AppearanceObject AppearanceHovered { get; } = new AppearanceObject();
        public AppearanceObject AppearancePressed { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public SimpleButtonImageOptions ImageOptions { get; }
        public new Image Image { get => ImageOptions.Image; set => ImageOptions.Image = value; }
        public UserLookAndFeel LookAndFeel { get; }
        public bool AllowFocus { get => TabStop; set => TabStop = value; }
        public DefaultBoolean ShowFocusRectangle { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles ButtonStyle { get; set; }
        public DevExpress.XtraEditors.Controls.PaintStyles PaintStyle { get; set; }
        public bool AllowHtmlDraw { get; set; }
        public string ToolTip { get; set; }
        public IStyleController StyleController { get; set; }
        public bool AutoWidthInLayoutControl { get; set; }
        public object MenuManager { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
    }
}
