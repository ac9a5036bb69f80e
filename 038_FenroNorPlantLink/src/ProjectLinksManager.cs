/*
 * Manages the link configuration handlers of the current Plant project and the external data
 * sources they share, and drives link updates across the project's drawings. The constructor fills
 * path variables from the project's data cache catalogs, folder and name, makes sure four SQL
 * script files exist in the project zip, optionally runs the project SQL scripts, and then builds
 * one handler per configuration listed by the settings manager. Updates start in UpdateLinks
 * (project-wide, with a scope the user picks), UpdateLinksInDrawing (one drawing) or a save
 * command, and each path filters handlers through IsLinkConfigForUpdateAssigned. That filter reads
 * the shared _updateScope and _updateDwgProps fields, so they are set before a run and given back
 * afterwards. Save-command events stay attached only while some successful handler uses on-save
 * sync, and Dispose detaches them, drops the tag editor subscription and disposes handlers and
 * data sources.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using AcadApp = Autodesk.AutoCAD.ApplicationServices.Core.Application ;
using FenroNor.PluginUtils;
using FenroNor.PluginUtils.PlantLink;
using System.Windows.Forms;
using Autodesk.AutoCAD.Runtime;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig.Configs;
using Autodesk.ProcessPower.ProjectManager;
using GenericDialogIcons = FenroNor.PlantToolsCommon.GenericDialogIcons;
using FenroNor.PlantLinkCommon;
using FenroNor.PlantProjectConfig.Configs.PLSettings;
using FenroNor.ElriTor.ExternalData;
using PlantLinkConfig = FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;

namespace FenroNor.PlantLink
{
    /// <summary>
    /// Handlers are built with this manager passed in, so they can call back through the
    /// ILinkConfigurationsManager members such as the Raise methods. Every handler in _linkHandlers
    /// is subscribed to ObjectLinkedPropertiesValueChanged, and each path that removes a handler
    /// unsubscribes it before disposing it.
    /// </summary>
    internal class ProjectLinksManager : IDisposable, ILinkConfigurationsManager
    {

        #region class events

        /// <summary>
        /// Signature of LinkConfigurationChanged. The Raise methods invoke it with a null sender,
        /// so subscribers must read the handler and the change mode from the event arguments.
        /// </summary>
        public delegate void LinkConfigurationEventHandler(object sender, LinkConfigurationEventEventArgs e);

        #endregion

        #region private class members

        /// <summary>
        /// True while DocumentCreated and the per-document CommandEnded handlers are attached.
        /// ConnectOrDisconnectDrawingEvents checks it so that repeated calls never subscribe twice,
        /// and Dispose checks it to skip detaching when nothing was attached.
        /// </summary>
        private bool _drawingSaveEventConnected;
        /// <summary>
        /// Holds SQLPID, SQLP3D, SQLORTHO, PP and PN. It is assigned to every external data source
        /// implementation created in GetOrCreateExternalDataSourceAndRegisterUser.
        /// </summary>
        private readonly PlantToolsCommon.PathVariables _pathVars;

        //Multi properties handling.
        bool _updateDwgProps;
        /// <summary>
        /// Class type the user picked for the current project-wide run; null means unscoped.
        /// Together with _updateDwgProps it is read by IsLinkConfigForUpdateAssigned and
        /// CheckOutAndUpdateProjectDrawings, and UpdateLinks resets both in its finally block.
        /// </summary>
        ElriTor.Enums.ClassType? _updateScope;
        /// <summary>
        /// Queue of handlers filled by the Raise methods. It is created lazily, holds no
        /// duplicates, and is emptied and set back to null by UpdateLinkConfigurationHandlers.
        /// </summary>
        List<ILinkConfigurationHandler> _linkConfigurationHandlerForUpdate;

        #endregion

        #region class properties

        /// <summary>
        /// The logger is fetched through the helper on every access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log => PlantToolLogger.LogHelper.Log();

        #endregion

        /// <summary>
        /// Setup order: path variables first, then the tag editor subscription, the SQL script
        /// check, the optional script run, and finally the handler load. The handler load comes
        /// last because it also decides whether save events must be attached.
        /// </summary>
        public ProjectLinksManager(ProjectManager projectManager)
        {
            ProjectManager = projectManager;
            _pathVars = new PlantToolsCommon.PathVariables();
            // The three project parts share one try block. If reading the P&ID part's data cache
            // throws, SQLP3D and SQLORTHO are never defined either, because the remaining steps
            // are skipped.
            try
            {
                var sqlPidConnectionSettings = new PlantLinkCommon.MsSqlConnectionSettings(projectManager.PnIdProjectPart.DataCacheFile);
                _pathVars.DefineVariable("SQLPID");
                _pathVars.SetVariableValue("SQLPID", sqlPidConnectionSettings.InitialCatalog);

                var sqlP3DConnectionSettings = new PlantLinkCommon.MsSqlConnectionSettings(projectManager.PipingProjectPart.DataCacheFile);
                _pathVars.DefineVariable("SQLP3D");
                _pathVars.SetVariableValue("SQLP3D", sqlP3DConnectionSettings.InitialCatalog);

                var sqlOrthoConnectionSettings = new PlantLinkCommon.MsSqlConnectionSettings(projectManager.OrthoProjectPart.DataCacheFile);
                _pathVars.DefineVariable("SQLORTHO");
                _pathVars.SetVariableValue("SQLORTHO", sqlOrthoConnectionSettings.InitialCatalog);
            }
            catch
            {
                // It is OK that some or all parts are not defined for them.
            }

            // PP and PN are set outside the try, so they exist even when every data cache read
            // failed. PP is defined as a path variable and PN as a plain variable.
            _pathVars.DefinePathVariable("PP");
            _pathVars.DefineVariable("PN");
            _pathVars.SetVariableValue("PP", ProjectManager.ProjectFolder);
            _pathVars.SetVariableValue("PN", ProjectManager.Name);

            // Detached in Dispose. Until then, closing the tag editor routes the edited objects to
            // OnTagEditorMonitor_TagDialogClosed.
            TagEditorMonitor.TagDialogClosed += OnTagEditorMonitor_TagDialogClosed;

            // This project can be null. The local function s reads project.ProjectFolderPath, so s
            // is only called inside this null check.
            var project = Autodesk.ProcessPower.PlantInstance.PlantApplication.CurrentProject;
            if (project != null)
            {
                var fileManager = new PlantToolsCommon.PTZipFileManager(project.ProjectFolderPath);
                // The four isSQLite/isPiping combinations name four script files. If any one is
                // absent, all four go through SyncSqlScript, which adds only the ones that are not
                // there yet.
                if (!fileManager.FileExists(s(false, false)) ||
                    !fileManager.FileExists(s(false, true)) ||
                    !fileManager.FileExists(s(true, false)) ||
                    !fileManager.FileExists(s(true, true)))
                {
                    // Nothing is written unless the settings zip opens. CloseZipFile sits in
                    // finally so the zip is closed even when a sync throws.
                    if (PlantProjectConfig.SettingsManager.Instance.OpenZipFile())
                    {
                        try
                        {
                            SyncSqlScript(s(false, false), project.ProjectFolderPath);
                            SyncSqlScript(s(false, true), project.ProjectFolderPath);
                            SyncSqlScript(s(true, false), project.ProjectFolderPath);
                            SyncSqlScript(s(true, true), project.ProjectFolderPath);
                        }
                        finally
                        {
                            PlantProjectConfig.SettingsManager.Instance.CloseZipFile();
                        }
                    }
                }
            }

            // Runs the project SQL scripts only when the shared setting asks for it on project
            // load.
            if (Manager.Instance.SharedSettings.SqlScripting.ExecuteSqlScriptsOnProjectLoad)
            {
                ProjectManager.RunSqlScripts();
            }
            // The handler list is still empty here, so the reset part of ReloadLinkHandlers has
            // nothing to dispose, and this amounts to the first load.
            ReloadLinkHandlers();

            // Builds the full path of one script under the project folder from the common name
            // helper, for example the SQLite piping script when both flags are true.
            string s(bool isSQLite, bool isPiping) => Path.Combine(project.ProjectFolderPath,
                PlantLinkCommon.PlantLinkCommon.GetSqlScriptName(isSQLite, isPiping));
        }

        #region internal properties

        /// <summary>
        /// Returns the live list, not a copy. A caller that adds to it directly skips the event
        /// subscription and settings registration done in CreateAddLinkConfigHandler.
        /// </summary>
        public List<ILinkConfigurationHandler> LinkConfigurationHandlers => _linkHandlers;

        internal ProjectManager ProjectManager { get; }

        #endregion

        #region public methods

        /// <summary>
        /// Creates and registers the handler, then re-evaluates save-event wiring, since the new
        /// configuration may use on-save sync.
        /// </summary>
        public ILinkConfigurationHandler AddNewLinkConfig(PlantLinkConfig.LinkConfiguration linkConfig)
        {
            var handler = CreateAddLinkConfigHandler(linkConfig);
            ConnectOrDisconnectDrawingEvents();
            return handler;
        }

        /// <summary>
        /// Does nothing for a handler that is not in the list. The event is unsubscribed before
        /// Dispose; save-event wiring and the settings collection are left unchanged.
        /// </summary>
        public void RemoveLinkHandler(ILinkConfigurationHandler linkHandler)
        {
            if (!_linkHandlers.Contains(linkHandler))
            {
                return;
            }
            _linkHandlers.Remove(linkHandler);
            linkHandler.ObjectLinkedPropertiesValueChanged -= OnLinkHandler_ObjectLinkedPropertiesValueChanged;
            linkHandler.Dispose();
        }

        /// <summary>
        /// External data sources are shared and counted by user. A path match through GetDataSource
        /// reuses an existing source, and then dsType is ignored. Otherwise an OleDb source is
        /// built for Udl or a SQLite source for SQLite. Each user object is recorded once per
        /// source, and UnregisterUserFromExternalDataSource disposes the source when its last user
        /// leaves.
        /// </summary>
        public ExternalDataSource GetOrCreateExternalDataSourceAndRegisterUser(object user, string dataSourceFileName, DataSourceType dsType)
        {
            var extDataSource = GetDataSource(dataSourceFileName);
            if (extDataSource == null)
            {
                ExternalDataSourceImp imp = null;
                switch (dsType)
                {
                    case DataSourceType.Udl:
                        imp = new AcPlant.ExternalData.OleDbExternalDataSourceImp(dataSourceFileName);
                        break;
                    case DataSourceType.SQLite:
                        imp = new AcPlant.ExternalData.SQLiteExternalDataSourceImp(dataSourceFileName);
                        break;
                }
                if (imp != null)
                {
                    // Path variables are attached before the wrapper is built and the source is
                    // added to the shared list, so later callers reuse the same configured
                    // instance.
                    imp.PathVariables = _pathVars;
                    extDataSource = new ExternalDataSource(imp);
                    _extDataSources.Add(extDataSource);
                }
                // For a DataSourceType outside OleDb and SQLite, imp stays null and nothing is
                // added to _extDataSources. The method returns null.
            }
            if (extDataSource == null)
            {
                return null;
            }
            // The Contains check keeps each user list free of duplicates, so a single unregister
            // call removes that user completely.
            if (_extDataSourceUsers.ContainsKey(extDataSource))
            {
                if (!_extDataSourceUsers[extDataSource].Contains(user))
                {
                    _extDataSourceUsers[extDataSource].Add(user);
                }
            }
            else
            {
                var users = new List<object> { user };
                _extDataSourceUsers.Add(extDataSource, users);
            }
            return extDataSource;
        }

        /// <summary>
        /// Reverse of GetOrCreateExternalDataSourceAndRegisterUser. Example: users A and B share a
        /// source; unregistering A leaves [B] and the source stays; unregistering B empties the
        /// list, so the source is removed from both collections and disposed. An unknown file or an
        /// unregistered user returns without any change, unless the list is already empty.
        /// </summary>
        public void UnregisterUserFromExternalDataSource(object user, string udlFileName)
        {
            var extDataSource = GetDataSource(udlFileName);
            if (extDataSource == null)
            {
                return;
            }
            if (!_extDataSourceUsers.ContainsKey(extDataSource))
            {
                return;
            }
            if (_extDataSourceUsers[extDataSource].Contains(user))
            {
                _extDataSourceUsers[extDataSource].Remove(user);
            }
            if (_extDataSourceUsers[extDataSource].Count != 0)
            {
                return;
            }
            _extDataSourceUsers.Remove(extDataSource);
            _extDataSources.Remove(extDataSource);
            extDataSource.Dispose();
        }

        /// <summary>
        /// Returns a static folder from the link configuration type; it does not depend on this
        /// manager's project.
        /// </summary>
        public string GetCurrentLinkConfigPath()
        {
            return PlantLinkConfig.LinkConfiguration.ProjectLinkConfigurationFolder;
        }

        /// <summary>
        /// Reloads the configuration with the Drawing class type, then re-checks save events,
        /// because the reloaded configuration may have changed its sync mode.
        /// </summary>
        public void ReloadLinkHandler(ILinkConfigurationHandler linkHandler)
        {
            linkHandler.ReloadLinkConfig(ElriTor.Enums.ClassType.Drawing);
            ConnectOrDisconnectDrawingEvents();
        }

        /// <summary>
        /// Disposes and drops every current handler before loading new ones from the settings
        /// collection. References that callers still hold point to disposed handlers afterwards.
        /// </summary>
        public void ReloadLinkHandlers()
        {
            ResetLinkHandlers();
            LoadLinkHandlers();
        }
        /// <summary>
        /// Project-wide update. Returns true when there are no handlers, when the scope dialog is
        /// cancelled, or when the run completes. It returns false only when the user answers No to
        /// the multiple drawing-properties warning.
        /// </summary>
        internal bool UpdateLinks(bool updateDwgProps = false)
        {
            // Passed by ref through every pass, so the drawing-properties warning is asked at most
            // once per run.
            bool multiDwgPropUpdateWarningShown = false;

            if (_linkHandlers.Count == 0)
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.Msg_NoLinksInTheProject}");
                return true;
            }

            // The chosen scope is stored in the field and not passed as an argument, because
            // IsLinkConfigForUpdateAssigned and CheckOutAndUpdateProjectDrawings read it there.
            _updateScope = AskUpdateScope(updateDwgProps);
            if (_updateScope == null)
            {
                //User cancelled.
                return true;
            }

            // This mode flag holds for this run and is cleared when it returns, so a later save
            // event updates the ordinary links.
            _updateDwgProps = updateDwgProps;
            try
            {

                // Any exception from the scoped update still reaches the finally below, so the
                // scope and the mode are always cleared.
                return UpdateLinksScoped(ref multiDwgPropUpdateWarningShown);
            }
            finally
            {
                // Clearing the scope and the mode restores unscoped behavior for later
                // single-drawing and on-save updates.
                _updateScope = null;
                _updateDwgProps = false;
            }
        }

        /// <summary>
        /// Outside P3D AutoCAD the scope is always PID and no dialog is shown. Otherwise button 0
        /// maps to PID, button 1 to P3D, and cancel or any other result to null. The button texts
        /// and titles switch to the drawing-properties wording when updateDwgProps is true.
        /// </summary>
        ElriTor.Enums.ClassType? AskUpdateScope(bool updateDwgProps)
        {
            if(!Manager.IsP3DAutoCAD())
            {
                //This is static showing in PnID mode so just return.
                return ElriTor.Enums.ClassType.PID;
            }
            // Each button is two resource lines joined by a newline, and the buttons are joined
            // with "|". The list order sets the index the switch below maps to a class type.
            var buttons = string.Join("|", new List<string>
            {
                string.Join(Environment.NewLine, updateDwgProps ? PlantToolResources.Resources.PlantToolsResources.UpdateDwgPropertyLinksDialog_TaskButton0Line0 : PlantToolResources.Resources.PlantToolsResources.UpdateLinksDialog_TaskButton0Line0, updateDwgProps ? PlantToolResources.Resources.PlantToolsResources.UpdateDwgPropertyLinksDialog_TaskButton0Line1 : PlantToolResources.Resources.PlantToolsResources.UpdateLinksDialog_TaskButton0Line1),
                string.Join(Environment.NewLine, updateDwgProps ? PlantToolResources.Resources.PlantToolsResources.UpdateDwgPropertyLinksDialog_TaskButton1Line0 : PlantToolResources.Resources.PlantToolsResources.UpdateLinksDialog_TaskButton1Line0, updateDwgProps ? PlantToolResources.Resources.PlantToolsResources.UpdateDwgPropertyLinksDialog_TaskButton1Line1 : PlantToolResources.Resources.PlantToolsResources.UpdateLinksDialog_TaskButton1Line1),
            });

            switch (PlantToolsCommon.GenericDialog.ShowTaskBox(updateDwgProps ? 1400 : 1399, (short)-1, null, null,
                        updateDwgProps ? PlantToolResources.Resources.PlantToolsResources.UpdateDwgPropertyLinksDialog_MainInstruction : PlantToolResources.Resources.PlantToolsResources.UpdateLinksDialog_MainInstruction,
                        updateDwgProps ? PlantToolResources.Resources.PlantToolsResources.UpdateDwgPropertyLinksDialog_Content : PlantToolResources.Resources.PlantToolsResources.UpdateLinksDialog_Content,
                            mainIcon: GenericDialogIcons.Update, expandedInfo: null, footerText: null, footerIcon: GenericDialogIcons.None, expandedInfoExpanded: false, taskButtons: buttons, defaultTaskButton: 0, allowCancel: true))

            {
                case 0: return ElriTor.Enums.ClassType.PID;
                case 1: return ElriTor.Enums.ClassType.P3D;
                default: 
                    return null;
            }

        }

        /// <summary>
        /// Optional pre-save of the active drawing, then one or more update passes, then saving
        /// every open project drawing and the collaboration check-out step. Returns false only when
        /// a pass reports that the user declined the warning.
        /// </summary>
        bool UpdateLinksScoped(ref bool multiDwgPropUpdateWarningShown)
        {
            var sharedSettings = Manager.Instance.SharedSettings;
            // Any exception here is swallowed, so a failed pre-save never stops the update.
            try
            {
                if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink)
                {
                    Document doc = AcadApp.DocumentManager.MdiActiveDocument;
                    if (doc != null)
                    {
                        SaveDrawing(doc);
                    }
                }
            }
            catch
            {

            }

            // loopCount also goes by ref into UpdateLinks, which can raise it to the maximum to
            // stop further passes.
            int loopCount = 0;
            bool noActiveHandlers = true;
            // With loops allowed, passes repeat while a pass sets ClassLink.IsUpdated, up to
            // MaximumNumberOfLoops passes. Example with a maximum of 3 and every pass updating:
            // loopCount goes 0, 1, 2, then 3 equals the maximum, the limit message is written, and
            // the while ends after three passes. A maximum of 0 runs no pass at all.
            if (sharedSettings.LinkUpdate.AllowUpdateLoops)
            {
                Document doc = AcadApp.DocumentManager.MdiActiveDocument;
                while (loopCount < sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                {
                    // The first pass uses the save above; later passes save before running, so
                    // each pass sees the previous pass's changes on disk.
                    if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink && loopCount > 0)
                    {
                        SaveDrawing(doc);
                    }

                    // Cleared before each pass, so only updates made during this pass request
                    // another one.
                    ClassLink.IsUpdated = false;
                    if (!UpdateLinks(null, sharedSettings.LinkUpdate.MaximumNumberOfLoops, ref multiDwgPropUpdateWarningShown, ref noActiveHandlers, ref loopCount))
                    {
                        //User pressed cancel, therefore exit.
                        return false;
                    }

                    // The loopCount check catches the case where UpdateLinks forced loopCount up
                    // to the maximum after all multi-class drawing-properties updates were done.
                    if (!ClassLink.IsUpdated || loopCount >= sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                    {
                        break;
                    }
                    ++loopCount;
                    if (loopCount == sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                    {
                        AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.MaxLoopLimitReached_Content0}");
                    }
                }
            }
            else
            {
                // Without loops, a single pass runs and IsUpdated is not consulted.
                if(!UpdateLinks(null, sharedSettings.LinkUpdate.MaximumNumberOfLoops, ref multiDwgPropUpdateWarningShown, ref noActiveHandlers, ref loopCount))
                {
                    //User pressed cancel, therefore exit.
                    return false;
                }
            }
            // Stays true only if no handler passed IsLinkConfigForUpdateAssigned in any pass; then
            // nothing is saved and no check-out step runs.
            if (noActiveHandlers)
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.Msg_NoActiveLinksInTheProject_Content0}");
            }
            else
            {
                //DBText properties update doesn't happen until doc is saved, so we need to save any open docs that have DBText update links
                Document curDoc = AcadApp.DocumentManager.MdiActiveDocument;
                // Each open drawing is activated before its save. Drawings outside the current
                // project are skipped.
                foreach (Document doc in AcadApp.DocumentManager)
                {
                    if (IsDocumentInCurrentProject(doc, out var _))
                    {
                        AcadApp.DocumentManager.MdiActiveDocument = doc;
                        SaveDrawing(doc);
                    }
                }
                // Puts back the drawing that was active before the save sweep.
                if (curDoc != null)
                {
                    //Restore prev active doc.
                    AcadApp.DocumentManager.MdiActiveDocument = curDoc;
                }

                //Perform up the check out and update step if checked out.
                CheckOutAndUpdateProjectDrawings();
            }

            // The success message for drawing properties is written only in that mode, and only
            // after all earlier steps have finished.
            if(_updateDwgProps)
            {
                AcPlant.EditorHelper.WriteMessage(PlantToolResources.Resources.PlantToolsResources.DwgPropLinkUpdateSucceeded);
            }
            return true;
        }

        /// <summary>
        /// One pass over all handlers with doc null, so IsLinkConfigForUpdateAssigned uses the
        /// active drawing. The scope list is normally just Drawing, meaning the type comes from the
        /// drawing. An enabled DrawingProperties link in drawing-properties mode with a non-empty
        /// MultiplyClassTypes instead runs once per listed type. Returns false only when the user
        /// declines the warning.
        /// </summary>
        bool UpdateLinks(Document doc, int maximumNumberOfLoops, ref bool multyDwgPropUpdateWarningShown, ref bool noActiveHandlers, ref int loopCount)
        {
            // Declared outside the handler loop, so it counts non-Drawing successes across
            // handlers. It is compared with the current handler's type count. Example: one link
            // listing PID and P3D; after both succeed the count is 2, which equals 2, so loopCount
            // is set to the maximum.
            int multyUpdateCount = 0;

            foreach (var linkHandler in _linkHandlers)
            {
                List<ElriTor.Enums.ClassType> updateScopeTypes;
                if (linkHandler.LinkConfig.LinkDisabled
                    || !_updateDwgProps
                    || linkHandler.LinkConfig.LinkType != PlantProjectConfig.Configs.Enums.LinkConfigType.DrawingProperties
                    || linkHandler.LinkConfig.MultiplyClassTypes.Count <= 0)
                {
                    updateScopeTypes = new List<ElriTor.Enums.ClassType> { ElriTor.Enums.ClassType.Drawing };
                }
                else
                {
                    updateScopeTypes = linkHandler.LinkConfig.MultiplyClassTypes;
                }

                foreach (var updateScopeType in updateScopeTypes)
                {

                    if (IsLinkConfigForUpdateAssigned(doc, linkHandler, updateScopeType))
                    {
                        noActiveHandlers = false;
                        // The warning appears only before the first assigned update in
                        // drawing-properties mode. Answering Yes sets the ref flag, so later
                        // handlers and passes skip the question.
                        if (_updateDwgProps && !multyDwgPropUpdateWarningShown)
                        {
                            var t0 = string.Join(Environment.NewLine, PlantToolResources.Resources.PlantToolsResources.UpdateMultipleDwgProps_Warning_Content0_Line0, PlantToolResources.Resources.PlantToolsResources.UpdateMultipleDwgProps_Warning_Content0_Line1);
                            var t1 = string.Join("|", new List<string> { t0 });
                            if (PlantToolsCommon.GenericDialog.ShowYNQuestion(647, PlantToolResources.Resources.PlantToolsResources.UpdateMultipleDwgProps_Warning_MainInstruction, t1) == DialogResult.No)
                            {
                                return false;
                            }
                            else
                            {
                                multyDwgPropUpdateWarningShown = true;
                            }
                        }

                        try
                        {
                            // UpdateLink takes no type. The type for this scope reaches the
                            // handler because IsLinkConfigForUpdateAssigned has just written
                            // LinkConfig.ClassType and reloaded the handler when the type changed.
                            linkHandler.UpdateLink();
                            if (updateScopeType == ElriTor.Enums.ClassType.Drawing)
                            {
                                AcPlant.EditorHelper.WriteMessage(linkHandler.Name, PlantToolResources.Resources.PlantToolsResources.LinkUpdateSucceeded);
                            }
                            else
                            {
                                AcPlant.EditorHelper.WriteMessage(linkHandler.Name, PlantToolResources.Resources.PlantToolsResources.LinkUpdateSucceeded, updateScopeType.ToString());
                                multyUpdateCount++;
                                if (multyUpdateCount == linkHandler.LinkConfig.MultiplyClassTypes.Count)
                                {
                                    loopCount = maximumNumberOfLoops;
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failing handler is logged and reported, and the loop continues. A
                            // failure does not add to multyUpdateCount.
                            Log.Error("[" + nameof(UpdateLinks) + "] - ex" + linkHandler.Name, ex);
                            var message = string.Format(PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed, ex.Message);
                            AcPlant.EditorHelper.WriteMessage(linkHandler.Name, message);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Update links in drawing introduced for the compatibility reasons with PlantLink 2017 grip stretch update mechanism
        /// </summary>
        /// <param name="doc">Current AutoCAD drawing</param>
        internal void UpdateLinksInDrawing(Document doc, bool updateDwgProps = false)
        {
            if (doc == null)
            {
                return;
            }

            // Filled by IsDocumentInCurrentProject and used by UpdateLinksInternal to run only
            // links whose class type matches the drawing's project part.
            string projectPartName;
            
            if(!IsDocumentInCurrentProject(doc, out projectPartName))
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.Msg_DrawingDoesNotBelongToCurrentProject_Content0}");
                return;
            }

            if (_linkHandlers.Count == 0)
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.Msg_NoLinksInTheProject}");
                return;
            }
            // The mode holds for this drawing and is given back when it returns, so a later save
            // event updates the ordinary links; within an UpdateLinks run it stays that run's mode.
            bool updateDwgPropsBefore = _updateDwgProps;
            // Because the earlier value is restored on both exits below, a call from
            // CheckOutAndUpdateProjectDrawings during an UpdateLinks run leaves that run's mode
            // intact.
            _updateDwgProps = updateDwgProps;

            var sharedSettings = Manager.Instance.SharedSettings;
            bool noActiveHandlers = true;
            // As in the project-wide path, a pre-save failure is ignored and the update goes on.
            try
            {
                if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink)
                {
                    SaveDrawing(doc);
                }
            }
            catch
            {
                // ignored
            }

            // Same loop scheme as UpdateLinksScoped. UpdateLinksInternal never changes loopCount,
            // so only IsUpdated staying false or reaching the maximum ends the loop.
            if (sharedSettings.LinkUpdate.AllowUpdateLoops)
            {
                int loopCount = 0;
                while (loopCount < sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                {
                    if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink && loopCount > 0)
                    {
                        SaveDrawing(doc);
                    }

                    ClassLink.IsUpdated = false;
                    // noActiveHandlers is threaded through each pass; once any pass finds an
                    // assigned handler it stays false.
                    noActiveHandlers = UpdateLinksInternal(doc, projectPartName, noActiveHandlers);
                    if (!ClassLink.IsUpdated || loopCount >= sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                    {
                        break;
                    }
                    ++loopCount;
                    if (loopCount == sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                    {
                        AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.MaxLoopLimitReached_Content0}");
                    }
                }
            }
            else
            {
                noActiveHandlers = UpdateLinksInternal(doc, projectPartName, noActiveHandlers);
            }
            // With no assigned handler, the drawing is not saved again; only the mode is restored.
            if (noActiveHandlers)
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.Msg_NoActiveLinksInTheProject_Content0}");
                _updateDwgProps = updateDwgPropsBefore;
                return;
            }

            // The final save writes the updated values to the drawing file;
            // CheckOutAndUpdateProjectDrawings relies on it for drawings that were already open.
            SaveDrawing(doc);
            _updateDwgProps = updateDwgPropsBefore;
        }

        /// <summary>
        /// Runs only for collaboration projects. The project parts come from _updateScope: PID
        /// gives the P&amp;ID part, P3D gives the piping part, and null gives all three. Each
        /// drawing is checked out; on failure it is skipped. Otherwise it is opened, updated
        /// through UpdateLinksInDrawing in the current mode, and closed with a save when
        /// alreadyOpen is false.
        /// </summary>
        void CheckOutAndUpdateProjectDrawings()
        {
            if (!CollaborationUtils.IsCollaborationProjectStatic())
            {
                return;
            }
            var curDoc = AcadApp.DocumentManager.MdiActiveDocument;

            ProjectPartManager[] ppms;
            if(_updateScope == ElriTor.Enums.ClassType.PID)
            {
                // The as casts yield null for a part that is not a ProjectPartManager; the
                // ppm?.Project check below skips such entries.
                ppms = new ProjectPartManager[] { ProjectManager.PnIdProjectPart as ProjectPartManager };
            }
            else if (_updateScope == ElriTor.Enums.ClassType.P3D)
            {
                ppms = new ProjectPartManager[] { ProjectManager.PipingProjectPart as ProjectPartManager };
            }
            else
            {
                ppms = new ProjectPartManager[] { ProjectManager.PnIdProjectPart as ProjectPartManager, ProjectManager.PipingProjectPart as ProjectPartManager, ProjectManager.OrthoProjectPart as ProjectPartManager };
            }
            // Passed by ref to OpenDrawing for every file. It decides whether the drawing is
            // closed and saved afterwards; a drawing for which it is true is left open.
            bool alreadyOpen = false;
            foreach (var ppm in ppms)
            {
                if (ppm?.Project != null)
                {
                    var files = ppm.Project.GetPnPDrawingFiles();
                    foreach (var file in files)
                    {
                        // Any failure on one drawing is logged with its name, and the next drawing
                        // is tried.
                        try
                        {
                            if (!CollaborationUtils.CheckOutDrawing(file, false, null))
                            {
                                Log.Info($"[{nameof(CheckOutAndUpdateProjectDrawings)}] - skipped, locked by other user: {file?.Name}");
                                continue;
                            }
                            else
                            {
                                var doc = AcPlant.Project.ProjectUtils.OpenDrawing(ppm.Project, file.Guid, file.ResolvedFilePath, true, ref alreadyOpen);
                                if (doc == null)
                                {
                                    continue;
                                }
                                // Passes the run's mode along; UpdateLinksInDrawing sets the same
                                // value and restores it, so the field is unchanged on return.
                                UpdateLinksInDrawing(doc, _updateDwgProps);
                                if (!alreadyOpen)
                                {
                                    doc.CloseAndSave(file.ResolvedFilePath);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Log.Error($"[{nameof(CheckOutAndUpdateProjectDrawings)}] - ex: {file?.Name}", ex);
                        }
                    }
                }
            }
            //Restore cur doc
            if (curDoc != null && !curDoc.IsDisposed)
            {
                // Closing drawings can dispose documents, so the earlier active drawing is
                // restored only when it is still alive.
                AcadApp.DocumentManager.MdiActiveDocument = curDoc;
            }
        }

        /// <summary>
        /// Finds the object's data row, collects the PID handlers with Success status whose class
        /// matches the object, and shows the external data viewer over them. Values are imported
        /// only when the dialog returns OK with both a handler and a row selected. If no handler
        /// matches, a message is written instead.
        /// </summary>
        internal void AssignPIDObjectData(ObjectId objId)
        {
            // Returns silently when the project has no P&ID part or the part is not a
            // ProjectPartManager.
            if ((ProjectManager.GetProjectPart(ElriTor.ProjectPartType.PnId) is ProjectPartManager projectPartManager) == false)
            {
                return;
            }
            var rowId = projectPartManager.DataLinksManager.FindAcPpRowId(objId);
            var visibleLinks = new List<ILinkConfigurationHandler>();
            foreach (var linkHandler in _linkHandlers)
            {
                if (linkHandler.LinkConfigClassType != null)
                {
                    if (linkHandler.LinkConfigClassType.Value == ElriTor.Enums.ClassType.PID &&
                        linkHandler.LinkStatus.Status == Status.Success &&
                        projectPartManager.IsObjectOfClassType(objId, linkHandler.ClassName))
                    {
                        visibleLinks.Add(linkHandler);
                    }
                }
            }
            if (visibleLinks.Count > 0)
            {
                try
                {
                    // AssigningData is true for the whole dialog and is cleared in finally,
                    // including the early return on cancel.
                    ClassLink.AssigningData = true;
                    var poid = new ElriTor.PlantObjectId(rowId, ElriTor.PlantObjectType.P3DObject);
                    using (var dataViewer = new ExternalDataViewer(PlantToolResources.Resources.PlantToolsResources.ApplicationPL_Name, visibleLinks, poid, null, false))
                    {
                        if (dataViewer.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        // Both selections are required; OK without a row imports nothing.
                        if (dataViewer.SelectedLinkConfigurationHandler != null && dataViewer.SelectedRow != null)
                        {
                            dataViewer.SelectedLinkConfigurationHandler.ImportValues(poid, dataViewer.SelectedRow);
                        }
                    }
                }
                finally
                {
                    ClassLink.AssigningData = false;
                }

            }
            else
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.NoLinkDefineText_Content0}");
            }
        }

        /// <summary>
        /// Same flow as AssignPIDObjectData, but over the piping part and handlers whose class type
        /// is P3D.
        /// </summary>
        internal void AssignP3DObjectData(ObjectId objId)
        {
            // Returns silently when the project has no piping part or the part is not a
            // ProjectPartManager.
            if ((ProjectManager.GetProjectPart(ElriTor.ProjectPartType.Piping) is ProjectPartManager projectPartManager) == false)
            {
                return;
            }
            var rowId = projectPartManager.DataLinksManager.FindAcPpRowId(objId);
            var visibleLinks = new List<ILinkConfigurationHandler>();
            foreach (var linkHandler in _linkHandlers)
            {
                if (linkHandler.LinkConfigClassType != null)
                {
                    if (linkHandler.LinkConfigClassType.Value == ElriTor.Enums.ClassType.P3D &&
                        linkHandler.LinkStatus.Status == Status.Success &&
                        projectPartManager.IsObjectOfClassType(objId, linkHandler.ClassName))
                    {
                        visibleLinks.Add(linkHandler);
                    }
                }
            }
            if (visibleLinks.Count > 0)
            {
                try
                {
                    // Cleared in the finally below, also when the viewer is cancelled.
                    ClassLink.AssigningData = true;
                    var poid = new ElriTor.PlantObjectId(rowId, ElriTor.PlantObjectType.P3DObject);
                    using (var dataViewer = new ExternalDataViewer(PlantToolResources.Resources.PlantToolsResources.ApplicationPL_Name, visibleLinks, poid, null, false))
                    {
                        if (dataViewer.ShowDialog() != DialogResult.OK)
                        {
                            return;
                        }
                        if (dataViewer.SelectedLinkConfigurationHandler != null && dataViewer.SelectedRow != null)
                        {
                            dataViewer.SelectedLinkConfigurationHandler.ImportValues(poid, dataViewer.SelectedRow);
                        }
                    }
                }
                finally
                {
                    ClassLink.AssigningData = false;
                }

            }
            else
            {
                AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.NoLinkDefineText_Content0}");
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Checks if the given link config should be processed for update.
        /// This considers the drawing in an out of project case.
        /// Updating can be limited.
        /// </summary>
        /// <param name="doc">Check doc. If null, mdi doc is used</param>
        /// <param name="linkHandler">Link config to analyze</param>
        /// <returns></returns>
        private bool IsLinkConfigForUpdateAssigned(Document doc, ILinkConfigurationHandler linkHandler, ElriTor.Enums.ClassType useClassType = ElriTor.Enums.ClassType.Drawing)
        {
            // A null handler is never assigned. Beyond that, a handler whose status is not Success
            // is always rejected.
            if (linkHandler == null)
            {
                return false;
            }
            if (linkHandler.LinkStatus.Status != Status.Success)
            {
                return false;
            }
            //If the link is not of dwg prop link...
            if(linkHandler.LinkConfig.LinkType != PlantProjectConfig.Configs.Enums.LinkConfigType.DrawingProperties)
            {
                //It should be not updated if we are in the dwg properties update mode. Consider reversed logic - assert
                if (_updateDwgProps)
                {
                    return false;
                }
                // A handler with a null LinkConfigClassType passes the scope check.
                if (_updateScope != null)
                {
                    //eg either unite udpate was invoked on drawing  or project area. Limit only to link config classtype.
                    if (linkHandler.LinkConfigClassType != null)
                    {
                        if(linkHandler.LinkConfigClassType.Value != _updateScope.Value)
                        {
                            return false;
                        }
                    }
                }

                //Normal update for non dwg link is allowed now, eg if drawing was changed and want to be updated.
                return true;
            }
            //Only allow the dwg link configs to trigger when the update properties was requested.
            if(_updateDwgProps == false)
            {
                return false;
            }

            //If not provided, use the current doc, to determine clasType
            if (doc == null)
            {
                // Callers that pass null, such as the tag editor handler and the project-wide
                // pass, are checked against the active drawing.
                doc = AcadApp.DocumentManager.MdiActiveDocument;
            }

            var usedType = useClassType; //Manual config type specified from external caller.
            // The project part name from this check is used below when the class type has to come
            // from the drawing.
            if (IsDocumentInCurrentProject(doc, out var projectPartName) == false && useClassType == ElriTor.Enums.ClassType.Drawing)
            {
                //Consider the drawing is from some other project at this point if not specified explicitly with call parametrics. Then don't take class type from drawing but the use forced.
                return false;
            }

            // Example: a drawing in the "Piping" part with useClassType Drawing gives P3D. A part
            // name outside the three cases leaves usedType as Drawing, which must then appear in
            // MultiplyClassTypes to pass.
            if (useClassType == ElriTor.Enums.ClassType.Drawing)
            {
                //Take the class type from the drawing.
                switch (projectPartName)
                {
                    case "PnId":
                        usedType = ElriTor.Enums.ClassType.PID;
                        break;
                    case "Piping":
                        usedType = ElriTor.Enums.ClassType.P3D;
                        break;
                    case "Ortho":
                        usedType = ElriTor.Enums.ClassType.ORTHO;
                        break;
                }
            }

            // Example: scope PID and a Piping drawing give usedType P3D, which differs from PID,
            // so the link is skipped.
            if (_updateScope != null && usedType != _updateScope.Value)
            {
                //Frame and ortho drawings are appearing now in p&id model, filter those out here.
                return false;
            }

            //Check that current class type satisfies the one defined in the link handler.
            var lcType = linkHandler.LinkConfigClassType.Value;
            
            // The link must list the resolved type in MultiplyClassTypes; otherwise it is skipped.
            if(linkHandler.LinkConfig.MultiplyClassTypes.Contains(usedType) == false)
            {
                return false;
            }

            //There was observed a bug where the ortho update was done with a pnp link. Prevent this.
            linkHandler.LinkConfig.ClassType = usedType;

            // This check has side effects: after LinkConfig.ClassType is set, a changed type
            // triggers a reload. Calling it changes the handler's configuration even when the
            // caller only wants the result.
            if (lcType != usedType)
            {
                //We change the class type in runtime so reload - solves the update problems in grip edit mode, as the dyn property is done when the handler used previously no pnp drawing loaded.
                linkHandler.ReloadLinkConfig(usedType);
            }

            return true;
        }
        /// <summary>
        /// Passes this manager to the handler, subscribes to its change event, appends it to the
        /// list, and records the configuration's internal file name in the settings collection.
        /// </summary>
        private LinkConfigHandler CreateAddLinkConfigHandler(PlantLinkConfig.LinkConfiguration linkConfig)
        {
            var handler = new LinkConfigHandler(this, linkConfig);
            handler.ObjectLinkedPropertiesValueChanged += OnLinkHandler_ObjectLinkedPropertiesValueChanged;
            _linkHandlers.Add(handler);
            PlantProjectConfig.SettingsManager.Instance.LinkConfigurationCollection.Add(linkConfig.InternalFileName);
            return handler;
        }

        /// <summary>
        /// For each file listed in the settings collection, the cached configuration is used, or
        /// the file is loaded and cached. Files that fail to load and are not in the project zip
        /// are queued for removal. A handler is created for each loaded configuration. The
        /// collection is saved afterwards, and save-event wiring is re-evaluated.
        /// </summary>
        private void LoadLinkHandlers()
        {
            var configCollection = PlantProjectConfig.SettingsManager.Instance.LinkConfigurationCollection;
            // Three states: null means no failure was seen. Only false triggers the message below,
            // and it is never set to true.
            bool? success = null;
            if (configCollection.Collection != null)
            {
                foreach (string file in configCollection.Collection)
                {
                    try
                    {
                        //Get loaded config link from cache. Most common path.
                        PlantLinkConfig.LinkConfiguration linkConfig = null;
                        // The cache lookup is by the same file string the collection lists, so a
                        // cached configuration skips disk access.
                        if (configCollection.LoadedLinkConfigCollection.ContainsKey(file))
                        {
                            linkConfig = configCollection.LoadedLinkConfigCollection[file];
                        }

                        if (linkConfig == null)
                        {
                            linkConfig = PlantLinkConfig.LinkConfiguration.Load(file, true);
                            if (linkConfig != null)
                            {
                                // Caching the loaded configuration lets later reloads take the
                                // cache path above.
                                configCollection.LoadedLinkConfigCollection[file] = linkConfig;
                            }
                            else
                            {
                                //Link failed to load.  Consider whether it still exists, if it doesn't, we should prune it in the collection save.
                                string doesItExistFile = PlantLinkConfig.LinkConfiguration.Instance.CalcFileName(Path.GetFileNameWithoutExtension(file));
                                // Existence is checked in the project zip under a name rebuilt
                                // from the file's base name. Only configurations that are absent
                                // are queued for removal, so one that exists but fails to load
                                // stays listed.
                                if (!new PlantToolsCommon.PTZipFileManager(ProjectManager.ProjectFolder).FileExists(doesItExistFile))
                                {
                                    configCollection.AddForRemove(doesItExistFile);
                                }
                                else
                                {
                                    Log.Warn($"Link config <{file}> failed to load but still exists in the zip; not pruning it.");
                                }
                            }
                        }

                        // Replication: The tag's emoved from the Equipment tagClass, on load, when the status is Warning for the link config. (The Tag Class doesn't exist in the database)
                        if (linkConfig != null && CreateAddLinkConfigHandler(linkConfig).LinkStatus.Status == Status.Fail)
                        {
                            success = false;
                        }

                    }
                    catch (System.Exception ex)
                    {
                        // An exception for one file is logged, and the remaining files still load.
                        Log.Error(ex);
                    }
                }
            }

            // Saved even when the collection is null, so removals queued above are included in the
            // save.
            configCollection.Save(false);

  
            if (success == false)
            {
                // Let's inform the user that there is something wrong with the link configurations.
                AcPlant.EditorHelper.WriteMessage(PlantToolResources.Resources.PlantToolsResources.LinkConfigsLoadedWithErrors);
            }

            // Connect or disconnect events if needed.  Possibly not required with new task model, doesn't hurt however.
            ConnectOrDisconnectDrawingEvents();
        }

        /// <summary>
        /// When one handler reports a changed row, every successful AutoCAD-properties handler
        /// refreshes that object, including the sender when it qualifies.
        /// </summary>
        private void OnLinkHandler_ObjectLinkedPropertiesValueChanged(object sender, ElriTor.ObjecRowIdEventArg e)
        {
            foreach (var linkHandler in _linkHandlers)
            {
                if (linkHandler.LinkStatus.Status == Status.Success && linkHandler.IsAcadPropertiesLink)
                {
                    linkHandler.UpdateObject(e.RowId, e.IsP3D);
                }
            }
        }

        /// <summary>
        /// Attaches DocumentCreated and CommandEnded on every open drawing when at least one
        /// successful handler uses OnDrawingSave sync, and detaches them when none does. The flag
        /// makes repeat calls no-ops. Drawings opened later get CommandEnded through
        /// DocumentCreated.
        /// </summary>
        private void ConnectOrDisconnectDrawingEvents()
        {
            bool eventNeeded = false;
            foreach (var linkHandler in _linkHandlers)
            {
                if (linkHandler.LinkStatus.Status == Status.Success && linkHandler.IsSyncModeUsed(ElriTor.Enums.SyncMode.OnDrawingSave))
                {
                    eventNeeded = true;
                    break;
                }
            }

            if (eventNeeded)
            {
                if (_drawingSaveEventConnected)
                {
                    return;
                }
                // DocumentCreated is attached before walking the open drawings, so drawings opened
                // afterwards are covered too.
                AcadApp.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;
                foreach (Document doc in AcadApp.DocumentManager)
                {
                    doc.CommandEnded += OnDocument_CommandEnded;
                }
                _drawingSaveEventConnected = true;
            }
            else
            {
                if (!_drawingSaveEventConnected)
                {
                    return;
                }
                // If detaching throws, the error is logged and the flag stays true, so a later
                // call tries again.
                try
                {
                    foreach (Document doc in AcadApp.DocumentManager)
                    {
                        doc.CommandEnded -= OnDocument_CommandEnded;
                    }
                    AcadApp.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
                    _drawingSaveEventConnected = false;
                }
                catch (System.Exception ex)
                {
                    Log.Error("[CheckConnectDrawingEvents] - ex when detaching from events", ex);
                }
            }
        }

        /// <summary>
        /// Linear search using the path comparison helper, so two spellings of the same file match
        /// one source. Returns null when no source matches.
        /// </summary>
        private ExternalDataSource GetDataSource(string dataSourceFileName)
        {
            foreach (var ext in _extDataSources)
            {
                if (PlantToolsCommon.PathHelper.AreFilePathsEqual(ext.Path, dataSourceFileName))
                {
                    return ext;
                }
            }
            return null;
        }

        /// <summary>
        /// Unsubscribes before disposing each handler and then clears the list; the settings
        /// collection and save events are left as they are.
        /// </summary>
        private void ResetLinkHandlers()
        {
            foreach (var linkHandler in _linkHandlers)
            {
                linkHandler.ObjectLinkedPropertiesValueChanged -= OnLinkHandler_ObjectLinkedPropertiesValueChanged;
                linkHandler.Dispose();
            }
            _linkHandlers.Clear();
        }

        /// <summary>
        /// One pass for a single drawing. Every assigned handler marks the pass active, but it runs
        /// only when its class type fits the drawing's part: PID needs "PnId", P3D needs "Piping",
        /// ORTHO needs "Ortho", and any other class type runs on every part. Example: an ORTHO link
        /// on a "Piping" drawing is skipped, but it still counts as active.
        /// </summary>
        bool UpdateLinksInternal(Document doc, string projectPartName, bool noActiveHandlers)
        {
            foreach (var linkHandler in _linkHandlers)
            {
                if (IsLinkConfigForUpdateAssigned(doc, linkHandler))
                {
                    noActiveHandlers = false;
                    if (linkHandler.LinkConfig.ClassType != ElriTor.Enums.ClassType.PID
                        || projectPartName == "PnId")
                    {
                        if (linkHandler.LinkConfig.ClassType != ElriTor.Enums.ClassType.P3D
                            || projectPartName == "Piping")
                        {
                            if (linkHandler.LinkConfig.ClassType != ElriTor.Enums.ClassType.ORTHO
                                || projectPartName == "Ortho")
                            {
                                try
                                {
                                    (linkHandler as LinkConfigHandler)?.UpdateLinkInDrawing(doc);
                                    AcPlant.EditorHelper.WriteMessage(linkHandler.Name, PlantToolResources.Resources.PlantToolsResources.LinkUpdateSucceeded);
                                }
                                catch (System.Exception ex)
                                {
                                    Log.Error("[" + nameof(UpdateLinks) + "] - ex: " + linkHandler.Name, ex);
                                    string message;
                                    // A DLException with an empty message is reported by its
                                    // ErrorCode, so the user still sees something identifying the
                                    // failure.
                                    if (ex is DLException && string.IsNullOrEmpty(ex.Message))
                                    {
                                        message = string.Format(PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed, ((DLException)ex).ErrorCode);
                                    }
                                    else
                                    {
                                        message = string.Format(PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed, ex.Message);
                                    }
                                    AcPlant.EditorHelper.WriteMessage(linkHandler.Name, message);
                                }
                            }
                        }
                    }
                }
            }

            // Returns the flag rather than setting a field, so the caller carries it across loop
            // passes.
            return noActiveHandlers;
        }

        /// <summary>
        /// Same part matching as UpdateLinksInternal, limited to handlers that use OnDrawingSave
        /// sync. The drawing's view is stored before the pass and restored in finally, even when an
        /// update throws.
        /// </summary>
        private void UpdateLinksOnDrawingSaveInternal(Document doc, string projectPartName)
        {
            if (doc == null)
            {
                return;
            }
            try
            {
                AcPlant.Project.ProjectUtils.StoreCurrentView(doc, true);

                // The foreach casts every list entry to LinkConfigHandler, because
                // UpdateLinkOnDrawingSave is called on that type.
                foreach (LinkConfigHandler linkHandler in _linkHandlers)
                {
                    if (IsLinkConfigForUpdateAssigned(doc, linkHandler) && linkHandler.IsSyncModeUsed(ElriTor.Enums.SyncMode.OnDrawingSave))
                    {
                        // As in UpdateLinksInternal, a P&ID, Piping or Ortho link is skipped
                        // on a drawing of a different project part.
                        if (linkHandler.LinkConfig.ClassType != ElriTor.Enums.ClassType.PID
                            || projectPartName == "PnId")
                        {
                            if ((linkHandler.LinkConfig.ClassType != ElriTor.Enums.ClassType.P3D
                                || projectPartName == "Piping")
                                && (linkHandler.LinkConfig.ClassType != ElriTor.Enums.ClassType.ORTHO
                                || projectPartName == "Ortho"))
                            {
                                try
                                {
                                    linkHandler.UpdateLinkOnDrawingSave(doc);
                                    AcPlant.EditorHelper.WriteMessage(linkHandler.Name, PlantToolResources.Resources.PlantToolsResources.LinkUpdateSucceeded);
                                }
                                catch (System.Exception ex)
                                {
                                    Log.Error("[" + nameof(UpdateLinks) + "] - ex: " + linkHandler.Name, ex);
                                    string message;
                                    // Like UpdateLinksInternal, an empty DLException message is
                                    // replaced by its ErrorCode.
                                    if (ex is DLException && string.IsNullOrEmpty(ex.Message))
                                    {
                                        message = string.Format(PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed, ((DLException)ex).ErrorCode);
                                    }
                                    else
                                    {
                                        message = string.Format(PlantToolResources.Resources.PlantToolsResources.LinkUpdateFailed, ex.Message);
                                    }
                                    AcPlant.EditorHelper.WriteMessage(linkHandler.Name, message);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                AcPlant.Project.ProjectUtils.RestoreView(doc);
            }
        }

        /// <summary>
        /// Saves the database under its current name in the current format with its own security
        /// parameters. Any error is logged and swallowed, so callers cannot tell whether the save
        /// worked.
        /// </summary>
        private static void SaveDrawing(Document doc)
        {
            try
            {
                doc.Database.SaveAs(doc.Name, true, DwgVersion.Current, doc.Database.SecurityParameters);
            }
            catch (System.Exception ex)
            {
                Log.Error("[SaveDocument] - error while saving drawing", ex);
            }
        }

        /// <summary>
        /// True only when the drawing belongs to the current project. projectPartName receives the
        /// part name that callers compare with "PnId", "Piping" and "Ortho".
        /// </summary>
        private static bool IsDocumentInCurrentProject(Document doc, out string projectPartName)
        {
            return Autodesk.ProcessPower.ProjectManager.PnPProjectUtils.DoesDocumentBelongToCurrentProject(doc, out projectPartName, out _) == DwgProject.CurrentProject;
        }

        /// <summary>
        /// Drawings opened while save events are attached get the same CommandEnded handler.
        /// </summary>
        private void OnDocumentManager_DocumentCreated(object sender, DocumentCollectionEventArgs e)
        {
            e.Document.CommandEnded += OnDocument_CommandEnded;
        }

        /// <summary>
        /// Reacts only to commands whose global name contains QSAVE or SAVEAS, and works on the
        /// active drawing rather than the sender. Without loops, one pass runs and the drawing is
        /// saved again. With loops, passes repeat with saves between them, and no save follows the
        /// last pass. All errors are logged and do not propagate.
        /// </summary>
        private void OnDocument_CommandEnded(object sender, CommandEventArgs e)
        {
            if (!e.GlobalCommandName.Contains("QSAVE") &&
                !e.GlobalCommandName.Contains("SAVEAS"))
            {
                return;
            }

            // get settings from config file
            try
            {
                Document doc = AcadApp.DocumentManager.MdiActiveDocument;
                if (doc == null)
                {
                    return;
                }

                if (_linkHandlers.Count == 0)
                {
                    return;
                }
                // Drawings from other projects are ignored; projectPartName is then used to match
                // links to the drawing's part.
                if (!IsDocumentInCurrentProject(doc, out var projectPartName))
                {
                    return;
                }
                var sharedSettings = Manager.Instance.SharedSettings;
                _ = sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink;
                int loopCount = 0;

                Stopwatch sw = new Stopwatch();
                sw.Start();
                // Loop ending works as in the other update paths: IsUpdated staying false or
                // reaching MaximumNumberOfLoops stops it.
                if (sharedSettings.LinkUpdate.AllowUpdateLoops)
                {
                    while (loopCount < sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                    {
                        if (sharedSettings.LinkUpdate.SaveDrawingBeforeUpdatelink && loopCount > 0)
                        {
                            SaveDrawing(doc);
                        }

                        ClassLink.IsUpdated = false;
                        UpdateLinksOnDrawingSaveInternal(doc, projectPartName);
                        if (!ClassLink.IsUpdated || loopCount >= sharedSettings.LinkUpdate.MaximumNumberOfLoops)
                        {
                            break;
                        }
                        ++loopCount;
                        // inform user about the amount of loops done
                        if (loopCount == sharedSettings.LinkUpdate.MaximumNumberOfLoops && !sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached)
                        {
                            AcPlant.EditorHelper.WriteMessage($"[PlantLink] {PlantToolResources.Resources.PlantToolsResources.MaxLoopLimitReached_Content0}");
                            // The setting is switched and saved, so the loop limit message shows
                            // once and is then suppressed for later saves.
                            sharedSettings.LinkUpdate.NoDialogWhenLoopLimitReached = true;
                            sharedSettings.Save(false);
                        }
                    }
                }
                else
                {
                    UpdateLinksOnDrawingSaveInternal(doc, projectPartName);
                    SaveDrawing(doc);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[" + nameof(OnDocument_CommandEnded) + "] - ex", ex);
            }
        }

        /// <summary>
        /// For each edited object, the event supplies a key and a collection of link names. Every
        /// assigned handler whose name is in that collection updates that object. The inner try
        /// keeps one handler's failure from stopping the others; the outer try catches failures
        /// while reading the event data.
        /// </summary>
        private void OnTagEditorMonitor_TagDialogClosed(object sender, TagEditorMonitorEventArgs e)
        {
            try
            {
                foreach (var kvp in e.Objects)
                {
                    foreach (var linkHandler in _linkHandlers)
                    {
                        IsLinkConfigForUpdateAssigned(null, linkHandler);
                        // A null document makes IsLinkConfigForUpdateAssigned check against the
                        // active drawing.
                        if (IsLinkConfigForUpdateAssigned(null, linkHandler) && kvp.Value.Contains(linkHandler.Name))
                        {
                            try
                            {
                                linkHandler.UpdateLink(kvp.Key);
                            }
                            catch (System.Exception ex)
                            {
                                Log.Error("[TagEditorMonitor_TagDialogClosed] - ex" + linkHandler.Name, ex);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[TagEditorMonitor_TagDialogClosed]", ex);
            }
        }

        /// <summary>
        /// Teardown order: reset the module flag, drop the tag editor subscription, unsubscribe and
        /// dispose handlers, dispose data sources, then detach save events if they were attached. A
        /// failure in either detach step is logged so the rest of the teardown still runs.
        /// </summary>
        public void Dispose()
        {

            // Resets a static module setting when the manager goes away.
            PlantToolsAllModule.AllModuleSettings.IsCollaborationNotSupportedDialogShown = false;
            try
            {
                TagEditorMonitor.TagDialogClosed -= OnTagEditorMonitor_TagDialogClosed;
            }
            catch (System.Exception ex)
            {
                Log.Error("[" + nameof(Dispose) + "] - ex when detaching from Tag editor monitor event", ex);
            }
            foreach (var linkHandler in _linkHandlers)
            {
                linkHandler.ObjectLinkedPropertiesValueChanged -= OnLinkHandler_ObjectLinkedPropertiesValueChanged;

                linkHandler.Dispose();
            }
            _linkHandlers.Clear();

            // The sources are disposed, but _extDataSources and _extDataSourceUsers keep their
            // entries.
            foreach (var ext in _extDataSources)
            {
                ext.Dispose();
            }

            // When save events were never attached, there is nothing left to detach.
            if (!_drawingSaveEventConnected)
            {
                return;
            }
            try
            {
                foreach (Document doc in AcadApp.DocumentManager)
                {
                    doc.CommandEnded -= OnDocument_CommandEnded;
                }
                AcadApp.DocumentManager.DocumentCreated -= OnDocumentManager_DocumentCreated;
                _drawingSaveEventConnected = false;
            }
            catch (System.Exception ex)
            {
                Log.Error("[" + nameof(Dispose) + "] - ex when detaching from events", ex);
            }
        }

        /// <summary>
        /// Opens the project zip and calls AddFileToZip only when the file is not there; an
        /// existing script is left as is.
        /// </summary>
        private static void SyncSqlScript(string filePath, string projectPath)
        {
            var fileManager = new PlantToolsCommon.PTZipFileManager(projectPath);
            if (!fileManager.FileExists(filePath))
            {
                fileManager.AddFileToZip(filePath, string.Empty);
            }
        }

        /// <summary>
        /// Creates the queue on first use and adds a handler only once, however many Raise calls
        /// name it.
        /// </summary>
        void AddLinkConfigurationHandlerForUpdate(ILinkConfigurationHandler linkHandler)
        {
            if(_linkConfigurationHandlerForUpdate == null)
            {
                _linkConfigurationHandlerForUpdate = new List<ILinkConfigurationHandler>();
            }
            if(_linkConfigurationHandlerForUpdate.Contains(linkHandler) == false)
            {
                _linkConfigurationHandlerForUpdate.Add(linkHandler);
            }   
        }
        /// <summary>
        /// Calls UpdateLink on each queued handler in the order it was first raised, then empties
        /// the queue and resets it to null, so the next Raise starts a fresh queue. If UpdateLink
        /// throws, the exception propagates and the queue is kept.
        /// </summary>
        public void UpdateLinkConfigurationHandlers()
        {
            if(_linkConfigurationHandlerForUpdate != null) 
            {
                foreach (var linkHandler in _linkConfigurationHandlerForUpdate)
                {
                    linkHandler.UpdateLink();
                }
                _linkConfigurationHandlerForUpdate.Clear();
                _linkConfigurationHandlerForUpdate = null;
            }
        }

        #endregion

        #region event handling

        // raised when a link config changes
        public event LinkConfigurationEventHandler LinkConfigurationChanged;

        /// <summary>
        /// Queues the handler for UpdateLinkConfigurationHandlers and notifies subscribers with the
        /// Removed mode. The handler itself is neither removed nor disposed here.
        /// </summary>
        public void RaiseDeleteHandler(ILinkConfigurationHandler linkHandler)
        {
            AddLinkConfigurationHandlerForUpdate(linkHandler);
            LinkConfigurationChanged?.Invoke(null, new LinkConfigurationEventEventArgs(linkHandler, LinkConfigurationEventEventArgs.ChangeMode.Removed ));
        }

        /// <summary>
        /// Queues the handler and notifies subscribers with the Updated mode and a null sender.
        /// </summary>
        public void RaiseUpdateHandler(ILinkConfigurationHandler linkHandler)
        {
            AddLinkConfigurationHandlerForUpdate(linkHandler);
            LinkConfigurationChanged?.Invoke(null, new LinkConfigurationEventEventArgs(linkHandler, LinkConfigurationEventEventArgs.ChangeMode.Updated));
        }
        /// <summary>
        /// Queues the handler and notifies subscribers with the Added mode; adding to _linkHandlers
        /// is done by AddNewLinkConfig, not here.
        /// </summary>
        public void RaiseAddHandler(ILinkConfigurationHandler linkHandler)
        {
            AddLinkConfigurationHandlerForUpdate(linkHandler);
            LinkConfigurationChanged?.Invoke(null, new LinkConfigurationEventEventArgs(linkHandler, LinkConfigurationEventEventArgs.ChangeMode.Added));
        }
        #endregion

        #region data members

        /// <summary>
        /// Owned handlers. Each one was added through CreateAddLinkConfigHandler and is subscribed
        /// to the change event until it is reset, removed or disposed.
        /// </summary>
        private readonly List<ILinkConfigurationHandler> _linkHandlers = new List<ILinkConfigurationHandler>();
        /// <summary>
        /// Shared data sources, one per distinct path as judged by GetDataSource.
        /// </summary>
        private readonly List<ExternalDataSource> _extDataSources = new List<ExternalDataSource>();
        /// <summary>
        /// Users registered per data source. A key is removed, together with its source, when its
        /// user list becomes empty.
        /// </summary>
        private readonly Dictionary<ExternalDataSource, List<object>> _extDataSourceUsers = new Dictionary<ExternalDataSource, List<object>>();
        #endregion
    }
}
