using System.IO;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// File system path helpers.
    /// </summary>
    public static class PathHelper
    {
        /// <summary>
        /// Creates the folder (and its parents) if it does not exist yet. An empty path is left alone.
        /// </summary>
        public static void AssurePathExist(string path)
        {
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
