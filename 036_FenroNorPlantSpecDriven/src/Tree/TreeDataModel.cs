/*
 * Builds and maintains the data model behind a tree palette that lists plant objects from either
 * the P&ID or the Plant 3D data source, starting from a root node whose children are loaded when a
 * node is explored. The constructor subscribes to project, data-link manager, drawing-table,
 * document-manager, ACP and configuration events, and records most subscriptions in a flag that
 * Dispose checks before detaching. Display options and filters are properties whose setters call
 * Refresh. Refresh replaces the root node, clears the identifier lookup and caches, and raises
 * ModelRefreshing before this work and ModelRefreshed after it. Lookup methods first switch the
 * model to the matching data source, and the placing, zooming, catalog-assignment and AutoPipe
 * actions hand the work to the active spec link or the project manager.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;
using DevExpress.XtraSplashScreen;
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FenroNor.AcPlant;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PSDSettings.Enums;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Extensions;
using FenroNor.PlantSpecDrivenCommon;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven.Tree
{
    internal partial class TreeDataModel : IDisposable
    {
        /// <summary>
        /// Supplied by the caller and used for the plant project, the configs manager, the
        /// palette-settings event, zooming and pipeline-group drawing queries.
        /// </summary>
        private readonly ProjectManager _prjMng;
        private readonly List<EventInfo> _cachedEvents = [];
        /// <summary>
        /// Identifier-to-node lookup read by FindNode(string); Refresh clears it so nodes from a
        /// replaced root are no longer returned.
        /// </summary>
        private readonly Dictionary<string, DataNode> _idToNodeDict = new();

        /// <summary>
        /// Replaced by a new RootDataNode on every Refresh; FindNode(List&lt;string&gt;) always
        /// starts its walk from whichever root is current.
        /// </summary>
        private DataNode _rootNode;
        private readonly PaletteSettingsCache _paletteSettingsCache = new();

        /// <summary>
        /// PnPDrawings table of the P&amp;ID database, kept so Dispose can detach its RowDeleted
        /// handler; it stays null when the database has no such table.
        /// </summary>
        private PnPTable _pidDwgTable;
        /// <summary>
        /// Set only after the RowDeleted handler was attached, so Dispose never removes a handler
        /// that was not added.
        /// </summary>
        private bool _pidDwgTableEventsConnected;
        
        /// <summary>
        /// Plant 3D counterpart of the P&amp;ID drawing table; it stays null when P3dDlm is null or
        /// has no PnPDrawings table.
        /// </summary>
        private PnPTable _p3dDwgTable;
        private bool _p3dDwgTableEventsConnected;

        /// <summary>
        /// Dispose stops and releases this timer when it is not null.
        /// </summary>
        private System.Windows.Forms.Timer _timer;
        /// <summary>
        /// Windows Forms timer intervals are in milliseconds, so this value is one second.
        /// </summary>
        private const int _timerInterval = 1000;

        /// <summary>
        /// Display options; each is changed through its property, whose setter rebuilds the model
        /// only when the value actually changes.
        /// </summary>
        private bool _includeDrawingsInModel;
        private bool _showPLSInTree;
        private bool _showEquipments;
        private bool _showNozzles;
        private bool _showProjectFolders;
        private bool _showSpecObjects;
        private bool _showFilteredOutObjects;
        /// <summary>
        /// Connection flags, each set right after its subscription succeeds, so Dispose detaches
        /// only the handlers that were actually attached.
        /// </summary>
        private bool _pidDlmEventsConnected;
        private bool _p3dDlmEventsConnected;
        private bool _plantPrjEventsConnected;
        private bool _pidDlmDrawingEventsConnected;
        private bool _p3dDlmDrawingEventsConnected;
        private bool _docMngEventsConnected;
        private bool _acpOperationEventConnected;
        /// <summary>
        /// Reset to null on every Refresh together with the node lookup.
        /// </summary>
        private string _currentDocName;
        
        /// <summary>
        /// Evaluated on each access, so every log call goes through LogHelper.Log().
        /// </summary>
        private static ILog Log => LogHelper.Log();

        private TreeDataModelSource _modelDataSource;
        private TreeObjectLocationFilter _objectLocationFilter;
        private CatalogDataStatusFilter _catalogDataStatusFilter;
        private readonly TreeUserControl _view;
        /// <summary>
        /// Keyed by data source, so the P&amp;ID and Plant 3D trees each keep their own lists of
        /// identifier lists.
        /// </summary>
        internal Dictionary<TreeDataModelSource, List<List<string>>> _expandedRowIds;

        /// <summary>
        /// Public events let the view react to node activity and to model rebuilds without holding
        /// a reference back into the model's internals.
        /// </summary>
        public event EventHandler<DataNodeEventArgs> DataNodeEvent;
        /// <summary>
        /// Refresh raises this before it replaces the root, so listeners still see the old tree at
        /// that point.
        /// </summary>
        public event EventHandler ModelRefreshing;
        /// <summary>
        /// Raised at the end of Refresh, after the new root exists and all caches are cleared.
        /// </summary>
        public event EventHandler ModelRefreshed;
        public event EventHandler PaletteSettingsChanged;

        public TreeDataModel(ProjectManager prjMng, TreeDataModelSource modelDataSource, TreeUserControl view)
        {
            _prjMng = prjMng;
            _modelDataSource = modelDataSource;
            _view = view;

            // connect plant tools events
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -=OnCurrentLanguageChanged;
            // Removing before adding keeps at most one copy of this instance's handler on the
            // static language event; removing a delegate that was never added does nothing.
            PlantToolResources.PlantToolResources.PlantToolsLanguageChanged +=OnCurrentLanguageChanged;

            // Attached with no condition, and the flag is set right after it.
            _prjMng.PlantProject.DrawingEndAdd += OnPlantProject_DrawingEndAdd;
            _plantPrjEventsConnected = true;
            
            // Unlike P3dDlm, PidDlm is used here with no null check.
            PidDlm.DataLinkOperationOccurred += OnPidDlm_DataLinkOperationOccurred;
            _pidDlmEventsConnected = true;
            
            PidDlm.DrawingEventOccurred += OnDlm_DrawingEventOccurred;
            _pidDlmDrawingEventsConnected = true;

            // connect Pnp dwg rows events
            if (PidDlm.GetPnPDatabase().Tables.Contains("PnPDrawings"))
            {
                // The table is fetched only after Contains confirms it exists, so a database
                // without PnPDrawings gets no row-deleted subscription.
                _pidDwgTable = PidDlm.GetPnPDatabase().Tables["PnPDrawings"];
                _pidDwgTable.RowDeleted += OnPidDwgTable_RowDeleted;
                _pidDwgTableEventsConnected = true;
            }
            
            // When P3dDlm is null, no Plant 3D subscription is made and all three Plant 3D flags
            // stay false.
            if (P3dDlm != null)
            {
                P3dDlm.DataLinkOperationOccurred += OnP3dDlm_DataLinkOperationOccurred;
                _p3dDlmEventsConnected = true;
                
                // Both data-link managers share OnDlm_DrawingEventOccurred, so that handler
                // receives drawing events from either part.
                P3dDlm.DrawingEventOccurred += OnDlm_DrawingEventOccurred;
                _p3dDlmDrawingEventsConnected = true;

                // connect Pnp dwg rows events
                if (P3dDlm.GetPnPDatabase().Tables.Contains("PnPDrawings"))
                {
                    _p3dDwgTable = P3dDlm.GetPnPDatabase().Tables["PnPDrawings"];
                    _p3dDwgTable.RowDeleted += OnP3dDwgTable_RowDeleted;
                    _p3dDwgTableEventsConnected = true;
                }
            }

            // connect document events - for activate, destroy and opened events
            AcadApplication.DocumentManager.DocumentActivated += OnDocumentManager_DocumentActivated;
            AcadApplication.DocumentManager.DocumentDestroyed += OnDocumentManager_DocumentDestroyed;
            AcadApplication.DocumentManager.DocumentCreateStarted += OnDocumentManager_DocumentCreateStarted;
            // One flag covers all three document-manager subscriptions, so Dispose detaches them
            // together.
            _docMngEventsConnected = true;
            
            //connect to ACP object operation
            var acpDatabase = PidPrjMng.ACPDatabase;
            // Without an ACP database, no ACP handler is attached and the flag stays false.
            if (acpDatabase != null)
            {
                acpDatabase.ACPOperation += OnACPOperation;
                _acpOperationEventConnected = true;
            }

            // Runs before the assignment to _showProjectFolders below, so that later line sets the
            // starting value of that flag.
            UpdateShowObjectTypesFlags();

            // No flag records these two subscriptions; Dispose tests ConfigsMng for null again
            // instead.
            if (_prjMng.ConfigsMng != null)
            {
                // connect to handlers change
                _prjMng.ConfigsMng.ConfigHandlersChanged += OnConfigsManager_ConfigHandlersChanged;
                _prjMng.ConfigsMng.ObjectLocationChanged += OnConfigsMng_ObjectLocationChanged;
            }
            
            _showProjectFolders = true;
            
            // The palette-settings handler is attached unconditionally, and Dispose removes it
            // without checking a flag.
            _prjMng.PaletteSettingsChanged += OnPrjMng_PaletteSettingsChanged;
            // The root is created last, after every subscription, and receives this model so that
            // it can work with the model.
            _rootNode = new RootDataNode(this);
        }
        
        public void Dispose()
        {
            // Each source is detached in its own try block, so a failure on one still lets the
            // rest be detached; most failures are ignored, while the ACP, configs and palette
            // steps log theirs.
            Log.Debug("[Dispose]");

            try
            {
                PlantToolResources.PlantToolResources.PlantToolsLanguageChanged -= OnCurrentLanguageChanged;

                if (_plantPrjEventsConnected)
                {
                    try
                    {
                        _prjMng.PlantProject.DrawingEndAdd -= OnPlantProject_DrawingEndAdd;
                        _plantPrjEventsConnected = true;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }

                if (_pidDlmEventsConnected)
                {
                    try
                    {
                        // The flag is cleared before removal, so a removal that throws is not
                        // tried again by a later Dispose call.
                        _pidDlmEventsConnected = false;
                        PidDlm.DataLinkOperationOccurred -= OnPidDlm_DataLinkOperationOccurred;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                
                if (_pidDlmDrawingEventsConnected)
                {
                    try
                    {
                        _pidDlmDrawingEventsConnected = false;
                        PidDlm.DrawingEventOccurred -= OnDlm_DrawingEventOccurred;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                
                if (_pidDwgTableEventsConnected)
                {
                    // The flag is cleared before the try, and the table reference is dropped only
                    // after its handler has been removed.
                    _pidDwgTableEventsConnected = false;
                    try
                    {
                        if (_pidDwgTable != null)
                        {
                            _pidDwgTable.RowDeleted -= OnPidDwgTable_RowDeleted;
                            _pidDwgTable = null;
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                
                if (_p3dDlmEventsConnected)
                {
                    try
                    {
                        _p3dDlmEventsConnected = false;
                        P3dDlm.DataLinkOperationOccurred -= OnP3dDlm_DataLinkOperationOccurred;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                
                if (_p3dDlmDrawingEventsConnected)
                {
                    try
                    {
                        _p3dDlmDrawingEventsConnected = false;
                        P3dDlm.DrawingEventOccurred -= OnDlm_DrawingEventOccurred;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                
                if (_p3dDwgTableEventsConnected)
                {
                    _p3dDwgTableEventsConnected = false;
                    try
                    {
                        if (_p3dDwgTable != null)
                        {
                            _p3dDwgTable.RowDeleted -= OnP3dDwgTable_RowDeleted;
                            _p3dDwgTable = null;
                        }
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
               
                // Here the flag is cleared only after all three removals succeed, so a throw
                // leaves it set.
                if (_docMngEventsConnected)
                {
                    try
                    {
                        AcadApplication.DocumentManager.DocumentActivated -= OnDocumentManager_DocumentActivated;
                        AcadApplication.DocumentManager.DocumentDestroyed -= OnDocumentManager_DocumentDestroyed;
                        AcadApplication.DocumentManager.DocumentCreateStarted -= OnDocumentManager_DocumentCreateStarted;
                        _docMngEventsConnected = false;
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                
                try
                {
                    // The timer is stopped and disposed, then set to null so a second Dispose
                    // skips it.
                    if (_timer != null)
                    {
                        _timer.Stop();
                        _timer.Dispose();
                        _timer = null;
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
                
                try
                {
                    if (_acpOperationEventConnected)
                    {
                        // The ACP database is read again from PidPrjMng instead of being kept from
                        // the constructor, and the flag is cleared only when that database is
                        // found.
                        var acpDatabase = PidPrjMng.ACPDatabase;
                        if (acpDatabase != null)
                        {
                            acpDatabase.ACPOperation -= OnACPOperation;
                            _acpOperationEventConnected = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[Dispose] - disconnecting ACP event", ex);
                }
                    
                // disconnect configs manager events
                try
                {
                    // Checked again because the constructor subscribed only when ConfigsMng was
                    // not null.
                    if (_prjMng.ConfigsMng != null)
                    {
                        _prjMng.ConfigsMng.ConfigHandlersChanged -= OnConfigsManager_ConfigHandlersChanged;
                        _prjMng.ConfigsMng.ObjectLocationChanged -= OnConfigsMng_ObjectLocationChanged;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("[Dispose] - disconnecting ConfigsManager events", ex);
                }
                
                //disconnect palette settings
                try
                {
                    _prjMng.PaletteSettingsChanged -= OnPrjMng_PaletteSettingsChanged;
                }
                catch (Exception ex)
                {
                    Log.Error("[Dispose] - disconnecting PalatteSettingsChanged event", ex);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[Dispose] - caught away ex", ex);
            }
        }

        // public properties
        public bool IncludeDrawingsInModel
        {
            get => _includeDrawingsInModel;
            set
            {
                // Refresh runs only on a real change: switching IncludeDrawingsInModel from false
                // to true rebuilds once, and assigning true again does nothing. The other option
                // setters follow the same rule.
                if (_includeDrawingsInModel != value)
                {
                    _includeDrawingsInModel = value;
                    Refresh();
                }
            }
        }

        public bool ShowPLSInTree
        {
            get => _showPLSInTree;
            set
            {
                if (_showPLSInTree != value)
                {
                    _showPLSInTree = value;
                    Refresh();
                }
            }
        }

        public bool ShowEquipments
        {
            get => _showEquipments;
            set
            {
                if (_showEquipments != value)
                {
                    _showEquipments = value;
                    Refresh();
                }
            }
        }

        public bool ShowNozzles
        {
            get => _showNozzles;
            set
            {
                if (_showNozzles != value)
                {
                    _showNozzles = value;
                    Refresh();
                }
            }
        }

        public bool ShowProjectFolders
        {
            get => _showProjectFolders;
            set
            {
                if (_showProjectFolders != value)
                {
                    _showProjectFolders = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Read-only here; the data source changes through SetModelDataSource, which the lookup
        /// methods call.
        /// </summary>
        public TreeDataModelSource ModelDataSource => _modelDataSource;

        public TreeObjectLocationFilter TreeObjectLocationFilter
        {
            get => _objectLocationFilter;
            set
            {
                // Compared with !=, so assigning a value equal to the current one does not rebuild
                // the tree.
                if (_objectLocationFilter != value)
                {
                    _objectLocationFilter = value;
                    Refresh();
                }
            }
        }
        
        public CatalogDataStatusFilter CatalogDataStatusFilter
        {
            get => _catalogDataStatusFilter;
            set
            {
                if (_catalogDataStatusFilter != value)
                {
                    _catalogDataStatusFilter = value;
                    Refresh();
                }
            }
        }

        public bool ShowFilteredOutObjects
        {
            get => _showFilteredOutObjects;
            set
            {
                if (_showFilteredOutObjects != value)
                {
                    _showFilteredOutObjects = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// False when no document is active; otherwise true only when the active drawing belongs to
        /// the P&amp;ID project part.
        /// </summary>
        public bool IsCurrentDrawingPID
        {
            get
            {
                var doc = AcadApplication.DocumentManager.MdiActiveDocument;
                return doc != null && ProjectManager.GetDocumentProjectPart(doc) == ProjectPartType.PnId;
            }
        }

        /// <summary>
        /// Same test as IsCurrentDrawingPID, but against the Piping project part.
        /// </summary>
        public bool IsCurrentDrawingP3D
        {
            get
            {
                var doc = AcadApplication.DocumentManager.MdiActiveDocument;
                return doc != null && ProjectManager.GetDocumentProjectPart(doc) == ProjectPartType.Piping;
            }
        }

        #region Public Methods

        /// <summary>
        /// Get Root node.
        /// </summary>
        /// <returns></returns>
        internal DataNode GetRootNode()
        {
            // Refresh creates a new root object, so a root fetched before a refresh no longer
            // belongs to the current tree.
            return _rootNode;
        }

        /// <summary>
        /// Load child nodes, usually when expanding node.
        /// </summary>
        /// <param name="dataNode"></param>
        internal void ExploreNode(DataNode dataNode)
        {
            // An already explored node returns at once, so expanding it again neither reloads
            // children nor raises a second explored event.
            if (dataNode.IsExplored)
                return;
            // Types with children call their explore method first and then RaiseExploredEvent, so
            // listeners see the node after its children are loaded.
            switch (dataNode.NodeType)
            {
                case DataNodeType.P3DPipeLineGroup:
                    ExploreP3dPipeLineGroup(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.Equipment:
                    ExplorePidEquipmentNode(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.P3DEquipment:
                    ExploreP3DEquipmentNode(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.Root:
                    // ExploreRoot is called without the node argument, unlike the other explore
                    // methods.
                    ExploreRoot();
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.Drawing:
                    ExploreDrawingNode(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.PipeLineGroup:
                    ExplorePipeLineGroupNode(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.PipeLineSegment:
                    ExplorePipeLineSegmentNode(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.InlineAsset:
                    ExploreInlineAssetNode(dataNode);
                    RaiseExploredEvent(dataNode);
                    break;
                case DataNodeType.InlineInstrument:
                    ExploreInlineInstrumentsNode(dataNode); 
                    RaiseExploredEvent(dataNode);
                    break;
                // For these types no explore method is called; only the explored event is raised.
                case DataNodeType.PIDFolder:
                case DataNodeType.P3DFolder:
                case DataNodeType.Folder:
                case DataNodeType.P3DPart:  
                case DataNodeType.EquipmentGroup:
                case DataNodeType.Nozzle:
                case DataNodeType.P3DNozzle:
                    RaiseExploredEvent(dataNode);
                    break;
                default:
                    // Any node type not listed throws, so each new DataNodeType must be added to
                    // this switch.
                    throw new ArgumentOutOfRangeException();
            }
        }
        
        /// <summary>
        /// Zoom to dataNode
        /// </summary>
        internal void ZoomNode(DataNode dataNode, bool p3d = false)
        {
            // These five P&ID-side types zoom only when the object is placed and flagged as a P&ID
            // object; the p3d argument is passed through unchanged.
            if (dataNode.NodeType == DataNodeType.PipeLineSegment || dataNode.NodeType == DataNodeType.InlineAsset || dataNode.NodeType == DataNodeType.InlineInstrument
                    || dataNode.NodeType == DataNodeType.Equipment || dataNode.NodeType == DataNodeType.Nozzle)
            {
                // The direct cast relies on nodes of these types deriving from ObjectDataNode.
                var objectNode = (ObjectDataNode)dataNode;
                if (objectNode.PlantObjectId.IsPlaced && objectNode.IsPidObject)
                {
                    _prjMng.ZoomObject(objectNode.PlantObjectId, p3d, true, true);
                }
            }
            else if (dataNode.NodeType == DataNodeType.P3DPart || dataNode.NodeType == DataNodeType.P3DEquipment || dataNode.NodeType == DataNodeType.P3DNozzle)
            {
                // The Plant 3D branch needs P3dDlm, an ObjectDataNode and a placed object, and it
                // always passes true for the p3d argument, whatever value the caller gave.
                if (P3dDlm != null)
                {
                    if (dataNode is ObjectDataNode objNode)
                    {
                        if (objNode.PlantObjectId.IsPlaced)
                        {
                            _prjMng.ZoomObject(objNode.PlantObjectId, true, true, true);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Refreshes main data source (PID or P3D)
        /// </summary>
        internal void Refresh()
        {
            // Raised before the root is swapped, so ModelRefreshing listeners still work with the
            // old tree and ModelRefreshed listeners get the new one.
            RaiseModelRefreshing();
            _rootNode = new RootDataNode(this);
            _idToNodeDict.Clear();
            _currentDocName = null;

            // The palette-settings cache and the spec link's data cache are both cleared, so the
            // rebuilt tree reads fresh settings and catalog data.
            ClearPaletteSettingsCache();
            
            var handler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            // The spec data cache is cleared only when the active handler's BaseLink implements
            // ISpecLink.
            if (handler?.BaseLink != null)
            {
                (handler.BaseLink as ISpecLink)?.ClearDataCache();
            } 
            RaiseModelRefreshed();
        }

        /// <summary>
        /// Shows the object in the tree by its object id - usually selected by user.
        /// </summary>
        /// <param name="objId">The document's object id</param>
        /// <returns></returns>
        internal DataNode ShowPIDObjectInTree(ObjectId objId)
        {
            // Switches to the P&ID source when the Plant 3D source is showing;
            // FindNodeForPIDObject makes the same check, which by then finds nothing to change.
            if (_modelDataSource == TreeDataModelSource.P3d)
            {
                SetModelDataSource(TreeDataModelSource.Pid);
            }
            return FindNodeForPIDObject(objId);
        }
        
        
        internal DataNode ShowPIDNotPlacedObjectInTree(PlantObjectId pidObjId)
        {
            if (_modelDataSource == TreeDataModelSource.P3d)
            {
                SetModelDataSource(TreeDataModelSource.Pid);
            }
            return FindNodeForPIDNotPlacedObject(pidObjId);
        }
        
        
        /// <summary>
        /// Shows the object in the tree by its object id - usually selected by user.
        /// </summary>
        /// <param name="objId">The document's object id</param>
        /// <returns></returns>
        internal DataNode ShowP3DObjectInTree(ObjectId objId)
        {
            // Switches to the Plant 3D source when the P&ID source is showing, and then searches
            // through FindNodeForP3DObject.
            if (_modelDataSource == TreeDataModelSource.Pid)
            {
               SetModelDataSource(TreeDataModelSource.P3d);
            }
            return FindNodeForP3DObject(objId);
        }
        
        
        internal DataNode FindNode(string identifier)
        {
            // Returns null for identifiers not registered, including every identifier right after
            // a Refresh; a null identifier makes the dictionary throw ArgumentNullException.
            if (!_idToNodeDict.ContainsKey(identifier))
                return null;
            return _idToNodeDict[identifier];
        }

        internal DataNode FindNode(List<string> nodePath)
        {
            // A null or empty path yields null.
            if (nodePath == null || nodePath.Count == 0)
                return null;
            
            if (nodePath.Count == 0)
                return null;

            // try to find node by path - always from root
            DataNode dataNode = null;

            // Walks down from the root one identifier per level and stops at the first identifier
            // not found among the current children. The deepest match is returned: for path A/B/X
            // with no X under B it returns B, and if A is missing it returns null. With duplicate
            // identifiers, the first matching child wins.
            List<DataNode> childNodes = _rootNode.GetChildren();
            DataNode lastChild = null;
            
            foreach (var stringId in nodePath)
            {
                // search child node
                var foundChild = false;
                foreach (DataNode child in childNodes)
                {
                    if (child.Identifier == stringId)
                    {
                        childNodes = child.GetChildren();
                        lastChild = child;
                        foundChild = true;
                        break;
                    }
                }
                
                if (!foundChild)
                    break;
               
                dataNode = lastChild;
            }

            return dataNode;
        }
        
        /// <summary>
        /// Finds PID placed object node in tree data model
        /// </summary>
        internal DataNode FindNodeForPIDObject(ObjectId objId)
        {
            // Switches the source to P&ID before using PidDlm, since the placed-object search
            // works on the P&ID tree.
            if (_modelDataSource == TreeDataModelSource.P3d)
            {
                SetModelDataSource(TreeDataModelSource.Pid);
            }
            var valDlm = PidDlm;
            // The AutoCAD ObjectId is turned into a row id and a Plant object id; the search then
            // uses the row id with that object's drawing id.
            var rowId = valDlm.FindAcPpRowId(objId);
            var ppObject = valDlm.MakeAcPpObjectId(objId);
            
            return FindPIDPlacedObject(rowId, ppObject.DwgId);
        }

        internal DataNode FindNodeForPIDNotPlacedObject(PlantObjectId pidObjId)
        {
            if (_modelDataSource == TreeDataModelSource.P3d)
            {
                SetModelDataSource(TreeDataModelSource.Pid);
            }
            
            return FindPIDNotPlacedObject(pidObjId);
        }
        
        /// <summary>
        /// Finds P3D placed object node in tree data model
        /// </summary>
        internal DataNode FindNodeForP3DObject(ObjectId objId)
        {
            if (_modelDataSource == TreeDataModelSource.Pid)
            {
                SetModelDataSource(TreeDataModelSource.P3d);
            }
            
            // When P3dDlm is null this returns null, but the source has already been switched to
            // Plant 3D.
            var valDlm = P3dDlm;
            if (valDlm == null)
            {
                return null;
            }

            var rowId = valDlm.FindAcPpRowId(objId);
            var ppObject = valDlm.MakeAcPpObjectId(objId);
            
            return FindLoadP3DObject(rowId, ppObject.DwgId);
        }

        internal void AssignCatalogData(DataNode dataNode)
        {
            // Only inline assets and inline instruments take catalog data; any other node returns
            // at once.
            if (dataNode.NodeType != DataNodeType.InlineAsset && dataNode.NodeType != DataNodeType.InlineInstrument)
            {
                return;
            }

            var objectNode = (InlineObjectDataNode)dataNode;
            // CheckObjectDrawingOpened is called before any link call, so it runs even when the
            // active handler has no ISpecLink.
            CheckObjectDrawingOpened(objectNode.PlantObjectId);
            var handler = _prjMng.ConfigsMng.ActiveSpecConfigHandler;
            if (handler?.BaseLink != null)
            {
                if (handler.BaseLink is ISpecLink link)
                {
                    link.AssignCatalogData(objectNode.PlantObjectId, false, true, objectNode.PlantObjectId.IsPlaced);
                }
            }
            
            // The view of the active document is restored whether or not a spec link handled the
            // assignment.
            ProjectUtils.RestoreView(AcadApplication.DocumentManager.MdiActiveDocument);
        }

        internal void PlaceObject(DataNode dataNode, bool isCtrlActivation = false)
        {
            // Nothing happens unless the active spec handler's BaseLink implements ISpecLink.
            if (_prjMng.ConfigsMng.ActiveSpecConfigHandler?.BaseLink is not ISpecLink link)
            {
                return;
            }

            // Pipeline segments and groups are placed as pipe by their plant object id; inline
            // objects go through PlacePart further down.
            if (dataNode.NodeType == DataNodeType.PipeLineSegment || dataNode.NodeType == DataNodeType.PipeLineGroup)
            {
                var objectNode = (ObjectDataNode)dataNode;
                link.PlacePipe(objectNode.PlantObjectId, isCtrlActivation);
            }
            else if (dataNode.NodeType == DataNodeType.InlineAsset || dataNode.NodeType == DataNodeType.InlineInstrument)
            {
                var objectNode = (InlineObjectDataNode)dataNode;
                // Inline objects are placed only when IsPlaced is true; other node types fall
                // through without any action.
                if (objectNode.PlantObjectId.IsPlaced)
                {
                    // The reducer and tee info dialog appears only when the shared preference does
                    // not suppress it and the node is a reducer or a branch symbol.
                    if (!SettingsManager.Instance.PSDSharedSettings.Preferences.DoNotShow
                            .DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog)
                    {
                        if (dataNode.IsReducer || dataNode.IsBranchSymbol)
                        {
                            IWin32Window owner = null;
                            var instruction = PlantToolsResources.ReducerAndTeeInfoOnInsertFromTreeDialog_Instruction;
                            var description = PlantToolsResources.ReducerAndTeeInfoOnInsertFromTreeDialog_Description;
                            var detail = PlantToolsResources.ReducerAndTeeInfoOnInsertFromTreeDialog_Detail;
                            // Description and detail are joined with a pipe character into a
                            // single alternative text for the dialog.
                            var altText = string.Join("|", new List<string>() { description, detail });

                            const int reducerAndTeeImage = 1270;
                            const bool defaultDoNotShowValue = true;
                            // The dialog has no owner window, and its do-not-show-again box starts
                            // checked.
                            var result = GenericDialog.ShowInfo(reducerAndTeeImage, owner,
                                instruction, altText, defaultDoNotShowValue);

                            // save off the new DoNotShowAgain flag value
                            SettingsManager.Instance.PSDSharedSettings.Preferences.DoNotShow
                                    .DoNotShowReducerAndTeeInfoOnInsertFromTreeDialog =
                                result.DoNotShowAgainFlag;
                        }
                    }

                    // Placement runs after the dialog whatever its result; the result only updates
                    // the stored do-not-show-again preference.
                    link.PlacePart(objectNode.PlantObjectId, isCtrlActivation, dataNode.IsReducerFlipped);
                }
            }
        }
        
        /// <summary>
        /// Runs AutoPipe for node
        /// </summary>
        internal void RunAutoPipeForPLG(PipeLineGroupDataNode dataNode)
        {
            // run AutoPipe
            var link = _prjMng?.ConfigsMng?.ActiveSpecConfigHandler?.BaseLink as SpecDrivenClassLink;
            if (link == null)
                return;
                
            if (!dataNode.PlantObjectId.IsPlaced)
                return;
            
            // The row id is cast to int because GetPipeLineGroupDrawings takes the group's row id.
            var rowId = (int)dataNode.PlantObjectId.RowId;
            var dwgIds = _prjMng.PidProjectPartManager.GetPipeLineGroupDrawings(rowId);
            if (dwgIds != null && dwgIds.Count > 0)
            {
                var dlm = PidDlm;
                // The drawing defaults to the first listed one, is replaced by the node's own
                // DwgId when that is listed, and otherwise by the parent drawing node's id when
                // several drawings match. Example: drawings 12 and 15, no DwgId, parent drawing
                // 15, gives 15.
                var drawingId = dwgIds[0];
                if (dataNode.DwgId != null && dwgIds.Contains(dataNode.DwgId.Value))
                    drawingId = dataNode.DwgId.Value;
                else if (dwgIds.Count > 1 && dataNode.ParentNode != null && dataNode.ParentNode.NodeType == DataNodeType.Drawing)
                {
                    // get pipe from parent drawing
                    var parent = (DrawingDataNode)dataNode.ParentNode;
                    if (dwgIds.Contains(parent.DwgId))
                    {
                        drawingId = parent.DwgId;
                    }
                }
   
                Document doc;
                // A drawing that is already open is reused through its database instead of being
                // opened again.
                if (dlm.IsDrawingOpened(drawingId))
                {
                    var db = dlm.GetDrawing(drawingId);
                    doc = AcadApplication.DocumentManager.GetDocument(db);
                }
                else
                {
                    // download and check-out drawing for update
                    if (SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                    {
                        // In a collaboration project the drawing file is downloaded and checked
                        // out before it is opened; the wait form is closed in finally, even on an
                        // early return.
                        var dwg = PidPrjMng.Project.GetDwgFile(drawingId);
                        if (dwg != null)
                        {
                            var splashScreenManager = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
                            try
                            {
                                splashScreenManager.ShowWaitForm();
                                splashScreenManager.SetWaitFormLocation();
                                splashScreenManager.SetWaitFormCaption(PlantToolsResources.PT_WaitForm_PleaseWait);
                                splashScreenManager.SetWaitFormDescription(
                                    string.Format(PlantToolsResources.DownloadingProgress, dwg.Title));

                                CollaborationUtils.Download(dwg, false);
                                
                                splashScreenManager.SetWaitFormDescription(PlantToolsResources.PlantCloud_Msg_CheckingOut);
                                // A failed check-out ends the run without opening the drawing or
                                // running AutoPipe.
                                if (!CollaborationUtils.CheckOutDrawing(dwg, true, null))
                                {
                                    return;
                                }
                            }
                            finally
                            {
                                splashScreenManager.CloseWaitForm();
                            }
                        }
                    }

                    var fileName = PidPrjMng.GetDrawingFilePath(drawingId);

                    // A drawing file missing on disk raises a PSDException that carries the path.
                    if (!File.Exists(fileName))
                    {
                        throw new PSDException(string.Format(PlantToolsResources.Msg_DwgFileNotFound, fileName), false);
                    }
                    
                    // The second argument of Open is the read-only flag, so passing false opens
                    // the drawing for editing.
                    doc = AcadApplication.DocumentManager.Open(fileName, false);
                }
                
                if (doc != null)
                {
                    // AutoPipe runs on the chosen document with the group's row id.
                    link.AutopipeGroup(doc, rowId, true);
                }
            }
            else
            {
                // Reached when the group is found in no drawing; nothing is opened and only an
                // error is logged.
                Log.Error("[RunAutoPipeForPLG] - PipeLineGroup not found in any drawing");
            }
        }

        #endregion
    }
}
