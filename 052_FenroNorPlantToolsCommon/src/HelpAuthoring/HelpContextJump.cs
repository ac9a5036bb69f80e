using System;
using System.IO;

namespace FenroNor.PlantToolsCommon.HelpAuthoring
{
    /// <summary>
    /// Finds the help page of a window or palette by its type: the page named after the type
    /// ("&lt;type name&gt;.htm") in the help folder.
    /// </summary>
    public static class HelpContextJump
    {
        /// <summary>The page of <paramref name="type"/>; null when the help has none.</summary>
        public static string CalcPageUrl(Type type)
        {
            if (type == null)
            {
                return null;
            }
            string page = HelpViewer.HelpViewer.ResolveHelpPath(type.Name + ".htm");
            return File.Exists(page) ? page : null;
        }
    }
}
