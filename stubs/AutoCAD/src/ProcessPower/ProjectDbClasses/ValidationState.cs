// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.ProjectDbClasses): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.ProjectDbClasses
{
    /// <summary>The project operations that validation settings allow or not.</summary>
    public enum ValidationState
    {
        AllowPlotAndPublish,
        AllowReportValidation,
        AllowProjectLoad,
        AllowProjectRefresh,
        AllowProjectArchive
    }
}
