/*
 * Lets the user pick classes from a lazily loaded class tree and map each one, in a grid, to an
 * annotation style, offset, gap, two sort levels and a filter expression. The grid is the working
 * copy: UpdateClassAnnoInfo fills it from LegendConfig.MappedClassAnnotaion when the page is
 * entered, and UpdateLegendConfig clears and rebuilds that list from the grid after each cell
 * change, add, remove or move. The shared _updatingControls flag keeps handlers from writing back
 * while the page fills its own controls. Filter checks go through LegendConfigUtils and set the
 * error texts that IsCompleted reads, and also enable or disable the wizard's Next button.
 */
#region Using directives
using FenroNor.ElriTor;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
#endregion

namespace FenroNor.PluginUtils.Legend.Wizard
{
    /// <summary>
    /// LegendConfigWizard page for selecting ClassDefinitions for the LegendConfig.
    /// </summary>
    internal class ClassWizardPage : LegendConfigWizardPage
    {
        #region Private fields
        /// <summary>
        /// Set while the page itself loads or refreshes controls. The cell-value and general-sort
        /// handlers return early while it is true, so programmatic changes are not written back
        /// into LegendConfig.
        /// </summary>
        private bool _updatingControls;
        /// <summary>
        /// Column names shared by every DataTable built for the combo boxes. NameColumn holds the
        /// value that is stored and DisplayNameColumn holds the text that is shown. Each DataView
        /// built over such a table is sorted by the display column.
        /// </summary>
        private const string NameColumn = "Name";
        private const string DisplayNameColumn = "DisplayName";
        /// <summary>
        /// Records whether OnAddRemButtonRow_MouseMove is currently showing a disabled button's
        /// super tooltip. The hint is therefore shown once per hover and hidden once when the
        /// pointer leaves.
        /// </summary>
        private bool _addRemButtonRowToolTipShown;
        /// <summary>
        /// Delete button added to the general filter editor at run time. Its Tag is matched in
        /// OnGeneralFilter_ButtonClick, and it is shown only while the filter text is not blank.
        /// </summary>
        private EditorButton _generalFilterGlobalClean;
        #endregion

        #region Designer fields
        /// <summary>
        /// Holds components such as the tooltip controller so that Dispose can release them
        /// together.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Class hierarchy picker. Each node carries its IClassDefinition in Tag, and nodes are
        /// loaded one level ahead of what is visible.
        /// </summary>
        private System.Windows.Forms.TreeView _tvcClassTree;
        /// <summary>
        /// Working grid with one row per mapped class. The name cell holds the localized display
        /// name as its value and the class identifier in its Tag.
        /// </summary>
        private System.Windows.Forms.DataGridView _classAnnoDataGrid;
        private System.Windows.Forms.ComboBox _generalSortPropertyComboBox;
        private System.Windows.Forms.ComboBox _generalSortModeComboBox;
        private DevExpress.XtraEditors.SimpleButton _btnMoveUpClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveDownClass;
        private DevExpress.XtraEditors.SimpleButton _btnRemove;
        private DevExpress.XtraEditors.SimpleButton _btnAdd;
        private DevExpress.XtraEditors.LabelControl _generalSortingLabel;
        private DevExpress.XtraEditors.LabelControl _lblGeneralFilter;
        private DevExpress.XtraEditors.ButtonEdit _bteGeneralFilter;
        private DevExpress.Utils.ToolTipController _toolTipController;
        private DevExpress.XtraEditors.SimpleButton _btnMoveBottomClass;
        private DevExpress.XtraEditors.SimpleButton _btnMoveTopClass;
        private DevExpress.XtraEditors.SplitContainerControl _sccMainLaut;
        private System.Windows.Forms.TableLayoutPanel _tlpAddRemButtonRow;
        private System.Windows.Forms.TableLayoutPanel _tlpMoveButtonsRow;
        private System.Windows.Forms.TableLayoutPanel _tlpDataLayout;
        private System.Windows.Forms.TableLayoutPanel _tlpAddRemoveButtonsColumn;
        private System.Windows.Forms.TableLayoutPanel _tlpOptionsLayout;
        private System.Windows.Forms.DataGridViewTextBoxColumn _classNameGridColumn;
        /// <summary>
        /// Annotation style choices differ per class, so PopulateAnnoStyleGrid binds a data source
        /// on each cell rather than on the column.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn _AnnotationStyleName;
        private System.Windows.Forms.DataGridViewTextBoxColumn _Offset;
        private System.Windows.Forms.DataGridViewTextBoxColumn _Gap;
        /// <summary>
        /// Both order-by columns of a row share one DataView, built from that class's properties
        /// with a leading empty entry.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn _OrderByLevel1;
        /// <summary>
        /// The reverse columns hold localized sort-order text, not SortOrder values, and
        /// UpdateLegendConfig converts that text back into a SortOrder.
        /// </summary>
        private System.Windows.Forms.DataGridViewComboBoxColumn _Reverselevel1;
        private System.Windows.Forms.DataGridViewComboBoxColumn _Orderbylevel2;
        private System.Windows.Forms.DataGridViewComboBoxColumn _Reverselevel2;
        private System.Windows.Forms.DataGridViewTextBoxColumn _classFilterGridColumn;
        #endregion

        #region Log properties
        /// <summary>
        /// Resolved through LogHelper on each access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();
        #endregion Log properties

        #region Constructors
        /// <summary>
        /// Initialize a new instance of the ClassWizardPage.
        /// </summary>
        /// <param name="wizard">The LegendConfigWizard.</param>
        public ClassWizardPage(LegendConfigWizard wizard)
          : base(wizard)
        {
            // Construction failures are logged and then rethrown to the caller.
            try
            {
                //  subscribe events
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                // Removing the handler before adding it keeps the static language event from
                // holding two subscriptions to the same page.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

                //  Required for Windows.Forms Designer support
                InitializeComponent();

                //  Apply skin colors
                SkinColorHelper.ApplySkinColors(this);

                //  set language
                Localize();

                //  set visual style before disabling buttons otherwise it might not be applied
                SetVisualStyle();

                // Double buffering the layout panel and the tree view reduces flicker while they
                // repaint.
                ControlUtils.SetControlDoubleBuffer(_tlpDataLayout);
                ControlUtils.SetControlDoubleBuffer(_tvcClassTree);

                // Clears the placeholder text set in the designer, so the filter editor starts
                // empty until OnEnterWizardPage loads the saved filter.
                _bteGeneralFilter.EditValue = null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Gets a value indicating whether all entries have been made and the
        /// Back navigation button can be pressed.
        /// </summary>
        public override bool IsCompleted
        {
            get
            {
                // Starts false, so an empty mapping list always leaves the page incomplete.
                // Example: with two mapped classes where one lacks an annotation style, the result
                // is false. With both rows complete but the general filter showing an error text,
                // the result is also false.
                bool retValue = false;

                //  There must be at least one mapped Class.
                if (LegendConfig.MappedClassAnnotaion.Count > 0)
                {
                    retValue = true;

                    foreach (ClassAnnoMappedInfo classMap in LegendConfig.MappedClassAnnotaion)
                    {
                        //  Mapped classes must have a class name and an annotation name.
                        if (null == classMap.ClassColumn ||
                          null == classMap.AnnotationStyleName)
                        {
                            retValue = false;
                            break;
                        }
                    }
                }
                // UpdateGlobalFilterValue sets the general filter's error text. An invalid general
                // filter therefore blocks completion even when every row is complete.
                retValue = retValue && String.IsNullOrWhiteSpace(_bteGeneralFilter.ErrorText);

                return retValue;
            }
        }

        /// <summary>
        /// Title of the WizardPage
        /// </summary>
        public override string PageName
        {
            get { return PlantToolsResources.ClassAnnoPage_Title; }
        }

        /// <summary>
        /// Page number, e.g. 1 of [Number] pages.
        /// </summary>
        public override string PageNumber
        {
            // Always reports this page as the first one.
            get { return "1 " + PlantToolsResources.PageNumberSuffix; }
        }

        /// <summary>
        /// Instructions to the user.
        /// </summary>
        public override string PageDescription
        {
            get { return PlantToolsResources.ClassAnnoPage_Description; }
        }

        /// <summary>
        /// Called when the wizard navigation activates a new page.
        /// </summary>
        public override void OnEnterWizardPage()
        {
            try
            {
                // Repaints the page before the slower tree and grid loading below.
                this.Refresh();
                // Without a project there is no class database to read, so the page is left as it
                // is.
                if (null == this.Wizard.Project) return;

                //  populate the class selection tree
                PopulateClassTree();

                //  Initialize and update the data that depends on the current project
                UpdateClassAnnoInfo();

                // Set the tooltips according to the current state of the two buttons
                UpdateAddRemoveButtonState();

                // Runs even when no class is mapped, because UpdateClassAnnoInfo refreshes the
                // general filter only inside its non-empty branch. It also sets the Next button
                // from the filter's validity.
                UpdateGlobalFilterValue(LegendConfig.GeneralFilter);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Called when the wizard navigation is leaving the currently active page.
        /// </summary>
        /// <returns>True when successfully left the current page. False otherwise.</returns>
        public override bool OnLeaveWizardPage()
        {
            bool retValue = false;
            try
            {
                // Leaving is refused while IsCompleted is false, so the wizard stays on this page.
                // Before the rebuild, EndEdit commits any cell still being edited, so
                // UpdateLegendConfig reads the new value instead of the old one.
                if (IsCompleted)
                {
                    //  make any outstanding edits formal
                    _classAnnoDataGrid.EndEdit();

                    //  update LegendConfig
                    UpdateLegendConfig();
                    retValue = true;
                }
                return retValue;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Updates the visual controls of the page with the current localized language.
        /// </summary>
        private void Localize()
        {
            //  Localize strings of the ClassWizardPage controls
            _classNameGridColumn.HeaderText = PlantToolsResources.ClassAnnoPage_ClassNameColumn;
            _AnnotationStyleName.HeaderText = PlantToolsResources.ClassAnnoPage_AnnoStyleHeaderText;
            _Gap.HeaderText = PlantToolsResources.ClassAnnoPage_GapHeaderText;
            _Offset.HeaderText = PlantToolsResources.ClassAnnoPage_OffsetHeaderText;
            _OrderByLevel1.HeaderText = PlantToolsResources.ClassAnnoPage_OrderByL1HeaderText;
            _Orderbylevel2.HeaderText = PlantToolsResources.ClassAnnoPage_OrderByL2HeaderText;
            _Reverselevel1.HeaderText = PlantToolsResources.ClassAnnoPage_ReverseLevel1;
            _Reverselevel2.HeaderText = PlantToolsResources.ClassAnnoPage_ReverseLevel2;
            _classFilterGridColumn.HeaderText = PlantToolsResources.ClassAnnoPage_ClassFilter;
            _generalSortingLabel.Text = PlantToolsResources.LegendWizard_GeneralSorting;

            // The move, add and remove buttons show only the arrow images from SetVisualStyle.
            // Their text is cleared, and the move buttons get localized tooltips instead. The add
            // and remove buttons get their tooltips from UpdateAddRemoveButtonState.
            _btnMoveTopClass.Text = null;
            _btnMoveTopClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveTopClassBtn_ToolTip;

            _btnMoveUpClass.Text = null;
            _btnMoveUpClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveUpClassBtn_ToolTip;

            _btnMoveDownClass.Text = null;
            _btnMoveDownClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveDownClassBtn_ToolTip;

            _btnMoveBottomClass.Text = null;
            _btnMoveBottomClass.ToolTip = PlantToolsResources.ClassWizardPage_MoveBottomClassBtn_ToolTip;

            _btnRemove.Text = null;
            _btnAdd.Text = null;
            // Clearing the split panels' text removes the placeholder captions set in the
            // designer.
            _sccMainLaut.Panel1.Text = null;
            _sccMainLaut.Panel2.Text = null;

            // Runs again on every language change and on every UpdateLegendConfig, so headers and
            // labels follow the current resources.
            _lblGeneralFilter.Text = PlantToolsResources.ClassWizardPage_GlobalFilter_Label;
        }

        /// <summary>
        /// The application has changed the currently used localized language.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">EventArgs</param>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            //  Localize buttons, labels etc.
            Localize();
        }

        /// <summary>
        /// Set the Visual Style on the buttons where required.
        /// </summary>
        private void SetVisualStyle()
        {
            try
            {
                // The four move buttons use 16x16 arrow images. Add and remove use the narrower
                // 8x16 arrows, which match their narrow column.
                this._btnMoveTopClass.ImageOptions.Image = PlantToolsResources.Arrow2Top_16x16;
                this._btnMoveUpClass.ImageOptions.Image = PlantToolsResources.Arrow2Up_16x16;
                this._btnMoveDownClass.ImageOptions.Image = PlantToolsResources.Arrow2Down_16x16;
                this._btnMoveBottomClass.ImageOptions.Image = PlantToolsResources.Arrow2Bottom_16x16;
                this._btnRemove.ImageOptions.Image = PlantToolsResources.Arrow2Left_8x16;
                this._btnAdd.ImageOptions.Image = PlantToolsResources.Arrow2Right_8x16;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Update the LegendConfig with the available data on the page.
        /// </summary>
        private void UpdateLegendConfig()
        {
            try
            {
                //  Every call to update the LegendConfig will repopulate the dataset.
                Localize(); //  it is necessary to do localize everytime.
                // The mapped list is rebuilt from scratch, so grid order becomes mapping order.
                // Any row removed from the grid drops out of the config the next time this runs.
                LegendConfig.MappedClassAnnotaion.Clear();

                foreach (DataGridViewRow dRow in _classAnnoDataGrid.Rows)
                {
                    ClassAnnoMappedInfo classAnnoInfo = new ClassAnnoMappedInfo();

                    // The class identifier comes from the cell Tag, not from the displayed
                    // localized name. A row without a Tag is still built but is not added to the
                    // list at the end.
                    if (dRow.Cells[_classNameGridColumn.Name].Tag != null) classAnnoInfo.ClassColumn = (string)dRow.Cells[_classNameGridColumn.Name].Tag;
                    if (dRow.Cells[_AnnotationStyleName.Name].Value != null) classAnnoInfo.AnnotationStyleName = (string)dRow.Cells[_AnnotationStyleName.Name].Value;
                    if (dRow.Cells[_Offset.Name].Value != null)
                    {
                        double value;
                        // The text is parsed with the current culture. Text that does not parse
                        // leaves value at 0, so for example "abc" is stored as an offset of 0.
                        // Values loaded from the config are doubles, and they round-trip through
                        // ToString and parsing.
                        double.TryParse(dRow.Cells[_Offset.Name].Value.ToString(), out value);
                        classAnnoInfo.Offset = value;
                    }
                    if (dRow.Cells[_Gap.Name].Value != null)
                    {
                        double value;
                        // Gap follows the same parse rule as Offset: unparsable text becomes 0.
                        double.TryParse(dRow.Cells[_Gap.Name].Value.ToString(), out value);
                        classAnnoInfo.Gap = value;
                    }
                    // A null or empty selection, which is the blank first entry of the property
                    // list, leaves OrderBy unset on the new info object.
                    if (dRow.Cells[_OrderByLevel1.Name].Value != null && !String.IsNullOrEmpty(dRow.Cells[_OrderByLevel1.Name].Value.ToString()))
                    {
                        classAnnoInfo.Level1.OrderBy = (string)dRow.Cells[_OrderByLevel1.Name].Value;
                    }
                    if (dRow.Cells[_Orderbylevel2.Name].Value != null && !String.IsNullOrEmpty(dRow.Cells[_Orderbylevel2.Name].Value.ToString()))
                    {
                        classAnnoInfo.Level2.OrderBy = (string)dRow.Cells[_Orderbylevel2.Name].Value;
                    }
                    if (dRow.Cells[_Reverselevel1.Name].Value != null && !String.IsNullOrEmpty(dRow.Cells[_Reverselevel1.Name].Value.ToString()))
                    {
                        string value = (string)dRow.Cells[_Reverselevel1.Name].Value;
                        // The reverse cell holds the localized text chosen from
                        // PopulateReverseLevelPropertyGrid. Text starting with "Z-A"
                        // (case-insensitive, current culture) becomes Descending. Any other
                        // non-blank text becomes Ascending, and whitespace-only text becomes None.
                        // Null or empty text skips the assignment.
                        classAnnoInfo.Level1.SortOrder = string.IsNullOrWhiteSpace(value) ? SortOrder.None : value.StartsWith("Z-A", StringComparison.CurrentCultureIgnoreCase) ? SortOrder.Descending : SortOrder.Ascending;
                    }
                    if (dRow.Cells[_Reverselevel2.Name].Value != null && !String.IsNullOrEmpty(dRow.Cells[_Reverselevel2.Name].Value.ToString()))
                    {
                        string value = (string)dRow.Cells[_Reverselevel2.Name].Value;
                        // Level 2 uses the same text-to-SortOrder rule as level 1.
                        classAnnoInfo.Level2.SortOrder = string.IsNullOrWhiteSpace(value) ? SortOrder.None : value.StartsWith("Z-A", StringComparison.CurrentCultureIgnoreCase) ? SortOrder.Descending : SortOrder.Ascending;
                    }

                    //  Update grid cell to match reverse order selector
                    if (!String.IsNullOrEmpty(classAnnoInfo.Level1.OrderBy))
                    {
                        // The reverse cell is rewritten with the resource text for the parsed
                        // order, so it shows one of the items its combo list offers. Descending
                        // and Ascending map to their resource strings, and None maps to the blank
                        // entry.
                        dRow.Cells[_Reverselevel1.Name].Value = classAnnoInfo.Level1.SortOrder == SortOrder.Descending ?
                          PlantToolsResources.SortOrder_Descending :
                          classAnnoInfo.Level1.SortOrder == SortOrder.Ascending ?
                            PlantToolsResources.SortOrder_Ascending : String.Empty;

                    }
                    else if (String.IsNullOrEmpty(classAnnoInfo.Level1.OrderBy))
                    {
                        // With no level-1 property chosen, the reverse cell is cleared even if the
                        // user picked an order.
                        dRow.Cells[_Reverselevel1.Name].Value = String.Empty;
                    }
                    if (!String.IsNullOrEmpty(classAnnoInfo.Level2.OrderBy))
                    {
                        // Level 2 gets the same display rewrite as level 1.
                        dRow.Cells[_Reverselevel2.Name].Value = classAnnoInfo.Level2.SortOrder == SortOrder.Descending ?
                          PlantToolsResources.SortOrder_Descending :
                          classAnnoInfo.Level2.SortOrder == SortOrder.Ascending ?
                            PlantToolsResources.SortOrder_Ascending : String.Empty;

                    }
                    else if (null == classAnnoInfo.Level2 || String.IsNullOrEmpty(classAnnoInfo.Level2.OrderBy))
                    {
                        // With no level-2 property chosen, the level-2 reverse cell is cleared as
                        // well.
                        dRow.Cells[_Reverselevel2.Name].Value = String.Empty;
                    }

                    if (dRow.Cells[_classFilterGridColumn.Name].Value != null)
                    {
                        string value = (string)dRow.Cells[_classFilterGridColumn.Name].Value;
                        // Whitespace-only filter text is stored as null, so a blank cell means no
                        // class filter.
                        classAnnoInfo.Filter = string.IsNullOrWhiteSpace(value) ? null : value;
                    }

                    if (classAnnoInfo.ClassColumn != null)
                    {
                        // Only rows that carry a class identifier reach the config, and they are
                        // added in grid order.
                        LegendConfig.MappedClassAnnotaion.Add(classAnnoInfo);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Populate the data grid and all the related controls on this page
        /// with the current project data.
        /// </summary>
        private void UpdateClassAnnoInfo()
        {
            try
            {
                // Clear the dataGridView
                _classAnnoDataGrid.Rows.Clear();

                // Set after the clear but before any cell is written. The value changes made while
                // loading then do not trigger UpdateLegendConfig, which would otherwise rebuild
                // the config from a half-filled grid.
                _updatingControls = true;

                //  Populate the grid with the mapped classes
                PopulateGeneralSortModeComboBox();
                 

                // With no mapped classes the grid stays empty and the sort, validation and filter
                // refreshes below are skipped. OnEnterWizardPage refreshes the general filter
                // itself afterwards.
                if (0 != LegendConfig.MappedClassAnnotaion.Count)
                {
                    foreach (ClassAnnoMappedInfo classMappedInfo in LegendConfig.MappedClassAnnotaion)
                    {
                        IClassDefinition classDef = null;

                        //  Get the Class Definition for class identifier
                        //  (which is identical to the name of the Class
                        //  Definition).
                        classDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(classMappedInfo.ClassColumn);
                        // Mapped classes that the project database no longer defines are skipped.
                        // They vanish from the grid and, on the next UpdateLegendConfig, from the
                        // config.
                        if (null == classDef) continue;

                        // Rows.Add returns the index of the new row, which is used to fetch that
                        // row for filling.
                        DataGridViewRow dRow = _classAnnoDataGrid.Rows[_classAnnoDataGrid.Rows.Add()];
                        //  Load class display name into grid row
                        dRow.Cells[_classNameGridColumn.Name].Value = classDef.LocalizedDisplayName;

                        //  Load class identifier as a tag
                        dRow.Cells[_classNameGridColumn.Name].Tag = classDef.Name;

                        //  Load Offset and Gap
                        dRow.Cells[_Offset.Name].Value = classMappedInfo.Offset;
                        dRow.Cells[_Gap.Name].Value = classMappedInfo.Gap;

                        // Populate Grid with the Annotation Style Info
                        PopulateAnnoStyleGrid(classDef.Name, dRow);

                        //  Populate the grid with the P&ID Properties
                        PopulateP2DPropertyGrid(classDef.Name, dRow);

                        //  Populate the grid with the Reverse Sort options
                        PopulateReverseLevelPropertyGrid(dRow);

                        //  populate the two-level sorting grids
                        dRow.Cells[_AnnotationStyleName.Name].Value = classMappedInfo.AnnotationStyleName;
                        // Combo values are assigned only after the combo cells got their data
                        // sources above, so each stored name can be matched to one of the cell's
                        // items. A stored name missing from the items leads to a DataError, which
                        // OnDataGridView_ClassAnnoDGV_DataError ignores.
                        dRow.Cells[_OrderByLevel1.Name].Value = classMappedInfo.Level1.OrderBy;

                        dRow.Cells[_Orderbylevel2.Name].Value = classMappedInfo.Level2.OrderBy;

                        //  Update grid cell to match reverse order selector
                        if (!String.IsNullOrEmpty(classMappedInfo.Level1.OrderBy))
                        {
                            // The stored SortOrder is turned back into the same resource text that
                            // the reverse combo lists, the inverse of the "Z-A" parse in
                            // UpdateLegendConfig. None, or no order-by property, shows as blank.
                            dRow.Cells[_Reverselevel1.Name].Value = classMappedInfo.Level1.SortOrder == SortOrder.Descending ?
                              PlantToolsResources.SortOrder_Descending :
                              classMappedInfo.Level1.SortOrder == SortOrder.Ascending ?
                                PlantToolsResources.SortOrder_Ascending : String.Empty;

                        }
                        else if (String.IsNullOrEmpty(classMappedInfo.Level1.OrderBy))
                        {
                            dRow.Cells[_Reverselevel1.Name].Value = String.Empty;
                        }
                        else
                        {
                            dRow.Cells[_Reverselevel1.Name].Value = classMappedInfo.Level1.SortOrder;
                        }

                        //  Update grid cell to match reverse order selector
                        if (!String.IsNullOrEmpty(classMappedInfo.Level2.OrderBy))
                        {
                            // Level 2 mirrors the level-1 display rule.
                            dRow.Cells[_Reverselevel2.Name].Value = classMappedInfo.Level2.SortOrder == SortOrder.Descending ?
                              PlantToolsResources.SortOrder_Descending :
                              classMappedInfo.Level2.SortOrder == SortOrder.Ascending ?
                                PlantToolsResources.SortOrder_Ascending : String.Empty;

                        }
                        else if (String.IsNullOrEmpty(classMappedInfo.Level2.OrderBy))
                        {
                            dRow.Cells[_Reverselevel2.Name].Value = String.Empty;
                        }
                        else
                        {
                            dRow.Cells[_Reverselevel2.Name].Value = classMappedInfo.Level2.SortOrder;
                        }

                        // Add Class filter info
                        dRow.Cells[_classFilterGridColumn.Name].Value = classMappedInfo.Filter;
                    }

                    //  Set the focus on the first row in the grid
                    if (0 < _classAnnoDataGrid.Rows.Count) _classAnnoDataGrid.Rows[0].Cells[0].Selected = true;
                    // Passing -1 makes the method use the first selected cell, which is row 0 here
                    // whenever a row exists.
                    UpdateMoveButtonStates(-1);

                    // Both sort refreshes read LegendConfig, which stays untouched while loading
                    // because the guard flag is set.
                    UpdateGeneralSortProperty();
                    UpdateGeneralSortOrder();

                    // Re-checks every row's filter against the current project, so stored
                    // expressions that no longer validate show their error text straight away.
                    ValidateDataGrid();

                    // Adds the clear button if it is missing, then validates the saved general
                    // filter.
                    UpdateGeneralFilter();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                // Resets the guard even after an exception, so later user edits are written back
                // again.
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Populate the grid the Annotation Style Properties
        /// </summary>
        /// <param name="className">Class Name for which those annotation styles would apply.</param>
        /// <param name="dRow">Row in which the combo box is to be populated.</param>
        private void PopulateAnnoStyleGrid(string className, DataGridViewRow dRow)
        {
            try
            {
                // Style names come from Wizard.ExpressToolsUtils for this class. When it returns
                // null, the cell gets no items and a stored style cannot be matched.
                StringCollection annotationStyleNames = this.Wizard.ExpressToolsUtils.GetAnnotationStyles(className);
                if (null != annotationStyleNames)
                {
                    System.Data.DataTable table = new System.Data.DataTable();
                    DataColumn nameColumn = new DataColumn(NameColumn);
                    DataColumn displayColumn = new DataColumn(DisplayNameColumn);
                    table.Columns.Add(nameColumn);
                    table.Columns.Add(displayColumn);

                    foreach (string styleName in annotationStyleNames)
                    {
                        DataRow dataRow = table.NewRow();
                        // Each style name serves as both value and display text, so the value
                        // written to LegendConfig is the name the user sees.
                        dataRow[NameColumn] = styleName;
                        dataRow[DisplayNameColumn] = styleName;
                        table.Rows.Add(dataRow);
                    }

                    // A DataView sorted by display text orders the styles by name without
                    // reordering the source table.
                    System.Data.DataView sortedView = new System.Data.DataView(table);
                    sortedView.Sort = DisplayNameColumn;

                    ((DataGridViewComboBoxCell)dRow.Cells[_AnnotationStyleName.Name]).DataSource = sortedView;
                    ((DataGridViewComboBoxCell)dRow.Cells[_AnnotationStyleName.Name]).ValueMember = NameColumn;
                    ((DataGridViewComboBoxCell)dRow.Cells[_AnnotationStyleName.Name]).DisplayMember = DisplayNameColumn;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Populate the grid the P&ID properties.
        /// </summary>
        /// <param name="className">Class Name for whom Property collection to be populated</param>
        /// <param name="row">Row in which the combo boxes are to be populated.</param>
        private void PopulateP2DPropertyGrid(string className, DataGridViewRow row)
        {
            try
            {
                // The class is looked up again by name. A name the database does not know leaves
                // both order-by cells without items.
                IClassDefinition classDef = null;

                //  Get the Class Definition for class identifier
                classDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(className);

                if (null != classDef)
                {
                    // Populating the drop down with allowable P2D Properties

                    System.Data.DataTable table = new System.Data.DataTable();
                    DataColumn nameColumn = new DataColumn(NameColumn);
                    DataColumn displayColumn = new DataColumn(DisplayNameColumn);
                    table.Columns.Add(nameColumn);
                    table.Columns.Add(displayColumn);

                    DataRow dataRow = table.NewRow();
                    // The blank first entry lets the user choose no sort property, and
                    // UpdateLegendConfig treats an empty value as unset. Sorting by display text
                    // keeps this entry first.
                    dataRow[NameColumn] = string.Empty;
                    dataRow[DisplayNameColumn] = string.Empty;
                    table.Rows.Add(dataRow);

                    //  Populate P&ID properties
                    foreach (
                      KeyValuePair<string, string> pair in
                        this.Wizard._GetAllProperties(
                          classDef,
                          true))
                    {
                        DataRow propertyRow = table.NewRow();
                        // Keys are the property names stored in the config, and values are the
                        // display texts shown, both taken from Wizard._GetAllProperties.
                        propertyRow[NameColumn] = pair.Key;
                        propertyRow[DisplayNameColumn] = pair.Value;
                        table.Rows.Add(propertyRow);
                    }

                    // The same DataView instance is bound to both order-by cells of the row, so
                    // both levels offer identical choices.
                    System.Data.DataView sortedView = new System.Data.DataView(table);
                    sortedView.Sort = DisplayNameColumn;

                    ((DataGridViewComboBoxCell)row.Cells[_OrderByLevel1.Name])
                      .DataSource = sortedView;
                    ((DataGridViewComboBoxCell)row.Cells[_OrderByLevel1.Name])
                      .ValueMember = NameColumn;
                    ((DataGridViewComboBoxCell)row.Cells[_OrderByLevel1.Name])
                      .DisplayMember = DisplayNameColumn;

                    ((DataGridViewComboBoxCell)row.Cells[_Orderbylevel2.Name])
                      .DataSource = sortedView;
                    ((DataGridViewComboBoxCell)row.Cells[_Orderbylevel2.Name])
                      .ValueMember = NameColumn;
                    ((DataGridViewComboBoxCell)row.Cells[_Orderbylevel2.Name])
                      .DisplayMember = DisplayNameColumn;

                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Populate the grid the reverse sort order options.
        /// </summary>
        /// <param name="dRow">Row in which the combo boxes are to be populated.</param>
        private void PopulateReverseLevelPropertyGrid(DataGridViewRow dRow)
        {
            try
            {
                // Populating the drop down with the sort order options

                System.Data.DataTable table = new System.Data.DataTable();
                DataColumn nameColumn = new DataColumn(NameColumn);
                DataColumn displayColumn = new DataColumn(DisplayNameColumn);
                table.Columns.Add(nameColumn);
                table.Columns.Add(displayColumn);

                DataRow dataRow = table.NewRow();
                // The blank entry lets the user clear the reverse option.
                dataRow[NameColumn] = string.Empty;
                dataRow[DisplayNameColumn] = string.Empty;
                table.Rows.Add(dataRow);

                DataRow sortAscendingDataRow = table.NewRow();
                // The ascending and descending entries use the localized resource text as both
                // value and display. That is why UpdateLegendConfig has to convert the text back
                // into a SortOrder.
                sortAscendingDataRow[NameColumn] = PlantToolsResources.SortOrder_Ascending;
                sortAscendingDataRow[DisplayNameColumn] = PlantToolsResources.SortOrder_Ascending;
                table.Rows.Add(sortAscendingDataRow);

                DataRow sortDescendingDataRow = table.NewRow();
                sortDescendingDataRow[NameColumn] = PlantToolsResources.SortOrder_Descending;
                sortDescendingDataRow[DisplayNameColumn] = PlantToolsResources.SortOrder_Descending;
                table.Rows.Add(sortDescendingDataRow);

                System.Data.DataView sortedView = new System.Data.DataView(table);
                // Sorting by display text puts the blank entry first. The order of the other two
                // entries depends on the current language's wording.
                sortedView.Sort = DisplayNameColumn;

                ((DataGridViewComboBoxCell)dRow.Cells[_Reverselevel1.Name])
                  .DataSource = sortedView;
                ((DataGridViewComboBoxCell)dRow.Cells[_Reverselevel1.Name])
                  .ValueMember = NameColumn;
                ((DataGridViewComboBoxCell)dRow.Cells[_Reverselevel1.Name])
                  .DisplayMember = DisplayNameColumn;

                ((DataGridViewComboBoxCell)dRow.Cells[_Reverselevel2.Name])
                  .DataSource = sortedView;
                ((DataGridViewComboBoxCell)dRow.Cells[_Reverselevel2.Name])
                  .ValueMember = NameColumn;
                ((DataGridViewComboBoxCell)dRow.Cells[_Reverselevel2.Name])
                  .DisplayMember = DisplayNameColumn;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns the distinct Name values of the given definitions in first-seen order, and an
        /// empty list for null input. Example: definitions named A, B and A yield [A, B].
        /// </summary>
        private List<string> GetClassNames(List<IClassDefinition> classDefinitions)
        {
            List<string> classNames = new List<string>();

            try
            {
                if (null != classDefinitions)
                {
                    foreach (IClassDefinition classDefinition in classDefinitions)
                    {
                        if (!classNames.Contains(classDefinition.Name))
                        {
                            classNames.Add(classDefinition.Name);
                        }
                    }
                }
                return classNames;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Builds the general sort-order list with a value column typed as SortOrder. SelectedValue
        /// is then a boxed SortOrder that OnGeneralSortModeComboBox_SelectedValueChanged can cast
        /// directly, unlike the string values in the grid's reverse columns.
        /// </summary>
        private void PopulateGeneralSortModeComboBox()
        {
            try
            {
                System.Data.DataTable table = new DataTable();
                DataColumn nameColumn = new DataColumn(NameColumn, typeof(SortOrder));
                DataColumn displayColumn = new DataColumn(DisplayNameColumn, typeof(string));
                table.Columns.Add(nameColumn);
                table.Columns.Add(displayColumn);

                DataRow emtDataRow = table.NewRow();
                // The blank entry stands for SortOrder.None.
                emtDataRow[NameColumn] = SortOrder.None;
                emtDataRow[DisplayNameColumn] = string.Empty;
                table.Rows.Add(emtDataRow);

                DataRow sortAscendingDataRow = table.NewRow();
                sortAscendingDataRow[NameColumn] = SortOrder.Ascending;
                sortAscendingDataRow[DisplayNameColumn] = PlantToolsResources.SortOrder_Ascending;
                table.Rows.Add(sortAscendingDataRow);

                DataRow sortDescendingDataRow = table.NewRow();
                sortDescendingDataRow[NameColumn] = SortOrder.Descending;
                sortDescendingDataRow[DisplayNameColumn] = PlantToolsResources.SortOrder_Descending;
                table.Rows.Add(sortDescendingDataRow);

                DataView sortedView = new DataView(table);
                sortedView.Sort = DisplayNameColumn;

                _generalSortModeComboBox.DataSource = sortedView;
                _generalSortModeComboBox.ValueMember = NameColumn;
                _generalSortModeComboBox.DisplayMember = DisplayNameColumn;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Keeps each property of the first definition that every other definition also has,
        /// mapping its name to its localized display name. Example: a first class with X, Y and Z,
        /// a second with Y and Z, and a third with Z and W give only Z. A single class gives all
        /// its AllProperties, and null or empty input gives an empty dictionary.
        /// </summary>
        private Dictionary<string, string> GetClassesCommonProperties(List<IClassDefinition> classDefinitions)
        {
            Dictionary<string, string> allProperties = new Dictionary<string, string>();

            try
            {
                if (null != classDefinitions && 0 < classDefinitions.Count)
                {
                    foreach (IClassPropertyDefinition propDef in classDefinitions[0].AllProperties)
                    {
                        bool complies = true;
                        // Starts at 1 because the candidates already come from definition 0. The
                        // loop stops at the first definition that lacks the property.
                        for (int i = 1; i < classDefinitions.Count; ++i)
                        {
                            if (!classDefinitions[i].HasProperty(propDef.Name, false))
                            {
                                complies = false;
                                break;
                            }
                        }

                        if (complies)
                        {
                            allProperties.Add(propDef.Name, propDef.LocalizedDisplayName);
                        }
                    }
                }
                return allProperties;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Offers as general sort keys only the properties shared by all mapped classes. It reads
        /// the classes from LegendConfig rather than from the grid, so the add and remove handlers
        /// call UpdateLegendConfig first.
        /// </summary>
        private void UpdateGeneralSortProperty()
        {
            // Saves the caller's guard value and restores it in finally, so the flag stays set
            // when UpdateClassAnnoInfo calls this method.
            bool updatingControls = _updatingControls;
            try
            {
                // Binding a new DataSource can fire SelectedIndexChanged, and the guard keeps that
                // from overwriting LegendConfig.GeneralSort.OrderBy.
                _updatingControls = true;

                List<IClassDefinition> classDefinitions = new List<IClassDefinition>();

                foreach (ClassAnnoMappedInfo info in LegendConfig.MappedClassAnnotaion)
                {
                    IClassDefinition classDef = null;
                    //  Get the Class Definition for class identifier
                    //  (which is identical to the name of the Class
                    //  Definition).
                    classDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(info.ClassColumn);
                    if (null != classDef)
                    {
                        classDefinitions.Add(classDef);
                    }
                }

                Dictionary<string, string> commonProperties = GetClassesCommonProperties(classDefinitions);

                System.Data.DataTable table = new System.Data.DataTable();
                DataColumn nameColumn = new DataColumn(NameColumn);
                DataColumn displayColumn = new DataColumn(DisplayNameColumn);
                table.Columns.Add(nameColumn);
                table.Columns.Add(displayColumn);

                var dataRow = table.NewRow();
                dataRow[NameColumn] = string.Empty;
                dataRow[DisplayNameColumn] = string.Empty;
                // The blank first entry lets the general sort be turned off.
                table.Rows.Add(dataRow);

                foreach (var pair in commonProperties)
                {
                    DataRow propertyRow = table.NewRow();
                    propertyRow[NameColumn] = pair.Key;
                    propertyRow[DisplayNameColumn] = pair.Value;
                    table.Rows.Add(propertyRow);
                }

                DataView sortedView = new DataView(table);
                sortedView.Sort = DisplayNameColumn;

                _generalSortPropertyComboBox.DataSource = sortedView;
                _generalSortPropertyComboBox.ValueMember = NameColumn;
                _generalSortPropertyComboBox.DisplayMember = DisplayNameColumn;

                // A saved sort property is reselected only while all mapped classes still share
                // it. Example: if the sort uses a property of class A and class B, which lacks it,
                // is then added, GeneralSort.OrderBy is cleared to null.
                if (null != LegendConfig.GeneralSort && !string.IsNullOrEmpty(LegendConfig.GeneralSort.OrderBy))
                {
                    if (commonProperties.ContainsKey(LegendConfig.GeneralSort.OrderBy))
                    {
                        _generalSortPropertyComboBox.SelectedValue = LegendConfig.GeneralSort.OrderBy;
                    }
                    else
                    {
                        LegendConfig.GeneralSort.OrderBy = null;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                _updatingControls = updatingControls;
            }
        }

        private void UpdateGeneralSortOrder()
        {
            bool updatingControls = _updatingControls;
            try
            {
                _updatingControls = true;

                // None is not pushed into the combo box, which is left on the item the binding
                // selected.
                if (SortOrder.None != LegendConfig.GeneralSort.SortOrder)
                {
                    _generalSortModeComboBox.SelectedValue = LegendConfig.GeneralSort.SortOrder;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                _updatingControls = false;
            }
        }

        /// <summary>
        /// Event handler when the value in the table has changed.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">DataGridViewCellEventArgs</param>
        private void OnDataGridView_CellValueChanged(
                                                    object sender,
                                                    DataGridViewCellEventArgs e)
        {
            try
            {
                // Ignores the changes that UpdateClassAnnoInfo and the other guarded fills make.
                if (_updatingControls) return;

                //  Don't update anything if the row index is -1 because
                //  it only indicates the column headers.
                if (-1 != e.RowIndex && -1 != e.ColumnIndex)
                {
                    // Every committed cell change rebuilds the whole mapping list and tells the
                    // wizard that the completion state may have changed.
                    UpdateLegendConfig();
                    RaiseCompletedStatusChangedEvent();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler when the user has deleted a row.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">DataGridViewRowEventArgs</param>
        private void OnDataGridView_UserDeletedRow(
                                                    object sender,
                                                    DataGridViewRowEventArgs e)
        {
            try
            {
                // A row the user deletes directly in the grid is dropped from the config as with
                // the Remove button, but without the general sort refresh.
                UpdateLegendConfig();
                RaiseCompletedStatusChangedEvent();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Handle the immediate transfer of changes from the grid's current cell to the underlying 
        /// data store, as is necessary for check box cells.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">EventArgs</param>
        private void OnDataGridView_CurrentCellDirtyStateChanged(
                                                                    object sender,
                                                                    EventArgs e)
        {
            try
            {
                // A check box edit would otherwise stay pending until focus leaves the cell.
                // Committing right away raises CellValueChanged at once.
                if (_classAnnoDataGrid.IsCurrentCellDirty && _classAnnoDataGrid.CurrentCell != null
                  && _classAnnoDataGrid.CurrentCell is DataGridViewCheckBoxCell)
                {
                    _classAnnoDataGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Handles data errors of the DataGridView.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">DataGridViewDataErrorEventArgs</param>
        private void OnDataGridView_ClassAnnoDGV_DataError(
                                                            object sender,
                                                            DataGridViewDataErrorEventArgs e)
        {
            //  Don't show error pops
        }

        /// <summary>
        /// Called when editing has stopped.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">DataGridViewCellEventArgs</param>
        private void OnDataGridView_ClassAnnoDGV_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            //  Don't update Config here; OnDataGridView_CellValueChanged() is also triggered, so updating will happen there
        }

        private void OnClassAnnoDGV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on a column header passes row index -1, and UpdateMoveButtonStates then
            // falls back to the first selected cell.
            try
            {
                //  update move buttons state
                UpdateMoveButtonStates(e.RowIndex);

                // The remove button depends on the grid selection, and the add button depends on
                // the grid rows and the tree selection, so both are re-evaluated.
                UpdateAddRemoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Add tooltip if the expression is not valid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDataGridView_ClassAnnoDGV_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv != null)
                {
                    // Only the filter column gets a custom tooltip.
                    int columnIndex = _classFilterGridColumn.Index;
                    if (e.ColumnIndex == columnIndex)
                    {
                        DataGridViewCell cell = dgv.Rows[e.RowIndex].Cells[_classFilterGridColumn.Name];
                        // The tooltip stacks the current expression, any validation error and the
                        // fixed help text, each block followed by a blank line. With an expression
                        // and no error, the tip shows the expression, an empty line, then the help
                        // text. With no value, it starts at the error or the help text.
                        string msg = cell.Value != null ? (string)cell.Value + Environment.NewLine + Environment.NewLine : String.Empty;
                        if (!string.IsNullOrWhiteSpace(cell.ErrorText))
                        {
                            msg += cell.ErrorText + Environment.NewLine + Environment.NewLine;
                        }
                        msg += PlantToolsResources.ClassWizardPage_ClassFilter_Tooltip;
                        cell.ToolTipText = msg;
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
        /// Event handler when the value in the table has been double-clicked.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">DataGridViewCellEventArgs</param>
        private void OnDataGridView_ClassAnnoDGV_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv != null)
                {
                    int columnIndex = _classFilterGridColumn.Index;
                    // Only a double-click on a data cell of the filter column opens the expression
                    // editor.
                    if (e.ColumnIndex == columnIndex && -1 != e.RowIndex)
                    {
                        object tag = dgv.Rows[e.RowIndex].Cells[_classNameGridColumn.Name].Tag;
                        if (null != tag)
                        {
                            string className = tag.ToString();
                            if (!string.IsNullOrWhiteSpace(className))
                            {
                                List<CategorizedProperty> categorizedProperties;
                                // The column list is null when the class is unknown to the
                                // database or not yet mapped in LegendConfig.
                                List<ExpressionColumnInfo> expressionColumnsInfo =
                                  GetClassFilter_Properties(className, out categorizedProperties);

                                //  Get the Class Definition for class identifier
                                //  (which is identical to the name of the Class
                                //  Definition).
                                IClassDefinition classDef = 
                                  this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(
                                    className);

                                // The editor starts from the trimmed filter stored in LegendConfig
                                // for this class, not from the cell text. It starts from null when
                                // no mapping matches.
                                string currentExpression = LegendConfig.MappedClassAnnotaion.FirstOrDefault(o => className.Equals(o.ClassColumn))?.Filter?.Trim();

                                ExpressionEditor editor = new ExpressionEditor(
                                  currentExpression,
                                  expressionColumnsInfo);
                                // On cancel, currentExpression keeps the stored value, and the
                                // cell below is reset to it.
                                if (DialogResult.OK ==
                                  editor.ShowDialog(this))
                                {
                                    currentExpression = editor.Expression.Trim();
                                }

                                //  display in text box
                                DataGridViewCell cellClassFilter = dgv.Rows[e.RowIndex].Cells[_classFilterGridColumn.Name];
                                cellClassFilter.Value = currentExpression;
                                // EndEdit commits the new cell value, so the config is rebuilt
                                // with it through CellValueChanged.
                                dgv.EndEdit();

                                // Validation sets the cell's error text and the Next button from
                                // the new expression.
                                UpdateClassFilterValue(className, currentExpression, cellClassFilter);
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
        /// Returns the properties of the Class Definition.
        /// </summary>
        /// <param name="className">Column name of the Class Definition.</param>
        /// <returns>Expression column info; null when the class is not found or not mapped.</returns>
        private List<ExpressionColumnInfo> GetClassFilter_Properties(string className, out List<CategorizedProperty> categorizedProperties)
        {
            // Both outputs stay null unless the class exists in the database and is mapped in
            // LegendConfig.
            categorizedProperties = null;
            List<ExpressionColumnInfo> expressionColumnsInfo = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(className))
                {
                    // Get the Class Definition for the given class name.
                    IClassDefinition classDef = this.Wizard.Project.PnIdProjectPart.Database.GetClassDefinition(className);
                    if (null != classDef &&
                      LegendConfig.MappedClassAnnotaion.FirstOrDefault(o => className.Equals(o.ClassColumn)) != null)
                    {
                        // The column list gets the class's own Properties first and then one entry
                        // for every ExtraProperties value, so the expression editor offers both.
                        expressionColumnsInfo = new List<ExpressionColumnInfo>();
                        categorizedProperties = new List<CategorizedProperty>();

                        CategorizedProperty catProperty = null;

                        // Add the Class Definition Properties to ExpressionColumnInfo.
                        foreach (IClassPropertyDefinition propDef in classDef.Properties)
                        {
                            // Add info of P2D Properties to ExpressionColumnInfo.
                            ExpressionColumnInfo colInfo = new ExpressionColumnInfo(
                              propDef.Name,
                              propDef.LocalizedDisplayName,
                              propDef.DataType,
                              propDef.Description);
                            expressionColumnsInfo.Add(colInfo);

                            // A parallel categorized list is built with the same names, display
                            // names and data types, plus each property's read-only flag.
                            catProperty = new CategorizedProperty(
                                propDef.Name, 
                                propDef.LocalizedDisplayName, 
                                null,
                                propDef.Name,
                                propDef.ReadOnly,
                                propDef.DataType);
                            catProperty.Description = propDef.Description;
                            categorizedProperties.Add(catProperty);
                        }

                        //  Get Extra Properties
                        foreach (ExtraProperties extraPropId in Enum.GetValues(typeof(ExtraProperties)))
                        {
                            expressionColumnsInfo.Add(new ExpressionColumnInfo(
                              extraPropId.Name(),
                              extraPropId.DisplayName(),
                              extraPropId.DataType(),
                              null));

                            // Extra properties take their read-only flag from IsReadOnlyProperty
                            // and have no description.
                            catProperty = new CategorizedProperty(
                                extraPropId.Name(),
                                extraPropId.DisplayName(),
                                null,
                                extraPropId.Name(),
                                extraPropId.IsReadOnlyProperty(),
                                extraPropId.DataType());
                            categorizedProperties.Add(catProperty);
                        }
                    }
                }

                return expressionColumnsInfo;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Validate the cells in the datagrid.
        /// </summary>
        private void ValidateDataGrid()
        {
            try
            {
                // Walks every row and validates the filter cell's committed value. A row without a
                // class tag keeps a cleared error text and is not validated.
                foreach (DataGridViewRow dRow in _classAnnoDataGrid.Rows)
                {
                    DataGridViewCell cell = dRow.Cells[_classFilterGridColumn.Name];
                    if (null != cell)
                    {
                        cell.ErrorText = null;
                        object tag = dRow.Cells[_classNameGridColumn.Name].Tag;
                        if (null != tag)
                        {
                            string className = tag.ToString();
                            if (!string.IsNullOrWhiteSpace(className))
                            {
                                // A null cell value is passed on to the validator as a null
                                // expression.
                                string expr = (string)cell.Value;
                                UpdateClassFilterValue(className, expr, cell);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Event handler that updates the txt filter expression
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDataGridView_ClassAnnoDGV_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            try
            {
                DataGridView dgv = sender as DataGridView;
                if (dgv != null)
                {
                    int columnIndex = _classFilterGridColumn.Index;
                    if (e.ColumnIndex == columnIndex)
                    {
                        DataGridViewCell cell = dgv.Rows[e.RowIndex].Cells[_classFilterGridColumn.Name];
                        if (null != cell)
                        {
                            cell.ErrorText = null;
                            object tag = dgv.Rows[e.RowIndex].Cells[_classNameGridColumn.Name].Tag;
                            if (null != tag)
                            {
                                string className = tag.ToString();
                                if (!string.IsNullOrWhiteSpace(className))
                                {
                                    // FormattedValue is the text about to be committed, so the
                                    // check runs on the new expression before the grid stores it.
                                    // The edit is not cancelled: invalid text is kept and only
                                    // marked with the error.
                                    string expr = e.FormattedValue as string;
                                    UpdateClassFilterValue(className, expr, cell);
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
        /// Validates one class filter, writes the joined errors into the cell or clears them, and
        /// enables or disables the wizard's Next button from the result. A null cell or a blank
        /// class name returns false without touching the button.
        /// </summary>
        private bool UpdateClassFilterValue(string className, string expression, DataGridViewCell cell)
        {
            bool retVal = false;
            try
            {
                if (null != cell)
                {
                    cell.ErrorText = null;
                    if (!string.IsNullOrWhiteSpace(className))
                    {
                        string errorMsg;
                        retVal = ClassFilter_Validate(className, expression, out errorMsg);
                        if (!retVal)
                            cell.ErrorText = errorMsg;
                        Wizard.EnableNextButton(retVal);
                    }
                }
                return retVal;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Validates Class Filter.
        /// </summary>
        /// <param name="className"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        private bool ClassFilter_Validate(string className, string expression, out string errorMsg)
        {
            errorMsg = null;
            List<string> errors = null;
            bool retVal = LegendConfigUtils.ClassFilter_Validate(this.Wizard.Project, className, expression, ref errors);
            // The library fills errors by ref, and several messages become one string with a line
            // break between each. Example: two messages give a two-line error text, and no list
            // gives null.
            errorMsg = errors == null ? null : string.Join(Environment.NewLine, errors);
            return retVal;
        }

        /// <summary>
        /// Update the Move button states.
        /// </summary>
        private void UpdateMoveButtonStates(int rowIndex = -1)
        {
            try
            {
                // With no index given, the row of the first selected cell is used. If nothing is
                // selected, rowIndex stays -1.
                if (-1 == rowIndex && 0 < _classAnnoDataGrid.SelectedCells.Count)
                {
                    rowIndex = _classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                }

                // Example with 3 rows: index 0 disables Top and Up, index 2 disables Down and
                // Bottom, and index 1 enables all four. With a single row all four are disabled.
                // With -1 and rows present, all four stay enabled.
                int count = _classAnnoDataGrid.RowCount;
                bool atTop = (0 == rowIndex);
                bool atBottom = (count - 1 == rowIndex);

                _btnMoveTopClass.Enabled = !atTop;
                _btnMoveUpClass.Enabled = !atTop;
                _btnMoveDownClass.Enabled = !atBottom;
                _btnMoveBottomClass.Enabled = !atBottom;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler when the Top button has been clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTopBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Each move button passes its direction to MoveBtnAction, and failures are logged
                // and rethrown.
                MoveBtnAction(MoveState.Top);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }

        }

        /// <summary>
        /// Event handler when the Up button has been clicked.
        /// </summary>
        private void OnUpBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveBtnAction(MoveState.Up);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler when the Down button has been clicked.
        /// </summary>
        private void OnDownBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveBtnAction(MoveState.Down);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event handler when the Bottom button has been clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBottomBtn_Click(object sender, EventArgs e)
        {
            try
            {
                MoveBtnAction(MoveState.Bottom);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void MoveBtnAction(MoveState moveState)
        {
            try
            {
                // Nothing happens without a selected cell.
                if (0 == _classAnnoDataGrid.SelectedCells.Count) return;
                int rowCount = _classAnnoDataGrid.Rows.Count;
                int rowIndex = _classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                int newRowIndex = -1;
                // Moving up from the first row or down from the last row does nothing, which
                // matches the disabled buttons.
                if ((MoveState.Up == moveState || MoveState.Top == moveState) && rowIndex == 0 ||
                    (MoveState.Down == moveState || MoveState.Bottom == moveState) && rowIndex == rowCount - 1)
                {
                    return;
                }


                // The column is remembered so that the same column is reselected after the move.
                int columnIndex = _classAnnoDataGrid.SelectedCells[0].OwningColumn.Index;

                DataGridViewRowCollection rows = _classAnnoDataGrid.Rows;
                DataGridViewRow row = rows[rowIndex];
                // The row is removed before it is reinserted, so the target indexes below refer to
                // a collection one row shorter.
                rows.Remove(row);

                // Example with 5 rows and row 2 selected: Top inserts at 0, Up at 1, Down at 3,
                // and Bottom at 4, which is the end of the 4 remaining rows.
                switch (moveState)
                {
                    case MoveState.Top:
                        {
                            newRowIndex = 0;
                        }
                        break;
                    case MoveState.Up:
                        {
                            newRowIndex = rowIndex - 1;
                        }
                        break;
                    case MoveState.Down:
                        {
                            newRowIndex = rowIndex + 1;
                        }
                        break;
                    case MoveState.Bottom:
                        {
                            newRowIndex = rowCount - 1;
                        }
                        break;
                }
                rows.Insert(newRowIndex, row);

                _classAnnoDataGrid.ClearSelection();
                _classAnnoDataGrid.Rows[newRowIndex].Cells[columnIndex].Selected = true;
                // Setting CurrentCell as well as Selected moves the grid's focus cell along with
                // the moved row.
                _classAnnoDataGrid.CurrentCell = _classAnnoDataGrid.Rows[newRowIndex].Cells[columnIndex];

                UpdateMoveButtonStates(newRowIndex);
                // The config is rebuilt because grid order defines mapping order.
                UpdateLegendConfig();
                RaiseCompletedStatusChangedEvent();

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #region Class Tree

        /// <summary>
        /// Load the objects into the user interface tree view.
        /// </summary>
        private void PopulateClassTree()
        {
            try
            {
                if (null != this.Wizard.Project)
                {
                    // Clears the tree so that re-entering the page starts from a fresh hierarchy.
                    _tvcClassTree.Nodes.Clear();

                    IClassDefinition classDef = null;

                    if ((null != this.Wizard.Project.PnIdProjectPart) && (null != this.Wizard.Project.PnIdProjectPart.Database))
                    {
                        // The top level of the tree is the root definition's direct derived
                        // classes. The root itself gets no node.
                        classDef = this.Wizard.Project.PnIdProjectPart.Database.GetRootClassDefinition();
                    }

                    if (null != classDef)
                    {
                        foreach (IClassDefinition derivedClass in classDef.GetDerivedClasses())
                        {
                            // Requirement to vanish groups
                            if (derivedClass.Name.Equals("PipeLineGroup")
                                || derivedClass.Name.Equals("SignalLineGroup")
                                )
                            {
                                // The two group classes are left out of the top level. Since they
                                // get no node, nothing below them in the hierarchy is shown
                                // either.
                                continue;
                            }

                            // Create one node for every child class definition.
                            TreeNode childNode = CreateClassTreeNode(derivedClass);

                            // Add all the child to the tree view.
                            _tvcClassTree.Nodes.Add(childNode);

                            // Loads one level below each top node so that it can show an expand
                            // marker.
                            ExploreNode(childNode);
                        }
                        // Expand all the nodes.
                        foreach (TreeNode topNode in _tvcClassTree.Nodes)
                        {
                            // Expanding fires BeforeExpand, which loads the next level under each
                            // child that becomes visible.
                            topNode.Expand();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnClassTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // Expand the newly expanded node.
                // The code is similar to the code used when expanding from the
                // tree-view's root.
                foreach (TreeNode child in e.Node.Nodes)
                {
                    // Loading the grandchildren of the node being expanded keeps every visible
                    // node one level ahead. Each node with subclasses then shows an expand marker
                    // before it is opened.
                    ExploreNode(child);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnClassTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The add button depends on which class is selected.
                UpdateAddRemoveButtonState();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds One level of children to a specified node.
        /// </summary>
        /// <param name="node">Parent TreeNode</param>
        private static void ExploreNode(TreeNode node)
        {
            // A node that already has children is skipped, so BeforeExpand can call this on every
            // expansion without duplicating nodes. Leaf classes stay empty and have their derived
            // classes queried again on each call.
            try
            {
                // Verify node is not null.
                if (null != node)
                {
                    // If this node has children all ready, we should not add children to this node more
                    //  than once. So just return.

                    if (0 < node.Nodes.Count) return;

                    IClassDefinition nodeClassDef = node.Tag as IClassDefinition;

                    if (null != nodeClassDef)
                    {
                        // Add one node for every child class definition.
                        foreach (IClassDefinition child in nodeClassDef.GetDerivedClasses())
                        {
                            node.Nodes.Add(CreateClassTreeNode(child));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Creates a Node with a ClassDefinition.
        /// </summary>
        /// <param name="clsDef"></param>
        /// <returns></returns>
        private static TreeNode CreateClassTreeNode(IClassDefinition clsDef)
        {
            try
            {
                // The node text is the localized display name. The definition itself goes into
                // Tag, which the add button, ExploreNode and FindNode read.
                TreeNode childNode = new TreeNode(clsDef.LocalizedDisplayName);

                childNode.Tag = clsDef;

                return childNode;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Check if a node is in the nodes collection.
        /// </summary>
        /// <param name="nodes">The collection where to search the class name</param>
        /// <param name="className">The class name for which to search the collection</param>
        /// <returns></returns>
        private static TreeNode FindNode(TreeNodeCollection nodes, string className)
        {
            TreeNode foundNode = null;

            try
            {
                // Checks all direct children first, then descends into each child in turn, loading
                // its children through ExploreNode, so the search adds nodes to the tree as it
                // goes. Returns null when no node's definition has that Name.
                if (null != nodes)
                {
                    // Check each children.
                    foreach (TreeNode child in nodes)
                    {
                        // Get the child category.
                        IClassDefinition childClsDef = child.Tag as IClassDefinition;

                        // Check if it is equal to the object for a which a node needs to be created.
                        if (null != childClsDef && childClsDef.Name == className)
                        {
                            return child;
                        }
                    }

                    foreach (TreeNode child in nodes)
                    {
                        // If we did not find it in the children, we need to expand the children to grand
                        // children and look for the node again.
                        ExploreNode(child);

                        foundNode = FindNode(child.Nodes, className);

                        if (null != foundNode) break;
                    }
                }

                return foundNode;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        #endregion Class Tree

        private void UpdateAddRemoveButtonState()
        {
            try
            {
                // Both buttons are refreshed together, and each one resets its tooltip before
                // deciding its state.
                UpdateAddButtonState();
                UpdateRemoveButtonState();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void UpdateAddButtonState()
        {
            try
            {
                bool enabled = false;
                // Old tooltips are cleared first, so only the reason for the current state is
                // shown.
                _btnAdd.ToolTip = null;
                _btnAdd.SuperTip = null;
                if (null != _tvcClassTree.SelectedNode)
                {
                    enabled = true;

                    IClassDefinition classDef = _tvcClassTree.SelectedNode.Tag as IClassDefinition;

                    List<IClassDefinition> allParents = new List<IClassDefinition>();
                    // Collects the selected class's parent classes through the wizard. Their names
                    // are compared against the row tags below.
                    this.Wizard.GetAllParentClasses(classDef, ref allParents);
                    List<string> allParentsClassNames = GetClassNames(allParents);

                    foreach (DataGridViewRow dataRow in _classAnnoDataGrid.Rows)
                    {
                        //  Don't let the class already chosen to be 
                        //  added to the dataGrid again.
                        if ((null != dataRow.Cells[_classNameGridColumn.Name].Value) &&
                          dataRow.Cells[_classNameGridColumn.Name].Value.ToString().Equals(_tvcClassTree.SelectedNode.Text))
                        {
                            // A row whose displayed name equals the node text means this class is
                            // already mapped.
                            enabled = false;
                            CreateSuperToolTip(_btnAdd, PlantToolsResources.ClassWizardPage_ClassExists_MainInstruction, new List<string>() { PlantToolsResources.ClassWizardPage_ClassExists_Content0, PlantToolsResources.ClassWizardPage_ClassExists_Content1 });
                            break;
                        }
                        else if (allParentsClassNames.Contains((string)dataRow.Cells[_classNameGridColumn.Name].Tag))
                        {
                            // A row whose class identifier is among the parents means a parent
                            // class is already mapped. Example: with a parent class in the grid,
                            // selecting one of its subclasses disables Add and shows the
                            // parent-exists tooltip.
                            enabled = false;
                            CreateSuperToolTip(_btnAdd, PlantToolsResources.ClassWizardPage_ParentClassExists_MainInstruction, new List<string>() { PlantToolsResources.ClassWizardPage_ParentClassExists_Content0, PlantToolsResources.ClassWizardPage_ParentClassExists_Content1 });
                            break;
                        }
                    }
                }
                else
                {
                    // With no tree selection, Add stays disabled and its tooltip says that a class
                    // must be selected.
                    CreateSuperToolTip(_btnAdd, PlantToolsResources.ClassWizardPage_SelectClassToAdd_MainInstruction, new List<string>() { PlantToolsResources.ClassWizardPage_SelectClassToAdd_Content0 });
                }

                _btnAdd.Enabled = enabled;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnAddBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (null != _tvcClassTree.SelectedNode)
                {
                    IClassDefinition classDef = _tvcClassTree.SelectedNode.Tag as IClassDefinition;

                    if (null != classDef)
                    {
                        // The node text, which is the localized display name, is shown in the
                        // grid. The definition's Name goes into the cell Tag, which
                        // UpdateLegendConfig stores.
                        string className = _tvcClassTree.SelectedNode.Text;

                        // The new row is appended at the end, so the new class becomes the last
                        // mapping.
                        int rowIndex = _classAnnoDataGrid.Rows.Add();
                        _classAnnoDataGrid.Rows[rowIndex].Cells[_classNameGridColumn.Name].Value = className;
                        _classAnnoDataGrid.Rows[rowIndex].Cells[_classNameGridColumn.Name].Tag = classDef.Name;

                        // Dropdown sources are filled after the Tag is set. The new row has no
                        // annotation style yet, so IsCompleted stays false until one is chosen.
                        PopulateAnnoStyleGrid(classDef.Name, _classAnnoDataGrid.Rows[rowIndex]);
                        PopulateP2DPropertyGrid(classDef.Name, _classAnnoDataGrid.Rows[rowIndex]);
                        PopulateReverseLevelPropertyGrid(_classAnnoDataGrid.Rows[rowIndex]);

                        UpdateLegendConfig();
                        RaiseCompletedStatusChangedEvent();
                        // Runs after UpdateLegendConfig because it reads the mapped classes from
                        // the config. Adding a class can shrink the common property list and clear
                        // the general sort property.
                        UpdateGeneralSortProperty();
                        // Re-evaluated so that the class just added cannot be added again.
                        UpdateAddRemoveButtonState();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void UpdateRemoveButtonState()
        {
            try
            {
                bool enabled = false;
                _btnRemove.ToolTip = null;
                _btnRemove.SuperTip = null;

                int rowIndex = -1;

                // Remove is enabled only when a cell is selected. Otherwise a tooltip asks the
                // user to select a row.
                if (null != _classAnnoDataGrid)
                {
                    if (0 < _classAnnoDataGrid.SelectedCells.Count)
                    {
                        rowIndex = _classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                    }

                    if (0 > rowIndex)
                    {
                        CreateSuperToolTip(_btnRemove, PlantToolsResources.ClassWizardPage_SelectRowToRemove_MainInstruction, new List<string>() { PlantToolsResources.ClassWizardPage_SelectRowToRemove_Content0 });
                    }
                    else if (0 < _classAnnoDataGrid.SelectedCells.Count)
                    {
                        enabled = true;
                    }
                }

                _btnRemove.Enabled = enabled;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Event handler when remove button has been clicked.
        /// </summary>
        private void OnRemoveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                int rowIndex = -1;

                if (null != _classAnnoDataGrid)
                {
                    if (0 < _classAnnoDataGrid.SelectedCells.Count)
                    {
                        rowIndex = _classAnnoDataGrid.SelectedCells[0].OwningRow.Index;
                    }

                    if (0 > rowIndex) return;
                    // Only the row of the first selected cell is removed, even when cells in
                    // several rows are selected.
                    _classAnnoDataGrid.Rows.RemoveAt(rowIndex);

                    UpdateLegendConfig();
                    // After the config rebuild, the common sort properties are recomputed, because
                    // removing a class can make more properties common.
                    UpdateGeneralSortProperty();
                    RaiseCompletedStatusChangedEvent();
                }

                UpdateAddRemoveButtonState();
            }
            catch (Exception ex)
            {
                // Unlike most handlers here, a failure is shown to the user in a dialog and
                // logged, not rethrown.
                GenericDialog.ShowError(
                  310,
                  PlantToolsResources.ClassWizardPage_SelectRowToRemove_MainInstruction,
                  PlantToolsResources.ClassWizardPage_SelectRowToRemove_Content0);
                Log.Error(PlantToolsResources.ClassWizardPage_SelectRowToRemove_Content0, ex);
            }
        }

        /// <summary>
        /// Create super tooltip for the row add/remove buttons. Super tooltip does not occlude the button on mouse over.
        /// </summary>
        /// <param name="simpleButton"></param>
        /// <param name="title"></param>
        /// <param name="descriptions"></param>
        private void CreateSuperToolTip(SimpleButton simpleButton, string title, List<string> descriptions)
        {
            try
            {
                if (null != simpleButton)
                {
                    // Reuses the button's existing super tooltip when there is one and clears its
                    // items, so repeated calls replace its content rather than append to it.
                    SuperToolTip sTip = simpleButton.SuperTip;

                    if (null == sTip)
                    {
                        sTip = new SuperToolTip();
                        simpleButton.SuperTip = sTip;
                    }

                    sTip.Items.Clear();

                    ToolTipTitleItem toolTipTitleItem = new ToolTipTitleItem();
                    toolTipTitleItem.Text = title;
                    // The title carries a warning icon, and each description line follows as an
                    // item indented by 6.
                    toolTipTitleItem.ImageOptions.Image = @PlantToolsResources.SysIcon_Warning_32x32;
                    sTip.Items.Add(toolTipTitleItem);

                    if (null != descriptions)
                    {
                        foreach (string d in descriptions)
                        {
                            ToolTipItem toolTipItem = new ToolTipItem();
                            toolTipItem.LeftIndent = 6;
                            toolTipItem.Text = d;
                            sTip.Items.Add(toolTipItem);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnAddRemButtonRow_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // Disabled controls do not get mouse events, so the panel behind the buttons
                // tracks the pointer and finds the button under it by position.
                SimpleButton button = _tlpAddRemButtonRow.GetChildAtPoint(new Point(e.X, e.Y)) as SimpleButton;
                //  Show supertip in tooltip controller when button is disabled, because super tooltips dont switch to disabled control's tip
                if (null != button && !button.Enabled
                    && (button.Name.Equals(_btnAdd.Name) || button.Name.Equals(_btnRemove.Name))
                    && null != button.SuperTip)
                {
                    // Shows the hint once per hover, using the button's super tooltip at the
                    // screen position of the pointer.
                    if (!_addRemButtonRowToolTipShown)
                    {
                        ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
                        args.SuperTip = button.SuperTip;
                        args.ToolTipType = ToolTipType.SuperTip;
                        _toolTipController.ShowHint(args, Control.MousePosition);
                        _addRemButtonRowToolTipShown = true;
                    }
                }
                else
                {
                    // Hides the hint once the pointer is no longer over a disabled add or remove
                    // button.
                    if (_addRemButtonRowToolTipShown)
                    {
                        _toolTipController.HideHint();
                        _addRemButtonRowToolTipShown = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnGeneralSortPropertyComboBox_SelectedIndexChanged(
                                                                        object sender,
                                                                        EventArgs e)
        {
            try
            {
                // Skipped during guarded refreshes. Otherwise the selected property name becomes
                // the general sort key; the blank entry gives an empty string, and no selection
                // gives null.
                if (!_updatingControls)
                {
                    object obj = _generalSortPropertyComboBox.SelectedValue;
                    LegendConfig.GeneralSort.OrderBy = null != obj ? obj.ToString() : null;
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
                if (!_updatingControls)
                {
                    // SelectedValue holds a SortOrder because PopulateGeneralSortModeComboBox
                    // typed the value column that way. The blank entry stores None.
                    SortOrder sortOrder = (SortOrder)_generalSortModeComboBox.SelectedValue;
                    LegendConfig.GeneralSort.SortOrder = sortOrder;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void UpdateGeneralFilter()
        {
            bool updatingControls = _updatingControls;
            try
            {
                _updatingControls = true;

                //  Initialize the general filter text box with the loaded contents.
                AddGeneralFilterGlobalCleanButton();

                // Loads and validates the saved filter. Setting EditValue raises EditValueChanged,
                // which shows or hides the clear button.
                UpdateGlobalFilterValue(LegendConfig.GeneralFilter);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                _updatingControls = false;
            }
        }

        private bool UpdateGlobalFilterValue(string value)
        {
            bool retVal = false;

            try
            {
                // Clears the old error first, so a now-valid expression loses it.
                _bteGeneralFilter.ErrorText = null;
                _bteGeneralFilter.EditValue = value;

                string errorMsg;
                // The result also drives the wizard's Next button and, through the error text,
                // IsCompleted.
                retVal = GeneralFilter_Validate(value, out errorMsg);
                if (!retVal)
                    _bteGeneralFilter.ErrorText = errorMsg;
                Wizard.EnableNextButton(retVal);

                return retVal;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void AddGeneralFilterGlobalCleanButton()
        {
            try
            {
                // Adds the button only when it is missing, so entering the page several times adds
                // it only once.
                if (null == _generalFilterGlobalClean || !_bteGeneralFilter.Properties.Buttons.Contains(_generalFilterGlobalClean))
                {
                    _generalFilterGlobalClean = new EditorButton(
                      DevExpress.XtraEditors.Controls.ButtonPredefines.Delete);
                    _generalFilterGlobalClean.Enabled = true;
                    _generalFilterGlobalClean.Visible = true;
                    _generalFilterGlobalClean.ToolTip = PlantToolsResources.ClassWizardPage_GlobalFilter_Clear_Tooltip;
                    // The Tag lets OnGeneralFilter_ButtonClick tell this button apart from the
                    // editor button added in the designer, which has no tag.
                    _generalFilterGlobalClean.Tag = "DELETE";

                    _bteGeneralFilter.Properties.Buttons.Add(_generalFilterGlobalClean);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        private void OnGeneralFilter_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                _bteGeneralFilter.ErrorText = null;

                // The clear button empties the editor, and any other button opens the expression
                // editor.
                if (null != e.Button.Tag && "DELETE".Equals((string)e.Button.Tag))
                {
                    _bteGeneralFilter.Clear();
                }
                else
                {
                    string currentExpression = (string)_bteGeneralFilter.EditValue;

                    // The editor offers properties from the whole project through
                    // LegendConfiguration, plus one column for every ExtraProperties value added
                    // below.
                    List<CategorizedProperty> expressionProperties =
                        LegendConfiguration.GetExpressionProperties(this.Wizard.Project, false);

                    ExpressionEditor editor = new ExpressionEditor(
                        currentExpression,
                        expressionProperties);

                    //  Add additional ExpressionColumnInfo to satisfy legacy behavior
                    foreach (ExtraProperties extraPropId in Enum.GetValues(typeof(ExtraProperties)))
                    {
                        editor.AddColumnInfo(new ExpressionColumnInfo(
                          extraPropId.Name(),
                          extraPropId.DisplayName(),
                          extraPropId.DataType(),
                          null));
                    }

                    // On cancel the editor's text is left as it was.
                    if (DialogResult.OK ==
                      editor.ShowDialog(this))
                    {
                        //  display in text box
                        _bteGeneralFilter.EditValue = editor.Expression.Trim();
                    }
                }

                // In every case the resulting text is validated. LegendConfig.GeneralFilter itself
                // is written only in the Validating handler.
                UpdateGlobalFilterValue(_bteGeneralFilter.Text);
            }
            catch (Exception ex)
            {
                // Errors here are logged but not rethrown.
                Log.Error(ex.Message, ex);
            }
        }

        private void OnGeneralFilter_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (null != _generalFilterGlobalClean)
                {
                    // The clear button is visible only while the filter has non-blank text.
                    if (string.IsNullOrWhiteSpace((string)_bteGeneralFilter.EditValue))
                    {
                        _generalFilterGlobalClean.Enabled = false;
                        _generalFilterGlobalClean.Visible = false;
                    }
                    else
                    {
                        _generalFilterGlobalClean.Enabled = true;
                        _generalFilterGlobalClean.Visible = true;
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
        /// Event hander function for the Validating event of _bteGeneralFilter.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGeneralFilter_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                //  General filter has other data menagement (clear button EditValue... so this is required
                if (UpdateGlobalFilterValue(_bteGeneralFilter.Text))
                {
                    // Only a valid expression is stored. Invalid text stays in the editor with its
                    // error, LegendConfig keeps the previous filter, and validation is not
                    // cancelled.
                    LegendConfig.GeneralFilter = _bteGeneralFilter.Text;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Validates Global Class Filter.
        /// </summary>
        /// <param name="expression"></param>
        /// <returns></returns>
        private bool GeneralFilter_Validate(string expression, out string errorMsg)
        {
            errorMsg = null;
            bool retVal = false;
            try
            {
                // Blank text counts as valid without calling the library, and it hides the clear
                // button.
                if (string.IsNullOrWhiteSpace(expression))
                {
                    if (null != _generalFilterGlobalClean)
                    {
                        _generalFilterGlobalClean.Enabled = false;
                        _generalFilterGlobalClean.Visible = false;
                    }
                    retVal = true;
                }
                else
                {
                    if (null != _generalFilterGlobalClean)
                    {
                        _generalFilterGlobalClean.Enabled = true;
                        _generalFilterGlobalClean.Visible = true;
                    }

                    //  Validate Global Filter
                    List<string> errors = null;
                    // Non-blank text is checked against the project, and the errors are joined
                    // into errorMsg, one per line.
                    retVal = LegendConfigUtils.GeneralFilter_Validate(
                        this.Wizard.Project, expression, ref errors);
                    errorMsg = errors == null ? null : string.Join(Environment.NewLine, errors);
                }
                return retVal;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip controller created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._tvcClassTree = new System.Windows.Forms.TreeView();
            this._tlpDataLayout = new System.Windows.Forms.TableLayoutPanel();
            this._tlpAddRemoveButtonsColumn = new System.Windows.Forms.TableLayoutPanel();
            this._tlpAddRemButtonRow = new System.Windows.Forms.TableLayoutPanel();
            this._btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this._btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this._tlpOptionsLayout = new System.Windows.Forms.TableLayoutPanel();
            this._generalSortPropertyComboBox = new System.Windows.Forms.ComboBox();
            this._generalSortModeComboBox = new System.Windows.Forms.ComboBox();
            this._generalSortingLabel = new DevExpress.XtraEditors.LabelControl();
            this._lblGeneralFilter = new DevExpress.XtraEditors.LabelControl();
            this._bteGeneralFilter = new DevExpress.XtraEditors.ButtonEdit();
            this._tlpMoveButtonsRow = new System.Windows.Forms.TableLayoutPanel();
            this._btnMoveBottomClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnMoveTopClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnMoveDownClass = new DevExpress.XtraEditors.SimpleButton();
            this._btnMoveUpClass = new DevExpress.XtraEditors.SimpleButton();
            this._classAnnoDataGrid = new System.Windows.Forms.DataGridView();
            this._classNameGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._AnnotationStyleName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Offset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._Gap = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._OrderByLevel1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Reverselevel1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Orderbylevel2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._Reverselevel2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this._classFilterGridColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this._sccMainLaut = new DevExpress.XtraEditors.SplitContainerControl();
            this._tlpDataLayout.SuspendLayout();
            this._tlpAddRemoveButtonsColumn.SuspendLayout();
            this._tlpAddRemButtonRow.SuspendLayout();
            this._tlpOptionsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteGeneralFilter.Properties)).BeginInit();
            this._tlpMoveButtonsRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._classAnnoDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel1)).BeginInit();
            this._sccMainLaut.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel2)).BeginInit();
            this._sccMainLaut.Panel2.SuspendLayout();
            this._sccMainLaut.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tvcClassTree
            // 
            this._tvcClassTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tvcClassTree.HideSelection = false;
            this._tvcClassTree.Location = new System.Drawing.Point(10, 10);
            this._tvcClassTree.Name = "_tvcClassTree";
            this._tvcClassTree.Size = new System.Drawing.Size(187, 434);
            this._tvcClassTree.TabIndex = 0;
            this._tvcClassTree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.OnClassTree_BeforeExpand);
            this._tvcClassTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.OnClassTree_AfterSelect);
            // 
            // _tlpDataLayout
            // 
            this._tlpDataLayout.ColumnCount = 1;
            this._tlpDataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDataLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpDataLayout.Controls.Add(this._tlpAddRemoveButtonsColumn, 0, 1);
            this._tlpDataLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpDataLayout.Location = new System.Drawing.Point(3, 10);
            this._tlpDataLayout.Name = "_tlpDataLayout";
            this._tlpDataLayout.RowCount = 3;
            this._tlpDataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpDataLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpDataLayout.Size = new System.Drawing.Size(774, 434);
            this._tlpDataLayout.TabIndex = 4;
            // 
            // _tlpAddRemoveButtonsColumn
            // 
            this._tlpAddRemoveButtonsColumn.AutoSize = true;
            this._tlpAddRemoveButtonsColumn.ColumnCount = 2;
            this._tlpAddRemoveButtonsColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpAddRemoveButtonsColumn.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._tlpAddRemButtonRow, 0, 1);
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._tlpOptionsLayout, 1, 2);
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._tlpMoveButtonsRow, 1, 0);
            this._tlpAddRemoveButtonsColumn.Controls.Add(this._classAnnoDataGrid, 1, 1);
            this._tlpAddRemoveButtonsColumn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpAddRemoveButtonsColumn.Location = new System.Drawing.Point(0, 0);
            this._tlpAddRemoveButtonsColumn.Margin = new System.Windows.Forms.Padding(0);
            this._tlpAddRemoveButtonsColumn.Name = "_tlpAddRemoveButtonsColumn";
            this._tlpAddRemoveButtonsColumn.RowCount = 3;
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpAddRemoveButtonsColumn.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpAddRemoveButtonsColumn.Size = new System.Drawing.Size(774, 434);
            this._tlpAddRemoveButtonsColumn.TabIndex = 11;
            // 
            // _tlpAddRemButtonRow
            // 
            this._tlpAddRemButtonRow.AutoSize = true;
            this._tlpAddRemButtonRow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpAddRemButtonRow.ColumnCount = 1;
            this._tlpAddRemButtonRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpAddRemButtonRow.Controls.Add(this._btnRemove, 0, 2);
            this._tlpAddRemButtonRow.Controls.Add(this._btnAdd, 0, 1);
            this._tlpAddRemButtonRow.Cursor = System.Windows.Forms.Cursors.Arrow;
            this._tlpAddRemButtonRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpAddRemButtonRow.Location = new System.Drawing.Point(3, 23);
            this._tlpAddRemButtonRow.Name = "_tlpAddRemButtonRow";
            this._tlpAddRemButtonRow.Padding = new System.Windows.Forms.Padding(1, 1, 1, 3);
            this._tlpAddRemButtonRow.RowCount = 4;
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this._tlpAddRemButtonRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tlpAddRemButtonRow.Size = new System.Drawing.Size(59, 355);
            this._tlpAddRemButtonRow.TabIndex = 7;
            this._tlpAddRemButtonRow.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnAddRemButtonRow_MouseMove);
            // 
            // _btnRemove
            // 
            this._btnRemove.AutoSize = false;
            this._btnRemove.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnRemove.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnRemove.Location = new System.Drawing.Point(4, 176);
            this._btnRemove.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Size = new System.Drawing.Size(51, 30);
            this._btnRemove.TabIndex = 1;
            this._btnRemove.Text = "ResXX:<";
            this._btnRemove.Click += new System.EventHandler(this.OnRemoveBtn_Click);
            // 
            // _btnAdd
            // 
            this._btnAdd.AutoSize = false;
            this._btnAdd.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnAdd.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnAdd.Location = new System.Drawing.Point(4, 146);
            this._btnAdd.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Size = new System.Drawing.Size(51, 30);
            this._btnAdd.TabIndex = 0;
            this._btnAdd.Text = "ResXX:>";
            this._btnAdd.Click += new System.EventHandler(this.OnAddBtn_Click);
            // 
            // _tlpOptionsLayout
            // 
            this._tlpOptionsLayout.AutoSize = true;
            this._tlpOptionsLayout.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpOptionsLayout.ColumnCount = 4;
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpOptionsLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpOptionsLayout.Controls.Add(this._generalSortPropertyComboBox, 1, 0);
            this._tlpOptionsLayout.Controls.Add(this._generalSortModeComboBox, 2, 0);
            this._tlpOptionsLayout.Controls.Add(this._generalSortingLabel, 0, 0);
            this._tlpOptionsLayout.Controls.Add(this._lblGeneralFilter, 0, 1);
            this._tlpOptionsLayout.Controls.Add(this._bteGeneralFilter, 1, 1);
            this._tlpOptionsLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpOptionsLayout.Location = new System.Drawing.Point(65, 381);
            this._tlpOptionsLayout.Margin = new System.Windows.Forms.Padding(0);
            this._tlpOptionsLayout.Name = "_tlpOptionsLayout";
            this._tlpOptionsLayout.RowCount = 2;
            this._tlpOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOptionsLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpOptionsLayout.Size = new System.Drawing.Size(709, 53);
            this._tlpOptionsLayout.TabIndex = 5;
            // 
            // _generalSortPropertyComboBox
            // 
            this._generalSortPropertyComboBox.FormattingEnabled = true;
            this._generalSortPropertyComboBox.Location = new System.Drawing.Point(130, 3);
            this._generalSortPropertyComboBox.Name = "_generalSortPropertyComboBox";
            this._generalSortPropertyComboBox.Size = new System.Drawing.Size(156, 21);
            this._generalSortPropertyComboBox.TabIndex = 0;
            this._generalSortPropertyComboBox.SelectedIndexChanged += new System.EventHandler(this.OnGeneralSortPropertyComboBox_SelectedIndexChanged);
            // 
            // _generalSortModeComboBox
            // 
            this._generalSortModeComboBox.FormattingEnabled = true;
            this._generalSortModeComboBox.Location = new System.Drawing.Point(292, 3);
            this._generalSortModeComboBox.Name = "_generalSortModeComboBox";
            this._generalSortModeComboBox.Size = new System.Drawing.Size(81, 21);
            this._generalSortModeComboBox.TabIndex = 1;
            this._generalSortModeComboBox.SelectedValueChanged += new System.EventHandler(this.OnGeneralSortModeComboBox_SelectedValueChanged);
            // 
            // _generalSortingLabel
            // 
            this._generalSortingLabel.Appearance.Options.UseTextOptions = true;
            this._generalSortingLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this._generalSortingLabel.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._generalSortingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._generalSortingLabel.Location = new System.Drawing.Point(3, 3);
            this._generalSortingLabel.MaximumSize = new System.Drawing.Size(0, 27);
            this._generalSortingLabel.Name = "_generalSortingLabel";
            this._generalSortingLabel.Size = new System.Drawing.Size(121, 21);
            this._generalSortingLabel.TabIndex = 2;
            this._generalSortingLabel.Text = "ResXX:Top Level Sorting:";
            // 
            // _lblGeneralFilter
            // 
            this._lblGeneralFilter.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._lblGeneralFilter.Appearance.Options.UseFont = true;
            this._lblGeneralFilter.Appearance.Options.UseTextOptions = true;
            this._lblGeneralFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this._lblGeneralFilter.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this._lblGeneralFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblGeneralFilter.Location = new System.Drawing.Point(3, 27);
            this._lblGeneralFilter.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._lblGeneralFilter.MaximumSize = new System.Drawing.Size(0, 27);
            this._lblGeneralFilter.Name = "_lblGeneralFilter";
            this._lblGeneralFilter.Size = new System.Drawing.Size(121, 26);
            this._lblGeneralFilter.TabIndex = 3;
            this._lblGeneralFilter.Text = "ResXX:Filter:";
            // 
            // _bteGeneralFilter
            // 
            this._tlpOptionsLayout.SetColumnSpan(this._bteGeneralFilter, 2);
            this._bteGeneralFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteGeneralFilter.EditValue = "ResXX:";
            this._bteGeneralFilter.Location = new System.Drawing.Point(130, 30);
            this._bteGeneralFilter.Name = "_bteGeneralFilter";
            this._bteGeneralFilter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteGeneralFilter.Properties.ValidateOnEnterKey = true;
            this._bteGeneralFilter.Size = new System.Drawing.Size(243, 20);
            this._bteGeneralFilter.TabIndex = 4;
            this._bteGeneralFilter.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.OnGeneralFilter_ButtonClick);
            this._bteGeneralFilter.EditValueChanged += new System.EventHandler(this.OnGeneralFilter_EditValueChanged);
            this._bteGeneralFilter.Validating += new System.ComponentModel.CancelEventHandler(this.OnGeneralFilter_Validating);
            // 
            // _tlpMoveButtonsRow
            // 
            this._tlpMoveButtonsRow.AutoSize = true;
            this._tlpMoveButtonsRow.ColumnCount = 5;
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMoveButtonsRow.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveBottomClass, 3, 0);
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveTopClass, 0, 0);
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveDownClass, 2, 0);
            this._tlpMoveButtonsRow.Controls.Add(this._btnMoveUpClass, 1, 0);
            this._tlpMoveButtonsRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMoveButtonsRow.Location = new System.Drawing.Point(65, 0);
            this._tlpMoveButtonsRow.Margin = new System.Windows.Forms.Padding(0);
            this._tlpMoveButtonsRow.Name = "_tlpMoveButtonsRow";
            this._tlpMoveButtonsRow.RowCount = 1;
            this._tlpMoveButtonsRow.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMoveButtonsRow.Size = new System.Drawing.Size(709, 20);
            this._tlpMoveButtonsRow.TabIndex = 10;
            // 
            // _btnMoveBottomClass
            // 
            this._btnMoveBottomClass.AutoSize = false;
            this._btnMoveBottomClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveBottomClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveBottomClass.Location = new System.Drawing.Point(155, 0);
            this._btnMoveBottomClass.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._btnMoveBottomClass.Name = "_btnMoveBottomClass";
            this._btnMoveBottomClass.Size = new System.Drawing.Size(49, 20);
            this._btnMoveBottomClass.TabIndex = 3;
            this._btnMoveBottomClass.Text = "ResXX:B";
            this._btnMoveBottomClass.Click += new System.EventHandler(this.OnBottomBtn_Click);
            // 
            // _btnMoveTopClass
            // 
            this._btnMoveTopClass.AutoSize = false;
            this._btnMoveTopClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveTopClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveTopClass.Location = new System.Drawing.Point(3, 0);
            this._btnMoveTopClass.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._btnMoveTopClass.Name = "_btnMoveTopClass";
            this._btnMoveTopClass.Size = new System.Drawing.Size(49, 20);
            this._btnMoveTopClass.TabIndex = 2;
            this._btnMoveTopClass.Text = "ResXX:T";
            this._btnMoveTopClass.Click += new System.EventHandler(this.OnTopBtn_Click);
            // 
            // _btnMoveDownClass
            // 
            this._btnMoveDownClass.AutoSize = false;
            this._btnMoveDownClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveDownClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveDownClass.Location = new System.Drawing.Point(105, 0);
            this._btnMoveDownClass.Margin = new System.Windows.Forms.Padding(0);
            this._btnMoveDownClass.Name = "_btnMoveDownClass";
            this._btnMoveDownClass.Size = new System.Drawing.Size(50, 20);
            this._btnMoveDownClass.TabIndex = 1;
            this._btnMoveDownClass.Text = "ResXX:D";
            this._btnMoveDownClass.Click += new System.EventHandler(this.OnDownBtn_Click);
            // 
            // _btnMoveUpClass
            // 
            this._btnMoveUpClass.AutoSize = false;
            this._btnMoveUpClass.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            this._btnMoveUpClass.Dock = System.Windows.Forms.DockStyle.Fill;
            this._btnMoveUpClass.Location = new System.Drawing.Point(52, 0);
            this._btnMoveUpClass.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this._btnMoveUpClass.Name = "_btnMoveUpClass";
            this._btnMoveUpClass.Size = new System.Drawing.Size(50, 20);
            this._btnMoveUpClass.TabIndex = 0;
            this._btnMoveUpClass.Text = "ResXX:U";
            this._btnMoveUpClass.Click += new System.EventHandler(this.OnUpBtn_Click);
            // 
            // _classAnnoDataGrid
            // 
            this._classAnnoDataGrid.AllowUserToAddRows = false;
            this._classAnnoDataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this._classAnnoDataGrid.ColumnHeadersHeight = 45;
            this._classAnnoDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._classAnnoDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._classNameGridColumn,
            this._AnnotationStyleName,
            this._Offset,
            this._Gap,
            this._OrderByLevel1,
            this._Reverselevel1,
            this._Orderbylevel2,
            this._Reverselevel2,
            this._classFilterGridColumn});
            this._classAnnoDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._classAnnoDataGrid.Location = new System.Drawing.Point(68, 23);
            this._classAnnoDataGrid.Name = "_classAnnoDataGrid";
            this._classAnnoDataGrid.RowHeadersWidth = 30;
            this._classAnnoDataGrid.Size = new System.Drawing.Size(703, 355);
            this._classAnnoDataGrid.TabIndex = 4;
            this._classAnnoDataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnClassAnnoDGV_CellClick);
            this._classAnnoDataGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_ClassAnnoDGV_CellDoubleClick);
            this._classAnnoDataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_ClassAnnoDGV_CellEndEdit);
            this._classAnnoDataGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.OnDataGridView_ClassAnnoDGV_CellFormatting);
            this._classAnnoDataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.OnDataGridView_ClassAnnoDGV_CellValidating);
            this._classAnnoDataGrid.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnDataGridView_CellValueChanged);
            this._classAnnoDataGrid.CurrentCellDirtyStateChanged += new System.EventHandler(this.OnDataGridView_CurrentCellDirtyStateChanged);
            this._classAnnoDataGrid.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.OnDataGridView_ClassAnnoDGV_DataError);
            this._classAnnoDataGrid.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.OnDataGridView_UserDeletedRow);
            // 
            // _classNameGridColumn
            // 
            this._classNameGridColumn.FillWeight = 93.44457F;
            this._classNameGridColumn.HeaderText = "ResXX:Class Name";
            this._classNameGridColumn.Name = "_classNameGridColumn";
            this._classNameGridColumn.ReadOnly = true;
            this._classNameGridColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _AnnotationStyleName
            // 
            this._AnnotationStyleName.FillWeight = 120F;
            this._AnnotationStyleName.HeaderText = "ResXX:Annotation Style Name";
            this._AnnotationStyleName.Name = "_AnnotationStyleName";
            this._AnnotationStyleName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // _Offset
            // 
            this._Offset.FillWeight = 70F;
            this._Offset.HeaderText = "ResXX:Offset";
            this._Offset.Name = "_Offset";
            this._Offset.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _Gap
            // 
            this._Gap.FillWeight = 70F;
            this._Gap.HeaderText = "ResXX:Gap";
            this._Gap.Name = "_Gap";
            this._Gap.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _OrderByLevel1
            // 
            this._OrderByLevel1.FillWeight = 110F;
            this._OrderByLevel1.HeaderText = "ResXX:Order by level 1";
            this._OrderByLevel1.Name = "_OrderByLevel1";
            // 
            // _Reverselevel1
            // 
            this._Reverselevel1.FillWeight = 93.44457F;
            this._Reverselevel1.HeaderText = "ResXX:Reverse level 1";
            this._Reverselevel1.Name = "_Reverselevel1";
            // 
            // _Orderbylevel2
            // 
            this._Orderbylevel2.FillWeight = 110F;
            this._Orderbylevel2.HeaderText = "ResXX:Order by level 2";
            this._Orderbylevel2.Name = "_Orderbylevel2";
            // 
            // _Reverselevel2
            // 
            this._Reverselevel2.FillWeight = 93.44457F;
            this._Reverselevel2.HeaderText = "ResXX:Reverse level 2";
            this._Reverselevel2.Name = "_Reverselevel2";
            // 
            // _classFilterGridColumn
            // 
            this._classFilterGridColumn.HeaderText = "ResXX:Filter";
            this._classFilterGridColumn.Name = "_classFilterGridColumn";
            this._classFilterGridColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this._classFilterGridColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // _toolTipController
            // 
            this._toolTipController.AllowHtmlText = true;
            // 
            // _sccMainLaut
            // 
            this._sccMainLaut.Dock = System.Windows.Forms.DockStyle.Fill;
            this._sccMainLaut.Location = new System.Drawing.Point(0, 0);
            this._sccMainLaut.Name = "_sccMainLaut";
            // 
            // _sccMainLaut.Panel1
            // 
            this._sccMainLaut.Panel1.AutoScroll = true;
            this._sccMainLaut.Panel1.Controls.Add(this._tvcClassTree);
            this._sccMainLaut.Panel1.MinSize = 200;
            this._sccMainLaut.Panel1.Padding = new System.Windows.Forms.Padding(10, 10, 3, 10);
            this._sccMainLaut.Panel1.Text = "ResXX:Panel1";
            // 
            // _sccMainLaut.Panel2
            // 
            this._sccMainLaut.Panel2.Controls.Add(this._tlpDataLayout);
            this._sccMainLaut.Panel2.Padding = new System.Windows.Forms.Padding(3, 10, 10, 10);
            this._sccMainLaut.Panel2.Text = "ResXX:Panel2";
            this._sccMainLaut.Size = new System.Drawing.Size(992, 454);
            this._sccMainLaut.SplitterPosition = 200;
            this._sccMainLaut.TabIndex = 12;
            // 
            // ClassWizardPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._sccMainLaut);
            this.Name = "ClassWizardPage";
            this.Size = new System.Drawing.Size(992, 454);
            this._tlpDataLayout.ResumeLayout(false);
            this._tlpDataLayout.PerformLayout();
            this._tlpAddRemoveButtonsColumn.ResumeLayout(false);
            this._tlpAddRemoveButtonsColumn.PerformLayout();
            this._tlpAddRemButtonRow.ResumeLayout(false);
            this._tlpAddRemButtonRow.PerformLayout();
            this._tlpOptionsLayout.ResumeLayout(false);
            this._tlpOptionsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteGeneralFilter.Properties)).EndInit();
            this._tlpMoveButtonsRow.ResumeLayout(false);
            this._tlpMoveButtonsRow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._classAnnoDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel1)).EndInit();
            this._sccMainLaut.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut.Panel2)).EndInit();
            this._sccMainLaut.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._sccMainLaut)).EndInit();
            this._sccMainLaut.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Nested types
        /// <summary>
        /// Direction in which a grid row is moved.
        /// </summary>
        private enum MoveState
        {
            /// <summary>
            /// MoveBtnAction switches on these names; the numbers themselves are not used.
            /// </summary>
            Top = 0,
            Up = 1,
            Down = 2,
            Bottom = 3,
        }
        #endregion
    }
}
