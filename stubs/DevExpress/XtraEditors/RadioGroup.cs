// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    /// <summary>A group of radio buttons over a WinForms panel; its value is the chosen item's value.</summary>
    public class RadioGroup : BaseEdit
    {
        private bool _building;
        protected override Control CreateInnerControl() => new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = true, AutoScroll = true };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemRadioGroup();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemRadioGroup Properties => (RepositoryItemRadioGroup)base.Properties;
        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex { get => Properties.Items.GetItemIndexByValue(EditValue); set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }
        public override string Text { get => Properties.GetDisplayText(EditValue); set { } }
        private FlowLayoutPanel Panel => (FlowLayoutPanel)InnerControl;
        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            _building = true;
            try
            {
                Panel.Controls.Clear();
                // Columns only switches the flow direction here, and the panel then wraps items by
                // its width. DevExpress lays the items out in exactly the number of columns that
                // Columns gives.
                Panel.FlowDirection = Properties.ItemsLayout == RadioGroupItemsLayout.Flow || Properties.Columns > 1 ? FlowDirection.LeftToRight : FlowDirection.TopDown;
                foreach (var item in Properties.Items)
                {
                    var rb = new RadioButton { Text = item.Description, Enabled = item.Enabled && !Properties.ReadOnly, AutoSize = true, Tag = item, Checked = Equals(item.Value, EditValue) };
                    rb.CheckedChanged += (s, e) => { if (!_building && rb.Checked) SetEditValue(((RadioGroupItem)rb.Tag).Value, true); };
                    Panel.Controls.Add(rb);
                }
            }
            finally { _building = false; }
        }
        protected override void ShowValue(object value)
        {
            _building = true;
            try { foreach (RadioButton rb in Panel.Controls.OfType<RadioButton>()) rb.Checked = Equals(((RadioGroupItem)rb.Tag).Value, value); }
            finally { _building = false; }
        }
        protected override void OnEditValueChanged() { base.OnEditValueChanged(); SelectedIndexChanged?.Invoke(this, EventArgs.Empty); }
    }
}
