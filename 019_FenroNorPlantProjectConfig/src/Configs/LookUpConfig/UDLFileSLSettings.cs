/*
 * Keeps the path of a data-link file and of the data source file that link points to, and watches
 * the data source file for changes. Setting FileNameInternal stores the path and calls the base
 * SetFileWatcher. It then reads the link through UdlHelper to set DataSourceFileNameInternal,
 * whose setter attaches this instance to a watcher for that path. Watchers live in two static
 * dictionaries shared by every instance, so instances on the same file share one watcher. A change
 * event sets IsDataSourceFileChanged and mutes this instance's handler until a timer of
 * WaitTimerInterval re-attaches it.
 */
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.PlantProjectConfig.Utilities;
using log4net;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    [Serializable]
    public abstract class UDLFileSLSettings : FileSLSettings
    {
        private string _fileNameInternalPrevious;
        private string _fileNameInternal;
        private string _dataSourceFileNameInternalPrevious;
        private string _dataSourceFileNameInternal;
        /// <summary>
        /// Keyed by the exact path string with the default case-sensitive comparer, so two
        /// spellings of one path that differ only in case get separate watchers.
        /// </summary>
        private static Dictionary<string, FileSystemWatcher> _dataSourceFileSystemWatcherDict;
        /// <summary>
        /// Reference count per shared watcher. Example: two instances on one file give a count of
        /// 2; detaching one leaves 1 and keeps the watcher, and detaching the second disposes it.
        /// </summary>
        private static Dictionary<FileSystemWatcher, int> _dataSourceFileSystemWatcherCount;
        private FileSystemWatcher _dataSourceFileSystemWatcher;
        private bool _isDataSourceFileChanged;

        private static ILog Log => LogHelper.Log();

        public UDLFileSLSettings() : base(true) { }

        /// <summary>
        /// XmlSerializer writes and reads this form, converted through PathVariablesUtilities in
        /// both directions, while the internal paths are XmlIgnore. Assigning FileName during
        /// deserialization therefore runs the full FileNameInternal setter with its watcher setup.
        /// </summary>
        public string FileName
        {
            get => PathVariablesUtilities.GetProjectDirectoryWithFormula(FileNameInternal);
            set => FileNameInternal = PathVariablesUtilities.GetProjectDirectoryFromFormula(value);
        }

        [System.Xml.Serialization.XmlIgnore]
        public string FileNameInternal
        {
            get { return _fileNameInternal; }
            set
            {
                // The old value is captured before overwriting so SetFileWatcher receives both
                // paths. UpdateDataSource runs afterwards, so the data source watcher always
                // follows the current link file.
                _fileNameInternalPrevious = _fileNameInternal;
                _fileNameInternal = value;
                this.SetFileWatcher(_fileNameInternal, _fileNameInternalPrevious);
                this.UpdateDataSource(_fileNameInternal);
            }
        }

        /// <summary>
        /// A null or empty link path clears the data source path. The setter then detaches the
        /// data source watcher.
        /// </summary>
        private void UpdateDataSource(string fileNameInternal)
        {
            if (!string.IsNullOrEmpty(fileNameInternal))
            {
                // A new UdlHelper is built on every assignment of FileNameInternal, resolved with
                // the shared PathVariables.
                var udlHelper = new UdlHelper(fileNameInternal, PathVariablesUtilities.PathVariables);
                this.DataSourceFileNameInternal = udlHelper.FullDataSourcePath;
            }
            else
            {
                this.DataSourceFileNameInternal = null;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string DataSourceFileNameInternal
        {
            get { return _dataSourceFileNameInternal; }
            set
            {
                _dataSourceFileNameInternalPrevious = _dataSourceFileNameInternal;
                _dataSourceFileNameInternal = value;
                // only re-check if _dataSourceFileNameInternal is cleared or is fully qualified path
                if (string.IsNullOrEmpty(_dataSourceFileNameInternal) || (!string.IsNullOrWhiteSpace(_dataSourceFileNameInternal) && Path.IsPathRooted(_dataSourceFileNameInternal)))
                {
                    // A relative value such as data.mdb is still stored but skips this call, so
                    // the watcher for the previous rooted path stays attached.
                    this.SetDataSourceFileWatcher(_dataSourceFileNameInternal, _dataSourceFileNameInternalPrevious);
                }
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsDataSourceFileChanged
        {
            get { return _isDataSourceFileChanged; }
            set { _isDataSourceFileChanged = value; }
        }

        private void SetDataSourceFileWatcher(string dataSourceFileNameNew, string dataSourceFileNamePrevious)
        {
            // The comparison ignores case under the current culture, so assigning the same path in
            // different case leaves the current watcher untouched.
            if (!string.IsNullOrEmpty(dataSourceFileNameNew) && !dataSourceFileNameNew.Equals(dataSourceFileNamePrevious, StringComparison.CurrentCultureIgnoreCase))
            {
                if (_dataSourceFileSystemWatcher != null)
                {
                    DetachDataSourceFileWatcher();
                }
                if (_dataSourceFileSystemWatcherDict == null)
                {
                    _dataSourceFileSystemWatcherDict = new Dictionary<string, FileSystemWatcher>();
                }
                // create filesystemwatcher if needed
                if (_dataSourceFileSystemWatcherDict.ContainsKey(dataSourceFileNameNew))
                {
                    _dataSourceFileSystemWatcher = _dataSourceFileSystemWatcherDict[dataSourceFileNameNew];
                    // Removing before adding avoids a second subscription when this instance's
                    // handler is already attached. Each instance sharing a watcher subscribes its
                    // own delegate, so one change notifies all of them.
                    _dataSourceFileSystemWatcher.Changed -= OnDataSourceChanged;
                    _dataSourceFileSystemWatcher.Changed += OnDataSourceChanged;
                }
                else
                {
                    // Watches only the one file name inside its directory. EnableRaisingEvents is
                    // set after the handler is attached, so no event arrives before subscription.
                    _dataSourceFileSystemWatcher = new FileSystemWatcher
                    {
                        Path = Path.GetDirectoryName(dataSourceFileNameNew),
                        Filter = Path.GetFileName(dataSourceFileNameNew),
                        NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite
                    };
                    _dataSourceFileSystemWatcher.Changed -= OnDataSourceChanged;
                    _dataSourceFileSystemWatcher.Changed += OnDataSourceChanged;
                    _dataSourceFileSystemWatcher.EnableRaisingEvents = true;
                    _dataSourceFileSystemWatcherDict[dataSourceFileNameNew] = _dataSourceFileSystemWatcher;
                }
                // Created here lazily, which also ensures the count dictionary exists in the
                // clearing branch below, because a watcher is only held after passing this point.
                if (_dataSourceFileSystemWatcherCount == null)
                {
                    _dataSourceFileSystemWatcherCount = new Dictionary<FileSystemWatcher, int>();
                }
                if (_dataSourceFileSystemWatcherCount.ContainsKey(_dataSourceFileSystemWatcher))
                {
                    _dataSourceFileSystemWatcherCount[_dataSourceFileSystemWatcher]++;
                }
                else
                {
                    _dataSourceFileSystemWatcherCount[_dataSourceFileSystemWatcher] = 1;
                }
            }
            else if (string.IsNullOrEmpty(dataSourceFileNameNew) && _dataSourceFileSystemWatcher != null)
            {
                // Detach watcher
                _dataSourceFileSystemWatcher.Changed -= OnDataSourceChanged;
                // This branch only unsubscribes and lowers the count. The watcher stays in the
                // path dictionary and is not disposed, so a later request for the same path picks
                // it up again.
                if (_dataSourceFileSystemWatcherCount.ContainsKey(_dataSourceFileSystemWatcher))
                {
                    _dataSourceFileSystemWatcherCount[_dataSourceFileSystemWatcher]--;
                    if (_dataSourceFileSystemWatcherCount[_dataSourceFileSystemWatcher] <= 0)
                    {
                        _dataSourceFileSystemWatcherCount.Remove(_dataSourceFileSystemWatcher);
                    }
                }
                _dataSourceFileSystemWatcher = null;
            }
        }

        private void DetachDataSourceFileWatcher()
        {
            var watcher = _dataSourceFileSystemWatcher;
            watcher.Changed -= OnDataSourceChanged;
            if (_dataSourceFileSystemWatcherCount != null && _dataSourceFileSystemWatcherCount.ContainsKey(watcher))
            {
                _dataSourceFileSystemWatcherCount[watcher]--;
                if (_dataSourceFileSystemWatcherCount[watcher] <= 0)
                {
                    _dataSourceFileSystemWatcherCount.Remove(watcher);
                    // Keys are collected first because removing entries while enumerating the
                    // dictionary throws InvalidOperationException.
                    var keys = new List<string>();
                    foreach (var pair in _dataSourceFileSystemWatcherDict)
                    {
                        if (pair.Value == watcher)
                        {
                            keys.Add(pair.Key);
                        }
                    }
                    foreach (var key in keys)
                    {
                        _dataSourceFileSystemWatcherDict.Remove(key);
                    }
                    watcher.Dispose();
                }
            }
            _dataSourceFileSystemWatcher = null;
        }

        /// <summary>
        /// Handles a change of the data source file
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        public void OnDataSourceChanged(object source, FileSystemEventArgs e)
        {
            // The flag stays true until something resets it. While it is set, CompareBaseDefition
            // in UDLSLSettings reports the settings as equal.
            IsDataSourceFileChanged = true;
            // A single save commonly raises several Changed events. Removing the handler mutes
            // this instance for the wait, while the watcher keeps running for other instances
            // sharing it.
            _dataSourceFileSystemWatcher.Changed -= OnDataSourceChanged;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, and AutoReset defaults
            // to true, so the elapsed handler stops it to get a single tick.
            var aTimer = new System.Timers.Timer
            {
                Interval = WaitTimerInterval // wait for server to release file
            };
            // Hook up the Elapsed event for the timer.
            aTimer.Elapsed += OnDataSourceChanged_Timer_Elapsed;
            aTimer.Start();
        }

        /// <summary>
        /// Re-attaches the change handler after the wait time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDataSourceChanged_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            var aTimer = (System.Timers.Timer)sender;
            aTimer.Stop();
            // Re-attaches to whichever watcher the field holds at this moment, which can differ
            // from the one that raised the event if the path changed during the wait.
            _dataSourceFileSystemWatcher.Changed += OnDataSourceChanged;
        }
    }
}
