// Stand-in for the CAD host's API (Autodesk.AutoCAD.Runtime): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>Options of a command. The host stand-in runs every command the same way; the flags are kept for the callers.</summary>
    [Flags]
    public enum CommandFlags
    {
        Modal = 0,
        Transparent = 1,
        UsePickSet = 2,
        Redraw = 4,
        Session = 8,
        NoHistory = 16,
        NoUndoMarker = 32,
        NoBlockEditor = 64,
        NoActionRecording = 128,
    }
}
