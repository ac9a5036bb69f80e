/*
 * Lets a user place a plant object from the project's data into the active P&ID drawing, and keeps
 * the plant database in step with drawing close and save events. PlaceObject checks the active
 * document and the object's drawing assignments, then picks a placer by the object's class type.
 * It subscribes to the placer's three completion events and starts it. Whichever completion
 * handler fires for the current placer releases it, which ends the pending insert. The constructor
 * hooks the data links drawing events and Dispose unhooks them, while the change methods and
 * CreateDataViews forward to the database and supply the project and drawing views.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Specialized;

using Autodesk.AutoCAD.ApplicationServices.Core;

using FenroNor.PlantDataManagerCommon;

using FenroNor.AcPlant.Project;

using FenroNor.ElriTor;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;




namespace FenroNor.PlantDataManagerPlugin.GNPO
{
    /// <summary>
    /// Concrete implementation of IProjectPartModel
    /// See IProjectPartModel
    /// </summary>
    internal class GNPOProjectPartModel : BaseProjectPartModel
    {
        #region Attributes

        /// <summary>
        /// Placer for the insert in progress, or null when none is pending. PlaceObject sets it,
        /// and the three insert handlers clear it.
        /// </summary>
        private IObjectPlacer _objPlacer;

        #endregion // Attributes

        #region Properties

        /// <summary>
        /// Fetched from the helper on every access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log
        {
            get
            {
                return PlantToolLogger.LogHelper.Log();
            }
        }

        #endregion // Properties

        #region Constructors

        public GNPOProjectPartModel(ProjectPartManager projectPart)
            : base(projectPart)
        {
            // Dispose removes this handler with a new delegate for the same method and instance;
            // delegate equality compares target and method, so that removal matches this
            // subscription.
            _projectPart.DataLinksManager.DrawingEventOccurred += new Autodesk.ProcessPower.DataLinks.DrawingEventHandler(OnDataLinksManager_DrawingEventOccurred);
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// True from the moment PlaceObject creates a placer until one of the insert handlers
        /// releases it.
        /// </summary>
        public bool IsPendingInsertOperation
        {
            get
            {
                return _objPlacer != null;
            }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// See IProjectPartModel
        /// </summary>        
        public override void Dispose()
        {
            base.Dispose();

            _projectPart.DataLinksManager.DrawingEventOccurred -= new Autodesk.ProcessPower.DataLinks.DrawingEventHandler(OnDataLinksManager_DrawingEventOccurred);
        }

        internal void PlaceObject(PlantObjectId plantObjectId)
        {
            // Any earlier unfinished placement is dropped first, with its handlers detached before
            // disposal so it can no longer reach this model. Because the field is now null, a
            // throw or a No answer below leaves no insert pending.
            if (_objPlacer != null)
            {
                DisconnectObjectPlacerEvents(_objPlacer);
                _objPlacer.Dispose();
                _objPlacer = null;
            }

            // This Database belongs to Project Setup
            Autodesk.AutoCAD.ApplicationServices.Document activeDoc = Application.DocumentManager.MdiActiveDocument;
            // Throws PDMException when the active document is not part of the current project's
            // P&ID part.
            if (!ProjectUtils.DoesDocumentBelongToCurrentProjectPnIdPart(activeDoc))
            {
                throw new PDMException(PlantToolResources.Resources.PlantToolsResources.Msg_ActiveDocNotBelongToProject);
            }

            // Get drawing guid
            int activeDrawingId = _projectPart.DataLinksManager.GetDrawingId(activeDoc.Database);
            // Maps the active database to its drawing guid, which is matched against the object's
            // assignments below and passed to the placer.
            string activeDrawingGuid = _projectPart.DataLinksManager.GetDrawingGuid(activeDrawingId);

            // Drawings the object is already assigned to; a null or empty collection means
            // unassigned, and no question is asked.
            StringCollection dwgGuids = Database.GetObjectDrawingGuids(plantObjectId);
            if (dwgGuids != null && dwgGuids.Count > 0)
            {
                bool isloadedInArea = false;
                foreach (string guid in dwgGuids)
                {
                    if (StringUtils.AreGuidsEqual(guid, activeDrawingGuid))
                    {
                        isloadedInArea = true;
                        break;
                    }
                }

                // The object is assigned elsewhere but not to the active drawing, so the user
                // confirms. Answering No returns without creating a placer.
                if (!isloadedInArea)
                {
                    string info = PlantToolResources.Resources.PlantToolsResources.Msg_NPOIsAssignedToAnotherDwg_MainInstruction;
                    string line1 = PlantToolResources.Resources.PlantToolsResources.Msg_NPOIsAssignedToAnotherDwg_Content0_Line0;
                    string line2 = PlantToolResources.Resources.PlantToolsResources.Msg_NPOIsAssignedToAnotherDwg_Content0_Line1;

                    string infoLine1 = string.Join(Environment.NewLine, new List<string>() { line1, line2 });
                    // Joining a one-element list leaves infoLine1 unchanged, so with line1 "A" and
                    // line2 "B" the content is "A", a newline, then "B".
                    string content = string.Join("|", new List<string>() { infoLine1 });                    

                    if (GenericDialog.ShowYNQuestion(1070, info, content) == System.Windows.Forms.DialogResult.No)
                    {
                        return;
                    }
                }
            }

            // All type checks run up front, and the if/else order below decides precedence:
            // control valve, actuator, line, signal line group, pipe line group, then everything
            // else.
            bool isControlValve = Database.IsObjectOfClassType(plantObjectId, "ControlValve");
            bool isActuator = Database.IsObjectOfClassType(plantObjectId, "Actuators");
            bool isLine = Database.IsObjectOfClassType(plantObjectId, "Lines");
            bool isPipeLineGroup = Database.IsObjectOfClassType(plantObjectId, "PipeLineGroup");
            bool isSignalLineGroup = Database.IsObjectOfClassType(plantObjectId, "SignalLineGroup");
            
            if (isControlValve)
            {
                // A control valve is placed together with the first owned object that is an
                // actuator and is not yet placed graphically.
                List<PlantObjectId> aids = Database.ACPDatabase.GetOwnedObjects(plantObjectId, false);
                PlantObjectId actuator = PlantObjectId.Null;
                if (aids != null)
                {
                    foreach (PlantObjectId aid in aids)
                    {
                        if (aid.IsGraphicalNotPlaced && Database.IsObjectOfClassType(aid, "Actuators"))
                        {
                            actuator = aid;
                            break;
                        }
                    }
                }

                // Thrown when the list is null or holds no such actuator; no placer is created.
                if (actuator.IsNull)
                {
                    throw new PDMException(PlantToolResources.Resources.PlantToolsResources.Msg_ControlValveHasNoActuatorAttached);
                }

                _objPlacer = new ObjectPlacerGraphicalObjectControlValve(_projectPart.Project, Database, activeDoc, activeDrawingGuid, plantObjectId, actuator);
            }
            else if (isActuator)
            {
                // For an actuator, the first owning control valve that is not yet placed is used.
                // The same placer is then built in valve-then-actuator order, so both entry points
                // place the same pair.
                List<PlantObjectId> aid = Database.ACPDatabase.GetOwners(plantObjectId, "ControlValve");
                PlantObjectId controlValve = PlantObjectId.Null;
                if (aid != null)
                {
                    foreach (PlantObjectId id in aid)
                    {
                        if (id.IsGraphicalNotPlaced)
                        {
                            controlValve = id;
                            break;
                        }
                    }
                }

                if (controlValve.IsNull)
                {
                    throw new PDMException(PlantToolResources.Resources.PlantToolsResources.Msg_ActuatorHasNoOwnerControlValve);
                }

                string info = PlantToolResources.Resources.PlantToolsResources.Info;
                string dialogContent = PlantToolResources.Resources.PlantToolsResources.Msg_ActuatorWillBePlacedWithTheOwnerControlValve;
                // The informational dialog appears before the placer starts.
                GenericDialog.ShowInfo(1071, info, dialogContent);


                _objPlacer = new ObjectPlacerGraphicalObjectControlValve(_projectPart.Project, Database, activeDoc, activeDrawingGuid, controlValve, plantObjectId);
            }
            else if (isLine)
            {
                // A pipe line takes its first PipeLineGroup owner; any other line takes its first
                // SignalLineGroup owner. Without an owner, PlantObjectId.Null is passed to the
                // placer.
                bool isPipeLine = Database.IsObjectOfClassType(plantObjectId, "PipeLines");
                PlantObjectId owner = PlantObjectId.Null;
                if (isPipeLine)
                {
                    List<PlantObjectId> aid = Database.ACPDatabase.GetOwners(plantObjectId, "PipeLineGroup");
                    if (aid != null && aid.Count > 0)
                    {
                        owner = aid[0];
                    }
                }
                else
                {
                    List<PlantObjectId> aid = Database.ACPDatabase.GetOwners(plantObjectId, "SignalLineGroup");
                    if (aid != null && aid.Count > 0)
                    {
                        owner = aid[0];
                    }
                }

                _objPlacer = new ObjectPlacerLine(_projectPart.Project, Database, activeDoc, activeDrawingGuid, plantObjectId, owner);
            }
            else if (isSignalLineGroup)
            {
                // Groups cannot be placed themselves and throw, leaving no placer.
                throw new PDMException(PlantToolResources.Resources.PlantToolsResources.Msg_SignalLineGroupCannotBePlaced);
            }
            else if (isPipeLineGroup)
            {
                throw new PDMException(PlantToolResources.Resources.PlantToolsResources.Msg_PipeLineGroupCannotBePlaced);
            }
            else
            {
                // Instrument or ElectricalComponent
                _objPlacer = new ObjectPlacerGraphicalObject(_projectPart.Project, Database, activeDoc, activeDrawingGuid, plantObjectId);
            }

            // Handlers are attached before Place, so a completion raised during Place is still
            // handled.
            _objPlacer.InsertCancelled += new EventHandler(OnObjPlacer_InsertCancelled);
            _objPlacer.InsertFailed += new EventHandler(OnObjPlacer_InsertFailed);
            _objPlacer.InsertSucceeded += new EventHandler(OnObjPlacer_InsertSucceeded);

            // Starts the insertion; the outcome arrives through one of the three events above.
            _objPlacer.Place();
        }

        internal bool HasUnsavedChanges()
        {
            bool result = false;

            // Each link of the chain is checked, so a missing part, database or ACPDatabase
            // reports false instead of throwing.
            if (_projectPart != null && _projectPart.Database != null && _projectPart.Database.ACPDatabase != null)
            {
                result = _projectPart.Database.ACPDatabase.HasChanges;
            }

            return result;
        }

        internal void SaveChanges()
        {
            // Unlike HasUnsavedChanges, only ACPDatabase is checked here; _projectPart and its
            // Database are used without a null check.
            if (_projectPart.Database.ACPDatabase != null)
            {
                _projectPart.Database.ACPDatabase.AcceptChanges();
            }
        }

        internal void RejectChanges()
        {
            // Same guarding as SaveChanges, but discards the pending changes instead of accepting
            // them.
            if (_projectPart.Database.ACPDatabase != null)
            {
                _projectPart.Database.ACPDatabase.RejectChanges();
            }
        }

        /// <summary>
        /// See BaseProjecParttModel
        /// </summary>
        /// <returns></returns>
        protected override List<ViewHandler> CreateDataViews()
        {
            // Builds a project view and then a drawing view, both for the NPD object type. On any
            // exception the partial list is dropped, and the error is logged and rethrown to the
            // caller.
            List<ViewHandler> dataViews = new List<ViewHandler>();

            try
            {
                // The Project View
                ViewHandler viewHandler = new ProjectViewHandler(this._projectPart, null, DataViewObjectType.NPD);
                dataViews.Add(viewHandler);

                // The Drawing View
                viewHandler = new DrawingViewHandler(this._projectPart, null, DataViewObjectType.NPD);
                dataViews.Add(viewHandler);

                return dataViews;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Every caller passes the current _objPlacer; this removes the three handlers PlaceObject
        /// attached.
        /// </summary>
        private void DisconnectObjectPlacerEvents(IObjectPlacer placer)
        {
            if (placer != null)
            {
                _objPlacer.InsertCancelled -= new EventHandler(OnObjPlacer_InsertCancelled);
                _objPlacer.InsertFailed -= new EventHandler(OnObjPlacer_InsertFailed);
                _objPlacer.InsertSucceeded -= new EventHandler(OnObjPlacer_InsertSucceeded);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Called after a drawing was closed or saved.
        /// </summary>
        /// <remarks>To discard novel objects and accept modified object (synonymous to do nothing) in order to synchronise the unmanaged with
        /// the database</remarks>
        private void OnDataLinksManager_DrawingEventOccurred(object sender, Autodesk.ProcessPower.DataLinks.DrawingEventArgs e)
        {
            try
            {
                // Close discards the changes held for that drawing's guid and refreshes the views.
                // Save accepts that drawing's changes without a refresh, and other event types are
                // ignored.
                if (e.Type == Autodesk.ProcessPower.DataLinks.DrawingEventType.Close)
                {
                    string guid = _projectPart.DataLinksManager.GetDrawingGuid(e.DwgId);
                    _projectPart.Database.ACPDatabase.RejectChanges(guid);

                    // Notify changes to DataViews
                    RefreshDataViews(true);
                }
                else if (e.Type == Autodesk.ProcessPower.DataLinks.DrawingEventType.Save)
                {
                    string guid = _projectPart.DataLinksManager.GetDrawingGuid(e.DwgId);
                    _projectPart.Database.ACPDatabase.AcceptChanges(guid);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        private void OnObjPlacer_InsertSucceeded(object sender, EventArgs e)
        {
            try
            {
                // Events from a placer that has already been replaced are ignored. Only success
                // refreshes the data views before the placer is released.
                if (sender == _objPlacer)
                {
                    // Notify changes to DataViews
                    RefreshDataViews(true);

                    DisconnectObjectPlacerEvents(_objPlacer);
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

        private void OnObjPlacer_InsertFailed(object sender, EventArgs e)
        {
            try
            {
                // Failure releases the placer without refreshing the views.
                if (sender == _objPlacer)
                {
                    DisconnectObjectPlacerEvents(_objPlacer);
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

        private void OnObjPlacer_InsertCancelled(object sender, EventArgs e)
        {
            try
            {
                // Cancellation is handled the same way as failure: the placer is released without
                // a refresh.
                if (sender == _objPlacer)
                {
                    DisconnectObjectPlacerEvents(_objPlacer);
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
    }
}
