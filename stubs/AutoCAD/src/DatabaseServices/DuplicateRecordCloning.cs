// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>What cloning does with a record whose name the destination already holds.</summary>
    public enum DuplicateRecordCloning
    {
        Ignore = 1,
        Replace = 2,
    }
}
