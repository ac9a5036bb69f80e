/*
 * Embeds the DevExpress expression editor in an ordinary panel so it can sit inside another form's
 * layout. The constructor builds an ExpressionPanelControl with a fresh editor context, wraps it
 * in an ExpressionEditorView docked to fill, adds the view to Controls, and only then initializes
 * the control and subscribes to its validation event. Validation travels from the editor
 * controller through ExpressionPanelControl.ExpressionValidated to this panel's own
 * ExpressionValidated, which carries no details; callers then read HasErrors or ExpressionString.
 * SetColumns replaces the field list the editor offers. Disable switches off the view, the control
 * and every child of its layout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.DataAccess.Native.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.XtraEditors;
using ColumnInfo = DevExpress.Data.Controls.ExpressionEditor.ColumnInfo;

namespace FenroNor.DevExpressUtils
{
    [System.ComponentModel.ToolboxItem(true)]
    [System.ComponentModel.DesignerCategory("")]
    public class ExpressionPanel : PanelControl
    {
        readonly ExpressionPanelControl _expressionPanelControl;
        readonly ExpressionEditorView _expressionEditorView;

        /// <summary>
        /// Initialize runs after the view is created and added; it removes the layout's buttons and
        /// hooks the controller's validation event.
        /// </summary>
        public ExpressionPanel()
        {
            BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;

            _expressionPanelControl = CreateExpressionPanelControl();
            _expressionEditorView = CreateExpressionEditorView(_expressionPanelControl);
            
            Controls.Add(_expressionEditorView);

            _expressionPanelControl.Initialize();

            _expressionPanelControl.ExpressionValidated += (sender, args) => OnExpressionValidated();
        }

        public string ExpressionString
        {
            // Returns null, not the typed text, while the control reports any errors, so callers
            // can treat null as "not usable".
            get => HasErrors ? null : _expressionEditorView.ExpressionString;
            set
            {
                _expressionEditorView.ExpressionString = value;
                // Refreshes the view's documentation after the text is replaced.
                _expressionEditorView.SyncDocumentation();
            }
        }

        public bool HasErrors => _expressionPanelControl.Errors.Count > 0;

        /// <summary>
        /// Replaces the columns in the editor context. The list is cleared first, so passing null
        /// leaves no columns at all, and that path returns before SyncDocumentation.
        /// </summary>
        public void SetColumns(List<ExpressionColumnInfo> columns)
        {
            _expressionPanelControl.Context.Columns.Clear();

            if (columns == null)
                return;

            foreach (var col in columns)
            {
                // Each entry's DisplayName becomes the name the editor shows and accepts, so
                // expressions refer to columns by display name.
                var c = new ColumnInfo()
                {
                    Name = col.DisplayName,
                    Type = col.Type,
                    Description = col.Description
                };
                
                _expressionPanelControl.Context.Columns.Add(c);
            }
            
            _expressionEditorView.SyncDocumentation();
        }

        /// <summary>
        /// Raised with EventArgs.Empty on every validation pass, whether or not errors were found.
        /// </summary>
        public event EventHandler ExpressionValidated;

        public void Disable()
        {
            _expressionPanelControl.Enabled = false;
            _expressionEditorView.Enabled = false;
            _expressionPanelControl.Disable();
        }

        static ExpressionPanelControl CreateExpressionPanelControl() => new ExpressionPanelControl { Context = ExpressionEditorContextHelperUI.CreateContext() };

        /// <summary>
        /// TopLevel must be false for the form-based view to be added as a child control; the
        /// 8-pixel bottom padding leaves a gap under the editor.
        /// </summary>
        static ExpressionEditorView CreateExpressionEditorView(ExpressionEditorControl expressionEditorControl) => new ExpressionEditorView(expressionEditorControl.LookAndFeel, expressionEditorControl)
        {
            Dock = DockStyle.Fill,
            TopLevel = false,
            Visible = true,
            FormBorderStyle = FormBorderStyle.None,
            Padding = new Padding(0, 0, 0, 8)
        };

        protected virtual void OnExpressionValidated()
        {
            ExpressionValidated?.Invoke(this, EventArgs.Empty);
        }
    }
}
