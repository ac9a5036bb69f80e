using System;

namespace FenroNor.PlantSpecDriven
{
    /// <summary>Whether the spec-driven palette is now shown.</summary>
    public class PaletteSetVisibilityStateEventArgs : EventArgs
    {
        public PaletteSetVisibilityStateEventArgs(bool isVisible)
        {
            IsVisible = isVisible;
        }

        public bool IsVisible { get; }
    }
}
