// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Filtering;
using DevExpress.Data.Filtering;

namespace DevExpress.XtraFilterEditor
{
    /// <summary>Edits a filter criteria as text: the text becomes FilterString when it parses and names only the source's fields.</summary>
    public class FilterEditorControl : XtraUserControl
    {
        private readonly MemoEdit _text = new MemoEdit { Dock = DockStyle.Fill };
        private readonly LabelControl _error = new LabelControl { Dock = DockStyle.Bottom, AutoSizeMode = LabelAutoSizeMode.Vertical, ForeColor = Color.Firebrick };
        private string _filter = "";
        private bool _setting;

        public FilterEditorControl()
        {
            Size = new Size(300, 150);
            Controls.Add(_text);
            Controls.Add(_error);
            _text.EditValueChanged += (s, e) => OnTextEdited();
        }

        public object SourceControl { get; set; }
        /// <summary>
        /// This BorderStyle is only stored and changes nothing drawn, unlike the real control's
        /// border.
        /// </summary>
        public new DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        /// <summary>Set when the user edited the filter text; the owner resets it.</summary>
        public bool IsModified { get; set; }
        public DevExpress.XtraEditors.FilterControlAllowAggregateEditing AllowAggregateEditing { get; set; }
        public FilterColumnCollection FilterColumns { get; } = new FilterColumnCollection();
        /// <summary>
        /// ViewMode and ActiveView are only stored. This stub always shows one text box, while the
        /// real control switches between a visual criteria tree and a text editor according to
        /// them.
        /// </summary>
        public FilterEditorViewMode ViewMode { get; set; }
        public FilterEditorActiveView ActiveView { get; set; }
        public FilterEditorActiveView FilterEditorActiveView { get => ActiveView; set => ActiveView = value; }
        /// <summary>
        /// These display options and the appearance colors below are only stored. The real control
        /// applies them to its visual tree of conditions.
        /// </summary>
        public bool ShowOperandTypeIcon { get; set; }
        public bool ShowIsNullOperatorsForStrings { get; set; }
        public bool ShowGroupCommandsIcon { get; set; }
        public bool UseMenuForOperandsAndOperators { get; set; }
        public int NodeSeparatorHeight { get; set; }
        public Color AppearanceValueColor { get; set; }
        public Color AppearanceOperatorColor { get; set; }
        public Color AppearanceGroupOperatorColor { get; set; }
        public Color AppearanceFieldNameColor { get; set; }
        public Color AppearanceEmptyValueColor { get; set; }
        public bool ReadOnly { get => _text.Properties.ReadOnly; set => _text.Properties.ReadOnly = value; }
        public event FilterChangedEventHandler FilterChanged;
        public event FilterTextChangedEventHandler FilterTextChanged;
        /// <summary>
        /// PopupMenuShowing is never raised in this stub.
        /// </summary>
        public event EventHandler PopupMenuShowing;

        public string FilterString
        {
            get => _filter;
            set { _filter = value ?? ""; _setting = true; try { _text.Text = _filter; _error.Text = ""; } finally { _setting = false; } }
        }
        public CriteriaOperator FilterCriteria { get => CriteriaOperator.TryParse(_filter); set => FilterString = value?.ToString(); }

        /// <summary>The fields the filter may name: the source's columns, else FilterColumns.</summary>
        public IEnumerable<string> FieldNames => (SourceControl as IFilteredComponent)?.CreateFilterColumnCollection().OfType<FilterColumn>().Select(c => c.FieldName) ?? FilterColumns.Select(c => c.FieldName);

        /// <summary>The filter control inside the editor: here the editor itself.</summary>
        public FilterEditorControl FilterControl => this;

        /// <summary>Takes the typed text as the filter, as if the user had confirmed it.</summary>
        public void ApplyFilter()
        {
            if ((_text.Text ?? "") != _filter) OnTextEdited();
        }

        /// <summary>Raises FilterTextChanged for the current filter text.</summary>
        protected void RaiseFilterTextChanged()
        {
            FilterTextChanged?.Invoke(this, new FilterTextChangedEventArgs(_filter, true));
        }

        private void OnTextEdited()
        {
            if (_setting) return;
            IsModified = true;
            string text = _text.Text ?? "";
            string error = null;
            try
            {
                var criteria = CriteriaOperator.Parse(text);
                var fields = FieldNames.ToList();
                var unknown = fields.Count == 0 ? null : Names(criteria).FirstOrDefault(n => !fields.Contains(n, StringComparer.OrdinalIgnoreCase));
                if (unknown != null) error = "The field '" + unknown + "' doesn't exist.";
            }
            catch (CriteriaParserException ex) { error = ex.Message; }
            _error.Text = error ?? "";
            FilterTextChanged?.Invoke(this, new FilterTextChangedEventArgs(text, error == null));
            if (error != null) return;
            _filter = text;
            FilterChanged?.Invoke(this, new FilterChangedEventArgs(FilterChangedAction.ExpressionChanged, null));
        }

        private static IEnumerable<string> Names(CriteriaOperator op)
        {
            switch (op)
            {
                case OperandProperty p: yield return p.PropertyName; break;
                case BinaryOperator b: foreach (var n in Names(b.LeftOperand).Concat(Names(b.RightOperand))) yield return n; break;
                case UnaryOperator u: foreach (var n in Names(u.Operand)) yield return n; break;
                case GroupOperator g: foreach (var n in g.Operands.SelectMany(Names)) yield return n; break;
                case FunctionOperator f: foreach (var n in f.Operands.SelectMany(Names)) yield return n; break;
                case InOperator i: foreach (var n in Names(i.LeftOperand).Concat(i.Operands.SelectMany(Names))) yield return n; break;
                case BetweenOperator bt: foreach (var n in Names(bt.TestExpression).Concat(Names(bt.BeginExpression)).Concat(Names(bt.EndExpression))) yield return n; break;
            }
        }
    }
}
