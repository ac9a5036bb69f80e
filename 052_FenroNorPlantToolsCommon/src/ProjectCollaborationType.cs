namespace FenroNor.AcPlant
{
    /// <summary>
    /// How a project folder is shared: not at all, through the cloud document service, or through a
    /// Vault server (read from its DocumentServer.slnk by <see cref="FenroNor.PlantToolsCommon.Utils.GetProjectCollaborationType"/>).
    /// Kept in this assembly, below FenroNor.AcPlant, because Utils returns it.
    /// </summary>
    public enum ProjectCollaborationType
    {
        None,
        ACCCloud,
        Vault
    }
}
