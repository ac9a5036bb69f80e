/*
 * A wizard page lets the user pick a 3D class from a tree built out of the piping project's class
 * database, and stores the chosen class name in the non-spec-driven link config. Entering the page
 * rebuilds the tree from the root class's derived classes, then expands and selects the node for
 * any stored class name, then refreshes the selected-class label. The _loading flag stops the
 * selection handler from acting during that rebuild. A selection is kept only for a class named
 * "Equipment" or "Nozzle"; any other class shows an info dialog. The page counts as complete once
 * a class name is stored.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
    /// <summary>
    /// The wizard page asking for a 3D class. Used to dermine which Equipment or 
    /// Nozzle catalogue parts will be linked to the P&ID specification.
    /// </summary>
    internal class WizardPage03_P3DClass : LinkConfigWizardPage
    {

        /// <summary>
        /// True only while OnEnterWizardPage rebuilds the tree. While it is set,
        /// OnClassTreeView_AfterSelect returns at once, so the selection made in code by
        /// UpdateClassesTreeView neither rewrites the config nor shows the warning dialog.
        /// </summary>
        private bool _loading;


        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }


        //====================================================================
        // Constructor
        //

        public WizardPage03_P3DClass(LinkConfigWizard wizard): base(wizard)
        {
            // unregister first
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler before adding it keeps it registered at most once on the static
            // event. The Disposed handler removes it again, so the static event no longer holds
            // the page or calls Localize on it after disposal.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();
            Localize();
        }


        //====================================================================
        // Events
        //

        // WizardPage events

        #region WizardPage events


        public override bool IsCompleted
        {
            // Becomes true only when a config exists and holds a non-empty class name.
            // OnClassTreeView_AfterSelect raises the status change so the wizard re-reads this
            // value.
            get { return NonSpecDrivenConfig!=null && !string.IsNullOrEmpty(this.NonSpecDrivenConfig.P3DClassName); }
        }


        public override string PageName
        {
            get { return Resources.PlantToolsResources.ClassPage_Title; }
        }


        public override string PageDescription
        {
            get { return Resources.PlantToolsResources.ClassPage_Description; }
        }


        public override string PageTitle
        {
            get { return $"{this.Wizard.WizardName} ({Resources.PlantToolsResources.NonSpecDriven})"; }
        }


        public override void OnEnterWizardPage()
        {
            try
            {
                this.Refresh();

                _loading=true;

                // Returning here still runs the finally block, so _loading is reset.
                if (this.Wizard.Project == null) { return; }

                // The order matters. UpdateClassesTreeView searches the nodes that
                // PopulateClassTree creates, and the label reads the class name from the config
                // afterwards.
                this.PopulateClassTree();
                this.UpdateClassesTreeView();
                this.UpdateSelectedClassLabel();
            }
            finally
            {
                _loading=false;
            }
        }


        public override bool OnLeaveWizardPage()
        {
            return true;
        }


        #endregion


        private void Localize()
        {
            _selectedClassLbl.Text = Resources.PlantToolsResources.ClassPage_SelectedClass;
        }


        /// <summary>
        /// Populates the 3D class tree with the 3D classes.
        /// </summary>
        private void PopulateClassTree()
        {
            if (this.Wizard.Project == null) { return; }
            if (this.Wizard.Project.PipingProjectPart == null) { return; }

            // Clearing first means each entry into the page rebuilds the tree from scratch rather
            // than adding duplicate top-level nodes.
            _classTreeView.Nodes.Clear();

            // Populate tree from root

            var rootClass = this.Wizard.Project.PipingProjectPart.Database.GetRootClassDefinition();

            if (rootClass != null)
            {
                foreach (var derivedClass in rootClass.GetDerivedClasses())
                {
                    // The root class itself gets no node; its derived classes are the top level.
                    // ExploreNode gives each of them one level of children, and deeper levels are
                    // added only when FindNode walks into them.
                    var node = WizardPage03_P3DClass.CreateClassTreeNode(derivedClass);
                    _classTreeView.Nodes.Add(node);
                    WizardPage03_P3DClass.ExploreNode(node);
                }
            }
        }


        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }


        /// <summary>
        /// Updates the text in the label showing which 3D class has been selected.
        /// </summary>
        private void UpdateSelectedClassLabel()
        {
            // The label is cleared first, so it stays empty when there is no project or piping
            // part, or when no class definition is found for the stored name.
            _selectedClassNameLbl.Text = null;

            if (this.Wizard.Project == null || this.Wizard.Project.PipingProjectPart == null) { return; }

            var classDef = this.Wizard.Project.PipingProjectPart.Database.GetClassDefinition(this.NonSpecDrivenConfig.P3DClassName);

            if (classDef != null)
            {
                _selectedClassNameLbl.Text = classDef.LocalizedDisplayName;
            }
        }


        private void UpdateClassesTreeView()
        {
            // With no stored class name, the tree is left collapsed and nothing is selected.
            if (string.IsNullOrEmpty(this.NonSpecDrivenConfig.P3DClassName)) { return; }

            _classTreeView.ExpandAll();

            var node = WizardPage03_P3DClass.FindNode(_classTreeView.Nodes, this.NonSpecDrivenConfig.P3DClassName);

            if (node != null)
            {
                _classTreeView.SelectedNode         = node;
                // Setting SelectedNode raises AfterSelect. That event is ignored here because
                // _loading is still true.
                _classTreeView.SelectedNode.Checked = true;
            }
        }


        /// <summary>
        /// The search checks every node at one level before it descends into any of them, and
        /// returns the first node whose class Name matches, or null. Before recursing into a node,
        /// it calls ExploreNode to load that node's children. For example, when searching for
        /// "Nozzle": if no top-level node matches, each top-level node gets its children loaded and
        /// searched in turn, and so on downward.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            foreach (TreeNode node in nodes)
            {
                var classDef = node.Tag as IClassDefinition;

                if (classDef != null && classDef.Name == className)
                {
                    return node;
                }
            }

            foreach (TreeNode node in nodes)
            {
                ExploreNode(node);

                var subNode = FindNode(node.Nodes, className);

                if (subNode != null)
                {
                    return subNode;
                }
            }

            return null;
        }


        /// <summary>
        /// Creates a tree node for the supplied 3D class.
        /// </summary>
        /// <param name="clsDef"> The 3D class. </param>
        /// <returns> The tree node created for the 3D class. </returns>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            // The Tag keeps the class definition, which FindNode, ExploreNode and
            // OnClassTreeView_AfterSelect read back by casting to IClassDefinition.
            return new TreeNode(clsDef.LocalizedDisplayName) { Tag = clsDef };
        }


        /// <summary>
        /// Adds the direct sub-classes of the node's 3D class as child nodes, unless it already has children.
        /// </summary>
        /// <param name="node"> The node. </param>
        private static void ExploreNode(TreeNode node)
        {
            // Existing children mean the node was already explored. Returning here prevents
            // duplicate children when PopulateClassTree and FindNode both explore the same node.
            if (node.Nodes.Count > 0)
            {
                return;
            }

            var clsDef = node.Tag as IClassDefinition;

            if (clsDef != null)
            {
                foreach (var derivedClass in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(derivedClass));
                }
            }
        }


        private void OnClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Ignores selections made in code while the page is loading.
            if (_loading) { return; }

            var classDef = e.Node.Tag as IClassDefinition;

            if (classDef != null)
            {

                //Only Equipment and Nozzle Config are supported for NonSpecDriven configs

                if (classDef.Name.Equals("Equipment") || classDef.Name.Equals("Nozzle"))
                {
                    // Only the class Name is stored. UpdateSelectedClassLabel looks the definition
                    // up again by this name to show its localized display name.
                    this.NonSpecDrivenConfig.P3DClassName = classDef.Name;
                    this.UpdateSelectedClassLabel();
                }
                else
                {
                    //show warning message
                    var Msg_MainInstruction = Resources.PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported_MainInstruction;
                    var Msg_Content1_Line0  = Resources.PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported_Content0_Line0;
                    var Msg_Content2_Line0  = Resources.PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported_Content0_Line0;

                    string Content = String.Join(
                    Environment.NewLine,
                    new List<string> {Msg_Content1_Line0, Msg_Content2_Line0});

                    string Msg_Content = String.Join("|", new List<string> {Content});
                    GenericDialog.ShowInfo(822, Msg_MainInstruction, Msg_Content);
                }

                // Raised for both accepted and rejected selections. A rejected one leaves the
                // earlier class name in place, so IsCompleted keeps its previous value.
                this.RaiseCompletedStatusChangedEvent();
            }
        }


        #region Component Designer generated code


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The shown code never assigns components, so this branch runs only if it is set
            // elsewhere.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds an outer three-row table: a header row with the "3D Classes:" label, a tree row
        /// that takes all remaining height, and a fixed 30-pixel row that pairs "Selected class:"
        /// with the class-name label. The tree view starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this._classTreeView = new System.Windows.Forms.TreeView();
            this._selectedClassNameLbl = new System.Windows.Forms.Label();
            this._selectedClassLbl = new System.Windows.Forms.Label();
            this._classTypeTableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._label = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new FenroNor.PlantToolsCommon.DBufferedTableLayoutPanel();
            this._classTypeTableLayoutPanel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _classTreeView
            // 
            this._tableLayoutPanel.SetColumnSpan(this._classTreeView, 2);
            this._classTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classTreeView.Enabled = false;
            this._classTreeView.HideSelection = false;
            this._classTreeView.Location = new System.Drawing.Point(13, 35);
            this._classTreeView.Name = "_classTreeView";
            this._classTreeView.Size = new System.Drawing.Size(342, 324);
            this._classTreeView.TabIndex = 0;
            this._classTreeView.AfterSelect += this.OnClassTreeView_AfterSelect;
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
            // _classTypeTableLayoutPanel
            // 
            this._classTypeTableLayoutPanel.AutoSize = true;
            this._classTypeTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._classTypeTableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.SetColumnSpan(this._classTypeTableLayoutPanel, 2);
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._classTypeTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 228F));
            this._classTypeTableLayoutPanel.Controls.Add(this._label, 1, 0);
            this._classTypeTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classTypeTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            this._classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
            this._classTypeTableLayoutPanel.RowCount = 1;
            this._classTypeTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._classTypeTableLayoutPanel.Size = new System.Drawing.Size(342, 16);
            this._classTypeTableLayoutPanel.TabIndex = 4;
            // 
            // _label
            // 
            this._label.AutoSize = true;
            this._label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._label.Location = new System.Drawing.Point(3, 0);
            this._label.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(108, 13);
            this._label.TabIndex = 2;
            this._label.Text = "3D Classes:";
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
            this._tableLayoutPanel.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this._tableLayoutPanel.Size = new System.Drawing.Size(368, 402);
            this._tableLayoutPanel.TabIndex = 5;
            // 
            // WizardPage03_P3DClass
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "WizardPage03_P3DClass";
            this.Size = new System.Drawing.Size(368, 402);
            this._classTypeTableLayoutPanel.ResumeLayout(false);
            this._classTypeTableLayoutPanel.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }


        #endregion


        private IContainer                           components;
        private TreeView                             _classTreeView;
        private DBufferedTableLayoutPanel            _tableLayoutPanel;
        private Label                                _selectedClassNameLbl;
        private Label                                _selectedClassLbl;
        private DBufferedTableLayoutPanel            _classTypeTableLayoutPanel;
        private Label                                _label;
    }
}
