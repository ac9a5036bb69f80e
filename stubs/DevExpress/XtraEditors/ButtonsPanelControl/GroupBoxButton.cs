// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraBars.Docking2010;

namespace DevExpress.XtraEditors.ButtonsPanelControl
{
    /// <summary>A header button of a group control.</summary>
    public class GroupBoxButton : IBaseButton
    {
        public GroupBoxButton() { }
        public GroupBoxButton(string caption, bool useCaption, ButtonImageOptions imageOptions) { Properties.Caption = caption; Properties.UseCaption = useCaption; if (imageOptions != null) Properties.ImageOptions = imageOptions; }
        /// <summary>
        /// The width, superTip and useCaption2 arguments are ignored in this stub; the DevExpress
        /// constructor applies them to the button.
        /// </summary>
        public GroupBoxButton(string caption, bool useCaption, ButtonImageOptions imageOptions, ButtonStyle style, string toolTip, int width, bool enabled, DevExpress.Utils.SuperToolTip superTip, bool useCaption2, bool isChecked, bool visible, object tag, int groupIndex)
            : this(caption, useCaption, imageOptions) { Properties.Style = style; Properties.ToolTip = toolTip; Properties.Enabled = enabled; Properties.Checked = isChecked; Properties.Visible = visible; Properties.Tag = tag; Properties.GroupIndex = groupIndex; }
        public BaseButtonProperties Properties { get; } = new BaseButtonProperties();
        IButtonProperties IBaseButton.Properties => Properties;
        public string Caption { get => Properties.Caption; set => Properties.Caption = value; }
        public bool Visible { get => Properties.Visible; set => Properties.Visible = value; }
        public bool Enabled { get => Properties.Enabled; set => Properties.Enabled = value; }
        public bool Checked { get => Properties.Checked; set => Properties.Checked = value; }
        public object Tag { get => Properties.Tag; set => Properties.Tag = value; }
        public string ToolTip { get => Properties.ToolTip; set => Properties.ToolTip = value; }
        public ButtonImageOptions ImageOptions => Properties.ImageOptions;
    }
}
