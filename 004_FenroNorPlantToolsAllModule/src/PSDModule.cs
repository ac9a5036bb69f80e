/*
 * Serves as a static event hub for PSDModule. Other code subscribes to the events and calls the
 * Raise or Show methods, each of which invokes its event with a null sender and does nothing when
 * no handler is attached.
 */
using System;
namespace FenroNor.PlantToolsAllModule {
    public static class PSDModule {
        public static event EventHandler TaskExecutionCompleted;
        public static event EventHandler<object> TaskExecutionStarted;
        public static event EventHandler<object> AttributeFlowTaskListSaved;
        public static event EventHandler AttributeFlowTaskListDialogRequested;
        public static event EventHandler SettingsSaved;
        /// <summary>
        /// A shared flag with no locking. Nothing in this class sets it, so callers must set and
        /// clear it themselves.
        /// </summary>
        public static bool AttributeFlowPropagationInProgress = false;
        public static void RaiseTaskExecutionCompleted() {
            TaskExecutionCompleted?.Invoke(null, EventArgs.Empty);
        }
        public static void RaiseTaskExecutionStarted(object e) {
            TaskExecutionStarted?.Invoke(null, e);
        }
        public static void ShowAttributeFlowTaskListDialog() {
            AttributeFlowTaskListDialogRequested?.Invoke(null, EventArgs.Empty);
        }
        public static void RaiseSettingsSaved() {
            SettingsSaved?.Invoke(null, EventArgs.Empty);
        }
        public static void RaiseAttributeFlowTaskListSaved(object e) {
            AttributeFlowTaskListSaved?.Invoke(null, e);
        }
    }
}
