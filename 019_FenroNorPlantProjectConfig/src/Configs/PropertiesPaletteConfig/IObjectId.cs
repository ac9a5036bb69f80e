using FenroNor.ElriTor;

namespace FenroNor.PlantProjectConfig.Configs.PropertiesPaletteConfig;

/// <summary>
/// Identity wrapper for a plant object; implementers should override GetHashCode consistently with
/// Equals when used as dictionary keys.
/// </summary>
public interface IObjectId
{
    /// <summary>
    /// Overridable Equals method. 
    /// </summary>
    /// <param name="obj">Object to compare.</param>
    /// <returns>Returns true if objects are the same.</returns>
    bool Equals(object obj);

    /// <summary>
    /// Object identifier.
    /// </summary>
    PlantObjectId Id { get; }
}
