// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>References by name; a reference added to the manager's collection belongs to that manager.</summary>
    public class PnPXDbReferenceCollection : PnPXDbNamedCollection<PnPXDbReference>
    {
        private readonly PnPXDbReferenceManager _manager;

        public PnPXDbReferenceCollection() : this(null) { }

        internal PnPXDbReferenceCollection(PnPXDbReferenceManager manager) : base(r => r.Name)
        {
            _manager = manager;
        }

        public override void Add(PnPXDbReference item)
        {
            base.Add(item);
            if (_manager != null)
            {
                item.Manager = _manager;
            }
        }
    }
}
