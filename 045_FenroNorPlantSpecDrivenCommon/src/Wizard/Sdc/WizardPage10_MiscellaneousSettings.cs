/*
 * Runs a wizard page where the user picks classes from a class tree that loads on demand, and
 * places them into two lists kept in SpecDrivenConfig.MiscellaneousSettings. The first list holds
 * welding point classes as names plus a comma-joined copy; the second holds branch symbol classes
 * as BranchClass objects with a catalog-data flag and a condition expression. OnEnterWizardPage
 * fills the tree, selects the configured base class and then reloads both grids from the config.
 * Grid edits and the add, remove and move buttons write the grid contents back into the config and
 * raise the completion event. The page counts as complete only when every branch row has a
 * non-blank condition.
 */
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors;
using static FenroNor.PlantSpecDrivenCommon.Wizard.Sdc.WizardPage10_MiscellaneousSettings;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal class WizardPage10_MiscellaneousSettings : LinkConfigWizardPage
    {
        #region PRIVATE DATA
        /// <summary>
        /// Set while a grid is being refilled from the config, so the CellValueChanged handlers
        /// skip writing a half-filled grid back into the config; it is reset in a finally block.
        /// </summary>
        private bool _updatingDataGrid = false;
        /// <summary>
        /// Directions handled by BranchClassMove, one for each of the four arrow buttons of the
        /// branch grid.
        /// </summary>
        private enum MoveKeys
        {
            MoveTop,
            MoveUp,
            MoveDown,
            MoveBottom
        }
        #endregion

        #region LOGGER
        /// <summary>
        /// Resolved on each access through LogHelper rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
        #endregion

        #region GUI
        /// <summary>
        /// Created on the first Localize call and reused after that, so a language change only
        /// updates the tooltip texts.
        /// </summary>
        ToolTip _toolTipController = null;

        #region CONSTRUCTORS
        /// <summary>
        /// Order matters: controls must exist before Localize and the image assignments touch them.
        /// Removing the handler before adding it keeps a single subscription to the static language
        /// event.
        /// </summary>
        public WizardPage10_MiscellaneousSettings(LinkConfigWizard wizard)
      : base(wizard)
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            InitializeComponent();
            this.ApplySkinColors();
            Localize();

            #region img to button
            // The add and remove arrows use their 8x16 images unchanged. The move arrows are
            // scaled from 16x16 to 12x12 so they fit the 18x18 buttons set in InitializeComponent.
            _btnAddWeldingClass.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.Arrow2Right_8x16;
            _btnRemveWeldingClass.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.Arrow2Left_8x16;

            _btnMoveTopBranchClass.ImageOptions.Image = new Bitmap(PlantToolResources.Resources.PlantToolsResources.Arrow2Top_16x16, new Size(12, 12));
            _btnMoveUpBranchClass.ImageOptions.Image = new Bitmap(PlantToolResources.Resources.PlantToolsResources.Arrow2Up_16x16, new Size(12, 12));
            _btnAddBranchClass.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.Arrow2Right_8x16;
            _btnRemoveBranchClass.ImageOptions.Image = PlantToolResources.Resources.PlantToolsResources.Arrow2Left_8x16;
            _btnMoveDownBranchClass.ImageOptions.Image = new Bitmap(PlantToolResources.Resources.PlantToolsResources.Arrow2Down_16x16, new Size(12, 12));
            _btnMoveBottomBranchClass.ImageOptions.Image = new Bitmap(PlantToolResources.Resources.PlantToolsResources.Arrow2Bottom_16x16, new Size(12, 12));
            #endregion

            // Every branch arrow starts disabled; UpdateBranchClassArrowState then enables them
            // only if the grid is focused or under the mouse with a row selected.
            _btnMoveTopBranchClass.Enabled = false;
            _btnMoveUpBranchClass.Enabled = false;
            _btnRemoveBranchClass.Enabled = false;
            _btnMoveDownBranchClass.Enabled = false;
            _btnMoveBottomBranchClass.Enabled = false;
            UpdateBranchClassArrowState();
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Also runs whenever the tool language changes, so it only assigns texts and never adds
        /// controls or rows.
        /// </summary>
        public void Localize()
        {
            // group title
            _gbBranchClass.Visible = true;
            _gbBranchClass.Enabled = true;
            _grClasses.Text = PlantToolsResources.PSDClassesLbl;
            _gbWeldingClass.Text = PlantToolsResources.PSDWeldingClassesLbl;
            _gbBranchClass.Text = PlantToolsResources.PSDBranchClassesLbl;

            // grid
            _weldingClassNameGridColumn.HeaderText = PlantToolsResources.MiscSetting_GridClassHeader;
            _branchClassNameGridColumn.HeaderText = PlantToolsResources.MiscSetting_GridClassHeader;
            _branchAssignCatalogDataGridColumn.HeaderText = PlantToolsResources.MiscSetting_GridClassHeaderCatalogData;
            _branchAssignCatalogDataGridColumn.ToolTipText = PlantToolsResources.MiscSetting_GridClassHeaderCatalogData_Tooltip;

            // tool tip
            if (_toolTipController == null)
            {
                // The container that owns the tooltip is stored in components, so Dispose releases
                // the tooltip along with it.
                components = new Container();
                _toolTipController = new ToolTip(components);
            }
            _toolTipController.SetToolTip(_btnRemoveBranchClass, PlantToolsResources.PSDBranchClasses_RemoveBtn_Text);
            _toolTipController.SetToolTip(_btnAddBranchClass, PlantToolsResources.PSDBranchClasses_AddBtn_Text);
            _toolTipController.SetToolTip(_btnRemveWeldingClass, PlantToolsResources.PSDWeldingClasses_RemoveBtn_Text);
            _toolTipController.SetToolTip(_btnAddWeldingClass, PlantToolsResources.PSDWeldingClasses_AddBtn_Text);
        }

        /// <summary>
        /// Handler for the static language event; it relabels the page in place without reloading
        /// the grids.
        /// </summary>
        void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        #endregion
        #endregion

        #region ABSTRACT WIZARD PAGE IMPLEMENTATION
        public override string PageName => PlantToolsResources.MiscSettingsWizard_PageName;

        public override string PageDescription => PlantToolsResources.MiscSettingsWizard_Desc;

        /// <summary>
        /// The wizard name followed by the spec-driven label in parentheses, e.g. "Wizard
        /// (SpecDriven)" if those are the two resource texts.
        /// </summary>
        public override string PageTitle => Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";

        /// <summary>
        /// Checks the branch grid rather than the config. A row whose Tag is a BranchClass with a
        /// blank Conditions makes the page incomplete, and rows without a BranchClass tag are
        /// skipped. An empty grid therefore counts as complete.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                foreach (var rowDAta in _dvBranchClass.Rows)
                {
                    var rowGrid = rowDAta as DataGridViewRow;
                    var branchClassDataSource = rowGrid.Tag as BranchClass;
                    if (branchClassDataSource != null && string.IsNullOrWhiteSpace(branchClassDataSource.Conditions))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Turns the controls back on, since a previous visit may have disabled the grids. The tree
        /// is rebuilt before UpdateClassesTreeView so the configured base class can be found in it;
        /// the grids are filled next, and completion is reported last against the fresh rows.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            _tvClasses.Enabled = true;
            _dvWeldingClass.Enabled = true;
            _dvBranchClass.Enabled = true;
            _btnAddWeldingClass.Enabled = true;
            _btnRemveWeldingClass.Enabled = true;

            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateWeldingClassInfo();
            UpdateBranchClassInfo();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Leaving is never blocked; the config is already updated by each edit as it happens.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            return true;
        }

        #endregion

        #region CLASS TREE
        /// <summary>
        /// Rebuilds the tree from scratch: one top node for each class derived from the project's
        /// root class definition, each loaded one level deep so it shows an expand glyph. Nothing
        /// is loaded if there is no project or no root definition.
        /// </summary>
        void PopulateClassTree()
        {
            if (Wizard.Project == null)
                return;

            _tvClasses.Nodes.Clear();

            IClassDefinition rootDef = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
            if (rootDef == null)
                return;

            foreach (IClassDefinition clsDef in rootDef.GetDerivedClasses())
            {
                TreeNode node = CreateClassTreeNode(clsDef);
                _tvClasses.Nodes.Add(node);
                ExploreNode(node);
                // Focuses the tree control; it is repeated for each top node, but the result is
                // the same each time.
                node.TreeView.Select();
            }

        }

        /// <summary>
        /// Selects the tree node whose class matches the configured base class name. When the name
        /// is empty or not found, the current selection stays as it is.
        /// </summary>
        void UpdateClassesTreeView()
        {
            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName))
                return;

            TreeNode selectedNode = FindNode(_tvClasses.Nodes, SpecDrivenConfig.ClassSelectedSettings.BaseClassName);
            if (selectedNode != null)
            {
                _tvClasses.SelectedNode = selectedNode;
                return;
            }
        }

        /// <summary>
        /// Searches breadth-first at each level but recursively downward: first every node in this
        /// collection is compared by name ignoring case, and only then is each node loaded with
        /// ExploreNode and its children searched. The search can therefore load parts of the tree
        /// the user never expanded. It returns null when no class matches.
        /// </summary>
        static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            foreach (TreeNode n in nodes)
            {
                IClassDefinition cls = n.Tag as IClassDefinition;
                if (cls != null && (cls.Name.ToUpper().Equals(className.ToUpper())))
                    return n;
            }

            foreach (TreeNode n in nodes)
            {
                ExploreNode(n);
                TreeNode found = FindNode(n.Nodes, className);
                if (found != null)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// The Tag holds the class definition; every other tree method reads it back with an "as"
        /// cast.
        /// </summary>
        static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            return new TreeNode(clsDef.Name) { Tag = clsDef };

        }

        /// <summary>
        /// Loads a node's direct children only once. A node that already has children is left
        /// alone, so repeated calls from the expand handler and FindNode never add duplicates.
        /// </summary>
        static void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
                return;

            IClassDefinition? clsDef = node.Tag as IClassDefinition;
            if (clsDef != null)
            {
                foreach (IClassDefinition derived in clsDef.GetDerivedClasses())
                    node.Nodes.Add(CreateClassTreeNode(derived));
            }
        }

        /// <summary>
        /// Loads the children of each child about to be shown, so they get an expand glyph before
        /// the user opens them. Top nodes are level 0, so a child at level 1 or 2 is explored here;
        /// children at level 3 or deeper are not, and their own children appear only if FindNode
        /// has loaded them.
        /// </summary>
        void OnClassTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode childNode in e.Node.Nodes)
            {

                if (childNode.Level < 3)
                    ExploreNode(childNode);
            }
        }

        #endregion

        #region WELDING CLASS
        /// <summary>
        /// Relabels the page and reloads both grids from the config in one call.
        /// </summary>
        void UpdateLinkConfig()
        {
            Localize();
            UpdateWeldingClassInfo();
            UpdateBranchClassInfo();
        }

        /// <summary>
        /// Refills the welding grid from WeldingPointClasses, one row per name. The grid is
        /// disabled and left empty when the base class or external table name is missing, or when
        /// the wizard has no link config class definition. If the external data source is null, it
        /// returns with an empty grid that stays enabled.
        /// </summary>
        void UpdateWeldingClassInfo()
        {
            _dvWeldingClass.Rows.Clear();

            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName) || string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
            {
                _dvWeldingClass.Enabled = false;
                return;
            }

            if (Wizard.LinkConfigClassDefinition == null)
            {
                _dvWeldingClass.Enabled = false;
                return;
            }

            if (Wizard.ExternalDataSource == null)
                return; // should not happen now

            try
            {
                _updatingDataGrid = true;


                if (SpecDrivenConfig.MiscellaneousSettings != null)
                {
                    if (SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses != null && SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses.Count > 0)
                    {
                        // Re-selects the base class in the tree, but only when there are stored
                        // classes to show.
                        UpdateClassesTreeView();
                        foreach (string className in SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses)
                        {
                            int rowIdx = _dvWeldingClass.Rows.Add();
                            _dvWeldingClass.Rows[rowIdx].Cells[_weldingClassNameGridColumn.Name].Value = className;
                        }
                    }
                }
            }

            finally
            {
                _updatingDataGrid = false;
            }
        }

        /// <summary>
        /// Ignores changes made while the grid is being refilled and header-cell events (index -1);
        /// any other change rewrites the welding config from the grid.
        /// </summary>
        void OnWeldingClass_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid)
                return;

            if (e.RowIndex!=-1 && e.ColumnIndex!=-1)
            {
                UpdateWeldingLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }

        }

        void OnWeldingClass_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {

            UpdateWeldingLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Commits a checkbox edit at once, so CellValueChanged fires on the click instead of when
        /// the cell loses focus.
        /// </summary>
        void OnWeldingClass_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {

            if (_dvWeldingClass.IsCurrentCellDirty && _dvWeldingClass.CurrentCell != null && _dvWeldingClass.CurrentCell is DataGridViewCheckBoxCell)
            {
                _dvWeldingClass.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Selects the whole row on a cell click, because the remove button acts on
        /// SelectedRows[0].
        /// </summary>
        private void OnWeldingClass_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            _dvWeldingClass.Rows[e.RowIndex].Selected = true;
        }

        /// <summary>
        /// Adds the selected tree class unless a row with exactly the same text is already there;
        /// the comparison is case-sensitive, unlike FindNode. For a duplicate, an info dialog is
        /// shown and nothing changes.
        /// </summary>
        void OnWeldingClassAddBtn_Click(object sender, EventArgs e)
        {
            if (_tvClasses.SelectedNode != null)
            {
                bool alreadyAdded = false;
                foreach (DataGridViewRow row in _dvWeldingClass.Rows)
                {
                    if (row.Cells[0].Value != null && row.Cells[0].Value.ToString().Equals(_tvClasses.SelectedNode.Text))
                    {
                        alreadyAdded = true;

                        #region show info dialog
                        string i_MainInstruction = PlantToolsResources.MiscSetting_AddClassWelds_Exists_MainInstruction;
                        string i_Content0_Line0 = PlantToolsResources.MiscSetting_AddClassWelds_Exists_Content0_Line0;
                        string i_Content0_Line1 = PlantToolsResources.MiscSetting_AddClassWelds_Exists_Content0_Line1;                        
                        // The two lines form one content block; joining a one-element list with
                        // "|" yields that block unchanged, so the separator would only appear with
                        // several blocks.
                        string i_Content0Block = string.Join(Environment.NewLine, new List<string>() { i_Content0_Line0, i_Content0_Line1 });
                        string i_Content0 = string.Join("|", new List<string>() { i_Content0Block });

                        GenericDialog.ShowInfo(816, i_MainInstruction, i_Content0);
                        break;
                        #endregion
                    }
                }
                if (!alreadyAdded)
                {
                    string text = _tvClasses.SelectedNode.Text;
                    _dvWeldingClass.Rows.Add(text);
                    UpdateWeldingLinkConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
        }

        /// <summary>
        /// When no row is selected, SelectedRows[0] throws and the catch shows the dialog asking
        /// the user to select a row, so the config stays untouched.
        /// </summary>
        void OnWeldingClassRemoveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dvWeldingClass.SelectedRows != null)
                {
                    _dvWeldingClass.Rows.RemoveAt(_dvWeldingClass.SelectedRows[0].Index);
                    UpdateWeldingLinkConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception)
            {
                #region show info dialog
                string i_MainInstruction = PlantToolsResources.MiscSetting_ClassRemoveWelds_Select_MainInstruction;
                string i_Content0_Line0 = PlantToolsResources.MiscSetting_ClassRemoveWelds_Select_Content0;
                string i_Content0Block = string.Join(Environment.NewLine, new List<string>() { i_Content0_Line0 });
                string i_Content0 = string.Join("|", new List<string>() { i_Content0Block });

                GenericDialog.ShowInfo(817, i_MainInstruction, i_Content0);
                #endregion
            }
        }

        /// <summary>
        /// Rebuilds both config forms from the grid in row order and skips rows with no name. For
        /// rows "A" and "B", WeldingPointClasses becomes [A, B] and WeldingClasses becomes "A,B";
        /// an empty grid gives an empty list and an empty string.
        /// </summary>
        void UpdateWeldingLinkConfig()
        {
            SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses.Clear();
            List<string> generateTxtList = new List<string>();
            foreach (DataGridViewRow row in _dvWeldingClass.Rows)
            {
                if (row.Cells[_weldingClassNameGridColumn.Name].Value != null)
                {
                    SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses.Add((string)row.Cells[_weldingClassNameGridColumn.Name].Value);
                    string className = row.Cells[_weldingClassNameGridColumn.Name].Value.ToString();
                    generateTxtList.Add(className);
                }
            }
            SpecDrivenConfig.MiscellaneousSettings.WeldingClasses = string.Join(",", generateTxtList.ToArray());
        }
        #endregion

        #region BRANCH CLASS
        /// <summary>
        /// Refills the branch grid from BranchSymbolClasses and stores each BranchClass object in
        /// its row's Tag. The tag and the config list share the same objects, so later edits
        /// through the tag change the config directly. The guards match UpdateWeldingClassInfo.
        /// currentIndex, when 0 or more, is the row to select after the reload.
        /// </summary>
        void UpdateBranchClassInfo(int currentIndex = -1)
        {
            _dvBranchClass.Rows.Clear();
           
            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName) || string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
            {
                _dvBranchClass.Enabled = false;
                return;
            }
            
            if (Wizard.LinkConfigClassDefinition == null)
            {
                _dvBranchClass.Enabled = false;
                return;
            }

            if (Wizard.ExternalDataSource == null)
                return; // should not happen now

            try
            {
                _updatingDataGrid = true;


                if (SpecDrivenConfig.MiscellaneousSettings != null)
                {
                    if (SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses != null && SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses.Count > 0)
                    {
                        UpdateClassesTreeView();

                        foreach (var branchClass in SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses)
                        {
                            // Objects from the config may come without a project; they receive the
                            // wizard's project before being shown.
                            if (branchClass.Project == null)
                            {
                                branchClass.Project = Wizard.Project;
                            }

                            int rowIdx = _dvBranchClass.Rows.Add();
                            DataGridViewRow row = _dvBranchClass.Rows[rowIdx];
                            row.Cells[_branchClassNameGridColumn.Name].Value = branchClass.ClassName;
                            row.Cells[_branchAssignCatalogDataGridColumn.Name].Value = branchClass.AssignCatalogData;
                            row.Tag = branchClass;
                        }
                    }
                }
            }

            finally
            {
                _updatingDataGrid = false;

                // Selection runs in finally, after the flag is cleared, so a move can highlight
                // the row at its new position; the arrow state is then worked out from that
                // selection.
                if (currentIndex > -1)
                {
                    _dvBranchClass.ClearSelection();
                    _dvBranchClass.Focus();
                    _dvBranchClass.Rows[currentIndex].Selected = true;
                }

                UpdateBranchClassArrowState();
            }
        }

        /// <summary>
        /// Same guard as the welding grid. Setting the catalog-data cell value in code also passes
        /// through here, which rebuilds BranchSymbolClasses from the row tags.
        /// </summary>
        void OnBranchClass_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid)
                return;

            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                UpdateBranchLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }

        }

        void OnBranchClass_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {

            UpdateBranchLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Commits checkbox cells at once so the value change is seen on the click.
        /// </summary>
        void OnBranchClass_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {

            if (_dvBranchClass.IsCurrentCellDirty && _dvBranchClass.CurrentCell != null && _dvBranchClass.CurrentCell is DataGridViewCheckBoxCell)
            {
                _dvBranchClass.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Uses formatting to show validation. A row whose BranchClass has a blank condition gets
        /// the row error icon and the error text as the cell tooltip. Otherwise the error is
        /// cleared and the tooltip shows the condition. Rows without a BranchClass tag are left as
        /// they are.
        /// </summary>
        void OnBranchClass_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridViewCell cell = _dvBranchClass.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var rowGrid = _dvBranchClass.Rows[e.RowIndex];
                if (rowGrid != null)
                {

                    var branchClassDataSource = rowGrid.Tag as BranchClass;
                    if (branchClassDataSource != null)
                    {
                        if (string.IsNullOrWhiteSpace(branchClassDataSource.Conditions))
                        {

                            rowGrid.ErrorText = PlantToolsResources.PSDBranchClassesNoConditionSetError;
                            cell.ToolTipText = PlantToolsResources.PSDBranchClassesNoConditionSetError;
                            return;
                        }

                        rowGrid.ErrorText = null;
                        cell.ToolTipText = branchClassDataSource.Conditions;

                        cell.ErrorText = null;
                    }
                }
            }
        }

        /// <summary>
        /// The grid is read-only, so clicks are handled here: the row is selected and the arrows
        /// refreshed for any cell. A catalog-data click toggles the flag on the BranchClass and
        /// mirrors it into the cell. A click on the "..." column opens the condition editor.
        /// </summary>
        void OnBranchClass_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            DataGridViewRow rowGrid = _dvBranchClass.Rows[e.RowIndex];
            rowGrid.Selected = true;
            UpdateBranchClassArrowState();

            BranchClass branchClassDataSource = rowGrid.Tag as BranchClass;
            if (branchClassDataSource == null)
                return;
            if (e.ColumnIndex == _dvBranchClass.Columns[_branchAssignCatalogDataGridColumn.Name].Index)
            {
                branchClassDataSource.AssignCatalogData = !branchClassDataSource.AssignCatalogData;
                rowGrid.Cells[_branchAssignCatalogDataGridColumn.Name].Value = branchClassDataSource.AssignCatalogData;
                RaiseCompletedStatusChangedEvent();

            }
            else if (e.ColumnIndex == _dvBranchClass.Columns[_branchConditionGridColumn.Name].Index)
            {
                try
                {
                    // A blank condition is passed as null so the editor starts empty.
                    string conditions = string.IsNullOrWhiteSpace(branchClassDataSource.Conditions) ? null : branchClassDataSource.Conditions;

                    // Without a config class definition no editor is shown and the condition stays
                    // as it was.
                    if (branchClassDataSource.ConfigClassDefinition != null)
                    {
                        ExpressionEditor editor = new ExpressionEditor(conditions, branchClassDataSource.ConfigClassDefinition);

                        var terminateCondition = false;
                        string result = string.Empty;
                        string title = PlantToolsResources.PSDBranch_Condition_ExpressionEditor_Title;
                        // Keeps reopening the editor until OK returns a non-empty expression,
                        // which is stored, or the user cancels, which keeps the old condition.
                        // After an OK with an empty expression, the title gains the no-condition
                        // error text before the editor opens again.
                        do
                        {
                            DialogResult res = editor.ShowDialog(this, title);
                            if (res == DialogResult.OK)
                            {
                                result = editor.Expression;
                                if (!string.IsNullOrEmpty(result))
                                {

                                    branchClassDataSource.Conditions = result;
                                    terminateCondition = true;
                                }
                                else
                                {
                                    // show error
                                    title = PlantToolsResources.PSDBranch_Condition_ExpressionEditor_Title + " ("+ PlantToolsResources.PSDBranchClassesNoConditionSetError+")";
                                }
                            }
                            else
                            {
                                result = branchClassDataSource.Conditions;
                                terminateCondition = true;
                            }
                        } 
                        while (!terminateCondition);
                    }

                }
                catch (Exception ex)
                {
                    // Editor failures are shown to the user and logged; completion is still
                    // re-evaluated after the try block.
                    GenericDialog.ShowError(818, this, $"{Text} ({nameof(OnBranchClass_CellClick)})", ex.Message, ex);
                    Log.Error($"{Text} ({nameof(OnBranchClass_CellClick)})", ex);
                }
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Appends the selected tree class with a new BranchClass whose AssignCatalogData is true
        /// and whose project is the wizard's. There is no duplicate check here.
        /// UpdateBranchLinkConfig then writes the list and selects the new row. The new row has no
        /// condition, so the page becomes incomplete until one is set.
        /// </summary>
        void OnBranchClassAddBtn_Click(object sender, EventArgs e)
        {
            if (_tvClasses.SelectedNode != null)
            {
                string text = _tvClasses.SelectedNode.Text;
               var ind= _dvBranchClass.Rows.Add(text);
                DataGridViewRow row = _dvBranchClass.Rows[ind];
                var branchClass = new BranchClass { ClassName = text, AssignCatalogData = true, Project=Wizard.Project};
                row.Tag = branchClass;
                row.Cells[_branchAssignCatalogDataGridColumn.Name].Value = branchClass.AssignCatalogData;
                UpdateBranchLinkConfig(row.Index);
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// As with the welding grid, a missing selection makes SelectedRows[0] throw and the catch
        /// shows the select-a-row dialog.
        /// </summary>
        void OnBranchClassRemoveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dvBranchClass.SelectedRows != null)
                {
                    _dvBranchClass.Rows.RemoveAt(_dvBranchClass.SelectedRows[0].Index);
                    UpdateBranchLinkConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception)
            {
                #region show info dialog
                string i_MainInstruction = PlantToolsResources.MiscSetting_ClassRemoveBranch_Select_MainInstruction;
                string i_Content0_Line0 = PlantToolsResources.MiscSetting_ClassRemoveBranch_Select_Content0;
                string i_Content0Block = string.Join(Environment.NewLine, new List<string>() { i_Content0_Line0 });
                string i_Content0 = string.Join("|", new List<string>() { i_Content0Block });

                GenericDialog.ShowInfo(819, i_MainInstruction, i_Content0);
                #endregion
            }
        }

        /// <summary>
        /// Replaces BranchSymbolClasses with a new list of the row tags in grid order, skipping
        /// rows with no name. This keeps the config list index-aligned with the grid rows, which
        /// BranchClassMove relies on. A currentIndex of 0 or more selects that row afterwards.
        /// </summary>
        void UpdateBranchLinkConfig(int currentIndex = -1)
        {
            var branchClasses = new List<BranchClass>();
            foreach (DataGridViewRow row in _dvBranchClass.Rows)
            {
                if (row.Cells[_branchClassNameGridColumn.Name].Value != null)
                {
                    BranchClass branchClass = row.Tag as BranchClass;
                    branchClasses.Add(branchClass);
                   
                }
            }
          
            SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses = branchClasses;

            if (currentIndex > -1)
            {
                _dvBranchClass.ClearSelection();
                _dvBranchClass.Focus();
                _dvBranchClass.Rows[currentIndex].Selected = true;
            }

            UpdateBranchClassArrowState();
        }

        void OnBranchClassMoveTopBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveTop);
        }

        void OnBranchClassMoveUpBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveUp);
        }

        void OnBranchClassMoveDownBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveDown);
        }

        void OnBranchClassMoveBottomBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveBottom);
        }

        /// <summary>
        /// Moves the selected row's BranchClass within the config list and reloads the grid with
        /// the moved row selected. totalCount is RowCount minus one. With RowCount 4 (totalCount 3)
        /// and row 1 selected: Top gives 0, Up gives 0, Down gives 2 and Bottom gives 2.
        /// </summary>
        void BranchClassMove(MoveKeys moveKey)
        {
            int currentIndex = _dvBranchClass.SelectedRows[0].Index;
            int totalCount = _dvBranchClass.RowCount - 1;

            int newIndex = -1;
            switch (moveKey)
            {
                case MoveKeys.MoveTop:
                    {
                        newIndex = 0;
                        break;
                    }
                case MoveKeys.MoveUp:
                    {
                        newIndex = currentIndex - 1;
                        break;
                    }
                case MoveKeys.MoveDown:
                    {
                        newIndex = currentIndex + 1;
                        break;
                    }
                case MoveKeys.MoveBottom:
                    {
                        newIndex = totalCount - 1;
                        break;
                    }
            }

            // Moves that target the same index or a negative one are ignored, e.g. Up from row 0
            // gives -1. UpdateBranchClassArrowState keeps Down and Bottom disabled on the last row
            // counted.
            if (currentIndex > -1 && currentIndex < totalCount && newIndex > -1 && newIndex != currentIndex)
            {
                var branchClasses = SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses;
                var currentRow = branchClasses[currentIndex];
                // The item is removed before it is inserted, so newIndex is read against the
                // shortened list; with [A, B, C], moving A to Bottom (2) leaves [B, C] and then
                // inserts to give [B, C, A].
                branchClasses.RemoveAt(currentIndex);
                branchClasses.Insert(newIndex, currentRow);
                SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses = branchClasses;
                UpdateBranchClassInfo(newIndex);
            }
        }

        void OnBranchClass_Enter(object sender, EventArgs e)
        {
            UpdateBranchClassArrowState();
        }

        void OnBranchClass_Leave(object sender, EventArgs e)
        {
            UpdateBranchClassArrowState();
        }

        /// <summary>
        /// The arrows stay live while the grid has focus or the mouse is over its layout panel.
        /// This covers a click on an arrow, which takes focus from the grid and raises Leave. With
        /// RowCount 4 (totalCount 3), Top and Up need index above 0, Down and Bottom need index
        /// below 2, and Remove needs totalCount above 0. Without focus, hover or a selection, every
        /// arrow is disabled.
        /// </summary>
        void UpdateBranchClassArrowState()
        {
            if (_dvBranchClass.Focused || _lpBranchClass.ClientRectangle.Contains(_lpBranchClass.PointToClient(Control.MousePosition)))
            {
                if (_dvBranchClass.SelectedRows != null && _dvBranchClass.SelectedRows.Count > 0)
                {
                    int currentIndex = _dvBranchClass.SelectedRows[0].Index;
                    int totalCount = _dvBranchClass.RowCount - 1;

                    _btnMoveTopBranchClass.Enabled = totalCount > 0 && currentIndex > 0;
                    _btnMoveUpBranchClass.Enabled = totalCount > 0 && currentIndex > 0;
                    _btnRemoveBranchClass.Enabled = totalCount > 0;
                    _btnMoveDownBranchClass.Enabled = totalCount > 0 && currentIndex < totalCount - 1;
                    _btnMoveBottomBranchClass.Enabled = totalCount > 0 && currentIndex < totalCount - 1;
                    return;
                }
            }

            _btnMoveTopBranchClass.Enabled = false;
            _btnMoveUpBranchClass.Enabled = false;
            _btnRemoveBranchClass.Enabled = false;
            _btnMoveDownBranchClass.Enabled = false;
            _btnMoveBottomBranchClass.Enabled = false;
        }
        #endregion

        #region DESIGNER
        /// <summary>
        /// Holds the tooltip created in Localize; Dispose releases it.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel _lpMiscellaneousSettingsWizardPage;
        private TreeView _tvClasses;
        private SimpleButton _btnRemveWeldingClass;
        private SimpleButton _btnAddWeldingClass;
        private GroupBox _grClasses;
        private GroupBox _gbWeldingClass;
        private TableLayoutPanel _lpWeldingClass;
        private GroupBox _gbBranchClass;
        private TableLayoutPanel _lpBranchClass;
        private DataGridView _dvBranchClass;
        private SimpleButton _btnMoveTopBranchClass;
        private SimpleButton _btnMoveUpBranchClass;
        private SimpleButton _btnAddBranchClass;
        private SimpleButton _btnRemoveBranchClass;
        private SimpleButton _btnMoveDownBranchClass;
        private SimpleButton _btnMoveBottomBranchClass;
        private DataGridView _dvWeldingClass;
        private DataGridViewTextBoxColumn _weldingClassNameGridColumn;
        private DataGridViewTextBoxColumn _branchClassNameGridColumn;
        private DataGridViewCheckBoxColumn _branchAssignCatalogDataGridColumn;
        private DataGridViewButtonColumn _branchConditionGridColumn;

        /// <summary>
        /// Disposes the tooltip container before the base control disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The page is a two-column layout. The class tree spans both rows on the left, the welding
        /// group is at top right and the branch group at bottom right. In the branch panel, the six
        /// buttons sit in rows 1 to 6 between two 50% spacer rows, next to the grid spanning all
        /// eight rows. Both grids are read-only, so every change goes through the click and button
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            _btnMoveTopBranchClass = new SimpleButton();
            _btnMoveUpBranchClass = new SimpleButton();
            _btnAddBranchClass = new SimpleButton();
            _btnRemoveBranchClass = new SimpleButton();
            _btnMoveDownBranchClass = new SimpleButton();
            _btnMoveBottomBranchClass = new SimpleButton();
            _lpMiscellaneousSettingsWizardPage = new TableLayoutPanel();
            _gbBranchClass = new GroupBox();
            _lpBranchClass = new TableLayoutPanel();
            _dvBranchClass = new DataGridView();
            _branchClassNameGridColumn = new DataGridViewTextBoxColumn();
            _branchAssignCatalogDataGridColumn = new DataGridViewCheckBoxColumn();
            _branchConditionGridColumn = new DataGridViewButtonColumn();
            _grClasses = new GroupBox();
            _tvClasses = new TreeView();
            _gbWeldingClass = new GroupBox();
            _lpWeldingClass = new TableLayoutPanel();
            _dvWeldingClass = new DataGridView();
            _weldingClassNameGridColumn = new DataGridViewTextBoxColumn();
            _btnRemveWeldingClass = new SimpleButton();
            _btnAddWeldingClass = new SimpleButton();
            _lpMiscellaneousSettingsWizardPage.SuspendLayout();
            _gbBranchClass.SuspendLayout();
            _lpBranchClass.SuspendLayout();
            ((ISupportInitialize)_dvBranchClass).BeginInit();
            _grClasses.SuspendLayout();
            _gbWeldingClass.SuspendLayout();
            _lpWeldingClass.SuspendLayout();
            ((ISupportInitialize)_dvWeldingClass).BeginInit();
            SuspendLayout();
            //
            // _btnMoveTopBranchClass
            //
            _btnMoveTopBranchClass.Dock = DockStyle.Fill;
            _btnMoveTopBranchClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnMoveTopBranchClass.Location = new Point(8, 89);
            _btnMoveTopBranchClass.Margin = new Padding(8, 3, 3, 3);
            _btnMoveTopBranchClass.MaximumSize = new Size(18, 18);
            _btnMoveTopBranchClass.MinimumSize = new Size(18, 18);
            _btnMoveTopBranchClass.Name = "_btnMoveTopBranchClass";
            _btnMoveTopBranchClass.Size = new Size(18, 18);
            _btnMoveTopBranchClass.TabIndex = 0;
            _btnMoveTopBranchClass.Click += OnBranchClassMoveTopBtn_Click;
            //
            // _btnMoveUpBranchClass
            //
            _btnMoveUpBranchClass.Dock = DockStyle.Fill;
            _btnMoveUpBranchClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnMoveUpBranchClass.Location = new Point(8, 113);
            _btnMoveUpBranchClass.Margin = new Padding(8, 3, 3, 3);
            _btnMoveUpBranchClass.MaximumSize = new Size(18, 18);
            _btnMoveUpBranchClass.MinimumSize = new Size(18, 18);
            _btnMoveUpBranchClass.Name = "_btnMoveUpBranchClass";
            _btnMoveUpBranchClass.Padding = new Padding(1);
            _btnMoveUpBranchClass.Size = new Size(18, 18);
            _btnMoveUpBranchClass.TabIndex = 0;
            _btnMoveUpBranchClass.Click += OnBranchClassMoveUpBtn_Click;
            //
            // _btnAddBranchClass
            //
            _btnAddBranchClass.Dock = DockStyle.Fill;
            _btnAddBranchClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnAddBranchClass.Location = new Point(3, 137);
            _btnAddBranchClass.MaximumSize = new Size(28, 28);
            _btnAddBranchClass.MinimumSize = new Size(28, 28);
            _btnAddBranchClass.Name = "_btnAddBranchClass";
            _btnAddBranchClass.Padding = new Padding(1);
            _btnAddBranchClass.Size = new Size(28, 28);
            _btnAddBranchClass.TabIndex = 0;
            _btnAddBranchClass.Click += OnBranchClassAddBtn_Click;
            //
            // _btnRemoveBranchClass
            //
            _btnRemoveBranchClass.Dock = DockStyle.Fill;
            _btnRemoveBranchClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnRemoveBranchClass.Location = new Point(3, 171);
            _btnRemoveBranchClass.MaximumSize = new Size(29, 29);
            _btnRemoveBranchClass.MinimumSize = new Size(29, 29);
            _btnRemoveBranchClass.Name = "_btnRemoveBranchClass";
            _btnRemoveBranchClass.Padding = new Padding(1);
            _btnRemoveBranchClass.Size = new Size(29, 29);
            _btnRemoveBranchClass.TabIndex = 1;
            _btnRemoveBranchClass.Click += OnBranchClassRemoveBtn_Click;
            //
            // _btnMoveDownBranchClass
            //
            _btnMoveDownBranchClass.Dock = DockStyle.Fill;
            _btnMoveDownBranchClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnMoveDownBranchClass.Location = new Point(8, 206);
            _btnMoveDownBranchClass.Margin = new Padding(8, 3, 3, 3);
            _btnMoveDownBranchClass.MaximumSize = new Size(18, 18);
            _btnMoveDownBranchClass.MinimumSize = new Size(18, 18);
            _btnMoveDownBranchClass.Name = "_btnMoveDownBranchClass";
            _btnMoveDownBranchClass.Padding = new Padding(1);
            _btnMoveDownBranchClass.Size = new Size(18, 18);
            _btnMoveDownBranchClass.TabIndex = 1;
            _btnMoveDownBranchClass.Click += OnBranchClassMoveDownBtn_Click;
            //
            // _btnMoveBottomBranchClass
            //
            _btnMoveBottomBranchClass.Dock = DockStyle.Fill;
            _btnMoveBottomBranchClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnMoveBottomBranchClass.Location = new Point(8, 230);
            _btnMoveBottomBranchClass.Margin = new Padding(8, 3, 3, 3);
            _btnMoveBottomBranchClass.MaximumSize = new Size(18, 18);
            _btnMoveBottomBranchClass.MinimumSize = new Size(18, 18);
            _btnMoveBottomBranchClass.Name = "_btnMoveBottomBranchClass";
            _btnMoveBottomBranchClass.Size = new Size(18, 18);
            _btnMoveBottomBranchClass.TabIndex = 1;
            _btnMoveBottomBranchClass.Click += OnBranchClassMoveBottomBtn_Click;
            //
            // _lpMiscellaneousSettingsWizardPage
            //
            _lpMiscellaneousSettingsWizardPage.AutoSize = true;
            _lpMiscellaneousSettingsWizardPage.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpMiscellaneousSettingsWizardPage.ColumnCount = 2;
            _lpMiscellaneousSettingsWizardPage.ColumnStyles.Add(new ColumnStyle());
            _lpMiscellaneousSettingsWizardPage.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpMiscellaneousSettingsWizardPage.Controls.Add(_gbBranchClass, 1, 1);
            _lpMiscellaneousSettingsWizardPage.Controls.Add(_grClasses, 0, 0);
            _lpMiscellaneousSettingsWizardPage.Controls.Add(_gbWeldingClass, 1, 0);
            _lpMiscellaneousSettingsWizardPage.Dock = DockStyle.Fill;
            _lpMiscellaneousSettingsWizardPage.Location = new Point(0, 0);
            _lpMiscellaneousSettingsWizardPage.Name = "_lpMiscellaneousSettingsWizardPage";
            _lpMiscellaneousSettingsWizardPage.Padding = new Padding(3);
            _lpMiscellaneousSettingsWizardPage.RowCount = 2;
            _lpMiscellaneousSettingsWizardPage.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _lpMiscellaneousSettingsWizardPage.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _lpMiscellaneousSettingsWizardPage.Size = new Size(750, 750);
            _lpMiscellaneousSettingsWizardPage.TabIndex = 0;
            //
            // _gbBranchClass
            //
            _gbBranchClass.AutoSize = true;
            _gbBranchClass.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _gbBranchClass.Controls.Add(_lpBranchClass);
            _gbBranchClass.Dock = DockStyle.Fill;
            _gbBranchClass.Location = new Point(294, 380);
            _gbBranchClass.Margin = new Padding(3, 5, 3, 10);
            _gbBranchClass.Name = "_gbBranchClass";
            _gbBranchClass.Size = new Size(450, 357);
            _gbBranchClass.TabIndex = 9;
            _gbBranchClass.TabStop = false;
            _gbBranchClass.Text = "ResXX:Selected Branch Symbol Classes";
            //
            // _lpBranchClass
            //
            _lpBranchClass.AutoSize = true;
            _lpBranchClass.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpBranchClass.ColumnCount = 2;
            _lpBranchClass.ColumnStyles.Add(new ColumnStyle());
            _lpBranchClass.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpBranchClass.Controls.Add(_dvBranchClass, 1, 0);
            _lpBranchClass.Controls.Add(_btnMoveTopBranchClass, 0, 1);
            _lpBranchClass.Controls.Add(_btnMoveUpBranchClass, 0, 2);
            _lpBranchClass.Controls.Add(_btnAddBranchClass, 0, 3);
            _lpBranchClass.Controls.Add(_btnRemoveBranchClass, 0, 4);
            _lpBranchClass.Controls.Add(_btnMoveDownBranchClass, 0, 5);
            _lpBranchClass.Controls.Add(_btnMoveBottomBranchClass, 0, 6);
            _lpBranchClass.Dock = DockStyle.Fill;
            _lpBranchClass.Location = new Point(3, 16);
            _lpBranchClass.Name = "_lpBranchClass";
            _lpBranchClass.RowCount = 8;
            _lpBranchClass.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _lpBranchClass.RowStyles.Add(new RowStyle());
            _lpBranchClass.RowStyles.Add(new RowStyle());
            _lpBranchClass.RowStyles.Add(new RowStyle());
            _lpBranchClass.RowStyles.Add(new RowStyle());
            _lpBranchClass.RowStyles.Add(new RowStyle());
            _lpBranchClass.RowStyles.Add(new RowStyle());
            _lpBranchClass.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _lpBranchClass.Size = new Size(444, 338);
            _lpBranchClass.TabIndex = 0;
            _lpBranchClass.Enter += OnBranchClass_Enter;
            _lpBranchClass.Leave += OnBranchClass_Leave;
            //
            // _dvBranchClass
            //
            _dvBranchClass.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dvBranchClass.Columns.AddRange(new DataGridViewColumn[] { _branchClassNameGridColumn, _branchAssignCatalogDataGridColumn, _branchConditionGridColumn });
            _dvBranchClass.Dock = DockStyle.Fill;
            _dvBranchClass.Location = new Point(38, 3);
            _dvBranchClass.Name = "_dvBranchClass";
            _dvBranchClass.ReadOnly = true;
            _lpBranchClass.SetRowSpan(_dvBranchClass, 8);
            _dvBranchClass.Size = new Size(403, 332);
            _dvBranchClass.TabIndex = 2;
            _dvBranchClass.CellClick += OnBranchClass_CellClick;
            _dvBranchClass.CellFormatting += OnBranchClass_CellFormatting;
            _dvBranchClass.CellValueChanged += OnBranchClass_CellValueChanged;
            _dvBranchClass.CurrentCellDirtyStateChanged += OnBranchClass_CurrentCellDirtyStateChanged;
            _dvBranchClass.UserDeletedRow += OnBranchClass_UserDeletedRow;
            _dvBranchClass.Enter += OnBranchClass_Enter;
            _dvBranchClass.Leave += OnBranchClass_Leave;
            //
            // _branchClassNameGridColumn
            //
            _branchClassNameGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _branchClassNameGridColumn.HeaderText = "ResXX:Class Name";
            _branchClassNameGridColumn.Name = "_branchClassNameGridColumn";
            _branchClassNameGridColumn.ReadOnly = true;
            //
            // _branchAssignCatalogDataGridColumn
            //
            _branchAssignCatalogDataGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            _branchAssignCatalogDataGridColumn.HeaderText = "ResXX:Catalog Data";
            _branchAssignCatalogDataGridColumn.Name = "_branchAssignCatalogDataGridColumn";
            _branchAssignCatalogDataGridColumn.ReadOnly = true;
            _branchAssignCatalogDataGridColumn.ToolTipText = "ResXX:Set catalog data for class";
            //
            // _branchConditionGridColumn
            //
            _branchConditionGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            _branchConditionGridColumn.HeaderText = "";
            _branchConditionGridColumn.Name = "_branchConditionGridColumn";
            _branchConditionGridColumn.ReadOnly = true;
            _branchConditionGridColumn.Resizable = DataGridViewTriState.False;
            _branchConditionGridColumn.Text = "...";
            _branchConditionGridColumn.UseColumnTextForButtonValue = true;
            _branchConditionGridColumn.Width = 21;
            //
            // _grClasses
            //
            _grClasses.Controls.Add(_tvClasses);
            _grClasses.Dock = DockStyle.Fill;
            _grClasses.Location = new Point(13, 13);
            _grClasses.Margin = new Padding(10, 10, 3, 10);
            _grClasses.Name = "_grClasses";
            _lpMiscellaneousSettingsWizardPage.SetRowSpan(_grClasses, 2);
            _grClasses.Size = new Size(275, 724);
            _grClasses.TabIndex = 7;
            _grClasses.TabStop = false;
            _grClasses.Text = "ResXX:Classes";
            //
            // _tvClasses
            //
            _tvClasses.Dock = DockStyle.Fill;
            _tvClasses.Location = new Point(3, 16);
            _tvClasses.Name = "_tvClasses";
            _tvClasses.Size = new Size(269, 705);
            _tvClasses.TabIndex = 1;
            _tvClasses.BeforeExpand += OnClassTree_BeforeExpand;
            //
            // _gbWeldingClass
            //
            _gbWeldingClass.AutoSize = true;
            _gbWeldingClass.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _gbWeldingClass.Controls.Add(_lpWeldingClass);
            _gbWeldingClass.Dock = DockStyle.Fill;
            _gbWeldingClass.Location = new Point(294, 13);
            _gbWeldingClass.Margin = new Padding(3, 10, 3, 5);
            _gbWeldingClass.Name = "_gbWeldingClass";
            _gbWeldingClass.Size = new Size(450, 357);
            _gbWeldingClass.TabIndex = 8;
            _gbWeldingClass.TabStop = false;
            _gbWeldingClass.Text = "ResXX:Selected Welding Point Classes";
            //
            // _lpWeldingClass
            //
            _lpWeldingClass.AutoSize = true;
            _lpWeldingClass.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpWeldingClass.ColumnCount = 2;
            _lpWeldingClass.ColumnStyles.Add(new ColumnStyle());
            _lpWeldingClass.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpWeldingClass.Controls.Add(_dvWeldingClass, 1, 0);
            _lpWeldingClass.Controls.Add(_btnRemveWeldingClass, 0, 1);
            _lpWeldingClass.Controls.Add(_btnAddWeldingClass, 0, 0);
            _lpWeldingClass.Dock = DockStyle.Fill;
            _lpWeldingClass.Location = new Point(3, 16);
            _lpWeldingClass.Name = "_lpWeldingClass";
            _lpWeldingClass.RowCount = 2;
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _lpWeldingClass.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _lpWeldingClass.Size = new Size(444, 338);
            _lpWeldingClass.TabIndex = 0;
            //
            // _dvWeldingClass
            //
            _dvWeldingClass.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dvWeldingClass.Columns.AddRange(new DataGridViewColumn[] { _weldingClassNameGridColumn });
            _dvWeldingClass.Dock = DockStyle.Fill;
            _dvWeldingClass.Location = new Point(38, 3);
            _dvWeldingClass.Name = "_dvWeldingClass";
            _dvWeldingClass.ReadOnly = true;
            _lpWeldingClass.SetRowSpan(_dvWeldingClass, 2);
            _dvWeldingClass.Size = new Size(403, 332);
            _dvWeldingClass.TabIndex = 2;
            _dvWeldingClass.CellClick += OnWeldingClass_CellClick;
            _dvWeldingClass.CellValueChanged += OnWeldingClass_CellValueChanged;
            _dvWeldingClass.CurrentCellDirtyStateChanged += OnWeldingClass_CurrentCellDirtyStateChanged;
            _dvWeldingClass.UserDeletedRow += OnWeldingClass_UserDeletedRow;
            //
            // _weldingClassNameGridColumn
            //
            _weldingClassNameGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _weldingClassNameGridColumn.HeaderText = "ResXX:Class Name";
            _weldingClassNameGridColumn.Name = "_weldingClassNameGridColumn";
            _weldingClassNameGridColumn.ReadOnly = true;
            //
            // _btnRemveWeldingClass
            //
            _btnRemveWeldingClass.AutoSize = false;
            _btnRemveWeldingClass.Dock = DockStyle.Top;
            _btnRemveWeldingClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnRemveWeldingClass.Location = new Point(3, 172);
            _btnRemveWeldingClass.MaximumSize = new Size(29, 29);
            _btnRemveWeldingClass.MinimumSize = new Size(29, 29);
            _btnRemveWeldingClass.Name = "_btnRemveWeldingClass";
            _btnRemveWeldingClass.Padding = new Padding(1);
            _btnRemveWeldingClass.Size = new Size(29, 29);
            _btnRemveWeldingClass.TabIndex = 1;
            _btnRemveWeldingClass.Click += OnWeldingClassRemoveBtn_Click;
            //
            // _btnAddWeldingClass
            //
            _btnAddWeldingClass.AutoSize = false;
            _btnAddWeldingClass.Dock = DockStyle.Bottom;
            _btnAddWeldingClass.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _btnAddWeldingClass.Location = new Point(3, 138);
            _btnAddWeldingClass.MaximumSize = new Size(28, 28);
            _btnAddWeldingClass.MinimumSize = new Size(28, 28);
            _btnAddWeldingClass.Name = "_btnAddWeldingClass";
            _btnAddWeldingClass.Padding = new Padding(1);
            _btnAddWeldingClass.Size = new Size(28, 28);
            _btnAddWeldingClass.TabIndex = 0;
            _btnAddWeldingClass.Click += OnWeldingClassAddBtn_Click;
            //
            // WizardPage10_MiscellaneousSettings
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_lpMiscellaneousSettingsWizardPage);
            Name = "WizardPage10_MiscellaneousSettings";
            Size = new Size(750, 750);
            _lpMiscellaneousSettingsWizardPage.ResumeLayout(false);
            _lpMiscellaneousSettingsWizardPage.PerformLayout();
            _gbBranchClass.ResumeLayout(false);
            _gbBranchClass.PerformLayout();
            _lpBranchClass.ResumeLayout(false);
            ((ISupportInitialize)_dvBranchClass).EndInit();
            _grClasses.ResumeLayout(false);
            _gbWeldingClass.ResumeLayout(false);
            _gbWeldingClass.PerformLayout();
            _lpWeldingClass.ResumeLayout(false);
            _lpWeldingClass.PerformLayout();
            ((ISupportInitialize)_dvWeldingClass).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
