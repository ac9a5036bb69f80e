using System.IO;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon.AutoCADVersions;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Folders of an installed AutoCAD Plant, as its registry entries give them
    /// (see <see cref="InstalledAutocadPlantVersions"/>).
    /// </summary>
    public static class AutoCADRegistryUtil
    {
        private const string SupportFolderName = "Support";

        /// <summary>The shared content folder (catalogs, specs) of the version; null when not installed.</summary>
        public static string GetPlantContentFolder(AutoCADVersion version, PlantType plantType)
        {
            return new InstalledAutocadPlantVersions()[version, Language.None]?.PlantContentFolder;
        }

        /// <summary>The support folder of the Plant installation of the version; null when not installed.</summary>
        public static string GetPlantSupportPath(AutoCADVersion version, PlantType plantType)
        {
            string plantLocation = new InstalledAutocadPlantVersions()[version, Language.None]?.PlantLocation;
            return plantLocation == null ? null : Path.Combine(plantLocation, SupportFolderName);
        }

        /// <summary>
        /// The support folders of the version's Plant installation and of its shared content; only
        /// those that are known are listed.
        /// </summary>
        public static System.Collections.Generic.List<string> GetAutocadSuportPathCollection(AutoCADVersion version, PlantType plantType)
        {
            var paths = new System.Collections.Generic.List<string>();
            string supportPath = GetPlantSupportPath(version, plantType);
            if (supportPath != null)
            {
                paths.Add(supportPath);
            }
            string contentFolder = GetPlantContentFolder(version, plantType);
            if (contentFolder != null)
            {
                paths.Add(contentFolder);
            }
            return paths;
        }
    }
}
