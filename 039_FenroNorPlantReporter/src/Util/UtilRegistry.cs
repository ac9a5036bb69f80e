/*
 * Reads and writes per-user most-recently-used AutoCAD group lists in the registry, one value per
 * AutoCADVersion under RegistryRoot plus the application name. A list is stored as one
 * semicolon-joined string and split back on read, dropping empty entries. Both private helpers
 * catch any exception, show an error dialog and log it, so failures are reported there rather than
 * thrown to callers.
 */
using System.Collections.Generic;
using System.Text;
using log4net;
using Microsoft.Win32;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantReporter.Util
{
    public static class UtilRegistry
    {
        /// <summary>
        /// Ends with a backslash so appending the application name yields a nested subkey path.
        /// </summary>
        private const string RegistryRoot = @"Software\FenroNor\PlantTools\";

        private const string AutocadGroupsKey = "MRUAutocadGroups";

        private const string OtherGroupsKey = "MRUOtherGroups";

        private const string OtherDataSourcesKey = "MRUOtherDataSources";

        private static ILog Log => LogHelper.Log();

        private static List<string> GetRegistryKeyData(string keyPath, string subKeyName, string valueName)
        {
            var retVal = new List<string>();
            try
            {
                // OpenSubKey opens read-only and returns null when the key is absent, so a first
                // run yields an empty list with no error.
                RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(keyPath);
                if (rootKey != null )
                {
                    RegistryKey dataKey = rootKey.OpenSubKey(subKeyName);

                    if (dataKey != null)
                    {
                        // The pattern test rejects missing or non-string values; for example
                        // "A;;B;" splits into A, empty, B, empty and returns [A, B].
                        if (dataKey.GetValue(valueName) is string dataObj && !string.IsNullOrEmpty(dataObj))
                        {
                            foreach (string data in dataObj.Split(';'))
                            {
                                if (!string.IsNullOrEmpty(data))
                                {
                                    retVal.Add(data);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                GenericDialog.ShowError(769, e, PlantToolsResources.ErrorText);
                Log.Error(e.Message, e);
            }

            return retVal;
        }

        private static void SetRegistryKeyData(string keyPath, string subKeyName, string valueName, List<string> data)
        {
            try
            {
                RegistryKey rootKey = Registry.CurrentUser.CreateSubKey(keyPath);
                if (rootKey != null)
                {
                    RegistryKey dataKey = rootKey.CreateSubKey(subKeyName);

                    if (dataKey != null)
                    {
                        var sb = new StringBuilder();
                        // Every item gets a trailing semicolon, so [A, B] is written as "A;B;"; an
                        // empty list writes an empty string, which reads back as an empty list.
                        foreach (string path in data)
                        {
                            sb.Append(path);
                            sb.Append(";");
                        }
                        dataKey.SetValue(valueName, sb.ToString());
                    }
                }
            }
            catch (System.Exception e)
            {
                GenericDialog.ShowError(770, e, PlantToolsResources.ErrorText);
                Log.Error(e.Message, e);
            }
        }

        public static List<string> GetMostRecentlyUsedAutocadGroups(AutoCADVersion version)
        {
            // The enum's ToString name selects the value, so each AutoCAD version keeps a separate
            // list.
            return GetRegistryKeyData(RegistryRoot + PlantToolsResources.ApplicationPR_Name, AutocadGroupsKey,
                version.ToString());
        }

        public static void SetMostRecentlyUsedAutocadGroups(AutoCADVersion version, List<string> autocadGroups)
        {
            SetRegistryKeyData(RegistryRoot + PlantToolsResources.ApplicationPR_Name, AutocadGroupsKey, version.ToString(),
                                autocadGroups);
        }
    }
}
