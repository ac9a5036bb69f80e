/*
 * Lets the XmlSerializer write and read a dictionary, which it cannot handle on its own. WriteXml
 * emits each entry as item, key and value elements, and ReadXml walks the same shape back. Both
 * create one nested XmlSerializer per type for keys and values. On read, ReadXml consumes the
 * wrapping element's start and end tags itself. The protected constructor keeps the base
 * Dictionary's binary serialization working.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace FenroNor.PlantToolsCommon
{
    /// <summary>
    /// A dictionary that the <see cref="XmlSerializer"/> can write and read: each entry becomes
    /// an &lt;item&gt; element holding a &lt;key&gt; and a &lt;value&gt; element.
    /// </summary>
    [Serializable]
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        #region Constants

        private const string ItemElement = "item";
        private const string KeyElement = "key";
        private const string ValueElement = "value";

        #endregion

        #region Constructors

        public SerializableDictionary()
        {
        }

        public SerializableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }

        public SerializableDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            // Checked before Read because an empty wrapper such as <dictionary/> has no end tag,
            // so the final ReadEndElement would fail.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();
            if (wasEmpty)
            {
                return;
            }

            // Runs until the wrapper's end tag, or to the end of input. Nodes other than elements,
            // such as whitespace or comments, are skipped.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    continue;
                }
                // The element names must match exactly; any other element here throws an
                // XmlException.
                reader.ReadStartElement(ItemElement);
                reader.ReadStartElement(KeyElement);
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();
                reader.ReadStartElement(ValueElement);
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();
                // Uses the indexer rather than Add, so a repeated key keeps its last value instead
                // of throwing.
                this[key] = value;
                reader.ReadEndElement();
                // Skips whitespace so the loop next sees either the next item or the wrapper's end
                // tag.
                reader.MoveToContent();
            }
            // Leaves the reader just after the wrapper, where the XmlSerializer expects it.
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            foreach (KeyValuePair<TKey, TValue> entry in this)
            {
                writer.WriteStartElement(ItemElement);
                writer.WriteStartElement(KeyElement);
                keySerializer.Serialize(writer, entry.Key);
                writer.WriteEndElement();
                writer.WriteStartElement(ValueElement);
                valueSerializer.Serialize(writer, entry.Value);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }

        #endregion
    }
}
