/*
 * Two commands download chosen project files from the collaboration server, one taking a single
 * path and one taking an array of paths. Each loads the project or reuses the one cached on
 * CloudUtils, and does nothing unless the project folder is a collaboration project. It then hands
 * the path or paths to CloudUtils.Download, logs any exception with its inner exceptions, and ends
 * the command file in finally.
 */
using System;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;

namespace PlantCloudCLI
{
    internal sealed class DownloadFileCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        /// <summary>
        /// Passed unchanged to CloudUtils.Download.
        /// </summary>
        private readonly string _filePath;

        internal DownloadFileCommand(CloudCliCommandFile file, string projectXml, string filePath)
        {
            _file = file;
            _projectXml = projectXml;
            _filePath = filePath;
        }

        private static ILog Log => LogHelper.Log();

        public void Execute(CloudUtils utils)
        {
            try
            {
                // The ??= stores the loaded project on utils for reuse by later commands; a null
                // load ends the command.
                var project = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (project == null) return;
                // A project that is not a collaboration project ends the command without
                // downloading; finally still runs.
                if (!utils.IsCollaborationProject(project.ProjectFolderPath)) return;
                
                utils.Download(project, _filePath);
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
            finally
            {
                // Runs after success, an early return or a logged exception.
                _file.EndCommand();
            }
        }
    }
    
    internal sealed class DownloadFilesCommand
    {
        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        /// <summary>
        /// Entries may be null; the array is passed as-is to CloudUtils.Download.
        /// </summary>
        private readonly string?[] _filePaths;

        internal DownloadFilesCommand(CloudCliCommandFile file, string projectXml, string?[] filePaths)
        {
            _file = file;
            _projectXml = projectXml;
            _filePaths = filePaths;
        }

        private static ILog Log => LogHelper.Log();

        public void Execute(CloudUtils utils)
        {
            try
            {
                var project = utils.PlantProject ??= utils.LoadProject(_projectXml);
                if (project == null) return;
                // Same collaboration check as the single-file command; otherwise nothing is
                // downloaded.
                if (!utils.IsCollaborationProject(project.ProjectFolderPath)) return;
                
                utils.Download(project, _filePaths);
            }
            catch (Exception exception)
            {
                // The top-level exception and each inner exception are logged.
                Log.Error(exception.Message, exception);
                while (exception.InnerException != null)
                {
                    exception = exception.InnerException;
                    Log.Error(exception.Message, exception);
                }
            }
            finally
            {
                // EndCommand runs whatever the outcome.
                _file.EndCommand();
            }
        }
    }
}
