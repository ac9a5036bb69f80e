/*
 * Shows one port's flange catalog rows in a read-only grid inside a titled group box, with a
 * status line below it. SetData binds the grid to the data view of the given PortFlangeData,
 * copies column visibility and captions from the underlying DataTable, and sets the title and
 * status text. It then writes the grid's focused row back into that same object's SelectedRow, and
 * later grid selection changes keep it in step. The control and its caller therefore share one
 * PortFlangeData, and SetData has to run before SelectedRow is read.
 */
using System.Data;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven
{
    partial class CatalogDataUserControl : UserControl
    {
        /// <summary>
        /// The object passed to SetData; the control reads its view, port name and messages from it
        /// and writes the chosen row back into it.
        /// </summary>
        private PortFlangeData _data;
        /// <summary>
        /// True while SetData runs, so selection events raised by rebinding the grid do not write a
        /// row back in the middle of the update.
        /// </summary>
        private bool _updatingControls;

        public CatalogDataUserControl()
        {
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
        }

        public DataRowView SelectedRow => _data.SelectedRow;

        public void SetData(PortFlangeData flangeData)
        {
            try
            {
                _updatingControls = true;
                _data = flangeData;
                var dataView = _data.DataView;
                // With a null or empty view the grid is hidden and its row switched from 100
                // percent to auto size, so the box shrinks to the title and status line.
                if (dataView != null && dataView.Count > 0)
                {
                    var dataSource = new BindingSource { DataSource = dataView };
                    _gridControl.DataSource = dataSource;
                    _gridControl.UseEmbeddedNavigator = true;

                    var emb = _gridControl.EmbeddedNavigator;
                    if (emb != null)
                    {
                        emb.Buttons.BeginUpdate();
                        try
                        {
                            emb.Buttons.Append.Visible = false;
                            emb.Buttons.Remove.Visible = false;
                            emb.Buttons.CancelEdit.Visible = false;
                            emb.Buttons.Edit.Visible = false;
                            emb.Buttons.EndEdit.Visible = false;
                        }
                        finally
                        {
                            emb.Buttons.EndUpdate();
                        }
                    }

                    // Sichtbarkeit aus ExtendedProperties übernehmen + Header setzen
                    foreach (DataColumn dc in dataView.Table.Columns)
                    {
                        var gridColumn = _gridView.Columns[dc.ColumnName];
                        if (gridColumn != null)
                        {
                            // Only the presence of the Visible key counts and its value is never
                            // read, so a column without that key is hidden even though the grid
                            // created it.
                            gridColumn.Visible = dc.ExtendedProperties.ContainsKey("Visible");
                            gridColumn.Caption = dc.Caption;
                        }
                    }

                    // Header für Image lokalisieren (falls Spalte existiert)
                    var imgCol = _gridView.Columns["Image"];
                    if (imgCol != null)
                        imgCol.Caption = PlantToolsResources.Common_Image;

                    // nicht automatisch breit ziehen, lieber scrollbar lassen
                    _gridView.OptionsView.ColumnAutoWidth = false;
                    // With auto width off, the fitted columns keep their widths, and the
                    // always-visible horizontal scroll bar keeps wide tables reachable.
                    _gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;

                    _gridView.OptionsView.RowAutoHeight = true;
                    _gridView.BestFitColumns();
                }
                else
                {
                    _gridControl.Visible = false;
                    _tableLayoutPanel.RowStyles[0].SizeType = SizeType.AutoSize;
                }
                _groupBox.Text = _data.PortName;

                // An error takes precedence over info and is shown in red; when neither text is
                // set, the status label is hidden.
                if (!string.IsNullOrEmpty(_data.Error))
                {
                    _statusLbl.Text = _data.Error;
                    _statusLbl.ForeColor = System.Drawing.Color.Red;
                }
                else
                {
                    if (!string.IsNullOrEmpty(_data.Info))
                        _statusLbl.Text = _data.Info;
                    else
                    {
                        _statusLbl.Hide();
                    }
                }

                // Called directly because the flag blocks the event handler during SetData.
                UpdateSelectedRow();
            }
            finally
            {
                _updatingControls = false;
            }
        }

        private void UpdateSelectedRow()
        {
            // The as cast yields null when there is no focused row or it is not a DataRowView, so
            // SelectedRow can become null.
            _data.SelectedRow = _gridView.GetFocusedRow() as DataRowView;
        }

        private void OnGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            if (!_updatingControls)
                UpdateSelectedRow();
        }
    }
}
