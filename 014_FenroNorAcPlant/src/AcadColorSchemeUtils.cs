using System;
using Autodesk.AutoCAD.ApplicationServices;
using FenroNor.ElriTor;

namespace FenroNor.AcPlant
{
    /// <summary>The CAD host's color theme (system variable COLORTHEME: 0 dark, 1 light), which the palettes and forms follow.</summary>
    public static class AcadColorSchemeUtils
    {
        private const string ColorThemeVariable = "COLORTHEME";

        private static EventHandler _acadColorSchemeChanged;
        private static bool _listening;

        /// <summary>Raised when the host's color theme changes.</summary>
        public static event EventHandler AcadColorSchemeChanged
        {
            add
            {
                _acadColorSchemeChanged += value;
                if (!_listening)
                {
                    Application.SystemVariableChanged += OnSystemVariableChanged;
                    _listening = true;
                }
            }
            remove
            {
                _acadColorSchemeChanged -= value;
            }
        }

        /// <summary>Light for COLORTHEME 1, Dark otherwise (the host's default is dark).</summary>
        public static ColorScheme GetAutocadColorScheme()
        {
            object theme = Application.GetSystemVariable(ColorThemeVariable);
            return theme != null && Convert.ToInt32(theme) == 1 ? ColorScheme.Light : ColorScheme.Dark;
        }

        private static void OnSystemVariableChanged(object sender, SystemVariableChangedEventArgs e)
        {
            if (string.Equals(e.Name, ColorThemeVariable, StringComparison.OrdinalIgnoreCase))
            {
                _acadColorSchemeChanged?.Invoke(null, EventArgs.Empty);
            }
        }
    }
}
