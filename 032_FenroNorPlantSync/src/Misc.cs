namespace FenroNor.PlantSync
{
    /// <summary>Ids of the PlantSync dialogs (the first argument of the GenericDialog calls), so a
    /// dialog can be recognised in the log and by its "do not show again" setting.</summary>
    internal static class Misc
    {
        public const int ErrorOccurredInPlantSync = 3201;
        public const int SyncCommitWarning = 3202;
        public const int RevertSynchronizationDialog = 3203;
        public const int InitializePSError = 3204;
        public const int LicenseHasBeenLost = 3205;
        public const int NoValidLicenceAppDisabled = 3206;
        public const int ReallyStopResetting = 3207;
    }
}
