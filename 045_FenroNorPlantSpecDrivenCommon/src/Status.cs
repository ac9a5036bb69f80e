namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    /// Status of a link operation
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Not initialized
        /// </summary>
        NotInitialized = 0,

        /// <summary>
        /// Succeeded
        /// </summary>
        Success = 1,

        /// <summary>
        /// Disabled
        /// </summary>
        Disabled = 2,

        /// <summary>
        /// Failed
        /// </summary>
        Fail = 3
    }
}
