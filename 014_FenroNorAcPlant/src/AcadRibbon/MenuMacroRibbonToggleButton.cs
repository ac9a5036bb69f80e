namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>A button that stays pressed, e.g. while a palette it opened is shown.</summary>
    public class MenuMacroRibbonToggleButton : MenuMacroRibbonButton
    {
        public MenuMacroRibbonToggleButton(string id, string text, string command, string toolTip, string resourceKey, string keyTip, RibbonButtonStyle style,
            bool isChecked, string uncheckCommand, bool isEnabled)
            : base(id, text, command, toolTip, resourceKey, keyTip, style, true)
        {
            IsChecked = isChecked;
            UncheckCommand = uncheckCommand;
            IsEnabled = isEnabled;
        }

        /// <summary>Pressed when the ribbon is built.</summary>
        public bool IsChecked { get; }

        /// <summary>Command run when the pressed button is clicked; null runs <see cref="MenuMacroRibbonButton.Command"/> again.</summary>
        public string UncheckCommand { get; }

        public bool IsEnabled { get; }
    }
}
