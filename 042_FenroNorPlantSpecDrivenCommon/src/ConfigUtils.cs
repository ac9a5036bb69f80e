/*
 * Builds the per-user settings path and the project's link-configuration folder path, and
 * validates values entered for a link configuration. Each validator returns nothing on success and
 * throws ValidationException with a localized message at the first failed check. Name validation
 * checks for an empty name first, then for invalid file-name characters, and only then for a
 * duplicate file. The duplicate check looks both inside the project archive handled by
 * PTZipFileManager and on the plain file system.
 */
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using System;
using System.Collections.Specialized;
using System.IO;

namespace FenroNor.PlantSpecDrivenCommon
{
    public static class ConfigUtils
    {
        /// <summary>
        /// Only combines paths: the Settings folder under roaming application data is neither
        /// created nor checked for existence.
        /// </summary>
        public static string GetCurrentProjectUserSettingsPath()
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), //C:\Users\User\AppData\Roaming
                "FenroNor", "PlantTools", "PlantSpecDriven", "Settings"
                );
        }

        /// <summary>
        /// The result is the same folder that ValidateLinkConfigName uses when it builds the
        /// candidate file path.
        /// </summary>
        public static string AssembleLinkConfigurationsFolderPath(string projectPath)
        {
            return Path.Combine(projectPath, SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder);
        }

        /// <summary>
        /// When the new name equals currentConfigurationName, the duplicate check is skipped, so
        /// saving a configuration under its own name passes. For example, current "Main" and new
        /// "Main" pass even though Main's file exists, while new "Copy" fails if Copy's file
        /// exists.
        /// </summary>
        public static void ValidateLinkConfigName(string projectPath, string configNewName, string fileExtensionWithDot, string currentConfigurationName)
        {
            if (string.IsNullOrEmpty(configNewName))
            {
                throw new ValidationException(PlantToolsResources.Msg_EmptyNameForLinkConfigurationNotValid);
            }
            char[] invalidPathNameChars = Path.GetInvalidFileNameChars();
            if (configNewName.IndexOfAny(invalidPathNameChars) != -1)
            {
                throw new ValidationException(PlantToolsResources.InvalidCharactersForLinkConfigurationName);
            }
            if (configNewName != currentConfigurationName)
            {
                // fileExtensionWithDot is appended as is, so it must include the dot. For example,
                // "Main" with ".cfg" gives <project>\<link folder>\Main.cfg.
                string newPath = Path.Combine(Path.Combine(projectPath, SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder), configNewName + fileExtensionWithDot);
                // The name counts as taken if the file exists in either place, the project's
                // archive or the disk.
                if (new PTZipFileManager(projectPath).FileExists(newPath) || File.Exists(newPath))
                {
                    throw new ValidationException(PlantToolsResources.LinkConfigNameAlreadyUsed);
                }
            }
        }

        /// <summary>
        /// Only existence is checked, so a null or empty name makes Directory.Exists return false
        /// and throws the same message.
        /// </summary>
        public static void ValidateLinkConfigImageDirectory(string directoryName)
        {
            if (!Directory.Exists(directoryName))
            {
                throw new ValidationException(PlantToolsResources.DirectoryNotExist);
            }
        }

        /// <summary>
        /// imageColumnName must not be null, because IndexOfAny is called on it before any other
        /// check.
        /// </summary>
        public static void ValidateLinkConfigImageExternalColumnName(string imageColumnName, SpecDrivenLinkConfiguration specDrivenLinkConfiguration)
        {
            char[] invalidPathNameChars = Path.GetInvalidFileNameChars();
            if (imageColumnName.IndexOfAny(invalidPathNameChars) != -1)
            {
                throw new ValidationException(PlantToolsResources.InvalidCharactersForLinkConfigurationName);
            }
            // StringCollection.Contains compares strings exactly, so the column name must match a
            // UsedExternalColumns key including case.
            var columnNames = new StringCollection();
            foreach (var usedExternalColumn in specDrivenLinkConfiguration.ExternalTableSettings.UsedExternalColumns)
            {
                columnNames.Add(usedExternalColumn.Key);
            }
            if (!columnNames.Contains(imageColumnName))
            {
                throw new ValidationException(PlantToolsResources.ImageExternalColumnError);
            }
        }
    }
}
