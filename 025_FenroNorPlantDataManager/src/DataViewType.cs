/*
 * Enumerates the fourteen kinds of data view, covering project, drawing, area, report, query and
 * change-log data.
 */
namespace FenroNor.PlantDataManager
{
    internal enum DataViewType
    {
        ProjectData,
        DrawingData,
        ProjectReports,
        CustomView,
        ProjectAreaData,
        DrawingAreaData,
        PlantReporter,
        ProjectDataPP,
        DrawingDataPP,
        ChangeLog,
        QueryView,
        ProjectQuery,
        FirstChoice,
        PIDObjects,
    }
}
