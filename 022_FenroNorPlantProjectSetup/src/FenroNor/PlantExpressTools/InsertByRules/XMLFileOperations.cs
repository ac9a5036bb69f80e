/*
 * Reads and writes objects as XML files through XmlSerializer. Loading returns the type's default
 * (null for classes) when the file does not exist, and other failures propagate. Saving writes any
 * exception to the console and rethrows it.
 */
#region

using System;
using System.IO;
using System.Xml.Serialization;

#endregion

namespace FenroNor.PlantExpressTools.InsertByRules
{
    internal static class XMLFileOperations
    {
        public static T LoadFromXML<T>(string fileName)
        {
            return Deserialize<T>(fileName);
        }

        private static T Deserialize<T>(string fileName)
        {
            if (File.Exists(fileName))
            {
                return DeserializeFromValidFileName<T>(fileName);
            }

            return default(T);
        }

        private static T DeserializeFromValidFileName<T>(string fileName)
        {
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(fs);
            }
        }

        public static void SaveToXML<T>(T data, string fileName)
        {
            try
            {
                Serialize(data, fileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        private static void Serialize<T>(T data, string fileName)
        {
            // Truncate empties an existing file so that shorter output leaves no old content
            // behind; Create is needed because Truncate fails on a missing file.
            FileMode mode = File.Exists(fileName) ? FileMode.Truncate : FileMode.Create;
            Serialize(data, fileName, mode);
        }

        private static void Serialize<T>(T data, string fileName, FileMode mode)
        {
            using (FileStream fs = new FileStream(fileName, mode, FileAccess.Write))
            {
                // Uses the runtime type of data rather than T, so a derived object is written with
                // its own members.
                XmlSerializer serializer = new XmlSerializer(data.GetType());
                serializer.Serialize(fs, data);
            }
        }
    }
}
