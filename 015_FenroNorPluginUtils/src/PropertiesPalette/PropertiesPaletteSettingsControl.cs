using FenroNor.PlantProjectConfig.Exceptions;
namespace FenroNor.PluginUtils.PropertiesPalette
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using FenroNor.DevExpressUtils;
    using FenroNor.ElriTor;
    using FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using FenroNor.PlantToolsAllModule;
    using FenroNor.PlantToolLogger;

    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.Columns;

    using log4net;

    using FenroNor.PlantToolResources;
    using DevExpress.LookAndFeel;
    using DevExpress.Skins;

    /// <summary>
    /// User control to configure the options for the Properties Palette
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1649:FileMustMatchTypeName", Justification = "Reviewed. Suppression is OK here.")]
    public partial class PropertiesPaletteSettingsControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// The Palette Configuration handler
        /// </summary>
        private PaletteConfigurationBaseHandler _paletteConfigHandler;

        /// <summary>
        /// The reference of the project
        /// </summary>
        private IPlantProject_ _project;

        /// <summary>
        /// The Properties Palette Manager
        /// </summary>
        private IPropertiesPaletteManager _propertiesPaletteMng;

        /// <summary>
        /// Gets logger reference
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertiesPaletteSettingsControl"/> class
        /// </summary>
        public PropertiesPaletteSettingsControl()
        {
            // Unsubscribing first means the handler is attached only once, even if this code runs
            // again for the same instance. The event is static, so it holds a reference to this
            // control until it is removed.
            PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            // This must run before LoadData, because LoadData uses the tree fields that the
            // designer code creates.
            this.InitializeComponent();
            // This only sets tree appearance and group visibility. Classes and configuration are
            // loaded later by Initialize.
            this.LoadData();
        }

        /// <summary>
        /// Method that load the setup data
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleType", Justification = "Reviewed. Suppression is OK here.")]
        public void LoadData()
        {
            // All three trees get the same highlight colours, so switching category does not
            // change how selection looks.
            this.InitTreeOptions(this._tlvClassesPnId);
            this.InitTreeOptions(this._tlvClassesP3d);
            this.InitTreeOptions(this._tlvDrawingProject);

            // If PlantExpressTools are loaded into the AutoCAD process
            this._grpPropertiesPalette.Visible = !AllModuleSettings.IsInsideExe;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value in the cell is restrited
        /// to the list or not
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RestrictValuesToPickList
        {
            get
            {
                return this._restrictCheckBox.Checked;
            }

            set
            {
                this._restrictCheckBox.Checked = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the list of values in the cell is autocompleted
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutocompletePickList
        {
            get
            {
                return this._autocompleteCheckBox.Checked;
            }

            set
            {
                this._autocompleteCheckBox.Checked = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the class name for related properties
        /// should be shown in the Properties Palette.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowClassNameForRelatedProperties
        {
            get
            {
                return this._chkShowClassNameForRelatedProperties.Checked;
            }

            set
            {
                this._chkShowClassNameForRelatedProperties.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the acquisition mode may be changed
        /// while pasting properties into the properties palette.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowChangingAcquisitionModeForPropertiesPasteMode
        {
            get
            {
                return this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Checked;
            }

            set
            {
                this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the amount of rows to be displayed in the selection list
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DropDownRows
        {
            get
            {
                // The designer limits the spin editor to 2..20 with a default of 8.
                // Convert.ToInt32 on a decimal rounds to the nearest integer, with halves going to
                // even.
                return Convert.ToInt32(this._dropDownRowsValue.Value);
            }

            set
            {
                this._dropDownRowsValue.Value = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether PlantExpressTools Properties Palette should be opened on startup
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PET_OpenOnStartUp
        {
            get
            {
                return this._chkPropertiesPaletteOpenOnStartUp.Checked;
            }

            set
            {
                this._chkPropertiesPaletteOpenOnStartUp.Checked = value;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of <see cref="_chkPropertiesPaletteOpenOnStartUp"/>.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnPropertiesPaletteOpenOnStartUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Properties Palette common tab should be shown by default
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowCommonPropertiesByDefault
        {
            get
            {
                return this._chkPropertiesPaletteShowCommon.Checked;
            }

            set
            {
                this._chkPropertiesPaletteShowCommon.Checked = value;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of <see cref="_chkPropertiesPaletteShowCommon"/>.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnPropertiesPaletteShowCommon_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether PlantExpressTools Properties Palette should be shown on double click.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowPETPropertiesPaletteOnDoubleClick
        {
            get
            {
                return this._chkShowPETPropertiesPaletteOnDoubleClick.Checked;
            }

            set
            {
                this._chkShowPETPropertiesPaletteOnDoubleClick.Checked = value;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of <see cref="_chkShowPETPropertiesPaletteOnDoubleClick"/>.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnShowPETPropertiesPaletteOnDoubleClick_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether Acad Properties Palette should be closed on startup
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ACAD_CloseOnStartUp
        {
            get
            {
                return this._chkAcadPropertiesPaletteCloseOnStartUp.Checked;
            }

            set
            {
                this._chkAcadPropertiesPaletteCloseOnStartUp.Checked = value;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of <see cref="_chkAcadPropertiesPaletteCloseOnStartUp"/>.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnAcadPropertiesPaletteCloseOnStartUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the Clean dialog again.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DoNotShowRemoveDialog
        {
            get
            {
                return this._chkCleanDoNotShowDialogAgain.Checked;
            }

            set
            {
                this._chkCleanDoNotShowDialogAgain.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether undefined classes should
        /// be removed or not.
        /// </summary>  
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveUndefinedClass
        {
            get
            {
                return this._chkCleanRemoveUndefinedClasses.Checked;
            }

            set
            {
                this._chkCleanRemoveUndefinedClasses.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether undefined properties should
        /// be removed Or not.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveUndefinedProperty
        {
            get
            {
                return this._chkCleanRemoveUndefinedProperties.Checked;
            }

            set
            {
                this._chkCleanRemoveUndefinedProperties.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether empty tabs should
        /// be removed or not.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveEmptyTab
        {
            get
            {
                return this._chkCleanRemoveEmptyTabs.Checked;
            }

            set
            {
                this._chkCleanRemoveEmptyTabs.Checked = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether empty groups should
        /// be removed or not.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool RemoveEmptyGroup
        {
            get
            {
                return this._chkCleanRemoveEmptyGroups.Checked;
            }

            set
            {
                this._chkCleanRemoveEmptyGroups.Checked = value;
            }
        }

        /// <summary>
        /// Initialize the control
        /// </summary>
        /// <param name="project">Project reference</param>
        /// <param name="propertiesPaletteMng">Properties Palette Manager</param>
        public void Initialize(IPlantProject_ project, IPropertiesPaletteManager propertiesPaletteMng)
        {
            // Captions are set before the null-project check, so the panel is labelled even when
            // no project is open.
            this.Localize();

            // The project is stored even when it is null. PopulateClassesTrees reads this field.
            this._project = project;

            // No project selected.
            if (project == null)
            {
                return;
            }

            // The manager must be assigned before PopulateClassesTrees, because
            // AddP3dConnectorClass calls it.
            this._propertiesPaletteMng = propertiesPaletteMng;

            // Failures in here are swallowed, so the trees may stay empty and the rest of
            // Initialize still runs.
            this.PopulateClassesTrees(this._tlvClassesPnId, this._tlvClassesP3d);

            try
            {
                // If this throws, _paletteConfigHandler stays null. The design controls are still
                // set up below, and the option boxes keep their designer defaults.
                this._paletteConfigHandler = this._propertiesPaletteMng.CreatePaletteConfigurationHandlerForSettings();
            }
            catch (PTException ex)
            {
                // A PTException shows only its message. Any other exception passes the exception
                // object itself to the dialog.
                GenericDialog.ShowError(314, this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(315, this, PlantToolsResources.PropertiesPalette, ex);
                Log.Error(ex.Message, ex);
            }
            
            // This must run before InitializeSelection. Selecting a node shows class designs in
            // these two controls, which need their shared PropertyControls list and their modes
            // set first.
            this.InitializePropertyControls();
            // This selects the first root of each class tree and shows the front tree's design.
            this.InitializeSelection();

            // Without a handler there is nothing to copy into the check boxes. SavePropertiesSetup
            // later skips the save for the same reason.
            if (this._paletteConfigHandler == null)
            {
                return;
            }

            // Update gui based on loaded config
            this.RestrictValuesToPickList = this._paletteConfigHandler.PaletteConfig.RestrictValuesToPickList;
            this.AutocompletePickList = this._paletteConfigHandler.PaletteConfig.AutocompletePickList;
            this.ShowClassNameForRelatedProperties = this._paletteConfigHandler.PaletteConfig.ShowClassNameForRelatedProperties;
            this.AllowChangingAcquisitionModeForPropertiesPasteMode = this._paletteConfigHandler.PaletteConfig.AllowChangingAcquisitionModeForPropertiesPasteMode;
            // The value from the config is written straight into the spin editor, whose range is
            // 2..20.
            this.DropDownRows = this._paletteConfigHandler.PaletteConfig.DropDownRows;
            // The clean options live in the nested CleanDefinition object, not directly on
            // PaletteConfig.
            this.DoNotShowRemoveDialog = this._paletteConfigHandler.PaletteConfig.CleanDefinition.DoNotShowRemoveDialog;
            this.RemoveUndefinedClass = this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveUndefinedClass;
            this.RemoveUndefinedProperty = this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveUndefinedProperty;
            this.RemoveEmptyTab = this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveEmptyTab;
            this.RemoveEmptyGroup = this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveEmptyGroup;
        }

        /// <summary>
        /// Save the Properties Palette setup data
        /// </summary>
        public void SavePropertiesSetup()
        {
            try
            {
                // When no handler exists, because there is no project or creation failed, nothing
                // is written and no error is shown.
                if (this._paletteConfigHandler != null)
                {
                    // These are the same fields, in the same order, that Initialize reads. A
                    // setting added to one method needs adding to the other.
                    this._paletteConfigHandler.PaletteConfig.RestrictValuesToPickList = this.RestrictValuesToPickList;
                    this._paletteConfigHandler.PaletteConfig.AutocompletePickList = this.AutocompletePickList;
                    this._paletteConfigHandler.PaletteConfig.ShowClassNameForRelatedProperties = this.ShowClassNameForRelatedProperties;
                    this._paletteConfigHandler.PaletteConfig.AllowChangingAcquisitionModeForPropertiesPasteMode = this.AllowChangingAcquisitionModeForPropertiesPasteMode;
                    this._paletteConfigHandler.PaletteConfig.DropDownRows = this.DropDownRows;
                    this._paletteConfigHandler.PaletteConfig.CleanDefinition.DoNotShowRemoveDialog = this.DoNotShowRemoveDialog;
                    this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveUndefinedClass = this.RemoveUndefinedClass;
                    this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveUndefinedProperty = this.RemoveUndefinedProperty;
                    this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveEmptyTab = this.RemoveEmptyTab;
                    this._paletteConfigHandler.PaletteConfig.CleanDefinition.RemoveEmptyGroup = this.RemoveEmptyGroup;

                    // The handler carries both these option values and any class layout edited in
                    // _paletteConfigUserControl, so one call persists both.
                    this._propertiesPaletteMng.SaveCurrentProjectPaletteConfiguration(this._paletteConfigHandler);
                }
            }
            catch (Exception ex)
            {
                // Any save failure is reported and logged but not rethrown, so the caller cannot
                // tell that the save failed.
                GenericDialog.ShowError(316, this, PlantToolsResources.PropertiesPalette, ex.Message);
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Localize all controls texts
        /// </summary>
        private void Localize()
        {
            this._grpPropertiesPalette.Text = PlantToolsResources.PropertiesPalette;
            this._chkPropertiesPaletteOpenOnStartUp.Text = PlantToolsResources.PropertiesPalette_PET_OpenOnStartUp;
            this._chkPropertiesPaletteShowCommon.Text = PlantToolsResources.PropertiesPalette_ShowCommonProperties;
            this._chkAcadPropertiesPaletteCloseOnStartUp.Text = PlantToolsResources.PropertiesPalette_ACA_CloseOnStartUp;
            this._chkShowPETPropertiesPaletteOnDoubleClick.Text = PlantToolsResources.PropertiesPalette_ShowOnDoubleClick;
            this._grpPropertiesCategoryDesign.Text = PlantToolsResources.PropertiesPalette_CategoryDesign;
            this._lblCategory.Text = PlantToolsResources.CategoryColon;
            this._drawingProjectRadioButton.Text = PlantToolsResources.DrawingAndProject2;
            this._lblClasses.Text = PlantToolsResources.ClassesColon;
            this._lblAvailableProperties.Text = PlantToolsResources.AvailablePropertiesColon;
            this._lblPaletteSetup.Text = PlantToolsResources.PaletteSetupColon;
            this._grpOthers.Text = PlantToolsResources.Others;
            // The colon is appended here because this resource string has none. The neighbouring
            // labels use resources ending in "Colon".
            this._lblSelectionListBehavior.Text = $"{PlantToolsResources.SelectionListBehaviour}:";
            this._restrictCheckBox.Text = PlantToolsResources.RestrictValuesToSelectionList;
            this._autocompleteCheckBox.Text = PlantToolsResources.Autocomplete;
            this._lblDropDownRows.Text = PlantToolsResources.PropertiesPalette_DropDownRows;
            this._chkShowClassNameForRelatedProperties.Text = PlantToolsResources.PropertiesPalette_ShowClassNameForRelatedProperties;
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Text = PlantToolsResources.PropertiesPalette_AllowChangingAcquisitionModeForPropertiesPasteMode;
            
            // These three captions are fixed strings, not resources, so a language change leaves
            // them as they are.
            this._classesP3dRadioButton.Text = "Plant 3D";
            // The doubled ampersand shows a literal "&" instead of marking a mnemonic key.
            this._classesPnIdRadioButton.Text = "P&&ID";
            this._forceAssignSubclassesToolStripMenuItem.Text = "_force";

            this._grpClean.Text = PlantToolsResources.PropertiesPalette_Clean_Group;
            this._chkCleanDoNotShowDialogAgain.Properties.Caption = PlantToolsResources.PropertiesPalette_Clean_DoNotShowDialogAgain;
            this._chkCleanRemoveUndefinedClasses.Properties.Caption = PlantToolsResources.PropertiesPalette_Clean_RemoveUndefinedClasses;
            this._chkCleanRemoveUndefinedProperties.Properties.Caption = PlantToolsResources.PropertiesPalette_Clean_RemoveUndefinedProperties;
            this._chkCleanRemoveEmptyTabs.Properties.Caption = PlantToolsResources.PropertiesPalette_Clean_RemoveEmptyTabs;
            this._chkCleanRemoveEmptyGroups.Properties.Caption = PlantToolsResources.PropertiesPalette_Clean_RemoveEmptyGroups;
        }

        /// <summary>
        /// Handler to detect changes in the language of PlantTools
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Arguments.</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // This is raised through the static event subscribed in the constructor, so every
            // language switch re-applies all captions.
            this.Localize();
        }

        /// <summary>
        /// Populates the classes in the given tree
        /// </summary>
        /// <param name="pnIdClassesTree">The P&ID classes tree view helper.</param>
        /// <param name="p3dClassesTree">The P3D classes tree view helper.</param>
        private void PopulateClassesTrees(TreeList pnIdClassesTree, TreeList p3dClassesTree)
        {
            try
            {
                // Both calls read this._project, so Initialize must set the project first.
                ClassTreeHandler.PopulateTreeWithPnIdClasses(pnIdClassesTree, this._project, true);
                ClassTreeHandler.PopulateTreeWithP3dClasses(p3dClassesTree, this._project);

                // The connector class is appended as an extra root node after the P3D classes have
                // been populated.
                this.AddP3dConnectorClass(p3dClassesTree);
            }
            catch
            {
                // Ignore errors
            }
        }

        /// <summary>
        /// Method to add the P3D connector class to the given classes tree
        /// </summary>
        /// <param name="treeList">The tree to add the connector class to.</param>
        private void AddP3dConnectorClass(TreeList treeList)
        {
            try
            {
                // When this returns null or throws, the P3D tree simply has no connector node.
                var p3dConnectorClassDef = this._propertiesPaletteMng.CreateP3DConnectorClass();
                if (p3dConnectorClassDef != null)
                {
                    var node = treeList.AppendNode(new object[] { p3dConnectorClassDef.LocalizedDisplayName }, null);
                    // ShowClassDesigns reads the Tag back as an IClassDefinition, so every
                    // selectable node must carry one there.
                    node.Tag = p3dConnectorClassDef;
                }
            }
            catch
            {
                // Ignore errors
            }
        }

        /// <summary>
        /// Method to set the init options
        /// </summary>
        private void InitializePropertyControls()
        {
            // Both controls receive this same list instance, so each can reach the other through
            // it.
            var propertyControls = new System.Collections.Generic.List<IPropertiesControl>
            {
                this._availablePropertiesUserControl,
                this._paletteConfigUserControl,
            };

            this._availablePropertiesUserControl.PropertyControls = propertyControls;
            this._availablePropertiesUserControl.UserCanAddTabs = false;
            this._availablePropertiesUserControl.ShowGroups = false;
            // The available-properties side is the read-only source. Only the palette side may add
            // tabs and show groups.
            this._availablePropertiesUserControl.IsReadOnly = true;

            this._paletteConfigUserControl.PropertyControls = propertyControls;
            this._paletteConfigUserControl.UserCanAddTabs = true;
            this._paletteConfigUserControl.ShowGroups = true;
            this._paletteConfigUserControl.IsReadOnly = false;
        }

        /// <summary>
        /// Method to initialize the selection
        /// </summary>
        private void InitializeSelection()
        {
            // A tree with no nodes is skipped, so an empty class list never gets a selection.
            if (this._tlvClassesPnId.Nodes.Count > 0)
            {
                // Selecting the node raises SelectionChanged, which already shows the class design
                // for this tree.
                this.SelectNode(this._tlvClassesPnId, this._tlvClassesPnId.Nodes[0]);
            }

            if (this._tlvClassesP3d.Nodes.Count > 0)
            {
                this.SelectNode(this._tlvClassesP3d, this._tlvClassesP3d.Nodes[0]);
            }

            // This is needed because only the tree in front decides what the design controls show.
            // The P3D selection above may have replaced the P&ID view.
            this.HandleCategoryChanged();
        }

        /// <summary>
        /// Method to take care of selecting a node
        /// </summary>
        /// <param name="treeList">The tree that holds the node.</param>
        /// <param name="node">The node to select.</param>
        private void SelectNode(TreeList treeList, TreeListNode node)
        {
            treeList.SelectNode(node);
            // Setting both selection and focus means GetSelectedNode finds this node through
            // either of its two lookups.
            treeList.FocusedNode = node;
        }

        /// <summary>
        /// Method to handle changed categoty
        /// </summary>
        private void HandleCategoryChanged()
        {
            var tree = this.BringTreeToFront();
            var selectedNode = this.GetSelectedNode(tree);
            this.ShowClassDesigns(selectedNode);
        }

        /// <summary>
        /// Brings the correct tree to front.
        /// </summary>
        /// <param name="tree">The tree.
        /// If null, tree will be resolved automatically.</param>
        /// <returns>Tree that was brought to front.</returns>
        private TreeList BringTreeToFront(TreeList tree = null)
        {
            if (tree == null)
            {
                // Resolve the tree
                tree = this._classesPnIdRadioButton.Checked ? this._tlvClassesPnId :
                    this._classesP3dRadioButton.Checked ? this._tlvClassesP3d : this._tlvDrawingProject;
            }

            // All three trees are docked Fill in the same panel, so z-order alone decides which
            // one is visible.
            tree.BringToFront();
            return tree;
        }

        /// <summary>
        /// Gets the selected node.
        /// </summary>
        /// <param name="treeList">The tree.
        /// If null, tree will be resolved automatically.</param>
        /// <returns>Selected node or null if not found.</returns>
        private TreeListNode GetSelectedNode(TreeList treeList = null)
        {
            if (treeList == null)
            {
                treeList = this.BringTreeToFront();
            }

            // Find the selected node
            var treeListSelection = treeList.Selection;
            TreeListNode selectedNode = null;
            // The lookup order is the first selected node, then the focused node, then the first
            // root node.
            if (treeListSelection != null && treeListSelection.Count > 0)
            {
                selectedNode = treeListSelection[0];
            }

            // No node selected
            if (selectedNode == null)
            {
                // Select the default node
                selectedNode = treeList.FocusedNode;
                if (selectedNode == null)
                {
                    selectedNode = treeList.Nodes[0];
                }
            }

            return selectedNode;
        }

        /// <summary>
        /// Show properties controls inside groupbox
        /// </summary>
        /// <param name="node">Seleced node</param>
        private void ShowClassDesigns(TreeListNode node)
        {
            try
            {
                ClassConfiguration paletteConfigurationResolvedClassConfiguration = null;
                ClassConfiguration availablePropertiesClassConfiguration = null;
                var selectedCategory = this.GetSelectedCategory();

                // When the node is null or its Tag is not a class definition, both configurations
                // stay null, which clears the two property controls.
                var classDef = node?.Tag as FenroNor.ElriTor.IClassDefinition;
                if (classDef != null)
                {
                    if (this._paletteConfigHandler != null)
                    {
                        // This is skipped when the handler is null, so the palette side gets a
                        // null configuration while the available side is still filled.
                        paletteConfigurationResolvedClassConfiguration = this._paletteConfigHandler.GetResolvedClassConfiguration(selectedCategory, classDef.Name);
                    }

                    availablePropertiesClassConfiguration = this._propertiesPaletteMng.GetAvailableClassSettings(selectedCategory, classDef.Name);
                }

                // The available-properties side gets no handler because it is read-only and has
                // nothing to save into.
                this._availablePropertiesUserControl.SetClassConfiguration(null, selectedCategory, availablePropertiesClassConfiguration, null);
                this._paletteConfigUserControl.SetClassConfiguration(this._paletteConfigHandler, selectedCategory, paletteConfigurationResolvedClassConfiguration, null);
            }
            catch (Exception)
            {
                // Ignore errors
            }
        }

        /// <summary>
        /// Method to get the selected category based on the classes radio button selection
        /// </summary>
        /// <returns>The selected category</returns>
        private PaletteConfigurationCategory GetSelectedCategory()
        {
            if (this._classesPnIdRadioButton.Checked)
            {
                return PaletteConfigurationCategory.PnId;
            }
            else if (this._classesP3dRadioButton.Checked)
            {
                return PaletteConfigurationCategory.P3d;
            }
            else
            {
                // The drawing category applies whenever neither class radio button is checked.
                return PaletteConfigurationCategory.DrawingProject;
            }
        }

        /// <summary>
        /// Handler. Selection of node changed on class tree.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The arguments.</param>
        private void OnClassesTreeView_SelectionChanged(object sender, EventArgs e)
        {
            // If the sender is not a TreeList, GetSelectedNode falls back to the tree currently in
            // front.
            var tree = sender as TreeList;
            var selectedNode = this.GetSelectedNode(tree);
            this.ShowClassDesigns(selectedNode);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the category radio buttons.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event args.</param>
        private void OnClassesRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            var radioButton = sender as CheckEdit;
            // The radio group raises CheckedChanged for both the button being unchecked and the
            // one being checked. Acting only on the checked one refreshes the view once per
            // switch.
            if (radioButton != null && radioButton.Checked)
            {
                this.HandleCategoryChanged();
            }
        }

        /// <summary>
        /// Sets some basic class tree options.
        /// </summary>
        /// <param name="classesTree">The classes tree to set the options on.</param>
        private void InitTreeOptions(TreeList classesTree)
        {
            var skin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            // The colour comes from the current skin, so it follows the look and feel active when
            // the trees are set up.
            Color color = skin.Colors.GetColor("Highlight");

            // Use highlight-color for focused row
            classesTree.Appearance.FocusedRow.BackColor = color;
            classesTree.Appearance.FocusedRow.Options.UseBackColor = true;

            // Use highlight-color for non-focused rows
            classesTree.Appearance.HideSelectionRow.BackColor = color;
            // HideSelectionRow keeps the selected row highlighted after the tree loses focus, for
            // example when the user moves on to the property controls.
            classesTree.Appearance.HideSelectionRow.Options.UseBackColor = true;

            // Use highlight-color for focused cell
            classesTree.Appearance.FocusedCell.BackColor = color;
            classesTree.Appearance.FocusedCell.Options.UseBackColor = true;
        }

        /// <summary>
        /// The <see cref="EnableLockedMode"/> method locks <see cref="PropertiesPaletteSettingsControl"/>'s controls.
        /// </summary>
        public void EnableLockedMode()
        {
            this._chkPropertiesPaletteOpenOnStartUp.Enabled = false;
            this._chkPropertiesPaletteShowCommon.Enabled = false;
            this._chkAcadPropertiesPaletteCloseOnStartUp.Enabled = false;
            this._chkShowPETPropertiesPaletteOnDoubleClick.Enabled = false;
            this._classesPnIdRadioButton.Enabled = false;
            this._classesP3dRadioButton.Enabled = false;
            this._drawingProjectRadioButton.Enabled = false;
            this._tlvClassesPnId.Enabled = false;
            this._restrictCheckBox.Enabled = false;
            this._autocompleteCheckBox.Enabled = false;
            this._dropDownRowsValue.Enabled = false;
            this._chkShowClassNameForRelatedProperties.Enabled = false;
            this._chkAllowChangingAcquisitionModeForPropertiesPasteMode.Enabled = false;
            this._availablePropertiesUserControl.Enabled = false;
            this._paletteConfigUserControl.Enabled = false;
            this._chkCleanDoNotShowDialogAgain.Enabled = false;
            this._chkCleanRemoveUndefinedClasses.Enabled = false;
            this._chkCleanRemoveUndefinedProperties.Enabled = false;
            this._chkCleanRemoveEmptyTabs.Enabled = false;
            this._chkCleanRemoveEmptyGroups.Enabled = false;

            // Disabling the child controls is not enough on its own. Each one also switches its
            // own internal parts into locked mode.
            this._availablePropertiesUserControl.EnableLockedMode();
            this._paletteConfigUserControl.EnableLockedMode();
        }
    }
}
