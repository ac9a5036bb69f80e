// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>A colour editor: its popup is the WinForms colour dialog.</summary>
    public class ColorEdit : PopupBaseEdit
    {
        /// <summary>
        /// Picks a colour in a modal WinForms colour dialog and hands it back through a queued
        /// ClosePopup; DevExpress instead drops down a palette with Custom, Web and System tabs.
        /// </summary>
        private object _picked;
        public ColorEdit() { Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor; }
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemColorEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemColorEdit Properties => (RepositoryItemColorEdit)base.Properties;
        public Color Color { get => EditValue is Color c ? c : EditValue is int i ? Color.FromArgb(i) : Color.Empty; set => EditValue = Properties.StoreColorAsInteger ? (object)value.ToArgb() : value; }
        protected override void OpenPopupCore()
        {
            using (var dialog = new ColorDialog { Color = Color })
                _picked = dialog.ShowDialog(FindForm()) == DialogResult.OK ? (Properties.StoreColorAsInteger ? (object)dialog.Color.ToArgb() : dialog.Color) : EditValue;
            BeginInvoke(new Action(ClosePopup));
        }
        protected override object ClosePopupCore(DevExpress.XtraEditors.Controls.PopupCloseMode mode) => mode == DevExpress.XtraEditors.Controls.PopupCloseMode.Cancel ? EditValue : _picked ?? EditValue;
    }
}
