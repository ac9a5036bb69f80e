/*
 * Edits a list of category definitions taken from P3dCategoryProcessor._userCategorySettings and
 * held in m_CategorySettings. Each editor handler reads or writes the entry at the list box's
 * SelectedIndex, so those handlers assume a category is selected; only the Plant 3D combo's
 * SelectedIndexChanged checks for -1. The constructor localizes captions and builds the PDF/DWF
 * rows from the categories that exist. AddDrawingTreeTabsAndPupulate then fills the form once,
 * guarded by m_InitialLoading. After that, the check boxes switch DocType flags and the name
 * handler rewrites the name of a new category to the required form.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Win32;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectManager;
using PnP = FenroNor.PlantProjectManager.StaticHelpers;
using PnPConnectMgd = DataObjects.PnPConnectionManager.PnPConnectMgd;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
    /// <summary>
    /// Manages category configuration for PlantProjectManager.
    /// This dialog allows users to define and configure categories with various settings including:
    /// - Document naming formats (files and nodes)
    /// - AutoCAD Plant3D category associations
    /// - Document path settings
    /// - Backup path configuration
    /// Notes:
    /// - Supports drag-and-drop for document and backup path inputs.
    /// - Once a category is used with a project, its name cannot be changed.
    /// </summary>
    public partial class CategorySettingsEditor : XtraFormWithHelpButton, DevExpress.Utils.Serializing.IXtraSerializable
    {
        /// <summary>
        /// Initializes a new instance of the CategorySettingsEditor class.
        /// </summary>
        public CategorySettingsEditor()
        {
            // Sends the constructed command text to the collector log before any UI is built.
            PnPConnectMgd.db_LogIt_To_Collector($"{P3dCategoryProcessor._constructedCommand}");
            // Raised before InitializeComponent so that AddDrawingTreeTabsAndPupulate runs
            // PopulateSettings exactly once and then clears the flag.
            m_InitialLoading = true;
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            SetupFormStartPosition();

            // Set the localized dialog title
            Text = ResourceManager.GetCurrentControlText(this, "Dialog_Title");

            #region Initialize initial nodes
            // The working category starts enabled and carries the new-category marker as its
            // DwgType, which marks a name that can still be edited.
            m_currentCategory = new CategoryDefinition() { Enable = true, DwgType = "ResXX:<New Category>" };
            List<CategoryDefinition> tempCategories = new();

            // From here on, every handler reads and writes category entries through this field.
            m_CategorySettings = P3dCategoryProcessor._userCategorySettings;

            // ItemCheck is subscribed here rather than in the designer code, after
            // InitializeComponent has created the list box.
            _categoriesListBox.ItemCheck += OnCategories_ListItem_ItemCheckChanged;

            // The Plant 3D category combo offers the names from
            // P3dCategoryProcessor.CategoryNameList.
            _categoryCmbEdit.Items.AddRange(P3dCategoryProcessor.CategoryNameList);

            _dwgTabsLbl.Text = ResourceManager.GetCurrentControlText(this, "ResXX:Tabs:");
            _nameLbl.Text = ResourceManager.GetCurrentControlText(this, "ResXX:Name:");
            // These labels span column 0 and the 20-pixel column 1, which holds info buttons such
            // as _nameTxtEdit_Info on other rows.
            _tlpGeneral.SetColumnSpan(_enableLbl, 2);
            _tlpGeneral.SetColumnSpan(_nameLbl, 2);
            _tlpGeneral.SetColumnSpan(_catTypeLbl, 2);
            _tlpGeneral.SetColumnSpan(_dwgTabsLbl, 2);
            _enableLbl.Text = ResourceManager.GetCurrentControlText(this, "ResXX:Enabled:");

            // Some captions are looked up with the control itself as the key owner and others with
            // the form, each through ResourceManager.GetCurrentControlText.
            _docPropertiessChkBox.Text = ResourceManager.GetCurrentControlText(_docPropertiessChkBox, "Checkbox_Properties");
            _docRevisionsChkBox.Text = ResourceManager.GetCurrentControlText(this, "ResXX:Versions");
            _docDetailsChkBox.Text = ResourceManager.GetCurrentControlText(_docDetailsChkBox, "Checkbox_DrawingProperties");
            _docWorkHistoryChkBox.Text = ResourceManager.GetCurrentControlText(_docWorkHistoryChkBox, "Checkbox_WorkHistory");


            _grcGeneral.Text = ResourceManager.GetCurrentControlText(this, "ResXX:General");

            _grpDwgSetip.Text = ResourceManager.GetCurrentControlText(_grpDwgSetip, "Groups_DwgSetup");
            _docPathLbl.Text = ResourceManager.GetCurrentControlText(this, "ResXX:Document Path:");
            _docPathSubfolderUse.Text = ResourceManager.GetCurrentControlText(_docPathSubfolderUse, "Checkbox_UseSubfolder");
            _dwgNodeExpressionDescription_Label.Text = ResourceManager.GetCurrentControlText(_dwgNodeExpressionDescription_Label, "Label_DocNodeFormat");
            _dwgFileNameExpression_Label.Text = ResourceManager.GetCurrentControlText(_dwgFileNameExpression_Label, "Label_DocFileNameFormat");
            _dwgFileName_Unique.Text = ResourceManager.GetCurrentControlText(_dwgFileName_Unique, "Checkbox_DocFileNameUnique");

            _docBackupPathLbl.Text = ResourceManager.GetCurrentControlText(this, "ResXX:Backup Path:");

            _grpPdfDwf.Text = ResourceManager.GetCurrentControlText(_grpPdfDwf, "Groups_PdfDwfSetup");
            // Layout is suspended while the designer's three fixed 20-pixel row styles are cleared
            // and replaced with one 20 percent row for each path label that will be shown.
            _tlpPdfDwf.SuspendLayout();
            _tlpPdfDwf.RowStyles.Clear();

            // Only when the drawing-files category exists do the template and plot-format labels
            // get rows 0 and 1.
            if (Categories.CategoryList.Contains(CategoryDefinition.Categories.DrawingFiles))
            {
                _docTemplatePath_Label.Text = ResourceManager.GetCurrentControlText(_docTemplatePath_Label, "Label_DocTemplatePath");
                _pltDwgFormatPath_Label.Text = ResourceManager.GetCurrentControlText(_pltDwgFormatPath_Label, "Label_PltDwgFormatPath");

                _tlpPdfDwf.RowStyles.Add(new(SizeType.Percent, 20F));
                _tlpPdfDwf.RowStyles.Add(new(SizeType.Percent, 20F));
                _tlpPdfDwf.Controls.Add(_docTemplatePath_Label, 0, 0);
                _tlpPdfDwf.Controls.Add(_pltDwgFormatPath_Label, 0, 1);
            }
            // Only when the DWF category exists does the plot-style label get row 2.
            if (Categories.CategoryList.Contains(CategoryDefinition.Categories.DwfFiles))
            {
                _pdfPlotStylePath_Label.Text = ResourceManager.GetCurrentControlText(_pdfPlotStylePath_Label, "Label_PdfPlotStylePath");

                _tlpPdfDwf.RowStyles.Add(new(SizeType.Percent, 20F));
                _tlpPdfDwf.Controls.Add(_pdfPlotStylePath_Label, 0, 2);
            }
            // RowCount follows the styles just added: 3 when both categories exist, 2 with drawing
            // files only, 1 with DWF only, 0 with neither.
            _tlpPdfDwf.RowCount = _tlpPdfDwf.RowStyles.Count;
            _tlpPdfDwf.ResumeLayout();

            _grpVersionRevision.Text = ResourceManager.GetCurrentControlText(_grpVersionRevision, "Groups_VersionRevision");
            #endregion
        }
        
        private Boolean _isLoading = false;


        /// <summary>
        /// Populates the form with the category settings once, on the initial load.
        /// </summary>
        private void AddDrawingTreeTabsAndPupulate()
        {
            // Later calls find the flag cleared and do nothing, so settings are not populated
            // twice over user edits.
            if (m_InitialLoading)
            {
                // populate settings
                PopulateSettings(m_CategorySettings);

                m_InitialLoading = false;
            }
        }
    }

    #region general initialization controls
    partial class CategorySettingsEditor
    {
        /// <summary>
        /// Handles the CheckedChanged event of the category enable checkbox.
        /// </summary>
        /// <param name="sender">The event sender object.</param>
        /// <param name="e">The event arguments.</param>
        /// <remarks>
        /// Manages the state of other controls based on whether the category is enabled:
        /// - Updates text edit properties
        /// - Manages editor enable/disable states
        /// - Sets document type flags
        /// </remarks>
        private void OnCategoryEnableChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The enable state is stored in the selected entry before any control state changes.
            m_CategorySettings[_categoriesListBox.SelectedIndex].Enable = _categoryEnableChkBox.Checked;

            #region Name TextEdit properties

            // A category whose DwgType is no longer the new-category marker has a fixed name, so
            // the name box becomes read-only and its info button appears; SetupNameTxtEdit_Info
            // applies the same rule.
            if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType != "ResXX:<New Category>")
            {
                _nameTxtEdit.ReadOnly = true;
                _nameTxtEdit.BackColor = SystemColors.Control;
                _nameTxtEdit_Info.Visible = true;
            }
            else
            {
                _nameTxtEdit.ReadOnly = false;
                _nameTxtEdit.BackColor = SystemColors.ControlLightLight;
                _nameTxtEdit_Info.Visible = false;
            }

            #endregion

            #region Enable/Disable Editors

            // When the category is disabled, the general and settings tables are disabled, and the
            // row sizing of the tabs area depends on whether the category holds drawings.
            if (_categoryEnableChkBox.Checked == false)
            {
                _tlpGeneral.Enabled = false;
                _tlpSettings.Enabled = false;

                if (m_CategorySettings[_categoriesListBox.SelectedIndex].DocType.HasFlag(CategoryDefinition.DocumentTypes.Drawings))
                {
                    _tlpBase.Enabled = true;
                    // Properties and Details follow the base category's Drawings flag, while
                    // Versions and Work History follow its Books flag.
                    _docPropertiessChkBox.Enabled = _docDetailsChkBox.Enabled = Categories.BaseCategory.DocTypes.HasFlag(CategoryDefinition.DocumentTypes.Drawings);
                    _docRevisionsChkBox.Enabled = _docWorkHistoryChkBox.Enabled = Categories.BaseCategory.DocTypes.HasFlag(CategoryDefinition.DocumentTypes.Books);

                    // Drawing categories size row 3, the tabs row, to its content and let row 4
                    // take the rest; the else branch swaps the two.
                    _tlpGeneral.RowStyles[3].SizeType = SizeType.AutoSize;
                    _tlpGeneral.RowStyles[4].SizeType = SizeType.Percent;
                }
                else
                {
                    _tlpBase.Enabled = false;

                    _tlpGeneral.RowStyles[3].SizeType = SizeType.Percent;
                    _tlpGeneral.RowStyles[4].SizeType = SizeType.AutoSize;
                }
            }
            else
            {
                _tlpGeneral.Enabled = true;
                _tlpSettings.Enabled = true;

                // Existing categories cannot change their name or their Plant 3D category.
                if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType != "ResXX:<New Category>")
                {
                    _categoryCmbEdit.Enabled = _nameTxtEdit.Enabled = false;

                    if (Categories.CategoryList.Contains(CategoryDefinition.Categories.DrawingFiles))
                    {
                        // CategoryList is indexed by the enum value cast to int, and Item2 is the
                        // DwgType that marks the built-in drawing-files category, whose template
                        // and plot-format editors stay disabled.
                        if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType == Categories.CategoryList[(int)CategoryDefinition.Categories.DrawingFiles].Item2)
                            _docTemplatePath_Label.Enabled = _docTemplatePath_TextEdit.Enabled = _pltDwgFormatPath_Label.Enabled = _pltDwgFormatPath_TextEdit.Enabled = false;
                    }
                    if (Categories.CategoryList.Contains(CategoryDefinition.Categories.DwfFiles))
                    {
                        if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType == Categories.CategoryList[(int)CategoryDefinition.Categories.DwfFiles].Item2)
                            _pdfPlotStylePath_Label.Enabled = _pdfPlotStylePath_Label.Enabled = false;
                    }
                }

                // Drawings is tested before Books, so a category that has both flags gets the
                // drawing layout.
                if (m_CategorySettings[_categoriesListBox.SelectedIndex].DocType.HasFlag(CategoryDefinition.DocumentTypes.Drawings))
                {
                    _tlpBase.Enabled = true;
                    _grpDwgSetip.Enabled = true;

                    _docPropertiessChkBox.Enabled = _docDetailsChkBox.Enabled = Categories.BaseCategory.DocTypes.HasFlag(CategoryDefinition.DocumentTypes.Drawings);
                    _docRevisionsChkBox.Enabled = _docWorkHistoryChkBox.Enabled = Categories.BaseCategory.DocTypes.HasFlag(CategoryDefinition.DocumentTypes.Books);
                }
                else if (m_CategorySettings[_categoriesListBox.SelectedIndex].DocType.HasFlag(CategoryDefinition.DocumentTypes.Books))
                {
                    // A books-only category has no DWG setup, so that group and the node revision
                    // expression editors are disabled.
                    _tlpBase.Enabled = false;
                    _grpDwgSetip.Enabled = false;
                    _docNodeRevExprEdit.Enabled = false;
                    _docNodeRevExprEditDescription_Edit_Info.Enabled = false;
                }
            }

            #endregion
            
            // Flags are recomputed only after every control state is settled, and the mouse-move
            // handler is then called with null event args, so that handler must tolerate null.
            SetCategoryFlags();
            FrmCategirySettings_MouseMove(sender, null);
        }

        /// <summary>
        /// Locks the name box for existing categories and unlocks it for the new-category marker,
        /// using the same test as the enable handler.
        /// </summary>
        private void SetupNameTxtEdit_Info()
        {
            if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType != "ResXX:<New Category>")
            {
                _nameTxtEdit.ReadOnly = true;
                _nameTxtEdit.BackColor = SystemColors.Control;
                _nameTxtEdit_Info.Visible = true;
            }
            else
            {
                _nameTxtEdit.ReadOnly = false;
                _nameTxtEdit.BackColor = SystemColors.Window;
                _nameTxtEdit_Info.Visible = false;
            }
        }

        /// <summary>
        /// Handles the name text box edit value changed event.
        /// Updates the category name and applies naming conventions.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnNameTxtEdit_EditValueChanged(object sender, EventArgs e)
        {
            // While the combo shows the project standard theme, the name and the DwgType are both
            // forced to that theme text, and the method returns before the new-name rules below.
            if (_categoryCmbEdit.Text == P3dCategoryProcessor.ProjectStandardTheme)
            {
                _nameTxtEdit.EditValue = _categoryCmbEdit.Text;
                m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType = _nameTxtEdit.Text;

                _nameTxtEdit_Info.Visible = true;

                return;
            }
            // Only names of categories still carrying the new-category marker are normalized.
            if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType == "ResXX:<New Category>")
            {
                String tmpCat = _nameTxtEdit.Text;
                // Names must start with ApCatKeywordStarter followed by a hyphen; with starter S
                // and typed text "My Cat" the name becomes "S-My Cat".
                if (!tmpCat.StartsWith(P3dCategoryProcessor.ApCatKeywordStarter + "-"))
                {
                    tmpCat = $"{P3dCategoryProcessor.ApCatKeywordStarter}-{tmpCat}";
                    // Assigning EditValue can raise this handler again; on that pass the prefix is
                    // already present, so the text is not prefixed twice.
                    _nameTxtEdit.EditValue = tmpCat;
                }
                // Remove(max) keeps the first CategoryNameMaxLen characters, so a 14-character
                // name with a limit of 10 keeps its first 10, prefix included.
                if (tmpCat.Length > P3dCategoryProcessor.CategoryNameMaxLen)
                {
                    tmpCat = tmpCat.Remove(P3dCategoryProcessor.CategoryNameMaxLen);
                    _nameTxtEdit.EditValue = tmpCat;
                }
                // CheckNameValidity takes the name by ref and may change it; when it reports
                // invalid, only spaces are replaced, so "S-My Cat" becomes "S-My_Cat".
                if (!CategoryDefinition.CheckNameValidity(ref tmpCat))
                {
                    tmpCat = tmpCat.Replace(" ", "_");
                    _nameTxtEdit.EditValue = tmpCat;
                }
            }
        }

        /// <summary>
        /// Handles the custom display text event of the category combo box.
        /// Shows the name info button depending on the displayed category.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCategoryCmbEdit_Properties_CustomDisplayText(object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e)
        {
            // The info button shows only for an existing category whose combo displays the project
            // standard theme; new categories and other themes hide it.
            if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType == "ResXX:<New Category>")
            {
                _nameTxtEdit_Info.Visible = false;
            }
            else if (e.DisplayText == P3dCategoryProcessor.ProjectStandardTheme)
            {
                _nameTxtEdit_Info.Visible = true;
            }
            else
            {
                _nameTxtEdit_Info.Visible = false;
            }
        }

        private void OnCategoryCmbEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when no category is selected, and this handler then changes
            // nothing.
            if (_categoriesListBox.SelectedIndex != -1)
            {
                // For a new category, choosing a theme clears the name and moves focus there so
                // the user types it; DwgType keeps the new-category marker.
                if (m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType == "ResXX:<New Category>")
                {
                    _nameTxtEdit.EditValue = "";
                    _nameTxtEdit.Focus();
                }
                else
                {
                    // Choosing the select-theme placeholder turns an existing entry back into the
                    // new-category marker, which makes its name editable again under
                    // SetupNameTxtEdit_Info.
                    if (_categoryCmbEdit.Text == "ResXX:<--Select Theme-->")
                    {
                        m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType = "ResXX:<New Category>";
                    }
                    else
                    {
                        m_CategorySettings[_categoriesListBox.SelectedIndex].DwgType = _categoryCmbEdit.Text;
                    }
                }

                // The combo text is recorded whichever branch ran.
                _permissableDwgType = _categoryCmbEdit.Text;
            }
        }

        /// <summary>
        /// Handles the document properties checkbox changed event.
        /// Updates document type flags based on checkbox state.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDocPropertiesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The |= and &= ~ pair sets or clears only the Properties bit; for example,
            // Drawings|Properties unchecked leaves Drawings.
            if (_docPropertiessChkBox.Checked)
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType |= CategoryDefinition.DocumentTypes.Properties;
            else
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType &= ~CategoryDefinition.DocumentTypes.Properties;
        }

        /// <summary>
        /// Handles the document versions checkbox changed event.
        /// Updates document type flags based on checkbox state.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDocVersionsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The Versions check box maps to the Revisions flag, set or cleared without touching
            // other bits.
            if (_docRevisionsChkBox.Checked)
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType |= CategoryDefinition.DocumentTypes.Revisions;
            else
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType &= ~CategoryDefinition.DocumentTypes.Revisions;
        }

        /// <summary>
        /// Handles the document details checkbox changed event.
        /// Updates document type flags based on checkbox state.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDocDetailsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The Details check box maps to the DrawingProperties flag.
            if (_docDetailsChkBox.Checked)
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType |= CategoryDefinition.DocumentTypes.DrawingProperties;
            else
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType &= ~CategoryDefinition.DocumentTypes.DrawingProperties;
        }

        /// <summary>
        /// Handles the document work history checkbox changed event.
        /// Updates document type flags based on checkbox state.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnDocWorkHistoryChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The Work History check box maps to the WorkHistory flag, following the same
            // set-or-clear pattern as the three handlers above.
            if (_docWorkHistoryChkBox.Checked)
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType |= CategoryDefinition.DocumentTypes.WorkHistory;
            else
                m_CategorySettings[_categoriesListBox.SelectedIndex].DocType &= ~CategoryDefinition.DocumentTypes.WorkHistory;
        }
    }
    #endregion

    #region Windows Form Designer generated code
    partial class CategorySettingsEditor
    {
        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip nameSuperToolTip = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem nameToolTipTitleItem = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem nameToolTipItem = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.Animation.PushTransition pushTransition = new DevExpress.Utils.Animation.PushTransition();
            _buttonPanel = new TableLayoutPanel();
            _okBtn = new SimpleButton();
            _cancelBtn = new SimpleButton();
            _header = new LabelControl();
            _description = new LabelControl();
            _plInfo = new PanelControl();
            _lpInfo = new TableLayoutPanel();
            _tableLayoutPanel = new TableLayoutPanel();
            _settingsPropertiesPanel = new XtraScrollableControl();
            _tlpSettings = new TableLayoutPanel();
            _grcGeneral = new GroupControl();
            _tlpGeneral = new TableLayoutPanel();
            _dwgTabsLbl = new LabelControl();
            _enableLbl = new LabelControl();
            _categoryEnableChkBox = new CheckEdit();
            _nameLbl = new LabelControl();
            _nameTxtEdit = new TextEdit();
            _catTypeLbl = new LabelControl();
            _categoryCmbEdit = new ComboBoxEdit();
            _tlpBase = new TableLayoutPanel();
            _docPropertiessChkBox = new CheckEdit();
            _docRevisionsChkBox = new CheckEdit();
            _docWorkHistoryChkBox = new CheckEdit();
            _docDetailsChkBox = new CheckEdit();
            _nameTxtEdit_Info = new SimpleButton();
            _grpDwgSetip = new GroupControl();
            _tlpDwgSetup = new TableLayoutPanel();
            _docPathLbl = new LabelControl();
            _docBackupPathTextEdit = new ButtonEdit();
            _docPathTextEdit_Info = new SimpleButton();
            _dwgFileNameExpression_Edit = new ButtonEdit();
            _docBackupPathTextEdit_Info = new SimpleButton();
            _docPathTextEdit = new ButtonEdit();
            _docBackupPathLbl = new LabelControl();
            _dwgNodeExpressionDescription_Edit = new ButtonEdit();
            _dwgFileName_Unique = new CheckEdit();
            _docPathSubfolderUse = new CheckEdit();
            _dwgNodeExpressionDescription_Label = new LabelControl();
            _dwgNodeExpressionDescription_Edit_Info = new SimpleButton();
            _dwgFileNameExpression_Label = new LabelControl();
            _dwgFileNameExpression_Edit_Info = new SimpleButton();
            _grpPdfDwf = new GroupControl();
            _tlpPdfDwf = new TableLayoutPanel();
            _grpVersionRevision = new GroupControl();
            _tlpVersionRevision = new TableLayoutPanel();
            _cbeVersionRevision_Activate = new CheckEdit();
            _lblVersionRevision_Select = new LabelControl();
            _cbeConfigurationSelector = new ComboBoxEdit();
            _lblRevisionTable_Select = new LabelControl();
            _cbeRevisionTableConfigSelector = new ComboBoxEdit();
            _barManager = new DevExpress.XtraBars.BarManager(components);
            _barStatusBar = new DevExpress.XtraBars.Bar();
            _bsiDialogId = new DevExpress.XtraBars.BarStaticItem();
            _barAndDockingController = new DevExpress.XtraBars.BarAndDockingController(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            _tlpDrawingTree = new TableLayoutPanel();
            _addCategoryBtn = new SimpleButton();
            _deleteCategoryBtn = new SimpleButton();
            _moveBottomCategoryBtn = new SimpleButton();
            _moveDownCategoryBtn = new SimpleButton();
            _moveUpCategoryBtn = new SimpleButton();
            _moveTopCategoryBtn = new SimpleButton();
            _categoryPanel = new PanelControl();
            _categoriesListBox = new ImageListBoxControl();
            _imageList20x20 = new ImageList(components);
            _toolTipController = new DevExpress.Utils.ToolTipController(components);
            _docPathTextEdit_BehaviorMngr = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            _docBackupPathTextEdit_BehaviorMngr = new DevExpress.Utils.Behaviors.BehaviorManager(components);
            _okBtnToolTipController = new DevExpress.Utils.ToolTipController(components);
            _tlpMain = new TableLayoutPanel();
            _workspaceManager = new DevExpress.Utils.WorkspaceManager(components);
            _buttonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_plInfo).BeginInit();
            _plInfo.SuspendLayout();
            _lpInfo.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            _settingsPropertiesPanel.SuspendLayout();
            _tlpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_grcGeneral).BeginInit();
            _grcGeneral.SuspendLayout();
            _tlpGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_categoryEnableChkBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_nameTxtEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_categoryCmbEdit.Properties).BeginInit();
            _tlpBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_docPropertiessChkBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docRevisionsChkBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docWorkHistoryChkBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docDetailsChkBox.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_grpDwgSetip).BeginInit();
            _grpDwgSetip.SuspendLayout();
            _tlpDwgSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_docBackupPathTextEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dwgFileNameExpression_Edit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docPathTextEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dwgNodeExpressionDescription_Edit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_dwgFileName_Unique.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docPathSubfolderUse.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_grpPdfDwf).BeginInit();
            _grpPdfDwf.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_grpVersionRevision).BeginInit();
            _grpVersionRevision.SuspendLayout();
            _tlpVersionRevision.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_cbeVersionRevision_Activate.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_cbeConfigurationSelector.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_cbeRevisionTableConfigSelector.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_barManager).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_barAndDockingController).BeginInit();
            _tlpDrawingTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_categoryPanel).BeginInit();
            _categoryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_categoriesListBox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docPathTextEdit_BehaviorMngr).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_docBackupPathTextEdit_BehaviorMngr).BeginInit();
            _tlpMain.SuspendLayout();
            SuspendLayout();
            // 
            // _buttonPanel
            // 
            _buttonPanel.AutoSize = true;
            _buttonPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _buttonPanel.ColumnCount = 3;
            _buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _buttonPanel.ColumnStyles.Add(new ColumnStyle());
            _buttonPanel.ColumnStyles.Add(new ColumnStyle());
            _buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _buttonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _buttonPanel.Controls.Add(_okBtn, 1, 0);
            _buttonPanel.Controls.Add(_cancelBtn, 2, 0);
            _buttonPanel.Dock = DockStyle.Fill;
            _buttonPanel.Location = new Point(0, 487);
            _buttonPanel.Margin = new Padding(0, 8, 0, 0);
            _buttonPanel.Name = "_buttonPanel";
            _buttonPanel.Padding = new Padding(10, 0, 10, 10);
            _buttonPanel.RowCount = 1;
            _buttonPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _buttonPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            _buttonPanel.Size = new Size(642, 33);
            _buttonPanel.TabIndex = 2;
            // 
            // _okBtn
            // 
            _okBtn.Dock = DockStyle.Fill;
            _okBtn.Location = new Point(422, 0);
            _okBtn.Margin = new Padding(10, 0, 0, 0);
            _okBtn.MinimumSize = new Size(0, 23);
            _okBtn.Name = "_okBtn";
            _okBtn.Size = new Size(100, 23);
            _okBtn.TabIndex = 0;
            _okBtn.Text = "ResXX:OK";
            _okBtn.Click += new EventHandler(OnOkBtn_Click);
            // 
            // _cancelBtn
            // 
            _cancelBtn.DialogResult = DialogResult.Cancel;
            _cancelBtn.Dock = DockStyle.Fill;
            _cancelBtn.Location = new Point(532, 0);
            _cancelBtn.Margin = new Padding(10, 0, 0, 0);
            _cancelBtn.MinimumSize = new Size(0, 23);
            _cancelBtn.Name = "_cancelBtn";
            _cancelBtn.Size = new Size(100, 23);
            _cancelBtn.TabIndex = 1;
            _cancelBtn.Text = "ResXX:Cancel";
            _cancelBtn.Click += new EventHandler(OnCancelBtn_Click);
            // 
            // _header
            // 
            _header.Appearance.Font = new Font("Tahoma", 14.25F);
            _header.Appearance.Options.UseFont = true;
            _header.Dock = DockStyle.Fill;
            _header.Location = new Point(13, 13);
            _header.Name = "_header";
            _header.Size = new Size(612, 23);
            _header.TabIndex = 5;
            _header.Text = "ResXX:Setting up categories for PlantProjectManager";
            // 
            // _description
            // 
            _description.Appearance.Options.UseTextOptions = true;
            _description.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            _description.AutoSizeMode = LabelAutoSizeMode.Vertical;
            _description.Dock = DockStyle.Fill;
            _description.Location = new Point(10, 44);
            _description.Margin = new Padding(0, 5, 0, 10);
            _description.Name = "_description";
            _description.Padding = new Padding(10, 0, 0, 0);
            _description.Size = new Size(618, 13);
            _description.TabIndex = 4;
            _description.Text = "ResXX:Define categories and  select options";
            // 
            // _plInfo
            // 
            _plInfo.Appearance.BackColor = Color.White;
            _plInfo.Appearance.Options.UseBackColor = true;
            _plInfo.AutoSize = true;
            _plInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _plInfo.Controls.Add(_lpInfo);
            _plInfo.Dock = DockStyle.Fill;
            _plInfo.Location = new Point(0, 0);
            _plInfo.Margin = new Padding(0);
            _plInfo.Name = "_plInfo";
            _plInfo.Size = new Size(642, 81);
            _plInfo.TabIndex = 7;
            // 
            // _lpInfo
            // 
            _lpInfo.AutoSize = true;
            _lpInfo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _lpInfo.ColumnCount = 1;
            _lpInfo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _lpInfo.Controls.Add(_header, 0, 0);
            _lpInfo.Controls.Add(_description, 0, 1);
            _lpInfo.Dock = DockStyle.Fill;
            _lpInfo.Location = new Point(2, 2);
            _lpInfo.Margin = new Padding(0);
            _lpInfo.Name = "_lpInfo";
            _lpInfo.Padding = new Padding(10);
            _lpInfo.RowCount = 2;
            _lpInfo.RowStyles.Add(new RowStyle());
            _lpInfo.RowStyles.Add(new RowStyle());
            _lpInfo.Size = new Size(638, 77);
            _lpInfo.TabIndex = 6;
            // 
            // _tableLayoutPanel
            // 
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30.68182F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 69.31818F));
            _tableLayoutPanel.Controls.Add(_settingsPropertiesPanel, 1, 0);
            _tableLayoutPanel.Controls.Add(_tlpDrawingTree, 0, 0);
            _tableLayoutPanel.Controls.Add(_categoryPanel, 0, 1);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Location = new Point(0, 81);
            _tableLayoutPanel.Margin = new Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Size = new Size(642, 398);
            _tableLayoutPanel.TabIndex = 1;
            // 
            // _settingsPropertiesPanel
            // 
            _settingsPropertiesPanel.Controls.Add(_tlpSettings);
            _settingsPropertiesPanel.Dock = DockStyle.Fill;
            _settingsPropertiesPanel.FireScrollEventOnMouseWheel = true;
            _settingsPropertiesPanel.Location = new Point(199, 24);
            _settingsPropertiesPanel.Margin = new Padding(3, 24, 3, 3);
            _settingsPropertiesPanel.Name = "_settingsPropertiesPanel";
            _tableLayoutPanel.SetRowSpan(_settingsPropertiesPanel, 2);
            _settingsPropertiesPanel.Size = new Size(440, 371);
            _settingsPropertiesPanel.TabIndex = 2;
            // 
            // _tlpSettings
            // 
            _tlpSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _tlpSettings.AutoSize = true;
            _tlpSettings.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSettings.ColumnCount = 3;
            _tlpSettings.ColumnStyles.Add(new ColumnStyle());
            _tlpSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpSettings.ColumnStyles.Add(new ColumnStyle());
            _tlpSettings.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _tlpSettings.Controls.Add(_grcGeneral, 0, 0);
            _tlpSettings.Controls.Add(_grpDwgSetip, 0, 1);
            _tlpSettings.Controls.Add(_grpPdfDwf, 0, 2);
            _tlpSettings.Controls.Add(_grpVersionRevision, 0, 3);
            _tlpSettings.Location = new Point(8, 9);
            _tlpSettings.Margin = new Padding(10, 10, 0, 10);
            _tlpSettings.Name = "_tlpSettings";
            _tlpSettings.RowCount = 5;
            _tlpSettings.RowStyles.Add(new RowStyle());
            _tlpSettings.RowStyles.Add(new RowStyle());
            _tlpSettings.RowStyles.Add(new RowStyle());
            _tlpSettings.RowStyles.Add(new RowStyle());
            _tlpSettings.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlpSettings.Size = new Size(407, 525);
            _tlpSettings.TabIndex = 1;
            // 
            // _grcGeneral
            // 
            _grcGeneral.AutoSize = true;
            _grcGeneral.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSettings.SetColumnSpan(_grcGeneral, 2);
            _grcGeneral.Controls.Add(_tlpGeneral);
            _grcGeneral.Dock = DockStyle.Fill;
            _grcGeneral.Location = new Point(0, 0);
            _grcGeneral.Margin = new Padding(0, 0, 0, 5);
            _grcGeneral.Name = "_grcGeneral";
            _grcGeneral.Padding = new Padding(5);
            _grcGeneral.Size = new Size(407, 154);
            _grcGeneral.TabIndex = 50;
            _grcGeneral.Text = "ResXX:General";
            // 
            // _tlpGeneral
            // 
            _tlpGeneral.AutoSize = true;
            _tlpGeneral.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpGeneral.ColumnCount = 3;
            _tlpGeneral.ColumnStyles.Add(new ColumnStyle());
            _tlpGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _tlpGeneral.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpGeneral.Controls.Add(_dwgTabsLbl, 0, 3);
            _tlpGeneral.Controls.Add(_enableLbl, 0, 0);
            _tlpGeneral.Controls.Add(_categoryEnableChkBox, 2, 0);
            _tlpGeneral.Controls.Add(_nameLbl, 0, 1);
            _tlpGeneral.Controls.Add(_nameTxtEdit, 2, 1);
            _tlpGeneral.Controls.Add(_catTypeLbl, 0, 2);
            _tlpGeneral.Controls.Add(_categoryCmbEdit, 2, 2);
            _tlpGeneral.Controls.Add(_tlpBase, 2, 3);
            _tlpGeneral.Controls.Add(_nameTxtEdit_Info, 1, 1);
            _tlpGeneral.Dock = DockStyle.Fill;
            _tlpGeneral.Location = new Point(7, 25);
            _tlpGeneral.Margin = new Padding(0);
            _tlpGeneral.Name = "_tlpGeneral";
            _tlpGeneral.RowCount = 5;
            _tlpGeneral.RowStyles.Add(new RowStyle());
            _tlpGeneral.RowStyles.Add(new RowStyle());
            _tlpGeneral.RowStyles.Add(new RowStyle());
            _tlpGeneral.RowStyles.Add(new RowStyle());
            _tlpGeneral.RowStyles.Add(new RowStyle());
            _tlpGeneral.Size = new Size(393, 122);
            _tlpGeneral.TabIndex = 0;
            // 
            // _dwgTabsLbl
            // 
            _dwgTabsLbl.Appearance.Options.UseTextOptions = true;
            _dwgTabsLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _dwgTabsLbl.Dock = DockStyle.Fill;
            _dwgTabsLbl.Location = new Point(0, 78);
            _dwgTabsLbl.Margin = new Padding(0, 0, 5, 3);
            _dwgTabsLbl.MinimumSize = new Size(0, 23);
            _dwgTabsLbl.Name = "_dwgTabsLbl";
            _dwgTabsLbl.Size = new Size(126, 23);
            _dwgTabsLbl.TabIndex = 4;
            _dwgTabsLbl.Text = "ResXX:Tabs:";
            // 
            // _enableLbl
            // 
            _enableLbl.Appearance.Options.UseTextOptions = true;
            _enableLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _enableLbl.Dock = DockStyle.Fill;
            _enableLbl.Location = new Point(0, 0);
            _enableLbl.Margin = new Padding(0, 0, 5, 3);
            _enableLbl.MinimumSize = new Size(0, 23);
            _enableLbl.Name = "_enableLbl";
            _enableLbl.Size = new Size(126, 23);
            _enableLbl.TabIndex = 0;
            _enableLbl.Text = "ResXX:Enabled:";
            // 
            // _categoryEnableChkBox
            // 
            _categoryEnableChkBox.Location = new Point(151, 0);
            _categoryEnableChkBox.Margin = new Padding(0, 0, 0, 3);
            _categoryEnableChkBox.MinimumSize = new Size(0, 23);
            _categoryEnableChkBox.Name = "_categoryEnableChkBox";
            _categoryEnableChkBox.Properties.Caption = "ResXX:";
            _categoryEnableChkBox.Size = new Size(242, 19);
            _categoryEnableChkBox.TabIndex = 16;
            _categoryEnableChkBox.CheckedChanged += new EventHandler(OnCategoryEnableChkBox_CheckedChanged);
            // 
            // _nameLbl
            // 
            _nameLbl.Appearance.Options.UseTextOptions = true;
            _nameLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _nameLbl.Dock = DockStyle.Fill;
            _nameLbl.Location = new Point(0, 26);
            _nameLbl.Margin = new Padding(0, 0, 5, 3);
            _nameLbl.MinimumSize = new Size(0, 23);
            _nameLbl.Name = "_nameLbl";
            _nameLbl.Size = new Size(126, 23);
            _nameLbl.TabIndex = 0;
            _nameLbl.Text = "ResXX:Name:";
            // 
            // _nameTxtEdit
            // 
            _nameTxtEdit.Dock = DockStyle.Fill;
            _nameTxtEdit.Location = new Point(151, 26);
            _nameTxtEdit.Margin = new Padding(0, 0, 0, 3);
            _nameTxtEdit.MinimumSize = new Size(0, 23);
            _nameTxtEdit.Name = "_nameTxtEdit";
            _nameTxtEdit.Properties.MaxLength = 256;
            _nameTxtEdit.Size = new Size(242, 20);
            nameToolTipTitleItem.Text = "ResXX:Set Category Name";
            nameToolTipItem.LeftIndent = 6;
            nameToolTipItem.Text = "ResXX:The category name is limited to 256 chars";
            nameSuperToolTip.Items.Add(nameToolTipTitleItem);
            nameSuperToolTip.Items.Add(nameToolTipItem);
            _nameTxtEdit.SuperTip = nameSuperToolTip;
            _nameTxtEdit.TabIndex = 14;
            _nameTxtEdit.ToolTipIconType = DevExpress.Utils.ToolTipIconType.Hand;
            _nameTxtEdit.EditValueChanged += new EventHandler(OnNameTxtEdit_EditValueChanged);
            // 
            // _catTypeLbl
            // 
            _catTypeLbl.Appearance.Options.UseTextOptions = true;
            _catTypeLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _catTypeLbl.Dock = DockStyle.Fill;
            _catTypeLbl.Location = new Point(0, 52);
            _catTypeLbl.Margin = new Padding(0, 0, 5, 3);
            _catTypeLbl.MinimumSize = new Size(0, 23);
            _catTypeLbl.Name = "_catTypeLbl";
            _catTypeLbl.Size = new Size(126, 23);
            _catTypeLbl.TabIndex = 2;
            _catTypeLbl.Text = "ResXX:Plant 3D Category:";
            // 
            // _categoryCmbEdit
            // 
            _categoryCmbEdit.Dock = DockStyle.Fill;
            _categoryCmbEdit.Location = new Point(151, 52);
            _categoryCmbEdit.Margin = new Padding(0, 0, 0, 3);
            _categoryCmbEdit.MinimumSize = new Size(0, 23);
            _categoryCmbEdit.Name = "_categoryCmbEdit";
            _categoryCmbEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _categoryCmbEdit.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            _categoryCmbEdit.Properties.CustomItemDisplayText += new CustomItemDisplayTextEventHandler(OnCategoryCmbEdit_Properties_CustomItemDisplayText);
            _categoryCmbEdit.Properties.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(OnCategoryCmbEdit_Properties_CustomDisplayText);
            _categoryCmbEdit.Size = new Size(242, 20);
            _categoryCmbEdit.TabIndex = 15;
            _categoryCmbEdit.SelectedIndexChanged += new EventHandler(OnCategoryCmbEdit_SelectedIndexChanged);
            // 
            // _tlpBase
            // 
            _tlpBase.AutoSize = true;
            _tlpBase.ColumnCount = 3;
            _tlpBase.ColumnStyles.Add(new ColumnStyle());
            _tlpBase.ColumnStyles.Add(new ColumnStyle());
            _tlpBase.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpBase.Controls.Add(_docPropertiessChkBox, 0, 0);
            _tlpBase.Controls.Add(_docRevisionsChkBox, 1, 0);
            _tlpBase.Controls.Add(_docWorkHistoryChkBox, 0, 1);
            _tlpBase.Controls.Add(_docDetailsChkBox, 1, 1);
            _tlpBase.Dock = DockStyle.Fill;
            _tlpBase.Location = new Point(151, 78);
            _tlpBase.Margin = new Padding(0);
            _tlpBase.Name = "_tlpBase";
            _tlpBase.RowCount = 2;
            _tlpGeneral.SetRowSpan(_tlpBase, 2);
            _tlpBase.RowStyles.Add(new RowStyle());
            _tlpBase.RowStyles.Add(new RowStyle());
            _tlpBase.Size = new Size(242, 44);
            _tlpBase.TabIndex = 27;
            // 
            // _docPropertiessChkBox
            // 
            _docPropertiessChkBox.Dock = DockStyle.Fill;
            _docPropertiessChkBox.Location = new Point(0, 0);
            _docPropertiessChkBox.Margin = new Padding(0, 0, 10, 3);
            _docPropertiessChkBox.MinimumSize = new Size(0, 23);
            _docPropertiessChkBox.Name = "_docPropertiessChkBox";
            _docPropertiessChkBox.Properties.AutoWidth = true;
            _docPropertiessChkBox.Properties.Caption = "ResXX:Properties";
            _docPropertiessChkBox.Size = new Size(118, 23);
            _docPropertiessChkBox.TabIndex = 16;
            _docPropertiessChkBox.CheckedChanged += new EventHandler(OnDocPropertiesChkBox_CheckedChanged);
            // 
            // _docRevisionsChkBox
            // 
            _docRevisionsChkBox.Dock = DockStyle.Fill;
            _docRevisionsChkBox.Location = new Point(128, 0);
            _docRevisionsChkBox.Margin = new Padding(0, 0, 10, 3);
            _docRevisionsChkBox.MinimumSize = new Size(0, 23);
            _docRevisionsChkBox.Name = "_docRevisionsChkBox";
            _docRevisionsChkBox.Properties.AutoWidth = true;
            _docRevisionsChkBox.Properties.Caption = "ResXX:Versions";
            _docRevisionsChkBox.Size = new Size(96, 23);
            _docRevisionsChkBox.TabIndex = 17;
            _docRevisionsChkBox.CheckedChanged += new EventHandler(OnDocVersionsChkBox_CheckedChanged);
            // 
            // _docWorkHistoryChkBox
            // 
            _docWorkHistoryChkBox.Dock = DockStyle.Fill;
            _docWorkHistoryChkBox.Location = new Point(0, 22);
            _docWorkHistoryChkBox.Margin = new Padding(0, 0, 10, 3);
            _docWorkHistoryChkBox.MinimumSize = new Size(0, 23);
            _docWorkHistoryChkBox.Name = "_docWorkHistoryChkBox";
            _docWorkHistoryChkBox.Properties.AutoWidth = true;
            _docWorkHistoryChkBox.Properties.Caption = "ResXX:Work History";
            _docWorkHistoryChkBox.Size = new Size(118, 23);
            _docWorkHistoryChkBox.TabIndex = 18;
            _docWorkHistoryChkBox.CheckedChanged += new EventHandler(OnDocWorkHistoryChkBox_CheckedChanged);
            // 
            // _docDetailsChkBox
            // 
            _docDetailsChkBox.Dock = DockStyle.Fill;
            _docDetailsChkBox.Location = new Point(128, 22);
            _docDetailsChkBox.Margin = new Padding(0, 0, 10, 3);
            _docDetailsChkBox.MinimumSize = new Size(0, 23);
            _docDetailsChkBox.Name = "_docDetailsChkBox";
            _docDetailsChkBox.Properties.AutoWidth = true;
            _docDetailsChkBox.Properties.Caption = "ResXX:Details";
            _docDetailsChkBox.Size = new Size(96, 23);
            _docDetailsChkBox.TabIndex = 16;
            _docDetailsChkBox.CheckedChanged += new EventHandler(OnDocDetailsChkBox_CheckedChanged);
            // 
            // _nameTxtEdit_Info
            // 
            _nameTxtEdit_Info.Appearance.BackColor = Color.Transparent;
            _nameTxtEdit_Info.Appearance.Options.UseBackColor = true;
            _nameTxtEdit_Info.AppearanceDisabled.BackColor = Color.Transparent;
            _nameTxtEdit_Info.AppearanceDisabled.Options.UseBackColor = true;
            _nameTxtEdit_Info.AppearanceHovered.BackColor = Color.Transparent;
            _nameTxtEdit_Info.AppearanceHovered.Options.UseBackColor = true;
            _nameTxtEdit_Info.BackgroundImageLayout = ImageLayout.None;
            _nameTxtEdit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _nameTxtEdit_Info.Dock = DockStyle.Fill;
            _nameTxtEdit_Info.ImageOptions.Location = ImageLocation.MiddleCenter;
            _nameTxtEdit_Info.Location = new Point(131, 26);
            _nameTxtEdit_Info.Margin = new Padding(0, 0, 0, 3);
            _nameTxtEdit_Info.Name = "_nameTxtEdit_Info";
            _nameTxtEdit_Info.Size = new Size(20, 23);
            _nameTxtEdit_Info.TabIndex = 37;
            _nameTxtEdit_Info.Visible = false;
            // 
            // _grpDwgSetip
            // 
            _grpDwgSetip.AutoSize = true;
            _grpDwgSetip.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSettings.SetColumnSpan(_grpDwgSetip, 2);
            _grpDwgSetip.Controls.Add(_tlpDwgSetup);
            _grpDwgSetip.Dock = DockStyle.Fill;
            _grpDwgSetip.Location = new Point(0, 159);
            _grpDwgSetip.Margin = new Padding(0, 0, 0, 5);
            _grpDwgSetip.Name = "_grpDwgSetip";
            _grpDwgSetip.Padding = new Padding(5);
            _grpDwgSetip.Size = new Size(407, 187);
            _grpDwgSetip.TabIndex = 51;
            _grpDwgSetip.Text = "ResXX:DWG Setup";
            // 
            // _tlpDwgSetup
            // 
            _tlpDwgSetup.AutoSize = true;
            _tlpDwgSetup.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpDwgSetup.ColumnCount = 3;
            _tlpDwgSetup.ColumnStyles.Add(new ColumnStyle());
            _tlpDwgSetup.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            _tlpDwgSetup.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpDwgSetup.Controls.Add(_docPathLbl, 0, 0);
            _tlpDwgSetup.Controls.Add(_docBackupPathTextEdit, 2, 5);
            _tlpDwgSetup.Controls.Add(_docPathTextEdit_Info, 1, 0);
            _tlpDwgSetup.Controls.Add(_dwgFileNameExpression_Edit, 2, 3);
            _tlpDwgSetup.Controls.Add(_docBackupPathTextEdit_Info, 1, 5);
            _tlpDwgSetup.Controls.Add(_docPathTextEdit, 2, 0);
            _tlpDwgSetup.Controls.Add(_docBackupPathLbl, 0, 5);
            _tlpDwgSetup.Controls.Add(_dwgNodeExpressionDescription_Edit, 2, 2);
            _tlpDwgSetup.Controls.Add(_dwgFileName_Unique, 2, 4);
            _tlpDwgSetup.Controls.Add(_docPathSubfolderUse, 2, 1);
            _tlpDwgSetup.Controls.Add(_dwgNodeExpressionDescription_Label, 0, 2);
            _tlpDwgSetup.Controls.Add(_dwgNodeExpressionDescription_Edit_Info, 1, 2);
            _tlpDwgSetup.Controls.Add(_dwgFileNameExpression_Label, 0, 3);
            _tlpDwgSetup.Controls.Add(_dwgFileNameExpression_Edit_Info, 1, 3);
            _tlpDwgSetup.Dock = DockStyle.Fill;
            _tlpDwgSetup.Location = new Point(7, 25);
            _tlpDwgSetup.Margin = new Padding(0);
            _tlpDwgSetup.Name = "_tlpDwgSetup";
            _tlpDwgSetup.RowCount = 6;
            _tlpDwgSetup.RowStyles.Add(new RowStyle());
            _tlpDwgSetup.RowStyles.Add(new RowStyle());
            _tlpDwgSetup.RowStyles.Add(new RowStyle());
            _tlpDwgSetup.RowStyles.Add(new RowStyle());
            _tlpDwgSetup.RowStyles.Add(new RowStyle());
            _tlpDwgSetup.RowStyles.Add(new RowStyle());
            _tlpDwgSetup.Size = new Size(393, 155);
            _tlpDwgSetup.TabIndex = 0;
            // 
            // _docPathLbl
            // 
            _docPathLbl.Appearance.Options.UseTextOptions = true;
            _docPathLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _docPathLbl.Dock = DockStyle.Fill;
            _docPathLbl.Location = new Point(0, 0);
            _docPathLbl.Margin = new Padding(0, 0, 5, 3);
            _docPathLbl.MinimumSize = new Size(0, 23);
            _docPathLbl.Name = "_docPathLbl";
            _docPathLbl.Size = new Size(136, 23);
            _docPathLbl.TabIndex = 7;
            _docPathLbl.Text = "ResXX:Document Path:";
            // 
            // _docBackupPathTextEdit
            // 
            _docBackupPathTextEdit.Dock = DockStyle.Fill;
            _docBackupPathTextEdit.EditValue = "ResXX:Set Backup Path";
            _docBackupPathTextEdit.Location = new Point(161, 132);
            _docBackupPathTextEdit.Margin = new Padding(0);
            _docBackupPathTextEdit.MinimumSize = new Size(0, 23);
            _docBackupPathTextEdit.Name = "_docBackupPathTextEdit";
            _docBackupPathTextEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _docBackupPathTextEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            _docBackupPathTextEdit.Properties.NullText = "ResXX:Set Backup Path";
            _docBackupPathTextEdit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnDocBackupPathTextEdit_Properties_ButtonClick);
            _docBackupPathTextEdit.Size = new Size(232, 20);
            _docBackupPathTextEdit.TabIndex = 19;
            _docBackupPathTextEdit.TextChanged += new EventHandler(OnDocBackupPathTextEdit_TextChanged);
            _docBackupPathTextEdit.DragDrop += new DragEventHandler(OnDocBackupPathTextEdit_DragDrop);
            _docBackupPathTextEdit.DragOver += new DragEventHandler(OnDocBackupPathTextEdit_DragOver);
            // 
            // _docPathTextEdit_Info
            // 
            _docPathTextEdit_Info.Appearance.BackColor = Color.Transparent;
            _docPathTextEdit_Info.Appearance.Options.UseBackColor = true;
            _docPathTextEdit_Info.AppearanceDisabled.BackColor = Color.Transparent;
            _docPathTextEdit_Info.AppearanceDisabled.Options.UseBackColor = true;
            _docPathTextEdit_Info.AppearanceHovered.BackColor = Color.Transparent;
            _docPathTextEdit_Info.AppearanceHovered.Options.UseBackColor = true;
            _docPathTextEdit_Info.AppearancePressed.BackColor = Color.Transparent;
            _docPathTextEdit_Info.AppearancePressed.Options.UseBackColor = true;
            _docPathTextEdit_Info.BackgroundImageLayout = ImageLayout.None;
            _docPathTextEdit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _docPathTextEdit_Info.ImageOptions.Location = ImageLocation.MiddleCenter;
            _docPathTextEdit_Info.Location = new Point(141, 0);
            _docPathTextEdit_Info.Margin = new Padding(0, 0, 0, 3);
            _docPathTextEdit_Info.Name = "_docPathTextEdit_Info";
            _docPathTextEdit_Info.Size = new Size(14, 23);
            _docPathTextEdit_Info.TabIndex = 35;
            _docPathTextEdit_Info.Visible = false;
            // 
            // _dwgFileNameExpression_Edit
            // 
            _dwgFileNameExpression_Edit.Dock = DockStyle.Fill;
            _dwgFileNameExpression_Edit.EditValue = "ResXX:";
            _dwgFileNameExpression_Edit.Location = new Point(161, 79);
            _dwgFileNameExpression_Edit.Margin = new Padding(0, 0, 0, 3);
            _dwgFileNameExpression_Edit.MinimumSize = new Size(0, 23);
            _dwgFileNameExpression_Edit.Name = "_dwgFileNameExpression_Edit";
            _dwgFileNameExpression_Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            _dwgFileNameExpression_Edit.Properties.ReadOnly = true;
            _dwgFileNameExpression_Edit.Properties.ValidateOnEnterKey = true;
            _dwgFileNameExpression_Edit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnDwgFileNameExpression_Edit_Properties_ButtonClick);
            _dwgFileNameExpression_Edit.Size = new Size(232, 20);
            _dwgFileNameExpression_Edit.TabIndex = 31;
            // 
            // _docBackupPathTextEdit_Info
            // 
            _docBackupPathTextEdit_Info.Appearance.BackColor = Color.Transparent;
            _docBackupPathTextEdit_Info.Appearance.Options.UseBackColor = true;
            _docBackupPathTextEdit_Info.AppearanceDisabled.BackColor = Color.Transparent;
            _docBackupPathTextEdit_Info.AppearanceDisabled.Options.UseBackColor = true;
            _docBackupPathTextEdit_Info.AppearanceHovered.BackColor = Color.Transparent;
            _docBackupPathTextEdit_Info.AppearanceHovered.Options.UseBackColor = true;
            _docBackupPathTextEdit_Info.AppearancePressed.BackColor = Color.Transparent;
            _docBackupPathTextEdit_Info.AppearancePressed.Options.UseBackColor = true;
            _docBackupPathTextEdit_Info.BackgroundImageLayout = ImageLayout.None;
            _docBackupPathTextEdit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _docBackupPathTextEdit_Info.Dock = DockStyle.Fill;
            _docBackupPathTextEdit_Info.ImageOptions.Location = ImageLocation.MiddleCenter;
            _docBackupPathTextEdit_Info.Location = new Point(141, 132);
            _docBackupPathTextEdit_Info.Margin = new Padding(0);
            _docBackupPathTextEdit_Info.Name = "_docBackupPathTextEdit_Info";
            _docBackupPathTextEdit_Info.Size = new Size(20, 23);
            _docBackupPathTextEdit_Info.TabIndex = 43;
            _docBackupPathTextEdit_Info.Visible = false;
            // 
            // _docPathTextEdit
            // 
            _docPathTextEdit.Dock = DockStyle.Fill;
            _docPathTextEdit.Location = new Point(161, 0);
            _docPathTextEdit.Margin = new Padding(0, 0, 0, 3);
            _docPathTextEdit.MinimumSize = new Size(0, 23);
            _docPathTextEdit.Name = "_docPathTextEdit";
            _docPathTextEdit.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            _docPathTextEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            _docPathTextEdit.Properties.NullText = "ResXX:Set Document Path";
            _docPathTextEdit.Size = new Size(232, 20);
            _docPathTextEdit.TabIndex = 19;
            _docPathTextEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnDocPathTextEdit_ButtonClick);
            _docPathTextEdit.TextChanged += new EventHandler(OnDocPathTextEdit_TextChanged);
            _docPathTextEdit.DragDrop += new DragEventHandler(OnDocPathTextEdit_DragDrop);
            _docPathTextEdit.DragOver += new DragEventHandler(OnDocPathTextEdit_DragOver);
            // 
            // _docBackupPathLbl
            // 
            _docBackupPathLbl.Appearance.Options.UseTextOptions = true;
            _docBackupPathLbl.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _docBackupPathLbl.Dock = DockStyle.Fill;
            _docBackupPathLbl.Location = new Point(0, 132);
            _docBackupPathLbl.Margin = new Padding(0);
            _docBackupPathLbl.Name = "_docBackupPathLbl";
            _docBackupPathLbl.Size = new Size(141, 23);
            _docBackupPathLbl.TabIndex = 42;
            _docBackupPathLbl.Text = "ResXX:Backup Path:";
            // 
            // _dwgNodeExpressionDescription_Edit
            // 
            _dwgNodeExpressionDescription_Edit.Dock = DockStyle.Fill;
            _dwgNodeExpressionDescription_Edit.EditValue = "ResXX:";
            _dwgNodeExpressionDescription_Edit.Location = new Point(161, 50);
            _dwgNodeExpressionDescription_Edit.Margin = new Padding(0, 0, 0, 3);
            _dwgNodeExpressionDescription_Edit.MinimumSize = new Size(0, 23);
            _dwgNodeExpressionDescription_Edit.Name = "_dwgNodeExpressionDescription_Edit";
            _dwgNodeExpressionDescription_Edit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            _dwgNodeExpressionDescription_Edit.Properties.ReadOnly = true;
            _dwgNodeExpressionDescription_Edit.Properties.ValidateOnEnterKey = true;
            _dwgNodeExpressionDescription_Edit.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(OnDocNodeExpressionDescription_Edit_Properties_ButtonClick);
            _dwgNodeExpressionDescription_Edit.Size = new Size(232, 20);
            _dwgNodeExpressionDescription_Edit.TabIndex = 29;
            _dwgNodeExpressionDescription_Edit.TextChanged += new EventHandler(OnDocPathTextEdit_TextChanged);
            // 
            // _dwgFileName_Unique
            // 
            _dwgFileName_Unique.Dock = DockStyle.Fill;
            _dwgFileName_Unique.Location = new Point(161, 108);
            _dwgFileName_Unique.Margin = new Padding(0, 0, 0, 5);
            _dwgFileName_Unique.Name = "_dwgFileName_Unique";
            _dwgFileName_Unique.Properties.AutoWidth = true;
            _dwgFileName_Unique.Properties.Caption = "ResXX:File name must be unique in sub-folders too";
            _dwgFileName_Unique.Size = new Size(232, 19);
            _dwgFileName_Unique.TabIndex = 41;
            _dwgFileName_Unique.CheckedChanged += new EventHandler(OnDwgFileName_Unique_CheckedChanged);
            // 
            // _docPathSubfolderUse
            // 
            _docPathSubfolderUse.Dock = DockStyle.Fill;
            _docPathSubfolderUse.Location = new Point(161, 26);
            _docPathSubfolderUse.Margin = new Padding(0, 0, 0, 5);
            _docPathSubfolderUse.MinimumSize = new Size(0, 23);
            _docPathSubfolderUse.Name = "_docPathSubfolderUse";
            _docPathSubfolderUse.Properties.AutoWidth = true;
            _docPathSubfolderUse.Properties.Caption = "ResXX:Use sub-folders";
            _docPathSubfolderUse.Size = new Size(232, 23);
            _docPathSubfolderUse.TabIndex = 31;
            _docPathSubfolderUse.CheckedChanged += new EventHandler(OnDocPathSubfolderUseChkBox_CheckedChanged);
            // 
            // _dwgNodeExpressionDescription_Label
            // 
            _dwgNodeExpressionDescription_Label.Appearance.Options.UseTextOptions = true;
            _dwgNodeExpressionDescription_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _dwgNodeExpressionDescription_Label.Dock = DockStyle.Fill;
            _dwgNodeExpressionDescription_Label.Location = new Point(0, 50);
            _dwgNodeExpressionDescription_Label.Margin = new Padding(0, 0, 5, 3);
            _dwgNodeExpressionDescription_Label.MinimumSize = new Size(0, 23);
            _dwgNodeExpressionDescription_Label.Name = "_dwgNodeExpressionDescription_Label";
            _dwgNodeExpressionDescription_Label.Size = new Size(136, 26);
            _dwgNodeExpressionDescription_Label.TabIndex = 8;
            _dwgNodeExpressionDescription_Label.Text = "ResXX:Document node text:";
            // 
            // _dwgNodeExpressionDescription_Edit_Info
            // 
            _dwgNodeExpressionDescription_Edit_Info.Appearance.BackColor = Color.Transparent;
            _dwgNodeExpressionDescription_Edit_Info.Appearance.Options.UseBackColor = true;
            _dwgNodeExpressionDescription_Edit_Info.AppearanceDisabled.BackColor = Color.Transparent;
            _dwgNodeExpressionDescription_Edit_Info.AppearanceDisabled.Options.UseBackColor = true;
            _dwgNodeExpressionDescription_Edit_Info.AppearanceHovered.BackColor = Color.Transparent;
            _dwgNodeExpressionDescription_Edit_Info.AppearanceHovered.Options.UseBackColor = true;
            _dwgNodeExpressionDescription_Edit_Info.AppearancePressed.BackColor = Color.Transparent;
            _dwgNodeExpressionDescription_Edit_Info.AppearancePressed.Options.UseBackColor = true;
            _dwgNodeExpressionDescription_Edit_Info.BackgroundImageLayout = ImageLayout.None;
            _dwgNodeExpressionDescription_Edit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _dwgNodeExpressionDescription_Edit_Info.Dock = DockStyle.Fill;
            _dwgNodeExpressionDescription_Edit_Info.ImageOptions.Location = ImageLocation.MiddleCenter;
            _dwgNodeExpressionDescription_Edit_Info.Location = new Point(141, 50);
            _dwgNodeExpressionDescription_Edit_Info.Margin = new Padding(0, 0, 0, 3);
            _dwgNodeExpressionDescription_Edit_Info.Name = "_dwgNodeExpressionDescription_Edit_Info";
            _dwgNodeExpressionDescription_Edit_Info.Size = new Size(20, 26);
            _dwgNodeExpressionDescription_Edit_Info.TabIndex = 34;
            _dwgNodeExpressionDescription_Edit_Info.Visible = false;
            // 
            // _dwgFileNameExpression_Label
            // 
            _dwgFileNameExpression_Label.Appearance.Options.UseTextOptions = true;
            _dwgFileNameExpression_Label.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            _dwgFileNameExpression_Label.Dock = DockStyle.Fill;
            _dwgFileNameExpression_Label.Location = new Point(0, 79);
            _dwgFileNameExpression_Label.Margin = new Padding(0, 0, 5, 3);
            _dwgFileNameExpression_Label.MinimumSize = new Size(0, 23);
            _dwgFileNameExpression_Label.Name = "_dwgFileNameExpression_Label";
            _dwgFileNameExpression_Label.Size = new Size(136, 26);
            _dwgFileNameExpression_Label.TabIndex = 38;
            _dwgFileNameExpression_Label.Text = "ResXX:File Name Format:";
            // 
            // _dwgFileNameExpression_Edit_Info
            // 
            _dwgFileNameExpression_Edit_Info.Appearance.BackColor = Color.Transparent;
            _dwgFileNameExpression_Edit_Info.Appearance.Options.UseBackColor = true;
            _dwgFileNameExpression_Edit_Info.AppearanceDisabled.BackColor = Color.Transparent;
            _dwgFileNameExpression_Edit_Info.AppearanceDisabled.Options.UseBackColor = true;
            _dwgFileNameExpression_Edit_Info.AppearanceHovered.BackColor = Color.Transparent;
            _dwgFileNameExpression_Edit_Info.AppearanceHovered.Options.UseBackColor = true;
            _dwgFileNameExpression_Edit_Info.AppearancePressed.BackColor = Color.Transparent;
            _dwgFileNameExpression_Edit_Info.AppearancePressed.Options.UseBackColor = true;
            _dwgFileNameExpression_Edit_Info.BackgroundImageLayout = ImageLayout.None;
            _dwgFileNameExpression_Edit_Info.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _dwgFileNameExpression_Edit_Info.Dock = DockStyle.Fill;
            _dwgFileNameExpression_Edit_Info.ImageOptions.Location = ImageLocation.MiddleCenter;
            _dwgFileNameExpression_Edit_Info.Location = new Point(141, 79);
            _dwgFileNameExpression_Edit_Info.Margin = new Padding(0, 0, 0, 3);
            _dwgFileNameExpression_Edit_Info.Name = "_dwgFileNameExpression_Edit_Info";
            _dwgFileNameExpression_Edit_Info.Size = new Size(20, 26);
            _dwgFileNameExpression_Edit_Info.TabIndex = 39;
            _dwgFileNameExpression_Edit_Info.Visible = false;
            // 
            // _grpPdfDwf
            // 
            _grpPdfDwf.AutoSize = true;
            _grpPdfDwf.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSettings.SetColumnSpan(_grpPdfDwf, 2);
            _grpPdfDwf.Controls.Add(_tlpPdfDwf);
            _grpPdfDwf.Dock = DockStyle.Fill;
            _grpPdfDwf.Location = new Point(0, 351);
            _grpPdfDwf.Margin = new Padding(0, 0, 0, 5);
            _grpPdfDwf.Name = "_grpPdfDwf";
            _grpPdfDwf.Padding = new Padding(5);
            _grpPdfDwf.Size = new Size(407, 92);
            _grpPdfDwf.TabIndex = 52;
            _grpPdfDwf.Text = "ResXX:PDF/DWF Setup";
            // 
            // _tlpPdfDwf
            // 
            _tlpPdfDwf.AutoSize = true;
            _tlpPdfDwf.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpPdfDwf.ColumnCount = 2;
            _tlpPdfDwf.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tlpPdfDwf.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _tlpPdfDwf.Dock = DockStyle.Fill;
            _tlpPdfDwf.Location = new Point(7, 25);
            _tlpPdfDwf.Margin = new Padding(0);
            _tlpPdfDwf.Name = "_tlpPdfDwf";
            _tlpPdfDwf.RowCount = 3;
            _tlpPdfDwf.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tlpPdfDwf.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tlpPdfDwf.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _tlpPdfDwf.Size = new Size(393, 60);
            _tlpPdfDwf.TabIndex = 0;
            // 
            // _grpVersionRevision
            // 
            _grpVersionRevision.AutoSize = true;
            _grpVersionRevision.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpSettings.SetColumnSpan(_grpVersionRevision, 2);
            _grpVersionRevision.Controls.Add(_tlpVersionRevision);
            _grpVersionRevision.Dock = DockStyle.Fill;
            _grpVersionRevision.Location = new Point(0, 448);
            _grpVersionRevision.Margin = new Padding(0);
            _grpVersionRevision.Name = "_grpVersionRevision";
            _grpVersionRevision.Padding = new Padding(5);
            _grpVersionRevision.Size = new Size(407, 77);
            _grpVersionRevision.TabIndex = 53;
            _grpVersionRevision.Text = "ResXX:Version/Revision";
            // 
            // _tlpVersionRevision
            // 
            _tlpVersionRevision.AutoSize = true;
            _tlpVersionRevision.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpVersionRevision.ColumnCount = 2;
            _tlpVersionRevision.ColumnStyles.Add(new ColumnStyle());
            _tlpVersionRevision.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpVersionRevision.Controls.Add(_cbeVersionRevision_Activate, 1, 0);
            _tlpVersionRevision.Controls.Add(_lblVersionRevision_Select, 0, 1);
            _tlpVersionRevision.Controls.Add(_cbeConfigurationSelector, 1, 1);
            _tlpVersionRevision.Controls.Add(_lblRevisionTable_Select, 0, 2);
            _tlpVersionRevision.Controls.Add(_cbeRevisionTableConfigSelector, 1, 2);
            _tlpVersionRevision.Dock = DockStyle.Fill;
            _tlpVersionRevision.Location = new Point(7, 25);
            _tlpVersionRevision.Margin = new Padding(0);
            _tlpVersionRevision.Name = "_tlpVersionRevision";
            _tlpVersionRevision.RowCount = 3;
            _tlpVersionRevision.RowStyles.Add(new RowStyle());
            _tlpVersionRevision.RowStyles.Add(new RowStyle());
            _tlpVersionRevision.RowStyles.Add(new RowStyle());
            _tlpVersionRevision.Size = new Size(393, 45);
            _tlpVersionRevision.TabIndex = 0;
            // 
            // _cbeVersionRevision_Activate
            // 
            _cbeVersionRevision_Activate.Dock = DockStyle.Fill;
            _cbeVersionRevision_Activate.Location = new Point(139, 0);
            _cbeVersionRevision_Activate.Margin = new Padding(0, 0, 0, 3);
            _cbeVersionRevision_Activate.MinimumSize = new Size(0, 23);
            _cbeVersionRevision_Activate.Name = "_cbeVersionRevision_Activate";
            _cbeVersionRevision_Activate.Properties.AutoWidth = true;
            _cbeVersionRevision_Activate.Properties.Caption = "ResXX:Activate Version/Revision";
            _cbeVersionRevision_Activate.Size = new Size(254, 23);
            _cbeVersionRevision_Activate.TabIndex = 46;
            // 
            // _lblVersionRevision_Select
            // 
            _lblVersionRevision_Select.Dock = DockStyle.Fill;
            _lblVersionRevision_Select.Location = new Point(3, 25);
            _lblVersionRevision_Select.Name = "_lblVersionRevision_Select";
            _lblVersionRevision_Select.Size = new Size(133, 17);
            _lblVersionRevision_Select.TabIndex = 49;
            _lblVersionRevision_Select.Text = "ResXX:Configuration Name:";
            // 
            // _cbeConfigurationSelector
            // 
            _cbeConfigurationSelector.Dock = DockStyle.Fill;
            _cbeConfigurationSelector.Location = new Point(139, 22);
            _cbeConfigurationSelector.Margin = new Padding(0, 0, 0, 3);
            _cbeConfigurationSelector.MenuManager = _barManager;
            _cbeConfigurationSelector.Name = "_cbeConfigurationSelector";
            _cbeConfigurationSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _cbeConfigurationSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            _cbeConfigurationSelector.Size = new Size(254, 20);
            _cbeConfigurationSelector.TabIndex = 50;
            // 
            // _lblRevisionTable_Select
            // 
            _lblRevisionTable_Select.Dock = DockStyle.Fill;
            _lblRevisionTable_Select.Name = "_lblRevisionTable_Select";
            _lblRevisionTable_Select.Size = new Size(133, 17);
            _lblRevisionTable_Select.TabIndex = 51;
            _lblRevisionTable_Select.Text = "ResXX:Revision Table Configuration:";
            // 
            // _cbeRevisionTableConfigSelector
            // 
            _cbeRevisionTableConfigSelector.Dock = DockStyle.Fill;
            _cbeRevisionTableConfigSelector.Location = new Point(139, 47);
            _cbeRevisionTableConfigSelector.Margin = new Padding(0, 0, 0, 3);
            _cbeRevisionTableConfigSelector.MenuManager = _barManager;
            _cbeRevisionTableConfigSelector.Name = "_cbeRevisionTableConfigSelector";
            _cbeRevisionTableConfigSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _cbeRevisionTableConfigSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            _cbeRevisionTableConfigSelector.Size = new Size(254, 20);
            _cbeRevisionTableConfigSelector.TabIndex = 52;
            // 
            // _barManager
            // 
            _barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] { _barStatusBar });
            _barManager.Controller = _barAndDockingController;
            _barManager.DockControls.Add(barDockControlTop);
            _barManager.DockControls.Add(barDockControlBottom);
            _barManager.DockControls.Add(barDockControlLeft);
            _barManager.DockControls.Add(barDockControlRight);
            _barManager.Form = this;
            _barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] { _bsiDialogId });
            _barManager.MaxItemId = 1;
            _barManager.StatusBar = _barStatusBar;
            // 
            // _barStatusBar
            // 
            _barStatusBar.BarName = "Status bar";
            _barStatusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            _barStatusBar.DockCol = 0;
            _barStatusBar.DockRow = 0;
            _barStatusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            _barStatusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(_bsiDialogId) });
            _barStatusBar.OptionsBar.AllowQuickCustomization = false;
            _barStatusBar.OptionsBar.DrawDragBorder = false;
            _barStatusBar.OptionsBar.DrawSizeGrip = true;
            _barStatusBar.OptionsBar.UseWholeRow = true;
            _barStatusBar.Text = "Status bar";
            // 
            // _bsiDialogId
            // 
            _bsiDialogId.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _bsiDialogId.Caption = "ResXX:#9999";
            _bsiDialogId.Id = 0;
            _bsiDialogId.Name = "_bsiDialogId";
            // 
            // barDockControlTop
            // 
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Dock = DockStyle.Top;
            barDockControlTop.Location = new Point(0, 0);
            barDockControlTop.Manager = _barManager;
            barDockControlTop.Size = new Size(642, 0);
            // 
            // barDockControlBottom
            // 
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Dock = DockStyle.Bottom;
            barDockControlBottom.Location = new Point(0, 520);
            barDockControlBottom.Manager = _barManager;
            barDockControlBottom.Size = new Size(642, 23);
            // 
            // barDockControlLeft
            // 
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Dock = DockStyle.Left;
            barDockControlLeft.Location = new Point(0, 0);
            barDockControlLeft.Manager = _barManager;
            barDockControlLeft.Size = new Size(0, 520);
            // 
            // barDockControlRight
            // 
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Dock = DockStyle.Right;
            barDockControlRight.Location = new Point(642, 0);
            barDockControlRight.Manager = _barManager;
            barDockControlRight.Size = new Size(0, 520);
            // 
            // _tlpDrawingTree
            // 
            _tlpDrawingTree.AutoSize = true;
            _tlpDrawingTree.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpDrawingTree.ColumnCount = 7;
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle());
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle());
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle());
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle());
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle());
            _tlpDrawingTree.ColumnStyles.Add(new ColumnStyle());
            _tlpDrawingTree.Controls.Add(_addCategoryBtn, 0, 0);
            _tlpDrawingTree.Controls.Add(_deleteCategoryBtn, 1, 0);
            _tlpDrawingTree.Controls.Add(_moveBottomCategoryBtn, 6, 0);
            _tlpDrawingTree.Controls.Add(_moveDownCategoryBtn, 5, 0);
            _tlpDrawingTree.Controls.Add(_moveUpCategoryBtn, 4, 0);
            _tlpDrawingTree.Controls.Add(_moveTopCategoryBtn, 3, 0);
            _tlpDrawingTree.Dock = DockStyle.Fill;
            _tlpDrawingTree.Location = new Point(10, 0);
            _tlpDrawingTree.Margin = new Padding(10, 0, 0, 0);
            _tlpDrawingTree.Name = "_tlpDrawingTree";
            _tlpDrawingTree.RowCount = 1;
            _tlpDrawingTree.RowStyles.Add(new RowStyle());
            _tlpDrawingTree.Size = new Size(186, 30);
            _tlpDrawingTree.TabIndex = 10;
            // 
            // _addCategoryBtn
            // 
            _addCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            _addCategoryBtn.Dock = DockStyle.Left;
            _addCategoryBtn.ImageOptions.Location = ImageLocation.MiddleCenter;
            _addCategoryBtn.Location = new Point(3, 3);
            _addCategoryBtn.Name = "_addCategoryBtn";
            _addCategoryBtn.Size = new Size(24, 24);
            _addCategoryBtn.TabIndex = 2;
            _addCategoryBtn.ToolTip = "ResXX:Add category";
            _addCategoryBtn.Click += new EventHandler(OnAddCategoryBtn_Click);
            // 
            // _deleteCategoryBtn
            // 
            _deleteCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            _deleteCategoryBtn.Dock = DockStyle.Left;
            _deleteCategoryBtn.ImageOptions.Location = ImageLocation.MiddleCenter;
            _deleteCategoryBtn.Location = new Point(33, 3);
            _deleteCategoryBtn.Name = "_deleteCategoryBtn";
            _deleteCategoryBtn.Size = new Size(24, 24);
            _deleteCategoryBtn.TabIndex = 3;
            _deleteCategoryBtn.ToolTip = "ResXX:Delete category";
            _deleteCategoryBtn.Click += new EventHandler(OnDeleteCategoryBtn_Click);
            // 
            // _moveBottomCategoryBtn
            // 
            _moveBottomCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            _moveBottomCategoryBtn.Dock = DockStyle.Right;
            _moveBottomCategoryBtn.ImageOptions.Location = ImageLocation.MiddleCenter;
            _moveBottomCategoryBtn.Location = new Point(165, 3);
            _moveBottomCategoryBtn.Name = "_moveBottomCategoryBtn";
            _moveBottomCategoryBtn.Size = new Size(18, 24);
            _moveBottomCategoryBtn.TabIndex = 4;
            _moveBottomCategoryBtn.ToolTip = "ResXX:Move selected Category to bottom of list";
            _moveBottomCategoryBtn.Click += new EventHandler(OnMoveBottomCategoryBtn_Click);
            // 
            // _moveDownCategoryBtn
            // 
            _moveDownCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            _moveDownCategoryBtn.Dock = DockStyle.Right;
            _moveDownCategoryBtn.ImageOptions.Location = ImageLocation.MiddleCenter;
            _moveDownCategoryBtn.Location = new Point(141, 3);
            _moveDownCategoryBtn.Name = "_moveDownCategoryBtn";
            _moveDownCategoryBtn.Size = new Size(18, 24);
            _moveDownCategoryBtn.TabIndex = 5;
            _moveDownCategoryBtn.ToolTip = "ResXX:Move selected Category down in list";
            _moveDownCategoryBtn.Click += new EventHandler(OnMoveDownCategoryBtn_Click);
            // 
            // _moveUpCategoryBtn
            // 
            _moveUpCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            _moveUpCategoryBtn.Dock = DockStyle.Right;
            _moveUpCategoryBtn.ImageOptions.Location = ImageLocation.MiddleCenter;
            _moveUpCategoryBtn.Location = new Point(117, 3);
            _moveUpCategoryBtn.Name = "_moveUpCategoryBtn";
            _moveUpCategoryBtn.Size = new Size(18, 24);
            _moveUpCategoryBtn.TabIndex = 6;
            _moveUpCategoryBtn.ToolTip = "ResXX:Move selected Category up in list";
            _moveUpCategoryBtn.Click += new EventHandler(OnMoveUpCategoryBtn_Click);
            // 
            // _moveTopCategoryBtn
            // 
            _moveTopCategoryBtn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            _moveTopCategoryBtn.Dock = DockStyle.Right;
            _moveTopCategoryBtn.ImageOptions.Location = ImageLocation.MiddleCenter;
            _moveTopCategoryBtn.Location = new Point(93, 3);
            _moveTopCategoryBtn.Name = "_moveTopCategoryBtn";
            _moveTopCategoryBtn.Size = new Size(18, 24);
            _moveTopCategoryBtn.TabIndex = 7;
            _moveTopCategoryBtn.ToolTip = "ResXX:Move selected Category to top of list";
            _moveTopCategoryBtn.Click += new EventHandler(OnMoveTopCategoryBtn_Click);
            // 
            // _categoryPanel
            // 
            _categoryPanel.Controls.Add(_categoriesListBox);
            _categoryPanel.Dock = DockStyle.Fill;
            _categoryPanel.Location = new Point(10, 30);
            _categoryPanel.Margin = new Padding(10, 0, 0, 0);
            _categoryPanel.Name = "_categoryPanel";
            _categoryPanel.Size = new Size(186, 368);
            _categoryPanel.TabIndex = 11;
            // 
            // _categoriesListBox
            // 
            _categoriesListBox.Cursor = Cursors.Default;
            _categoriesListBox.Dock = DockStyle.Fill;
            _categoriesListBox.ImageList = _imageList20x20;
            _categoriesListBox.Location = new Point(2, 2);
            _categoriesListBox.Name = "_categoriesListBox";
            _categoriesListBox.Size = new Size(182, 364);
            _categoriesListBox.TabIndex = 11;
            _categoriesListBox.SelectedIndexChanged += new EventHandler(OnCategoriesListBox_SelectedIndexChanged);
            // 
            // _imageList20x20
            // 
            _imageList20x20.ColorDepth = ColorDepth.Depth8Bit;
            _imageList20x20.ImageSize = new Size(20, 20);
            _imageList20x20.TransparentColor = Color.Transparent;
            // 
            // _okBtnToolTipController
            // 
            _okBtnToolTipController.ReshowDelay = 500;
            // 
            // _tlpMain
            // 
            _tlpMain.AutoSize = true;
            _tlpMain.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tlpMain.ColumnCount = 1;
            _tlpMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tlpMain.Controls.Add(_plInfo, 0, 0);
            _tlpMain.Controls.Add(_buttonPanel, 0, 2);
            _tlpMain.Controls.Add(_tableLayoutPanel, 0, 1);
            _tlpMain.Dock = DockStyle.Fill;
            _tlpMain.Location = new Point(0, 0);
            _tlpMain.Margin = new Padding(0);
            _tlpMain.Name = "_tlpMain";
            _tlpMain.RowCount = 4;
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.RowStyles.Add(new RowStyle());
            _tlpMain.Size = new Size(642, 520);
            _tlpMain.TabIndex = 2;
            // 
            // _workspaceManager
            // 
            _workspaceManager.AllowTransitionAnimation = DevExpress.Utils.DefaultBoolean.False;
            _workspaceManager.SaveTargetControlSettings = true;
            _workspaceManager.TargetControl = this;
            _workspaceManager.TransitionType = pushTransition;
            // 
            // CategorySettingsEditor
            // 
            AcceptButton = _okBtn;
            Appearance.Options.UseFont = true;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = _cancelBtn;
            ClientSize = new Size(642, 543);
            Controls.Add(_tlpMain);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            HelpButton = true;
            IconOptions.ShowIcon = false;
            MinimumSize = new Size(652, 575);
            Name = "CategorySettingsEditor";
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ResXX:Categories Settings";
            HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnCategorySettingsEditor_HelpButtonClicked);
            Activated += new EventHandler(OnCategorySettingsEditor_Activated);
            FormClosed += new FormClosedEventHandler(OnCategorySettingsEditor_FormClosed);
            Load += new EventHandler(OnCategorySettingsEditor_Load);
            HelpRequested += new HelpEventHandler(OnCategorySettingsEditor_HelpRequested);
            _buttonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_plInfo).EndInit();
            _plInfo.ResumeLayout(false);
            _plInfo.PerformLayout();
            _lpInfo.ResumeLayout(false);
            _lpInfo.PerformLayout();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            _settingsPropertiesPanel.ResumeLayout(false);
            _settingsPropertiesPanel.PerformLayout();
            _tlpSettings.ResumeLayout(false);
            _tlpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_grcGeneral).EndInit();
            _grcGeneral.ResumeLayout(false);
            _grcGeneral.PerformLayout();
            _tlpGeneral.ResumeLayout(false);
            _tlpGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_categoryEnableChkBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_nameTxtEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_categoryCmbEdit.Properties).EndInit();
            _tlpBase.ResumeLayout(false);
            _tlpBase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_docPropertiessChkBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docRevisionsChkBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docWorkHistoryChkBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docDetailsChkBox.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_grpDwgSetip).EndInit();
            _grpDwgSetip.ResumeLayout(false);
            _grpDwgSetip.PerformLayout();
            _tlpDwgSetup.ResumeLayout(false);
            _tlpDwgSetup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_docBackupPathTextEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_dwgFileNameExpression_Edit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docPathTextEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_dwgNodeExpressionDescription_Edit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_dwgFileName_Unique.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docPathSubfolderUse.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_grpPdfDwf).EndInit();
            _grpPdfDwf.ResumeLayout(false);
            _grpPdfDwf.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_grpVersionRevision).EndInit();
            _grpVersionRevision.ResumeLayout(false);
            _grpVersionRevision.PerformLayout();
            _tlpVersionRevision.ResumeLayout(false);
            _tlpVersionRevision.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_cbeVersionRevision_Activate.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_cbeConfigurationSelector.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_cbeRevisionTableConfigSelector.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_barManager).EndInit();
            ((System.ComponentModel.ISupportInitialize)_barAndDockingController).EndInit();
            _tlpDrawingTree.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_categoryPanel).EndInit();
            _categoryPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_categoriesListBox).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docPathTextEdit_BehaviorMngr).EndInit();
            ((System.ComponentModel.ISupportInitialize)_docBackupPathTextEdit_BehaviorMngr).EndInit();
            _tlpMain.ResumeLayout(false);
            _tlpMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
    #endregion
}
