namespace FenroNor.PlantProjectConfig.Configs.LookUpConfig
{
    /// <summary>
    /// Ids of the messages the lookup settings show through GenericDialog.
    /// </summary>
    public enum MessageId
    {
        UDLSLSettings_GetTableNames = 1,
        UDLSLSettings_GetTableColumnNames,
        UDLSLSettings_GetValues,
        UDLSLSettings_HasViews
    }
}
