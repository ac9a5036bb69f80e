/*
 * Builds the project settings dialog: two setup calls fill a flat list of data nodes, and that
 * list is mirrored into a WinForms tree whose nodes carry their data node in Tag. Selecting a node
 * disposes the previous page and hosts a new borderless Form for the node's type in the right
 * panel, or a read-only rich text box for overview nodes. Pages call RaiseNotifyHasChangesEvent,
 * which restyles every tree node and enables Apply while any node has changes. ApplyChanges writes
 * the changed nodes and saves the project once when a node reports database changes; closing
 * without OK resets every node. Static helpers give the pages shared colours, cell styles and name
 * cleaning.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PETSettings;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantProjectSetup.PlantProjectSetup.Controls;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The Project Setup dialog: the settings tree of the current project on the left (built by
    /// the *Setup classes into <see cref="ClassTreeNodes"/>), the page of the selected node on the
    /// right; OK and Apply write every changed node through its ApplyChanges, Cancel resets them.
    /// </summary>
    public class PlantProjectSetup : XtraFormWithHelpButton
    {
        /// <summary>
        /// Fetched from LogHelper on every access rather than held in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private SplitContainerControl _splitContainer;
        private TreeView _tvSettings;
        private Panel _buttonPanel;
        private SimpleButton _btnOk;
        private SimpleButton _btnCancel;
        private SimpleButton _btnApply;
        private BarManager _barManager;
        private Bar _statusBar;
        private BarDockControl _barDockControlBottom;
        /// <summary>
        /// The hosted page form, kept so it can be removed and disposed before the next page is
        /// shown; it stays null while a rich-text view or nothing is shown.
        /// </summary>
        private Form _currentContent;
        /// <summary>
        /// Set while OnTreeAfterSelect builds a page, so a selection made during that time does not
        /// start a second page build.
        /// </summary>
        private bool _isSelecting;

        public PlantProjectSetup(ModuleKey moduleKey, Icon icon)
        {
            CurrentModuleKey = moduleKey;
            InitializeComponent();
            if (icon != null)
            {
                Icon = icon;
                ModuleIcon = icon;
            }
            // Set before BuildTree, whose root node takes this text as its display name when
            // PlantApplication has no current project.
            Text = PlantToolsResources.PlantProjectSetup_Text;
            CurrentProject = ProjectUtils.GetCurrentProjectPnIdPart();
            BuildTree();
        }

        #region Properties used by the pages

        /// <summary>The icon of the module the dialog was last opened from; the setup's own dialogs show it.</summary>
        public static Icon ModuleIcon { get; private set; }

        /// <summary>Colours the pages give their cells: the name column, read-only and disabled cells.</summary>
        public static Color NameColumnBackColor => SystemColors.ControlLight;

        /// <summary>
        /// SystemColors values are read on each access, so they follow the current Windows colour
        /// settings.
        /// </summary>
        public static Color ReadOnlyBackColor => SystemColors.Control;

        public static Color ReadOnlyTextColor => SystemColors.ControlDarkDark;

        public static Color DisabledTextColor => SystemColors.GrayText;

        /// <summary>The module the dialog was opened from; it decides which branches the tree holds.</summary>
        public ModuleKey CurrentModuleKey { get; }

        /// <summary>Every node of the tree, parents before their children.</summary>
        public List<DataNodeTree> ClassTreeNodes { get; } = new List<DataNodeTree>();

        /// <summary>The invisible root; the top-level branches hang below it.</summary>
        public DataNodeTree RootSettingsNode { get; private set; }

        /// <summary>The node whose page is shown.</summary>
        public DataNodeTree CurrentTreeDataNode { get; private set; }

        /// <summary>The P&amp;ID part of the current project (null when no project is open).</summary>
        public Project CurrentProject { get; }

        /// <summary>True while the tree is being built.</summary>
        public bool IsInit { get; private set; }

        /// <summary>Pages are shown read-only.</summary>
        public bool LockedMode { get; set; }

        /// <summary>Only the base features are offered.</summary>
        public bool IsBaseOnly { get; set; }

        /// <summary>
        /// Forwards to the SettingsManager singleton on each access; nothing here ties it to
        /// CurrentProject.
        /// </summary>
        public PETSettings PETSettings => SettingsManager.Instance.PETSettings;

        /// <summary>The text field of the dialog's status bar; the pages show their messages in it.</summary>
        public BarStaticItem StatusStripLabel { get; private set; }

        #endregion

        #region Layout

        /// <summary>
        /// Builds the controls by hand. Apply starts disabled until UpdateTreeNodeStates finds
        /// changes, and CancelButton makes Escape run OnCancelClick. The status label starts
        /// hidden, so a message only appears once a page makes it visible. The order of
        /// Controls.Add matters for docking: later-added controls are docked first, so the status
        /// bar sits at the very bottom, the button panel above it, and the split container fills
        /// the rest.
        /// </summary>
        private void InitializeComponent()
        {
            _barManager = new BarManager();
            _statusBar = new Bar(_barManager, "StatusBar");
            _barDockControlBottom = new BarDockControl();
            StatusStripLabel = new BarStaticItem { Name = "StatusStripLabel", Visibility = BarItemVisibility.Never };
            _splitContainer = new SplitContainerControl();
            _tvSettings = new TreeView();
            _buttonPanel = new Panel();
            _btnOk = new SimpleButton();
            _btnCancel = new SimpleButton();
            _btnApply = new SimpleButton();

            SuspendLayout();

            _barManager.Form = this;
            _barManager.StatusBar = _statusBar;
            _barManager.Items.Add(StatusStripLabel);
            _statusBar.DockStyle = BarDockStyle.Bottom;
            _statusBar.ItemLinks.Add(StatusStripLabel);
            _barDockControlBottom.Manager = _barManager;
            _barDockControlBottom.Dock = DockStyle.Bottom;

            _tvSettings.Name = "_tvSettings";
            _tvSettings.Dock = DockStyle.Fill;
            _tvSettings.HideSelection = false;
            _tvSettings.ShowNodeToolTips = true;
            _tvSettings.BeforeSelect += OnTreeBeforeSelect;
            _tvSettings.AfterSelect += OnTreeAfterSelect;

            _splitContainer.Name = "_splitContainer";
            _splitContainer.Dock = DockStyle.Fill;
            _splitContainer.Panel1.Controls.Add(_tvSettings);
            _splitContainer.SplitterPosition = 260;

            _btnOk.Name = "_btnOk";
            _btnOk.Text = PlantToolsResources.OK;
            _btnOk.Click += OnOkClick;
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Text = PlantToolsResources.Cancel;
            _btnCancel.Click += OnCancelClick;
            _btnApply.Name = "_btnApply";
            _btnApply.Text = PlantToolsResources.Apply;
            _btnApply.Enabled = false;
            _btnApply.Click += OnApplyClick;
            _buttonPanel.Name = "_buttonPanel";
            _buttonPanel.Dock = DockStyle.Bottom;
            _buttonPanel.Height = 40;
            foreach (SimpleButton button in new[] { _btnApply, _btnCancel, _btnOk })
            {
                button.Size = new Size(90, 26);
                button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                _buttonPanel.Controls.Add(button);
            }
            _buttonPanel.Resize += (s, e) => ArrangeButtons();

            Name = "PlantProjectSetup";
            ClientSize = new Size(1100, 720);
            MinimumSize = new Size(800, 500);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = true;
            CancelButton = _btnCancel;
            Controls.Add(_splitContainer);
            Controls.Add(_buttonPanel);
            Controls.Add(_barDockControlBottom);
            ResumeLayout(false);
            ArrangeButtons();
        }

        /// <summary>
        /// Lays the buttons out from the right edge with an 8-pixel margin and 6-pixel gaps, Apply
        /// rightmost. For a 600-pixel panel and 90-pixel buttons: Apply at 502, Cancel at 406, OK
        /// at 310. A y of 7 centres the 26-pixel buttons in the 40-pixel panel.
        /// </summary>
        private void ArrangeButtons()
        {
            int x = _buttonPanel.ClientSize.Width - 8;
            foreach (SimpleButton button in new[] { _btnApply, _btnCancel, _btnOk })
            {
                x -= button.Width;
                button.Location = new Point(x, 7);
                x -= 6;
            }
        }

        #endregion

        #region Tree

        /// <summary>Collects the nodes of every branch (parents first) and fills the tree from them.</summary>
        private void BuildTree()
        {
            // RaiseNotifyHasChangesEvent ignores calls while this is true, so nodes and pages
            // touched during the build do not restyle a half-built tree; the finally clears it
            // even when a setup call throws.
            IsInit = true;
            try
            {
                // Clearing first keeps a repeated build from duplicating nodes.
                ClassTreeNodes.Clear();
                RootSettingsNode = new DataNodeTree
                {
                    TypeOfNode = DataNodeTree.NodeType.Root,
                    UniqueId = Guid.NewGuid(),
                    Name = "Root",
                    DisplayName = PlantApplication.CurrentProject?.Name ?? Text
                };
                // The order of these two calls is the order of their branches in the tree, because
                // the tree follows the list order.
                GeneralSettingsSetup.GetGeneralSettingsTreeNode(this);
                PlantToolsSettingsSetup.GetPlantToolsSettingsTreeNode(this);

                _tvSettings.BeginUpdate();
                _tvSettings.Nodes.Clear();
                // Filled in list order, so a parent's TreeNode is found only when the parent comes
                // earlier in the list. A node whose parent is absent from the map, such as a child
                // of RootSettingsNode when the root is not in the list, is added at the top level.
                var treeNodes = new Dictionary<DataNodeTree, TreeNode>();
                foreach (DataNodeTree dataNode in ClassTreeNodes)
                {
                    var treeNode = new TreeNode(dataNode.DisplayName) { Name = dataNode.Name, Tag = dataNode };
                    treeNodes[dataNode] = treeNode;
                    if (dataNode.ParentNode != null && treeNodes.TryGetValue(dataNode.ParentNode, out TreeNode parent))
                    {
                        parent.Nodes.Add(treeNode);
                    }
                    else
                    {
                        _tvSettings.Nodes.Add(treeNode);
                    }
                }
                _tvSettings.ExpandAll();
                _tvSettings.EndUpdate();
                // Runs after EndUpdate so the colours, fonts and tooltips are applied to the
                // finished nodes.
                UpdateTreeNodeStates();
            }
            finally
            {
                IsInit = false;
            }
        }

        /// <summary>Shows each node's state: greyed when disabled, red when in error, bold when changed.</summary>
        private void UpdateTreeNodeStates()
        {
            foreach (TreeNode treeNode in AllTreeNodes(_tvSettings.Nodes))
            {
                var dataNode = (DataNodeTree)treeNode.Tag;
                bool enabled = dataNode.GetIsEnabled();
                treeNode.ToolTipText = dataNode.ToolTip ?? string.Empty;
                treeNode.ForeColor = !enabled ? SystemColors.GrayText : dataNode.HasErrors ? Color.Red : SystemColors.WindowText;
                // A null NodeFont makes the node use the TreeView's own font again.
                treeNode.NodeFont = dataNode.HasChanges ? new Font(_tvSettings.Font, FontStyle.Bold) : null;
                treeNode.Text = dataNode.DisplayName;
            }
            // Apply follows HasChanges over every node, collapsed or not, and stays off in
            // LockedMode.
            bool hasChanges = ClassTreeNodes.Any(n => n.HasChanges);
            _btnApply.Enabled = hasChanges && !LockedMode;
        }

        /// <summary>
        /// Depth-first and lazy: each node is yielded before its children, so a search stops at the
        /// first match in tree order.
        /// </summary>
        private static IEnumerable<TreeNode> AllTreeNodes(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                yield return node;
                foreach (TreeNode child in AllTreeNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        /// <summary>The tree node of a data node, or null.</summary>
        internal TreeNode FindTreeNode(DataNodeTree dataNode) =>
            AllTreeNodes(_tvSettings.Nodes).FirstOrDefault(n => n.Tag == dataNode);

        private void OnTreeBeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // A disabled node's page can't be opened; its tooltip says why.
            if (e.Node?.Tag is DataNodeTree dataNode && !dataNode.GetIsEnabled())
            {
                e.Cancel = true;
            }
        }

        private void OnTreeAfterSelect(object sender, TreeViewEventArgs e)
        {
            // A selection made while a page is being shown, for example through SelectNode,
            // changes the tree selection but does not replace the page.
            if (_isSelecting)
            {
                return;
            }
            _isSelecting = true;
            try
            {
                ShowContent(e.Node?.Tag as DataNodeTree);
            }
            catch (Exception ex)
            {
                // ShowContent has already cleared the panel and set CurrentTreeDataNode, so after
                // this error the panel stays empty for the selected node.
                GenericDialog.ShowError(293, this, $"{Text} (ShowContent)", ex.Message, ex);
            }
            finally
            {
                _isSelecting = false;
            }
        }

        /// <summary>Selects the node of this name (as the setup classes name them) and shows its page.</summary>
        public bool SelectNode(string name)
        {
            // Matches the DataNodeTree name; when names repeat, the first node in tree order wins.
            TreeNode treeNode = AllTreeNodes(_tvSettings.Nodes).FirstOrDefault(n => ((DataNodeTree)n.Tag).Name == name);
            if (treeNode == null)
            {
                return false;
            }
            _tvSettings.SelectedNode = treeNode;
            // Read back because OnTreeBeforeSelect cancels the selection of a disabled node; the
            // previous selection then stays and false is returned.
            return _tvSettings.SelectedNode == treeNode;
        }

        #endregion

        #region Pages

        private void ShowContent(DataNodeTree dataNode)
        {
            SplitGroupPanel viewPanel = _splitContainer.Panel2;
            // The previous page is disposed, not only removed, before the next one is created;
            // Clear then removes any other control, such as a rich-text view.
            if (_currentContent != null)
            {
                viewPanel.Controls.Remove(_currentContent);
                _currentContent.Dispose();
                _currentContent = null;
            }
            viewPanel.Controls.Clear();

            // Set before the page is created, so a page constructor that reads it sees the new
            // node.
            CurrentTreeDataNode = dataNode;
            if (dataNode == null)
            {
                return;
            }

            // Overview nodes get a plain control rather than a Form, so _currentContent stays null
            // for them.
            if (dataNode is DataNodeRichEditView richEditNode)
            {
                viewPanel.Controls.Add(CreateRichTextView(richEditNode));
                return;
            }

            Form content = CreateContent(dataNode, viewPanel);
            // A Form must be made non-top-level before it can be added to another control's
            // Controls, and it is not visible there until Show is called.
            content.TopLevel = false;
            content.FormBorderStyle = FormBorderStyle.None;
            content.Dock = DockStyle.Fill;
            viewPanel.Controls.Add(content);
            content.Show();
            _currentContent = content;
        }

        /// <summary>
        /// ProjectProperties and DrawingProperties share one page class; any other unlisted type,
        /// Root included, gets the empty page.
        /// </summary>
        private Form CreateContent(DataNodeTree dataNode, SplitGroupPanel viewPanel)
        {
            switch (dataNode.TypeOfNode)
            {
                case DataNodeTree.NodeType.ProjectProperties:
                case DataNodeTree.NodeType.DrawingProperties:
                    return new PlantProjectSetupControlCategoryPropertyContent(this, viewPanel);
                case DataNodeTree.NodeType.PlantToolsGeneral:
                    return new PlantProjectSetupControlPlantToolsGeneralContent(this, viewPanel);
                case DataNodeTree.NodeType.OffPageConnectorsGeneral:
                    return new PlantProjectSetupOPCGeneral(this);
                case DataNodeTree.NodeType.OffPageConnectorsMappings:
                    return new PlantProjectSetupOPCMappings(this);
                case DataNodeTree.NodeType.ChangeLogSetup:
                    return new ChangeLogSetup(this);
                case DataNodeTree.NodeType.SymbolInsertionRules:
                    return new SymbolInsertionRulesControl(this);
                case DataNodeTree.NodeType.VersionRevisionGeneral:
                    return new PlantProjectSetupControlPlantToolsVersionRevisionGeneralContent(this, viewPanel);
                case DataNodeTree.NodeType.VersionRevisionFields:
                    return new PlantProjectSetupControlPlantToolsVersionRevisionFieldsContent(this, viewPanel);
                case DataNodeTree.NodeType.VersionRevisionTable:
                    return new PlantProjectSetupControlPlantToolsVersionRevisionTableContent(this, viewPanel);
                case DataNodeTree.NodeType.Queries:
                    return new PlantProjectSetupControlPlantToolsQueriesContent(this, viewPanel);
                case DataNodeTree.NodeType.BoltCalculationSetup:
                    return new PlantProjectSetupControlBoltCalculationSetupContent(this, viewPanel);
                case DataNodeTree.NodeType.BoltCalculationLength:
                    return new PlantProjectSetupControlBoltCalculationLengthContent(this, viewPanel);
                case DataNodeTree.NodeType.BoltCalculationParts:
                    return new PlantProjectSetupControlBoltCalculationPartsContent(this, viewPanel);
                default:
                    return new PlantProjectSetupControl_NoneContent(this, viewPanel);
            }
        }

        /// <summary>The overview of a branch: its rich-text document (plain text when it isn't RTF).</summary>
        private static Control CreateRichTextView(DataNodeRichEditView node)
        {
            var box = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None };
            // The resource bytes are read as UTF-8; a missing resource shows an empty box.
            string text = node.ResourceObject == null ? string.Empty : Encoding.UTF8.GetString(node.ResourceObject);
            try
            {
                // An ordinal prefix check picks RTF. If the Rtf setter rejects the markup with an
                // ArgumentException, the raw text is shown instead.
                if (text.StartsWith(@"{\rtf", StringComparison.Ordinal))
                {
                    box.Rtf = text;
                }
                else
                {
                    box.Text = text;
                }
            }
            catch (ArgumentException)
            {
                box.Text = text;
            }
            return box;
        }

        #endregion

        #region Changes

        /// <summary>A page reports that its node's changes or errors changed.</summary>
        public void RaiseNotifyHasChangesEvent(object sender, bool hasChanges, bool hasErrors)
        {
            // The sender and both flags are not used; every node's state is re-read from the data
            // nodes.
            if (IsInit)
            {
                return;
            }
            UpdateTreeNodeStates();
        }

        /// <summary>
        /// Writes the changes of every changed node to the current project. A node in error stops
        /// the apply before anything is written. Returns false when nothing could be applied.
        /// </summary>
        public bool ApplyChanges()
        {
            // Uses IsChanged, while the tree and Apply button use HasChanges. With nothing changed
            // this returns true, so OK closes without writing anything.
            List<DataNodeTree> changed = ClassTreeNodes.Where(n => n.IsChanged()).ToList();
            if (changed.Count == 0)
            {
                return true;
            }

            // Every node is checked, not only the changed ones, so an error in an unchanged node
            // also blocks the apply; the first such node in list order is named in the dialog.
            DataNodeTree withErrors = ClassTreeNodes.FirstOrDefault(n => n.ContainsErrors());
            if (withErrors != null)
            {
                GenericDialog.ShowError(294, this, Text, string.Format("{0}: {1}", withErrors.DisplayName, PlantToolsResources.ErrorText));
                return false;
            }

            // Any node can set prjDbChanges through the ref argument, and the project is saved
            // once after all nodes. valueSave is one dictionary shared by every node's
            // ApplyChanges in this pass.
            bool prjDbChanges = false;
            var valueSave = new Dictionary<string, object>();
            try
            {
                // Nodes are applied in list order, parents first. If one throws, the nodes before
                // it have already been applied and the project save is skipped.
                foreach (DataNodeTree dataNode in changed)
                {
                    dataNode.ApplyChanges(CurrentProject, true, ref prjDbChanges, valueSave);
                }
                if (prjDbChanges)
                {
                    // With no open project, CurrentProject is null and the save is skipped.
                    CurrentProject?.Save();
                }
            }
            catch (Exception ex)
            {
                Log.Error("[ApplyChanges]", ex);
                GenericDialog.ShowError(295, this, $"{Text} (ApplyChanges)", ex.Message, ex);
                return false;
            }
            finally
            {
                // Restyles the tree after both success and failure, so bold and red marks match
                // what is left.
                UpdateTreeNodeStates();
            }
            return true;
        }

        private void OnApplyClick(object sender, EventArgs e)
        {
            // The result is not needed here: failures are already shown in a dialog.
            ApplyChanges();
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // In LockedMode nothing is applied and OK just closes. Otherwise a failed apply keeps
            // the dialog open.
            if (LockedMode || ApplyChanges())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Any close other than OK, including Cancel, Escape and the title-bar close, resets
            // every node, changed or not. Each reset is caught on its own, so one failing node
            // does not stop the rest.
            if (DialogResult != DialogResult.OK)
            {
                foreach (DataNodeTree dataNode in ClassTreeNodes)
                {
                    try
                    {
                        dataNode.ResetChanges();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[ResetChanges]", ex);
                    }
                }
            }
            base.OnFormClosed(e);
        }

        #endregion

        #region Shared by the pages

        /// <summary>
        /// The look of a grid or tree cell by the state of its row: removed rows struck out and
        /// grey, new rows bold, rows added just now green, read-only cells on a grey background.
        /// </summary>
        public static void SetRowCellStyle(AppearanceObject appearance, bool isDeleted, bool isReadOnly, bool isNew, bool isFreshAdded,
            bool isReadOnlyCell, bool isError, bool isWarning, string info)
        {
            // The text colour follows a priority: deleted, then error, then warning, then freshly
            // added. Bold and strikeout combine, so a deleted new row is grey, struck out and
            // bold. The font is only replaced when a style is set, starting from the current font
            // or the system default.
            if (appearance == null)
            {
                return;
            }
            FontStyle style = FontStyle.Regular;
            if (isDeleted)
            {
                style |= FontStyle.Strikeout;
                appearance.ForeColor = SystemColors.GrayText;
            }
            else if (isError)
            {
                appearance.ForeColor = Color.Red;
            }
            else if (isWarning)
            {
                appearance.ForeColor = Color.DarkOrange;
            }
            else if (isFreshAdded)
            {
                appearance.ForeColor = Color.Green;
            }
            if (isNew)
            {
                style |= FontStyle.Bold;
            }
            if (isReadOnly || isReadOnlyCell)
            {
                appearance.BackColor = ReadOnlyBackColor;
            }
            if (style != FontStyle.Regular)
            {
                appearance.Font = new Font(appearance.Font ?? SystemFonts.DefaultFont, style);
            }
        }

        /// <summary>A name made from a description: letters, digits and underscores only, not starting with a digit.</summary>
        public static string SanitizeName(string description)
        {
            // Null and empty input come back unchanged. The input is trimmed and each other
            // character becomes an underscore; "  3-way valve " becomes "3_way_valve", then
            // "_3_way_valve" because it starts with a digit. Whitespace-only input gives an empty
            // string, and char.IsLetterOrDigit also keeps non-ASCII letters.
            if (string.IsNullOrEmpty(description))
            {
                return description;
            }
            var sb = new StringBuilder(description.Length);
            foreach (char c in description.Trim())
            {
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            }
            if (sb.Length > 0 && char.IsDigit(sb[0]))
            {
                sb.Insert(0, '_');
            }
            return sb.ToString();
        }

        #endregion
    }
}
