namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Base of the programs' settings files: what every program stores besides its own settings,
    /// the connection (proxy) settings.
    /// </summary>
    public abstract class BaseSettings : BaseSettingsRaw
    {
        public ConnectionSettings ConnectionSettings { get; set; } = new ConnectionSettings();

        /// <summary>Whether the programs look for a newer release at start.</summary>
        public bool AutomaticUpdateCheck { get; set; }
    }
}
