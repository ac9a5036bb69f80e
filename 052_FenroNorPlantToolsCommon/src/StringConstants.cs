namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Folder names inside a plant project that all modules share.
    /// </summary>
    public static class StringConstants
    {
        /// <summary>
        /// The project's tools folder, beside the project file.
        /// </summary>
        public const string ACPlantToolsFolderName = "ACPlantTools";

        /// <summary>
        /// The Plant Data Manager's folder below the tools folder.
        /// </summary>
        public const string PlantDataManagerFolderName = "PlantDataManager";
    }
}
