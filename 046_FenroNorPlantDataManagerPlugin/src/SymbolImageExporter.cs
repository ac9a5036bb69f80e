/*
 * Builds ACPlantTools/PIDSymbolImages.xml for the project: one image per P&ID class taken from the
 * substitution palette XML, plus rendered control-valve previews for combinations of hand-valve
 * body classes and actuator classes. ExportPIDSymbolImages runs on project close or application
 * quit. It first makes a cheap pass that reuses stored previews and counts the missing ones, and
 * only when symbols differ or previews are missing does it open the settings zip, reload the
 * stored file and render the missing previews from the symbol/style cache drawing. Stored previews
 * are discarded when the SHA-256 fingerprint of that drawing changes. A one-shot ten-second timer
 * stops unforced exports from repeating in quick succession.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using Autodesk.ProcessPower.PnIDGUIUtil;
using FenroNor.ElriTor.SymbolImage;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectCollaboration;
using System.Timers;
using System.Xml;
using GdiPixelFormat = System.Drawing.Imaging.PixelFormat;

namespace FenroNor.PlantDataManagerPlugin
{
    internal static partial class SymbolImageExporter
    {
        private const int ControlValvePreviewSize = 200;

        /// <summary>
        /// One-shot timer that clears _didRunShortBefore ten seconds after an export; a new
        /// instance is created on each arming and the field is set to null when it fires.
        /// </summary>
        private static System.Timers.Timer _exportPIDSymbolImagesTimer;
        private static log4net.ILog Log => LogHelper.Log();

        /// <summary>
        /// Native GDI call that releases a GDI object handle such as an HBITMAP; it returns false
        /// for a handle it cannot delete.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        internal static void Initialize()
        {

            // The close event is bound by reflection using the method name string, so renaming
            // OnCurrentProjectToBeClosedEvent makes CreateDelegate throw at startup.
            EventInfo projectToBeClosedEvent = ProjectUtils.GetProjectToBeClosedEvent();
            if (projectToBeClosedEvent != null)
            {
                var closeHandler = Delegate.CreateDelegate(projectToBeClosedEvent.EventHandlerType, typeof(SymbolImageExporter), "OnCurrentProjectToBeClosedEvent");
                projectToBeClosedEvent.AddEventHandler(null, closeHandler);
            }
            // Unsubscribing first keeps a repeated Initialize call from attaching the same handler
            // twice.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.BeginQuit -= OnApplication_BeginQuit;
            Autodesk.AutoCAD.ApplicationServices.Core.Application.BeginQuit += OnApplication_BeginQuit;

            PlantApplication.CurrentProjectToBeClosedEvent -= OnCurrentProjectToBeClosedEvent;
            PlantApplication.CurrentProjectToBeClosedEvent += OnCurrentProjectToBeClosedEvent;
        }

        /// <summary>
        /// True from the end of an export pass until the timer fires; while set, unforced calls
        /// return at once.
        /// </summary>
        private static bool _didRunShortBefore { get; set; }
        internal static void ExportPIDSymbolImages(bool force = false)
        {
            if (!force && _didRunShortBefore)
            {
                return;
            }

            PlantProject currentProject = ProjectUtils.GetCurrentPlantProject();
            // These throws skip the timer, so a failed prerequisite is retried on the next call
            // rather than suppressed for ten seconds.
            if (currentProject == null) throw new PDMException(PlantToolsResources.Msg_TagExport_NoActiveProject);

            Project pidProject = ProjectUtils.GetCurrentProjectPnIdPart();
            if (pidProject == null) throw new PDMException(PlantToolsResources.Msg_TagExport_NoPIDProjectPart);
            
            string dir = System.IO.Path.GetDirectoryName(currentProject.FileName);
            // A project path without a directory still arms the guard, so the early return also
            // suppresses retries for ten seconds.
            if (String.IsNullOrEmpty(dir))
            {
                SetExportPIDSymbolImagesTimer();

                return;
            }

            string fName = Path.Combine(Path.Combine(dir, "ACPlantTools"), "PIDSymbolImages.xml");
            // A null result means no palette file could be found; the out lists carry the
            // HandValves and Actuators class/style pairs that drive the preview combinations.
            var rawSettingsInCurrentProject = BuildSymbolImagesFromSubstitutionPalettes(fName, out var bodyClasses, out var actuatorClasses);

            if (rawSettingsInCurrentProject == null)
            {
                SetExportPIDSymbolImagesTimer();

                return;
            }

            // Null here means the file is absent or unreadable, and both cases lead to a full
            // rewrite if anything is to be saved.
            PIDSymbolImages existingSettings = LoadExistingSymbolImages(currentProject, fName);
            // The dry pass copies reusable previews into the new settings and only counts the
            // missing ones; no drawing is opened yet.
            int missingPreviewCount = RefreshControlValvePreviews(rawSettingsInCurrentProject, existingSettings,
                bodyClasses, actuatorClasses, pidProject, false);
            bool symbolsChanged = IsChanged(existingSettings, rawSettingsInCurrentProject);

            // Missing previews alone trigger the write path, so if rendering keeps failing, every
            // export after the guard expires retries it.
            if (symbolsChanged || missingPreviewCount > 0)
            {
                var zipFileManager = PlantProjectConfig.SettingsManager.Instance;
                if (zipFileManager.OpenZipFile())
                {
                    try
                    {
                        // Reloading inside the open zip compares against the file as it is now.
                        // Clearing the previews and fingerprint drops what the dry pass copied, so
                        // the rendering pass rebuilds the preview list from scratch.
                        existingSettings = LoadExistingSymbolImages(currentProject, fName);
                        rawSettingsInCurrentProject.ControlValvePreviews = new List<PIDControlValvePreview>();
                        rawSettingsInCurrentProject.StyleCacheFingerprint = null;
                        RefreshControlValvePreviews(rawSettingsInCurrentProject, existingSettings, bodyClasses, actuatorClasses, pidProject, true);

                        // Saving is skipped if, after rendering, the result matches the stored
                        // file.
                        if (IsChanged(existingSettings, rawSettingsInCurrentProject))
                        {
                            rawSettingsInCurrentProject.Save(currentProject.ProjectFolderPath, true);
                            zipFileManager.NotifyZipContentModified();
                        }
                    }
                    finally
                    {
                        zipFileManager.CloseZipFile();
                    }
                }
            }

            SetExportPIDSymbolImagesTimer();
        }

        /// <summary>
        /// Returns the stored symbol images or null; read errors are logged and swallowed so that a
        /// corrupt file is simply overwritten.
        /// </summary>
        private static PIDSymbolImages LoadExistingSymbolImages(PlantProject currentProject, string symbolImagesFilePath)
        {
            try
            {
                var zipFileManager = new PTZipFileManager(currentProject.ProjectFolderPath);
                if (zipFileManager.FileExists(symbolImagesFilePath))
                {
                    return PIDSymbolImages.Instance.Load(symbolImagesFilePath, currentProject.ProjectFolderPath);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"[LoadExistingSymbolImages] - could not read existing symbol images; rewriting", ex);
            }

            return null;
        }

        /// <summary>
        /// With no loaded stored file, a change exists only if new images were found, so an empty
        /// palette never creates a file. Otherwise Compare decides.
        /// </summary>
        private static bool IsChanged(PIDSymbolImages existingSettings, PIDSymbolImages rawSettingsInCurrentProject)
        {
            if (existingSettings != null && existingSettings.IsLoaded)
            {
                return !existingSettings.Compare(rawSettingsInCurrentProject);
            }

            return rawSettingsInCurrentProject.HasSymbolImages;
        }

        /// <summary>
        /// Regenerates the substitution palette XML and then parses it. Every Class element gives
        /// one image, and the direct Class children of the HandValves and Actuators base classes
        /// give the valve-body and actuator lists.
        /// </summary>
        private static PIDSymbolImages BuildSymbolImagesFromSubstitutionPalettes(string symbolImagesFilePath,
            out List<KeyValuePair<string, string>> bodyClasses, out List<KeyValuePair<string, string>> actuatorClasses)
        {
            bodyClasses = new List<KeyValuePair<string, string>>();
            actuatorClasses = new List<KeyValuePair<string, string>>();

            try
            {
                // A failure to regenerate is only logged, and the previously written palette file
                // is used if it exists.
                Autodesk.ProcessPower.PnIDGUIUtil.Util.CreateSubstitutionPaletteXML(false, false);
            }
            catch (Exception ex)
            {
                // The preview palette is an auxiliary cache: keep serving the last
                // SubstitutionPalettes.xml instead of aborting the export.
                Log.Error($"[BuildSymbolImagesFromSubstitutionPalettes] - CreateSubstitutionPaletteXML failed; using existing palette if present", ex);
            }

            string paletteFile = null;
            try
            {
                paletteFile = Autodesk.ProcessPower.PnIDGUIUtil.Util.GetSubstitutionXmlFileName();
            }
            catch (Exception ex)
            {
                Log.Error($"[BuildSymbolImagesFromSubstitutionPalettes] - could not resolve SubstitutionPalettes path", ex);
            }

            // Without a palette file there is nothing to build; returning null lets the caller arm
            // the guard and stop.
            if (string.IsNullOrEmpty(paletteFile) || !System.IO.File.Exists(paletteFile))
            {
                return null;
            }

            var raw = new PIDSymbolImages();
            ((BaseSettingsRaw)raw).FileName = symbolImagesFilePath;

            var doc = new XmlDocument();
            // Unlike the calls above, a malformed or unreadable palette file throws out of the
            // export, where HandleProjectClose logs it.
            doc.Load(paletteFile);
            // The descendant search matches Class elements at any depth, including those under
            // HandValves and Actuators.
            var nodes = doc.SelectNodes("//Class");
            if (nodes != null)
            {
                foreach (var node in nodes)
                {
                    var element = node as XmlElement;
                    if (element == null) continue;

                    string className = element.GetAttribute("name");
                    string styleName = element.GetAttribute("GraphicalStyleName");
                    string imageData = element.SelectSingleNode("ImageData")?.InnerText;

                    // A class needs a name, a style name and non-empty ImageData; for example, an
                    // element lacking GraphicalStyleName is skipped without an error.
                    if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(styleName) || string.IsNullOrEmpty(imageData)) continue;

                    raw.AddSymbolImage(className, styleName, imageData.Trim());
                }
            }

            bodyClasses = CollectClassStyles(doc, "HandValves");
            actuatorClasses = CollectClassStyles(doc, "Actuators");

            return raw;
        }

        /// <summary>
        /// Returns the name/GraphicalStyleName pairs of the direct Class children of the named
        /// BaseClass, in document order, skipping entries without both values. The name is
        /// concatenated into the XPath expression.
        /// </summary>
        private static List<KeyValuePair<string, string>> CollectClassStyles(XmlDocument doc, string baseClassName)
        {
            var result = new List<KeyValuePair<string, string>>();
            var nodes = doc.SelectNodes("//BaseClass[@name='" + baseClassName + "']/Class");
            if (nodes != null)
            {
                foreach (var node in nodes)
                {
                    var element = node as XmlElement;
                    if (element == null) continue;

                    string className = element.GetAttribute("name");
                    string styleName = element.GetAttribute("GraphicalStyleName");
                    if (string.IsNullOrEmpty(className) || string.IsNullOrEmpty(styleName)) continue;

                    result.Add(new KeyValuePair<string, string>(className, styleName));
                }
            }

            return result;
        }

        /// <summary>
        /// Ensures every valve-body class and every control actuator class has a
        /// rendered control-valve preview in the symbol images file.
        /// Called twice on a change: first with renderMissingPreviews=false (only
        /// collects what is missing), then — once the zip file is opened — renders
        /// the missing previews onto the rebuilt settings.
        /// </summary>
        /// <returns>The number of previews that were missing.</returns>
        private static int RefreshControlValvePreviews(PIDSymbolImages target, PIDSymbolImages existing,
            List<KeyValuePair<string, string>> bodyClasses, List<KeyValuePair<string, string>> actuatorClasses,
            Project prj, bool renderMissingPreviews)
        {
            // Required combinations: body > actuator, body default (empty actuator), actuator default (empty body).
            var required = new List<KeyValuePair<string, string>>();
            // Worked example: 2 body classes and 3 actuators give 2 × (1 + 3) + 3 = 11 required
            // pairs, where an empty string stands for the default side.
            foreach (var body in bodyClasses)
            {
                required.Add(new KeyValuePair<string, string>(body.Key, string.Empty));
                foreach (var act in actuatorClasses) required.Add(new KeyValuePair<string, string>(body.Key, act.Key));
            }
            foreach (var act in actuatorClasses) required.Add(new KeyValuePair<string, string>(string.Empty, act.Key));

            bool styleCacheChanged = false;
            string styleFingerprint = GetStyleCacheFingerprint(prj);
            // The cache counts as changed only when a fingerprint could be computed and differs
            // from the stored one. A missing stored file counts as changed, while an unreadable
            // cache drawing does not.
            styleCacheChanged = !string.IsNullOrEmpty(styleFingerprint) && !string.Equals(existing?.StyleCacheFingerprint, styleFingerprint, StringComparison.Ordinal);

            var missing = new List<KeyValuePair<string, string>>();
            foreach (var pair in required)
            {
                // After a style change every stored preview is ignored, so all required pairs end
                // up missing.
                var existingPreview = styleCacheChanged ? null : existing?.GetControlValvePreview(pair.Key, pair.Value);
                if (!string.IsNullOrEmpty(existingPreview?.ImageData))
                {
                    target.SetControlValvePreview(pair.Key, pair.Value, existingPreview.ImageData);
                }
                else
                {
                    missing.Add(pair);
                }
            }

            // Keeping the old fingerprint for now makes the dry pass compare equal on this field.
            // The new value is stamped only after a successful render.
            target.StyleCacheFingerprint = existing?.StyleCacheFingerprint;

            // The count is taken before rendering, so the dry pass and the rendering pass report
            // the same number for the same inputs.
            int missingCount = 0;
            missingCount = missing.Count;

            if (renderMissingPreviews)
            {
                if (missing.Count > 0)
                {
                    RenderControlValvePreviews(target, missing, bodyClasses, actuatorClasses, prj);
                }

                // Checks the whole target, so one rendered or reused preview is enough to stamp
                // the new fingerprint.
                if (target.HasControlValvePreviews)
                {
                    // A preview exists, so the style cache is renderable: stamp the
                    // fingerprint so a future change is detected without rebuilding.
                    if (!string.IsNullOrEmpty(styleFingerprint))
                    {
                        target.StyleCacheFingerprint = styleFingerprint;
                    }
                }
                else if (styleCacheChanged && existing?.HasControlValvePreviews == true)
                {
                    // The stale previews are still better than the plain-symbol fallback.
                    foreach (var preview in existing.ControlValvePreviews)
                    {
                        // Clones are added so that the target does not share preview objects with
                        // the stored settings. Keeping the old fingerprint leaves the cache
                        // flagged as changed, so rendering is retried next time.
                        target.ControlValvePreviews.Add(preview.Clone());
                    }
                    target.StyleCacheFingerprint = existing.StyleCacheFingerprint;
                }
            }

            return missingCount;
        }

        /// <summary>
        /// Returns the SHA-256 of the symbol/style cache drawing as uppercase hex (64 characters),
        /// or null when the file is missing or cannot be read.
        /// </summary>
        private static string GetStyleCacheFingerprint(Project prj)
        {
            try
            {
                string file = prj?.SymbolAndStyleCacheFile;
                if (string.IsNullOrEmpty(file) || !System.IO.File.Exists(file))
                {
                    return null;
                }

                using (var sha256 = System.Security.Cryptography.SHA256.Create())
                using (var stream = System.IO.File.OpenRead(file))
                {
                    // BitConverter gives hyphen-separated byte pairs such as "A1-0F-…"; removing
                    // the hyphens gives one 64-character string.
                    return BitConverter.ToString(sha256.ComputeHash(stream)).Replace("-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"[GetStyleCacheFingerprint] - could not read the style cache fingerprint", ex);

                return null;
            }
        }

        /// <summary>
        /// Renders the missing previews in one pass from the style-cache drawing.
        /// </summary>
        private static void RenderControlValvePreviews(PIDSymbolImages target, List<KeyValuePair<string, string>> missingPairs,
            List<KeyValuePair<string, string>> bodyClasses, List<KeyValuePair<string, string>> actuatorClasses, Project prj)
        {
            // Without the cache drawing nothing is rendered, and the pairs stay missing in the
            // target.
            string sourceFile = prj?.SymbolAndStyleCacheFile;
            if (string.IsNullOrEmpty(sourceFile) || !System.IO.File.Exists(sourceFile))
            {
                Log.Warn($"[RenderControlValvePreviews] - no symbol/style cache drawing; skipping control-valve previews");

                return;
            }

            var bodyStyleByClass = ToStyleMap(bodyClasses);
            var actuatorStyleByClass = ToStyleMap(actuatorClasses);

            Document tempDocument = null;
            // A temporary empty document is created only when none is open, and it is discarded in
            // the outer finally.
            if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Count == 0)
            {
                try
                {
                    // BitmapDevice/AbstractDevice rendering needs a document context.
                    tempDocument = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Add(string.Empty);
                }
                catch (Exception ex)
                {
                    Log.Warn($"[RenderControlValvePreviews] - could not create a temporary document", ex);
                }
            }

            try
            {
                // The current working database is saved first so it can be restored after the
                // render database has been used.
                var hostDb = HostApplicationServices.WorkingDatabase;
                // A Database built with buildDefaultDrawing false and noDocument true is filled
                // only from the DWG read below and is disposed at the end of the using block.
                using (var renderDb = new Database(false, true))
                {
                    // The file is opened with FileShare.Read, code-page conversion allowed and no
                    // password.
                    renderDb.ReadDwgFile(sourceFile, FileShare.Read, true, null);

                    try
                    {
                        // The 2D ModelView driven by BitmapDevice reads HostApplicationServices.WorkingDatabase.
                        HostApplicationServices.WorkingDatabase = renderDb;

                        // Each pair is rendered on its own, and a failure for one pair is logged
                        // without stopping the others.
                        foreach (var pair in missingPairs)
                        {
                            try
                            {
                                // A lookup miss, as with the empty body key of an actuator-only
                                // pair, leaves the style name null for RenderCombinedPreview.
                                bodyStyleByClass.TryGetValue(pair.Key, out string bodyStyleName);
                                actuatorStyleByClass.TryGetValue(pair.Value, out string actuatorStyleName);

                                byte[] pngData = RenderCombinedPreview(renderDb, bodyStyleName, actuatorStyleName);
                                if (pngData != null && pngData.Length > 0)
                                {
                                    // The PNG bytes are stored as Base64 text; an empty or null
                                    // render leaves the pair missing.
                                    target.SetControlValvePreview(pair.Key, pair.Value, Convert.ToBase64String(pngData));
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Error($"[RenderControlValvePreviews] - failed to render preview for <{pair.Key}>/<{pair.Value}>", ex);
                            }
                        }
                    }
                    finally
                    {
                        // This restore runs inside the using block, so the working database is
                        // reset before renderDb is disposed.
                        HostApplicationServices.WorkingDatabase = hostDb;
                    }
                }
            }
            finally
            {
                if (tempDocument != null)
                {
                    try
                    {
                        tempDocument.CloseAndDiscard();
                    }
                    catch (Exception ex)
                    {
                        Log.Warn($"[RenderControlValvePreviews] - could not close the temporary document", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a lookup from class name to style name with case-sensitive keys; if a class
        /// occurs twice, the later style wins.
        /// </summary>
        private static Dictionary<string, string> ToStyleMap(List<KeyValuePair<string, string>> classStyles)
        {
            var map = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var pair in classStyles)
            {
                map[pair.Key] = pair.Value;
            }

            return map;
        }

        /// <summary>
        /// Converts a black-on-white render into a PNG whose ARGB channels make the
        /// drawing transparent: alpha = darkness (255 at black ink, 0 on white).
        /// </summary>
        private static byte[] ToAlphaPng(System.Drawing.Bitmap raster)
        {
            // The source is first cloned to 32-bit ARGB so that every pixel is four bytes,
            // whatever format the render produced.
            var rect = new System.Drawing.Rectangle(0, 0, raster.Width, raster.Height);
            byte[] pixels;
            int stride;
            using (var source = raster.Clone(rect, GdiPixelFormat.Format32bppArgb))
            {
                var bits = source.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly, GdiPixelFormat.Format32bppArgb);
                stride = bits.Stride;
                // The whole buffer, including any row padding given by the stride, is copied. The
                // output bitmap has the same size and format, so the same layout is written back
                // to it.
                pixels = new byte[stride * bits.Height];
                System.Runtime.InteropServices.Marshal.Copy(bits.Scan0, pixels, 0, pixels.Length);
                source.UnlockBits(bits);
            }

            // The render background can differ slightly from pure white: use the top-left pixel as reference.
            byte red0 = pixels[0], green0 = pixels[1], blue0 = pixels[2];
            // The new buffer starts zeroed, so padding bytes and colour channels stay 0 and every
            // pixel becomes black with varying alpha.
            var alpha = new byte[pixels.Length];
            for (int y = 0; y < rect.Height; y++)
            {
                int row = y * stride;
                for (int x = 0; x < rect.Width; x++)
                {
                    int i = row + x * 4;
                    // Darkness is the largest colour-byte difference from the reference. For
                    // example, reference (255,255,255) and pixel (40,40,40) give 215, so that
                    // pixel is black at about 84% opacity, while a pixel equal to the reference
                    // gets alpha 0. Taking the maximum makes the result independent of channel
                    // order.
                    int darkness = Math.Max(Math.Abs(pixels[i] - red0), Math.Max(Math.Abs(pixels[i + 1] - green0), Math.Abs(pixels[i + 2] - blue0)));
                    alpha[i] = 0;     // B
                    alpha[i + 1] = 0; // G
                    alpha[i + 2] = 0; // R
                    alpha[i + 3] = (byte)darkness;
                }
            }

            // The alpha buffer is written into a fresh ARGB bitmap and encoded as PNG, which keeps
            // the transparency.
            using (var argb = new System.Drawing.Bitmap(rect.Width, rect.Height, GdiPixelFormat.Format32bppArgb))
            {
                var bits = argb.LockBits(rect, System.Drawing.Imaging.ImageLockMode.WriteOnly, GdiPixelFormat.Format32bppArgb);
                System.Runtime.InteropServices.Marshal.Copy(alpha, 0, bits.Scan0, alpha.Length);
                argb.UnlockBits(bits);

                using (var stream = new MemoryStream())
                {
                    argb.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>
        /// Arms the guard by setting the flag and starting a single-shot 10000 ms timer that clears
        /// it.
        /// </summary>
        private static void SetExportPIDSymbolImagesTimer()
        {
            _didRunShortBefore = true;
            _exportPIDSymbolImagesTimer = new System.Timers.Timer(10000);
            _exportPIDSymbolImagesTimer.Elapsed += OnExportPIDSymbolImagesTimedEvent;
            _exportPIDSymbolImagesTimer.AutoReset = false; // Do not repeat
            _exportPIDSymbolImagesTimer.Enabled = true; // Enable it
            _exportPIDSymbolImagesTimer.Start();
        }

        /// <summary>
        /// Raised on a thread-pool thread, since no SynchronizingObject is set; clearing the flag
        /// lets the next unforced export run.
        /// </summary>
        private static void OnExportPIDSymbolImagesTimedEvent(object source, ElapsedEventArgs e)
        {
            _didRunShortBefore = false;
            _exportPIDSymbolImagesTimer.Stop();
            _exportPIDSymbolImagesTimer = null;
        }

        /// <summary>
        /// Shared by the close and quit handlers; failures are only logged, so closing or quitting
        /// carries on.
        /// </summary>
        private static void HandleProjectClose()
        {
            try
            {
                ExportPIDSymbolImages();
            }
            catch (Exception e)
            {
                Log.Error($"[HandleProjectClose] - caught away exception", e);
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
