// Stand-in for the CAD host's Plant add-on API (Autodesk.ProcessPower.Ortho): a plain replacement so the plug-ins compile and run without the CAD host; only the members this project calls.
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.ProcessPower.Ortho
{
    /// <summary>Reads and writes the ortho style configuration files (XML).</summary>
    public static class Util
    {
        public static T Deserialize<T>(string path)
        {
            using (var stream = File.OpenRead(path))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        public static void Serialize<T>(string path, T value, bool overwrite)
        {
            if (!overwrite && File.Exists(path))
                return;
            using (var stream = File.Create(path))
                new XmlSerializer(typeof(T)).Serialize(stream, value);
        }
    }
}
