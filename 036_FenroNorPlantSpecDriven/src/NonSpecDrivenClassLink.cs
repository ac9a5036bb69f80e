/*
 * Links objects of one configured P&ID class to placed 3D objects by writing the P&ID object's
 * formatted PnPID into the configured 3D property (P3D_PIDPnPIDProperty), and resolves that link
 * in both directions. The constructor validates the configuration, subscribes to P&ID schema
 * changes and caches whether the class is equipment or a nozzle. Construction errors are recorded
 * in the status instead of being thrown. Linking prompts the user to pick a 3D object, writes the
 * PnPID and then copies mapped properties; unlinking clears the property again, and both raise
 * ObjectLocationChanged. The location queries find the counterpart and let
 * NonSpecDrivenInconsistencyChecker classify the pair, while CleanUp detaches the schema handler
 * on disposal, failed construction or deletion of the class table.
 */
using System;
using System.Collections.Generic;

using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.NonSpecDrivenLinkConfig;
using FenroNor.PlantSpecDrivenCommon;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using FenroNor.PlantSpecDriven.Utils;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// A pair of a specificly configured P&amp;ID class and a specificly configured P&amp;ID objects class.
    /// </summary>
    internal partial class NonSpecDrivenClassLink : INonSpecLink, IBaseLink
    {
        #region Fields

        private readonly NonSpecDrivenLinkConfiguration _linkConfig;

        private readonly ProjectManager _prjMng;

        /// <summary>
        /// Set only after Dispose(true) returns without throwing, so a failing dispose leaves this
        /// false.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Makes CleanUp detach the SchemaChanged handler at most once, even though it runs from
        /// the constructor's catch block, from Dispose and from the schema handler.
        /// </summary>
        private bool _dbSchemaChangedEventConnected;

        /// <summary>
        /// Holds Success only when the constructor finished; its Error is set on construction
        /// failure or when the configured P&amp;ID class table is deleted later.
        /// </summary>
        private readonly ConfigurationStatus _status = new();


        /// <summary>
        /// Computed once from the configured P&amp;ID class table at construction;
        /// LinkPIDWithP3DObject tests each object's own type instead.
        /// </summary>
        private readonly bool _isEquipment;

        private readonly bool _isNozzle;

        #endregion

        /// <summary>
        /// Get logger
        /// </summary>
        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        #region Constructors

        /// <summary>
        /// Exceptions never leave the constructor: they are logged, stored in LinkStatus.Error, and
        /// any subscription already made is undone by CleanUp.
        /// </summary>
        public NonSpecDrivenClassLink(ProjectManager prjMng, NonSpecDrivenLinkConfiguration linkConfig)
        {
            _prjMng = prjMng;
            _linkConfig = linkConfig;

            try
            {
                // Validation runs before subscribing, so a missing class throws before any handler
                // is attached.
                ValidateLinkConfig();

                //Additional link to SchemaChanged event
                this.PnIdDb.SchemaChanged += OnPnPDb_SchemaChanged;
                // Set right after subscribing so that, if the table lookup below throws, CleanUp
                // in the catch block knows to detach the handler.
                _dbSchemaChangedEventConnected = true;

                var table = this.PnIdDb.Tables[linkConfig.PIDClassName];

                _isEquipment = table.IsKindOf("Equipment");
                _isNozzle = table.IsKindOf("Nozzles");

                // Reached only if all steps above succeeded; otherwise Status keeps its initial
                // value and Error carries the exception.
                _status.Status = Status.Success;
            }
            catch(Exception ex)
            {
                Log.Error("[SourceClassLink]" + _linkConfig.Name, ex);
                _status.Error = ex;
                this.CleanUp();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the same instance that the schema handler later updates, so holders see errors
        /// set after construction.
        /// </summary>
        public ConfigurationStatus LinkStatus => _status;

        public bool IsBusy => false;

        public NonSpecDrivenLinkConfiguration LinkConfig => _linkConfig;

        /// <summary>
        /// Indicates whether the whole instance has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        /// <summary>
        /// Rasied to inform that link has changed and recompare needs to be executed.
        /// </summary>
        public event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        internal PidProjectPartManager PidProjectPartMng => _prjMng.PidProjectPartManager;

        internal PipingProjectPartManager PipingProjectPartMng => _prjMng.PipingProjectPartManager;

        internal DataLinksManager PidDataLinksMng => _prjMng.PidProjectPartManager.DataLinksManager;

        /// <summary>
        /// Null when the project has no piping part; callers check this before use, and
        /// ValidateLinkConfig then skips the 3D class check.
        /// </summary>
        internal DataLinksManager PipingDataLinksMng => _prjMng.PipingProjectPartManager?.DataLinksManager;

        internal PnPDatabase PnIdDb => _prjMng.PidProjectPartManager.PnPDatabase;

        internal PnPDatabase PipingDb => _prjMng.PipingProjectPartManager?.PnPDatabase ?? null;

        internal bool IsEquipmentLink => _isEquipment;

        internal bool IsNozzleLink => _isNozzle;

        #endregion

        #region Methods

        /// <summary>
        /// Dispose instance created.
        /// </summary>
        /// <seealso cref="T:System.IDisposable"></seealso>
        public void Dispose()
        {
            // Errors during disposal are logged and swallowed, so Dispose never throws to its
            // caller.
            try
            {
                this.Dispose(true);
                _isDisposed = true;
            }
            catch (System.Exception ex)
            {
                Log.Error("[Dispose] - error", ex);
            }
        }


        /// <summary>
        /// Preconditions are checked in order: without an active drawing it only warns and returns,
        /// while a drawing outside the piping part, a missing piping link manager or an
        /// unconfigured link property each throw PSDException. The P&amp;ID object's own type then
        /// picks the path, with equipment handled here, nozzles delegated to LinkNozzles, and any
        /// other type left unchanged.
        /// </summary>
        public void LinkPIDWithP3DObject(PlantObjectId pidPoi)
        {
            var actDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (actDoc == null)
            {
                Log.Warn("No active drawing.");
                return;
            }

            if (!ProjectManager.DoesDocumentBelongToPipingProjectPart(actDoc))
            {
                throw new PlantProjectConfig.Exceptions.PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_DrawingNotpartof3D);
            }


            var activeP3DDataLinkManager = this.PipingDataLinksMng;
            if (activeP3DDataLinkManager is null)
            {
                throw new PlantProjectConfig.Exceptions.PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_PipingNotAvailable);
            }

            if (string.IsNullOrEmpty(_linkConfig.P3D_PIDPnPIDProperty))
            {
                throw new PlantProjectConfig.Exceptions.PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_3DpropForPnPID_notDefined);
            }

            // Equipment is tested before nozzle, so an object that is of both types follows the
            // equipment path.
            var isEquipment = PidProjectPartMng.IsObjectOfType(pidPoi, "Equipment");
            var isNozzle = PidProjectPartMng.IsObjectOfType(pidPoi, "Nozzles");

            if (isEquipment)
            {
                var objectsOnScreen = Array.Empty<Autodesk.AutoCAD.DatabaseServices.ObjectId>();
                // Clears the pickfirst set so GetSelection always prompts instead of reusing
                // objects selected before the command.
                actDoc.Editor.SetImpliedSelection(objectsOnScreen);

                // SingleOnly ends the prompt after one pick, which is why only selSet[0] is read
                // below.
                var opts = new Autodesk.AutoCAD.EditorInput.PromptSelectionOptions
                {
                    AllowDuplicates = false,
                    AllowSubSelections = true, //!!!!Must be true, because of selection of elements inside of symbols and also because of content-manager-based objects (NozzleMaterial).
                    SingleOnly = true,
                };

                if (isEquipment)
                {
                    opts.MessageForAdding = "\nSelect 3D Equipment:";
                }

                var selRes = actDoc.Editor.GetSelection(opts);
                // A cancelled or failed prompt ends the command without changing anything.
                if (selRes.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
                {
                    return;
                }

                var selSet = selRes.Value;

                if (isEquipment)
                {
                    var acObjID = selSet[0].ObjectId;
                    var activeP3DRowId = activeP3DDataLinkManager.ObjectIdToRowId(acObjID);

                    // -1 means the picked entity has no data-link row, and the command then ends
                    // silently.
                    if (activeP3DRowId != -1)
                    {
                        // A picked 3D object that is not equipment gets an info dialog and is not
                        // linked.
                        if (!activeP3DDataLinkManager.IsObjectOfType(activeP3DRowId, "Equipment"))
                        {
                            var MessageMainContruction = PlantToolResources.Resources.PlantToolsResources.Msg_ConnectEquipmentToEquipment_MainContruction;
                            var Content0 = PlantToolResources.Resources.PlantToolsResources.Msg_ConnectEquipmentToEquipment_Content0;

                            var Content = string.Join("|", new List<string> {
                                Content0,
                            });
                                
                            PlantToolsCommon.GenericDialog.ShowInfo(899, MessageMainContruction, Content);

                            return;
                        }
                                                                    
                        // Connect runs first, so the PnPID is written and ObjectLocationChanged
                        // raised before mapped properties are copied; if the property check inside
                        // it throws, the transfer is skipped.
                        this.ConnectPIDAndP3DObjects(pidPoi, activeP3DRowId);
                        this.TransferPropertiesFromPIDToP3D(pidPoi, activeP3DRowId);
                    }
                }
            }
            else if (isNozzle)
            {
                this.LinkNozzles(actDoc, activeP3DDataLinkManager, pidPoi);

            }
        }

        /// <summary>
        /// Links a P&amp;ID nozzle to the 3D nozzle the user picks, as equipment is linked to picked
        /// 3D equipment: a pick that is no 3D nozzle is refused with an info dialog.
        /// </summary>
        private void LinkNozzles(Autodesk.AutoCAD.ApplicationServices.Document actDoc, DataLinksManager activeP3DDataLinkManager, PlantObjectId pidPoi)
        {
            actDoc.Editor.SetImpliedSelection(Array.Empty<Autodesk.AutoCAD.DatabaseServices.ObjectId>());

            var opts = new Autodesk.AutoCAD.EditorInput.PromptSelectionOptions
            {
                AllowDuplicates = false,
                AllowSubSelections = true,
                SingleOnly = true,
                MessageForAdding = "\nSelect 3D Nozzle:",
            };

            // Same prompt flow as for equipment: cancel returns, and only the first picked entity
            // is used.
            var selRes = actDoc.Editor.GetSelection(opts);
            if (selRes.Status != Autodesk.AutoCAD.EditorInput.PromptStatus.OK)
            {
                return;
            }

            var activeP3DRowId = activeP3DDataLinkManager.ObjectIdToRowId(selRes.Value[0].ObjectId);
            // The picked entity has no data-link row, so nothing is linked and no message is
            // shown.
            if (activeP3DRowId == -1)
            {
                return;
            }

            // The 3D side is tested for type "Nozzle", while the P&ID side uses "Nozzles".
            if (!activeP3DDataLinkManager.IsObjectOfType(activeP3DRowId, "Nozzle"))
            {
                PlantToolsCommon.GenericDialog.ShowInfo(900,
                    PlantToolResources.Resources.PlantToolsResources.Msg_ConnectNozzleToNozzle_MainContruction,
                    PlantToolResources.Resources.PlantToolsResources.Msg_ConnectNozzleToNozzle_Content0);
                return;
            }

            this.ConnectPIDAndP3DObjects(pidPoi, activeP3DRowId);
            this.TransferPropertiesFromPIDToP3D(pidPoi, activeP3DRowId);
        }

        /// <summary>
        /// Immutable pair of a distance and a 3D row id; the private setters fix both values at
        /// construction.
        /// </summary>
        private class NozzleCoordinates
        {
            public NozzleCoordinates(double dist, int rowid)
            {
                this.NozzleDistance = dist;
                this.NozzleRowId = rowid;
            }
            public double NozzleDistance { get; private set; }
            public int NozzleRowId { get; private set; }
        }

        /// <summary>
        /// Uses the same preconditions as LinkPIDWithP3DObject, then clears the link property on
        /// every EngineeringItems row whose value equals the P&amp;ID object's PnPGuid, commits
        /// those rows together and raises ObjectLocationChanged. Exceptions from the lookup or
        /// commit reach the caller.
        /// </summary>
        public void UnLinkPIDFromP3DObject(PlantObjectId pidPoi)
        {
            var actDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (actDoc == null)
            {
                Log.Warn("No active drawing.");
                return;
            }

            if (!ProjectManager.DoesDocumentBelongToPipingProjectPart(actDoc))
            {
                throw new PlantProjectConfig.Exceptions.PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_DrawingNotpartof3D);
            }

            var activeP3DDataLinkManager = this.PipingDataLinksMng;
            if (activeP3DDataLinkManager is null)
            {
                throw new PlantProjectConfig.Exceptions.PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_PipingNotAvailable);
            }

            if (string.IsNullOrEmpty(_linkConfig.P3D_PIDPnPIDProperty))
            {
                throw new PlantProjectConfig.Exceptions.PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_3DpropForPnPID_notDefined);
            }

            var pidPnPId = this.PidProjectPartMng.GetObjectPropertyAsString(pidPoi, "PnPGuid");

            PnPRowIdArray p3dPnPRowIdArray = new PnPRowIdArray();

            try
            {
                var p3dPnPDb = activeP3DDataLinkManager.GetPnPDatabase();

                // Single quotes are doubled for the filter, so a value a'b becomes Prop='a''b'; a
                // null PnPGuid interpolates as empty, giving Prop=''.
                var whereClause = $"{_linkConfig.P3D_PIDPnPIDProperty}='{pidPnPId?.Replace("'", "''")}'";
                var rows = p3dPnPDb.Tables["EngineeringItems"].Select(whereClause);

                foreach (var row in rows)
                {
                    var rowId = row.RowId;
                    // Writing null clears the link; each row id is collected so that AcceptChanges
                    // below commits exactly these rows.
                    this.PipingDataLinksMng.SetObjectProperty(rowId, _linkConfig.P3D_PIDPnPIDProperty, null);
                    p3dPnPRowIdArray.AddLast(rowId);
                }

                try
                {
                    p3dPnPDb.AcceptChanges(p3dPnPRowIdArray);
                }
                catch (Exception)
                {
                    throw;
                }

                // Raised only after the commit succeeded, and also when no row matched.
                this.ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(pidPoi));

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// More than one linked 3D row gives Inconsistent at once without running the checker. For
        /// example, rows [12, 40] return Inconsistent with p3dRowIds = [12, 40] and inconsistencies
        /// still null. Exactly one row is checked and yields Inconsistent or ObjectInPIDAndP3D. No
        /// rows give None.
        /// </summary>
        public ObjectLocation GetPIDObjectLocation(PlantObjectId pidObjId, out List<int> p3dRowIds, out List<InconsistencyData> inconsistencies)
        {
            p3dRowIds = null;
            inconsistencies = null;

            try
            {
                p3dRowIds = this.GetCorrespondingP3DObjects(pidObjId);

                if (p3dRowIds is not null && p3dRowIds.Count > 1)
                {
                    return ObjectLocation.Inconsistent;
                }

                if (p3dRowIds is not null && p3dRowIds.Count > 0)
                {
                    // Given the count check above, this loop runs at most once.
                    foreach (var p3dRowId in p3dRowIds)
                    {
                        // The 3D row id is wrapped with PlantObjectType.Placed, the same type
                        // the checker then receives as its 3D object.
                        PlantObjectId p3dObj = new PlantObjectId(p3dRowId, PlantObjectType.Placed);
                        NonSpecDrivenInconsistencyChecker inconsistencyChecker = new NonSpecDrivenInconsistencyChecker(this, pidObjId, p3dObj);

                        var inconsistency = inconsistencyChecker.Check();
                        if (inconsistency is not null)
                        {
                            // Created lazily, so a null list tells the caller that no differences
                            // were found.
                            if (inconsistencies is null)
                            {
                                inconsistencies = new List<InconsistencyData>();
                            }

                            inconsistencies.Add(inconsistency);
                        }
                    }

                    if (inconsistencies is not null)
                    {
                        return ObjectLocation.Inconsistent;
                    }
                    else
                    {
                        return ObjectLocation.ObjectInPIDAndP3D;
                    }
                }
                else
                {
                    return ObjectLocation.None;
                }
            }
            catch (Exception ex)
            {
                // After an exception the result is None, but p3dRowIds may already hold the rows
                // found before the failure.
                Log.Error("[GetPIDObjectLocation] - caught away ex", ex);
            }//if error, then in doubt return NotMapped 
            return ObjectLocation.None;
        }

        public ObjectLocation GetPIDObjectLocation(PlantObjectId pidObjId, out List<int> p3dRowIds)
        {
            return GetPIDObjectLocation(pidObjId, out p3dRowIds, out _);
        }



        /// <summary>
        /// Reverse lookup: reads the 3D row's link property and parses it into a P&amp;ID id. An
        /// unresolvable value leaves pidObjId null and returns None. A resolved id is checked for
        /// differences, and a caught exception also returns None.
        /// </summary>
        public ObjectLocation GetP3DObjectLocation(PlantObjectId p3dObjId, out PlantObjectId pidObjId, out InconsistencyData inconsistencyData)
        {
            pidObjId = PlantObjectId.Null;
            inconsistencyData = null;
            try
            {
                pidObjId = GetCorrespondingPIDObject(p3dObjId);

                if (pidObjId.IsValid)
                {
                    var inconsistencyChecker = new NonSpecDrivenInconsistencyChecker(this, pidObjId, p3dObjId);

                    inconsistencyData = inconsistencyChecker.Check();
                    if (inconsistencyData is not null)
                    {
                        return ObjectLocation.Inconsistent;
                    }
                    else
                    {
                        return ObjectLocation.ObjectInPIDAndP3D;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("[GetP3DObjectLocation] - caught away ex", ex);
            }//if error, then in doubt return NotLinked 
            return ObjectLocation.None;
        }

        public ObjectLocation GetP3DObjectLocation(PlantObjectId p3dObjId, out PlantObjectId pidObjId)
        {
            return GetP3DObjectLocation(p3dObjId, out pidObjId, out _);
        }


        /// <summary>
        /// The property value may hold a row id or a GUID form; ParsePnPID handles both, and an
        /// empty or missing value gives PlantObjectId.Null.
        /// </summary>
        public PlantObjectId GetCorrespondingPIDObject(PlantObjectId p3dObjId)
        {
            var pnpguid = this.PipingDataLinksMng.GetObjectProperty((int)p3dObjId.RowId, _linkConfig.P3D_PIDPnPIDProperty, out _);
            if (!string.IsNullOrEmpty(pnpguid))
            {
                return ParsePnPID(pnpguid);
            }
            return PlantObjectId.Null;
        }

        /// <summary>
        /// Always returns a list, which is empty when the link property is unconfigured, the
        /// searched table or its column is missing, or nothing matches. Pipeline groups are
        /// searched in P3dLineGroup and kept only if IsPLGValid holds. All other objects are
        /// searched in EngineeringItems and kept only when HasLinks is true for the row.
        /// </summary>
        public List<int> GetCorrespondingP3DObjects(PlantObjectId pidObjId, bool includeLineObjects = false)
        {
            List<int> rowIds = new List<int>();

            if (string.IsNullOrEmpty(_linkConfig.P3D_PIDPnPIDProperty))
            {
                return rowIds;
            }

            var p3dProjMng = this.PipingDataLinksMng;
            var p3dDb = p3dProjMng.GetPnPDatabase();

            String tableToSearch;
            bool isPidGroupLine;
            if (PidProjectPartMng.IsObjectOfType(pidObjId, "PipeLineGroup"))
            {
                tableToSearch = "P3dLineGroup";
                isPidGroupLine = true;
            }
            else
            {
                tableToSearch = "EngineeringItems";
                isPidGroupLine = false;
            }

            if (p3dDb.Tables.Contains(tableToSearch))
            {
                var p3dTableToSearch = p3dDb.Tables[tableToSearch];
                //try to find engineering item with specified PnPGuid
                if (p3dTableToSearch.AllColumns.Contains(_linkConfig.P3D_PIDPnPIDProperty))
                {
                    // The filter value uses PSDUtils.FormatPnPID, the same format
                    // ConnectPIDAndP3DObjects writes, so rows linked by this class are found;
                    // quotes are doubled as in UnLinkPIDFromP3DObject.
                    var where = string.Format("{0}='{1}'", _linkConfig.P3D_PIDPnPIDProperty, PSDUtils.FormatPnPID(pidObjId, PidProjectPartMng)?.Replace("'", "''"));
                    var foundRows = p3dTableToSearch.SelectIds(where);
                    if (foundRows is not null)
                    {
                        foreach (var aRow in foundRows)
                        {
                            if (isPidGroupLine)
                            {
                                //it is line
                                if (PipingProjectPartMng.IsPLGValid(aRow))
                                {
                                    rowIds.Add(aRow);
                                }
                            }
                            else if (p3dProjMng.HasLinks(aRow)) //model item
                            {
                                rowIds.Add(aRow);
                            }
                        }
                    }
                }
            }

            return rowIds;
        }


        public void RemoveDeletedPnPIDFrom3DObject(PlantObjectId p3dObjId)
        {
            // After this, GetCorrespondingPIDObject returns PlantObjectId.Null for this row.
            this.PipingDataLinksMng.SetObjectProperty((int)p3dObjId.RowId, _linkConfig.P3D_PIDPnPIDProperty, null);
        }
        #endregion



        #region Support methods

        /// <summary>
        /// Releases managed resources like PnPDatabase objects and unsubscribes from DB events.
        /// </summary>
        private void CleanUp()
        {
            // Errors are logged rather than thrown, so calling this from the constructor's catch
            // block or from the schema handler cannot raise a second exception.
            try
            {
                if (_dbSchemaChangedEventConnected && PnIdDb is object)
                {
                    PnIdDb.SchemaChanged -= OnPnPDb_SchemaChanged;
                    _dbSchemaChangedEventConnected = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[CleanUp]" + _linkConfig.Name, ex);
            }
        }

        private string GetClassDisplayName(PnPTable table)
        {
            return _prjMng.GetTableDisplayName(table, false);
        }

        private void ValidateLinkConfig()
        {
            // Each database is checked only if it exists; a ValidationException thrown here is
            // caught by the constructor and stored in LinkStatus.
            if (this.PnIdDb is not null && !this.PnIdDb.Tables.Contains(_linkConfig.PIDClassName))
            {
                throw new PlantToolsCommon.ValidationException(string.Format(PlantToolResources.Resources.PlantToolsResources.ClassMissing, _linkConfig.PIDClassName));
            }
            if (PipingDb is not null && !PipingDb.Tables.Contains(_linkConfig.P3DClassName))
            {
                throw new PlantToolsCommon.ValidationException(string.Format(PlantToolResources.Resources.PlantToolsResources.ClassMissing, _linkConfig.P3DClassName));
            }
        }
        /// <summary>
        /// Internal method called from Dispose.
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            //some additional clean up
            CleanUp();
        }

        private string CheckP3dPidPnPidProperty(int p3dRowId)
        {
            // The helper is called for its check on the row with baseTablesFirst set; the
            // configured property name is returned unchanged.
            string p3D_PIDPnPIDProperty = _linkConfig.P3D_PIDPnPIDProperty;

            SpecDrivenClassLink.CheckForExistingPropertyForObject(p3dRowId, PipingDataLinksMng, p3D_PIDPnPIDProperty,
                                                                  baseTablesFirst: true);
            return p3D_PIDPnPIDProperty;
        }

        /// <summary>
        /// Common method that sets operations needded to connect PnID and 3D objects
        /// </summary>
        /// <param name="pidPlObjId"></param>
        /// <param name="p3dRowId"></param>
        private void ConnectPIDAndP3DObjects(PlantObjectId pidPlObjId, int p3dRowId)
        {
            // Failures of the property check are logged and rethrown, so the caller skips
            // TransferPropertiesFromPIDToP3D. Failures while writing the PnPID are only logged and
            // shown in an error dialog, so the transfer still runs. ObjectLocationChanged fires
            // only after a successful write.
            try
            {
                var prop = CheckP3dPidPnPidProperty(p3dRowId);
                try
                {
                    PipingDataLinksMng.SetObjectProperty(p3dRowId, prop, PSDUtils.FormatPnPID(pidPlObjId, this.PidProjectPartMng));
                    ObjectLocationChanged?.Invoke(this, new ObjectLocationEventArgs(pidPlObjId));

                }
                catch (System.Exception ex)
                {
                    Log.Error("[ConnectPIDAndP3DObjects] - ex", ex);

                    PlantToolsCommon.GenericDialog.ShowError(901,
                        PlantToolResources.Resources.PlantToolsResources.ErrorText,
                        "[ConnectPIDAndP3DObjects] - " + ex.Message, ex);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Transfer properties from linked PnID object to linked 3D object
        /// </summary>
        /// <param name="pidPlObjId"></param>
        /// <param name="p3dRowId"></param>
        private void TransferPropertiesFromPIDToP3D(PlantObjectId pidPlObjId, int p3dRowId)
        {
            try
            {
                // Copies only when a map exists and the P&ID object is of the configured class;
                // pairs with MapProperty unset are ignored.
                if (_linkConfig.PIDToP3DPropertiesMap is not null && _linkConfig.PIDToP3DPropertiesMap.Count > 0 &&
                    PidProjectPartMng.IsObjectOfType(pidPlObjId, _linkConfig.PIDClassName))
                {
                    //fill in mapped properties
                    foreach (var propertyPair in _linkConfig.PIDToP3DPropertiesMap)
                    {
                        if (propertyPair.MapProperty)
                        {
                            try
                            {
                                // A blank property name throws into the inner catch, which skips
                                // just this pair.
                                if (string.IsNullOrWhiteSpace(propertyPair.PIDProperty))
                                {
                                    throw new PlantProjectConfig.Exceptions.PSDException("Empty PIDProperty in PID to P3D property mappings.");
                                }

                                if (string.IsNullOrWhiteSpace(propertyPair.P3DProperty))
                                {
                                    throw new PlantProjectConfig.Exceptions.PSDException("Empty P3DProperty in PID to P3D property mappings.");
                                }

                                bool allPropertiesExists = true;

                                #region check all properties before set

                                //first chek pid prop exist
                                if (!PidProjectPartMng.HasProperty(pidPlObjId, propertyPair.PIDProperty))
                                {
                                    var pidClassName = PidProjectPartMng.GetObjectClassname(pidPlObjId);
                                    // Key format "PID|class|property", for example
                                    // "PID|Tank|Size", lets the shared MissingColumnsCheck set log
                                    // each missing column once instead of once per object.
                                    var checkedKey = "PID|" + pidClassName + "|" + propertyPair.PIDProperty;
                                    if (!ConfigsManager.MissingColumnsCheck.Contains(checkedKey))
                                    {
                                        Log.Warn($"Property '{propertyPair.PIDProperty}' does not exist for PID object '{pidPlObjId.RowId}' inside class '{pidClassName}'.");
                                        ConfigsManager.MissingColumnsCheck.Add(checkedKey);
                                    }
                                    allPropertiesExists = false;
                                }

                                //then chek p3d prop exist
                                if (!PipingDataLinksMng.HasProperty(p3dRowId, propertyPair.P3DProperty))
                                {
                                    var p3dClassName = PipingDataLinksMng.GetObjectClassname(p3dRowId);
                                    var checkedKey = "P3D|" + p3dClassName + "|" + propertyPair.P3DProperty;
                                    if (!ConfigsManager.MissingColumnsCheck.Contains(checkedKey))
                                    {
                                        Log.Warn($"Property '{propertyPair.P3DProperty}' does not exist for placed P3D object '{p3dRowId}' inside class '{p3dClassName}'.");
                                        allPropertiesExists = false;
                                        ConfigsManager.MissingColumnsCheck.Add(checkedKey);
                                    }
                                }

                                #endregion
                                if (allPropertiesExists)
                                {
                                    //get PnID property value
                                    string pidPropValue = PidProjectPartMng.GetObjectPropertyAsString(pidPlObjId, propertyPair.PIDProperty);

                                    //store PnID property value to 3d object prppperty
                                    PipingDataLinksMng.SetObjectProperty(p3dRowId, propertyPair.P3DProperty, pidPropValue);
                                }
                            }
                            catch (Exception)
                            {
                                //There was maybe some problem while getting or setting properties.
                                //Do nothing. Transfer of other properties from this mapping table is not affected
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[TransferPropertiesFromPIDToP3D] - ex", ex);

                PlantToolsCommon.GenericDialog.ShowError(903,
                    PlantToolResources.Resources.PlantToolsResources.ErrorText,
                    "[TransferPropertiesFromPIDToP3D] - " + ex.Message, ex);
            }
        }


        /// <summary>
        /// Parse string for P&amp;ID object row id or P&amp;ID GUID. 
        /// Since 2021 R1 p3d property supports also P&amp;ID GUID, p3d properties may contain "PropertyValue=PnPID:&lt;petGuid&gt;;" values.
        /// NOTE: We support both formats
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private PlantObjectId ParsePnPID(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // A row id found with isItem set takes its object type from the ACP database,
                // while others are wrapped as Placed; -1 gives PlantObjectId.Null.
                var foundPnIdRowId = PSDUtils.GetPnIdRowIdFromPetGuid(this.PidDataLinksMng, value, out var isItem);
                if (foundPnIdRowId > -1)
                {
                    if (isItem)
                    {
                        var patt = this.PidProjectPartMng.ACPDatabase.GetObjectType(foundPnIdRowId);
                        return new PlantObjectId(foundPnIdRowId, patt);
                    }
                    else
                    {
                        return new PlantObjectId(foundPnIdRowId, PlantObjectType.Placed);
                    }
                }
            }
            return PlantObjectId.Null;
        }

        private void OnPnPDb_SchemaChanged(object sender, PnPSchemaChangedEventArgs e)
        {
            // Reacts only to deletion of the configured P&ID class table, compared
            // case-insensitively. It reports the class's display name, stores the error in
            // LinkStatus and detaches itself through CleanUp, so no later schema events arrive.
            if (e.DatabaseAction == PnPDatabaseAction.DatabaseTableDeleted &&
                e.Table.Name.Equals(_linkConfig.PIDClassName, StringComparison.InvariantCultureIgnoreCase))
            {
                var message = string.Format(PlantToolResources.Resources.PlantToolsResources.ClassMissing, GetClassDisplayName(e.Table));
                AcPlant.EditorHelper.WriteMessage(_linkConfig.Name, message);
                _status.Error = new PlantProjectConfig.Exceptions.PSDException(message);
                this.CleanUp();
            }
        }

        #endregion
    }
}
