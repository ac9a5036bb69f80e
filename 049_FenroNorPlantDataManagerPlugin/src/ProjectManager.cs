using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using log4net;
using Autodesk.ProcessPower.ProjectManager;
using FenroNor.AcPlant;
using FenroNor.AcPlant.ACP;
using FenroNor.AcPlant.Project;
using FenroNor.AcPlant.Database;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsAllModule;
using FenroNor.PlantProjectConfig;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.NPO;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolsCommon.Cloud;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// This class encapsulates access to Plant project information (such as MySettings.General.ProjectStandard)
    /// It also contains methods to PnID and Piping database objects
    /// </summary>
    internal class ProjectManager : IPlantProject_, IDisposable
    {
        #region Private members

        private readonly PlantProject _plantProject;

        private IProjectLocalizationManager _prjLocMng;

        private readonly List<ProjectPartManager> _projectParts = new List<ProjectPartManager>();
        private static ProjectManager _currentProject;
        private ProjectProperties _projProperties;

        private LinkConfigurationsManager _linkConfigsMng;
        private CalculationsManager _calcMng;

        private readonly string _user;
        private readonly string _password;

        #endregion

        #region Constructors

        /// <summary>
        /// internal Constructor
        /// </summary>
        private ProjectManager(PlantProject plantProject)
        {
            _plantProject = plantProject;

            // Removing before adding keeps this instance subscribed once. The event is static, so
            // Dispose removes the handler of a closed project's instance.
            ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;
            ACPDatabase.ACPRelationshipTypesChanged += OnACPRelationshipTypesChanged;

            ProjectPartManager pidPartMng = null;

            //Add PnId Part
            if (plantProject.ProjectParts.Contains("PnId"))
            {
                // get PnId part
                Project partProject = plantProject.ProjectParts["PnId"];
                if (partProject != null)
                {
                    // The PnId part is added first, so lookups that walk the part list in order
                    // (GetObjectId, GetObjectGuid, GetPlantObjectId) check PnId before Piping.
                    pidPartMng = new ProjectPartManager(this, ProjectPartType.PnId, partProject, "PnId");
                    _projectParts.Add(pidPartMng);
                }
            }

            _user = _plantProject.Username;
            _password = _plantProject.Password;

            NPOxUtils = new NPOUtils();

            // Add Piping part
            if (plantProject.ProjectParts.Contains("Piping"))
            {
                // get Piping part
                Project partProject = plantProject.ProjectParts["Piping"];
                if (partProject != null)
                {
                    ProjectPartManager pipingPartMng = new ProjectPartManager(this, ProjectPartType.Piping, partProject, "Piping");
                    // The Piping part manager is always created, but it is listed only in 3D.
                    // Lookups such as PipingProjectPart, GetObjectId and IsPartTypeAvailable
                    // therefore see no Piping part outside 3D.
                    if (Manager.Is3D)
                    {
                        _projectParts.Add(pipingPartMng);
                    }
                    // The Piping database is attached to the PnId database even when Piping is not
                    // added to the part list, so 2D sessions can still reach piping data through
                    // the PnId part.
                    if (pidPartMng?.Database != null && pipingPartMng.Database != null)
                    {
                        pidPartMng.Database.AttachDatabase("Piping", pipingPartMng.Database);
                    }
                }
            }

            string projectPath = Path.GetDirectoryName(_plantProject.FileName);
            // Collaboration projects skip the data cache move check and its message box. Local
            // projects may show a blocking dialog during construction.
            if (!FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(plantProject.ProjectFolderPath)) // no need to check when opened a collaboration project
            {
                CheckNotifyNewDataCacheFolder(projectPath);
            }

            // This runs on every construction, so a PlantToolsSettings.xml left in the project
            // folder never survives a project open through this class.
            DeleteProjectSettingsFile();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// returns the logger
        /// </summary>
        private static ILog Log => LogHelper.Log();

        #endregion

        #region Public Properties

        /// <summary>
        /// Return PnId project part
        /// </summary>
        public IProjectPart_ PnIdProjectPart => PidProjectPartManager;

        public IProjectPart_ PipingProjectPart => PipingProjectPartManager;

        public IProjectPart_ IsoProjectPart => GetProjectPartManager(ProjectPartType.Iso);

        public IProjectPart_ OrthoProjectPart => GetProjectPartManager(ProjectPartType.Ortho);

        public IProjectPart_ MiscProjectPart => GetProjectPartManager(ProjectPartType.Misc);

        /// <summary>
        /// Project folder path (without trailing backslash)
        /// </summary>
        public string ProjectFolder => Path.GetDirectoryName(FileName);

        /// <summary>
        /// Return the translator
        /// </summary>
        public IProjectLocalizationManager ProjectLocalizationManager
        {
            get
            {
                return _prjLocMng;
            }
        }

        /// <summary>
        /// Project File path (.pnpproj)
        /// </summary>
        public string FilePath => _plantProject.FileName;

        /// <summary>
        /// Returns the project name
        /// </summary>
        public string Name => _plantProject.Name; 

        /// <summary>
        /// Returns the project description
        /// </summary>
        public string Description => _plantProject.Description;

        /// <summary>
        /// Returns the project version
        /// </summary>
        public string Version => _plantProject.Version;

        public int ProjectPartsCount => _plantProject.ProjectParts.Count;

        /// <summary>
        /// Returns the Project Standard Type
        /// </summary>
        public StandardType ProjectStandard
        {
            get
            {
                if (_plantProject.ProjectParts.Contains("PnId"))
                {
                    Project projectPart = _plantProject.ProjectParts["PnId"];   // Get the PnId-Part
                    if (projectPart != null)
                    {
                        return PlantUtils.GetStandardTypeFromString(ProjectUtils.GetProjectStandardType(projectPart));
                    }
                }

                // Unknown is returned when the PnId part is missing or null. The standard is read
                // again on each access rather than cached.
                return StandardType.Unknown;
            }
        }

        /// <summary>
        /// Get project AutoCAD version
        /// </summary>
        public AutoCADVersion AutoCADVersion => AutoCADVersionHelper.GetProjectVersion(_plantProject.Version,
                                                                                       _plantProject.VersionMinor);

        #endregion

        #region Public Methods

        /// <summary>
        /// Return the project part
        /// </summary>
        /// <param name="partType">Plant project part type</param>
        public IProjectPart_ GetProjectPart(ProjectPartType partType)
        {
            return GetProjectPartManager(partType);
        }

        /// <summary>
        /// Return the project part
        /// </summary>
        /// <param name="name">Plant project part name</param>
        public IProjectPart_ GetProjectPart(string name)
        {
            ProjectPartType partType = PlantUtils.GetPartTypeFromName(name);
            // Names that map to Unknown return null without searching the part list.
            if (partType != ProjectPartType.Unknown)
            {
                return GetProjectPartManager(partType);
            }

            return null;
        }

        /// <summary>
        /// Return model project properties
        /// </summary>
        public CategorizedProperties GetProjectProperties()
        {
            // The first non-null result is cached. While the PnId database is missing this returns
            // null and is retried on the next call.
            if (_projProperties != null)
            {
                return _projProperties;
            }

            if (PnIdProjectPart?.Database != null)
            {
                _projProperties = new ProjectProperties(PnIdProjectPart.Database);
            }

            return _projProperties;
        }

        /// <summary>
        /// Return class data type of a property
        /// </summary>
        /// <param name="rowId"></param>
        /// <param name="propertyName"></param>
        /// <param name="isP3dPart"> </param>
        public Type GetDataType(int rowId, string propertyName, bool isP3dPart)
        {
            // isP3dPart selects the Piping part. If that part is absent, null is returned rather
            // than falling back to PnId.
            if (isP3dPart)
            {
                if (PipingProjectPart != null)
                {
                    return PipingProjectPart.GetDataType(rowId, propertyName);
                }
            }
            else
            {
                if (PnIdProjectPart != null && PnIdProjectPart.Database != null)
                {
                    return PnIdProjectPart.GetDataType(rowId, propertyName);
                }
            }

            return null;
        }
        #endregion Public Methods

        #region Internal Properties
        /// <summary>
        /// Check if a part type is available
        /// </summary>
        internal bool IsPartTypeAvailable(ProjectPartType partType)
        {
            foreach (ProjectPartManager projectPart in _projectParts)
            {
                if (projectPart.PartType == partType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Return project localization manager associated to current project part.
        /// The localization manager is created with all tables found in the project folder (if available) and defaults ones
        /// </summary>
        internal IProjectLocalizationManager ProjectLocalizationMng
        {
            get
            {
                // Built on first use and then cached for the life of this instance. The standard
                // used is the one at creation time.
                if (_prjLocMng == null)
                {
                    // get the installation folder
                    string installPath = Path.GetDirectoryName(Assembly.GetAssembly(GetType()).Location);
                    // String tables are read from a "2024" subfolder next to this assembly,
                    // together with any tables found in the project folder.
                    string pnid2009Path = Path.Combine(installPath, "2024");

                    // this can be either a normal project folder that contains language tables for a S3D project or 
                    // an empty project folder (in case of collaboration project where the language file is not used for P&ID)
                    string projectPath = Path.GetDirectoryName(_plantProject.FileName);

                    // ProjectStandard falls back to Unknown when there is no PnId part, and the
                    // tables are still created in that case.
                    _prjLocMng = StringTablesManager.Create(pnid2009Path, projectPath, ProjectStandard);
                }

                return _prjLocMng;
            }
        }

        internal ProjectPartManager PidProjectPartManager
        {
            get
            {
                return GetProjectPartManager(ProjectPartType.PnId);
            }
        }

        internal ProjectPartManager PipingProjectPartManager
        {
            get
            {
                return GetProjectPartManager(ProjectPartType.Piping);
            }
        }

        /// <summary>
        /// check if current project is a 2009 project
        /// </summary>
        internal bool Is2009 => AutoCADVersionHelper.GetProjectVersion(_plantProject.Version, _plantProject.VersionMinor) == AutoCADVersion.AC2009;

        /// <summary>
        /// returns the project file name
        /// </summary>
        internal string FileName => _plantProject.FileName;

        /// <summary>
        /// returns user name
        /// </summary>
        internal string User => _user;

        /// <summary>
        /// returns user password
        /// </summary>
        internal string Password => _password;

        /// <summary>
        /// returns the PlantProject object
        /// </summary>
        internal PlantProject PlantProject => _plantProject;

        /// <summary>
        /// Returns the link configurations manager
        /// </summary>
        internal LinkConfigurationsManager LinkConfigurationsManager
        {
            get
            {
                if (_linkConfigsMng == null)
                {
                    _linkConfigsMng = new LinkConfigurationsManager(this);
                }
                return _linkConfigsMng;
            }
        }

        /// <summary>
        /// returns the Calculations manager
        /// </summary>
        internal CalculationsManager CalculationsManager => _calcMng ?? (_calcMng = new CalculationsManager(this));

        /// <summary>
        /// Util class to retrieve the NPO implementation
        /// </summary>
        public INPOUtils NPOxUtils { get; set; }
        
        #endregion

        #region Internal Methods

        internal static event EventHandler CurrentProjectClosing;
        internal static event EventHandler ProjectOpened;
        internal event EventHandler ProjectSettingsChanged;

        /// <summary>
        /// Linear search of the listed parts. It returns null for a type that was never added, for
        /// example Isometric, Ortho or Miscellaneous, since the constructor adds none of these.
        /// </summary>
        internal ProjectPartManager GetProjectPartManager(ProjectPartType partType)
        {
            foreach (ProjectPartManager projectPart in _projectParts)
            {
                if (projectPart.PartType == partType)
                {
                    return projectPart;
                }
            }

            return null;
        }

        internal void Refresh()
        {
            // Only managers already created are refreshed. Refresh does not build them.
            if (_linkConfigsMng != null)
            {
                _linkConfigsMng.Refresh();
            }

            if (_calcMng != null)
            {
                _calcMng.Refresh();
            }
        }

        /// <summary>
        /// Returns the current PDM project
        /// </summary>
        internal static ProjectManager GetCurrentProject()
        {
            // Lazy singleton. Once built, it is reused until the close event or Uninitialize
            // disposes it and clears it. If no plant project is current, this returns null and the
            // next call tries again.
            if (_currentProject != null)
            {
                return _currentProject;
            }

            // get the current plant project
            PlantProject plantProject = ProjectUtils.GetCurrentPlantProject();
            if (plantProject != null)
            {
                _currentProject = new ProjectManager(plantProject);
            }

            return _currentProject;
        }

        internal static void Initialize()
        {
            //register to Plant-project's SetCurrentProject-Events
            EventInfo eventHandler = ProjectUtils.GetProjectOpenedEvent();
            if (eventHandler != null)
            {
                // The handler is bound by name through reflection, so renaming
                // OnPlantProject_CurrentProjectOpenedEvent breaks this only at runtime. The
                // handler must stay static and match the event's delegate signature.
                Delegate del = Delegate.CreateDelegate(eventHandler.EventHandlerType,  // The type of the delegate to create.
                                                       typeof(ProjectManager),         // The type that declares the handler.
                                                       "OnPlantProject_CurrentProjectOpenedEvent"); // The name of the handler method.

                // A null target is used because the event is static on the plant project side.
                eventHandler.AddEventHandler(null, del);
            }

            //register to Plant-project -Events
            eventHandler = ProjectUtils.GetProjectToBeClosedEvent();
            if (eventHandler != null)
            {
                Delegate del = Delegate.CreateDelegate(eventHandler.EventHandlerType,  // The type of the delegate to create.
                                                       typeof(ProjectManager),         // The type that declares the handler.
                                                       "OnPlantProject_CurrentProjectToBeClosedEvent"); // The name of the handler method.

                eventHandler.AddEventHandler(null, del);
            }
        }
        
        internal static void Uninitialize()
        {
            // deregister to Plant project -events
            EventInfo eventHandler = ProjectUtils.GetProjectOpenedEvent();
            if (eventHandler != null)
            {
                // A fresh delegate built over the same static method compares equal to the one
                // added in Initialize, which is what lets RemoveEventHandler find it.
                Delegate del = Delegate.CreateDelegate(eventHandler.EventHandlerType,  // The type of the delegate to create.
                                                       typeof(ProjectManager),         // The type that declares the handler.
                                                       "OnPlantProject_CurrentProjectOpenedEvent"); // The name of the handler method.

                eventHandler.RemoveEventHandler(null, del);
            }

            //deregister to Plant project-Events
            eventHandler = ProjectUtils.GetProjectToBeClosedEvent();
            if (eventHandler != null)
            {
                Delegate del = Delegate.CreateDelegate(eventHandler.EventHandlerType,  // The type of the delegate to create.
                                                       typeof(ProjectManager),         // The type that declares the handler.
                                                       "OnPlantProject_CurrentProjectToBeClosedEvent"); // The name of the handler method.

                eventHandler.RemoveEventHandler(null, del);
            }

            // The cached project is released here as well as on the close event, so an unload
            // without a close still disposes the part managers.
            if (_currentProject != null)
            {
                _currentProject.Dispose();
                _currentProject = null;
            }

            // reset the collaboration not supported flag at unload/load
            AllModuleSettings.IsCollaborationNotSupportedDialogShown = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// MUST be a public for the implementation of IDisposable
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }


        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                ACPDatabase.ACPRelationshipTypesChanged -= OnACPRelationshipTypesChanged;

                // Every listed part manager is disposed. The Piping manager created outside 3D is
                // never listed, so it is not disposed here.
                foreach (ProjectPartManager projectPart in _projectParts)
                {
                    projectPart.Dispose();
                }

                try
                {
                    // A failure while disposing the properties is ignored so that Dispose never
                    // throws. The part managers have already been disposed by this point.
                    _projProperties?.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }
        
        /// <summary>
        /// The error is logged and ignored, so a locked or read-only settings file does not stop
        /// the project from opening.
        /// </summary>
        private void DeleteProjectSettingsFile()
        {
            string projFolder = Path.GetDirectoryName(_plantProject.FileName);
            if (string.IsNullOrEmpty(projFolder))
            {
                return;
            }

            try
            {
                string projSettingsFile = Path.Combine(projFolder, "PlantToolsSettings.xml");
                if (File.Exists(projSettingsFile))
                {
                    File.Delete(projSettingsFile);
                }
            }
            catch (Exception ex)
            {
                Log.Error("[LoadProjectSettings] - caught away exception", ex);
            }
        }

        private static void CheckNotifyNewDataCacheFolder(string projectPath)
        {
            string cachePath;
            bool notify;
            // Both out values come from the move check. The message box is shown only when it asks
            // for a notification, and it is formatted with the new cache path.
            DataManagerLocationUpdater.CheckMoveDataCacheFiles(projectPath, out cachePath, out notify);

            if (notify)
            {
                System.Windows.Forms.MessageBox.Show(string.Format(PlantToolsResources.DataCacheNewLocationNotification,
                                                                   cachePath),
                                                     PlantToolsResources.ApplicationPDM_Name,
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Forwards the settings change with this instance as the sender.
        /// </summary>
        private void OnProjSettings_LogSettingsChanged(object sender, EventArgs e)
        {
            if (ProjectSettingsChanged != null)
            {
                ProjectSettingsChanged(this, e);
            }

        }

        /// <summary>
        /// event raised when old project is about to be closed and new project is about to be opened (or menu File/New clicked) 
        /// </summary>
        private static void OnPlantProject_CurrentProjectToBeClosedEvent()
        {
            // Disposal sits inside the null check on subscribers. If nothing subscribed to
            // CurrentProjectClosing, _currentProject is not disposed here, and the next
            // GetCurrentProject returns the old instance.
            if (CurrentProjectClosing != null)
            {
                try
                {
                    // Subscriber exceptions are logged and swallowed, so one failing listener
                    // cannot stop the cached project from being disposed.
                    CurrentProjectClosing(null, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                   Log.Error("[OnPlantProject_CurrentProjectToBeClosedEvent]",ex);
                }

                if (_currentProject != null)
                {
                    // Subscribers run before disposal, so they can still use the current project
                    // while handling CurrentProjectClosing.
                    _currentProject.Dispose();
                    _currentProject = null;
                }
            }
        }
        
        /// <summary>
        /// event raised when current project is opened
        /// </summary>
        private static void OnPlantProject_CurrentProjectOpenedEvent()
        {
            if (ProjectOpened != null)
            {
                try
                {
                    // Exceptions from listeners are logged and swallowed, so they never reach the
                    // host's open sequence.
                    ProjectOpened(null, EventArgs.Empty);
                }
                catch (Exception ex)
                {
                    Log.Error("[OnPlantProject_CurrentProjectOpenedEvent]", ex);
                }
            }
        }

        #endregion

        /// <summary>
        /// Parts are searched in list order and the first result other than -1 wins. -1 means the
        /// GUID was not found in any part.
        /// </summary>
        public long GetObjectId(string guid)
        {
            foreach (ProjectPartManager partMng in _projectParts)
            {
                long objectId = partMng.GetObjectId(guid);
                if (objectId != -1)
                    return objectId;
            }
            return -1;
        }

        /// <summary>
        /// Returns the first non-empty GUID from the parts in list order. It is null if no part
        /// knows the id.
        /// </summary>
        public string GetObjectGuid(PlantObjectId plantObjId)
        {
            string objectGuid = null;

            foreach (ProjectPartManager partMng in _projectParts)
            {
                string objGuid = partMng.GetObjectGuid(plantObjId);
                if (string.IsNullOrEmpty(objGuid) == false)
                {
                    objectGuid = objGuid;
                    break;
                }
            }

            return objectGuid;
        }

        public string GetObjectGuid(int rowId)
        {
            string objectGuid = null;

            foreach (ProjectPartManager partMng in _projectParts)
            {
                string objGuid = partMng.GetObjectGuid(rowId);
                if (string.IsNullOrEmpty(objGuid) == false)
                {
                    objectGuid = objGuid;
                    break;
                }
            }

            return objectGuid;
        }

        /// <summary>
        /// dwgGuid keeps whatever the last queried part wrote to it. On a miss it may be non-null
        /// even though PlantObjectId.Null is returned.
        /// </summary>
        public PlantObjectId GetPlantObjectId(string objGuid, out string dwgGuid, string objTypeString)
        {
            dwgGuid = null;
            PlantObjectId objId = PlantObjectId.Null;

            foreach (ProjectPartManager partMng in _projectParts)
            {
                objId = partMng.GetPlantObjectId(objGuid, out dwgGuid, objTypeString);
                if (objId.IsValid)
                {
                    return objId;
                }
            }

            return PlantObjectId.Null;
        }

        private void OnACPRelationshipTypesChanged(object sender, ACPRelationshipTypesChangedArgs e)
        {
            // A file name from the event's relationship types is preferred. Otherwise the project
            // file for the event's part type is used.
            ICollaborationUtils collaborationUtils = SettingsManager.Instance.CollaborationUtils;

            string resourceName = null;
            if (e.RelationshipTypes != null)
            {
                resourceName = e.RelationshipTypes.CalcFileName;
            }
            else
            {
                resourceName = ACPRelationshipTypes.Instance.ProjectRelationshipTypesFileName(e.PartType);
            }

            // A file kept in the project's PlantTools.zip is checked out, in and downloaded as the zip.
            var zip = new PTZipFileManager(ACPRelationshipTypes.ProjectFolderPath);
            resourceName = zip.IsPathInZip(resourceName) ? zip.GetZipFilePath() : resourceName;

            // Collaboration calls happen only when collaboration utilities exist, the project is a
            // collaboration project and a file name is known. Without these, the modes below
            // either do nothing or just save locally.
            bool inCollaborationMode = collaborationUtils != null
                                       && collaborationUtils.IsCollaborationProject()
                                       && !string.IsNullOrWhiteSpace(resourceName);

            switch (e.Mode)
            {
                case ACPRelationshipTypesChangedArgs.CollaborationMode.Download:
                    if (inCollaborationMode)
                    {
                        collaborationUtils.Download(resourceName, true);
                    }

                    break;

                case ACPRelationshipTypesChangedArgs.CollaborationMode.CheckOutCheckInAfterChanges:
                    // The order is check out, then save, then check in, so the cloud copy is
                    // locked before the local file is overwritten. Local changes are saved even
                    // outside collaboration.
                    if (e.RelationshipTypes != null && e.RelationshipTypes.HasChanges())
                    {
                        if (inCollaborationMode)
                        {
                            collaborationUtils.CheckOut(resourceName, null);
                        }

                        e.RelationshipTypes.Save(false);

                        if (inCollaborationMode)
                        {
                            // The last argument is false in every AddOrCheckIn call here.
                            collaborationUtils.AddOrCheckIn(new string[] { resourceName }, null, false);
                        }
                    }

                    break;

                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudAddOrCheckIn:
                    if (inCollaborationMode)
                    {
                        collaborationUtils.AddOrCheckIn(new string[] { resourceName }, null, false);
                    }

                    break;

                case ACPRelationshipTypesChangedArgs.CollaborationMode.CloudCheckOut:
                    if (inCollaborationMode)
                    {
                        collaborationUtils.CheckOut(resourceName, null);
                    }

                    break;
            }
        }

        public IClassDefinition GetConfigClassDefinition(ClassType classType, string className)
        {
            IClassDefinition classDef = null;

            try
            {
                // A null or empty class name returns null without querying any database.
                if (!string.IsNullOrEmpty(className))
                {
                    // Since the class names for DataCache drawing information can vary by location in the
                    // P&ID project, always return the same generic class name for it.
                    if (className.Equals("PnPDrawings"))
                    {
                        if (classType == ClassType.PID && PnIdProjectPart != null && PnIdProjectPart.Database != null)
                        {
                            classDef = PnIdProjectPart.Database.GetDrawingsClassDefinition();
                        }
                        else if (classType == ClassType.P3D && PipingProjectPart != null && PipingProjectPart.Database != null)
                        {
                            classDef = PipingProjectPart.Database.GetDrawingsClassDefinition();
                        }
                        else if (classType == ClassType.ORTHO && OrthoProjectPart != null && OrthoProjectPart.Database != null)
                        {
                            classDef = OrthoProjectPart.Database.GetDrawingsClassDefinition();
                        }
                    }
                    // other class type
                    else if (classType == ClassType.PID && PnIdProjectPart != null && PnIdProjectPart.Database != null)
                    {
                        classDef = PnIdProjectPart.Database.GetClassDefinition(className);
                    }
                    else if (classType == ClassType.P3D && PipingProjectPart != null && PipingProjectPart.Database != null)
                    {
                        classDef = PipingProjectPart.Database.GetClassDefinition(className);
                    }
                }

                return classDef;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                // The exception is logged and then rethrown unchanged, so callers still see the
                // failure.
                throw;
            }
        }
    }
}
