/*
 * Places a graphical-not-placed (GNPO) control valve and its actuator in the drawing, then ties
 * the new drawing rows back to the GNPO data. The constructor checks both ids and their classes,
 * finds the class's graphical style and the standard "Control Valve Style", sets the last-used
 * body type and actuator class, and builds a palette tool. Place attaches command and table-row
 * handlers, hides the tag prompt on those styles and runs the tool. The first new control-valve
 * row is recorded. When a command whose global name starts with CONTROLVALVE ends or is cancelled,
 * FinalizeInsert restores the styles, transfers the GNPO properties and raises success or failure.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows.ToolPalette;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.PnIDGUIUtil;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.Styles;
using FenroNor.ElriTor;
using log4net;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolResources.Resources;
using System;
using System.Collections.Specialized;
using EditorHelper = FenroNor.AcPlant.EditorHelper;
using FenroNor.PlantToolLogger;

namespace FenroNor.PlantDataManagerPlugin
{
    class ObjectPlacerGraphicalObjectControlValve : ObjectPlacerBase
    {
        /// <summary>
        /// Built in the constructor, run by Place, and disposed and set to null by CleanUp, so a
        /// Place call after cleanup does nothing.
        /// </summary>
        Tool _tool = null;
        /// <summary>
        /// Resolved from the control valve id's class name; its TableNewRow event is how the row
        /// created by the tool is found.
        /// </summary>
        readonly PnPTable _controlValveTable = null;
        readonly PnPTable _actuatorTable = null;
        readonly PlantObjectId _controlValveObjectId;
        readonly PlantObjectId _actuatorObjectId;
        readonly string _controlValveSymbolName;
        /// <summary>
        /// Set only when the class's own symbol is not "Control Valve Style", so it stays null when
        /// they are the same and only one style is handled.
        /// </summary>
        readonly string _defaultControlValveSymbolName;
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// -1 means no new control-valve row has been seen; FinalizeInsert treats -1 as a failed
        /// insert.
        /// </summary>
        private int _insertedControlValveRowId = -1;
        private ObjectId _controlValveStyleObjId = ObjectId.Null;
        private ObjectId _defaultControlValveStyleObjId = ObjectId.Null;
        /// <summary>
        /// Each flag records that DisableStyleTagPrompt changed that style, so ResetStyleTagPrompt
        /// restores only the styles it changed; the saved TagType is meaningful only while its flag
        /// is true.
        /// </summary>
        private bool _resetControlValveTag = false;
        private TagType _previousControlValveStyleTagType;
        private bool _resetDefaultControlValveTag = false;
        private TagType _previousDefaultControlValveStyleTagType;

        /// <summary>
        /// Validation runs in a fixed order: wrong id kind or class kind gives ArgumentException,
        /// while a missing class, symbol or style gives PDMException, so nothing is placed unless
        /// every check passes.
        /// </summary>
        public ObjectPlacerGraphicalObjectControlValve(Project project, IDatabase_ database, Document doc, string dwgGuid, PlantObjectId controlValveObjectId, PlantObjectId actuatorObjectId)
                : base(project, database, doc, dwgGuid)
        {
            _controlValveObjectId = controlValveObjectId;
            _actuatorObjectId = actuatorObjectId;

            // Both ids must refer to GNPO rows, because FinalizeInsert later hands them to the
            // GNPO-placed handling.
            if (!controlValveObjectId.IsGraphicalNotPlaced)
            {
                throw new ArgumentException("Object is not of type GNPO", "controlValveObjectId");
            }

            if (!actuatorObjectId.IsGraphicalNotPlaced)
            {
                throw new ArgumentException("Object is not of type GNPO", "actuatorObjectId");
            }

            string controlValveClassName = database.GetObjectClassName(controlValveObjectId);
            string actuatorClassName = database.GetObjectClassName(actuatorObjectId);
            var pnpDatabase = project.DataLinksManager.GetPnPDatabase();

            if (!pnpDatabase.Tables.Contains(controlValveClassName))
            {
                throw new PDMException(string.Format(PlantToolsResources.Msg_ClassDoesNotExistInProject, controlValveClassName));
            }

            _controlValveTable = pnpDatabase.Tables[controlValveClassName];

            // The valve class must be of kind ControlValve and the actuator class of kind
            // Actuators before their tables are kept.
            if (!_controlValveTable.IsKindOf("ControlValve"))
            {
                throw new ArgumentException("Object is not a ControlValve");
            }

            if (!pnpDatabase.Tables.Contains(actuatorClassName))
            {
                throw new PDMException(string.Format(PlantToolsResources.Msg_ClassDoesNotExistInProject, actuatorClassName));
            }

            _actuatorTable = pnpDatabase.Tables[actuatorClassName];

            if (!_actuatorTable.IsKindOf("Actuators"))
            {
                throw new ArgumentException("Object is not an actuator");
            }

            // The body type class comes from the GNPO's ACPBodyTypeClassName property and must
            // exist as a table in the project database.
            string defaultBodyTypeClassName = database.GetObjectProperty(controlValveObjectId, "ACPBodyTypeClassName").ToString();

            if (string.IsNullOrEmpty(defaultBodyTypeClassName))
            {
                throw new ArgumentException(PlantToolsResources.Msg_ControlValveBodyClassNameInvalid);
            }

            if (!pnpDatabase.Tables.Contains(defaultBodyTypeClassName))
            {
                throw new PDMException(string.Format(PlantToolsResources.Msg_ClassDoesNotExistInProject, defaultBodyTypeClassName));
            }

            _controlValveSymbolName = database.GetClassGraphicalSymbol(controlValveClassName);

            if (string.IsNullOrEmpty(_controlValveSymbolName))
            {
                throw new PDMException(string.Format(PlantToolsResources.Msg_ClassDoesNotHaveGraphicalStyleDefined, controlValveClassName));
            }

            // Example: a class whose symbol is "Valve Style X" also gets "Control Valve Style" as
            // a second style to hide tags on; a class whose symbol is already "Control Valve
            // Style" gets none.
            if (_controlValveSymbolName != "Control Valve Style")
            {
                _defaultControlValveSymbolName = "Control Valve Style";
            }

            // The document is locked and a transaction opened so the style ids can be looked up in
            // the drawing database.
            using (_doc.LockDocument())
            {
                using (Transaction trans = _doc.TransactionManager.StartTransaction())
                {
                    // An invalid style id throws inside the try and is caught with every other
                    // failure; the message is written to the editor and a new PDMException with
                    // the same text is thrown.
                    try
                    {
                        _controlValveStyleObjId = StyleUtil.GetStyleIdFromName(_controlValveSymbolName, StyleType.AssetStyle);

                        if (!_controlValveStyleObjId.IsValid)
                        {
                            throw new PDMException(string.Format(PlantToolsResources.Msg_SymbolNotFoundInTheProject, _controlValveSymbolName));
                        }
                    }
                    catch (Exception ex)
                    {
                        EditorHelper.WriteMessage(ex.Message);
                        throw new PDMException(string.Format(PlantToolsResources.Msg_SymbolNotFoundInTheProject, _controlValveSymbolName));
                    }


                    // A missing default style is only reported; its id stays Null and later steps
                    // skip it through IsValid.
                    if (!string.IsNullOrEmpty(_defaultControlValveSymbolName))
                    {
                        try
                        {
                            _defaultControlValveStyleObjId = StyleUtil.GetStyleIdFromName(_defaultControlValveSymbolName, StyleType.AssetStyle);

                            if (!_defaultControlValveStyleObjId.IsValid)
                            {
                                EditorHelper.WriteMessage("Default 'Control valve style' not retrieved");
                            }
                        }
                        catch (Exception ex)
                        {
                            EditorHelper.WriteMessage("Default 'Control valve style' not retrieved (" + ex.Message + ")");
                        }
                    }

                    trans.Commit();
                }
            }

            // The last-used body type and actuator class are set from the GNPO data before the
            // tool is created; a failure here is only reported and placement goes on.
            bool bodyTypeSet = PnIdProject.SetLastUsedClassName(ClassType.BodyType, defaultBodyTypeClassName);
            bool actuatorTypeSet = PnIdProject.SetLastUsedClassName(ClassType.ActuatorType, _actuatorTable.Name);

            if (!bodyTypeSet)
            {
                EditorHelper.WriteMessage("Failed to set last used body type");
            }

            if (!actuatorTypeSet)
            {
                EditorHelper.WriteMessage("Failed to set last used actuator type");
            }

            // A null tool from the base class means placement can't start, so construction fails.
            _tool = CreateToolData(_controlValveSymbolName, false);

            if (_tool == null)
            {
                throw new PDMException(PlantToolsResources.Msg_FailedToCreateToolForPlacingObject);
            }
        }

        #region ObjectPlacerBase

        /// <summary>
        /// Remove references
        /// </summary>
        public override void Dispose()
        {
            // Detaches all handlers and disposes the tool; style tags are not restored here.
            CleanUp();
        }

        public override void Place()
        {
            if (_tool != null)
            {
                try
                {
                    // Handlers are attached before the tool runs so no command or row event raised
                    // by the placement is missed.
                    ConnectDocEvents();
                    ConnectTableEvent();
                    // The tag prompt is hidden before the tool runs. If starting the tool throws,
                    // the handlers are detached, the styles are restored and the failure is
                    // reported at once, because no command event will come to do so.
                    DisableStyleTagPrompt();
                    _tool.Execute(0, _doc.Window, new System.Drawing.Point(100, 100), 0);
                }
                catch (System.Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    DisconnectDocEvents();
                    DisconnectTableEvent();
                    ResetStyleTagPrompt();
                    RaiseInsertFailed();
                    // The tool itself is not disposed here; Dispose releases it.
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps Place and logs again before rethrowing, so a Place failure is logged twice.
        /// </summary>
        public override void Eval()
        {
            try
            {
                Place();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called from Dispose, FinalizeInsert and the failure and cancel handlers, so it may run
        /// more than once; the null check keeps the tool from being disposed twice.
        /// </summary>
        private void CleanUp()
        {
            DisconnectDocEvents();
            DisconnectTableEvent();

            if (_tool != null)
            {
                _tool.Dispose();
                _tool = null;
            }
        }

        private void ConnectDocEvents()
        {
            _doc.CommandEnded += new CommandEventHandler(OnDoc_CommandEnded);
            _doc.CommandFailed += new CommandEventHandler(OnDoc_CommandFailed);
            _doc.CommandCancelled += new CommandEventHandler(OnDoc_CommandCancelled);
        }

        private void DisconnectDocEvents()
        {
            if (_doc != null)
            {
                // A new delegate instance still removes the handler because delegates compare
                // equal by target and method.
                _doc.CommandEnded -= new CommandEventHandler(OnDoc_CommandEnded);
                _doc.CommandFailed -= new CommandEventHandler(OnDoc_CommandFailed);
                _doc.CommandCancelled -= new CommandEventHandler(OnDoc_CommandCancelled);
            }
        }

        private void ConnectTableEvent()
        {
            _controlValveTable.TableNewRow += new PnPTableNewRowEventHandler(OnTable_TableNewRow);
        }

        private void DisconnectTableEvent()
        {
            _controlValveTable.TableNewRow -= new PnPTableNewRowEventHandler(OnTable_TableNewRow);
        }

        /// <summary>
        /// The two styles are handled in separate try blocks so a failure on one is reported
        /// without stopping the other; an invalid main style id returns early and also skips the
        /// default style.
        /// </summary>
        private void DisableStyleTagPrompt()
        {
            if (!_controlValveStyleObjId.IsValid)
            {
                return;
            }

            try
            {
                using (_doc.LockDocument())
                {
                    using (Transaction trans = _doc.TransactionManager.StartTransaction())
                    {

                        DBObject dbObj = trans.GetObject(_controlValveStyleObjId, OpenMode.ForRead);
                        // The object may be either an AssetStyle or a plain Style; anything else
                        // leaves style null and nothing changes.
                        Style style = (dbObj as AssetStyle) ?? (dbObj as Style);

                        if (style != null)
                        {
                            // A style already set to Hide is left alone and its flag stays false,
                            // so it is not touched on reset.
                            if (style.TagType != TagType.Hide)
                            {
                                _previousControlValveStyleTagType = style.TagType;
                                style.UpgradeOpen();
                                style.TagType = TagType.Hide;
                                trans.Commit();
                                // The flag is set only after the commit succeeds, so a failed
                                // write never leads to a restore.
                                _resetControlValveTag = true;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Failed to disable tag prompt", ex);
                EditorHelper.WriteMessage("Failed to disable tag prompt: " + ex.Message);
            }

            try
            {
                using (_doc.LockDocument())
                {
                    using (Transaction trans = _doc.TransactionManager.StartTransaction())
                    {
                        if (_defaultControlValveStyleObjId.IsValid)
                        {
                            DBObject dbObj = trans.GetObject(_defaultControlValveStyleObjId, OpenMode.ForRead);
                            Style style = (dbObj as AssetStyle) ?? (dbObj as Style);

                            if (style != null)
                            {
                                if (style.TagType != TagType.Hide)
                                {
                                    _previousDefaultControlValveStyleTagType = style.TagType;
                                    style.UpgradeOpen();
                                    style.TagType = TagType.Hide;
                                    trans.Commit();
                                    _resetDefaultControlValveTag = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Failed to disable tag prompt for default control style", ex);
                EditorHelper.WriteMessage($"Failed to disable tag prompt for default control style: {ex.Message}");
            }

        }

        /// <summary>
        /// Called on every exit path: failure in Place, failed or cancelled command, and
        /// FinalizeInsert. The flags are not cleared, so a repeated call writes the same saved
        /// value again.
        /// </summary>
        private void ResetStyleTagPrompt()
        {
            try
            {
                if (_resetControlValveTag && _controlValveStyleObjId.IsValid)
                {
                    using (_doc.LockDocument())
                    {
                        using (Transaction trans = _doc.TransactionManager.StartTransaction())
                        {
                            // Opened ForWrite directly; a non-Style object gives null and the
                            // transaction ends without commit.
                            var style = trans.GetObject(_controlValveStyleObjId, OpenMode.ForWrite) as Style;
                            if (style != null)
                            {
                                style.TagType = _previousControlValveStyleTagType;
                                trans.Commit();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Failed to reset tag prompt", ex);
                EditorHelper.WriteMessage("Failed to reset tag prompt: " + ex.Message);
            }

            try
            {
                if (_resetDefaultControlValveTag && _defaultControlValveStyleObjId.IsValid)
                {
                    using (_doc.LockDocument())
                    {
                        using (Transaction trans = _doc.TransactionManager.StartTransaction())
                        {
                            var style = trans.GetObject(_defaultControlValveStyleObjId, OpenMode.ForWrite) as Style;
                            if (style != null)
                            {
                                style.TagType = _previousDefaultControlValveStyleTagType;
                                trans.Commit();
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("Failed to reset tag prompt for default style", ex);
                EditorHelper.WriteMessage("Failed to reset tag prompt for default style: " + ex.Message);
            }

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// A cancelled CONTROLVALVE command may already have created the row, so it is finalized
        /// like an ended command; a cancelled command with any other name cancels the placement.
        /// </summary>
        private void OnDoc_CommandCancelled(object sender, CommandEventArgs e)
        {
            if (CommandEnded(e))
            {
                FinalizeInsert();
            }
            else
            {
                CleanUp();
                ResetStyleTagPrompt();
                RaiseInsertCancelled();
            }
        }

        /// <summary>
        /// A failure of any command, whatever its name, ends the placement as failed.
        /// </summary>
        private void OnDoc_CommandFailed(object sender, CommandEventArgs e)
        {
            CleanUp();
            ResetStyleTagPrompt();
            RaiseInsertFailed();
        }

        private void OnDoc_CommandEnded(object sender, CommandEventArgs e)
        {
            // Ended commands with other names are ignored and the handlers stay attached until a
            // CONTROLVALVE command finishes.
            if (CommandEnded(e))
            {
                FinalizeInsert();
            }
        }

        private bool CommandEnded(CommandEventArgs e)
        {
            bool ret = true;

            // Example: "CONTROLVALVE" and "controlvalve2" both match, because the prefix test
            // ignores case; "LINE" does not.
            if (!e.GlobalCommandName.StartsWith("CONTROLVALVE", StringComparison.InvariantCultureIgnoreCase))
            {
                ret = false;
            }

            return ret;
        }

        private void FinalizeInsert()
        {
            // Handlers are detached first so no further command or row event can re-enter while
            // the result is being processed.
            CleanUp();

            ResetStyleTagPrompt();

            if (_insertedControlValveRowId != -1)
            {
                // Body type and actuator type are left out of the transfer to the new valve row.
                StringCollection propertiesToIgnore = new StringCollection()
                {
                    "BodyType", // bodytype (body type)
                    "ActuatorType" // actuator type
                };

                TransferProperties(_project, _database, _controlValveTable, _controlValveObjectId, _insertedControlValveRowId, propertiesToIgnore);

                PlantObjectId controlValveId = new PlantObjectId(_insertedControlValveRowId, PlantObjectType.Placed);

                // Rows linked to the new valve on the NonEngineering side of the asset
                // relationship are searched for its actuator.
                var relatedRowIds = _project.DataLinksManager.GetRelatedRowIds("AssetNonEngineeringRelationship", "Asset", _insertedControlValveRowId, "NonEngineering");

                int relatedActuatorRowId = -1;
                PnPTable actuatorTableObject = null;

                // Rows whose class has no table are skipped; the first row whose table is of kind
                // Actuators is taken and the loop stops.
                foreach (int rowId in relatedRowIds)
                {
                    string className = _project.DataLinksManager.GetObjectClassname(rowId);

                    if (_project.DataLinksManager.GetPnPDatabase().Tables.Contains(className))
                    {
                        PnPTable pnpTable = _project.DataLinksManager.GetPnPDatabase().Tables[className];

                        if (pnpTable.IsKindOf("Actuators"))
                        {
                            relatedActuatorRowId = rowId;
                            actuatorTableObject = pnpTable;
                            break;
                        }
                    }
                }

                // With an actuator row found, the actuator GNPO's properties go to that row and
                // both GNPOs are reported placed together; otherwise only the valve GNPO is
                // reported placed.
                if (relatedActuatorRowId != -1)
                {
                    TransferProperties(_project, _database, actuatorTableObject, _actuatorObjectId, relatedActuatorRowId, null);

                    PlantObjectId actuatorId = new PlantObjectId(relatedActuatorRowId, PlantObjectType.Placed);

                    _database.ACPDatabase.HandleGNPOControlValvePlaced(_dwgGuid, _controlValveObjectId, controlValveId, _actuatorObjectId, actuatorId);
                }
                else
                {
                    _database.ACPDatabase.HandleGNPOPlaced(_dwgGuid, _controlValveObjectId, controlValveId);
                }

                RaiseInsertSucceeded();
            }
            else
            {
                // Reached when no new row appeared in the control-valve table before the command
                // finished.
                string err = "Error: Failed to retrieve new object id";
                Log.Error(err);
                EditorHelper.WriteMessage(err);
                RaiseInsertFailed();
            }
        }

        #endregion

        #region Table Event Handlers

        /// <summary>
        /// The first row added to the control-valve table after Place is taken as the placed valve;
        /// detaching right away keeps later rows in that table from overwriting the id.
        /// </summary>
        private void OnTable_TableNewRow(object sender, PnPTableNewRowEventArgs e)
        {
            _insertedControlValveRowId = e.Row.RowId;
            DisconnectTableEvent();
        }

        #endregion
    }
}
