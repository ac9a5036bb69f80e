using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolLogger;
using log4net;

namespace FenroNor.DataCacheLibrary
{
    /// <summary>
    /// Partitions a project data-cache directory into the caches to read and the orphans
    /// and reports the orphans to the user.
    /// </summary>
    public static class OrphanDataCaches
    {
        private const int OrphanDataCacheDialogId = 1436;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Splits the data-cache files in <paramref name="dataCacheDirectory"/> into the ones
        /// to read and the orphans.
        /// </summary>
        /// <param name="dataCacheDirectory">The project data-cache directory.</param>
        /// <param name="miscUtils">
        /// The MiscUtils. May be null - then every data cache file is used.
        /// </param>
        /// <param name="orphans">The orphan file paths.</param>
        /// <returns>The file paths to read.</returns>
        public static string[] Split(string dataCacheDirectory, IMiscUtils miscUtils, out string[] orphans)
        {
            // With no MiscUtils available, nothing can be checked against Misc. Every file is read
            // and the orphan list comes back empty, never null.
            string[] allCaches = MultipleDataCacheHandler.GetDataCacheFiles(dataCacheDirectory);

            if (miscUtils == null)
            {
                Log.Warn($"[{nameof(OrphanDataCaches)}] MiscUtils unavailable - every data cache file is used");
                orphans = Array.Empty<string>();
                return allCaches;
            }

            string currentCache = DataCache.CurrentCachePath(dataCacheDirectory);
            var toRead = new List<string>();
            var toDelete = new List<string>();

            foreach (string file in allCaches)
            {
                // A file is kept if it is the current cache path (compared ignoring case) or if
                // Misc reports it exists. Every other file counts as an orphan, and orphans are
                // only skipped and reported, never deleted here.
                if (string.Equals(file, currentCache, StringComparison.OrdinalIgnoreCase)
                    || miscUtils.ExistsInMisc(file))
                {
                    // Never orphan the current cache.
                    toRead.Add(file);
                }
                else
                {
                    toDelete.Add(file);
                }
            }

            if (toDelete.Count > 0)
            {
                Log.Info($"[{nameof(OrphanDataCaches)}] ignoring {toDelete.Count} orphan data cache file(s): "
                         + string.Join(", ", toDelete.Select(Path.GetFileName)));
            }

            orphans = toDelete.ToArray();
            return toRead.ToArray();
        }

        /// <summary>
        /// Shows a warning listing the orphan data caches which were ignored.
        /// </summary>
        /// <param name="owner">The owner window.</param>
        /// <param name="orphans">The orphan file paths.</param>
        public static void ShowWarning(IWin32Window owner, string[] orphans)
        {
            // A null or empty list shows no dialog at all.
            if (orphans == null || orphans.Length == 0)
            {
                return;
            }

            // Blank " " entries act as spacer lines between the header, the list of file names and
            // the footer.
            string contentDetails = string.Join(Environment.NewLine,
                new List<string>
                {
                    PlantToolsResources.OrphanDataCacheDialog_Content00, " ",
                }
                .Concat(orphans.Select(o => string.Format(
                    PlantToolsResources.OrphanDataCacheDialog_Content02, Path.GetFileName(o))))
                .Concat(new List<string>
                {
                    " ",
                    PlantToolsResources.OrphanDataCacheDialog_Content04,
                }));

            string contentList = string.Join(Environment.NewLine, new List<string>
            {
                PlantToolsResources.OrphanDataCacheDialog_Content10, " ",
                PlantToolsResources.OrphanDataCacheDialog_Content12,
            });

            // The dialog text is passed as two sections, the detail section and the list section,
            // joined by "|".
            GenericDialog.ShowWarning(OrphanDataCacheDialogId, owner,
                PlantToolsResources.OrphanDataCacheDialog_Main,
                string.Join("|", contentDetails, contentList));
        }
    }
}
