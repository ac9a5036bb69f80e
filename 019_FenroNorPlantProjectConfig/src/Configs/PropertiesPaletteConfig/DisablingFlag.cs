namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig
{
    /// <summary>
    /// How a tab of the properties palette is switched off: not at all, disabled, or removed.
    /// </summary>
    public enum DisablingFlag
    {
        None = 0,
        Disable = 1,
        Remove = 2
    }
}
