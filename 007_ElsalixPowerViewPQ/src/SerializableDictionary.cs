/*
 * Turns the dictionary into Xml and back through IXmlSerializable. WriteXml writes each entry as
 * an Item element with Key and Value children. Each child is filled by an XmlSerializer for the
 * declared type, taken from XmlSerializerCache. ReadXml walks the same layout and adds each entry
 * to whatever the dictionary already holds.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// A Dictionary that can be written to Xml: each entry becomes an Item element holding a Key
    /// and a Value element, both written with the XmlSerializer of their declared types.
    /// </summary>
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        private const string itemElementName = "Item";
        private const string keyElementName = "Key";
        private const string valueElementName = "Value";

        #region IXmlSerializable Member
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            XmlSerializer keySerializer = XmlSerializerCache.GetInstance(typeof(TKey));
            XmlSerializer valueSerializer = XmlSerializerCache.GetInstance(typeof(TValue));

            // Returns the reader from an attribute to its element, so IsEmptyElement tests the
            // wrapper element itself.
            reader.MoveToElement();
            // An empty wrapper such as <Items/> has no children and no end element, so only the
            // final Read runs on it.
            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                reader.MoveToContent();
                // The loop stops at the wrapper's end element; MoveToContent at its end skips
                // whitespace between Item elements.
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    reader.ReadStartElement(itemElementName);
                    reader.ReadStartElement(keyElementName);
                    TKey key = (TKey)keySerializer.Deserialize(reader);
                    reader.ReadEndElement();
                    reader.ReadStartElement(valueElementName);
                    TValue value = (TValue)valueSerializer.Deserialize(reader);
                    reader.ReadEndElement();
                    reader.ReadEndElement();
                    // Add throws on a key already present, including keys the dictionary held
                    // before ReadXml ran.
                    this.Add(key, value);
                    reader.MoveToContent();
                }
            }

            // The reader now sits on the wrapper's end element, or on the empty element; this
            // moves it past, so the caller continues at the next sibling.
            reader.Read();  // Consume the end element
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer keySerializer = XmlSerializerCache.GetInstance(typeof(TKey));
            XmlSerializer valueSerializer = XmlSerializerCache.GetInstance(typeof(TValue));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding xsi
            // and xsd declarations to each Key and Value.
            ns.Add("", "");

            // Items are written in the dictionary's enumeration order.
            foreach (KeyValuePair<TKey, TValue> entry in this)
            {
                writer.WriteStartElement(itemElementName);
                writer.WriteStartElement(keyElementName);
                keySerializer.Serialize(writer, entry.Key, ns);
                writer.WriteEndElement();
                writer.WriteStartElement(valueElementName);
                valueSerializer.Serialize(writer, entry.Value, ns);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
        }
        #endregion
    }
}
