/*
 * Places graphical plant objects that have not yet been placed into the active P&ID drawing, and
 * keeps the project part's pending data changes in step with drawing events. PlaceObject checks
 * the active document and warns if the object is tied to another drawing. It checks the drawing
 * out when collaboration needs it, picks an object placer by class type and starts it. The placer
 * reports back through one of three events; each handler unhooks and disposes it and clears the
 * shared _objPlacer field, and a successful insert also refreshes the views. A drawing check-in
 * discards that drawing's cached changes, and closing a drawing accepts them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.DevExpressUtils;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;

using DevExpress.XtraSplashScreen;

using log4net;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

// ReSharper disable CheckNamespace
namespace FenroNor.PlantDataManagerPlugin.GNPO
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Project part model for the views of objects not yet placed graphically; it tracks at most
    /// one placement in progress, through _objPlacer.
    /// </summary>
    internal class GNPOProjectPartModel : BaseProjectPartModel
    {
        #region Constructor(s)
        /// <summary>
        /// Evaluated on every access, so each log call asks LogHelper for the logger again.
        /// </summary>
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// The subscription made here is removed in Dispose; without that, the DataLinksManager
        /// would keep this model reachable and its handler would still run after disposal.
        /// </summary>
        public GNPOProjectPartModel(ProjectPartManager projectPart) : base(projectPart)
        {     
            // Subscribe to events.
            _projectPart.DataLinksManager.DrawingEventOccurred +=
                OnDataLinksManager_DrawingEventOccurred;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// True from the moment PlaceObject assigns a placer until one of the three completion
        /// handlers, or the next PlaceObject call, sets the field back to null.
        /// </summary>
        public bool IsPendingInsertOperation => _objPlacer != null;
        #endregion

        #region Public methods
        /// <summary>
        /// Base cleanup runs first, then the drawing event handler added in the constructor is
        /// removed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            // Unsubscribe event(s).
            _projectPart.DataLinksManager.DrawingEventOccurred -= OnDataLinksManager_DrawingEventOccurred;
        }

        /// <summary>
        /// It initializes an ObjectPlacer class based on the type of plantObjectId object 
        /// and calls ObjectPlacer.Place method.
        /// </summary>
        /// <param name="plantObjectId">The plant object which will be placed in a P&amp;ID drawing.</param>
        internal void PlaceObject(PlantObjectId plantObjectId)
        {
            // If an ObjectPlacer instance already exists, disconnect its events and dispose it.
            if (_objPlacer != null)
            {
                // Disconnect events.
                DisconnectObjectPlacerEvents(_objPlacer);

                // Dispose the ObjectPlacer.
                _objPlacer.Dispose();
                // Starting a new placement discards any pending one, so only one placer exists at
                // a time; its events are unhooked first so it can no longer reach the handlers.
                _objPlacer = null;
            }

            // Get active document.
            var doc = Application.DocumentManager.MdiActiveDocument;

            // This check runs before any drawing lookup, so a document from outside the project's
            // P&ID part fails with a PDMException and no placer is created.
            if (!ProjectUtils.DoesDocumentBelongToCurrentProjectPnIdPart(doc))
            {
                throw new PDMException(PlantToolsResources.Msg_ActiveDocNotBelongToProject);
            }

            // Get the drawing id and guid of active document which is a Plant .dwg file.
            var drawingId = _projectPart.DataLinksManager.GetDrawingId(doc.Database);
            var drawingGuid = _projectPart.DataLinksManager.GetDrawingGuid(drawingId);

            // Warn the user if the NPO will be moved to another Plant .dwg file.
            var dwgGuidsForPlantObject = Database.GetObjectDrawingGuids(plantObjectId);
            // A null or empty list means the object is not tied to any drawing yet, so no warning
            // is needed. Example: guids {A, B} with active drawing B gives no prompt; guids {A}
            // with active drawing B asks the user.
            if (dwgGuidsForPlantObject is { Count: > 0 })
            {
                var assignedToSomeDwgGuid = false;
                foreach (var dwgGuid in dwgGuidsForPlantObject)
                {
                    if (StringUtils.AreGuidsEqual(dwgGuid, drawingGuid))
                    {
                        assignedToSomeDwgGuid = true;
                        break;
                    }
                }
                if (assignedToSomeDwgGuid == false)
                {
                    var mainInstruction = PlantToolsResources.Msg_NPOIsAssignedToAnotherDwg_MainInstruction;
                    var content0Line0 = $"{PlantToolsResources.Msg_NPOIsAssignedToAnotherDwg_Content0_Line0}";
                    var content0Line1 = $"{PlantToolsResources.Msg_NPOIsAssignedToAnotherDwg_Content0_Line1}";
                    var content0 = string.Join(Environment.NewLine, new List<string>()
                { content0Line0, content0Line1 });
                    var content = string.Join("|", new List<string>() { content0 });
                    // Answering No ends the call with _objPlacer still null; any placer that was
                    // pending before this call has already been disposed above.
                    if (GenericDialog.ShowYNQuestion(1070, mainInstruction, content) == DialogResult.No)
                    {
                        return;
                    }
                }
            }

            // Determine plantObjectId type.
            var isControlValve = Database.IsObjectOfClassType(plantObjectId, "ControlValve");
            var isActuator = Database.IsObjectOfClassType(plantObjectId, "Actuators");
            var isLine = Database.IsObjectOfClassType(plantObjectId, "Lines");
            var isPipeLineGroup = Database.IsObjectOfClassType(plantObjectId, "PipeLineGroup");
            var isSignalLineGroup = Database.IsObjectOfClassType(plantObjectId, "SignalLineGroup");

            // Get drawing file name from drawing guid.
            string dwgPath = default;
            // The drawing name returned here is used only for the check-out dialog shown when
            // another user holds the drawing.
            var dwgName = Database.ACPDatabase.GetDrawingName(drawingGuid, out dwgPath);
            // Check-out happens after the user has confirmed and before any placer is built. A
            // false result, meaning another user holds the drawing, ends the operation after that
            // user has been told.
            if (!CheckOutIfRequired(drawingGuid, dwgName))
            {
                return;
            }
            // A control valve can only be placed together with an owned actuator that is also not
            // yet placed graphically; the first such owned object is used. If there is none, the
            // call throws, although the drawing may already have been checked out above.
            if (isControlValve)
            {
                // Get attached actuator.
                var ownedObjIds = Database.ACPDatabase.GetOwnedObjects(plantObjectId, false);
                var actuatorPlantObjId = PlantObjectId.Null;
                if (ownedObjIds != null)
                {
                    foreach (var itemPlantObjId in ownedObjIds)
                    {
                        if (itemPlantObjId.IsGraphicalNotPlaced &&
                            Database.IsObjectOfClassType(itemPlantObjId, "Actuators"))
                        {
                            actuatorPlantObjId = itemPlantObjId;
                            break;
                        }
                    }
                }
                if (actuatorPlantObjId.IsNull)
                {
                    throw new PDMException(PlantToolsResources.Msg_ControlValveHasNoActuatorAttached);
                }
                // The valve id is passed before the actuator id; the actuator branch builds the
                // same placer type in the same order, so choosing either object places the pair.
                _objPlacer = new ObjectPlacerGraphicalObjectControlValve(_projectPart.Project, Database,
                    doc, drawingGuid, plantObjectId,
                    actuatorPlantObjId);
            }
            else if (isActuator)
            {
                // Get owner ControlValve plant object id, if there is any.
                var ownerObjIds = Database.ACPDatabase.GetOwners(plantObjectId, "ControlValve");
                var controlValvePlantObjId = PlantObjectId.Null;
                if (ownerObjIds != null)
                {
                    foreach (var itemPlantObjId in ownerObjIds)
                    {
                        if (itemPlantObjId.IsGraphicalNotPlaced)
                        {
                            controlValvePlantObjId = itemPlantObjId;
                            break;
                        }
                    }
                }
                if (controlValvePlantObjId.IsNull)
                {
                    throw new PDMException(PlantToolsResources.Msg_ActuatorHasNoOwnerControlValve);
                }

                // The user is only informed, with no chance to cancel, before the owner valve is
                // placed along with the actuator.
                GenericDialog.ShowInfo(1071,                        
                    PlantToolsResources.Info, PlantToolsResources.Msg_ActuatorWillBePlacedWithTheOwnerControlValve);

                _objPlacer = new ObjectPlacerGraphicalObjectControlValve(_projectPart.Project, Database,
                    doc, drawingGuid, controlValvePlantObjId,
                    plantObjectId);
            }
            else if (isLine)
            {
                // Inside Lines, "PipeLines" marks a pipe line and anything else is handled as a
                // signal line. Only the first owning group is used; with no owner, the Null id is
                // passed to the placer.
                var isSingleLine = Database.IsObjectOfClassType(plantObjectId, "PipeLines");
                var owningLinesPlantObjectId = PlantObjectId.Null;
                if (isSingleLine)
                {
                    var owningPipeLineGroupIds = Database.ACPDatabase.GetOwners(plantObjectId,
                        "PipeLineGroup");
                    if (owningPipeLineGroupIds != null && owningPipeLineGroupIds.Count > 0)
                    {
                        owningLinesPlantObjectId = owningPipeLineGroupIds[0];
                    }
                }               
                else //signalLines
                {
                    var owningSignalLineGroupIds = Database.ACPDatabase.GetOwners(plantObjectId,
                        "SignalLineGroup");
                    if (owningSignalLineGroupIds != null && owningSignalLineGroupIds.Count > 0)
                    {
                        owningLinesPlantObjectId = owningSignalLineGroupIds[0];
                    }
                }
                _objPlacer = new ObjectPlacerLine(_projectPart.Project, Database,
                    doc, drawingGuid, plantObjectId, owningLinesPlantObjectId);
            }
            else if (isSignalLineGroup)
            {
                // Line groups themselves are rejected; only their individual lines can be placed.
                throw new PDMException(PlantToolsResources.Msg_SignalLineGroupCannotBePlaced);
            }
            else if (isPipeLineGroup)
            {
                throw new PDMException(PlantToolsResources.Msg_PipeLineGroupCannotBePlaced);
            }
            else
            {
                // Any other class is placed as a single graphical object, with no owner or owned
                // object.
                _objPlacer = new ObjectPlacerGraphicalObject(_projectPart.Project, Database,
                    doc, drawingGuid, plantObjectId);
            }
            // Connect events
            _objPlacer.InsertCancelled += OnObjPlacer_InsertCancelled;
            _objPlacer.InsertFailed    += OnObjPlacer_InsertFailed;
            _objPlacer.InsertSucceeded += OnObjPlacer_InsertSucceeded;

            _objPlacer.Place();
        }

        /// <summary>
        /// Reports false, rather than throwing, when the project part, its Database or the
        /// ACPDatabase is null.
        /// </summary>
        internal bool HasUnsavedChanges()
        {
            var retVal = false;

            if (_projectPart is { Database.ACPDatabase: not null })
            {
                retVal = _projectPart.Database.ACPDatabase.HasChanges;
            }

            return retVal;
        }

        /// <summary>
        /// Commits every pending change in ACPDatabase at once, unlike the per-drawing accept done
        /// on drawing close. Only ACPDatabase is null-checked, so _projectPart and its Database
        /// must exist.
        /// </summary>
        internal void SaveChanges()
        {
            if (_projectPart.Database.ACPDatabase != null)
            {
                _projectPart.Database.ACPDatabase.AcceptChanges();
            }
        }

        /// <summary>
        /// Discards all pending changes, not only those of one drawing as on check-in; a null
        /// ACPDatabase makes this a no-op.
        /// </summary>
        internal void RejectChanges()
        {
            if (_projectPart.Database.ACPDatabase != null)
            {
                _projectPart.Database.ACPDatabase.RejectChanges();
            }
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Builds the project-wide view first, then the active-drawing view, both filtered to
        /// objects not yet placed graphically. A failure in either constructor is logged and
        /// rethrown, so no partial list is returned.
        /// </summary>
        protected override List<ViewHandler> CreateDataViews()
        {
            var retVal = new List<ViewHandler>();

            try
            {
                // Initialization of project view data.
                ViewHandler dv = new ProjectViewHandler(_projectPart, null, DataViewObjectType.GraphicalNotPlaced);
                retVal.Add(dv);
                
                // Initialization of drawing view data.
                dv = new DrawingViewHandler(_projectPart, null, DataViewObjectType.GraphicalNotPlaced);
                retVal.Add(dv);

                return retVal;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region Static methods
        /// <summary>
        /// Returns true when collaboration is off, the project is not a collaboration project, the
        /// file is already checked out to this user, or the check-out succeeds. It returns false
        /// only when another user is reported as holding the drawing. If no holder is reported, it
        /// still returns true.
        /// </summary>
        public static bool CheckOutIfRequired(string dwgGuid, string dwgName)
        {
            var canCheckOut = true;
            try
            {
                // If collaboration is disabled ---> Nothing to do.
                var collaborationUtilities = SettingsManager.Instance.CollaborationUtils;
                if (collaborationUtilities == null)
                {
                    return canCheckOut;
                }
                // If current project is a non-collaboration one ---> Nothing to do.
                if (!collaborationUtilities.IsCollaborationProject())
                {
                    return canCheckOut;
                }

                // Show please wait message window.
                SplashScreenManager.ShowForm(null, typeof(WaitFormDlg),
                    true, true);
                // The wait form is shown before any collaboration call. The inner finally closes
                // it on every path, including early returns and exceptions, so it is gone before
                // the cannot-check-out dialog appears.
                var splashScreenManager = SplashScreenManager.Default;
                splashScreenManager.SetWaitFormLocation();
                splashScreenManager.SetWaitFormCaption(
                    PlantToolsResources.WaitForm_PleaseWait);
                splashScreenManager.SetWaitFormDescription(
                    PlantToolsResources.PlantCloud_Msg_CheckingOut);

                string checkedOutUser;
                try
                {
                    // Is dwg file already checked-out to current user? Yes ---> Return 'true' and get out.
                    if (collaborationUtilities.IsFileCheckedOutByMe(dwgGuid))
                    {
                        return canCheckOut;
                    }
                    // Is dwg file available for check-out? Yes ---> Check it out and return 'true'. No ---> Get into the 'if' block.
                    if (collaborationUtilities.AvailableForCheckOut(dwgGuid))
                    {
                        collaborationUtilities.CheckOut(dwgGuid, string.Empty); // Version parameter will be ignored.
                        
                        // Also check-out the associated .pcache file, if it is available.
                        var npoPCacheFileGuid = NPODrawing.GetNPOPCacheFileName(dwgGuid);
                        if (collaborationUtilities.AvailableForCheckOut(npoPCacheFileGuid)) // It can be already checked-out because of docked drawings.
                        {
                            collaborationUtilities.CheckOut(npoPCacheFileGuid, string.Empty); // Version parameter will be ignored.
                        }

                        // Return 'true' to continue with the caller operation.
                        return canCheckOut;
                    }
                    // At this point dwg file either checked-out to someone else or no permission to check-out.
                    checkedOutUser = collaborationUtilities.GetCheckedOutByUser(dwgGuid);
                }
                finally
                {
                    // Close please wait dialog.
                    SplashScreenManager.CloseForm();
                }

                // A null holder, for example when check-out is refused for another reason, skips
                // the dialog and leaves canCheckOut true.
                if (checkedOutUser != null)
                {
                    // Inform the user about that dwg is checked-out to someone else.
                    collaborationUtilities.ShowCannotCheckOutDialogNPO(dwgName, checkedOutUser);
                    canCheckOut = false;
                }

                return canCheckOut;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// The null test uses the argument, but the handlers are removed from _objPlacer. Every
        /// caller passes _objPlacer, so both refer to the same object.
        /// </summary>
        private void DisconnectObjectPlacerEvents(IObjectPlacer placer)
        {
            if (placer != null)
            {
                _objPlacer.InsertCancelled -= OnObjPlacer_InsertCancelled;
                _objPlacer.InsertFailed    -= OnObjPlacer_InsertFailed;
                _objPlacer.InsertSucceeded -= OnObjPlacer_InsertSucceeded;
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Only check-in and close events are acted on; other drawing event types pass through. Any
        /// exception is logged and rethrown to the DataLinksManager that raised the event.
        /// </summary>
        private void OnDataLinksManager_DrawingEventOccurred(object sender, DrawingEventArgs e)
        {
            try
            {
                // On check-in, discard the cached changes of the drawing and refresh the views.
                if (e.Type == DrawingEventType.DrawingCheckIn)
                {
                    // The event carries a numeric drawing id, so it is mapped to the guid that
                    // ACPDatabase uses to scope its changes to one drawing.
                    var drawingGuid = _projectPart.DataLinksManager.GetDrawingGuid(e.DwgId);
                    _projectPart.Database.ACPDatabase.RejectChanges(drawingGuid);

                    // Views are refreshed after the rollback so they no longer show the discarded
                    // changes.
                    RefreshDataViews(raiseChangeEvent: true);
                }
                // Accept changes only when the drawing is closed.
                else if (e.Type == DrawingEventType.DrawingClose)
                {
                    var drawingGuid = _projectPart.DataLinksManager.GetDrawingGuid(e.DwgId);
                    _projectPart.Database.ACPDatabase.AcceptChanges(drawingGuid);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// The sender check ignores late events from a placer that is no longer current. Views are
        /// refreshed before teardown so they reflect the newly placed object.
        /// </summary>
        private void OnObjPlacer_InsertSucceeded(object sender, EventArgs e)
        {
            try
            {
                if (sender == _objPlacer)
                {
                    RefreshDataViews(raiseChangeEvent: true);

                    // Disconnect events.
                    DisconnectObjectPlacerEvents(_objPlacer);

                    // Dispose the ObjectPlacer.
                    _objPlacer.Dispose();
                    // Clearing the field makes IsPendingInsertOperation false again.
                    _objPlacer = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Same teardown as on success, but without refreshing the views.
        /// </summary>
        private void OnObjPlacer_InsertFailed(object sender, EventArgs e)
        {
            try
            {
                if (sender == _objPlacer)
                {
                    // Disconnect events.
                    DisconnectObjectPlacerEvents(_objPlacer);

                    // Dispose the ObjectPlacer.
                    _objPlacer.Dispose();
                    _objPlacer = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Same teardown as on failure; a cancelled insert also leaves the views unrefreshed.
        /// </summary>
        private void OnObjPlacer_InsertCancelled(object sender, EventArgs e)
        {
            try
            {
                if (sender == _objPlacer)
                {
                    // Disconnect events.
                    DisconnectObjectPlacerEvents(_objPlacer);

                    // Dispose the ObjectPlacer.
                    _objPlacer.Dispose();
                    _objPlacer = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// The current placement in progress, or null when none is pending; created by PlaceObject
        /// and disposed by the completion handlers or by the next PlaceObject call.
        /// </summary>
        private IObjectPlacer _objPlacer;
        #endregion
    }
}
