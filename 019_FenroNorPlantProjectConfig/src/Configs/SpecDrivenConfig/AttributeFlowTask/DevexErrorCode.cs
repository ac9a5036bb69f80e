namespace FenroNor.PlantProjectConfig.Configs.SpecDrivenConfig.AttributeFlowTask
{
    /// <summary>
    /// Ids of the messages the attribute flow task list shows through GenericDialog.
    /// </summary>
    public enum DevexErrorCode
    {
        StoreAttributeFlowTask = 1,
        SaveAttributeFlowTaskList,
        DeleteAttributeFlowTaskList,
        RemoveAttributeFlowTaskDrawingData,
        AttributeFlowTaskListFileIsObsolete
    }
}
