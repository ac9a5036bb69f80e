/*
 * Shows the stored attribute flow tasks of a plant project: a tree of P&ID drawings grouped by
 * project folder, and a grid listing the pipe line segment property changes for the selected
 * drawing. The constructor restores the form's placement and preferences, then calls UpdateUI,
 * which fills the tree from the task list, optionally limited to one drawing id. Selecting a tree
 * node refills the grid. Double-clicking a node or a grid row opens or activates the drawing, and
 * a row double-click also zooms to its line. Run stores SelectedDwgId and closes with
 * DialogResult.Yes. Closing saves the form placement and the "do not show" preference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using log4net;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using Autodesk.AutoCAD.ApplicationServices.Core;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using FenroNor.DevExpressUtils;
using DevExpress.LookAndFeel;
using Autodesk.AutoCAD.ApplicationServices;
using FenroNor.PlantToolsCommon.HelpViewer;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using FenroNor.PlantToolsAllModule;
using DevExpress.XtraEditors;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// The caller reads DialogResult after the form closes. Yes means run the tasks for
    /// SelectedDwgId; Cancel comes from the close button.
    /// </summary>
    class AttributeFlowTaskListForm : XtraFormWithHelpButton
    {
        #region static members

        /// <summary>
        /// Key under which the form placement is stored. The constructor loads it and FormClosing
        /// saves it, so both must use the same alias.
        /// </summary>
        private const string FormAlias = "AttributeFlowTaskListForm";

        /// <summary>
        /// Keys into the tree's ImageList built in the constructor. Each node sets both ImageKey
        /// and SelectedImageKey so its icon stays the same when selected.
        /// </summary>
        private const string PIDDrawingsImageKey = "PID";
        private const string DrawingImageKey = "Drawing";
        private const string FolderImageKey = "Folder";

        /// <summary>
        /// Registry root passed to both LoadFormSettings and SaveFormSettings, together with the
        /// application name and FormAlias.
        /// </summary>
        private const string RegistryBasePath = "Software\\FenroNor\\PlantTools\\";

        private static ILog Log => LogHelper.Log();

        #endregion

        #region fields

        /// <summary>
        /// Source for folder and drawing lookups, display names, pipe line segment names and the
        /// data links used to open drawings and find objects.
        /// </summary>
        private readonly ProjectPartManager _prjPartMng;

        private readonly AttributeFlowTaskList _taskList;
        /// <summary>
        /// Root of the tree. Every folder and drawing node is created below it.
        /// </summary>
        private readonly TreeNode _pidDwgsNode;

        /// <summary>
        /// Maps both project folder guids and drawing guids to their tree nodes.
        /// GetCreateFolderNode uses it so each folder node is created only once, however many
        /// drawings or subfolders it holds.
        /// </summary>
        private readonly Dictionary<string, TreeNode> _guidToNodeDict = new Dictionary<string, TreeNode>();

        /// <summary>
        /// -1 means no filter, so every drawing with tasks is listed. Any other value restricts the
        /// tree to that drawing row id and makes Run always use it.
        /// </summary>
        private readonly int _dwgIdFilter = -1;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton _closeBtn;
        private System.Windows.Forms.TreeView _treeView;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.DataGridView _dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn _plsTagColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _propertyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _oldValueColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _newValueColumn;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevExpress.XtraEditors.SimpleButton _runAttribFlowBtn;
        private System.Windows.Forms.Label _descriptionLbl;
        private System.Windows.Forms.Label _infoLbl;
        private System.Windows.Forms.CheckBox _chkNoDialogForAttributeFlowTaskList;

        #endregion

        #region c'tor

        /// <summary>
        /// C'tor
        /// </summary>
        public AttributeFlowTaskListForm(ProjectPartManager prjPartMng, AttributeFlowTaskList taskList, int dwgIdFilter)
        {
            // Removing the handler before adding it leaves this instance with a single
            // subscription to the language event.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Controls must exist before the skin, the skin colors, the localized texts and the
            // saved settings are applied to them.
            InitializeComponent();
            SetCurrentSkin();
            // must be after InitializeComponent! sets colors of controls that don't have a SkinName assigned from settings
            SkinColorHelper.ApplySkinColors(this);

            // set icon
            Icon = PlantToolsResources.ApplicationIconPSD;

            // localize
            Localize();

            // load persistence flow layout settings
            StartPosition = FormStartPosition.Manual;
            // The placement is applied only when saved settings are found. Otherwise the Manual
            // start position set above is replaced by centering on screen.
            if (!RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPSD_Name, FormAlias, this, RegistryBasePath))
            {
                StartPosition = FormStartPosition.CenterScreen;
            }

            // setup the checkbox
            _chkNoDialogForAttributeFlowTaskList.Checked = SettingsManager.Instance.PSDSharedSettings.Preferences
                .DoNotShow.DoNotShowAttributeFlowTaskListDialog;


            // The manager and the task list are stored before the tree is built, because UpdateUI
            // reads both.
            _prjPartMng = prjPartMng;
            _taskList = taskList;

            // Images are registered under the key constants so that nodes can refer to them by
            // name.
            _treeView.ImageList = new ImageList();
            _treeView.ImageList.Images.Add(PIDDrawingsImageKey, PlantToolsResources.PidIcon);
            _treeView.ImageList.Images.Add(DrawingImageKey, PlantToolsResources.DrawingIcon);
            _treeView.ImageList.Images.Add(FolderImageKey, PlantToolsResources.FolderIcon);

            _pidDwgsNode = new TreeNode(PlantToolsResources.PIDDrawings);
            _pidDwgsNode.ImageKey = _pidDwgsNode.SelectedImageKey = PIDDrawingsImageKey;
            _treeView.Nodes.Add(_pidDwgsNode);

            // With the custom sorter, the children of each node list folders before drawings, then
            // sort them by text.
            _treeView.Sorted = true;
            _treeView.TreeViewNodeSorter = new NodeSorter();

            // The filter must be assigned before UpdateUI, which uses it to skip drawings and to
            // choose the label and button texts.
            _dwgIdFilter = dwgIdFilter;
            UpdateUI();
        }

        #endregion

        /// <summary>
        /// Set only by the Run button handler, and only when the dialog closes with
        /// DialogResult.Yes.
        /// </summary>
        public int SelectedDwgId { get; private set; }

        private bool IsFilteredForDrawing => _dwgIdFilter != -1;

        #region private methods

        /// <summary>
        /// Sets the texts that do not depend on the filter. The description label and the Run
        /// button text depend on the filter and are set in UpdateUI.
        /// </summary>
        private void Localize()
        {
            // localize UI
            _infoLbl.Text = PlantToolsResources.AttributeFlowTaskList_Info;
            _plsTagColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_PlsColumn;
            _propertyColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_PropertyColumn;
            _oldValueColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_OldValueColumn;
            _newValueColumn.HeaderText = PlantToolsResources.AttributeFlowTaskList_NewValueColumn;
            _chkNoDialogForAttributeFlowTaskList.Text = PlantToolsResources.AttributeFlowTaskList_DoNotShowDialogOnDwgOpen;

            _closeBtn.Text = PlantToolsResources.Close;

            Text = PlantToolsResources.AttributeFlowTaskList_FormTitle;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Returns the tree node for a project folder guid and builds any missing ancestors by
        /// recursion. Example: folder B whose parent A is top level. The call for B finds nothing
        /// cached, sees that B has a parent, and recurses for A. A has an empty parent, so A is
        /// added under the root and cached, and B is then added under A and cached. A later call
        /// for B returns the cached node.
        /// </summary>
        private TreeNode GetCreateFolderNode(string guid)
        {
            if (_guidToNodeDict.ContainsKey(guid))
            {
                return _guidToNodeDict[guid];
            }

            var pnpSubFolder = _prjPartMng.Project.GetFolder(guid);
            var subFolderNode = new TreeNode(pnpSubFolder.Name);
            subFolderNode.ImageKey = subFolderNode.SelectedImageKey = FolderImageKey;
            subFolderNode.Tag = new FolderTag();

            // An empty parent folder guid marks a top-level folder, which ends the recursion by
            // attaching the node to the root.
            if (string.IsNullOrEmpty(pnpSubFolder.Folder))
            {
                _pidDwgsNode.Nodes.Add(subFolderNode);
            }
            else
            {
                var pnpParentFolderNode = GetCreateFolderNode(pnpSubFolder.Folder);
                pnpParentFolderNode.Nodes.Add(subFolderNode);
            }
            // The node is cached only after its parent chain is built, so ancestors enter the
            // dictionary before their children.
            _guidToNodeDict.Add(guid, subFolderNode);

            return subFolderNode;
        }

        /// <summary>
        /// Builds the tree from the drawings that have stored tasks. At the end, dwgName holds the
        /// name of the last drawing that passed the filter; when filtered, that is the single
        /// matching drawing, and it is used in the description label.
        /// </summary>
        private void UpdateUI()
        {
            _pidDwgsNode.Nodes.Clear();
            _dataGridView.Rows.Clear();

            var tasksForDwgIds = _taskList.GetDrawingsWithTasks();
            // With no drawings, the method returns leaving only the root node. The label and
            // button updates further down are then not applied.
            if (tasksForDwgIds == null || tasksForDwgIds.Count == 0)
                return;
            
            string dwgName = null;
            foreach (var curDwgId in tasksForDwgIds)
            {
                // filter single drawing?
                if (_dwgIdFilter != -1 && _dwgIdFilter != curDwgId)
                    continue;
                
                // The resolved file path is captured in the node tag so that OpenActivateDrawing
                // can later open the file without a project lookup.
                var projDwg = _prjPartMng.Project.GetDwgFile(curDwgId);
                dwgName = _prjPartMng.GetDrawingDisplayName(curDwgId);
                var treeDwgNode = new TreeNode(dwgName)
                {
                    Tag = new DrawingTag(curDwgId, dwgName, projDwg.ResolvedFilePath),
                };
                treeDwgNode.ImageKey = treeDwgNode.SelectedImageKey = DrawingImageKey;

                // Drawings that belong to no folder sit directly under the root, next to the
                // top-level folders.
                if (string.IsNullOrEmpty(projDwg.Folder))
                {
                    _pidDwgsNode.Nodes.Add(treeDwgNode);
                }
                else
                {
                    var pnpParentFolderNode = GetCreateFolderNode(projDwg.Folder);
                    pnpParentFolderNode.Nodes.Add(treeDwgNode);
                }

                // store for later
                _guidToNodeDict.Add(projDwg.Guid, treeDwgNode);
            }

            // Everything is expanded so that all drawings are visible without clicking through
            // folders.
            _treeView.ExpandAll();

            // select first leaf
            var firstLeafNode = GetFirstLeafNode(_pidDwgsNode);
            if (firstLeafNode != null)
            {
                _treeView.SelectedNode = firstLeafNode;
            }
            else
            {
                _treeView.SelectedNode = _pidDwgsNode;
            }

            // update description label
            if (IsFilteredForDrawing)
            {
                // If the filtered id matched no drawing, dwgName is still null and string.Format
                // inserts an empty string.
                _descriptionLbl.Text = string.Format(PlantToolsResources.AttributeFlowTaskList_DwgDescription, dwgName);
                _runAttribFlowBtn.Text = PlantToolsResources.AttributeFlowTaskList_RunAttributeFlow;
            }
            else
            {
                _descriptionLbl.Text = PlantToolsResources.AttributeFlowTaskList_ProjectDescription;
                _runAttribFlowBtn.Text = PlantToolsResources.AttributeFlowTaskList_RunAttributeFlow_SelectedDwg;
            }
            // Called here as well, because the AfterSelect event may not fire if the selection did
            // not change.
            UpdateRunAttributeFlowBtn();
        }

        /// <summary>
        /// Follows the first child at each level until a node has no children. Example: root, then
        /// folder A, then drawing D1 gives D1; a root with no children returns the root itself. The
        /// tree is sorted, so the first child is the first in sorted order.
        /// </summary>
        private static TreeNode GetFirstLeafNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
            {
                return GetFirstLeafNode(node.Nodes[0]);
            }
            return node;
        }

        /// <summary>
        /// Rebuilds the grid for the selected tree node. Folder and root nodes leave it empty. Each
        /// task can span several drawings, so only the drawing data whose row id equals the
        /// selected drawing is read. That drawing's lines yield one row per changed property.
        /// </summary>
        private void UpdateDataGridView()
        {
            _dataGridView.Rows.Clear();

            if (!(_treeView.SelectedNode?.Tag is DrawingTag selDwgTag))
                return;
            
            // get tasks for selected drawing
            foreach (var task in _taskList.GetTasksForDrawing(selDwgTag.DwgId))
            {
                foreach (var curDrawingData in task.DrawingList)
                {
                    if (curDrawingData.DrawingRowId == selDwgTag.DwgId)
                    {
                        foreach (var curLineData in curDrawingData.Lines)
                        {
                            // The pipe line segment name is resolved from the line row id treated
                            // as a Line object, and is shown in the first column.
                            var plsTag =
                                _prjPartMng.GetPipeLineSegmentName(
                                    new PlantObjectId(curLineData.LineRowId, PlantObjectType.Line));

                            // Lines without a property list add no rows.
                            if (curLineData.Properties == null) continue;
                            
                            foreach (var curPropertyData in curLineData.Properties)
                            {
                                // property UI display name
                                var propertyUIDispName = _prjPartMng.GetClassPropertyDisplayName(
                                    "PipeLines",
                                    curPropertyData.PropertyName);
                                var rowData = new List<object>
                                {
                                    plsTag,
                                    propertyUIDispName, // property
                                    curPropertyData.PreviousValue, // old value
                                    curPropertyData.NewValue, // new value
                                };

                                // add row data
                                var rowIdx = _dataGridView.Rows.Add(rowData.ToArray());
                                // The row keeps its LineData so that a double-click can find the
                                // line's row id to zoom to.
                                _dataGridView.Rows[rowIdx].Tag = curLineData;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateRunAttributeFlowBtn()
        {
            // Run is possible only while a drawing node is selected. Folder and root nodes disable
            // it.
            _runAttribFlowBtn.Enabled = _treeView.SelectedNode != null && _treeView.SelectedNode.Tag is DrawingTag;
        }

        /// <summary>
        /// Tries, in order: activate the drawing if it is already open, download it first in a
        /// collaboration project, then open the file from its resolved path. It returns the AutoCAD
        /// document, or null after showing an error and logging when the path is empty, the file is
        /// missing, the open fails or any exception occurs.
        /// </summary>
        private Document OpenActivateDrawing(DrawingTag dwgTag)
        {
            try
            {
                var dataLinksMng = _prjPartMng.DataLinksManager;

                // dwg already open?
                if (dataLinksMng.IsDrawingOpened(dwgTag.DwgId))
                {
                    var localDwg = dataLinksMng.GetDrawing(dwgTag.DwgId);
                    // The open project drawing is mapped to its AutoCAD document, which is made
                    // active only when it is not active already.
                    var acadDoc = Application.DocumentManager.GetDocument(localDwg);

                    // activate
                    if (Application.DocumentManager.MdiActiveDocument != acadDoc)
                        Application.DocumentManager.MdiActiveDocument = acadDoc;
                    
                    return acadDoc;
                }

                // if collaboration project - download
                if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                {
                    // get project drawing
                    if (_prjPartMng.Project.GetProjectItem(dwgTag.DwgId) is PnPProjectDrawing projDwg)
                    {
                        // The wait form is closed in the finally block even if the download
                        // throws. The exception then reaches the outer catch, which reports it and
                        // returns null.
                        var splashScreenMng = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
                        try
                        {
                            splashScreenMng.ShowWaitForm();
                            splashScreenMng.SetWaitFormLocation();
                            splashScreenMng.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                            splashScreenMng.SetWaitFormDescription(string.Format(PlantToolsResources.DownloadingProgress, dwgTag.DwgName));
                            CollaborationUtils.Download(projDwg, false);
                        }
                        finally
                        {
                            splashScreenMng.CloseWaitForm();
                        }
                    }
                }
                
                // An empty resolved path means the drawing could not be located in the project, so
                // nothing is opened.
                if (string.IsNullOrEmpty(dwgTag.DwgFilePath))
                {
                    var mainInstr = PlantToolsResources.Msg_DwgNotFoundInProject_MainInstruction;
                    var content0 = string.Format(PlantToolsResources.Msg_DwgNotFoundInProject_Content0, dwgTag.DwgName);
                    // Content parts are joined with "|". With a single part, the result is that
                    // part unchanged.
                    var content1 = string.Join("|", new List<string>() { content0 });

                    GenericDialog.ShowError(852, mainInstr, content1);

                    Log.Error(content1);
                }
                else
                {
                    // dwg file exists? open
                    if (File.Exists(dwgTag.DwgFilePath))
                    {
                        try
                        {
                            // The second argument is the read-only flag, so the drawing is opened
                            // for editing.
                            return Application.DocumentManager.Open(dwgTag.DwgFilePath, false);
                        }
                        catch (Exception openEx)
                        {
                            var mainInstr = PlantToolsResources.Msg_CouldNotOpenDwg_MainInstruction;
                            var content0 = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line0, dwgTag.DwgFilePath);
                            var content1 = string.Format(PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line1, openEx.Message);
                            // The path line and the error message line form one content part,
                            // separated by a newline, before the "|" join.
                            var content2 = string.Join(Environment.NewLine, new List<string>() { content0, content1 });

                            var content = string.Join("|", new List<string>() { content2 });

                            GenericDialog.ShowError(853, mainInstr, content);

                            Log.Error(content);
                        }
                    }
                    else
                    {
                        var mainInstr = PlantToolsResources.Msg_DwgFileNotFound_MainInstruction;
                        var content0 = string.Format(PlantToolsResources.Msg_DwgFileNotFound_Content0, dwgTag.DwgFilePath);
                        var content1 = PlantToolsResources.Msg_DwgFileNotFound_Content1;

                        var content = string.Join("|", new List<string>() { content0, content1 });
                        GenericDialog.ShowError(854, mainInstr, content);

                        Log.Error(content);
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from the data links, document manager or download that are not
                // handled above.
                Log.Error("[OpenActivateDrawing] - caught ex", ex);

                GenericDialog.ShowError(855, PlantToolsResources.ErrorText, ex.Message, ex);
            }

            return null;
        }

        #endregion

        #region private events

        /// <summary>
        /// Fires both on user selection and when UpdateUI selects the first leaf, keeping the grid
        /// and the button in step with the selection.
        /// </summary>
        private void OnTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateDataGridView();
            UpdateRunAttributeFlowBtn();
        }

        private void OnCloseBtn_Click(object sender, EventArgs e)
        {
            // Cancel tells the caller not to run any tasks.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnRunAttribFlowBtn_Click(object sender, EventArgs e)
        {
            // When filtered, the filter id is used whatever is selected. Unfiltered, the selection
            // must be a drawing, otherwise the click does nothing and the dialog stays open.
            if (_dwgIdFilter != -1)
            {
                SelectedDwgId = _dwgIdFilter;
            }
            else
            {
                var selectedDwg = _treeView.SelectedNode?.Tag as DrawingTag;
                if (selectedDwg == null) return;

                SelectedDwgId = selectedDwg.DwgId;
            }

            DialogResult = DialogResult.Yes;
            Close();
        }

        /// <summary>
        /// Runs on every close path (Close, Run, or the window's own close). It saves the
        /// placement, copies the checkbox into the shared preferences, and writes the settings only
        /// when a value changed.
        /// </summary>
        private void AttributeFlowTaskListForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save persistence flow layout config
            RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPSD_Name, FormAlias, this, RegistryBasePath);
            
            // setup the checkbox
            var prjSettings = SettingsManager.Instance.PSDSharedSettings;
            var saveConfig = false;
            if (prjSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog != _chkNoDialogForAttributeFlowTaskList.Checked)
            {
                prjSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog = _chkNoDialogForAttributeFlowTaskList.Checked;
                saveConfig = true;
            }

            // user pressed "RUN", doesn't want to see dialog again?, check config for it's setting
            if (DialogResult == DialogResult.Yes)
            {
                // When the user pressed Run and chose to suppress the dialog, the stored
                // suppressed-dialog action is set to RunTasks, so it matches the choice just made.
                // It is written only if it differs.
                if (prjSettings.Preferences.DoNotShow.DoNotShowAttributeFlowTaskListDialog && 
                    prjSettings.Preferences.StoredTasksExecution.RunTasksWhenAfTaskListDialogIsSuppressed != (int)ConfigDialogActionValue.RunTasks)
                {
                    prjSettings.Preferences.StoredTasksExecution.RunTasksWhenAfTaskListDialogIsSuppressed = (int)ConfigDialogActionValue.RunTasks;
                    saveConfig = true;
                }
            }

            // save config file if changed
            if (!saveConfig)
                return;
            
            // Skipped when nothing changed, so closing an unchanged dialog does not write the
            // settings.
            prjSettings.Save(true);
        }

        private void OnTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only drawing nodes react. Double-clicking a folder or the root does nothing here.
            if (!(e.Node?.Tag is DrawingTag dwgTag))
                return;
            
            OpenActivateDrawing(dwgTag);
        }

        private void OnDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The grid rows always belong to the selected tree node, so the drawing is taken from
            // the tree, not from the row.
            if (!(_treeView.SelectedNode?.Tag is DrawingTag dwgTag))
                return;
            
            try
            {
                // open / activate doc
                var acadDoc = OpenActivateDrawing(dwgTag);
                if (acadDoc == null)
                    return;

                // A header double-click (row index -1) still opens the drawing but has no row to
                // zoom to.
                if (e.RowIndex < 0)
                    return;

                // zoom to object
                var pipeLineSeg = _dataGridView.Rows[e.RowIndex].Tag as AttributeFlowTask.LineData;
                if (pipeLineSeg == null)
                    return;
            
                // zoom
                var objId = _prjPartMng.DataLinksManager.RowIdToObjectId(pipeLineSeg.LineRowId);
                // The row id is mapped to an object id in the now-active drawing. Invalid or
                // erased objects are skipped, so no zoom takes place.
                if (objId.IsValid && !objId.IsErased && !objId.IsEffectivelyErased)
                {
                    ProjectUtils.ZoomToObject(acadDoc, objId, true, true, -1, false);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnDataGridView_CellDoubleClick] - caught ex", ex);
             
                GenericDialog.ShowError(856, PlantToolsResources.ErrorText, ex.Message, ex);
            }
        }

        #endregion

        /// <summary>
        /// Inside the standalone executable, the DevExpress skin is used. Inside AutoCAD, the skin
        /// is chosen to match AutoCAD's current color scheme. Failures are only logged, so the form
        /// still opens.
        /// </summary>
        private void SetCurrentSkin()
        {
            try
            {
                if (LookAndFeel == null)
                    return;

                var skinName = AllModuleSettings.IsInsideExe
                    ? (string)SkinStyle.DevExpress
                    : AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();

                UserLookAndFeel.Default.SetSkinStyle(skinName);

                Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// The title-bar help button and the F1 request both lead to the same help page. Failures
        /// are logged, not shown.
        /// </summary>
        private void OnAttributeFlowTaskListForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            try
            {
                ShowHelp();
            }
            catch (Exception ex)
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
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Shows the help for this form.
        /// </summary>
        internal void ShowHelp()
        {
            try
            {
                ShowHelp(PlantToolsResources.PSDAttributeFlowTaskListForm_HelpSource);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }


        /// <summary>
        /// Tries the help viewer first and falls back to Process.Start with the same url. If that
        /// also fails, the error is ignored, so a help request never raises.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                try
                {
                    // retry
                    Process.Start(url);
                }
                catch (Exception)
                {
                    /* swallow */
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container and its components before the base form is disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: the upper panel has a 30/70 split for the tree and the grid, with rows for the
        /// description, the content, the info label and the checkbox. A panel docked at the bottom
        /// holds Run and Close. The designer texts are replaced by Localize and UpdateUI.
        /// </summary>
        private void InitializeComponent()
        {
            this._closeBtn = new DevExpress.XtraEditors.SimpleButton();
            this._treeView = new System.Windows.Forms.TreeView();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._dataGridView = new System.Windows.Forms.DataGridView();
            this._plsTagColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._propertyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._oldValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._newValueColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._descriptionLbl = new System.Windows.Forms.Label();
            this._infoLbl = new System.Windows.Forms.Label();
            this._chkNoDialogForAttributeFlowTaskList = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._runAttribFlowBtn = new DevExpress.XtraEditors.SimpleButton();
            this._tableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _closeBtn
            // 
            this._closeBtn.AutoSize = false;
            this._closeBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._closeBtn.Location = new System.Drawing.Point(399, 0);
            this._closeBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._closeBtn.MinimumSize = new System.Drawing.Size(120, 0);
            this._closeBtn.Name = "_closeBtn";
            this._closeBtn.Size = new System.Drawing.Size(120, 27);
            this._closeBtn.TabIndex = 2;
            this._closeBtn.Text = "Close";
            this._closeBtn.Click += new System.EventHandler(this.OnCloseBtn_Click);
            // 
            // _treeView
            // 
            this._treeView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                    | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._treeView.HideSelection = false;
            this._treeView.Location = new System.Drawing.Point(1, 24);
            this._treeView.Margin = new System.Windows.Forms.Padding(1);
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(152, 203);
            this._treeView.TabIndex = 3;
            this._treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnTreeView_AfterSelect);
            this._treeView.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.OnTreeView_NodeMouseDoubleClick);
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            this._tableLayoutPanel.Controls.Add(this._treeView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._dataGridView, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._descriptionLbl, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._infoLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._chkNoDialogForAttributeFlowTaskList, 0, 3);
            this._tableLayoutPanel.Location = new System.Drawing.Point(5, 4);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 4;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.Size = new System.Drawing.Size(514, 267);
            this._tableLayoutPanel.TabIndex = 4;
            // 
            // _dataGridView
            // 
            this._dataGridView.AllowUserToAddRows = false;
            this._dataGridView.AllowUserToDeleteRows = false;
            this._dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[]
            {
                this._plsTagColumn,
                this._propertyColumn,
                this._oldValueColumn,
                this._newValueColumn
            });
            this._dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridView.Location = new System.Drawing.Point(155, 24);
            this._dataGridView.Margin = new System.Windows.Forms.Padding(1);
            this._dataGridView.Name = "_dataGridView";
            this._dataGridView.ReadOnly = true;
            this._dataGridView.RowHeadersVisible = false;
            this._dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dataGridView.Size = new System.Drawing.Size(358, 203);
            this._dataGridView.TabIndex = 4;
            this._dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellDoubleClick);
            // 
            // _plsTagColumn
            // 
            this._plsTagColumn.HeaderText = "Pipe line segment";
            this._plsTagColumn.Name = "_plsTagColumn";
            this._plsTagColumn.ReadOnly = true;
            // 
            // _propertyColumn
            // 
            this._propertyColumn.HeaderText = "Property";
            this._propertyColumn.Name = "_propertyColumn";
            this._propertyColumn.ReadOnly = true;
            // 
            // _oldValueColumn
            // 
            this._oldValueColumn.HeaderText = "Old value";
            this._oldValueColumn.Name = "_oldValueColumn";
            this._oldValueColumn.ReadOnly = true;
            // 
            // _newValueColumn
            // 
            this._newValueColumn.HeaderText = "New value";
            this._newValueColumn.Name = "_newValueColumn";
            this._newValueColumn.ReadOnly = true;
            // 
            // _descriptionLbl
            // 
            this._descriptionLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._descriptionLbl, 2);
            this._descriptionLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._descriptionLbl.Location = new System.Drawing.Point(3, 5);
            this._descriptionLbl.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this._descriptionLbl.Name = "_descriptionLbl";
            this._descriptionLbl.Size = new System.Drawing.Size(508, 13);
            this._descriptionLbl.TabIndex = 5;
            this._descriptionLbl.Text = "The following attribute flow tasks are stored for drawing '{0}':";
            // 
            // _infoLbl
            // 
            this._infoLbl.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._infoLbl, 2);
            this._infoLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._infoLbl.Location = new System.Drawing.Point(3, 231);
            this._infoLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._infoLbl.Name = "_infoLbl";
            this._infoLbl.Size = new System.Drawing.Size(508, 13);
            this._infoLbl.TabIndex = 6;
            this._infoLbl.Text = "Double-Click zooms onto object!";
            // 
            // _chkNoDialogForAttributeFlowTaskList
            // 
            this._chkNoDialogForAttributeFlowTaskList.AutoSize = true;
            this._tableLayoutPanel.SetColumnSpan(this._chkNoDialogForAttributeFlowTaskList, 2);
            this._chkNoDialogForAttributeFlowTaskList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkNoDialogForAttributeFlowTaskList.Location = new System.Drawing.Point(3, 247);
            this._chkNoDialogForAttributeFlowTaskList.Name = "_chkNoDialogForAttributeFlowTaskList";
            this._chkNoDialogForAttributeFlowTaskList.Size = new System.Drawing.Size(508, 17);
            this._chkNoDialogForAttributeFlowTaskList.TabIndex = 7;
            this._chkNoDialogForAttributeFlowTaskList.Text = "Do not show this dialog again when opening a drawing";
            this._chkNoDialogForAttributeFlowTaskList.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this._closeBtn, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this._runAttribFlowBtn, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 274);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(522, 30);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // _runAttribFlowBtn
            // 
            this._runAttribFlowBtn.AutoSize = false;
            this._runAttribFlowBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._runAttribFlowBtn.Location = new System.Drawing.Point(273, 0);
            this._runAttribFlowBtn.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._runAttribFlowBtn.MinimumSize = new System.Drawing.Size(120, 0);
            this._runAttribFlowBtn.Name = "_runAttribFlowBtn";
            this._runAttribFlowBtn.Size = new System.Drawing.Size(120, 27);
            this._runAttribFlowBtn.TabIndex = 3;
            this._runAttribFlowBtn.Text = "Run attribute flow";
            this._runAttribFlowBtn.Click += new System.EventHandler(this.OnRunAttribFlowBtn_Click);
            // 
            // AttributeFlowTaskListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 304);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this._tableLayoutPanel);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AttributeFlowTaskListForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Attribute flow tasks";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AttributeFlowTaskListForm_FormClosing);
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnAttributeFlowTaskListForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnAttributeFlowTaskListForm_HelpRequested);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #region nested types

        /// <summary>
        /// Immutable node tag for a drawing, holding the row id, display name and resolved file
        /// path. The sorter, the Run button state, grid refresh and drawing opening all check for
        /// it.
        /// </summary>
        private class DrawingTag
        {
            private readonly int _dwgId;
            private readonly string _dwgName;
            private readonly string _dwgFilePath;

            public DrawingTag(int dwgId, string dwgName, string dwgFilePath)
            {
                _dwgId = dwgId;
                _dwgName = dwgName;
                _dwgFilePath = dwgFilePath;
            }

            public int DwgId => _dwgId;

            public string DwgName => _dwgName;

            public string DwgFilePath => _dwgFilePath;
        }

        /// <summary>
        /// Empty marker tag that lets the sorter recognize folder nodes.
        /// </summary>
        private class FolderTag
        {
        }

        /// <summary>
        /// Orders sibling tree nodes: null sorts first, folders before drawings, and otherwise by
        /// node text.
        /// </summary>
        private class NodeSorter : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                var nodeX = x as TreeNode;
                var nodeY = y as TreeNode;

                // Null counts as the smallest value, so non-node entries sort before real nodes.
                if (nodeX == null && nodeY == null)
                    return 0;
                if (nodeX == null)
                    return -1;
                if (nodeY == null)
                    return 1;

                // The type rule applies only when both nodes have tags. Example: folder "Z"
                // against drawing "A" returns -1, so the folder comes first. Two folders or two
                // drawings fall through to the text comparison.
                if (nodeX.Tag != null && nodeY.Tag != null)
                {
                    var folderX = nodeX.Tag as FolderTag;
                    var folderY = nodeY.Tag as FolderTag;
                    var drawingX = nodeX.Tag as DrawingTag;
                    var drawingY = nodeY.Tag as DrawingTag;

                    // folders before drawings
                    if (folderX != null && drawingY != null)
                        return -1;
                    if (drawingX != null && folderY != null)
                        return 1;
                }

                // Uses culture-sensitive string.Compare on the displayed text.
                return string.Compare(nodeX.Text, nodeY.Text);
            }
        }

        #endregion
    }
}
