/*
 * Base for link configuration objects stored as .sdc files in the project. Path state is static:
 * the project folder is read again from PlantProject_ on every access. The current file name lives
 * in one static field shared by FileName, InternalFileName and GetFileName.
 * GetConfigurationFileType opens a file through PTZipFileManager and tells the two configuration
 * kinds apart by the name of the root element. Derived classes supply the type, name, id and Save
 * logic.
 */
using log4net;
using System;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig
{
    public abstract class SpecDrivenBaseConfiguration : ConfigsBase
    {
        public const string FileExtensionWithDot = ".sdc";
        /// <summary>
        /// Cache of the last project folder seen, refreshed by the ProjectFolderPath getter.
        /// </summary>
        private static string _projectFolderPath;
        /// <summary>
        /// Static, so setting FileName on any instance changes it for every instance.
        /// </summary>
        private static string _fileName;
        /// <summary>
        /// Set by GetConfigurationFileType to the path it was last given.
        /// </summary>
        internal static string _settingsFullFileName;
        private bool _isCloning = false;
        private bool _isComparing = false;
        private bool _isLoaded = false;
        /// <summary>
        /// Static, so one load in progress marks every instance as busy through IsBaseAction.
        /// </summary>
        private static bool _isLoading;
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The pattern is the link folder, then "\{0}", then ".sdc"; GetFileName fills {0} with a
        /// configuration name.
        /// </summary>
        public static string BaseName => SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder + @"\{0}" + FileExtensionWithDot;

        public SpecDrivenBaseConfiguration(Guid settingsId, string settingsFullFileName, int settingsVersion)
            : base(settingsId, settingsFullFileName, settingsVersion)
        {

        }

        #region Configuration File Type

        /// <summary>
        /// Returns SpecDriven or NonSpecDriven depending on the document's root element, or null
        /// when it is neither.
        /// </summary>
        public static ConfigurationType? GetConfigurationFileType(string fileName)
        {
            _settingsFullFileName = fileName;

            PTZipFileManager pzFileManager = new PTZipFileManager(String.IsNullOrEmpty(ProjectFolderPath) ? PlantProject_.ProjectFolderPath : ProjectFolderPath);
            XmlDocument doc = pzFileManager.LoadXmlDocument(fileName);

            // A path starting with "./" from the document node matches only the root element.
            var xmlNodeList = doc.SelectSingleNode("./SpecDrivenLinkConfiguration");
            if (xmlNodeList != null)
            {
                return ConfigurationType.SpecDriven;
            }

            xmlNodeList = doc.SelectSingleNode("./NonSpecDrivenLinkConfiguration");
            if (xmlNodeList != null)
            {
                return ConfigurationType.NonSpecDriven;
            }

            return null;
        }

        #endregion

        [XmlIgnore]
        public bool IsLinkDisabled { get; set; }

        #region Action Status

        /// <summary>
        /// True while this instance compares or clones, or while any instance is loading.
        /// </summary>
        [XmlIgnore]
        public bool IsBaseAction => IsComparing || IsLoading || IsCloning;

        [XmlIgnore]
        public bool IsComparing
        {
            get => _isComparing;
            set => _isComparing = value;
        }

        [XmlIgnore]
        public static bool IsLoading { get => _isLoading; set => _isLoading = value; }

        [XmlIgnore]
        internal bool IsCloning
        {
            get => _isCloning;
            set => _isCloning = value;
        }

        [XmlIgnore]
        public bool IsLoaded
        {
            get => _isLoaded;
            set => _isLoaded = value;
        }
        #endregion

        public abstract ConfigurationType LinkConfigType { get; }

        [XmlIgnore]
        public static string ProjectFolderPath
        {
            get
            {
                // Read again on each access, so the cached value follows the currently open
                // project.
                var projectFolderPath = PlantProject_.ProjectFolderPath;
                if (projectFolderPath != _projectFolderPath)
                {
                    _projectFolderPath = projectFolderPath;
                }
                return _projectFolderPath;
            }
        }

        // Link configuration's file name to load
        #region File Name

        [XmlIgnore]
        public string FileName
        {
            get => _fileName;
            set => _fileName = value;
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get => FileName;
            // Writes the same shared static field as FileName.
            set => _fileName = value;
        }

        public string GetFileName(string name)
        {
            // Combines folder and pattern first, then fills {0}. The name "Main" gives the project
            // folder, then the link folder, then "Main.sdc". The result is also stored as the
            // shared file name.
            _fileName = string.Format(System.IO.Path.Combine(ProjectFolderPath, BaseName), name);
            return _fileName;
        }
        #endregion

        [XmlIgnore]
        public abstract string Name { get; set; }

        [XmlAttribute]
        public abstract string Id { get; set; }

        public abstract string Save(int previousVersion = -1);
    }
}
