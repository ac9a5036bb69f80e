/*
 * Holds a user's pending P&ID and 3D object changes, saves them as XML and guards the backing file
 * while it is open. FromXmlFile checks the file's Version element and opens the file with a stream
 * that blocks writers. It then deserializes under either the DataCacheEx root or the default root,
 * writes a locking-info file and stamps every property change with the current user. The loaded
 * instance keeps the stream and locking-info file until Dispose or a new AssociatedFileName
 * releases them. Merge folds in another cache's changes by timestamp, and Clone builds a copy that
 * owns neither.
 */
using System;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.DataCacheLibrary
{
    public class DataCache : IDisposable
    {
        /// <summary>
        /// Files from CurrentCachePath are named with this prefix, an underscore, the current user
        /// and the .dcf extension.
        /// </summary>
        public const string NamePrefix = "PDMDataCache";
        /// <summary>
        /// Root element name tried first when deserializing; a file without it is read again under
        /// the type's default root.
        /// </summary>
        private const string DataCacheEx = "DataCacheEx";
        private readonly string _applicationName;

        /// <summary>
        /// Both part-change collections are skipped by XmlSerializer; their contents travel through
        /// PIDChanges and P3DChanges instead.
        /// </summary>
        [XmlIgnore]
        public ProjectPartChanges PIDPartChanges { get; } = new ProjectPartChanges();

        [XmlIgnore]
        public ProjectPartChanges P3DPartChanges { get; } = new ProjectPartChanges();
        /// <summary>
        /// Defaults to the current locking identity; SetUser copies it onto every property change,
        /// and Clone passes it to each cloned entry.
        /// </summary>
        public LockingInfo User { get; set; } = LockingInfo.Current;

        public DataCache()
        {
            Version = 1;
        }

        /// <summary>
        /// Assigns the field directly rather than through AssociatedFileName, so no stream closing
        /// or lock-file deletion runs and AssociatedFileExist stays false.
        /// </summary>
        public DataCache(string fileName, string applicationName) : this()
        {
            _associatedFileName = fileName;
            _applicationName = applicationName;
        }

        public bool HasChanges
        {
            get { return PIDPartChanges.HasChanges || P3DPartChanges.HasChanges; }
        }

        public bool HasUnsavedChanges
        {
            get { return PIDPartChanges.HasUnsavedChanges || P3DPartChanges.HasUnsavedChanges; }
        }

        /// <summary>
        /// Set to true only by FromXmlFile after a successful load, and reset to false whenever
        /// AssociatedFileName is assigned.
        /// </summary>
        public bool AssociatedFileExist { get; private set; }

        public static bool IsPDMExe { get; set; }

        #region Serialize/Deserialize Variables

        /// <summary>
        /// The getter reads the part's UserChanges while the setter, used by deserialization and by
        /// SetUser and Clone, replaces the part's Changes; get and set go to different members.
        /// </summary>
        public SerializableDictionary<int, ObjectDataChange> PIDChanges
        {
            get => PIDPartChanges.UserChanges;
            set => PIDPartChanges.Changes = value;
        }

        public SerializableDictionary<int, ObjectDataChange> P3DChanges
        {
            get => P3DPartChanges.UserChanges;
            set => P3DPartChanges.Changes = value;
        }

        public string ProjectName { get; set; }

        #endregion

        private string _associatedFileName;
        public string AssociatedFileName
        {
            get => _associatedFileName;
            // Assigning a name detaches the instance from any loaded file: the held stream is
            // closed with errors ignored, the locking-info file is removed and AssociatedFileExist
            // becomes false.
            set
            {
                _associatedFileName = value;

                AssociatedFileExist = false;
                try { _fileStream?.Close(); }
                catch (Exception) { }
                finally { _fileStream = null; }

                DeleteLockingFile();
            }
        }

        public int Version { get; set; }

        /// <summary>
        /// For example, directory C:\p and current user U give C:\p\PDMDataCache_U.dcf.
        /// </summary>
        public static string CurrentCachePath(string directoryPath)
        {
            return Path.Combine(directoryPath, NamePrefix + "_" + LockingInfo.Current.User + ".dcf");
        }

        /// <summary>
        /// Failures matched by the catch clauses are rewrapped as DataCacheException with a
        /// resource message; the version check's own exception and other exception types pass
        /// through unchanged.
        /// </summary>
        public static DataCache FromXmlFile(string fullFileName, string applicationName)
        {
            DataCache cache = null;
            FileStream fileStream = null;
            // Computed before the try so the IOException handler can read who holds the lock.
            string locFilePath = DataCacheLock.GetLockFilePath(fullFileName);

            try
            {
                // quick process to check file version
                // so we can create upgrade-able cache file
                using (var fstream = new FileStream(fullFileName, FileMode.Open, FileAccess.Read))
                {
                    var doc = new XmlDocument();
                    doc.Load(fstream);

                    if (doc.HasChildNodes)
                    {
                        foreach (XmlNode node in doc.ChildNodes)
                        {
                            if (node.HasChildNodes)
                            {
                                foreach (XmlNode cNode in node.ChildNodes)
                                {
                                    if (cNode.Name == "Version")
                                    {
                                        // An empty Version or one up to 4 ends the scan of that
                                        // node's children, while a larger value aborts loading; a
                                        // non-numeric value makes int.Parse throw FormatException,
                                        // which passes through the handlers below.
                                        if (String.IsNullOrEmpty(cNode.InnerText) || int.Parse(cNode.InnerText) <= 4)
                                            break;
                                        else
                                            throw new DataCacheException(PlantToolsResources.Msg_UnsupportedVersion);
                                    }
                                }
                            }
                        }
                    }
                }

                // we check file Lock via FileStream below
                fileStream = new FileStream(fullFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);

                // The stream opened just above lets other processes only read, so a second open
                // for writing fails with IOException, which the handler below reports along with
                // the lock holder.
                XmlRootAttribute attRoot = new XmlRootAttribute(DataCacheEx);
                XmlAttributes attrs = new XmlAttributes { XmlRoot = attRoot };
                XmlAttributeOverrides aor = new XmlAttributeOverrides();
                aor.Add(typeof(DataCache), attrs);

                // This serializer first expects a DataCacheEx root element.
                XmlSerializer deserializer = new XmlSerializer(typeof(DataCache), aor);

                try
                {
                    var reader = XmlReader.Create(fileStream, new XmlReaderSettings { IgnoreWhitespace = false });
                    cache = (DataCache)deserializer.Deserialize(reader);
                }
                catch (InvalidOperationException)
                {
                    // A root mismatch surfaces as InvalidOperationException; the stream is rewound
                    // and read again under the type's default root, and a second failure reaches
                    // the outer handler as an invalid cache file.
                    fileStream.Position = 0;
                    var reader = XmlReader.Create(fileStream, new XmlReaderSettings { IgnoreWhitespace = false });
                    deserializer = new XmlSerializer(typeof(DataCache));
                    cache = (DataCache)deserializer.Deserialize(reader);
                }

                // Private fields are set after deserialization because XmlSerializer fills only
                // public members; the cache now owns the stream, so the finally block leaves it
                // open.
                cache._associatedFileName = fullFileName;
                cache._fileStream = fileStream;
                cache.AssociatedFileExist = true;

                // The lock file records the opening application beside the cache file;
                // DeleteLockingFile removes it later.
                var locInfo = LockingInfo.WithApplication(applicationName);
                cache._lockingInfoFileName = locFilePath;
                locInfo.ToXmlFile(cache._lockingInfoFileName);
                // Stamps every loaded property change with this instance's User.
                cache.SetUser();

                return cache;
            }
            catch (InvalidOperationException ioex)
            {
                throw new DataCacheException(PlantToolsResources.Msg_InvalidDataCacheFile, ioex);
            }
            catch (FileNotFoundException fnfex)
            {
                throw new DataCacheException(String.Format(PlantToolsResources.Msg_FileNotFound, fullFileName),
                                             fnfex);
            }
            catch (SecurityException secEx)
            {
                throw new DataCacheException(
                    String.Format(PlantToolsResources.Msg_OpenPermissionRequired, fullFileName), secEx);
            }
            catch (PathTooLongException ptlEx)
            {
                throw new DataCacheException(PlantToolsResources.Msg_PathTooLong, ptlEx);
            }
            catch (DirectoryNotFoundException dnfEx)
            {
                throw new DataCacheException(String.Format(PlantToolsResources.Msg_PathNotFound, fullFileName), dnfEx);
            }
            catch (IOException ioEx)
            {
                string errMsg;

                // When a lock file exists, its user, machine and application are named in the
                // message; otherwise a generic open failure is reported.
                if (File.Exists(locFilePath))
                {
                    var info = LockingInfo.FromXmlFile(locFilePath);
                    errMsg = String.Format(PlantToolsResources.Msg_LockingInfo, new object[]
                                    {
                                        fullFileName,
                                        info.User,
                                        info.MachineName,
                                        info.ApplicationName
                                    });
                    throw new DataCacheException(errMsg, ioEx);
                }
                else
                {
                    errMsg = String.Format(PlantToolsResources.Msg_FailedToOpenFile, fullFileName);
                }

                throw new DataCacheException(errMsg, ioEx);
            }
            catch (UnauthorizedAccessException uaEx)
            {
                throw new DataCacheException(String.Format(PlantToolsResources.Msg_OpenPermissionRequired, fullFileName), uaEx);
            }
            finally
            {
                // Releases the stream only when loading failed before a cache took ownership of
                // it.
                if (fileStream != null && cache == null)
                {
                    fileStream.Dispose();
                }
            }
        }

        /// <summary>
        /// Reads the other cache through its PIDChanges and P3DChanges views and folds them into
        /// this cache's full Changes dictionaries.
        /// </summary>
        public void Merge(DataCache additional)
        {
            MergeChanges(PIDPartChanges.Changes, additional.PIDChanges);
            MergeChanges(P3DPartChanges.Changes, additional.P3DChanges);
        }

        public DataCache Clone()
        {
            return Clone(this, User);
        }

        public void ResetUnsavedChangesFlag()
        {
            PIDPartChanges.HasUnsavedChanges = false;
            P3DPartChanges.HasUnsavedChanges = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Entries are read from this instance and cloned for forUser, while source supplies only
        /// the unsaved flags; AssociatedFileName goes through its setter and neither the stream nor
        /// the lock path is copied, so the copy holds no file.
        /// </summary>
        private DataCache Clone(DataCache source, LockingInfo forUser = null)
        {
            var cache = new DataCache
            {
                ProjectName = ProjectName,
                AssociatedFileName = AssociatedFileName,
                Version = Version,
                User = User
            };

            var newDictionary = new SerializableDictionary<int, ObjectDataChange>();
            foreach (var objPair in PIDChanges)
            {
                newDictionary.Add(objPair.Key, objPair.Value.Clone(forUser));
            }
            cache.PIDChanges = newDictionary;

            // The copy is marked unsaved only if the source part had both the unsaved flag and
            // actual changes; a flag left set with no changes yields false.
            cache.PIDPartChanges.HasUnsavedChanges = (source.PIDPartChanges.HasUnsavedChanges && source.PIDPartChanges.HasChanges);

            newDictionary = new SerializableDictionary<int, ObjectDataChange>();
            foreach (var objpair in P3DChanges)
            {
                newDictionary.Add(objpair.Key, objpair.Value.Clone(forUser));
            }
            cache.P3DChanges = newDictionary;

            cache.P3DPartChanges.HasUnsavedChanges = (source.P3DPartChanges.HasUnsavedChanges && source.P3DPartChanges.HasChanges);

            return cache;
        }

        #region  PDM Changes

        /// <summary>
        /// Each dictionary is written back through the setter, which assigns it to the part's
        /// Changes.
        /// </summary>
        internal void SetUser()
        {
            var changes = PIDChanges;
            SetUser(changes, User);
            PIDChanges = changes;

            changes = P3DChanges;
            SetUser(changes, User);
            P3DChanges = changes;
        }

        private static void SetUser(SerializableDictionary<int, ObjectDataChange> source, LockingInfo user)
        {
            foreach (var objPair in source)
            {
                foreach (var propPair in objPair.Value.Changes)
                {
                    propPair.Value.User = user;
                }
            }
        }

        /// <summary>
        /// Merges per object key, then per property key; objects missing here are added as clones
        /// with no user, and properties missing here are added as the incoming instance itself.
        /// </summary>
        private static void MergeChanges(SerializableDictionary<int, ObjectDataChange> dictionary,
                                         SerializableDictionary<int, ObjectDataChange> source)
        {
            foreach (var objectDataChange in source)
            {
                if (dictionary.ContainsKey(objectDataChange.Key))
                {
                    var propDataChanges = dictionary[objectDataChange.Key].Changes;

                    foreach (var change in objectDataChange.Value.Changes)
                    {
                        var propDataChange = change.Value;

                        // For a key on both sides the later timestamp wins. With 10 here and 12
                        // incoming, the incoming entry is modified in place: it takes the existing
                        // PrevData and records the existing entry, and its clone replaces the
                        // existing one. Equal timestamps keep the existing entry.
                        if (propDataChanges.ContainsKey(change.Key))
                        {
                            //compare the time stamps 
                            if (propDataChange.Timestamp > propDataChanges[change.Key].Timestamp)
                            {
                                propDataChange.PrevData = propDataChanges[change.Key].PrevData;
                                propDataChange.AddPrevValue(propDataChanges[change.Key]);
                                propDataChanges[change.Key] = propDataChange.Clone();
                            }
                            else
                            {
                                propDataChanges[change.Key].AddPrevValue(propDataChange);
                            }
                        }
                        else
                        {
                            propDataChanges.Add(change.Key, propDataChange);
                        }
                    }
                    dictionary[objectDataChange.Key].Changes = propDataChanges;
                }
                else
                {
                    dictionary.Add(objectDataChange.Key, objectDataChange.Value.Clone(null));
                }
            }
        }

        /// <summary>
        /// Checks run in order: a non-user or acquisition-mode change in either part needs
        /// Version3, otherwise any 3D change needs Version2, otherwise Version4 suffices.
        /// </summary>
        private DataCacheVersion GetRequiredMinimumVersion()
        {
            if (PIDPartChanges != null && PIDPartChanges.HasNonUserOrAcquisitionModeChanges())
            {
                return DataCacheVersion.Version3;
            }
            if (P3DPartChanges != null && P3DPartChanges.HasNonUserOrAcquisitionModeChanges())
            {
                return DataCacheVersion.Version3;
            }
            if (P3DPartChanges != null && P3DPartChanges.HasChanges)
            {
                return DataCacheVersion.Version2;
            }
            return DataCacheVersion.Version4;
        }
        #endregion

        #region Locking File

        /// <summary>
        /// Path of the lock file written by FromXmlFile; null when this instance never loaded a
        /// file or after a delete was attempted.
        /// </summary>
        private string _lockingInfoFileName;

        /// <summary>
        /// Deletion errors are ignored and the path is cleared after any attempt, so later calls
        /// return early.
        /// </summary>
        private void DeleteLockingFile()
        {
            if (string.IsNullOrEmpty(_lockingInfoFileName))
            {
                return;
            }

            if (!File.Exists(_lockingInfoFileName))
            {
                return;
            }

            try { File.Delete(_lockingInfoFileName); }
            catch (Exception) { }
            finally { _lockingInfoFileName = null; }
        }
        #endregion

        #region file stream

        private FileStream _fileStream;

        #endregion

        private void DeleteAssociatedFile()
        {
        }

        /// <summary>
        /// Closes the held stream with errors ignored and removes the lock file;
        /// DeleteAssociatedFile is called only when neither part has changes or unsaved changes.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_fileStream != null)
                {
                    try { _fileStream.Close(); }
                    catch (Exception) { }
                }

                if (!HasUnsavedChanges && !HasChanges)
                {
                    DeleteAssociatedFile();
                }
                DeleteLockingFile();
            }
        }
    }
}
