/*
 * Runs periodic auto-saves of the loaded project. A Windows Forms timer fires at the configured
 * interval, and each tick asks IAutoSaveContext whether a project is loaded and has unsaved
 * changes. The save is put off while the app is busy, while another form is active, or while input
 * was seen within the idle threshold. A put-off save switches the timer to a short retry interval,
 * and the timer's Interval alone records whether it is in that retry state. After a save, a
 * failure or an abandoned retry, the configured interval is restored. Settings changes re-apply
 * the interval until Dispose unsubscribes.
 */
using FenroNor.PlantProjectConfig;
using System;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager
{
    /// <summary>
    /// Manages the auto-save functionality including idle detection and retry logic.
    /// </summary>
    public class AutoSaveManager : IDisposable
    {
        #region (private) Fields

        private Timer? _autoSaveTimer;
        private UserActivityMonitor? _activityMonitor;
        private readonly Form _ownerForm;
        private readonly IAutoSaveContext _context;
        
        /// <summary>
        /// Idle seconds needed before a save may run; an idle time below this counts as the user
        /// being active.
        /// </summary>
        private const int IdleThresholdSeconds = 2;
        /// <summary>
        /// Retry interval, also used as the retry-state marker. The configured interval is whole
        /// minutes (for example 1 min gives 60000 ms), so it can never equal 2000 ms and the two
        /// states stay distinguishable.
        /// </summary>
        private const int RetryQueueIntervalMs = 2000;

        #endregion

        #region (private) Properties

        private static log4net.ILog Log { get { return PlantToolLogger.LogHelper.Log(); } }

        #endregion

        #region Constructor

        /// <summary>
        /// Construction registers an application message filter and subscribes to settings changes,
        /// so Dispose must be called to undo both.
        /// </summary>
        public AutoSaveManager(Form ownerForm, IAutoSaveContext context)
        {
            _ownerForm = ownerForm ?? throw new ArgumentNullException(nameof(ownerForm));
            _context = context ?? throw new ArgumentNullException(nameof(context));

            Log.Info("[AutoSaveManager] Initializing AutoSaveManager...");
            Initialize();
        }

        #endregion

        #region Initialize

        private void Initialize()
        {
            Log.Debug("[AutoSaveManager] Setting up activity monitor and timer.");
            _activityMonitor = new UserActivityMonitor();
            // The filter sees every message pumped on the application thread, so input in any form
            // updates the idle time, not just input in the owner form.
            Application.AddMessageFilter(_activityMonitor);

            _autoSaveTimer = new Timer();
            // This is the Windows Forms timer, so Tick runs on the UI thread and can read
            // Form.ActiveForm and the context directly.
            _autoSaveTimer.Tick += OnAutoSaveTimer_Tick;
            
            // Initial setup
            UpdateAutosaveSettings();
            
            // Subscribe to settings changes
            Manager.Instance.Settings.SettingsChanged += OnSettingsChanged;
            
            Log.Info("[AutoSaveManager] Initialization complete.");
        }

        private void OnSettingsChanged(object? sender, PlantProjectConfig.Configs.PDMSettings.Utils.SettingsChangedEventArgs e)
        {
            Log.Debug("[AutoSaveManager] OnSettingsChanged triggered.");
            UpdateAutosaveSettings();
        }

        #endregion

        #region Settings & Logic

        private void UpdateAutosaveSettings()
        {
            var settings = SettingsManager.Instance.PDMSettingsEXE.AutosaveSettings;

            Log.Debug($"[AutoSaveManager] UpdateAutosaveSettings - Enabled: {settings.Enabled}, " +
                                $"IntervalMinutes: {settings.IntervalMinutes}, " +
                                $"Current timer interval: {_autoSaveTimer!.Interval}ms, " +
                                $"Timer running: {_autoSaveTimer.Enabled}");

            if (settings.Enabled && settings.IntervalMinutes > 0)
            {
                // Minutes become milliseconds, for example 5 min gives 5 * 60 * 1000 = 300000 ms.
                int newInterval = settings.IntervalMinutes * 60 * 1000;
                // Restart if changing OR if not running
                if (_autoSaveTimer!.Interval != newInterval || !_autoSaveTimer.Enabled)
                {
                    Log.Info($"[AutoSaveManager] Applying interval: {newInterval}ms ({settings.IntervalMinutes} min). " + 
                                        $"Previous: {_autoSaveTimer!.Interval}ms");
                    // Stopping before setting Interval and starting again makes the countdown
                    // begin from the new value.
                    _autoSaveTimer.Stop();
                    _autoSaveTimer.Interval = newInterval;
                    _autoSaveTimer.Start();
                }
                else
                {
                    Log.Debug($"[AutoSaveManager] Timer already running at correct interval: {newInterval}ms");
                }
            }
            else
            {
                // Autosave disabled, or an interval of zero or less, only stops the timer and
                // leaves Interval unchanged.
                if (_autoSaveTimer!.Enabled)
                {
                    Log.Info("[AutoSaveManager] Autosave disabled. Stopping timer.");
                    _autoSaveTimer.Stop();
                }
            }
        }

        /// <summary>
        /// An async void handler has no caller to catch its exceptions, so every failure is caught
        /// below and still ends in ResetAutosaveTimer.
        /// </summary>
        private async void OnAutoSaveTimer_Tick(object? sender, EventArgs? e)
        {
            try
            {
                // 1. Basic Requirements Checks
                if (!_context.IsProjectLoaded)
                {
                    // With nothing to save, a pending retry is dropped; in the normal state the
                    // timer simply keeps running.
                    if (_autoSaveTimer!.Interval == RetryQueueIntervalMs) // If we are in retry state
                    {
                        Log.Debug("[AutoSaveManager] Skipped: No project loaded. Resetting to standard interval.");
                        ResetAutosaveTimer();
                    }
                    return;
                }

                if (!_context.HasUnsavedChanges)
                {
                    if (_autoSaveTimer!.Interval == RetryQueueIntervalMs) // If we are in retry state
                    {
                        Log.Debug("[AutoSaveManager] No unsaved changes. Resetting to standard interval.");
                        ResetAutosaveTimer();
                    }
                    return;
                }

                // 2. Check Conditions (Busy, Modal, Active)
                bool isBlocked = false;
                string blockReason = "";

                // Check App Busy
                if (_context.IsAppBusy)
                {
                    isBlocked = true;
                    blockReason = "App is busy";
                }
                else
                {
                    // Check Modal Dialogs
                    var activeForm = Form.ActiveForm;
                    // A null ActiveForm means the application is not in the foreground, and that
                    // does not block, so saves can run while the user works elsewhere.
                    if (activeForm != null && activeForm != _ownerForm)
                    {
                        isBlocked = true;
                        blockReason = $"Modal dialog detected: {activeForm.GetType().Name}";
                    }
                    // Check User Active
                    else if (_activityMonitor!.GetIdleTime().TotalSeconds < IdleThresholdSeconds)
                    {
                        isBlocked = true;
                        blockReason = "User active";
                    }
                }

                if (isBlocked)
                {
                    Log.Debug($"[AutoSaveManager] Save delayed: {blockReason}. Queuing retry (Overdue).");
                    // A blocked save is retried every 2 s until the conditions clear, instead of
                    // waiting a full interval.
                    QueueRetry();
                    return;
                }

                // 3. Execute Save
                Log.Info("[AutoSaveManager] Executing autosave...");
                // Stopping before the await keeps further ticks from starting a second save while
                // this one runs. Because Enabled is then false, ResetAutosaveTimer always restarts
                // the timer afterwards.
                _autoSaveTimer!.Stop();
                
                bool success = await _context.PerformAutoSaveAsync();
                
                Log.Info($"[AutoSaveManager] Autosave {(success ? "succeeded" : "failed/cancelled")}.");

                // 4. Success/Failure State
                ResetAutosaveTimer();
            }
            catch (Exception ex)
            {
                Log.Error("[AutoSaveManager] Autosave exception.", ex);
                // Restarting here keeps autosave going after a failed save instead of leaving the
                // timer stopped.
                ResetAutosaveTimer(); 
            }
        }
        
        private void QueueRetry()
        {
            // If the timer is already in the retry state, repeated blocked ticks leave it running
            // unchanged.
            if (_autoSaveTimer!.Interval != RetryQueueIntervalMs)
            {
                Log.Debug($"[AutoSaveManager] QueueRetry: {_autoSaveTimer!.Interval}ms -> {RetryQueueIntervalMs}ms");
                _autoSaveTimer!.Stop();
                _autoSaveTimer!.Interval = RetryQueueIntervalMs;
                _autoSaveTimer.Start();
            }
        }
        
        /// <summary>
        /// This is what ends the retry state. Since the configured interval never equals 2000 ms, a
        /// retrying timer is always restarted at the configured interval, and an already running
        /// timer at that interval is left alone.
        /// </summary>
        private void ResetAutosaveTimer()
        {
            // Recalculate interval from current settings
            var settings = SettingsManager.Instance.PDMSettingsEXE.AutosaveSettings;
            
            if (settings.Enabled && settings.IntervalMinutes > 0)
            {
                int newInterval = settings.IntervalMinutes * 60 * 1000;
                if (_autoSaveTimer!.Interval != newInterval || !_autoSaveTimer.Enabled)
                {
                    _autoSaveTimer!.Stop();
                    _autoSaveTimer!.Interval = newInterval;
                    _autoSaveTimer!.Start();
                    Log.Debug($"[AutoSaveManager] Timer reset to standard: {newInterval}ms");
                }
            }
            else
            {
                if (_autoSaveTimer!.Enabled)
                {
                    Log.Debug("[AutoSaveManager] Autosave disabled. Timer stopped.");
                    _autoSaveTimer!.Stop();
                }
            }
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Log.Info("[AutoSaveManager] Disposing...");
            // Unsubscribing first stops a later settings change from reaching the timer after it
            // is disposed.
            Manager.Instance.Settings.SettingsChanged -= OnSettingsChanged;

            if (_autoSaveTimer != null)
            {
                _autoSaveTimer.Stop();
                _autoSaveTimer.Dispose();
            }
            
            if (_activityMonitor != null)
            {
                // The monitor holds no resources of its own; removing the filter is enough to stop
                // it receiving messages.
                Application.RemoveMessageFilter(_activityMonitor);
            }
            
            Log.Info("[AutoSaveManager] Disposed.");
        }
        
        #endregion
    }
}
