/*
 * Shows the P&ID project's class hierarchy as a tree and stores which class the non-spec-driven
 * configuration links to. Entering the page rebuilds the tree from the root class's derived
 * classes, selects the node for the stored PIDClassName and shows its localized name. The _loading
 * flag stops the AfterSelect handler from writing back while that happens. Child nodes are added
 * lazily, one level at a time, by ExploreNode. Leaving the page accepts only "Equipment" or
 * "Nozzles", sets the matching P3D class name, and refuses if another configuration already holds
 * that role or, for nozzles, if no equipment configuration is active.
 */
#region

using System;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantToolLogger;
using Resources = FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using log4net;

#endregion

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
    {
    internal class WizardPage02_PIDClass: LinkConfigWizardPage
        {
        #region Private Fields
        /// <summary>
        /// True while OnEnterWizardPage rebuilds and selects the tree, so
        /// OnClassTreeView_AfterSelect ignores the selection changes that step causes.
        /// </summary>
        private bool _loading;

        private System.ComponentModel.IContainer components;

        private TreeView                        _classTreeView;
        private DBufferedTableLayoutPanel _tableLayoutPanel;
        private Label                           _selectedClassNameLbl;
        private Label                           _selectedClassLbl;
        private DBufferedTableLayoutPanel _classTypeTableLayoutPanel;
        private Label                           _pidClassesLbl;
        #endregion

        #region Private Properties
        private static ILog Log
            {
            get
                {
                return LogHelper.Log();
                }
            }
        #endregion

        #region Public Constructors

        public WizardPage02_PIDClass(LinkConfigWizard wizard): base(wizard)
            {
            // Removing the handler before adding it keeps this instance subscribed once, so each
            // language change re-localizes the label a single time.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();

            Localize();
            }

        #endregion

        #region Public Properties

        /// <summary>
        /// Complete as soon as any P&amp;ID class name is stored, whether from an earlier run or
        /// from a tree selection; the Equipment/Nozzles restriction is applied only in
        /// OnLeaveWizardPage.
        /// </summary>
        public override bool IsCompleted
            {
            get
                {
                return !string.IsNullOrEmpty(NonSpecDrivenConfig.PIDClassName);
                }
            }

        public override string PageName
            {
            get
                {
                return Resources.PlantToolsResources.ClassPage_Title;
                }
            }

        public override string PageDescription
            {
            get
                {
                return Resources.PlantToolsResources.ClassPage_Description;
                }
            }

        public override string PageTitle => $"{Wizard.WizardName} ({Resources.PlantToolsResources.NonSpecDriven})";
        #endregion

        #region Public Methods

        /// <summary>
        /// The finally block clears _loading on every exit path, including the early return when no
        /// project is open. PopulateClassTree must run before UpdateSelectedClassTreeNode so the
        /// node to select exists. The selection that step makes raises AfterSelect, which is
        /// ignored because _loading is still true.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            try
            {
                Refresh();
                _loading = true;

                if (Wizard.Project == null)
                {
                    return;
                }
                PopulateClassTree();
                UpdateSelectedClassTreeNode();
                UpdateSelectedClassLabel();
            }
            finally
            {
                _loading = false;
            }
        }

        /// <summary>
        /// Returns false to keep the user on the page. If no node is selected the result is false;
        /// a node whose Tag is not a class definition passes with no change. Example: in a new
        /// configuration "B", choosing Equipment while the manager already names "A" as the
        /// equipment configuration shows a message and returns false; if it names "B", the choice
        /// is accepted.
        /// </summary>
        public override bool OnLeaveWizardPage()
            {
            TreeNode node = _classTreeView.SelectedNode;

            if (node == null)
                {
                return false;
                }

            var classDef = node.Tag as IClassDefinition;

            if (classDef != null)
                {
                // The comparison ignores case, but the P3D class is always set to the fixed
                // "Equipment" while the P&ID name keeps the class's own spelling.
                if (classDef.Name.Equals("Equipment", StringComparison.InvariantCultureIgnoreCase))
                    {
                    string equipmentConfigName = Wizard.ConfigsManager.EquipmentConfigName;

                    // The "already defined elsewhere" check runs only for new configurations;
                    // editing an existing one skips it.
                    if (Wizard.IsNewConfiguration)
                        {
                        if (!string.IsNullOrEmpty(equipmentConfigName) &&
                            !equipmentConfigName.Equals(NonSpecDrivenConfig.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                            ShowInfo(Resources.PlantToolsResources.Msg_EquipmentConfigAlreadyDefined);

                            return false;
                            }
                        }

                    NonSpecDrivenConfig.PIDClassName = classDef.Name;
                    NonSpecDrivenConfig.P3DClassName = "Equipment";
                    }

                else if (classDef.Name.Equals("Nozzles", StringComparison.InvariantCultureIgnoreCase))
                    {
                    string nozzleConfigName = Wizard.ConfigsManager.NozzleConfigName;

                    if (Wizard.IsNewConfiguration)
                        {
                        if (!string.IsNullOrEmpty(nozzleConfigName) &&
                            !nozzleConfigName.Equals(NonSpecDrivenConfig.Name, StringComparison.InvariantCultureIgnoreCase))
                            {
                            ShowInfo(Resources.PlantToolsResources.Msg_NozzleConfigAlreadyDefined);

                            return false;
                            }
                        }

                    // A nozzle configuration needs an active equipment configuration; this applies
                    // to new and existing configurations alike.
                    if (Wizard.ConfigsManager.HasActiveEquipmentConfig)
                        {
                        NonSpecDrivenConfig.PIDClassName = classDef.Name;
                        NonSpecDrivenConfig.P3DClassName = "Nozzle";
                        }
                    else
                        {
                        ShowInfo(Resources.PlantToolsResources.Msg_CreateEquipmentConfigFirst);
                        return false;
                        }
                    }

                else
                    {
                    // Any other class is refused here, even though AfterSelect has already stored
                    // its name in PIDClassName.
                    ShowInfo(Resources.PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported);
                    return false;
                    }
                }

            return true;
            }
        #endregion

        #region Private Methods

        private void Localize()
            {
            _selectedClassLbl.Text = Resources.PlantToolsResources.ClassPage_SelectedClass;
            }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
            {
            Localize();
            }

        /// <summary>
        /// Only classes directly derived from the root are added at top level; the root itself is
        /// not shown. Each is explored once, so it gets one level of children and can be expanded.
        /// Example: root → {Equipment, Lines}, Equipment → {Pumps}: Pumps appears under Equipment,
        /// but Pumps' own children are not loaded yet.
        /// </summary>
        private void PopulateClassTree()
            {
            if (Wizard.Project == null)
                {
                return;
                }

            _classTreeView.Nodes.Clear();

            IClassDefinition rootClass =
                Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();

            if (rootClass != null)
                {
                foreach (IClassDefinition derivedClass in rootClass.GetDerivedClasses())
                    {
                    TreeNode node = CreateClassTreeNode(derivedClass);
                    _classTreeView.Nodes.Add(node);

                    ExploreNode(node);
                    }
                }
            }

        /// <summary>
        /// The label is cleared first, so it stays empty when there is no project, no stored name,
        /// or no class in the database with that name.
        /// </summary>
        private void UpdateSelectedClassLabel()
            {
            _selectedClassNameLbl.Text = null;

            if (Wizard.Project == null)
                {
                return;
                }

            if (string.IsNullOrEmpty(NonSpecDrivenConfig.PIDClassName))
                {
                return;
                }

            IClassDefinition classDef =
                Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(NonSpecDrivenConfig.PIDClassName);

            if (classDef != null)
                {
                _selectedClassNameLbl.Text = classDef.LocalizedDisplayName;
                }
            }

        /// <summary>
        /// If the stored name is not found anywhere in the hierarchy, the current selection is left
        /// unchanged.
        /// </summary>
        private void UpdateSelectedClassTreeNode()
        {
            if (!string.IsNullOrEmpty(NonSpecDrivenConfig.PIDClassName))
            {
                TreeNode node = FindNode(_classTreeView.Nodes, NonSpecDrivenConfig.PIDClassName);

                if (node != null)
                {
                    _classTreeView.SelectedNode = node;
                    _classTreeView.SelectedNode.Checked = true;
                }
            }
        }

        /// <summary>
        /// Searches level by level. Every node in a collection is checked by exact, case-sensitive
        /// Name before any subtree is searched. Each subtree is then loaded with ExploreNode just
        /// before the recursive call, so the search grows the tree as it goes. A missing name
        /// therefore loads the whole hierarchy before null is returned.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
            {
            foreach (TreeNode node in nodes)
                {
                var classDef = node.Tag as IClassDefinition;

                if (classDef != null)
                    {
                    if (classDef.Name == className)
                        {
                        return node;
                        }
                    }
                }

            foreach (TreeNode node in nodes)
                {
                ExploreNode(node);

                TreeNode result = FindNode(node.Nodes, className);

                if (result != null)
                    {
                    return result;
                    }
                }

            return null;
            }

        /// <summary>
        /// Tag carries the class definition; every other method reads it back with "as
        /// IClassDefinition".
        /// </summary>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
            {
            return new TreeNode(clsDef.LocalizedDisplayName)
            {
               Tag = clsDef
            };
            }

        /// <summary>
        /// A node that already has children counts as explored, so repeat calls do nothing. A class
        /// with no derived classes stays childless and is queried again each time.
        /// </summary>
        private static void ExploreNode(TreeNode node)
            {
            if (node.Nodes.Count > 0)
                {
                return;
                }

            var classDef = node.Tag as IClassDefinition;

            if (classDef != null)
                {
                foreach (IClassDefinition childClass in classDef.GetDerivedClasses())
                    {
                    node.Nodes.Add(CreateClassTreeNode(childClass));
                    }
                }
            }

        /// <summary>
        /// Stores the name of whichever class is selected, then refreshes the label and tells the
        /// wizard so its completion state follows the new selection.
        /// </summary>
        private void OnClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (_loading)
                return;

            var classDef = _classTreeView.SelectedNode.Tag as IClassDefinition;

            if (classDef != null)
            {
                NonSpecDrivenConfig.PIDClassName = classDef.Name;
            }
            UpdateSelectedClassLabel();
            RaiseCompletedStatusChangedEvent();
        }
        #endregion

        #region Control Events

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #endregion

        #region Component Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _classTreeView = new TreeView();
            _selectedClassNameLbl = new Label();
            _selectedClassLbl = new Label();
            _classTypeTableLayoutPanel = new DBufferedTableLayoutPanel();
            _pidClassesLbl = new Label();
            _tableLayoutPanel = new DBufferedTableLayoutPanel();
            _classTypeTableLayoutPanel.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _classTreeView
            // 
            _tableLayoutPanel.SetColumnSpan(_classTreeView, 2);
            _classTreeView.Dock = DockStyle.Fill;
            _classTreeView.HideSelection = false;
            _classTreeView.Location = new System.Drawing.Point(13, 35);
            _classTreeView.Name = "_classTreeView";
            _classTreeView.Size = new System.Drawing.Size(342, 324);
            _classTreeView.TabIndex = 0;
            _classTreeView.AfterSelect += OnClassTreeView_AfterSelect;
            // 
            // _selectedClassNameLbl
            // 
            _selectedClassNameLbl.AutoSize = true;
            _selectedClassNameLbl.Location = new System.Drawing.Point(98, 365);
            _selectedClassNameLbl.Margin = new Padding(3, 3, 3, 0);
            _selectedClassNameLbl.Name = "_selectedClassNameLbl";
            _selectedClassNameLbl.Size = new System.Drawing.Size(0, 13);
            _selectedClassNameLbl.TabIndex = 3;
            // 
            // _selectedClassLbl
            // 
            _selectedClassLbl.AutoSize = true;
            _selectedClassLbl.Location = new System.Drawing.Point(13, 365);
            _selectedClassLbl.Margin = new Padding(3, 3, 3, 0);
            _selectedClassLbl.Name = "_selectedClassLbl";
            _selectedClassLbl.Size = new System.Drawing.Size(79, 13);
            _selectedClassLbl.TabIndex = 2;
            _selectedClassLbl.Text = "Selected class:";
            // 
            // _classTypeTableLayoutPanel
            // 
            _classTypeTableLayoutPanel.AutoSize = true;
            _classTypeTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _classTypeTableLayoutPanel.ColumnCount = 3;
            _tableLayoutPanel.SetColumnSpan(_classTypeTableLayoutPanel, 2);
            _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _classTypeTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 228F));
            _classTypeTableLayoutPanel.Controls.Add(_pidClassesLbl, 1, 0);
            _classTypeTableLayoutPanel.Dock = DockStyle.Fill;
            _classTypeTableLayoutPanel.Location = new System.Drawing.Point(13, 13);
            _classTypeTableLayoutPanel.Name = "_classTypeTableLayoutPanel";
            _classTypeTableLayoutPanel.RowCount = 1;
            _classTypeTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _classTypeTableLayoutPanel.Size = new System.Drawing.Size(342, 16);
            _classTypeTableLayoutPanel.TabIndex = 4;
            // 
            // _pidClassesLbl
            // 
            _pidClassesLbl.AutoSize = true;
            _pidClassesLbl.Dock = DockStyle.Fill;
            _pidClassesLbl.Location = new System.Drawing.Point(3, 0);
            _pidClassesLbl.Margin = new Padding(3, 0, 3, 3);
            _pidClassesLbl.Name = "_pidClassesLbl";
            _pidClassesLbl.Size = new System.Drawing.Size(108, 13);
            _pidClassesLbl.TabIndex = 2;
            _pidClassesLbl.Text = "P&&ID Classes:";
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_classTreeView, 0, 1);
            _tableLayoutPanel.Controls.Add(_selectedClassNameLbl, 1, 2);
            _tableLayoutPanel.Controls.Add(_selectedClassLbl, 0, 2);
            _tableLayoutPanel.Controls.Add(_classTypeTableLayoutPanel, 0, 0);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(10);
            _tableLayoutPanel.RowCount = 3;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            _tableLayoutPanel.Size = new System.Drawing.Size(368, 402);
            _tableLayoutPanel.TabIndex = 5;
            // 
            // NsdcPIDClassWizardPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel);
            Name = "NsdcPIDClassWizardPage";
            Size = new System.Drawing.Size(368, 402);
            _classTypeTableLayoutPanel.ResumeLayout(false);
            _classTypeTableLayoutPanel.PerformLayout();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        }
    }
