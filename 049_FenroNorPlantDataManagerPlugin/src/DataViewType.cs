/*
 * Lists the kinds of data view: project, drawing, area, report and custom views.
 */
namespace FenroNor.PlantDataManagerPlugin
{
  internal enum DataViewType
  {
    ProjectData,
    DrawingData,
    ProjectReports,
    CustomView,
    ProjectAreaData,
    DrawingAreaData
  }
}
