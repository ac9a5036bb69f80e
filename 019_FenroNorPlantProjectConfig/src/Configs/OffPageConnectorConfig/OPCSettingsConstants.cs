/*
 * Supplies fixed attribute names that OPCSettings uses as the initial values of its string
 * properties, so a new or default settings object starts with these names until loaded or assigned
 * values replace them.
 */
namespace FenroNor.PlantProjectConfig.Configs.OffPageConnectorConfig;

public static class OPCSettingsConstants
{
    #region OPC情報 : Attribute

    public static string ProjectCategory => "PlantTools";
    public static string ProjectGUID => "ProjectGUID";

    public static string OPCFLowDirection => "PET_FlowDirection";
    public static string OPCLinkStatus => "PET_LinkStatus";

    public static string OPCLinkedProjectURL => "PET_LinkedProjectURL";
    public static string OPCLinkedProjectGUID => "PET_LinkedProjectGUID";
    public static string OPCLinkedOPCPnPID => "PET_LinkedOPCPnPID";
    public static string OPCLinkedOPCGUID => "PET_LinkedOPCGUID";

    public static string ObjectGUID => "PnPGuid";

    #endregion
}
