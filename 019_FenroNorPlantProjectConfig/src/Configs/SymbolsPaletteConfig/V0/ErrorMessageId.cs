namespace FenroNor.PlantProjectConfig.Configs.SymbolsPaletteConfig.V0
{
    /// <summary>
    /// Ids of the messages the symbols palette settings show through GenericDialog.
    /// </summary>
    public enum ErrorMessageId
    {
        Err0569 = 569
    }
}
