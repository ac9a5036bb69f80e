/*
 * Shows the pre-synchronization results for a set of target projects so the user can choose which
 * changes to commit before synchronizing. A projects tree on the left lists projects and their
 * result categories. Selecting a node fills either the items tree and the field grid or an error
 * grid on the right. Check states are kept in both directions: ticking an item tree node writes
 * the DisabledFromPresnc flags on the SyncItem and its fields, and ticking a grid row writes its
 * field and then recomputes the focused item. The _showAll flag decides whether entries without
 * changes are listed, and the commit button hands the flagged data to
 * Manager.Instance.Synchronize.
 */
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using CellValueChangedEventArgs = DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs;
using PopupMenuShowingEventArgs = DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs;
using log4net;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using FenroNor.PlantToolsCommon.HelpViewer;

// ReSharper disable once CheckNamespace
namespace FenroNor.PlantSync
{
  /// <summary>
  /// Modal dialog that edits the DisabledFromPresnc flags on the SyncItem and SyncItemField objects
  /// it is given in place. It keeps no copy of them, so every checkbox change is visible to
  /// Manager.Instance.Synchronize when the user commits.
  /// </summary>
  internal class PresyncForm : XtraFormWithHelpButton
  {
    #region private fields  
    /// <summary>
    /// Gate for the items tree handlers. While it is false, OnItemsTreeList_AfterSelect leaves the
    /// grid alone and OnItemsTreeList_AfterCheckNode ignores check changes, so rebuilding the tree
    /// in code does not rewrite item state.
    /// </summary>
    private bool _refreshItemList = true;
    /// <summary>
    /// Project that owns the node selected in the projects tree, found by walking up to the root.
    /// The compare-files context menu needs it to build source and target paths, and it is null
    /// when nothing is selected.
    /// </summary>
    private ProjectPresyncResult _currentProjectResult;
    private const string PreSyncFormAlias = nameof(PresyncForm);
    private const string RegistryRootKey = "Software\\FenroNor\\PlantTools\\";
    /// <summary>
    /// Maps each icon key from SyncItemIconHelper to its position in the items tree StateImageList.
    /// The position comes from insertion order, so a node's icon is looked up again whenever an
    /// item's check state changes.
    /// </summary>
    private readonly Dictionary<string, int> _itemsKeyToImageIndexDict = new Dictionary<string, int>();
    /// <summary>
    /// Five state icons for the projects tree, used by index (0 normal, 1 disabled, 2 warning, 3
    /// disabled with warning, 4 error). That order matches the AddImage calls in the constructor,
    /// and OnProjectsTreeListCustomDrawNodeCell draws them by hand.
    /// </summary>
    private readonly DevExpress.Utils.ImageCollection _projectsTreeListImages;
    /// <summary>
    /// Results passed in by the caller, one per target project; they drive the projects tree and
    /// the commit button's initial state.
    /// </summary>
    private readonly ReadOnlyCollection<ProjectPresyncResult> _preSyncResults;
    /// <summary>
    /// False shows only entries with changes; the toggle button flips it and rebuilds the projects
    /// tree.
    /// </summary>
    private bool _showAll;

    private IContainer components;
    private DBufferedSplitContainer _mainSplitContainer;
    private DBufferedSplitContainer _subSplitContainer;
    private SimpleButton _commitBtn;
    private SimpleButton _cancelBtn;
    private SimpleButton _showHideNoChangeItemsButton;
    private GridControl _errorGridControl;
    private GridView _errorGridView;
    private TreeList _projectsTreeList;
    private TreeList _itemsTreeList;
    private GridControl _gridControl;
    private GridView _gridView;
    private RepositoryItemCheckEdit repositoryItemCheckEdit;

    /// <summary>
    /// Fetched on each use instead of being cached in a static field.
    /// </summary>
    private static ILog Log => LogHelper.Log();
    #endregion


    #region private nested class
    /// <summary>
    /// One grid row per SyncItemField, or per sub-field with a "├ " or "└ " prefix in Field.
    /// IsChecked is the inverse of the field's DisabledFromPresnc.
    /// </summary>
    private class SyncItemGridRow
    {
      public bool IsChecked { get; set; }
      public string Field { get; set; }
      public string ActualValue { get; set; }
      public string TargetValue { get; set; }
      public string Remark { get; set; }
      /// <summary>
      /// The field the row was built from; grid check changes are written back to it.
      /// </summary>
      public SyncItemField OriginalField { get; set; }
      public string ImageKey { get; set; }
    }

    /// <summary>
    /// Single-column row for the error grid, which holds one message for a failed project or
    /// category.
    /// </summary>
    private class ErrorGridRow
    {
      public string Error { get; set; }
    }
    #endregion

    /// <summary>
    /// Setup order matters: controls must exist before SetupGrid adds the check column, Localize
    /// runs after that so the new columns get captions, and saved window settings are loaded before
    /// the trees are filled.
    /// </summary>
    internal PresyncForm(ReadOnlyCollection<ProjectPresyncResult> preSyncResults)
    {
      this._preSyncResults = preSyncResults;
      // Removing the handler before adding it keeps this instance subscribed at most once; Dispose
      // removes it again.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;
      InitializeComponent();

      SetupGrid();
      this._gridView.PopupMenuShowing += this.OnGridView_PopupMenuShowing;

      this.Localize();

      #region set view definitions
      RegistrySettings.LoadFormSettings(PlantToolsResources.ApplicationPS_Name, PreSyncFormAlias, this, RegistryRootKey);
      #endregion

      #region items TreeList
      var itemDescriptor = this._itemsTreeList.Columns.Add();
      itemDescriptor.FieldName = @"Name";
      itemDescriptor.Visible = true;

      // Each icon's key is stored with the position it gets in imageCollection. The counter starts
      // at -1 and is incremented before use, so the first icon maps to 0, the second to 1, and so
      // on.
      var icons = SyncItemIconHelper.GenerateSyncItemIcons();
      var imageCollection = new DevExpress.Utils.ImageCollection();
      var index = -1;
      foreach (var icon in icons)
      {
        index++;
        imageCollection.AddImage(icon.Value, icon.Key);
        this._itemsKeyToImageIndexDict.Add(icon.Key, index);
      }
      // Unlike the projects tree, the items tree draws its icons through StateImageList, so
      // node.StateImageIndex values must be indexes into this collection.
      this._itemsTreeList.StateImageList = imageCollection;
      #endregion

      #region projects tree list setup
      var projectsDescriptor = this._projectsTreeList.Columns.Add();
      projectsDescriptor.FieldName = @"Name";
      projectsDescriptor.Visible = true;

      this._projectsTreeListImages = new DevExpress.Utils.ImageCollection();
      this._projectsTreeListImages.AddImage(PlantToolsResources.SyncItem);
      this._projectsTreeListImages.AddImage(PlantToolsResources.SyncItemDisabled);
      this._projectsTreeListImages.AddImage(PlantToolsResources.SyncItemWarning);
      this._projectsTreeListImages.AddImage(PlantToolsResources.SyncItemDisabledWarning);
      this._projectsTreeListImages.AddImage(PlantToolsResources.SyncItemError);

      // The projects tree draws its cells itself, which is why its images are kept in a field
      // instead of being assigned as a StateImageList.
      this._projectsTreeList.CustomDrawNodeCell += this.OnProjectsTreeListCustomDrawNodeCell;
      #endregion

      this.PopulateProjectsTreeList();

      // Enable commit button if there are changes to commit
      this._commitBtn.Enabled = this.HasChangesToCommit();
    }

    // ReSharper disable once FunctionComplexityOverflow

    private void Localize()
    {
      // Sets every user-visible caption from the current resources. The toggle button text
      // describes the action it will perform next, so it depends on _showAll. The check column is
      // left out of the switch because it has no caption.
      Text = PlantToolsResources.PresyncDataText;
      _showHideNoChangeItemsButton.Text = this._showAll ? 
        PlantToolsResources.Btn_PresyncShowChanges_ShowOnlyChanges : 
        PlantToolsResources.Btn_PresyncShowChanges_ShowAll;
      this._commitBtn.Text = PlantToolsResources.CommitChanges;
      this._cancelBtn.Text = PlantToolsResources.Cancel;
      foreach (GridColumn column in this._gridView.Columns)
      {
        switch (column.FieldName)
        {
          case "Field":
            column.Caption = PlantToolsResources.FieldText;
            break;
          case "ActualValue":
            column.Caption = PlantToolsResources.ActualValueText;
            break;
          case "TargetValue":
            column.Caption = PlantToolsResources.TargetValueText;
            break;
          case "Remark":
            column.Caption = PlantToolsResources.RemarkText;
            break;
        }
      }
      if (this._errorGridView.Columns.Count > 0)
      {
        this._errorGridView.Columns[0].Caption = PlantToolsResources.ErrorText;
      }
    }

    /// <summary>
    /// Re-applies captions when the application language changes while the form is open.
    /// </summary>
    private void OnCurrentLanguageChanged(object? sender, System.EventArgs e)
    {
      this.Localize();
    }

    /// <summary>
    /// Returns true as soon as any project reports changes; it returns false for a null or empty
    /// result list.
    /// </summary>
    private bool HasChangesToCommit()
    {
      if (this._preSyncResults == null) return false;
      foreach (var projectResult in this._preSyncResults)
      {
        if (projectResult.HasChanges)
          return true;
      }
      return false;
    }

    private void PopulateProjectsTreeList()
    {
      // Rebuilds the whole tree on each call, so it is also used to apply a new _showAll value.
      this._projectsTreeList.ClearNodes();
      foreach (ProjectPresyncResult n in this._preSyncResults)
      {
        // Failed projects are skipped here and appended after the loop so that they always sort
        // below the usable ones.
        if (n.IsErrorState) continue;

        // A project without changes is shown only in show-all mode. Its categories are still
        // filtered one by one by HandlePreSyncResultItem.
        if (this._showAll || n.HasChanges)
        {
          var projectNode = this._projectsTreeList.AppendNode(null, null);
          projectNode.SetValue(0, n.TargetProjectName);
          projectNode.Tag = n;
          if (!n.HasChanges)
          {
            // Use warning icon if there are warnings, regardless of changes
            projectNode.StateImageIndex = n.HasWarnings ? 3 : 1;
          }
          else
          {
            projectNode.StateImageIndex = n.HasWarnings ? 2 : 0;
          }

          foreach (var item in n.PresyncResultItems)
          {
            this.HandlePreSyncResultItem(item, projectNode);
          }
        }
      }

      // Failed projects are listed only in show-all mode, each as a childless node with the error
      // icon (index 4).
      if (this._showAll)
      {
        foreach (var n in this._preSyncResults)
        {
          if (!n.IsErrorState) continue;
          var node = this._projectsTreeList.AppendNode(null, null);
          node.SetValue(0, n.TargetProjectName);
          node.Tag = n;
          node.StateImageIndex = 4; // Red warning icon for errors
        }
      }

      // Expanding every node means categories are visible without extra clicks after each rebuild.
      this._projectsTreeList.ExpandAll();
    }

    /// <summary>
    /// Adds one category node under parentNode and recurses into its children. The node's Tag is
    /// the SyncCategoryBase, which OnProjectsTreeList_AfterSelect uses to tell categories from
    /// project roots.
    /// </summary>
    private void HandlePreSyncResultItem(PresyncResultItem item, TreeListNode parentNode)
    {
      // When an item has no changes and only changes are shown, it is skipped together with its
      // whole subtree, even if some child has changes.
      if (!this._showAll && !item.HasChanges) return; // Continue for non-changes

      var categoryNode = this._projectsTreeList.AppendNode(null, parentNode);
      categoryNode.SetValue(0, item.DisplayName);
      categoryNode.Tag = item.SyncCategoryBase;
      // The error icon overrides both the change and warning icons, for example a failed category
      // with changes still gets index 4.
      if (item.IsErrorState)
      {
        // Red warning path icon for errors (regardless of changes)
        categoryNode.StateImageIndex = 4;
      }
      else
      {
        if (!item.HasChanges)
        {
          // Use warning icon if there are warnings, regardless of changes
          categoryNode.StateImageIndex = item.HasWarnings ? 3 : 1;
        }
        else
        {
          categoryNode.StateImageIndex = item.HasWarnings ? 2 : 0;
        }
      }

      foreach (var childItem in item.Children)
      {
        this.HandlePreSyncResultItem(childItem, categoryNode);
      }
    }

    /// <summary>
    /// Fills the items tree recursively from a SyncItem collection. A null parentNode marks the
    /// top-level call, which clears the tree first. OnProjectsTreeList_AfterSelect clears
    /// _refreshItemList around this call, and OnItemsTreeList_AfterCheckNode returns early while it
    /// is false.
    /// </summary>
    private void PopulateItemsTriStateTreeList(ReadOnlyCollection<SyncItem> changes, TreeListNode parentNode)
    {
      if (parentNode == null) this._itemsTreeList.ClearNodes();
      if (changes == null)
        return;
      foreach (var item in changes)
      {
        // Unmodified items and their descendants are hidden unless _showAll is set.
        if (!this._showAll && item.Status == SyncStatus.NotModified) continue;

        // Append warning in parentheses to display name if present
        var displayName = item.Name;
        // For example, an item "Pump" with warning "missing tag" is shown as "Pump (missing tag)".
        if (!string.IsNullOrEmpty(item.Warning))
        {
          displayName += " (" + item.Warning + ")";
        }

        var node = this._itemsTreeList.AppendNode(null, parentNode);
        node.SetValue(0, displayName);
        node.Tag = item;
        var description = SyncItemIconHelper.GetSyncItemIconDescription(item);
        this._itemsKeyToImageIndexDict.TryGetValue(description, out var index);

        if (parentNode == null && node.StateImageIndex == -1)
        {
          node.StateImageIndex = node.CheckState == CheckState.Checked ? 1 : 0;
        }

        // When the description is not a known key, TryGetValue leaves index at 0, so the first
        // generated icon is used.
        node.StateImageIndex = index;
        // Only actionable items get a checkbox, ticked unless already disabled. Other items have
        // HasCheckBox cleared, so OnItemsTreeList_CustomDrawNodeCheckBox draws their box disabled
        // and OnItemsTreeList_AfterCheckNode ignores them.
        if (item.Status == SyncStatus.New || item.Status == SyncStatus.Modified || item.Status == SyncStatus.Deleted)
        {
          node.CheckState = (item.DisabledFromPresnc) ? CheckState.Unchecked : CheckState.Checked;
        }
        else
        {
          item.HasCheckBox = false;
          node.CheckState = CheckState.Unchecked;
        }
        // The node just created becomes the parent, so nested Items form the deeper tree levels.
        this.PopulateItemsTriStateTreeList(item.Items, node);
      }
    }

    /// <summary>
    /// Must run after InitializeComponent, which creates the four text columns and the
    /// repositoryItemCheckEdit used here.
    /// </summary>
    private void SetupGrid()
    {
      // Add a checkbox column
      var checkColumn = new GridColumn
      {
        Caption = "",
        FieldName = "IsChecked",
        Name = "checkColumn",
        Visible = true,
        Width = 30,
        VisibleIndex = 0,
        OptionsColumn = { ShowCaption = false, AllowSort = DefaultBoolean.False, AllowMove = false }
      };
      checkColumn.OptionsFilter.AllowFilter = false;
      checkColumn.OptionsColumn.AllowEdit = true;
      // Inserting at position 0 puts the check column before Field, and the loop below then makes
      // every other column read-only.
      this._gridView.Columns.Insert(0, checkColumn);

      // Enable editing for the grid
      this._gridView.OptionsBehavior.Editable = true;

      // Make other columns read-only
      foreach (GridColumn column in this._gridView.Columns)
      {
        if (column.FieldName != "IsChecked")
        {
          column.OptionsColumn.AllowEdit = false;
        }
      }

      // Setup checkbox editor
      this._gridControl.RepositoryItems.Add(this.repositoryItemCheckEdit);
      // The editor is added to the grid's RepositoryItems before it is assigned to the column.
      checkColumn.ColumnEdit = this.repositoryItemCheckEdit;
    }

    /// <summary>
    /// Applies a field-level choice to matching fields in every descendant of parentNode. A field
    /// matches when its name is "*" plus fieldName and its NewValue is equal by ordinal comparison.
    /// For example, unticking "Color" with new value "Red" also disables "*Color" = "Red" fields
    /// below, but not "*Color" = "Blue". Only New, Modified and Deleted fields are changed, and
    /// nodes whose Tag is not a SyncItem are searched through but not changed.
    /// </summary>
    private void PropagateFieldStateToChildren(TreeListNode parentNode, string fieldName, string targetValue, bool disabledFromPresync)
    {
      if (parentNode == null) return;
      foreach (TreeListNode childNode in parentNode.Nodes)
      {
        var syncItem = childNode.Tag as SyncItem;
        if (syncItem?.Fields != null)
        {
          foreach (var field in syncItem.Fields)
          {
            var isMatchingHashField = field.Name == "*" + fieldName;
            var valueMatches = string.Equals(field.NewValue, targetValue, StringComparison.Ordinal);
            if (isMatchingHashField && valueMatches)
            {
              if (field.Status == SyncStatus.New || field.Status == SyncStatus.Modified || field.Status == SyncStatus.Deleted)
              {
                field.DisabledFromPresnc = disabledFromPresync;
              }
            }
          }
        }
        // Recursively apply to deeper descendants regardless of immediate match
        this.PropagateFieldStateToChildren(childNode, fieldName, targetValue, disabledFromPresync);
      }
    }

    /// <summary>
    /// Runs while a grid checkbox is being toggled. It writes the new value to the field, pushes it
    /// down to matching descendant fields, and then derives the focused item's tree check state
    /// from all actionable rows in the grid.
    /// </summary>
    private void GridView_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
      // Only the check column is editable, but the event can still fire for other columns.
      if (e.Column.FieldName != "IsChecked") return;

      var row = this._gridView.GetRow(e.RowHandle) as SyncItemGridRow;
      if (row == null) return;
      if (row.OriginalField == null) return; // Ignore non-editable pseudo-rows (e.g., Shared Path, Copied)
      if (row.OriginalField.Status != SyncStatus.New &&
          row.OriginalField.Status != SyncStatus.Modified &&
          row.OriginalField.Status != SyncStatus.Deleted) return;
      // e.Value carries the incoming value; row.IsChecked has not been updated yet.
      var isChecked = (bool)e.Value;

      row.OriginalField.DisabledFromPresnc = !isChecked;

      // propagate field-level checkbox state to child items in the tree
      if (this._itemsTreeList.Visible && this._itemsTreeList.FocusedNode != null)
      {
        // A leading "*" is stripped so that both "Color" and "*Color" rows look for "*Color"
        // fields in the descendants.
        var fieldName = row.OriginalField.Name;
        var targetNewValue = row.OriginalField.NewValue;
        if (fieldName.StartsWith("*"))
        {
          fieldName = fieldName.Substring(1);
        }
        this.PropagateFieldStateToChildren(this._itemsTreeList.FocusedNode, fieldName, targetNewValue, !isChecked);
      }

      // Without the items tree (non-hierarchical categories), there is no tree node to update, so
      // nothing else is done.
      if (!this._itemsTreeList.Visible) return;

      // Bit flags over the actionable rows: 1 means at least one is unchecked, and 2 means at
      // least one is checked. For example, rows checked, unchecked and checked give 2|1|2 = 3,
      // meaning mixed. The loop stops as soon as 3 is reached, because more rows cannot change the
      // result.
      var newCombinedCheckState = 0;

      // The row being edited still holds its old IsChecked value at this point, so the incoming
      // value is used for that row instead.
      var rows = this._gridControl.DataSource as List<SyncItemGridRow>;
      if (rows != null)
      {
        foreach (var item in rows)
        {
          if (item.OriginalField.HasCheckBox ||
              item.OriginalField.Status == SyncStatus.New ||
              item.OriginalField.Status == SyncStatus.Modified ||
              item.OriginalField.Status == SyncStatus.Deleted)
          {
            if (item.OriginalField.Status == SyncStatus.New ||
                item.OriginalField.Status == SyncStatus.Modified ||
                item.OriginalField.Status == SyncStatus.Deleted)
            {
              newCombinedCheckState |= ((item == row ? isChecked : item.IsChecked) ? 2 : 1);
              if (newCombinedCheckState == 3)
                break;
            }
          }
        }
      }

      var syncItem = this._itemsTreeList.FocusedNode?.Tag as SyncItem;
      if (syncItem == null) return;

      // 1 disables the item and unticks its node, and 2 enables it and ticks the node. 3 enables
      // the item but leaves the node's check state as it is. 0 means no actionable rows, and then
      // nothing is changed except the icon refresh below.
      switch (newCombinedCheckState)
      {
        case 1:
          syncItem.DisabledFromPresnc = true;
          this._itemsTreeList.FocusedNode.CheckState = CheckState.Unchecked;
          break;
        case 2:
          syncItem.DisabledFromPresnc = false;
          this._itemsTreeList.FocusedNode.CheckState = CheckState.Checked;
          break;
        case 3:
          syncItem.DisabledFromPresnc = false;
          break;
      }

      // The icon key depends on the item's state, so it is recomputed after DisabledFromPresnc
      // changes.
      var description = SyncItemIconHelper.GetSyncItemIconDescription(syncItem);
      if (this._itemsKeyToImageIndexDict.TryGetValue(description, out var index))
      {
        this._itemsTreeList.FocusedNode.StateImageIndex = index;
      }
    }

    /// <summary>
    /// Pushes a ticked or unticked state from node to every descendant. Each child's New, Modified
    /// and Deleted fields are set whether or not the child has a checkbox. The node check state,
    /// item flag and icon change only on children with a checkbox. The recursion still passes
    /// through children without a checkbox, so deeper checkbox nodes are updated too.
    /// </summary>
    private void PropagateCheckStateToChildren(TreeListNode node)
    {
      if (node == null)
        return;
      var syncItem = node.Tag as SyncItem;
      if (syncItem == null)
        return;

      var checkState = node.CheckState;
      if (checkState == CheckState.Indeterminate)
        // Don't propagate indeterminate state to children
        return;

      var isChecked = (checkState == CheckState.Checked);
      foreach (TreeListNode childNode in node.Nodes)
      {
        var childItem = childNode.Tag as SyncItem;
        // A child without a SyncItem tag is skipped together with its subtree.
        if (childItem == null) continue;

        // Handle fields first (cascade to all children)
        if (childItem.Fields != null)
        {
          foreach (var field in childItem.Fields)
          {
            // Only modify fields that are in New, Modified, or Deleted state
            if (field.Status == SyncStatus.New ||
                field.Status == SyncStatus.Modified ||
                field.Status == SyncStatus.Deleted)
            {
              field.DisabledFromPresnc = !isChecked;
            }
          }
        }

        // Handle child item if it has checkbox
        if (childItem.HasCheckBox)
        {
          // Set child node check state
          childNode.CheckState = checkState;

          // Update child item state
          childItem.DisabledFromPresnc = !isChecked;

          // Update child node icon
          var description = SyncItemIconHelper.GetSyncItemIconDescription(childItem);
          if (this._itemsKeyToImageIndexDict.TryGetValue(description, out var index))
          {
            childNode.StateImageIndex = index;
          }
        }

        // Recursively propagate to descendants
        this.PropagateCheckStateToChildren(childNode);
      }
    }

    /// <summary>
    /// Recomputes ancestors' check states from their children after a change. Nodes without a
    /// checkbox are passed through to their own parent. Only children with a checkbox are counted.
    /// An indeterminate child, or a mix of checked and unchecked children, makes the parent
    /// indeterminate.
    /// </summary>
    private void UpdateParentNodeState(TreeListNode parentNode)
    {
      if (parentNode == null) return;

      var parentSyncItem = parentNode.Tag as SyncItem;
      // A parent without a SyncItem or without a checkbox is not changed, but the walk continues
      // above it.
      if (parentSyncItem == null || !parentSyncItem.HasCheckBox)
      {
        // Continue up the tree if parent has no checkbox
        this.UpdateParentNodeState(parentNode.ParentNode);
        return;
      }

      var hasChecked = false;
      var hasUnchecked = false;

      foreach (TreeListNode childNode in parentNode.Nodes)
      {
        var childSyncItem = childNode.Tag as SyncItem;
        if (childSyncItem != null && childSyncItem.HasCheckBox)
        {
          if (childNode.CheckState == CheckState.Checked)
            hasChecked = true;
          else if (childNode.CheckState == CheckState.Unchecked)
            hasUnchecked = true;
          else if (childNode.CheckState == CheckState.Indeterminate)
          {
            // Setting both flags forces the mixed result and ends the scan early.
            hasChecked = hasUnchecked = true;
            break;
          }

          if (hasChecked && hasUnchecked)
            break;
        }
      }

      // If no child has a checkbox, both flags stay false, and the parent ends up unchecked and
      // disabled.
      CheckState newState;
      if (hasChecked && hasUnchecked)
      {
        newState = CheckState.Indeterminate;
        // Set the parent item state based on children
        // When mixed, check the parent (it will be handled by grid's indeterminate logic)
        parentSyncItem.DisabledFromPresnc = false;
      }
      else if (hasChecked)
      {
        newState = CheckState.Checked;
        parentSyncItem.DisabledFromPresnc = false;
      }
      else
      {
        newState = CheckState.Unchecked;
        parentSyncItem.DisabledFromPresnc = true;
      }

      // Climbing stops when this node's state is unchanged, since nothing that feeds its ancestors
      // has changed.
      if (parentNode.CheckState != newState)
      {
        parentNode.CheckState = newState;

        // Update icon
        var description = SyncItemIconHelper.GetSyncItemIconDescription(parentSyncItem);
        if (this._itemsKeyToImageIndexDict.TryGetValue(description, out var index))
        {
          parentNode.StateImageIndex = index;
        }

        // Continue up the tree
        this.UpdateParentNodeState(parentNode.ParentNode);
      }
    }

    /// <summary>
    /// Fills the field grid from parentItem.Fields; sub-fields follow their parent row as indented
    /// rows. A null item or null field list leaves the grid empty and collapses the items tree
    /// panel. Any exception is logged and not rethrown.
    /// </summary>
    private void PopulateCheckboxListView(SyncItem parentItem)
    {
      // The data source is cleared first, so every early return and every exception leaves an
      // empty grid instead of stale rows.
      try
      {
        // Clear existing data
        this._gridControl.DataSource = null;

        if (parentItem == null)
        {
          this._subSplitContainer.Panel1Collapsed = true;
          return;
        }

        var items = parentItem.Fields;
        if (items == null)
        {
          this._subSplitContainer.Panel1Collapsed = true;
          return;
        }

        var gridData = new List<SyncItemGridRow>();

        foreach (var item in items)
        {
          // Hiding an unmodified field also hides its sub-fields, while sub-fields of a shown
          // field are added whatever their own status.
          if (!this._showAll)
          {
            if (item.Status == SyncStatus.NotModified) continue;
          }

          AddFieldToGridData(item, parentItem, null, gridData);

          if (item.SubFields.Count > 0)
          {
            // The counter runs 1..Count, so only the last sub-field gets the closing "└ ". With
            // three sub-fields the checks are 1<3, 2<3 and 3<3, which give "├ ", "├ " and "└ ".
            // These prefixes are how ShowingEditor, CustomDrawCell and
            // OnItemsTreeList_AfterCheckNode recognize sub-rows, so changing them affects those
            // handlers.
            int isFieldLastInList = 1;
            foreach (var sfield in item.SubFields)
            {
              sfield.HasCheckBox = false;
              var indentationChar = isFieldLastInList++ < item.SubFields.Count ? "├ " : "└ ";
              AddFieldToGridData(sfield, parentItem, indentationChar, gridData);
            }
          }
        }

        // The row list is kept as the data source; GridView_CellValueChanging and
        // OnItemsTreeList_AfterCheckNode cast it back to List<SyncItemGridRow>.
        this._gridControl.DataSource = gridData;
        this._gridView.RefreshData();
      }
      catch (Exception inner)
      {
        PresyncForm.Log.Error("Error populating grid data", inner);
      }
    }

    /// <summary>
    /// Builds one row and adds it to gridData. A non-null indentationChar is prefixed to the field
    /// name, and Remark shows the warning when there is one, otherwise the field's remark.
    /// </summary>
    private static void AddFieldToGridData(SyncItemField field, SyncItem parentItem, string indentationChar, List<SyncItemGridRow> gridData)
    {
      var displayName = indentationChar == null ? field.Name : indentationChar + field.Name;
      var row = new SyncItemGridRow
      {
        IsChecked = !field.DisabledFromPresnc,
        Field = displayName,
        ActualValue = field.ActualValue,
        TargetValue = field.NewValue,
        Remark = !string.IsNullOrEmpty(field.Warning) ? field.Warning : field.Remark,
        OriginalField = field
      };

      gridData.Add(row);
    }

    /// <summary>
    /// Adds a "compare" entry to the row context menu when the right-clicked row refers to a file
    /// that exists on either side. Rows with no values, no selected project, or neither file
    /// present get no entry.
    /// </summary>
    private void OnGridView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      if (e.MenuType != GridMenuType.Row)
        return;

      var view = sender as GridView;
      var hitInfo = view.CalcHitInfo(e.Point);

      if (!hitInfo.InRow)
        return;
      // Select the row that the user right-clicked on
      view.FocusedRowHandle = hitInfo.RowHandle;

      var row = view.GetRow(hitInfo.RowHandle) as SyncItemGridRow;
      if (row == null)
        return;

      if (row.OriginalField == null)
        return;
      if (this._currentProjectResult == null)
        return;
      if (string.IsNullOrEmpty(row.ActualValue) && string.IsNullOrEmpty(row.TargetValue))
        return;

      // Calculate file paths
      string targetPath, sourcePath;
      // A field with RelPath uses the same relative path on both sides. Otherwise the current
      // value is resolved against the target project and the new value against the source project.
      // OnCompareMenuItem_Click repeats this choice, so the two must stay in step.
      if (!string.IsNullOrEmpty(row.OriginalField.RelPath))
      {
        targetPath = Path.Combine(this._currentProjectResult.TargetProjectPath, row.OriginalField.RelPath ?? "");
        sourcePath = Path.Combine(this._currentProjectResult.SourceProjectPath, row.OriginalField.RelPath ?? "");
      }
      else
      {
        targetPath = Path.Combine(this._currentProjectResult.TargetProjectPath, row.ActualValue ?? "");
        sourcePath = Path.Combine(this._currentProjectResult.SourceProjectPath, row.TargetValue ?? "");
      }

      // Only add compare item if at least one file exists
      if (File.Exists(targetPath) || File.Exists(sourcePath))
      {
        var compareMenuItem = new DXMenuItem(PlantToolsResources.SyncCompare);
        compareMenuItem.Click += this.OnCompareMenuItem_Click;
        compareMenuItem.Tag = row;
        // The entry is shown but disabled when the configured compare tool cannot be found.
        compareMenuItem.Enabled = FileComparer.DoesCompareToolExist(Manager.Instance.Settings.CompareAppCommandLine);
        e.Menu.Items.Add(compareMenuItem);
      }
    }

    /// <summary>
    /// Launches the configured compare tool on the clicked row's source and target files, rebuilt
    /// from _currentProjectResult with the same rule used when the menu was built.
    /// </summary>
    private void OnCompareMenuItem_Click(object? sender, System.EventArgs e)
    {
      var rowData = (sender as DXMenuItem)?.Tag as SyncItemGridRow;
      if (rowData != null && this._currentProjectResult != null)
      {
        string sourceFile, targetFile;
        if (!string.IsNullOrEmpty(rowData.OriginalField.RelPath))
        {
          sourceFile = Path.Combine(this._currentProjectResult.SourceProjectPath, rowData.OriginalField.RelPath);
          targetFile = Path.Combine(this._currentProjectResult.TargetProjectPath, rowData.OriginalField.RelPath);
        }
        else
        {
          sourceFile = Path.Combine(this._currentProjectResult.SourceProjectPath, rowData.TargetValue ?? "");
          targetFile = Path.Combine(this._currentProjectResult.TargetProjectPath, rowData.ActualValue ?? "");
        }
        FileComparer.Launch(sourceFile, targetFile, Manager.Instance.Settings.CompareAppCommandLine);
      }
    }

    /// <summary>
    /// Blocks the checkbox editor on sub-field rows, which are recognized by their "├" or "└"
    /// prefix; sub-fields have no independent check state.
    /// </summary>
    private void GridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      var gridView = sender as GridView;

      // Only prevent editing for the checkbox column
      if (gridView?.FocusedColumn?.FieldName == "IsChecked")
      {
        var focusedRow = gridView.GetRow(gridView.FocusedRowHandle) as SyncItemGridRow;
        if (focusedRow != null)
        {
          // Hide checkbox for sub-items or indented fields
          if (focusedRow.Field.StartsWith("└") || focusedRow.Field.StartsWith("├"))
          {
            e.Cancel = true;
          }
        }
      }
    }

    /// <summary>
    /// Custom drawing for the field grid. In the check column, sub-rows are marked handled without
    /// drawing, which leaves the cell blank. In the Field column, top-level rows get a status icon,
    /// with a warning variant, before the text. Cells without an icon use default drawing.
    /// </summary>
    private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      var row = this._gridView.GetRow(e.RowHandle) as SyncItemGridRow;
      if (row == null)
        return;
      if (e.Column.FieldName == "IsChecked")
      {
        // Hide checkbox for sub-items or indented fields
        if (row.Field.StartsWith("└") || row.Field.StartsWith("├"))
        {
          e.Handled = true;
        }
        return;
      }

      if (e.Column.FieldName != "Field") return;

      if (row.OriginalField == null) return;

      if (row.Field.StartsWith("└") || row.Field.StartsWith("├")) return;

      Image img = null;
      switch (row.OriginalField.Status)
      {
        case SyncStatus.Deleted:
          img = row.OriginalField.HasWarnings ? PlantToolsResources.DeletedWarningBmp : PlantToolsResources.DeletedBmp;
          break;
        case SyncStatus.New:
          img = row.OriginalField.HasWarnings ? PlantToolsResources.NewWarningBmp : PlantToolsResources.NewBmp;
          break;
        case SyncStatus.Modified:
          img = row.OriginalField.HasWarnings ? PlantToolsResources.ModifiedWarningBmp : PlantToolsResources.ModifiedBmp;
          break;
        default:
          if (row.OriginalField.HasWarnings)
          {
            img = PlantToolsResources.WarningBmp;
          }
          break;
      }

      if (img != null)
      {
        // A 16x16 icon is centred vertically; in a 20-pixel-high cell it sits 2 pixels below the
        // top.
        var iconRect = new Rectangle(e.Bounds.Location, new Size(16, 16));
        iconRect.Y += (e.Bounds.Height - iconRect.Height) / 2;
        e.Graphics.DrawImage(img, iconRect);

        var textRect = e.Bounds;
        // The text starts 20 pixels in (16 for the icon plus a 4-pixel gap), and the width shrinks
        // by the same amount.
        textRect.X += iconRect.Width + 4;
        textRect.Width -= iconRect.Width + 4;

        e.Graphics.DrawString(row.Field, e.Appearance.Font, e.Appearance.GetForeBrush(e.Cache), textRect, e.Appearance.GetStringFormat());

        e.Handled = true;
      }
    }

    /// <summary>
    /// Draws a projects tree cell by hand: the state icon, then a project icon for root nodes, then
    /// the text. Each icon takes 16 pixels plus a 4-pixel gap.
    /// </summary>
    private void OnProjectsTreeListCustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      // Draw icon at the beginning of the cell
      var imgRect = e.Bounds;
      var textX = imgRect.X;

      // Draw state icon
      if (e.Node.StateImageIndex >= 0)
      {
        var stateImage = this._projectsTreeListImages.Images[e.Node.StateImageIndex];
        var stateRect = new Rectangle(textX, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
        e.Graphics.DrawImage(stateImage, stateRect);
      }
      // The text offset advances even when a node has no state icon, so text stays aligned across
      // nodes.
      textX += 16 + 4; // Icon width + spacing

      // Draw project icon for root nodes
      if (e.Node.ParentNode == null)
      {
        // Only root nodes carry a ProjectPresyncResult, and they get an extra project icon when
        // ProjectIconHelper returns one.
        var projectResult = e.Node.Tag as ProjectPresyncResult;
        if (projectResult != null)
        {
          var projectImage = ProjectIconHelper.GetProjectImage(projectResult.TargetProjectName);
          if (projectImage != null)
          {
            var projectRect = new Rectangle(textX, e.Bounds.Y + (e.Bounds.Height - 16) / 2, 16, 16);
            e.Graphics.DrawImage(projectImage, projectRect);
            textX += 16 + 4;
          }
        }
      }

      // Draw text
      var textBounds = new Rectangle(textX, e.Bounds.Y, e.Bounds.Width - (textX - e.Bounds.X), e.Bounds.Height);
      e.Appearance.DrawString(e.Cache, e.Node[0].ToString(), textBounds);
      e.Handled = true;
    }

    /// <summary>
    /// Switches the right side to match the selected projects tree node. A project root shows
    /// either an empty field grid or its error. A hierarchical category shows the items tree, and a
    /// flat category shows the fields of its first item. A category exception shows the error grid.
    /// Any other node clears the right side.
    /// </summary>
    private void OnProjectsTreeList_AfterSelect(object sender, FocusedNodeChangedEventArgs e)
    {
      // Reset current project result
      this._currentProjectResult = null;

      if (e.Node == null)
        return;

      // Find root node to get project result (needed for compare files feature)
      var rootNode = e.Node;
      // Category nodes can be nested, so the walk goes all the way up to the root, which holds the
      // project.
      while (rootNode.ParentNode != null)
      {
        rootNode = rootNode.ParentNode;
      }

      var rootProjectResult = rootNode.Tag as ProjectPresyncResult;
      if (rootProjectResult != null)
      {
        this._currentProjectResult = rootProjectResult;
      }

      if (e.Node.Tag is ProjectPresyncResult)
      {
        this.PopulateCheckboxListView(null);

        var project = e.Node.Tag as ProjectPresyncResult;
        // The two grids share one panel and are swapped with Hide, Show and BringToFront; the
        // error grid gets one row containing the description.
        if (project.IsErrorState)
        {
          this._gridControl.Hide();
          this._errorGridControl.BringToFront();
          this._errorGridControl.Show();
          this._errorGridControl.DataSource = new List<ErrorGridRow>
          {
            new ErrorGridRow
            {
              Error = project.ErrorDescription
            }
          };
          return;
        }
        this._errorGridControl.Hide();
        this._gridControl.BringToFront();
        this._gridControl.Show();
        return;
      }

      if (e.Node.Tag is SyncCategoryBase category)
      {
        if (category.IsHierarchical)
        {
          // The grid is cleared before the panel is expanded, because
          // PopulateCheckboxListView(null) collapses Panel1 and the order keeps the items tree
          // visible. The flag stays false while the tree is rebuilt so that focus and check events
          // do not rewrite item state.
          this._refreshItemList = false;
          this.PopulateCheckboxListView(null);

          this._subSplitContainer.Panel1Collapsed = false;
          this._itemsTreeList.BringToFront();

          this.PopulateItemsTriStateTreeList(category.SyncItems, null);
          this._itemsTreeList.Refresh();
          this._refreshItemList = true;

          // Force selection change
          var focusedNode = this._itemsTreeList.FocusedNode;
          // Clearing and restoring the focused node raises FocusedNodeChanged again now that the
          // flag is true, so the grid is filled for that node.
          this._itemsTreeList.FocusedNode = null;
          this._itemsTreeList.FocusedNode = focusedNode;
        }
        else
        {
          // Flat categories show only the grid; SyncItems is expected to be non-null here.
          this._subSplitContainer.Panel1Collapsed = true;
          if (category.SyncItems.Count > 0)
          {
            this.PopulateCheckboxListView(category.SyncItems[0]);
          }
          else
          {
            this.PopulateCheckboxListView(null);
          }
        }

        // A category exception replaces the grid that was just filled with its message.
        if (category.IsException)
        {
          this._gridControl.Hide();
          this._errorGridControl.BringToFront();
          this._errorGridControl.Show();
          this._errorGridControl.DataSource = new List<ErrorGridRow>
          {
            new ErrorGridRow
            {
              Error = category.ExceptionMessage
            }
          };
          return;
        }
        this._errorGridControl.Hide();
        this._gridControl.BringToFront();
        this._gridControl.Show();
        return;
      }

      // The items tree is emptied and then refocused; its focused node is normally null by now, so
      // the handler returns without repopulating.
      this.PopulateCheckboxListView(null);
      this._subSplitContainer.Panel1Collapsed = true;
      this.PopulateItemsTriStateTreeList(null, null);

      var currentNode = this._itemsTreeList.FocusedNode;
      this._itemsTreeList.FocusedNode = null;
      this._itemsTreeList.FocusedNode = currentNode;
    }


    /// <summary>
    /// Greys out and takes over the drawing of the checkbox for nodes without a SyncItem or with
    /// HasCheckBox cleared.
    /// </summary>
    private void OnItemsTreeList_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
    {
      var item = e.Node.Tag as SyncItem;
      // Check if the SyncItem allows tristate selection
      if (item == null || !item.HasCheckBox)
      {
        e.ObjectArgs.State = ObjectState.Disabled;
        e.Handled = true;
      }
    }

    private void OnItemsTreeList_AfterCheckNode(object sender, NodeEventArgs e)
    {
      // Check if the event should be ignored
      // The this._refreshItemList flag is set to false during programmatic initialization
      // of the tree list to prevent triggering state changes when the tree is being populated.
      if (!this._refreshItemList)
        return;

      // Nodes without a checkbox are ignored, even though the tree may still have changed their
      // check state.
      var syncItem = e.Node.Tag as SyncItem;
      if (syncItem == null || (syncItem != null && !syncItem.HasCheckBox))
        return;

      // An indeterminate node keeps its item and field flags and its children as they are, while
      // its parents are still recomputed below.
      var checkState = e.Node.CheckState;
      if (checkState != CheckState.Indeterminate)
      {
        // Update the disabled state based on the check state
        syncItem.DisabledFromPresnc = (checkState != CheckState.Checked);

        // Sync all fields with the node
        if (syncItem.Fields != null)
        {
          // Only actionable fields follow the item; unchanged fields keep their own flag.
          foreach (var field in syncItem.Fields)
          {
            if (field.Status == SyncStatus.New ||
                field.Status == SyncStatus.Modified ||
                field.Status == SyncStatus.Deleted)
            {
              field.DisabledFromPresnc = syncItem.DisabledFromPresnc;
            }
          }
        }

        // Update the node's appearance in the tree
        var key = SyncItemIconHelper.GetSyncItemIconDescription(syncItem);
        if (this._itemsKeyToImageIndexDict.TryGetValue(key, out var index))
        {
          e.Node.StateImageIndex = index;
        }
        // Propagate the selection to child nodes
        this.PropagateCheckStateToChildren(e.Node);
      }

      // Propagate state changes up to parent node
      this.UpdateParentNodeState(e.Node.ParentNode);

      // get current displayed SyncItem
      if (this._gridControl.DataSource == null)
        return;
      // The grid may be showing the fields of the node just toggled, so its IsChecked values are
      // refreshed from the fields, which may have changed. Sub-rows and non-actionable rows are
      // left alone.
      var rows = this._gridControl.DataSource as List<SyncItemGridRow>;
      if (rows == null)
        return;
      foreach (var item in rows)
      {
        if (item.Field.StartsWith("└") || item.Field.StartsWith("├"))
          // Skip sub-fields and indented fields
          continue;

        // Only modify fields that are in New, Modified, or Deleted state
        if (item.OriginalField.Status == SyncStatus.New ||
            item.OriginalField.Status == SyncStatus.Modified ||
            item.OriginalField.Status == SyncStatus.Deleted)
        {
          item.IsChecked = !item.OriginalField.DisabledFromPresnc;
        }
      }

      // RefreshData makes the grid redraw the IsChecked values changed in the rows.
      this._gridView.RefreshData();
    }

    /// <summary>
    /// Runs the synchronization through the shared Manager. The dialog closes with OK only when
    /// Synchronize returns true; otherwise it stays open.
    /// </summary>
    private void OnCommitBtn_Click(object? sender, System.EventArgs e)
    {
      if (Manager.Instance.Synchronize())
      {
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    /// <summary>
    /// Also triggered by Escape, because the form's CancelButton is this button.
    /// </summary>
    private void OnCancelBtn_Click(object? sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Wired to the button's Click, so each click flips _showAll. The button text then names the
    /// opposite mode, and the right side is cleared before the projects tree is rebuilt under the
    /// new filter.
    /// </summary>
    private void OnShowHideSyncItemsChkBox_CheckedChanged(object? sender, System.EventArgs e)
    {
      this._showAll = !this._showAll;
      this._showHideNoChangeItemsButton.Text = this._showAll ? 
        PlantToolsResources.Btn_PresyncShowChanges_ShowOnlyChanges : 
        PlantToolsResources.Btn_PresyncShowChanges_ShowAll;
      this._subSplitContainer.Panel1Collapsed = true;
      this.PopulateCheckboxListView(null);
      this.PopulateProjectsTreeList();
    }

    /// <summary>
    /// Saves window settings under the same application name, alias and registry root that the
    /// constructor loads from.
    /// </summary>
    private void OnPreSyncForm_FormClosing(object? sender, FormClosingEventArgs e)
    {
      RegistrySettings.SaveFormSettings(PlantToolsResources.ApplicationPS_Name, PreSyncFormAlias, this, RegistryRootKey);
    }

    /// <summary>
    /// F1 and the title-bar help button both open the same help source.
    /// </summary>
    private void OnPresyncForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp();
    }

    private void OnPresyncForm_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      ShowHelp();
    }

    /// <summary>
    /// Tries the built-in help viewer first. If it throws, the same source is passed to
    /// Process.Start, and a failure there is ignored.
    /// </summary>
    private void ShowHelp()
    {
      var url = PlantToolsResources.PSPresyncForm_HelpSource;
      try
      {
        HelpViewer.ShowHelp(url);
      }
      catch (Exception)
      {
        try
        {
          System.Diagnostics.Process.Start(url);
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Shows the focused item's fields in the grid unless the items tree is being rebuilt; a node
    /// without a SyncItem tag clears the grid.
    /// </summary>
    private void OnItemsTreeList_AfterSelect(object sender, FocusedNodeChangedEventArgs e)
    {
      if (e.Node == null)
        return;

      if (this._refreshItemList)
        this.PopulateCheckboxListView(e?.Node?.Tag as SyncItem);
    }

    /// <summary>
    /// Unsubscribing from the language event lets the form be collected after it is closed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      }
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out all controls. The main splitter holds the projects tree and a second
    /// splitter. The second splitter holds the items tree in Panel1 and both grids in Panel2, where
    /// they are swapped at run time. The buttons sit in the 40-pixel bottom padding (y = 431 in a
    /// 462-pixel client area) and are anchored to the bottom corners. Captions set here are
    /// replaced by Localize.
    /// </summary>
    private void InitializeComponent()
    {
      this._commitBtn = new SimpleButton();
      this._cancelBtn = new SimpleButton();
      this._showHideNoChangeItemsButton = new SimpleButton();
      this._mainSplitContainer = new DBufferedSplitContainer();
      this._projectsTreeList = new TreeList();
      this._subSplitContainer = new DBufferedSplitContainer();
      this._itemsTreeList = new TreeList();
      this._gridControl = new GridControl();
      this._gridView = new GridView();
      this._errorGridControl = new GridControl();
      this._errorGridView = new GridView();
      this.repositoryItemCheckEdit = new RepositoryItemCheckEdit();
      this._mainSplitContainer.Panel1.SuspendLayout();
      this._mainSplitContainer.Panel2.SuspendLayout();
      this._mainSplitContainer.SuspendLayout();
      this._subSplitContainer.Panel1.SuspendLayout();
      this._subSplitContainer.Panel2.SuspendLayout();
      this._subSplitContainer.SuspendLayout();
      this.SuspendLayout();

      // _commitBtn
      this._commitBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._commitBtn.AutoSize = false;
      this._commitBtn.Location = new Point(920, 431);
      this._commitBtn.Name = "_commitBtn";
      this._commitBtn.Size = new Size(150, 23);
      this._commitBtn.TabIndex = 4;
      this._commitBtn.Text = "Commit changes";
      this._commitBtn.Click += this.OnCommitBtn_Click;

      // _cancelBtn
      this._cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._cancelBtn.AutoSize = false;
      this._cancelBtn.Location = new Point(1076, 431);
      this._cancelBtn.Name = "_cancelBtn";
      this._cancelBtn.Size = new Size(150, 23);
      this._cancelBtn.TabIndex = 5;
      this._cancelBtn.Text = "Cancel";
      this._cancelBtn.Click += this.OnCancelBtn_Click;

      // _showHideNoChangeItemsButton
      this._showHideNoChangeItemsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this._showHideNoChangeItemsButton.AutoSize = false;
      this._showHideNoChangeItemsButton.Location = new Point(20, 431);
      this._showHideNoChangeItemsButton.Name = "_showHideNoChangeItemsButton";
      this._showHideNoChangeItemsButton.Size = new Size(150, 23);
      this._showHideNoChangeItemsButton.TabIndex = 6;
      this._showHideNoChangeItemsButton.Text = "Show only changes";
      this._showHideNoChangeItemsButton.Click += this.OnShowHideSyncItemsChkBox_CheckedChanged;

      // _mainSplitContainer
      this._mainSplitContainer.BackColor = Color.Transparent;
      this._mainSplitContainer.Dock = DockStyle.Fill;
      this._mainSplitContainer.Location = new Point(20, 20);
      this._mainSplitContainer.Name = "_mainSplitContainer";
      this._mainSplitContainer.Panel1.Controls.Add(this._projectsTreeList);
      this._mainSplitContainer.Panel2.Controls.Add(this._subSplitContainer);
      this._mainSplitContainer.Size = new Size(1206, 402);
      this._mainSplitContainer.SplitterDistance = 271;
      this._mainSplitContainer.TabIndex = 3;

      // _projectsTreeList
      this._projectsTreeList.Dock = DockStyle.Fill;
      this._projectsTreeList.Location = new Point(0, 0);
      this._projectsTreeList.Name = "_projectsTreeList";
      this._projectsTreeList.Size = new Size(271, 402);
      this._projectsTreeList.TabIndex = 1;
      this._projectsTreeList.OptionsBehavior.Editable = false;
      this._projectsTreeList.OptionsMenu.ShowExpandCollapseItems = false;
      this._projectsTreeList.OptionsFilter.ExpandNodesOnFiltering = true;
      this._projectsTreeList.OptionsFind.AlwaysVisible = true;
      this._projectsTreeList.OptionsFind.ShowFindButton = false;
      this._projectsTreeList.ViewStyle = TreeListViewStyle.TreeList;
      this._projectsTreeList.FocusedNodeChanged += this.OnProjectsTreeList_AfterSelect;

      // _subSplitContainer
      this._subSplitContainer.Dock = DockStyle.Fill;
      this._subSplitContainer.Location = new Point(0, 0);
      this._subSplitContainer.Name = "_subSplitContainer";
      this._subSplitContainer.Panel1.Controls.Add(this._itemsTreeList);
      this._subSplitContainer.Panel2.Controls.Add(this._gridControl);
      this._subSplitContainer.Panel2.Controls.Add(this._errorGridControl);
      this._subSplitContainer.Size = new Size(931, 402);
      this._subSplitContainer.SplitterDistance = 249;
      this._subSplitContainer.TabIndex = 0;

      // _itemsTreeList
      this._itemsTreeList.Dock = DockStyle.Fill;
      this._itemsTreeList.Location = new Point(0, 0);
      this._itemsTreeList.Name = "_itemsTreeList";
      this._itemsTreeList.Size = new Size(249, 402);
      this._itemsTreeList.TabIndex = 3;
      this._itemsTreeList.OptionsBehavior.Editable = false;
      this._itemsTreeList.OptionsView.ShowCheckBoxes = true;
      this._itemsTreeList.OptionsMenu.ShowExpandCollapseItems = false;
      this._itemsTreeList.OptionsFilter.ExpandNodesOnFiltering = true;
      this._itemsTreeList.OptionsFind.AlwaysVisible = true;
      this._itemsTreeList.OptionsFind.ShowFindButton = false;
      this._itemsTreeList.ViewStyle = TreeListViewStyle.TreeList;
      this._itemsTreeList.FocusedNodeChanged += this.OnItemsTreeList_AfterSelect;
      this._itemsTreeList.CustomDrawNodeCheckBox += this.OnItemsTreeList_CustomDrawNodeCheckBox;
      this._itemsTreeList.AfterCheckNode += this.OnItemsTreeList_AfterCheckNode;

      // _gridControl
      this._gridControl.Dock = DockStyle.Fill;
      this._gridControl.Location = new Point(0, 0);
      this._gridControl.MainView = this._gridView;
      this._gridControl.Name = "_gridControl";
      this._gridControl.Size = new Size(678, 402);
      this._gridControl.TabIndex = 2;
      this._gridControl.ViewCollection.AddRange(new BaseView[] { this._gridView });

      // _gridView
      this._gridView.GridControl = this._gridControl;
      this._gridView.Name = "_gridView";
      this._gridView.OptionsView.ShowGroupPanel = false;
      this._gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this._gridView.OptionsSelection.MultiSelect = true;
      this._gridView.OptionsView.ShowIndicator = false;
      this._gridView.OptionsFind.AlwaysVisible = true;
      this._gridView.OptionsFind.ShowCloseButton = false;
      this._gridView.OptionsFind.ShowFindButton = false;
      this._gridView.OptionsCustomization.AllowColumnMoving = false;
      this._gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this._gridView.OptionsCustomization.AllowSort = true;
      this._gridView.OptionsCustomization.AllowFilter = true;
      this._gridView.OptionsCustomization.AllowGroup = false;
      this._gridView.OptionsMenu.EnableColumnMenu = true;
      this._gridView.CustomDrawCell += this.GridView_CustomDrawCell;
      this._gridView.ShowingEditor += this.GridView_ShowingEditor;
      this._gridView.CellValueChanging += this.GridView_CellValueChanging;

      var fieldColumn = new GridColumn();
      fieldColumn.Caption = "Field";
      fieldColumn.FieldName = "Field";
      fieldColumn.Name = "fieldColumn";
      fieldColumn.Visible = true;
      fieldColumn.Width = 111;

      var actualValueColumn = new GridColumn();
      actualValueColumn.Caption = "Actual Value";
      actualValueColumn.FieldName = "ActualValue";
      actualValueColumn.Name = "actualValueColumn";
      actualValueColumn.Visible = true;
      actualValueColumn.Width = 159;

      var targetValueColumn = new GridColumn();
      targetValueColumn.Caption = "Target Value";
      targetValueColumn.FieldName = "TargetValue";
      targetValueColumn.Name = "targetValueColumn";
      targetValueColumn.Visible = true;
      targetValueColumn.Width = 168;

      var remarkColumn = new GridColumn();
      remarkColumn.Caption = "Remark";
      remarkColumn.FieldName = "Remark";
      remarkColumn.Name = "remarkColumn";
      remarkColumn.Visible = true;
      remarkColumn.Width = 150;

      this._gridView.Columns.AddRange(new GridColumn[] { fieldColumn, actualValueColumn, targetValueColumn, remarkColumn });

      // _errorGridControl
      this._errorGridControl.Dock = DockStyle.Fill;
      this._errorGridControl.Location = new Point(0, 0);
      this._errorGridControl.MainView = this._errorGridView;
      this._errorGridControl.Name = "_errorGridControl";
      this._errorGridControl.Size = new Size(678, 402);
      this._errorGridControl.TabIndex = 1;
      this._errorGridControl.ViewCollection.AddRange(new BaseView[] { this._errorGridView });

      // _errorGridView
      this._errorGridView.GridControl = this._errorGridControl;
      this._errorGridView.Name = "_errorGridView";
      this._errorGridView.OptionsView.ShowGroupPanel = false;
      this._errorGridView.OptionsView.ShowIndicator = false;
      this._errorGridView.OptionsBehavior.Editable = false;
      this._errorGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this._errorGridView.OptionsMenu.EnableColumnMenu = false;
      this._errorGridView.OptionsFind.AlwaysVisible = true;
      this._errorGridView.OptionsFind.ShowCloseButton = false;
      this._errorGridView.OptionsFind.ShowFindButton = false;

      var errorColumn = new GridColumn();
      errorColumn.Caption = "Error";
      errorColumn.FieldName = "Error";
      errorColumn.Name = "errorColumn";
      errorColumn.Visible = true;
      errorColumn.OptionsColumn.AllowEdit = false;
      errorColumn.OptionsColumn.AllowMove = false;
      errorColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
      this._errorGridView.Columns.Add(errorColumn);

      // PresyncForm
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackgroundImageLayout = ImageLayout.Stretch;
      this.CancelButton = this._cancelBtn;
      this.ClientSize = new Size(1246, 462);
      this.Controls.Add(this._showHideNoChangeItemsButton);
      this.Controls.Add(this._cancelBtn);
      this.Controls.Add(this._commitBtn);
      this.Controls.Add(this._mainSplitContainer);
      this.DoubleBuffered = true;
      this.HelpButton = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = PreSyncFormAlias;
      this.Padding = new Padding(20, 20, 20, 40);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Pre Synchronization Data";
      this.FormClosing += this.OnPreSyncForm_FormClosing;
      this.HelpRequested += this.OnPresyncForm_HelpRequested;
      this.HelpButtonClicked += this.OnPresyncForm_HelpButtonClicked;
      this._mainSplitContainer.Panel1.ResumeLayout(false);
      this._mainSplitContainer.Panel2.ResumeLayout(false);
      this._mainSplitContainer.ResumeLayout(false);
      this._subSplitContainer.Panel1.ResumeLayout(false);
      this._subSplitContainer.Panel2.ResumeLayout(false);
      this._subSplitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
