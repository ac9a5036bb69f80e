using System;
using System.Linq;
using System.Threading.Tasks;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.ProjectManager;
using System.Reflection;

namespace PlantCloudCLI
{
    /// <summary>
    /// Checks whether a specific file exists in a cloud folder on the server.
    /// </summary>
    internal sealed class IsFileOrphanedOnServerCommand
    {
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _cloudFolderPath;
        private readonly string _fileName;

        /// <summary>
        /// Information about a file found on the server.
        /// </summary>
        private class OrphanedFileInfo
        {
            public string FileName { get; set; }
            public string FileUrn { get; set; }
            public string VersionUrn { get; set; }
            public string StorageObject { get; set; }
            public long FileSize { get; set; }
            public string ParentFolderUrn { get; set; }
        }

        internal IsFileOrphanedOnServerCommand(CloudCliCommandFile file, string projectXml,
            string cloudFolderPath, string fileName)
        {
            _file = file;
            _projectXml = projectXml;
            _cloudFolderPath = cloudFolderPath;
            _fileName = fileName;
        }

        public void Execute(CloudUtils utils)
        {
            // The project is loaded inside the try, so a refused sign-in is answered "False" too.
            try
            {
                // The loaded project is cached on utils, so later commands in the same run reuse it
                // instead of loading the XML again.
                PlantProject project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (project == null)
                {
                    // Every exit ends the command file, so the caller always gets an answer; a project
                    // that fails to load reads as "not found".
                    _file.EndCommand(new string[] { bool.FalseString });
                    return;
                }

                // Only collaboration projects have a cloud folder to search, so local projects answer
                // False without touching the server.
                if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                {
                    _file.EndCommand(new string[] { bool.FalseString });
                    return;
                }

                // Runs the async search on the thread pool and blocks for its result, so the
                // awaits inside do not need this thread to resume.
                bool result = Task.Run(async () =>
                {
                    return await FindOrphanedFileAsync(project, _cloudFolderPath, _fileName) != null;
                }).GetAwaiter().GetResult();

                _file.EndCommand(new string[] { result.ToString() });
            }
            catch (Exception e)
            {
                // Walks to the innermost exception, because reflection and task waits wrap the
                // real error in outer layers.
                for (; e.InnerException != null; e = e.InnerException) ;
                Log.Error(e.Message, e);
                _file.EndCommand(new string[] { bool.FalseString });
            }
        }

        /// <summary>
        /// Searches the server folder for a file by name.
        /// Uses reflection to access the cloud document service.
        /// </summary>
        private static async Task<OrphanedFileInfo> FindOrphanedFileAsync(
            PlantProject project, string cloudFolderPath, string fileName)
        {
            // Any failure along the reflection chain, from a missing member to a server error,
            // yields null, which Execute reports as False.
            try
            {
                // Access the DocumentServer and its _cds field via reflection
                var cdsInstance = GetCloudDocumentService(project);
                // Each lookup below returns null when a member is absent, so a change in the
                // hidden API shape shows up as "not found" rather than as a crash.
                if (cdsInstance == null) return null;

                var cdsType = cdsInstance.GetType();

                // Get the HostProject ID 
                var hostProjectIdProp = cdsType.GetProperty("A360ProjectId");
                string hostProjectId = hostProjectIdProp?.GetValue(cdsInstance) as string;
                if (string.IsNullOrEmpty(hostProjectId)) return null;

                // Get the folder via GetDocFolder
                var getDocFolderMethod = cdsType.GetMethod("GetDocFolder", 
                    new Type[] { typeof(string), typeof(System.Threading.CancellationToken) });
                if (getDocFolderMethod == null) return null;

                // Invoke returns the task untyped; it is awaited as a plain Task and its Result is
                // read by reflection, since the generic type is not known here.
                var folderTask = (Task)getDocFolderMethod.Invoke(cdsInstance, 
                    new object[] { cloudFolderPath, System.Threading.CancellationToken.None });
                if (folderTask == null) return null;

                await folderTask.ConfigureAwait(false);

                var folderResult = folderTask.GetType().GetProperty("Result")?.GetValue(folderTask);
                if (folderResult == null) return null;

                // Get the folder's URN from its DM object
                dynamic folderDm = folderResult;
                // This folder URN is what FindFile searches under, and it is also kept as
                // ParentFolderUrn in the result.
                string folderUrn = folderDm.A360Link.ItemInfo;

                // Now search for the file using the private FindFile method via reflection
                var findFileMethod = cdsType.GetMethod("FindFile",
                    BindingFlags.Instance | BindingFlags.NonPublic);
                if (findFileMethod == null) return null;

                // The argument order must match the private FindFile signature: host project id,
                // folder URN, file name.
                var findFileTask = (Task)findFileMethod.Invoke(cdsInstance,
                    new object[] { hostProjectId, folderUrn, fileName });
                if (findFileTask == null) return null;

                await findFileTask.ConfigureAwait(false);

                var fileResult = findFileTask.GetType().GetProperty("Result")?.GetValue(findFileTask);
                if (fileResult == null) return null;

                // Extract file info
                dynamic fileDm = fileResult;
                // Only a non-null result matters to Execute; the fields are copied so the found
                // file can be described.
                return new OrphanedFileInfo
                {
                    FileName = fileDm.FileName,
                    FileUrn = fileDm.FileUrn,
                    VersionUrn = fileDm.VersionUrn,
                    StorageObject = fileDm.FileStorageObject,
                    FileSize = fileDm.FileSize,
                    ParentFolderUrn = folderUrn
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the cloud document service instance from a PlantProject.
        /// </summary>
        private static object GetCloudDocumentService(PlantProject project)
        {
            // The _cds field is read from whatever runtime type the document service has; it is
            // null when that type has no such field.
            var documentService = project.DocumentService;
            var cloudProjectType = documentService.GetType();

            // Look up the field holding the cloud document service
            var cdsField = cloudProjectType.GetField("_cds", BindingFlags.NonPublic | BindingFlags.Instance);
            return cdsField?.GetValue(documentService);
        }
    }
}
