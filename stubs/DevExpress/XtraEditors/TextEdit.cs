// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors
{
    /// <summary>A text editor over a WinForms text box.</summary>
    public class TextEdit : BaseEdit
    {
        public TextEdit()
        {
            if (InnerControl is TextBox tb)
            {
                tb.TextChanged += (s, e) => OnInnerTextChanged();
                var strip = new ContextMenuStrip();
                strip.Opening += (s, e) => { e.Cancel = true; ShowEditMenu(tb, tb.PointToClient(Cursor.Position)); };
                tb.ContextMenuStrip = strip;
            }
            base.EditValue = null;
        }

        /// <summary>Raised before the editor's context menu (Undo, Cut, Copy, Paste, Delete, Select All) opens; handlers may change its items.</summary>
        public event BeforeShowMenuEventHandler BeforeShowMenu;

        private void ShowEditMenu(TextBox tb, Point at)
        {
            var menu = new DevExpress.Utils.Menu.DXPopupMenu();
            bool editable = !Properties.ReadOnly && Enabled;
            void Add(string caption, string tag, bool enabled, Action act, bool group = false)
                => menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(caption, (s, e) => act()) { Tag = tag, Enabled = enabled, BeginGroup = group });
            Add("Undo", "Undo", editable && tb.CanUndo, tb.Undo);
            Add("Cut", "Cut", editable && tb.SelectionLength > 0, tb.Cut, true);
            Add("Copy", "Copy", tb.SelectionLength > 0, tb.Copy);
            Add("Paste", "Paste", editable, tb.Paste);
            Add("Delete", "Delete", editable && tb.SelectionLength > 0, () => tb.SelectedText = "");
            Add("Select All", "SelectAll", tb.TextLength > 0, tb.SelectAll, true);
            var args = new BeforeShowMenuEventArgs(menu, at);
            BeforeShowMenu?.Invoke(this, args);
            if (menu.Items.Count > 0) menu.Show(tb, at);
        }

        protected override Control CreateInnerControl() => new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemTextEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;
        /// <summary>The WinForms text box that edits the text (null where the editor shows a combo box).</summary>
        public TextBox MaskBox => InnerControl as TextBox;
        /// <summary>
        /// Nothing in this class raises this event, so handlers never run in this stub, unlike
        /// DevExpress, which raises it when an entered value fails validation.
        /// </summary>
        public event InvalidValueExceptionEventHandler InvalidValue;
        public virtual void Clear() => EditValue = null;

        /// <summary>Takes the typed text as the new value (a numeric mask turns it into a number).</summary>
        protected virtual void OnInnerTextChanged()
        {
            if (UpdatingInner) { RaiseTextChanged(); return; }
            string text = InnerControl.Text;
            object value = text;
            var mask = Properties.Mask;
            if (mask.MaskType == MaskType.Numeric)
                value = string.IsNullOrEmpty(text) ? null : decimal.TryParse(text, System.Globalization.NumberStyles.Any, mask.Culture ?? System.Globalization.CultureInfo.CurrentCulture, out var d) ? (mask.ValueType != null && mask.ValueType != typeof(decimal) ? Convert.ChangeType(d, mask.ValueType) : (object)d) : EditValue;
            SetEditValue(ParseText(value), true);
            RaiseTextChanged();
        }

        protected override void ShowValue(object value)
        {
            if (InnerControl is TextBox) InnerControl.Text = value == null || value == DBNull.Value ? "" : GetDisplayText(value);
            else base.ShowValue(value);
        }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            var p = Properties;
            if (InnerControl is TextBox tb)
            {
                tb.ReadOnly = p.ReadOnly || (p is RepositoryItemButtonEdit b && b.TextEditStyle != TextEditStyles.Standard);
                // A MaxLength of 0 falls back to the text box's 32767-character limit here, while
                // in DevExpress 0 means the length is unlimited.
                tb.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
                if (tb.PasswordChar != p.PasswordChar) tb.PasswordChar = p.PasswordChar;
                if (tb.UseSystemPasswordChar != p.UseSystemPasswordChar) tb.UseSystemPasswordChar = p.UseSystemPasswordChar;
                tb.CharacterCasing = p.CharacterCasing;
                tb.HideSelection = p.HideSelection;
                tb.TextAlign = p.Appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center : p.Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            }
        }

        public override void SelectAll() { if (InnerControl is TextBox tb) tb.SelectAll(); else if (InnerControl is ComboBox cb) cb.SelectAll(); }
        public int SelectionStart { get => (InnerControl as TextBox)?.SelectionStart ?? (InnerControl as ComboBox)?.SelectionStart ?? 0; set { if (InnerControl is TextBox tb) tb.SelectionStart = value; else if (InnerControl is ComboBox cb) cb.SelectionStart = value; } }
        public int SelectionLength { get => (InnerControl as TextBox)?.SelectionLength ?? (InnerControl as ComboBox)?.SelectionLength ?? 0; set { if (InnerControl is TextBox tb) tb.SelectionLength = value; else if (InnerControl is ComboBox cb) cb.SelectionLength = value; } }
        public string SelectedText { get => (InnerControl as TextBox)?.SelectedText ?? (InnerControl as ComboBox)?.SelectedText ?? ""; set { if (InnerControl is TextBox tb) tb.SelectedText = value; else if (InnerControl is ComboBox cb) cb.SelectedText = value; } }
        public void Select(int start, int length) { SelectionStart = start; SelectionLength = length; }
        public void DeselectAll() => SelectionLength = 0;
        public void ScrollToCaret() => (InnerControl as TextBox)?.ScrollToCaret();
        public bool CanUndo => (InnerControl as TextBox)?.CanUndo ?? false;
        public void Undo() => (InnerControl as TextBox)?.Undo();
        public void Copy() => (InnerControl as TextBox)?.Copy();
        public void Paste() => (InnerControl as TextBox)?.Paste();
        public void Cut() => (InnerControl as TextBox)?.Cut();
    }
}
