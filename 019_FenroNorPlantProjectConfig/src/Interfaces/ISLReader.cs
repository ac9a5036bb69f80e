using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Interfaces;

/// <summary>
/// Reads a selection list source; an empty result means no values, not a failure, and hasHeaderRow
/// skips the first row.
/// </summary>
public interface ISLReader
{
    /// <summary>
    /// Reads values from a selection list.
    /// </summary>
    /// <param name="hasHeaderRow">If first row should be ignored, set parameter to true. Otherwise, false.</param>
    /// <returns>Returns a list of SLValue object. If list is empty, there are no values in the selection list.</returns>
    List<SLValue> ReadValues(bool hasHeaderRow);
}
