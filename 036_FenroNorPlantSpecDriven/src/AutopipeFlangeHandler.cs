/*
 * Decides which autopipe flanges to erase, insert or re-check at the attachment points of one
 * placed P&ID asset, then carries those actions out one port at a time. AutopipeFlangeStart reads
 * the asset in one transaction, builds a PortFlangeData per relevant port, may show a
 * MultiPartSelectionForm and queues the entries. AutopipeFlangeProcessNextFlange takes each entry
 * and erases a flange, places one through an ObjectPlacer or runs a CatalogDataAssigner, and
 * resumes from their Completed handlers when those finish later. When the queue empties, Completed
 * is raised only if AutopipeFlangeStart has already returned; flags set by the start call steer
 * the helper methods.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PnIDObjects;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using AcPlantCommon = FenroNor.ElriTor;
using Acm = Autodesk.AutoCAD.DatabaseServices;
using Ap = Autodesk.AutoCAD.ApplicationServices;
using Da = Autodesk.AutoCAD.DatabaseServices;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using AcadUtils = FenroNor.PluginUtils.AcadUtils;
using ProjectUtils = FenroNor.AcPlant.Project.ProjectUtils;
using log4net;
using TransactionManager = Autodesk.AutoCAD.DatabaseServices.TransactionManager;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using PlantToolsResources = FenroNor.PlantToolResources.Resources.PlantToolsResources;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// Holds the state for one flange run on one asset: AutopipeFlangeStart is called on it,
    /// Completed is raised later only when that call reported willTriggerCompleteEvent as true, and
    /// Dispose releases the catalog DataViews of entries still queued.
    /// </summary>
    internal class AutopipeFlangeHandler : IDisposable
    {
        #region Private constants / fields

        /// <summary>
        /// Shared tolerance of 0.1 drawing units for both vector and point comparisons; it may read
        /// ToleranceValue during static initialisation because _toleranceValue is a compile-time
        /// constant. The IsEqualTo and ArePointsEqual checks in this class use it, so widening it
        /// makes attachment points, neighbours and flow arrows match from farther away.
        /// </summary>
        private static readonly Tolerance _tolerance = new(ToleranceValue, ToleranceValue);

        #endregion Private constants / fields

        #region Public constants / fields

        /// <summary>
        /// Exposes the same 0.1 tolerance that the neighbour and side checks below use.
        /// </summary>
        public static Tolerance Tolerance => _tolerance;

        public static double ToleranceValue => _toleranceValue;

        #endregion Public constants / fields

        #region Private properties

        private static log4net.ILog Log => LogHelper.Log();

        #endregion Private properties

        /// <summary>
        /// Context handed in by the constructor and fixed for the handler's lifetime: the drawing,
        /// its data links manager and project database, the spec link that supplies configuration
        /// and catalog lookups, the asset being flanged, and whether a user started the run, which
        /// forces the selection dialog when one is needed.
        /// </summary>
        private readonly Document _doc;
        private readonly DataLinksManager _dlm;
        private readonly PnPDatabase _pnpDb;
        private readonly SpecDrivenClassLink _specLink;
        private readonly ObjectId _assetObjId;
        private readonly bool _isUserInitiated;

        /// <summary>
        /// Work queue of per-port decisions filled by AutopipeFlangeStart;
        /// AutopipeFlangeProcessNextFlange always takes index 0 and removes it, so entries are
        /// handled in attachment-point order. Entries still in this list are the ones whose
        /// DataView Dispose releases.
        /// </summary>
        private readonly List<PortFlangeData> _portFlangeDataList = new();

        /// <summary>
        /// Placer of the flange currently being inserted and the entry being processed; the
        /// placer's completion handler reads _currentFlangeData to assign the chosen catalog row to
        /// the new object, and the next dequeue disposes the entry's DataView.
        /// </summary>
        private ObjectPlacer _currentPlacer;
        private PortFlangeData _currentFlangeData;

        /// <summary>
        /// Assigner currently checking catalog data of a kept flange;
        /// AutopipeFlangeProcessNextFlange pauses while it reports started, and its Completed
        /// handler resumes the queue.
        /// </summary>
        private CatalogDataAssigner _catalogDataAssigner;

        /// <summary>
        /// Distance in drawing units within which two points count as the same.
        /// </summary>
        private const double _toleranceValue = 0.1;

        /// <summary>
        /// Set by AutopipeFlangeStart from the asset's class and symbol and read by the helpers:
        /// for a nozzle the owner asset is searched on the line, left and right flanges restrict
        /// which attachment point is processed and which port end type is read, and a normal flange
        /// (more than one attachment point) maps to an autopipe symbol instead of catalog rows.
        /// </summary>
        private bool _isNozzle = false;
        private ObjectId _nozzleOwnerId;
        private bool _isLeftFlange = false;
        private bool _isRightFlange = false;
        private bool _isNormalFlange = false;
        /// <summary>
        /// _isComplete turns true once the queue is drained; _insideStartMethod suppresses raising
        /// Completed while AutopipeFlangeStart is still on the stack, so a run that finishes
        /// synchronously never raises it and the caller learns this from willTriggerCompleteEvent
        /// instead.
        /// </summary>
        private bool _isComplete = false;
        private bool _insideStartMethod = false;

        /// <summary>
        /// Placed-object id of the asset, built from its data-links row id when the run starts.
        /// </summary>
        private AcPlantCommon.PlantObjectId _assetPlantObjId = AcPlantCommon.PlantObjectId.Null;

        #region Constructor

        /// <summary>
        /// Only stores its arguments and fetches the project database from the data links manager;
        /// the drawing is not touched before AutopipeFlangeStart. Any failure, such as a null
        /// manager causing a NullReferenceException, is logged and rethrown.
        /// </summary>
        public AutopipeFlangeHandler(Document doc, DataLinksManager dlm,
            SpecDrivenClassLink specLink, ObjectId assetObjId, bool isUserInitiated)
        {
            try
            {
                _doc = doc;
                _dlm = dlm;
                _pnpDb = _dlm.GetPnPDatabase();
                _assetObjId = assetObjId;
                _specLink = specLink;
                _isUserInitiated = isUserInitiated;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        #endregion Constructor

        #region Eventhandling

        /// <summary>
        /// Raised when the queue empties after AutopipeFlangeStart has returned, that is from a
        /// placer or catalog data assigner completion path.
        /// </summary>
        public event EventHandler Completed = null;

        #endregion Eventhandling

        #region IDisposable

        /// <summary>
        /// Disposes the catalog DataViews of entries that were never dequeued, for instance after
        /// the dialog was cancelled; the entry taken for processing is no longer in the list, and
        /// its view is released by AutopipeFlangeCleanUpCurrentFlangeData at the next dequeue.
        /// Failures are only logged.
        /// </summary>
        public void Dispose()
        {
            try
            {
                foreach (PortFlangeData pfd in _portFlangeDataList)
                {
                    if (pfd.DataView != null)
                    {
                        pfd.DataView.Dispose();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        #endregion IDisposable

        /// <summary>
        /// Collects the per-port decisions for the asset and starts processing them.
        /// willTriggerCompleteEvent becomes true only when processing is left waiting on a placer
        /// or catalog data assigner, meaning Completed will follow; every early return (no asset,
        /// no attachment points, unmanaged class, autopipe flange, no line segments, cancelled
        /// dialog, suppressed multi-port run or empty queue) leaves it false and raises nothing.
        /// </summary>
        public void AutopipeFlangeStart(out bool willTriggerCompleteEvent)
        {
            willTriggerCompleteEvent = false;
            try
            {
                // Must be set before AutopipeFlangeProcessNextFlange can run, so that finishing
                // the whole queue synchronously does not raise Completed from inside this call;
                // the finally block clears it on every exit.
                _insideStartMethod = true;

                // The row id gives both the placed-object id used for the display name and the id
                // passed to the selection form.
                int assetRowId = _dlm.FindAcPpRowId(_assetObjId);
                _assetPlantObjId = new AcPlantCommon.PlantObjectId(assetRowId, AcPlantCommon.PlantObjectType.Placed);
                string assetDisplayName = _specLink.PidProjectPartMng.GetObjectDisplayName(
                    _assetPlantObjId);

                // Read-only inspection; the finally block commits the transaction even when one of
                // the checks below returns early.
                using (Transaction tr = _doc.TransactionManager.StartTransaction())
                {
                    try
                    {
                        Asset asset = tr.GetObject(_assetObjId, OpenMode.ForRead) as Asset;
                        if (asset == null)
                        {
                            // An object that is not an Asset ends the run with nothing queued and
                            // willTriggerCompleteEvent false.
                            return;
                        }

                        if (asset.AttachmentPoints.Count == 0)
                        {
                            Log.Warn("[Start] - no attachment points");
                            return;
                        }

                        // The asset's class table drives every class test below: nozzles, the
                        // configured managed classes and the flanges class.
                        string assetClassName = _dlm.GetObjectClassname(_assetObjId);
                        PnPTable assetTable = _pnpDb.Tables[assetClassName];

                        // For nozzles the owning asset's id is kept, because
                        // AutopipeFlangeCheckPortFlange looks up the owner rather than the nozzle
                        // among the line objects.
                        _isNozzle = assetTable.IsKindOf("Nozzles");
                        if (_isNozzle)
                        {
                            _nozzleOwnerId = asset.OwnerAssetId;
                        }

                        bool manageClass = false;

                        // The asset is managed when its table is of any class listed in the link
                        // configuration's selected classes.
                        if (_specLink.LinkConfig.ClassSelectedSettings.ClassNames.Any(
                            pc => assetTable.IsKindOf(pc)))
                        {
                            manageClass = true;
                        }

                        // Only managed classes and nozzles get flanges; anything else ends the run
                        // with nothing queued.
                        if (!manageClass && !_isNozzle)
                        {
                            return;
                        }

                        // The asset is itself a flange: an autopipe flange symbol is never flanged
                        // again, and otherwise its symbol decides between a normal flange and a
                        // one-sided left or right flange.
                        if (assetTable.IsKindOf(_specLink.FlangesClassName))
                        {
                            string assetSymbol = ProjectUtils.GetAssetSymbolName(_doc,
                                _assetObjId);
                            if (_specLink.IsAutopipeFlange(assetSymbol))
                            {
                                return;
                            }

                            // More than one attachment point makes a normal flange, which later
                            // maps to an autopipe symbol instead of catalog rows.
                            _isNormalFlange = asset.AttachmentPoints.Count > 1;

                            _isLeftFlange = PnIdObjectUtils.IsLeftSymbol(assetSymbol);
                            _isRightFlange = PnIdObjectUtils.IsRightSymbol(assetSymbol);
                        }

                        // Without connected line segments there is nowhere to insert a flange.
                        if (asset.LineSegmentIds.Count == 0)
                        {
                            return;
                        }

                        // Chooses the ports to process: a nozzle or left flange with several
                        // attachment points uses only index 1, a right flange uses only index 0,
                        // and every other case uses all of them. For example a two-point nozzle
                        // skips index 0 and processes index 1, while a single-point nozzle
                        // processes its index 0.
                        for (int i = 0; i < asset.AttachmentPoints.Count; i++)
                        {
                            if (_isNozzle && asset.AttachmentPoints.Count > 1 && i != 1)
                            {
                                Log.Debug("Skipping attachment point index for nozzle: " + i);
                                continue;
                            }
                            if (_isLeftFlange && asset.AttachmentPoints.Count > 1 && i != 1)
                            {
                                continue;
                            }
                            if (_isRightFlange && i != 0)
                            {
                                continue;
                            }
                            // A null result means the port needs no action and stays out of the
                            // queue; entries with errors are still queued so the dialog can show
                            // them.
                            PortFlangeData pfd = AutopipeFlangeProcessPort(tr, asset, assetRowId,
                                assetDisplayName, assetTable, i);
                            if (pfd != null)
                            {
                                _portFlangeDataList.Add(pfd);
                            }
                        }
                    }
                    finally
                    {
                        tr.Commit();
                    }
                }

                // The dialog is needed when any entry failed, carries an info text, or is to
                // receive a new flange with more than one catalog row to choose from; a single
                // candidate row is applied without asking.
                bool multipleChoiceDialogNecessary = false;
                if (_portFlangeDataList.Count > 0)
                {
                    foreach (PortFlangeData pfd in _portFlangeDataList)
                    {
                        if (pfd.IsInErrorState || pfd.HasInfo
                            || (pfd.InsertNewFlange && pfd.DataView != null && pfd.DataView.Count > 1))
                        {
                            multipleChoiceDialogNecessary = true;
                            break;
                        }
                    }
                }

                // Preferences apply only to automatic runs; a user-started run shows the dialog
                // whenever one is needed and never stores a do-not-show choice.
                bool usePref = _isUserInitiated ? false : true;

                if (multipleChoiceDialogNecessary)
                {
                    // Default mode means no entry has a preselected catalog row; it selects which
                    // of the two do-not-show preferences is read and written.
                    bool defaultFlangeMode = true;
                    foreach (PortFlangeData pfd in _portFlangeDataList)
                    {
                        if (pfd.SelectedRow != null)
                        {
                            defaultFlangeMode = false;
                        }
                    }

                    // Captured before the dialog can change the preference, so ticking do-not-show
                    // in this dialog does not trigger the early return below during the same run.
                    bool pref1 = usePref && Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForFlanges;

                    // Shows the dialog unless this is an automatic run whose preference for the
                    // current mode says not to.
                    if (!usePref ||
                        (defaultFlangeMode &&
                        !Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForDefaultFlanges)
                        || (!defaultFlangeMode &&
                        !Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForFlanges))
                    {
                        ProjectUtils.ZoomToObject(_doc, _assetObjId, true, true, -1, true);
                        using (MultiPartSelectionForm mpsf = new MultiPartSelectionForm(usePref))
                        {
                            AcPlantCommon.PlantObjectId pid = new AcPlantCommon.PlantObjectId(assetRowId, AcPlantCommon.PlantObjectType.Placed);
                            mpsf.SetData(_specLink.PidProjectPartMng, _specLink.LinkHandler, pid,
                                _portFlangeDataList);
                            // Cancelling abandons the whole run: nothing is erased or inserted,
                            // willTriggerCompleteEvent stays false, and the queued DataViews wait
                            // for Dispose.
                            if (mpsf.ShowDialog() != DialogResult.OK)
                            {
                                return;
                            }
                            // A do-not-show tick is stored under the preference that matches the
                            // current mode and saved immediately.
                            if (usePref && mpsf.DoNotShowAgainFlag)
                            {
                                if (defaultFlangeMode)
                                {
                                    Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForDefaultFlanges =
                                        true;
                                }
                                else
                                {
                                    Manager.Instance.Settings.Preferences.DoNotShow.DoNotShowAutoPipeDialogForFlanges = true;
                                }
                                Manager.Instance.Settings.Save(true);
                            }
                        }
                    }

                    // With the flanges preference already set before this run, an automatic run on
                    // an asset with more than one port entry stops here without processing any
                    // entry, whether or not the dialog appeared.
                    if (usePref && pref1 && _portFlangeDataList.Count > 1)
                    {
                        return;
                    }

                    // if necessary manipulate flange data according to user selected flagsize row
                    foreach (PortFlangeData pfd in _portFlangeDataList)
                    {
                        if (pfd.IsInErrorState)
                        {
                            continue;
                        }
                        // A kept existing flange is swapped when the selected row names another
                        // symbol than the flange's base name: an existing L_A trimmed to A with a
                        // selected row whose PID symbol is B marks it for deletion and a new
                        // insert; an empty symbol cell keeps the flange.
                        if (pfd.ExistingFlangeId.IsValid && !pfd.DeleteExistingFlange
                            && !string.IsNullOrEmpty(pfd.ExistingFlangeBaseSymbolName)
                            && pfd.SelectedRow != null)
                        {
                            string flangesSymbolName = (string)pfd.SelectedRow[
                                _specLink.LinkConfig.OpposingFlangesSettings.PIDSymbolColumn];
                            // The comparison is an exact, case-sensitive string match against the
                            // base name stored by AutopipeFlangeProcessPort.
                            if (!string.IsNullOrEmpty(flangesSymbolName)
                                && flangesSymbolName != pfd.ExistingFlangeBaseSymbolName)
                            {
                                pfd.DeleteExistingFlange = true;
                                pfd.InsertNewFlange = true;
                            }
                        }
                    }
                }

                // Reached also when every port was skipped; willTriggerCompleteEvent stays false.
                if (_portFlangeDataList.Count == 0)
                {
                    return;
                }

                // Processes entries synchronously until a placer or assigner is still running; in
                // that case _isComplete is still false and Completed will be raised later from the
                // handlers.
                AutopipeFlangeProcessNextFlange();
                if (!_isComplete)
                {
                    willTriggerCompleteEvent = true;
                }
                    return;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
            finally
            {
                _insideStartMethod = false;
            }
        }


        /// <summary>
        /// Builds the decision for one attachment point. It returns null when the port needs
        /// nothing (no line segment, no flange line, or an end type that needs no flange with no
        /// flange present), an entry with Error for the dialog, or an entry telling whether to
        /// delete an existing flange, insert a new one from a catalog row, a default or mapped
        /// symbol, or re-check the catalog data of a kept flange.
        /// </summary>
        PortFlangeData AutopipeFlangeProcessPort(Transaction tr, Asset asset, int assetRowId, string assetDisplayName, PnPTable assetTable, int attachmentPointIndex)
        {
            try
            {
                // The attachment point index maps to a port name for messages and a port number
                // for the end type lookup.
                string assetPortName = PnIdObjectUtils.GetPortNameFromAttachmentPointIndex(attachmentPointIndex);
                var assetPortNo = PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(attachmentPointIndex);
                Point3d assetAttachmentPoint = asset.AttachmentPoints[attachmentPointIndex];

                PortFlangeData pfd = new PortFlangeData(assetPortName);
                // Catalog rows for the flange; ownership passes to pfd.DataView only on the paths
                // that keep it, and the finally block disposes it otherwise.
                DataView catalogData = null;
                try
                {
                    // A port whose end type cannot be read yields an error entry rather than a
                    // skip, so the user is told about it.
                    if (!AutopipeFlangeGetEndType(_assetObjId, assetTable,
                 assetPortNo, out string endType))
                    {
                        pfd.Error = PlantToolsResources.Msg_FailedToRetrievePortEndType;
                        return pfd;
                    }

                    // get neighbouring linesegment
                    ObjectId assetLsObjId = PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(
                        tr, asset, assetAttachmentPoint, _tolerance);
                    // A port that touches no line segment gets no entry.
                    if (!assetLsObjId.IsValid)
                    {
                        return null;
                    }

                    // check existence of flange next to asset nozzle
                    AutopipeFlangeCheckPortFlange(tr, assetLsObjId, assetAttachmentPoint,
                   out ObjectId flangeLsId, out ObjectId existingFlangeId, out bool mustBeFlanged, out List<ObjectId> flowArrowCollection);

                    // Flow arrows touching the port are kept so CheckInsertPossible can erase them
                    // when no line is found at the insert point.
                    pfd.FlowArrowCollection = flowArrowCollection;

                    List<string> endTypesForFlanges = _specLink.LinkConfig.OpposingFlangesSettings
                        .EndTypesForFlanges;
                            // Flanging applies when the port end type is in the configured
                            // EndTypesForFlanges list or when the asset is a normal flange; since
                            // && binds before ||, a normal flange qualifies even when the list is
                            // null.
                            if ((endTypesForFlanges != null &&
                                 endTypesForFlanges.Contains(endType) ||
                                 _isNormalFlange))

                    {
                        // Without a line segment for the flange there is no spec or size to look
                        // up, so the port is skipped.
                        if (flangeLsId.IsNull)
                        {
                            return null;
                        }

                        string flangesLsDisplayName =
                            _specLink.PidProjectPartMng.GetObjectDisplayName(flangeLsId);


                        // missingFlangeSize is set when the line has no spec name and
                        // missingNominalDiamter when it has a spec but no Size; both only choose
                        // the message text later.
                        bool missingFlangeSize = false;
                        bool missingNominalDiamter = false;
                        // Spec and size come from the segment that will hold the flange, which
                        // after a spec break can be the segment beyond the break rather than the
                        // asset's own.
                        string specName = _specLink.GetSpecName(flangeLsId, out bool found);
                        if (found && !string.IsNullOrWhiteSpace(specName))
                        {
                            // The nominal diameter is the line's Size property; an empty value
                            // skips the catalog lookup.
                            string flangesNominalDiameter = _dlm.GetObjectProperty(flangeLsId,
                                "Size", out PnPRow _);

                            if (!string.IsNullOrWhiteSpace(flangesNominalDiameter))
                            {
                                // Normal flanges take their symbol from the autopipe mapping
                                // further below, so catalog rows are looked up only for other
                                // assets.
                                if (!_isNormalFlange)
                                {
                                try
                                {

                                        bool useSymbolEndTypeForFlangeLookup =
                                            _specLink.LinkConfig.OpposingFlangesSettings.UseSymbolEndTypesForFlangeSelection;
                                        List<string> exceptEndTypesForFlanges = _specLink.LinkConfig.OpposingFlangesSettings.ExceptEndTypesForFlanges;
                                        // The lookup end type is the fixed FL unless the
                                        // configuration asks for the port's own end type.
                                        string et = "FL";
                                        if (useSymbolEndTypeForFlangeLookup)
                                        {
                                            et = endType;
                                        }

                                        // First lookup with the single end type and no alternative
                                        // list.
                                        catalogData = _specLink.GenerateCatalogDataForFlanges(specName, flangesNominalDiameter, et, null);

                                        // Fallback when no row matched: widen the search to the
                                        // end types the joint configuration pairs with et or, when
                                        // it pairs none, to the configured flange end types, minus
                                        // the configured exceptions. For example et = FL with no
                                        // rows retries with every end type matching FL that is not
                                        // excluded; an empty list after removal leaves catalogData
                                        // empty.
                                        if (catalogData == null || catalogData.Count <= 0)
                                        {
                                            List<string> etList =
                                            FenroNor.PlantProjectConfig.Utilities.PlantJointConfigurations
                                                .GetMatchingEndTypes(et);
                                        if(etList == null || etList.Count == 0)
                                        {
                                            // ToList copies the configured list, so the removals
                                            // below do not change the configuration itself.
                                            etList = _specLink.LinkConfig.OpposingFlangesSettings.EndTypesForFlanges?.ToList();
                                        }

                                            // ensure exception for endtypes which shouldnt be taken into account for flanging
                                            if (exceptEndTypesForFlanges != null)
                                            {
                                                foreach (var ex in exceptEndTypesForFlanges)
                                                {
                                                    if (etList.Contains(ex))
                                                        etList.Remove(ex);
                                                }
                                            }
                                            // The second lookup keeps et as the primary end type
                                            // and passes the widened list alongside it.
                                            if (etList.Count > 0)
                                                catalogData = _specLink.GenerateCatalogDataForFlanges(specName, flangesNominalDiameter, et, etList);
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                    // Any lookup failure becomes an error entry for the dialog
                                    // instead of stopping the whole run.
                                    pfd.Error = String.Format(PlantToolsResources.Msg_FailedToDetermineCatalogData, ex.Message);
                                    return pfd;
                                    }
                                }
                            }
                            else
                            {
                                missingNominalDiamter = true;
                            }
                        }
                        else
                        {
                            missingFlangeSize = true;
                        }

                        // Holds the processed asset's own symbol; only a normal flange uses it,
                        // mapping its base name without the L_ or R_ prefix to the autopipe flange
                        // symbol to insert.
                        string flangesSymbolFullName = ProjectUtils.GetAssetSymbolName(tr, _assetObjId);
                        string importantFlangesSymbolName = null;
                        string autopipeFlangeSymbolName = null;

                        if (_isNormalFlange)
                        {
                            importantFlangesSymbolName = AutopipeFlangeTrimLeftRightChars(flangesSymbolFullName);
                            autopipeFlangeSymbolName = _specLink.GetAutopipeFlange(importantFlangesSymbolName);
                        }

                        bool existingFlange = false;
                        // An existing flange at the port is weighed only when it is an autopipe
                        // flange: for a normal flange it is kept only when its base symbol equals
                        // the mapped autopipe symbol; otherwise, without a part family value it is
                        // kept only when there are no catalog rows and it already is the default
                        // flange symbol, and with one it is kept only when some catalog row
                        // carries that same value. Every other weighed case marks it for deletion
                        // and forces flanging.
                        if (existingFlangeId.IsValid)
                        {
                            pfd.ExistingFlangeId = existingFlangeId;
                            existingFlange = true;

                            // The base name without L_ or R_ is stored for the symbol comparison
                            // AutopipeFlangeStart makes after the dialog.
                            string existingFlangeSymbolFullName = AutopipeFlangeTrimLeftRightChars(ProjectUtils.GetAssetSymbolName(tr, existingFlangeId));
                            pfd.ExistingFlangeBaseSymbolName = existingFlangeSymbolFullName;
                            if (_specLink.IsAutopipeFlange(existingFlangeSymbolFullName))
                            {
                                // The part family value recorded on the existing flange, compared
                                // below with the candidate catalog rows.
                                string symbolNameFromPartSpec = _dlm.GetObjectProperty(existingFlangeId,
                                _specLink.PartFamilyClassProperty, out PnPRow _);
                                if (_isNormalFlange)
                                {
                                    if (existingFlangeSymbolFullName != autopipeFlangeSymbolName)
                                    {
                                        pfd.DeleteExistingFlange = true;
                                        mustBeFlanged = true;
                                    }
                                    else
                                        mustBeFlanged = false;
                                }
                                else
                                {


                                    // Example: no part family value, no catalog rows and the
                                    // existing flange equals the non-empty default symbol keeps
                                    // it; any catalog row replaces it.
                                    if (string.IsNullOrWhiteSpace(symbolNameFromPartSpec))
                                    {
                                        if ((catalogData != null && catalogData.Count > 0) ||
                                            (string.IsNullOrWhiteSpace(_specLink.DefaultFlangeSymbol) ||
                                             _specLink.DefaultFlangeSymbol != existingFlangeSymbolFullName))
                                        {
                                            pfd.DeleteExistingFlange = true;
                                            mustBeFlanged = true;
                                        }
                                        else
                                            mustBeFlanged = false;
                                    }
                                    else
                                    {
                                        // flangeShape records whether the existing flange's part
                                        // family value appears in the PartFamilySpecProperty
                                        // column of any candidate row; a table without that column
                                        // counts as no match.
                                        bool flangeShape = false;
                                        if (catalogData != null && catalogData.Count > 0 &&
                                            catalogData.Table.Columns.Contains(
                                                _specLink.PartFamilySpecProperty))
                                        {
                                            for (int rowIdx = 0; rowIdx < catalogData.Count; rowIdx++)
                                            {
                                                object PFS = catalogData[rowIdx][
                                                    _specLink.PartFamilySpecProperty];
                                                if (PFS != null && PFS.ToString() ==
                                                    symbolNameFromPartSpec)
                                                {
                                                    flangeShape = true;
                                                    break;
                                                }
                                            }
                                        }

                                        // A matching row keeps the flange as it is; no match means
                                        // the existing flange belongs to another part and is
                                        // replaced.
                                        if (flangeShape)
                                            mustBeFlanged = false;
                                        else
                                        {
                                            pfd.DeleteExistingFlange = true;
                                            mustBeFlanged = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Every entry from here on carries the asset and line context that symbol
                        // positioning, messages and the dialog read.
                        pfd.AssetId = assetRowId;
                        pfd.LineSegmentId = flangeLsId;
                        pfd.AssetDisplayName = assetDisplayName;
                        pfd.AssetAttachmentPoint = assetAttachmentPoint;

                        // The side decides the L_ or R_ symbol prefix and how the insert base
                        // offset is applied; a diagonal port the line geometry cannot resolve
                        // becomes an error entry.
                        if (mustBeFlanged)
                        {
                            var side = AutopipeFlangeGetSideForAttachmentPoint(tr, asset, assetAttachmentPoint, flangeLsId);
                            if (side == null)
                            {
                                pfd.Error = PlantToolsResources.Msg_FailedToDetermineSideForFlange;
                                return pfd;
                            }

                            pfd.Side = (Side)side;

                            pfd.DataView = catalogData;
                            // The first catalog row is preselected and may be changed in the
                            // dialog; its PID symbol is inserted and the row is assigned to the
                            // new flange once it is placed.
                            if (catalogData != null && catalogData.Count > 0)
                            {
                                pfd.SelectedRow = catalogData[0];

                                pfd.InsertNewFlange = true;
                            }
                            else if (_isNormalFlange)
                            {
                                if (string.IsNullOrWhiteSpace(autopipeFlangeSymbolName))
                                {
                                    pfd.Error = string.Format(PlantToolsResources.Msg_NoAutoPipeSymbolDefined, importantFlangesSymbolName);
                                }
                                else
                                {
                                    pfd.DefaultSymbolName = autopipeFlangeSymbolName;
                                    pfd.InsertNewFlange = true;
                                    pfd.AssignCatalogDataAfterInsert = true;
                                }
                            }
                            else if (!string.IsNullOrWhiteSpace(_specLink.DefaultFlangeSymbol))
                            {
                                pfd.Info = String.Format(PlantToolsResources.Msg_UsingDefaultFlangeSymbol, _specLink.DefaultFlangeSymbol);
                                pfd.DefaultSymbolName = _specLink.DefaultFlangeSymbol;
                                pfd.InsertNewFlange = true;
                            }
                            else
                            {
                                // No symbol can be inserted: when an existing flange is being
                                // replaced it is still erased and the user is informed, otherwise
                                // the entry fails; the message names the first cause found,
                                // checking a missing spec, then a missing size, then missing
                                // catalog data.
                                if (pfd.DeleteExistingFlange)
                                {
                                    if (missingFlangeSize)
                                    {
                                        pfd.Info = String.Format(PlantToolsResources.Msg_LineSpecEmpty, flangesLsDisplayName)
                                        + " " + PlantToolsResources.Msg_ExistingFlangeGetDeleted;
                                    }
                                    else if (missingNominalDiamter)
                                    {
                                        pfd.Info = String.Format(PlantToolsResources.Msg_LineNDEmpty, flangesLsDisplayName)
                                        + " " + PlantToolsResources.Msg_ExistingFlangeGetDeleted;
                                    }
                                    else
                                    {
                                        pfd.Info = PlantToolsResources.Msg_NoCatalogDataFoundAndNoDefaultFlange
                                        + " " + PlantToolsResources.Msg_ExistingFlangeGetDeleted;
                                    }
                                }
                                else if (missingFlangeSize)
                                {
                                    pfd.Error = String.Format(PlantToolsResources.Msg_LineSpecEmpty, flangesLsDisplayName);
                                }
                                else if (missingNominalDiamter)
                                {
                                    pfd.Error = String.Format(PlantToolsResources.Msg_LineNDEmpty, flangesLsDisplayName);
                                }
                                else
                                {
                                    pfd.Error = PlantToolsResources.Msg_NoCatalogDataFoundAndNoDefaultFlange;
                                }
                            }
                        }
                        else if (existingFlange)
                        {
                            pfd.DataView = catalogData;
                            pfd.CheckCatalogDataOfExistingFlange = true;
                        }
                        else
                        {
                            // Neither flanging nor an existing flange: the entry carries no action
                            // flags and is later dequeued without effect.
                            return pfd;
                        }
                    }
                    else
                    {
                        // The port's end type does not call for a flange, so a flange already
                        // there is removed and nothing is inserted.
                        if (existingFlangeId.IsValid)
                        {
                            pfd.ExistingFlangeId = existingFlangeId;
                            pfd.DeleteExistingFlange = true;
                            return pfd;
                        }
                        return null;
                    }
                    return pfd;
                }
                finally
                {
                    // Releases the catalog view when no path handed it to the entry; failures
                    // while disposing are ignored.
                    if (pfd.DataView == null && catalogData != null)
                    {
                        try
                        {
                            catalogData.Dispose();
                        }
                        catch (System.Exception) { }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Sets IsInsertPossible by looking for an SLINE entity within 0.01 of the flange position.
        /// When none is found it first moves annotation text covering the point and checks again,
        /// then erases the flow arrows touching the port and checks once more; these edits stay in
        /// the drawing even if the last check still fails, in which case the reason goes to the
        /// active editor's command line and the log.
        /// </summary>
        public void CheckInsertPossible(PortFlangeData portFlangeData)
        {
            try
            {
                var ed = Application.DocumentManager.MdiActiveDocument.Editor;
                string report = null;
                string edReport = null;
                // The flow arrow removal runs whenever the line is still missing, even when the
                // annotation move changed nothing.
                bool isInsertPossible = HasSLineAtPoint(portFlangeData);
                if (isInsertPossible == false)
                {
                    if (MoveAnnotationAtPoint(portFlangeData))
                    {
                        isInsertPossible = HasSLineAtPoint(portFlangeData);
                    }
                }

                if (isInsertPossible == false)
                {
                    RemoveFlowArrowConnectedToPort(portFlangeData);
                    isInsertPossible = HasSLineAtPoint(portFlangeData);
                }


                if (isInsertPossible == false)
                {

                    // Two texts for the same failure: a newline-prefixed one for the command line
                    // and one with angle brackets for the log.
                    string edMsgPrefix = "\n";
                    string edMsgFrmt =
                        "Insert of flange ({0}) at \"{1}\", port \"{2}\", not possible because there is no line at insert point {3}.";
                    edReport = edMsgPrefix + string.Format(edMsgFrmt,
                        portFlangeData.SymbolName, portFlangeData.AssetDisplayName,
                        portFlangeData.PortName, portFlangeData.Position);
                    report =
                        $"Insert of flange ({portFlangeData.SymbolName}) at <{portFlangeData.AssetDisplayName}>, port <{portFlangeData.PortName}> not possible because there is no line at insert point {portFlangeData.Position}.";
                }

                // Set in every case, so a later dequeue can rely on it without re-running the
                // checks.
                portFlangeData.IsInsertPossible = isInsertPossible;
                if (!string.IsNullOrEmpty(report))
                {
                    ed.WriteMessage(edReport);
                    Log.Info(report);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Looks for block references within 1.55 of the flange position and, for each annotation
        /// whose attribute bounds contain that point, mirrors the attribute text across an axis
        /// through the annotated asset. The axis runs from the asset's position through its last
        /// attachment point that differs from that position. Each annotation uses its own committed
        /// transaction, and the result is true when any attribute was moved.
        /// </summary>
        public bool MoveAnnotationAtPoint(PortFlangeData portFlangeData)
        {
            bool work = false;
            try
            {
                // The wider 1.55 search window catches annotation blocks whose text covers the
                // point even when their insertion point lies farther away.
                SelectionSet ss = GetElementAtPoint(portFlangeData.Position, "INSERT", 1.55);
                if (ss != null && ss.Count > 0)
                {
                    foreach (var objId in ss.GetObjectIds())
                    {
                        // Only annotation blocks are moved; other block references near the point
                        // are left alone.
                        if (AnnotationUtils.IsAnnotation(objId))
                        {
                            using (Transaction tr = _doc.TransactionManager.StartTransaction())
                            {
                                BlockReference br = tr.GetObject(objId, OpenMode.ForRead) as BlockReference;
                                if (br != null)
                                {
                                    foreach (var obj in br.AttributeCollection)
                                    {
                                        AttributeReference ar = tr.GetObject((ObjectId)obj, OpenMode.ForRead) as AttributeReference;
                                        if (ar != null)
                                        {
                                            if (ar.Bounds != null)
                                            {
                                                var b = (Extents3d)ar.Bounds;
                                                Point3d mi = b.MinPoint;
                                                Point3d ma = b.MaxPoint;
                                                var annRec = new Rect(new System.Windows.Point(mi.X, mi.Y), new System.Windows.Point(ma.X, ma.Y));

                                                Point3d pos = portFlangeData.Position;
                                                if (annRec.Contains(pos.X, pos.Y))
                                                {
                                                    int rowId = _dlm.FindAcPpRowId(objId);
                                                    // The annotation's row is followed through
                                                    // AnnotationRelationship from its Annotation role to
                                                    // the rows it annotates.
                                                    PnPRowIdArray related = _dlm.GetRelatedRowIds("AnnotationRelationship", "Annotation", rowId, "Annotated");
                                                    if (related != null)
                                                    {
                                                        foreach (int rowId1 in related)
                                                        {
                                                            var objId1 = _dlm.RowIdToObjectId(rowId1);
                                                            Asset as1 = tr.GetObject(objId1, OpenMode.ForRead) as Asset;
                                                            if (as1 == null)
                                                            {
                                                                continue;
                                                            }
                                                            Point3dCollection ap = as1.AttachmentPoints;
                                                            Point3d op = as1.Position;
                                                            Point3d neighborPoint = as1.Position;
                                                            // neighborPoint ends as the last attachment point
                                                            // not equal to the asset position; if every
                                                            // attachment point equals it, the point stays at the
                                                            // position itself.
                                                            foreach (Point3d p in ap)
                                                            {
                                                                if (!as1.Position.IsEqualTo(p, _tolerance))
                                                                {
                                                                    neighborPoint = p;
                                                                }
                                                            }
                                                            // calculate new position of annotation
                                                            // mirroring on axis defined by line from asset center to neigbouring line segment
                                                            var mtx = Matrix3d.Mirroring(new Line3d(op, neighborPoint));
                                                            // AttributeReference derives from DBText, so its
                                                            // text position and alignment point are read and
                                                            // written through DBText.
                                                            var origAnnAttTxtPos = ((DBText)ar).Position;
                                                            var newAnnAttTxtPos = origAnnAttTxtPos.TransformBy(mtx);

                                                            // compensate for the height
                                                            var moveVec = ((DBText)ar).Position - newAnnAttTxtPos;
                                                            var scale = ((DBText)ar).Height;
                                                            // The mirrored text is pushed one text height
                                                            // further along X whenever X moved at all, and along
                                                            // Y only when X is exactly unchanged. For example
                                                            // original (10,0), mirrored (4,0) and height 2 give
                                                            // moveVec (6,0), so the new position becomes (2,0),
                                                            // moveVec becomes (4,0) and the alignment point is
                                                            // shifted by (-4,0).
                                                            if (moveVec.X > 0)
                                                            {
                                                                var v = new Vector3d(scale, 0, 0);
                                                                newAnnAttTxtPos -= v;
                                                                moveVec -= v;
                                                            }
                                                            else if (moveVec.X < 0)
                                                            {
                                                                var v = new Vector3d(scale, 0, 0);
                                                                newAnnAttTxtPos += v;
                                                                moveVec += v;
                                                            }
                                                            else if (moveVec.Y > 0)
                                                            {
                                                                var v = new Vector3d(0, scale, 0);
                                                                newAnnAttTxtPos -= v;
                                                                moveVec -= v;
                                                            }
                                                            else if (moveVec.Y < 0)
                                                            {
                                                                var v = new Vector3d(0, scale, 0);
                                                                newAnnAttTxtPos += v;
                                                                moveVec += v;
                                                            }

                                                            var alP = ((DBText)ar).AlignmentPoint - moveVec;

                                                            // The attribute is upgraded to write mode inside the
                                                            // same transaction just before it is changed, then
                                                            // the annotation is refreshed.
                                                            ar.UpgradeOpen();
                                                            ((DBText)ar).Position = newAnnAttTxtPos;
                                                            ((DBText)ar).AlignmentPoint = alP;

                                                            AnnotationUtils.Refresh(objId);

                                                            work = true;


                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                tr.Commit();
                            }
                        }
                    }
                }
                return work;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Any SLINE entity crossing a window reaching 0.01 either way in X and Y counts as a line
        /// at the insert point; a failed selection also yields false because GetElementAtPoint
        /// returns null then.
        /// </summary>
        public bool HasSLineAtPoint(PortFlangeData portFlangeData)
        {
            try
            {
                var ss = GetElementAtPoint(portFlangeData.Position, "SLINE");
                if (ss != null && ss.Count > 0)
                {
                    return true;
                }

                return false;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Builds a square crossing window of half-width checkRange around checkPoint at Z 0 and,
        /// when selectType is given, restricts it to entities whose DXF start code equals that
        /// type. For example checkPoint (5,5) with the default 0.01 spans (4.99,4.99) to
        /// (5.01,5.01). The active document's editor makes the selection, and any exception returns
        /// null.
        /// </summary>
        public SelectionSet GetElementAtPoint(Point3d checkPoint, string selectType = null, double checkRange = 0.01)
        {
            try
            {
                var ed = Application.DocumentManager.MdiActiveDocument.Editor;
                var point1 = new Point3d(checkPoint.X - checkRange, checkPoint.Y - checkRange, 0);
                var point2 = new Point3d(checkPoint.X + checkRange, checkPoint.Y + checkRange, 0);

                SelectionFilter filter = null;
                if (!string.IsNullOrEmpty(selectType))
                    filter = new SelectionFilter(new Acm.TypedValue[] { new Acm.TypedValue((int)DxfCode.Start, selectType) });

                PromptSelectionResult psr = ed.SelectCrossingWindow(point1, point2, filter);
                return psr.Value;

            }
            catch (System.Exception)
            {
                return null;
            }
        }



        /// <summary>
        /// Turns the entry's chosen symbol into the concrete insert: the selected row's PID symbol
        /// column wins over DefaultSymbolName, an empty result throws, and the value None leaves
        /// the entry without symbol and position. Otherwise the L_ or R_ prefix is added, position
        /// and scale are computed, and CheckInsertPossible decides whether placing can go ahead.
        /// Failures are thrown, and AutopipeFlangeProcessNextFlange reports them and skips the
        /// entry.
        /// </summary>
        void AutopipeFlangeEstablishSymbolAndPosition(PortFlangeData portFlangeData)
        {
            try
            {
                string symbol;
                if (portFlangeData.SelectedRow != null)
                {
                    symbol = (string)portFlangeData.SelectedRow[_specLink.LinkConfig.OpposingFlangesSettings.PIDSymbolColumn];
                }
                else
                {
                    symbol = portFlangeData.DefaultSymbolName;
                }

                if (string.IsNullOrWhiteSpace(symbol))
                {
                    throw new PSDException("No flange symbol.", false);
                }

                if (!symbol.Equals("None"))
                {
                    // Left and Down sides take the L_ variant of the symbol, Right and Up the R_
                    // variant; the symbol must exist under that prefixed name in the project.
                    if (portFlangeData.Side == Side.Left || portFlangeData.Side == Side.Down)
                    {
                        portFlangeData.SymbolName = string.Format("L_{0}", symbol);
                    }
                    else if (portFlangeData.Side == Side.Right || portFlangeData.Side == Side.Up)
                    {
                        portFlangeData.SymbolName = string.Format("R_{0}", symbol);
                    }

                    try
                    {
                        // A position off the flange's line segment is treated like a missing
                        // position and thrown as an error.
                        if (!AutopipeFlangeDetermineFlangePositionAndScale(portFlangeData, portFlangeData.SymbolName, out Point3d position, out bool scaleOnInsert))
                        {
                            throw new PSDException(PlantToolsResources.Msg_FailedToDetermineFlangeInsertPosition, false);
                        }
                        portFlangeData.Position = position;
                        portFlangeData.ScaleOnInsert = scaleOnInsert;

                        CheckInsertPossible(portFlangeData);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error(ex);
                        throw;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Offsets the attachment point by the symbol's insert base from the project symbol info.
        /// Left and Right subtract or add (X,Y) directly, Down and Up use the swapped (Y,X), so
        /// insert base (3,0.5) at attachment point (100,50) gives (97,49.5) on the left and
        /// (100.5,53) on the up side. It returns true only when that point lies on the flange's
        /// line segment; an unknown symbol throws PSDException and an unknown side throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        bool AutopipeFlangeDetermineFlangePositionAndScale(PortFlangeData portFlangeData, string symbolName, out Point3d position, out bool scaleOnInsert)
        {
            position = Point3d.Origin;
            scaleOnInsert = false;
            Point3d lineStart = default;
            Point3d insertBase = default;
            try
            {
                if (ProjectUtils.GetSymbolInfo(_doc, symbolName, ref lineStart, ref insertBase, ref scaleOnInsert))
                {
                    switch (portFlangeData.Side)
                    {
                        case Side.Left:
                            position = new Point3d(
                                portFlangeData.AssetAttachmentPoint.X - insertBase.X,
                                portFlangeData.AssetAttachmentPoint.Y - insertBase.Y,
                                0);
                            break;
                        case Side.Down:
                            position = new Point3d(
                                portFlangeData.AssetAttachmentPoint.X - insertBase.Y,
                                portFlangeData.AssetAttachmentPoint.Y - insertBase.X,
                                0);
                            break;
                        case Side.Right:
                            position = new Point3d(
                                portFlangeData.AssetAttachmentPoint.X + insertBase.X,
                                portFlangeData.AssetAttachmentPoint.Y + insertBase.Y,
                                0);
                            break;
                        case Side.Up:
                            position = new Point3d(
                                portFlangeData.AssetAttachmentPoint.X + insertBase.Y,
                                portFlangeData.AssetAttachmentPoint.Y + insertBase.X,
                                0);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // An invalid line segment id, or an id that is not a LineSegment, skips the
                    // check and the method returns false.
                    if (portFlangeData.LineSegmentId.IsValid)
                    {
                        using (Transaction tr = _doc.TransactionManager.StartTransaction())
                        {
                            try
                            {
                                LineSegment lineSegment =
                                    tr.GetObject(portFlangeData.LineSegmentId, OpenMode.ForRead) as LineSegment;
                                if (lineSegment != null)
                                {
                                    // The on-line check uses a tolerance of 1, looser than the 0.1
                                    // used elsewhere; an off-line point is logged at debug level
                                    // and leads to false.
                                    if (AcadUtils.IsPointOnCurve(lineSegment, position, new Tolerance(1,1)))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        Log.DebugFormat(
                                            "DetermineFlangePositionAndScale: point {0} not on line segment; side = {1}; lineS: {2}, lineE: {3}"
                                            , position, portFlangeData.Side, lineSegment.StartPoint, lineSegment.EndPoint);
                                    }
                                }
                            }
                            finally
                            {
                                tr.Commit();
                            }
                        }
                    }
                }
                else
                {
                    throw new PSDException(string.Format(PlantToolsResources.Msg_SymbolNotFoundInProject, symbolName), false);
                }

                return false;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Drives the queue: each call disposes the previous entry's view, takes the next entry
        /// and, unless it is in error, erases its existing flange, then either inserts a new flange
        /// or re-checks the kept flange's catalog data. When an ObjectPlacer or CatalogDataAssigner
        /// reports that it is still running the method returns, and its Completed handler calls
        /// back in; otherwise it recurses straight to the next entry, so recursion depth grows with
        /// the number of entries finished synchronously.
        /// </summary>
        void AutopipeFlangeProcessNextFlange()
        {
            try
            {
                bool repairWarningsEncountered = false;

                // Runs before dequeuing, so the previous entry's catalog view is released even
                // when the queue is already empty.
                AutopipeFlangeCleanUpCurrentFlangeData();

                if (_portFlangeDataList.Count > 0)
                {
                    PortFlangeData pfd = _portFlangeDataList[0];
                    // Removing the entry before acting on it means Dispose no longer covers its
                    // DataView; AutopipeFlangeCleanUpCurrentFlangeData on the next call does.
                    _portFlangeDataList.RemoveAt(0);
                    _currentFlangeData = pfd;
                    if (!pfd.IsInErrorState)
                    {
                        if (pfd.DeleteExistingFlange)
                        {
                            if (pfd.ExistingFlangeId.IsValid)
                            {
                                // The erase happens first, in its own committed transaction, and
                                // stays done even when the following insert fails.
                                using (Transaction tr = _doc.TransactionManager.StartTransaction())
                                {
                                    Asset asset = tr.GetObject(pfd.ExistingFlangeId,
                                        OpenMode.ForWrite) as Asset;
                                    if (asset != null)
                                    {
                                        asset.Erase();
                                    }

                                    tr.Commit();
                                }
                            }
                        }

                        if (pfd.InsertNewFlange)
                        {
                            bool repairError = false;
                            try
                            {
                                AutopipeFlangeEstablishSymbolAndPosition(pfd);
                            }
                            catch (System.Exception ex)
                            {
                                // A failure while establishing symbol or position is reported to
                                // the user next to the zoomed asset, and the entry is skipped.
                                repairError = true;

                                ProjectUtils.ZoomToObject(_doc, _assetObjId, true, true, -1, true);
                                Log.Error("[AutopipeFlangeProcessNextFlange]", ex);
                                GenericDialog.ShowError(858, PlantToolsResources.ErrorText, string.Format("{0} [{1}]:\n{2}", pfd.AssetDisplayName, pfd.PortName, ex.Message), ex);
                            }

                            if (!repairError)
                            {
                                if (pfd.IsInsertPossible)
                                {
                                    // The placer gets the flanges class, the prefixed symbol, the
                                    // computed position and the scale flag; its Completed handler
                                    // carries the run on once placing ends.
                                    _currentPlacer = new ObjectPlacer(_doc, _dlm,
                                        _specLink.FlangesClassName,
                                        pfd.SymbolName, pfd.Position,
                                        pfd.ScaleOnInsert, true);
                                    _currentPlacer.Completed +=
                                        OnCurrentPlacer_AutopipeFlangeCompleted;
                                    try
                                    {
                                        // True means placing is still in progress and
                                        // OnCurrentPlacer_AutopipeFlangeCompleted will resume the
                                        // queue; false or an exception drops the placer and moves
                                        // on to the next entry.
                                        if (_currentPlacer.Insert())
                                        {
                                            return;
                                        }
                                    }
                                    catch (System.Exception ex)
                                    {
                                        ProjectUtils.ZoomToObject(_doc, _assetObjId, true, true, -1, true);
                                        Log.Error("[AutopipeFlangeProcessNextFlange]", ex);
                                        GenericDialog.ShowError(859, PlantToolsResources.ErrorText, string.Format("{0} [{1}]:\n{2}", pfd.AssetDisplayName, pfd.PortName, ex.Message), ex);
                                    }

                                    AutopipeFlangeCleanUpCurrentPlacer();
                                }
                            }
                        }
                        else
                        {
                            // No insert: an existing flange that is still in the drawing can have
                            // its catalog data re-checked, and only when catalog data is enabled
                            // in the link configuration.
                            if (pfd.ExistingFlangeId.IsValid)
                            {
                                if (!pfd.ExistingFlangeId.IsErased)
                                {
                                    if (pfd.CheckCatalogDataOfExistingFlange)
                                    {
                                        // The kept flange's row id becomes the placed-object id
                                        // the assigner works on.
                                        int rowId = _dlm.ObjectIdToRowId(pfd.ExistingFlangeId);
                                        AcPlantCommon.PlantObjectId pid = new AcPlantCommon.PlantObjectId(rowId, AcPlantCommon.PlantObjectType.Placed);

                                        try
                                        {
                                            if (_specLink.LinkConfig.LinkedFieldsSettings
                                                .CatalogDataEnabled)
                                            {
                                                // If the assigner reports started, the queue waits
                                                // for its Completed event; otherwise it is detached
                                                // and processing continues.
                                                _catalogDataAssigner = new CatalogDataAssigner(
                                                    _doc, _dlm, _specLink, false, pid
                                                    , false);
                                                _catalogDataAssigner.Completed +=
                                                    OnCatalogDataAssigner_AutopipeFlangeCompleted;
                                                _catalogDataAssigner.Start(out bool started,
                                                    out repairWarningsEncountered);
                                                if (started)
                                                {
                                                    return;
                                                }
                                            }
                                        }
                                        catch (System.Exception ex)
                                        {
                                            ProjectUtils.ZoomToObject(_doc, _assetObjId, true,
                                                true, -1, true);
                                            Log.Error(
                                                "[AutopipeFlangeProcessNextFlange] - CheckAssignCatalogData",
                                                ex);
                                            GenericDialog.ShowError(860, PlantToolsResources.ErrorText, "[AutopipeFlangeProcessNextFlange] - " + ex.Message, ex);
                                        }
                                    }

                                    AutopipeFlangeCleanUpCurrentCatalogDataAssigner();
                                }
                            }
                        }
                    }

                    // Continues with the next entry directly when nothing is left pending.
                    AutopipeFlangeProcessNextFlange();
                }
                else
                {
                    // When the queue is empty, Completed is raised only if this call did not come
                    // from inside AutopipeFlangeStart; otherwise willTriggerCompleteEvent informs
                    // the caller.
                    _isComplete = true;
                    if (!_insideStartMethod)
                    {
                        AutopipeFlangeRaiseCompleted();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Erases, in one transaction, every valid id in the entry's flow arrow list that opens as
        /// an Asset; nothing happens when the entry reports no flow arrow.
        /// </summary>
        void RemoveFlowArrowConnectedToPort(PortFlangeData portFlangeData)
        {
            try
            {
                if (portFlangeData.HasFlowArrow)
                {
                    using (Transaction tr = _doc.TransactionManager.StartTransaction())
                    {
                        foreach (ObjectId flowArrowId in portFlangeData.FlowArrowCollection)
                        {
                            if (flowArrowId.IsValid)
                            {
                                Asset asset = tr.GetObject(flowArrowId, OpenMode.ForWrite) as Asset;
                                if (asset != null)
                                {
                                    asset.Erase();
                                }
                            }
                        }
                        tr.Commit();
                    }
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }

        }

        /// <summary>
        /// Inspects the asset's neighbours on the line segment at the port. Defaults are: flange
        /// line is the asset's own segment, no existing flange, not flanged, empty flow-arrow list.
        /// If both neighbour searches fail the port is not flanged; otherwise it is flanged unless
        /// the neighbour touching the port point, previous one checked first, says otherwise
        /// through AutopipeFlangeMustBeFlanged_Prev or _Next. Flow arrows come from the collection
        /// on that side, or from both when no neighbour touches the port.
        /// </summary>
        void AutopipeFlangeCheckPortFlange(Transaction tr, ObjectId assetLsObjId, Point3d portPoint,
            out ObjectId flangeLsId, out ObjectId existingFlangeId, out bool mustBeFlanged, out List<ObjectId> flowArrowCollection)
        {
            flangeLsId = assetLsObjId;
            existingFlangeId = ObjectId.Null;
            mustBeFlanged = false;
            flowArrowCollection = new List<ObjectId>();
            try
            {
                LineSegment ls = tr.GetObject(assetLsObjId, OpenMode.ForRead) as LineSegment;
                if (ls != null)
                {
                    LineObjectCollection loc = ls.GetLineObjectCollection(null);
                    var assetID = _assetObjId;
                    // A nozzle is searched under its owner's id among the line objects.
                    if (_isNozzle)
                    {
                        assetID = _nozzleOwnerId;
                    }

                    // Both searches run on the same line object collection; each also returns a
                    // collection that is later searched for flow arrows at the port.
                    bool result1 = PnIdObjectUtils.GetLineObjectAndPreviousNeighbour(loc, assetID,
                        _dlm, true,
                        out LineObject assetLineObj, out LineObject prevLineObj, out List<LineObject> collection);
                    bool result2 = PnIdObjectUtils.GetLineObjectAndNextNeighbour(loc, assetID,
                        _dlm, true,
                        out LineObject assetLineObj1, out LineObject nextLineObj, out List<LineObject> collection1);

                    // Without any result the asset is not part of this line's objects, so no
                    // flange decision can be made.
                    if (!result1 && !result2)
                    {
                        mustBeFlanged = false;
                        return;
                    }

                    mustBeFlanged = true;

                    // Only a neighbour touching the port point decides; the previous neighbour
                    // wins when both touch.
                    if (prevLineObj != null)
                    {
                        if (AutopipeFlangeIsObjectNearby(portPoint, prevLineObj))
                        {
                            mustBeFlanged = AutopipeFlangeMustBeFlanged_Prev(tr, assetLineObj,
                                prevLineObj, assetLsObjId, out flangeLsId, out existingFlangeId);
                            flowArrowCollection = CheckFlowArrowAtPoint(portPoint, collection);

                            return;
                        }
                    }

                    if (nextLineObj != null)
                    {
                        if (AutopipeFlangeIsObjectNearby(portPoint, nextLineObj))
                        {
                            mustBeFlanged = AutopipeFlangeMustBeFlanged_Next(tr, assetLineObj1,
                                nextLineObj, assetLsObjId, out flangeLsId, out existingFlangeId);
                            flowArrowCollection = CheckFlowArrowAtPoint(portPoint, collection1);

                            return;
                        }
                    }

                    // No neighbour touches the port: the two collections are merged, duplicates
                    // removed, and searched for flow arrows at the port point.
                    // CheckFlowArrowAtPoint returns null when none match, replacing the empty
                    // default list.
                    List<LineObject> lo = new List<LineObject>(collection);
                    lo.AddRange(collection1);
                    flowArrowCollection = CheckFlowArrowAtPoint(portPoint, lo.Distinct().ToList());
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Collects the ids of InlineObject entries whose start or end point lies within 0.1 of the
        /// port; it returns null rather than an empty list when none match.
        /// </summary>
        List<ObjectId> CheckFlowArrowAtPoint(Point3d portPoint, List<LineObject> flowArrowCollection)
        {
            List<ObjectId> collection = null;
            try
            {
                foreach (LineObject lo in flowArrowCollection)
                {
                    if (lo is InlineObject io)
                    {
                        bool result = PnIdObjectUtils.ArePointsEqual(portPoint, io.StartPoint, _tolerance.EqualPoint) ||
                                      PnIdObjectUtils.ArePointsEqual(portPoint, io.EndPoint, _tolerance.EqualPoint);
                        if (result)
                        {
                            if (collection == null)
                            {
                                collection = new List<ObjectId>();
                            }
                            collection.Add(lo.ObjectId);
                        }
                    }
                }
                return collection;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns true whenever the object is a specification break, whether or not a far segment
        /// or neighbour was found, and false for any other object or on an exception. For a break
        /// joining exactly two segments, flangeLsId becomes the segment that is not the asset's
        /// (Null when neither matches), and nearbyObjectId the break's neighbour on that segment
        /// touching point, previous neighbour first.
        /// </summary>
        bool AutopipeFlangeIsSpecBreak(Transaction tr, ObjectId specBreakId, Point3d point, ObjectId assetLineSegmentId,
            out ObjectId flangeLsId, out ObjectId nearbyObjectId)
        {
            flangeLsId = ObjectId.Null;
            nearbyObjectId = ObjectId.Null;
            bool ret = false;
            try
            {
                Asset specBreak = tr.GetObject(specBreakId, OpenMode.ForRead) as Asset;
                if (specBreak != null && specBreak.Type == AssetType.SpecificationBreak)
                {
                    ObjectId specBreakLsId = ObjectId.Null;
                    // A break with any other segment count leaves both outputs Null but still
                    // returns true.
                    if (specBreak.LineSegmentIds.Count == 2)
                    {
                        if (specBreak.LineSegmentIds[0] == assetLineSegmentId)
                        {
                            specBreakLsId = specBreak.LineSegmentIds[1];
                        }
                        else if (specBreak.LineSegmentIds[1] == assetLineSegmentId)
                        {
                            specBreakLsId = specBreak.LineSegmentIds[0];
                        }

                        flangeLsId = specBreakLsId;
                        if (specBreakLsId.IsValid)
                        {
                            LineSegment ls1 =
                                tr.GetObject(specBreakLsId, OpenMode.ForRead) as LineSegment;
                            if (ls1 != null)
                            {
                                LineObjectCollection loc = ls1.GetLineObjectCollection(null);

                                bool result1 = PnIdObjectUtils.GetLineObjectAndPreviousNeighbour(loc, specBreak.ObjectId,
                                _dlm, true,
                                out LineObject specBreakLineObj, out LineObject prevLineObj, out List<LineObject> collection);
                                bool result2 = PnIdObjectUtils.GetLineObjectAndNextNeighbour(loc, specBreak.ObjectId,
                                _dlm, true,
                                out LineObject specBreakLineObj1, out LineObject nextLineObj,
                                out List<LineObject> collection1);
                                if (result1 || result2)
                                {

                                    // The next neighbour is considered only when the previous one
                                    // does not touch the point.
                                    bool prevNextOk = false;
                                    if (prevLineObj != null && AutopipeFlangeIsObjectNearby(point, prevLineObj))
                                    {
                                        nearbyObjectId = prevLineObj.ObjectId;
                                        prevNextOk = true;
                                    }

                                    if (!prevNextOk && nextLineObj != null && AutopipeFlangeIsObjectNearby(point, nextLineObj))
                                    {
                                        nearbyObjectId = nextLineObj.ObjectId;
                                    }
                                }
                            }
                        }
                    }
                    ret = true;
                }
                return ret;
            }
            catch (System.Exception)
            {
                ret = false;
                return ret;
            }
        }


        /// <summary>
        /// check if the asset must be flanged towards its previous neighbour
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="assetLineObj"></param>
        /// <param name="prevLineObj"></param>
        /// <param name="assetLineSegmentId"></param>
        /// <param name="flangeLsId"></param>
        /// <param name="existingFlangeId"></param>
        /// <returns>true if a flange is needed, otherwise false</returns>
        bool AutopipeFlangeMustBeFlanged_Prev(Transaction tr, LineObject assetLineObj, LineObject prevLineObj
            , ObjectId assetLineSegmentId, out ObjectId flangeLsId, out ObjectId existingFlangeId)
        {
            // For an asset that is an endline object: an inline asset neighbour ending at the
            // asset's position means no flange, recording it as existing when it is an autopipe
            // flange; an endline asset neighbour at the same position means no flange unless it is
            // a spec break whose far segment has no touching neighbour, in which case the flange
            // goes onto that far segment. For an inline asset a missing neighbour means flanging,
            // and the neighbour is compared with the asset's start point. Neighbours that do not
            // touch or are not assets mean flanging.
            flangeLsId = assetLineSegmentId;
            existingFlangeId = ObjectId.Null;

            try
            {
                EndlineObject elo_asset = assetLineObj as EndlineObject;
                InlineEntity iei_asset = assetLineObj as InlineEntity;
                if (elo_asset != null)
                {

                    InlineEntity iei_prev = prevLineObj as InlineEntity;
                    EndlineObject elo_prev = prevLineObj as EndlineObject;
                    if (iei_prev != null && iei_prev.IsAsset)
                    {
                        if (iei_prev.EndPoint.IsEqualTo(elo_asset.Position, _tolerance))
                        {
                            if (_specLink.IsAutopipeFlange(tr, iei_prev.ObjectId))
                            {
                                existingFlangeId = iei_prev.ObjectId;
                            }

                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else if (elo_prev != null && elo_prev.IsAsset)
                    {
                        if (elo_prev.Position.IsEqualTo(elo_asset.Position, _tolerance))
                        {
                            // A spec break at the asset: a touching neighbour beyond the break
                            // ends the search, recorded and moved onto the far segment only when
                            // it is an autopipe flange; a break without far segment needs no
                            // flange; otherwise the far segment is flanged.
                            if (AutopipeFlangeIsSpecBreak(tr, elo_prev.ObjectId, elo_asset.Position, assetLineSegmentId
                                , out ObjectId flangeLsId1, out ObjectId anotherFlange))
                            {
                                if (anotherFlange.IsValid)
                                {
                                    if (_specLink.IsAutopipeFlange(tr, anotherFlange))
                                    {
                                        flangeLsId = flangeLsId1;
                                        existingFlangeId = anotherFlange;
                                    }
                                    return false;
                                }
                                else if (!flangeLsId1.IsValid)
                                {
                                    return false;
                                }
                                else
                                {
                                    flangeLsId = flangeLsId1;
                                    return true;
                                }
                            }
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    return true;
                }

                // Inline assets compare their start point with the previous neighbour, following
                // the same order of inline, endline and spec-break checks.
                if (iei_asset != null)
                {
                    if (prevLineObj == null)
                    {
                        return true;
                    }

                    InlineEntity iei_prev = prevLineObj as InlineEntity;
                    EndlineObject elo_prev = prevLineObj as EndlineObject;
                    if (iei_prev != null && iei_prev.IsAsset)
                    {
                        if (iei_prev.EndPoint.IsEqualTo(iei_asset.StartPoint, _tolerance))
                        {
                            if (_specLink.IsAutopipeFlange(tr, iei_prev.ObjectId))
                            {
                                existingFlangeId = iei_prev.ObjectId;
                            }
                            return false;
                        }
                        return true;
                    }

                    if (elo_prev != null && elo_prev.IsAsset)
                    {
                        if (iei_asset.StartPoint.IsEqualTo(elo_prev.Position, _tolerance))
                        {
                            if (AutopipeFlangeIsSpecBreak(tr, elo_prev.ObjectId, iei_asset.StartPoint, assetLineSegmentId
                                , out ObjectId flangeLsId1, out ObjectId anotherFlange))
                            {
                                if (anotherFlange.IsValid)
                                {
                                    if (_specLink.IsAutopipeFlange(tr, anotherFlange))
                                    {
                                        flangeLsId = flangeLsId1;
                                        existingFlangeId = anotherFlange;
                                    }
                                    return false;
                                }
                                else if (!flangeLsId1.IsValid)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                            return false;
                        }
                        return true;
                    }
                }

                return true;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// check if the asset must be flanged towards its next neighbour
        /// </summary>
        /// <param name="tr"></param>
        /// <param name="assetLineObj"></param>
        /// <param name="nextLineObj"></param>
        /// <param name="assetLineSegmentId"></param>
        /// <param name="flangeLsId"></param>
        /// <param name="existingFlangeId"></param>
        /// <returns>true if a flange is needed, otherwise false</returns>
        bool AutopipeFlangeMustBeFlanged_Next(Transaction tr, LineObject assetLineObj, LineObject nextLineObj,
            ObjectId assetLineSegmentId, out ObjectId flangeLsId, out ObjectId existingFlangeId)
        {
            // Looks forward instead of backward: neighbour start points, or endline positions, are
            // compared with the asset's position or, for an inline asset, its end point. For an
            // inline asset, an inline neighbour that does not start at the asset's end point, or a
            // neighbour that is neither kind of asset, falls through to true.
            flangeLsId = assetLineSegmentId;
            existingFlangeId = ObjectId.Null;

            try
            {
                EndlineObject elo_asset = assetLineObj as EndlineObject;
                InlineEntity iei_asset = assetLineObj as InlineEntity;
                if (elo_asset != null)
                {
                    InlineEntity iei_next = nextLineObj as InlineEntity;
                    EndlineObject elo_next = nextLineObj as EndlineObject;
                    if (iei_next != null && iei_next.IsAsset)
                    {
                        if (iei_next.StartPoint.IsEqualTo(elo_asset.Position, _tolerance))
                        {
                            if (_specLink.IsAutopipeFlange(tr, iei_next.ObjectId))
                            {
                                existingFlangeId = iei_next.ObjectId;
                            }

                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }

                    if (elo_next != null && elo_next.IsAsset)
                    {
                        if (elo_asset.Position.IsEqualTo(elo_next.Position, _tolerance))
                        {
                            if (AutopipeFlangeIsSpecBreak(tr, elo_next.ObjectId, elo_asset.Position, assetLineSegmentId
                                , out ObjectId flangeLsId1, out ObjectId anotherFlange))
                            {
                                if (anotherFlange.IsValid)
                                {
                                    if (_specLink.IsAutopipeFlange(tr, anotherFlange))
                                    {
                                        flangeLsId = flangeLsId1;
                                        existingFlangeId = anotherFlange;
                                    }
                                    return false;
                                }
                                else if (!flangeLsId1.IsValid)
                                {
                                    return false;
                                }
                                else
                                {
                                    flangeLsId = flangeLsId1;
                                    return true;
                                }
                            }

                            return false;
                        }
                        return true;
                    }
                    return true;
                }

                // A missing next neighbour after an inline asset means flanging.
                if (iei_asset != null)
                {
                    if (nextLineObj == null)
                    {
                        return true;
                    }

                    InlineEntity iei_next = nextLineObj as InlineEntity;
                    EndlineObject elo_next = nextLineObj as EndlineObject;
                    if (iei_next != null && iei_next.IsAsset)
                    {
                        if (iei_next.StartPoint.IsEqualTo(iei_asset.EndPoint, _tolerance))
                        {
                            if (_specLink.IsAutopipeFlange(tr, nextLineObj.ObjectId))
                            {
                                existingFlangeId = iei_next.ObjectId;
                            }

                            return false;
                        }
                    }
                    else if (elo_next != null && elo_next.IsAsset)
                    {
                        if (iei_asset.EndPoint.IsEqualTo(elo_next.Position, _tolerance))
                        {
                            if (AutopipeFlangeIsSpecBreak(tr, elo_next.ObjectId, iei_asset.EndPoint, assetLineSegmentId
                                , out ObjectId flangeLsId1, out ObjectId anotherFlange))
                            {
                                if (anotherFlange.IsValid)
                                {
                                    if (_specLink.IsAutopipeFlange(tr, anotherFlange))
                                    {
                                        flangeLsId = flangeLsId1;
                                        existingFlangeId = anotherFlange;
                                    }
                                    return false;
                                }
                                else if (!flangeLsId1.IsValid)
                                {
                                    return false;
                                }
                                else
                                {
                                    flangeLsId = flangeLsId1;
                                    return true;
                                }
                            }
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }



        /// <summary>
        /// Touching means within the 0.1 tolerance of either end of an inline entity or of an
        /// endline object's position; any other line object counts as not nearby.
        /// </summary>
        bool AutopipeFlangeIsObjectNearby(Point3d point, LineObject neighborLineObj)
        {
            bool ret = false;
            try
            {
                InlineEntity iei = neighborLineObj as InlineEntity;
                EndlineObject elo = neighborLineObj as EndlineObject;

                if (iei != null)
                {
                    if (iei.EndPoint.IsEqualTo(point, _tolerance) || iei.StartPoint.IsEqualTo(point, _tolerance))
                    {
                        ret = true;
                    }
                }
                else if (elo != null)
                {
                    ret = elo.Position.IsEqualTo(point, _tolerance);
                }

                return ret;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Reads the end type property of a port. A failure to build the property name is shown in
        /// a dialog: a PSDException only once per spec link through
        /// NotifiedAboutMissingPortEndTypeProperty, any other exception every time. It returns
        /// false without a property name or when the asset's table has no such column, otherwise
        /// true with the first value read.
        /// </summary>
        bool AutopipeFlangeGetEndType(ObjectId objId, PnPTable table, AcPlantCommon.PortName portNo, out string endtype)
        {
            endtype = null;
            bool ret = false;
            try
            {
                string propName = null;
                try
                {
                    // Nozzles and left flanges read the S1 port property whatever port is being
                    // processed; other assets read the requested port.
                    if (_isNozzle || _isLeftFlange)
                    {
                        propName = _specLink.GeneratePortEndTypeName(AcPlantCommon.PortName.S1);
                    }
                    else
                    {
                        propName = _specLink.GeneratePortEndTypeName(portNo);
                    }
                }
                catch (PSDException ex)
                {
                    if (!_specLink.NotifiedAboutMissingPortEndTypeProperty)
                    {
                        _specLink.NotifiedAboutMissingPortEndTypeProperty = true;
                        GenericDialog.ShowError(861, PlantToolsResources.ErrorText, "[AutopipeFlangeGetEndType] (1) - " + ex.Message, ex);
                        Log.Error("[AutopipeFlangeGetEndType] (1) - " + ex.Message, ex);
                    }
                }
                catch (System.Exception ex)
                {
                    GenericDialog.ShowError(862, PlantToolsResources.ErrorText, "[AutopipeFlangeGetEndType] (2) - " + ex.Message, ex);
                    Log.Error("[AutopipeFlangeGetEndType] (2) - " + ex.Message, ex);
                }

                // A failed name lookup above leaves propName null and ends here as false instead
                // of throwing.
                if (string.IsNullOrEmpty(propName))
                {
                    ret = false;
                }
                else if (!table.AllColumns.Contains(propName))
                {
                    ret = false;
                }
                else
                {
                    StringCollection propNames = new StringCollection { propName };
                    StringCollection values = _dlm.GetProperties(objId,
                        propNames,
                        true);
                    endtype = values[0];
                    ret = true;
                }

                return ret;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Detaches this handler before disposing, so the placer can no longer call back into the
        /// queue, and clears the field; failures are only logged.
        /// </summary>
        void AutopipeFlangeCleanUpCurrentPlacer()
        {
            try
            {
                if (_currentPlacer != null)
                {
                    _currentPlacer.Completed -= OnCurrentPlacer_AutopipeFlangeCompleted;
                    _currentPlacer.Dispose();
                    _currentPlacer = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Disposes the DataView of the entry just processed and forgets it; an entry without a
        /// view stays referenced until the next dequeue replaces it.
        /// </summary>
        void AutopipeFlangeCleanUpCurrentFlangeData()
        {
            try
            {
                if (_currentFlangeData != null && _currentFlangeData.DataView != null)
                {
                    _currentFlangeData.DataView.Dispose();
                    _currentFlangeData = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Runs when a placer finishes. Only a successful placement with catalog data enabled
        /// assigns data: the selected catalog row goes onto the new flange's row id, or, for
        /// entries flagged AssignCatalogDataAfterInsert, a CatalogDataAssigner is started without a
        /// Completed subscription and dropped right after. Whatever the status, the placer is
        /// cleaned up and the next entry is processed; errors are shown or logged but not
        /// propagated.
        /// </summary>
        void AutopipeFlangeHandleCurrentPlacerCompleted(PlacingCompletedEventArgs e)
        {
            bool wasError = false;
            try
            {
                if (e.Status == PlacingStatus.Success)
                {
                    try
                    {
                        if (_currentFlangeData != null && _specLink.LinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
                        {
                            AcPlantCommon.PlantObjectId pid = new AcPlantCommon.PlantObjectId(e.RowId, AcPlantCommon.PlantObjectType.Placed);
                            if (_currentFlangeData.SelectedRow != null)
                            {
                                _specLink.AssignPartRow(pid, _currentFlangeData.SelectedRow);
                            }
                            else if (_currentFlangeData.AssignCatalogDataAfterInsert)
                            {
                                // This assigner runs with no Completed subscription, so the queue
                                // continues right after Start returns.
                                _catalogDataAssigner = new CatalogDataAssigner(_doc, _dlm, _specLink
                                    , false, pid, true);
                                _catalogDataAssigner.Start(out _, out wasError);

                                AutopipeFlangeCleanUpCurrentCatalogDataAssigner();
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Log.Error("[AutopipeFlangeHandleCurrentPlacerCompleted]", ex);
                        GenericDialog.ShowError(863, PlantToolsResources.ErrorText, "[AutopipeFlangeHandleCurrentPlacerCompleted] - " + ex.Message, ex);
                    }
                }

                // Cleanup precedes the next entry so a new placer can take the field.
                AutopipeFlangeCleanUpCurrentPlacer();
                AutopipeFlangeProcessNextFlange();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Only detaches the Completed handler and clears the field; the assigner itself is not
        /// disposed here.
        /// </summary>
        void AutopipeFlangeCleanUpCurrentCatalogDataAssigner()
        {
            try
            {
                if (_catalogDataAssigner != null)
                {
                    _catalogDataAssigner.Completed -=
                        OnCatalogDataAssigner_AutopipeFlangeCompleted;
                    _catalogDataAssigner = null;
                }
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Any assigner outcome simply moves the queue on to the next entry.
        /// </summary>
        void AutopipeFlangeHandleCatalogDataAssignerCompleted(CatalogDataAssignerCompletedEventArgs e)
        {
            try
            {
                AutopipeFlangeCleanUpCurrentCatalogDataAssigner();
                AutopipeFlangeProcessNextFlange();
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are logged and swallowed.
        /// </summary>
        void AutopipeFlangeRaiseCompleted()
        {
            try
            {
                Completed?.Invoke(this, EventArgs.Empty);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        /// <summary>
        /// Classifies the port as Left, Right, Down or Up of the asset from the offset between
        /// asset position and attachment point; the larger of |dx| and |dy| wins. When both are
        /// equal within the global point tolerance, the line segment decides instead, via the
        /// vertex next to the port if the segment starts or ends there, or via the line orientation
        /// for one-sided flanges; null means undecided.
        /// </summary>
        Side? AutopipeFlangeGetSideForAttachmentPoint(Transaction tr, Asset asset,
                Point3d attachmentPoint, ObjectId lineSegmentId)
        {
            try
            {
                double deltaX = attachmentPoint.X - asset.Position.X;
                double deltaY = attachmentPoint.Y - asset.Position.Y;
                // Equal absolute offsets, such as a port at (2,2) from an asset at (0,0), mean a
                // diagonal that the asset alone cannot classify.
                if (Math.Abs(Math.Abs(deltaX) - Math.Abs(deltaY)) < Tolerance.Global.EqualPoint)
                {
                    if (tr.GetObject(lineSegmentId, OpenMode.ForRead) is LineSegment ls)
                    {
                        Point3d? nextToAttachmentPoint = null;
                        // The vertex next to the port is the second vertex when the segment starts
                        // there and the second-to-last when it ends there.
                        if (ls.StartPoint.IsEqualTo(attachmentPoint, _tolerance))
                        {
                            nextToAttachmentPoint = ls.Vertices[1];
                        }
                        else if (ls.EndPoint.IsEqualTo(attachmentPoint, _tolerance))
                        {
                            nextToAttachmentPoint = ls.Vertices[ls.Vertices.Count - 2];
                        }

                        if (nextToAttachmentPoint != null)
                        {
                            // Same Y as the neighbouring vertex means a horizontal run, so the
                            // side follows X; otherwise it follows Y. For example port (10,10)
                            // with the next vertex at (4,10) gives Left.
                            if (Math.Abs(attachmentPoint.Y - nextToAttachmentPoint.Value.Y)
                                < Tolerance.Global.EqualPoint)
                            {
                                return nextToAttachmentPoint.Value.X < attachmentPoint.X ? Side.Left : Side.Right;
                            }

                            return nextToAttachmentPoint.Value.Y < attachmentPoint.Y ? Side.Down : Side.Up;
                        }

                        if (PnIdObjectUtils.GetLineOrientationNearPoint(ls, attachmentPoint,
                            out bool isVertical, out bool isHorizontal))
                        {
                            // symbol is rotated approx 90 degrees
                            if (_isLeftFlange)
                            {
                                // A left flange on a vertical line counts as Right and on a
                                // horizontal line as Up; a right flange gives Left and Down; any
                                // other asset stays undecided.
                                if (isVertical)
                                {
                                    return Side.Right;
                                }
                                if (isHorizontal)
                                {
                                    return Side.Up;
                                }
                            }
                            else if (_isRightFlange)
                            {
                                if (isVertical)
                                {
                                    return Side.Left;
                                }
                                if (isHorizontal)
                                {
                                    return Side.Down;
                                }
                            }
                        }
                    }
                    return null;
                }

                // Example: asset at (0,0) and port at (-5,1) gives |dx| 5 above |dy| 1 and dx
                // negative, so Left.
                return Math.Abs(deltaX) > Math.Abs(deltaY)
                    ? (deltaX < 0 ? Side.Left : Side.Right)
                    : (deltaY < 0 ? Side.Down : Side.Up);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Strips one leading L_ or R_ from a symbol name, e.g. L_FLG becomes FLG. Both tests look
        /// at the original string, so L_R_X becomes R_X; null or blank names come back unchanged.
        /// </summary>
        private static string AutopipeFlangeTrimLeftRightChars(string flangeSymbolFullName)
        {
            string symbolName = flangeSymbolFullName;
            try
            {
                if (!string.IsNullOrWhiteSpace(flangeSymbolFullName))
                {
                    if (flangeSymbolFullName.StartsWith("L_"))
                    {
                        symbolName = flangeSymbolFullName.Remove(0, 2);
                    }

                    if (flangeSymbolFullName.StartsWith("R_"))
                    {
                        symbolName = flangeSymbolFullName.Remove(0, 2);
                    }
                }

                return symbolName;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event entry point for the placer; failures are logged and rethrown to the code raising
        /// the event.
        /// </summary>
        void OnCurrentPlacer_AutopipeFlangeCompleted(object sender, PlacingCompletedEventArgs e)
        {
            try
            {
                AutopipeFlangeHandleCurrentPlacerCompleted(e);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Event entry point for the catalog data assigner; failures are logged and rethrown to the
        /// code raising the event.
        /// </summary>
        void OnCatalogDataAssigner_AutopipeFlangeCompleted(
            object sender, CatalogDataAssignerCompletedEventArgs e)
        {
            try
            {
                AutopipeFlangeHandleCatalogDataAssignerCompleted(e);
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }
    }
}
