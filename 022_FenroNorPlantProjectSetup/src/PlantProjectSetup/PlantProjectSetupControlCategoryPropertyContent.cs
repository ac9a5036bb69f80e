/*
 * Edits the categories of the tree node that the owning PlantProjectSetup control has selected,
 * and the properties of the chosen category, in a list box on the left and a grid on the right.
 * UpdateData and UpdateCategories resolve the node's category collection.
 * SetCurrentCategoriesFiltered binds a filtered copy of it to the list box, and each selection
 * change passes SelectedCategory to UpdateProperties, which binds that category's properties
 * through SetCurrentPropertiesFiltered. Add, delete, restore and move actions change the
 * underlying collections in place, then rebind. Each rebind recomputes the toolbar state and
 * reports HasChanges/HasErrors to the owner. The refresh flags stop the selection handlers from
 * recording transient indices while a data source is being swapped, and last selections and the
 * splitter position are shared with other code through PlantProjectSetupRegValues.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using log4net;

using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectSetup.LookupSettings;
using FenroNor.PlantProjectSetup.LookupSettings.Controls;
using FenroNor.PlantProjectSetup.LookupSettings.Events;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using IOPath = System.IO.Path;


namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// The categories + properties content to be used in this tool
    /// </summary>
    public partial class PlantProjectSetupControlCategoryPropertyContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// The logger is fetched through LogHelper.Log on every access and is written only from the
        /// catch blocks of UpdateCategories and UpdateProperties.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The currently active categories content
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CategoryDataCollection CurrentCategories { get; set; }

        /// <summary>
        /// The currently selected category
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CategoryData SelectedCategory { get; set; }

        /// <summary>
        /// Stays true while SetCurrentCategoriesFiltered reassigns the list box data source and
        /// SelectedIndex. During that time Categories_SelectedIndexChanged does not overwrite the
        /// node's LastSelectedChildItem or SelectedCategory with indices that belong to a
        /// half-built list.
        /// </summary>
        bool _isCategoryListRefreshing = default;

        /// <summary>
        /// Backing field for CurrentTreeDataNode. UpdateCategories reassigns it on each call, and
        /// the node's LastSelectedChildItem is read and written through it.
        /// </summary>
        private DataNodeTree _currentTreeDataNode;

        public int _currentSelectedPropertyIndex;

        /// <summary>
        /// Wires the category toolbar callbacks, resolves CurrentCategories from the node, and
        /// then, in the finally block, always rebinds the list, sets the toolbar's enabled state
        /// and restores the persisted selection. It returns true only when the list ended up with a
        /// data source. For example, a node whose CategoryTableName is "PnPDrawingCategories"
        /// yields its DataNodeDrawing.CategoryData and the method returns true, while a null node
        /// or an unrecognised table name leaves the list unbound and it returns false.
        /// </summary>
        internal bool UpdateCategories(DataNodeTree currentTreeDataNode)
        {
            // Any exception is reported and logged, but the finally block still runs, so the list
            // is rebound from whatever CurrentCategories holds at that moment, possibly null.
            try
            {
                // assign the toolbar event handlers
                this._tbCategories.OnAddBtnClick = new EventHandler(this.OnAddCategoryBtn_Click);
                this._tbCategories.OnDeleteBtnClick = new EventHandler(this.OnDeleteCategoryBtn_Click);
                this._tbCategories.OnMoveTopBtnClick = new EventHandler(this.OnMoveTopCategoryBtn_Click);
                this._tbCategories.OnMoveUpBtnClick = new EventHandler(this.OnMoveUpCategoryBtn_Click);
                this._tbCategories.OnMoveDownBtnClick = new EventHandler(this.OnMoveDownCategoryBtn_Click);
                this._tbCategories.OnMoveToBottomBtnClick = new EventHandler(this.OnMoveBottomCategoryBtn_Click);
                this._tbCategories.OnRestoreBtnClick = new EventHandler(this.OnRestoreCategoryBtn_Click);
                this._tbCategories.OnShowDeletedBtnClick = new EventHandler(this.OnShowDeletedCategoryBtn_Click);
                // Seeds the toggle from the persisted setting, so the toolbar's checked state
                // agrees with the filter that SetCurrentCategoriesFiltered applies.
                this._tbCategories.ShowDeletedBtn_Checked = PlantProjectSetupRegValues.ShowMarkedForRemoveCategories;

                // The list shows each category's DisplayName. Selection is still persisted and
                // restored by the Name property, not by this display text.
                this._lbCategories.DisplayMember = nameof(CategoryData.DisplayName);

                // Reset before the lookup, so a null node, an unknown table name or a failed
                // lookup leaves no collection bound. That disables the toolbar and clears the
                // property grid.
                CurrentCategories = null;
                this.CurrentTreeDataNode = currentTreeDataNode;
                if (this.CurrentTreeDataNode != null)
                {
                    if (!string.IsNullOrEmpty(this.CurrentTreeDataNode.CategoryTableName))
                    {
                        // Each known table name selects the node type whose CategoryData
                        // collection is edited here. The default branch leaves CurrentCategories
                        // null.
                        switch (this.CurrentTreeDataNode.CategoryTableName)
                        {
                            case "PnPProjectCategories":
                                CurrentCategories = (this.CurrentTreeDataNode as DataNodeProject).CategoryData;
                                break;
                            case "PnPDrawingCategories":
                                CurrentCategories = (this.CurrentTreeDataNode as DataNodeDrawing).CategoryData;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        CurrentCategories = null;
                    }
                    (this.CurrentTreeDataNode as DataNodeCategory).Categories = CurrentCategories;
                }
            }
            catch (Exception ex)
            {
                // The dialog caption is the form text followed by the method name in parentheses.
                GenericDialog.ShowError(270, this, $"{this.Text} ({nameof(this.UpdateCategories)} )", ex.Message, ex);
                // string.Join with a single-element array returns that element unchanged, so only
                // the exception message is logged, without the form text.
                Log.Error(string.Join(this.Text, new string[] { ex.Message }), ex);
            }
            finally
            {
                // Runs even after an exception so that the list, the property grid and the button
                // states always reflect the current CurrentCategories.
                this.SetCurrentCategoriesFiltered();

                // Overwrites the Enabled value that UpdateCategoriesTopButtonsState just set
                // inside SetCurrentCategoriesFiltered. Here the toolbar is enabled purely on
                // whether a list is bound.
                this._tbCategories.Enabled = this._lbCategories.DataSource != null;

                // Runs after binding, because it searches the newly bound list for the persisted
                // category name.
                this.RestoreLastCategorySelections();
            }

            return (this._lbCategories.DataSource != null);
        }


        /// <summary>
        /// Updates the Category List Datasource based on ShowDeleted-Your Selection
        /// </summary>
        private void SetCurrentCategoriesFiltered()
        {
            // Set first so that any SelectedIndexChanged raised by the data source or index
            // assignments below does not record selection state.
            this._isCategoryListRefreshing = true;

            if (CurrentCategories != null)
            {
                // The list box receives a new List, not the collection itself. When deleted items
                // are hidden, list indices differ from collection indices, and MoveInCategoryList
                // has to map between them.
                var filteredCategories = CurrentCategories.ToList();
                if (CurrentCategories != null && !(PlantProjectSetupRegValues.ShowMarkedForRemoveCategories))
                {
                    // Hides soft-deleted entries unless the show-deleted setting is on. For
                    // example, the collection [A, B(deleted), C] becomes the list [A, C], where C
                    // is list index 1 but collection index 2.
                    filteredCategories = CurrentCategories.Where(o => !o.IsDeleted).ToList();
                }

                this._lbCategories.DataSource = filteredCategories;
                // Forces the list to apply its new data source before SelectedIndex is set.
                // Otherwise the stored index could be applied to an uninitialised list.
                this._lbCategories.ForceInitialize();
                this._lbCategories.Refresh();
                // Reselects the list index stored on the node. Because the refresh flag is set,
                // the handler that this may trigger updates the properties and the buttons without
                // rewriting LastSelectedChildItem.
                this._lbCategories.SelectedIndex = CurrentTreeDataNode.LastSelectedChildItem;
            }
            else
            {
                // Without a category collection the list is emptied, and UpdateProperties(true)
                // also clears the property grid, since no category can be selected.
                this._lbCategories.DataSource = null;
                this._lbCategories.Refresh();

                this.UpdateProperties(true);
            }

            // Must run after binding, because the button rules read the list's SelectedIndex and
            // ItemCount.
            this.UpdateCategoriesTopButtonsState();

            this._isCategoryListRefreshing = false;
        }

        /// <summary>
        /// Stores the last selection.
        /// </summary>
        protected void StoreLastCategorySelections()
        {
            // Persists the Name of the selected category. Nothing is written when nothing is
            // selected, so the previous value stays in place.
            if (this._lbCategories.SelectedItem is CategoryData categoryData)
            {
                PlantProjectSetupRegValues.LastSelectedCategory = categoryData.Name;
            }
        }

        /// <summary>
        /// Subscribed in the constructor to PlantProjectSetupRegValues.LastSelectedCategoryChanged,
        /// so a change to the persisted category name from elsewhere reselects that category here.
        /// </summary>
        private void OnLastSelectedCategoryChanged(object sender, EventArgs e)
        {
            this.RestoreLastCategorySelections();
        }

        /// <summary>
        /// Restores the last selections.
        /// </summary>
        protected void RestoreLastCategorySelections()
        {
            // Acts only when a name is stored and a list is bound. The cast matches the List that
            // SetCurrentCategoriesFiltered assigns, and the lookup compares Name exactly.
            if (!string.IsNullOrEmpty(PlantProjectSetupRegValues.LastSelectedCategory) && this._lbCategories.DataSource != null)
            {
                var categoryData = (this._lbCategories.DataSource as List<CategoryData>).Find(o => o.Name == PlantProjectSetupRegValues.LastSelectedCategory);
                if (categoryData != null)
                {
                    // When no category with the stored name exists, the current selection is left
                    // as it is.
                    this._lbCategories.SelectedValue = categoryData;
                }

                // Called directly rather than waiting for SelectedIndexChanged, so the property
                // grid and buttons are refreshed even when the selection did not actually change
                // and no event fires.
                Categories_SelectedIndexChanged();
            }
        }

        /// <summary>
        /// The currently active tree node
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataNodeTree CurrentTreeDataNode
        {
            // Plain get/set with no notification. Callers such as UpdateCategories must rebind
            // themselves after changing the node.
            get { return _currentTreeDataNode; }
            set { _currentTreeDataNode = value; }
        }

        /// <summary>
        /// set tooltipstext and toolbar message based on selection-states
        /// </summary>
        private void UpdateCategoriesTopButtonsState()
        {
            // The toolbar is usable only while a collection exists and the inline add editor is
            // hidden. Opening the editor therefore disables every category action until it closes.
            bool isCategoriesEnabled = this.CurrentCategories != null && !this._beCategories.Visible;

            this._tbCategories.AddBtn.Enabled = isCategoriesEnabled;
            this._tbCategories.Enabled = isCategoriesEnabled;

            if (isCategoriesEnabled)
            {
                // Delete is offered only for a selected category that is removable.
                this._tbCategories.DeleteBtn.Enabled = (this.SelectedCategory != null && this.SelectedCategory.IsRemovable);

                // With no selection SelectedIndex is -1, so the top check is false. For the bottom
                // check, a list of 4 with index 3 selected disables Down and Bottom and leaves Top
                // and Up enabled.
                bool isTopItemSelected = (this._lbCategories.SelectedIndex == 0);
                // The bottom check compares against the number of items shown in the list box.
                bool isBottomItemSelected = this.CurrentCategories != null ? this._lbCategories.SelectedIndex == (this._lbCategories.ItemCount - 1) : true;

                this._tbCategories.MoveToTopBtn.Enabled = !isTopItemSelected;
                this._tbCategories.MoveUpBtn.Enabled = !isTopItemSelected;
                this._tbCategories.MoveDownBtn.Enabled = !isBottomItemSelected;
                this._tbCategories.MoveToBottomBtn.Enabled = !isBottomItemSelected;

                // Restore is offered only when the selected category is currently soft-deleted.
                this._tbCategories.RestoreBtn.Enabled = (this.SelectedCategory != null && this.SelectedCategory.IsDeleted);

                // The show-deleted toggle is only enabled when the collection contains at least
                // one deleted category.
                this._tbCategories.ShowDeletedBtn.Enabled = this.CurrentCategories != null && this.CurrentCategories.HasDeleted;
            }

            if (CurrentCategories != null)
            {
                // Reports the dirty and error state of the whole collection to the owner on every
                // button update, so the owner's indicators follow each add, delete, restore or
                // move.
                bool isDirty = this.CurrentCategories.HasChanges;
                bool isInvalid = this.CurrentCategories.HasErrors;

                //raise isDirty flag event
                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, isDirty, isInvalid);
            }

            // Runs after the enabling above, so locked mode is re-applied to the toolbar after
            // every refresh rather than only once.
            if (_plantProjectSetupControl.LockedMode)
            {
                this._tbCategories.LockUI();
            }
        }

        /// <summary>
        /// Forwards the list box event to the shared handler that RestoreLastCategorySelections
        /// also calls.
        /// </summary>
        private void OnCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            Categories_SelectedIndexChanged();
        }

        /// <summary>
        /// Selection is recorded only outside a refresh. The property grid and the buttons are
        /// refreshed in every case, so they follow even a programmatic index change made during
        /// rebinding.
        /// </summary>
        private void Categories_SelectedIndexChanged()
        {
            if (!this._isCategoryListRefreshing)
            {
                // Stores the list index, which is the index in the filtered list.
                // SetCurrentCategoriesFiltered feeds it straight back into SelectedIndex.
                CurrentTreeDataNode.LastSelectedChildItem = this._lbCategories.SelectedIndex;

                this.SelectedCategory = this._lbCategories.SelectedItem as CategoryData;
            }

            this.UpdateProperties();

            this.UpdateCategoriesTopButtonsState();
        }

        /// <summary>
        /// Add a category to the category list
        /// </summary>
        /// <param name="description"></param>
        private void AddCategory(string description)
        {
            // Name is sanitised from the entered text while DisplayName keeps it as typed. OrderId
            // equals the current count, so the entry is appended. With three categories numbered 0
            // to 2, the new one gets OrderId 3.
            CategoryData categoryData = new CategoryData
            {
                Name = PlantProjectSetup.SanitizeName(description),
                DisplayName = description,
                OrderId = CurrentCategories.Count
            };

            // The snapshot is taken before IsNew is set. It is the baseline that
            // MoveInCategoryList compares OrderId against to detect reordering.
            categoryData.SaveCopy = categoryData.Clone(); //refresh savecopy
            categoryData.IsNew = true;
            CurrentCategories.Add(categoryData);

            // Stored so that the rebind in AddCategoryEditClose selects the newly appended entry.
            CurrentTreeDataNode.LastSelectedChildItem = categoryData.OrderId;

            // SelectedCategory is assigned directly, because the list has not yet been rebound,
            // and the property grid is loaded for the new, empty category.
            SelectedCategory = categoryData;
            this.UpdateProperties();

            UpdateCategoriesTopButtonsState();
        }

        /// <summary>
        /// Snapshot of existing DisplayNames, taken when the add editor opens and dropped when it
        /// closes. AddCategoryEditValidate checks it for duplicates, so it must not be null while
        /// the editor can raise value changes.
        /// </summary>
        private List<string> _categoryDescriptions = null;

        /// <summary>
        /// Shows the buttonedit to add a category to the catgory list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnAddCategoryBtn_Click(object sender, EventArgs e)
        {
            // The snapshot comes from the full collection, so soft-deleted categories also count
            // as duplicates.
            _categoryDescriptions = this.CurrentCategories.Select(o => o.DisplayName).ToList();
            // The editor is made visible before the rebind, so UpdateCategoriesTopButtonsState
            // sees it and disables the toolbar. The initial button update leaves OK disabled
            // because the value is still empty.
            this._beCategories.Visible = true;
            this.SetAddCategoryEdit_ButtonVisibility();
            this.SetCurrentCategoriesFiltered();

            // Focus goes to the editor. Leaving it later triggers OnAddCategoryEdit_Leave, which
            // closes the editor without adding anything.
            this._beCategories.Focus();
        }

        /// <summary>
        /// Clear the edit value
        /// </summary>
        private void AddCategoryEditClear()
        {
            // Clearing the value raises EditValueChanged, which resets ErrorText through
            // AddCategoryEditValidate.
            this._beCategories.EditValue = null;
        }

        /// <summary>
        /// Add  a category with current edit value
        /// </summary>
        private void AddCategoryEditAccept()
        {
            // Reached only through the OK button or Enter while OK is enabled. OK is only enabled
            // for a non-empty value without an error, so EditValue is non-null here. The value is
            // added as typed, without trimming.
            AddCategory(this._beCategories.EditValue.ToString());
            AddCategoryEditClose();
        }

        /// <summary>
        /// Clears and closes the buttonedit
        /// Clears the validation error and hides the buttonedit
        /// </summary>
        private void AddCategoryEditClose()
        {
            // Clears, hides, drops the duplicate snapshot, and then rebinds so the toolbar is
            // enabled again now that the editor is hidden.
            AddCategoryEditClear();
            this._beCategories.Visible = false;

            _categoryDescriptions = null;
            SetCurrentCategoriesFiltered();
        }

        private void OnAddCategoryEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Plus closes the editor without adding, OK adds the typed name, and Delete only
            // clears the text while keeping the editor open.
            switch (e.Button.Kind)
            {
                case DevExpress.XtraEditors.Controls.ButtonPredefines.Plus: AddCategoryEditClose(); break;
                case DevExpress.XtraEditors.Controls.ButtonPredefines.OK: AddCategoryEditAccept(); break;
                case DevExpress.XtraEditors.Controls.ButtonPredefines.Delete: AddCategoryEditClear(); break;
            }
        }

        /// <summary>
        /// Runs on every value change, so the duplicate error and the OK button follow each
        /// keystroke.
        /// </summary>
        private void OnCategories_Properties_EditValueChanged(object sender, EventArgs e)
        {
            this.AddCategoryEditValidate();
        }

        private void AddCategoryEditValidate()
        {
            // The error is reset first, so a name that no longer clashes clears the earlier error.
            this._beCategories.ErrorText = null;
            if (this._beCategories.EditValue != null)
            {
                // Only trailing whitespace is trimmed, and the match is exact and case-sensitive.
                // With an existing "Pumps", typing "Pumps " is flagged as a duplicate, while
                // "pumps" is accepted.
                string val = this._beCategories.EditValue.ToString().TrimEnd();

                // Detect duplicate category name and show there is an error indicated by red text circle behind the OK-button
                //Set this._beCategories.ErrorText text with an error
                if (_categoryDescriptions.Contains(val))
                {
                    this._beCategories.ErrorText = PlantToolsResources.PlantProjectSetupControl_CategoriesList_Error_Duplicate;
                }

                this.SetAddCategoryEdit_ButtonVisibility();
            }
        }

        private void SetAddCategoryEdit_ButtonVisibility()
        {
            // Here "visible" means non-empty text. OK is enabled only with text and no error, the
            // clear button is shown only when there is text to clear, and the close button is
            // always enabled.
            var visible = this._beCategories.EditValue != null && !string.IsNullOrEmpty(this._beCategories.EditValue.ToString());
            bool hasError = !string.IsNullOrEmpty(this._beCategories.ErrorText);
            foreach (DevExpress.XtraEditors.Controls.EditorButton btn in this._beCategories.Properties.Buttons)
            {
                switch (btn.Kind)
                {
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.OK: btn.Enabled = visible && !hasError; break;

                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Plus: btn.Enabled = true; break;

                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Delete: btn.Visible = visible; break;
                }
            }

        }

        /// <summary>
        /// Moving focus anywhere else cancels the add and discards the typed text.
        /// </summary>
        private void OnAddCategoryEdit_Leave(object sender, EventArgs e)
        {
            AddCategoryEditClose();
        }


        private void OnAddCategoryEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter or LineFeed adds the category when OK is enabled and otherwise just closes the
            // editor. For example, pressing Enter on a duplicate name closes the editor without
            // adding anything.
            if ((e.KeyChar == (char)Keys.Enter) || (e.KeyChar == (char)Keys.LineFeed))
            {
                // Looks up the OK button that the designer adds, so its enabled state decides
                // between accepting and closing.
                if (_beCategories.Properties.Buttons.ToList().Find(o => o.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.OK).Enabled)
                {
                    AddCategoryEditAccept();
                }
                else
                {
                    AddCategoryEditClose();
                }
            }
        }

        /// <summary>
        /// Validating, which the designer also enables on Enter, runs the same duplicate check as a
        /// value change.
        /// </summary>
        private void OnAddCategoryEdit_Validating(object sender, CancelEventArgs e)
        {
            this.AddCategoryEditValidate();
        }


        /// <summary>
        /// Marks the current selected category as deleted and refreshes the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnDeleteCategoryBtn_Click(object sender, EventArgs e)
        {
            // Soft delete: only the flag is set and the entry stays in the collection. The rebind
            // hides it unless show-deleted is on. The Delete button is only enabled for a
            // selected, removable category.
            SelectedCategory.IsDeleted = true;

            SetCurrentCategoriesFiltered();
        }

        private void OnRestoreCategoryBtn_Click(object sender, EventArgs e)
        {
            // Clears the soft-delete flag. The Restore button is only enabled while the selected
            // category is deleted.
            SelectedCategory.IsDeleted = false;

            SetCurrentCategoriesFiltered();
        }

        private void OnShowDeletedCategoryBtn_Click(object sender, EventArgs e)
        {
            // Persists the toggle state first, because SetCurrentCategoriesFiltered reads the
            // filter from the persisted setting.
            PlantProjectSetupRegValues.ShowMarkedForRemoveCategories = this._tbCategories.ShowDeletedBtn_Checked;

            SetCurrentCategoriesFiltered();
        }

        /// <summary>
        /// rearranges the current selected item to the position depending on the selected mode and
        /// rearranges following items als well so the OrderId's will remain in right order
        /// </summary>
        private void MoveInCategoryList(ReArrangeKey mode)
        {
            // Indices are positions in the filtered list. The target item is looked up in the full
            // collection, and the selection is removed and then reinserted at that collection
            // index. Because removal shifts later items, a move up lands before the target and a
            // move down lands after it. For example, [A, B(deleted), C, D] is shown as [A, C, D];
            // moving D up targets C at index 2, and removing D and inserting at 2 gives [A, B, D,
            // C].
            int currentIdx = this._lbCategories.SelectedIndex;
            int newIdx = currentIdx;
            switch (mode)
            {
                case ReArrangeKey.Top: newIdx = 0; break;
                case ReArrangeKey.Up: newIdx -= 1; break;
                case ReArrangeKey.Down: newIdx += 1; break;
                // Bottom means the last item shown in the list, which may sit before hidden
                // deleted entries in the collection.
                case ReArrangeKey.Bottom: newIdx = this._lbCategories.ItemCount - 1; break;
            }

            // When the new position equals the current one, for example Top on the first item,
            // nothing is reordered but the list is still rebound.
            if (newIdx != currentIdx)
            {
                int targetIdx = CurrentCategories.ToList().IndexOf(this._lbCategories.GetItem(newIdx) as CategoryData);
                CurrentCategories.Remove(this.SelectedCategory);
                CurrentCategories.Insert(targetIdx, this.SelectedCategory);
                // The new list index is stored so the rebind below reselects the moved item.
                CurrentTreeDataNode.LastSelectedChildItem = newIdx;

                // Renumbers OrderId across the whole collection, deleted entries included, and
                // compares each against its saved copy. The isMoved latch stays true after the
                // first changed item, so every later item gets IsPreviousMoved. For example,
                // swapping items 1 and 2 of four gives false, true, true, true.
                bool isMoved = false;
                int orderId = 0;
                foreach (CategoryData categoyData in CurrentCategories)
                {
                    categoyData.OrderId = orderId;
                    bool hasChanges = (categoyData.OrderId != categoyData.SaveCopy.OrderId);
                    isMoved = isMoved || hasChanges;
                    categoyData.IsPreviousMoved = isMoved; //this will force style Inserted for the next rows
                    orderId++;
                }
            }
            // Rebinds in every case, so the display, the selection and the buttons reflect the new
            // order.
            SetCurrentCategoriesFiltered();
        }

        /// <summary>
        /// The four move handlers differ only in the ReArrangeKey they pass to MoveInCategoryList.
        /// </summary>
        private void OnMoveTopCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Top);
        }

        private void OnMoveUpCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Up);
        }

        private void OnMoveDownCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Down);
        }

        private void OnMoveBottomCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Bottom);
        }

        /// <summary>
        /// Gets the map between DataType and string representation.
        /// </summary>
        private Dictionary<string, string> _contentTypes = new Dictionary<string, string>
        {
            { "PnPStringType", PlantToolsResources.PlantProjectSetupControl_ControlType_StringType },
            { "PnPPickListType", PlantToolsResources.PlantProjectSetupControl_ControlType_PickListType },
        };

        /// <summary>
        /// Custom painting applies only to deleted or non-removable categories; all other items use
        /// default drawing. Deleted ones are drawn in italics with DisabledTextColor, and
        /// non-removable ones in the normal font with ReadOnlyTextColor. When both apply, the
        /// deleted style wins.
        /// </summary>
        private void OnCategories_DrawItem(object sender, ListBoxDrawItemEventArgs e)
        {
            if (e.Item is CategoryData categoryData)
            {
                if (categoryData.IsDeleted || !categoryData.IsRemovable)
                {
                    var val = (sender as ListBoxControl).GetItemText(e.Index);
                    Rectangle bounds = e.Bounds;
                    // The text is inset 3 pixels from the left, while the background below fills
                    // the full, unshifted item bounds.
                    int leftMargin = 3;
                    bounds.X += leftMargin;
                    bounds.Width -= leftMargin;

                    e.Appearance.DrawBackground(e.Cache, e.Bounds);
                    e.Cache.DrawString(val, categoryData.IsDeleted ? new Font(e.Appearance.Font.Name, e.Appearance.Font.Size, FontStyle.Italic) : e.Appearance.Font, new SolidBrush(categoryData.IsDeleted ? PlantProjectSetup.DisabledTextColor : PlantProjectSetup.ReadOnlyTextColor), bounds, e.Appearance.GetStringFormat());
                    // Marks the item as drawn so the list box skips its default rendering and the
                    // custom text is not drawn twice.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Supplies a status tooltip for the category under the mouse and ignores requests from any
        /// other control.
        /// </summary>
        private void OnCategories_ToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            var lb = e.SelectedControl as ListBoxControl;
            if (lb != this._lbCategories)
            {
                return;
            }
            else
            {
                // IndexFromPoint returns -1 over empty space, and then no tooltip info is set.
                int index = lb.IndexFromPoint(e.ControlMousePosition);  // See if there is an item at the specified control location
                if (index != -1)
                {   // There is an item at this location and thus we supply extended tooltips for this item
                    CategoryData categoryData = lb.GetItem(index) as CategoryData;

                    string fieldTitle = PlantToolsResources.PlantProjectSetupControl_Category;
                    //Get operational Status Text
                    string statusText = null;
                    // The first matching rule wins, so the order matters: new and deleted reads as
                    // discarded before plain deleted, and new and moved reads as inserted before
                    // plain new. When no rule matches, statusText stays null.
                    if (categoryData.IsDeleted && categoryData.IsNew) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Discarded, fieldTitle); }
                    else if (categoryData.IsDeleted) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Deleted, fieldTitle); }
                    else if (categoryData.IsNew && categoryData.IsMoved) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Inserted, fieldTitle); }
                    else if (categoryData.IsNew) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_New, fieldTitle); }
                    else if (categoryData.IsMoved) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Rearranged, fieldTitle); }
                    else if (!categoryData.IsRemovable) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_NotRemoveable, fieldTitle); }
                    else if (categoryData.HasChanges) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Changed, fieldTitle); }

                    // The tooltip id joins the category guid and the status text, so the same item
                    // shows a fresh tooltip once its status changes.
                    var id = categoryData.CategoryDataGuid.ToString() + statusText;

                    // Set the tooltip info
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(id, statusText);
                }
            }
        }


        #region -- Property grid columns --

        /// <summary>
        /// The currently active properties content of the currently active category
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyDataCollection CurrentProperties { get; set; }

        /// <summary>
        /// The currently selected property of the currently active category
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyData SelectedProperty { get; set; }
        /// <summary>
        /// The grid's counterpart to _isCategoryListRefreshing. It keeps
        /// OnProperties_FocusedRowChanged from recording row indices while
        /// SetCurrentPropertiesFiltered rebinds the grid.
        /// </summary>
        bool _isPropertyGridRefreshing = default;

        /// <summary>
        /// Set after SetColumnFormats first assigns the column editors, so that later rebinds reuse
        /// them instead of creating new ones.
        /// </summary>
        bool _areColumnFormatsInit = default;

        #endregion // -- Property grid columns --

        #region -- Property grid methods e.g. UI-formatting, filtering  --

        /// <summary>
        /// Snapshot of existing property DisplayNames, taken when the add editor opens.
        /// AddPropertyEditValidate checks it for duplicates, and it is null while the editor is
        /// closed.
        /// </summary>
        List<string> _propertyDescriptions = null;

        /// <summary>
        /// Update Properties Grid based on current categories view
        /// </summary>
        internal void UpdateProperties(bool clear = false)
        {
            // Passing clear=true keeps the grid empty even when a category is selected, which
            // SetCurrentCategoriesFiltered uses when there are no categories. Otherwise the
            // selected category's Properties are bound.
            CurrentProperties = null;

            // The toolbar callbacks are reassigned on every call. Assignment replaces any previous
            // handler rather than adding another.
            try
            {

                //// assign the toolbar event handlers
                this._tbProperties.OnAddBtnClick = new EventHandler(this.OnAddPropertyBtn_Click);
                this._tbProperties.OnDeleteBtnClick = new EventHandler(this.OnDeletePropertyBtn_Click);
                this._tbProperties.OnRestoreBtnClick = new EventHandler(this.OnRestorePropertyBtn_Click);
                this._tbProperties.OnShowDeletedBtnClick = new EventHandler(this.OnShowDeletedPropertyBtn_Click);
                this._tbProperties.OnMoveTopBtnClick = new EventHandler(this.OnMoveTopPropertyBtn_Click);
                this._tbProperties.OnMoveUpBtnClick = new EventHandler(this.OnMoveUpPropertyBtn_Click);
                this._tbProperties.OnMoveDownBtnClick = new EventHandler(this.OnMoveDownPropertyBtn_Click);
                this._tbProperties.OnMoveToBottomBtnClick = new EventHandler(this.OnMoveBottomPropertyBtn_Click);
                this._tbProperties.ShowDeletedBtn_Checked = PlantProjectSetupRegValues.ShowMarkedForRemoveProperties;

                CurrentProperties = null;
                if (SelectedCategory != null && !clear)
                {
                    CurrentProperties = SelectedCategory.Properties;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and logged as in UpdateCategories, and the finally block still
                // rebinds the grid.
                GenericDialog.ShowError(271, this, $"{this.Text} ({nameof(this.UpdateProperties)} )", ex.Message, ex);
                Log.Error(string.Join(this.Text, new string[] { ex.Message }), ex);
            }
            finally
            {
                // Runs even after a failure, so the grid, the selection and the buttons match
                // CurrentProperties.
                SetCurrentPropertiesFiltered(); //ShowDeleted + displayed vRow

                // Overrides the Enabled value set inside the rebind, so the toolbar is enabled
                // purely on whether the grid has a data source.
                this._tbProperties.Enabled = this._gcProperties.DataSource != null;

                // Runs after binding, because it searches the newly bound list for the persisted
                // property name.
                this.RestoreLastPropertySelections();
            }
        }

        /// <summary>
        /// Updates the Property Grid Datasource based on ShowDeleted-Your Selection and the state of SelectedCategory and CurrentProperties
        /// </summary>
        private void SetCurrentPropertiesFiltered()
        {
            this._isPropertyGridRefreshing = true;
            if (CurrentProperties != null)
            {
                var filteredCategories = CurrentProperties.ToList();
                if (CurrentProperties != null && !(PlantProjectSetupRegValues.ShowMarkedForRemoveProperties))
                {
                    // Hides soft-deleted properties unless the show-deleted setting is on. The
                    // grid gets a new List, so row handles follow the filtered order rather than
                    // collection positions.
                    filteredCategories = CurrentProperties.Where(o => !o.IsDeleted).ToList();
                }

                this._gcProperties.DataSource = filteredCategories;

                // The column editors must be in place before the grid initialises with its new
                // data source.
                SetColumnFormats();

                this._gcProperties.ForceInitialize();
                // Auto width is turned off so BestFitColumns sizes each column to its content
                // instead of stretching all columns to the grid width.
                this._gvProperties.OptionsView.ColumnAutoWidth = false;
                this._gvProperties.BestFitColumns();

                // Refocuses the row the category last had selected and sets SelectedProperty
                // directly. The refresh flag keeps the focus change from rewriting
                // LastSelectedChildItem.
                if (CurrentProperties != null && this.SelectedCategory.HasProperties)
                {
                    this.CurrentSelectedRowIndex = this.SelectedCategory.LastSelectedChildItem;
                    this.SelectedProperty = this.CurrentSelectedRowData;
                }
                this._gcProperties.Refresh();
            }
            else
            {
                this._gcProperties.DataSource = null;
                this._gcProperties.Refresh();

                // Without properties there is no selection, so the delete and restore buttons are
                // disabled by the update below.
                this.SelectedProperty = null;
            }

            // Must follow the binding, because the button rules read the focused row handle and
            // the grid's RowCount.
            UpdatePropertiesTopButtonsState();

            this._isPropertyGridRefreshing = false;
        }

        /// <summary>
        /// Stores the last selection.
        /// </summary>
        protected void StoreLastPropertySelections()
        {
            // Persists the Name of the focused property. Nothing is written when no row is
            // focused.
            if (this.CurrentSelectedRowData != null)
            {
                PlantProjectSetupRegValues.LastSelectedProperty = this.CurrentSelectedRowData.Name;
            }
        }

        /// <summary>
        /// Subscribed in the constructor, so a change to the persisted property name from elsewhere
        /// refocuses that property here.
        /// </summary>
        private void OnLastSelectedPropertyChanged(object sender, EventArgs e)
        {
            this.RestoreLastPropertySelections();
        }

        /// <summary>
        /// Restores the last selections.
        /// </summary>
        protected void RestoreLastPropertySelections()
        {
            // Acts only when a name is stored and the grid is bound. The matching property's
            // OrderId is used as the row handle to focus, and if no property matches, focus is
            // unchanged.
            if (!string.IsNullOrEmpty(PlantProjectSetupRegValues.LastSelectedProperty) && this._gcProperties.DataSource != null)
            {
                var propertyData = (this._gcProperties.DataSource as List<PropertyData>).Find(o => o.Name == PlantProjectSetupRegValues.LastSelectedProperty);
                if (propertyData != null)
                {
                    this.CurrentSelectedRowIndex = propertyData.OrderId;
                }
            }
        }

        /// <summary>
        /// Create a style for a simple TextEdit SelectAll-Click
        /// </summary>
        /// <returns></returns>
        internal DevExpress.XtraEditors.Repository.RepositoryItemTextEdit GetRepositoryItemTextEdit()
        {
            // A new editor instance is created per call. Clicking into the cell selects all of its
            // text, so typing replaces the value.
            var repositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit
            {
                AutoHeight = false,
                Name = "repositoryItemTextEdit"
            };
            repositoryItem.Click += (object sender, EventArgs args) =>
            {
                if (sender is DevExpress.XtraEditors.TextEdit textEdit)
                {
                    textEdit.SelectAll();
                }
            };

            return repositoryItem;
        }
        /// <summary>
        /// Create a style for a simple auto-height MemoEdit
        /// </summary>
        /// <returns></returns>
        internal DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit GetRepositoryItemMemoEdit()
        {
            // Auto height combines with RowAutoHeight, set in the designer, so multi-line
            // descriptions make their rows taller.
            return new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit
            {
                AutoHeight = true,
                Name = "repositoryItemMemoEdit"
            };
        }

        /// <summary>
        /// Create a RepositoryItemLookUpEdit editor based on a Dictionary<string, string> as input source
        /// </summary>
        /// <returns></returns>
        internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit GetRepositoryItemDictionaryLookUpEdit()
        {
            // Binds to key/value pairs: the cell stores the Key and shows the Value. The Popup
            // handler resizes the dropdown to fit its contents.
            var repositoryItem = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit
            {
                Name = "repositoryItemDictionaryLookUpEdit",
                ValueMember = "Key",
                DisplayMember = "Value",
                ShowHeader = false,
                AutoHeight = true
            };
            repositoryItem.Popup += LookUpEdit_Popup;
            return repositoryItem;
        }

        /// <summary>
        /// Carries the property's column name, the grid field name and the row handle, so its
        /// ValueChanged handler can write back into the right cell. Only the default-value column
        /// allows a null value, and null is shown as empty text.
        /// </summary>
        internal PlantTools_RepositoryItemLookUpEdit GetPlantToolsRepositoryItemLookUpEdit(PropertyData propertyData, string columnFieldName, int rowHandle)
        {
            var repositoryItem = new PlantTools_RepositoryItemLookUpEdit
            {
                Name = "PlantToolsRepositoryItemLookUpEdit",
                FieldName = propertyData.ColumnName,
                ColumnFieldName = columnFieldName,
                RowHandle = rowHandle
            };

            if (columnFieldName == this._propertyDefaultValue.FieldName)
            {
                repositoryItem.OverrideAllowNullValue = true;
            }
            repositoryItem.NullText = string.Empty;
            repositoryItem.ValueChanged += this.OnPlantTools_RepositoryItemLookUpEdit_ValueChanged;

            return repositoryItem;
        }

        /// <summary>
        /// Gets the repository item look up edit selector. Is used by OnCustomRowCellEdit to Display a select-ButtonEdit with an looukup for the control type
        /// </summary>
        /// <returns></returns>
        internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit GetRepositoryItemDictionaryLookUpEditSelector()
        {
            // Adds one extra button to the dictionary lookup. OnContentTypesLookUp_ButtonClick
            // reacts to it only when its Kind is Ellipsis.
            DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItem = this.GetRepositoryItemDictionaryLookUpEdit();
            repositoryItem.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton() });
            return repositoryItem;
        }


        /// <summary>
        /// create cell editors and bind datasource for the different columns
        /// </summary>
        internal void SetColumnFormats()
        {
            // The editors are built once per form instance. Later calls, which come from every
            // grid rebind, return immediately.
            if (!_areColumnFormatsInit)
            {
                this._propertyName.ColumnEdit = this.GetRepositoryItemTextEdit();
                this._propertyDescription.ColumnEdit = this.GetRepositoryItemMemoEdit();
                this._propertyDisplayName.ColumnEdit = this.GetRepositoryItemTextEdit();
                this._propertyDefaultValue.ColumnEdit = this.GetRepositoryItemTextEdit();

                // The type column offers only string. Keys are System.Type values, so the stored
                // Key matches the type that AddProperty assigns to PropertyType.
                var propertyTypes = new Dictionary<Type, string> { { typeof(string), typeof(string).Name } };
                DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit typeEditor = this.GetRepositoryItemDictionaryLookUpEdit();
                typeEditor.DataSource = propertyTypes;
                this._propertyType.ColumnEdit = typeEditor;


                // The control-type column lists _contentTypes and gets the extra button that opens
                // the pick-list settings.
                DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit contentTypeEditor = this.GetRepositoryItemDictionaryLookUpEditSelector();
                contentTypeEditor.ButtonClick += this.OnContentTypesLookUp_ButtonClick;
                contentTypeEditor.DataSource = this._contentTypes;
                this._propertyControlType.ColumnEdit = contentTypeEditor;

                _areColumnFormatsInit = true;
            }
        }

        /// <summary>
        /// Best-fits the lookup columns, then sets the popup width to the sum of every column
        /// except the value column, plus room for a vertical scrollbar.
        /// </summary>
        private void LookUpEdit_Popup(object sender, EventArgs e)
        {
            var editor = sender as LookUpEdit;
            editor.Properties.BestFit();

            var totalWidth = 0;
            foreach (var columnInfo in editor.Properties.Columns)
            {
                if (columnInfo.FieldName != editor.Properties.ValueMember)
                {
                    totalWidth += columnInfo.Width;
                }

            }
            editor.PopupWindow.Width = totalWidth + SystemInformation.VerticalScrollBarWidth;
        }

        private void OnContentTypesLookUp_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var lk = (sender as ButtonEdit);

            // Only the Ellipsis button acts. Other buttons, such as the dropdown, keep their
            // default behaviour.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)
            {
                // Open a modal dialog to edit the pick list settings of the selected property
                string selectedContentType = lk.EditValue.ToString();
                if (selectedContentType == "PnPPickListType")
                {
                    PropertyData currentPropertyData = this.CurrentSelectedRowData;
                    // The chosen type is written into the focused row's control-type cell before
                    // the dialog opens, so it remains set even if the dialog is cancelled.
                    this._gvProperties.SetRowCellValue(this.CurrentSelectedRowIndex, this._propertyControlType.FieldName, selectedContentType); 
                    using (LookupSettingsDialog dlg = new LookupSettingsDialog(currentPropertyData.ColumnName, currentPropertyData.ColumnDisplayName))
                    {
                        DialogResult res = dlg.ShowDialog();
                        // OK and Yes both accept and set PickListName. Yes additionally clears the
                        // default value cell. Any other result changes nothing else.
                        if (res == DialogResult.OK || res == DialogResult.Yes)
                        {
                            currentPropertyData.PickListName = currentPropertyData.ColumnName; //used for default flag
                            if (res == DialogResult.Yes)
                            {
                                this._gvProperties.SetRowCellValue(this.CurrentSelectedRowIndex, this._propertyDefaultValue.FieldName, null);
                            }
                        }
                    }              
                }
            }
        }

        /// <summary>
        /// Reads and writes the grid's focused row handle. Setting it moves the focus and can raise
        /// OnProperties_FocusedRowChanged.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private int CurrentSelectedRowIndex
        {
            get { return this._gvProperties.FocusedRowHandle; }
            set { this._gvProperties.FocusedRowHandle = value; }
        }

        /// <summary>
        /// Converts a visible row handle into an index into the bound data source list.
        /// </summary>
        private int GetDatasourceIndex(int rowIdx)
        {
            return _gvProperties.GetDataSourceRowIndex(rowIdx);
        }

        /// <summary>
        /// Returns null when the grid is not bound to a List of PropertyData. Otherwise it returns
        /// the bound list's item for that row.
        /// </summary>
        private PropertyData GetRowPropertyData(int rowIdx)
        {
            return (_gvProperties.DataSource as List<PropertyData>)?[this.GetDatasourceIndex(rowIdx)];
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private PropertyData CurrentSelectedRowData
        {
            get
            {
                // Returns null when there are no properties or the focused handle is outside 0 to
                // Count-1. That includes negative handles, such as the -1 used when nothing is
                // focused.
                if (CurrentProperties != null && this.CurrentSelectedRowIndex >= 0 && this.CurrentSelectedRowIndex < CurrentProperties.Count)
                {
                    return this.GetRowPropertyData(this.CurrentSelectedRowIndex);
                }
                else
                {
                    return null;
                }
            }
        }

        private void UpdatePropertiesTopButtonsState()
        {
            // As for categories, the whole toolbar is disabled while properties are missing or the
            // inline add editor is open.
            bool isPropertiesEnabled = this.CurrentProperties != null && !this._beProperties.Visible;
            this._tbProperties.AddBtn.Enabled = isPropertiesEnabled;
            this._tbProperties.Enabled = isPropertiesEnabled;

            if (isPropertiesEnabled)
            {
                // In a read-only category, Add is disabled and Delete is never offered, even for
                // removable properties.
                this._tbProperties.AddBtn.Enabled = !this.SelectedCategory.IsReadOnly;
                this._tbProperties.DeleteBtn.Enabled = (this.SelectedProperty != null && this.SelectedProperty.IsRemovable && !this.SelectedCategory.IsReadOnly);

                // Top means handle 0. Bottom compares against the grid's RowCount, so with 5
                // visible rows handle 4 disables Down and Bottom.
                bool isTopItemSelected = (this.CurrentSelectedRowIndex == 0);
                // The bottom check compares against the number of rows shown in the grid.
                bool isBottomItemSelected = this.CurrentProperties != null ? this.CurrentSelectedRowIndex == (this._gvProperties.RowCount - 1) : true;

                this._tbProperties.MoveToTopBtn.Enabled = !isTopItemSelected;
                this._tbProperties.MoveUpBtn.Enabled = !isTopItemSelected;
                this._tbProperties.MoveDownBtn.Enabled = !isBottomItemSelected;
                this._tbProperties.MoveToBottomBtn.Enabled = !isBottomItemSelected;

                this._tbProperties.RestoreBtn.Enabled = (this.SelectedProperty != null && this.SelectedProperty.IsDeleted);

                this._tbProperties.ShowDeletedBtn.Enabled = this.CurrentProperties != null && this.CurrentProperties.HasDeleted;
            }

            if (CurrentProperties != null)
            {
                bool isDirty = this.CurrentProperties.HasChanges;
                bool isInvalid = this.CurrentProperties.HasErrors;

                //raise isDirty flag event
                _plantProjectSetupControl.RaiseNotifyHasChangesEvent(this, isDirty, isInvalid);
            }

            // In locked mode this calls the form-wide LockUI, which locks both panes, and not only
            // the property toolbar.
            if (_plantProjectSetupControl.LockedMode)
            {
                this.LockUI();
            }
        }

        /// <summary>
        /// Outside a refresh, moving focus away from a freshly added property clears its
        /// IsFreshAdded highlight, and the category remembers the newly focused row.
        /// </summary>
        private void OnProperties_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (!this._isPropertyGridRefreshing)
            {
                if (SelectedProperty != CurrentSelectedRowData && SelectedProperty != null)
                {
                    SelectedProperty.IsFreshAdded = false;
                }

                this.SelectedCategory.LastSelectedChildItem = this.CurrentSelectedRowIndex;
            }

            // SelectedProperty always follows the focused row and is null when the category has no
            // properties.
            if (this.SelectedCategory != null && this.SelectedCategory.HasProperties)
            {
                this.SelectedProperty = this.CurrentSelectedRowData;
            }
            else
            {
                this.SelectedProperty = null;
            }

            this.UpdatePropertiesTopButtonsState();
        }

        /// <summary>
        /// Add a property to the property list
        /// </summary>
        /// <param name="description"></param>
        private void AddProperty(string description)
        {
            // The "General" category, matched case-insensitively, uses the sanitised name directly
            // as the column name. Other categories build the column name from the category name
            // and property name through GetCategoryFieldName.
            var isGeneralCategory = (this.SelectedCategory.Name.Equals("General", StringComparison.OrdinalIgnoreCase));

            var name = PlantProjectSetup.SanitizeName(description);
            var columnName = (isGeneralCategory ?
                    name :
                    FenroNor.ElriTor.CategorizedPropertyValue.GetCategoryFieldName(this.SelectedCategory.Name, name));

            // New properties start as editable, removable, visible string fields of the plain
            // string control type, with no default value and no pick list.
            var propertyType = typeof(string);
            var contentType = "PnPStringType";
            string defaultValue = null;
            bool isRemovable = true;
            bool isReadOnly = false;
            bool isHidden = false;
            string pickListName = null;
            string pickListType = null;

            // OrderId equals the current count, so the property is appended. With four properties
            // numbered 0 to 3, the new one gets 4.
            PropertyData propertyData = new PropertyData
            {
                ColumnName = columnName,
                Name = name,
                DisplayName = description,
                Description = null,
                DefaultValue = defaultValue,
                IsRemovable = isRemovable,
                IsReadOnly = isReadOnly,
                IsHidden = isHidden,
                PropertyType = propertyType,
                ContentType = contentType,
                PickListName = pickListName,
                PickListType = pickListType,
                OrderId = CurrentProperties.Count
            };

            // The saved copy is taken before the new flags are set. It is the baseline
            // MoveInPropertyList compares OrderId against.
            propertyData.SaveCopy = propertyData.Clone(); //refresh savecopy
            propertyData.IsNew = true;
            // IsFreshAdded marks the new row for styling. The previously selected property loses
            // the mark, so at most the newest addition keeps it.
            propertyData.IsFreshAdded = true;
            CurrentProperties.Add(propertyData);

            if (this.SelectedProperty != null)
            {
                this.SelectedProperty.IsFreshAdded = false;
            }

            // Focuses the new row by using its OrderId as a row handle, and records the same value
            // for the rebind in AddPropertyEditClose.
            this.CurrentSelectedRowIndex = propertyData.OrderId;

            SelectedCategory.LastSelectedChildItem = propertyData.OrderId;
        }

        /// <summary>
        /// Shows the buttonedit to add a property to the catgory list with an Enabled-State based on selection of a category
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnAddPropertyBtn_Click(object sender, EventArgs e)
        {
            // The duplicate snapshot includes soft-deleted properties, because it is taken from
            // the full collection.
            _propertyDescriptions = this.CurrentProperties.Select(o => o.DisplayName).ToList();
            this._beProperties.Visible = true;
            this.SetAddPropertyEdit_ButtonVisibility();
            // Rebinding while the editor is visible disables the property toolbar until the editor
            // closes.
            this.SetCurrentPropertiesFiltered();

            this._beProperties.Focus();
        }

        /// <summary>
        /// Clear the edit value
        /// </summary>
        private void AddPropertyEditClear()
        {
            this._beProperties.EditValue = null;
        }

        /// <summary>
        /// Add  a property with current edit value
        /// </summary>
        private void AddPropertyEditAccept()
        {
            // Only reached when OK is enabled, which needs a non-empty value without a duplicate
            // error, so EditValue is non-null.
            AddProperty(this._beProperties.EditValue.ToString());
            AddPropertyEditClose();
        }

        /// <summary>
        /// Clears and closes the buttonedit
        /// Clears the validation error and hides the buttonedit
        /// </summary>
        private void AddPropertyEditClose()
        {
            // Clears, hides, drops the snapshot and rebinds, so the new row appears and the
            // toolbar is enabled again.
            AddPropertyEditClear();
            this._beProperties.Visible = false;

            _propertyDescriptions = null;
            SetCurrentPropertiesFiltered();
        }

        private void OnAddPropertyEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            switch (e.Button.Kind)
            {
                // Plus closes the editor without adding, OK adds the property, and Delete only
                // clears the text.
                case DevExpress.XtraEditors.Controls.ButtonPredefines.Plus: AddPropertyEditClose(); break;
                case DevExpress.XtraEditors.Controls.ButtonPredefines.OK: AddPropertyEditAccept(); break;
                case DevExpress.XtraEditors.Controls.ButtonPredefines.Delete: AddPropertyEditClear(); break;
            }
        }

        private void OnAddPropertyEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.AddPropertyEditValidate();
        }

        private void AddPropertyEditValidate()
        {
            this._beProperties.ErrorText = null;
            if (this._beProperties.EditValue != null)
            {
                // Unlike the category check, nothing is trimmed. With an existing "Size", typing
                // "Size " is accepted.
                string val = this._beProperties.EditValue.ToString();

                // Detect duplicate property name and show there is an error indicated by red text circle behind the OK-button
                //Set this._beProperties.ErrorText text with an error
                if (_propertyDescriptions.Contains(val))
                {
                    this._beProperties.ErrorText = PlantToolsResources.PlantProjectSetupControl_PropertiesGrid_Error_Duplicate;
                }

                this.SetAddPropertyEdit_ButtonVisibility();
            }

        }
        private void SetAddPropertyEdit_ButtonVisibility()
        {
            // Same rule as for categories: OK needs text and no error, the clear button appears
            // only with text, and the close button is always enabled.
            var visible = this._beProperties.EditValue != null && !string.IsNullOrEmpty(this._beProperties.EditValue.ToString());
            bool hasError = !string.IsNullOrEmpty(this._beProperties.ErrorText);
            foreach (DevExpress.XtraEditors.Controls.EditorButton btn in this._beProperties.Properties.Buttons)
            {
                switch (btn.Kind)
                {
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Plus: btn.Enabled = true; break;
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.OK: btn.Enabled = visible && !hasError; break;
                    case DevExpress.XtraEditors.Controls.ButtonPredefines.Delete: btn.Visible = visible; break;
                }

            }
        }

        private void OnAddPropertyEdit_Leave(object sender, EventArgs e)
        {
            // Leaving the editor discards the typed name and closes it.
            AddPropertyEditClose();
        }


        private void OnAddPropertyEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter adds the property when OK is enabled and otherwise closes the editor without
            // adding, for example on a duplicate name.
            if ((e.KeyChar == (char)Keys.Enter) || (e.KeyChar == (char)Keys.LineFeed))
            {
                if (_beProperties.Properties.Buttons.ToList().Find(o => o.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.OK).Enabled)
                {
                    AddPropertyEditAccept();
                }
                else
                {
                    AddPropertyEditClose();
                }
            }
        }

        private void OnAddPropertyEdit_Validating(object sender, CancelEventArgs e)
        {
            // Validating runs the same duplicate check as a value change.
            this.AddPropertyEditValidate();
        }

        /// <summary>
        /// Marks the current selected property as deleted and refreshes the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void OnDeletePropertyBtn_Click(object sender, EventArgs e)
        {
            // Soft delete: the property stays in the collection, flagged, and the rebind hides it
            // unless show-deleted is on.
            SelectedProperty.IsDeleted = true;

            SetCurrentPropertiesFiltered();
        }        

        private void OnRestorePropertyBtn_Click(object sender, EventArgs e)
        {
            // Clears the soft-delete flag. Restore is only enabled while the selected property is
            // deleted.
            SelectedProperty.IsDeleted = false;

            SetCurrentPropertiesFiltered();
        }

        private void OnShowDeletedPropertyBtn_Click(object sender, EventArgs e)
        {
            // The setting is persisted before the rebind, which reads it to decide whether deleted
            // rows are shown.
            PlantProjectSetupRegValues.ShowMarkedForRemoveProperties = this._tbProperties.ShowDeletedBtn_Checked;
            SetCurrentPropertiesFiltered();
        }        

        /// <summary>
        /// rearranges the current selected item to the position depending on the selected mode and
        /// rearranges following items als well so the OrderId's will remain in right order
        /// </summary>
        private void MoveInPropertyList(ReArrangeKey mode)
        {
            // Works on row handles of the filtered grid. GetRowPropertyData finds the target
            // property, and its collection index is where the selection is reinserted after
            // removal, with the same before/after behaviour as MoveInCategoryList.
            int currentIdx = this.CurrentSelectedRowIndex;
            int newIdx = currentIdx;
            switch (mode)
            {
                case ReArrangeKey.Top: newIdx = 0; break;
                case ReArrangeKey.Up: newIdx -= 1; break;
                case ReArrangeKey.Down: newIdx += 1; break;
                // Bottom is the last visible row, not necessarily the last entry of the
                // collection.
                case ReArrangeKey.Bottom: newIdx = this._gvProperties.RowCount - 1; break;
            }

            if (newIdx != currentIdx)
            {
                int targetIdx = CurrentProperties.ToList().IndexOf(this.GetRowPropertyData(newIdx));
                CurrentProperties.Remove(this.SelectedProperty);
                CurrentProperties.Insert(targetIdx, this.SelectedProperty);
                // The category remembers the new row so the rebind refocuses the moved property.
                this.SelectedCategory.LastSelectedChildItem = newIdx;

                bool isMoved = false;
                int orderId = 0;
                // Renumbers every property, deleted ones included. From the first one whose
                // OrderId differs from its saved copy onward, each gets IsPreviousMoved.
                foreach (PropertyData propertyData in CurrentProperties)
                {
                    propertyData.OrderId = orderId;
                    bool hasChanges = (propertyData.OrderId != propertyData.SaveCopy.OrderId);
                    isMoved = isMoved || hasChanges;
                    propertyData.IsPreviousMoved = isMoved; //this will force style Inserted for the next rows
                    orderId++;
                }
            }
            SetCurrentPropertiesFiltered();
        }

        private void OnMoveTopPropertyBtn_Click(object sender, EventArgs e)
        {
            MoveInPropertyList(ReArrangeKey.Top);
        }

        private void OnMoveUpPropertyBtn_Click(object sender, EventArgs e)
        {
            MoveInPropertyList(ReArrangeKey.Up);
        }

        private void OnMoveDownPropertyBtn_Click(object sender, EventArgs e)
        {
            MoveInPropertyList(ReArrangeKey.Down);
        }

        private void OnMoveBottomPropertyBtn_Click(object sender, EventArgs e)
        {
            MoveInPropertyList(ReArrangeKey.Bottom);
        }

        /// <summary>
        /// Supplies a status tooltip only for this grid, and only when the mouse is over a row
        /// according to CalcHitInfo.
        /// </summary>
        private void OnProperties_ToolTipController_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (!(e.SelectedControl is DevExpress.XtraGrid.GridControl gc) || gc != this._gcProperties)
            {
                return;
            }
            else
            {
                GridHitInfo info = this._gvProperties.CalcHitInfo(e.ControlMousePosition);

                if (info.InRow == false)
                {
                    return;
                }
                else
                {
                    // There is an item at this location and thus we supply extended tooltips for this item
                    PropertyData propertyData = this.GetRowPropertyData(info.RowHandle);

                    // The status rules and their order match the category tooltip, with the
                    // property label in place of the category one.
                    string fieldTitle = PlantToolsResources.PlantProjectSetupControl_Property;
                    //Get operational Status Text
                    string statusText = null;
                    if (propertyData.IsDeleted && propertyData.IsNew) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Discarded, fieldTitle); }
                    else if (propertyData.IsDeleted) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Deleted, fieldTitle); }
                    else if (propertyData.IsNew && propertyData.IsMoved) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Inserted, fieldTitle); }
                    else if (propertyData.IsNew) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_New, fieldTitle); }
                    else if (propertyData.IsMoved) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Rearranged, fieldTitle); }
                    else if (!propertyData.IsRemovable) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_NotRemoveable, fieldTitle); }
                    else if (propertyData.HasChanges) { statusText = string.Format(PlantToolsResources.PlantProjectSetupControl_Tooltip_Status_Changed, fieldTitle); }

                    // Using also the status text as the ToolTipControlInfo-ID refreshes the tooltip when the status changes.
                    var id = propertyData.PropertyDataGuid.ToString() + statusText;
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(id, statusText);
                }
            }
        }

        /// <summary>
        /// Lazily built list of the field names that stay editable on properties that are not new:
        /// description, display name and default value.
        /// </summary>
        private List<string> _editableColumns = null;
        public List<string> EditableColumns
        {
            get
            {
                if (_editableColumns == null)
                {
                    _editableColumns = new List<string> { this._propertyDescription.FieldName, this._propertyDisplayName.FieldName, this._propertyDefaultValue.FieldName };
                }
                return _editableColumns;
            }
        }

        /// <summary>
        /// Returns true, when a cell allows between Editable and readonly edit.
        /// </summary>
        /// <param name="propertyData"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private bool IsEditableCell(PropertyData propertyData, string fieldName)
        {
            // Deleted properties are read-only, new ones are editable in every column, and
            // existing ones only in EditableColumns. For example, the Name cell of an existing
            // property is read-only, while that of a new property is editable.
            if (propertyData.IsDeleted || (!propertyData.IsNew && !this.EditableColumns.Contains(fieldName)))
            {
                return false; // readonly cell
            }
            else
            {
                return true; // editable cell
            }
        }

        /// <summary>
        /// Styles each cell from its property's state. The read-only flag comes from
        /// IsEditableCell, so the styling agrees with what OnvProperties_ShowingEditor allows.
        /// </summary>
        private void OnProperties_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            PropertyData propertyData = this.GetRowPropertyData(e.RowHandle);

            if (propertyData != null)
            {
                string trackActiveProperty = null;
                // The last three arguments are constants here, with trackActiveProperty always
                // null.
                PlantProjectSetup.SetRowCellStyle(e.Appearance, propertyData.IsDeleted, !propertyData.IsRemovable, propertyData.IsNew, propertyData.IsFreshAdded, !this.IsEditableCell(propertyData, e.Column.FieldName), false, false, trackActiveProperty);
            }
        }

        /// <summary>
        /// Cancels the in-cell editor for the focused cell by the same rule as IsEditableCell, so
        /// read-only cells cannot be edited.
        /// </summary>
        private void OnvProperties_ShowingEditor(object sender, CancelEventArgs e)
        {
            //Cancel editor when deleted or ReadOnly
            if (this.SelectedProperty.IsDeleted || (!this.SelectedProperty.IsNew && !this.IsEditableCell(this.SelectedProperty, this._gvProperties.FocusedColumn.FieldName)))
            {
                e.Cancel = true;
            }
        }

        private void OnProperties_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // Any cell edit re-evaluates the buttons and reports the collection's dirty and error
            // state to the owner.
            this.UpdatePropertiesTopButtonsState();
        }


        /// <summary>
        /// Only the default-value column gets a per-row editor: a pick-list lookup for
        /// PnPPickListType, and a text editor for PnPStringType and any other content type.
        /// </summary>
        private void SetCustomRowCellEditor(DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            if (e.Column.FieldName != this._propertyDefaultValue.FieldName) return;

            PropertyData propertyData = this.GetRowPropertyData(e.RowHandle);
            switch (propertyData.ContentType)
            {
                case "PnPPickListType":
                    PlantTools_RepositoryItemLookUpEdit repositoryItemPicklistEdit = this.GetPlantToolsRepositoryItemLookUpEdit(propertyData, e.Column.FieldName, e.RowHandle);
                    e.RepositoryItem = repositoryItemPicklistEdit;
                    break;
                case "PnPStringType":
                default:
                    e.RepositoryItem = this.GetRepositoryItemTextEdit();
                    break;
            }
            return;
        }

        /// <summary>
        /// Writes the value back into the grid cell only when it is null or empty, so clearing the
        /// lookup empties the cell.
        /// </summary>
        private void OnPlantTools_RepositoryItemLookUpEdit_ValueChanged(object sender, ValueChangedArgs e)
        {
            if (string.IsNullOrEmpty(e.Value))
            {
                this._gvProperties.SetRowCellValue(e.RowHandle, e.ColumnFieldName, e.Value);
            }
        }

        /// <summary>
        /// The display and editing events use the same editor choice, so a cell looks the same
        /// whether it is shown or being edited.
        /// </summary>
        private void OnProperties_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            SetCustomRowCellEditor(e);
        }

        private void OnProperties_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            SetCustomRowCellEditor(e);
        }

        #endregion // -- Property grid methods e.g. UI-formatting, filtering  --


        #region -- Ribbon Context Action --

        /// <summary>
        /// Persists the selected category name and then the focused property name. It always
        /// returns true.
        /// </summary>
        public bool StoreLastSelections()
        {
            this.StoreLastCategorySelections();
            this.StoreLastPropertySelections();
            return true;
        }

        /// <summary>
        /// Disables both lists, both toolbars and both inline editors, and makes the grid read-only
        /// with row adding and deleting turned off. It then asks each toolbar to lock its own
        /// buttons.
        /// </summary>
        private void LockUI()
        {
            //Categories
            this._tbCategories.Enabled = false;
            this._beCategories.Enabled = false;
            this._lbCategories.Enabled = false;
            //Properties
            this._tbProperties.Enabled = false;
            this._beProperties.Enabled = false;
            this._gcProperties.Enabled = false;
            this._gvProperties.OptionsBehavior.ReadOnly = true;
            this._gvProperties.OptionsBehavior.Editable = false;
            this._gvProperties.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this._gvProperties.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this._tbCategories.LockUI();
            this._tbProperties.LockUI();
        }

        #endregion // -- Ribbon Context Action --

        #region -- Localization --

        /// <summary>
        /// Sets the localized string to the UI
        /// </summary>
        private void Localize()
        {
            //object Form UI elements
            this._scSub.Text = string.Empty;
            // Clears the designer placeholder texts on the splitter panels.
            this._scSub.Panel1.Text = string.Empty;
            this._scSub.Panel2.Text = string.Empty;

            //CategoryList
            this._lcCategories.Text = PlantToolsResources.PlantProjectSetupControl_Categories_Text;
            this._lcProperties.Text = PlantToolsResources.PlantProjectSetupControl_Properties_Text;

            // Each tooltip template is formatted with the item label, so both toolbars share one
            // set of texts. The show-deleted tooltip uses the list title instead.
            string btnTtAdd = PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip;
            string btnTtDelete = PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip;
            string btnTtMoveToTop = PlantToolsResources.PlantProjectSetupControl_MoveToTopBtn_ToolTip;
            string btnTtMoveUp = PlantToolsResources.PlantProjectSetupControl_MoveUpBtn_ToolTip;
            string btnTtMoveDown = PlantToolsResources.PlantProjectSetupControl_MoveDownBtn_ToolTip;
            string btnTtMoveToBottom = PlantToolsResources.PlantProjectSetupControl_MoveToBottomBtn_ToolTip;
            string btnTtShowDeleted = PlantToolsResources.PlantProjectSetupControl_ShowDeletedBtn_ToolTip;
            string btnTtRestore = PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip;

            string fieldCategory = PlantToolsResources.PlantProjectSetupControl_Category;
            this._tbCategories.AddBtn_ToolTip = string.Format(btnTtAdd, fieldCategory);
            this._tbCategories.DeleteBtn_ToolTip = string.Format(btnTtDelete, fieldCategory);
            this._tbCategories.MoveToTopBtn_ToolTip = string.Format(btnTtMoveToTop, fieldCategory);
            this._tbCategories.MoveUpBtn_ToolTip = string.Format(btnTtMoveUp, fieldCategory);
            this._tbCategories.MoveDownBtn_ToolTip = string.Format(btnTtMoveDown, fieldCategory);
            this._tbCategories.MoveToBottomBtn_ToolTip = string.Format(btnTtMoveToBottom, fieldCategory);
            this._tbCategories.ShowDeletedBtn_ToolTip = string.Format(btnTtShowDeleted, PlantToolsResources.PlantProjectSetupControl_Categories_Text);
            this._tbCategories.RestoreBtn_ToolTip = string.Format(btnTtRestore, fieldCategory);

            string fieldProperty = PlantToolsResources.PlantProjectSetupControl_Property;
            this._tbProperties.AddBtn_ToolTip = string.Format(btnTtAdd, fieldProperty);
            this._tbProperties.DeleteBtn_ToolTip = string.Format(btnTtDelete, fieldProperty);
            this._tbProperties.MoveToTopBtn_ToolTip = string.Format(btnTtMoveToTop, fieldProperty);
            this._tbProperties.MoveUpBtn_ToolTip = string.Format(btnTtMoveUp, fieldProperty);
            this._tbProperties.MoveDownBtn_ToolTip = string.Format(btnTtMoveDown, fieldProperty);
            this._tbProperties.MoveToBottomBtn_ToolTip = string.Format(btnTtMoveToBottom, fieldProperty);
            this._tbProperties.ShowDeletedBtn_ToolTip = string.Format(btnTtShowDeleted, PlantToolsResources.PlantProjectSetupControl_Properties_Text);
            this._tbProperties.RestoreBtn_ToolTip = string.Format(btnTtRestore, fieldProperty);


            // The grid column captions replace the placeholder captions set in the designer.
            this._propertyName.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_Name;
            this._propertyDescription.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_Description;
            this._propertyDisplayName.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_DisplayName;
            this._propertyDefaultValue.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_DefaultValue;
            this._propertyType.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_Type;
            this._propertyControlType.Caption = PlantToolsResources.PlantProjectSetupControl_Property_Caption_ControlType;

            //Explicitly set the null value prompts here instead of in the designer
            this._beCategories.Properties.NullValuePrompt = PlantToolsResources.PlantProjectSetupControl_Categories_NullValuePrompt;
            // The null value prompts are localised here along with the rest, replacing the
            // designer placeholders.
            this._beProperties.Properties.NullValuePrompt = PlantToolsResources.PlantProjectSetupControl_Properties_NullValuePrompt;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Subscribed in the constructor, so switching the tool language re-applies every
            // localised text on this form.
            this.Localize();
        }

        /// <summary>
        /// restores the category + property selection based on Registry Prevalues
        /// </summary>
        public void RestoreLastSelections()
        {
            // The category is restored first, so the property grid is already bound to that
            // category when the property selection is restored.
            this.RestoreLastCategorySelections();
            this.RestoreLastPropertySelections();
        }
        private void OnSplitterPosition2Changed(object sender, EventArgs e)
        {
            // Applies the persisted splitter position whenever PlantProjectSetupRegValues reports
            // that it changed.
            this._scSub.SplitterPosition = PlantProjectSetupRegValues.SplitterPosition2;
        }
        private void OnSub_SplitterPositionChanged(object sender, EventArgs e)
        {
            // Persists every splitter move so other listeners of SplitterPosition2Changed can
            // follow it.
            PlantProjectSetupRegValues.SplitterPosition2 = this._scSub.SplitterPosition;
        }

        private void OnPlantProjectSetupControlCategoryPropertyContent_Shown(object sender, EventArgs e)
        {
            // The data is first loaded when the form is shown, not in the constructor.
            this.UpdateData();
        }

        public bool UpdateData()
        {
            // Reloads everything from the owner's current tree node and returns whether a category
            // list could be bound.
            return UpdateCategories(_plantProjectSetupControl.CurrentTreeDataNode);
        }

        #endregion



        #region -- Constructor/Destructor/Refresh --

        /// <summary>
        /// The owning control provides the current tree node and the locked-mode flag, and receives
        /// the change notifications.
        /// </summary>
        private readonly PlantProjectSetup _plantProjectSetupControl;
        /// <summary>
        /// The containing panel, whose minimum size the constructor derives from this form's two
        /// panes.
        /// </summary>
        private SplitGroupPanel _viewPanel;
        public PlantProjectSetupControlCategoryPropertyContent(PlantProjectSetup plantProjectSetupControl, SplitGroupPanel viewPanel)
        {
            // Removing before adding keeps this instance from being registered twice on the static
            // events. The same pattern is used for the handlers below.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            this._plantProjectSetupControl = plantProjectSetupControl;
            this._viewPanel = viewPanel;

            PlantProjectSetupRegValues.SplitterPosition2Changed -= this.OnSplitterPosition2Changed;
            PlantProjectSetupRegValues.SplitterPosition2Changed += this.OnSplitterPosition2Changed;

            PlantProjectSetupRegValues.LastSelectedCategoryChanged -= this.OnLastSelectedCategoryChanged;
            PlantProjectSetupRegValues.LastSelectedCategoryChanged += this.OnLastSelectedCategoryChanged;

            PlantProjectSetupRegValues.LastSelectedPropertyChanged -= this.OnLastSelectedPropertyChanged;
            PlantProjectSetupRegValues.LastSelectedPropertyChanged += this.OnLastSelectedPropertyChanged;

            // The subscriptions are made before InitializeComponent, and the controls are
            // configured only after it has created them.
            InitializeComponent();

            // Applies the persisted splitter position, replacing the designer default of 190.
            this._scSub.SplitterPosition = PlantProjectSetupRegValues.SplitterPosition2;
            this.Localize();

            // Each pane's minimum size is its toolbar's minimum width plus 10, and the outer panel
            // needs both plus another 10. If each toolbar reports 180, the panes get 190 each and
            // the view panel gets 390.
            this._scSub.Panel1.MinSize = this._tbCategories.MinimumWidth + 10;
            this._scSub.Panel2.MinSize = this._tbProperties.MinimumWidth + 10;

            this._viewPanel.MinSize = this._scSub.Panel1.MinSize + this._scSub.Panel2.MinSize + 10;

            // Locks the UI immediately when the owner is already in locked mode at construction.
            if (plantProjectSetupControl.LockedMode)
            {
                this.LockUI();
            }
        }
        #endregion
    }
}
