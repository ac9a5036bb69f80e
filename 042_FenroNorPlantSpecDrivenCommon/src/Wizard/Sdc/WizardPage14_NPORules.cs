/*
 * Configures the fastener class, the owner port property and the ordered rule grid stored in
 * SpecDrivenConfig.NotPlacedObjectRulesSettings. OnEnterWizardPage decides which controls are
 * enabled from the catalog-data and auto-pipe flags. It then fills the class tree and copies the
 * saved settings into the controls through UpdateControls and UpdateGrid, with _updatingControls
 * set so the change handlers stay quiet. User edits flow back the other way: the handlers call
 * AddToLinkConfig, which writes the text box and combo values and rebuilds the whole rule list
 * from the grid through AddGridToLinkConfig. Most edits end with RaiseCompletedStatusChangedEvent
 * so the wizard re-reads IsCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using log4net;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using System.Data;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal class WizardPage14_NPORules : LinkConfigWizardPage
    {
        /// <summary>
        /// Column names of the DataTable behind the owner port combo; the Name column holds the
        /// property key that is saved, and the DisplayName column holds the text shown and sorted
        /// on.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";

        /// <summary>
        /// True while UpdateControls or UpdateGrid write settings into controls; the grid, combo
        /// and delete handlers return early on it, and the text box handler only adjusts the delete
        /// button, so loading never writes half-loaded values back.
        /// </summary>
        private bool _updatingControls;
        /// <summary>
        /// Set when the conditions dialog is opened from the button column and cleared by a click
        /// that does not open it, so the dialog opens only when the previous click did not open it.
        /// </summary>
        private bool _isInvoked;

        private IContainer components;
        private TableLayoutPanel _tableLayoutPanel1;
        private TreeView _classView;
        private TableLayoutPanel _tableLayoutPanel2;
        private SimpleButton _addbtn;
        private SimpleButton _removebtn;
        private TextBox _fastenersClassTxtBox;
        private Label _NPOOwnerPortLbl;
        private Label _npoRules_Header;
        private Label _NPORulesLbl;
        private SimpleButton _addFastenersClassBtn;
        private DataGridView _NPORuleDGV;
        private TableLayoutPanel _tableLayoutPanel3;
        private SimpleButton _upBtn;
        private SimpleButton _downBtn;
        private ComboBox _NPOOwnerPortComboBox;
        private SimpleButton _deleteFastenerClassBtn;
        private DataGridViewTextBoxColumn _classColumn;
        private DataGridViewTextBoxColumn _conditionsGridColumn;
        private DataGridViewButtonColumn _conditionbuttonGrid;
        private DataGridViewComboBoxColumn _NPOClassGridColumn;
        private DataGridViewCheckBoxColumn _onePerConneGridColumn;

        #region Constructor, Destructor, Properties

        private static ILog Log => global::FenroNor.PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// The language handler is removed before it is added so that it is never attached twice,
        /// and the Disposed lambda detaches it again so the static event stops calling into a
        /// disposed page. InitializeComponent must run before the skin, image and text steps
        /// because they all touch the controls it creates.
        /// </summary>
        public WizardPage14_NPORules(LinkConfigWizard wizard)
            : base(wizard)
        {
            // Add event handlers here:
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);
           
            // Localization
            SetVisualStyle();
            Localize();
        }

        public override string PageName => PlantToolsResources.NPORulesWizard_PageName;
        public override string PageDescription => PlantToolsResources.NPORulesWizard_Description;
        public override string PageTitle => Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";
        #endregion
        /// <summary>
        /// Holds the last non-empty text accepted from the conditions dialog; it is only written
        /// here, and the grid cell is what gets saved.
        /// </summary>
        private string _conditionText;
        #region IsCompleted

        /// <summary>
        /// Completion is checked only when catalog data and auto pipe are both on and a fastener
        /// class is chosen; every other case counts as complete. Rows.Count includes the grid's
        /// new-row placeholder, so the test needs more than one row: one rule row plus the
        /// placeholder gives 2 and passes.
        /// </summary>
        public override bool IsCompleted
        {
                get
                {
                    if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled && SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                    {
                        if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                        {
                            if(_NPOOwnerPortComboBox.SelectedIndex != -1 &&  _NPORuleDGV.Rows.Count > 1)
                            {
                                return true;
                            }
                            return false;
                        }
                        else
                            return true;
                    }
                    else
                        return true;
                    
                }
            }

        /// <summary>
        /// Enabling follows the two flags. With both on, the tree, the text box and the add-class
        /// button are enabled, and the delete button is enabled only when the text box has text.
        /// The port combo, the grid and the move and add/remove buttons depend on the saved
        /// FastenerClassNode, not on the text box. With either flag off, every input is disabled.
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

                    if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                        _deleteFastenerClassBtn.Enabled = true;
                    else
                        _deleteFastenerClassBtn.Enabled = false;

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
                else
                {
                    if (!SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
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
                    
            }
            else
            {
                if (!SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled)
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
            }
            // The tree must be filled before UpdateControls, because UpdateClassesTreeView
            // searches its nodes for the class to select.
            PopulateClassTree();
            UpdateControls();
            RaiseCompletedStatusChangedEvent();
        }
        public override bool OnLeaveWizardPage()
        {
                return true;
        }
        # endregion
        #region Main event handler

        /// <summary>
        /// Builds the button images once after InitializeComponent; later changes come from the
        /// EnabledChanged handlers, because the arrow image depends on the Enabled state.
        /// </summary>
        internal void SetVisualStyle()
        {
            SetUpBtnImage();
            SetDownBtnImage();
            _deleteFastenerClassBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White);
        }

        /// <summary>
        /// Picks the normal or the disabled arrow from the current Enabled state and makes its
        /// white background transparent. The previous image is disposed only after the new one is
        /// assigned, so repeated enable changes do not pile up bitmaps.
        /// </summary>
        private void SetUpBtnImage()
        {
            Image oldImage = _upBtn.ImageOptions.Image;
            _upBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(_upBtn.Enabled ? PlantToolsResources.UpArrow : PlantToolsResources.UpArrowDisabled, Color.White);
            oldImage?.Dispose();
        }

        private void SetDownBtnImage()
        {
            Image oldImage = _downBtn.ImageOptions.Image;
            _downBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(_downBtn.Enabled ? PlantToolsResources.DownArrow : PlantToolsResources.DownArrowDisabled, Color.White);
            oldImage?.Dispose();
        }

        /// <summary>
        /// The numeric id, the page as owner and the LinkConfigurations caption are passed to
        /// GenericDialog unchanged; the result is Yes or No.
        /// </summary>
        private DialogResult ShowYNQuestion(string msg)
        {
            int resourceId = 820;
            IWin32Window owner = this;
            string caption = PlantToolsResources.LinkConfigurations;
            string content = msg;
            return GenericDialog.ShowYNQuestion(resourceId, owner, caption, content);
        }

        /// <summary>
        /// Replaces the design-time "ResXX:" texts with localized resources; it runs from the
        /// constructor and again on each language change. The button column has no header text to
        /// set.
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
        /// Returns with the tree untouched when no project is loaded; otherwise the tree is rebuilt
        /// from scratch. Only the direct subclass of the external table whose name equals
        /// BaseClassName becomes a root, and only its first level of children is loaded. With no
        /// external table or no matching subclass, the tree stays empty.
        /// </summary>
        private void PopulateClassTree()
        {
            if (Wizard.Project == null)
                return;

            _classView.Nodes.Clear();

            IClassDefinition externalTable = null;
            externalTable = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.ExternalTableSettings.ExternalTableName);
            if (externalTable != null)
            {
                foreach (IClassDefinition classDef in externalTable.GetDerivedClasses())
                {
                    if (classDef.Name == SpecDrivenConfig.ClassSelectedSettings.BaseClassName)
                    {
                        var cls = CreateClassTreeNode(classDef);
                        _classView.Nodes.Add(cls);
                        ExploreNode(cls);
                        // This focuses the tree control itself; it does not select a node.
                        cls.TreeView.Select();
                    }
                }
            }
        }

        /// <summary>
        /// Searches one level first and then descends into each child in order, so a match nearer
        /// the top wins over one deeper in an earlier branch. ExploreNode loads the children of
        /// each node it descends into, so a search can load the whole subtree. Returns null when no
        /// node's class has that name.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            foreach (TreeNode node in nodes)
            {
                IClassDefinition classDef = node.Tag as IClassDefinition;
                if (classDef?.Name == className)
                {
                    return node;
                }
            }

            foreach (TreeNode childNode in nodes)
            {
                ExploreNode(childNode);
                TreeNode nd = FindNode(childNode.Nodes, className);

                if (nd != null)
                {
                    return nd;
                }
            }
            return null;
        }

        /// <summary>
        /// The node text is the class name, and the Tag keeps the definition so that FindNode and
        /// ExploreNode can read it back.
        /// </summary>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            TreeNode node = new TreeNode(clsDef.Name)
            {
                Tag = clsDef
            };
            return node;
        }

        /// <summary>
        /// Loads a node's direct subclasses only once: a node that already has children is left
        /// alone, so repeated calls do not duplicate them. A class with no subclasses keeps zero
        /// children and is queried again on each call.
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0)
            {
                return;
            }

            IClassDefinition classDef = node.Tag as IClassDefinition;
            if (classDef != null)
            {
                foreach (IClassDefinition childClass in classDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(childClass));
                }
            }
        }

        /// <summary>
        /// Selects the tree node for OpposingFlangesSettings.FlangesClassName by comparing class
        /// names, not node text; it does nothing when that name is empty or not found.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            if (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
            {
                return;
            }

            //Find the node corresponding to the ClassName, instead of the class display name.
            var node = FindNode(_classView.Nodes, SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
            if (node != null)
            {
                _classView.SelectedNode = node;
            }
        }
        private void PopulateNPOOwnerPortCombo()
        {
            try
            {
                // The old binding is dropped first, as Items.Clear throws on a bound combo. A
                // missing class node yields no class definition and leaves the combo empty. Any
                // failure leaves the combo empty without a message.
                _NPOOwnerPortComboBox.SelectedIndexChanged -= OnNPOOwnerPortComboBox_SelectedIndexChanged;
                _NPOOwnerPortComboBox.DataSource = null;
                _NPOOwnerPortComboBox.SelectedIndexChanged += OnNPOOwnerPortComboBox_SelectedIndexChanged;
                _NPOOwnerPortComboBox.Items.Clear();
                IClassDefinition externalTable = null;
                externalTable = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode);
                if (externalTable != null)
                {
                    DataTable dataTable = new DataTable();
                    var nameColumn = new DataColumn(NameColumn);
                    var displayNameColumn = new DataColumn(DisplayNameColumn);
                    dataTable.Columns.Add(nameColumn);
                    dataTable.Columns.Add(displayNameColumn);

                    // Each pair's Key is the stored property name and its Value the display text;
                    // the out value is discarded.
                    foreach (var t in global::FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration.GetAllProperties(externalTable, out _, true))
                    {
                        var row = dataTable.NewRow();
                        row[NameColumn] = t.Key;
                        row[DisplayNameColumn] = t.Value;
                        dataTable.Rows.Add(row);
                    }

                    // Sorting the view by display name orders the drop-down alphabetically by what
                    // the user sees, independent of property name order.
                    DataView dataView = new DataView(dataTable)
                    {
                        Sort = DisplayNameColumn
                    };

                    // The value column is named first: binding selects the first port, and its
                    // save reads the property name from SelectedValue.
                    _NPOOwnerPortComboBox.ValueMember = NameColumn;
                    _NPOOwnerPortComboBox.DataSource = dataView;
                    _NPOOwnerPortComboBox.DisplayMember = DisplayNameColumn;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The item list is cleared before the project check, so with no project, or no class
        /// definition for the saved fastener class, the combo column offers no classes. The items
        /// are the direct subclasses of that fastener class, and the column's Sorted setting orders
        /// them.
        /// </summary>
        private void PopulateNPOClasses()
        {
            _NPOClassGridColumn.Items.Clear();
            if (Wizard.Project == null)
                return;

            IClassDefinition externalTable = null;
            externalTable = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode);
            if (externalTable != null)
            {
                foreach (IClassDefinition classDef in externalTable.GetDerivedClasses())
                {
                    _NPOClassGridColumn.Items.Add(classDef.Name);
                }
            }
        }
        /// <summary>
        /// The owner port is stored from SelectedValue, the Name column, and only while the combo
        /// shows text. The new-row placeholder alone makes Rows.Count 1, so the grid is rewritten
        /// on almost every call.
        /// </summary>
        private void AddToLinkConfig()
        {
            if (_fastenersClassTxtBox.Text != null)
                SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode = _fastenersClassTxtBox.Text;

            if(!string.IsNullOrEmpty(_NPOOwnerPortComboBox.Text))
                SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty = _NPOOwnerPortComboBox.SelectedValue.ToString();

            if (_NPORuleDGV.Rows.Count > 0)
                AddGridToLinkConfig();
        }
        private void AddGridToLinkConfig()
        {
            // Rebuilds the rule list from scratch in grid order, so the row order becomes the rule
            // order. Rows with no class, including the new-row placeholder, are skipped. Each row
            // yields exactly one NGNPO entry; the rows that UpdateGrid made from one rule's entries
            // carry that rule in their Tag and, while they follow each other with the same class
            // and conditions, give their entries to one rule again.
            SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Clear();
            AutopipeNPORule lastRule = null;
            object lastTag = null;
            foreach(DataGridViewRow row in _NPORuleDGV.Rows)
            {
                // A rule object is created for every row, but only rows with a class are saved, so
                // the placeholder and rows without a class add nothing.
                AutopipeNPORule autoPipeRule = new AutopipeNPORule();
                if (row.Cells[_classColumn.Name].Value != null)
                {
                    autoPipeRule.ClassName = (string)row.Cells[_classColumn.Name].Value;
                    if (row.Cells[_conditionsGridColumn.Name].Value != null)
                        autoPipeRule.Conditions = (string)row.Cells[_conditionsGridColumn.Name].Value;
                    autoPipeRule.NGNPOList = new List<AutopipeNPORule.NGNPO>();
                    AutopipeNPORule.NGNPO nGNPO = new AutopipeNPORule.NGNPO();
                    if (row.Cells[_NPOClassGridColumn.Name].Value != null)
                        nGNPO.ClassName = (string)row.Cells[_NPOClassGridColumn.Name].Value;
                    if (row.Cells[_onePerConneGridColumn.Name].Value != null)
                        nGNPO.OnePerConnection = (bool)row.Cells[_onePerConneGridColumn.Name].Value;
                    autoPipeRule.NGNPOList.Add(nGNPO);
                    // Tags are compared by reference. Example: rule R with entries A and B loads
                    // as two rows, both tagged R. The first row starts a new rule with [A]; the
                    // second has the same tag, class and conditions, so B is appended to that rule
                    // and one rule with [A, B] is saved. If another row sits between them, or
                    // either row's class or conditions were edited, they become two rules. Rows
                    // from the add button have a null Tag, so each is a rule of its own.
                    if (row.Tag != null && row.Tag == lastTag && autoPipeRule.ClassName == lastRule.ClassName && autoPipeRule.Conditions == lastRule.Conditions)
                    {
                        lastRule.NGNPOList.Add(nGNPO);
                        continue;
                    }
                    lastRule = autoPipeRule;
                    lastTag = row.Tag;
                    SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Add(autoPipeRule);
                }
            }
        }
        /// <summary>
        /// The steps run in order: select the flange class in the tree, show the fastener class,
        /// bind the port combo, pick the saved port, then fill the grid. SelectedValue can only
        /// match once the combo is bound, so binding must come before it. Setting the text box here
        /// fires its handler under the flag, which only updates the delete button. The grid is left
        /// as it is when no fastener class or no rules are saved.
        /// </summary>
        private void UpdateControls()
        {
            try
            {
                _updatingControls = true;
                UpdateClassesTreeView();
                if (!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode))
                {
                    _fastenersClassTxtBox.Text = SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode;
                    PopulateNPOOwnerPortCombo();
                }
                    
                if (!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty))
                    _NPOOwnerPortComboBox.SelectedValue = SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty;

                if(!string.IsNullOrEmpty(SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode))
                {
                    if(SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules != null && SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules.Count > 0)
                        UpdateGrid();
                }
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Any exception ends the load quietly, so rows added before the failure stay in the grid.
        /// </summary>
        private void UpdateGrid()
        {
            try
            {
                _updatingControls = true;
                // UpdateGrid writes one grid row per NGNPO entry and tags every row with its
                // parent rule. A rule with two NGNPO entries therefore becomes two rows, which
                // AddGridToLinkConfig later saves as one rule again.
                _NPORuleDGV.Rows.Clear();
                foreach (AutopipeNPORule rule in SpecDrivenConfig.NotPlacedObjectRulesSettings.AutopipeNPORules)
                {
                    foreach (AutopipeNPORule.NGNPO nGNPO in rule.NGNPOList)
                    {
                        // Rows.Add() returns the index of the new empty row, which is then filled
                        // cell by cell.
                        DataGridViewRow row = _NPORuleDGV.Rows[_NPORuleDGV.Rows.Add()];
                        row.Tag = rule;
                        row.Cells[_classColumn.Name].Value = rule.ClassName;
                        // The class list belongs to the whole column and is refilled for each row.
                        // It must be in place before the NPO class cell is set, or that value is
                        // not among the items and the grid raises DataError, which
                        // OnNPORuleDGV_DataError ignores.
                        PopulateNPOClasses();
                        row.Cells[_conditionsGridColumn.Name].Value = rule.Conditions;
                        row.Cells[_NPOClassGridColumn.Name].Value = nGNPO.ClassName;
                        row.Cells[_onePerConneGridColumn.Name].Value = nGNPO.OnePerConnection;
                    }
                    
                }
            }
            catch(Exception)
            {

            }
            finally
            {
                _updatingControls = false;
            }
           
           
        }
        /// <summary>
        /// Before a node opens, the children of each of its children are loaded, so those children
        /// show an expand mark when they have subclasses. This happens only for children below
        /// level 3, counting the root as 0. Example: opening a level-1 node explores its level-2
        /// children, but opening a level-2 node leaves its level-3 children unexplored.
        /// </summary>
        private void OnClassView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                if (node.Level < 3)
                {
                    ExploreNode(node);
                }
            }
        }

        /// <summary>
        /// The new row gets only the class cell, taken from the node text, which is the class name.
        /// Its Tag is null, so AddGridToLinkConfig saves it as its own rule.
        /// </summary>
        private void OnAddbtn_Click(object sender, EventArgs e)
        {
            if (_classView.SelectedNode != null)
            {
                var selectedClass = _classView.SelectedNode.Text;
                _NPORuleDGV.Rows.Add(selectedClass);
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// SelectedRows is never null, so an empty selection makes SelectedRows[0] throw, and so
        /// does removing the new-row placeholder. Either failure lands in the catch, which shows
        /// the select-a-rule info dialog with id 821 instead. Rows become selected through
        /// OnNPORuleDGV_CellClick, which selects the clicked cell's row.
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
            catch (Exception)
            {
                string msg = PlantToolsResources.MiscSetting_ClassRemoveNPORules_Select_MainInstruction;
                string content0 = PlantToolsResources.MiscSetting_ClassRemoveNPORules_Select_Content0;
                // Joining a one-item list returns content0 unchanged.
                string content = String.Join("|", new List<string>() { content0 });
                GenericDialog.ShowInfo(821, msg, content);
            }
        }

        /// <summary>
        /// Every cell click selects its row, so the remove button can find it. A click on the
        /// button column, when the last click did not open the dialog, edits the conditions text in
        /// Cells[1], the conditions column by the order columns are added. After that the grid is
        /// saved regardless of where the click was, and errors in either step are ignored.
        /// </summary>
        private void OnNPORuleDGV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
                return;

            try
            {
                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    _NPORuleDGV.Rows[e.RowIndex].Selected = true;
                    if (e.ColumnIndex == _NPORuleDGV.Columns[_conditionbuttonGrid.Name].Index && !_isInvoked)
                    {
                        _isInvoked = true;
                        NPOConditionsForm nPOCondForm = new NPOConditionsForm();
                        if (_NPORuleDGV.Rows[e.RowIndex].Cells[1].Value != null)
                        {
                            nPOCondForm.RuleText = _NPORuleDGV.Rows[e.RowIndex].Cells[1].Value.ToString();
                        }
                        nPOCondForm.ShowDialog();
                        if (nPOCondForm.DialogResult == DialogResult.OK)
                        {
                            // An OK with empty text keeps the previous conditions. Writing the
                            // cell also raises CellValueChanged, which saves again.
                            if (!string.IsNullOrEmpty(nPOCondForm.RuleText))
                            {
                                _conditionText = nPOCondForm.RuleText;
                                _NPORuleDGV.Rows[e.RowIndex].Cells[1].Value = _conditionText;
                            }
                        }
                        nPOCondForm.Dispose();
                    }
                    else
                    {
                        _isInvoked = false;
                    }
                    
                }
            }
            catch (Exception)
            {
            }
            try
            {
                AddToLinkConfig();
            }
            catch (Exception)
            {
            }

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Check box edits are committed as soon as the cell turns dirty, so CellValueChanged fires
        /// on the click itself, not only when focus leaves the cell, and each tick is saved at
        /// once.
        /// </summary>
        private void OnNPORuleDGV_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
                return;
            if ((this._NPORuleDGV.IsCurrentCellDirty) && (this._NPORuleDGV.CurrentCell != null))
            {
                if (this._NPORuleDGV.CurrentCell is DataGridViewCheckBoxCell)
                {
                    this._NPORuleDGV.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    return;
                }
            }
        }

        private void OnUupBtn_Click(object sender, EventArgs e)
        {
            // Nothing is moved with no cell selected or on the new-row placeholder. MultiSelect is
            // off, so at most one cell is read here.
            if (_NPORuleDGV.SelectedCells.Count == 0 || _NPORuleDGV.SelectedCells[0].OwningRow.IsNewRow)
                return;
            int selectedRowIndex = _NPORuleDGV.SelectedCells[0].OwningRow.Index;
            // The first row cannot move up.
            if (selectedRowIndex == 0)
                return;
            int selectedColIndex = _NPORuleDGV.SelectedCells[0].OwningColumn.Index;
            var rows = _NPORuleDGV.Rows;
            var rowToMove = rows[selectedRowIndex];
            // The row is taken out and put back one place higher; the same column is then selected
            // at the new index so that repeated clicks keep moving the same row, and the rules are
            // rebuilt in the new order. Example: a row at index 2 moves to 1.
            rows.Remove(rowToMove);
            rows.Insert(selectedRowIndex - 1, rowToMove);
            _NPORuleDGV.ClearSelection();
            _NPORuleDGV.Rows[selectedRowIndex - 1].Cells[selectedColIndex].Selected = true;
            AddGridToLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        private void OnDownBtn_Click(object sender, EventArgs e)
        {
            // Nothing is moved with no cell selected or on the new-row placeholder, as in Up.
            if (_NPORuleDGV.SelectedCells.Count == 0 || _NPORuleDGV.SelectedCells[0].OwningRow.IsNewRow)
                return;
            // The placeholder is always last, so the last real row is at Count - 2. Example: three
            // rules plus the placeholder give Count 4, and the row at index 2 cannot move down.
            int totalRowCount = _NPORuleDGV.Rows.Count;
            int selectedRowIndex = _NPORuleDGV.SelectedCells[0].OwningRow.Index;
            if (selectedRowIndex == totalRowCount - 2)
                return;
            int selectedColIndex = _NPORuleDGV.SelectedCells[0].OwningColumn.Index;
            var rows = _NPORuleDGV.Rows;
            var rowToMove = rows[selectedRowIndex];
            rows.Remove(rowToMove);
            rows.Insert(selectedRowIndex + 1, rowToMove);
            _NPORuleDGV.ClearSelection();
            _NPORuleDGV.Rows[selectedRowIndex + 1].Cells[selectedColIndex].Selected = true;
            AddGridToLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }
        /// <summary>
        /// Swaps the arrow for its enabled or disabled look whenever an enable step toggles the
        /// button.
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
        /// The empty handler stops the grid's default error dialog, for example when a saved NPO
        /// class is missing from the combo column's items.
        /// </summary>
        private void OnNPORuleDGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        /// <summary>
        /// Ignores header cells (index -1) and loads, and saves the whole page after every
        /// committed edit.
        /// </summary>
        private void OnNPORuleDGV_CellValueChanged_1(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingControls)
                return;
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                AddToLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Spaces are removed from the node text before it is shown, for example "Bolt Set" becomes
        /// "BoltSet". Setting the text fires OnFastenersClassTxtBox_TextChanged, which saves the
        /// class and refills the port combo and the class column.
        /// </summary>
        private void OnAddFastenersClassBtn_Click(object sender, EventArgs e)
        {
            if (_classView.SelectedNode != null)
            {
                var selectedClass = _classView.SelectedNode.Text;
                //Remove the spaces from the class name and show it in the text box
                selectedClass = selectedClass.Replace(" ", "");
                _fastenersClassTxtBox.Text = selectedClass;

                if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                    _deleteFastenerClassBtn.Enabled = true;

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// With the index at -1, SelectedItem is null, so the code that sets the index to -1
        /// detaches this handler first. The value written here is then replaced inside
        /// AddToLinkConfig by SelectedValue whenever the combo shows text.
        /// </summary>
        private void OnNPOOwnerPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
                return;
            if(!string.IsNullOrEmpty(_NPOOwnerPortComboBox.SelectedItem.ToString()))
            {
                SpecDrivenConfig.NotPlacedObjectRulesSettings.NPOOwnerPortNumberProperty = _NPOOwnerPortComboBox.SelectedItem.ToString();
                AddToLinkConfig();
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// During loading only the delete button follows the text. Otherwise non-empty text enables
        /// or disables the rule controls by the two flags and saves the page. The port combo and
        /// the class column are always refilled afterwards. The save must come before the refill,
        /// because both populate methods read the class from the settings, not from the text box.
        /// </summary>
        private void OnFastenersClassTxtBox_TextChanged(object sender, EventArgs e)
        {
            if (_updatingControls)
            {
                if (SpecDrivenConfig.LinkedFieldsSettings.CatalogDataEnabled && SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    if (!string.IsNullOrEmpty(_fastenersClassTxtBox.Text))
                        _deleteFastenerClassBtn.Enabled = true;
                    else
                        _deleteFastenerClassBtn.Enabled = false;
                }
                else
                    _deleteFastenerClassBtn.Enabled = false;
                
            }
            else
            {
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
                    AddToLinkConfig();
                }
                PopulateNPOOwnerPortCombo();
                PopulateNPOClasses();
            }
        }

        /// <summary>
        /// After a Yes, the class, the owner port and all rules are cleared both in the controls
        /// and in the settings. The combo is reset with its handler detached so that a null
        /// SelectedItem is never read.
        /// </summary>
        private void OnDeleteFastenerClassBtn_Click(object sender, EventArgs e)
        {
            if (_updatingControls)
                return;
            DialogResult res = ShowYNQuestion(PlantToolsResources.PnPIDComboDeleteBtnMsg);
            if (res == DialogResult.Yes)
            {

                _deleteFastenerClassBtn.Enabled = false;

                // Clear class
                _fastenersClassTxtBox.Text = null;
                SpecDrivenConfig.NotPlacedObjectRulesSettings.FastenerClassNode = null;

                // Clear class associated configurations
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
        /// A row removed with the Delete key is saved through the same full rebuild.
        /// </summary>
        private void OnNPORuleDGV_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            AddToLinkConfig();
            RaiseCompletedStatusChangedEvent();
        }

        #endregion

        /// <summary>
        /// Releases the designer container when one is present, then lets the base class dispose
        /// the controls.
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
        /// Builds the layout and wires every handler. The grid's column order fixes the cell
        /// indexes the code uses, with conditions at index 1. The text box is read-only, so only
        /// the add-class and delete buttons change it. MultiSelect is off, so at most one row or
        /// cell is selected at a time.
        /// </summary>
        private void InitializeComponent()
        {
            _tableLayoutPanel2 = new TableLayoutPanel();
            _addbtn = new SimpleButton();
            _removebtn = new SimpleButton();
            _fastenersClassTxtBox = new TextBox();
            _NPOOwnerPortLbl = new Label();
            _npoRules_Header = new Label();
            _NPORulesLbl = new Label();
            _addFastenersClassBtn = new SimpleButton();
            _tableLayoutPanel1 = new TableLayoutPanel();
            _deleteFastenerClassBtn = new SimpleButton();
            _NPORuleDGV = new DataGridView();
            _classColumn = new DataGridViewTextBoxColumn();
            _conditionsGridColumn = new DataGridViewTextBoxColumn();
            _conditionbuttonGrid = new DataGridViewButtonColumn();
            _NPOClassGridColumn = new DataGridViewComboBoxColumn();
            _onePerConneGridColumn = new DataGridViewCheckBoxColumn();
            _classView = new TreeView();
            _tableLayoutPanel3 = new TableLayoutPanel();
            _upBtn = new SimpleButton();
            _downBtn = new SimpleButton();
            _NPOOwnerPortComboBox = new ComboBox();
            _tableLayoutPanel2.SuspendLayout();
            _tableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)_NPORuleDGV).BeginInit();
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
            _NPORuleDGV.Columns.AddRange(new DataGridViewColumn[] {
                _classColumn,
                _conditionsGridColumn,
                _conditionbuttonGrid,
                _NPOClassGridColumn,
                _onePerConneGridColumn});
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
            ((ISupportInitialize)_NPORuleDGV).EndInit();
            _tableLayoutPanel3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
