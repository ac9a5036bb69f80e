namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Project type chosen on the Tag Settings dialog.
/// </summary>
public enum PickerProjectType
{
    /// <summary>PnId project.</summary>
    PnId,

    /// <summary>P3D project.</summary>
    P3d,
}

/// <summary>
/// Per-class property checkbox state in the picker dialog.
/// </summary>
public enum PickerPropertyState
{
    /// <summary>Not selected.</summary>
    NotSelected,

    /// <summary>Explicitly selected at this class.</summary>
    Selected,

    /// <summary>Inherited from a parent class.</summary>
    Inherited,
        Mandatory,
        Cleared,
    }
