/*
 * Exports the P&ID tag formats of the current project to ACPlantTools/PIDTagFormats.xml when a
 * project is about to close or the application begins quitting. On project open it downloads that
 * file for collaboration projects. ExportPIDTagFormats copies each tag format read from the
 * symbol-and-style drawing into a PIDTagFormat and merges the list into any stored copy. It saves
 * through SettingsManager's zip only on change, then deletes a PIDTagFormats.xml lying directly in
 * the project folder. A static flag, cleared by a one-shot 10-second timer, makes triggers inside
 * that window return early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Timers;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.Tag;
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
    internal static class TagFormatExporter
    {
        /// <summary>
        /// Holds the one-shot timer started after each export; its Elapsed handler stops it and
        /// sets this back to null.
        /// </summary>
        private static Timer _exportPIDTagFormatsTimer;
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// The -= before each += means a repeated Initialize attaches each static handler to these
        /// three events once. The reflected close event is attached only when ProjectUtils finds
        /// it, with a delegate built for the event's own handler type.
        /// </summary>
        internal static void Initialize()
        {
            //// Subscribe to project closing (to export the PID tag formats)
            EventInfo projectToBeClosedEvent = ProjectUtils.GetProjectToBeClosedEvent();
            if (projectToBeClosedEvent != null)
            {
                Delegate handler = Delegate.CreateDelegate(projectToBeClosedEvent.EventHandlerType,
                    typeof(TagFormatExporter), nameof(OnCurrentProjectToBeClosedEvent));
                projectToBeClosedEvent.AddEventHandler(null, handler);
            }

            // Subscribe to application quit event
            Application.BeginQuit -= OnApplication_BeginQuit;
            Application.BeginQuit += OnApplication_BeginQuit;

            // Subscribe to project opened event (to download collaboration project tag formats)
            PlantApplication.CurrentProjectOpenedEvent -= HandleProjectOpened;
            PlantApplication.CurrentProjectOpenedEvent += HandleProjectOpened;

            // Subscribe to project to be closed event
            PlantApplication.CurrentProjectToBeClosedEvent -= OnCurrentProjectToBeClosedEvent;
            PlantApplication.CurrentProjectToBeClosedEvent += OnCurrentProjectToBeClosedEvent;
        }

        /// <summary>
        /// Set when a run ends without throwing and cleared 10 seconds later by the timer. Close
        /// and quit can each reach HandleProjectClose, and this flag turns the second call inside
        /// that window into an immediate return.
        /// </summary>
        private static bool _didRunShortBefore { get; set; }

        /// <summary>
        /// force bypasses the recent-run check. A missing project, P&amp;ID part or
        /// symbol-and-style drawing throws PDMException before anything is written, and the flag
        /// stays unset, so a later trigger retries.
        /// </summary>
        internal static void ExportPIDTagFormats(bool force = false)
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

            // Only ClassName, FormatString and Name are copied from each format StyleTagUtils
            // returns. No formats gives an empty list, which still goes through the merge.
            var tagFormats = new List<PIDTagFormat>();
            foreach (var tagFormat in StyleTagUtils.GetTagFormats(currentProjectPnIdPart.SymbolAndStyleDwg))
            {
                var pidTagFormat = new PIDTagFormat
                {
                    ClassName = tagFormat.ClassName,
                    FormatString = tagFormat.FormatString,
                    Name = tagFormat.Name
                };

                tagFormats.Add(pidTagFormat);
            }

            // Write the PID tag formats to file
            string projectFolderPath = Path.GetDirectoryName(currentProject.FileName);
            // With no folder name for the project file, neither the save nor the stored-file
            // deletion happens, but the skip window still starts.
            if (!string.IsNullOrEmpty(projectFolderPath))
            {
                string tagFormatsFilePath =
                    Path.Combine(Path.Combine(projectFolderPath, "ACPlantTools"), "PIDTagFormats.xml");
                var pidTagFormats = new PIDTagFormats
                {
                    FileName = tagFormatsFilePath,
                    TagFormats = tagFormats
                };

                PIDTagFormats existingPIDTagFormats;
                bool needsSave = false;
                // If the file is already stored, the loaded copy is the one merged and saved. If
                // it is absent, the newly built set is used as is and marked for saving.
                if (new PTZipFileManager(currentProject.ProjectFolderPath).FileExists(tagFormatsFilePath))
                {
                    existingPIDTagFormats = PIDTagFormats.Instance.Load(tagFormatsFilePath,
                        PlantProject_.ProjectFolderPath);
                }
                else
                {
                    existingPIDTagFormats = pidTagFormats;
                    needsSave = true;
                }

                // AssignFrom merges the new formats into the loaded copy, and HasChanges decides
                // the save, so an unchanged export writes nothing. A load that leaves IsLoaded
                // false keeps needsSave false.
                if (existingPIDTagFormats.IsLoaded)
                {
                    existingPIDTagFormats.AssignFrom(pidTagFormats, false);
                    needsSave = existingPIDTagFormats.HasChanges();
                }

                if (needsSave)
                {
                    // If OpenZipFile returns false, nothing is saved. The finally closes the zip
                    // even when Save throws, and NotifyZipContentModified runs only after Save
                    // returns.
                    if (SettingsManager.Instance.OpenZipFile())
                    {
                        try
                        {
                            existingPIDTagFormats.Save(currentProject.ProjectFolderPath, false);
                            SettingsManager.Instance.NotifyZipContentModified();
                        }
                        finally
                        {
                            SettingsManager.Instance.CloseZipFile();
                        }
                    }
                }

                // Clean-up legacy tag format file to prevent confusion on how/where to manage these files
                try
                {
                    // This file sits directly in the project folder, outside ACPlantTools. It is
                    // removed on every run that gets here, even when no save was needed or the zip
                    // could not be opened. A failed delete is logged and does not stop the export.
                    string legacyTagFormatsFilePath = Path.Combine(projectFolderPath, "PIDTagFormats.xml");
                    if (File.Exists(legacyTagFormatsFilePath))
                    {
                        File.Delete(legacyTagFormatsFilePath);
                    }
                }
                catch (Exception ex)
                {
#pragma warning disable EXTEXCEPTION001
                    Log.Error("[ExportPIDTagFormats] - error when deleting old file", ex);
#pragma warning restore EXTEXCEPTION001
                }
            }

            SetExportPIDTagFormatsTimer();
        }

        #region Private methods

        /// <summary>
        /// Each call creates a new 10000 ms Timer. AutoReset false makes Elapsed fire once, on a
        /// thread-pool thread.
        /// </summary>
        private static void SetExportPIDTagFormatsTimer()
        {
            _didRunShortBefore = true;

            _exportPIDTagFormatsTimer = new Timer(10000);
            _exportPIDTagFormatsTimer.Elapsed += OnExportPIDTagFormatsTimedEvent;
            _exportPIDTagFormatsTimer.AutoReset = false; // Only run the timer once and then stop.
            _exportPIDTagFormatsTimer.Enabled = true;
            _exportPIDTagFormatsTimer.Start();
        }

        /// <summary>
        /// Reopens exports after the 10-second window by clearing the flag and dropping the timer
        /// reference.
        /// </summary>
        private static void OnExportPIDTagFormatsTimedEvent(object source, ElapsedEventArgs e)
        {
            _didRunShortBefore = false;
            _exportPIDTagFormatsTimer.Stop();
            _exportPIDTagFormatsTimer = null;
        }

        /// <summary>
        /// Exceptions from the export, including the PDMException checks, are logged and shown in
        /// the editor with their message instead of reaching the host close or quit event.
        /// </summary>
        private static void HandleProjectClose()
        {
            try
            {
                ExportPIDTagFormats();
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
        /// ACPlantTools/PIDTagFormats.xml next to the project file. With no current project it does
        /// nothing.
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
                        "PIDTagFormats.xml");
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
        /// Quit runs the same export as close. If an export finished within the last 10 seconds,
        /// this call returns early.
        /// </summary>
        private static void OnApplication_BeginQuit(object sender, EventArgs e)
        {
            HandleProjectClose();
        }

        #endregion
    }
}
