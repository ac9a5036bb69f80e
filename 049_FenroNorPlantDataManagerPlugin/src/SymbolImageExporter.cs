/*
 * Exports symbol images for the current P&ID project to ACPlantTools/PIDSymbolImages.xml when a
 * project is about to close or the application begins quitting. ExportPIDSymbolImages regenerates
 * and parses the substitution palette XML into a PIDSymbolImages set, plus lists of hand-valve
 * body classes and actuator classes. It then carries stored control-valve previews over from the
 * existing file and saves only when the result differs. The comparison runs once before
 * SettingsManager opens the project zip and again after, against a freshly reloaded copy. A static
 * flag, cleared by a one-shot 10-second timer, makes repeated triggers inside that window return
 * early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Timers;
using System.Xml;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.SymbolImage;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.PnIDGUIUtil;

namespace FenroNor.PlantDataManagerPlugin
{
    internal static class SymbolImageExporter
    {
        private const int ControlValvePreviewSize = 200;
        /// <summary>
        /// Holds the one-shot timer started after each run; its Elapsed handler stops it and sets
        /// this back to null.
        /// </summary>
        private static Timer _exportPIDSymbolImagesTimer;
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Wires only close and quit. The -= before each += keeps a repeated call from attaching
        /// the same static handler twice to those events, and the reflected close event is attached
        /// only when ProjectUtils finds it.
        /// </summary>
        internal static void Initialize()
        {
            //// Subscribe to project closing (to export the symbol images)
            EventInfo projectToBeClosedEvent = ProjectUtils.GetProjectToBeClosedEvent();
            if (projectToBeClosedEvent != null)
            {
                Delegate handler = Delegate.CreateDelegate(projectToBeClosedEvent.EventHandlerType,
                    typeof(SymbolImageExporter), nameof(OnCurrentProjectToBeClosedEvent));
                projectToBeClosedEvent.AddEventHandler(null, handler);
            }

            // Subscribe to application quit event
            Application.BeginQuit -= OnApplication_BeginQuit;
            Application.BeginQuit += OnApplication_BeginQuit;

            // Subscribe to project to be closed event
            PlantApplication.CurrentProjectToBeClosedEvent -= OnCurrentProjectToBeClosedEvent;
            PlantApplication.CurrentProjectToBeClosedEvent += OnCurrentProjectToBeClosedEvent;
        }

        /// <summary>
        /// Set when a run ends without throwing, including the early returns for a missing folder
        /// or palette, and cleared by the timer 10 seconds later.
        /// </summary>
        private static bool _didRunShortBefore { get; set; }

        /// <summary>
        /// force bypasses the recent-run check. A missing project or P&amp;ID part throws
        /// PDMException and leaves the flag unset. A missing project folder or palette file ends
        /// the run quietly but still starts the skip window.
        /// </summary>
        internal static void ExportPIDSymbolImages(bool force = false)
        {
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

            string projectFolderPath = Path.GetDirectoryName(currentProject.FileName);
            if (string.IsNullOrEmpty(projectFolderPath))
            {
                SetExportPIDSymbolImagesTimer();
                return;
            }

            string symbolImagesFilePath = Path.Combine(Path.Combine(projectFolderPath, "ACPlantTools"), "PIDSymbolImages.xml");
            // bodyClasses and actuatorClasses come from the HandValves and Actuators base classes
            // in the palette and feed the preview pairing below. A null result means no palette
            // file could be found.
            var target =
                BuildSymbolImagesFromSubstitutionPalettes(symbolImagesFilePath,
                    out var bodyClasses,
                    out var actuatorClasses);
            if (target == null)
            {
                SetExportPIDSymbolImagesTimer();
                return;
            }

            // existing is null when no file is stored or it cannot be read. In that case no
            // previews are copied, and IsChanged looks only at whether target has any images.
            var existing = LoadExistingSymbolImages(currentProject, symbolImagesFilePath);
            // This first pass copies stored previews into target, so the comparison does not count
            // them as differences.
            int missingPreviewCount = RefreshControlValvePreviews(target, existing, bodyClasses, actuatorClasses,
                currentProjectPnIdPart, false);
            // Saving is considered when target differs from the stored file or the refresh reports
            // missing previews; otherwise the zip is never opened.
            bool shouldSave = IsChanged(existing, target) || missingPreviewCount > 0;

            if (shouldSave)
            {
                if (SettingsManager.Instance.OpenZipFile())
                {
                    try
                    {
                        // With the zip open, existing is reloaded, and target's preview list and
                        // fingerprint are reset. The second refresh then takes previews and
                        // fingerprint only from this reload, not from the copy read before
                        // opening.
                        existing = LoadExistingSymbolImages(currentProject, symbolImagesFilePath);
                        target.ControlValvePreviews = new List<PIDControlValvePreview>();
                        target.StyleCacheFingerprint = null;
                        RefreshControlValvePreviews(target, existing, bodyClasses, actuatorClasses,
                            currentProjectPnIdPart, true);
                        // The comparison is repeated against the reload, so the file is written
                        // only if a difference remains. The finally closes the zip even when Save
                        // throws.
                        if (IsChanged(existing, target))
                        {
                            target.Save(currentProject.ProjectFolderPath, true);
                            SettingsManager.Instance.NotifyZipContentModified();
                        }
                    }
                    finally
                    {
                        SettingsManager.Instance.CloseZipFile();
                    }
                }
            }

            SetExportPIDSymbolImagesTimer();
        }

        /// <summary>
        /// Returns null when the file is absent from the project zip or loading throws; the error
        /// is logged. The caller then saves whenever target holds any images.
        /// </summary>
        private static PIDSymbolImages LoadExistingSymbolImages(Autodesk.ProcessPower.ProjectManager.PlantProject currentProject,
            string symbolImagesFilePath)
        {
            try
            {
                if (new PTZipFileManager(currentProject.ProjectFolderPath).FileExists(symbolImagesFilePath))
                {
                    return PIDSymbolImages.Instance.Load(symbolImagesFilePath, currentProject.ProjectFolderPath);
                }
            }
#pragma warning disable EXTEXCEPTION001
            catch (Exception ex)
            {
                Log.Error("[LoadExistingSymbolImages] - could not read existing symbol images; rewriting", ex);
            }
#pragma warning restore EXTEXCEPTION001

            return null;
        }

        /// <summary>
        /// With a loaded existing copy, a change means Compare returned false. Otherwise a change
        /// means target has any images at all, so an empty palette with no stored file writes
        /// nothing. Example: no stored file and two palette classes with image data gives true.
        /// </summary>
        private static bool IsChanged(PIDSymbolImages existing, PIDSymbolImages target)
        {
            if (existing != null && existing.IsLoaded)
            {
                return !existing.Compare(target);
            }

            return target.HasSymbolImages;
        }

        /// <summary>
        /// Both out lists are set to empty first, so they are non-null even when this returns null.
        /// Regenerating the palette XML and resolving its path are tried separately: a failed
        /// regeneration is logged and the file already on disk is used, while an unresolved or
        /// missing path returns null. Exceptions from loading the XML itself are not caught here.
        /// </summary>
        private static PIDSymbolImages BuildSymbolImagesFromSubstitutionPalettes(string symbolImagesFilePath,
            out List<KeyValuePair<string, string>> bodyClasses,
            out List<KeyValuePair<string, string>> actuatorClasses)
        {
            bodyClasses = new List<KeyValuePair<string, string>>();
            actuatorClasses = new List<KeyValuePair<string, string>>();

            try
            {
                Autodesk.ProcessPower.PnIDGUIUtil.Util.CreateSubstitutionPaletteXML(false, false);
            }
#pragma warning disable EXTEXCEPTION001
            catch (Exception ex)
            {
                Log.Error("[BuildSymbolImagesFromSubstitutionPalettes] - CreateSubstitutionPaletteXML failed; using existing palette if present", ex);
            }
#pragma warning restore EXTEXCEPTION001

            string filename = null;
            try
            {
                filename = Autodesk.ProcessPower.PnIDGUIUtil.Util.GetSubstitutionXmlFileName();
            }
#pragma warning disable EXTEXCEPTION001
            catch (Exception ex)
            {
                Log.Error("[BuildSymbolImagesFromSubstitutionPalettes] - could not resolve SubstitutionPalettes path", ex);
            }
#pragma warning restore EXTEXCEPTION001

            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                return null;
            }

            var symbolImages = new PIDSymbolImages { FileName = symbolImagesFilePath };

            var doc = new XmlDocument();
            doc.Load(filename);

            // //Class matches Class elements at any depth. Each needs a name, a GraphicalStyleName
            // and non-empty ImageData child text, which is trimmed before storing. GetAttribute
            // returns an empty string for a missing attribute, so such classes are skipped.
            var classNodes = doc.SelectNodes("//Class");
            if (classNodes != null)
            {
                foreach (XmlNode node in classNodes)
                {
                    if (!(node is XmlElement classElement)) continue;
                    string className = classElement.GetAttribute("name");
                    string graphicalStyleName = classElement.GetAttribute("GraphicalStyleName");
                    string imageDataNode = classElement.SelectSingleNode("ImageData")?.InnerText;
                    if (!string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(graphicalStyleName) &&
                        !string.IsNullOrEmpty(imageDataNode))
                    {
                        symbolImages.AddSymbolImage(className, graphicalStyleName, imageDataNode.Trim());
                    }
                }
            }

            // The same document supplies the class lists used to pair valve bodies with actuators
            // for previews.
            bodyClasses = CollectClassStyles(doc, "HandValves");
            actuatorClasses = CollectClassStyles(doc, "Actuators");

            return symbolImages;
        }

        /// <summary>
        /// Returns (class name, graphical style name) pairs for Class elements that are direct
        /// children of a BaseClass with the given name, anywhere in the document. The name is
        /// placed inside single quotes in the XPath. Entries missing either attribute are skipped,
        /// and the result is an empty list rather than null when nothing matches.
        /// </summary>
        private static List<KeyValuePair<string, string>> CollectClassStyles(XmlDocument doc, string baseClassName)
        {
            var result = new List<KeyValuePair<string, string>>();
            var nodes = doc.SelectNodes("//BaseClass[@name='" + baseClassName + "']/Class");
            if (nodes == null) return result;
            foreach (XmlNode node in nodes)
            {
                if (!(node is XmlElement element)) continue;
                string className = element.GetAttribute("name");
                string graphicalStyleName = element.GetAttribute("GraphicalStyleName");
                if (!string.IsNullOrEmpty(className) && !string.IsNullOrEmpty(graphicalStyleName))
                {
                    result.Add(new KeyValuePair<string, string>(className, graphicalStyleName));
                }
            }
            return result;
        }

        /// <summary>
        /// Builds every body/actuator key pair and copies stored image data from existing into
        /// target for each pair that has it; pairs without stored data are collected separately.
        /// The stored StyleCacheFingerprint is carried over, or null when there is no existing
        /// file.
        /// </summary>
        private static int RefreshControlValvePreviews(PIDSymbolImages target, PIDSymbolImages existing,
            List<KeyValuePair<string, string>> bodyClasses, List<KeyValuePair<string, string>> actuatorClasses,
            Autodesk.ProcessPower.ProjectManager.Project prj, bool renderMissingPreviews)
        {
            // Pairs are each body alone with an empty actuator, then each body with each actuator,
            // then each actuator alone with an empty body. Example: bodies A and B with actuator X
            // give (A,""), (A,X), (B,""), (B,X), ("",X), which is five pairs.
            var combos = new List<KeyValuePair<string, string>>();
            foreach (var handValve in bodyClasses)
            {
                combos.Add(new KeyValuePair<string, string>(handValve.Key, string.Empty));
                foreach (var actuator in actuatorClasses)
                {
                    combos.Add(new KeyValuePair<string, string>(handValve.Key, actuator.Key));
                }
            }

            foreach (var actuator in actuatorClasses)
            {
                combos.Add(new KeyValuePair<string, string>(string.Empty, actuator.Key));
            }

            bool forceFullRender = false;
            var missingPreviewCombos = new List<KeyValuePair<string, string>>();
            foreach (var combo in combos)
            {
                // A stored preview is reused only when its ImageData is non-empty. With existing
                // null, the ?. yields null and the pair goes to the missing list.
                var existingPreview = forceFullRender ? null : existing?.GetControlValvePreview(combo.Key, combo.Value);
                if (!string.IsNullOrEmpty(existingPreview?.ImageData))
                {
                    target.SetControlValvePreview(combo.Key, combo.Value, existingPreview.ImageData);
                    continue;
                }

                missingPreviewCombos.Add(combo);
            }

            target.StyleCacheFingerprint = existing?.StyleCacheFingerprint;
            return 0;
        }

        /// <summary>
        /// Each call creates a new 10000 ms Timer. AutoReset false makes Elapsed fire once, on a
        /// thread-pool thread.
        /// </summary>
        private static void SetExportPIDSymbolImagesTimer()
        {
            _didRunShortBefore = true;

            _exportPIDSymbolImagesTimer = new Timer(10000);
            _exportPIDSymbolImagesTimer.Elapsed += OnExportPIDSymbolImagesTimedEvent;
            _exportPIDSymbolImagesTimer.AutoReset = false;
            _exportPIDSymbolImagesTimer.Enabled = true;
            _exportPIDSymbolImagesTimer.Start();
        }

        /// <summary>
        /// Reopens exports after the 10-second window by clearing the flag and dropping the timer
        /// reference.
        /// </summary>
        private static void OnExportPIDSymbolImagesTimedEvent(object source, ElapsedEventArgs e)
        {
            _didRunShortBefore = false;
            _exportPIDSymbolImagesTimer.Stop();
            _exportPIDSymbolImagesTimer = null;
        }

        /// <summary>
        /// Close and quit both land here. Exceptions, including the PDMException checks and XML
        /// load errors, are only logged; unlike the editor message used elsewhere, nothing is shown
        /// to the user.
        /// </summary>
        private static void HandleProjectClose()
        {
            try
            {
                ExportPIDSymbolImages();
            }
            catch (Exception ex)
            {
#pragma warning disable EXTEXCEPTION001
                Log.Error("[HandleProjectClose] - caught away exception", ex);
#pragma warning restore EXTEXCEPTION001
            }
        }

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
