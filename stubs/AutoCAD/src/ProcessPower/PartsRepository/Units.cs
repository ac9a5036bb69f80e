// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PartsRepository
{
    /// <summary>Unit of a nominal diameter.</summary>
    public enum Units
    {
        Undefined = 0,
        Millimeter,
        Inch,
    }
}
