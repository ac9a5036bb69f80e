// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>Password and signing settings of a drawing (the stand-in's drawings have none).</summary>
    public class SecurityParameters
    {
    }
}
