/*
 * Connects one configured spec-driven piping class link to the P&ID project database and answers
 * catalog and port queries for it. The constructor checks the data source file and adds any mapped
 * new class properties to each selected class table. It then subscribes handlers to the class,
 * PipeLines, Nozzles and port-filter tables, the ACP database, schema changes, the document
 * manager, the data link manager and each open P&ID document's command events. It records either
 * success or the caught exception in LinkStatus instead of throwing, and calls Dispose on failure.
 * Many fields hold state that those handlers share, such as the active flows and placers that the
 * IsBusy properties combine. GetCatalogPropertyValue reads one column from a spec file's
 * EngineeringItems table using the object's key properties, and UpdatePIDMatching opens the P&ID
 * drawing matched to a selected 3D object before handing off to pipe or placed-part processing.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using FenroNor.AcPlant.Extensions;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.ExternalData;
using FenroNor.DevExpressUtils;
using FenroNor.PlantProjectCollaboration;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig;
using FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantSpecDriven.Controls;
using FenroNor.PlantSpecDriven.Utils;
using FenroNor.PlantSpecDrivenCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.P3dProjectParts;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Matrix3d = Autodesk.AutoCAD.Geometry.Matrix3d;
using Vector2d = Autodesk.AutoCAD.Geometry.Vector2d;
using Vector3d = Autodesk.AutoCAD.Geometry.Vector3d;
using FenroNor.PlantToolsCommon.Extensions;
using DevExpress.XtraSplashScreen;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using Autodesk.AutoCAD.ApplicationServices;
using PlantObjectId = FenroNor.ElriTor.PlantObjectId;
using ExternalDataSource = FenroNor.ElriTor.ExternalData.ExternalDataSource;
using Document = Autodesk.AutoCAD.ApplicationServices.Document;
using Exception = System.Exception;
using DataTable = System.Data.DataTable;
using FenroNor.PlantProjectConfig.Exceptions;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>
    /// The SpecDrivenClassLink class will implement the SpecDriven link plugin.
    /// It must derive from ISpecLink interface in order to implement the link.
    /// The link functionality is about managing piping classes.
    /// It will be able to populate/update the piping classes and part catalog
    /// information in the current project.
    /// 
    /// One instance of SpecDrivenClassLink will get created for each configured
    /// SpecDriven piping class link.
    /// </summary>
    internal partial class SpecDrivenClassLink : ISpecLink
    {
        /// <summary>
        /// Imperial flange tolerance; the same value is passed for both the vector and the point
        /// part of the AutoCAD Tolerance.
        /// </summary>
        private const double _flangeImperialToleranceValue = 0.1;
        private readonly Autodesk.AutoCAD.Geometry.Tolerance _flangeImperialTolerance = new Autodesk.AutoCAD.Geometry.Tolerance(_flangeImperialToleranceValue, _flangeImperialToleranceValue);
        /// <summary>
        /// Metric flange tolerance, built the same way as the imperial one but with a larger value.
        /// </summary>
        private const double _flangeMetricToleranceValue = 3;
        private readonly Autodesk.AutoCAD.Geometry.Tolerance _flangeMetricTolerance = new Autodesk.AutoCAD.Geometry.Tolerance(_flangeMetricToleranceValue, _flangeMetricToleranceValue);
        private const double ToleranceValue = 0.1;
        /// <summary>
        /// General tolerance, again using one value for both its vector and point parts.
        /// </summary>
        private readonly Autodesk.AutoCAD.Geometry.Tolerance _tolerance = new Autodesk.AutoCAD.Geometry.Tolerance(ToleranceValue, ToleranceValue);
        private SpecDrivenLinkConfiguration _specDrivenLinkConfig;
        private readonly ConfigHandler _configHandler;
        /// <summary>
        /// Set to Success at the very end of the constructor, or given the caught exception in its
        /// error path; exposed through LinkStatus.
        /// </summary>
        private readonly ConfigurationStatus _status = new ConfigurationStatus();
        private readonly ProjectManager _prjMng;
        private bool _isDisposed = false;
        private readonly string _specsFolderPath;
        /// <summary>
        /// Resolved through LogHelper on every access rather than cached in a field.
        /// </summary>
        private static log4net.ILog Log => LogHelper.Log();
        private PnPTable _pnpTable;
        private readonly List<int> _newPlsObjects = new List<int>(); // list of pls row id's that have been added in this session
        /// <summary>
        /// Keyed by spec name with a validation result per spec; it is internal so other code in
        /// the assembly can read and reset it.
        /// </summary>
        internal Dictionary<string, bool> _validatedSpecs = new Dictionary<string, bool>();
        /// <summary>
        /// This and the other Connected flags below record which subscriptions the constructor
        /// actually made, so teardown can tell what was attached before a failure.
        /// </summary>
        private bool _pnpTableEventConnected = false;
        private PnPTable _nozzlesPnPTable;
        private PnPTable _plsTable;
        private readonly List<string> _portFilterClassColumns = new List<string>(); // list of class columns used as filters for spec creation
        private readonly List<PnPTable> _portColumnsClasses = new List<PnPTable>(); // list of all classes and children which contains the port classes with the filter columns
        private bool _dbSchemaChangedEventConnected = false;
        private bool _documentCreatedEventConnected = false;
        private bool _acpDbConnected = false;
        private bool _pidDlmEventConnected = false;
        private PlantObjectId _currentlySettingObjectProperties;
        private SpecFlow _specFlow = null;

        private AttributeFlow _storedAttributeFlow = null;
        private bool _isExecutingTask = false;
        private bool _openActivateDwgForAttributeFlow = false;
        private readonly List<PlantObjectId> _modifiedNPObjects = new List<PlantObjectId>();
        private readonly List<ChangedObject> _modifiedPObjects = new List<ChangedObject>();
        private readonly List<int> _objectsToUpdateAttributeFlowPortProperties = new List<int>();
        private readonly List<RelationshipEventInfo> _cachedDlmEventInfoList = new List<RelationshipEventInfo>();
        private readonly List<LineSegmentInfo> _modifiedLines = new List<LineSegmentInfo>();
        private readonly List<int> _newInlineAssetsObjects = new List<int>();
        private readonly List<int> _nozzleObjects = new List<int>();
        public bool MustBeCtrlActivation = true;
        private readonly List<MergedLinesInfo> _linesToUpdateAfterSegmentBreakerDeletion = new List<MergedLinesInfo>();
        private bool _isQsaveInProgress = false;

        private const string _portSplitterType = "portType";
        private const string _portSplitterNumber = "portNo";
        /// <summary>
        /// Splits a port name into a leading part that starts with a non-digit and the rest
        /// starting at the first digit; the lazy match ends the type at the earliest digit. For
        /// example "S12" gives portType "S" and portNo "12", "S1A2" gives "S" and "1A2", and a name
        /// with no digit does not match.
        /// </summary>
        private Regex _portSplitter = new Regex(@"^(?<portType>\D.*?)(?<portNo>\d.*)$");
        /// <summary>
        /// Matches exactly one non-digit followed only by digits, capturing the digits; Multiline
        /// makes ^ and $ apply per line and ExplicitCapture keeps only the named group. "S12"
        /// yields portNo "12", "S" yields an empty portNo, and "SS1" does not match.
        /// </summary>
        private Regex _getPortNumber = new Regex(@"^\D(?<portNo>\d*)$", RegexOptions.Multiline | RegexOptions.ExplicitCapture);
        private const string DynamicPortAbbreviation = "D";
        private Dictionary<string, BranchSymbolLines> _linesToUpdateBranchSymbolDefinitions;
        private bool _hasBranchSymbolDefinitions = true;
        /// <summary>
        /// Starts from the default P&amp;ID object tolerance.
        /// </summary>
        private Tolerance _branchSymbolTolerance = PnIdObjectUtils.DefaultTolerance;
        private List<BranchSymbolPlacer> _branchSymbolPlacerList;
        private BranchSymbolPlacer _currentBranchSymbolPlacerData;
        private BranchSymbolObjectPlacer _currentBranchSymbolPlacer;
        private List<KeyValuePair<PlantObjectId, bool>> _branchSymbolIdsForDataUpdate;
        private List<ObjectId> _updatePortPropertiesForObject;
        private Dictionary<ObjectId, Point3d> _insertionPointForObject;
        private Dictionary<ObjectId, double> _zoomLengthForObject;
        private List<ObjectId> _updateSize2AndSize3AndSpecForObject;

        private CatalogDataAssigner _branchSymbolCatalogDataAssigner;

        // do not cache the image of the P3D objects as we can have different project setup with only
        // one different spec with one different fitting from same field with the same specfolder path!    
        private readonly Dictionary<string, DataTable> _catalogDataCache = new Dictionary<string, DataTable>();
        /// <summary>
        /// Part images are cached by string key for the lifetime of this link instance.
        /// </summary>
        private readonly Dictionary<string, Image> _partImageCache = new Dictionary<string, Image>();

        private IPartPlacer _currentPartPlacer;
        private IPipePlacer _currentPipePlacer;
        private AttributeFlow _currentAttributeFlow;
        private bool _notifiedAboutNPOOwnerPortNumberEmpty = false;
        private bool _notifiedAboutMissingPortEndTypeProperty = false;
        private bool _notifiedAboutMissingPortSizeProperty = false;
        private List<string> _notifiedClassesWithMissingNPOOwnerPortNumber;
        private List<string> _notifiedClassesWithMissingNPOOwnerPortNumberInACP;
        private List<string> _notifiedMissingNPOClasses;
        private List<string> _notifiedMissingNPOClassesInACP;
        private List<string> _notifiedMissingRelationshipTypeBetweenClasses;
        private bool _onSave;
        private Document _currentActiveDocument;
        private readonly List<Document> _createdAndNotActivatedDocuments = new List<Document>();
        private List<int> _plgIds;
        private bool _isUserInitiated;
        private List<string> _checkedBranchSymbolLines = null;
        internal bool _isFirstBranchCall;

        /// <summary>
        /// True while a spec flow, an attribute flow (current, stored or running a task) or a part
        /// or pipe placer is active; unlike IsBusy it ignores the branch symbol placer.
        /// </summary>
        public bool IsBusyNotBranch
        {
            get { return _specFlow != null || HasBusyAttributeFlow || HasBusyPlacer; }
        }

        public bool IsBusy
        {
            // Adds an active branch symbol placer to the IsBusyNotBranch conditions.
            get { return IsBusyNotBranch || _currentBranchSymbolPlacer != null; }
        }

        private bool HasBusyPlacer
        {
            get { return _currentPartPlacer != null || _currentPipePlacer != null; }
        }

        private bool HasBusyAttributeFlow
        {
            // Counts as busy even with no flow object while _isExecutingTask is set.
            get { return _currentAttributeFlow != null || _storedAttributeFlow != null || _isExecutingTask; }
        }

        /// <summary>
        /// Initializes an instance of the SpecDrivenClassLink class.
        /// </summary>
        /// <param name="configsMng">
        /// The configurations manager.
        /// </param>
        /// <param name="linkHandler">
        /// The link handler object that "owns" the link instance.
        /// </param>
        /// <param name="linkConfig">
        /// The class link configuration.
        /// </param>
        public SpecDrivenClassLink(ConfigsManager configsMng, ConfigHandler linkHandler, SpecDrivenLinkConfiguration linkConfig)
        {
            // Instance is assigned before any step that can throw, so it refers to this object
            // even when construction ends in the error path.
            Instance = this;
            ExternalDataSource dataSource = null;

            try
            {
                _prjMng = configsMng.ProjectManager;
                _configHandler = linkHandler;
                _specDrivenLinkConfig = linkConfig;

                //// Don't create the link if the data source is missing
                if (string.IsNullOrEmpty(linkConfig.DataSourceSettings.DataSourceFileName))
                {
                    // Like every exception raised inside this try block, this is caught below and
                    // stored in LinkStatus.Error; the caller never sees it thrown.
                    throw new ArgumentException(PlantToolsResources.DataSourceFileEmpty);
                }

                // Emptiness is tested on DataSourceFileName, but existence is tested on
                // DataSourceFileNameInternal, the same path later used to open the data source.
                if (!File.Exists(linkConfig.DataSourceSettings.DataSourceFileNameInternal))
                {
                    throw new ArgumentException(string.Format(PlantToolsResources.DataSourceFileInvalid, linkConfig.DataSourceSettings.DataSourceFileNameInternal));
                }

                _specsFolderPath = configsMng.SpecSheetsFolder;
                // Ensures a single trailing backslash; "Specs" becomes "Specs\" while "Specs\" is
                // left unchanged.
                _specsFolderPath += _specsFolderPath.EndsWith("\\", StringComparison.Ordinal) ? string.Empty : "\\";

                //connect to the spec file and get the list of tables and columns
                dataSource = _configHandler.ConfigsManager.GetDataSourceAndRegisterUser
                    (this, linkConfig.DataSourceSettings.DataSourceFileNameInternal, linkConfig.DataSourceSettings.DataSourceType);

                //if validation is successful detect missing classes in spec file in list
                ValidateLinkConfig(PnIdDb, dataSource);

                // Port filter columns are those mapped port columns flagged UseAsFilter. This list
                // is read inside the class loop below.
                foreach (var portColumnInfo in _specDrivenLinkConfig.MappedPortColumns)
                {
                    // No duplicate check is made, so a class column flagged as a filter in several
                    // mappings is added once per flag.
                    foreach (var linkedPortColumn in portColumnInfo.MappedColumns)
                        if (linkedPortColumn.UseAsFilter)
                        {
                            _portFilterClassColumns.Add(linkedPortColumn.ClassColumn);
                        }
                }

                //connect to specific class tables
                foreach (var className in _specDrivenLinkConfig.ClassSelectedSettings.ClassNames)
                {
                    _pnpTable = PnIdDb.Tables[className];
                    //// Create all new columns that will be mapped by the mapped fields settings
                    //// and record the user to the P&ID PnP database in order to avoid errors of unregistered schema change.
                    ColumnDescriptorCollection externalTableColDescriptor =
                         dataSource.GetTableColumns(linkConfig.ExternalTableSettings.ExternalTableName, false);

                    foreach (MappedColumnInfo columnInfo in linkConfig.MappedColumns)
                    {
                        // A column is created only when the class lacks it and the mapping is
                        // flagged as a new property; existing columns are left untouched.
                        if (!_pnpTable.AllColumns.Contains(columnInfo.ClassColumn) && columnInfo.IsNewClassProperty)
                        {
                            var csharpColType = externalTableColDescriptor[columnInfo.ExternalColumn].DataType;

                            //// Can't add a GUID column to an PnP DB table, a string is enough
                            if (csharpColType == typeof(Guid))
                            {
                                csharpColType = typeof(string);
                            }
                            
                            PnPColumn newColumn;

                            try
                            {
                                // PlantParts hangar filter doesn't support size limits < 0
                                newColumn = new PnPColumn(columnInfo.ClassColumn, csharpColType, int.MaxValue);
                            }
                            catch (Exception e)
                            {
                                // An unsupported type is logged, not fatal: the property is
                                // recreated as an unlimited string column.
                                Log.Warn($"[SpecDrivenClassLink]{_specDrivenLinkConfig.Name} - unsupported data type <{csharpColType}> " +
                                    $"of external column <{columnInfo.ExternalColumn}> for new property <{columnInfo.ClassColumn}>, " +
                                    "creating it as string instead", e);

                                newColumn = new PnPColumn(columnInfo.ClassColumn, typeof(string), int.MaxValue);
                            }

                            try
                            {
                                // The order matters: the add is checked first, then performed,
                                // then the schema change is accepted on the database. Any failure
                                // is wrapped in a PSDException and ends the constructor through
                                // the outer catch.
                                _pnpTable.CheckColumnAdd(newColumn);
                                _pnpTable.Columns.Add(newColumn);
                                _pnpTable.Database.AcceptSchemaChanges();
                            }
                            catch (Exception exc)
                            {
                                throw new PSDException(string.Format(PlantToolsResources.FailedToCreateNewProperty,
                                    columnInfo.ClassColumn, _pnpTable.Name), exc, false);
                            }

                            try
                            {
                                _pnpTable.SetColumnAttribute(columnInfo.ClassColumn, "DISPLAYNAME",
                                columnInfo.ClassNewColumnInfo.DisplayName);

                                // Needs to be invers because instead of IsHidden we use Visible which means the opposite
                                string value = (!columnInfo.ClassNewColumnInfo.Visible) ? bool.TrueString : bool.FalseString;
                                // For example, Visible false writes "True" to ISHIDDEN.
                                _pnpTable.SetColumnAttribute(columnInfo.ClassColumn, "ISHIDDEN", value);

                                value = (columnInfo.ClassNewColumnInfo.ReadOnly) ? bool.TrueString : bool.FalseString;
                                // ReadOnly maps directly, unlike Visible.
                                _pnpTable.SetColumnAttribute(columnInfo.ClassColumn, "ISREADONLY", value);
                            }
                            catch (Exception exc)
                            {
                                throw new PSDException(string.Format(PlantToolsResources.FailedToSetAttributesForNewProperty,
                                    columnInfo.ClassColumn, _pnpTable.Name), exc, false);
                            }
                        }
                    }

                    // Add the PnPTable class event handlers
                    _pnpTable.TableNewRow += OnTable_TableNewRow;
                    // Handlers are attached once per selected class, and the flag is set after the
                    // first one.
                    _pnpTable.ColumnChanged += OnTable_ColumnChanged;
                    _pnpTableEventConnected = true;

                    // check class columns for Port Filter availability
                    var classColumns = new List<string>();
                    // Collects the filter columns that the selected class itself does not have;
                    // only these are searched for in its derived classes.
                    if (_portFilterClassColumns.Count > 0)
                    {
                        foreach (var propName in _portFilterClassColumns)
                            if (!_pnpTable.AllColumns.Contains(propName))
                            {
                                classColumns.Add(propName);
                            }
                    }

                    // if at least one filter column doesn't exist, install required events
                    if (classColumns.Count > 0)
                    {
                        // get all derived classes
                        var allClasses = new List<PnPTable>();
                        // Fills allClasses through the ref parameter with the classes derived from
                        // the current class.
                        GetAllDerivedClasses(_pnpTable, ref allClasses);

                        // search all classes that contains the missing columns and install event handlers
                        foreach (var column in classColumns)
                        {
                            // Each derived class that holds a missing filter column is recorded
                            // once, even when it matches several columns or several selected
                            // classes. This keeps the subscription at the loop below to one per
                            // table.
                            foreach (var partClass in allClasses)
                                if (partClass.Columns.Contains(column))
                                {
                                    // install event handler
                                    if (!_portColumnsClasses.Contains(partClass))
                                    {
                                        _portColumnsClasses.Add(partClass);
                                    }
                                }
                        }
                    }
                }

                // PipeLines and Nozzles handlers are attached only when those tables exist in the
                // database; no flag records these subscriptions.
                if (PnIdDb.Tables.Contains("PipeLines"))
                {
                    _plsTable = PnIdDb.Tables["PipeLines"];
                    _plsTable.ColumnChanged += OnPlsTable_ColumnChanged;
                    _plsTable.TableNewRow += OnPlsTable_TableNewRow;
                }

                if (PnIdDb.Tables.Contains("Nozzles"))
                {
                    _nozzlesPnPTable = PnIdDb.Tables["Nozzles"];
                    _nozzlesPnPTable.TableNewRow += OnNozzlesPnPTable_TableNewRow;
                }

                foreach (var table in _portColumnsClasses)
                {
                    table.ColumnChanged += OnPortColumnsTable_ColumnChanged;
                }

                // The ACP database can be absent, in which case no ACP handler is attached and
                // _acpDbConnected stays false.
                var acpDb = PidProjectPartMng.Database.ACPDatabase;
                if (acpDb != null)
                {
                    acpDb.ACPOperation += OnAcpDb_ACPOperation;
                    _acpDbConnected = true;
                }

                PnIdDb.SchemaChanged += OnPnPDb_SchemaChanged;
                _dbSchemaChangedEventConnected = true;

                Application.DocumentManager.DocumentCreated += OnDocumentManager_DocumentCreated;
                Application.DocumentManager.DocumentActivated += OnDocumentManager_DocumentActivated;
                Application.DocumentManager.DocumentToBeDestroyed += OnDocumentManager_DocumentToBeDestroyed;
                _documentCreatedEventConnected = true;

                PidDataLinksMng.DataLinkOperationOccurred += OnPidDlmDataLinkOperationOccurred;
                _pidDlmEventConnected = true;

                // Only already-open documents belonging to the P&ID project part get command
                // handlers. The list is created on first use and prevents subscribing the same
                // document twice.
                foreach (Document doc in Application.DocumentManager)
                {
                    if (ProjectManager.DoesDocumentBelongToPnIdProjectPart(doc))
                    {
                        if (_docsWithConnectedEventsList == null)
                        {
                            _docsWithConnectedEventsList = new List<Document>();
                        }

                        if (!_docsWithConnectedEventsList.Contains(doc))
                        {
                            doc.CommandEnded += OnDocument_CommandEnded;
                            doc.CommandFailed += OnDocument_CommandFailed;
                            doc.CommandCancelled += OnDocument_CommandCancelled;
                            doc.CommandWillStart += OnDocument_CommandWillStart;

                            _docsWithConnectedEventsList.Add(doc);
                        }
                    }
                }

                // Reached only when every step above finished without throwing.
                _status.Status = Status.Success;
            }
            catch (Exception exc)
            {
                // The name is read from the stored link configuration, which is assigned before
                // the first check that can throw.
                Log.Error($"[SpecDrivenClassLink]{_specDrivenLinkConfig.Name}", exc);

                _status.Error = exc;
                // After this call the object still exists, and callers learn of the failure
                // through LinkStatus.Error.
                Dispose(); // un/re-register all events that could've been registered
            }
        }

        /// <summary>
        /// Gets the link status.
        /// </summary>
        public ConfigurationStatus LinkStatus
        {
            get { return _status; }
        }

        /// <summary>
        /// Gets the linked fields settings.
        /// </summary>
        public SpecDrivenLinkConfiguration LinkConfig
        {
            get { return _specDrivenLinkConfig; }
        }

        /// <summary>
        /// Gets the class columns used by the link.
        /// </summary>
        public StringCollection UsedClassColumns
        {
            get
            {
                // Linked spec columns come first, then mapped columns; a name used in both is
                // listed twice because StringCollection keeps duplicates.
                StringCollection colList = new StringCollection();
                foreach (LinkedColumnInfo linkedColInfo in LinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                    colList.Add(linkedColInfo.ClassColumn);

                foreach (MappedColumnInfo mapper in LinkConfig.MappedColumns)
                    colList.Add(mapper.ClassColumn);

                return colList;
            }
        }

        /// <summary>
        /// The link handler property for this instance of SpecDrivenClassLink.
        /// </summary>
        public ConfigHandler LinkHandler
        {
            get { return _configHandler; }
        }

        /// <summary>
        /// Gets the external columns used by the link.
        /// </summary>
        public StringCollection UsedExternalColumns
        {
            get
            {
                // Same order and duplicate behaviour as UsedClassColumns, but for the external
                // side.
                StringCollection colList = new StringCollection();
                foreach (LinkedColumnInfo linkedColInfo in LinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                    colList.Add(linkedColInfo.ExternalColumn);

                foreach (MappedColumnInfo mapper in LinkConfig.MappedColumns)
                    colList.Add(mapper.ExternalColumn);

                return colList;
            }
        }

        /// <summary>
        /// Covers only the linked spec columns, without the mapped columns that UsedExternalColumns
        /// also includes.
        /// </summary>
        public StringCollection LinkedExternalColumns
        {
            get
            {
                StringCollection colList = new StringCollection();
                foreach (LinkedColumnInfo linkedColInfo in LinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                    colList.Add(linkedColInfo.ExternalColumn);

                return colList;
            }
        }

        /// <summary>
        /// Class-side counterpart of LinkedExternalColumns, limited to linked spec columns.
        /// </summary>
        public StringCollection LinkedClassColumns
        {
            get
            {
                StringCollection colList = new StringCollection();

                foreach (LinkedColumnInfo linkedColInfo in LinkConfig.LinkedFieldsSettings.ClassSpecColumns)
                    colList.Add(linkedColInfo.ClassColumn);

                return colList;
            }
        }

        public bool IsDisposed
        {
            get { return _isDisposed; }
        }

        public event EventHandler<ObjectLocationEventArgs> ObjectLocationChanged;

        /// <summary>
        /// Finds the class column mapped to the external SizeRecordId column, compared
        /// case-insensitively through ToUpper; the first match wins and null means none is mapped.
        /// </summary>
        public string SizeRecordIdClassProperty
        {
            get
            {
                foreach (MappedColumnInfo colInfo in _specDrivenLinkConfig.MappedColumns)
                {
                    if (colInfo.ExternalColumn.ToUpper().Equals("SizeRecordId".ToUpper()))
                        return colInfo.ClassColumn;
                }

                return null;
            }
        }

        public string SpecColumnName
        {
            get { return _specDrivenLinkConfig.LinkedFieldsSettings.SpecColumn; }
        }

        /// <summary>
        /// Gets the object's spec name, opens that spec's .pspc file and builds a parameterized
        /// filter from the object's key properties. It then selects the requested column from
        /// EngineeringItems and returns the first cell of the first row. Null is returned, with
        /// propertyDataType left null, when the spec is unknown, the file is missing, no key has a
        /// value or no row matches.
        /// </summary>
        public object GetCatalogPropertyValue(PlantObjectId plantObjectId, string propertyName, out Type propertyDataType)
        {
            propertyDataType = null;

            //get the spec name for the element
            bool found;
            string specName = GetSpecName(plantObjectId, out found);
            if (!found || string.IsNullOrWhiteSpace(specName))
            {
                return null;
            }

            //check that spec exists
            string pspcFileName = Path.Combine(_specsFolderPath, specName + ".pspc");
            if (!File.Exists(pspcFileName))
            {
                return null;
            }

            //connect to the spec file with that name and get the list of catalog classes and columns
            ExternalDataSource dataSource = null;

            dataSource = _configHandler.ConfigsManager.GetDataSourceAndRegisterUser
                (this, pspcFileName, _specDrivenLinkConfig.DataSourceSettings.DataSourceType);

            ColumnDescriptorCollection externalTableColDescriptor =
                 dataSource.GetTableColumns("EngineeringItems", false);

            StringBuilder sb = new StringBuilder();
            bool first = true;
            var parameters = new List<KeyValuePair<string, object>>();

            //Build where statement out of class columns mapped to external columns that are ExternalKeys (Primary keys)
            //edit property that is selected and wanted should be also in keys
            foreach (MappedColumnInfo colInfo in _specDrivenLinkConfig.MappedColumns)
            {
                // Only mappings flagged IsKey filter the query. A key property whose value is null
                // is skipped, so the filter may use fewer keys than configured.
                if (colInfo.IsKey)
                {
                    object value =
                        PidProjectPartMng.GetObjectProperty(plantObjectId, colInfo.ClassColumn);

                    if (value == null)
                    {
                        continue;
                    }

                    ColumnDescriptor cd = externalTableColDescriptor[colInfo.ExternalColumn];
                    if (cd == null)
                    {
                        // Unlike the other failure cases, which return null, a key column absent
                        // from the spec's EngineeringItems table throws.
                        throw new PSDException(string.Format(PlantToolsResources.Msg_ColumnDoesNotExistInSpec,
                            colInfo.ExternalColumn, "EngineeringItems", specName), false);
                    }

                    // For an external column named "Size" this gives "Size=@Size", and its value
                    // is passed as the parameter of the same name. Two keys give "A=@A and B=@B".
                    string whereClauseItem =
                        $"{colInfo.ExternalColumn}=@{colInfo.ExternalColumn}";

                    if (cd.DataType == typeof(Guid))
                    {
                        // GUID columns get a Guid parsed from the value's text, and text that is
                        // not a GUID throws a FormatException from the Guid constructor.
                        parameters.Add(new KeyValuePair<string, object>(colInfo.ExternalColumn, new Guid(value.ToString())));
                    }
                    else
                    {
                        parameters.Add(new KeyValuePair<string, object>(colInfo.ExternalColumn, value));
                    }

                    if (!string.IsNullOrWhiteSpace(whereClauseItem))
                    {
                        if (!first)
                        {
                            sb.Append(" and ");
                        }

                        first = false;

                        sb.Append(whereClauseItem);
                    }
                }
            }

            string whereClause = sb.ToString();

            // Happens when no key mapping exists or every key value was null; querying without a
            // filter would return an arbitrary row.
            if (string.IsNullOrWhiteSpace(whereClause))
            {
                return null;
            }

            // The column name is wrapped in brackets with any "]" doubled, so "a]b" becomes [a]]b]
            // and cannot close the identifier early.
            string selectStatement = $"select [{propertyName?.Replace("]", "]]")}] from EngineeringItems where {whereClause}";

            // The value and column type are read before the using block disposes the table.
            using (DataTable data = dataSource.GetData(selectStatement, parameters))
            {
                if (data != null && data.Rows.Count > 0)
                {
                    propertyDataType = data.Columns[0].DataType;
                    return data.Rows[0][0];
                }
            }

            return null;
        }

        /// <summary>
        /// Requires an active drawing from the piping project part and a selected object that has a
        /// piping row and a matched P&amp;ID object. It makes sure the P&amp;ID drawing holding
        /// that object is open, then handles pipes, autopipe flanges and other placed parts
        /// differently.
        /// </summary>
        internal void UpdatePIDMatching(ObjectId objId)
        {
            var activeDoc = Application.DocumentManager.MdiActiveDocument;
            // Returns silently when no document is active, but throws below when the active one is
            // not a 3D piping drawing.
            if (activeDoc == null)
                return;

            if (!ProjectManager.DoesDocumentBelongToPipingProjectPart(activeDoc))
                throw new PSDException(PlantToolsResources.Msg_DrawingNotpartof3D, false);
            
            var pidDlm = PidDataLinksMng;
            var pipingDlm = PipingDataLinksMng;

            // -1 means the entity has no row in the piping data links.
            int acppRowId = pipingDlm.FindAcPpRowId(objId);
            if (acppRowId == -1)
            {
                throw new Exception("Not a valid P3D object.");
            }

            var pidPlantId = GetCorrespondingPIDObject(GetNewP3dPlantObjectId(acppRowId, PlantObjectType.Placed));
            if (pidPlantId.IsNull)
            {
                throw new Exception("P3D object is not connected with a PID object.");
            }

            // The drawing is looked up from the matched P&ID row so that it can be opened if
            // needed.
            int drawingNumber = pidDlm.GetObjectDrawing((int)pidPlantId.RowId);
            if (!pidDlm.IsDrawingOpened(drawingNumber))
            {
                // In a collaboration project the drawing is first downloaded and checked out under
                // a wait form. If checkout fails the method returns without opening anything; the
                // finally block closes the wait form on every path.
                if (FenroNor.PlantProjectConfig.SettingsManager.Instance.CollaborationUtils.IsCollaborationProject())
                {
                    if (PidProjectPartMng.Project.GetProjectItem(drawingNumber) is Autodesk.ProcessPower.ProjectManager.PnPProjectDrawing projectDrawing)
                    {
                        var waitDialog = new SplashScreenManager((Form)null, typeof(WaitFormDlg), true, true, false);
                        try
                        {
                            waitDialog.ShowWaitForm();
                            waitDialog.SetWaitFormLocation();
                            waitDialog.SetWaitFormCaption(PlantToolResources.Resources.PlantToolsResources.PT_WaitForm_PleaseWait);
                            waitDialog.SetWaitFormDescription(
                                string.Format(PlantToolResources.Resources.PlantToolsResources.DownloadingProgress, projectDrawing.Title));
                            CollaborationUtils.Download(projectDrawing, false);

                            waitDialog.SetWaitFormDescription(PlantToolResources.Resources.PlantToolsResources.PlantCloud_Msg_CheckingOut);
                            if (!CollaborationUtils.CheckOutDrawing(projectDrawing, true))
                            {
                                return;
                            }
                        }
                        finally
                        {
                            waitDialog.CloseWaitForm();
                        }
                    }
                }

                string pathDrawing = PidProjectPartMng.GetDrawingFilePath(drawingNumber);
                // The second argument opens the drawing read-only. Reactivating the original
                // document keeps the 3D drawing active for the processing that follows.
                Application.DocumentManager.Open(pathDrawing, true);
                Application.DocumentManager.MdiActiveDocument = activeDoc;
            }
            else
            {
                var pidDrawingDb = pidDlm.GetDrawing(drawingNumber);
                Application.DocumentManager.GetDocument(pidDrawingDb);
            }

            // If autopipe
            if (pipingDlm.IsObjectOfType(acppRowId, "Pipe"))
            {
                if (!CheckNozzleFlanges(activeDoc, pidPlantId, acppRowId))
                {
                    CheckPipeEndFlanges(activeDoc, pidPlantId, acppRowId);
                }
            }
            else if (IsAutopipeFlange((int)pidPlantId.RowId))
            {
                throw new PSDException(
                    "P3D object is matched with a PID autopipe flange and therefore cannot be updated.", false);
            }
            else
            {
                ProcessPlacedPart(activeDoc, pidPlantId, acppRowId);
            }
        }

        /// <summary>
        /// Converts an attachment point index to a PortName and delegates to the PortName overload.
        /// </summary>
        public string GeneratePortSizeName(int propertyNumber)
        {
            return
                GeneratePortSizeName(PnIdObjectUtils.GetPortNumberFromAttachmentPointIndex(propertyNumber));
        }

        /// <summary>
        /// Returns null when catalog data is disabled. Otherwise it returns the SizeProperty of the
        /// first configured port with that name and a non-empty size property, and it throws when
        /// the port list is missing or no port qualifies.
        /// </summary>
        public string GeneratePortSizeName(PortName portName)
        {
            if (_specDrivenLinkConfig.LinkedFieldsSettings.CatalogDataEnabled)
            {
                if (_specDrivenLinkConfig.AssignCatalogSettings.PortsInfo == null)
                {
                    throw new PSDException(
                        string.Format(PlantToolsResources.Msg_PortSizePropertyNotSpecified, portName), false);
                }

                foreach (PortInfo port in _specDrivenLinkConfig.AssignCatalogSettings.PortsInfo)
                {
                    if (port.PortName == portName && !string.IsNullOrEmpty(port.SizeProperty))
                    {
                        return port.SizeProperty;
                    }
                }

                throw new PSDException(
                    string.Format(PlantToolsResources.Msg_PortSizePropertyNotSpecified, portName), false);
            }

            return null;
        }
    }
}
