using System.ComponentModel;

namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Mode of Copy Pipe Specs.
    /// </summary>
    public enum SLCopyPipeSpecsMode
    {
        /// <summary>
        /// Same members as SLImportMode but kept as its own type. Descriptions match the names so
        /// they can be parsed back.
        /// </summary>
        [Description("AddUpdate")]
        AddUpdate,
        [Description("ClearAndImport")]
        ClearAndImport
    }
}
