/*
 * Defines eleven named modes; None is zero, the enum's default value.
 */
namespace FenroNor.PlantProjectCollaboration
{
	public enum CollaborationMode
	{
		None,
		CheckIn,
		CheckOut,
		UndoCheckOut,
		Update,
		Remove,
		Rename,
		Added,
		LocalVersion,
		ServerVersion,
		UpdateButKeepCheckedOut
	}
}
