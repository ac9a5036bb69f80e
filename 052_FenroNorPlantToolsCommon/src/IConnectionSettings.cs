namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The proxy settings used for web requests (licence server, update server, cloud).
    /// </summary>
    public interface IConnectionSettings
    {
        ProxySettingsType ProxySettingsType { get; }
        string ProxyServerName { get; }
        int ProxyServerPort { get; }
        bool UseSpecificCredentials { get; }
        string UserName { get; }
        string Password { get; }

        IConnectionSettings Clone();
    }
}
