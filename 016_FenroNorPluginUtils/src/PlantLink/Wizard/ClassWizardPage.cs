/*
 * Lets the user choose the class a link configuration points at. In class mode it offers the P&ID
 * or Plant 3D class hierarchy. In drawing mode it offers the drawings class of the checked P&ID,
 * Plant 3D or Ortho project parts. OnEnterWizardPage copies LinkConfig into the controls, builds
 * the tree, selects the stored class and fills the label, with _loading set so the control event
 * handlers do not write back during that sync. The tree is built lazily, one level at a time:
 * ExploreNode adds a node's children, and BeforeExpand explores those children so they show expand
 * markers. Choices made in the tree, radio buttons or checkboxes write into LinkConfig and raise
 * the completed-status event, so the wizard re-reads IsCompleted.
 */
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.Enums;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    internal class ClassWizardPage : LinkConfigWizardPage
    {
        #region Private Fields

        /// <summary>
        /// True only while OnEnterWizardPage copies LinkConfig into the controls. The AfterSelect
        /// and CheckedChanged handlers return early while it is set, so setting Checked or
        /// SelectedNode from code does not clear ClassName or rebuild the tree partway through.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// Re-read from LinkConfig.LinkType on every entry. In drawing mode the checked parts live
        /// in MultiplyClassTypes; otherwise the choice is ClassType plus ClassName.
        /// </summary>
        private bool _isDwgClass;

        private IContainer components;
        private TreeView _classTreeView;
        private Label _selectedClassLbl;
        private Label _selectedClassNameLbl;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
        private RadioButton _pidClassesRadioBtn;
        private RadioButton _p3dClassesRadioBtn;
        private CheckBox _pidDwgCheckBox;
        private CheckBox _p3dDwgCheckBox;
        private CheckBox _orthoDwgCheckBox;

        /// <summary>
        /// Resolved through LogHelper on each access rather than cached in a field.
        /// </summary>
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion Private Fields

        #region Public Constructors

        public ClassWizardPage(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it attaches it to the static language event only
            // once for this instance.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Must run before the skin and Localize calls, which touch the controls created here.
            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);
            Localize();
            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(_classTreeView);
            ControlUtils.SetControlDoubleBuffer(_classTypeTableLayoutPanel);
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// In drawing mode a single checked part is enough: MultiplyClassTypes {Ortho} is complete
        /// even with an empty ClassName. In class mode the page is complete only once ClassName is
        /// non-empty.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                if (_isDwgClass)
                {
                    if ((LinkConfig.MultiplyClassTypes.Count > 0))
                        return true;
                    return false;
                }
                else
                    return !string.IsNullOrEmpty(LinkConfig.ClassName);
            }
        }

        public override string PageName => PlantToolsResources.ClassPage_Title;

        public override string PageNumber => string.Empty;

        public override string PageDescription => PlantToolsResources.ClassPage_Description;

        #endregion Public Properties

        #region Public Methods

        public override void OnEnterWizardPage()
        {
            try
            {
                Refresh();
                _loading = true;
                // Recomputed on each entry so the page mode follows the current LinkConfig.
                _isDwgClass = LinkConfig.LinkType == LinkConfigType.DRAWING;

                // With no project, the controls are left as they are; the finally block still
                // clears _loading.
                if (Wizard.Project == null)
                    return;

                _pidClassesRadioBtn.Visible = !_isDwgClass;
                _p3dClassesRadioBtn.Visible = !_isDwgClass;
                _pidDwgCheckBox.Visible = _isDwgClass;
                _p3dDwgCheckBox.Visible = _isDwgClass;
                _orthoDwgCheckBox.Visible = _isDwgClass;

                // Setting default selection
                if (_isDwgClass && LinkConfig.MultiplyClassTypes.Count == 0)
                {
                    // An empty drawing selection defaults to P&ID. ClassType mirrors the first
                    // entry of the list, the same rule the checkbox handler applies.
                    LinkConfig.MultiplyClassTypes.Add(ClassType.PnID);
                    LinkConfig.ClassType = LinkConfig.MultiplyClassTypes[0];
                }

                // Order matters. The checked states must be set first because PopulateClassTree
                // reads them to pick its root. Selecting the stored class needs the tree, and the
                // label comes last.
                UpdateClassTypeRadioBtns();
                PopulateClassTree();
                UpdateClassesTreeView();
                UpdateSelectedClassLabel();
            }

            finally
            {
                _loading = false;
            }
        }

        public override bool OnLeaveWizardPage()
        {
            return true;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Applies current resource translations to the localized controls.
        /// </summary>
        private void Localize()
        {
            _pidClassesRadioBtn.Text = PlantToolsResources.ClassPage_PIDClasses;
            _p3dClassesRadioBtn.Text = PlantToolsResources.ClassPage_P3DClasses;
            _pidDwgCheckBox.Text = PlantToolsResources.DwgPage_PID;
            _p3dDwgCheckBox.Text = PlantToolsResources.DwgPage_P3D;
            _orthoDwgCheckBox.Text = PlantToolsResources.DwgPage_ORTHO;
            _selectedClassLbl.Text = PlantToolsResources.ClassPage_SelectedClass;
        }

        /// <summary>
        /// Handles the culture/language change event.
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The arguments for th event.
        /// </param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Populates class tree. No localization is needed.
        /// </summary>
        private void PopulateClassTree()
        {
            if (Wizard.Project == null)
                return;

            _classTreeView.Nodes.Clear();
            IClassDefinition rootClsDef = null;

            if (_isDwgClass)
            {
                // Only one root is shown even when several boxes are checked, by priority P&ID,
                // then Plant 3D, then Ortho. For example, with Plant 3D and Ortho checked, the
                // Plant 3D drawings class is shown.
                if (_pidDwgCheckBox.Checked)
                    rootClsDef = Wizard.Project.PnIdProjectPart.Database.GetDrawingsClassDefinition();
                else if (_p3dDwgCheckBox.Checked)
                {
                    if (Wizard.Project.PipingProjectPart != null && Wizard.Project.PipingProjectPart.Database != null)
                        rootClsDef = Wizard.Project.PipingProjectPart.Database.GetDrawingsClassDefinition();
                }
                else if (_orthoDwgCheckBox.Checked)
                {
                    if (Wizard.Project.OrthoProjectPart != null && Wizard.Project.OrthoProjectPart.Database != null)
                        rootClsDef = Wizard.Project.OrthoProjectPart.Database.GetDrawingsClassDefinition();
                }

                // If no root is found, for example because no box is checked or the part has no
                // database, the tree stays empty.
                if (rootClsDef != null)
                {
                    TreeNode treeNode = CreateClassTreeNode(rootClsDef);
                    _classTreeView.Nodes.Add(treeNode);
                    ExploreNode(treeNode);
                    // The drawings root is selected automatically when no class is stored.
                    // ClassTreeView_Selected is called directly because AfterSelect is ignored
                    // while _loading is set.
                    if (string.IsNullOrEmpty(LinkConfig.ClassName))
                    {
                        _classTreeView.SelectedNode = treeNode;
                        ClassTreeView_Selected(treeNode);
                    }
                }
            }
            else
            {
                // Loads the selected type classes
                if (_pidClassesRadioBtn.Checked)
                {
                    // In class mode an unchecked P&ID radio button means Plant 3D.
                    rootClsDef = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
                }
                else
                {
                    if (Wizard.Project.PipingProjectPart != null && Wizard.Project.PipingProjectPart.Database != null)
                        rootClsDef = Wizard.Project.PipingProjectPart.Database.GetRootClassDefinition();
                }

                // Populates the first node only to avoid to explore all classes 
                if (rootClsDef != null)
                {
                    // The root class itself is not shown. Each of its derived classes becomes a
                    // top-level node, explored one level deep.
                    foreach (var derivedClass in rootClsDef.GetDerivedClasses())
                    {
                        TreeNode derivedClassNode = CreateClassTreeNode(derivedClass);
                        _classTreeView.Nodes.Add(derivedClassNode);
                        ExploreNode(derivedClassNode);
                    }
                }

                // Expand root nodes
                foreach (TreeNode node in _classTreeView.Nodes)
                {
                    // Expanding raises BeforeExpand, which explores the grandchildren so they get
                    // expand markers.
                    node.Expand();
                }
            }
        }

        /// <summary>
        /// Updates text of Selected Class Name label. Depends on loaded class tree. No localization is needed.
        /// </summary>
        private void UpdateSelectedClassLabel()
        {
            // Cleared first so that a failed lookup leaves the label blank rather than stale.
            _selectedClassNameLbl.Text = null;

            if (Wizard.Project == null)
                return;

            if (!string.IsNullOrEmpty(LinkConfig.ClassName))
            {
                IClassDefinition clsDef = null;
                // Drawing mode shows the part's drawings class, not a lookup of ClassName. It uses
                // the same P&ID, Plant 3D, Ortho priority as PopulateClassTree, but reads
                // MultiplyClassTypes instead of the checkboxes.
                if (_isDwgClass)
                {
                    if (LinkConfig.MultiplyClassTypes.Contains(ClassType.PnID))
                    {
                        clsDef = Wizard.Project.PnIdProjectPart.Database.GetDrawingsClassDefinition();
                    }
                    else if (LinkConfig.MultiplyClassTypes.Contains(ClassType.Plant3D))
                    {
                        if (Wizard.Project.PipingProjectPart != null && Wizard.Project.PipingProjectPart.Database != null)
                            clsDef = Wizard.Project.PipingProjectPart.Database.GetDrawingsClassDefinition();
                    }
                    else if (LinkConfig.MultiplyClassTypes.Contains(ClassType.Ortho))
                    {
                        if (Wizard.Project.OrthoProjectPart != null && Wizard.Project.OrthoProjectPart.Database != null)
                            clsDef = Wizard.Project.OrthoProjectPart.Database.GetDrawingsClassDefinition();
                    }
                }
                else
                {
                    // In class mode, a ClassType other than PnID or Plant3D leaves the label
                    // blank.
                    if (LinkConfig.ClassType == ClassType.PnID)
                    {
                        clsDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(LinkConfig.ClassName);
                    }
                    else if (LinkConfig.ClassType == ClassType.Plant3D)
                    {
                        if (Wizard.Project.PipingProjectPart != null && Wizard.Project.PipingProjectPart.Database != null)
                            clsDef = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(LinkConfig.ClassName);
                    }
                }

                if (clsDef != null)
                {
                    _selectedClassNameLbl.Text = clsDef.LocalizedDisplayName;
                }
            }
        }

        /// <summary>
        /// Updates selected class en the classes tree view. Depends on loaded class tree. No localization is needed.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            if (string.IsNullOrEmpty(LinkConfig.ClassName))
                return;

            // FindNode explores nodes as it searches, so a name deep in the hierarchy causes those
            // branches to be built.
            TreeNode treeNode = FindNode(_classTreeView.Nodes, LinkConfig.ClassName);
            // If the name is not in the tree, the current selection is left unchanged.
            if (treeNode != null)
            {
                _classTreeView.SelectedNode = treeNode;
                return;
            }
        }

        private void UpdateClassTypeRadioBtns()
        {
            if (_isDwgClass)
            {
                // These assignments raise CheckedChanged. That is harmless during entry because
                // _loading is set.
                _pidDwgCheckBox.Checked = LinkConfig.MultiplyClassTypes.Contains(ClassType.PnID);
                _p3dDwgCheckBox.Checked = LinkConfig.MultiplyClassTypes.Contains(ClassType.Plant3D);
                _orthoDwgCheckBox.Checked = LinkConfig.MultiplyClassTypes.Contains(ClassType.Ortho);
            }
            else
            {
                // Written back into LinkConfig, so leaving the page without touching the controls
                // stores PnID.
                if (LinkConfig.ClassType == ClassType.Undefined)
                    // The default is P&ID
                    LinkConfig.ClassType = ClassType.PnID;

                _pidClassesRadioBtn.Checked = LinkConfig.ClassType == ClassType.PnID;
                _p3dClassesRadioBtn.Checked = LinkConfig.ClassType == ClassType.Plant3D;
            }
        }

        /// <summary>
        /// Searches a node in nodes recursively. No localization is needed.
        /// </summary>
        /// <param name="nodes">Nodes to search in.</param>
        /// <param name="className">Name of the class to find.</param>
        /// <returns>Node for the class or null if it is not found.</returns>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            // Each level is checked in full before descending, so a match at the current level is
            // found before any child is explored.
            foreach (TreeNode n in nodes)
            {
                if ((n.Tag is IClassDefinition classDef) && (classDef.Name == className))
                    return n;
            }

            foreach (TreeNode n in nodes)
            {
                // Ensures the children of n exist before recursing. A name that is never found
                // therefore builds the whole hierarchy below these nodes.
                ExploreNode(n);
                TreeNode foundNode = FindNode(n.Nodes, className);
                if (foundNode != null)
                    return foundNode;
            }

            return null;
        }

        /// <summary>
        /// Creates a new tree node for the class definition.
        /// </summary>
        /// <param name="clsDef">Class definition.</param>
        /// <returns>New node for the class definition.</returns>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            // The definition is kept in Tag; FindNode, ExploreNode and ClassTreeView_Selected read
            // it back from there.
            return new TreeNode(clsDef.LocalizedDisplayName) { Tag = clsDef };
        }

        /// <summary>
        /// Explores a node. 
        /// </summary>
        /// <param name="node">Node to explore.</param>
        private static void ExploreNode(TreeNode node)
        {
            // Return if the node is already explored
            if (node.Nodes.Count > 0)
                return;

            IClassDefinition cd = node.Tag as IClassDefinition;
            if (cd != null)
            {
                foreach (IClassDefinition derivedClass in cd.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(derivedClass));
                }
            }
        }

        /// <summary>
        /// Checks selected node of _classTreeView and changes CompleteStatus acording to it
        /// </summary>
        private void ClassTreeView_Selected(TreeNode node)
        {
            // Nodes whose Tag is not an IClassDefinition are ignored, leaving LinkConfig
            // unchanged.
            IClassDefinition cd = node.Tag as IClassDefinition;

            if (cd != null)
            {
                LinkConfig.ClassName = cd.Name;
                UpdateSelectedClassLabel();
                RaiseCompletedStatusChangedEvent();
            }
        }

        private void OnClassTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Exploring the children of the expanding node gives each of them its own child level,
            // so their expand markers appear before they are opened.
            foreach (TreeNode n in e.Node.Nodes)
                ExploreNode(n);
        }

        private void OnClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_loading)
                return;

            // Only user selections reach here; selections made during entry are handled by the
            // explicit call in PopulateClassTree.
            ClassTreeView_Selected(e.Node);
        }

        private void OnPidClassesRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;

            // Only the P&ID button is wired. Radio buttons in the same container uncheck each
            // other, so choosing either one raises this event, and Checked false means Plant 3D.
            LinkConfig.ClassType = _pidClassesRadioBtn.Checked ? ClassType.PnID : ClassType.Plant3D;
            // The class is cleared because the other hierarchy has different classes. Class mode
            // does not auto-select, so the label goes blank and IsCompleted turns false until a
            // class is picked.
            LinkConfig.ClassName = null;
            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateSelectedClassLabel();
            RaiseCompletedStatusChangedEvent();
        }

        private void OnDwgCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;

            ClassType cType;
            // All three checkboxes share this handler; the sender decides which part is toggled,
            // and anything other than the P&ID or Plant 3D box counts as Ortho.
            CheckBox cbx = (CheckBox)sender;
            if (cbx == _pidDwgCheckBox)
                cType = ClassType.PnID;
            else if (cbx == _p3dDwgCheckBox)
                cType = ClassType.Plant3D;
            else
                cType = ClassType.Ortho;

            if (cbx.Checked)
            {
                LinkConfig.MultiplyClassTypes.Add(cType);
            }
            else
            {
                LinkConfig.MultiplyClassTypes.Remove(cType);
            }
            // ClassType follows the first list entry. Checking P&ID then Ortho gives [PnID,
            // Ortho], so PnID. Unchecking P&ID leaves [Ortho], so Ortho. Unchecking all gives
            // Undefined, and IsCompleted turns false.
            LinkConfig.ClassType = LinkConfig.MultiplyClassTypes.Count > 0 ? LinkConfig.MultiplyClassTypes[0] : ClassType.Undefined;
            // ClassName is not cleared here, so the drawings root is auto-selected only when no
            // class was stored.
            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateSelectedClassLabel();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Releases all resources used by this <see cref="ClassWizardPage"/>.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see
        /// langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._classTreeView = new System.Windows.Forms.TreeView();
            this._selectedClassLbl = new System.Windows.Forms.Label();
            this._selectedClassNameLbl = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._classTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._pidClassesRadioBtn = new System.Windows.Forms.RadioButton();
            this._p3dClassesRadioBtn = new System.Windows.Forms.RadioButton();
            this._pidDwgCheckBox = new System.Windows.Forms.CheckBox();
            this._p3dDwgCheckBox = new System.Windows.Forms.CheckBox();
            this._orthoDwgCheckBox = new System.Windows.Forms.CheckBox();
            this._tableLayoutPanel.SuspendLayout();
            this._classTypeTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _classTreeView
            // 
            this._tableLayoutPanel.SetColumnSpan(this._classTreeView, 2);
            this._classTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classTreeView.HideSelection = false;
            this._classTreeView.Location = new System.Drawing.Point(13, 65);
            this._classTreeView.Name = "_classTreeView";
            this._classTreeView.Size = new System.Drawing.Size(342, 294);
            this._classTreeView.TabIndex = 0;
            this._classTreeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassTreeView_BeforeExpand);
            this._classTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnClassTreeView_AfterSelect);
            // 
            // _selectedClassLbl
            // 
            this._selectedClassLbl.AutoSize = true;
            this._selectedClassLbl.Location = new System.Drawing.Point(13, 365);
            this._selectedClassLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedClassLbl.Name = "_selectedClassLbl";
            this._selectedClassLbl.Size = new System.Drawing.Size(79, 13);
            this._selectedClassLbl.TabIndex = 2;
            this._selectedClassLbl.Text = "Selected class:";
            // 
            // _selectedClassNameLbl
            // 
            this._selectedClassNameLbl.AutoSize = true;
            this._selectedClassNameLbl.Location = new System.Drawing.Point(98, 365);
            this._selectedClassNameLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._selectedClassNameLbl.Name = "_selectedClassNameLbl";
            this._selectedClassNameLbl.Size = new System.Drawing.Size(0, 13);
            this._selectedClassNameLbl.TabIndex = 3;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._classTreeView, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._selectedClassNameLbl, 1, 2);
            this._tableLayoutPanel.Controls.Add(this._selectedClassLbl, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._classTypeTableLayoutPanel, 0, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(368, 402);
            this._tableLayoutPanel.TabIndex = 4;
            // 
            // _classTypeTableLayoutPanel
            // 
      this._classTypeTableLayoutPanel.AutoSize = true;
            this._classTypeTableLayoutPanel.AutoSizeMode =  System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._classTypeTableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.SetColumnSpan(this._classTypeTableLayoutPanel, 2);
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._classTypeTableLayoutPanel.Controls.Add(this._pidClassesRadioBtn, 0, 0);
            this._classTypeTableLayoutPanel.Controls.Add(this._p3dClassesRadioBtn, 1, 0);
            this._classTypeTableLayoutPanel.Controls.Add(this._pidDwgCheckBox, 0, 1);
            this._classTypeTableLayoutPanel.Controls.Add(this._p3dDwgCheckBox, 1, 1);
            this._classTypeTableLayoutPanel.Controls.Add(this._orthoDwgCheckBox, 2, 1);
            this._classTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classTypeTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            this._classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
            this._classTypeTableLayoutPanel.RowCount = 2;
            this._classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._classTypeTableLayoutPanel.Size = new System.Drawing.Size(342, 46);
            this._classTypeTableLayoutPanel.TabIndex = 4;
            // 
            // _pidClassesRadioBtn
            // 
            this._pidClassesRadioBtn.AutoSize = true;
            this._pidClassesRadioBtn.Location = new System.Drawing.Point(3, 3);
            this._pidClassesRadioBtn.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this._pidClassesRadioBtn.Name = "_pidClassesRadioBtn";
            this._pidClassesRadioBtn.Size = new System.Drawing.Size(82, 17);
            this._pidClassesRadioBtn.TabIndex = 0;
            this._pidClassesRadioBtn.TabStop = true;
            this._pidClassesRadioBtn.Text = "P&ID Classes";
            this._pidClassesRadioBtn.UseVisualStyleBackColor = true;
            this._pidClassesRadioBtn.CheckedChanged += new System.EventHandler(this.OnPidClassesRadioBtn_CheckedChanged);
            // 
            // _p3dClassesRadioBtn
            // 
            this._p3dClassesRadioBtn.AutoSize = true;
            this._p3dClassesRadioBtn.Location = new System.Drawing.Point(120, 3);
            this._p3dClassesRadioBtn.Name = "_p3dClassesRadioBtn";
            this._p3dClassesRadioBtn.Size = new System.Drawing.Size(85, 17);
            this._p3dClassesRadioBtn.TabIndex = 1;
            this._p3dClassesRadioBtn.TabStop = true;
            this._p3dClassesRadioBtn.Text = "P3D Classes";
            this._p3dClassesRadioBtn.UseVisualStyleBackColor = true;
            // 
            // _pidDwgCheckBox
            // 
            this._pidDwgCheckBox.AutoSize = true;
            this._pidDwgCheckBox.Location = new System.Drawing.Point(3, 26);
            this._pidDwgCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            this._pidDwgCheckBox.Name = "_pidDwgCheckBox";
            this._pidDwgCheckBox.Size = new System.Drawing.Size(99, 17);
            this._pidDwgCheckBox.TabIndex = 2;
            this._pidDwgCheckBox.Text = "P&ID DWG Prop";
            this._pidDwgCheckBox.UseVisualStyleBackColor = true;
            this._pidDwgCheckBox.CheckedChanged += new System.EventHandler(this.OnDwgCheckBox_CheckedChanged);
            // 
            // _p3dDwgCheckBox
            // 
            this._p3dDwgCheckBox.AutoSize = true;
            this._p3dDwgCheckBox.Location = new System.Drawing.Point(120, 26);
            this._p3dDwgCheckBox.Name = "_p3dDwgCheckBox";
            this._p3dDwgCheckBox.Size = new System.Drawing.Size(102, 17);
            this._p3dDwgCheckBox.TabIndex = 3;
            this._p3dDwgCheckBox.Text = "P3D DWG Prop";
            this._p3dDwgCheckBox.UseVisualStyleBackColor = true;
            this._p3dDwgCheckBox.CheckedChanged += new System.EventHandler(this.OnDwgCheckBox_CheckedChanged);
            // 
            // _orthoDwgCheckBox
            // 
            this._orthoDwgCheckBox.AutoSize = true;
            this._orthoDwgCheckBox.Location = new System.Drawing.Point(228, 26);
            this._orthoDwgCheckBox.Name = "_orthoDwgCheckBox";
            this._orthoDwgCheckBox.Size = new System.Drawing.Size(107, 17);
            this._orthoDwgCheckBox.TabIndex = 4;
            this._orthoDwgCheckBox.Text = "Ortho DWG Prop";
            this._orthoDwgCheckBox.UseVisualStyleBackColor = true;
            this._orthoDwgCheckBox.CheckedChanged += new System.EventHandler(this.OnDwgCheckBox_CheckedChanged);
            // 
            // ClassWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "ClassWizardPage";
            this.Size = new System.Drawing.Size(368, 402);
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._classTypeTableLayoutPanel.ResumeLayout(false);
            this._classTypeTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Private Methods
    }
}
