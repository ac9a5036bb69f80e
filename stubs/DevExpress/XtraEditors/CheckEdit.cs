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
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    /// <summary>A check editor: a WinForms check box whose EditValue follows its check state.</summary>
    public class CheckEdit : CheckBox
    {
        private bool _settingFromValue;
        private object _editValue = false;
        private CheckState _syncedState = CheckState.Unchecked;

        public CheckEdit()
        {
            var def = CreateRepositoryItem();
            var reg = DevExpress.XtraEditors.Registrator.EditorRegistrationInfo.Default.CreateRepositoryItem(EditorTypeName) as RepositoryItemCheckEdit;
            Properties = reg != null && def.GetType().IsInstanceOfType(reg) ? reg : def;
            Properties.OwnerEditObject = this;
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
            LookAndFeel = new UserLookAndFeel(this);
        }

        /// <summary>Editor name; its registered repository item type, if any, makes the Properties.</summary>
        public virtual string EditorTypeName => "CheckEdit";
        protected virtual RepositoryItemCheckEdit CreateRepositoryItem() => new RepositoryItemCheckEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemCheckEdit Properties { get; }
        public UserLookAndFeel LookAndFeel { get; }
        /// <summary>
        /// ToolTip, SuperTip, ToolTipController, ErrorText and BorderStyle are only stored in this
        /// stub; DevExpress shows the tooltip and an error icon, and draws the border, from them.
        /// </summary>
        public string ToolTip { get; set; }
        public IStyleController StyleController { get; set; }
        public bool AutoSizeInLayoutControl { get; set; }
        public object MenuManager { get; set; }
        public DefaultBoolean AllowHtmlTextInToolTip { get; set; }
        /// <summary>The size the check box and its caption need.</summary>
        public Size CalcBestSize() => GetPreferredSize(Size.Empty);
        public SuperToolTip SuperTip { get; set; }
        public ToolTipController ToolTipController { get; set; }
        public bool ReadOnly { get => Properties.ReadOnly; set => Properties.ReadOnly = value; }
        public bool IsModified { get; set; }
        public string ErrorText { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public bool EnterMoveNextControl { get; set; }
        public object OldEditValue { get; private set; }

        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;

        public object EditValue
        {
            get => _editValue;
            set
            {
                _settingFromValue = true;
                try { CheckState = Properties.GetCheckState(value); }
                finally { _settingFromValue = false; }
                if (!Equals(_editValue, value)) { OldEditValue = _editValue; _editValue = value; RaiseEditValueChanged(); }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            if (Properties.ReadOnly) return;
            if (Properties.RadioGroupIndex >= 0 && Checked) { base.OnClick(e); return; }
            base.OnClick(e);
        }

        /// <summary>Takes the check state (changed by the user or by code) as the new EditValue, once per change.</summary>
        private void SyncValueFromState()
        {
            if (_settingFromValue || CheckState == _syncedState) return;
            object newValue = Properties.GetValue(CheckState);
            var changing = new ChangingEventArgs(_editValue, newValue);
            EditValueChanging?.Invoke(this, changing);
            Properties.RaiseEditValueChanging(changing);
            if (changing.Cancel) { _settingFromValue = true; try { CheckState = _syncedState; } finally { _settingFromValue = false; } return; }
            _syncedState = CheckState;
            OldEditValue = _editValue;
            _editValue = newValue;
            IsModified = true;
            RaiseEditValueChanged();
            if (Checked && Properties.RadioGroupIndex >= 0 && Parent != null)
                foreach (var other in Parent.Controls.OfType<CheckEdit>())
                    if (other != this && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex) other.Checked = false;
        }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            SyncValueFromState();
            base.OnCheckStateChanged(e);
            Properties.RaiseCheckStateChanged(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            SyncValueFromState();
            base.OnCheckedChanged(e);
            Properties.RaiseCheckedChanged(e);
        }

        private void RaiseEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            Properties.RaiseEditValueChanged(EventArgs.Empty);
        }

        private void ApplyProperties()
        {
            if (Properties.Caption != null) Text = Properties.Caption;
            ThreeState = Properties.AllowGrayed;
            AutoCheck = !Properties.ReadOnly;
            Properties.Appearance.ApplyTo(this);
        }

        public bool DoValidate() { var e = new CancelEventArgs(); OnValidating(e); return !e.Cancel; }
    }
}
