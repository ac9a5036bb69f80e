/*
 * Edits the shared settings object from Manager.Instance.Settings in a modal DevExpress dialog. On
 * Load the Fill methods copy the stored templates, top directory, sync-file location, backup
 * options and compare-app command line into the controls. On OK the Collect methods and the backup
 * and compare fields write them back, and the settings are saved. The template list can grow
 * through a file dialog, a cloud collaboration picker or a vault picker, and each new path must
 * pass a duplicate check and a migration check. The form subscribes to a static language-changed
 * event so its captions follow the current culture, and it unsubscribes in Dispose and in the
 * finalizer.
 */
namespace FenroNor.PlantSync
{
    #region Using Directives (Visual Studio)

    using System;
    using System.ComponentModel;
    using System.Drawing;

    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Behaviors;
    using DevExpress.XtraEditors.Controls;

    #endregion

    /// <summary>
    /// Keeps no settings field of its own: every method fetches Manager.Instance.Settings afresh
    /// and reads from or writes into that object.
    /// </summary>
    public class SettingsForm : PlantToolsCommon.XtraFormWithHelpButton
    {
        #region Private Fields

        /// <summary>
        /// Each item's Value is a full template path string. InitializeComponent configures this
        /// control but never constructs it, so the constructor must assign it before that call or
        /// the designer code would dereference null.
        /// </summary>
        private ImageListBoxControl _lstTemplates;
        /// <summary>
        /// These two items are created in the constructor, not by the designer, and their captions
        /// are set only there; Localize does not touch them.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_AddCollaboration;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_AddVault;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel _mainTableLayoutPanel;
        private CheckEdit _syncFilesLocGeneralRadioBtn;
        private CheckEdit _syncFilesLocProjectRadioBtn;
        private CheckEdit _syncFilesLocCustomRadioBtn;
        private SimpleButton _okBtn;
        private SimpleButton _cancelBtn;
        private System.Windows.Forms.ToolTip _toolTip;
        private System.Windows.Forms.ContextMenuStrip _projTemplateContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_Add;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_Remove;
        private System.Windows.Forms.ToolStripMenuItem _templateContextMenu_RemoveAll;
        private System.Windows.Forms.TableLayoutPanel _tlpMain;
        private GroupControl _grpProjectTopDirectory;
        private GroupControl _grpProjectTemplates;
        private GroupControl _grpSyncFilesLocation;
        private GroupControl _grpBackupFiles;
        private System.Windows.Forms.TableLayoutPanel _tlpProjectTopDirectory;
        private System.Windows.Forms.TableLayoutPanel _tlpProjectTemplates;
        private System.Windows.Forms.TableLayoutPanel _tlpSyncFilesLocation;
        private System.Windows.Forms.TableLayoutPanel _tlpBackupFiles;
        private ButtonEdit _bteProjectTopDirectory;
        private DevExpress.Utils.Behaviors.BehaviorManager _behaviorManager;
        private ButtonEdit _backupPathTxtBox;
        private CheckEdit _chkBackupZipFile;
        private LabelControl _lblGeneralPath;
        private TextEdit _txeProjectPath;
        private ButtonEdit _bteCustomPath;
        private GroupControl _grpCompareApp;
        private System.Windows.Forms.TableLayoutPanel _tlpCompareApp;
        private ButtonEdit _bteCompareAppCmdLine;

        #endregion

        /// <summary>
        /// Fetched from LogHelper on every access; the form caches nothing.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }

        #region Constructors

        public SettingsForm()
        {
            // Removing a handler that is not attached does nothing, so this pair leaves exactly
            // one subscription. The event is static, so it references this form until Dispose or
            // the finalizer removes the handler.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += this.OnCurrentLanguageChanged;

            // Create the image list box before InitializeComponent
            _lstTemplates = new ImageListBoxControl();
            this.InitializeComponent();

            // Built after InitializeComponent because the context menu strip must already exist.
            // Inserting at 0 and then at 1 places the collaboration and vault entries above the
            // designer's Add, Remove and Remove All items.
            this._templateContextMenu_AddCollaboration = new System.Windows.Forms.ToolStripMenuItem();
            this._templateContextMenu_AddCollaboration.Name = "_templateContextMenu_AddCollaboration";
            this._templateContextMenu_AddCollaboration.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_AddCollaboration.Text = PlantToolResources.Resources.PlantToolsResources.AddCollaborationProjectText;
            this._templateContextMenu_AddCollaboration.Click += this.OnTemplateContextMenu_AddCollaboration_Click;
            this._projTemplateContextMenuStrip.Items.Insert(0, this._templateContextMenu_AddCollaboration);

            this._templateContextMenu_AddVault = new System.Windows.Forms.ToolStripMenuItem();
            this._templateContextMenu_AddVault.Name = "_templateContextMenu_AddVault";
            this._templateContextMenu_AddVault.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_AddVault.Text = PlantToolResources.Resources.PlantToolsResources.AddVaultProjectText;
            this._templateContextMenu_AddVault.Click += this.OnTemplateContextMenu_AddVault_Click;
            this._projTemplateContextMenuStrip.Items.Insert(1, this._templateContextMenu_AddVault);

            // Assign image list
            DevExpress.Utils.ImageCollection projectImagesCollection = ProjectIconHelper.CreateProjectImageCollection(this.components);
            // The indexes that ProjectIconHelper.GetImageIndex returns when items are added refer
            // to this collection.
            this._lstTemplates.ImageList = projectImagesCollection;

            // Skin first, then captions; Localize replaces the designer's ResXX: placeholder
            // texts.
            this.SetCurrentSkin();
            this.Localize();
        }

        /// <summary>
        /// Repeats the static event unsubscription that Dispose performs when disposing.
        /// </summary>
        ~SettingsForm()
        {
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
        }

        #endregion

        /// <summary>
        /// Pulls each designer-set caption from the current resource culture. It runs at
        /// construction and again on every language-change event, so it must stay harmless to call
        /// repeatedly.
        /// </summary>
        private void Localize()
        {
            this.Text = PlantToolResources.Resources.PlantToolsResources.SettingsTitle;

            this._okBtn.Text = PlantToolResources.Resources.PlantToolsResources.OK;
            this._cancelBtn.Text = PlantToolResources.Resources.PlantToolsResources.Cancel;
            this._grpProjectTopDirectory.Text = PlantToolResources.Resources.PlantToolsResources.ProjectTopDirectoryText;
            this._grpProjectTemplates.Text = PlantToolResources.Resources.PlantToolsResources.ProjectTemplatesText;
            this._grpSyncFilesLocation.Text = PlantToolResources.Resources.PlantToolsResources.SyncFileLocationText;
            this._syncFilesLocGeneralRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.GeneralText;
            this._syncFilesLocProjectRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.ProjectText;
            this._syncFilesLocCustomRadioBtn.Text = PlantToolResources.Resources.PlantToolsResources.CustomPathText;
            this._grpBackupFiles.Text = PlantToolResources.Resources.PlantToolsResources.BackupFilesText;
            this._chkBackupZipFile.Text = PlantToolResources.Resources.PlantToolsResources.CreateAsZipText;
            this._grpCompareApp.Text = PlantToolResources.Resources.PlantToolsResources.SyncCompareApp;

            this._templateContextMenu_Add.Text = PlantToolResources.Resources.PlantToolsResources.TemplateAdd;
            this._templateContextMenu_Remove.Text = PlantToolResources.Resources.PlantToolsResources.TemplateRemove;
            this._templateContextMenu_RemoveAll.Text = PlantToolResources.Resources.PlantToolsResources.TemplateRemoveAll;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            this.Localize();
        }

        #region Private Methods
        private void FillSyncFilesLocations()
        {
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            // Each Fill and Collect method returns without effect when the manager holds no
            // settings, leaving controls or settings as they were.
            if (psSettings == null)
            {
                return;
            }

            switch (psSettings.SyncFileLocationType)
            {
                case FenroNor.PlantProjectConfig.Configs.PSSettings.Enums.SyncFilesLocationType.General:
                    this._syncFilesLocGeneralRadioBtn.Checked = true;
                    // The project path box is disabled in every case; only Custom unlocks the
                    // custom path editor. A type outside the three cases checks no radio, but the
                    // path texts below are still filled.
                    this._txeProjectPath.Enabled = false;
                    this._bteCustomPath.Enabled = false;
                    break;

                case FenroNor.PlantProjectConfig.Configs.PSSettings.Enums.SyncFilesLocationType.Project:
                    this._syncFilesLocProjectRadioBtn.Checked = true;
                    this._txeProjectPath.Enabled = false;
                    this._bteCustomPath.Enabled = false;
                    break;

                case FenroNor.PlantProjectConfig.Configs.PSSettings.Enums.SyncFilesLocationType.Custom:
                    this._syncFilesLocCustomRadioBtn.Checked = true;
                    this._txeProjectPath.Enabled = false;
                    this._bteCustomPath.Enabled = true;
                    break;
            }

            // Shows the general configuration path as read-only label text.
            this._lblGeneralPath.Text = Manager.ConfigFilesGeneralPath();
            // Always shows this fixed relative path, not the stored SyncFilesProjectRelativePath;
            // CollectSyncFilesLocation saves whatever this box holds when Project is chosen.
            this._txeProjectPath.Text = (@"ACPlantTools\PlantSync\SyncConfigurations");
            this._bteCustomPath.Text = psSettings.SyncFilesCustomPath;
        }

        /// <summary>
        /// Rebuilds the list from the stored templates. Null or empty entries are skipped, each
        /// remaining entry is resolved with ResolveTemplatePath, and only paths whose file exists
        /// are listed. CollectTemplates rebuilds the stored collection from this list, so an entry
        /// missing on disk at load time is dropped from settings once OK is pressed.
        /// </summary>
        private void FillTemplatesListBox()
        {
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            if (psSettings == null)
            {
                return;
            }

            System.Collections.Specialized.StringCollection templateCollection = psSettings.Templates;
            if (templateCollection == null)
            {
                // A null collection returns before Clear, so the list keeps whatever it already
                // held.
                return;
            }

            this._lstTemplates.Items.Clear();
            for (int i = 0; i < templateCollection.Count; i++)
            {
                string template = templateCollection[i];
                if (string.IsNullOrEmpty(template))
                {
                    continue;
                }

                // The resolved path, not the stored form, becomes the item value, and
                // CollectTemplates writes that resolved form back.
                template = FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings.ResolveTemplatePath(template);

                // File.Exists is false for directories and unreachable paths too, so those entries
                // are not listed.
                if (System.IO.File.Exists(template))
                {
                    int index = ProjectIconHelper.GetImageIndex(template);
                    this._lstTemplates.Items.Add(new ImageListBoxItem(template, index));
                }
            }
        }

        /// <summary>
        /// An empty stored value leaves the editor's current text untouched.
        /// </summary>
        private void FillProjectTopDirectory()
        {
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            if (psSettings == null)
            {
                return;
            }

            string topDirectory = psSettings.ProjectTopDirectory;
            if (!string.IsNullOrEmpty(topDirectory))
            {
                this._bteProjectTopDirectory.Text = topDirectory;
            }
        }

        /// <summary>
        /// Writes the radio choice back. The three radios share RadioGroupIndex 5002, so at most
        /// one is checked; if none is, the stored type stays as it was. Each branch writes only its
        /// own path, so choosing General keeps the previously saved custom path.
        /// </summary>
        private void CollectSyncFilesLocation()
        {
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            if (psSettings == null)
            {
                return;
            }

            // These are separate ifs, but with a single checked radio only one branch runs.
            if (this._syncFilesLocGeneralRadioBtn.Checked)
            {
                psSettings.SyncFileLocationType = FenroNor.PlantProjectConfig.Configs.PSSettings.Enums.SyncFilesLocationType.General;
            }

            if (this._syncFilesLocProjectRadioBtn.Checked)
            {
                psSettings.SyncFileLocationType = FenroNor.PlantProjectConfig.Configs.PSSettings.Enums.SyncFilesLocationType.Project;
                psSettings.SyncFilesProjectRelativePath = this._txeProjectPath.Text;
            }

            if (this._syncFilesLocCustomRadioBtn.Checked)
            {
                psSettings.SyncFileLocationType = FenroNor.PlantProjectConfig.Configs.PSSettings.Enums.SyncFilesLocationType.Custom;
                psSettings.SyncFilesCustomPath = this._bteCustomPath.Text;
            }
        }

        /// <summary>
        /// A blank editor never clears the stored top directory; only non-empty text overwrites it.
        /// </summary>
        private void CollectTopDirectory()
        {
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            if (psSettings == null)
            {
                return;
            }

            string topDirectory = this._bteProjectTopDirectory.Text;
            if (!string.IsNullOrEmpty(topDirectory))
            {
                psSettings.ProjectTopDirectory = topDirectory;
            }
        }

        /// <summary>
        /// Empties the stored template collection and refills it in list order. Only item values
        /// that still exist as files at the moment OK is pressed are kept.
        /// </summary>
        private void CollectTemplates()
        {
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            if (psSettings == null)
            {
                return;
            }

            System.Collections.Specialized.StringCollection templateCollection = psSettings.Templates;

            templateCollection.Clear();
            for (int i = 0; i < this._lstTemplates.Items.Count; i++)
            {
                // A non-string Value gives null here, and File.Exists returns false for null, so
                // such an item is skipped.
                string template = this._lstTemplates.Items[i].Value as string;
                if (System.IO.File.Exists(template))
                {
                    templateCollection.Add(template);
                }
            }
        }

        /// <summary>
        /// The three Fill methods each fetch and null-check the settings themselves. After them,
        /// this method copies the backup path, the zip flag and the compare-app command line.
        /// </summary>
        private void OnSettingsForm_Load(object sender, EventArgs e)
        {
            this.FillTemplatesListBox();
            this.FillProjectTopDirectory();
            this.FillSyncFilesLocations();

            // Backup Settings
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;
            if (psSettings == null)
            {
                return;
            }

            this._backupPathTxtBox.Text = psSettings.BackupPath;
            this._chkBackupZipFile.Checked = psSettings.CreateBackupZipFile;
            this._bteCompareAppCmdLine.Text = psSettings.CompareAppCommandLine;
        }

        /// <summary>
        /// Applies the form in a fixed order. The three Collect methods write templates, top
        /// directory and sync location into the settings object first. Then the backup path is
        /// syntax-checked, the remaining fields are set and everything is saved. A syntax error
        /// therefore leaves the already collected values in the in-memory settings while the dialog
        /// stays open.
        /// </summary>
        private void OnOkBtn_Click(object sender, EventArgs e)
        {
            // Define the settings.
            FenroNor.PlantProjectConfig.Configs.PSSettings.PSSettings psSettings = Manager.Instance.Settings;

            // Collect Values
            this.CollectTemplates();
            this.CollectTopDirectory();
            this.CollectSyncFilesLocation();

            // Backup Settings
            try
            {
                // Throws SyntaxException when the backup path text fails the variable syntax
                // check; the zip flag is passed in with it.
                PlantSyncCommon.Helpers.ValidatePathVariables(this._backupPathTxtBox.Text, this._chkBackupZipFile.Checked); // Check the syntax for things like [PP].
            }
            catch (PlantToolsCommon.SyntaxException ex)
            {
                PlantToolsCommon.GenericDialog.ShowError(
                    dialogId: 1090, 
                    title: PlantToolResources.Resources.PlantToolsResources.ErrorText, 
                    description: (PlantToolResources.Resources.PlantToolsResources.Msg_SyntaxError + ": " + ex.Message));

                Log.Error(PlantToolResources.Resources.PlantToolsResources.Msg_SyntaxError + ": " + ex.Message);

                // The OK button carries DialogResult OK, so a modal dialog would close after this
                // click. Setting None keeps it open so the user can correct the path.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }

            psSettings.BackupPath = this._backupPathTxtBox.Text;
            psSettings.CreateBackupZipFile = this._chkBackupZipFile.Checked;
            psSettings.CompareAppCommandLine = this._bteCompareAppCmdLine.Text;

            // Save Settings.
            try
            {
                // Persists the settings object; only SettingsException is caught here, so other
                // exceptions propagate out of the click handler.
                psSettings.Save(onlySyncConfigFiles: false);
            }
            catch (FenroNor.PlantToolsCommon.SettingsException exp)
            {
                PlantToolsCommon.GenericDialog.ShowError(dialogId: 794, title: PlantToolResources.Resources.PlantToolsResources.ErrorText, description: exp.Message, ex: exp);
                Log.Error(exp.Message, exp);
                try
                {
                    // Reloads settings through the manager after a failed save, and any exception
                    // from the reload is swallowed. Execution then falls through, so the form
                    // still closes with OK.
                    Manager.Instance.LoadSettings();
                }
                catch
                {
                }
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Closes without calling any Collect method, so nothing from the form reaches the settings
        /// object.
        /// </summary>
        private void OnCancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Adds projects from the cloud document server. The instance from the Cloud factory must
        /// report the name Cloud, otherwise nothing happens. After the user picks projects, each
        /// one is downloaded, and its local file path is added only if it is non-empty, not already
        /// listed and migrated.
        /// </summary>
        private void OnTemplateContextMenu_AddCollaboration_Click(object sender, EventArgs e)
        {
            Autodesk.ProcessPower.ProjectManager.DocumentServer documentServer = Autodesk.ProcessPower.ProjectManager.PnPDocumentServerFactoryRegistry.GetFactory("Cloud").CreateInstance();

            if (documentServer == null || string.Compare(documentServer.Name, "Cloud", StringComparison.OrdinalIgnoreCase) != 0)
            {
                return;
            }

            string URL = documentServer.SignInUrl;

            // The login object from LogIn is reused for sign-in, the selection dialog, the
            // workspace lookup and every download.
            Autodesk.ProcessPower.ProjectManager.DocLogIn login = documentServer.LogIn();

            if (!documentServer.SignedIn)
            {
                documentServer.SignIn(login, URL);
            }

            // The dialog is disposed when this block ends, including on the cancel return.
            using (FenroNor.PlantProjectCollaboration.SelectCollaborationProjectDialog dialog = new FenroNor.PlantProjectCollaboration.SelectCollaborationProjectDialog(login, true))
            {
                documentServer.SubscribePubnub();

                bool cancel = dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK;
                if (cancel)
                {
                    return;
                }

                // A project that fails the migration check is skipped with continue; the loop goes
                // on with the next selection.
                for (int i = 0; i < dialog.SelectedDocProjects.Count; i++)
                {
                    Autodesk.ProcessPower.ProjectManager.DocProject docProject = dialog.SelectedDocProjects[i];

                    string workspacePath = FenroNor.PlantProjectCollaboration.SelectCollaborationProjectDialog.GetLocalWorkspacePath(docProject, documentServer, login);

                    // Sign-in is checked again before each download, not only once before the
                    // dialog.
                    if (!documentServer.SignedIn)
                    {
                        documentServer.SignIn(login, URL);
                    }

                    // A null or empty result is skipped by the check below.
                    string projectFilePath = FenroNor.PlantProjectCollaboration.CollaborationUtils.DownloadProject(docProject, documentServer, login, i, dialog.SelectedDocProjects.Count);

                    if (this._lstTemplates.Items.IndexOf(projectFilePath) == -1 && !String.IsNullOrEmpty(projectFilePath))
                    {
                        if (!EnsureProjectMigratedOrNotify(projectFilePath))
                        {
                            continue;
                        }

                        // The icon index comes from the workspace path rather than the downloaded
                        // file path, unlike the other add handlers.
                        int index = ProjectIconHelper.GetImageIndex(workspacePath);
                        this._lstTemplates.Items.Add(new ImageListBoxItem(projectFilePath, index));
                    }
                }
            }
        }

        /// <summary>
        /// Adds one project picked in the vault dialog. A null dialog is only logged as a warning.
        /// An empty result path, a path already listed or an unmigrated project adds nothing. Any
        /// exception is logged and not shown to the user.
        /// </summary>
        private void OnTemplateContextMenu_AddVault_Click(object sender, EventArgs e)
        {
            try
            {
                PlantToolsCommon.Cloud.OpenVaultProjectDialog openCollaborationProject = VaultProjectPicker.CreateDialog();
                if (openCollaborationProject == null)
                {
                    Log.Warn("[OnTemplateContextMenu_AddVault_Click] - Vault is not available, no dialog created.");
                    return;
                }

                using (openCollaborationProject)
                {
                    if (openCollaborationProject.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    string projectFilePath = openCollaborationProject.ResultingProjectFilePath;
                    if (string.IsNullOrEmpty(projectFilePath))
                    {
                        return;
                    }

                    if (this._lstTemplates.Items.IndexOf(projectFilePath) != -1)
                    {
                        return;
                    }

                    if (!EnsureProjectMigratedOrNotify(projectFilePath))
                    {
                        return;
                    }

                    int index = ProjectIconHelper.GetImageIndex(projectFilePath);
                    this._lstTemplates.Items.Add(new ImageListBoxItem(projectFilePath, index));
                }
            }
            catch (Exception exception)
            {
                Log.Error("[OnTemplateContextMenu_AddVault_Click] - exception", exception);
            }
        }

        /// <summary>
        /// Checks whether the selected project is migrated to new P&ID format or not.
        /// Returns true if project is migrated. Returns false otherwise and also displays a message box.
        /// </summary>
        /// <param name="projectFilePath"></param>
        /// <returns></returns>
        private bool EnsureProjectMigratedOrNotify(String projectFilePath)
        {
            // An existing directory is used as is; otherwise the parent directory is used, so
            // ...\Plant\Project.xml becomes ...\Plant. Null or empty input, or a path whose parent
            // comes back empty, counts as migrated and returns true without a message.
            var projectPath = string.IsNullOrEmpty(projectFilePath) ? null : (System.IO.Directory.Exists(projectFilePath) ? projectFilePath : System.IO.Path.GetDirectoryName(projectFilePath));
            if (string.IsNullOrEmpty(projectPath) || PlantToolsCommon.PTZipFileManager.IsProjectMigratedToZip(projectPath))
            {
                return true;
            }

            // Shows the migration-required message with the project directory filled in; the
            // caller then skips the path.
            FenroNor.PlantToolsCommon.GenericDialog.ShowInfo(1403,
                                           FenroNor.PlantToolResources.Resources.PlantToolsResources.PSMigrationRequired_Title,
                                           String.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.PSMigrationRequired_Content, projectPath));
            return false;
        }

        /// <summary>
        /// Adds a single project file picked from disk after the duplicate and migration checks;
        /// cancelling the file dialog adds nothing.
        /// </summary>
        private void OnTemplateContextMenu_Add_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog()
            {
                Multiselect = false,
                Filter = PlantToolResources.Resources.PlantToolsResources.OpenFileDialogProjectFilter
            };

            bool cancel = dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK;
            if (cancel)
            {
                return;
            }

            string templatePath = dialog.FileName;
            if (this._lstTemplates.Items.IndexOf(templatePath) != -1)
            {
                return;
            }

            if (!EnsureProjectMigratedOrNotify(templatePath))
            {
                return;
            }

            int index = ProjectIconHelper.GetImageIndex(templatePath);
            this._lstTemplates.Items.Add(new ImageListBoxItem(templatePath, index));
        }

        /// <summary>
        /// Removes only the selected item; with no selection SelectedIndex is -1 and nothing
        /// happens. List changes reach settings only through OK.
        /// </summary>
        private void OnTemplateContextMenu_Remove_Click(object sender, EventArgs e)
        {
            if (this._lstTemplates.SelectedIndex != -1)
            {
                this._lstTemplates.Items.RemoveAt(this._lstTemplates.SelectedIndex);
            }
        }

        /// <summary>
        /// Empties the list; on OK this empties the stored template collection as well.
        /// </summary>
        private void OnTemplateContextMenu_RemoveAll_Click(object sender, EventArgs e)
        {
            this._lstTemplates.Items.Clear();
        }

        /// <summary>
        /// Each radio handler sets the same enable state as the matching branch in
        /// FillSyncFilesLocations, and the project path box stays disabled for all three.
        /// </summary>
        private void OnSyncFilesLocGeneralRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            this._txeProjectPath.Enabled = false;
            this._bteCustomPath.Enabled = false;
        }

        private void OnSyncFilesLocProjectRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            this._txeProjectPath.Enabled = false;
            this._bteCustomPath.Enabled = false;
        }

        /// <summary>
        /// Custom is the only choice that makes the custom path editable.
        /// </summary>
        private void OnSyncFilesLocCustomRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            this._txeProjectPath.Enabled = false;
            this._bteCustomPath.Enabled = true;
        }

        /// <summary>
        /// The editor's second button is the Glyph-kind button captioned ?, which opens the
        /// path-variable help. The first button is the folder browser attached through the behavior
        /// manager.
        /// </summary>
        private void OnBackupPathTxtBox_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (!(sender is ButtonEdit))
            {
                return;
            }

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph)
            {
                this.OnPathVarsHelpBtn_Click();
            }
        }

        /// <summary>
        /// Lets the user pick an executable and swaps it into the command line while keeping any
        /// arguments. The old executable part ends after the closing quote when the text starts
        /// with a quote, or else at the first space. Everything from that point on is kept, leading
        /// space included, behind the newly quoted path.
        /// </summary>
        private void OnCompareAppCmdLine_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog())
            {
                // Configure dialog properties
                openFileDialog.Filter = "Executable Files (*.exe)|*.exe|All Files (*.*)|*.*";
                // The dialog only accepts a file that exists.
                openFileDialog.CheckFileExists = true;

                // Show dialog and check if user selected a file
                if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // Fetch current command line text
                    string currentText = this._bteCompareAppCmdLine.Text;

                    string remainingArgs = "";
                    // Stays -1 when no boundary is found, and then no old arguments are kept. For
                    // old.exe -x the first space is at index 7, so the kept text is " -x".
                    int endOfExePathIdx = -1;
                    // An empty command line keeps no arguments, and the result is just the quoted
                    // new path.
                    if (!string.IsNullOrEmpty(currentText))
                    {
                        // Find the end of the executable path (first space or end of string)
                        if (currentText.StartsWith("\""))
                        {
                            // Handle quoted path
                            int closingQuote = currentText.IndexOf('"', 1);
                            // An opening quote with no closing quote leaves the boundary at -1,
                            // which drops all of the old text.
                            if (closingQuote != -1)
                            {
                                // For "a b.exe" /x the closing quote is at index 8, so the
                                // boundary is 9 and the kept text is " /x".
                                endOfExePathIdx = closingQuote + 1;
                            }
                        }
                        else
                        {
                            // Handle unquoted path
                            endOfExePathIdx = currentText.IndexOf(' ');
                        }

                        // Extract remaining arguments
                        if (endOfExePathIdx != -1 && endOfExePathIdx < currentText.Length)
                        {
                            // Reached only when the boundary lies inside the string; text that is
                            // only a quoted path puts the boundary at its length and keeps
                            // nothing.
                            remainingArgs = currentText.Substring(endOfExePathIdx);
                        }
                    }

                    // Set filepath and keep remaining arguments
                    this._bteCompareAppCmdLine.Text = "\"" + openFileDialog.FileName + "\"" + remainingArgs;
                }
            }
        }

        /// <summary>
        /// Builds the path-variable help text from an introduction, a blank line and one line per
        /// variable token, with the token in bold tags and a localized description. A second blank
        /// line and the bottom notes follow.
        /// </summary>
        private void OnPathVarsHelpBtn_Click()
        {
            string title = FenroNor.PlantToolResources.Resources.PlantToolsResources.VariablesInfoForm_Title;

            string l0 = FenroNor.PlantToolResources.Resources.PlantToolsResources.VariablesInfoForm_Introduction;
            string l1 = " ";
            string line1 = "<b>[PP]</b>   " + FenroNor.PlantToolResources.Resources.PlantToolsResources.Var_ProjPath;
            string line2 = "<b>[PN]</b>   " + FenroNor.PlantToolResources.Resources.PlantToolsResources.Var_ProjName;
            string line3 = "<b>[D:x]</b>  " + FenroNor.PlantToolResources.Resources.PlantToolsResources.Var_Date;
            string line4 = "<b>[T:x]</b>  " + FenroNor.PlantToolResources.Resources.PlantToolsResources.Var_Time;
            string line5 = "<b>[SCF]</b>  " + FenroNor.PlantToolResources.Resources.PlantToolsResources.Var_SynConfigFile;
            string line6 = "<b>[FN]</b>   " + FenroNor.PlantToolResources.Resources.PlantToolsResources.Var_FileName;
            string l2 = " ";
            string l3 = FenroNor.PlantToolResources.Resources.PlantToolsResources.VarsInfoBottomNotes;

            string firstPage = String.Join(Environment.NewLine, new System.Collections.Generic.List<string>() { l0, l1, line1, line2, line3, line4, line5, line6, l2, l3 });

            // Joining a one-element list with | adds no separator, so the text equals firstPage.
            string text = String.Join("|", new System.Collections.Generic.List<string>() { firstPage });

            // Shown with no owner window and a width of 750.
            PlantToolsCommon.GenericDialog.ShowInfo(
                dialogId: 1292,
                width: 750,
                owner: null,
                title: title,
                info: text);
        }

        private void OnCurrentSkinChanged(object sender, PlantToolResources.SkinEventArgs e)
        {
            this.SetCurrentSkin();
        }

        /// <summary>
        /// Picks the DevExpress skin. When IsInsideExe is false, the skin name is derived from
        /// GetAutocadColorScheme. Otherwise the preferred skin from SkinStyleManager is used if it
        /// is non-empty, and the DevExpress skin if not.
        /// </summary>
        private void SetCurrentSkin()
        {
            string skinToSet;
            if (!FenroNor.PlantToolsAllModule.AllModuleSettings.IsInsideExe)
            {
                skinToSet = FenroNor.ElriTor.ColorSchemeExtension.GetSkinName(FenroNor.AcPlant.AcadColorSchemeUtils.GetAutocadColorScheme());
            }
            else if (!string.IsNullOrEmpty(FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin))
            {
                skinToSet = FenroNor.PlantToolsCommon.SkinStyleManager.Instance.PreferedSkin;
            }
            else
            {
                skinToSet = DevExpress.LookAndFeel.SkinStyle.DevExpress;
            }

            // Changes the application-wide default look and feel, not only this form; Refresh then
            // repaints the form.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.SetSkinStyle(skinToSet);
            this.Refresh();
        }
        #endregion Private Methods

        #region Help

        private void OnSettingsForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            this.ShowHelp();
        }

        private void OnSettingsForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.ShowHelp();
        }

        /// <summary>
        /// Tries the help viewer with the help source string from resources. On any exception it
        /// passes the same string to Process.Start so the shell opens it, and a second failure is
        /// ignored.
        /// </summary>
        private void ShowHelp()
        {
            string url = PlantToolResources.Resources.PlantToolsResources.PSSettingsForm_HelpSource;
            try
            {
                // Call the help viewer
                PlantToolsCommon.HelpViewer.HelpViewer.ShowHelp(url);
            }
            catch (Exception)
            {
                // ups .. call the web browser
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion Help

        #region Designer Defined Components.

        /// <summary>
        /// When disposing, removes the static language handler and then disposes the components
        /// container, which holds the tooltip, context menu and behavior manager. On the finalizer
        /// path both steps are skipped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= this.OnCurrentLanguageChanged;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a three-column table: the five setting groups span its top row, and OK and
        /// Cancel sit in the second row. Captions set here are placeholders that Localize
        /// overwrites, and _lstTemplates is configured here but created by the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this._behaviorManager = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._grpProjectTopDirectory = new DevExpress.XtraEditors.GroupControl();
            this._tlpProjectTopDirectory = new System.Windows.Forms.TableLayoutPanel();
            this._bteProjectTopDirectory = new DevExpress.XtraEditors.ButtonEdit();
            this._grpProjectTemplates = new DevExpress.XtraEditors.GroupControl();
            this._tlpProjectTemplates = new System.Windows.Forms.TableLayoutPanel();
            this._projTemplateContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._templateContextMenu_Add = new System.Windows.Forms.ToolStripMenuItem();
            this._templateContextMenu_Remove = new System.Windows.Forms.ToolStripMenuItem();
            this._templateContextMenu_RemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this._grpSyncFilesLocation = new DevExpress.XtraEditors.GroupControl();
            this._tlpSyncFilesLocation = new System.Windows.Forms.TableLayoutPanel();
            this._syncFilesLocGeneralRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._syncFilesLocCustomRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._syncFilesLocProjectRadioBtn = new DevExpress.XtraEditors.CheckEdit();
            this._lblGeneralPath = new DevExpress.XtraEditors.LabelControl();
            this._txeProjectPath = new DevExpress.XtraEditors.TextEdit();
            this._bteCustomPath = new DevExpress.XtraEditors.ButtonEdit();
            this._grpBackupFiles = new DevExpress.XtraEditors.GroupControl();
            this._tlpBackupFiles = new System.Windows.Forms.TableLayoutPanel();
            this._backupPathTxtBox = new DevExpress.XtraEditors.ButtonEdit();
            this._chkBackupZipFile = new DevExpress.XtraEditors.CheckEdit();
            this._grpCompareApp = new DevExpress.XtraEditors.GroupControl();
            this._tlpCompareApp = new System.Windows.Forms.TableLayoutPanel();
            this._bteCompareAppCmdLine = new DevExpress.XtraEditors.ButtonEdit();
            this._okBtn = new DevExpress.XtraEditors.SimpleButton();
            this._cancelBtn = new DevExpress.XtraEditors.SimpleButton();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this._mainTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTopDirectory)).BeginInit();
            this._grpProjectTopDirectory.SuspendLayout();
            this._tlpProjectTopDirectory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteProjectTopDirectory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTemplates)).BeginInit();
            this._grpProjectTemplates.SuspendLayout();
            this._tlpProjectTemplates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._lstTemplates)).BeginInit();
            this._projTemplateContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpSyncFilesLocation)).BeginInit();
            this._grpSyncFilesLocation.SuspendLayout();
            this._tlpSyncFilesLocation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocGeneralRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocCustomRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocProjectRadioBtn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._txeProjectPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bteCustomPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpBackupFiles)).BeginInit();
            this._grpBackupFiles.SuspendLayout();
            this._tlpBackupFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._backupPathTxtBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkBackupZipFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpCompareApp)).BeginInit();
            this._grpCompareApp.SuspendLayout();
            this._tlpCompareApp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._bteCompareAppCmdLine.Properties)).BeginInit();
            this._tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).BeginInit();
            this.SuspendLayout();
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.AutoSize = true;
            this._mainTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._mainTableLayoutPanel.ColumnCount = 1;
            this._tlpMain.SetColumnSpan(this._mainTableLayoutPanel, 3);
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.Controls.Add(this._grpProjectTopDirectory, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._grpProjectTemplates, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._grpSyncFilesLocation, 0, 2);
            this._mainTableLayoutPanel.Controls.Add(this._grpBackupFiles, 0, 3);
            this._mainTableLayoutPanel.Controls.Add(this._grpCompareApp, 0, 4);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 5;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(592, 582);
            this._mainTableLayoutPanel.TabIndex = 4;
            // 
            // _grpProjectTopDirectory
            // 
            this._grpProjectTopDirectory.AutoSize = true;
            this._grpProjectTopDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpProjectTopDirectory.Controls.Add(this._tlpProjectTopDirectory);
            this._grpProjectTopDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpProjectTopDirectory.Location = new System.Drawing.Point(0, 0);
            this._grpProjectTopDirectory.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpProjectTopDirectory.Name = "_grpProjectTopDirectory";
            this._grpProjectTopDirectory.Padding = new System.Windows.Forms.Padding(5);
            this._grpProjectTopDirectory.Size = new System.Drawing.Size(592, 58);
            this._grpProjectTopDirectory.TabIndex = 43;
            this._grpProjectTopDirectory.Text = "ResXX:Project Top Directory";
            // 
            // _tlpProjectTopDirectory
            // 
            this._tlpProjectTopDirectory.AutoSize = true;
            this._tlpProjectTopDirectory.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpProjectTopDirectory.ColumnCount = 1;
            this._tlpProjectTopDirectory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpProjectTopDirectory.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpProjectTopDirectory.Controls.Add(this._bteProjectTopDirectory, 0, 0);
            this._tlpProjectTopDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpProjectTopDirectory.Location = new System.Drawing.Point(7, 25);
            this._tlpProjectTopDirectory.Margin = new System.Windows.Forms.Padding(0);
            this._tlpProjectTopDirectory.Name = "_tlpProjectTopDirectory";
            this._tlpProjectTopDirectory.RowCount = 1;
            this._tlpProjectTopDirectory.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpProjectTopDirectory.Size = new System.Drawing.Size(578, 26);
            this._tlpProjectTopDirectory.TabIndex = 0;
            // 
            // _bteProjectTopDirectory
            // 
            this._behaviorManager.SetBehaviors(this._bteProjectTopDirectory, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true, DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null, DevExpress.Utils.Behaviors.Common.CompletionMode.Directories, null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)});
            this._bteProjectTopDirectory.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteProjectTopDirectory.Location = new System.Drawing.Point(3, 3);
            this._bteProjectTopDirectory.Name = "_bteProjectTopDirectory";
            this._bteProjectTopDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteProjectTopDirectory.Size = new System.Drawing.Size(572, 20);
            this._bteProjectTopDirectory.TabIndex = 0;
            // 
            // _grpProjectTemplates
            // 
            this._grpProjectTemplates.AutoSize = true;
            this._grpProjectTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpProjectTemplates.Controls.Add(this._tlpProjectTemplates);
            this._grpProjectTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpProjectTemplates.Location = new System.Drawing.Point(0, 63);
            this._grpProjectTemplates.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpProjectTemplates.Name = "_grpProjectTemplates";
            this._grpProjectTemplates.Padding = new System.Windows.Forms.Padding(5);
            this._grpProjectTemplates.Size = new System.Drawing.Size(592, 175);
            this._grpProjectTemplates.TabIndex = 44;
            this._grpProjectTemplates.Text = "ResXX:Project Templates";
            // 
            // _tlpProjectTemplates
            // 
            this._tlpProjectTemplates.AutoSize = true;
            this._tlpProjectTemplates.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpProjectTemplates.ColumnCount = 1;
            this._tlpProjectTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpProjectTemplates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._tlpProjectTemplates.Controls.Add(this._lstTemplates, 0, 0);
            this._tlpProjectTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpProjectTemplates.Location = new System.Drawing.Point(7, 25);
            this._tlpProjectTemplates.Margin = new System.Windows.Forms.Padding(0);
            this._tlpProjectTemplates.Name = "_tlpProjectTemplates";
            this._tlpProjectTemplates.RowCount = 1;
            this._tlpProjectTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpProjectTemplates.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 201F));
            this._tlpProjectTemplates.Size = new System.Drawing.Size(578, 143);
            this._tlpProjectTemplates.TabIndex = 0;
            // 
            // _lstTemplates
            // 
            this._lstTemplates.ContextMenuStrip = this._projTemplateContextMenuStrip;
            this._lstTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lstTemplates.Location = new System.Drawing.Point(0, 0);
            this._lstTemplates.Margin = new System.Windows.Forms.Padding(0);
            this._lstTemplates.MinimumSize = new System.Drawing.Size(0, 70);
            this._lstTemplates.Name = "_lstTemplates";
            this._lstTemplates.Size = new System.Drawing.Size(578, 143);
            this._lstTemplates.TabIndex = 0;
            // 
            // _projTemplateContextMenuStrip
            // 
            this._projTemplateContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._templateContextMenu_Add,
            this._templateContextMenu_Remove,
            this._templateContextMenu_RemoveAll});
            this._projTemplateContextMenuStrip.Name = "contextMenuStrip1";
            this._projTemplateContextMenuStrip.Size = new System.Drawing.Size(135, 70);
            // 
            // _templateContextMenu_Add
            // 
            this._templateContextMenu_Add.Name = "_templateContextMenu_Add";
            this._templateContextMenu_Add.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_Add.Text = "Add...";
            this._templateContextMenu_Add.Click += this.OnTemplateContextMenu_Add_Click;
            // 
            // _templateContextMenu_Remove
            // 
            this._templateContextMenu_Remove.Name = "_templateContextMenu_Remove";
            this._templateContextMenu_Remove.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_Remove.Text = "Remove";
            this._templateContextMenu_Remove.Click += this.OnTemplateContextMenu_Remove_Click;
            // 
            // _templateContextMenu_RemoveAll
            // 
            this._templateContextMenu_RemoveAll.Name = "_templateContextMenu_RemoveAll";
            this._templateContextMenu_RemoveAll.Size = new System.Drawing.Size(134, 22);
            this._templateContextMenu_RemoveAll.Text = "Remove All";
            this._templateContextMenu_RemoveAll.Click += this.OnTemplateContextMenu_RemoveAll_Click;
            // 
            // _grpSyncFilesLocation
            // 
            this._grpSyncFilesLocation.AutoSize = true;
            this._grpSyncFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpSyncFilesLocation.Controls.Add(this._tlpSyncFilesLocation);
            this._grpSyncFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpSyncFilesLocation.Location = new System.Drawing.Point(0, 243);
            this._grpSyncFilesLocation.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpSyncFilesLocation.Name = "_grpSyncFilesLocation";
            this._grpSyncFilesLocation.Padding = new System.Windows.Forms.Padding(5);
            this._grpSyncFilesLocation.Size = new System.Drawing.Size(592, 97);
            this._grpSyncFilesLocation.TabIndex = 45;
            this._grpSyncFilesLocation.Text = "ResXX:Sync Files Location";
            // 
            // _tlpSyncFilesLocation
            // 
            this._tlpSyncFilesLocation.AutoSize = true;
            this._tlpSyncFilesLocation.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpSyncFilesLocation.ColumnCount = 2;
            this._tlpSyncFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpSyncFilesLocation.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpSyncFilesLocation.Controls.Add(this._syncFilesLocGeneralRadioBtn, 0, 0);
            this._tlpSyncFilesLocation.Controls.Add(this._syncFilesLocCustomRadioBtn, 0, 2);
            this._tlpSyncFilesLocation.Controls.Add(this._syncFilesLocProjectRadioBtn, 0, 1);
            this._tlpSyncFilesLocation.Controls.Add(this._lblGeneralPath, 1, 0);
            this._tlpSyncFilesLocation.Controls.Add(this._txeProjectPath, 1, 1);
            this._tlpSyncFilesLocation.Controls.Add(this._bteCustomPath, 1, 2);
            this._tlpSyncFilesLocation.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpSyncFilesLocation.Location = new System.Drawing.Point(7, 25);
            this._tlpSyncFilesLocation.Margin = new System.Windows.Forms.Padding(0);
            this._tlpSyncFilesLocation.Name = "_tlpSyncFilesLocation";
            this._tlpSyncFilesLocation.RowCount = 3;
            this._tlpSyncFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncFilesLocation.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpSyncFilesLocation.Size = new System.Drawing.Size(578, 65);
            this._tlpSyncFilesLocation.TabIndex = 0;
            // 
            // _syncFilesLocGeneralRadioBtn
            // 
            this._syncFilesLocGeneralRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncFilesLocGeneralRadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._syncFilesLocGeneralRadioBtn.Location = new System.Drawing.Point(0, 0);
            this._syncFilesLocGeneralRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._syncFilesLocGeneralRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._syncFilesLocGeneralRadioBtn.Name = "_syncFilesLocGeneralRadioBtn";
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.Options.UseBackColor = true;
            this._syncFilesLocGeneralRadioBtn.Properties.Appearance.Options.UseFont = true;
            this._syncFilesLocGeneralRadioBtn.Properties.AutoWidth = true;
            this._syncFilesLocGeneralRadioBtn.Properties.Caption = "ResXX:General";
            this._syncFilesLocGeneralRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._syncFilesLocGeneralRadioBtn.Properties.RadioGroupIndex = 5002;
            this._syncFilesLocGeneralRadioBtn.Size = new System.Drawing.Size(118, 21);
            this._syncFilesLocGeneralRadioBtn.TabIndex = 0;
            this._syncFilesLocGeneralRadioBtn.TabStop = false;
            this._syncFilesLocGeneralRadioBtn.CheckedChanged += this.OnSyncFilesLocGeneralRadioBtn_CheckedChanged;
            // 
            // _syncFilesLocCustomRadioBtn
            // 
            this._syncFilesLocCustomRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncFilesLocCustomRadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._syncFilesLocCustomRadioBtn.Location = new System.Drawing.Point(0, 45);
            this._syncFilesLocCustomRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._syncFilesLocCustomRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._syncFilesLocCustomRadioBtn.Name = "_syncFilesLocCustomRadioBtn";
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.Options.UseBackColor = true;
            this._syncFilesLocCustomRadioBtn.Properties.Appearance.Options.UseFont = true;
            this._syncFilesLocCustomRadioBtn.Properties.AutoWidth = true;
            this._syncFilesLocCustomRadioBtn.Properties.Caption = "ResXX:Custom Path";
            this._syncFilesLocCustomRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._syncFilesLocCustomRadioBtn.Properties.RadioGroupIndex = 5002;
            this._syncFilesLocCustomRadioBtn.Size = new System.Drawing.Size(118, 21);
            this._syncFilesLocCustomRadioBtn.TabIndex = 2;
            this._syncFilesLocCustomRadioBtn.TabStop = false;
            this._syncFilesLocCustomRadioBtn.CheckedChanged += this.OnSyncFilesLocCustomRadioBtn_CheckedChanged;
            // 
            // _syncFilesLocProjectRadioBtn
            // 
            this._syncFilesLocProjectRadioBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._syncFilesLocProjectRadioBtn.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this._syncFilesLocProjectRadioBtn.Location = new System.Drawing.Point(0, 22);
            this._syncFilesLocProjectRadioBtn.Margin = new System.Windows.Forms.Padding(0, 0, 10, 3);
            this._syncFilesLocProjectRadioBtn.MinimumSize = new System.Drawing.Size(0, 21);
            this._syncFilesLocProjectRadioBtn.Name = "_syncFilesLocProjectRadioBtn";
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.Options.UseBackColor = true;
            this._syncFilesLocProjectRadioBtn.Properties.Appearance.Options.UseFont = true;
            this._syncFilesLocProjectRadioBtn.Properties.AutoWidth = true;
            this._syncFilesLocProjectRadioBtn.Properties.Caption = "ResXX:Project";
            this._syncFilesLocProjectRadioBtn.Properties.CheckBoxOptions.Style = DevExpress.XtraEditors.Controls.CheckBoxStyle.Radio;
            this._syncFilesLocProjectRadioBtn.Properties.RadioGroupIndex = 5002;
            this._syncFilesLocProjectRadioBtn.Size = new System.Drawing.Size(118, 21);
            this._syncFilesLocProjectRadioBtn.TabIndex = 1;
            this._syncFilesLocProjectRadioBtn.TabStop = false;
            this._syncFilesLocProjectRadioBtn.CheckedChanged += this.OnSyncFilesLocProjectRadioBtn_CheckedChanged;
            // 
            // _lblGeneralPath
            // 
            this._lblGeneralPath.AutoEllipsis = true;
            this._lblGeneralPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._lblGeneralPath.Location = new System.Drawing.Point(128, 0);
            this._lblGeneralPath.Margin = new System.Windows.Forms.Padding(0);
            this._lblGeneralPath.MinimumSize = new System.Drawing.Size(0, 21);
            this._lblGeneralPath.Name = "_lblGeneralPath";
            this._lblGeneralPath.Size = new System.Drawing.Size(450, 22);
            this._lblGeneralPath.TabIndex = 3;
            this._lblGeneralPath.Text = "ResXX:General_Path";
            // 
            // _txeProjectPath
            // 
            this._txeProjectPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._txeProjectPath.Location = new System.Drawing.Point(128, 22);
            this._txeProjectPath.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._txeProjectPath.Name = "_txeProjectPath";
            this._txeProjectPath.Size = new System.Drawing.Size(450, 20);
            this._txeProjectPath.TabIndex = 4;
            this._txeProjectPath.Enabled = false;
            // 
            // _bteCustomPath
            // 
            this._bteCustomPath.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteCustomPath.Location = new System.Drawing.Point(128, 45);
            this._bteCustomPath.Margin = new System.Windows.Forms.Padding(0);
            this._bteCustomPath.Name = "_bteCustomPath";
            this._bteCustomPath.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteCustomPath.Size = new System.Drawing.Size(450, 20);
            this._bteCustomPath.TabIndex = 5;
            // 
            // _grpBackupFiles
            // 
            this._grpBackupFiles.AutoSize = true;
            this._grpBackupFiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpBackupFiles.Controls.Add(this._tlpBackupFiles);
            this._grpBackupFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpBackupFiles.Location = new System.Drawing.Point(0, 345);
            this._grpBackupFiles.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpBackupFiles.Name = "_grpBackupFiles";
            this._grpBackupFiles.Padding = new System.Windows.Forms.Padding(5);
            this._grpBackupFiles.Size = new System.Drawing.Size(592, 76);
            this._grpBackupFiles.TabIndex = 46;
            this._grpBackupFiles.Text = "ResXX:Backup Files Location and Names";
            // 
            // _tlpBackupFiles
            // 
            this._tlpBackupFiles.AutoSize = true;
            this._tlpBackupFiles.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpBackupFiles.ColumnCount = 1;
            this._tlpBackupFiles.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpBackupFiles.Controls.Add(this._backupPathTxtBox, 0, 0);
            this._tlpBackupFiles.Controls.Add(this._chkBackupZipFile, 0, 1);
            this._tlpBackupFiles.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpBackupFiles.Location = new System.Drawing.Point(7, 25);
            this._tlpBackupFiles.Margin = new System.Windows.Forms.Padding(0);
            this._tlpBackupFiles.Name = "_tlpBackupFiles";
            this._tlpBackupFiles.RowCount = 2;
            this._tlpBackupFiles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpBackupFiles.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpBackupFiles.Size = new System.Drawing.Size(578, 44);
            this._tlpBackupFiles.TabIndex = 0;
            // 
            // _backupPathTxtBox
            // 
            this._behaviorManager.SetBehaviors(this._backupPathTxtBox, new DevExpress.Utils.Behaviors.Behavior[] {
            DevExpress.Utils.Behaviors.Common.OpenFolderBehavior.Create(typeof(DevExpress.XtraEditors.Behaviors.OpenFolderBehaviorSourceForButtonEdit), true, DevExpress.Utils.Behaviors.Common.FileIconSize.Small, null, null, DevExpress.Utils.Behaviors.Common.CompletionMode.Directories, null, DevExpress.Utils.CommonDialogs.FolderBrowserStyle.Default)});
            this._backupPathTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._backupPathTxtBox.Location = new System.Drawing.Point(0, 0);
            this._backupPathTxtBox.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this._backupPathTxtBox.Name = "_backupPathTxtBox";
            this._backupPathTxtBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "?", -1, true, true, false, editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, "", null, null, DevExpress.Utils.ToolTipAnchor.Default)});
            this._backupPathTxtBox.Size = new System.Drawing.Size(578, 20);
            this._backupPathTxtBox.TabIndex = 0;
            this._backupPathTxtBox.ButtonClick += this.OnBackupPathTxtBox_ButtonClick;
            // 
            // _chkBackupZipFile
            // 
            this._chkBackupZipFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this._chkBackupZipFile.Location = new System.Drawing.Point(0, 25);
            this._chkBackupZipFile.Margin = new System.Windows.Forms.Padding(0);
            this._chkBackupZipFile.MinimumSize = new System.Drawing.Size(0, 21);
            this._chkBackupZipFile.Name = "_chkBackupZipFile";
            this._chkBackupZipFile.Properties.AutoWidth = true;
            this._chkBackupZipFile.Properties.Caption = "ResXX:Create as Zip File";
            this._chkBackupZipFile.Size = new System.Drawing.Size(578, 21);
            this._chkBackupZipFile.TabIndex = 1;
            // 
            // _grpCompareApp
            // 
            this._grpCompareApp.AutoSize = true;
            this._grpCompareApp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._grpCompareApp.Controls.Add(this._tlpCompareApp);
            this._grpCompareApp.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpCompareApp.Location = new System.Drawing.Point(0, 426);
            this._grpCompareApp.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this._grpCompareApp.Name = "_grpCompareApp";
            this._grpCompareApp.Padding = new System.Windows.Forms.Padding(5);
            this._grpCompareApp.Size = new System.Drawing.Size(592, 58);
            this._grpCompareApp.TabIndex = 47;
            this._grpCompareApp.Text = "ResXX:Compare App Command Line";
            // 
            // _tlpCompareApp
            // 
            this._tlpCompareApp.AutoSize = true;
            this._tlpCompareApp.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpCompareApp.ColumnCount = 1;
            this._tlpCompareApp.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCompareApp.Controls.Add(this._bteCompareAppCmdLine, 0, 0);
            this._tlpCompareApp.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpCompareApp.Location = new System.Drawing.Point(7, 25);
            this._tlpCompareApp.Margin = new System.Windows.Forms.Padding(0);
            this._tlpCompareApp.Name = "_tlpCompareApp";
            this._tlpCompareApp.RowCount = 1;
            this._tlpCompareApp.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpCompareApp.Size = new System.Drawing.Size(578, 26);
            this._tlpCompareApp.TabIndex = 0;
            // 
            // _bteCompareAppCmdLine
            // 
            this._bteCompareAppCmdLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this._bteCompareAppCmdLine.Location = new System.Drawing.Point(3, 3);
            this._bteCompareAppCmdLine.Name = "_bteCompareAppCmdLine";
            this._bteCompareAppCmdLine.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._bteCompareAppCmdLine.Size = new System.Drawing.Size(572, 20);
            this._bteCompareAppCmdLine.TabIndex = 0;
            this._bteCompareAppCmdLine.ButtonClick += this.OnCompareAppCmdLine_ButtonClick;
            // 
            // _okBtn
            // 
            this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._okBtn.Location = new System.Drawing.Point(388, 593);
            this._okBtn.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this._okBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._okBtn.Name = "_okBtn";
            this._okBtn.Size = new System.Drawing.Size(100, 23);
            this._okBtn.TabIndex = 5;
            this._okBtn.Text = "ResXX:OK";
            this._okBtn.Click += this.OnOkBtn_Click;
            // 
            // _cancelBtn
            // 
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelBtn.Dock = System.Windows.Forms.DockStyle.Fill;
            this._cancelBtn.Location = new System.Drawing.Point(498, 593);
            this._cancelBtn.Margin = new System.Windows.Forms.Padding(10, 5, 0, 0);
            this._cancelBtn.MinimumSize = new System.Drawing.Size(100, 23);
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.Size = new System.Drawing.Size(100, 23);
            this._cancelBtn.TabIndex = 6;
            this._cancelBtn.Text = "ResXX:Cancel";
            this._cancelBtn.Click += this.OnCancelBtn_Click;
            // 
            // _tlpMain
            // 
            this._tlpMain.AutoSize = true;
            this._tlpMain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlpMain.ColumnCount = 3;
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tlpMain.Controls.Add(this._mainTableLayoutPanel, 0, 0);
            this._tlpMain.Controls.Add(this._okBtn, 1, 1);
            this._tlpMain.Controls.Add(this._cancelBtn, 2, 1);
            this._tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tlpMain.Location = new System.Drawing.Point(10, 10);
            this._tlpMain.Name = "_tlpMain";
            this._tlpMain.RowCount = 2;
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlpMain.Size = new System.Drawing.Size(598, 616);
            this._tlpMain.TabIndex = 8;
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(618, 636);
            this.Controls.Add(this._tlpMain);
            this.HelpButton = true;
            this.IconOptions.ShowIcon = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(620, 570);
            this.Name = "SettingsForm";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.Load += this.OnSettingsForm_Load;
            this.HelpRequested += this.OnSettingsForm_HelpRequested;
            this.HelpButtonClicked += this.OnSettingsForm_HelpButtonClicked;
            this._mainTableLayoutPanel.ResumeLayout(false);
            this._mainTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTopDirectory)).EndInit();
            this._grpProjectTopDirectory.ResumeLayout(false);
            this._grpProjectTopDirectory.PerformLayout();
            this._tlpProjectTopDirectory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._bteProjectTopDirectory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpProjectTemplates)).EndInit();
            this._grpProjectTemplates.ResumeLayout(false);
            this._grpProjectTemplates.PerformLayout();
            this._tlpProjectTemplates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._lstTemplates)).EndInit();
            this._projTemplateContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grpSyncFilesLocation)).EndInit();
            this._grpSyncFilesLocation.ResumeLayout(false);
            this._grpSyncFilesLocation.PerformLayout();
            this._tlpSyncFilesLocation.ResumeLayout(false);
            this._tlpSyncFilesLocation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocGeneralRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocCustomRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._syncFilesLocProjectRadioBtn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._txeProjectPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bteCustomPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpBackupFiles)).EndInit();
            this._grpBackupFiles.ResumeLayout(false);
            this._grpBackupFiles.PerformLayout();
            this._tlpBackupFiles.ResumeLayout(false);
            this._tlpBackupFiles.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._backupPathTxtBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._chkBackupZipFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._grpCompareApp)).EndInit();
            this._grpCompareApp.ResumeLayout(false);
            this._grpCompareApp.PerformLayout();
            this._tlpCompareApp.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._bteCompareAppCmdLine.Properties)).EndInit();
            this._tlpMain.ResumeLayout(false);
            this._tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._behaviorManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
