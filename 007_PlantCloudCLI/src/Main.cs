/*
 * Finds an installed AutoCAD that supports cloud work and registers its program and language
 * folders as search directories for the assembly resolver. CurrentAutoCadVersion has to be set
 * before Init, which passes it to the lookup and builds the Vault bundle path from its integer
 * value. Init also relies on PlantCloudCLIExtensionApplication.Initialize having already created
 * ModuleDirectories. When no supported install is found, an error dialog is shown and the
 * directory list stays unchanged.
 */
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.AutoCADVersions;
using FenroNor.PlantToolsCommon.Cloud;

using log4net;

using System.Collections.Generic;
using System.IO;

namespace PlantCloudCLI
{
    internal class Main
    {
        #region Fields

        /// <summary>
        /// Null until Init runs, and still null after Init when no supported install was found.
        /// </summary>
        public static AutocadDefinition CloudSupportingAutoCADVersion;
        private static AutoCADVersion _currentAutoCadVersion;

        #endregion Fields

        #region Properties

        private static ILog Log => LogHelper.Log();

        #endregion Properties

        #region Methods

        public static void Init()
        {
            CloudSupportingAutoCADVersion =
                            CloudCliConsole.GetInstalledCloudSupportingAutoCADVersion(CurrentAutoCadVersion);

            if (CloudSupportingAutoCADVersion == null)
            {
                Log.Error("No AutoCAD 2023/2024/2025/2026/2027 installation found.");
                string instruction = PlantToolsResources.CloudSupportingAutoCADVersionCheck_Instruction;
                string message = PlantToolsResources.CloudSupportingAutoCADVersionCheck_Message;
                string details = string.Join("|", new List<string> { message });

                // Init returns after the dialog, so none of the AutoCAD folders become resolver
                // search paths.
                GenericDialog.ShowError(1198, null, instruction, details);
                return;
            }

            string acadLocation = CloudSupportingAutoCADVersion.AcadLocation;
            string plantLocation = CloudSupportingAutoCADVersion.PlantLocation;
            string acadLanguageLocation = CloudSupportingAutoCADVersion.AcadLanguageLocation;
            string plantLanguageLocation = CloudSupportingAutoCADVersion.PlantLanguageLocation;

            List<string> modulePaths = new List<string> { acadLocation, plantLocation, plantLanguageLocation, acadLanguageLocation };

            foreach (string path in modulePaths)
            {
                // Inserting each path at index 0 reverses the list. acadLanguageLocation ends up
                // first, then plantLanguageLocation, plantLocation and acadLocation, all ahead of
                // entries already present, such as the common library folder.
                PlantCloudCLIExtensionApplication.ModuleDirectories.Insert(0, path);
            }

            // The bundle folder name embeds the integer value of the version enum and sits under
            // the common application data folder.
            string ipjFolder = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Autodesk",
                                            "ApplicationPlugins", $"VaultAutoCAD{(int)CurrentAutoCadVersion}.bundle", "Contents");

            // Appended last, so this folder is searched after all others, and only when it exists.
            if (Directory.Exists(ipjFolder))
                PlantCloudCLIExtensionApplication.ModuleDirectories.Add(ipjFolder);
        }

        internal static AutoCADVersion CurrentAutoCadVersion
        {
            get => _currentAutoCadVersion;
            // The setter also copies the value to RegUtils.AutoCADVersion, keeping the two in
            // step.
            set
            {
                _currentAutoCadVersion = value;
                RegUtils.AutoCADVersion = _currentAutoCadVersion;
            }
        }

        #endregion Methods
    }
}
