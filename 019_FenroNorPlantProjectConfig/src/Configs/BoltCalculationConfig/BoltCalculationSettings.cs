using Autodesk.ProcessPower.PnP3dObjects;
using FenroNor.ElriTor.Enums;
namespace FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Timers;
    using System.Xml.Serialization;

    using Autodesk.ProcessPower.DataLinks;
    using Autodesk.ProcessPower.DataObjects;
    using Autodesk.ProcessPower.PartsRepository;
    using Autodesk.ProcessPower.ProjectManager;

    using log4net;

    using FenroNor.AcPlant.Project;
    using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData;
    using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltLengthStandards;
    using FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltParts;
    using FenroNor.PlantProjectConfig.DataHandler;
    using FenroNor.PlantProjectConfig.Utilities;


    using PlantToolLogger;
    using PlantToolResources.Resources;
    using PlantToolsCommon;
    using PlantToolsCommon.Cloud;
    using PlantToolsCommon.Extensions;

    using DatabaseType = FenroNor.PlantProjectConfig.Configs.BoltCalculationConfig.BoltCalculationData.BoltCalculationData.DatabaseType;

    public partial class BoltCalculationSettings : ConfigsBase
    {
        public static readonly Guid _settingsId = new Guid("d3e29256-79b1-4d63-ad39-c86bb77af544");

        public const int ActualSettingsVersion = 2;

        private static BoltCalculationSettings _instance;

        /// <summary>
        /// This path is relative to the project folder. FileName combines the two.
        /// </summary>
        public const string BaseName = @"ACPlantTools\PlantExpressTools\BoltCalculation\BoltCalculation.xml";

        public const string BaseBoltCatalog = @"[AD]\PlantExpressTools\BoltCalculation\BoltCatalog.db";

        /// <summary>
        /// The default reference catalog: the shipped base catalog, with its path resolved.
        /// </summary>
        public static string BaseReferenceCatalogInternal => PathVariablesUtilities.GetProjectDirectoryFromFormula(BaseBoltCatalog);

        /// <summary>
        /// The [PP] marker is resolved against the project directory. ProjectBoltCatalog combines
        /// it with the catalog's file name.
        /// </summary>
        public const string ProjectBoltCatalogPath = @"[PP]\ACPlantTools\PlantExpressTools\BoltCalculation";

        /// <summary>
        /// The dummy null text indicating no value selected.
        /// </summary>
        public const string DummyNullText = @"***null***";

        /// <summary>
        /// The bolt set part type
        /// </summary>
        public const string PartType_BoltSet = "BoltSet";

        /// <summary>
        /// The bolt part type
        /// </summary>
        public const string PartType_Bolt = "Bolt";

        /// <summary>
        /// The washer part type
        /// </summary>
        public const string PartType_Washer = "Washer";

        /// <summary>
        /// The nut part type
        /// </summary>
        public const string PartType_Nut = "Nut";

        /// <summary>
        /// The add on part type
        /// </summary>
        public const string PartType_AddOn = "AddOn";

        public const string PartType_Table_BoltSetClass = "PET_BoltSet";
        public const string PartType_Table_SingleBoltBoltClass = "PET_Bolt";
        public const string PartType_Table_SingleBoltWasherClass = "PET_Washer";
        public const string PartType_Table_SingleBoltNutClass = "PET_Nut";

        /// <summary>
        /// The additional key_ bolt calc method
        /// </summary>
        public const string AdditionalKey_BoltCalcMethod = "BoltCalcMethod";

        /// <summary>
        /// The additional key_ user added length
        /// </summary>
        public const string AdditionalKey_UserAddedLength = "UserAddedLength";

        /// <summary>
        /// The additional key_ user defined length
        /// </summary>
        public const string AdditionalKey_UserDefinedLength = "UserDefinedLength";

        /// <summary>
        /// The additional key_ user defined bolts percent length add
        /// </summary>
        public const string AdditionalKey_UserDefinedBoltsPercentLengthAdd = "UserDefinedBoltsPercentLengthAdd";

        /// <summary>
        /// The additional key_ weight
        /// </summary>
        public const string AdditionalKey_WeightTotal = "WeightTotal";

        /// <summary>
        /// The default bolt calculate method field name
        /// </summary>
        /// <value>The default bolt calculate method field name.</value>
        public const string _defaultBoltCalcMethodFieldName = "PET_BoltCalcMethod";

        /// <summary>
        /// The default user added length field name
        /// </summary>
        /// <value>The default user added length field name.</value>
        public const string _defaultUserAddedLengthFieldName = "PET_UserAddedLength";

        /// <summary>
        /// The default user defined length field name
        /// </summary>
        /// <value>The default user defined length field name.</value>
        public const string _defaultUserDefinedLengthFieldName = "PET_UserDefinedLength";

        /// <summary>
        /// The default user defined bolts percent length add field name
        /// </summary>
        /// <value>The default user defined bolts percent length add field name.</value>
        public const string _defaultUserDefinedBoltsPercentLengthAddFieldName = "PET_UserDefinedBoltsPercent";

        /// <summary>
        /// The default weight total field name
        /// </summary>
        /// <value>The default weight total field name.</value>
        public const string _defaultWeightTotalFieldName = "PET_WeightTotal";

        /// <summary>
        /// The default prioritized part field name
        /// </summary>
        /// <value>The  prioritized part field name.</value>
        public const string _defaultPrioritizedPartFieldName = "PET_PrioritizedPart";

        /// <summary>
        /// The default spec link category field name
        /// </summary>
        /// <value>The default  category field name.</value>
        public const string _defaultSpecLinkCategoryFieldName = "PET_Bolt_PartCategory";

        private static string _projectFolderPath;
        private static string _fileName;
        private static BoltCalculationSettings _settings;

        /// <summary>
        /// The bolt catalog internal
        /// </summary>
        private string _boltCatalogInternal;

        private string _boltCatalogInternalPrevious;

        /// <summary>
        /// The bolt catalog database type
        /// </summary>
        private DatabaseType _boltCatalogDbType;

        /// <summary>
        /// The bolt catalog has connection error
        /// </summary>
        private bool _boltCatalogHasConnectionError;

        /// <summary>
        /// Indicates whether the bolt catalog connection status has already been got.
        /// </summary>
        private bool _boltCatalogConnectionChecked;

        /// <summary>
        /// The reference catalog directory
        /// </summary>
        private string _referenceCatalogInternal;

        private string _referenceCatalogInternalPrevious;

        /// <summary>
        /// The is valve catalog reg
        /// </summary>
        private Regex _isValveCatalogReg = new Regex(".*Valve.*", RegexOptions.IgnoreCase);

        /// <summary>
        /// The default flange standard property - not changeable
        /// </summary>
        private readonly string _defaultFlangeStandardProperty = "FlangeStd";

        /// <summary>
        /// The flange standard property 
        /// </summary>
        private string _flangeStandardProperty = "FlangeStd";

        /// <summary>
        /// The default prioritized part property - not changeable
        /// </summary>
        private readonly string _defaultPrioritizedPartProperty = "PET_PrioritizedPart";

        /// <summary>
        /// The prioritized part property 
        /// </summary>
        private string _priorizedPartProperty = "PET_PrioritizedPart";

        /// <summary>
        /// The default spec link category property - not changeable
        /// </summary>
        private readonly string _defaultSpecLinkCategoryProperty = "PET_Bolt_PartCategory";

        /// <summary>
        /// The spec link category property 
        /// </summary>
        private string _specLinkCategoryProperty = "PET_Bolt_PartCategory";

        /// <summary>
        /// The use spec link
        /// </summary>
        private bool _useSpecLink;

        /// <summary>
        /// The bolt type classes
        /// </summary>
        private Dictionary<BoltCalculationSettingsLevelOfDetails.LevelType, List<string>> _partTypes;

        /// <summary>
        /// The bolt configs
        /// </summary>
        private List<BoltCalculationSettingsLevelOfDetails> _levelDefinitions;

        private List<BoltCalculationSettingsColumnInfo> _proplList;

        private Dictionary<string, BoltCalculationSettingsColumnInfo> _propDefs;

        private string _defaultLengthUnit;

        private string _defaultWeightUnit;

        private List<string> _ignoreColumnsToRempve;

        private BoltLanguageClass _boltLanguageClass;

        private bool _useNominalUnitForBlockLengthConversion;

        public bool ShowBoltUpdateAfterSpecUpdate { get; set; } = true;

        private System.IO.FileSystemWatcher _boltCatalogFileSystemWatcher;

        private List<BoltCalculationSettingsAdditionalProperty> _additionalProperties;
        private readonly string _defaultFlangeStdTable = "EngineeringItems";
        private bool m_isBoltSetChecked;

        private BoltLengthStandards.BoltLengthStandards _boltLengthStandards;

        private BoltParts.BoltParts _boltParts;

        private static bool _isBoltPartForRefresh;

        private static bool _isBoltLengthForRefresh;

        /// <summary>
        /// The log.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return LogHelper.Log();
            }
        }

        [XmlIgnore]
        public Guid BoltCalculationSettingsGuid = Guid.NewGuid();

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BoltCalculationSettings"/> class.
        /// </summary>
        public BoltCalculationSettings()
            : base(_settingsId, BoltCalculationSettings.FileName, ActualSettingsVersion)
        {
            // Every construction rebinds both statics to the new object, including the
            // constructions inside Clone, Load and Instance. After any of these calls, Instance
            // refers to the most recently built object.
            _instance = _settings = this;
        }
        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static BoltCalculationSettings Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BoltCalculationSettings();
                }

                return _instance;
            }

            internal set { _instance = value; }
        }

        /// <summary>
        /// Indicates an independent copy of this instance with the same saved-state
        /// as the saved file. This is used to determine whether there are pending changes.
        /// </summary>
        [XmlIgnore]
        public BoltCalculationSettings SaveCopy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BoltCalculationSettings"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BoltCalculationSettings"/> showBoltUpdateAfterSpecUpdate.
        /// Added for compatibility with ProjectManager, unused for PELBERA
        /// </summary>
        /// <value><c>true</c> if showBoltUpdateAfterSpecUpdate; otherwise, <c>false</c>.</value>
        public int BoltUpdateAfterSpecUpdateDefault { get; set; }

        /// <summary>
        /// Gets or sets the bolt catalog.
        /// </summary>
        /// <value>
        /// The bolt catalog.
        /// </value>
        public string BoltCatalog
        {
            get
            {
                //return boltCatalog file path.
                return PathVariablesUtilities.GetProjectDirectoryWithFormula(this.BoltCatalogInternal);
            }

            set
            {
                this.BoltCatalogInternal = PathVariablesUtilities.GetProjectDirectoryFromFormula(value);
            }
        }

        /// <summary>
        /// Gets or sets the bolt catalog internal.
        /// </summary>
        /// <value>
        /// The bolt catalog internal.
        /// </value>
        [XmlIgnore]
        public string BoltCatalogInternal
        {
            get
            {
                if (string.IsNullOrEmpty(this._boltCatalogInternal))
                {
                    // Going through BoltCatalog resolves the [AD] formula of the base path into a
                    // real directory before it is stored.
                    this.BoltCatalog = BaseBoltCatalog;
                }

                // Reading this property has a side effect. When the file is missing, it shows an
                // error dialog, logs it, and falls back to the base catalog. The returned path
                // after the fallback is not checked for existence again.
                if (!System.IO.File.Exists(this._boltCatalogInternal))
                {
                    var cursor = PathVariablesUtilities.GetProjectDirectoryWithFormula(this._boltCatalogInternal);
                    var mainInstruction = PlantToolsResources.BoltCalculationSettings_BoltCatalogDlg_MainInstruction;
                    var instruction00 = string.Format(PlantToolsResources.BoltCalculationSettings_BoltCatalogDlg_Content00, cursor);
                    var instruction10 = string.Format(PlantToolsResources.BoltCalculationSettings_BoltCatalogDlg_Content10, cursor, BaseBoltCatalog);
                    var instruction11 = Environment.NewLine + PlantToolsResources.BoltCalculationSettings_BoltCatalogDlg_Content11;
                    var instruction1 = string.Join(Environment.NewLine, new List<string> { instruction10, instruction11 });
                    var content = string.Join("|", new List<string> { instruction00, instruction1 });
                    int msgId = 281;
                    FenroNor.PlantToolsCommon.GenericDialog.ShowError(msgId, null, mainInstruction, content);
                    Log.Error(content);

                    this.BoltCatalog = BaseBoltCatalog;
                }

                return this._boltCatalogInternal;
            }

            set
            {
                // The previous path is kept before overwriting. The extension is then mapped to a
                // database type.
                this._boltCatalogInternalPrevious = this._boltCatalogInternal;
                this._boltCatalogInternal = value;
                // The extension is lower-cased, so "Catalog.DB3" maps to SQLite and "x.UDL" maps
                // to OleDB. Any other extension maps to None. The value must not be null, because
                // Path.GetExtension(null) returns null and ToLower would then throw.
                switch (Path.GetExtension(this._boltCatalogInternal).ToLower())
                {
                    case ".db":
                    case ".db3":
                    case ".sqlite":
                        this.BoltCatalogDbType = DatabaseType.SQLite;
                        break;
                    case ".udl":
                        this.BoltCatalogDbType = DatabaseType.OleDB;
                        break;
                    default:
                        this.BoltCatalogDbType = DatabaseType.None;
                        break;
                }

                // Clearing the flag makes the next BoltCatalogHasConnectionError read try a fresh
                // connection against the new path.
                this._boltCatalogConnectionChecked = false;
            }
        }

        /// <summary>
        /// Gets the project bolt catalog.
        /// </summary>
        /// <value>
        /// The project bolt catalog.
        /// </value>
        [XmlIgnore]
        public string ProjectBoltCatalog
        {
            get
            {
                return Path.Combine(PathVariablesUtilities.GetProjectDirectoryFromFormula(ProjectBoltCatalogPath), Path.GetFileName(this.BoltCatalogInternal));
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BoltCalculationSettings"/> has error.
        /// </summary>
        /// <value><c>true</c> if has error; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool BoltCatalogHasError
        {
            get
            {
                // The checks short-circuit in order. A connection is attempted only when the path
                // is non-empty, not the null marker, syntactically valid and an existing file.
                // Every read of BoltCatalogInternal may also show the missing-file dialog.
                return string.IsNullOrEmpty(BoltCatalogInternal) || BoltCatalogInternal.Equals(DummyNullText) || !PathVariablesUtilities.IsValidPath(this.BoltCatalogInternal) || !System.IO.File.Exists(this.BoltCatalogInternal) || this.BoltCatalogHasConnectionError;
            }
        }

        /// <summary>
        /// Gets the bolt catalog has connection error.
        /// </summary>
        /// <value>
        /// The bolt catalog has connection error.
        /// </value>
        [XmlIgnore]
        public bool BoltCatalogHasConnectionError
        {
            get
            {
                if (!this._boltCatalogConnectionChecked)
                {
                    this._boltCatalogHasConnectionError = false;
                    bool connected = false;
                    // A null handler counts as a connection error, just like a failed TryConnect.
                    DataHandler dh = SettingsManager.Instance.BoltCalculationData.GetDataHandler(this.BoltCatalogInternal, this.BoltCatalogDbType);
                    if (dh != null)
                    {
                        connected = dh.TryConnect();
                    }

                    if (!connected)
                    {
                        this._boltCatalogHasConnectionError = true;
                    }
                }

                return this._boltCatalogHasConnectionError;
            }
        }

        [XmlIgnore]
        public DatabaseType BoltCatalogDbType
        {
            get { return this._boltCatalogDbType; }
            set { this._boltCatalogDbType = value; }
        }

        /// <summary>
        /// Gets or sets the reference catalog.
        /// </summary>
        /// <value>
        /// The reference catalog.
        /// </value>
        public string ReferenceCatalog
        {
            get
            {
                return PathVariablesUtilities.GetProjectDirectoryWithFormula(this.ReferenceCatalogInternal);
            }

            set
            {
                this.ReferenceCatalogInternal = PathVariablesUtilities.GetProjectDirectoryFromFormula(value);
            }
        }

        /// <summary>
        /// Gets or sets the reference catalog internal.
        /// </summary>
        /// <value>
        /// The reference catalog internal.
        /// </value>
        [XmlIgnore]
        public string ReferenceCatalogInternal
        {
            get
            {
                if (string.IsNullOrEmpty(this._referenceCatalogInternal))
                {
                    this._referenceCatalogInternal = BaseReferenceCatalogInternal;
                }

                return this._referenceCatalogInternal;
            }

            set
            {
                this._referenceCatalogInternalPrevious = this._referenceCatalogInternal;
                this._referenceCatalogInternal = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="BoltCalculationSettings"/> has error.
        /// </summary>
        /// <value><c>true</c> if has error; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        public bool ReferenceCatalogHasError
        {
            get
            {
                return string.IsNullOrEmpty(this.ReferenceCatalogInternal) || this.ReferenceCatalogInternal.Equals(DummyNullText) || !PathVariablesUtilities.IsValidPath(this.ReferenceCatalogInternal) || !System.IO.File.Exists(this.ReferenceCatalogInternal);
            }
        }

        /// <summary>
        /// Gets or sets the bolt language class.
        /// </summary>
        /// <value>
        /// The bolt language class.
        /// </value>
        [XmlElement("BoltLanguage")]
        public BoltLanguageClass BoltLanguageClass
        {
            get
            {
                if (this._boltLanguageClass == null)
                {
                    this._boltLanguageClass = new BoltLanguageClass();
                }

                return this._boltLanguageClass;
            }

            set { this._boltLanguageClass = value; }
        }

        [XmlIgnore]
        public string DefaultFlangeStandardProperty
        {
            get
            {
                return this._defaultFlangeStandardProperty;
            }
        }

        public string FlangeStandardProperty
        {
            get
            {
                return this._flangeStandardProperty;
            }

            set
            {
                _flangeStandardProperty = value;
            }
        }

        [XmlIgnore]
        public string DefaultFlangeStdTable
        {
            get
            {
                return this._defaultFlangeStdTable;
            }
        }

        [XmlIgnore]
        public bool FlangeStandardPropertyHasError
        {
            get
            {
                DataHandler dh = SettingsManager.Instance.BoltCalculationData.GetDataHandler("Piping", DatabaseType.PlantDataCache);
                // The handler returned for the Piping plant data cache is used without a null
                // check. The property counts as an error when its name is empty or absent from the
                // columns of EngineeringItems.
                return string.IsNullOrEmpty(FlangeStandardProperty) || !dh.GetTableColumnNames(DefaultFlangeStdTable, true).Contains(FlangeStandardProperty);
            }
        }

        [XmlIgnore]
        public string DefaultPrioritizedPartProperty
        {
            get
            {
                return this._defaultPrioritizedPartProperty;
            }
        }

        public string PrioritizedPartProperty
        {
            get
            {
                return this._priorizedPartProperty;
            }

            set
            {
                _priorizedPartProperty = value;
            }
        }

        [XmlIgnore]
        public bool PrioritizedPartPropertyHasError
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public BoltCalculationSettingsAdditionalProperty PrioritizedPartAdditionalProperty
        {
            get
            {
                // A new descriptor is built on each read. It is read-only and shown, with a
                // display name taken from the default field name rather than the configured one.
                return new BoltCalculationSettingsAdditionalProperty
                {
                    PropertyName = PrioritizedPartProperty,
                    FieldType = typeof(bool),
                    DisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(DefaultPrioritizedPartProperty),
                    DefaultValue = false.ToString(),
                    IsReadOnly = true,
                    IsHidden = false,
                };
            }
        }

        public bool UseSpecLink
        {
            get
            {
                return this._useSpecLink;
            }

            set
            {
                _useSpecLink = value;
            }
        }

        [XmlIgnore]
        public string DefaultSpecLinkCategoryProperty
        {
            get
            {
                return this._defaultSpecLinkCategoryProperty;
            }
        }

        public string SpecLinkCategoryProperty
        {
            get
            {
                return this._specLinkCategoryProperty;
            }

            set
            {
                _specLinkCategoryProperty = value;
            }
        }

        [XmlIgnore]
        public bool SpecLinkCategoryPropertyHasError
        {
            get
            {
                return false;
            }
        }

        [XmlIgnore]
        public BoltCalculationSettingsAdditionalProperty SpecLinkCategoryAdditionalProperty
        {
            get
            {
                // A new descriptor is built on each read. It is hidden and read-only, with strings
                // limited to 255 characters.
                return new BoltCalculationSettingsAdditionalProperty
                {
                    PropertyName = SpecLinkCategoryProperty,
                    FieldType = typeof(string),
                    MaxSize = 255,
                    DisplayName = SettingsManager.Instance.BoltCalculationData.GetBoltPropertyDisplayName(DefaultSpecLinkCategoryProperty),
                    IsReadOnly = true,
                    IsHidden = true,
                };
            }
        }

        public bool UseBoltSet
        {
            get { return this.m_isBoltSetChecked; }
            set { this.m_isBoltSetChecked = value; }
        }

        [XmlIgnore]
        public string DefaultLengthUnit
        {
            get
            {
                if (string.IsNullOrEmpty(this._defaultLengthUnit))
                {
                    // The default unit follows the current culture's region: "mm" for metric
                    // regions and "in" otherwise. It is computed once and then cached.
                    var ri = new RegionInfo(System.Globalization.CultureInfo.CurrentCulture.LCID);
                    this._defaultLengthUnit = ri.IsMetric ? "mm" : "in";
                }

                return this._defaultLengthUnit;
            }
        }

        [XmlIgnore]
        public string DefaultWeightUnit
        {
            get
            {
                if (string.IsNullOrEmpty(this._defaultWeightUnit))
                {
                    this._defaultWeightUnit = "kg";
                }

                return this._defaultWeightUnit;
            }
        }

        /// <summary>
        /// Levels of detail
        /// </summary>
        /// <value>
        /// The bolt definitions.
        /// </value>
        [XmlArray("LevelOfDetails")]
        [XmlArrayItem("Definition")]
        public List<BoltCalculationSettingsLevelOfDetails> LevelOfDetailsDefinitions
        {
            get
            {
                if (this._levelDefinitions == null)
                {
                    this._levelDefinitions = new List<BoltCalculationSettingsLevelOfDetails>();
                }

                return this._levelDefinitions;
            }

            set { this._levelDefinitions = value; }
        }

        /// <summary>
        /// Gets a value indicating whether bolt definitions has error.
        /// </summary>
        /// <value>
        /// <c>true</c> if bolt definitions has error; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool LevelOfDetailsDefinitionsHasError
        {
            get
            {
                foreach (BoltCalculationSettingsLevelOfDetails item in this.LevelOfDetailsDefinitions)
                {
                    if (item.HasErrors)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the bolt definition.
        /// </summary>
        /// <param name="levelType">Type of the level.</param>
        /// <returns>the defined bolt</returns>
        public BoltCalculationSettingsLevelOfDetails GetLevel(BoltCalculationSettingsLevelOfDetails.LevelType levelType)
        {
            if (this.LevelOfDetailsDefinitions == null)
            {
                return null;
            }

            try
            {
                // Single throws both when no entry exists and when two entries share the level.
                // Either case returns null, so duplicated levels make the level unfindable here.
                return this.LevelOfDetailsDefinitions.Single(o => o.BoltLevel == levelType);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(BoltCalculationSettingsLevelOfDetails item)
        {
            this.LevelOfDetailsDefinitions.Add(item);
        }

        /// <summary>
        /// Gets the bolt definitions.
        /// </summary>
        /// <value>
        /// The default definitions.
        /// </value>
        [XmlIgnore]
        public BoltCalculationSettingsLevelOfDetails BoltSetDefinitions
        {
            get
            {
                BoltCalculationSettingsLevelOfDetails defs = this.GetLevel(BoltCalculationSettingsLevelOfDetails.LevelType.BoltSet);
                // When the level is absent it is created and appended. Reading this property can
                // therefore grow LevelOfDetailsDefinitions.
                if (defs == null)
                {
                    defs = new BoltCalculationSettingsLevelOfDetails()
                    {
                        BoltLevel = BoltCalculationSettingsLevelOfDetails.LevelType.BoltSet,
                    };

                    this.LevelOfDetailsDefinitions.Add(defs);
                }

                // Definition is missing -- it is required, so generate a default list.
                if (defs.PartClasses == null || defs.PartClasses.Count == 0)
                {
                    var boltTypeClasses = new List<BoltCalculationSettingsBoltPartType>
                    {
                        new BoltCalculationSettingsBoltPartType
                        {
                            ClassName =  PartType_Table_BoltSetClass,
                            DisplayName = PlantToolsResources.BoltCalculationSettingsBoltPartType_BoltSet,
                            PartType = PartType_BoltSet,
                            IsBolt = true,
                            IsNew = true,
                            IsRemovable = false
                        },
                    };

                    defs.PartClasses = boltTypeClasses;
                }

                return defs;
            }
        }

        /// <summary>
        /// Gets the bolt definitions.
        /// </summary>
        /// <value>
        /// The default definitions.
        /// </value>
        [XmlIgnore]
        public BoltCalculationSettingsLevelOfDetails SinglePartsDefinitions
        {
            get
            {
                BoltCalculationSettingsLevelOfDetails defs = this.GetLevel(BoltCalculationSettingsLevelOfDetails.LevelType.SingleParts);
                if (defs == null)
                {
                    defs = new BoltCalculationSettingsLevelOfDetails()
                    {
                        BoltLevel = BoltCalculationSettingsLevelOfDetails.LevelType.SingleParts,
                    };

                    this.LevelOfDetailsDefinitions.Add(defs);
                }

                // Definition is missing -- it is required, so generate a default list.
                if (defs.PartClasses == null || defs.PartClasses.Count == 0)
                {
                    var boltTypeClasses = new List<BoltCalculationSettingsBoltPartType>
                    {
                        new BoltCalculationSettingsBoltPartType
                        {
                            ClassName = PartType_Table_SingleBoltBoltClass,
                            DisplayName = PlantToolsResources.BoltCalculationSettingsBoltPartType_Bolt,
                            PartType = PartType_Bolt,
                            IsBolt = true,
                            IsNew = true,
                            IsRemovable = false
                        },
                        new BoltCalculationSettingsBoltPartType
                        {
                            ClassName = PartType_Table_SingleBoltWasherClass,
                            DisplayName = PlantToolsResources.BoltCalculationSettingsBoltPartType_Washer,
                            PartType = PartType_Washer,
                            IsBolt = false,
                            IsNew = true,
                            IsRemovable = true
                        },
                        new BoltCalculationSettingsBoltPartType
                        {
                            ClassName = PartType_Table_SingleBoltNutClass,
                            DisplayName = PlantToolsResources.BoltCalculationSettingsBoltPartType_Nut,
                            PartType = PartType_Nut,
                            IsBolt = false,
                            IsNew = true,
                            IsRemovable = true
                        },
                    };

                    defs.PartClasses = boltTypeClasses;
                }

                return defs;
            }
        }

        /// <summary>
        /// Gets the part types.
        /// </summary>
        /// <value>
        /// The part types.
        /// </value>
        [XmlIgnore]
        public Dictionary<BoltCalculationSettingsLevelOfDetails.LevelType, List<string>> PartTypes
        {
            get
            {
                // An empty dictionary is replaced as well, so callers always receive a dictionary
                // owned by this instance.
                if (this._partTypes == null || this._partTypes.Count == 0)
                {
                    this._partTypes = new Dictionary<BoltCalculationSettingsLevelOfDetails.LevelType, List<string>>();
                }

                return this._partTypes;
            }

            set
            {
                this._partTypes = value;
            }
        }

        public List<string> GetPartTypes(BoltCalculationSettingsLevelOfDetails.LevelType levelType)
        {
            List<string> partTypeNames = null;
            if (this.PartTypes.ContainsKey(levelType))
            {
                partTypeNames = this.PartTypes[levelType];
            }

            // A missing or empty cached list is rebuilt and cached again. An empty list is
            // therefore never returned for a known level.
            if (partTypeNames == null || partTypeNames.Count == 0)
            {
                // settings from databases to defaults.
                switch (levelType)
                {
                    case BoltCalculationSettingsLevelOfDetails.LevelType.BoltSet:
                        partTypeNames = new List<string>() { PartType_BoltSet };
                        break;
                    case BoltCalculationSettingsLevelOfDetails.LevelType.SingleParts:
                        // When the length standards cannot supply names, the built-in Bolt, Washer
                        // and Nut set is used instead.
                        try
                        {
                            partTypeNames = this.BoltLengthStandards.PartTypeNamesList;
                        }
                        catch (Exception)
                        {
                            partTypeNames = new List<string>() { PartType_Bolt, PartType_Washer, PartType_Nut };
                        }

                        // Part types defined in the single-parts classes but unknown to the length
                        // standards are added to both the list and the standards, so the two stay
                        // in step.
                        foreach (BoltCalculationSettingsBoltPartType part in this.SinglePartsDefinitions.PartClasses)
                        {
                            if (!partTypeNames.Contains(part.PartType))
                            {
                                partTypeNames.Add(part.PartType);
                                this.BoltLengthStandards.AddPartType(part.PartType, part.IsBolt);
                            }
                        }

                        break;
                }

                // The list is sorted before caching, so callers see names in the current culture's
                // order.
                partTypeNames.Sort();
                this.PartTypes[levelType] = partTypeNames;
            }

            return partTypeNames;
        }

        public List<string> AddPartType(BoltCalculationSettingsLevelOfDetails.LevelType levelType, string partType)
        {
            List<string> partTypeList = GetPartTypes(levelType);
            // Nothing is added when the level currently has no part types. Duplicates are detected
            // case-insensitively, so "bolt" is treated as already present when "Bolt" exists.
            if (partTypeList != null && partTypeList.Count >= 1)
            {
                if (partTypeList.Contains(partType, StringComparer.CurrentCultureIgnoreCase))
                {
                    return partTypeList;
                }

                switch (levelType)
                {
                    case BoltCalculationSettingsLevelOfDetails.LevelType.BoltSet:
                        // The bolt set level keeps exactly its default part type, so additions are
                        // ignored there.
                        break;
                    case BoltCalculationSettingsLevelOfDetails.LevelType.SingleParts:
                        partTypeList.Add(partType);
                        break;
                    default:
                        break;
                }

                partTypeList.Sort();
                this.PartTypes[levelType] = partTypeList;
            }

            return partTypeList;
        }

        public bool UseNominalUnitForBlockLengthConversion
        {
            get
            {
                return this._useNominalUnitForBlockLengthConversion;
            }

            set
            {
                _useNominalUnitForBlockLengthConversion = value;
            }
        }

        /// <summary>
        /// Gets the default additional properties.
        /// </summary>
        /// <value>
        /// The default additional properties.
        /// </value>
        [XmlIgnore]
        private List<BoltCalculationSettingsAdditionalProperty> DefaultAdditionalProperties
        {
            get
            {
                // A new list with new objects is built on every read. Changes to these items never
                // persist and never affect the stored properties.
                return new List<BoltCalculationSettingsAdditionalProperty>()
                {
                    new BoltCalculationSettingsAdditionalProperty()
                    {
                        Name = AdditionalKey_BoltCalcMethod,
                        PropertyName = _defaultBoltCalcMethodFieldName,
                        DisplayName = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_DisplayName,
                        FieldType = typeof(string),
                        MaxSize = 255,
                        IsAcad = false,
                        IsPortProperty = false,
                    },
                    new BoltCalculationSettingsAdditionalProperty()
                    {
                        Name = AdditionalKey_UserAddedLength,
                        PropertyName = _defaultUserAddedLengthFieldName,
                        DisplayName = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserAddedLength_DisplayName,
                        FieldType = typeof(double),
                        MaxSize = -1,
                        IsAcad = false,
                        IsPortProperty = true,
                    },
                    new BoltCalculationSettingsAdditionalProperty()
                    {
                        Name = AdditionalKey_UserDefinedLength,
                        PropertyName = _defaultUserDefinedLengthFieldName,
                        DisplayName = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserDefinedLength_DisplayName,
                        FieldType = typeof(double),
                        MaxSize = -1,
                        IsAcad = false,
                        IsPortProperty = true,
                    },
                    new BoltCalculationSettingsAdditionalProperty()
                    {
                        Name = AdditionalKey_UserDefinedBoltsPercentLengthAdd,
                        PropertyName = _defaultUserDefinedBoltsPercentLengthAddFieldName,
                        DisplayName = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_DisplayName,
                        FieldType = typeof(int),
                        MaxSize = -1,
                        IsAcad = false,
                        IsPortProperty = true,
                        DefaultValue = "100"
                    },
                    new BoltCalculationSettingsAdditionalProperty()
                    {
                        Name = AdditionalKey_WeightTotal,
                        PropertyName = _defaultWeightTotalFieldName,
                        DisplayName = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_WeightTotal_DisplayName,
                        FieldType = typeof(double),
                        MaxSize = -1,
                        IsAcad = false,
                        IsFastenerProperty = true,
                    },
                };
            }
        }

        /// <summary>
        /// Gets the additional properties.
        /// </summary>
        /// <value>
        /// The advanced properties.
        /// </value>
        [XmlIgnore]
        public List<BoltCalculationSettingsAdditionalProperty> AdditionalProperties
        {
            get
            {
                // The getter also repairs the list. An empty list is replaced by the defaults, and
                // any default whose Name is missing is appended.
                if (this._additionalProperties == null || this._additionalProperties.Count == 0)
                {
                    this.AdditionalProperties = this.DefaultAdditionalProperties;
                }

                foreach (BoltCalculationSettingsAdditionalProperty defaultAdditionalProperty in this.DefaultAdditionalProperties)
                {
                    if (!this._additionalProperties.Any(o => o.Name == defaultAdditionalProperty.Name))
                    {
                        this._additionalProperties.Add(defaultAdditionalProperty);
                    }
                }

                // Labels and tooltips are filled only when the label is empty, so user-edited
                // labels survive. IsPortProperty, and IsFastenerProperty for the weight entry, are
                // forced on every read whatever value was loaded from XML.
                foreach (BoltCalculationSettingsAdditionalProperty item in this._additionalProperties)
                {
                    switch (item.Name)
                    {
                        case AdditionalKey_BoltCalcMethod:
                            if (string.IsNullOrEmpty(item.Label))
                            {
                                item.Label = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_Label;
                                item.ToolTip = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_BoltCalcMethod_Tooltip;
                            }

                            item.IsPortProperty = false;
                            break;
                        case AdditionalKey_UserAddedLength:
                            if (string.IsNullOrEmpty(item.Label))
                            {
                                item.Label = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserAddedLength_Label;
                                item.ToolTip = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserAddedLength_Tooltip;
                            }

                            item.IsPortProperty = true;
                            break;
                        case AdditionalKey_UserDefinedLength:
                            if (string.IsNullOrEmpty(item.Label))
                            {
                                item.Label = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserDefinedLength_Label;
                                item.ToolTip = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserDefinedLength_Tooltip;
                            }

                            item.IsPortProperty = true;
                            break;
                        case AdditionalKey_UserDefinedBoltsPercentLengthAdd:
                            if (string.IsNullOrEmpty(item.Label))
                            {
                                item.Label = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_Label;
                                item.ToolTip = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_UserDefinedBoltsPercentLengthAdd_Tooltip;
                            }

                            item.IsPortProperty = true;
                            break;
                        case AdditionalKey_WeightTotal:
                            if (string.IsNullOrEmpty(item.Label))
                            {
                                item.Label = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_WeightTotal_Label;
                                item.ToolTip = PlantToolsResources.BoltCalculationSettingsAdvancedProperties_WeightTotal_Tooltip;
                            }

                            item.IsPortProperty = false;
                            item.IsFastenerProperty = true;
                            break;
                        default:
                            break;
                    }
                }

                return this._additionalProperties;
            }

            set { this._additionalProperties = value; }
        }

        /// <summary>
        /// Gets the additional properties.
        /// </summary>
        /// <value>
        /// The additional properties list.
        /// </value>
        [XmlArray("AdditionalProperties")]
        [XmlArrayItem("Property")]
        public List<BoltCalculationSettingsAdditionalProperty> AdditionalPropertiesList
        {
            get
            {
                // XML serialization uses this raw list without the default repair, so saved files
                // hold exactly the stored entries. The setter goes through AdditionalProperties.
                if (this._additionalProperties == null)
                {
                    this._additionalProperties = new List<BoltCalculationSettingsAdditionalProperty>();
                }

                return this._additionalProperties;
            }

            set
            {
                this.AdditionalProperties = value;
            }
        }

        /// <summary>
        /// Gets the additional property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>the defined additional property</returns>
        public BoltCalculationSettingsAdditionalProperty GetProperty(string propertyName)
        {
            if (this.AdditionalProperties == null)
            {
                return null;
            }

            try
            {
                return this.AdditionalProperties.Single(o => o.Name == propertyName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the additional property field defintions.
        /// </summary>
        /// <returns>the additional field definitions</returns>
        public List<BoltCalculationSettingsColumnInfo> GetPropertyFieldDefinitions()
        {
            // The field definitions are built once and cached. Only an empty cache triggers a
            // rebuild, so later changes to the additional properties are not picked up until the
            // cache is cleared.
            if (_proplList == null || _proplList.Count == 0)
            {
                List<string> keys = new List<string>();
                _propDefs = new Dictionary<string, BoltCalculationSettingsColumnInfo>();

                // Bolt Properties
                List<List<BoltCalculationSettingsAdditionalProperty>> addProps = new List<List<BoltCalculationSettingsAdditionalProperty>>();
                addProps.Add(AdditionalProperties);
                addProps.Add(DefaultAdditionalProperties);
                // User properties are scanned before the defaults, and keys are PropertyName. When
                // two entries share a PropertyName, the first one wins, so a user entry overrides
                // the default with the same field name.
                foreach (List<BoltCalculationSettingsAdditionalProperty> lst in addProps)
                {
                    foreach (BoltCalculationSettingsAdditionalProperty prop in lst)
                    {
                        string key = prop.PropertyName;
                        if (!_propDefs.ContainsKey(key))
                        {
                            keys.Add(key);

                            // Ensure Property.PropertyInfo exists and is populated.
                            if (prop.PropertyInfo == null)
                            {
                                prop.PropertyInfo = new BoltCalculationSettingsColumnInfo
                                {
                                    Name = prop.PropertyName,
                                    PropertyName = prop.PropertyName,
                                    DisplayName = prop.DisplayName,
                                    FieldType = prop.FieldType,
                                    MaxSize = prop.MaxSize,
                                    IsAcad = prop.IsAcad,
                                    IsPortProperty = prop.IsPortProperty
                                };
                            }

                            _propDefs[key] = prop.PropertyInfo;
                        }
                    }
                }

                // Stock Properties
                DataHandlerPlantDataCache dh = SettingsManager.Instance.BoltCalculationData.GetDataHandler("Piping", DatabaseType.PlantDataCache) as DataHandlerPlantDataCache;
                // Stock columns come from the BoltSet table of the Piping plant data cache. The
                // handler is cast and used without a null check.
                DataTable dt = dh.GetTableColumns(PartType_BoltSet);
                {
                    PnPTable stockProps = dh.GetTable(PartType_BoltSet);
                    foreach (DataRow row in dt.Rows)
                    {
                        string key = row["ColumnName"].ToString();
                        if (!keys.Contains(key))
                        {
                            // Only columns present in both the column description table and the
                            // PnP table are added, because the type and length come from the PnP
                            // column.
                            if (stockProps.Columns.Contains(key))
                            {
                                PnPColumn gen = stockProps.Columns[key];

                                BoltCalculationSettingsColumnInfo prop = new BoltCalculationSettingsColumnInfo
                                {
                                    Name = key,
                                    PropertyName = key,
                                    DisplayName = row["DisplayText"].ToString(),
                                    FieldType = gen.ColumnType,
                                    MaxSize = gen.Length,
                                    IsAcad = true,
                                    IsPortProperty = false,
                                };

                                keys.Add(key);
                                _propDefs[key] = prop;
                            }
                        }
                        else
                        {
                            // A stock column that is also defined as an additional property keeps
                            // the additional property's info but is marked as an AutoCAD property.
                            _propDefs[key].IsAcad = true;
                        }
                    }

                    // The output list is ordered by key in the current culture. For example,
                    // "PET_WeightTotal" comes after "FlangeStd".
                    keys.Sort();
                    _proplList = new List<BoltCalculationSettingsColumnInfo>();
                    foreach (string key in keys)
                    {
                        _proplList.Add(_propDefs[key]);
                    }
                }
            }

            return this._proplList;
        }

        /// <summary>
        /// Gets the property field definition.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>the property field definition for given name</returns>
        public BoltCalculationSettingsColumnInfo GetPropertyFieldDefinition(string propertyName)
        {
            // The cache is built on demand. An unknown name returns null rather than throwing.
            if (_propDefs == null)
            {
                GetPropertyFieldDefinitions();
            }

            if (_propDefs == null || !_propDefs.ContainsKey(propertyName))
            {
                return null;
            }

            return _propDefs[propertyName];
        }

        /// <summary>
        /// Adds the new property field definition.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="template">The template.</param>
        public void AddNewPropertyFieldDefinition(string propertyName, BoltCalculationSettingsColumnInfo template = null)
        {
            // This requires GetPropertyFieldDefinitions to have run first, because _propDefs is
            // dereferenced directly. An existing name is left unchanged.
            if (!_propDefs.ContainsKey(propertyName))
            {
                List<string> keys = _propDefs.Keys.ToList();
                // Without a template, the new field gets the base type and that type's base size
                // and is not a port property. It is never marked as an AutoCAD property.
                var type = (template == null) ? BoltCalculationSettingsColumnInfo.BaseFieldType : template.FieldType;
                var size = BoltCalculationSettingsColumnInfo.BaseMaxSize(type);
                var port = (template == null) ? false : template.IsPortProperty;
                BoltCalculationSettingsColumnInfo prop = new BoltCalculationSettingsColumnInfo
                {
                    Name = propertyName,
                    PropertyName = propertyName,
                    DisplayName = propertyName,
                    FieldType = type,
                    MaxSize = size,
                    IsAcad = false,
                    IsPortProperty = port
                };

                keys.Add(propertyName);
                _propDefs[propertyName] = prop;

                // The ordered list is rebuilt from all keys so the new field takes its sorted
                // place.
                keys.Sort();
                _proplList = new List<BoltCalculationSettingsColumnInfo>();
                foreach (string key in keys)
                {
                    _proplList.Add(_propDefs[key]);
                }
            }
        }

        [XmlIgnore]
        public BoltLengthStandards.BoltLengthStandards BoltLengthStandards
        {
            get
            {
                if (_boltLengthStandards == null)
                {
                    _boltLengthStandards = new BoltLengthStandards.BoltLengthStandards();
                }

                return _boltLengthStandards;
            }

            set
            {
                _boltLengthStandards = value;
            }
        }

        [XmlIgnore]
        public BoltParts.BoltParts BoltParts
        {
            get
            {
                if (_boltParts == null)
                {
                    _boltParts = new BoltParts.BoltParts();
                }

                return _boltParts;
            }

            set
            {
                _boltParts = value;
            }
        }

        /// <summary>
        /// Gets the ignore columns to remove.
        /// </summary>
        /// <value>
        /// The ignore columns to remove.
        /// </value>
        public List<string> IgnoreColumnsToRemove
        {
            get
            {
                if (this._ignoreColumnsToRempve == null)
                {
                    this._ignoreColumnsToRempve = new List<string>();
                }

                return this._ignoreColumnsToRempve;
            }

            set
            {
                this._ignoreColumnsToRempve = value;
            }
        }

        /// <summary>
        /// Gets or sets the project folder path.
        /// </summary>
        /// <value>The project folder path.</value>
        [XmlIgnore]
        public static string ProjectFolderPath
        {
            get
            {
                // The static copy is refreshed whenever the project's folder differs, so switching
                // projects changes the settings file path.
                string projectPath = PlantProject_.ProjectFolderPath;
                if (projectPath != _projectFolderPath)
                {
                    _projectFolderPath = projectPath;
                }

                return _projectFolderPath;
            }
        }

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        [XmlIgnore]
        public static string FileName
        {
            get
            {
                // The getter always rebuilds the path from the current project folder. A value
                // assigned through the setter is therefore not returned by the next read.
                _fileName = System.IO.Path.Combine(BoltCalculationSettings.ProjectFolderPath, BaseName);
                return _fileName;
            }

            set { _fileName = value; }
        }

        [XmlIgnore]
        public string InternalFileName
        {
            get { return FileName; }

            set { _fileName = value; }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Checks for any real changes (not just commit) to the class.
        /// </summary>
        /// <returns>True/false on whether the class has unsaved changes.</returns>
        public bool HasChanges()
        {
            // Changes can only be detected by comparing the current object with its saved copy.
            // Testing all properties would be too burdensome, and would only detect real changes
            // by coincidence. The comparison works because the equality operators are overridden in this class.
            var hasChanges = this != SaveCopy;
            // Even when no setting differs from the saved copy, a missing part-class table still
            // counts as a change. This lets ApplyChanges save and refresh so that the tables get
            // created.
            if (!hasChanges)
            {
                return this.AreTablesMissing();
            }

            return hasChanges;
        }

        public bool AreTablesMissing()
        {
            if (Enabled)
            {
                // check for database table existence
                DataHandler catalog = SettingsManager.Instance.BoltCalculationData.GetDataHandler("Piping", DatabaseType.PlantDataCache);
                List<string> tableNames = catalog.GetTableNames(DataSourceEntityType.Table);
                foreach (BoltCalculationSettingsLevelOfDetails defs in this.LevelOfDetailsDefinitions)
                {
                    // Every part class of every level must have a table named after its ClassName
                    // in the Piping plant data cache. When the settings are disabled, tables are
                    // never reported as missing.
                    foreach (BoltCalculationSettingsBoltPartType t in defs.PartClasses)
                    {
                        if (!tableNames.Contains(t.ClassName))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this instance has errors.
        /// </summary>
        /// <returns>
        /// True/False on whether changes exist.
        /// </returns>
        public bool HasErrors()
        {
            // The additional properties are checked only when no catalog, flange or level error
            // was found first.
            var hasErrors = BoltCatalogHasError || ReferenceCatalogHasError || FlangeStandardPropertyHasError || LevelOfDetailsDefinitionsHasError;

            if (!hasErrors)
            {
                foreach (BoltCalculationSettingsAdditionalProperty item in AdditionalProperties)
                {
                    if (item.HasErrors)
                    {
                        return true;
                    }
                }
            }

            return hasErrors;
        }

        /// <summary>
        /// Makes a save copy of this instance for checking for changes.
        /// </summary>
        public void MakeSaveCopy()
        {
            this.SaveCopy = this.Clone(true);
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns>
        /// True if the object is valid, false if not.
        /// </returns>
        public bool IsValid()
        {
            // Not sure we have anything that needs to be checked.
            return true;
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A duplicate instance.
        /// </returns>
        public BoltCalculationSettings Clone(bool makeSaveCopy = false)
        {
            // The clone is always stamped with the current version, whatever version the source
            // carries.
            BoltCalculationSettings obj = new BoltCalculationSettings();
            obj.AssignFrom(this, makeSaveCopy);
            obj.SettingsVersion = ActualSettingsVersion;
            return obj;
        }

        /// <summary>
        /// Assigns from a given class object.
        /// </summary>
        /// <param name="src">
        /// The source class.
        /// </param>
        /// <param name="makeSaveCopy">
        /// true to make save copy.
        /// </param>
        public void AssignFrom(BoltCalculationSettings src, bool makeSaveCopy = false)
        {
            this.BoltCalculationSettingsGuid = src.BoltCalculationSettingsGuid;
            this.InternalFileName = src.InternalFileName;
            this.Enabled = src.Enabled;
            this.ShowBoltUpdateAfterSpecUpdate = src.ShowBoltUpdateAfterSpecUpdate;
            this.BoltUpdateAfterSpecUpdateDefault = src.BoltUpdateAfterSpecUpdateDefault;
            // The catalog and reference paths are copied through their formula forms. This runs
            // the internal setters, which record the previous values and re-derive the database
            // type.
            this.BoltCatalog = src.BoltCatalog;
            this.ReferenceCatalog = src.ReferenceCatalog;
            if (makeSaveCopy)
            {
                // clone the config sub-classes
                src.BoltLanguageClass?.MakeSaveCopy();
            }

            this.BoltLanguageClass = src.BoltLanguageClass?.Clone();
            this.FlangeStandardProperty = src.FlangeStandardProperty;
            this.PrioritizedPartProperty = src.PrioritizedPartProperty;
            this.UseSpecLink = src.UseSpecLink;
            this.SpecLinkCategoryProperty = src.SpecLinkCategoryProperty;
            this.UseNominalUnitForBlockLengthConversion = src.UseNominalUnitForBlockLengthConversion;

            // Setting the list to null makes the getter create an empty list, so the loop below
            // appends to a fresh list.
            this.LevelOfDetailsDefinitions = null;
            foreach (BoltCalculationSettingsLevelOfDetails obj in src.LevelOfDetailsDefinitions)
            {
                this.LevelOfDetailsDefinitions.Add(obj?.Clone(false));
                if (makeSaveCopy)
                {
                    obj?.MakeSaveCopy();
                }
            }

            // Setting this to null empties the list. Reading src.AdditionalProperties then fills
            // in any missing defaults on the source before copying.
            this.AdditionalPropertiesList = null;

            foreach (BoltCalculationSettingsAdditionalProperty obj in src.AdditionalProperties)
            {
                this.AdditionalPropertiesList.Add(obj?.Clone());
                if (makeSaveCopy)
                {
                    obj?.MakeSaveCopy();
                }
            }

            this.UseBoltSet = src.UseBoltSet;
            // A new list is made so that edits to one instance's ignore list do not affect the
            // other.
            this.IgnoreColumnsToRemove = new List<string>(src.IgnoreColumnsToRemove);
            // The source version is kept here. Clone then overrides it with the current version.
            this.SettingsVersion = src.SettingsVersion;
        }

        public bool IsBoltPartForRefresh
        {
            get
            {
                return _isBoltPartForRefresh;
            }

            set
            {
                _isBoltPartForRefresh = value;
            }
        }

        public bool IsBoltLengthForRefresh
        {
            get
            {
                return _isBoltLengthForRefresh;
            }

            set
            {
                _isBoltLengthForRefresh = value;
            }
        }

        /// <summary>
        /// Gets or sets the is bolt catalog changed. Indicates that the bolt catalog was changed since the last 
        /// check.  This indicator is itself checked by other classes to determine whether they need to update
        /// their internal state.
        /// </summary>
        /// <value>
        /// The is bolt catalog changed.
        /// </value>
        [XmlIgnore]
        public bool IsBoltCatalogChanged { get; set; }

        /// <summary>
        /// Forces a refresh.
        /// </summary>
        /// <value>
        ///   <c>true</c> if force refresh; otherwise, <c>false</c>.
        /// </value>
        [XmlIgnore]
        public bool ForceRefresh { get; set; }

        /// <summary>
        /// Applies the changes to the settings object.
        /// </summary>
        /// <param name="prj">The prj.</param>
        /// <param name="isLastPrj">If this is the last project.</param>
        /// <param name="prjDbChanges">if set to <c>true</c> [PRJ db changes].</param>
        /// <returns>
        /// True if settings have changed, false if not
        /// </returns>
        public bool ApplyChanges(Project prj, bool isLastPrj, ref bool prjDbChanges, Dictionary<string, object> valueSave)
        {
            var settingsHaveChanged = this.HasChanges();

            var needsRebuild = false;

            if (settingsHaveChanged)
            {
                // Save replaces SaveCopy with a fresh clone of this object. The previous catalog
                // and reference paths must therefore be read before Save runs, or the MISC sync
                // below would see no difference.
                string oldCatalog = this.SaveCopy?.BoltCatalogInternal;
                string oldReference = this.SaveCopy?.ReferenceCatalogInternal;
                string newCatalog = this.BoltCatalogInternal;
                string newReference = this.ReferenceCatalogInternal;
                // The flag is true when the catalog path is non-blank and equal to the saved
                // catalog. It is also true when the reference path is non-blank and the catalog
                // path equals the saved reference. For example, catalog "a.db" with saved catalog
                // "a.db" gives true, and catalog "b.db" with saved catalog "a.db" and saved
                // reference "r.dwg" gives false.
                var forceRefresh = !(string.IsNullOrWhiteSpace(this.BoltCatalogInternal) || !this.BoltCatalogInternal.Equals(this.SaveCopy?.BoltCatalogInternal))
                                   || (!string.IsNullOrWhiteSpace(this.ReferenceCatalogInternal) && this.BoltCatalogInternal.Equals(this.SaveCopy?.ReferenceCatalogInternal));

                // Save runs first and rethrows on failure. In that case the refresh flags, the
                // data refresh and the MISC sync are all skipped.
                this.Save();

                this.ForceRefresh = forceRefresh;
                SettingsManager.Instance.BoltCalculationData.Refresh(forceRefresh);
                this.IsBoltPartForRefresh = true;
                this.IsBoltLengthForRefresh = true;

                // Keep the catalog references in the collaboration MISC folder in sync.
                UpdateCatalogReferenceInMisc(oldCatalog, newCatalog);
                UpdateCatalogReferenceInMisc(oldReference, newReference);
            }

            prjDbChanges = prjDbChanges || needsRebuild;

            return settingsHaveChanged;
        }

        /// <summary>
        /// Keeps the given bolt catalog / bolt graphics reference in sync with
        /// the collaboration (P&amp;ID) MISC folder so that it is correctly
        /// versioned:
        /// <list type="bullet">
        /// <item>The previous reference file (if different) is checked in.</item>
        /// <item>The new reference file is (re-)added to MISC and, when available,
        /// checked out by the current user.</item>
        /// </list>
        /// Safe to call when the path is unchanged or when not in a collaboration
        /// project.
        /// </summary>
        /// <param name="previousCatalog">Path to the previously selected catalog file (may be null/empty/<see cref="DummyNullText"/>).</param>
        /// <param name="currentCatalog">Path to the newly selected catalog file (may be null/empty/<see cref="DummyNullText"/>).</param>
        private static void UpdateCatalogReferenceInMisc(string previousCatalog, string currentCatalog)
        {
            try
            {
                // The comparison is case-insensitive, and two nulls also count as unchanged, so
                // nothing is checked in or out.
                if (string.Equals(previousCatalog, currentCatalog, StringComparison.OrdinalIgnoreCase))
                {
                    return; // nothing changed
                }

                ICollaborationUtils collaboration = SettingsManager.Instance.CollaborationUtils;
                bool isCollab = collaboration != null && collaboration.IsCollaborationProject();

                // 1) Check in the previously referenced catalog if it exists in MISC and is checked out.
                if (isCollab && !string.IsNullOrWhiteSpace(previousCatalog) && !previousCatalog.Equals(DummyNullText)
                    && collaboration.ExistsInMisc(previousCatalog) && collaboration.IsFileCheckedOutByMe(previousCatalog))
                {
                    collaboration.CheckIn(previousCatalog, "", false);
                    Log.Info($"[BoltCalculationSettings] previous catalog <{previousCatalog}> checked in");
                }

                // 2) Add the newly referenced catalog to MISC and keep it checked out.
                if (!string.IsNullOrWhiteSpace(currentCatalog) && !currentCatalog.Equals(DummyNullText) && System.IO.File.Exists(currentCatalog))
                {
                    // The file is added to MISC first, so the existence and checkout checks that
                    // follow can see it.
                    SettingsBase.AddFilesToMisc(new List<string> { currentCatalog }, true, true);

                    if (isCollab && collaboration.ExistsInMisc(currentCatalog)
                        && !collaboration.IsFileCheckedOutByMe(currentCatalog) && collaboration.AvailableForCheckOut(currentCatalog))
                    {
                        collaboration.CheckOut(currentCatalog, "");
                        Log.Info($"[BoltCalculationSettings] new catalog <{currentCatalog}> kept checked out");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[BoltCalculationSettings] UpdateCatalogReferenceInMisc failed (previous=<{previousCatalog}>, current=<{currentCatalog}>)", ex);
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // The change check runs on the last constructed or saved object, but the rollback
            // copies this object's own SaveCopy.
            if (_settings.HasChanges())
            {
                this.AssignFrom(this.SaveCopy);
            }
        }

        public void PrepareForSave()
        {
            foreach (BoltCalculationSettingsLevelOfDetails defs in this.LevelOfDetailsDefinitions)
            {
                defs.PrepareForSave();
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <param name="filePath">
        /// The saved file path.
        /// </param>
        public void Save(string filePath = null)
        {
            // The overloaded == calls Compare. When SaveCopy is null, a non-null instance never
            // compares equal to it, so the file is always written.
            if (this == this.SaveCopy)
            {
                return; // there's nothing to do
            }
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    filePath = BoltCalculationSettings.FileName;
                }

                this.PrepareForSave();
                this.SettingsVersion = BoltCalculationSettings.ActualSettingsVersion;
                this.ToXmlFile(this, filePath);
            }
            catch (Exception ex)
            {
                Log.Error("[Save] - ex", ex);
                throw;
            }

            // SaveCopy is taken only after a successful write, so HasChanges reports false until
            // the next edit.
            _settings = this;
            this.SaveCopy = this.Clone();
        }

        /// <summary>
        /// Loads the specified settings.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// The settings
        /// </returns>
        public BoltCalculationSettings Load(string filePath = null)
        {
            BoltCalculationSettings settings;
            bool isNew = false;
            try
            {
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    filePath = FileName;
                }
                else
                {
                    FileName = filePath;
                }

                // A missing or unreadable file yields default settings. These defaults are saved
                // immediately, so the file exists on the next load.
                if (ConfigsBase.FileExists(filePath))
                {
                    settings = this.FromXmlFile<BoltCalculationSettings>(filePath, false);
                }
                else
                {
                    settings = new BoltCalculationSettings();
                    isNew = true;
                }
            }
            catch (Exception ex)
            {
                BoltCalculationSettings.Log.Error(ex.Message, ex);
                settings = new BoltCalculationSettings();
                isNew = true;
            }

            if (settings != null)
            {
                // Loaded settings are always stamped with the current version, whatever version
                // was read from the file.
                settings.SettingsVersion = ActualSettingsVersion;
                if (isNew)
                {
                    settings.Save(filePath);
                }
            }

            // The save copy is made with Clone, and Clone builds a new instance whose constructor
            // rebinds the static Instance to that copy. Instance is therefore assigned again after
            // MakeSaveCopy, so it ends up pointing at the loaded settings and not at their
            // snapshot.
            _instance = settings;
            settings?.MakeSaveCopy();
            // Both refresh flags are static, so a load tells every consumer to reload bolt parts
            // and length data.
            _isBoltPartForRefresh = true;
            _isBoltLengthForRefresh = true;

            _instance = settings;
            return settings;
        }

        public override bool GetAdditionalSettingFiles(ref List<string> additionalSettingFiles, bool forDownload = false)
        {
            additionalSettingFiles = new List<string>();
            var catalogPath = BoltCatalogInternal;
            var referencePath = ReferenceCatalogInternal;
            // The relative form of the catalog path is used for both checks. A path is listed only
            // when it is non-blank and differs from that relative form.
            var relativePrefix = catalogPath.MakeRelativePath(ProjectFolderPath);

            if (!string.IsNullOrWhiteSpace(catalogPath) && !catalogPath.Equals(relativePrefix))
            {
                AddAdditionalSettingFile(catalogPath, ref additionalSettingFiles);
            }

            if (!string.IsNullOrWhiteSpace(referencePath) && !referencePath.Equals(relativePrefix))
            {
                AddAdditionalSettingFile(referencePath, ref additionalSettingFiles);
            }

            return additionalSettingFiles != null && additionalSettingFiles.Count > 0 ? true : false;
        }

        private static void AddAdditionalSettingFile(string pathToAdd, ref List<string> additionalSettingFiles)
        {
            additionalSettingFiles.Add(pathToAdd);
        }

        /// <summary>
        /// Compares the specified second.
        /// </summary>
        /// <param name="second">The second.</param>
        /// <returns>
        /// True if the object settings indicate a match, false otherwise.
        /// </returns>
        public bool Compare(BoltCalculationSettings second)
        {
            // The cast to object avoids calling the overloaded == operator and recursing back into
            // this method.
            if ((object)second == null)
            {
                return false;
            }

            // Catalog paths are compared in their formula form, so two absolute paths that resolve
            // to the same formula count as equal.
            if (this.Enabled != second.Enabled
                || this.ShowBoltUpdateAfterSpecUpdate != second.ShowBoltUpdateAfterSpecUpdate
                || this.BoltUpdateAfterSpecUpdateDefault != second.BoltUpdateAfterSpecUpdateDefault
                || this.BoltCatalog != second.BoltCatalog
                || this.FlangeStandardProperty != second.FlangeStandardProperty
                || this.PrioritizedPartProperty != second.PrioritizedPartProperty
                || this.UseSpecLink != second.UseSpecLink
                || this.SpecLinkCategoryProperty != second.SpecLinkCategoryProperty
                || this.ReferenceCatalog != second.ReferenceCatalog
                || this.BoltLanguageClass != second.BoltLanguageClass
                || this.UseBoltSet != second.UseBoltSet
                || this.UseNominalUnitForBlockLengthConversion != second.UseNominalUnitForBlockLengthConversion
                || this.LevelOfDetailsDefinitions.Count != second.LevelOfDetailsDefinitions.Count)
            {
                return false;
            }

            foreach (BoltCalculationSettingsLevelOfDetails item in this.LevelOfDetailsDefinitions)
            {
                // Levels are matched by level type, not by position. A level missing from the
                // second object yields null, which makes the comparison fail.
                BoltCalculationSettingsLevelOfDetails item2 = second.GetLevel(item.BoltLevel);
                if (item != item2)
                {
                    return false;
                }
            }

            if (this.AdditionalProperties.Count != second.AdditionalProperties.Count)
            {
                return false;
            }

            foreach (BoltCalculationSettingsAdditionalProperty item in this.AdditionalProperties)
            {
                // Additional properties are matched by Name. Reading AdditionalProperties here may
                // add default entries to both objects.
                BoltCalculationSettingsAdditionalProperty item2 = second.GetProperty(item.Name);
                if (item != item2)
                {
                    return false;
                }
            }

            if (this.IgnoreColumnsToRemove.Count != second.IgnoreColumnsToRemove.Count)
            {
                return false;
            }

            // The ignore list is compared without regard to order, and only one way after the
            // count check. For example, ["A","A"] against ["A","B"] compares equal.
            foreach (string item in this.IgnoreColumnsToRemove)
            {
                if (!second.IgnoreColumnsToRemove.Contains(item))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> instances are considered equal.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" />s are equal; otherwise, <c>false</c>.
        /// </returns>
        public static bool Equals(object first, object second)
        {
            // These null checks use reference equality on object, because the parameters are typed
            // as object. Non-settings arguments would fail the cast.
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

            BoltCalculationSettings item1 = (BoltCalculationSettings)first;
            BoltCalculationSettings item2 = (BoltCalculationSettings)second;

            return item1.Compare(item2);
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to this instance.
        /// </summary>
        /// <param name="second">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object second)
        {
            if (second == null)
            {
                return false;
            }

            return (second is BoltCalculationSettings) && this.Compare((BoltCalculationSettings)second);
        }

        /// <summary>
        /// Overloaded equals.
        /// </summary>
        /// <param name="first">The first object</param>
        /// <param name="second">The second object</param>
        /// <returns>
        /// True if equal, false if not.
        /// </returns>
        public static bool operator ==(BoltCalculationSettings first, BoltCalculationSettings second)
        {
            return Equals(first, second);
        }

        /// <summary>
        /// Overloaded inequality.
        /// </summary>
        /// <param name="first">The first object</param>
        /// <param name="second">The second object</param>
        /// <returns>
        /// True if not equal, false if equal.
        /// </returns>
        public static bool operator !=(BoltCalculationSettings first, BoltCalculationSettings second)
        {
            return !Equals(first, second);
        }

        /// <summary>
        /// Provides a unique hash code.
        /// </summary>
        /// <returns>
        /// A unique hash code for this object.
        /// </returns>
        public override int GetHashCode()
        {
            // The seed is 7*3, and each field is XORed in and then multiplied by 3. The unchecked
            // context lets the product wrap silently on overflow.
            return unchecked((((((((((((((((7 * 3)
                    ^ this.Enabled.GetHashCode()) * 3
                    ^ this.ShowBoltUpdateAfterSpecUpdate.GetHashCode()) * 3
                    ^ this.BoltUpdateAfterSpecUpdateDefault.GetHashCode()) * 3
                    ^ (string.IsNullOrEmpty(this.BoltCatalog) ? 0 : this.BoltCatalog.GetHashCode())) * 3
                    ^ (string.IsNullOrEmpty(this.ReferenceCatalog) ? 0 : this.ReferenceCatalog.GetHashCode())) * 3
                    ^ (this.BoltLanguageClass.GetHashCode())) * 3
                    ^ (string.IsNullOrEmpty(this.FlangeStandardProperty) ? 0 : this.FlangeStandardProperty.GetHashCode())) * 3
                    ^ (string.IsNullOrEmpty(this.PrioritizedPartProperty) ? 0 : this.PrioritizedPartProperty.GetHashCode())) * 3
                    ^ this.UseSpecLink.GetHashCode()) * 3
                    ^ (string.IsNullOrEmpty(this.SpecLinkCategoryProperty) ? 0 : this.SpecLinkCategoryProperty.GetHashCode())) * 3
                    ^ (this.LevelOfDetailsDefinitions == null ? 0 : this.LevelOfDetailsDefinitions.GetHashCode())) * 3
                    ^ (this.UseBoltSet.GetHashCode())) * 3
                    ^ (this.AdditionalProperties == null ? 0 : this.AdditionalProperties.GetHashCode())) * 3
                    ^ (this.IgnoreColumnsToRemove == null ? 0 : this.IgnoreColumnsToRemove.GetHashCode())) * 3
                    ^ this.UseNominalUnitForBlockLengthConversion.GetHashCode());
        }

        /// <summary>
        /// Sets the bolt catalog file watcher.
        /// </summary>
        /// <param name="fileNameNew">The file name new.</param>
        /// <param name="fileNamePrevious">The file name previous.</param>
        protected void SetBoltCatalogFileWatcher(string fileNameNew, string fileNamePrevious)
        {
            // The watcher is recreated only when the path really changes, compared
            // case-insensitively. An empty path stops watching.
            if (!string.IsNullOrEmpty(fileNameNew) && !fileNameNew.Equals(fileNamePrevious, StringComparison.CurrentCultureIgnoreCase))
            {
                EndBoltCatalogFileWatcher();
                _boltCatalogFileSystemWatcher = new System.IO.FileSystemWatcher
                {
                    Path = Path.GetDirectoryName(fileNameNew),
                    Filter = Path.GetFileName(fileNameNew),
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite,
                };

                // Removing the handler before adding it guarantees a single subscription.
                _boltCatalogFileSystemWatcher.Changed -= OnBoltCatalogChanged;
                _boltCatalogFileSystemWatcher.Changed += OnBoltCatalogChanged;
                _boltCatalogFileSystemWatcher.EnableRaisingEvents = true;
            }
            else if (string.IsNullOrEmpty(fileNameNew))
            {
                EndBoltCatalogFileWatcher();
            }
        }

        /// <summary>
        /// End bolt catalog File watcher.
        /// </summary>
        private void EndBoltCatalogFileWatcher()
        {
            if (_boltCatalogFileSystemWatcher != null)
            {
                _boltCatalogFileSystemWatcher.Changed -= OnBoltCatalogChanged;
                _boltCatalogFileSystemWatcher.EnableRaisingEvents = false;
                _boltCatalogFileSystemWatcher = null;
            }
        }

        /// <summary>
        /// Event when the bolt catalog has been changed.
        /// </summary>
        /// <param name="source">The event source.</param>
        /// <param name="e">The event data.</param>
        public void OnBoltCatalogChanged(object source, FileSystemEventArgs e)
        {
            IsBoltCatalogChanged = true;

            // The handler is detached while the timer waits, so a burst of Changed events from one
            // save causes only one upload.
            _boltCatalogFileSystemWatcher.Changed -= OnBoltCatalogChanged;

            // Race condition with file openness.
            System.Timers.Timer aTimer = new System.Timers.Timer();
            // The delay lets the writing process release the file before it is uploaded.
            // WaitTimerInterval is in milliseconds, 100 by default.
            aTimer.Interval = WaitTimerInterval;
            aTimer.Elapsed += OnBoltCatalogChanged_Timer_Elapsed;
            aTimer.Start();
        }

        /// <summary>
        /// Handler for timer event for bolt catalog changed, triggered by the bolt catalog change event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs"/> instance containing the event data.</param>
        internal void OnBoltCatalogChanged_Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            var timer = (System.Timers.Timer)sender;
            // System.Timers.Timer repeats by default, so it is stopped here to make the upload run
            // only once per change.
            timer.Stop();

            CollaborationConfigUtils.Instance.UpLoadConfigFile(BoltCatalogInternal);

            // Watching resumes only after the upload call returns, so the upload's own file access
            // does not trigger another cycle.
            _boltCatalogFileSystemWatcher.Changed += OnBoltCatalogChanged;
        }

        public enum LevelType
        {
            /// <summary>
            /// The bolt set type
            /// </summary>
            BoltSet = 0,

            /// <summary>
            /// The single parts type
            /// </summary>
            SingleParts = 1,
        }

        public static List<string> PETClasses = new List<string> { "PET_Fastener", "PET_BoltSet", "PET_Bolt", "PET_Washer", "PET_Nut" };
        /// <summary>
        /// The value is in milliseconds and is shared by all instances.
        /// </summary>
        public static double WaitTimerInterval = 100;
        #endregion Public Methods
    }
}
