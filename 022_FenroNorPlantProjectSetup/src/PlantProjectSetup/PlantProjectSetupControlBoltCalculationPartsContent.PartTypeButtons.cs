/*
 * Drives the part-type toolbar and grid editor for a nominal-diameter node in the bolt calculation
 * tree. It adds an unused part type, marks the focused part deleted or restores it, and keeps the
 * toolbar buttons in step. Each handler changes the BoltPartsDiameter data, refreshes the detail
 * grid and raises the has-changes event. Delete and restore also recompute the button states. That
 * recompute revalidates the diameter and refreshes the tree only when its nominal-diameter error
 * appears or clears.
 */
namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
    using FenroNor.PlantToolsCommon;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        /// <summary>
        /// These fields are static, so every instance of this control shares them rather than each
        /// form having its own.
        /// </summary>
        private static Dictionary<string, Dictionary<string, List<string>>> _partLongDescFormulaLists = null;
        private static bool ShowMarkedForRemovedTreeNodes = false;
        private static int _firstColumnWidth = 0;
        private static List<string> _collapsedGroupNodes = new List<string>() { "BoltGroup_Component" };

        public enum UnitType : int
        {
            NominalUnit = 0,
            LengtUnit = 1,
            WeightUnit = 2,
        }

        /// <summary>
        /// When the grid opens an in-place editor, this configures it for the focused column
        /// through UpdateEditor, but only if the focused row resolves to a part-type entry.
        /// </summary>
        private void OnBoltDef_ShowEditor(object sender, EventArgs e)
        {
            var gridView = sender as GridView;
            var partsPart = this.GetCurrentSelectedPartTypeData(sender as GridView, gridView.FocusedRowHandle);
            if (partsPart != null)
            {
                this.UpdateEditor(gridView.FocusedColumn.FieldName, this.SelectedTreeData, gridView.ActiveEditor, this.PropertyPartType);
            }
        }

        private void ResetFreshAddedPartType()
        {
            // A null selection passes this check but then fails the cast below, so only a
            // nominal-diameter node that is a BoltPartsDiameter has its parts' fresh-added flags
            // cleared.
            if (this.SelectedTreeData == null || (this.SelectedTreeData.ClassType == BoltPartsClassType.NominalDiameter))
            {
                var parent = this.SelectedTreeData as BoltPartsDiameter;
                if (parent != null)
                {
                    foreach (var part in parent.SingleBoltParts)
                    {
                        part.IsFreshAdded = false;
                    }
                }
            }
        }

        private void UpdateBoltPartsTopButtonsState()
        {
            this.UpdateTreeTopButtonsState();
            if (this.SelectedTreeData == null || (this.SelectedTreeData.ClassType == BoltPartsClassType.NominalDiameter))
            {
                var parent = this.SelectedTreeData as BoltPartsDiameter;
                if (parent == null)
                {
                    return;
                }
                bool canAdd = false;
                string unAssignPart;
                bool isNullOrZeroOrGuid;
                // Add is enabled only while the diameter still has unused part types; the two out
                // values are not used here.
                var unUsedTypes = parent.GetUnUsedPartTypes(out isNullOrZeroOrGuid, out unAssignPart, null);
                canAdd = unUsedTypes != null && unUsedTypes.Count > 0;
                this._tbBoltDefParts.AddBtn.Enabled = canAdd;
                bool canDelete = false;
                bool canRestore = false;
                // Delete and Restore follow the focused part's IsDeleted flag, so at most one of
                // them is enabled; with no part focused, both stay disabled.
                var singlePart = this.GetCurrentSelectedPartTypeData(this._gvBoltDefParts, this._gvBoltDefParts.FocusedRowHandle);
                if (singlePart != null)
                {
                    canDelete = !singlePart.IsDeleted;
                    canRestore = singlePart.IsDeleted;
                }
                this._tbBoltDefParts.DeleteBtn.Enabled = canDelete;
                this._tbBoltDefParts.RestoreBtn.Enabled = canRestore;
                // The error text is read before Validate so that the tree refresh and change
                // notification run only when validity flips, e.g. from empty to a message or back.
                bool wasNominalDiameterValid = string.IsNullOrEmpty(parent.NominalDiameterErrorText);
                parent.Validate();
                if (wasNominalDiameterValid != string.IsNullOrEmpty(parent.NominalDiameterErrorText))
                {
                    this.UpdateTreeData(false);
                    this.RaiseNotifyHasChangesEvent();
                }
            }
        }

        private void OnAddPartTypeBtn_Click(object sender, EventArgs e)
        {
            if (this.SelectedTreeData == null || (this.SelectedTreeData.ClassType == BoltPartsClassType.NominalDiameter))
            {
                var parent = this.SelectedTreeData as BoltPartsDiameter;
                if (parent != null)
                {
                    string unAssignPart;
                    bool isNullOrZeroOrGuid;
                    var unUsedTypes = parent.GetUnUsedPartTypes(out isNullOrZeroOrGuid, out unAssignPart, null);
                    // Add is enabled only while this list is non-empty (see
                    // UpdateBoltPartsTopButtonsState), and the first unused type is taken.
                    var newPartType = parent.AddNewPartType(unUsedTypes[0], unAssignPart);
                    // Earlier parts are cleared before the new part is flagged, so the new part
                    // keeps its fresh-added flag.
                    this.ResetFreshAddedPartType();
                    // The new part becomes the current selection before the grid refresh, so the
                    // refreshed grid can show it.
                    this.CurrentSelectedSinglePart = newPartType;
                    newPartType.IsFreshAdded = true;
                    this.UpdateBoltDetailGridData(false);
                    this.RaiseNotifyHasChangesEvent();
                }
            }
        }

        private void OnDeletePartTypeBtn_Click(object sender, EventArgs e)
        {
            var partType = this.GetCurrentSelectedPartTypeData();
            if (partType != null)
            {
                // The part is only flagged as deleted and stays in the data, which is what lets
                // Restore bring it back.
                partType.SetIsDeleted(true, true);
                this.UpdateBoltDetailGridData(false);
                // Buttons are recomputed after the grid refresh so Restore becomes enabled for the
                // part just deleted.
                this.UpdateBoltPartsTopButtonsState();
                this.RaiseNotifyHasChangesEvent();
            }
        }

        private void OnRestorePartTypeBtn_Click(object sender, EventArgs e)
        {
            var partType = this.GetCurrentSelectedPartTypeData();
            if (partType != null)
            {
                // Mirrors delete: the flag is cleared, then the grid and buttons are refreshed,
                // which re-enables Delete.
                partType.SetIsDeleted(false, true);
                this.UpdateBoltDetailGridData(false);
                this.UpdateBoltPartsTopButtonsState();
                this.RaiseNotifyHasChangesEvent();
            }
        }
    }
}
