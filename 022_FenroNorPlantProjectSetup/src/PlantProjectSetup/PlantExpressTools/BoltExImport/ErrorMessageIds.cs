namespace FenroNor.PlantProjectSetup.PlantProjectSetup.PlantExpressTools.BoltExImport
{
    /// <summary>The dialog ids of the setup's error messages (the number shown in the error dialog).</summary>
    public static class ErrorMessageIds
    {
        public const int ERR_ID_276 = 276;
        public const int ERR_ID_277 = 277;
        public const int ERR_ID_278 = 278;
        public const int ERR_ID_1430 = 1430;
    }
}
