/*
 * Enumerates the four control kinds available for showing a data view.
 */
namespace FenroNor.PlantDataManager
{
    internal enum DataViewControlType
    {
        SimpleGridView,
        ReportViewer,
        TabbedGridView,
        ChangeLogGridView
    }
}
