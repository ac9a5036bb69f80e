using System.IO;
using Microsoft.VisualBasic.FileIO;
using SearchOption = System.IO.SearchOption;

namespace FenroNor.PlantReporter
{
    /// <summary>Deletes files by moving them to the recycle bin, so the user can get them back.</summary>
    internal static class DeleteToRecycleBinExtension
    {
        /// <summary>
        /// Moves the files that match <paramref name="filePathPattern"/> (a folder and a file name
        /// pattern, e.g. "C:\Reports\Report1.*") to the recycle bin; a missing folder deletes nothing.
        /// </summary>
        public static void FileRecycle(string filePathPattern, SearchOption searchOption)
        {
            string folder = Path.GetDirectoryName(filePathPattern);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }

            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(filePathPattern), searchOption))
            {
                FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
            }
        }
    }
}
