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

namespace DevExpress.XtraEditors
{
    /// <summary>Base of the value editors: a container control over one WinForms control (the inner control), holding EditValue and the Properties.</summary>
    public class BaseEdit : BaseControl
    {
        private static readonly ErrorProvider _errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private readonly RepositoryItem _properties;
        private object _editValue;
        private string _errorText = "";
        private bool _updatingInner;

        public BaseEdit()
        {
            var def = CreateRepositoryItem();
            var reg = DevExpress.XtraEditors.Registrator.EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName);
            _properties = reg != null && def.GetType().IsInstanceOfType(reg) ? reg : def;
            _properties.OwnerEdit = this;
            _properties.PropertiesChanged += (s, e) => ApplyProperties();
            InnerControl = CreateInnerControl();
            if (InnerControl != null)
            {
                InnerControl.Dock = DockStyle.Fill;
                Controls.Add(InnerControl);
                InnerControl.KeyDown += (s, e) => { OnKeyDown(e); _properties.RaiseKeyDown(e); };
                InnerControl.KeyUp += (s, e) => OnKeyUp(e);
                InnerControl.KeyPress += (s, e) => { OnKeyPress(e); _properties.RaiseKeyPress(e); };
                InnerControl.Click += (s, e) => { OnClick(e); _properties.RaiseClick(e); };
                InnerControl.DoubleClick += (s, e) => OnDoubleClick(e);
                InnerControl.MouseDown += (s, e) => OnMouseDown(e);
                InnerControl.MouseUp += (s, e) => OnMouseUp(e);
                InnerControl.MouseMove += (s, e) => OnMouseMove(e);
                InnerControl.MouseEnter += (s, e) => OnMouseEnter(e);
                InnerControl.MouseLeave += (s, e) => OnMouseLeave(e);
                // Mono sizes a multi-line text box to one line when its handle is made: lay it out again then.
                InnerControl.HandleCreated += (s, e) => { if (InnerControl.Dock == DockStyle.Fill) { InnerControl.Dock = DockStyle.None; InnerControl.Dock = DockStyle.Fill; } };
            }
            Size = new Size(100, 20);
        }

        /// <summary>The WinForms control that shows and edits the value.</summary>
        protected internal Control InnerControl { get; }
        protected virtual Control CreateInnerControl() => null;
        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => _properties;
        public virtual string EditorTypeName => GetType().Name;

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event ConvertEditValueEventHandler FormatEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;
        public new event EventHandler TextChanged;

        public virtual object EditValue
        {
            get => _editValue;
            set => SetEditValue(value, false);
        }

        public object OldEditValue { get; private set; }
        public bool IsModified { get; set; }
        public bool ReadOnly { get => _properties.ReadOnly; set => _properties.ReadOnly = value; }
        public bool EnterMoveNextControl { get; set; }
        /// <summary>
        /// BorderStyle is only stored; the inner control keeps its own border, while DevExpress
        /// draws the editor border in the chosen style.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public bool InplaceType { get; set; }
        public new bool Focused => ContainsFocus;
        public bool IsEditorActive => ContainsFocus;
        public virtual bool CausesValidationOnEnter { get; set; }

        public string ErrorText
        {
            get => _errorText;
            set { _errorText = value ?? ""; _errors.SetError(this, _errorText); }
        }
        /// <summary>
        /// ErrorIconAlignment and ErrorImage are only stored; the icon comes from the ErrorProvider
        /// shared by all editors, at its default place, unlike DevExpress, which draws the chosen
        /// image inside the editor at the chosen side.
        /// </summary>
        public ErrorIconAlignment ErrorIconAlignment { get; set; }
        public Image ErrorImage { get; set; }

        public override string Text
        {
            get => InnerControl != null ? InnerControl.Text : base.Text;
            set { if (InnerControl != null) InnerControl.Text = value; else base.Text = value; }
        }

        /// <summary>Sets the value, raising EditValueChanging (cancellable) and EditValueChanged.</summary>
        protected void SetEditValue(object value, bool fromInner)
        {
            if (Equals(_editValue, value)) { if (!fromInner) UpdateInnerFromValue(); return; }
            var changing = new ChangingEventArgs(_editValue, value);
            EditValueChanging?.Invoke(this, changing);
            _properties.RaiseEditValueChanging(changing);
            if (changing.Cancel) { UpdateInnerFromValue(); return; }
            OldEditValue = _editValue;
            _editValue = changing.NewValue;
            if (fromInner) IsModified = true;
            if (!fromInner || !Equals(value, changing.NewValue)) UpdateInnerFromValue();
            OnEditValueChanged();
        }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            _properties.RaiseEditValueChanged(EventArgs.Empty);
        }

        protected void RaiseTextChanged() { base.OnTextChanged(EventArgs.Empty); TextChanged?.Invoke(this, EventArgs.Empty); }

        /// <summary>Shows the current value in the inner control.</summary>
        protected void UpdateInnerFromValue()
        {
            if (_updatingInner) return;
            _updatingInner = true;
            try { ShowValue(_editValue); }
            finally { _updatingInner = false; }
        }

        protected bool UpdatingInner => _updatingInner;
        protected virtual void ShowValue(object value) { if (InnerControl != null) InnerControl.Text = GetDisplayText(value); }

        /// <summary>The text shown for a value (CustomDisplayText may change it).</summary>
        public virtual string GetDisplayText(object value)
        {
            string text = _properties.GetDisplayText(value);
            if (CustomDisplayText != null) { var e = new CustomDisplayTextEventArgs(value, text); CustomDisplayText(this, e); text = e.DisplayText; }
            return text;
        }

        protected object ParseText(object text)
        {
            object v = _properties.ParseText(text);
            if (ParseEditValue != null) { var e = new ConvertEditValueEventArgs(v); ParseEditValue(this, e); v = e.Value; }
            return v;
        }

        /// <summary>Re-applies Properties (read-only, appearance, …) to the inner control.</summary>
        protected virtual void ApplyProperties()
        {
            _properties.Appearance.ApplyTo(this);
            if (InnerControl != null) _properties.Appearance.ApplyTo(InnerControl);
        }

        public bool DoValidate() { var e = new CancelEventArgs(); OnValidating(e); _properties.RaiseValidating(e); if (!e.Cancel) OnValidated(EventArgs.Empty); return !e.Cancel; }
        /// <summary>
        /// closeMode is ignored.
        /// </summary>
        public bool DoValidate(PopupCloseMode closeMode) => DoValidate();
        public virtual void SelectAll() { }
        public virtual void Reset() { EditValue = null; }
        /// <summary>
        /// Only this editor's key-down handling runs, so the key never reaches the inner control
        /// and no text is typed; DevExpress processes the key as if pressed in the editor.
        /// </summary>
        public void SendKey(KeyEventArgs e) => OnKeyDown(e);
        public virtual void RefreshEditValue() => UpdateInnerFromValue();
        public new bool Focus() => InnerControl != null && InnerControl.CanFocus ? InnerControl.Focus() : base.Focus();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            ApplyProperties();
            UpdateInnerFromValue();
        }
        protected override void OnEnter(EventArgs e) { base.OnEnter(e); _properties.RaiseEnter(e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); _properties.RaiseLeave(e); }
        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); if (InnerControl != null && InnerControl.CanFocus) InnerControl.Focus(); }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && EnterMoveNextControl && e.KeyCode == Keys.Enter) { Parent?.SelectNextControl(this, true, true, true, true); e.Handled = true; }
        }
    }
}
