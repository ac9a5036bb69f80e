namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig
{
    /// <summary>
    /// Version numbers of the palette's serialized files.
    /// </summary>
    public static class XmlSerializationIndex
    {
        /// <summary>
        /// The version of a file that names none: the first (the other palette files read it as 1 too).
        /// </summary>
        public const int DefaultIndex = 1;
    }
}
