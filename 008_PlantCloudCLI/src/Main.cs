/*
 * Finds an installed AutoCAD version that supports cloud projects, based on CurrentAutoCadVersion,
 * and adds its folders to PlantCloudCLIExtensionApplication.ModuleDirectories, which the assembly
 * resolver searches. If no version is found, Init logs, shows an error dialog and returns without
 * touching the search list. Init reads CurrentAutoCadVersion both for the lookup and for the Vault
 * bundle folder name, so that value must already be set when Init runs.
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
        private static ILog Log => LogHelper.Log();

        public static AutocadDefinition CloudSupportingAutoCADVersion;
        private static AutoCADVersion _currentAutoCadVersion;

        public static void Init()
        {
            CloudSupportingAutoCADVersion = CloudCliConsole.GetInstalledCloudSupportingAutoCADVersion(CurrentAutoCadVersion);

            if (CloudSupportingAutoCADVersion == null)
            {
                Log.Error("No AutoCAD 2023/2024/2025/2026/2027 installation found.");
                var instruction = PlantToolsResources.CloudSupportingAutoCADVersionCheck_Instruction;
                var textLine1 = PlantToolsResources.CloudSupportingAutoCADVersionCheck_Message;
                var message = string.Join("|", new List<string> { textLine1 });
                GenericDialog.ShowError(1198, null, instruction, message);
                return;
            }
            var acadLocation = CloudSupportingAutoCADVersion.AcadLocation;
            var plantLocation = CloudSupportingAutoCADVersion.PlantLocation;
            var acadLanguageLocation = CloudSupportingAutoCADVersion.AcadLanguageLocation;
            var plantLanguageLocation = CloudSupportingAutoCADVersion.PlantLanguageLocation;

            // Each path is inserted at index 0 in turn, so after the loop the list begins
            // acadLanguageLocation, plantLanguageLocation, plantLocation, acadLocation, followed
            // by the entries that were already present.
            var pathList = new List<string>
            {
                acadLocation,
                plantLocation,
                plantLanguageLocation,
                acadLanguageLocation,
            };
            foreach (var path in pathList)
            {
                PlantCloudCLIExtensionApplication.ModuleDirectories.Insert(0, path);
            }

            //VaultAutoCAD settings
            string[] vaultPluginBundlePath = [System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Autodesk", @"ApplicationPlugins", $@"VaultAutoCAD{(int)CurrentAutoCadVersion}.bundle", "Contents"];
            var vaultBundle = Path.Combine(vaultPluginBundlePath);
            // The Vault bundle folder is added only if it exists. It is appended with Add, so it
            // comes after every other folder.
            if (Directory.Exists(vaultBundle))
            {
                PlantCloudCLIExtensionApplication.ModuleDirectories.Add(vaultBundle);
            }
        }
        internal static AutoCADVersion CurrentAutoCadVersion
        {
            get => _currentAutoCadVersion;
            // The setter also writes the version to RegUtils.AutoCADVersion, keeping both in step.
            // Assigning the backing field directly would skip that.
            set
            {
                _currentAutoCadVersion = value;
                RegUtils.AutoCADVersion = _currentAutoCadVersion;
            }
        }
    }
}
