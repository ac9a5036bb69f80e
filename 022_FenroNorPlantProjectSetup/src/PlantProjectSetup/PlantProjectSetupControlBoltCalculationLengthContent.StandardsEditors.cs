/*
 * Event handlers and helpers for the tree of bolt length part types and their standards, with each
 * tree node's Tag holding the model object it shows. Editor handlers write the edited value
 * straight into the selected model object, store any validation message on that object, and then
 * usually call UpdateTreeData and RaiseNotifyHasChangesEvent so the tree redraws and the form is
 * marked as changed. The add and copy actions create new standards with names that are not yet in
 * the global name list, select them, and mark them as freshly added. Tree events keep the
 * expanded-node Guid list and the cached multi-selection in step, show the context menu, and
 * decide which drag effects a drop target allows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Application;
using DevExpress.XtraBars;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltLengthStandards;
using ErrorType = DevExpress.XtraEditors.DXErrorProvider.ErrorType;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
  public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
  {
    /// <summary>
    /// Validation never sets e.Cancel, so focus can always leave the editor. Any problem is stored
    /// in PartTypeErrorText, and OnStandards_CustomDrawNodeCell draws it as an error icon after
    /// UpdateTreeData.
    /// </summary>
    private void OnStandardsPartTypeEdit_Validating(object textEdit, CancelEventArgs e)
    {
      TextEdit partTypeEdit = textEdit as TextEdit;
      BoltLengthStandardsPartType partType = SelectedTreeData as BoltLengthStandardsPartType;
      // The name is assigned before the duplicate check, so this part type counts itself. For
      // example, two part types both named "Nut" give a count of 2, which marks this one as a
      // duplicate, and the match ignores case under the current culture.
      partType.Name = partTypeEdit.EditValue.ToString();
      partType.PartTypeErrorText = null;
      if (string.IsNullOrEmpty(partType.Name))
      {
        partType.PartTypeErrorText = PlantToolsResources.BoltCalculationSetup_Error_EmptyPartTypeName;
      }
      else if (BoltLengthStandards.PartTypes != null && BoltLengthStandards.PartTypes.Where(o => o.Name.Equals(partType.Name, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 1)
      {
        partType.PartTypeErrorText = PlantToolsResources.BoltCalculationSetup_Error_DuplicatePartType;
      }
      UpdateTreeData();
      RaiseNotifyHasChangesEvent();
    }
    /// <summary>
    /// Only the model flag is updated here; unlike the other editors, no tree update or change
    /// notification is raised.
    /// </summary>
    private void OnStandardsIsBoltEdit_CheckedChanged(object sender, EventArgs e)
    {
      CheckEdit checkEdit = sender as CheckEdit;
      (SelectedTreeData as BoltLengthStandardsPartType).IsBoltClass = checkEdit.Checked;
    }
    /// <summary>
    /// Does nothing unless the focused node holds a part type.
    /// </summary>
    private void OnStandardsAddStandard_ButtonClick(object sender, EventArgs e)
    {
      string standardName = null;
      BoltLengthStandardsPartType partType = _tlStandards.FocusedNode.Tag as BoltLengthStandardsPartType;
      List<string> standardNamesList = BoltLengthStandards.StandardNamesList;
      if (partType != null)
      {
        // Tries numbered names from 1 upward until one is not in
        // BoltLengthStandards.StandardNamesList, which spans every part type. For example, if the
        // names formatted with 1 and 2 exist, the name formatted with 3 is used.
        int index = 1;
        do
        {
          standardName = string.Format(PlantToolsResources.BoltCalculationSetup_NewStandard, index);
          index++;
        } while (standardNamesList.Contains(standardName));
        string defautLengthUnit = SettingsManager.Instance.BoltCalculationData.Settings.DefaultLengthUnit;
        string defaultWeightUnit = SettingsManager.Instance.BoltCalculationData.Settings.DefaultWeightUnit;
        // The new standard gets the default length and weight units from the settings, an empty
        // comment and a fresh Guid; IsNew and IsFreshAdded feed the row styling in
        // OnStandards_NodeCellStyle.
        BoltLengthStandardsStandard standard = new BoltLengthStandardsStandard(partType, standardName, defautLengthUnit, defaultWeightUnit, string.Empty, Guid.NewGuid()) { IsNew = true, IsFreshAdded = true };
        partType.Standards.Add(standard);
        SelectedTreeData = standard;
        // ResetFreshAddedTreeNode runs before _lastFreshAddedTreeNode is replaced, so it still
        // acts on the previously added node.
        ResetFreshAddedTreeNode();
        _lastFreshAddedTreeNode = standard;
        UpdateTreeData();
        RaiseNotifyHasChangesEvent();
      }
    }
    /// <summary>
    /// Works like the part type validation, but duplicates are counted only among the standards of
    /// the same parent part type, not across the whole list.
    /// </summary>
    private void OnStandardsStandardEdit_Validating(object textEdit, CancelEventArgs e)
    {
      TextEdit standardEdit = textEdit as TextEdit;
      BoltLengthStandardsStandard standard = SelectedTreeData as BoltLengthStandardsStandard;
      standard.Standard = standardEdit.EditValue.ToString();
      standard.StandardErrorText = null;
      if (string.IsNullOrEmpty(standard.Name))
      {
        standard.StandardErrorText = PlantToolsResources.BoltCalculationSetup_Error_EmptyStandardName;
      }
      else if (BoltLengthStandards.PartTypes != null && standard.Parent.Standards.Where(o => o.Name.Equals(standard.Standard, StringComparison.CurrentCultureIgnoreCase)).ToList().Count > 1)
      {
        standard.StandardErrorText = PlantToolsResources.BoltCalculationSetup_Error_DuplicateStandard;
      }
      UpdateTreeData();
      RaiseNotifyHasChangesEvent();
    }
    /// <summary>
    /// Shows the unit value in parentheses, so a value of "mm" displays as "(mm)"; a null value
    /// keeps the default display text.
    /// </summary>
    private void OnStandardsLengthUnitEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
    {
      if (e.Value != null)
      {
        e.DisplayText = e.DisplayText = string.Format("({0})", e.Value.ToString());
      }
    }
    private void OnStandardsLengthUnitEdit_EditValueChanged(object sender, EventArgs e)
    {
      LookUpEdit lengthUnitEdit = sender as LookUpEdit;
      (SelectedTreeData as BoltLengthStandardsStandard).LengtUnit = lengthUnitEdit.EditValue.ToString();
      RaiseNotifyHasChangesEvent();
    }
    /// <summary>
    /// Makes the drop-down popup exactly as wide as the editor itself.
    /// </summary>
    private void OnStandardsLengthUnitEdit_Popup(object sender, EventArgs e)
    {
      LookUpEdit lengthUnitEdit = sender as LookUpEdit;
      (lengthUnitEdit.PopupWindow as DevExpress.XtraEditors.Popup.PopupLookUpEditForm).Width = lengthUnitEdit.Width;
    }
    /// <summary>
    /// Same parenthesised display as the length unit editor.
    /// </summary>
    private void OnStandardsWeightUnitEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
    {
      if (e.Value != null)
      {
        e.DisplayText = e.DisplayText = string.Format("({0})", e.Value.ToString());
      }
    }
    private void OnStandardsWeightUnitEdit_EditValueChanged(object sender, EventArgs e)
    {
      LookUpEdit weightUnitEdit = sender as LookUpEdit;
      (SelectedTreeData as BoltLengthStandardsStandard).WeightUnit = weightUnitEdit.EditValue.ToString();
      RaiseNotifyHasChangesEvent();
    }
    /// <summary>
    /// Same popup width rule as the length unit editor.
    /// </summary>
    private void OnStandardsWeightUnitEdit_Popup(object sender, EventArgs e)
    {
      LookUpEdit weightUnitEdit = sender as LookUpEdit;
      (weightUnitEdit.PopupWindow as DevExpress.XtraEditors.Popup.PopupLookUpEditForm).Width = weightUnitEdit.Width;
    }
    /// <summary>
    /// Stores the comment and raises a change notification on every edit value change, not only
    /// when the editor is left.
    /// </summary>
    private void OnStandardsCommentEdit_EditValueChanged(object sender, EventArgs e)
    {
      MemoExEdit memoEditEdit = sender as MemoExEdit;
      (SelectedTreeData as BoltLengthStandardsStandard).Comment = memoEditEdit.EditValue.ToString();
      RaiseNotifyHasChangesEvent();
    }
    /// <summary>
    /// Does nothing unless the focused node holds a standard; the copy is added to the same parent
    /// part type as its source.
    /// </summary>
    private void OnStandardsCopyStandard_ButtonClick(object sender, EventArgs e)
    {
      string standardName = null;
      BoltLengthStandardsStandard standard = _tlStandards.FocusedNode.Tag as BoltLengthStandardsStandard;
      BoltLengthStandardsPartType partType = standard?.Parent;
      List<string> standardNamesList = BoltLengthStandards.StandardNamesList;
      if (standard != null)
      {
        // The first attempt uses the copy-first format with the source name; later attempts use
        // the copy-multiple format with the counter. For example, if the first copy name is taken,
        // the counter values 2, then 3, and so on are tried until a name is not in the global
        // list.
        int index = 1;
        do
        {
          if(index == 1)
          {
            standardName = string.Format(PlantToolsResources.BoltCalculationSetup_NewStandardCopyFirst, standard.Standard);
          }
          else
          {
            standardName = string.Format(PlantToolsResources.BoltCalculationSetup_NewStandardCopyMultiple, standard.Standard, index);
          }
          index++;
        } while (standardNamesList.Contains(standardName));
        BoltLengthStandardsStandard newStandard = new BoltLengthStandardsStandard(partType, standardName, standard.LengtUnit, standard.WeightUnit, standard.Comment, Guid.NewGuid());
        // The snapshot is taken right after construction, before the flags are set and before any
        // size rows are added.
        newStandard.SaveCopy = newStandard.Clone();
        newStandard.IsNew = true;
        newStandard.IsFreshAdded = true;
        partType.Standards.Add(newStandard);
        // Each size row is duplicated with the same size key, length and weight, but with a new
        // Guid and marked as new, and it is attached to the copy rather than to the source.
        foreach (BoltLengthStandardsSize sl in standard.StandardLengths)
        {
          BoltLengthStandardsSize newStandardLength = new BoltLengthStandardsSize(newStandard, sl.SizeKey, sl.StandardLength, sl.Weight, Guid.NewGuid()) { IsNew = true };
          newStandard.StandardLengths.Add(newStandardLength);
        }
        SelectedTreeData = newStandard;
        ResetFreshAddedTreeNode();
        _lastFreshAddedTreeNode = newStandard;
        UpdateTreeData();
        RaiseNotifyHasChangesEvent();
      }
    }
    /// <summary>
    /// Only the main column gets an icon. A node's own error text takes priority and draws the
    /// critical icon with that text. Otherwise, if HasErrors is true, a warning image is drawn with
    /// no text.
    /// </summary>
    private void OnStandards_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      bool hasErrors = false;
      string errorText = null;
      BoltLengthStandardsBase treeData = e.Node.Tag as BoltLengthStandardsBase;
      if (treeData.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.PartType)
      {
        BoltLengthStandardsPartType partType = treeData as BoltLengthStandardsPartType;
        if (e.Column == _tcStandardsMainColumn)
        {
          if (partType.PartTypeHasError)
          {
            errorText = partType.PartTypeErrorText;
          }
          else if (partType.HasErrors)
          {
            hasErrors = true;
          }
        }
      }
      else if (treeData.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.Standard)
      {
        BoltLengthStandardsStandard standard = treeData as BoltLengthStandardsStandard;
        if (e.Column == _tcStandardsMainColumn)
        {
          if (standard.StandardHasError)
          {
            errorText = standard.StandardErrorText;
          }
          else if (standard.HasErrors)
          {
            hasErrors = true;
          }
        }
      }
      if (!string.IsNullOrEmpty(errorText) | hasErrors)
      {
        e.EditViewInfo.ErrorIconText = errorText;
        e.EditViewInfo.ShowErrorIcon = true;
        e.EditViewInfo.FillBackground = true;
        e.EditViewInfo.ErrorIcon = hasErrors ? PlantToolsResources.Image_Warning_16x16 : DXErrorProvider.GetErrorIconInternal(ErrorType.Critical);
        // The view info is recalculated after the icon settings change, so the icon is part of the
        // layout that is painted.
        e.EditViewInfo.CalcViewInfo(e.Graphics);
      }
    }
    /// <summary>
    /// Passes the node's deleted, new and fresh-added flags, and the inverse of IsRemovable, to the
    /// shared row style helper.
    /// </summary>
    private void OnStandards_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
    {
      BoltLengthStandardsBase standardsBase = e.Node.Tag as BoltLengthStandardsBase;
      if (standardsBase != null)
      {
        string nodeColor = null;
        PlantProjectSetup.SetRowCellStyle(e.Appearance, standardsBase.IsDeleted, !standardsBase.IsRemovable, standardsBase.IsNew, standardsBase.IsFreshAdded, false, false, false, nodeColor);
      }
    }
    /// <summary>
    /// Refits the columns after a node expands so the newly visible child rows fit.
    /// </summary>
    private void OnStandards_AfterExpand(object sender, NodeEventArgs e)
    {
      _tlStandards.BestFitColumns(true);
    }
    /// <summary>
    /// _expandedTreeNodes records expanded nodes by their model Guid rather than by TreeListNode.
    /// The Contains check keeps each Guid in the list at most once.
    /// </summary>
    private void OnStandards_BeforeExpand(object sender, BeforeExpandEventArgs e)
    {
      Guid guid = (e.Node.Tag as BoltLengthStandardsBase).Guid;
      if (!_expandedTreeNodes.Contains(guid))
      {
        _expandedTreeNodes.Add(guid);
      }
    }
    private void OnStandards_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
    {
      Guid guid = (e.Node.Tag as BoltLengthStandardsBase).Guid;
      if (_expandedTreeNodes.Contains(guid))
      {
        _expandedTreeNodes.Remove(guid);
      }
    }
    private void OnTreeList_SelectionChanged(object sender, EventArgs e)
    {
      UpdateOnTreeList_SelectionChanged();
    }
    /// <summary>
    /// The cached selection is always cleared, so SelectedBoltLengthStandards rebuilds it on its
    /// next read. The grid is reloaded only when the tree is not refreshing and the selected data
    /// differs from the last one handled. When a part type is selected, the cast passes null to
    /// SetGridData.
    /// </summary>
    private void UpdateOnTreeList_SelectionChanged()
    {
      _selectedBoltLengthStandards = null;
      if (!_isStandardsTreeRefreshing && _updateOnTreeList_SelectedTreeData != SelectedTreeData)
      {
        SetGridData(SelectedTreeData as BoltLengthStandardsStandard);
        _updateOnTreeList_SelectedTreeData = SelectedTreeData;
        ResetFreshAddedTreeNode();
        UpdateStandardsTopButtonsState();
      }
    }
    /// <summary>
    /// Built lazily from the tree selection and cached until the next selection change. Selected
    /// standards are grouped by their parent part type and always included. A selected part type is
    /// dropped when only some of its standards are also selected. For example, a part type with 3
    /// standards, selected together with 2 of them, yields just those 2 standards. Selected
    /// together with all 3, it yields the 3 standards followed by the part type. Standards come
    /// first in the result, then part types.
    /// </summary>
    public List<BoltLengthStandardsBase> SelectedBoltLengthStandards
    {
      get
      {
        if (_selectedBoltLengthStandards == null)
        {
          _selectedBoltLengthStandards = new List<BoltLengthStandardsBase>();
          Dictionary<BoltLengthStandardsPartType, List<BoltLengthStandardsStandard>> standardTypeDict = new Dictionary<BoltLengthStandardsPartType, List<BoltLengthStandardsStandard>>();
          List<BoltLengthStandardsPartType> partTypeList = new List<BoltLengthStandardsPartType>();
          foreach (TreeListNode node in _tlStandards.Selection)
          {
            BoltLengthStandardsBase bStandardsBase = node.Tag as BoltLengthStandardsBase;
            if (bStandardsBase.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.PartType)
            {
              partTypeList.Add(node.Tag as BoltLengthStandardsPartType);
            }
            else if (bStandardsBase.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.Standard)
            {
              BoltLengthStandardsStandard bStandard = node.Tag as BoltLengthStandardsStandard;
              if (standardTypeDict.ContainsKey(bStandard.Parent))
              {
                standardTypeDict[bStandard.Parent].Add(bStandard);
              }
              else
              {
                standardTypeDict[bStandard.Parent] = new List<BoltLengthStandardsStandard>() { bStandard };
              }
            }
          }
          foreach (var kvp in standardTypeDict)
          {
            foreach (var standard in kvp.Value)
            {
              _selectedBoltLengthStandards.Add(standard);
              if (partTypeList.Contains(kvp.Key) && kvp.Key.Standards.Count != kvp.Value.Count)
              {
                partTypeList.Remove(kvp.Key);
              }
            }
          }
          foreach (var partType in partTypeList)
          {
            _selectedBoltLengthStandards.Add(partType);
          }
        }
        return _selectedBoltLengthStandards;
      }
    }
    /// <summary>
    /// Starts from the class of SelectedTreeData. When more than one item is selected, the text
    /// changes to the plural part type text, the plural standard text, or the mixed definitions
    /// text, depending on whether every item is a part type, every item is a standard, or they are
    /// mixed.
    /// </summary>
    private string SelectedPropertyDescription
    {
      get
      {
        string description = SelectedTreeData.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.PartType ? PlantToolsResources.BoltCalculationSetup_PartType_Property : PlantToolsResources.BoltCalculationSetup_Standard_Property;
        if (SelectedBoltLengthStandards.Count > 1)
        {
          if (SelectedBoltLengthStandards.Where(o => o.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.PartType).ToList().Count == SelectedBoltLengthStandards.Count)
          {
            description = PlantToolsResources.BoltCalculationSetup_PartTypes_Property;
          }
          else if (SelectedBoltLengthStandards.Where(o => o.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.Standard).ToList().Count == SelectedBoltLengthStandards.Count)
          {
            description = PlantToolsResources.BoltCalculationSetup_Standards_Property;
          }
          else
          {
            description = PlantToolsResources.BoltCalculationSetup_Definitions_Property;
          }
        }
        return description;
      }
    }
    private void OnTreeList_MouseUp(object sender, MouseEventArgs e)
    {
      TreeList treeList = sender as TreeList;
      // The popup opens only for a right click with no modifier keys held while the tree is in its
      // regular state, and it appears at the cursor's screen position.
      if (e.Button == MouseButtons.Right && ModifierKeys == Keys.None && treeList.State == TreeListState.Regular)
      {
        _pmStandardsPopup.ShowPopup(Control.MousePosition);
      }
    }
    private void OnTreeList_Popup_Export_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The handler only constructs the export object with this form; nothing else is done with
      // the instance here.
      BoltLengthStandardsExcelExport boltLengthStandardsExcelExport = new BoltLengthStandardsExcelExport(this);
    }
    private void OnTreeList_Popup_Import_ItemClick(object sender, ItemClickEventArgs e)
    {
      // As with export, only the import object is constructed here, with this form.
      BoltLengthStandardsExcelImport boltLengthStandardsExcelImport = new BoltLengthStandardsExcelImport(this);
    }
    /// <summary>
    /// Only drags that carry a BoltLengthStandardsSizeDragInfo are considered; the screen
    /// coordinates are converted to tree client coordinates before the hit test.
    /// </summary>
    private void OnStandards_DragOver(object sender, DragEventArgs e)
    {
      if (e.Data.GetDataPresent(typeof(BoltLengthStandardsSizeDragInfo)))
      {
        BoltLengthStandardsSizeDragInfo boltLengthStandardsSizeDragInfo = e.Data.GetData(typeof(BoltLengthStandardsSizeDragInfo)) as BoltLengthStandardsSizeDragInfo;
        TreeListHitInfo treeListHitInfo = (sender as TreeList).CalcHitInfo((sender as TreeList).PointToClient(new Point(e.X, e.Y)));
        // The drop target must be a row or one of its cells. Dropping on headers, empty space or
        // other areas leaves the effect at its default.
        if (treeListHitInfo?.HitInfoType != HitInfoType.Row && treeListHitInfo?.HitInfoType != HitInfoType.Cell)
          return;
        BoltLengthStandardsStandard standard = treeListHitInfo?.Node?.Tag as BoltLengthStandardsStandard;
        // The target must be a standard with the same bolt class flag and the same length and
        // weight units as the dragged sizes, and a different standard name. Any other target
        // leaves the effect unchanged.
        if (standard != null &&
          standard.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.Standard &&
          standard.IsBoltClass == boltLengthStandardsSizeDragInfo.IsBoltClass &&
          standard.LengtUnit == boltLengthStandardsSizeDragInfo.LengthUnit &&
          standard.WeightUnit == boltLengthStandardsSizeDragInfo.WeightUnit &&
          standard.Standard != boltLengthStandardsSizeDragInfo.StandardName)
        {
          // Holding only Ctrl gives Move; any other key state gives Copy.
          if (Control.ModifierKeys == Keys.Control)
          {
            e.Effect = DragDropEffects.Move;
          }
          else
          {
            e.Effect = DragDropEffects.Copy;
          }
        }
      }
    }
    /// <summary>
    /// Enables dropping on the tree and attaches both drag handlers. Each call adds the handlers
    /// again, so it should be called once.
    /// </summary>
    public void InitStandardsDragAndDrop()
    {
      _tlStandards.AllowDrop = true;
      _tlStandards.DragOver += new DragEventHandler(OnStandards_DragOver);
      _tlStandards.DragDrop += new DragEventHandler(OnStandards_DragDrop);
    }
  }
}
