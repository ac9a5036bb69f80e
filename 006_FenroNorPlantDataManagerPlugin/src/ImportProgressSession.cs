using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using log4net;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;
using FenroNor.DevExpressUtils;

namespace FenroNor.PlantDataManagerPlugin
{
    /// <summary>
    /// Dashboard for PCDB and P&amp;ID import processes.
    ///
    /// Shows a progress dialog with Cancel, showing the current drawing, overall
    /// progress, and estimated remaining time. On completion shows the standard PDM
    /// <see cref="GenericDialog.ShowInfo"/> summary.
    /// </summary>
    internal sealed class ImportProgressSession : IDisposable
    {
        private static ILog Log { get { return LogHelper.Log(); } }

        // ----- Internal state -----
        private Thread _uiThread;
        private ProgressDialog _dialog;
        private System.Windows.Forms.Timer _timer;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();

        private int _total;                  // total drawings (known upfront OR set later via SetTotalsIfUnknown)
        private bool _totalKnown;            // set to true once the total drawing count is known - enables accurate % + ETA

        private int _processed;              // drawings started so far
        private string _currentText;         // text to show on the current row
        private int _currentChangeCount;     // change count of the current drawing (for Update detail)

        // MUST be read and written under _sync: plain int += is a read-modify-write race (lost updates).
        private int _unitsTotal;             // total change units across the whole batch
        private int _unitsProcessed;         // change units handled so far (incl. the current drawing)
        private int _unitsCompleted;         // change units of the drawings already finished
        private double _completedElapsedSeconds; // elapsed seconds snapshot when the last drawing finished
        private readonly object _sync = new object();
        private readonly ManualResetEventSlim _shown = new ManualResetEventSlim(false);

        // Primary import drives the success popup in Finish
        private readonly bool _isPrimaryImport;

        // Result accumulation - drives the completion summary popup:
        private int _changesApplied;         // total changes actually applied across the batch
        private readonly List<string> _skipped = new List<string>();  // drawings skipped (unlinked status, etc.)
        private int _excludedTotal;          // changes excluded from the batch

        /// <summary>
        /// Create a session and show the progress dialog on a background thread.
        ///
        /// <para>
        ///   The caller may pass totalDrawings = 0 if the count is not known yet. In that
        ///   case the dashboard uses a placeholder total = 1 (as "preparing..."). Once the
        ///   true count is known, the caller invokes
        ///   SetTotalsIfUnknown(totalDrawings, totalChanges) which permanently fixes the
        ///   total and enables percent + ETA calculations.
        /// </para>
        ///
        /// <para>totalChanges - the sum of every drawing's change count, so ETA is measured
        /// in change units instead of drawings. Pass 0 while unknown - see SetTotalsIfUnknown.</para>
        /// </summary>
        public ImportProgressSession(int totalDrawings = 0, int totalChanges = 0, bool isPrimaryImport = false)
        {
            _isPrimaryImport = isPrimaryImport;

            _totalKnown = totalDrawings > 0;
            _total = _totalKnown ? totalDrawings : 1;  // "preparing..." placeholder until the count is known
            _unitsTotal = totalChanges > 0 ? totalChanges : 0;

            _currentText = PlantToolsResources.ImportProgress_Prepare;

            // The dialog runs its own message loop on a dedicated STA thread so it stays
            // responsive while the caller's thread does the import work; IsBackground keeps it
            // from holding the process open.
            _uiThread = new Thread(RunDialogThread)
            {
                IsBackground = true,
                Name         = "PDM Import Progress"
            };
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();

            // Returns after the dialog is shown or after 2 s, whichever comes first. If the dialog
            // fails to start, the finally block in RunDialogThread still sets the event, so the
            // wait ends early.
            _shown.Wait(2000); // don't block the caller forever
        }

        // ----- UI thread -----
        private void RunDialogThread()
        {
            try
            {
                // The subtitle line (Comment) displays elapsed time and ETA.
                _dialog = new ProgressDialog(
                    headerHtml:   PlantToolsResources.PDMImport_Progress_Header,
                    description:  PlantToolsResources.PDMImport_Progress_Description,
                    comment:      PlantToolsResources.PDMImport_Progress_Phase,
                    initialMessage: PlantToolsResources.ImportProgress_Prepare,
                    maximum:      _total,
                    isMarquee:    true)
                {
                    AllowCancel = true
                };
                _dialog.StartPosition = FormStartPosition.CenterScreen;

                _timer = new System.Windows.Forms.Timer { Interval = 250 };
                _timer.Tick += OnRefreshTick;

                _dialog.Shown += (s, e) =>
                {
                    _timer.Start();
                    _shown.Set();
                };

                _dialog.ShowDialog();
            }
            catch (Exception ex)
            {
                Log.Error("[ImportProgressSession.RunDialogThread]", ex);
            }
            finally
            {
                try { _timer?.Dispose();  } catch { }
                try { _dialog?.Dispose(); } catch { }
                _shown.Set();
            }
        }

        /// <summary>
        /// Refresh the dialog UI once per tick (250 ms). Shows elapsed time + ETA in the
        /// subtitle row. ETA only once at least 2 drawings have finished.
        ///
        /// <para>ETA is measured in change units when known, otherwise per drawing over
        /// the finished drawings only: completed elapsed / (processed - 1) x total.</para>
        /// </summary>
        private void OnRefreshTick(object sender, EventArgs e)
        {
            try
            {
                // Once Cancel is requested, refreshing stops so the dialog's cancel state is not
                // overwritten.
                if (_dialog.IsCancelRequested) return;

                int total, processed, unitsTotal, unitsProcessed, unitsCompleted;
                bool totalKnown;
                double completedElapsedSeconds;
                string current;
                int currentChangeCount;
                // Copies all shared fields in one lock so the tick works on a consistent set even
                // while StepDrawing runs on the import thread.
                lock (_sync)
                {
                    total                   = _total;
                    processed               = _processed;
                    totalKnown              = _totalKnown;
                    current                 = _currentText;
                    currentChangeCount      = _currentChangeCount;
                    completedElapsedSeconds = _completedElapsedSeconds;
                    unitsTotal              = _unitsTotal;
                    unitsProcessed          = _unitsProcessed;
                    unitsCompleted          = _unitsCompleted;
                }

                // 1. Elapsed (always displayed)
                TimeSpan elapsed = _stopwatch.Elapsed;
                string elapsedText = FormatDuration(elapsed);

                // 2. ETA (computed only when at least 2 drawings have finished)
                string eta = "…"; // pending: not calculated yet
                // _processed counts drawings started, including the current one, so finished
                // drawings are processed - 1. For example, 4 started means 3 finished.
                int finished = processed - 1; // drawings fully finished
                if (finished >= 2)
                {
                    double etaSec = 0;
                    // In change units, the projected total time is the time per completed unit
                    // times all units. For example, 30 s for 60 units with 200 units in the batch
                    // gives 100 s, so 100 - elapsed remains.
                    if (unitsTotal > 0 && unitsCompleted > 0)
                        etaSec = (completedElapsedSeconds / unitsCompleted) * unitsTotal;
                    else if (totalKnown && total > 0)
                        etaSec = (completedElapsedSeconds / finished) * total; // measured over the finished drawings only

                    if (etaSec > 0)
                    {
                        double remainingSec = etaSec - elapsed.TotalSeconds;
                        // Clamped because elapsed time can pass the projection while the last
                        // drawing is still running.
                        if (remainingSec < 0) remainingSec = 0;
                        eta = FormatDuration(TimeSpan.FromSeconds(remainingSec));
                    }
                }

                // Comment: "Phase - Duration: HH:mm:ss - remaining: HH:mm:ss"
                _dialog.Comment = PlantToolsResources.PDMImport_Progress_Phase
                                + " · " + string.Format(PlantToolsResources.PDMImport_Progress_TimeFormat, elapsedText, eta);

                // Bottom message
                if (processed > 0 && (totalKnown || unitsTotal > 0))
                {
                    // With a known total, the count is capped so a drawing past the total never
                    // shows as, for example, 6 of 5.
                    int completed = totalKnown ? Math.Min(processed, total) : processed;
                    string detail = currentChangeCount > 0
                        ? string.Format(PlantToolsResources.PDMImport_Progress_DrawingFormatWithChanges, current, completed, total, currentChangeCount)
                        : string.Format(PlantToolsResources.PDMImport_Progress_DrawingFormat, current, completed, total);

                    // Percent is measured in change units when the batch contains any, otherwise per drawing.
                    if (unitsTotal > 0)
                    {
                        // Maximum is reset every tick because unit totals can arrive later through
                        // SetTotalsIfUnknown, and the dialog starts with the drawing count as its
                        // maximum.
                        _dialog.Maximum = unitsTotal;
                        _dialog.UpdateProgress(Math.Min(unitsProcessed, unitsTotal), detail);
                    }
                    else
                    {
                        _dialog.Maximum = total;
                        _dialog.UpdateProgress(Math.Min(processed, total), detail);
                    }
                }
                else
                {
                    // Before the first StepDrawing, or while neither total is known, only the text
                    // is shown and no numeric progress.
                    _dialog.Message = current;
                }
            }
            catch (Exception ex)
            {
                Log.Error("[ImportProgressSession.OnRefreshTick]", ex);
            }
        }

        /// <summary>
        /// Set the total drawing count and total change count once they are known.
        /// Values already known are not overwritten.
        /// </summary>
        public void SetTotalsIfUnknown(int totalDrawings, int totalChanges)
        {
            lock (_sync)
            {
                // Totals are set at most once. Zero or negative arguments leave the placeholder
                // total of 1 in place.
                if (!_totalKnown && totalDrawings > 0)
                {
                    _total = totalDrawings;
                    _totalKnown = true;
                }
                if (_unitsTotal <= 0 && totalChanges > 0)
                    _unitsTotal = totalChanges;
            }
        }

        /// <summary>
        /// Whether the user clicked Cancel.
        /// </summary>
        public bool IsCancelRequested
        {
            // Returns false while the dialog has not been created or if its thread failed before
            // creating it.
            get { return _dialog?.IsCancelRequested == true; }
        }

        /// <summary>
        /// Advance to the next drawing and record its change count.
        /// The units of the previous drawing count as completed.
        /// </summary>
        public void StepDrawing(string drawingName, int changeCount = 0)
        {
            lock (_sync)
            {
                // The snapshot time and the completed units are taken before advancing, so they
                // describe only the drawings that are already done.
                _completedElapsedSeconds = _stopwatch.Elapsed.TotalSeconds;
                _unitsCompleted          = _unitsProcessed;
                _processed++;
                // Negative change counts add nothing, so unit progress never goes backwards.
                _unitsProcessed += changeCount > 0 ? changeCount : 0;
                _currentText = drawingName;
                _currentChangeCount = changeCount;
            }
        }

        /// <summary>
        /// Record a drawing that was skipped. The drawing name is listed in the final
        /// summary popup so the user knows which drawings need a check.
        /// </summary>
        public void AddSkippedDrawing(string drawingName, string reason)
        {
            lock (_sync)
            {
                _skipped.Add(drawingName + " (" + reason + ")");
            }
        }

        /// <summary>
        /// Record the changes applied and excluded from the batch. Can be called repeatedly;
        /// the counts are accumulated.
        /// </summary>
        public void AddResult(int appliedChanges, int excludedChanges)
        {
            lock (_sync)
            {
                if (appliedChanges > 0) _changesApplied   += appliedChanges;
                if (excludedChanges > 0) _excludedTotal   += excludedChanges;
            }
        }

        /// <summary>
        /// Signal the end of the import and display the completion summary popup.
        ///
        /// <para>If nothing was processed, applied or excluded, the summary popup is not
        /// displayed.</para>
        /// </summary>
        public void Finish()
        {
            // Read before Close, because the dialog is disposed once its thread ends.
            bool cancelled = IsCancelRequested;

            int drawings, applied, excluded;
            List<string> skipped;
            lock (_sync)
            {
                drawings = _processed;
                applied  = _changesApplied;
                excluded = _excludedTotal;
                // Copied so the summary can read the list outside the lock.
                skipped  = new List<string>(_skipped);
            }

            TimeSpan elapsed = _stopwatch.Elapsed;
            // The progress dialog is closed before the summary opens, so the two dialogs never
            // overlap.
            Close();

            try
            {
                ShowSummary(_isPrimaryImport, drawings, applied, excluded, cancelled, elapsed, skipped);
            }
            catch (Exception ex)
            {
                Log.Error("[ImportProgressSession.Finish]", ex);
            }
        }

        /// <summary>
        /// Show the completion summary popup. The result depends on whether the user
        /// cancelled, whether anything was excluded or skipped, and whether this is the
        /// primary import.
        /// </summary>
        private static void ShowSummary(bool isPrimaryImport, int drawings, int applied, int excluded, bool cancelled, TimeSpan elapsed, List<string> skipped)
        {
            // No drawings or changes -> skip the summary popup.
            if (drawings <= 0 && applied <= 0 && excluded <= 0) return;

            string body = string.Format(
                PlantToolsResources.PDMImport_Summary_Content,
                drawings, applied, excluded, FormatDuration(elapsed));

            if (skipped != null && skipped.Count > 0)
            {
                body += Environment.NewLine + Environment.NewLine
                     + PlantToolsResources.PDMImport_Summary_SkippedHeader;
                // At most 10 skipped entries are listed. Any remaining ones are folded into one
                // "more" line, so 13 skipped gives 10 lines plus a count of 3.
                for (int i = 0; i < skipped.Count && i < 10; i++)
                    body += Environment.NewLine + "• " + skipped[i];
                if (skipped.Count > 10)
                    body += Environment.NewLine
                         + string.Format(PlantToolsResources.PDMImport_Summary_SkippedMore, skipped.Count - 10);
            }

            // Cancel takes precedence over partial results. A clean non-primary import shows no
            // popup.
            if (cancelled)
            {
                GenericDialog.ShowInfo(
                    labelNumber: 1088,
                    mainHeader:  PlantToolsResources.PDMImport_Summary_Cancelled_Main,
                    subHeader:   body);
            }
            else if (excluded > 0 || (skipped != null && skipped.Count > 0))
            {
                GenericDialog.ShowInfo(
                    labelNumber: 1089,
                    mainHeader:  PlantToolsResources.PDMImport_Summary_Partial_Main,
                    subHeader:   body);
            }
            else if (isPrimaryImport)
            {
                // Success popup: only for the primary import.
                GenericDialog.ShowInfo(
                    labelNumber: 1090,
                    mainHeader:  PlantToolsResources.PDMImport_Summary_Success_Main,
                    subHeader:   body);
            }
        }

        /// <summary>
        /// Close the dialog. Fire-and-forget + best-effort join (bounded 3 s)
        /// so Dispose/Join can never deadlock the caller thread.
        /// </summary>
        public void Close()
        {
            try
            {
                var dlg = _dialog;
                if (dlg != null && dlg.IsHandleCreated)
                {
                    // Form members must be called on the thread that owns the form, so the close
                    // is marshalled onto the dialog's thread. Without a handle there is nothing to
                    // invoke on.
                    dlg.BeginInvoke(new Action(() =>
                    {
                        try { _timer?.Stop(); } catch { }
                        try { dlg.Close(); }    catch { }
                    }));
                }
            }
            catch (Exception ex)
            {
                Log.Error("[ImportProgressSession.Close]", ex);
            }

            // The join is bounded so a stuck dialog thread cannot block the caller for more than 3
            // s.
            try { _uiThread?.Join(3000); }
            catch (Exception ex) { Log.Error("[ImportProgressSession.Close] - join", ex); }
        }

        public void Dispose()
        {
            // Releases only the wait handle. The dialog and timer are disposed on their own thread
            // when the dialog closes.
            try { _shown?.Dispose(); } catch { }
        }

        // ----- Helpers -----
        private static string FormatDuration(TimeSpan span)
        {
            // Durations over an hour show total hours, so 26 h renders as 26:00:00 instead of
            // wrapping at days.
            if (span.TotalHours >= 1)
                return $"{(int)span.TotalHours:00}:{span.Minutes:00}:{span.Seconds:00}";
            return $"{span.Minutes:00}:{span.Seconds:00}";
        }
    }
}
