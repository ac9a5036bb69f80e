/*
 * Coordinates one source project, a list of target project paths and a sync configuration through
 * the presync, sync and check-in steps. The expected order is SetSyncConfiguration first, because
 * the SourceProjectPath setter passes the configuration on. Then set the source path and
 * TargetProjects, and call Presync. Presync builds one ProjectSynchronizer per target into a
 * shared list, and Synchronize, CheckIn, UndoCheckOut and GetPresyncResult then walk that list in
 * target order. Status events from every synchronizer are re-raised through the manager's own
 * StatusEvent, and presync progress goes out through PresyncProgressEvent.
 */
using FenroNor.PlantSync;
using FenroNor.PlantSyncCommon;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using FenroNor.AcPlant;
using log4net;

namespace FenroNor.PlantSync
{
    /// <summary>
    /// Progress notification emitted by <see cref="SyncManager.PresyncProgressEvent"/>.
    /// </summary>
    public enum PresyncProgressKind
    {
        /// <summary>Source project is being loaded.</summary>
        Loading,
        /// <summary>Each target project is being diffed against source. <see cref="PresyncProgressEventArgs.TotalSteps"/> and <see cref="PresyncProgressEventArgs.ProjectCount"/> are set.</summary>
        StepsKnown,
        /// <summary>A presync step has started for one target project.</summary>
        ProjectStarted
    }

    /// <summary>
    /// Kind is fixed at construction; the other properties are filled by object initializers, and
    /// only those that matter for that kind are set.
    /// </summary>
    public class PresyncProgressEventArgs : EventArgs
    {
        public PresyncProgressEventArgs(PresyncProgressKind kind)
        {
            Kind = kind;
        }

        public PresyncProgressKind Kind { get; private set; }

        /// <summary>Project being presynced (for <see cref="PresyncProgressKind.ProjectStarted"/>).</summary>
        public string ProjectName { get; set; }

        /// <summary>Zero-based index of the target project being presynced.</summary>
        public int ProjectIndex { get; set; }

        /// <summary>Total number of target projects being diffed.</summary>
        public int ProjectCount { get; set; }

        /// <summary>Total number of unit "steps" — one per synchronized category item across all target projects.</summary>
        public int TotalSteps { get; set; }

        /// <summary>
        /// Short status text, set for the <see cref="PresyncProgressKind.Loading"/> event.
        /// </summary>
        public string Detail { get; set; }
    }

    public class SyncManager
    {
        /// <summary>
        /// Fetched from LogHelper on each access rather than cached in a field.
        /// </summary>
        static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }

        /// <summary>
        /// Filled by Presync in the same order as TargetProjects and emptied by
        /// ClearProjectSyncerList; a synchronizer's list index is the position it reports in
        /// progress.
        /// </summary>
        private readonly List<ProjectSynchronizer> _prjSyncerList = new List<ProjectSynchronizer>();

        private SyncPlantProject _srcProject;

        private SyncConfiguration _syncConfiguration;

        /// <summary>
        /// True when the source object came from SyncPlantProject.GetAcadCurrentProject; a project
        /// flagged this way is never closed by this class, only dropped.
        /// </summary>
        private bool _srcProjectIsCurrentPrj;

        public event EventHandler<StatusEventArgs> StatusEvent;

        /// <summary>
        /// Raised during <see cref="Presync"/> to report per-target progress and total steps.
        /// </summary>
        public event EventHandler<PresyncProgressEventArgs> PresyncProgressEvent;

        /// <summary>
        /// Returns true if the sync manager has an initialized source project and target projects
        /// </summary>
        public bool HasAllData
        {
            // ValidateData is reached only after the configuration has been null-checked; an empty
            // target list also makes this false, so Presync does nothing.
            get { return _srcProject != null && TargetProjects != null && TargetProjects.Count > 0 && _syncConfiguration != null && _syncConfiguration.ValidateData(); }
        }

        public string SourceProjectName
        {
            get
            {
                return _srcProject == null ? string.Empty : _srcProject.Name;
            }
        }

        public string SourceProjectVersion
        {
            get
            {
                return _srcProject == null ? string.Empty : _srcProject.Version;
            }
        }

        public string SourceProjectDescription
        {
            get
            {
                return _srcProject == null ? string.Empty : _srcProject.Description;
            }
        }

        public string SourceProjectPath
        {
            get
            {
                return _srcProject == null ? string.Empty : _srcProject.ProjectPath;
            }
            // Any previous source is released first, so an empty value leaves the manager with no
            // source project at all.
            set
            {
                //Close open project if applicable
                if (_srcProject != null)
                {
                    if (!_srcProjectIsCurrentPrj)
                        _srcProject.Close();

                    _srcProject = null;
                }

                if (string.IsNullOrEmpty(value))
                    return;

                SyncPlantProject currentPrj;
                // A path equal to the current project's FilePath, as judged by
                // PathHelper.ArePathsEqual, reuses that open project object instead of opening a
                // second copy of it.
                if (!string.IsNullOrEmpty(value) &&
                    (currentPrj = SyncPlantProject.GetAcadCurrentProject(_syncConfiguration)) != null &&
                    PathHelper.ArePathsEqual(value, currentPrj.FilePath))
                {
                    _srcProjectIsCurrentPrj = true;
                    _srcProject = currentPrj;
                }
                else
                {
                    _srcProjectIsCurrentPrj = false;
                    _srcProject = new SyncPlantProject(value, _syncConfiguration);
                }
            }
        }

        /// <summary>
        /// Holds project file paths; CheckIn and UndoCheckOut take the directory of each entry.
        /// Clear sets it to null.
        /// </summary>
        public StringCollection TargetProjects 
        { 
            get; 
            set; 
        }

        public bool SourceProjectValid
        {
            get { return _srcProject != null; }
        }

        public string SyncConfigurationName
        {
            get
            {
                return _syncConfiguration == null ? string.Empty : _syncConfiguration.Name;
            }
        }

        /// <summary>
        /// Runs over the synchronizers made by the last Presync, passing each its index and the
        /// total for progress; with no prior Presync the list is empty and so is the result.
        /// </summary>
        public List<ProjectSyncResult> Synchronize(string backupFileNameFormat, bool archiveBackupFile)
        {
            var results = new List<ProjectSyncResult>();

            for (int i = 0; i < _prjSyncerList.Count; i++)
            {
                var prj = _prjSyncerList[i];
                var syncResult = prj.Synchronize(backupFileNameFormat, archiveBackupFile, i, _prjSyncerList.Count);
                results.Add(syncResult);
            }

            return results;
        }

        /// <summary>
        /// Check-in runs only if at least one target's directory is a collaboration project; once
        /// any target qualifies, every synchronizer gets CheckIn with its index and the total.
        /// </summary>
        public void CheckIn()
        {
            bool doCheckIn = false;

            foreach (string prj in TargetProjects)
            {
                if (Utils.IsCollaborationProject(System.IO.Path.GetDirectoryName(prj)))
                {
                    doCheckIn = true;
                    break;
                }
            }

            if (!doCheckIn)
                return;

            for (int i = 0; i < _prjSyncerList.Count; ++i)
            {
                var prj = _prjSyncerList[i];
                prj.CheckIn(i, _prjSyncerList.Count);
            }
        }

        /// <summary>
        /// Uses the same gate as CheckIn: a single collaboration target is enough to make every
        /// synchronizer undo its check-out.
        /// </summary>
        public void UndoCheckOut()
        {
            bool doUndoCheckOut = false;

            foreach (string prj in TargetProjects)
            {
                if (Utils.IsCollaborationProject(System.IO.Path.GetDirectoryName(prj)))
                {
                    doUndoCheckOut = true;
                    break;
                }
            }

            if (!doUndoCheckOut)
                return;

            foreach (var prjSyncer in _prjSyncerList)
            {
                prjSyncer.UndoCheckOut();
            }
        }

        /// <summary>
        /// Returns silently when HasAllData is false, which leaves the synchronizers from any
        /// earlier run in place.
        /// </summary>
        public void Presync()
        {
            if (!HasAllData)
                return;

            // Closes and unsubscribes the previous run's synchronizers before new ones are built.
            ClearProjectSyncerList();

            RaisePresyncProgress(new PresyncProgressEventArgs(PresyncProgressKind.Loading)
            {
                Detail = string.Format(PlantToolResources.Resources.PlantToolsResources.LoadingProject, _srcProject.FilePath)
            });
            //load source project (if needed)
            RaiseStatusEvent(string.Format(PlantToolResources.Resources.PlantToolsResources.LoadingProject, _srcProject.FilePath), false);
            ReloadSourceProject(); //Reload source project to ensure that removed items after previous presync are removed from this presync
            _srcProject.Refresh(_syncConfiguration, -1, -1);

            for (int i = 0; i < TargetProjects.Count; i++)
            {
                string target = TargetProjects[i];
                RaiseStatusEvent(string.Format(PlantToolResources.Resources.PlantToolsResources.LoadingProject, target), false);
                // The handler is attached before the synchronizer joins the list, so
                // ClearProjectSyncerList can detach it later.
                var prjSyncer = new ProjectSynchronizer(_srcProject, target, _syncConfiguration, i, TargetProjects.Count);
                prjSyncer.StatusEvent += OnPrjSyncer_StatusEvent;
                _prjSyncerList.Add(prjSyncer);
            }

            // Sums CategoryCount over all synchronizers; for example, two targets with 3 and 5
            // categories report TotalSteps = 8.
            int totalSteps = 0;
            foreach (ProjectSynchronizer syncer in _prjSyncerList)
                totalSteps += syncer.CategoryCount;

            RaisePresyncProgress(new PresyncProgressEventArgs(PresyncProgressKind.StepsKnown)
            {
                TotalSteps = totalSteps,
                ProjectCount = _prjSyncerList.Count
            });

            for (int index = 0; index < _prjSyncerList.Count; index++)
            {
                ProjectSynchronizer prjSyncer = _prjSyncerList[index];
                // The static cancel flag is checked before each target. Once it is set, the
                // remaining targets get no ProjectStarted event and no Presync, but they stay in
                // the list and still appear in GetPresyncResult.
                if (SyncCategoryBase.PreSyncCancel)
                    break;
                RaisePresyncProgress(new PresyncProgressEventArgs(PresyncProgressKind.ProjectStarted)
                {
                    ProjectName = prjSyncer.GetTargetProjectName(),
                    ProjectIndex = index,
                    ProjectCount = _prjSyncerList.Count
                });
                prjSyncer.Presync();
            }
        }

        /// <summary>
        /// Raising is skipped when no handler is attached.
        /// </summary>
        private void RaisePresyncProgress(PresyncProgressEventArgs evArgs)
        {
            if (PresyncProgressEvent != null)
                PresyncProgressEvent(this, evArgs);
        }

        /// <summary>
        /// A null or empty path leaves the configuration null, which makes HasAllData false.
        /// </summary>
        public void SetSyncConfiguration(string syncConfigPath)
        {
            _syncConfiguration = null;

            if(!string.IsNullOrEmpty(syncConfigPath))
            {
                _syncConfiguration = SyncConfiguration.FromXmlFile(syncConfigPath);                
            }
        }

        /// <summary>
        /// Returns one result per synchronizer, in target order; after Clear or before any Presync
        /// the list is empty.
        /// </summary>
        public List<ProjectPresyncResult> GetPresyncResult()
        {
            List<ProjectPresyncResult> lst = new List<ProjectPresyncResult>();

            foreach (ProjectSynchronizer syncer in _prjSyncerList)
            {
                lst.Add(syncer.GetPresyncResult());
            }

            return lst;
        }

        /// <summary>
        /// Returns null when GetAcadCurrentProject finds no project.
        /// </summary>
        public string GetCurrentAcadProject()
        {
            var prj = SyncPlantProject.GetAcadCurrentProject(_syncConfiguration);
            return prj == null ? null : prj.FilePath;
        }

        /// <summary>
        /// A failure while closing the source is logged as a warning, so the source reference and
        /// the synchronizer list are still cleared afterwards.
        /// </summary>
        public void Clear()
        {
            TargetProjects = null;
            _syncConfiguration = null;

            if (_srcProject != null)
            {
                try
                {
                    if (!_srcProjectIsCurrentPrj)
                        _srcProject.Close();
                }
                catch (Exception ex)
                {
                    Log.Warn(ex);
                }
                _srcProject = null;
            }
            ClearProjectSyncerList();
        }

        internal SyncPlantProject SourceProject
        {
            get { return _srcProject; }
        }

        private void RaiseStatusEvent(string status, bool isDetailStatus)
        {
            if (StatusEvent != null)
            {
                StatusEventArgs evArgs = new StatusEventArgs(status, isDetailStatus);
                StatusEvent(this, evArgs);
            }
        }

        /// <summary>
        /// Re-raises the synchronizer's event with the manager as sender, so subscribers see one
        /// source for all status messages.
        /// </summary>
        void OnPrjSyncer_StatusEvent(object sender, StatusEventArgs e)
        {
            if (StatusEvent != null)
            {
                StatusEvent(this, e);
            }
        }

        /// <summary>
        /// Handlers are detached before Close, so a closing synchronizer no longer forwards status
        /// through the manager.
        /// </summary>
        private void ClearProjectSyncerList()
        {
            foreach (ProjectSynchronizer syncer in _prjSyncerList)
            {
                syncer.StatusEvent -= OnPrjSyncer_StatusEvent;
                syncer.Close();
            }
            _prjSyncerList.Clear();
        }

        /// <summary>
        /// A project reused from GetAcadCurrentProject is kept as it is; only a project this class
        /// opened itself is closed and opened again.
        /// </summary>
        private void ReloadSourceProject()
        {
            if (_srcProject == null)
                return;

            if (_srcProjectIsCurrentPrj)
            {
                //Dont close source Project if its the current project since its an already open project. 
                return;
            }

            Log.Debug("[ReloadSourceProject] - reloading source project");

            _srcProject.Close();
            // The closed object's FilePath is read to open a fresh project with the current
            // configuration.
            _srcProject = new SyncPlantProject(_srcProject.FilePath, _syncConfiguration);
        }

    }
}
