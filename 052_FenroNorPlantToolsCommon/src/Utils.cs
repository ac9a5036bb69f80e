using System;
using System.IO;
using System.Threading;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// General file helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Waits until the file exists and can be opened exclusively (e.g. after a copy), at most
        /// <paramref name="timeoutMs"/> milliseconds. Returns whether the file became available.
        /// </summary>
        public static bool WaitForFile(string fileName, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (true)
            {
                try
                {
                    using (new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        return true;
                    }
                }
                catch (IOException)
                {
                    if (DateTime.Now >= end)
                    {
                        return false;
                    }
                    Thread.Sleep(100);
                }
            }
        }
    }
}
