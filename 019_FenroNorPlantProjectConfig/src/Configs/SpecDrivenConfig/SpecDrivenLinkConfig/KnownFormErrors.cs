namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig
{
    /// <summary>
    /// Ids of the warnings the spec-driven link configuration shows through GenericDialog.
    /// </summary>
    public enum KnownFormErrors
    {
        PROJECTSETUP_PIPE_SPEC_IS_CHECKED_OUT = 1,
        PROJECTSETUP_LINKED_FILE_IS_CHECKED_OUT
    }
}
