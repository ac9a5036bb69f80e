/*
 * Lets the user view and edit the PlantSync settings held in Manager.Instance.Settings: the
 * project top directory, a list of project templates, where sync files are kept, the backup path
 * and zip option, and the compare-app command line. On Load the Fill methods and the load handler
 * copy the settings into the controls. On OK the Collect methods write the controls back into that
 * same settings object, the backup path is validated, and Save is called. Templates can come from
 * a local file, a cloud collaboration project or a vault project, and each of these add paths
 * rejects a project that EnsureProjectMigratedOrNotify does not accept. The form also re-localizes
 * itself when the language changes, applies a skin when it is built, and shows help from the help
 * button or the help key.
 */
using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig.Configs.PSSettings;
using FenroNor.PlantProjectConfig.Configs.PSSettings.Enums;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static FenroNor.AcPlant.AcadColorSchemeUtils;
using static FenroNor.ElriTor.ColorSchemeExtension;
using static FenroNor.PlantProjectCollaboration.CollaborationUtils;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Represents the settings form.
    /// </summary>
    public partial class SettingsForm : XtraFormWithHelpButton
    {
        #region Members
        /// <summary>
        /// Logger for this class.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }

        /// <summary>
        /// Declared in this half of the partial class rather than the designer half, and created in
        /// the constructor before InitializeComponent, which configures and lays it out.
        /// </summary>
        private ImageListBoxControl _lstTemplates;
        /// <summary>
        /// Built in code and inserted at the top of the template context menu; its text is set once
        /// from resources and is not refreshed by Localize.
        /// </summary>
        private ToolStripMenuItem _templateContextMenu_AddCollaboration;
        /// <summary>
        /// Built in code and inserted as the second entry of the template context menu; like the
        /// collaboration item, Localize does not update its text.
        /// </summary>
        private ToolStripMenuItem _templateContextMenu_AddVault;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsForm"/> class.
        /// </summary>
        public SettingsForm()
        {
            // Unsubscribe/subscribe to the language changed event
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
            // Removing the handler first means it is attached exactly once, even if this
            // constructor path is run again.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            // The static language event would otherwise hold a reference to the disposed form and
            // call Localize on controls that no longer exist.
            this.Disposed += (s, args) => PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

            // This must come before InitializeComponent. That method calls BeginInit on this
            // control and sets its properties, so a null field would throw there.
            _lstTemplates = new ImageListBoxControl();

            InitializeComponent();


            #region ProjectTemplates _templateContextMenu_AddCollaboration
            // The collaboration entry is built after InitializeComponent because the menu strip it
            // joins is created there.
            _templateContextMenu_AddCollaboration = new System.Windows.Forms.ToolStripMenuItem();
            _templateContextMenu_AddCollaboration.Name = "_templateContextMenu_AddCollaboration";
            _templateContextMenu_AddCollaboration.Size = new System.Drawing.Size(134, 22);
            _templateContextMenu_AddCollaboration.Text = PlantToolsResources.AddCollaborationProjectText;
            _templateContextMenu_AddCollaboration.Click += new System.EventHandler(this.OnTemplateContextMenu_AddCollaboration_Click);
            // Index 0 puts this entry above the designer items Add..., Remove and Remove All.
            this._projTemplateContextMenuStrip.Items.Insert(0, _templateContextMenu_AddCollaboration);
            #endregion


            #region ProjectTemplates _templateContextMenu_AddVault
            // With the collaboration entry already at index 0, inserting this one at index 1 gives
            // the order: collaboration, vault, Add..., Remove, Remove All.
            _templateContextMenu_AddVault = new ToolStripMenuItem();
            _templateContextMenu_AddVault.Name = "_templateContextMenu_AddVault";
            _templateContextMenu_AddVault.Size = new System.Drawing.Size(134, 22);
            _templateContextMenu_AddVault.Text = PlantToolsResources.AddVaultProjectText;
            _templateContextMenu_AddVault.Click += new System.EventHandler(this.OnTemplateContextMenu_AddVault_Click);
            this._projTemplateContextMenuStrip.Items.Insert(1, _templateContextMenu_AddVault);
            #endregion

            // The image indexes from ProjectIconHelper.GetImageIndex used throughout this form
            // refer to this collection, which is built with the form's component container.
            var imageCollection = ProjectIconHelper.CreateProjectImageCollection(components);
            _lstTemplates.ImageList = imageCollection;

            // The skin is applied before the texts are localized, and both happen before the form
            // is shown.
            SetCurrentSkin();
            Localize();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SettingsForm"/> class.
        /// </summary>
        ~SettingsForm()
        {
            // Detaches the static language handler in case the form is collected without being
            // disposed.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
        }
        

        #endregion

        #region Localization Methods

        /// <summary>
        /// Localize the text of all labels of this form.
        /// </summary>
        private void Localize()
        {
            // Replaces the placeholder texts set by the designer. It runs at construction and
            // again on each language change.
            this.Text = PlantToolsResources.SettingsTitle;
            _okBtn.Text = PlantToolsResources.OK;
            _cancelBtn.Text = PlantToolsResources.Cancel;
            _grpProjectTopDirectory.Text = PlantToolsResources.ProjectTopDirectoryText;
            _grpProjectTemplates.Text = PlantToolsResources.ProjectTemplatesText;
            _grpSyncFilesLocation.Text = PlantToolsResources.SyncFileLocationText;
            _syncFilesLocGeneralRadioBtn.Text = PlantToolsResources.GeneralText;
            _syncFilesLocProjectRadioBtn.Text = PlantToolsResources.ProjectText;
            _syncFilesLocCustomRadioBtn.Text = PlantToolsResources.CustomPathText;
            _grpBackupFiles.Text = PlantToolsResources.BackupFilesText;
            _chkBackupZipFile.Text = PlantToolsResources.CreateAsZipText;
            _grpCompareApp.Text = PlantToolsResources.SyncCompareApp;

            _templateContextMenu_Add.Text = PlantToolsResources.TemplateAdd;
            _templateContextMenu_Remove.Text = PlantToolsResources.TemplateRemove;
            _templateContextMenu_RemoveAll.Text = PlantToolsResources.TemplateRemoveAll;
        }

        /// <summary>
        /// Handles the PlantToolsLanguageChanged event of <see cref="PlantToolResources.PlantToolResources"/>.
        /// It refreshes the displayed texts.
        /// </summary>
        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            // Refreshes only the texts that Localize covers; the collaboration and vault menu
            // entries keep the text they were given at construction.
            Localize();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Fills the sync files locations.
        /// </summary>
        private void FillSyncFilesLocations()
        {
            // A null settings object leaves the radio buttons and path boxes exactly as the
            // designer set them.
            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
            {
                return;
            }

            // Setting Checked on one button unchecks the others because all three share one
            // RadioGroupIndex. A location type that matches no case leaves every button unchecked.
            switch (settings.SyncFileLocationType)
            {
                case SyncFilesLocationType.General:
                    // Checking a button also fires its CheckedChanged handler, which sets the same
                    // Enabled states as the lines that follow.
                    _syncFilesLocGeneralRadioBtn.Checked = true;
                    _txeProjectPath.Enabled = false;
                    _bteCustomPath.Enabled = false;
                    break;
                case SyncFilesLocationType.Project:
                    _syncFilesLocProjectRadioBtn.Checked = true;
                    _txeProjectPath.Enabled = false;
                    _bteCustomPath.Enabled = false;
                    break;
                case SyncFilesLocationType.Custom:
                    _syncFilesLocCustomRadioBtn.Checked = true;
                    _txeProjectPath.Enabled = false;
                    // The custom path box is the only one that can be edited, and only while
                    // Custom is selected.
                    _bteCustomPath.Enabled = true;
                    break;
            }

            // The label shows the general path that Manager reports; the user cannot edit it.
            _lblGeneralPath.Text = Manager.ConfigFilesGeneralPath();

            // The project path box always shows this fixed relative path and is disabled. When
            // Project is selected, CollectSyncFilesLocation saves this text as
            // SyncFilesProjectRelativePath.
            _txeProjectPath.Text = "ACPlantTools\\PlantSync\\SyncConfigurations";

            // The custom path is loaded even while Custom is not selected, so switching to Custom
            // shows the last saved value.
            _bteCustomPath.Text = settings.SyncFilesCustomPath;
        }


        /// <summary>
        /// Fills the template list from settings. If the settings or the template collection is
        /// null, it returns before Clear, so existing items stay.
        /// </summary>
        private void FillTemplatesListBox()
        {
            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
                return;

            StringCollection templates = settings.Templates;
            if (templates == null)
                return;

            // Each kept item stores the resolved path as its value. CollectTemplates reads that
            // value, so saved entries come back as resolved paths.
            _lstTemplates.Items.Clear();
            for (int i = 0; i < templates.Count; i++)
            {
                string template = templates[i];
                // Empty entries are skipped and are not shown.
                if (string.IsNullOrEmpty(template))
                    continue;

                template = PSSettings.ResolveTemplatePath(template);
                // Entries whose resolved path is not an existing file are not shown. Because
                // CollectTemplates rebuilds the list from the shown items, pressing OK drops them
                // from settings.
                if (!File.Exists(template))
                    continue;

                var imageIndex = ProjectIconHelper.GetImageIndex(template);
                _lstTemplates.Items.Add(new ImageListBoxItem(template, imageIndex));
            }
        }

        /// <summary>
        /// Fills the project top directory.
        /// </summary>
        private void FillProjectTopDirectory()
        {
            // Leaves the editor's text unchanged when settings are missing or the stored top
            // directory is empty.
            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
                return;

            string topDirectory = settings.ProjectTopDirectory;
            if (!string.IsNullOrEmpty(topDirectory))
                _bteProjectTopDirectory.Text = topDirectory;
        }

        /// <summary>
        /// Collects the sync files locations.
        /// </summary>
        private void CollectSyncFilesLocation()
        {
            // Copies the selected location type, and the path that belongs to it, into settings
            // without saving.
            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
            {
                return;
            }

            // The three checks are separate ifs, but the shared radio group lets at most one be
            // checked; if none is checked, the stored type stays as it was.
            if (_syncFilesLocGeneralRadioBtn.Checked)
            {
                settings.SyncFileLocationType = SyncFilesLocationType.General;
            }

            if (_syncFilesLocProjectRadioBtn.Checked)
            {
                settings.SyncFileLocationType = SyncFilesLocationType.Project;
                // Saves the fixed text shown in the disabled project path box.
                settings.SyncFilesProjectRelativePath = _txeProjectPath.Text;
            }

            if (_syncFilesLocCustomRadioBtn.Checked)
            {
                settings.SyncFileLocationType = SyncFilesLocationType.Custom;
                // The custom path is written only while Custom is selected, so a path typed and
                // then abandoned for another option is not stored.
                settings.SyncFilesCustomPath = _bteCustomPath.Text;
            }
        }

        /// <summary>
        /// Collects the top directory.
        /// </summary>
        private void CollectTopDirectory()
        {
            // An empty editor keeps the previous top directory, so clearing the box does not clear
            // the setting.
            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
                return;

            string topDirectory = _bteProjectTopDirectory.Text;
            if (!string.IsNullOrEmpty(topDirectory))
                settings.ProjectTopDirectory = topDirectory;
        }

        /// <summary>
        /// Rebuilds settings.Templates in place from the current list items. Removing items in the
        /// form therefore removes them from settings.
        /// </summary>
        private void CollectTemplates()
        {
            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
                return;

            StringCollection templates = settings.Templates;
            // The collection is emptied before the loop. Any item that fails the File.Exists test
            // is left out of the rebuilt list.
            templates.Clear();
            for (int i = 0; i < _lstTemplates.Items.Count; i++)
            {
                // Item values are the path strings passed to ImageListBoxItem by the fill and add
                // methods.
                string language = (_lstTemplates.Items[i] as ListBoxItem).Value as string;
                if (File.Exists(language))
                    templates.Add(language);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Handles the <see cref="Form.Load"/> event of <see cref="SettingsForm"/> instance.
        /// </summary>
        private void OnSettingsForm_Load(object sender, EventArgs e)
        {
            // The three fill methods each check for null settings themselves. The check below
            // guards only the backup and compare-app fields.
            FillTemplatesListBox();
            FillProjectTopDirectory();
            FillSyncFilesLocations();

            PSSettings settings = Manager.Instance.Settings;
            if (settings == null)
                return;

            // These three fields are filled only when settings exist.
            _backupPathTxtBox.Text = settings.BackupPath;
            _chkBackupZipFile.Checked = settings.CreateBackupZipFile;
            _bteCompareAppCmdLine.Text = settings.CompareAppCommandLine;
        }

        /// <summary>
        /// Handles the Click event of <see cref="_okBtn"/> instance.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // The Collect methods change this settings object in memory before validation. A
            // syntax error below therefore leaves those changes applied but unsaved.
            PSSettings settings = Manager.Instance.Settings;

            CollectTemplates();
            CollectTopDirectory();
            CollectSyncFilesLocation();

            // Validate the backup path before saving
            try
            {
                // Checks the path variables in the backup text, together with the zip choice. A
                // SyntaxException from this call keeps the form open.
                FenroNor.PlantSyncCommon.Helpers.ValidatePathVariables(_backupPathTxtBox.Text, _chkBackupZipFile.Checked);
            }
            catch (SyntaxException ex)
            {
                // The id is passed through to GenericDialog unchanged.
                int windowsMessageBoxID = 1090;
                var title = PlantToolsResources.ErrorText;
                var message = PlantToolsResources.Msg_SyntaxError + ": " + ex.Message;
                GenericDialog.ShowError(windowsMessageBoxID, title, message);
                Log.Error(PlantToolsResources.Msg_SyntaxError + ": " + ex.Message);
                // The OK button's DialogResult would otherwise close the dialog; None keeps it
                // open so the user can correct the path.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            // The backup, zip and compare-app values reach settings only after validation passes.
            settings.BackupPath = _backupPathTxtBox.Text;
            settings.CreateBackupZipFile = _chkBackupZipFile.Checked;
            settings.CompareAppCommandLine = _bteCompareAppCmdLine.Text;
            try
            {
                // A SettingsException is shown and logged, and then Manager reloads its settings.
                // Any error from that reload is swallowed, and the form still closes with OK.
                settings.Save(false);
            }
            catch (SettingsException settingsEx)
            {
                int dialogId = 794;
                var title = PlantToolsResources.ErrorText;
                var message = settingsEx.Message;
                var exception = settingsEx;
                GenericDialog.ShowError(dialogId, title, message, exception);
                Log.Error(settingsEx.Message, settingsEx);
                try
                {
                    Manager.Instance.LoadSettings();
                }
                catch
                {
                    // ignored
                }
            }

            // Set explicitly so that the caller sees OK whether or not the save succeeded.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the Click event of <see cref="_cancelBtn"/> instance.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            // Matches the button's designer DialogResult. The settings object is untouched because
            // the Collect methods run only on OK.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Adds cloud collaboration projects chosen by the user, downloading each one and listing
        /// its local project file.
        /// </summary>
        private void OnTemplateContextMenu_AddCollaboration_Click(object sender, EventArgs e)
        {
            var docServerFactoryCollaboration = PnPDocumentServerFactoryRegistry.GetFactory("Cloud");
            var docServer = docServerFactoryCollaboration.CreateInstance();
            // Returns with no message if no server is created or its name is not "Cloud", ignoring
            // case.
            if (docServer == null || string.Compare(docServer.Name, "Cloud", StringComparison.OrdinalIgnoreCase) != 0)
                return;

            var expectedRedirectUrl = docServer.SignInUrl;
            var login = docServer.LogIn();
            // Signs in only when not already signed in, passing the server's own sign-in URL as
            // the expected redirect.
            if (!docServer.SignedIn)
                docServer.SignIn(login, expectedRedirectUrl);

            using (var selectDialog = new SelectCollaborationProjectDialog(login, true))
            {
                docServer.SubscribePubnub(null);
                // If the selection dialog is not confirmed with OK, the list is left unchanged.
                if (selectDialog.ShowDialog() != DialogResult.OK)
                    return;

                // Index i pairs SelectedDocProjects with SelectedA360Projects, so both lists must
                // hold the same projects in the same order.
                for (int i = 0; i < selectDialog.SelectedDocProjects.Count; i++)
                {
                    var docProject = selectDialog.SelectedDocProjects[i];

                    string localProjectPath = SelectCollaborationProjectDialog.GetLocalWorkspacePath(docProject, docServer, login);
                    string projectIdACC = docProject.GetProjectProperty("Id");
                    var a360Project = selectDialog.SelectedA360Projects[i];

                    // Create Bim360 project by project ACC ID.
                    docServer = PnPDocumentServerFactoryRegistry.GetFactory("Cloud").CreateInstance(projectIdACC);
                    // Each selected project gets its own server instance. That instance is signed
                    // in without a redirect URL and then given the region of its paired project.
                    login = docServer.LogIn();
                    docServer.SignIn(login, string.Empty);
                    docServer.Region = a360Project.Region;
                    docServer.A360BimProjectType = "Bim360";

                    // The index and total count are passed along with the project being
                    // downloaded.
                    string projectFullPath = CollaborationUtils.DownloadProject(docProject, docServer, login, i, selectDialog.SelectedDocProjects.Count);

                    // A project is added only if it is not yet in the list and the download
                    // returned a non-empty path.
                    if (_lstTemplates.Items.IndexOf(projectFullPath) == -1 && !string.IsNullOrEmpty(projectFullPath))
                    {
                        // A project that is not accepted is skipped, and the loop moves on to the
                        // next selection.
                        if (!EnsureProjectMigratedOrNotify(projectFullPath))
                            continue;

                        // The icon is chosen from the local workspace path, while the item's value
                        // is the downloaded project path.
                        var imageIndex = ProjectIconHelper.GetImageIndex(localProjectPath);

                        _lstTemplates.Items.Add(new ImageListBoxItem(projectFullPath, imageIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Handles the <see cref="ToolStripItem.Click"/> instance of <see cref="_templateContextMenu_AddVault"/> instance.
        /// </summary>
        private void OnTemplateContextMenu_AddVault_Click(object sender, EventArgs e)
        {
            // Any exception in this flow is logged only, and the list is left as it was.
            try
            {
                // Create the vault project dialog
                var dlg = VaultProjectPicker.CreateDialog();
                // A null dialog means the vault is unavailable. This is logged as a warning and
                // the user sees nothing.
                if (dlg == null)
                {
                    Log.Warn("[OnTemplateContextMenu_AddVault_Click] - Vault is not available, no dialog created.");
                    return;
                }

                // Disposes the dialog on every exit path, including the early returns below.
                using (dlg)
                {
                    // Open vault project dialog to get the project
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return;

                    // Get project file in PVC vault
                    string projectFilePathInPVC = dlg.ResultingProjectFilePath;
                    if (string.IsNullOrEmpty(projectFilePathInPVC))
                        return;

                    // Returns early when IndexOf reports that the path is already in the list.
                    if (_lstTemplates.Items.IndexOf(projectFilePathInPVC) != -1)
                        return;

                    if (!EnsureProjectMigratedOrNotify(projectFilePathInPVC))
                        return;

                    // append to the projects list
                    var imageIndex = ProjectIconHelper.GetImageIndex(projectFilePathInPVC);
                    _lstTemplates.Items.Add(new ImageListBoxItem(projectFilePathInPVC, imageIndex));
                }
            }
            catch (Exception ex)
            {
                Log.Error("[OnTemplateContextMenu_AddVault_Click] - exception", ex);
            }
        }

        /// <summary>
        /// Returns true when the path is null or empty, when no folder can be derived from it, or
        /// when PTZipFileManager reports that folder as migrated. Otherwise it shows an info dialog
        /// that names the folder and returns false.
        /// </summary>
        private bool EnsureProjectMigratedOrNotify(string projectFilePath)
        {
            // A directory is used as it is, and a file is mapped to its folder. For example,
            // X\Proj\Project.xml, which is not a directory, becomes X\Proj.
            string projectDir = string.IsNullOrEmpty(projectFilePath) ? null
                : Directory.Exists(projectFilePath) ? projectFilePath : Path.GetDirectoryName(projectFilePath);
            if (string.IsNullOrEmpty(projectDir) || PTZipFileManager.IsProjectMigratedToZip(projectDir))
                return true;

            GenericDialog.ShowInfo(1403,
                PlantToolsResources.PSMigrationRequired_Title,
                string.Format(PlantToolsResources.PSMigrationRequired_Content, projectDir));
            return false;
        }

        /// <summary>
        /// Handles the <see cref="ToolStripItem.Click"/> instance of <see cref="_templateContextMenu_Add"/> instance.
        /// </summary>
        private void OnTemplateContextMenu_Add_Click(object sender, EventArgs e)
        {
            // Only one file can be chosen, filtered by the project filter from resources.
            var openFileDialog = new OpenFileDialog() { Multiselect = false, Filter = PlantToolsResources.OpenFileDialogProjectFilter };
            if (openFileDialog.ShowDialog() != DialogResult.OK)
                return;

            string language = openFileDialog.FileName;
            // A path that IndexOf already reports in the list is not added again.
            if (_lstTemplates.Items.IndexOf(language) != -1)
                return;

            if (!EnsureProjectMigratedOrNotify(language))
                return;

            // The icon index for the chosen file refers to the image collection set in the
            // constructor.
            var projectIndex = ProjectIconHelper.GetImageIndex(language);

            _lstTemplates.Items.Add(new ImageListBoxItem(language, projectIndex));
        }

        /// <summary>
        /// Handles the <see cref="ToolStripItem.Click"/> instance of <see cref="_templateContextMenu_Remove"/> instance.
        /// </summary>
        private void OnTemplateContextMenu_Remove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; in that case nothing is removed.
            if (_lstTemplates.SelectedIndex != -1)
                _lstTemplates.Items.RemoveAt(_lstTemplates.SelectedIndex);
        }

        /// <summary>
        /// Handles the <see cref="ToolStripItem.Click"/> instance of <see cref="_templateContextMenu_RemoveAll"/> instance.
        /// </summary>
        private void OnTemplateContextMenu_RemoveAll_Click(object sender, EventArgs e)
        {
            // Only the list changes here. Settings are emptied only when OK runs CollectTemplates.
            _lstTemplates.Items.Clear();
        }

        /// <summary>
        /// Handles the <see cref="CheckEdit.CheckedChanged"/> event of <see cref="_syncFilesLocGeneralRadioBtn"/> instance.
        /// </summary>
        private void OnSyncFilesLocGeneralRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Each radio handler sets both editors' Enabled states without reading Checked, so the
            // last handler to run decides them.
            _txeProjectPath.Enabled = false;
            _bteCustomPath.Enabled = false;
        }

        /// <summary>
        /// Handles the <see cref="CheckEdit.CheckedChanged"/> event of <see cref="_syncFilesLocProjectRadioBtn"/> instance.
        /// </summary>
        private void OnSyncFilesLocProjectRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            _txeProjectPath.Enabled = false;
            _bteCustomPath.Enabled = false;
        }

        /// <summary>
        /// Handles the <see cref="CheckEdit.CheckedChanged"/> event of <see cref="_syncFilesLocCustomRadioBtn"/> instance.
        /// </summary>
        private void OnSyncFilesLocCustomRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Only the Custom option enables the custom path editor.
            _txeProjectPath.Enabled = false;
            _bteCustomPath.Enabled = true;
        }

        /// <summary>
        /// Only the glyph button, the "?" button added in the designer, opens the variables help.
        /// The other button is left to the folder-browse behavior the designer attaches.
        /// </summary>
        private void OnBackupPathTxtBox_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (sender is ButtonEdit && e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
            {
                OnPathVarsHelpBtn_Click();
            }
        }

        /// <summary>
        /// Lets the user choose an executable while keeping any arguments already typed after the
        /// old executable path.
        /// </summary>
        private void OnCompareAppCmdLine_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Executable Files (*.exe)|*.exe|All Files (*.*)|*.*";
                openFileDialog.CheckFileExists = true;

                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Get current text to preserve any existing arguments
                    string currentText = _bteCompareAppCmdLine.Text;
                    string arguments = "";
                    int argsStartIndex = -1;

                    // Traces: "\"old.exe\" -a %1" gives index 9, just past the closing quote, so
                    // the arguments are " -a %1". "diff.exe /x" gives index 8, the first space, so
                    // they are " /x". With no space, or no closing quote, the index stays -1 and
                    // the arguments are empty.
                    if (!string.IsNullOrEmpty(currentText))
                    {
                        // Find the end of the executable path (either after quotes or before first space)
                        if (currentText.StartsWith("\""))
                        {
                            int closingQuote = currentText.IndexOf('"', 1);
                            if (closingQuote != -1)
                                argsStartIndex = closingQuote + 1;
                        }
                        else
                        {
                            argsStartIndex = currentText.IndexOf(' ');
                        }

                        // When the closing quote is the last character, the index equals Length,
                        // so no arguments are carried over.
                        if (argsStartIndex != -1 && argsStartIndex < currentText.Length)
                        {
                            arguments = currentText.Substring(argsStartIndex);
                        }
                    }

                    // Set the new path with preserved arguments
                    _bteCompareAppCmdLine.Text = "\"" + openFileDialog.FileName + "\"" + arguments;
                }
            }
        }

        /// <summary>
        /// Builds the help text for backup path variables, with bold tags around each token, and
        /// shows it in an info dialog.
        /// </summary>
        private void OnPathVarsHelpBtn_Click()
        {
            string title = PlantToolsResources.VariablesInfoForm_Title;

            string intro = PlantToolsResources.VariablesInfoForm_Introduction;

            string space = " ";

            string first = "<b>[PP]</b>   " + PlantToolsResources.Var_ProjPath;
            string second = "<b>[PN]</b>   " + PlantToolsResources.Var_ProjName;
            string third = "<b>[D:x]</b>  " + PlantToolsResources.Var_Date;
            string fourth = "<b>[T:x]</b>  " + PlantToolsResources.Var_Time;
            string fifth = "<b>[SCF]</b>  " + PlantToolsResources.Var_SynConfigFile;
            string sixth = "<b>[FN]</b>   " + PlantToolsResources.Var_FileName;

            string note = " ";

            string bottom = PlantToolsResources.VarsInfoBottomNotes;

            // The parts are joined with newlines, and the single-space strings become blank lines
            // between the introduction, the variable list and the bottom notes.
            string text1 = String.Join(Environment.NewLine, new System.Collections.Generic.List<string>()
            { intro, space, first, second, third, fourth, fifth, sixth, note, bottom });

            // A list with one element gets no separator from the join, so text is the same as
            // text1.
            string text = string.Join("|", new System.Collections.Generic.List<string>()
            { text1 });

            // The id and width values are passed unchanged to GenericDialog, with no owner window.
            GenericDialog.ShowInfo(1292, 750, (IWin32Window)null, title, text);
        }

        #endregion

        #region Skinning
        /// <summary>
        /// Re-applies the skin through SetCurrentSkin when it receives a skin change event.
        /// </summary>
        private void OnCurrentSkinChanged(object sender, SkinEventArgs e)
        {
            SetCurrentSkin();
        }

        /// <summary>
        /// Sets the current skin.
        /// </summary>
        private void SetCurrentSkin()
        {
            string skinToSet;
            if (!AllModuleSettings.IsInsideExe)
            {
                // When not running inside the exe, the skin name is derived from the host color
                // scheme that GetAutocadColorScheme returns.
                skinToSet = FenroNor.ElriTor.ColorSchemeExtension.GetSkinName(FenroNor.AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme());
            }
            else
            {
                // Inside the exe, the preferred skin from SkinStyleManager is used when it is set;
                // otherwise the DevExpress skin is used.
                if (!String.IsNullOrEmpty(PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin))
                    skinToSet = PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin;
                else
                    skinToSet = (string)DevExpress.LookAndFeel.SkinStyle.DevExpress;
            }

            // Changes the default look-and-feel, which affects every control that uses it, not
            // only this form.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinToSet);
            this.Refresh();
        }

        #endregion

        #region HelpRequest

        /// <summary>
        /// Handles the HelpRequested to show the help.
        /// </summary>
        private void OnSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Pressing the help key and clicking the caption help button both call ShowHelp.
            ShowHelp();
        }

        /// <summary>
        /// Handles the HelpButtonClick to show the help.
        /// </summary>
        private void OnSettingsForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// Shows the help to the user.
        /// </summary>
        private void ShowHelp()
        {
            // The help source comes from resources and is used both for the viewer and for the
            // fallback.
            string helpFile = PlantToolsResources.PSSettingsForm_HelpSource;

            try
            {
                // If the viewer throws, the same help source is opened through the shell. If that
                // fails too, the error is swallowed and no help is shown.
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(helpFile);
            }
            catch (Exception)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(helpFile) { UseShellExecute = true });
                }
                catch (Exception)
                {
                    // failed to start help file
                }
            }
        }

        #endregion
    }
}
