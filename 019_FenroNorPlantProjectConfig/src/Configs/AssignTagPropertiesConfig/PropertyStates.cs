namespace FenroNor.PlantProjectConfig.Configs.AssignTagPropertiesConfig;

/// <summary>
/// Defines the possible states of a property.
/// </summary>
public enum PropertyStates
{
    /// <summary>
    /// It is empty or not selected.
    /// Used in the <see cref="AssignTagPropertiesSettings"/>.
    /// </summary>
    NotSelected,

    /// <summary>
    /// Property is selected.
    /// Used in the <see cref="AssignTagPropertiesSettings"/>.
    /// </summary>
    Selected,

    /// <summary>
    /// Precedence is inherited.
    /// Used in the <see cref="AssignTagPropertiesSettings"/>.
    /// </summary>
    Inherited,

    /// <summary>
    /// Precedence is in a parent object, but as "checked in current object".
    /// Used in the <see cref="AssignTagPropertiesForm"/>.
    /// </summary>
    CheckedInCurrent,

    /// <summary>
    /// Precedence is in a parent object, but as "unchecked in current object".
    /// Used in the <see cref="AssignTagPropertiesForm"/>.
    /// </summary>
    UncheckedInCurrent,

    /// <summary>
    /// Precedence is in a parent object, but as "checked in parent object".
    /// Used in the <see cref="AssignTagPropertiesForm"/>.
    /// </summary>
    CheckedInParent,

    /// <summary>
    /// Precedence is in a parent object, but as "unchecked in parent object".
    /// Used in the <see cref="AssignTagPropertiesForm"/>.
    /// </summary>
    UncheckedInParent,
        Mandatory,
        Cleared,
    }
