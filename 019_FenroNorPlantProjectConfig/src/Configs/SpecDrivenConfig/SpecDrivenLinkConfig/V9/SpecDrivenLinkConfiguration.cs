/*
 * Holds the settings that link plant classes to an external spec data source, with XML
 * persistence, change tracking and migration of older settings files. Every construction replaces
 * the static Instance. Load raises the base IsLoading flag so that property setters skip their
 * side effects, such as clearing dependent lists or filling defaults, while the file is read; it
 * then upgrades pre-version-9 files on disk or inside the project zip and reads them again. After
 * a load or a save, MakeSaveCopy stores a deep clone. Save compares the object against that clone
 * through Compare and writes only when they differ, recording in Version the lowest format version
 * the content needs.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Serialization;
using FenroNor.AcPlant.Database;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using log4net;
using Exception = System.Exception;
using OperationCanceledException = System.OperationCanceledException;
using StringExtensions = FenroNor.PlantToolsCommon.StringExtensions;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.V9
{
    using SpecsFilterColumnInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.SpecsFilterColumnInfo;
    using SpecDrivenBaseConfiguration = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.SpecDrivenBaseConfiguration;
    using PropertyPair = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.PropertyPair;
    using PropertyMapping = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.PropertyMapping;
    using PortInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.PortInfo;
    using PortColumnInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.PortColumnInfo;
    using OppositeFlangeInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.OppositeFlangeInfo;
    using MappedColumnInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.MappedColumnInfo;
    using LinkedPortColumnInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.LinkedPortColumnInfo;
    using LinkedColumnInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.LinkedColumnInfo;
    using ClassPropertiesMap = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.ClassPropertiesMap;
    using ClassCatalogPorts = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.ClassCatalogPorts;
    using BranchClass = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.BranchClass;
    using AutopipeNPORule = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.AutopipeNPORule;
    using AttributeFlowUserRuleDefinition = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.AttributeFlowUserRuleDefinition;
    using AttributeFlowUserRule = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.AttributeFlowUserRule;
    using AttributeFlowProperty = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.AttributeFlowProperty;
    using AttributeFlowPortsInfo = FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.V1.AttributeFlowPortsInfo;
    /// <summary>
    /// The settings class itself. Its list properties are compared, hashed and cloned element by
    /// element, so a new list property has to be added to Compare, GetHashCode, AssignFrom and,
    /// where it depends on the source table, ClearLists.
    /// </summary>
    [XmlRoot(ElementName = "SpecDrivenLinkConfiguration")]
    public class SpecDrivenLinkConfiguration : SpecDrivenBaseConfiguration
    {
        [XmlIgnore]
        public const int ActualSettingsVersion = 9;

        /// <summary>
        /// Fixed identifier handed to the base constructor for this settings kind; it is the same
        /// for every instance, unlike Id and the data GUID.
        /// </summary>
        public static readonly Guid _settingsId = new Guid("bdcf49d8-4b92-400b-a0fe-074c7bcf4ed7");
        /// <summary>
        /// Last object made current, either by construction or by Save; Clone restores it when it
        /// builds a save copy so that the copy does not take its place.
        /// </summary>
        private static SpecDrivenLinkConfiguration _settings;
        /// <summary>
        /// Deep clone taken by MakeSaveCopy after Load and after each write; Save compares against
        /// it to decide whether anything changed.
        /// </summary>
        private SpecDrivenLinkConfiguration _saveCopy;

        /// <summary>
        /// Default class list that the ClassNames getter copies when the configured list is null or
        /// empty.
        /// </summary>
        private static readonly List<string> _possibleSpecLinkClasses = new List<string> { "InLineAssets", "InlineInstruments" };
        // For Singleton instance
        private static SpecDrivenLinkConfiguration _instance;
        /// <summary>
        /// Placeholder property name used by the default attribute-flow properties when no
        /// SpecColumn is set; CheckAttributeFlowSpecProperty swaps it for the real column once
        /// SpecColumn is assigned.
        /// </summary>
        private const string AttributeFlowPropertySpecColumn = "#SpecColumn#";
        /// <summary>
        /// Separator put between a port name and a column name by AssemblePortColumnName.
        /// </summary>
        public const string PortColumnNameSplitter = "°";

        #region Logging

        /// <summary>
        /// Resolves the logger on each access rather than caching it in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #endregion Logging

        /// <summary>
        /// Per-instance identity that is copied by AssignFrom and checked by Compare, so a clone
        /// compares equal to its source, while two configurations built separately differ even when
        /// every setting matches.
        /// </summary>
        Guid _specDrivenLinkConfigurationGuid = Guid.NewGuid();
        [XmlIgnore]
        public int _actualSettingsVersion = 9;
        /// <summary>
        /// Flag that both file-name setters and the DataSourceFileName getter pass by reference to
        /// PathVariablesUtilities.
        /// </summary>
        private bool _hasFilePathChanges;
        private string _dataSourceFileNameInternal;
        private string _dataSourceFileName;
        private Dictionary<string, string> _dataSourceLocalizedProperties;
        private string _baseClassName;
        private List<string> _classNames;
        /// <summary>
        /// Initial source table name; changing it later outside loading clears the dependent lists
        /// through ClearLists.
        /// </summary>
        private string _externalTableName = "EngineeringItems";
        private DataSourceEntityType _externalDbEntityType;
        private string _specColumn;
        private ClassType _classType;
        private string _pidSymbolColumn;
        private List<string> _flangeEndTypes;
        private string _fastenerClassNode;
        /// <summary>
        /// Cache behind WeldingPointClasses, built from WeldingClasses on first read; only
        /// WeldingClasses is written to XML.
        /// </summary>
        private List<string> _weldingPointClasses = null;
        private List<AttributeFlowProperty> _attributeFlowProperties = null;

        /// <summary>
        /// Serialized under the ImagePath element; the version-4 migration overwrites that element
        /// with DefaultImagePath.
        /// </summary>
        [XmlElement(ElementName = "ImagePath")]
        public string ImageDirectory = DefaultImagePath;

        #region Constructors / destructors

        /// <summary>
        /// Builds a configuration with empty lists and feature defaults, and makes it the current
        /// singleton. The base receives the fixed settings id, the base file name and version 9.
        /// </summary>
        public SpecDrivenLinkConfiguration()
            : base(_settingsId, _settingsFullFileName, ActualSettingsVersion)
        {
            // Every construction, including the ones inside the Instance getter, CreateNew and
            // Clone, makes the new object both Instance and _settings.
            Instance = _settings = this;
            Id = Guid.NewGuid().ToString();

            DataSourceType = DataSourceType.Udl;
            ClassSpecColumns = new List<LinkedColumnInfo>();
            FilterColumns = new List<SpecsFilterColumnInfo>();
            MappedColumns = new List<MappedColumnInfo>();
            ClassesCatalogPorts = new List<ClassCatalogPorts>();
            ColumnsOrder = new List<string>();
            MappedPortColumns = new List<PortColumnInfo>();
            OppositeFlanges = new List<OppositeFlangeInfo>();
            PIDToP3DPropertiesMap = new List<ClassPropertiesMap>();
            PortsInfo = new List<PortInfo>();
            AutopipeNPORules = new List<AutopipeNPORule>();

            // Defaults that Compare and GetRequiredMinimumVersion read: AutoPipe and catalog data
            // on, a comma as the multi-value separator, link enabled, and flange selection not
            // driven by symbol end types.
            AutoPipeEnabled = true;
            CatalogDataEnabled = true;
            MultipleValueSeparator = ",";
            LinkDisabled = false;
            UseSymbolEndTypesForFlangeSelection = false;

            AttributeFlowEnabled = true;
            TriggerAttributeFlowWhenDeletingSegmentBreakers = false;
            // Defaults come from the same factory that IsUsingDefaultAttributeFlowPortsInfo
            // compares against, so a fresh object counts as using the default ports info:
            // disabled, no prefixes set, and suffixes _Inlet, _Outlet, _3 and _4.
            AttributeFlowPortsInfo = CreateDefaultAttributeFlowPortsInfo();

            // Runs after the lists are created so that its loops walk non-null lists.
            SpecDrivenLinkConfigurationInit();

            // Both version fields start at 9; Save later replaces Version with the minimum version
            // the content requires.
            SettingsVersion = Version = ActualSettingsVersion;
        }

        #endregion Constructors / destructors

        #region Properties

        /// <summary>
        /// Singleton access to the current settings instance
        /// </summary>
        [XmlIgnore]
        public static SpecDrivenLinkConfiguration Instance
        {
            // Creates a configuration lazily on first access. Because the constructor stores
            // itself in _instance, any later construction also changes what this getter returns.
            get
            {
                if (_instance == null) { _instance = new SpecDrivenLinkConfiguration(); }
                return _instance;
            }
            internal set => _instance = value;
        }

        /// <summary>
        /// Method called from ctror to init class
        /// </summary>
        private void SpecDrivenLinkConfigurationInit()
        {
            // Picks TargetColumn as the first mapped column sharing an ExternalColumn with a class
            // spec column, scanning the class spec columns in order. The inner break leaves only
            // the mapped-column loop, so the outer check stops the scan once a match is found.
            foreach (LinkedColumnInfo classSpecCol in ClassSpecColumns)
            {
                foreach (MappedColumnInfo mappedCol in MappedColumns)
                {
                    if (classSpecCol.ExternalColumn == mappedCol.ExternalColumn)
                    {
                        TargetColumn = mappedCol;
                        break;
                    }
                }

                // Without this check, a later class spec column could overwrite the first match.
                if (TargetColumn != null)
                { break; }
            }
        }

        public override ConfigurationType LinkConfigType => ConfigurationType.SpecDriven;

        [XmlIgnore]
        public override string Name { get; set; }

        public override string Id { get; set; }

        /// <summary>
        /// In-memory form of the data source path. Both setters fill both backing fields through
        /// SetFileNameFormats and differ only in the flag they pass, so the two properties stay in
        /// step whichever one is assigned.
        /// </summary>
        [XmlIgnore]
        public string DataSourceFileNameInternal
        {
            get => _dataSourceFileNameInternal;
            set => PathVariablesUtilities.SetFileNameFormats(value, true, out _dataSourceFileName, out _dataSourceFileNameInternal, ref _hasFilePathChanges);
        }

        [XmlElement(ElementName = "DataSourceFileName")]
        public string DataSourceFileName
        {
            // The serialized form is produced on read from _dataSourceFileName rather than stored,
            // and the read can also update _hasFilePathChanges.
            get => PathVariablesUtilities.GetFileNameFormats(_dataSourceFileName, false, ref _hasFilePathChanges);
            set => PathVariablesUtilities.SetFileNameFormats(value, false, out _dataSourceFileName, out _dataSourceFileNameInternal, ref _hasFilePathChanges);
        }

        [XmlIgnore]
        public Dictionary<string, string> DataSourceLocalizedProperties
        {
            get => _dataSourceLocalizedProperties;
            set => _dataSourceLocalizedProperties = value;
        }

        public DataSourceType DataSourceType { get; set; }

        /// <summary>
        /// The class, table and entity-type setters share one pattern. While loading they store the
        /// value as is; otherwise a changed value clears the lists that were built against the old
        /// source. For example, changing BaseClassName from one class to another empties
        /// ClassSpecColumns, MappedColumns and the other lists handled by ClearLists.
        /// </summary>
        public string BaseClassName
        {
            get => _baseClassName;
            set
            {
                // Loading must not clear lists, since the serializer may set the lists before or
                // after this property.
                if (IsLoading)
                {
                    _baseClassName = value;
                    return;
                }

                if (_baseClassName != value)
                {
                    _baseClassName = value;
                    ClearLists();
                }
            }
        }

        [XmlArray("ClassNameDefinitions")]
        [XmlArrayItem("ClassName")]
        public List<string> ClassNames
        {
            // Outside loading, a null or empty list is replaced by a copy of
            // PossibleSpecLinkClasses. Any read, including those in Compare, GetHashCode and
            // GetValidClassName, can therefore fill the defaults; while loading, a null list stays
            // null.
            get
            {
                if (!IsLoading)
                {
                    if (_classNames == null || _classNames.Count == 0)
                    {
                        // Do the copy here so that the user config doesn't need to create one.
                        _classNames = new List<string>(PossibleSpecLinkClasses);
                    }
                }
                return _classNames;
            }
            // A different list reference, even one with the same entries, clears the dependent
            // lists; assigning the same reference leaves them alone. ClassType uses this by
            // setting null so that the next read refills the defaults.
            set
            {
                if (IsLoading)
                {
                    _classNames = value;
                    return;
                }

                if (_classNames != value)
                {
                    _classNames = value;
                    ClearLists();
                }

                _classNames = value;
            }
        }

        /// <summary>
        /// Name of the external table read for spec data; defaults to the value of
        /// _externalTableName.
        /// </summary>
        public string ExternalTableName
        {
            get => _externalTableName;
            set
            {
                if (IsLoading)
                {
                    _externalTableName = value;
                    return;
                }

                // Same clear-on-change rule as BaseClassName.
                if (_externalTableName != value)
                {
                    _externalTableName = value;
                    ClearLists();
                }
            }
        }

        public DataSourceEntityType ExternalDbEntityType
        {
            get => _externalDbEntityType;
            set
            {
                if (IsLoading)
                {
                    _externalDbEntityType = value;
                    return;
                }

                if (_externalDbEntityType != value)
                {
                    _externalDbEntityType = value;
                    ClearLists();
                }
            }
        }

        /// <summary>
        /// Serialized front for SpecColumnInternal. Both branches store the value through
        /// SpecColumnInternal, so the attribute-flow placeholder is replaced during loading as
        /// well.
        /// </summary>
        public string SpecColumn
        {
            get => SpecColumnInternal;
            set
            {
                if (IsLoading)
                {
                    SpecColumnInternal = value;
                    return;
                }

                if (SpecColumnInternal != value)
                {
                    SpecColumnInternal = value;
                }
            }
        }

        /// <summary>
        /// Outside loading, reading AttributeFlowProperties inside the check can create the default
        /// properties. Because _specColumn is already stored at that point, the defaults then use
        /// the new column name directly.
        /// </summary>
        [XmlIgnore]
        public string SpecColumnInternal
        {
            get => _specColumn;
            set
            {
                _specColumn = value;
                CheckAttributeFlowSpecProperty();
            }
        }

        public bool CatalogDataEnabled { get; set; }

        public ClassType ClassType
        {
            get => _classType;
            set
            {
                if (IsLoading)
                {
                    _classType = value;
                    return;
                }

                // A different class type drops the class list, which clears the dependent lists
                // through the ClassNames setter; the next read of ClassNames yields the default
                // classes.
                if (_classType != value)
                {
                    _classType = value;
                    ClassNames = null;
                }
            }
        }

        public List<LinkedColumnInfo> ClassSpecColumns { get; set; }

        [XmlIgnore]
        public List<SpecsFilterColumnInfo> FilterColumns { get; set; }

        public List<MappedColumnInfo> MappedColumns { get; set; }

        public List<PortColumnInfo> MappedPortColumns { get; set; }

        public List<string> ColumnsOrder { get; set; }

        [XmlElement(ElementName = "ImageColumn")]
        public string ImageExternalColumnName { get; set; }

        public string ImageSize { get; set; }

        public string PIDSymbolColumn
        {
            get => _pidSymbolColumn;
            set
            {
                if (IsLoading)
                {
                    _pidSymbolColumn = value;
                    return;
                }

                if (_pidSymbolColumn != value) { _pidSymbolColumn = value; }
            }
        }

        public bool AutoPipeEnabled { get; set; }

        public List<PortInfo> PortsInfo { get; set; }

        public string PartFamilyClassProperty { get; set; }

        public string PartFamilySpecProperty { get; set; }

        public List<ClassCatalogPorts> ClassesCatalogPorts { get; set; }

        public string FlangesClassName { get; set; }

        public string DefaultFlangeSymbol { get; set; }

        public List<OppositeFlangeInfo> OppositeFlanges { get; set; }

        /// <summary>
        /// Parsed view of EndTypesForFlangesNames, built once while the cache is null. For example,
        /// "RF,FF" gives ["RF","FF"]. Later assignments to EndTypesForFlangesNames alone, as in
        /// AssignFrom, do not rebuild an existing cache.
        /// </summary>
        [XmlIgnore]
        public List<string> EndTypesForFlanges
        {
            get
            {
                if (_flangeEndTypes == null)
                {
                    _flangeEndTypes = new List<string>();
                    if (!string.IsNullOrEmpty(EndTypesForFlangesNames))
                    {
                        string[] endTypes = EndTypesForFlangesNames.Split(',');
                        _flangeEndTypes.AddRange(endTypes);
                    }
                }
                return _flangeEndTypes;
            }
            set
            {
                _flangeEndTypes = value;
                // Keeps the serialized string in step; an empty or null list stores null rather
                // than an empty string. For example, ["RF","FF"] is stored as "RF,FF".
                if (value != null && value.Count > 0)
                {
                    EndTypesForFlangesNames = string.Join(",", value);
                }
                else
                {
                    EndTypesForFlangesNames = null;
                }
            }
        }

        [XmlElement(ElementName = "EndTypesForFlanges")]
        public string EndTypesForFlangesNames { get; set; }

        public string NPOOwnerPortNumberProperty { get; set; }

        public string FastenerClassNode
        {
            get => _fastenerClassNode;
            set
            {
                if (IsLoading)
                {
                    _fastenerClassNode = value;
                    return;
                }

                if (_fastenerClassNode != value) { _fastenerClassNode = value; }
            }
        }

        public List<AutopipeNPORule> AutopipeNPORules { get; set; }

        /// <summary>
        /// Parsed view of the serialized WeldingClasses string, split on commas and cached in the
        /// same way as EndTypesForFlanges.
        /// </summary>
        [XmlIgnore]
        public List<string> WeldingPointClasses
        {
            get
            {
                if (_weldingPointClasses == null)
                {
                    _weldingPointClasses = new List<string>();
                    if (!string.IsNullOrEmpty(WeldingClasses))
                    {
                        string[] _weldClasses = WeldingClasses.Split(',');
                        _weldingPointClasses.AddRange(_weldClasses);
                    }
                }
                return _weldingPointClasses;
            }
            set
            {
                _weldingPointClasses = value;
                if (_weldingPointClasses != null && _weldingPointClasses.Count > 0)
                {
                    var _weldingClasses = "";
                    _weldingClasses = string.Join<string>(",", _weldingPointClasses);
                    // Both string properties receive the joined value, but only WeldingClasses
                    // carries an XML element.
                    WeldingPointClassNames = WeldingClasses = _weldingClasses;
                }
                else
                {
                    WeldingPointClassNames = WeldingClasses = null;
                }
            }
        }
        [XmlIgnore]
        public string WeldingPointClassNames { get; set; }

        [XmlElement(ElementName = "WeldingPointClasses")]
        public string WeldingClasses { get; set; }

        [XmlArray("BranchSymbolClasses")]
        [XmlArrayItem(typeof(BranchClass), ElementName = "BranchClass")]
        public List<BranchClass> BranchSymbolClasses { get; set; }

        public string P3D_PIDPnPIDProperty { get; set; }

        public string PipeLineGroup_SizeProperty { get; set; }

        public string PipeLineGroup_SpecProperty { get; set; }

        public List<ClassPropertiesMap> PIDToP3DPropertiesMap { get; set; }

        public string MultipleValueSeparator { get; set; }

        /// <summary>
        /// Wraps the base IsLinkDisabled so that it is serialized under this name.
        /// </summary>
        public bool LinkDisabled
        {
            get => IsLinkDisabled;
            set => IsLinkDisabled = value;
        }

        public bool UseSymbolEndTypesForFlangeSelection { get; set; }

        public bool AttributeFlowEnabled { get; set; }

        public bool TriggerAttributeFlowWhenDeletingSegmentBreakers { get; set; }

        /// <summary>
        /// Outside loading, a null list is replaced by the two default properties from
        /// CreateDefaultAttributeFlowProperties. Readers such as Compare, GetHashCode and
        /// AssignFrom therefore see the defaults instead of null once loading is over.
        /// </summary>
        public List<AttributeFlowProperty> AttributeFlowProperties
        {
            get
            {
                if (!IsLoading)
                {
                    if (_attributeFlowProperties == null)
                    {
                        _attributeFlowProperties = CreateDefaultAttributeFlowProperties();
                    }
                }

                return _attributeFlowProperties;
            }
            // Unlike the source-related setters, a change here clears nothing.
            set
            {
                if (IsLoading)
                {
                    _attributeFlowProperties = value;
                    return;
                }

                if (_attributeFlowProperties != value)
                {
                    _attributeFlowProperties = value;
                }

                _attributeFlowProperties = value;
            }
        }

        public List<AttributeFlowUserRuleDefinition> AttributeFlowUserRuleDefinitions { get; set; }

        public AttributeFlowPortsInfo AttributeFlowPortsInfo { get; set; }

        [XmlIgnore]
        public MappedColumnInfo TargetColumn { get; set; }

        #region Helper methods

        /// <summary>
        /// Lists every external column in use, paired with whether it is shown: class spec columns
        /// are always paired with true, mapped columns with their own Visible flag. Duplicates are
        /// kept.
        /// </summary>
        [XmlIgnore]
        public List<KeyValuePair<string, bool>> UsedExternalColumns
        {
            get
            {
                List<KeyValuePair<string, bool>> returnColumns = new List<KeyValuePair<string, bool>>();
                foreach (LinkedColumnInfo columnInfo in ClassSpecColumns)
                {
                    returnColumns.Add(new KeyValuePair<string, bool>(columnInfo.ExternalColumn, true));
                }

                foreach (MappedColumnInfo mappedCol in MappedColumns)
                {
                    returnColumns.Add(new KeyValuePair<string, bool>(mappedCol.ExternalColumn, mappedCol.Visible));
                }

                return returnColumns;
            }
        }

        /// <summary>
        /// Class-side column names of ClassSpecColumns, in list order.
        /// </summary>
        [XmlIgnore]
        public StringCollection LinkedClassColumns
        {
            get
            {
                StringCollection returnColumns = new StringCollection();
                foreach (LinkedColumnInfo classSpecCol in ClassSpecColumns)
                {
                    returnColumns.Add(classSpecCol.ClassColumn);
                }

                return returnColumns;
            }
        }

        #endregion Helper methods

        public int Version { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns the first entry of ClassNames that the object is of, so the order of ClassNames
        /// decides the result when several match. Returns null for a null manager, an invalid id or
        /// no match.
        /// </summary>
        public string GetValidClassName(DataLinksManager dataLinksMng, ObjectId objectId)
        {
            if (dataLinksMng == null || !objectId.IsValid)
            { return null; }

            string validClassName = null;
            foreach (string className in ClassNames)
            {
                if (dataLinksMng.IsObjectOfType(objectId, className))
                {
                    validClassName = className;
                    break;
                }
            }

            return validClassName;
        }

        /// <summary>
        /// Convert.ToInt32 throws an OverflowException when RowId does not fit in an int.
        /// </summary>
        public string GetValidClassName(DataLinksManager dataLinksMng, PlantObjectId plantObjectId)
        {
            return GetValidClassName(dataLinksMng, Convert.ToInt32(plantObjectId.RowId), plantObjectId.ObjectType);
        }

        /// <summary>
        /// Narrows to int in the same way, and goes on without a plant object type, so the database
        /// fallback below stays active.
        /// </summary>
        public string GetValidClassName(DataLinksManager dataLinksMng, long rowId)
        {
            return GetValidClassName(dataLinksMng, Convert.ToInt32(rowId));
        }

        /// <summary>
        /// Tests the configured classes first; with no match, and a type of P3DObject or None, it
        /// falls back to the name of the table holding the row in the process-power database. The
        /// result can therefore be a class that is not in ClassNames.
        /// </summary>
        public string GetValidClassName(DataLinksManager dataLinksMng, int rowId, PlantObjectType plantObjectType = PlantObjectType.None)
        {
            if (dataLinksMng == null)
            { return null; }

            string validClassName = null;
            foreach (string className in ClassNames)
            {
                if (dataLinksMng.IsObjectOfType(rowId, className))
                {
                    validClassName = className;
                    break;
                }
            }

            if (string.IsNullOrEmpty(validClassName))
            {
                if (plantObjectType == PlantObjectType.P3DObject ||
                    plantObjectType == PlantObjectType.None)
                {
                    PnPDatabase acpProjectPart = PlantDatabase.ACPProcessPower;
                    if (acpProjectPart != null)
                    {
                        // A row missing from the database, or no open database, leaves the result
                        // null.
                        PnPRow projectPartRow = acpProjectPart.GetRow(rowId);
                        if (projectPartRow != null)
                        {
                            validClassName = projectPartRow.Table.Name;
                        }
                    }
                }
            }

            return validClassName;
        }

        /// <summary>
        /// For example, port "S1" and column "Size" give "S1°Size".
        /// </summary>
        public static string AssemblePortColumnName(string portName, string columnName)
        {
            return portName + PortColumnNameSplitter + columnName;
        }

        /// <summary>
        /// Exposes the per-instance GUID that Compare and GetHashCode include.
        /// </summary>
        [XmlIgnore]
        public Guid SpecDrivenLinkConfigurationDataGuid
        {
            get => _specDrivenLinkConfigurationGuid;
            set => _specDrivenLinkConfigurationGuid = value;
        }

        /// <summary>
        /// The only error checked is AutoPipe being enabled without a P&amp;ID symbol column; an
        /// empty or whitespace-only column name counts as missing.
        /// </summary>
        [XmlIgnore]
        public bool HasErrors
        {
            get
            {
                if (AutoPipeEnabled && string.IsNullOrWhiteSpace(PIDSymbolColumn)) { return true; }
                return false;
            }
        }

        /// <summary>
        /// This configuration adds no extra files; the list is left untouched whether or not
        /// forDownload is set.
        /// </summary>
        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            return false;
        }

        /// <summary>
        /// Value comparison in three stages: scalar settings, then whether each list is null on one
        /// side only, then each list element by element at equal indexes, checking the element GUID
        /// before the element type's own inequality operator. Order matters, so the same items in
        /// another order compare unequal. Name is not compared.
        /// </summary>
        public bool Compare(SpecDrivenLinkConfiguration second)
        {
            if (second == null) { return false; }

            // AttributeFlowPortsInfo is compared with the inequality of its own type, and the data
            // GUID is included here, so only clones or configurations sharing that GUID can
            // compare equal.
            if
            (
                LinkConfigType != second.LinkConfigType ||

                Version != second.Version ||
                Id != second.Id ||
                BaseClassName != second.BaseClassName ||
                DataSourceFileName != second.DataSourceFileName ||
                DataSourceType != second.DataSourceType ||
                ExternalDbEntityType != second.ExternalDbEntityType ||
                SpecColumn != second.SpecColumn ||
                CatalogDataEnabled != second.CatalogDataEnabled ||
                ClassType != second.ClassType ||
                ExternalTableName != second.ExternalTableName ||
                WeldingClasses != second.WeldingClasses ||
                ImageDirectory != second.ImageDirectory ||

                ImageExternalColumnName != second.ImageExternalColumnName ||
                ImageSize != second.ImageSize ||
                PIDSymbolColumn != second.PIDSymbolColumn ||
                AutoPipeEnabled != second.AutoPipeEnabled ||
                PartFamilyClassProperty != second.PartFamilyClassProperty ||
                PartFamilySpecProperty != second.PartFamilySpecProperty ||
                FlangesClassName != second.FlangesClassName ||
                DefaultFlangeSymbol != second.DefaultFlangeSymbol ||
                EndTypesForFlangesNames != second.EndTypesForFlangesNames ||
                NPOOwnerPortNumberProperty != second.NPOOwnerPortNumberProperty ||
                FastenerClassNode != second.FastenerClassNode ||
                P3D_PIDPnPIDProperty != second.P3D_PIDPnPIDProperty ||
                PipeLineGroup_SizeProperty != second.PipeLineGroup_SizeProperty ||
                PipeLineGroup_SpecProperty != second.PipeLineGroup_SpecProperty ||
                MultipleValueSeparator != second.MultipleValueSeparator ||
                LinkDisabled != second.LinkDisabled ||
                UseSymbolEndTypesForFlangeSelection != second.UseSymbolEndTypesForFlangeSelection ||

                AttributeFlowEnabled != second.AttributeFlowEnabled ||
                TriggerAttributeFlowWhenDeletingSegmentBreakers != second.TriggerAttributeFlowWhenDeletingSegmentBreakers ||
                AttributeFlowPortsInfo != second.AttributeFlowPortsInfo ||


                SpecDrivenLinkConfigurationDataGuid != second.SpecDrivenLinkConfigurationDataGuid

            )
            {
                return false;
            }

            // Reading ClassNames or AttributeFlowProperties here can fill their defaults on either
            // object, so a null list on one side may not count as null once it is read.
            if (ClassNames != null && second.ClassNames == null ||
                ClassNames == null && second.ClassNames != null)
            {
                return false;
            }

            if (ClassSpecColumns != null && second.ClassSpecColumns == null ||
                ClassSpecColumns == null && second.ClassSpecColumns != null)
            {
                return false;
            }

            if (MappedColumns != null && second.MappedColumns == null ||
                MappedColumns == null && second.MappedColumns != null)
            {
                return false;
            }

            if (MappedPortColumns != null && second.MappedPortColumns == null ||
                MappedPortColumns == null && second.MappedPortColumns != null)
            {
                return false;
            }

            if (ColumnsOrder != null && second.ColumnsOrder == null ||
                ColumnsOrder == null && second.ColumnsOrder != null)
            {
                return false;
            }

            if (PortsInfo != null && second.PortsInfo == null ||
                PortsInfo == null && second.PortsInfo != null)
            {
                return false;
            }

            if (ClassesCatalogPorts != null && second.ClassesCatalogPorts == null ||
                ClassesCatalogPorts == null && second.ClassesCatalogPorts != null)
            {
                return false;
            }

            if (OppositeFlanges != null && second.OppositeFlanges == null ||
                OppositeFlanges == null && second.OppositeFlanges != null)
            {
                return false;
            }

            if(AutopipeNPORules != null && second.AutopipeNPORules == null ||
                AutopipeNPORules == null && second.AutopipeNPORules != null)
            {
                return false;
            }

            if (PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap == null ||
                PIDToP3DPropertiesMap == null && second.PIDToP3DPropertiesMap != null)
            {
                return false;
            }

            if (AttributeFlowProperties != null && second.AttributeFlowProperties == null ||
                AttributeFlowProperties == null && second.AttributeFlowProperties != null)
            {
                return false;
            }

            if (AttributeFlowUserRuleDefinitions != null && second.AttributeFlowUserRuleDefinitions == null ||
                AttributeFlowUserRuleDefinitions == null && second.AttributeFlowUserRuleDefinitions != null)
            {
                return false;
            }

            if (BranchSymbolClasses != null && second.BranchSymbolClasses == null ||
                BranchSymbolClasses == null && second.BranchSymbolClasses != null)
            {
                return false;
            }

            // Strings are compared by value at each index; ["A","B"] and ["B","A"] differ.
            if (ClassNames != null && second.ClassNames != null)
            {
                if (ClassNames.Count != second.ClassNames.Count)
                {
                    return false;
                }

                for (var i = 0; i < ClassNames.Count; i++)
                {
                    var value1 = ClassNames[i];
                    var value2 = second.ClassNames[i];
                    if (value2 == null || value1 != value2)
                    {
                        return false;
                    }
                }
            }

            // The per-element pattern repeated for every list below: differing GUIDs mean unequal;
            // matching GUIDs then defer to the element type's != operator.
            if (ClassSpecColumns != null && second.ClassSpecColumns != null)
            {
                if (ClassSpecColumns.Count != second.ClassSpecColumns.Count)
                {
                    return false;
                }

                for (var i = 0; i < ClassSpecColumns.Count; i++)
                {
                    LinkedColumnInfo info1 = ClassSpecColumns[i];
                    LinkedColumnInfo info2 = second.ClassSpecColumns[i];

                    if (info1.LinkedColumnInfoGuid != info2.LinkedColumnInfoGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (MappedColumns != null && second.MappedColumns != null)
            {
                if (MappedColumns.Count != second.MappedColumns.Count)
                {
                    return false;
                }

                for (var i = 0; i < MappedColumns.Count; i++)
                {
                    MappedColumnInfo info1 = MappedColumns[i];
                    MappedColumnInfo info2 = second.MappedColumns[i];

                    if (info1.MappedColumnInfoGuid != info2.MappedColumnInfoGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (MappedPortColumns != null && second.MappedPortColumns != null)
            {
                if (MappedPortColumns.Count != second.MappedPortColumns.Count)
                {
                    return false;
                }

                for (var i = 0; i < MappedPortColumns.Count; i++)
                {
                    PortColumnInfo info1 = MappedPortColumns[i];
                    PortColumnInfo info2 = second.MappedPortColumns[i];
                    if (info1.PortColumnInfoGuid != info2.PortColumnInfoGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (ColumnsOrder != null && second.ColumnsOrder != null)
            {
                if (ColumnsOrder.Count != second.ColumnsOrder.Count)
                {
                    return false;
                }

                for (var i = 0; i < ColumnsOrder.Count; i++)
                {
                    string value1 = ColumnsOrder[i];
                    string value2 = second.ColumnsOrder[i];
                    if (value2 == null || value1 != value2)
                    {
                        return false;
                    }
                }
            }

            if (PortsInfo != null && second.PortsInfo != null)
            {
                if (PortsInfo.Count != second.PortsInfo.Count)
                {
                    return false;
                }

                for (var i = 0; i < PortsInfo.Count; i++)
                {
                    PortInfo info1 = PortsInfo[i];
                    PortInfo info2 = second.PortsInfo[i];
                    if (info1.PortInfoGuid != info2.PortInfoGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (ClassesCatalogPorts != null && second.ClassesCatalogPorts != null)
            {
                if (ClassesCatalogPorts.Count != second.ClassesCatalogPorts.Count)
                {
                    return false;
                }

                for (var i = 0; i < ClassesCatalogPorts.Count; i++)
                {
                    ClassCatalogPorts info1 = ClassesCatalogPorts[i];
                    ClassCatalogPorts info2 = second.ClassesCatalogPorts[i];
                    if (info1.ClassCatalogPortsGuid != info2.ClassCatalogPortsGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (OppositeFlanges != null && second.OppositeFlanges != null)
            {
                if (OppositeFlanges.Count != second.OppositeFlanges.Count)
                {
                    return false;
                }

                for (var i = 0; i < OppositeFlanges.Count; i++)
                {
                    OppositeFlangeInfo info1 = OppositeFlanges[i];
                    OppositeFlangeInfo info2 = second.OppositeFlanges[i];

                    if (info1.OppositeFlangeInfoGuid != info2.OppositeFlangeInfoGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (AutopipeNPORules != null && second.AutopipeNPORules != null)
            {
                if (AutopipeNPORules.Count != second.AutopipeNPORules.Count)
                {
                    return false;
                }

                for (var i = 0; i < AutopipeNPORules.Count; i++)
                {
                    AutopipeNPORule info1 = AutopipeNPORules[i];
                    AutopipeNPORule info2 = second.AutopipeNPORules[i];

                    if (info1.AutopipeNPORuleGuid != info2.AutopipeNPORuleGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (PIDToP3DPropertiesMap != null && second.PIDToP3DPropertiesMap != null)
            {
                if (PIDToP3DPropertiesMap.Count != second.PIDToP3DPropertiesMap.Count)
                {
                    return false;
                }

                for (var i = 0; i < PIDToP3DPropertiesMap.Count; i++)
                {
                    ClassPropertiesMap info1 = PIDToP3DPropertiesMap[i];
                    ClassPropertiesMap info2 = second.PIDToP3DPropertiesMap[i];

                    if (info1.ClassPropertiesMapGuid != info2.ClassPropertiesMapGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            // The placeholder name and a real spec column name differ here, so two configurations
            // that are otherwise alike can compare unequal before SpecColumn has been applied to
            // one of them.
            if (AttributeFlowProperties != null && second.AttributeFlowProperties != null)
            {
                if (AttributeFlowProperties.Count != second.AttributeFlowProperties.Count)
                {
                    return false;
                }

                for (var i = 0; i < AttributeFlowProperties.Count; i++)
                {
                    AttributeFlowProperty info1 = AttributeFlowProperties[i];
                    AttributeFlowProperty info2 = second.AttributeFlowProperties[i];
                    if (info1.AttributeFlowPropertyGuid != info2.AttributeFlowPropertyGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (AttributeFlowUserRuleDefinitions != null && second.AttributeFlowUserRuleDefinitions != null)
            {
                if (AttributeFlowUserRuleDefinitions.Count != second.AttributeFlowUserRuleDefinitions.Count)
                {
                    return false;
                }

                for (var i = 0; i < AttributeFlowUserRuleDefinitions.Count; i++)
                {
                    AttributeFlowUserRuleDefinition info1 = AttributeFlowUserRuleDefinitions[i];
                    AttributeFlowUserRuleDefinition info2 = second.AttributeFlowUserRuleDefinitions[i];

                    if (info1.AttributeFlowUserRuleDefinitionGuid != info2.AttributeFlowUserRuleDefinitionGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            if (BranchSymbolClasses != null && second.BranchSymbolClasses != null)
            {
                if (BranchSymbolClasses.Count != second.BranchSymbolClasses.Count)
                {
                    return false;
                }

                for (int i = 0; i < BranchSymbolClasses.Count; i++)
                {
                    BranchClass info1 = BranchSymbolClasses[i];
                    BranchClass info2 = second.BranchSymbolClasses[i];

                    if (info1.BranchClassGuid != info2.BranchClassGuid)
                    {
                        return false;
                    }
                    else
                    {
                        if (info2 == null || info1 != info2)
                        {
                            return false;
                        }
                    }
                }
            }

            // Reached only when every scalar and every list matched.
            return true;
        }

        /// <summary>
        /// Hides object.Equals(object, object) for calls made inside this class. Two nulls are
        /// equal and one null is unequal; otherwise both arguments are cast, which throws
        /// InvalidCastException for any other type.
        /// </summary>
        public static bool Equals(object first, object second)
        {
            if (first == null && second == null) { return true;  }

            if (first == null) { return false; }

            if (second == null) { return false; }

            return ((SpecDrivenLinkConfiguration)first).Compare((SpecDrivenLinkConfiguration)second);
        }

        /// <summary>
        /// Instance equality routed through Compare, so dictionaries and the == operator agree with
        /// it.
        /// </summary>
        public override bool Equals(object second)
        {
            if (second == null) { return false; }

            if (!(second is SpecDrivenLinkConfiguration))
            {
                return false;
            }

            return Compare((SpecDrivenLinkConfiguration)second);
        }

        /// <summary>
        /// Both operators go through the static Equals, so comparing a configuration with null does
        /// not throw; Save depends on this when _saveCopy is still null.
        /// </summary>
        public static bool operator ==(SpecDrivenLinkConfiguration first, SpecDrivenLinkConfiguration second)
        {
            return Equals(first, second);
        }

        public static bool operator !=(SpecDrivenLinkConfiguration first, SpecDrivenLinkConfiguration second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Covers the fields of Compare, in order, apart from ExternalTableName, WeldingClasses and
        /// ImageDirectory. An empty list and a null list contribute
        /// the same value.
        /// </summary>
        public override int GetHashCode()
        {
            // Each step multiplies by 3 and XORs in the next value, with unchecked arithmetic so
            // that overflow wraps. For example, the first step computes 7 * 3 = 21 and XORs it
            // with the hash of LinkConfigType.
            unchecked
            {
                int hash = 7;
                hash = hash * 3 ^ LinkConfigType.GetHashCode();
                hash = hash * 3 ^ Version.GetHashCode();
                hash = hash * 3 ^ (Id != null ? Id.GetHashCode() : 0);
                hash = hash * 3 ^ (BaseClassName != null ? BaseClassName.GetHashCode() : 0);
                hash = hash * 3 ^ (DataSourceFileName != null ? DataSourceFileName.GetHashCode() : 0);
                hash = hash * 3 ^ DataSourceType.GetHashCode();
                hash = hash * 3 ^ ExternalDbEntityType.GetHashCode();
                hash = hash * 3 ^ (SpecColumn != null ? SpecColumn.GetHashCode() : 0);
                hash = hash * 3 ^ CatalogDataEnabled.GetHashCode();
                hash = hash * 3 ^ ClassType.GetHashCode();
                hash = hash * 3 ^ (ImageExternalColumnName != null ? ImageExternalColumnName.GetHashCode() : 0);
                hash = hash * 3 ^ (ImageSize != null ? ImageSize.GetHashCode() : 0);
                hash = hash * 3 ^ (PIDSymbolColumn != null ? PIDSymbolColumn.GetHashCode() : 0);
                hash = hash * 3 ^ AutoPipeEnabled.GetHashCode();
                hash = hash * 3 ^ (PartFamilyClassProperty != null ? PartFamilyClassProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (PartFamilySpecProperty != null ? PartFamilySpecProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (FlangesClassName != null ? FlangesClassName.GetHashCode() : 0);
                hash = hash * 3 ^ (DefaultFlangeSymbol != null ? DefaultFlangeSymbol.GetHashCode() : 0);
                hash = hash * 3 ^ (EndTypesForFlangesNames != null ? EndTypesForFlangesNames.GetHashCode() : 0);
                hash = hash * 3 ^ (NPOOwnerPortNumberProperty != null ? NPOOwnerPortNumberProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (FastenerClassNode != null ? FastenerClassNode.GetHashCode() : 0);
                hash = hash * 3 ^ (P3D_PIDPnPIDProperty != null ? P3D_PIDPnPIDProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (PipeLineGroup_SizeProperty != null ? PipeLineGroup_SizeProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (PipeLineGroup_SpecProperty != null ? PipeLineGroup_SpecProperty.GetHashCode() : 0);
                hash = hash * 3 ^ (MultipleValueSeparator != null ? MultipleValueSeparator.GetHashCode() : 0);
                hash = hash * 3 ^ LinkDisabled.GetHashCode();
                hash = hash * 3 ^ UseSymbolEndTypesForFlangeSelection.GetHashCode();

                hash = hash * 3 ^ AttributeFlowEnabled.GetHashCode();
                hash = hash * 3 ^ TriggerAttributeFlowWhenDeletingSegmentBreakers.GetHashCode();
                // Unlike the other reference members, this one is not null-checked, so
                // AttributeFlowPortsInfo must be set before hashing.
                hash = hash * 3 ^ AttributeFlowPortsInfo.GetHashCode();

                // List items are folded in order, so reordering a list changes the hash, just as
                // it breaks Compare.
                if (ClassNames != null && ClassNames.Count > 0)
                {
                    foreach (string item in ClassNames)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (ClassSpecColumns != null && ClassSpecColumns.Count > 0)
                {
                    foreach (LinkedColumnInfo item in ClassSpecColumns)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (MappedColumns != null && MappedColumns.Count > 0)
                {
                    foreach (MappedColumnInfo item in MappedColumns)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (MappedPortColumns != null && MappedPortColumns.Count > 0)
                {
                    foreach (PortColumnInfo item in MappedPortColumns)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (ColumnsOrder != null && ColumnsOrder.Count > 0)
                {
                    foreach (string item in ColumnsOrder)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (PortsInfo != null && PortsInfo.Count > 0)
                {
                    foreach (PortInfo item in PortsInfo)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (ClassesCatalogPorts != null && ClassesCatalogPorts.Count > 0)
                {
                    foreach (ClassCatalogPorts item in ClassesCatalogPorts)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (OppositeFlanges != null && OppositeFlanges.Count > 0)
                {
                    foreach (OppositeFlangeInfo item in OppositeFlanges)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (AutopipeNPORules != null && AutopipeNPORules.Count > 0)
                {
                    foreach (AutopipeNPORule item in AutopipeNPORules)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (PIDToP3DPropertiesMap != null && PIDToP3DPropertiesMap.Count > 0)
                {
                    foreach (ClassPropertiesMap item in PIDToP3DPropertiesMap)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (AttributeFlowProperties != null && AttributeFlowProperties.Count > 0)
                {
                    foreach (AttributeFlowProperty item in AttributeFlowProperties)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (AttributeFlowUserRuleDefinitions != null && AttributeFlowUserRuleDefinitions.Count > 0)
                {
                    foreach (AttributeFlowUserRuleDefinition item in AttributeFlowUserRuleDefinitions)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                if (BranchSymbolClasses != null && BranchSymbolClasses.Count > 0)
                {
                    foreach (BranchClass item in BranchSymbolClasses)
                    {
                        hash = hash * 3 ^ (item.GetHashCode());
                    }
                }
                else
                {
                    hash = hash * 3 ^ 0;
                }

                // The per-instance GUID goes in last, so configurations built separately seldom
                // share a hash.
                hash = hash * 3 ^ SpecDrivenLinkConfigurationDataGuid.GetHashCode();

                return hash;
            }
        }

        /// <summary>
        /// Swaps the placeholder name in the attribute-flow properties for the configured spec
        /// column. Nothing changes while SpecColumn is null or empty, and property names that are
        /// already real are left as they are.
        /// </summary>
        private void CheckAttributeFlowSpecProperty()
        {
            if (AttributeFlowProperties != null && !string.IsNullOrEmpty(SpecColumn))
            {
                foreach (AttributeFlowProperty flowProp in AttributeFlowProperties)
                {
                    if (flowProp.PropertyName == AttributeFlowPropertySpecColumn)
                    {
                        flowProp.PropertyName = SpecColumn;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the two default flow properties: Size, which passes spec breaks, same-value
        /// branches and off-page connectors, and the spec column, which passes reducers, same-value
        /// branches and off-page connectors. IsUsingDefaultAttributeFlowProperties rebuilds this
        /// list to compare against, so changing it changes what counts as default.
        /// </summary>
        private List<AttributeFlowProperty> CreateDefaultAttributeFlowProperties()
        {
            List<AttributeFlowProperty> flowProps = new List<AttributeFlowProperty>();

            AttributeFlowProperty flowProp = new AttributeFlowProperty
            {
                PropertyName = "Size",
                PassCheckPoints = new List<AttributeFlowCheckPoint>()
            };

            flowProp.PassCheckPoints.Add(AttributeFlowCheckPoint.SpecBreakSymbol);
            flowProp.PassCheckPoints.Add(AttributeFlowCheckPoint.BranchSameValue);
            flowProp.PassCheckPoints.Add(AttributeFlowCheckPoint.OffPageConnector);
            flowProps.Add(flowProp);

            flowProp = new AttributeFlowProperty();
            // Once SpecColumn is set, for example to "Spec", the second property is named "Spec";
            // before that it carries the placeholder that CheckAttributeFlowSpecProperty replaces
            // later.
            if (!string.IsNullOrEmpty(SpecColumn))
            {
                flowProp.PropertyName = SpecColumn;
            }
            else
            {
                flowProp.PropertyName = AttributeFlowPropertySpecColumn;
            }
            flowProp.PassCheckPoints = new List<AttributeFlowCheckPoint>()
            {
                AttributeFlowCheckPoint.ReducerSymbol,
                AttributeFlowCheckPoint.BranchSameValue,
                AttributeFlowCheckPoint.OffPageConnector,
            };
            flowProps.Add(flowProp);

            return flowProps;
        }

        /// <summary>
        /// Default ports info with port suffixes only; the prefixes stay at whatever the type
        /// leaves unset.
        /// </summary>
        private AttributeFlowPortsInfo CreateDefaultAttributeFlowPortsInfo()
        {

            return new AttributeFlowPortsInfo()
            {
                Enabled = false,
                Port1Suffix = "_Inlet",
                Port2Suffix = "_Outlet",
                Port3Suffix = "_3",
                Port4Suffix = "_4",
            };
        }

        /// <summary>
        /// Returns true only when the list has the same count as a freshly built default list and
        /// every entry has the same name at the same index. Where both checkpoint lists exist, they
        /// must also hold the same checkpoints in the same order. An entry whose checkpoint list is
        /// null on either side is accepted on its name alone.
        /// </summary>
        private bool IsUsingDefaultAttributeFlowProperties()
        {
            if (AttributeFlowProperties != null)
            {
                List<AttributeFlowProperty> defAttrFlowProperties = CreateDefaultAttributeFlowProperties();
                if (defAttrFlowProperties != null && defAttrFlowProperties.Count == AttributeFlowProperties.Count)
                {
                    // Despite its name, this flag means "still equal to the defaults" and turns
                    // false at the first mismatch.
                    bool isDifferent = true;
                    for (int i = 0; i < defAttrFlowProperties.Count; i++)
                    {
                        if (AttributeFlowProperties[i].PropertyName != defAttrFlowProperties[i].PropertyName)
                        {
                            isDifferent = false;
                            break;
                        }

                        if (AttributeFlowProperties[i].PassCheckPoints != null && defAttrFlowProperties[i].PassCheckPoints != null)
                        {
                            if (AttributeFlowProperties[i].PassCheckPoints.Count != defAttrFlowProperties[i].PassCheckPoints.Count)
                            {
                                isDifferent = false;
                                break;
                            }
                            else
                            {
                                // The break leaves only this inner loop, but the flag is already
                                // false, so the method still returns false.
                                for (int j = 0; j < defAttrFlowProperties[i].PassCheckPoints.Count; j++)
                                {
                                    if (AttributeFlowProperties[i].PassCheckPoints[j] != defAttrFlowProperties[i].PassCheckPoints[j])
                                    {
                                        isDifferent = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (isDifferent)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true for a null ports info or one that matches the defaults in Enabled and every
        /// prefix and suffix; any single difference returns false.
        /// </summary>
        private bool IsUsingDefaultAttributeFlowPortsInfo()
        {
            if (AttributeFlowPortsInfo != null)
            {
                AttributeFlowPortsInfo attrFlowPortsInfo = CreateDefaultAttributeFlowPortsInfo();
                if (attrFlowPortsInfo.Enabled != AttributeFlowPortsInfo.Enabled ||
                    attrFlowPortsInfo.Port1Prefix != AttributeFlowPortsInfo.Port1Prefix ||
                    attrFlowPortsInfo.Port2Prefix != AttributeFlowPortsInfo.Port2Prefix ||
                    attrFlowPortsInfo.Port3Prefix != AttributeFlowPortsInfo.Port3Prefix ||
                    attrFlowPortsInfo.Port4Prefix != AttributeFlowPortsInfo.Port4Prefix ||
                    attrFlowPortsInfo.Port1Suffix != AttributeFlowPortsInfo.Port1Suffix ||
                    attrFlowPortsInfo.Port2Suffix != AttributeFlowPortsInfo.Port2Suffix ||
                    attrFlowPortsInfo.Port3Suffix != AttributeFlowPortsInfo.Port3Suffix ||
                    attrFlowPortsInfo.Port4Suffix != AttributeFlowPortsInfo.Port4Suffix
                    )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses the format version to record on save; the first matching rule wins. Any
        /// BranchSymbolClasses list, even an empty one, gives Version8. The segment-breaker trigger
        /// or custom ports info gives Version7, user rules give Version6, enabled flow with default
        /// properties gives Version4, and everything else gives Version5.
        /// </summary>
        private SpecDrivenLinkConfigurationVersion GetRequiredMinimumVersion()
        {
            if (BranchSymbolClasses != null)
            {
                return SpecDrivenLinkConfigurationVersion.Version8;
            }
            else if (TriggerAttributeFlowWhenDeletingSegmentBreakers || !IsUsingDefaultAttributeFlowPortsInfo())
            {
                // For example, a configuration straight from the constructor has no branch
                // classes, no trigger, default ports info and no user rules, but flow enabled with
                // default properties, so it reaches Version4 rather than this rule.
                return SpecDrivenLinkConfigurationVersion.Version7;
            }
            else if (AttributeFlowUserRuleDefinitions != null && AttributeFlowUserRuleDefinitions.Count > 0)
            {
                return SpecDrivenLinkConfigurationVersion.Version6;
            }
            else if (AttributeFlowEnabled && IsUsingDefaultAttributeFlowProperties())
            {
                return SpecDrivenLinkConfigurationVersion.Version4;
            }

            // Reached, for example, when attribute flow is disabled or its properties differ from
            // the defaults.
            return SpecDrivenLinkConfigurationVersion.Version5;
        }

        #endregion Methods

        #region Save / Load logic

        /// <summary>
        /// Snapshot compared by Save; it is not serialized.
        /// </summary>
        [XmlIgnore]
        public SpecDrivenLinkConfiguration SaveCopy
        {
            get => _saveCopy;
            set => _saveCopy = value;
        }

        /// <summary>
        /// Takes a deep clone while keeping the current singleton, so the snapshot never becomes
        /// Instance.
        /// </summary>
        public void MakeSaveCopy()
        {
            SaveCopy = Clone(true);
        }

        public SpecDrivenLinkConfiguration Clone(bool makeSaveCopy = false)
        {
            // Constructing the clone runs the constructor, which makes the clone the static
            // Instance; for a save copy the previous values are restored afterwards. IsCloning is
            // raised on both this object and the clone for the duration of AssignFrom.
            var instance = _instance;
            var settings = _settings;
            // IsCloning is raised on both objects before AssignFrom runs and lowered on both once
            // it returns.
            var clone = new SpecDrivenLinkConfiguration { IsCloning = (IsCloning = true) };

            clone.AssignFrom(this, makeSaveCopy);
            clone.IsCloning = IsCloning = false;

            if (makeSaveCopy)
            {
                _instance = instance;
                _settings = settings;
            }

            return clone;
        }

        /// <summary>
        /// Copies every setting from src into this object through the property setters. Scalars
        /// come first, so the clear-on-change setters for class, table, entity type and class type
        /// act on the old lists before those lists are replaced. Lists are rebuilt with cloned
        /// elements; a null source list leaves this object's own list in place, which for a fresh
        /// clone is the empty list from the constructor.
        /// </summary>
        public void AssignFrom(SpecDrivenLinkConfiguration src, bool makeSaveCopy = false)
        {
            Version = src.Version;
            Id = StringExtensions.StringCopy(src.Id);
            Name = StringExtensions.StringCopy(src.Name);
            BaseClassName = StringExtensions.StringCopy(src.BaseClassName);
            DataSourceFileName = StringExtensions.StringCopy(src.DataSourceFileName);
            DataSourceType = src.DataSourceType;
            ExternalDbEntityType = src.ExternalDbEntityType;
            ExternalTableName = StringExtensions.StringCopy(src.ExternalTableName);
            // Because SpecColumn is assigned before the lists, its attribute-flow check runs on
            // this object's own properties, which are replaced further down.
            SpecColumn = StringExtensions.StringCopy(src.SpecColumn);
            CatalogDataEnabled = src.CatalogDataEnabled;
            ClassType = src.ClassType;

            ImageExternalColumnName = StringExtensions.StringCopy(src.ImageExternalColumnName);
            ImageSize = StringExtensions.StringCopy(src.ImageSize);
            PIDSymbolColumn = StringExtensions.StringCopy(src.PIDSymbolColumn);
            AutoPipeEnabled = src.AutoPipeEnabled;
            PartFamilyClassProperty = StringExtensions.StringCopy(src.PartFamilyClassProperty);
            PartFamilySpecProperty = StringExtensions.StringCopy(src.PartFamilySpecProperty);
            FlangesClassName = StringExtensions.StringCopy(src.FlangesClassName);
            DefaultFlangeSymbol = StringExtensions.StringCopy(src.DefaultFlangeSymbol);
            // Only the serialized strings are copied; the cached EndTypesForFlanges and
            // WeldingPointClasses lists of this object are not reset.
            EndTypesForFlangesNames = StringExtensions.StringCopy(src.EndTypesForFlangesNames);
            NPOOwnerPortNumberProperty = StringExtensions.StringCopy(src.NPOOwnerPortNumberProperty);
            FastenerClassNode = StringExtensions.StringCopy(src.FastenerClassNode);
            P3D_PIDPnPIDProperty = StringExtensions.StringCopy(src.P3D_PIDPnPIDProperty);
            PipeLineGroup_SizeProperty = StringExtensions.StringCopy(src.PipeLineGroup_SizeProperty);
            PipeLineGroup_SpecProperty = StringExtensions.StringCopy(src.PipeLineGroup_SpecProperty);
            MultipleValueSeparator = StringExtensions.StringCopy(src.MultipleValueSeparator);
            WeldingClasses = StringExtensions.StringCopy(src.WeldingClasses);
            ImageDirectory = StringExtensions.StringCopy(src.ImageDirectory);
            LinkDisabled = src.LinkDisabled;
            UseSymbolEndTypesForFlangeSelection = src.UseSymbolEndTypesForFlangeSelection;

            AttributeFlowEnabled = src.AttributeFlowEnabled;
            TriggerAttributeFlowWhenDeletingSegmentBreakers = src.TriggerAttributeFlowWhenDeletingSegmentBreakers;
            AttributeFlowPortsInfo = src.AttributeFlowPortsInfo?.Clone(false);

            // Reading src.ClassNames may fill the default classes on the source. Duplicates are
            // dropped while copying, so ["A","B","A"] becomes ["A","B"].
            List<string> classNames = null;
            if (src.ClassNames != null)
            {
                classNames = new List<string>();
                foreach (string className in src.ClassNames)
                {
                    if (!classNames.Contains(className))
                    {
                        classNames.Add(StringExtensions.StringCopy(className));
                    }
                }
            }
            // A new list reference is always a change to the setter, so outside loading this
            // clears the dependent lists once more before they are rebuilt below.
            ClassNames = classNames; //Call the property here to allow validation

            // Null entries are kept as null at the same index, so element positions match the
            // source.
            if (src.ClassSpecColumns != null)
            {
                ClassSpecColumns = new List<LinkedColumnInfo>();
                foreach (LinkedColumnInfo item in src.ClassSpecColumns)
                {
                    ClassSpecColumns.Add(item?.Clone(false));
                }
            }

            if (src.MappedColumns != null)
            {
                MappedColumns = new List<MappedColumnInfo>();
                foreach (MappedColumnInfo item in src.MappedColumns)
                {
                    MappedColumns.Add(item?.Clone(false));
                }
            }

            if (src.MappedPortColumns != null)
            {
                MappedPortColumns = new List<PortColumnInfo>();
                foreach (PortColumnInfo item in src.MappedPortColumns)
                {
                    MappedPortColumns.Add(item?.Clone(false));
                }
            }

            if (src.ColumnsOrder != null)
            {
                ColumnsOrder = new List<string>();
                foreach (string item in src.ColumnsOrder)
                {
                    ColumnsOrder.Add(StringExtensions.StringCopy(item));
                }
            }

            if (src.PortsInfo != null)
            {
                PortsInfo = new List<PortInfo>();
                foreach (PortInfo item in src.PortsInfo)
                {
                    PortsInfo.Add(item?.Clone(false));
                }
            }

            if (src.ClassesCatalogPorts != null)
            {
                ClassesCatalogPorts = new List<ClassCatalogPorts>();
                foreach (ClassCatalogPorts item in src.ClassesCatalogPorts)
                {
                    ClassesCatalogPorts.Add(item?.Clone(false));
                }
            }

            if (src.OppositeFlanges != null)
            {
                OppositeFlanges = new List<OppositeFlangeInfo>();
                foreach (OppositeFlangeInfo item in src.OppositeFlanges)
                {
                    OppositeFlanges.Add(item?.Clone(false));
                }
            }

            if (src.AutopipeNPORules != null)
            {
                AutopipeNPORules = new List<AutopipeNPORule>();
                foreach (AutopipeNPORule item in src.AutopipeNPORules)
                {
                    AutopipeNPORules.Add(item?.Clone(false));
                }
            }

            if (src.PIDToP3DPropertiesMap != null)
            {
                PIDToP3DPropertiesMap = new List<ClassPropertiesMap>();
                foreach (ClassPropertiesMap item in src.PIDToP3DPropertiesMap)
                {
                    PIDToP3DPropertiesMap.Add(item?.Clone(false));
                }
            }

            // The source getter may create the default flow properties if the source had none.
            if (src.AttributeFlowProperties != null)
            {
                AttributeFlowProperties = new List<AttributeFlowProperty>();
                foreach (AttributeFlowProperty item in src.AttributeFlowProperties)
                {
                    AttributeFlowProperties.Add(item?.Clone(false));
                }
            }

            if (src.AttributeFlowUserRuleDefinitions != null)
            {
                AttributeFlowUserRuleDefinitions = new List<AttributeFlowUserRuleDefinition>();
                foreach (AttributeFlowUserRuleDefinition item in src.AttributeFlowUserRuleDefinitions)
                {
                    AttributeFlowUserRuleDefinitions.Add(item?.Clone(false));
                }
            }

            if (src.BranchSymbolClasses != null)
            {
                BranchSymbolClasses = new List<BranchClass>();
                foreach (BranchClass item in src.BranchSymbolClasses)
                {
                    BranchSymbolClasses.Add(item?.Clone(false));
                }
            }

            // Copying the GUID is what lets a clone, and so the save copy, compare equal to its
            // source.
            SpecDrivenLinkConfigurationDataGuid = src.SpecDrivenLinkConfigurationDataGuid;
            TargetColumn = src.TargetColumn?.Clone(false);
        }

        /// <summary>
        /// Reads in an xml file as a <see cref="SpecDrivenLinkConfiguration" /> object (version <see cref="ActualSettingsVersion"/>)
        /// </summary>
        /// <param name="fullFileName">String. The full file path of the xml settings file to read.</param>
        /// <returns><see cref="SpecDrivenLinkConfiguration" /> object (version <see cref="ActualSettingsVersion"/>)</returns>
        public static SpecDrivenLinkConfiguration Load(string fullFileName)
        {
            try
            {
                // Static base flag seen by every configuration, not only this one; the finally
                // block resets it on every exit path.
                SpecDrivenBaseConfiguration.IsLoading = true;
                SpecDrivenLinkConfiguration config = Instance.FromXmlFile<SpecDrivenLinkConfiguration>(fullFileName);
                PTZipFileManager zipFile = null;
                // An outdated configuration whose path is under the project folder but not on disk
                // is looked for in the project zip, and migrated there instead of on disk.
                if (config.Version < ActualSettingsVersion && !File.Exists(fullFileName))
                {
                    string projectFile = PlantProject_.ProjectFolderPath;
                    if (!string.IsNullOrEmpty(projectFile) && fullFileName.StartsWith(projectFile, StringComparison.OrdinalIgnoreCase))
                    {
                        PTZipFileManager pTZipFileManager = new PTZipFileManager(projectFile);
                        if (pTZipFileManager.FileExists(fullFileName))
                        {
                            zipFile = pTZipFileManager;
                        }
                    }
                }
                // Files older than version 4 get the full version-4 migration and are then read
                // again.
                if (config.Version < 4)
                {
                    if (zipFile != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(zipFile.ReadFileFromZip(fullFileName));
                        UpdateXmlVersion4Doc(doc);
                        zipFile.AddFileToZip(fullFileName, doc.OuterXml);
                    }
                    else
                    {
                        // The migrated document is written to Temp.sdc beside the original and
                        // swapped in with File.Replace, which keeps the old file as a backup. For
                        // example, a version-3 file at C:\P\a.sdc gives C:\P\Temp.sdc and the
                        // backup C:\P\a.sdc.bak.v3.
                        string newPath = fullFileName.Substring(0, fullFileName.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase)) + "\\" + "Temp.sdc";
                        UpdateXmlVersion4(newPath, fullFileName);
                        File.Replace(newPath, fullFileName, fullFileName + ".bak.v" + config.Version);
                    }
                    // Reading again picks up the migrated content, since the first read used the
                    // old layout.
                    config = Instance.FromXmlFile<SpecDrivenLinkConfiguration>(fullFileName);
                }
                else if (config.Version < ActualSettingsVersion)
                {
                    //Version 9 changed the element ClassName to BaseClassName to avoid conflict with the attribute "IsSharedClass" introduced in 2027 for iTools/ACPIdx
                    bool fileUpdated;
                    // Versions 4 to 8 need only the ClassName to BaseClassName rename; the zip
                    // entry is rewritten only when the rename happened.
                    if (zipFile != null)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(zipFile.ReadFileFromZip(fullFileName));
                        fileUpdated = UpdateXmlVersion8Doc(doc);
                        if (fileUpdated)
                        {
                            zipFile.AddFileToZip(fullFileName, doc.OuterXml);
                        }
                    }
                    else
                    {
                        fileUpdated = UpdateXmlVersion8(fullFileName);
                    }

                    // When nothing was renamed, the first read stands and the file keeps its old
                    // Version element.
                    if (fileUpdated)
                    {
                        config = Instance.FromXmlFile<SpecDrivenLinkConfiguration>(fullFileName);
                    }
                }
                else if (config.Version > ActualSettingsVersion)
                {
                    // There exists a version not supported
                    throw new PSDException(
                        PlantToolsResources.Msg_UnsupportedVersion
                    );
                }

                // The name comes from the file name rather than the XML, since Name is not
                // serialized.
                config.Name = Path.GetFileNameWithoutExtension(fullFileName);
                // The snapshot is taken after any migration, so the first Save writes only if
                // something was changed after loading.
                config.MakeSaveCopy();
                return config;
            }
            catch (InvalidOperationException e)
            {
                // Occcurs when the xml file is invalid or not readable. 
                throw new PSDException(
                    PlantToolsResources.InvalidConfigurationFile, e
                );
            }
            catch (FileNotFoundException e)
            {
                // Occcurs when the file is not found.
                throw new PSDException(
                    string.Format(PlantToolsResources.Msg_FileNotFound, fullFileName), e
                );
            }
            catch (SecurityException e)
            {
                // Occcurs when the user does not have permission to open the file
                throw new PSDException(
                    string.Format(PlantToolsResources.Msg_OpenPermissionRequired, fullFileName), e
                );
            }
            catch (PathTooLongException e)
            {
                // Occcurs when the path to the file is too long                             
                throw new PSDException(PlantToolsResources.Msg_PathTooLong, e);
            }
            catch (DirectoryNotFoundException e)
            {
                // Occcurs when the path to the file is not found
                throw new PSDException(
                    string.Format(PlantToolsResources.Msg_PathNotFound, fullFileName), e
                );
            }
            finally
            {
                SpecDrivenBaseConfiguration.IsLoading = false;
            }
        }

        /// <summary>
        /// Migrates a file on disk for the ClassName rename. The original is moved to a ".bak.v8"
        /// backup (an older backup is deleted first), the backup is read, and the upgraded document
        /// is written back under the original name. If nothing needed renaming, the backup is moved
        /// back, so the file on disk is unchanged and false is returned.
        /// </summary>
        internal static bool UpdateXmlVersion8(string fullFileName)
        {
            string newPath = fullFileName + ".bak.v8";
            if (File.Exists(newPath))
            {
                File.Delete(newPath);
            }
            File.Move(fullFileName, newPath);

            bool fileUpdated = false;
            using (var fs = new FileStream(newPath, FileMode.Open, FileAccess.ReadWrite))
            {
                var doc = new XmlDocument();
                doc.Load(fs);

                fileUpdated = UpdateXmlVersion8Doc(doc);

                // The version number set in memory is written only together with a rename; without
                // one the document is dropped.
                if (fileUpdated)
                {
                    doc.Save(fullFileName);
                    fs.Flush();
                }
                fs.Close();
            }

            if (!fileUpdated)
            {
                File.Move(newPath, fullFileName);
            }

            return fileUpdated;
        }

        /// <summary>
        /// Renames the root's ClassName element to BaseClassName in place, keeping its content and
        /// attributes, and returns whether that element existed. It expects a
        /// SpecDrivenLinkConfiguration root element with a Version child, whose text it sets to 9
        /// in every case.
        /// </summary>
        private static bool UpdateXmlVersion8Doc(XmlDocument doc)
        {
            bool fileUpdated = false;

            XmlNode spec = doc.SelectSingleNode("SpecDrivenLinkConfiguration");
            XmlNode versionNode = spec.SelectSingleNode("Version");
            versionNode.InnerText = ActualSettingsVersion.ToString();

            XmlNode classNameNode = spec.SelectSingleNode("ClassName");
            XmlNode baseClassNameNode = doc.CreateElement("BaseClassName");
            if (classNameNode != null)
            {
                fileUpdated = true;
                // The empty new element takes the old one's position first, then the children and
                // attributes are moved across. The loops rely on each move taking the node off the
                // old element, so that its counts fall to zero.
                spec.ReplaceChild(baseClassNameNode, classNameNode);

                while (classNameNode.ChildNodes.Count != 0)
                {
                    baseClassNameNode.AppendChild(classNameNode.ChildNodes[0]);
                }

                while (classNameNode.Attributes.Count != 0)
                {
                    baseClassNameNode.Attributes.Append(classNameNode.Attributes[0]);
                }
            }

            return fileUpdated;
        }

        /// <summary>
        /// Writes the version-4 migration of fullFileName to newPath and leaves the original
        /// untouched; Load then swaps the two files.
        /// </summary>
        internal static void UpdateXmlVersion4(string newPath, string fullFileName)
        {
            using (var fs = new FileStream(fullFileName, FileMode.Open, FileAccess.ReadWrite))
            {
                var doc = new XmlDocument();
                doc.Load(fs);
                UpdateXmlVersion4Doc(doc);

                doc.Save(newPath);
                fs.Flush();
                fs.Close();
            }
        }

        /// <summary>
        /// Brings an old document to the current layout. It renames ClassName,
        /// PartNumberClassProperty, PartNumberSpecProperty and ClassCatalogPorts/Ports, adds
        /// missing elements with defaults or empty content, maps old InconsistencyUpdateType
        /// values, removes FilterColumns and forces ImagePath to DefaultImagePath. Added elements
        /// go to the end of the root, and Version is set to 9.
        /// </summary>
        private static void UpdateXmlVersion4Doc(XmlDocument doc)
        {
	        XmlNode oldNode;
	        XmlNode newNode;
	        
	        XmlNode spec = doc.SelectSingleNode("SpecDrivenLinkConfiguration");
	        XmlNode versionNode = spec.SelectSingleNode("Version");
	        versionNode.InnerText = ActualSettingsVersion.ToString();

	        oldNode = spec.SelectSingleNode("ClassName");
	        newNode = doc.CreateElement("BaseClassName");
	        if (oldNode != null)
	        {
		        spec.ReplaceChild(newNode, oldNode);

		        while (oldNode.ChildNodes.Count != 0)
		        {
			        newNode.AppendChild(oldNode.ChildNodes[0]);
		        }

		        while (oldNode.Attributes.Count != 0)
		        {
			        newNode.Attributes.Append(oldNode.Attributes[0]);
		        }
	        }

	        // Together with the next check, this leaves exactly one new IsSDC element whether the
	        // file had neither name or only _IsSDC; an existing IsSDC is kept as it is.
	        oldNode = spec.SelectSingleNode("_IsSDC");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("IsSDC");
		        newNode.InnerText = "true";
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("IsSDC");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("IsSDC");
		        newNode.InnerText = "true";
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("LinkType");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("LinkType");
		        newNode.InnerText = "Source";
		        spec.AppendChild(newNode);
	        }

	        // Old files without a class type are treated as P&ID class files.
	        oldNode = spec.SelectSingleNode("ClassType");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("ClassType");
		        newNode.InnerText = "PID";
		        spec.AppendChild(newNode);
	        }

	        // Old update-type values are mapped to their new names. For example, "PIDTo3DCopy"
	        // becomes "PIDToP3DCopy" and "PIDToP3DReplace" becomes "Delete3DObject"; any other
	        // value is left as it is.
	        XmlNodeList nodeList = spec.SelectNodes("PIDToP3DPropertiesMap/ClassPropertiesMap/MappedProperties/PropertyPair/InconsistencyUpdateType");
	        if (nodeList != null && nodeList.Count > 0)
	        {
		        foreach (XmlNode item in nodeList)
		        {
			        if (item.InnerText == "PIDTo3DCopy")
			        {
				        item.InnerText = "PIDToP3DCopy";
			        }
			        else if (item.InnerText == "3DToPIDCopy")
			        {
				        item.InnerText = "P3DToPIDCopy";
			        }
			        else if (item.InnerText == "PIDToP3DReplace")
			        {
				        item.InnerText = "Delete3DObject";
			        }
		        }
	        }

	        // FilterColumns is not serialized by the current class, so the old element is dropped.
	        oldNode = spec.SelectSingleNode("FilterColumns");
	        if (oldNode != null)
	        {
		        spec.RemoveChild(oldNode);
	        }

	        // Missing list and column elements are added empty, so the file carries every element
	        // the current class writes.
	        oldNode = spec.SelectSingleNode("MappedColumns");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("MappedColumns");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("PortsInfo");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("PortsInfo");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("MappedPortColumns");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("MappedPortColumns");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("ColumnsOrder");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("ColumnsOrder");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("ImageColumn");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("ImageColumn");
		        spec.AppendChild(newNode);
	        }

	        // Any stored image path is replaced, not just filled in when missing.
	        XmlNode imagePathNode = spec.SelectSingleNode("ImagePath");
	        if (imagePathNode != null)
	        {
		        imagePathNode.InnerText = DefaultImagePath;
	        }
	        else
	        {
		        imagePathNode = doc.CreateElement("ImagePath");
		        imagePathNode.InnerText = DefaultImagePath;
		        spec.AppendChild(imagePathNode);
	        }

	        // The part-number properties are renamed to part-family ones with their content kept;
	        // when absent, an empty part-family element is added instead.
	        oldNode = spec.SelectSingleNode("PartNumberClassProperty");
	        newNode = doc.CreateElement("PartFamilyClassProperty");
	        if (oldNode != null)
	        {
		        spec.ReplaceChild(newNode, oldNode);

		        while (oldNode.ChildNodes.Count != 0)
		        {
			        newNode.AppendChild(oldNode.ChildNodes[0]);
		        }

		        while (oldNode.Attributes.Count != 0)
		        {
			        newNode.Attributes.Append(oldNode.Attributes[0]);
		        }
	        }
	        else
	        {
		        newNode = doc.CreateElement("PartFamilyClassProperty");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("PartNumberSpecProperty");
	        newNode = doc.CreateElement("PartFamilySpecProperty");
	        if (oldNode != null)
	        {
		        spec.ReplaceChild(newNode, oldNode);

		        while (oldNode.ChildNodes.Count != 0)
		        {
			        newNode.AppendChild(oldNode.ChildNodes[0]);
		        }

		        while (oldNode.Attributes.Count != 0)
		        {
			        newNode.Attributes.Append(oldNode.Attributes[0]);
		        }
	        }
	        else
	        {
		        newNode = doc.CreateElement("PartFamilySpecProperty");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("DefaultFlangeSymbol");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("DefaultFlangeSymbol");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("FlangesClassName");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("FlangesClassName");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("OppositeFlanges");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("OppositeFlanges");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("AutopipeNPORules");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("AutopipeNPORules");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("EndTypesForFlanges");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("EndTypesForFlanges");
		        spec.AppendChild(newNode);
	        }

	        // Ensures an empty FastenerClassNode element exists when the file has none.
	        XmlNode fastenerClassNode = spec.SelectSingleNode("FastenerClassNode");
	        if (fastenerClassNode == null)
	        {
		        fastenerClassNode = doc.CreateElement("FastenerClassNode");
		        spec.AppendChild(fastenerClassNode);
	        }

	        oldNode = spec.SelectSingleNode("NPOOwnerPortNumberProperty");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("NPOOwnerPortNumberProperty");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("P3D_PIDPnPIDProperty");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("P3D_PIDPnPIDProperty");
		        spec.AppendChild(newNode);
	        }

	        oldNode = spec.SelectSingleNode("PIDToP3DPropertiesMap");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("PIDToP3DPropertiesMap");
		        spec.AppendChild(newNode);
	        }

	        // Existing ClassesCatalogPorts keep their content, but each Ports child is renamed to
	        // Port. The matches are copied to a list first, so that replacing nodes does not
	        // disturb the node list being walked.
	        oldNode = spec.SelectSingleNode("ClassesCatalogPorts");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("ClassesCatalogPorts");
		        spec.AppendChild(newNode);
	        }
	        else
	        {
		        // Every ClassCatalogPorts/Ports element is renamed to Port.
		        foreach (XmlNode ccpPorts in oldNode.SelectNodes("ClassCatalogPorts/Ports").Cast<XmlNode>().ToList())
		        {
			        // Same move-children-then-attributes pattern as the ClassName rename.
			        newNode = doc.CreateElement("Port");
			        var ccpNode = ccpPorts.ParentNode;
			        ccpNode.ReplaceChild(newNode, ccpPorts);
			        while (ccpPorts.ChildNodes.Count != 0)
			        {
				        newNode.AppendChild(ccpPorts.ChildNodes[0]);
			        }

			        while (ccpPorts.Attributes.Count != 0)
			        {
				        newNode.Attributes.Append(ccpPorts.Attributes[0]);
			        }
		        }
	        }

	        // Old files without the flag are migrated with the link enabled.
	        oldNode = spec.SelectSingleNode("LinkDisabled");
	        if (oldNode == null)
	        {
		        newNode = doc.CreateElement("LinkDisabled");
		        newNode.InnerText = "false";
		        spec.AppendChild(newNode);
	        }
        }

        /// <summary>
        /// Records the minimum required version, then writes the file only when the configuration
        /// differs from its save copy, and returns the file name either way. Known permission, IO
        /// and serialization failures are rethrown as PSDException with a matching message; the
        /// inner catch logs the error before passing it on.
        /// </summary>
        public override string Save()
        {
	        try
	        {
		        // Version, which has no XmlIgnore, keeps the minimum version in the written file,
		        // while SettingsVersion is raised back to 9 just before writing.
		        Version = (int)GetRequiredMinimumVersion();
		        SettingsVersion = (int)GetRequiredMinimumVersion();

		        string fileName = GetFileName(Name);
		        // Uses the overloaded operator, so this is the value comparison from Compare; the
		        // Version just assigned takes part in it. When there is no save copy yet, the
		        // comparison with null counts as a difference.
		        if (this != _saveCopy)
		        {
			        try
			        {
				        if (string.IsNullOrEmpty(fileName))
				        {
					        fileName = SpecDrivenBaseConfiguration.FileName;
				        }
				        //In case of writing an lower config version
				        SettingsVersion = ActualSettingsVersion;

				        // With no name-based file name, the base FileName is used as the target.
				        this.ToXmlFile(this, fileName);

				        // A successful write makes this object current and takes a new snapshot,
				        // so an immediate second Save writes nothing.
				        _settings = this;
				        _settings.MakeSaveCopy();
			        }
			        catch (Exception ex)
			        {
				        Log.Error("[Save] - ex", ex);
				        throw;
			        }
		        }

		        return fileName;
	        }
	        catch (SecurityException ex)
	        {
		        throw new PSDException(PlantToolsResources.Msg_SavePermissionRequired, ex);
	        }
	        catch (InvalidOperationException ex)
	        {
		        throw new PSDException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
	        }
	        catch (IOException ex)
	        {
		        throw new PSDException(PlantToolsResources.Msg_ErrorDuringFileSaving, ex);
	        }
	        catch (UnauthorizedAccessException ex)
	        {
		        throw new PSDException(PlantToolsResources.Msg_SavePermissionRequired, ex);
	        }
        }

        /// <summary>
        /// Same as calling the constructor, so the new object also becomes Instance.
        /// </summary>
        public static SpecDrivenLinkConfiguration CreateNew()
        {
	        return new SpecDrivenLinkConfiguration();
        }

        /// <summary>
        /// Empties the lists built against the current source class, table or entity type.
        /// MappedPortColumns, ColumnsOrder and the attribute-flow lists are kept. Every cleared
        /// list must be non-null; the constructor creates all of them.
        /// </summary>
        private void ClearLists()
        {
            ClassSpecColumns.Clear();
            FilterColumns.Clear();
            MappedColumns.Clear();
            ClassesCatalogPorts.Clear();
            OppositeFlanges.Clear();
            PIDToP3DPropertiesMap.Clear();
            PortsInfo.Clear();
            AutopipeNPORules.Clear();
        }

        #endregion Save / Load logic

        /// <summary>
        /// Example output: the base text, then " &lt;guid&gt; (V9), &lt;MyConfig&gt;,
        /// &lt;False&gt;".
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()} <{SpecDrivenLinkConfigurationDataGuid.ToString()}> (V9), <{Name}>, <{LinkDisabled.ToString()}>";
        }

        /// <summary>
        /// Returns the shared static list itself, so changing it changes the defaults for every
        /// configuration; the ClassNames getter copies it before use.
        /// </summary>
        [XmlIgnore]
        public static List<string> PossibleSpecLinkClasses => _possibleSpecLinkClasses;

        /// <summary>
        /// Image folder under the machine-wide application data folder; it is used as the
        /// ImageDirectory default and by the version-4 migration.
        /// </summary>
        [XmlIgnore]
        public static string DefaultImagePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\FenroNor\\PlantTools\\General\\Images\\";
    }
}
