/*
 * A DevExpress form for editing the ordered list of categories held in a CategorySettings object.
 * The constructor creates the controls, wires the language-change, activation-checkbox and
 * selector events, and ties the Enabled state of the two selector combos to the activation
 * checkbox. InitializeEditor must run before anything that reads _settings: it stores the
 * settings, builds two CategorizedProperties views from their accessor, localizes the texts and
 * binds the list box straight to settings.Categories. Adding and deleting change that collection
 * in place, then refresh the list, reselect a row and update the buttons and property panel. OK
 * rewrites every category's node and file-name expressions through
 * ConvertBetweenDisplayNamesAndPropertyNames before closing.
 */
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectSetup.ConfigurationSelectorUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantToolResources;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraLayout;
using DevExpress.XtraBars;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
    public partial class CategorySettingsEditor: XtraFormWithHelpButton, IXtraSerializable
    {
        /// <summary>
        /// The log
        /// </summary>
        static private log4net.ILog Log
        {
            get
            {
                // LogHelper.Log() is called again on every read of the property; nothing is cached
                // here.
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Assigned only in InitializeEditor, so SetCategoryTypeSelectionList, AddCategory, the
        /// delete handler and OK all need InitializeEditor to have run first.
        /// </summary>
        private CategorySettings _settings;
        /// <summary>
        /// Taken from _settings in InitializeEditor and passed to both CategorizedProperties
        /// instances below.
        /// </summary>
        private IProjectCategorizedPropertyAccessor _prjCategorizedPropsAccessor;
        /// <summary>
        /// Built from the accessor with false as the second argument, beside the file-name instance
        /// that gets true.
        /// </summary>
        private CategorizedProperties _categorizedProperties;
        private CategorizedProperties _categorizedFileNameProperties;
        /// <summary>
        /// Stored from InitializeEditor's argument together with _settings.
        /// </summary>
        private bool _isValidForEdit;
        private readonly ConfigurationSelectorUtils.ConfigurationSelectorUtils _configurationSelectorUtils;
        private MouseEventHandler _buttonPanel_MouseMove_Handler;
        private EventHandler _buttonPanel_MouseLeave_Handler;
        private SimpleButton _currentToolTipShownOnButton;
        /// <summary>
        /// _isValidLocalOrUNCPath is a regex to test whether a file is located in a UNC net location or local medium
        /// </summary>
        Regex _isValidLocalOrUNCPath = new Regex(@"(?<drive>\b[a-z]:|\\\\[a-z0-9 %._-]+\\[a-z0-9 $%._-]+)\\     # Drive
                                                           (?<folder>(?:[^\\/:*?""<>|\r\n]+\\)*)                                    # Folder
                                                           (?<file>[^\\/:*?""<>|\r\n]*)                                             # File or last Folder
                                                           ", RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
        /// <summary>
        /// Both saved colors start as Color.Transparent.
        /// </summary>
        private Color _savedTextColor = Color.Transparent;
        private Color _savedBackupTextColor = Color.Transparent;
        public CategorySettingsEditor()
        {
            // Removing before adding keeps a single subscription even if this line ran twice;
            // removing a handler that is not attached does nothing. The event is reached through
            // the type name, so it is static.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

            // Every control field is created here, so no line above may touch a control and every
            // line below may.
            InitializeComponent();
            _grpPdfDwf.Visible = false;

            _cbeVersionRevision_Activate.CheckedChanged -= OnVersionRevision_Activate_CheckedChanged;
            _cbeVersionRevision_Activate.CheckedChanged += OnVersionRevision_Activate_CheckedChanged;

            // Needs _cbeConfigurationSelector and _toolTipController from InitializeComponent. It
            // must also exist before Localize runs, because Localize calls its Localize method.
            this._configurationSelectorUtils = new ConfigurationSelectorUtils.ConfigurationSelectorUtils(_cbeConfigurationSelector, _toolTipController, null);
            _cbeConfigurationSelector.SelectedIndexChanged -= OnConfigurationSelector_SelectedIndexChanged;
            _cbeConfigurationSelector.SelectedIndexChanged += OnConfigurationSelector_SelectedIndexChanged;
            // With this binding the combo's Enabled follows the activation checkbox's Checked
            // state. The revision-table combo gets the same binding further down.
            _cbeConfigurationSelector.DataBindings.Add(new Binding("Enabled", _cbeVersionRevision_Activate, "Checked", true));
            // The list is filled before SelectedIndexChanged is attached, so any index change
            // while filling does not reach the handler.
            PopulateRevisionTableConfigSelector();
            _cbeRevisionTableConfigSelector.SelectedIndexChanged -= OnRevisionTableConfigSelector_SelectedIndexChanged;
            _cbeRevisionTableConfigSelector.SelectedIndexChanged += OnRevisionTableConfigSelector_SelectedIndexChanged;
            _cbeRevisionTableConfigSelector.DataBindings.Add(new Binding("Enabled", _cbeVersionRevision_Activate, "Checked", true));

            SetCurrentSkin();
            // The list box reads each Category's Name for the text and ImageIndex for the icon.
            // AddCategory sets ImageIndex on new categories for that reason.
            _categoriesListBox.DisplayMember = "Name";
            _categoriesListBox.ImageIndexMember = "ImageIndex";
            SetButtonImages();
        }

        private void SetButtonImages()
        {
            // The AutoCAD color scheme chooses between the light and dark variants of the four
            // move arrows. The add and delete images are the same in both schemes.
            bool isDark = AcadColorSchemeUtils.GetAutocadColorScheme().IsDark();
            _addCategoryBtn.ImageOptions.Image = PlantToolsResources.AddImage16x16;
            _deleteCategoryBtn.ImageOptions.Image = PlantToolsResources.CancelImage16x16;
            // Images are added under string keys, so each call appends three more keyed entries to
            // the list.
            _imageList20x20.Images.Add("Visible", PlantToolsResources.Category_Visible);
            _imageList20x20.Images.Add("Hidden", PlantToolsResources.Category_Hidden);
            _imageList20x20.Images.Add("Warning", PlantToolsResources.Category_Warning);
            _moveTopCategoryBtn.ImageOptions.Image = isDark ? PlantToolsResources.Arrow2Top_16x16_Dark : PlantToolsResources.Arrow2Top_16x16;
            _moveUpCategoryBtn.ImageOptions.Image = isDark ? PlantToolsResources.Arrow2Up_16x16_Dark : PlantToolsResources.Arrow2Up_16x16;
            _moveDownCategoryBtn.ImageOptions.Image = isDark ? PlantToolsResources.Arrow2Down_16x16_Dark : PlantToolsResources.Arrow2Down_16x16;
            _moveBottomCategoryBtn.ImageOptions.Image = isDark ? PlantToolsResources.Arrow2Bottom_16x16_Dark : PlantToolsResources.Arrow2Bottom_16x16;
        }

        private void InitializeEditor(CategorySettings settings, bool isValidForEdit)
        {
            // The subfolder checkbox is hidden whenever the editor is initialized.
            _docPathSubfolderUse.Visible = false;

            _settings = settings;
            _isValidForEdit = isValidForEdit;
            _prjCategorizedPropsAccessor = _settings.PrjCategorizedPropsAccessor;
            _categorizedProperties = new CategorizedProperties(_prjCategorizedPropsAccessor, false);
            // The second instance gets true where the first got false, and is kept for file-name
            // expressions.
            _categorizedFileNameProperties = new CategorizedProperties(_prjCategorizedPropsAccessor, true);

            // Runs before the list box is bound, so the captions are set before the first row and
            // its properties are shown.
            Localize();

            // The list box shows the settings' own collection, so Remove and AddCategory on
            // _settings change what it shows after RefreshListView.
            _categoriesListBox.DataSource = _settings.Categories;
            UpdateTopButtonsState();

            UpdateSelectedCategoryProperties();
        }

        /// <summary>
        /// Perform localization
        /// </summary>
        private void Localize()
        {
            const int dialogId = 1296;
            bool showId = false;
            // showId is passed by reference, so the call can change it; the returned string
            // becomes the status-bar caption.
            string dialogIdString = GenericDialogForm.FormatDialogId(dialogId, ref showId);
            _bsiDialogId.Caption = dialogIdString;
            this.Text = PlantToolsResources.SettingsEditor_Text;
            _dwgTabsLbl.Text = PlantToolsResources.SettingsEditor_TabsLbl_Text;

            //Tool PlantTip
            SuperToolTip sttNamTxtEdit = _nameTxtEdit.SuperTip;
            ((ToolTipTitleItem)sttNamTxtEdit.Items[0]).Text = PlantToolsResources.SettingsEditor_NameTxtEdit_ToolTipTitleItem_Text;
            ((ToolTipItem)sttNamTxtEdit.Items[1]).Text = PlantToolsResources.SettingsEditor_NameTxtEdit_ToolTipItem_Text;
            _docPathLbl.Text = PlantToolsResources.SettingsEditor_DocPathLbl_Text;
            _nameLbl.Text = PlantToolsResources.SettingsEditor_NameLbl_Text;
            _enableLbl.Text = PlantToolsResources.SettingsEditor_EnableLbl_Text;
            _catTypeLbl.Text = PlantToolsResources.SettingsEditor_CatTypeLbl_Text;
            _dwgNodeExpressionDescription_Label.Text = PlantToolsResources.SettingsEditor_DwgNodeExpressionDescriptionLbl_Text;
            _description.Text = PlantToolsResources.SettingsEditor_PageDescriptionLbl_Text;
            _header.Text = PlantToolsResources.SettingsEditor_PageNameLbl_Text;
            _dwgFileNameExpression_Label.Text = PlantToolsResources.SettingsEditor_DwgFileNameExpression_Label_Text;
            _docBackupPathLbl.Text = PlantToolsResources.SettingsEditor_DocBackupPathLbl_Text;

            _cancelBtn.Text = PlantToolsResources.CancelBtn;
            _okBtn.Text = PlantToolsResources.OKBtn;

            _addCategoryBtn.ToolTip = PlantToolsResources.SettingsEditor_AddCategoryBtn_ToolTip;
            _deleteCategoryBtn.ToolTip = PlantToolsResources.SettingsEditor_DeleteCategoryBtn_ToolTip;
            _moveBottomCategoryBtn.ToolTip = PlantToolsResources.SettingsEditor_MoveBottomCategoryBtn_ToolTip;
            _moveDownCategoryBtn.ToolTip = PlantToolsResources.SettingsEditor_MoveDownCategoryBtn_ToolTip;
            _moveUpCategoryBtn.ToolTip = PlantToolsResources.SettingsEditor_MoveUpCategoryBtn_ToolTip;
            _moveTopCategoryBtn.ToolTip = PlantToolsResources.SettingsEditor_MoveTopCategoryBtn_ToolTip;
            // The enable checkbox has no caption of its own; its text comes from _enableLbl.
            _categoryEnableChkBox.Properties.Caption = string.Empty;
            _docPropertiessChkBox.Properties.Caption = PlantToolsResources.SettingsEditor_DocPropertiessChkBox_Properties_Caption;
            _docRevisionsChkBox.Properties.Caption = PlantToolsResources.SettingsEditor_DocRevisionsChkBox_Properties_Caption;
            _docWorkHistoryChkBox.Properties.Caption = PlantToolsResources.SettingsEditor_DocWorkHistoryChkBox_Properties_Caption;
            _docDetailsChkBox.Properties.Caption = PlantToolsResources.SettingsEditor_DocDetailsChkBox_Properties_Caption;
            _docPathTextEdit.Properties.NullText = PlantToolsResources.SettingsEditor_PathTextEdit_Properties_Caption;
            _docPathSubfolderUse.Properties.Caption = PlantToolsResources.SettingsEditor_DocPathSubfolderUse_Properties_Caption;
            
            // Localize also runs on every language change, so both expression editors are reset to
            // empty each time as well.
            _dwgNodeExpressionDescription_Edit.EditValue = string.Empty;

            _dwgFileNameExpression_Edit.EditValue = string.Empty;
            _dwgFileName_Unique.Text = PlantToolsResources.SettingsEditor_DwgFileName_Unique_Text;

            _docBackupPathTextEdit.Properties.NullText = PlantToolsResources.SettingsEditor_DocBackupPathTextEdit_Properties_NullText;
            _cbeVersionRevision_Activate.Text = PlantToolsResources.SettingsEditor_VersionRevision_Activate_Text;
            _configurationSelectorUtils.Localize();
            _lblVersionRevision_Select.Text = PlantToolsResources.CategorySettings_VersionRevisionConfig_Label;
            _lblRevisionTable_Select.Text = PlantToolsResources.CategorySettings_RevisionTableConfig_Label;
            _grcGeneral.Text = PlantToolsResources.SettingsEditor_VersionRevision_General_Group;
            _grpDwgSetip.Text = PlantToolsResources.SettingsEditor_VersionRevision_DwgSetup_Group;
            _grpVersionRevision.Text = PlantToolsResources.SettingsEditor_VersionRevision_Label_Text;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Re-applies every resource string, so the open dialog follows the new language
            // without being reopened.
            Localize();
        }

        private void SetCategoryTypeSelectionList()
        {
            // The selected category is read only when a limited type already exists. Because ||
            // short-circuits, an empty list needs no selection to get here. Example: one Iso
            // category exists and the selected one is Ortho, so showIsoCategory is false and Iso
            // is left out of the combo.
            Category selectedCategory = GetCurrentCategory();

            // A type that allows only one category (Iso, Ortho, Spec) is offered only
            // while no category of that type exists, or when the selected category already has it,
            // so the selected category can keep its own type while no second one can be created.
            bool existingIsoCategories = _settings.Categories.Where(cat => cat.CategoryType == CategoryType.Iso).ToList().Count > 0;
            bool showIsoCategory = !existingIsoCategories || selectedCategory.CategoryType == CategoryType.Iso;

            bool existingOrthoCategories = _settings.Categories.Where(cat => cat.CategoryType == CategoryType.Ortho).ToList().Count > 0;
            bool showOrthoCategory = !existingOrthoCategories || selectedCategory.CategoryType == CategoryType.Ortho;

            bool existingSpecCategories = _settings.Categories.Where(cat => cat.CategoryType == CategoryType.Spec).ToList().Count > 0;
            bool showSpecCategory = !existingSpecCategories || selectedCategory.CategoryType == CategoryType.Spec;

            // Clearing first keeps repeated calls from stacking duplicate entries.
            _categoryCmbEdit.Properties.Items.Clear();
            // None is never offered as a choice. The filter uses non-short-circuit &
            // and |, so every clause is evaluated; each "type differs or show flag set" pair drops
            // a limited type only when its flag is false.
            _categoryCmbEdit.Properties.Items.AddRange(Enum.GetValues(typeof(CategoryType))
                .Cast<CategoryType>()
                .Where(cat => cat != CategoryType.None & (cat != CategoryType.Iso | showIsoCategory) & (cat != CategoryType.Ortho | showOrthoCategory) & (cat != CategoryType.Spec | showSpecCategory)).ToList());
        }

        private void OnCategoriesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The button state is updated before the property panel is refilled for the newly
            // selected row.
            UpdateTopButtonsState();
            UpdateSelectedCategoryProperties();
        }

        internal void RefreshListView()
        {
            // Repaints the list so the list box picks up changes made directly to the bound
            // collection.
            _categoriesListBox.Refresh();
        }

        private void OnAddCategoryBtn_Click(object sender, EventArgs e)
        {
            AddCategory();
        }

        private void AddCategory()
        {
            // The new category gets a name that no existing name starts with. Start with the
            // resource default N. If any name starts with N, try "N (2)", then "N (3)", and so on.
            // A category named "N (2)" alone still blocks plain N, because it starts with N. A
            // category "N (20)" does not block "N (2)", because the characters differ at ")".
            Category newCategory = new Category();
            string newDefault = PlantToolsResources.SettingsEditor_AddCategory_NewDefault;
            string newDefaultName = newDefault;
            int i = 2;
            while (true)
            {
                bool found = false;
                // The loop only checks whether the filtered sequence has any element; it stops at
                // the first match.
                foreach (Category cat in _settings.Categories.Where(newcat => newcat.Name.StartsWith(newDefaultName)))
                {
                    found = true;
                    break;
                }
                if (!found)
                {
                    break;
                }
                newDefaultName = string.Format("{0} ({1})", newDefault, i);
                i++;
            }
            newCategory.Name = newDefaultName;
            // The type starts as Category.CategoryDefault rather than a type the user picked.
            newCategory.CategoryType = Category.CategoryDefault;
            _settings.AddCategory(newCategory);
            newCategory.IsNewCategory = true;
            // Set after the category is added and flagged as new. This is the value the list box
            // draws through ImageIndexMember.
            newCategory.ImageIndex = newCategory.GetInfoImageIndex();

            RefreshListView();
            if (_categoriesListBox.ItemCount > 0)
            {
                // The last row is selected, and its properties are loaded by
                // UpdateSelectedCategoryProperties below.
                _categoriesListBox.SelectedIndex = _categoriesListBox.ItemCount - 1;
            }

            UpdateTopButtonsState();
            UpdateSelectedCategoryProperties();
        }

        private void OnDeleteCategoryBtn_Click(object sender, EventArgs e)
        {
            Category currentCategory = GetCurrentCategory();
            if (currentCategory != null)
            {
                // The index is read before removal, so the row that moves into that slot can be
                // selected next.
                int currentItemIndex = _categoriesListBox.SelectedIndex;

                // Removes the category from the settings' own collection, so it is gone from the
                // data, not only from the view.
                _settings.Categories.Remove(currentCategory);
                RefreshListView();

                // Example: with 5 rows, deleting index 1 leaves 4, and index 1 now holds the next
                // category. Deleting index 4 leaves 4 rows, so 4 < 4 fails and index 3 is
                // selected. If the list is now empty, neither branch runs.
                if (currentItemIndex < _categoriesListBox.ItemCount)
                {
                    _categoriesListBox.SelectedIndex = currentItemIndex;
                }
                else if (_categoriesListBox.ItemCount > 0)
                {
                    _categoriesListBox.SelectedIndex = _categoriesListBox.ItemCount - 1;
                }

                UpdateTopButtonsState();
                UpdateSelectedCategoryProperties();
            }
        }

        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // DialogResult is set before the conversions; closing with Cancel skips the loop, so
            // expressions are left as they are.
            this.DialogResult = DialogResult.OK;

            foreach (Category cat in _settings.Categories)
            {
                // Node expressions pass false as the third argument and file-name expressions pass
                // true; both also pass the category's type. Every category is converted, including
                // ones the user never opened.
                cat.DocNodeExpression = this.ConvertBetweenDisplayNamesAndPropertyNames(cat.DocNodeExpression, false, false, cat.CategoryType);
                cat.DocFileNameExpression = this.ConvertBetweenDisplayNamesAndPropertyNames(cat.DocFileNameExpression, false, true, cat.CategoryType);
            }

            // Closes once all categories are converted.
            this.Close();
        }

        private System.ComponentModel.IContainer components;
        private BehaviorManager _docBackupPathTextEdit_BehaviorMngr;
        private BehaviorManager _docPathTextEdit_BehaviorMngr;
        private ToolTipController _okBtnToolTipController;
        private ToolTipController _toolTipController;
        private WorkspaceManager _workspaceManager;
        private Bar _barStatusBar;
        private BarAndDockingController _barAndDockingController;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarDockControl barDockControlTop;
        private BarManager _barManager;
        /// <summary>
        /// Its caption is the formatted dialog id that Localize sets.
        /// </summary>
        private BarStaticItem _bsiDialogId;
        private ButtonEdit _docBackupPathTextEdit;
        private ButtonEdit _docPathTextEdit;
        private ButtonEdit _dwgFileNameExpression_Edit;
        private ButtonEdit _dwgNodeExpressionDescription_Edit;
        private CheckEdit _categoryEnableChkBox;
        private CheckEdit _docDetailsChkBox;
        /// <summary>
        /// Hidden in InitializeEditor regardless of the category.
        /// </summary>
        private CheckEdit _docPathSubfolderUse;
        private CheckEdit _docPropertiessChkBox;
        private CheckEdit _docRevisionsChkBox;
        private CheckEdit _docWorkHistoryChkBox;
        private CheckEdit _dwgFileName_Unique;
        /// <summary>
        /// Its Checked state drives, through bindings, the Enabled state of both
        /// _cbeConfigurationSelector and _cbeRevisionTableConfigSelector.
        /// </summary>
        private CheckEdit _cbeVersionRevision_Activate;
        /// <summary>
        /// Repopulated by SetCategoryTypeSelectionList, so its choices depend on which limited
        /// types already exist.
        /// </summary>
        private ComboBoxEdit _categoryCmbEdit;
        /// <summary>
        /// Bound to _settings.Categories in InitializeEditor, with Name as the display member and
        /// ImageIndex as the image member.
        /// </summary>
        private ImageListBoxControl _categoriesListBox;
        private LabelControl _catTypeLbl;
        private LabelControl _description;
        private LabelControl _docBackupPathLbl;
        private LabelControl _docPathLbl;
        private LabelControl _dwgFileNameExpression_Label;
        private LabelControl _dwgNodeExpressionDescription_Label;
        private LabelControl _dwgTabsLbl;
        private LabelControl _enableLbl;
        private LabelControl _header;
        private LabelControl _nameLbl;
        private PanelControl _categoryPanel;
        private PanelControl _plInfo;
        private SimpleButton _addCategoryBtn;
        private SimpleButton _cancelBtn;
        private SimpleButton _deleteCategoryBtn;
        private SimpleButton _docBackupPathTextEdit_Info;
        private SimpleButton _docPathTextEdit_Info;
        private SimpleButton _dwgFileNameExpression_Edit_Info;
        private SimpleButton _dwgNodeExpressionDescription_Edit_Info;
        private SimpleButton _moveBottomCategoryBtn;
        private SimpleButton _moveDownCategoryBtn;
        private SimpleButton _moveTopCategoryBtn;
        private SimpleButton _moveUpCategoryBtn;
        private SimpleButton _okBtn;
        private TextEdit _nameTxtEdit;
        private XtraScrollableControl _settingsPropertiesPanel;
        /// <summary>
        /// SetButtonImages fills it with the Visible, Hidden and Warning images under those keys.
        /// </summary>
        private ImageList _imageList20x20;
        private TableLayoutPanel _buttonPanel;
        private TableLayoutPanel _lpInfo;
        private TableLayoutPanel _tlpSettings;
        private TableLayoutPanel _tableLayoutPanel;
        private TableLayoutPanel _tlpMain;
        private TableLayoutPanel _tlpBase;
        private TableLayoutPanel _tlpDrawingTree;
        private LabelControl _lblVersionRevision_Select;
        private GroupControl _grcGeneral;
        private TableLayoutPanel _tlpGeneral;
        private GroupControl _grpDwgSetip;
        private TableLayoutPanel _tlpDwgSetup;
        private SimpleButton _nameTxtEdit_Info;
        /// <summary>
        /// Hidden in the constructor right after InitializeComponent.
        /// </summary>
        private GroupControl _grpPdfDwf;
        private TableLayoutPanel _tlpPdfDwf;
        private GroupControl _grpVersionRevision;
        private TableLayoutPanel _tlpVersionRevision;
        /// <summary>
        /// The ConfigurationSelectorUtils wraps it, and the constructor attaches
        /// OnConfigurationSelector_SelectedIndexChanged to it.
        /// </summary>
        private ComboBoxEdit _cbeConfigurationSelector;
        private LabelControl _lblRevisionTable_Select;
        /// <summary>
        /// Filled by PopulateRevisionTableConfigSelector before its SelectedIndexChanged handler is
        /// attached.
        /// </summary>
        private ComboBoxEdit _cbeRevisionTableConfigSelector;
    }
}
