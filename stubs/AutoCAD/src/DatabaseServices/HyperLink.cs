// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A link stored with an entity: its target (Name) and its description.</summary>
    public class HyperLink
    {
        public string Name { get; set; }

        public string Description { get; set; }
    }
}
