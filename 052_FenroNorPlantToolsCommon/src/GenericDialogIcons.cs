namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// The icon shown by a <see cref="GenericDialog"/> (main icon and footer icon).
    /// </summary>
    public enum GenericDialogIcons
    {
        /// <summary>Not set: the dialog's default icon for its kind is used.</summary>
        Undefined = -1,
        None = 0,
        Information,
        Question,
        QuestionInfo,
        Warning,
        WarningSign,
        Error,
        Shield,
        TaskDialogIconShieldErrorRedBar,
        Save,
        Update,
        /// <summary>
        /// The system's own icon for the dialog kind (e.g. the information icon of an info dialog).
        /// </summary>
        System,
        Megaphone,
        AcDocUpdated,
        WhatSHelpBlue,
        PnIDProject,
    }
}
