// Stand-in for the CAD host's API (Autodesk.AutoCAD.DatabaseServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>The path to a part of an entity: the entity and the id of its part.</summary>
    public struct FullSubentityPath
    {
        public FullSubentityPath(ObjectId[] objectIds, SubentityId subentId)
        {
            ObjectIds = objectIds;
            SubentId = subentId;
        }

        public ObjectId[] ObjectIds { get; }

        public SubentityId SubentId { get; }
    }
}
