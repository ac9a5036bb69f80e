/*
 * Writes the current project's P&ID style definitions to ACPlantTools/PIDStyleDefinitions.xml when
 * a project is about to close or the application begins quitting. When a project opens, it
 * downloads that file for collaboration projects. Initialize wires the handlers. Both the close
 * and quit paths go through HandleProjectClose into ExportPIDStyleDefinitions, which reads the
 * definitions from the project's symbol-and-style drawing, merges them into any stored copy and
 * saves while SettingsManager holds the project zip open. A static flag, cleared by a one-shot
 * 10-second timer, makes repeated triggers inside that window return without exporting.
 */
using System;
using System.IO;
using System.Reflection;
using System.Timers;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.StyleDefinition;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.ProcessPower.PlantInstance;

namespace FenroNor.PlantDataManagerPlugin
{
    internal static class StyleDefinitionExporter
    {
        /// <summary>
        /// Holds the one-shot timer started after each export; its Elapsed handler stops it and
        /// sets this back to null.
        /// </summary>
        private static Timer _exportPIDStyleDefinitionsTimer;
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// The -= before each += means a repeated Initialize attaches each static handler to these
        /// three events once. The close event found through ProjectUtils is attached by reflection,
        /// and only when it is found.
        /// </summary>
        internal static void Initialize()
        {
            //// Subscribe to project closing (to export the PID style definitions)
            EventInfo projectToBeClosedEvent = ProjectUtils.GetProjectToBeClosedEvent();
            if (projectToBeClosedEvent != null)
            {
                // CreateDelegate binds the static OnCurrentProjectToBeClosedEvent to the delegate
                // type the event declares; AddEventHandler gets a null target, as for a static
                // event.
                Delegate handler = Delegate.CreateDelegate(projectToBeClosedEvent.EventHandlerType,
                    typeof(StyleDefinitionExporter), nameof(OnCurrentProjectToBeClosedEvent));
                projectToBeClosedEvent.AddEventHandler(null, handler);
            }

            // Subscribe to application quit event
            Application.BeginQuit -= OnApplication_BeginQuit;
            Application.BeginQuit += OnApplication_BeginQuit;

            // Subscribe to project opened event (to download collaboration project styles)
            PlantApplication.CurrentProjectOpenedEvent -= HandleProjectOpened;
            PlantApplication.CurrentProjectOpenedEvent += HandleProjectOpened;

            // Subscribe to project to be closed event
            PlantApplication.CurrentProjectToBeClosedEvent -= OnCurrentProjectToBeClosedEvent;
            PlantApplication.CurrentProjectToBeClosedEvent += OnCurrentProjectToBeClosedEvent;
        }

        /// <summary>
        /// Set when a run ends without throwing and cleared 10 seconds later by the timer. Close
        /// and quit can each reach HandleProjectClose, and this flag makes a second call inside
        /// that window return at once.
        /// </summary>
        private static bool _didRunShortBefore { get; set; }

        /// <summary>
        /// force bypasses the recent-run check. A missing project, P&amp;ID part or
        /// symbol-and-style drawing throws PDMException before anything is written, and the flag
        /// then stays unset, so a later trigger tries again.
        /// </summary>
        internal static void ExportPIDStyleDefinitions(bool force = false)
        {
            // Skip if we ran recently (unless forced)
            if (!force && _didRunShortBefore)
            {
                return;
            }

            var currentProject = ProjectUtils.GetCurrentPlantProject();
            if (currentProject == null)
            {
                throw new PDMException(
                    PlantToolResources.Resources.PlantToolsResources.Msg_TagExport_NoActiveProject);
            }

            var currentProjectPnIdPart = ProjectUtils.GetCurrentProjectPnIdPart();
            if (currentProjectPnIdPart == null)
            {
                throw new PDMException(
                    PlantToolResources.Resources.PlantToolsResources.Msg_TagExport_NoPIDProjectPart);
            }

            if (currentProjectPnIdPart.SymbolAndStyleDwg == null)
            {
                throw new PDMException(
                    PlantToolResources.Resources.PlantToolsResources.Msg_TagExport_PrjSymbolStylesNotAccessible);
            }

            var styleDefinitions = StyleDefinitionUtils.GetStyleDefinitions(currentProjectPnIdPart.SymbolAndStyleDwg);

            // Write the PID style definitions to file
            string projectFolderPath = Path.GetDirectoryName(currentProject.FileName);
            // The target path sits under ACPlantTools in the folder of the project file. With no
            // folder name nothing is written, but the skip window still starts.
            if (!string.IsNullOrEmpty(projectFolderPath))
            {
                string styleDefinitionsFilePath =
                    Path.Combine(Path.Combine(projectFolderPath, "ACPlantTools"), "PIDStyleDefinitions.xml");
                var pidStyleDefinitions = new PIDStyleDefinitions
                {
                    FileName = styleDefinitionsFilePath,
                    StyleDefinitions = styleDefinitions
                };

                PIDStyleDefinitions existingPIDStyleDefinitions;
                bool needsSave = false;
                // If the file is already stored, the loaded copy is the one that gets merged and
                // saved. If it is absent, the freshly built set is used as is and marked for
                // saving.
                if (new PTZipFileManager(currentProject.ProjectFolderPath).FileExists(styleDefinitionsFilePath))
                {
                    existingPIDStyleDefinitions = PIDStyleDefinitions.Instance.Load(styleDefinitionsFilePath,
                        currentProject.ProjectFolderPath);
                }
                else
                {
                    existingPIDStyleDefinitions = pidStyleDefinitions;
                    needsSave = true;
                }

                // AssignFrom merges the new definitions into the loaded copy, and HasChanges
                // decides the save, so an unchanged export writes nothing. A stored file whose
                // load leaves IsLoaded false keeps needsSave false and is not overwritten.
                if (existingPIDStyleDefinitions.IsLoaded)
                {
                    existingPIDStyleDefinitions.AssignFrom(pidStyleDefinitions, false);
                    needsSave = existingPIDStyleDefinitions.HasChanges();
                }

                if (needsSave)
                {
                    // If OpenZipFile returns false, the export ends without saving. The finally
                    // closes the zip even when Save throws, and NotifyZipContentModified runs only
                    // after Save returns.
                    if (SettingsManager.Instance.OpenZipFile())
                    {
                        try
                        {
                            existingPIDStyleDefinitions.Save(currentProject.ProjectFolderPath, false);
                            SettingsManager.Instance.NotifyZipContentModified();
                        }
                        finally
                        {
                            SettingsManager.Instance.CloseZipFile();
                        }
                    }
                }
            }

            // Reached after every run that does not throw, including the no-folder case.
            SetExportPIDStyleDefinitionsTimer();
        }

        #region Private methods

        /// <summary>
        /// Each call creates a new Timer of 10000 ms, that is 10 seconds. AutoReset false makes
        /// Elapsed fire once, on a thread-pool thread.
        /// </summary>
        private static void SetExportPIDStyleDefinitionsTimer()
        {
            _didRunShortBefore = true;

            _exportPIDStyleDefinitionsTimer = new Timer(10000);
            _exportPIDStyleDefinitionsTimer.Elapsed += OnExportPIDTagFormatsTimedEvent;
            _exportPIDStyleDefinitionsTimer.AutoReset = false; // Only run the timer once and then stop.
            _exportPIDStyleDefinitionsTimer.Enabled = true;
            _exportPIDStyleDefinitionsTimer.Start();
        }

        /// <summary>
        /// Reopens exports after the 10-second window by clearing the flag and dropping the timer
        /// reference.
        /// </summary>
        private static void OnExportPIDTagFormatsTimedEvent(object source, ElapsedEventArgs e)
        {
            _didRunShortBefore = false;
            _exportPIDStyleDefinitionsTimer.Stop();
            _exportPIDStyleDefinitionsTimer = null;
        }

        /// <summary>
        /// Shared by the close and quit handlers. Any exception from the export, including the
        /// PDMException checks, is logged and shown in the editor with its message instead of
        /// reaching the host event.
        /// </summary>
        private static void HandleProjectClose()
        {
            try
            {
                ExportPIDStyleDefinitions();
            }
            catch (Exception ex)
            {
#pragma warning disable EXTEXCEPTION001
                Log.Error("[HandleProjectClose] - caught away exception", ex);
#pragma warning restore EXTEXCEPTION001
                EditorHelper.WriteMessage(String.Format(
                    PlantToolResources.Resources.PlantToolsResources.MsgEd_TagExport_FailedToExportPIDTags, ex.Message));
            }
        }

        /// <summary>
        /// On each project open, puts new CollaborationUtils and MiscUtils instances on
        /// SettingsManager. For a collaboration project it then downloads
        /// ACPlantTools/PIDStyleDefinitions.xml next to the project file. With no current project
        /// it does nothing.
        /// </summary>
        private static void HandleProjectOpened()
        {
            var currentPlantProject = ProjectUtils.GetCurrentPlantProject();
            if (currentPlantProject == null)
            {
                return;
            }

            SettingsManager.Instance.CollaborationUtils = new CollaborationUtils();
            SettingsManager.Instance.MiscUtils = new MiscUtils();

            var collaborationUtils = SettingsManager.Instance.CollaborationUtils;

            if (collaborationUtils.IsCollaborationProject())
            {
                string projectFolderPath = Path.GetDirectoryName(currentPlantProject.FileName);
                if (!string.IsNullOrEmpty(projectFolderPath))
                {
                    string filename = Path.Combine(Path.Combine(projectFolderPath, "ACPlantTools"),
                        "PIDStyleDefinitions.xml");
                    collaborationUtils.Download(filename, true);
                }
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Both close subscriptions made in Initialize point here.
        /// </summary>
        private static void OnCurrentProjectToBeClosedEvent()
        {
            HandleProjectClose();
        }

        /// <summary>
        /// Quit runs the same export as close, so leaving the application with a project open still
        /// writes the file. If a close export finished within the last 10 seconds, this call
        /// returns early.
        /// </summary>
        private static void OnApplication_BeginQuit(object sender, EventArgs e)
        {
            HandleProjectClose();
        }

        #endregion
    }
}
