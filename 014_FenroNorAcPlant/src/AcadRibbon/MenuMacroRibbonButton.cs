namespace FenroNor.AcPlant.AcadRibbon
{
    /// <summary>A button that runs a command of the plug-in.</summary>
    public class MenuMacroRibbonButton : MenuMacro
    {
        public MenuMacroRibbonButton(string id, string text, string command, string toolTip, string resourceKey, string keyTip, RibbonButtonStyle style, bool visible)
            : base(id, resourceKey, toolTip, visible)
        {
            Text = text;
            Command = command;
            KeyTip = keyTip;
            Style = style;
        }

        /// <summary>Text used when the resources have none.</summary>
        public string Text { get; }

        /// <summary>Name of the command the button runs.</summary>
        public string Command { get; }

        public string KeyTip { get; }

        public RibbonButtonStyle Style { get; }
    }
}
