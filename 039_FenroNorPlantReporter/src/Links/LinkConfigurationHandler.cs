/*
 * Resolves one link configuration and, for extension links, builds an ExtensionClassLink against
 * the database chosen by the configuration's class type. The configuration is either passed in or
 * looked up in the shared link configuration collection. Loading runs once, from the constructor,
 * and its outcome goes into a DataLinkStatus rather than out as an exception. The status is Fail
 * for non-extension links or class types with no database, Success once the class link object
 * exists, and holds the caught exception otherwise. Dispose disposes the class link, which removes
 * its registered link, and resets the status to NotInitialized.
 */
using PlantLinkConfig = FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.PlantLink;
using System;
using System.IO;

namespace FenroNor.PlantReporter.Links
{
    class LinkConfigurationHandler : IDisposable
    {
        private PlantLinkConfig.LinkConfiguration _linkConfig = null;
        private ExtensionClassLink _classLink = null;
        private readonly LinkConfigurationsManager _prjLinksMng = null;
        private readonly ProjectManager _prjMng = null;

        public string LinkConfigFileName { get; }

        private DataLinkStatus _status = new PluginUtils.PlantLink.DataLinkStatus();

        public LinkConfigurationHandler(ProjectManager prjMng, LinkConfigurationsManager prjLinksMng, PlantLinkConfig.LinkConfiguration linkConfig)
        {
            _prjMng = prjMng;
            _prjLinksMng = prjLinksMng;
            _linkConfig = linkConfig;
            
            // Read before loading, so this stays null when no configuration object is passed in,
            // even if LoadLinkConfig later resolves one.
            LinkConfigFileName = linkConfig?.FileName;            

            LoadLinkConfig();
        }                      

        public void Dispose()
        {
            CleanUp();
        }

        private void CleanUp()
        {
            if (_classLink != null)
            {
                _classLink.Dispose();
                // Clearing the reference makes a second Dispose leave the link alone.
                _classLink = null;
            }

            _status.Status = Status.NotInitialized;
        }

        /// <summary>
        /// Only PID and P3D map to a database; any other class type returns null, which
        /// LoadLinkConfig reports as Fail.
        /// </summary>
        private IDatabase_ GetPlantDatabaseForClassType(ClassType classType)
        {
            switch (classType)
            {
                case ClassType.PID:
                    return _prjMng.PidDatabase;

                case ClassType.P3D:
                    return _prjMng.PipingDatabase;

                default:
                    return null;
            }
        }

        private void LoadLinkConfig()
        {
            try
            {
                // Each load starts from a fresh status, so no error from an earlier load is
                // carried over.
                _status = new PluginUtils.PlantLink.DataLinkStatus();

                PlantLinkConfig.LinkConfigurationCollection linkConfigCollection = SettingsManager.Instance.LinkConfigurationCollection;

                // The collection is indexed by the bare file name, while Add below takes the full
                // path; for example, a full path ending in Pump.lcf is looked up as Pump.lcf.
                string linkConfigFileNameNoDir = Path.GetFileName(LinkConfigFileName);

                // The Config was not passed in, but it might be already loaded in the collection
                if (_linkConfig == null)
                {
                    _linkConfig = linkConfigCollection[linkConfigFileNameNoDir];
                }

                // the Config was not loaded, load it.
                if (_linkConfig == null)
                {
                    // The configuration was not cached. Add it manually.
                    linkConfigCollection.Add(LinkConfigFileName);

                    _linkConfig = linkConfigCollection[linkConfigFileNameNoDir];                    
                }               

                // If both lookups left the configuration null, this access throws and the catch
                // records the error.
                if (_linkConfig.LinkType == LinkConfigType.Extension)
                {
                    var db = GetPlantDatabaseForClassType(_linkConfig.ClassType);

                    if (db == null)
                    {
                        _status.Status = PluginUtils.PlantLink.Status.Fail;
                    }
                    else
                    {
                        // ExtensionClassLink catches its own failures, so Success here means the
                        // object was created, not that its link was registered.
                        _classLink = new ExtensionClassLink(_linkConfig, db);
                        _status.Status = PluginUtils.PlantLink.Status.Success;
                    }

                }
                else
                {
                    _status.Status = PluginUtils.PlantLink.Status.Fail;
                }
            }
            catch(Exception e)
            {
                // The exception is kept in the status and not rethrown; the status value stays
                // whatever it had reached.
                _status.Error = e;
            }
        }
    }
}
