// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.Utils.Behaviors.Common
{
    /// <summary>The button of a button edit opens a file dialog; the chosen file becomes the edit's value.</summary>
    public class OpenFileBehavior : Behavior
    {
        public string Filter { get; private set; }
        public static Behavior Create(Type sourceType, bool showIcon, FileIconSize iconSize, Image defaultImage, Image invalidPathImage, CompletionMode mode, string description, string filter, DevExpress.Utils.CommonDialogs.FileBrowserStyle style) => new OpenFileBehavior { Filter = filter };
        protected internal override void Attach(Control control) { if (control is ButtonEdit edit) edit.ButtonClick += OnButtonClick; }
        protected internal override void Detach(Control control) { if (control is ButtonEdit edit) edit.ButtonClick -= OnButtonClick; }
        private void OnButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var edit = (ButtonEdit)sender;
            using (var dialog = new OpenFileDialog { Filter = Filter ?? "", FileName = edit.Text ?? "" })
                if (dialog.ShowDialog(edit.FindForm()) == DialogResult.OK) edit.EditValue = dialog.FileName;
        }
    }
}
