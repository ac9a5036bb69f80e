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
    /// <summary>A tooltip made of title, text and separator items; shown as their plain text.</summary>
    public class SuperToolTip : IDisposable
    {
        public void Dispose() { }
        public SuperToolTip() { Items = new ToolTipItemCollection(); }
        public ToolTipItemCollection Items { get; }
        public DefaultBoolean AllowHtmlText { get; set; }
        /// <summary>Spacing between the items, in pixels.</summary>
        public int DistanceBetweenItems { get; set; } = 5;
        public DefaultBoolean AllowHtmlTextValue { get; set; }
        public bool FixedTooltipWidth { get; set; }
        public int MaxWidth { get; set; }
        public Padding Padding { get; set; }
        public bool IsEmpty => Items.Count == 0;
        public void Setup(SuperToolTipSetupArgs args)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.Add(new ToolTipTitleItem { Text = args.Title.Text });
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(new ToolTipItem { Text = args.Contents.Text, Image = args.Contents.Image });
            if (!string.IsNullOrEmpty(args.Footer.Text)) { Items.Add(new ToolTipSeparatorItem()); Items.Add(new ToolTipTitleItem { Text = args.Footer.Text }); }
        }
        /// <summary>The text of the items, one a line.</summary>
        public override string ToString() => string.Join(Environment.NewLine, Items.Where(i => !(i is ToolTipSeparatorItem)).Select(i => i.Text ?? ""));
    }
}
