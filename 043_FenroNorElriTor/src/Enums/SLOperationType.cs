/*
 * Operation types, each carrying a System.ComponentModel Description attribute whose text matches
 * the member's own name.
 */
using System.ComponentModel;

namespace FenroNor.ElriTor.Enums
{
    /// <summary>
    /// Type of operation.
    /// </summary>
    public enum SLOperationType
    {
        [Description("Import")]
        Import,
        [Description("Export")]
        Export,
        [Description("Copy")]
        Copy,
        [Description("CopyPipeSpecs")]
        CopyPipeSpecs
    }
}
