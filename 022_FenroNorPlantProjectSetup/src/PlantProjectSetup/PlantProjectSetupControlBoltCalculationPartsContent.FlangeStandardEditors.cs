using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.ProcessPower.P3dConnectionManager;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
    public partial class PlantProjectSetupControlBoltCalculationPartsContent : XtraFormWithHelpButton
    {
        #region Methods (PlantProjectSetupControlBoltCalculationPartsContent)
        /// <summary>
        /// Handles the Validating event of the Edit control for a BoltPartsFlangeStandard object field.
        /// </summary>
        /// <param name="sender">The plant edit that sent the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void OnFlangeStandardEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextEdit edit = sender as TextEdit;
            BoltPartsFlangeStandard flangeStd = SelectedTreeData as BoltPartsFlangeStandard;
            // The name is trimmed before it is stored so leading or trailing blanks cannot slip
            // past the empty-name and duplicate checks.
            flangeStd.FlangeStandardBaseName = edit.EditValue.ToString().Trim();
            FlangeStandardValidate(flangeStd, false);
            UpdateTreeData(true);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Handles the Closed event of the flange standard edit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ClosedEventArgs"/> instance containing the event data.</param>
        public void OnFlangeStandardEdit_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            TextEdit edit = sender as TextEdit;
            // The validating handler runs again only when the value changed, so closing the editor
            // without a change adds no tree refresh and no change notification.
            if (edit.EditValue != edit.OldEditValue)
            {
                OnFlangeStandardEdit_Validating(sender, new System.ComponentModel.CancelEventArgs(false));
            }
        }

        private void FlangeStandardValidate(BoltPartsFlangeStandard flangeStd, bool isLanguageChanged)
        { 
            // The tree cells are written before validation so the node shows the edited name and
            // language even when validation then sets an error.
            SelectedTreeNode.SetValue(_tlPartsTreeMainColumn, flangeStd.FlangeStandardBaseName);
            SelectedTreeNode.SetValue(_tlPartsTreeValue1Column, flangeStd.FlangeStandardLanguageKey);

            BoltPartsSpec spec = flangeStd.Parent;

            // The error text is cleared first so a name that was fixed since the last check loses
            // its old error; each branch below sets at most one message.
            flangeStd.FlangeStandardErrorText = null;
            if (string.IsNullOrEmpty(flangeStd.FlangeStandardBaseName))
            {
                flangeStd.FlangeStandardErrorText = PlantToolsResources.BoltCalculationSetup_Error_EmptyFlangeStandardName;
            }
            else if (spec.FlangeStandards != null && spec.FlangeStandards
                    .Where(o => o.FlangeStandardName.Equals(flangeStd.FlangeStandardName, StringComparison.CurrentCultureIgnoreCase))
                    .ToList().Count > 1)
            {
                flangeStd.FlangeStandardErrorText = PlantToolsResources.BoltCalculationSetup_Error_DuplicateFlangeStandard;
            }

            // Runs only when the name is valid and the parent's catalog already knows it: the
            // stored key and its comment replace the standard's own, so the catalog comment wins
            // over what the user typed before.
            if (!flangeStd.FlangeStandardeHasError && spec.Parent.CatalogFlangeStandardsList.ContainsKey(flangeStd.FlangeStandardName))
            {
                KeyValuePair<string, string> det = spec.Parent.CatalogFlangeStandardsList
                        .SingleOrDefault(p => p.Key == flangeStd.FlangeStandardName);
                flangeStd.FlangeStandardName = det.Key;
                flangeStd.Comment = det.Value;
            }

            // The base name is entered into the shared catalog only when it passes validation and
            // is not there yet, so an existing catalog comment is never overwritten here; later
            // comment edits update that entry instead.
            if (!flangeStd.FlangeStandardeHasError && !BoltParts.CatalogFlangeStandardsList.ContainsKey(flangeStd.FlangeStandardBaseName) )
            {
                BoltParts.CatalogFlangeStandardsList.Add(flangeStd.FlangeStandardBaseName, flangeStd.Comment);
            }
        }
        #endregion Methods (PlantProjectSetupControlBoltCalculationPartsContent)

        #region FlangeStandardsPage properties

        /// <summary>
        /// Gets the comment editor.
        /// </summary>
        /// <param name="selectedData">The selected data.</param>
        /// <param name="fieldName">The field name.</param>
        /// <param name="isReadOnly">We need to override the readonly attribute </param>
        /// <param name="isPropertyPage">True if this the property page is requesting this editor.</param>
        /// <returns>
        /// The repository item editor to use when editing this field
        /// </returns>
        public RepositoryItem GetFlangeStandardCommentEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            RepositoryItem editor = null;
            // Each host keeps one cached memo editor built on first use; the property page
            // auto-sizes and hides the icon, the tree cell keeps a fixed height and shows it.
            if (isPropertyPage)
            {
                if (_meFlangeStandardCommentEditPage == null)
                {
                    _meFlangeStandardCommentEditPage = new RepositoryItemMemoExEdit() { AutoHeight = true, Name = "_meFlangeStandardCommentEditTree", AllowDropDownWhenReadOnly = DefaultBoolean.True, ShowIcon = false };
                    _meFlangeStandardCommentEditPage.EditValueChanged += OnFlangeStandardCommentEdit_EditValueChanged;
                }
                editor = _meFlangeStandardCommentEditPage;
            }
            else
            {
                if (_meFlangeStandardCommentEditTree == null)
                {
                    _meFlangeStandardCommentEditTree = new RepositoryItemMemoExEdit() { AutoHeight = false, Name = "_meFlangeStandardCommentEditTree", AllowDropDownWhenReadOnly = DefaultBoolean.True, ShowIcon = true };
                    _meFlangeStandardCommentEditTree.EditValueChanged += OnFlangeStandardCommentEdit_EditValueChanged;
                }
                editor = _meFlangeStandardCommentEditTree;
            }
            return editor;
        }

        /// <summary>
        /// Handles the EditValueChanged event of the Edit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnFlangeStandardCommentEdit_EditValueChanged(object sender, EventArgs e)
        {
            MemoExEdit edit = sender as MemoExEdit;
            BoltPartsFlangeStandard flangeStd = SelectedTreeData as BoltPartsFlangeStandard;
            string newComment = edit.EditValue.ToString();
            SelectedTreeNode.SetValue(_tlPartsTreeValue1Column, newComment);
            flangeStd.Comment = newComment;
            // The catalog entry is only updated when it already exists and the standard is valid,
            // so a comment change never adds a catalog entry.
            if (!flangeStd.FlangeStandardeHasError && BoltParts.CatalogFlangeStandardsList.ContainsKey(flangeStd.FlangeStandardBaseName))
            {
                BoltParts.CatalogFlangeStandardsList[flangeStd.FlangeStandardBaseName] = flangeStd.Comment;
            }
            // The detail grid is refreshed only while the tree has focus; an edit made on the
            // property page leaves it alone.
            if (this._tlPartsTree.Focused)
            {
                UpdateBoltDetailGridData(false);
            }
            RaiseNotifyHasChangesEvent();
        }

        #endregion // FlangeStandardsPage properties

        #region FlangeStandardsPage properties

        /// <summary>
        /// Gets the flange standard language editor base.
        /// </summary>
        /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
        /// <param name="isPropertyPage">True if this the property page is requesting this editor.</param>
        /// <returns>Repository editor</returns>
        private RepositoryItemLookUpEdit GetFlangeStandardLanguagePropertyEditorBase(bool isReadOnly = false, bool isPropertyPage = false)
        {
            RepositoryItemLookUpEdit editor = new RepositoryItemLookUpEdit()
            {
                AcceptEditorTextAsNewValue = DefaultBoolean.False,
                AllowNullInput = DefaultBoolean.True,
                AutoHeight = false,
                BestFitMode = BestFitMode.BestFitResizePopup,
                Name = isPropertyPage ? "_leFlangeStandardLanguageEdit_PropertyEdit" : "_leFlangeStandardLanguageEdit",
                SearchMode = SearchMode.AutoFilter,
                CaseSensitiveSearch = false,
                TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard,
                ValidateOnEnterKey = true,
                ValueMember = BoltLanguageClass.ValueMember,
                DisplayMember = BoltLanguageClass.DisplayMember,
                ReadOnly = isReadOnly,
                NullText = string.Empty
            };

            // Add columns
            LookUpColumnInfo col1 = new LookUpColumnInfo(BoltLanguageClass.DisplayMember, PlantToolsResources.BoltCalculationSetup_BoltLanguage_Column_Language_Text, 20, FormatType.None, string.Empty, true, HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.Ascending, DefaultBoolean.Default);
            LookUpColumnInfo col2 = new LookUpColumnInfo(BoltLanguageClass.LanguageCode, PlantToolsResources.BoltCalculationSetup_BoltLanguage_Column_LanguageCode_Text);
            LookUpColumnInfo col3 = new LookUpColumnInfo(BoltLanguageClass.ValueMember, PlantToolsResources.BoltCalculationSetup_BoltLanguage_Column_RegionCode_Text);
            editor.Columns.AddRange(new LookUpColumnInfo[] { col1, col2, col3 });

            editor.DataSource = BoltLanguageClass.GetCultures(true);

            // Set handlers
            editor.Validating += OnFlangeStandardLanguageEdit_Validating;
            // A read-only tree cell shows its text in parentheses and gets no clear button; every
            // other editor gets a Delete button at index 0.
            if (isReadOnly && !isPropertyPage)
            {
                editor.CustomDisplayText += OnFlangeStandardLanguageEdit_CustomDisplayText;
            }
            else
            {
                EditorButton btnClear = new EditorButton(ButtonPredefines.Delete) 
                { 
                    SuperTip = new SuperToolTip()
                    {
                        AllowHtmlText = DefaultBoolean.True,
                        Items =
                                {
                                new ToolTipTitleItem() { Text = PlantToolsResources.PlantTools_LookUpEdit_Supertip_ToolTipTitleItem_Text },
                                new ToolTipItem() { LeftIndent = 6, Text = PlantToolsResources.PlantTools_LookUpEdit_Supertip_ToolTipContentsItem_Text}
                                }
                    }
                };
                editor.Buttons.Insert(0, btnClear);
                // Inserting the clear button at index 0 moves the drop-down button to index 1, so
                // the action button index has to follow it.
                editor.ActionButtonIndex = 1;
                editor.ButtonClick += FlangeStandardLanguageEdit_PropertyEdit_ButtonClick;
            }

            return editor;
        }

        /// <summary>
        /// Gets the flange standard language editor.
        /// </summary>
        /// <param name="selectedData">The selected data.</param>
        /// <param name="fieldName">The default field name.</param>
        /// <param name="isReadOnly">if set to <c>true </c> this is read only.</param>
        /// <param name="isPropertyPage">We need to override readonly attribute based on whether it is property edit page or not</param>
        /// <returns>The repository item editor to use when editing this field</returns>
        public RepositoryItem GetFlangeStandardLanguagePropertyEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            RepositoryItem editor = null;
            // The tree cell is always read-only; only the property page can be editable, and only
            // when the caller did not already ask for read-only.
            isReadOnly = isReadOnly || !isPropertyPage;
            if (!isPropertyPage)
            {
                if (_leFlangeStandardLanguageEdit == null)
                {
                    _leFlangeStandardLanguageEdit = GetFlangeStandardLanguagePropertyEditorBase(isReadOnly, isPropertyPage);
                }
                editor = _leFlangeStandardLanguageEdit;
            }
            else
            {
                if (_leFlangeStandardLanguageEdit_PropertyEdit == null)
                {
                    _leFlangeStandardLanguageEdit_PropertyEdit = GetFlangeStandardLanguagePropertyEditorBase(isReadOnly, isPropertyPage);
                }
                editor = _leFlangeStandardLanguageEdit_PropertyEdit;
            }

            return editor;
        }

        /// <summary>
        /// Handles the Validating event of the language edit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void OnFlangeStandardLanguageEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextEdit edit = sender as TextEdit;
            BoltPartsFlangeStandard flangeStd = SelectedTreeData as BoltPartsFlangeStandard;
            // Language keys are stored trimmed and upper-case; when the region is not preferred
            // only the part before the first '-' is kept, so "en-us" becomes "EN-US" and then
            // "EN".
            string newLanguageStd = edit.EditValue?.ToString().Trim().ToUpper();
            if (newLanguageStd != null && !flangeStd.BoltParts.BoltCalculationSettings.BoltLanguageClass.RegionPrefered)
            {
                newLanguageStd = newLanguageStd.Split('-')[0];
            }
            flangeStd.FlangeStandardLanguageKey = newLanguageStd;
            FlangeStandardValidate(flangeStd, true);
            UpdateTreeData(true);
            RaiseNotifyHasChangesEvent();
        }

        /// <summary>
        /// Handles the OnFlangeStandardLanguageEdit_CustomDisplayText event of the repository.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CustomDisplayTextEventArgs"/> instance containing the event data.</param>
        private void OnFlangeStandardLanguageEdit_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.Value != null)
            {
                e.DisplayText = "(" + e.DisplayText + ")";
            }
        }

        /// <summary>
        /// Flanges the standard edit_ property edit_ button click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ButtonPressedEventArgs"/> instance containing the event data.</param>
        private void FlangeStandardLanguageEdit_PropertyEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (this._draggingFromPartsTree)
            {
                // since this handler is triggered only after the drag completes, this is
                // a good place to clear the dragging flag. This handler will be triggered
                // when the cancel button is clicked or normal save button click with dirty field.
                this._draggingFromPartsTree = false;
            }
            // clear button
            if (e.Button.Kind == ButtonPredefines.Delete)
            {
                BoltPartsFlangeStandard flangeStd = SelectedTreeData as BoltPartsFlangeStandard;
                // Clearing sets the language key to null and then runs the same validation and
                // refresh as a typed change, so the tree cell empties as well.
                flangeStd.FlangeStandardLanguageKey = null;
                FlangeStandardValidate(flangeStd, true);
                UpdateTreeData(true);
                RaiseNotifyHasChangesEvent();
            }
        }
        #endregion

        #region Flange Standard options event
        
        /// <summary>
        /// Gets the new flange standard name.
        /// </summary>
        /// <param name="spec">The spec.</param>
        ///  <param name="comment">The user defined description of the flange standard</param>
        /// <returns>
        /// New flange standard name
        /// </returns>
        private string GenerateNewFlangeStandardName(BoltPartsSpec spec, out string comment)
        {
            string flangeStdName = null;
            List<string> flangeStdNames = spec.FlangeStandardNamesList;
            // Numbering starts at 1 and goes up until the formatted name is not already in the
            // spec, so with "New 1" and "New 2" taken the result is "New 3".
            int i = 1;
            do
            {
                flangeStdName = string.Format(PlantToolsResources.BoltCalculationSetup_NewStandard, i);
                i++;
            }
            while (flangeStdNames.Contains(flangeStdName));
            flangeStdName = flangeStdName.Trim();
            comment = null;
            // When the generated name matches a catalog entry, the catalog key and its comment are
            // used, so the copy starts with the catalog description.
            if (spec.Parent.CatalogFlangeStandardsList.ContainsKey(flangeStdName))
            {
                KeyValuePair<string, string> det = spec.Parent.CatalogFlangeStandardsList
                        .SingleOrDefault(p => p.Key == flangeStdName);
                flangeStdName = det.Key;
                comment = det.Value;
            }

            return flangeStdName;
        }

        /// <summary>
        /// Called when [flange standard add join_ button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnFlangeStandardAddJoin_ButtonClick(object sender, System.EventArgs e)
        {
            TreeListNode selectedNode = this._tlPartsTree.FocusedNode;
            if (!selectedNode.Expanded)
            {
                selectedNode.Expand();
            }

            if (this._draggingFromPartsTree)
            {
                // since this handler is triggered only after the drag completes, this is
                // a good place to clear the dragging flag. This handler will be triggered
                // when the cancel button is clicked or normal save button click with dirty field.
                this._draggingFromPartsTree = false;
            }

            BoltPartsFlangeStandard flangeStd = selectedNode.Tag as BoltPartsFlangeStandard;
            if (flangeStd != null)
            {
                // The saved copy is a clone taken right after the joint is created, so later edits
                // can be compared with, or reverted to, the state it was added in.
                BoltPartsJoint joint = flangeStd.AddJoint(flangeStd.GenerateNewJointDefinition());
                joint.SaveCopy = joint.Clone();
                joint.IsNew = true;
                SelectedTreeData = joint;
                // The previously fresh node is reset before the new one is recorded, so only one
                // node at a time carries the fresh-added mark.
                ResetFreshAddedTreeNode();
                this._lastFreshAddedTreeNode = joint;
                (_lastFreshAddedTreeNode as BoltPartsJoint).IsFreshAdded = true;
                UpdateTreeData(false);
                RaiseNotifyHasChangesEvent();
            }
        }

        /// <summary>
        /// Called when [flange standard copy button click].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnFlangeStandardCopy_ButtonClick(object sender, System.EventArgs e)
        {
            TreeListNode selectedNode = this._tlPartsTree.FocusedNode;
            if (!selectedNode.Expanded)
            {
                selectedNode.Expand();
            }

            if (this._draggingFromPartsTree)
            {
                // since this handler is triggered only after the drag completes, this is
                // a good place to clear the dragging flag. This handler will be triggered
                // when the cancel button is clicked or normal save button click with dirty field.
                this._draggingFromPartsTree = false;
            }

            BoltPartsFlangeStandard flangeStd = selectedNode.Tag as BoltPartsFlangeStandard;
            if (flangeStd != null)
            {
                // The wait cursor is put back in the finally block so a failing copy cannot leave
                // the tree showing it.
                Cursor currentScreenCursor = this._tlPartsTree.Cursor;
                this._tlPartsTree.Cursor = Cursors.WaitCursor;
                try
                {
                    BoltPartsSpec spec = flangeStd.Parent;
                    string newName = GenerateNewFlangeStandardName(spec, out string comment);
                    // The copy gets the generated name and comment and is marked new and fresh so
                    // it behaves like a freshly added standard.
                    BoltPartsFlangeStandard copy = flangeStd.CopyAs(spec, newName, comment);
                    copy.IsNew= true;
                    copy.IsFreshAdded= true;
                    SelectedTreeData = copy;
                    ResetFreshAddedTreeNode();
                    this._lastFreshAddedTreeNode = copy;
                    UpdateTreeData(false);
                    RaiseNotifyHasChangesEvent();
                }
                finally
                {
                    this._tlPartsTree.Cursor = currentScreenCursor;
                }
            }
        }



        #endregion // FlangeStandardsPage event


        /// <summary>
        /// Gets the cached repository.
        /// </summary>
        /// <param name="selectedData">The selected data.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="isReadOnly">While updating this parm set it forces the cell to be read-only if true.it </param>
        /// <param name="isPropertyPage">True if this the property page is requesting this editor.</param>
        /// <returns>The repository item editor to use when editing this field</returns>
        public RepositoryItem GetJointNameEditor(BoltPartsBase selectedData, string fieldName, ref bool isReadOnly, bool isPropertyPage = false, string partType = null)
        {
            RepositoryItem editor = null;
            // Only new joints get the editable lookup; saved joints get a read-only text cell that
            // shows the joint description instead of its name.
            if (selectedData.IsNew)
            {
                if (_leJointNameEdit == null)
                {
                    _leJointNameEdit = new RepositoryItemLookUpEdit()
                    {
                        AcceptEditorTextAsNewValue = DefaultBoolean.False,
                        AllowNullInput = DefaultBoolean.False,
                        AutoHeight = false,
                        BestFitMode = BestFitMode.BestFitResizePopup,
                        Name = "_leJointNameEdit",
                        SearchMode = SearchMode.AutoFilter,
                        TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard,
                        AllowDropDownWhenReadOnly = DefaultBoolean.True,
                        ReadOnly = true,
                        ValidateOnEnterKey = true,
                        ValueMember = "Name",
                        DisplayMember = "Description"
                    };

                    // The lookup lists flanged joints and falls back to all joints when there are
                    // none; this list is only read when the editor is first built.
                    List<P3dJoint> joints = PlantJointConfigurations.FlangedJoints;
                    if (joints == null || joints.Count == 0)
                    {
                        joints = PlantJointConfigurations.Joints;
                    }
                    _leJointNameEdit.Columns.AddRange(new LookUpColumnInfo[] { 
                            new LookUpColumnInfo("Description", PlantToolsResources.BoltCalculationSetup_Description_Caption, 20, FormatType.None, string.Empty, true, HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DefaultBoolean.False),
                            new LookUpColumnInfo("EndConditions1", SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("EndConditions1"), 20, FormatType.None, string.Empty, true, HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DefaultBoolean.False), 
                            new LookUpColumnInfo("EndConditions2", SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName("EndConditions2"), 20, FormatType.None, string.Empty, true, HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None, DefaultBoolean.False)
                        });
                    _leJointNameEdit.Validating += OnJointNameEdit_Validating;
                    _leJointNameEdit.Closed += OnJointNameEdit_PopupClosed;
                }
                editor = _leJointNameEdit;
                BoltPartsJoint joint = selectedData as BoltPartsJoint;
                if (joint != null)
                {
                    BoltPartsFlangeStandard standard = joint.Parent;
                    (editor as RepositoryItemLookUpEdit).DataSource = standard.GetJointNamesDataTable(true, null);
                    isReadOnly = false;
                }
            }
            else
            {
                if (_teJointNameEditRO == null)
                {
                    _teJointNameEditRO = new RepositoryItemTextEdit() { AutoHeight = false, ReadOnly = true, Name = "_teJointNameEditRO", ValidateOnEnterKey = true };
                    _teJointNameEditRO.CustomDisplayText += OnJointNameEditRO_CustomDisplayText;
                }
                editor = _teJointNameEditRO;
                isReadOnly = true;
            }
            return editor;
        }

        /// <summary>
        /// Handles the CustomDispalyText event of the Edit control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CustomDisplayTextEventArgs"/> instance containing the event data.</param>
        public void OnJointNameEditRO_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // An unknown joint name keeps the raw value as display text.
            P3dJoint joint = PlantJointConfigurations.GetJoint(e.Value.ToString());
            if (joint != null)
            {
                e.DisplayText = joint.Description;
            }
        }

        /// <summary>
        /// Gets the name of the current joint.
        /// </summary>
        /// <returns>The joint name</returns>
        private string GetCurrentJointName(out BoltPartsFlangeStandard flangeStd)
        {
            flangeStd = null;
            string jointName = null;
            if (this._tlPartsTree.FocusedNode != null)
            {
                // Reading the name also moves the selection to the focused node's data, so
                // SelectedTreeData follows the tree focus.
                SelectedTreeData = this._tlPartsTree.FocusedNode.Tag as BoltPartsBase;
                if (SelectedTreeData != null)
                {
                    jointName = SelectedTreeData.Name;
                    BoltPartsJoint joint = SelectedTreeData as BoltPartsJoint;
                    // The focused data is taken to be a joint here; the parent standard comes from
                    // that joint.
                    flangeStd = joint.Parent;
                }
            }
            return jointName;
        }

        private List<List<object>> GetJointNamesList(bool baseInit, bool isForCellEdit)
        {
            List<List<object>> fittingTypesList = new List<List<object>>();

            BoltPartsFlangeStandard flangeStd = null;
            string currentSchedule = null;
            // Outside cell editing no standard is looked up, so the result is an empty list.
            if (isForCellEdit)
            {
                currentSchedule = GetCurrentJointName(out flangeStd);
            }
            if (flangeStd != null)
            {
                fittingTypesList = flangeStd.GetJointNamesList(baseInit, currentSchedule);
            }
            return fittingTypesList;
        }
    }
}
