// Stands in for the DevExpress WinForms suite (not served by any package registry): only the members this project calls.
namespace DevExpress.Skins
{
    /// <summary>Names of the common colours of a skin, looked up in <see cref="Skin.Colors"/>.</summary>
    public static class CommonColors
    {
        public const string ControlText = "ControlText";
        public const string WindowText = "WindowText";
        public const string DisabledText = "DisabledText";
        public const string DisabledControl = "DisabledControl";
        public const string Highlight = "Highlight";
        public const string HighlightText = "HighlightText";
    }
}
