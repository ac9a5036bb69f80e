/*
 * Runs the autopipe pass over pipe line groups in a drawing, first for branch symbols and then for
 * flanges. The AutopipeGroup overloads turn a drawing, a line segment or one group into a list of
 * group row ids, store the document, groups and user and save flags in instance fields, and start
 * AutopipeGroup_BranchSymbol. When that step raises BranchSymbolCompleted, OnBranchSymbolCompleted
 * either starts a CatalogDataAssigner for the inserted symbols or calls BranchSymbolFinalize,
 * which runs AutopipeGroup_AutoFlange. That step gathers every group object that is not an
 * autopipe flange and starts a spec flow for them, or calls HandleSpecFlowCompleted when flange
 * handling is off. The IsAutopipeFlange overloads decide flange status from class and symbol name,
 * and OnSave switches both steps to the drawing-save settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenroNor.ElriTor;
using FenroNor.AcPlant.Extensions;
using FenroNor.AcPlant.Project;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantProjectConfig.Configs.PSDSettings;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Utils;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PartsRepository;
using Autodesk.ProcessPower.PnP3dObjects;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    internal partial class SpecDrivenClassLink : ISpecLink, IBaseLink, IDisposable
    {
        #region Protected Members

        static bool _isBranchSymbol = false;

        /// <summary>
        /// Records a row id and the names of the properties changed on it.
        /// </summary>
        private class ChangedObject
        {
            #region Private Members

            #region Private Readonly Members

            readonly int _rowId;
            readonly List<string> _changedProperties;

            #endregion

            #endregion

            /// <summary>
            /// The list starts with the first property, so an instance never has an empty list;
            /// AddProperty appends later names and keeps duplicates.
            /// </summary>
            public ChangedObject(int rowId, string property)
            {
                _rowId = rowId;
                _changedProperties = new List<string> { property };
            }

            #region Public Properties

            public int RowId
            {
                get { return _rowId; }
            }

            #endregion

            /// <summary>
            /// Returns true as soon as any stored name equals any argument after ToUpper on both
            /// sides. For example, stored "Size" and HasChanges("SIZE", "Spec") gives true; with no
            /// arguments the result is false.
            /// </summary>
            public bool HasChanges(params string[] props)
            {
                foreach (var changedProp in _changedProperties)
                {
                    foreach (var prop in props)
                    {
                        if (changedProp.ToUpper().Equals(prop.ToUpper()))
                            return true;
                    }
                }
                return false;
            }

            public void AddProperty(string property)
            {
                _changedProperties.Add(property);
            }
        }

        /// <summary>
        /// Holds a document, a line segment row id and the property name and previous value pairs
        /// recorded for that segment.
        /// </summary>
        private class LineSegmentInfo
        {
            #region Public Properties

            public Document Doc { get; set; }

            public int LineSegmentRowId { get; set; }

            public List<KeyValuePair<string, string>> ModifiedProperties { get; private set; }

            #endregion

            #region Constructors

            public LineSegmentInfo()
            {
                ModifiedProperties = new List<KeyValuePair<string, string>>();
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Keeps at most one entry per property name, compared case-sensitively. A matching
            /// entry is removed and the new pair is appended, so Add("Spec", "A") then Add("Spec",
            /// "B") leaves the single entry ("Spec", "B") at the end. The loop breaks right after
            /// Remove because continuing a foreach over a modified List throws
            /// InvalidOperationException.
            /// </summary>
            public void AddModifiedProperty(string property, string previousValue)
            {
                foreach (var modifiedProperty in ModifiedProperties)
                {
                    if (modifiedProperty.Key.Equals(property))
                    {
                        ModifiedProperties.Remove(modifiedProperty);
                        break;
                    }
                }
                ModifiedProperties.Add(new KeyValuePair<string, string>(property, previousValue));
            }

            #endregion
        }

        /// <summary>
        /// Ties a SubPart to its row id and connector object id; the fields are set directly by the
        /// code that creates it.
        /// </summary>
        private class SubPartInfo
        {
            #region Public Members

            public SubPart SubPart;
            public int SubPartRowId;
            public ObjectId ConnectorObjectId;

            #endregion
        }

        /// <summary>
        /// Groups a connector object id with a spec name and a nominal diameter. The constructor
        /// sets nothing, so callers fill the fields.
        /// </summary>
        private class ConnectorInfo
        {
            #region Public Members

            public ObjectId ConnectorObjId;
            public string SpecName;
            public NominalDiameter Nd;

            #endregion

            #region Constructors

            public ConnectorInfo()
            { }

            #endregion
        }

        /// <summary>
        /// A pair of row ids that cannot change after construction.
        /// </summary>
        private class RelationshipEventInfo
        {
            #region Public Private Readonly Members

            public readonly int RowId1;
            public readonly int RowId2;

            #endregion

            public RelationshipEventInfo(int rowId1, int rowId2)
            {
                RowId1 = rowId1;
                RowId2 = rowId2;
            }
        }

        /// <summary>
        /// Bundles a set of line ids with a property name and its new and previous values.
        /// </summary>
        private class MergedLinesInfo
        {
            #region Public Properties

            public ObjectIdCollection Lines { get; set; }

            public string PropertyName { get; set; }

            public string PropertyValue { get; set; }

            public string PreviousPropertyValue { get; set; }

            #endregion

            #region Constructors

            public MergedLinesInfo(ObjectIdCollection lines, string propertyName, string propertyValue, string previousPropertyValue)
            {
                Lines = lines;
                PropertyName = propertyName;
                PropertyValue = propertyValue;
                PreviousPropertyValue = previousPropertyValue;
            }

            #endregion
        }

        /// <summary>
        /// Member values are set explicitly, so code that stores or casts them as integers keeps
        /// the same meaning if members are reordered.
        /// </summary>
        public enum ImageType
        {
            DimImage = 0,
            Image_200 = 1,
            Image_32 = 2,
            Image_64 = 3,
            Unknown = 4
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clears user notifications, then unsubscribes the Completed handler before dropping the
        /// reference. After that the old flow can no longer call OnStoredAttributeFlow_Completed on
        /// this instance.
        /// </summary>
        private void CleanUpStoredAttributeFlow()
        {
            CleanUpUserNotifications();

            if (_storedAttributeFlow != null)
            {
                _storedAttributeFlow.Completed -= OnStoredAttributeFlow_Completed;
                _storedAttributeFlow = null;
            }
        }

        /// <summary>
        /// Clears the six event caches in place rather than replacing them, so all of them must
        /// already be non-null when this runs.
        /// </summary>
        private void CleanUpCachedEvents()
        {
            _modifiedLines.Clear();
            _newInlineAssetsObjects.Clear();
            _nozzleObjects.Clear();
            _modifiedPObjects.Clear();
            _modifiedNPObjects.Clear();
            _newPlsObjects.Clear();
        }

        /// <summary>
        /// Each cached table is disposed in its own try, so one failing Dispose does not stop the
        /// rest. If the cache itself is null, the outer catch absorbs the exception and nothing is
        /// cleared.
        /// </summary>
        private void CleanUpCatalogCache()
        {
            try
            {
                foreach (var table in _catalogDataCache.Values) 
                {
                    try
                    {
                        table.Dispose();
                    }
                    catch
                    {
                        // Ignore errors during cleanup
                    }
                }
                _catalogDataCache.Clear();
            }
            catch (Exception)
            {
                // Ignore cleanup errors
            }
        }

        /// <summary>
        /// Same pattern as the catalog cache: each image is disposed separately with errors
        /// ignored, then the dictionary is emptied.
        /// </summary>
        private void CleanUpPartImageCache()
        {
            try
            {
                foreach (var image in _partImageCache.Values)
                {
                    try
                    {
                        image.Dispose();
                    }
                    catch
                    {
                        // Ignore errors during cleanup
                    }
                }
                _partImageCache.Clear();
            }
            catch (Exception)
            {
                // Ignore cleanup errors
            }
        }

        /// <summary>
        /// Cleans up the attribute flow first and only then processes the events cached while it
        /// ran.
        /// </summary>
        private void HandleAttributeFlowCompleted()
        {
            CleanUpAttributeFlow();
            HandleCachedEvents();
        }

        private void OnAttributeFlow_Completed(object sender, EventArgs e)
        {
            HandleAttributeFlowCompleted();
        }
        #endregion

        #region Protected Members

        /// <summary>
        /// The flag properties only wrap their backing fields; the list properties below create
        /// their list on first get, so callers never receive null.
        /// </summary>
        internal bool NotifiedAboutNPOOwnerPortNumberEmpty
        {
            set { _notifiedAboutNPOOwnerPortNumberEmpty = value; }
            get { return _notifiedAboutNPOOwnerPortNumberEmpty; }
        }

        internal bool NotifiedAboutMissingPortEndTypeProperty
        {
            set { _notifiedAboutMissingPortEndTypeProperty = value; }
            get { return _notifiedAboutMissingPortEndTypeProperty; }
        }

        internal bool NotifiedAboutMissingPortSizeProperty
        {
            set { _notifiedAboutMissingPortSizeProperty = value; }
            get { return _notifiedAboutMissingPortSizeProperty; }
        }

        internal List<string> NotifiedClassesWithMissingNPOOwnerPortNumber
        {
            get
            {
                if (_notifiedClassesWithMissingNPOOwnerPortNumber == null)
                {
                    _notifiedClassesWithMissingNPOOwnerPortNumber = new List<string>();
                }
                return _notifiedClassesWithMissingNPOOwnerPortNumber;
            }
        }

        internal List<string> NotifiedClassesWithMissingNPOOwnerPortNumberInACP
        {
            get
            {
                if (_notifiedClassesWithMissingNPOOwnerPortNumberInACP == null)
                {
                    _notifiedClassesWithMissingNPOOwnerPortNumberInACP = new List<string>();
                }
                return _notifiedClassesWithMissingNPOOwnerPortNumberInACP;
            }
        }

        internal List<string> NotifiedMissingNPOClasses
        {
            get
            {
                if (_notifiedMissingNPOClasses == null)
                {
                    _notifiedMissingNPOClasses = new List<string>();
                }
                return _notifiedMissingNPOClasses;
            }
        }

        internal List<string> NotifiedMissingNPOClassesInACP
        {
            get
            {
                if (_notifiedMissingNPOClassesInACP == null)
                {
                    _notifiedMissingNPOClassesInACP = new List<string>();
                }
                return _notifiedMissingNPOClassesInACP;
            }
        }

        /// <summary>
        /// The key joins both class names with " # ", so ("Pipe", "Valve") gives "Pipe # Valve".
        /// Order matters: ("Valve", "Pipe") is a different key. Before anything is added, the
        /// result is false and no list is created.
        /// </summary>
        internal bool IsMissingRelationshipTypeNotified(string class1, string class2)
        {
            if (_notifiedMissingRelationshipTypeBetweenClasses == null)
                return false;

            var s = string.Format("{0} # {1}", class1, class2);
            return _notifiedMissingRelationshipTypeBetweenClasses.Contains(s);
        }

        /// <summary>
        /// Creates the list on first use and adds the key only when it is absent, so each ordered
        /// class pair is stored once.
        /// </summary>
        internal void AddMissingRelationshipTypeNotified(string class1, string class2)
        {
            var s = string.Format("{0} # {1}", class1, class2);

            if (_notifiedMissingRelationshipTypeBetweenClasses == null)
            {
                _notifiedMissingRelationshipTypeBetweenClasses = new List<string>();
            }

            if (!_notifiedMissingRelationshipTypeBetweenClasses.Contains(s))
            {
                _notifiedMissingRelationshipTypeBetweenClasses.Add(s);
            }
        }

        /// <summary>
        /// Checks in this order: the name ends with "AutoPipe", the upper-cased name contains
        /// "AUTOPIPE", the name ends with DefaultFlangeSymbol when one is set, or the name equals
        /// any configured AutopipeSymbolName. All comparisons ignore case. A null symbolName throws
        /// NullReferenceException, which is logged and rethrown.
        /// </summary>
        internal bool IsAutopipeFlange(string symbolName)
        {
            try
            {
                if (symbolName.EndsWith("AutoPipe", StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }

                if (symbolName.ToUpper().Contains("AUTOPIPE"))
                {
                    return true;
                }
               
                //if it is the default symbol name
                if (!string.IsNullOrWhiteSpace(DefaultFlangeSymbol)) 
                {
                    if (symbolName.EndsWith(DefaultFlangeSymbol, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }

                if (_specDrivenLinkConfig.OpposingFlangesSettings.OppositeFlanges != null)
                {
                    foreach (var item in _specDrivenLinkConfig.OpposingFlangesSettings.OppositeFlanges)
                    {
                        if (item.AutopipeSymbolName.Equals(symbolName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                
                return false;
            }
            catch (Exception e)
            {
                // Logs and rethrows with a bare throw, which keeps the original stack trace; most
                // methods below follow the same pattern.
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// An invalid id gives false without a data-links lookup. Otherwise RowId is cast to int
        /// and checked by the row id overload.
        /// </summary>
        internal bool IsAutopipeFlange(PlantObjectId plantObjId)
        {
            try
            {
                if (plantObjId.IsValid)
                {
                    return IsAutopipeFlange((int)plantObjId.RowId);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// IsObjectOfType returns the symbol name through its out parameter when the row belongs to
        /// the configured flange class. Rows of any other class give false without a name check.
        /// </summary>
        internal bool IsAutopipeFlange(int rowId)
        {
            try
            {
                string symbolName;
                if (PidDataLinksMng.IsObjectOfType(rowId, _specDrivenLinkConfig.OpposingFlangesSettings.FlangesClassName, out symbolName))
                {
                    return IsAutopipeFlange(symbolName);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Unlike the row id overload, this reads the symbol name from the drawing asset through
        /// ProjectUtils. A row outside the flange class, an invalid ObjectId or a blank name each
        /// give false.
        /// </summary>
        internal bool IsAutopipeFlange(Document doc, int rowId)
        {
            try
            {
                if (!PidDataLinksMng.IsObjectOfType(rowId, _specDrivenLinkConfig.OpposingFlangesSettings.FlangesClassName))
                {
                    return false;
                }

                ObjectId objId = PidDataLinksMng.RowIdToObjectId(rowId);
                if (!objId.IsValid)
                {
                    return false;
                }

                string SymbolName = ProjectUtils.GetAssetSymbolName(doc, objId);
                if (string.IsNullOrWhiteSpace(SymbolName)) {
                    return false;
                }

                return IsAutopipeFlange(SymbolName);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Starts from the drawing object, converts it to a row id only for the class check, and
        /// reads the symbol name from the document.
        /// </summary>
        internal bool IsAutopipeFlange(Document doc, ObjectId objId)
        {
            try
            {
                int rowId = PidDataLinksMng.ObjectIdToRowId(objId);
                if (!PidDataLinksMng.IsObjectOfType(rowId, _specDrivenLinkConfig.OpposingFlangesSettings.FlangesClassName))
                {
                    return false;
                }

                string SymbolName = ProjectUtils.GetAssetSymbolName(doc, objId);
                if (string.IsNullOrWhiteSpace(SymbolName))
                {
                    return false;
                }

                return IsAutopipeFlange(SymbolName);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Reads the symbol name inside the caller's transaction, so it can be used while that
        /// transaction is open; the caller remains responsible for committing or disposing it.
        /// </summary>
        internal bool IsAutopipeFlange(Transaction tr, ObjectId objId)
        {
            try
            {
                int rowId = PidDataLinksMng.ObjectIdToRowId(objId);
                if (!PidDataLinksMng.IsObjectOfType(rowId, _specDrivenLinkConfig.OpposingFlangesSettings.FlangesClassName))
                {
                    return false;
                }

                string SymbolName = ProjectUtils.GetAssetSymbolName(tr, objId);
                if (string.IsNullOrWhiteSpace(SymbolName))
                {
                    return false;
                }

                return IsAutopipeFlange(SymbolName);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Returns quietly when the project manager or its configs are missing. Otherwise it sets
        /// OnSave so the Run* properties choose the save settings. A drawing id of -1 or a drawing
        /// with no pipe line groups leaves nothing to do.
        /// </summary>
        internal void AutopipeGroup(Document doc, bool onSave = false)
        {
            try
            {
                if (_prjMng == null || _prjMng.ConfigsMng == null)
                {
                    return;
                }

                // Must be set before RunAutopipeBranch and RunAutopipeFlange are read and before
                // the list overload copies it into _autopipeRunOnSave.
                OnSave = onSave;

                if (RunAutopipeBranch || RunAutopipeFlange)
                {
                    int drawingId = _prjMng.PidProjectPartManager.DataLinksManager.GetDrawingId(doc.Database);
                    if (drawingId > -1)
                    {
                        List<int> plgIds = _prjMng.PidProjectPartManager.GetPipeLineGroupsInDrawing(drawingId);
                        if (plgIds != null && plgIds.Count > 0)
                        {
                            AutopipeGroup(doc, plgIds);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
            finally
            {
                // Resets even on exceptions, so later calls default to running both steps; the
                // flange step later reads _autopipeRunOnSave, not this property.
                OnSave = false;
            }
        }

        /// <summary>
        /// A result of -1 from GetLineSegmentPLG means the segment belongs to no group, and nothing
        /// runs.
        /// </summary>
        internal void AutopipeGroup(Document doc, ObjectId segmentObjId, bool isUserInitiated = false)
        {
            try
            {
                int plgId = PidProjectPartMng.GetLineSegmentPLG(segmentObjId);
                if (plgId == -1)
                {
                    return;
                }

                AutopipeGroup(doc, plgId, isUserInitiated);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }
        
        internal void AutopipeGroup(Document doc, int plgId, bool isUserInitiated = false)
        {
            try {

                AutopipeGroup(doc, new List<int>(){plgId}, isUserInitiated);
            }
            catch (Exception e) {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Entry point for every overload. When autopipe is disabled in the opposing flanges
        /// settings it returns; it shows the info dialog only when the user started the run.
        /// </summary>
        internal void AutopipeGroup(Document doc, List<int> plgIds, bool isUserInitiated = false)
        {
            try
            {
                if (!_specDrivenLinkConfig.OpposingFlangesSettings.AutoPipeEnabled)
                {
                    if (isUserInitiated) {
                        string title = PlantToolResources.Resources.PlantToolsResources.Msg_AutopipeNotEnabled_MainInstruction;
                        string contentFlags = PlantToolResources.Resources.PlantToolsResources.Msg_AutopipeNotEnabled_Content0;

                        var contents = string.Join("|", new List<string>() { contentFlags });
                        GenericDialog.ShowInfo(911, title, contents);
                    }

                    return;
                }

                // These fields hold the run's context because the flange step starts later from
                // event handlers (OnBranchSymbolCompleted, BranchSymbolFinalize), which read them
                // instead of parameters.
                this._isUserInitiated = isUserInitiated;
                CurrentActiveDocument = doc;
                _plgIds = plgIds;
                _autopipeRunOnSave = OnSave;

                try
                {
                    //following method (indirectly) determines among others _hasBranchSymbolDefinitions
                    BranchSymbolCompleted -= OnBranchSymbolCompleted;
                    BranchSymbolCompleted += OnBranchSymbolCompleted;
                    AutopipeGroup_BranchSymbol(CurrentActiveDocument, _plgIds, false, true);
                }
                catch (Exception e)
                {
                    Log.Error("[AutopipeGroup]", e);
                    string msg = e.Message;
                    // A DLException with an empty message is reported by its ErrorCode, so the
                    // PSDException still carries readable text.
                    if (string.IsNullOrWhiteSpace(msg) && e is DLException)
                    {
                        Log.Error("[AutopipeGroup]" + ((DLException)e).ErrorCode.ToString());
                        msg = ((DLException)e).ErrorCode.ToString();
                    }
                    throw new PSDException(msg, e, false);
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Acts only when _isFirstBranchCall is false. AutopipeGroup_BranchSymbol resets that flag
        /// to false before raising the event, so an event raised there is handled here too.
        /// </summary>
        private void OnBranchSymbolCompleted(object sender, EventArgs e)
        {
            try
            {
                //this handles only the delayed second call for inserting branch symbols and is not called for other instance calls
                if (!_isFirstBranchCall)
                {
                    //start catalog data assignment for inserted items
                    //proceed with further (second) call for AutopipeGroup_AutoFlange even if no catalog data items were reassigned and started to be assigned 
                    //(e.g. if there were customized data for those)
                    if (_branchSymbolIdsForDataUpdate != null && _branchSymbolIdsForDataUpdate.Count > 0)
                    {
                        // Starts catalog data assignment for the symbols just inserted; its
                        // completion handler takes over the chain toward the flange step.
                        _branchSymbolCatalogDataAssigner = new CatalogDataAssigner(CurrentActiveDocument, PidDataLinksMng, this, false, _branchSymbolIdsForDataUpdate);
                        _branchSymbolCatalogDataAssigner.Completed += OnCatalogDataAssigner_BranchSymbolCompleted;
                        bool isAnyObjAvailableForAssignment, isPanelRetracted;
                        _branchSymbolCatalogDataAssigner.Start(out isAnyObjAvailableForAssignment, out isPanelRetracted);
                        // When nothing can be assigned, raising Completed by hand still fires
                        // OnCatalogDataAssigner_BranchSymbolCompleted, so the chain does not stop
                        // here.
                        if (!isAnyObjAvailableForAssignment)
                        {
                            _branchSymbolCatalogDataAssigner.RaiseCompleted();
                        }
                    }
                    else
                    {
                        BranchSymbolFinalize();
                    }

                    // Drops only this class's reference; the assigner was already given the list.
                    _branchSymbolIdsForDataUpdate = null;
                    ProjectUtils.RestoreView(CurrentActiveDocument);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Hands over from the branch step to the flange step, using the document, groups and user
        /// flag stored by AutopipeGroup.
        /// </summary>
        private void BranchSymbolFinalize()
        {
            try
            {
                ProjectUtils.RestoreView(CurrentActiveDocument);
                AutopipeGroup_AutoFlange(CurrentActiveDocument, _plgIds, _isUserInitiated);
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// On a save run the choice comes from the setting captured in _autopipeRunOnSave, because
        /// OnSave has already been reset by then. Flange handling also needs PIDSymbolColumn;
        /// without it the method goes straight to HandleSpecFlowCompleted, the same as when flange
        /// handling is off.
        /// </summary>
        internal void AutopipeGroup_AutoFlange(Document doc, List<int> plgIds, bool isUserInitiated)
        {
            try
            {
                bool runAutopipeFlange = _autopipeRunOnSave ? Settings.Autopipe.RunAutopipeFlangeOnDwgSave : RunAutopipeFlange;
                if (runAutopipeFlange && !string.IsNullOrWhiteSpace(_specDrivenLinkConfig.OpposingFlangesSettings.PIDSymbolColumn))
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(_specDrivenLinkConfig.OpposingFlangesSettings.PIDSymbolColumn))
                        {
                            throw new PSDException(PlantToolResources.Resources.PlantToolsResources.Msg_PIDSymbolPropertyNotSpecified, false);
                        }

                        // One list collects objects from all groups, so a single spec flow covers
                        // every group in the run.
                        List<SpecFlowObjectData> antiClockWiseList = new List<SpecFlowObjectData>();
                        foreach (var plgId in plgIds)
                        {
                            AutopipeGroup_AutoFlange_Update(doc, plgId, antiClockWiseList);
                        }

                        // With an empty list no spec flow is started here.
                        if (antiClockWiseList.Count > 0)
                        {
                            StartSpecFlow(doc, antiClockWiseList, isUserInitiated);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("[AutopipeGroup_AutoFlange]", e);
                        string msg = e.Message;
                        if (string.IsNullOrWhiteSpace(msg) && e is DLException)
                        {
                            Log.Error("[AutopipeGroup_AutoFlange]" + ((DLException)e).ErrorCode.ToString());
                            msg = ((DLException)e).ErrorCode.ToString();
                        }
                        throw new PSDException(msg, e, false);
                    }
                }
                else
                {
                    HandleSpecFlowCompleted();
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Runs the branch symbol scan per group when RunAutopipeBranch allows it. If it does not,
        /// the flag is reset and completion is raised at once, so the handler chain still reaches
        /// the flange step.
        /// </summary>
        internal void AutopipeGroup_BranchSymbol(Document doc, List<int> plgIds, bool isUserInitiated, bool isFirstCall = false)
        {
            try
            {
                if (RunAutopipeBranch)
                {
                    try
                    {
                        try
                        {
                            _isFirstBranchCall = isFirstCall;
                            foreach (var plgId in plgIds)
                            {
                                // A fresh list per group means the pair-key check in
                                // AutopipeGroup_BranchSymbol_Update only skips pairs already seen
                                // within the same group.
                                _checkedBranchSymbolLines = new List<string>();
                                AutopipeGroup_BranchSymbol_Update(doc, plgId);
                                _checkedBranchSymbolLines = null;
                            }
                        }
                        catch (Exception e)
                        {
                            Log.Error("1 ... " + e.Message, e);
                            string msg = e.Message;
                            if (string.IsNullOrWhiteSpace(msg) && e is DLException)
                            {
                                Log.Error("[AutopipeGroup_BranchSymbol]" + ((DLException)e).ErrorCode.ToString());
                                msg = ((DLException)e).ErrorCode.ToString();
                            }
                            throw new PSDException(msg, e, false);
                        }
                    }
                    finally
                    {
                        // The finally block runs even when the scan throws. Queued lines are
                        // handled and completion may be raised before the wrapped exception
                        // propagates.
                        bool hasLinesToUpdate = _linesToUpdateBranchSymbolDefinitions != null && _linesToUpdateBranchSymbolDefinitions.Count > 0;
                        if (hasLinesToUpdate)
                        {
                            HandleBranchSymbol();
                        }
                        _isFirstBranchCall = false;
                        // Completion is raised here only when no lines were queued or no branch
                        // symbol definitions exist; otherwise this method does not raise it.
                        if (!hasLinesToUpdate || !_hasBranchSymbolDefinitions)
                        {
                            RaiseBranchSymbolCompleted();
                        }
                    }
                }
                else
                {
                    _isFirstBranchCall = false;
                    RaiseBranchSymbolCompleted();
                }
            }
            catch (Exception e)
            {
                Log.Error("2 ... " + e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Adds every group object that is not an autopipe flange to the list as a placed object.
        /// It also tracks the largest port count among them, so names are generated for every
        /// attachment index any object can use.
        /// </summary>
        internal void AutopipeGroup_AutoFlange_Update(Document doc, int plgId, List<SpecFlowObjectData> list)
        {
            try
            {
                List<int> plgObjects = PidProjectPartMng.GetAllPLGObjects(plgId, true, _specDrivenLinkConfig);
                if (plgObjects != null && plgObjects.Count > 0)
                {
                    int maxPortCount = 0;
                    foreach (var rowId in plgObjects)
                    {
                        if (!IsAutopipeFlange(doc, rowId))
                        {
                            try
                            {
                                // A failure to read the port count is ignored; the object is still
                                // added, only without affecting the maximum.
                                int portCount = ProjectUtils.GetAssetPortCount(doc, PidDataLinksMng.RowIdToObjectId(rowId));
                                if (portCount > maxPortCount)
                                {
                                    maxPortCount = portCount;
                                }
                            }
                            catch (Exception)
                            {
                            }

                            var objectData = new SpecFlowObjectData(new PlantObjectId(rowId, PlantObjectType.Placed), false, false, true);
                            list.Add(objectData);
                        }
                    }

                    // For example, objects with 2 and 4 ports give maxPortCount 4, so end type and
                    // size names are generated for attachment indices 0 to 3.
                    if (maxPortCount > 0)
                    {
                        for (int i = 0; i < maxPortCount; i++)
                        {
                            PortName portName = PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(i);
                            GeneratePortEndTypeName(portName);
                            GeneratePortSizeName(portName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// For each linked line of the group, visits each linked related line through
        /// LineLineRelationship. It gets or creates the BranchSymbolLines entry for the pair, sets
        /// its direction flags and records the pair key.
        /// </summary>
        internal void AutopipeGroup_BranchSymbol_Update(Document doc, int plgId)
        {
            try
            {
                PnPRowIdArray lineIds = PidDataLinksMng.GetRelatedRowIds("PipeLineGroupRelationship", "PipeLineGroup", plgId, "PipeLine");
                if (lineIds != null)
                {
                    foreach (int lineId in lineIds)
                    {
                        if (!PidDataLinksMng.HasLinks(lineId))
                            continue;

                        PnPRowIdArray relatedLineIds = PidDataLinksMng.GetRelatedRowIds("LineLineRelationship", "Line1", lineId, "Line2");
                        if (relatedLineIds == null)
                            continue;

                        foreach (int relatedLineId in relatedLineIds)
                        {
                            if (!PidDataLinksMng.HasLinks(relatedLineId))
                                continue;

                            string key = BranchSymbolLines.GetKey(lineId, relatedLineId);
                            // Relies on the caller having created _checkedBranchSymbolLines;
                            // AutopipeGroup_BranchSymbol does so for each group before calling.
                            if (_checkedBranchSymbolLines.Contains(key))
                                continue;

                            BranchSymbolLines branchSymbolLines = GetBranchSymbolLinesClass(lineId, relatedLineId, true);

                            PnPRowIdArray startLineIds = PidDataLinksMng.GetRelatedRowIds("LineStartLine", "Line2", lineId, "Line1");
                            // IsDirectionFrom is true when the related line is a Line1 of a
                            // LineStartLine relationship in which this line is Line2; a null
                            // result counts as false.
                            branchSymbolLines.IsDirectionFrom = startLineIds != null && startLineIds.Contains(relatedLineId);

                            PnPRowIdArray endLineIds = PidDataLinksMng.GetRelatedRowIds("LineEndLine", "Line2", lineId, "Line1");
                            // Same test as above through LineEndLine, setting IsDirectionTo.
                            branchSymbolLines.IsDirectionTo = endLineIds != null && endLineIds.Contains(relatedLineId);

                            if (_checkedBranchSymbolLines == null)
                            {
                                _checkedBranchSymbolLines = new List<string>();
                            }
                            _checkedBranchSymbolLines.Add(branchSymbolLines.Key);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        /// <summary>
        /// Maps a flange symbol name to its configured autopipe counterpart. Both names are
        /// upper-cased, so an entry with SymbolName "Flange" matches "FLANGE". The first match
        /// wins, and null comes back when there is no list or no match.
        /// </summary>
        internal string GetAutopipeFlange(string flangeSymbolName)
        {
            try
            {
                var oppositeFlanges = _specDrivenLinkConfig.OpposingFlangesSettings.OppositeFlanges;
                if (oppositeFlanges != null)
                {
                    foreach (var item in oppositeFlanges)
                    {
                        string upperSymbolName = flangeSymbolName.ToUpper();
                        if (item.SymbolName.ToUpper().Equals(upperSymbolName))
                        {
                            return item.AutopipeSymbolName;
                        }
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                throw;
            }
        }

        #endregion

        private static List<BranchSymbolPlacer> _failedBranchSymbolInserts = null;

        /// <summary>
        /// Snapshot of OnSave taken by AutopipeGroup, read by the flange step after OnSave has been
        /// reset.
        /// </summary>
        private bool _autopipeRunOnSave = false;

        #region Public Methods
        public bool IsUserInitiated
        {
            get { return _isUserInitiated; }
            set { _isUserInitiated = value; }
        }

        /// <summary>
        /// When no document is set, the first get caches MdiActiveDocument. The cached document
        /// stays even if the active document changes, until it is set again; setting null makes the
        /// next get fetch it anew.
        /// </summary>
        public Document CurrentActiveDocument
        {
            get
            {
                if (_currentActiveDocument == null)
                {
                    _currentActiveDocument = Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                }
                return _currentActiveDocument;
            }
            set
            {
                _currentActiveDocument = value;
            }
        }

        public bool OnSave
        {
            get { return _onSave;}
            set { _onSave = value; }
        }

        /// <summary>
        /// Reads Manager.Instance on every access, so it always reflects the manager's current
        /// settings object.
        /// </summary>
        public PSDSharedSettings Settings
        {
            get { return Manager.Instance.Settings; }
        }

        /// <summary>
        /// Always true outside a save; during a save it follows the RunAutopipeBranchOnDwgSave
        /// setting.
        /// </summary>
        public bool RunAutopipeBranch
        {
            get
            {
                if (!OnSave)
                    return true;

                return Settings.Autopipe.RunAutopipeBranchOnDwgSave;
            }
        }

        /// <summary>
        /// Same rule as RunAutopipeBranch, using RunAutopipeFlangeOnDwgSave.
        /// </summary>
        public bool RunAutopipeFlange
        {
            get
            {
                if (!OnSave)
                    return true;

                return Settings.Autopipe.RunAutopipeFlangeOnDwgSave;
            }
        }
        #endregion

        private static List<Document> _docsWithConnectedEventsList = null;

        static private List<string> _shownError = new List<string>();
        static private bool? _hasPSDDefaultImagePath = null;
        private static PnP3dACPAdapter _pnp3dACPAdapter = null;

        /// <summary>
        /// Starts as null; the private setter means only this class can assign it.
        /// </summary>
        public static SpecDrivenClassLink Instance { get; private set; } = null;
    }
}
