/*
 * Event handlers for a category settings form: they copy what the user edits in the detail
 * controls back onto the category selected in the list box, then re-check whether OK may be
 * enabled. Most handlers start from GetCurrentCategory, do nothing when no category is selected,
 * and write only when the control value differs from the stored one, so filling the controls from
 * a category leaves that category untouched. Expression fields are edited through a modal
 * ExpressionEditor loop. The two path fields share one pattern: placeholder styling, conversion to
 * formula form, a validity check, a reset menu entry, folder drag and drop, and a browse button.
 * Changing the document path can also push a new value into the backup path field while the backup
 * path has not been set explicitly.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using FenroNor.PlantToolResources.Resources;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors.DXErrorProvider;
using FenroNor.DevExpressUtils;
using log4net;
using DevExpress.XtraEditors.Controls;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;
using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
    public partial class CategorySettingsEditor : XtraFormWithHelpButton, IXtraSerializable
    {
        /// <summary>
        /// The inequality check keeps a no-op event from refreshing the list; RefreshListView
        /// follows the write so the list box shows the new name straight away.
        /// </summary>
        private void OnNameTxtEdit_EditValueChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if(category != null && category.Name != _nameTxtEdit.Text)
            {
                category.Name = _nameTxtEdit.Text;
                RefreshListView();
                // Check ok button state
                ValidateOkButton();
            }
        }

        /// <summary>
        /// Reports whether any other category in _settings.Categories already uses name, comparing
        /// case-insensitively under the current culture, so "Pumps" and "PUMPS" clash. The selected
        /// category is skipped by reference, so it never collides with itself. Returns false when
        /// nothing is selected or the list is empty; name must not be null.
        /// </summary>
        private bool CheckForDuplicateCategoryName(string name)
        {
            bool res = false;
            Category category = GetCurrentCategory();
            if (category != null)
            {
                foreach (var cat in _settings.Categories)
                {
                    if (category != cat && name.Equals(cat.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Same test as the string overload, but takes the name from the given category instead of
        /// the selection, so any category, not only the selected one, can be checked; a null
        /// category or one whose name is unique yields false.
        /// </summary>
        private bool CheckForDuplicateCategoryName(Category category)
        {
            bool res = false;
            if(category != null)
            {
                string name = category.Name;
                foreach (var cat in _settings.Categories)
                {
                    if (category != cat && name.Equals(cat.Name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// The one source of "current" for every handler here; the as-cast yields null when nothing
        /// is selected or the item is not a Category, which is why callers check for null first.
        /// </summary>
        private Category GetCurrentCategory()
        {
            return _categoriesListBox.SelectedItem as Category;
        }

        private void OnCategoryCmbEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && _categoryCmbEdit.SelectedItem != null)
            {
                // SelectedItem holds the enum value itself, so it is unboxed directly; the null
                // check above keeps this cast from failing on an empty selection.
                var type = (CategoryConfig.CategoryType)_categoryCmbEdit.SelectedItem;
                if (category.CategoryType != type)
                {
                    category.CategoryType = type;
                    // After the type changes, the list selection handler is rerun for the same
                    // category, so whatever it loads per category is reloaded for the new type.
                    OnCategoriesListBox_SelectedIndexChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// Text for each entry in the drop-down list: the boxed CategoryType is shown by its
        /// display name; any failure is swallowed and leaves the editor's default text.
        /// </summary>
        private void OnCategoryCmbEdit_Properties_CustomItemDisplayText(object sender, CustomItemDisplayTextEventArgs e)
        {
            try
            {
                if (e.Value != null)
                {
                    var cat = (CategoryConfig.CategoryType)e.Value;
                    e.DisplayText = cat.GetDisplayName(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same conversion for the text shown in the closed editor, so the box and its list show
        /// matching names.
        /// </summary>
        private void OnCategoryCmbEdit_Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            try
            {
                if (e.Value != null)
                {
                    var cat = (CategoryConfig.CategoryType)e.Value;
                    e.DisplayText = cat.GetDisplayName(false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The list icon depends on the enabled state, so ImageIndex is recomputed from the
        /// category and the list is refreshed to show the new icon at once.
        /// </summary>
        private void OnCategoryEnableChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && category.Enabled != _categoryEnableChkBox.Checked)
            {
                category.Enabled = _categoryEnableChkBox.Checked;
                category.ImageIndex = category.GetInfoImageIndex();
                RefreshListView();
                // Check ok button state
                ValidateOkButton();
            }
        }

        /// <summary>
        /// The four document-view check boxes follow one pattern: write the flag only when it
        /// differs, then re-check the OK button; none of them refreshes the list.
        /// </summary>
        private void OnDocPropertiesChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && category.ShowProperties != _docPropertiessChkBox.Checked)
            {
                category.ShowProperties = _docPropertiessChkBox.Checked;
                // Check ok button state
                ValidateOkButton();
            }
        }

        private void OnDocDetailsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && category.ShowDetails != _docDetailsChkBox.Checked)
            {
                category.ShowDetails = _docDetailsChkBox.Checked;
                // Check ok button state
                ValidateOkButton();
            }
        }

        private void OnDocVersionsChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && category.ShowVersions != _docRevisionsChkBox.Checked)
            {
                category.ShowVersions = _docRevisionsChkBox.Checked;
                // Check ok button state
                ValidateOkButton();
            }
        }

        private void OnDocWorkHistoryChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && category.ShowWorkHistory != _docWorkHistoryChkBox.Checked)
            {
                category.ShowWorkHistory = _docWorkHistoryChkBox.Checked;
                // Check ok button state
                ValidateOkButton();
            }
        }

        /// <summary>
        /// Only the ellipsis button opens the expression dialog; other editor buttons are ignored
        /// here.
        /// </summary>
        private void OnDocNodeExpressionDescription_Edit_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                OnDocNodeExpression_EditDialog();
            }
        }

        /// <summary>
        /// Opens the expression editor for the selected category and loops until it has a non-empty
        /// result. OK with text applies it, OK with an empty expression reopens the dialog under a
        /// different title, and Cancel takes the stored expression as the result, so if the stored
        /// expression is itself empty, Cancel reopens the dialog too. Errors are shown as error 259
        /// and logged.
        /// </summary>
        private void OnDocNodeExpression_EditDialog()
        {
            try
            {
                var curCategory = GetCurrentCategory();
                if (curCategory == null)
                    return;

                // The properties offered in the dialog depend on the category type; the indexer
                // throws when the type has no entry, which lands in the catch below.
                var cats = _categorizedProperties[curCategory.CategoryType];
                string expr = curCategory.DocNodeExpression;
                ExpressionEditor dlg = new ExpressionEditor(expr, cats);
                string result = string.Empty;
                string title = PlantToolsResources.SettingsEditor_ExpressionEditor_Title;
                while (string.IsNullOrEmpty(result))
                {
                    if (dlg.ShowDialog(this, title) == DialogResult.OK)
                    {
                        result = dlg.Expression;
                        if (!string.IsNullOrEmpty(result))
                        {
                            // The same dialog text is converted twice: with the first flag true
                            // for the visible text box, and with it false for the value kept on
                            // the category; only that second form is compared against the stored
                            // expression.
                            UpdateDocNodeExpression(result, curCategory);
                            expr = ConvertBetweenDisplayNamesAndPropertyNames(result, false, false, curCategory.CategoryType);
                            if (curCategory.DocNodeExpression != expr)
                            {
                                curCategory.DocNodeExpression = expr;
                                // Set flag to indicate change was explicit
                                curCategory.IsDocNodeExpressionExplicitChanged = true;
                                // Check ok button state
                                ValidateOkButton();
                            }

                        }
                        else
                        {
                            // Reached when OK was pressed with an empty expression; the loop
                            // condition still holds, so the dialog is shown again with this title.
                            title = PlantToolsResources.SettingsEditor_ExpressionEditor_Title_Empty;
                        }
                    }
                    else
                    {
                        // Cancel keeps the stored expression; a non-empty value ends the loop
                        // without changing anything.
                        result = curCategory.DocNodeExpression;
                    }
                }

            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(259, this, $"{Text} ({"OnExpressionEditBtn_Click "})", ex.Message, ex);
                Log.Error(String.Join(@"OnExpressionEditBtn_Click", ex.Message), ex);
            }
        }

        /// <summary>
        /// Fills only the visible text box; the category itself is updated by the caller. Does
        /// nothing when category is null.
        /// </summary>
        private void UpdateDocNodeExpression(string baseExpression, Category category)
        {
            if (category != null)
            {
                _dwgNodeExpressionDescription_Edit.Text = ConvertBetweenDisplayNamesAndPropertyNames(baseExpression, true, false, category.CategoryType);
            }
        }

        private void OnDocPathSubfolderUseChkBox_CheckedChanged(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null && category.PathUseSubFolders != _docPathSubfolderUse.Checked)
            {
                category.PathUseSubFolders = _docPathSubfolderUse.Checked;
                // Check ok button state
                ValidateOkButton();
            }
        }

        /// <summary>
        /// Styles the document path editor by whether it shows its placeholder. While Text equals
        /// NullText, the font becomes italic and gray and the earlier fore colour is kept in
        /// _savedTextColor. Otherwise italic is removed, the colour is put back, the appearance
        /// overrides are switched off and _savedTextColor is reset to Transparent. New fonts are
        /// built from the current appearance font, so other style bits such as bold survive.
        /// </summary>
        void DocPathTextEdit_UpdateTextStyle()
        {
            Font normalFont = _docPathTextEdit.Properties.Appearance.Font;
            if (_docPathTextEdit.Text == _docPathTextEdit.Properties.NullText) // Text is empty? Display as italic with gray text color.
            {
                if (!_savedTextColor.Equals(_docPathTextEdit.Properties.Appearance.ForeColor))
                {
                    // Save the original (currently) text color.
                    _savedTextColor = _docPathTextEdit.Properties.Appearance.ForeColor;
                }
                // set italic font style
                _docPathTextEdit.Properties.Appearance.Font = new Font(normalFont, normalFont.Style | FontStyle.Italic);
                _docPathTextEdit.Properties.Appearance.ForeColor = Color.Gray;
                _docPathTextEdit.Properties.Appearance.Options.UseFont = true;
                _docPathTextEdit.Properties.Appearance.Options.UseForeColor = true;
            }
            else
            {
                // remove fontstyle italic
                _docPathTextEdit.Properties.Appearance.Font = new Font(normalFont, normalFont.Style & ~FontStyle.Italic);
                //reset the text color to the default value
                _docPathTextEdit.Properties.Appearance.ForeColor = _savedTextColor;
                // With UseFont and UseForeColor off, the appearance values stop applying and the
                // editor falls back to its default look.
                _docPathTextEdit.Properties.Appearance.Options.UseFont = false;
                _docPathTextEdit.Properties.Appearance.Options.UseForeColor = false;
                _savedTextColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Typing, reset, drop and browse all end by setting the editor text, so this one handler
        /// covers all of them.
        /// </summary>
        private void OnDocPathTextEdit_TextChanged(object sender, EventArgs e)
        {
            // Reset the font style to its default
            DocPathTextEdit_UpdateTextStyle();

            Category category = GetCurrentCategory();

            if (category != null && category.Path != _docPathTextEdit.Text)
            {
                // The text may contain bracketed formula variables, so it is resolved to a real
                // directory first and that result is checked; an invalid path is not stored, but
                // the OK check below still runs for this editor.
                if (IsValidPath(CategorySettings.GetProjectDirectoryFromFormula(_docPathTextEdit.Text, category.CategoryType)))
                {
                    category.Path = _docPathTextEdit.Text;
                    // Set flag to indicate change was explicit
                    category.IsPathExplicitChanged = true;


                    // While the backup path has not been set explicitly, the backup editor is
                    // reloaded from the category's backup path. Its text then equals
                    // category.DocBackupPath, so the backup text-changed handler finds no
                    // difference and does not mark the backup path as explicit.
                    if(!category.IsBackupPathExplicitChanged)
                    {
                        _docBackupPathTextEdit.Text = category.DocBackupPath;
                    }


                }
            }

            // Check ok button state
            ValidateOkButton(_docPathTextEdit);
        }

        /// <summary>
        /// Adds a reset-to-default entry to the editor's context menu. The tag scan keeps the entry
        /// from being added twice when the menu already holds it; it matches on tag text, not on
        /// caption.
        /// </summary>
        private void OnDocPathTextEdit_BeforeShowMenu(object sender, BeforeShowMenuEventArgs e)
        {
            bool existTag = false;
            for (int i = e.Menu.Items.Count - 1; i >= 0; i--)
            {
                if (e.Menu.Items[i].Tag.ToString() == "_ResetToDefault")
                {
                    existTag = true;
                    break;
                }
            }

            if (!existTag)
            {
                DXMenuItem itemReset = new DXMenuItem(
                                    PlantToolsResources.SettingsEditor_ResetToDefault_MenuLine,
                                    OnDocPathTextEdit_ResetMenuItemClick,
                                    PlantToolsResources.reset_16x16);
                itemReset.BeginGroup = true;
                itemReset.Tag = "_ResetToDefault";
                e.Menu.Items.Add(itemReset);
            }
        }
        /// <summary>
        /// Resets the document path of the current category to its default.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void OnDocPathTextEdit_ResetMenuItemClick(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null)
            {
                // Settings standard path for document category (the current category)
                SetDefaultDocumentPath(category);
                // Set tooltip info
                UpdateDocPathTextEditTooltip(category);
                // Maybe another, i.e the Ok button state
                ValidateOkButton(_docPathTextEdit);
            }
        }

        /// <summary>
        /// Only the first dropped path is used, and only when it is an existing directory; it is
        /// stored in formula form through UpdatePathTextEditWithFormula.
        /// </summary>
        private void OnDocPathTextEdit_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (System.IO.Directory.Exists(droppedFilePaths[0]))
                {
                    UpdatePathTextEditWithFormula(droppedFilePaths[0]);
                }
            }
        }
        /// <summary>
        /// Shows the copy cursor when the first dragged path is a folder and refuses anything that
        /// is not a file drop; a dragged file that is not a folder leaves the effect as it was.
        /// </summary>
        private void OnDocPathTextEdit_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (System.IO.Directory.Exists(droppedFilePaths[0]))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Checks a resolved path in two steps. The whole string must match _isValidLocalOrUNCPath,
        /// then everything after the text captured by its "drive" group must be free of the
        /// system's invalid path characters and of : / ? * and ". For example, if the drive group
        /// captures "C:" in "C:\Docs\PID", the rest "\Docs\PID" passes, while "C:\Docs:old" fails
        /// on its second colon.
        /// </summary>
        private bool IsValidPath(string path)
        {
            bool bIsValid = true;

            if (!_isValidLocalOrUNCPath.IsMatch(path))
            {
                bIsValid = false;
            }
            else
            {
                // Skipping the drive prefix is what lets the colon after a drive letter pass while
                // any later colon is rejected.
                int driveLen = _isValidLocalOrUNCPath.Match(path).Groups["drive"].Value.Length;

                string regexSearch = new string(System.IO.Path.GetInvalidPathChars());
                regexSearch += ":/?*\"";
                // Regex.Escape keeps the collected characters literal inside the character class.
                Regex r = new Regex("[" + Regex.Escape(regexSearch) + "]");

                if (r.IsMatch(path.Substring(driveLen, path.Length - driveLen)))
                {
                    bIsValid = false;
                }
            }

            return bIsValid;
        }

        private void OnDocPathTextEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                OnDocPath_Browse();
            }
        }

        /// <summary>
        /// Opens a folder browser. It starts from the current text, or, when that is empty or the
        /// placeholder, from the "doc" folder returned by GetCurrentProjectFolders, with the user's
        /// Personal folder as fallback when no folder set is returned. Formula text is resolved
        /// before it goes to the dialog, and the chosen folder is turned back into formula form.
        /// </summary>
        private void OnDocPath_Browse()
        {
            var fbd = new FolderBrowserDialog();
            fbd.Description = PlantToolsResources.SettingsEditor_DocPathTextEditSelectBtn_Description;

            var cat = GetCurrentCategory().CategoryType;
            var dirs = CategorySettings.GetCurrentProjectFolders(cat);
            string initialDir = dirs != null ? dirs["doc"] : Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string path = string.IsNullOrEmpty(_docPathTextEdit.Text) || _docPathTextEdit.Text == _docPathTextEdit.Properties.NullText ? initialDir : _docPathTextEdit.Text;
            fbd.SelectedPath = CategorySettings.GetProjectDirectoryFromFormula(path, cat);
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                UpdatePathTextEditWithFormula(fbd.SelectedPath);
            }
        }

        /// <summary>
        /// Builds the path editor's super tooltip: a title, the variable help lines, a separator,
        /// and a last line that shows the resolved directory when the text contains "[", otherwise
        /// an example formula.
        /// </summary>
        private void UpdateDocPathTextEditTooltip(Category category)
        {

            ToolTipTitleItem head = new ToolTipTitleItem();
            ToolTipItem tip = new ToolTipItem();
            ToolTipSeparatorItem sep = new ToolTipSeparatorItem();
            ToolTipTitleItem vars = new ToolTipTitleItem();

            head.Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Variables;

            tip.LeftIndent = 6;
            tip.Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path
                + System.Environment.NewLine + PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name
                + System.Environment.NewLine;

            vars.LeftIndent = 6;
            vars.Text = _docPathTextEdit.Text.Contains("[")
                ? CategorySettings.GetProjectDirectoryFromFormula(this._docPathTextEdit.Text, category.CategoryType)
                : $"{PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Example}: [PP]\\PID DWG";

            SuperToolTip sTip = new SuperToolTip();
            sTip.Items.Add(head);
            sTip.Items.Add(tip);
            sTip.Items.Add(sep);
            sTip.Items.Add(vars);
            _docPathTextEdit.SuperTip = sTip;
        }

        /// <summary>
        /// Converts a real folder into formula form for the category's type and writes it to the
        /// path editor, which runs the text-changed logic above; category defaults to the selected
        /// one.
        /// </summary>
        private void UpdatePathTextEditWithFormula(string folder, Category category = null)
        {
            if (category == null)
                category = GetCurrentCategory();

            _docPathTextEdit.Text = CategorySettings.GetProjectDirectoryWithFormula(folder, category.CategoryType);
            // Set tooltip info
            UpdateDocPathTextEditTooltip(category);
        }

        private void OnDwgFileNameExpression_Edit_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                OnDwgFileNameExpression_EditDialog();
            }
        }

        /// <summary>
        /// Same loop as OnDocNodeExpression_EditDialog, for the file-name expression. It draws on
        /// _categorizedFileNameProperties, passes the third conversion flag as true, reports error
        /// 260, and re-checks OK for the file-name editor only.
        /// </summary>
        private void OnDwgFileNameExpression_EditDialog()
        {
            try
            {

                var curCategory = GetCurrentCategory();
                if (curCategory == null)
                    return;

                var cats = _categorizedFileNameProperties[curCategory.CategoryType];
                string expr = string.Copy(curCategory.DocFileNameExpression);
                ExpressionEditor dlg = new ExpressionEditor(expr, cats);
                string result = string.Empty;
                string title = PlantToolsResources.SettingsEditor_DwgFileNameExpressionEditor_Title;
                while (string.IsNullOrEmpty(result))
                {
                    if (dlg.ShowDialog(this, title) == DialogResult.OK)
                    {
                        result = dlg.Expression;
                        if (!string.IsNullOrEmpty(result))
                        {
                            UpdateDwgFileNameExpression(result, curCategory);
                            // Stored form: first flag false and third flag true, where the
                            // doc-node expression passes false for the third flag.
                            expr = ConvertBetweenDisplayNamesAndPropertyNames(result, false, true, curCategory.CategoryType);
                            if (curCategory.DocFileNameExpression != expr)
                            {
                                curCategory.DocFileNameExpression = expr;
                                // Set flag to indicate change was explicit
                                curCategory.IsDocFileNameExplicitChanged = true;
                                // Check ok button state
                                ValidateOkButton(_dwgFileNameExpression_Edit);
                            }
                        }
                        else
                        {
                            title = PlantToolsResources.SettingsEditor_DwgFileNameExpressionEditor_Error_Title;
                        }
                    }
                    else
                    {
                        // Cancel keeps the stored expression; if that is empty, the dialog
                        // reopens.
                        result = curCategory.DocFileNameExpression;
                    }
                }

            }
            catch (Exception ex)
            {
                GenericDialog.ShowError(260, this, $"{Text} ({"OnDwgFileNameExpression_EditBtn_Click "})", ex.Message, ex);
                Log.Error(String.Join(@"OnDwgFileNameExpression_EditBtn_Click", ex.Message), ex);
            }
        }

        private void UpdateDwgFileNameExpression(string baseExpression, Category category)
        {
            if (category != null)
            {
                _dwgFileNameExpression_Edit.Text = ConvertBetweenDisplayNamesAndPropertyNames(baseExpression, true, true, category.CategoryType);
            }
        }

        /// <summary>
        /// Copies the uniqueness check box onto ProjectUniqueDocName; failures are shown as error
        /// 261 and logged instead of leaving the event handler.
        /// </summary>
        private void OnDwgFileName_Unique_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Category curCategory = GetCurrentCategory();
                if (curCategory == null)
                    return;
                
                if (curCategory.ProjectUniqueDocName != _dwgFileName_Unique.Checked)
                {
                    curCategory.ProjectUniqueDocName = _dwgFileName_Unique.Checked;
                    // Check ok button state
                    ValidateOkButton();
                }
            }

            catch (Exception ex)
            {
                GenericDialog.ShowError(261, this, $"{Text} ({"OnDwgFileName_Unique_CheckedChanged "})", ex.Message, ex);
                Log.Error(String.Join(@"OnDwgFileName_Unique_CheckedChanged", ex.Message), ex);
            }

        }
        /// <summary>
        /// Same placeholder styling as DocPathTextEdit_UpdateTextStyle, for the backup editor. It
        /// keeps its own saved colour in _savedBackupTextColor, so the two editors do not overwrite
        /// each other's colour.
        /// </summary>
        void DocBackupPathTextEdit_UpdateTextStyle()
        {
            Font normalFont = _docBackupPathTextEdit.Properties.Appearance.Font;
            if (_docBackupPathTextEdit.Text == _docBackupPathTextEdit.Properties.NullText) // Text is empty? Display as italic with gray text color.
            {
                if (!_savedBackupTextColor.Equals(_docBackupPathTextEdit.Properties.Appearance.ForeColor))
                {
                    // Save the original (currently) text color.
                    _savedBackupTextColor = _docBackupPathTextEdit.Properties.Appearance.ForeColor;
                }
                // set italic font style
                _docBackupPathTextEdit.Properties.Appearance.Font = new Font(normalFont, normalFont.Style | FontStyle.Italic);
                _docBackupPathTextEdit.Properties.Appearance.ForeColor = Color.Gray;
                _docBackupPathTextEdit.Properties.Appearance.Options.UseFont = true;
                _docBackupPathTextEdit.Properties.Appearance.Options.UseForeColor = true;
            }
            else
            {
                // remove fontstyle italic
                _docBackupPathTextEdit.Properties.Appearance.Font = new Font(normalFont, normalFont.Style & ~FontStyle.Italic);
                //reset the text color to the default value
                _docBackupPathTextEdit.Properties.Appearance.ForeColor = _savedBackupTextColor;
                _docBackupPathTextEdit.Properties.Appearance.Options.UseFont = false;
                _docBackupPathTextEdit.Properties.Appearance.Options.UseForeColor = false;
                _savedBackupTextColor = Color.Transparent;
            }
        }

        /// <summary>
        /// Unlike the document path handler, this one runs the OK check only when the text differs
        /// from the stored backup path, and it updates no other field.
        /// </summary>
        private void OnDocBackupPathTextEdit_TextChanged(object sender, EventArgs e)
        {
            DocBackupPathTextEdit_UpdateTextStyle();

            Category category = GetCurrentCategory();

            if (category != null && category.DocBackupPath != _docBackupPathTextEdit.Text)
            {
                // Resolved before validation, as for the document path; an invalid path is not
                // stored, but the OK check still runs.
                if (IsValidPath(CategorySettings.GetProjectDirectoryFromFormula(_docBackupPathTextEdit.Text, category.CategoryType)))
                {
                    category.DocBackupPath = _docBackupPathTextEdit.Text;
                    // Set flag to indicate change was explicit
                    category.IsBackupPathExplicitChanged = true;
                }

                // Check ok button state
                ValidateOkButton(_docBackupPathTextEdit);
            }
        }

        /// <summary>
        /// Backup-path version of the reset menu hook, with its own tag so it checks for its own
        /// reset entry.
        /// </summary>
        private void OnDocBackupPathTextEdit_BeforeShowMenu(object sender, BeforeShowMenuEventArgs e)
        {
            bool existTag = false;
            for (int i = e.Menu.Items.Count - 1; i >= 0; i--)
            {
                if (e.Menu.Items[i].Tag.ToString() == "_ResetBackupToDefault")
                {
                    existTag = true;
                    break;
                }
            }

            if (!existTag)
            {
                DXMenuItem itemReset = new DXMenuItem(
                    PlantToolsResources.SettingsEditor_ResetToDefault_MenuLine,
                    OnDocBackupPathTextEdit_ResetMenuItemClick,
                    PlantToolsResources.reset_16x16);
                itemReset.BeginGroup = true;
                itemReset.Tag = "_ResetBackupToDefault";
                e.Menu.Items.Add(itemReset);
            }
        }

        /// <summary>
        /// Restores the default backup path for the selected category, refreshes the backup tooltip
        /// and re-checks OK for the backup editor.
        /// </summary>
        private void OnDocBackupPathTextEdit_ResetMenuItemClick(object sender, EventArgs e)
        {
            Category category = GetCurrentCategory();
            if (category != null)
            {
                // Settings standard path for document category (the current category)
                SetDefaultDocumentBackupPath(category);
                // Set tooltip info
                UpdateDocBackupPathTextEditTooltip();
                // Maybe another, i.e the Ok button state
                ValidateOkButton(_docBackupPathTextEdit);
            }
        }

        /// <summary>
        /// Same rule as for the document path: only the first dropped item is used, and only if it
        /// is an existing directory.
        /// </summary>
        private void OnDocBackupPathTextEdit_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (System.IO.Directory.Exists(droppedFilePaths[0]))
                {
                    UpdateBackupPathTextEditWithFormula(droppedFilePaths[0]);
                }
            }
        }

        private void OnDocBackupPathTextEdit_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFilePaths = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (System.IO.Directory.Exists(droppedFilePaths[0]))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The ellipsis button opens the backup folder browser; other buttons do nothing here.
        /// </summary>
        private void OnDocBackupPathTextEdit_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (e.Button.Kind == ButtonPredefines.Ellipsis)
            {
                OnDocBackupPath_Browse();
            }
        }
    }
}
