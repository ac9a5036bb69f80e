// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int _maxLength;
        private char _passwordChar;
        private bool _useSystemPasswordChar;
        private CharacterCasing _casing;
        private string _nullValuePrompt;
        public RepositoryItemTextEdit() { MaskSettings = new MaskSettings(Mask); }
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get; }
        public bool UseMaskAsDisplayFormat { get => Mask.UseMaskAsDisplayFormat; set => Mask.UseMaskAsDisplayFormat = value; }
        public int MaxLength { get => _maxLength; set { _maxLength = value; OnPropertiesChanged(); } }
        public char PasswordChar { get => _passwordChar; set { _passwordChar = value; OnPropertiesChanged(); } }
        public bool UseSystemPasswordChar { get => _useSystemPasswordChar; set { _useSystemPasswordChar = value; OnPropertiesChanged(); } }
        public CharacterCasing CharacterCasing { get => _casing; set { _casing = value; OnPropertiesChanged(); } }
        public string NullValuePrompt { get => _nullValuePrompt; set { _nullValuePrompt = value; OnPropertiesChanged(); } }
        public bool NullValuePromptShowForEmptyValue { get; set; }
        public bool ShowNullValuePromptWhenFocused { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        public bool HideSelection { get; set; } = true;
        public HorzAlignment TextAlignment { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public int EditValueChangedDelay { get; set; }
        public object ContextImageOptions { get; set; }
        public override BaseEdit CreateEditor() { var e = new TextEdit(); e.Properties.Assign(this); return e; }
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            // Only the max length, password char, casing, mask type and edit mask are copied here,
            // besides what the base copies; DevExpress copies all of a text item's settings, so
            // the system password char, null-value prompt and the rest do not carry over in this
            // stub.
            if (item is RepositoryItemTextEdit t) { _maxLength = t._maxLength; _passwordChar = t._passwordChar; _casing = t._casing; Mask.MaskType = t.Mask.MaskType; Mask.EditMask = t.Mask.EditMask; }
        }
    }
}
