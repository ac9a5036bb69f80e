/*
 * Shows the outcome of a pre-synchronization run and lets the user choose which changes to commit.
 * The left tree lists projects with their result items as category nodes. Selecting a node fills
 * the hierarchical items tree with tri-state checkboxes, the field grid, or the error grid. Every
 * checkbox, in the tree or the grid, writes DisabledFromPresnc on the underlying SyncItem or
 * SyncItemField, and the handlers push that state down to children, up to parents and across to
 * the grid rows so the views agree. The commit button hands over to Manager.Instance.Synchronize,
 * and the show-all toggle rebuilds the project tree with or without unchanged entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using FenroNor.PlantToolResources.Resources;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using log4net;

namespace FenroNor.PlantSync
{
  /// <summary>
  ///   Summary description for PreSyncForm.
  /// </summary>
  internal class PresyncForm : XtraFormWithHelpButton
  {
    #region private fields

    /// <summary>
    /// Expression-bodied, so the logger is fetched from LogHelper on every access rather than
    /// cached.
    /// </summary>
    private static ILog Log => PlantToolLogger.LogHelper.Log();

    #region UI Controls

    private System.ComponentModel.IContainer components;

    // UI Controls
    private DBufferedSplitContainer _mainSplitContainer;

    /// <summary>
    /// Panel1 holds the items tree and is collapsed whenever the selected category is not
    /// hierarchical; Panel2 holds both grids.
    /// </summary>
    private DBufferedSplitContainer _subSplitContainer;

    #region Buttons

    private DevExpress.XtraEditors.SimpleButton _commitBtn;
    private DevExpress.XtraEditors.SimpleButton _cancelBtn;
    private DevExpress.XtraEditors.SimpleButton _showHideNoChangeItemsButton;

    #endregion Buttons

    #region Grids

    /// <summary>
    /// Shares Panel2 with _gridControl; the project selection handler hides one and shows the
    /// other, feeding this one a single ErrorGridRow.
    /// </summary>
    private DevExpress.XtraGrid.GridControl _errorGridControl;
    private DevExpress.XtraGrid.Views.Grid.GridView _errorGridView;

    #endregion Grids

    #region TreeLists

    private DevExpress.XtraTreeList.TreeList _projectsTreeList;
    private DevExpress.XtraTreeList.TreeList _itemsTreeList;

    #endregion TreeLists

    #endregion UI Controls

    #region Grid Controls

    private DevExpress.XtraGrid.GridControl _gridControl;
    private DevExpress.XtraGrid.Views.Grid.GridView _gridView;

    #endregion Grid Controls

    #region Data Source

    /// <summary>
    /// Results for every project, supplied by the caller and never replaced; the project tree is
    /// rebuilt from it each time the show-all toggle flips.
    /// </summary>
    private readonly ReadOnlyCollection<ProjectPresyncResult> _preSyncResults;

    #endregion Data Source

    #region State & Flags

    /// <summary>
    /// Root project of the node last focused in the projects tree, reset to null on each focus
    /// change; the compare menu needs it to resolve source and target paths.
    /// </summary>
    private ProjectPresyncResult _currentProjectResult;
    /// <summary>
    /// False means only changed entries are listed; flipped by the show/hide button and read by
    /// every populate method.
    /// </summary>
    private bool _showAll;
    /// <summary>
    /// Cleared while the items tree is rebuilt programmatically, so AfterCheckNode and the items
    /// focus handler ignore the check and focus changes the rebuild causes.
    /// </summary>
    private bool _refreshItemList = true;
    /// <summary>
    /// Key under which the window settings are loaded in the constructor and saved on closing.
    /// </summary>
    private const string PreSyncFormAlias = nameof(PresyncForm);

    #endregion State & Flags

    #region Data Structures

    /// <summary>
    /// One row of the field grid; IsChecked starts as the inverse of
    /// OriginalField.DisabledFromPresnc, and Field carries a tree prefix on sub-field rows that
    /// other handlers test for.
    /// </summary>
    private class SyncItemGridRow
    {
      public bool IsChecked { get; set; }
      public string Field { get; set; }
      public string ActualValue { get; set; }
      public string TargetValue { get; set; }
      public string Remark { get; set; }
      public SyncItemField OriginalField { get; set; }
      public string ImageKey { get; set; }
    }

    /// <summary>
    /// Row type for the single-column error grid.
    /// </summary>
    private class ErrorGridRow
    {
      public string Error { get; set; }
    }

    #endregion Data Structures

    #region Images & Resources

    /// <summary>
    /// Icons for the project tree, added in the same order as the SyncItemTreeListIcon values so
    /// that a cast enum value is a valid index.
    /// </summary>
    private readonly ImageCollection _projectsTreeListImages;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
    /// <summary>
    /// Maps each icon key from SyncItemIconHelper to its index in the items tree StateImageList;
    /// filled once in the constructor.
    /// </summary>
    private readonly Dictionary<string, int> _itemsKeyToImageIndexDict = new();

    #endregion Images & Resources

    #endregion private fields

    #region constructor and dispose

    /// <summary>
    /// Order matters: InitializeComponent must create the controls before SetupGrid adds the check
    /// column and Localize sets captions, and both image lists must exist before
    /// PopulateProjectsTreeList assigns StateImageIndex values.
    /// </summary>
    internal PresyncForm(ReadOnlyCollection<ProjectPresyncResult> preSyncResults)
    {
      // Additional Constructor code
      _preSyncResults = preSyncResults;

      // PlantTools 
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      // Removing before adding leaves a single subscription; Dispose removes it again so the
      // static event stops referencing this form.
      PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;

      InitializeComponent();

      SetupGrid();
      _gridView.PopupMenuShowing += OnGridView_PopupMenuShowing;

      Localize();

      RegistrySettings.LoadFormSettings(Resources.PlantToolsResources.ApplicationPS_Name, PreSyncFormAlias, this);

      // The tree lists get no designer columns, so one Name column is added to hold the value each
      // node sets with SetValue(0, ...).
      var itemsNameColumn = _itemsTreeList.Columns.Add();
      itemsNameColumn.FieldName = "Name";
      itemsNameColumn.Visible = true;

      // Then generate and add items
      var iconDict = SyncItemIconHelper.GenerateSyncItemIcons();
      ImageCollection _itemsTreeListImages = new();
      // Starts at -1 and is incremented before use, so each key's index equals its position in the
      // collection: the first icon gets 0, the second 1.
      int imgIndex = -1;
      foreach (var kvp in iconDict)
      {
        imgIndex++;
        _itemsTreeListImages.AddImage(kvp.Value, kvp.Key);
        _itemsKeyToImageIndexDict.Add(kvp.Key, imgIndex);
      }
      // As StateImageList, these generated icons are what node.StateImageIndex selects from in the
      // items tree.
      _itemsTreeList.StateImageList = _itemsTreeListImages;

      var projectsNameColumn = _projectsTreeList.Columns.Add();
      projectsNameColumn.FieldName = "Name";
      projectsNameColumn.Visible = true;

      _projectsTreeListImages = new ImageCollection();
      _projectsTreeListImages.AddImage(Resources.PlantToolsResources.SyncItem);
      _projectsTreeListImages.AddImage(Resources.PlantToolsResources.SyncItemDisabled);
      _projectsTreeListImages.AddImage(Resources.PlantToolsResources.SyncItemWarning);
      _projectsTreeListImages.AddImage(Resources.PlantToolsResources.SyncItemDisabledWarning);
      _projectsTreeListImages.AddImage(Resources.PlantToolsResources.SyncItemError);

      // Project nodes are drawn by hand so the status icon, an optional project icon and the name
      // can share one cell.
      _projectsTreeList.CustomDrawNodeCell += OnProjectsTreeListCustomDrawNodeCell;

      PopulateProjectsTreeList();

      // Disable the commit btn, if we dont have any changes
      _commitBtn.Enabled = HasChangesToCommit();
    }

    /// <summary>
    /// Also runs on every language change, so it only sets texts; the check column is left alone
    /// because its FieldName IsChecked matches no case.
    /// </summary>
    private void Localize()
    {
      Text = Resources.PlantToolsResources.PresyncDataText;

      // The button names the mode it switches to: while only changes are shown it offers ShowAll.
      _showHideNoChangeItemsButton.Text = _showAll
        ? Resources.PlantToolsResources.Btn_PresyncShowChanges_ShowOnlyChanges
        : Resources.PlantToolsResources.Btn_PresyncShowChanges_ShowAll;

      _commitBtn.Text = Resources.PlantToolsResources.CommitChanges;

      _cancelBtn.Text = Resources.PlantToolsResources.Cancel;

      foreach (GridColumn col in _gridView.Columns)
      {
        switch (col.FieldName)
        {
          case "Field":
            col.Caption = Resources.PlantToolsResources.FieldText;
            break;

          case "ActualValue":
            col.Caption = Resources.PlantToolsResources.ActualValueText;
            break;

          case "TargetValue":
            col.Caption = Resources.PlantToolsResources.TargetValueText;
            break;

          case "Remark":
            col.Caption = Resources.PlantToolsResources.RemarkText;
            break;

          default:
            break;
        }
      }

      if (_errorGridView.Columns.Count > 0)
      {
        _errorGridView.Columns[0].Caption = Resources.PlantToolsResources.ErrorText;
      }
    }

    private void OnCurrentLanguageChanged(object sender, EventArgs e)
    {
      Localize();
    }

    #endregion constructor and dispose

    /// <summary>
    /// Returns true as soon as one project reports changes; null or empty results give false, which
    /// leaves the commit button disabled.
    /// </summary>
    private bool HasChangesToCommit()
    {
      if (_preSyncResults == null)
        return false;
      foreach (ProjectPresyncResult result in _preSyncResults)
      {
        if (result.HasChanges)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Builds the project tree in two passes: non-error projects first, filtered by _showAll or
    /// HasChanges, then, only in show-all mode, error projects appended at the end, so error
    /// projects never appear while only changes are shown.
    /// </summary>
    private void PopulateProjectsTreeList()
    {
      _projectsTreeList.ClearNodes();
      foreach (ProjectPresyncResult projectResult in _preSyncResults)
      {
        if (projectResult.IsErrorState == false)
        {
          if ((_showAll) || (projectResult.HasChanges))
          {
            TreeListNode node = _projectsTreeList.AppendNode(null, null);
            node.SetValue(0, projectResult.TargetProjectName);
            node.Tag = projectResult;

            // Two flags pick the icon: changes with warnings give WarningIcon, changes without
            // give DefaultIcon, and no changes give the disabled variant of either.
            node.StateImageIndex = projectResult.HasChanges
              ? (projectResult.HasWarnings ? (int)SyncItemTreeListIcon.WarningIcon : (int)SyncItemTreeListIcon.DefaultIcon)
              : (projectResult.HasWarnings ? (int)SyncItemTreeListIcon.WarningDisabledIcon : (int)SyncItemTreeListIcon.DisabledIcon);

            // Result items hang below their project node; HandlePreSyncResultItem recurses through
            // their children.
            foreach (var issue in projectResult.PresyncResultItems)
            {
              HandlePreSyncResultItem(issue, node);
            }

          }
        }
      }

      if (_showAll)
      {
        // Add projects in error state
        foreach (ProjectPresyncResult projectResult in _preSyncResults)
        {
          if (projectResult.IsErrorState)
          {
            TreeListNode node = _projectsTreeList.AppendNode(null, null);
            node.SetValue(0, projectResult.TargetProjectName);
            node.Tag = projectResult;
            node.StateImageIndex = (int)SyncItemTreeListIcon.ErrorIcon;
          }
        }
      }

      _projectsTreeList.ExpandAll();
    }

    /// <summary>
    /// Adds one result item and its descendants below parentNode, skipping unchanged items unless
    /// _showAll; a skipped item also hides its whole subtree, since recursion only happens after
    /// the item is added.
    /// </summary>
    private void HandlePreSyncResultItem(PresyncResultItem item, TreeListNode parentNode)
    {
      if (!_showAll && !item.HasChanges)
        return;

      TreeListNode node = _projectsTreeList.AppendNode(null, parentNode);
      node.SetValue(0, item.DisplayName);
      // Tagged with the item's category, not the item, so selecting this node later takes the
      // SyncCategoryBase branch of the project selection handler.
      node.Tag = item.SyncCategoryBase;

      // Error state wins over the change and warning flags.
      if (item.IsErrorState)
      {
        node.StateImageIndex = (int)SyncItemTreeListIcon.ErrorIcon;
      }
      else
      {
        node.StateImageIndex = item.HasChanges
          ? (item.HasWarnings ? (int)SyncItemTreeListIcon.WarningIcon : (int)SyncItemTreeListIcon.DefaultIcon)
          : (item.HasWarnings ? (int)SyncItemTreeListIcon.WarningDisabledIcon : (int)SyncItemTreeListIcon.DisabledIcon);
      }

      foreach (PresyncResultItem childItem in item.Children)
      {
        HandlePreSyncResultItem(childItem, node);
      }
    }

    /// <summary>
    /// Recursively fills the items tree; a null parentNode marks the top call, which clears the
    /// tree first. Unchanged items, and with them their subtrees, are skipped unless _showAll.
    /// </summary>
    private void PopulateItemsTriStateTreeList(ReadOnlyCollection<SyncItem> changes, TreeListNode parentNode)
    {
      if (parentNode == null)
      {
        _itemsTreeList.ClearNodes();
      }

      if (changes == null)
        return;

      foreach (SyncItem item in changes)
      {
        if (_showAll || item.Status != SyncStatus.Unchanged)
        {
          string itemText = item.Name;
          // A warning is appended to the label, so an item Valve with warning W is shown as 'Valve
          // (W)'.
          if (!string.IsNullOrEmpty(item.Warning))
          {
            itemText += $" ({item.Warning})";
          }

          TreeListNode node = _itemsTreeList.AppendNode(null, parentNode);
          node.SetValue(0, itemText);
          node.Tag = item;

          string iconKey = SyncItemIconHelper.GetSyncItemIconDescription(item);

          // When the key is missing, TryGetValue leaves imageIndex at 0, the first generated icon.
          _itemsKeyToImageIndexDict.TryGetValue(iconKey, out int imageIndex);

          if (parentNode == null)
          {
            if (node.StateImageIndex == -1)
            {
              node.StateImageIndex = node.CheckState == CheckState.Checked ? (int)CheckStateIcon.Checked : (int)CheckStateIcon.Unchecked;
            }
          }
          node.StateImageIndex = imageIndex;

          // Only new, modified or deleted items keep a checkbox, checked unless the item is
          // already disabled; any other status sets HasCheckBox to false, which the draw and check
          // handlers test.
          if (item.Status == SyncStatus.New ||
              item.Status == SyncStatus.Modified ||
              item.Status == SyncStatus.Deleted)
          {
            node.CheckState = item.DisabledFromPresnc ? CheckState.Unchecked : CheckState.Checked;
          }
          else
          {
            item.HasCheckBox = false;
            node.CheckState = CheckState.Unchecked;
          }

          // Recursing with the new node as parent means the tree is not cleared again and children
          // land below this item.
          PopulateItemsTriStateTreeList(item.Items, node);
        }
      }
    }

    /// <summary>
    /// Adds the leading check column bound to SyncItemGridRow.IsChecked through
    /// repositoryItemCheckEdit and makes it the only editable column, even though the whole view is
    /// editable.
    /// </summary>
    private void SetupGrid()
    {
      GridColumn checkColumn = new GridColumn
      {
        Caption = "",
        FieldName = "IsChecked",
        Name = "checkColumn",
        Visible = true,
        Width = 30,
        VisibleIndex = 0,
        OptionsColumn =
              {
                ShowCaption = false,
                AllowSort = DefaultBoolean.False,
                AllowMove = false
              }
      };
      checkColumn.OptionsFilter.AllowFilter = false;

      _gridView.Columns.Insert(0, checkColumn);

      _gridView.OptionsBehavior.Editable = true;

      foreach (GridColumn col in _gridView.Columns)
      {
        if (col.FieldName != "IsChecked")
        {
          col.OptionsColumn.AllowEdit = false;
        }
        else
        {
          col.OptionsColumn.AllowEdit = true;
        }
      }

      // Add repository
      _gridControl.RepositoryItems.Add(repositoryItemCheckEdit);
      checkColumn.ColumnEdit = repositoryItemCheckEdit; 
    }

    /// <summary>
    /// Walks every descendant of parentNode and sets DisabledFromPresnc on fields named '*' plus
    /// fieldName whose NewValue equals targetValue ordinally and whose status is new, modified or
    /// deleted. Example: unchecking Color with target Red disables every descendant field '*Color'
    /// that targets Red.
    /// </summary>
    private void PropagateFieldStateToChildren(TreeListNode parentNode, string fieldName, string targetValue, bool disabledFromPresync)
    {
      if (parentNode == null)
        return;

      foreach (TreeListNode childNode in parentNode.Nodes)
      {
        var syncItem = childNode.Tag as SyncItem;
        if (syncItem?.Fields != null)
        {
          foreach (var field in syncItem.Fields)
          {
            bool fieldNameMatches = field.Name == $"*{fieldName}";
            bool valueMatches = string.Equals(field.NewValue, targetValue, StringComparison.Ordinal);

            if (fieldNameMatches && valueMatches && (field.Status == SyncStatus.New || field.Status == SyncStatus.Modified || field.Status == SyncStatus.Deleted))
            {
              field.DisabledFromPresnc = disabledFromPresync;
            }
          }
        }

        // Recurses into every child, including nodes whose Tag is not a SyncItem, so matches
        // further down are still reached.
        PropagateFieldStateToChildren(childNode, fieldName, targetValue, disabledFromPresync);
      }
    }

    /// <summary>
    /// Runs on a check column edit: writes the inverse of the new value to the field, mirrors it
    /// onto matching descendant fields, then recomputes the focused tree node's check state from
    /// all checkable rows.
    /// </summary>
    private void GridView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
    {
      // Only care about checkbox column
      if (e.Column.FieldName != "IsChecked")
        return;

      var gridRow = _gridView.GetRow(e.RowHandle) as SyncItemGridRow;
      if (gridRow?.OriginalField == null)
        return;

      // Only modify if the original field can actually be disabled
      if (!(gridRow.OriginalField.Status == SyncStatus.New ||
            gridRow.OriginalField.Status == SyncStatus.Modified ||
            gridRow.OriginalField.Status == SyncStatus.Deleted))
        return;

      // Reads e.Value because during CellValueChanging the row's IsChecked still holds its
      // previous value.
      bool isChecked = (bool)e.Value;
      gridRow.OriginalField.DisabledFromPresnc = !isChecked;

      if (_itemsTreeList.Visible)
      {
        if (_itemsTreeList.FocusedNode != null)
        {
          string fieldName = gridRow.OriginalField.Name;
          string targetValue = gridRow.OriginalField.NewValue;

          // Descendant field names carry a leading '*', so the name is compared without it:
          // '*Color' and 'Color' both become 'Color' here.
          if (fieldName.StartsWith("*"))
          {
            fieldName = fieldName.Substring(1);
          }

          PropagateFieldStateToChildren(_itemsTreeList.FocusedNode, fieldName, targetValue, !isChecked);
        }
      }

      if (_itemsTreeList.Visible)
      {
        // Manual Tri-State Checkbox logic

        int itemsTreeListGridViewCheckedItemsStatus = 0;

        // Bit flags: an unchecked row sets bit 1, a checked row bit 2. Example: one checked and
        // one unchecked row give 2|1 = 3 and the loop stops early; all checked gives 2; no
        // checkable rows leaves 0 and the node is left as it is.
        if (_gridControl.DataSource is List<SyncItemGridRow> datasource)
        {
          foreach (var syncItemGridRow in datasource)
          {
            if (syncItemGridRow.OriginalField.HasCheckBox ||
                syncItemGridRow.OriginalField.Status == SyncStatus.New ||
                syncItemGridRow.OriginalField.Status == SyncStatus.Modified ||
                syncItemGridRow.OriginalField.Status == SyncStatus.Deleted)
            {
              if (syncItemGridRow.OriginalField.Status == SyncStatus.New ||
                  syncItemGridRow.OriginalField.Status == SyncStatus.Modified ||
                  syncItemGridRow.OriginalField.Status == SyncStatus.Deleted)
              {
                // The edited row takes isChecked for the same reason as above; every other row
                // already holds its committed value.
                bool rowChecked = ReferenceEquals(syncItemGridRow, gridRow) ? isChecked : syncItemGridRow.IsChecked;
                itemsTreeListGridViewCheckedItemsStatus |= (rowChecked ? 2 : 1);
                // 0, 1, 2, 3 - none, unchecked, checked, indeterminate
                if (itemsTreeListGridViewCheckedItemsStatus == 3)
                {
                  break;
                }
              }

            }
          }
        }

        // A focused node without a SyncItem ends the handler here, after the field states above
        // are already written.
        var focusedSyncItem = _itemsTreeList.FocusedNode?.Tag as SyncItem;
        if (focusedSyncItem == null)
        {
          return;
        }

        switch (itemsTreeListGridViewCheckedItemsStatus)
        {
          case 1:
            focusedSyncItem.DisabledFromPresnc = true;
            _itemsTreeList.FocusedNode.CheckState = CheckState.Unchecked;
            break;
          case 2:
            focusedSyncItem.DisabledFromPresnc = false;
            _itemsTreeList.FocusedNode.CheckState = CheckState.Checked;
            break;
          // Indeterminate keeps the item enabled but leaves the node's CheckState untouched here.
          case 3:
            focusedSyncItem.DisabledFromPresnc = false;
            break;
          default:
            break;
        }

        // The icon key depends on the item's state, so the node image is refreshed after
        // DisabledFromPresnc changes; an unknown key keeps the old image.
        string iconKey = SyncItemIconHelper.GetSyncItemIconDescription(focusedSyncItem);

        if (_itemsKeyToImageIndexDict.TryGetValue(iconKey, out int newImageIndex))
        {
          _itemsTreeList.FocusedNode.StateImageIndex = newImageIndex;
        }
      }
    }

    #region Tri State

    /// <summary>
    /// Pushes a checked or unchecked node state down to all descendants that carry a SyncItem:
    /// their changed fields follow it, and where the child has a checkbox its CheckState,
    /// DisabledFromPresnc and icon follow it too. An indeterminate node or one without a SyncItem
    /// stops the walk.
    /// </summary>
    private void PropagateCheckStateToChildren(TreeListNode node)
    {
      if (node == null)
        return;

      if (!(node.Tag is SyncItem))
        return;

      CheckState state = node.CheckState;
      if (state == CheckState.Indeterminate)
        return;

      bool isChecked = (state == CheckState.Checked);

      foreach (TreeListNode child in node.Nodes)
      {
        var childSyncItem = child.Tag as SyncItem;
        if (childSyncItem != null)
        {
          if (childSyncItem.Fields != null)
          {
            foreach (var field in childSyncItem.Fields)
            {
              if (field.Status == SyncStatus.New ||
                  field.Status == SyncStatus.Modified ||
                  field.Status == SyncStatus.Deleted)
              {
                field.DisabledFromPresnc = !isChecked;
              }
            }
          }

          if (childSyncItem.HasCheckBox)
          {
            child.CheckState = state;
            childSyncItem.DisabledFromPresnc = !isChecked;
            string iconKey = SyncItemIconHelper.GetSyncItemIconDescription(childSyncItem);

            if (_itemsKeyToImageIndexDict.TryGetValue(iconKey, out int newImageIndex))
            {
              child.StateImageIndex = newImageIndex;
            }
          }

          // Recursion continues through children without a checkbox, so their checkable
          // descendants still follow the ancestor.
          PropagateCheckStateToChildren(child);
        }
      }
    }

    /// <summary>
    /// Recomputes an ancestor's state from its checkbox children and climbs further only when that
    /// state changed. Example: children Checked and Unchecked give Indeterminate and keep the item
    /// enabled; all Unchecked, or no checkable children at all, give Unchecked and disable it.
    /// </summary>
    private void UpdateParentNodeState(TreeListNode parentNode)
    {
      if (parentNode == null)
        return;

      SyncItem currentSyncItem = parentNode.Tag as SyncItem;

      // parent node has no sync item with checkbox, e.g: PlantGroup - continue with its parent
      if (currentSyncItem == null || currentSyncItem.HasCheckBox == false)
      {
        UpdateParentNodeState(parentNode.ParentNode);
        return;
      }

      bool anyChecked = false;
      bool anyUnchecked = false;

      foreach (TreeListNode child in parentNode.Nodes)
      {
        SyncItem childSyncItem = child.Tag as SyncItem;

        if (childSyncItem != null && childSyncItem.HasCheckBox)
        {
          if (child.CheckState == CheckState.Checked)
          {
            anyChecked = true;
          }
          else if (child.CheckState == CheckState.Unchecked)
          {
            anyUnchecked = true;
          }
          else if (child.CheckState == CheckState.Indeterminate)
          {
            // If a child's state is indeterminate, we mark the parent as indeterminate.
            anyChecked = anyUnchecked = true;
            break;
          }
        }
        if (anyChecked && anyUnchecked)
          break;
      }

      CheckState newState;
      if (anyChecked && anyUnchecked)
      {
        newState = CheckState.Indeterminate;
        currentSyncItem.DisabledFromPresnc = false;
      }
      else if (anyChecked)
      {
        newState = CheckState.Checked;
        currentSyncItem.DisabledFromPresnc = false;
      }
      else
      {
        newState = CheckState.Unchecked;
        currentSyncItem.DisabledFromPresnc = true;
      }

      // Stopping when nothing changed ends the upward walk early; a changed state also refreshes
      // the icon and moves one level up.
      if (parentNode.CheckState != newState)
      {
        parentNode.CheckState = newState;
        string iconKey = SyncItemIconHelper.GetSyncItemIconDescription(currentSyncItem);


        if (_itemsKeyToImageIndexDict.TryGetValue(iconKey, out int index))
        {
          parentNode.StateImageIndex = index;
        }

        UpdateParentNodeState(parentNode.ParentNode);
      }
    }
    #endregion Tri State

    /// <summary>
    /// Fills the field grid for one SyncItem; a null item or one without fields collapses the items
    /// tree panel and leaves the grid empty. Exceptions are logged and not rethrown, so the form
    /// stays usable after a bad item.
    /// </summary>
    private void PopulateCheckboxListView(SyncItem parentItem)
    {
      try
      {
        // Clear existing data first to prevent "Unknown property" errors
        _gridControl.DataSource = null;

        if (parentItem == null)
        {
          _subSplitContainer.Panel1Collapsed = true;
          return;
        }

        ReadOnlyCollection<SyncItemField> fields = parentItem.Fields;

        if (fields == null)
        {
          _subSplitContainer.Panel1Collapsed = true;
          return;
        }

        var gridData = new List<SyncItemGridRow>();

        foreach (SyncItemField field in fields)
        {
          // Unchanged fields are skipped unless _showAll; a skipped field also hides its
          // sub-fields.
          if (_showAll || field.Status != SyncStatus.Unchanged)
          {
            // Add main field
            AddFieldToGridData(field, parentItem, null, gridData);

            // Add sub-fields with proper indentation
            if (field.SubFields.Count > 0)
            {
              int subFieldIndex = 1;
              foreach (SyncItemField subField in field.SubFields)
              {
                // Sub-fields never get a checkbox; their rows follow the main field.
                subField.HasCheckBox = false;
                // Example with three sub-fields: indexes 1 and 2 are below the count of 3 and get
                // '├ ', index 3 gets '└ '. These prefixes are what later handlers test to
                // recognise sub-field rows.
                string prefix = subFieldIndex++ < field.SubFields.Count ? "├ " : "└ ";
                AddFieldToGridData(subField, parentItem, prefix, gridData);
              }
            }
          }
        }

        // Assigned as a List<SyncItemGridRow>; the check handlers pattern-match on this exact type
        // when they read the DataSource back.
        _gridControl.DataSource = gridData;
        _gridView.RefreshData();
      }
      catch (Exception ex)
      {
        Log.Error("Error populating grid data", ex);
      }
    }

    /// <summary>
    /// Builds one grid row; a non-null indentationChar is prefixed to the field name, and a
    /// warning, when present, replaces the remark text.
    /// </summary>
    private static void AddFieldToGridData(SyncItemField field, SyncItem parentItem, string indentationChar, List<SyncItemGridRow> gridData)
    {
      var fieldName = indentationChar != null ? indentationChar + field.Name : field.Name;

      var row = new SyncItemGridRow
      {
        IsChecked = !field.DisabledFromPresnc,
        Field = fieldName,
        ActualValue = field.ActualValue,
        TargetValue = field.NewValue,
        Remark = !string.IsNullOrEmpty(field.Warning) ? field.Warning : field.Remark,
        OriginalField = field,
      };
      gridData.Add(row);
    }

    /// <summary>
    /// Adds a compare entry to a row's context menu when a project is selected, the row has a
    /// value, and at least one resolved file exists. With a RelPath both sides use it; otherwise
    /// ActualValue is a path in the target project and TargetValue a path in the source project.
    /// </summary>
    private void OnGridView_PopupMenuShowing(object sender, DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventArgs e)
    {
      if (e.MenuType != GridMenuType.Row)
        return;

      var view = sender as GridView;
      var hitInfo = view.CalcHitInfo(e.Point);

      if (!hitInfo.InRow)
        return;

      // Focusing the right-clicked row first makes the menu act on the row under the cursor.
      view.FocusedRowHandle = hitInfo.RowHandle;
      var row = view.GetRow(hitInfo.RowHandle) as SyncItemGridRow;

      if (row?.OriginalField == null || _currentProjectResult == null)
        return;

      if (string.IsNullOrEmpty(row.ActualValue) && string.IsNullOrEmpty(row.TargetValue))
        return;

      string targetPath;
      string sourcePath;
      if (!string.IsNullOrEmpty(row.OriginalField.RelPath))
      {
        targetPath = Path.Combine(_currentProjectResult.TargetProjectPath, row.OriginalField.RelPath ?? "");
        sourcePath = Path.Combine(_currentProjectResult.SourceProjectPath, row.OriginalField.RelPath ?? "");
      }
      else
      {
        targetPath = Path.Combine(_currentProjectResult.TargetProjectPath, row.ActualValue ?? "");
        sourcePath = Path.Combine(_currentProjectResult.SourceProjectPath, row.TargetValue ?? "");
      }

      if (File.Exists(targetPath) || File.Exists(sourcePath))
      {
        DXMenuItem compareMenuItem = new(Resources.PlantToolsResources.SyncCompare);
        compareMenuItem.Click += OnCompareMenuItem_Click;
        compareMenuItem.Tag = row;
        // The entry still appears when no compare tool is found, but disabled.
        compareMenuItem.Enabled = FileComparer.DoesCompareToolExist(Manager.Instance.Settings.CompareAppCommandLine);
        e.Menu.Items.Add(compareMenuItem);
      }
    }

    /// <summary>
    /// Resolves the same two paths as the menu builder and opens the compare tool with the source
    /// file first and the target file second.
    /// </summary>
    private void OnCompareMenuItem_Click(object sender, EventArgs e)
    {
      var item = sender as DXMenuItem;
      var row = item?.Tag as SyncItemGridRow;

      if (row != null && _currentProjectResult != null)
      {
        string sourceFile;
        string filePathInTargetProject;
        if (!string.IsNullOrEmpty(row.OriginalField.RelPath))
        {
          sourceFile = Path.Combine(_currentProjectResult.SourceProjectPath, row.OriginalField.RelPath);
          filePathInTargetProject = Path.Combine(_currentProjectResult.TargetProjectPath, row.OriginalField.RelPath);
        }
        else
        {
          sourceFile = Path.Combine(_currentProjectResult.SourceProjectPath, row.TargetValue ?? "");
          filePathInTargetProject = Path.Combine(_currentProjectResult.TargetProjectPath, row.ActualValue ?? "");
        }

        FileComparer.Launch(sourceFile, filePathInTargetProject, Manager.Instance.Settings.CompareAppCommandLine);
      }
    }

    /// <summary>
    /// Blocks editing the check cell of sub-field rows, recognised by their tree prefix.
    /// </summary>
    private void GridView_ShowingEditor(object sender, CancelEventArgs e)
    {
      var view = sender as GridView;
      if (view?.FocusedColumn?.FieldName == "IsChecked")
      {
        var row = view.GetRow(view.FocusedRowHandle) as SyncItemGridRow;
        if (row != null)
        {
          if (row.Field.StartsWith("└") || row.Field.StartsWith("├"))
          {
            e.Cancel = true;
          }
        }
      }
    }

    /// <summary>
    /// Leaves the check cell of sub-field rows blank, and for main field rows draws a 16x16 status
    /// icon before the name.
    /// </summary>
    private void GridView_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
    {
      var row = _gridView.GetRow(e.RowHandle) as SyncItemGridRow;
      if (row == null)
        return;

      if (e.Column.FieldName == "IsChecked")
      {
        if (row.Field.StartsWith("└") || row.Field.StartsWith("├"))
        {
          e.Handled = true;
        }
      }
      else if (e.Column.FieldName == "Field" && row.OriginalField != null)  // Only draw icons for Field names with SyncItemField
      {
        if (row.Field.StartsWith("└") || row.Field.StartsWith("├"))
        {
          return;
        }

        Image statusImage = null;
        // One icon per status, each with a warning variant; any other status gets the plain
        // warning icon only if it has warnings, otherwise the default drawing is used.
        switch (row.OriginalField.Status)
        {
          case SyncStatus.Deleted:
            statusImage = row.OriginalField.HasWarnings ? Resources.PlantToolsResources.DeletedWarningBmp : Resources.PlantToolsResources.DeletedBmp;
            break;
          case SyncStatus.New:
            statusImage = row.OriginalField.HasWarnings ? Resources.PlantToolsResources.NewWarningBmp : Resources.PlantToolsResources.NewBmp;
            break;
          case SyncStatus.Modified:
            statusImage = row.OriginalField.HasWarnings ? Resources.PlantToolsResources.ModifiedWarningBmp : Resources.PlantToolsResources.ModifiedBmp;
            break;
          default:
            if (row.OriginalField.HasWarnings)
            {
              statusImage = Resources.PlantToolsResources.WarningBmp;
            }
            break;
        }

        if (statusImage != null)
        {
          // Calculate image position
          Rectangle imageRect = new Rectangle(e.Bounds.Location, new Size(16, 16));
          // Centres the icon vertically: a 20 px row gives an offset of (20 - 16) / 2 = 2.
          imageRect.Y += (e.Bounds.Height - imageRect.Height) / 2;

          // Draw the image
          e.Graphics.DrawImage(statusImage, imageRect);

          // Adjust text position to accommodate image
          Rectangle textRect = e.Bounds;
          // The text starts 20 px further right, the icon width plus 4.
          textRect.X += imageRect.Width + 4;  // Add some padding
          textRect.Width -= (imageRect.Width + 4);

          // Draw the text
          e.Graphics.DrawString(
              row.Field,
              e.Appearance.Font,
              e.Appearance.GetForeBrush(e.Cache),
              textRect,
              e.Appearance.GetStringFormat()
          );

          e.Handled = true;
        }
      }
    }

    /// <summary>
    /// Draws each project tree cell by hand: the status icon, a fixed 20 px step, then for root
    /// nodes a project icon and another 20 px, then the name in the remaining width. The first step
    /// is taken even without a status icon, so names stay aligned.
    /// </summary>
    private void OnProjectsTreeListCustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      int x = e.Bounds.X;
      if (e.Node.StateImageIndex >= 0)
      {
        var img = _projectsTreeListImages.Images[e.Node.StateImageIndex];
        Rectangle imgRect = new Rectangle(
            x,
            e.Bounds.Y + (e.Bounds.Height - 16) / 2,
            16,
            16
        );
        e.Graphics.DrawImage(img, imgRect);
      }
      x += 16;
      x += 4; // shift PRG icon a little right

      // ONY FOR TOP NODE
      if (e.Node.ParentNode == null)
      {
        var projectResult = e.Node.Tag as ProjectPresyncResult;

        if (projectResult != null)
        {
          var projImg = ProjectIconHelper.GetProjectImage(projectResult.TargetProjectName);

          if (projImg != null)
          {
            Rectangle projImgRect = new Rectangle(
                x,
                e.Bounds.Y + (e.Bounds.Height - 16) / 2,
                16,
                16
            );
            e.Graphics.DrawImage(projImg, projImgRect);
            x += 16;
            x += 4;
          }
        }
      }

      Rectangle textRect = new Rectangle(x,
                               e.Bounds.Y,
                               e.Bounds.Width - (x - e.Bounds.X),
                               e.Bounds.Height);

      // Handled suppresses the default drawing so the text is not painted twice.
      e.Appearance.DrawString(e.Cache, e.Node[0].ToString(), textRect);
      e.Handled = true;
    }

    /// <summary>
    /// Finds the root project for the compare menu, then chooses what the right side shows. A
    /// project node clears the grid and shows its error if any; a category node fills either the
    /// items tree or the grid from its first item, then shows its exception if any; any other node
    /// clears everything.
    /// </summary>
    private void OnProjectsTreeList_AfterSelect(object sender, FocusedNodeChangedEventArgs e)
    {
      _currentProjectResult = null;

      if (e.Node == null)
        return;

      // Walks up to the root, so a category node deep in the tree still resolves its project.
      TreeListNode rootNode = e.Node;
      while (rootNode.ParentNode != null)
      {
        rootNode = rootNode.ParentNode;
      }

      var rootProjectResult = rootNode.Tag as ProjectPresyncResult;
      if (rootProjectResult != null)
      {
        _currentProjectResult = rootProjectResult;
      }

      if (e.Node.Tag is ProjectPresyncResult projRes)
      {
        PopulateCheckboxListView(null);

        if (projRes.IsErrorState)
        {
          _gridControl.Hide();
          _errorGridControl.BringToFront();
          _errorGridControl.Show();
          _errorGridControl.DataSource = new List<ErrorGridRow>
            {
              new ErrorGridRow
              {
                Error = projRes.ErrorDescription
              },
            };
        }
        else
        {
          _errorGridControl.Hide();
          _gridControl.BringToFront();
          _gridControl.Show();
        }
      }
      else if (e.Node.Tag is SyncCategoryBase sci)
      {
        if (sci.IsHierarchical)
        {
          // PopulateCheckboxListView(null) collapses Panel1, so it must run before the panel is
          // reopened; _refreshItemList stays false until the tree is rebuilt so the rebuild's
          // checks and focus changes do not touch models or the grid.
          _refreshItemList = false;
          PopulateCheckboxListView(null);
          _subSplitContainer.Panel1Collapsed = false;
          _itemsTreeList.BringToFront();
          PopulateItemsTriStateTreeList(sci.SyncItems, null);
          _itemsTreeList.Refresh();
          _refreshItemList = true;

          // Setting focus to null and back raises FocusedNodeChanged, so the grid is filled for
          // the current node now that _refreshItemList is true again.
          var node = _itemsTreeList.FocusedNode;
          _itemsTreeList.FocusedNode = null;
          _itemsTreeList.FocusedNode = node;
        }
        else
        {
          _subSplitContainer.Panel1Collapsed = true;
          // A flat category shows only its first SyncItem, in the grid.
          if (sci.SyncItems.Count > 0)
          {
            PopulateCheckboxListView(sci.SyncItems[0]);
          }
          else
          {
            PopulateCheckboxListView(null);
          }
        }

        if (sci.IsException)
        {
          _gridControl.Hide();
          _errorGridControl.BringToFront();
          _errorGridControl.Show();
          _errorGridControl.DataSource = new List<ErrorGridRow>
            {
              new ErrorGridRow
              {
                Error = sci.ExceptionMessage
              },
            };
        }
        else
        {
          _errorGridControl.Hide();
          _gridControl.BringToFront();
          _gridControl.Show();
        }
      }
      else
      {
        PopulateCheckboxListView(null);
        _subSplitContainer.Panel1Collapsed = true;
        PopulateItemsTriStateTreeList(null, null);
        var node = _itemsTreeList.FocusedNode;
        _itemsTreeList.FocusedNode = null;
        _itemsTreeList.FocusedNode = node;
      }
    }

    /// <summary>
    /// Nodes without a SyncItem or without a checkbox get their checkbox drawn in the disabled
    /// state.
    /// </summary>
    private void OnItemsTreeList_CustomDrawNodeCheckBox(object sender, CustomDrawNodeCheckBoxEventArgs e)
    {
      SyncItem syncItem = e.Node.Tag as SyncItem;
      if (syncItem == null || syncItem.HasCheckBox == false)
      {
        e.ObjectArgs.State = DevExpress.Utils.Drawing.ObjectState.Disabled;
        e.Handled = true;
      }
    }

    /// <summary>
    /// Order must match the images added to _projectsTreeListImages in the constructor, since the
    /// values are cast to indexes.
    /// </summary>
    enum SyncItemTreeListIcon
    {
      DefaultIcon,
      DisabledIcon,
      WarningIcon,
      WarningDisabledIcon,
      ErrorIcon
    };

    /// <summary>
    /// Used here only as the index set on top-level items tree nodes that have no state image yet.
    /// </summary>
    enum CheckStateIcon
    {
      Unchecked,
      Checked,
      Indeterminate
    };

    /// <summary>
    /// After the user changes a node's check: writes the state to the item and its changed fields,
    /// refreshes the icon, pushes it down to children, recomputes ancestors, then syncs the grid's
    /// check column. Nodes without a checkbox, and any change while _refreshItemList is cleared,
    /// are ignored.
    /// </summary>
    private void OnItemsTreeList_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
    {
      if (_refreshItemList == false)
        return;

      SyncItem syncModel = e.Node.Tag as SyncItem;
      if (syncModel == null || syncModel.HasCheckBox == false)
      {
        return;
      }

      CheckState state = e.Node.CheckState;

      // An indeterminate state changes no model and is not pushed down; only the ancestors are
      // recomputed.
      if (state != CheckState.Indeterminate)
      {
        syncModel.DisabledFromPresnc = !(state == CheckState.Checked);

        if (syncModel.Fields != null)
        {
          foreach (var field in syncModel.Fields)
          {
            if (field.Status == SyncStatus.New ||
                field.Status == SyncStatus.Modified ||
                field.Status == SyncStatus.Deleted)
            {
              field.DisabledFromPresnc = syncModel.DisabledFromPresnc;
            }
          }
        }

        string iconKey = SyncItemIconHelper.GetSyncItemIconDescription(syncModel);

        if (_itemsKeyToImageIndexDict.TryGetValue(iconKey, out int newImageIndex))
        {
          e.Node.StateImageIndex = newImageIndex;
        }

        PropagateCheckStateToChildren(e.Node);

      }

      UpdateParentNodeState(e.Node.ParentNode);

      // Update the row data in the grid
      if (_gridControl.DataSource == null)
        return;

      // Sub-field rows are skipped, and rows with a new, modified or deleted field take their
      // check value from the field, which the steps above may have changed.
      if (_gridControl.DataSource is not List<SyncItemGridRow> gridData)
        return;

      foreach (var row in gridData)
      {
        if (row.Field.StartsWith("└") || row.Field.StartsWith("├"))
          continue;

        if (row.OriginalField.Status == SyncStatus.New ||
            row.OriginalField.Status == SyncStatus.Modified ||
            row.OriginalField.Status == SyncStatus.Deleted)
        {
          row.IsChecked = !row.OriginalField.DisabledFromPresnc;
        }
      }

      _gridView.RefreshData();

    }

    /// <summary>
    /// Closes with OK only when Manager.Instance.Synchronize reports success; otherwise the form
    /// stays open.
    /// </summary>
    private void OnCommitBtn_Click(object sender, EventArgs e)
    {
      if (Manager.Instance.Synchronize())
      {
        DialogResult = DialogResult.OK;
        Close();
      }
    }

    private void OnCancelBtn_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Wired to the button's Click. Flips the filter, clears the right side and rebuilds the
    /// project tree; the items tree and grid are filled again once a node is focused.
    /// </summary>
    private void OnShowHideSyncItemsChkBox_CheckedChanged(object sender, EventArgs e)
    {
      _showAll = !_showAll;

      _showHideNoChangeItemsButton.Text = _showAll
        ? Resources.PlantToolsResources.Btn_PresyncShowChanges_ShowOnlyChanges
        : Resources.PlantToolsResources.Btn_PresyncShowChanges_ShowAll;

      // Clear the item list (_gridControl) first by calling PopulateCheckboxListView with null
      _subSplitContainer.Panel1Collapsed = true;
      PopulateCheckboxListView(null);

      PopulateProjectsTreeList();

    }

    /// <summary>
    /// Saves the window settings loaded in the constructor, under the same alias.
    /// </summary>
    private void OnPreSyncForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      RegistrySettings.SaveFormSettings(Resources.PlantToolsResources.ApplicationPS_Name, PreSyncFormAlias, this);
    }

    private void OnPresyncForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      ShowHelp();
    }

    private void OnPresyncForm_HelpButtonClicked(object sender, CancelEventArgs e)
    {
      ShowHelp();
    }

    /// <summary>
    /// Tries the help viewer first and, if it throws, starts a process on the help source; a second
    /// failure is swallowed so help never brings the form down.
    /// </summary>
    private void ShowHelp()
    {
      string helpSource = Resources.PlantToolsResources.PSPresyncForm_HelpSource;
      try
      {
        HelpViewer.ShowHelp(helpSource);
      }
      catch (Exception)
      {
        try
        {
          System.Diagnostics.Process.Start(helpSource);
        }
        catch (Exception)
        {
          // discard this error, we could not start the help document
        }
      }
    }

    /// <summary>
    /// Fills the grid for the focused item only while _refreshItemList is set; during programmatic
    /// rebuilds it does nothing.
    /// </summary>
    private void OnItemsTreeList_AfterSelect(object sender, FocusedNodeChangedEventArgs e)
    {
      if (e.Node == null)
        return;

      if (_refreshItemList)
        PopulateCheckboxListView(e?.Node?.Tag as SyncItem);
    }

    #region Dispose

    /// <summary>
    /// Unsubscribes the static language event before releasing the designer components.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
      }
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Dispose

    #region Windows Form Designer generated code

    /// <summary>
    /// Creates and wires the controls. Both grids are docked to fill Panel2 of the sub splitter,
    /// with Hide, Show and BringToFront deciding which one is visible; the grid's
    /// CellValueChanging, ShowingEditor and CustomDrawCell and the items tree's check and focus
    /// events are hooked here.
    /// </summary>
    private void InitializeComponent()
    {
      _commitBtn = new DevExpress.XtraEditors.SimpleButton();
      _cancelBtn = new DevExpress.XtraEditors.SimpleButton();
      _showHideNoChangeItemsButton = new DevExpress.XtraEditors.SimpleButton();
      _mainSplitContainer = new DBufferedSplitContainer();
      _projectsTreeList = new DevExpress.XtraTreeList.TreeList();
      _subSplitContainer = new DBufferedSplitContainer();
      _itemsTreeList = new DevExpress.XtraTreeList.TreeList();
      _gridControl = new DevExpress.XtraGrid.GridControl();
      _gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
      _errorGridControl = new DevExpress.XtraGrid.GridControl();
      _errorGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
      repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      _mainSplitContainer.Panel1.SuspendLayout();
      _mainSplitContainer.Panel2.SuspendLayout();
      _mainSplitContainer.SuspendLayout();
      _subSplitContainer.Panel1.SuspendLayout();
      _subSplitContainer.Panel2.SuspendLayout();
      _subSplitContainer.SuspendLayout();
      SuspendLayout();
      // 
      // _commitBtn
      // 
      _commitBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _commitBtn.AutoSize = false;
      _commitBtn.Location = new Point(920, 431);
      _commitBtn.Name = "_commitBtn";
      _commitBtn.Size = new Size(150, 23);
      _commitBtn.TabIndex = 4;
      _commitBtn.Text = "Commit changes";
      _commitBtn.Click += OnCommitBtn_Click;
      // 
      // _cancelBtn
      // 
      _cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _cancelBtn.AutoSize = false;
      _cancelBtn.Location = new Point(1076, 431);
      _cancelBtn.Name = "_cancelBtn";
      _cancelBtn.Size = new Size(150, 23);
      _cancelBtn.TabIndex = 5;
      _cancelBtn.Text = "Cancel";
      _cancelBtn.Click += OnCancelBtn_Click;
      // 
      // _showHideNoChangeItemsButton
      // 
      _showHideNoChangeItemsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      _showHideNoChangeItemsButton.AutoSize = false;
      _showHideNoChangeItemsButton.Location = new Point(20, 431);
      _showHideNoChangeItemsButton.Name = "_showHideNoChangeItemsButton";
      _showHideNoChangeItemsButton.Size = new Size(150, 23);
      _showHideNoChangeItemsButton.TabIndex = 6;
      _showHideNoChangeItemsButton.Text = "Show only changes";
      _showHideNoChangeItemsButton.Click += OnShowHideSyncItemsChkBox_CheckedChanged;
      // 
      // _mainSplitContainer
      // 
      _mainSplitContainer.BackColor = Color.Transparent;
      _mainSplitContainer.Dock = DockStyle.Fill;
      _mainSplitContainer.Location = new Point(20, 20);
      _mainSplitContainer.Name = "_mainSplitContainer";
      // 
      // _mainSplitContainer.Panel1
      // 
      _mainSplitContainer.Panel1.Controls.Add(_projectsTreeList);
      // 
      // _mainSplitContainer.Panel2
      // 
      _mainSplitContainer.Panel2.Controls.Add(_subSplitContainer);
      _mainSplitContainer.Size = new Size(1206, 402);
      _mainSplitContainer.SplitterDistance = 271;
      _mainSplitContainer.TabIndex = 3;
      // 
      // _projectsTreeList
      // 
      _projectsTreeList.Dock = DockStyle.Fill;
      _projectsTreeList.Location = new Point(0, 0);
      _projectsTreeList.Name = "_projectsTreeList";
      _projectsTreeList.Size = new Size(271, 402);
      _projectsTreeList.TabIndex = 1;
      _projectsTreeList.OptionsBehavior.Editable = false;
      _projectsTreeList.OptionsMenu.ShowExpandCollapseItems = false;
      _projectsTreeList.OptionsFilter.ExpandNodesOnFiltering = true;
      _projectsTreeList.OptionsFind.AlwaysVisible = true;
      _projectsTreeList.OptionsFind.ShowFindButton = false;
      _projectsTreeList.ViewStyle = TreeListViewStyle.TreeList;
      _projectsTreeList.FocusedNodeChanged += OnProjectsTreeList_AfterSelect;
      // 
      // _subSplitContainer
      // 
      _subSplitContainer.Dock = DockStyle.Fill;
      _subSplitContainer.Location = new Point(0, 0);
      _subSplitContainer.Name = "_subSplitContainer";
      // 
      // _subSplitContainer.Panel1
      // 
      _subSplitContainer.Panel1.Controls.Add(_itemsTreeList);
      // 
      // _subSplitContainer.Panel2
      // 
      _subSplitContainer.Panel2.Controls.Add(_gridControl);
      _subSplitContainer.Panel2.Controls.Add(_errorGridControl);
      _subSplitContainer.Size = new Size(931, 402);
      _subSplitContainer.SplitterDistance = 249;
      _subSplitContainer.TabIndex = 0;
      // 
      // _itemsTreeList
      // 
      _itemsTreeList.Dock = DockStyle.Fill;
      _itemsTreeList.Location = new Point(0, 0);
      _itemsTreeList.Name = "_itemsTreeList";
      _itemsTreeList.Size = new Size(249, 402);
      _itemsTreeList.TabIndex = 3;
      _itemsTreeList.OptionsBehavior.Editable = false;
      _itemsTreeList.OptionsView.ShowCheckBoxes = true;
      _itemsTreeList.OptionsMenu.ShowExpandCollapseItems = false;
      _itemsTreeList.OptionsFilter.ExpandNodesOnFiltering = true;
      _itemsTreeList.OptionsFind.AlwaysVisible = true;
      _itemsTreeList.OptionsFind.ShowFindButton = false;
      _itemsTreeList.ViewStyle = TreeListViewStyle.TreeList;
      _itemsTreeList.FocusedNodeChanged += OnItemsTreeList_AfterSelect;
      _itemsTreeList.CustomDrawNodeCheckBox += OnItemsTreeList_CustomDrawNodeCheckBox;
      _itemsTreeList.AfterCheckNode += OnItemsTreeList_AfterCheckNode;
      // 
      // _gridControl
      // 
      _gridControl.Dock = DockStyle.Fill;
      _gridControl.Location = new Point(0, 0);
      _gridControl.MainView = _gridView;
      _gridControl.Name = "_gridControl";
      _gridControl.Size = new Size(678, 402);
      _gridControl.TabIndex = 2;
      _gridControl.ViewCollection.AddRange(new BaseView[] { _gridView });
      // 
      // _gridView
      // 
      _gridView.GridControl = _gridControl;
      _gridView.Name = "_gridView";
      _gridView.OptionsView.ShowGroupPanel = false;
      _gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      _gridView.OptionsSelection.MultiSelect = true;
      _gridView.OptionsView.ShowIndicator = false;
      _gridView.OptionsFind.AlwaysVisible = true;
      _gridView.OptionsFind.ShowCloseButton = false;
      _gridView.OptionsFind.ShowFindButton = false;
      _gridView.OptionsCustomization.AllowColumnMoving = false;
      _gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      _gridView.OptionsCustomization.AllowSort = true;
      _gridView.OptionsCustomization.AllowFilter = true;
      _gridView.OptionsCustomization.AllowGroup = false;
      _gridView.OptionsMenu.EnableColumnMenu = true;
      _gridView.CustomDrawCell += GridView_CustomDrawCell;
      _gridView.ShowingEditor += GridView_ShowingEditor;
      _gridView.CellValueChanging += GridView_CellValueChanging;
      // 
      // fieldColumn
      // 
      var fieldColumn = new GridColumn();
      fieldColumn.Caption = "Field";
      fieldColumn.FieldName = "Field";
      fieldColumn.Name = "fieldColumn";
      fieldColumn.Visible = true;
      fieldColumn.Width = 111;
      // 
      // actualValueColumn
      // 
      var actualValueColumn = new GridColumn();
      actualValueColumn.Caption = "Actual Value";
      actualValueColumn.FieldName = "ActualValue";
      actualValueColumn.Name = "actualValueColumn";
      actualValueColumn.Visible = true;
      actualValueColumn.Width = 159;
      // 
      // targetValueColumn
      // 
      var targetValueColumn = new GridColumn();
      targetValueColumn.Caption = "Target Value";
      targetValueColumn.FieldName = "TargetValue";
      targetValueColumn.Name = "targetValueColumn";
      targetValueColumn.Visible = true;
      targetValueColumn.Width = 168;
      // 
      // remarkColumn
      // 
      var remarkColumn = new GridColumn();
      remarkColumn.Caption = "Remark";
      remarkColumn.FieldName = "Remark";
      remarkColumn.Name = "remarkColumn";
      remarkColumn.Visible = true;
      remarkColumn.Width = 150;

      // Add columns
      _gridView.Columns.AddRange(new GridColumn[] {
    fieldColumn,
    actualValueColumn,
    targetValueColumn,
    remarkColumn
});
      // 
      // _errorGridControl
      // 
      _errorGridControl.Dock = DockStyle.Fill;
      _errorGridControl.Location = new Point(0, 0);
      _errorGridControl.MainView = _errorGridView;
      _errorGridControl.Name = "_errorGridControl";
      _errorGridControl.Size = new Size(678, 402);
      _errorGridControl.TabIndex = 1;
      _errorGridControl.ViewCollection.AddRange(new BaseView[] { _errorGridView });
      // 
      // _errorGridView
      // 
      _errorGridView.GridControl = _errorGridControl;
      _errorGridView.Name = "_errorGridView";
      _errorGridView.OptionsView.ShowGroupPanel = false;
      _errorGridView.OptionsView.ShowIndicator = false;
      _errorGridView.OptionsBehavior.Editable = false;
      _errorGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      _errorGridView.OptionsMenu.EnableColumnMenu = false;
      _errorGridView.OptionsFind.AlwaysVisible = true;
      _errorGridView.OptionsFind.ShowCloseButton = false;
      _errorGridView.OptionsFind.ShowFindButton = false;

      var errorColumn = new DevExpress.XtraGrid.Columns.GridColumn
      {
        Caption = "Error",
        FieldName = "Error",
        Name = "errorColumn",
        Visible = true,
        OptionsColumn =
        {
          AllowEdit = false,
          AllowMove = false,
          AllowSort = DevExpress.Utils.DefaultBoolean.False
        }
      };

      _errorGridView.Columns.Add(errorColumn);
      // 
      // PresyncForm
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      BackgroundImageLayout = ImageLayout.Stretch;
      CancelButton = _cancelBtn;
      ClientSize = new Size(1246, 462);
      Controls.Add(_showHideNoChangeItemsButton);
      Controls.Add(_cancelBtn);
      Controls.Add(_commitBtn);
      Controls.Add(_mainSplitContainer);
      DoubleBuffered = true;
      HelpButton = true;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "PresyncForm";
      Padding = new Padding(20, 20, 20, 40);
      ShowIcon = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      Text = "Pre Synchronization Data";
      FormClosing += this.OnPreSyncForm_FormClosing;
      HelpRequested += this.OnPresyncForm_HelpRequested;
      HelpButtonClicked += this.OnPresyncForm_HelpButtonClicked;
      _mainSplitContainer.Panel1.ResumeLayout(false);
      _mainSplitContainer.Panel2.ResumeLayout(false);
      _mainSplitContainer.ResumeLayout(false);
      _subSplitContainer.Panel1.ResumeLayout(false);
      _subSplitContainer.Panel2.ResumeLayout(false);
      _subSplitContainer.ResumeLayout(false);
      ResumeLayout(false);
      PerformLayout();
    }

    #endregion Windows Form Designer generated code
  }
}
