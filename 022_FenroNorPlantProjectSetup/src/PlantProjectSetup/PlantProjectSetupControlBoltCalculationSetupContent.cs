/*
 * Builds and fills the bolt calculation setup page of the plant project setup. The constructor
 * subscribes to language and advanced-section events, then localizes every caption and tooltip,
 * then loads the editors from the shared bolt calculation settings. If the parent setup is in
 * locked mode, it makes the editors read-only last. Localize and FillData both write to the
 * control fields, so they must run after InitializeComponent. Localize runs again whenever the
 * tool language changes. FillData reads column metadata from the piping data cache to offer
 * property names in three lookups, and adds the configured default as a row when the cache lacks
 * it.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
using FenroNor.PlantProjectConfig.DataHandler;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

using Resources = FenroNor.PlantToolResources.Resources;
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationSetupContent : XtraFormWithHelpButton
    {
        #region Fields

        /// <summary>
        /// File extensions offered for the bolt catalog. Localize turns this list, in this order,
        /// into the text "*.db, *.db3, *.sqlite, *.udl" for the select button's super tooltip, so
        /// adding an entry here changes that tooltip.
        /// </summary>
        private readonly List<string> _allowedBoltCatalogExtensions = new List<string>() { ".db", ".db3", ".sqlite", ".udl" };
        /// <summary>
        /// Extensions for the reference catalog, written in the same leading-dot form as the bolt
        /// catalog list.
        /// </summary>
        private readonly List<string> _allowedReferenceExtensions = new List<string>() { ".pcat" };
        /// <summary>
        /// Parent setup control. The constructor reads its LockedMode to decide whether LockUI
        /// runs.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        /// <summary>
        /// Split panel handed in by the caller, kept for the life of this form.
        /// </summary>
        private DevExpress.XtraEditors.SplitGroupPanel _viewPanel;

        #endregion

        private bool _isPropertyGridRefreshing = false;
        /// <summary>
        /// Static, so the value is shared by every instance of this form rather than held per page.
        /// </summary>
        private static bool ShowMarkedForRemoveProperties = false;
        private List<string> _editableColumns;

        private System.ComponentModel.IContainer components;
        private DevExpress.Utils.ToolTipController _ttBoltCatalog_ToolTipController;
        private DevExpress.Utils.Behaviors.BehaviorManager _bmBoltCatalog_BehaviourManager;
        private DevExpress.Utils.ToolTipController _dgLevelOfDetail_ToolTipController;
        private DevExpress.Utils.ToolTipController _dgAdvancedBoltSetProperties_ToolTipController;
        private DevExpress.XtraEditors.XtraScrollableControl _sbcBase;
        private System.Windows.Forms.TableLayoutPanel _tlBase;
        private DevExpress.XtraEditors.CheckEdit _ceActivateBoltCalc;
        private DevExpress.XtraEditors.GroupControl _gcCatalogs;
        private FenroNor.DevExpressUtils.ExpandGroupControl _gcAdvancedSettings;
        private DevExpress.XtraEditors.SimpleButton _btCleanSync;
        private System.Windows.Forms.TableLayoutPanel _lpCatalogs;
        private System.Windows.Forms.TableLayoutPanel _lpAdvancedSettings;
        private DevExpress.XtraEditors.GroupControl _gcLevelOfDetail;
        private DevExpress.XtraEditors.GroupControl _gcAdvancedBoltSetProperties;
        private DevExpress.XtraEditors.GroupControl _gcSpecLink;
        private System.Windows.Forms.TableLayoutPanel _lpLevelOfDetail;
        private System.Windows.Forms.TableLayoutPanel _lpAdvancedBoltSetProperties;
        private System.Windows.Forms.TableLayoutPanel _lpSpecLink;
        private DevExpress.XtraEditors.LabelControl _lcBoltCatalog;
        private DevExpress.XtraEditors.LabelControl _lcReferencePlant3DCatalog;
        private DevExpress.XtraEditors.LabelControl _lcBoltLanguage;
        private DevExpress.XtraEditors.LabelControl _lcFlangeStdPropName;
        private DevExpress.XtraEditors.LabelControl _lcSpecLink;
        private DevExpress.XtraEditors.LabelControl _lcSpecLinkCategoryPropName;
        private DevExpress.XtraEditors.LabelControl _lcPrioritizedPartPropName;
        private DevExpress.XtraEditors.LabelControl _lcUseNominalUnit;
        private DevExpress.XtraEditors.ButtonEdit _beBoltCatalog;
        private DevExpress.XtraEditors.ButtonEdit _beReferencePlant3DCatalog;
        private DevExpress.XtraEditors.LookUpEdit _beBoltLanguage;
        private DevExpress.XtraEditors.CheckEdit _cbBoltLanguage;
        private DevExpress.XtraEditors.LookUpEdit _leFlangeStdPropName;
        private DevExpress.XtraEditors.CheckEdit _ceBoltSet;
        private DevExpress.XtraEditors.CheckEdit _ceUseSingleBolt;
        private CategoryPropertySetupColumnToolbar _tbLevelOfDetail;
        private DevExpress.XtraGrid.GridControl _dgLevelOfDetail;
        private DevExpress.XtraGrid.Views.Grid.GridView _dvLevelOfDetail;
        private DevExpress.XtraGrid.Columns.GridColumn _colLevelOfDetail_ClassName;
        private DevExpress.XtraGrid.Columns.GridColumn _colLevelOfDetail_DisplayName;
        private DevExpress.XtraGrid.Columns.GridColumn _colLevelOfDetail_PartType;
        private DevExpress.XtraGrid.Columns.GridColumn _colLevelOfDetail_IsBolt;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _colLevelOfDetail_ClassName_LookUpEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _colLevelOfDetail_DisplayName_TextEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _colLevelOfDetail_PartType_LookUpEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit _colLevelOfDetail_IsBolt_CheckEdit;
        private DevExpress.XtraGrid.GridControl _dgAdvancedBoltSetProperties;
        private DevExpress.XtraGrid.Views.Grid.GridView _dvAdvancedBoltSetProperties;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _advancedBoltSetProperties_PropertyName_LookUpEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _advancedBoltSetProperties_DisplayName_TextEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit _advancedBoltSetProperties_MaxSize_TextEdit;
        private DevExpress.XtraGrid.Columns.GridColumn _advancedBoltSetProperties_PropertyName;
        private DevExpress.XtraGrid.Columns.GridColumn _advancedBoltSetProperties_DisplayName;
        private DevExpress.XtraGrid.Columns.GridColumn _advancedBoltSetProperties_MaxSize;
        private DevExpress.XtraEditors.CheckEdit _ccSpecLink;
        private DevExpress.XtraEditors.LookUpEdit _leSpecLinkCategoryPropName;
        private DevExpress.XtraEditors.LookUpEdit _lePrioritizedPartPropName;
        private DevExpress.XtraEditors.CheckEdit _ccUseNominalUnit;

        /// <summary>
        /// Resolves the logger through LogHelper on each access instead of storing it in a field.
        /// </summary>
        private static log4net.ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Expression-bodied, so every read goes back through
        /// SettingsManager.Instance.BoltCalculationData and this form keeps no settings reference
        /// of its own.
        /// </summary>
        public BoltCalculationSettings Settings => SettingsManager.Instance.BoltCalculationData.Settings;

        #region Construction

        public PlantProjectSetupControlBoltCalculationSetupContent(PlantProjectSetup plantProjectSetupControl, DevExpress.XtraEditors.SplitGroupPanel viewPanel)
        {
            // Removing the handler before adding it means this instance is attached at most once
            // to the language-changed event, even if this code path repeats.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            _plantProjectSetupControl = plantProjectSetupControl;
            this._viewPanel = viewPanel;

            // Order matters: the controls must exist before Localize sets their texts, and the
            // texts are set before FillData puts the stored values into the editors.
            InitializeComponent();
            Localize();

            FillData();

            // Same remove-then-add pattern, so the advanced-expanded handler is attached only
            // once.
            PlantProjectSetupRegValues.BoltCalculationSetupAdvancedExpandedChanged -= OnBoltCalculationSetupAdvancedExpandedChanged;
            PlantProjectSetupRegValues.BoltCalculationSetupAdvancedExpandedChanged += OnBoltCalculationSetupAdvancedExpandedChanged;

            // Runs after FillData, so a locked project still shows its current values but none can
            // be changed.
            if (plantProjectSetupControl.LockedMode)
                LockUI();
        }

        /// <summary>
        /// Disables the input editors, the level-of-detail toolbar and the clean-sync button. The
        /// two grids are disabled as controls, and their views are also set read-only with adding
        /// and deleting rows turned off. This blocks edits through the views as well as through the
        /// grid controls.
        /// </summary>
        private void LockUI()
        {
            _ceActivateBoltCalc.Enabled = false;
            _beBoltCatalog.Enabled = false;
            _beReferencePlant3DCatalog.Enabled = false;
            _beBoltLanguage.Enabled = false;
            _cbBoltLanguage.Enabled = false;
            _leFlangeStdPropName.Enabled = false;
            _ceBoltSet.Enabled = false;
            _ceUseSingleBolt.Enabled = false;
            _tbLevelOfDetail.Enabled = false;
            _dgLevelOfDetail.Enabled = false;
            // Editable false and ReadOnly true stop cell editing. AllowAddRows and AllowDeleteRows
            // set to False stop row changes, so no grid path is left open.
            _dvLevelOfDetail.OptionsBehavior.ReadOnly = true;
            _dvLevelOfDetail.OptionsBehavior.Editable = false;
            _dvLevelOfDetail.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _dvLevelOfDetail.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            _dgAdvancedBoltSetProperties.Enabled = false;
            _dvAdvancedBoltSetProperties.OptionsBehavior.ReadOnly = true;
            _dvAdvancedBoltSetProperties.OptionsBehavior.Editable = false;
            _dvAdvancedBoltSetProperties.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _dvAdvancedBoltSetProperties.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            _ccSpecLink.Enabled = false;
            _leSpecLinkCategoryPropName.Enabled = false;
            _lePrioritizedPartPropName.Enabled = false;
            _ccUseNominalUnit.Enabled = false;
            _btCleanSync.Enabled = false;
        }
        #endregion

        /// <summary>
        /// Sets each caption, prompt and super tooltip from the resource strings. It is called from
        /// the constructor and again on every language change, so each call overwrites values and
        /// builds new tooltips rather than adding to old ones.
        /// </summary>
        private void Localize()
        {
            this._ceActivateBoltCalc.Properties.Caption = Resources.PlantToolsResources.BoltCalculationSetup_ActivateBoltCalc_Caption;

            this._gcCatalogs.Text = Resources.PlantToolsResources.BoltCalculationSetup_Catalogs_Text;
            this._lcBoltCatalog.Text = Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text;
            this._lcReferencePlant3DCatalog.Text = Resources.PlantToolsResources.BoltCalculationSetup_ReferencePlant3DCatalog_Text;

            this._gcAdvancedSettings.Text = Resources.PlantToolsResources.BoltCalculationSetup_AdvancedSettings_Text;

            #region BoltCatalog
            this._beBoltCatalog.Properties.NullValuePrompt = Resources.PlantToolsResources.BoltCalculationSetup_Select_BoltCatalog_NullValuePrompt;
            // Each button on the bolt catalog editor gets its tooltip from its predefined kind,
            // not from its position in the collection.
            foreach (var btnObj in this._beBoltCatalog.Properties.Buttons)
            {
                EditorButton btn = btnObj as EditorButton;
                // Caption and plain ToolTip are cleared so only the localized SuperTip shows. A
                // button whose kind has no case below ends up with no tooltip text at all.
                btn.Caption = string.Empty;
                btn.ToolTip = string.Empty;
                switch (btn.Kind)
                {
                    case ButtonPredefines.Glyph:
                        // Rebuilt from empty on each call, so repeated localization never doubles
                        // the list.
                        string extensions = string.Empty;
                        bool firstItem = true;
                        foreach (var extension in this._allowedBoltCatalogExtensions)
                        {
                            // The separator is left out only before the first item. With the four
                            // default extensions the loop yields "*.db", then "*.db, *.db3", and
                            // ends with "*.db, *.db3, *.sqlite, *.udl".
                            extensions += string.Format("{0}*{1}", firstItem ? string.Empty : ", ", extension);
                            firstItem = false;
                        }
                        // The joined extension list is passed as the format argument of the
                        // localized contents text, so the tooltip shows the current list in the
                        // current language.
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Select_Supertip_ToolTipTitleItem_Text,
                        string.Format(Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Select_Supertip_ToolTipContentsItem_Text, extensions));
                        break;
                    case ButtonPredefines.Plus:
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Copy_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Copy_Supertip_ToolTipContentsItem_Text);
                        break;
                    case ButtonPredefines.Undo:
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Undo_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Undo_Supertip_ToolTipContentsItem_Text);
                        break;
                    case ButtonPredefines.Minus:
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Udl_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltCatalog_Text_Button_Udl_Supertip_ToolTipContentsItem_Text);
                        break;
                }
            }
            #endregion


            #region ReferenceCatalog
            this._beReferencePlant3DCatalog.Properties.NullValuePrompt = Resources.PlantToolsResources.BoltCalculationSetup_Select_ReferenceCatalog_NullValuePrompt;
            foreach (var btnObj in this._beReferencePlant3DCatalog.Properties.Buttons)
            {
                EditorButton btn = btnObj as EditorButton;
                btn.Caption = string.Empty;
                btn.ToolTip = string.Empty;
                // Same scheme as the bolt catalog buttons, but only the Glyph, Undo and Plus kinds
                // get tooltips here. There is no Minus case for this editor.
                switch (btn.Kind)
                {
                    case ButtonPredefines.Glyph:
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Text_Button_Select_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Text_Button_Select_Supertip_ToolTipContentsItem_Text);
                        break;
                    case ButtonPredefines.Undo:
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Text_Button_Undo_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Text_Button_Undo_Supertip_ToolTipContentsItem_Text);
                        break;
                    case ButtonPredefines.Plus:
                        btn.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Text_Button_Plus_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_ReferenceCatalog_Text_Button_Plus_Supertip_ToolTipContentsItem_Text);
                        break;
                }
            }
            #endregion


            #region BoltLanguage
            this._lcBoltLanguage.Text = Resources.PlantToolsResources.BoltCalculationSetup_BoltLanguage_Text;
            // NullText is emptied so that an empty language selection shows the NullValuePrompt
            // below instead of a null-text placeholder.
            this._beBoltLanguage.Properties.NullText = string.Empty;
            this._beBoltLanguage.Properties.NullValuePrompt = Resources.PlantToolsResources.BoltCalculationSetup_BoltLanguage_NullValuePrompt;
            this._beBoltLanguage.SuperTip = CreateSuperToolTip(
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltLanguage_Supertip_ToolTipTitleItem_Text,
                        Resources.PlantToolsResources.BoltCalculationSetup_BoltLanguage_Supertip_ToolTipContentsItem_Text);
            #endregion

            #region FlangeStdProp
            this._lcFlangeStdPropName.Text = Resources.PlantToolsResources.BoltCalculationSetup_FlangeStdPropName_Text;
            this._leFlangeStdPropName.Properties.NullValuePrompt = Resources.PlantToolsResources.BoltCalculationSetup_FlangeStdPropName_NullValuePrompt;
            #endregion

            #region PrioritizedPartProp
            this._lcPrioritizedPartPropName.Text = Resources.PlantToolsResources.BoltCalculationSetup_PrioritizedPartPropName_Text;
            this._lePrioritizedPartPropName.Properties.NullValuePrompt = Resources.PlantToolsResources.BoltCalculationSetup_PrioritizedPartPropName_NullValuePrompt;
            #endregion

            #region SpecLinkCategory
            this._lcSpecLinkCategoryPropName.Text = Resources.PlantToolsResources.BoltCalculationSetup_SpecLinkCategoryPropName_Text;
            this._leSpecLinkCategoryPropName.Properties.NullValuePrompt = Resources.PlantToolsResources.BoltCalculationSetup_SpecLinkCategoryPropName_NullValuePrompt;
            #endregion

            #region SpecLink
            this._gcSpecLink.Text = Resources.PlantToolsResources.BoltCalculationSetup_SpecLink_Text;
            this._lcSpecLink.Text = Resources.PlantToolsResources.BoltCalculationSetup_SpecLink_Group_Text;
            #endregion

            this._gcAdvancedBoltSetProperties.Text = Resources.PlantToolsResources.BoltCalculationSetup_AdvancedBoltSetProperties_Text;
            this._ceBoltSet.Properties.Caption = Resources.PlantToolsResources.BoltCalculationSetup_BoltSet_Caption;
            this._ceUseSingleBolt.Properties.Caption = Resources.PlantToolsResources.BoltCalculationSetup_SingleBolt_Caption;

            this._gcLevelOfDetail.Text = Resources.PlantToolsResources.BoltCalculationSetup_LevelOfDetail_Text;
            // The localized part-type name is put into all four toolbar button tooltips, so they
            // name the kind of row they act on.
            string partTypeName = Resources.PlantToolsResources.BoltCalculationSetup_PartType_Property;
            this._tbLevelOfDetail.AddBtn_ToolTip = String.Format(Resources.PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip, partTypeName);
            this._tbLevelOfDetail.DeleteBtn_ToolTip = String.Format(Resources.PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, partTypeName);
            this._tbLevelOfDetail.ShowDeletedBtn_ToolTip = String.Format(Resources.PlantToolsResources.PlantProjectSetupControl_ShowDeletedBtn_ToolTip, partTypeName);
            this._tbLevelOfDetail.RestoreBtn_ToolTip = String.Format(Resources.PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, partTypeName);
            this._colLevelOfDetail_DisplayName.Caption = Resources.PlantToolsResources.BoltCalculationSetup_DisplayName_Property;
            this._colLevelOfDetail_ClassName.Caption = Resources.PlantToolsResources.BoltCalculationSetup_Class_Property;
            this._colLevelOfDetail_PartType.Caption = Resources.PlantToolsResources.BoltCalculationSetup_PartType_Property;
            this._colLevelOfDetail_IsBolt.Caption = Resources.PlantToolsResources.BoltCalculationSetup_IsBolt_Property;

            this._advancedBoltSetProperties_DisplayName.Caption = Resources.PlantToolsResources.BoltCalculationSetup_Property_DisplayName;
            this._advancedBoltSetProperties_PropertyName.Caption = Resources.PlantToolsResources.BoltCalculationSetup_Property_Name;
            this._advancedBoltSetProperties_MaxSize.Caption = Resources.PlantToolsResources.BoltCalculationSetup_Property_MaxSize;

            

            #region Clean sync
            this._btCleanSync.Text = PlantToolsResources.BoltCalculationSetup_Button_CleanSync_Text;
            this._btCleanSync.ToolTip = PlantToolsResources.BoltCalculationSetup_Button_CleanSync_ToolTip;
            #endregion Clean sync

            #region Specification selection for Language
            this._cbBoltLanguage.Properties.Caption = PlantToolsResources.BoltCalculationSetup_BoltLanguage_Caption;
            #endregion Specification selection for Language

            #region Bolt Length Unit

            this._lcUseNominalUnit.Text = PlantToolsResources.BoltCalculationSetup_UseNominalUnit_Text;
            this._ccUseNominalUnit.ToolTip = PlantToolsResources.BoltCalculationSetup_UseNominalUnit_ToolTip;
            this._lcUseNominalUnit.ToolTip = PlantToolsResources.BoltCalculationSetup_UseNominalUnit_ToolTip;
            #endregion Bolt Length Unit

            // The form title is blanked on each localization pass.
            this.Text = string.Empty;
        }

        /// <summary>
        /// Re-runs the whole localization when the tool language changes, so captions and super
        /// tooltips follow the new language without reopening the page.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
                Localize();
        }

        /// <summary>
        /// Builds a super tooltip with HTML text allowed. A title item is added only for a
        /// non-empty title, and an indented contents item only for non-empty contents. A non-empty
        /// footer adds a separator followed by an indented footer title. If all three are null or
        /// empty, nothing is added and the method returns null.
        /// </summary>
        private static SuperToolTip CreateSuperToolTip(string title = null, string contents = null, string footer = null)
        {
            SuperToolTip superToolTip = new SuperToolTip() { AllowHtmlText = DefaultBoolean.True };
            if (!string.IsNullOrEmpty(title))
            {
                ToolTipTitleItem titleItem = new ToolTipTitleItem() { Text = title };
                superToolTip.Items.Add(titleItem);
            }
            if (!string.IsNullOrEmpty(contents))
            {
                // A LeftIndent of 6 sets the body text off from the title. The footer uses the
                // same indent.
                ToolTipItem contentsItem = new ToolTipItem() { LeftIndent = 6, Text = contents };
                superToolTip.Items.Add(contentsItem);
            }
            if (!string.IsNullOrEmpty(footer))
            {
                ToolTipSeparatorItem separatorItem = new ToolTipSeparatorItem();
                superToolTip.Items.Add(separatorItem);
                ToolTipTitleItem footerItem = new ToolTipTitleItem() { LeftIndent = 6, Text = footer };
                superToolTip.Items.Add(footerItem);
            }
            // Returns null rather than an empty tooltip. With only a title, Items.Count is 1 and
            // the tooltip is returned.
            return superToolTip.Items.Count > 0 ? superToolTip : null;
        }

        /// <summary>
        /// Copies the shared settings into the editors. Each text value is set before its matching
        /// tooltip update runs. The three property lookups are filled only when a piping data
        /// handler exists, but their tooltip updates run in either case. The advanced group is then
        /// set from the stored registry flag, and the additional properties are refreshed before
        /// the nominal-unit checkbox is set.
        /// </summary>
        private void FillData()
        {
            this._ceActivateBoltCalc.Checked = this.Settings.Enabled;

            // The bolt catalog path is set first so the tooltip update that follows works from the
            // new text.
            this._beBoltCatalog.Text = this.Settings.BoltCatalog;
            this.UpdateBoltCatalog_TextEditTooltip();

            this._beReferencePlant3DCatalog.Text = this.Settings.ReferenceCatalog;
            UpdateReferenceCatalog_TextEditTooltip();

            UpdateBoltLanguage();

            // One piping handler over the plant data cache is fetched once and reused for the
            // flange-standard, prioritized-part and spec-link lookups. If it is null, all three
            // lookups are left unfilled.
            DataHandler pipingDataHandler = SettingsManager.Instance.BoltCalculationData.GetDataHandler("Piping", BoltCalculationData.DatabaseType.PlantDataCache);
            if (pipingDataHandler != null)
            {
                // Column names and the column description table both come from the configured
                // default flange standard table. They are passed to FillLookup with string as the
                // wanted type, together with the current property and its default.
                List<string> flangeColumnNamesList = pipingDataHandler.GetTableColumnNames(this.Settings.DefaultFlangeStdTable, true);
                DataTable dt = pipingDataHandler.GetTableColumns(this.Settings.DefaultFlangeStdTable);
                FillLookup(this._leFlangeStdPropName, dt, typeof(string), flangeColumnNamesList, this.Settings.FlangeStandardProperty, this.Settings.DefaultFlangeStandardProperty);
            }
            UpdateFlangeStandardProperty_Tooltip();

            if (pipingDataHandler != null)
            {
                // The prioritized-part lookup draws its choices from the EngineeringItems table
                // columns.
                List<string> columnNamesList = pipingDataHandler.GetTableColumnNames("EngineeringItems", true);
                DataTable dt = pipingDataHandler.GetTableColumns("EngineeringItems");
                // Only when the table has neither the configured property nor the default is a row
                // added for the default, with its bolt display name and type bool. For example, if
                // EngineeringItems lacks both names, the default name still becomes a selectable
                // entry in the lookup.
                if (!columnNamesList.Contains(this.Settings.PrioritizedPartProperty) && !columnNamesList.Contains(this.Settings.DefaultPrioritizedPartProperty))
                {
                    DataRow dataRow = dt.NewRow();
                    dataRow["ColumnName"] = this.Settings.DefaultPrioritizedPartProperty;
                    dataRow["DisplayText"] = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(this.Settings.DefaultPrioritizedPartProperty);
                    dataRow["DataType"] = typeof(bool);
                    dt.Rows.Add(dataRow);
                    // AcceptChanges commits the added row, so the table holds no pending changes
                    // when it is handed to FillLookup.
                    dt.AcceptChanges();
                    // Keeps the name list in step with the table, because FillLookup receives
                    // both.
                    columnNamesList.Add(this.Settings.DefaultPrioritizedPartProperty);
                }
                // Filled with bool as the wanted type, matching the DataType given to the added
                // default row.
                FillLookup(this._lePrioritizedPartPropName, dt, typeof(bool), columnNamesList, this.Settings.PrioritizedPartProperty, this.Settings.DefaultPrioritizedPartProperty);
            }
            UpdatePrioritizedPartProperty_Tooltip();

            this._ccSpecLink.Checked = this.Settings.UseSpecLink;

            if (pipingDataHandler != null)
            {
                // The spec-link category lookup uses the BoltSet table. It follows the same
                // pattern as the prioritized-part lookup, but the added default row has type
                // string and a ColumnSize of 255.
                List<string> columnNamesList = pipingDataHandler.GetTableColumnNames("BoltSet", true);
                DataTable dt = pipingDataHandler.GetTableColumns("BoltSet");
                if (!columnNamesList.Contains(this.Settings.SpecLinkCategoryProperty) && !columnNamesList.Contains(this.Settings.DefaultSpecLinkCategoryProperty))
                {
                    DataRow dataRow = dt.NewRow();
                    dataRow["ColumnName"] = this.Settings.DefaultSpecLinkCategoryProperty;
                    dataRow["DisplayText"] = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(this.Settings.DefaultSpecLinkCategoryProperty);
                    dataRow["DataType"] = typeof(string);
                    dataRow["ColumnSize"] = 255;
                    dt.Rows.Add(dataRow);
                    dt.AcceptChanges();
                    columnNamesList.Add(this.Settings.DefaultSpecLinkCategoryProperty);
                }
                // Filled with string as the wanted type, matching the row added above when both
                // names were missing.
                FillLookup(this._leSpecLinkCategoryPropName, dt, typeof(string), columnNamesList, this.Settings.SpecLinkCategoryProperty, this.Settings.DefaultSpecLinkCategoryProperty);
            }
            UpdateSpecLinkCategoryProperty_Tooltip();

            // Puts the stored bolt-set choice into the UI through SetBoltSetUse instead of setting
            // the checkbox directly.
            this.SetBoltSetUse(this.Settings.UseBoltSet);

            // The stored expanded flag is applied twice: first its opposite, then the flag itself.
            // The second call is therefore always a change from the first, so it takes effect
            // whichever state the group was in before.
            bool reg = PlantProjectSetupRegValues.BoltCalculationSetupIsAdvancedExpanded;
            this.SetAdvancedSettingsExpanded(!reg);
            SetAdvancedSettingsExpanded(reg);

            // The additional bolt-set properties are refreshed after the bolt-set use and advanced
            // state have been applied.
            this.UpdateAdditionalProperties();

            // Shows whether the nominal unit is used for block length conversion, taken from the
            // shared settings.
            this._ccUseNominalUnit.Checked = this.Settings.UseNominalUnitForBlockLengthConversion;
        }
    }
}
