// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PartsRepository): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PartsRepository
{
    /// <summary>A project's pairs of metric and imperial nominal diameters; without one (null) the standard pairs apply.</summary>
    public class NominalDiameterMap
    {
    }
}
