using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon.Cloud
{
    /// <summary>
    /// The list of running cloud consoles, kept in &lt;temp&gt;\FenroNor\PlantCloudCLI\CloudCliProcesses.xml:
    /// the app writes an entry when it starts a console, the console finds its app there.
    /// </summary>
    [XmlRoot("CloudCliProcesses")]
    public class CloudCliProcessList
    {
        #region Constants

        private const string FileName = "CloudCliProcesses.xml";

        #endregion

        #region Properties

        [XmlElement("Process")]
        public List<CloudCliProcess> Items { get; set; } = new List<CloudCliProcess>();

        #endregion

        #region Public methods

        /// <summary>The folder of all cloud console files.</summary>
        public static string GetFolder()
        {
            return Path.Combine(Path.GetTempPath(), "FenroNor", "PlantCloudCLI");
        }

        /// <summary>The list as stored; null when there is no list file.</summary>
        public static CloudCliProcessList Load()
        {
            string path = GetFilePath();
            if (!File.Exists(path))
            {
                return null;
            }
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        return stream.Length == 0 ? new CloudCliProcessList() : (CloudCliProcessList)new XmlSerializer(typeof(CloudCliProcessList)).Deserialize(stream);
                    }
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Changes the stored list under an exclusive lock (e.g. adds or removes an entry).
        /// </summary>
        public static void Update(Action<CloudCliProcessList> change)
        {
            string path = GetFilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var serializer = new XmlSerializer(typeof(CloudCliProcessList));
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    using (var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                    {
                        var list = stream.Length == 0 ? new CloudCliProcessList() : (CloudCliProcessList)serializer.Deserialize(stream);
                        change(list);
                        stream.SetLength(0);
                        serializer.Serialize(stream, list);
                        return;
                    }
                }
                catch (IOException) when (attempt < 50)
                {
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>The entry of app process <paramref name="appId"/>; null when none.</summary>
        public CloudCliProcess FindByApp(int appId)
        {
            return Items.FirstOrDefault(p => p.App == appId);
        }

        #endregion

        #region Private methods

        private static string GetFilePath()
        {
            return Path.Combine(GetFolder(), FileName);
        }

        #endregion
    }
}
