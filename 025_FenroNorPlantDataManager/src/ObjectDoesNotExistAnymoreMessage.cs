/*
 * Shows the information dialog saying an object no longer exists, under dialog id 1173, with two
 * resource lines joined by | as content. CanShow reads the do-not-show-again flag stored for the
 * same id.
 */
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using System.Collections.Generic;

namespace FenroNor.PlantDataManager
{
	internal static class ObjectDoesNotExistAnymoreMessage
	{
		private const int dialogId = 1173;

		public static void Show()
		{
			var mainInstruction = PlantToolsResources.ObjectDoesNotExistAnymoreMessage_Main;
			var line1 = PlantToolsResources.ObjectDoesNotExistAnymoreMessage_Content0;
			var line2 = PlantToolsResources.ObjectDoesNotExistAnymoreMessage_Content1;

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
