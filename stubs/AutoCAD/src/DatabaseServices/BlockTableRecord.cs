// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>A block definition (or model/paper space) holding entities.</summary>
    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        public const string PaperSpace = "*Paper_Space";

        private readonly List<ObjectId> _entities = new List<ObjectId>();

        public bool IsLayout => Name == ModelSpace || Name == PaperSpace;

        public bool IsAnonymous => Name != null && Name.StartsWith("*") && !IsLayout;

        /// <summary>Adds the entity to the database, owned by this block, and returns its id.</summary>
        /// <summary>The database of the drawing this block references as an xref; the stand-in loads no external references, so null (as for an unloaded xref).</summary>
        public Database GetXrefDatabase(bool includeUnresolved) => null;

        public ObjectId AppendEntity(Entity entity)
        {
            ObjectId id = Database.AddObject(entity, ObjectId);
            _entities.Add(id);
            return id;
        }

        public IEnumerator<ObjectId> GetEnumerator() => _entities.Where(id => !id.IsErased).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
