using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using static FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards.BoltLengthStandardsBase;

namespace FenroNor.PlantProjectSetup.PlantProjectSetup
{
	/// <summary>
	/// Bolt calculation length setup class.
	/// </summary>
	public partial class PlantProjectSetupControlBoltCalculationLengthContent : XtraFormWithHelpButton
	{
		#region Methods

		/// <summary>
		/// Updates the enabled state of the standards top buttons.
		/// </summary>
		private void UpdateStandardsTopButtonsState()
		{
			bool enabled = (SelectedTreeData != null);

			// Set the enabled state of the top buttons.
			_tbStandards.Enabled = enabled;

			if (_plantProjectSetupControl.LockedMode)
			{
				enabled = false;
				_tbStandards.AddBtn.Enabled = false;
				_tbStandards.DeleteBtn.Enabled = false;
				_tbStandards.RestoreBtn.Enabled = false;
			}

			if (enabled)
			{
				bool isPartType = (SelectedTreeData.ClassType == BoltLengthStandardsBase.BoltLengthStandardsClassType.PartType);

				_tbStandards.AddBtn.Enabled = enabled && isPartType;
				_tbStandards.DeleteBtn.Enabled = SelectedBoltLengthStandards.Where(o => o.IsRemovable && !o.IsDeleted).ToList().Count > 0;
				_tbStandards.RestoreBtn.Enabled = SelectedBoltLengthStandards.Where(o => o.HasDeleted).ToList().Count > 0;
				_tbStandards.ShowDeletedBtn.Enabled = HasDeleted;

				string description = SelectedPropertyDescription;

				_tbStandards.DeleteBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_DeleteBtn_ToolTip, description);
				_tbStandards.RestoreBtn_ToolTip = string.Format(PlantToolsResources.PlantProjectSetupControl_RestoreBtn_ToolTip, description);
			}
		}

		/// <summary>
		/// Adds a part type list node.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnAddPartTypeBtn_Click(object sender, EventArgs e)
		{
			string newName = null;
			List<string> existingNames = BoltLengthStandards.PartTypeNamesList;
			List<string> allNames = BoltLengthStandards.GetBoltSinglePartTypeList(false, null);

			if (allNames != null)
			{
				newName = allNames.First();
			}
			else
			{
				int i = 1;

				do
				{
					newName = string.Format(PlantToolsResources.BoltCalculationSetup_NewPartType, i);
					i++;
				}
				while (existingNames.Contains(newName));
			}

			// Add a new part type and directly mark it as fresh added. This will cause the node to be handled differently in UIs.
			BoltLengthStandardsPartType boltLengthStandardsPartType = BoltLengthStandards.AddPartType(newName, false);

			boltLengthStandardsPartType.IsFreshAdded = true;

			// Selects the newly added/copied item.
			SelectedTreeData = boltLengthStandardsPartType;

			// Ensure a consistent state in all levels of detail.
			ResetFreshAddedTreeNode();

			// The last new item is this one.
			_lastFreshAddedTreeNode = boltLengthStandardsPartType;

			// Refresh tree data and ensure showing deleted nodes if setting is true. Does not set modified and not raise the settings has changed event.
			UpdateTreeData(false);

			RaiseNotifyHasChangesEvent();
		}

		/// <summary>
		/// Deletes the selected tree node data. That is, removes the selected nodes from list displaying and does not list them any more. The nodes are only marked as removed.
		/// The removal is updated directly in the backup JSON file and in the runtime used JSON file as well, if the runtime JSON file does not does not differ from the backup.
		/// In all other cases the runtime JSON file is updated on application run.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnDeleteTreeItemBtn_Click(object sender, EventArgs e)
		{
			foreach (BoltLengthStandardsBase boltLengthStandardsBase in SelectedBoltLengthStandards)
			{
				boltLengthStandardsBase.SetIsDeleted(true, true);

				// If deleted nodes should not be displayed, set nearer treeNode to SelectedTreeNode.
				if (ShowMarkedForRemovedTreeNodes == false)
				{
					// Try to select the same tree node again. This can only work 
					// if the tree node is not deleted and filtered by default.
					TreeListNode newSelectTreeNode = SelectedTreeNode.NextNode;

					if (newSelectTreeNode == null)
					{
						newSelectTreeNode = SelectedTreeNode.PrevNode;
					}

					if (newSelectTreeNode == null)
					{
						newSelectTreeNode = SelectedTreeNode.ParentNode;
					}

					SelectedTreeNode = newSelectTreeNode;
				}
			}

			// Refresh tree data and ensure showing deleted nodes if setting is true.
			UpdateTreeData(false);

			UpdateStandardsTopButtonsState();

			RaiseNotifyHasChangesEvent();
		}

		/// <summary>
		/// Restores the selected tree node data. That is, it unmarks the node as removed. The nodes are only marked as removed.
		/// The removal is updated directly in the backup JSON file and in the runtime used JSON file as well, if the runtime JSON file does not does not differ from the backup.
		/// In all other cases the runtime JSON file is updated on application run.
		/// Since a restored node is displayed for sure, we don not need to take the ShowMarkedForRemovedTreeNodes setting into account.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnRestoreTreeItemBtn_Click(object sender, EventArgs e)
		{
			foreach (BoltLengthStandardsBase boltLengthStandardsBase in SelectedBoltLengthStandards)
			{
				boltLengthStandardsBase.SetIsDeleted(false, true);
			}

			// Refresh tree data and ensure showing deleted nodes if setting is true.
			UpdateTreeData(false);

			UpdateStandardsTopButtonsState();

			RaiseNotifyHasChangesEvent();
		}

		/// <summary>
		/// Is called when the button ShowDeletedBtn is clicked. 
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnShowDeletedTreeItemBtn_Click(object sender, EventArgs e)
		{
			ShowMarkedForRemovedTreeNodes = _tbStandards.ShowDeletedBtn_Checked;

			// set the correct item selected, because of ShowRemovedNodes.
			if (ShowMarkedForRemovedTreeNodes == false)
			{
				List<TreeListNode> visitedNodes = new List<TreeListNode>();
				TreeListNode prevNode = SelectedTreeNode;
				TreeListNode nextNode = SelectedTreeNode;
				BoltLengthStandardsBase boltLengthStandardsBase = nextNode.Tag as BoltLengthStandardsBase;

				while (boltLengthStandardsBase != null && boltLengthStandardsBase.IsDeleted == true)
				{
					nextNode = prevNode.NextNode;

					if (nextNode == null || visitedNodes.Contains(nextNode) == true)
					{
						nextNode = prevNode.PrevNode;
					}

					if (nextNode == null || visitedNodes.Contains(nextNode) == true)
					{
						nextNode = prevNode.ParentNode;
					}

					// nextNode cab be null if there is no valid node in the tree (for example every valve part is deleted and not displayed.
					boltLengthStandardsBase = nextNode?.Tag as BoltLengthStandardsBase;
					prevNode = nextNode;
					visitedNodes.Add(prevNode);
				}
				// nextNode can be null if the tree does not contain valid nodes. 
				SelectedTreeNode = nextNode;
			}

			// Refresh tree data and ensure showing or hiding deleted nodes.
			UpdateTreeData(false);
		}

		/// <summary>
		/// Is called when tooltip is raised. Combines the tree node data and the column's tooltip to give a combined tooltip output.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnStandards_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
		{
			if (e.SelectedControl == _tlStandards)
			{
				// Get the node under the mouse.
				TreeListHitInfo info = _tlStandards.CalcHitInfo(e.ControlMousePosition);

				if (info.HitInfoType == HitInfoType.Cell)
				{
					object tooltipObject = new TreeListCellToolTipInfo(info.Node, info.Column, null);
					// Get data object behind the node. If the root node is hit there do not return a tooltip.
					BoltLengthStandardsBase boltLengthStandardsBase = info.Node.Tag as BoltLengthStandardsBase;

					string tooltipText = null;

					if (boltLengthStandardsBase != null)
					{
						if (info.Column == _tlStandardTreeActionColumn)
						{
							tooltipText = string.Format(boltLengthStandardsBase.ClassType == BoltLengthStandardsClassType.PartType ?
								PlantToolsResources.PlantProjectSetupControl_AddBtn_ToolTip :
								PlantToolsResources.PlantProjectSetupControl_CopyAsNewBtn_ToolTip, PlantToolsResources.BoltCalculationSetup_Standard_Property);
						}
						else
						{
							// Try to get a refreshed error description.
							string errorText = null;

							if (boltLengthStandardsBase.ClassType == BoltLengthStandardsClassType.PartType)
							{
								BoltLengthStandardsPartType boltLengthStandardsPartType = boltLengthStandardsBase as BoltLengthStandardsPartType;

								if (info.Column == _tcStandardsMainColumn)
								{
									errorText = boltLengthStandardsPartType.PartTypeErrorText;
								}
								else if (info.Column == _tcStandardsUnitOrIsBoltColumn)
								{
									errorText = PlantToolsResources.BoltCalculationSetup_IsBolt_Property;
								}
							}
							else if (boltLengthStandardsBase.ClassType == BoltLengthStandardsClassType.Standard)
							{
								BoltLengthStandardsStandard boltLengthStandardsStandard = boltLengthStandardsBase as BoltLengthStandardsStandard;

								if (info.Column == _tcStandardsMainColumn)
								{
									errorText = boltLengthStandardsStandard.StandardErrorText;
								}
							}

							tooltipText = string.IsNullOrEmpty(errorText) ? boltLengthStandardsBase.ToolTip : errorText;
						}
					}

					e.Info = new ToolTipControlInfo(tooltipObject, tooltipText);
				}
			}
		}

		/// <summary>
		/// Compares two BoltLengthStandardsBase items according to its values and depending on _isTreeSortNatural, _isTreeSortDescending and _isTreeSortIgnoreCase.
		/// </summary>
		/// <param name="firstNode">First node PartType.</param>
		/// <param name="secondNode">Second node PartType.</param>
		/// <returns>Comparison result. [Less than zero: firstNode is less than secondNode, Zero: firstNode is the same as secondNode, Greater than zero: firstNode is greater than secondNode.]</returns>
		public int TreeCompare(BoltLengthStandardsBase firstNode, BoltLengthStandardsBase secondNode)
		{
			if (firstNode != null && secondNode != null)
			{
				// For comparing we just use the upper string. This does not interfere with multilanguage, because we use the English text part only.
				// Comparing the upper string do not work for the following examples: b20/b1 b20/b2 b20/b3 b200/b1 b200/b2 b200/b3 b200/b4 b200/b5 b20/b6 b20/b7 b20/b8 b20/b9 bb20/1 bb20/2 bb20/3 bb200/1 bb200/2 bb200/3 bb200/4 bb200/5
				// However, because we just have some LengthStandards requiring a natural sort algorithm, this is ok.
				string firstString = _isTreeSortIgnoreCase ? firstNode.Name.ToUpper() : firstNode.Name;
				string secondString = _isTreeSortIgnoreCase ? secondNode.Name.ToUpper() : secondNode.Name;
				int result = 0;

				if (_isTreeSortNatural == true)
				{
					result = StringUtils.NaturalCompare(firstString, secondString, _treeSortDict);
				}
				else
				{
					result = firstString.CompareTo(secondString);
				}

				// Is the sort order descending?
				if (_isTreeSortDescending == true)
				{
					return -result;
				}

				return result;
			}
			else if (firstNode != null)
			{
				// Is the sort order descending?
				if (_isTreeSortDescending == true)
				{
					return 1;
				}

				return -1;
			}
			else if (secondNode != null)
			{
				// Is the sort order descending?
				if (_isTreeSortDescending == true)
				{
					return -1;
				}

				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Gets the standards spacer cell repository item editor.
		/// </summary>
		/// <returns>The repository item button editor.</returns>
		private RepositoryItemButtonEdit GetStandardsSpacerColumnEditor(BoltLengthStandardsBase.BoltLengthStandardsClassType type)
		{
			EditorButtonImageOptions buttonImageOptions = new EditorButtonImageOptions { Image = type == BoltLengthStandardsClassType.PartType ? PlantToolsResources.AddImage12x12 : PlantToolsResources.CopyImage12x12 };
			RepositoryItemButtonEdit button = new RepositoryItemButtonEdit { AutoHeight = true };
			EditorButton editorButton = new EditorButton(ButtonPredefines.Glyph, string.Empty, -1, true, true, false, buttonImageOptions, new KeyShortcut(Keys.None), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), new SerializableAppearanceObject(), string.Empty, type, null, ToolTipAnchor.Default);

			button.Buttons.Clear();
			button.Buttons.AddRange(new[] { editorButton });
			button.Name = (type == BoltLengthStandardsClassType.PartType) ? "_beStandardsAddStandard" : "_beStandardsCopyStandard";

			if (type == BoltLengthStandardsClassType.PartType)
			{
				editorButton.Click += OnStandardsAddStandard_ButtonClick;
			}
			else
			{
				editorButton.Click += OnStandardsCopyStandard_ButtonClick;
			}

			button.TextEditStyle = TextEditStyles.DisableTextEditor;

			return button;
		}

		/// <summary>
		/// Called when a custom node cell editor is required to edit the data. Sets the right cell repository item editor.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		private void OnStandards_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
		{
			// Get data object behind the node. If the root node is hit there do not return a cell.
			BoltLengthStandardsBase boltLengthStandardsBase = e.Node.Tag as BoltLengthStandardsBase;

			// Ensure at least editabl;e  properties are set with the correct repository item.
			if (boltLengthStandardsBase == null)
			{
				return;
			}

			// If edit part types or bolt variants.
			if (boltLengthStandardsBase.ClassType == BoltLengthStandardsClassType.PartType)
			{
				// The main text column.
				if (e.Column == _tcStandardsMainColumn)
				{
					// Provide the regular editor.
					if (boltLengthStandardsBase.IsNew)
					{
						if (_leStandardsPartTypeEdit == null)
						{
							List<string> source = BoltLengthStandards.GetBoltSinglePartTypeList(true, null);

							_leStandardsPartTypeEdit = new RepositoryItemLookUpEdit { AcceptEditorTextAsNewValue = DefaultBoolean.True, TextEditStyle = TextEditStyles.Standard, AutoHeight = false, BestFitMode = BestFitMode.BestFit, BestFitRowCount = source.Count, PopupWidthMode = PopupWidthMode.ContentWidth, Name = "_leStandardsPartTypeEdit", ShowFooter = false, ShowHeader = false, DataSource = source };
							_leStandardsPartTypeEdit.AllowDropDownWhenReadOnly = DefaultBoolean.False;

							_leStandardsPartTypeEdit.Validating += OnStandardsPartTypeEdit_Validating;
						}

						e.RepositoryItem = _leStandardsPartTypeEdit;
						e.RepositoryItem.ReadOnly = false;

						return;
					}
					else
					{
						// Provide the read-only editor.
						if (_teStandardsPartTypeEditRO == null)
						{
							_teStandardsPartTypeEditRO = new RepositoryItemTextEdit { AutoHeight = false, ReadOnly = true, Name = "_teStandardsPartTypeEditRO", ValidateOnEnterKey = true };
						}

						e.RepositoryItem = _teStandardsPartTypeEditRO;
						e.RepositoryItem.ReadOnly = true;

						return;
					}
				}
				else if (e.Column == _tcStandardsUnitOrIsBoltColumn)
				{
					if (boltLengthStandardsBase.IsNew == true)
					{
						// Provide the regular editor.
						if (_ceStandardsIsBoltEdit == null)
						{
							_ceStandardsIsBoltEdit = new RepositoryItemCheckEdit { AutoHeight = false, Caption = PlantToolsResources.BoltCalculationSetup_IsBolt_Property, Name = "_ceStandardsIsBoltEdit" };
							_ceStandardsIsBoltEdit.CheckedChanged += OnStandardsIsBoltEdit_CheckedChanged;
						}

						e.RepositoryItem = _ceStandardsIsBoltEdit;

						return;
					}
					else
					{
						// Provide the read-only editor.
						if (_ceStandardsIsBoltEditRO == null)
						{
							_ceStandardsIsBoltEditRO = new RepositoryItemCheckEdit { AutoHeight = false, Caption = PlantToolsResources.BoltCalculationSetup_IsBolt_Property, Name = "_ceStandardsIsBoltEdit", Enabled = false, ReadOnly = true };
						}

						e.RepositoryItem = _ceStandardsIsBoltEditRO;
						e.RepositoryItem.ReadOnly = true;

						return;
					}
				}
				else if (e.Column == _tlStandardTreeActionColumn)
				{
					if (_beStandardsAddStandard == null)
					{
						_beStandardsAddStandard = GetStandardsSpacerColumnEditor(boltLengthStandardsBase.ClassType);
					}

					e.RepositoryItem = _beStandardsAddStandard;
					return;
				}
			}
			else if (boltLengthStandardsBase.ClassType == BoltLengthStandardsClassType.Standard)
			{
				if (e.Column == _tcStandardsMainColumn)
				{
					if (_teStandardsStandardEdit == null)
					{
						_teStandardsStandardEdit = new RepositoryItemTextEdit { AutoHeight = false, ReadOnly = false, Name = "_teStandardsPartTypeEdit", ValidateOnEnterKey = true, AllowNullInput = DefaultBoolean.False, NullValuePromptShowForEmptyValue = true };
						_teStandardsStandardEdit.Validating += OnStandardsStandardEdit_Validating;
					}

					e.RepositoryItem = _teStandardsStandardEdit;
					e.RepositoryItem.ReadOnly = false;

					return;
				}
				else if (e.Column == _tcStandardsUnitOrIsBoltColumn)
				{
					if (_leStandardsLengthUnitEdit == null)
					{
						List<string> source = new List<string> { "mm", "in" };

						_leStandardsLengthUnitEdit = new RepositoryItemLookUpEdit { AcceptEditorTextAsNewValue = DefaultBoolean.False, AutoHeight = false, BestFitMode = BestFitMode.BestFit, BestFitRowCount = source.Count, PopupWidthMode = PopupWidthMode.ContentWidth, Name = "_leStandardsLengthUnitEdit", ShowFooter = false, ShowHeader = false, DataSource = source };

						_leStandardsLengthUnitEdit.CustomDisplayText += OnStandardsLengthUnitEdit_CustomDisplayText;
						_leStandardsLengthUnitEdit.EditValueChanged += OnStandardsLengthUnitEdit_EditValueChanged;
						_leStandardsLengthUnitEdit.Popup += OnStandardsLengthUnitEdit_Popup;
					}

					e.RepositoryItem = _leStandardsLengthUnitEdit;

					return;
				}
				else if (e.Column == _tcWeightUnitColumn)
				{
					if (_leStandardsWeightUnitEdit == null)
					{
						List<string> source = new List<string> { "kg", "lb" };

						_leStandardsWeightUnitEdit = new RepositoryItemLookUpEdit { AcceptEditorTextAsNewValue = DefaultBoolean.False, AutoHeight = false, BestFitMode = BestFitMode.BestFit, BestFitRowCount = source.Count, PopupWidthMode = PopupWidthMode.ContentWidth, Name = "_leStandardsWeightUnitEdit", ShowFooter = false, ShowHeader = false, DataSource = source };

						_leStandardsWeightUnitEdit.CustomDisplayText += OnStandardsWeightUnitEdit_CustomDisplayText;
						_leStandardsWeightUnitEdit.EditValueChanged += OnStandardsWeightUnitEdit_EditValueChanged;
						_leStandardsWeightUnitEdit.Popup += OnStandardsWeightUnitEdit_Popup;
					}

					e.RepositoryItem = _leStandardsWeightUnitEdit;

					return;
				}
				else if (e.Column == _tcStandardsCommentColumn)
				{
					if (_meStandardsCommentEdit == null)
					{
						_meStandardsCommentEdit = new RepositoryItemMemoExEdit { AutoHeight = false, Name = "_meStandardsCommentEdit", AllowDropDownWhenReadOnly = DefaultBoolean.True };

						_meStandardsCommentEdit.EditValueChanged += OnStandardsCommentEdit_EditValueChanged;
					}

					e.RepositoryItem = _meStandardsCommentEdit;

					return;
				}
				else if (e.Column == _tlStandardTreeActionColumn)
				{
					if (_beStandardsCopyStandard == null)
					{
						_beStandardsCopyStandard = GetStandardsSpacerColumnEditor(boltLengthStandardsBase.ClassType);
					}

					e.RepositoryItem = _beStandardsCopyStandard;
					return;
				}
			}
			// Do not edit anything else.
			e.RepositoryItem.ReadOnly = true;
			e.RepositoryItem = null;
		}

		/// <summary>
		/// Called before the editor is shown.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		[SuppressMessage("Major Code Smell", "S4144:Methods should not have identical implementations", Justification = "Is semantically different. Therefore S4144 is ignored.")]
		private void OnStandards_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeList treeList = sender as TreeList;

			// If edit part types or bolt variants.
			if (SelectedTreeData != null)
			{
				if (SelectedTreeData.ClassType == BoltLengthStandardsClassType.PartType && SelectedTreeData.IsNew == false)
				{
					// Not allowed to edit standard name.
					if (treeList.FocusedColumn != _tlStandardTreeActionColumn)
					{
						e.Cancel = true;
					}
				}
			}
		}

		/// <summary>
		/// Handles the shown editor: Restricts the values of part description.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Event arguments.</param>
		[SuppressMessage("Minor Code Smell", "S1871:Two branches in a conditional structure should not have exactly the same implementation", Justification = "Is semantically different. Therefore S1871 is ignored.")]
		private void OnStandards_ShownEditor(object sender, EventArgs e)
		{
			TreeList treeList = sender as TreeList;

			// If edit part types or bolt variants.
			if (SelectedTreeData != null)
			{
				if (SelectedTreeData.ClassType == BoltLengthStandardsClassType.PartType && SelectedTreeData.IsNew == true)
				{
					// Restrict the selectable part types.
					if (treeList.FocusedColumn == _tcStandardsMainColumn)
					{
						LookUpEdit lookUpEdit = (LookUpEdit)treeList.ActiveEditor;
						string editValue = null;

						if (lookUpEdit.EditValue != null)
						{
							editValue = lookUpEdit.EditValue.ToString();
						}

						List<string> source = BoltLengthStandards.GetBoltSinglePartTypeList(false, editValue);

						lookUpEdit.Properties.DataSource = source;
					}
				}
			}
		}
		#endregion
	}
}
