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
    /// <summary>The button of a button edit opens a folder dialog; the chosen folder becomes the edit's value.</summary>
    public class OpenFolderBehavior : Behavior
    {
        public string Description { get; private set; }
        public static Behavior Create(Type sourceType, bool showIcon, FileIconSize iconSize, Image defaultImage, Image invalidPathImage, CompletionMode mode, string description, DevExpress.Utils.CommonDialogs.FolderBrowserStyle style) => new OpenFolderBehavior { Description = description };
        public static Behavior Create(Type sourceType, bool showIcon, FileIconSize iconSize, Image defaultImage, Image invalidPathImage, CompletionMode mode) => new OpenFolderBehavior();
        protected internal override void Attach(Control control) { if (control is ButtonEdit edit) edit.ButtonClick += OnButtonClick; }
        protected internal override void Detach(Control control) { if (control is ButtonEdit edit) edit.ButtonClick -= OnButtonClick; }
        private void OnButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var edit = (ButtonEdit)sender;
            using (var dialog = new FolderBrowserDialog { Description = Description ?? "", SelectedPath = edit.Text ?? "" })
                if (dialog.ShowDialog(edit.FindForm()) == DialogResult.OK) edit.EditValue = dialog.SelectedPath;
        }
    }
}
