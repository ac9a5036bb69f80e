namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// How web requests reach the internet: directly, or through the proxy given in the settings.
    /// </summary>
    public enum ProxySettingsType
    {
        None = 0,
        Custom = 1
    }
}
