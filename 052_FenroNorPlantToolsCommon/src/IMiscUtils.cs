namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Registers the tools' files in the project's Misc part (the project's file list), so that
    /// they travel with the project.
    /// </summary>
    public interface IMiscUtils
    {
        void AddFile(string filePath);

        void RemoveFile(string filePath);

        bool ExistsInMisc(string filePath);

        void MigrateToZip();
    }
}
