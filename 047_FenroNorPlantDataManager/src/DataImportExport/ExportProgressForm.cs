/*
 * Shows a small progress dialog for exporting a plant view tree node to an Excel or CSV file, and
 * runs that export once the dialog first becomes active. The activation handler counts the nodes
 * to size the progress bar, then hands the form itself to an `ExportToExcel` or `ExportToCsv`
 * worker on a background task. The worker reads the node, view handler and view configuration
 * through the form's properties and reports progress through `Step`. `Step` posts each update to
 * the synchronization context captured when the form was built, so the label and bar change on the
 * UI thread. Closing the window raises `IsCancellationRequested`, and a cancelled Excel export has
 * its file deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using SkinStyleManager = FenroNor.AcPlant.SkinStyleManager;

namespace FenroNor.PlantDataManager.DataImportExport
{
    internal class ExportProgressForm : XtraForm
    {
        private readonly string _exportFilePath = string.Empty;
        private readonly bool _includeChildNode;
        private readonly TreeListNode _exportTreeNode;
        private readonly ViewHandler _viewHandler;
        private readonly ViewConfiguration _viewConfiguration;

        /// <summary>
        /// The count starts at 1 for the root, and SetNodeCount adds one per descendant; for
        /// example, a root with two children that have one child each ends at 5.
        /// </summary>
        private int _nodeCount = 1; // Initialize node count value to 1, i.e. count root node in advance
        /// <summary>
        /// Captured on the thread that constructs the form, normally the UI thread, so background
        /// export code can post control updates back to it.
        /// </summary>
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        #region Constructors
        public ExportProgressForm()
        {
            InitializeComponent();
        }

        public ExportProgressForm(string exportFilePath, bool includeChildNodes, TreeListNode exportTreeNode, ViewHandler viewHandler, ViewConfiguration viewConfiguration)
        {
            // Removing the handler before adding it keeps at most one subscription; Dispose
            // removes it again so the static event stops referencing this form.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            Icon = PlantToolsResources.ApplicationIconPDM;
            _exportFilePath = exportFilePath;
            _includeChildNode = includeChildNodes;
            _exportTreeNode = exportTreeNode;
            _viewHandler = viewHandler;
            _viewConfiguration = viewConfiguration;
            // Column 0 of the tree node holds the text used as the node's display name in every
            // status message.
            _statusLbl.Text = $@"{PlantToolsResources.MSG_Exporting} '{exportTreeNode[0]}'";
            ProgressBar.Properties.Minimum = 0;
            ProgressBar.Properties.Step = 1;
            Localize();

            // PDM styles overwrite here with previously selected skin 
            if (!string.IsNullOrEmpty(SkinStyleManager.Instance.PreferedSkin))
            {
                // The application-wide look and feel is switched to the user's preferred skin only
                // when one has been chosen.
                UserLookAndFeel.Default.SetSkinStyle(SkinStyleManager.Instance.PreferedSkin);
            }

            // Overwrite the skin for the progress bar because the chosen skin does not look good for this type of control
            ProgressBar.LookAndFeel.SetSkinStyle(SkinStyle.DevExpress);
        }
        #endregion

        /// <summary>
        /// Static so the export workers can reach the project without holding a form reference, for
        /// example to look up object GUIDs.
        /// </summary>
        public static ProjectManager CurrentProject => Manager.Instance.CurrentProject;

        public static ProjectPartManager ActivePart => CurrentProject?.ActivePart;

        private static ILog Log => LogHelper.Log();

        public ProgressBarControl ProgressBar => _progressBar;

        public ViewHandler ViewHandler => _viewHandler;

        /// <summary>
        /// Gets root node of tree list
        /// </summary>
        public TreeListNode ExportTreeNode => _exportTreeNode;

        /// <summary>
        /// Gets status label controler
        /// </summary>
        public LabelControl StatusLbl => _statusLbl;

        /// <summary>
        /// Gets current synchronization context
        /// </summary>
        public SynchronizationContext SynchronizationContext => _synchronizationContext;

        /// <summary>
        /// Gets or sets a value indicating whether cancel button is clicked
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsCancellationRequested { get; set; }

        /// <summary>
        /// Gets the current view configuration
        /// </summary>
        public ViewConfiguration ViewConfiguration => _viewConfiguration;

        /// <summary>
        /// Localize
        /// </summary>
        private void Localize()
        {
            Text = PlantToolsResources.ProgressForm_Title;
        }
        #region Event Handlers

        /// <summary>
        /// Handles changing the current language event
        /// </summary>
        /// <param name="sender">Object causing event</param>
        /// <param name="e">Event parameters</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        #endregion

        #region Set Node Count Method
        //***************************************************************************
        /// <summary>
        /// The idea of this method is calculate the total nodes in the current node 
        /// tree list and also within inner child nodes of the tree list.
        /// </summary>
        public void SetNodeCount(TreeListNode treeNode)
        {
            // Recursive depth-first walk that adds one to the shared counter for each node below
            // the given node, at every depth.
            foreach (TreeListNode node in treeNode.Nodes)
            {
                // Validation is necessary so that hidden node will not be included in the progress count  
                ViewHandler.ExploreNode(node);
                // ExploreNode is called before the node is counted and recursed into.
                _nodeCount++;
                SetNodeCount(node);
            }
        }
        #endregion

        //***************************************************************************
        /// <summary>
        /// Performs each progress step
        /// </summary>
        /// <param name="detailText"></param>
        public void Step(string detailText)
        {
            // Post queues the work asynchronously on the captured context, so callers on the
            // export task do not wait for the UI; each call advances the bar by the step size of
            // 1.
            SynchronizationContext.Post(_ =>
            {
                ProgressBar.PerformStep();
                _statusLbl.Text = detailText;
            }, null);
        }

        //***************************************************************************
        /// <summary>
        /// Handles export progress form load event
        /// </summary>
        private void OnExportProgressForm_Load(object sender, EventArgs e)
        {
            // The export starts on the first activation, not on Load, so the dialog is already
            // visible when the work begins.
            Activated += OnExportProgressUI_Activated;
        }
        //***************************************************************************
        /// <summary>
        /// Handles export progress form activated event
        /// </summary>
        private async void OnExportProgressUI_Activated(object sender, EventArgs e)
        {
            try
            {
                // Unsubscribes first because Activated fires every time the form regains focus;
                // without this, the export would start again.
                Activated -= OnExportProgressUI_Activated;
                _statusLbl.Text = PlantToolsResources.MSG_PreparingToExport;
                // Lets the new status text paint before the synchronous node counting below
                // occupies the UI thread.
                Application.DoEvents();

                // NodeCount determines the maximum length of progress bar.
                if (_includeChildNode)
                {
                    SetNodeCount(_exportTreeNode);
                    // The extra 1 leaves room for the final "export complete" step; for example, 5
                    // counted nodes give a maximum of 6.
                    ProgressBar.Properties.Maximum = _nodeCount + 1;
                }
                else
                {
                    // Without child nodes, only the root is counted, so the maximum is 2.
                    ProgressBar.Properties.Maximum = _nodeCount + 1;
                }

                // Excel export
                if (_exportFilePath.EndsWith(".XLSX", StringComparison.OrdinalIgnoreCase))
                {
                    // If the exported file has tag column whose data is entered by users, a warning dialog is shown to inform the user 
                    // that the below calculations are not updated.
                    // "Calculate by Pressing F9" or "Calculate Now" is required to trigger the calculation
                    if (ActivePart.PartType == ProjectPartType.PlantPart &&
                        IsTagColumnExported() &&
                        TagEditingStatus.Status.Manual == ActivePart.Database.TagEditingStatus.EditingStatus)
                    {
                        string mainInstruction = PlantToolsResources.Msg_ExcelTagNotAutomaticallyCalculated_MainInstruction;
                        string content00 = PlantToolsResources.Msg_ExcelTagNotAutomaticallyCalculated_Content0_Line0;
                        string content01 = PlantToolsResources.Msg_ExcelTagNotAutomaticallyCalculated_Content0_Line1;
                        string content0 = string.Join(Environment.NewLine, new List<string>
                        {
                            content00,
                            content01
                        });

                        string content10 = PlantToolsResources.Msg_ExcelTagNotAutomaticallyCalculated_Content1_Line0;
                        string content11 = PlantToolsResources.Msg_ExcelTagNotAutomaticallyCalculated_Content1_Line1;
                        string content1 = string.Join(Environment.NewLine, new List<string>
                        {
                            content10,
                            content11
                        });

                        // The two paragraphs are joined with "|" to form the content text passed
                        // to GenericDialog.
                        string content = string.Join("|", new List<string> { content0, content1 });
                        GenericDialog.ShowInfo(103, mainInstruction, content);
                    }

                    // The export runs on a thread-pool thread and is awaited, so the UI thread
                    // keeps handling messages and queued Step posts while it runs.
                    await Task.Run(() =>
                    {
                        var excelExporter = new ExportToExcel(this, _exportFilePath, _includeChildNode);
                        excelExporter.Export();
                    });

                    // Set by OnWindowClosing, so a window closed during the export leaves no
                    // partial workbook behind.
                    if (IsCancellationRequested)
                    {
                        File.Delete(_exportFilePath);
                    }

                    Close();
                }
                // Csv export
                else
                {
                    // In this branch the form is closed only by the catch below or by the CSV
                    // worker itself.
                    await Task.Run(() =>
                    {
                        var excelWriter = new ExportToCsv(this, _exportFilePath, _includeChildNode);
                        excelWriter.Export();
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure in counting, the tag check or the export task is shown, logged, and
                // followed by closing the dialog.
                GenericDialog.ShowError(104,
                    this, PlantToolsResources.ErrorText, ex.Message, ex);
                Log.Error(ex.Message, ex);
                Close();
            }
        }
        //***************************************************************************
        /// <summary>
        /// Handling window closing event
        /// </summary>
        public void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Only raises the flag; workers that read IsCancellationRequested decide whether to
            // stop.
            IsCancellationRequested = true;
        }

        private bool IsTagColumnExported()
        {
            // Starts the search at the exported node and descends only when child nodes are part
            // of the export.
            return IsTagColumnPresent(_exportTreeNode, _includeChildNode);
        }

        private bool IsTagColumnPresent(TreeListNode treeNode, bool checkChildNodes)
        {
            try
            {
                // Compares column names ignoring case, so "tag" or "TAG" also counts as a tag
                // column.
                foreach (DataColumn column in _viewHandler.GetData(treeNode).Table.Columns)
                {
                    if (column.ColumnName.Equals("Tag", StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }

                if (checkChildNodes)
                {
                    foreach (TreeListNode childNode in treeNode.Nodes)
                    {
                        // Each child is explored before its data is read, the same way as in the
                        // node count.
                        ViewHandler.ExploreNode(childNode);
                        if (IsTagColumnPresent(childNode, true))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure to read any node's data ends the search and is treated as "no tag
                // column", so the warning is skipped instead of the export failing.
                Log.Debug("[IsTagColumnPresent] - caught ex", ex);
            }

            return false;
        }

        #region Overrides
        /// <summary>
        /// Releases all resources used by this component
        /// </summary>
        /// <param name="disposing">True, if managed and unmanaged resources would be disposed; 
        /// otherwise, false, if only unmanaged resources would be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Code
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private ProgressBarControl _progressBar;
        private LabelControl _statusLbl;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this._statusLbl = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this._progressBar = new DevExpress.XtraEditors.ProgressBarControl();
            this.layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this._progressBar);
            this.layoutControl1.Controls.Add(this._statusLbl);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.Root;
            this.layoutControl1.Size = new System.Drawing.Size(449, 65);
            this.layoutControl1.TabIndex = 0;
            this.layoutControl1.Text = "layoutControl1";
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
            // _statusLbl
            // 
            this._statusLbl.Location = new System.Drawing.Point(12, 12);
            this._statusLbl.Name = "_statusLbl";
            this._statusLbl.Size = new System.Drawing.Size(31, 13);
            this._statusLbl.StyleController = this.layoutControl1;
            this._statusLbl.TabIndex = 4;
            this._statusLbl.Text = "Status";
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this._statusLbl;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(429, 17);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(12, 32);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(425, 18);
            this._progressBar.StyleController = this.layoutControl1;
            this._progressBar.TabIndex = 5;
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
            // ExportProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(449, 65);
            this.Controls.Add(this.layoutControl1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportProgressForm";
            this.Text = "Progress";
            this.Load += new System.EventHandler(this.OnExportProgressForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
