namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Optional capability a data provider can implement when it can tell whether assigning
/// a tag value to the currently selected entity would cause a P3D-side conflict.
/// </summary>
public interface IP3DTagConflictAware
{
    /// <summary>
    /// True when the candidate tag would collide with another object.
    /// </summary>
    bool WouldPrimaryTagConflictInP3D(string tagValue);
}
