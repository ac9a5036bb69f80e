/*
 * Opens a tag-assignment dialog that returns a bool, and exposes a value as an untyped object.
 */
namespace FenroNor.ElriTor
{
   public interface IObjectTagEditorLauncher
   {
		bool OpenAssignTagDialog();
        object GetValue();
	}
}
