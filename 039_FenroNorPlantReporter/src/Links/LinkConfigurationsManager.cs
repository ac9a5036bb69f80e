using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;

namespace FenroNor.PlantReporter.Links
{
    /// <summary>
    /// Built at project load. The order is fixed: make sure the scripts exist, optionally run them,
    /// then create one handler per link configuration.
    /// </summary>
    class LinkConfigurationsManager : IDisposable
    {
        private readonly ProjectManager _projectMng;
        private static ILog Log => PlantToolLogger.LogHelper.Log();

        public LinkConfigurationsManager(ProjectManager projectMng)
        {
            _projectMng = projectMng;

            // Ensure required SQL scripts exist in the project file before
            // the scripts are run and the link configurations are loaded.
            if (projectMng != null)
                SyncSqlScripts(projectMng.ProjectFolder);

            // Runs after SyncSqlScripts so that any script that was missing has already been added
            // before the scripts run.
            if (Manager.Instance.PRSettings.GeneralSettings.ExecuteSqlScriptsOnProjectLoad)
                projectMng?.RunSqlScripts();

            LoadLinkConfigs();
        }      

        /// <summary>
        /// Disposes every handler, which removes its database link; any exception is ignored.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (LinkConfigurationHandler handler in _linkHandlers)
                {
                    handler.Dispose();
                }

                _linkHandlers.Clear();
            }
            catch(Exception e)
            {

            }
        }

        // Add the required SQL scripts to the project file when they are missing.
        private void SyncSqlScripts(string projectFolder)
        {
            // The four script variants cover every combination of SQLite or not and piping or
            // P&ID.
            string GetScriptPath(bool isSQLite, bool isPiping) =>
                Path.Combine(projectFolder, PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(isSQLite, isPiping));

            var singleScripts = new[] {
                GetScriptPath(false, false),
                GetScriptPath(false, true),
                GetScriptPath(true,  false),
                GetScriptPath(true,  true)
            };

            var zip = new PTZipFileManager(_projectMng.ProjectFolder);
            // Collect the required scripts that are missing in the project file.
            var missing = new List<string>();
            foreach (var item in singleScripts)
            {
                if (!zip.FileExists(item))
                    missing.Add(item);
            }

            if (missing.Count == 0)
                return; // Nothing to do

            // Create any missing scripts inside the project file, then commit.
            if (SettingsManager.Instance.OpenZipFile())
            {
                try
                {
                    foreach (var item in missing)
                    {
                        // Passing null content adds an entry under the script's name.
                        zip.AddFileToZip(item, (string)null);
                    }
                    SettingsManager.Instance.NotifyZipContentModified();
                }
                finally
                {
                    SettingsManager.Instance.CloseZipFile();
                }
            }
        }      

        private void LoadLinkConfigs()
        {
            var linkConfigCollection = SettingsManager.Instance.LinkConfigurationCollection;
            
            // The folder is scanned only when the collection is empty, and only files with the
            // exact, case-sensitive ".lcf" extension are taken.
            if (linkConfigCollection.Collection == null || linkConfigCollection.Collection.Count == 0)
            {
                string projectLinkConfigurationsFolder = PlantProjectConfig.Configs.PlantLinkConfig.LinkConfigurationCollection.ProjectLinkConfigurationsFolder;

                if (Directory.Exists(projectLinkConfigurationsFolder))
                {
                    DirectoryInfo info = new DirectoryInfo(projectLinkConfigurationsFolder);

                    foreach (FileInfo file in info.GetFiles())
                    {
                        if (file.Extension == ".lcf")
                        {
                            linkConfigCollection.Add(file.FullName);
                        }
                    }
                }
            }

            if (linkConfigCollection.Collection == null || linkConfigCollection.Collection.Count == 0) return;

            foreach (var fileName in linkConfigCollection.Collection)
            {
                try
                {
                    PlantProjectConfig.Configs.PlantLinkConfig.LinkConfiguration config = null;

                    // Theoretically, the others were already loaded, but we never know.
                    // Link Configurations will be loaded on the fly
                    if (linkConfigCollection.LoadedLinkConfigCollection.TryGetValue(fileName, out PlantProjectConfig.Configs.PlantLinkConfig.LinkConfiguration cf))
                    {
                        config = cf;
                    }

                    // A configuration that still fails to load stays null and goes to the handler,
                    // which has no file name to look it up by: it builds no link and keeps the
                    // error in its status. An exception for one file skips only that file.
                    if (config == null)
                    {
                        // Config was not found or loaded. Load it on the fly
                        config = FenroNor.PlantProjectConfig.Configs.PlantLinkConfig.LinkConfiguration.Load(fileName, true);
                        
                        if (config != null)
                        {
                            // Cache the loaded configuration
                            linkConfigCollection.LoadedLinkConfigCollection[fileName] = config;                            
                        }
                    }

                    LinkConfigurationHandler handler = new LinkConfigurationHandler(_projectMng, this, config);
                    _linkHandlers.Add(handler);
                }
                catch (Exception e)
                {
                }
            }
        }

        private readonly List<LinkConfigurationHandler> _linkHandlers = new List<LinkConfigurationHandler>();
    }
}
