// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectManager): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.IO;

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>A path of a project file: absolute, relative to a base folder, and universal (the absolute path: no network shares here).</summary>
    public class FileHelper
    {
        public FileHelper(string baseFolder, string path)
        {
            FileName = string.IsNullOrEmpty(path) ? baseFolder
                : Path.IsPathRooted(path) || string.IsNullOrEmpty(baseFolder) ? Path.GetFullPath(path)
                : Path.GetFullPath(Path.Combine(baseFolder, path));
            string root = string.IsNullOrEmpty(baseFolder) ? null : Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            RelativeFileName = root != null && FileName != null && FileName.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                ? FileName.Substring(root.Length)
                : FileName;
        }

        public string FileName { get; }

        public string RelativeFileName { get; }

        public string UNCFileName => FileName;


        /// <summary>The full path of the file that a project settings node names (its path attribute, else its text), taken against the base folder when relative.</summary>
        public static string ResolveFileName(string baseFolder, System.Xml.XmlNode node)
        {
            string path = node?.Attributes?.GetNamedItem("path")?.Value ?? node?.InnerText;
            if (string.IsNullOrEmpty(path))
                return null;
            return System.IO.Path.IsPathRooted(path) ? path : System.IO.Path.GetFullPath(System.IO.Path.Combine(baseFolder, path));
        }

        /// <summary>The full path of a file that the project keeps relative to the base folder; null when there is none.</summary>
        public static string ResolveRelativeFileName(string baseFolder, string relativePath, ref bool adjust)
        {
            if (string.IsNullOrEmpty(relativePath))
            {
                return null;
            }

            return new FileHelper(baseFolder, relativePath).FileName;
        }
}
}
