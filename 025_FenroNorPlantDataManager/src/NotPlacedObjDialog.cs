namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Ids of the dialogs that relating not placed objects shows (the id names the dialog, e.g. for
    /// its "do not show again" choice).
    /// </summary>
    internal enum NotPlacedObjDialog
    {
        NoRelationshipCreated = 2501,
        ReplaceRelationshipConfirmation = 2502,
        AddRelationshipConfirmation = 2503,
    }
}
