using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;

namespace FenroNor.AcPlant.Project
{
    /// <summary>
    /// The tools' files in the Misc part of a project that a program (not the CAD host) has
    /// opened: a file counts as registered when the Misc part lists it or it was added here.
    /// Only files inside the project folder are registered.
    /// </summary>
    public class MiscUtilsExe : IMiscUtils
    {
        private readonly PlantProject_ _project;
        private readonly HashSet<string> _addedFiles = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public MiscUtilsExe(PlantProject_ project)
        {
            _project = project;
        }

        private Autodesk.ProcessPower.ProjectManager.Project MiscPart =>
            _project?.GetHostPart(ProjectPartType.Misc);

        public void AddFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || _project?.ProjectFolder == null ||
                !Path.GetFullPath(filePath).StartsWith(Path.GetFullPath(_project.ProjectFolder), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            if (!ExistsInMisc(filePath))
            {
                _addedFiles.Add(Path.GetFullPath(filePath));
            }
        }

        public void RemoveFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            _addedFiles.Remove(Path.GetFullPath(filePath));
            var listed = MiscPart?.FindProjectFileByPath(filePath);
            if (listed != null)
            {
                MiscPart.RemoveProjectItem(listed.Guid);
            }
        }

        public bool ExistsInMisc(string filePath) =>
            !string.IsNullOrEmpty(filePath) &&
            (_addedFiles.Contains(Path.GetFullPath(filePath)) || MiscPart?.FindProjectFileByPath(filePath) != null);

        /// <summary>Creates the project's tools zip when it is missing and registers it.</summary>
        public void MigrateToZip()
        {
            if (_project?.ProjectFolder == null)
            {
                return;
            }

            var manager = new PTZipFileManager(_project.ProjectFolder);
            string zipFilePath = manager.GetZipFilePath();
            if (!File.Exists(zipFilePath))
            {
                manager.CreateZipFile();
            }

            AddFile(zipFilePath);
        }
    }
}
