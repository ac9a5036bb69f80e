namespace FenroNor.PlantToolsCommon.Wizard
{
    /// <summary>
    /// Handles a wizard's request to enable or disable the Next button.
    /// </summary>
    public delegate void EnableNextButtonHandler(EnableNextButtonArgs args);
}
