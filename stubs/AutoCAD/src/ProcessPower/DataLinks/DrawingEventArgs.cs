// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.DataLinks): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>A project drawing event: its kind and the drawing's id in the project database.</summary>
    public class DrawingEventArgs : EventArgs
    {
        public DrawingEventArgs(DrawingEventType type, int dwgId)
        {
            Type = type;
            DwgId = dwgId;
        }

        public DrawingEventType Type { get; }

        public int DwgId { get; }
    }
}
