/*
 * Shows the drawings that have stored attribute flow tasks as a tree of project folders under one
 * P&ID root node, and lists the selected drawing's pending property changes in the grid. The
 * constructor builds the tree through UpdateUI, which shares _guidToNodeDict with
 * GetCreateFolderNode so that each folder gets exactly one node. Selecting a node refills the grid
 * and enables the run button only for drawing nodes. Double-clicks open or activate the drawing
 * and zoom to the line. The run button stores SelectedDwgId and closes with DialogResult.Yes, and
 * FormClosing persists the window layout and the do-not-show preference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using log4net;
using FenroNor.PlantToolsCommon.HelpViewer;

namespace FenroNor.PlantSpecDriven;

internal partial class AttributeFlowTaskListForm : XtraFormWithHelpButton
{
    /// <summary>
    /// Used both as the form's Name and as the key under which window settings are loaded and saved
    /// in the registry.
    /// </summary>
    private const string FormAlias = nameof(AttributeFlowTaskListForm);

    /// <summary>
    /// Keys into the tree view's ImageList, which the constructor fills; nodes pick their icon by
    /// key, so these strings must match the keys added there.
    /// </summary>
    private const string PIDDrawingsImageKey = "PID";
    private const string DrawingImageKey = "Drawing";
    private const string FolderImageKey = "Folder";

    private static ILog Log => LogHelper.Log();

    // A dictionary that contains the folder and drawing nodes (guid -> TreeNode)
    //
    // It is used to quickly access an existing folder node by its guid.
    private readonly Dictionary<string, TreeNode> _guidToNodeDict = new Dictionary<string, TreeNode>();

    /// <summary>
    /// Gives access to the project's folders and drawings, display names and the DataLinksManager
    /// used to open drawings and map row ids to objects.
    /// </summary>
    private readonly ProjectPartManager _prjPartMng;
    private readonly AttributeFlowTaskList _taskList;
    /// <summary>
    /// Root of the tree, created once in the constructor; UpdateUI clears only its children, so the
    /// root itself survives every refresh.
    /// </summary>
    private readonly TreeNode _pidDwgsNode;

    /// <summary>
    /// -1 means every drawing with tasks is listed; any other value limits the tree to that drawing
    /// id and makes the run button act on it.
    /// </summary>
    private readonly int _dwgIdFilter = -1;

    /// <summary>
    /// dwgIdFilter defaults to -1, which lists all drawings; UpdateUI must run last, after
    /// _prjPartMng, _taskList, the root node and the filter are all assigned.
    /// </summary>
    public AttributeFlowTaskListForm(ProjectPartManager prjPartMng, AttributeFlowTaskList taskList, int dwgIdFilter = -1)
    {
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

        InitializeComponent();
        SetCurrentSkin();
        SkinColorHelper.ApplySkinColors(this);

        this.Icon = PlantToolsResources.ApplicationIconPSD;
        Localize();

        this.StartPosition = FormStartPosition.Manual;
        // Manual start position lets a saved location take effect; when no saved settings load,
        // the form falls back to centering on screen.
        if (!RegistrySettings.LoadFormSettings(
                PlantToolsResources.ApplicationPSD_Name, FormAlias, this, "Software\\FenroNor\\PlantTools\\"))
        {
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        // The check box starts from the shared preference, and FormClosing writes it back only if
        // the user changed it.
        this._chkNoDialogForAttributeFlowTaskList.Checked = SettingsManager.Instance.PSDSharedSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog;

        this._prjPartMng = prjPartMng;
        this._taskList = taskList;

        this._treeView.ImageList = new ImageList();
        this._treeView.ImageList.Images.Add(PIDDrawingsImageKey, PlantToolsResources.PidIcon);
        this._treeView.ImageList.Images.Add(DrawingImageKey, PlantToolsResources.DrawingIcon);
        this._treeView.ImageList.Images.Add(FolderImageKey, PlantToolsResources.FolderIcon);

        this._pidDwgsNode = new TreeNode(PlantToolsResources.PIDDrawings);
        this._pidDwgsNode.ImageKey = this._pidDwgsNode.SelectedImageKey = PIDDrawingsImageKey;
        this._treeView.Nodes.Add(this._pidDwgsNode);

        // With Sorted set and a custom sorter, children are ordered as they are added, so Nodes[0]
        // in GetFirstLeafNode is the first child in display order.
        this._treeView.Sorted = true;
        // sort the nodes in an order s.t.
        //  first the folders come,
        //  second the single drawings come
        //
        //  Each category is sorted by text in alphabetical order
        this._treeView.TreeViewNodeSorter = new NodeSorter();

        this._dwgIdFilter = dwgIdFilter;

        UpdateUI();
    }

    /// <summary>
    /// Set only by the run button, just before the form closes with DialogResult.Yes; callers
    /// should read it only after that result.
    /// </summary>
    public int SelectedDwgId { get; private set; }

    private bool IsFilteredForDrawing => this._dwgIdFilter != -1;

    /// <summary>
    /// The description label and run button text are left out here because they depend on the
    /// filter and are set in UpdateUI.
    /// </summary>
    private void Localize()
    {
        this._infoLbl.Text = PlantToolsResources.AttributeFlowTaskList_Info;
        this._plsTagColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_PlsColumn;
        this._propertyColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_PropertyColumn;
        this._oldValueColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_OldValueColumn;
        this._newValueColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_NewValueColumn;
        this._chkNoDialogForAttributeFlowTaskList.Text = PlantToolsResources.AttributeFlowTaskList_DoNotShowDialogOnDwgOpen;
        this._closeBtn.Text = PlantToolsResources.Close;

        this.Text = PlantToolsResources.AttributeFlowTaskList_FormTitle;
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
        Localize();
    }

    #region private methods

    // Gets a node representing a folder
    //
    // If a node for this guid does not exist yet, it is created.
    //
    private TreeNode GetCreateFolderNode(string guid)
    {
        // Creates any missing ancestor folders by recursion. Example: folder B inside folder A,
        // neither known yet: the call for B finds parent A, calls itself for A, A has no parent so
        // it goes under the root, then B is added under A. Each guid is registered only after its
        // node is attached.
        if (this._guidToNodeDict.ContainsKey(guid))
            return this._guidToNodeDict[guid];

        PnPProjectFolder folder = _prjPartMng.Project.GetFolder(guid);

        var node = new TreeNode(folder.Name);
        node.ImageKey = node.SelectedImageKey = FolderImageKey;
        // FolderTag marks the node as a folder for NodeSorter and makes it fail the DrawingTag
        // checks, so the run button stays disabled and double-click does nothing on it.
        node.Tag = new FolderTag();

        if (string.IsNullOrEmpty(folder.Folder))
            this._pidDwgsNode.Nodes.Add(node);
        else
            GetCreateFolderNode(folder.Folder).Nodes.Add(node);

        this._guidToNodeDict.Add(guid, node);
        return node;
    }

    // Updates the list of drawings in the tree view
    //
    private void UpdateUI()
    {
        // Rebuilds the tree and empties the grid; the grid is refilled later through the
        // AfterSelect event when a node is selected below.
        this._pidDwgsNode.Nodes.Clear();
        this._dataGridView.Rows.Clear();

        List<int> dwgIds = this._taskList.GetDrawingsWithTasks();
        // With no drawings the method returns early: the tree stays empty, no node is selected,
        // and the labels and run button keep their earlier state.
        if ((dwgIds == null) || (dwgIds.Count == 0))
            return;

        // Holds the name of the last drawing added; with a filter at most one drawing matches, so
        // it is the filtered drawing's name used in the description.
        string? dwgName = null;

        foreach (int id in dwgIds)
        {
            if (this._dwgIdFilter == -1 
                || this._dwgIdFilter == id)
            {
                // Folder placement comes from the project drawing, while the node text comes from
                // the display name.
                PnPProjectDrawing? dwg = this._prjPartMng.Project.GetDwgFile(id);
                dwgName = this._prjPartMng.GetDrawingDisplayName(id);
                TreeNode node = new TreeNode(dwgName)
                {
                    Tag = new DrawingTag(id, dwgName, dwg.ResolvedFilePath)
                };
                node.ImageKey = node.SelectedImageKey = DrawingImageKey;

                if (string.IsNullOrEmpty(dwg.Folder))
                    this._pidDwgsNode.Nodes.Add(node);
                else
                    GetCreateFolderNode(dwg.Folder).Nodes.Add(node);

                // Drawing guids share the dictionary with folder guids; Dictionary.Add throws if
                // the same guid is added twice.
                this._guidToNodeDict.Add(dwg.Guid, node);
            }
        }

        this._treeView.ExpandAll();

        // Folder nodes are only created while adding a drawing beneath them, so following first
        // children ends at a drawing. With an empty root the root itself is returned, so the null
        // fallback is not reached here.
        TreeNode? leafNode = GetFirstLeafNode(this._pidDwgsNode);
        this._treeView.SelectedNode = leafNode ?? this._pidDwgsNode;

        // Filtered mode describes one named drawing and labels the button for that drawing;
        // otherwise the text refers to the selected drawing.
        if (this.IsFilteredForDrawing)
        {
            this._descriptionLbl.Text = string.Format(PlantToolsResources.AttributeFlowTaskList_DwgDescription, dwgName);
            this._runAttribFlowBtn.Text = PlantToolsResources.AttributeFlowTaskList_RunAttributeFlow;
        }
        else
        {
            this._descriptionLbl.Text = PlantToolsResources.AttributeFlowTaskList_ProjectDescription;
            this._runAttribFlowBtn.Text = PlantToolsResources.AttributeFlowTaskList_RunAttributeFlow_SelectedDwg;
        }

        UpdateRunAttributeFlowBtn();
    }

    // Gets the first leaf node
    //
    // Leaf nodes are drawing nodes. They don't have any child nodes.
    private static TreeNode? GetFirstLeafNode(TreeNode node)
    {
        // Descends through the first child at each level until a node without children is found; a
        // node with no children is returned as-is.
        if (node.Nodes.Count > 0)
            return GetFirstLeafNode(node.Nodes[0]);
       
        return node;
    }

    // Updates the right table with the tasks for the given drawing
    //
    private void UpdateDataGridView()
    {
        this._dataGridView.Rows.Clear();

        // Only drawing nodes carry a DrawingTag; the root or a folder leaves the grid empty.
        var dwgTag = this._treeView.SelectedNode?.Tag as DrawingTag;

        if (dwgTag == null)
            return;

        // A task can cover several drawings, so its DrawingList is filtered again for the selected
        // drawing id.
        foreach (var dwgTask in this._taskList.GetTasksForDrawing(dwgTag.DwgId))
        {
            foreach (var drawing in dwgTask.DrawingList)
            {
                if (drawing.DrawingRowId == dwgTag.DwgId)
                {
                    foreach (AttributeFlowTask.LineData lineData in drawing.Lines)
                    {
                        // The pipe line segment name is looked up once per line and repeated on
                        // each of that line's property rows.
                        string? plsTag = this._prjPartMng.GetPipeLineSegmentName(new PlantObjectId(lineData.LineRowId, PlantObjectType.Placed));
                        // Lines without property data add no rows.
                        if (lineData.Properties != null)
                        {
                            foreach (var propertyData in lineData.Properties)
                            {
                                string? prop = this._prjPartMng.GetClassPropertyDisplayName("PipeLines", propertyData.PropertyName);
                                var rowData = new List<object?>()
                                {
                                    plsTag,
                                    prop,
                                    propertyData.PreviousValue,
                                    propertyData.NewValue
                                };
                                // One row per changed property. Example: a line with two changed
                                // properties gives two rows that share the same LineData tag.
                                int row = this._dataGridView.Rows.Add(rowData.ToArray());
                                // The tag lets a double-click find the line's row id to zoom to
                                // it.
                                this._dataGridView.Rows[row].Tag = lineData;
                            }
                        }
                    }   
                }
            }
        }
    }

    /// <summary>
    /// Enabled only when the selected node is a drawing, so the click handler's unfiltered path
    /// always finds a DrawingTag.
    /// </summary>
    private void UpdateRunAttributeFlowBtn()
    {
        this._runAttribFlowBtn.Enabled = this._treeView.SelectedNode != null
                                         && this._treeView.SelectedNode.Tag is DrawingTag;
    }

    // Opens and activates the given drawing
    private Document? OpenActivateDrawing(DrawingTag dwgTag)
    {
        // Returns the document or null; on each failure path an error is shown and logged before
        // null comes back.
        try
        {
            DataLinksManager dataLinksMng = this._prjPartMng.DataLinksManager;

            // A drawing that is already open is only brought to the front; no file checks or
            // download happen in that case.
            if (dataLinksMng.IsDrawingOpened(dwgTag.DwgId))
            {
                Database db = dataLinksMng.GetDrawing(dwgTag.DwgId);
                Document dwg = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.GetDocument(db);

                if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument != dwg)
                {
                    Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = dwg;
                }

                return dwg;
            }

            // In collaboration projects the drawing is downloaded before the file path checks
            // below, which then test the downloaded file.
            if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
            {
                var drawing = this._prjPartMng.Project.GetProjectItem(dwgTag.DwgId) as PnPProjectDrawing;
                if (drawing != null)
                {
                    var splash = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
                    try
                    {
                        splash.ShowWaitForm();
                        splash.SetWaitFormLocation();
                        splash.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                        splash.SetWaitFormDescription(string.Format(PlantToolsResources.DownloadingProgress, dwgTag.DwgName));
                        CollaborationUtils.Download(drawing, false);
                    }
                    finally
                    {
                        // The wait form is closed in finally so it does not stay on screen when
                        // the download throws.
                        splash.CloseWaitForm();
                    }
                }
            }

            // Pretty unlikely that this drawing does not exist...
            if (string.IsNullOrEmpty(dwgTag.DwgFilePath))
            {
                string mainInstruction = PlantToolsResources.Msg_DwgNotFoundInProject_MainInstruction;
                string content0 = string.Format(PlantToolsResources.Msg_DwgNotFoundInProject_Content0, dwgTag.DwgName);

                List<string> msg = new List<string>() { content0 };

                // Message parts are joined with '|' before being passed to GenericDialog; here
                // there is only one part.
                string content = string.Join("|", msg);

                GenericDialog.ShowError(852, mainInstruction, content);
                Log.Error(content);
                return null;
            }

            // Is the drawing file existent?
            if (!System.IO.File.Exists(dwgTag.DwgFilePath))
            {
                string mainInstruction = PlantToolsResources.Msg_DwgFileNotFound_MainInstruction;
                string content0 = string.Format(PlantToolsResources.Msg_DwgFileNotFound_Content0, dwgTag.DwgFilePath);
                string content1 = PlantToolsResources.Msg_DwgFileNotFound_Content1;
                
                List<string> msg = new List<string>() { content0, content1 };

                string content = string.Join("|", msg);

                GenericDialog.ShowError(854, mainInstruction, content);
                Log.Error(content);
                return null;
            }

            // Open the drawing
            try
            {
                // The false argument is passed as the Open call's read-only flag, so the drawing
                // opens for writing.
                return Autodesk.AutoCAD.ApplicationServices.DocumentCollectionExtension.Open(Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager, dwgTag.DwgFilePath, false);
            }
            catch (System.Exception ex)
            {
                string mainInstruction = PlantToolsResources.Msg_CouldNotOpenDwg_MainInstruction;
                string content0 = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line0, dwgTag.DwgFilePath);
                string content1 = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line1, ex.Message);
                string content = string.Join(Environment.NewLine, new List<string>() { content0, content1 });

                // Joining a single-element list leaves the content unchanged; the two lines are
                // already combined with a newline above.
                content = string.Join("|", new List<string>() { content });

                GenericDialog.ShowError(853, mainInstruction, content);
                Log.Error(content);
            }
        }
        catch (System.Exception ex)
        {
            Log.Error("[OpenActivateDrawing] - caught ex", ex);
            GenericDialog.ShowError(855, PlantToolsResources.ErrorText, ex.Message, ex);
        }
        return null;
    }

    #endregion

    #region private UI events

    private void OnTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
        // The grid must be refilled before the button state is updated; both depend on the newly
        // selected node.
        UpdateDataGridView();
        UpdateRunAttributeFlowBtn();
    }

    private void OnCloseBtn_Click(object? sender, EventArgs e)
    {
        // Cancel tells the caller not to run tasks; FormClosing still runs and saves settings.
        DialogResult = DialogResult.Cancel;
        Close();
    }

    private void OnRunAttribFlowBtn_Click(object sender, EventArgs e)
    {
        // In filtered mode the filter id is used whatever node is selected.
        if (this._dwgIdFilter != -1)
        {
            this.SelectedDwgId = this._dwgIdFilter;
        }
        else
        {
            var dwgTag = _treeView.SelectedNode?.Tag as DrawingTag;
            if (dwgTag == null)
                return;

            this.SelectedDwgId = dwgTag.DwgId;
        }

        DialogResult = DialogResult.Yes;
        Close();
    }

    private void AttributeFlowTaskListForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Runs on every close, including the window's close box, so the window layout is saved in
        // all cases.
        RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPSD_Name, FormAlias, this, "Software\\FenroNor\\PlantTools\\");

        PSDSharedSettings psdSharedSettings = SettingsManager.Instance.PSDSharedSettings;

        // Settings are written to disk once at the end, and only if at least one preference
        // changed.
        bool saveSettings = false;

        // Save DoNotShowAttributeFlowTaskListDialog. This preference is not handled by the GenericSettingsForm.
        if (psdSharedSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog != this._chkNoDialogForAttributeFlowTaskList.Checked)
        {
            psdSharedSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog = this._chkNoDialogForAttributeFlowTaskList.Checked;
            saveSettings = true;
        }

        // If the run attribute flow button was pressed and the "DoNotShowAttributeFlowTaskListDialog" preference is enabled, we want to run tasks
        if (DialogResult == DialogResult.Yes 
            && psdSharedSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog
            && psdSharedSettings.Preferences.StoredTasksExecution.RunTasksWhenAfTaskListDialogIsSuppressed != AfTaskRecordingChoice.DontSave)
        {
            psdSharedSettings.Preferences.StoredTasksExecution.RunTasksWhenAfTaskListDialogIsSuppressed = AfTaskRecordingChoice.DontSave;
            saveSettings = true;
        }

        // Nothing is written when neither preference changed.
        if (!saveSettings)
            return;

        psdSharedSettings.Save(true);
    }

    private void OnTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
        // Double-clicking a folder or the root does nothing.
        var dwgTag = e.Node?.Tag as DrawingTag;

        if (dwgTag == null)
            return;

        OpenActivateDrawing(dwgTag);
    }

    private void OnDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        var dwgTag = this._treeView.SelectedNode?.Tag as DrawingTag;

        if (dwgTag == null)
            return;

        try
        {
            // Opening or activating comes first so the zoom below targets a document that is
            // active; a failed open ends the handler.
            Document? dwg = OpenActivateDrawing(dwgTag);

            if (dwg == null)
                return;

            // Negative row indexes come from double-clicking a header, which has no line to zoom
            // to.
            if (e.RowIndex < 0)
                return;

            var lineData = this._dataGridView.Rows[e.RowIndex].Tag as AttributeFlowTask.LineData;

            if (lineData != null)
            {
                ObjectId id = this._prjPartMng.DataLinksManager.RowIdToObjectId(lineData.LineRowId);
                // Zoom is skipped when the row id maps to no valid object or to an erased one.
                if (id.IsValid && !id.IsErased && !id.IsEffectivelyErased)
                {
                    ProjectUtils.ZoomToObject(dwg, id, true, true, -1, false);
                }
            }
        }
        catch (System.Exception ex)
        {
            Log.Error("[OnDataGridView_CellDoubleClick] - caught ex", ex);
            GenericDialog.ShowError(856, PlantToolsResources.ErrorText, ex.Message, ex);
        }
    }

    #endregion

    #region UI stuff

    /// <summary>
    /// Stored as a node's Tag; carries what OpenActivateDrawing and the grid need without looking
    /// the drawing up again.
    /// </summary>
    private class DrawingTag
    {
        private readonly string _dwgFilePath;
        private readonly int _dwgId;
        private readonly string _dwgName;
        public DrawingTag(int dwgId, string dwgName, string dwgFilePath) 
        {
            this._dwgId = dwgId;
            this._dwgName = dwgName;
            this._dwgFilePath = dwgFilePath;
        }

        public int DwgId => this._dwgId;
        public string DwgName => this._dwgName;

        public string DwgFilePath => this._dwgFilePath;
    }

    /// <summary>
    /// Has no data; its type alone marks a node as a folder.
    /// </summary>
    private class FolderTag
    {
        public FolderTag()
        {
        }
    }

    // A sort class for the tree view nodes
    //
    // Folders are sorted first, then drawing nodes are sorted by name
    //
    private class NodeSorter : IComparer
    {
        /// <summary>
        /// Null nodes sort before real ones. Folder-versus-drawing ordering applies only when both
        /// nodes have tags; otherwise, and between two folders or two drawings, the node text
        /// decides.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            var tNodeX = x as TreeNode;
            var tNodeY = y as TreeNode;

            if (tNodeX == null && tNodeY == null)
                return 0;
            if (tNodeX == null)
                return -1;
            if (tNodeY == null)
                return 1;

            if (tNodeX.Tag != null && tNodeY.Tag != null)
            {
                var folderTagX = tNodeX.Tag as FolderTag;
                var folderTagY = tNodeY.Tag as FolderTag;

                var dwgTagX = tNodeX.Tag as DrawingTag;
                var dwgTagY = tNodeY.Tag as DrawingTag;

                if (folderTagX != null && dwgTagY != null)
                    return -1;
                if (dwgTagX != null && folderTagY != null)
                    return 1;
            }

            // Example: folder "Zone" sorts before drawing "A-100" because of the tag check, but
            // two drawings "A-100" and "B-200" sort by text, culture-sensitive.
            return string.Compare(tNodeX.Text, tNodeY.Text);
        }
    }

    private void SetCurrentSkin()
    {
        try
        {
            if (this.LookAndFeel != null)
            {
                // Standalone runs use the DevExpress skin; inside AutoCAD the skin follows
                // AutoCAD's color scheme.
                string? skinName = AllModuleSettings.IsInsideExe ? SkinStyle.DevExpress : AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                // UserLookAndFeel.Default is application-wide, so this changes the skin for other
                // DevExpress controls that use the default look and feel.
                UserLookAndFeel.Default.SetSkinStyle(skinName);
                this.Refresh();
            }
        }
        catch (System.Exception ex)
        {
            // A skin failure is only logged; the form still opens with the skin it already had.
            Log.Error(ex.Message, ex);
        }
    }

    private void OnAttributeFlowTaskListForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
    {
        try
        {
            // Both the title-bar help button and F1 lead to the same help page.
            ShowHelp();
        }
        catch (System.Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    private void OnAttributeFlowTaskListForm_HelpRequested(object sender, HelpEventArgs e)
    {
        try
        {
            ShowHelp();
        }
        catch (System.Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    internal void ShowHelp()
    {
        try
        {
            ShowHelp(PlantToolsResources.PSDAttributeFlowTaskListForm_HelpSource);
        }
        catch (System.Exception ex)
        {
            Log.Error(ex.Message, ex);
        }
    }

    internal void ShowHelp(string url)
    {
        try
        {
            // Falls back to opening the URL through the shell if the help viewer throws; a failure
            // there is ignored, so help requests never raise.
            HelpViewer.ShowHelp(url);
        }
        catch (System.Exception)
        {
            // If the help viewer fails, open the help source directly
            try
            {
                System.Diagnostics.Process.Start(url);
            }
            catch (System.Exception) { }
        }
    }
    #endregion
}
