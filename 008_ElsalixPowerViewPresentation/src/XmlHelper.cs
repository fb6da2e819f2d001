using System.IO;
using System.Xml.Serialization;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Writes an object to an XML file and reads it back with XmlSerializer.
    /// </summary>
    public static class XmlHelper<T>
    {
        public static void Serialize(T data, string fileName)
        {
            Serialize(data, fileName, null);
        }

        /// <summary>
        /// The overrides (may be null) change how the members are written, e.g. leave some out.
        /// </summary>
        public static void Serialize(T data, string fileName, XmlAttributeOverrides overrides)
        {
            XmlSerializer serializer = overrides == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), overrides);

            using (TextWriter writer = new StreamWriter(fileName))
            {
                serializer.Serialize(writer, data);
            }
        }

        public static T Deserialize(string fileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (TextReader reader = new StreamReader(fileName))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
