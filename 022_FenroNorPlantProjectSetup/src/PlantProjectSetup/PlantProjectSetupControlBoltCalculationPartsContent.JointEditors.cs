/*
 * Supplies the joint-level editors of the bolt parts setup form. Renaming a joint can pull the end
 * conditions, lug flag and guid of a predefined joint with the same name. The popup grids for end
 * conditions, the lug-set check box, the nominal diameter lookup and the buttons that add a
 * pressure class or copy a joint also live here. The end condition, lug-set and nominal diameter
 * editors are built on first request and cached in fields, so their handlers are wired once. In an
 * end-condition popup, Popup selects the rows named in the current text, and QueryResultValue
 * joins the selected names back into the editor value. Edits to tree data end with a tree or grid
 * refresh and RaiseNotifyHasChangesEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.ViewInfo;
using DrawFocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    /// <summary>
    /// A content for setting up parts for bolt calculation feature.
    /// </summary>
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        #region Joint

        /// <summary>
        /// Shared by the Validating and PopupClosed handlers. Work happens only when the trimmed
        /// text differs from the current name, so validating an unchanged name neither refreshes
        /// the tree nor raises the change event.
        /// </summary>
        private void JointNameChanged(object sender)
        {
            TextEdit edit = sender as TextEdit;
            BoltPartsJoint joint = SelectedTreeData as BoltPartsJoint;
            // Trimming makes " A1 " and "A1" the same name, so adding spaces alone counts as no
            // change.
            string jointName = edit.EditValue.ToString().Trim();
            if (jointName != joint.JointName)
            {
                joint.JointName = jointName;
                // The old error is cleared before re-checking, so fixing an empty name also
                // removes its earlier error text.
                joint.JointErrorText = null;
                // An empty joint name sets the error, which blocks the lookup below.
                if (string.IsNullOrEmpty(jointName))
                {
                    joint.JointErrorText = PlantToolsResources.BoltCalculationSetup_Error_EmptyJointName;
                }

                if (!joint.JointHasError)
                {
                    // Try to find the predefined joint configuration with matched JointName.
                    var equalNameJoints = joint.Parent.GetJointNamesList(true, null).Where(o => o[0].ToString() == jointName).ToList();
                    if (equalNameJoints != null && equalNameJoints.Count > 0)
                    {
                        // Only the first matching row is used. Its values are read by index: 0 is
                        // the name, 2 and 3 are the end conditions, 4 is the lug flag and 5 is the
                        // guid.
                        List<object> values = equalNameJoints[0];
                        joint.EndCondition1 = values[2].ToString();
                        joint.EndCondition2 = values[3].ToString();
                        joint.IsLugSet = Convert.ToBoolean(values[4]);
                        // The joint takes the matched entry's Guid along with its end conditions
                        // and lug flag.
                        joint.Guid = (Guid)values[5];
                    }
                }
                // The tree refresh and change notification run only when the name actually
                // changed, whether or not a match was found.
                UpdateTreeData(true);
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Joint name changed.
        /// </summary>
        private void OnJointNameEdit_Validating(object sender, CancelEventArgs e)
        {
            // Joint name changed.
            JointNameChanged(sender);
        }

        /// <summary>
        /// Joint name closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnJointNameEdit_PopupClosed(object sender, ClosedEventArgs e)
        {
            // Joint name changed.
            JointNameChanged(sender);
        }

        /// <summary>
        /// Gets the <see cref="RepositoryItemPopupContainerEditOKButton"/> that shows a check box selection grid in its popup.
        /// </summary>
        /// <param name="popupGridView"></param>
        /// <param name="popupControl"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        RepositoryItemPopupContainerEditOKButton GetRepositoryCheckBoxPopupContainerEdit(out GridView popupGridView, out PopupContainerControl popupControl, bool isReadOnly = false)
        {
            // Every call builds a new editor, grid and popup control. The grid view and popup are
            // handed back through the out parameters, and the grid control is stored in Tag, so
            // callers cache the result rather than calling again.
            RepositoryItemPopupContainerEditOKButton pcEdit = new RepositoryItemPopupContainerEditOKButton();
            pcEdit.AllowDropDownWhenReadOnly = DefaultBoolean.False;
            pcEdit.PopupSizeable = false;
            pcEdit.TextEditStyle = TextEditStyles.Standard;

            pcEdit.ReadOnly = isReadOnly;

            // The grid is built in code, and the BeginInit/EndInit pairs batch its property
            // changes so the view and control are wired before either finishes initializing.
            var gridControl = new GridControl();
            popupGridView = new GridView();
            ((System.ComponentModel.ISupportInitialize)(gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(popupGridView)).BeginInit();
            gridControl.Location = new System.Drawing.Point( 0, 0);
            gridControl.MainView = popupGridView;
            gridControl.Name = "_popupGridControl";
            gridControl.TabIndex = 0;
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            popupGridView});
            // The popup grows and shrinks with the grid (see the AutoSizeMode below), so this
            // minimum keeps it visible when the list is short or empty.
            gridControl.MinimumSize = new Size(100, 50);


            popupGridView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
            popupGridView.GridControl = gridControl;
            popupGridView.Name = "_popupGridView";
            popupGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            popupGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            // Row multi-select lets several end conditions be chosen at once. The view's selected
            // rows, not a check column, are what GetEndConditions_QueryResultValue turns into the
            // value.
            popupGridView.OptionsSelection.MultiSelect = true;
            popupGridView.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            popupGridView.OptionsView.ShowGroupPanel = false;
            popupGridView.OptionsBehavior.Editable = !isReadOnly;
            popupGridView.OptionsBehavior.ReadOnly = isReadOnly;
            // Removing the handlers first means a view can never hold them twice. On this new view
            // the removal has no effect, and the handlers end up attached only when isReadOnly is
            // true.
            popupGridView.RowCellStyle -= OnPopupGridView_RowCellStyle;
            popupGridView.MouseDown -= OnPopupGridView_MouseDown;
            if (isReadOnly)
            {
                // A read-only grid gets the shared cell styling, and mouse presses on it are
                // swallowed so the selection stays as the editor value set it.
                popupGridView.RowCellStyle += OnPopupGridView_RowCellStyle;
                popupGridView.MouseDown += OnPopupGridView_MouseDown;
            }

            ((System.ComponentModel.ISupportInitialize)(popupGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(gridControl)).EndInit();

            popupControl = new PopupContainerControl();
            popupControl.Controls.Add(gridControl);
            popupControl.AutoSize = true;
            popupControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            popupControl.Refresh();
            pcEdit.PopupControl = popupControl;
            // Tag keeps the grid control so code that holds only the repository item can still
            // reach the grid.
            pcEdit.Tag = gridControl;

            return pcEdit;
        }

        /// <summary>
        /// Fix a row selection issue when grid view is readonly and mouse was pressed on a row.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnPopupGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Marking the DevExpress mouse arguments as handled stops the grid's default click
            // processing, so pressing a row does not change which rows are selected.
            GridView view = sender as GridView;
            view.CalcHitInfo(e.Location);
            DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
        }

        void OnPopupGridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Every cell of the read-only popup grid gets the same appearance from the shared
            // SetRowCellStyle helper, with a null property name.
            string propertyName = null;
            PlantProjectSetup.SetRowCellStyle(e.Appearance, false, true, false, false, false, false, false, propertyName);
        }

        /// <summary>
        /// Gets the <see cref="RepositoryItemPopupContainerEditOKButton"/> that has button editor style for joint end conditions.
        /// </summary>
        /// <param name="popupGridView"></param>
        /// <param name="isReadOnly"></param>
        /// <returns></returns>
        RepositoryItemPopupContainerEditOKButton GetEndConditionEdit(out GridView popupGridView, bool isReadOnly = false)
        {
            // PopulateColumns builds the "Name" and "Description" columns from the data table.
            // SetEndConditions_Popup and the selection helpers look those columns up by name.
            PopupContainerControl popupControl;
            var edit = GetRepositoryCheckBoxPopupContainerEdit(out popupGridView, out popupControl, isReadOnly);
            popupGridView.GridControl.DataSource = GetEndConditionNamesList();
            popupGridView.PopulateColumns();
            return edit;
        }

        /// <summary>
        /// Builds a two-column table of end-condition names and descriptions with captions from
        /// resources. The flange end conditions are preferred, and the general list is used when
        /// the flange list is null or empty.
        /// </summary>
        private DataTable GetEndConditionNamesList()
        {
            DataTable dataTable = new DataTable();
            DataColumn newColumn = new DataColumn("Name", typeof(System.String));
            newColumn.Caption = PlantToolsResources.BoltCalculationSetup_EndCondition_Caption;
            dataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("Description", typeof(System.String));
            newColumn.Caption = PlantToolsResources.BoltCalculationSetup_Description_Caption;
            dataTable.Columns.Add(newColumn);

            var endConditions = PlantEndConditionConfigurations.FlangeEndConditions;
            if (endConditions == null || endConditions.Count == 0)
                endConditions = PlantEndConditionConfigurations.EndConditions;

            foreach (var condition in endConditions)
            {
                // The name goes first and the description second, matching the order in which the
                // columns were added.
                List<string> newRow = new List<string> { condition.Name, condition.Description };
                dataTable.Rows.Add(newRow.ToArray());
            }
            
            return dataTable;
        }

        /// <summary>
        /// Rebuilds the grid selection from the editor's text. ClearSelection drops rows chosen
        /// earlier, and a null editor or value leaves nothing selected. BeginSelection/EndSelection
        /// batch the changes into one update.
        /// </summary>
        void SetJointEndconditiontSelection(PopupContainerEdit edit, GridView view)
        {
            view.BeginSelection();
            view.ClearSelection();
            if ((edit != null) && (edit.EditValue != null))
            {
                // The value is split on the flange standard's joint end-condition separator, so
                // "A", separator, "B" gives "A" and "B". StringSplitOptions.None keeps empty
                // pieces, so an empty value yields one empty string, which matches only a row with
                // an empty name.
                string[] jointEndconditionSeperator = new string[1] { BoltPartsFlangeStandard.JointsEndConditionSeperator };

                foreach (int rowHandle in GetJointEndconditiontSelection(edit.EditValue.ToString().Split(jointEndconditionSeperator, StringSplitOptions.None), "Name", view))
                {
                    view.SelectRow(rowHandle);
                }
            }
            view.EndSelection();
        }

        /// <summary>
        /// Each wanted value is compared as text against every row's field, costing values times
        /// rows. A value with no matching row adds nothing, and a value matching two rows adds both
        /// handles. Handles run from 0 to RowCount-1 in the view's current order.
        /// </summary>
        List<int> GetJointEndconditiontSelection(string[] values, string fieldName, GridView view)
        {
            List<int> result = new List<int>();
            foreach (var item in values)
            {
                for (int rowHandle = 0; rowHandle < view.RowCount; rowHandle++)
                {
                    if (view.GetRowCellValue(rowHandle, fieldName).ToString() == item)
                    {
                        result.Add(rowHandle);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sizing and sorting happen only on the first opening of a cached editor. The selection is
        /// reapplied on every opening, because the editor value may have changed since the last
        /// one.
        /// </summary>
        void SetEndConditions_Popup(PopupContainerEdit edit, GridView view, bool isFirstView = true)
        {
            if (isFirstView)
            {
                var popup = (Control)edit.GetPopupEditForm();
                var gridControl = view.GridControl;
                // The form's client size goes to the shared grid sizing helper, and the popup is
                // then made as wide as the resulting grid.
                FenroNor.DevExpressUtils.GridUtils.UpdateGridSize(ClientSize, gridControl);
                popup.Width = gridControl.Width;
                popup.Refresh();

                // EndSort sits in finally so an exception while setting the sort cannot leave the
                // view stuck in a pending sort update.
                view.BeginSort();
                try
                {
                    // Default sorting order by column "Name".
                    view.ClearSorting();
                    view.Columns["Name"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                    // Sorting by Description as well orders rows that share a name.
                    view.Columns["Description"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                }
                finally { view.EndSort(); }
            }
            

            // The selection is applied after sorting because row handles follow the sorted order;
            // applying it earlier could select the wrong rows.
            SetJointEndconditiontSelection(edit, view);
        }

        /// <summary>
        /// Joins the Name of every selected row with the joint end-condition separator. For
        /// example, selected rows "A" and "B" give "A", separator, "B", and no selection gives an
        /// empty string.
        /// </summary>
        string GetEndConditions_QueryResultValue(GridView view)
        {
            int[] selectedRow = view.GetSelectedRows();
            List<string> result = new List<string>();
            foreach (var row in selectedRow)
            {
                result.Add(view.GetRowCellValue(row, "Name").ToString());
            }

            return string.Join(BoltPartsFlangeStandard.JointsEndConditionSeperator, result);
        }

        #region EndCondition 1

        /// <summary>
        /// Gets the <see cref="RepositoryItem"/> editor display the standard joint end condition 1.
        /// </summary>
        /// <param name="selectedData">The selected tree data</param>
        /// <param name="fieldName">The field name</param>
        /// <param name="isReadOnly">Whether it is an readoly editor</param>
        /// <returns></returns>
        public RepositoryItem GetJointEndcondition1Editor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // The editor is created once and then reused. This grid is always built read-only,
            // because true is passed instead of the isReadOnly argument.
            if (_pcJointEndcondition1Edit == null)
            {
                _pcJointEndcondition1Edit = this.GetEndConditionEdit(out _pcJointEndcondition1EditView, true);

                _pcJointEndcondition1Edit.QueryResultValue += OnEndConditions1_QueryResultValue;
                _pcJointEndcondition1Edit.EditValueChanged += OnEndConditions1_EditValueChanged;
                _pcJointEndcondition1Edit.Popup += OnEndConditions1_Popup;
            }

            return _pcJointEndcondition1Edit;
        }

        /// <summary>
        /// Setting _endCondition1Edit marks that the popup opened, so the next EditValueChanged,
        /// such as the one from accepting the popup, does not reopen it or redo the selection.
        /// </summary>
        private void OnEndConditions1_Popup(object sender, EventArgs e)
        {
            PopupContainerEdit edit = sender as PopupContainerEdit;
            SetEndConditions_Popup(edit, _pcJointEndcondition1EditView, _isEndConditions1FirstView);
            // Clearing the first-view flag limits the sizing and default sort to the first opening
            // of this cached editor.
            _isEndConditions1FirstView = false;
            _endCondition1Edit = true;
        }

        /// <summary>
        /// A value change that did not follow a popup opening, such as typed text, opens the popup
        /// and selects the rows named in the new value. The flag is reset either way, so the
        /// suppression covers only one change.
        /// </summary>
        private void OnEndConditions1_EditValueChanged(object sender, EventArgs e)
        {
            if (!_endCondition1Edit)
            {
                PopupContainerEdit edit = sender as PopupContainerEdit;
                if (!edit.IsPopupOpen)
                {
                    edit.ShowPopup();
                }
                SetJointEndconditiontSelection(edit, _pcJointEndcondition1EditView);
            }
            _endCondition1Edit = false;
        }

        /// <summary>
        /// When the popup closes with a result, the editor value becomes the joined names of the
        /// selected rows.
        /// </summary>
        private void OnEndConditions1_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            e.Value = GetEndConditions_QueryResultValue(_pcJointEndcondition1EditView);
        }

        #endregion

        #region EndCondition 2

        /// <summary>
        /// Gets the <see cref="RepositoryItem"/> editor display the standard joint end condition 2.
        /// </summary>
        /// <param name="selectedData">The selected tree data</param>
        /// <param name="fieldName">The field name</param>
        /// <param name="isReadOnly">Whether it is an readoly editor</param>
        /// <returns></returns>
        public RepositoryItem GetJointEndcondition2Editor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // Same lazy pattern as end condition 1, but the isReadOnly value of the first call
            // decides whether the grid is read-only; later calls return the cached editor
            // unchanged.
            if (_pcJointEndcondition2Edit == null)
            {
                _pcJointEndcondition2Edit = this.GetEndConditionEdit(out _pcJointEndcondition2EditView, isReadOnly);
                _pcJointEndcondition2Edit.QueryResultValue += OnEndConditions2_QueryResultValue;
                _pcJointEndcondition2Edit.EditValueChanged += OnEndConditions2_EditValueChanged;
                _pcJointEndcondition2Edit.Popup += OnEndConditions2_Popup;
            }

            return _pcJointEndcondition2Edit;
        }

        /// <summary>
        /// Mirrors end condition 1: it sizes and sorts on the first opening and suppresses the
        /// reopen on the next value change.
        /// </summary>
        private void OnEndConditions2_Popup(object sender, EventArgs e)
        {
            PopupContainerEdit edit = sender as PopupContainerEdit;
            SetEndConditions_Popup(edit, _pcJointEndcondition2EditView, _isEndConditions2FirstView);
            _isEndConditions2FirstView = false;
            _endCondition2Edit = true;
        }

        /// <summary>
        /// Same flag handshake as end condition 1, using this editor's own flag and grid view.
        /// </summary>
        private void OnEndConditions2_EditValueChanged(object sender, EventArgs e)
        {
            if (!_endCondition2Edit)
            {
                PopupContainerEdit edit = sender as PopupContainerEdit;
                if (!edit.IsPopupOpen)
                {
                    edit.ShowPopup();
                }
                SetJointEndconditiontSelection(edit, _pcJointEndcondition2EditView);
            }
            _endCondition2Edit = false;
        }

        private void OnEndConditions2_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            e.Value = GetEndConditions_QueryResultValue(_pcJointEndcondition2EditView);
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="RepositoryItem"/> editor display the standard joint IsLugSet.
        /// </summary>
        /// <param name="selectedData">The selected tree data</param>
        /// <param name="fieldName">The field name</param>
        /// <param name="isReadOnly">Whether it is an readoly editor</param>
        /// <returns></returns>
        public RepositoryItem GetJointIsLugSetEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // Built once and reused. Unlike the nominal diameter editor, this method leaves the
            // caller's isReadOnly unchanged.
            if (_pcJointIsLugSetEdit == null)
            {
                _pcJointIsLugSetEdit = new RepositoryItemCheckEdit { AutoHeight = false, Caption = PlantToolsResources.BoltCalculationSetup_IsLugCollection_Property, Name = "_pcJointIsLugSetEdit" };
                _pcJointIsLugSetEdit.CheckedChanged += OnJointIsLugSetEdit_CheckedChanged;
            }

            return _pcJointIsLugSetEdit;
        }

        /// <summary>
        /// The new flag is written to the selected joint and to the tree node's IsLugSet column, so
        /// the tree shows it without a full rebuild. The bolt detail grid is then refreshed and the
        /// change is announced.
        /// </summary>
        private void OnJointIsLugSetEdit_CheckedChanged(object sender, EventArgs e)
        {
            var check = sender as CheckEdit;
            var joint = SelectedTreeData as BoltPartsJoint;
            var value = check.Checked;
            joint.IsLugSet = value;
            this.SelectedTreeNode.SetValue(_tlPartsTreeIsLugSetColumn, value);
            UpdateBoltDetailGridData(false);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Add new Pressure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnJointAddPressure_ButtonClick(object sender, EventArgs e)
        {
            // The focused node is expanded so the new pressure class appears as a visible child.
            var treeNode = _tlPartsTree.FocusedNode;
            if (!treeNode.Expanded)
            {
                treeNode.Expand();
            }
            if (_draggingFromPartsTree)
            {
                _draggingFromPartsTree = false;
            }
            // Nothing is added when the focused node's Tag is not a joint.
            var joint = treeNode.Tag as BoltPartsJoint;
            if (joint != null)
            {
                string newPressureName = this.GenerateNewPressureClassName(joint);
                // The new pressure gets a generated class name and a fresh Guid. Its SaveCopy is
                // cloned before it joins the joint's pressure classes.
                BoltPartsPressure newPressure = new BoltPartsPressure(joint, newPressureName, Guid.NewGuid(), false);
                newPressure.SaveCopy = newPressure.Clone();
                newPressure.IsNew = true;
                joint.PressureClasses.Add(newPressure);
                this.SelectedTreeData = newPressure;

                // The previous fresh-added marker is reset before the new one is recorded, so
                // _lastFreshAddedTreeNode tracks only the latest addition.
                ResetFreshAddedTreeNode();
                _lastFreshAddedTreeNode = newPressure;
                newPressure.IsFreshAdded = true;

                UpdateTreeData(false);
                RaiseNotifyHasChangesEvent();
            }
        }

        private void OnJointCopyAs_ButtonClick(object sender, EventArgs e)
        {
            var treeNode = _tlPartsTree.FocusedNode;
            if (!treeNode.Expanded)
            {
                treeNode.Expand();
            }
            if (_draggingFromPartsTree)
            {
                _draggingFromPartsTree = false;
            }
            var joint = treeNode.Tag as BoltPartsJoint;
            if (joint != null)
            {
                // The wait cursor is shown during the copy and restored in finally, even when the
                // copy throws.
                var currentCurosr = this._tlPartsTree.Cursor;
                this._tlPartsTree.Cursor = Cursors.WaitCursor;
                try
                {
                    var flangeStandard = joint.Parent;
                    // The generated definition is read with the same indexes as the name lookup in
                    // JointNameChanged: 0 is the name, 2 and 3 are the end conditions and 4 is the
                    // lug flag.
                    var newJointConfigs = flangeStandard.GenerateNewJointDefinition();
                    string newName = newJointConfigs[0].ToString();
                    string newEndCondition1 = newJointConfigs[2].ToString();
                    string newEndCondition2 = newJointConfigs[3].ToString();
                    bool isLugSet = Convert.ToBoolean(newJointConfigs[4]);

                    // The copy is built under the same flange standard, with the generated name,
                    // end conditions and lug flag. It then gets its own SaveCopy and the new and
                    // fresh-added marks before it is selected.
                    var cloneJoint = joint.CopyAs(flangeStandard, newName, newEndCondition1, newEndCondition2, isLugSet);
                    cloneJoint.SaveCopy = cloneJoint.Clone();
                    cloneJoint.IsNew = true;
                    cloneJoint.IsFreshAdded = true;
                    this.SelectedTreeData = cloneJoint;

                    ResetFreshAddedTreeNode();
                    _lastFreshAddedTreeNode = cloneJoint;

                    UpdateTreeData(false);
                    RaiseNotifyHasChangesEvent();
                }
                finally
                {
                    this._tlPartsTree.Cursor = currentCurosr;
                }
            }
        }

        #endregion

        #region NominalDiameter-PipeSchedule

        /// <summary>
        /// Gets the <see cref="RepositoryItem"/> editor display the standard NominalDiameter - PipeSchedule.
        /// </summary>
        /// <param name="selectedData">The selected tree data</param>
        /// <param name="fieldName">The field name</param>
        /// <param name="isReadOnly">Whether it is an readoly editor</param>
        /// <returns></returns>
        public RepositoryItem GetNominalDiameterEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            // The lookup is built once. Its value member is NominalDiameterKey and its display
            // member is NominalDiameterDisplay. AcceptEditorTextAsNewValue together with the
            // ProcessNewValue handler lets typed text that is not in the list reach
            // OnNominalDiameterEdit_NewValue. Every call sets isReadOnly to false.
            if (_leNominalDiameterEdit == null)
            {
                _leNominalDiameterEditView = new GridView();
                _leNominalDiameterEdit = new RepositoryItemGridLookUpEdit
                {
                    AutoHeight = false,
                    Name = "_leNominalDiameterEdit",
                    AcceptEditorTextAsNewValue = DevExpress.Utils.DefaultBoolean.True,
                    AllowNullInput = DevExpress.Utils.DefaultBoolean.False,
                    BestFitMode = BestFitMode.BestFitResizePopup,
                    TextEditStyle = TextEditStyles.Standard,
                    ValidateOnEnterKey = true,
                    ValueMember = "NominalDiameterKey",
                    DisplayMember = "NominalDiameterDisplay"
                };
                _leNominalDiameterEdit.PopupView = _leNominalDiameterEditView;

                _leNominalDiameterEditView.FocusRectStyle = DrawFocusRectStyle.RowFocus;
                _leNominalDiameterEditView.Name = "_leNominalDiameterEditView";
                _leNominalDiameterEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
                _leNominalDiameterEditView.OptionsView.ShowGroupedColumns = true;
                _leNominalDiameterEditView.OptionsView.ShowGroupPanel = false;
                _leNominalDiameterEditView.OptionsView.ShowGroupPanelColumnsAsSingleRow = true;
                // The data source is assigned before PopulateViewColumns because the columns are
                // created from its fields.
                _leNominalDiameterEdit.DataSource = GetNominalDiametersList(null);
                _leNominalDiameterEdit.PopulateViewColumns();
                // The three known fields get captions from the bolt calculation settings, and
                // NominalUnit also gets group index 1. Every other column, including
                // NominalDiameterKey, is hidden.
                foreach (GridColumn gc in _leNominalDiameterEdit.View.Columns)
                {
                    switch (gc.FieldName)
                    {
                        case "NominalDiameterDisplay":
                            gc.Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalDiameter");
                            break;
                        case "NominalDiameter":
                            gc.Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalDiameterValue");
                            break;
                        case "NominalUnit":
                            gc.Caption = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("NominalUnit");
                            gc.GroupIndex = 1;
                            break;
                        default:
                            gc.Visible = false;
                            break;
                    }
                }

                _leNominalDiameterEdit.Validating += OnNominalDiameterEdit_Validating;
                _leNominalDiameterEdit.ProcessNewValue += OnNominalDiameterEdit_NewValue;
                _leNominalDiameterEdit.Closed += OnNominalDiameterEdit_Closed;

                // This subscription sits inside the one-time creation block, so the shared
                // settings event gets a single handler that reloads the list.
                SettingsManager.Instance.BoltCalculationData.Settings.BoltParts.NominalDiameterAdded += OnNominalDiameterAdded;
            }
            isReadOnly = false;
            return _leNominalDiameterEdit;
        }

        void OnNominalDiameterAdded(object sender, EventArgs e)
        {
            // The whole data source is rebuilt, so the lookup shows every diameter from
            // GetNominalDiametersList, including the one just added.
            _leNominalDiameterEdit.DataSource = GetNominalDiametersList(null);
        }

        #endregion
    }
}
