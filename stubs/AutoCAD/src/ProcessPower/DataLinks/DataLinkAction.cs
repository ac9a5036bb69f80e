// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>What a data link operation did, as reported by <see cref="DataLinksManager.DataLinkOperationOccurred"/>.</summary>
    public enum DataLinkAction
    {
        Created,
        Deleted,
        Updated,
        ObjectsCreated,
        ObjectsDeleted,
        ObjectsUpdated,
        PropertiesUpdated,
        DataLinksManagerUnloading,
        Extracted,
        OocUpdated,
        BeforeLink,
        BeforeModify,
        BeforeRelink,
        BeforeTransfer,
        BeforeUnlink,
        ChangeRelatedRow,
        Delete,
        DeleteLink,
        Insert,
        Update
    }
}
