/*
 * Wraps one link configuration file: it looks the file up in SettingsManager's link configuration
 * collection, decides whether it is spec-driven or non-spec-driven, builds the matching link
 * object, and reports the outcome through ConfigStatus. Loading runs in the constructor and again
 * on each ReloadLinkConfig, which first calls CleanUp to dispose the old link, unsubscribe module
 * events and reset the config. Load failures are logged and stored on the status object instead of
 * being thrown, so callers inspect ConfigStatus and Configuration. Location changes from the link
 * are re-raised with this handler as sender, and a spec-driven link also receives the module-wide
 * attribute flow task events.
 */
using System;
using System.IO;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsAllModule;
using FenroNor.ElriTor;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantSpecDriven;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    //
    // a class for holding information related to a configuration
    //
    // of the plant configuration in a project
    //
    internal class ConfigHandler : IConfigHandler, IDisposable
    {
        /// <summary>
        /// Key into the settings collection; Name falls back to it when no configuration is loaded.
        /// </summary>
        private string _linkConfigFileName;
        /// <summary>
        /// Can be set while _baseLink stays null: for a disabled link, or when a check throws after
        /// the assignment in LoadLinkConfig.
        /// </summary>
        private SpecDrivenBaseConfiguration _config = null;
        private IBaseLink _baseLink = null;

        /// <summary>
        /// Used during loading to enforce a single active spec-driven, equipment or nozzle
        /// configuration.
        /// </summary>
        private readonly ConfigsManager _configsMng;

        private static ILog Log
        {
            get { return LogHelper.Log(); }
        }

        /// <summary>
        /// Reported only when no link exists; LoadLinkConfig replaces it with a new instance on
        /// each load and CleanUp marks it Fail.
        /// </summary>
        private ConfigurationStatus _status = new ConfigurationStatus();

        public ConfigHandler(ConfigsManager configsMng, string linkConfigFileName)
        {
            // Exceptions are logged rather than rethrown, so a handler is still constructed for a
            // bad file and can be reloaded later.
            try
            {
                _linkConfigFileName = linkConfigFileName;
                _configsMng = configsMng;
                LoadLinkConfig();
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }
        }

        public string LinkConfigFileName
        {
            get { return _linkConfigFileName; }
        }

        public string Name
        {
            get
            {
                // first, if instance is already loaded from valid link config . we use its name first 
                // 
                if (_config != null)
                {
                    return _config.Name;
                }

                // second, we need to pull config name from link config file name
                // in this case, the link config could be invalid and just make it a placeholder
                // all settings in the context are filled in.
                //
                try
                {
                    // form pull the configuration name from config file name
                    string name = Path.GetFileNameWithoutExtension(_linkConfigFileName);

                    if (!String.IsNullOrEmpty(name))
                    {
                        return name;
                    }
                }
                catch (Exception exc)
                {
                    Log.Warn("[Name] - caught away exception", exc);
                }

                // May be null if the handler was constructed with a null file name.
                return _linkConfigFileName;
            }
        }

        /// <summary>
        /// return the link config status.
        /// 
        /// the member variable field _status should be always be synced with link status
        /// but we still keep it here in order to process disable link config.
        /// 
        /// </summary>
        public ConfigurationStatus ConfigStatus
        {
            get
            {
                if (_baseLink == null)
                {
                    // Without a link this is the handler's own status: Fail for a disabled or
                    // cleaned-up link, or carrying Error after a failed load.
                    return _status;
                }

                return _baseLink.LinkStatus;
            }
        }

        public bool IsBusy
        {
            // False while no link exists, including for disabled or failed configurations.
            get { return _baseLink != null && _baseLink.IsBusy; }
        }

        public bool LinkDisabled
        {
            get
            {
                return _config != null && _config.IsLinkDisabled;
            }

            set
            {
                // Only the configuration flag changes; nothing is reloaded, so the link and status
                // reflect the previous load until ReloadLinkConfig is called.
                if (_config != null)
                {
                    if (_config.IsLinkDisabled != value)
                    {
                        _config.IsLinkDisabled = value;
                    }
                }
            }
        }

        public bool IsNozzleLink
        {
            get
            {
                // Prefers the live link and falls back to the configuration when no link was
                // built, so a disabled nozzle configuration still reports true.
                if (_baseLink is NonSpecDrivenClassLink)
                {
                    return ((NonSpecDrivenClassLink)_baseLink).IsNozzleLink;
                }

                if (_config != null && _config.LinkConfigType == ConfigurationType.NonSpecDriven)
                {
                    var nonSpecDrivenConfig = _config as NonSpecDrivenLinkConfiguration;

                    if (nonSpecDrivenConfig != null)
                    {
                        return nonSpecDrivenConfig.IsNozzleConfig;
                    }
                }

                return false;
            }
        }

        public bool IsEquipmentLink
        {
            get
            {
                if (_baseLink is NonSpecDrivenClassLink)
                {
                    return ((NonSpecDrivenClassLink)_baseLink).IsEquipmentLink;
                }

                if (_config != null && _config.LinkConfigType == ConfigurationType.NonSpecDriven)
                {
                    var nonSpecDrivenConfig = _config as NonSpecDrivenLinkConfiguration;

                    if (nonSpecDrivenConfig != null)
                    {
                        return nonSpecDrivenConfig.IsEquipmentConfig;
                    }
                }

                return false;
            }
        }


        public bool IsSpecLink
        {
            get
            {
                // True when either the link is spec-driven or the loaded configuration's type says
                // so.
                if (_baseLink is SpecDrivenClassLink)
                {
                    return true;
                }

                if (_config != null && _config.LinkConfigType == ConfigurationType.SpecDriven)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsNonSpecLink
        {
            get
            {
                // Tests the INonSpecLink interface, a broader check than the
                // NonSpecDrivenClassLink class test used by IsNozzleLink and IsEquipmentLink.
                if (_baseLink is INonSpecLink)
                {
                    return true;
                }

                if (_config != null && _config.LinkConfigType == ConfigurationType.NonSpecDriven)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// for accessing configuration setting information
        /// </summary>
        public SpecDrivenBaseConfiguration Configuration
        {
            get { return _config; }
        }

        /// <summary>
        /// for accessing link
        /// </summary>
        public IBaseLink BaseLink
        {
            get { return _baseLink; }
        }

        public ConfigsManager ConfigsManager
        {
            get { return _configsMng; }
        }

        public ConfigurationType? LinkType
        {
            get
            {
                // Null means no configuration is loaded, which is distinct from either link type.
                if (_config != null)
                {
                    return _config.LinkConfigType;
                }

                return null;
            }
        }

        #region IConfigHandler Members

        /// <summary>
        /// Left empty; loading already happens in the constructor.
        /// </summary>
        public void Initialize()
        {
        }

        public void ReloadLinkConfig()
        {
            try
            {
                // clean up release allocated resource 
                CleanUp();

                // reload again
                LoadLinkConfig();
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }
        }

        public void ReloadLinkConfig(string configNewFileName)
        {
            try
            {
                // CleanUp runs before the file name changes so the link of the old file is the one
                // disposed.
                CleanUp();
                _linkConfigFileName = configNewFileName;
                LoadLinkConfig();
            }
            catch (Exception exc)
            {
                Log.Error(exc.Message, exc);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// clean up current configuration resource
        /// </summary>
        private void CleanUp()
        {
            if (_baseLink != null)
            {
                // The module events are static, so they must be removed here or the module would
                // keep referencing and calling this handler; removing a handler that was never
                // added, as for a non-spec-driven link, does nothing.
                PSDModule.AttributeFlowTaskListDialogRequested -= OnAttributeFlowTaskListDialogRequested;
                PSDModule.TaskExecutionStarted -= OnTaskExecutionStarted;

                _baseLink.Dispose();
                _baseLink = null;
            }

            _config = null;
            // Marks the current status object failed before LoadLinkConfig swaps in a new one.
            _status.Status = Status.Fail;
        }

        private void LoadLinkConfig()
        {
            try
            {
                // A fresh object per load means a status reference taken earlier keeps the
                // previous result.
                _status = new ConfigurationStatus();

                SpecDrivenLinkConfigurationCollection configCollection = SettingsManager.Instance.SpecDrivenLinkConfigurationCollection;
                bool containsConfig = configCollection.ContainsSetting(_linkConfigFileName, out var configType);

                if (!containsConfig)
                {
                    // load again, just in case not loaded yet .
                    configType = configCollection.LoadConfig(_linkConfigFileName, true);
                    // After LoadConfig the lookup runs again and re-reads configType from the
                    // collection, overwriting the value LoadConfig returned.
                    containsConfig = configCollection.ContainsSetting(_linkConfigFileName, out configType);
                }

                // Both a known type and presence in the collection are required; otherwise the
                // file is reported as an invalid configuration.
                if (configType.HasValue && containsConfig)
                {
                    if (configType.Value == ConfigurationType.SpecDriven)
                    {
                        SpecDrivenLinkConfiguration specDrivenConfig = configCollection.GetSpecDrivenLinkConfigurationCollection(_linkConfigFileName);
                        if (specDrivenConfig != null)
                        {
                            // assign 
                            _config = specDrivenConfig;

                            // check disabled flag
                            if (_config.IsLinkDisabled)
                            {
                                // Disabled: the configuration stays assigned so Name, LinkType and
                                // the Is*Link checks work, but no link is built and no Error is
                                // recorded.
                                _status.Status = Status.Fail;
                                return;
                            }


                            // The disabled check comes first, so a disabled spec-driven
                            // configuration never conflicts with the active one; since _config is
                            // already assigned, a throw here leaves a configuration with no link.
                            if (_configsMng.HasActiveSpecConfig)
                            {
                                throw new PSDException(PlantToolsResources.Msg_OnlyOneSpecDrivenConfigAllowed, false);
                            }

                            if (specDrivenConfig.HasErrors)
                            {
                                throw new PSDException(PlantToolsResources.Msg_ConfigurationContainsErrors, false);
                            }

                            // create spec driven class link
                            _baseLink = new SpecDrivenClassLink(_configsMng, this, specDrivenConfig);
                            // Link events are hooked before the status is set to Success.
                            _baseLink.ObjectLocationChanged += OnBaseLinkObjectLocationChanged;

                            // Only a spec-driven link subscribes to these module-wide events;
                            // CleanUp removes them.
                            PSDModule.AttributeFlowTaskListDialogRequested += OnAttributeFlowTaskListDialogRequested;
                            PSDModule.TaskExecutionStarted += OnTaskExecutionStarted;

                            // set status 
                            _status.Status = Status.Success;
                        }
                    }
                    else if (configType.Value == ConfigurationType.NonSpecDriven)
                    {
                        NonSpecDrivenLinkConfiguration nonSpecDrivenConfig = configCollection.GetNonSpecDrivenLinkConfigurationCollection(_linkConfigFileName);
                        if (nonSpecDrivenConfig != null)
                        {
                            _config = nonSpecDrivenConfig;

                            if (_config.IsLinkDisabled)
                            {
                                _status.Status = Status.Fail;
                                return;
                            }


                            // The conflict is raised only when another handler is active; if the
                            // active handler is this one, the check passes.
                            if (nonSpecDrivenConfig.IsEquipmentConfig &&
                                _configsMng.ActiveEquipmentConfigHandler != null &&
                                _configsMng.ActiveEquipmentConfigHandler != this)
                            {
                                throw new PSDException(PlantToolsResources.Msg_OnlyOneEquipmentConfigAllowed, false);
                            }

                            if (nonSpecDrivenConfig.IsNozzleConfig &&
                                _configsMng.ActiveNozzleConfigHandler != null &&
                                _configsMng.ActiveNozzleConfigHandler != this)
                            {
                                throw new PSDException(PlantToolsResources.Msg_OnlyOneNozzleConfigAllowed, false);
                            }

                            // Unlike the spec-driven link, this one is built from the project
                            // manager rather than the handler and manager, and subscribes to no
                            // module events.
                            _baseLink = new NonSpecDrivenClassLink(_configsMng.ProjectManager, nonSpecDrivenConfig);

                            _baseLink.ObjectLocationChanged += OnBaseLinkObjectLocationChanged;

                            _status.Status = Status.Success;
                        }
                        else
                        {
                            // A missing non-spec-driven configuration returns without recording an
                            // Error; the status stays as freshly constructed.
                            return;
                        }
                    }
                    else
                    {
                        throw new PSDException(PlantToolsResources.InvalidConfigurationFile, false);
                    }
                }
                else
                {
                    throw new PSDException(PlantToolsResources.InvalidConfigurationFile, false);
                }


            }
            catch (Exception exc)
            {
                // The exception is stored so ConfigStatus exposes it; Status itself is not changed
                // here.
                _status.Error = exc;
                Log.Error(exc.Message, exc);
            }
        }

        private void OnAttributeFlowTaskListDialogRequested(object sender, EventArgs e)
        {
            var specDrivenLink = _baseLink as SpecDrivenClassLink;
            if (specDrivenLink != null)
            {
                specDrivenLink.ShowAttributeFlowTaskList();
            }
        }

        private void OnTaskExecutionStarted(object sender, object e)
        {
            // The payload must be a string holding serialized XML; it is turned back into the task
            // arguments before use.
            var taskExecutionStartedEventArgs = SerializationUtils.DeserializeXml<TaskExecutionStartedEventArgs>((string)e);

            var specDrivenLink = _baseLink as SpecDrivenClassLink;
            // Ignored unless this handler built a spec-driven link.
            if (specDrivenLink != null)
            {
                specDrivenLink.ExecuteAttributeFlowTask(taskExecutionStartedEventArgs.DwgId, taskExecutionStartedEventArgs.Task, taskExecutionStartedEventArgs.IsStoredTask);
            }
        }

        public event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        private void OnBaseLinkObjectLocationChanged(object sender, ObjectLocationEventArgs e)
        {
            if (ObjectLocationChanged != null)
            {
                // Re-raised with this handler as sender so listeners can tell which configuration
                // the change came from.
                ObjectLocationChanged(this, e);
            }
        }

        #endregion




        #region IDisposable Members

        public void Dispose()
        {
            // Dispose only runs CleanUp; a second call does nothing more than reset the
            // configuration and status again.
            CleanUp();
        }

        #endregion
    }
}
