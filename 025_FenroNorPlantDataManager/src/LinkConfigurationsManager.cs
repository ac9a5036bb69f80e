/*
 * Keeps one link-configuration handler per configuration file listed in the project settings, and
 * acts as their shared host for refreshes, change events and external data sources. The
 * constructor builds the path variables from the project, copies any missing SQL scripts into the
 * project zip, runs them if the settings say so, loads the handlers and subscribes to the tag
 * dialog's closed event. Handlers report changes back through the Raise methods, which queue them
 * for UpdateLinkConfigurationHandlers and fire LinkConfigurationChanged. External data sources are
 * shared by file path and reference-counted per user object, and the last user to unregister
 * disposes the source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenroNor.AcPlant.ExternalData;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.ElriTor.ExternalData;
using FenroNor.PluginUtils.PlantLink;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.Enums;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Several loops cast each ILinkConfigurationHandler to LinkConfigurationHandler, so any
    /// handler placed in the list must be that concrete type or those loops throw
    /// InvalidCastException.
    /// </summary>
    internal class LinkConfigurationsManager : IDisposable, ILinkConfigurationsManager
    {
        private static log4net.ILog Log
        {
            get { return LogHelper.Log(); }
        }

        private readonly ProjectManager _projectManager;
        private readonly List<ILinkConfigurationHandler> _linkHandlers = new List<ILinkConfigurationHandler>();
        private readonly List<ExternalDataSource> _extDatasources = new List<ExternalDataSource>();
        /// <summary>
        /// Lists the user objects registered on each data source; a source stays in _extDatasources
        /// while this list is non-empty.
        /// </summary>
        private readonly Dictionary<ExternalDataSource, List<object>> _extDatasourceUsers = new Dictionary<ExternalDataSource, List<object>>();
        /// <summary>
        /// Pairs each plant object with the names of the link configurations to refresh for it when
        /// the tag dialog closes; each object appears at most once.
        /// </summary>
        private readonly List<KeyValuePair<PlantObjectId, List<string>>> _objectToUpdateOnTagDialogClose =
            new List<KeyValuePair<PlantObjectId, List<string>>>();

        /// <summary>
        /// This list will be used by the "LinkConfigurationEventHandler"
        /// in order to provide the list of linkconfigurations which should be updated.
        /// </summary>
        private List<ILinkConfigurationHandler> _linkConfigurationHandlerForUpdate = null;

        public event LinkConfigurationEventHandler LinkConfigurationChanged;
        public delegate void LinkConfigurationEventHandler(object sender, LinkConfigurationEventEventArgs e);

        public PathVariables PathVariables { get; }

        public LinkConfigurationsManager(ProjectManager projectManager)
        {
            _projectManager = projectManager;

            // PathVariables is handed to every data source made by
            // GetOrCreateExternalDataSourceAndRegisterUser, so these values are in place before
            // any source is created.
            PathVariables = new PathVariables();
            PathVariables.DefineVariable("SQLPID");
            // SQLPID and SQLP3D hold the initial catalogs read from the project's ProcessPower.dcf
            // and Piping.dcf files.
            PathVariables.SetVariableValue("SQLPID", UdlHelper.GetInitialCatalog(Path.Combine(_projectManager.ProjectFolder, "ProcessPower.dcf")));
            PathVariables.DefineVariable("SQLP3D");
            PathVariables.SetVariableValue("SQLP3D", UdlHelper.GetInitialCatalog(Path.Combine(_projectManager.ProjectFolder, "Piping.dcf")));
            // PP is defined as a path variable holding the project folder, and PN as a plain
            // variable holding the project name.
            PathVariables.DefinePathVariable("PP");
            PathVariables.DefineVariable("PN");
            PathVariables.SetVariableValue("PP", _projectManager.ProjectFolder);
            PathVariables.SetVariableValue("PN", _projectManager.ProjectName);

            if (projectManager != null)
            {
                // The four calls cover every combination of the SQLite and piping flags, so all
                // four script variants are checked.
                var sqlScriptFilePath1 = GetFilePath(false, false);
                var sqlScriptFilePath2 = GetFilePath(false, true);
                var sqlScriptFilePath3 = GetFilePath(true, false);
                var sqlScriptFilePath4 = GetFilePath(true, true);

                SyncSqlScripts(sqlScriptFilePath1, sqlScriptFilePath2, sqlScriptFilePath3, sqlScriptFilePath4);
            }

            // Scripts run only after SyncSqlScripts has had a chance to add missing script files,
            // and before the link configurations load.
            if (Manager.Instance.Settings.ExecuteSqlScriptsOnProjectLoad)
            {
                _projectManager.RunSqlScripts();
            }

            LoadLinkConfigs();

            // Subscribes to a static event; Dispose unsubscribes so the closed dialog no longer
            // reaches this instance.
            TagUIUtils.TagDialogClosed += OnTagUIUtils_TagDialogClosed;
        }

        internal ProjectManager ProjectManager
        {
            get { return _projectManager; }
        }

        /// <summary>
        /// Only handlers with a class type are considered, and as the branches stand a handler is
        /// initialized only when partType is Piping and its class type is P3D.
        /// </summary>
        internal void Initialize(ProjectPartType partType)
        {
            foreach (ILinkConfigurationHandler handler in _linkHandlers)
            {
                if (handler.LinkConfigClassType != null)
                {
                    ClassType linkConfigClass = handler.LinkConfigClassType.Value;

                    if (partType == ProjectPartType.Piping && linkConfigClass == ClassType.P3D)
                    {
                        handler.Initialize();
                    }
                    else if (partType == ProjectPartType.Piping && linkConfigClass == ClassType.P3D)
                    {
                        handler.Initialize();
                    }
                }
            }
        }

        /// <summary>
        /// Casts each handler to LinkConfigurationHandler and commits its pending changes.
        /// </summary>
        internal void AcceptChanges()
        {
            foreach (ILinkConfigurationHandler handler in _linkHandlers)
            {
                ((LinkConfigurationHandler)handler).AcceptChanges();
            }
        }

        /// <summary>
        /// Returns true at the first handler with changes, and false for an empty list.
        /// </summary>
        internal bool HasUnsavedChanges()
        {
            foreach (LinkConfigurationHandler handler in _linkHandlers)
            {
                if (handler.HasChanges())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// With no handlers the result carries only a message. Otherwise each handler with Success
        /// status is updated and recorded as a success, and any other status is recorded with its
        /// description, flagged as an error only when it is Fail. An exception from one handler is
        /// wrapped in a PDMException and recorded, and the loop goes on with the next.
        /// </summary>
        internal UpdateLinksResult UpdateLinks()
        {
            var result = new UpdateLinksResult();

            if (_linkHandlers.Count == 0)
            {
                result.Message = PlantToolsResources.Msg_NoLinksInTheProject;
                return result;
            }

            foreach (LinkConfigurationHandler handler in _linkHandlers)
            {
                try
                {
                    if (handler.LinkStatus.Status == Status.Success)
                    {
                        handler.UpdateLink();
                        result.AddResult(handler.Name, PlantToolsResources.LinkUpdateSucceeded, false);
                    }
                    else
                    {
                        //! Indicate that the Generate tool has failed when the connect to database could not be established
                        result.AddResult(handler.Name, handler.LinkStatus.Description, handler.LinkStatus.Status == Status.Fail);
                    }
                }
                catch (Exception ex)
                {
                    var errMsg = string.Format(PlantToolsResources.LinkUpdateFailed, ex.Message);
                    result.AddResult(handler.Name, new PDMException(errMsg, ex));
                }
            }

            return result;
        }

        /// <summary>
        /// For an object already queued, the name is added to its list if absent; otherwise a new
        /// entry with a one-name list is appended. The list is a reference held inside the struct
        /// pair, so adding to para.Value changes the stored entry.
        /// </summary>
        internal void RegisterPlantObjectForUpdateOnTagDialogClose(string linkConfigName, PlantObjectId poi)
        {
            bool hasPotentialXRef = false;
            foreach (KeyValuePair<PlantObjectId, List<string>> para in _objectToUpdateOnTagDialogClose)
            {
                if (para.Key == poi)
                {
                    // Also works when same linkConfigName is passed.
                    if (!para.Value.Contains(linkConfigName))
                    {
                        para.Value.Add(linkConfigName);
                    }
                    hasPotentialXRef = true;
                }
            }

            if (!hasPotentialXRef)
            {
                // The (key, value) pair means: (plant object, the name of the related link configuration)
                KeyValuePair<PlantObjectId, List<string>> newXRef = new KeyValuePair<PlantObjectId, List<string>>(poi, new List<string>());
                newXRef.Value.Add(linkConfigName);
                _objectToUpdateOnTagDialogClose.Add(newXRef);
            }
        }

        #region External data sources
        /// <summary>
        /// Looks the source up by file path first, so callers naming the same file share one
        /// instance. A new source gets an OleDb implementation for Udl and a SQLite one for SQLite,
        /// plus this manager's PathVariables. The user is then recorded once, even if it registers
        /// again.
        /// </summary>
        public ExternalDataSource GetOrCreateExternalDataSourceAndRegisterUser(object user, string dataSourceFileName, DataSourceType dsType)
        {
            ExternalDataSource extDataSource = GetDataSource(dataSourceFileName);

            if (extDataSource == null)
            {
                //! create external data source implementation 
                ExternalDataSourceImp extDataSourceImp = null;

                switch (dsType)
                {
                    case DataSourceType.Udl:
                        extDataSourceImp = new OleDbExternalDataSourceImp(dataSourceFileName);
                        break;

                    case DataSourceType.SQLite:
                        extDataSourceImp = new SQLiteExternalDataSourceImp(dataSourceFileName);
                        break;
                }

                extDataSourceImp.PathVariables = PathVariables;
                extDataSource = new ExternalDataSource(extDataSourceImp);
                _extDatasources.Add(extDataSource);
            }

            if (_extDatasourceUsers.ContainsKey(extDataSource))
            {
                if (!_extDatasourceUsers[extDataSource].Contains(user))
                {
                    _extDatasourceUsers[extDataSource].Add(user);
                }
            }
            else
            {
                var userRef = new List<object>() { user };
                _extDatasourceUsers.Add(extDataSource, userRef);
            }

            return extDataSource;

        }

        /// <summary>
        /// Removes the user from the source's list. When no users remain, the source is dropped
        /// from both collections and disposed, so a later Get creates a new one.
        /// </summary>
        public void UnregisterUserFromExternalDataSource(object user, string udlFileName)
        {
            ExternalDataSource extDataSource = GetDataSource(udlFileName);

            if (extDataSource != null)
            {
                if (_extDatasourceUsers.ContainsKey(extDataSource))
                {
                    if (_extDatasourceUsers[extDataSource].Contains(user))
                    {
                        _extDatasourceUsers[extDataSource].Remove(user);
                    }

                    if (_extDatasourceUsers[extDataSource].Count == 0)
                    {
                        _extDatasourceUsers.Remove(extDataSource);
                        _extDatasources.Remove(extDataSource);
                        extDataSource.Dispose();
                    }
                }
            }
        }
        #endregion

        public List<ILinkConfigurationHandler> LinkConfigurationHandlers
        {
            get { return _linkHandlers; }
        }

        public event EventHandler ExtensionColumnsUpdated;

        /// <summary>
        /// Checks each script path against the project zip and returns early if none is missing.
        /// The zip is opened only when something must be added, and nothing is added if opening
        /// fails. The finally block closes the zip even if adding a file throws.
        /// </summary>
        private void SyncSqlScripts(string filePath1, string filePath2, string filePath3, string filePath4)
        {
            PTZipFileManager zipFileManager = new PTZipFileManager(_projectManager.ProjectFolder);
            var sqlScriptFilePaths = new[]
            {
                filePath1,
                filePath2,
                filePath3,
                filePath4
            };

            List<string> missingFile = new List<string>();
            foreach (var scriptPath in sqlScriptFilePaths)
            {
                if (!zipFileManager.FileExists(scriptPath))
                {
                    missingFile.Add(scriptPath);
                }
            }

            // no files missing. We're done
            if (missingFile.Count == 0) { return; }

            if (!SettingsManager.Instance.OpenZipFile()) { return; }

            try
            {
                foreach (var scriptPath in missingFile)
                {
                    zipFileManager.AddFileToZip(scriptPath, (string)null);
                }
            }
            finally
            {
                SettingsManager.Instance.CloseZipFile();
            }
        }

        /// <summary>
        /// Joins the script name for the given SQLite and piping flags to the project folder.
        /// </summary>
        private string GetFilePath(bool isSQLite, bool isPiping)
        {
            string dataSourceType = PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(isSQLite, isPiping);
            return Path.Combine(_projectManager.ProjectFolder, dataSourceType);
        }

        /// <summary>
        /// Returns null when the collection is missing or no handler failed, and false when any
        /// handler's status is Fail; it never returns true. A handler is created even when Load
        /// returns null, and that configuration is then not stored in LoadedLinkConfigCollection.
        /// An exception for one file skips only that file.
        /// </summary>
        private bool? LoadLinkConfigs()
        {
            bool? returnValue = null;

            LinkConfigurationCollection linkConfigurationCollection = SettingsManager.Instance.LinkConfigurationCollection;
            if (linkConfigurationCollection.Collection == null)
            {
                return null;
            }

            foreach (string filePath in linkConfigurationCollection.Collection)
            {
                try
                {
                    var linkConfiguration = LinkConfiguration.Load(filePath, true);

                    if (linkConfiguration != null)
                    {
                        linkConfigurationCollection.LoadedLinkConfigCollection[filePath] = linkConfiguration;
                    }

                    var linkConfigurationHandler = new LinkConfigurationHandler(this, linkConfiguration);
                    _linkHandlers.Add(linkConfigurationHandler);
                    // Forwards each handler's extension-column notice to this manager's own
                    // ExtensionColumnsUpdated event.
                    linkConfigurationHandler.ExtensionColumnsUpdated += OnLinkHandler_ExtensionColumnsUpdated;

                    if (linkConfigurationHandler.LinkStatus.Status == Status.Fail)
                    {
                        returnValue = false;
                    }
                }
                catch (Exception)
                {
                    //continue loading of the rest.
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Linear search comparing paths with PathHelper.AreFilePathsEqual; returns null when no
        /// source matches.
        /// </summary>
        private ExternalDataSource GetDataSource(string dataSourceFileName)
        {
            foreach (ExternalDataSource externalDataSource in _extDatasources)
            {
                if (PathHelper.AreFilePathsEqual(externalDataSource.Path, dataSourceFileName))
                {
                    return externalDataSource;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the first handler each pass until the list is empty, unsubscribing and disposing
        /// each one.
        /// </summary>
        private void RemoveLinkConfigs()
        {
            while (_linkHandlers.Count > 0)
            {
                ILinkConfigurationHandler linkHandler = _linkHandlers[0];
                _linkHandlers.Remove(linkHandler);
                ((LinkConfigurationHandler)linkHandler).ExtensionColumnsUpdated -= OnLinkHandler_ExtensionColumnsUpdated;
                linkHandler.Dispose();
            }
        }

        /// <summary>
        /// Each queued object is updated by every handler whose name is in its list and whose
        /// status is Success. A failed update shows an error and is logged, and the remaining
        /// updates still run. The queue is cleared afterwards, even for objects no handler matched.
        /// </summary>
        private void OnTagUIUtils_TagDialogClosed(object sender, EventArgs e)
        {
            foreach (KeyValuePair<PlantObjectId, List<string>> para in _objectToUpdateOnTagDialogClose)
            {
                foreach (LinkConfigurationHandler linkHandler in _linkHandlers)
                {
                    if (linkHandler.LinkStatus.Status == Status.Success && para.Value.Contains(linkHandler.Name))
                    {
                        try
                        {
                            linkHandler.UpdateLink(para.Key);
                        }
                        catch (Exception ex)
                        {
                            GenericDialog.ShowError(153, PlantToolsResources.ErrorText, ex.Message, ex);
                            Log.Error("[OnTagUIUtils_TagDialogClosed] - ex" + linkHandler.Name, ex);
                        }
                    }
                }
            }

            _objectToUpdateOnTagDialogClose.Clear();
        }

        private void OnLinkHandler_ExtensionColumnsUpdated(object sender, EventArgs e)
        {
            // Raises the event with this manager as sender and null event args, whichever handler
            // sent the notice.
            if (ExtensionColumnsUpdated != null)
            {
                ExtensionColumnsUpdated(this, null);
            }
        }

        /// <summary>
        /// Mark the linkConfigurationHandler for a later update control model.
        /// </summary>
        /// <param name="linkHandler"></param>
        private void AddLinkConfigurationHandlerForUpdate(ILinkConfigurationHandler linkHandler)
        {
            // The list is created on first use, and a handler is added only once however many
            // changes it reports.
            if (_linkConfigurationHandlerForUpdate == null)
            {
                _linkConfigurationHandlerForUpdate = new List<ILinkConfigurationHandler>();
            }
            if (!_linkConfigurationHandlerForUpdate.Contains(linkHandler))
            {
                _linkConfigurationHandlerForUpdate.Add(linkHandler);
            }
        }

        /// <summary>
        /// Calls UpdateLink on each queued handler, then clears the queue and resets it to null. If
        /// an update throws, the remaining handlers are skipped and the queue is kept.
        /// </summary>
        public void UpdateLinkConfigurationHandlers()
        {
            if (_linkConfigurationHandlerForUpdate != null)
            {
                foreach (var linkHandler in _linkConfigurationHandlerForUpdate)
                {
                    linkHandler.UpdateLink();
                }
                _linkConfigurationHandlerForUpdate.Clear();
                _linkConfigurationHandlerForUpdate = null;
            }
        }

        /// <summary>
        /// The handler is queued before the event fires, so listeners can call
        /// UpdateLinkConfigurationHandlers from the event. The event's sender is null.
        /// </summary>
        public void RaiseDeleteHandler(ILinkConfigurationHandler linkHandler)
        {
            AddLinkConfigurationHandlerForUpdate(linkHandler);
            LinkConfigurationChanged?.Invoke(null, new LinkConfigurationEventEventArgs(linkHandler, LinkConfigurationEventEventArgs.ChangeMode.Removed));
        }

        public void RaiseUpdateHandler(ILinkConfigurationHandler linkHandler)
        {
            AddLinkConfigurationHandlerForUpdate(linkHandler);
            LinkConfigurationChanged?.Invoke(null, new LinkConfigurationEventEventArgs(linkHandler, LinkConfigurationEventEventArgs.ChangeMode.Updated));
        }

        public void RaiseAddHandler(ILinkConfigurationHandler linkHandler)
        {
            AddLinkConfigurationHandlerForUpdate(linkHandler);
            LinkConfigurationChanged?.Invoke(null, new LinkConfigurationEventEventArgs(linkHandler, LinkConfigurationEventEventArgs.ChangeMode.Added));
        }

        public string GetCurrentLinkConfigPath()
        {
            return LinkConfiguration.ProjectLinkConfigurationFolder;
        }

        /// <summary>
        /// Order matters: old handlers are unsubscribed and disposed before new ones load from the
        /// settings, and only the loaded handlers are then initialized for the active part type.
        /// </summary>
        public void ReloadLinkHandlers()
        {
            RemoveLinkConfigs();
            LoadLinkConfigs();
            Initialize(_projectManager.ActivePartType);
        }


        public void ReloadLinkHandler(ILinkConfigurationHandler linkHandler)
        {
            // Reloads the configuration with ClassType.None.
            linkHandler.ReloadLinkConfig(ClassType.None);
        }

        /// <summary>
        /// The new handler is initialized at once, whatever the active part type.
        /// </summary>
        public ILinkConfigurationHandler AddNewLinkConfig(LinkConfiguration linkConfig)
        {
            var linkConfigurationHandler = new LinkConfigurationHandler(this, linkConfig);
            _linkHandlers.Add(linkConfigurationHandler);

            linkConfigurationHandler.Initialize();

            return linkConfigurationHandler;
        }

        /// <summary>
        /// Does nothing for a handler not in the list; otherwise it unsubscribes and disposes it.
        /// </summary>
        public void RemoveLinkHandler(ILinkConfigurationHandler linkHandler)
        {
            if (_linkHandlers.Contains(linkHandler))
            {
                _linkHandlers.Remove(linkHandler);
                ((LinkConfigurationHandler)linkHandler).ExtensionColumnsUpdated -= OnLinkHandler_ExtensionColumnsUpdated;
                linkHandler.Dispose();
            }
        }

        /// <summary>
        /// Returns true only for Piping with a P3D handler of extension type; any other part type
        /// gives false.
        /// </summary>
        internal bool HasExtensionLinks(ProjectPartType partType)
        {
            if (partType == ProjectPartType.Piping)
            {
                foreach (LinkConfigurationHandler linkHandler in _linkHandlers)
                {
                    if (linkHandler.LinkConfigClassType == ClassType.P3D && linkHandler.LinkType == LinkConfigType.Extension)
                    {
                        return true;
                    }
                }
            }
            else if (partType == ProjectPartType.Piping)
            {
                foreach (LinkConfigurationHandler linkHandler in _linkHandlers)
                {
                    if (linkHandler.LinkConfigClassType == ClassType.P3D && linkHandler.LinkType == LinkConfigType.Extension)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each step has its own try block, so a failure unsubscribing the static event still lets
        /// the handlers and data sources be disposed. An exception while disposing is logged as a
        /// warning and not rethrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                TagUIUtils.TagDialogClosed -= OnTagUIUtils_TagDialogClosed;
            }
            catch (Exception)
            {
            }

            try
            {
                foreach (ILinkConfigurationHandler linkHandler in _linkHandlers)
                {
                    LinkConfigurationHandler handler;
                    handler = (LinkConfigurationHandler)linkHandler;

                    handler.ExtensionColumnsUpdated -= OnLinkHandler_ExtensionColumnsUpdated;

                    handler.Dispose();
                }
                // The handler list is cleared once every handler is disposed.
                _linkHandlers.Clear();

                foreach (ExternalDataSource datasource in _extDatasources)
                {
                    datasource.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Warn("[Dispose] - caught away ex", ex);
            }
        }
    }
}
