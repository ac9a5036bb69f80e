/*
 * Edits the opposing-flange part of SpecDrivenConfig.OpposingFlangesSettings: whether Autopipe is
 * enabled, the P&ID symbol column, a flange class picked from a lazily loaded class-definition
 * tree, the default flange symbol, a grid pairing each flange symbol with an opposing one, and two
 * checked drop-downs for the end types that need a flange and the exceptions to them.
 * OnEnterWizardPage first sets which controls are enabled and then reloads each control from the
 * configuration in a fixed order. Most control event handlers write user edits straight back into
 * the same settings object and raise RaiseCompletedStatusChangedEvent so the wizard rereads
 * IsCompleted. The _updatingDataGrid flag is raised around some programmatic refills so that
 * handlers fired during them do not write the configuration back. Both end-type drop-downs work on
 * one cached list of entry objects whose Selected and Excepted flags are the working state.
 */
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon.Utils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using log4net;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    internal partial class WizardPage13_OpposingFlanges : LinkConfigWizardPage
    {
        #region Update

        // Not all changes will cause the wizard to update all of the UI.
        // _updatingDataGrid discerns the pathways that should update the UI (when false) from those that are a result of the UI updating itself (when true).
        // _updatingDataGrid is false (not being updated) by default.
        bool _updatingDataGrid = false;
        #endregion // Fields

        /// <summary>
        /// Resolved through LogHelper on every access rather than kept in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #region EndTypesForFlanges

        /// <summary>
        /// Known end conditions; SortedEndTypesForFlangesList builds one entry per item from this
        /// list the first time it is read.
        /// </summary>
        public static List<EndCondition> EndConditions => PlantEndConditionConfigurations.EndConditions;
        
        /// <summary>
        /// Backing cache for SortedEndTypesForFlangesList; it is assigned only inside that getter,
        /// so after the first read the same entry objects, with their Selected and Excepted flags,
        /// live as long as the page.
        /// </summary>
        List<PlantSpecDrivenEndTypesForFlanges> _sortedEndTypesForFlangesList;
        /// <summary>
        /// Internal list box of _clbEndTypesForFlanges, captured on the first BeforePopup; while it
        /// is null no tooltips are shown for that drop-down and its OK button is not yet hooked.
        /// </summary>
        private CheckedListBoxControl _flangeEndTypeTxtBox_checkedListBoxControl;

        /// <summary>
        /// On first read, builds one entry per known end condition plus one per configured end-type
        /// name that matches no known condition, takes Selected and Excepted from the saved
        /// configuration, and sorts the result for display.
        /// </summary>
        List<PlantSpecDrivenEndTypesForFlanges> SortedEndTypesForFlangesList
        {
            get
            {
                // The null test is the only build trigger; later reads return the same list, which
                // is why UpdateFlangeEndsFromConfig redraws from these entries rather than from
                // the configuration.
                if (_sortedEndTypesForFlangesList == null)
                {
                    // _all collects every entry before sorting; _endConditionNamesAdded keeps only
                    // the names of known conditions that are selected, for the pass over the
                    // configured names below.
                    List<PlantSpecDrivenEndTypesForFlanges> _all = new List<PlantSpecDrivenEndTypesForFlanges>();
                    List < string > _endConditionNamesAdded = new List<string>();

                    // Generate and configure from all the known end types (PlantEndConditionConfigurations.EndConditions)
                    foreach (EndCondition endCondition in EndConditions)
                    {
                        // The tooltip is a pipe-separated string: the first segment becomes the
                        // title and each later segment an indented line in
                        // OnToolTipController_GetActiveObjectInfo, e.g. a flange condition yields
                        // its description, then the caption with its name, then the FL hint.
                        string _tooltip = $"{endCondition.Description}" +
                            $"|{PlantToolsResources.BoltCalculationSetup_EndCondition_Caption}: {endCondition.Name}";
                        // Only the first matching classification in this chain adds a hint line,
                        // so a condition flagged both as lug and as flange shows only the lug
                        // hint.
                        if (endCondition.IsLug) 
                            _tooltip = _tooltip + $"|{PlantToolsResources.EndType_LUG_ToolTip}";
                        else if (endCondition.IsLapped) 
                            _tooltip = _tooltip + $"|{PlantToolsResources.EndType_LAP_ToolTip}";
                        else if (endCondition.IsWafer) 
                            _tooltip = _tooltip + $"|{PlantToolsResources.EndType_WF_ToolTip}";
                        else if (endCondition.IsFlange) 
                            _tooltip = _tooltip + $"|{PlantToolsResources.EndType_FL_ToolTip}";
                        else if (endCondition.IsSpecial) 
                            _tooltip = _tooltip + $"|{PlantToolsResources.EndType_Special_ToolTip}";

                        // Matching is case-insensitive, and a null configured list means no
                        // condition is selected.
                        bool _valSelected = (SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges != null)
                            && (SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges.Contains(endCondition.Name, StringComparer.OrdinalIgnoreCase));
                        // Excepted is read independently of Selected, so the configuration can
                        // hold an exception for a name that is not selected.
                        bool _valExcepted = (SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges != null)
                            && (SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges.Contains(endCondition.Name, StringComparer.OrdinalIgnoreCase));

                        // Value and Description are both the condition name; EndCondition is kept
                        // so the sort below can group flange, wafer and lug conditions.
                        _all.Add(new PlantSpecDrivenEndTypesForFlanges()
                        {
                            Value = endCondition.Name,
                            Description = endCondition.Name,
                            ToolTip = _tooltip,
                            Selected = _valSelected,
                            Excepted = _valExcepted,
                            EndCondition = endCondition
                        });

                        // Only selected names are recorded, and any configured name that matches a
                        // known condition is selected by construction, so the next pass picks out
                        // exactly the configured names with no known condition.
                        if(_valSelected == true)
                        {
                            _endConditionNamesAdded.Add(endCondition.Name);
                        }
                    }

                    // Find any obsolete end types in the SpecDrivenConfig list that are actually defined 
                    // and missing as "end types" (existing PlantEndConditionConfigurations.EndConditions):
                    if (SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges != null)
                    {
                        // Each configured name with no known match becomes an entry with a null
                        // EndCondition and the unknown-message tooltip; this loop records nothing
                        // in _endConditionNamesAdded, so a name repeated in the configuration
                        // yields one entry per occurrence.
                        foreach (string endTypeForFlangesName in SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges)
                        {
                            if (_endConditionNamesAdded.Contains(endTypeForFlangesName, StringComparer.OrdinalIgnoreCase) == false)
                            {
                                string _tooltip = $"{PlantToolsResources.IDS_UNKNOWN_MSG}" + $"|{PlantToolsResources.BoltCalculationSetup_EndCondition_Caption}: {endTypeForFlangesName}";
                                // Always true here, since the name was read from this same list;
                                // Excepted is still looked up in the exception list.
                                bool _valSelected = (SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges != null)
                                    && (SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges.Contains(endTypeForFlangesName, StringComparer.OrdinalIgnoreCase));
                                bool _valExcepted = (SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges != null)
                                    && (SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges.Contains(endTypeForFlangesName, StringComparer.OrdinalIgnoreCase));

                                // This should be the ONLY place it should be EQUAL to NULL
                                _all.Add(new PlantSpecDrivenEndTypesForFlanges()
                                {
                                    Value = endTypeForFlangesName,
                                    Description = endTypeForFlangesName,
                                    ToolTip = _tooltip,
                                    Selected = _valSelected,
                                    Excepted = _valExcepted,
                                    EndCondition = null
                                });
                            }
                        }
                    }

                    // the flange, wafer, lug and unknown end types first...then sorted by value
                    _sortedEndTypesForFlangesList =
                        _all
                        .OrderBy(o => o.EndCondition != null && o.EndCondition?.IsFlange != true && o.EndCondition?.IsWafer != true && o.EndCondition?.IsLug != true)
                        .ThenBy(o => o.Value)
                        .ToList();
                }

                // The sort key is false, and so first, for entries with no EndCondition or with a
                // flange, wafer or lug condition, and names are ordered within each group; e.g. a
                // flange condition F1, an unknown U1 and a plain condition A1 come out as F1, U1,
                // A1.
                return _sortedEndTypesForFlangesList;
            }
        }

        /// <summary>
        /// Internal list box of _clbExceptEndTypesForFlanges, captured on its first BeforePopup for
        /// tooltips and OK-button hooking, in the same way as the field for the main drop-down.
        /// </summary>
        private CheckedListBoxControl _exceptFlangeEndTypeTxtBox_checkedListBoxControl;
        /// <summary>
        /// Exception choices, rebuilt by UpdateExceptEndTypesForFlangesList from the currently
        /// selected entries; it holds the same objects as SortedEndTypesForFlangesList, so setting
        /// Excepted here changes those entries, and it stays null until that method first runs.
        /// </summary>
        List<PlantSpecDrivenEndTypesForFlanges> _sortedExceptEndTypesForFlangesList;


        #endregion // EndTypesForFlanges

        #region Construction

        /// <summary>
        /// Constructor without a wizard; it runs the same Initialize as the wizard-bound
        /// constructor below.
        /// </summary>
        public WizardPage13_OpposingFlanges()
        {
            Initialize();
        }

        /// <summary>
        /// Creates a new <see cref="WizardPage13_OpposingFlanges"/> object associated with the given
        /// <see cref="LinkConfigWizard"/>.
        /// </summary>
        /// <param name="wizard">The <see cref="LinkConfigWizard"/> that owns this def file<see
        /// cref="WizardPage13_OpposingFlanges"/>.</param>
        public WizardPage13_OpposingFlanges(LinkConfigWizard wizard) : base(wizard)
        {
            // Initialize runs only after the base constructor has been given the wizard.
            Initialize();
        }

        /// <summary>
        /// Intiializes a newly created <see cref="WizardPage13_OpposingFlanges"/> object.
        /// </summary>
        internal void Initialize()
        {
            // Removing the handler before adding it keeps a single subscription even if Initialize
            // runs more than once; the event is reached through the type, so the subscription
            // keeps a reference to this page.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Controls are created here, so every step below that touches them must come after
            // this call.
            InitializeComponent();

            SkinColorHelper.ApplySkinColors(this);

            #region Flange EndType Selected List
            /* The checked list component replaces the _flangeEndTypeTxtBox, which is disabled and hidden.
             * This is because the ToolTips really only work for the check list box
             *
             * Thus, we try to make the check list box act/load like the text box */
            _clbEndTypesForFlanges.Enabled = true;
            _clbEndTypesForFlanges.Visible = true;
            _flangeEndTypeTxtBox.Enabled = false;
            _flangeEndTypeTxtBox.Visible = false;

            // With a List edit value, the editor's value is a List<object> of checked values,
            // which is what the CustomDisplayText handler casts e.Value to.
            _clbEndTypesForFlanges.Properties.EditValueType = EditValueTypeCollection.List;
            // The remove-then-add pairs here and below keep each handler attached once.
            _clbEndTypesForFlanges.Properties.CustomDisplayText -= OnEndTypesForFlanges_Properties_CustomDisplayText;
            _clbEndTypesForFlanges.Properties.CustomDisplayText += OnEndTypesForFlanges_Properties_CustomDisplayText;
            _clbEndTypesForFlanges.BeforePopup -= OnEndTypesForFlanges_BeforePopup;
            _clbEndTypesForFlanges.BeforePopup += OnEndTypesForFlanges_BeforePopup;
            _clbEndTypesForFlanges.Popup -= OnEndTypesForFlanges_Popup;
            _clbEndTypesForFlanges.Popup += OnEndTypesForFlanges_Popup;

            #endregion // Flange EndType Selected List

            #region Flange Except EndType List
            // The exception label and drop-down are shown here; whether they are enabled is
            // decided later from UseSymbolEndTypesForFlangeSelection.
            _lbExceptEndTypesForFlanges.Enabled = true;
            _lbExceptEndTypesForFlanges.Visible = true;
            _clbExceptEndTypesForFlanges.Enabled = true;
            _clbExceptEndTypesForFlanges.Visible = true;
            _clbExceptEndTypesForFlanges.Properties.EditValueType = EditValueTypeCollection.List;
            _clbExceptEndTypesForFlanges.Properties.CustomDisplayText -= OnExceptEndTypesForFlanges_Properties_CustomDisplayText;
            _clbExceptEndTypesForFlanges.Properties.CustomDisplayText += OnExceptEndTypesForFlanges_Properties_CustomDisplayText;
            _clbExceptEndTypesForFlanges.BeforePopup -= OnExceptEndTypesForFlanges_BeforePopup;
            _clbExceptEndTypesForFlanges.BeforePopup += OnExceptEndTypesForFlanges_BeforePopup;
            _clbExceptEndTypesForFlanges.Popup -= OnExceptEndTypesForFlanges_Popup;
            _clbExceptEndTypesForFlanges.Popup += OnExceptEndTypesForFlanges_Popup;

            #endregion // Flange Except EndType List

            // Gives both delete buttons their image.
            SetVisualStyle();

            // Replaces the designer texts with resource strings; OnCurrentLanguageChanged calls it
            // again when the language changes.
            Localize();
        }
        #endregion // Construction

        #region Public Properties
        /// <summary>
        /// The title under which this wizard page appears.
        /// </summary>
        public override string PageName { get { return PlantToolsResources.OpposingFlanges_PageName; } }

        /// <summary>
        /// The description of the current def file to be displayed.
        /// </summary>
        public override string PageDescription { get { return PlantToolsResources.OpposingFlanges_Description; } }

        /// <summary>
        /// Gets the title of the current def file.
        /// </summary>
        public override string PageTitle { get { return Wizard.WizardName + " (" + PlantToolsResources.SpecDriven + ")"; } }

        /// <summary>
        /// Whether or not this def file is completed.
        /// </summary>
        /// <value> True if this def file is completed, otherwise false. </value>
        public override bool IsCompleted
        {
            // With Autopipe disabled the page is always complete. With it enabled, two pairs must
            // each be both filled or both empty: the flange class name with the P&ID symbol
            // column, and the default flange symbol with the end-types drop-down text; e.g. a
            // class name without a symbol column gives false, and neither set gives true.
            get
            {   
                if(SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled == true)
                {

                    if ((!String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName) && String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn)) 
                        || (String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName) && !String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn))
                    )
                    {
                        return false;
                    }

                    // This pair reads the drop-down's Text rather than the configuration, so it
                    // follows what the control shows, which CustomDisplayText builds from the
                    // checked values.
                    if ((!String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol) && String.IsNullOrEmpty(_clbEndTypesForFlanges.Text))
                        || (String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol) && !String.IsNullOrEmpty(_clbEndTypesForFlanges.Text))
                            )
                    {
                        return false;
                    }

                }

                return true;
            }
        }
        #endregion // Public Properties

        #region Public Methods
        /// <summary>
        /// Implements to populate fields and settings with project data,
        /// and set the UI to reflect what's selected.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            //disable delete button when needed
            _deleteFlangeClassBtn.Enabled = false;
            // Both delete buttons start disabled and are re-enabled below only when their combo or
            // text box already shows a value; the enabling below largely repeats
            // OnAutopipeEnabledChkBox_CheckedChanged.
            _deletePIDsymbolPropertyBtn.Enabled = false;

            //enable all UI if true
            if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled == true)
            {
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = true;
                _defaultsymbol_combobox.Enabled = true;
                _symbolNameGridView.Enabled = true;
                _flangeClassTB.Enabled = true;
                _pidSymbolPropCmbBox.Enabled = true;
                _clbEndTypesForFlanges.Enabled = true;
                // The exception controls are usable only when flanges are chosen by symbol end
                // type.
                _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection; ;
                _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                _addFastenersClassBtn.Enabled = true;

                // This reads the combo before UpdatePidSymbolComboBox refills it below, and that
                // refill disables the delete button again before restoring the selection.
                if (!String.IsNullOrEmpty(_pidSymbolPropCmbBox.Text))
                {
                   _deletePIDsymbolPropertyBtn.Enabled = true;
                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }

                if (!String.IsNullOrEmpty(_flangeClassTB.Text))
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
            // Make the page grey if it is false
            else if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled == false)
            {
                // With Autopipe off only the checkbox and the P&ID symbol combo, and possibly its
                // delete button, stay enabled.
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = false;
                _defaultsymbol_combobox.Enabled = false;
                _symbolNameGridView.Enabled = false; 
                _flangeClassTB.Enabled = false;
                _pidSymbolPropCmbBox.Enabled = true;
                _deleteFlangeClassBtn.Enabled = false;

                if (!String.IsNullOrEmpty(_pidSymbolPropCmbBox.SelectedText))
                {
                    _deletePIDsymbolPropertyBtn.Enabled = true;
                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }

                _clbEndTypesForFlanges.Enabled = false;
                _lbExceptEndTypesForFlanges.Enabled = false;
                _clbExceptEndTypesForFlanges.Enabled= false;
                _addFastenersClassBtn.Enabled = false; // if the checkbox is greyed out.       
                _useFLEndTypeRadioBtn.Enabled = false;
                _useSymbolEndTypeRadioBtn.Enabled = false;
            }

            // Reload order: checkbox, P&ID symbol combo, class tree with class name and symbol
            // lists, tree selection, end-type drop-downs, radio buttons, then the completion
            // check. Setting the checkbox raises its CheckedChanged handler only if the state
            // changes, and that handler redoes the enabling above.
            UpdateAutopipeEnabled();
            // Restoring the combo selection here raises its SelectedIndexChanged handler outside
            // _updatingDataGrid, which writes the same column name back, enables the delete button
            // and raises the completion event.
            UpdatePidSymbolComboBox();
            // Sets _flangeClassTB.Text outside _updatingDataGrid, so OnFlangeClassTB_TextChanged
            // writes the same class name back to the configuration.
            PopulateClassTree();
            // Runs under _updatingDataGrid, selects the saved class in the tree, loading nodes as
            // needed, and refills the symbol lists a second time.
            UpdateClassesTreeView();
            // Redraws both end-type drop-downs from the cached entries.
            UpdateFlangeEndsFromConfig();
            // Radio buttons whose state changes raise their handlers, which write
            // UseSymbolEndTypesForFlangeSelection back.
            UpdateSpecFlangeEndTypeSelection();
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Implements to ensure that all the data entered in this wizard page is valid.
        /// </summary>
        public override bool OnLeaveWizardPage()
        {

            // Leaving is never refused here; whether the page may be left is reported through
            // IsCompleted.
            return true;
        }

        #endregion // Public Methods

        /// <summary>
        /// Shows a yes/no question titled with the LinkConfigurations resource;
        /// OnDeleteFlangeClass_Click acts only on DialogResult.Yes.
        /// </summary>
        private DialogResult ShowYNQuestion(string msg)
        {
            return GenericDialog.ShowYNQuestion(824, this
                , PlantToolsResources.LinkConfigurations, msg);
        }

        /// <summary>
        /// Swaps between the stored and displayed forms of the no-opposing-flange choice in both
        /// directions: a stored "None" is shown as " None" with a leading space, and a chosen "
        /// None" is stored as "None". Other names pass through unchanged, and the opposing-flange
        /// column gets the displayed form as its first item.
        /// </summary>
        private Dictionary<string, string> _specialNaming = new Dictionary<string, string>
        {
            { "None", " None" },
            { " None", "None" }
        };

        #region UI Events

        private void SetVisualStyle()
        {
            _deletePIDsymbolPropertyBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White); ;
            _deleteFlangeClassBtn.ImageOptions.Image = SkinColorHelper.MakeTransparentImage(PlantToolsResources.DeleteImage, Color.White); ;
        }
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

        /// <summary>
        /// Reapplies the resource texts; subscribed to the language event in Initialize.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }

        /// <summary>
        /// Populates class tree with the class names that are derived from the root class definition
        /// </summary>
        private void PopulateClassTree()
        {

            // Check if the project is null to avoid NullReferenceException
            if (Wizard.Project == null)
                return;

            // The tree is rebuilt on every page entry, so an earlier selection and expansion are
            // lost; UpdateClassesTreeView reselects the saved class afterwards.
            _flangeClassTreeView.Nodes.Clear();
            IClassDefinition rootClassDefinition = null;
            rootClassDefinition = Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();

            if (rootClassDefinition != null)
            {
                // Each class derived from the root becomes a top-level node, and ExploreNode loads
                // its direct children at once so the node can be expanded; deeper levels are
                // loaded on demand.
                foreach (IClassDefinition clsDef in rootClassDefinition.GetDerivedClasses())
                {
                    TreeNode node = CreateClassTreeNode(clsDef);
                    _flangeClassTreeView.Nodes.Add(node);
                    ExploreNode(node);
                }
            }

            // The saved class is pushed into the controls only when Autopipe is enabled.
            if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName)
                && SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled) 
            {

                _flangeClassTB.Text = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                _deleteFlangeClassBtn.Enabled = true;
                // Both symbol lists are filled from the classes derived from the saved flange
                // class.
                PopulateDefaultSymbolCombo(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
                PopulateSymbolNames(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

                _flangeClassTreeView.Enabled = true;
                _defaultsymbol_combobox.Enabled = true;
                _symbolNameGridView.Enabled = true;
                _flangeClassTB.Enabled = true;              
            }
        }

        /// <summary>
        /// Based on SpecDrivenOpposingFlangesSettings, select the associated flange in the treeview.
        /// </summary>
        private void UpdateClassesTreeView()
        {
            // _updatingDataGrid is raised for the whole method so the text-changed and grid
            // handlers fired by the assignments below only adjust buttons; the finally lowers it
            // on every exit, including the early return and a swallowed exception.
            try
            {
                //pause the update
                _updatingDataGrid = true;

                if (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
                {
                    return;
                }
                string className = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                // FindNode loads child nodes as it searches, so a class deep in the hierarchy
                // becomes selectable here; a class that is not found leaves the selection
                // unchanged.
                TreeNode node = FindNode(_flangeClassTreeView.Nodes, className);

                if (node != null)
                {
                    _flangeClassTreeView.SelectedNode = node;
                }

                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled && !String.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
                {
                    // Repeats what PopulateClassTree did, but under the flag, so the class name is
                    // not written again.
                    _flangeClassTB.Text = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                    _deleteFlangeClassBtn.Enabled = true;
                    PopulateDefaultSymbolCombo(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
                    // The symbol lists are refilled here only when saved pairs exist.
                    if (SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count > 0)
                    {
                        PopulateSymbolNames(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while locating or filling is ignored, and the page stays as far as
                // it got.
                return;
            }
            finally
            {
                _updatingDataGrid = false;
            }

        }

        /// <summary>
        /// Populates the combobox for the Flange Grid and PipeWizard Grid
        /// </summary>
        /// <param name="selectedNode"></param>
        private void PopulateSymbolNames(string selectedNode)
        {

            // Both grid columns are rebuilt; the opposing column also offers the displayed none
            // choice first.
            _flangeGridCombo.Items.Clear();
            _opposingFlangeGridCombo.Items.Clear();
            _opposingFlangeGridCombo.Items.Add(_specialNaming["None"]);

            IClassDefinition clsDef = null;

            if (!string.IsNullOrEmpty(selectedNode))
            {
                
                // The class is looked up by name; an empty name or an unknown class leaves the
                // columns with only the none choice.
                clsDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(selectedNode);

                // Populate grid
                if (clsDef != null)
                {
                    // Each derived class contributes the text after its first underscore, taken
                    // from GraphicalStyleName when that starts with L_ or R_, otherwise from Name
                    // when that does; e.g. L_ABC and R_ABC both give ABC, which is listed once.
                    // Classes matching neither prefix add nothing.
                    foreach (IClassDefinition childClsDef in clsDef.GetDerivedClasses())
                    {
                        string symbolName;
                        if (childClsDef.GraphicalStyleName.ToString().StartsWith("L_"))
                        {
                            symbolName = childClsDef.GraphicalStyleName.ToString().Substring(childClsDef.GraphicalStyleName.ToString()
                                .IndexOf("_") + 1);
                            // Names are added to both columns together, so this test skips a name
                            // already offered.
                            if (!(_opposingFlangeGridCombo.Items.Contains(symbolName) && _flangeGridCombo.Items.Contains(symbolName)))
                            {
                                _flangeGridCombo.Items.Add(symbolName);
                                _opposingFlangeGridCombo.Items.Add(symbolName);
                            }
                          
                        }
                        else if (childClsDef.GraphicalStyleName.ToString().StartsWith("R_"))
                        {
                            symbolName = childClsDef.GraphicalStyleName.ToString().Substring(childClsDef.GraphicalStyleName.ToString()
                                .IndexOf("_") + 1);
                            if (!(_opposingFlangeGridCombo.Items.Contains(symbolName) && _flangeGridCombo.Items.Contains(symbolName)))
                            {
                                _flangeGridCombo.Items.Add(symbolName);
                                _opposingFlangeGridCombo.Items.Add(symbolName);
                            }

                        }
                        else if (childClsDef.Name.ToString().StartsWith("L_"))
                        {
                            symbolName = childClsDef.Name.ToString().Substring(childClsDef.Name.ToString().IndexOf("_")
                                + 1);
                            if (!(_opposingFlangeGridCombo.Items.Contains(symbolName) && _flangeGridCombo.Items.Contains(symbolName)))
                            {
                                _flangeGridCombo.Items.Add(symbolName);
                                _opposingFlangeGridCombo.Items.Add(symbolName);
                            }

                        }
                        else if (childClsDef.Name.ToString().StartsWith("R_"))
                        {
                            symbolName = childClsDef.Name.ToString().Substring(childClsDef.Name.ToString().IndexOf("_")
                                + 1);
                            if (!(_opposingFlangeGridCombo.Items.Contains(symbolName) && _flangeGridCombo.Items.Contains(symbolName)))
                            {
                                _flangeGridCombo.Items.Add(symbolName);
                                _opposingFlangeGridCombo.Items.Add(symbolName);
                            }

                        }
                            
                    }
                }
            }

            // With no class name saved but pairs present, the grid rows are left untouched.
            if (string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName) && SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count > 0)
            {
                return;
            }

            // Without a class definition the grid is disabled and keeps whatever rows it has.
            if (clsDef == null)
            {
                _symbolNameGridView.Enabled = false;
                return;
            }

            // Update grid from existing link config info
            if (Wizard.ExternalDataSource == null) return;

            // _updatingDataGrid keeps OnSymbolNameGridView_CellValueChanged from rebuilding
            // OppositeFlanges from a half-filled grid while rows are added.
            try
            {
                _updatingDataGrid = true;
                // With no saved pairs the existing rows are kept rather than cleared.
                if (SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count != 0)
                {
                    _symbolNameGridView.Rows.Clear();
                    foreach (SpecDrivenConfig.OppositeFlangeInfo flangeInfo in SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges)
                    {
                        // Rows.Add returns the new row's index, which is used to fetch the row.
                        DataGridViewRow row = _symbolNameGridView.Rows[_symbolNameGridView.Rows.Add()];
                        // Tag keeps the saved pair the row was built from;
                        // UpdateGridlinkConfigInfo builds new pair objects from the cell values
                        // instead.
                        row.Tag = flangeInfo;
                        // ContainsKey throws on a null key, so a null name is passed through as is.
                        string flangeSelected = flangeInfo.SymbolName != null && _specialNaming.ContainsKey(flangeInfo.SymbolName) ? _specialNaming[flangeInfo.SymbolName] : flangeInfo.SymbolName;
                        row.Cells[_flangeGridCombo.Name].Value = flangeSelected;
                        string autopipeSymbolName = flangeInfo.AutopipeSymbolName != null && _specialNaming.ContainsKey(flangeInfo.AutopipeSymbolName) ? _specialNaming[flangeInfo.AutopipeSymbolName] : flangeInfo.AutopipeSymbolName;
                        // Values assigned here need not be among the column's items; the grid
                        // reports such mismatches through DataError, and the empty handler on this
                        // page keeps the grid's default error dialog from appearing.
                        row.Cells[_opposingFlangeGridCombo.Name].Value = autopipeSymbolName;
                    }

                }
            }
            finally
            {
                _updatingDataGrid = false;
            }
        }

        /// <summary>
        /// Populates the default symbol combobox based on what is selected in the tree
        /// </summary>
        /// <param name="selectednode"></param>
        private void PopulateDefaultSymbolCombo(string selectednode)
        {
            // Clearing the items leaves no selection, but the selection handler ignores a null
            // item, so DefaultFlangeSymbol in the configuration survives the refill.
            _defaultsymbol_combobox.Items.Clear();
            IClassDefinition clsDef = null;

            if (!string.IsNullOrEmpty(selectednode))
            {

                clsDef = Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(selectednode);

                // Populate grid
                if (clsDef != null)
                {
                    foreach (IClassDefinition childClsDef in clsDef.GetDerivedClasses())
                    {
                        string symbolName;
                        // Same naming rule as PopulateSymbolNames with the L_ and R_ tests
                        // combined: a GraphicalStyleName of R_ABC adds ABC once.
                        if (childClsDef.GraphicalStyleName.ToString().StartsWith("L_") || childClsDef.GraphicalStyleName.ToString().StartsWith("R_"))
                        {
                            symbolName = childClsDef.GraphicalStyleName.ToString().Substring(childClsDef.GraphicalStyleName.ToString()
                                .IndexOf("_") + 1);
                            if (!(_defaultsymbol_combobox.Items.Contains(symbolName)))
                            {
                                _defaultsymbol_combobox.Items.Add(symbolName);
                            }
                        }
                        else if (childClsDef.Name.ToString().StartsWith("L_") || childClsDef.Name.ToString().StartsWith("R_"))
                        {
                            symbolName = childClsDef.Name.ToString().Substring(childClsDef.Name.ToString().IndexOf("_")
                            + 1);

                            if (!(_defaultsymbol_combobox.Items.Contains(symbolName)))
                            {
                                _defaultsymbol_combobox.Items.Add(symbolName);
                            }    
                        }
                    }
                }


                // The saved default is selected again when the rebuilt list allows it, which
                // raises the selection handler and stores the same name; any exception from this
                // is ignored.
                try
                {
                    if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol))
                    {
                        _defaultsymbol_combobox.SelectedItem = SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol;
                    }
                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// Writes both end-type lists to the configuration: the selected names as a list that is
        /// empty rather than null when nothing is checked, and the exceptions as null when none are
        /// checked. It needs _sortedExceptEndTypesForFlangesList to have been built.
        /// </summary>
        private void FlangeEndTypeLinkConfigInfo()
        {
            SpecDrivenConfig.OpposingFlangesSettings.EndTypesForFlanges = GetSelectedEndTypesForFlanges();
            SpecDrivenConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges = GetSelectedExceptEndTypesForFlanges();
        }

        /// <summary>
        /// Rebuilds OppositeFlanges from every grid row instead of patching one pair, so the grid's
        /// row order becomes the stored order.
        /// </summary>
        private void UpdateGridlinkConfigInfo()
        {
            SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Clear();

            foreach (DataGridViewRow gridRow in _symbolNameGridView.Rows)
            {
                // Rows with both cells empty, such as the grid's blank new-row line, are skipped;
                // a row with only one cell filled is stored with the other name null.
                if (gridRow.Cells[_flangeGridCombo.Name].Value != null || gridRow.Cells[_opposingFlangeGridCombo.Name].Value != null)
                {
                    SpecDrivenConfig.OppositeFlangeInfo newFlangeInfo = new SpecDrivenConfig.OppositeFlangeInfo();
                    if(gridRow.Cells[_flangeGridCombo.Name].Value != null)
                    {
                        string flangeSelected = (string)gridRow.Cells[_flangeGridCombo.Name].Value;
                        // Translated through _specialNaming, so the displayed none choice is
                        // stored in its saved form.
                        string selected = _specialNaming.ContainsKey(flangeSelected) ? _specialNaming[flangeSelected] : flangeSelected;
                        newFlangeInfo.SymbolName = selected;
                    }
                    if (gridRow.Cells[_opposingFlangeGridCombo.Name].Value != null)
                    {
                        string opposingSelected = (string)gridRow.Cells[_opposingFlangeGridCombo.Name].Value;
                        string selected = _specialNaming.ContainsKey(opposingSelected) ? _specialNaming[opposingSelected] : opposingSelected;
                        newFlangeInfo.AutopipeSymbolName = selected;
                    }
                    SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Add(newFlangeInfo);
                }
            }
        }

        /// <summary>
        /// Restore the _symbolNameGridView from the OppositeFlanges List
        /// </summary>
        private void UpdateGridFromLinkConfig()
        {
            // Like the refill at the end of PopulateSymbolNames, but gated on the wizard's
            // LinkConfigClassDefinition instead of the flange class.
            if (Wizard.LinkConfigClassDefinition == null)
            {
                _symbolNameGridView.Enabled = false;
                return;
            }

            // Update grid from existing link config info
            if (Wizard.ExternalDataSource == null) return;

            try
            {
                _updatingDataGrid = true;
                if (SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Count != 0)
                {
                    _symbolNameGridView.Rows.Clear();
                    foreach (SpecDrivenConfig.OppositeFlangeInfo flangeInfo in SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges)
                    {
                        DataGridViewRow row = _symbolNameGridView.Rows[_symbolNameGridView.Rows.Add()];
                        row.Tag = flangeInfo;
                        // Both stored names must be non-null here, because Dictionary.ContainsKey
                        // throws on a null key.
                        string selected = _specialNaming.ContainsKey(flangeInfo.SymbolName) ? _specialNaming[flangeInfo.SymbolName] : flangeInfo.SymbolName;
                        row.Cells[_flangeGridCombo.Name].Value = selected;
                        string autopipeSymbolName = _specialNaming.ContainsKey(flangeInfo.AutopipeSymbolName) ? _specialNaming[flangeInfo.AutopipeSymbolName] : flangeInfo.AutopipeSymbolName;

                        row.Cells[_opposingFlangeGridCombo.Name].Value = autopipeSymbolName;
                    }

                }
            }
            finally
            {
                _updatingDataGrid = false;
            }
        }

        /// <summary>
        /// Retrieves the labelpropname from the external columns based on the PIDSymbolColumn and adds to the PIDSymbolPropCmbBox
        /// </summary>
        private void UpdatePidSymbolComboBox()
        {
            // Offers each key of UsedExternalColumns; the bool value of each pair is not
            // consulted.
            _pidSymbolPropCmbBox.Items.Clear();

            foreach (KeyValuePair<string, bool> kvp in SpecDrivenConfig.ExternalTableSettings.UsedExternalColumns)
            {
                _pidSymbolPropCmbBox.Items.Add(kvp.Key);
            }

            _pidSymbolPropCmbBox.Sorted = true;
            // The delete button starts disabled; restoring the selection below re-enables it
            // through OnPidSymbolPropCmbBox_SelectedIndexChanged.
            _deletePIDsymbolPropertyBtn.Enabled = false;

            // A saved column that is no longer in UsedExternalColumns is not selected, and the
            // configuration keeps the old name.
            if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn) && _pidSymbolPropCmbBox.Items.Contains(SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn))
            {
                _pidSymbolPropCmbBox.SelectedItem = SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn;
            }
        }

        /// <summary>
        /// Updates the Selected flange checked list.
        /// </summary>
        private void UpdateFlangeEndsFromConfig()
        {
            // The entries' flags come from the configuration only when the cached list was first
            // built; this just redraws both drop-downs from them.
            InitEndTypesForFlangesList();
        }

        /// <summary>
        /// Use Flange End Types Selected = use Checkbox radio buttion
        //  End Types based on Symbol = Use radio button - Make Except Flange End Types clickable - 
        //  Exccept Flange End Types based on Symbol = Check Checkbox
        /// </summary>
        private void UpdateSpecFlangeEndTypeSelection()
        {
            // Each assignment that changes a radio button raises its CheckedChanged handler, which
            // writes UseSymbolEndTypesForFlangeSelection from the symbol radio button.
            _useFLEndTypeRadioBtn.Checked= !SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _useSymbolEndTypeRadioBtn.Checked = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            // The exception controls follow symbol mode, as in the radio handlers.
            _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;    
        }

        /// <summary>
        /// Expands the tree to the selected class name
        /// </summary>
        public void BeforeExpandTree()
        {
            // Find the node that matches the LinkConfigClassDefinition
            if (!string.IsNullOrEmpty(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName))
            {
                // Requires a selected node; this changes the node's Name key, not its shown text,
                // then expands it and colours it blue.
                _flangeClassTreeView.SelectedNode.Name = SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName;
                _flangeClassTreeView.SelectedNode.Expand();
                _flangeClassTreeView.SelectedNode.BackColor = Color.Blue;
            }
        }

        /// <summary>
        /// Updates the Autopipeenabled checkbox
        /// </summary>
        private void UpdateAutopipeEnabled()
        {
            // Raises OnAutopipeEnabledChkBox_CheckedChanged only when this changes the check
            // state.
            _autopipeEnabledChkBox.Checked = SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled;
        }

        /// <summary>
        /// Searches for the specific node by className
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            // Checks the given nodes first by their class-definition Name with an exact,
            // case-sensitive comparison, then descends into each node's subtree in turn, loading
            // children through ExploreNode as it goes. Returns the first match or null; an
            // unmatched name loads the whole hierarchy.
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is IClassDefinition nodeClsDef && nodeClsDef.Name == className)
                {
                    return node;
                }
            }

            foreach (TreeNode node in nodes)
            {
                ExploreNode(node);
                TreeNode foundNode = FindNode(node.Nodes, className);
                if (foundNode != null)
                {
                    return foundNode;
                }
            }
            return null;
        }
        /// <summary>
        /// Updates the treeview based on the user's node/symbol selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFlangeClassTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Loads the children of each child about to be shown so they get an expand glyph;
            // children at level 3 or deeper are not loaded here and cannot be expanded from the
            // tree unless FindNode has already loaded them.
            foreach (TreeNode node in e.Node.Nodes)
            {
                if (node.Level < 3) ExploreNode(node);
            }

            RaiseCompletedStatusChangedEvent();
        }
        /// <summary>
        /// Selecting a node stores nothing; a class is taken only when _addFastenersClassBtn is
        /// clicked.
        /// </summary>
        private void OnFlangeClassTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //Do Nothing
        }

        private void OnFlangeClassTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        /// <summary>
        /// Text is the class name, which OnAddFastenersClassBtn_Click stores; Tag holds the
        /// definition that FindNode and ExploreNode read.
        /// </summary>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            TreeNode node = new TreeNode(clsDef.Name)
            { Tag = clsDef };

            return node;
        }

        /// <summary>
        /// Adds one level of children from the tagged definition; a node that already has children,
        /// or whose tag is not a class definition, is left alone, so repeated calls do not
        /// duplicate nodes.
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            if (node.Nodes.Count > 0) return;
            IClassDefinition item = node.Tag as IClassDefinition;

            if (item != null)
            {
                foreach (IClassDefinition clsDef in item.GetDerivedClasses())
                {
                    node.Nodes.Add(CreateClassTreeNode(clsDef));
                }
            }
        }

        /// <summary>
        /// Update the class name and symbol combobox info when user change the default symbol combobox selected text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDefaultSymbol_Combobox_SelectedIndexChanged(object sender, EventArgs e)
        {

            // A null selection, as after clearing the items or setting the index to -1, leaves
            // DefaultFlangeSymbol unchanged; OnDeleteFlangeClass_Click clears it explicitly.
            if (_defaultsymbol_combobox.SelectedItem != null)
            {
                SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol = _defaultsymbol_combobox.SelectedItem.ToString();
            }

        }

        /// <summary>
        /// Stores the flange end types in the link config when the text box loses focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFlangeEndTypeTxtBox_Leave(object sender, EventArgs e)
        {
            // Initialize disables and hides this text box, so end types are normally saved by the
            // drop-downs' OK handlers instead.
            if (_updatingDataGrid)
            {
                return;
            }

            FlangeEndTypeLinkConfigInfo();
            RaiseCompletedStatusChangedEvent();
        }


        /// <summary>
        /// No row headers so no need to adjust for those.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSymbolNameGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skipped during programmatic refills so half-filled rows are not written to
            // OppositeFlanges.
            if (_updatingDataGrid)
            {
                return;
            }

            // Any failure while rebuilding is ignored, and the completion event is then not raised
            // for this change.
            try
            {
                // RowIndex -1 is the header row, which holds no pair.
                if (e.RowIndex != -1)
                {
                    UpdateGridlinkConfigInfo();
                    
                }
               RaiseCompletedStatusChangedEvent(); //Check if the wizard can go next...
            }
            catch(Exception  ) 
            {
                //Do nothing
            }


        }

        /// <summary>
        /// When the user deletes a selected row, update the grid config info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSymbolNameGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {      
            // Only user deletions raise this event; code calling Rows.Clear clears OppositeFlanges
            // itself, as OnDeleteFlangeClass_Click does.
            UpdateGridlinkConfigInfo();
            RaiseCompletedStatusChangedEvent(); //Check if the wizard can go next...
        }

        /// <summary>
        /// Ignores data errors in the grid.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSymbolNameGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void OnDefaultSymbol_Combobox_DataSourceChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes the pidsymbol property to be used
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeletePIDsymbolPropertyBtn_Click(object sender, EventArgs e)
        {
            // Setting the index to -1 raises OnPidSymbolPropCmbBox_SelectedIndexChanged, which
            // stores a null column and enables the delete button; the next two lines run after it
            // so the button ends disabled and the column null.
            _pidSymbolPropCmbBox.SelectedIndex = -1;
            _deletePIDsymbolPropertyBtn.Enabled = false;
            SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn = null;

        }

        /// <summary>
        /// Deletes the class names, resets default flanges symbol and grid config info
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeleteFlangeClass_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user answers Yes.
            bool isConfirmed = ShowYNQuestion(PlantToolsResources.OpposingFlangeDeleteBtnText) == DialogResult.Yes;
            if (isConfirmed == true) 
            {
                // Emptying the text box already stores an empty class name through
                // OnFlangeClassTB_TextChanged; the assignment below sets the same value.
                _flangeClassTB.Text = string.Empty;
                SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName = string.Empty;

                // The selection handler ignores a null item, so the default symbol has to be
                // cleared in the configuration explicitly.
                _defaultsymbol_combobox.SelectedIndex = -1;
                _defaultsymbol_combobox.Enabled = false;
                SpecDrivenConfig.OpposingFlangesSettings.DefaultFlangeSymbol = null;

                // Clears Selected and Excepted on all cached entries and redraws both drop-downs,
                // then writes an empty selected list and a null exception list.
                ResetEndTypesForFlangesListSelection();
                FlangeEndTypeLinkConfigInfo();
                _clbEndTypesForFlanges.Enabled = false;
                _lbExceptEndTypesForFlanges.Enabled = false;
                _clbExceptEndTypesForFlanges.Enabled = false;
                // Rows.Clear raises no UserDeletedRow, so OppositeFlanges is cleared directly.
                _symbolNameGridView.Rows.Clear();
                SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Clear();
                _deleteFlangeClassBtn.Enabled = false;

                RaiseCompletedStatusChangedEvent();
            }
        }


        /// <summary>
        /// Adds and shows the fastener class name in the TextBox, updates the grid with Autopipe Symbol and Flange Symbol comboboxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddFastenersClassBtn_Click(object sender, EventArgs e)
        {

            // Without a selected node the click does nothing.
            if (_flangeClassTreeView.SelectedNode != null)
            {
                // Enable the 'default symbol combobox'
                if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    // With Autopipe enabled the previous class's grid pairs and end-type choices
                    // are discarded, but DefaultFlangeSymbol is kept and selected again below if
                    // the new class offers it.
                    _defaultsymbol_combobox.Enabled = true;
                    _defaultsymbol_combobox.Text = string.Empty;

                    _symbolNameGridView.Enabled = true;
                    _symbolNameGridView.Rows.Clear();
                    SpecDrivenConfig.OpposingFlangesSettings.OppositeFlanges.Clear();

                    _flangeClassTB.Enabled = true;
                    _flangeClassTB.Text = string.Empty;

                    ResetEndTypesForFlangesListSelection();
                    _clbEndTypesForFlanges.Enabled = true;
                    _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                    _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                }

                // Displays the fastener class name in the textbox
                string selectedFlangeClassSymbol = _flangeClassTreeView.SelectedNode.Text;
                // Setting the text raises OnFlangeClassTB_TextChanged, which stores the node's
                // class name in FlangesClassName; the two refills below read that setting, so they
                // depend on this assignment coming first. E.g. choosing node X fills both symbol
                // lists from the classes derived from X.
                _flangeClassTB.Text = selectedFlangeClassSymbol;
                if (!String.IsNullOrEmpty(_flangeClassTB.Text))
                {
                    _deleteFlangeClassBtn.Enabled = true;
                }
                PopulateDefaultSymbolCombo(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);              //updates the default symbol combobox for the new class.
                PopulateSymbolNames(SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName);

                RaiseCompletedStatusChangedEvent();

            }

        }

        /// <summary>
        /// Enables/disables UI when checkbox for autopipe is checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAutopipeEnabledChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The configuration follows the checkbox first, then the controls are enabled to
            // match; the same enabling runs on page entry.
            SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled = _autopipeEnabledChkBox.Checked;
            if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled == true)
            {
                _autopipeEnabledChkBox.Enabled = true;
                _flangeClassTreeView.Enabled = true;
                _defaultsymbol_combobox.Enabled = true;
                _symbolNameGridView.Enabled = true;
                _flangeClassTB.Enabled = true;
                _pidSymbolPropCmbBox.Enabled = true;
                _addFastenersClassBtn.Enabled = true;

                _clbEndTypesForFlanges.Enabled = true;
                // The exception controls stay disabled unless flanges are chosen by symbol end
                // type.
                _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;

                if (!String.IsNullOrEmpty(_pidSymbolPropCmbBox.Text))
                {
                    _deletePIDsymbolPropertyBtn.Enabled = true;
                }
                else
                {
                    _deletePIDsymbolPropertyBtn.Enabled = false;
                }

                if (!String.IsNullOrEmpty(_flangeClassTB.Text))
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
            else if (SpecDrivenConfig.OpposingFlangesSettings.AutoPipeEnabled == false)
            {
                // The checkbox and the P&ID symbol combo stay usable with Autopipe off; everything
                // tied to the flange class is disabled.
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

                _addFastenersClassBtn.Enabled = false; // if the checkbox is greyed out.
                _clbEndTypesForFlanges.Enabled = false;
                _lbExceptEndTypesForFlanges.Enabled= false;
                _clbExceptEndTypesForFlanges.Enabled = false;
                _useFLEndTypeRadioBtn.Enabled = false;
                _useSymbolEndTypeRadioBtn.Enabled = false;
            }

            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Updates the link config settings when a new selection is chosen from the dropdown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPidSymbolPropCmbBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // During a programmatic refill only the delete button is adjusted and the
            // configuration is left alone.
            if (_updatingDataGrid)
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

            // A cleared selection stores null; the button is enabled either way, and
            // OnDeletePIDsymbolPropertyBtn_Click disables it again after clearing.
            if (_pidSymbolPropCmbBox.SelectedItem != null)
            {
                SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn = _pidSymbolPropCmbBox.SelectedItem as string;
            }
            else
            {
                SpecDrivenConfig.OpposingFlangesSettings.PIDSymbolColumn = null;
            }
            _deletePIDsymbolPropertyBtn.Enabled = true;
            RaiseCompletedStatusChangedEvent();
            
        }

        private void OnFlangeClassTB_TextChanged(object sender, EventArgs e)
        {
            // During refills only the delete button is adjusted.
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
            
            // Any other text change, including the assignments in OnAddFastenersClassBtn_Click,
            // PopulateClassTree and OnDeleteFlangeClass_Click, stores the text as the flange class
            // name; an empty text stores an empty name.
            SpecDrivenConfig.OpposingFlangesSettings.FlangesClassName = _flangeClassTB.Text;
        }

        private void OnUseSymbolEndTypeRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Both radio handlers read the symbol radio button, so whichever one fires, the
            // setting equals that button's state; exceptions apply only in symbol mode.
            SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection = _useSymbolEndTypeRadioBtn.Checked;
            _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
        }

        private void OnUseFLEndTypeRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Reads the symbol radio button, not this one, and so stores the same value as the
            // other handler.
            SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection = _useSymbolEndTypeRadioBtn.Checked;
            _lbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
            _clbExceptEndTypesForFlanges.Enabled = SpecDrivenConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
        }


        #endregion // UI Events

        #region EndTypesForFlanges
        /// <summary>
        /// Each entry becomes an item whose value is the name, text the description, check state
        /// from Selected and tag the entry itself; the exception list is then derived from the
        /// selected entries.
        /// </summary>
        private void InitEndTypesForFlangesList()
        {
            _clbEndTypesForFlanges.Properties.Items.Clear();

            foreach (PlantSpecDrivenEndTypesForFlanges col in SortedEndTypesForFlangesList)
            {
                CheckedListBoxItem chkItem = new CheckedListBoxItem(col.Value, col.Description, col.Selected ? CheckState.Checked : CheckState.Unchecked, col);
                _clbEndTypesForFlanges.Properties.Items.Add(chkItem);
            }
            _clbEndTypesForFlanges.Update();

            UpdateExceptEndTypesForFlangesList();
        }
        /// <summary>
        /// Clears the flags on the shared entries, which also clears the exceptions because the
        /// exception list holds the same objects, then redraws both drop-downs. The configuration
        /// is untouched until FlangeEndTypeLinkConfigInfo runs.
        /// </summary>
        private void ResetEndTypesForFlangesListSelection()
        {
            _clbEndTypesForFlanges.Properties.Items.Clear();

            foreach (PlantSpecDrivenEndTypesForFlanges col in SortedEndTypesForFlangesList)
            {

                col.Selected = false;
                col.Excepted = false;
                CheckedListBoxItem chkItem = new CheckedListBoxItem(col.Value, col.Description, col.Selected ? CheckState.Checked : CheckState.Unchecked, col);
                _clbEndTypesForFlanges.Properties.Items.Add(chkItem);
            }
            _clbEndTypesForFlanges.Update();

            UpdateExceptEndTypesForFlangesList();
        }

        /// <summary>
        /// Locates the list box inside the popup form and checks each item whose entry is Selected,
        /// matching by Equals on the Value; items are only checked here, never unchecked.
        /// </summary>
        private void OnEndTypesForFlanges_Popup(object sender, EventArgs e)
        {
            Form popupForm = (sender as DevExpress.Utils.Win.IPopupControl).PopupWindow as Form;
            PopupContainerControl popupControl = popupForm.Controls.OfType<PopupContainerControl>().FirstOrDefault();
            CheckedListBoxControl listBoxControl = popupControl.Controls.OfType<CheckedListBoxControl>().FirstOrDefault();
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in listBoxControl.Items)
            {
                PlantSpecDrivenEndTypesForFlanges _source = SortedEndTypesForFlangesList.FirstOrDefault(o => o.Value.Equals(item.Value));
                if (_source is not null)
                {
                    if ((bool)_source.Selected)
                    {
                        item.CheckState = CheckState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// The body runs once: the internal list box is captured so the tooltip handler can
        /// recognise it, and the popup form's OK button is hooked.
        /// </summary>
        private void OnEndTypesForFlanges_BeforePopup(object sender, EventArgs e)
        {
            if (_flangeEndTypeTxtBox_checkedListBoxControl == null)
            {
                _flangeEndTypeTxtBox_checkedListBoxControl = _clbEndTypesForFlanges.InternalListBox;
                _flangeEndTypeTxtBox_checkedListBoxControl.ToolTipController = _toolTipController;

                CheckedPopupContainerForm form = _clbEndTypesForFlanges.GetPopupEditForm();
                form.OkButton.Click -= OnEndTypesForFlanges_OkButton_Click;
                form.OkButton.Click += OnEndTypesForFlanges_OkButton_Click;
            }
        }

        private void OnEndTypesForFlanges_OkButton_Click(object sender, EventArgs e)
        {
            // Every entry's Selected flag is set from the checked values; e.g. checking F1 and U1
            // leaves exactly those two selected. An entry that loses its selection keeps its
            // Excepted flag but drops out of the rebuilt exception list, so it is not saved as
            // excepted; selecting it again brings the exception back.
            List<object> values = _clbEndTypesForFlanges.Properties.Items.GetCheckedValues();

            foreach (PlantSpecDrivenEndTypesForFlanges item in SortedEndTypesForFlangesList)
            {
                item.Selected = values.Contains(item.Value);
            }

            // The exception list is rebuilt before saving so that only selected names can be saved
            // as exceptions.
            UpdateExceptEndTypesForFlangesList();

            FlangeEndTypeLinkConfigInfo();
        }

        /// <summary>
        /// Joins the values' text, sorted, with commas, e.g. WF and FL give FL,WF; a null list
        /// gives null.
        /// </summary>
        private string GetEndTypesForFlanges_EditString(List<object> eValue)
        {
            string _editString = null;

            if (eValue is not null)
            {
                List<string> _all = new List<string>();
                foreach (var item in eValue)
                {
                    _all.Add(item.ToString());
                }
                _all.Sort();
                _editString = string.Join(",", _all);
            }

            return _editString;
        }

        private void OnEndTypesForFlanges_Properties_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (e.Value is not null)
            {
                // If the edit value is not a List<object>, the cast gives null and so does the
                // display text.
                List<object> eValue = e.Value as List<object>;
                e.DisplayText = GetEndTypesForFlanges_EditString(eValue);
            }
        }

        private void OnEndTypesForFlanges_TextChanged(object sender, EventArgs e)
        {
            RaiseCompletedStatusChangedEvent();
        }

        /// <summary>
        /// Names of selected entries in the cached display order; empty, not null, when none are
        /// selected.
        /// </summary>
        public List<string> GetSelectedEndTypesForFlanges()
        {
            var selectedvalue = SortedEndTypesForFlangesList
                .Where(o => o.Selected == true)
                .Select<PlantSpecDrivenEndTypesForFlanges, string>(i => i.Value)
                .ToList();  

            return selectedvalue;
        }
        #endregion // EndTypesForFlanges


        #region ExceptEndTypesForFlanges
        /// <summary>
        /// The exception choices are the selected entries only, ordered by name alone rather than
        /// by the flange-first grouping; e.g. selected U1, A1 and F1 are offered as A1, F1, U1,
        /// each checked when already Excepted.
        /// </summary>
        private void UpdateExceptEndTypesForFlangesList()
        {
            var _tmp = SortedEndTypesForFlangesList
                .Where(o => o.Selected == true)
                .ToList();  

            _sortedExceptEndTypesForFlangesList = new List<PlantSpecDrivenEndTypesForFlanges>(_tmp.OrderBy(o => o.Value).ToList());

            _clbExceptEndTypesForFlanges.Properties.Items.Clear();

            foreach (PlantSpecDrivenEndTypesForFlanges col in _sortedExceptEndTypesForFlangesList)
            {
                CheckedListBoxItem chkItem = new CheckedListBoxItem(col.Value, col.Description, col.Excepted ? CheckState.Checked : CheckState.Unchecked, col);
                _clbExceptEndTypesForFlanges.Properties.Items.Add(chkItem);
            }
            _clbExceptEndTypesForFlanges.Update();
        }

        /// <summary>
        /// Same as the main popup handler, but against the exception list and the Excepted flag.
        /// </summary>
        private void OnExceptEndTypesForFlanges_Popup(object sender, EventArgs e)
        {
            Form popupForm = (sender as DevExpress.Utils.Win.IPopupControl).PopupWindow as Form;
            PopupContainerControl popupControl = popupForm.Controls.OfType<PopupContainerControl>().FirstOrDefault();
            CheckedListBoxControl listBoxControl = popupControl.Controls.OfType<CheckedListBoxControl>().FirstOrDefault();
            foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in listBoxControl.Items)
            {
                PlantSpecDrivenEndTypesForFlanges _source = _sortedExceptEndTypesForFlangesList.FirstOrDefault(o => o.Value.Equals(item.Value));
                if (_source is not null)
                {
                    if ((bool)_source.Excepted)
                    {
                        item.CheckState = CheckState.Checked;
                    }
                }
            }
        }

        /// <summary>
        /// Same one-time capture and OK-button hook as for the main drop-down.
        /// </summary>
        private void OnExceptEndTypesForFlanges_BeforePopup(object sender, EventArgs e)
        {
            if (_exceptFlangeEndTypeTxtBox_checkedListBoxControl == null)
            {
                _exceptFlangeEndTypeTxtBox_checkedListBoxControl = _clbExceptEndTypesForFlanges.InternalListBox;
                _exceptFlangeEndTypeTxtBox_checkedListBoxControl.ToolTipController = _toolTipController;

                CheckedPopupContainerForm form = _clbExceptEndTypesForFlanges.GetPopupEditForm();
                form.OkButton.Click -= OnExceptEndTypesForFlanges_OkButton_Click;
                form.OkButton.Click += OnExceptEndTypesForFlanges_OkButton_Click;
            }
        }

        private void OnExceptEndTypesForFlanges_OkButton_Click(object sender, EventArgs e)
        {
            // Only entries offered in the exception list are updated; unselected entries keep
            // their old Excepted flag.
            List<object> values = _clbExceptEndTypesForFlanges.Properties.Items.GetCheckedValues();

            foreach (PlantSpecDrivenEndTypesForFlanges item in _sortedExceptEndTypesForFlangesList)
            {
                item.Excepted = values.Contains(item.Value);
            }

            // Both lists are written, so the selected list is saved again unchanged.
            FlangeEndTypeLinkConfigInfo();
        }

        /// <summary>
        /// Same format as the main drop-down's display text.
        /// </summary>
        private string GetExceptEndTypesForFlanges_EditString(List<object> eValue)
        {
            string _editString = null;

            if (eValue is not null)
            {
                List<string> _all = new List<string>();
                foreach (var item in eValue)
                {
                    _all.Add(item.ToString());
                }
                _all.Sort();
                _editString = string.Join(",", _all);
            }

            return _editString;
        }

        private void OnExceptEndTypesForFlanges_Properties_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            if (e.Value is not null)
            {
                List<object> eValue = e.Value as List<object>;
                e.DisplayText = GetExceptEndTypesForFlanges_EditString(eValue);
            }
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing is excepted, unlike
        /// GetSelectedEndTypesForFlanges, and needs the exception list to have been built.
        /// </summary>
        public List<string> GetSelectedExceptEndTypesForFlanges()
        {
            var selectedvalue = _sortedExceptEndTypesForFlangesList
                .Where(o => o.Excepted == true)
                .Select<PlantSpecDrivenEndTypesForFlanges, string>(i => i.Value)
                .ToList();

            return (selectedvalue.Count > 0) ? selectedvalue : null;
        }
        #endregion // ExceptEndTypesForFlanges

        #region ToolTips

        /// <summary>
        /// Supplies tooltips only for the two captured internal list boxes, so no end-type tooltip
        /// appears before each drop-down has opened once.
        /// </summary>
        private void OnToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if ((_flangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _flangeEndTypeTxtBox_checkedListBoxControl)
                || (_exceptFlangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _exceptFlangeEndTypeTxtBox_checkedListBoxControl))
            {

                BaseListBoxViewInfo viewInfo = null;

                if (_flangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _flangeEndTypeTxtBox_checkedListBoxControl)
                {
                    viewInfo = _flangeEndTypeTxtBox_checkedListBoxControl.GetViewInfo() as BaseListBoxViewInfo;
                }

                else if (_exceptFlangeEndTypeTxtBox_checkedListBoxControl != null && e.SelectedControl == _exceptFlangeEndTypeTxtBox_checkedListBoxControl)
                {
                    viewInfo = _exceptFlangeEndTypeTxtBox_checkedListBoxControl.GetViewInfo() as BaseListBoxViewInfo;
                }

                if (viewInfo != null)
                {
                    // Hit-tests the item under the mouse; its entry is looked up in the main
                    // cached list by exact name, which also serves the exception list because it
                    // holds the same entries.
                    if (viewInfo.GetItemInfoByPoint(e.ControlMousePosition) is CheckedListBoxViewInfo.CheckedItemInfo chkItemInfo)
                    {
                        object item = chkItemInfo.Item;

                        PlantSpecDrivenEndTypesForFlanges chkColumn = SortedEndTypesForFlangesList.FirstOrDefault(o => o.Value == item.ToString());

                        if (chkColumn is not null)
                        {
                            string toolTipText = chkColumn.ToolTip;
                            if (!string.IsNullOrEmpty(toolTipText))
                            {
                                // Object is set to the hovered item's info.
                                e.Info = new ToolTipControlInfo
                                {
                                    ToolTipType = ToolTipType.SuperTip,
                                    Object = chkItemInfo,
                                };

                                // The pipe-separated text becomes one title and indented lines;
                                // e.g. "Desc|Caption: FL|Hint" gives the title Desc and two
                                // indented lines, and HTML markup in the segments is rendered
                                // because AllowHtmlText is on.
                                string[] _splitterOne = toolTipText.Split('|');
                                SuperToolTip _superToolTip = new SuperToolTip() { AllowHtmlText = DefaultBoolean.True };
                                ToolTipTitleItem _titleItem = new ToolTipTitleItem() { Text = _splitterOne[0] };
                                _superToolTip.Items.Add(_titleItem);
                                for (int _listCount = 1; _listCount < _splitterOne.Length; _listCount++)
                                {
                                    ToolTipItem _item = new ToolTipItem { LeftIndent = 6, Text = _splitterOne[_listCount] };
                                    _superToolTip.Items.Add(_item);
                                }
                                e.Info.SuperTip = _superToolTip;
                            }
                        }
                    }
                }
            }
        }



        #endregion // endtypes ToolTips
    }
}
