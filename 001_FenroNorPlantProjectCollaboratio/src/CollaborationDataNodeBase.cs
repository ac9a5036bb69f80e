/*
 * Models one node of a Plant project collaboration tree, such as a plant, project folder or file
 * entry, and ties it to its Plant project part, its PnP project item and the project's document
 * server. The constructor stores the identity data and then runs UpdateVaultStatus. For project
 * folders that checks server locks. For every other node type it copies the server DocFile
 * metadata into the DocFile_* properties and folds checkout, revision, deletion and sync facts
 * into a VaultFileStatus flag set. Project, ProjectItem, DocumentService and some path values are
 * resolved lazily on first read and then cached, while the project-kind flags and the Misc part
 * generation flag are static, shared by every node until ResetColaborationBasedInit clears them. A
 * tri-state CheckedState is pushed down to eligible children and summarised up to parents, with
 * eligibility taken from the status flags and the current download or checkout mode.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.ProcessPower.PlantInstance;
using FenroNor.PlantProjectConfig.Configs;
using Autodesk.ProcessPower.Common;
using FenroNor.PlantToolLogger;
using log4net;
using FenroNor.PlantProjectConfig.Utilities;
using FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using CategoryConfig = FenroNor.PlantProjectConfig.Configs.CategoryConfig;
using CategoryType = FenroNor.PlantProjectConfig.Configs.CategoryConfig.CategoryType;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PlantProjectCollaboration
{
    public abstract class CollaborationDataNodeBase : INotifyPropertyChanged
    {
        #region . Nester -

        /// <summary>
        /// Bit flags for a node's collaboration state. Single facts are powers of two and the named
        /// combinations are sums of them, e.g. CheckoutByOtherNotSameVersion = 8 + 64 = 72. Offline
        /// (512) is listed before OutOfSync (128), but all values stay distinct. Because the type
        /// is short, SpecFileOutsideProject = -1 has all sixteen bits set, so HasFlag reports true
        /// for every flag on it.
        /// </summary>
        [Flags]
        public enum VaultFileStatus : short
        {
            NoDocControl = 1,         // File is not under service control, no meta data
            DeletedByServer = 2,        // File is deleted file on server
            CheckoutByUser = 4,         // Sign in user checkout
            CheckoutByOther = 8,        // Someone else checkout
            NotCheckout = 16,        // None checkout, no sync
            SameHeadRevision = 32,        // Version head revision is the same with local
            NotSameHeadRevision = 64,        // Version head revision is different with local
            Offline = 512,      // Not signed in to the server
            OutOfSync = 128,      // Files or Folders not sync with project files
            OutOfSync_t = 256,      // Files/Folders not sync with project files - Name in server only
            NewerVersion = 1024,     // Local file is newer
            LifeCycleLocked = 2048,     // File state is locked due to LifeCycle
            Locked = 4096,     // File is locked due to change
            NoLocalMetadata = 8192,     // File has no meta data, new local file
            FileStorageRemoved = 16384,    // File data has been removed on server
            /// <summary>
            /// CheckoutByUser with SameHeadRevision, 4 + 32 = 36. EvaluateVaultFileStatus can
            /// produce this when the user holds the checkout and the local file matches the head
            /// revision.
            /// </summary>
            CheckoutByUserSameVersion = CheckoutByUser + SameHeadRevision,
            CheckoutByUserNotSameVersion = CheckoutByUser + NotSameHeadRevision,
            CheckoutByOtherSameVersion = CheckoutByOther + SameHeadRevision,
            CheckoutByOtherNotSameVersion = CheckoutByOther + NotSameHeadRevision,
            NotCheckoutSameVersion = NotCheckout + SameHeadRevision,
            NotCheckoutNotSameVersion = NotCheckout + NotSameHeadRevision,
            /// <summary>
            /// Offline combinations arise when IsSignedIn is false. A locally recorded checkout
            /// still adds CheckoutByUser, giving 4 + 512 = 516, and an item outside document
            /// control gives 1 + 512 = 513.
            /// </summary>
            CheckoutByUserOffline = CheckoutByUser + Offline,
            NoDocControlOffline = NoDocControl + Offline,
            DeletedByServerOffline = DeletedByServer + Offline,
            /// <summary>
            /// A local copy edited after the last check-in: 16 + 64 + 1024 = 1104.
            /// </summary>
            NotCheckoutNewerVersion = NotCheckout + NotSameHeadRevision + NewerVersion,
            OutOfSyncOffline = OutOfSync + Offline,
            SpecFileOutsideProject = -1,
            None = 0,
        }

        #endregion

        #region . Field .

        /// <summary>
        /// True only while the constructor runs. While it is set, RaiseCollaborationDataChanged
        /// returns at once and EvaluateVaultFileStatus uses FileExistsChecker instead of
        /// File.Exists.
        /// </summary>
        private readonly bool _isInitInProgress;
        /// <summary>
        /// Static, so shared by all nodes: once GenerateMiscDcf has written the Misc part, later
        /// calls skip the file work until ResetColaborationBasedInit clears this.
        /// </summary>
        private static bool _miscDcfFreshGenerated = false;

        //Init Variables
        private static bool _isDefaultBased = true;
        /// <summary>
        /// Each *Init flag records that the matching value has been computed from the current
        /// project. These statics are shared by every node, so the first read on any node decides
        /// the answer for all of them until ResetColaborationBasedInit runs.
        /// </summary>
        private static bool _isDefaultBasedInit = false;
        private static bool _isBim360Based = false;
        private static bool _isBim360BasedInit = false;
        private static bool _isVaultBased = false;
        private static bool _isVaultBasedInit = false;

        //Basic Variables
        private string _displayName;
        /// <summary>
        /// Cached directory of FilePath, filled on a read of FolderPath while it is empty or
        /// whitespace.
        /// </summary>
        private string _folderPath;
        /// <summary>
        /// Cached extension including the dot. FileExtensionWithDot computes it from FilePath, and
        /// since there is no setter it is not refreshed when FilePath later changes.
        /// </summary>
        private string _fileExtWithDot;
        private PnPProjectItem _projectItem;
        private Project _project;
        private string _projectPartType;
        private DocumentServer _documentService;
        private bool _isBroken;
        private bool _isLocked;
        /// <summary>
        /// The constructor sets this to true, but because _isAlwaysCheckableInit starts false, the
        /// first read of IsAlwaysCheckable replaces it with a value derived from NodeType.
        /// </summary>
        private bool _isAlwaysCheckable;
        private bool _isAlwaysCheckableInit;
        private string _name;
        private string _newName;                 //after direct rename from tree
        private bool _checked;
        /// <summary>
        /// Tri-state check: true, false, or null for a partly checked parent. It starts false.
        /// </summary>
        private bool? _checkedState = false;
        private int _parentID;
        private int _id;
        private CollaborationDataNodeBase _parentNode;
        /// <summary>
        /// Child list, created on demand by AddToParentChildren; null means no child was ever
        /// added.
        /// </summary>
        private List<CollaborationDataNodeBase> _nodes;
        private bool _hasChildren;
        private readonly bool _isXRef;

        //DocVersion and State Stuffs        
        private string _docFile_RevisionName;
        private string _docFile_Comments;
        private bool _docFile_CheckedOut;
        private string _docFile_CheckedOutBy;
        private DateTime? _docFile_CheckedOutTime_Raw;
        private DateTime? _docFile_CheckInTime_Raw;
        private DateTime? _docFile_ModDate_Raw;
        private string _docFile_CheckOutMachine;
        private string _docFile_CheckOutLocalSpec;
        /// <summary>
        /// Server size in bytes. DocFile_Size treats 0 or less as no size to show.
        /// </summary>
        private long _docFile_Size_Raw;
        private string _docFile_CheckedInBy;
        private string _docFile_Path;
        private bool _existLocalFile;
        /// <summary>
        /// Current flag set written by UpdateVaultStatus and the file status worker. The name says
        /// Bim360, but the status updates run whenever IsBim360Based or IsVaultBased is true, so
        /// Vault projects fill it too.
        /// </summary>
        private VaultFileStatus _bim360FileStatus;
        /// <summary>
        /// Null until a signed-in read of IsPlantProjectAdmin asks the server. A read while signed
        /// out leaves it null, so a later read retries.
        /// </summary>
        private bool? _isPlantProjectAdmin;

        #endregion

        #region . Abstract Methods .

        /// <summary>
        /// Subclasses store and return the node's path. FilePath, FolderPath, FileExtensionWithDot
        /// and the path lookup in ProjectItem all go through GetFilePath.
        /// </summary>
        public abstract string GetFilePath();
        public abstract void SetFilePath(string path);
        public abstract void EditHasStarted();
        public abstract bool HasDocumentFileWatcher();

        #endregion

        #region . Log .

        // Get Log
        private static ILog Log
        {
            // Fetched from LogHelper on each access rather than stored.
            get { return LogHelper.Log(); }
        }

        #endregion

        #region . Constructor .

        /// <summary>
        /// Every value read by UpdateVaultStatus (NodeType, Category, project, item) is assigned
        /// before that call. _isInitInProgress brackets the call, so status writes made during
        /// construction return early from RaiseCollaborationDataChanged.
        /// </summary>
        protected CollaborationDataNodeBase(CategoryConfig.Category category, Project project, PnPProjectItem projectItem, string name,
            string displayName, DataNodeType nodeType, string identifier, bool isXRef = false, bool isExternal = false)
        {
            _isInitInProgress = true;
            _isXRef = isXRef;           //especially for pipingfiles to determine if it is an Xref and not a file
            _isAlwaysCheckable = true;
            _checkedState = false;

            Category = category;
            _project = project;
            _projectItem = projectItem;
            _name = name;
            _displayName = displayName;
            NodeType = nodeType;
            Identifier = identifier;
            IsExternal = isExternal;
            // Identifier is expected to be a GUID string. A value that fails to parse, e.g. a file
            // path, gets a new random GUID, so that node's NodeGuid changes on each construction
            // and cannot be expected to match Project.GetProjectItem.
            try
            {
                NodeGuid = Guid.Parse(Identifier);
            }
            catch (FormatException)
            {
                NodeGuid = Guid.NewGuid();    //assign a Guid when the passed identifier is not valid
            }
            // With no Category the node is treated as RelatedFiles, which also decides which
            // project part GetProjectPart resolves for it.
            CategoryType = Category == null ? CategoryConfig.CategoryType.RelatedFiles : category.CategoryType;
            // With no project, the part type stays null until ProjectPartType or the Project
            // getter fills it.
            _projectPartType = _project?.PartName;

            UpdateVaultStatus();

            _isInitInProgress = false;
        }

        #endregion

        #region . Node Properties .

        //Categorisation
        public Category Category { get; }

        //Names
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (_displayName == value) return;

                _displayName = value;
                OnItemPropertyChanged("DisplayName");
            }
        }

        public DataNodeType NodeType { get; }
        public CategoryType CategoryType { get; }
        public string CategoryName
        {
            // Uses the enum name RelatedFiles as the fallback text when no Category is set.
            get { return (Category != null) ? Category.Name : CategoryType.RelatedFiles.ToString(); }
        }
        public string Identifier { get; }
        public Guid NodeGuid { get; }

        //Status        
        public bool IsSetting { get; set; }
        #endregion

        #region . Properties .

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value) return;

                _name = value;
                // Clearing _newName makes NewName fall back to the new Name, so a pending tree
                // rename is dropped whenever Name changes.
                NewName = null;
                OnItemPropertyChanged("Name");
            }
        }
        public string NewName
        {
            // Empty or whitespace _newName falls back to Name, e.g. with Name set to A.dwg and no
            // rename, NewName returns A.dwg.
            get { return String.IsNullOrWhiteSpace(_newName) ? Name : _newName; }
            set { _newName = value; }
        }
        public string FilePath
        {
            get { return GetFilePath(); }
            set
            {
                // XRef nodes skip the equality check, so assigning the same path still calls
                // SetFilePath and raises FilePath.
                if (!_isXRef && GetFilePath() == value) return;

                SetFilePath(value);
                OnItemPropertyChanged("FilePath");
            }
        }
        public string FolderPath
        {
            get
            {
                // Empty or whitespace triggers recomputation, so assigning an empty FolderPath
                // resets it to the directory of FilePath, e.g. C:\Proj\Piping\A.dwg gives
                // C:\Proj\Piping.
                if (string.IsNullOrWhiteSpace(_folderPath))
                    _folderPath = Path.GetDirectoryName(FilePath);

                return _folderPath;
            }
            set
            {
                if (_folderPath == value) return;

                _folderPath = value;
                OnItemPropertyChanged("FolderPath");
            }
        }
        public string FileExtensionWithDot
        {
            get
            {
                // Path.GetExtension returns an empty string for a path without an extension, so
                // such a node recomputes the value on every read.
                if (String.IsNullOrEmpty(_fileExtWithDot))
                    _fileExtWithDot = Path.GetExtension(FilePath);

                return _fileExtWithDot;
            }
        }

        /// <summary>
        /// Requires a non-null Category. The category test runs first and short-circuits; then the
        /// path is checked by PathVariablesUtilities with this node's FolderPath passed as both the
        /// second and third arguments.
        /// </summary>
        public bool IsValidFolderPath(string checkPath)
        {
            var isValidCategoryPath = Category.IsValidCategoryPath(checkPath);
            if (!isValidCategoryPath) return false;

            return PathVariablesUtilities.IsValidCategoryPath(checkPath, this.FolderPath, this.FolderPath);
        }

        public bool IsExternal { get; set; }

        public PnPProjectItem ProjectItem
        {
            get
            {
                // An already resolved item, or the stored item of any external node, is returned
                // as is, even when null. External nodes never look themselves up.
                if (_projectItem != null || IsExternal)
                    return _projectItem;

                //Get Project Item based on Node's type
                if (NodeType != DataNodeType.Plant)
                {
                    // Lookup order is by NodeGuid first, then by FilePath as a folder or file
                    // depending on NodeType. A hit is cached in _projectItem without raising
                    // PropertyChanged.
                    _projectItem = Project.GetProjectItem(NodeGuid);
                    if (_projectItem != null) return _projectItem;

                    _projectItem = NodeType == DataNodeType.ProjectFolder
                        ? Project.FindProjectFolderByPath(FilePath)
                        : Project.FindProjectFileByPath(FilePath);
                }
                return _projectItem;
            }
            set
            {
                if (_projectItem == value) return;

                _projectItem = value;
                OnItemPropertyChanged("ProjectItem");
            }
        }
        public PnPProjectFile ProjectFile
        {
            get
            {
                PnPProjectFile pFile = null;
                try
                {
                    // A failed cast, e.g. when the item is a folder, or any exception from the
                    // ProjectItem lookup is swallowed and yields null.
                    var pItem = ProjectItem;
                    if (pItem != null)
                        pFile = (PnPProjectFile)pItem;
                }
                catch (Exception)
                {
                    // do nothing
                }
                return pFile;
            }
            set { ProjectItem = value; }
        }
        /// <summary>
        /// DocFile, DocFolder and DocProject ask the document server on each access; nothing is
        /// cached.
        /// </summary>
        public DocFile DocFile => DocumentService.GetDocFile(ProjectFile);

        public PnPProjectFolder FolderItem
        {
            get
            {
                PnPProjectFolder pFolder = null;

                try
                {
                    // as yields null for a file item; the try only guards exceptions thrown by the
                    // ProjectItem lookup.
                    pFolder = ProjectItem as PnPProjectFolder;
                }
                catch (Exception)
                {
                    // do nothing
                }
                return pFolder;
            }
            set { ProjectItem = value; }
        }
        public DocFolder DocFolder => DocumentService.GetDocFolder(FolderItem);

        public Project Project
        {
            get
            {
                // The first read resolves the project part from CategoryType through
                // GetProjectPart. It assigns through the setters, so PropertyChanged fires for
                // Project and, when a part is found, for ProjectPartType.
                if (_project == null)
                {
                    Project = GetProjectPart(CategoryType);

                    if (_project != null)
                        ProjectPartType = _project.PartName;
                }

                return _project;
            }
            set
            {
                if (_project == value) return;

                _project = value;
                OnItemPropertyChanged("Project");
            }
        }
        /// <summary>
        /// 0 when no project item can be resolved.
        /// </summary>
        public int RowId => ProjectItem?.Id ?? 0;
        public PlantProject PlantProject => Project.OwnerPlantProject;
        public DocProject DocProject => DocumentService.GetDocProject(CurrentPlantProject);

        /// <returns>Current Plant Project</returns>
        public static PlantProject CurrentPlantProject => PlantApplication.CurrentProject;

        /// <returns>Project Part based on Node Name</returns>
        public static Project GetProjectPart(CategoryType categoryType)
        {
            // Any exception, including the out-of-range one thrown below, is swallowed and null is
            // returned.
            try
            {
                // Only category values up to RelatedFiles map to a project part; larger values
                // throw, are caught, and give null.
                if (categoryType <= CategoryType.RelatedFiles)
                {
                    var project = CurrentPlantProject.ProjectParts[categoryType.GetProjectPartType()];
                    // A missing part triggers Misc part generation without a message, but this
                    // call still returns null. The generation only writes the new part into the
                    // project files on disk.
                    if (project == null)
                        GenerateMiscDcf(showMessage: false);
                    return project;
                }
                throw new ArgumentOutOfRangeException(nameof(categoryType), categoryType, null);
            }
            catch (Exception)
            {
                // do nothing
            }
            return null;
        }

        /// <summary>
        /// Writes Misc.dcf and MiscPart.xml from embedded templates into the project folder and
        /// fills the part file with the project name, description, directories and data cache file.
        /// It then appends a ProjectPart element named Misc to Project.xml. The static flag limits
        /// this to once until ResetColaborationBasedInit. The restart dialog is shown whenever
        /// showMessage is true, even when the files were already generated.
        /// </summary>
        public static void GenerateMiscDcf(bool showMessage = true)
        {
            if (!_miscDcfFreshGenerated)
            {
                String tempMiscDcfName = "Misc.dcf";
                String relativeDrawingDir = "Related Files";
                string tempMiscPartName = "MiscPart.xml";
                string projectFolderPath = CurrentPlantProject.ProjectFolderPath;
                //Deploy finitawrk Misc.dcf
                string miscDcfPath = Path.Combine(projectFolderPath, tempMiscDcfName);
                // File.WriteAllBytes overwrites any existing Misc.dcf and MiscPart.xml in the
                // project folder.
                File.WriteAllBytes(miscDcfPath, PlantToolsResources.Misc_dcf_Template);

                string misPartPath = Path.Combine(projectFolderPath, tempMiscPartName);
                File.WriteAllBytes(misPartPath, PlantToolsResources.MiscPart_xml_Template);

                XmlDocument miscPartDoc = new XmlDocument();
                miscPartDoc.Load(misPartPath);

                // SelectSingleNode returns null for a missing path, so the template must contain
                // every node and attribute named in these steps.
                XmlNode genNode = miscPartDoc.SelectSingleNode("/Project/ProjectName");
                genNode.InnerText = CurrentPlantProject.Name;

                genNode = miscPartDoc.SelectSingleNode("/Project/ProjectDescription");
                genNode.InnerText = CurrentPlantProject.Description;

                genNode = miscPartDoc.SelectSingleNode("/Project/ProjectDirectories/ProjectDirectory");
                // Attributes are XmlAttribute nodes, so setting InnerText replaces the attribute
                // value.
                XmlNode dirNode = genNode.Attributes["directoryName"];
                dirNode.InnerText = projectFolderPath;

                dirNode = genNode.Attributes["relativeDirectoryName"];
                dirNode.InnerText = String.Empty;

                dirNode = genNode.Attributes["uncDirectoryName"];
                // UNC attributes are filled only for paths that start with two backslashes; a
                // drive path such as C:\Plant\Demo leaves them empty.
                dirNode.InnerText = projectFolderPath.StartsWith(@"\\") ? projectFolderPath : String.Empty;

                genNode = miscPartDoc.SelectSingleNode("/Project/ProjectDirectories/ProjectDwgDirectory");
                // The drawings directory is the fixed subfolder Related Files, e.g. C:\Plant\Demo
                // gives C:\Plant\Demo\Related Files.
                var drawingsDir = Path.Combine(projectFolderPath, relativeDrawingDir);
                dirNode = genNode.Attributes["directoryName"];
                dirNode.InnerText = drawingsDir;

                dirNode = genNode.Attributes["relativeDirectoryName"];
                dirNode.InnerText = relativeDrawingDir;

                dirNode = genNode.Attributes["uncDirectoryName"];
                dirNode.InnerText = drawingsDir.StartsWith(@"\\") ? drawingsDir : String.Empty;

                genNode = miscPartDoc.SelectSingleNode("/Project/ProjectFiles/DataCacheFile");
                XmlNode fileNode = genNode.Attributes["fileName"];
                fileNode.InnerText = miscDcfPath;

                fileNode = genNode.Attributes["relativeFileName"];
                fileNode.InnerText = tempMiscDcfName;

                fileNode = genNode.Attributes["uncFileName"];
                fileNode.InnerText = miscDcfPath.StartsWith(@"\\") ? miscDcfPath : String.Empty;

                miscPartDoc.Save(misPartPath);

                var projectXmlPath = Path.Combine(projectFolderPath, "Project.xml");
                XmlDocument projectDoc = new XmlDocument();
                projectDoc.Load(projectXmlPath);

                XmlNode projectPartsNode = projectDoc.SelectSingleNode("/Project/ProjectParts");

                // No check is made for an existing Misc element; each run that gets past the
                // static flag adds one more ProjectPart element.
                XmlNode miscPartNode = projectDoc.CreateNode(XmlNodeType.Element, "ProjectPart", "");
                XmlAttribute _miscPartNodeAttr = projectDoc.CreateAttribute("name");
                _miscPartNodeAttr.InnerText = "Misc";
                miscPartNode.Attributes.Append(_miscPartNodeAttr);

                _miscPartNodeAttr = projectDoc.CreateAttribute("fileName");
                _miscPartNodeAttr.InnerText = misPartPath;
                miscPartNode.Attributes.Append(_miscPartNodeAttr);

                _miscPartNodeAttr = projectDoc.CreateAttribute("relativeFileName");
                _miscPartNodeAttr.InnerText = tempMiscPartName;
                miscPartNode.Attributes.Append(_miscPartNodeAttr);

                _miscPartNodeAttr = projectDoc.CreateAttribute("uncFileName");
                _miscPartNodeAttr.InnerText = misPartPath.StartsWith(@"\\") ? misPartPath : String.Empty;
                miscPartNode.Attributes.Append(_miscPartNodeAttr);

                projectPartsNode.AppendChild(miscPartNode);
                projectDoc.Save(projectXmlPath);

                _miscDcfFreshGenerated = true;
            }
            if (showMessage)
            {
                var strMainMessage = PlantToolsResources.Msg_RestartNeeded_Main;
                var strAdditionalInfoStep1 = PlantToolsResources.RestartNeeded_Description1;
                var strAdditionalInfoStep2 = PlantToolsResources.RestartNeeded_Description2;

                var miscDescList = new List<string>() { strAdditionalInfoStep1, strAdditionalInfoStep2 };
                var miscLongDesc = String.Join(Environment.NewLine, miscDescList);

                // Joining a one-element list adds no separator, so the final argument is just the
                // two description lines joined by newlines.
                var buttonsText = String.Join("|", new List<string>() { miscLongDesc });
                GenericDialog.ShowInfo(0, 620, null, null, strMainMessage, buttonsText);
            }
        }

        public string ProjectPartType
        {
            get
            {
                // Fills from Project.PartName only when _project is already set, so reading this
                // never triggers the lazy project lookup.
                if (String.IsNullOrWhiteSpace(_projectPartType) && _project != null)
                    ProjectPartType = Project.PartName;

                return _projectPartType;
            }
            set
            {
                if (_projectPartType == value) return;
                _projectPartType = value;
                OnItemPropertyChanged("ProjectPartType");
            }
        }

        public DocumentServer DocumentService
        {
            get
            {
                //Identify the DocumentService via Project/PnPProjectItem Properties
                if (_documentService == null)
                {
                    Project project = Project;
                    if (project == null && NodeType == DataNodeType.Plant)
                        project = CurrentPlantProject.ProjectParts["Piping"];       //use the Piping as default in this case

                    if (project != null)
                        _documentService = project.OwnerPlantProject.DocumentService;
                }
                return _documentService;
            }
        }

        public bool IsBroken
        {
            get { return _isBroken; }
            set { _isBroken = value; }
        }

        #endregion

        #region . BIM360 properties .

        /// <summary>
        /// Clears all static project-kind caches and the Misc generation flag, so the next reads
        /// query the current project again. Without this call, values computed for an earlier
        /// current project stay in effect for every node.
        /// </summary>
        public static void ResetColaborationBasedInit()
        {
            _isDefaultBased = true;
            _isDefaultBasedInit = false;
            _isBim360Based = false;
            _isBim360BasedInit = false;
            _isVaultBased = false;
            _isVaultBasedInit = false;
            _miscDcfFreshGenerated = false;
        }

        public bool IsDefaultBased
        {
            get
            {
                // Instance property over static state. The first read on any node queries
                // CollaborationUtils, and the setter marks the value as computed, so assigning it
                // on one node changes it for all nodes. IsBim360Based and IsVaultBased follow the
                // same pattern.
                if (!_isDefaultBasedInit)
                    IsDefaultBased = CollaborationUtils.IsDefaultProject(CurrentPlantProject);
                return _isDefaultBased;
            }
            set
            {
                _isDefaultBased = value;
                _isDefaultBasedInit = true;
            }
        }

        public bool IsBim360Based
        {
            get
            {
                if (!_isBim360BasedInit)
                    IsBim360Based = CollaborationUtils.IsBim360Project(CurrentPlantProject);
                return _isBim360Based;
            }
            set
            {
                _isBim360Based = value;
                _isBim360BasedInit = true;
            }
        }

        public bool IsVaultBased
        {
            get
            {
                if (!_isVaultBasedInit)
                    IsVaultBased = CollaborationUtils.IsVaultProject(CurrentPlantProject);
                return _isVaultBased;
            }
            set
            {
                _isVaultBased = value;
                _isVaultBasedInit = true;
            }
        }

        /// <summary>
        /// False when no document server could be resolved, so it can be tested before touching
        /// DocumentService.
        /// </summary>
        public bool IsSignedIn => DocumentService != null && DocumentService.SignedIn;

        public bool IsLocalProjectTheSame
        {
            get
            {
                return IsSignedIn && DocumentService.IsLocalProjectTheSame(PlantApplication.CurrentProject);
            }
        }

        public bool IsProjectLocked
        {
            get
            {
                return IsSignedIn && DocumentService.GetProjectFolder().IsLocked;
            }
        }

        public bool IsPlantProjectAdmin
        {
            get
            {
                // Computed once per node, and only while signed in. The server parameter must be
                // non-null and convert to true, e.g. the string True gives true.
                if (!_isPlantProjectAdmin.HasValue && IsSignedIn)
                {
                    var parm = DocumentService.GetParameter("PlantProjectAdmin");
                    _isPlantProjectAdmin = parm != null && Convert.ToBoolean(parm);
                }
                return _isPlantProjectAdmin.HasValue && _isPlantProjectAdmin.Value;
            }
        }

        public string DocFile_RevisionName
        {
            get { return _docFile_RevisionName; }
            set
            {
                // Each DocFile_* setter compares before storing and calls
                // RaiseCollaborationDataChanged only on a real change. None of them raise
                // PropertyChanged.
                if (_docFile_RevisionName != value)
                    RaiseCollaborationDataChanged();
                _docFile_RevisionName = value;
            }
        }

        public string DocFile_Comments
        {
            get { return _docFile_Comments; }
            set
            {
                if (_docFile_Comments != value)
                    RaiseCollaborationDataChanged();
                _docFile_Comments = value;
            }
        }

        public bool DocFile_CheckedOut
        {
            get { return _docFile_CheckedOut; }
            set
            {
                if (_docFile_CheckedOut != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckedOut = value;
            }
        }

        public string DocFile_CheckedOutBy
        {
            get { return _docFile_CheckedOutBy; }
            set
            {
                if (_docFile_CheckedOutBy != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckedOutBy = value;
            }
        }

        public DateTime? DocFile_CheckedOutTime_Raw
        {
            get { return _docFile_CheckedOutTime_Raw; }
            set
            {
                if (_docFile_CheckedOutTime_Raw != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckedOutTime_Raw = value;
            }
        }

        public string DocFile_CheckedOutTime
        {
            get
            {
                String ret = null;
                // Null when no time is stored; otherwise StringUtils formats it for the current
                // culture, like the other formatted DocFile_* times.
                if (DocFile_CheckedOutTime_Raw.HasValue)
                    ret = StringUtils.FormatDateTimeByCurrentCulture(DocFile_CheckedOutTime_Raw.Value, true, true);
                return ret;
            }
        }

        public DateTime? DocFile_CheckInTime_Raw
        {
            get { return _docFile_CheckInTime_Raw; }
            set
            {
                if (_docFile_CheckInTime_Raw != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckInTime_Raw = value;
            }
        }

        public string DocFile_CheckInTime
        {
            get
            {
                String ret = null;
                if (DocFile_CheckInTime_Raw.HasValue)
                    ret = StringUtils.FormatDateTimeByCurrentCulture(DocFile_CheckInTime_Raw.Value, true, true);
                return ret;
            }
        }

        public string DocFile_CheckedInBy
        {
            get { return _docFile_CheckedInBy; }
            set
            {
                if (_docFile_CheckedInBy != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckedInBy = value;
            }
        }

        public string DocFile_Path
        {
            get { return _docFile_Path; }
            set
            {
                if (_docFile_Path != value)
                    RaiseCollaborationDataChanged();
                _docFile_Path = value;
            }
        }

        public DateTime? DocFile_ModDate_Raw
        {
            get { return _docFile_ModDate_Raw; }
            set
            {
                if (_docFile_ModDate_Raw != value)
                    RaiseCollaborationDataChanged();
                _docFile_ModDate_Raw = value;
            }
        }

        public string DocFile_ModDate
        {
            get
            {
                String ret = null;
                if (DocFile_ModDate_Raw.HasValue)
                    ret = StringUtils.FormatDateTimeByCurrentCulture(DocFile_ModDate_Raw.Value, true, true);
                return ret;
            }
        }

        public string DocFile_CheckOutMachine
        {
            get { return _docFile_CheckOutMachine; }
            set
            {
                if (_docFile_CheckOutMachine != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckOutMachine = value;
            }
        }

        public string DocFile_CheckOutLocalSpec
        {
            get { return _docFile_CheckOutLocalSpec; }
            set
            {
                if (_docFile_CheckOutLocalSpec != value)
                    RaiseCollaborationDataChanged();
                _docFile_CheckOutLocalSpec = value;
            }
        }

        public long DocFile_Size_Raw
        {
            get { return _docFile_Size_Raw; }
            set
            {
                if (_docFile_Size_Raw != value)
                    RaiseCollaborationDataChanged();
                _docFile_Size_Raw = value;
            }
        }

        public string DocFile_Size
        {
            get
            {
                String ret = null;
                // Zero or negative sizes give null rather than a formatted size, e.g. the 0 left
                // after a sign-out clears the metadata.
                if (DocFile_Size_Raw > 0)
                    ret = StringUtils.FormatByteSize(DocFile_Size_Raw);
                return ret;
            }
        }

        public VaultFileStatus Bim360FileStatus
        {
            get { return _bim360FileStatus; }
            set
            {
                if (_bim360FileStatus != value)
                    RaiseCollaborationDataChanged();
                _bim360FileStatus = value;
            }
        }

        /// <summary>
        /// Resets the status to None first, so a skipped or failed evaluation leaves None rather
        /// than a stale value. It then dispatches on node type: project folders use the folder path
        /// and every other node type uses the file path.
        /// </summary>
        public VaultFileStatus UpdateVaultStatus()
        {
            //Update File Status
            Bim360FileStatus = VaultFileStatus.None;
            if (NodeType == DataNodeType.ProjectFolder)
                UpdateVaultFolderStatus();
            else
                UpdateVaultFileStatus();

            return Bim360FileStatus;
        }

        private void UpdateVaultFolderStatus()
        {
            //if default connected, not further checking
            if (!IsBim360Based && !IsVaultBased) return;
            var proj = this.Project;
            if (proj == null) return;

            var pFolder = FolderItem;
            if (IsSignedIn && pFolder != null)
            {
                DocFolder dFolder = null;
                try
                {
                    dFolder = DocumentService.GetDocFolder(pFolder);
                }
                catch (Exception ex)
                {
                    // An AggregateException is unwrapped to its first inner exception. DocModified
                    // and RPCNotReachable server errors are tolerated and leave dFolder null,
                    // which the overload below reports as DeletedByServer. Any other error is
                    // rethrown as originally thrown, wrapper included.
                    var throwEx = true;
                    if (ex is AggregateException) ex = ex.InnerException;
                    if (ex is DocumentServiceException)
                    {
                        var dsEx = ex as DocumentServiceException;
                        if (dsEx.Error == ErrorCode.DocModified ||
                            dsEx.Error == ErrorCode.RPCNotReachable)
                            throwEx = false;
                    }

                    if (throwEx)
                        throw;
                }
                UpdateVaultFolderStatus(dFolder);
            }
            else
                Bim360FileStatus = VaultFileStatus.None;
        }

        /// <summary>
        /// Checks run in order and the first match wins, so the result is always a single value,
        /// never a combination. Signed out gives None, no server folder gives DeletedByServer, no
        /// write permission in the lifecycle state gives LifeCycleLocked, a locked folder gives
        /// Locked, and anything else gives None.
        /// </summary>
        internal void UpdateVaultFolderStatus(DocFolder dfolder)
        {
            if (DocumentService == null) return;

            if (!IsSignedIn)
            {
                Bim360FileStatus = VaultFileStatus.None;
                return;
            }
            if (dfolder == null)
            {
                Bim360FileStatus = VaultFileStatus.DeletedByServer;
                return;
            }
            if (!DocumentService.HasLifeCycleStatePermissionTo(dfolder, LifeCycleAccessPermission.WRITE))
            {
                Bim360FileStatus = VaultFileStatus.LifeCycleLocked;
                return;
            }
            if (dfolder.IsLocked)
            {
                Bim360FileStatus = VaultFileStatus.Locked;
                return;
            }
            Bim360FileStatus = VaultFileStatus.None;
        }

        /// <summary>
        /// Plain stored value with no change notification. EvaluateVaultFileStatus writes it, and
        /// the status worker then overwrites it from DocFile_Path.
        /// </summary>
        public bool ExistLocalFile
        {
            get { return _existLocalFile; }
            set
            {
                _existLocalFile = value;
            }
        }

        /// <summary>
        /// Convenience overloads that pass null docfiles, which makes the worker fetch the DocFile
        /// from the server itself.
        /// </summary>
        public void UpdateVaultFileStatus()
        {
            VaultFileStatus fStatus;
            UpdateVaultFileStatus(null, 0, out fStatus);
        }

        public void UpdateVaultFileStatus(out VaultFileStatus fStatus)
        {
            UpdateVaultFileStatus(null, 0, out fStatus);
        }

        internal void UpdateVaultFileStatus(DocFile[] docfiles, int docfileCounter)
        {
            VaultFileStatus fStatus;
            UpdateVaultFileStatus(docfiles, docfileCounter, out fStatus);
        }

        /// <summary>
        /// docfiles lets a caller pass server records fetched together, with docfileCounter
        /// indexing the record for this node. An exception while fetching the record is swallowed,
        /// leaving fStatus None and Bim360FileStatus unchanged.
        /// </summary>
        internal void UpdateVaultFileStatus(DocFile[] docfiles, int docfileCounter, out VaultFileStatus fStatus)
        {
            fStatus = VaultFileStatus.None;

            //if default connected, not further checking
            if (!IsBim360Based && !IsVaultBased) return;
            var proj = this.Project;
            if (proj == null) return;

            var pFile = ProjectFile;
            if (pFile == null) return;

            DocFile dFile = null;
            try
            {
                if (IsSignedIn)
                {
                    // When signed out, dFile stays null and the worker clears the metadata.
                    dFile = (docfiles == null) ? DocumentService.GetDocFile(pFile) : docfiles[docfileCounter];
                }
                UpdateVaultFileStatus(pFile, DocumentService, dFile, out fStatus);
            }
            catch (Exception)
            {
                //ignore                
            }
        }

        /// <summary>
        /// Copies server metadata into the DocFile_* properties when signed in, or clears it when
        /// signed out. It then stores the evaluated flags in both Bim360FileStatus and fStatus and
        /// recomputes ExistLocalFile and IsBroken from DocFile_Path. A null ds returns at once with
        /// None and changes nothing.
        /// </summary>
        internal void UpdateVaultFileStatus(PnPProjectFile pfile, DocumentServer ds, DocFile dfile, out VaultFileStatus fStatus)
        {
            fStatus = VaultFileStatus.None;

            bool bForceDisplayStateIcon = false;

            //if default connected, not further checking
            if (ds == null) return;

            try
            {
                if (IsSignedIn)
                {
                    if (dfile != null)
                    {
                        this.DocFile_RevisionName = dfile.RevisionName;
                        this.DocFile_Comments = dfile.Comments;
                        this.DocFile_CheckedOut = dfile.CheckedOut;
                        this.DocFile_CheckedOutBy = dfile.CheckedOutBy.Trim();
                        this.DocFile_CheckedOutTime_Raw = dfile.CheckedOutTime;
                        this.DocFile_ModDate_Raw = dfile.ModDate;
                        this.DocFile_CheckOutMachine = dfile.CheckOutMachine;
                        this.DocFile_CheckOutLocalSpec = dfile.CheckOutLocalSpec;
                        this.DocFile_Size_Raw = dfile.Size;
                        this.DocFile_CheckedInBy = dfile.CheckedInBy;
                        this.DocFile_CheckInTime_Raw = dfile.CheckedInTime;
                    }
                    // Set even when dfile is null, so an item unknown to the server still gets its
                    // local path and existence check.
                    this.DocFile_Path = ds.LocalResolvedFilePath(pfile);
                }
                else
                {
                    // Signing out clears every server field except DocFile_Path, which keeps the
                    // last resolved local path for the existence check below.
                    this.DocFile_RevisionName = null;
                    this.DocFile_Comments = null;
                    this.DocFile_CheckedOutBy = null;
                    this.DocFile_CheckInTime_Raw = null;
                    this.DocFile_ModDate_Raw = null;
                    this.DocFile_CheckOutMachine = null;
                    this.DocFile_CheckOutLocalSpec = null;
                    this.DocFile_Size_Raw = 0;
                    this.DocFile_CheckedInBy = null;
                    this.DocFile_CheckedOutTime_Raw = null;
                    this.DocFile_CheckedOut = false;
                }

                //Update File Status
                this.Bim360FileStatus = fStatus = EvaluateVaultFileStatus(dfile, out bForceDisplayStateIcon);

                // The broken flag follows local presence only: a missing local file marks the node
                // broken whatever its server state.
                this.ExistLocalFile = FileExistsChecker.FileExists(this.DocFile_Path, 3000);
                this.IsBroken = !this.ExistLocalFile;
            }
            catch (Exception)
            {
                //ignore                
            }
        }

        /// <summary>
        /// Builds the flag set step by step: document control, local existence, server deletion or
        /// storage removal, checkout owner, revision match and local newness, then lifecycle or
        /// lock state for items not checked out by this user. Worked case: signed in, not checked
        /// out, head revision data present, local file identical, writable and unlocked gives 16 |
        /// 32 = 48, NotCheckoutSameVersion.
        /// </summary>
        internal VaultFileStatus EvaluateVaultFileStatus(DocFile docFile, out bool bForceDisplayStateIcon)
        {
            VaultFileStatus fStatus = VaultFileStatus.None;
            bForceDisplayStateIcon = false;

            // Without a PnP project file there is nothing to compare, so the status is
            // NoLocalMetadata alone.
            if (ProjectFile == null) return VaultFileStatus.NoLocalMetadata;

            var isSignedInByMe = false;
            var isUnderServiceControl = false;

            //Always call with normal DocumentService, Pcare only provides cfg file, no actual document file.
            var isSignedIn = IsSignedIn;
            // When signed in, being under control means the server returned a record. When signed
            // out, the service is asked directly through IsUnderDocumentControl.
            if (isSignedIn)
            {
                if (docFile != null) isUnderServiceControl = true;
            }
            else
                isUnderServiceControl = DocumentService.IsUnderDocumentControl(this.ProjectFile);

            // isSignedInByMe holds the CheckedOutByMe answer for the local project file. It later
            // adds CheckoutByUser and skips the lock checks.
            if (isUnderServiceControl)
                isSignedInByMe = DocumentService.CheckedOutByMe(this.ProjectFile);
            else
                fStatus |= VaultFileStatus.NoDocControl;

            var lpath = DocumentService.LocalResolvedFilePath(this.ProjectFile);
            // During construction the existence check goes through FileExistsChecker; afterwards
            // it is a plain File.Exists.
            if (_isInitInProgress)
                this.ExistLocalFile = FileExistsChecker.FileExists(lpath, 3000);
            else
                this.ExistLocalFile = File.Exists(lpath);

            if (isSignedIn)
            {
                if (docFile != null)
                {
                    // fix sync issue
                    if (isSignedInByMe && !DocumentService.CheckedOutByMe(docFile))
                    {
                        // The local record says checked out by this user but the server record
                        // does not, so the local checkout mark is cleared and the item counts as
                        // not checked out by the user from here on.
                        DocumentService.ClearLocalCheckOutStatus(ProjectFile);
                        isSignedInByMe = false;
                    }

                    // Check if point deleted
                    if (DocumentService.IsHeadRevisionDeleted(docFile))
                        fStatus |= VaultFileStatus.DeletedByServer;
                    //Check if data on server removed (Head Revision Deleted)
                    else if (docFile.StorageDeleted)
                    {
                        fStatus |= VaultFileStatus.FileStorageRemoved;
                        bForceDisplayStateIcon = true;
                    }
                    else
                    {
                        // isLocalFileSame defaults to true, so a missing local file counts as
                        // matching whenever head revision data is present.
                        var isSameServerRevision = DocumentService.HaveHeadRevisionData(this.ProjectFile);
                        var isLocalFileSame = true;

                        //Check if the local version is the same as head revision 
                        if (ExistLocalFile)
                            isLocalFileSame = DocumentService.IsLocalFileTheSame(docFile, DocumentService.LocalResolvedFilePath(this.ProjectFile));

                        // A checkout by this user adds no flag here; CheckoutByUser is added after
                        // the signed-in block.
                        if (docFile.CheckedOut)
                        {
                            if (!isSignedInByMe)
                                fStatus |= VaultFileStatus.CheckoutByOther;
                        }
                        else
                            fStatus |= VaultFileStatus.NotCheckout;

                        if (isSameServerRevision)
                        {
                            if (isLocalFileSame)
                                fStatus |= VaultFileStatus.SameHeadRevision;
                            else
                                fStatus |= VaultFileStatus.NotSameHeadRevision;
                        }
                        else
                        {
                            // Without head revision data, an existing local file adds
                            // NotSameHeadRevision. If nobody has the file checked out and its
                            // local write time is later than the check-in, NewerVersion is added
                            // too. With no local file, neither flag is set.
                            if (ExistLocalFile)
                                fStatus |= VaultFileStatus.NotSameHeadRevision;

                            if ((fStatus & VaultFileStatus.NotCheckout) > 0 && IsLocalFileNewer(docFile, ProjectFile))
                                fStatus |= VaultFileStatus.NewerVersion;
                        }

                        //do not show Locked if VaultFileStatus.CheckoutByOtherNotSameVersion
                        if (!isSignedInByMe && (fStatus & VaultFileStatus.CheckoutByOtherNotSameVersion) == 0)
                        {
                            // The test above is (fStatus & 72) == 0, so the lock checks run only
                            // when neither CheckoutByOther (8) nor NotSameHeadRevision (64) is
                            // set: 48 & 72 = 0 runs them, while 80 (16 + 64) & 72 = 64 skips them.
                            // A hit assigns rather than ORs, replacing every earlier flag with
                            // LifeCycleLocked or Locked alone.
                            if (!DocumentService.HasLifeCycleStatePermissionTo(docFile, LifeCycleAccessPermission.WRITE))
                                fStatus = VaultFileStatus.LifeCycleLocked;
                            else if (docFile.IsLocked)
                                fStatus = VaultFileStatus.Locked;
                        }
                    }
                }
            }
            else
                fStatus |= VaultFileStatus.Offline;

            // Added last, so it is never lost to the lock replacement above, which only runs when
            // isSignedInByMe is false.
            if (isSignedInByMe)
                fStatus |= VaultFileStatus.CheckoutByUser;

            // Check if the project files and server files are the same -> this can only happen with files
            if (docFile != null && this.ProjectFile != null
                 && !docFile.StorageDeleted
                 && string.Compare(docFile.Name, this.ProjectFile.Name) != 0
                 && (fStatus & VaultFileStatus.DeletedByServer) == 0)
                fStatus = VaultFileStatus.OutOfSync;

            return fStatus;
        }

        public static bool IsLocalFileNewer(DocFile docfile, PnPProjectFile pfile)
        {
            // A file that is checked out is never reported newer. Otherwise the server
            // check-in time is compared with the local write time.
            if (docfile.CheckedOut) return false;
            // Example: a check-in at 10:00 and a local write at 10:05 give CompareTo < 0, so the
            // result is true. File.GetLastWriteTime reports a fixed early time for a missing file,
            // so a missing file is never newer.
            var localModDate = File.GetLastWriteTime(pfile.ResolvedFilePath);
            return docfile.CheckedInTime.CompareTo(localModDate) < 0;
        }

        #endregion

        #region . Methods .
        /// <summary>
        /// Returns at once while the constructor runs; every DocFile_* and Bim360FileStatus setter
        /// calls it on a change.
        /// </summary>
        private void RaiseCollaborationDataChanged()
        {
            if (_isInitInProgress) return;
        }

        #endregion

        #region . Tree Properties .
        public int ID
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;

                _id = value;
                OnItemPropertyChanged("ID");
            }
        }

        public int ParentID
        {
            get { return _parentID; }
            set
            {
                if (_parentID == value)
                    return;

                _parentID = value;
                OnItemPropertyChanged("ParentID");
            }
        }

        public bool Checked
        {
            get
            {
                return _checked;
            }

            set
            {
                if (_checked == value)
                    return;

                _checked = value;
                OnItemPropertyChanged("Checked");
            }
        }

        public bool? CheckedState
        {
            get { return _checkedState; }
            // A new value is pushed to eligible children, the parent is recomputed and Checked is
            // updated. Always-checkable nodes keep Checked false; other nodes have Checked true
            // only for a state of true. The cascade ends because this setter returns early when
            // the value is unchanged.
            set
            {
                if (_checkedState == value)
                    return;

                _checkedState = value;
                OnItemPropertyChanged("CheckedState");

                // Children are updated first, and each changed child recomputes this node through
                // its own setter before the walk moves on to this node's parent.
                UpdateChildrenCheckState(this);
                UpdateParentCheckState(this);

                Checked = IsAlwaysCheckable ? false : _checkedState == true;
            }
        }

        public List<CollaborationDataNodeBase> Children
        {
            get
            {
                return _nodes;
            }
            set
            {
                _nodes = value;
            }
        }

        /// <summary>
        /// Plain reference with no notification; UpdateParentCheckState and HasAsParent walk it.
        /// </summary>
        public CollaborationDataNodeBase ParentNode
        {
            get
            {
                return _parentNode;
            }
            set
            {
                _parentNode = value;
            }
        }

        /// <summary>
        /// Walks up the ParentNode chain starting with this node itself, so a node counts as its
        /// own parent. Identifiers are compared case-sensitively, empty ones never match, and a
        /// null requestedParent gives false.
        /// </summary>
        public bool HasAsParent(CollaborationDataNodeBase requestedParent)
        {
            bool bResult = false;

            if (requestedParent != null)
            {
                if (!String.IsNullOrWhiteSpace(requestedParent.Identifier) &&
                    !String.IsNullOrWhiteSpace(this.Identifier) &&
                    requestedParent.Identifier.Equals(this.Identifier))
                    bResult = true;
                else if (this.ParentNode != null)
                    bResult = this.ParentNode.HasAsParent(requestedParent);
            }
            return bResult;
        }

        /// <summary>
        /// Links this node into ParentNode.Children once, creating the list if needed, and
        /// refreshes the parent's stored HasChildren from the actual list.
        /// </summary>
        public void AddToParentChildren()
        {
            if (ParentNode != null)
            {
                if (ParentNode.Children == null)
                    ParentNode.Children = new List<CollaborationDataNodeBase>();

                if (!ParentNode.Children.Contains(this))
                    ParentNode.Children.Add(this);

                ParentNode.HasChildren = ParentNode.HasRealChildren;
            }
        }

        /// <summary>
        /// Stored flag set by AddToParentChildren or by callers. It can differ from
        /// HasRealChildren, which counts the list.
        /// </summary>
        public bool HasChildren
        {
            get { return _hasChildren; }
            set
            {
                _hasChildren = value;
            }
        }

        public bool HasRealChildren => Children != null && Children.Count > 0;

        public bool IsLocked
        {
            get { return _isLocked; }
            set { _isLocked = value; }
        }

        /// <summary>
        /// Pushes a non-null state down one level, and each child that changes runs its own setter
        /// to continue the push. Only always-checkable nodes push, and children that fail
        /// CanGetCheckedMode receive false instead. For example, in checkout mode, checking a
        /// folder leaves a file checked out by someone else unchecked.
        /// </summary>
        public void UpdateChildrenCheckState(CollaborationDataNodeBase node = null)
        {
            //Assume that all parent can be checked, and child cannot be checked without a parent
            if (node == null) node = this;

            var selfCheckedState = node.CheckedState;
            if (node.IsAlwaysCheckable)
            {
                if (selfCheckedState.HasValue)
                {
                    if (node.HasRealChildren)
                    {
                        foreach (var child in node.Children)
                        {
                            var checkState = selfCheckedState;
                            if (!child.CanGetCheckedMode()) checkState = false;

                            if (child.CheckedState != checkState)
                                child.CheckedState = checkState;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes the parent's state from its children and assigns it through the setter, which
        /// recurses further up.
        /// </summary>
        public void UpdateParentCheckState(CollaborationDataNodeBase node = null)
        {
            //Assume that all parent can be checked, and child cannot be checked without a parent
            if (node == null) node = this;

            var parent = node.ParentNode;

            if (parent == null) return;

            // Leaf children (always-checkable with no children) and other children are counted
            // separately and merged afterwards; the split only affects when the loop stops early.
            var singleCheckedCounter = 0;
            var singleFalseCounter = 0;
            var singleNullCounter = 0;
            var subCheckedCounter = 0;
            var subFalseCounter = 0;
            var subNullCounter = 0;

            if (parent.HasRealChildren)
            {
                var children = parent.Children;
                var totalChild = children.Count;

                // Update Check Counter
                foreach (var child in children)
                {
                    // Children that fail CanGetCheckedMode are left out of the count
                    // entirely.
                    if (CanGetCheckedMode(child))
                    {
                        if (child.IsAlwaysCheckable && !child.HasRealChildren)
                        {
                            // A null child makes the parent null whatever the rest is, so the loop
                            // stops. A definite child also stops the loop once a contrary count
                            // among non-leaf children exists, because the result is already mixed.
                            if (child.CheckedState == null)
                            {
                                singleNullCounter++;
                                break;
                            }
                            if (child.CheckedState == false)
                            {
                                singleFalseCounter++;
                                if (subCheckedCounter > 0) break;
                            }
                            else
                            {
                                singleCheckedCounter++;
                                if (subFalseCounter > 0) break;
                            }
                        }
                        else
                        {
                            if (child.CheckedState == null)
                            {
                                subNullCounter++;
                                break;
                            }
                            if (child.CheckedState == false)
                            {
                                subFalseCounter++;
                                if (subCheckedCounter > 0) break;
                            }
                            else
                            {
                                subCheckedCounter++;
                                if (subFalseCounter > 0) break;
                            }
                        }
                    }
                }

                subCheckedCounter += singleCheckedCounter;
                subFalseCounter += singleFalseCounter;
                subNullCounter += singleNullCounter;

                // Worked case: a checked leaf and an unchecked leaf give 1 checked and 1 false
                // after merging, so the parent becomes null. Two checked leaves give true, and no
                // eligible children give false.
                bool? parentCheckState = false;
                if (subNullCounter > 0 || (subCheckedCounter > 0 && subFalseCounter > 0))
                    parentCheckState = null;
                else if (subCheckedCounter > 0)
                    parentCheckState = true;
                else
                    parentCheckState = false;

                parent.CheckedState = parentCheckState;
            }
        }

        public bool IsAlwaysCheckable
        {
            get
            {
                // Computed once from NodeType: Plant, PipingXRef, ProjectFolder, Cache and
                // ToolSetting nodes are always checkable, and other node types depend on their
                // status flags.
                if (!_isAlwaysCheckableInit)
                {
                    _isAlwaysCheckable = this.NodeType == DataNodeType.Plant ||
                                            this.NodeType == DataNodeType.PipingXRef ||
                                            this.NodeType == DataNodeType.ProjectFolder ||
                                            this.NodeType == DataNodeType.Cache ||
                                            this.NodeType == DataNodeType.ToolSetting;
                    _isAlwaysCheckableInit = true;
                }
                return _isAlwaysCheckable;
            }
        }

        #region . Static Function Set .

        //single node checking
        public bool CanGetCheckedMode()
        {
            return CanGetCheckedMode(this);
        }

        public static bool CanGetCheckedMode(CollaborationDataNodeBase item)
        {
            bool bResult = false;
            // Dispatches on the static download-mode switch: download mode uses
            // CanGetDownloadCheckNode, anything else uses CanGetCheckoutCheckNode.
            if (CollaborationTreeUtil.IsInDownloadMode) //=> _isEnableLinkEdit
                bResult = CanGetDownloadCheckNode(item);
            else
                bResult = CanGetCheckoutCheckNode(item);

            return bResult;
        }

        //recursive checking
        public static bool CanGetCheckedMode(CollaborationDataNodeBase item, CollaborationDataNodeBase baseItem)
        {
            bool bResult = false;
            // The two-argument form also requires item to sit under baseItem by Identifier, via
            // HasAsParent, so a null baseItem gives false.
            if (CollaborationTreeUtil.IsInDownloadMode) //=> _isEnableLinkEdit
                bResult = CanGetDownloadCheckNode(item, baseItem);
            else
                bResult = CanGetCheckoutCheckNode(item, baseItem);

            return bResult;
        }

        //single node checking
        public bool CanGetDownloadCheckNode()
        {
            return CanGetDownloadCheckNode(this);
        }

        public static bool CanGetDownloadCheckNode(CollaborationDataNodeBase item)
        {
            bool bResult = false;
            try
            {
                if (item != null)
                {
                    var hasLockFlags = item.IsAlwaysCheckable ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.NotCheckout) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.CheckoutByUser) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.CheckoutByOther) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.DeletedByServer) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.LifeCycleLocked) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.Locked) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.SameHeadRevision) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.NotSameHeadRevision) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.Offline) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.OutOfSync) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.OutOfSync_t) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.NewerVersion) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.NoLocalMetadata) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.FileStorageRemoved) ||
                                       item.Bim360FileStatus.HasFlag(VaultFileStatus.NoDocControl);

                    // In download mode a node qualifies if it is always checkable or its flags
                    // include NotCheckout or CheckoutByOther. For example, 16 | 32 = 48 qualifies,
                    // while a LifeCycleLocked or Locked file, whose flags were replaced by that
                    // single value, does not.
                    bResult = item.IsAlwaysCheckable ||
                              item.Bim360FileStatus.HasFlag(VaultFileStatus.NotCheckout) ||
                              item.Bim360FileStatus.HasFlag(VaultFileStatus.CheckoutByOther);
                }

                return bResult;
            }
            catch (Exception ex)
            {
                // Errors are logged and reported as not checkable.
                Log.Error(ex.Message, ex);
                bResult = false;
                return bResult;
            }

        }

        public static bool CanGetDownloadCheckNode(CollaborationDataNodeBase item, CollaborationDataNodeBase baseItem)
        {
            bool bResult = false;
            try
            {
                if (item != null && CanGetDownloadCheckNode(item) && item.HasAsParent(baseItem))
                    bResult = true;

                return bResult;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                bResult = false;
                return bResult;
            }
        }

        //single node checking
        public bool CanGetCheckoutCheckNode()
        {
            return CanGetCheckoutCheckNode(this);
        }

        public static bool CanGetCheckoutCheckNode(CollaborationDataNodeBase item)
        {
            bool bResult = false;
            try
            {
                if (item != null)
                {
                    // Checkout mode is stricter and accepts only always-checkable nodes or items
                    // nobody has checked out. CheckoutByOtherSameVersion, 8 + 32 = 40, fails here
                    // but passes in download mode.
                    bResult = item.IsAlwaysCheckable ||
                              item.Bim360FileStatus.HasFlag(VaultFileStatus.NotCheckout);
                }
                return bResult;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return bResult = false;
            }
        }

        public static bool CanGetCheckoutCheckNode(CollaborationDataNodeBase item, CollaborationDataNodeBase baseItem)
        {
            bool bResult = false;
            try
            {
                // Requires the single-node test and ancestry under baseItem; HasAsParent also
                // matches the node itself.
                if (item != null && CanGetCheckoutCheckNode(item) && item.HasAsParent(baseItem))
                    bResult = true;

                return bResult;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                return bResult = false;
            }
        }

        #endregion

        #endregion

        #region . INotifyPropertyChanged Members .
        public event PropertyChangedEventHandler PropertyChanged;

        // This method is called by the Set accessor of each property.
        protected virtual void OnItemPropertyChanged(string propertyName)
        {
            // Does nothing when no handler is attached. Being protected virtual, subclasses can
            // override it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
