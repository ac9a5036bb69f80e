/*
 * Shows a modal dialog where the user picks one drawing from the project's drawing and folder
 * hierarchy, and exposes the choice through SelectedDrawing. The constructor that takes a
 * ProjectPartManager loads the tree: top-level items come from GetDrawingsAndFolders, and
 * DrawingsTreeViewExploreNode adds each folder's children recursively. Selecting or
 * double-clicking a node sets SelectedDrawing, and EnableAddButton keeps the Add button usable
 * only while a drawing is chosen. Add closes with OK and keeps the choice, while Cancel clears it,
 * so callers read SelectedDrawing after ShowDialog returns.
 */
using FenroNor.ElriTor;
using FenroNor.PlantDataManager;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using log4net;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager
{
    using PlantToolLogger;

    internal class NPOAddDrawingSelector : XtraFormWithHelpButton
    {
        #region [Private Fields]
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Supplies the drawings and folders and the SelectedDrawings set used for row filtering;
        /// it stays null with the parameterless constructor, which leaves the tree empty.
        /// </summary>
        private readonly ProjectPartManager _projectPartManager;
        #endregion

        #region [Constructors]

        /// <summary>
        /// Builds the controls, applies skin colours and sets the localized texts, but does not
        /// load the tree.
        /// </summary>
        internal NPOAddDrawingSelector()
        {
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            Localize();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the tree control exists before it is filled;
        /// the Add button starts disabled because nothing is selected yet.
        /// </summary>
        internal NPOAddDrawingSelector(ProjectPartManager projectPartManager) : this()
        {
            _projectPartManager = projectPartManager;
            DrawingsTreeViewFill();
            EnableAddButton();
        }
        #endregion

        #region [Private Methods]
        private void Localize()
        {
            // The text is cleared so the label shows only the icon.
            _lblnfoImage.Text = null;
            _lblnfoImage.ImageOptions.Image = PlantToolsResources.SysIcon_Question_64x64;
            _header.Text = PlantToolsResources.NPOAddDrawingSelector_Header;
            _description.Text = PlantToolsResources.NPOAddDrawingSelector_Description;
            _grpSelectDrawing.Text = PlantToolsResources.NPOAddDrawingSelector_SelectDrawing;
            _btnCancel.Text = PlantToolsResources.CancelBtn;
            _btnAdd.Text = PlantToolsResources.AddNPOBtn;
            Text = PlantToolsResources.NPOAddDrawingSelector_Text;
        }

        /// <summary>
        /// Read from the singleton on each use; it supplies drawing display names and guards custom
        /// drawing.
        /// </summary>
        private ProjectManager CurrentProject => Manager.Instance.CurrentProject;

        /// <summary>
        /// Hidden from designer serialization; set by the selection and double-click handlers and
        /// cleared by Cancel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DrawingFileProjectItem SelectedDrawing { get; internal set; }

        #region [Drawings TreeView]
        private void DrawingsTreeViewFill()
        {
            // The order matters: nodes use image index 0 for drawings and 1 for folders.
            var images = new ImageList();
            images.Images.Add(PlantToolsResources.PPM_Tree_DrawingImage);
            images.Images.Add(PlantToolsResources.PPM_Tree_FolderImage);
            _drawingsTreeView.SelectImageList = images;

            try
            {
                // Updates stay suspended while nodes are rebuilt; the finally block calls
                // EndUpdate even on the early returns below.
                _drawingsTreeView.BeginUpdate();
                _drawingsTreeView.Nodes.Clear();

                if (_projectPartManager == null)
                    return;

                var drawingsPart = _projectPartManager.GetDrawingsAndFolders();
                if (drawingsPart == null || drawingsPart.ChildItems.Count == 0)
                    return;

                // A null parent makes AppendNode add each item at the top level.
                TreeListNode nodeRoot = null;
                foreach (var drvItem in drawingsPart.ChildItems)
                {
                    if (drvItem is DrawingFileProjectItem dwgItem)
                    {
                        var displayName = CurrentProject.GetDrawingDisplayName(dwgItem);
                        var node = _drawingsTreeView.AppendNode(null, nodeRoot);
                        node.Tag = dwgItem;
                        node[0] = displayName;
                        node.ImageIndex = node.SelectImageIndex = 0;
                    }
                    else if (drvItem is FolderProjectItem folderItem)
                    {
                        var node = _drawingsTreeView.AppendNode(null, nodeRoot);
                        node.Tag = folderItem;
                        node[0] = folderItem.Name;
                        node.ImageIndex = node.SelectImageIndex = 1;
                        // Fills the folder's subtree before moving on to the next sibling.
                        DrawingsTreeViewExploreNode(node);
                    }
                }
                // Expands every folder, then clears the selection so no drawing is preselected and
                // Add stays disabled.
                _drawingsTreeView.ExpandAll();
                _drawingsTreeView.Selection.Clear();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // Logs the error and rethrows it, so the constructor fails instead of showing a
                // partial tree.
                throw;
            }
            finally
            {
                _drawingsTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// Recursion depth follows folder nesting; a node not tagged with a folder adds nothing.
        /// </summary>
        private void DrawingsTreeViewExploreNode(TreeListNode node)
        {
            if (!(node.Tag is FolderProjectItem folderItemParent))
                return;

            foreach (var drvItem in folderItemParent.ChildItems)
            {
                if (drvItem is DrawingFileProjectItem dwgItem)
                {
                    var displayName = CurrentProject.GetDrawingDisplayName(dwgItem);
                    var childNode = node.TreeList.AppendNode(null, node);
                    childNode[0] = displayName;
                    childNode.Tag = dwgItem;
                    childNode.ImageIndex = childNode.SelectImageIndex = 0;
                }
                else if (drvItem is FolderProjectItem folderItem)
                {
                    var childNode = node.TreeList.AppendNode(null, node);
                    childNode[0] = folderItem.Name;
                    childNode.Tag = folderItem;
                    childNode.ImageIndex = childNode.SelectImageIndex = 1;
                    DrawingsTreeViewExploreNode(childNode);
                }
            }
        }

        private void OnDrawingsTreeView_SelectionChanged(object sender, EventArgs e)
        {
            var selection = (sender as TreeList).Selection;
            // Only the first selected node counts, and a folder node yields null, which disables
            // Add.
            SelectedDrawing = (selection != null && selection.Count > 0 && selection[0].Tag is DrawingFileProjectItem drawing) ? drawing : null;
            EnableAddButton();
        }

        private void OnDrawingsTreeView_DrawNode(object sender, CustomDrawNodeCellEventArgs e)
        {
            // Hidden nodes, or having no current project, leave the default appearance.
            if (!e.Node.Visible || CurrentProject == null)
                return;

            var skin = CommonSkins.GetSkin(LookAndFeel);
            var appVars = skin.Colors;

            // Colours are looked up by name in the current skin, so the tree follows the active
            // theme.
            e.Appearance.ForeColor = appVars["ControlText"];
            e.Appearance.BackColor = Color.Transparent;

            if (e.Node.Selected)
            {
                e.Appearance.BackColor = appVars["Highlight"];
                e.Appearance.ForeColor = appVars["HighlightText"];
            }
            else if (e.Node.Focused)
            {
                e.Appearance.ForeColor = appVars["ControlText"];
                e.Appearance.BackColor = _drawingsTreeView.BackColor;
            }
        }

        private void OnDrawingsTreeView_CustomRowFilter(object sender, CustomRowFilterEventArgs e)
        {
            // Filtering applies only while the manager holds a non-empty SelectedDrawings set; a
            // node is then shown only if its tagged item is in that set, folders included.
            // Otherwise Handled stays false and default filtering runs.
            if (_projectPartManager.SelectedDrawings != null && _projectPartManager.SelectedDrawings.Count > 0)
            {
                if (_projectPartManager.SelectedDrawings.Contains(e.Node.Tag))
                {
                    e.Visible = true;
                }
                else
                {
                    e.Visible = false;
                }
                e.Handled = true;
            }
        }

        private void OnDrawingsTreeView_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            // Folder and untagged nodes can't take focus, so focus lands only on drawings.
            if (e.Node.Tag == null || e.Node.Tag is FolderProjectItem)
                e.CanFocus = false;
        }

        private void OnDrawingsTreeView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            int res = 0;
            // Folders sort before drawings, and items of the same kind compare by display text
            // using ordinal order. For example, a folder "Z" still comes before a drawing "A", and
            // drawing "B" (code 66) comes before "a" (code 97).
            if (e.Node1 == null && e.Node2 == null)
                res = 0;
            else if (e.Node1 == null)
                res = -1;
            else if (e.Node2 == null)
                res = 1;
            else if (e.Node1.Tag is DrawingFileProjectItem && e.Node2.Tag is FolderProjectItem)
                res = 1;
            else if (e.Node1.Tag is FolderProjectItem && e.Node2.Tag is DrawingFileProjectItem)
                res = -1;
            else
                res = string.CompareOrdinal(e.Node1.GetDisplayText(0), e.Node2.GetDisplayText(0));

            // Descending order negates the result, which also puts drawings before folders.
            e.Result = e.SortOrder == SortOrder.Ascending ? res : -res;
        }
        #endregion

        #endregion

        #region [Public Methods]

        /// <summary>
        /// Hides Form.ShowDialog, so it runs only through a reference of this type; the dialog
        /// opens centred on the mouse cursor.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            CommonUiUtils.CenterToCursor(this);
            return base.ShowDialog();
        }

        public new DialogResult ShowDialog(IWin32Window owner)
        {
            // A null owner falls back to the cursor-centred overload.
            if (owner == null)
                return ShowDialog();

            return base.ShowDialog(owner);
        }
        #endregion

        #region [Private Event Handlers]

        private void EnableAddButton()
        {
            _btnAdd.Enabled = (SelectedDrawing != null);
        }

        private void OnCancel_Click(object sender, EventArgs e)
        {
            // Clearing the selection lets callers treat a null result as cancelled; the button's
            // DialogResult is Cancel.
            SelectedDrawing = null;
            Close();
        }

        /// <summary>
        /// The button's DialogResult of OK becomes the dialog result, and SelectedDrawing is left
        /// as chosen.
        /// </summary>
        private void OnAdd_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnDrawingsTreeView_DoubleClick(object sender, EventArgs e)
        {
            // Hit-tests the current mouse position, converted to the tree's client coordinates, to
            // find the node that was double-clicked.
            var info = (sender as TreeList).CalcHitInfo((sender as TreeList).PointToClient(Control.MousePosition));
            if (info.Node != null)
            {
                // A folder node gives null here, which disables Add before the click is performed.
                SelectedDrawing = info.Node.Tag as DrawingFileProjectItem;
                EnableAddButton();
                _btnAdd.PerformClick();
            }
        }
        #endregion

        #region [Designer]

        private IContainer components = null;
        private TableLayoutPanel _tlpMain;
        private Panel _plInfo;
        private TableLayoutPanel _lpInfo;
        private DevExpress.XtraEditors.LabelControl _description;
        private DevExpress.XtraEditors.LabelControl _header;
        private TableLayoutPanel _lpInfoImage;
        private DevExpress.XtraEditors.LabelControl _lblnfoImage;
        private TableLayoutPanel _tlpButtonRow;
        private DevExpress.XtraEditors.SimpleButton _btnCancel;
        private DevExpress.XtraEditors.SimpleButton _btnAdd;
        private DevExpress.XtraEditors.GroupControl _grpSelectDrawing;
        private TreeList _drawingsTreeView;
        private TreeListColumn _drawingsTreeView_MainColumn;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;

        /// <summary>
        /// Disposes the components container, which owns the behavior manager, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header panel, the tree in a group box, and a button row. It also
        /// wires the tree events and sets the main column to custom ascending sort, which routes
        /// ordering through OnDrawingsTreeView_CustomColumnSort. Enter maps to Add and Escape maps
        /// to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _tlpMain = new TableLayoutPanel();
            _plInfo = new Panel();
            _lpInfo = new TableLayoutPanel();
            _description = new DevExpress.XtraEditors.LabelControl();
            _header = new DevExpress.XtraEditors.LabelControl();
            _lpInfoImage = new TableLayoutPanel();
            _lblnfoImage = new DevExpress.XtraEditors.LabelControl();
            _tlpButtonRow = new TableLayoutPanel();
            _btnCancel = new DevExpress.XtraEditors.SimpleButton();
            _btnAdd = new DevExpress.XtraEditors.SimpleButton();
            _grpSelectDrawing = new DevExpress.XtraEditors.GroupControl();
            _drawingsTreeView = new TreeList();
            _drawingsTreeView_MainColumn = new TreeListColumn();
            behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            _tlpMain.SuspendLayout();
            _plInfo.SuspendLayout();
            _lpInfo.SuspendLayout();
            _lpInfoImage.SuspendLayout();
            _tlpButtonRow.SuspendLayout();
            ((ISupportInitialize)_grpSelectDrawing).BeginInit();
            _grpSelectDrawing.SuspendLayout();
            ((ISupportInitialize)_drawingsTreeView).BeginInit();
            ((ISupportInitialize)behaviorManager1).BeginInit();
            SuspendLayout();
            //
            // _tlpMain
            //
            _tlpMain.AutoSize = true;
            _tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpMain.ColumnCount = 1;
            _tlpMain.ColumnStyles.Add(new ColumnStyle());
            _tlpMain.Controls.Add(_plInfo, 0, 0);
            _tlpMain.Controls.Add(_tlpButtonRow, 0, 2);
            _tlpMain.Controls.Add(_grpSelectDrawing, 0, 1);
            _tlpMain.Dock = DockStyle.Fill;
            _tlpMain.Location = new Point(0, 0);
            _tlpMain.Margin = new Padding(0);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.RowCount = 3;
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.Size = new Size(598, 318);
            _tlpMain.TabIndex = 0;
            //
            // _plInfo
            //
            _plInfo.AutoSize = true;
            _plInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _plInfo.Controls.Add(_lpInfo);
            _plInfo.Dock = DockStyle.Fill;
            _plInfo.Location = new Point(0, 0);
            _plInfo.Margin = new Padding(0);
            _plInfo.Name = "_plInfo";
            _plInfo.Size = new Size(598, 84);
            _plInfo.TabIndex = 6;
            //
            // _lpInfo
            //
            _lpInfo.AutoSize = true;
            _lpInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpInfo.ColumnCount = 2;
            _lpInfo.ColumnStyles.Add(new ColumnStyle());
            _lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpInfo.Controls.Add(_description, 1, 1);
            _lpInfo.Controls.Add(_header, 1, 0);
            _lpInfo.Controls.Add(_lpInfoImage, 0, 0);
            _lpInfo.Dock = DockStyle.Fill;
            _lpInfo.Location = new Point(0, 0);
            _lpInfo.Name = "_lpInfo";
            _lpInfo.Padding = new Padding(10);
            _lpInfo.RowCount = 2;
            _lpInfo.RowStyles.Add(new RowStyle());
            _lpInfo.RowStyles.Add(new RowStyle());
            _lpInfo.Size = new Size(598, 84);
            _lpInfo.TabIndex = 0;
            //
            // _description
            //
            _description.Appearance.Options.UseTextOptions = true;
            _description.Appearance.TextOptions.VAlignment = VertAlignment.Top;
            _description.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            _description.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            _description.Dock = DockStyle.Fill;
            _description.Location = new Point(87, 38);
            _description.Margin = new Padding(3, 5, 10, 0);
            _description.Name = "_description";
            _description.Size = new Size(491, 36);
            _description.TabIndex = 3;
            _description.Text = "ResXX:NPOs cannot be created for project and must always ...";
            //
            // _header
            //
            _header.Appearance.Font = new Font("Tahoma", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            _header.Appearance.Options.UseFont = true;
            _header.Appearance.Options.UseTextOptions = true;
            _header.Appearance.TextOptions.VAlignment = VertAlignment.Center;
            _header.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            _header.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            _header.Dock = DockStyle.Fill;
            _header.Location = new Point(87, 10);
            _header.Margin = new Padding(3, 0, 10, 0);
            _header.Name = "_header";
            _header.Size = new Size(491, 23);
            _header.TabIndex = 2;
            _header.Text = "ResXX:Adding Not-Placed Object (NPO) to Project";
            //
            // _lpInfoImage
            //
            _lpInfoImage.AutoSize = true;
            _lpInfoImage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpInfoImage.ColumnCount = 1;
            _lpInfoImage.ColumnStyles.Add(new ColumnStyle());
            _lpInfoImage.Controls.Add(_lblnfoImage, 0, 0);
            _lpInfoImage.Dock = DockStyle.Fill;
            _lpInfoImage.Location = new Point(10, 10);
            _lpInfoImage.Margin = new Padding(0, 0, 10, 0);
            _lpInfoImage.Name = "_lpInfoImage";
            _lpInfoImage.RowCount = 2;
            _lpInfo.SetRowSpan(_lpInfoImage, 2);
            _lpInfoImage.RowStyles.Add(new RowStyle());
            _lpInfoImage.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _lpInfoImage.Size = new Size(64, 64);
            _lpInfoImage.TabIndex = 4;
            //
            // _lblnfoImage
            //
            _lblnfoImage.Dock = DockStyle.Fill;
            _lblnfoImage.Location = new Point(0, 0);
            _lblnfoImage.Margin = new Padding(0);
            _lblnfoImage.MaximumSize = new Size(64, 64);
            _lblnfoImage.MinimumSize = new Size(64, 64);
            _lblnfoImage.Name = "_lblnfoImage";
            _lblnfoImage.Size = new Size(64, 64);
            _lblnfoImage.TabIndex = 0;
            _lblnfoImage.Text = "ResXX:Image";
            //
            // _tlpButtonRow
            //
            _tlpButtonRow.AutoSize = true;
            _tlpButtonRow.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpButtonRow.ColumnCount = 3;
            _tlpButtonRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpButtonRow.ColumnStyles.Add(new ColumnStyle());
            _tlpButtonRow.ColumnStyles.Add(new ColumnStyle());
            _tlpButtonRow.Controls.Add(_btnCancel, 2, 0);
            _tlpButtonRow.Controls.Add(_btnAdd, 1, 0);
            _tlpButtonRow.Dock = DockStyle.Fill;
            _tlpButtonRow.Location = new Point(0, 285);
            _tlpButtonRow.Margin = new Padding(0);
            _tlpButtonRow.Name = "_tlpButtonRow";
            _tlpButtonRow.Padding = new Padding(10, 0, 10, 10);
            _tlpButtonRow.RowCount = 1;
            _tlpButtonRow.RowStyles.Add(new RowStyle());
            _tlpButtonRow.Size = new Size(598, 33);
            _tlpButtonRow.TabIndex = 7;
            //
            // _btnCancel
            //
            _btnCancel.AutoSize = false;
            _btnCancel.DialogResult = DialogResult.Cancel;
            _btnCancel.Dock = DockStyle.Fill;
            _btnCancel.Location = new Point(508, 0);
            _btnCancel.Margin = new Padding(10, 0, 0, 0);
            _btnCancel.MinimumSize = new Size(75, 23);
            _btnCancel.Name = "_btnCancel";
            _btnCancel.Size = new Size(80, 23);
            _btnCancel.TabIndex = 0;
            _btnCancel.Text = "ResXX:&Cancel";
            _btnCancel.Click += OnCancel_Click;
            //
            // _btnAdd
            //
            _btnAdd.AutoSize = false;
            _btnAdd.DialogResult = DialogResult.OK;
            _btnAdd.Dock = DockStyle.Fill;
            _btnAdd.Location = new Point(407, 0);
            _btnAdd.Margin = new Padding(10, 0, 0, 0);
            _btnAdd.MinimumSize = new Size(75, 23);
            _btnAdd.Name = "_btnAdd";
            _btnAdd.Size = new Size(91, 23);
            _btnAdd.TabIndex = 1;
            _btnAdd.Text = "ResXX:&Add NPO";
            _btnAdd.Click += OnAdd_Click;
            //
            // _grpSelectDrawing
            //
            _grpSelectDrawing.AutoSize = true;
            _grpSelectDrawing.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _grpSelectDrawing.Controls.Add(_drawingsTreeView);
            _grpSelectDrawing.Dock = DockStyle.Fill;
            _grpSelectDrawing.Location = new Point(10, 94);
            _grpSelectDrawing.Margin = new Padding(10);
            _grpSelectDrawing.Name = "_grpSelectDrawing";
            _grpSelectDrawing.Padding = new Padding(5);
            _grpSelectDrawing.Size = new Size(578, 181);
            _grpSelectDrawing.TabIndex = 8;
            _grpSelectDrawing.Text = "ResXX:Select Drawing";
            //
            // _drawingsTreeView
            //
            _drawingsTreeView.Columns.AddRange(new TreeListColumn[] { _drawingsTreeView_MainColumn });
            _drawingsTreeView.Dock = DockStyle.Fill;
            _drawingsTreeView.Location = new Point(7, 28);
            _drawingsTreeView.Margin = new Padding(0);
            _drawingsTreeView.Name = "_drawingsTreeView";
            _drawingsTreeView.OptionsBehavior.Editable = false;
            _drawingsTreeView.OptionsMenu.ShowExpandCollapseItems = false;
            _drawingsTreeView.OptionsView.ShowRoot = false;
            _drawingsTreeView.Size = new Size(564, 146);
            _drawingsTreeView.TabIndex = 5;
            _drawingsTreeView.ViewStyle = TreeListViewStyle.TreeList;
            _drawingsTreeView.BeforeFocusNode += OnDrawingsTreeView_BeforeFocusNode;
            _drawingsTreeView.CustomColumnSort += OnDrawingsTreeView_CustomColumnSort;
            _drawingsTreeView.SelectionChanged += OnDrawingsTreeView_SelectionChanged;
            _drawingsTreeView.CustomDrawNodeCell += OnDrawingsTreeView_DrawNode;
            _drawingsTreeView.CustomRowFilter += OnDrawingsTreeView_CustomRowFilter;
            _drawingsTreeView.DoubleClick += OnDrawingsTreeView_DoubleClick;
            //
            // _drawingsTreeView_MainColumn
            //
            _drawingsTreeView_MainColumn.Caption = "_drawingsTreeView_MainColumn";
            _drawingsTreeView_MainColumn.FieldName = "_drawingsTreeView_MainColumn";
            _drawingsTreeView_MainColumn.Name = "_drawingsTreeView_MainColumn";
            _drawingsTreeView_MainColumn.SortMode = ColumnSortMode.Custom;
            _drawingsTreeView_MainColumn.SortOrder = SortOrder.Ascending;
            _drawingsTreeView_MainColumn.Visible = true;
            _drawingsTreeView_MainColumn.VisibleIndex = 0;
            //
            // NPOAddDrawingSelector
            //
            AcceptButton = _btnAdd;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            CancelButton = _btnCancel;
            ClientSize = new Size(598, 318);
            Controls.Add(_tlpMain);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MinimumSize = new Size(550, 350);
            HelpButton = true;
            Name = "NPOAddDrawingSelector";
            Text = "ResXX:NPOAddDrawingSelector";
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            _plInfo.ResumeLayout(false);
            _plInfo.PerformLayout();
            _lpInfo.ResumeLayout(false);
            _lpInfo.PerformLayout();
            _lpInfoImage.ResumeLayout(false);
            _lpInfoImage.PerformLayout();
            _tlpButtonRow.ResumeLayout(false);
            _tlpButtonRow.PerformLayout();
            ((ISupportInitialize)_grpSelectDrawing).EndInit();
            _grpSelectDrawing.ResumeLayout(false);
            ((ISupportInitialize)_drawingsTreeView).EndInit();
            ((ISupportInitialize)behaviorManager1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
