/*
 * Handles the category settings editor's buttons, checkboxes, selectors and form lifecycle.
 * ShowDialog validates the version revision key and builds a clone of the live CategorySettings.
 * The editor works only on that clone; on OK any changes are copied back into SettingsManager and
 * saved. Category reordering changes _settings.Categories in place and refreshes the bound list
 * box. The document backup path is turned from a real folder into a formula and back through
 * CategorySettings. On load and close, the form layout is restored from and saved to a workspace
 * XML file.
 */
using System;
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using FenroNor.PlantProjectConfig.Configs.RevDefinitionConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;
using FenroNor.PlantProjectSetup.ConfigurationSelectorUtils;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Serializing;
using log4net;
using Category = FenroNor.PlantProjectConfig.Configs.CategoryConfig.Category;

namespace FenroNor.PlantProjectSetup.CategorySettingsEditor
{
    public partial class CategorySettingsEditor : XtraFormWithHelpButton, IXtraSerializable
    {
        #region event handling
        #region button click

        /// <summary>
        /// Opens a folder browser that starts at the current backup path, or at the project's doc
        /// folder when the field is empty. The chosen folder is stored as a formula. It
        /// dereferences the current category without a check, so a category must be selected.
        /// </summary>
        private void OnDocBackupPath_Browse()
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog
            {
                Description = PlantToolsResources.SettingsEditor_DocBackupPathTextEditSelectBtn_Description
            };

            // Use project settings if available, otherwise use known folder
            // Initial folder is for the current project
            var currentCategory = GetCurrentCategory();
            var catType = currentCategory.CategoryType;

            // A non-null result must contain a "doc" key, because the dictionary indexer throws on
            // a missing key. With no project folders, the user's Personal folder is the fallback.
            Dictionary<string, string> folders = CategorySettings.GetCurrentProjectFolders(catType);
            var startDir = folders != null
                ? folders["doc"]
                : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string currentBackupPath;
            // The editor may show its NullText placeholder as text, so that value is treated the
            // same as an empty field.
            if (string.IsNullOrEmpty(_docBackupPathTextEdit.Text) || _docBackupPathTextEdit.Text == _docBackupPathTextEdit.Properties.NullText)
                currentBackupPath = startDir;
            else
                currentBackupPath = _docBackupPathTextEdit.Text;

            // The field may hold a formula with bracketed variables, so it is resolved to a
            // concrete directory that the folder dialog can open.
            folderDlg.SelectedPath = CategorySettings.GetProjectDirectoryFromFormula(currentBackupPath, catType);

            // On cancel the text field and tooltip are left as they were.
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                // to calculate substitution formula
                UpdateBackupPathTextEditWithFormula(folderDlg.SelectedPath);
            }
        }


        /// <summary>
        /// Builds a tooltip with a title, a list of the path variables, a separator and a last
        /// line. The last line shows the resolved path for the current text, or a fixed example. It
        /// must be called again whenever the text changes.
        /// </summary>
        private void UpdateDocBackupPathTextEditTooltip()
        {
            ToolTipTitleItem titleItem1 = new ToolTipTitleItem { Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Variables };

            ToolTipItem lableItem1 = new ToolTipItem
            {
                LeftIndent = 6,
                Text = PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Path + Environment.NewLine + PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Name + Environment.NewLine
            };

            ToolTipTitleItem lableItem2 = new ToolTipTitleItem
            {
                LeftIndent = 6
            };
            var cat = GetCurrentCategory();
            // Text containing "[" counts as a formula and is shown resolved for the current
            // category type; other text gets the example line.
            lableItem2.Text = _docBackupPathTextEdit.Text.Contains("[")? CategorySettings.GetProjectDirectoryFromFormula(_docBackupPathTextEdit.Text, cat.CategoryType):PlantToolsResources.SettingsEditor_DocPathTextEditTooltip_Example + ": [PP]\\Backup\\PID DWG";

            SuperToolTip superToolTip = new SuperToolTip();
            superToolTip.Items.Add(titleItem1);
            superToolTip.Items.Add(lableItem1);
            superToolTip.Items.Add(new ToolTipSeparatorItem());
            superToolTip.Items.Add(lableItem2);
            _docBackupPathTextEdit.SuperTip = superToolTip;
        }

        /// <summary>
        /// A null category means the one currently selected. The absolute folder is turned into its
        /// formula form for that category type. The tooltip is then rebuilt so its resolved line
        /// matches the new text.
        /// </summary>
        private void UpdateBackupPathTextEditWithFormula(string folder, Category category = null)
        {
            if (category == null)
                category = GetCurrentCategory();
            _docBackupPathTextEdit.Text = CategorySettings.GetProjectDirectoryWithFormula(folder, category.CategoryType);
            UpdateDocBackupPathTextEditTooltip();
        }


       



        #region order of categories

        /// <summary>
        /// Computes the target index from the selected index. With 5 categories and index 2
        /// selected, Top gives 0, Up gives 1, Down gives 3 and Bottom gives 4. When the target
        /// equals the source, as with Top on index 0, nothing changes.
        /// </summary>
        private void MoveInCategoryList(ReArrangeKey mode)
        {
            int from = _categoriesListBox.SelectedIndex;
            int to = from;
            switch (mode)
            {
                case ReArrangeKey.Top:
                    to = 0;
                    break;
                case ReArrangeKey.Up:
                    to--;
                    break;
                case ReArrangeKey.Down:
                    to++;
                    break;
                case ReArrangeKey.Bottom:
                    to = _settings.Categories.Count - 1;
                    break;
            }
            if (to != from)
            {
                Category cat = _categoriesListBox.SelectedItem as Category;
                // Remove-then-Insert leaves the item at index `to` in the final list. For A,B,C,D,
                // moving B down gives A,C,D after removal, then A,C,B,D after inserting at 2.
                _settings.Categories.Remove(cat);
                _settings.Categories.Insert(to, cat);
                ((CurrencyManager)_categoriesListBox.BindingContext[_categoriesListBox.DataSource]).Refresh();
                // Selection follows the moved item so repeated clicks keep moving it. The OK
                // button is then re-validated because the order changed.
                _categoriesListBox.SelectedIndex = to;
                ValidateOkButton(null);
            }
        }

        private void OnMoveTopCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Top);
        }

        private void OnMoveUpCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Up);
        }

        private void OnMoveDownCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Down);
        }

        private void OnMoveBottomCategoryBtn_Click(object sender, EventArgs e)
        {
            MoveInCategoryList(ReArrangeKey.Bottom);
        }

        #endregion order of categories
        #endregion button click
        #region VersionRevision

        /// <summary>
        /// Syncs the activation checkbox and the current category's RevisionDefinitionEnabled flag.
        /// With no current category it does nothing. A category without a revision definition gets
        /// a disabled, unchecked box.
        /// </summary>
        void ActivateVersionRevision(bool activate)
        {
            try
            {
                var cur = GetCurrentCategory();
                if (cur == null)
                    return;

                if (cur.RevisionDefinition != null)
                {
                    _cbeVersionRevision_Activate.Enabled = true;
                    // now update the checkbox
                    if (_cbeVersionRevision_Activate.Checked != activate)
                        _cbeVersionRevision_Activate.Checked = activate;

                    // Whatever _isValidForEdit holds, the flag ends up equal to activate after the
                    // next check.
                    cur.RevisionDefinitionEnabled = _isValidForEdit;
                    if(cur.RevisionDefinitionEnabled != activate)
                        cur.RevisionDefinitionEnabled = activate;
                }
                else
                {
                    _cbeVersionRevision_Activate.Enabled = false;
                    _cbeVersionRevision_Activate.Checked = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are shown and logged instead of propagating to the UI event. string.Join
                // with a single-element array returns that element alone, so the log message is
                // just ex.Message.
                GenericDialog.ShowError(262, this, this.Text + " (ActivateVersionRevision )", ex.Message, ex);
                Log.Error(string.Join(this.Text + " (ActivateVersionRevision )",
                    new[] { ex.Message }), ex);
            }
        }

        /// <summary>
        /// Reacts to the user toggling the activation checkbox.
        /// </summary>
        private void OnVersionRevision_Activate_CheckedChanged(object sender, System.EventArgs e)
        {
            ActivateVersionRevision(_cbeVersionRevision_Activate.Checked);
            // only in this case the version revision has to be validated when changing the state
            ValidateOkButton(null);
        }

        #endregion VersionRevision

        #region revisiondefinition configuration selector

        /// <summary>
        /// Holds the last revision definition key that the selector reported as valid.
        /// </summary>
        private string CurrentConfiguration { get; set; }

        private void OnConfigurationSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (_configurationSelectorUtils != null)
                {
                    // The selector utilities interpret the new selection and return its key. Only
                    // a valid key is stored on the category; otherwise the category keeps its
                    // previous key.
                    string key = _configurationSelectorUtils.OnConfigurationSelector_SelectedIndexChanged();
                    if (_configurationSelectorUtils.IsValidConfigurationKey(key))
                    {
                        CurrentConfiguration = key;
                        Category cat = GetCurrentCategory();
                        if (cat != null)
                            cat.RevisionDefinitionKey = CurrentConfiguration;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and then rethrown, unlike ActivateVersionRevision, which
                // swallows them.
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion revisiondefinition configuration selector

        #region Revision Table Configuration Selector

        /// <summary>
        /// Populates the revision table configuration selector ComboBox.
        /// </summary>
        private void PopulateRevisionTableConfigSelector()
        {
            _cbeRevisionTableConfigSelector.Properties.Items.Clear();
            // The leading empty entry lets the user choose no revision table configuration.
            _cbeRevisionTableConfigSelector.Properties.Items.Add(string.Empty);
            RevisionTables configs = SettingsManager.Instance.RevisionTables;
            if (configs != null && configs.Configs != null)
            {
                foreach (var config in configs.Configs)
                {
                    // Null configs and configs without a name are skipped, so every listed entry
                    // is a selectable name.
                    if (config != null && !string.IsNullOrEmpty(config.Name))
                    {
                        _cbeRevisionTableConfigSelector.Properties.Items.Add(config.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for when the revision table configuration is changed.
        /// </summary>
        private void OnRevisionTableConfigSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Category cat = GetCurrentCategory();
                if (cat != null)
                {
                    // The empty entry gives an empty key. A non-string EditValue gives null
                    // through the `as` cast.
                    cat.RevisionTableConfigKey = _cbeRevisionTableConfigSelector.EditValue as string;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// translates the basevalue from a string, with replaced propertynames against propertydisplaynames.
        /// </summary>
        /// <param name="baseValue"></param>
        /// <param name="toDisplay"></param>
        /// <param name="isFileNameExpression"></param>
        /// <param name="catType"></param>
        /// <returns></returns>
        public string ConvertBetweenDisplayNamesAndPropertyNames(string baseValue, bool toDisplay, bool isFileNameExpression, CategoryType catType)
        {
            // Works on a copy of baseValue, which must not be null, since ToCharArray is called
            // before the empty check. Empty input is returned unchanged.
            string returnValue = new string(baseValue.ToCharArray());
            if (!string.IsNullOrEmpty(returnValue))
            {

                // File-name expressions and ordinary expressions use separate property sets. Each
                // set is looked up by category type.
                CategorizedProperties categorizedPropertiesRef = isFileNameExpression
                    ? _categorizedFileNameProperties
                    : _categorizedProperties;
                {
                    foreach (var item in categorizedPropertiesRef[catType])
                    {
                        string lookForValue = "[" + item.QualifiedName + "]";
                        string lookForDisplay = "[" + item.QualifiedDisplayName + "]";
                        // Every bracketed occurrence of each property is replaced, in whichever
                        // direction toDisplay selects. Example: with toDisplay true, QualifiedName
                        // "A.B" and display name "A B", "[A.B]\x" becomes "[A B]\x". Unbracketed
                        // text is never touched.
                        if (returnValue.Contains(toDisplay ? lookForValue : lookForDisplay))
                        {
                            if (toDisplay)
                            {
                                returnValue = returnValue.Replace(lookForValue, lookForDisplay);
                            }
                            else
                            {
                                returnValue = returnValue.Replace(lookForDisplay, lookForValue);
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        #endregion Revision Table Configuration Selector

        #region show dialog
        /// <summary>
        /// shows the dialog and according to the settings from the PlantSettings.xml
        /// </summary>
        /// <returns></returns>
        public new DialogResult ShowDialog()
        {
            // just call it, if the check has not been performed this session
            CategorySettings settings = SettingsManager.Instance.CategorySettings;
            settings.ValidateVersionRevisionKey(true);

            bool isCollaborationProject;
            bool isCheckedOutByOther;
            // PrepareForEdit always returns true with both flags false, so editing is always
            // allowed here.
            bool userAllowedEdit = PrepareForEdit(settings, out isCollaborationProject, out isCheckedOutByOther);

            CategorySettings editSettings = settings.Clone();  // this will ensure that events are not fired when the actual settings are modified.
            
            // The editor is initialized with the clone, so the live settings stay untouched until
            // OK.
            InitializeEditor(editSettings, userAllowedEdit);

            DialogResult result = base.ShowDialog();
            if (result == DialogResult.OK)
            {
                // HasChanges is set only after OK. After a cancel it keeps whatever value it had
                // before.
                HasChanges = editSettings.HasChanges();
                if (HasChanges)
                {
                    HasChanges = true;
                    // The clone's values are copied into the live settings and saved.
                    // UseResetExtended is computed afterwards and is also left unchanged unless OK
                    // was pressed with changes.
                    SettingsManager.Instance.CategorySettings.AssignFrom(editSettings, false);
                    SettingsManager.Instance.CategorySettings.Save(false);
                    UseResetExtended = editSettings.HasDocNodeExpressionChanges(editSettings); // store this flag, otherwise has to be compared again and data are not valid anymore
                }
            }
            // FinishEdit runs after both OK and cancel, and gets the flags that PrepareForEdit
            // returned.
            FinishEdit(settings, isCollaborationProject, isCheckedOutByOther);
            return result;
        }

        /// <summary>
        /// Check if editing is allowed.
        /// </summary>
        /// <param name="settings">the settings currently used</param>
        /// <param name="isCollaborationProject">result</param>
        /// <param name="isCheckedOutByOther">result</param>
        /// <returns></returns>
        private bool PrepareForEdit(CategorySettings settings, out bool isCollaborationProject, out bool isCheckedOutByOther)
        {
            isCollaborationProject = false;
           isCheckedOutByOther = false;
            return 
                true;
        }

        /// <summary>
        /// Shows an info dialog saying a category file is checked out by another user. The short
        /// info and the details are passed as one string separated by "|".
        /// </summary>
        private void ShowCannotCheckOutCategoryDialog(string filename, string checkedOutByUser)
        {
            string title = PlantToolsResources.PlantCloud_Dialog_CannotCheckOut_Main;
            string info = string.Format(PlantToolsResources.PETCategorySettings_CheckedOut_Info, checkedOutByUser);
            string description = string.Format(PlantToolsResources.PETCategorySettings_CheckedOut_Details, filename, checkedOutByUser);
            string dialogInfoText = string.Join("|", new List<string> { info, description });
            GenericDialog.ShowInfo(1299, null, title, dialogInfoText);
        }

        private void FinishEdit(CategorySettings settings, bool isCollaborationProject, bool isCheckedOutByOther)
        {
        }

        /// <summary>
        /// Read by the caller after ShowDialog. It is true when the accepted changes affect
        /// document node expressions.
        /// </summary>
        public bool UseResetExtended { get; private set; }

        /// <summary>
        /// true, if user has really changed any settings and pressed OK. Check this property after ShowDialog()
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasChanges { get; private set; }

        

        /// <summary>
        /// Each activation re-applies the skin and recolors the _lpInfo panel with the skin's
        /// translated window colors, so it matches the current theme.
        /// </summary>
        private void OnCategorySettingsEditor_Activated(object sender, EventArgs e)
        {
            SetCurrentSkin();
            // for tables
            Skin currentSkin = CommonSkins.GetSkin(UserLookAndFeel.Default);
            _lpInfo.BackColor = currentSkin.TranslateColor(SystemColors.Window);
            _lpInfo.ForeColor = currentSkin.TranslateColor(SystemColors.WindowText);
        }

        /// <summary>
        /// Does nothing when LookAndFeel is null. Outside the standalone exe the skin comes from
        /// the host application's color scheme; inside it, the DevExpress style is used. The skin
        /// is applied globally through UserLookAndFeel.Default.
        /// </summary>
        private void SetCurrentSkin()
        {
            if (LookAndFeel != null)
            {
                string skinName;
                if (!AllModuleSettings.IsInsideExe)
                {
                    skinName = AcadColorSchemeUtils.GetAutocadColorScheme().GetSkinName();
                }
                else
                {
                    skinName = SkinStyle.DevExpress;
                }

                UserLookAndFeel.Default.SetSkinStyle(skinName);
                // The bar and docking controller is tied to the form's look and feel so that
                // docked bars follow the skin.
                _barAndDockingController.LookAndFeel.ParentLookAndFeel = LookAndFeel;
                SetButtonImages();
                // not the panels with buttons -> workaround: refresh the panels
                this.Refresh();
            }
        }

        /// <summary>
        /// Re-applies the skin whenever the global skin changes.
        /// </summary>
        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Serialized with the workspace layout. A restored position that is not on screen is
        /// ignored, so the form keeps its current location.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Point Location
        {
            get { return base.Location; }
            set
            {
                if (FormPositionUtils.IsOnScreen(value))
                {
                    base.Location = value;
                }
            }
        }

        /// <summary>
        /// Serialized with the workspace layout and passed straight to the base Size.
        /// </summary>
        [XtraSerializableProperty]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new System.Drawing.Size Size
        {
            get { return base.Size; }
            set
            {
                base.Size = value;
            }
        }

        /// <summary>
        /// IXtraSerializable callbacks; no extra work is done around layout serialization.
        /// </summary>
        public void OnEndDeserializing(string restoredVersion)
        {
        }

        public void OnEndSerializing()
        {
        }

        public void OnStartDeserializing(LayoutAllowEventArgs e)
        {
        }

        public void OnStartSerializing()
        {
        }

        #region Workspace
       

        /// <summary>
        /// Module prefix used in the workspace file name.
        /// </summary>
        private string WorkspaceModulKey
        {
            get { return "PET"; }
        }

        /// <summary>
        /// For a form named "CategorySettingsEditor", this gives "PET.CategorySettingsEditor.xml"
        /// under ProjectConstants.GeneralWorkspaceManagerPath.
        /// </summary>
        private string WorkspaceFilePath
        {
            get { return System.IO.Path.Combine(ProjectConstants.GeneralWorkspaceManagerPath, WorkspaceModulKey + "." + Name + ".xml"); }
        } 

        

        #endregion

        private void OnCategorySettingsEditor_Load(object sender, EventArgs e)
        {
            // The "Compact" workspace is applied only when loading it succeeded; otherwise the
            // designer layout stays.
            if (_workspaceManager.LoadWorkspace("Compact", WorkspaceFilePath))
            {
                _workspaceManager.ApplyWorkspace("Compact");
            }
        }

        private void OnCategorySettingsEditor_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Unsubscribes from the static language event so the closed form is no longer
                // referenced by it.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

                AllModuleSettings.RaiseLinkConfigurationChanged();
                _workspaceManager.CaptureWorkspace("Compact", false);
                // Creates the workspace folder if it is missing, since CreateDirectory does
                // nothing when the folder exists. The captured layout can then be saved.
                System.IO.Directory.CreateDirectory(ProjectConstants.GeneralWorkspaceManagerPath);
                _workspaceManager.SaveWorkspace("Compact", WorkspaceFilePath);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so closing the form still completes.
                Log.Error(ex.Message, ex);
            }
        }

        #endregion

        #region help
        private void OnCategorySettingsEditor_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
        }

        private void OnCategorySettingsEditor_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Opens the editor's own help topic.
        /// </summary>
        internal void ShowHelp()
        {
            ShowHelp(PlantToolsResources.PETCategorySettings_HelpSource);
        }

        /// <summary>
        /// Tries the built-in help viewer first and falls back to starting the URL with the shell.
        /// If both fail, the error is ignored and no help appears.
        /// </summary>
        internal void ShowHelp(string url)
        {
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


        #endregion help
        #endregion event handling

        /// <summary>
        /// Disposes the designer components container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
