using System;
using System.Globalization;
using System.IO;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// File helpers.
    /// </summary>
    public static class FileUtils
    {
        /// <summary>
        /// Copies a file aside, beside it, with the time of the copy in its name
        /// ("Data_20261213_101500.db"), and returns the copy's path.
        /// </summary>
        public static string MakeSaveCopy(string filePath)
        {
            string folder = Path.GetDirectoryName(filePath) ?? string.Empty;
            string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
            string copyPath = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(filePath)}_{stamp}{Path.GetExtension(filePath)}");
            for (int i = 1; File.Exists(copyPath); i++)
            {
                copyPath = Path.Combine(folder, $"{Path.GetFileNameWithoutExtension(filePath)}_{stamp}_{i}{Path.GetExtension(filePath)}");
            }
            File.Copy(filePath, copyPath);
            return copyPath;
        }
    }
}
