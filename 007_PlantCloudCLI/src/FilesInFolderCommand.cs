/*
 * Lists the files in one folder of a collaboration project's Misc part and reports their paths
 * through a command file. Execute loads the project at most once per shared CloudUtils, caching it
 * there so later commands reuse it, confirms the project is a collaboration project, then calls
 * GetFileNamesFromCollaborationFolder. That method keeps only file children whose head revision is
 * not deleted and, when a filter is given, whose names match the wildcard, and it returns their
 * paths sorted, or null. On every path the finally block hands the result array, possibly empty,
 * to EndCommand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.ProcessPower.ProjectManager;
using static Autodesk.ProcessPower.ProjectManagerUI.Commands;

namespace PlantCloudCLI
{
    internal sealed class FilesInFolderCommand
    {
        private static log4net.ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        private readonly FenroNor.PlantToolsCommon.Cloud.CloudCliCommandFile _file;
        private readonly string _projectXml;
        private readonly string _configurationFolder;
        private readonly string _filter;
        private readonly string _path;

        internal FilesInFolderCommand(
            FenroNor.PlantToolsCommon.Cloud.CloudCliCommandFile file,
            string projectXml,
            string configurationFolder,
            string filter = null)
        {
            _file = file;
            _projectXml = projectXml;
            _configurationFolder = configurationFolder;
            _filter = filter;
            // The working folder is read once at construction; when it is empty, Execute only
            // reports an empty result.
            _path = P360WorkingFolder.Trim();
        }

        public void Execute(CloudUtils utils)
        {
            // Starts as a zero-length array so every early return and every caught exception still
            // ends the command with a valid answer.
            string[] result = new string[0];
            try
            {
                if (string.IsNullOrEmpty(_path)) { return; }

                // Reuses a project already held on utils; otherwise loads it from the XML and
                // stores it back, so later commands in the same session skip the load.
                PlantProject project = utils.PlantProject ?? (utils.PlantProject = utils.LoadProject(_projectXml));
                if (null == project) { return; }

                if (!utils.IsCollaborationProject(project.ProjectFolderPath)) { return; }

                var files = GetFileNamesFromCollaborationFolder(project, _configurationFolder, _filter);
                // A null or empty list from the helper leaves the result empty.
                if (files != null && files.Count > 0)
                {
                    result = files.ToArray();
                }
                return;
            }
            catch (Exception e)
            {
                // Walks down the inner-exception chain, logging each level; nothing is rethrown,
                // so the caller sees only the empty result.
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                    Log.Error(e.Message, e);
                }
                return;
            }
            finally
            {
                // Runs after every return and after the catch, so the command file always receives
                // an answer.
                _file.EndCommand(result);
            }
        }

        /// <summary>
        /// Get list of project folder file names.
        /// </summary>
        /// <param name="project">Source project.</param>
        /// <param name="configurationFolder">Folder path.</param>
        /// <param name="filter">Optional wildcard filter for file names.</param>
        /// <returns>Returns list of project folder file names, or returns null, if no file was found.</returns>
        public static List<string> GetFileNamesFromCollaborationFolder(PlantProject project,
            string configurationFolder, string filter = null)
        {
            List<string> result = null;

            // Every condition must hold: a project, a non-blank folder path, a document service, a
            // Misc part of type MiscProject, and a folder at that path with at least one child;
            // otherwise null is returned.
            if (
                project is { } &&
                !string.IsNullOrWhiteSpace(configurationFolder) &&
                project.DocumentService is { } docService &&
                project.ProjectParts["Misc"] is MiscProject misc &&
                misc.FindProjectFolderByPath(configurationFolder) is { Children: { Count: >0 } children })
            {
                var regex = default(Regex);

                if (!string.IsNullOrWhiteSpace(filter))
                {
                    // The Wildcard is stored as a Regex, so a single IsMatch test below covers
                    // both the filtered and unfiltered cases.
                    regex = new Wildcard(filter);
                }

                foreach (var child in children)
                {
                    // Only file children count; subfolders and other node types are skipped.
                    if (child is PnPProjectFile file)
                    {
                        var name = file.Name;
                        // With no filter, regex is null, so regex?.IsMatch gives null, which is
                        // not false, and every non-deleted file passes.
                        if (!docService.IsHeadRevisionDeleted(file) && regex?.IsMatch(name) != false)
                        {
                            // Joins the requested folder with the file name, e.g. "Config" and
                            // "x.xml" give "Config\x.xml" on Windows.
                            string folderPath = Path.Combine(configurationFolder, name);
                            // The list is created only on the first match, so null means no
                            // matching file, as the summary documents.
                            if (result == null)
                            {
                                result = new List<string>();
                            }
                            result.Add(folderPath);
                        }
                    }
                }

                // Sorted with the default string comparer for a predictable order; the null check
                // covers the case where nothing matched.
                result?.Sort();
            }

            return result;
        }
    }
}
