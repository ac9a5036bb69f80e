// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataObjects.Synchronization): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataObjects.Synchronization
{
    /// <summary>Conflicts met while synchronizing with a document server (none here: a local project has no server).</summary>
    public class PnPSyncConflicts
    {


        private readonly System.Collections.Generic.List<object> _conflicts = new System.Collections.Generic.List<object>();

        public int Count => _conflicts.Count;

        public object this[int index] => _conflicts[index];

        public void Add(object conflict) => _conflicts.Add(conflict);
}
}
