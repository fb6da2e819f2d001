using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// A Collection that can be written to Xml, as a field of a custom Xml serialized object.
    /// Every item is serialized with its runtime type, and on deserialization the type of each
    /// item is looked up by the name of its Xml element.
    /// </summary>
    /// <typeparam name="T">The base type used by the collection.</typeparam>
    public class SerializableCollection<T> : Collection<T>, IXmlSerializable
    {
        #region IXmlSerializable Member
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            foreach (T item in new GenericListSerializer<T>().Deserialize(reader)) this.Add(item);
        }

        public void WriteXml(XmlWriter writer)
        {
            new GenericListSerializer<T>().Serialize(this, writer);
        }
        #endregion
    }
}
