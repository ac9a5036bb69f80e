using System.Data;

namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Optional capability a data provider can implement to patch the Existing Tags DataTable.
/// </summary>
public interface IExistingTagsRowPatcher
{
    /// <summary>
    /// Patch the in-memory Existing Tags DataTable. Returns true when the table
    /// changed; false otherwise.
    /// </summary>
    bool TryPatchExistingTagsRow(DataTable table);
}
