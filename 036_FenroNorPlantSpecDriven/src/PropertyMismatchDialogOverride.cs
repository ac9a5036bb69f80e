/*
 * Automatically closes property-mismatch dialogs that come to the foreground in this process. Each
 * Enable call raises an expected count and installs one shared foreground-change hook.
 * WinEventProc closes each mismatch dialog it finds active and records its handle. Once the
 * distinct handles match the count, Disable resets the state and removes the hook.
 */
using FenroNor.PlantToolLogger;
using Autodesk.ProcessPower.PnIDGUIUtil;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FenroNor.PlantSpecDriven
{
    public class PropertyMismatchDialogOverride
    {
        #region Interop

        private const uint WINEVENT_OUTOFCONTEXT = 0;
        private const uint EVENT_SYSTEM_FOREGROUND = 3;
        /// <summary>
        /// Kept in a static field so the delegate passed to native code stays referenced and is not
        /// garbage collected while the hook is live.
        /// </summary>
        static WinEventDelegate? _callback = null;
        static IntPtr _hWinEventHook = IntPtr.Zero;
        /// <summary>
        /// Number of dialogs expected before the hook removes itself; for example, three Enable
        /// calls unhook after the third distinct dialog.
        /// </summary>
        static int _enableCounts = 0;
        /// <summary>
        /// Handles are stored once each, so repeated foreground events for the same dialog count
        /// only once.
        /// </summary>
        static System.Collections.Generic.List<IntPtr> _closedForms = new System.Collections.Generic.List<IntPtr>();

        [DllImport("user32.dll")]
        private static extern IntPtr SetWinEventHook(
            uint eventMin,
            uint eventMax,
            IntPtr hmodWinEventProc,
            WinEventDelegate lpfnWinEventProc,
            uint idProcess,
            uint idThread,
            uint dwFlags);

        [DllImport("user32.dll")]
        private static extern bool UnhookWinEvent(IntPtr hWinEventHook);

        private delegate void WinEventDelegate(IntPtr hWinEventHook, uint eventType,
            IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime);

        #endregion

        private static log4net.ILog Log => LogHelper.Log();

        public static void Enable()
        {
            _enableCounts++;
            HookCallback();
        }

        public static void Disable()
        {
            _enableCounts = 0;
            _closedForms.Clear();
            UnhookCallback();
        }

        private static void HookCallback()
        {
            // Only the first Enable installs the hook; later calls just raise the count.
            if (_callback != null) return;
            uint foregroundProcessId = GetCurrentProcessId();
            _callback = new WinEventDelegate(WinEventProc);
            // A process id of 0, as returned on failure, hooks foreground events from every
            // process.
            _hWinEventHook = SetWinEventHook(
                EVENT_SYSTEM_FOREGROUND, EVENT_SYSTEM_FOREGROUND,
                IntPtr.Zero, _callback, foregroundProcessId, 0, WINEVENT_OUTOFCONTEXT);
        }

        private static void UnhookCallback()
        {
            if (_callback == null) return;
            UnhookWinEvent(_hWinEventHook);
            _callback = null;
        }

        private static void WinEventProc(IntPtr hWinEventHook, uint eventType,
           IntPtr hwnd, int idObject, int idChild, uint dwEventThread, uint dwmsEventTime)
        {
            try
            {
                var activeForm = Form.ActiveForm;
                if (activeForm == null) return;
                if (activeForm is PropertyMismatchDlg mismatchDlg)
                {
                    if (!_closedForms.Contains(mismatchDlg.Handle))
                        _closedForms.Add(mismatchDlg.Handle);

                    // Disable if files count equal processed files count
                    if (_enableCounts == _closedForms.Count)
                        Disable();

                    mismatchDlg.Close();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at debug level and swallowed, so none propagate back into
                // the native callback.
                Log.Debug($"[{nameof(WinEventProc)}]", ex);
            }
        }

        private static uint GetCurrentProcessId()
        {
            try
            {
                return (uint)(Process.GetCurrentProcess().Id);
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
