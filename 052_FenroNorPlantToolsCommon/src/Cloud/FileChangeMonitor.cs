using System;
using System.IO;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// Watches one file, or one folder with its subfolders, and calls back when it changes (e.g.
    /// when another user's settings arrive from the server). <see cref="Enabled"/> is switched
    /// off while the program itself writes such files; the callbacks check it.
    /// </summary>
    public sealed class FileChangeMonitor
    {
        #region Fields

        private static ILog Log => LogHelper.Log();

        private readonly FileSystemWatcher _watcher;
        private readonly Action _callback;

        #endregion

        #region Constructors

        private FileChangeMonitor(string folder, string filter, bool includeSubdirectories, Action callback)
        {
            _callback = callback;
            _watcher = new FileSystemWatcher(folder, filter)
            {
                IncludeSubdirectories = includeSubdirectories,
                NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Size,
            };
            _watcher.Changed += OnChanged;
            _watcher.Created += OnChanged;
            _watcher.Deleted += OnChanged;
            _watcher.Renamed += OnChanged;
            _watcher.EnableRaisingEvents = true;
        }

        #endregion

        #region Properties

        /// <summary>False while the program changes watched files itself.</summary>
        public static bool Enabled { get; set; } = true;

        #endregion

        #region Public methods

        /// <summary>Watches one file.</summary>
        public static FileChangeMonitor MonitorFile(string filePath, Action callback)
        {
            string fullPath = Path.GetFullPath(filePath);
            return new FileChangeMonitor(Path.GetDirectoryName(fullPath), Path.GetFileName(fullPath), false, callback);
        }

        /// <summary>Watches a folder and its subfolders.</summary>
        public static FileChangeMonitor MonitorFolder(string folderPath, Action callback)
        {
            return new FileChangeMonitor(Path.GetFullPath(folderPath), "*", true, callback);
        }

        /// <summary>Stops watching.</summary>
        public void Stop()
        {
            _watcher.EnableRaisingEvents = false;
            _watcher.Dispose();
        }

        #endregion

        #region Private methods

        private void OnChanged(object sender, FileSystemEventArgs e)
        {
            Log.Debug($"File change <{e.ChangeType}> of <{e.FullPath}>");
            try
            {
                _callback?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error("File change handling failed", ex);
            }
        }

        #endregion
    }
}
