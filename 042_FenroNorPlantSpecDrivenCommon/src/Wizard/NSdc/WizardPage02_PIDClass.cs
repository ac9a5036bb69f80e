/*
 * Lets the user pick the P&ID class for a non-spec-driven configuration from a tree built out of
 * the project's P&ID database class hierarchy. Entering the page rebuilds the tree, selects the
 * node whose class name is already stored in NonSpecDrivenConfig and shows its display name, with
 * _loading muting the tree's AfterSelect handler meanwhile. A user selection stores the class name
 * and raises the completed-status event. Leaving accepts only Equipment or Nozzles and sets the
 * matching 3D class name. Child nodes are filled lazily: one level ahead when the tree is built,
 * and deeper levels as FindNode searches.
 */
using System;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.NSdc
{
    internal partial class WizardPage02_PIDClass : LinkConfigWizardPage
    {
        #region Construction

        /// <summary>
        /// True while OnEnterWizardPage rebuilds and selects nodes, so that
        /// OnClassTreeView_AfterSelect ignores those programmatic selections and does not rewrite
        /// the stored class name.
        /// </summary>
        private bool _loading;

        private static ILog Log
        { 
            get { return LogHelper.Log(); } 
        }

        public WizardPage02_PIDClass(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing before adding keeps the handler from being attached twice. The Disposed
            // lambda detaches it, so the static event stops referencing this page once it is
            // disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            
            InitializeComponent();
            Localize();
        }
        #endregion

        #region ILinkConfigWizardPage interface implementation

        public override bool IsCompleted
        {
            get
            {
                // Completion follows the stored config value, not the tree selection, so a class
                // saved earlier counts as complete before the user touches the tree.
                return !string.IsNullOrEmpty(NonSpecDrivenConfig.PIDClassName);
            }
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.ClassPage_Title;
            }
        }
        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.ClassPage_Description;
            }
        }

        public override string PageTitle
        {
            get
            {
                return Wizard.WizardName + " (" + PlantToolsResources.NonSpecDriven + ")";
            }
        }

        public override void OnEnterWizardPage()
        {
            try
            {
                Refresh();
                // Set after Refresh and inside the try, so the finally block clears it even on the
                // early return below.
                _loading = true;
                if (Wizard.Project == null)
                    return;

                PopulateClassTree();
                // Must follow PopulateClassTree, because the stored name can only be found among
                // nodes that exist.
                UpdateSelectedClassTreeNode();
                UpdateSelectedClassLabel();
            }
            finally
            {
                _loading = false;
            }
        }

        public override bool OnLeaveWizardPage()
        {
            // Returning false keeps the wizard on this page. No selection blocks leaving, while a
            // node whose Tag is not a class definition falls through to true.
            TreeNode node = _classTreeView.SelectedNode;
            if (node == null)
                return false;

            IClassDefinition clsDef = node.Tag as IClassDefinition;
            if (clsDef != null)
            {
                // Matched case-insensitively. For a new configuration, an equipment config that
                // already exists under a different name blocks leaving. For example, existing
                // "EqA" with this config named "EqB" shows the message and returns false, while an
                // existing config named "eqb" passes.
                if (clsDef.Name.Equals("Equipment", StringComparison.InvariantCultureIgnoreCase))
                {
                    string currentEqManName = Wizard.ConfigsManager.EquipmentConfigName;
                    if (Wizard.IsNewConfiguration && !string.IsNullOrEmpty(currentEqManName) && !currentEqManName.Equals(NonSpecDrivenConfig.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ShowInfo(PlantToolsResources.Msg_EquipmentConfigAlreadyDefined);
                        return false;
                    }
                    NonSpecDrivenConfig.PIDClassName = clsDef.Name;
                    NonSpecDrivenConfig.P3DClassName = @"Equipment";
                }
                else if (clsDef.Name.Equals("Nozzles", StringComparison.InvariantCultureIgnoreCase))
                {
                    string currentLineNmName = Wizard.ConfigsManager.NozzleConfigName;
                    if (Wizard.IsNewConfiguration && !string.IsNullOrEmpty(currentLineNmName) && !currentLineNmName.Equals(NonSpecDrivenConfig.Name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ShowInfo(PlantToolsResources.Msg_NozzleConfigAlreadyDefined);
                        return false;
                    }
                    // Nozzles also need an active equipment config; without one nothing is stored
                    // and the user is told to create that first.
                    if (Wizard.ConfigsManager.HasActiveEquipmentConfig)
                    {
                        NonSpecDrivenConfig.PIDClassName = clsDef.Name;
                        NonSpecDrivenConfig.P3DClassName = @"Nozzle";
                    }
                    else
                    {
                        ShowInfo(PlantToolsResources.Msg_CreateEquipmentConfigFirst);
                        return false;
                    }
                }
                else
                {
                    // Not valid P&ID class - cannot leave page
                    ShowInfo(PlantToolsResources.Msg_OnlyEquipmentAndNozzleConfigSupported);
                    return false;
                }
            }

            return true;
        }


        #endregion

        #region Private functions
        private void Localize()
        {
            _selectedClassLbl.Text = PlantToolsResources.ClassPage_SelectedClass;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        
        private void PopulateClassTree()
        {
            if (Wizard.Project == null)
                return;

            _classTreeView.Nodes.Clear();

            // Only classes derived from the root become top-level nodes, so the root itself is
            // never listed. A null root leaves the tree empty after the Clear above.
            IClassDefinition rootCls = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
            if (rootCls != null)
            {
                foreach (IClassDefinition clsDef in rootCls.GetDerivedClasses())
                {
                        TreeNode node = CreateClassTreeNode(clsDef);
                        _classTreeView.Nodes.Add(node);
                        // Fills each top-level node's direct children at once, so the freshly
                        // built tree shows two levels.
                        ExploreNode(node);
                }
            }
        }

        private void UpdateSelectedClassLabel()
        {
            // Cleared first so that every early return leaves the label empty rather than showing
            // a stale class.
            _selectedClassNameLbl.Text = null;

            if (Wizard.Project == null)
                return;

            if (string.IsNullOrEmpty(NonSpecDrivenConfig.PIDClassName))
                return;

            // An unknown stored name gives no definition and leaves the label empty.
            IClassDefinition clsDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(NonSpecDrivenConfig.PIDClassName);
            if (clsDef != null)
            {
                _selectedClassNameLbl.Text = clsDef.LocalizedDisplayName;
            }
        }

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
        /// Compares every node in a collection before descending, then explores and searches each
        /// node's children in turn. The search therefore fills deeper tree levels as it goes. The
        /// name match uses == (ordinal, case-sensitive), the first match wins, and the result is
        /// null when nothing matches.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            foreach (TreeNode node in nodes)
            {
                IClassDefinition clsDef = node.Tag as IClassDefinition;
                if (clsDef != null && clsDef.Name == className)
                    return node;
            }

            foreach (TreeNode node in nodes)
            {
                ExploreNode(node);
                TreeNode foundNode = FindNode(node.Nodes, className);
                if (foundNode != null)
                    return foundNode;
            }

            return null;
        }

        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            return new TreeNode(clsDef.LocalizedDisplayName)
            {
                Tag = clsDef
            };
        }

        /// <summary>
        /// A node that already has children counts as explored, so repeated calls never duplicate
        /// children. A class with no derived classes stays childless and is queried again on each
        /// call.
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
                return;

            IClassDefinition nodeClsDef = node.Tag as IClassDefinition;
            if (nodeClsDef != null)
            {
                foreach (IClassDefinition childClsDef in nodeClsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(childClsDef));
                }
            }
        }
        #endregion

        #region Event handlers
        private void OnClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Skips selections made while the page is loading the tree, so the stored name is not
            // overwritten by them.
            if (_loading)
                return;
            
            // A node without a class definition in its Tag leaves the stored name as it is, but
            // the label and completed status are still refreshed.
            IClassDefinition clsDef = _classTreeView.SelectedNode.Tag as IClassDefinition;
            if (clsDef != null)
            {
                NonSpecDrivenConfig.PIDClassName = clsDef.Name;
            }

            UpdateSelectedClassLabel();

            RaiseCompletedStatusChangedEvent();
        }
        #endregion
    }
}
