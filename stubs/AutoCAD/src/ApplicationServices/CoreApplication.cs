// Stand-in for the CAD host's API (Autodesk.AutoCAD.ApplicationServices): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    /// <summary>
    /// The running host: its version, its open documents and its application events. The host
    /// program (AcadHost) raises Idle between commands and QuitWillStart/BeginQuit at the end.
    /// </summary>
    public static class Application
    {
        private static readonly Dictionary<string, object> SystemVariables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
        {
            { "CMDNAMES", string.Empty },
            { "DBMOD", (short)0 },
            { "ONLINEUSERNAME", string.Empty },
            { "SYNCSTYLESMODE", 0 },
        };

        static Application()
        {
            string version = Environment.GetEnvironmentVariable("ACAD_STUB_VERSION");
            Version = string.IsNullOrEmpty(version) ? new Version(25, 1) : new Version(version);
        }

        /// <summary>Host version, major.minor (25.1 unless ACAD_STUB_VERSION says otherwise).</summary>
        public static Version Version { get; set; }

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>The host's main window (the stand-in has none: its handle is zero).</summary>
        public static Windows.Window MainWindow { get; } = new Windows.Window();

        public static event EventHandler Idle;

        public static event EventHandler BeginQuit;

        public static event EventHandler QuitWillStart;

        public static event SystemVariableChangedEventHandler SystemVariableChanged;

        public static object GetSystemVariable(string name)
        {
            if (string.Equals(name, "DBMOD", StringComparison.OrdinalIgnoreCase))
            {
                Document doc = DocumentManager.MdiActiveDocument;
                return (short)(doc != null && doc.Database.DbMod > 0 ? 1 : 0);
            }

            object value;
            return SystemVariables.TryGetValue(name, out value) ? value : null;
        }

        /// <summary>True when another process holds the file open for writing.</summary>
        public static bool IsFileLocked(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        public static void UpdateScreen()
        {
        }

        /// <summary>Called by the host program when it has nothing to do.</summary>
        public static void RaiseIdle()
        {
            Idle?.Invoke(null, EventArgs.Empty);
        }

        /// <summary>Called by the host program when it shuts down, before the plug-ins are terminated.</summary>
        public static void RaiseQuit()
        {
            QuitWillStart?.Invoke(null, EventArgs.Empty);
            BeginQuit?.Invoke(null, EventArgs.Empty);
        }
    }
}
