/*
 * Writes a dictionary to XML as a flat run of Item elements, each holding a Key child and a Value
 * child, and rebuilds a dictionary from that same shape. Keys and values go through an
 * XmlSerializer for their own type, so each Key or Value element wraps that type's serialized root
 * element. Writing emits no surrounding element. Reading expects the reader to sit on a
 * surrounding start tag and consumes everything through its end tag.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.AcPlant.Extensions
{
    public static class DictionaryExtensions
    {
        private const string DEFAULT_ITEM_TAG = "Item";
        private const string DEFAULT_KEY_TAG = "Key";
        private const string DEFAULT_VALUE_TAG = "Value";

        public static void WriteToXml<TKey, TValue>(this IDictionary<TKey, TValue> data, XmlWriter writer)
        {
            var ns = new XmlSerializerNamespaces();
            // The empty prefix and namespace stop the serializer from adding xmlns attributes to
            // every serialized key and value.
            ns.Add("", "");
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (var key in data.Keys)
            {
                writer.WriteStartElement(DEFAULT_ITEM_TAG);

                writer.WriteStartElement(DEFAULT_KEY_TAG);
                keySerializer.Serialize(writer, key, ns);
                writer.WriteEndElement();

                writer.WriteStartElement(DEFAULT_VALUE_TAG);
                var value = data[key];
                valueSerializer.Serialize(writer, value, ns);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }

        public static void ReadFromXml<TKey, TValue>(this IDictionary<TKey, TValue> data, XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            // Captured before Read because an empty element such as <Items/> has no end tag, so
            // the method must return without calling ReadEndElement.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            while (reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement(DEFAULT_ITEM_TAG);

                reader.ReadStartElement(DEFAULT_KEY_TAG);
                TKey key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement(DEFAULT_VALUE_TAG);
                TValue value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Add rejects a key already present in a Dictionary, so XML with a duplicate key
                // throws here.
                data.Add(key, value);

                reader.ReadEndElement();
                // Skips whitespace between Item elements so the loop test sees either the next
                // Item start tag or the enclosing end tag.
                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }
    }
}
