/*
 * Propagates property changes on P&ID line segments through the connected lines of the same
 * pipeline group. It then refreshes sizes, spec, catalog data and auto-pipe on the affected
 * assets, and carries the values on into other drawings through off-page connectors. Start writes
 * or reads the changed values, walks the connectivity graph for each configured property and
 * writes the new value to every line it reaches. The later steps are chained: catalog assignment,
 * auto-pipe, useless-symbol review, then one child AttributeFlow per connected drawing, each step
 * continuing directly or through a Completed event. One AttributeFlowTask is shared by parent and
 * child flows and records processed connectors and drawings left for later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PnIDObjects;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using CADApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using log4net;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dProjectParts;
using static FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask.AttributeFlowTask;
using FenroNor.PlantProjectConfig.Exceptions;
using Resources = FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// One instance handles one drawing. For each connected drawing it builds a child instance with
    /// the private constructor and waits for that child to finish before taking the next, so
    /// _attributeFlow holds at most one child at a time. Callers must read the out flag of Start to
    /// know whether Completed will still fire.
    /// </summary>
    internal class AttributeFlow
    {
        #region ObjectInfo

        /// <summary>
        /// Pending size and spec refresh for one asset or nozzle. AddObjectInfo OR-merges both
        /// flags when the same object is reached from several lines, so an object is refreshed once
        /// with every flag it collected.
        /// </summary>
        private class ObjectInfo
        {
            public ObjectId Object;
            public bool UpdateSize;
            public bool UpdateSpec;
        }

        #endregion

        #region OpcPropertyInfo

        /// <summary>
        /// Values to hand on through one connector object, kept as name/value pairs. A later value
        /// for the same property name replaces the earlier one (see AddOpcForProperty).
        /// </summary>
        private class OpcPropertyInfo
        {
            public ObjectId OpcObjId;
            public List<KeyValuePair<string, string>> Properties;
        }
        #endregion

        /// <summary>
        /// Used for both tolerances of _tolerance, which IsBranch passes when it matches an asset
        /// attachment point to the line segment attached there.
        /// </summary>
        public const double ToleranceValue = 0.1;

        private readonly PidProjectPartManager _prjPartMng;
        /// <summary>
        /// Static, so every constructor overwrites it, and all instances, parent and children
        /// alike, use the manager assigned by the most recently run constructor.
        /// </summary>
        private static DataLinksManager _dlm;

        /// <summary>
        /// Pipeline group of the start lines. Traversal only ever adds lines whose group id equals
        /// this value, so propagation never leaves the group.
        /// </summary>
        private readonly int _groupId;
        private readonly Tolerance _tolerance = new Tolerance(ToleranceValue, ToleranceValue);

        /// <summary>
        /// Auto-pipe run for this drawing. StartAutopipe sets it, and CleanUpCurrentAutoPipe
        /// disposes and clears it once the run completes.
        /// </summary>
        private Autopipe _autopipe;
        private CatalogDataAssigner _catalogDataAssigner;
        /// <summary>
        /// Child flow for the connected drawing being processed. CleanUpCurrentAttributeFlow clears
        /// it before the next queued drawing is taken.
        /// </summary>
        private AttributeFlow _attributeFlow;
        /// <summary>
        /// Copied from the dialog answer when a child flow starts. It tells
        /// CleanUpCurrentAttributeFlow to close and save the child's drawing once that child
        /// completes.
        /// </summary>
        private bool _closeCurrentProcessedDrawing;
        /// <summary>
        /// Lets StartAutopipe report a missing PID symbol property only once per instance, even if
        /// auto-pipe is reached again.
        /// </summary>
        private bool _notifiedAboutPIDSymbolNotDefined;

        private static ILog Log => LogHelper.Log();

        /// <summary>
        /// Reducers or segment breakers found between lines that now have equal sizes.
        /// CheckUselessSymbols shows them to the user after auto-pipe.
        /// </summary>
        private readonly List<ObjectId> _uselessSymbols = new List<ObjectId>();
        /// <summary>
        /// Together with _insideStartMethod this decides how completion is signalled.
        /// HandleCompleted raises Completed only when it runs after Start has returned, and Start
        /// reads _isComplete to set its out flag.
        /// </summary>
        private bool _isComplete;
        private bool _insideStartMethod;
        /// <summary>
        /// Start lines plus every connected line reached in this drawing. Catalog assignment and
        /// auto-pipe take their assets and nozzles from these lines.
        /// </summary>
        private List<ObjectId> _processedLinesInCurrentDrawing;

        /// <summary>
        /// Filled when traversal reaches a vessel-type asset and the off-page connector check point
        /// passes. CollectConnectedLinesInOtherDrawings reads it to find lines in other drawings.
        /// </summary>
        private readonly List<OpcPropertyInfo> _opcChangesList = new List<OpcPropertyInfo>();
        /// <summary>
        /// Queue of other drawings still to process. ProcessNextDrawing takes entries from the
        /// front, one drawing per call.
        /// </summary>
        private readonly List<DrawingData> _connectedDrawings = new List<DrawingData>();
        private readonly List<LineData> _startLines = new List<LineData>();
        /// <summary>
        /// Documents waiting to be closed and saved on the next Idle event, each with the name
        /// later passed to CloseAndSave.
        /// </summary>
        private readonly Dictionary<Document, string> _drawingsToClose = new Dictionary<Document, string>();

        /// <summary>
        /// Only the task owner stores the shared task in HandleCompleted. The private constructor
        /// leaves this false, so child flows never store it themselves.
        /// </summary>
        private readonly bool _isTaskOwner;

        private readonly AttributeFlowTask _attribFlowTask;
        /// <summary>
        /// True when the start values come from a stored task and must still be written to the line
        /// rows in Start. False when the user has already changed them in the drawing.
        /// </summary>
        private readonly bool _startLinesMustBeUpdated;
        private readonly bool _isUserInitiated;

        /// <summary>
        /// Builds one start line from a change the user has already made. Each pair's value becomes
        /// PreviousValue, and NewValue is read back from the line row, so the row must already hold
        /// the new value. The group comes from this line. A new task is created and this instance
        /// owns it.
        /// </summary>
        public AttributeFlow(PidProjectPartManager prjPartMng, Document doc, SpecDrivenClassLink specLink, int lineSegmentId, List<KeyValuePair<string, string>> modifiedProperties, bool isUserInitiated)
        {
            _prjPartMng = prjPartMng;
            Document = doc;
            _specLink = specLink;
            _dlm = prjPartMng.DataLinksManager;
            _groupId = _prjPartMng.GetPipeLineGroupId(lineSegmentId);
            DrawingId = _dlm.GetDrawingId(doc.Database);
            var ld = new LineData(lineSegmentId) { Properties = new List<PropertyData>() };
            foreach (var s in modifiedProperties)
            {
                var pd = new PropertyData
                {
                    PropertyName = s.Key,
                    PreviousValue = s.Value,
                    NewValue = _dlm.GetObjectProperty(ld.LineRowId, s.Key, out _)
                };
                ld.Properties.Add(pd);
            }

            _startLines.Add(ld);
            _startLinesMustBeUpdated = false;
            _isUserInitiated = isUserInitiated;
            _attribFlowTask = new AttributeFlowTask();
            _isTaskOwner = true;
        }

        /// <summary>
        /// Replays the stored task entries for drawing dwgId, with this instance as task owner.
        /// When the task holds no data for the drawing, the constructor returns with no start lines
        /// and group id 0, and Start then finds nothing to propagate. The first line's group is the
        /// reference, and any line in another group throws ArgumentException.
        /// </summary>
        public AttributeFlow(PidProjectPartManager prjPartMng, Document doc, SpecDrivenClassLink specLink, AttributeFlowTask attribFlowTask, int dwgId)
        {
            _prjPartMng = prjPartMng;
            Document = doc;
            _specLink = specLink;
            _dlm = prjPartMng.DataLinksManager;
            _attribFlowTask = attribFlowTask;
            DrawingId = dwgId;
            _isTaskOwner = true;
            _startLinesMustBeUpdated = true;
            var dwgData = attribFlowTask.GetDrawingData(dwgId);
            if (dwgData == null) return;
            var lines = dwgData.Lines;
            _groupId = _prjPartMng.GetPipeLineGroupId(lines[0].LineRowId);
            for (var i = 1; i < lines.Count; ++i)
            {
                if (_prjPartMng.GetPipeLineGroupId(lines[i].LineRowId) != _groupId)
                {
                    throw new ArgumentException(Resources.PlantToolsResources.Msg_AllLinesPartofSameGroup, nameof(lines));
                }
            }
            foreach (var ld in dwgData.Lines)
                _startLines.Add(ld);
        }

        /// <summary>
        /// Used by ProcessNextDrawing for a connected drawing. It shares the parent's task, so
        /// processed connectors and queued drawings are seen by both, and it leaves _isTaskOwner
        /// false. A null or empty line list throws, as do lines from different pipeline groups.
        /// </summary>
        private AttributeFlow(PidProjectPartManager prjPartMng, Document doc, SpecDrivenClassLink specLink, AttributeFlowTask attribFlowTask, DrawingData dwgData)
        {
            _prjPartMng = prjPartMng;
            Document = doc;
            _specLink = specLink;
            _dlm = prjPartMng.DataLinksManager;
            _attribFlowTask = attribFlowTask;
            DrawingId = dwgData.DrawingRowId;
            _startLinesMustBeUpdated = true;
            var lines = dwgData.Lines;
            if (lines == null || lines.Count == 0) throw new ArgumentException(Resources.PlantToolsResources.Msg_NullorEmptyLineArguments_NotAccepted, nameof(lines));

            _groupId = _prjPartMng.GetPipeLineGroupId(lines[0].LineRowId);
            for (var i = 1; i < lines.Count; ++i)
            {
                if (_prjPartMng.GetPipeLineGroupId(lines[i].LineRowId) != _groupId)
                {
                    throw new ArgumentException(Resources.PlantToolsResources.Msg_AllLinesPartofSameGroup,
                        nameof(lines));
                }
            }
            foreach (var ld in dwgData.Lines)
                _startLines.Add(ld);
        }

        /// <summary>
        /// Raised when this flow, including every connected drawing it went on to, has finished,
        /// but only if that happens after Start has returned.
        /// </summary>
        public event EventHandler Completed;
        public string TaskGuid => _attribFlowTask?.TaskGuid;
        public int DrawingId { get; }
        public Document Document { get; }
        /// <summary>
        /// Runs the whole flow for this drawing. The out flag is false when everything finished
        /// during the call, in which case Completed is not raised. It is true when a catalog
        /// assigner, auto-pipe run or posted next-drawing step is still pending, and Completed will
        /// follow. A read-only document that cannot be upgraded throws PSDException, and the
        /// finally block still resets _insideStartMethod.
        /// </summary>
        public void Start(out bool willTriggerCompleteEvent)
        {
            willTriggerCompleteEvent = false;
            try
            {
                _isComplete = false;
                _insideStartMethod = true;

                // Yes/No loop to upgrade to write mode. A Yes that still leaves the document
                // read-only asks again, switching once to the retry wording and its code. No ends
                // the loop at once.
                if (Document.IsReadOnly)
                {
                    string mainInstruction = Resources.PlantToolsResources.Msg_DwgInReadOnlyMode_TryWriteMode_MainInstruction;
                    string content0Line0 = string.Format(Resources.PlantToolsResources
                        .Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line0, Document.Name);
                    string content0Line1 =
                        Resources.PlantToolsResources.Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line1;
                    string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                    string fullContent = string.Join("|", new List<string> { content0 });
                    int errorCode = 840;
                    bool retry = false;
                    bool retryAgain;
                    do
                    {
                        if (GenericDialog.ShowYNQuestion(errorCode, mainInstruction, fullContent) == DialogResult.Yes)
                        {
                            Document.UpgradeDocOpen();
                            if (Document.IsReadOnly)
                            {
                                retryAgain = true;
                                if (!retry)
                                {
                                    mainInstruction = Resources.PlantToolsResources
                                        .Msg_CouldNotOpenInWriteMode_Retry_MainInstruction;
                                    content0Line0 = string.Format(Resources.PlantToolsResources
                                        .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0, Document.Name);
                                    content0Line1 = Resources.PlantToolsResources
                                        .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1;
                                    content0 = string.Join(Environment.NewLine,
                                        new List<string> { content0Line0, content0Line1 });
                                    fullContent = string.Join("|", new List<string> { content0 });
                                    errorCode = 841;
                                    retry = true;
                                }
                            }
                            else retryAgain = false;
                        }
                        else retryAgain = false;

                    } while (retryAgain);
                }
                // Reached when the user declined or every upgrade failed, so nothing is written to
                // a read-only drawing.
                if (Document.IsReadOnly)
                {
                    throw new PSDException(string.Format(Resources.PlantToolsResources
                        .Msg_AttribFlow_DocIsReadOnly, Document.Name), false);

                }

                // Replay only: the drawing does not hold the stored new values yet, so they are
                // written to the rows here before traversal compares old values.
                if (_startLinesMustBeUpdated && _startLines != null)
                {
                    // Reset once for all start lines, so column changes captured while writing any
                    // of them build up in one dictionary keyed by row id.
                    _addColumnsToAttributeFlowTaskPropertyData = null;
                    foreach (var ld in _startLines)
                    {
                        if (ld.Properties != null)
                        {
                            //while updating PSD line properties, we want to capture all properties,
                            //even non-spec-driven (i.e. properties from line data,
                            //such as Service and Nominal Size) so that they become part of
                            //AttributeFlowTask replay script
                            foreach (var pd in ld.Properties)
                            {
                                var row = _dlm.GetPnPDatabase().GetRow(ld.LineRowId);
                                // The handler is detached before it is attached so it is never
                                // subscribed twice. It is detached again right after the write, so
                                // only changes made during this one SetObjectProperty call are
                                // captured.
                                row.Table.ColumnChanged -= AttributeFlowTaskPropertyData_ColumnChangedEventHandler;
                                row.Table.ColumnChanged += AttributeFlowTaskPropertyData_ColumnChangedEventHandler;

                                _dlm.SetObjectProperty(ld.LineRowId, pd.PropertyName, pd.NewValue);

                                row.Table.ColumnChanged -= AttributeFlowTaskPropertyData_ColumnChangedEventHandler;
                            }

                            //before saving the script, update the properties collection
                            //to reflect all propertie changes captured in the event handler
                            if (_addColumnsToAttributeFlowTaskPropertyData != null &&
                                _addColumnsToAttributeFlowTaskPropertyData.TryGetValue(ld.LineRowId,
                                    out List<PropertyData> columnsToAdd))
                            {
                                foreach (PropertyData columnToAddData in columnsToAdd)
                                {
                                    // Columns already listed keep their stored entry. Only columns
                                    // that changed as a side effect are appended, and they take
                                    // the connector row id and guid of the first existing entry so
                                    // the replayed task keeps them tied to the same connector.
                                    if (!ld.Properties.Any(o => o.PropertyName.Equals(columnToAddData.PropertyName)))
                                    {
                                        columnToAddData.OpcRowId = ld.Properties[0].OpcRowId; //It will be the same for all the collection
                                        columnToAddData.OpcGuid = ld.Properties[0].OpcGuid; //It will be the same for all the collection
                                        ld.Properties.Add(columnToAddData);
                                    }
                                }
                            }
                        }
                    }
                }

                // Seeded with the start lines so that catalog assignment and auto-pipe cover them
                // even when no connected line is found.
                _processedLinesInCurrentDrawing = new List<ObjectId>();
                foreach (LineData ld in _startLines)
                {
                    _processedLinesInCurrentDrawing.Add(_dlm.RowIdToObjectId(ld.LineRowId));
                }

                List<ObjectId> linesWithSizeChange = new List<ObjectId>();
                List<ObjectId> linesWithSpecChange = new List<ObjectId>();
                Dictionary<string, List<ObjectId>> connectedLinesForPropertyChangeDict
                    = new Dictionary<string, List<ObjectId>>();

                // Set when any start line changes Size or the spec column. This alone is enough to
                // run UpdateSizesAndSpec, even when no connected line was reached.
                bool sizePropChange = false;
                foreach (LineData ld in _startLines)
                {
                    if (ld.Properties != null)
                    {
                        sizePropChange = sizePropChange || SizePropertyChanged(ld) || SpecPropertyChanged(ld);

                        foreach (PropertyData pd in ld.Properties)
                        {
                            List<ObjectId> connectedLines = new List<ObjectId>();
                            ObjectId lineSegmentObjId = _dlm.RowIdToObjectId(ld.LineRowId);
                            AttributeFlowProperty propConfig = null;
                            // The first configured AttributeFlowProperty with the same name wins.
                            // A property without configuration is skipped here, so it is not
                            // propagated to connected lines, although the port update below still
                            // covers the start line.
                            if (_specLink.LinkConfig.AttributeFlowSettings.AttributeFlowProperties != null)
                            {
                                foreach (AttributeFlowProperty afp in
                                    _specLink.LinkConfig.AttributeFlowSettings.AttributeFlowProperties)
                                {
                                    if (afp.PropertyName == pd.PropertyName)
                                    {
                                        propConfig = afp;
                                        break;
                                    }
                                }
                            }

                            if (propConfig == null) continue;

                            // Traversal runs inside a transaction that is committed before
                            // UpdateLinesProperty writes through the data links manager outside
                            // it.
                            using (Transaction tr = Document.TransactionManager.StartTransaction())
                            {
                                CollectConnectedLinesForPropertyUpdate(tr, lineSegmentObjId, propConfig, pd, connectedLines);
                                tr.Commit();
                            }

                            if (connectedLines.Count > 0)
                            {
                                // Every reached line receives the start line's new value, whatever
                                // its own current value was; the old values mattered only for
                                // choosing which lines to reach.
                                UpdateLinesProperty(connectedLines, pd.PropertyName, pd.NewValue);
                                foreach (ObjectId connectedLineObjId in connectedLines)
                                {
                                    if (!_processedLinesInCurrentDrawing.Contains(connectedLineObjId))
                                        _processedLinesInCurrentDrawing.Add(connectedLineObjId);

                                    // Size and the spec column are tracked separately because they
                                    // also need asset updates in UpdateSizesAndSpec. Every
                                    // property, these two included, is also recorded by name for
                                    // the port update below.
                                    if (pd.PropertyName == "Size")
                                    {
                                        if (!linesWithSizeChange.Contains(connectedLineObjId))
                                            linesWithSizeChange.Add(connectedLineObjId);
                                    }
                                    else if (pd.PropertyName == _specLink.SpecColumnName)
                                    {
                                        if (!linesWithSpecChange.Contains(connectedLineObjId))
                                            linesWithSpecChange.Add(connectedLineObjId);
                                    }
                                    if (!connectedLinesForPropertyChangeDict.ContainsKey(pd.PropertyName))
                                    {
                                        connectedLinesForPropertyChangeDict.Add
                                            (pd.PropertyName, new List<ObjectId>());
                                    }
                                    if (!connectedLinesForPropertyChangeDict[pd.PropertyName]
                                            .Contains(connectedLineObjId))
                                    {
                                        connectedLinesForPropertyChangeDict[pd.PropertyName]
                                            .Add(connectedLineObjId);
                                    }
                                }
                            }
                        }
                    }
                }

                //Update port properties in all line assets (line owned by start line and line owned
                //by all connected lines)
                UpdatePortPropertiesInLineAssets(connectedLinesForPropertyChangeDict);

                //Next step will be to update Size, Size2 and Size3 properties
                if (sizePropChange || linesWithSizeChange.Count > 0 || linesWithSpecChange.Count > 0)
                {
                    // Size/spec path: asset sizes and spec are refreshed first.
                    // StartCatalogAssignment then starts the chain of catalog assignment,
                    // auto-pipe, useless symbols and other drawings through its completion
                    // handling.
                    UpdateSizesAndSpec(linesWithSizeChange, linesWithSpecChange);

                    StartCatalogAssignment();
                }

                else
                {
                    // With no size or spec change, catalog assignment and auto-pipe are skipped,
                    // and the chain resumes directly at the useless-symbol review and the
                    // connector step.
                    CheckUselessSymbols();

                    StartProcessLinesInOtherDrawings();
                }

                // _isComplete is true here only when HandleCompleted already ran inside this call.
                // Otherwise an asynchronous step is still pending and will raise Completed.
                if (!_isComplete)
                {
                    willTriggerCompleteEvent = true;
                }
            }
            finally
            {
                _insideStartMethod = false;
            }
        }

        public void AttributeFlowTaskPropertyData_ColumnChangedEventHandler(object sender, PnPColumnChangeEventArgs e)
        {
            PnPColumn col = e.Column;
            if (!col.IsReadOnly && !col.IsAutogenerated && !col.IsCounter && !col.IsSystem && !col.IsExtensionColumn &&
                !col.Name.StartsWith("PnP"))
            {
                if (_addColumnsToAttributeFlowTaskPropertyData == null)
                    _addColumnsToAttributeFlowTaskPropertyData = new Dictionary<int, List<PropertyData>>();
                if (!_addColumnsToAttributeFlowTaskPropertyData.TryGetValue
                    (e.Row.RowId, out List<PropertyData> propertiesData))
                {
                    _addColumnsToAttributeFlowTaskPropertyData
                        [e.Row.RowId] = propertiesData = new List<PropertyData>();
                }

                if (!propertiesData.Any(o => o.PropertyName.Equals(col.Name)))
                {
                    string currentValue = e.CurrentValue == DBNull.Value || e.CurrentValue == null
                        ? null
                        : e.CurrentValue.ToString();
                    string propChangeVal = e.ProposedValue == DBNull.Value || e.ProposedValue == null
                        ? null
                        : e.ProposedValue.ToString();
                    PropertyData pd = new PropertyData(col.Name, currentValue, propChangeVal);
                    propertiesData.Add(pd);
                }
            }

        }

        /// <summary>
        /// Row id mapped to the extra column changes captured by the handler. It stays null until
        /// the first qualifying change and is reset at the start of each replay write in Start.
        /// </summary>
        private Dictionary<int, List<PropertyData>> _addColumnsToAttributeFlowTaskPropertyData;

        /// <summary>
        /// Picks the user rule that applies to an object. Only rules with a class name that the
        /// object belongs to are considered. The first match is kept unless a later match satisfies
        /// IsClassDerivedFromBase(current rule class, later rule class), in which case the later
        /// one replaces it. Returns false when there are no rules or none match. The returned rule
        /// may still have IsSet false, which callers treat as a stop.
        /// </summary>
        public static bool FindUserRule(DataLinksManager dlm, AttributeFlowProperty propertyConfig, ObjectId objId,
            out AttributeFlowUserRule ruleToApply)
        {
            ruleToApply = null;
            bool found = false;
            if (propertyConfig.UserRules != null)
            {
                foreach (AttributeFlowUserRule rule in propertyConfig.UserRules)
                {
                    if (!string.IsNullOrEmpty(rule.ClassName))
                    {
                        if (dlm.IsObjectOfType(objId, rule.ClassName))
                        {
                            if (ruleToApply == null)
                            {
                                ruleToApply = rule;
                            }
                            else if (dlm.IsClassDerivedFromBase(ruleToApply.ClassName, rule.ClassName))
                            {
                                ruleToApply = rule;
                            }
                        }
                    }
                }

                found = ruleToApply != null;
            }

            return found;
        }

        /// <summary>
        /// Supplies the link configuration, the spec column name and the helpers for assets, ports,
        /// sizes and task storage used throughout.
        /// </summary>
        private readonly SpecDrivenClassLink _specLink;

        /// <summary>
        /// Returns the instruments, material take-offs, piping components, take-off points and
        /// valves attached to a line. Other asset types, null entries and invalid ids are left out,
        /// and an id that is not a line segment gives an empty list.
        /// </summary>
        private List<ObjectId> GetAllLineObjectsForPortPropertyUpdate(ObjectId lineObjId)
        {
            List<ObjectId> res = new List<ObjectId>();
            using (Transaction tr = Document.TransactionManager.StartTransaction())
            {
                LineSegment ls = tr.GetObject(lineObjId, OpenMode.ForRead) as LineSegment;
                if (ls != null)
                {
                    LineObjectCollection locColl = ls.GetLineObjectCollection(null);
                    foreach (LineObject lo in locColl)
                    {
                        if (lo == null)
                        {
                            continue;
                        }

                        if (lo.ObjectId.IsValid)
                        {
                            if (!(tr.GetObject(lo.ObjectId, OpenMode.ForRead) is Asset asset)) continue;
                            switch (asset.Type)
                            {
                                case AssetType.Instrument:
                                case AssetType.MaterialTakeOff:
                                case AssetType.PipingComponent:
                                case AssetType.TakeOffPoint:
                                case AssetType.Valve:
                                    res.Add(lo.ObjectId);
                                    break;
                            }
                        }
                    }
                }
                //the objects must be collected above because they must be processed 
                //outside active transaction
                tr.Commit();
            }
            return res;
        }

        /// <summary>
        /// Updates port properties in two passes. First, every property of each start line is
        /// updated on the start line's own assets. Then each propagated property is updated on the
        /// assets of the lines it reached, skipping empty lists.
        /// </summary>
        private void UpdatePortPropertiesInLineAssets(Dictionary<string, List<ObjectId>> connectedLinesForPropertyChangeDict)
        {
            foreach (LineData ld in _startLines)
            {
                List<ObjectId> objIdsToChange = new List<ObjectId>
                {
                    _dlm.RowIdToObjectId(ld.LineRowId)
                };
                foreach (PropertyData pd in ld.Properties)
                {
                    UpdatePropertyInLineAssets(pd.PropertyName, objIdsToChange);
                }
            }

            if (connectedLinesForPropertyChangeDict.Count == 0) return;
            foreach (KeyValuePair<string, List<ObjectId>> pair in connectedLinesForPropertyChangeDict)
            {
                if (pair.Value.Count <= 0) continue;
                UpdatePropertyInLineAssets(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Gathers the assets of all given lines without repeats, so an asset shared by two lines,
        /// such as one joining them, is updated once for the property.
        /// </summary>
        private void UpdatePropertyInLineAssets(string propertyName, List<ObjectId> lines)
        {
            List<ObjectId> objIdsToChange = new List<ObjectId>();
            foreach (ObjectId lineObjId in lines)
            {
                List<ObjectId> objInLine = GetAllLineObjectsForPortPropertyUpdate(lineObjId);

                foreach (ObjectId objId in objInLine)
                {
                    if (!objIdsToChange.Contains(objId)) objIdsToChange.Add(objId);
                }
            }

            if (objIdsToChange.Count == 0) return;
            //Update ports in Port1 columns of inline and end line objects:
            foreach (ObjectId objId in objIdsToChange)
            {
                _specLink.UpdatePortProperty(Document, objId, propertyName);
            }
        }

        /// <summary>
        /// Only the property named exactly Size counts, so entries for Size2 or Size3 leave this
        /// false.
        /// </summary>
        private static bool SizePropertyChanged(LineData lineData)
        {
            bool sizeChanged = false;
            if (lineData.Properties != null)
            {
                foreach (PropertyData pd in lineData.Properties)
                {
                    if (pd.PropertyName == "Size")
                    {
                        sizeChanged = true;
                        break;
                    }
                }
            }
            return sizeChanged;
        }

        /// <summary>
        /// Compares against the link's configured spec column, so the result follows SpecColumnName
        /// rather than a fixed name.
        /// </summary>
        private bool SpecPropertyChanged(LineData lineData)
        {
            bool specChanged = false;
            if (lineData.Properties != null)
            {
                foreach (PropertyData pd in lineData.Properties)
                {
                    if (pd.PropertyName == _specLink.SpecColumnName)
                    {
                        specChanged = true;
                        break;
                    }
                }
            }
            return specChanged;
        }

        /// <summary>
        /// Decides whether the end of ls meets the other object as a branch rather than a run. For
        /// a line end, it is a branch when the other line lists ls among its inline objects, that
        /// is, when ls tees into the middle of it. For an asset with more than two attachment
        /// points, only indices from 2 upward count as branch points. Example: a three-point asset
        /// with ls at index 2 returns true, while ls at index 0 returns false.
        /// </summary>
        private bool IsBranch(Transaction tr, LineSegment ls, EndlineObject elo)
        {
            bool res = false;
            if (elo.IsLineSegment)
            {
                LineSegment otherLs = tr.GetObject(elo.ObjectId, OpenMode.ForRead) as LineSegment;
                if (otherLs != null)
                {
                    LineObjectCollection loList = otherLs.GetLineObjectCollection(null);
                    if (loList != null)
                    {
                        foreach (LineObject lo in loList)
                        {
                            if (lo.ObjectId != ls.ObjectId) continue;
                            if ((lo as InlineObject) != null)
                            {
                                res = true;
                                break;
                            }
                        }
                    }
                }
            }
            else if (elo.IsAsset)
            {
                //save to check for asset inline, because if both lines are connected to a nozzle of the same
                //asset (asset inline) than it is a branch
                //get asset

                if (tr.GetObject(elo.ObjectId, OpenMode.ForRead) is Asset asset)
                {
                    if (asset.AttachmentPoints.Count > 2)
                    {
                        for (int i = 2; i < asset.AttachmentPoints.Count; i++)
                        {
                            ObjectId connectedLine =
                                PnIdObjectUtils.GetAssetLineSegmentForAttachmentPoint(tr, asset,
                                    asset.AttachmentPoints[i], _tolerance);
                            if (connectedLine.IsValid && connectedLine == ls.ObjectId)
                            {
                                //if asset has more than 2 AP, asset is inline and asset is geometric
                                res = true;
                                break;
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Entry point for one line. Lines found through LineLineRelationship from this line's row
        /// (Line1) to Line2 are passed on as branch lines, so their line objects are inspected
        /// together with this line's.
        /// </summary>
        private void CollectConnectedLinesForPropertyUpdate(Transaction tr,
            ObjectId lineSegmentObjId, AttributeFlowProperty propertyConfig, PropertyData propertyData,
            List<ObjectId> connectedLines)
        {
            int rowId = _dlm.ObjectIdToRowId(lineSegmentObjId);

            //find all related lines with common symbol
            PnPRowIdArray relLines = _dlm.GetRelatedRowIds("LineLineRelationship", "Line1", rowId, "Line2");
            List<ObjectId> branchLines = new List<ObjectId>();
            if (relLines != null)
            {
                foreach (int rid in relLines)
                {
                    ObjectId objId = _dlm.RowIdToObjectId(rid);
                    if (!branchLines.Contains(objId))
                    {
                        branchLines.Add(objId);
                    }
                }
            }
            CollectConnectedLinesForPropertyUpdate(tr, lineSegmentObjId, branchLines, propertyConfig, propertyData,
                connectedLines);
        }

        /// <summary>
        /// Depth-first walk. The line objects of this line and of its related lines go to the
        /// endline and inline overloads, which fill directlyConnectedLines. Lines not yet in
        /// connectedLines and not start lines are then added and walked in turn. connectedLines
        /// acts as the visited set that ends the walk on loops, and start lines are never
        /// rewritten. A missing line, collection or configuration ends the walk for this line.
        /// </summary>
        private void CollectConnectedLinesForPropertyUpdate(Transaction tr,
            ObjectId lineSegmentObjId, List<ObjectId> branchLines, AttributeFlowProperty propertyConfig,
            PropertyData propertyData, List<ObjectId> connectedLines)
        {
            List<ObjectId> directlyConnectedLines = new List<ObjectId>();
            LineSegment ls = tr.GetObject(lineSegmentObjId, OpenMode.ForRead) as LineSegment;
            if (ls == null)
                return;

            LineObjectCollection locColl = ls.GetLineObjectCollection(null);
            if (locColl == null)
                return;

            if (propertyConfig == null) return;
            List<LineObject> lineObjects = new List<LineObject>();
            foreach (LineObject lo in locColl)
            {
                lineObjects.Add(lo);
            }
            // Objects on related lines join the same list, so their ends and inline objects are
            // judged the same way as this line's own.
            if (branchLines != null && branchLines.Count > 0)
            {
                foreach (ObjectId objId in branchLines)
                {
                    if (!(tr.GetObject(objId, OpenMode.ForRead) is LineSegment branchLine)) continue;
                    {
                        LineObjectCollection locCollBranch = branchLine.GetLineObjectCollection(null);
                        if (locCollBranch == null) continue;
                        foreach (LineObject lo in locCollBranch)
                        {
                            lineObjects.Add(lo);
                        }
                    }
                }
            }

            foreach (LineObject lo in lineObjects)
            {
                // Each object is tried as an end-line object first and as an inline object second;
                // objects that are neither are ignored.
                EndlineObject elo = lo as EndlineObject;
                InlineObject io = lo as InlineObject;

                if (elo != null)
                {
                    CollectConnectedLinesForPropertyUpdate(elo, tr, ls, lineSegmentObjId, branchLines, propertyConfig,
                        propertyData, connectedLines, directlyConnectedLines);
                }
                else if (io != null)
                {
                    CollectConnectedLinesForPropertyUpdate(io, tr, lineSegmentObjId, branchLines, propertyConfig, propertyData,
                        connectedLines, directlyConnectedLines);
                }
            }

            List<ObjectId> notVisitedDirectlyConnectedLines = new List<ObjectId>();
            // directlyConnectedLines may hold the same line more than once. Each line is added to
            // connectedLines before the next one is checked, so a repeated entry is skipped by the
            // Contains test.
            foreach (ObjectId connectedLine in directlyConnectedLines)
            {
                if (connectedLines.Contains(connectedLine)) continue;
                if (IsStartLine(connectedLine)) continue;
                connectedLines.Add(connectedLine);
                notVisitedDirectlyConnectedLines.Add(connectedLine);
            }

            foreach (ObjectId connectedLine in notVisitedDirectlyConnectedLines)
            {
                //Start inspecting connected lines
                CollectConnectedLinesForPropertyUpdate(tr, connectedLine, propertyConfig, propertyData, connectedLines);
            }
        }

        /// <summary>
        /// A branch end stops here, so a branch line never passes its value through its end into
        /// the line it tees into. Any other end is handed to the asset overload or the line
        /// overload.
        /// </summary>
        private void CollectConnectedLinesForPropertyUpdate(EndlineObject endLineObject, Transaction tr,
            LineSegment lineSegment, ObjectId lineSegmentObjId, List<ObjectId> branchLines,
            AttributeFlowProperty propertyConfig, PropertyData propertyData, List<ObjectId> connectedLines,
            List<ObjectId> directlyConnectedLines)
        {
            if (IsBranch(tr, lineSegment, endLineObject)) return;
            if (endLineObject.IsAsset)
            {
                if (!(tr.GetObject(endLineObject.ObjectId, OpenMode.ForRead) is Asset asset)) return;
                CollectConnectedLinesForPropertyUpdate(asset, tr, lineSegment, lineSegmentObjId, branchLines,
                    propertyConfig, propertyData, connectedLines, directlyConnectedLines);
            }
            else if (endLineObject.IsLineSegment)
            {
                LineObject nextLineObject = endLineObject;
                CollectConnectedLinesForPropertyUpdate(nextLineObject, tr, lineSegment, lineSegmentObjId, branchLines,
                    propertyConfig, propertyData, connectedLines, directlyConnectedLines);
            }
        }

        /// <summary>
        /// Decides which other lines of an asset at the end of the current line receive the value.
        /// A matching user rule overrides every other check. Without one, welding points, vessels,
        /// piping components, reducers and segment breakers each have their own check points. Only
        /// lines of the same pipeline group are ever added.
        /// </summary>
        private void CollectConnectedLinesForPropertyUpdate(Asset asset, Transaction tr, LineSegment lineSegment,
            ObjectId lineSegmentObjId, List<ObjectId> branchLines, AttributeFlowProperty propertyConfig,
            PropertyData propertyData, List<ObjectId> connectedLines, List<ObjectId> directlyConnectedLines)
        {
            if (asset == null || directlyConnectedLines == null) return;
            bool sizePropertyChange = propertyData.PropertyName.Equals("Size");
            if (FindUserRule(_dlm, propertyConfig, asset.ObjectId, out AttributeFlowUserRule ruleToApply))
            {
                //User rule exists -> Use rule
                if (!ruleToApply.IsSet)
                {
                    //Stop processing lines connected to this asset (user rule not set)
                    return;
                }

                // With a set rule, every other group line on the asset passes, whatever its
                // current value.
                foreach (ObjectId otherLine in asset.LineSegmentIds)
                {
                    if (otherLine == lineSegmentObjId) continue;
                    //only lines that belong to line's group must be considered
                    if (_prjPartMng.GetPipeLineGroupId(otherLine) != _groupId) continue;
                    directlyConnectedLines.Add(otherLine);
                }
            }
            else
            {
                if (_specLink.IsWeldingPoint(asset.ObjectId))
                {
                    if (!propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.OffPageConnector))
                    {
                        //this check point will be processed
                        //from the other side of the weld
                        return;
                    }
                }
                // Reducer or segment-breaker status from the project part manager. The Size branch
                // below asks ProjectUtils separately whether the asset is a segment breaker.
                bool identifiedBreakerOrReducer =
                    _prjPartMng.IsReducer(asset.ObjectId) ||
                    _prjPartMng.IsSegmentBreaker(asset.ObjectId);

                //CASE 2, 3, 4 and 5
                //Is vessel?
                if (asset.Type == AssetType.Vessel)
                {
                    //For vessels we are not iterating through connected lines.
                    //Instead, the property is stored for the off-page connector propagation.
                    if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.OffPageConnector))
                    {
                        // Vessel-type assets end the walk here and are recorded for propagation to
                        // other drawings. A property reached again on the same asset keeps its
                        // latest value.
                        AddOpcForProperty(propertyData.PropertyName,
                            propertyData.NewValue,
                            asset.ObjectId);
                    }
                }
                else
                {
                    foreach (ObjectId otherLine in asset.LineSegmentIds)
                    {
                        if (otherLine == lineSegmentObjId) continue;
                        //only lines that belong to line's group must be considered
                        if (_prjPartMng.GetPipeLineGroupId(otherLine) != _groupId) continue;
                        string otherLinePropertyValue = _dlm.GetObjectProperty(otherLine, propertyData.PropertyName, out PnPRow lineRow);

                        // Piping components pass a line only when the welding point check point
                        // passes; the other line's value is not compared.
                        if (asset.Type == AssetType.PipingComponent)
                        {

                            //CASE 2
                            if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.WeldingPoint))
                            {
                                directlyConnectedLines.Add(otherLine);
                            }
                        }
                        else if (sizePropertyChange)
                        {
                            // Example: Size goes from 4 to 6, and the line beyond a reducer
                            // already holds 6. With DifferentValue passed, that line is added, and
                            // because AreSizesEqual finds the new size equal to that line's size,
                            // the reducer becomes a useless symbol. Without DifferentValue nothing
                            // crosses the reducer.
                            if (identifiedBreakerOrReducer)
                            {
                                //CASE 2
                                if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                                {
                                    directlyConnectedLines.Add(otherLine);
                                    if (PnIdObjectUtils.AreSizesEqual(propertyData.NewValue, otherLinePropertyValue))
                                    {
                                        //Save asset for later deleting
                                        _uselessSymbols.Add(asset.ObjectId);
                                    }
                                }
                            }
                            else if (!ProjectUtils.IsSegmentBreaker(Document, asset.ObjectId))
                            {
                                //CASE 5
                                if (PnIdObjectUtils.AreSizesEqual(propertyData.PreviousValue, otherLinePropertyValue))
                                {
                                    // The other line had the start line's old size, so it follows
                                    // without any check point. A differing size needs
                                    // DifferentValue below, and a ProjectUtils segment breaker
                                    // lets nothing through for Size.
                                    directlyConnectedLines.Add(otherLine);
                                }
                                //CASE 2
                                else if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                                {
                                    directlyConnectedLines.Add(otherLine);
                                }
                            }
                        }
                        //CASE 3
                        else if (identifiedBreakerOrReducer)
                        {
                            // For properties other than Size, a reducer or segment breaker lets
                            // the value through only when DifferentValue passes.
                            if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                            {
                                directlyConnectedLines.Add(otherLine);
                            }
                        }
                        //CASE 4
                        else if (propertyData.PreviousValue == otherLinePropertyValue)
                        {
                            // Plain string comparison: the other line follows when it held exactly
                            // the start line's old value, with no check point needed.
                            directlyConnectedLines.Add(otherLine);
                        }
                        //CASE 2
                        else if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                        {
                            directlyConnectedLines.Add(otherLine);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Line-to-line end connection. A group line that held exactly the old value follows, and a
        /// differing value needs DifferentValue. Size uses the same string comparison here, not
        /// AreSizesEqual.
        /// </summary>
        private void CollectConnectedLinesForPropertyUpdate(LineObject lneObject, Transaction tr,
            LineSegment lineSegment, ObjectId lineSegmentObjId, List<ObjectId> branchLines,
            AttributeFlowProperty propertyConfig, PropertyData propertyData, List<ObjectId> connectedLines,
            List<ObjectId> directlyConnectedLines)
        {
            if (directlyConnectedLines == null) return;
            ObjectId lineId = lneObject.ObjectId;
            //CASE 3 and 4
            //only lines that belong to group should be processed
            if (_prjPartMng.GetPipeLineGroupId(lineId) == _groupId)
            {
                string lineSegPropertyValue = _dlm.GetObjectProperty(lineId, propertyData.PropertyName, out PnPRow lineRow);
                if (propertyData.PreviousValue == lineSegPropertyValue)
                {
                    directlyConnectedLines.Add(lineId);
                }
                //CASE 3
                else if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                {
                    directlyConnectedLines.Add(lineId);
                }
            }
        }

        /// <summary>
        /// Handles objects sitting on the current line: an inline asset, whose other lines are
        /// branches off it, or another line segment teeing in. Unlike the end cases, a line with
        /// the same old value needs the BranchSameValue check point, and a differing value needs
        /// DifferentValue.
        /// </summary>
        private void CollectConnectedLinesForPropertyUpdate(InlineObject inlineObject, Transaction tr,
            ObjectId lineSegmentObjId, List<ObjectId> branchLines, AttributeFlowProperty propertyConfig,
            PropertyData propertyData, List<ObjectId> connectedLines, List<ObjectId> directlyConnectedLines)
        {
            if (directlyConnectedLines == null)
                return;
            bool sizePropertyChange = propertyData.PropertyName.Equals("Size");
            InlineEntity ie = inlineObject as InlineEntity;
            if (ie == null) return;
            if (ie.IsAsset)
            {
                if (FindUserRule(_dlm, propertyConfig, ie.ObjectId, out AttributeFlowUserRule ruleToApply))
                {
                    //User rule exists -> Use rule
                    //inline asset can have more line connections
                    if (!(tr.GetObject(ie.ObjectId, OpenMode.ForRead) is Asset asset)) return;
                    if (!ruleToApply.IsSet) return;
                    foreach (ObjectId otherLine in asset.LineSegmentIds)
                    {
                        if (otherLine == lineSegmentObjId) continue;
                        //only lines that belong to line's group must be considered
                        if (_prjPartMng.GetPipeLineGroupId(otherLine) != _groupId) continue;
                        directlyConnectedLines.Add(otherLine);
                    }
                }
                else
                {
                    if (_specLink.IsWeldingPoint(ie.ObjectId))
                    {
                        if (!propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.OffPageConnector))
                        {
                            //this check point will be processed from the other side of the weld	
                            return;
                        }
                    }
                    if (!(tr.GetObject(ie.ObjectId, OpenMode.ForRead) is Asset asset)) return;
                    //CASE 2
                    //if we stop at this point, we are processing nozzles and other assets
                    foreach (ObjectId otherLine in asset.LineSegmentIds)
                    {
                        if (otherLine == lineSegmentObjId) continue;
                        //only lines that belong to line's group must be considered

                        if (_prjPartMng.GetPipeLineGroupId(otherLine) != _groupId) continue;
                        string otherLinePropertyValue = _dlm.GetObjectProperty(otherLine, propertyData.PropertyName, out PnPRow lineRow);
                        // For Size on an inline segment breaker, nothing is added. Otherwise, an
                        // equal old size (via AreSizesEqual) needs BranchSameValue, and a
                        // different one needs DifferentValue.
                        if (sizePropertyChange)
                        {
                            if (!ProjectUtils.IsSegmentBreaker(Document, asset.ObjectId))
                            {
                                //CASE 5
                                if (PnIdObjectUtils.AreSizesEqual(propertyData.PreviousValue, otherLinePropertyValue))
                                {
                                    if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.BranchSameValue))
                                    {
                                        directlyConnectedLines.Add(otherLine);
                                    }
                                }
                                //CASE 2
                                else if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                                {
                                    directlyConnectedLines.Add(otherLine);
                                }
                            }
                        }
                        //CASE 4
                        else if (propertyData.PreviousValue == otherLinePropertyValue)
                        {
                            if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.BranchSameValue))
                            {
                                directlyConnectedLines.Add(otherLine);
                            }
                        }
                        //CASE 3
                        else if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                        {
                            directlyConnectedLines.Add(otherLine);
                        }
                    }
                }
            }
            else if (ie.IsLineSegment)
            {
                //only lines that belong to group should be processed
                if (_prjPartMng.GetPipeLineGroupId(inlineObject.ObjectId) != _groupId) return;
                string lineSegPropertyValue =
                    _dlm.GetObjectProperty(inlineObject.ObjectId, propertyData.PropertyName, out PnPRow lineRow);
                if (propertyData.PreviousValue == lineSegPropertyValue)
                {
                    if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.BranchSameValue))
                    {
                        directlyConnectedLines.Add(inlineObject.ObjectId);
                    }
                }
                else if (propertyConfig.IsPassCheckPoint(AttributeFlowCheckPoint.DifferentValue))
                {
                    directlyConnectedLines.Add(inlineObject.ObjectId);
                }
            }
        }

        /// <summary>
        /// Find-or-add by connector object, then find-or-add by property name, where a repeated
        /// property replaces the earlier value. Example: the same asset reached twice for Service,
        /// first with B and then with C, ends with a single Service=C pair.
        /// </summary>
        private void AddOpcForProperty(string propertyName, string propertyNewValue, ObjectId opcObjId)
        {
            OpcPropertyInfo opcProperty = null;
            foreach (OpcPropertyInfo ocpPropInfo in _opcChangesList)
            {
                if (ocpPropInfo.OpcObjId != opcObjId) continue;
                {
                    opcProperty = ocpPropInfo;
                    break;
                }
            }
            if (opcProperty == null)
            {
                opcProperty = new OpcPropertyInfo
                {
                    OpcObjId = opcObjId
                };
                _opcChangesList.Add(opcProperty);
            }
            if (opcProperty.Properties == null)
            {
                opcProperty.Properties = new List<KeyValuePair<string, string>>();
            }
            bool updated = false;
            for (int i = 0; i < opcProperty.Properties.Count; ++i)
            {
                KeyValuePair<string, string> property = opcProperty.Properties[i];
                if (property.Key != propertyName) continue;
                opcProperty.Properties[i] = new KeyValuePair<string, string>(property.Key, propertyNewValue);
                updated = true;
                break;
            }
            if (!updated)
            {
                opcProperty.Properties.Add(new KeyValuePair<string, string>(propertyName, propertyNewValue));
            }
        }

        /// <summary>
        /// Writes Size2 on one plant object. A failure is shown and logged, and the caller's loop
        /// continues with the remaining objects.
        /// </summary>
        private void UpdateSize2ForNPO(PlantObjectId plObjId, string value)
        {
            try
            {
                _prjPartMng.SetObjectProperty(plObjId, "Size2", value);
            }
            catch (Exception ex)
            {
                const int errorCode = 842;
                string mainInstruction = Resources.PlantToolsResources.ErrorText;
                string fullContent = "[UpdateSize2ForNPO] - " + ex.Message;
                GenericDialog.ShowError(errorCode, mainInstruction, fullContent, ex);
                Log.Error("[UpdateSize2ForNPO] - " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Collects the assets and nozzles of the start lines, flagged by each line's own Size or
        /// spec change, and of the connected lines in both change lists. Flags are merged per
        /// object, and each object is refreshed for Size2, Size3 and spec after the transaction
        /// ends. When an ACP database is available, each line with a Size change then writes its
        /// current Size to Size2 of its owned objects in the configured classes.
        /// </summary>
        private void UpdateSizesAndSpec(
            List<ObjectId> linesWithSizeChange, List<ObjectId> linesWithSpecChange)
        {
            List<ObjectInfo> affectedObjects = new List<ObjectInfo>();

            using (Transaction tr = Document.TransactionManager.StartTransaction())
            {
                foreach (LineData ld in _startLines)
                {
                    bool sizeChange = SizePropertyChanged(ld);
                    bool specChange = SpecPropertyChanged(ld);

                    List<ObjectId> objIds = _specLink.GetAssetsAndNozzlesOnLine(tr,
                        _dlm.RowIdToObjectId(ld.LineRowId), false, true);

                    foreach (ObjectId objId in objIds)
                    {
                        AddObjectInfo(affectedObjects, objId, sizeChange, specChange);
                    }
                }

                //Process lines with any change in size
                foreach (ObjectId sizeChangedLineId in linesWithSizeChange)
                {
                    List<ObjectId> objIds = _specLink.GetAssetsAndNozzlesOnLine(tr, sizeChangedLineId, false, true);

                    foreach (ObjectId objId in objIds)
                    {
                        AddObjectInfo(affectedObjects, objId, true, false);
                    }
                }

                //Process lines with any change in spec
                foreach (ObjectId specChangedLineId in linesWithSpecChange)
                {
                    List<ObjectId> objIds = _specLink.GetAssetsAndNozzlesOnLine(tr, specChangedLineId, false, true);

                    foreach (ObjectId objId in objIds)
                    {
                        AddObjectInfo(affectedObjects, objId, false, true);
                    }
                }
                tr.Commit();
            }

            if (affectedObjects.Count > 0)
            {
                foreach (ObjectInfo objInfo in affectedObjects)
                {
                    // Example: an asset joining a start line whose spec changed to a connected
                    // line whose size changed appears once, and is refreshed with both flags true.
                    _specLink.UpdateSize2AndSize3AndSpec(Document, objInfo.Object,
                        objInfo.UpdateSize, objInfo.UpdateSpec);
                }
            }

            IACPDatabase acpDatabase = _prjPartMng.ACPDatabase;
            // Without an ACP database, the owned-object Size2 update is skipped; the asset refresh
            // above has already run.
            if (acpDatabase == null) return;
            //Process lines with any change in size
            List<ObjectId> linesWithSizeChanges = new List<ObjectId>();

            // Start lines qualify by their own Size entry, and connected lines come from the
            // traversal list. The value written is read back from each line's Size after the lines
            // were updated.
            foreach (LineData lineData in _startLines)
            {
                if (SizePropertyChanged(lineData))
                {
                    linesWithSizeChanges.Add(_dlm.RowIdToObjectId(lineData.LineRowId));
                }
            }

            linesWithSizeChanges.AddRange(linesWithSizeChange);

            foreach (ObjectId lineId in linesWithSizeChanges)
            {
                int rowId = _dlm.ObjectIdToRowId(lineId);
                string nominalSize = _dlm.GetObjectProperty(lineId, "Size", out PnPRow _);

                List<PlantObjectId> npos = null;

                // Owned objects are gathered for each selected class and merged into one list.
                // Repeats are removed afterwards, so an object returned for several classes is
                // written once.
                foreach (string className in _specLink.LinkConfig.ClassSelectedSettings.ClassNames)
                {
                    List<PlantObjectId> ownedObjects = acpDatabase.GetOwnedObjects(new PlantObjectId(rowId, PlantObjectType.Placed), className);

                    if (npos == null)
                    {
                        npos = ownedObjects;
                    }
                    else
                    {
                        npos.AddRange(ownedObjects);
                    }
                }

                // With no selected class names, npos stays null and the line is skipped.
                if (npos == null) continue;

                npos = npos.Distinct().ToList();

                foreach (PlantObjectId npo in npos)
                {
                    UpdateSize2ForNPO(npo, nominalSize);
                }
            }
        }

        /// <summary>
        /// Skips invalid or erased ids. For an id already in the list, the flags are OR-ed in, so a
        /// flag once set stays set; otherwise a new entry is added. The search is linear over the
        /// list.
        /// </summary>
        private static void AddObjectInfo(List<ObjectInfo> objInfoList, ObjectId objId, bool updateSize,
            bool updateSpec)
        {
            if (!objId.IsValid || objId.IsErased) return;
            bool alreadyAdded = false;
            foreach (ObjectInfo objInfo in objInfoList)
            {
                if (objInfo.Object != objId) continue;
                objInfo.UpdateSize |= updateSize;
                objInfo.UpdateSpec |= updateSpec;
                alreadyAdded = true;
                break;
            }

            if (alreadyAdded) return;
            ObjectInfo objInfo1 = new ObjectInfo
            {
                Object = objId,
                UpdateSize = updateSize,
                UpdateSpec = updateSpec
            };
            objInfoList.Add(objInfo1);
        }

        /// <summary>
        /// Runs catalog assignment on the assets and nozzles of the processed lines when catalog
        /// data is enabled. Every early return and any exception still reach the finally block,
        /// which moves on to auto-pipe. The exception is when the assigner reports that it
        /// continues asynchronously; its Completed event then moves the chain on.
        /// </summary>
        private void StartCatalogAssignment()
        {
            bool continuesAsync = false;
            bool notifiedAboutPIDSymbolNotDefined = false;
            try
            {
                if (!_specLink.LinkConfig.LinkedFieldsSettings.CatalogDataEnabled) return;

                if (_processedLinesInCurrentDrawing.Count == 0)
                {
                    return;
                }
                List<ObjectId> objIds;
                using (Transaction tr = Document.TransactionManager.StartTransaction())
                {
                    objIds = _specLink.GetAssetsAndNozzlesOnLines(tr,
                        _processedLinesInCurrentDrawing, false, false);
                    tr.Commit();
                }

                if (objIds == null || objIds.Count == 0)
                {
                    return;
                }
                List<KeyValuePair<PlantObjectId, bool>> plIds =
                    new List<KeyValuePair<PlantObjectId, bool>>();

                foreach (ObjectId objId in objIds)
                {
                    int rowId = _dlm.ObjectIdToRowId(objId);
                    PlantObjectId plObjId =
                        new PlantObjectId(rowId, PlantObjectType.Placed);
                    plIds.Add(new KeyValuePair<PlantObjectId, bool>(plObjId, false));
                }
                _catalogDataAssigner = new CatalogDataAssigner(Document, _dlm, _specLink,
                    false, plIds);
                // Subscribed before Start because the assigner may finish later.
                // CleanUpCurrentCatalogDataAssigner removes the handler.
                _catalogDataAssigner.Completed += OnCatalogDataAssigner_Completed;
                _catalogDataAssigner.Start
                    (out continuesAsync, out notifiedAboutPIDSymbolNotDefined);
            }
            catch (Exception ex)
            {
                // Errors are shown and logged, not rethrown, so a failed assignment does not stop
                // auto-pipe and the later steps.
                int errorCode = 843;
                string mainInstruction = Resources.PlantToolsResources.ErrorText;
                string fullContent = "[StartCatalogAssignment] - " + ex.Message;
                GenericDialog.ShowError(errorCode, mainInstruction, fullContent, ex);
                Log.Error("[StartCatalogAssignment] - " + ex.Message, ex);
            }
            finally
            {
                if (!continuesAsync)
                {
                    HandleCatalogAssignmentCompleted();
                }
            }
        }

        /// <summary>
        /// Runs auto-pipe on the assets and nozzles of the processed lines when it is enabled. As
        /// with catalog assignment, the finally block continues with HandleAutopipeCompleted unless
        /// the run continues asynchronously.
        /// </summary>
        private void StartAutopipe()
        {
            bool continuesAsync = false;
            try
            {
                if (!_specLink.LinkConfig.OpposingFlangesSettings.AutoPipeEnabled) return;

                // A blank PID symbol property is reported once, through a PSDException caught
                // below. Later calls in this instance return silently, and both paths still
                // continue the chain from finally.
                if (string.IsNullOrWhiteSpace(_specLink.PidSymbolExternalProperty))
                {
                    if (_notifiedAboutPIDSymbolNotDefined) return;
                    _notifiedAboutPIDSymbolNotDefined = true;
                    throw (new PSDException(Resources.PlantToolsResources.Msg_PIDSymbolPropertyNotSpecified, false));
                }

                List<ObjectId> objIds;
                using (Transaction tr = Document.TransactionManager.StartTransaction())
                {
                    objIds = _specLink.GetAssetsAndNozzlesOnLines(tr,
                        _processedLinesInCurrentDrawing, true, false);
                    tr.Commit();
                }

                if (objIds == null || objIds.Count == 0) return;
                List<int> objRowIds = new List<int>();
                foreach (ObjectId objId in objIds)
                {
                    int rowId = _dlm.ObjectIdToRowId(objId);
                    objRowIds.Add(rowId);
                }

                if (objRowIds.Count == 0) return;
                // The user-initiated flag is set only by the first constructor, so flows built
                // from a stored task pass false.
                _autopipe = new Autopipe(_prjPartMng, Document, _specLink, objRowIds, _isUserInitiated);
                _autopipe.Completed += OnAutopipe_Completed;
                _autopipe.Start(out continuesAsync);
            }
            catch (Exception ex)
            {
                Log.Error("[StartAutopipe] - ex", ex);
                string exceptionMessage = ExceptionHelper.GetExceptionMessage(ex);
                int errorCode = 844;
                string mainInstruction = Resources.PlantToolsResources.ErrorText;
                string fullContent = exceptionMessage;

                GenericDialog.ShowError(errorCode, mainInstruction, fullContent);
            }
            finally
            {
                if (!continuesAsync)
                {
                    HandleAutopipeCompleted();
                }
            }
        }

        private void StartProcessLinesInOtherDrawings()
        {
            // Only connectors recorded during traversal lead to other drawings. When connected
            // drawings are found, completion is left to ProcessNextDrawing, which runs directly
            // for selected-task execution and is otherwise posted through InvokeHelper. In both
            // cases this method returns without completing.
            if (_opcChangesList.Count > 0)
            {
                CollectConnectedLinesInOtherDrawings(_opcChangesList);

                if (_connectedDrawings.Count > 0)
                {
                    if (IsExecutingSelectedTasks)
                    {
                        ProcessNextDrawing();
                    }
                    else
                    {
                        InvokeHelper.Instance.PostMessage(
                            new InvokeHelper.VoidNoArgMethodDelegate(ProcessNextDrawing));
                    }
                    return;
                }
            }
            HandleCompleted();
        }

        /// <summary>
        /// Set by the caller. Selected-task execution processes the next drawing synchronously.
        /// Stored-task execution switches the dialogs and the remembered answers to the stored-task
        /// preferences.
        /// </summary>
        public bool IsExecutingSelectedTasks { get; set; }
        public bool IsExecutingStoredTasks { get; set; }

        /// <summary>
        /// Callback for CheckOutDrawing that shows an information dialog naming the file and the
        /// user who has it checked out.
        /// </summary>
        private static void ShowCannotCheckedOutDrawingDialog(string filename, string checkedOutByUser)
        {
            string mainInstruction = Resources.PlantToolsResources.
                PlantCloud_Dialog_CannotCheckOutNPO_Main;
            string content0 = string.Format(Resources.PlantToolsResources.
                    SettingsCannotBeCheckedOut_Content0,
                filename, checkedOutByUser);
            string content1 = Resources.PlantToolsResources.DwgNotCheckedOut_AF_Added;
            string content0InList = string.Join(Environment.NewLine,
                new List<string> { content0, content1 });
            string fullContent = string.Join("|",
                new List<string> { content0InList });
            GenericDialog.ShowInfo(1256, null, mainInstruction, fullContent);
        }

        /// <summary>
        /// Process next drawing. Cannot be processed with async App.ShowModalWindow,
        /// because it needs to be done sequential.
        /// </summary>
        private void ProcessNextDrawing()
        {
            // Takes the first queued drawing. Dialog answers 0 and 1 mean process it now, and 1
            // also asks to close and save it when its flow completes. Any other answer appends it
            // to the task's DrawingList for later, and isPnPOpen is the flag that triggers that.
            if (_connectedDrawings.Count == 0)
            {
                HandleCompleted();
                return;
            }
            DrawingData dwgData = _connectedDrawings[0];
            _connectedDrawings.RemoveAt(0);
            string dwgName = _prjPartMng.GetDrawingDisplayName(dwgData.DrawingRowId);
            string groupName = _prjPartMng.GetPipeLineGroupDisplayName(new PlantObjectId(_groupId, PlantObjectType.Placed));
            bool isOpen = _dlm.IsDrawingOpened(dwgData.DrawingRowId);
            bool openNextDwg = false;
            bool processed = false;

            bool closeCurrentDrawing = false;
            Document docToProcess = null;
            bool isPnPOpen = false;
            bool openedByAttributeFlow = false;
            bool checkedOutDrawing = true;
            // Already open: in a collaboration project the drawing must be checked out first, and
            // a failed checkout queues it instead. A checked-out drawing is made the active
            // document before its flow starts.
            if (isOpen)
            {
                //Question: Selected PnP connected drawing is already opened. Do you want to attribute propagate drawing now?

                int dialogResult = ShowDialogWhenDwgIsOpen(groupName, dwgName);

                if (dialogResult == 0 || dialogResult == 1)
                {
                    if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                    {
                        checkedOutDrawing = false;
                        PnPProjectDrawing pd =
                            _prjPartMng.Project.GetProjectItem(dwgData.DrawingRowId) as PnPProjectDrawing;
                        if (pd != null)
                        {
                            //Since user will not edit the connected P&ID, there is no difference if
                            //checked out in single-user or multi-user mode.

                            SplashScreenManager sm =
                                new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);

                            try
                            {
                                sm.ShowWaitForm();
                                SplashScreenManagerExtension.SetWaitFormLocation(sm);
                                sm.SetWaitFormCaption(
                                    Resources.PlantToolsResources.PT_WaitForm_PleaseWait);
                                sm.SetWaitFormDescription(
                                    Resources.PlantToolsResources.PlantCloud_Msg_CheckingOut);

                                if (CollaborationUtils.CheckOutDrawing(pd, true,
                                        ShowCannotCheckedOutDrawingDialog))
                                {
                                    checkedOutDrawing = true;
                                }
                            }
                            finally
                            {
                                sm.CloseWaitForm();
                            }
                        }
                    }

                    closeCurrentDrawing = dialogResult == 1;
                    if (checkedOutDrawing)
                    {
                        Autodesk.AutoCAD.DatabaseServices.Database dbConnDwg = _dlm.GetDrawing(dwgData.DrawingRowId);
                        docToProcess = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.GetDocument(dbConnDwg);
                        if (Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument != docToProcess)
                        {
                            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument = docToProcess;
                        }
                        openNextDwg = true;
                        isPnPOpen = false;
                    }
                    else
                    {
                        // When checkout fails the drawing is not processed, only queued.
                        isPnPOpen = true;
                    }
                }
                else
                {
                    openNextDwg = false;
                    isPnPOpen = true;
                }
            }
            else
            {
                //Question: Start connected drawing?

                int taskDialogResult = ShowTaskDialogWhenDwgIsNotOpen(groupName, dwgName);

                if (taskDialogResult == 0 || taskDialogResult == 1)
                {
                    string path = _prjPartMng.GetDrawingFilePath(dwgData.DrawingRowId);
                    // With no file path, the drawing is reported and dropped: it is neither
                    // processed nor queued.
                    if (string.IsNullOrEmpty(path))
                    {
                        string mainInstruction = Resources.PlantToolsResources.Msg_DwgNotFoundInProject_MainInstruction;
                        string content0 = string.Format(Resources.PlantToolsResources
                            .Msg_DwgNotFoundInProject_Content0, dwgName);
                        string fullContent = string.Join("|", new List<string> { content0 });
                        const int errorCode = 847;
                        GenericDialog.ShowError(errorCode, mainInstruction, fullContent);
                        Log.Error(fullContent);
                        openNextDwg = false;
                        isPnPOpen = false;
                    }
                    else
                    {
                        // In a collaboration project the drawing is downloaded first, and its
                        // resolved path replaces the project path before the file check below.
                        if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                        {
                            checkedOutDrawing = false;
                            PnPProjectDrawing pd = _prjPartMng.Project.GetProjectItem(dwgData.DrawingRowId) as PnPProjectDrawing;
                            if (pd != null)
                            {
                                //Since user will not edit the connected P&ID, there is no difference if
                                //checked out in single-user or multi-user mode.

                                SplashScreenManager sm = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);

                                try
                                {
                                    sm.ShowWaitForm();
                                    SplashScreenManagerExtension.SetWaitFormLocation(sm);
                                    sm.SetWaitFormCaption(Resources.PlantToolsResources.PT_WaitForm_PleaseWait);
                                    sm.SetWaitFormDescription(string.Format(Resources.PlantToolsResources.DownloadingProgress, dwgName));

                                    CollaborationUtils.Download(pd, false);

                                    path = pd.ResolvedFilePath;

                                    sm.SetWaitFormDescription(Resources.PlantToolsResources.PlantCloud_Msg_CheckingOut);

                                    if (CollaborationUtils.CheckOutDrawing(pd, true, ShowCannotCheckedOutDrawingDialog))
                                    {
                                        checkedOutDrawing = true;
                                    }
                                }
                                finally
                                {
                                    sm.CloseWaitForm();
                                }
                            }
                        }

                        if (File.Exists(path))
                        {
                            if (checkedOutDrawing)
                            {
                                try
                                {
                                    // A failure to open is reported, and the drawing is queued for
                                    // later instead of being dropped.
                                    docToProcess = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.Open(path, false);
                                    openNextDwg = true;
                                    isPnPOpen = false;
                                    openedByAttributeFlow = true;
                                    closeCurrentDrawing = taskDialogResult == 1;
                                }
                                catch (Exception ex)
                                {
                                    string mainInstruction = Resources.PlantToolsResources.Msg_CouldNotOpenDwg_MainInstruction;
                                    string content0Line0 = string.Format(Resources.PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line0, path);
                                    string content0Line1 = string.Format(Resources.PlantToolsResources.Msg_CouldNotOpenDwg_Content0_Line1, ex.Message);
                                    string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                                    string fullContent = string.Join("|", new List<string> { content0 });
                                    const int errorCode = 848;
                                    GenericDialog.ShowError(errorCode, mainInstruction, fullContent);
                                    Log.Error(fullContent);
                                    openNextDwg = false;
                                    isPnPOpen = true;
                                }
                            }
                            else
                            {
                                isPnPOpen = true;
                            }
                        }
                        else
                        {
                            // A missing file is reported and dropped without queuing.
                            string mainInstruction = Resources.PlantToolsResources.Msg_DwgFileNotFound_MainInstruction;
                            string content0 = string.Format(Resources
                                .PlantToolsResources.Msg_DwgFileNotFound_Content0, path);
                            string content1 = Resources.PlantToolsResources.Msg_DwgFileNotFound_Content1;
                            string fullContent = string.Join("|", new List<string> { content0, content1 });
                            const int errorCode = 849;
                            GenericDialog.ShowError(errorCode, mainInstruction, fullContent);
                            Log.Error(fullContent);
                            openNextDwg = false;
                            isPnPOpen = false;
                        }
                    }
                    // Answer 1 sets the close request here; it only takes effect when a child flow
                    // is started below.
                    closeCurrentDrawing = taskDialogResult == 1;
                }
                else
                {
                    openNextDwg = false;
                    isPnPOpen = true;
                }
            }

            if (openNextDwg)
            {
                // Opened drawings that are read-only get the same Yes/No upgrade loop as Start.
                // The retry wording is used when this flow opened the file, and the try-write
                // wording when it was already open.
                if (docToProcess.IsReadOnly)
                {
                    if (openedByAttributeFlow)
                    {
                        string mainInstruction = Resources.PlantToolsResources.Msg_CouldNotOpenInWriteMode_Retry_MainInstruction;
                        string content0Line0 = string.Format(Resources.PlantToolsResources
                            .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0, dwgName);
                        string content0Line1 = Resources.PlantToolsResources
                            .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1;
                        string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                        string fullContent = string.Join("|", new List<string> { content0 });
                        int errorCode = 850;
                        bool retry = false;
                        bool retryAgain;
                        do
                        {
                            if (GenericDialog.ShowYNQuestion(errorCode, mainInstruction, fullContent) ==
                                DialogResult.Yes)
                            {
                                docToProcess.UpgradeDocOpen();
                                if (docToProcess.IsReadOnly)
                                {
                                    retryAgain = true;
                                    if (!retry)
                                    {
                                        mainInstruction =
                                            Resources.PlantToolsResources
                                                .Msg_CouldNotOpenInWriteMode_Retry_MainInstruction;
                                        content0Line0 = string.Format(Resources.PlantToolsResources
                                            .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0, dwgName);
                                        content0Line1 = Resources.PlantToolsResources
                                            .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1;
                                        content0 = string.Join(Environment.NewLine,
                                            new List<string> { content0Line0, content0Line1 });
                                        fullContent = string.Join("|", new List<string> { content0 });
                                        errorCode = 1013;
                                        retry = true;
                                    }
                                }
                                else retryAgain = false;
                            }
                            else retryAgain = false;

                        } while (retryAgain);
                    }
                    else
                    {
                        string mainInstruction = Resources.PlantToolsResources
                            .Msg_DwgInReadOnlyMode_TryWriteMode_MainInstruction;
                        string content0Line0 = string.Format(Resources.PlantToolsResources
                            .Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line0, dwgName);
                        string content0Line1 =
                            Resources.PlantToolsResources.Msg_DwgInReadOnlyMode_TryWriteMode_Content0_Line1;
                        string content0 = string.Join(Environment.NewLine, new List<string> { content0Line0, content0Line1 });
                        string fullContent = string.Join("|", new List<string> { content0 });
                        int errorCode = 851;
                        bool retry = false;
                        bool retryAgain;
                        do
                        {
                            if (GenericDialog.ShowYNQuestion(errorCode, mainInstruction, fullContent) ==
                                DialogResult.Yes)
                            {
                                docToProcess.UpgradeDocOpen();
                                if (docToProcess.IsReadOnly)
                                {
                                    retryAgain = true;
                                    if (!retry)
                                    {
                                        mainInstruction = Resources.PlantToolsResources
                                            .Msg_CouldNotOpenInWriteMode_Retry_MainInstruction;
                                        content0Line0 = string.Format(Resources.PlantToolsResources
                                            .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line0, dwgName);
                                        content0Line1 = Resources.PlantToolsResources
                                            .Msg_CouldNotOpenInWriteMode_Retry_Content0_Line1;
                                        content0 = string.Join(Environment.NewLine,
                                            new List<string> { content0Line0, content0Line1 });
                                        fullContent = string.Join("|", new List<string> { content0 });
                                        errorCode = 1013;
                                        retry = true;
                                    }
                                }
                                else retryAgain = false;
                            }
                            else retryAgain = false;

                        } while (retryAgain);
                    }
                }

                // Still read-only: the drawing is queued. If this flow opened it, it is closed
                // without saving; a drawing the user already had open stays open.
                if (docToProcess.IsReadOnly)
                {
                    isPnPOpen = true;
                    if (!isOpen)
                    {
                        try
                        {
                            docToProcess.CloseAndDiscard();
                        }
                        catch (Exception ex)
                        {
                            Log.Error("[ProcessNextDrawing] - caught ex", ex);
                        }
                    }
                }
                else
                {
                    isPnPOpen = false;
                    _closeCurrentProcessedDrawing = closeCurrentDrawing;
                    // The child flow on the connected drawing shares the task, and its out flag
                    // tells whether it will raise Completed. If it finished inside Start, it
                    // raises no event, so the call below advances to the next drawing instead.
                    _attributeFlow = new AttributeFlow(_prjPartMng, docToProcess, _specLink, _attribFlowTask, dwgData);
                    _attributeFlow.Completed += OnAttributeFlow_Completed;
                    _attributeFlow.Start(out processed);
                }
            }

            if (isPnPOpen)
            {
                // Queued drawings end up in the shared task, which the owning flow stores in
                // HandleCompleted.
                _attribFlowTask.DrawingList.Add(dwgData);
            }

            if (!processed)
            {
                HandleAttributeFlowCompleted();
            }
        }

        private int ShowTaskDialogWhenDwgIsNotOpen(string plgDisplaName, string dwgDisplayName)
        {
            // A remembered answer for the current mode is used without asking. Otherwise the
            // stored-task or the interactive dialog is shown.
            int dialogResult = GetAttributeFlowPropagationTaskDialogSavedResult();
            if(dialogResult != -1) return dialogResult;
            
            if (IsExecutingStoredTasks)
                return ShowTaskDialogForStoredTaskExecutionWhenDwgIsNotOpen(plgDisplaName, dwgDisplayName);
            
            return ShowTaskDialogForAttributeFlowWhenDwgIsNotOpen(plgDisplaName, dwgDisplayName);
        }

        /// <summary>
        /// Stored-task version with two buttons, indices 0 and 1. The verification check box state
        /// and the answer are saved to the stored-task preferences, so a checked box makes later
        /// drawings reuse this answer without asking.
        /// </summary>
        private static int ShowTaskDialogForStoredTaskExecutionWhenDwgIsNotOpen(string plgDisplaName, 
            string dwgDisplayName)
        {
            int taskDialogResult = -1;
            IWin32Window ownerWindow = null;
            string taskDialogTitle = Resources.PlantToolsResources.ApplicationPSD_Name;
            string mainInstruction =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_mainInstruction;
            string taskDialogDescription =
                string.Format(Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_content, plgDisplaName, dwgDisplayName);
            GenericDialogIcons taskDialogIcon = GenericDialogIcons.Question;
            string footer = null;

            string taskButtons0Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons0_line0;
            string taskButtons0Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons0_line1;
            string taskButtons0 = string.Join(Environment.NewLine, new List<string> { taskButtons0Line0, taskButtons0Line1 });

            string taskButtons1Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons1_line0;
            string taskButtons1Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons1_line1;
            string taskButtons1 = string.Join(Environment.NewLine, new List<string> { taskButtons1Line0, taskButtons1Line1 });

            string taskButtonsFull = string.Join("|", new List<string> { taskButtons0, taskButtons1 });
            int currentSelectedTaskButtonIndex = 0;

            int errorCode = 1274;
            const bool skipReminder = true;

            taskDialogResult =
                GenericDialog.ShowTaskBox(errorCode, -1, ownerWindow, taskDialogTitle, mainInstruction, taskDialogDescription, taskDialogIcon, footer,
                    null, GenericDialogIcons.WarningSign, skipReminder, taskButtonsFull, currentSelectedTaskButtonIndex);
            Manager.Instance.Settings.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks =
                GenericDialog.VerificationChecked;
            Manager.Instance.Settings.Preferences.StoredTasksExecution
                .StoredTasksExecutionDialogResult = taskDialogResult;
            Manager.Instance.Settings.Save(true);

            return taskDialogResult;
        }

        /// <summary>
        /// Interactive version with three buttons. Choosing index 2 makes ProcessNextDrawing queue
        /// the drawing. The check box state and the answer go to the attribute-flow preferences.
        /// </summary>
        private static int ShowTaskDialogForAttributeFlowWhenDwgIsNotOpen(string plgDisplayName, string dwgDisplayName)
        {
            int taskDialogResult = -1;
            string taskDialogTitle = Resources.PlantToolsResources.ApplicationPSD_Name;
            string mainInstruction =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_mainInstruction;
            string taskDialogDescription =
                string.Format(Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_content, plgDisplayName, dwgDisplayName);
            GenericDialogIcons taskDialogIcon = GenericDialogIcons.Question;
            string footer = null;

            string taskButtons0Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons0_line0;
            string taskButtons0Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons0_line1;
            string taskButtons0 = string.Join(Environment.NewLine, new List<string> { taskButtons0Line0, taskButtons0Line1 });

            string taskButtons1Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons1_line0;
            string taskButtons1Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons1_line1;
            string taskButtons1 = string.Join(Environment.NewLine, new List<string> { taskButtons1Line0, taskButtons1Line1 });

            string taskButtons2Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons2_line0;
            string taskButtons2Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgNotOpened_taskButtons2_line1;
            string taskButtons2 = string.Join(Environment.NewLine, new List<string> { taskButtons2Line0, taskButtons2Line1 });
            string taskButtonsFull = string.Join("|", new List<string> { taskButtons0, taskButtons1, taskButtons2 });
            int currentSelectedTaskButtonIndex = 0;

            int errorCode = 846;
            const bool skipReminder = true;

            taskDialogResult =
                GenericDialog.ShowTaskBox(errorCode, -1, null, taskDialogTitle, mainInstruction, taskDialogDescription, taskDialogIcon, footer,
                    null, GenericDialogIcons.WarningSign, skipReminder, taskButtonsFull, currentSelectedTaskButtonIndex);

            Manager.Instance.Settings.Preferences.AttributeFlowDialog
                    .NoDialogWhenPropagatingAttributeFlow =
                GenericDialog.VerificationChecked;
            Manager.Instance.Settings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult =
                taskDialogResult;
            Manager.Instance.Settings.Save(true);
            return taskDialogResult;
        }

        /// <summary>
        /// Same lookup for a drawing that is already open. The remembered answer is shared with the
        /// not-open dialog, so an answer saved from either one applies to both.
        /// </summary>
        private int ShowDialogWhenDwgIsOpen(string plgDisplaName, string dwgDisplayName)
        {
            int dialogResult = -1;
            dialogResult = GetAttributeFlowPropagationTaskDialogSavedResult();
            if (dialogResult != -1) return dialogResult;
            
            if (IsExecutingStoredTasks)
            {
                dialogResult = ShowTaskDialogForStoredTaskExecutionWhenDwgDwgIsOpen(plgDisplaName, dwgDisplayName);
                return dialogResult;
            }
            dialogResult = ShowTaskDialogForAttributeFlowWhenDwgIsOpen(plgDisplaName, dwgDisplayName);
            return dialogResult;
        }

        /// <summary>
        /// Two-button stored-task version for an open drawing. It saves to the same stored-task
        /// preferences as the not-open dialog.
        /// </summary>
        private static int ShowTaskDialogForStoredTaskExecutionWhenDwgDwgIsOpen(string plgDisplaName, 
            string dwgDisplayName)
        {
            int taskDialogResult = -1;
            IWin32Window ownerWindow = null;
            string taskDialogTitle = Resources.PlantToolsResources.ApplicationPSD_Name;
            string mainInstruction =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_mainInstruction;
            string taskDialogDescription =
                string.Format
                (Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_content, plgDisplaName, dwgDisplayName);
            GenericDialogIcons taskDialogIcon = GenericDialogIcons.Question;
            string footer = null;

            string taskButtons0Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line0;
            string taskButtons0Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line1;
            string taskButtons0 = string.Join(Environment.NewLine, new List<string> { taskButtons0Line0, taskButtons0Line1 });

            string taskButtons1Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line0;
            string taskButtons1Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line1;
            string taskButtons1 = string.Join(Environment.NewLine, new List<string> { taskButtons1Line0, taskButtons1Line1 });

            string taskButtonsFull = string.Join("|", new List<string> { taskButtons0, taskButtons1 });
            int currentSelectedTaskButtonIndex = 0;

            int errorCode = 845;
            const bool skipReminder = true;

            taskDialogResult =
                GenericDialog.ShowTaskBox(errorCode, -1, ownerWindow, taskDialogTitle, mainInstruction, taskDialogDescription, taskDialogIcon, footer,
                    null, GenericDialogIcons.WarningSign, skipReminder, taskButtonsFull, currentSelectedTaskButtonIndex);
            Manager.Instance.Settings.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks =
                GenericDialog.VerificationChecked;
            Manager.Instance.Settings.Preferences.StoredTasksExecution
                .StoredTasksExecutionDialogResult = taskDialogResult;
            Manager.Instance.Settings.Save(true);
            return taskDialogResult;
        }

        /// <summary>
        /// Three-button interactive version for an open drawing. It saves to the same
        /// attribute-flow preferences as the not-open dialog.
        /// </summary>
        private static int ShowTaskDialogForAttributeFlowWhenDwgIsOpen(string plgDisplaName, string dwgDisplayName)
        {
            int taskDialogResult = -1;
            IWin32Window ownerWindow = null;
            string taskDialogTitle = Resources.PlantToolsResources.ApplicationPSD_Name;
            string mainInstruction =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_mainInstruction;
            string taskDialogDescription =
                string.Format
                (Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_content, plgDisplaName, dwgDisplayName);
            GenericDialogIcons taskDialogIcon = GenericDialogIcons.Question;
            string footer = null;

            string taskButtons0Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line0;
            string taskButtons0Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons0_line1;
            string taskButtons0 = string.Join(Environment.NewLine, new List<string> { taskButtons0Line0, taskButtons0Line1 });

            string taskButtons1Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line0;
            string taskButtons1Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons1_line1;
            string taskButtons1 = string.Join(Environment.NewLine, new List<string> { taskButtons1Line0, taskButtons1Line1 });

            string taskButtons2Line0 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons2_line0;
            string taskButtons2Line1 =
                Resources.PlantToolsResources.Msg_AttributeFlow_DwgAlreadyOpened_taskButtons2_line1;
            string taskButtons2 = string.Join(Environment.NewLine, new List<string> { taskButtons2Line0, taskButtons2Line1 });

            string taskButtonsFull = string.Join("|", new List<string> { taskButtons0, taskButtons1, taskButtons2 });
            int currentSelectedTaskButtonIndex = 0;

            int errorCode = 845;
            const bool skipReminder = true;

            taskDialogResult =
                GenericDialog.ShowTaskBox(errorCode, -1, ownerWindow, taskDialogTitle, mainInstruction, taskDialogDescription, taskDialogIcon, footer,
                    null, GenericDialogIcons.WarningSign, skipReminder, taskButtonsFull, currentSelectedTaskButtonIndex);
            Manager.Instance.Settings.Preferences.AttributeFlowDialog
                    .NoDialogWhenPropagatingAttributeFlow =
                GenericDialog.VerificationChecked;
            Manager.Instance.Settings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult =
                taskDialogResult;
            Manager.Instance.Settings.Save(true);
            return taskDialogResult;
        }

        private int GetAttributeFlowPropagationTaskDialogSavedResult()
        {
            // Returns -1 when no answer is remembered for the current mode, which makes the
            // callers show a dialog; a saved -1 behaves the same way.
            int dialogResult = -1;
            if (IsExecutingStoredTasks)
            {
                if (Manager.Instance.Settings.Preferences.StoredTasksExecution.NoDialogWhenExecutingStoredTasks)
                {
                    dialogResult = Manager.Instance.Settings.Preferences.StoredTasksExecution
                        .StoredTasksExecutionDialogResult;
                }
            }
            else if (Manager.Instance.Settings.Preferences.AttributeFlowDialog.NoDialogWhenPropagatingAttributeFlow)
            {
                dialogResult =
                    Manager.Instance.Settings.Preferences.AttributeFlowDialog.AttributeFlowDialogResult;
            }

            return dialogResult;
        }

        /// <summary>
        /// For each connector with recorded properties, follows its related connectors to their
        /// lines and drawings, and queues every property whose value on that line differs.
        /// Connectors are marked in the shared task's ProcessedOPCs before use, so no connector is
        /// followed twice across parent and child flows. A child flow therefore does not send
        /// values back through the connector it came from.
        /// </summary>
        private void CollectConnectedLinesInOtherDrawings(List<OpcPropertyInfo> opcPropertyChanges)
        {
            if (opcPropertyChanges.Count == 0) return;
            foreach (OpcPropertyInfo ocpProps in opcPropertyChanges)
            {
                if (ocpProps.Properties == null) continue;
                int opcRowId = _dlm.ObjectIdToRowId(ocpProps.OpcObjId);
                if (opcRowId == -1 || _attribFlowTask.ProcessedOPCs.Contains(opcRowId))
                    continue;
                _attribFlowTask.ProcessedOPCs.Add(opcRowId);
                List<int> relatedOpcs = _dlm.GetRelatedOPCs(opcRowId);
                foreach (int relOpcRowId in relatedOpcs)
                {
                    if (opcRowId == relOpcRowId || relOpcRowId == -1 || _attribFlowTask.ProcessedOPCs.Contains(relOpcRowId))
                        continue;
                    _attribFlowTask.ProcessedOPCs.Add(relOpcRowId);
                    // A related connector without a connected line or drawing (-1) is skipped but
                    // stays marked as processed.
                    int connectedLine = _dlm.GetConnectedLine(relOpcRowId);
                    if (connectedLine == -1)
                        continue;
                    int dwgId = _dlm.GetObjectDrawing(connectedLine); //rowid AllPnIDDrawing
                    if (dwgId == -1) continue;
                    foreach (KeyValuePair<string, string> opcProp in ocpProps.Properties)
                    {
                        string flowPropVal = _dlm.GetObjectProperty(connectedLine, opcProp.Key, out _);
                        // Example: the connector carries Service B, and the line beyond the
                        // related connector holds A, so that drawing gets an entry with previous
                        // value A and new value B. A line already at B adds nothing.
                        if (flowPropVal != opcProp.Value)
                        {
                            AddDrawingLinePropertyData(_prjPartMng, _connectedDrawings, dwgId, connectedLine, relOpcRowId,
                                opcProp.Key, flowPropVal, opcProp.Value);
                        }
                    }
                }
            }
        }

        //--Drawing processing task aggregator
        //passed to next attribute flow object and it will add rows in DrawingList as needed
        //if DrawingList.Count == 0 at end of processing, then nothing will be displayed in 
        //collaboration dialog for this attribute flow
        private static void AddDrawingLinePropertyData(ProjectPartManager prjPartMng, 
            List<DrawingData> drawingDataList,
            int dwgId, int lineRowId, int opcRowId, string propertyName, 
            string previousValue, string newValue)
        {
            //find drawing
            DrawingData dwgData = null;
            LineData lineData = null;
            // Find-or-add by drawing, then by line, then by property. A newly added drawing starts
            // without lines, so the line search is skipped for it. The property entry always takes
            // the latest previous value, new value and connector row id.
            foreach (DrawingData dwgDataTemp in drawingDataList)
            {
                if (dwgDataTemp.DrawingRowId == dwgId)
                {
                    dwgData = dwgDataTemp;
                    break;
                }
            }
            if (dwgData == null)
            {
                string displayName = prjPartMng.GetDrawingDisplayName(dwgId);
                dwgData = new DrawingData(dwgId, displayName);
                drawingDataList.Add(dwgData);
            }
            else
            {
                //find line
                foreach (LineData lineDataTemp in dwgData.Lines)
                {
                    if (lineDataTemp.LineRowId == lineRowId)
                    {
                        lineData = lineDataTemp;
                        break;
                    }
                }
            }
            if (lineData == null)
            {
                lineData = new LineData(lineRowId);
                dwgData.Lines.Add(lineData);
            }
            //find property data
            if (lineData.Properties == null)
            {
                lineData.Properties = new List<PropertyData>();
            }
            PropertyData propData = null;
            foreach (PropertyData propDataTemp in lineData.Properties)
            {
                if (propDataTemp.PropertyName != propertyName) continue;
                propData = propDataTemp;
                break;
            }
            if (propData == null)
            {
                propData = new PropertyData
                {
                    PropertyName = propertyName
                };

                lineData.Properties.Add(propData);
            }
            propData.PreviousValue = previousValue;
            propData.NewValue = newValue;
            propData.OpcRowId = opcRowId;
        }
     
        /// <summary>
        /// Runs when a child flow finishes, or directly when a drawing was not processed. It
        /// releases the child, then continues with the next queued drawing, or completes when the
        /// queue is empty.
        /// </summary>
        private void HandleAttributeFlowCompleted()
        {
            CleanUpCurrentAttributeFlow();

            if (_connectedDrawings.Count > 0)
            {
                if (IsExecutingSelectedTasks)
                {
                    ProcessNextDrawing();
                }
                else
                {
                    InvokeHelper.Instance.PostMessage(
                        new InvokeHelper.VoidNoArgMethodDelegate(ProcessNextDrawing));
                }
            }
            else
            {
                HandleCompleted();
            }
        }

        private void HandleCatalogAssignmentCompleted()
        {
            // Catalog assignment is done, so auto-pipe follows.
            CleanUpCurrentCatalogDataAssigner();
            StartAutopipe();
        }

        private void HandleAutopipeCompleted()
        {
            // Auto-pipe is done. The user reviews useless symbols before values move on to other
            // drawings.
            CleanUpCurrentAutoPipe();
            CheckUselessSymbols();
            StartProcessLinesInOtherDrawings();
        }

        private void CheckUselessSymbols()
        {
            // Shows the collected reducers and breakers in a modal form only when there are any;
            // the form is disposed when the method ends.
            if (_uselessSymbols.Count == 0) return;
            using UselessSymbolsForm usf = new UselessSymbolsForm();
            usf.SetData(_prjPartMng, _uselessSymbols);
            usf.ShowDialog();
        }

        private void HandleCompleted()
        {
            // Stores the shared task only from the owning flow, and only when drawings were left
            // queued. Completed is raised unless this call happens inside Start, where Start's out
            // flag reports completion instead.
            _isComplete = true;

            if (_isTaskOwner)
            {
                if (_attribFlowTask.DrawingList.Count > 0)
                {
                    _specLink.StoreAttributeFlowTask(_attribFlowTask);
                }
            }

            if (!_insideStartMethod)
            {
                RaiseCompleted();
            }
        }

        private void CleanUpCurrentAutoPipe()
        {
            // The handler is detached before disposing, so the finished run no longer calls back
            // into this flow.
            if (_autopipe == null) return;
            _autopipe.Completed -= OnAutopipe_Completed;
            _autopipe.Dispose();
            _autopipe = null;
        }

        private void CleanUpCurrentCatalogDataAssigner()
        {
            // Detaches the completion handler and drops the reference, so the next run starts from
            // a cleared field.
            if (_catalogDataAssigner == null) return;
            _catalogDataAssigner.Completed -= OnCatalogDataAssigner_Completed;
            _catalogDataAssigner = null;
        }

        private void CleanUpCurrentAttributeFlow()
        {
            // When the child drawing was marked for closing, it is queued for the next Idle event
            // rather than closed here. The Idle handler is detached before it is attached so it is
            // subscribed once. The close flag is reset for the next drawing, and errors are only
            // logged.
            try
            {
                if (_attributeFlow != null)
                {
                    if (_closeCurrentProcessedDrawing)
                    {
                        if (_attributeFlow.Document != null &&
                            !string.IsNullOrEmpty(_attributeFlow.Document.Name))
                        {
                            _drawingsToClose[_attributeFlow.Document] = _attributeFlow.Document.Name;
                            CADApp.Idle -= OnIdleAttributeFlow;
                            CADApp.Idle += OnIdleAttributeFlow;
                        }
                    }
                    _attributeFlow.Completed -= OnAttributeFlow_Completed;
                    _attributeFlow = null;
                }
                _closeCurrentProcessedDrawing = false;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void OnIdleAttributeFlow(object sender, EventArgs e)
        {
            // Closes and saves every queued drawing under its recorded name, then clears the queue
            // and detaches. If a close throws, the error is logged, the handler stays attached and
            // the entries stay queued, so the next Idle event tries again.
            try
            {
                foreach (KeyValuePair<Document, string> pair in _drawingsToClose)
                {
                    pair.Key.CloseAndSave(pair.Value);
                }
                _drawingsToClose.Clear();
                CADApp.Idle -= OnIdleAttributeFlow;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private bool IsStartLine(ObjectId lineObjId)
        {
            // Matches by row id, so any ObjectId that the data links manager maps to a start
            // line's row counts as a start line.
            bool result = false;
            int rowId = _dlm.ObjectIdToRowId(lineObjId);
            foreach (LineData ld in _startLines)
            {
                if (ld.LineRowId != rowId) continue;
                result = true;
                break;
            }
            return result;
        }

        private void UpdateLinesProperty(IEnumerable<ObjectId> lines, string propName, string value)
        {
            // Writes the same value to every line, one data links manager call per line, outside
            // any transaction opened here.
            foreach (ObjectId lineId in lines)
            {
                _dlm.SetObjectProperty(lineId, propName, value);
            }
        }

        private void RaiseCompleted()
        {
            // Exceptions from subscribers are logged and not passed back to the code that
            // completed the flow.
            try
            {
                Completed?.Invoke(this, EventArgs.Empty);
            }
            catch (System.Exception ex)
            {
                Log.Error("[RaiseCompleted] - ex", ex);
            }
        }

        private void OnAutopipe_Completed(object sender, EventArgs e)
        {
            // Auto-pipe finished asynchronously; the chain resumes at the useless-symbol review.
            HandleAutopipeCompleted();
        }

        private void OnCatalogDataAssigner_Completed(object sender, CatalogDataAssignerCompletedEventArgs e)
        {
            // The catalog assigner finished asynchronously; the chain resumes with auto-pipe.
            HandleCatalogAssignmentCompleted();
        }

        private void OnAttributeFlow_Completed(object sender, EventArgs e)
        {
            // A child flow finished asynchronously; cleanup and the next queued drawing follow.
            HandleAttributeFlowCompleted();
        }
    }
}
