namespace FenroNor.PlantProjectConfig.Configs.ChangeLoggingConfig
{
    /// <summary>
    /// The change logging settings as the modules see them.
    /// </summary>
    public interface IChangeLoggingSettings
    {
    }
}
