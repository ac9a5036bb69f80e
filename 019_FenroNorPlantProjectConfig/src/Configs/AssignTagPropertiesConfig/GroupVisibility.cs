namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;

/// <summary>
/// It describes group visibilities.
/// </summary>
public enum GroupVisibility
{
    /// <summary>
    /// Visible.
    /// </summary>
    Visible,

    /// <summary>
    /// Collapsed layout, e.g. for notes.
    /// </summary>
    Collapsed,

    /// <summary>
    /// All entries can be hidden if there are no value or validation rules.
    /// </summary>
    HiddenIfEmpty,

    /// <summary>
    /// Not visible in the PreviousPropertiesView.
    /// </summary>
    Hidden,
        Insert,
        Edit,
    }
