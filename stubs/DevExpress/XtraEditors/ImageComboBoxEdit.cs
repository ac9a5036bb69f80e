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
    /// <summary>A combo box of value/description items.</summary>
    public class ImageComboBoxEdit : ComboBoxEdit
    {
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemImageComboBox();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemImageComboBox Properties => (RepositoryItemImageComboBox)base.Properties;
        protected override string ItemText(object item) => item is ImageComboBoxItem i ? i.Description ?? Convert.ToString(i.Value) : base.ItemText(item);
        public new ImageComboBoxItem SelectedItem { get { int i = SelectedIndex; return i >= 0 ? Properties.Items[i] : null; } set => EditValue = value?.Value; }
        public new int SelectedIndex { get => IndexOfValue(EditValue); set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null; }
    }
}
