// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;

namespace DevExpress.DataAccess.UI.ExpressionEditor
{
    /// <summary>The dialog around an expression editor control; Ok is raised when its OK button is clicked.</summary>
    public class ExpressionEditorView : XtraForm
    {
        private readonly ExpressionEditorControl _control;

        public ExpressionEditorView(UserLookAndFeel lookAndFeel, ExpressionEditorControl control)
        {
            _control = control;
            Text = "Expression Editor";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(680, 460);
            if (lookAndFeel != null) LookAndFeel.Assign(lookAndFeel);
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            control.OkButton.Click += (s, e) => { if (_control.ValidateExpression()) Ok?.Invoke(this, EventArgs.Empty); };
            control.CancelButton.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            CancelButton = control.CancelButton;
        }

        public event EventHandler Ok;
        public ExpressionEditorControl Control => _control;
        public string ExpressionString { get => _control.Expression; set => _control.Expression = value; }
        public void SyncDocumentation() => _control.SyncDocumentation();
        protected override void OnLoad(EventArgs e) { base.OnLoad(e); _control.SyncDocumentation(); }
    }
}
