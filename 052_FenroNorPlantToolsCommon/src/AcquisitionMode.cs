namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// How the value of a property is obtained: taken over (acquired) from its source object, or
    /// overridden by the user. Stored by name in the data caches and change histories.
    /// </summary>
    public enum AcquisitionMode
    {
        /// <summary>No change of the mode is known (data caches).</summary>
        Unknown = -1,
        /// <summary>The property takes part in no acquisition.</summary>
        None = 0,
        /// <summary>The value is taken over from the source object.</summary>
        Acquire = 1,
        /// <summary>The value is set by the user and kept.</summary>
        Override = 2,
        /// <summary>The value was set by a tool (change history marker).</summary>
        Tool = 3,
        /// <summary>The value is chosen from the source's values in a picker; its text is not typed.</summary>
        Select = 4,
    }
}
