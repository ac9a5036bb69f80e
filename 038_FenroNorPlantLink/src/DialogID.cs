namespace FenroNor.PlantLink
{
    /// <summary>Numbers of the error dialogs of the PlantLink commands.</summary>
    internal enum DialogID
    {
        ErrorUpdateLinks = 3801,
        ErrorUpdateLinksInCurrentDrawing = 3802,
        ErrorUpdateDwgPropertiesLinks = 3803,
        ErrorUpdateDwgPropertiesLinksInCurrentDrawing = 3804,
    }
}
