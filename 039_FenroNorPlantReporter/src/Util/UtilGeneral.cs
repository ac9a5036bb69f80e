using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Threading;
using System.Windows.Forms;

namespace FenroNor.PlantReporter.Util
{
    public static class UtilGeneral
    {
        /// <summary>
        /// Shared by all three dialogs and written only when a caller asks to remember. It starts
        /// as null, which Directory.Exists treats as a missing folder.
        /// </summary>
        private static string _lastInitialDirectory;

        /// <summary>
        /// Order of preference: the remembered folder (only when requested), then
        /// currentInitialDir, then the remembered folder, then the Desktop. For example, with a
        /// missing currentInitialDir and a remembered C:\out, the result is C:\out.
        /// </summary>
        private static string GetInitialDirectory(string currentInitialDir, bool usePreviousInitialDir)
        {
            if (usePreviousInitialDir && Directory.Exists(_lastInitialDirectory))
            {
                return _lastInitialDirectory;
            }

            if (Directory.Exists(currentInitialDir))
            {
                return currentInitialDir;
            }

            // Reached only when currentInitialDir is missing, so the remembered folder is used
            // even when usePreviousInitialDir is false.
            if (Directory.Exists(_lastInitialDirectory))
            {
                return _lastInitialDirectory;
            }

            // Final fallback, so callers never get a folder that was missing at the time of the
            // check.
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        /// <summary>
        /// Opens a FolderBrowserDialog and returns the selected path.
        /// </summary>
        /// <param name="dialogDescription">The written description shown in the dialog.</param>
        /// <param name="initialDir">The initial directory. If directory does not exist, <see cref="_lastInitialDirectory"/> is used instead.</param>
        /// <param name="rememberSelectedDir">whether to remember selected directory</param>
        /// <param name="usePreviousInitialDir">whether to use remembered initial directory as the initial directory instead of <paramref name="initialDir"/></param>
        /// <returns>The selected path or null if canceled.</returns>
        public static string DialogBrowseFolder(string dialogDescription, string initialDir, bool rememberSelectedDir, bool usePreviousInitialDir)
        {
            var folderDialog = new FolderBrowserDialog();

            if (!string.IsNullOrEmpty(dialogDescription))
            {
                folderDialog.Description = dialogDescription;
            }

            folderDialog.SelectedPath = GetInitialDirectory(initialDir, usePreviousInitialDir);

            // Cancelling leaves _lastInitialDirectory unchanged and returns null.
            if (folderDialog.ShowDialog() == DialogResult.OK)
            {
                if (rememberSelectedDir)
                {
                    _lastInitialDirectory = folderDialog.SelectedPath;
                }
                return folderDialog.SelectedPath;
            }
            return null;
        }

        /// <summary>
        /// Opens a SaveFileDialog and returns the selected path. CheckFileExists is turned off.
        /// </summary>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="filter">Filter text in the dialog.</param>
        /// <param name="initialDir">The initial directory. If directory does not exist, <see cref="_lastInitialDirectory"/> is used instead.</param>
        /// <param name="rememberSelectedDir">whether to remember selected directory</param>
        /// <param name="usePreviousInitialDir">whether to use remembered initial directory as the initial directory instead of <paramref name="initialDir"/></param>
        /// <returns>the selected filepath or null if canceled</returns>
        public static string DialogSaveFile(string title, string filter, string initialDir, bool rememberSelectedDir, bool usePreviousInitialDir)
        {
            // RestoreDirectory puts the process current directory back after the dialog closes.
            // The last folder is kept only through _lastInitialDirectory.
            var dialog = new SaveFileDialog
            {
                InitialDirectory = GetInitialDirectory(initialDir, usePreviousInitialDir),
                Title = title,
                Filter = filter,
                CheckFileExists = false,
                RestoreDirectory = true
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (rememberSelectedDir)
                {
                    // Only the folder part is remembered: C:\out\report.xlsx gives C:\out.
                    _lastInitialDirectory = ExtractDirectoryPath(dialog.FileName);
                }
                return dialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Opens an OpenFileDialog and returns the selected browsed file path.
        /// </summary>
        /// <param name="title">Title of the dialog.</param>
        /// <param name="filter">Filter text in the dialog.</param>
        /// <param name="initialDir">The initial directory. If directory does not exist, <see cref="_lastInitialDirectory"/> is used instead.</param>
        /// <param name="rememberSelectedDir">whether to remember selected directory</param>
        /// <param name="usePreviousInitialDir">whether to use remembered initial directory as the initial directory instead of <paramref name="initialDir"/></param>
        /// <returns>the selected file path or null if canceled</returns>
        public static string DialogBrowseSingleFile(string title, string filter, string initialDir, bool rememberSelectedDir, bool usePreviousInitialDir)
        {
            var dialog = new OpenFileDialog
            {
                InitialDirectory = GetInitialDirectory(initialDir, usePreviousInitialDir),
                Title = title,
                Filter = filter,
                Multiselect = false,
                RestoreDirectory = true
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (rememberSelectedDir)
                {
                    _lastInitialDirectory = ExtractDirectoryPath(dialog.FileName);
                }
                return dialog.FileName;
            }
            return null;
        }

        /// <summary>
        /// Determines whether name is a valid file name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified name is a valid file name; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidFileName(string name)
        {
            // Whitespace-only names are rejected. Path separators count as invalid file name
            // characters, so a name with a folder part fails.
            if (string.IsNullOrWhiteSpace(name) ||
                name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Basic verification of a path.
        /// </summary>
        /// <param name="path">The path.</param>
        public static bool IsValidPath(string path)
        {
            // Null is rejected here because the Path calls below would throw on it.
            if (path == null)
            {
                return false;
            }

            try
            {
                // Only rootedness is checked. The path does not have to exist.
                if (!Path.IsPathRooted(path))
                {
                    return false;
                }

                if (string.IsNullOrEmpty(Path.GetPathRoot(path)))
                {
                    return false;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets all files in a directory and puts them into a list. File names are stripped of extension. "directory"IsValidPath. "fileExtension" can't be null or empty.
        /// </summary>
        /// <param name="directory">The directory to get the files from.</param>
        /// <param name="fileExtension">The extension of the files to get. Can't be null or empty string.</param>
        /// <param name="keepExtensionInName">whether to include the file extension in the returned file names</param>
        /// <returns>A list of files from the directory, ordered by the file name (ordinal). Empty list if directory cant be found or it has no files.</returns>
        public static List<string> GetFilesInDirectory(string directory, string fileExtension, bool keepExtensionInName)
        {
            var retVal = new List<string>();

            // An empty extension returns an empty list without touching the directory.
            if (string.IsNullOrEmpty(fileExtension))
            {
                return retVal; // return empty list, to show nothing is wrong with the directory, but its just empty
            }
            if (Directory.Exists(directory))
            {
                DirectoryInfo dirInfo;

                try
                {
                    dirInfo = new DirectoryInfo(directory);
                }
                catch (SecurityException)
                {
                    return retVal;
                }

                // ".xml" gives the pattern "*.xml". Windows also matches longer extensions for a
                // three-letter pattern, so "*.xls" returns .xlsx files as well.
                FileInfo[] fileInfos = dirInfo.GetFiles("*" + fileExtension);

                if (keepExtensionInName)
                {
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        retVal.Add(fileInfo.Name);
                    }
                }
                else
                {
                    foreach (FileInfo fileInfo in fileInfos)
                    {
                        // Only the last extension is removed: "a.b.xml" becomes "a.b".
                        retVal.Add(Path.GetFileNameWithoutExtension(fileInfo.Name));
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Opens path through the shell and blocks the calling thread until the process exits or
        /// the token is cancelled. Returns null on exit, on cancel or when no new process was
        /// started, otherwise the exception message.
        /// </summary>
        public static string StartProcess(string path, CancellationToken token)
        {
            var Pro = new Process();
            try
            {
                Pro.StartInfo.FileName = path;
                if (!Pro.Start())
                {
                    return null;
                }
                Thread.Sleep(100);
                while (!Pro.HasExited)
                {
                    // Cancellation is checked once per 100 ms wait, so a cancel can take about
                    // that long to kill the process.
                    Thread.Sleep(100);

                    if (token.IsCancellationRequested)
                    {
                        Pro.Kill();
                        break;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
            finally
            {
                // Close releases the process handle. It does not end the started process.
                Pro.Close();
            }
        }

        /// <summary>
        /// Extracts the file name from file path and returns (without extension). Returns null if file path is invalid.
        /// </summary>
        /// <param name="fullFilePath"> The full file path. </param>
        /// <returns>null if file path is invalid.</returns>
        public static string ExtractFileName(string fullFilePath)
        {
            try
            {
                // On .NET Framework invalid path characters throw ArgumentException, which becomes
                // null here.
                return Path.GetFileNameWithoutExtension(fullFilePath);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Extracts the directory path from file path and returns it. Returns null if file path is invalid.
        /// </summary>
        /// <param name="fullFilePath"> The full file path. </param>
        /// <returns>null if file path is invalid.</returns>
        public static string ExtractDirectoryPath(string fullFilePath)
        {
            try
            {
                // Splits at the last platform separator only: C:\a\b.txt gives C:\a. Without a
                // separator, LastIndexOf returns -1 and Substring throws. That case and a null
                // input both return null.
                return fullFilePath.Substring(0, fullFilePath.LastIndexOf(Path.DirectorySeparatorChar));
            }
            catch
            {
                return null;
            }
        }

        public static bool TryDeleteFile(string filePath)
        {
            try
            {
                // File.Delete does not throw for a file that does not exist, so a missing file
                // also gives true.
                File.Delete(filePath);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
