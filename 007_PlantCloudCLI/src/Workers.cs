/*
 * Three command objects, each of which carries out one file action on a collaboration plant
 * project through a CloudUtils instance. Each command keeps the command file, the project XML and
 * a file argument from its constructor. Execute reuses utils.PlantProject or loads the project
 * from the XML and stores it back on utils. It returns quietly for a missing project or a
 * non-collaboration project, then resolves the project file and performs its action. The finally
 * block calls EndCommand on the command file on every path, including early returns and caught
 * exceptions.
 */
#nullable enable

using System;
using FenroNor;
using FenroNor.PlantTools.AssemblyResolution;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using log4net;

namespace PlantCloudCLI
{
    /// <summary>
    /// Removes one project file from the server, given its path.
    /// </summary>
    sealed class RemoveFileFromServerCommand
    {
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePath;

        internal RemoveFileFromServerCommand(CloudCliCommandFile file, string projectXml, string filePath)
        {
            _file = file;
            _projectXml = projectXml;
            _filePath = filePath;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                // The loaded project is cached on utils, so later commands that share this utils
                // reuse it and their own project XML goes unused.
                var project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (project == null)
                    return;

                if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                    return;

                // The resolved file is passed on even if the lookup found nothing.
                var file = MiscUtils.GetProjectFile(project, _filePath);
                utils.RemoveFileFromServer(file);
            }
            catch (Exception ex)
            {
                // Only inner exceptions are logged, from the first one down to the innermost. An
                // exception that has no inner exception leaves no log entry, and no exception ever
                // reaches the caller.
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                // Runs after the early returns as well, so the command file is ended exactly once
                // for each Execute call.
                _file.EndCommand();
            }
        }
    }

    /// <summary>
    /// Undoes a check-out of one file named by path or GUID, and can also clean up the cached copy.
    /// </summary>
    sealed class UndoCheckOutFileCommand
    {
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePathOrGuid;
        /// <summary>
        /// Defaults to false and is passed unchanged to UndoCheckOut.
        /// </summary>
        private readonly bool _cleanUpCachedFile;

        internal UndoCheckOutFileCommand(CloudCliCommandFile file, string projectXml, string filePathOrGuid, bool cleanUpCachedFile = false)
        {
            _file = file;
            _projectXml = projectXml;
            _filePathOrGuid = filePathOrGuid;
            _cleanUpCachedFile = cleanUpCachedFile;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                var project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (project == null)
                    return;

                if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                    return;

                // Falls back to the P&ID lookup only when the general lookup returns null. If both
                // return null, null is passed to UndoCheckOut.
                var file = MiscUtils.GetProjectFile(project, _filePathOrGuid) ?? PnIdUtils.GetProjectFile(project, _filePathOrGuid);
                utils.UndoCheckOut(file, _cleanUpCachedFile);
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                _file.EndCommand();
            }
        }
    }

    /// <summary>
    /// Removes a file from the project itself, as opposed to removing it from the server only.
    /// </summary>
    sealed class RemoveProjectFileCommand
    {
        private static ILog Log
        {
            get { return FenroNor.PlantToolLogger.LogHelper.Log(); }
        }

        private readonly CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _filePath;

        internal RemoveProjectFileCommand(CloudCliCommandFile file, string projectXml, string filePath)
        {
            _file = file;
            _projectXml = projectXml;
            _filePath = filePath;
        }

        public void Execute(CloudUtils utils)
        {
            try
            {
                var project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (project == null)
                    return;

                if (!utils.IsCollaborationProject(project.ProjectFolderPath))
                    return;

                var file = MiscUtils.GetProjectFile(project, _filePath);
                // A path that resolves to no project file removes nothing, though EndCommand still
                // runs.
                if (file != null)
                {
                    MiscUtils.RemoveProjectItem(file);
                }
            }
            catch (Exception ex)
            {
                while (ex.InnerException != null)
                {
                    ex = ex.InnerException;
                    Log.Error(ex.Message, ex);
                }
            }
            finally
            {
                _file.EndCommand();
            }
        }
    }
}
