/*
 * Edits the opposing-flange part of the spec-driven settings held in
 * SpecDrivenConfig.OpposingFlangesSettings. These settings are the autopipe switch, a P&ID symbol
 * column, a flange class picked from the P&ID class tree, a default flange symbol, a grid of
 * flange to opposing-flange pairs, and two lists of end types. OnEnterWizardPage copies the stored
 * settings into the controls in a fixed order. After that, most handlers write each change
 * straight back into the shared settings and raise the completed-status event, which re-runs
 * IsCompleted. The _updatingDataGrid flag stops handlers from writing back while code is refilling
 * controls. The end-type choices live in a lazily built cache whose Selected and Excepted flags
 * are the working state that both checked combos show and save.
 */
using SpecDrivenConfig = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;



namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    /// <summary>
    /// Overrides the LinkConfigWizardPage members for name, description, title, completion and page
    /// enter/leave; everything else is private wiring between controls and the settings.
    /// </summary>
    internal class WizardPage13_OpposingFlanges : LinkConfigWizardPage
    {
        /// <summary>
        /// Resolves the logger through LogHelper on every read rather than storing it in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Set to true while code fills the class box, tree or grid. While it is true, the
        /// TextChanged, SelectedIndexChanged, CellValueChanged and Leave handlers skip saving, so
        /// half-loaded values are not written back into the settings.
        /// </summary>
        private bool _updatingDataGrid = false;
        /// <summary>
        /// Two-way map between the stored value "None" and the grid's display value " None". For
        /// example, a saved "None" shows as " None", and a cell holding " None" is saved as "None".
        /// The leading space makes the entry sort ahead of real symbol names in the sorted combo
        /// column.
        /// </summary>
        private Dictionary<string, string> _specialNaming = new Dictionary<string, string>() { { "None", " None" }, { " None", "None" } };

        /// <summary>
        /// Lazily built by SortedEndTypesForFlangesList and never rebuilt afterwards, so its
        /// Selected and Excepted flags outlive page re-entries and act as the single source for
        /// both end-type combos.
        /// </summary>
        private List<PlantSpecDrivenEndTypesForFlanges> _sortedEndTypesForFlangesList;
        /// <summary>
        /// The internal list box of the end-types combo, captured on its first BeforePopup; the
        /// tooltip handler compares against it to know which list the mouse is over.
        /// </summary>
        private CheckedListBoxControl _flangeEndTypeTxtBox_checkedListBoxControl;
        /// <summary>
        /// The currently selected entries, sorted by Value and rebuilt by
        /// UpdateExceptEndTypesForFlangesList. It holds the same objects as the main cache, so
        /// setting Excepted here also changes the cached entries.
        /// </summary>
        private List<PlantSpecDrivenEndTypesForFlanges> _sortedExceptEndTypesForFlangesList;
        /// <summary>
        /// The internal list box of the except combo, captured on its first BeforePopup for the
        /// same tooltip lookup.
        /// </summary>
        private CheckedListBoxControl _exceptFlangeEndTypeTxtBox_checkedListBoxControl;

        /// <summary>
        /// Owns the ToolTipController created in InitializeComponent; Dispose releases it through
        /// this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label _selectSymbolNameLbl;
        private TableLayoutPanel _tableLayoutPanel1;
        private TreeView _flangeClassTreeView;
        private DataGridView _symbolNameGridView;
        private TableLayoutPanel _tableLayoutPanel2;
        private ComboBox _pidSymbolPropCmbBox;
        private TextBox _flangeEndTypeTxtBox;
        private ComboBox _defaultsymbol_combobox;
        private Label _defaultFlangeLbl;
        private TextBox _flangeClassTB;
        private SimpleButton _addFastenersClassBtn;
        private Label _flangeClassLbl;
        private SimpleButton _deletePIDsymbolPropertyBtn;
        private Label _flangeEndTypesLbl;
        private Label _pidSymbolColumnLbl;
        private TableLayoutPanel _tableLayoutPanel3;
        private CheckBox _autopipeEnabledChkBox;
        private Label _enableAutopipeLbl;
        private SimpleButton _deleteFlangeClassBtn;
        private Label _flangeEndTypeQrySpecLbl;
        private TableLayoutPanel _endTypesTableLayoutPanel;
        private RadioButton _useFLEndTypeRadioBtn;
        private RadioButton _useSymbolEndTypeRadioBtn;
        private Label _lbExceptEndTypesForFlanges;
        private CheckedComboBoxEdit _clbExceptEndTypesForFlanges;
        private CheckedComboBoxEdit _clbEndTypesForFlanges;
        private ToolTipController _toolTipController;
        private DataGridViewComboBoxColumn _flangeGridCombo;
        private DataGridViewComboBoxColumn _opposingFlangeGridCombo;

        /// <summary>
        /// Both constructors run the same Initialize, so controls, handlers and texts are set up
        /// the same way whether or not a wizard is passed.
        /// </summary>
        public WizardPage13_OpposingFlanges()
        {
            Initialize();
        }

        public WizardPage13_OpposingFlanges(LinkConfigWizard wizard)
            : base(wizard)
        {
            Initialize();
        }

        /// <summary>
        /// Wires the page once controls exist. Each handler is removed before it is added, so
        /// calling this again leaves exactly one subscription and not two.
        /// </summary>
        internal void Initialize()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=
                new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=
                new EventHandler<LanguageCultureEventArgs>(OnCurrentLanguageChanged);
            // The language event is static and holds a reference to this page, so it is detached
            // when the page is disposed.
            Disposed += (s, e) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // All later lines touch controls created here, so this call must come first.
            InitializeComponent();
            SkinColorHelper.ApplySkinColors(this);

            // The checked combo replaces the plain end-type text box, which stays hidden and
            // disabled.
            _clbEndTypesForFlanges.Enabled = true;
            _clbEndTypesForFlanges.Visible = true;
            _flangeEndTypeTxtBox.Enabled = false;
            _flangeEndTypeTxtBox.Visible = false;

            // With List as the edit value type, EditValue is a list of checked values, which the
            // CustomDisplayText handlers read as a List<Object> to build the comma-joined text.
            _clbEndTypesForFlanges.Properties.EditValueType = EditValueTypeCollection.List;
            _clbEndTypesForFlanges.Properties.CustomDisplayText -= OnEndTypesForFlanges_Properties_CustomDisplayText;
            _clbEndTypesForFlanges.Properties.CustomDisplayText += OnEndTypesForFlanges_Properties_CustomDisplayText;
            _clbEndTypesForFlanges.BeforePopup -= OnEndTypesForFlanges_BeforePopup;
            _clbEndTypesForFlanges.BeforePopup += OnEndTypesForFlanges_BeforePopup;
            _clbEndTypesForFlanges.Popup -= OnEndTypesForFlanges_Popup;
            _clbEndTypesForFlanges.Popup += OnEndTypesForFlanges_Popup;

            // The except label and combo are shown here; OnEnterWizardPage and the radio handlers
            // later enable them only when symbol end types are used.
            _lbExceptEndTypesForFlanges.Enabled = true;
            _lbExceptEndTypesForFlanges.Visible = true;
            _clbExceptEndTypesForFlanges.Enabled = true;
            _clbExceptEndTypesForFlanges.Visible = true;
            
            // The except combo gets the same list edit value and display, popup and before-popup
            // wiring as the main end-type combo.
            _clbExceptEndTypesForFlanges.Properties.EditValueType = EditValueTypeCollection.List;
            _clbExceptEndTypesForFlanges.Properties.CustomDisplayText -= OnExceptEndTypesForFlanges_Properties_CustomDisplayText;
            _clbExceptEndTypesForFlanges.Properties.CustomDisplayText += OnExceptEndTypesForFlanges_Properties_CustomDisplayText;
            _clbExceptEndTypesForFlanges.BeforePopup -= OnExceptEndTypesForFlanges_BeforePopup;
            _clbExceptEndTypesForFlanges.BeforePopup += OnExceptEndTypesForFlanges_BeforePopup;
            _clbExceptEndTypesForFlanges.Popup -= OnExceptEndTypesForFlanges_Popup;
            _clbExceptEndTypesForFlanges.Popup += OnExceptEndTypesForFlanges_Popup;

            // Both steps need the controls built above; Localize also runs again on every language
            // change.
            SetVisualStyle();
            Localize();
        }

        public override string PageName
        {
            get
            {
                return PlantToolsResources.OpposingFlanges_PageName;
            }
        }

        public override string PageDescription
        {
            get
            {
                return PlantToolsResources.OpposingFlanges_Description;
            }
        }

        public override string PageTitle
        {
            get
            {
                // Builds the title from the wizard name followed by the localized spec-driven text
                // in parentheses.
                return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")";
            }
        }

        /// <summary>
        /// Only constrains pages with autopipe enabled; with it disabled the page always counts as
        /// complete. Two pairs must each be both set or both empty: the flange class and the
        /// P&amp;ID symbol column, and the default flange symbol and the end-type combo's display
        /// text. For example, class "X" with no column gives false, and both empty gives true. The
        /// second check reads the control's Text, not the stored list, so it depends on the custom
        /// display text.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                // when autopipe is enabled, class name and pid symbol property must be set together
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled &&
                    !((!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName) && !string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn)) ||
                    (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName) && string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn))))
                {
                    return false;
                }

                // Flange end types and default flange symbol must be set together when autopipe is enabled
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled &&
                    !((!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol) && !string.IsNullOrEmpty(_clbEndTypesForFlanges.Text)) ||
                    (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol) && string.IsNullOrEmpty(_clbEndTypesForFlanges.Text))))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Sets enable states from the stored autopipe flag, then reloads every control from the
        /// settings and finally re-evaluates completion. Both delete buttons start disabled and are
        /// turned on only when their field has a value.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            _deleteFlangeClassBtn.Enabled = false;
            _deletePIDsymbolPropertyBtn.Enabled = false;
            if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
            {
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = true;
                _defaultsymbol_combobox.Enabled = true;
                _symbolNameGridView.Enabled = true;
                _flangeClassTB.Enabled = true;
                _pidSymbolPropCmbBox.Enabled = true;

                _clbEndTypesForFlanges.Enabled = true;
                // The except controls only apply when flanges are chosen by symbol end type, so
                // they follow that setting rather than the autopipe flag alone.
                _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                _addFastenersClassBtn.Enabled = true;

                if (!string.IsNullOrEmpty(_pidSymbolPropCmbBox.Text))
                {
                    _deletePIDsymbolPropertyBtn.Enabled = true;
                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }

                // This reads the class box before PopulateClassTree refreshes it below;
                // PopulateClassTree enables the button again when a class is stored.
                if (!string.IsNullOrEmpty(_flangeClassTB.Text))
                {
                    _deleteFlangeClassBtn.Enabled = true;
                }
                else
                {
                    _deleteFlangeClassBtn.Enabled = false;
                }

                _useFLEndTypeRadioBtn.Enabled = true;
                _useSymbolEndTypeRadioBtn.Enabled = true;
            }
            else if (!SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
            {
                // With autopipe off, only the checkbox and the P&ID column combo stay usable;
                // stored values are kept but cannot be edited.
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = false;
                _defaultsymbol_combobox.Enabled = false;
                _symbolNameGridView.Enabled = false;
                _flangeClassTB.Enabled = false;
                _pidSymbolPropCmbBox.Enabled = true;
                _deleteFlangeClassBtn.Enabled = false;
                if (!string.IsNullOrEmpty(_pidSymbolPropCmbBox.SelectedText))
                {
                    _deletePIDsymbolPropertyBtn.Enabled = true;

                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }

                _clbEndTypesForFlanges.Enabled = false;
                _lbExceptEndTypesForFlanges.Enabled = false;
                _clbExceptEndTypesForFlanges.Enabled = false;
                _addFastenersClassBtn.Enabled = false;

                _useFLEndTypeRadioBtn.Enabled = false;
                _useSymbolEndTypeRadioBtn.Enabled = false;
            }

            // The order matters. Setting the checkbox fires CheckedChanged only when its value
            // changes. The P&ID combo is filled next. PopulateClassTree clears and refills the
            // tree before UpdateClassesTreeView searches it. The end-type combo must be filled
            // before RaiseCompletedStatusChangedEvent, because IsCompleted reads its text.
            UpdateAutopipeEnabled();
            UpdatePidSymbolComboBox();
            PopulateClassTree();
            UpdateClassesTreeView();
            // Because the end-type cache is built once, re-entering the page shows the cached
            // flags rather than a fresh read of the settings.
            UpdateFlangeEndsFromConfig();
            UpdateSpecFlangeEndTypeSelection();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// There is nothing to save on leave, because the handlers have already written each change
        /// into the settings.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {
            return true;
        }

        /// <summary>
        /// Asks a yes/no question through GenericDialog with the link-configuration caption;
        /// OnDeleteFlangeClass_Click uses it to confirm.
        /// </summary>
        private DialogResult ShowYNQuestion(string msg)
        {
            return GenericDialog.ShowYNQuestion(824, this, PlantToolsResources.LinkConfigurations, msg);
        }

        /// <summary>
        /// Gives both delete buttons the shared delete image, with white made transparent so the
        /// button skin shows through.
        /// </summary>
        private void SetVisualStyle()
        {
            _deletePIDsymbolPropertyBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, System.Drawing.Color.White);
            _deleteFlangeClassBtn.ImageOptions.Image =
                SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, System.Drawing.Color.White);
        }

        /// <summary>
        /// Overwrites the designer's default texts with localized resources; it runs at start-up
        /// and on each language change, so it must set only texts and never state.
        /// </summary>
        private void Localize()
        {
            _flangeClassLbl.Text = PlantToolsResources.FlageClassLbl;
            _selectSymbolNameLbl.Text = PlantToolsResources.SelectSymbolLbl;
            _flangeEndTypesLbl.Text = PlantToolsResources.FlangeEndTypeLbl;
            _lbExceptEndTypesForFlanges.Text = PlantToolsResources.ExceptFlangeEndTypeLbl;
            _defaultFlangeLbl.Text = PlantToolsResources.defaultFlangeLbl_AutoPipeWizard;
            _flangeGridCombo.HeaderText = PlantToolsResources.FlangeHeaderText;
            _opposingFlangeGridCombo.HeaderText = PlantToolsResources.OpposingFlangeHeaderText;
            _enableAutopipeLbl.Text = PlantToolsResources.enableAutopipeLbl_AutoPipeWizard;
            _pidSymbolColumnLbl.Text = PlantToolsResources.pidSymbolColumnLbl_AutoPipeWizard;
            _flangeEndTypeQrySpecLbl.Text = PlantToolsResources.OpposingFlanges_FlangeEndType;
            _useFLEndTypeRadioBtn.Text = PlantToolsResources.OpposingFlanges_FlangeEndType_FL;
            _useSymbolEndTypeRadioBtn.Text = PlantToolsResources.OpposingFlanges_FlangeEndType_SymbolEndType;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Initiallizes the class tree on the pipe classes object.  This method must be called before
        /// the others to preload some static data.
        /// </summary>
        private void PopulateClassTree()
        {
            // Without a project the tree keeps its old nodes and the class box is not filled.
            if (Wizard.Project == null) { return; }
            _flangeClassTreeView.Nodes.Clear();
            IClassDefinition rootClass = null;

            rootClass = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();

            if (rootClass != null)
            {
                // For example, if the root has children A and B and A has child A1, the tree ends
                // up with A and B at the top and A1 under A. B shows no glyph if it has no derived
                // classes.
                foreach (IClassDefinition derivedClass in rootClass.GetDerivedClasses())
                {
                    TreeNode childNode = CreateClassTreeNode(derivedClass);
                    _flangeClassTreeView.Nodes.Add(childNode);
                    ExploreNode(childNode);
                }
            }

            // The class box, default symbol combo and grid are filled only when autopipe is on;
            // otherwise they keep whatever they held before.
            if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName)
                && SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
            {
                // This runs without _updatingDataGrid set, so the box's TextChanged handler stores
                // the same class name again.
                _flangeClassTB.Text = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                _deleteFlangeClassBtn.Enabled = true;
                PopulateDefaultSymbolCombo(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

                PopulateSymbolNames(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

                _flangeClassTreeView.Enabled = true;
                _defaultsymbol_combobox.Enabled = true;
                _symbolNameGridView.Enabled = true;
                _flangeClassTB.Enabled = true;
                
            }

        }

        /// <summary>
        /// Searches by exact, case-sensitive class name. It first checks every node at this level,
        /// then loads each node's children and recurses into them one node at a time. It returns
        /// null when nothing matches. A name that is missing makes it load the whole class
        /// hierarchy under these nodes.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is IClassDefinition clsDef && clsDef.Name == className)
                {
                    return node;
                }
            }

            foreach (TreeNode node in nodes)
            {
                ExploreNode(node);

                TreeNode subNode = FindNode(node.Nodes, className);
                if (subNode != null)
                {
                    return subNode;
                }
            }

            return null;
        }

        /// <summary>
        /// The node shows the class name and keeps the definition in Tag; FindNode and ExploreNode
        /// rely on that Tag.
        /// </summary>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            TreeNode rc = new TreeNode(clsDef.Name);
            rc.Tag = clsDef;
            return rc;
        }

        /// <summary>
        /// Loads a node's derived classes only when it has no child nodes yet, so repeated calls do
        /// not add duplicates. Leaf classes are queried again on each call because their count
        /// stays zero.
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0) { return; }

            if (node.Tag is IClassDefinition clsDef)
            {
                foreach (IClassDefinition derivedClass in clsDef.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(derivedClass));
                }
            }
        }

        /// <summary>
        /// Selects the tree node of the stored class and refills the class box and combos. This
        /// runs with _updatingDataGrid set, so the class box's TextChanged only toggles its delete
        /// button. Any exception is swallowed, and the finally block clears the flag even on the
        /// early return.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            try
            {
                _updatingDataGrid = true;

                // With no stored class there is nothing to select, and the return still passes
                // through finally.
                if (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName)) { return; }

                TreeNode testNode = FindNode(_flangeClassTreeView.Nodes, SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
                if (testNode != null)
                {
                    _flangeClassTreeView.SelectedNode = testNode;
                }

                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled
                    && !string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
                {
                    _flangeClassTB.Text = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                    _deleteFlangeClassBtn.Enabled = true;
                    // Repeats the fill done in PopulateClassTree; the grid is reloaded only when
                    // saved pairs exist.
                    PopulateDefaultSymbolCombo(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

                    if (SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count > 0)
                    {
                        PopulateSymbolNames(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                _updatingDataGrid = false;
            }
        }

        // Finds and adds items from the chosen opposite pipe class to the first
        // column (flange names) and the second column (opposite flange names)
        // of the grid
        private void PopulateSymbolNames(string selectedNode)
        {
            // Both columns are cleared first so that a new class does not mix its names with the
            // previous class's.
            _flangeGridCombo.Items.Clear();
            _opposingFlangeGridCombo.Items.Clear();

            // The opposing column alone offers the " None" display entry, so a flange can be
            // paired with no opposing symbol.
            _opposingFlangeGridCombo.Items.Add(_specialNaming["None"]);

            IClassDefinition classDefinition = null;

            if (!string.IsNullOrEmpty(selectedNode))
            {
                classDefinition = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(selectedNode);

                if (classDefinition != null)
                {
                    foreach (IClassDefinition opposingClassDefinition in classDefinition.GetDerivedClasses())
                    {
                        // The style name is checked before the class name, so a class whose style
                        // and name both carry a prefix is listed under its style name.
                        if (opposingClassDefinition.GraphicalStyleName.ToString().StartsWith("L_"))
                        {
                            string newName = opposingClassDefinition.GraphicalStyleName.ToString();
                            newName = opposingClassDefinition.GraphicalStyleName.ToString().Substring(opposingClassDefinition.GraphicalStyleName.ToString().IndexOf("_") + 1);
                            // Both columns gain each name together, so a name already present in
                            // both is skipped. Left and right variants that reduce to the same
                            // name appear once.
                            if (!_opposingFlangeGridCombo.Items.Contains(newName) || !_flangeGridCombo.Items.Contains(newName))
                            {
                                _flangeGridCombo.Items.Add(newName);
                                _opposingFlangeGridCombo.Items.Add(newName);
                            }
                        }
                        else if (opposingClassDefinition.GraphicalStyleName.ToString().StartsWith("R_"))
                        {
                            string newName = opposingClassDefinition.GraphicalStyleName.ToString();
                            newName = opposingClassDefinition.GraphicalStyleName.ToString().Substring(opposingClassDefinition.GraphicalStyleName.ToString().IndexOf("_") + 1);
                            if (!_opposingFlangeGridCombo.Items.Contains(newName) || !_flangeGridCombo.Items.Contains(newName))
                            {
                                _flangeGridCombo.Items.Add(newName);
                                _opposingFlangeGridCombo.Items.Add(newName);
                            }
                        }
                        else if (opposingClassDefinition.Name.ToString().StartsWith("L_"))
                        {
                            string newName = opposingClassDefinition.Name.ToString();
                            newName = opposingClassDefinition.Name.ToString().Substring(opposingClassDefinition.Name.ToString().IndexOf("_") + 1);
                            if (!_opposingFlangeGridCombo.Items.Contains(newName) || !_flangeGridCombo.Items.Contains(newName))
                            {
                                _flangeGridCombo.Items.Add(newName);
                                _opposingFlangeGridCombo.Items.Add(newName);
                            }
                        }
                        else if (opposingClassDefinition.Name.ToString().StartsWith("R_"))
                        {
                            string newName = opposingClassDefinition.Name.ToString();
                            newName = opposingClassDefinition.Name.ToString().Substring(opposingClassDefinition.Name.ToString().IndexOf("_") + 1);
                            if (!_opposingFlangeGridCombo.Items.Contains(newName) || !_flangeGridCombo.Items.Contains(newName))
                            {
                                _flangeGridCombo.Items.Add(newName);
                                _opposingFlangeGridCombo.Items.Add(newName);
                            }
                        }
                    }
                }
            }
            // Rows are loaded when a class is stored or when there are no saved pairs. An unknown
            // class disables the grid, and a missing external data source stops here.
            if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName)
                || SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count <= 0)
            {
                if (classDefinition == null)
                {
                    _symbolNameGridView.Enabled = false;
                    return;
                }

                if (Wizard.ExternalDataSource == null) { return; }

                try
                {
                    _updatingDataGrid = true;

                    // When there are no saved pairs, the current rows are left as they are.
                    if (SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count != 0)
                    {
                        _symbolNameGridView.Rows.Clear();

                        foreach (SpecDrivenConfig.OppositeFlangeInfo info in SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges)
                        {
                            // Each row keeps its OppositeFlangeInfo in Tag. Null names are passed
                            // through unchanged, and a stored "None" is shown as " None".
                            DataGridViewRow row = _symbolNameGridView.Rows[_symbolNameGridView.Rows.Add()];
                            row.Tag = info;
                            var displayText1 = info.SymbolName != null && _specialNaming.ContainsKey(info.SymbolName) ? _specialNaming[info.SymbolName] : info.SymbolName;

                            row.Cells[_flangeGridCombo.Name].Value = displayText1;
                            var displayText2 =
                                info.AutopipeSymbolName != null && _specialNaming.ContainsKey(info.AutopipeSymbolName) ? _specialNaming[info.AutopipeSymbolName] : info.AutopipeSymbolName;
                            row.Cells[_opposingFlangeGridCombo.Name].Value = displayText2;
                        }
                        // Returning here still runs the finally block, which clears
                        // _updatingDataGrid.
                        return;
                    }

                }
                finally
                {
                    _updatingDataGrid = false;
                }
            }
        }

        // Finds and adds possible default flange symbols from chosen pipe class
        // into a drop-down list
        private void PopulateDefaultSymbolCombo(string selectednode)
        {
            _defaultsymbol_combobox.Items.Clear();

            IClassDefinition classDefinition = null;

            if (!string.IsNullOrEmpty(selectednode))
            {
                classDefinition = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(selectednode);

                if (classDefinition != null)
                {
                    foreach (IClassDefinition derivedClass in classDefinition.GetDerivedClasses())
                    {
                        if (derivedClass.GraphicalStyleName.ToString().StartsWith("L_") || derivedClass.GraphicalStyleName.ToString().StartsWith("R_"))
                        {
                            string symbolName = derivedClass.GraphicalStyleName.ToString();
                            symbolName = symbolName.Substring(symbolName.IndexOf("_") + 1);
                            if (!_defaultsymbol_combobox.Items.Contains(symbolName))
                            {
                                _defaultsymbol_combobox.Items.Add(symbolName);
                            }
                        }
                        else if (derivedClass.Name.ToString().StartsWith("L_") || derivedClass.Name.ToString().StartsWith("R_"))
                        {
                            string symbolName = derivedClass.Name.ToString();
                            symbolName = symbolName.Substring(symbolName.IndexOf("_") + 1);
                            if (!_defaultsymbol_combobox.Items.Contains(symbolName))
                            {
                                _defaultsymbol_combobox.Items.Add(symbolName);
                            }
                        }
                    }
                }
                // Any error while reselecting is swallowed. When the selection changes,
                // SelectedIndexChanged stores the same default again.
                try
                {
                    if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol))
                    {
                        _defaultsymbol_combobox.SelectedItem = SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol;
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Copies the cached flags into the settings. Selected end types become a list, possibly
        /// empty, while excepted end types become null when none is checked.
        /// </summary>
        private void FlangeEndTypeLinkConfigInfo()
        {
            SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges = GetSelectedEndTypesForFlanges();
            SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges = GetSelectedExceptEndTypesForFlanges();
        }

        /// <summary>
        /// Rebuilds the whole pair list from the grid after each edit or deletion. Rows with both
        /// cells empty, such as the blank new-row line, are skipped. A one-sided row is saved with
        /// the other name left unset. For example, the row (" None", "AB") is saved as SymbolName
        /// "None" and AutopipeSymbolName "AB".
        /// </summary>
        private void UpdateGridlinkConfigInfo()
        {
            SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Clear();

            foreach (DataGridViewRow row in _symbolNameGridView.Rows)
            {
                if (row.Cells[_flangeGridCombo.Name].Value != null
                    || row.Cells[_opposingFlangeGridCombo.Name].Value != null)
                {
                    SpecDrivenConfig.OppositeFlangeInfo info = new SpecDrivenConfig.OppositeFlangeInfo();

                    if (row.Cells[_flangeGridCombo.Name].Value != null)
                    {
                        // The cells are read as strings, and " None" is mapped back to the stored
                        // "None".
                        string normalName = (string)row.Cells[_flangeGridCombo.Name].Value;
                        var saveValue = _specialNaming.ContainsKey(normalName) ? _specialNaming[normalName] : normalName;
                        info.SymbolName = saveValue;
                    }
                    if (row.Cells[_opposingFlangeGridCombo.Name].Value != null)
                    {
                        string oppositenormalName = (string)row.Cells[_opposingFlangeGridCombo.Name].Value;
                        var saveValue = _specialNaming.ContainsKey(oppositenormalName) ? _specialNaming[oppositenormalName] : oppositenormalName;
                        info.AutopipeSymbolName = saveValue;
                    }

                    SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Add(info);

                }
            }
        }

        // This updates the rows of the name grid with the user's saved values
        private void UpdateGridFromLinkConfig()
        {
            if (Wizard.LinkConfigClassDefinition == null)
            {
                _symbolNameGridView.Enabled = false;
                return;
            }

            if (Wizard.ExternalDataSource == null) { return; }

            try
            {
                _updatingDataGrid = true;

                if (SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count != 0)
                {
                    _symbolNameGridView.Rows.Clear();

                    foreach (SpecDrivenConfig.OppositeFlangeInfo info in SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges)
                    {
                        DataGridViewRow row = _symbolNameGridView.Rows[_symbolNameGridView.Rows.Add()];
                        row.Tag = info;

                        // ContainsKey is called on the name directly here, so both names must be
                        // non-null for this path.
                        var displayText1 = _specialNaming.ContainsKey(info.SymbolName) ? _specialNaming[info.SymbolName] : info.SymbolName;
                        row.Cells[_flangeGridCombo.Name].Value = displayText1;

                        var displayText2 =
                            _specialNaming.ContainsKey(info.AutopipeSymbolName) ? _specialNaming[info.AutopipeSymbolName] : info.AutopipeSymbolName;
                        row.Cells[_opposingFlangeGridCombo.Name].Value = displayText2;
                    }
                    return;
                }

            }
            finally
            {
                _updatingDataGrid = false;
            }
        }


        /// <summary>
        /// Offers every used external column key as a P&amp;ID symbol property, sorted; the bool
        /// values of the map are ignored. A stored column that is no longer offered stays in the
        /// settings but is shown unselected.
        /// </summary>
        private void UpdatePidSymbolComboBox()
        {
            _pidSymbolPropCmbBox.Items.Clear();

            foreach (KeyValuePair<string, bool> info in SpecDrivenConfig.ExternalTableSettings.UsedExternalColumns)
            {
                _pidSymbolPropCmbBox.Items.Add(info.Key);
            }
            _pidSymbolPropCmbBox.Sorted = true;
            _deletePIDsymbolPropertyBtn.Enabled = false;

            if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn))
            {
                if (_pidSymbolPropCmbBox.Items.Contains(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn))
                {
                    // Selecting here fires SelectedIndexChanged outside the update flag. That
                    // handler stores the same column, enables the delete button that was just
                    // disabled, and re-evaluates completion.
                    _pidSymbolPropCmbBox.SelectedItem = SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn;
                }
            }
        }

        /// <summary>
        /// A thin wrapper kept for the load sequence in OnEnterWizardPage.
        /// </summary>
        private void UpdateFlangeEndsFromConfig()
        {
            InitEndTypesForFlangesList();
        }

        /// <summary>
        /// Setting Checked makes the radio buttons' handlers fire. Both handlers store the symbol
        /// radio's state, so the stored flag ends up matching that button whichever event runs
        /// last.
        /// </summary>
        private void UpdateSpecFlangeEndTypeSelection()
        {
            _useFLEndTypeRadioBtn.Checked = !SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _useSymbolEndTypeRadioBtn.Checked = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
        }

        /// <summary>
        /// Acts only when no flange class is stored. It then expands the selected node, colours it
        /// blue and sets its Name to that empty value. A node must be selected, because
        /// SelectedNode is used directly.
        /// </summary>
        public void BeforeExpandTree()
        {
            if (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
            {
                _flangeClassTreeView.SelectedNode.Name = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                _flangeClassTreeView.SelectedNode.Expand();
                _flangeClassTreeView.SelectedNode.BackColor = System.Drawing.Color.Blue;
            }
        }

        /// <summary>
        /// CheckedChanged fires only when this changes the checkbox, so the handler's enable logic
        /// runs again only on a real change.
        /// </summary>
        private void UpdateAutopipeEnabled()
        {
            _autopipeEnabledChkBox.Checked = SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled;
        }

        #region Event Handlers

        /// <summary>
        /// Before a node opens, its children are explored so that they show expand glyphs. Only
        /// children below level 3 are explored, with top-level nodes at level 0. So expanding a
        /// level-2 node leaves its level-3 children without loaded children, and the tree cannot be
        /// opened deeper by hand. FindNode has no such limit.
        /// </summary>
        private void OnFlangeClassTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            foreach (TreeNode node in e.Node.Nodes)
            {
                if (node.Level < 3)
                { ExploreNode(node); }
            }
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Wired in InitializeComponent but empty; a class is taken from the tree only when the add
        /// button is clicked.
        /// </summary>
        private void OnFlangeClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }
        private void OnFlangeClassTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        // store the selected default symbol in the config
        private void OnDefaultSymbol_Combobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_defaultsymbol_combobox.SelectedItem != null)
            {
                SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol = _defaultsymbol_combobox.SelectedItem.ToString();
            }

        }

        /// <summary>
        /// Saves the end-type lists when focus leaves the hidden text box, unless controls are
        /// being filled.
        /// </summary>
        private void OnFlangeEndTypeTxtBox_Leave(object sender, EventArgs e)
        {
            if (_updatingDataGrid) { return; }
            FlangeEndTypeLinkConfigInfo();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// RowIndex -1 is the header row, so the pair list is rebuilt only for real cell edits. Any
        /// exception from the rebuild is swallowed.
        /// </summary>
        private void OnSymbolNameGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (_updatingDataGrid) { return; }

            try
            {
                if (e.RowIndex != -1)
                {
                    UpdateGridlinkConfigInfo();
                }
                RaiseCompletedStatusChangedEvent();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A row the user deletes raises no CellValueChanged, so the pair list is rebuilt here.
        /// </summary>
        private void OnSymbolNameGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            UpdateGridlinkConfigInfo();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Handling the event, even with an empty body, stops the grid from showing its default
        /// error dialog. That dialog would otherwise appear, for example, for a saved name that is
        /// not among the current combo items.
        /// </summary>
        private void OnSymbolNameGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void OnDefaultSymbol_Combobox_DataSourceChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Setting index -1 fires SelectedIndexChanged when a selection existed. That handler
        /// stores null, re-enables this button and re-evaluates completion. The next two lines then
        /// disable the button and null the column again, so their order after the index change
        /// matters.
        /// </summary>
        private void OnDeletePIDsymbolPropertyBtn_Click(object sender, EventArgs e)
        {
            _pidSymbolPropCmbBox.SelectedIndex = -1;
            _deletePIDsymbolPropertyBtn.Enabled = false;
            SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn = null;
        }

        /// <summary>
        /// After confirmation, clears the flange class, default symbol, end-type flags and pairs,
        /// both on screen and in the settings, and disables the dependent controls.
        /// </summary>
        private void OnDeleteFlangeClass_Click(object sender, EventArgs e)
        {

            if (ShowYNQuestion(PlantToolsResources.OpposingFlangeDeleteBtnText) == DialogResult.Yes)
            {
                // Clearing the text fires TextChanged, which already stores the empty class name;
                // the next line sets it again directly.
                _flangeClassTB.Text = string.Empty;
                SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName = string.Empty;

                // blank out default symbol combobox
                _defaultsymbol_combobox.SelectedIndex = -1;
                _defaultsymbol_combobox.Enabled = false;
                // Setting index -1 does not store anything, because the combo handler ignores a
                // null selection, so the default is cleared here.
                SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol = null;

                // Clears every Selected and Excepted flag in the cached list and saves the now
                // empty end types.
                ResetEndTypesForFlangesListSelection();
                // Writes the now-cleared flags: the end-type list becomes empty and the except
                // list becomes null.
                FlangeEndTypeLinkConfigInfo();
                _clbEndTypesForFlanges.Enabled = false;
                _lbExceptEndTypesForFlanges.Enabled = false;
                _clbExceptEndTypesForFlanges.Enabled = false;
                //blanks out datagridview columns below
                _symbolNameGridView.Rows.Clear();
                SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Clear();
                _deleteFlangeClassBtn.Enabled = false;
                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Uses the tree's selected node as the flange class; nothing happens without a selection.
        /// With autopipe on, it first resets the default symbol, grid, pairs and end-type flags.
        /// </summary>
        private void OnAddFastenersClassBtn_Click(object sender, EventArgs e)
        {
            if (_flangeClassTreeView.SelectedNode != null)
            {
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    _defaultsymbol_combobox.Enabled = true;
                    _defaultsymbol_combobox.Text = string.Empty;
                    _symbolNameGridView.Enabled = true;
                    _symbolNameGridView.Rows.Clear();
                    SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Clear();
                    _flangeClassTB.Enabled = true;
                    _flangeClassTB.Text = string.Empty;

                    // Only the cached flags and the combo are reset here; the settings' end-type
                    // lists are rewritten the next time FlangeEndTypeLinkConfigInfo runs.
                    ResetEndTypesForFlangesListSelection();
                    _clbEndTypesForFlanges.Enabled = true;
                    _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                    _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                }

                string className = _flangeClassTreeView.SelectedNode.Text;

                // Outside the update flag, TextChanged stores this name in the settings. The two
                // Populate calls below read the class from the settings, so they depend on this
                // assignment coming first. For example, picking node "Flanges" stores "Flanges",
                // and then both combos list that class's derived symbols.
                _flangeClassTB.Text = className;

                if (!string.IsNullOrEmpty(_flangeClassTB.Text))
                {
                    _deleteFlangeClassBtn.Enabled = true;
                }

                PopulateDefaultSymbolCombo(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
                PopulateSymbolNames(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

                RaiseCompletedStatusChangedEvent();
            }
        }

        /// <summary>
        /// Stores the flag and applies the same enable rules as OnEnterWizardPage. Turning autopipe
        /// off disables the editors but keeps every stored value.
        /// </summary>
        private void OnAutopipeEnabledChkBox_CheckedChanged(object sender, EventArgs e)
        {
            SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled = _autopipeEnabledChkBox.Checked;

            if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
            {
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = true;
                _defaultsymbol_combobox.Enabled = true;
                _symbolNameGridView.Enabled = true;
                _flangeClassTB.Enabled = true;
                _pidSymbolPropCmbBox.Enabled = true;
                _addFastenersClassBtn.Enabled = true;

                _clbEndTypesForFlanges.Enabled = true;
                _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;

                if (!string.IsNullOrEmpty(_pidSymbolPropCmbBox.Text))
                {
                    _deletePIDsymbolPropertyBtn.Enabled = true;
                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }

                if (!string.IsNullOrEmpty(_flangeClassTB.Text))
                {
                    _deleteFlangeClassBtn.Enabled = true;
                }
                else
                {
                    _deleteFlangeClassBtn.Enabled = false;
                }

                _useFLEndTypeRadioBtn.Enabled = true;
                _useSymbolEndTypeRadioBtn.Enabled = true;
            }
            else if (!SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
            {
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = false;
                _defaultsymbol_combobox.Enabled = false;
                _symbolNameGridView.Enabled = false;
                _flangeClassTB.Enabled = false;
                _pidSymbolPropCmbBox.Enabled = true;
                _deleteFlangeClassBtn.Enabled = false;
                if (!string.IsNullOrEmpty(_pidSymbolPropCmbBox.Text))
                {
                    _deletePIDsymbolPropertyBtn.Enabled = true;

                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }
                _addFastenersClassBtn.Enabled = false;

                _clbEndTypesForFlanges.Enabled = false;
                _lbExceptEndTypesForFlanges.Enabled = false;
                _clbExceptEndTypesForFlanges.Enabled = false;

                _useFLEndTypeRadioBtn.Enabled = false;
                _useSymbolEndTypeRadioBtn.Enabled = false;
            }

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// While controls are being filled, it only adjusts the delete button and stores nothing.
        /// Otherwise it stores the selected column, or null when the selection is cleared, and
        /// enables the delete button. OnDeletePIDsymbolPropertyBtn_Click disables that button again
        /// afterwards.
        /// </summary>
        private void OnPidSymbolPropCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(_updatingDataGrid)
            {
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    if (!string.IsNullOrEmpty(_pidSymbolPropCmbBox.SelectedText))
                    {
                        _deletePIDsymbolPropertyBtn.Enabled = true;

                    }
                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }
                return;
            }

            if (_pidSymbolPropCmbBox.SelectedItem != null)
            {
                SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn = (string)_pidSymbolPropCmbBox.SelectedItem;
            }
            else
            {
                SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn = null;
            }

            _deletePIDsymbolPropertyBtn.Enabled = true;
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// The box is read-only, so its text changes only from code. Under the update flag only the
        /// delete button follows the text; otherwise the text becomes the stored class name,
        /// including an empty one.
        /// </summary>
        private void OnFlangeClassTB_TextChanged(object sender, EventArgs e)
        {

            if (_updatingDataGrid)
            {
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    if (!string.IsNullOrEmpty(_flangeClassTB.Text))
                    {
                        _deleteFlangeClassBtn.Enabled = true;
                    }
                }
                else
                {
                    _deleteFlangeClassBtn.Enabled = false;
                }
                return;
            }

            SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName = _flangeClassTB.Text;
        }

        /// <summary>
        /// Both radio handlers read the symbol radio, so checking either button stores the same
        /// state and toggles the except controls to match.
        /// </summary>
        private void OnUseSymbolEndTypeRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection = _useSymbolEndTypeRadioBtn.Checked;
            _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
        }

        private void OnUseFLEndTypeRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection = _useSymbolEndTypeRadioBtn.Checked;
            _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
        }
        #endregion

        #region Settings

        /// <summary>
        /// Passes through the shared list of known end conditions that the end-type cache is built
        /// from.
        /// </summary>
        public static List<EndCondition> EndConditions
        {
            get
            {
                return PlantEndConditionConfigurations.EndConditions;
            }
        }


        /// <summary>
        /// Built once. There is one entry per known end condition. Its tooltip is a '|'-separated
        /// text: the description, then the condition name, then the category of the first matching
        /// flag in the order lug, lapped, wafer, flange, special. The Selected and Excepted flags
        /// come from the stored lists, matched without regard to case.
        /// </summary>
        private List<PlantSpecDrivenEndTypesForFlanges> SortedEndTypesForFlangesList
        {
            get
            {
                if (_sortedEndTypesForFlangesList == null)
                {
                    List<PlantSpecDrivenEndTypesForFlanges> list = new List<PlantSpecDrivenEndTypesForFlanges>();
                    List<string> selectedEndConditions = new List<string>();

                    foreach (EndCondition endCondition in EndConditions)
                    {
                        string toolTip = endCondition.Description + "|" +
                            PlantToolsResources.BoltCalculationSetup_EndCondition_Caption + ": " + endCondition.Name;
                        if (endCondition.IsLug)
                        {
                            toolTip += "|" + PlantToolsResources.EndType_LUG_ToolTip;
                        }
                        else if (endCondition.IsLapped)
                        {
                            toolTip += "|" + PlantToolsResources.EndType_LAP_ToolTip;
                        }
                        else if (endCondition.IsWafer)
                        {
                            toolTip += "|" + PlantToolsResources.EndType_WF_ToolTip;
                        }
                        else if (endCondition.IsFlange)
                        {
                            toolTip += "|" + PlantToolsResources.EndType_FL_ToolTip;
                        }
                        else if (endCondition.IsSpecial)
                        {
                            toolTip += "|" + PlantToolsResources.EndType_Special_ToolTip;
                        }

                        bool selected = SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges != null &&
                            SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges.Contains(endCondition.Name, StringComparer.OrdinalIgnoreCase);
                        bool excepted = SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges != null &&
                            SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges.Contains(endCondition.Name, StringComparer.OrdinalIgnoreCase);

                        list.Add(new PlantSpecDrivenEndTypesForFlanges { Value = endCondition.Name, Description = endCondition.Name, ToolTip = toolTip, Selected = selected, Excepted = excepted, EndCondition = endCondition });

                        if (selected)
                        {
                            selectedEndConditions.Add(endCondition.Name);
                        }
                    }

                    // Stored end types that match no known condition get an "unknown" entry so
                    // they are kept and shown rather than dropped. Such entries are always
                    // Selected. An unknown name stored twice gets two entries, because only known
                    // names are tracked in selectedEndConditions.
                    if (SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges != null)
                    {
                        foreach (var item in SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges)
                        {
                            if (!selectedEndConditions.Contains(item, StringComparer.OrdinalIgnoreCase))
                            {
                                string toolTip = PlantToolsResources.IDS_UNKNOWN_MSG +
                                    "|" + PlantToolsResources.BoltCalculationSetup_EndCondition_Caption + ": " + item;

                                bool selected = SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges != null &&
                                    SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges.Contains(item, StringComparer.OrdinalIgnoreCase);
                                bool excepted = SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges != null &&
                                    SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges.Contains(item, StringComparer.OrdinalIgnoreCase);

                                list.Add(new PlantSpecDrivenEndTypesForFlanges { Value = item, Description = item, ToolTip = toolTip, Selected = selected, Excepted = excepted });
                            }
                        }
                    }

                    // Entries that are flange, wafer or lug, plus unknown entries, sort first
                    // because their key is false; all others follow, each group by Value. For
                    // example, A (flange), B (neither) and C (unknown) end up as A, C, B.
                    _sortedEndTypesForFlangesList = list.OrderBy(o => (o.EndCondition != null && !o.EndCondition.IsFlange && !o.EndCondition.IsWafer && !o.EndCondition.IsLug)).ThenBy(o => o.Value).ToList();
                }

                return _sortedEndTypesForFlangesList;
            }
        }

        /// <summary>
        /// Refills the end-type combo from the cache, checking the Selected entries and attaching
        /// each entry as the item's tag, then rebuilds the except list to match.
        /// </summary>
        private void InitEndTypesForFlangesList()
        {
            _clbEndTypesForFlanges.Properties.Items.Clear();

            foreach (var item in SortedEndTypesForFlangesList)
            {
                CheckedListBoxItem ci = new CheckedListBoxItem(item.Value, item.Description, item.Selected ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked, item);
                _clbEndTypesForFlanges.Properties.Items.Add(ci);
            }

            _clbEndTypesForFlanges.Update();
            UpdateExceptEndTypesForFlangesList();
        }

        /// <summary>
        /// Clears both flags on every cached entry and refills both combos, so nothing is checked
        /// afterwards.
        /// </summary>
        private void ResetEndTypesForFlangesListSelection()
        {
            _clbEndTypesForFlanges.Properties.Items.Clear();

            foreach (var item in SortedEndTypesForFlangesList)
            {
                item.Selected = false;
                item.Excepted = false;
                CheckedListBoxItem ci = new CheckedListBoxItem(item.Value, item.Description, item.Selected ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked, item);
                _clbEndTypesForFlanges.Properties.Items.Add(ci);
            }

            _clbEndTypesForFlanges.Update();
            UpdateExceptEndTypesForFlangesList();
        }

        /// <summary>
        /// When the dropdown opens, finds its checked list inside the popup form and checks each
        /// item whose cached entry is Selected. Items are only ever checked here, never unchecked.
        /// </summary>
        private void OnEndTypesForFlanges_Popup(object sender, EventArgs e)
        {
            foreach (CheckedListBoxItem item in ((sender as IPopupControl).PopupWindow as Form).Controls.OfType<PopupContainerControl>().FirstOrDefault().Controls.OfType<CheckedListBoxControl>().FirstOrDefault().Items)
            {
                PlantSpecDrivenEndTypesForFlanges en = SortedEndTypesForFlangesList.FirstOrDefault(o => o.Value.Equals(item.Value));
                if (en != null && en.Selected)
                {
                    item.CheckState = System.Windows.Forms.CheckState.Checked;
                }
            }
        }

        /// <summary>
        /// Runs its body only on the first popup. It captures the internal list box for tooltips
        /// and hooks the popup's OK button, which is where the end-type choice is committed.
        /// </summary>
        private void OnEndTypesForFlanges_BeforePopup(object sender, EventArgs e)
        {
            if (_flangeEndTypeTxtBox_checkedListBoxControl == null)
            {
                _flangeEndTypeTxtBox_checkedListBoxControl = _clbEndTypesForFlanges.InternalListBox;
                _flangeEndTypeTxtBox_checkedListBoxControl.ToolTipController = _toolTipController;

                var i = _clbEndTypesForFlanges.GetPopupEditForm();
                i.OkButton.Click -= OnEndTypesForFlanges_OkButton_Click;
                i.OkButton.Click += OnEndTypesForFlanges_OkButton_Click;
            }
        }

        /// <summary>
        /// Marks every cached entry Selected or not from the combo's checked values. It then
        /// narrows the except list to the selected entries and saves both lists. For example,
        /// checking A and C drops B from the except list. A stale Excepted flag on B stays in the
        /// cache but is no longer saved, since only listed entries are saved.
        /// </summary>
        private void OnEndTypesForFlanges_OkButton_Click(object sender, EventArgs e)
        {
            List<Object> checkedItems = _clbEndTypesForFlanges.Properties.Items.GetCheckedValues();

            foreach (var item in SortedEndTypesForFlangesList)
            {
                item.Selected = checkedItems.Contains(item.Value);
            }

            UpdateExceptEndTypesForFlangesList();

            FlangeEndTypeLinkConfigInfo();
        }

        /// <summary>
        /// Turns the checked values into a sorted, comma-joined string, for example C and A become
        /// "A,C". It returns null when there is no list.
        /// </summary>
        private string GetEndTypesForFlanges_EditString(List<Object> eValue)
        {
            string editString = null;
            if (eValue != null)
            {
                List<string> strList = new List<string>();
                foreach (Object obj in eValue)
                {
                    strList.Add(obj.ToString());
                }
                strList.Sort();
                editString = string.Join(",", strList);
            }

            return editString;
        }

        /// <summary>
        /// A value that is not a List&lt;Object&gt; becomes null, so the display text is then null.
        /// </summary>
        private void OnEndTypesForFlanges_Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.Value != null)
            {
                List<Object> eValue = e.Value as List<Object>;
                e.DisplayText = GetEndTypesForFlanges_EditString(eValue);
            }
        }

        /// <summary>
        /// IsCompleted reads this combo's text, so completion is re-evaluated on every text change.
        /// </summary>
        private void OnEndTypesForFlanges_TextChanged(object sender, EventArgs e)
        {
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Returns an empty list, never null, when nothing is selected.
        /// </summary>
        public List<string> GetSelectedEndTypesForFlanges()
        {
            return SortedEndTypesForFlangesList.Where(o => o.Selected).Select(i => i.Value).ToList();
        }

        /// <summary>
        /// The except choices are limited to the currently selected end types, sorted by Value. The
        /// same entry objects are reused, so Excepted changes made through this list reach the
        /// cache.
        /// </summary>
        private void UpdateExceptEndTypesForFlangesList()
        {
            var selectedEndTypesForFlangesList = SortedEndTypesForFlangesList.Where(o => o.Selected).ToList();
            _sortedExceptEndTypesForFlangesList = new List<PlantSpecDrivenEndTypesForFlanges>(selectedEndTypesForFlangesList.OrderBy(o => o.Value).ToList());

            _clbExceptEndTypesForFlanges.Properties.Items.Clear();

            foreach (var item in _sortedExceptEndTypesForFlangesList)
            {
                CheckedListBoxItem ci = new CheckedListBoxItem(item.Value, item.Description, item.Excepted ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked, item);
                _clbExceptEndTypesForFlanges.Properties.Items.Add(ci);
            }

            _clbExceptEndTypesForFlanges.Update();
        }

        /// <summary>
        /// Like the main popup handler, this checks the items whose entry is Excepted and never
        /// unchecks any.
        /// </summary>
        private void OnExceptEndTypesForFlanges_Popup(object sender, EventArgs e)
        {
            foreach (CheckedListBoxItem item in ((sender as IPopupControl).PopupWindow as Form).Controls.OfType<PopupContainerControl>().FirstOrDefault().Controls.OfType<CheckedListBoxControl>().FirstOrDefault().Items)
            {
                PlantSpecDrivenEndTypesForFlanges en = _sortedExceptEndTypesForFlangesList.FirstOrDefault(o => o.Value.Equals(item.Value));
                if (en != null && en.Excepted)
                {
                    item.CheckState = System.Windows.Forms.CheckState.Checked;
                }
            }
        }


        /// <summary>
        /// First popup only: captures the except list box for tooltips and hooks the OK button that
        /// commits except choices.
        /// </summary>
        private void OnExceptEndTypesForFlanges_BeforePopup(object sender, EventArgs e)
        {
            if (_exceptFlangeEndTypeTxtBox_checkedListBoxControl == null)
            {
                _exceptFlangeEndTypeTxtBox_checkedListBoxControl = _clbExceptEndTypesForFlanges.InternalListBox;
                _exceptFlangeEndTypeTxtBox_checkedListBoxControl.ToolTipController = _toolTipController;

                var i = _clbExceptEndTypesForFlanges.GetPopupEditForm();
                i.OkButton.Click -= OnExceptEndTypesForFlanges_OkButton_Click;
                i.OkButton.Click += OnExceptEndTypesForFlanges_OkButton_Click;
            }
        }

        /// <summary>
        /// Updates Excepted only for entries in the except list, then saves both lists.
        /// </summary>
        private void OnExceptEndTypesForFlanges_OkButton_Click(object sender, EventArgs e)
        {
            List<Object> checkedItems = _clbExceptEndTypesForFlanges.Properties.Items.GetCheckedValues();

            foreach (var item in _sortedExceptEndTypesForFlangesList)
            {
                item.Excepted = checkedItems.Contains(item.Value);
            }

            FlangeEndTypeLinkConfigInfo();
        }


        /// <summary>
        /// Builds the sorted, comma-joined text the same way as the main combo; it returns null
        /// when there is no list.
        /// </summary>
        private string GetExceptEndTypesForFlanges_EditString(List<Object> eValue)
        {
            string editString = null;
            if (eValue != null)
            {
                List<string> strList = new List<string>();
                foreach (Object obj in eValue)
                {
                    strList.Add(obj.ToString());
                }
                strList.Sort();
                editString = string.Join(",", strList);
            }

            return editString;
        }

        /// <summary>
        /// A value that is not a List&lt;Object&gt; becomes null, so the display text is then null.
        /// </summary>
        private void OnExceptEndTypesForFlanges_Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.Value != null)
            {
                List<Object> eValue = e.Value as List<Object>;
                e.DisplayText = GetExceptEndTypesForFlanges_EditString(eValue);
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing is excepted, unlike
        /// GetSelectedEndTypesForFlanges.
        /// </summary>
        public List<string> GetSelectedExceptEndTypesForFlanges()
        {
            List<string> list = _sortedExceptEndTypesForFlangesList.Where(o => o.Excepted).Select(i => i.Value).ToList();
            return (list.Count > 0) ? list : null;
        }

        /// <summary>
        /// Builds a rich tooltip for the end-type item under the mouse in either captured list box.
        /// The entry is looked up in the main cache by the item's text, which also covers except
        /// items because they share entries. The tooltip text is split on '|': the first part
        /// becomes the title and each later part an indented line. For example, "D|Name: X|Flange"
        /// gives title "D" and two lines. HTML text is allowed, so markup in these strings is
        /// interpreted.
        /// </summary>
        private void OnToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if ((_flangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _flangeEndTypeTxtBox_checkedListBoxControl) ||
                (_exceptFlangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _exceptFlangeEndTypeTxtBox_checkedListBoxControl))
            {
                BaseListBoxViewInfo vi = null;

                if (_flangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _flangeEndTypeTxtBox_checkedListBoxControl)
                {
                    vi = _flangeEndTypeTxtBox_checkedListBoxControl.GetViewInfo() as BaseListBoxViewInfo;
                }
                else if (_exceptFlangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _exceptFlangeEndTypeTxtBox_checkedListBoxControl)
                {
                    vi = _exceptFlangeEndTypeTxtBox_checkedListBoxControl.GetViewInfo() as BaseListBoxViewInfo;
                }

                if (vi != null)
                {
                    if (vi.GetItemInfoByPoint(e.ControlMousePosition) is CheckedListBoxViewInfo.CheckedItemInfo info)
                    {
                        object oVal = info.Item;
                        PlantSpecDrivenEndTypesForFlanges value = SortedEndTypesForFlangesList.FirstOrDefault(o => o.Value == oVal.ToString());

                        if (value != null)
                        {
                            String toolTipText = value.ToolTip;
                            if (!String.IsNullOrEmpty(toolTipText))
                            {
                                e.Info = new ToolTipControlInfo { ToolTipType = ToolTipType.SuperTip, Object = info };
                                string[] toolTipTexts = toolTipText.Split('|');
                                SuperToolTip superTip = new SuperToolTip();
                                superTip.AllowHtmlText = DefaultBoolean.True;
                                ToolTipTitleItem titleItem = new ToolTipTitleItem() { Text = toolTipTexts[0] };
                                superTip.Items.Add(titleItem);
                                for (int i = 1; i < toolTipTexts.Length; i++)
                                {
                                    ToolTipItem ti = new ToolTipItem() { LeftIndent = 6, Text = toolTipTexts[i] };
                                    superTip.Items.Add(ti);
                                }
                                e.Info.SuperTip = superTip;
                            }
                        }
                    }
                }
            }
        }
        #endregion Settings

        /// <summary>
        /// The container disposes the tooltip controller, and base disposal handles the child
        /// controls. The language handler is detached through the Disposed event set up in
        /// Initialize.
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
        /// Builds the nested layout: the autopipe row, class tree, label and pair grid in the outer
        /// panel, and the settings column in the second panel. It also attaches every control event
        /// handler except those added in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _tableLayoutPanel1 = new TableLayoutPanel();
            _tableLayoutPanel2 = new TableLayoutPanel();
            _useFLEndTypeRadioBtn = new RadioButton();
            _pidSymbolPropCmbBox = new ComboBox();
            _useSymbolEndTypeRadioBtn = new RadioButton();
            _flangeEndTypeTxtBox = new TextBox();
            _defaultsymbol_combobox = new ComboBox();
            _defaultFlangeLbl = new Label();
            _flangeClassTB = new TextBox();
            _addFastenersClassBtn = new SimpleButton();
            _flangeClassLbl = new Label();
            _deletePIDsymbolPropertyBtn = new SimpleButton();
            _flangeEndTypesLbl = new Label();
            _pidSymbolColumnLbl = new Label();
            _deleteFlangeClassBtn = new SimpleButton();
            _flangeEndTypeQrySpecLbl = new Label();
            _clbEndTypesForFlanges = new CheckedComboBoxEdit();
            _toolTipController = new ToolTipController(components);
            _endTypesTableLayoutPanel = new TableLayoutPanel();
            _lbExceptEndTypesForFlanges = new Label();
            _clbExceptEndTypesForFlanges = new CheckedComboBoxEdit();
            _tableLayoutPanel3 = new TableLayoutPanel();
            _autopipeEnabledChkBox = new CheckBox();
            _enableAutopipeLbl = new Label();
            _symbolNameGridView = new DataGridView();
            _flangeGridCombo = new DataGridViewComboBoxColumn();
            _opposingFlangeGridCombo = new DataGridViewComboBoxColumn();
            _flangeClassTreeView = new TreeView();
            _selectSymbolNameLbl = new Label();
            _tableLayoutPanel1.SuspendLayout();
            _tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_clbEndTypesForFlanges.Properties)).BeginInit();
            _endTypesTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_clbExceptEndTypesForFlanges.Properties)).BeginInit();
            _tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_symbolNameGridView)).BeginInit();
            SuspendLayout();
            // 
            // _tableLayoutPanel1
            // 
            _tableLayoutPanel1.ColumnCount = 2;
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 231F));
            _tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel1.Controls.Add(_tableLayoutPanel2, 1, 0);
            _tableLayoutPanel1.Controls.Add(_tableLayoutPanel3, 0, 0);
            _tableLayoutPanel1.Controls.Add(_symbolNameGridView, 0, 3);
            _tableLayoutPanel1.Controls.Add(_flangeClassTreeView, 0, 1);
            _tableLayoutPanel1.Controls.Add(_selectSymbolNameLbl, 0, 2);
            _tableLayoutPanel1.Dock = DockStyle.Fill;
            _tableLayoutPanel1.Location = new System.Drawing.Point(3, 0);
            _tableLayoutPanel1.Name = "_tableLayoutPanel1";
            _tableLayoutPanel1.RowCount = 4;
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle());
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 16F));
            _tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel1.Size = new System.Drawing.Size(635, 635);
            _tableLayoutPanel1.TabIndex = 1;
            // 
            // _tableLayoutPanel2
            // 
            _tableLayoutPanel2.AutoSize = true;
            _tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel2.ColumnCount = 3;
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32F));
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel2.Controls.Add(_useFLEndTypeRadioBtn, 1, 10);
            _tableLayoutPanel2.Controls.Add(_pidSymbolPropCmbBox, 1, 1);
            _tableLayoutPanel2.Controls.Add(_useSymbolEndTypeRadioBtn, 1, 11);
            _tableLayoutPanel2.Controls.Add(_flangeEndTypeTxtBox, 1, 7);
            _tableLayoutPanel2.Controls.Add(_defaultsymbol_combobox, 1, 5);
            _tableLayoutPanel2.Controls.Add(_defaultFlangeLbl, 1, 4);
            _tableLayoutPanel2.Controls.Add(_flangeClassTB, 1, 3);
            _tableLayoutPanel2.Controls.Add(_addFastenersClassBtn, 0, 3);
            _tableLayoutPanel2.Controls.Add(_flangeClassLbl, 1, 2);
            _tableLayoutPanel2.Controls.Add(_deletePIDsymbolPropertyBtn, 2, 1);
            _tableLayoutPanel2.Controls.Add(_flangeEndTypesLbl, 1, 6);
            _tableLayoutPanel2.Controls.Add(_pidSymbolColumnLbl, 1, 0);
            _tableLayoutPanel2.Controls.Add(_deleteFlangeClassBtn, 2, 3);
            _tableLayoutPanel2.Controls.Add(_flangeEndTypeQrySpecLbl, 1, 9);
            _tableLayoutPanel2.Controls.Add(_clbEndTypesForFlanges, 1, 8);
            _tableLayoutPanel2.Controls.Add(_endTypesTableLayoutPanel, 1, 12);
            _tableLayoutPanel2.Dock = DockStyle.Fill;
            _tableLayoutPanel2.Location = new System.Drawing.Point(231, 0);
            _tableLayoutPanel2.Margin = new Padding(0);
            _tableLayoutPanel2.Name = "_tableLayoutPanel2";
            _tableLayoutPanel2.RowCount = 14;
            _tableLayoutPanel1.SetRowSpan(_tableLayoutPanel2, 2);
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tableLayoutPanel2.RowStyles.Add(new RowStyle());
            _tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel2.Size = new System.Drawing.Size(404, 285);
            _tableLayoutPanel2.TabIndex = 30;
            // 
            // _useFLEndTypeRadioBtn
            // 
            _useFLEndTypeRadioBtn.AutoSize = true;
            _useFLEndTypeRadioBtn.Dock = DockStyle.Fill;
            _useFLEndTypeRadioBtn.Location = new System.Drawing.Point(35, 217);
            _useFLEndTypeRadioBtn.Margin = new Padding(3, 0, 3, 0);
            _useFLEndTypeRadioBtn.Name = "_useFLEndTypeRadioBtn";
            _useFLEndTypeRadioBtn.Padding = new Padding(0, 0, 10, 0);
            _useFLEndTypeRadioBtn.Size = new System.Drawing.Size(329, 20);
            _useFLEndTypeRadioBtn.TabIndex = 0;
            _useFLEndTypeRadioBtn.TabStop = true;
            _useFLEndTypeRadioBtn.Text = "Use \"FL\" end type";
            _useFLEndTypeRadioBtn.UseVisualStyleBackColor = true;
            _useFLEndTypeRadioBtn.CheckedChanged += new EventHandler(OnUseFLEndTypeRadioBtn_CheckedChanged);
            // 
            // _pidSymbolPropCmbBox
            // 
            _pidSymbolPropCmbBox.Dock = DockStyle.Fill;
            _pidSymbolPropCmbBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _pidSymbolPropCmbBox.FormattingEnabled = true;
            _pidSymbolPropCmbBox.Location = new System.Drawing.Point(35, 22);
            _pidSymbolPropCmbBox.Margin = new Padding(3, 1, 3, 3);
            _pidSymbolPropCmbBox.Name = "_pidSymbolPropCmbBox";
            _pidSymbolPropCmbBox.Size = new System.Drawing.Size(329, 21);
            _pidSymbolPropCmbBox.Sorted = true;
            _pidSymbolPropCmbBox.TabIndex = 26;
            _pidSymbolPropCmbBox.SelectedIndexChanged += new EventHandler(OnPidSymbolPropCmbBox_SelectedIndexChanged);
            // 
            // _useSymbolEndTypeRadioBtn
            // 
            _useSymbolEndTypeRadioBtn.AutoSize = true;
            _useSymbolEndTypeRadioBtn.Dock = DockStyle.Fill;
            _useSymbolEndTypeRadioBtn.Location = new System.Drawing.Point(35, 237);
            _useSymbolEndTypeRadioBtn.Margin = new Padding(3, 0, 3, 0);
            _useSymbolEndTypeRadioBtn.Name = "_useSymbolEndTypeRadioBtn";
            _useSymbolEndTypeRadioBtn.Padding = new Padding(0, 0, 10, 0);
            _useSymbolEndTypeRadioBtn.Size = new System.Drawing.Size(329, 20);
            _useSymbolEndTypeRadioBtn.TabIndex = 1;
            _useSymbolEndTypeRadioBtn.TabStop = true;
            _useSymbolEndTypeRadioBtn.Text = "Use symbol end type";
            _useSymbolEndTypeRadioBtn.UseVisualStyleBackColor = true;
            _useSymbolEndTypeRadioBtn.CheckedChanged += new EventHandler(OnUseSymbolEndTypeRadioBtn_CheckedChanged);
            // 
            // _flangeEndTypeTxtBox
            // 
            _flangeEndTypeTxtBox.Dock = DockStyle.Fill;
            _flangeEndTypeTxtBox.Location = new System.Drawing.Point(35, 153);
            _flangeEndTypeTxtBox.Margin = new Padding(3, 0, 3, 3);
            _flangeEndTypeTxtBox.Name = "_flangeEndTypeTxtBox";
            _flangeEndTypeTxtBox.Size = new System.Drawing.Size(329, 20);
            _flangeEndTypeTxtBox.TabIndex = 21;
            _flangeEndTypeTxtBox.Leave += new EventHandler(OnFlangeEndTypeTxtBox_Leave);
            // 
            // _defaultsymbol_combobox
            // 
            _defaultsymbol_combobox.Dock = DockStyle.Fill;
            _defaultsymbol_combobox.DropDownStyle = ComboBoxStyle.DropDownList;
            _defaultsymbol_combobox.FormattingEnabled = true;
            _defaultsymbol_combobox.Location = new System.Drawing.Point(35, 111);
            _defaultsymbol_combobox.Margin = new Padding(3, 0, 3, 3);
            _defaultsymbol_combobox.Name = "_defaultsymbol_combobox";
            _defaultsymbol_combobox.Size = new System.Drawing.Size(329, 21);
            _defaultsymbol_combobox.Sorted = true;
            _defaultsymbol_combobox.TabIndex = 19;
            _defaultsymbol_combobox.SelectedIndexChanged += new EventHandler(OnDefaultSymbol_Combobox_SelectedIndexChanged);
            _defaultsymbol_combobox.DataSourceChanged += new EventHandler(OnDefaultSymbol_Combobox_DataSourceChanged);
            // 
            // _defaultFlangeLbl
            // 
            _defaultFlangeLbl.AutoSize = true;
            _defaultFlangeLbl.Dock = DockStyle.Fill;
            _defaultFlangeLbl.Location = new System.Drawing.Point(35, 98);
            _defaultFlangeLbl.Margin = new Padding(3, 5, 0, 0);
            _defaultFlangeLbl.Name = "_defaultFlangeLbl";
            _defaultFlangeLbl.Size = new System.Drawing.Size(332, 13);
            _defaultFlangeLbl.TabIndex = 18;
            _defaultFlangeLbl.Text = "Default Flange Symbol";
            // 
            // _flangeClassTB
            // 
            _flangeClassTB.Dock = DockStyle.Fill;
            _flangeClassTB.Location = new System.Drawing.Point(35, 67);
            _flangeClassTB.Margin = new Padding(3, 1, 3, 3);
            _flangeClassTB.Name = "_flangeClassTB";
            _flangeClassTB.ReadOnly = true;
            _flangeClassTB.Size = new System.Drawing.Size(329, 20);
            _flangeClassTB.TabIndex = 13;
            _flangeClassTB.TextChanged += new EventHandler(OnFlangeClassTB_TextChanged);
            // 
            // _addFastenersClassBtn
            // 
            _addFastenersClassBtn.Anchor = AnchorStyles.Top;
            _addFastenersClassBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            _addFastenersClassBtn.Location = new System.Drawing.Point(4, 66);
            _addFastenersClassBtn.Margin = new Padding(3, 0, 3, 3);
            _addFastenersClassBtn.Name = "_addFastenersClassBtn";
            _addFastenersClassBtn.Size = new System.Drawing.Size(24, 24);
            _addFastenersClassBtn.TabIndex = 17;
            _addFastenersClassBtn.Text = ">";
            _addFastenersClassBtn.Click += new EventHandler(OnAddFastenersClassBtn_Click);
            // 
            // _flangeClassLbl
            // 
            _flangeClassLbl.AutoSize = true;
            _flangeClassLbl.Dock = DockStyle.Fill;
            _flangeClassLbl.Location = new System.Drawing.Point(35, 53);
            _flangeClassLbl.Margin = new Padding(3, 5, 3, 0);
            _flangeClassLbl.Name = "_flangeClassLbl";
            _flangeClassLbl.Size = new System.Drawing.Size(329, 13);
            _flangeClassLbl.TabIndex = 2;
            _flangeClassLbl.Text = "Flange Class";
            // 
            // _deletePIDsymbolPropertyBtn
            // 
            _deletePIDsymbolPropertyBtn.Dock = DockStyle.Fill;
            _deletePIDsymbolPropertyBtn.Location = new System.Drawing.Point(370, 21);
            _deletePIDsymbolPropertyBtn.Margin = new Padding(3, 0, 10, 3);
            _deletePIDsymbolPropertyBtn.Name = "_deletePIDsymbolPropertyBtn";
            _deletePIDsymbolPropertyBtn.Size = new System.Drawing.Size(24, 24);
            _deletePIDsymbolPropertyBtn.TabIndex = 27;
            _deletePIDsymbolPropertyBtn.Click += new EventHandler(OnDeletePIDsymbolPropertyBtn_Click);
            // 
            // _flangeEndTypesLbl
            // 
            _flangeEndTypesLbl.AutoSize = true;
            _tableLayoutPanel2.SetColumnSpan(_flangeEndTypesLbl, 2);
            _flangeEndTypesLbl.Dock = DockStyle.Fill;
            _flangeEndTypesLbl.Location = new System.Drawing.Point(35, 140);
            _flangeEndTypesLbl.Margin = new Padding(3, 5, 3, 0);
            _flangeEndTypesLbl.Name = "_flangeEndTypesLbl";
            _flangeEndTypesLbl.Size = new System.Drawing.Size(366, 13);
            _flangeEndTypesLbl.TabIndex = 20;
            _flangeEndTypesLbl.Text = "Symbol end types that need a flange:";
            // 
            // _pidSymbolColumnLbl
            // 
            _pidSymbolColumnLbl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _pidSymbolColumnLbl.AutoSize = true;
            _pidSymbolColumnLbl.Location = new System.Drawing.Point(35, 8);
            _pidSymbolColumnLbl.Margin = new Padding(3, 8, 3, 0);
            _pidSymbolColumnLbl.Name = "_pidSymbolColumnLbl";
            _pidSymbolColumnLbl.Size = new System.Drawing.Size(107, 13);
            _pidSymbolColumnLbl.TabIndex = 25;
            _pidSymbolColumnLbl.Text = "P&&ID symbol property";
            // 
            // _deleteFlangeClassBtn
            // 
            _deleteFlangeClassBtn.Dock = DockStyle.Fill;
            _deleteFlangeClassBtn.Location = new System.Drawing.Point(370, 66);
            _deleteFlangeClassBtn.Margin = new Padding(3, 0, 10, 3);
            _deleteFlangeClassBtn.Name = "_deleteFlangeClassBtn";
            _deleteFlangeClassBtn.Size = new System.Drawing.Size(24, 24);
            _deleteFlangeClassBtn.TabIndex = 28;
            _deleteFlangeClassBtn.Click += new EventHandler(OnDeleteFlangeClass_Click);
            // 
            // _flangeEndTypeQrySpecLbl
            // 
            _tableLayoutPanel2.SetColumnSpan(_flangeEndTypeQrySpecLbl, 2);
            _flangeEndTypeQrySpecLbl.Dock = DockStyle.Fill;
            _flangeEndTypeQrySpecLbl.Location = new System.Drawing.Point(35, 204);
            _flangeEndTypeQrySpecLbl.Margin = new Padding(3, 5, 3, 0);
            _flangeEndTypeQrySpecLbl.Name = "_flangeEndTypeQrySpecLbl";
            _flangeEndTypeQrySpecLbl.Size = new System.Drawing.Size(366, 13);
            _flangeEndTypeQrySpecLbl.TabIndex = 29;
            _flangeEndTypeQrySpecLbl.Text = "When selecting flanges from Spec:";
            // 
            // _clbEndTypesForFlanges
            // 
            _clbEndTypesForFlanges.Dock = DockStyle.Fill;
            _clbEndTypesForFlanges.Location = new System.Drawing.Point(35, 176);
            _clbEndTypesForFlanges.Margin = new Padding(3, 0, 3, 3);
            _clbEndTypesForFlanges.Name = "_clbEndTypesForFlanges";
            _clbEndTypesForFlanges.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            _clbEndTypesForFlanges.Size = new System.Drawing.Size(329, 20);
            _clbEndTypesForFlanges.TabIndex = 31;
            _clbEndTypesForFlanges.ToolTipController = _toolTipController;
            // 
            // _toolTipController
            // 
            _toolTipController.GetActiveObjectInfo += new ToolTipControllerGetActiveObjectInfoEventHandler(OnToolTipController_GetActiveObjectInfo);
            // 
            // _endTypesTableLayoutPanel
            // 
            _endTypesTableLayoutPanel.AutoSize = true;
            _endTypesTableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _endTypesTableLayoutPanel.ColumnCount = 3;
            _endTypesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _endTypesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _endTypesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _endTypesTableLayoutPanel.Controls.Add(_lbExceptEndTypesForFlanges, 0, 0);
            _endTypesTableLayoutPanel.Controls.Add(_clbExceptEndTypesForFlanges, 2, 0);
            _endTypesTableLayoutPanel.Dock = DockStyle.Fill;
            _endTypesTableLayoutPanel.Location = new System.Drawing.Point(32, 257);
            _endTypesTableLayoutPanel.Margin = new Padding(0, 0, 0, 3);
            _endTypesTableLayoutPanel.Name = "_endTypesTableLayoutPanel";
            _endTypesTableLayoutPanel.RowCount = 1;
            _endTypesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _endTypesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
            _endTypesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 21F));
            _endTypesTableLayoutPanel.Size = new System.Drawing.Size(335, 21);
            _endTypesTableLayoutPanel.TabIndex = 30;
            // 
            // _lbExceptEndTypesForFlanges
            // 
            _lbExceptEndTypesForFlanges.AutoSize = true;
            _lbExceptEndTypesForFlanges.Dock = DockStyle.Fill;
            _lbExceptEndTypesForFlanges.Location = new System.Drawing.Point(20, 1);
            _lbExceptEndTypesForFlanges.Margin = new Padding(20, 1, 3, 0);
            _lbExceptEndTypesForFlanges.Name = "_lbExceptEndTypesForFlanges";
            _lbExceptEndTypesForFlanges.Size = new System.Drawing.Size(67, 20);
            _lbExceptEndTypesForFlanges.TabIndex = 2;
            _lbExceptEndTypesForFlanges.Text = "Except for ...";
            _lbExceptEndTypesForFlanges.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _clbExceptEndTypesForFlanges
            // 
            _clbExceptEndTypesForFlanges.Dock = DockStyle.Fill;
            _clbExceptEndTypesForFlanges.Location = new System.Drawing.Point(91, 1);
            _clbExceptEndTypesForFlanges.Margin = new Padding(1, 1, 3, 0);
            _clbExceptEndTypesForFlanges.Name = "_clbExceptEndTypesForFlanges";
            _clbExceptEndTypesForFlanges.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
            _clbExceptEndTypesForFlanges.Size = new System.Drawing.Size(241, 20);
            _clbExceptEndTypesForFlanges.TabIndex = 3;
            _clbExceptEndTypesForFlanges.ToolTipController = _toolTipController;
            // 
            // _tableLayoutPanel3
            // 
            _tableLayoutPanel3.ColumnCount = 2;
            _tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel3.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel3.Controls.Add(_autopipeEnabledChkBox, 1, 0);
            _tableLayoutPanel3.Controls.Add(_enableAutopipeLbl, 0, 0);
            _tableLayoutPanel3.Dock = DockStyle.Fill;
            _tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel3.Margin = new Padding(0);
            _tableLayoutPanel3.Name = "_tableLayoutPanel3";
            _tableLayoutPanel3.RowCount = 1;
            _tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel3.Size = new System.Drawing.Size(231, 27);
            _tableLayoutPanel3.TabIndex = 29;
            // 
            // _autopipeEnabledChkBox
            // 
            _autopipeEnabledChkBox.Anchor = AnchorStyles.Left;
            _autopipeEnabledChkBox.AutoSize = true;
            _autopipeEnabledChkBox.Location = new System.Drawing.Point(101, 6);
            _autopipeEnabledChkBox.Name = "_autopipeEnabledChkBox";
            _autopipeEnabledChkBox.Size = new System.Drawing.Size(15, 14);
            _autopipeEnabledChkBox.TabIndex = 30;
            _autopipeEnabledChkBox.UseVisualStyleBackColor = true;
            _autopipeEnabledChkBox.CheckedChanged += new EventHandler(OnAutopipeEnabledChkBox_CheckedChanged);
            // 
            // _enableAutopipeLbl
            // 
            _enableAutopipeLbl.AutoSize = true;
            _enableAutopipeLbl.Dock = DockStyle.Fill;
            _enableAutopipeLbl.Location = new System.Drawing.Point(3, 3);
            _enableAutopipeLbl.Margin = new Padding(3, 3, 10, 0);
            _enableAutopipeLbl.Name = "_enableAutopipeLbl";
            _enableAutopipeLbl.Padding = new Padding(0, 0, 0, 5);
            _enableAutopipeLbl.Size = new System.Drawing.Size(85, 24);
            _enableAutopipeLbl.TabIndex = 31;
            _enableAutopipeLbl.Text = "Enable Autopipe";
            _enableAutopipeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _symbolNameGridView
            // 
            _symbolNameGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _symbolNameGridView.Columns.AddRange(new DataGridViewColumn[] { _flangeGridCombo, _opposingFlangeGridCombo });
            _tableLayoutPanel1.SetColumnSpan(_symbolNameGridView, 3);
            _symbolNameGridView.Dock = DockStyle.Fill;
            _symbolNameGridView.Location = new System.Drawing.Point(3, 304);
            _symbolNameGridView.Name = "_symbolNameGridView";
            _symbolNameGridView.Size = new System.Drawing.Size(629, 328);
            _symbolNameGridView.TabIndex = 11;
            _symbolNameGridView.CellValueChanged += new DataGridViewCellEventHandler(OnSymbolNameGridView_CellValueChanged);
            _symbolNameGridView.DataError += new DataGridViewDataErrorEventHandler(OnSymbolNameGridView_DataError);
            _symbolNameGridView.UserDeletedRow += new DataGridViewRowEventHandler(OnSymbolNameGridView_UserDeletedRow);
            // 
            // _flangeGridCombo
            // 
            _flangeGridCombo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _flangeGridCombo.HeaderText = "Flange";
            _flangeGridCombo.Name = "_flangeGridCombo";
            _flangeGridCombo.Sorted = true;
            // 
            // _opposingFlangeGridCombo
            // 
            _opposingFlangeGridCombo.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _opposingFlangeGridCombo.HeaderText = "Opposing Flange";
            _opposingFlangeGridCombo.Name = "_opposingFlangeGridCombo";
            _opposingFlangeGridCombo.Sorted = true;
            // 
            // _flangeClassTreeView
            // 
            _flangeClassTreeView.Dock = DockStyle.Fill;
            _flangeClassTreeView.Location = new System.Drawing.Point(3, 27);
            _flangeClassTreeView.Margin = new Padding(3, 0, 3, 3);
            _flangeClassTreeView.Name = "_flangeClassTreeView";
            _flangeClassTreeView.Size = new System.Drawing.Size(225, 255);
            _flangeClassTreeView.TabIndex = 0;
            _flangeClassTreeView.BeforeExpand += new TreeViewCancelEventHandler(OnFlangeClassTreeView_BeforeExpand);
            _flangeClassTreeView.AfterSelect += new TreeViewEventHandler(OnFlangeClassTreeView_AfterSelect);
            _flangeClassTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(OnFlangeClassTreeView_NodeMouseClick);
            // 
            // _selectSymbolNameLbl
            // 
            _selectSymbolNameLbl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _selectSymbolNameLbl.AutoSize = true;
            _selectSymbolNameLbl.Location = new System.Drawing.Point(3, 288);
            _selectSymbolNameLbl.Name = "_selectSymbolNameLbl";
            _selectSymbolNameLbl.Size = new System.Drawing.Size(113, 13);
            _selectSymbolNameLbl.TabIndex = 10;
            _selectSymbolNameLbl.Text = "Select Symbol Names:";
            // 
            // WizardPage13_OpposingFlanges
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_tableLayoutPanel1);
            Name = "WizardPage13_OpposingFlanges";
            Padding = new Padding(3, 0, 3, 0);
            Size = new System.Drawing.Size(641, 635);
            _tableLayoutPanel1.ResumeLayout(false);
            _tableLayoutPanel1.PerformLayout();
            _tableLayoutPanel2.ResumeLayout(false);
            _tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_clbEndTypesForFlanges.Properties)).EndInit();
            _endTypesTableLayoutPanel.ResumeLayout(false);
            _endTypesTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_clbExceptEndTypesForFlanges.Properties)).EndInit();
            _tableLayoutPanel3.ResumeLayout(false);
            _tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_symbolNameGridView)).EndInit();
            ResumeLayout(false);
        }
    }
}
