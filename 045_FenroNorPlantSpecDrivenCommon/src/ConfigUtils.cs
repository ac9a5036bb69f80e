/*
 * Builds paths and validates input for link configurations. Two path helpers return a per-user
 * settings folder under roaming application data and a project's link configuration folder. Three
 * validators check a new configuration name, an image directory and an image column name. Each
 * validator returns nothing on success and throws ValidationException with a localized message at
 * the first failed check, so callers learn only the first problem. ValidateLinkConfigName builds
 * the same folder path as AssembleLinkConfigurationsFolderPath and then adds the file name and
 * extension.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantSpecDrivenCommon
{
    public static class ConfigUtils
    {
        /// <summary>
        ///   Gets the current project folder settings.
        /// </summary>
        public static string GetCurrentProjectUserSettingsPath()
        {
            // Combines the current user's roaming application data folder with a fixed relative
            // path. The backslashes inside the literal stay as written, so the result uses Windows
            // separators.
            return Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ),
                                 "FenroNor\\PlantTools\\PlantSpecDriven\\Settings" );
        }

        /// <summary>
        ///   Assembles the project's link configurations folder path.
        /// </summary>
        /// <param name="projectPath">The project path.</param>
        /// <returns>The folder path.</returns>
        /// <remarks>
        ///   This method is a utility method designed to assemble the project's link configuration folder, since we have
        ///   multiple ways to get this folder path (GetProjectConfigClone().GetLinkConfigurationsFolderPath() or via the
        ///   PlantToolsCommon.AcadAppUtils.GetLinkConfigurationsFolderPath())
        ///   so it should be here as a utility.
        /// </remarks>
        public static string AssembleLinkConfigurationsFolderPath( string projectPath )
        {
            var linkConfigurationFolderPath = Path.Combine( projectPath, SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder );
            return linkConfigurationFolderPath;
        }

        /// <summary>
        /// The checks run in this order: empty name, characters not allowed in file names, then
        /// duplicates. A null or empty name fails the first check, so IndexOfAny is never reached
        /// with null.
        /// </summary>
        public static void ValidateLinkConfigName( string projectPath, string configNewName, string fileExtensionWithDot, string currentConfigurationName )
        {
            if( string.IsNullOrEmpty( configNewName ) )
            {
                throw new ValidationException( PlantToolsResources.Msg_EmptyNameForLinkConfigurationNotValid );
            }

            var indexOfChar = configNewName.IndexOfAny( Path.GetInvalidFileNameChars() );
            if( indexOfChar != -1 )
            {
                throw new ValidationException( PlantToolsResources.InvalidCharactersForLinkConfigurationName );
            }

            // validate that the LinkConfig does NOT already exist
            if( configNewName != currentConfigurationName )
            {
                // The duplicate check runs only when the name changed, so keeping the current name
                // passes. The comparison is ordinal and case-sensitive, so changing only the
                // letter case still runs the check. Example: name Pumps with extension .xml gives
                // projectPath, then the link configuration folder, then Pumps.xml.
                var linkConfigFilePath =
                    Path.Combine( Path.Combine( projectPath, SpecDrivenLinkConfigurationCollection.SpecDrivenLinkConfigurationFolder ), configNewName + fileExtensionWithDot );

                var zipFileManager = new PTZipFileManager(projectPath);

                // A name counts as taken if the file exists on disk or inside the project's
                // archive as reported by PTZipFileManager.
                if( zipFileManager.FileExists( linkConfigFilePath ) || File.Exists( linkConfigFilePath ) )
                    throw new ValidationException( PlantToolsResources.LinkConfigNameAlreadyUsed );
            }
        }


        public static void ValidateLinkConfigImageDirectory( string directoryName )
        {
            if( !Directory.Exists( directoryName ) )
                throw new ValidationException( PlantToolsResources.DirectoryNotExist );
        }

        public static void ValidateLinkConfigImageExternalColumnName(string imageColumnName, SpecDrivenLinkConfiguration specDrivenLinkConfiguration )
        {
            var indexOfChar = imageColumnName.IndexOfAny( Path.GetInvalidFileNameChars() );
            if( indexOfChar != -1 )
            {
                throw new ValidationException( PlantToolsResources.InvalidCharactersForLinkConfigurationName );
            }

            // Gathers the keys of the used external columns and then requires an exact,
            // case-sensitive match. A column named Image passes only if Image, not image, is among
            // those keys.
            var stringCollection = new StringCollection();
            foreach( var keyValuePair in specDrivenLinkConfiguration.ExternalTableSettings.UsedExternalColumns )
            {
                stringCollection.Add( keyValuePair.Key );
            }

            if( !stringCollection.Contains( imageColumnName ) )
            {
                throw new ValidationException( PlantToolsResources.ImageExternalColumnError );
            }
        }
    }
}
