/*
 * Builds the whole table in the constructor: the rows of PidResult are added first, then those of
 * P3dResult, each through AddPart. Drawings with errors get red text, so they stand out from rows
 * that only report a change count.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Shows the result of an operation over drawings: one row per drawing of each part, with its
    /// number of changes and its error, if any.
    /// </summary>
    internal class OperationResultForm : XtraForm
    {
        private readonly ListView _list;

        public OperationResultForm(OperationResult result, string title)
        {
            Text = title;
            Size = new Size(640, 360);
            StartPosition = FormStartPosition.CenterParent;

            _list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            _list.Columns.Add("Drawing", 260);
            _list.Columns.Add("Changes", 80);
            _list.Columns.Add("Error", 280);
            var closeButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(_list);
            Controls.Add(closeButton);
            AcceptButton = closeButton;

            // A null result or a null part adds no rows, so the form can open with an empty table.
            AddPart(result?.PidResult);
            AddPart(result?.P3dResult);
        }

        private void AddPart(OperationProjectPartResult partResult)
        {
            if (partResult == null) return;
            foreach (OperationDrawingResult dwg in partResult.DwgList)
            {
                // The error cell is filled only when HasErrors is set, even if ErrorDescription
                // holds text.
                var item = new ListViewItem(new[] { dwg.DwgName, Convert.ToString(dwg.ChangesCount), dwg.HasErrors ? dwg.ErrorDescription : string.Empty });
                if (dwg.HasErrors) item.ForeColor = Color.Red;
                _list.Items.Add(item);
            }
        }
    }
}
