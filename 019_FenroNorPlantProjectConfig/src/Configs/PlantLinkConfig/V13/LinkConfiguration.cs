/*
 * Defines a link configuration stored as an XML .lcf file, plus a helper that moves such files
 * from an older project folder to a newer one. FromXml reads the text from disk, or from the
 * project zip for paths under the project folder. It rejects versions above CurrentVersion,
 * rewrites SyncMode values and deserializes with the static _isLoading flag raised. Outside
 * loading, changing LinkType, ExternalDbEntityType, ExternalTableName or ClassName empties the
 * four column lists, and a ClassType change nulls ClassName. ToXmlFile stamps Version from
 * GetRequiredMinimumVersion before writing.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.ElriTor.Enums;
using System.Security;
using System.Xml;
using System.Windows.Forms;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor.ExternalData;
using FenroNor.AcPlant.Project;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.V13
{   
    [XmlRoot(ElementName = "LinkConfiguration")]
    public class LinkConfiguration
    {
        #region PluginDefinedItems
        /// <summary>
        /// FromXml refuses any file whose Version is above CurrentVersion, and ToXmlFile only
        /// writes what GetRequiredMinimumVersion returns. A new version therefore needs a member
        /// here, CurrentVersion pointed at it, and a rule in that method.
        /// </summary>
        public enum LinkConfigurationVersion
        {
            Version1 = 1,
            Version2 = 2,
            Version3 = 3,
            Version4 = 4,
            Version5 = 5,
            Version6 = 6,
            Version7 = 7,
            Version8 = 8,
            Version9 = 9,
            Version10 = 10,
            Version11 = 11,

            Version12 = 12,
            Version13 = 13,
            CurrentVersion = Version13
        }        

        /// <summary>
        /// Relative folders under the project path. GetCurrentLinkConfigPath prefers the new one
        /// when it exists, and LinkConfigurationsLocationUpdater repeats the same two strings as
        /// literals.
        /// </summary>
        public const string OldLinkConfigFolder = "LinkConfigurations";
        public const string LinkConfigFolder = "ACPlantTools\\PlantLink\\LinkConfigurations";
        public const string LinkConfigExtension = ".lcf";
        /// <summary>
        /// Static, so every instance shares it. While FromXml deserializes, the guarded setters
        /// only assign their field instead of clearing lists or dependent values. FromXml resets it
        /// in finally, also when loading fails.
        /// </summary>
        private static bool _isLoading = false;

        private LinkConfigType _linkType;
        /// <summary>
        /// Passed by ref to PathVariablesUtilities on every get and set of the data source file
        /// name; the helper decides when it changes.
        /// </summary>
        private bool _hasFilePathChanges = false;

        /// <summary>
        /// Two forms of the data source path. Both are written by
        /// PathVariablesUtilities.SetFileNameFormats whichever property is set, and only
        /// DataSourceFileName is serialized.
        /// </summary>
        private string _dataSourceFileNameInternal;
        private string _dataSourceFileName;

        private DataSourceEntityType _dataSourceEntityType;
        private string _externalTableName;
        private string _className;
        private ClassType _classType;
        private MutipleRecordBehaviorConfigType _mutipleRecordBehaviorType;

        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// Starts as true, and GetRequiredMinimumVersion checks it first, so a configuration that
        /// keeps it on is always saved as Version13.
        /// </summary>
        public bool UseInPDM { get; set; } = true;

        /// <summary>
        /// Session-only override of ShowOnlySuitableDataSets; Indeterminate means no override.
        /// </summary>
        [XmlIgnore]
        private CheckState _showOnlySuitableDataSets_ForSession = CheckState.Indeterminate;

        public bool ShowOnlySuitableDataSets { get; set; } = true;

        /// <summary>
        /// XmlSerializer also calls this constructor before applying the file's values, so the
        /// fresh GUID Id and Version1 stand only when the XML lacks those elements.
        /// </summary>
        public LinkConfiguration()
        {
            Version = (int)LinkConfigurationVersion.Version1;
            Id = Guid.NewGuid().ToString();
            LinkedColumns = new List<LinkedColumnInfo>();
            MappedColumns = new List<MappedColumnInfo>();
            ExtensionColumns = new List<ExtensionColumnInfo>();
            MappedAcadProperties = new List<MappedAcadPropertyInfo>();
            MultiplyClassTypes = new List<ClassType>();
            ClassType = ClassType.None;
            AcadPropertyDefaultValue = AcadPropertyDefaultValue.None;

            LayerIsFormatted = false;
            LinkDisabled = false;
            MessageNoDatasets = false;

            LinkingMode = LinkingMode.Simple;
        }   

        /// <summary>
        /// Not stored in the file. FromXml sets it from the file name, and ToXmlFile uses it as the
        /// file name.
        /// </summary>
        [XmlIgnore]
        public string Name { get; set; }       

        public int Version { get; set; }

        public string Id { get; set; }

        public LinkConfigType LinkType
        {
            get
            {
                return _linkType;
            }
            set
            {
                // During FromXml only the field is set. Otherwise a real change empties
                // LinkedColumns, MappedColumns, ExtensionColumns and MappedAcadProperties, while
                // assigning the same value keeps them; ExternalTableName and ClassName follow the
                // same pattern.
                if (_isLoading)
                {
                    _linkType = value;
                }
                else
                {
                    if (_linkType != value)
                    {
                        _linkType = value;
                        ClearLists();
                    }
                }
            }
        }

        [XmlIgnore]
        public string DataSourceFileNameInternal
        {
            get
            {
                return _dataSourceFileNameInternal;
            }
            set
            {
                // The flag is true here and false in DataSourceFileName's setter; in both cases
                // the helper writes both backing fields.
                PathVariablesUtilities.SetFileNameFormats(value, true,
                    out _dataSourceFileName, out _dataSourceFileNameInternal, ref _hasFilePathChanges);
            }
        }

        [XmlElement(ElementName = "DataSourceFileName")]
        public string DataSourceFileName
        {
            get
            {
                // The serialized value is computed from _dataSourceFileName on each read rather
                // than returned as stored.
                return PathVariablesUtilities.GetFileNameFormats(_dataSourceFileName, false, ref _hasFilePathChanges);
            }
            set
            {
                PathVariablesUtilities.SetFileNameFormats(value, false,
                    out _dataSourceFileName, out _dataSourceFileNameInternal, ref _hasFilePathChanges);
            }
        }

        public DataSourceType DataSourceType { get; set; }       

        public DataSourceEntityType ExternalDbEntityType
        {
            get
            {
                return _dataSourceEntityType;
            }
            set
            {
                if (_isLoading)
                {
                    _dataSourceEntityType = value;
                }
                else
                {
                    // A different entity type also nulls ExternalTableName through its setter,
                    // which clears the lists if the old name was not null. The lists are then
                    // cleared here regardless.
                    if (_dataSourceEntityType != value)
                    {
                        _dataSourceEntityType = value;
                        ExternalTableName = null;
                        ClearLists();
                    }
                }
            }
        }

        public string ExternalTableName
        {
            get
            {
                return _externalTableName;
            }
            set
            {
                if (_isLoading)
                {
                    _externalTableName = value;
                }
                else
                {
                    if (_externalTableName != value)
                    {
                        _externalTableName = value;
                        ClearLists();
                    }
                }
            }
        }


        public string ClassName
        {
            get
            {
                return _className;
            }
            set
            {
                if (_isLoading)
                {
                    _className = value;
                }
                else
                {
                    if (_className != value)
                    {
                        _className = value;
                        ClearLists();
                    }
                }
            }
        }

        public ClassType ClassType
        {
            get
            {
                return _classType;
            }
            set
            {
                if (_isLoading)
                {
                    _classType = value;
                }
                else
                {
                    // A changed class type nulls ClassName through its setter, which empties the
                    // column lists only if a class name had been set.
                    if (_classType != value)
                    {
                        _classType = value;
                        ClassName = null;
                    }
                }
            }
        }

        /// <summary>
        /// Goes through the ClassType setter, so outside loading a different value still nulls
        /// ClassName and may clear the lists.
        /// </summary>
        public void OverRideClassTypeOnly(ClassType value)
        {
            ClassType = value;
        }

        public List<ClassType> MultiplyClassTypes { get; set; }

        public List<LinkedColumnInfo> LinkedColumns { get; set; }
        public List<MappedColumnInfo> MappedColumns { get; set; }
        public List<ExtensionColumnInfo> ExtensionColumns { get; set; }

        public List<MappedAcadPropertyInfo> MappedAcadProperties { get; set; }
        [XmlElement(ElementName = "AcadPropDefaultValue")]
        public AcadPropertyDefaultValue AcadPropertyDefaultValue { get; set; }

        public bool LayerIsFormatted { get; set; }

        public bool LinkDisabled { get; set; }

        public bool MessageNoDatasets { get; set; }

        [XmlIgnore]
        public CheckState ShowOnlySuitableDataSetsStateForSession
        {
            get => _showOnlySuitableDataSets_ForSession;
            set => _showOnlySuitableDataSets_ForSession = value;
        }

        [XmlIgnore]
        public bool ShowOnlySuitableDataSetsForSession
        {
            get
            {
                // Indeterminate, which is the initial state, and any other unlisted value fall
                // back to the persisted ShowOnlySuitableDataSets. Checked and Unchecked override
                // it for the session only, because the state is excluded from XML.
                switch (_showOnlySuitableDataSets_ForSession)
                {
                    default:
                    case CheckState.Indeterminate:
                        return ShowOnlySuitableDataSets;
                    case CheckState.Unchecked:
                        return false;
                    case CheckState.Checked:
                        return true;
                }
            }
        }

        public MutipleRecordBehaviorConfigType MutipleRecordBehaviorType
        {
            get
            {
                return _mutipleRecordBehaviorType;
            }
            set
            {
                if (_isLoading)
                {
                    _mutipleRecordBehaviorType = value;
                }
                else
                {
                    if (_mutipleRecordBehaviorType != value)
                    {
                        _mutipleRecordBehaviorType = value;
                    }
                }
            }
        }

        public LinkingMode LinkingMode { get; set; }
        public ComplexLinkingData ComplexLinkingData { get; set; }

        [XmlIgnore]
        public bool IsUsingOnlySimpleEqualOperator
        {
            get
            {
                // Complex mode always counts as not simple. In simple mode an empty LinkedColumns
                // gives true, and any column whose Condition is not Operator.Equal gives false.
                // GetRequiredMinimumVersion uses this for its Version6 rule.
                if (LinkingMode == LinkingMode.Complex)
                    return false;

                foreach (var linkedColumnInfo in LinkedColumns)
                {
                    if (linkedColumnInfo.Condition != Operator.Equal)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Static backing field behind the instance property ConfigurationPath, so every instance
        /// reports the folder of the most recent FromXml or ToXmlFile call.
        /// </summary>
        [XmlIgnore]
        private static string _configurationPath;

        [XmlIgnore]
        public string ConfigurationPath
        {
            get
            {
                return _configurationPath;
            }
            set
            {
                _configurationPath = value;
            }
        }

            

        #endregion

        public string ToXmlFile(string path)
        {
            // A missing folder is created first, and each creation failure is rethrown as a
            // PTException with a matching resource message.
            if (!System.IO.Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (ArgumentException argEx)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_InvalidDirectory, path), argEx);
                }
                catch (UnauthorizedAccessException unEx)
                {
                    throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, unEx);
                }
                catch (PathTooLongException pathEx)
                {
                    throw new PTException(PlantToolsResources.Msg_PathTooLong, pathEx);
                }
                catch (DirectoryNotFoundException dirEx)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, path), dirEx);
                }
                catch (IOException ioEx)
                {
                    throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
                }

            }

            // Each listed failure while versioning, opening or serializing is rethrown as
            // PTException. XmlSerializer reports serialization errors as
            // InvalidOperationException.
            try
            {
                // Version is overwritten with the value GetRequiredMinimumVersion picks, so it can
                // end up lower than the value that was loaded.
                var reqVersion = GetRequiredMinimumVersion();
                Version = (int)reqVersion;         

                this.ConfigurationPath = path;
                // Name serves as the file name, with the same extension as LinkConfigExtension.
                // Name must be set beforehand, because it is not read from the XML.
                string fullFileName = Path.Combine(path, Name + ".lcf");
                // CreateNew for a new file, Truncate for an existing one, so no bytes from a
                // longer old file remain after the shorter new content.
                FileMode fileMode = FileMode.CreateNew;

                if (File.Exists(fullFileName))
                {
                    fileMode = FileMode.Truncate;
                }

                FileStream outFileStream = new FileStream(fullFileName, fileMode, FileAccess.Write);
                XmlSerializer xmlSerializer = new XmlSerializer(GetType());
                xmlSerializer.Serialize(outFileStream, this);
                outFileStream.Close();

                return fullFileName;
            }
            catch (SecurityException secEx)
            {
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, secEx);
            }
            catch (InvalidOperationException invOpEx)
            {
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, invOpEx);
            }
            catch (IOException ioEx)
            {
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, ioEx);
            }
            catch (UnauthorizedAccessException unAccEx)
            {
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, unAccEx);
            }
        }

        public static LinkConfiguration CreateNew()
        {
            return new LinkConfiguration();
        }

        public static LinkConfiguration FromXml(string fullFileName)
        {
            // Set before the try so that finally always resets it. While it is true, setters run
            // by the deserializer store values without clearing lists.
            _isLoading = true;

            try
            {
                // Recorded in the shared static even if loading later fails.
                _configurationPath = System.IO.Path.GetDirectoryName(fullFileName);
                string xml = null;
                bool isInZip = false;

                // A file on disk wins. Otherwise the path is looked up in the project zip, but
                // only when it starts with the project folder path, compared case-insensitively.
                if (File.Exists(fullFileName))
                {
                    xml = File.ReadAllText(fullFileName);
                }
                else
                {
                    var projectPath = PlantProject_.ProjectFolderPath;
                    if (!string.IsNullOrEmpty(projectPath) &&
                        fullFileName.StartsWith(projectPath, StringComparison.OrdinalIgnoreCase))
                    {
                        var zipManager = new PTZipFileManager(projectPath);
                        if (zipManager.FileExists(fullFileName))
                        {
                            xml = zipManager.ReadFileFromZip(fullFileName);
                            isInZip = true;
                        }
                    }
                }

                // Covers both a file found nowhere and an empty file.
                if (string.IsNullOrEmpty(xml))
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, fullFileName));
                }

                XmlDocument doc = new XmlDocument();
                // A null resolver stops the parser from fetching external resources such as DTDs.
                doc.XmlResolver = null;
                doc.LoadXml(xml);
            
                var verNode = doc.SelectSingleNode("./LinkConfiguration/Version");
                // For example, a Version of 14 against CurrentVersion 13 is refused. A missing
                // Version element is accepted.
                if (verNode != null && int.Parse(verNode.InnerText) > (int)LinkConfigurationVersion.CurrentVersion)
                {
                    throw new PTException(PlantToolsResources.Msg_UnsupportedLinkVersion);
                }

                bool modified = false;

                // SyncMode texts equal to OnProjectLoad or OnInterval, in mapped columns and in
                // mapped Acad properties, are replaced with the ToString of the matching SyncMode
                // member, and modified records the rewrite.
                var nodes = doc.SelectNodes("./LinkConfiguration/MappedColumns/MappedColumnInfo/SyncMode");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        if (node != null)
                        {
                            if (node.InnerText == "OnProjectLoad")
                            {
                                node.InnerText = SyncMode.OnProjectLoad.ToString();
                                modified = true;
                            }

                            if (node.InnerText == "OnInterval")
                            {
                                node.InnerText = SyncMode.OnInterval.ToString();
                                modified = true;
                            }
                        }
                    }
                }

                nodes = doc.SelectNodes("./LinkConfiguration/MappedAcadProperties/MappedAcadPropertyInfo/SyncMode");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        if (node != null)
                        {
                            if (node.InnerText == "OnProjectLoad")
                            {
                                node.InnerText = SyncMode.OnProjectLoad.ToString();
                                modified = true;
                            }

                            if (node.InnerText == "OnInterval")
                            {
                                node.InnerText = SyncMode.OnInterval.ToString();
                                modified = true;
                            }
                        }
                    }
                }

                // After any rewrite, the updated XML is what gets deserialized. It is also saved
                // over the disk file, but content read from the zip is only used in memory.
                if (modified)
                {
                    xml = doc.OuterXml;

                    if (!isInZip)
                    {
                        doc.Save(fullFileName);
                    }
                }

                StringReader reader = new StringReader(xml);
                XmlSerializer deSerializer = new XmlSerializer(typeof(LinkConfiguration));
                // The deserializer sets properties while _isLoading is true, so list contents read
                // from the file survive the later assignment of scalar properties.
                LinkConfiguration lc = (LinkConfiguration)deSerializer.Deserialize(reader);
                // Name comes from the file name: Pumps.lcf gives Pumps.
                lc.Name = System.IO.Path.GetFileNameWithoutExtension(fullFileName);
                return lc;
            }
            catch (InvalidOperationException invOpEx)
            {
                // The deserializer throws InvalidOperationException when the XML does not fit this
                // class.
                throw new PTException(PlantToolsResources.InvalidConfigFile, invOpEx);
            }
            catch (FileNotFoundException fnEx)
            {
                throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, fullFileName), fnEx);
            }
            catch (SecurityException secEx)
            {
                throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, fullFileName), secEx);
            }
            catch (PathTooLongException plEx)
            {
                throw new PTException(PlantToolsResources.Msg_PathTooLong, plEx);
            }
            catch (DirectoryNotFoundException dirEx)
            {
                throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, fullFileName), dirEx);
            }
            finally
            {
                _isLoading = false;
            }
        }

        private void ClearLists()
        {
            // Empties the four column lists in place, keeping the same list objects.
            LinkedColumns.Clear();
            MappedColumns.Clear();
            ExtensionColumns.Clear();
            MappedAcadProperties.Clear();
        }

        /// <summary>
        /// Checks run from the newest feature down, and the first match wins, so later rules count
        /// only when no newer feature applies. Example: UseInPDM and ShowOnlySuitableDataSets off,
        /// LinkType AcadProperties, ClassType not PID, and one mapped ScaleX property gives
        /// Version7.
        /// </summary>
        private LinkConfigurationVersion GetRequiredMinimumVersion()
        {
            //version 13
            if (UseInPDM)
                return LinkConfigurationVersion.Version13;

            if (ShowOnlySuitableDataSets)
                return LinkConfigurationVersion.Version12;

            //version 11
            if (LinkType == LinkConfigType.AcadProperties && ClassType == ClassType.PID)
            {
                return LinkConfigurationVersion.Version11;
            }

            //version 10
            if (LinkType == LinkConfigType.DrawingProperties)
            {
                return LinkConfigurationVersion.Version10;
            }

            //version 9
            if (LinkType == LinkConfigType.Source)
            {
                // In Source links the first column with a ClearValueExpression or with
                // OverrideAcquisitionMode decides, giving Version9 or Version8; columns after it
                // are not inspected.
                foreach (var col in MappedColumns)
                {
                    if (!string.IsNullOrEmpty(col.ClearValueExpression))
                    {
                        return LinkConfigurationVersion.Version9;
                    }
                    else if (col.OverrideAcquisitionMode)
                    {
                        return LinkConfigurationVersion.Version8;
                    }
                }
            }

            //version 7
            if (LinkType == LinkConfigType.AcadProperties)
            {
                foreach (var p in MappedAcadProperties)
                {
                    if (p.AcProperty == AcProperty.ScaleX
                        || p.AcProperty == AcProperty.ScaleY
                        || p.AcProperty == AcProperty.ScaleZ
                        || p.AcProperty == AcProperty.HyperlinkUrl
                        || p.AcProperty == AcProperty.HyperlinkText
                        || p.AcProperty == AcProperty.Transparency
                        || p.AcProperty == AcProperty.LineTypeScale)
                    {
                        return LinkConfigurationVersion.Version7;
                    }
                }
            }

            //version 6
            if (LinkingMode == LinkingMode.Complex || !IsUsingOnlySimpleEqualOperator)
            {
                // Reached when complex linking is used, or when any linked column uses an operator
                // other than Equal.
                return LinkConfigurationVersion.Version6;
            }

            //version 5
            if (MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.None || MutipleRecordBehaviorType == MutipleRecordBehaviorConfigType.SelectFirst)
            {
                // None or SelectFirst stops here, so only other behavior types go on to the later
                // rules.
                return LinkConfigurationVersion.Version5;
            }

            if (MessageNoDatasets)
            {
                return LinkConfigurationVersion.Version5;
            }

            //version 3
            if (LinkDisabled)
            {
                return LinkConfigurationVersion.Version3;
            }

            //Version 4
            if (DataSourceFileNameInternal.StartsWith("[PP]\\")
                || DataSourceFileNameInternal.Contains("\\[PN]\\"))
            {
                // Tested after the LinkDisabled rule, so a disabled link returns Version3 even
                // when its internal path starts with [PP]\ or contains \[PN]\.
                return LinkConfigurationVersion.Version4;
            }

            //Version 2
            if (LinkType == LinkConfigType.AcadProperties)
            {
                return LinkConfigurationVersion.Version2;
            }

            // Version 1
            return LinkConfigurationVersion.Version1;
        }

        public static string GetCurrentProjectUserSettingsPath()
        {
            // A fixed subpath of the per-user roaming application data folder; it does not depend
            // on the project.
            return System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                         "FenroNor\\PlantTools\\PlantLink\\Settings");
        }

        public static string AssembleLinkConfigurationsFolderPath(string projectPath)
        {
            return Path.Combine(projectPath, LinkConfigFolder);
        }

        public static string AssembleLinkConfigurationsOldFolderPath(string projectPath)
        {
            return Path.Combine(projectPath, OldLinkConfigFolder);
        }

        public static void ValidateLinkConfigName(string projectPath, string configName)
        {
            // First rejects characters that are invalid in file names, then rejects a name whose
            // .lcf file already exists in the new folder. The old folder is not checked.
            if (configName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
            {
                throw new ValidationException(PlantToolsResources.InvalidCharactersForLinkConfigurationName);
            }

            string path = Path.Combine(projectPath, LinkConfigFolder);
            string fullFileName = System.IO.Path.Combine(path, configName + LinkConfigExtension);

            if (System.IO.File.Exists(fullFileName))
            {
                throw new ValidationException(PlantToolsResources.LinkConfigNameAlreadyUsed);
            }
        }

        public static string GetCurrentLinkConfigPath(string projectPath)
        {
            string newPath = AssembleLinkConfigurationsFolderPath(projectPath);
            // Falls back to the old folder path whenever the new folder is missing, without
            // checking that the old one exists.
            if (System.IO.Directory.Exists(newPath))
            {
                return newPath;
            }

            return AssembleLinkConfigurationsOldFolderPath(projectPath);
        }
    }

    public static class LinkConfigurationsLocationUpdater
    {
        private static log4net.ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        /// <summary>
        /// newLinkConfigFolder stays null when there is no old folder. filesMoved becomes true once
        /// any .lcf file is moved, and oldFolderDeleted only when the emptied old folder is
        /// removed.
        /// </summary>
        public static void CheckMoveLinkConfigurations(string projectPath, out string newLinkConfigFolder, out bool filesMoved, out bool oldFolderDeleted)
        {
            filesMoved = false;
            oldFolderDeleted = false;
            newLinkConfigFolder = null;

            var oldPath = Path.Combine(projectPath, "LinkConfigurations");

            if (!Directory.Exists(oldPath))
            {
                return;
            }

            newLinkConfigFolder = Path.Combine(projectPath, "ACPlantTools\\PlantLink\\LinkConfigurations");

            // CreateDirectory creates every missing folder along the
            // ACPlantTools\PlantLink\LinkConfigurations chain.
            if (!Directory.Exists(newLinkConfigFolder))
            {
                Directory.CreateDirectory(newLinkConfigFolder);
            }
            DirectoryInfo di = new DirectoryInfo(oldPath);

            foreach (FileInfo fi in di.GetFiles())
            {            
                var fileName = fi.Name;
                var fileExtension = fi.Extension;      
                var oldFullFileName = Path.Combine(oldPath, fileName);

                // Ordinal comparison, so only a lower-case .lcf extension is moved. Every other
                // file stays put and keeps the old folder from being deleted.
                if (fileExtension == ".lcf")
            {
                    var newFullFileName = Path.Combine(newLinkConfigFolder, fileName);

                    // An existing target is kept and the moved file gets a new name, so nothing in
                    // the new folder is overwritten.
                    if (File.Exists(newFullFileName))
                {
                        newFullFileName = GetNewPathForDuplicates(newFullFileName);                       
                    }
                
                    File.Move(oldFullFileName, newFullFileName);                 
                    filesMoved = true;
                }                
            }

            // The old folder is deleted only if this call moved something and the folder now holds
            // no files and no subfolders.
            if (filesMoved && (Directory.GetFiles(oldPath).Length == 0 && Directory.GetDirectories(oldPath).Length == 0))
            {
                Directory.Delete(oldPath);
                oldFolderDeleted = true;
            }
        }

        /// <summary>
        /// For …\Pumps.lcf it tries Pumps_CopyFromOldLocation.lcf, then
        /// Pumps_CopyFromOldLocation(1).lcf, (2) and so on, and returns the first name not on disk.
        /// </summary>
        private static string GetNewPathForDuplicates(string path)
        {
            string dirName = Path.GetDirectoryName(path);

            string fileName = Path.GetFileNameWithoutExtension(path) + "_CopyFromOldLocation" + Path.GetExtension(path);

            string newPath;

            int i = 0;

            do
            {

                if (i == 0)
                {
                    newPath = Path.Combine(dirName, fileName);
                    i++;
                }
                else
                {
                    string fileName2 = Path.GetFileNameWithoutExtension(path) + "_CopyFromOldLocation(" + i + ")" + Path.GetExtension(path);
                    newPath = Path.Combine(dirName, fileName2);
                    i++;
                }
            }
            while (File.Exists(newPath));

            return newPath;
        }
    }
}
