/*
 * Runs periodic autosave for a form. A Windows Forms timer fires at the configured interval, and
 * each tick asks the IAutoSaveContext whether a project is loaded, has unsaved changes and is free
 * to save. A message filter records the time of the last key or mouse input, so a save waits until
 * the user has been idle for two seconds. While a save is blocked, the timer drops to a 2000 ms
 * retry interval; after a save attempt or an exception it returns to the configured interval.
 * Settings changes re-apply the interval, and Dispose unhooks the settings event, the timer and
 * the filter.
 */
using System;
using System.Diagnostics;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantProjectConfig.Configs.PDMSettings.Utils;
using System.Windows.Forms;

namespace FenroNor.PlantDataManager
{
	/// <summary>
	/// Monitors user activity via Windows message filter.
	/// </summary>
	public class UserActivityMonitor : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int WM_MOUSEMOVE = 0x0200;

		/// <summary>
		/// This starts at construction time, so idle time counts from when the monitor was created
		/// until the first input arrives.
		/// </summary>
		public DateTime LastActivityTime { get; private set; } = DateTime.Now;

		public bool PreFilterMessage(ref Message m)
		{
			// Only key presses and releases, the three mouse-button downs and mouse moves count as
			// activity; mouse-button releases, the wheel and all other messages leave the time
			// unchanged.
			if (m.Msg == WM_KEYDOWN || m.Msg == WM_KEYUP || 
				m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN || m.Msg == WM_MBUTTONDOWN ||
				m.Msg == WM_MOUSEMOVE)
			{
				LastActivityTime = DateTime.Now;
			}
			return false; // Do not filter
		}

		public TimeSpan GetIdleTime()
		{
			return DateTime.Now - LastActivityTime;
		}
	}

	/// <summary>
	/// Manages background autosave operations with idle detection and retry logic.
	/// </summary>
	public class AutoSaveManager : IDisposable
	{
		private static ILog Log => LogHelper.Log();

		private System.Windows.Forms.Timer? _autoSaveTimer;
		private UserActivityMonitor? _activityMonitor;
		/// <summary>
		/// This is the one form allowed to be active when a save runs; any other active form blocks
		/// the save.
		/// </summary>
		private readonly Form _ownerForm;
		private readonly IAutoSaveContext _context;
		
		// 2-second idle threshold
		private const int IdleThresholdSeconds = 2;
		// Retry interval when deferring save
		private const int RetryQueueIntervalMs = 2000; 

		public AutoSaveManager(Form ownerForm, IAutoSaveContext context)
		{
			_ownerForm = ownerForm ?? throw new ArgumentNullException(nameof(ownerForm));
			_context = context ?? throw new ArgumentNullException(nameof(context));

			Log.Info("[AutoSaveManager] Initializing AutoSaveManager...");
			Initialize();
		}

		private void Initialize()
		{
			Log.Debug("[AutoSaveManager] Setting up activity monitor and timer.");
			
			// 1. Setup Activity Monitoring
			_activityMonitor = new UserActivityMonitor();
			// The filter sees messages from the application's message loop before they are
			// dispatched, so input anywhere in the app refreshes the idle clock.
			Application.AddMessageFilter(_activityMonitor);

			// 2. Setup Timer
			_autoSaveTimer = new System.Windows.Forms.Timer();
			_autoSaveTimer.Tick += OnAutoSaveTimer_Tick;
			
			// 3. Load Settings & Subscribe
			UpdateAutosaveSettings();
			// UpdateAutosaveSettings has already run, so the timer matches the current settings
			// even if no change event ever arrives.
			Manager.Instance.Settings.SettingsChanged += OnSettingsChanged;
			Log.Info("[AutoSaveManager] Initialization complete.");
		}

		private void OnSettingsChanged(object? sender, SettingsChangedEventArgs e)
		{
			Log.Debug("[AutoSaveManager] OnSettingsChanged triggered.");
			UpdateAutosaveSettings();
		}

		private void UpdateAutosaveSettings()
		{
			var settings = PlantProjectConfig.SettingsManager.Instance.PDMSettingsEXE.AutosaveSettings;
			Log.Debug($"[AutoSaveManager] UpdateAutosaveSettings - Enabled: {settings.Enabled}, " +
					  $"IntervalMinutes: {settings.IntervalMinutes}, " +
					  $"Current timer interval: {_autoSaveTimer!.Interval}ms, " +
					  $"Timer running: {_autoSaveTimer.Enabled}");
			
			// A zero or negative interval is treated the same as disabled. Example: 5 minutes
			// gives 5 * 60 * 1000 = 300000 ms.
			if (settings.Enabled && settings.IntervalMinutes > 0)
			{
				int intervalMs = settings.IntervalMinutes * 60 * 1000;
				// Only update if interval changed or timer stopped
				if (_autoSaveTimer.Interval != intervalMs || !_autoSaveTimer.Enabled)
				{
					Log.Info($"[AutoSaveManager] Applying interval: {intervalMs}ms ({settings.IntervalMinutes} min). " +
							 $"Previous: {_autoSaveTimer.Interval}ms");
					// Stopping and starting restarts the countdown from the new interval, so a
					// settings change that keeps the interval does not restart it. A timer in
					// retry mode runs at 2000 ms, so any settings change returns it to the
					// standard interval.
					_autoSaveTimer.Stop();
					_autoSaveTimer.Interval = intervalMs;
					_autoSaveTimer.Start();
				}
				else
				{
					Log.Debug($"[AutoSaveManager] Timer already running at correct interval: {intervalMs}ms");
				}
			}
			else
			{
				if (_autoSaveTimer.Enabled)
				{
					Log.Info("[AutoSaveManager] Autosave disabled. Stopping timer.");
					_autoSaveTimer.Stop();
				}
			}
		}

		/// <summary>
		/// This runs on the UI thread through the Windows Forms timer. Because it is async void,
		/// exceptions from the awaited save are caught by the outer catch rather than escaping the
		/// event handler.
		/// </summary>
		private async void OnAutoSaveTimer_Tick(object? sender, EventArgs e)
		{
			try
			{
				// --- PHASE 1: Conditions Assessment ---
				
				// 1. Check if project is loaded
				if (!_context.IsProjectLoaded)
				{
					// If we were queued but project is gone, reset to standard
					if (_autoSaveTimer!.Interval == RetryQueueIntervalMs)
					{
						// Retry mode is recognised only by the interval equalling
						// RetryQueueIntervalMs; a standard interval is a whole number of minutes,
						// so it never equals 2000 ms.
						Log.Debug("[AutoSaveManager] Skipped: No project loaded. Resetting to standard interval.");
						ResetAutosaveTimer();
					}
					return;
				}

				// 2. Check for changes
				if (!_context.HasUnsavedChanges)
				{
					// If we were queued but have no changes, reset to standard
					if (_autoSaveTimer!.Interval == RetryQueueIntervalMs)
					{
						Log.Debug("[AutoSaveManager] No unsaved changes. Resetting to standard interval.");
						ResetAutosaveTimer();
					}
					return;
				}

				// 3. Check Blocking Conditions
				bool isBlocked = false;
				string blockReason = "";

				if (_context.IsAppBusy)
				{
					isBlocked = true;
					blockReason = "App is busy";
				}
				else
				{
					// Check if Form.ActiveForm is not the Main Form (e.g. Dialogs)
					var active = Form.ActiveForm;
					// A null ActiveForm, as when the application is not in the foreground, does
					// not block the save.
					if (active != null && active != _ownerForm)
					{
						isBlocked = true;
						blockReason = "Modal dialog detected: " + active.GetType().Name;
					}
					else if (_activityMonitor!.GetIdleTime().TotalSeconds < IdleThresholdSeconds)
					{
						// Example: the last input came 1.5 s ago, and 1.5 < 2, so the save waits
						// and retries every 2 s until input stops.
						isBlocked = true;
						blockReason = "User active";
					}
				}

				if (isBlocked)
				{
					Log.Debug($"[AutoSaveManager] Save delayed: {blockReason}. Queuing retry (Overdue).");
					QueueRetry();
					return;
				}

				// --- PHASE 2: Execution ---
				Log.Info("[AutoSaveManager] Executing autosave...");
				// Stopping before the await keeps later ticks from starting an overlapping save
				// while PerformAutoSaveAsync runs. ResetAutosaveTimer restarts the timer
				// afterwards, because it restarts a stopped timer.
				if (_autoSaveTimer != null) _autoSaveTimer.Stop();
				bool result = await _context.PerformAutoSaveAsync();
				
				Log.Info($"[AutoSaveManager] Autosave {(result ? "succeeded" : "failed/cancelled")}.");

				// Always reset to standard interval after an attempt
				ResetAutosaveTimer();
			}
			catch (Exception ex)
			{
				Log.Error("[AutoSaveManager] Autosave exception.", ex);
				// Resetting here also restarts a timer that was stopped at the save step, so one
				// failed save does not end autosave.
				ResetAutosaveTimer();
			}
		}

		private void QueueRetry()
		{
			// The switch happens only once; repeated blocked ticks leave the running 2000 ms timer
			// alone, so its countdown is not restarted.
			if (_autoSaveTimer!.Interval != RetryQueueIntervalMs)
			{
				Log.Debug($"[AutoSaveManager] QueueRetry: {_autoSaveTimer.Interval}ms -> {RetryQueueIntervalMs}ms");
				_autoSaveTimer.Stop();
				_autoSaveTimer.Interval = RetryQueueIntervalMs;
				_autoSaveTimer.Start();
			}
		}

		/// <summary>
		/// This ends retry mode even while the timer is running, since 2000 ms never equals the
		/// configured interval. If autosave was disabled in the meantime, the timer is stopped
		/// instead.
		/// </summary>
		private void ResetAutosaveTimer()
		{
			var settings = PlantProjectConfig.SettingsManager.Instance.PDMSettingsEXE.AutosaveSettings;
			if (settings.Enabled && settings.IntervalMinutes > 0)
			{
				int intervalMs = settings.IntervalMinutes * 60 * 1000;
				// Only update if interval changed or timer was in retry mode
				if (_autoSaveTimer!.Interval != intervalMs || !_autoSaveTimer.Enabled)
				{
					_autoSaveTimer.Stop();
					_autoSaveTimer.Interval = intervalMs;
					_autoSaveTimer.Start();
					Log.Debug($"[AutoSaveManager] Timer reset to standard: {intervalMs}ms");
				}
			}
			else if (_autoSaveTimer!.Enabled)
			{
				Log.Debug("[AutoSaveManager] Autosave disabled. Timer stopped.");
				_autoSaveTimer.Stop();
			}
		}

		/// <summary>
		/// Unsubscribing from the settings event stops the singleton Manager holding a reference to
		/// this instance; removing the filter stops input tracking.
		/// </summary>
		public void Dispose()
		{
			Log.Info("[AutoSaveManager] Disposing...");
			Manager.Instance.Settings.SettingsChanged -= OnSettingsChanged;
			
			if (_autoSaveTimer != null)
			{
				_autoSaveTimer.Stop();
				_autoSaveTimer.Dispose();
			}

			if (_activityMonitor != null)
			{
				Application.RemoveMessageFilter(_activityMonitor);
			}
			Log.Info("[AutoSaveManager] Disposed.");
		}
	}
}
