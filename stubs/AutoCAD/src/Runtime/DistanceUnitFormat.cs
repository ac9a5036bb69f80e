// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>How a length is written.</summary>
    public enum DistanceUnitFormat
    {
        Current = -1,
        Scientific = 1,
        Decimal = 2,
        Engineering = 3,
        Architectural = 4,
        Fractional = 5,
    }
}
