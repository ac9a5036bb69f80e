// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>Selected objects of a drawing.</summary>
    public class SelectionSet : IEnumerable<SelectedObject>
    {
        private readonly ObjectId[] _ids;

        public SelectionSet(IEnumerable<ObjectId> ids)
        {
            _ids = ids.ToArray();
        }

        public int Count => _ids.Length;

        public SelectedObject this[int index] => new SelectedObject(_ids[index]);

        public ObjectId[] GetObjectIds() => (ObjectId[])_ids.Clone();

        public IEnumerator<SelectedObject> GetEnumerator() => _ids.Select(id => new SelectedObject(id)).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
