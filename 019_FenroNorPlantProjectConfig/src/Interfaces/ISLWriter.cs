using FenroNor.PlantProjectConfig.Configs.SelectionListSettings;
using System.Collections.Generic;

namespace FenroNor.PlantProjectConfig.Interfaces;

/// <summary>
/// Writes the given values to a selection list file in list order.
/// </summary>
public interface ISLWriter
{
    /// <summary>
    /// Writes a list of values in a selection list file.
    /// </summary>
    /// <param name="values">A list of values to be written.</param>
    void WriteValues(List<SLValue> values);
}
