// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>The host's automation object (Application.AcadApplication); the stand-in has no view to zoom.</summary>
    public class AcadApplicationObject
    {
        internal AcadApplicationObject()
        {
        }

        public void ZoomExtents()
        {
        }
    }
}
