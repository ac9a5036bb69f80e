// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.PnIDGUIUtil): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;
using Autodesk.ProcessPower.PlantInstance;

namespace Autodesk.ProcessPower.PnIDGUIUtil
{
    /// <summary>General helpers of the P&amp;ID editor.</summary>
    public static class Util
    {
        private const string SubstitutionXmlFileName = "SubstitutionPalettes.xml";

        /// <summary>
        /// The host writes the substitution palettes file from its tool palettes. This stand-in has
        /// no tool palettes: it leaves the file that the project folder holds as it is.
        /// </summary>
        public static void CreateSubstitutionPaletteXML(bool includeImages, bool overwrite)
        {
        }

        /// <summary>Path of the substitution palettes file of the current project, or null with no project open.</summary>
        public static string GetSubstitutionXmlFileName()
        {
            string folder = PlantApplication.CurrentProject?.ProjectFolderPath;
            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, SubstitutionXmlFileName);
        }
    }
}
