/*
 * Shows one PortFlangeData in a read-only grid inside a group box titled with the port name, with
 * a status label underneath for an error or info message, and keeps the data object's SelectedRow
 * matching the grid's focused row. SetData binds the grid, sets column visibility and captions,
 * and hides the grid when there are no rows. It then records the focused row. While SetData runs,
 * the _updatingControls flag stops the grid's SelectionChanged handler from writing the selection,
 * so SetData must be called before SelectedRow is read.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Data;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDriven
{
    internal partial class CatalogDataUserControl : UserControl
    {
        /// <summary>
        /// Assigned only by SetData; SelectedRow and UpdateSelectedRow both dereference it, so they
        /// assume SetData has already run.
        /// </summary>
        private PortFlangeData _data;

        /// <summary>
        /// a flag to indicate whether in the middle of updating controls;
        /// </summary>
        private bool _updatingControls = false;

        public CatalogDataUserControl()
        {
            InitializeComponent();

            this.ApplySkinColors();
        }

        public DataRowView SelectedRow
        {
            // Returns the selection stored on the data object, which UpdateSelectedRow keeps
            // current, rather than asking the grid.
            get { return _data.SelectedRow; }
        }

        public void SetData(PortFlangeData flangeData)
        {
            try
            {
                // Raised for the whole bind so selection events fired while the data source
                // changes are ignored; the finally block lowers it even if binding throws.
                _updatingControls = true;

                _data = flangeData;

                DataView dataView = _data.DataView;
                // A null or empty view takes the else branch: no binding happens and the grid is
                // hidden.
                if (dataView != null && dataView.Count > 0)
                {
                    BindingSource bindingSrc = new BindingSource() { DataSource = dataView };
                    _gridControl.DataSource = bindingSrc;

                    // The grid is set non-editable in the designer, so only the navigation buttons
                    // are left; append, remove and edit buttons are hidden.
                    _gridControl.UseEmbeddedNavigator = true;
                    if (_gridControl.EmbeddedNavigator != null)
                    {
                        // The try/finally makes sure EndUpdate runs even if a visibility change
                        // throws.
                        _gridControl.EmbeddedNavigator.Buttons.BeginUpdate();
                        try
                        {
                            _gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
                            _gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
                            _gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
                            _gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
                            _gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
                        }
                        finally
                        {
                            _gridControl.EmbeddedNavigator.Buttons.EndUpdate();
                        }
                    }

                    // set extended properties information to DataGridView
                    foreach (DataColumn column in dataView.Table.Columns)
                    {
                        DevExpress.XtraGrid.Columns.GridColumn gridColumn = _gridView.Columns[column.ColumnName];
                        if (gridColumn != null)
                        {
                            // Only the presence of the "Visible" key counts, not its value; a data
                            // column without that key is hidden in the grid.
                            gridColumn.Visible = column.ExtendedProperties.ContainsKey("Visible");
                            gridColumn.Caption = column.Caption;
                        }
                    }

                    DevExpress.XtraGrid.Columns.GridColumn imgColumn = _gridView.Columns["Image"];
                    if (imgColumn != null)
                    {
                        // Overrides whatever caption the loop above gave the "Image" column with
                        // the localized resource text.
                        imgColumn.Caption = PlantToolsResources.Common_Image;
                    }

                    // Columns keep their natural widths, with a horizontal scrollbar always shown;
                    // BestFitColumns runs last so it measures after visibility and captions are
                    // final.
                    _gridView.OptionsView.ColumnAutoWidth = false;
                    _gridView.HorzScrollVisibility = ScrollVisibility.Always;
                    _gridView.OptionsView.RowAutoHeight = true;
                    _gridView.BestFitColumns();
                }
                else
                {
                    _gridControl.Visible = false;
                    // The first row's SizeType changes from Percent to AutoSize, so the hidden
                    // grid takes no space and the group box holds only the status label.
                    _tableLayoutPanel.RowStyles[0].SizeType = SizeType.AutoSize;
                }

                _groupBox.Text = _data.PortName;

                bool showStatus = false;

                // Error takes precedence over Info, and only an error is shown in red; when both
                // are empty the label is hidden.
                if (!string.IsNullOrEmpty(_data.Error))
                {
                    _statusLbl.Text = _data.Error;
                    _statusLbl.ForeColor = Color.Red;
                    showStatus = true;
                }
                else if (!string.IsNullOrEmpty(_data.Info))
                {
                    _statusLbl.Text = _data.Info;
                    showStatus = true;
                }

                if (!showStatus)
                {
                    _statusLbl.Hide();
                }

                // after binding, set the current selected row
                UpdateSelectedRow();
            }
            finally
            {
                _updatingControls = false;
            }
        }

        private void UpdateSelectedRow()
        {
            _data.SelectedRow = _gridView.GetFocusedRow() as DataRowView;
        }

        private void OnGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips events raised while SetData is rebinding.
            if (!_updatingControls)
            {
                UpdateSelectedRow();
            }
        }
    }
}
