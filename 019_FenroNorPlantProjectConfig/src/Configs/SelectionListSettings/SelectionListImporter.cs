/*
 * Imports values from a CSV or workbook file, or from a prepared list, into a named picklist of a
 * project part, creating the picklist when it is missing. The public entry points resolve the
 * project part and hand off to private overloads. These pick a reader by file extension, then
 * merge into or replace the picklist's items and save the project and its string tables. Separate
 * helpers check a collaboration project out before editing and back in afterwards. They show a
 * wait form during the server call and a warning when another user holds the project.
 */
using FenroNor.PlantProjectConfig.Exceptions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig.Interfaces;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using Autodesk.ProcessPower.PlantInstance;
using DevExpress.XtraSplashScreen;
using FenroNor.PlantToolsCommon.Extensions;

namespace FenroNor.PlantProjectConfig.Configs.SelectionListSettings
{
	public static class SelectionListImporter
	{
		public static bool Import(ProjectPart prjPart, string selListName, string fileName, SLImportMode importMode, bool hasHeaderRow, string csvSeparator)
		{
			var project = ProjectUtils.GetCurrentProjectPart(prjPart);
			if (project == null) throw new PTException(string.Format(PlantToolsResources.ProjectPartNotAvailable, prjPart));
			return Import(project, selListName, fileName, importMode, hasHeaderRow, csvSeparator);
		}

		private static bool Import(Project project, string selListName, string fileName, SLImportMode importMode, bool hasHeaderRow, string csvSeparator)
		{
			if (project == null) throw new PTException(string.Format(PlantToolsResources.ProjectPartNotAvailable, project));
			if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
			if (!System.IO.File.Exists(fileName)) throw new System.IO.FileNotFoundException(string.Format(PlantToolsResources.Msg_FileNotFound, fileName));
			ISLReader reader;
			// Only a ".csv" extension, in any case, selects the CSV reader. Every other extension
			// goes to the workbook reader, which reads the first sheet.
			if (fileName.EndsWith(".csv", System.StringComparison.InvariantCultureIgnoreCase))
			{
				reader = new SLCsvReader(fileName, csvSeparator);
			}
			else
			{
				reader = new SLExcelReader(fileName);
			}
			var values = reader.ReadValues(hasHeaderRow);
			return Import(project, values, selListName, importMode);
		}

		public static void Import(ProjectPart prjPart, List<SLValue> values, string selListName, SLImportMode importMode)
		{
			var project = ProjectUtils.GetCurrentProjectPart(prjPart);
			if (project == null) throw new PTException(string.Format(PlantToolsResources.ProjectPartNotAvailable, prjPart));
			Import(project, values, selListName, importMode);
		}

		/// <summary>
		/// Returns true when editing may go ahead: for a non-collaboration project, when there is
		/// no document service, when this user already holds the checkout, or after a checkout
		/// succeeds. Returns false only after warning that someone else has it checked out.
		/// </summary>
		public static bool CheckOutProject()
		{
			var currentProject = PlantApplication.CurrentProject;
			if (!SettingsManager.Instance.CollaborationUtils.IsCollaborationProject()) return true; //Not a cloud project
			DocumentServer documentServer = currentProject?.DocumentService;
			if (documentServer == null) return true; //Not a cloud project / current project not set thus assume non-cloud project
			if (documentServer.ProjectCheckedOutByMe(currentProject)) return true;
			DocProject docProject = documentServer.GetDocProject(currentProject);
			if (docProject != null && docProject.CheckedOut)
			{
				var checkedInTime = StringUtils.FormatDateTimeByCurrentCulture(docProject.CheckedInTime, true, true);
				ShowProjectSetupAlreadyCheckedOutDialog(docProject.CheckedOutBy, checkedInTime);
				return false;
			}
			try
			{
				// The finally block closes the wait form even if the server call throws; the
				// exception still reaches the caller.
				SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
				var splashScreenManager = SplashScreenManager.Default;
				splashScreenManager.SetWaitFormLocation();
				splashScreenManager.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
				splashScreenManager.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);

				documentServer.CheckOutProject(currentProject);
			}
			finally
			{
				SplashScreenManager.CloseForm(false);
			}

			return true;
		}

		public static void CheckInProject()
		{
			var currentProject = PlantApplication.CurrentProject;
			if (!SettingsManager.Instance.CollaborationUtils.IsCollaborationProject()) return; //Not a cloud project
			DocumentServer documentServer = currentProject?.DocumentService;
			if (documentServer == null) return; //Not a cloud project / current project not set thus assume non-cloud project
			try
			{
				SplashScreenManager.ShowForm(typeof(WaitFormDlg), true, true);
				var splashScreenManager = SplashScreenManager.Default;
				splashScreenManager.SetWaitFormLocation();
				splashScreenManager.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
				splashScreenManager.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingIn);
				if (documentServer == null)
					return;
				documentServer.CheckInProject(currentProject, string.Empty, null);
			}
			finally
			{
				SplashScreenManager.CloseForm(false);
			}
		}

		private static void ShowProjectSetupAlreadyCheckedOutDialog(string user, string dateTime)
		{
			var header = PlantToolsResources.ProjectSetupCheckedOutDialog_Main;

			var checkedOutMessage = string.Format(PlantToolsResources.ProjectSetupCheckedOutDialog_Content, user, dateTime);
			// The leading newline leaves a blank line between the checkout details and the note
			// that imported lists are not applied.
			var importedSelectionListsMessage = Environment.NewLine + PlantToolsResources.ProjectSetupCheckedOutDialog_ImportedSelectionListsNotApplied;
			var collectedMessages = string.Join(Environment.NewLine, new List<string> { checkedOutMessage, importedSelectionListsMessage });
			GenericDialog.ShowWarning(1215, null, header, collectedMessages);
		}

		private static bool Import(Project project, List<SLValue> values, string selListName, SLImportMode importMode)
		{
			if (project == null) throw new PTException(string.Format(PlantToolsResources.ProjectPartNotAvailable, null));
			// An empty list is rejected before the picklist is looked up, so an empty file never
			// creates or clears a picklist.
			if (values.Count == 0) throw new PTException(PlantToolsResources.Msg_SL_NoValuesToImport);

			// An existing picklist is matched ignoring case. Otherwise a new one is added, with
			// the selection list name passed as both name arguments.
			var pickList = PicklistUtils.GetPicklist(project.Picklists, selListName) ?? project.Picklists.Add(selListName, selListName, false);

			if (importMode == SLImportMode.ClearAndImport)
			{
				// Items are removed one at a time from index 0 so that each item's localized value
				// and description entries go with it. Their key is "ListName-Value", for example
				// "Colors-Red".
				while (pickList.Count > 0)
				{
					//Clearing this way to remove string table descriptions
					var stringTableDescriptionType = project.GetStringTableTypeForPickListDescription();
					project.OwnerPlantProject.GetStringTableReader().RemoveLocalizedString(stringTableDescriptionType, $"{pickList.Name}-{pickList[0].Value}");

					var stringTableValueType = project.GetStringTableTypeForPickLisValue();
					project.OwnerPlantProject.GetStringTableReader().RemoveLocalizedString(stringTableValueType, $"{pickList.Name}-{pickList[0].Value}");

					pickList.Remove(pickList[0]);
				}
			}

			foreach (var valueToAdd in values)
			{
				// A value already present, ignoring case, keeps its item and only takes the new
				// description, which is also written to the description string table. A new value
				// is added with a null description turned into an empty string. A repeated input
				// value updates the item added for its first occurrence.
				var existingPicklistItem = PicklistUtils.GetPicklistItem(pickList, valueToAdd.Value);
				if (existingPicklistItem != null)
				{
					existingPicklistItem.Description = valueToAdd.Description;
					var stringTableType = project.GetStringTableTypeForPickListDescription();
					project.OwnerPlantProject.GetStringTableReader().SetLocalizedString(stringTableType, pickList.Name, valueToAdd.Value, valueToAdd.Description);
				}
				else
				{
					pickList.Add(valueToAdd.Value, valueToAdd.Description ?? string.Empty);
				}
			}

			// The project is saved before the string tables. True is returned whenever no
			// exception is thrown.
			project.Save();
			project.OwnerPlantProject.GetStringTableReader().SaveStringTables();

			return true;
		}
	}
}
