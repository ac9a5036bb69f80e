/*
 * Shows a modal progress dialog for a drawing import on its own STA thread, while the caller does
 * the import on its own thread. The caller reports progress through SetTotalsIfUnknown,
 * StepDrawing, AddSkippedDrawing and AddResult, which all write counters under _sync. A 250 ms
 * timer on the dialog thread copies those counters under the same lock and refreshes the text, the
 * bar and the elapsed/remaining times. Finish takes a snapshot of the totals, closes the dialog
 * and joins its thread, then shows a summary box. Dispose only releases the shown signal.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolLogger;
using log4net;
using Timer = System.Windows.Forms.Timer;

namespace FenroNor.PlantDataManagerPlugin
{
	// PDM Import progress on its own STA thread; callers use StepDrawing, AddResult and Finish.
	internal sealed class ImportProgressSession : IDisposable
	{
		// logging
		private static ILog Log => LogHelper.Log();

		// UI thread
		private Thread _uiThread;
		private ProgressDialog _dialog;
		private Timer _timer;

		// session state
		private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
		private readonly object _sync = new object();
		/// <summary>
		/// Set when the dialog is shown, or when the dialog thread exits. This lets the
		/// constructor's wait end early, and it still ends if building the dialog failed.
		/// </summary>
		private readonly ManualResetEventSlim _shown = new ManualResetEventSlim(false);
		/// <summary>
		/// When no drawing count is known, _total is 1 and _totalKnown is false, so the dialog
		/// still gets a nonzero maximum.
		/// </summary>
		private int _total;
		private bool _totalKnown;
		private int _processed;
		private string _currentText;
		private int _currentChangeCount;
		private int _unitsTotal;
		private int _unitsProcessed;
		private int _unitsCompleted;
		/// <summary>
		/// Stopwatch seconds at the start of the latest drawing, which is the time spent on all
		/// earlier drawings. The remaining-time estimate divides it by the finished drawings or
		/// changes.
		/// </summary>
		private double _completedElapsedSeconds;
		private readonly bool _isPrimaryImport;

		// operation result
		private int _changesApplied;
		private int _excludedTotal;
		private readonly List<string> _skipped = new List<string>();

		// start the progress window with known drawing and/or change totals
		public ImportProgressSession(int totalDrawings = 0, int totalChanges = 0, bool isPrimaryImport = false)
		{
			_isPrimaryImport = isPrimaryImport;
			_totalKnown = totalDrawings > 0;
			_total = _totalKnown ? totalDrawings : 1;
			_unitsTotal = totalChanges > 0 ? totalChanges : 0;
			_currentText = PlantToolsResources.ImportProgress_Prepare;

			// Runs as a background thread, so an open dialog does not keep the process alive.
			// Windows Forms needs the STA apartment.
			_uiThread = new Thread(RunDialogThread) { IsBackground = true, Name = "PDM Import Progress" };
			_uiThread.SetApartmentState(ApartmentState.STA);
			_uiThread.Start();

			// Waits at most two seconds for the dialog to appear, then continues even if it has
			// not.
			_shown.Wait(TimeSpan.FromSeconds(2));
		}


		// UI thread
		private void RunDialogThread()
		{
			try
			{
				_dialog = new ProgressDialog(
					PlantToolsResources.PDMImport_Progress_Header,
					PlantToolsResources.PDMImport_Progress_Description,
					PlantToolsResources.PDMImport_Progress_Phase,
					PlantToolsResources.ImportProgress_Prepare,
					_total,
					showPercentage: true)
				{
					AllowCancel = true,
					StartPosition = FormStartPosition.CenterScreen
				};

				_timer = new Timer { Interval = 250 };
				_timer.Tick += OnRefreshTick;

				// The timer starts only once the dialog is shown, so ticks never touch a form that
				// is not yet on screen.
				_dialog.Shown += (s, e) => { _timer.Start(); _shown.Set(); };
				// This call runs the message loop on this thread until Close marshals a Close call
				// here.
				_dialog.ShowDialog();
			}
			catch (Exception ex)
			{
				Log.Error("[ImportProgressSession.RunDialogThread]", ex);
			}
			finally
			{
				try { _timer?.Dispose(); } catch { }
				try { _dialog?.Dispose(); } catch { }
				// Signalled again so that a constructor still waiting is released if creating or
				// showing the dialog threw.
				_shown.Set();
			}
		}

		// refresh labels + progress bar + elapsed / remaining every 250 ms
		private void OnRefreshTick(object sender, EventArgs e)
		{
			try
			{
				if (_dialog.IsCancelRequested) return;

				int total, processed, currentChanges, unitsTotal, unitsProcessed, unitsCompleted;
				bool totalKnown;
				string text;
				double completedElapsed;
				lock (_sync)
				{
					total = _total;
					processed = _processed;
					totalKnown = _totalKnown;
					text = _currentText;
					currentChanges = _currentChangeCount;
					completedElapsed = _completedElapsedSeconds;
					unitsTotal = _unitsTotal;
					unitsProcessed = _unitsProcessed;
					unitsCompleted = _unitsCompleted;
				}

				System.TimeSpan now = _stopwatch.Elapsed;
				string elapsedStr = FormatDuration(now);
				string remainingStr = "…";
				// processed counts every StepDrawing call, including the drawing now running, so
				// started is the number of finished drawings. The estimate waits until two have
				// finished. Example: total 10, processed 4 and completedElapsed 30 s give started
				// 3, an average of 10 s and a predicted 100 s. At 35 s elapsed, 65 s remain.
				int started = processed - 1;
				if (started >= 2)
				{
					double predictedTotal = 0.0;
					// Example: 200 changes in total and 50 completed in 20 s predict 80 s overall.
					if (unitsTotal > 0 && unitsCompleted > 0)
					{
						// change count is only known for the current drawing, so estimate from completed changes
						predictedTotal = (completedElapsed / unitsCompleted) * unitsTotal;
					}
					else if (totalKnown && total > 0)
					{
						double avgSoFar = completedElapsed / started;
						predictedTotal = avgSoFar * total;
					}
					if (predictedTotal > 0.0)
					{
						double remainingSec = predictedTotal - now.TotalSeconds;
						// Clamped at zero when the run is slower than predicted.
						if (remainingSec < 0) remainingSec = 0;
						remainingStr = FormatDuration(System.TimeSpan.FromSeconds(remainingSec));
					}
				}

				_dialog.Comment = $"{PlantToolsResources.PDMImport_Progress_Phase} · {string.Format(PlantToolsResources.PDMImport_Progress_TimeFormat, elapsedStr, remainingStr)}";

				if (processed > 0 && (totalKnown || unitsTotal > 0))
				{
					// With a known total, the label never reads past it, even when more drawings
					// are stepped than were announced.
					int shown = totalKnown ? System.Math.Min(processed, total) : processed;
					string drawingLine = currentChanges > 0
						? string.Format(PlantToolsResources.PDMImport_Progress_DrawingFormatWithChanges, text, shown, total, currentChanges)
						: string.Format(PlantToolsResources.PDMImport_Progress_DrawingFormat, text, shown, total);
					// The bar tracks changes when a change total exists and drawings otherwise.
					// Maximum is set again on every tick because SetTotalsIfUnknown can supply
					// totals late.
					if (unitsTotal > 0)
					{
						_dialog.Maximum = unitsTotal;
						_dialog.UpdateProgress(System.Math.Min(unitsProcessed, unitsTotal), drawingLine);
					}
					else
					{
						_dialog.Maximum = total;
						_dialog.UpdateProgress(System.Math.Min(processed, total), drawingLine);
					}
				}
				else
				{
					// Before the first drawing, or while no totals exist, only the current text is
					// shown.
					_dialog.Message = text;
				}
			}
			catch (Exception ex)
			{
				Log.Error("[ImportProgressSession.OnRefreshTick]", ex);
			}
		}

		// set drawing and change totals after the provider finished querying (thread-safe)
		public void SetTotalsIfUnknown(int totalDrawings, int totalChanges)
		{
			// Fills in only the totals that are still unknown. Values from the constructor or an
			// earlier call are kept, and zero or negative inputs are ignored.
			lock (_sync)
			{
				if (!_totalKnown && totalDrawings > 0)
				{
					_total = totalDrawings;
					_totalKnown = true;
				}
				if (_unitsTotal <= 0 && totalChanges > 0)
					_unitsTotal = totalChanges;
			}
		}

		// caller thread
		public bool IsCancelRequested
		{
			get
			{
				// Reads the field once so the null check and the call see the same reference.
				// Before the dialog exists this returns false.
				var dlg = _dialog;
				return dlg != null && dlg.IsCancelRequested;
			}
		}

		// start a new drawing and reset timing/batch counters
		public void StepDrawing(string drawingName, int changeCount = 0)
		{
			lock (_sync)
			{
				// mark time before this drawing, not after it
				_completedElapsedSeconds = _stopwatch.Elapsed.TotalSeconds;
				// The changes of all earlier drawings count as completed. The current drawing's
				// changes are added to _unitsProcessed up front. Example: StepDrawing("A", 5) and
				// then StepDrawing("B", 3) leave _unitsCompleted at 5 and _unitsProcessed at 8.
				_unitsCompleted = _unitsProcessed;
				_processed++;
				_unitsProcessed += (changeCount > 0 ? changeCount : 0);
				_currentText = drawingName;
				_currentChangeCount = changeCount;
			}
		}

		// record a drawing we could not load/create/read; shown in the summary
		public void AddSkippedDrawing(string drawingName, string reason)
		{
			lock (_sync) _skipped.Add(drawingName + " (" + reason + ")");
		}

		// record what end up applied (+) or excluded (×) for the operation
		public void AddResult(int appliedChanges, int excludedChanges)
		{
			lock (_sync)
			{
				// Zero or negative counts are ignored.
				if (appliedChanges > 0) _changesApplied += appliedChanges;
				if (excludedChanges > 0) _excludedTotal += excludedChanges;
			}
		}


		// close and show what happened
		public void Finish()
		{
			// Read before Close, because the flag lives on the dialog, which is disposed when its
			// thread ends.
			bool wasCancelled = IsCancelRequested;

			// hand the stats to the message box before Close()
			int drawings, applied, excluded;
			List<string> skipped;
			lock (_sync)
			{
				drawings = _processed;
				applied = _changesApplied;
				excluded = _excludedTotal;
				// The list is copied so the summary can be built outside the lock.
				skipped = new List<string>(_skipped);
			}
			System.TimeSpan totalElapsed = _stopwatch.Elapsed;

			// The summary appears only after the close request has been sent and the dialog thread
			// joined, or the join has timed out.
			Close();

			try
			{
				ShowSummary(_isPrimaryImport, drawings, applied, excluded, wasCancelled, totalElapsed, skipped);
			}
			catch (Exception ex)
			{
				Log.Error("[ImportProgressSession.Finish]", ex);
			}
		}

		// skip when nothing changed; always show when something was excluded or skipped
		private static void ShowSummary(bool isPrimaryImport, int drawings, int applied, int excluded, bool cancelled, System.TimeSpan elapsed, List<string> skipped)
		{
			// No box is shown when no drawing was stepped and no change was counted.
			if (drawings <= 0 && applied <= 0 && excluded <= 0) return;

			string message = string.Format(PlantToolsResources.PDMImport_Summary_Content, drawings, applied, excluded, FormatDuration(elapsed));

			// skipped drawings
			if (skipped != null && skipped.Count > 0)
			{
				message += System.Environment.NewLine + System.Environment.NewLine + PlantToolsResources.PDMImport_Summary_SkippedHeader;
				const int maxListed = 10;
				// At most 10 entries are listed. For example, 13 skipped drawings list 10, plus a
				// line saying 3 more.
				for (int i = 0; i < skipped.Count && i < maxListed; i++)
					message += System.Environment.NewLine + "• " + skipped[i];
				if (skipped.Count > maxListed)
					message += System.Environment.NewLine + string.Format(PlantToolsResources.PDMImport_Summary_SkippedMore, skipped.Count - maxListed);
			}

			if (cancelled)
			{
				GenericDialog.ShowInfo(
					1088,
					PlantToolsResources.PDMImport_Summary_Cancelled_Main,
					message);
				return;
			}

			// Cancellation is checked before exclusions or skips. Without either, a success box
			// appears only for a primary import, and otherwise nothing is shown.
			bool hasIssues = excluded > 0 || (skipped != null && skipped.Count > 0);
			if (hasIssues)
			{
				GenericDialog.ShowInfo(
					1089,
					PlantToolsResources.PDMImport_Summary_Partial_Main,
					message);
				return;
			}

			// normal import with nothing extra to report
			if (isPrimaryImport)
			{
				GenericDialog.ShowInfo(
					1090,
					PlantToolsResources.PDMImport_Summary_Success_Main,
					message);
			}
		}

		// close the window
		public void Close()
		{
			try
			{
				var dlg = _dialog;
				if (dlg != null && dlg.IsHandleCreated)
				{
					// The form belongs to the dialog thread, so both the timer stop and the close
					// are posted to that thread.
					dlg.BeginInvoke(new Action(() =>
					{
						try { _timer?.Stop(); } catch { }
						try { dlg.Close(); } catch { }
					}));
				}
			}
			catch (Exception ex)
			{
				Log.Error("[ImportProgressSession.Close]", ex);
			}

			try
			{
				// Waits up to 3 s for the dialog thread to end, and returns afterwards either way.
				_uiThread?.Join(millisecondsTimeout: 3000);
			}
			catch (Exception ex)
			{
				Log.Error("[ImportProgressSession.Close] - join", ex);
			}
		}

		public void Dispose()
		{
			// Only the shown signal is released here. Closing the dialog is left to Close or
			// Finish.
			try { _shown?.Dispose(); } catch { }
		}

		private static string FormatDuration(System.TimeSpan span)
		{
			// Example: 1 h 5 min 3 s gives 01:05:03, while 75 s gives 01:15.
			if (span.TotalHours >= 1)
				return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
			return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
		}
	}
}
