/*
 * Gathers the project-relative paths of extra files that a plant project's configuration files
 * refer to. Collect turns the project root into a prefix that ends in a separator and opens one
 * PTZipFileManager on the root. It then runs six collectors in a fixed order into one shared list.
 * Each collector looks for its config in the zip manager or on disk, loads it, asks it as
 * ConfigsBase for its additional setting files, and passes them to AddRelative, which filters them
 * and drops duplicates. A failure inside a collector is caught and logged as a warning, so the
 * other collectors still run and Collect returns whatever was gathered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.LegendConfig;
using FenroNor.PlantProjectConfig.Configs.LookUpConfig;
using FenroNor.PlantProjectConfig.Configs.PlantLinkConfig;
using FenroNor.PlantProjectConfig.Configs.RevisionTablesConfig;
using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;

using Autodesk.ProcessPower.ProjectManager;
using log4net;

namespace PlantCloudCLI
{
    internal static class ReferencedConfigFilesCollector
    {
        /// <summary>
        /// The logger is fetched again from LogHelper on every access rather than held in a field.
        /// </summary>
        private static ILog Log => FenroNor.PlantToolLogger.LogHelper.Log();

        /// <summary>
        /// Returns an empty list for a null project or an empty folder path. Otherwise entries keep
        /// the order in which the collectors below first met them.
        /// </summary>
        internal static List<string> Collect(PlantProject project)
        {
            var result = new List<string>();
            if (project == null || string.IsNullOrEmpty(project.ProjectFolderPath))
                return result;

            var root = project.ProjectFolderPath;
            // For example, on Windows the root C:\Proj becomes the prefix C:\Proj\, and a root
            // that already ends in the separator is kept as it is. AddRelative strips this prefix,
            // so its length is the cut point.
            var prefix = root.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? root
                : root + Path.DirectorySeparatorChar;

            // One zip manager is shared by all collectors, so every existence check and read goes
            // through it first.
            var zip = new PTZipFileManager(root);
            // Points the shared static project path at this root before any collector runs. It is
            // left set after Collect returns.
            FenroNor.AcPlant.Project.PlantProject_.ProjectFolderPath = root;

            // The collectors only add to result, so this call order decides where each path lands.
            // A path already added by an earlier collector is not added again.
            CollectLinkConfigs(root, prefix, zip, result);
            CollectLegendConfigs(root, prefix, zip, result);
            CollectSelectionListConfigs(root, prefix, zip, result);
            // The two PluginUtils settings files go through the generic XmlSerializer path. The
            // last argument is only the label used in the warning if that file fails.
            CollectSingleSetting<SLSettings>(
                root, prefix, zip, result,
                Path.Combine("ACPlantTools\\PluginUtils", "SelectionListSettings.xml"),
                "SelectionListSettings.xml");
            CollectSingleSetting<RevisionTables>(
                root, prefix, zip, result,
                Path.Combine("ACPlantTools\\PluginUtils", "RevisionTables.xml"),
                "RevisionTables.xml");
            // The bolt catalog is handled apart because the file names it as a path formula inside
            // an XML element rather than through ConfigsBase.
            CollectBoltCatalog(root, prefix, zip, result);

            Log.Info($"ReferencedConfigFilesCollector: collected {result.Count} referenced file path(s): {string.Join(", ", result)}");
            return result;
        }

        /// <summary>
        /// The static ProjectFolderPath is set on the collection class before Instance.Load, so the
        /// collection is read for this project. Each entry is loaded by its bare name, unlike the
        /// legend and selection-list entries, which are combined with root into full paths.
        /// </summary>
        private static void CollectLinkConfigs(string root, string prefix, PTZipFileManager zip, List<string> result)
        {
            try
            {
                var collectionPath = Path.Combine(root, "ACPlantTools\\PlantLink\\LinkConfigurations", "LinkConfiguration.Collection.xml");
                if (!ConfigExists(zip, collectionPath))
                    return;

                LinkConfigurationCollection.ProjectFolderPath = root;
                foreach (var name in LinkConfigurationCollection.Instance.Load().Collection)
                {
                    var lc = LinkConfiguration.Load(name, true);
                    // A configuration that fails to load as null is skipped, and the remaining
                    // names are still processed.
                    if (lc == null)
                        continue;
                    var additional = new List<string>();
                    ((ConfigsBase)lc).GetAdditionalSettingFiles(ref additional, false);
                    AddRelative(additional, root, prefix, result);
                }
            }
            catch (Exception ex)
            {
                // An exception ends this loop at once. Paths already added from earlier link
                // configurations stay in result.
                Log.Warn("ReferencedConfigFilesCollector: Link (.lcf) collection failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern as the link configurations. Each collection name is joined with
        /// root and the ListConfigurations folder to give the full path that
        /// LegendConfiguration.Load receives.
        /// </summary>
        private static void CollectLegendConfigs(string root, string prefix, PTZipFileManager zip, List<string> result)
        {
            try
            {
                var listConfigRel = "ACPlantTools\\PlantExpressTools\\ListConfigurations";
                var collectionFull = Path.Combine(root, listConfigRel, "LegendConfiguration.Collection.xml");
                if (!ConfigExists(zip, collectionFull))
                    return;

                LegendConfigurationCollection.ProjectFolderPath = root;
                foreach (var name in LegendConfigurationCollection.Instance.Load().Collection)
                {
                    var lg = LegendConfiguration.Load(Path.Combine(root, listConfigRel, name));
                    if (lg == null)
                        continue;
                    var additional = new List<string>();
                    ((ConfigsBase)lg).GetAdditionalSettingFiles(ref additional, false);
                    AddRelative(additional, root, prefix, result);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("ReferencedConfigFilesCollector: Legend (.lgdcf) collection failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Follows the same pattern for selection lists. Each name is resolved against the
        /// SelectionLists folder and loaded with false as the second argument.
        /// </summary>
        private static void CollectSelectionListConfigs(string root, string prefix, PTZipFileManager zip, List<string> result)
        {
            try
            {
                var selectionRel = "ACPlantTools\\PlantExpressTools\\SelectionLists";
                var collectionFull = Path.Combine(root, selectionRel, "SelectionListSettings.Collection.xml");
                if (!ConfigExists(zip, collectionFull))
                    return;

                SelectionListSettingsCollection.ProjectFolderPath = root;
                foreach (var name in SelectionListSettingsCollection.Instance.Load().Collection)
                {
                    var settings = SelectionListImportSettings.Load(Path.Combine(root, selectionRel, name), false);
                    if (settings == null)
                        continue;
                    var additional = new List<string>();
                    ((ConfigsBase)settings).GetAdditionalSettingFiles(ref additional, false);
                    AddRelative(additional, root, prefix, result);
                }
            }
            catch (Exception ex)
            {
                Log.Warn("ReferencedConfigFilesCollector: Selection List (.slcf) collection failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads BoltCalculation.xml, which may sit in the zip or on disk, and takes the text of
        /// the root's BoltCatalog child element. A missing file, empty text, missing element or
        /// blank value adds nothing.
        /// </summary>
        private static void CollectBoltCatalog(string root, string prefix, PTZipFileManager zip, List<string> result)
        {
            try
            {
                var boltPath = Path.Combine(root, "ACPlantTools\\PlantExpressTools\\BoltCalculation\\BoltCalculation.xml");
                if (!ConfigExists(zip, boltPath))
                    return;

                var text = ReadConfigText(zip, boltPath);
                if (string.IsNullOrEmpty(text))
                    return;

                // Malformed XML makes Parse throw, and the catch below turns that into a warning.
                var doc = XDocument.Parse(text);
                var boltCatalogFormula = doc.Root?.Element("BoltCatalog")?.Value;
                if (string.IsNullOrWhiteSpace(boltCatalogFormula))
                    return;

                // The formula is expanded against the project-folder category into a full path. It
                // is then filtered by AddRelative like any other reference, so a catalog outside
                // the project folder is dropped.
                var boltCatalogPath = PathVariablesUtilities.GetProjectDirectoriesFromFormula(
                    boltCatalogFormula, FenroNor.PlantProjectConfig.Configs.CategoryConfig.CategoryType.ProjectFolder);

                AddRelative(new List<string> { boltCatalogPath }, root, prefix, result);
            }
            catch (Exception ex)
            {
                Log.Warn("ReferencedConfigFilesCollector: BoltCalculation.xml failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Deserializes the file at root plus relativeConfigPath as T. Only a result that is both a
        /// T and a ConfigsBase yields references, so any other type contributes nothing without
        /// raising an error.
        /// </summary>
        private static void CollectSingleSetting<T>(
            string root,
            string prefix,
            PTZipFileManager zip,
            List<string> result,
            string relativeConfigPath,
            string logLabel) where T : class
        {
            try
            {
                var fullPath = Path.Combine(root, relativeConfigPath);
                if (!ConfigExists(zip, fullPath))
                    return;

                var text = ReadConfigText(zip, fullPath);
                if (string.IsNullOrEmpty(text))
                    return;

                // A new serializer is built on every call, one for each settings type that Collect
                // passes in.
                var ser = new XmlSerializer(typeof(T));
                using (var sr = new StringReader(text))
                {
                    if (!(ser.Deserialize(sr) is T loaded))
                        return;

                    if (loaded is not ConfigsBase cfg)
                        return;

                    var additional = new List<string>();
                    cfg.GetAdditionalSettingFiles(ref additional, false);
                    AddRelative(additional, root, prefix, result);
                }
            }
            catch (Exception ex)
            {
                Log.Warn($"ReferencedConfigFilesCollector: {logLabel} failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps only references inside the project folder, stripped of the prefix and in the host's
        /// Windows form of relative paths (folders joined by '\'); null or empty entries are skipped.
        /// </summary>
        private static void AddRelative(List<string> additional, string root, string prefix, List<string> target)
        {
            // A null list is treated the same as an empty one.
            if (additional == null)
                return;

            foreach (var raw in additional)
            {
                if (string.IsNullOrEmpty(raw))
                    continue;

                // References with the .pspc or .dcf extension are never collected, whatever their
                // letter case.
                var ext = Path.GetExtension(raw);
                if (ext.Equals(".pspc", StringComparison.InvariantCultureIgnoreCase) ||
                    ext.Equals(".dcf", StringComparison.InvariantCultureIgnoreCase))
                    continue;

                // Case-insensitive to match the casing-insensitive file paths on Windows; paths
                // outside the project folder are dropped. A '\' (e.g. of an expanded path formula)
                // counts as a separator.
                if (!raw.Replace('\\', Path.DirectorySeparatorChar).StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                    continue;

                // For example, prefix C:\Proj\ and raw C:\Proj\Lists\a.xml give Lists\a.xml. The
                // duplicate check uses List.Contains, which compares case-sensitively, so the same
                // path written in two casings is kept twice.
                var rel = raw.Substring(prefix.Length).Replace(Path.DirectorySeparatorChar, '\\');
                if (!target.Contains(rel))
                    target.Add(rel);
            }
        }

        /// <summary>
        /// A file counts as present if either the zip manager or the disk has it.
        /// </summary>
        private static bool ConfigExists(PTZipFileManager zip, string fullPath)
            => zip.FileExists(fullPath) || File.Exists(fullPath);

        /// <summary>
        /// The zip copy wins when both exist, disk is the fallback, and null means neither has the
        /// file. Callers treat null and empty text alike as nothing to collect.
        /// </summary>
        private static string ReadConfigText(PTZipFileManager zip, string fullPath)
        {
            if (zip.FileExists(fullPath))
                return zip.ReadFileFromZip(fullPath);
            if (File.Exists(fullPath))
                return File.ReadAllText(fullPath);
            return null;
        }
    }
}
