using Autodesk.AutoCAD.ApplicationServices;

namespace FenroNor.AcPlant
{
    /// <summary>Writes to the command line of the active drawing; without one there is nowhere to write and nothing happens.</summary>
    public static class EditorHelper
    {
        /// <summary>Writes the message on a new line of the command line.</summary>
        public static void WriteMessage(string message)
        {
            Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + message);
        }

        /// <summary>Writes the message of a link (or module) on a new line, its name first.</summary>
        public static void WriteMessage(string name, string message)
        {
            WriteMessage("[" + name + "] " + message);
        }

        /// <summary>Writes the formatted message of a link (or module) on a new line, its name first.</summary>
        public static void WriteMessage(string name, string format, params object[] args)
        {
            WriteMessage(name, string.Format(format, args));
        }

        /// <summary>Writes the message and ends the line.</summary>
        public static void WriteLine(string message)
        {
            Application.DocumentManager.MdiActiveDocument?.Editor.WriteMessage("\n" + message + "\n");
        }
    }
}
