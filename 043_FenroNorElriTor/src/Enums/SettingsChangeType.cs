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
        DwgViewerChanged,
        /// <summary>A display value changed (e.g. a status colour): listeners refresh what they show.</summary>
        LowLoad,
        /// <summary>A change that needs the data reloaded as a whole.</summary>
        FullReload,
        /// <summary>Several settings changed at once (a bulk change).</summary>
        Other,
        PDM,
    }
}
