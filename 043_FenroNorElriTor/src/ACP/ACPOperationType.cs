/*
 * Names six kinds of change: four affecting a single object and two that add or delete a
 * relationship.
 */
namespace FenroNor.ElriTor.ACP
{
	public enum ACPOperationType
	{
		ObjectAdded,
		ObjectDeleted,
		ObjectPropertiesChanged,
		ObjectAcquisitionModeChanged,
		RelationshipAdded,
		RelationshipDeleted
	}
}
