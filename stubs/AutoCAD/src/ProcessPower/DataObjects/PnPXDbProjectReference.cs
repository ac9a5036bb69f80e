// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>The references of one class (or of the whole project) to external tables.</summary>
    public class PnPXDbProjectReference
    {
        public PnPXDbProjectReference(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public PnPXDbReferenceManager Manager { get; internal set; }

        public PnPXDbReferenceCollection References { get; } = new PnPXDbReferenceCollection();
    }
}
