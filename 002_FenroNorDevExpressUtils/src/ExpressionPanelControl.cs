/*
 * Adapts the DevExpress expression editor control for embedding: it removes the built-in buttons
 * and re-raises the controller's validation event as its own. Initialize must be called after
 * construction, and it expects StyleController to be a LayoutControl, or the cast throws
 * InvalidCastException. Calling Initialize twice would subscribe twice and raise
 * ExpressionValidated twice per validation. Disable uses the same layout lookup to switch off
 * every child control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.DataAccess.Native.ExpressionEditor;
using DevExpress.DataAccess.UI.ExpressionEditor;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace FenroNor.DevExpressUtils
{
    public sealed class ExpressionPanelControl : ExpressionEditorControl
    {
        /// <summary>
        /// Handler for the controller event; it forwards the same event arguments unchanged to this
        /// control's subscribers.
        /// </summary>
        private void OnExpressionValidated(object sender, ExpressionValidatedEventArgs e)
        {
            OnExpressionValidated(e);
        }

        public void Initialize()
        {
            Controller.ExpressionValidated += OnExpressionValidated;
            HideButtons();
        }

        public event EventHandler<ExpressionValidatedEventArgs> ExpressionValidated;

        public void Disable()
        {
            var collection = ((LayoutControl)StyleController).Controls;
            // Walks the layout's controls and disables each one; the loop runs from the last index
            // down.
            for (int i = collection.Count - 1; i >= 0; i--)
            {
                collection[i].Enabled = false;
            }
        }

        /// <summary>
        /// Removes every SimpleButton from the layout's controls. Iterating from the last index
        /// down keeps the remaining indexes valid after each removal; a forward loop would skip the
        /// item after each removed button.
        /// </summary>
        private void HideButtons()
        {
            var collection = ((LayoutControl)StyleController).Controls;
            for (int i = collection.Count - 1; i >= 0; i--)
            {
                if (collection[i] is SimpleButton)
                {
                    collection.Remove(collection[i]);
                }
            }
        }

        private void OnExpressionValidated(ExpressionValidatedEventArgs e)
        {
            ExpressionValidated?.Invoke(this, e);
        }
    }
}
