/*
 * Writes the project's P&ID style definitions to ACPlantTools/PIDStyleDefinitions.xml inside the
 * project settings zip when the project is about to close or AutoCAD begins to quit, and downloads
 * that file again when a collaboration project opens. Initialize wires the open, close and quit
 * events, and the close and quit paths both run through HandleProjectClose, which logs and reports
 * failures instead of letting them escape. ExportPIDStyleDefinitions reads the definitions from
 * the project's symbol-and-style drawing, compares them with the stored file and saves only when
 * they differ. After each completed export a one-shot ten-second timer makes further unforced
 * calls return early, so a close quickly followed by a quit exports once.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.Reflection;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using Autodesk.ProcessPower.PnIdObjects;
using Autodesk.ProcessPower.PnIdExtensions;
using FenroNor.AcPlant.PnIdDataNodes;
using FenroNor.ElriTor.StyleDefinition;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectCollaboration;
using System.IO;
using System.Timers;

namespace FenroNor.PlantDataManagerPlugin
{
    internal static class StyleDefinitionExporter
    {
        /// <summary>
        /// One-shot timer that clears _didRunShortBefore ten seconds after an export; each
        /// completed export replaces it with a new instance, and it is set to null when it fires.
        /// </summary>
        private static System.Timers.Timer _exportPIDStyleDefinitionsTimer;
        private static log4net.ILog Log => LogHelper.Log();

        internal static void Initialize()
        {
            // The close event is also looked up by reflection and bound by method name, so
            // renaming OnCurrentProjectToBeClosedEvent makes CreateDelegate throw here; the null
            // target means a static event and a static handler.
            EventInfo projectToBeClosedEvent = ProjectUtils.GetProjectToBeClosedEvent();
            if (projectToBeClosedEvent != null)
            {
                var closeHandler = Delegate.CreateDelegate(projectToBeClosedEvent.EventHandlerType, typeof(StyleDefinitionExporter), "OnCurrentProjectToBeClosedEvent");
                projectToBeClosedEvent.AddEventHandler(null, closeHandler);
            }
            // Removing before adding keeps a repeated Initialize call from subscribing the same
            // handler twice.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.BeginQuit -= OnApplication_BeginQuit;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.BeginQuit += OnApplication_BeginQuit;

            PlantApplication.CurrentProjectOpenedEvent -= HandleProjectOpened;
            PlantApplication.CurrentProjectOpenedEvent += HandleProjectOpened;
            PlantApplication.CurrentProjectToBeClosedEvent -= OnCurrentProjectToBeClosedEvent;
            PlantApplication.CurrentProjectToBeClosedEvent += OnCurrentProjectToBeClosedEvent;
        }

        /// <summary>
        /// True from the end of a completed export until the timer fires; while set, unforced calls
        /// return immediately.
        /// </summary>
        private static bool _didRunShortBefore { get; set; }
        internal static void ExportPIDStyleDefinitions(bool force = false)
        {
            if (!force && _didRunShortBefore)
            {
                return;
            }

            PlantProject currentProject = ProjectUtils.GetCurrentPlantProject();
            // Each missing prerequisite throws PDMException with a resource message; because the
            // guard timer is then not armed, the next call tries again.
            if (currentProject == null) throw new PDMException(PlantToolsResources.Msg_TagExport_NoActiveProject);

            Project pidProject = ProjectUtils.GetCurrentProjectPnIdPart();
            if (pidProject == null) throw new PDMException(PlantToolsResources.Msg_TagExport_NoPIDProjectPart);
            if (pidProject.SymbolAndStyleDwg == null) throw new PDMException(PlantToolsResources.Msg_TagExport_PrjSymbolStylesNotAccessible);

                List<PIDStyleDefinition> definitions = StyleDefinitionUtils.GetStyleDefinitions(pidProject.SymbolAndStyleDwg);
                string dir = System.IO.Path.GetDirectoryName(currentProject.FileName);
                // A project file name without a directory part skips the write, but the guard is
                // still armed at the end.
                if (!String.IsNullOrEmpty(dir))
                {
                    string fName = Path.Combine(Path.Combine(dir, "ACPlantTools"), "PIDStyleDefinitions.xml");

                    var rawSettingsInCurrentProject = new PIDStyleDefinitions { StyleDefinitions = definitions };
                    ((BaseSettingsRaw)rawSettingsInCurrentProject).FileName = fName;

                    PIDStyleDefinitions settings;
                    PTZipFileManager zipFileManager = new PTZipFileManager(currentProject.ProjectFolderPath);
                    bool didSave = false;
                    // An existing file in the project zip is loaded so the new definitions can be
                    // compared with it; otherwise the freshly built object becomes the settings
                    // and is flagged for saving.
                    if (zipFileManager.FileExists(fName))
                    {
                        settings = PIDStyleDefinitions.Instance.Load(fName, currentProject.ProjectFolderPath);
                    }
                    else
                    {
                        settings = rawSettingsInCurrentProject;
                        didSave = true;
                    }
                    // For loaded settings the new definitions are copied onto them and HasChanges
                    // decides the write, so an unchanged set leaves the zip untouched.
                    if (settings.IsLoaded)
                    {
                        settings.AssignFrom(rawSettingsInCurrentProject);
                        didSave = settings.HasChanges();
                    }
                    // Nothing is written unless the settings zip can be opened; the finally block
                    // closes it even when Save or the notification throws.
                    if (didSave && SettingsManager.Instance.OpenZipFile())
                    {
                        try
                        {
                            settings.Save(currentProject.ProjectFolderPath, false);
                            SettingsManager.Instance.NotifyZipContentModified();
                        }
                        finally
                        {
                            SettingsManager.Instance.CloseZipFile();
                        }
                    }
                }

            SetExportPIDStyleDefinitionsTimer();
        }

        /// <summary>
        /// Arms the guard by setting the flag and starting a single-shot 10000 ms timer that clears
        /// it again.
        /// </summary>
        private static void SetExportPIDStyleDefinitionsTimer()
        {
            _didRunShortBefore = true;
            _exportPIDStyleDefinitionsTimer = new System.Timers.Timer(10000);
            _exportPIDStyleDefinitionsTimer.Elapsed += OnExportPIDTagFormatsTimedEvent;
            _exportPIDStyleDefinitionsTimer.AutoReset = false; // Do not repeat
            _exportPIDStyleDefinitionsTimer.Enabled = true; // Enable it
            _exportPIDStyleDefinitionsTimer.Start();

        }

        /// <summary>
        /// System.Timers.Timer without a SynchronizingObject raises Elapsed on a thread-pool
        /// thread; clearing the flag lets the next unforced export run.
        /// </summary>
        private static void OnExportPIDTagFormatsTimedEvent(object source, ElapsedEventArgs e)
        {
            _didRunShortBefore = false;
            _exportPIDStyleDefinitionsTimer.Stop();
            _exportPIDStyleDefinitionsTimer = null;
        }

        /// <summary>
        /// Shared by the close and quit handlers; failures are logged and printed on the command
        /// line so closing or quitting carries on.
        /// </summary>
        private static void HandleProjectClose()
        {
            try
            {
                ExportPIDStyleDefinitions();
            }
            catch (Exception e)
            {
                Log.Error($"[HandleProjectClose] - caught away exception", e);
                EditorHelper.WriteMessage(string.Format(PlantToolsResources.MsgEd_TagExport_FailedToExportPIDTags, e.Message));
            }
        }

        private static void HandleProjectOpened()
        {
            PlantProject currentProject = ProjectUtils.GetCurrentPlantProject();
            if (currentProject == null) return;

            // Fresh helpers go onto the shared SettingsManager before IsCollaborationProject is
            // asked, because that check reads CollaborationUtils from it.
            SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
            SettingsManager.Instance.MiscUtils = new MiscUtils();

            if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
            {
                string dir = System.IO.Path.GetDirectoryName(currentProject.FileName);
                if (!String.IsNullOrEmpty(dir))
                {
                    string fName = Path.Combine(Path.Combine(dir, "ACPlantTools"), "PIDStyleDefinitions.xml");
                    bool didDownload = PlantProjectConfig.SettingsManager.Instance.CollaborationUtils.Download(fName, true/*always download*/);
                }
            }          
        }

        private static void OnCurrentProjectToBeClosedEvent()
        {
            HandleProjectClose();
        }

        private static void OnApplication_BeginQuit(object sender, EventArgs e)
        {
            HandleProjectClose();
        }

          

    }
}
