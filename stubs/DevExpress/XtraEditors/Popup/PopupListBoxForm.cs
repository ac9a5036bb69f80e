// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>The list a combo box drops down. The combo box here drops down its WinForms list, so this form only carries the items (its Properties are the edit's).</summary>
    public class PopupListBoxForm : PopupBaseForm
    {
        public PopupListBoxForm(ComboBoxEdit ownerEdit) : base(ownerEdit) { }
        public new ComboBoxEdit OwnerEdit => (ComboBoxEdit)base.OwnerEdit;
        public RepositoryItemComboBox Properties => OwnerEdit.Properties;
        /// <summary>The list the form shows.</summary>
        public ListBoxControl ListBox { get; } = new ListBoxControl();
    }
}
