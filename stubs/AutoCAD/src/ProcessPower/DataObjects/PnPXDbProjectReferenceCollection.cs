// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The project references of a database, one per class, by class name.</summary>
    public class PnPXDbProjectReferenceCollection : PnPXDbNamedCollection<PnPXDbProjectReference>
    {
        public PnPXDbProjectReferenceCollection() : base(r => r.Name) { }
    }
}
