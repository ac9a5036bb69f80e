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
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor, shared by a standalone edit (its Properties) and by grid/tree columns.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _readOnly;
        private int _lock;
        public RepositoryItem()
        {
            Appearance = new AppearanceObject(); Appearance.Changed += (s, e) => OnPropertiesChanged();
            AppearanceDisabled = new AppearanceObject(); AppearanceFocused = new AppearanceObject(); AppearanceReadOnly = new AppearanceObject();
            DisplayFormat = new FormatInfo(); EditFormat = new FormatInfo();
            LookAndFeel = new UserLookAndFeel(this);
        }

        /// <summary>Raised when a setting that the owner edit shows changes.</summary>
        public event EventHandler PropertiesChanged;
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler Click;
        public event KeyEventHandler KeyDown;
        public event KeyPressEventHandler KeyPress;
        public event EventHandler Enter;
        public event EventHandler Leave;
        public event CancelEventHandler Validating;
        public event ConvertEditValueEventHandler ParseEditValue;
        public event CustomDisplayTextEventHandler CustomDisplayText;

        public BaseEdit OwnerEdit { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool ReadOnly { get => _readOnly; set { _readOnly = value; OnPropertiesChanged(); } }
        /// <summary>Whether the edit that uses these settings takes input.</summary>
        public bool Enabled { get; set; } = true;
        public bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public bool AllowMouseWheel { get; set; } = true;
        public bool AllowHtmlDraw { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public string NullText { get; set; } = "";
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; }
        public AppearanceObject AppearanceDisabled { get; }
        public AppearanceObject AppearanceFocused { get; }
        public AppearanceObject AppearanceReadOnly { get; }
        public FormatInfo DisplayFormat { get; }
        public FormatInfo EditFormat { get; }
        public UserLookAndFeel LookAndFeel { get; }
        public virtual string EditorTypeName => GetType().Name.Replace("RepositoryItem", "");
        public bool IsLockUpdate => _lock > 0;

        public void BeginInit() => _lock++;
        public void EndInit() { if (--_lock <= 0) { _lock = 0; OnPropertiesChanged(); } }
        public void BeginUpdate() => _lock++;
        public void EndUpdate() => EndInit();
        public void CancelUpdate() { if (_lock > 0) _lock--; }

        /// <summary>The text shown for a value.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            string text = editValue == null || editValue == DBNull.Value ? NullText : DisplayFormat.GetDisplayText(editValue);
            if (CustomDisplayText != null) { var e = new CustomDisplayTextEventArgs(editValue, text); CustomDisplayText(this, e); text = e.DisplayText; }
            return text;
        }

        public virtual void Assign(RepositoryItem item)
        {
            if (item == null) return;
            // Only ReadOnly, AutoHeight, NullText, Name, Appearance and the display format's type
            // and string are copied. The DevExpress Assign also copies the item's other settings,
            // so here EditFormat, AllowNullInput and the other appearances keep the values they
            // already had.
            _readOnly = item._readOnly; AutoHeight = item.AutoHeight; NullText = item.NullText; Name = item.Name;
            Appearance.Assign(item.Appearance);
            DisplayFormat.FormatType = item.DisplayFormat.FormatType; DisplayFormat.FormatString = item.DisplayFormat.FormatString;
            EditValueChanged += (s, e) => item.EditValueChanged?.Invoke(s, e);
        }

        /// <summary>A new standalone editor with these settings.</summary>
        public virtual BaseEdit CreateEditor() => new TextEdit();

        /// <summary>Turns the text typed into an edit into its value, through ParseEditValue when a handler is set.</summary>
        public virtual object ParseText(object value)
        {
            if (ParseEditValue == null) return value;
            var e = new ConvertEditValueEventArgs(value);
            ParseEditValue(this, e);
            return e.Value;
        }

        public void RaiseEditValueChanged(EventArgs e) => EditValueChanged?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseEditValueChanging(ChangingEventArgs e) => EditValueChanging?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseClick(EventArgs e) => Click?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseKeyPress(KeyPressEventArgs e) => KeyPress?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseEnter(EventArgs e) => Enter?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseLeave(EventArgs e) => Leave?.Invoke(OwnerEdit ?? (object)this, e);
        public void RaiseValidating(CancelEventArgs e) => Validating?.Invoke(OwnerEdit ?? (object)this, e);

        protected internal void OnPropertiesChanged() { if (_lock == 0) PropertiesChanged?.Invoke(this, EventArgs.Empty); }
    }
}
