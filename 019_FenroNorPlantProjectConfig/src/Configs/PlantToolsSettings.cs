/*
 * Holds the plant tools settings kept in a shared XML file under the common application data
 * folder, and keeps one live instance in step with that file. Instance lazily creates a default
 * object, and Load reads the file, takes a save copy for change detection and, unless reloading,
 * makes the result the singleton. Save writes only when the object differs from its save copy, and
 * it pauses the shared static file watcher while writing. External writes reach OnModified, which
 * waits 500 ms, rereads the file, copies it into SettingsManager's settings and raises the static
 * ConnectionSettingsChanged event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Timers;
using FenroNor.PlantProjectConfig.Utilities;
using System.Xml.Serialization;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.PlantToolsAllModule;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs
{
    public class PlantToolsSettings : BaseSettingsRaw
    {
        #region Variables/Properties
        /// <summary>
        /// Copied into SettingsVersion on construction, on every Save and onto each save copy.
        /// </summary>
        public static readonly int _settingsVersion = 1;
        /// <summary>
        /// Identifies these settings to LockUtilities, together with the inherited file name.
        /// </summary>
        public static readonly Guid SettingsId = new Guid("ebae5c36-7f2f-497e-bd6c-1ba5c3221918");

        public static readonly string ApplicationPlantToolsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
            "FenroNor", "PlantTools");

        /// <summary>
        /// Static path used by Load, Save and the watcher. It hides the inherited FileName, which
        /// LockUtilities reads instead.
        /// </summary>
        static readonly string FileName = Path.Combine(ApplicationPlantToolsFolder, "PlantTools.xml");

        static ILog Log => LogHelper.Log();

        /// <summary>
        /// Backing field of Instance; Load without reload replaces it.
        /// </summary>
        static PlantToolsSettings _instance = null;
        /// <summary>
        /// True only while Load runs; the finally block resets it even when reading throws.
        /// </summary>
        static bool IsLoading { get; set; } = false;


        #region connection settings
        /// <summary>
        /// Static, so subscribers hear changes raised by every instance, including clones and save
        /// copies filled through AssignFrom.
        /// </summary>
        public static event EventHandler ConnectionSettingsChanged;
        ConnectionSettings _connectionSettings = new ConnectionSettings();

        #endregion

        #region Updater               
        public bool AutomaticUpdateCheck { get; set; } = true;

        #endregion
        #endregion

        #region Create/Singleton
        /// <summary>
        /// Every construction, including each Clone and save copy, disposes the shared watcher and
        /// creates a new one bound to this instance.
        /// </summary>
        public PlantToolsSettings()
        {
            SettingsVersion = _settingsVersion;
            FileWatcherStart();
        }

        public static PlantToolsSettings Instance
        {
            get
            {
                // Before Load has run, this yields defaults with no save copy, so IsLoaded is
                // false.
                if (_instance == null)
                {
                    _instance = new PlantToolsSettings();
                }
                return _instance;
            }
            internal set { _instance = value; }
        }
        #endregion


        #region General Properties
        #region PlantToolsSettings Variable

        #region Connection Settings
        public ConnectionSettings ConnectionSettings
        {
            get
            {
                return _connectionSettings;
            }
            set
            {
                // Compared with ConnectionSettings' != operator, so assigning an equal value
                // raises nothing.
                if (_connectionSettings != value)
                {
                    _connectionSettings = value;
                    RaiseSettingsChangedEvents();
                }
            }
        }
        #endregion


        #region Load state

        [XmlIgnore]
        public bool IsLoaded
        {
            // Load sets this through MakeSaveCopy when the file exists and clears it when the file
            // is missing.
            get { return SaveCopy != null; }
        }
        #endregion

        #endregion
        #endregion


        #region Methods
        #region Validation

        public bool HasChanges()
        {
            // With no save copy, Equals(null) is false, so HasChanges reports true until
            // MakeSaveCopy or Load has run.
            bool isChanged = !this.Equals(SaveCopy);
            return !isChanged ? AreTablesMissing() : isChanged;
        }

        public bool AreTablesMissing()
        {
            return false;
        }

        public bool HasErrors()
        {
            return false;
        }

        public void MakeSaveCopy()
        {
            // Clone(true) builds a new instance, which restarts the shared watcher, and passes
            // true down to ConnectionSettings.Clone.
            SaveCopy = Clone(true);
            SaveCopy.SettingsVersion = SettingsVersion;
        }

        public bool IsValid()
        {
            return true;
        }
        #endregion


        #region copy/assign/merge
        public PlantToolsSettings Clone(bool makeSaveCopy = false)
        {
            var tmp = new PlantToolsSettings();

            tmp.AssignFrom(this, makeSaveCopy);
            return tmp;
        }

        /// <summary>
        /// Copies both properties. Assigning ConnectionSettings goes through its setter and can
        /// raise ConnectionSettingsChanged, and a null source value becomes null here. Exceptions
        /// are logged and swallowed, so a failure can leave AutomaticUpdateCheck copied but
        /// ConnectionSettings unchanged.
        /// </summary>
        public void AssignFrom(PlantToolsSettings src, bool makeSaveCopy = false)
        {
            try
            {
                AutomaticUpdateCheck = src.AutomaticUpdateCheck;
                ConnectionSettings = src.ConnectionSettings?.Clone(makeSaveCopy);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }
        #endregion


        #region core
        /// <summary>
        /// Reports HasChanges. prjDbChanges keeps its incoming value because dbChange is false.
        /// </summary>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            bool retVal = HasChanges();

            bool dbChange = false;
            prjDbChanges = prjDbChanges || dbChange;

            return retVal;
        }

        public bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles)
        {
            return false;
        }
        #endregion
        #endregion


        #region Operators
        public bool Compare(PlantToolsSettings second)
        {
            // The cast to object keeps this null test from calling the overloaded == operator,
            // which would call back into Equals and Compare.
            if ((object)second == null)
            {
                return false;
            }

            return this.AutomaticUpdateCheck == second.AutomaticUpdateCheck &&
                   this.ConnectionSettings == second.ConnectionSettings;
        }

        /// <summary>
        /// Backs the == and != operators, and two nulls count as equal. Non-null arguments are cast
        /// without a type check, so any other type throws InvalidCastException.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null)
            {
                return false;
            }

            if (second == null)
            {
                return false;
            }

            return ((PlantToolsSettings)first).Compare((PlantToolsSettings)second);
        }

        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return second is PlantToolsSettings && this.Compare((PlantToolsSettings)second);
        }

        public static bool operator ==(PlantToolsSettings first, PlantToolsSettings second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(PlantToolsSettings first, PlantToolsSettings second)
        {
            return !Equals(first, second);
        }

        public override int GetHashCode()
        {
            // Worked example: 7 * 3 = 21. With AutomaticUpdateCheck true (hash 1) this gives (21 ^
            // 1) * 3 = 60, and with false it gives (21 ^ 0) * 3 = 63. The result is then XORed
            // with the ConnectionSettings hash, or with 0 when that is null.
            int result = unchecked(7 * 3);

            result = (result ^ this.AutomaticUpdateCheck.GetHashCode()) * 3;

            result = result ^ (this.ConnectionSettings != null ? this.ConnectionSettings.GetHashCode() : 0);

            return result;
        }
        #endregion


        #region Private Methods
        // File
        [XmlIgnore]
        public PlantToolsSettings SaveCopy { get; set; }


        /// <summary>
        /// With reload true, the result is neither made the singleton nor given the watcher;
        /// OnModified rereads the file this way. When the file is missing, this object is returned
        /// with its save copy cleared.
        /// </summary>
        public PlantToolsSettings Load(bool reload = false)
        {
            PlantToolsSettings retVal = null;

            try
            {
                IsLoading = true;
                if (File.Exists(FileName))
                {
                    retVal = FromXmlFile<PlantToolsSettings>(FileName);
                    retVal.MakeSaveCopy();
                    if (!reload)
                    {
                        retVal.FileWatcherStart();
                    }
                }
                else
                {
                    SaveCopy = null;
                    retVal = this;
                }

                if (!reload)
                {
                    _instance = retVal;
                }
                return retVal;
            }
            finally
            {
                IsLoading=false;
            }
        }

        public void Save()
        {
            SettingsVersion = _settingsVersion;
            // The != operator compares field values against the save copy, so an unchanged object
            // is not written. A null save copy counts as changed.
            if (this != SaveCopy)
            {
                // Marks the write as this object's own, so a watcher event that still arrives is
                // not reloaded.
                _isThisModified = true;
                // The watcher is disposed for the duration of the write and recreated afterwards.
                FileWatcherStop();
                try
                {
                    ToXmlFileInternal(this, FileName, false);
                    MakeSaveCopy();
                }
                catch (Exception ex)
                {
                    Log.Error("[Save] - ex", ex);
                    throw;
                }
                FileWatcherStart();
                _isThisModified = false;
            }
        }

        /// <summary>
        /// Shared by all instances. Its handler is bound to whichever instance last started it.
        /// </summary>
        private static FileSystemWatcher _fileWatcher = null;
        private static bool _isModifyInProgress = false;
        private static bool _isThisModified = false;
        /// <summary>
        /// Milliseconds OnModified waits, so that a burst of change events from one write causes a
        /// single reload.
        /// </summary>
        private const double BufferDelay = 500;

        private void FileWatcherStart()
        {
            // Stop disposes any existing watcher, so the null check below always holds and a fresh
            // watcher is built.
            FileWatcherStop();

            if (_fileWatcher == null)
            {
                var dir = Path.GetDirectoryName(FileName);
                _fileWatcher = new FileSystemWatcher(dir)
                {
                    NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite
                };
                _fileWatcher.Changed += OnModified;
                _fileWatcher.Created += OnModified;
                _fileWatcher.Filter = Path.GetFileName(FileName);
                _fileWatcher.IncludeSubdirectories = false;
                _fileWatcher.EnableRaisingEvents = true;
            }
        }

        private void FileWatcherStop()
        {
            if (_fileWatcher == null)
            {
                return;
            }
            if (_fileWatcher != null)
            {
                _fileWatcher.Dispose();
                _fileWatcher = null;
            }
        }

        private void OnModified(object sender, FileSystemEventArgs e)
        {
            // Further events are dropped while a reload is pending.
            if (_isModifyInProgress)
            {
                return;
            }

            _isModifyInProgress = true;

            // One-shot System.Timers.Timer. With no synchronizing object, its Elapsed handler runs
            // on a thread pool thread, not the caller's.
            Timer timer = new Timer(BufferDelay) { AutoReset = false };
            timer.Elapsed += (object elpasedSender,ElapsedEventArgs elapsedArgs) =>
            {
                try
                {
                    if (!_isThisModified)
                    {
                        var loadSettings = Load(true);

                        // Copies values into the manager's existing settings object instead of
                        // replacing it, so holders of that reference see the update.
                        SettingsManager.Instance.PlantToolsSettings.AssignFrom(loadSettings);
                        SettingsManager.Instance.PlantToolsSettings.RaiseSettingsChangedEvents();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[OnModified] - ex", ex);
                }
                finally
                {
                    // Clearing both flags here lets the next change event schedule a reload again.
                    _isModifyInProgress = false;
                    _isThisModified = false;
                }
            };
            timer.Start();
        }

        // Locking

        [XmlIgnore]
        public LockUtilities LockUtilities
        {
            get
            {
                if (_lockUtilities == null)
                {
                    // Built once from SettingsId and the inherited base.FileName, not from the
                    // static FileName above.
                    _lockUtilities = new LockUtilities(SettingsId, base.FileName);
                }
                return _lockUtilities;
            }
        }
        private LockUtilities _lockUtilities;

        public void SetLock()
        {
            LockUtilities.SetLock();
        }

        public void ReleaseLock()
        {
            LockUtilities.ReleaseLock();
        }

        public LockInfo HasLock()
        {
            return LockUtilities.HasLock();
        }

        public void RaiseSettingsChangedEvents()
        {
            ConnectionSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Throttles per tool name with a 2000 ms window. A name never seen compares against
        /// DateTime.MinValue and returns true. Example: a true result at t records t; a call at t +
        /// 1500 ms returns false and keeps t; a call at t + 2100 ms returns true and records the
        /// new time.
        /// </summary>
        public static bool IsConnectionUpdateNeeded(string plantToolName)
        {
            DateTime timeLastChange = DateTime.MinValue;
            var timeNow = DateTime.UtcNow;

            if (AllModuleSettings.LastTimeConnectionSettingsChanged.ContainsKey(plantToolName))
            {
                timeLastChange = AllModuleSettings.LastTimeConnectionSettingsChanged[plantToolName];

            }

            if ((timeNow - timeLastChange).TotalMilliseconds < SinceLastConnectionSettingsChangedMax)
            {
                return false;
            }
            
            AllModuleSettings.LastTimeConnectionSettingsChanged[plantToolName] = timeNow;

            return true;
        }

        /// <summary>
        /// Restarts the 2000 ms window for this tool name, so IsConnectionUpdateNeeded returns
        /// false for the next two seconds.
        /// </summary>
        public static void TouchConnectionUpdateNeeded(string plantToolName, bool isUpdateInit)
        {
            var timeNow = DateTime.UtcNow;
            AllModuleSettings.LastTimeConnectionSettingsChanged[plantToolName] = timeNow;
        }

        static readonly double SinceLastConnectionSettingsChangedMax = 2000;

        #endregion
    }
}
