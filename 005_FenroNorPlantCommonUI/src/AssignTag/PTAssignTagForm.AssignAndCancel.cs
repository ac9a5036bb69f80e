using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenroNor.PlantCommonUI.AssignTag
{
	public partial class PTAssignTagForm : XtraFormWithHelpButton
	{
		private void OnBtnAssign_Click(object sender, EventArgs e)
		{
			try
			{
				// Validate the focused editor first so a value still being typed reaches the grid
				// before tag values are computed.
				if (ActiveControl is BaseEdit baseEdit)
					baseEdit.DoValidate();
				ValidateChildren();

				// Cross-PCF duplicate check
				if (_tagFormatGroups.Count > 0)
				{
					string activeClassName = _dataProvider.ClassName ?? string.Empty;
					string activeTagFormatName = _dataProvider.PrimaryTagFormatName ?? string.Empty;
					var duplicateConflicts = new List<(string TagFormatName, string TagValue, List<TagConflictLocation> Conflicts, bool IsActiveGroup)>();
					bool activeHasForeignOnly = false;
					bool crossGroupConflict = false;

					foreach (TagFormatGroup group in _tagFormatGroups)
					{
						if (group?.TagFormat == null)
							continue;
						string pcfName = group.TagFormat.Name ?? string.Empty;
						string tagValue = ComputeTagValue(group);
						// Skip empty tag values — they cannot produce a valid duplicate
						if (string.IsNullOrEmpty(tagValue))
							continue;
						if (!_dataProvider.IsTagUnique(pcfName, tagValue))
						{
							var conflicts = _dataProvider.GetTagConflictLocations(pcfName, tagValue) ?? new List<TagConflictLocation>();
							if (conflicts.Count > 0)
							{
								// With no primary tag format name, every group counts as active.
								// No tag format prefix is then added to its messages.
								bool isActiveGroup = string.IsNullOrEmpty(activeTagFormatName)
									|| string.Equals(pcfName, activeTagFormatName, StringComparison.OrdinalIgnoreCase);

								// Foreign = any conflict location is NOT a match against the
								// active context (open drawing AND same class). A conflict
								// without a known drawing is treated as foreign as well.
								if (isActiveGroup && _dataProvider.ProjectType != PickerProjectType.P3d)
								{
									// The reuse offer depends on this flag. It is set only when
									// every conflict location of the active group is in an open
									// drawing, has a drawing name, and has the same class as the
									// active object. A single location outside that context leaves
									// the flag false, and the result is the blocking error.
									bool allMatch = true;
									foreach (TagConflictLocation loc in conflicts)
									{
										if (!loc.IsInOpenDrawing || string.IsNullOrEmpty(loc.DrawingName)
											|| !string.Equals(loc.ClassName ?? string.Empty, activeClassName, StringComparison.OrdinalIgnoreCase))
										{
											allMatch = false;
											break;
										}
									}
									if (allMatch)
										activeHasForeignOnly = true;
								}
								else
								{
									// Conflicts in a non-active tag format, or any conflict in a
									// P3d project, always count as cross-group. That forces the
									// blocking error path even if the active group's conflicts
									// were local.
									crossGroupConflict = true;
								}

								duplicateConflicts.Add((pcfName, tagValue, conflicts, isActiveGroup));
							}
						}
					}

					// Also detect cross-group duplicates: two active groups computing the same tag value
					var crossGroupDuplicates = new List<(string Group1Name, string Group2Name, string TagValue)>();
					for (int i = 0; i < _tagFormatGroups.Count; i++)
					{
						var g1 = _tagFormatGroups[i];
						if (g1?.TagFormat == null) continue;
						string v1 = ComputeTagValue(g1);
						if (string.IsNullOrEmpty(v1)) continue;
						for (int j = i + 1; j < _tagFormatGroups.Count; j++)
						{
							var g2 = _tagFormatGroups[j];
							if (g2?.TagFormat == null) continue;
							string v2 = ComputeTagValue(g2);
							if (string.IsNullOrEmpty(v2)) continue;
							// Tag values here are compared case-sensitively. Tag format names and
							// class names elsewhere in this method are compared
							// case-insensitively.
							if (string.Equals(v1, v2, StringComparison.Ordinal))
							{
								crossGroupDuplicates.Add((
									g1.TagFormat.Name ?? string.Empty,
									g2.TagFormat.Name ?? string.Empty,
									v1));
							}
						}
					}
					if (crossGroupDuplicates.Count > 0)
						crossGroupConflict = true;

					if (duplicateConflicts.Count > 0 || crossGroupDuplicates.Count > 0)
					{
						var tagInfoList = new List<string>();
						foreach (var item in duplicateConflicts)
						{
							// Group by class. ClassDisplayName retained for display; class
							// comparisons are case-insensitive to handle casing variations
							// across dataset instances.
							var byClass = new Dictionary<string, (string Display, SortedSet<string> Drawings)>(StringComparer.OrdinalIgnoreCase);
							var classOrder = new List<string>();
							foreach (var c in item.Conflicts)
							{
								string classKey = c.ClassName ?? string.Empty;
								if (!byClass.TryGetValue(classKey, out var entry))
								{
									entry = (c.ClassDisplayName ?? string.Empty, new SortedSet<string>(StringComparer.OrdinalIgnoreCase));
									byClass[classKey] = entry;
									classOrder.Add(classKey);
								}
								if (!string.IsNullOrEmpty(c.DrawingName))
									entry.Drawings.Add(c.DrawingName);
							}

							foreach (string classKey in classOrder)
							{
								var entry = byClass[classKey];
								string msg;
								// If no location for this class has a drawing name, a message
								// naming only the class is used.
								if (entry.Drawings.Count == 0)
								{
									msg = $"The given Tag: {item.TagValue} is already used in class: {entry.Display}.";
								}
								else
								{
									string drawingList = string.Join(", ", entry.Drawings);
									msg = string.Format(
										PlantToolsResources.AssignTag_DuplicateTags_Content0,
										item.TagValue, drawingList, entry.Display);
								}

								// The intra-project message doesn't need the tag format
								// name prefix when the active project dialog only lists
								// the active tag — the grid row already identifies it.
								if (!item.IsActiveGroup)
									msg = item.TagFormatName + ": " + msg;

								tagInfoList.Add(msg);
							}
						}
						foreach (var cg in crossGroupDuplicates)
						{
							tagInfoList.Add(
								$"{cg.Group1Name} = {cg.Group2Name}: \"{cg.TagValue}\" used by two tag formats on this object.");
						}

						// Decide the dialog type:
						// - INTRA only (all conflicts in the active context): offer "Reuse tag" as a warning
						// - Any INTER (cross-project/drawing): error-style message with just Ok (block)
						bool allIntra = activeHasForeignOnly && !crossGroupConflict;

						// Reuse is offered only when at least one active-group conflict was fully
						// local and nothing set the cross-group flag. Otherwise the user gets the
						// blocking error.
						if (allIntra)
						{
							string reuseContent =
								string.Join(Environment.NewLine, tagInfoList) +
								Environment.NewLine + " " + Environment.NewLine +
								PlantToolsResources.AssignTag_DuplicateTags_ReuseHint;

							var dictReuse = (Dictionary<GenericDialogButtonKey, string>)null;
							GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK,
								PlantToolsResources.AssignTag_DuplicateTags_ReuseBtn, ref dictReuse);

							var result = GenericDialog.ShowOkCancelInfo(
								1390,
								this,
								PlantToolsResources.AssignTag_DuplicateTags_MainInstruction,
								reuseContent,
								dictReuse);

							// Only an OK result leads on to the reuse branch. Any other result
							// returns and leaves the dialog open with nothing written.
							if (result != DialogResult.OK)
								return;

							// Record the conscious reuse choice so PlantPicker's Save
							// Project can allow the save where it would otherwise be refused.
							ReuseTagRequested = true;
							DialogResult = DialogResult.OK;
							Close();
							return;
						}
						else
						{
							// The messages are joined with "|" rather than new lines for the error
							// dialog.
							string info2 = string.Join("|", tagInfoList);
							GenericDialog.ShowError(
								1389,
								this,
								PlantToolsResources.AssignTag_DuplicateTags_MainInstruction,
								info2);
							return;
						}
					}
				}

				// Build a set of (PropertyName, ClassName) already covered by active tag format groups
				var tpeKeys = new HashSet<(string, string)>();
				foreach (TagFormatGroup group in _tagFormatGroups)
				{
					foreach (TagPropertyEditor tpe in group.PropertyEditors)
						tpeKeys.Add((tpe.PropertyName, tpe.ClassOrCategory ?? string.Empty));
					if (!string.IsNullOrEmpty(group.TargetPropertyName))
						tpeKeys.Add((group.TargetPropertyName, string.Empty));
				}

				// Phase 1: Apply acquisition mode changes (Acquire -> Override transitions)
				foreach (TagFormatGroup group in _tagFormatGroups)
				{
					foreach (TagPropertyEditor editor in group.PropertyEditors)
					{
						if (editor.OriginalAcquisitionMode == AcquisitionMode.Acquire && editor.CurrentAcquisitionMode == AcquisitionMode.Override)
							_dataProvider.SetAcquisitionMode(editor.PropertyName, editor.ClassOrCategory ?? string.Empty, AcquisitionMode.Override);
					}
				}
				// Handle additional editors that are not part of any tag format group
				foreach (AdditionalPropertyEditor addEditor in _additionalPropertyEditors)
				{
					if (!tpeKeys.Contains((addEditor.PropertyName, addEditor.RelatedClassName ?? string.Empty)) &&
						addEditor.OriginalAcquisitionMode == AcquisitionMode.Acquire && addEditor.CurrentAcquisitionMode == AcquisitionMode.Override)
						_dataProvider.SetAcquisitionMode(addEditor.PropertyName, addEditor.RelatedClassName ?? string.Empty, AcquisitionMode.Override);
				}

				// Phase 2+3: Collect all tag format output properties (tag format fields + target properties),
				// compute tag value, then batch-write everything in one call
				var writes = new List<TagFormatPropertyWrite>();
				foreach (TagFormatGroup group in _tagFormatGroups)
				{
					foreach (TagPropertyEditor editor in group.PropertyEditors)
					{
						writes.Add(new TagFormatPropertyWrite
						{
							PropertyName = editor.PropertyName,
							Value = GetEditorStorageValue(editor),
							RelatedClassName = editor.ClassOrCategory ?? string.Empty
						});
					}
				}
				// Compute primary tag value (before writes, since it reads from grid editors)
				string? primaryTagValue = _tagFormatGroups.Count > 0 ? ComputeTagValue(_tagFormatGroups[0]) : null;
				// Collect target properties from groups 2+ (target property of each secondary group, e.g. label)
				for (int i = 1; i < _tagFormatGroups.Count; i++)
				{
					TagFormatGroup embGroup = _tagFormatGroups[i];
					if (!string.IsNullOrEmpty(embGroup.TargetPropertyName))
					{
						writes.Add(new TagFormatPropertyWrite
						{
							PropertyName = embGroup.TargetPropertyName,
							Value = ComputeTagValue(embGroup) ?? string.Empty,
							RelatedClassName = string.Empty
						});
					}
				}
				// Single batch write
				_dataProvider.SetPropertyValuesBatch(writes, primaryTagValue);
				// Autogen counters
				AdvanceAutogenCounters();
				// Phase 4a: Additional editors not covered by tag format groups
				foreach (AdditionalPropertyEditor addEditor in _additionalPropertyEditors)
				{
					if (!tpeKeys.Contains((addEditor.PropertyName, addEditor.RelatedClassName ?? string.Empty)))
					{
						string value = GetEditorValue(addEditor.Editor);
						_dataProvider.SetPropertyValue(addEditor.PropertyName, value, addEditor.RelatedClassName ?? string.Empty);
					}
				}

				// Phase 5: Apply any remaining acquisition mode changes not covered above
				foreach (TagFormatGroup group in _tagFormatGroups)
				{
					foreach (TagPropertyEditor editor in group.PropertyEditors)
					{
						// Undefined is never written back as a mode. A mode that is unchanged
						// needs no call.
						if (editor.CurrentAcquisitionMode != editor.OriginalAcquisitionMode &&
							editor.CurrentAcquisitionMode != AcquisitionMode.Unknown &&
							!(editor.OriginalAcquisitionMode == AcquisitionMode.Acquire && editor.CurrentAcquisitionMode == AcquisitionMode.Override))
						{
							_dataProvider.SetAcquisitionMode(editor.PropertyName, editor.ClassOrCategory ?? string.Empty, editor.CurrentAcquisitionMode);
						}
					}
				}
				// Handle remaining additional editor mode changes
				foreach (AdditionalPropertyEditor addEditor in _additionalPropertyEditors)
				{
					if (!tpeKeys.Contains((addEditor.PropertyName, addEditor.RelatedClassName ?? string.Empty)) &&
						addEditor.CurrentAcquisitionMode != addEditor.OriginalAcquisitionMode &&
						addEditor.CurrentAcquisitionMode != AcquisitionMode.Unknown &&
						!(addEditor.OriginalAcquisitionMode == AcquisitionMode.Acquire && addEditor.CurrentAcquisitionMode == AcquisitionMode.Override))
					{
						_dataProvider.SetAcquisitionMode(addEditor.PropertyName, addEditor.RelatedClassName ?? string.Empty, addEditor.CurrentAcquisitionMode);
					}
				}
				// Phase: Annotation
				if (_chkInsertAnnotation.Checked && _lstAnnotationStyles.SelectedItem != null)
				{
					_dataProvider.ApplyAnnotation(_lstAnnotationStyles.SelectedItem.ToString());
				}

				// A commit failure is only logged. The dialog still closes with OK.
				if (_editModeActive)
				{
					try { _dataProvider.CommitPickerSession(); } catch (Exception ex) { Log.Error(ex.Message, ex); }
					_editModeActive = false;
				}
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception exception)
			{
				Log.Error(exception.Message, exception);
				GenericDialog.ShowError(1385, PlantToolsResources.ErrorText, exception.Message, exception);
			}
		}

		private void OnBtnCancel_Click(object sender, EventArgs e)
		{
			if (_editModeActive)
			{
				// Rollback errors are swallowed and logged so Cancel always closes the form.
				try { _dataProvider.RollbackPickerSession(); } catch (Exception ex) { Log.Error(ex.Message, ex); }
				_editModeActive = false;
			}
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void ApplyAcquisitionModeGridCell(GridView view, Dictionary<string, AcquisitionCellInfo> acqCells, string fieldName, AcquisitionMode mode)
		{
			// A field without acquisition cell info is left untouched.
			if (!acqCells.TryGetValue(fieldName, out AcquisitionCellInfo? info)) return;
			info.CurrentMode = mode;
			if (info.AcqButton != null)
			{
				info.AcqButton.Image = (Image)(mode == AcquisitionMode.Acquire
					? PlantToolsResources.AcquiringMode_Icon_16x16
					: PlantToolsResources.OverrideMode_Icon_16x16);
				info.AcqButton.ToolTip = mode == AcquisitionMode.Acquire
					? PlantToolsResources.PropertiesPalette_Acquisition
					: PlantToolsResources.PropertiesPalette_Override;
			}
			if (view.Columns[fieldName]?.ColumnEdit is RepositoryItemButtonEdit btn)
				btn.ReadOnly = info.IsReadOnly || mode == AcquisitionMode.Acquire;
			// Find the TagPropertyEditor that owns this column and update its mode.
			TagFormatGroup? matchedGroup = null;
			string? matchedPropertyName = null;
			string matchedClassOrCategory = string.Empty;
			foreach (TagFormatGroup group in _tagFormatGroups)
			{
				foreach (TagPropertyEditor tpe in group.PropertyEditors)
				{
					if (string.Equals(tpe.GridColumnFieldName, fieldName, StringComparison.Ordinal))
					{
						tpe.CurrentAcquisitionMode = mode;
						// Every editor bound to this column gets the new mode. Only the first
						// match is used for propagation to other groups.
						if (matchedGroup == null)
						{
							matchedGroup = group;
							matchedPropertyName = tpe.PropertyName;
							matchedClassOrCategory = tpe.ClassOrCategory ?? string.Empty;
						}
						if (mode == AcquisitionMode.Acquire)
						{
							// Revert displayed value to the actual acquired value so the user
							// sees the discarded manual value replaced immediately.
							string acquiredValue = _dataProvider.GetPropertyValue(tpe.PropertyName, tpe.ClassOrCategory ?? string.Empty) ?? string.Empty;
							if (tpe.GridView != null && tpe.GridColumnFieldName != null)
								tpe.GridView.SetRowCellValue(0, tpe.GridColumnFieldName, acquiredValue);
						}
					}
				}
			}
			// Refresh before propagating so the previews read the reverted cell values.
			view.RefreshData();
			// Propagate and update the tag previews after RefreshData.
			if (matchedGroup != null && !string.IsNullOrEmpty(matchedPropertyName))
			{
				PropagateAcquisitionModeToOtherGroups(matchedGroup, matchedPropertyName, matchedClassOrCategory, mode);
			}
			UpdateAllTagPreviews();
		}

		/// <summary>
		/// Read the grid cell value for a TagPropertyEditor (routes to grid cell or editor depending
		/// on whether the editor is a grid editor or a cloned editor).
		/// </summary>
		private static string GetTPEValue(TagPropertyEditor tpe)
		{
			// A grid-bound editor reads row 0 of its grid. A missing cell value yields an empty
			// string.
			if (tpe.GridView != null && tpe.GridColumnFieldName != null)
				return tpe.GridView.GetRowCellValue(0, tpe.GridColumnFieldName)?.ToString() ?? string.Empty;
			return GetEditorValue(tpe.Editor);
		}

		/// <summary>
		/// Set the grid cell value for a TagPropertyEditor (routes to grid cell or editor).
		/// </summary>
		private static void SetTPEValue(TagPropertyEditor tpe, string value)
		{
			if (tpe.GridView != null && tpe.GridColumnFieldName != null)
				tpe.GridView.SetRowCellValue(0, tpe.GridColumnFieldName, value ?? string.Empty);
			else
				SetEditorValue(tpe.Editor, value);
		}

		private void OnPTAssignTagForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			ShowHelp();
		}

		private void OnPTAssignTagForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			ShowHelp();
		}

		private void ShowHelp()
		{
			var url = PlantToolsResources.PTAssignTagForm_HelpSource;
			try
			{
				// If no help viewer is set, nothing is shown and no fallback is tried.
				GenericDialog.HelpViewerBase?.ShowHelp(url);
			}
			catch (Exception exception)
			{
				Log.Error("[ShowHelp] - ex", exception);
				// If the viewer throws, the help source is opened through the shell. Any failure
				// there is ignored.
				try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true }); } catch { /* ignore */ }
			}
		}

		// Cleanup

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
