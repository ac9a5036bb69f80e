/*
 * Compares a fixed set of project setting files under the project folder with their copies on the
 * current project's collaboration document service, and sorts each difference into a ChangedFiles
 * collection. CollectChangedSettingFiles walks the five paths through
 * CollectProjectFileByRelativeName. That method first checks IsActiveCollaboration, then looks up
 * the server file and, through GetDocFolderByRelativeName, the server folder, creating missing
 * folder levels on the way. All project and service access goes through static properties that
 * read the current Plant project on every call, so no project reference is cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PartsRepository;
using log4net;
using System.Xml.Serialization;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Utilities
{
    public class CollaborationConfigUtils
    {
        #region Log-Stuff
        /// <summary>
        /// Creates instance of logger.
        /// </summary>
        private static ILog Log { get { return LogHelper.Log(); } }
        #endregion Log-Stuff

        #region Private fields

        public static double WaitTimerInterval = 100;

        private static CollaborationConfigUtils _instance = null;
        #endregion Private fields

        #region public methods
        /// <summary>
        /// Read afresh on every access, so after the user switches projects DocumentService and
        /// ProjectFolderPath refer to the new project.
        /// </summary>
        public static PlantProject PlantProject { get { return Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject; } }
        public static DocumentServer DocumentService { get { return PlantProject.DocumentService; } }
        public static string ProjectFolderPath { get { return PlantProject.ProjectFolderPath; } }

        #region Konstruktur & Singleton .


        #region public singleton
        /// <summary>
        /// Created lazily on first access and returned on every later call.
        /// </summary>
        public static CollaborationConfigUtils Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CollaborationConfigUtils();
                }
                return _instance;
            }
        }
        #endregion public singleton

        /// <summary>
        /// True only when a service exists, its Name is not "Default" in any letter case, and
        /// SignedIn is set. Each access re-reads DocumentService, so the answer can change between
        /// calls.
        /// </summary>
        public bool IsActiveCollaboration
        {
            get 
            {
                var documentService = DocumentService;
                // HACK: Document Service is allways defined, but sometimes signed out and default returns true!
                if (documentService != null && !documentService.Name.Equals("Default", StringComparison.OrdinalIgnoreCase) && documentService.SignedIn)
                {
                    return true;
                }
                return false;
            }
        }

        public void SyncConfigFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath)) return;
        }

        public void SyncConfigFile(List<string> filePathDefinitions)
        {
            
        }

        public void UpLoadConfigFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath)) return;
        }

        public void UpLoadConfigFile(List<string> filePathDefinitions)
        {
            
        }

        #endregion Konstruktur & Singleton .

        #region Properties
        public bool HasDownloads
        {
            get { return _hasDownloads; }
            set { _hasDownloads = value; }
        }
        #endregion Properties



        private bool _hasDownloads;

        /// <summary>
        /// Resolves a project-relative folder path such as ACPlantTools\PlantReporter to its server
        /// folder. Returns null when collaboration is inactive or the name is null, empty or
        /// whitespace.
        /// </summary>
        private DocFolder GetDocFolderByRelativeName(string directoryName)
        {
            if (!IsActiveCollaboration) return null;
            if (string.IsNullOrWhiteSpace(directoryName)) return null;
            var documentService = DocumentService;
            // AppendtoPath on project root:

            var folder = string.IsNullOrEmpty(directoryName)
                ? documentService.GetProjectFolder()
                : documentService.GetDocFolder(directoryName);

            // HACK: anlegen von fehlenden Ordnerebenen, wenn projectConfig auf neu angelegtem Server gesetzt/umgeschaltet wird.
            if (folder == null)
            {
                // Missing levels are built top-down from the project root. For
                // ACPlantTools\PlantReporter the loop looks up "ACPlantTools", then
                // "ACPlantTools\PlantReporter", creating each absent one under the last folder
                // found.
                folder = documentService.GetProjectFolder();
                // Both separators are accepted and empty segments dropped, so "a//b\" yields the
                // two parts a and b.
                string[] parts = directoryName.Split(new[] {"\\", "/"}, StringSplitOptions.RemoveEmptyEntries);
                string curDirName = null;
                foreach (var part in parts)
                {
                    if (!string.IsNullOrEmpty(curDirName))
                    {
                        curDirName = Path.Combine(curDirName, part);
                    }
                    else
                    {
                        curDirName = part;
                    }
                    var curFolder = documentService.GetDocFolder(curDirName);
                    if (curFolder == null)
                    {
                        // really create this DocFolder
                        documentService.CreateFolder(folder, part);
                        // The new folder is fetched again by its cumulative path. If that lookup
                        // still yields null, folder keeps pointing at the parent and the next part
                        // is created there.
                        curFolder = documentService.GetDocFolder(curDirName);
                        if (curFolder != null)
                        {
                            folder = curFolder; // Folder 
                        }

                    }
                    else
                    {
                        folder = curFolder; // Folder
                    }
                }
            }
            return folder;
        }

        /// <summary>
        /// Classifies one project-relative file by comparing the local copy under ProjectFolderPath
        /// with the server copy, adding at most one ChangedFile to changes.
        /// </summary>
        private void CollectProjectFileByRelativeName(string relPath, ChangedFiles changes)
        {
            if (!IsActiveCollaboration) return;
            
            if (relPath == null) return;

            var documentService = DocumentService;
            string absolutePath = Path.Combine(ProjectFolderPath, relPath);

            // For a file directly in the project root dirName is empty, so
            // GetDocFolderByRelativeName returns null and docFolder stays null.
            string dirName = Path.GetDirectoryName(relPath);
            DocFile docFile = documentService.GetDocFile(relPath);
            DocFolder docFolder = GetDocFolderByRelativeName(dirName);
            // A root-level file with no server copy is not recorded. Instead the user gets an info
            // dialog asking to move it into a subfolder.
            if (docFile == null && string.IsNullOrEmpty(dirName))
            {
                System.Windows.Forms.IWin32Window owner = null;
                const string headLine = "File not commited to Collaboration Server";
                string line0 = string.Format("It is not possible to use and commit the file <b>{0}</b>, stored inside project root folder <b>{1}</b>, to collaboration server.", relPath, ProjectFolderPath);
                string line1 = string.Format("Please move the file <b>{0}</b> into a project related sub-folder for use with collaboration server.", relPath);
                string line2 = string.Format("(<i>like into folder <b>{0}</b></i>)", Path.Combine(ProjectFolderPath, "ACPlantTools"));
                List<string> lines1 = new List<string> { line1, line2 };
                string content = string.Join(Environment.NewLine, lines1);
                List<string> content3 = new List<string> { line0, content }; // 3 lines
                // The dialog text has two "|"-separated parts: line0 first, then line1 and line2
                // joined by a newline.
                string mainContent = string.Join("|", content3);

                PlantToolsCommon.GenericDialog.ShowInfo(1105, owner, headLine, mainContent);
                return;
            }
            // With no server copy, the file is recorded as server-less only if it exists locally;
            // absent on both sides, it is ignored.
            if (docFile == null)
            {
                // No Server file
                // new or local only ...
                if (!File.Exists(absolutePath)) return;
                changes.AddNoServerFile(new ChangedFile(docFolder, docFile, dirName, relPath));
                return;
            }
            // A server copy with no local file is recorded as missing locally.
            if (!File.Exists(absolutePath))
            {
                // Remove local file
                changes.AddNoLocalFile(new ChangedFile(docFolder, docFile, dirName, relPath));
                return;
            }
            // When both copies exist, only a difference reported by IsLocalFileTheSame leads to an
            // update entry.
            if (documentService.IsLocalFileTheSame(docFile, absolutePath)) return; // Identical!

            // Update!
            changes.AddUpdatedFile(new ChangedFile(docFolder, docFile, dirName, relPath));
        }

        /// <summary>
        /// Checks five fixed setting files in turn, each on its own, so a dialog or early return
        /// for one does not stop the others. Results accumulate in the caller's changes object.
        /// </summary>
        public void CollectChangedSettingFiles(ChangedFiles changes, CollectChangedSettingFilesSetting setting)
        {
            // -------------------------
            //  PlantExpresss({ModuleManager}AssembliesPlugin)
            this.CollectProjectFileByRelativeName(@"ACPlantTools\PlantExpressTools\Assemblies\Assemblies.xml", changes);
            // -------------------------
            //  PlantExpresss({ModuleManager}BoltCalcPlugin)
            this.CollectProjectFileByRelativeName(@"ACPlantTools\PlantExpressTools\BoltCalculation\BoltCalculation.xml", changes);
            // -------------------------
            //  PlantExpresss({ModuleManager}PlantProjectManagerPlugin
            this.CollectProjectFileByRelativeName(@"ACPlantTools\PlantExpressTools\PlantProjectManager\CategorySettings.xml", changes);
            // -------------------------
            //  PlantReporter({ModuleManager}RevisionsPlugin)
            this.CollectProjectFileByRelativeName(@"ACPlantTools\PlantReporter\RevisionSettings.xml", changes);
            // -------------------------
            //  PlantSelectionList({ModuleManager}PlantSelectionListPlugin)
            this.CollectProjectFileByRelativeName(@"ACPlantTools\PluginUtils\SelectionListSettings.xml", changes);
        }

        /// <summary>
        /// Same as the two-argument overload, with the setting left at its type's default value.
        /// </summary>
        public void CollectChangedSettingFiles(ChangedFiles changes)
        {
            this.CollectChangedSettingFiles(changes, default(CollectChangedSettingFilesSetting));
        }
        #endregion public methods
    }
}
