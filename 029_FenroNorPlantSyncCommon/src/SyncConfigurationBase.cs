/*
 * Base for sync configurations saved as XML .pscf files. A file lives either as an entry in a
 * project zip, found by walking up from the file to an ACPlantTools folder, or as a loose file on
 * disk. Each static helper (exists, read, delete, list, migrate) resolves the zip through
 * TryGetProjectZip first and then looks at loose files. ToXmlFile writes into the zip when one
 * resolves and otherwise to disk. FromXmlFile reads either one back and refuses files whose
 * Version is above the caller's. Backup, SubstituteProjectName and sync infos attached through
 * SetNewSyncInfo clear Saved and raise Changed; a successful save or load sets Saved again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    public abstract class SyncConfigurationBase
    {
        /// <summary>
        /// Stored without the dot; every caller adds "." itself when building a name or search
        /// pattern.
        /// </summary>
        public const string SyncFileExtension = "pscf";

        #region Variables
        private string _name;
        private string _path;
        /// <summary>
        /// Starts false, so a newly constructed configuration reports HasUnsavedChanges until it is
        /// saved or loaded.
        /// </summary>
        private bool _saved;
        private bool _isNew;
        /// <summary>
        /// Overwritten with GetRequiredMinimumVersion on every save. After a load it holds whatever
        /// the file contained.
        /// </summary>
        private int _version;
        private bool _backup = true;
        private bool _SubstituteProjectName = true;
        #endregion

        #region Abstract functions
        public abstract bool ValidateData();
        protected abstract int GetRequiredMinimumVersion();
        #endregion

        #region Properties
        /// <summary>
        /// Name and Path are not written into the XML; FromXmlFile rebuilds both from the file path
        /// it read.
        /// </summary>
        [XmlIgnore]
        public string FullFileName
        {
            get
            {
                // Example: Path "C:\P\ACPlantTools\Sync" and Name "Cfg1" give
                // "C:\P\ACPlantTools\Sync\Cfg1.pscf". This same string serves as the zip entry key
                // and as the loose file path.
                return System.IO.Path.Combine(_path, _name) + "." + SyncFileExtension;
            }
        }
        [XmlIgnore]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [XmlIgnore]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
        //|
        //| Was the configuration saved after the last change in configuration?
        //|
        [XmlIgnore]
        public bool Saved
        {
            get { return _saved; }
            protected set { _saved = value; }
        }
        //|
        //| Does the configuration have any unsaved changes?
        //|
        [XmlIgnore]
        public bool HasUnsavedChanges
        {
            // A new configuration counts as unsaved even if Saved happens to be true.
            get { return (IsNew || !_saved); }
        }
        //|
        //| Is the configuration new (not yet saved or loaded from a file)?
        //|
        [XmlIgnore]
        public bool IsNew
        {
            get { return _isNew; }
            protected set { _isNew = value; }
        }
        /// <summary>
        /// Backup and SubstituteProjectName carry no XmlIgnore, so XmlSerializer stores them. Both
        /// default to true.
        /// </summary>
        public bool Backup
        {
            get { return _backup; }
            set
            {
                //| Set only if it is different from existing, otherwise do nothing
                if (_backup != value)
                {
                    _backup = value;
                    // Saved is cleared before Changed fires, so handlers already see the dirty
                    // state.
                    Saved = false;
                    if (Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
            }
        }
        public bool SubstituteProjectName
        {
            get { return _SubstituteProjectName; }
            set
            {
                //| Set only if it is different from existing, otherwise do nothing
                if (_SubstituteProjectName != value)
                {
                    _SubstituteProjectName = value;
                    Saved = false;
                    if (Changed != null)
                    {
                        Changed(this, EventArgs.Empty);
                    }
                }
            }
        }

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }
        #endregion
        #region Functions
        //|
        //| Resolve project zip for a .pscf full path
        //|
        public static bool TryGetProjectZip(string fullFilePath, out PTZipFileManager zipManager)
        {
            // The out value must be set on every path; it stays null whenever the method returns
            // false.
            zipManager = null;
            if (string.IsNullOrEmpty(fullFilePath))
            {
                return false;
            }
            //| walk up from the file until a parent directory named "ACPlantTools" is found
            string directory = System.IO.Path.GetDirectoryName(fullFilePath);
            while (!string.IsNullOrEmpty(directory))
            {
                // Example: for "C:\Proj\ACPlantTools\Sync\a.pscf" the walk checks "Sync", then
                // "ACPlantTools", which matches. The zip manager is then built for "C:\Proj". The
                // name match ignores case.
                if (string.Equals(System.IO.Path.GetFileName(directory), "ACPlantTools", StringComparison.OrdinalIgnoreCase))
                {
                    string projectDir = System.IO.Path.GetDirectoryName(directory);
                    // An ACPlantTools folder at a drive root has no parent, so no zip can be
                    // resolved.
                    if (string.IsNullOrEmpty(projectDir))
                    {
                        return false;
                    }
                    // The decision rests on the path alone; nothing on disk is checked here.
                    // Callers then ask the manager whether the entry exists or has content.
                    zipManager = new PTZipFileManager(projectDir);
                    return true;
                }
                // GetDirectoryName returns null at the root, which ends the loop with false.
                directory = System.IO.Path.GetDirectoryName(directory);
            }
            return false;
        }

        //|
        //| A config file exists if it is stored in the project zip or as a loose file
        //|
        public static bool ConfigFileExists(string fullFilePath)
        {
            if (string.IsNullOrEmpty(fullFilePath))
            {
                return false;
            }
            PTZipFileManager zipManager;
            // The zip entry is checked first; a loose file is only looked at when the zip does not
            // hold one.
            if (TryGetProjectZip(fullFilePath, out zipManager) && zipManager.FileExists(fullFilePath))
            {
                return true;
            }
            return File.Exists(fullFilePath);
        }

        //|
        //| Read a .pscf config file, preferring the project zip (and falling back to loose files)
        //|
        public static string ReadConfigFile(string fullFilePath)
        {
            if (string.IsNullOrEmpty(fullFilePath))
            {
                return null;
            }
            PTZipFileManager zipManager;
            if (TryGetProjectZip(fullFilePath, out zipManager))
            {
                string content = zipManager.ReadFileFromZip(fullFilePath);
                // A null or empty zip entry is treated as absent, and the loose file is tried
                // next.
                if (!string.IsNullOrEmpty(content))
                {
                    return content;
                }
            }
            if (File.Exists(fullFilePath))
            {
                // Loose files are read as UTF-8, the same encoding ToZipFile uses for zip content.
                return File.ReadAllText(fullFilePath, Encoding.UTF8);
            }
            return null;
        }

        //|
        //| Delete a config file from both the project zip and as a loose file (if exists)
        //|
        public static void DeleteConfigFile(string fullFilePath)
        {
            if (string.IsNullOrEmpty(fullFilePath))
            {
                return;
            }
            PTZipFileManager zipManager;
            // A configuration can exist in both places, so the zip entry and the loose file are
            // each removed when present.
            if (TryGetProjectZip(fullFilePath, out zipManager) && zipManager.FileExists(fullFilePath))
            {
                zipManager.RemoveFileFromZip(fullFilePath, true);
            }
            if (File.Exists(fullFilePath))
            {
                File.Delete(fullFilePath);
            }
        }

        //|
        //| Return all config files (.pscf) in a folder, both from the project zip
        //| and as loose files (zip entries take priority)
        //|
        public static string[] GetConfigFiles(string directory)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(directory))
            {
                return result.ToArray();
            }
            string searchPattern = "*." + SyncFileExtension;
            PTZipFileManager zipManager;
            // The search pattern is joined onto the folder only to form a path whose parent is the
            // folder itself, so the ACPlantTools walk starts there.
            if (TryGetProjectZip(System.IO.Path.Combine(directory, searchPattern), out zipManager))
            {
                result.AddRange(zipManager.GetEntriesInPath(directory, searchPattern, System.IO.SearchOption.TopDirectoryOnly));
            }
            if (Directory.Exists(directory))
            {
                string[] looseFiles = Directory.GetFiles(directory, searchPattern);
                foreach (string file in looseFiles)
                {
                    // A loose file is skipped when a zip entry with the same path string, ignoring
                    // case, is already listed. Zip entries therefore come first in the returned
                    // array.
                    if (!result.Any(o => string.Equals(o, file, StringComparison.OrdinalIgnoreCase)))
                    {
                        result.Add(file);
                    }
                }
            }
            return result.ToArray();
        }

        //|
        //| Move any loose (unzipped) config files from a folder into the project zip
        //|
        public static void MigrateLooseConfigFiles(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return;
            }
            // Only the top level of the folder is searched.
            string[] looseFiles = Directory.GetFiles(directory, "*." + SyncFileExtension);
            if (looseFiles.Length == 0)
            {
                return;
            }
            PTZipFileManager zipManager;
            // The zip is resolved from the first file. All files share one folder, so the result
            // holds for each of them. An unwritable zip leaves every file in place.
            if (!TryGetProjectZip(looseFiles[0], out zipManager) || !zipManager.IsZipWritable())
            {
                return;
            }
            foreach (string file in looseFiles)
            {
                try
                {
                    // The loose file is deleted only after its content is in the zip. A failure in
                    // either step is logged and the loop moves on to the next file. If the add
                    // succeeded and the delete failed, the file exists in both places.
                    zipManager.AddFileToZip(file, File.ReadAllText(file, Encoding.UTF8));
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    LogHelper.Log().Error("[MigrateLooseConfigFiles] could not move <" + file + "> into the project zip.", ex);
                }
            }
        }

        //|
        //| Store current configuration into an xml file
        //|
        public void ToXmlFile()
        {
            PTZipFileManager zipManager;
            // When a project zip resolves, the configuration is written only into the zip and the
            // folder is never created.
            if (TryGetProjectZip(FullFileName, out zipManager))
            {
                ToZipFile(zipManager);
                return;
            }

            // The target folder is created only for loose-file saves. Each creation failure is
            // rethrown as a PlantSyncException with a localized message.
            if (!Directory.Exists(Path))
            {
                try
                {
                    Directory.CreateDirectory(Path);
                }
                catch (ArgumentException argEx)
                {
                    throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_InvalidDirectory, Path), argEx);
                }
                catch (UnauthorizedAccessException uaEx)
                {
                    throw new PlantSyncException(Resources.PlantToolsResources.Msg_SavePermissionRequired, uaEx);
                }
                catch (System.IO.PathTooLongException pEx)
                {
                    throw new PlantSyncException(Resources.PlantToolsResources.Msg_PathTooLong, pEx);
                }
                catch (System.IO.DirectoryNotFoundException dnfEx)
                {
                    throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_PathNotFound, Path), dnfEx);
                }
                catch (System.IO.IOException ioEx)
                {
                    throw new PlantSyncException(Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
                }
            }

            try
            {
                // The version is stamped before serializing, so the file records the minimum
                // version a reader must support.
                this.Version = GetRequiredMinimumVersion();
                string filePath = FullFileName;
                // An existing file is truncated so no old bytes remain after the new XML. A
                // missing file is created.
                System.IO.FileMode fileMode = (System.IO.File.Exists(filePath) ? System.IO.FileMode.Truncate : System.IO.FileMode.Create);
                using (var stream = new System.IO.FileStream(filePath, fileMode, System.IO.FileAccess.Write))
                {
                    // Construct an instance of the System.Xml.Serialization.XmlSerializer 
                    // with the type of the configuration data class

                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(this.GetType());
                    // Serialize the configuration to the file
                    xs.Serialize(stream, this);

                    stream.Close();
                    // The flags change only after Serialize has returned. Any exception above
                    // leaves IsNew and Saved as they were.
                    IsNew = false;
                    Saved = true;
                }
            }
            catch (System.Security.SecurityException secEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_SavePermissionRequired, secEx);
            }
            catch (System.InvalidOperationException infEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, infEx);
            }
            catch (System.IO.IOException ioEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
            }
            catch (UnauthorizedAccessException unaEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_SavePermissionRequired, unaEx);
            }
        }

        //|
        //| Store the configuration into the project zip file
        //|
        private void ToZipFile(PTZipFileManager zipManager)
        {
            // An unwritable zip is an error; there is no fallback to writing a loose file.
            if (!zipManager.IsZipWritable())
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_SyncConfigZipNotWritable);
            }

            try
            {
                this.Version = GetRequiredMinimumVersion();
                string content;
                using (var memoryStream = new System.IO.MemoryStream())
                {
                    // Construct an instance of the System.Xml.Serialization.XmlSerializer 
                    // with the type of the configuration data class
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(this.GetType());
                    xs.Serialize(memoryStream, this);
                    // The XML is built in memory, then decoded as UTF-8 text because AddFileToZip
                    // takes string content.
                    content = Encoding.UTF8.GetString(memoryStream.ToArray());
                }
                //| Persist the configuration as a zip entry (overwrite if already exists)
                zipManager.AddFileToZip(FullFileName, content);
                // Any loose copy is deleted after the zip write succeeds, so the configuration
                // then exists only as the zip entry.
                if (File.Exists(FullFileName))
                {
                    File.Delete(FullFileName);
                }
                IsNew = false;
                Saved = true;
            }
            catch (PlantSyncException)
            {
                // PlantSyncExceptions pass through unchanged instead of being wrapped again by the
                // catches below.
                throw;
            }
            catch (InvalidOperationException infEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, infEx);
            }
            catch (UnauthorizedAccessException unaEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_SyncConfigZipNotWritable, unaEx);
            }
            catch (System.IO.IOException ioEx)
            {
                throw new PlantSyncException(Resources.PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
            }
        }

        //|
        //| Get default file name
        //|
        protected static string GetDefaultFileName(string path)
        {
            string fileName;
            string tempName;
            //| Check if "<DefaultSyncConfigName><number>.pscf" exists
            int cnt = 1;
            do
            {
                // DefaultSyncConfigName is a format string filled with the counter. Example: if
                // the names for 1 and 2 already exist in the zip or on disk, the loop tries 3 and
                // returns that name.
                tempName = string.Format(CultureInfo.CurrentCulture, Resources.PlantToolsResources.DefaultSyncConfigName, cnt);
                fileName = System.IO.Path.Combine(path, tempName + "." + SyncFileExtension);
                ++cnt;
            } while (ConfigFileExists(fileName));

            // Returns the name without folder or extension, ready for the Name property.
            return tempName;
        }

        //|
        //| Create configuration class object from xml file
        //|
        protected static object FromXmlFile(string fileName, Type type, int currentVersion)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                // The check runs before the try, so this ArgumentException is not turned into a
                // PlantSyncException.
                throw new ArgumentException(Resources.PlantToolsResources.NullOrEmptyParameter, "fileName");
            }

            try
            {
                string xmlContent = ReadConfigFile(fileName);
                // Null means neither the zip nor the disk holds the file.
                if (xmlContent == null)
                {
                    throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_FileNotFound, fileName));
                }

                using (var reader = new StringReader(xmlContent))
                {
                    //| Check version
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, the XmlDocument does not fetch external DTDs or entities
                    // referenced by the file.
                    doc.XmlResolver = null;
                    doc.Load(reader);
                    // The check looks at the children of each top-level node for an element named
                    // Version. A missing or empty Version passes. Example: a file with Version 3
                    // read with currentVersion 2 throws Msg_UnsupportedVersion; Version 2 breaks
                    // out and deserialization follows.
                    if (doc.HasChildNodes)
                    {
                        foreach (XmlNode node in doc.ChildNodes)
                        {
                            if (node.HasChildNodes)
                            {
                                foreach (XmlNode node2 in node.ChildNodes)
                                {
                                    if (node2.Name == "Version")
                                    {
                                        if (string.IsNullOrEmpty(node2.InnerText) || int.Parse(node2.InnerText) <= currentVersion)
                                        {
                                            break; //| version ok go to deserializing
                                        }
                                        // version is greater
                                        throw new PlantSyncException(Resources.PlantToolsResources.Msg_UnsupportedVersion);
                                    }
                                }
                            }
                        }
                    }
                }

                // A fresh reader is needed because the version check consumed the first one.
                using (var reader = new StringReader(xmlContent))
                {
                    // Construct an instance of the System.Xml.Serialization.XmlSerializer with the type
                    // of a class used for reading an object
                    System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(type);

                    // Type downcast is neccessary because the method Deserialize returns 
                    // an object, and not a specific PlantSyncConfig type

                    //| read content from file (from zip)
                    SyncConfigurationBase res = (SyncConfigurationBase)xs.Deserialize(reader);
                    // Fields are set directly after deserializing, so loading raises no Changed
                    // event. Name and Path come from the file path because they are not stored in
                    // the XML.
                    res._saved = true;
                    res._name = System.IO.Path.GetFileNameWithoutExtension(fileName);
                    res._path = System.IO.Path.GetDirectoryName(fileName);
                    res.IsNew = false;
                    return res;
                }
            }
            catch (InvalidOperationException isEx)
            {
                // XmlSerializer reports content that does not match the type as
                // InvalidOperationException, which is reported here as an invalid config file.
                throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_InvalidConfigFile, fileName), isEx);
            }
            catch (System.IO.FileNotFoundException fnfEx)
            {
                throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_FileNotFound, fileName), fnfEx);
            }
            catch (System.Security.SecurityException secEx)
            {
                throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_OpenPermissionRequired, fileName), secEx);
            }
            catch (System.IO.PathTooLongException pEx)
            {
                throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_PathNotFound, fileName), pEx);
            }
            catch (System.IO.IOException ioEx)
            {
                throw new PlantSyncException(string.Format(Resources.PlantToolsResources.Msg_InvalidConfigFile, fileName), ioEx);
            }
        }
        #endregion
        #region Events
        //|
        //| Occures when any value in any of OptionsSyncInfo changed
        //|
        protected void OnSyncInfo_ValueChanged(object sender, EventArgs e)
        {
            // Called by every sync info attached through SetNewSyncInfo, so a change inside a
            // sub-object marks the whole configuration unsaved.
            this.Saved = false;
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
        #endregion
        #region Events Declarations
        public event EventHandler Changed;
        #endregion

        #region Other functions
        /// <summary>
        /// The ref parameter lets a derived class pass its own backing field. The old item is
        /// unhooked first so it no longer dirties this configuration. Passing null clears the field
        /// without subscribing. The overloads differ only in the sync info type.
        /// </summary>
        protected void SetNewSyncInfo(ref OptionsSyncInfo prevItem, OptionsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }
            prevItem = newValue;
            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }
        protected void SetNewSyncInfo(ref SimpleSyncInfo prevItem, SimpleSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }
            prevItem = newValue;
            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }
        protected void SetNewSyncInfo(ref PidClassesSyncInfo prevItem, PidClassesSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }
            prevItem = newValue;
            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }
        protected void SetNewSyncInfo(ref LineSettingsSyncInfo prevItem, LineSettingsSyncInfo newValue)
        {
            if (prevItem != null)
            {
                prevItem.Changed -= OnSyncInfo_ValueChanged;
            }
            prevItem = newValue;
            if (prevItem != null)
            {
                prevItem.Changed += OnSyncInfo_ValueChanged;
            }
        }
        #endregion
    }
}
