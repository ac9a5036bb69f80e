/*
 * Wraps one link configuration file: it finds the file's settings in the shared settings
 * collection, decides whether it is spec-driven or non-spec-driven, and, unless the link is
 * disabled or invalid, creates the matching base link. Loading runs in the constructor and again
 * in ReloadLinkConfig, which first disposes the previous link through CleanUp. Errors are caught
 * and recorded on the configuration status instead of being thrown. The ConfigsManager is
 * consulted so that a second spec-driven, equipment or nozzle link is refused. Spec-driven
 * handlers also receive module-wide attribute-flow events, and location changes from either kind
 * of base link are re-raised with this handler as sender.
 */
using System;
using FenroNor.ElriTor;
using FenroNor.ElriTor.AcadUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;

namespace FenroNor.PlantSpecDriven
{
    class ConfigHandler : IConfigHandler, IDisposable
    {
        /// <summary>
        /// Replaced by ReloadLinkConfig(string); Name and the settings lookups in LoadLinkConfig
        /// use it as their key.
        /// </summary>
        private string _linkConfigFileName;
        /// <summary>
        /// Set whenever the file resolves to a config, even a disabled one, so Name and the
        /// link-kind properties can answer without a base link.
        /// </summary>
        private SpecDrivenBaseConfiguration _config;
        /// <summary>
        /// Non-null only when the config loaded, is enabled and passed the uniqueness and error
        /// checks; CleanUp disposes and clears it.
        /// </summary>
        private IBaseLink _baseLink;
        private readonly ConfigsManager _configsMng;

        private static log4net.ILog Log => LogHelper.Log();
        /// <summary>
        /// The status reported while no base link exists; LoadLinkConfig replaces it with a fresh
        /// instance and stores any load exception on it.
        /// </summary>
        private ConfigurationStatus _status = new ConfigurationStatus();

        public ConfigHandler(ConfigsManager configsMng, string linkConfigFileName)
        {
            try
            {
                _linkConfigFileName = linkConfigFileName;
                _configsMng = configsMng;
                // The handler stays usable even when loading fails; the failure shows in
                // ConfigStatus rather than as an exception from the constructor.
                LoadLinkConfig();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        #region IDispose
        public void Dispose()
        {
            CleanUp();
        }
        #endregion
        #region Events

        public event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        #endregion
        
        #region Interface IConfigHandler

        /// <summary>
        /// ConfigFileName
        /// </summary>
        public string LinkConfigFileName => _linkConfigFileName;
        

        /// <summary>
        /// configuration name
        /// </summary>
        public string Name
        {
            get
            {
                // Falls back from the config's own name to the file name without extension, for
                // example "Links/Pipes.xml" gives "Pipes", and to the raw path string when that
                // result is empty or Path throws.
                if (_config != null)
                    return _config.Name;

                try
                {
                    string name = System.IO.Path.GetFileNameWithoutExtension(_linkConfigFileName);
                    if (!string.IsNullOrEmpty(name))
                        return name;
                }
                catch (Exception e)
                {
                    Log.Warn("[Name] - caught away exception", e);
                }
                return _linkConfigFileName;
            }
        }

        /// <summary>
        /// returns the configuration <see cref="Status"/> 
        /// </summary>
        public ConfigurationStatus ConfigStatus => _baseLink != null ? _baseLink.LinkStatus : _status;

        /// <summary>
        /// returns if the corresponding baselink is busy
        /// </summary>
        public bool IsBusy => _baseLink != null && _baseLink.IsBusy;

        /// <summary>
        /// Will be true, when the user has set the link "not visible"
        /// </summary>
        public bool LinkDisabled
        {
            get { return _config != null && _config.IsLinkDisabled; }
            set
            {
                // Writes only on a real change, and the value is dropped when no config is loaded;
                // the link is not reloaded here.
                if (_config != null)
                    if (_config.IsLinkDisabled != value)
                        _config.IsLinkDisabled = value;
            }
        }

        /// <summary>
        /// True, when LinkConfigType is  NonSpecDriven and IsNozzleConfig == True
        /// </summary>
        public bool IsNozzleLink
        {
            get
            {
                // A live base link is asked first; otherwise the loaded config decides, so a
                // disabled nozzle config still reports true.
                if (_baseLink is NonSpecDrivenClassLink nonSpecBL)
                    return nonSpecBL.IsNozzleLink;

                if (_config != null && _config.LinkConfigType == ConfigurationType.NonSpecDriven)
                {
                    if (_config is NonSpecDrivenLinkConfiguration nonSpecCfg)
                        return nonSpecCfg.IsNozzleConfig;
                }
                return false;
            }
        }

        /// <summary>
        /// True, when LinkConfigType is  NonSpecDriven and IsEquipmentConfig == True
        /// </summary>
        public bool IsEquipmentLink
        {
            get
            {
                // Same order as IsNozzleLink: the base link first, then the non-spec config's
                // IsEquipmentConfig.
                if (_baseLink is NonSpecDrivenClassLink nonSpecBL)
                    return nonSpecBL.IsEquipmentLink;

                if (_config != null && _config.LinkConfigType == ConfigurationType.NonSpecDriven)
                {
                    if (_config is NonSpecDrivenLinkConfiguration nonSpecCfg)
                        return nonSpecCfg.IsEquipmentConfig;
                }
                return false;
            }
        }

        /// <summary>
        /// True, when LinkConfigType is SpecDriven
        /// </summary>
        public bool IsSpecLink => _baseLink is SpecDrivenClassLink || _config?.LinkConfigType == ConfigurationType.SpecDriven;

        /// <summary>
        /// True, when LinkConfigType is NonSpecDriven
        /// </summary>
        public bool IsNonSpecLink => _baseLink is INonSpecLink || _config?.LinkConfigType == ConfigurationType.NonSpecDriven;
        

        /// <summary>
        /// returns the configuration object
        /// </summary>
        public SpecDrivenBaseConfiguration Configuration => _config;

        /// <summary>
        /// returns the SpecDriven or NonSpecDriven BaseLink assigned to the configuration
        /// </summary>
        public IBaseLink BaseLink => _baseLink;

        /// <summary>
        /// returns the ConfigsManager
        /// </summary>
        public ConfigsManager ConfigsManager => _configsMng;

        /// <summary>
        /// The LinkConfigurationType: SpecDriven or NonSpecDriven
        /// </summary>
        public ConfigurationType? LinkType => _config?.LinkConfigType;

        public void Initialize()
        {
        }

        /// <summary>
        /// Call the function after the configuration database was changed. e. g. class was deleted
        /// </summary>
        public void ReloadLinkConfig()
        {
            try
            {
                // CleanUp comes first so the old link is disposed and its module events detached
                // before a new link may subscribe again.
                CleanUp();
                LoadLinkConfig();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }

        /// <summary>
        /// Call the function after the configuration database was changed. e. g. class was deleted.
        /// using a new link configuration file name
        /// </summary>
        /// <param name="configNewFileName">new link config filename</param>
        public void ReloadLinkConfig(string configNewFileName)
        {
            try
            {
                CleanUp();
                // CleanUp does not read the file name, so replacing it afterwards only changes
                // which config LoadLinkConfig looks up.
                _linkConfigFileName = configNewFileName;
                LoadLinkConfig();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
            }
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }
        #region private functions

        private void CleanUp()
        {
            // Module events are detached whenever a link exists; a non-spec link never attached
            // them, and removing an unattached handler has no effect in C#.
            if (_baseLink != null)
            {
                PSDModule.AttributeFlowTaskListDialogRequested -= OnAttributeFlowTaskListDialogRequested;
                PSDModule.TaskExecutionStarted -= OnTaskExecutionStarted;
                _baseLink.Dispose();
                _baseLink = null;
            }
            _config = null;
            // This marks the status object that is current now; LoadLinkConfig then replaces it
            // with a new instance.
            _status.Status = FenroNor.PlantSpecDrivenCommon.Status.NotLoaded;
        }


        private void LoadLinkConfig()
        {
            try
            {
                _status = new ConfigurationStatus();

                var coll = SettingsManager.Instance.SpecDrivenLinkConfigurationCollection;

                // Looks the file up in the settings collection first, loads it from disk only when
                // it is absent, then asks again to obtain its type.
                bool contains = coll.ContainsSetting(_linkConfigFileName, out var configType);
                if (!contains)
                {
                    coll.LoadConfig(_linkConfigFileName, true);
                    contains = coll.ContainsSetting(_linkConfigFileName, out configType);
                }

                // A missing entry and an unknown type both end as an invalid-file error recorded
                // on the status.
                if (!configType.HasValue || !contains)
                    throw new PSDException(PlantToolsResources.InvalidConfigurationFile, false);

                if (configType.Value == ConfigurationType.SpecDriven)
                {
                    var cfg = coll.GetSpecDrivenLinkConfigurationCollection(_linkConfigFileName);
                    // A null config ends loading quietly: _config stays null and the fresh status
                    // keeps its default.
                    if (cfg == null) 
                        return;

                    _config = cfg;

                    // A disabled link keeps _config for the properties but gets no base link.
                    if (_config.IsLinkDisabled)
                    {
                        _status.Status = FenroNor.PlantSpecDrivenCommon.Status.NotLoaded;
                        return;
                    }

                    // Checked before this link is created, so a spec config already active in the
                    // manager blocks a second one.
                    if (_configsMng.HasActiveSpecConfig)
                        throw new PSDException(PlantToolsResources.Msg_OnlyOneSpecDrivenConfigAllowed, false);

                    if (cfg.HasErrors)
                        throw new PSDException(PlantToolsResources.Msg_ConfigurationContainsErrors, false);

                    _baseLink = new SpecDrivenClassLink(_configsMng, this, cfg);
                    _baseLink.ObjectLocationChanged += OnBaseLinkObjectLocationChanged;

                    // Only spec-driven links subscribe to the module-wide attribute-flow events;
                    // CleanUp removes these subscriptions.
                    PSDModule.AttributeFlowTaskListDialogRequested += OnAttributeFlowTaskListDialogRequested;
                    PSDModule.TaskExecutionStarted += OnTaskExecutionStarted;
                    _status.Status = FenroNor.PlantSpecDrivenCommon.Status.Ready;
                }
                else if (configType.Value == ConfigurationType.NonSpecDriven)
                {
                    var cfg = coll.GetNonSpecDrivenLinkConfigurationCollection(_linkConfigFileName);
                    if (cfg == null)
                        return;

                    _config = cfg;

                    if (_config.IsLinkDisabled)
                    {
                        _status.Status = FenroNor.PlantSpecDrivenCommon.Status.NotLoaded;
                        return;
                    }

                    // Another handler that is already active for equipment blocks this one; the
                    // handler itself does not count, so reloading the active handler passes.
                    if (cfg.IsEquipmentConfig && _configsMng.ActiveEquipmentConfigHandler != null && _configsMng.ActiveEquipmentConfigHandler != this)
                        throw new PSDException(PlantToolsResources.Msg_OnlyOneEquipmentConfigAllowed, false);

                    if (cfg.IsNozzleConfig && _configsMng.ActiveNozzleConfigHandler != null && _configsMng.ActiveNozzleConfigHandler != this)
                        throw new PSDException(PlantToolsResources.Msg_OnlyOneNozzleConfigAllowed, false);

                    _baseLink = new NonSpecDrivenClassLink(_configsMng.ProjectManager, cfg);
                    _baseLink.ObjectLocationChanged += OnBaseLinkObjectLocationChanged;
                    _status.Status = FenroNor.PlantSpecDrivenCommon.Status.Ready;
                }
                else
                {
                    throw new PSDException(PlantToolsResources.InvalidConfigurationFile, false);
                }
            }
            catch (Exception e)
            {
                // Exceptions, including the PSDExceptions thrown above, are stored on _status and
                // logged, not rethrown; ConfigStatus shows that status while no base link exists.
                _status.Error = e;
                Log.Error(e.Message, e);
            }
        }


        private void OnAttributeFlowTaskListDialogRequested(object sender, EventArgs e)
        {
            // Every subscribed handler receives the module event, and only a spec-driven link acts
            // on it.
            if (_baseLink is SpecDrivenClassLink link)
                link.ShowAttributeFlowTaskList();
        }

        private void OnTaskExecutionStarted(object sender, object e)
        {
            // The event payload is an XML string, deserialized into task arguments before the link
            // runs that task for the given drawing.
            var args = SerializationUtils.DeserializeXml<TaskExecutionStartedEventArgs>((string)e);
            if (_baseLink is SpecDrivenClassLink link)
                link.ExecuteAttributeFlowTask(args.DwgId, args.Task, args.IsStoredTask);
        }
        


        private void OnBaseLinkObjectLocationChanged(object sender, ObjectLocationEventArgs e)
        {
            // Re-raised with this handler as sender so listeners can tell which configuration the
            // location change came from.
            ObjectLocationChanged?.Invoke(this, e);
        }
        #endregion
    }
}
