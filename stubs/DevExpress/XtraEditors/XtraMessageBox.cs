// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>Message boxes: shown through WinForms' MessageBox.</summary>
    public static class XtraMessageBox
    {
        /// <summary>
        /// AllowHtmlText is only stored. Every Show below passes plain text to the WinForms
        /// MessageBox, while the real XtraMessageBox formats HTML tags when this is set.
        /// </summary>
        public static bool AllowHtmlText { get; set; }
        public static DialogResult Show(string text) => MessageBox.Show(text);
        public static DialogResult Show(string text, string caption) => MessageBox.Show(text, caption);
        public static DialogResult Show(IWin32Window owner, string text) => MessageBox.Show(owner, text);
        public static DialogResult Show(IWin32Window owner, string text, string caption) => MessageBox.Show(owner, text, caption);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(text, caption, buttons);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(text, caption, buttons, icon, defaultButton);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) => MessageBox.Show(owner, text, caption, buttons);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton) => MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
        /// <summary>
        /// The lookAndFeel argument is ignored here and in the next overload, so the box uses the
        /// standard system style rather than being painted with that look and feel's skin.
        /// </summary>
        public static DialogResult Show(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(text, caption, buttons, icon);
        public static DialogResult Show(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) => MessageBox.Show(owner, text, caption, buttons, icon);
        /// <summary>
        /// Any non-null args.Icon gives the standard Information icon rather than that image.
        /// DefaultButtonIndex and AllowHtmlText are ignored.
        /// </summary>
        public static DialogResult Show(XtraMessageBoxArgs args) => args == null ? DialogResult.None : MessageBox.Show(args.Owner, args.Text, args.Caption, ButtonsOf(args.Buttons), args.Icon == null ? MessageBoxIcon.None : MessageBoxIcon.Information);

        /// <summary>
        /// The WinForms box offers only fixed button sets, so the array is mapped to the closest
        /// set. For example, {Yes, No, Cancel} gives YesNoCancel, and {Abort, Ignore} gives OK. The
        /// real box shows exactly the buttons given.
        /// </summary>
        private static MessageBoxButtons ButtonsOf(DialogResult[] buttons)
        {
            if (buttons == null || buttons.Length == 0) return MessageBoxButtons.OK;
            bool has(DialogResult r) => Array.IndexOf(buttons, r) >= 0;
            if (has(DialogResult.Yes) && has(DialogResult.Cancel)) return MessageBoxButtons.YesNoCancel;
            if (has(DialogResult.Yes)) return MessageBoxButtons.YesNo;
            if (has(DialogResult.Retry)) return MessageBoxButtons.RetryCancel;
            if (has(DialogResult.Cancel)) return MessageBoxButtons.OKCancel;
            return MessageBoxButtons.OK;
        }
    }
}
