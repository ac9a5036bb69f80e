/*
 * Checks every category in the editor's settings, gathers error messages per category, and turns
 * them into HTML super tooltips on the OK button and on the small info buttons beside each field.
 * ValidateOkButton writes each category's error-info fields and fills a Category-keyed error
 * dictionary. SetOkButtonTooltip then sets the OK button's state and tooltip, and hooks mouse
 * handlers on the button panel that show that tooltip whenever the pointer is inside the OK
 * button's bounds. Links inside the tooltip come back through
 * OnOkBtnToolTipController_HyperlinkClick, which adds categories and validates again.
 * UpdateSelectedCategoryProperties copies the selected category into the edit controls, fills
 * defaults for new categories, and finally locks everything when the dialog is not editable.
 */
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Serializing;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using LogManager = log4net.LogManager;
using ILog = log4net.ILog;
using RegistrySettings = FenroNor.PlantToolsCommon.RegistrySettings;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
	public partial class CategorySettingsEditor : FenroNor.PlantToolsCommon.XtraFormWithHelpButton, IXtraSerializable
	{
		#region Methods

		/// <summary>
		/// Rebuilds all error info on each call, because each error field is set to null just
		/// before its check. When checkedControl is the path edit or the backup path edit, the
		/// current category is also checked against that edit's live text. With null, only stored
		/// values are checked.
		/// </summary>
		private void ValidateOkButton(Control checkedControl = null)
		{
			Category currentCategory = GetCurrentCategory();
			Dictionary<Category, List<string>> errDictSpec = new Dictionary<Category, List<string>>();

			// With no categories at all, one error entry is built under an unnamed placeholder
			// category. Its lines carry <href=...> links that the tooltip controller passes on to
			// the hyperlink handler. The early return leaves the per-field info buttons unchanged.
			if (_settings.Categories.Count == 0)
			{
				// A null name makes GenerateErrorTooltip show the padded Global label as this
				// entry's heading.
				var ecat = new Category() { Name = null };
				AddError(errDictSpec, ecat, PlantToolsResources.SettingsEditor_ErrorTooltip_NoCategory1);
				AddError(errDictSpec, ecat, PlantToolsResources.SettingsEditor_ErrorTooltip_NoCategory2 + Environment.NewLine);
				AddError(errDictSpec, ecat, PlantToolsResources.SettingsEditor_ErrorTooltip_NoCategory3 + " ");
				AddError(errDictSpec, ecat, "    <href=ResetToDefault>" +
										PlantToolsResources.SettingsEditor_ErrorTooltip_NoCategory4 + "</href>");
				AddError(errDictSpec, ecat, PlantToolsResources.SettingsEditor_ErrorTooltip_NoCategory5);
				AddError(errDictSpec, ecat, "    <href=newCategory>" +
										PlantToolsResources.SettingsEditor_ErrorTooltip_NoCategory6 + "</href>");

				SetOkButtonTooltip(errDictSpec);
				return;
			}

			foreach (Category category in _settings.Categories)
			{
				// Only the current category is also tested against the live text of the path
				// edits.
				bool isCurrentItem = category == currentCategory;
				string catName = category.Name;

				// Name
				category.NameErrorInfo = null;
				if (string.IsNullOrEmpty(catName))
				{
					category.NameErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_NoName;
					AddError(errDictSpec, category, category.NameErrorInfo);
				}
				else if (CheckForDuplicateCategoryName(category))
				{
					category.NameErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_NoUniqueName;
					AddError(errDictSpec, category, category.NameErrorInfo);
				}

				// Path
				category.PathErrorInfo = null;
				// && binds tighter than ||, so the path fails in three cases: it is empty; its
				// stored formula does not resolve to a valid path; or, for the current category
				// when the path edit triggered the check, the edit's text does not resolve to a
				// valid path.
				if (string.IsNullOrEmpty(category.Path) ||
					!IsValidPath(CategorySettings.GetProjectDirectoryFromFormula(category.Path, category.CategoryType)) ||
					isCurrentItem && checkedControl == _docPathTextEdit &&
					!IsValidPath(CategorySettings.GetProjectDirectoryFromFormula(_docPathTextEdit.Text, category.CategoryType)))
				{
					category.PathErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_NoValidPath;
					AddError(errDictSpec, category, category.PathErrorInfo);
				}

				// FileNameExpression
				category.ExprErrorInfo = null;
				category.FileNameExprErrorInfo = null;
				if (string.IsNullOrEmpty(category.DocNodeExpression))
				{
					category.ExprErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_NodeTextEmpty;
					AddError(errDictSpec, category, category.ExprErrorInfo);
				}

				// Check also for doc file name expression
				if (string.IsNullOrEmpty(category.DocFileNameExpression))
				{
					category.FileNameExprErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_FileNameExprErrorInfo;
					AddError(errDictSpec, category, category.FileNameExprErrorInfo);
				}
                else
                {
                    // A FileName property must stand alone. FileName combined with any other
                    // property gives the FN error, while FileName by itself passes to the literal
                    // check below.
                    var expressionProps = CalculatedExpressionEvaluator.GetCategorizedPropertiesInExpression(category.DocFileNameExpression);

                    if (expressionProps.Contains("FileName") && expressionProps.Count > 1)
                    {
                        category.FileNameExprErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_FileNameExprFNErrorInfo;
                        AddError(errDictSpec, category, category.FileNameExprErrorInfo);
                    }
                    else
                    {
                        // The strings between quotes (') cannot contain invalid file name characters
                        List<string> badStr = null;
                        // Scans each quoted literal in the expression. IndexOfAny records only the
                        // first invalid file name character per literal, and a character already
                        // listed is skipped. So 'a/b' and 'c/d' report "/" once, and 'a/b:'
                        // reports only "/".
                        for (Match m = CalculatedExpressionEvaluator.StringInExpressionReg.Match(category.DocFileNameExpression); m.Success; m = m.NextMatch())
                        {
                            string gotString = m.Value;
                            int hasBC = gotString.IndexOfAny(Path.GetInvalidFileNameChars());
                            if (hasBC >= 0)
                            {
                                if (badStr == null)
                                    badStr = new List<string>();

                                string bc = gotString[hasBC].ToString();
                                if (!badStr.Contains(bc))
                                    badStr.Add(bc);
                            }
                        }

                        // badStr stays null when no literal holds a bad character, and the
                        // null-conditional comparison is then false.
                        if (badStr?.Count > 0)
                        {
                            category.FileNameExprErrorInfo =
                                string.Format(PlantToolsResources.SettingsEditor_ErrorTooltip_FileNameExprICErrorInfo, string.Join(", ", badStr));
                            AddError(errDictSpec, category, category.FileNameExprErrorInfo);
                        }
                    }
                }

				// Backup path
				category.BackupPathErrorInfo = null;
				if (string.IsNullOrEmpty(category.DocBackupPath) ||
					!IsValidPath(CategorySettings.GetProjectDirectoryFromFormula(category.DocBackupPath, category.CategoryType)) ||
					isCurrentItem && checkedControl == _docBackupPathTextEdit &&
					!IsValidPath(CategorySettings.GetProjectDirectoryFromFormula(_docBackupPathTextEdit.Text, category.CategoryType)))
				{
					category.BackupPathErrorInfo = PlantToolsResources.SettingsEditor_ErrorTooltip_BackupPathErrorInfo;
					AddError(errDictSpec, category, category.BackupPathErrorInfo);
				}

				// The list icon is recomputed from the error fields that were just set.
				category.ImageIndex = category.GetInfoImageIndex();
				// Runs once per category inside the loop, each time with the errors gathered so
				// far. The last run sees the full dictionary, and each run also refreshes the list
				// view and the OK button state.
				SetOkButtonTooltip(errDictSpec);
			}

			// Reads the current category again after the loop. Each info button then gets a
			// tooltip built from that field's single message and is shown only while that field
			// has an error.
			currentCategory = GetCurrentCategory();
			if (currentCategory != null)
			{
				// Category
				GenerateErrorTooltip(_nameTxtEdit_Info, currentCategory.NameErrorInfo);
				_nameTxtEdit_Info.Visible = currentCategory.HasNameErrorInfo;

				// Document Path
				GenerateErrorTooltip(_docPathTextEdit_Info, currentCategory.PathErrorInfo);
				_docPathTextEdit_Info.Visible = currentCategory.HasPathErrorInfo;

				// DXFNodeSummary
				GenerateErrorTooltip(_dwgNodeExpressionDescription_Edit_Info, currentCategory.ExprErrorInfo);
				_dwgNodeExpressionDescription_Edit_Info.Visible = currentCategory.HasExprErrorInfo;

				// DXFFileName
				GenerateErrorTooltip(_dwgFileNameExpression_Edit_Info, currentCategory.FileNameExprErrorInfo);
				_dwgFileNameExpression_Edit_Info.Visible = currentCategory.HasFileNameExprErrorInfo;

				// Backup Path
				GenerateErrorTooltip(_docBackupPathTextEdit_Info, currentCategory.BackupPathErrorInfo);
				_docBackupPathTextEdit_Info.Visible = currentCategory.HasBackupPathErrorInfo;
			}
		}

		/// <summary>
		/// Builds the HTML text with a bold italic heading for each category, followed by its
		/// messages indented one per line; a &lt;br&gt; separates categories. For example, A with
		/// e1 and e2 and B with e3 gives "&lt;i&gt;&lt;b&gt;A&lt;/b&gt;&lt;/i&gt;&lt;br&gt;
		/// e1&lt;br&gt;    e2&lt;br&gt;&lt;br&gt;&lt;i&gt;&lt;b&gt;B&lt;/b&gt;&lt;/i&gt;&lt;br&gt;
		/// e3&lt;br&gt;".
		/// </summary>
		private bool GenerateErrorTooltip(SimpleButton control, Dictionary<Category, List<string>> errorDict)
		{
			string errText = string.Empty;
			foreach (KeyValuePair<Category, List<string>> entry in errorDict)
			{
				Category cat = entry.Key;
				string catName = !string.IsNullOrEmpty(cat.Name) ? cat.Name : " " + PlantToolsResources.SettingsEditor_ErrorTooltip_Global + " ";

				errText += string.Format("{0}<i><b>{1}</b></i><br>", string.IsNullOrEmpty(errText) ? string.Empty : "<br>",
					string.IsNullOrEmpty(catName) ? "<<" + PlantToolsResources.SettingsEditor_ErrorTooltip_NotNamed + ">>" : catName);

				foreach (string errDesc in entry.Value)
				{
					errText += string.Format("    {0}<br>", errDesc);
				}

				// Only named categories get their list icon refreshed here, so the placeholder
				// entry is skipped.
				if (!string.IsNullOrEmpty(cat.Name))
					cat.ImageIndex = cat.GetInfoImageIndex();
			}

			return GenerateErrorTooltip(control, errText);
		}

		/// <summary>
		/// Returns true when a super tip was attached. Null or empty text disposes and removes any
		/// existing tip, so a field without errors loses its tooltip.
		/// </summary>
		private bool GenerateErrorTooltip(SimpleButton control, string errText = null)
		{
			bool isButSuperTip = false;

			#region Document Paths
			if (string.IsNullOrEmpty(errText))
			{
				if (control.SuperTip != null)
				{
					control.SuperTip.Dispose();
					control.SuperTip = null;
				}
			}
			else
			{
				ToolTipTitleItem superTipTitle = new ToolTipTitleItem();
				superTipTitle.Text = PlantToolsResources.SettingsEditor_ErrorTooltip_Title;

				ToolTipItem superTipItem_1 = new ToolTipItem();
				superTipItem_1.LeftIndent = 6;
				superTipItem_1.Text = errText;

				ToolTipSeparatorItem superTipSeparator = new ToolTipSeparatorItem();

				ToolTipTitleItem superLinkInfo = new ToolTipTitleItem();
				superLinkInfo.LeftIndent = 6;
				superLinkInfo.Text = PlantToolsResources.SettingsEditor_ErrorTooltip_Info;

				// AllowHtmlText makes the <i>, <b>, <br> and <href> tags in the message text
				// render as markup.
				SuperToolTip superToolTip1 = new SuperToolTip() { AllowHtmlText = DefaultBoolean.True };
				superToolTip1.Items.Add(superTipTitle);
				superToolTip1.Items.Add(superTipItem_1);
				superToolTip1.Items.Add(superTipSeparator);
				superToolTip1.Items.Add(superLinkInfo);

				control.SuperTip = superToolTip1;
				// Removing the handler before adding it keeps exactly one subscription on the
				// shared controller, however often tooltips are rebuilt.
				_okBtnToolTipController.HyperlinkClick -= OnOkBtnToolTipController_HyperlinkClick;
				_okBtnToolTipController.HyperlinkClick += OnOkBtnToolTipController_HyperlinkClick;

				isButSuperTip = true;
			}
			#endregion

			return isButSuperTip;
		}

		/// <summary>
		/// The link names match the href values written in ValidateOkButton, and any other link is
		/// ignored. Both cases refresh the top buttons, the edit controls and validation, so the OK
		/// tooltip reflects the new categories.
		/// </summary>
		void OnOkBtnToolTipController_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			switch (e.Link)
			{
				case "ResetToDefault":
				{
					// Every default category is added to the current settings. The defaults first
					// take the current settings' project accessor.
					var defCatSetting = DefaultConfiguration.CreateDefaultCategorySettings();
					defCatSetting.PrjCategorizedPropsAccessor = _settings.PrjCategorizedPropsAccessor;
					foreach (var cat in defCatSetting.Categories)
					{
						_settings.AddCategory(cat);
					}
					UpdateTopButtonsState();
					UpdateSelectedCategoryProperties();
					ValidateOkButton(null);
					break;
				}
				case "newCategory":
					AddCategory();
					UpdateTopButtonsState();
					UpdateSelectedCategoryProperties();
					ValidateOkButton(null);
					break;
			}
		}
        
		/// <summary>
		/// OK is enabled only when there are no errors and the settings report changes. The panel
		/// handlers are kept in fields so they can be removed later.
		/// </summary>
		private void SetOkButtonTooltip(Dictionary<Category, List<string>> errorDict)
		{
			bool isBtnEnable = errorDict.Count == 0;

			#region Document Paths
			if (!isBtnEnable)
			{
				GenerateErrorTooltip(_okBtn, errorDict);

				// An existing handler is removed before a new one is attached, so repeated
				// validation never stacks MouseMove or MouseLeave subscriptions on the panel.
				if (_buttonPanel_MouseMove_Handler != null)
				{
					_buttonPanel.MouseMove -= _buttonPanel_MouseMove_Handler;
					_buttonPanel_MouseMove_Handler = null;
				}
				_buttonPanel_MouseMove_Handler = new System.Windows.Forms.MouseEventHandler(OnButtonPanel_MouseMove);
				_buttonPanel.MouseMove += _buttonPanel_MouseMove_Handler;

				if (_buttonPanel_MouseLeave_Handler != null)
				{
					_buttonPanel.MouseLeave -= _buttonPanel_MouseLeave_Handler;
					_buttonPanel_MouseLeave_Handler = null;
				}
				_buttonPanel_MouseLeave_Handler = new EventHandler(OnButtonPanel_MouseLeave);
				_buttonPanel.MouseLeave += _buttonPanel_MouseLeave_Handler;
			}
			else
			{
				// With no errors the tooltip is cleared and the panel handlers are removed, so no
				// hint appears over the OK button.
				_okBtn.SuperTip = null;

				if (_buttonPanel_MouseMove_Handler != null)
				{
					_buttonPanel.MouseMove -= _buttonPanel_MouseMove_Handler;
					_buttonPanel_MouseMove_Handler = null;
				}

				if (_buttonPanel_MouseLeave_Handler != null)
				{
					_buttonPanel.MouseLeave -= _buttonPanel_MouseLeave_Handler;
					_buttonPanel_MouseLeave_Handler = null;
				}
			}
			#endregion

			RefreshListView();
			_okBtn.Enabled = isBtnEnable && _settings.HasChanges();
		}

		/// <summary>
		/// Adds a message under a category name and skips text already listed for that name; unlike
		/// the Category overload, this one has no null check on the dictionary.
		/// </summary>
		private void AddError(Dictionary<string, List<string>> errorDict, string catName, string errDescription)
		{
			if (errorDict.ContainsKey(catName))
			{
				if (!errorDict[catName].Contains(errDescription))
					errorDict[catName].Add(errDescription);
			}
			else
			{
				errorDict[catName] = new List<string>() { errDescription };
			}
		}

		/// <summary>
		/// Adds a message under a category and skips text already in that category's list, so a
		/// message is never listed twice for one category. A null dictionary makes this a no-op.
		/// </summary>
		private void AddError(Dictionary<Category, List<string>> errorDict, Category category, string errDescription)
		{
			if (errorDict == null) return;

			if (errorDict.ContainsKey(category))
			{
				if (!errorDict[category].Contains(errDescription))
					errorDict[category].Add(errDescription);
			}
			else
			{
				errorDict[category] = new List<string>() { errDescription };
			}
		}

		/// <summary>
		/// Shows the tracked button's super tip through the shared controller, anchored at that
		/// button. It does nothing when no button is tracked or the button has no tip.
		/// </summary>
		protected void ShowHint()
		{
			if (_currentToolTipShownOnButton == null) return;
			var superTip = _currentToolTipShownOnButton.SuperTip;
			if (superTip == null) return;

			var args = _okBtnToolTipController.CreateShowArgs();
			args.SelectedControl = _currentToolTipShownOnButton;
			args.ToolTipType = ToolTipType.SuperTip;
			args.SuperTip = superTip;

			_okBtnToolTipController.ShowHint(args);
		}

		/// <summary>
		/// Clearing the tracked button lets the next move over OK show the hint again.
		/// </summary>
		protected void HideHint()
		{
			_currentToolTipShownOnButton = null;
			_okBtnToolTipController.HideHint();
		}

		/// <summary>
		/// Compares the pointer position from the panel event with the OK button's bounds. While
		/// the hint is already tracked for OK, the early return keeps it from being shown again on
		/// every move.
		/// </summary>
		private void OnButtonPanel_MouseMove(object sender, MouseEventArgs e)
		{
			if (_okBtn.Bounds.Contains(e.Location))
			{
				if (_okBtn == _currentToolTipShownOnButton) return;

				_currentToolTipShownOnButton = _okBtn;
				if (_currentToolTipShownOnButton != null)
					ShowHint();
			}
			else
			{
				HideHint();
			}
		}

		private void OnButtonPanel_MouseLeave(object sender, EventArgs e)
		{
			HideHint();
		}

		private void OnCancelBtn_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Documents are only looked up when the path has no error, so a category with an invalid
		/// path counts as having none.
		/// </summary>
		private bool HasSelectedCategoryDocuments(Category category)
		{
			bool hasDocs = false;
			if (!category.HasPathErrorInfo)
			{
				hasDocs = _prjCategorizedPropsAccessor.GetSelectedCategoryDocuments(category).Any();
			}

			return hasDocs;
		}

		/// <summary>
		/// isDocTreeVisible is false only for Spec, isDwgOptionsEnabled is false for Spec, Iso and
		/// RelatedFiles, and isFileOptionsEnabled is false for Spec and Iso. isChangeDwgOptions is
		/// true for new categories or those with no documents found. For example, an existing Pid
		/// category with documents gets a disabled type combo and path edit.
		/// </summary>
		private void UpdateSelectedCategoryProperties()
		{
			Category category = GetCurrentCategory();
			if (category != null)
			{
				bool isDocTreeVisible = (category.CategoryType != CategoryType.Spec);
				bool isDwgOptionsEnabled = (category.CategoryType != CategoryType.Iso) && (category.CategoryType != CategoryType.RelatedFiles) && isDocTreeVisible;
				bool isFileOptionsEnabled = (category.CategoryType != CategoryType.Iso) && isDocTreeVisible;
				bool isChangeDwgOptions = category.IsNewCategory || !HasSelectedCategoryDocuments(category);

				// Category
				_nameTxtEdit.Enabled = true;
				_nameTxtEdit.Text = category.Name;

				SetCategoryTypeSelectionList();
				_categoryCmbEdit.Enabled = isChangeDwgOptions;
				_categoryCmbEdit.SelectedItem = category.CategoryType;

				_categoryEnableChkBox.Enabled = true;
				_categoryEnableChkBox.Checked = category.Enabled;

				_docPropertiessChkBox.Enabled = isDwgOptionsEnabled;
				// Each checkbox's Checked is combined with its Enabled condition, so a disabled
				// box shows unchecked even when the stored flag is true.
				_docPropertiessChkBox.Checked = isDwgOptionsEnabled && category.ShowProperties;

				_docDetailsChkBox.Enabled = isDwgOptionsEnabled;
				_docDetailsChkBox.Checked = isDwgOptionsEnabled && category.ShowDetails;

				_docRevisionsChkBox.Enabled = isDwgOptionsEnabled;
				_docRevisionsChkBox.Checked = isDwgOptionsEnabled && category.ShowVersions;

				_docWorkHistoryChkBox.Enabled = isDwgOptionsEnabled;
				_docWorkHistoryChkBox.Checked = isDwgOptionsEnabled && category.ShowWorkHistory;

				// Document Path
				_docPathTextEdit.Enabled = isDocTreeVisible && isChangeDwgOptions;
				_docPathTextEdit.Text = category.Path;
				// The path edit is refilled for new categories, for empty paths, or when the edit
				// shows its NullText. A new category whose path was not explicitly changed, or any
				// category with an empty path, gets the default path. Otherwise the stored formula
				// is shown again.
				if (category.IsNewCategory || string.IsNullOrEmpty(category.Path) || _docPathTextEdit.Text == _docPathTextEdit.Properties.NullText)
				{
					if (category.IsNewCategory && !category.IsPathExplicitChanged || string.IsNullOrEmpty(category.Path))
					{
						SetDefaultDocumentPath(category);
					}
					else
					{
						UpdatePathTextEditWithFormula(category.Path);
					}
				}

				UpdateDocPathTextEditTooltip(category);

				_docPathSubfolderUse.Enabled = isFileOptionsEnabled && isChangeDwgOptions;
				_docPathSubfolderUse.Checked = isFileOptionsEnabled && category.PathUseSubFolders;

				// DocNodeExpression
				_dwgNodeExpressionDescription_Edit.Enabled = isDwgOptionsEnabled;
				string docNodeExpression = category.DocNodeExpression;
				// A new category whose node expression was not explicitly changed gets a default
				// that depends on its type. The result is converted and written back to the
				// category.
				if (category.IsNewCategory && !category.IsDocNodeExpressionExplicitChanged)
				{
					switch (category.CategoryType)
					{
						case CategoryType.Pid:
						case CategoryType.P3d:
						case CategoryType.Ortho:
							docNodeExpression = Category.DefaultDocNodeExpression;
							break;
						case CategoryType.Iso:
							docNodeExpression = Category.DefaultDocExpression;
							break;
						case CategoryType.RelatedFiles:
							docNodeExpression = Category.DefaultDocExtensionExpression;
							break;
						case CategoryType.Spec:
							// For Spec the node expression is left as stored. Only the path edit
							// is filled, falling back to the project's "doc" folder when the
							// category has no path.
							UpdatePathTextEditWithFormula(!string.IsNullOrEmpty(category.Path) ? category.Path : CategorySettings.GetCurrentProjectFolders(CategoryType.Spec)["doc"]);
							break;
					}

					docNodeExpression = ConvertBetweenDisplayNamesAndPropertyNames(docNodeExpression, false, false, category.CategoryType);
					category.DocNodeExpression = docNodeExpression;
				}

				// DocFileNameExpression
				string docFileNameExpression = category.DocFileNameExpression;
				// The default file name expression applies only to new, unedited categories, but
				// the conversion and write-back below run for every category.
				if (category.IsNewCategory && !category.IsDocFileNameExplicitChanged)
				{
				    docFileNameExpression = Category.DefaultFileNameExpression;
				}

                docFileNameExpression = ConvertBetweenDisplayNamesAndPropertyNames(docFileNameExpression, false, true, category.CategoryType);
                category.DocFileNameExpression = docFileNameExpression;

				// New categories are validated here, before the expression edits are filled, so
				// the HasFileNameExprErrorInfo and HasBackupPathErrorInfo values read below are
				// current for them.
				if (category.IsNewCategory)
				{
					ValidateOkButton();
				}

				UpdateDocNodeExpression(docNodeExpression, category);
				// The file name, backup path and version/revision controls apply only to Pid, P3d
				// and Ortho categories.
				bool isDwgColumnsEnabled = (category.CategoryType == CategoryType.Pid || category.CategoryType == CategoryType.P3d || category.CategoryType == CategoryType.Ortho);
				UpdateDwgFileNameExpression(docFileNameExpression, category);
                // The file name expression edit stays enabled while its field has an error, even
                // when documents lock the other options; the backup path edit below follows the
                // same rule.
                _dwgFileNameExpression_Edit.Enabled = isDwgColumnsEnabled && (isChangeDwgOptions || category.HasFileNameExprErrorInfo);

                _dwgFileName_Unique.Enabled = isDwgColumnsEnabled && isChangeDwgOptions;
				_dwgFileName_Unique.Checked = isDwgColumnsEnabled && category.ProjectUniqueDocName;

				// Backup Path
				_docBackupPathTextEdit.Enabled = isDwgColumnsEnabled && (isChangeDwgOptions || category.HasBackupPathErrorInfo);
				_docBackupPathTextEdit.Text = category.DocBackupPath;
				// Follows the same refill rule as the document path, using the backup path
				// defaults.
				if (category.IsNewCategory || string.IsNullOrEmpty(category.DocBackupPath) || _docBackupPathTextEdit.Text == _docBackupPathTextEdit.Properties.NullText)
				{
					if (category.IsNewCategory && !category.IsBackupPathExplicitChanged || string.IsNullOrEmpty(category.DocBackupPath))
					{
						SetDefaultDocumentBackupPath(category);
					}
					else
					{
						UpdateBackupPathTextEditWithFormula(category.DocBackupPath);
					}
				}
				UpdateDocBackupPathTextEditTooltip();

				// Version/Revision
				_cbeVersionRevision_Activate.Enabled = isDwgColumnsEnabled && isChangeDwgOptions;
				// Revision activation is on only for Pid, P3d and Ortho categories, while the
				// configuration selector and the revision table key are set for every type.
				ActivateVersionRevision(isDwgColumnsEnabled && category.RevisionDefinitionEnabled);
				_configurationSelectorUtils.OnConfigurationSelector_SelectedIndexChanged(category.RevisionDefinitionKey);
				_cbeRevisionTableConfigSelector.EditValue = category.RevisionTableConfigKey ?? string.Empty;
			}
			else
			{
				UpdateSelectedCategoryProperties_NoCategory();
			}
			// Runs after both branches, so read-only mode overrides every Enabled value set above.
			UpdateSelectedCategoryProperties_NotValidForEdit();
		}

		/// <summary>
		/// With no selection, the main edits and checkboxes are cleared and disabled.
		/// </summary>
		private void UpdateSelectedCategoryProperties_NoCategory()
		{
			// Category
			_nameTxtEdit.Text = null;
			_nameTxtEdit.Enabled = false;

			_categoryCmbEdit.SelectedItem = null;
			_categoryCmbEdit.Enabled = false;

			_categoryEnableChkBox.Checked = false;
			_categoryEnableChkBox.Enabled = false;

			_docPropertiessChkBox.Checked = false;
			_docPropertiessChkBox.Enabled = false;

			_docRevisionsChkBox.Checked = false;
			_docRevisionsChkBox.Enabled = false;

			_docWorkHistoryChkBox.Checked = false;
			_docWorkHistoryChkBox.Enabled = false;

			// Document Path
			_docPathTextEdit.Text = null;
			_docPathTextEdit.Enabled = false;

			_docPathSubfolderUse.Enabled = false;
			_docPathSubfolderUse.Checked = false;

			_dwgNodeExpressionDescription_Edit.Text = null;
			_dwgNodeExpressionDescription_Edit.Enabled = false;

			_dwgFileName_Unique.Checked = false;
			_dwgFileName_Unique.Enabled = false;

			_docBackupPathTextEdit.Text = null;
			_docBackupPathTextEdit.Enabled = false;

			// Version/Revision
			_cbeVersionRevision_Activate.Checked = false;
			_cbeVersionRevision_Activate.Enabled = false;
		}

		/// <summary>
		/// When the dialog is not valid for edit, every edit and category button is disabled, OK is
		/// hidden, and Cancel is relabeled as Close.
		/// </summary>
		private void UpdateSelectedCategoryProperties_NotValidForEdit()
		{
			if (!_isValidForEdit)
			{
				_categoryEnableChkBox.Enabled = false;

				// Category
				_nameTxtEdit.Enabled = false;
				_categoryCmbEdit.Enabled = false;

				_docPropertiessChkBox.Enabled = false;
				_docRevisionsChkBox.Enabled = false;
				_docWorkHistoryChkBox.Enabled = false;
				_docDetailsChkBox.Enabled = false;

				// Document Path
				_docPathTextEdit.Enabled = false;

				_docPathSubfolderUse.Enabled = false;

				_dwgNodeExpressionDescription_Edit.Enabled = false;
				_dwgFileNameExpression_Edit.Enabled = false;
				_dwgFileName_Unique.Enabled = false;

				_docBackupPathTextEdit.Enabled = false;

				// Version/Revision
				_cbeVersionRevision_Activate.Enabled = false;

				// Category buttons
				_addCategoryBtn.Enabled = false;
				_deleteCategoryBtn.Enabled = false;
				_moveTopCategoryBtn.Enabled = false;
				_moveUpCategoryBtn.Enabled = false;
				_moveDownCategoryBtn.Enabled = false;
				_moveBottomCategoryBtn.Enabled = false;

				_okBtn.Enabled = false;
				_okBtn.Visible = false;
				_cancelBtn.Text = PlantToolsResources.CloseBtn;
			}
		}

		/// <summary>
		/// The default path is rendered into the path edit, and the edit's text is stored back, so
		/// category.Path matches what is shown. The explicit-change flag is cleared, so later
		/// refreshes of a new category keep applying the default.
		/// </summary>
		private void SetDefaultDocumentPath(Category category)
		{
			string path = CategorySettings.GetDefaultDocumentPath(category.CategoryType, false);
			UpdatePathTextEditWithFormula(path, category);
			category.Path = _docPathTextEdit.Text;
			category.IsPathExplicitChanged = false;
		}

		/// <summary>
		/// Clears DocBackupPath and passes null to the formula update, then stores whatever text
		/// the backup edit shows. The explicit-change flag is cleared, as for the document path.
		/// </summary>
		private void SetDefaultDocumentBackupPath(Category category)
		{
			category.DocBackupPath = null;
			var backupPath = category.DocBackupPath;
			UpdateBackupPathTextEditWithFormula(backupPath, category);
			category.DocBackupPath = _docBackupPathTextEdit.Text;
			category.IsBackupPathExplicitChanged = false;
		}

		/// <summary>
		/// Move buttons follow the list index. With a single category at index 0, both flags are
		/// true and all four move buttons are disabled. The call ends with ValidateOkButton, so the
		/// OK state follows every selection change.
		/// </summary>
		private void UpdateTopButtonsState()
		{
			Category category = GetCurrentCategory();
			_deleteCategoryBtn.Enabled = category != null;

			bool isFirstItemSelected = _categoriesListBox.SelectedIndex == 0;
			bool isLastItemSelected = _categoriesListBox.SelectedIndex == _settings.Categories.Count - 1;

			_moveTopCategoryBtn.Enabled = !isFirstItemSelected;
			_moveUpCategoryBtn.Enabled = !isFirstItemSelected;

			_moveDownCategoryBtn.Enabled = !isLastItemSelected;
			_moveBottomCategoryBtn.Enabled = !isLastItemSelected;

			ValidateOkButton();
		}
		#endregion
	}
}
