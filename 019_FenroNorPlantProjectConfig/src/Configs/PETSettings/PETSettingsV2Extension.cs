using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectConfig.Configs.PETSettings
{
    /// <summary>
    /// The PET settings (version 2) kept with a project in this process (its object extension).
    /// </summary>
    public class PETSettingsV2Extension
    {
        private readonly string _projectFolder;

        public PETSettingsV2Extension(string projectFolder)
        {
            _projectFolder = projectFolder;
        }

        /// <summary>The settings kept with the project; setting null takes them away.</summary>
        public PETSettingsV2 SettingsV2
        {
            get => BaseSettingsRaw.GetObjExtSettings<PETSettingsV2>(_projectFolder);
            set => BaseSettingsRaw.SetObjExtSettings(_projectFolder, value);
        }
    }
}
