#nullable disable

using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using FenroNor.PlantToolLogger;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantDataManager.DataImportExport;

internal partial class ExportProgressForm : XtraForm
{
    private readonly bool _includeChildNode;
    private readonly TreeListNode _exportTreeNode;

    private readonly ViewHandler _viewHandler;
    private readonly ViewConfiguration _viewConfiguration;
    private static ILog Log => LogHelper.Log();

    /// <summary>
    /// Required file for saving of export
    /// </summary>
    private readonly string _exportFilePath = string.Empty;

    private int _nodeCount = 1;

    /// <summary>
    /// Captured while the form is built on the UI thread; background export code posts progress
    /// through it, because controls may only be touched from that thread.
    /// </summary>
    private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

    public ExportProgressForm()
    {
        InitializeComponent();
    }

    public ExportProgressForm(
        string exportFilePath,
        bool includeChildNodes,
        TreeListNode exportTreeNode,
        ViewHandler viewHandler,
        ViewConfiguration viewConfiguration)
    {
        // Unsubscribing first keeps a repeated construction from attaching the same handler twice,
        // so the title is never localized more than once per language change.
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

        InitializeComponent();
        Icon = PlantToolResources.Resources.PlantToolsResources.ApplicationIconPDM;
        _exportFilePath = exportFilePath;
        _includeChildNode = includeChildNodes;
        _exportTreeNode = exportTreeNode;
        _viewHandler = viewHandler;
        _viewConfiguration = viewConfiguration;
        // Column 0 of the tree node holds the display name shown in the status text.
        _statusLbl.Text = $"{PlantToolResources.Resources.PlantToolsResources.MSG_Exporting} '{exportTreeNode[0]}'";
        // Only Minimum and Step are set here; Maximum is set per exported file once its row count
        // is known.
        ProgressBar.Properties.Minimum = 0;
        ProgressBar.Properties.Step = 1;

        Localize();

        if (!string.IsNullOrEmpty(FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin))
        {
            UserLookAndFeel.Default.SetSkinStyle(FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin);
        }
        ProgressBar.LookAndFeel.SetSkinStyle(SkinStyle.DevExpress);
    }

    public static ProjectManager? CurrentProject => Manager.Instance.CurrentProject;

    public static ProjectPartManager? ActivePart => CurrentProject?.ActivePart;

    public ProgressBarControl ProgressBar => _progressBar;
    public ViewHandler ViewHandler => _viewHandler;

    public TreeListNode ExportTreeNode => _exportTreeNode;

    /// <summary>
    /// Label to show the current export status
    /// </summary>
    public LabelControl StatusLbl => _statusLbl;

    /// <summary>
    /// Context of the UI thread to post progress updates to
    /// </summary>
    public SynchronizationContext SynchronizationContext => _synchronizationContext;

    /// <summary>
    /// Flag to stop export
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsCancellationRequested { get; set; }

    public ViewConfiguration ViewConfiguration => _viewConfiguration;

    private void Localize()
    {
        Text = PlantToolResources.Resources.PlantToolsResources.ProgressForm_Title;
    }

    private void OnCurrentLanguageChanged(object? sender, EventArgs e)
    {
        Localize();
    }

    /// <summary>
    /// Calculates no of nodes to export required for showing exact no of steps ro progress bar
    /// </summary>
    public void SetNodeCount(TreeListNode treeNode)
    {
        // Each child is explored before it is counted and walked, so that its own children are
        // filled in by the time the recursion reaches it.
        foreach (TreeListNode node in treeNode.Nodes)
        {
            ViewHandler.ExploreNode(node);

            // _nodeCount starts at 1 for the starting node itself, so a node with two leaf
            // children gives 3.
            _nodeCount++;
            SetNodeCount(node);
        }
    }

    /// <summary>
    /// To increase the progress by 1 step
    /// </summary>
    public void Step(string detailText)
    {
        // Post queues the update on the UI thread and returns at once, so the export never waits
        // for the bar to repaint.
        SynchronizationContext.Post(_ =>
        {
            ProgressBar.PerformStep();
            _statusLbl.Text = detailText;
        }, null);
    }

    private void OnExportProgressForm_Load(object sender, EventArgs e)
    {
        // Export is started on Activated instead of Load so that it runs only once the window is
        // shown and can paint progress.
        Activated += OnExportProgressUI_Activated;
    }

    /// <summary>
    /// Activated fires again each time the window regains focus, so the handler detaches itself and
    /// only the first firing starts the export run.
    /// </summary>
    private async void OnExportProgressUI_Activated(object? sender, EventArgs e)
    {
        Activated -= OnExportProgressUI_Activated;
        // The extension check is case sensitive, and any other extension starts no export at all.
        if (_exportFilePath.EndsWith(".csv"))
        {
            await Task.Factory.StartNew(ExportAsCsv);
        }
        else if (_exportFilePath.EndsWith(".xlsx"))
        {
            await Task.Factory.StartNew(ExportAsExcel);
        }
    }

    /// <summary>
    /// To stop background work once Form is closed
    /// </summary>
    public void OnWindowClosing(object? sender, CancelEventArgs e)
    {
        // The export code has to read IsCancellationRequested for this to stop anything; setting
        // it does not stop a running task.
        IsCancellationRequested = true;
    }

    /// <summary>
    /// Checks if Tag Column is included in the Export
    /// </summary>
    private bool IsTagColumnExported()
    {
        return IsTagColumnPresent(_exportTreeNode, _includeChildNode);
    }

    /// <summary>
    /// Check recursively for Tag COlumn in the data of all child nodes
    /// </summary>
    private bool IsTagColumnPresent(TreeListNode treeNode, bool checkChildNodes)
    {
        try
        {
            // Any exception while reading node data is logged and counted as "no Tag column", so
            // this check never throws.
            var exportableNodeData = _viewHandler.GetData(treeNode);
            foreach (DataColumn column in exportableNodeData.Table.Columns)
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
                    // A child is explored before its data is read so that its own children are
                    // present for the next level.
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
            Log.Debug("[IsTagColumnPresent] - caught ex", ex);
        }

        return false;
    }

    private void ExportAsExcel()
    {
        var exportToExcel = new ExportToExcel(this, _exportFilePath, _includeChildNode);
        exportToExcel.Export();
    }

    private void ExportAsCsv()
    {
        var exportToCsv = new ExportToCsv(this, _exportFilePath, _includeChildNode);
        exportToCsv.Export();
    }
}
