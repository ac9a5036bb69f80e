/*
 * Shows a read-only grid of a PelberaDataTable, with rows tinted by plant object type and a
 * localized title and close button. The caller builds the form, then calls SetDataSource, which
 * binds the table and copies each data column's caption onto the matching grid column. The
 * constructor subscribes to the language-changed event, and the designer's Dispose unsubscribes
 * it. F1 and the help button both run ShowHelp.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.ElriTor;
using System.Drawing;
using log4net;
using FenroNor.PlantToolLogger;
using DevExpress.XtraGrid.Views.Grid;
namespace FenroNor.PlantReporter
{
    public partial class QueryDataForm : XtraFormWithHelpButton
    {
        private static ILog Log { get { return LogHelper.Log(); } }
        private readonly Color _ngnpoColor;
        private readonly Color _gnpoColor;
        public QueryDataForm()
        {
            
            // Removing before adding keeps the handler from being attached twice, and the static
            // event would otherwise keep this form reachable.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            Localize();
            ControlUtils.SetControlDoubleBuffer(m_gridControl);
            // The colors are read once here, so later changes to the shared settings only show on
            // a new form.
            _ngnpoColor = System.Drawing.Color.FromArgb(Manager.Instance.PRSharedSettings.ColorSettings.Status006Color);
            _gnpoColor = System.Drawing.Color.FromArgb(Manager.Instance.PRSharedSettings.ColorSettings.Status005Color);
        }

        internal void SetDataSource(PelberaDataTable dataSource)
        {
            // With auto width off, BestFit sizes each column to its content and the grid scrolls
            // sideways instead of squeezing columns.
            m_gridView.OptionsView.ColumnAutoWidth = false;
            m_gridControl.DataSource = dataSource;
            // Captions are matched by index, so grid columns must come in the same order as
            // dataSource.Columns.
            for (int i = 0; i < m_gridView.Columns.Count; i++)
            {
                var column = m_gridView.Columns[i];
                column.Caption = dataSource.Columns[i].Caption;
                column.OptionsColumn.AllowEdit = false;
                column.OptionsColumn.ReadOnly = true;
                column.BestFit();
            }
            m_gridView.RefreshData(); 
        }

        private void Localize()
        {
            Text = PlantToolsResources.QryDataForm_Title;
            m_closeBtn.Text = PlantToolsResources.Close;
        }
        private void OnCurrentLanguageChanged(object sender, System.EventArgs eventArgs)
        {
            Localize();
        }

        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative handles are group or special rows with no data row behind them.
            if (e.RowHandle >= 0)
            {
                var dataRow = m_gridView.GetDataRow(e.RowHandle) as PelberaDataRow;
                if (dataRow != null)
                {
                    // Any other object type keeps the default text color.
                    switch (dataRow.PlantObjectType)
                    {
                        case PlantObjectType.NonGraphicalNotPlaced:
                            e.Appearance.ForeColor = _ngnpoColor;
                            break;
                        case PlantObjectType.GraphicalNotPlaced:
                            e.Appearance.ForeColor = _gnpoColor;
                            break;
                    }
                }
            }
        }

        private void OnQueryDataForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnQueryDataForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }
        private void ShowHelp()
        {
            string helpFile = PlantToolsResources.PRQueryDataForm_HelpSource;
            // If the viewer throws, the shell is asked to open the help source, and a second
            // failure is swallowed.
            try
            {
                HelpViewer.ShowHelp(helpFile);
            }
            catch(Exception)
            {
                try
                {
                    System.Diagnostics.Process.Start(helpFile);
                }
                catch (Exception)
                {
                    
                }
            }
        }
    }
}
