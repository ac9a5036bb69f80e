/*
 * A wizard page that picks the class a link configuration targets. For drawing-property links it
 * offers checkboxes of project parts, which fill LinkConfig.MultiplyClassTypes, and shows a
 * drawings class definition; otherwise it offers a PnId/Piping choice, stored in
 * LinkConfig.ClassType, and shows that database's class hierarchy. On entry, OnEnterWizardPage
 * syncs the controls from LinkConfig, builds the tree, reselects the stored class and refreshes
 * the label, with _loading muting the control handlers meanwhile. Tree children load lazily, one
 * level ahead of what is expanded or searched. A user selection writes LinkConfig.ClassName and
 * raises the completed-status event so the wizard rereads IsCompleted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;
using LinkConfigType = FenroNor.PlantProjectConfig.Configs.Enums.LinkConfigType;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    internal class ClassWizardPage : LinkConfigWizardPage
    {
        #region Members

        private IContainer components;
        private TreeView _classTreeView;
        /// <summary>
        /// True while OnEnterWizardPage sets checkboxes, radio buttons and tree selection in code;
        /// the handlers return early so these changes neither write back to LinkConfig nor rebuild
        /// the tree.
        /// </summary>
        private bool _loading;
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
        /// Recomputed on each page entry from LinkConfig.LinkType; chooses checkbox mode over radio
        /// mode and which rule IsCompleted applies.
        /// </summary>
        private bool _isDwgClass;

        #endregion

        #region Properties
        #region ILog
        private static ILog Log => LogHelper.Log();
        #endregion
        /// <summary>
        /// In drawing mode the page is complete once at least one class type is chosen, whatever
        /// ClassName holds; otherwise it needs a non-empty ClassName.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                if (_isDwgClass)
                {
                    if (LinkConfig.MultiplyClassTypes.Count > 0)
                    {
                        return true;
                    }

                    return false;
                }

                return !string.IsNullOrEmpty(LinkConfig.ClassName);
            }
        }

        public override string PageName => PlantToolsResources.ClassPage_Title;

        public override string PageNumber => string.Empty;

        public override string PageDescription => PlantToolsResources.ClassPage_Description;
        
        #endregion

        #region Constructors

        public ClassWizardPage(LinkConfigWizard wizard) : base(wizard)
        {
            // Relabels the controls when the tool language changes; removing before adding leaves
            // at most one subscription of this page's handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            // Runs after InitializeComponent because it writes to the controls created there.
            Localize();

            ControlUtils.SetControlDoubleBuffer(_tableLayoutPanel);
            ControlUtils.SetControlDoubleBuffer(_classTreeView);
            ControlUtils.SetControlDoubleBuffer(_classTypeTableLayoutPanel);
        }

        #endregion

        #region Methods
        private void Localize()
        {
            _pidClassesRadioBtn.Text = PlantToolsResources.ClassPage_PIDClasses;
            _p3dClassesRadioBtn.Text = PlantToolsResources.ClassPage_P3DClasses;
            _pidDwgCheckBox.Text = PlantToolsResources.DwgPage_PID;
            _p3dDwgCheckBox.Text = PlantToolsResources.DwgPage_P3D;
            _orthoDwgCheckBox.Text = PlantToolsResources.DwgPage_ORTHO;
            _selectedClassLbl.Text = PlantToolsResources.ClassPage_SelectedClass;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        public override void OnEnterWizardPage()
        {
            try
            {
                Refresh();

                // Set after Refresh and cleared in the finally block, so the flag is reset even
                // when the method returns early for a missing project.
                _loading = true;

                _isDwgClass = LinkConfig.LinkType == LinkConfigType.DrawingProperties;

                // With no project nothing is loaded and the controls keep their previous state.
                if (Wizard.Project == null)
                    return;

                _pidClassesRadioBtn.Visible = !_isDwgClass;
                _p3dClassesRadioBtn.Visible = !_isDwgClass;
                _pidDwgCheckBox.Visible = _isDwgClass;
                _p3dDwgCheckBox.Visible = _isDwgClass;
                _orthoDwgCheckBox.Visible = _isDwgClass;

                // A drawing link with no part chosen defaults to PID, and ClassType mirrors the
                // first entry of the list.
                if (_isDwgClass && LinkConfig.MultiplyClassTypes.Count == 0)
                {
                    LinkConfig.MultiplyClassTypes.Add(ClassType.PID);
                    LinkConfig.ClassType = LinkConfig.MultiplyClassTypes[0];
                }

                // The control states must be set before PopulateClassTree, which reads the
                // checkboxes and radio buttons to pick the database.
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

        /// <summary>
        /// Rebuilds the tree from scratch. In drawing mode one root node comes from the first
        /// checked checkbox in the order PID, P3D, Ortho, so only one source is shown even when
        /// several are checked. In radio mode the root class itself is hidden and its derived
        /// classes become the top-level nodes.
        /// </summary>
        private void PopulateClassTree()
        {
            if (Wizard.Project == null)
                return;

            _classTreeView.Nodes.Clear();

            IClassDefinition clsDef = null;

            if (_isDwgClass)
            {
                if (_pidDwgCheckBox.Checked)
                {
                    clsDef = Wizard.Project.PnIdProjectPart.Database.GetDrawingsClassDefinition();
                }
                else if (_p3dDwgCheckBox.Checked)
                {
                    if (Wizard.Project.PipingProjectPart != null &&
                        Wizard.Project.PipingProjectPart.Database != null)
                    {
                        clsDef = Wizard.Project.PipingProjectPart.Database.GetDrawingsClassDefinition();
                    }
                }
                else if (_orthoDwgCheckBox.Checked)
                {
                    if (Wizard.Project.OrthoProjectPart != null &&
                        Wizard.Project.OrthoProjectPart.Database != null)
                    {
                        clsDef = Wizard.Project.OrthoProjectPart.Database.GetDrawingsClassDefinition();
                    }
                }

                if (clsDef != null)
                {
                    var treeNode = CreateClassTreeNode(clsDef);

                    _classTreeView.Nodes.Add(treeNode);
                    ExploreNode(treeNode);
                    
                    if (string.IsNullOrEmpty(LinkConfig.ClassName))
                    {
                        _classTreeView.SelectedNode = treeNode;
                        // Called directly so ClassName is written even while _loading makes
                        // AfterSelect return early.
                        ClassTreeView_Selected(treeNode);
                    }
                }
            }
            else
            {

                // Any state other than the PID radio being checked falls through to the Piping
                // database, when that part and its database exist.
                if (_pidClassesRadioBtn.Checked)
                {
                    clsDef = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
                }
                else if (Wizard.Project.PipingProjectPart != null &&
                    Wizard.Project.PipingProjectPart.Database != null)
                {
                    clsDef = Wizard.Project.PipingProjectPart.Database.GetRootClassDefinition();
                }

                if (clsDef != null)
                {
                    foreach (var derivedCls in clsDef.GetDerivedClasses())
                    {
                        var treeNode = CreateClassTreeNode(derivedCls);

                        _classTreeView.Nodes.Add(treeNode);

                        ExploreNode(treeNode);
                    }
                }

                // Expanding raises BeforeExpand, which loads the grandchildren so the expanded
                // level shows correct expand markers.
                foreach (TreeNode node in _classTreeView.Nodes)
                    node.Expand();
            }
        }

        /// <summary>
        /// The label is cleared first so a stale name never remains. In drawing mode the name comes
        /// from the drawings class of the first present type (PID, then P3D, then ORTHO), not from
        /// a lookup of ClassName; in radio mode ClassName is looked up in the chosen database. A
        /// failed lookup leaves the label empty.
        /// </summary>
        private void UpdateSelectedClassLabel()
        {
            _selectedClassNameLbl.Text = null;

            if (Wizard.Project == null)
                return;

            if (!string.IsNullOrEmpty(LinkConfig.ClassName))
            {
                IClassDefinition cls = null;
                if (_isDwgClass)
                {
                    if (LinkConfig.MultiplyClassTypes.Contains(ClassType.PID))
                    {
                        cls = Wizard.Project.PnIdProjectPart.Database.GetDrawingsClassDefinition();
                    }
                    else if (LinkConfig.MultiplyClassTypes.Contains(ClassType.P3D))
                    {
                        if (Wizard.Project.PipingProjectPart != null &&
                            Wizard.Project.PipingProjectPart.Database != null)
                        {
                            cls = Wizard.Project.PipingProjectPart.Database.GetDrawingsClassDefinition();
                        }
                    }
                    else if (LinkConfig.MultiplyClassTypes.Contains(ClassType.ORTHO))
                    {
                        if (Wizard.Project.OrthoProjectPart != null &&
                            Wizard.Project.OrthoProjectPart.Database != null)
                        {
                            cls = Wizard.Project.OrthoProjectPart.Database.GetDrawingsClassDefinition();
                        }
                    }
                }
                else if (LinkConfig.ClassType == ClassType.PID)
                {
                    cls = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(LinkConfig.ClassName);
                }
                else if (LinkConfig.ClassType == ClassType.P3D)
                {
                    if (Wizard.Project.PipingProjectPart != null &&
                        Wizard.Project.PipingProjectPart.Database != null)
                    {
                        cls = Wizard.Project.PipingProjectPart.Database.GetClassDefinition(LinkConfig.ClassName);
                    }
                }

                if (cls != null)
                {
                    _selectedClassNameLbl.Text = cls.LocalizedDisplayName;
                }
            }
        }

        /// <summary>
        /// Selecting the node raises AfterSelect, which is ignored during loading, so reselecting
        /// the stored class does not rewrite LinkConfig.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            if (string.IsNullOrEmpty(LinkConfig.ClassName))
                return;

            var clsNode = FindNode(_classTreeView.Nodes, LinkConfig.ClassName);

            if (clsNode != null)
            {
                _classTreeView.SelectedNode = clsNode;
            }
        }

        private void UpdateClassTypeRadioBtns()
        {
            if (_isDwgClass)
            {
                _pidDwgCheckBox.Checked = LinkConfig.MultiplyClassTypes.Contains(ClassType.PID);
                _p3dDwgCheckBox.Checked = LinkConfig.MultiplyClassTypes.Contains(ClassType.P3D);
                _orthoDwgCheckBox.Checked = LinkConfig.MultiplyClassTypes.Contains(ClassType.ORTHO);
            }
            else
            {
                // A None class type in radio mode becomes PID, so on first entry the PID radio
                // ends up checked.
                if (LinkConfig.ClassType == ClassType.None)
                {
                    LinkConfig.ClassType = ClassType.PID;
                }

                _pidClassesRadioBtn.Checked = LinkConfig.ClassType == ClassType.PID;
                _p3dClassesRadioBtn.Checked = LinkConfig.ClassType == ClassType.P3D;

            }
        }

        /// <summary>
        /// Checks all nodes of one level by class Name before descending, then searches each
        /// subtree in turn, loading children as it goes. For example, a match two levels under the
        /// second top node is found only after the whole first subtree is searched. A miss loads
        /// the entire hierarchy.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            foreach (TreeNode node in nodes)
            {
                var clsDef = node.Tag as IClassDefinition;

                if (clsDef != null && clsDef.Name == className)
                    return node;
            }

            foreach (TreeNode node in nodes)
            {
                ExploreNode(node);

                var foundNode = FindNode(node.Nodes, className);

                if (foundNode != null)
                    return foundNode;
            }

            return null;
        }

        /// <summary>
        /// The class definition is kept in Tag; FindNode, ExploreNode and selection all read it
        /// back from there.
        /// </summary>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            return new TreeNode(clsDef.LocalizedDisplayName) { Tag = clsDef };
        }

        /// <summary>
        /// A node that already has children is left alone, so repeated calls add no duplicates; a
        /// class with no derived classes stays empty and is queried again on each call.
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
                return;

            var clsDef = node.Tag as IClassDefinition;

            if (clsDef != null)
            {
                foreach (var derivedCls in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(derivedCls));
                }
            }
        }
        
        /// <summary>
        /// Nodes without a class definition in Tag change nothing.
        /// </summary>
        private void ClassTreeView_Selected(TreeNode node)
        {
            var clsDef = node.Tag as IClassDefinition;

            if (clsDef != null)
            {
                LinkConfig.ClassName = clsDef.Name;

                UpdateSelectedClassLabel();

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// The node's own children were loaded earlier, so this loads their children, keeping the
        /// tree one level ahead of what is visible.
        /// </summary>
        private void OnClassTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                ExploreNode(node);
            }
        }

        private void OnClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_loading)
                return;

            ClassTreeView_Selected(e.Node);
        }

        /// <summary>
        /// Only the PID radio carries this handler; the two radio buttons share a container, so
        /// checking P3D unchecks PID and raises it too. ClassName is cleared because a class from
        /// the other database does not apply.
        /// </summary>
        private void OnPidClassesRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;

            LinkConfig.ClassType = _pidClassesRadioBtn.Checked ? ClassType.PID : ClassType.P3D;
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

            var control = (CheckBox) sender;

            // Any sender other than the PID or P3D checkbox is treated as Ortho.
            var type =
                control == _pidDwgCheckBox ?
                ClassType.PID :
                    control == _p3dDwgCheckBox ?
                    ClassType.P3D :
                    ClassType.ORTHO;

            if (control.Checked)
            {
                LinkConfig.MultiplyClassTypes.Add(type);
            }
            else
            {
                LinkConfig.MultiplyClassTypes.Remove(type);
            }

            // ClassType follows the first remaining entry, e.g. [PID] then checking Ortho gives
            // [PID, ORTHO] with ClassType PID; unchecking PID then gives [ORTHO] with ClassType
            // ORTHO, and an empty list gives None.
            LinkConfig.ClassType = LinkConfig.MultiplyClassTypes.Count > 0 ?
                LinkConfig.MultiplyClassTypes[0] : ClassType.None;
            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateSelectedClassLabel();

            RaiseCompletedStatusChangedEvent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The outer table has three rows: the type selector spanning both columns, the tree taking
        /// all remaining height, and a fixed 30-pixel row for the label and class name. Only the
        /// PID radio, the three checkboxes and the tree have handlers wired here.
        /// </summary>
        private void InitializeComponent()
        {
            _classTreeView = new System.Windows.Forms.TreeView();
            _selectedClassLbl = new System.Windows.Forms.Label();
            _selectedClassNameLbl = new System.Windows.Forms.Label();
            _tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _classTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            _pidClassesRadioBtn = new System.Windows.Forms.RadioButton();
            _p3dClassesRadioBtn = new System.Windows.Forms.RadioButton();
            _pidDwgCheckBox = new System.Windows.Forms.CheckBox();
            _p3dDwgCheckBox = new System.Windows.Forms.CheckBox();
            _orthoDwgCheckBox = new System.Windows.Forms.CheckBox();
            _tableLayoutPanel.SuspendLayout();
            _classTypeTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _classTreeView
            // 
            _tableLayoutPanel.SetColumnSpan(this._classTreeView, 2);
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
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(this._classTreeView, 0, 1);
            _tableLayoutPanel.Controls.Add(this._selectedClassNameLbl, 1, 2);
            _tableLayoutPanel.Controls.Add(this._selectedClassLbl, 0, 2);
            _tableLayoutPanel.Controls.Add(this._classTypeTableLayoutPanel, 0, 0);
            _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10);
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            _tableLayoutPanel.Size = new System.Drawing.Size(368, 402);
            _tableLayoutPanel.TabIndex = 4;
            // 
            // _classTypeTableLayoutPanel
            // 
            _classTypeTableLayoutPanel.AutoSize = true;
            _classTypeTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _classTypeTableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.SetColumnSpan(_classTypeTableLayoutPanel, 2);
            _classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            _classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _classTypeTableLayoutPanel.Controls.Add(this._pidClassesRadioBtn, 0, 0);
            _classTypeTableLayoutPanel.Controls.Add(this._p3dClassesRadioBtn, 1, 0);
            _classTypeTableLayoutPanel.Controls.Add(this._pidDwgCheckBox, 0, 1);
            _classTypeTableLayoutPanel.Controls.Add(this._p3dDwgCheckBox, 1, 1);
            _classTypeTableLayoutPanel.Controls.Add(this._orthoDwgCheckBox, 2, 1);
            _classTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _classTypeTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            _classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
            _classTypeTableLayoutPanel.RowCount = 2;
            _classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            _classTypeTableLayoutPanel.Size = new System.Drawing.Size(342, 46);
            _classTypeTableLayoutPanel.TabIndex = 4;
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
            _pidDwgCheckBox.AutoSize = true;
            _pidDwgCheckBox.Location = new System.Drawing.Point(3, 26);
            _pidDwgCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 15, 3);
            _pidDwgCheckBox.Name = "_pidDwgCheckBox";
            _pidDwgCheckBox.Size = new System.Drawing.Size(99, 17);
            _pidDwgCheckBox.TabIndex = 2;
            _pidDwgCheckBox.Text = "P&ID DWG Prop";
            _pidDwgCheckBox.UseVisualStyleBackColor = true;
            _pidDwgCheckBox.CheckedChanged += new System.EventHandler(this.OnDwgCheckBox_CheckedChanged);
            // 
            // _p3dDwgCheckBox
            // 
            _p3dDwgCheckBox.AutoSize = true;
            _p3dDwgCheckBox.Location = new System.Drawing.Point(120, 26);
            _p3dDwgCheckBox.Name = "_p3dDwgCheckBox";
            _p3dDwgCheckBox.Size = new System.Drawing.Size(102, 17);
            _p3dDwgCheckBox.TabIndex = 3;
            _p3dDwgCheckBox.Text = "P3D DWG Prop";
            _p3dDwgCheckBox.UseVisualStyleBackColor = true;
            _p3dDwgCheckBox.CheckedChanged += new System.EventHandler(this.OnDwgCheckBox_CheckedChanged);
            // 
            // _orthoDwgCheckBox
            // 
            _orthoDwgCheckBox.AutoSize = true;
            _orthoDwgCheckBox.Location = new System.Drawing.Point(228, 26);
            _orthoDwgCheckBox.Name = "_orthoDwgCheckBox";
            _orthoDwgCheckBox.Size = new System.Drawing.Size(107, 17);
            _orthoDwgCheckBox.TabIndex = 4;
            _orthoDwgCheckBox.Text = "Ortho DWG Prop";
            _orthoDwgCheckBox.UseVisualStyleBackColor = true;
            _orthoDwgCheckBox.CheckedChanged += new System.EventHandler(this.OnDwgCheckBox_CheckedChanged);
            // 
            // ClassWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_tableLayoutPanel);
            this.Name = "ClassWizardPage";
            this.Size = new System.Drawing.Size(368, 402);
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _classTypeTableLayoutPanel.ResumeLayout(false);
            _classTypeTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
