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
    }
}
