/*
 * Keeps one shared, case-insensitive table of per-module update state and refreshes it from an XML
 * update source. CheckInstalledModules reads the source through ReadUpdateSource, then for each
 * key uses GetOrAdd to create or reuse the module's info, sets its installed and offered versions,
 * and recomputes its status text with GetStatusText. GetOrAdd raises ModuleVersionInfoDictChanged
 * only when a key is new. When showResult is set, the result ends in either a warning (source
 * unreadable) or an info dialog listing every checked module.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using log4net;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Compares the installed version of the modules with the versions that the update source
    /// offers. The update source is an XML file that the administrator (or the update service)
    /// provides: ProgramData\FenroNor\PlantTools\General\ModuleVersions.xml,
    /// &lt;ModuleVersions&gt;&lt;Module Key="PR" Version="1.2.3" Required="false"/&gt;…&lt;/ModuleVersions&gt;.
    /// </summary>
    public static class ModuleVersion
    {
        #region Constants

        /// <summary>
        /// Passed as the dialog ids of the two result dialogs; both lie above the 1000 to 1050
        /// range of PlantToolT's licensing dialogs.
        /// </summary>
        private const int UpdateDialogId = 1236;
        private const int UnreachableDialogId = 1237;

        #endregion

        #region Fields

        /// <summary>
        /// Asks LogHelper for the logger on each access rather than caching it.
        /// </summary>
        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Case-insensitive, so "pr" and "PR" share one entry; every read and write locks on this
        /// dictionary.
        /// </summary>
        private static readonly Dictionary<string, ModuleVersionInfo> _moduleVersionInfos = new Dictionary<string, ModuleVersionInfo>(StringComparer.OrdinalIgnoreCase);

        #endregion

        #region Events

        /// <summary>Raised when the info of a module is added.</summary>
        public static event EventHandler ModuleVersionInfoDictChanged;

        #endregion

        #region Properties

        /// <summary>The update source file.</summary>
        public static string UpdateInfoFile { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "FenroNor", MyResGlobal.ModuleBaseFolder, "General", "ModuleVersions.xml");

        #endregion

        #region Public methods

        /// <summary>The info of module <paramref name="key"/>; null until it was checked.</summary>
        public static ModuleVersionInfo GetModuleVersionInfo(string key)
        {
            lock (_moduleVersionInfos)
            {
                return key != null && _moduleVersionInfos.TryGetValue(key, out ModuleVersionInfo info) ? info : null;
            }
        }

        /// <summary>
        /// Checks module <paramref name="moduleKey"/> (all modules the update source names when
        /// null) against the update source and updates its status. With
        /// <paramref name="showResult"/> the result is shown to the user.
        /// </summary>
        public static void CheckInstalledModules(bool showResult, string moduleKey = null)
        {
            // The installed version is that of the assembly that called this method, and the same
            // value is given to every checked key.
            Version installed = Assembly.GetCallingAssembly().GetName().Version;
            Dictionary<string, (Version Version, bool Required)> offered = ReadUpdateSource(out bool reachable);
            // With a moduleKey, only that key is checked, even if the source doesn't offer it;
            // otherwise every key the source offers is checked.
            IEnumerable<string> keys = moduleKey != null ? new[] { moduleKey } : offered.Keys.ToArray();
            var checkedInfos = new List<ModuleVersionInfo>();
            foreach (string key in keys)
            {
                ModuleVersionInfo info = GetOrAdd(key);
                info.InstalledVersion = installed;
                // A key the source doesn't offer keeps the AvailableVersion and IsRequired from an
                // earlier check.
                if (offered.TryGetValue(key, out var entry))
                {
                    info.AvailableVersion = entry.Version;
                    info.IsRequired = entry.Required;
                }
                info.StatusInfo = GetStatusText(info);
                checkedInfos.Add(info);
            }

            if (!showResult)
            {
                return;
            }
            // A missing file also counts as unreachable, so it shows the warning and no per-module
            // status.
            if (!reachable)
            {
                GenericDialog.ShowWarning(UnreachableDialogId, null, PlantToolsResources.ModuleVersion_ServerUnreachable_MainInstruction,
                    PlantToolsResources.ModuleVersion_ServerUnreachable_Content);
                return;
            }
            // The statuses are joined with "|", e.g. "PR: <status>|PI: <status>".
            GenericDialog.ShowInfo(UpdateDialogId, null, PlantToolsResources.ModuleVersion_ServerUnreachable_Title,
                string.Join("|", checkedInfos.Select(i => $"{i.Key}: {i.StatusInfo}")));
        }

        #endregion

        #region Private methods

        private static ModuleVersionInfo GetOrAdd(string key)
        {
            bool added = false;
            ModuleVersionInfo info;
            lock (_moduleVersionInfos)
            {
                if (!_moduleVersionInfos.TryGetValue(key, out info))
                {
                    info = new ModuleVersionInfo(key);
                    _moduleVersionInfos[key] = info;
                    added = true;
                }
            }
            // The event is raised after the lock is released, so handlers never run while the
            // dictionary is locked.
            if (added)
            {
                ModuleVersionInfoDictChanged?.Invoke(null, EventArgs.Empty);
            }
            return info;
        }

        private static string GetStatusText(ModuleVersionInfo info)
        {
            // Installed 1.2.0 with 1.3.0 offered and Required true gives the required text with
            // 1.3.0. Offered 1.2.0 gives up-to-date. Nothing offered gives the text for the
            // version in use.
            if (info.IsUpdateAvailable)
            {
                return string.Format(info.IsRequired ? PlantToolsResources.ModuleVersion_Status_Required : PlantToolsResources.ModuleVersion_Status_Available, info.AvailableVersion);
            }
            if (info.AvailableVersion != null)
            {
                return string.Format(PlantToolsResources.ModuleVersion_Status_UpToDate, info.InstalledVersion);
            }
            return string.Format(PlantToolsResources.ModuleVersion_Status_ActualUsed, info.InstalledVersion);
        }

        private static Dictionary<string, (Version, bool)> ReadUpdateSource(out bool reachable)
        {
            var result = new Dictionary<string, (Version, bool)>(StringComparer.OrdinalIgnoreCase);
            // Set true only after the whole file was parsed. A missing file returns early with an
            // empty result and false.
            reachable = false;
            try
            {
                if (!File.Exists(UpdateInfoFile))
                {
                    return result;
                }
                foreach (XElement module in XDocument.Load(UpdateInfoFile).Root.Elements("Module"))
                {
                    string key = (string)module.Attribute("Key");
                    // A Module without Key, or with a missing or unparsable Version, is skipped. A
                    // repeated key (any case) keeps its last entry.
                    if (!string.IsNullOrEmpty(key) && Version.TryParse((string)module.Attribute("Version"), out Version version))
                    {
                        // A missing Required attribute means false. An unreadable one throws,
                        // ending the read with the entries so far kept and reachable still false.
                        result[key] = (version, (bool?)module.Attribute("Required") ?? false);
                    }
                }
                reachable = true;
            }
            catch (Exception ex)
            {
                Log.Warn($"Update source <{UpdateInfoFile}> not readable", ex);
            }
            return result;
        }

        #endregion
    }
}
