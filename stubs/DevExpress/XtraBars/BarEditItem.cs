// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>An editor on a bar, hosted in a WinForms tool strip.</summary>
    public class BarEditItem : BarItem
    {
        private object _editValue;
        private RepositoryItem _edit;
        public RepositoryItem Edit { get => _edit; set { _edit = value; } }
        public int EditWidth { get; set; } = 100;
        public int EditHeight { get; set; }
        /// <summary>
        /// AutoFillWidth and EditHeight are stored but never applied in this stub, unlike
        /// DevExpress, where AutoFillWidth stretches the editor across the free width of its bar.
        /// </summary>
        public bool AutoFillWidth { get; set; }
        public object EditValue { get => _editValue; set { if (Equals(_editValue, value)) return; _editValue = value; foreach (var v in Views.OfType<ToolStripControlHost>()) if (v.Control is BaseEdit be) be.EditValue = value; EditValueChanged?.Invoke(this, EventArgs.Empty); } }
        public event EventHandler EditValueChanged;
        /// <summary>
        /// ShowingEditor, ShownEditor and HiddenEditor are never raised in this stub, unlike
        /// DevExpress, which raises them as the in-place editor opens and closes.
        /// </summary>
        public event EventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        protected override ToolStripItem CreateViewCore(BarItemLink link, bool inMenu)
        {
            var editor = _edit?.CreateEditor() ?? new TextEdit();
            editor.Width = EditWidth;
            editor.EditValue = _editValue;
            editor.EditValueChanged += (s, e) => EditValue = editor.EditValue;
            return new ToolStripControlHost(editor) { AutoSize = false, Width = EditWidth };
        }
        protected override void UpdateView(ToolStripItem v) { v.Enabled = Enabled; v.Visible = Visibility != BarItemVisibility.Never; v.ToolTipText = Hint; }
    }
}
