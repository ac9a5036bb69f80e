// Stand-in for the CAD host's API (Autodesk.AutoCAD.Windows): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Windows
{
    public class PaletteActivatedEventArgs : EventArgs
    {
        public PaletteActivatedEventArgs(Palette activated, Palette deactivated)
        {
            Activated = activated;
            Deactivated = deactivated;
        }

        public Palette Activated { get; }

        public Palette Deactivated { get; }
    }
}
