namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The user on whose behalf a project object is created.
    /// </summary>
    public enum User
    {
        CurrentUser
    }
}
