namespace FenroNor.PlantProjectConfig.Utilities
{
    /// <summary>
    /// Options for CollaborationConfigUtils.CollectChangedSettingFiles.
    /// </summary>
    public enum CollectChangedSettingFilesSetting
    {
        Default
    }
}
