using System.ComponentModel;

namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Mode of import.
    /// </summary>
    public enum SLImportMode
    {
        /// <summary>
        /// Description text matches the member name so it can be parsed back by name.
        /// ClearAndImport empties the target before importing.
        /// </summary>
        [Description("AddUpdate")]
        AddUpdate,
        [Description("ClearAndImport")]
        ClearAndImport,
        /// <summary>
        /// Only localizes the values already in the project; nothing is imported.
        /// </summary>
        [Description("Localize")]
        Localize
    }
}
