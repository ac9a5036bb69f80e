namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Names which setting changed, so that listeners reload only what that setting affects. New
    /// values are best added at the end, since the numeric values follow declaration order.
    /// </summary>
    public enum SettingsChangeType
    {
        Language,
        HighlightColor,
        NPOColor,
        ShowRevisionCloudsFlag,
        ShowAllObjectsFlag,
        ZoomFlag,
        HideEmptyColumnsFlag,
        GroupPLGFlag,
        DrawingNumberDelimiter,
        GroupSymbolsFlag,
        SymbolDrawingNumberDelimiter,
        ShowMsgIfDataTransferFilesExist,
        ShowMsgIfProjectChangesExist,
        ShowMsgIfDrawingChangesExist,
        SelectionListBehaviour,
        PlantReportFilesLocationTypeChanged,
        PlantReportFilesProjectPathChanged,
        PlantReportFilesCustomPathChanged,
        AutoCADVersionChanged,
        PlantReportOtherDataSourceFilesLocationTypeChanged,
        PlantReportOtherDataSourceFilesCustomPathChanged,
        PlantReportGroupFilesLocationTypeChanged,
        PlantReportGroupFilesCustomPathChanged,
        DataUpdateFromXmlNPOs,
        Autosave,
        DwgViewerChanged
    }
}
