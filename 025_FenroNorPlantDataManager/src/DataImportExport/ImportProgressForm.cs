/*
 * Shows a small window that runs a spreadsheet or CSV import on a worker thread the first time the
 * window is activated, and displays that import's progress. The constructors fill the status label
 * and progress bar, and the longer one also stores the Excel workbook details. Load subscribes to
 * Activated, and the Activated handler builds an ImportFromExcel or ImportFromCsv reader that
 * receives the form itself. Importers call Step from their worker thread. Step posts each update
 * to the synchronization context captured when the form was created, so the label and bar are
 * changed only on that context.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using DocumentFormat.OpenXml.Packaging;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FenroNor.PlantDataManager.DataImportExport
{
    class ImportProgressForm : XtraForm
    {
        #region Private Fields

        private static ILog Log => LogHelper.Log();

        #region Variables

        private readonly string _importFilePath = string.Empty;

        /// <summary>
        /// Stays true for the CSV path; only the five-argument constructor can set it to false.
        /// </summary>
        private bool _importAllSheets = true;

        private SpreadsheetDocument _spreadsheet;

        private List<string> _selectedSheets;
        /// <summary>
        /// Holds -1 until the five-argument constructor supplies the workbook's sheet count;
        /// GetSpreadsheets in ImportUtils uses the same -1 when the count could not be read.
        /// </summary>
        private int _sheetCount = -1;

        /// <summary>
        /// Read when the instance is created, so it is the context of the thread that constructs
        /// the form; Step posts all UI updates to it.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        #endregion Variables

        #endregion Private Fields

        #region Public Constructors

        public ImportProgressForm(string importFilePath)
        {
            // Unsubscribing from the static language event before subscribing means this instance
            // holds at most one registration of its handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);

            InitializeComponent();

            //Set icon
            this.Icon = PlantToolsResources.ApplicationIconPDM;

            _importFilePath = importFilePath;

            //initialize display
            StatusLbl.Text = PlantToolsResources.MSG_Importing + importFilePath;
            // Minimum 0 and Step 1 make each Step call advance the bar by exactly one unit;
            // Maximum is not set in this class.
            ProgressBar.Properties.Minimum = 0;
            ProgressBar.Properties.Step = 1;

            Localize();

            // The preferred skin is applied to the application-wide default look and feel only
            // when one is configured.
            if (!string.IsNullOrEmpty(FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin))
            {
                UserLookAndFeel.Default.SetSkinStyle(FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin);
            }

            // Runs after the default skin is set, so the progress bar keeps the DevExpress skin
            // whatever skin is preferred.
            ProgressBar.LookAndFeel.SetSkinStyle(SkinStyle.DevExpress);
        }

        /// <summary>
        /// Chains to the path-only constructor for the UI setup. It then keeps the already opened
        /// workbook, the chosen sheet names, the all-sheets flag and the sheet count that
        /// ImportFromExcel receives.
        /// </summary>
        public ImportProgressForm(string importFilePath, SpreadsheetDocument spreadsheet, List<string> selectedSheets, bool importAllSheets, int sheetCount)
            : this(importFilePath)
        {
            _spreadsheet = spreadsheet;
            _selectedSheets = selectedSheets;
            _importAllSheets = importAllSheets;
            _sheetCount = sheetCount;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Resolved from the Manager singleton on every access; ImportUtils reaches the plant
        /// project through it.
        /// </summary>
        public static ProjectManager CurrentProject => Manager.Instance.CurrentProject;

        public DevExpress.XtraEditors.ProgressBarControl ProgressBar => _progressBar;

        public DevExpress.XtraEditors.LabelControl StatusLbl => _lblStatus;

        public SynchronizationContext SynchronizationContext => _synchronizationContext;

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Walks the subtree below treeNode depth first, calling ViewHandler.ExploreNode on each
        /// child before recursing into it; treeNode itself is never passed to ExploreNode. For a
        /// root with children A and B, where A has a child A1, the order is A, A1, B.
        /// </summary>
        public void SetNodeCount(TreeListNode treeNode)
        {
            foreach (TreeListNode node in treeNode.Nodes)
            {
                ViewHandler.ExploreNode(node);
                SetNodeCount(node);
            }
        }

        public void Step(string detailText)
        {
            {
                // Post queues the update and returns without waiting, so a worker thread can call
                // Step without blocking on the UI; the queued updates run in the order they were
                // posted.
                _synchronizationContext.Post(_ =>
                {
                    ProgressBar.PerformStep();
                    StatusLbl.Text = detailText;
                }, null);
            }
        }

        #endregion Public Methods

        #region Private Methods

        private void Localize()
        {
            this.Text = PlantToolsResources.ProgressForm_Title;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Because the Activated subscription is added at Load, the import starts only once the
        /// form has been shown and activated, not while it is being constructed.
        /// </summary>
        private void OnImportProgressForm_Load(object sender, EventArgs e)
        {
            this.Activated += OnImportProgressUI_Activated;
        }

        /// <summary>
        /// async void, so an exception thrown by an import escapes to the UI context instead of
        /// being observed. Activated fires every time the window regains focus, so the handler
        /// removes itself on first activation and the import runs only once.
        /// </summary>
        private async void OnImportProgressUI_Activated(object sender, EventArgs e)
        {
            this.Activated -= OnImportProgressUI_Activated;
            /* Import from Excel */
            var dwgGuids = new List<string>();
            // The importer is chosen by a substring test on the whole path. The two tests are
            // independent, and a path containing neither text leaves the handler without importing
            // anything.
            if (_importFilePath.Contains(".xlsx"))
            {
                var importFromExcel = new ImportFromExcel(this, _importFilePath, _spreadsheet, _selectedSheets,
                                                          _importAllSheets, _sheetCount);
                // Task.Run keeps the UI thread free while the import runs, so the updates Step
                // posts can be processed; the await resumes on the UI context afterwards.
                await Task.Run(() =>
                {
                    importFromExcel.Import(ref dwgGuids);
                });
            }

            /* Import from CSV */
            if (_importFilePath.Contains(".csv"))
            {
                // Built with only the path and the form, since the CSV importer takes none of the
                // workbook details.
                var importFromCsv = new ImportFromCsv(this, _importFilePath);
                await Task.Run(() =>
                {
                    importFromCsv.Import(ref dwgGuids);
                });
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this._progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this._lblStatus = new DevExpress.XtraEditors.LabelControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this._progressBar);
            this.layoutControl1.Controls.Add(this._lblStatus);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(449, 65);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(12, 32);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(425, 18);
            this._progressBar.StyleController = this.layoutControl1;
            this._progressBar.TabIndex = 5;
            // 
            // _lblStatus
            // 
            this._lblStatus.Location = new System.Drawing.Point(12, 12);
            this._lblStatus.Name = "_lblStatus";
            this._lblStatus.Size = new System.Drawing.Size(31, 13);
            this._lblStatus.StyleController = this.layoutControl1;
            this._lblStatus.TabIndex = 4;
            this._lblStatus.Text = "Status";
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1,
            this.layoutControlItem2});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(449, 65);
            this.Root.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this._lblStatus;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(429, 17);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            this.layoutControlItem2.Control = this._progressBar;
            this.layoutControlItem2.Location = new System.Drawing.Point(0, 17);
            this.layoutControlItem2.Name = "layoutControlItem2";
            this.layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 2, 5, 2);
            this.layoutControlItem2.Size = new System.Drawing.Size(429, 28);
            this.layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem2.TextVisible = false;
            // 
            // ImportProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 65);
            this.Controls.Add(this.layoutControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportProgressForm";
            this.Text = "Progress";
            this.Load += new System.EventHandler(this.OnImportProgressForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.ProgressBarControl _progressBar;
        private DevExpress.XtraEditors.LabelControl _lblStatus;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
    }
}
