using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The progress of the command a cloud console is running, written by the console to
    /// &lt;temp&gt;\FenroNor\PlantCloudCLI\&lt;appId&gt;.progress.xml and shown by the app while it waits.
    /// </summary>
    public static class CloudCliProgressFile
    {
        /// <summary>Writes the progress for app process <paramref name="appId"/>; failures are ignored.</summary>
        public static void Write(int appId, string phase, int current, int total, string name = null)
        {
            var progress = new CloudCliProgress { Phase = phase, Current = current, Total = total, Name = name };
            try
            {
                string path = GetFilePath(appId);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    new XmlSerializer(typeof(CloudCliProgress)).Serialize(stream, progress);
                }
            }
            catch (Exception)
            {
                // Progress is only shown; a busy file skips one report.
            }
        }

        /// <summary>The last progress of app process <paramref name="appId"/>; null when none.</summary>
        public static CloudCliProgress Read(int appId)
        {
            try
            {
                string path = GetFilePath(appId);
                if (!File.Exists(path))
                {
                    return null;
                }
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return (CloudCliProgress)new XmlSerializer(typeof(CloudCliProgress)).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Removes the progress of app process <paramref name="appId"/>.</summary>
        public static void Delete(int appId)
        {
            try
            {
                File.Delete(GetFilePath(appId));
            }
            catch (Exception)
            {
                // Left for the next cleanup.
            }
        }

        private static string GetFilePath(int appId)
        {
            return Path.Combine(CloudCliProcessList.GetFolder(), appId.ToString(CultureInfo.InvariantCulture) + ".progress.xml");
        }
    }
}
