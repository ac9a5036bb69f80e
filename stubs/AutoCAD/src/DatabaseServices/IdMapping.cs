// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections.Generic;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The ids of the objects a cloning copied, and of their copies.</summary>
    public class IdMapping
    {
        private readonly Dictionary<ObjectId, IdPair> _pairs = new Dictionary<ObjectId, IdPair>();

        public Database DestinationDatabase { get; set; }

        public IdPair Lookup(ObjectId key) => _pairs.TryGetValue(key, out IdPair pair) ? pair : new IdPair(key, ObjectId.Null, false);

        internal void Add(IdPair pair) => _pairs[pair.Key] = pair;
    }
}
