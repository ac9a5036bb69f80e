/*
 * Main window of a tool that loads a project file, reads the data link stored beside it and checks
 * SQL sign-in when that link turns integrated security off. It then lists the project's SQLite
 * databases, lets the user tick them and migrates the ticked ones. Data moves from the path text
 * box into _projectFile and _dbLink, then into _sqliteFiles, and FillSQLFilesList derives
 * _sqlDbNames from it; the Migrate button is enabled only while that second list has rows.
 * Migration works on a copy of each file and swaps files only after every selected file succeeds,
 * then reloads the project. The static _user and _password carry credentials from sign-in into
 * migration.
 */
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantToolsCommon.HelpViewer;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using log4net;
using MigrationTool;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace FenroNor.MigrationTool
{
    public partial class MainForm : XtraFormWithHelpButton
    {
        /// <summary>
        /// Gets the logger instance.
        /// </summary>
        private static ILog Log
        {
            // Fetched from LogHelper on every access, not cached in this class.
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }

        /// <summary>
        /// Data link read from the project folder. It is null until a project loads, and
        /// GetDbPrefix returns an empty prefix while it is null.
        /// </summary>
        private DataLink _dbLink;

        /// <summary>
        /// Static, so shared by every MainForm instance. CheckConnection updates it through ref,
        /// DBProcessor receives it during migration, and only OnChooseProjectButtonClick clears it.
        /// </summary>
        private static string _user = string.Empty;
        private static string _password = string.Empty;
        /// <summary>
        /// Written into the log line when the form closes; nothing shown here assigns it after
        /// initialization.
        /// </summary>
        private static int _ret = 0;

        #region "Properties"

        private AssemblyName _assemblyDef;

        /// <summary>
        /// Raised when the path is empty, the data link cannot be read or sign-in ends without a
        /// connection. The constructor subscribes OnMainFormProjectLoadError, which clears the path
        /// box; raisers use ?. so they do nothing if the constructor failed before subscribing.
        /// </summary>
        private event Action OnProjectLoadError;

        /// <summary>
        /// Folder of the project file, for example "D:\Work\Plant1\Project.xml" gives
        /// "D:\Work\Plant1"; the data link and the SQLite file keys are resolved against it.
        /// </summary>
        protected string ProjectPath
        {
            get
            {
                return Path.GetDirectoryName(_projectFile);
            }
        }

        #endregion

        #region Module

        /// <summary>
        /// Forwards to the shared AllModuleSettings flag, which is set in the constructor and
        /// cleared in OnMainForm_FormClosing.
        /// </summary>
        internal bool IsMigrationToolEXELoaded
        {
            get
            {
                return AllModuleSettings.IsMigrationToolEXELoaded;
            }
            set
            {
                AllModuleSettings.IsMigrationToolEXELoaded = value;
            }
        }

        /// <summary>
        /// Module assembly definition.
        /// </summary>
        internal AssemblyName AssemblyDef
        {
            get
            {
                // Resolved once and cached; later reads reuse the same AssemblyName.
                if (null == _assemblyDef)
                {
                    _assemblyDef = Assembly.GetExecutingAssembly().GetName();
                }
                return _assemblyDef;
            }
        }

        /// <summary>
        /// Module assembly key.
        /// </summary>
        internal string AssemblyKey
        {
            get
            {
                return PlantToolsResources.ApplicationMT_Name;
            }
        }

        /// <summary>
        /// Module assembly name.
        /// </summary>
        internal string AssemblyName
        {
            get
            {
                return AssemblyDef.Name;
            }
        }

        /// <summary>
        /// Module assembly version.
        /// </summary>
        internal Version AssemblyVersion
        {
            get
            {
                return AssemblyDef.Version;
            }
        }

        #endregion

        #region "ValidationForm definition"

        /// <summary>
        /// Reused by every IsConnected call. Each call overwrites data source, security mode, user
        /// and password, so any other key set on it stays from earlier calls.
        /// </summary>
        private SqlConnectionStringBuilder connectionBuilder = new SqlConnectionStringBuilder();

        private string _projectFile = string.Empty;

        /// <summary>
        /// Bound to the upper grid. Its selected rows, in order, produce _sqlDbNames, and migration
        /// pairs the two lists by position.
        /// </summary>
        private readonly BindingList<SqliteFileRow> _sqliteFiles = new BindingList<SqliteFileRow>();
        private readonly BindingList<SqlDbNameRow> _sqlDbNames = new BindingList<SqlDbNameRow>();

        #endregion

        /// <summary>
        /// The loaded flag is set before the try block, so it stays true even if setup fails. The
        /// language is updated before InitializeComponent and Localize, and any failure is logged
        /// and shown, leaving a form that may be only partly set up.
        /// </summary>
        public MainForm(string[] parameters)
        {
            //
            // We no longer use startup parameters for Migration Tool Desktop.
            //

            // Indicate that MigrationTool.exe is loaded
            IsMigrationToolEXELoaded = true;
            try
            {
                Log.Info("[Base Initialize] - MigrationTool Desktop ... start");
                // Setup module name for all used GenericDialogs and ProgressDialog
                PlantToolsCommon.GenericDialog.OverallTitle = PlantToolsResources.ApplicationMT_Name;
                ProgressDialog.OverallTitle = PlantToolsResources.ApplicationMT_Name;
                // Setup module image for all used GenericDialogs and ProgressDialog
                PlantToolsCommon.GenericDialog.FormIcon = PlantToolsResources.ApplicationIconMT;
                ProgressDialog.FormIcon = PlantToolsResources.ApplicationIconMT;
                //
                // Setup a dynamic help viewer for all used GenericDialogs
                //
                PlantToolsCommon.GenericDialog.HelpViewerBase = new PlantToolsCommon.HelpViewer.HelpViewerBase();
                // Setup a localized module name and image for LogHelper
                PlantToolLogger.LogHelper.SetLocalizedModuleNameImage(AssemblyName, PlantToolsResources.ApplicationMT_Name, PlantToolsResources.ApplicationIconMT);
                Log.Info("[Base Initialize] - MigrationTool Desktop ... finished");

                Log.Info("[MigrationTool Desktop] ... start");
                Log.Info("Name: <" + AssemblyName + ">");
                Log.Info(string.Format("Version: <{0}>", AssemblyVersion));

                LanguageManager.Instance.UpdateLanguage(false);

                // The grids exist only after InitializeComponent, so binding them must follow it.
                InitializeComponent();
                _SQLiteFilesGrid.DataSource = _sqliteFiles;
                _SqlDbNamesGrid.DataSource = _sqlDbNames;

                // Setup Icon and Localization
                Icon = PlantToolsResources.ApplicationIconMT;
                // Overwrites the captions set in the designer with resource text in the current
                // language.
                Localize();

                // Apply Action
                OnProjectLoadError += OnMainFormProjectLoadError;

                // Set Enable for the 'migrateButton' button.
                CheckMigrateButtonToEnable();

                // Localize if user changes current language
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;
                // Removing before adding keeps at most one subscription of this form's handler.
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged += OnCurrentLanguageChanged;
            }
            catch (Exception ex)
            {
                Log.Fatal("[Base Initialize] - MigrationTool Desktop ... error", ex);
                PlantToolsCommon.GenericDialog.ShowError(354, PlantToolsResources.ErrorText, PlantToolsCommon.GenericDialog.OverallTitle, ex);
            }
        }
        #region Localize
        private void Localize()
        {
            _openProjectLabel.Text = PlantToolsResources.Form_SelectProgectLabel;
            _openProjectFileButton.Text = PlantToolsResources.Form_SelectProjectButton;

            _SqliteListLabel.Text = PlantToolsResources.Form_SQLiteListLabel;
            _dbNameColumn.Caption = PlantToolsResources.Form_SQLiteGridDatabaseNameHeader;
            _usedByColumn.Caption = PlantToolsResources.Form_SQLiteGridUsedByHeader;

            _SQLDatabasesLabel.Text = PlantToolsResources.Form_SQLGridDatabaseLabel;
            _SQLIteDbNameColumn.Caption = PlantToolsResources.Form_SQLGridSQLiteNameHeader;
            _SQLDbNameColumn.Caption = PlantToolsResources.Form_SQLGridSQLNameHeader;

            _migrateButton.Text = PlantToolsResources.MigrateBtn;
            _cancelButton.Text = PlantToolsResources.CancelBtn;
        }

        private void OnCurrentLanguageChanged(object sender, EventArgs e)
        {
            Localize();
        }
        #endregion

        /// <summary>
        /// Opens and closes a connection with SQL authentication against the link's "Data Source".
        /// It returns true when Open succeeds; a failure throws out to CheckConnection instead of
        /// returning false.
        /// </summary>
        private bool IsConnected(DataLink dbLink, string user, string password)
        {
            bool connected = false;
         
            using (SqlConnection connection = new SqlConnection())
            {
                connectionBuilder.DataSource = dbLink.GetParameter("Data Source").ToString();
                connectionBuilder.IntegratedSecurity = false;
                connectionBuilder.UserID = user;
                connectionBuilder.Password = password;

                connection.ConnectionString = connectionBuilder.ConnectionString;
                connection.Open();
                connection.Close();
                connected = true;
            }
            return connected;
        }

        /// <summary>
        /// Loops until connected or the user gives up. Stored credentials are tried once if both
        /// are non-empty; after that the sign-in form is shown. Cancelling sign-in raises
        /// OnProjectLoadError and returns false, and a connection error offers retry or cancel.
        /// Example: stored password wrong, IsConnected throws, user chooses retry, and the loop
        /// reopens the sign-in form because storedTried is already true.
        /// </summary>
        private bool CheckConnection(string projectName, DataLink dbLink, ref string user, ref string password)
        {
            bool connected = false;
            bool storedTried = false;

            SignInForm signInForm = null;
            dbLink.GetParameter("Integrated Security").ToString();

            do
            {
                try
                {
                    // storedTried ensures stored credentials are tested only on the first pass;
                    // later passes go straight to the sign-in form.
                    if (!storedTried && !string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(password)) { storedTried = true; connected = IsConnected(dbLink, user, password); }

                    if (!connected)
                    {
                        // Created once and reused on each retry, prefilled with the credentials
                        // passed in.
                        if (signInForm == null) signInForm = new SignInForm(projectName, user, password);
                        if (signInForm.ShowDialog() == DialogResult.OK)
                        {
                            user = signInForm.User;
                            password = signInForm.Password;

                            connected = IsConnected(dbLink, user, password);
                        }
                        else
                        {
                            // The caller also raises OnProjectLoadError when this method returns
                            // false.
                            OnProjectLoadError?.Invoke();
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached for failed opens from either stored or typed credentials; connected
                    // is reset so the loop continues if the user retries.
                    connected = false;

                    //
                    // Show error using modified GenericDialog
                    //
                    const int dlgID = 1170;
                    const IWin32Window owner = null;
                    const string caption = null /* Use module name as form title */;
                    string dlgHeader = PlantToolsResources.Notification_ConnectionErrorHeader;
                    string dlgText = ex.Message;
                    const GenericDialogButtons dlgButtons = GenericDialogButtons.OKCancel;
                    const GenericDialogIcons dlgIcon = GenericDialogIcons.Error;
                    const string exception = null;
                    const short settingsSection = -1;
                    const string settingsGroup = null;
                    const int reminderID = 0;
                    const SkipReminderFlagDefinition.SkipReminderFlag reminderSkipFlags = SkipReminderFlagDefinition.SkipReminderFlag.None;
                    const bool masterCheckChecked = false;
                    const string masterCheckText = null;
                    const int detailsSection = 0;
                    const string detailsText = null;
                    const GenericDialogIcons dlgServiceButtonIcon = GenericDialogIcons.Information;
                    const bool enableDetailToClipboard = true;
                    const bool enableCopyButton = false;
                    const Icon formIcon = null;
                    const Image formImage = null;
                    const bool hideSettingsButton = false;
                    Dictionary<GenericDialogButtonKey, string> buttonText = null;
                    const string controlName = "GenericDialogForm";

                    // The OK button gets retry text, so an OK result means try again.
                    PlantToolsCommon.GenericDialog.ChangeButtonText(GenericDialogButtonKey.OK, PlantToolsResources.RetryBtn, ref buttonText);
                    var dialogResult = PlantToolsCommon.GenericDialog.ShowGenericDialog(
                        dlgID,
                        settingsSection,
                        owner,
                        caption,
                        dlgHeader,
                        dlgText,
                        dlgButtons,
                        dlgIcon,
                        exception,
                        settingsGroup,
                        dlgServiceButtonIcon,
                        masterCheckChecked,
                        masterCheckText,
                        detailsSection,
                        detailsText,
                        reminderID,
                        enableDetailToClipboard,
                        enableCopyButton,
                        formIcon,
                        formImage,
                        reminderSkipFlags,
                        hideSettingsButton,
                        buttonText,
                        controlName
                        );
                    // Any result other than OK ends the loop with connected false.
                    if (dialogResult != DialogResult.OK) break;
                }
            }
            while (!connected);
            return connected;
        }


        /// <summary>
        /// Returns the part of "Initial Catalog" before the first "PnId" (case-sensitive). For
        /// example, "PlantAPnId" gives "PlantA"; a catalog without "PnId", or one starting with it,
        /// gives an empty prefix.
        /// </summary>
        private string GetDbPrefix()
        {
            if (_dbLink == null) return string.Empty;

            string dbPrefix = string.Empty;
            string catalog = _dbLink.GetParameter("Initial Catalog").ToString();
            int index = catalog.IndexOf("PnId");
            if (index < 0) return dbPrefix;
            return catalog.Remove(index);
        }

        /// <summary>
        /// Rebuilds the lower list from the ticked SQLite rows, prefixing each name. Example: a
        /// DatabaseName of "Piping" with prefix "PlantA" gives SqliteName "Piping" and SqlName
        /// "PlantAPiping". Because DatabaseName already lacks its extension, a name like "a.b" is
        /// shortened again to "a". It ends by updating the Migrate button.
        /// </summary>
        private void FillSQLFilesList()
        {
            string dbPrefix = GetDbPrefix();

            _sqlDbNames.Clear();
            foreach (var row in _sqliteFiles)
            {
                if (row.IsSelected)
                {
                    string str = Path.GetFileNameWithoutExtension(row.DatabaseName);
                    _sqlDbNames.Add(new SqlDbNameRow
                    {
                        SqliteName = str,
                        SqlName = dbPrefix + str
                    });
                }
            }
            CheckMigrateButtonToEnable();
        }

        private void OnHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void OnMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void OnMainForm_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            // Cancelling stops the default help-cursor mode, so the title-bar help button opens
            // help directly.
            e.Cancel = true;
            ShowHelp();
        }

        internal void ShowHelp()
        {
            ShowHelp(PlantToolsResources.ID_MENU_PlantMigrationTool_HelpSource);
        }

        /// <summary>
        /// If the help viewer throws, the URL is opened through Process.Start instead; a failure
        /// there is swallowed, so nothing is shown to the user.
        /// </summary>
        internal void ShowHelp(string url)
        {
            try
            {
                HelpViewer.ShowHelp(url);
            }
            catch (Exception )
            {
                try
                {
                    Process.Start(url);
                }
                catch (Exception ) { }
            }
        }

        /// <summary>
        /// Clearing the path makes the next validation take the empty-path branch.
        /// </summary>
        private void OnMainFormProjectLoadError()
        {
            _projectFileLocationTextbox.Text = string.Empty;
        }

        /// <summary>
        /// Credentials are cleared so a newly chosen project asks for sign-in again. The validated
        /// handler is called directly because setting Text does not raise Validated.
        /// </summary>
        private void OnChooseProjectButtonClick(object sender, EventArgs e)
        {
            if (_openProjectDialog.ShowDialog() == DialogResult.OK)
            {
                _user = string.Empty;
                _password = string.Empty;
                _projectFileLocationTextbox.Text = _openProjectDialog.FileName;
                OnProjectPathTextBoxValidated(_projectFileLocationTextbox, null);
            }
        }

        /// <summary>
        /// Loads a project in stages: read "ProcessPower.dcf" from the project folder, run the
        /// sign-in check if needed, then list the SQLite databases from the project settings. Each
        /// failure raises OnProjectLoadError and returns early.
        /// </summary>
        private void OnProjectPathTextBoxValidated(object sender, EventArgs e)
        {
            // Stored even when empty, so ProjectPath always reflects the current text.
            _projectFile = _projectFileLocationTextbox.Text;

            if (string.IsNullOrEmpty(_projectFileLocationTextbox.Text))
            {
                OnProjectLoadError?.Invoke();
                return;
            }

            try
            {
                string file = Path.Combine(ProjectPath, "ProcessPower.dcf");
                _dbLink = DataLink.FromXmlFile(file);
            }
            catch
            {
                // A project without a readable data link gets an information message rather than
                // an error.
                var owner = null as IWin32Window;
                string dlgHeader = PlantToolsResources.Notification_ConversionProjectValidation;
                string dlgText = PlantToolsResources.Notification_ConversionDontNeed;
                string infoText = string.Join("|", new List<string> { dlgText });
                PlantToolsCommon.GenericDialog.ShowInfo(1169, owner, dlgHeader, infoText);
                OnProjectLoadError?.Invoke();
                return;
            }

            bool isIntegratedSecurity;

            // Sign-in runs only when the parameter parses as a boolean and is false. "False"
            // triggers it, while "True" or a value like "SSPI" that fails to parse skips the
            // check.
            if (bool.TryParse(_dbLink.GetParameter("Integrated Security").ToString(),  out isIntegratedSecurity) && !isIntegratedSecurity)
            {
                // The name of the folder that holds the project file is shown in the sign-in form.
                string projectName = new FileInfo(_projectFile).Directory.Name;
                if (!CheckConnection(projectName, _dbLink, ref _user, ref _password))
                {
                    // A failed or cancelled sign-in stops here, without listing the SQLite
                    // databases below; an earlier project's list is cleared.
                    OnProjectLoadError?.Invoke();
                    _sqliteFiles.Clear();
                    FillSQLFilesList();
                    return;
                }
            }

            // Keys are file paths resolved against ProjectPath during migration, and values are
            // shown in the "Used By" column. Every row starts ticked.
            SettingsLoader loader = new SettingsLoader(_projectFile);
            Dictionary<string, string> databases = loader.GetSqliteDatabases();

            _sqliteFiles.Clear();
            foreach (var item in databases)
            {
                _sqliteFiles.Add(new SqliteFileRow
                {
                    IsSelected = true,
                    DatabaseName = Path.GetFileNameWithoutExtension(item.Key),
                    UsedBy = item.Value,
                    FileKey = item.Key
                });
            }
            
            FillSQLFilesList();
        }
        
        /// <summary>
        /// Only a change to the checkbox column rebuilds the SQL name list, since that is the only
        /// editable column.
        /// </summary>
        private void OnSQLiteFilesView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column == _checkBoxColumn) FillSQLFilesList();
        }

        private void CheckMigrateButtonToEnable()
        {
            // With no ticked rows the list is empty and migration cannot start.
            _migrateButton.Enabled = _sqlDbNames.Count > 0;
        }

        /// <summary>
        /// After confirmation, each ticked file is copied, its data read from the copy and written
        /// out through DBProcessor. The resulting path is kept per file, and originals are replaced
        /// only after every file succeeds. On any exception the copies and new files are deleted
        /// and the originals are left as they were.
        /// </summary>
        private void OnMigrateButtonClick(object sender, EventArgs e)
        {
            List<CleanUpDbFiles> fileList = new List<CleanUpDbFiles>();

            //
            // Show question using modified GenericDialog
            //
            const int dlgID = 355;
            string dlgHeader = PlantToolsResources.Migration_MainInstruction;
            string dlgText1 = PlantToolsResources.Migration_Content1_1;
            string dlgText2 = PlantToolsResources.Migration_Content1_2;
            string instructionText1 = string.Join(Environment.NewLine, new List<string> { dlgText1, dlgText2, PlantToolsResources.Info_PTVersions });
            string instructionText2 = PlantToolsResources.Migration_Content2;
            string dlgText = string.Join("|", new List<string> { instructionText1, instructionText2 });

            if (PlantToolsCommon.GenericDialog.ShowOkCancelInfo(dlgID, dlgHeader, dlgText) != DialogResult.OK) return;

            // Equals the number of ticked rows, because _sqlDbNames holds exactly one row for each
            // of them.
            ProgressForm progress = new ProgressForm { ProgressMax = _sqlDbNames.Count };
            progress.Show(this);

            progress.CurentOperation = PlantToolsResources.MigrateBtn;
            // Position in _sqlDbNames matching the current ticked row. Both lists follow the same
            // order, so the n-th ticked file maps to the n-th SQL name.
            int sqlDbIndex = 0;

            try
            {
            foreach (var row in _sqliteFiles)
            {
                if (row.IsSelected)
                {
                    progress.CurentOperation = string.Format(PlantToolsResources.Progress_DataRetrieve, row.FileKey);
                    string oldFileName = row.FileKey;
                    string oldPath = Path.Combine(ProjectPath, row.FileKey);

                    // The processor reads the copy, so the original file is not opened for the
                    // data transfer.
                    string savePath = PlantToolsCommon.FileUtils.MakeSaveCopy(oldPath);

                    // The pairs are collected and swapped only after the loop ends. An exception
                    // in any iteration leaves all files unswapped and removes their copies from
                    // disk.
                    CleanUpDbFiles fileCatch = new CleanUpDbFiles(oldPath, savePath);
                    fileList.Add(fileCatch);
                    DBProcessor processor = new DBProcessor(savePath, _user, _password);

                    List<DataTable> backUpData = processor.GetSqliteData();

                    progress.CurentOperation = string.Format(PlantToolsResources.Progress_CreateDatabase, _sqlDbNames[sqlDbIndex].SqlName);
                    // Each pass gets its own copy of the index, so the handler shows this row's
                    // SQL name even if it runs after sqlDbIndex moves on. A new processor per file
                    // keeps handlers from stacking.
                    var capturedIteration = sqlDbIndex;
                    processor.OnTableCreated += (string name) =>
                    {
                        string info = string.Format(PlantToolsResources.Progress_CreateDatabase, _sqlDbNames[capturedIteration].SqlName);
                        info += "\n";
                        info += string.Format(PlantToolsResources.Progress_CreateTable, name);
                        progress.CurentOperation = info;
                    };

                    List<TableViewInfo> typeDefinitions = new List<TableViewInfo>();

                    // Table definitions are built only for this exact file key (ordinal,
                    // case-sensitive comparison); every other file passes an empty list.
                    if (oldFileName == @"ACPlantTools\ACPProcessPower.dcf")
                    {
                        foreach (DataTable dt in backUpData)
                        {
                            // Only DataTables whose "isTable" extended property is true get a
                            // definition. The two PnPID tables named below get 100L with both
                            // flags true; the rest get null, true, false.
                            if ((bool)dt.ExtendedProperties["isTable"])
                            {
                                TableViewInfo tableInfo;
                                if (dt.TableName == "PnPSys_PnPBase_PnPID")
                                {
                                    tableInfo = new TableViewInfo(dt.TableName, 100L, true, true);
                                }
                                else if (dt.TableName == "PnPSys_RelationshipSystem_PnPID")
                                {
                                    tableInfo = new TableViewInfo(dt.TableName, 100L, true, true);
                                }
                                else
                                {
                                    tableInfo = new TableViewInfo(dt.TableName, null, true, false);
                                }

                                typeDefinitions.Add(tableInfo);
                            }
                        }
                    }

                    // The target name is the original path without its extension, for example
                    // "...\ACPProcessPower.dcf" becomes "...\ACPProcessPower". The returned path
                    // is stored for the later swap or cleanup.
                    fileCatch.NEWPath = processor.SetSqlData(ProjectPath, Path.ChangeExtension(oldPath, null), backUpData, typeDefinitions, true, savePath);
                    progress.AddProgress();
                    sqlDbIndex++;
                }
            }
            }
            catch (Exception ex)
            {
                // Covers every pair collected so far, including the failing one. Its NEWPath may
                // still be null, and File.Exists returns false for null, so no delete is
                // attempted.
                foreach (var fil in fileList)
                {
                    if (File.Exists(fil.BAKPath)) File.Delete(fil.BAKPath);
                    if (File.Exists(fil.NEWPath)) File.Delete(fil.NEWPath);
                }
                progress.Close();
                Log.Error("[MigrationTool Desktop] ... migration error", ex);
                PlantToolsCommon.GenericDialog.ShowError(354, PlantToolsResources.ErrorText, PlantToolsCommon.GenericDialog.OverallTitle, ex);
                return;
            }

            // Reached only when every file succeeded. Each original is then replaced by its new
            // file.
            foreach (var fil in fileList)
            {
                fil.CleanUp();
            }
            // After this, the project is validated again with the stored credentials so the lists
            // show the project's current SQLite files.
            progress.Close();

            // Trigger project loaded to display updated list of sqlite files
            OnProjectPathTextBoxValidated(_projectFileLocationTextbox, null);
        }

        /// <summary>
        /// Tracks three paths per migrated file: the original (DBPath), its working copy (BAKPath)
        /// and the output from SetSqlData (NEWPath).
        /// </summary>
        internal class CleanUpDbFiles
        {
            private string _dbPath;
            private string _bakPath;
            private string _newPath;

            public CleanUpDbFiles(string dbPath = null, string bakPath = null)
            {
                DBPath = dbPath;
                BAKPath = bakPath;
            }

            public string DBPath
            {
                get
                {
                    return _dbPath;
                }
                set
                {
                    _dbPath = value;
                }
            }

            public string BAKPath
            {
                get
                {
                    return _bakPath;
                }
                set
                {
                    _bakPath = value;
                }
            }

            public string NEWPath
            {
                get
                {
                    return _newPath;
                }
                set
                {
                    _newPath = value;
                }
            }

            /// <summary>
            /// Deletes the original only when both it and the new file exist, then moves the new
            /// file into the original's path. The copy at BAKPath is not touched here.
            /// </summary>
            public void CleanUp()
            {
                if(File.Exists(NEWPath) && File.Exists(DBPath))
                {
                    File.Delete(DBPath);
                }
                File.Move(NEWPath, DBPath);
            }
        }

        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            // Exits the application; the form's FormClosing handler still runs and clears the
            // loaded flag.
            Application.Exit();
        }


        private void OnMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Indicate that MigrationTool.exe is closing
            IsMigrationToolEXELoaded = false;
            Log.Info(string.Format("[MigrationTool Desktop] ... ended: <{0}>", _ret));
        }


        /// <summary>
        /// The DLL path is set before the module check, which runs after the form is first shown.
        /// </summary>
        private void OnMainForm_Shown(object sender, EventArgs e)
        {
            // Fix plugin path
            AllModuleStaticVariableStorage.GeneralDllPath = Program.GeneralDllPath;
            // Check dependencies of the plugins
            ModuleVersion.CheckInstalledModules(false, null);
        }

        private void OnMainForm_Activated(object sender, EventArgs e)
        {
            // Activation, moving and resizing all copy the form bounds, so wait forms are placed
            // over the window's current position.
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        private void OnMainForm_LocationChanged(object sender, EventArgs e)
        {
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        private void OnMainForm_SizeChanged(object sender, EventArgs e)
        {
            SplashScreenManagerExtension.DefaultWaitFormLocationRectangle = Bounds;
        }

        /// <summary>
        /// Property names must match the grid column FieldName values "IsSelected", "DatabaseName"
        /// and "UsedBy", or binding breaks. FileKey has no column and keeps the relative file path
        /// used for migration.
        /// </summary>
        public class SqliteFileRow
        {
            public bool IsSelected { get; set; }

            public string DatabaseName { get; set; }

            public string UsedBy { get; set; }

            public string FileKey { get; set; }
        }

        /// <summary>
        /// SqliteName and SqlName match the FieldName values of the lower grid's two columns.
        /// </summary>
        public class SqlDbNameRow
        {
            public string SqliteName { get; set; }

            public string SqlName { get; set; }
        }
    }
}
