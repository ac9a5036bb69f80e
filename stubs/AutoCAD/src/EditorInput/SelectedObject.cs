// Stand-in for the CAD host's API (Autodesk.AutoCAD.EditorInput): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public class SelectedObject
    {
        public SelectedObject(ObjectId objectId)
        {
            ObjectId = objectId;
        }

        /// <summary>An entity picked with some of its parts (e.g. the port of a 3D part that was clicked).</summary>
        public SelectedObject(ObjectId objectId, SelectedSubObject[] subentities)
            : this(objectId)
        {
            _subentities = subentities;
        }

        private readonly SelectedSubObject[] _subentities;

        public ObjectId ObjectId { get; }

        /// <summary>The parts of the entity that were picked; null when the whole entity was.</summary>
        public SelectedSubObject[] GetSubentities() => _subentities;
    }
}
