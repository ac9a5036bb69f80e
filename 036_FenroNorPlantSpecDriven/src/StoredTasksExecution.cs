namespace FenroNor.PlantSpecDriven
{
    /// <summary>Values of the PSD preference RunTasksWhenAfTaskListDialogIsSuppressed (0, the default: run them).</summary>
    internal static class StoredTasksExecution
    {
        internal enum StoredTaskExecutionSetting
        {
            AutoRun = 0,
            NoAutoRun = 1
        }
    }
}
