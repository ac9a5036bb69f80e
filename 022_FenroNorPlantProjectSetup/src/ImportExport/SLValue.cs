namespace FenroNor.PlantProjectSetup.ImportExport
{
    /// <summary>
    /// Represents a selection list option.
    /// </summary>
    public class SLValue
    {
        /// <summary>
        /// Value is the option text; Description is optional and may be null.
        /// </summary>
        internal string Value { get; set; }
        internal string Description { get; set; }
    }
}
