/*
 * Drives the first page of the legend configuration wizard. On this page the user picks classes
 * from a class library tree that loads on demand, and edits one grid row per picked class:
 * annotation style, offset, gap, two sort levels and a filter expression. The grid is the working
 * copy. UpdateLegendConfig rebuilds LegendConfig.MappedClassAnnotaion from the rows, in grid
 * order, after each add, remove, move or cell change. UpdateClassAnnoInfo fills the grid from the
 * config when the page is entered. The _updatingControls flag stops the change handlers from
 * writing back while code fills controls. Class and general filters are validated on edit and
 * drive the Next button and IsCompleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PluginUtils.Legend;
using FenroNor.PlantToolsCommon;
using System.Drawing;

namespace FenroNor.PluginUtils.Legend.Wizard
{
    internal partial class ClassWizardPage : LegendConfigWizardPage
    {
        #region Static Fields, Constructors & Destructor

        /// <summary>
        /// Set while code fills the grid or the general sort combo boxes. The CellValueChanged and
        /// combo box handlers return early while it is true, so loading values does not rebuild the
        /// legend config from a half-filled grid.
        /// </summary>
        private bool _updatingControls;
        /// <summary>
        /// Column names of the DataTables bound to both general sort combo boxes. NameColumn holds
        /// the stored value; DisplayNameColumn holds the text that is shown and sorted.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";
        /// <summary>
        /// True while the hint for a disabled Add or Remove button is open. Further mouse moves
        /// over the same button therefore do not reopen it, and moving away hides it only once.
        /// </summary>
        private bool _addRemButtonRowToolTipShown;
        /// <summary>
        /// Delete-style button added to the general filter edit by
        /// AddGeneralFilterGlobalCleanButton; it is shown only while the filter text is not blank.
        /// </summary>
        private EditorButton _generalFilterGlobalClean;

        /// <summary>
        /// Fetched from LogHelper on each access rather than kept in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get => LogHelper.Log();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="wizard"></param>
        public ClassWizardPage(LegendConfigWizard wizard)
            : base(wizard)
        {
            // Subscribes to language changes, builds the controls, then applies skin colours,
            // localized texts and button images. The grid layout panel and the tree are double
            // buffered because both are refilled on every page entry.
            try
            {
                // Removing the handler before adding it keeps a single subscription to the static
                // language event, so Localize runs once per language change.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

                // The controls must exist before skin colours, localized texts and images can be
                // applied to them.
                InitializeComponent();
                SkinColorHelper.ApplySkinColors(this);
                Localize();
                SetVisualStyle();
                ControlUtils.SetControlDoubleBuffer(this._tlpDataLayout);
                ControlUtils.SetControlDoubleBuffer(this._tvcClassTree);
                // Replaces the placeholder edit value set in InitializeComponent, so the general
                // filter starts empty until UpdateGlobalFilterValue loads the stored one.
                this._bteGeneralFilter.EditValue = null;
            }
            catch (Exception ex)
            {
                // Apart from OnRemoveBtn_Click and OnGeneralFilter_ButtonClick, each catch block
                // in this class logs the exception and then rethrows it.
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        #endregion

        #region Events

        #region Other Events

        /// <inheritdoc cref="LegendConfigWizardPage.IsCompleted"/>
        public override bool IsCompleted
        {
            get
            {
                // The page counts as complete only when at least one class is mapped, every
                // mapping has both a class name and an annotation style name, and the general
                // filter edit shows no error. Example: two mappings where the second has no
                // annotation style give false even with a valid filter.
                bool completed = false;

                // An empty mapping list leaves completed false, so the filter check below cannot
                // make it true.
                if (this.LegendConfig.MappedClassAnnotaion.Count > 0)
                {
                    completed = true;

                    foreach (ClassAnnoMappedInfo classAnnoMappedInfo in this.LegendConfig.MappedClassAnnotaion)
                    {
                        if (classAnnoMappedInfo.ClassColumn == null || classAnnoMappedInfo.AnnotationStyleName == null)
                        {
                            completed = false;
                            break;
                        }
                    }

                }
                // Reads the error text set by UpdateGlobalFilterValue. Errors shown on class
                // filter cells in the grid are not part of this check.
                completed = completed && string.IsNullOrWhiteSpace(this._bteGeneralFilter.ErrorText);
                return completed;
            }
        }

        /// <inheritdoc cref="LegendConfigWizardPage.PageName"/>
        public override string PageName => PlantToolsResources.ClassAnnoPage_Title;

        /// <inheritdoc cref="LegendConfigWizardPage.PageNumber"/>
        public override string PageNumber => "1 " + PlantToolsResources.PageNumberSuffix;

        /// <inheritdoc cref="LegendConfigWizardPage.PageDescription"/>
        public override string PageDescription => PlantToolsResources.ClassAnnoPage_Description;

        /// <inheritdoc cref="LegendConfigWizardPage.OnEnterWizardPage"/>
        public override void OnEnterWizardPage()
        {
            try
            {
                // Repaints before the database-bound fill; without a project, the controls stay as
                // they were. The tree is built first, then the grid rows from the config, then the
                // Add and Remove states, which read both the tree selection and the grid rows.
                this.Refresh();
                if (this.Wizard.Project == null) return;
                this.PopulateClassTree();
                this.UpdateClassAnnoInfo();
                this.UpdateAddRemoveButtonState();
                // This also sets the Next button from the general filter result. Because it runs
                // last, it overrides the button state left by the class filter checks in
                // UpdateClassAnnoInfo.
                this.UpdateGlobalFilterValue(this.LegendConfig.GeneralFilter);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <inheritdoc cref="LegendConfigWizardPage.OnLeaveWizardPage"/>
        public override bool OnLeaveWizardPage()
        {
            // Returns false without touching the config when IsCompleted is false.
            bool ok = false;
            try
            {
                if (this.IsCompleted)
                {
                    // Commits a cell that is still in edit mode, so its value is in the grid
                    // before UpdateLegendConfig reads the rows.
                    this._classAnnoDataGrid.EndEdit();
                    this.UpdateLegendConfig();
                    ok = true;
                }
                return ok;

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region Localization 

        /// <summary>
        /// Localize the controls
        /// </summary>
        private void Localize()
        {
            //data Grid Column headers
            this._classNameGridColumn.HeaderText = PlantToolsResources.ClassAnnoPage_ClassNameColumn;
            this._AnnotationStyleName.HeaderText = PlantToolsResources.ClassAnnoPage_AnnoStyleHeaderText;
            this._Gap.HeaderText = PlantToolsResources.ClassAnnoPage_GapHeaderText;
            this._Offset.HeaderText = PlantToolsResources.ClassAnnoPage_OffsetHeaderText;
            this._OrderByLevel1.HeaderText = PlantToolsResources.ClassAnnoPage_OrderByL1HeaderText;
            this._Orderbylevel2.HeaderText = PlantToolsResources.ClassAnnoPage_OrderByL2HeaderText;
            this._Reverselevel1.HeaderText = PlantToolsResources.ClassAnnoPage_ReverseLevel1;
            this._Reverselevel2.HeaderText = PlantToolsResources.ClassAnnoPage_ReverseLevel2;
            this._classFilterGridColumn.HeaderText = PlantToolsResources.ClassAnnoPage_ClassFilter;
            this._generalSortingLabel.Text = PlantToolsResources.LegendWizard_GeneralSorting;

            // The move, add and remove buttons show only the arrow images from SetVisualStyle, so
            // their placeholder texts are cleared and the move buttons carry localized tooltips
            // instead.
            this._btnMoveTopClass.Text = null;
            this._btnMoveTopClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveTopClassBtn_ToolTip;

            this._btnMoveUpClass.Text = null;
            this._btnMoveUpClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveUpClassBtn_ToolTip;

            this._btnMoveDownClass.Text = null;
            this._btnMoveDownClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveDownClassBtn_ToolTip;

            this._btnMoveBottomClass.Text = null;
            this._btnMoveBottomClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveBottomClassBtn_ToolTip;

            // Add and Remove get no plain tooltip here. UpdateAddButtonState and
            // UpdateRemoveButtonState give them super tooltips that explain why they are disabled.
            this._btnRemove.Text = null;
            this._btnAdd.Text = null;
            // Clears the placeholder captions of the two splitter panels.
            this._sccMainLaut.Panel1.Text = null;
            this._sccMainLaut.Panel2.Text = null;
            this._lblGeneralFilter.Text = PlantToolsResources.ClassWizardPage_GlobalFilter_Label;
        }

        /// <summary>
        /// Event handler for when the current language changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Runs on the static language event subscribed in the constructor. Only headers,
            // labels and tooltips change; cell values already in the grid, such as class display
            // names, keep their old text.
            this.Localize();
        }
        #endregion

        #region Visual Style 

        /// <summary>
        /// Set visual style of the controls
        /// </summary>
        private void SetVisualStyle()
        {
            try
            {
                this._btnMoveTopClass.ImageOptions.Image = PlantToolsResources.Arrow2Top_16x16;
                this._btnMoveUpClass.ImageOptions.Image = PlantToolsResources.Arrow2Up_16x16;
                this._btnMoveDownClass.ImageOptions.Image = PlantToolsResources.Arrow2Down_16x16;
                this._btnMoveBottomClass.ImageOptions.Image = PlantToolsResources.Arrow2Bottom_16x16;
                this._btnRemove.ImageOptions.Image = PlantToolsResources.Arrow2Left_8x16;
                this._btnAdd.ImageOptions.Image = PlantToolsResources.Arrow2Right_8x16;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region  DataGrid Events 

        /// <summary>
        /// Rebuilds MappedClassAnnotaion from scratch out of the grid rows, so list order equals
        /// row order and the move buttons reorder the config just by moving rows. Every add,
        /// remove, move and cell edit ends here. It also writes back into the grid: each reverse
        /// cell is reset to the resource text for its parsed sort order, or emptied when its level
        /// has no order-by property.
        /// </summary>
        private void UpdateLegendConfig()
        {
            try
            {
                Localize();

                // Clearing first means a removed row drops out of the config. A row whose class
                // name cell has no Tag is not added back.
                this.LegendConfig.MappedClassAnnotaion.Clear();
              
                foreach (DataGridViewRow row in this._classAnnoDataGrid.Rows)
                {
                    var mappedInfo = new ClassAnnoMappedInfo();
                    // The class column comes from the Tag, which holds the class definition's
                    // internal name. The cell's visible value is the localized display name.
                    if (row.Cells[this._classNameGridColumn.Name].Tag != null)
                    {
                        mappedInfo.ClassColumn = (string)row.Cells[this._classNameGridColumn.Name].Tag;
                    }
                    if (row.Cells[this._AnnotationStyleName.Name].Value != null)
                    {
                        mappedInfo.AnnotationStyleName = (string)row.Cells[this._AnnotationStyleName.Name].Value;
                    }
                    if (row.Cells[this._Offset.Name].Value != null)
                    {
                        // TryParse leaves 0 in the out variable when the text is not a number in
                        // the current culture, so non-numeric text in the Offset cell is stored as
                        // 0. A cell with no value keeps the default of the new
                        // ClassAnnoMappedInfo.
                        double.TryParse(row.Cells[this._Offset.Name].Value.ToString(), out var offset);
                        mappedInfo.Offset = offset;
                    }
                    if (row.Cells[this._Gap.Name].Value != null)
                    {
                        // Same parsing as Offset: text that does not parse stores a gap of 0.
                        double.TryParse(row.Cells[this._Gap.Name].Value.ToString(), out var gap);
                        mappedInfo.Gap = gap;
                    }
                    // An empty string, such as a blank combo box item, leaves Level1.OrderBy
                    // unset, which later empties the level 1 reverse cell.
                    if (row.Cells[this._OrderByLevel1.Name].Value != null && !string.IsNullOrEmpty(row.Cells[this._OrderByLevel1.Name].Value.ToString()))
                    {
                        mappedInfo.Level1.OrderBy = (string)row.Cells[this._OrderByLevel1.Name].Value;
                    }
                    if (row.Cells[this._Orderbylevel2.Name].Value != null && !string.IsNullOrEmpty(row.Cells[this._Orderbylevel2.Name].Value.ToString()))
                    {
                        mappedInfo.Level2.OrderBy = (string)row.Cells[this._Orderbylevel2.Name].Value;
                    }
                    if (row.Cells[this._Reverselevel1.Name].Value != null && !string.IsNullOrEmpty(row.Cells[this._Reverselevel1.Name].Value.ToString()))
                    {
                        var value = (string)row.Cells[this._Reverselevel1.Name].Value;
                        // Text starting with "Z-A", in any case, maps to Descending; any other
                        // non-blank text maps to Ascending; whitespace only maps to None. Example:
                        // "z-a ..." gives Descending, "A-Z ..." gives Ascending.
                        mappedInfo.Level1.SortOrder = string.IsNullOrWhiteSpace(value) ? SortOrder.None :
                                    value.StartsWith("Z-A", StringComparison.CurrentCultureIgnoreCase) ? SortOrder.Descending : SortOrder.Ascending;
                    }
                    if (row.Cells[this._Reverselevel2.Name].Value != null && !string.IsNullOrEmpty(row.Cells[this._Reverselevel2.Name].Value.ToString()))
                    {
                        var value = (string)row.Cells[this._Reverselevel2.Name].Value;
                        mappedInfo.Level2.SortOrder = string.IsNullOrWhiteSpace(value) ? SortOrder.None :
                                    value.StartsWith("Z-A", StringComparison.CurrentCultureIgnoreCase) ? SortOrder.Descending : SortOrder.Ascending;
                    }
                   
                    //fix up
                    if (!string.IsNullOrEmpty(mappedInfo.Level1.OrderBy))
                    {
                        // Shows the parsed order as the SortOrder_Descending or
                        // SortOrder_Ascending resource text, or an empty cell for None. A level
                        // without an order-by property always gets an empty reverse cell, so a
                        // reverse choice does not outlive its property.
                        row.Cells[this._Reverselevel1.Name].Value = mappedInfo.Level1.SortOrder == SortOrder.Descending ? PlantToolsResources.SortOrder_Descending :
                            mappedInfo.Level1.SortOrder == SortOrder.Ascending ? PlantToolsResources.SortOrder_Ascending : string.Empty;
                    }
                    else if (string.IsNullOrEmpty(mappedInfo.Level1.OrderBy))
                    {
                        row.Cells[this._Reverselevel1.Name].Value = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(mappedInfo.Level2.OrderBy))
                    {
                        row.Cells[this._Reverselevel2.Name].Value = mappedInfo.Level2.SortOrder == SortOrder.Descending ? PlantToolsResources.SortOrder_Descending :
                            mappedInfo.Level2.SortOrder == SortOrder.Ascending ? PlantToolsResources.SortOrder_Ascending : string.Empty;
                    }
                    else if (mappedInfo.Level2 == null || string.IsNullOrEmpty(mappedInfo.Level2.OrderBy))
                    {
                        row.Cells[this._Reverselevel2.Name].Value = string.Empty;
                    }
                    // A blank or whitespace-only filter is stored as null.
                    if (row.Cells[this._classFilterGridColumn.Name].Value != null)
                    {
                        var filter = (string)row.Cells[this._classFilterGridColumn.Name].Value;
                        mappedInfo.Filter = string.IsNullOrWhiteSpace(filter) ? null : filter;
                    }
                    // Only rows with a class name enter the config, and these are the entries
                    // IsCompleted checks.
                    if (mappedInfo.ClassColumn != null)
                    {
                        this.LegendConfig.MappedClassAnnotaion.Add(mappedInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Fills the grid from MappedClassAnnotaion, the reverse of UpdateLegendConfig. Each
        /// entry's class name is resolved against the project database. Values are set with
        /// _updatingControls raised, so the CellValueChanged handler does not rebuild the config
        /// from a partly filled grid. With an empty mapping list, the grid is only cleared and the
        /// general sort and filter controls are left as they were.
        /// </summary>
        private void UpdateClassAnnoInfo()
        {
            try
            {
                this._classAnnoDataGrid.Rows.Clear();
                this._updatingControls = true;
             

                // The sort mode items do not depend on the mapped classes, so they are filled even
                // when no class is mapped.
                this.PopulateGeneralSortModeComboBox();

                if (LegendConfig.MappedClassAnnotaion.Count > 0)
                {
                    foreach (var item in LegendConfig.MappedClassAnnotaion)
                    {
                        IClassDefinition classDef = null;
                       // An entry whose ClassColumn no longer resolves to a class definition in
                       // the current project database is skipped.
                       classDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(item.ClassColumn);
                       if (classDef == null) continue;
                        
                        // Rows.Add() returns the index of the new last row, which is used to fetch
                        // that row.
                        var row = this._classAnnoDataGrid.Rows[this._classAnnoDataGrid.Rows.Add()];
                        // The visible value is the localized display name and the Tag is the
                        // internal name. UpdateLegendConfig and the filter handlers read the Tag,
                        // while the Add button check compares the visible value with the tree node
                        // text.
                        row.Cells[this._classNameGridColumn.Name].Value = classDef.LocalizedDisplayName;
                        row.Cells[this._classNameGridColumn.Name].Tag = classDef.Name;
                        row.Cells[this._Offset.Name].Value = item.Offset;
                        row.Cells[this._Gap.Name].Value = item.Gap;

                        // The style, order-by and reverse cells are combo box cells, and their
                        // values are assigned only after these three calls for the row. A combo
                        // box cell value that is not among the cell's items raises the grid's
                        // DataError event.
                        this.PopulateAnnoStyleGrid(classDef.Name, row);
                        this.PopulateP2DPropertyGrid(classDef.Name, row);
                        this.PopulateReverseLevelPropertyGrid(row);

                        row.Cells[this._AnnotationStyleName.Name].Value = item.AnnotationStyleName;
                        row.Cells[this._OrderByLevel1.Name].Value = item.Level1.OrderBy;
                        row.Cells[this._Orderbylevel2.Name].Value = item.Level2.OrderBy;

                        //reverse
                        if (!string.IsNullOrEmpty(item.Level1.OrderBy))
                        {
                            // The reverse cell shows the resource text for Ascending or
                            // Descending. It is empty when the level has no order-by property or
                            // its order is None.
                            row.Cells[this._Reverselevel1.Name].Value = item.Level1.SortOrder == SortOrder.Descending ? PlantToolsResources.SortOrder_Descending :
                                item.Level1.SortOrder == SortOrder.Ascending ? PlantToolsResources.SortOrder_Ascending : string.Empty;
                        }
                        else if (string.IsNullOrEmpty(item.Level1.OrderBy))
                        {
                            row.Cells[this._Reverselevel1.Name].Value = string.Empty;
                        }
                        else
                        {
                            row.Cells[this._Reverselevel1.Name].Value = item.Level1.SortOrder;
                        }

                        if (!string.IsNullOrEmpty(item.Level2.OrderBy))
                        {
                            row.Cells[this._Reverselevel2.Name].Value = item.Level2.SortOrder == SortOrder.Descending ? PlantToolsResources.SortOrder_Descending :
                                item.Level2.SortOrder == SortOrder.Ascending ? PlantToolsResources.SortOrder_Ascending : string.Empty;
                        }
                        else if (string.IsNullOrEmpty(item.Level2.OrderBy))
                        {
                            row.Cells[this._Reverselevel2.Name].Value = string.Empty;
                        }
                        else
                        {
                            row.Cells[this._Reverselevel2.Name].Value = item.Level2.SortOrder;
                        }
                        // A null filter leaves the cell empty.
                        row.Cells[this._classFilterGridColumn.Name].Value = item.Filter;
                    }
                    // Row 0 exists only when at least one entry resolved to a class.
                    // UpdateMoveButtonStates relies on a selected cell being present.
                    if (this._classAnnoDataGrid.Rows.Count > 0)
                    {
                        // Selecting the first cell gives UpdateMoveButtonStates, which is called
                        // without an index, a selected cell to read.
                        this._classAnnoDataGrid.Rows[0].Cells[0].Selected = true;
                        this.UpdateMoveButtonStates();
                    }

                    //General Sort and Filter
                    this.UpdateGeneralSortProperty();
                    // Pushes the stored sort mode into its combo box; the sort property combo box
                    // was rebound just before this from the classes now in the config.
                    this.UpdateGeneralSortOrder();

                    //fill up tag property and validdate filter
                    this.ValidateDataGrid();
                    //General Filter
                    this.UpdateGeneralFilter();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                // Clears the flag even when a row fails to load, so later user edits are written
                // back again.
                this._updatingControls = false;
            }
        }

        /// <summary>
        /// Collects each definition's Name once, keeping first-seen order; a null list gives an
        /// empty list. Example: definitions named A, B, A give [A, B].
        /// </summary>
        private List<string> GetClassNames(List<IClassDefinition> classDefinitions)
        {
            List<string> classNames = new List<string>();
            try
            {
                if (classDefinitions != null)
                {
                    foreach (var item in classDefinitions)
                    {
                        if (!classNames.Contains(item.Name)) classNames.Add(item.Name);
                    }
                }
                return classNames;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #region Sorting Control

        /// <summary>
        /// Binds the sort mode combo box to a three-row table of SortOrder values with localized
        /// display text. The Name column is typed SortOrder, so SelectedValue is a boxed SortOrder
        /// that the change handler casts directly. The view is sorted by display text: the None row
        /// has empty text and sorts ahead of the non-empty texts, while the order of Ascending and
        /// Descending depends on the current language.
        /// </summary>
        private void PopulateGeneralSortModeComboBox()
        {
            try
            {
                DataTable dt = new DataTable();
                var nameCol = new DataColumn(NameColumn, typeof(SortOrder));
                var displayname = new DataColumn(DisplayNameColumn, typeof(string));
                dt.Columns.Add(nameCol);
                dt.Columns.Add(displayname);
                var row = dt.NewRow();
                row[NameColumn] = SortOrder.None;
                row[DisplayNameColumn] = string.Empty;
                dt.Rows.Add(row);

                var row1 = dt.NewRow();
                row1[NameColumn] = SortOrder.Ascending;
                row1[DisplayNameColumn] = PlantToolsResources.SortOrder_Ascending;

                dt.Rows.Add(row1);
                var row2 = dt.NewRow();
                row2[NameColumn] = SortOrder.Descending;
                row2[DisplayNameColumn] = PlantToolsResources.SortOrder_Descending;

                dt.Rows.Add(row2);

                DataView view = new DataView(dt);
                view.Sort = DisplayNameColumn;

                // Assigning DataSource changes the selection and can fire SelectedValueChanged.
                // The caller, UpdateClassAnnoInfo, has _updatingControls set, so that event does
                // not write to GeneralSort.
                _generalSortModeComboBox.DataSource = view;
                _generalSortModeComboBox.ValueMember = NameColumn;
                _generalSortModeComboBox.DisplayMember = DisplayNameColumn;

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Returns the properties of the first class that every other class also has, keyed by
        /// internal name, with the localized display name as value. Example: the first class has
        /// Tag and Size and the second has only Tag, giving {Tag}. A single class returns all of
        /// its AllProperties; a null or empty list returns an empty dictionary.
        /// </summary>
        private Dictionary<string, string> GetClassesCommonProperties(List<IClassDefinition> classDefinitions)
        {
            Dictionary<string, string> properties = new Dictionary<string, string>();
            try
            {
                if (classDefinitions != null && classDefinitions.Count > 0)
                {
                    foreach (var obj in classDefinitions[0].AllProperties)
                    {
                        bool add = true;
                        for (int i = 1; i < classDefinitions.Count; i++)
                        {
                            // Stops checking a property at the first class that lacks it.
                            if (!classDefinitions[i].HasProperty(obj.Name, false))
                            {
                                add = false;
                                break;
                            }
                        }
                        if (add)
                        {
                            properties.Add(obj.Name, obj.LocalizedDisplayName);
                        }
                    }
                }
                return properties;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Update General Sort Property
        /// </summary>
        private void UpdateGeneralSortProperty()
        {

            // Saves and restores the caller's flag instead of clearing it, so a call nested inside
            // UpdateClassAnnoInfo keeps that method's suppression in place.
            bool saved = _updatingControls;
            try
            {
                _updatingControls = true;
                
                // Reads the mapped classes from the config, not the grid, so callers update the
                // config first. Class names that no longer resolve are skipped.
                List<IClassDefinition> classDefinitions = new List<IClassDefinition>();
              
                foreach (var item in LegendConfig.MappedClassAnnotaion)
                {
                    IClassDefinition classDef = null;
                        classDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(item.ClassColumn);
                    if (classDef != null)
                        classDefinitions.Add(classDef);
                }

                // Only properties shared by all mapped classes are offered as the general sort
                // key.
                Dictionary<string, string> properties = GetClassesCommonProperties(classDefinitions);

                //combo box data source
                DataTable dt = new DataTable();
                var nameCol = new DataColumn(NameColumn);
                var displayname = new DataColumn(DisplayNameColumn);
                dt.Columns.Add(nameCol);
                dt.Columns.Add(displayname);

                // The empty first row lets the user choose no general sort. Its empty display text
                // keeps it at the top after sorting.
                var row0 = dt.NewRow();
                row0[NameColumn] = string.Empty;
                row0[DisplayNameColumn] = string.Empty;
                dt.Rows.Add(row0);

                foreach (var obj in properties)
                {
                    var row = dt.NewRow();
                    row[NameColumn] = obj.Key;
                    row[DisplayNameColumn] = obj.Value;
                    dt.Rows.Add(row);
                }

                DataView view = new DataView(dt);
                view.Sort = DisplayNameColumn;

                // Rebinding after each add or remove resets the choices; the raised flag keeps the
                // resulting selection change out of GeneralSort.
                _generalSortPropertyComboBox.DataSource = view;
                _generalSortPropertyComboBox.ValueMember = NameColumn;
                _generalSortPropertyComboBox.DisplayMember = DisplayNameColumn;
                // A stored sort property that is no longer shared is cleared from the config
                // rather than shown. Example: sorted by Size, then adding a class without Size
                // sets OrderBy to null.
                if (LegendConfig.GeneralSort != null && !string.IsNullOrEmpty(LegendConfig.GeneralSort.OrderBy))
                {
                    if (properties.ContainsKey(LegendConfig.GeneralSort.OrderBy))
                    {
                        this._generalSortPropertyComboBox.SelectedValue = LegendConfig.GeneralSort.OrderBy;
                    }
                    else
                    {
                        LegendConfig.GeneralSort.OrderBy = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                _updatingControls = saved;
            }
        }
        /// <summary>
        /// Selects the stored sort mode in its combo box. None is not selected explicitly, so in
        /// that case the combo box keeps the item it already shows.
        /// </summary>
        private void UpdateGeneralSortOrder()
        {
            bool saved = _updatingControls;
            try
            {
                _updatingControls = true;

                if (LegendConfig.GeneralSort.SortOrder != SortOrder.None)
                {
                    this._generalSortModeComboBox.SelectedValue = LegendConfig.GeneralSort.SortOrder;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                _updatingControls = false;
            }
        }
        #endregion
        /// <summary>
        /// Header cells report index -1 and are ignored. Every real cell edit rebuilds the whole
        /// config and tells the wizard that the completed status may have changed.
        /// </summary>
        private void OnDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (_updatingControls) return;

                if (e.RowIndex != -1 && e.ColumnIndex != -1)
                {
                    this.UpdateLegendConfig();
                    this.RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Fires only when the user deletes rows from the grid with the keyboard. Removal through
        /// the Remove button does not raise it, so that path updates the config itself.
        /// </summary>
        private void OnDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            try
            {
                this.UpdateLegendConfig();
                this.RaiseCompletedStatusChangedEvent();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Catch current cell is dirty event and commit the changed instatnly instead of waiting for leaving the cell or pressing enter.
        /// Usefull so that the current value is available for click event in the cell, ie, trigger the selecting action immediately.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (_classAnnoDataGrid.IsCurrentCellDirty)
                {
                    if (_classAnnoDataGrid.CurrentCell != null && _classAnnoDataGrid.CurrentCell is DataGridViewCheckBoxCell)
                    {
                        _classAnnoDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler for when Data Erorr Occurs in the DataGridView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks>prevent the default MessageBox pop up for now</remarks>
        private void OnDataGridView_ClassAnnoDGV_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnDataGridView_ClassAnnoDGV_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler for when a cell gets clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClassAnnoDGV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Passes the clicked row index, which is -1 for a column header click;
            // UpdateMoveButtonStates then treats -1 as "use the selected cell".
            try
            {
                this.UpdateMoveButtonStates(e.RowIndex);
                this.UpdateAddRemoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Runs for every painted cell but only acts on the filter column, rebuilding the tooltip
        /// each time so it follows the current value and error text. Example: value "X&gt;1" with
        /// error "E" gives "X&gt;1", a blank line, "E", a blank line, then the fixed help text.
        /// </summary>
        private void OnDataGridView_ClassAnnoDGV_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                if (sender is DataGridView)
                {
                    var dataGridView = sender as DataGridView;
                    var columIndex = this._classFilterGridColumn.Index;
                    if (e.ColumnIndex == columIndex)
                    {
                        var cell = dataGridView.Rows[e.RowIndex].Cells[this._classFilterGridColumn.Name];
                        var tooltip = cell.Value != null ? (string)cell.Value + Environment.NewLine + Environment.NewLine : string.Empty;
                        if (!string.IsNullOrWhiteSpace(cell.ErrorText))
                        {
                            tooltip += cell.ErrorText + Environment.NewLine + Environment.NewLine;
                        }
                        tooltip += PlantToolsResources.ClassWizardPage_ClassFilter_Tooltip;
                        cell.ToolTipText = tooltip;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Opens the expression editor for a double-clicked filter cell. The starting expression is
        /// the filter stored in the config for the row's class, not the cell text. On Cancel that
        /// stored value is still written back to the cell, so Cancel resets the cell to the saved
        /// filter. Afterwards the edit is ended and the expression validated, which also sets the
        /// Next button.
        /// </summary>
        private void OnDataGridView_ClassAnnoDGV_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                var dataGridView = sender as DataGridView;
                if(dataGridView != null)
                {
                    var columIndex = this._classFilterGridColumn.Index;
                    if (e.ColumnIndex == columIndex && e.RowIndex >= 0)
                    {
                        // The class is identified by the Tag of the name cell in the same row.
                        var cell = dataGridView.Rows[e.RowIndex].Cells[this._classNameGridColumn.Name];
                        if (cell.Tag != null)
                        {
                            string className = cell.Tag.ToString();
                            if (!string.IsNullOrWhiteSpace(className))
                            {
                                var filterProps = this.GetClassFilter_Properties(className, out var categorizedProps);

                                var propertyDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(className);
                                // Trimmed; null when the class has no mapping or no filter.
                                var curExpression = this.LegendConfig.MappedClassAnnotaion.FirstOrDefault(o => className.Equals(o.ClassColumn))?.Filter?.Trim();

                                ExpressionEditor editor = new ExpressionEditor(curExpression, filterProps);
                             
                                if (editor.ShowDialog(this) == DialogResult.OK)
                                {
                                    curExpression = editor.Expression.Trim();
                                }

                                //update cell value if needed
                                var gridCell = dataGridView.Rows[e.RowIndex].Cells[this._classFilterGridColumn.Name];
                                // Setting Value raises CellValueChanged, which rebuilds the config
                                // with the new filter when the value differs.
                                gridCell.Value = curExpression;
                                dataGridView.EndEdit();

                                this.UpdateClassFilterValue(className, curExpression, gridCell);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Builds the columns offered by the filter expression editor: each property in the class
        /// definition's Properties, followed by each ExtraProperties value. Returns null when the
        /// class name is blank, the definition is not found, or the class has no mapping in the
        /// config. The categorized list is built in parallel with the same entries and is returned
        /// through the out parameter, null in the same cases.
        /// </summary>
        private List<ExpressionColumnInfo> GetClassFilter_Properties(string className, out List<CategorizedProperty> categorizedProperties)
        {
            categorizedProperties = null;
            List<ExpressionColumnInfo> propertiesInfo = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(className))
                {
                    var propertyDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(className);
                    var mappedClassAnnoInfo = LegendConfig.MappedClassAnnotaion.FirstOrDefault(o => className.Equals(o.ClassColumn));
                    if (propertyDef != null && mappedClassAnnoInfo != null)
                    {
                      
                        propertiesInfo = new List<ExpressionColumnInfo>();
                        categorizedProperties = new List<CategorizedProperty>();
                        CategorizedProperty categorizedProperty = null;

                        foreach (var prop in propertyDef.Properties)
                        {
                            var column = new ExpressionColumnInfo(prop.Name, prop.LocalizedDisplayName, prop.DataType, prop.Description);
                            propertiesInfo.Add(column);
                            categorizedProperty = new CategorizedProperty(prop.Name, prop.LocalizedDisplayName, null, prop.Name, prop.ReadOnly, prop.DataType);
                            categorizedProperty.Description = prop.Description;
                            categorizedProperties.Add(categorizedProperty);
                        }

                        //add the extra properties
                        foreach (ExtraProperties ep in Enum.GetValues(typeof(ExtraProperties)))
                        {
                            // Extra properties use ep.Name(true) as their column name, the same
                            // name given to the matching categorized entry.
                            var column = new ExpressionColumnInfo(ep.Name(true), ep.DisplayName(), ep.DataType(), null);
                            propertiesInfo.Add(column);
                            categorizedProperty = new CategorizedProperty(ep.Name(true), ep.DisplayName(), null, ep.Name(true), ep.IsReadOnlyProperty(), ep.DataType());
                            categorizedProperties.Add(categorizedProperty);
                        }
                    }
                }
                return propertiesInfo;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// As we do validation after we do all to DataGridView update, to make sure it consists, need to validate the filte expression one more time in case the class structure changed due to addition or reordering
        /// </summary>
        private void ValidateDataGrid()
        {
            // Clears each filter cell's error and revalidates its current value; rows without a
            // class Tag are left with a cleared error. UpdateClassFilterValue sets the Next button
            // for each cell, so the last validated row decides that state until the next
            // validation runs.
            try
            {
                foreach (DataGridViewRow row in this._classAnnoDataGrid.Rows)
                {
                    var cell = row.Cells[this._classFilterGridColumn.Name];
                    if (cell != null)
                    {
                        cell.ErrorText = null;
                        var tag = row.Cells[this._classNameGridColumn.Name].Tag;
                        if (tag != null)
                        {
                            string className = tag.ToString();
                            if (!string.IsNullOrWhiteSpace(className))
                            {
                                string expression = (string)cell.Value;
                                this.UpdateClassFilterValue(className, expression, cell);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// FilterExpression cell validating, notify user if the expression is valid, and set Next button accordingly.
        /// Only trigger when the validating is due to cell value change.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDataGridView_ClassAnnoDGV_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                var dataGridView = sender as DataGridView;
                if(dataGridView != null)
                {

                    // Only the filter column is validated. The edit is never cancelled, so an
                    // invalid expression is kept, flagged with error text and accompanied by a
                    // disabled Next button.
                    var columIndex = this._classFilterGridColumn.Index;
                    if (e.ColumnIndex == columIndex)
                    {
                        var cell = dataGridView.Rows[e.RowIndex].Cells[this._classFilterGridColumn.Name];
                        if (cell != null)
                        {
                            cell.ErrorText = null;
                            var tag = dataGridView.Rows[e.RowIndex].Cells[this._classNameGridColumn.Name].Tag;
                            if (tag != null)
                            {
                                string className = tag.ToString();
                                if (!string.IsNullOrWhiteSpace(className))
                                {
                                    // The new text is in e.FormattedValue; the cell value still
                                    // holds the value from before the edit is committed.
                                    string expression = e.FormattedValue as string;
                                    this.UpdateClassFilterValue(className, expression, cell);

                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// update cell appearance
        /// </summary>
        /// <param name="className"></param>
        /// <param name="expression"></param>
        /// <param name="cell"></param>
        private bool UpdateClassFilterValue(string className, string expression, DataGridViewCell cell)
        {
            // Returns false and leaves the Next button alone when the cell is null or the class
            // name is blank. Otherwise the validation result sets both the cell's error text and
            // the Next button.
            bool isValid = false;
            try
            {
                if (cell != null)
                {
                    cell.ErrorText = null;
                    if (!string.IsNullOrWhiteSpace(className))
                    {
                        isValid = this.ClassFilter_Validate(className, expression, out var msg);
                        if (!isValid)
                        {
                            cell.ErrorText = msg;
                        }
                        this.Wizard.EnableNextButton(isValid);
                    }
                }

                return isValid;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Validate class filter expression
        /// </summary>
        /// <param name="className"></param>
        /// <param name="expression"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool ClassFilter_Validate(string className, string expression, out string errorMsg)
        {
            // Delegates to LegendConfigUtils and joins any returned messages with newlines into
            // one error text, which is null when no messages came back.
            errorMsg = null;
            List<string> errorMsgs = null;
            var ok = LegendConfigUtils.ClassFilter_Validate(this.Wizard.Project, className, expression, ref errorMsgs);
            errorMsg = errorMsgs == null ? null : string.Join(Environment.NewLine, errorMsgs);
            return ok;
        }
        /// <summary>
        /// Update Move Buttons states
        /// </summary>
        /// <param name="rowIndex"></param>
        private void UpdateMoveButtonStates(int rowIndex = -1)
        {
            // With the default -1, the row comes from the first selected cell, so this needs at
            // least one selected cell. Example with 4 rows: row 0 disables Top and Up; row 3
            // disables Down and Bottom. With a single row, all four buttons are disabled.
            try
            {
                if (rowIndex == -1)
                {
                    rowIndex = this._classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                }
                int rowCount = this._classAnnoDataGrid.RowCount;
                bool firstOne = rowIndex == 0;
                bool lastOne = rowIndex == rowCount - 1;

                this._btnMoveTopClass.Enabled = !firstOne;
                this._btnMoveUpClass.Enabled = !firstOne;
                this._btnMoveDownClass.Enabled = !lastOne;
                this._btnMoveBottomClass.Enabled = !lastOne;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The four move handlers differ only in the MoveState they pass to MoveBtnAction.
        /// </summary>
        private void OnTopBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.MoveBtnAction(MoveState.Top);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnUpBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.MoveBtnAction(MoveState.Up);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnDownBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.MoveBtnAction(MoveState.Down);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnBottomBtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.MoveBtnAction(MoveState.Bottom);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Move btn action, and update added btn buttons states, since class annoinfo listed in the grid.
        /// </summary>
        /// <param name="moveState"></param>
        private void MoveBtnAction(MoveState moveState)
        {
            // Moves the row of the first selected cell by removing it and inserting it again. It
            // then selects the same column in the moved row, refreshes the move buttons and
            // rebuilds the config so the mapping order follows. A move past either end returns
            // without change.
            try
            {
                int rowCount = this._classAnnoDataGrid.Rows.Count;
                int currRowIndex = this._classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                int newPos = -1;
                if ((moveState == MoveState.Top || moveState == MoveState.Up) && currRowIndex == 0 ||
                    (moveState == MoveState.Down || moveState == MoveState.Bottom) && currRowIndex == rowCount - 1)
                {
                    return;
                }
                // Read before the row is removed, because the removed row's cells leave the
                // selection along with it.
                int selectedColIndex = this._classAnnoDataGrid.SelectedCells[0].OwningColumn.Index;
                //remove the row
                var rows = this._classAnnoDataGrid.Rows;
                var row = rows[currRowIndex];
                rows.Remove(row);
                //insert the row again at new position
                switch (moveState)
                {
                    // Positions are computed after the removal, with rowCount still holding the
                    // old count. Example with 5 rows, moving row 2: Top inserts at 0, Up at 1,
                    // Down at 3 (after the old row 3), and Bottom at 4, which is the end of the 4
                    // remaining rows.
                    case MoveState.Top:
                        newPos = 0;
                        break;
                    case MoveState.Up:
                        newPos = currRowIndex - 1;
                        break;
                    case MoveState.Down:
                        newPos = currRowIndex + 1;
                        break;
                    case MoveState.Bottom:
                        newPos = rowCount - 1;
                        break;
                    default:
                        break;
                }
                rows.Insert(newPos, row);

                //update selected styles
                this._classAnnoDataGrid.ClearSelection();
                this._classAnnoDataGrid.Rows[newPos].Cells[selectedColIndex].Selected = true;
                // Setting CurrentCell as well as Selected makes the moved row the grid's current
                // row and scrolls it into view.
                this._classAnnoDataGrid.CurrentCell = this._classAnnoDataGrid.Rows[newPos].Cells[selectedColIndex];
                this.UpdateMoveButtonStates(newPos);

                //validate
                this.UpdateLegendConfig();
                this.RaiseCompletedStatusChangedEvent();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region ClassLibray TreeView

        /// <summary>
        /// Rebuilds the tree from the project's root class definition. Only the root's direct
        /// derived classes become top nodes, except the classes named PipeLineGroup and
        /// SignalLineGroup. Each top node gets its children at once; deeper levels are created on
        /// demand by OnClassTree_BeforeExpand. Without PnIdProjectPart or its database, the tree
        /// stays empty.
        /// </summary>
        private void PopulateClassTree()
        {
            try
            {
                if (this.Wizard.Project == null) return;

                _tvcClassTree.Nodes.Clear();

                IClassDefinition rootClassDef = null;

                if (this.Wizard.Project.PnIdProjectPart != null &&
                    this.Wizard.Project.PnIdProjectPart.Database != null)
                {
                    rootClassDef = this.Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
                }

                if (rootClassDef != null)
                {
                    // Populate the first level of derived classes
                    // in the class library tree
                    foreach (IClassDefinition child in rootClassDef.GetDerivedClasses())
                    {
                        //must not be in the group class
                        if (!child.Name.Equals("PipeLineGroup") && !child.Name.Equals("SignalLineGroup"))
                        {
                            TreeNode node = CreateClassTreeNode(child);
                            _tvcClassTree.Nodes.Add(node);
                            // Creating the children now gives the node an expand sign and lets the
                            // Expand calls below open it.
                            ExploreNode(node);
                        }
                    }

                    // Expand the root nodes in the class library tree
                    foreach (TreeNode root in _tvcClassTree.Nodes)
                    {
                        root.Expand();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Before a node opens, each of its children gets its own children, so every child that
        /// becomes visible already shows whether it can be expanded. Nodes explored earlier return
        /// at once, so expanding again does no database work.
        /// </summary>
        private void OnClassTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                foreach (TreeNode node in e.Node.Nodes)
                {
                    ExploreNode(node);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler for when the selected node in the class library tree
        /// changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClassTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The Add button's state depends on the selected class, so it is recomputed on
                // every selection.
                this.UpdateAddRemoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Explore a node in the class library tree, i.e., if the corresponding
        /// class definition has derived classes, and some child nodes have not yet
        /// been created then create them
        /// </summary>
        private static void ExploreNode(TreeNode node)
        {
            try
            {
                if (node == null) return;

                // Only one child node is required for the node to be expanded,
                // and the node will stay in that state until all child nodes are
                // removed, i.e., this also acts as a flag to indicate if children
                // have been added.
                if (node.Nodes.Count > 0)
                {
                    return;
                }

                // A node without a class definition in its Tag gets no children.
                IClassDefinition clsDef = node.Tag as IClassDefinition;

                if (clsDef != null)
                {
                    foreach (IClassDefinition derivedClassDef in clsDef.GetDerivedClasses())
                    {
                        node.Nodes.Add(CreateClassTreeNode(derivedClassDef));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Create a tree node for the AutoCAD database class definition 
        /// given as input
        /// </summary>
        /// <param name="clsDef"></param>
        /// <returns></returns>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            try
            {
                // The Tag carries the definition for ExploreNode, FindNode and the Add button. The
                // text is the localized display name, which the Add button check compares with the
                // grid's class name cells.
                return new TreeNode(clsDef.LocalizedDisplayName)
                {
                    Tag = clsDef
                };
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Recursive search for class definition, first at the top level,
        /// and if it is not found here, then we go down the hierarchy
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="className"></param>
        /// <returns></returns>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            // Checks the given nodes before descending, so a match among them wins over any deeper
            // match; below that, branches are searched in order. Exploring each node on the way
            // creates tree nodes for every class visited, so a miss builds the whole subtree.
            // Returns null for a null collection or when nothing matches.
            TreeNode ret = null;
            try
            {
                if (nodes == null) return ret;

                // First search in root nodes at level
                foreach (TreeNode tn in nodes)
                {
                    IClassDefinition clsDef = tn.Tag as IClassDefinition;
                    if (clsDef != null && clsDef.Name == className)
                    {
                        return tn;
                    }
                }

                // If we do not find the class config in the root nodes,
                // search their children recursively
                foreach (TreeNode tn in nodes)
                {
                    // ensure children are populated by expanding the node
                    ExploreNode(tn);
                    ret = FindNode(tn.Nodes, className);
                    if (ret != null) break;
                }

                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region ClassLibray TreeView Add/Remove Buttons

        /// <summary>
        /// Update the enabled state for the buttons used to move 
        /// information from class library tree to the data grid
        /// </summary>
        private void UpdateAddRemoveButtonState()
        {
            try
            {
                this.UpdateAddButtonState();
                this.UpdateRemoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Enables Add only when a tree node is selected and no grid row already holds that class
        /// or one of its parents. The tooltips are cleared first, so a super tooltip remains only
        /// when Add ends up disabled, and that is what the mouse-move hint shows. With an empty
        /// grid, any selected node enables Add.
        /// </summary>
        private void UpdateAddButtonState()
        {
            try
            {
                bool enable = false;
                this._btnAdd.ToolTip = null;
                this._btnAdd.SuperTip = null;

                if (_tvcClassTree.SelectedNode != null)
                {
                    enable = true;
                    IClassDefinition clsDef = _tvcClassTree.SelectedNode.Tag as IClassDefinition;

                    List<IClassDefinition> parentClassDefinitions = new List<IClassDefinition>();
                    // The list is filled by the wizard's GetAllParentClasses from the selected
                    // definition; its names are compared with the Tags of the grid rows.
                    this.Wizard.GetAllParentClasses(clsDef, ref parentClassDefinitions);

                    //the required class name
                    var classNames = GetClassNames(parentClassDefinitions);

                    foreach (DataGridViewRow row in this._classAnnoDataGrid.Rows)
                    {
                        // The same-class check compares display texts, the cell value against the
                        // node text. The parent check compares internal names taken from the Tag.
                        if ((row.Cells[this._classNameGridColumn.Name].Value != null) &&
                            (row.Cells[this._classNameGridColumn.Name].Value.ToString().Equals(_tvcClassTree.SelectedNode.Text)))
                        {
                            //Class already mapped to class anno
                            enable = false;
                            //tooltip
                            this.CreateSuperToolTip(this._btnAdd, PlantToolsResources.ClassWizardPage_ClassExists_MainInstruction,
                                    new List<string> { PlantToolsResources.ClassWizardPage_ClassExists_Content0, PlantToolsResources.ClassWizardPage_ClassExists_Content1 });
                            break;
                        }
                        else if (classNames.Contains(row.Cells[this._classNameGridColumn.Name].Tag as string))
                        {
                            //Class already mapped to class anno
                            enable = false;
                            //tooltip
                            this.CreateSuperToolTip(this._btnAdd, PlantToolsResources.ClassWizardPage_ParentClassExists_MainInstruction,
                                 new List<string> { PlantToolsResources.ClassWizardPage_ParentClassExists_Content0, PlantToolsResources.ClassWizardPage_ParentClassExists_Content1 });
                            break;
                        }
                    }
                }
                else
                {
                    this.CreateSuperToolTip(this._btnAdd, PlantToolsResources.ClassWizardPage_SelectClassToAdd_MainInstruction,
                          new List<string> { PlantToolsResources.ClassWizardPage_SelectClassToAdd_Content0 });
                }

                this._btnAdd.Enabled = enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Appends a row for the selected class and fills its combo cells. It then rebuilds the
        /// config before refreshing the general sort choices, which read the mapped classes from
        /// the config. The final state update disables Add, because the grid now holds a row with
        /// the node's text.
        /// </summary>
        private void OnAddBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._tvcClassTree.SelectedNode != null)
                {
                    IClassDefinition clsDef = this._tvcClassTree.SelectedNode.Tag as IClassDefinition;
                    if (clsDef != null)
                    {
                        string name = this._tvcClassTree.SelectedNode.Text;
                        // The new row is added at the end of the grid.
                        int rowIndex = this._classAnnoDataGrid.Rows.Add();

                        this._classAnnoDataGrid.Rows[rowIndex].Cells[this._classNameGridColumn.Name].Value = name;
                        this._classAnnoDataGrid.Rows[rowIndex].Cells[this._classNameGridColumn.Name].Tag = clsDef.Name;

                        this.PopulateAnnoStyleGrid(clsDef.Name, this._classAnnoDataGrid.Rows[rowIndex]);
                        this.PopulateP2DPropertyGrid(clsDef.Name, this._classAnnoDataGrid.Rows[rowIndex]);
                        this.PopulateReverseLevelPropertyGrid(this._classAnnoDataGrid.Rows[rowIndex]);

                        //fill up the property
                        this.UpdateLegendConfig();
                        this.RaiseCompletedStatusChangedEvent();
                        this.UpdateGeneralSortProperty();
                        this.UpdateAddRemoveButtonState();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }

        }
        /// <summary>
        /// Remove is enabled whenever any grid cell is selected. With no selection, Remove gets a
        /// super tooltip asking the user to select a row.
        /// </summary>
        private void UpdateRemoveButtonState()
        {
            try
            {
                bool enable = false;
                this._btnRemove.ToolTip = null;
                this._btnRemove.SuperTip = null;

                int gridRowIndex = -1;
                if (this._classAnnoDataGrid != null)
                {
                    if (this._classAnnoDataGrid.SelectedCells.Count > 0)
                    {
                        gridRowIndex = this._classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                    }

                    if (gridRowIndex < 0)
                    {
                        this.CreateSuperToolTip(this._btnRemove, PlantToolsResources.ClassWizardPage_SelectRowToRemove_MainInstruction,
                            new List<string> { PlantToolsResources.ClassWizardPage_SelectRowToRemove_Content0 });
                    }
                    else if (this._classAnnoDataGrid.SelectedCells.Count > 0)
                    {
                        enable = true;
                    }
                }
                this._btnRemove.Enabled = enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the row of the first selected cell, then rebuilds the config and the general
        /// sort choices, which may clear a stored sort property that is no longer shared.
        /// Rows.RemoveAt does not raise UserDeletedRow, so the config update is done here. Errors
        /// are logged and shown in an error dialog rather than rethrown.
        /// </summary>
        private void OnRemoveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                int gridRowIndex = -1;
                if (this._classAnnoDataGrid != null)
                {
                    if (this._classAnnoDataGrid.SelectedCells.Count > 0)
                    {
                        gridRowIndex = this._classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                    }

                    if (gridRowIndex < 0)
                    {
                        return;
                    }

                    this._classAnnoDataGrid.Rows.RemoveAt(gridRowIndex);
                    this.UpdateLegendConfig();
                    this.UpdateGeneralSortProperty();
                    this.RaiseCompletedStatusChangedEvent();
                }
                this.UpdateAddRemoveButtonState();
            }
            catch (Exception ex)
            {
                var mainInstruction = PlantToolsResources.ClassWizardPage_SelectRowToRemove_MainInstruction;
                string content = PlantToolsResources.ClassWizardPage_SelectRowToRemove_Content0;
                GenericDialog.ShowError(310, mainInstruction, content);

                Log.Error(content, ex);
            }
        }



        /// <summary>
        /// create simple button tooltip
        /// </summary>
        /// <param name="simpleButton"></param>
        /// <param name="title"></param>
        /// <param name="descriptions"></param>
        private void CreateSuperToolTip(SimpleButton simpleButton, string title, List<string> descriptions)
        {
            // Reuses the button's SuperTip when it has one, clearing its items, then adds a title
            // with a warning icon and one indented item per description. A null descriptions list
            // gives a tooltip with only the title.
            try
            {
                if (simpleButton != null)
                {
                    SuperToolTip superToolTip = simpleButton.SuperTip;
                    if (superToolTip == null)
                    {
                        superToolTip = new SuperToolTip();
                        simpleButton.SuperTip = superToolTip;
                    }

                    //General error message
                    superToolTip.Items.Clear();
                    ToolTipTitleItem itemA = new ToolTipTitleItem();
                    itemA.Text = title;

                    itemA.ImageOptions.Image = PlantToolsResources.SysIcon_Warning_32x32;
                    superToolTip.Items.Add(itemA);

                    if (descriptions != null)
                    {
                        foreach (var msg in descriptions)
                        {
                            ToolTipItem item = new ToolTipItem();
                            item.LeftIndent = 6;
                            item.Text = msg;
                            superToolTip.Items.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Disabled controls receive no mouse events, so hovering over a disabled Add or Remove
        /// button is caught on the panel around them and hit-tested with GetChildAtPoint. The hint
        /// opens once per hover. Moving onto an enabled button, a button without a super tooltip,
        /// or empty space hides it.
        /// </summary>
        private void OnAddRemButtonRow_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                var button = this._tlpAddRemButtonRow.GetChildAtPoint(new System.Drawing.Point(e.X, e.Y)) as SimpleButton;
                if (button != null && !button.Enabled)
                {
                    if (button.Name.Equals(this._btnAdd.Name) || button.Name.Equals(this._btnRemove.Name))
                    {
                        if (button.SuperTip != null)
                        {
                            if (!this._addRemButtonRowToolTipShown)
                            {
                                ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
                                args.SuperTip = button.SuperTip;
                                args.ToolTipType = ToolTipType.SuperTip;
                                // Form.MousePosition is in screen coordinates, unlike e.X and e.Y,
                                // which are relative to the panel.
                                this._toolTipController.ShowHint(args, Form.MousePosition);
                                this._addRemButtonRowToolTipShown = true;
                            }
                            return;
                        }
                    }
                }
                {
                    // Reached whenever the hint should not be showing.
                    if (this._addRemButtonRowToolTipShown)
                    {
                        this._toolTipController.HideHint();
                        this._addRemButtonRowToolTipShown = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion
        #region General Sorting and Filtering  

        /// <summary>
        /// General sort property on first level
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGeneralSortPropertyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while controls are being filled. Choosing the empty first item stores an
                // empty string as OrderBy, not null.
                if (!this._updatingControls)
                {
                    var selectedValue = this._generalSortPropertyComboBox.SelectedValue;
                     LegendConfig.GeneralSort.OrderBy = selectedValue != null ? selectedValue.ToString() : null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnGeneralSortModeComboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this._updatingControls)
                {
                    // The Name column of the bound table is typed SortOrder, so SelectedValue can
                    // be cast directly.
                    var selectedValue = (SortOrder)this._generalSortModeComboBox.SelectedValue;
                    LegendConfig.GeneralSort.SortOrder = selectedValue;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Add the clear button and apply the general filter value
        /// </summary>
        private void UpdateGeneralFilter()
        {
            // Adds the clear button before loading the stored filter, so that the validation in
            // UpdateGlobalFilterValue can show or hide it.
            bool saved = _updatingControls;
            try
            {
                _updatingControls = true;
                this.AddGeneralFilterGlobalCleanButton();
                UpdateGlobalFilterValue(this.LegendConfig.GeneralFilter);

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Shows the given filter, validates it and sets the error text and the Next button from
        /// the result. It does not write to the config; only OnGeneralFilter_Validating does. Its
        /// error text is what IsCompleted checks.
        /// </summary>
        private bool UpdateGlobalFilterValue(string value)
        {
            bool isValid = false;
            try
            {
                //clear error first
                this._bteGeneralFilter.ErrorText = null;
                // Setting EditValue raises EditValueChanged, which shows or hides the clear
                // button.
                this._bteGeneralFilter.EditValue = value;
                //re-valuate the filter field and set next class wizard accordingly
                isValid = this.GeneralFilter_Validate(value, out var msg);
                if (!isValid)
                {
                    this._bteGeneralFilter.ErrorText = msg;
                }
                this.Wizard.EnableNextButton(isValid);

                return isValid;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Creat generral filter buttion to clean filter string value, global.
        /// </summary>
        private void AddGeneralFilterGlobalCleanButton()
        {
            // A new button is created only when none exists or the existing one is no longer among
            // the edit's buttons, so entering the page again does not add a second one.
            try
            {
                //create only once
                if (this._generalFilterGlobalClean == null || !this._bteGeneralFilter.Properties.Buttons.Contains(this._generalFilterGlobalClean))
                {
                    //select its predefine function as Delete
                    this._generalFilterGlobalClean = new EditorButton(ButtonPredefines.Delete);
                    this._generalFilterGlobalClean.Enabled = true;
                    this._generalFilterGlobalClean.Visible = true;
                    this._generalFilterGlobalClean.ToolTip = PlantToolsResources.ClassWizardPage_GlobalFilter_Clear_Tooltip;
                    // The tag is how OnGeneralFilter_ButtonClick tells this button apart from the
                    // default button added in the designer.
                    this._generalFilterGlobalClean.Tag = "DELETE";
                    this._bteGeneralFilter.Properties.Buttons.Add(this._generalFilterGlobalClean);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The clear button empties the edit. Any other button opens the expression editor over the
        /// project's expression properties plus every ExtraProperties value, and OK replaces the
        /// text with the trimmed result. Either way the new text is validated, but it reaches the
        /// config only through the Validating handler. Errors here are logged and not rethrown.
        /// </summary>
        private void OnGeneralFilter_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                this._bteGeneralFilter.ErrorText = null;
                if (e.Button.Tag != null && "DELETE".Equals((string)e.Button.Tag))
                {
                    this._bteGeneralFilter.Clear();
                }
                else
                {
                    string filter = (string)this._bteGeneralFilter.EditValue;
                    var genProperties = LegendConfiguration.GetExpressionProperties(this.Wizard.Project, false);
                    ExpressionEditor editor = new ExpressionEditor(filter, genProperties);
                    foreach (ExtraProperties ep in Enum.GetValues(typeof(ExtraProperties)))
                    {
                        editor.AddColumnInfo(new ExpressionColumnInfo(ep.Name(true), ep.DisplayName(), ep.DataType(), null));
                    }
                    if (editor.ShowDialog(this, null) == DialogResult.OK)
                    {
                        this._bteGeneralFilter.EditValue = editor.Expression.Trim();
                    }
                }
                this.UpdateGlobalFilterValue(this._bteGeneralFilter.Text);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Change button property visibility
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGeneralFilter_EditValueChanged(object sender, EventArgs e)
        {
            // Keeps the clear button visible and enabled only while the text is not blank; it does
            // nothing until that button has been created.
            try
            {
                if (this._generalFilterGlobalClean != null)
                {
                    var value = (string)this._bteGeneralFilter.EditValue;
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        this._generalFilterGlobalClean.Enabled = false;
                        this._generalFilterGlobalClean.Visible = false;
                    }
                    else
                    {
                        this._generalFilterGlobalClean.Enabled = true;
                        this._generalFilterGlobalClean.Visible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Validate command filter expression
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGeneralFilter_Validating(object sender, CancelEventArgs e)
        {
            // Runs when the edit loses focus, or on Enter because ValidateOnEnterKey is set. Only
            // a valid expression is stored. An invalid one keeps the previous GeneralFilter in the
            // config while the edit shows the error, and the focus change is not cancelled.
            try
            {
                var isValid = this.UpdateGlobalFilterValue(this._bteGeneralFilter.Text);
                if (isValid)
                {
                    this.LegendConfig.GeneralFilter = this._bteGeneralFilter.Text;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        /// <summary>
        /// Validate General Filter
        /// </summary>
        /// <param name="expression"></param>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        private bool GeneralFilter_Validate(string expression, out string errorMsg)
        {
            // A blank expression is valid without calling LegendConfigUtils. The clear button is
            // shown or hidden here as well as in the EditValueChanged handler, and multiple error
            // messages are joined with newlines.
            errorMsg = null;
            bool valid = false;
            try
            {
                if (string.IsNullOrWhiteSpace(expression))
                {
                    if (this._generalFilterGlobalClean != null)
                    {
                        this._generalFilterGlobalClean.Enabled = false;
                        this._generalFilterGlobalClean.Visible = false;
                    }
                    //empty value is still valid
                    valid = true;
                }
                else
                {
                    if (this._generalFilterGlobalClean != null)
                    {
                        this._generalFilterGlobalClean.Enabled = true;
                        this._generalFilterGlobalClean.Visible = true;
                    }

                    List<string> errorMsgs = null;
                    valid = LegendConfigUtils.GeneralFilter_Validate(this.Wizard.Project, expression, ref errorMsgs);
                    errorMsg = errorMsgs == null ? null : string.Join(Environment.NewLine, errorMsgs);
                }

                return valid;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Direction passed to MoveBtnAction. Top and Up are refused on the first row, and Down and
        /// Bottom on the last.
        /// </summary>
        private enum MoveState
        {
            Top = 0,
            Up = 1,
            Down = 2,
            Bottom = 3,
        }
    }
}
