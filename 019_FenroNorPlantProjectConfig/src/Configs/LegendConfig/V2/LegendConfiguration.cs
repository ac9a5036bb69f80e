/*
 * Serializable settings for a legend list: title block, orientation and area, model or paper
 * space, continuation list, sort order and the mapping of classes to annotations. ToXmlFile writes
 * them into a folder as Name plus .lgdcf, first stamping Version with the lowest version the used
 * features need. FromXml reads them back from disk or, for paths under the project folder, from
 * the project zip, and rejects files whose Version is above 3. Both methods turn file-system and
 * XML errors into PTException with a resource message and set ConfigurationPath to the file's
 * folder. The project path and name are held only in memory and feed the PP and PN variables when
 * the title block file is resolved.
 */
using FenroNor.PlantProjectConfig.Exceptions;
namespace FenroNor.PlantProjectConfig.Configs.LegendConfig.V2
{
    using FenroNor.AcPlant.Project;
    using FenroNor.ElriTor.Enums;
    using FenroNor.PlantProjectConfig.Configs.Enums;
    using FenroNor.PlantProjectConfig.Utilities;
    using FenroNor.PlantToolResources.Resources;
    using FenroNor.PlantToolsCommon;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The root element name must stay LegendConfiguration, because FromXml reads the version
    /// through the XPath ./LegendConfiguration/Version before deserializing.
    /// </summary>
    [XmlRoot(ElementName = "LegendConfiguration")]
    public class LegendConfiguration
    {
        #region Fields

        public const string LegendConfigFolder = "ACPlantTools\\PlantExpressTools\\ListConfigurations";
        public const string LegendConfigurationExtension = ".lgdcf";
        /// <summary>
        /// Backing field for ProjectPath_PP; like PNVariable it is not serialized, so it has to be
        /// set after loading before TitleBlockFileNameInternal can resolve PP.
        /// </summary>
        private string PPVariable;

        private string PNVariable;

        private ClassType _classType;
        /// <summary>
        /// Folder of the file last written or read; not serialized.
        /// </summary>
        private string _configurationPath;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the LegendConfiguration class.
        /// </summary>
        private LegendConfiguration()
        {
            // Each new instance gets a fresh Id, which a stored Id element replaces when
            // deserializing. Outside this class, instances come only from CreateNew or FromXml.
            this.Id = Guid.NewGuid().ToString();
            this.MappedClassAnnotaion = new List<ClassAnnoMappedInfo>();
            this.LegendDisabled = false;
            this.ListSpace = SpaceType.Model;
            this.continueformList = false;
            this.GeneralSortOrder = SortOrderType.None;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [XmlIgnore]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the configuration version.
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public string Id { get; set; }

        [XmlIgnore]
        public string ProjectPath_PP 
        { 
            get
            {
               return PPVariable; 
            }
            set
            {
               PPVariable = value;            
            }
        }

        [XmlIgnore]
        public string ProjectName_PN 
        { 
            get
            {
               return PNVariable; 
            }
            set
            {
               PNVariable = value;            
            }
        }

        [XmlIgnore]
        public string DataSourcePathVarFileName { get; set; }

        /// <summary>
        /// Plain stored value; nothing is resolved on get or set.
        /// </summary>
        public ClassType ClassType
        {
            get
            {
                return this._classType;
            }
            set
            {
                if (this._classType != value)
                {
                    this._classType = value;
                }
            }
        }

        [XmlArray("MappedClassAnnotaion")]
        [XmlArrayItem("ClassAnnoMappedInfo")]
        public List<ClassAnnoMappedInfo> MappedClassAnnotaion { get; set; }

        public TitleBlockSource TitleBlockSourceType { get; set; }

        /// <summary>
        /// The getter resolves TitleBlockPathVarFileName through PathVariables, with PP defined as
        /// a path variable set to the project path and PN as a plain variable set to the project
        /// name. An empty TitleBlockFileName, or any exception during resolution, returns
        /// TitleBlockFileName unchanged. The setter writes the same value to both stored names, and
        /// only when it differs from TitleBlockFileName.
        /// </summary>
        [XmlIgnore]
        public string TitleBlockFileNameInternal
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(this.TitleBlockFileName))
                    {
                        PathVariables olPathVariables = new PathVariables();
                        olPathVariables.DefinePathVariable("PP");
                        olPathVariables.DefineVariable("PN");
                        olPathVariables.SetVariableValue("PP", ProjectPath_PP);
                        olPathVariables.SetVariableValue("PN",PNVariable);
                        return olPathVariables.SolvePath(this.TitleBlockPathVarFileName, true, string.Empty);
                    }
                    else
                    {
                        return this.TitleBlockFileName;
                    }
                }
                catch
                {
                    return this.TitleBlockFileName;
                }
            }
            set
            {
                if (this.TitleBlockFileName != value)
                {
                    this.TitleBlockFileName = value;
                    this.TitleBlockPathVarFileName = value;
                }
            }
        }

        public string TitleBlockFileName { get; set; }

        public string TitleBlockPathVarFileName { get; set; }

        public string TitleBlockName { get; set; }

        public double TitleBlockWidth { get; set; }

        public double TitleBlockheight { get; set; }

        public bool TitleBlock_RepeatHeader { get; set; }

        public LegendOrientationType LegendOrientationType { get; set; }

        public double LegendOrientationGap { get; set; }

        public string LegendAreaStartPoint { get; set; }

        public double LegendAreaMaxLength { get; set; }

        public double LegendAreaMaxHeight { get; set; }

        public SpaceType ListSpace { get; set; }

        public bool UpdateOnDrawingSave { get; set; }

        public bool LegendDisabled { get; set; }

        public bool continueformList { get; set; }

        public string continueformListName { get; set; }

        public double continueformListOffsetX { get; set; }

        public double continueformListOffsetY { get; set; }

        /// <summary>
        /// Gets or sets sort settings, each item in sort property selection list contains one property.
        /// </summary>
        public string GeneralSortProperty { get; set; }

        /// <summary>
        /// Gets or sets sort order property.
        /// </summary>
        public SortOrderType GeneralSortOrder { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Takes a folder, not a file path, and creates it when missing. The file is Name plus
        /// .lgdcf in that folder; for example Legend1 in folder F gives F\Legend1.lgdcf, and that
        /// full path is returned. An existing file is truncated and overwritten, otherwise a new
        /// one is created.
        /// </summary>
        public string ToXmlFile(string path)
        {
            if (!Directory.Exists(path))
            {
                // Each directory error is mapped to its own resource message, and the original
                // exception is kept as the inner exception.
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch (ArgumentException e)
                {
                    throw new PTException(string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_InvalidDirectory, path), e);
                }
                catch (UnauthorizedAccessException e)
                {
                    throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, e);
                }
                catch (PathTooLongException e)
                {
                    throw new PTException(PlantToolsResources.Msg_PathTooLong, e);
                }
                catch (DirectoryNotFoundException e)
                {
                    throw new PTException(string.Format(FenroNor.PlantToolResources.Resources.PlantToolsResources.Msg_PathNotFound, path), e);
                }
                catch (IOException e)
                {
                    throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, e);
                }
            }

            try
            {
                // Version comes from the features in use rather than from the loaded file, so a
                // file read with a higher number is saved with whichever of Version1 or Version2
                // the current settings need.
                LegendConfigurationVersion requiredVersion = this.GetRequiredMinimumVersion();

                this.Version = (int)requiredVersion;

                // ConfigurationPath is the folder holding the file, as FromXml sets it.
                this.ConfigurationPath = path;

                string fullFileName = Path.Combine(path, this.Name + LegendConfigurationExtension);
                FileMode fileMode = File.Exists(fullFileName) ? FileMode.Truncate : FileMode.CreateNew;
                FileStream fileStream = new FileStream(fullFileName, fileMode, FileAccess.Write);
                XmlSerializer serializer = new XmlSerializer(this.GetType());
                serializer.Serialize(fileStream, this);
                fileStream.Close();
                return fullFileName;
            }
            catch (SecurityException e)
            {
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, e);
            }
            catch (InvalidOperationException e)
            {
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, e);
            }
            catch (IOException e)
            {
                throw new PTException(PlantToolsResources.Msg_ErrorDuringFileSaving, e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new PTException(PlantToolsResources.Msg_SavePermissionRequired, e);
            }
        }

        public static LegendConfiguration CreateNew()
        {
            return new LegendConfiguration();
        }

        [XmlIgnore]
        public string ConfigurationPath
        {
            get
            {
                return this._configurationPath;
            }

            set
            {
                this._configurationPath = value;
            }
        }

        /// <summary>
        /// Reads the text from disk. If the file is not there and the path starts with the project
        /// folder (compared ignoring case), it is read from the project zip through
        /// PTZipFileManager. Returns null when neither source gives any text.
        /// </summary>
        public static LegendConfiguration FromXml(string filePath)
        {

            string data = null;
            if (File.Exists(filePath))
            {
                data = File.ReadAllText(filePath);
            }
            else
            {
                string prjPath = PlantProject_.ProjectFolderPath;
                if (!String.IsNullOrEmpty(prjPath) && filePath.StartsWith(prjPath, StringComparison.OrdinalIgnoreCase))
                {
                    PTZipFileManager olFileManager = new PTZipFileManager(prjPath);
                    if (olFileManager.FileExists(filePath))
                    {
                        data = olFileManager.ReadFileFromZip(filePath);
                    }
                }
            }


            if (!string.IsNullOrEmpty(data))
            {            
                try
                {
                    // first check the version of the file
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(data);
                    // A missing Version element skips the check, and the file is deserialized as
                    // it is.
                    XmlNode vnode = doc.SelectSingleNode("./LegendConfiguration/Version");
                    if (vnode != null)
                    {
                        // int.Parse throws FormatException on non-numeric text, and
                        // XmlDocument.LoadXml throws XmlException; both are reported below as an
                        // invalid configuration file.
                        int version = int.Parse(vnode.InnerText);
                        // Versions up to 3 load, while 4 or more fail with Msg_UnsupportedVersion;
                        // that PTException matches none of the catch clauses below and reaches the
                        // caller unchanged.
                        if (version > 3)
                        {
                            throw new PTException(PlantToolsResources.Msg_UnsupportedVersion);
                        }
                    }

                    using (StringReader stringReader = new StringReader(data))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(LegendConfiguration));
                        LegendConfiguration result = (LegendConfiguration)serializer.Deserialize(stringReader);
                        // Name and ConfigurationPath come from the path, not from the XML, so a
                        // renamed file loads under its new name.
                        result.Name = Path.GetFileNameWithoutExtension(filePath);
                        result.ConfigurationPath = Path.GetDirectoryName(filePath);
                        return result;
                    }
                }   
                catch (InvalidOperationException e)
                {
                    throw new PTException(PlantToolsResources.InvalidConfigFile, e);
                }
                catch (XmlException e)
                {
                    throw new PTException(PlantToolsResources.InvalidConfigFile, e);
                }
                catch (FormatException e)
                {
                    throw new PTException(PlantToolsResources.InvalidConfigFile, e);
                }
                catch (FileNotFoundException e)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_FileNotFound, filePath), e);
                }
                catch (SecurityException e)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_OpenPermissionRequired, filePath), e);
                }
                catch (PathTooLongException e)
                {
                    throw new PTException(PlantToolsResources.Msg_PathTooLong, e);
                }
                catch (DirectoryNotFoundException e)
                {
                    throw new PTException(string.Format(PlantToolsResources.Msg_PathNotFound, filePath), e);
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the required minimum version for this configuration.
        /// </summary>
        /// <returns>Returns the required minimum version.</returns>
        private LegendConfigurationVersion GetRequiredMinimumVersion()
        {
            // Sorting counts only when both a sort order other than None and a non-empty sort
            // property are set; an order other than None with an empty property still gives
            // Version1.
            if (this.GeneralSortOrder != SortOrderType.None && !string.IsNullOrEmpty(this.GeneralSortProperty))
            {
                return LegendConfigurationVersion.Version2;
            }

            return LegendConfigurationVersion.Version1;
        }

        /// <summary>
        /// Clears the lists.
        /// </summary>
        private void ClearLists()
        {
            this.MappedClassAnnotaion.Clear();
        }

        public override string ToString()
        {
            // base.ToString gives the type name, so the text reads as the type name, V2, Name and
            // Id.
            return $"{base.ToString()} V2: <{Name}>, <{Id}>";
        }

        #endregion Methods
    }
}
