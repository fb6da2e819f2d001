using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// A List that can be written to Xml. Every item is serialized with its runtime type, and on
    /// deserialization the type of each item is looked up by the name of its Xml element, so the
    /// list may hold subclasses of an abstract base type.
    /// </summary>
    /// <typeparam name="T">The base type used by the list.</typeparam>
    public class SerializableList<T> : List<T>, IXmlSerializable
    {
        #region IXmlSerializable Member
        public XmlSchema GetSchema() { return null; }

        public void ReadXml(XmlReader reader)
        {
            AddRange(new GenericListSerializer<T>().Deserialize(reader));
        }

        public void WriteXml(XmlWriter writer)
        {
            new GenericListSerializer<T>().Serialize(this, writer);
        }
        #endregion
    }
}
