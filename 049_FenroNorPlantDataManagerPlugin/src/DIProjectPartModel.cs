/*
 * Links one plant project part's data links manager to a change-tracking layer, and uses it to
 * accept or reject pending property changes, push imported property changes into drawings, and
 * draw temporary red revision clouds around changed objects. SetObjectsProperties groups changes
 * by drawing and opens each drawing in turn. It applies user-sourced changes before the rest, then
 * accepts the data-link changes and saves the drawing; tag values that are not unique are applied
 * in a later loop. Cloud state lives in three dictionaries keyed by drawing id: objects to mark,
 * clouds on screen, and clouds waiting to be erased. Data-link events start a 5000 ms timer whose
 * tick refreshes cached data and data views, and _docIdsList decides which drawings the code may
 * close.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Reflection;

using log4net;

using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;

using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.DataObjects.Synchronization;
using Autodesk.ProcessPower.ProjectManager;


using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.AcPlant;
using FenroNor.AcPlant.DataViews;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.ElriTor.Enums;
using PD = FenroNor.PlantDataManagerCommon;
using FenroNor.DataCacheLibrary;
using FenroNor.PlantToolResources.Resources;
using FenroNor.ElriTor.Tag;
using FenroNor.PlantProjectCollaboration;

using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Part model for one project part (P&amp;ID or Piping), built on BaseProjectPartModel and tied
    /// to the owning DIProjectModel; _projectPart comes from the base class and gives access to the
    /// data links manager, project database and project files.
    /// </summary>
    class DIProjectPartModel : BaseProjectPartModel
    {
        #region private members
        /// <summary>
        /// Timer interval in milliseconds. A System.Windows.Forms.Timer ticks on the UI thread, so
        /// the data refresh runs 5 seconds after StartTimer first starts it.
        /// </summary>
        private const int UpdateTimerInterval = 5000;

        /// <summary>
        /// Owning project model; ChangesManager and NPOxUtils are both read through it on every
        /// access.
        /// </summary>
        private readonly DIProjectModel _prjMng;

        // Revision Clouds
        private readonly Dictionary<int, PpObjectIdArray> _revisionedObjCol = new Dictionary<int, PpObjectIdArray>();
        /// <summary>
        /// _revisionCloudCol holds the clouds currently shown as transients, by drawing id.
        /// _revisionedObjCol, declared above, holds the placed objects that should carry a cloud in
        /// each drawing. Both are rebuilt by ShowRevisionClouds.
        /// </summary>
        private readonly Dictionary<int, List<Drawable>> _revisionCloudCol = new Dictionary<int, List<Drawable>>();
        /// <summary>
        /// Clouds moved out of _revisionCloudCol by Show/HideRevisionClouds. They stay on screen
        /// until RemoveOldObjects erases them, which happens only when that drawing's document goes
        /// through UpdateDocumentRevisionObjects.
        /// </summary>
        private readonly Dictionary<int, List<Drawable>> _revisionCloudToEraseCol = new Dictionary<int, List<Drawable>>();
        /// <summary>
        /// Set by ShowRevisionClouds and cleared by HideRevisionClouds; every accept and reject
        /// method reads it to decide whether to rebuild the clouds after changing the change set.
        /// </summary>
        private bool _showingRevisionClouds = false;
        
        // For maintaining timing while using the AutoCAD DataLink Manager
        private readonly DataLinksManager _dlm;

        /// <summary>
        /// Drawing ids that the data links manager knows (id &gt; 0). CloseDrawings, CloseDrawing
        /// and the read-only branches close only drawings not in this list; an empty list lets them
        /// close any drawing they reach.
        /// </summary>
        private List<int> _docIdsList = new List<int>(); // List of doc ids which have open when DI was loaded

        private FenroNor.PlantDataManagerCommon.ToFromUpdater _toFromUpdater;
        /// <summary>
        /// Guards Initialize so that its managers are created only once per instance.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Created lazily by StartTimer, stopped by StopTimer and the tick handler, and disposed
        /// and nulled in Dispose.
        /// </summary>
        private System.Windows.Forms.Timer _updateTimer;

        /// <summary>
        /// Fetches the logger from LogHelper on every access instead of caching it; static, so
        /// CreateRevisionCloud can use it too.
        /// </summary>
        private static ILog Log
        {
            get
            {
                return FenroNor.PlantToolLogger.LogHelper.Log();
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Subscribes to the data links manager's operation event so data-link edits can schedule a
        /// data refresh; the subscription keeps this instance reachable from the manager until
        /// Dispose removes it.
        /// </summary>
        public DIProjectPartModel( DIProjectModel projectModel, ProjectPartManager projectPart ) : base( projectPart )
        {
            _prjMng = projectModel;

            _dlm = _projectPart.DataLinksManager;
            _dlm.DataLinkOperationOccurred += OnDataLink_OperationOccurred;
        }

        /// <summary>
        /// Order: base cleanup, then unsubscribe so no new timer start can arrive, then stop and
        /// release the timer. Any exception from stopping or disposing the timer is swallowed so
        /// Dispose does not throw from that step.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            _dlm.DataLinkOperationOccurred -= OnDataLink_OperationOccurred;

            try
            {
                if ( _updateTimer != null )
                {
                    _updateTimer.Stop();
                    _updateTimer.Dispose();
                    _updateTimer = null;
                }
            }
            catch ( Exception )
            {
            }
        }
        #endregion
       
        #region internal properties

        /// <summary>
        /// Looked up again from the project model by part type on each access, never cached here;
        /// callers below check it for null before use, except ClearChanges.
        /// </summary>
        internal ProjectPartChangesManager ChangesManager
        {
            get
            {
                return _prjMng.ChangesManager.GetPartChangesManager( _projectPart.PartType );
            }
        }

        private TagPartValueProvider _tagPartValueProvider = null;
        /// <summary>
        /// Created on first access with the changes manager current at that moment and reused
        /// afterwards; Initialize touches it so the TagManager shares the same provider.
        /// </summary>
        internal TagPartValueProvider TagPartValueProvider
        {
            get
            {
                if (_tagPartValueProvider == null)
                    _tagPartValueProvider = new TagPartValueProvider( _projectPart, ChangesManager );
                return _tagPartValueProvider;
            }
        }

        private FenroNor.PlantDataManagerCommon.AcquisitionManager _acqMng = null;
        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        internal FenroNor.PlantDataManagerCommon.AcquisitionManager AcquisitionManager
        {
            get { return _acqMng; }
        }

        private TagManager _tagManager = null;
        /// <summary>
        /// Null until Initialize runs. SetObjectsProperties calls TagManager.IsTagUnique for
        /// complete tag values, so Initialize must come before an import that carries Tag changes.
        /// </summary>
        internal TagManager TagManager
        {
            get { return _tagManager; }
        }

        internal DIProjectModel ProjectModel
        {
            get
            {
                return _prjMng;
            }
        }

        internal INPOUtils NPOxUtils
        {
            get {
                return _prjMng.NPOxUtils;
            }
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Runs its body once. The acquisition manager and tag manager are built with the current
        /// ChangesManager before ChangesManager.Initialize is called, and the flag is set first, so
        /// a second call returns at once even if this one threw.
        /// </summary>
        internal void Initialize()
        {
            if ( !_initialized )
            {
                _initialized = true;
                _acqMng = new AcquisitionManager( _projectPart, ChangesManager );
                _tagManager = new TagManager( _projectPart, ChangesManager, TagPartValueProvider );

                _toFromUpdater = new FenroNor.PlantDataManagerCommon.ToFromUpdater( _projectPart.Database, ChangesManager );
                ChangesManager.Initialize();
            }
        }

        /// <summary>
        /// Returns an empty list, not null, when no changes manager exists for this part type.
        /// </summary>
        internal List<string> GetDrawingsWithChanges()
        {
            if ( ChangesManager != null )
            {
                return ChangesManager.GetDrawingsWithChanges();
            }
            return new List<string>();
        }

        /// <summary>
        /// Returns 0 when no changes manager exists, so callers can treat "no manager" as "no
        /// changes".
        /// </summary>
        internal int GetTotalChangeCount()
        {
            if ( ChangesManager == null )
                return 0;
            return ChangesManager.GetTotalChangeCount();
        }

        /// <summary>
        /// All six accept/reject methods share one pattern: apply the change through the changes
        /// manager, rebuild clouds if they are showing so that resolved objects lose their cloud,
        /// then refresh data views. With no changes manager they do nothing.
        /// </summary>
        internal void AcceptAllChanges()
        {
            if ( ChangesManager != null )
            {
                ChangesManager.AcceptAllChanges();
                if ( _showingRevisionClouds )
                {
                    ShowRevisionClouds();
                }
                RefreshDataViews( true );
            }
        }

        /// <summary>
        /// Accepts only the changes of the drawing with the given guid, then rebuilds clouds and
        /// views the same way as AcceptAllChanges.
        /// </summary>
        internal void AcceptDrawingChanges( string dwgGuid )
        {
            if ( ChangesManager != null )
            {
                ChangesManager.AcceptDrawingChanges( dwgGuid );
                if ( _showingRevisionClouds )
                {
                    ShowRevisionClouds();
                }
                RefreshDataViews( true );
            }
        }

        internal void RejectDrawingChanges( string dwgGuid )
        {
            if ( ChangesManager != null )
            {
                ChangesManager.RejectDrawingChanges( dwgGuid );
                if ( _showingRevisionClouds )
                {
                    ShowRevisionClouds();
                }
                RefreshDataViews( true );
            }
        }

        /// <summary>
        /// Each pair names a data row and one property name, so only those row/property changes are
        /// accepted.
        /// </summary>
        internal void AcceptChanges( List<KeyValuePair<PelberaDataRow, string>> objPropPairs )
        {
            if ( ChangesManager != null )
            {
                ChangesManager.AcceptChanges( objPropPairs );
                if ( _showingRevisionClouds )
                {
                    ShowRevisionClouds();
                }
                RefreshDataViews( true );
            }
        }

        /// <summary>
        /// Mirror of AcceptChanges for the same row/property pairs.
        /// </summary>
        internal void RejectChanges( List<KeyValuePair<PelberaDataRow, string>> objPropPairs )
        {
            if ( ChangesManager != null )
            {
                ChangesManager.RejectChanges( objPropPairs );
                if ( _showingRevisionClouds )
                {
                    ShowRevisionClouds();
                }
                RefreshDataViews( true );
            }
        }

        internal void RejectAllChanges()
        {
            if ( ChangesManager != null )
            {
                ChangesManager.RejectAllChanges();
                if ( _showingRevisionClouds )
                {
                    ShowRevisionClouds();
                }
                RefreshDataViews( true );
            }
        }

        /// <summary>
        /// Replaces the list with a fresh one built from every open document whose database has a
        /// drawing id greater than 0; run it before an import so that drawings the user already had
        /// open are never closed by this class.
        /// </summary>
        internal void CollectAlreadyOpenDrawings()
        {
            _docIdsList = new List<int>();
            foreach ( Document doc in Application.DocumentManager )
            {
                if ( _dlm.GetDrawingId( doc.Database ) > 0 )
                    _docIdsList.Add( _dlm.GetDrawingId( doc.Database ) );
            }
        }

        /// <summary>
        /// Unlike the accept/reject methods, this calls ChangesManager without a null check.
        /// </summary>
        internal void ClearChanges()
        {
            ChangesManager.ClearChanges();
        }

        /// <summary>
        /// Splits changes by drawing. drawings lists drawing ids in first-seen order;
        /// dwgChangesDict maps each id to the changes whose row appears in it. A row placed in
        /// several drawings is listed under each. Example: row 10 in drawings 3 and 5 and row 11 in
        /// drawing 5 give drawings [3,5] and {3:[10], 5:[10,11]}.
        /// </summary>
        private void GroupChangesByDrawing( List<KeyValuePair<int, PropertyDataChange>> changes, out List<int> drawings, out Dictionary<int, List<KeyValuePair<int, PropertyDataChange>>> dwgChangesDict )
        {
            drawings = new List<int>();
            dwgChangesDict = new Dictionary<int, List<KeyValuePair<int, PropertyDataChange>>>();
            int rowId;
            foreach ( KeyValuePair<int, PropertyDataChange> data in changes )
            {
                rowId = data.Key;
                PropertyDataChange change = data.Value;

                // get rowid for the object type
                string objType;
                // Rows whose class name cannot be read are dropped from every drawing, so they are
                // neither applied nor reported as skipped.
                try
                {
                    objType = _dlm.GetObjectClassname( rowId );
                }
                catch ( Exception )
                {
                    continue;
                }

                // In a P&ID part, objects other than pipe/signal line groups must have data links;
                // unlinked rows are logged and dropped.
                if ( _projectPart.PartType == ProjectPartType.PnId && objType != "PipeLineGroup" && objType != "SignalLineGroup" && !_dlm.HasLinks( rowId ) )
                {
                    Log.WarnFormat( "Object {0} does not have links", rowId );
                    continue;
                }

                // Line groups are not placed entities themselves, so their drawings come from the
                // project database via a Pipeline object id instead of from linked entity ids.
                if ( objType == "PipeLineGroup" || objType == "SignalLineGroup" || objType == "P3dLineGroup" )
                {
                    List<int> dwgIds = Database.GetObjectDrawingIds( new PlantObjectId( rowId, PlantObjectType.Pipeline ) );
                    // A line group with no drawing list is dropped.
                    if ( dwgIds == null )
                        continue;
                    foreach ( int dwgId in dwgIds )
                    {
                        if ( !drawings.Contains( dwgId ) )
                        {
                            drawings.Add( dwgId );
                        }
                        if ( !dwgChangesDict.ContainsKey( dwgId ) )
                        {
                            List<KeyValuePair<int, PropertyDataChange>> l = new List<KeyValuePair<int, PropertyDataChange>>();
                            dwgChangesDict.Add( dwgId, l );
                        }
                        dwgChangesDict[dwgId].Add( new KeyValuePair<int, PropertyDataChange>( rowId, change ) );
                    }
                }
                else
                {
                    // Every placed entity linked to the row adds the change to that entity's
                    // drawing; the duplicate checks keep each drawing id once in both outputs.
                    PpObjectIdArray objIdArr = _dlm.FindAcPpObjectIds( rowId, false );
                    foreach ( PpObjectId id in objIdArr )
                    {
                        if ( !drawings.Contains( id.DwgId ) )
                        {
                            drawings.Add( id.DwgId );
                        }
                        if ( !dwgChangesDict.ContainsKey( id.DwgId ) )
                        {
                            List<KeyValuePair<int, PropertyDataChange>> l = new List<KeyValuePair<int, PropertyDataChange>>();
                            dwgChangesDict.Add( id.DwgId, l );
                        }
                        dwgChangesDict[id.DwgId].Add( new KeyValuePair<int, PropertyDataChange>( rowId, change ) );
                    }
                }
            }
        }

        /// <summary>
        /// Applies property changes drawing by drawing and returns the changes that could not be
        /// applied: drawings that could not be opened, read-only drawings, and drawings reached
        /// after a cancel request. Rows that were deleted, and pass-1 values already equal to the
        /// database, are silently dropped and not returned. Any failure while applying or saving
        /// rejects data-link changes and throws a PDMException.
        /// </summary>
        internal List<KeyValuePair<int, PropertyDataChange>> SetObjectsProperties( List<KeyValuePair<int, PropertyDataChange>> changes )
        {
            var skippedObjList = new List<KeyValuePair<int, PropertyDataChange>>();
            // -1 means "no row started yet"; the inner catch adds the row id to the message only
            // when a row was being processed.
            var rowIdBeingProcessed = -1;
            // Tag changes whose complete value is not unique, by drawing; they are assigned only
            // after every drawing has been processed.
            var tagChanges = new Dictionary<int, List<KeyValuePair<int, PropertyDataChange>>>();

            // Uses the caller's shared progress session if one exists; otherwise a local one is
            // created below and finished and disposed in the finally block.
            ImportProgressSession session = Manager.Instance.ImportProgress;
            bool localSession = false;

            var sw = Stopwatch.StartNew();
            // Paired with EndPlantDataManagerImport in the finally block, so the import flag is
            // cleared even when an exception escapes.
            AllModuleStaticVariableStorage.BeginPlantDataManagerImport();
            try
            {
                List<int> drawings;
                Dictionary<int, List<KeyValuePair<int, PropertyDataChange>>> dwgChangesDict;


                GroupChangesByDrawing( changes, out drawings, out dwgChangesDict );
                Log.Debug( $"Dwg with changes: {drawings.Count}" );

                if ( drawings.Count == 0 )
                    return skippedObjList;
                var dwgCount = 0;

                // A session that fails to construct is logged and the import continues without
                // progress reporting.
                if ( session == null )
                {
                    try
                    {
                        session = new ImportProgressSession( drawings.Count, changes.Count, false ); // note: will be finalized at end of import
                        localSession = true;
                    }
                    catch ( Exception ex )
                    {
                        Log.Error( "[SetObjectsProperties] - failed to create progress session", ex );
                        session = null; // continue without progress
                    }
                }

                // Update totals
                session?.SetTotalsIfUnknown( drawings.Count, changes.Count );

                // Pass 0 selects changes whose source is the user, pass 1 selects all others, so
                // each change runs in exactly one pass.
                bool FilterObjects( KeyValuePair<int, PropertyDataChange> data, int passIndex )
                {
                    var change = data.Value;
                    return passIndex == 0 ? change.ChangeSource == ChangeSource.User : change.ChangeSource != ChangeSource.User;
                }


                // Drawings are handled in the order GroupChangesByDrawing first met them.
                foreach ( var dwgId in drawings )
                {
                    // Honor cooperative cancel
                    if ( session != null && session.IsCancelRequested )
                    {
                        Log.Debug( "[SetObjectsProperties] - import cancelled by user" );
                        // After a cancel request every later drawing takes this branch too, so all
                        // of its changes end up in the skipped list and none are applied.
                        skippedObjList.AddRange( dwgChangesDict[dwgId] );
                        continue;
                    }

                    // Step drawing count using a friendlier name: just file name
                    session?.StepDrawing( GetDrawingDisplayName( dwgId ), dwgChangesDict[dwgId].Count );

                    Log.Debug( $"Processing dwg: {dwgCount++} {dwgId}  Count:{dwgChangesDict[dwgId].Count}" );

                    // open the drawing to apply changes silently
                    var swOpen = Stopwatch.StartNew( );
                    // Opens the drawing if it is not open and activates it; null comes back when
                    // the file is locked by another process.
                    var doc = OpenDrawing( dwgId, true );
                    swOpen.Stop( );
                    if ( Log.IsDebugEnabled ) Log.Debug( $"[ImportPerf] dwg {dwgId}: open={swOpen.ElapsedMilliseconds}ms" );
                    if ( doc == null )
                    {
                        skippedObjList.AddRange( dwgChangesDict[dwgId] );
                        session?.AddSkippedDrawing( GetDrawingDisplayName( dwgId ), PlantToolsResources.PDMImport_Skip_NotOpened );
                        continue;
                    }

                    // A read-only drawing cannot be saved, so its changes are skipped and
                    // reported; it is closed only if this session opened it.
                    if ( doc.IsReadOnly )
                    {
                        // Skip the drawing, it is not checked out
                        skippedObjList.AddRange( dwgChangesDict[dwgId] );
                        session?.AddSkippedDrawing( GetDrawingDisplayName( dwgId ), PlantToolsResources.PDMImport_Skip_ReadOnly );

                        // if the drawing was not opened by the user, then close it
                        if ( !_docIdsList.Contains( dwgId ) )
                        {
                            CloseDrawing( dwgId );
                        }
                        continue;
                    }

                    // ZoomExtents is called late-bound on the COM application object through
                    // reflection; a failure is logged and the import goes on.
                    if ( Manager.Instance.Settings.ImportSettings.Zoom2ExtentsAcceptAll )
                    {
                        try
                        {
                            object acadApp = Autodesk.AutoCAD.ApplicationServices.Application.AcadApplication;
                            acadApp.GetType().InvokeMember( "ZoomExtents",
                                BindingFlags.InvokeMethod, null,
                                acadApp, null );
                        }
                        catch ( Exception ex )
                        {
                            // Notes: Zoom Extents may fail if no drawing is opened,
                            //        when the DataLinks are loaded from AutoCAD.ini
                            Log.Error( $"[SetObjectsProperties] - ZoomExtents failure", ex );
                        }
                    }

                    try
                    {
                        var swApplyChanges = Stopwatch.StartNew( );
                        // Two passes over the same change list. Example: a user change to Tag and
                        // a synchronised change to Size in one drawing: pass 0 applies Tag and
                        // pass 1 applies Size.
                        for ( int iPass = 0; iPass < 2; iPass++ )
                        {
                            var dwgChanges = dwgChangesDict[dwgId];
                            foreach ( var data in dwgChanges )
                            {
                                rowIdBeingProcessed = data.Key;
                                var change = data.Value;
                                // do user updates before non user updates
                                if ( !FilterObjects( data, iPass ) )
                                {
                                    continue;
                                }
                                // check to make sure this object hasn't been deleted
                                if ( !IsValidObjectId( rowIdBeingProcessed ) )
                                {
                                    Log.DebugFormat( "Row was deleted: {0}", rowIdBeingProcessed );
                                    continue;
                                }

                                // Only in pass 1, a change whose new value already equals the
                                // database value is dropped unless its acquisition mode also
                                // changed. Example: new "150" with database "150" and no mode
                                // change is dropped.
                                if ( iPass == 1 )
                                {
                                    var dbValue = GetDbProperty( rowIdBeingProcessed, change.PropertyName );
                                    if ( ValueComparer.AreValuesEqual( change.PDMNewValue, dbValue ) &&
                                        !change.IsAcquisitionModeChanged )
                                    {
                                        continue;
                                    }
                                }

                                // Tag changes are held apart: they never go through SetProperties
                                // and are handled by the tag branch below.
                                PropertyDataChange tagPropChange = null;
                                if ( change.PropertyName == "Tag" )
                                {
                                    tagPropChange = change;
                                }

                                StringCollection propNames = new StringCollection();
                                StringCollection propValues = new StringCollection();
                                // Only a changed, non-Tag value is sent, as one name/value pair
                                // with the new value turned into a string.
                                if ( !ReferenceEquals( change, tagPropChange ) && change.IsValueChanged )
                                {
                                    propNames.Add( change.PropertyName );
                                    propValues.Add( change.PDMNewValue.ToString() );
                                }

                                if ( propNames.Count > 0 && propValues.Count > 0 )
                                {
                                    try
                                    {
                                        // If the data links manager rejects the write, the value
                                        // is written straight into the project database row
                                        // instead.
                                        _dlm.SetProperties( rowIdBeingProcessed, propNames, propValues );
                                    }
                                    catch ( Exception )
                                    {
                                        SetPropertiesFallback( rowIdBeingProcessed, propNames, propValues );
                                    }
                                }

                                // A complete tag that is not unique among placed objects is
                                // deferred to the loop after all drawings; any other changed tag
                                // is assigned now through the "TargetObject.Tag" property path.
                                if ( tagPropChange != null && tagPropChange.IsValueChanged )
                                {
                                    if ( TagUtils.IsComplete( tagPropChange.PDMNewValue.ToString() ) &&
                                        !TagManager.IsTagUnique( new PlantObjectId( rowIdBeingProcessed, PlantObjectType.Placed ), tagPropChange.PDMNewValue.ToString() ) )
                                    {
                                        if ( !tagChanges.ContainsKey( dwgId ) )
                                        {
                                            tagChanges.Add( dwgId, new List<KeyValuePair<int, PropertyDataChange>>() );
                                        }
                                        tagChanges[dwgId].Add( data );
                                    }
                                    else
                                    {
                                        FormatToolsUtil ftu = new FormatToolsUtil( );
                                        ftu.AssignProperty( tagPropChange.PDMNewValue.ToString(), "TargetObject.Tag", rowIdBeingProcessed, _dlm );
                                    }
                                }

                                // Maps the new acquisition mode to a stored status: Override gives
                                // ManualChangeApplied, Acquire gives ManualChangeOnGoing; any
                                // other mode leaves the status alone. GetCurrentDbAcquisitionMode
                                // reads these back.
                                if ( change.IsAcquisitionModeChanged )
                                {
                                    if ( change.AcquisitionModeNewValue == AcquisitionMode.Override )
                                    {
                                        _projectPart.Project.SetAcquisitionStatus( rowIdBeingProcessed, change.PropertyName, AcquisitionStatus.ManualChangeApplied );
                                    }
                                    else if ( change.AcquisitionModeNewValue == AcquisitionMode.Acquire )
                                    {
                                        _projectPart.Project.SetAcquisitionStatus( rowIdBeingProcessed, change.PropertyName, AcquisitionStatus.ManualChangeOnGoing );
                                    }
                                }
                            }
                        }
                        swApplyChanges.Stop( );
                        if ( Log.IsDebugEnabled ) Log.Debug( $"[ImportPerf] dwg {dwgId}: applyChanges={swApplyChanges.ElapsedMilliseconds}ms" );
                    }
                    catch ( Exception ex )
                    {
                        Log.Error( "[SetObjectsProperties] - rowId: " + rowIdBeingProcessed, ex );
                        RejectdDlmChanges( drawings, true );

                        // enrich exception to include row id
                        if ( rowIdBeingProcessed != -1 )
                        {
                            string exceptionStr = $"Failed to set properties for object PnPID={rowIdBeingProcessed}.";
                            if ( !string.IsNullOrEmpty( ex.Message ) )
                            {
                                exceptionStr = $"{exceptionStr} Details: {ex.Message}";
                            }
                            // add error code if available for DLException
                            if ( ex is DLException dlEx )
                            {
                                exceptionStr += $" ErrorCode: {dlEx.ErrorCode}";
                            }
                            throw new PDMException( exceptionStr, ex );
                        }
                        throw;
                    }
                    // Each drawing is accepted and saved right after its changes are applied,
                    // before the next drawing is opened; a failure here rejects pending changes
                    // and rethrows.
                    try
                    {
                        var swAcceptAndSave = Stopwatch.StartNew( );
                        AccepDlmChanges( new List<int> { dwgId } );

                        //Ensures proper running of commands to clean graphics from reports,
                        //and updates the drawing with new properties
                        SaveDrawing( dwgId );
                        swAcceptAndSave.Stop( );
                        if ( Log.IsDebugEnabled ) Log.Debug( $"[ImportPerf] dwg {dwgId}: acceptAndSave={swAcceptAndSave.ElapsedMilliseconds}ms" );
                    }
                    catch ( Exception ex )
                    {
                        Log.Error( "[SetObjectsProperties] - accepting", ex );
                        RejectdDlmChanges( drawings, true );
                        throw;
                    }
                }

                // Second round for deferred tags: each drawing still open is activated, its tags
                // are assigned, and it is accepted and saved again. Assignment failures are
                // ignored, and accept/save failures are only logged.
                foreach ( var dwgId in tagChanges.Keys )
                {
                    var database = _dlm.GetDrawing( dwgId );
                    var doc = Application.DocumentManager.GetDocument( database );
                    if ( doc == null )
                    {
                        continue;
                    }
                    if ( Application.DocumentManager.MdiActiveDocument != doc )
                    {
                        Application.DocumentManager.MdiActiveDocument = doc;
                    }
                    FormatToolsUtil ftu = new FormatToolsUtil( );
                    foreach ( var data in tagChanges[dwgId] )
                    {
                        try
                        {
                            ftu.AssignProperty( data.Value.PDMNewValue.ToString(), "TargetObject.Tag", data.Key, _dlm );
                        }
                        catch ( Exception )
                        {
                        }
                    }
                    try
                    {
                        AccepDlmChanges( new List<int> { dwgId } );
                        SaveDrawing( dwgId );
                    }
                    catch ( Exception ex )
                    {
                        Log.Error( "[SetObjectsProperties] - accepting", ex );
                    }
                }
                return skippedObjList;
            }
            catch ( Exception ex )
            {
                throw new PDMException( ex.Message, ex.InnerException );
            }
            finally
            {
                AllModuleStaticVariableStorage.EndPlantDataManagerImport( );
                sw.Stop( );
                if ( Log.IsDebugEnabled ) Log.Debug( $"[ImportPerf] SetObjectsProperties total={sw.ElapsedMilliseconds}ms" );
                Log.Debug( "[SetObjectProperties] - end" );
                session?.AddResult( changes.Count - skippedObjList.Count, skippedObjList.Count );

                if ( localSession && session != null )
                {
                    session.Finish( );
                    session.Dispose( );
                }
            }
        }

        /// <summary>
        /// Resolves drawing id → drawing guid → project file → local path and returns only the file
        /// name, for progress and skip messages. Example: a path ending in PID-001.dwg gives
        /// "PID-001.dwg"; a blank path or any failure gives the id, e.g. 7 gives "7".
        /// </summary>
        private string GetDrawingDisplayName( int dwgId )
        {
            try
            {
                var guid = _dlm.GetDrawingGuid( dwgId );
                var file = _projectPart.Project.GetDwgFile( guid );
                var full = _projectPart.Project.GetLocalResolvedFilePath( file );
                if ( !string.IsNullOrWhiteSpace( full ) )
                    return System.IO.Path.GetFileName( full );
            }
            catch ( Exception ex )
            {
                Log.Error($"[GetDrawingDisplayName]", ex);
            }

            // Fallback to dwgId if we could not resolve
            return dwgId.ToString();
        }

        /// <summary>
        /// Reads the row with only its PnPID column; a null row means the object no longer exists
        /// in the project database.
        /// </summary>
        internal bool IsValidObjectId( int rowId )
        {
            // NOTE: This should mimic the behavior dlm.SetProperties( rowIdBeingProcessed, propNames, propValues );
            var propNames = new StringCollection
                { // check for ID property, only property guaranteed to always be present
                    "PnPID"
                };
            var row = _dlm.GetPnPDatabase( ).GetRow( rowId, propNames );
            return row != null;
        }
        
        /// <summary>
        /// Returns null for a missing row; otherwise the values come back in the same order as
        /// propNames.
        /// </summary>
        internal StringCollection GetProperties( int rowId, StringCollection propNames )
        {
            if ( !IsValidObjectId( rowId ) )
                return null;
            return _dlm.GetProperties( rowId, propNames, true );
        }

        /// <summary>
        /// Collects distinct line-group row ids from relationship rows. P&amp;ID reads the
        /// "PipeLineGroup" value and Piping reads "LineGroup"; any other part type gives an empty
        /// list. Example: values "12", "12", "x", "15" give [12, 15].
        /// </summary>
        internal List<int> GetPipeLineGroupsInProject()
        {
            List<int> rowIds = new List<int>();
            PnPDatabase db = _dlm.GetPnPDatabase();
            if ( this.PartType == ProjectPartType.PnId )
            { // P&ID
                foreach ( PnPRelationship rel in db.RelationshipTypes["PipeLineGroupRelationship"].Select() )
                {
                    // PipeLineGroup and SignalLineGroup are one to one on pipe line group project
                    object obj = rel.PropertyValues["PipeLineGroup"];
                    if ( obj != null )
                    {
                        int id;
                        // Values that do not parse as an integer are skipped.
                        if ( !Int32.TryParse( obj.ToString(), out id ) )
                        {
                            continue;
                        }
                        if ( !rowIds.Contains( id ) )
                        {
                            rowIds.Add( id );
                        }
                    }
                }
            }
            else if ( this.PartType == ProjectPartType.Piping ) // P3D
            {
                foreach ( PnPRelationship rel in db.RelationshipTypes["P3dLineGroupPartRelationship"].Select() )
                {
                    object obj = rel.PropertyValues["LineGroup"];
                    if ( obj != null )
                    {
                        int id;
                        if ( !Int32.TryParse( obj.ToString(), out id ) )
                        {
                            continue;
                        }
                        if ( !rowIds.Contains( id ) )
                        {
                            rowIds.Add( id );
                        }
                    }
                }
            }
            return rowIds;
        }

        /// <summary>
        /// True only when the row's class has a table in the project database and that table
        /// IsKindOf the given class name; an empty class name or any exception gives false.
        /// </summary>
        internal bool IsObjectOfClassType( int rowId, string className )
        {
            PnPDatabase db = _dlm.GetPnPDatabase();
            if ( db != null )
            {
                try
                {
                    string objType = _dlm.GetObjectClassname( rowId );
                    if ( string.IsNullOrEmpty( objType ) )
                    {
                        return false;
                    }

                    if ( db.Tables.Contains( objType ) && db.Tables[objType].IsKindOf( className ) )
                    {
                        return true;
                    }

                }
                catch ( System.Exception )
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first value read for the property, or null when the row lacks it, nothing
        /// comes back, or reading fails. In the import's pass 1 a null is what the new value is
        /// compared with.
        /// </summary>
        internal string GetDbProperty( int rowId, string propName )
        {
            try
            {
                if ( _dlm.HasProperty( rowId, propName ) )
                {
                    StringCollection names = new StringCollection();
                    names.Add( propName );
                    StringCollection values = _dlm.GetProperties( rowId, names, true );
                    if ( values != null && values.Count > 0 )
                    {
                        return values[0];
                    }
                }
            }
            catch ( Exception ex )
            {
                // A failure reading the property should not abort the import; log it and go on.
                Log.Warn("[GetDbProperty] - ex, RowId: " + rowId + " " + propName, ex);
            }
            return null;
        }

        /// <summary>
        /// With dwgId -1 the first linked entity is used; otherwise only an entity in that drawing.
        /// Nothing happens when the lookup fails or no entity matches; otherwise the drawing is
        /// opened or activated and the view zooms to the entity.
        /// </summary>
        internal void ZoomToObject( int rowId, int dwgId )
        {
            PpObjectIdArray idArr = null;
            try
            {
                idArr = _dlm.FindAcPpObjectIds( rowId );
            }
            catch ( Exception )
            {
            }
            if ( idArr == null || idArr.Count == 0 )
                return;

            PpObjectId acadObjId = PpObjectId.Null;
            if ( dwgId != -1 )
            {
                foreach ( PpObjectId id in idArr )
                {
                    if ( id.DwgId == dwgId )
                    {
                        acadObjId = id;
                        break;
                    }
                }
            }
            else
                acadObjId = idArr.First.Value;

            if ( !acadObjId.IsNull )
            {
                Document doc = OpenDrawing( acadObjId.DwgId, true );
                ObjectId objId = _dlm.MakeAcDbObjectId( acadObjId );
                FenroNor.AcPlant.Project.ProjectUtils.ZoomToObject( doc, objId, true, true );
            }
        }

        /// <summary>
        /// P&amp;ID only. Sets the showing flag before the changes-manager check, rebuilds the
        /// per-drawing object map, and moves the clouds on screen into the erase map. Only the
        /// active document is redrawn now; other drawings are redrawn when their document is
        /// activated or created.
        /// </summary>
        internal void ShowRevisionClouds()
        {
            try
            {
                if ( _projectPart.PartType != ProjectPartType.PnId )
                {
                    return;
                }
                _showingRevisionClouds = true;
                if ( ChangesManager == null )
                {
                    return;
                }
                List<PlantObjectId> rowIds = ChangesManager.GetChangedObjectIds();
                _revisionedObjCol.Clear();
                // Set aside clouds to remove for later removal through an Update operation
                foreach ( var dwgId in _revisionCloudCol.Keys )
                {
                    if ( !_revisionCloudToEraseCol.ContainsKey( dwgId ) )
                    {
                        _revisionCloudToEraseCol.Add( dwgId, new List<Drawable>() );
                    }
                    foreach ( Drawable d in _revisionCloudCol[dwgId] )
                    {
                        _revisionCloudToEraseCol[dwgId].Add( d );
                    }
                }
                _revisionCloudCol.Clear();

                if ( rowIds != null )
                {
                    foreach ( var rowId in rowIds )
                    {
                        // Only placed objects get clouds; each linked entity of the row is added
                        // under its own drawing id.
                        if ( rowId.IsPlaced )
                        {
                            var idArr = _dlm.FindAcPpObjectIds( (int)rowId.RowId );
                            foreach ( PpObjectId objId in idArr )
                            {
                                // PpObjectIdArray is appended to through its
                                // LinkedList<PpObjectId> view.
                                if ( _revisionedObjCol.ContainsKey( objId.DwgId ) )
                                {
                                    ( (LinkedList<PpObjectId>)_revisionedObjCol[objId.DwgId] ).AddLast( objId );
                                }
                                else
                                {
                                    _revisionedObjCol.Add( objId.DwgId, new PpObjectIdArray() );
                                    ( (LinkedList<PpObjectId>)_revisionedObjCol[objId.DwgId] ).AddLast( objId );
                                }
                            }
                        }
                    }
                }

                if ( Application.DocumentManager.MdiActiveDocument != null )
                {
                    UpdateDocumentRevisionObjects( Application.DocumentManager.MdiActiveDocument );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( "[ShowRevisionClouds] - exception", ex );
            }
        }

        /// <summary>
        /// Clears the flag and the object map and moves the shown clouds into the erase map. The
        /// active drawing's clouds are erased now; other drawings keep theirs until their document
        /// next goes through UpdateDocumentRevisionObjects.
        /// </summary>
        internal void HideRevisionClouds()
        {
            try
            {
                _showingRevisionClouds = false;

                _revisionedObjCol.Clear();
                // Set aside clouds to remove for later removal through an Update operation
                foreach ( var dwgId in _revisionCloudCol.Keys )
                {
                    if ( !_revisionCloudToEraseCol.ContainsKey( dwgId ) )
                    {
                        _revisionCloudToEraseCol.Add( dwgId, new List<Drawable>() );
                    }
                    foreach ( Drawable d in _revisionCloudCol[dwgId] )
                    {
                        _revisionCloudToEraseCol[dwgId].Add( d );
                    }
                }
                _revisionCloudCol.Clear();

                Document doc = Application.DocumentManager.MdiActiveDocument;
                if ( doc != null )
                {
                    UpdateDocumentRevisionObjects( doc );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( "[HideRevisionClouds] - exception", ex );
            }
        }

        /// <summary>
        /// Copies the ids into a PnPRowIdArray in order and asks the data links manager to load
        /// those rows; a failure is logged as a warning and not passed on.
        /// </summary>
        internal void EnsureObjectsAreLoaded( int[] objIds )
        {
            PnPRowIdArray ids = new PnPRowIdArray();
            foreach ( int id in objIds )
            {
                ( (LinkedList<int>)ids ).AddLast( id );
            }
            try
            {
                _dlm.EnsureRowsLoaded( ids );
            }
            catch ( Exception ex )
            {
                Log.Warn( "[EnsureObjectsAreLoaded] - caught away exception", ex );
            }
        }

        /// <summary>
        /// On activation the drawing's clouds are brought in line with the current object map; null
        /// documents are ignored and errors are logged.
        /// </summary>
        internal void HandleDocument_Activated( Autodesk.AutoCAD.ApplicationServices.Document doc )
        {
            if ( doc == null )
            {
                return;
            }
            try
            {
                UpdateDocumentRevisionObjects( doc );
            }
            catch ( Exception ex )
            {
                Log.Error( "[OnDocumentManager_DocumentActivated] - exception", ex );
            }
        }

        /// <summary>
        /// A newly created or opened document gets its clouds drawn from the current object map.
        /// </summary>
        internal void HandleDocument_Created( Autodesk.AutoCAD.ApplicationServices.Document doc )
        {
            try
            {
                UpdateDocumentRevisionObjects( doc );
            }
            catch ( Exception ex )
            {
                Log.Error( "[OnDocumentManager_DocumentCreated] - exception", ex );
            }
        }

        /// <summary>
        /// Drops the cloud list of a closing drawing without erasing the transients, so a later
        /// update for that drawing id starts with new clouds.
        /// </summary>
        internal void HandleDocument_ToBeDestroyed( Autodesk.AutoCAD.ApplicationServices.Document doc )
        {
            try
            {
                int dwgId = _dlm.GetDrawingId( doc.Database );
                if ( _revisionCloudCol.ContainsKey( dwgId ) )
                {
                    _revisionCloudCol[dwgId].Clear();
                    _revisionCloudCol.Remove( dwgId );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( "[OnDocumentManager_DocumentToBeDestroyed] - exception", ex );
            }
        }

        /// <summary>
        /// Only the active document's clouds are redrawn when its lock mode changes.
        /// </summary>
        internal void HandleDocument_LockModeChanged( Autodesk.AutoCAD.ApplicationServices.Document doc )
        {
            try
            {
                if ( doc.IsActive )
                {
                    int dwgId = _dlm.GetDrawingId( doc.Database );
                    UpdateRevisionClouds( dwgId );
                }
            }
            catch ( Exception ex )
            {
                Log.Error( "[OnDocumentManager_DocumentLockModeChanged] - exception", ex );
            }
        }

        /// <summary>
        /// Reverse of the mapping used during import: ManualChangeOnGoing gives Acquire, Software
        /// gives Unknown, any other stored status gives Override; objects that are not placed, or
        /// have no stored status, give Unknown.
        /// </summary>
        internal AcquisitionMode GetCurrentDbAcquisitionMode( PlantObjectId objId, string propName )
        {
            if ( objId.IsPlaced )
            {
                AcquisitionStatus? acqStatus = _projectPart.Project.GetAcquisitionStatus( (int)objId.RowId, propName );
                if ( acqStatus.HasValue )
                {
                    if ( acqStatus.Value == AcquisitionStatus.ManualChangeOnGoing )
                    {
                        return AcquisitionMode.Acquire;
                    }
                    else if ( acqStatus.Value == AcquisitionStatus.Software )
                    {
                        return AcquisitionMode.Unknown;
                    }
                    else
                    {
                        return AcquisitionMode.Override;
                    }
                }
            }
            return AcquisitionMode.Unknown;
        }

        /// <summary>
        /// DBMOD is read once before the loop, and the same value decides for every document
        /// closed. Drawings with no data-link id, or opened by the user before the session, are
        /// left open. Each other document gets a queued REGEN, then a save-and-close or a queued
        /// CLOSE.
        /// </summary>
        internal void CloseDrawings()
        {
            object dbMod = Autodesk.AutoCAD.ApplicationServices.Core.Application.GetSystemVariable( "DBMOD" );
            foreach ( Document doc in Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager )
            {
                int dwgId = _dlm.GetDrawingId( doc.Database );
                if ( dwgId <= 0 ) continue;          // no DLM record
                if ( _docIdsList == null ) continue;
                if ( _docIdsList.Contains( dwgId ) ) continue; // user had it open; don't close

                doc.SendStringToExecute( "_.REGEN\n", true, false, true );

                if ( System.Convert.ToInt16( dbMod ) != 0 )
                    doc.CloseAndSave( doc.Name );
                else
                    doc.SendStringToExecute( "_.CLOSE\n", true, false, true );
            }
        }

        /// <summary>
        /// Resolves the drawing id from the project file for the guid and returns at once for id -1
        /// or a drawing the user had open; data-link errors come back as PDMException.
        /// </summary>
        internal void CloseDrawing( string dwgGuid )
        {
            var drawingId = _projectPart.Project.GetDwgFile( dwgGuid ).Id;
            if ( drawingId == -1 ) return;

            // Do NOT close a drawing the user had open before the session started
            if ( _docIdsList != null && _docIdsList.Contains( drawingId ) ) return;

            try
            {
                var database = _dlm.GetDrawing( drawingId );
                var doc = Application.DocumentManager.GetDocument( database );

                // Respect original DBMOD behavior like CloseDrawings(), but only for this doc
                object dbMod = Application.GetSystemVariable( "DBMOD" );
                if ( Convert.ToInt16( dbMod ) != 0 ) // "DBMOD" (Database Modification Status; read-only) returns an integer value.
                    doc.CloseAndSave( doc.Name );
                else
                    doc.CloseAndDiscard( ); // avoids "The file is not closed gracefully..." in autocad.INI
            }
            catch ( DLException ex )
            {
                throw new PDMException( ex.Message, ex );
            }
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Every part gets project and drawing views of placed objects; Piping adds the two area
        /// views and P&amp;ID adds the reports view. Then one custom view handler is added for each
        /// custom view, with drawing or project scope and its levels copied in order.
        /// </summary>
        protected override List<ViewHandler> CreateDataViews()
        {
            List<ViewHandler> viewHandlers = new List<ViewHandler>();
            DataViewObjectType objType = DataViewObjectType.Placed;
            viewHandlers.Add( new ProjectViewHandler( _projectPart, ChangesManager, objType ) );
            viewHandlers.Add( new DrawingViewHandler( _projectPart, ChangesManager, objType ) );
            //P3D specific
            if ( _projectPart.PartType == ProjectPartType.Piping )
            {
                viewHandlers.Add( new ProjectAreaViewHandler( _projectPart, ChangesManager, objType ) );
                viewHandlers.Add( new DrawingAreaViewHandler( _projectPart, ChangesManager, objType ) );
            }
            if ( _projectPart.PartType == ProjectPartType.PnId )
            {
                //P&ID specific
                viewHandlers.Add( new ProjectReportsViewHandler( _projectPart, ChangesManager, objType, _projectPart.GetReports() ) );
            }
            //Both
            var customViews = _projectPart.GetCustomViews();
            foreach ( FenroNor.ElriTor.CustomViewItem cvi in customViews )
            {
                CustomDataView.CustomViewInfo cdvi = new CustomDataView.CustomViewInfo( cvi.IsDrawingScope ? DataViewScope.Drawing : DataViewScope.Project, cvi.Name );
                foreach ( FenroNor.ElriTor.CustomViewItem.Level level in cvi.Levels )
                {
                    cdvi.AddLevel( level.Object, level.Property );
                }
                viewHandlers.Add( new CustomViewHandler( _projectPart, ChangesManager, objType, cdvi ) );
            }
            return viewHandlers;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Short label per part type: "PID" for P&amp;ID, "P3D" for Piping, null for any other.
        /// </summary>
        private string LogSourceName
        {
            get
            {
                switch ( _projectPart.PartType )
                {
                    case ProjectPartType.PnId:
                        return "PID";
                    case ProjectPartType.Piping:
                        return "P3D";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Builds a closed red polyline around the entity's extents, converted to the current UCS,
        /// on a 0.30 grid with bulge 0.4 so each segment bows into a scallop. It is shown as a
        /// transient and not added to the database. Example: 1.0 × 0.5 gives wGrid 4, hGrid 2, a
        /// 1.2 × 0.6 box and margins 0.1 and 0.05.
        /// </summary>
        static private Drawable CreateRevisionCloud( Document doc, ObjectId objId )
        {
            if ( objId.IsNull )
            {
                return null;
            }

            Log.Debug( "[CreateRevisionCloud]" );

            Database db = doc.Database;
            Editor ed = doc.Editor;
            Extents3d extents = new Extents3d();
            using ( Transaction t = db.TransactionManager.StartTransaction() )
            {
                Entity ent = t.GetObject( objId, OpenMode.ForRead ) as Entity;
                if ( ent != null )
                {
                    extents = ent.GeometricExtents;
                    // WCS to UCS
                    extents.TransformBy( ed.CurrentUserCoordinateSystem.Inverse() );
                    Point3d minPt = extents.MinPoint;
                    Point3d maxPt = extents.MaxPoint;

                    double width = maxPt.X - minPt.X;
                    double height = maxPt.Y - minPt.Y;
                    // The +1 makes the box at least one grid step larger than the extents, so the
                    // cloud never touches the entity.
                    int wGrid = (int)( width / 0.30 ) + 1;
                    int hGrid = (int)( height / 0.30 ) + 1;
                    double dWidth = wGrid * 0.30;
                    double dHeight = hGrid * 0.30;
                    // Half of the extra size goes to each side, which centres the cloud on the
                    // entity.
                    double dWaste = ( dWidth - width ) / 2.0;
                    double hWaste = ( dHeight - height ) / 2.0;
                    Point2d insPt = new Point2d( minPt.X - dWaste, minPt.Y - hWaste );
                    Autodesk.AutoCAD.DatabaseServices.Polyline cloud = new Autodesk.AutoCAD.DatabaseServices.Polyline();
                    int idx = 0;
                    double widthArc = 0.4;
                    double pX = insPt.X;
                    double pY = insPt.Y;

                    // Bottom
                    cloud.AddVertexAt( idx++, insPt, widthArc, 0.0, 0.0 );
                    for ( int i = 0; i <= wGrid; i++ )
                    {
                        pX = insPt.X + i * 0.30;
                        Point2d pt = new Point2d( pX, insPt.Y );
                        cloud.AddVertexAt( idx++, pt, widthArc, 0.0, 0.0 );
                    }
                    // Right
                    for ( int i = 0; i <= hGrid; i++ )
                    {
                        pY = insPt.Y + i * 0.30;
                        Point2d pt = new Point2d( pX, pY );
                        cloud.AddVertexAt( idx++, pt, widthArc, 0.0, 0.0 );
                    }
                    // Top
                    for ( int i = wGrid; i >= 0; i-- )
                    {
                        pX = insPt.X + i * 0.30;
                        Point2d pt = new Point2d( pX, pY );
                        cloud.AddVertexAt( idx++, pt, widthArc, 0.0, 0.0 );
                    }
                    // Left
                    for ( int i = hGrid; i >= 0; i-- )
                    {
                        pY = insPt.Y + i * 0.30;
                        Point2d pt = new Point2d( pX, pY );
                        cloud.AddVertexAt( idx++, pt, widthArc, 0.0, 0.0 );
                    }
                    cloud.Closed = true;
                    cloud.Color = Autodesk.AutoCAD.Colors.Color.FromColor( System.Drawing.Color.Red );

                    TransientManager tMng = TransientManager.CurrentTransientManager;
                    IntegerCollection indices = new IntegerCollection( new int[] { 2 } );
                    // Drawn in DirectTopmost mode for viewport index 2; RemoveOldObjects,
                    // RemoveRevisionClouds and UpdateRevisionClouds must pass the same index
                    // collection to erase or redraw it.
                    tMng.AddTransient( cloud, TransientDrawingMode.DirectTopmost, 0, indices );

                    // The transaction only opened the entity for read; committing just ends it.
                    t.Commit();

                    return cloud;
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the file for read with no sharing; an IOException means another process holds it.
        /// Other exception types are not caught and propagate.
        /// </summary>
        private static bool IsFileLocked( System.IO.FileInfo file )
        {
            try
            {
                using ( var streamReader = file.Open( System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None ) )
                {
                }
            }
            catch ( System.IO.IOException )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes each value straight into the project database row by column name; names and
        /// values are paired by index, so both collections must have the same length.
        /// </summary>
        private void SetPropertiesFallback( int rowId, StringCollection propertyNames, StringCollection propertyValues )
        {
            // OK then, in case of SAOSP, we need a full raw data update...
            PnPRow row = _dlm.GetPnPDatabase().GetRow( rowId );
            for ( int i = 0; i < propertyNames.Count; ++i )
                row[propertyNames[i]] = propertyValues[i];
        }
        #endregion

        #region Project Collaboration stuff
        /// <summary>
        /// Decided from the project folder of the plant project that owns this part.
        /// </summary>
        internal bool IsCollaborationProject
        {
            get
            {
                return PlantToolsCommon.Utils.IsCollaborationProject( _projectPart.PlantProject.ProjectFolder );
            }
        }

        /// <summary>
        /// Marks the drawing with the given dwgId as changed and saves it, so that the property changes
        /// written to the project database are also carried into the drawing file.
        /// Returns <c>true</c> when the drawing was marked and saved; <c>false</c> when the drawing
        /// could not be opened or is read-only.
        /// </summary>
        internal bool RefreshDrawingAfterPropertyWrite( int dwgId )
        {
            var doc = OpenDrawing( dwgId, true );
            if ( doc == null )
            {
                Log.Warn( $"Drawing <{dwgId}> could not be opened to carry its property change into the drawing file; the project database is written." );
                return false;
            }

            if ( doc.IsReadOnly )
            {
                // Drawing is read-only; it cannot be marked as changed or saved.
                // Close it if we opened it.
                if ( !_docIdsList.Contains( dwgId ) )
                {
                    CloseDrawing( dwgId );
                }
                Log.Warn( $"Drawing <{dwgId}> is read-only, so it cannot be given a new revision; the project database is written." );
                return false;
            }

            // Mark the drawing as changed so that saving it actually writes it.
            AcPlant.Database.DatabaseUtils.ForceTouchedDrawingChanged( doc, true );

            // SaveDrawing only queues REGEN and QSAVE on the document, so true means the save was
            // queued.
            SaveDrawing( dwgId );
            return true;
        }

        /// <summary>
        /// Open the doc with the given dwgId, or activate it if it is already open.
        /// </summary>
        Document OpenDrawing( int dwgId, bool activateDocument )
        {
            Document doc = null;

            // Cleared before any open attempt, so the open below is not flagged as a user action.
            Manager.Instance.IsUserOpeningDrawing = false;

            bool bDrawingOpenInMdi = false;
            // GetDrawing succeeds only for a drawing already open. DOCUMENT_NOT_OPEN sends control
            // to the open path; any other data-link error becomes a PDMException.
            try
            {
                Database dwg = _dlm.GetDrawing( dwgId );
                bDrawingOpenInMdi = true;
                doc = Application.DocumentManager.GetDocument( dwg );
            }
            catch ( DLException ex )
            {
                if ( ex.ErrorCode == DLStatus.DOCUMENT_NOT_OPEN )
                {
                    bDrawingOpenInMdi = false;
                } else {
                    throw new PDMException( ex.Message, ex );
                }
            }

            if ( !bDrawingOpenInMdi )
            {
                // Drawing is not open yet, let's try to open it
                string dwgGuid = _dlm.GetDrawingGuid( dwgId );
                PnPProjectDrawing dwgFile = _projectPart.Project.GetDwgFile( dwgGuid );
                var fileName = _projectPart.Project.GetLocalResolvedFilePath( dwgFile );
                // A file held by another process gives null; SetObjectsProperties and
                // RefreshDrawingAfterPropertyWrite treat null as "could not be opened".
                if ( System.IO.File.Exists( fileName ) && IsFileLocked( new System.IO.FileInfo( fileName ) ) )
                {
                    return null;
                }

                // For projects on a document server, download the latest version of the drawing
                // and check it out when possible before opening it.
                try
                {
                    var attachedServer = FenroNor.AcPlant.Project.ProjectUtils.GetCurrentPlantProject().DocumentService;
                    if ( attachedServer != null )
                    {
                        // Only servers named "Cloud" or "Vault" (case ignored) get the head
                        // revision downloaded, then a check-out when AvailableForCheckOut allows
                        // it.
                        if ( string.Compare( attachedServer.Name, "Cloud", StringComparison.OrdinalIgnoreCase ) == 0 || string.Compare( attachedServer.Name, "Vault", StringComparison.OrdinalIgnoreCase ) == 0 )
                        {
                            // attempt to force download the latest version
                            attachedServer.DownloadHeadRevision( dwgFile.OwnerProject, new System.Collections.Specialized.StringCollection() { dwgFile.Guid }, true, null, out PnPSyncConflicts conflicts );
                            if( AvailableForCheckOut( attachedServer, dwgFile ) )
                            {
                                attachedServer.CheckOut( dwgFile, "Checked out by PDM", true, null, out conflicts );
                            }
                        }
                    }
                }
                catch ( System.Exception ex )
                {
                    // skip the take from the server, unfortunatelly
                    while ( ex.InnerException != null )
                    {
                        ex = ex.InnerException;
                        Log.Error( ex.Message, ex );
                    }
                }
                // Opens the local file with read-only set to false; the server steps above may
                // have refreshed that file first.
                doc = Application.DocumentManager.Open( fileName, false );
            }
            else
            {
                // Drawing is already open
                //   Check to see if it should be active and if it is already
                if ( doc != null && !doc.IsActive && activateDocument && Application.DocumentManager.MdiActiveDocument != doc )
                {
                    Application.DocumentManager.MdiActiveDocument = doc;
                }
            }
            return doc;
        }

        /// <summary>
        /// False for status None, for exactly NotCheckout, or when any of the checked-out-by-other,
        /// deleted-by-server, no-document-control or out-of-sync flags is set; true otherwise.
        /// </summary>
        static bool AvailableForCheckOut( DocumentServer documentServer, PnPProjectFile file )
        {
            var fileStatus = VaultFileStatusMethods.GetVaultFileStatus( documentServer, file );
            if ( fileStatus == CollaborationDataNodeBase.VaultFileStatus.None ) return false;
            if ( fileStatus == CollaborationDataNodeBase.VaultFileStatus.NotCheckout ) return false;//(File is not checked out)
            if ( ( fileStatus & CollaborationDataNodeBase.VaultFileStatus.CheckoutByOther ) != 0 ) return false;
            if ( ( fileStatus & CollaborationDataNodeBase.VaultFileStatus.DeletedByServer ) != 0 ) return false;
            if ( ( fileStatus & CollaborationDataNodeBase.VaultFileStatus.NoDocControl ) != 0 ) return false;
            if ( ( fileStatus & CollaborationDataNodeBase.VaultFileStatus.OutOfSync_t ) != 0 ) return false;
            return true;
        }

        /// <summary>
        /// Close the doc with the given dwgId.  This doesn't check for the drawing being open by the
        /// user, so calling code needs to ensure that the drawing is correctly open and able to be closed.
        /// </summary>
        /// <param name="dwgId"></param>
        void CloseDrawing( int dwgId )
        {
            try
            {
                Database db = _dlm.GetDrawing( dwgId );
                Document doc = Application.DocumentManager.GetDocument( db );

                object dbMod = Application.GetSystemVariable( "DBMOD" ); // "DBMOD" (Database Modification Status; read-only) returns an integer value.
                if ( Convert.ToInt16( dbMod ) != 0 )
                    doc.CloseAndSave( doc.Name );
                else
                    doc.CloseAndDiscard( ); // finally avoids those "The file is not closed gracefully..." on every 2nd, 3rd etc. run WRT commands registered in autocad.INI.
            }
            catch ( DLException ex )
            {
                throw new PDMException( ex.Message, ex );
            }
        }

        /// <summary>
        /// E.g. For write actions we need to explicitly save what we've modified.
        /// </summary>
        /// <param name="dwgId"></param>
        void SaveDrawing( int dwgId )
        {
            try
            {
                Database dwg = _dlm.GetDrawing( dwgId );
                Document doc = Application.DocumentManager.GetDocument( dwg );
                if ( doc != null )
                {
                    doc.SendStringToExecute( "_.REGEN\n", true, false, true );
                    doc.SendStringToExecute( "_.QSAVE\n", true, false, true );
                }
            }
            catch ( Exception ex )
            {
                throw new PDMException( ex.Message, ex );
            }
        }

        //Called from the timer delegate once sufficient time has passed without any
        //new database or document activated events.
        private void HandleDatabaseChanged()
        {
            if ( Manager.Instance.IsDIActive && !ReferenceEquals( ChangesManager, null ) && !ChangesManager.AcceptingChanges )
            {
                _projectPart.Database.RefreshCachedData();
                RefreshDataViews( true );
            }
        }

        /// <summary>
        /// First erases the clouds waiting for this drawing. With no objects to mark, the clouds on
        /// screen are removed; with clouds already drawn, they are only redrawn; otherwise a cloud
        /// is created for each marked entity and stored.
        /// </summary>
        private void UpdateDocumentRevisionObjects( Document doc )
        {
            int dwgId = _dlm.GetDrawingId( doc.Database );
            RemoveOldObjects( dwgId );

            if ( !_revisionedObjCol.ContainsKey( dwgId ) )
            {
                if ( _revisionCloudCol.ContainsKey( dwgId ) )
                {
                    RemoveRevisionClouds( dwgId );
                }
                return;
            }

            PpObjectIdArray objIds = _revisionedObjCol[dwgId];

            if ( _revisionCloudCol.ContainsKey( dwgId ) )
            {
                UpdateRevisionClouds( dwgId );
                return;
            }

            List<Drawable> drawList = new List<Drawable>();
            foreach ( PpObjectId objId in objIds )
            {
                ObjectId acObjId = _dlm.MakeAcDbObjectId( objId );
                Drawable cloud = CreateRevisionCloud( doc, acObjId );
                // Entities with null ids or that do not open as an Entity give no cloud and are
                // skipped.
                if ( cloud != null )
                {
                    drawList.Add( cloud );
                }
            }

            _revisionCloudCol.Add( dwgId, drawList );

            //probably need to call flush to force the entities to redraw on the screen
            Application.UpdateScreen();
        }

        /// <summary>
        /// Erases and forgets the clouds set aside for this drawing, but only when some document is
        /// active; otherwise they stay in the erase map for a later update.
        /// </summary>
        private void RemoveOldObjects( int dwgId )
        {
            if ( Application.DocumentManager.MdiActiveDocument != null )
            {
                if ( _revisionCloudToEraseCol.ContainsKey( dwgId ) )
                {
                    TransientManager tMng = TransientManager.CurrentTransientManager;
                    IntegerCollection indices = new IntegerCollection( new int[] { 2 } );
                    foreach ( Drawable drawable in _revisionCloudToEraseCol[dwgId] )
                    {
                        tMng.EraseTransient( drawable, indices );
                    }
                    _revisionCloudToEraseCol[dwgId].Clear();
                    _revisionCloudToEraseCol.Remove( dwgId );
                }
            }
        }

        /// <summary>
        /// Erases and forgets the clouds shown for this drawing and refreshes the screen; does
        /// nothing when no document is active.
        /// </summary>
        private void RemoveRevisionClouds( int dwgId )
        {
            if ( Application.DocumentManager.MdiActiveDocument != null )
            {
                if ( _revisionCloudCol.ContainsKey( dwgId ) )
                {
                    TransientManager tMng = TransientManager.CurrentTransientManager;
                    IntegerCollection indices = new IntegerCollection( new int[] { 2 } );
                    foreach ( Drawable drawable in _revisionCloudCol[dwgId] )
                    {
                        tMng.EraseTransient( drawable, indices );
                    }
                    _revisionCloudCol[dwgId].Clear();
                    _revisionCloudCol.Remove( dwgId );
                    Application.UpdateScreen();
                }
            }
        }

        /// <summary>
        /// Redraws the existing transients without rebuilding them, keeping the list unchanged.
        /// </summary>
        private void UpdateRevisionClouds( int dwgId )
        {
            if ( Application.DocumentManager.MdiActiveDocument != null )
            {
                if ( _revisionCloudCol.ContainsKey( dwgId ) )
                {
                    TransientManager tMng = TransientManager.CurrentTransientManager;
                    IntegerCollection indices = new IntegerCollection( new int[] { 2 } );
                    foreach ( Drawable drawable in _revisionCloudCol[dwgId] )
                    {
                        tMng.UpdateTransient( drawable, indices );
                    }
                    Application.UpdateScreen();
                }
            }
        }

        /// <summary>
        /// An empty list accepts pending data-link changes for all drawings; SetObjectsProperties
        /// always passes a single drawing id.
        /// </summary>
        private void AccepDlmChanges( List<int> dwgIds )
        {
            if ( dwgIds.Count > 0 )
            {
                foreach ( int dwgId in dwgIds )
                {
                    _dlm.AcceptChanges( dwgId );
                }
            }
            else
            {
                _dlm.AcceptChanges( );
            }
        }

        /// <summary>
        /// An empty list rejects for all drawings. Failures are logged; silent decides whether the
        /// exception is rethrown.
        /// </summary>
        private void RejectdDlmChanges( List<int> dwgIds, bool silent )
        {
            try
            {
                if ( dwgIds.Count > 0 )
                {
                    foreach ( int dwgId in dwgIds )
                    {
                        _dlm.RejectChanges( dwgId );
                    }
                }
                else
                {
                    _dlm.RejectChanges();
                }
            }
            catch ( Exception ex )
            {
                Log.Error( "[RejectdDlmChanges]", ex );
                if ( !silent )
                {
                    throw;
                }
            }
        }
        /// <summary>
        /// Start the update timer.
        /// </summary>
        private void StartTimer()
        {
            if ( _updateTimer == null )
            {
                _updateTimer = new System.Windows.Forms.Timer();
                _updateTimer.Interval = UpdateTimerInterval;
                _updateTimer.Tick += new EventHandler( On_updateTimer_Tick );
            }

            if ( !_updateTimer.Enabled )
            {
                _updateTimer.Start();
            }
        }

        /// <summary>
        /// Stop the update timer.
        /// </summary>
        private void StopTimer()
        {
            if ( _updateTimer != null )
            {
                _updateTimer.Stop();
            }
        }

        /// <summary>
        /// Handle the database modification timer events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_updateTimer_Tick( object sender, EventArgs e )
        {
            try
            {
                StopTimer();
                HandleDatabaseChanged();
            }
            catch ( Exception ex )
            {
                Log.Error( "[On_updateTimer_Tick]", ex );
            }
        }

        #endregion

        /// <summary>
        /// Any create, delete or update action on links, objects or properties schedules a refresh
        /// under the same conditions that HandleDatabaseChanged checks; unloading, extraction,
        /// OocUpdated and unknown actions are ignored.
        /// </summary>
        private void OnDataLink_OperationOccurred( object sender, DataLinkEventArgs e )
        {
            switch ( e.Action )
            {
                case DataLinkAction.Created:
                case DataLinkAction.Deleted:
                case DataLinkAction.Updated:
                case DataLinkAction.ObjectsCreated:
                case DataLinkAction.ObjectsDeleted:
                case DataLinkAction.ObjectsUpdated:
                case DataLinkAction.PropertiesUpdated:
                    try
                    {
                        if ( Manager.Instance.IsDIActive && !ReferenceEquals( ChangesManager, null ) && !ChangesManager.AcceptingChanges )
                        {
                            StartTimer();
                        }
                    }
                    catch ( Exception ex )
                    {
                        Log.Error( "OnDlmEventsTimer_Elapsed - exception", ex );
                    }
                    break;
                case DataLinkAction.DataLinksManagerUnloading:
                case DataLinkAction.Extracted:
                case DataLinkAction.OocUpdated:
                default:
                    break;
            }
        }
    }
}
