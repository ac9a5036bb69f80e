namespace FenroNor.PlantDataManager
{
    /// <summary>Ids of the error dialogs of unexpected failures (the id names the dialog).</summary>
    internal enum GenericError
    {
        AddNPOFormAddInternal1 = 2511,
        AddNPOFormAddInternal2 = 2512,
    }
}
