namespace FenroNor.Swp
{
    /// <summary>
    /// Delegate for the event arising just before LicenseManagment application exits.
    /// </summary>
    public delegate void AboutToExitApplicationEventHandler();
}
