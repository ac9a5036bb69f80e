namespace FenroNor.PlantProjectConfig.Configs.Enums
{
    /// <summary>
    /// The state icon shown for an entry in the settings dialogs (its image index).
    /// </summary>
    public enum GuiStateIcon
    {
        Enabled = 0,
        Disabled = 1,
        Error = 2
    }
}
