/*
 * An immutable record whose constructor stores the folder, the file, the directory name and the
 * relative path once, behind getter-only properties; ChangedFiles files such records under one of
 * its three lists.
 */
using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// One setting file whose local and collaboration server copies differ.
    /// </summary>
    public class ChangedFile
    {
        public ChangedFile(DocFolder docFolder, DocFile docFile, string directoryName, string relativePath)
        {
            DocFolder = docFolder;
            DocFile = docFile;
            DirectoryName = directoryName;
            RelativePath = relativePath;
        }

        public DocFolder DocFolder { get; }

        public DocFile DocFile { get; }

        public string DirectoryName { get; }

        public string RelativePath { get; }
    }
}
