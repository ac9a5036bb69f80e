using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace FenroNor.AcPlant.Extensions
{
	/// <summary>
	/// This is additional class to process Dictionary<,>
	/// </summary>
	public static class DictionaryExtensions
	{
		#region default types
		private const string DEFAULT_ITEM_TAG = "Item";
		private const string DEFAULT_KEY_TAG = "Key";
		private const string DEFAULT_VALUE_TAG = "Value";
		#endregion

		/// <summary>
		/// Save a dictionary  to xml (requires xml serializable for Key and Value objects)
		/// </summary>
		public static void WriteToXml<TKey, TValue>( this IDictionary<TKey, TValue> data, XmlWriter writer )
		{
			// Namespace declarations are not needed, so they are suppressed
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			// An empty prefix mapped to an empty namespace stops the serializer from adding xsi
			// and xsd declarations to every key and value.
			ns.Add( string.Empty, string.Empty );

			XmlSerializer keySerializer = new XmlSerializer( typeof( TKey ) );
			XmlSerializer valueSerializer = new XmlSerializer( typeof( TValue ) );
			// Each entry is written as Item holding Key and Value, the exact layout ReadFromXml
			// expects.
			foreach( TKey key in data.Keys )
			{
				writer.WriteStartElement( DEFAULT_ITEM_TAG );
				writer.WriteStartElement( DEFAULT_KEY_TAG );
				keySerializer.Serialize( writer, key, ns );
				writer.WriteEndElement();

				writer.WriteStartElement( DEFAULT_VALUE_TAG );
				TValue value = data[key];
				valueSerializer.Serialize( writer, value, ns );
				writer.WriteEndElement();

				writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Read the dictionary from xml (requires xml serializable for Key and Value objects)
		/// </summary>
		public static void ReadFromXml<TKey, TValue>( this IDictionary<TKey, TValue> data, XmlReader reader )
		{
			XmlSerializer keySerializer = new XmlSerializer( typeof( TKey ) );
			XmlSerializer valueSerializer = new XmlSerializer( typeof( TValue ) );
			// Read consumes the wrapper start tag; for an empty wrapper there is no end tag to
			// read, so reading stops.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();
			if( wasEmpty )
				return;

			// Expects only Item elements until the wrapper end tag; other content makes
			// ReadStartElement throw.
			while( reader.NodeType != XmlNodeType.EndElement )
			{
				reader.ReadStartElement( DEFAULT_ITEM_TAG );
				reader.ReadStartElement( DEFAULT_KEY_TAG );
				TKey key = (TKey)keySerializer.Deserialize( reader );
				reader.ReadEndElement();
				reader.ReadStartElement( DEFAULT_VALUE_TAG );
				TValue value = (TValue)valueSerializer.Deserialize( reader );
				reader.ReadEndElement();
				// Add throws on a duplicate key, including keys already in the dictionary before
				// reading.
				data.Add( key, value );
				reader.ReadEndElement();
				// Skips whitespace between items so the loop test sees the next element or the end
				// tag.
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}
	}
}
