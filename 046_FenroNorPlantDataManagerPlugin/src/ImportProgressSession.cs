/*
 * Shows a cancellable import progress dialog while a long import runs on the caller's thread. The
 * caller feeds counters under a lock through StepDrawing, SetTotalsIfUnknown, AddResult and
 * AddSkippedDrawing. A 250 ms timer on the dialog's own STA thread copies those counters and
 * refreshes the message, bar and time estimate. The expected order is to construct, step once per
 * drawing, then call Finish, which closes the dialog, joins its thread and shows a summary, and
 * finally Dispose.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using FenroNor.DevExpressUtils;
using FenroNor.Log;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources.Resources;
using log4net;
using Timer = System.Windows.Forms.Timer;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Cancellable progress dialog for drawing imports. The modal dialog runs on its own STA
    /// thread with its own message loop, fed by counters on the command's own thread.
    /// </summary>
    internal sealed class ImportProgressSession : IDisposable
    {
        private Thread _uiThread;
        private ProgressDialog _dialog;
        private Timer _timer;
        /// <summary>
        /// This is the bar maximum for drawings. It is held at 1 while the real count is unknown,
        /// and _totalKnown tells the two cases apart.
        /// </summary>
        private int _total;
        private bool _totalKnown;
        private int _processed;
        private string _currentText;
        private int _currentChangeCount;
        /// <summary>
        /// Progress counted in changes: _unitsProcessed includes the drawing in progress, while
        /// _unitsCompleted stops at the drawings already finished.
        /// </summary>
        private int _unitsTotal;
        private int _unitsProcessed;
        private int _unitsCompleted;
        /// <summary>
        /// Stopwatch seconds at the start of the current drawing, which is when the finished
        /// drawings ended.
        /// </summary>
        private double _completedElapsedSeconds;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        /// <summary>
        /// Guards every counter shared between the import thread and the dialog thread's timer.
        /// </summary>
        private readonly object _sync = new object();
        /// <summary>
        /// Released when the dialog is shown or when the dialog thread ends, whichever comes first.
        /// </summary>
        private readonly ManualResetEventSlim _shown = new ManualResetEventSlim(false);
        private static ILog Log
        {
            get { return PlantToolLogger.LogHelper.Log(); }
        }
        private readonly bool _isPrimaryImport;
        private int _changesApplied;
        private int _excludedTotal;
        private readonly List<string> _skipped = new List<string>();

        public ImportProgressSession(int totalDrawings = 0, int totalChanges = 0, bool isPrimaryImport = false)
        {
            _isPrimaryImport = isPrimaryImport;
            // For example, totalDrawings 0 gives _total 1 and _totalKnown false, and a negative
            // totalChanges gives _unitsTotal 0.
            _totalKnown = totalDrawings > 0;
            _total = _totalKnown ? totalDrawings : 1;
            _unitsTotal = totalChanges > 0 ? totalChanges : 0;
            _currentText = PlantToolsResources.ImportProgress_Prepare;

            // A background thread, so it does not keep the process alive if the dialog is never
            // closed.
            _uiThread = new Thread(RunDialogThread) { IsBackground = true, Name = "PDM Import Progress" };
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();
            // Gives the dialog up to 2 s to appear before updates start; the constructor returns
            // either way.
            _shown.Wait(2000);
        }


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
                    true)
                {
                    AllowCancel = true,
                    StartPosition = FormStartPosition.CenterScreen
                };

                // A Windows Forms timer ticks on the thread running this dialog's message loop, so
                // OnRefreshTick may touch the dialog directly.
                _timer = new Timer { Interval = 250 };
                _timer.Tick += OnRefreshTick;

                // The timer starts only once the form is shown, so no tick runs against a dialog
                // that is not yet displayed.
                _dialog.Shown += (s, e) =>
                {
                    _timer.Start();
                    _shown.Set();
                };

                // Blocks this thread in its own modal message loop until Close posts a close to
                // it.
                _dialog.ShowDialog();
            }
            catch (Exception exc)
            {
                Log.Error("[ImportProgressSession.RunDialogThread]", exc);
            }
            finally
            {
                try { _timer?.Dispose(); } catch { }
                try { _dialog?.Dispose(); } catch { }
                // Setting _shown here also releases a waiting constructor when dialog creation
                // threw.
                _shown.Set();
            }
        }

        private void OnRefreshTick(object sender, EventArgs e)
        {
            try
            {
                // Once cancel is requested, refreshing stops and the dialog keeps its last
                // display.
                if (_dialog.IsCancelRequested)
                {
                    return;
                }

                int total, processed, changes, unitsTotal, unitsProcessed, unitsCompleted;
                bool totalKnown;
                string text;
                double completedSecs;
                // Copying under the lock gives one tick a consistent set of values even while
                // StepDrawing runs.
                lock (_sync)
                {
                    total = _total;
                    processed = _processed;
                    totalKnown = _totalKnown;
                    text = _currentText;
                    changes = _currentChangeCount;
                    completedSecs = _completedElapsedSeconds;
                    unitsTotal = _unitsTotal;
                    unitsProcessed = _unitsProcessed;
                    unitsCompleted = _unitsCompleted;
                }

                TimeSpan elapsed = _stopwatch.Elapsed;
                string elapsedText = FormatDuration(elapsed);
                string remainingText = "…";
                // Estimate from the changes measured over the drawings completed so far. The
                // changes of the drawing currently in progress are excluded (completed-only
                // snapshot, taken at StepDrawing), otherwise a large first drawing would make
                // every estimate grow while that drawing runs.
                int averageBasis = processed - 1;
                // This needs at least two finished drawings, so processed must be 3 or more. For
                // example, with processed 4, unitsTotal 200, unitsCompleted 60, completedSecs 30
                // and 40 s elapsed, the estimate is 30 / 60 * 200 = 100 s, leaving 60 s, shown as
                // 01:00.
                if (averageBasis >= 2)
                {
                    double estimatedTotal = 0.0;
                    if (unitsTotal > 0 && unitsCompleted > 0)
                    {
                        estimatedTotal = completedSecs / unitsCompleted * unitsTotal;
                    }
                    else if (totalKnown && total > 0)
                    {
                        // Without change totals, the estimate falls back to average seconds per
                        // finished drawing times the drawing count.
                        estimatedTotal = completedSecs / averageBasis * total;
                    }
                    if (estimatedTotal > 0)
                    {
                        double remainingSeconds = estimatedTotal - elapsed.TotalSeconds;
                        // Once the run outlasts the estimate, the remaining time shows 00:00
                        // rather than a negative value.
                        if (remainingSeconds < 0) remainingSeconds = 0;
                        remainingText = FormatDuration(TimeSpan.FromSeconds(remainingSeconds));
                    }
                }
                _dialog.Comment = PlantToolsResources.PDMImport_Progress_Phase + " · " +
                    string.Format(PlantToolsResources.PDMImport_Progress_TimeFormat, elapsedText, remainingText);

                // With neither drawing nor change totals known, only the current text is shown and
                // the bar is left alone.
                if (processed > 0 && (totalKnown || unitsTotal > 0))
                {
                    // Caps the shown count when more drawings are stepped than announced. With the
                    // total unknown, total stays 1 in the text.
                    int shownProcessed = totalKnown ? Math.Min(processed, total) : processed;

                    string stepText = changes > 0
                        ? string.Format(PlantToolsResources.PDMImport_Progress_DrawingFormatWithChanges, text, shownProcessed, total, changes)
                        : string.Format(PlantToolsResources.PDMImport_Progress_DrawingFormat, text, shownProcessed, total);

                    // A known change total takes precedence over drawings as the bar basis.
                    if (unitsTotal > 0)
                    {
                        _dialog.Maximum = unitsTotal;
                        _dialog.UpdateProgress(Math.Min(unitsProcessed, unitsTotal), stepText);
                    }
                    else
                    {
                        _dialog.Maximum = total;
                        _dialog.UpdateProgress(Math.Min(processed, total), stepText);
                    }
                }
                else
                {
                    _dialog.Message = text;
                }
            }
            catch (Exception exc)
            {
                Log.Error("[ImportProgressSession.OnRefreshTick]", exc);
            }
        }

        /// <summary>
        /// Fills in only totals still unknown; later calls never replace a known value. For
        /// example, a constructor with 0 drawings followed by a call with 12 sets 12, and a second
        /// call with 20 is ignored.
        /// </summary>
        public void SetTotalsIfUnknown(int totalDrawings, int totalChanges)
        {
            lock (_sync)
            {
                if (!_totalKnown && totalDrawings > 0)
                {
                    _total = totalDrawings;
                    _totalKnown = true;
                }
                if (_unitsTotal <= 0 && totalChanges > 0)
                {
                    _unitsTotal = totalChanges;
                }
            }
        }

        public bool IsCancelRequested
        {
            get
            {
                // Reads _dialog once, because the dialog thread assigns it. The result is false
                // until the dialog exists.
                ProgressDialog d = _dialog;
                return d != null && d.IsCancelRequested;
            }
        }

        /// <summary>
        /// Call this once as each drawing begins, passing that drawing's change count.
        /// </summary>
        public void StepDrawing(string drawingName, int changeCount = 0)
        {
            lock (_sync)
            {
                // Snapshot taken BEFORE this drawing's changes are counted: the ETA is
                // based on drawings completed so far only, excluding the drawing in progress.
                _completedElapsedSeconds = _stopwatch.Elapsed.TotalSeconds;
                _unitsCompleted = _unitsProcessed;

                _processed++;
                // A negative changeCount adds nothing to the units, and the step text then omits
                // the change count.
                _unitsProcessed += (changeCount > 0 ? changeCount : 0);
                _currentText = drawingName;
                _currentChangeCount = changeCount;
            }
        }

        public void AddSkippedDrawing(string drawingName, string reason)
        {
            lock (_sync)
            {
                _skipped.Add(drawingName + " (" + reason + ")");
            }
        }

        /// <summary>
        /// Negative or zero arguments are ignored, so the totals never decrease.
        /// </summary>
        public void AddResult(int appliedChanges, int excludedChanges)
        {
            lock (_sync)
            {
                if (appliedChanges > 0)
                {
                    _changesApplied += appliedChanges;
                }
                if (excludedChanges > 0)
                {
                    _excludedTotal += excludedChanges;
                }
            }
        }

        public void Finish()
        {
            // Read before Close, while the dialog still exists, so a cancel is not lost.
            bool cancelled = IsCancelRequested;
            int drawings;
            int applied;
            int excluded;
            List<string> skipped;
            lock (_sync)
            {
                drawings = _processed;
                applied = _changesApplied;
                excluded = _excludedTotal;
                // Copied so the summary works on a snapshot outside the lock.
                skipped = new List<string>(_skipped);
            }
            TimeSpan elapsed = _stopwatch.Elapsed;

            // Close waits for the dialog thread, so the summary normally appears after the
            // progress dialog is gone.
            Close();

            try
            {
                ShowSummary(_isPrimaryImport, drawings, applied, excluded, cancelled, elapsed, skipped);
            }
            catch (Exception exc)
            {
                Log.Error("[ImportProgressSession.Finish]", exc);
            }
        }

        private static void ShowSummary(bool isPrimaryImport, int drawings, int applied, int excluded, bool cancelled, TimeSpan elapsed, List<string> skipped)
        {
            // When nothing was processed, applied or excluded, no summary is shown.
            if (drawings <= 0 && applied <= 0 && excluded <= 0)
            {
                return;
            }
            string message = string.Format(PlantToolsResources.PDMImport_Summary_Content, drawings, applied, excluded, FormatDuration(elapsed));
            if (skipped != null && skipped.Count > 0)
            {
                message += Environment.NewLine + Environment.NewLine + PlantToolsResources.PDMImport_Summary_SkippedHeader;
                // At most 10 skipped drawings are listed. For example, 13 skipped gives 10 lines
                // plus a line reporting 3 more.
                for (int i = 0; i < skipped.Count && i < 10; i++)
                {
                    message += Environment.NewLine + "• " + skipped[i];
                }
                if (skipped.Count > 10)
                {
                    message += Environment.NewLine + string.Format(PlantToolsResources.PDMImport_Summary_SkippedMore, skipped.Count - 10);
                }
            }
            // The checks run in order: cancelled, then partial when there are exclusions or
            // skipped drawings, then success only for a primary import. A clean non-primary import
            // shows no summary.
            if (cancelled)
            {
                GenericDialog.ShowInfo(1088, PlantToolsResources.PDMImport_Summary_Cancelled_Main, message);
            }
            else if (excluded > 0 || (skipped != null && skipped.Count > 0))
            {
                GenericDialog.ShowInfo(1089, PlantToolsResources.PDMImport_Summary_Partial_Main, message);
            }
            else if (isPrimaryImport)
            {
                GenericDialog.ShowInfo(1090, PlantToolsResources.PDMImport_Summary_Success_Main, message);
            }
        }

        public void Close()
        {
            try
            {
                ProgressDialog dlg = _dialog;
                // BeginInvoke needs a created handle. It posts the close to the dialog thread,
                // which owns the form, and stops the timer first so no tick runs after closing.
                if (dlg != null && dlg.IsHandleCreated)
                {
                    dlg.BeginInvoke((Action)(() =>
                    {
                        try { _timer?.Stop(); } catch { }
                        try { dlg.Close(); } catch { }
                    }));
                }
            }
            catch (Exception exc)
            {
                Log.Error("[ImportProgressSession.Close]", exc);
            }
            try
            {
                // Waits at most 3 s for the dialog thread to unwind before returning.
                _uiThread?.Join(3000);
            }
            catch (Exception exc)
            {
                Log.Error("[ImportProgressSession.Close] - join", exc);
            }
        }

        public void Dispose()
        {
            // Releases only the wait event; the dialog itself is closed by Close or Finish.
            try { _shown?.Dispose(); } catch { }
        }

        /// <summary>Elapsed or remaining time formatted MM:SS or HH:MM:SS.</summary>
        private static string FormatDuration(TimeSpan span)
        {
            // For example, 1 h 5 min 3 s gives 01:05:03 and 90 s gives 01:30. Totals of 100 hours
            // or more show extra hour digits.
            if (span.TotalHours >= 1)
            {
                return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            }
            return string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
        }
    }
}
