// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Common): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Autodesk.ProcessPower.Common
{
    /// <summary>Checks for a file that may still be on its way (a copy or download in progress).</summary>
    public static class FileExistsChecker
    {
        /// <summary>True as soon as the file exists; false when it still does not after the timeout (milliseconds).</summary>
        public static bool FileExists(string fileName, int timeout)
        {
            var watch = Stopwatch.StartNew();
            while (!File.Exists(fileName))
            {
                if (watch.ElapsedMilliseconds >= timeout)
                {
                    return false;
                }

                Thread.Sleep(50);
            }

            return true;
        }
    }
}
