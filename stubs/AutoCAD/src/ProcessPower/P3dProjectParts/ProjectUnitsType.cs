// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.P3dProjectParts): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.P3dProjectParts
{
    /// <summary>Units of a piping part: metric, imperial, metric with imperial sizes, imperial with metric sizes.</summary>
    public enum ProjectUnitsType
    {
        Metric,
        Inch,
        MixedMetric,
        ImperialMetric,
    }
}
