// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.DataAccess.UI.Native.ExpressionEditor
{
    /// <summary>The text box of the expression editor: a WinForms rich text box.</summary>
    public class ExpressionRichEditControl : RichTextBox
    {
        public DevExpress.XtraRichEdit.DocumentLayoutUnit LayoutUnit { get; set; }
        public object MenuManager { get; set; }
        public DevExpress.XtraRichEdit.RichEditViewType ActiveViewType { get; set; }
        public DevExpress.XtraRichEdit.RichEditScrollbarVisibility VerticalScrollBarVisibility { get; set; }
        public DevExpress.XtraRichEdit.RichEditScrollbarVisibility HorizontalScrollBarVisibility { get; set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel(null);
        /// <summary>No border or the rich text box's 3D border.</summary>
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle
        {
            get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? DevExpress.XtraEditors.Controls.BorderStyles.NoBorder : DevExpress.XtraEditors.Controls.BorderStyles.Default;
            set => base.BorderStyle = value == DevExpress.XtraEditors.Controls.BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
        }
        /// <summary>Escape is not taken as input when false.</summary>
        public bool AcceptsEscape { get; set; } = true;
        /// <summary>The view: its back colour is the box's.</summary>
        public EditView ActiveView => new EditView(this);
        /// <summary>The scroll bars of the box.</summary>
        public EditOptions Options => new EditOptions(this);
        /// <summary>The document: its text is the box's.</summary>
        public EditDocument Document => new EditDocument(this);

        public class EditView
        {
            private readonly RichTextBox _box;
            internal EditView(RichTextBox box) { _box = box; }
            public bool AdjustColorsToSkins { get; set; }
            public Color BackColor { get => _box.BackColor; set => _box.BackColor = value; }
        }

        public class EditDocument
        {
            private readonly RichTextBox _box;
            internal EditDocument(RichTextBox box) { _box = box; }
            public string Text { get => _box.Text; set => _box.Text = value; }
        }

        public class EditOptions
        {
            internal EditOptions(RichTextBox box)
            {
                VerticalScrollbar = new ScrollbarOptions(box, true);
                HorizontalScrollbar = new ScrollbarOptions(box, false);
            }
            public ScrollbarOptions VerticalScrollbar { get; }
            public ScrollbarOptions HorizontalScrollbar { get; }
        }

        /// <summary>Shows or hides one scroll bar of the box.</summary>
        public class ScrollbarOptions
        {
            private readonly RichTextBox _box;
            private readonly bool _vertical;
            internal ScrollbarOptions(RichTextBox box, bool vertical) { _box = box; _vertical = vertical; }
            public DevExpress.XtraRichEdit.RichEditScrollbarVisibility Visibility
            {
                get
                {
                    bool on = _vertical ? (_box.ScrollBars & RichTextBoxScrollBars.Vertical) != 0 : (_box.ScrollBars & RichTextBoxScrollBars.Horizontal) != 0;
                    return on ? DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Auto : DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
                }
                set
                {
                    RichTextBoxScrollBars bar = _vertical ? RichTextBoxScrollBars.Vertical : RichTextBoxScrollBars.Horizontal;
                    _box.ScrollBars = value == DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden ? _box.ScrollBars & ~bar : _box.ScrollBars | bar;
                }
            }
        }
    }
}
