// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.Data.Controls.ExpressionEditor;
using DevExpress.DataAccess.Native.ExpressionEditor;

namespace DevExpress.DataAccess.UI.ExpressionEditor
{
    /// <summary>The expression editor: the expression text, lists of columns, functions, operators and constants to insert, their description, and OK / Cancel.</summary>
    public class ExpressionEditorControl : XtraUserControl
    {
        private readonly LayoutControl _layout = new LayoutControl { Dock = DockStyle.Fill, Name = "layoutControl" };
        private readonly MemoEdit _text = new MemoEdit { Name = "expressionMemo", Dock = DockStyle.Fill };
        private readonly ListBox _categories = new ListBox { Name = "categoriesList", IntegralHeight = false };
        private readonly ListBox _items = new ListBox { Name = "itemsList", IntegralHeight = false };
        private readonly LabelControl _description = new LabelControl { Name = "descriptionLabel", AutoSizeMode = LabelAutoSizeMode.None, AutoSize = false };
        private readonly LabelControl _errors = new LabelControl { Name = "errorsLabel", AutoSizeMode = LabelAutoSizeMode.None, AutoSize = false, ForeColor = Color.Firebrick };
        private ExpressionEditorContext _context = new ExpressionEditorContext();

        public ExpressionEditorControl()
        {
            Size = new Size(640, 420);
            Controller = new ExpressionEditorController();
            OkButton = new SimpleButton { Name = "okButton", Text = "OK", Size = new Size(80, 24) };
            CancelButton = new SimpleButton { Name = "cancelButton", Text = "Cancel", Size = new Size(80, 24), DialogResult = DialogResult.Cancel };
            _categories.Items.AddRange(new object[] { "Columns", "Functions", "Operators", "Constants" });
            _categories.SelectedIndexChanged += (s, e) => FillItems();
            _items.SelectedIndexChanged += (s, e) => ShowDescription();
            _items.DoubleClick += (s, e) => InsertSelected();
            _text.EditValueChanged += (s, e) => ValidateExpression();
            _layout.Controls.AddRange(new Control[] { _text, _categories, _items, _description, _errors, OkButton, CancelButton });
            _layout.Resize += (s, e) => ArrangeLayout();
            Controls.Add(_layout);
            ArrangeLayout();
        }

        public ExpressionEditorController Controller { get; }
        /// <summary>The layout control holding the editor's controls (the buttons among them).</summary>
        public new IStyleController StyleController => _layout;
        public SimpleButton OkButton { get; }
        public SimpleButton CancelButton { get; }
        public List<string> Errors => Controller.Errors;
        public ExpressionEditorContext Context { get => _context; set { _context = value ?? new ExpressionEditorContext(); SyncDocumentation(); } }
        public string Expression { get => _text.Text; set => _text.Text = value ?? ""; }

        /// <summary>Checks the expression and shows its errors; OK stays enabled only for a valid one.</summary>
        public bool ValidateExpression()
        {
            bool ok = Controller.Validate(Expression, _context);
            _errors.Text = string.Join(Environment.NewLine, Errors);
            OkButton.Enabled = ok;
            return ok;
        }

        /// <summary>Refreshes the lists from the context.</summary>
        public void SyncDocumentation()
        {
            if (_categories.SelectedIndex < 0) _categories.SelectedIndex = 0; else FillItems();
            ValidateExpression();
        }

        private void FillItems()
        {
            _items.BeginUpdate();
            _items.Items.Clear();
            switch (_categories.SelectedIndex)
            {
                case 0: foreach (var c in _context.Columns) _items.Items.Add(c); break;
                case 1: foreach (var f in _context.Functions.OrderBy(f => f.Category).ThenBy(f => f.Name)) _items.Items.Add(f); break;
                case 2: foreach (var f in _context.Operators) _items.Items.Add(f); break;
                case 3: foreach (var f in _context.Constants) _items.Items.Add(f); break;
            }
            _items.EndUpdate();
            _description.Text = "";
        }

        private void ShowDescription()
        {
            var item = _items.SelectedItem;
            if (item is ColumnInfo c) _description.Text = "[" + c.Name + "]" + (c.Type != null ? "  (" + c.Type.Name + ")" : "") + Environment.NewLine + c.Description;
            else if (item is FunctionInfo f) _description.Text = f.Name + (string.IsNullOrEmpty(f.Category) ? "" : "  —  " + f.Category) + Environment.NewLine + f.Description + (string.IsNullOrEmpty(f.UsageSample) ? "" : Environment.NewLine + f.UsageSample);
        }

        /// <summary>Inserts the selected column, function, operator or constant at the caret.</summary>
        public void InsertSelected()
        {
            var item = _items.SelectedItem;
            string text = item is ColumnInfo c ? "[" + c.Name + "]" : item is FunctionInfo f ? f.InsertText : null;
            if (text == null) return;
            int start = _text.SelectionStart;
            _text.SelectedText = text;
            if (item is FunctionInfo fi && fi.CaretOffset > 0 && fi.CaretOffset <= text.Length) _text.SelectionStart = start + fi.CaretOffset;
            _text.Focus();
        }

        private void ArrangeLayout()
        {
            int w = Math.Max(200, _layout.ClientSize.Width), h = Math.Max(200, _layout.ClientSize.Height), pad = 6;
            int textH = (h - 3 * pad - 24) * 2 / 5;
            _text.Dock = DockStyle.None;
            _text.SetBounds(pad, pad, w - 2 * pad, textH);
            int listsTop = textH + 2 * pad, listsH = h - listsTop - 2 * pad - 24 - 40;
            int col = (w - 4 * pad) / 3;
            _categories.SetBounds(pad, listsTop, col / 2, listsH);
            _items.SetBounds(2 * pad + col / 2, listsTop, col + col / 2, listsH);
            _description.SetBounds(3 * pad + 2 * col, listsTop, w - 4 * pad - 2 * col, listsH);
            _errors.SetBounds(pad, listsTop + listsH + pad, w - 2 * pad, 40);
            CancelButton.Location = new Point(w - pad - CancelButton.Width, h - pad - CancelButton.Height);
            OkButton.Location = new Point(CancelButton.Left - pad - OkButton.Width, CancelButton.Top);
        }
    }
}
