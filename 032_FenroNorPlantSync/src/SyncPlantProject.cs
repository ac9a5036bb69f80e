/*
 * Wraps one plant project for synchronisation. It loads the project, signing in to its databases
 * if they need credentials, finds the PnId, Piping and Ortho parts, and builds PlantDatabase views
 * over the PnId and Piping databases. Callers use it to check the project out of a document server
 * and back in, to back up and restore project files and SQL Server databases, to edit class
 * definitions, the substitution palette XML and the symbol-and-style drawing, and to look up
 * localized names. Edits are held in memory and marked by modified flags, and Save writes them to
 * disk in a fixed order. Initialize must run before any member that reads the parts or databases;
 * both constructors and Refresh call it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.Common;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using DevExpress.XtraSplashScreen;
using log4net;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantProjectCollaboration;
using FenroNor.AcPlant;
using FenroNor.DevExpressUtils;
using PlantUtils = FenroNor.ElriTor.PlantUtils;
using FenroNor.AcPlant.Project;
using System.Data.SqlClient;
using Exception = System.Exception;
using ProgressDialog = FenroNor.DevExpressUtils.ProgressDialog;

using Utils = FenroNor.PlantToolsCommon.Utils;
using PlantUtilities = FenroNor.ElriTor.PlantUtils;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Holds the state of one project for one sync run. The checkout flag links CheckOutProject to
    /// the later CheckInProject or UndoCheckOutProject calls on the same instance.
    /// </summary>
    internal class SyncPlantProject
    {
        #region Constants
        /// <summary>
        /// Key into ProjectPartDirectories. RelatedFilesDirectory reads and replaces the directory
        /// entry stored under this key.
        /// </summary>
        private const string RelatedFiles = "Related Files";
        #endregion Constants

        #region Fields

        /// <summary>
        /// Full database with all sub-parts
        /// </summary>
        private PlantDatabase _database;

        /// <summary>
        /// P3D Database
        /// </summary>
        private PlantDatabase _P3Ddatabase = null;

        /// <summary>
        /// The same name is passed to SqlServerHelper for both backup and restore, so a restore
        /// looks for the backup taken under this name.
        /// </summary>
        private const string SqlServerBackupName = "PlantSync";

        /// <summary>
        /// Set only through SetDatabaseModified and never reset in this class. While it is true,
        /// Save calls AcceptMetadataChanges on the PnId data links manager.
        /// </summary>
        private bool _databaseModified;
        /// <summary>
        /// true when in memory symbol and style database modified
        /// </summary>
        private bool _symbolStyleModified;

        /// <summary>
        /// Loaded on first use by LoadSubstitutionPalette and then kept. It stays null when
        /// SubstitutionPalettes.xml does not exist, and then every palette edit is skipped.
        /// </summary>
        private XmlDocument _substXmlDoc;
        /// <summary>
        /// Set by palette edits. Save writes the document back to SubstitutionPalettes.xml only
        /// when this is true.
        /// </summary>
        private bool _substXmlDocModified;

        // symbol and style database which is used to remove symbols, annos and tags only
        private Database _symbolAndStyleDwg;
        /// <summary>
        /// Piping counterpart of _symbolAndStyleDwg. SymbolStyleDbp3d loads it on first access, and
        /// it is only read for 3D annotation names, never saved.
        /// </summary>
        private Database _symbolAndStyleDwgp3d;

        /// <summary>
        /// Setup project paths are changed when actual project resides in different folder
        /// This keeps the "original" paths.
        /// </summary>
        private string _initialReportsPath;
        /// <summary>
        /// Both initial paths are taken from the PnId part in Initialize. RestoreProject copies the
        /// ImportExportSettings and ReportTemplates backups into these folders.
        /// </summary>
        private string _initialImportExportPath;

        /// <summary>
        /// One connection builder for each project part whose data link gives SQL Server
        /// parameters. The list stays null until the first backup builds it, so a restore without
        /// an earlier backup in this instance does nothing.
        /// </summary>
        List<SqlConnectionStringBuilder> _sqlConnectionBuilders;
        #endregion Fields

        #region Constructor
        /// <summary>
        /// Gets the logger from LogHelper on every access instead of caching it in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// True only when CheckOutProject itself made the checkout. A project already checked out
        /// by the current user leaves it false, so CheckInProject and UndoCheckOutProject leave
        /// that earlier checkout alone.
        /// </summary>
        public bool IsCheckedOutInThisSession { get; private set; }

        /// <summary>
        /// Wraps a project that is already loaded, such as the open project from
        /// GetAcadCurrentProject. No sign-in or download happens here.
        /// </summary>
        public SyncPlantProject(PlantProject plantProject, SyncConfiguration configuration)
        {
            Initialize(plantProject, configuration);
        }

        /// <summary>
        /// The first load does not connect to the databases; it is used only to ask whether the
        /// PnId or Piping data cache needs credentials. That copy is then closed and the project is
        /// loaded again, connected, with the user and password that were gathered.
        /// </summary>
        public SyncPlantProject(string filePath, SyncConfiguration configuration)
        {
            PlantProject? plantProject = null;
            Exception? exceptionRasied = null;
            try
            {
                // Check if cloud database requires credentials.
                string? user = null; string? password = null;

                // Load the project without credentials.
                plantProject = PlantProject.LoadProject(filePath, false);
                
                // The same user and password variables serve the PnId check, the Piping check and
                // the final load. Credentials typed in for PnId are therefore passed on to the
                // Piping check.
                if (plantProject.ProjectParts.Contains("PnId") && PlantProject_.DatabaseNeedsCredentials(plantProject.ProjectParts["PnId"].DataCacheFile, ref user, ref password))
                {
                    if (!new  PlantToolsCommon.SignIn().Do(plantProject.Name, ref user, ref password))
                    {
                        // The project is closed before throwing, and the catch below clears the
                        // variable, so the cancel ends up as a PlantSyncException that wraps
                        // UserCancelException.
                        plantProject.Close();
                        throw new UserCancelException();
                    }
                }

                // Check if cloud P3D database requires credentials.
                if (plantProject.ProjectParts.Contains("Piping") && PlantProject_.DatabaseNeedsCredentials(plantProject.ProjectParts["Piping"].DataCacheFile, ref user, ref password))
                {
                    // A cancel at this point is handled the same way as the PnId one: the project
                    // is closed and UserCancelException is thrown.
                    if (!new PlantToolsCommon.SignIn().Do(plantProject.Name, ref user, ref password))
                    {
                        plantProject.Close();
                        throw new UserCancelException();
                    }
                }

                // Close the project loaded without connecting to the database.
                plantProject.Close();

                // Load the project with credentials.
                plantProject = PlantProject.LoadProject(filePath, true, user, password);

            }
            catch (Exception ex)
            {
                // Any failure, including a cancelled sign-in or a failed second load, becomes the
                // inner exception of the PlantSyncException thrown below.
                exceptionRasied = ex;
                plantProject = null;
            }

            // plantProject is null exactly when the try block threw, because the catch clears it.
            if (plantProject is null)
                throw new PlantSyncException(PlantToolsResources.Msg_ProjectFailedToLoad, exceptionRasied);

            // Throws ArgumentException if the loaded project lacks a PnId, Piping or Ortho part.
            Initialize(plantProject, configuration);
        }
        #endregion Constructor

        #region Properties
        public static string CurrentSupportedProjectVersion
        {
            // A fixed value that does not depend on the loaded project.
            get { return "92"; }
        }

        /// <summary>
        /// Name, Version, Description and FilePath read straight from PlantProject, so they always
        /// follow the project object set by the last Initialize.
        /// </summary>
        public string Name
        {
            get { return PlantProject.Name; }
        }

        public string Version
        {
            get { return PlantProject.Version; }
        }

        public string Description
        {
            get { return PlantProject.Description; }
        }

        public string FilePath
        {
            get { return PlantProject.FileName; }
        }

        /// <summary>
        /// Set by Initialize, and the three part properties below are resolved from its
        /// ProjectParts at the same time.
        /// </summary>
        public PlantProject PlantProject { get; private set; }

        /// <summary>
        /// Most members here read the PnId part. Initialize throws unless all three part properties
        /// are non-null.
        /// </summary>
        public PnIdProject PnIdProjectPart { get; private set; }

        public Project P3DProjectPart { get; private set; }

        public OrthoProject OrthoProjectPart { get; private set; }

        public Database SymbolStyleDb
        {
            get
            {
                // Loaded once from the PnId part's symbol-and-style cache file and kept in the
                // field. RemoveClass, the name lookups and Save all work on this same in-memory
                // database.
                if (_symbolAndStyleDwg == null)
                    _symbolAndStyleDwg = LoadSymbolAndStyleDwg(PnIdProjectPart);
                return _symbolAndStyleDwg;
            }
        }

        public Database SymbolStyleDbp3d
        {
            get
            {
                // Loaded separately from the Piping part's cache file, with the same lazy pattern.
                // Nothing in this class saves it.
                if (_symbolAndStyleDwgp3d == null)
                    _symbolAndStyleDwgp3d = LoadSymbolAndStyleDwg(P3DProjectPart);
                return _symbolAndStyleDwgp3d;
            }
        }

        /// <summary>
        /// directory path where project file is
        /// </summary>
        public string ProjectPath
        {
            get
            {
                // Example: a project file in C:\P\Demo gives C:\P\Demo.
                return Path.GetDirectoryName(FilePath);
            }
        }

        /// <summary>
        /// The getter inverts the PnId part's GapLoop flag. The setter writes its value into the
        /// gap attribute of the first GeneralSettings element and saves the PnId part at once.
        /// </summary>
        public bool IsGap
        {
            get
            {
                // GapLoop is true when no Gap
                return !PnIdProjectPart.GapLoop;
            }
            set
            {
                // GapLoop is true when no Gap
                var p = PnIdProjectPart;
                // The setter quietly does nothing when the part has no XML document element or no
                // GeneralSettings node.
                if (p.DocumentElement == null)
                    return;

                XmlNode gapNode = p.DocumentElement.SelectSingleNode("//GeneralSettings");
                if (gapNode == null)
                    return;

                if (gapNode.Attributes != null)
                {
                    // bool.ToString gives "True" or "False", which is lowered, so IsGap = true
                    // stores gap="true".
                    gapNode.Attributes.GetNamedItem("gap").Value = value.ToString().ToLower();
                    // The PnId part is saved here directly, apart from the Save method of this
                    // class.
                    p.Save();
                }
            }
        }

        public string RelatedFilesDirectory
        {
            get
            {
                // Returns the file name of the Related Files entry, or an empty string when the
                // project has no such entry.
                if (PlantProject.ProjectPartDirectories.ContainsKey(RelatedFiles))
                    return PlantProject.ProjectPartDirectories[RelatedFiles].FileName;
                else
                    return string.Empty;
            }
            set
            {
                // Any old entry is removed before the new FileHelper is added, so after the setter
                // there is exactly one Related Files entry.
                FileHelper fileHelper = new FileHelper(string.Empty, value);

                if (PlantProject.ProjectPartDirectories.ContainsKey(RelatedFiles))
                    PlantProject.ProjectPartDirectories.Remove(RelatedFiles);

                PlantProject.ProjectPartDirectories.Add(RelatedFiles, fileHelper);
            }
        }

        /// <summary>
        /// This member and the file helpers that follow pass this project to MiscUtils or
        /// CollaborationUtils and add no logic of their own.
        /// </summary>
        internal bool ExistsInMiscProject(string filePath)
            => MiscUtils.ExistsInMisc(PlantProject, filePath);

        internal void AddPnPSpecFileToProject(string filePath)
        {
            CollaborationUtils.AddPnPSpecFileToProject(PlantProject, filePath);
        }

        internal void RemovePnPSpecFileFromProject(string filePath)
        {
            CollaborationUtils.RemovePnPSpecFileFromProject(PlantProject, filePath);
        }

        internal void AddMiscFileToProject(string filePath)
        {
            CollaborationUtils.CreateMiscProjectFile(PlantProject, filePath);
        }

        internal void RemoveMiscFileFromProject(string filePath)
        {
            CollaborationUtils.RemoveProjectFile(PlantProject, filePath);
        }

        internal bool IsCollaborationProject()
        {
            return CollaborationUtils.IsCollaborationProject(PlantProject);
        }

        /// <summary>
        /// Any exception from CheckOut is caught and turned into false, so the caller gets no
        /// detail of why the checkout failed.
        /// </summary>
        internal bool CheckOutFile(string filePath, string projectPart)
        {
            try
            {
                // The check-out and check-in helpers pass an empty comment.
                CollaborationUtils.CheckOut(PlantProject, filePath, "", projectPart);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        internal void CheckInFile(string filePath, string projectPart)
        {
            CollaborationUtils.CheckIn(PlantProject, filePath, "", false, projectPart);
        }

        internal void AddPnPSpecFileToServer(string filePath)
        {
            CollaborationUtils.AddPnPSpecFileToServer(PlantProject, filePath);
        }

        internal void AddMiscFileToServer(string filePath)
        {
            // Wraps the single path in an array because AddOrCheckIn takes a list of files.
            CollaborationUtils.AddOrCheckIn(PlantProject, new[] { filePath }, "", false);
        }

        //remove file from project folder whether file is checked out or not 
        internal void RemovePnPSpecFileFromServer(string filePath)
        {
            CollaborationUtils.RemovePnPSpecFileFromServer(PlantProject, filePath);
        }

        internal void RemoveMiscFileFromServer(String filePath)
        {
            CollaborationUtils.RemoveFileFromServer(PlantProject, filePath);
        }

        /// <summary>
        /// Returns true when sync may go on: for a non-collaboration project, when the project is
        /// already checked out by this user, after a successful checkout, or when a collaboration
        /// project has no document service. Returns false for a null project, a failed Vault
        /// sign-in or a checkout that throws. The index and total only feed the wait text; index 0
        /// of 3 shows "1 of 3".
        /// </summary>
        internal bool CheckOutProject(int currentProjectIndex, int totalProjects)
        {
            var project = PlantProject;
            if (project is null) 
                return false;

            // Check if it's a collaboration/cloud project
            if (Utils.IsCollaborationProject(project.ProjectFolderPath))
            {
                var documentServer = project?.DocumentService;
                if (documentServer is not null)
                {
                    // Ensure the Vault connection can be used, signing in if a Vault login is stored for this user/server.
                    if (!EnsureVaultSignedIn(project, documentServer))
                    {
                        IsCheckedOutInThisSession = false;
                        return false;
                    }

                    //Checks if project is checked out by me
                    if (documentServer.ProjectCheckedOutByMe(project))
                    {
                        IsCheckedOutInThisSession = false;
                        return true;
                    }

                    //Checks out project from document server
                    try
                    {
                        // The wait form opens before the checkout and closes in finally, so it
                        // goes away whether CheckOutProject succeeds or throws.
                        SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
                        var splashScreenManager = SplashScreenManager.Default;
                        splashScreenManager.SetWaitFormLocation();
                        splashScreenManager.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                        splashScreenManager.SetWaitFormDescription(
                            $"Checking out project {project.Name}, {currentProjectIndex + 1} of {totalProjects}");

                        documentServer.CheckOutProject(project);
                        IsCheckedOutInThisSession = true;
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // The exception is only logged. The caller sees false and the flag stays
                        // cleared.
                        Log.Error(ex);
                        IsCheckedOutInThisSession = false;
                        return false;
                    }
                    finally
                    {
                        SplashScreenManager.CloseForm(false);
                    }
                }
            }
            else
            {
                return true;
            }

            // Reached only for a collaboration project with no document service. Nothing was
            // checked out, yet sync is allowed to go on.
            IsCheckedOutInThisSession = false;
            return true;
        }

        /// <param name="project">Project being synchronised.</param>
        /// <param name="documentServer">The project's document server (Vault).</param>
        /// <returns>True if the project can be checked out/checked in/downloaded, false if no login is available.</returns>
        private static bool EnsureVaultSignedIn(PlantProject project, DocumentServer? documentServer)
        {
            // Collaboration projects that are not Vault projects need no Vault login and pass
            // straight through.
            if (!Utils.IsVaultProject(project.ProjectFolderPath))
                return true;

            try
            {
                // Already signed in for this connection.
                if (documentServer.SignedIn)
                    return true;

                // Reuse a login already established for this session if it is still alive.
                var login = Autodesk.ProcessPower.ProjectManagerUI.Commands.VaultLogIn;
                if (login == null || !login.LoggedIn)
                {
                    // Show the Vault login dialog so the user can sign in.
                    Log.Info("[EnsureVaultSignedIn] Vault login required - showing the Vault login dialog.");
                    login = documentServer.LogIn();
                    // A successful login from the dialog is stored as the session's Vault login
                    // through SetServiceLogIn. Later projects in the same run then find it in
                    // VaultLogIn and skip the dialog.
                    if (login != null && login.LoggedIn)
                        Autodesk.ProcessPower.ProjectManagerUI.Commands.SetServiceLogIn("Vault", login);
                }

                if (login is null || !login.LoggedIn)
                {
                    // No Vault sign-in is available for this project; the project cannot be
                    // synchronised without one, so tell the caller to skip it.
                    Log.Warn("[EnsureVaultSignedIn] No Vault login for project <" + project.Name
                        + "> - the project cannot be synchronised.");
                    return false;
                }

                // A live login still has to be applied to this connection. SignedIn is checked
                // again afterwards rather than trusting that SignIn worked.
                documentServer.SignIn(login, documentServer.SignInUrl);
                if (!documentServer.SignedIn)
                {
                    Log.Warn("[EnsureVaultSignedIn] Vault sign-in did not take effect for project <" + project.Name + ">.");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any exception counts as having no login. The caller then skips this project
                // instead of failing the whole run.
                Log.Error("[EnsureVaultSignedIn] Vault sign-in failed for project <" + project.Name + ">.", ex);
                return false;
            }
        }

        // Do check in only if checked out
        internal void CheckInProject(int currentProjectIndex, int totalProjects)
        {
            // Checks in only a checkout that CheckOutProject made in this session; each guard
            // above the try returns without a message. If the check-in throws, the error is logged
            // and swallowed and IsCheckedOutInThisSession stays true.
            var project = PlantProject;
            if (project is null)
                return;

            if (!Utils.IsCollaborationProject(project.ProjectFolderPath))
                return;

            if (!IsCheckedOutInThisSession)
                return;

            try
            {
                var documentServer = project?.DocumentService;

                SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
                var splashScreenManager = SplashScreenManager.Default;
                splashScreenManager.SetWaitFormLocation();
                splashScreenManager.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
                splashScreenManager.SetWaitFormDescription(
                    $"Checking in project {project.Name}, {currentProjectIndex + 1} of {totalProjects}");

                // Checks in with an empty comment. With a null document service nothing is sent,
                // yet the flag is still cleared.
                documentServer?.CheckInProject(project, string.Empty, null);
                IsCheckedOutInThisSession = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                SplashScreenManager.CloseForm(false);
            }
        }

        // Do undo checkout only if checked out
        internal void UndoCheckOutProject()
        {
            // Uses the same three guards as CheckInProject. It throws away the session's checkout
            // on the server instead of checking it in, and failures are only logged.
            var project = PlantProject;
            if (project is null)
                return;

            if (!Utils.IsCollaborationProject(project.ProjectFolderPath))
                return;

            if (!IsCheckedOutInThisSession)
                return;

            try
            {
                var documentServer = project?.DocumentService;


                SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
                var splashScreenManager = SplashScreenManager.Default;
                splashScreenManager.SetWaitFormLocation();
                splashScreenManager.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);

                documentServer?.UndoCheckOutProject(project, null, false);
                IsCheckedOutInThisSession = false;

            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                SplashScreenManager.CloseForm(false);
            }
        }


        /// <summary>
        /// Registers files with the backup in this order: project file, PnId XML, ProcessPower.dcf,
        /// symbol-style cache, substitution palette, import and export maps, reports, string
        /// tables, the files named by each sync category, and last the SQL Server databases. A SQL
        /// Server failure leaves this method as a BackupException.
        /// </summary>
        internal void BackupProject(Backup backup, CategoriesCollection syncCategories)
        {
            // project file file.ppx
            backup.AddFileForBackup(FilePath);

            // Removing the last component of the project file path gives the project folder. All
            // fixed file names and category names below are joined to it.
            string projFolder = PathHelper.RemoveLastComponent(FilePath);

            // project database project.pid
            string file = PnIdProjectPart.ProjectXmlFile;
            if (File.Exists(file))
                backup.AddFileForBackup(file);

            // database link file (ProcessPower.dcf)
            // always in the same place as project file
            file = Path.Combine(projFolder, "ProcessPower.dcf");
            if (File.Exists(file))
                backup.AddFileForBackup(file);

            // project symbol and style file projSymbolStyle.dwg
            file = PnIdProjectPart.SymbolAndStyleCacheFile;
            if (File.Exists(file))
                backup.AddFileForBackup(file);

            // DB substitutions
            file = Path.Combine(projFolder, "SubstitutionPalettes.xml");
            if (File.Exists(file))
                backup.AddFileForBackup(file);

            // Import export maps are not in project dir
            foreach (PnPMap map in PnIdProjectPart.ImportExportMaps)
            {
                // Maps and reports can sit outside the project folder. Each one is resolved to a
                // full path and filed under its own backup subfolder.
                string fileName = GetImportExportMapFullFileName(map.Name);
                backup.AddFileForBackup(fileName, "ImportExportSettings");
            }

            // Reports
            var reports = PnIdProjectPart.GetReportNames();
            foreach (string name in reports)
            {
                string fileName = PnIdProjectPart.GetReportResolvedPathName(name);
                backup.AddFileForBackup(fileName, "ReportTemplates");
            }

            // string tables
            string? stringTablesPath = Path.Combine(projFolder, "StringTables");
            if (Directory.Exists(stringTablesPath))
                backup.AddFolderForBackup(stringTablesPath, "StringTables");

            // Sync categories
            // At this point files have been already downloaded
            // and this download may be sync too. Sync must not change backup.
            if (syncCategories != null)
            {
                // Category files may be stored inside the project zip that PTZipFileManager
                // handles. Zip entries are read into memory and backed up as bytes; plain files
                // are backed up by path. In both cases the subfolder is the file's relative
                // directory, so ACPlantTools\x\a.xml is filed under ACPlantTools\x.
                PTZipFileManager pTZipFileManager = new PTZipFileManager(projFolder);
                foreach (SyncCategoryBase cat in syncCategories)
                {
                    foreach (string name in cat.GetFilesToBackup())
                    {
                        string fullName = Path.Combine(projFolder, name);

                        if (pTZipFileManager.IsPathInZip(fullName))
                        {
                            if (pTZipFileManager.FileExists(fullName))
                            {
                                byte[] data = pTZipFileManager.ReadFileBytesFromZip(fullName);
                                backup.AddFileForBackup(fullName, Path.GetDirectoryName(name), data);
                            }
                        }
                        else
                        {
                            // A plain file that does not exist is skipped without a message.
                            if (File.Exists(fullName))
                                backup.AddFileForBackup(fullName, Path.GetDirectoryName(name));
                        }
                    }
                }
            }
            // database may have been exported to sql server
            BackupSqlServerDatabases();
        }

        /// <summary>
        /// Copies the backup back one folder at a time. Each CopyAllFilesFromTo call does nothing
        /// when its source or target folder is missing, and a failed single copy is only logged, so
        /// a partial restore does not throw.
        /// </summary>
        internal void RestoreProject(string restorePath)
        {
            // Note that when project backup is made, files have been already downloaded
            // If restore is back to synced document, it will not use network access
            // Restore is not affected by collaboration or not

            // project file file.ppx and all other
            // *.pid PnId *.pid
            // ProcessPower.dcf
            // projSymbolStyle.dwg
            string srcFolder = restorePath;
            string destFolder = ProjectPath;

            StringCollection extensionsBlackList = new() { ".backup" };
            // The top-level copy leaves out files ending in .backup. The named subfolders below
            // are copied with no filter.
            CopyAllFilesFromTo(srcFolder, destFolder, extensionsBlackList);

            // maps
            srcFolder = Path.Combine(restorePath, "ImportExportSettings");
            // Maps and reports go back to the folders recorded in Initialize, not to any directory
            // the part points to by then.
            destFolder = _initialImportExportPath;
            CopyAllFilesFromTo(srcFolder, destFolder);

            // reports
            srcFolder = Path.Combine(restorePath, "ReportTemplates");
            destFolder = _initialReportsPath;
            CopyAllFilesFromTo(srcFolder, destFolder);

            // string tables
            srcFolder = Path.Combine(restorePath, "StringTables");
            destFolder = Path.Combine(ProjectPath, "StringTables");
            CopyAllFilesFromTo(srcFolder, destFolder);

            // The PlantReporter, link and spec-driven config folders are restored into folders of
            // the same name under the project folder.
            srcFolder = Path.Combine(restorePath, "PlantReporterConfigFiles");
            destFolder = Path.Combine(ProjectPath, "PlantReporterConfigFiles");
            CopyAllFilesFromTo(srcFolder, destFolder);

            srcFolder = Path.Combine(restorePath, "LinkConfigFiles");
            destFolder = Path.Combine(ProjectPath, "LinkConfigFiles");
            CopyAllFilesFromTo(srcFolder, destFolder);

            srcFolder = Path.Combine(restorePath, "SpecDrivenConfigFiles");
            destFolder = Path.Combine(ProjectPath, "SpecDrivenConfigFiles");
            CopyAllFilesFromTo(srcFolder, destFolder);

            // DB substitutions are not restored

            // restore sql server databases
            RestoreSqlServerDatabases();
        }

        internal void SetDatabaseModified()
        {
            _databaseModified = true;
        }

        internal void SetSymbolStyleDwgModified()
        {
            _symbolStyleModified = true;
        }

        /// <summary>
        /// Switches the PnId part between exclusive and shared database mode. A failure to enter
        /// exclusive mode is thrown as PlantSyncException; a failure to go back to shared mode is
        /// only logged.
        /// </summary>
        internal void SetExclusiveMode(bool exclusive)
        {
            // PnPDatabaseMode : PLANT_EXCLUSIVE PLANT_PPR
            PnPDatabaseMode mode = exclusive ? PnPDatabaseMode.PLANT_EXCLUSIVE : PnPDatabaseMode.PLANT_PPR;
            try
            {
                PnIdProjectPart.Mode = mode;
            }
            catch (Exception ex)
            {
                Log.Error("[SetExclusiveMode] - " + exclusive.ToString(), ex);
                if (mode == PnPDatabaseMode.PLANT_EXCLUSIVE)
                {
                    throw new PlantSyncException(PlantToolsResources.FailedToSetProjectInExclusiveMode, ex);
                }
            }
        }

        /// <summary>
        /// Closes the PnId part before the whole project. Any exception is logged and swallowed, so
        /// Close does not throw.
        /// </summary>
        internal void Close()
        {
            try
            {
                PnIdProjectPart.Close();
                PlantProject.Close();
            }
            catch (Exception ex)
            {
                Log.Error("[Close] - caught away ex", ex);
            }
        }

        internal bool SaveStringTables()
        {
            // Call the method signature with locking parameter using reflection when available,
            // otherwise fall back to the signature without parameters
            var mi = PlantProject.GetStringTableReader().GetType().GetMethod("SaveStringTables", [typeof(bool)]);
            if (mi != null)
            {
                // When the overload that takes a locking flag exists, locking is always requested.
                bool bWithLocking = true;
                return (bool)mi.Invoke(PlantProject.GetStringTableReader(), [bWithLocking]);
            }

            mi = PlantProject.GetStringTableReader().GetType().GetMethod("SaveStringTables", Type.EmptyTypes);
            // Returns false when neither signature exists on the reader, without saving anything.
            return mi != null && (bool)mi.Invoke(PlantProject.GetStringTableReader(), []);
        }
        /// <summary>
        /// Save settings database file, substitution table file and
        /// symbol and style database file for modified data
        /// </summary>
        internal void Save()
        {
            try
            {
                // If the project itself fails to save, the error is logged and rethrown, and none
                // of the later files are written.
                PlantProject.Save();
            }
            catch (Exception e)
            {
                Log.Error("[Save] - failed to save project", e);
                throw;
            }

            // The return value is ignored and exceptions are only logged, so the steps after this
            // still run.
            try
            {
                // Saves class schema
                SaveStringTables();
            }
            catch (Exception ex)
            {
                Log.Error("[Save] - failed to save class schema", ex);
            }

            // Check if we need to save database connection
            if (_databaseModified)
            {
                // Metadata changes are accepted only after SetDatabaseModified. A project without
                // a data links manager skips this step.
                var dataLinks = PnIdProjectPart.DataLinksManager;
                if (dataLinks != null)
                {
                    try
                    {
                        dataLinks.AcceptMetadataChanges();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[Save] - failed to save database metadata", ex);
                        throw new PlantSyncException(String.Format(PlantToolsResources.SyncEx_FailedToSaveDatabaseChanges, ex.Message), ex);
                    }
                }
            }

            string substFile = string.Empty;
            try
            {
                // Written only when a palette edit has marked the document. substFile stays empty
                // until the path is built, and that decides whether the error message below
                // includes a file name.
                if (_substXmlDocModified && _substXmlDoc != null)
                {
                    substFile = Path.Combine(PnIdProjectPart.ProjectDirectory, "SubstitutionPalettes.xml");
                    _substXmlDoc.Save(substFile);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[Save] - failed to save SubstitutionPalettes.xml", ex);
                string message;
                if (!string.IsNullOrEmpty(substFile))
                    message = string.Format(PlantToolsResources.SyncEx_FailedToSaveSubstitutionPalettesToFile, substFile, ex.Message);
                else
                    message = String.Format(PlantToolsResources.SyncEx_FailedToSaveSubstitutionPalettes, ex.Message);
                throw new PlantSyncException(message, ex);
            }

            // Reading SymbolStyleDb loads the drawing if nothing has touched it yet. The time
            // stamp below therefore always goes into an in-memory copy, even when nothing else
            // changed.
            Database symbolStyleDwg = SymbolStyleDb;

            // force save of symbolStyleDwg
            try
            {
                using (Transaction tr = symbolStyleDwg.TransactionManager.StartTransaction())
                {
                    // Writes the current UTC tick count as the drawing's time stamp. A failure
                    // here is only logged as a warning.
                    PnPDrawingHintInfo hintInfo = new(tr, symbolStyleDwg);
                    hintInfo.TimeStamp = DateTime.UtcNow.Ticks.ToString();
                    tr.Commit();
                }
            }
            catch (Exception ex)
            {
                Log.Warn("[Save] - failed to set time stamp", ex);
            }

            // The drawing is written to disk only after SetSymbolStyleDwgModified. CloseInput
            // reads the whole file in before SaveAs overwrites it; an error there is logged and
            // the save is still tried.
            if (_symbolStyleModified)
            {
                try
                {
                    try
                    {
                        symbolStyleDwg.CloseInput(true);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("[Save] - close input error", ex);
                    }

                    // Overwrites the cache file the drawing was loaded from, in the newest DWG
                    // format, with the drawing's own security parameters.
                    symbolStyleDwg.SaveAs(PnIdProjectPart.SymbolAndStyleCacheFile,
                        false, DwgVersion.Newest, symbolStyleDwg.SecurityParameters);

                    // above call to saveas is on a thread other than the UI thread.
                    // to update the UI thread with a database copy call Dispose on AcadDatabase
                    symbolStyleDwg.Dispose();
                    symbolStyleDwg = null;
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - failed to save projSymbolStyle to file " + PnIdProjectPart.SymbolAndStyleCacheFile, ex);
                    // Any failure while saving or disposing becomes a PlantSyncException that
                    // names the cache file.
                    throw new PlantSyncException(
                        string.Format(PlantToolsResources.SyncEx_FailedToSaveProjSymbolStyle, PnIdProjectPart.SymbolAndStyleCacheFile, ex.Message), ex);
                }
            }
        }

        /// <summary>
        /// Uses the PnId part's DWF settings file when it is set. Otherwise it uses
        /// DefaultDWFSettings.dsf in the project folder; a project file in C:\P gives
        /// C:\P\DefaultDWFSettings.dsf.
        /// </summary>
        internal string GetDefaultDWFSettingsPath()
        {
            string file = PnIdProjectPart.ProjectDwfSettingsFile;
            if (!String.IsNullOrEmpty(file))
                return file;

            string projFolder = PathHelper.RemoveLastComponent(FilePath);
            return Path.Combine(projFolder, "DefaultDWFSettings.dsf");
        }

        internal IClassDefinition GetRootClassDefinition()
        {
            // Root classes come from the PnId and Piping PlantDatabase views built in Initialize.
            return _database.GetRootClassDefinition();
        }

        internal IClassDefinition GetRootPipingClassDefinition()
        {
            return _P3Ddatabase.GetRootClassDefinition();
        }

        internal static SyncPlantProject GetAcadCurrentProject(SyncConfiguration configuration)
        {
            // Returns null when no project is open. Otherwise it wraps the open project without
            // loading it again.
            PlantProject project = PlantApplication.CurrentProject;
            if (project == null)
                return null;
            return new SyncPlantProject(project, configuration);
        }

        internal StringCollection GetClassSymbolNames(string className)
        {
            // Symbol, annotation and tag names come from the PnId symbol-style drawing. 3D
            // annotations come from the Piping drawing, and 3D tags from the Piping part's tag
            // formats.
            return StyleTagUtils.GetClassSymbolNames(SymbolStyleDb, className);
        }

        internal StringCollection GetClassAnnotationNames(string className)
        {
            return StyleTagUtils.GetClassAnnotationNames(SymbolStyleDb, className);
        }

        internal StringCollection GetClass3DAnnotationNames(string className)
        {
            return StyleTagUtils.GetClass3DAnnotationNames(SymbolStyleDbp3d, className);
        }

        /// <summary>
        /// Gets list of tags belonging to class
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        internal StringCollection GetClassTagNames(string className)
        {
            return StyleTagUtils.GetClassTagNames(SymbolStyleDb, className);
        }
            
        /// <summary>
        /// Gets list of tags belonging to class
        /// </summary>
        /// <param name="className"></param>
        /// <returns></returns>
        internal StringCollection Get3DClassTagNames(string className)
        {
            return P3DProjectPart.GetTagFormats(className, true);
        }

        internal string GetImportExportMapFullFileName(string mapName)
        {
            // Finds the map's node in the PnId XML by name, ignoring case, and resolves it against
            // the folder of that XML file. Returns null for an unknown map or a part that is not
            // loaded.
            var mapNode = GetProjectImportExportSettingNode(mapName);
            if (mapNode != null)
                return FileHelper.ResolveFileName(Path.GetDirectoryName(PnIdProjectPart.ProjectXmlFile), mapNode);
            else
                return null;
        }

        internal string GetP3DImportExportMapFullFileName(string mapName)
        {
            // Searches the Piping part's settings, but resolves the file name against the PnId XML
            // folder, just like the PnId variant.
            var mapNode = GetProjectP3DImportExportSettingNode(mapName);
            if (mapNode != null)
                return FileHelper.ResolveFileName(Path.GetDirectoryName(PnIdProjectPart.ProjectXmlFile), mapNode);
            else
                return null;
        }

        /// <summary>
        /// Walks every column of every table in the PnId database, looking for a pick-list column
        /// whose pickListName matches, ignoring case. Columns whose pick list is mapped by symbol
        /// are skipped. A missing data links manager, database or table set returns false.
        /// </summary>
        internal bool IsPickListInUse(string pickListName)
        {
            // Check only if project is a data project
            var dataLinks = PnIdProjectPart.DataLinksManager;
            if (dataLinks == null)
                return false;

            // Get database
            PnPDatabase db = null;
            try
            {
                db = dataLinks.GetPnPDatabase();
            }
            catch { }
            if (db == null)
                return false;

            // Get tables schema
            PnPTables tables = db.Tables;
            if (tables == null)
                return false;

            // Examine every column
            foreach (PnPTable t in tables)
            {
                foreach (PnPColumn c in t.AllColumns)
                {
                    if (String.Compare(t.GetColumnAttribute(c.Name, "type"), "PnPPickListType", true) == 0)
                    {
                        // Get mapping type
                        if (String.Compare(t.GetColumnAttribute(c.Name, "pickListType"), Project.PicklistSymbol, true) != 0)
                        {
                            // Picklists mapped with symbol are not taken into account
                            string name = t.GetColumnAttribute(c.Name, "pickListName");
                            if (String.Compare(pickListName, name, true) == 0)
                                return true;
                        }
                    }
                }
            }

            return false;
        }

        internal bool IsTagInUse(string tagName)
        {
            // Tag, annotation and symbol-line checks are handed to the PnId PlantDatabase.
            return _database.IsTagInUse(tagName);
        }

        internal bool IsAnnotationInUse(string annotationName)
        {
            return _database.IsAnnotationInUse(annotationName);
        }

        internal bool IsSymbolLineInUse(string symbolName)
        {
            return _database.IsSymbolLineInUse(symbolName);
        }

        /// <summary>
        /// Determines whether class is in control valves
        /// </summary>
        /// <param name="clsDef"></param>
        /// <returns></returns>
        internal bool IsValveUsedInControlValves(IClassDefinition clsDef)
        {
            // Class is valve and types configured
            if (_database.IsHandValvesClass(clsDef.BaseClass.Name) && _database.GetControlValveBodyTypes().Count > 0)
            {
                // List contains class name as non-localized text on localized text
                // locStr == clsLocName
                string clsLocName = clsDef.Name;
                // try to get localized name, fall back to the class name
                var localizeStringType =  AppStringTableReader.StringTableType.Classes;            
                if (!PlantProject.GetStringTableReader().FindLocalizedString(localizeStringType, clsDef.Name, ref clsLocName))
                    clsLocName = clsDef.Name;

                // If the string table has no entry, the class name is used. Each body type is then
                // compared, ignoring case, with the localized name, the display name and the class
                // name, so a list that holds any one of these forms matches.
                foreach (string locStr in _database.GetControlValveBodyTypes())
                {
                    // compare localized to locstr
                    if (String.Compare(locStr, clsLocName, ignoreCase: true) == 0)
                        return true;

                    // compare displayname to locstr, if different locstr is localized name
                    if (String.Compare(locStr, clsDef.DisplayName, ignoreCase: true) == 0)
                        return true;
                    
                    // compare name to locstr, if different locstr is localized name
                    if ( String.Compare(locStr, clsDef.Name, ignoreCase: true) == 0)
                        return true;
                }
            }
            // class is not in list
            return false;
        }

        /// <summary>
        /// gets ACP relationship definitions from file
        /// file is one in the actual project folder
        /// </summary>
        /// <returns></returns>
        internal ACPRelationshipTypes GetACPRelationshipTypesFromFile()
        {
            try
            {
                // Project file is is actual directory
                string projDirPath = Path.GetDirectoryName(FilePath);
                // ProjectFolderPath is a static setting that the relationship-types code reads. It
                // is set only while the file is read and cleared in finally, even when reading
                // throws.
                ACPRelationshipTypes.ProjectFolderPath = projDirPath;
                string relTypesFile = ACPRelationshipTypes.Instance.ProjectPIidRelationshipTypesFileName;
                PTZipFileManager zipManager = new PTZipFileManager(projDirPath);
                // A missing file gives empty PnId definitions, not null.
                if (!zipManager.FileExists(relTypesFile))
                {
                    // if there is no file, return empty definitions
                    return new ACPRelationshipTypes(ProjectPartType.PnId);
                }

                ACPRelationshipTypes relTypes = zipManager.ReadXmlFromZip<ACPRelationshipTypes>(relTypesFile);
                // MakeSaveCopy is called on what was read before it is returned. A null result
                // from the zip read is returned as null.
                relTypes?.MakeSaveCopy();
                return relTypes;
            }
            finally
            {
                ACPRelationshipTypes.ProjectFolderPath = null;
            }
        }

        internal void SaveACPRelationshipTypesToFile(ACPRelationshipTypes relTypes)
        {
            // Null input is ignored. As with loading, the static folder is set only for the save
            // and cleared afterwards.
            if (relTypes == null)
                return;
            try
            {
                ACPRelationshipTypes.ProjectFolderPath = Path.GetDirectoryName(FilePath);
                // ACPRelationshipTypes.Save requires that project directory is set
                relTypes.Save(true);
            }
            finally
            {
                ACPRelationshipTypes.ProjectFolderPath = null;
            }
        }

        /// <summary>
        /// Removes the class definition from the PnId database, then its substitution palette
        /// entries, then its symbols, annotations and tags from the in-memory symbol-style drawing.
        /// This method does not set _symbolStyleModified, so the caller must call
        /// SetSymbolStyleDwgModified before Save for the drawing changes to be written.
        /// </summary>
        internal void RemoveClass(IClassDefinition clsDef)
        {
            // Remove from database
            _database.RemoveClassDefinition(clsDef);

            // Remove from substitute file
            RemoveClassFromSubstituteXml(clsDef.Name);

            // Remove from symAndStyle project file
            Database db = SymbolStyleDb;
            // The names are read from the same drawing they are removed from, one kind at a time.
            foreach (string symbolName in GetClassSymbolNames(clsDef.Name))
            {
                StyleTagUtils.RemoveSymbol(db, symbolName);
            }
            foreach (string annoName in GetClassAnnotationNames(clsDef.Name))
            {
                StyleTagUtils.RemoveAnnotation(db, annoName);
            }
            foreach (string tagName in GetClassTagNames(clsDef.Name))
            {
                StyleTagUtils.RemoveTag(db, tagName);
            }
        }

        internal string GetClassLocalizedName(IClassDefinition clsDef)
        {
            // Falls back to the display name when the string table has no entry. For
            // EngineeringItems, LocalizedDisplayName is returned no matter what the lookup found.
            string localizedName = string.Empty;
            var localizedStringType = AppStringTableReader.StringTableType.Classes;
            if (!PlantProject.GetStringTableReader().FindLocalizedString(localizedStringType, clsDef.Name, ref localizedName))
            {
                localizedName = clsDef.DisplayName;
            }

            // Had to try LocalizedDisplayName with "SIS" Project Standard 
            if (clsDef.Name == "EngineeringItems")
            {
                return clsDef.LocalizedDisplayName;
            }

            return localizedName;

        }

        internal string GetPropertyLocalizedName(IClassPropertyDefinition propDef)
        {
            string localizedName = string.Empty;
            var localizedStringType = AppStringTableReader.StringTableType.Classes;
            // The property is looked up under its class name in the Classes table. The fallback is
            // the property's display name.
            if (!PlantProject.GetStringTableReader().FindLocalizedString(localizedStringType, propDef.ClassDefinition.Name, propDef.Name, ref localizedName))
            {
                localizedName = propDef.DisplayName;
            }
            return localizedName;
        }

        /// <summary>
        /// Get localized tag name
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns></returns>
        internal string GetTagLocalizedName(string tagName)
        {
            // Starts from the tag name itself, so an empty name or a missing entry returns the
            // input unchanged. An empty name is never looked up.
            string localizedName = tagName;
            var localizedStringType = AppStringTableReader.StringTableType.Tags;
            if (!string.IsNullOrEmpty(tagName) && !PlantProject.GetStringTableReader().FindLocalizedString(localizedStringType, tagName, ref localizedName))
            {
                localizedName = tagName;
            }
            return localizedName;
        }

        /// <summary>
        /// Gets localized annotation name
        /// </summary>
        /// <param name="annotationName"></param>
        /// <returns></returns>
        internal string GetAnnotationLocalizedName(string annotationName)
        {
            // Same fallback for annotations, but in the Notes table, and an empty name is still
            // looked up.
            string localizedName = annotationName;
            var localizedStringType = AppStringTableReader.StringTableType.Notes;
            if (!PlantProject.GetStringTableReader().FindLocalizedString(localizedStringType, annotationName, ref localizedName))
            {
                localizedName = annotationName;
            }
            return localizedName;
        }

        /// <summary>
        /// Gets localized graphical style name
        /// </summary>
        /// <param name="graphicalName"></param>
        /// <returns></returns>
        internal string GetGraphicalStyleLocalizedName(string graphicalName)
        {
            string localizedName = graphicalName;
            var localizedStringType = AppStringTableReader.StringTableType.GraphicalStyles;
            // Graphical style names use the GraphicalStyles table, with the same fallback to the
            // input name.
            if (!PlantProject.GetStringTableReader().FindLocalizedString(localizedStringType, graphicalName, ref localizedName))
            {
                localizedName = graphicalName;
            }
            return localizedName;
        }

        /// <summary>
        /// Determines whether annotation is available for class or any of up-stream classes
        /// </summary>
        /// <param name="clsDef"></param>
        /// <param name="srcAnnotationStyle"></param>
        /// <returns></returns>
        internal bool IsAnnotationAvailableForClass(IClassDefinition clsDef, string srcAnnotationStyle)
        {
            // Need to look at every upstream class that has symbol style
            if (GetClassAnnotationNames(clsDef.Name).Contains(srcAnnotationStyle))
                return true;
            // Walks up the base-class chain until some class lists the style or the root is
            // passed. If only the parent lists it, the first check fails and the recursive call on
            // the parent returns true.
            if (clsDef.BaseClass != null)
                return IsAnnotationAvailableForClass(clsDef.BaseClass, srcAnnotationStyle);

            return false;
        }

        /// <summary>
        /// Determines whether graphical style is available for class or any of up-stream classes
        /// </summary>
        /// <param name="clsDef"></param>
        /// <param name="graphicalStyle"></param>
        /// <returns></returns>
        internal bool IsGraphicalStyleAvailableForClass(IClassDefinition clsDef, string graphicalStyle)
        {
            // Need to look at every upstream class that has symbol style
            if (GetClassSymbolNames(clsDef.Name).Contains(graphicalStyle))
                return true;
            // The same base-class walk, but matching symbol names from the PnId drawing.
            if (clsDef.BaseClass != null)
                return IsGraphicalStyleAvailableForClass(clsDef.BaseClass, graphicalStyle);

            return false;
        }

        /// <summary>
        /// Determines whether tag is available for class or any of the up-stream classes
        /// </summary>
        /// <param name="clsDef"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        internal bool IsTagAvailableForClass(IClassDefinition clsDef, string tag)
        {
            // Need to look at every child item using A.P classes, that is, Pipe, Pipeline, Equipment
            if (Get3DClassTagNames(clsDef.Name).Contains(tag))
                return true;

            // At each level of the chain this reads the Piping part's 3D tag formats, not the PnId
            // drawing.
            if (clsDef.BaseClass != null)
                return IsTagAvailableForClass(clsDef.BaseClass, tag);

            return false;
        }

        internal bool IsClassDefined(string className)
        {
            // Class and property checks are handed to the PnId database.
            return _database.IsClassDefined(className);
        }

        internal bool IsClassPropertyDefined(string className, string propName)
        {
            return _database.IsClassPropertyDefined(className, propName);
        }

        /// <summary>
        /// Add or update class in substitution table
        /// </summary>
        /// <param name="baseClassName"></param>
        /// <param name="className"></param>
        /// <param name="graphicalStyleName"></param>
        internal void AddUpdateClassInSubstitutionPalette(string baseClassName, string className, string graphicalStyleName, string imageData)
        {
            // Does nothing when the palette file is missing or has no root element, so the update
            // is dropped without a message.
            LoadSubstitutionPalette();

            if (_substXmlDoc == null || _substXmlDoc.DocumentElement == null)
                return;

            string query = String.Format("./BaseClass[@name=\"{0}\"]", baseClassName);
            // Only BaseClass elements that are direct children of the root are searched.
            XmlNode parentNode = _substXmlDoc.DocumentElement.SelectSingleNode(query);
            if (parentNode != null)
            {
                query = String.Format("./Class[@name=\"{0}\"]", className);
                XmlNodeList ll = parentNode.SelectNodes(query);
                if (ll != null)
                {
                    // Each existing Class element with this name under the base class is removed.
                    // Repeated calls therefore leave one entry carrying the latest style and
                    // image.
                    foreach (XmlNode n in ll)
                    {
                        parentNode.RemoveChild(n);
                    }
                }
            }

            // When no matching base class exists, a new BaseClass element with this name is added
            // under the root.
            if (parentNode == null)
            {
                parentNode = _substXmlDoc.CreateElement("BaseClass");
                // There is always document element
                _substXmlDoc.DocumentElement.AppendChild(parentNode);

                XmlAttribute classNameAttr = _substXmlDoc.CreateAttribute("name");
                classNameAttr.Value = baseClassName;
                parentNode.Attributes.Append(classNameAttr);

            }

            // new class node
            XmlNode newNode = _substXmlDoc.CreateElement("Class");
            parentNode.AppendChild(newNode);

            XmlAttribute classNameAttr2 = _substXmlDoc.CreateAttribute("name");
            classNameAttr2.Value = className;
            newNode.Attributes.Append(classNameAttr2);

            XmlAttribute graphicalStyleAttr = _substXmlDoc.CreateAttribute("GraphicalStyleName");
            graphicalStyleAttr.Value = graphicalStyleName;
            newNode.Attributes.Append(graphicalStyleAttr);

            // Node for image data, data is saved along with other data
            XmlNode imageDataNode = _substXmlDoc.CreateElement("ImageData");
            // The caller's image data is stored unchanged as the element's text.
            imageDataNode.InnerText = imageData;
            newNode.AppendChild(imageDataNode);

            // Substitution doc may be changed already when method exits
            _substXmlDocModified = true;
        }

        internal string GetSubstitutionPaletteImageData(string baseClassName, string className)
        {
            // Reads back the ImageData text written by AddUpdateClassInSubstitutionPalette.
            // Returns null when the palette, base class, class or image node is missing.
            LoadSubstitutionPalette();
            if (_substXmlDoc == null || _substXmlDoc.DocumentElement == null)
                return null;

            string query = String.Format("./BaseClass[@name=\"{0}\"]", baseClassName);
            XmlNode baseNode = _substXmlDoc.DocumentElement.SelectSingleNode(query);
            if (baseNode != null)
            {
                query = String.Format("./Class[@name=\"{0}\"]", className);
                XmlNode classNode = baseNode.SelectSingleNode(query);
                if (classNode != null)
                {
                    XmlNode imgDataNode = classNode.SelectSingleNode("ImageData");
                    if (imgDataNode != null)
                        return imgDataNode.InnerText;
                }
            }

            return null;
        }

        internal bool SetOrAddLocalizedString(AppStringTableReader.StringTableType type, string enKeyString, string enSubKeyString, string locString)
        {
            // Builds the lookup key from the key and the optional subkey: key Pipe with subkey
            // Size gives Pipe-Size, and an empty subkey gives just Pipe.
            string enString = String.IsNullOrEmpty(enSubKeyString) ?
                enKeyString : string.Format("{0}-{1}", enKeyString, enSubKeyString);

            string localized = null;
            if (PlantProject.GetStringTableReader().FindLocalizedString(type, enString, ref localized))
            {
                // The signature of SetLocalizedString differs between API versions. Call the appropriate new or old signature depending on the version.
                // Calling the new version with the old signature will compile but throw MissingMethodException at runtime            
                var mi = PlantProject.GetStringTableReader().GetType().GetMethod("SetLocalizedString", [typeof(AppStringTableReader.StringTableType), typeof(string), typeof(string), typeof(string), typeof(bool)]);
                // Prefers the five-argument overload and passes false as its last argument. Only
                // this update path returns a real result; adding a new string, or finding neither
                // overload, returns false.
                if (mi != null)
                {
                    return (bool)mi.Invoke(PlantProject.GetStringTableReader(), [type, enKeyString, enSubKeyString, locString, false]);
                }

                mi = PlantProject.GetStringTableReader().GetType().GetMethod("SetLocalizedString", [typeof(AppStringTableReader.StringTableType), typeof(string), typeof(string), typeof(string)]);
                if (mi != null)
                {
                    return (bool)mi.Invoke(PlantProject.GetStringTableReader(), [type, enKeyString, enSubKeyString, locString]);
                }
            }
            else
            {
                // A new entry is added under the combined key, while updates pass the key and
                // subkey separately.
                PlantProject.GetStringTableReader().AddLocalizedString(type, enString, locString);
            }

            return false;
        }

        private static void RefreshFromProject(PlantProject project, SyncConfiguration configuration, int currentProjectIndex, int totalProjects)
        {
            // Only cloud projects download anything. For other projects this returns at once and
            // Initialize goes on with the local files.
            if (!project.IsCloudProject())
                return;

            DocumentServer docServer = project.DocumentService;

            string signInUrl = docServer.SignInUrl;
            // LogIn is called every time, but its result is used only when the server is not yet
            // signed in.
            DocLogIn login = docServer.LogIn();
            if (!docServer.SignedIn) 
            {
                docServer.SignIn(login, signInUrl);
            }

            docServer.SubscribePubnub(null);

            // update metadata
            project.GetSettingsFromDocumentServer(null);

            // sync files from server to local cloud project folder
            int projectWidthTemp = ProgressDialog.MaxFormWidth;
            // The shared maximum dialog width is raised to 500 for this dialog and put back in
            // finally.
            ProgressDialog.MaxFormWidth = 500;
            ProgressDialog pd = null;
            PnPSyncConflicts conflicts = default;
            try
            {
                var totalFiles = project.ProjectParts.Count;
                // The progress range is the number of project parts. Refresh's default total of -1
                // picks the title without a count; index 1 of 4 gives a title ending in "2 of 4".
                using (pd = new ProgressDialog(
                    totalProjects < 1 ? $"Downloading project files for {project.Name}" : $"Downloading project files for {project.Name}, {currentProjectIndex + 1} of {totalProjects}", 
                           "Downloading the latest versions of project parts.", PlantToolsResources.ProgressBar_Comment, null, totalFiles, true))
                {
                    pd.Show(null, true);
                    pd.BringToFront();

                    foreach (Project part in project.ProjectParts)
                    {
                        // Misc, Ortho and Iso parts are skipped completely when their files are
                        // not synced. Misc counts as synced when any of its file groups is.
                        if(part.PartName == "Misc" && !IsSyncingMisc(configuration)) continue;
                        if (part.PartName == "Ortho" && !configuration.OrthoDWGFile.Synchronize) continue;
                        if (part.PartName == "Iso" && !configuration.ISOFile.Synchronize) continue;

                        // The head revision is downloaded and the part cache cleared before
                        // ProjectFiles is read for the file list.
                        docServer.DownloadHeadRevision(part, false, false, null, out conflicts, default);
                        part.ClearCache();

                        var files = new List<PnPProjectFile>(part.ProjectFiles);
                        var toRemove = new List<PnPProjectFile>();
                        
                        // For Misc, each tool folder under ACPlantTools that is not synced adds
                        // its files to the exclusion list. The four checks add up.
                        if (part.PartName == "Misc")
                        {
                            if (!configuration.PlantReporterFile.Synchronize)
                                toRemove.AddRange(files.Where(file => file.RelativeFileName.StartsWith("ACPlantTools\\PlantReporter", StringComparison.OrdinalIgnoreCase)));
                            if (!configuration.LinkFile.Synchronize)
                                toRemove.AddRange(files.Where(file => file.RelativeFileName.StartsWith("ACPlantTools\\PlantLink", StringComparison.OrdinalIgnoreCase)));
                            if (!configuration.SpecDrivenFile.Synchronize)
                                toRemove.AddRange(files.Where(file => file.RelativeFileName.StartsWith("ACPlantTools\\PlantSpecDriven", StringComparison.OrdinalIgnoreCase)));
                            if (!configuration.PETFile.Synchronize)
                                toRemove.AddRange(files.Where(file => file.RelativeFileName.StartsWith("ACPlantTools\\PlantExpressTools", StringComparison.OrdinalIgnoreCase)));
                        }

                        if (part.PartName == "Piping" && !IsSyncingSpecSheets(configuration))
                        {
                            // For Piping and PnId the exclusion list is replaced rather than added
                            // to. It holds .pspx spec sheets for Piping and .dwg drawings for
                            // PnId.
                            toRemove = files.Where(file => file.Name.EndsWith(".pspx", StringComparison.OrdinalIgnoreCase)).ToList();
                        }

                        if (part.PartName == "PnId")
                        {
                            //We don't want any dwgs to be downloaded locally
                            toRemove = files.Where(file => file.Name.EndsWith(".dwg", StringComparison.OrdinalIgnoreCase)).ToList();
                        }

                        // Only the files left over are downloaded. A part with no files left gets
                        // no download and no progress update.
                        files = files.Except(toRemove).ToList();

                        if (files.Any())
                        {
                            pd.UpdateProgress("Downloading part: " + part.PartName);
                            CollaborationUtils.Download(part, files.ToArray());
                        }
                    }
                }
            }
            finally
            {
                pd?.Close();
                ProgressDialog.MaxFormWidth = projectWidthTemp;
            }
        }

        private static bool IsSyncingMisc(SyncConfiguration configuration)
        {
            // Misc is needed when any of these five file groups is set to sync.
            return configuration.PlantReporterFile.Synchronize ||
                   configuration.LinkFile.Synchronize ||
                   configuration.SpecDrivenFile.Synchronize ||
                   configuration.PDMFile.Synchronize ||
                   configuration.PETFile.Synchronize;
        }

        private static bool IsSyncingSpecSheets(SyncConfiguration configuration)
        {
            // Spec sheets are kept when either the P3D miscellaneous settings or the spec-driven
            // files sync.
            return configuration.P3DMiscellaneousSettings.Synchronize ||
                   configuration.SpecDrivenFile.Synchronize;
        }

        /// <summary>
        /// Reads the part's symbol-style cache into a new side database. A .dxf extension uses DXF
        /// import; anything else is read as DWG. Any failure is wrapped in PlantSyncException.
        /// </summary>
        private static Database LoadSymbolAndStyleDwg(Project project)
        {
            try
            {
                // Database(false, true) builds an empty database with no default drawing content
                // and no document attached.
                Database symStyleDb = new Database(false, true);

                // Read 'projsymbolstyle.dwg' into a database
                string? symbolStyleCacheFile = project.SymbolAndStyleCacheFile;
                string? extension;
                
                // Getting the extension may throw in the case of a string containing an incorrectly encoded character.
                try
                {
                    extension = Path.GetExtension(symbolStyleCacheFile);
                }
                catch
                {
                    // An extension that cannot be read counts as empty, which picks the DWG path.
                    extension = string.Empty;
                }
                
                if (string.Equals(extension, ".dxf", StringComparison.InvariantCultureIgnoreCase))
                {
                    symStyleDb.DxfIn(symbolStyleCacheFile, null);
                }
                else
                {
                    // FileShare.ReadWrite lets other processes keep reading and writing the file
                    // while it is open here.
                    symStyleDb.ReadDwgFile(symbolStyleCacheFile, FileShare.ReadWrite, false, null);
                }

                // CloseInput(true) reads all remaining content in, so the database no longer
                // depends on the file.
                symStyleDb.CloseInput(true);
                return symStyleDb;
            }
            catch (Exception ex)
            {
                throw new PlantSyncException("Could not load projSymbolStyle.dwg", ex);
            }
        }

        /// <summary>
        /// Copy all file from src to dest folder
        /// </summary>
        /// <param name="srcFolder"></param>
        /// <param name="destFolder"></param>
        private static void CopyAllFilesFromTo(string srcFolder, string destFolder, StringCollection? extensionsBlackList = null)
        {
            // Copies only the top level of srcFolder and overwrites files that already exist;
            // subfolders are not copied. Nothing happens when either folder is missing. The
            // blacklist is matched case-sensitively against extensions with the dot, such as
            // ".backup".
            if (Directory.Exists(srcFolder))
            {
                if (Directory.Exists(destFolder))
                {
                    string[] files = Directory.GetFiles(srcFolder);
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (extensionsBlackList is null || !extensionsBlackList.Contains(Path.GetExtension(files[i])))
                        {
                            string filename = Path.GetFileName(files[i]);
                            string destFilename = Path.Combine(destFolder, filename);

                            try
                            {
                                File.Copy(files[i], destFilename, true);
                            }
                            catch (Exception ex)
                            {
                                // A failed copy is logged, and the loop goes on with the next
                                // file.
                                Log.Error("[CopyAllFilesFromTo] - exception when copying files " + filename + " " + destFilename, ex);
                            }
                        }
                    }
                }
            }
        }
        #endregion Methods

        public void Refresh(SyncConfiguration configuration, int currentProjectIndex = -1, int totalProjects = -1)
        {
            // Runs Initialize again on the same project with download on. Cloud projects are
            // fetched again, and the parts and database views are rebuilt.
            Initialize(PlantProject, configuration, currentProjectIndex, totalProjects, download: true);
        }

        private void Initialize(PlantProject plantProject, SyncConfiguration configuration, int currentProjectIndex = -1, int totalProjects = -1, bool download = false)
        {
            if (plantProject == null)
                throw new ArgumentNullException(nameof(plantProject));

            // The download runs before the parts are read, so the parts and databases below come
            // from the fresh files.
            if (download)
                RefreshFromProject(plantProject, configuration, currentProjectIndex, totalProjects);

            PlantProject = plantProject;

            var projParts = PlantProject.ProjectParts;
            // Parts are resolved only when a PnId part exists. Otherwise the properties keep their
            // earlier values, which are null on the first call, and the checks below throw.
            if (projParts != null && projParts.Count > 0 && projParts.Contains("PnId"))
            {
                PnIdProjectPart = projParts["PnId"] as PnIdProject;
                // Piping is taken as a plain Project, while PnId and Ortho are cast to their own
                // types. A failed cast gives null, and the checks below then throw.
                P3DProjectPart = projParts["Piping"];
                OrthoProjectPart = projParts["Ortho"] as OrthoProject;
            }

            if (PnIdProjectPart == null)
                throw new ArgumentException("Project does not contain PnId part");

            if (P3DProjectPart == null)
                throw new ArgumentException("Project does not contain P3D part");

            if (OrthoProjectPart == null)
                throw new ArgumentException("Project does not contain an Ortho part");

            StandardType dbStandard = PlantUtils.GetStandardTypeFromString(GetProjectStandardType(PnIdProjectPart));
            var mainSTfile = Manager.GetMainStringTablesPath();
            // Both views use the standard read from the PnId part. The reports and import/export
            // folders are recorded last, for RestoreProject.
            _database = new PlantDatabase(PnIdProjectPart.DataLinksManager.GetPnPDatabase(), dbStandard, null, ProjectPartType.PnId);
            _P3Ddatabase = new PlantDatabase(P3DProjectPart.DataLinksManager.GetPnPDatabase(), dbStandard, null, ProjectPartType.Piping);
            _initialReportsPath = PnIdProjectPart.ReportQueriesDirectory;
            _initialImportExportPath = PnIdProjectPart.ImportExportSettingsDirectory;
        }

        private static string GetProjectStandardType(Project project)
        {
            return project.ProjectStandardAsString;
        }

        /// <summary>
        /// Returns the first child of ImportExportSettingsFiles whose name attribute matches,
        /// ignoring case. Returns null when the part is not loaded or the list is empty.
        /// </summary>
        private XmlNode GetProjectImportExportSettingNode(string name)
        {
            // Check if project is loaded successfully
            if (!PnIdProjectPart.Isloaded())
                return null;

            XmlNode root = PnIdProjectPart.SelectSingleNode("/Project/ImportExportSettingsFiles");
            if (root == null || !root.HasChildNodes)
                return null;

            foreach (XmlNode node in root.ChildNodes)
            {
                string itemName = node.Attributes.GetNamedItem("name").Value;
                if (String.Compare(name, itemName, true) == 0)
                    return node;
            }

            return null;
        }

        /// <summary>
        /// The same search, but in the Piping part's XML.
        /// </summary>
        private XmlNode GetProjectP3DImportExportSettingNode(string name)
        {
            // Check if project is loaded successfully
            if (!P3DProjectPart.Isloaded())
                return null;

            XmlNode root = P3DProjectPart.SelectSingleNode("/Project/ImportExportSettingsFiles");
            if (root == null || !root.HasChildNodes)
                return null;

            foreach (XmlNode node in root.ChildNodes)
            {
                string itemName = node.Attributes.GetNamedItem("name").Value;
                if (String.Compare(name, itemName, true) == 0)
                    return node;
            }

            return null;
        }

        /// <summary>
        /// Loads the palette once. A missing file leaves the document null. A load failure is only
        /// logged; the document object made before Load is kept, so later calls do not try again.
        /// </summary>
        private void LoadSubstitutionPalette()
        {
            if (_substXmlDoc != null)
                return;

            string file = Path.Combine(PnIdProjectPart.ProjectDirectory, "SubstitutionPalettes.xml");
            if (!File.Exists(file))
                return;

            try
            {
                _substXmlDoc = new XmlDocument();
                _substXmlDoc.Load(file);
            }
            catch (Exception ex)
            {
                Log.Warn("[RemoveClassFromSubstituteXml] - failed to load substitution file", ex);
            }
        }

        /// <summary>
        /// Removes the first BaseClass element anywhere in the document with this name, then the
        /// first Class element with it. Either removal marks the document modified. Errors are
        /// logged as warnings.
        /// </summary>
        private void RemoveClassFromSubstituteXml(string className)
        {
            LoadSubstitutionPalette();
            if (_substXmlDoc == null)
                return;

            try
            {
                // Remove "Parent" if "Class"
                string query = String.Format("//BaseClass[@name=\"{0}\"]", className);
                XmlNode parentNode = _substXmlDoc.DocumentElement.SelectSingleNode(query);
                if (parentNode != null && parentNode.ParentNode != null)
                {
                    parentNode.ParentNode.RemoveChild(parentNode);
                    _substXmlDocModified = true;
                }
                // Remove "Class" if Class
                query = String.Format("//Class[@name=\"{0}\"]", className);
                parentNode = _substXmlDoc.DocumentElement.SelectSingleNode(query);
                if (parentNode == null)
                    return;
                if (parentNode.ParentNode != null)
                {
                    parentNode.ParentNode.RemoveChild(parentNode);
                    _substXmlDocModified = true;
                }
            }
            catch (Exception ex)
            {
                Log.Warn("[RemoveClassFromSubstituteXml] - caught away exception", ex);
            }
        }

        /// <summary>
        /// Builds the connection list on first use, then backs up each database under the shared
        /// backup name. A failure on one database ends the loop, is logged and leaves as
        /// BackupException.
        /// </summary>
        private void BackupSqlServerDatabases()
        {
            try
            {
                if (_sqlConnectionBuilders == null)
                    InitializeSqlConnectionBuilders();

                foreach (SqlConnectionStringBuilder b in _sqlConnectionBuilders)
                {
                    try
                    {
                        SqlServerHelper.BackupDatabase(b, SqlServerBackupName);
                    }
                    catch (Exception ex)
                    {
                        throw new BackupException(ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Restores only the databases an earlier backup in this instance found. Each failure is
        /// logged and the others still run.
        /// </summary>
        private void RestoreSqlServerDatabases()
        {
            if (_sqlConnectionBuilders == null)
                return;

            foreach (SqlConnectionStringBuilder b in _sqlConnectionBuilders)
            {
                try
                {
                    SqlServerHelper.RestoreDatabase(b, SqlServerBackupName, false);
                }
                catch (Exception ex)
                {
                    Log.Error("[Synchronize] - Failed to restore SQL Server database", ex);
                }
            }
        }

        /// <summary>
        /// Checks five part names in a fixed order and keeps a builder for each part whose data
        /// cache file gives SQL Server parameters; unreadable link files are skipped. The list is
        /// made first, so a project without parts leaves it empty rather than null.
        /// </summary>
        private void InitializeSqlConnectionBuilders()
        {
            try
            {
                _sqlConnectionBuilders = new List<SqlConnectionStringBuilder>();
                ProjectPartCollection parts = PlantProject.ProjectParts;
                if (parts == null)
                    return;

                string[] partNames =
                {
                    "PnId",
                    "Piping",
                    "Iso",
                    "Ortho",
                    "Misc"
                };
                foreach (string n in partNames)
                {
                    if (parts.Contains(n))
                    {
                        SqlConnectionStringBuilder b = null;
                        string file = parts[n].DataCacheFile;
                        try
                        {
                            // Can show a sign-in dialog for each part whose link has no stored
                            // credentials.
                            b = GetSqlConnectionParameters(PnPDatabaseLink.FromXmlFile(file), PlantProject.Name);
                        }
                        catch
                        {
                            // ignore file corruption
                            b = null;
                        }
                        if (b != null)
                            _sqlConnectionBuilders.Add(b);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null for a missing link, data source or catalog. With integrated security the
        /// builder is returned without credentials. Otherwise the stored user and password are
        /// used; if either is missing the sign-in dialog asks, and a cancel, which leaves a value
        /// null, returns null.
        /// </summary>
        private static SqlConnectionStringBuilder GetSqlConnectionParameters(PnPDatabaseLink link, string projectName)
        {
            if (link == null)
                return null;

            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();

            // GetParameters
            string source = link.GetParameter("Data Source") as string;
            if (source == null)
                return null;
            b.DataSource = source;

            string catalog = link.GetParameter("Initial Catalog") as string;
            if (catalog == null)
                return null;
            b.InitialCatalog = catalog;

            b.IntegratedSecurity = (bool)link.GetParameter("Integrated Security");
            if (b.IntegratedSecurity)
                return b;

            string user = null;
            string pwd = null;

            if (link.Contains("User ID"))
                user = link["User ID"].Value as string;
            if (link.Contains("Password"))
                pwd = link["Password"].Value as string;
            // When both a user ID and a password are stored in the link, they are copied into the
            // builder and no sign-in prompt is shown.
            if (user != null && pwd != null)
            {
                b.UserID = user;
                b.Password = pwd;
                return b;
            }

            new PlantToolsCommon.SignIn().Do(projectName, ref user, ref pwd);
            // user pressed Cancel
            if (user == null || pwd == null)
                return null;

            b.UserID = user;
            b.Password = pwd;

            return b;
        }
    }

}
