namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Names shared by all modules: the folders under ProgramData\FenroNor and the release the
    /// running tools belong to.
    /// </summary>
    public static class MyResGlobal
    {
        /// <summary>The folder of all modules under ProgramData\FenroNor.</summary>
        public const string ModuleBaseFolder = "PlantTools";

        /// <summary>The folder of PlantSync under the module folder.</summary>
        public const string PlantSyncFolder = "PlantSync";

        /// <summary>
        /// The AutoCAD release year the tools run with: the one of the running host, else the
        /// newest supported one.
        /// </summary>
        public static int CurrentReleaseNumber
        {
            get
            {
                AutoCADVersion running = AutoCADVersionHelper.GetVersionFromMajor(AutoCADVersionHelper.GetHostVersion());
                return (int)(running == AutoCADVersion.Undefined ? AutoCADVersionHelper.MaxSupportedAutocadVersion : running);
            }
        }
    }
}
