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
    /// <summary>A one-line text edit whose popup edits the whole text in a larger text box.</summary>
    public class MemoExEdit : PopupBaseEdit
    {
        private Form _popup;
        private TextBox _memo;
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoExEdit();
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;
        protected override void OpenPopupCore()
        {
            _memo = new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = Text, ScrollBars = Properties.ScrollBars, WordWrap = Properties.WordWrap, ReadOnly = Properties.ReadOnly };
            _popup = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Location = PointToScreen(new Point(0, Height)), Size = new Size(Math.Max(Width, 250), 150) };
            _popup.Controls.Add(_memo);
            _popup.Deactivate += (s, e) => ClosePopup();
            _popup.Show(FindForm());
        }
        protected override object ClosePopupCore(DevExpress.XtraEditors.Controls.PopupCloseMode mode)
        {
            object value = mode == DevExpress.XtraEditors.Controls.PopupCloseMode.Cancel || _memo == null ? EditValue : _memo.Text;
            _popup?.Dispose(); _popup = null; _memo = null;
            return value;
        }
    }
}
