/*
 * Lets the user pick classes from a class hierarchy tree and put them into two lists kept in
 * SpecDrivenConfig.MiscellaneousSettings: welding point class names, and branch symbol classes
 * that each carry a catalog-data flag and a condition expression. OnEnterWizardPage fills the tree
 * from the project's root class definition, selects the configured base class, and rebuilds both
 * grids from the settings. Each add, remove, reorder or edit writes the grid contents back to the
 * settings and raises the completed-status event. The _updatingDataGrid flag stops the cell-change
 * handlers from writing back while a grid is being refilled. The page is complete only when every
 * branch row has a non-blank condition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using FenroNor.ElriTor;

using FenroNor.DevExpressUtils;

using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Reads Wizard.Project, Wizard.LinkConfigClassDefinition and Wizard.ExternalDataSource, and
    /// edits the SpecDrivenConfig settings object in place rather than keeping its own copy of the
    /// lists.
    /// </summary>
    internal class WizardPage10_MiscellaneousSettings : LinkConfigWizardPage
    {
        #region Fields
        /// <summary>
        /// Created on the first Localize call together with the components container. Later
        /// language changes reuse this one ToolTip and only reset its texts.
        /// </summary>
        private ToolTip _toolTipController;

        /// <summary>
        /// True while UpdateWeldingClassInfo or UpdateBranchClassInfo write rows from the
        /// configuration. The CellValueChanged handlers return early while it is set, so those
        /// writes are not copied back into the settings halfway through a rebuild.
        /// </summary>
        private bool _updatingDataGrid;

        /// <summary>
        /// Owns the ToolTip and is disposed in Dispose(bool). It is assigned in Localize, which the
        /// constructor calls, so it is set once construction finishes.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _lpMiscellaneousSettingsWizardPage;
        /// <summary>
        /// Each node's Tag holds its IClassDefinition and its Text holds the class name. Children
        /// are added on demand by ExploreNode rather than all at once.
        /// </summary>
        private System.Windows.Forms.TreeView _tvClasses;
        private DevExpress.XtraEditors.SimpleButton _btnRemveWeldingClass;
        private DevExpress.XtraEditors.SimpleButton _btnAddWeldingClass;
        private System.Windows.Forms.GroupBox _grClasses;
        private System.Windows.Forms.GroupBox _gbWeldingClass;
        private System.Windows.Forms.TableLayoutPanel _lpWeldingClass;
        private System.Windows.Forms.GroupBox _gbBranchClass;
        private System.Windows.Forms.TableLayoutPanel _lpBranchClass;
        /// <summary>
        /// Each row's Tag holds the BranchClass object that the row shows. IsCompleted and
        /// UpdateBranchLinkConfig read those Tags, not the cell values.
        /// </summary>
        private System.Windows.Forms.DataGridView _dvBranchClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveTopBranchClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveUpBranchClass;
        private DevExpress.XtraEditors.SimpleButton _btnAddBranchClass;
        private DevExpress.XtraEditors.SimpleButton _btnRemoveBranchClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveDownBranchClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveBottomBranchClass;
        /// <summary>
        /// Has a single name column. Its cell strings are what UpdateWeldingLinkConfig copies into
        /// the configuration.
        /// </summary>
        private System.Windows.Forms.DataGridView _dvWeldingClass;
        private System.Windows.Forms.DataGridViewTextBoxColumn _weldingClassNameGridColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _branchClassNameGridColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _branchAssignCatalogDataGridColumn;
        /// <summary>
        /// Button column showing "..." that opens the expression editor for the row's condition;
        /// handled in OnBranchClass_CellClick.
        /// </summary>
        private System.Windows.Forms.DataGridViewButtonColumn _branchConditionGridColumn;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Resolved through LogHelper.Log() on each access. It is used only in the error path of
        /// the condition editor.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }
        #endregion Properties

        #region Ctor
        public WizardPage10_MiscellaneousSettings(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Removing the handler before adding it keeps it from being attached twice to the
            // static event. The Disposed lambda detaches it again, so the static event no longer
            // holds a delegate to this page after disposal and cannot call Localize on it.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // Must run before the skin colors, Localize and the image and Enabled assignments
            // below, since all of them touch controls that it creates.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);

            // This first call also creates the ToolTip and its container.
            Localize();

            // Picture initialization
            _btnAddWeldingClass.ImageOptions.Image = PlantToolsResources.Arrow2Right_8x16;
            _btnRemveWeldingClass.ImageOptions.Image = PlantToolsResources.Arrow2Left_8x16;
            // The move-button arrows are new 12x12 bitmaps scaled from the 16x16 resources. The
            // add and remove buttons use the 8x16 images as they are.
            _btnMoveTopBranchClass.ImageOptions.Image = new Bitmap(PlantToolsResources.Arrow2Top_16x16, new Size(12, 12));
            _btnMoveUpBranchClass.ImageOptions.Image = new Bitmap(PlantToolsResources.Arrow2Up_16x16, new Size(12, 12));
            _btnAddBranchClass.ImageOptions.Image = PlantToolsResources.Arrow2Right_8x16;
            _btnRemoveBranchClass.ImageOptions.Image = PlantToolsResources.Arrow2Left_8x16;
            _btnMoveDownBranchClass.ImageOptions.Image = new Bitmap(PlantToolsResources.Arrow2Down_16x16, new Size(12, 12));
            _btnMoveBottomBranchClass.ImageOptions.Image = new Bitmap(PlantToolsResources.Arrow2Bottom_16x16, new Size(12, 12));

            // Default state
            _btnMoveTopBranchClass.Enabled = false;
            _btnMoveUpBranchClass.Enabled = false;
            _btnRemoveBranchClass.Enabled = false;
            _btnMoveDownBranchClass.Enabled = false;
            _btnMoveBottomBranchClass.Enabled = false;
            // Re-evaluates the disabled defaults above. The buttons stay disabled unless the
            // branch grid has focus, or the mouse is over its panel, and a row is selected.
            UpdateBranchClassArrowState();
        }
        #endregion Ctor

        #region Private button actions
        /// <summary>
        /// Target position for BranchClassMove: first row, one row up, one row down, or the bottom
        /// position computed there.
        /// </summary>
        private enum MoveKeys
        {
            MoveTop,
            MoveUp,
            MoveDown,
            MoveBottom
        }
        #endregion Private button actions

        #region Public methods/overriding methods
        /// <summary>
        /// Localize text in the page.
        /// </summary>
        public void Localize()
        {
            // Forces the branch group visible and enabled each time the texts are refreshed.
            _gbBranchClass.Visible = true;
            _gbBranchClass.Enabled = true;

            // All texts come from PlantToolsResources, so a repeat call after a language change
            // replaces the designer's placeholder strings with the current language.
            _grClasses.Text = PlantToolsResources.PSDClassesLbl;
            _gbWeldingClass.Text = PlantToolsResources.PSDWeldingClassesLbl;
            _gbBranchClass.Text = PlantToolsResources.PSDBranchClassesLbl;

            // Both grids use the same localized class-name header.
            _weldingClassNameGridColumn.HeaderText = PlantToolsResources.MiscSetting_GridClassHeader;
            _branchClassNameGridColumn.HeaderText = PlantToolsResources.MiscSetting_GridClassHeader;
            _branchAssignCatalogDataGridColumn.HeaderText = PlantToolsResources.MiscSetting_GridClassHeaderCatalogData;
            _branchAssignCatalogDataGridColumn.ToolTipText = PlantToolsResources.MiscSetting_GridClassHeaderCatalogData_Tooltip;

            // Creates the ToolTip and its container only once. Later calls just set the four
            // button tool tips again.
            if (_toolTipController == null)
            {
                components = new System.ComponentModel.Container();
                _toolTipController = new System.Windows.Forms.ToolTip(components);
            }
            _toolTipController.SetToolTip(this._btnRemoveBranchClass, PlantToolsResources.PSDBranchClasses_RemoveBtn_Text);
            _toolTipController.SetToolTip(this._btnAddBranchClass, PlantToolsResources.PSDBranchClasses_AddBtn_Text);
            _toolTipController.SetToolTip(this._btnRemveWeldingClass, PlantToolsResources.PSDWeldingClasses_RemoveBtn_Text);
            _toolTipController.SetToolTip(this._btnAddWeldingClass, PlantToolsResources.PSDWeldingClasses_AddBtn_Text);
        }

        /// <summary>
        /// Attached to the static language-changed event in the constructor. Re-runs Localize so
        /// labels, headers and tool tips follow the new language.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Get the page name (displayed in the left navigation panel).
        /// </summary>
        public override string PageName
        {
            get { return PlantToolsResources.MiscSettingsWizard_PageName; }
        }

        /// <summary>
        /// Get the page description (displayed in the page header).
        /// </summary>
        public override string PageDescription
        {
            get { return PlantToolsResources.MiscSettingsWizard_Desc; }
        }

        /// <summary>
        /// Returns the title to that is shown at the title bar of the wizard.
        /// </summary>
        /// <value>The page title.</value>
        public override string PageTitle
        {
            // Combines the wizard name with the localized spec-driven label. For example, "Link"
            // and "Spec Driven" give "Link (Spec Driven)".
            get { return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"; }
        }

        /// <summary>
        /// Get whether the page has been configured with no error.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                // Reads the BranchClass objects from the row Tags, and skips rows without one. A
                // single tagged row whose Conditions is null, empty or whitespace makes the page
                // incomplete. An empty grid counts as complete.
                foreach (DataGridViewRow row in _dvBranchClass.Rows)
                {
                    BranchClass branchClass = row.Tag as BranchClass;

                    if (null != branchClass)
                    {
                        if (string.IsNullOrWhiteSpace(branchClass.Conditions))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Tasks to be performed when entering the wizard page.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            // Re-enables the tree, both grids and the welding buttons, because
            // UpdateWeldingClassInfo and UpdateBranchClassInfo disable a grid when prerequisites
            // are missing and may have done so on an earlier visit.
            _tvClasses.Enabled = true;
            _dvWeldingClass.Enabled = true;
            _dvBranchClass.Enabled = true;
            _btnAddWeldingClass.Enabled = true;
            _btnRemveWeldingClass.Enabled = true;

            // Order matters. The tree must exist before UpdateClassesTreeView can find the base
            // class, and both grids are rebuilt before the completed status is raised so
            // IsCompleted sees the current rows.
            PopulateClassTree();
            UpdateClassesTreeView();
            UpdateWeldingClassInfo();
            UpdateBranchClassInfo();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Tasks to be performed when leaving the wizard page.
        /// </summary>
        /// <returns>True if the page is allowed to be left.</returns>
        public override bool OnLeaveWizardPage()
        {
            // Leaving the page is never blocked; an incomplete state is reported only through
            // IsCompleted.
            return true;
        }
        #endregion Public methods/overriding methods

        #region Private methods
        /// <summary>
        /// Populate the class treeview for the available classes
        /// </summary>
        private void PopulateClassTree()
        {
            // Without a project the existing tree is left as it is, not cleared.
            if (Wizard.Project == null)
            {
                return;
            }

            // Clearing first means every page entry rebuilds the tree, dropping expanded state and
            // any children loaded earlier.
            _tvClasses.Nodes.Clear();
            IClassDefinition rootClass = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();

            if (rootClass != null)
            {
                // Only the direct subclasses of the root become top-level nodes; the root class
                // itself is not shown.
                IList<IClassDefinition> derivedClasses = rootClass.GetDerivedClasses();

                foreach (IClassDefinition clsDef in derivedClasses)
                {
                    TreeNode node = CreateClassTreeNode(clsDef);
                    _tvClasses.Nodes.Add(node);
                    // Top-level nodes get their children loaded at once so they can be expanded.
                    // Deeper levels are loaded in OnClassTree_BeforeExpand or by FindNode.
                    ExploreNode(node);
                    // node.TreeView is the _tvClasses the node was just added to, so this selects
                    // the tree control itself.
                    node.TreeView.Select();
                }
            }

        }

        /// <summary>
        /// Select one node from tree <see cref="_tvClasses"/> based on the base class name of the configuration.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            // Without a configured base class name the tree selection is not changed.
            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName))
            {
                return;
            }

            // The search ignores case and loads unexplored branches as it descends; see FindNode.
            TreeNode targetNode = FindNode(_tvClasses.Nodes, SpecDrivenConfig.ClassSelectedSettings.BaseClassName);

            // When no node matches, the current selection stays as it was.
            if (targetNode != null)
            {
                _tvClasses.SelectedNode = targetNode;
                return;
            }
        }

        /// <summary>
        /// Locates the node with the specified name in its children
        /// </summary>
        /// <param name="nodes">Nodes to be explored</param>
        /// <param name="className">the name of the node to be located</param>
        /// <returns>the matching tree node if found; null otherwise</returns>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            // First pass compares every node in this collection before descending, so at each
            // level a nearer match wins. Names are compared after ToUpper, so "pipe" matches
            // "PIPE".
            foreach (TreeNode curNode in nodes)
            {
                IClassDefinition cls = curNode.Tag as IClassDefinition;

                if (cls != null && cls.Name.ToUpper().Equals(className.ToUpper()))
                {
                    return curNode;
                }
            }
            
            // Second pass descends depth-first into each node's children, calling ExploreNode
            // first so branches not yet loaded are filled. A search for a deep or absent name can
            // therefore load large parts of the hierarchy into the tree.
            foreach (TreeNode curNode in nodes)
            {
                //explore directly derived classes if not yet;
                ExploreNode(curNode);

                TreeNode result = FindNode(curNode.Nodes, className);

                if (result != null)
                {
                    return result;
                }
            }
            // Reached only when no node in any of these subtrees has the name.
            return null;
        }

        /// <summary>
        /// Returns a node that is created from a class definition
        /// </summary>
        /// <param name="clsDef">the class definition to be converted to a tree node</param>
        /// <returns>the resulting tree node</returns>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            // FindNode, ExploreNode and the add buttons all rely on the node Text being the class
            // name and the Tag being the definition.
            return new TreeNode(clsDef.Name)
            {
                Tag = clsDef
            };
        }

        /// <summary>
        /// Populate the specified tree node with its children when needed
        /// </summary>
        /// <param name="node">Tree node to be populated with children</param>
        private static void ExploreNode(TreeNode node)
        {
            // Any existing child is taken to mean the node was already explored. A class with no
            // derived classes keeps an empty node, so it is queried again on each call.
            if (node.Nodes.Count > 0) //already explored children
            {
                return;
            }

            // Nodes whose Tag is not an IClassDefinition get no children.
            IClassDefinition clsDef = node.Tag as IClassDefinition;

            if (clsDef != null)
            {
                foreach (IClassDefinition childCls in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(childCls));
                }
            }
        }

        /// <summary>
        /// Handle the event before a node is expanded
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnClassTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            //populate children level by level in advance to save start-up time 
            foreach (TreeNode childNode in e.Node.Nodes)
            {
                // Level is zero-based from the tree root, so only children at levels 1 and 2 get
                // their own children loaded here. For example, expanding a level-1 node loads the
                // children of its level-2 children.
                if (childNode.Level < 3)
                {
                    ExploreNode(childNode);
                }
            }
        }

        /// <summary>
        /// Updates the link configuration settings
        /// </summary>
        private void UpdateLinkConfig()
        {
            Localize();
            UpdateWeldingClassInfo();
            UpdateBranchClassInfo(-1);
        }

        /// <summary>
        /// Update the datagrid of welding classes.
        /// </summary>
        private void UpdateWeldingClassInfo()
        {
            // The rows are cleared before the prerequisite checks, so a missing base class,
            // external table or link class definition leaves the grid empty and disabled.
            _dvWeldingClass.Rows.Clear();

            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName)
                || string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
            {
                _dvWeldingClass.Enabled = false;
                return;
            }

            if (Wizard.LinkConfigClassDefinition == null)
            {
                _dvWeldingClass.Enabled = false;
                return;
            }

            // With no external data source the grid stays empty but keeps its current enabled
            // state.
            if (Wizard.ExternalDataSource == null)
            {
                return;
            }

            try
            {
                // Suppresses OnWeldingClass_CellValueChanged while the rows are written. The
                // finally block resets it even if a write throws.
                _updatingDataGrid = true;

                MiscellaneousGroup mg = SpecDrivenConfig.MiscellaneousSettings;
                // A missing or empty welding list leaves the grid empty but enabled.
                if (mg != null && mg.WeldingPointClasses != null && mg.WeldingPointClasses.Count > 0)
                {
                    UpdateClassesTreeView();

                    foreach (string weldingClass in mg.WeldingPointClasses)
                    {
                        // Rows.Add() returns the index of the new row, which is used to fetch that
                        // row before setting its name cell.
                        DataGridViewRow gridRow = _dvWeldingClass.Rows[_dvWeldingClass.Rows.Add()];

                        gridRow.Cells[_weldingClassNameGridColumn.Name].Value = weldingClass;
                    }
                }
            }
            finally
            {
                _updatingDataGrid = false;
            }
        }
    

          /// <summary>
        /// Update the command for event cell value changed from gridDataView with welding classes .
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="DataGridViewCellEventArgs"/>.
        /// </param>
        private void OnWeldingClass_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid) //disable cell changed event whenever populating whenever populating weldingpoint related data
            {
                return;
            }

            // Header cells report an index of -1. Only real cell changes trigger the write-back to
            // the configuration.
            if (e.RowIndex != -1 && e.ColumnIndex != -1) // changed cell is valid
            {
                UpdateWeldingLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }
        /// <summary>
        /// Update the command for event user deleted row from gridDataView with welding classes .
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="DataGridViewRowEventArgs"/>.
        /// </param>
        private void OnWeldingClass_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The row is already gone from the grid when this fires, so rebuilding from the
            // remaining rows drops it from the configuration.
            UpdateWeldingLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }
        /// <summary>
        /// Update the command for event current cell dirty state changed from gridDataView with welding classes .
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/>.
        /// </param>
        private void OnWeldingClass_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a checkbox edit straight away, so CellValueChanged fires on the click
            // instead of waiting until the cell loses focus.
            if (_dvWeldingClass.IsCurrentCellDirty && _dvWeldingClass.CurrentCell != null && _dvWeldingClass.CurrentCell is DataGridViewCheckBoxCell)
            {
                _dvWeldingClass.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        /// <summary>
        /// Update the command for event cell clicked from gridDataView of welding classes.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="DataGridViewCellEventArgs"/>.
        /// </param>
        private void OnWeldingClass_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the column header (row index -1) are ignored.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Selects the whole row, which OnWeldingClassRemoveBtn_Click then reads through
            // SelectedRows[0].
            _dvWeldingClass.Rows[e.RowIndex].Selected = true;
        }
        /// <summary>
        /// Update the command for event button clicked from gridDataView of welding classes.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/>.
        /// </param>
        private void OnWeldingClassAddBtn_Click(object sender, EventArgs e)
        {
            // Nothing happens when no tree node is selected.
            if (_tvClasses.SelectedNode != null)
            {
                bool isExist = false;
                // The duplicate check compares the first cell's text with the node text,
                // case-sensitively. On a match an info dialog is shown and nothing is added.
                foreach (DataGridViewRow row in _dvWeldingClass.Rows)
                {
                    if (row.Cells[0].Value != null)
                    {
                        if (row.Cells[0].Value.ToString().Equals(_tvClasses.SelectedNode.Text))
                        {
                            isExist = true;

                            // Selected welding class already added
                            string mainInstruction = PlantToolsResources.MiscSetting_AddClassWelds_Exists_MainInstruction;
                            string[] contents = new string[]
                            {
                                PlantToolsResources.MiscSetting_AddClassWelds_Exists_Content0_Line0,
                                PlantToolsResources.MiscSetting_AddClassWelds_Exists_Content0_Line1
                            };
                            // The message lines are joined with newlines into one block. Joining a
                            // one-element list with "|" gives content0 itself.
                            string content0 = string.Join(Environment.NewLine, contents);
                            string content = string.Join("|", new List<string> { content0 });
                            GenericDialog.ShowInfo(816, mainInstruction, content);
                            break;
                        }
                    }
                }
                // Only the node's display text is stored, because the welding grid holds names,
                // not class definitions.
                if (!isExist)
                {
                    //Add Welding Classes:
                    string weldingClassText = _tvClasses.SelectedNode.Text;
                    _dvWeldingClass.Rows.Add(new object[] { weldingClassText });

                    //Update Link Configuration.
                    UpdateWeldingLinkConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
        }
        /// <summary>
        /// Update the command for event button clicked from gridDataView  of welding classes.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/>.
        /// </param>
        private void OnWeldingClassRemoveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dvWeldingClass.SelectedRows != null)
                {
                    // When no row is selected, SelectedRows[0] throws and the catch below shows
                    // the "select a class" info instead. Only the first selected row is removed.
                    _dvWeldingClass.Rows.RemoveAt(_dvWeldingClass.SelectedRows[0].Index);

                    UpdateWeldingLinkConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception)
            {
                // No class selected for removal
                string mainInstruction = PlantToolsResources.MiscSetting_ClassRemoveWelds_Select_MainInstruction;
                string[] contents = new string[]
                {
                    PlantToolsResources.MiscSetting_ClassRemoveWelds_Select_Content0
                };
                string content = string.Join("|", new List<string> { contents[0] });
                // Any exception from the removal or from the configuration update also reaches
                // this catch and shows the same message.
                GenericDialog.ShowInfo(817, mainInstruction, content);

            }
        }
        /// <summary>
        /// Update the welding link configuration.
        /// </summary>
        private void UpdateWeldingLinkConfig()
        {
            // The configured list is cleared and refilled from the grid rows in order, so grid
            // order becomes config order. MiscellaneousSettings and its WeldingPointClasses list
            // must already exist.
            SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses.Clear();

            List<string> weldingClasses = new List<string>();
            foreach (DataGridViewRow row in _dvWeldingClass.Rows)
            {
                // Rows with a null name cell are skipped.
                if (row.Cells[_weldingClassNameGridColumn.Name].Value != null)
                {
                    SpecDrivenConfig.MiscellaneousSettings.WeldingPointClasses.Add((string)row.Cells[_weldingClassNameGridColumn.Name].Value);

                    string weldingClass = row.Cells[_weldingClassNameGridColumn.Name].Value.ToString();
                    weldingClasses.Add(weldingClass);
                }
            }
            // Stores the same names as one comma-separated string. Rows "A" and "B" give "A,B",
            // and no rows give an empty string.
            SpecDrivenConfig.MiscellaneousSettings.WeldingClasses = string.Join(",", weldingClasses.ToArray());
        }
        /// <summary>
        /// Update the datagrid of branc classes.
        /// </summary>
        /// <param name="currentIndex">The index of selected row</param>
        private void UpdateBranchClassInfo(int currentIndex = -1)
        {
            // Same early checks as the welding grid. The rows are cleared first, so a missing
            // prerequisite leaves the grid empty and disabled.
            _dvBranchClass.Rows.Clear();

            if (string.IsNullOrEmpty(SpecDrivenConfig.ClassSelectedSettings.BaseClassName)
                || string.IsNullOrEmpty(SpecDrivenConfig.ExternalTableSettings.ExternalTableName))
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
            {
                return;
            }

            try
            {
                // Suppresses OnBranchClass_CellValueChanged while the rows and the checkbox values
                // are written.
                _updatingDataGrid = true;

                MiscellaneousGroup mg = SpecDrivenConfig.MiscellaneousSettings;
                if (mg != null && mg.BranchSymbolClasses != null && mg.BranchSymbolClasses.Count > 0)
                {
                    UpdateClassesTreeView();

                    foreach (BranchClass branchClass in mg.BranchSymbolClasses)
                    {
                        // Loaded entries without a Project get the wizard's project. New entries
                        // get it in OnBranchClassAddBtn_Click.
                        if (branchClass.Project == null)
                        {
                            branchClass.Project = Wizard.Project;
                        }

                        DataGridViewRow gridRow = _dvBranchClass.Rows[_dvBranchClass.Rows.Add()];

                        gridRow.Cells[_branchClassNameGridColumn.Name].Value = branchClass.ClassName;
                        gridRow.Cells[_branchAssignCatalogDataGridColumn.Name].Value = branchClass.AssignCatalogData;

                        // The Tag holds the same BranchClass instance that is in the config list.
                        // Edits made through the row, such as the catalog flag or the conditions,
                        // change the config object directly.
                        gridRow.Tag = branchClass;
                    }

                }
            }
            finally
            {
                // Runs in finally, so the flag is reset even on failure. currentIndex must be
                // below the new row count; BranchClassMove passes the index the moved item was
                // inserted at.
                _updatingDataGrid = false;

                if (currentIndex > -1)
                {
                    _dvBranchClass.ClearSelection();
                    _dvBranchClass.Focus();
                    _dvBranchClass.Rows[currentIndex].Selected = true;
                }

                // Runs on every path that enters the try block, so the move and remove buttons
                // match the rebuilt rows and selection.
                UpdateBranchClassArrowState();
            }
        }

        /// <summary>
        /// Update the datagrid cell values for branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid) //disable cell changed event whenever populating data grid view 
            {
                return;
            }

            // Header cells report an index of -1. A real change rebuilds the branch list from the
            // row Tags.
            if (e.RowIndex != -1 && e.ColumnIndex != -1) // changed cell is valid
            {
                UpdateBranchLinkConfig(-1);
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Remove rows from datagrid for branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateBranchLinkConfig(-1);
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Commit pending check box edits of branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a pending checkbox edit at once, so CellValueChanged fires straight away and
            // rewrites the branch list from the rows.
            if (_dvBranchClass.IsCurrentCellDirty && _dvBranchClass.CurrentCell != null && _dvBranchClass.CurrentCell is DataGridViewCheckBoxCell)
            {
                _dvBranchClass.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Display cell value changes as appropriate for branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // CellFormatting runs for each cell as it is painted. This keeps every row's error
            // mark and tool tips in step with its BranchClass.Conditions without a separate
            // refresh call.
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                DataGridViewCell cell = _dvBranchClass.Rows[e.RowIndex].Cells[e.ColumnIndex];
                DataGridViewRow row = _dvBranchClass.Rows[e.RowIndex];

                if (null != row)
                {
                    BranchClass branchClass = row.Tag as BranchClass;

                    if (null != branchClass)
                    {
                        // A blank condition marks the row with the localized error text, which is
                        // the same rule IsCompleted uses. Otherwise the tool tip shows the
                        // condition itself, and the row and cell errors are cleared.
                        if (string.IsNullOrWhiteSpace(branchClass.Conditions))
                        {
                            row.ErrorText = PlantToolsResources.PSDBranchClassesNoConditionSetError;
                            cell.ToolTipText = PlantToolsResources.PSDBranchClassesNoConditionSetError;
                        }
                        else
                        {
                            row.ErrorText = null;
                            cell.ToolTipText = branchClass.Conditions;
                            cell.ErrorText = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the result the value for OnBranchClass_CellClick
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the column header are ignored.
            if (e.RowIndex < 0)
            {
                return;
            }

            DataGridViewRow gridDataRow = _dvBranchClass.Rows[e.RowIndex];

            gridDataRow.Selected = true;
            // Selecting the row and updating the arrow buttons happens before the column checks,
            // so any click on a row, including the condition button, refreshes the move and remove
            // buttons.
            UpdateBranchClassArrowState();

            BranchClass branchClass = gridDataRow.Tag as BranchClass;
            if (branchClass == null)
            {
                return;
            }

            // The checkbox column is read-only, so its value is flipped in code: the BranchClass
            // flag is toggled and the cell shows the new value. Setting the cell raises
            // CellValueChanged, which rebuilds the branch list from the rows.
            if (e.ColumnIndex == _dvBranchClass.Columns[_branchAssignCatalogDataGridColumn.Name].Index)
            {
                branchClass.AssignCatalogData = !branchClass.AssignCatalogData;
                gridDataRow.Cells[_branchAssignCatalogDataGridColumn.Name].Value = branchClass.AssignCatalogData;
                RaiseCompletedStatusChangedEvent();

                return;
            }

            if (e.ColumnIndex == _dvBranchClass.Columns[_branchConditionGridColumn.Name].Index)
            {
                try
                {
                    // A blank condition is passed as null, so the editor starts empty rather than
                    // showing whitespace.
                    string strCondition = string.IsNullOrWhiteSpace(branchClass.Conditions) ? null : branchClass.Conditions;

                    // Without a ConfigClassDefinition no editor is shown and nothing changes, but
                    // the completed status is still raised below.
                    if (null != branchClass.ConfigClassDefinition)
                    {
                        ExpressionEditor editor = new ExpressionEditor(strCondition, branchClass.ConfigClassDefinition);

                        bool done = false;
                        string condition = string.Empty;

                        string instruction = PlantToolsResources.PSDBranch_Condition_ExpressionEditor_Title;

                        // Keeps the dialog open while the user confirms an empty expression,
                        // adding the no-condition error to the title. OK with text stores it and
                        // ends the loop; any other result keeps the old Conditions and ends the
                        // loop.
                        do
                        {
                            if (DialogResult.OK == editor.ShowDialog(this, instruction))
                            {
                                condition = editor.Expression;

                                if (!string.IsNullOrEmpty(condition))
                                {
                                    branchClass.Conditions = condition;
                                    done = true;
                                }
                                else
                                {
                                    instruction = PlantToolsResources.PSDBranch_Condition_ExpressionEditor_Title + " (" + PlantToolsResources.PSDBranchClassesNoConditionSetError + ")";
                                }
                            }
                            else
                            {
                                condition = branchClass.Conditions;
                                done = true;
                            }
                        }
                        while (!done);
                    }
                }

                catch (Exception ex)
                {
                    // A failure while creating or showing the editor is shown to the user and
                    // logged. The title pairs the control text with this method's name, for
                    // example "Page (OnBranchClass_CellClick)".
                    GenericDialog.ShowError(818,
                        this,
                        string.Format("{0} ({1})", this.Text, System.Reflection.MethodInfo.GetCurrentMethod().Name),
                        ex.Message,
                        ex);

                    Log.Error(string.Format("{0} ({1})", this.Text, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                }
                // Raised after the editor closes, whether or not it succeeded, so listeners can
                // check IsCompleted against the new condition.
                RaiseCompletedStatusChangedEvent();
            }
        }
        /// <summary>
        /// Add button action to datagrid for branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClassAddBtn_Click(object sender, EventArgs e)
        {
            // Branch classes are added without a duplicate check, so one class can appear in
            // several rows, each with its own BranchClass.
            if (_tvClasses.SelectedNode != null)
            {
                string branchClassName = _tvClasses.SelectedNode.Text;

                int rowIndex = _dvBranchClass.Rows.Add(new object[] { branchClassName });
                DataGridViewRow gridDataRow = _dvBranchClass.Rows[rowIndex];

                // A new entry starts with AssignCatalogData set to true and no conditions, so the
                // page reports incomplete until a condition is entered.
                BranchClass branchClass = new BranchClass
                {
                    ClassName = branchClassName,
                    AssignCatalogData = true,
                    Project = this.Wizard.Project
                };

                // The Tag must be set before UpdateBranchLinkConfig runs, because that method
                // builds the config list from the row Tags.
                gridDataRow.Tag = branchClass;
                gridDataRow.Cells[_branchAssignCatalogDataGridColumn.Name].Value = branchClass.AssignCatalogData;

                //Update Link Configuration.
                UpdateBranchLinkConfig(gridDataRow.Index);
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Remove button action from datagrid for branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClassRemoveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_dvBranchClass.SelectedRows != null)
                {
                    // When no row is selected, SelectedRows[0] throws and the catch shows the
                    // "select a class" info. Any exception from the config update lands there too.
                    _dvBranchClass.Rows.RemoveAt(_dvBranchClass.SelectedRows[0].Index);

                    UpdateBranchLinkConfig(-1);
                    RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception)
            {
                // No class selected for removal
                string mainInstruction = PlantToolsResources.MiscSetting_ClassRemoveBranch_Select_MainInstruction;
                string[] contents = new string[]
                {
                    PlantToolsResources.MiscSetting_ClassRemoveBranch_Select_Content0,
                };
                string content = string.Join("|", new List<string> { contents[0] });
                GenericDialog.ShowInfo(819, mainInstruction, content);
            }
        }

        /// <summary>
        /// Update the branch link configuration settings
        /// </summary>
        /// <param name="currentIndex">The index of selected row</param>
        private void UpdateBranchLinkConfig(int currentIndex = -1)
        {
            // Builds a new list from the row Tags in grid order and replaces BranchSymbolClasses
            // with it, so removals and user deletions need no separate edit to the config list.
            List<BranchClass> gridBranchClass = new List<BranchClass>();

            foreach (DataGridViewRow gridDataRow in _dvBranchClass.Rows)
            {
                if (gridDataRow.Cells[_branchClassNameGridColumn.Name].Value != null)
                {
                    BranchClass branchClass = gridDataRow.Tag as BranchClass;
                    gridBranchClass.Add(branchClass);
                }
            }
            SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses = gridBranchClass;

            // Reselects the given row and focuses the grid, so the arrow-state check below sees a
            // focused grid with a selection.
            if (currentIndex > -1)
            {
                _dvBranchClass.ClearSelection();
                _dvBranchClass.Focus();
                _dvBranchClass.Rows[currentIndex].Selected = true;
            }
            UpdateBranchClassArrowState();
        }

        /// <summary>
        /// Move the sellected row to the first row 
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClassMoveTopBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveTop);
        }

        /// <summary>
        /// Move the sellected row to the previous row 
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClassMoveUpBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveUp);
        }

        /// <summary>
        /// Move the sellected row to the next row 
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClassMoveDownBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveDown);
        }

        /// <summary>
        /// Move the sellected row to the last row 
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClassMoveBottomBtn_Click(object sender, EventArgs e)
        {
            BranchClassMove(MoveKeys.MoveBottom);
        }

        /// <summary>
        /// Move up or down the sellected row
        /// </summary>
        /// <param name="moveKey">the move to perform (MoveTop, MoveUp, MoveDown or MoveBottom)</param>
        private void BranchClassMove(MoveKeys moveKey)
        {
            // Reads the first selected row. The move buttons are enabled only while
            // UpdateBranchClassArrowState finds a selected row.
            int iSelIdx = _dvBranchClass.SelectedRows[0].Index;
            // Worked example with 5 rows: iRowCount is 4. From index 2, MoveTop targets 0, MoveUp
            // 1, MoveDown 3 and MoveBottom 3.
            int iRowCount = _dvBranchClass.RowCount - 1;
            int iOffset = -1;

            switch (moveKey)
            {
                case MoveKeys.MoveTop:
                    {
                        iOffset = 0;
                        break;
                    }
                case MoveKeys.MoveUp:
                    {
                        iOffset = iSelIdx - 1; 
                        break;
                    }
                case MoveKeys.MoveDown:
                    {
                        iOffset = iSelIdx + 1; 
                        break;
                    }
                case MoveKeys.MoveBottom:
                    {
                        iOffset = iRowCount - 1;
                        break;
                    }
            }

            // Moves only when the selected index is below iRowCount, the target is not negative,
            // and the target differs from the current index. For example, MoveUp from index 0
            // gives -1 and nothing happens.
            if (iSelIdx > -1 && iSelIdx < iRowCount && iOffset > -1 && iOffset != iSelIdx)
            {
                // Edits the config list in place, removing and then inserting at the target. For
                // example, moving C down in [A,B,C,D,E] gives [A,B,D,C,E]. The grid is then
                // rebuilt with the moved row selected.
                List<BranchClass> branchClasses = SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses;
                BranchClass branchClass = branchClasses[iSelIdx];

                branchClasses.RemoveAt(iSelIdx);
                branchClasses.Insert(iOffset, branchClass);

                SpecDrivenConfig.MiscellaneousSettings.BranchSymbolClasses = branchClasses;
                UpdateBranchClassInfo(iOffset);
            }
        }

        /// <summary>
        /// Update arrow on button for event enter into cell of estimate branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_Enter(object sender, EventArgs e)
        {
            // Entering the grid or its panel enables the buttons that fit the current selection.
            UpdateBranchClassArrowState();
        }

        /// <summary>
        /// Update arrow on button for event leave into cell of estimate branch classes
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="e">the event argument describing the event</param>
        private void OnBranchClass_Leave(object sender, EventArgs e)
        {
            // Leaving re-checks the state; the buttons stay enabled only if the mouse is still
            // over the branch panel.
            UpdateBranchClassArrowState();
        }

        /// <summary>
        /// Update the enabled state of the arrow buttons of branch classes
        /// </summary>
        private void UpdateBranchClassArrowState()
        {
            // Counts as active when the grid has focus or the mouse pointer is inside the branch
            // panel, so the buttons stay enabled while the pointer is on them even after focus has
            // left the grid.
            bool lpGotFocus = _dvBranchClass.Focused
                || _lpBranchClass.ClientRectangle.Contains(_lpBranchClass.PointToClient(Cursor.Position));

            if (lpGotFocus && _dvBranchClass.SelectedRows != null && _dvBranchClass.SelectedRows.Count > 0)
            {
                int index = _dvBranchClass.SelectedRows[0].Index;
                // rowCount is RowCount minus one. With 4 rows it is 3: index 0 disables top and
                // up, index 1 enables all five, and index 2 disables down and bottom. With a
                // single row, rowCount is 0 and all five stay disabled.
                int rowCount = _dvBranchClass.RowCount - 1;

                _btnMoveTopBranchClass.Enabled = rowCount > 0 && index > 0;
                _btnMoveUpBranchClass.Enabled = rowCount > 0 && index > 0;
                _btnRemoveBranchClass.Enabled = rowCount > 0;
                _btnMoveDownBranchClass.Enabled = rowCount > 0 && index < rowCount - 1;
                _btnMoveBottomBranchClass.Enabled = rowCount > 0 && index < rowCount - 1;
            }
            else
            {
                _btnMoveTopBranchClass.Enabled = false;
                _btnMoveUpBranchClass.Enabled = false;
                _btnRemoveBranchClass.Enabled = false;
                _btnMoveDownBranchClass.Enabled = false;
                _btnMoveBottomBranchClass.Enabled = false;
            }
        }
        #endregion Private methods

        #region Handle dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the container and, with it, the ToolTip created in Localize.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Handle dispose

        #region Designer support code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _btnMoveTopBranchClass = new DevExpress.XtraEditors.SimpleButton();
            _btnMoveUpBranchClass = new DevExpress.XtraEditors.SimpleButton();
            _btnAddBranchClass = new DevExpress.XtraEditors.SimpleButton();
            _btnRemoveBranchClass = new DevExpress.XtraEditors.SimpleButton();
            _btnMoveDownBranchClass = new DevExpress.XtraEditors.SimpleButton();
            _btnMoveBottomBranchClass = new DevExpress.XtraEditors.SimpleButton();
            this._lpMiscellaneousSettingsWizardPage = new System.Windows.Forms.TableLayoutPanel();
            this._gbBranchClass = new System.Windows.Forms.GroupBox();
            this._lpBranchClass = new System.Windows.Forms.TableLayoutPanel();
            this._dvBranchClass = new System.Windows.Forms.DataGridView();
            this._branchClassNameGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._branchAssignCatalogDataGridColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._branchConditionGridColumn = new System.Windows.Forms.DataGridViewButtonColumn();
            this._grClasses = new System.Windows.Forms.GroupBox();
            this._tvClasses = new System.Windows.Forms.TreeView();
            this._gbWeldingClass = new System.Windows.Forms.GroupBox();
            this._lpWeldingClass = new System.Windows.Forms.TableLayoutPanel();
            this._dvWeldingClass = new System.Windows.Forms.DataGridView();
            this._weldingClassNameGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._btnRemveWeldingClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnAddWeldingClass = new DevExpress.XtraEditors.SimpleButton();
            this._lpMiscellaneousSettingsWizardPage.SuspendLayout();
            this._gbBranchClass.SuspendLayout();
            this._lpBranchClass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dvBranchClass)).BeginInit();
            this._grClasses.SuspendLayout();
            this._gbWeldingClass.SuspendLayout();
            this._lpWeldingClass.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dvWeldingClass)).BeginInit();
            this.SuspendLayout();
            // 
            // Buttons
            // 
            { //_btnMoveTopBranchClass
                _btnMoveTopBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
                _btnMoveTopBranchClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _btnMoveTopBranchClass.Location = new System.Drawing.Point(8, 89);
                _btnMoveTopBranchClass.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
                _btnMoveTopBranchClass.MaximumSize = new System.Drawing.Size(18, 18);
                _btnMoveTopBranchClass.MinimumSize = new System.Drawing.Size(18, 18);
                _btnMoveTopBranchClass.Name = "_btnMoveTopBranchClass";
                _btnMoveTopBranchClass.Size = new System.Drawing.Size(18, 18);
                _btnMoveTopBranchClass.TabIndex = 0;
                _btnMoveTopBranchClass.Click += new System.EventHandler(this.OnBranchClassMoveTopBtn_Click);
            }
            { //_btnMoveUpBranchClass
                _btnMoveUpBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
                _btnMoveUpBranchClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _btnMoveUpBranchClass.Location = new System.Drawing.Point(8, 113);
                _btnMoveUpBranchClass.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
                _btnMoveUpBranchClass.MaximumSize = new System.Drawing.Size(18, 18);
                _btnMoveUpBranchClass.MinimumSize = new System.Drawing.Size(18, 18);
                _btnMoveUpBranchClass.Name = "_btnMoveUpBranchClass";
                _btnMoveUpBranchClass.Padding = new System.Windows.Forms.Padding(1);
                _btnMoveUpBranchClass.Size = new System.Drawing.Size(18, 18);
                _btnMoveUpBranchClass.TabIndex = 0;
                _btnMoveUpBranchClass.Click += new System.EventHandler(this.OnBranchClassMoveUpBtn_Click);
            }
            { //_btnAddBranchClass
                _btnAddBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
                _btnAddBranchClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _btnAddBranchClass.Location = new System.Drawing.Point(3, 137);
                _btnAddBranchClass.MaximumSize = new System.Drawing.Size(28, 28);
                _btnAddBranchClass.MinimumSize = new System.Drawing.Size(28, 28);
                _btnAddBranchClass.Name = "_btnAddBranchClass";
                _btnAddBranchClass.Padding = new System.Windows.Forms.Padding(1);
                _btnAddBranchClass.Size = new System.Drawing.Size(28, 28);
                _btnAddBranchClass.TabIndex = 0;
                _btnAddBranchClass.Click += new System.EventHandler(this.OnBranchClassAddBtn_Click);
            }
            { //_btnRemoveBranchClass
                _btnRemoveBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
                _btnRemoveBranchClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _btnRemoveBranchClass.Location = new System.Drawing.Point(3, 171);
                _btnRemoveBranchClass.MaximumSize = new System.Drawing.Size(29, 29);
                _btnRemoveBranchClass.MinimumSize = new System.Drawing.Size(29, 29);
                _btnRemoveBranchClass.Name = "_btnRemoveBranchClass";
                _btnRemoveBranchClass.Padding = new System.Windows.Forms.Padding(1);
                _btnRemoveBranchClass.Size = new System.Drawing.Size(29, 29);
                _btnRemoveBranchClass.TabIndex = 1;
                _btnRemoveBranchClass.Click += new System.EventHandler(this.OnBranchClassRemoveBtn_Click);
            }
            { //_btnMoveDownBranchClass
                _btnMoveDownBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
                _btnMoveDownBranchClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _btnMoveDownBranchClass.Location = new System.Drawing.Point(8, 206);
                _btnMoveDownBranchClass.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
                _btnMoveDownBranchClass.MaximumSize = new System.Drawing.Size(18, 18);
                _btnMoveDownBranchClass.MinimumSize = new System.Drawing.Size(18, 18);
                _btnMoveDownBranchClass.Name = "_btnMoveDownBranchClass";
                _btnMoveDownBranchClass.Padding = new System.Windows.Forms.Padding(1);
                _btnMoveDownBranchClass.Size = new System.Drawing.Size(18, 18);
                _btnMoveDownBranchClass.TabIndex = 1;
                _btnMoveDownBranchClass.Click += new System.EventHandler(this.OnBranchClassMoveDownBtn_Click);
            }
            { //_btnMoveBottomBranchClass
                _btnMoveBottomBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
                _btnMoveBottomBranchClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                _btnMoveBottomBranchClass.Location = new System.Drawing.Point(8, 230);
                _btnMoveBottomBranchClass.Margin = new System.Windows.Forms.Padding(8, 3, 3, 3);
                _btnMoveBottomBranchClass.MaximumSize = new System.Drawing.Size(18, 18);
                _btnMoveBottomBranchClass.MinimumSize = new System.Drawing.Size(18, 18);
                _btnMoveBottomBranchClass.Name = "_btnMoveBottomBranchClass";
                _btnMoveBottomBranchClass.Size = new System.Drawing.Size(18, 18);
                _btnMoveBottomBranchClass.TabIndex = 1;
                _btnMoveBottomBranchClass.Click += new System.EventHandler(this.OnBranchClassMoveBottomBtn_Click);
            }
            // 
            // _lpMiscellaneousSettingsWizardPage
            // 
            this._lpMiscellaneousSettingsWizardPage.AutoSize = true;
            this._lpMiscellaneousSettingsWizardPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpMiscellaneousSettingsWizardPage.ColumnCount = 2;
            this._lpMiscellaneousSettingsWizardPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpMiscellaneousSettingsWizardPage.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpMiscellaneousSettingsWizardPage.Controls.Add(this._gbBranchClass, 1, 1);
            this._lpMiscellaneousSettingsWizardPage.Controls.Add(this._grClasses, 0, 0);
            this._lpMiscellaneousSettingsWizardPage.Controls.Add(this._gbWeldingClass, 1, 0);
            this._lpMiscellaneousSettingsWizardPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpMiscellaneousSettingsWizardPage.Location = new System.Drawing.Point(0, 0);
            this._lpMiscellaneousSettingsWizardPage.Name = "_lpMiscellaneousSettingsWizardPage";
            this._lpMiscellaneousSettingsWizardPage.Padding = new System.Windows.Forms.Padding(3);
            this._lpMiscellaneousSettingsWizardPage.RowCount = 2;
            this._lpMiscellaneousSettingsWizardPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpMiscellaneousSettingsWizardPage.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpMiscellaneousSettingsWizardPage.Size = new System.Drawing.Size(750, 750);
            this._lpMiscellaneousSettingsWizardPage.TabIndex = 0;
            // 
            // _gbBranchClass
            // 
            this._gbBranchClass.AutoSize = true;
            this._gbBranchClass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gbBranchClass.Controls.Add(this._lpBranchClass);
            this._gbBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gbBranchClass.Location = new System.Drawing.Point(294, 380);
            this._gbBranchClass.Margin = new System.Windows.Forms.Padding(3, 5, 3, 10);
            this._gbBranchClass.Name = "_gbBranchClass";
            this._gbBranchClass.Size = new System.Drawing.Size(450, 357);
            this._gbBranchClass.TabIndex = 9;
            this._gbBranchClass.TabStop = false;
            this._gbBranchClass.Text = "ResXX:Selected Branch Symbol Classes";
            // 
            // _lpBranchClass
            // 
            this._lpBranchClass.AutoSize = true;
            this._lpBranchClass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpBranchClass.ColumnCount = 2;
            this._lpBranchClass.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpBranchClass.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpBranchClass.Controls.Add(this._dvBranchClass, 1, 0);
            this._lpBranchClass.Controls.Add(this._btnMoveTopBranchClass, 0, 1);
            this._lpBranchClass.Controls.Add(this._btnMoveUpBranchClass, 0, 2);
            this._lpBranchClass.Controls.Add(this._btnAddBranchClass, 0, 3);
            this._lpBranchClass.Controls.Add(this._btnRemoveBranchClass, 0, 4);
            this._lpBranchClass.Controls.Add(this._btnMoveDownBranchClass, 0, 5);
            this._lpBranchClass.Controls.Add(this._btnMoveBottomBranchClass, 0, 6);
            this._lpBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpBranchClass.Location = new System.Drawing.Point(3, 16);
            this._lpBranchClass.Name = "_lpBranchClass";
            this._lpBranchClass.RowCount = 8;
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._lpBranchClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpBranchClass.Size = new System.Drawing.Size(444, 338);
            this._lpBranchClass.TabIndex = 0;
            this._lpBranchClass.Enter += new System.EventHandler(this.OnBranchClass_Enter);
            this._lpBranchClass.Leave += new System.EventHandler(this.OnBranchClass_Leave);
            // 
            // _dvBranchClass
            // 
            this._dvBranchClass.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dvBranchClass.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._branchClassNameGridColumn,
            this._branchAssignCatalogDataGridColumn,
            this._branchConditionGridColumn});
            this._dvBranchClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dvBranchClass.Location = new System.Drawing.Point(38, 3);
            this._dvBranchClass.Name = "_dvBranchClass";
            this._dvBranchClass.ReadOnly = true;
            this._lpBranchClass.SetRowSpan(this._dvBranchClass, 8);
            this._dvBranchClass.Size = new System.Drawing.Size(403, 332);
            this._dvBranchClass.TabIndex = 2;
            this._dvBranchClass.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnBranchClass_CellClick);
            this._dvBranchClass.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnBranchClass_CellFormatting);
            this._dvBranchClass.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnBranchClass_CellValueChanged);
            this._dvBranchClass.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnBranchClass_CurrentCellDirtyStateChanged);
            this._dvBranchClass.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnBranchClass_UserDeletedRow);
            this._dvBranchClass.Enter += new System.EventHandler(this.OnBranchClass_Enter);
            this._dvBranchClass.Leave += new System.EventHandler(this.OnBranchClass_Leave);
            // 
            // _branchClassNameGridColumn
            // 
            this._branchClassNameGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._branchClassNameGridColumn.HeaderText = "ResXX:Class Name";
            this._branchClassNameGridColumn.Name = "_branchClassNameGridColumn";
            this._branchClassNameGridColumn.ReadOnly = true;
            // 
            // _branchAssignCatalogDataGridColumn
            // 
            this._branchAssignCatalogDataGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this._branchAssignCatalogDataGridColumn.HeaderText = "ResXX:Catalog Data";
            this._branchAssignCatalogDataGridColumn.Name = "_branchAssignCatalogDataGridColumn";
            this._branchAssignCatalogDataGridColumn.ReadOnly = true;
            this._branchAssignCatalogDataGridColumn.ToolTipText = "ResXX:Set catalog data for class";
            // 
            // _branchConditionGridColumn
            // 
            this._branchConditionGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            this._branchConditionGridColumn.HeaderText = "";
            this._branchConditionGridColumn.Name = "_branchConditionGridColumn";
            this._branchConditionGridColumn.ReadOnly = true;
            this._branchConditionGridColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this._branchConditionGridColumn.Text = "...";
            this._branchConditionGridColumn.UseColumnTextForButtonValue = true;
            this._branchConditionGridColumn.Width = 21;
            // 
            // _grClasses
            // 
            this._grClasses.Controls.Add(this._tvClasses);
            this._grClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grClasses.Location = new System.Drawing.Point(13, 13);
            this._grClasses.Margin = new System.Windows.Forms.Padding(10, 10, 3, 10);
            this._grClasses.Name = "_grClasses";
            this._lpMiscellaneousSettingsWizardPage.SetRowSpan(this._grClasses, 2);
            this._grClasses.Size = new System.Drawing.Size(275, 724);
            this._grClasses.TabIndex = 7;
            this._grClasses.TabStop = false;
            this._grClasses.Text = "ResXX:Classes";
            // 
            // _tvClasses
            // 
            this._tvClasses.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tvClasses.Location = new System.Drawing.Point(3, 16);
            this._tvClasses.Name = "_tvClasses";
            this._tvClasses.Size = new System.Drawing.Size(269, 705);
            this._tvClasses.TabIndex = 1;
            this._tvClasses.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassTree_BeforeExpand);
            // 
            // _gbWeldingClass
            // 
            this._gbWeldingClass.AutoSize = true;
            this._gbWeldingClass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._gbWeldingClass.Controls.Add(this._lpWeldingClass);
            this._gbWeldingClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gbWeldingClass.Location = new System.Drawing.Point(294, 13);
            this._gbWeldingClass.Margin = new System.Windows.Forms.Padding(3, 10, 3, 5);
            this._gbWeldingClass.Name = "_gbWeldingClass";
            this._gbWeldingClass.Size = new System.Drawing.Size(450, 357);
            this._gbWeldingClass.TabIndex = 8;
            this._gbWeldingClass.TabStop = false;
            this._gbWeldingClass.Text = "ResXX:Selected Welding Point Classes";
            // 
            // _lpWeldingClass
            // 
            this._lpWeldingClass.AutoSize = true;
            this._lpWeldingClass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._lpWeldingClass.ColumnCount = 2;
            this._lpWeldingClass.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._lpWeldingClass.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._lpWeldingClass.Controls.Add(this._dvWeldingClass, 1, 0);
            this._lpWeldingClass.Controls.Add(this._btnRemveWeldingClass, 0, 1);
            this._lpWeldingClass.Controls.Add(this._btnAddWeldingClass, 0, 0);
            this._lpWeldingClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lpWeldingClass.Location = new System.Drawing.Point(3, 16);
            this._lpWeldingClass.Name = "_lpWeldingClass";
            this._lpWeldingClass.RowCount = 2;
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpWeldingClass.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._lpWeldingClass.Size = new System.Drawing.Size(444, 338);
            this._lpWeldingClass.TabIndex = 0;
            // 
            // _dvWeldingClass
            // 
            this._dvWeldingClass.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dvWeldingClass.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._weldingClassNameGridColumn});
            this._dvWeldingClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dvWeldingClass.Location = new System.Drawing.Point(38, 3);
            this._dvWeldingClass.Name = "_dvWeldingClass";
            this._dvWeldingClass.ReadOnly = true;
            this._lpWeldingClass.SetRowSpan(this._dvWeldingClass, 2);
            this._dvWeldingClass.Size = new System.Drawing.Size(403, 332);
            this._dvWeldingClass.TabIndex = 2;
            this._dvWeldingClass.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnWeldingClass_CellClick);
            this._dvWeldingClass.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnWeldingClass_CellValueChanged);
            this._dvWeldingClass.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnWeldingClass_CurrentCellDirtyStateChanged);
            this._dvWeldingClass.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnWeldingClass_UserDeletedRow);
            // 
            // _weldingClassNameGridColumn
            // 
            this._weldingClassNameGridColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._weldingClassNameGridColumn.HeaderText = "ResXX:Class Name";
            this._weldingClassNameGridColumn.Name = "_weldingClassNameGridColumn";
            this._weldingClassNameGridColumn.ReadOnly = true;
            // 
            // _btnRemveWeldingClass
            // 
            this._btnRemveWeldingClass.AutoSize = false;
            this._btnRemveWeldingClass.Dock = System.Windows.Forms.DockStyle.Top;
            this._btnRemveWeldingClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnRemveWeldingClass.Location = new System.Drawing.Point(3, 172);
            this._btnRemveWeldingClass.MaximumSize = new System.Drawing.Size(29, 29);
            this._btnRemveWeldingClass.MinimumSize = new System.Drawing.Size(29, 29);
            this._btnRemveWeldingClass.Name = "_btnRemveWeldingClass";
            this._btnRemveWeldingClass.Padding = new System.Windows.Forms.Padding(1);
            this._btnRemveWeldingClass.Size = new System.Drawing.Size(29, 29);
            this._btnRemveWeldingClass.TabIndex = 1;
            this._btnRemveWeldingClass.Click += new System.EventHandler(this.OnWeldingClassRemoveBtn_Click);
            // 
            // _btnAddWeldingClass
            // 
            this._btnAddWeldingClass.AutoSize = false;
            this._btnAddWeldingClass.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._btnAddWeldingClass.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnAddWeldingClass.Location = new System.Drawing.Point(3, 138);
            this._btnAddWeldingClass.MaximumSize = new System.Drawing.Size(28, 28);
            this._btnAddWeldingClass.MinimumSize = new System.Drawing.Size(28, 28);
            this._btnAddWeldingClass.Name = "_btnAddWeldingClass";
            this._btnAddWeldingClass.Padding = new System.Windows.Forms.Padding(1);
            this._btnAddWeldingClass.Size = new System.Drawing.Size(28, 28);
            this._btnAddWeldingClass.TabIndex = 0;
            this._btnAddWeldingClass.Click += new System.EventHandler(this.OnWeldingClassAddBtn_Click);
            // 
            // WizardPage10_MiscellaneousSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._lpMiscellaneousSettingsWizardPage);
            this.Name = "WizardPage10_MiscellaneousSettings";
            this.Size = new System.Drawing.Size(750, 750);
            this._lpMiscellaneousSettingsWizardPage.ResumeLayout(false);
            this._lpMiscellaneousSettingsWizardPage.PerformLayout();
            this._gbBranchClass.ResumeLayout(false);
            this._gbBranchClass.PerformLayout();
            this._lpBranchClass.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._dvBranchClass)).EndInit();
            this._grClasses.ResumeLayout(false);
            this._gbWeldingClass.ResumeLayout(false);
            this._gbWeldingClass.PerformLayout();
            this._lpWeldingClass.ResumeLayout(false);
            this._lpWeldingClass.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dvWeldingClass)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer support code
    }
}
