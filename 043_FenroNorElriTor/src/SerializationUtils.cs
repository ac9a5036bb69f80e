/*
 * Converts objects to and from XML text with XmlSerializer.
 */
using System.IO;
using System.Xml.Serialization;

namespace FenroNor.ElriTor
{
    // ReSharper disable once CheckNamespace

    public static class SerializationUtils
    {
        public static string SerializeObject<T>(T toSerialize)
        {
            // Uses the runtime type, not T, so a derived object serializes with its own members; a
            // null argument throws here.
            XmlSerializer xmlSerializer = new XmlSerializer(toSerialize.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, toSerialize);
                return textWriter.ToString();
            }
        }

        public static T DeserializeXml<T>(string toDeserialize)
        {
            // The text must have been written for exactly T; a mismatched root element makes
            // Deserialize throw InvalidOperationException.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            using (StringReader textReader = new StringReader(toDeserialize))
            {
                return (T)xmlSerializer.Deserialize(textReader);
            }
        }
    }
}
