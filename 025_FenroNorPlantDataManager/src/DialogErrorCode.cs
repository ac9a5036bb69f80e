namespace FenroNor.PlantDataManager
{
    /// <summary>Ids of the message dialogs of the data import and export (the id names the dialog).</summary>
    internal static class DialogErrorCode
    {
        public const int GENERIC_ERROR_MESSAGES_DLG = 2521;
    }
}
