/*
 * Event data for a task run that is starting: the drawing id, the task, and whether the task is
 * stored.
 */
using System;

namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask
{
    public sealed class TaskExecutionStartedEventArgs: EventArgs
    {
        public int DwgId { get; set; }
        public AttributeFlowTask Task { get; set; }
        public bool IsStoredTask { get; set; }
    }
}
