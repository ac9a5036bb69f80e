/*
 * Holds the whole properties-palette setup: separate lists of class configurations for the PnId
 * and P3d categories, plus palette-wide options, read from and written to one XML file. FromXml
 * loads the text from disk or, failing that, from the project zip. It then rejects a Version above
 * 2, deserializes, and, when no Version element exists, migrates the data and writes it back to
 * disk. ToXml stamps Version before serializing, so a file it writes is not migrated again on the
 * next load. The category-based accessors route to the PnId or P3d list and give nothing for
 * DrawingProject.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using log4net;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig.V2
{
    [XmlRoot("PaletteConfiguration")]
    public class PaletteConfiguration
    {
        public const string PropertiesConfigurationFileName = "PropertiesPaletteConfiguration.xml";
        public const string ProjectRelativeFolder = @"ACPlantTools\PlantExpressTools\ClassesAndProperties\";

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// The initializer runs before XmlSerializer fills the object, so a file without
        /// DropDownRows reads back as 8.
        /// </summary>
        public int DropDownRows { get; set; } = 8;

        /// <summary>
        /// Both lists start empty, and AddClassConfiguration relies on them being non-null.
        /// </summary>
        public PaletteConfiguration()
        {
            PnIdClasses = new List<ClassConfiguration>();
            P3DClasses = new List<ClassConfiguration>();
        }

        [XmlArray("PnIdClasses")]
        [XmlArrayItem("ClassConfiguration")]
        public List<ClassConfiguration> PnIdClasses { get; set; }

        [XmlArray("P3DClasses")]
        [XmlArrayItem("ClassConfiguration")]
        public List<ClassConfiguration> P3DClasses { get; set; }

        public bool RestrictValuesToPickList { get; set; }

        public bool AutocompletePickList { get; set; }

        public bool ShowClassNameForRelatedProperties { get; set; }

        public int Version { get; set; }

        /// <summary>
        /// Does a linear scan that returns the first configuration whose ClassName equals className
        /// ordinally. Returns null when the list is null or nothing matches.
        /// GetP3DClassConfiguration does the same on P3DClasses.
        /// </summary>
        public ClassConfiguration GetPnIdClassConfiguration(string className)
        {
            if (PnIdClasses == null)
                return null;

            foreach (var c in PnIdClasses)
            {
                if (c.ClassName == className)
                    return c;
            }

            return null;
        }

        public ClassConfiguration GetP3DClassConfiguration(string className)
        {
            if (P3DClasses == null)
                return null;

            foreach (var c in P3DClasses)
            {
                if (c.ClassName == className)
                    return c;
            }

            return null;
        }

        /// <summary>
        /// DrawingProject has no class list and returns null. A value outside the enum's named
        /// cases throws ArgumentOutOfRangeException.
        /// </summary>
        public ClassConfiguration GetClassConfiguration(PaletteConfigurationCategory category, string className)
        {
            switch (category)
            {
                case PaletteConfigurationCategory.PnId:
                    return GetPnIdClassConfiguration(className);
                case PaletteConfigurationCategory.P3d:
                    return GetP3DClassConfiguration(className);
                case PaletteConfigurationCategory.DrawingProject:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(category), category, null);
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made through it alter this
        /// configuration.
        /// </summary>
        public List<ClassConfiguration> GetClassesConfiguration(PaletteConfigurationCategory category)
        {
            switch (category)
            {
                case PaletteConfigurationCategory.PnId:
                    return PnIdClasses;
                case PaletteConfigurationCategory.P3d:
                    return P3DClasses;
                case PaletteConfigurationCategory.DrawingProject:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(category), category, null);
            }
        }

        /// <summary>
        /// Appends without looking for an existing entry with the same ClassName, so the lookups
        /// keep returning the earlier one. DrawingProject is ignored without error.
        /// </summary>
        public void AddClassConfiguration(PaletteConfigurationCategory category, ClassConfiguration clsConfig)
        {
            switch (category)
            {
                case PaletteConfigurationCategory.PnId:
                    PnIdClasses.Add(clsConfig);
                    break;
                case PaletteConfigurationCategory.P3d:
                    P3DClasses.Add(clsConfig);
                    break;
                case PaletteConfigurationCategory.DrawingProject:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(category), category, null);
            }
        }

        /// <summary>
        /// The folder is created when it is missing, and FileMode.Create replaces any existing
        /// file. Version is overwritten before serializing, so the written file always carries the
        /// value from GetRequiredMinimumVersion.
        /// </summary>
        public void ToXml(string filePath)
        {
            XmlSerializer serializer;
            string folderPath = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(folderPath) && !Directory.Exists(folderPath))
                Directory.CreateDirectory(folderPath);
            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                var version = GetRequiredMinimumVersion();
                Version = (int)version;
                serializer = new XmlSerializer(typeof(PaletteConfiguration));
                serializer.Serialize(stream, this);
            }
        }

        public static PaletteConfiguration FromXml(string filePath)
        {
            XmlSerializer serializer;
            PaletteConfiguration result = null;
            string xmlData = null;
            bool isFromZip = false;

            // 1. Try file system directly
            if (File.Exists(filePath))
            {
                xmlData = File.ReadAllText(filePath);
            }
            else
            {
                // 2. If not found, check if it's in the project zip
                string projectFolder = PlantProject_.ProjectFolderPath;
                // The zip is consulted only for paths under the project folder, compared
                // case-insensitively.
                if (!string.IsNullOrEmpty(projectFolder) &&
                    filePath.StartsWith(projectFolder, StringComparison.OrdinalIgnoreCase))
                {
                    var zipManager = new PTZipFileManager(projectFolder);
                    if (zipManager.FileExists(filePath))
                    {
                        xmlData = zipManager.ReadFileFromZip(filePath);
                        isFromZip = true;
                    }
                }
            }

            // An empty file, or a path found in neither place, leaves xmlData empty, and null is
            // returned.
            if (!string.IsNullOrEmpty(xmlData))
            {
                bool versionNodeExists = false;
                var xDoc = new XmlDocument();
                xDoc.LoadXml(xmlData);
                // The path is relative to the document node, so it finds Version only as a direct
                // child of a root element named PaletteConfiguration. A non-numeric value makes
                // int.Parse throw FormatException, and a version above 2 is refused with
                // PTException.
                var xmlConfigVersion = xDoc.SelectSingleNode("./PaletteConfiguration/Version");
                if (xmlConfigVersion != null)
                {
                    versionNodeExists = true;
                    int version = int.Parse(xmlConfigVersion.InnerText);
                    if (version > 2)
                        throw new PTException(PlantToolsResources.PropertiesPalette_UnsuportedConfigFileVersion);
                }

                using (var stringReader = new StringReader(xmlData))
                {
                    serializer = new XmlSerializer(typeof(PaletteConfiguration));
                    result = (PaletteConfiguration)serializer.Deserialize(stringReader);
                }

                // A missing Version element marks the data as the first format. Any exception
                // raised while migrating or saving is caught and dropped, so the deserialized
                // configuration is still returned.
                if (!versionNodeExists)
                {
                    try
                    {
                        if (MigrateConfigFromVersion1(result))
                        {
                            // Only save the migrated configuration if it was not read from the zip
                            if (!isFromZip)
                            {
                                // Writing through ToXml adds the Version element, so the next load
                                // skips this branch.
                                result.ToXml(filePath);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return result;
        }

        private PaletteConfigurationVersion GetRequiredMinimumVersion()
        {
            return PaletteConfigurationVersion.Version2;
        }

        /// <summary>
        /// For the four listed PnId classes, every group in every tab that includes all properties
        /// by default gets the class-name special property inserted at index 0, unless FindProperty
        /// already finds an equal one. Each insertion is a separate clone, so groups do not share
        /// an instance. Returns true when at least one group was changed, and that is what triggers
        /// the save in FromXml.
        /// </summary>
        private static bool MigrateConfigFromVersion1(PaletteConfiguration config)
        {
            bool wasModified = false;
            if (config.PnIdClasses != null)
            {
                var classNames = new List<string>();
                classNames.Add("EngineeringItems");
                classNames.Add("NonEngineeringItems");
                classNames.Add("PipeLineGroup");
                classNames.Add("SignalLineGroup");
                var classNameP = SpecialClassProperty.CreateClassNameProperty(false);
                foreach (string className in classNames)
                {
                    var classConfiguration = config.GetClassConfiguration(PaletteConfigurationCategory.PnId, className);
                    if (classConfiguration != null)
                    {
                        foreach (var tab in classConfiguration.Tabs)
                        {
                            foreach (var group in tab.Groups)
                            {
                                if (group.IncludeAllPropertiesByDefault)
                                {
                                    if (group.FindProperty(classNameP) is null)
                                    {
                                        group.Properties.Insert(0,
                                            classNameP == null ? null : classNameP.Clone());
                                        wasModified = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return wasModified;
        }
    }
}
