using System;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>Whether the spec-driven palette is now enabled.</summary>
    public class PaletteSetEnabledStateEventArgs : EventArgs
    {
        public PaletteSetEnabledStateEventArgs(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }
    }
}
