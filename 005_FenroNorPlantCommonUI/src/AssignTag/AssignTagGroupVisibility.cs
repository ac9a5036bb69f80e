namespace FenroNor.PlantCommonUI.AssignTag;

/// <summary>
/// Display-side visibility setting for the groups of the Assign-Tag dialog.
/// </summary>
public enum AssignTagGroupVisibility
{
    /// <summary>Always shown in the dialog.</summary>
    Visible,

    /// <summary>Layout retained; the group is rendered greyed and disabled.</summary>
    Collapsed,

    /// <summary>Hidden when no choices are possible; visible otherwise.</summary>
    HiddenIfEmpty,

    /// <summary>Always hidden.</summary>
    Hidden,
        Insert,
        Edit,
        Both,
    }
