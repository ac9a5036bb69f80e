namespace FenroNor.PlantSpecDriven
{
    /// <summary>What is kept of the attribute flow tasks when their list dialog is suppressed (the preference's int value).</summary>
    internal static class AfTaskRecordingChoice
    {
        /// <summary>The tasks are not kept to run later.</summary>
        public const int DontSave = (int)StoredTasksExecution.StoredTaskExecutionSetting.NoAutoRun;
    }
}
