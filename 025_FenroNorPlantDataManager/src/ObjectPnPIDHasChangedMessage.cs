/*
 * Shows the information dialog saying an object's PnPID has changed, under dialog id 1174, with
 * two resource lines joined by | as content. CanShow reads the do-not-show-again flag stored for
 * that id.
 */
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using System.Collections.Generic;

namespace FenroNor.PlantDataManager
{
	internal static class ObjectPnPIDHasChangedMessage
	{
		private const int dialogId = 1174;

		public static void Show()
		{
			var mainInstruction = PlantToolsResources.ObjectPnPIDHasChangedMessage_Main;
			var line1 = PlantToolsResources.ObjectPnPIDHasChangedMessage_Content0;
			var line2 = PlantToolsResources.ObjectPnPIDHasChangedMessage_Content1;

			var sb = string.Join("|", new List<string> { line1, line2 });

			GenericDialog.ShowInfo(dialogId, null, mainInstruction, sb, true);
		}

		public static bool CanShow()
		{
			// Once the user has ticked do-not-show-again for this id, this returns false.
			var def = DoNotShowAgainFlagDialogResultStorage.GetDefinition(dialogId);
			return
				!def.DoNotShowAgainFlag;
		}
	}
}
