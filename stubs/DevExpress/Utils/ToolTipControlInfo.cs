// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>What a tooltip shows for the object under the mouse.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo() { }
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public ToolTipControlInfo(object obj, string text, string title) : this(obj, text) { Title = title; }
        /// <summary>
        /// Only Object, Text, Title and SuperTip are read by this stub's controller, so
        /// ImmediateToolTip and IconType change nothing, unlike DevExpress, which uses them.
        /// </summary>
        public ToolTipControlInfo(object obj, string text, bool immediateToolTip, ToolTipIconType iconType) : this(obj, text) { ImmediateToolTip = immediateToolTip; IconType = iconType; }
        public ToolTipControlInfo(object obj, string text, string title, ToolTipIconType iconType) : this(obj, text, title) { IconType = iconType; }
        public object Object { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public ToolTipIconType IconType { get; set; }
        public bool ImmediateToolTip { get; set; }
        public bool AllowHtmlText { get; set; }
        public DefaultBoolean AllowHtmlTextValue { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
        public Point ToolTipPosition { get; set; } = new Point(-10000, -10000);
        public Image ToolTipImage { get; set; }
        public int Interval { get; set; }
    }
}
