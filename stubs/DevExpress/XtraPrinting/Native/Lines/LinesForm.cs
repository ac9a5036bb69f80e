// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraPrinting.Native.Lines
{
    /// <summary>A dialog of option lines (caption and editor each) with OK and Cancel.</summary>
    public class LinesForm : Form
    {
        /// <summary>
        /// This stub ignores the lookAndFeel argument and builds the dialog from plain WinForms
        /// controls, whereas DevExpress dialogs take their skin from that look and feel.
        /// </summary>
        public LinesForm(BaseLine[] lines, object lookAndFeel, string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            foreach (var line in lines)
            {
                table.Controls.Add(new Label { Text = line.Caption, AutoSize = true, Anchor = AnchorStyles.Left });
                line.Editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
                table.Controls.Add(line.Editor);
            }
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel); buttons.Controls.Add(ok);
            AcceptButton = ok; CancelButton = cancel;
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new Size(360, Math.Max(120, lines.Length * 28 + 60));
        }
    }
}
