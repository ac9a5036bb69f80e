/*
 * Edits the NPO rule settings held in SpecDrivenConfig.NotPlacedObjectRulesSettings: a fastener
 * class picked from a class tree, an owner port property picked from that class's properties, and
 * an ordered grid of rules. OnEnterWizardPage enables controls from the CatalogDataEnabled and
 * AutoPipeEnabled settings, fills the class tree lazily, then UpdateControls copies the saved
 * settings into the controls while _updatingControls is set, so the change handlers do not write
 * them back. User edits in the grid, combo and text box flow back through AddToLinkConfig, which
 * rebuilds the rule list from the grid rows in AddGridToLinkConfig. After most changes the page
 * calls RaiseCompletedStatusChangedEvent so the wizard rereads IsCompleted.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using log4net;

using FenroNor.ElriTor;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;

#endregion Using Directives

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Wizard page for the not placed object rules
    /// </summary>
    internal class WizardPage14_NPORules : LinkConfigWizardPage
    {
        #region Private constants

        /// <summary>
        /// Column names of the DataTable bound to the owner port combo: NameColumn holds the
        /// property name that is saved, and DisplayNameColumn holds the shown text, which is also
        /// the sort key.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";

        #endregion Private constants

        #region Class attributes

        /// <summary>
        /// Holds the last condition text accepted from the conditions dialog; only the cell click
        /// handler writes it.
        /// </summary>
        private string _conditionText;

        /// <summary>
        /// True while UpdateControls or UpdateGrid fills controls from the config. The grid, combo
        /// and delete handlers return at once while it is set, so values loaded into the controls
        /// are not saved back. The text box handler instead only updates the delete button.
        /// </summary>
        bool _updatingControls = false;
        /// <summary>
        /// Set when a click on the button column opens the conditions dialog. The next click on
        /// that column while it is set only clears it, and so does a click on any other column.
        /// Repeated clicks on the button column therefore open the dialog every second time.
        /// </summary>
        bool _isInvoked = false;

        #endregion Class attributes

        #region Class properties

        /// <summary>
        /// Returns the logger from LogHelper on each access.
        /// </summary>
        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        #endregion Class properties

        #region Constructor

        /// <summary>
        /// Builds the controls and then applies skin colours, button images and localized texts,
        /// which all need the controls to exist first.
        /// </summary>
        public WizardPage14_NPORules(LinkConfigWizard wizard) : base(wizard)
        {
            // Removing the handler before adding it keeps one subscription per instance, so a
            // language change calls Localize once.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);
            SetVisualStyle();
            Localize();
        }

        #endregion Constructor

        #region Overriden Properties

        public override string PageName
        {
            get
            {
                return PlantToolsResources.NPORulesWizard_PageName;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.NPORulesWizard_Description;
            }
        }

        public override string PageTitle
        {
            // Wizard name followed by the SpecDriven resource text in parentheses.
            get { return Wizard.WizardName + @" (" + PlantToolsResources.SpecDriven + @")"; }
        }

        /// <summary>
        /// Only blocks the wizard when catalog data and AutoPipe are both enabled and a fastener
        /// class is shown. In every other case the page counts as completed.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                if (((SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled) && (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)))
                {
                    if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                    {
                        // Rows.Count includes the grid's new-row placeholder, so more than one row
                        // means at least one real rule. Example: a fastener class, a selected port
                        // and an empty grid give a count of 1, so the page is not completed.
                        if (_NPOOwnerPortComboBox.SelectedIndex != -1 && _NPORuleDGV.Rows.Count > 1)
                        {
                            return true;
                        }

                        return false;
                    }

                    return true;
                }

                return true;
            }
        }

        #endregion Overriden Properties

        #region Overriden methods

        /// <summary>
        /// Sets which controls are enabled in three states. With catalog data and AutoPipe both on,
        /// the fastener class can be picked. The rule controls are then on only when a fastener
        /// class is saved in the config. With either setting off, everything is off.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {

                    _fastenersClassTxtBox.Enabled = true;
                    _addFastenersClassBtn.Enabled = true;
                    _classView.Enabled = true;

                    // At this point the text box may still be empty. UpdateControls fills it
                    // later, and the TextChanged handler then sets the delete button again from
                    // the loaded text.
                    if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                    {
                        _deleteFastenerClassBtn.Enabled = true;
                    }
                    else
                    {
                        _deleteFastenerClassBtn.Enabled = false;
                    }

                    // Reads the saved config rather than the text box, because the text box is
                    // filled only later by UpdateControls.
                    if (!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode))
                    {
                        _NPOOwnerPortComboBox.Enabled = true;
                        _NPORuleDGV.Enabled = true;
                        _upBtn.Enabled = true;
                        _downBtn.Enabled = true;
                        _addbtn.Enabled = true;
                        _removebtn.Enabled = true;
                    }
                    else
                    {
                        _NPOOwnerPortComboBox.Enabled = false;
                        _NPORuleDGV.Enabled = false;
                        _upBtn.Enabled = false;
                        _downBtn.Enabled = false;
                        _addbtn.Enabled = false;
                        _removebtn.Enabled = false;
                    }
                }
                else if (!SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    _NPOOwnerPortComboBox.Enabled = false;
                    _fastenersClassTxtBox.Enabled = false;
                    _classView.Enabled = false;
                    _addFastenersClassBtn.Enabled = false;
                    _NPORuleDGV.Enabled = false;
                    _upBtn.Enabled = false;
                    _downBtn.Enabled = false;
                    _addbtn.Enabled = false;
                    _removebtn.Enabled = false;
                    _deleteFastenerClassBtn.Enabled = false;
                }
            }
            else if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                _fastenersClassTxtBox.Enabled = false;
                _addFastenersClassBtn.Enabled = false;
                _classView.Enabled = false;
                _NPORuleDGV.Enabled = false;
                _upBtn.Enabled = false;
                _downBtn.Enabled = false;
                _NPOOwnerPortComboBox.Enabled = false;
                _addbtn.Enabled = false;
                _removebtn.Enabled = false;
                _deleteFastenerClassBtn.Enabled = false;
            }

            // The tree must be filled before UpdateControls, because UpdateClassesTreeView
            // searches its nodes.
            PopulateClassTree();
            UpdateControls();

            // Lets the wizard reread IsCompleted with the loaded values.
            RaiseCompletedStatusChangedEvent();
        }

        public override bool OnLeaveWizardPage()
        {
            return true;
        }


        #endregion Overriden methods

        #region Class interface

        /// <summary>
        /// Sets the arrow images for the current enabled state of the up and down buttons, and the
        /// delete button image.
        /// </summary>
        internal void SetVisualStyle()
        {
            SetUpBtnImage();
            SetDownBtnImage();
            _deleteFastenerClassBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
        }

        /// <summary>
        /// Chooses the enabled or disabled up arrow from the button's current state and makes white
        /// transparent. The previous image is disposed only after it has been replaced. It runs
        /// again on every EnabledChanged.
        /// </summary>
        private void SetUpBtnImage()
        {
            var oldImage = _upBtn.ImageOptions.Image;
            _upBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(_upBtn.Enabled
                                                           ? PlantToolsResources.UpArrow
                                                           : PlantToolsResources.UpArrowDisabled, Color.White);
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        /// <summary>
        /// Same as SetUpBtnImage, using the down arrow images.
        /// </summary>
        private void SetDownBtnImage()
        {
            var oldImage = _downBtn.ImageOptions.Image;
            _downBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(_downBtn.Enabled
                                                             ? PlantToolsResources.DownArrow
                                                             : PlantToolsResources.DownArrowDisabled, Color.White);
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }

        #endregion Class interface

        #region Private methods

        /// <summary>
        /// Shows a yes/no question owned by this page, captioned with the LinkConfigurations
        /// resource.
        /// </summary>
        private DialogResult ShowYNQuestion(string msg)
        {
            return GenericDialog.ShowYNQuestion(820, this, PlantToolsResources.LinkConfigurations, msg);
        }

        /// <summary>
        /// Reloads every text set from resources. It runs at construction and again on each
        /// language change, so controls keep their designer placeholder text only until the first
        /// call.
        /// </summary>
        private void Localize()
        {
            _npoRules_Header.Text = PlantToolsResources.WizardPage_NPORules_Header;
            _classColumn.HeaderText = PlantToolsResources.NPO_ClassHeader;
            _conditionsGridColumn.HeaderText = PlantToolsResources.NPO_ConditionsHeader;
            _NPOClassGridColumn.HeaderText = PlantToolsResources.NPO_NPOClassHeader;
            _NPOOwnerPortLbl.Text = PlantToolsResources.NPORulesOwnerPortLbl;
            _NPORulesLbl.Text = PlantToolsResources.NPORulesLbl;
            _onePerConneGridColumn.HeaderText = PlantToolsResources.NPO_OneperConn_Header;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Rebuilds the class tree. It returns without clearing when there is no project. It looks
        /// up the class named by ExternalTableName and, among its direct derived classes, adds as
        /// roots only those named BaseClassName. If the lookup finds nothing, the tree stays empty.
        /// </summary>
        private void PopulateClassTree()
        {
            if (Wizard.Project == null)
                return;

            _classView.Nodes.Clear();

            IClassDefinition classDef = null;

            classDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);

            if (classDef != null)
            {
                foreach (IClassDefinition iClassDef in classDef.GetDerivedClasses())
                {
                    if (iClassDef.Name == SpecDrivenConfig.ClassSelectedSettings.BaseClassName)
                    {
                        // The root is explored at once, so its children exist and it shows an
                        // expand glyph. Deeper levels are added in OnClassView_BeforeExpand.
                        var treeNode = CreateClassTreeNode(iClassDef);
                        _classView.Nodes.Add(treeNode);

                        //Explore one step down to see if tree nodes are expandable
                        ExploreNode(treeNode);

                        // Gives keyboard focus to the tree control.
                        treeNode.TreeView.Select();
                    }
                }
            }
        }

        /// <summary>
        /// Implements a search for the Class Definition named "className" and returns
        /// the tree node containing the found Class Definition.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            //First, search iteratively among all nodes at the current level
            foreach (TreeNode node in nodes)
            {
                // Nodes without a class definition in Tag are skipped.
                IClassDefinition clsDef = node.Tag as IClassDefinition;

                if (clsDef != null)
                {
                    if (clsDef.Name == className)
                        return node;
                }
            }

            //Second, search recursively (after the iterated node is fully explored)
            foreach (TreeNode node in nodes)
            {
                // Children are loaded before the recursive search, so the search reaches classes
                // the user never expanded. A miss can load every node below the searched levels.
                // At each level all siblings are compared first, then each sibling's subtree is
                // searched in order.
                ExploreNode(node);
                TreeNode ret = FindNode(node.Nodes, className);

                if (ret != null)
                {
                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// Create a new TreeNode for the specified class
        /// </summary>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            //No nodes to begin with
            return new TreeNode(clsDef.Name) { Tag = clsDef };
        }

        /// <summary>
        /// Looks at a node to determine if it needs to be populated
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            //Check if node is already populated
            if (node.Nodes.Count > 0)
                return;

            //Check if the node has a Class Definition assigned
            IClassDefinition clsDef = node.Tag as IClassDefinition;
            // A node without a class definition in Tag stays empty. A class with no derived
            // classes also stays empty and is queried again on each call, because its child count
            // stays 0.
            if (clsDef != null)
            {
                foreach (IClassDefinition iClassDef in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(iClassDef));
                }
            }
        }

        /// <summary>
        /// Selects the tree node whose class name equals OpposingFlangesSettings.FlangesClassName.
        /// Nothing changes when that name is empty or no node matches.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            if (String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
                return;

            // search for the node for which FlangesClassNode is equal to the node name
            TreeNode treeNode = FindNode(_classView.Nodes, SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

            if (treeNode != null)
            {
                _classView.SelectedNode = treeNode; //triggers the node variables to be populated
            }

            return;
        }

        /// <summary>
        /// Rebinds the owner port combo to the properties of the saved fastener class, inherited
        /// ones included. The SelectedIndexChanged handler is detached only while DataSource is
        /// cleared. Any exception is caught, which leaves the combo as far as it got.
        /// </summary>
        private void PopulateNPOOwnerPortCombo()
        {
            try
            {
                _NPOOwnerPortComboBox.SelectedIndexChanged -= OnNPOOwnerPortComboBox_SelectedIndexChanged;
                _NPOOwnerPortComboBox.DataSource = null;
                _NPOOwnerPortComboBox.SelectedIndexChanged += OnNPOOwnerPortComboBox_SelectedIndexChanged;
                _NPOOwnerPortComboBox.Items.Clear();

                IClassDefinition classDef = null;

                // Reads the class from the config, not from the text box, so FastenerClassNode
                // must be saved before this is called.
                classDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode);

                if (classDef != null)
                {
                    DataTable table = new DataTable();
                    DataColumn col1 = new DataColumn(NameColumn);
                    DataColumn col2 = new DataColumn(DisplayNameColumn);
                    table.Columns.Add(col1);
                    table.Columns.Add(col2);

                    Dictionary<string, IClassPropertyDefinition> allProps;
                    foreach (KeyValuePair<string, string> prop in FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(classDef, out allProps, true /*alsoIncludeHeritages=*/))
                    {
                        DataRow row = table.NewRow();
                        row[NameColumn] = prop.Key;
                        row[DisplayNameColumn] = prop.Value;
                        table.Rows.Add(row);
                    }

                    // Ports are listed in alphabetical order of their display names, whatever
                    // order GetAllProperties returns.
                    DataView view = new DataView(table) { Sort = DisplayNameColumn };

                    // The value column is named first: binding selects the first port, and its
                    // save reads the property name from SelectedValue.
                    _NPOOwnerPortComboBox.ValueMember = NameColumn;
                    _NPOOwnerPortComboBox.DataSource = view;
                    _NPOOwnerPortComboBox.DisplayMember = DisplayNameColumn;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Replaces the drop-down items of the NPO class column with the names of the direct
        /// derived classes of the saved fastener class. The column is sorted, and a cell value
        /// missing from these items raises DataError.
        /// </summary>
        private void PopulateNPOClasses()
        {
            _NPOClassGridColumn.Items.Clear();

            if (Wizard.Project == null)
                return;

            IClassDefinition classDef = null;

            classDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode);

            if (classDef != null)
            {
                foreach (IClassDefinition iClassDef in classDef.GetDerivedClasses())
                {
                    _NPOClassGridColumn.Items.Add(iClassDef.Name);

                }
            }
        }

        /// <summary>
        /// Saves the fastener class, the owner port and the rule grid into the config. It is called
        /// from the grid, combo and text box handlers.
        /// </summary>
        private void AddToLinkConfig()
        {
            if (_fastenersClassTxtBox.Text != null)
            {
                SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode = _fastenersClassTxtBox.Text;
            }

            if (!string.IsNullOrEmpty(_NPOOwnerPortComboBox.Text))
            {
                // SelectedValue is the NameColumn value set as ValueMember, so the property name
                // is saved rather than the display text.
                SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty = _NPOOwnerPortComboBox.SelectedValue.ToString();
            }

            // The new-row placeholder counts here, so the grid is usually rebuilt even with no
            // real rules. Rows without a class are skipped inside.
            if (_NPORuleDGV.Rows.Count > 0)
            {


                AddGridToLinkConfig();
            }
        }

        /// <summary>
        /// The saved rule list is cleared and rebuilt from the grid in row order, so the row order
        /// becomes the rule order. Rows without a class, including the new-row placeholder, are
        /// skipped. Each row gives one entry with the class for parts that are not placed and the
        /// one-per-connection flag. A missing flag stays at its default. The rows that UpdateGrid
        /// made from one rule's entries carry that rule in their Tag and, while they follow each
        /// other with the same class and conditions, give their entries to one rule again.
        /// </summary>
        private void AddGridToLinkConfig()
        {
            // The list is cleared first, so rows removed from the grid also disappear from the
            // config.
            SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Clear();
            AutopipeNPORule lastRule = null;
            object lastTag = null;

            foreach (DataGridViewRow row in _NPORuleDGV.Rows)
            {
                var rule = new AutopipeNPORule();

                if (row.Cells[_classColumn.Name].Value != null)
                {
                    rule.ClassName = (string)row.Cells[_classColumn.Name].Value;

                    if (row.Cells[_conditionsGridColumn.Name].Value != null)
                    {
                        rule.Conditions = (string)row.Cells[_conditionsGridColumn.Name].Value;
                    }


                    // Each row starts its own rule with one entry. The merge check below may move
                    // that entry into the previous rule instead.
                    rule.NGNPOList = new List<AutopipeNPORule.NGNPO>();

                    var ngnpo = new AutopipeNPORule.NGNPO();

                    if (row.Cells[_NPOClassGridColumn.Name].Value != null)
                    {
                        ngnpo.ClassName = (string)row.Cells[_NPOClassGridColumn.Name].Value;
                    }

                    if (row.Cells[_onePerConneGridColumn.Name].Value != null)
                    {
                        ngnpo.OnePerConnection = (bool)row.Cells[_onePerConneGridColumn.Name].Value;
                    }

                    rule.NGNPOList.Add(ngnpo);

                    // Tag is compared by reference. lastRule is always set together with lastTag,
                    // so it is not null when this test passes. Rows added by the user have a null
                    // Tag and never merge. Example: rule R with entries A and B loads as rows 1
                    // and 2, both tagged R. Saving makes a new rule from row 1, then adds B to it,
                    // giving one rule [A, B]. If row 2's conditions were edited, it becomes a
                    // second rule.
                    if (row.Tag != null && row.Tag == lastTag && rule.ClassName == lastRule.ClassName && rule.Conditions == lastRule.Conditions)
                    {
                        lastRule.NGNPOList.Add(ngnpo);
                        continue;
                    }

                    lastRule = rule;
                    lastTag = row.Tag;
                    SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Add(rule);   // add it to the list
                }

            }
        }

        /// <summary>
        /// Copies the saved settings into the controls. The order matters: the port combo is bound
        /// before its saved value is selected, and the grid is filled only when a fastener class
        /// and rules exist. The finally block clears the flag even after an exception.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                _updatingControls = true;

                UpdateClassesTreeView();

                if (!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode))
                {
                    // Setting the text fires TextChanged while the flag is set, so only the delete
                    // button state follows it.
                    _fastenersClassTxtBox.Text = SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode;

                    PopulateNPOOwnerPortCombo();
                }

                if (!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty))
                {
                    // SelectedValue is matched against the NameColumn values bound just above.
                    _NPOOwnerPortComboBox.SelectedValue = SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty;
                }

                if (!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode)

                    && SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules != null
                    && SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Count > 0)
                {

                    // UpdateGrid clears _updatingControls in its own finally block, so it must
                    // stay the last step here.
                    UpdateGrid();
                }
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Each entry of a rule becomes its own row, and each row keeps the rule it came from in
        /// its Tag. Because of this, a rule with two entries shows as two rows, which saving turns
        /// into one rule again.
        /// </summary>
        private void UpdateGrid()
        {
            try
            {
                _updatingControls = true;

                // repopulate dgv
                _NPORuleDGV.Rows.Clear();

                foreach (var autopipeNPORule in SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules)
                {
                    foreach (var ngnpo in autopipeNPORule.NGNPOList)
                    {
                        // Rows.Add() returns the index of the new empty row, which is then filled
                        // cell by cell.
                        var gridrow = _NPORuleDGV.Rows[_NPORuleDGV.Rows.Add()];
                        gridrow.Tag = autopipeNPORule;

                        gridrow.Cells[_classColumn.Name].Value = autopipeNPORule.ClassName;
                        // The NPO class items must exist before a value is put in that combo cell,
                        // or the cell raises DataError.
                        PopulateNPOClasses();
                        gridrow.Cells[_conditionsGridColumn.Name].Value = autopipeNPORule.Conditions;
                        gridrow.Cells[_NPOClassGridColumn.Name].Value = ngnpo.ClassName;

                        gridrow.Cells[_onePerConneGridColumn.Name].Value = ngnpo.OnePerConnection;
                    }
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                _updatingControls = false;
            }
        }

        #endregion Private methods

        #region Events

        /// <summary>
        /// Before a node opens, each of its children is explored so that they show an expand glyph.
        /// Only children at levels 0 to 2 are explored, where the root is level 0. Expanding a
        /// level 2 node adds level 3 children that are never explored, so browsing stops at level
        /// 3. FindNode can still go deeper.
        /// </summary>
        private void OnClassView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                //Only needs to check nodes until level max 3 
                if (node.Level < 3)
                {
                    ExploreNode(node);
                }
            }
        }

        /// <summary>
        /// Adds a row whose first column holds the selected tree class. The row has a null Tag, so
        /// it is never merged with other rows. This handler does not save it to the config itself.
        /// </summary>
        private void OnAddbtn_Click(object sender, EventArgs e)
        {
            if (_classView.SelectedNode != null)
            {
                string className = _classView.SelectedNode.Text;
                _NPORuleDGV.Rows.Add(new object[] { className });

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Removes the first selected row and rebuilds only the rule list. The fastener class and
        /// the port are not rewritten.
        /// </summary>
        private void OnRemovebtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (_NPORuleDGV.SelectedRows != null)
                {
                    _NPORuleDGV.Rows.RemoveAt(_NPORuleDGV.SelectedRows[0].Index);
                    AddGridToLinkConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception ex)
            {

                List<string> _messages = new List<string>();
                _messages.Add(PlantToolsResources.MiscSetting_ClassRemoveNPORules_Select_Content0);
                string msg = string.Join("|", _messages);

                GenericDialog.ShowInfo(821, PlantToolsResources.MiscSetting_ClassRemoveNPORules_Select_MainInstruction, msg);
            }
        }

        /// <summary>
        /// Header clicks have index -1 and are ignored. A click selects its row. A click on the
        /// button column opens the conditions dialog for that row. After any click on a cell, the
        /// whole page is saved and completion is reported.
        /// </summary>
        private void OnNPORuleDGV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            try
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {

                    _NPORuleDGV.Rows[e.RowIndex].Selected = true;

                    if (e.ColumnIndex == _NPORuleDGV.Columns[_conditionbuttonGrid.Name].Index && (_isInvoked == false))
                    {

                        _isInvoked = true;

                        NPOConditionsForm ff = new NPOConditionsForm();

                        // Cells[1] is the conditions column because of the column order in
                        // InitializeComponent. Reordering the columns breaks this.
                        if (_NPORuleDGV.Rows[e.RowIndex].Cells[1].Value != null)
                        {
                            ff.RuleText = _NPORuleDGV.Rows[e.RowIndex].Cells[1].Value.ToString();
                        }

                        ff.ShowDialog();

                        if (ff.DialogResult == DialogResult.OK)
                        {
                            // An empty result from the dialog keeps the old conditions, even when
                            // OK was pressed.
                            if (!string.IsNullOrEmpty(ff.RuleText))
                            {
                                _conditionText = ff.RuleText;
                                // Setting the cell value fires CellValueChanged, which saves as
                                // well.
                                _NPORuleDGV.Rows[e.RowIndex].Cells[1].Value = _conditionText;
                            }
                        }
                        ff.Dispose();
                    }
                    else
                    {
                        _isInvoked = false;
                    }
                }
            }
            catch (Exception ex)
            {

            }

            try
            {
                AddToLinkConfig();
            }
            catch (Exception ex)
            {

            }

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Check box edits are committed at once, so CellValueChanged fires and saves the
        /// one-per-connection flag on the click, not when the cell loses focus.
        /// </summary>
        private void OnNPORuleDGV_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if (_NPORuleDGV.IsCurrentCellDirty && _NPORuleDGV.CurrentCell != null)
            {
                if (_NPORuleDGV.CurrentCell is DataGridViewCheckBoxCell)
                {
                    _NPORuleDGV.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Moves the selected row up one place, reselects the same column and saves. The row object
        /// is reinserted with its Tag. Example: rows A and B from rule R and a user row C. Moving C
        /// up gives A, C, B, and on save B no longer follows a row tagged R, so R splits into two
        /// rules.
        /// </summary>
        private void OnUupBtn_Click(object sender, EventArgs e)
        {
            int rows = _NPORuleDGV.Rows.Count;
            if (_NPORuleDGV.SelectedCells.Count == 0 || _NPORuleDGV.SelectedCells[0].OwningRow.IsNewRow) return;
            int rowIndex = _NPORuleDGV.SelectedCells[0].OwningRow.Index;

            // Row 0 cannot move up. The new-row placeholder was excluded above.
            if (rowIndex == 0) return;  // avoid to move --> above first row

            int columnIndex = _NPORuleDGV.SelectedCells[0].OwningColumn.Index;

            DataGridViewRowCollection col = _NPORuleDGV.Rows;
            DataGridViewRow row = col[rowIndex];

            col.Remove(row);
            col.Insert(rowIndex - 1, row);

            _NPORuleDGV.ClearSelection();
            _NPORuleDGV.Rows[rowIndex - 1].Cells[columnIndex].Selected = true;

            AddGridToLinkConfig();

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Moves the selected row down one place, reselects the same column and saves. Tags stay
        /// with their rows, as in the up handler.
        /// </summary>
        private void OnDownBtn_Click(object sender, EventArgs e)
        {
            int rows = _NPORuleDGV.Rows.Count;
            if (_NPORuleDGV.SelectedCells.Count == 0 || _NPORuleDGV.SelectedCells[0].OwningRow.IsNewRow) return;
            int rowIndex = _NPORuleDGV.SelectedCells[0].OwningRow.Index;

            // Rows.Count includes the placeholder, so the last real row has index rows - 2.
            // Example: 3 rules plus the placeholder give 4, so row 2 stays and row 1 moves to 2.
            if (rowIndex >= rows - 2) return;   // avoid to move --> under last row

            int columnIndex = _NPORuleDGV.SelectedCells[0].OwningColumn.Index;
            DataGridViewRowCollection col = _NPORuleDGV.Rows;
            DataGridViewRow row = col[rowIndex];

            col.Remove(row);
            col.Insert(rowIndex + 1, row);

            _NPORuleDGV.ClearSelection();
            _NPORuleDGV.Rows[rowIndex + 1].Cells[columnIndex].Selected = true;

            AddGridToLinkConfig();

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Keeps the up arrow image in step with the enabled state.
        /// </summary>
        private void OnUpBtn_EnabledChanged(object sender, EventArgs e)
        {
            SetUpBtnImage();
        }

        private void OnDownBtn_EnabledChanged(object sender, EventArgs e)
        {
            SetDownBtnImage();
        }

        /// <summary>
        /// Handling the event with an empty body stops the grid's default error dialog, for example
        /// for a combo cell value that is not among its items.
        /// </summary>
        private void OnNPORuleDGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Saves the whole page after any user edit of a real cell. Values loaded by UpdateGrid are
        /// skipped through the flag.
        /// </summary>
        private void OnNPORuleDGV_CellValueChanged_1(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                AddToLinkConfig();

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Copies the selected tree class into the read-only text box with all spaces removed.
        /// Example: "Fastener Set" becomes "FastenerSet". The resulting TextChanged saves the class
        /// and refills the port combo and the NPO class list.
        /// </summary>
        private void OnAddFastenersClassBtn_Click(object sender, EventArgs e)
        {
            if (_classView.SelectedNode != null)
            {
                string fastenersClassName = _classView.SelectedNode.Text;
                fastenersClassName = fastenersClassName.Replace(" ", "");
                _fastenersClassTxtBox.Text = fastenersClassName;

                if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                {
                    _deleteFastenerClassBtn.Enabled = true;
                }

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Writes the selected item's text, then calls AddToLinkConfig. Whenever the combo shows
        /// text, that call writes NPOOwnerPortNumberProperty again from SelectedValue, and that
        /// value is what remains.
        /// </summary>
        private void OnNPOOwnerPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            // SelectedItem is null at index -1, which is why the delete handler detaches this
            // handler before clearing the selection.
            if (!string.IsNullOrEmpty(_NPOOwnerPortComboBox.SelectedItem.ToString()))
            {
                SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty = _NPOOwnerPortComboBox.SelectedItem.ToString();

                AddToLinkConfig();

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// During loading, only the delete button follows the text. Otherwise, a non-empty text
        /// enables the rule controls when catalog data and AutoPipe are both on, or disables them,
        /// and then saves. The port combo and the NPO class list are refilled on every change
        /// outside loading.
        /// </summary>
        private void OnFastenersClassTxtBox_TextChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled && SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                    {
                        _deleteFastenerClassBtn.Enabled = true;
                    }
                    else
                    {
                        _deleteFastenerClassBtn.Enabled = false;
                    }
                }
                else
                {
                    _deleteFastenerClassBtn.Enabled = false;
                }
                return;
            }

            if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
            {
                if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
                {
                    if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                    {
                        _NPOOwnerPortComboBox.Enabled = true;
                        _NPORuleDGV.Enabled = true;
                        _upBtn.Enabled = true;
                        _downBtn.Enabled = true;
                        _addbtn.Enabled = true;
                        _removebtn.Enabled = true;
                        _addFastenersClassBtn.Enabled = true;
                    }
                    else
                    {
                        _addFastenersClassBtn.Enabled = false;
                        _NPOOwnerPortComboBox.Enabled = false;
                        _NPORuleDGV.Enabled = false;
                        _upBtn.Enabled = false;
                        _downBtn.Enabled = false;
                        _addbtn.Enabled = false;
                        _removebtn.Enabled = false;
                    }
                }
                else
                {
                    _NPOOwnerPortComboBox.Enabled = false;
                    _addFastenersClassBtn.Enabled = false;
                    _NPORuleDGV.Enabled = false;
                    _upBtn.Enabled = false;
                    _downBtn.Enabled = false;
                    _addbtn.Enabled = false;
                    _removebtn.Enabled = false;
                }

                // The save must come before the refill calls below, because they read
                // FastenerClassNode from the config.
                AddToLinkConfig();
            }

            PopulateNPOOwnerPortCombo();
            PopulateNPOClasses();


        }

        /// <summary>
        /// After a yes answer, clears the fastener class, owner port, grid rows and saved rules,
        /// and disables the combo and grid.
        /// </summary>
        private void OnDeleteFastenerClassBtn_Click(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                return;
            }

            if ((ShowYNQuestion(PlantToolsResources.PnPIDComboDeleteBtnMsg) == DialogResult.Yes))
            {
                _deleteFastenerClassBtn.Enabled = false;
                // Setting the text fires TextChanged, which, with the text empty, only refills the
                // port combo and the NPO class list.
                _fastenersClassTxtBox.Text = null;
                SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode = null;
                // The handler is detached while the selection is cleared, because at index -1 it
                // would read a null SelectedItem.
                _NPOOwnerPortComboBox.SelectedIndexChanged -= OnNPOOwnerPortComboBox_SelectedIndexChanged;
                _NPOOwnerPortComboBox.SelectedIndex = -1;
                _NPOOwnerPortComboBox.SelectedIndexChanged += OnNPOOwnerPortComboBox_SelectedIndexChanged;
                _NPOOwnerPortComboBox.Enabled = false;
                SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty = null;
                _NPORuleDGV.Enabled = false;
                _NPORuleDGV.Rows.Clear();

                SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Clear();
            }
        }

        /// <summary>
        /// Runs after the user deletes a row with the keyboard, and saves the page without that
        /// row.
        /// </summary>
        private void OnNPORuleDGV_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            AddToLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        #endregion Events

        #region IDisposable


        /// <summary>
        /// Disposes the components container when there is one, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates and lays out the controls and wires their event handlers. The order in
        /// Columns.AddRange fixes the cell indexes, so index 1 is the conditions column.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel2 = new TableLayoutPanel();
            _addbtn = new DevExpress.XtraEditors.SimpleButton();
            _removebtn = new DevExpress.XtraEditors.SimpleButton();
            _fastenersClassTxtBox = new TextBox();
            _NPOOwnerPortLbl = new Label();
            _npoRules_Header = new Label();
            _NPORulesLbl = new Label();
            _addFastenersClassBtn = new DevExpress.XtraEditors.SimpleButton();
            _tableLayoutPanel1 = new TableLayoutPanel();
            _deleteFastenerClassBtn = new DevExpress.XtraEditors.SimpleButton();
            _NPORuleDGV = new DataGridView();
            _classColumn = new DataGridViewTextBoxColumn();
            _conditionsGridColumn = new DataGridViewTextBoxColumn();
            _conditionbuttonGrid = new DataGridViewButtonColumn();
            _NPOClassGridColumn = new DataGridViewComboBoxColumn();
            _onePerConneGridColumn = new DataGridViewCheckBoxColumn();
            _classView = new TreeView();
            _tableLayoutPanel3 = new TableLayoutPanel();
            _upBtn = new DevExpress.XtraEditors.SimpleButton();
            _downBtn = new DevExpress.XtraEditors.SimpleButton();
            _NPOOwnerPortComboBox = new ComboBox();
            _tableLayoutPanel2.SuspendLayout();
            _tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_NPORuleDGV).BeginInit();
            _tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // _tableLayoutPanel2
            // 
            _tableLayoutPanel2.AutoSize = true;
            _tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel2.ColumnCount = 1;
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel2.Controls.Add(_addbtn, 0, 1);
            _tableLayoutPanel2.Controls.Add(_removebtn, 0, 2);
            _tableLayoutPanel2.Cursor = Cursors.Arrow;
            _tableLayoutPanel2.Dock = DockStyle.Fill;
            _tableLayoutPanel2.Location = new Point(234, 142);
            _tableLayoutPanel2.Name = "_tableLayoutPanel2";
            _tableLayoutPanel2.Padding = new Padding(1, 1, 1, 3);
            _tableLayoutPanel2.RowCount = 4;
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _tableLayoutPanel2.Size = new Size(40, 186);
            _tableLayoutPanel2.TabIndex = 12;
            // 
            // _addbtn
            // 
            _addbtn.Anchor = AnchorStyles.Top;
            _addbtn.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _addbtn.Location = new Point(4, 64);
            _addbtn.Name = "_addbtn";
            _addbtn.Size = new Size(32, 25);
            _addbtn.TabIndex = 0;
            _addbtn.Text = ">";
            _addbtn.Click += OnAddbtn_Click;
            // 
            // _removebtn
            // 
            _removebtn.Anchor = AnchorStyles.Top;
            _removebtn.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _removebtn.Location = new Point(4, 95);
            _removebtn.Name = "_removebtn";
            _removebtn.Size = new Size(32, 25);
            _removebtn.TabIndex = 1;
            _removebtn.Text = "<";
            _removebtn.Click += OnRemovebtn_Click;
            // 
            // _fastenersClassTxtBox
            // 
            _fastenersClassTxtBox.Dock = DockStyle.Fill;
            _fastenersClassTxtBox.Location = new Point(280, 38);
            _fastenersClassTxtBox.Name = "_fastenersClassTxtBox";
            _fastenersClassTxtBox.ReadOnly = true;
            _fastenersClassTxtBox.Size = new Size(199, 20);
            _fastenersClassTxtBox.TabIndex = 5;
            _fastenersClassTxtBox.TextChanged += OnFastenersClassTxtBox_TextChanged;
            // 
            // _NPOOwnerPortLbl
            // 
            _NPOOwnerPortLbl.AutoSize = true;
            _NPOOwnerPortLbl.Dock = DockStyle.Bottom;
            _NPOOwnerPortLbl.Location = new Point(280, 72);
            _NPOOwnerPortLbl.Name = "_NPOOwnerPortLbl";
            _NPOOwnerPortLbl.Size = new Size(199, 13);
            _NPOOwnerPortLbl.TabIndex = 6;
            _NPOOwnerPortLbl.Text = "ResXX:NPO Owner Port";
            // 
            // _npoRules_Header
            // 
            _npoRules_Header.AutoSize = true;
            _npoRules_Header.Dock = DockStyle.Bottom;
            _npoRules_Header.Location = new Point(280, 22);
            _npoRules_Header.Name = "_npoRules_Header";
            _npoRules_Header.Size = new Size(199, 13);
            _npoRules_Header.TabIndex = 4;
            _npoRules_Header.Text = "ResXX:Fasteners";
            // 
            // _NPORulesLbl
            // 
            _NPORulesLbl.AutoSize = true;
            _NPORulesLbl.Dock = DockStyle.Bottom;
            _NPORulesLbl.Location = new Point(280, 126);
            _NPORulesLbl.Name = "_NPORulesLbl";
            _NPORulesLbl.Size = new Size(199, 13);
            _NPORulesLbl.TabIndex = 8;
            _NPORulesLbl.Text = "ResXX:NPO Rules";
            // 
            // _addFastenersClassBtn
            // 
            _addFastenersClassBtn.Anchor = AnchorStyles.Top;
            _addFastenersClassBtn.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            _addFastenersClassBtn.Location = new Point(238, 38);
            _addFastenersClassBtn.Name = "_addFastenersClassBtn";
            _addFastenersClassBtn.Size = new Size(32, 25);
            _addFastenersClassBtn.TabIndex = 16;
            _addFastenersClassBtn.Text = ">";
            _addFastenersClassBtn.Click += OnAddFastenersClassBtn_Click;
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.ColumnCount = 4;
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 46F));
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 205F));
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            _tableLayoutPanel1.Controls.Add(_deleteFastenerClassBtn, 2, 2);
            _tableLayoutPanel1.Controls.Add(_NPORuleDGV, 2, 6);
            _tableLayoutPanel1.Controls.Add(_classView, 0, 1);
            _tableLayoutPanel1.Controls.Add(_tableLayoutPanel2, 1, 6);
            _tableLayoutPanel1.Controls.Add(_fastenersClassTxtBox, 2, 2);
            _tableLayoutPanel1.Controls.Add(_NPOOwnerPortLbl, 2, 3);
            _tableLayoutPanel1.Controls.Add(_npoRules_Header, 2, 1);
            _tableLayoutPanel1.Controls.Add(_NPORulesLbl, 2, 5);
            _tableLayoutPanel1.Controls.Add(_tableLayoutPanel3, 3, 5);
            _tableLayoutPanel1.Controls.Add(_addFastenersClassBtn, 1, 2);
            _tableLayoutPanel1.Controls.Add(_NPOOwnerPortComboBox, 2, 4);
            _tableLayoutPanel1.Dock = DockStyle.Fill;
            _tableLayoutPanel1.Location = new Point(0, 0);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.RowCount = 7;
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 19F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 31F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 19F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 29F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 47F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel1.Size = new Size(637, 331);
            _tableLayoutPanel1.TabIndex = 1;
            // 
            // _deleteFastenerClassBtn
            // 
            _deleteFastenerClassBtn.Location = new Point(485, 38);
            _deleteFastenerClassBtn.Name = "_deleteFastenerClassBtn";
            _deleteFastenerClassBtn.Size = new Size(33, 21);
            _deleteFastenerClassBtn.TabIndex = 30;
            _deleteFastenerClassBtn.Click += OnDeleteFastenerClassBtn_Click;
            // 
            // _NPORuleDGV
            // 
            _NPORuleDGV.AccessibleRole = AccessibleRole.TitleBar;
            _NPORuleDGV.AllowUserToResizeColumns = false;
            _NPORuleDGV.AllowUserToResizeRows = false;
            _NPORuleDGV.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _NPORuleDGV.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            _NPORuleDGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _NPORuleDGV.Columns.AddRange(new DataGridViewColumn[] { _classColumn, _conditionsGridColumn, _conditionbuttonGrid, _NPOClassGridColumn, _onePerConneGridColumn });
            _tableLayoutPanel1.SetColumnSpan(_NPORuleDGV, 2);
            _NPORuleDGV.Cursor = Cursors.Default;
            _NPORuleDGV.Dock = DockStyle.Fill;
            _NPORuleDGV.Location = new Point(280, 142);
            _NPORuleDGV.MultiSelect = false;
            _NPORuleDGV.Name = "_NPORuleDGV";
            _NPORuleDGV.Size = new Size(354, 186);
            _NPORuleDGV.TabIndex = 18;
            _NPORuleDGV.CellClick += OnNPORuleDGV_CellClick;
            _NPORuleDGV.CellValueChanged += OnNPORuleDGV_CellValueChanged_1;
            _NPORuleDGV.CurrentCellDirtyStateChanged += OnNPORuleDGV_CurrentCellDirtyStateChanged;
            _NPORuleDGV.DataError += OnNPORuleDGV_DataError;
            _NPORuleDGV.UserDeletedRow += OnNPORuleDGV_UserDeletedRow;
            // 
            // _classColumn
            // 
            _classColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _classColumn.HeaderText = "ResXX:Class Name";
            _classColumn.Name = "_classColumn";
            // 
            // _conditionsGridColumn
            // 
            _conditionsGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _conditionsGridColumn.FillWeight = 117.8571F;
            _conditionsGridColumn.HeaderText = "ResXX:Conditions";
            _conditionsGridColumn.Name = "_conditionsGridColumn";
            _conditionsGridColumn.Resizable = DataGridViewTriState.True;
            // 
            // _conditionbuttonGrid
            // 
            _conditionbuttonGrid.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
            _conditionbuttonGrid.HeaderText = "";
            _conditionbuttonGrid.Name = "_conditionbuttonGrid";
            _conditionbuttonGrid.Text = "...";
            _conditionbuttonGrid.Width = 21;
            // 
            // _NPOClassGridColumn
            // 
            _NPOClassGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            _NPOClassGridColumn.FillWeight = 91.07143F;
            _NPOClassGridColumn.HeaderText = "ResXX:NPO Class";
            _NPOClassGridColumn.Name = "_NPOClassGridColumn";
            _NPOClassGridColumn.Resizable = DataGridViewTriState.True;
            _NPOClassGridColumn.Sorted = true;
            _NPOClassGridColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            _NPOClassGridColumn.Width = 109;
            // 
            // _onePerConneGridColumn
            // 
            _onePerConneGridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _onePerConneGridColumn.FillWeight = 91.07143F;
            _onePerConneGridColumn.HeaderText = "ResXX:One Per Connection";
            _onePerConneGridColumn.Name = "_onePerConneGridColumn";
            // 
            // _classView
            // 
            _classView.Cursor = Cursors.Arrow;
            _classView.Dock = DockStyle.Fill;
            _classView.Location = new Point(3, 22);
            _classView.Name = "_classView";
            _tableLayoutPanel1.SetRowSpan(_classView, 6);
            _classView.Size = new Size(225, 306);
            _classView.TabIndex = 17;
            _classView.BeforeExpand += OnClassView_BeforeExpand;
            // 
            // _tableLayoutPanel3
            // 
            _tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _tableLayoutPanel3.ColumnCount = 2;
            _tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tableLayoutPanel3.Controls.Add(_upBtn, 0, 0);
            _tableLayoutPanel3.Controls.Add(_downBtn, 1, 0);
            _tableLayoutPanel3.Location = new Point(562, 113);
            _tableLayoutPanel3.Name = "_tableLayoutPanel3";
            _tableLayoutPanel3.RowCount = 1;
            _tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            _tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel3.Size = new Size(72, 23);
            _tableLayoutPanel3.TabIndex = 9;
            // 
            // _upBtn
            // 
            _upBtn.Location = new Point(3, 3);
            _upBtn.Name = "_upBtn";
            _upBtn.Size = new Size(30, 17);
            _upBtn.TabIndex = 0;
            _upBtn.EnabledChanged += OnUpBtn_EnabledChanged;
            _upBtn.Click += OnUupBtn_Click;
            // 
            // _downBtn
            // 
            _downBtn.Location = new Point(39, 3);
            _downBtn.Name = "_downBtn";
            _downBtn.Size = new Size(30, 17);
            _downBtn.TabIndex = 1;
            _downBtn.EnabledChanged += OnDownBtn_EnabledChanged;
            _downBtn.Click += OnDownBtn_Click;
            // 
            // _NPOOwnerPortComboBox
            // 
            _NPOOwnerPortComboBox.Dock = DockStyle.Fill;
            _NPOOwnerPortComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _NPOOwnerPortComboBox.FormattingEnabled = true;
            _NPOOwnerPortComboBox.Location = new Point(280, 88);
            _NPOOwnerPortComboBox.Name = "_NPOOwnerPortComboBox";
            _NPOOwnerPortComboBox.Size = new Size(199, 21);
            _NPOOwnerPortComboBox.TabIndex = 19;
            _NPOOwnerPortComboBox.SelectedIndexChanged += OnNPOOwnerPortComboBox_SelectedIndexChanged;
            // 
            // WizardPage14_NPORules
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_tableLayoutPanel1);
            Name = "WizardPage14_NPORules";
            Size = new Size(637, 331);
            _tableLayoutPanel2.ResumeLayout(false);
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_NPORuleDGV).EndInit();
            _tableLayoutPanel3.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _tableLayoutPanel1;
        private TreeView _classView;
        private TableLayoutPanel _tableLayoutPanel2;
        private DevExpress.XtraEditors.SimpleButton _addbtn;
        private DevExpress.XtraEditors.SimpleButton _removebtn;
        private TextBox _fastenersClassTxtBox;
        private Label _NPOOwnerPortLbl;
        private Label _npoRules_Header;
        private Label _NPORulesLbl;
        private DevExpress.XtraEditors.SimpleButton _addFastenersClassBtn;
        private DataGridView _NPORuleDGV;
        private TableLayoutPanel _tableLayoutPanel3;
        private DevExpress.XtraEditors.SimpleButton _upBtn;
        private DevExpress.XtraEditors.SimpleButton _downBtn;
        private ComboBox _NPOOwnerPortComboBox;
        private DevExpress.XtraEditors.SimpleButton _deleteFastenerClassBtn;
        private DataGridViewTextBoxColumn _classColumn;
        private DataGridViewTextBoxColumn _conditionsGridColumn;
        private DataGridViewButtonColumn _conditionbuttonGrid;
        private DataGridViewComboBoxColumn _NPOClassGridColumn;
        private DataGridViewCheckBoxColumn _onePerConneGridColumn;

        #endregion
    }
}
