/*
 * Builds the data model for a plant project that has a P&ID part and, in 3D, a Piping part, and
 * owns one DIProjectPartModel per available part. The constructor creates the part models,
 * attaches the Piping database to the P&ID database, subscribes to AutoCAD document events and
 * collects the DataCache files. It warns about files that are already locked and picks the active
 * part from the pending changes. Document events and part-model events are forwarded to every part
 * model or re-raised with this model as sender. Dispose undoes every subscription made here.
 */
using Autodesk.AutoCAD.Runtime;

using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using FenroNor.AcPlant;
using FenroNor.ElriTor;
using FenroNor.ElriTor.ACP;
using FenroNor.PlantDataManagerCommon;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;



namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// DataCache ist nicht abhängig von der PDM-UI.
    /// </summary>
    internal class DIProjectModel :IDisposable
    {
        #region Fields (10)
        // Member
        private static ILog Log => LogHelper.Log();
        /// <summary>
        /// Supplies the plant project, the credentials for DataCache collection, both part managers
        /// and the link-configuration and calculation managers.
        /// </summary>
        private readonly ProjectManager _prjMng;

        // Kindobjekte
        private readonly List<DIProjectPartModel> _projectPartModels =
            new List<DIProjectPartModel>();
        
        // aktueller DataCache-File-Name
        private ProjectChangesManager _changesManager;
        /// <summary>
        /// Replaced by a freshly collected list in the constructor, in RefreshDataCacheFiles and
        /// after a DataCache is deleted.
        /// </summary>
        private List<DataCacheFileInfo> _dataCacheFiles;
        /// <summary>
        /// Set through the property only to null or to an entry that is present in _dataCacheFiles
        /// at that moment.
        /// </summary>
        private DataCacheFileInfo _currentDataCacheFile;

        // Properties
        private ProjectPartType _activePartType;

        #endregion Fields

        #region Constructors (1)
        /// <summary>
        /// The order matters: part models exist before events are wired, the changes manager exists
        /// before its change flags are read, and ActivePartType is set last because its setter
        /// initializes the active part model.
        /// </summary>
        public DIProjectModel(ProjectManager prjMng)
        {
            _prjMng = prjMng;

            // Zweig erstellen                                   
            ProjectPartType activePartType = ProjectPartType.Unknown;
            // Stays null when the project has no P&ID part, which makes the later database attach
            // step skip.
            DIProjectPartModel pidProjectPartModel = null;

            // The P&ID branch runs first, so P&ID becomes the active part whenever it exists.
            if (_prjMng.IsPartTypeAvailable(ProjectPartType.PnId))
            {
                pidProjectPartModel = new DIProjectPartModel(this, _prjMng.PidProjectPartManager);
                _projectPartModels.Add(pidProjectPartModel);

                // Events für Kindobjekte verdrahten
                pidProjectPartModel.SelectedDrawingsChanged += OnPartModel_SelectedDrawingsChanged;
                pidProjectPartModel.ActiveDataViewChanged += OnPartModel_ActiveDataViewChanged;
                pidProjectPartModel.ActiveNodeViewChanged += OnPartModel_ActiveNodeViewChanged;
                activePartType = ProjectPartType.PnId;
            }

            // A Piping part model is only created in a 3D session, even if the project has a
            // Piping part.
            if (Manager.Is3D && _prjMng.IsPartTypeAvailable(ProjectPartType.Piping))
            {
                DIProjectPartModel pipModel = new DIProjectPartModel(this, _prjMng.PipingProjectPartManager);
                _projectPartModels.Add(pipModel);

                // Events für Kindobjekte verdrahten
                pipModel.SelectedDrawingsChanged += OnPartModel_SelectedDrawingsChanged;
                pipModel.ActiveDataViewChanged += OnPartModel_ActiveDataViewChanged;
                pipModel.ActiveNodeViewChanged += OnPartModel_ActiveNodeViewChanged;

                // Piping becomes active only when no P&ID model was added above.
                if (activePartType == ProjectPartType.Unknown)
                {
				    activePartType = ProjectPartType.Piping;
                }

                // Piping-Datenbank an die PID-Datenbank anhängen
                if (pidProjectPartModel != null && pidProjectPartModel.Database != null && pipModel.Database != null)
                {
                    // Both databases must exist. The Piping database is attached to the P&ID
                    // database under the name "Piping".
                    pidProjectPartModel.Database.AttachDatabase("Piping", pipModel.Database);
                }
            }
            

            // DocumentEvents verdrahten
            ConnectToEvents();

            // 1) Liste der Dateien vom DataCacheFilesCollector abholen
            _dataCacheFiles = DataCacheFilesCollector.Collect(
                plantProject:      _prjMng.PlantProject,
                user:              _prjMng.User,
                password:          _prjMng.Password,
                plantProject_:    _prjMng,
                useDataCaches: true,
                downloadDataCaches: false,
                purge:      true
            );

            // 2) Wir prüfen, ob für *irgendein* DataCache bereits LockedOrCheckedOutBy != null ist:
            var lockedFiles = _dataCacheFiles
                .Where(f => !string.IsNullOrEmpty(f.LockedOrCheckedOutBy))
                .ToArray();

            // Falls es mindestens eine gesperrte Datei gibt => Meldung ausgeben, aber mit Fortsetzung
            if (lockedFiles.Length > 0)
            {
                // isCollaborationProject bestimmen
                bool isCollaborationProject = FenroNor.PlantToolsCommon.Utils.IsCollaborationProject(_prjMng.PlantProject.ProjectFolderPath);

                // Only informs the user. Construction continues and locked files stay in the list.
                ShowDataCacheInUseDialog(lockedFiles, isCollaborationProject);
            }

            // DataCache-Klassen erstellen
            _currentDataCacheFile = null;
            // Created after the file list. Its change flags decide the active part below, and its
            // DataCacheDeleted event triggers a new collection.
            _changesManager = new ProjectChangesManager(this);
            _changesManager.DataCacheDeleted += OnChangesManager_DataCacheDeleted;

            // Setzen des aktuellen Buches
            if (activePartType == ProjectPartType.Unknown)
            {
                // Fallback when neither part model was added. The setter only accepts a type that
                // IsPartTypeAvailable finds.
                activePartType = ProjectPartType.PnId;
            }

            // Wenn nur 3D-Änderungen vorliegen, den Piping-Bereich aktivieren
            if (!_changesManager.HasPIDChanges && _changesManager.HasP3DChanges &&
                 IsPartTypeAvailable(ProjectPartType.Piping))
            {
                // Example: no P&ID changes but Piping changes in a project with both parts gives
                // Piping instead of the default P&ID.
                activePartType = ProjectPartType.Piping;
            }

            // Last action: ActivePartType setzen
            ActivePartType = activePartType;
        }
        #endregion Constructors

        #region Events (6)
        /// <summary>
        /// Raised with this model as sender when any part model raises its matching event.
        /// </summary>
        internal event EventHandler ActiveDataViewChanged;
        internal event EventHandler ActiveNodeViewChanged;
        internal event EventHandler SelectedDrawingsChanged;
        internal event EventHandler CurrentDataCacheChanged;

        /// <summary>
        /// Raised only by the ActivePartType setter, after the new part model has been initialized.
        /// </summary>
        internal event EventHandler ActivePartChanged;
        /// <summary>
        /// Raised after the DataCache file list has been replaced.
        /// </summary>
        internal event EventHandler DataCacheFilesChanged;
        #endregion Events

        #region Methods (24)

        // Public Methods (10) 

        public void Dispose()
        {
            // Releases the part models and the changes manager and removes the AutoCAD document
            // handlers.
            Dispose(true);
        }

        /// <summary>
        /// Linear search over the created part models. With no part models it returns false for
        /// every type.
        /// </summary>
        internal bool IsPartTypeAvailable(ProjectPartType partType)
        {
            foreach (DIProjectPartModel po in _projectPartModels)
            {
                if (po.PartType == partType) 
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The setter validates, stores, initializes the new active part model and then notifies
        /// listeners, in that order.
        /// </summary>
        internal ProjectPartType ActivePartType
        {
            get => _activePartType;
            set
            {
                // Assigning the current value does nothing: no initialization and no event.
                if (_activePartType != value)
                {
                    if (!IsPartTypeAvailable(value))
                    {
                        // Thrown before the field changes, so the previous active part stays in
                        // place.
                        throw new PDMException(string.Format(PlantToolsResources.ProjectPartNotAvailable, value));
                    }

                    _activePartType = value;

                    // Uses the new _activePartType through ActivePartModel, so the initialization
                    // runs on the newly selected part.
                    ActivePartModel.Initialize();

                    if (ActivePartChanged != null)
                    {
                        ActivePartChanged(this,EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Null when the project has no P&amp;ID part model.
        /// </summary>
        internal DIProjectPartModel PidProjectPartManagerDi => GetProjectPartManager(ProjectPartType.PnId);

        /// <summary>
        /// Null when no Piping model was created, for example outside 3D.
        /// </summary>
        internal DIProjectPartModel PipingProjectPartManagerDi => GetProjectPartManager(ProjectPartType.Piping);

        /// <summary>
        /// Returns the list instance the field holds now. A caller keeping it will not see the list
        /// that a later refresh puts in its place.
        /// </summary>
        internal List<DataCacheFileInfo> DataCacheFiles => _dataCacheFiles;

        /// <summary>
        /// The setter switches the changes manager to the chosen DataCache file. It then refreshes
        /// the data views and raises CurrentDataCacheChanged.
        /// </summary>
        internal DataCacheFileInfo CurrentDataCacheFile
        {
            get => _currentDataCacheFile;
            set
            {
                // The static Equals also handles null on either side, so setting null twice is a
                // no-op.
                if (!Equals(value, _currentDataCacheFile))
                {
                    try
                    {
                        if (value == null)
                        {
                            // Clearing the selection does not call the changes manager.
                            _currentDataCacheFile = null;
                        }
                        else
                        {
                            // A file that is not in the current list is ignored and the previous
                            // selection stays. The finally block still refreshes and notifies.
                            if (_dataCacheFiles.Contains(value))
                            {
                                string fullFilename = value.FullFileName;
                                // The changes manager is switched before the field changes. If
                                // that call throws, the old file stays current and the exception
                                // propagates after the finally block.
                                _changesManager.SetCurrentDataCache(fullFilename);
                                _currentDataCacheFile = value;
                            }
                        }
                    }
                    finally
                    {
                        RefreshDataViews();

                        CurrentDataCacheChanged?.Invoke(
                            this,
                            EventArgs.Empty);
                    }
                }
            }
        }

        internal ProjectChangesManager ChangesManager => _changesManager;

        /// <summary>
        /// Returns the first part model whose type matches the active type, or null, for example
        /// before the constructor has set the active type.
        /// </summary>
        internal DIProjectPartModel ActivePartModel
        {
            get
            {
                foreach (DIProjectPartModel po in _projectPartModels)
                {
                    if (po.PartType == _activePartType)
                    {
                        return po;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Delegates to the changes manager.
        /// </summary>
        internal void AddDataCache(string username)
        {
            _changesManager.AddDataCache(username);
        }

        /// <summary>
        /// Delegates to the changes manager's UpdateView.
        /// </summary>
        internal void SetDataCaches()
        {
            _changesManager.UpdateView();
        }

        /// <summary>
        /// Delegates to the changes manager.
        /// </summary>
        internal void ClearDataCache()
        {
            _changesManager.ClearDataCache();
        }

        /// <summary>
        /// Collects with useDataCaches false, unlike the constructor, and with purge true. The
        /// current file selection is kept as is.
        /// </summary>
        internal void RefreshDataCacheFiles()
        {
            _dataCacheFiles = DataCacheFilesCollector.Collect(
                plantProject:      _prjMng.PlantProject,
                user:              _prjMng.User,
                password:          _prjMng.Password,
                plantProject_:    _prjMng,
                useDataCaches:      false,
                downloadDataCaches: false,
                purge:      true
            );

            DataCacheFilesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each part model is told whether it is the active one. Only the active part model gets
        /// true.
        /// </summary>
        internal void RefreshDataViews()
        {
            foreach (DIProjectPartModel po in _projectPartModels)
            {
                po.RefreshDataViews(po == ActivePartModel);
            }

            if (CurrentDataCacheChanged != null)
            {
                CurrentDataCacheChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Delegates to the project manager.
        /// </summary>
        internal void Refresh()
        {           
            _prjMng.Refresh();
        }

        /// <summary>
        /// Applies to every part model, not only the active one.
        /// </summary>
        internal void ShowRevisionClouds()
        {
            foreach (DIProjectPartModel po in _projectPartModels)
            {
                po.ShowRevisionClouds();
            }
        }

        /// <summary>
        /// Applies to every part model, not only the active one.
        /// </summary>
        internal void HideRevisionClouds()
        {
            foreach (DIProjectPartModel po in _projectPartModels)
            {
                po.HideRevisionClouds();
            }
        }

        // Eigenschaften von Objekten ermitteln nach Links und Berechnungen die diese benutzen.
        internal List<string> GetLinkConfigUsedProperties(ProjectPartType partType, PlantObjectId objId, string property)
        {
            // Returns null when the project manager has no link-configuration manager.
            LinkConfigurationsManager linkConfigMng = _prjMng.LinkConfigurationsManager;
            return linkConfigMng?.GetLinkConfigUsedProperties(partType, objId, property);
        }

        internal List<string> GetCalculationsUsedProperties(ProjectPartType partType, PlantObjectId objId, string property)
        {
            // Returns null when the project manager has no calculations manager.
            CalculationsManager calcMng = _prjMng.CalculationsManager;
            return calcMng?.GetUsedProperties(partType, objId, property);

        }

        // Private Methods -----------------

        // Dialog öffnen bei Auswahl von Datacache der schon in Nutzung ist
        /// <summary>
        /// Shows a <see cref="GenericDialog"/> if DataCache is already in use. / Zeigt den <see cref="GenericDialog"/> falls
        /// DataCache bereits in Nutzung ist.
        /// </summary>
        /// <param name="files">The DataCache files. / Die Dateien des Daten-Caches</param>
        /// <param name="isCollaborationProject"></param>
        private void ShowDataCacheInUseDialog(DataCacheFileInfo[] files, bool isCollaborationProject)
        {
            // Each text comes in a PlantCloud variant for collaboration projects and a plain
            // DataCache variant for local projects.
            string dialogTitle = isCollaborationProject ?
                        PlantToolsResources.PlantCloud_AlreadyCheckedOut_Main :
                        PlantToolsResources.DataCacheInUseDialog_Main;
            string textMain = isCollaborationProject ?
                        PlantToolsResources.PlantCloud_AlreadyCheckedOut_Content00 :
                        PlantToolsResources.DataCacheInUseDialog_Content00;
            List<string> textMainLines = new List<string> { textMain };
            foreach (var f in files)
            {
                // One line per locked file, built from its display name and the user holding it,
                // with the user wrapped in bold tags.
                textMainLines.Add($@"PDMDataCache_{f.DisplayName}.dcf - <b>{f.LockedOrCheckedOutBy}</b>");
            }

            string textMainJoin = string.Join(Environment.NewLine, textMainLines);
            string textWarning1 = isCollaborationProject ?
                        PlantToolsResources.PlantCloud_AlreadyCheckedOut_Content10 :
                        PlantToolsResources.DataCacheInUseDialog_Content10;
            // This second warning line uses the PlantCloud text in both cases.
            string textWarning2 = PlantToolsResources.PlantCloud_AlreadyCheckedOut_Content11;
            var textWarningLines = new List<string> { textWarning1, textWarning2 };
            string textWarningJoin = string.Join(Environment.NewLine, textWarningLines);
            // The main section and the warning section are joined with "|" into the single content
            // string passed to the dialog.
            string messageContent = string.Join("|", new List<string> { textMainJoin, textWarningJoin });
            GenericDialog.ShowInfo(1180, null, dialogTitle, messageContent);
        }

        /// <summary>
        /// All cleanup runs only when disposing is true.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The AutoCAD handlers are removed before the part models are disposed, so no
                // document event reaches a disposed part model.
                DisconnectFromEvents();

                if (_projectPartModels != null)
                {
                    foreach (DIProjectPartModel po in _projectPartModels)
                    {
                        po.SelectedDrawingsChanged -= OnPartModel_SelectedDrawingsChanged;
                        po.ActiveDataViewChanged -= OnPartModel_ActiveDataViewChanged;
                        po.ActiveNodeViewChanged -= OnPartModel_ActiveNodeViewChanged;

                        // The part model handlers are removed first so that nothing raised during
                        // its disposal is forwarded.
                        po.Dispose();
                    }
                }

                if (_changesManager != null)
                {
                    _changesManager.DataCacheDeleted -= OnChangesManager_DataCacheDeleted;
                    _changesManager.Dispose();
                    // Set to null so that a second Dispose call skips the changes manager.
                    _changesManager = null;
                }
            }
        }

        /// <summary>
        /// The handlers are subscribed on the application-wide DocumentManager. They keep this
        /// instance reachable until DisconnectFromEvents removes them.
        /// </summary>
        private void ConnectToEvents()
        {
            // AcAp-Events
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivated += new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(OnDocumentManager_DocumentActivated);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated += new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(OnDocumentManager_DocumentCreated);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentToBeDestroyed += new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(OnDocumentManager_DocumentToBeDestroyed);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentLockModeChanged += new Autodesk.AutoCAD.ApplicationServices.DocumentLockModeChangedEventHandler(OnDocumentManager_DocumentLockModeChanged);
        }

        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal when they share
        /// the same target and method.
        /// </summary>
        private void DisconnectFromEvents()
        {
            // AcAp-Events
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentActivated -= new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(OnDocumentManager_DocumentActivated);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentCreated -= new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(OnDocumentManager_DocumentCreated);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentToBeDestroyed -= new Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventHandler(OnDocumentManager_DocumentToBeDestroyed);
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.DocumentLockModeChanged -= new Autodesk.AutoCAD.ApplicationServices.DocumentLockModeChangedEventHandler(OnDocumentManager_DocumentLockModeChanged);
        }
        #endregion Methods

        #region Internal PlantProjectManager objects (1)
        /// <summary>
        /// Returns the first part model of the given type, or null if there is none.
        /// </summary>
        private DIProjectPartModel GetProjectPartManager(ProjectPartType partType)
        {
            foreach (DIProjectPartModel po in _projectPartModels)
            {
                if (po.PartType == partType) 
                    return po;
            }

            return null;
        }
        #endregion Plant project managers

        #region Projektdaten (1)
        /// <summary>
        /// Passes through the project manager's utility object.
        /// </summary>
        internal INPOUtils NPOxUtils => _prjMng.NPOxUtils;
        #endregion Projektdaten

        #region AcAp Events (4)
        /// <summary>
        /// The document is forwarded to every part model. An exception is logged and not passed
        /// back to AutoCAD, but it stops the loop for the remaining part models.
        /// </summary>
        private void OnDocumentManager_DocumentLockModeChanged(object sender,  Autodesk.AutoCAD.ApplicationServices.DocumentLockModeChangedEventArgs e)
        {
            try
            {
                foreach (DIProjectPartModel po in _projectPartModels)
                {
                    po.HandleDocument_LockModeChanged(e.Document);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentLockModeChanged]", ex);
            }
        }

        /// <summary>
        /// Same pattern: forward to each part model and log any exception.
        /// </summary>
        private void OnDocumentManager_DocumentToBeDestroyed(object sender,  Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            try
            {
                foreach (DIProjectPartModel po in _projectPartModels)
                {
                    po.HandleDocument_ToBeDestroyed(e.Document);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentToBeDestroyed]", ex);
            }
        }

        /// <summary>
        /// Same pattern: forward to each part model and log any exception.
        /// </summary>
        private void OnDocumentManager_DocumentCreated(object sender,  Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            try
            {
                foreach (DIProjectPartModel po in _projectPartModels)
                {
                    po.HandleDocument_Created(e.Document);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentCreated]", ex);
            }
        }

        private void OnDocumentManager_DocumentActivated(object sender,  Autodesk.AutoCAD.ApplicationServices.DocumentCollectionEventArgs e)
        {
            // An activation without a document is ignored before any part model is called.
            if (e.Document == null) return;

            try
            {
                foreach (DIProjectPartModel po in _projectPartModels)
                {
                    po.HandleDocument_Activated(e.Document);
                }
            }
            catch (System.Exception ex)
            {
                Log.Error("[OnDocumentManager_DocumentActivated]", ex);
            }
        }
        #endregion AcAp Events (4)

        #region DataCache Events (1)
        /// <summary>
        /// Clears the selection directly instead of through the property, so neither
        /// SetCurrentDataCache nor CurrentDataCacheChanged runs. It then recollects with purge
        /// false.
        /// </summary>
        private void OnChangesManager_DataCacheDeleted(object sender, EventArgs e)
        {
            _currentDataCacheFile = null;
            _dataCacheFiles = DataCacheFilesCollector.Collect(
                plantProject:      _prjMng.PlantProject,
                user:              _prjMng.User,
                password:          _prjMng.Password,
                plantProject_:    _prjMng,
                useDataCaches:      false,
                downloadDataCaches: false,
                purge:      false
            );

            DataCacheFilesChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region DI Plugin Events (4)
        /// <summary>
        /// Re-raised with this model as sender and the part model's original event args.
        /// </summary>
        private void OnPartModel_ActiveNodeViewChanged(
                    object sender, EventArgs e)
        {
            ActiveNodeViewChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Re-raised with this model as sender and the part model's original event args.
        /// </summary>
        private void OnPartModel_ActiveDataViewChanged(
                    object sender, EventArgs e)
        {
            ActiveDataViewChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Re-raised with this model as sender and the part model's original event args.
        /// </summary>
        private void OnPartModel_SelectedDrawingsChanged(
                    object sender, EventArgs e)
        {
            SelectedDrawingsChanged?.Invoke(this, e);
        }
        #endregion Events
    }
}
