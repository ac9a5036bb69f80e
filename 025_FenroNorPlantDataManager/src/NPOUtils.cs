/*
 * Static helpers that add NPO objects to the project database through ChangesManager, either on a
 * drawing or owned by another object. AddNPO first works out the target drawing from the current
 * data view and drawing selection. AddOwnedNPO instead uses the drawing the owner is on. Both then
 * call CheckOutIfRequired, which in a collaboration project checks out the drawing and its NPO
 * cache file before anything is written. Control-valve classes also need a body and an actuator
 * class from a selection dialog, and after creation a tag dialog may open for each new object; a
 * cancelled or refused step returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using log4net;
using DevExpress.XtraEditors;
using FenroNor.DevExpressUtils;
using DevExpress.XtraSplashScreen;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantToolsCommon.Extensions;

namespace FenroNor.PlantDataManager
{
	internal static class NPOUtils
	{
		private static ILog Log
		{
			get
			{
				return PlantToolLogger.LogHelper.Log();
			}
		}
		#region public methods
		/// <summary>
		/// Shows the body/actuator selection dialog, built from the database's root class
		/// definition, the project standard and the P&amp;ID symbol images. Any result other than
		/// OK returns false and leaves both outputs null.
		/// </summary>
		internal static bool SelectBodyActuatorClass(ProjectPartManager prjPartMng,
			out IClassDefinition bodyClass, out IClassDefinition actuatorClass)
		{

			bodyClass = null;
			actuatorClass = null;

			using BodyActuatorSelectionForm bodyActSelFrm = new BodyActuatorSelectionForm(
				prjPartMng.Database.GetRootClassDefiniton(false), prjPartMng.ProjectPart.ProjectStandard
				, prjPartMng.Database.PIDSymbolImages);

			if (bodyActSelFrm.ShowDialog() != DialogResult.OK)
				return false;

			bodyClass = bodyActSelFrm.SelectedBodyClass;
			actuatorClass = bodyActSelFrm.SelectedActuatorClass;
			return true;
		}

		internal static void LaunchAddNPODialog(ProjectPartManager prjPartMng, PlantObjectId ownerId, bool addGraphicalObject)
		{
			using AddNotPlacedObjectForm newForm = new AddNotPlacedObjectForm(prjPartMng, ownerId, addGraphicalObject);
			newForm.ShowDialog();
		}

		/// <summary>
		/// Decides which drawing new NPOs go to. In project scope, or in drawing scope with more
		/// than one selected drawing, NPOAddDrawingSelector asks the user, and Cancel returns
		/// false. In drawing scope, no selection throws PDMException, and exactly one selection
		/// sets only dwgGuid while dwgName stays null. Every other case returns true with both
		/// outputs null.
		/// </summary>
		internal static bool EstablishNewNPODrawing(ProjectPartManager prjPartMng, out string dwgGuid, out string dwgName)
		{
			dwgGuid = null;
			dwgName = null;

            // The as-cast gives null for views that are not a ViewHandler; the property patterns
            // below are then false, so such views reach the final return.
            var dataView = prjPartMng.CurrentDataView as ViewHandler;
            if (dataView is { IsProjectScope: true } ||
                dataView is { IsDrawingScope: true } && prjPartMng.SelectedDrawings.Count > 1)
			{
				// Ask for drawing.
				using (var drawingSelector = new NPOAddDrawingSelector(prjPartMng))
				{
					// Only Cancel aborts; any other dialog result reads the selected drawing.
					if (drawingSelector.ShowDialog() == DialogResult.Cancel)
						return false;
					else
					{
						dwgGuid = drawingSelector.SelectedDrawing.Id;
                        dwgName = drawingSelector.SelectedDrawing.DrawingName;
						return true;
					}
				}

			}
			else if (dataView is { IsDrawingScope: true })
			{
				if (prjPartMng.SelectedDrawings.Count == 0)
					throw new PDMException(PlantToolsResources.Msg_NPO_SelectDrawing);

				if (prjPartMng.SelectedDrawings.Count == 1)
				{
					dwgGuid = prjPartMng.SelectedDrawings[0].Id;
				}
			}



			return true;
		}

		/// <summary>
		/// Used when no drawing is known yet. The drawing is resolved and, if collaboration needs
		/// it, checked out before the overload that writes the objects runs. A failure at either
		/// step returns the empty list.
		/// </summary>
		internal static List<PlantObjectId> AddNPO(ProjectPartManager prjPartMng
			, bool addGraphicalObject, IClassDefinition clsDef, decimal count)
		{

			List<PlantObjectId> objIds = new List<PlantObjectId>();

			string dwgGuid, dwgName;
			if (!NPOUtils.EstablishNewNPODrawing(prjPartMng, out dwgGuid, out dwgName))
				return objIds;

			if (CheckOutIfRequired(dwgGuid, dwgName))
				objIds = AddNPO(prjPartMng, addGraphicalObject, clsDef, count, dwgGuid);
			return objIds;
		}

        /// <summary>
        /// Writes count new objects of clsDef through ChangesManager.AddNPO_Xml under the current
        /// user, and does no check-out itself. A missing ACP database or class returns an empty
        /// list, as does cancelling the body/actuator dialog for a control-valve class. dwgGuid may
        /// be null when the view supplied none.
        /// </summary>
        internal static List<PlantObjectId> AddNPO(ProjectPartManager prjPartMng
            , bool addGraphicalObject, IClassDefinition clsDef, decimal count, string dwgGuid)
        {
            List<PlantObjectId> objIds = new List<PlantObjectId>();

            if (prjPartMng.Database.ACPDatabase == null || clsDef == null)
                return objIds;
          
           

            IClassDefinition bodyClass = null;
            IClassDefinition actuatorClass = null;

            if (clsDef.IsControlValveClass())
            {
                if (!SelectBodyActuatorClass(prjPartMng, out bodyClass, out actuatorClass))
                    return objIds;
            }


            objIds = prjPartMng.ChangesManager.AddNPO_Xml(clsDef, bodyClass, actuatorClass,
                dwgGuid, addGraphicalObject, User.CurrentUser, count);

            // Runs after the write, so it works on the ids that were just created.
            OpenAssignTagDialogIfNeeded(prjPartMng, clsDef, objIds);

            return objIds;
        }

        /// <summary>
        /// Creates objects owned by ownerId. The relationship check runs first and throws
        /// PDMException with both class display names when the owner's class cannot be related to
        /// clsDef, so no dialog opens in that case. The drawing is the one the owner is on, so no
        /// drawing is asked for. If check-out is refused, nothing is written and the tag dialog is
        /// skipped.
        /// </summary>
        internal static List<PlantObjectId> AddOwnedNPO(ProjectPartManager prjPartMng
            , bool addGraphicalObject, IClassDefinition clsDef, PlantObjectId ownerId, decimal count)
        {

            List<PlantObjectId> objIds = new List<PlantObjectId>();

            IACPDatabase db = prjPartMng.Database.ACPDatabase;
            if (db == null || clsDef == null)
                return objIds;

            string ownerClassName = prjPartMng.Database.GetObjectClassName(ownerId);
            if (!db.CanRelateObjects(ownerClassName, clsDef.Name))
            {
                string ownerClassDisName = prjPartMng.Database.GetClassDefinition(ownerClassName).LocalizedDisplayName;
                throw new PDMException(
                    string.Format(PlantToolsResources.Msg_NPO_FailedToCreateObjects_NoRelationshipTypeBetweenClasses,
                    ownerClassDisName, clsDef.LocalizedDisplayName));
            }


            IClassDefinition bodyClass = null;
            IClassDefinition actuatorClass = null;

            if (clsDef.IsControlValveClass())
            {
                if (!SelectBodyActuatorClass(prjPartMng, out bodyClass, out actuatorClass))
                    return objIds;
            }



            string dwgGuid = prjPartMng.Database.ACPDatabase.GetObjectDrawingGuid(ownerId);
            string dwgName = prjPartMng.Database.ACPDatabase.GetDrawingName(dwgGuid, out _);

            if (CheckOutIfRequired(dwgGuid, dwgName))
                objIds = prjPartMng.ChangesManager.AddOwnedNPO_Xml(
                    ownerId, clsDef, bodyClass, actuatorClass,
                    addGraphicalObject, User.CurrentUser, count);
            else
                return objIds;


            OpenAssignTagDialogIfNeeded(prjPartMng, clsDef, objIds);

            return objIds;
        }

        /// <summary>
        /// Returns whether the drawing may be changed now. It returns true at once, with no
        /// cache-file handling, when there are no collaboration utilities, when this is not a
        /// collaboration project, or when dwgGuid is already in CheckedOutFiles. Otherwise it tries
        /// to check the drawing out behind a wait form. On success the check-out is marked for
        /// undo, and the drawing's NPO cache file, if it exists on the server, goes through the
        /// same three-way test. A refusal at either step shows a dialog and returns false.
        /// </summary>
        public static bool CheckOutIfRequired(string dwgGuid, string dwgName)
		{
			var ret = false;

			var fileUtils = SettingsManager.Instance.CollaborationUtils;
			if (fileUtils == null)
			{
				ret = true;
			}
			else if (!fileUtils.IsCollaborationProject())
			{
				ret = true;
			}
			else if (fileUtils.CheckedOutFiles.Contains(dwgGuid))
			{
				ret = true;
			}
			else
			{
				// The wait form is shown before any server call; the finally block closes it
				// whichever branch ran.
				SplashScreenManager.ShowForm(null, typeof(WaitFormDlg), true, true, ParentFormState.Unlocked);
				SplashScreenManager splashScreenMgr = SplashScreenManager.Default;
				splashScreenMgr.SetWaitFormLocation();
				splashScreenMgr.SetWaitFormCaption(PlantToolsResources.WaitForm_PleaseWait);
				splashScreenMgr.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
				// The console is closed in finally only when this call returned true.
				var consoleWasStarted = ProjectManager.CheckConsoleStarted();
				try
				{
					// A drawing reported as checked out by the current user here, though not
					// listed in CheckedOutFiles, gets the same-user dialog and false.
					if (fileUtils.IsFileCheckedOutByMe(dwgGuid))
					{
						// Closes the wait form before the message dialog appears; the CloseForm in
						// finally still runs afterwards.
						SplashScreenManager.CloseForm(false);
						fileUtils.ShowCannotCheckOutDialogNPOSameUser(dwgName);
						ret = false;
					}
					else if (fileUtils.AvailableForCheckOut(dwgGuid))
					{
						fileUtils.CheckOut(dwgGuid, "");
						Log.Info($"File <{dwgName}> Checked out");
						ret = true;
					}
					else
					{
						var loggedUserCheckOut = fileUtils.GetCheckedOutByUser(dwgGuid);

						fileUtils.ShowCannotCheckOutDialogNPO(dwgName, loggedUserCheckOut);
						ret = false;
					}

					if (ret)
					{
						//se la checkout non e` una checkout cancellabile la rendo cancellabile
						fileUtils.MarkForUndoCheckOut(dwgGuid);

						// The cache file is checked out together with its drawing. A drawing
						// check-out that already succeeded stays in place even if this second step
						// returns false.
						var pnpidCacheFileGuid = FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO.NPODrawing.GetNPOPCacheFileName(dwgGuid);
						if (fileUtils.FileExistsOnServer(pnpidCacheFileGuid))
						{
							if (fileUtils.IsFileCheckedOutByMe(pnpidCacheFileGuid))
							{
								SplashScreenManager.CloseForm(false);
								fileUtils.ShowCannotCheckOutDialogNPOSameUser(pnpidCacheFileGuid);
								ret = false;
							}
							else if (fileUtils.AvailableForCheckOut(pnpidCacheFileGuid))
							{
								fileUtils.CheckOut(pnpidCacheFileGuid, "");
								Log.Info($"File <{pnpidCacheFileGuid}> (for drawing <{dwgName}>) Checked out");
								ret = true;
							}
							else
							{
								var loggedUserCheckOut = fileUtils.GetCheckedOutByUser(pnpidCacheFileGuid);

								fileUtils.ShowCannotCheckOutDialogNPOXml(dwgName, loggedUserCheckOut);
								ret = false;
							}
						}
					}
				}
				finally
				{
					// Runs on every way out of the try block, including exceptions from the
					// check-out calls.
					if (consoleWasStarted) ProjectManager.CloseConsole();

					SplashScreenManager.CloseForm(false);
				}

				
			}

			return ret;
		}
		/// <summary>
		/// se richiesto dall'utente apre il dialogo dei tag
		/// </summary>
		/// <param name="objIds"></param>
		private static void OpenAssignTagDialogIfNeeded(ProjectPartManager prjPartMng, IClassDefinition clsDef
			, List<PlantObjectId> objIds)
		{
			var prjMng = Manager.Instance;

			// All three must hold: the user setting is on, the class has a Tag property, and the
			// class has a tag format. One dialog opens per new object, in list order, so an empty
			// list opens none.
			if ((prjMng.Settings.OthersSettings.OpenAssignTagDialogOnNPOCreation) &&
				(clsDef.HasProperty("Tag", false)) && prjPartMng.Database.GetClassTagFormat(clsDef) != null)
			{
				foreach (var plantObjectId in objIds)
				{
					TagUIUtils.LaunchTagDialog(prjPartMng, plantObjectId);
				}
			}
		}
		#endregion
	}
}
