using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// This class adds XML serialization functionalities to an existing BindingList.
    /// Only concrete and not abstract types may be added to this list.
    /// Every item is serialized with its runtime type, and on deserialization
    /// the type of each item is looked up by the name of its XML element.
    /// </summary>
    /// <typeparam name="T">The base type used by the list.</typeparam>
    public class SerializableBindingList<T> : BindingList<T>, IXmlSerializable
    {
        #region IXmlSerializable Member
        /// <summary>
        /// IXmlSerializable expects null here.
        /// </summary>
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            // Items are appended without clearing the list, so existing items stay. Each item's
            // element name must be its runtime type Name.
            AddRange(new GenericListSerializer<T>().Deserialize(reader));
        }

        public void WriteXml(XmlWriter writer)
        {
            // Only item elements are written. The list's own element is written by the caller.
            new GenericListSerializer<T>().Serialize(this, writer);
        }
        #endregion

        #region IEnumerable<T> Member
        /// <summary>
        /// Add a range of element to the list.
        /// </summary>
        /// <param name="collection">The element to add</param>
        public void AddRange(IEnumerable<T> collection)
        {
            // Add raises ListChanged once per item.
            foreach (T item in collection) this.Add(item);
        }
        #endregion
    } // class SerializableBindingList

} // ns Elsalix.PowerView.Common
