/*
 * Names the kinds of change reported with data changes; TagManager and ToFromUpdater act on
 * EditProposal, and TagManager also on Added.
 */
using FenroNor.ElriTor;
using FenroNor.DataCacheLibrary;

namespace FenroNor.PlantDataManagerCommon
{
    public enum ChangeType
    {
        EditProposal,
        EditAccepted,
        Added,
        Deleted,
        RelationshipAdded,
        RelationshipDeleted,
        NPOTypeChanged,
        Reset,
        AddModify,
        AddNew,
        Delete,
    }

}
