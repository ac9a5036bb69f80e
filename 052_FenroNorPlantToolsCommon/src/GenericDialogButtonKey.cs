namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// Names the buttons of a <see cref="GenericDialog"/> whose text can be changed
    /// (<see cref="GenericDialog.ChangeButtonText"/>): the standard buttons and the custom
    /// command buttons 1 to 6.
    /// </summary>
    public enum GenericDialogButtonKey
    {
        OK,
        Cancel,
        Yes,
        No,
        Retry,
        Abort,
        Ignore,
        Continue,
        Button1,
        Button2,
        Button3,
        Button4,
        Button5,
        Button6,
        VerificationCheckbox,
    }
}
