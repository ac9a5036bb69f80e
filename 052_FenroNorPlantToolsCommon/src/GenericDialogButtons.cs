namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The set of standard buttons of a <see cref="GenericDialog"/>.
    /// </summary>
    public enum GenericDialogButtons
    {
        OK,
        OKCancel,
        YesNo,
        YesNoCancel,
        Continue_Cancel,
        Abort_Retry_Ignore,
    }
}
