/*
 * Shows a query result table in a read-only DevExpress grid, colors rows by plant object type, and
 * offers help. The constructor subscribes to a static language-change event, builds the controls,
 * localizes them and reads two row colors from shared settings. Callers then pass the table to
 * SetDataSource, which binds it and prepares the columns. The RowStyle handler reads the cached
 * colors while rows are drawn. Dispose removes the static event subscription again.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantReporter.Properties;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid;
using DevExpress.XtraEditors;

namespace FenroNor.PlantReporter
{
    /// <summary>
    /// Displays the data returned by a PlantReporter database query.
    /// </summary>
    public class QueryDataForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Read once in the constructor from Status006Color and used for NotGoodPlantObject rows,
        /// so later changes to the shared settings do not reach an open form.
        /// </summary>
        readonly Color _ngnpoColor;
        /// <summary>
        /// Read once from Status005Color and used for GoodNotPlanedObject rows.
        /// </summary>
        readonly Color _gnpoColor;
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Constructs a new form for viewing query data results.
        /// </summary>
        public QueryDataForm()
        {
            // Removing before adding leaves at most one subscription of this instance's handler.
            // The event is static, so it keeps the form reachable until Dispose removes the
            // handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            // Must follow InitializeComponent because it sets text on controls created there,
            // replacing the designer's fixed "Query Data" and "Close" strings.
            Localize();
            ControlUtils.SetControlDoubleBuffer(m_gridControl);
            // The setting is an ARGB integer, so Color.FromArgb turns it into a Color.
            _ngnpoColor = Color.FromArgb(Manager.Instance.PRSharedSettings.ColorSettings.Status006Color);
            _gnpoColor = Color.FromArgb(Manager.Instance.PRSharedSettings.ColorSettings.Status005Color);
        }

        /// <summary>
        /// Sets the gridview datasource to the specified data table.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        internal void SetDataSource(AqaDataTable dataSource)
        {
            // With auto width off, columns are not stretched or squeezed to the grid's width, so
            // the BestFit widths below hold and wide tables scroll sideways.
            m_gridView.OptionsView.ColumnAutoWidth = false;
            m_gridControl.DataSource = dataSource;

            // Binding creates the grid columns, and this loop pairs grid column i with table
            // column i. It copies the table's caption to the header and locks the column against
            // editing.
            for (int index = 0; index < m_gridView.Columns.Count; index++)
            {
                GridColumn gridColumn = m_gridView.Columns[index];
                gridColumn.Caption = dataSource.Columns[index].Caption;
                gridColumn.OptionsColumn.AllowEdit = false;
                gridColumn.OptionsColumn.ReadOnly = true;
                gridColumn.BestFit();
            }

            m_gridView.RefreshData();
        }

        /// <summary>
        /// Localize the form.
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.QryDataForm_Title;
            m_closeBtn.Text = PlantToolsResources.Close;
        }

        /// <summary>
        /// Handles the current language changed event 
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Handles the "Close" button Click event.
        /// </summary>
        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the "Gridview row style" event.
        /// Color non-good plant objects.
        /// </summary>
        private void OnGridView_RowStyle(object sender, RowStyleEventArgs e)
        {
            // Negative handles belong to non-data rows such as group rows, which have no DataRow
            // to inspect.
            if (e.RowHandle >= 0)
            {
                // Rows that are not AqaDataRow, including a null result, keep the default style.
                if (m_gridView.GetDataRow(e.RowHandle) is AqaDataRow row)
                {
                    PlantObjectType objectType = row.PlantObjectType;

                    // Any other object type keeps the grid's default fore color.
                    switch (objectType)
                    {
                        case PlantObjectType.NotGoodPlantObject:
                            e.Appearance.ForeColor = _ngnpoColor;
                            break;
                        case PlantObjectType.GoodNotPlanedObject:
                            e.Appearance.ForeColor = _gnpoColor;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the form's HelpRequested event.
        /// </summary>
        private void OnQueryDataForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Handles the form's HelpButtonClicked event.
        /// </summary>
        private void OnQueryDataForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Displays the form's help file.
        /// </summary>
        private void ShowHelp()
        {
            // The topic is first shown through HelpViewer. If that throws, the same string is
            // passed to Process.Start, which lets the shell open it. A failure there is swallowed
            // as well, so asking for help never raises an error.
            string helpTopic = PlantToolsResources.PRQueryDataForm_HelpSource;
            try
            {
                HelpViewer.ShowHelp(helpTopic);
            }
            catch (Exception)
            {
                // Try the old way
                try
                {
                    Process.Start(helpTopic);
                }
                catch (Exception)
                {
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created and arranged in InitializeComponent. The close button sits in the layout's last
        /// row, and the grid fills the first row across both columns.
        /// </summary>
        private GridControl m_gridControl;
        private GridView m_gridView;
        private SimpleButton m_closeBtn;
        private TableLayoutPanel m_mainTableLayoutPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs whatever the disposing flag is, so the static language event stops holding this
            // form.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            m_gridControl = new GridControl();
            m_gridView = new GridView();
            m_closeBtn = new SimpleButton();
            m_mainTableLayoutPanel = new TableLayoutPanel();
            ((ISupportInitialize)(m_gridControl)).BeginInit();
            ((ISupportInitialize)(m_gridView)).BeginInit();
            m_mainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // m_gridControl
            // 
            m_mainTableLayoutPanel.SetColumnSpan(m_gridControl, 2);
            m_gridControl.Dock = DockStyle.Fill;
            m_gridControl.Location = new Point(15, 15);
            m_gridControl.MainView = m_gridView;
            m_gridControl.Margin = new Padding(0);
            m_gridControl.Name = "m_gridControl";
            m_gridControl.Size = new Size(751, 485);
            m_gridControl.TabIndex = 0;
            m_gridControl.ViewCollection.AddRange(new BaseView[] { m_gridView });
            // 
            // m_gridView
            // 
            m_gridView.OptionsView.ShowFooter = true;
            // 
            // Gridview navigator button settings.
            // 
            m_gridControl.UseEmbeddedNavigator = true;
            m_gridControl.EmbeddedNavigator.Buttons.First.Visible = true;
            m_gridControl.EmbeddedNavigator.Buttons.PrevPage.Visible = true;
            m_gridControl.EmbeddedNavigator.Buttons.Prev.Visible = true;
            m_gridControl.EmbeddedNavigator.Buttons.Next.Visible = true;
            m_gridControl.EmbeddedNavigator.Buttons.NextPage.Visible = true;
            m_gridControl.EmbeddedNavigator.Buttons.Last.Visible = true;
            m_gridControl.EmbeddedNavigator.Buttons.Append.Visible = false;
            m_gridControl.EmbeddedNavigator.Buttons.Remove.Visible = false;
            m_gridControl.EmbeddedNavigator.Buttons.Edit.Visible = false;
            m_gridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            m_gridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            m_gridControl.EmbeddedNavigator.TextLocation = NavigatorButtonsTextLocation.End;
            m_gridControl.EmbeddedNavigator.TextStringFormat = "Record {0} of {1}";

            m_gridView.GridControl = m_gridControl;
            m_gridView.Name = "m_gridView";
            m_gridView.OptionsBehavior.Editable = false;
            m_gridView.OptionsBehavior.ReadOnly = true;
            m_gridView.OptionsFind.AlwaysVisible = true;
            m_gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            m_gridView.OptionsView.ShowGroupPanel = false;
            m_gridView.RowStyle += OnGridView_RowStyle;
            // 
            // m_closeBtn
            // 
            m_closeBtn.Dock = DockStyle.Fill;
            m_closeBtn.Location = new Point(645, 510);
            m_closeBtn.Margin = new Padding(0);
            m_closeBtn.Name = "m_closeBtn";
            m_closeBtn.Size = new Size(121, 23);
            m_closeBtn.TabIndex = 1;
            m_closeBtn.Text = "Close";
            m_closeBtn.Click += OnCloseBtn_Click;
            // 
            // m_mainTableLayoutPanel
            // 
            m_mainTableLayoutPanel.ColumnCount = 2;
            m_mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            m_mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            m_mainTableLayoutPanel.Controls.Add(m_closeBtn, 1, 3);
            m_mainTableLayoutPanel.Controls.Add(m_gridControl, 0, 0);
            m_mainTableLayoutPanel.Dock = DockStyle.Fill;
            m_mainTableLayoutPanel.Location = new Point(0, 0);
            m_mainTableLayoutPanel.Name = "m_mainTableLayoutPanel";
            m_mainTableLayoutPanel.Padding = new Padding(15);
            m_mainTableLayoutPanel.RowCount = 4;
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 10F));
            m_mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            m_mainTableLayoutPanel.Size = new Size(781, 548);
            m_mainTableLayoutPanel.TabIndex = 3;
            // 
            // QueryDataForm
            // 
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(781, 548);
            Controls.Add(m_mainTableLayoutPanel);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            HelpButton = true;
            IconOptions.ShowIcon = false;
            MinimizeBox = false;
            Name = "QueryDataForm";
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Query Data";
            HelpRequested += new HelpEventHandler(OnQueryDataForm_HelpRequested);
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnQueryDataForm_HelpButtonClicked);
            ((ISupportInitialize)(m_gridControl)).EndInit();
            ((ISupportInitialize)(m_gridView)).EndInit();
            m_mainTableLayoutPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion // Windows Form Designer generated code
    }
}
