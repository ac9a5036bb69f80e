// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnP3dObjects): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
namespace Autodesk.ProcessPower.PnP3dObjects
{
    /// <summary>The routing settings of the host's piping tools: current spec, size and line number, one set for the session (every instance reads and writes the same).</summary>
    public class UISettings
    {
        private static string _currentSpec;
        private static string _currentSize;
        private static string _currentLineNumber;

        public string CurrentSpec { get => _currentSpec; set => _currentSpec = value; }

        public string CurrentSize { get => _currentSize; set => _currentSize = value; }

        public string CurrentLineNumber { get => _currentLineNumber; set => _currentLineNumber = value; }
    }
}
