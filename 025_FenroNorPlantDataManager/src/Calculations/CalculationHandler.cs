using FenroNor.PlantProjectConfig.Exceptions;
using ClassType = FenroNor.ElriTor.Enums.ClassType;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PluginUtils.Calculations;
using log4net;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig;
using FenroNor.PlantProjectConfig.Configs.CalculationConfig.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManager.Calculations
{
    /// <summary> Helper which handle a single saved calculation </summary>
    internal class CalculationHandler : ICalculationHandler, IDisposable
    {
        #region - Constants -

        /// <summary>
        /// Looked up on every access rather than cached in a field.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        #endregion

        #region - Private Fields -

        private string _settingsFileName;

        private CalculationUpdater _calcUpdater;

        private CalculationStatusDetails _status = new CalculationStatusDetails();
        #endregion

        #region - Constructors -

        /// <summary> Standard constructor </summary>
        public CalculationHandler(CalculationsManager mng, string configFileName)
        {
            // _settingsFileName keeps the name given here even after a reload changes
            // ConfigurationFileName, so a missing config is always queued for removal under its
            // original name.
            ConfigurationFileName = _settingsFileName = configFileName;
            CalculationsMng       = mng;
            // Loads with conflict checking, so constructing a handler can flag the handlers
            // already in the manager as conflicting.
            LoadConfig();
        }

        #endregion

        #region - Public methods -

        /// <summary> Clean up</summary>
        public void Dispose()
        {
            CleanUp();
        }

        public string ConfigurationFileName { get; private set; }

        /// <summary> Full path to the settings file </summary>
        public string SettingsFullFileName => Configuration.SettingsFullFileName;

        /// <summary> Name of the configuration (file name without extension or path) </summary>
        public string Name
        {
            get
            {
                // Without a loaded configuration, falls back to the file name without extension,
                // and then to the raw name if that is empty or cannot be parsed.
                if (Configuration != null)
                {
                    return Configuration.Name;
                }

                try
                {
                    string n = Path.GetFileNameWithoutExtension(ConfigurationFileName);
                    if (!string.IsNullOrEmpty(n))
                    {
                        return n;
                    }
                }
                catch (Exception ex)
                {
                    Log.Warn("[Name] - caught away exception", ex);
                }

                return ConfigurationFileName;
            }
        }

        /// <summary> Name of the module (class type of the configuration) </summary>
        public string ModuleName => Configuration?.ClassType.ToString();

        /// <summary> Type name of the property as a string. </summary>
        public string PropertyTypeName
        {
            get
            {
                string retval = null;

                if (Configuration != null)
                {
                    // An AutoCAD-property configuration reports the AutoCAD properties type name,
                    // whatever its PropertyType holds.
                    retval = Configuration.IsAcadProperty ? PropertyType.Autocad.LocalizedName() : Configuration.PropertyType.LocalizedName();
                }

                return retval;
            }
        }

        /// <summary> Class name </summary>
        public string ClassName { get; set; }

        /// <summary> String info about the status </summary>
        public string Status => StatusDetails.Description;

        /// <summary> Property name </summary>
        public string PropertyName { get; set; }

        /// <summary> Disabled </summary>
        public bool Disabled
        {
            // Throws if no configuration is loaded; Configuration is null after a failed load or a
            // cleanup.
            get { return Configuration.Disabled; }
            set { Configuration.Disabled = value; }
        }

        /// <summary> Returns if the configuration is valid </summary>
        public bool IsValid
        {
            // Checks only the settable ClassName and PropertyName and the configuration's class
            // type; it does not look at the load status.
            get { return !string.IsNullOrWhiteSpace(ModuleName) && !string.IsNullOrWhiteSpace(ClassName) && !string.IsNullOrWhiteSpace(PropertyName); }
        }

        /// <summary> Full status of this calculation </summary>
        public CalculationStatusDetails StatusDetails
        {
            get
            {
                // Until an updater exists, the handler's own status is reported; after that, the
                // updater's status is reported instead.
                if (_calcUpdater == null)
                {
                    return _status;
                }

                return _calcUpdater.StatusDetails;
            }
        }

        /// <summary> Changes the status (used mainly to mark as conflicting) </summary>
        public void ChangeStatus(CalculationStatus newStatus)
        {
            // Sets both objects so the new status survives even if the updater is later disposed
            // and the handler's own status becomes current again.
            StatusDetails.Status = _status.Status = newStatus;
        }

        /// <summary> Loaded configuration. May be null. </summary>
        public CalculationConfiguration Configuration { get; private set; }

        /// <summary> Returns the configuration's property type </summary>
        public PropertyType? ConfigurationPropertyType => Configuration?.PropertyType;

        /// <summary>
        /// The project part of the configuration's class: P&amp;ID when the P&amp;ID database defines
        /// the class, else Plant 3D.
        /// </summary>
        public ClassType? ConfigurationClassType =>
            Configuration == null ? (ClassType?)null
            : CalculationsMng.ProjectManager.PidDatabase?.HasClassDefinition(Configuration.ClassName) == true ? ClassType.PID : ClassType.P3D;

        /// <summary> Reference to the calculations manager</summary>
        public CalculationsManager CalculationsMng { get; }

        /// <summary> Initialize </summary>
        public void Initialize()
        {

        }

        /// <summary> Reloads the configuration </summary>
        public void ReloadConfiguration()
        {
            // A null path keeps the current configuration file name.
            ReloadConfiguration(null);
        }

        /// <summary> Reloads the configuration file </summary>
        public void ReloadConfiguration(string configurationNewFilePath)
        {
            //Clean up
            CleanUp();

            // An empty or null path keeps the current file name instead of clearing it.
            if (!string.IsNullOrEmpty(configurationNewFilePath))
            {
                ConfigurationFileName = configurationNewFilePath;
            }

            //Loads the configuration
            LoadConfig(true);
        }

        /// <summary> Sets an error state </summary>
        public void SetErrorState(Exception ex)
        {
            _status.Status = CalculationStatus.Fail;
            _status.Error  = ex;

            // Disposing the updater makes StatusDetails fall back to the handler's own status, so
            // the Error set here is what callers see.
            if (_calcUpdater != null)
            {
                _calcUpdater.Dispose();
                _calcUpdater = null;
            }
        }

        public override string ToString()
        {
            return $"{base.ToString()}, <{Name}> (<{ClassName}>, <{PropertyName}>) ";
        }
        #endregion

        #region - Internal methods -

        /// <summary> Updates the tags in relevant objects in the project </summary>
        internal List<(long objectId, string oldTag, string newTag)> UpdateCalculationsInProject()
        {
            // With no updater, because the config is invalid, disabled or failed to load, this
            // returns an empty list and changes nothing.
            return _calcUpdater?.UpdateCalculationsInProject() ?? [];
        }

        /// <summary> Returns a display info for the associated calculation configuration. projectPart is the
        /// class type name, className is the user-facing class name, propertyName is the user-facing property name. </summary>
        internal void GetConfigurationDisplayInfo(out string projectPart, out string classLocalizedName, out string propertyLocalizedName)
        {
            projectPart           = null;
            // Without a configuration, only the class name is filled, using the handler's Name;
            // the project part and property stay null.
            classLocalizedName    = Name;
            propertyLocalizedName = null;

            if (Configuration == null)
            {
                return;
            }

            projectPart = Configuration.ClassType.ToString();
            //Find class definition in the parent manager
            IClassDefinition classDef = GetConfigClassDefinition();

            if (classDef != null)
            {
                classLocalizedName = classDef.LocalizedDisplayName;
                IClassPropertyDefinition prop = classDef.GetProperty(Configuration.PropertyName);
                if (prop != null)
                {
                    propertyLocalizedName = prop.LocalizedDisplayName;
                }
                else
                {
                    // Falls back to the raw property name when the class has no such property
                    // definition.
                    propertyLocalizedName = Configuration.PropertyName;
                }
            }
            else
            {
                classLocalizedName    = Configuration.ClassName;
                propertyLocalizedName = Configuration.PropertyName;
            }
        }
        #endregion

        #region - Private methods -

        /// <summary> Returns the class definition for the configuration </summary>
        private IClassDefinition GetConfigClassDefinition()
        {
            if (Configuration == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(Configuration.ClassName))
            {
                return null;
            }

            // Pid classes come from the Pid database and all other class types from the piping
            // database. The piping database may be absent, which yields null.
            if (ConfigurationClassType == ClassType.PID)
            {
                return CalculationsMng.ProjectManager.PidDatabase.GetClassDefinition(Configuration.ClassName);
            }

            return CalculationsMng.ProjectManager.PipingDatabase?.GetClassDefinition(Configuration.ClassName);
        }

        /// <summary> Cleans the configuration </summary>
        private void CleanUp()
        {
            if (_calcUpdater != null)
            {
                _calcUpdater.Dispose();
                _calcUpdater = null;
            }


            Configuration = null;

            // Dropping the updater makes the handler's own status current again, and it is set to
            // Invalid until the next load.
            _status.Status = CalculationStatus.NotInitialized;
        }

        /// <summary> Gets the project part manager for the given class type </summary>
        private ProjectPartManager GetProjectPartForClassType(ClassType classType)
        {
            try
            {
                ProjectPartType partType;
                switch (classType)
                {
                    case ClassType.P3D:
                        partType = ProjectPartType.Piping;
                        break;

                    case ClassType.PID:
                        partType = ProjectPartType.PnId;
                        break;

                    case ClassType.None:
                        partType = ProjectPartType.Unknown;
                        break;

                    // Any class type other than Piping, Pid or Function is rejected; the exception
                    // is logged and rethrown to the caller.
                    default:
                        throw new ArgumentOutOfRangeException(nameof(classType));
                }

                return CalculationsMng.ProjectManager.GetPartType(partType);
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void LoadConfig(bool isRekoad = false)
        {
            try
            {
                // A fresh status object replaces the previous one, so an old Error or Description
                // is never carried into this load.
                _status = new CalculationStatusDetails();
                //Get the configuration to update from the configuration manager
                CalculationConfigurationCollection configs = SettingsManager.Instance.CalculationConfigurationCollection;

                //Add the configuration to the collection.
                if (!configs.ContainsSetting(ConfigurationFileName))
                {
                    // Add may return a different name; it replaces ConfigurationFileName so that
                    // the lookup below uses the registered name.
                    ConfigurationFileName = configs.Add(ConfigurationFileName);
                }

                //Get the configuration.
                Configuration = configs[Path.GetFileName(ConfigurationFileName)];

                //The requested config could not be found.
                if (Configuration == null)
                {
                    // Queued under the name the handler was created with, not the current file
                    // name.
                    configs.AddForRemove(_settingsFileName);
                    return;
                }

                // The checks below run in order and the first match wins; every rejection leaves
                // no updater, so the calculation cannot update anything.
                if (Configuration.Disabled)
                {
                    _status.Status = CalculationStatus.NotInitialized;
                    return;
                }

                if (ConfigurationPropertyContainsAcadProperties(Configuration))
                {
                    _status.Status = CalculationStatus.NotInitialized;
                    _status.Description = PlantToolsResources.Calculations_AcadPropertiesCannotBeEdited;
                    return;
                }

                if (ConfigurationExpressionContainsAcadProperties(Configuration))
                {
                    _status.Status = CalculationStatus.NotInitialized;
                    _status.Description = PlantToolsResources.Calculations_AcadPropertiesNotSupported;
                    return;
                }

                // A configuration whose expression starts with either of these script-parameter
                // functions is rejected as invalid.
                if (Configuration.Expression.StartsWith("PTGetAllScriptParameters") || Configuration.Expression.StartsWith("PTGetScriptParameter"))
                {
                    _status.Status = CalculationStatus.NotInitialized;
                    _status.Description = string.Format(PlantToolsResources.Calculations_ConfigNotValid_InvalidExpression, Configuration.Expression);
                    return;
                }

                if (Configuration.PropertyType == PropertyType.Drawing)
                {
                    _status.Status = CalculationStatus.NotInitialized;
                    _status.Description = PlantToolsResources.Calculations_DrawingPropertiesCannotBeEdited;
                    return;
                }

                ProjectPartManager partManager = GetProjectPartForClassType(ConfigurationClassType.Value);

                if (partManager == null)
                {
                    // A missing part manager is caught below, which leaves the status at its
                    // default together with the recorded error.
                    throw new PTException("Invalid project part");
                }

                _calcUpdater = new CalculationUpdater(this, partManager);
                // OK is set before the conflict check, so a conflict overrides it.
                _status.Status = CalculationStatus.Success;
                if (!isRekoad)
                {
                    //Check for conflicts
                    var c = CalculationsMng.ConfigurationHandlers.Where(o => o.Configuration != null &&
                                                                             o.Configuration.ClassType == Configuration.ClassType &&
                                                                             o.Configuration.ClassName.Equals(Configuration.ClassName) &&
                                                                             o.Configuration.PropertyName.Equals(Configuration.PropertyName)).ToList();
                    // Other handlers that target the same class type, class name and property all
                    // become Conflict together with this one. Handlers without a loaded configuration
                    // are skipped; loaded ones are assumed to have non-null class and property names.
                    if (c.Count > 0)
                    {
                        ChangeStatus(CalculationStatus.Duplicate);
                        foreach (var conflictCalc in c)
                        {
                            ((CalculationHandler)conflictCalc).ChangeStatus(CalculationStatus.Duplicate);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[LoadConfig] - ex", ex);
                // Errors are recorded, not thrown, so a faulty configuration still yields a
                // handler that the caller can list.
                _status.Error = ex;
            }
        }

        /// <summary> True if the configuration expression contains acad properties, otherwise false </summary>
        private static bool ConfigurationExpressionContainsAcadProperties(CalculationConfiguration config)
        {
            foreach (ExtraProperties extraProperty in Enum.GetValues(typeof(ExtraProperties)))
            {
                // This is a substring match, so any expression that merely contains an
                // extra-property name is rejected.
                if (config.Expression.Contains(extraProperty.Name(true)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary> True if the configuration's property name is aan acad extra property, otherwise false </summary>
        private static bool ConfigurationPropertyContainsAcadProperties(CalculationConfiguration config)
        {
            foreach (ExtraProperties extraProperty in Enum.GetValues(typeof(ExtraProperties)))
            {
                // An exact, case-sensitive match against each extra-property name.
                if (config.PropertyName == extraProperty.Name(true))
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
