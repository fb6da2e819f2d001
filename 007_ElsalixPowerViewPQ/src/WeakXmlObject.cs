using System.Xml;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// A custom Xml serialized object that reads files lacking some of its elements, such as files
    /// written before a field was added: a missing element leaves its field at the value the
    /// constructor gave it.
    /// </summary>
    public class WeakXmlObject : CustomXmlSerializedObject
    {
        protected WeakXmlObject() { }

        /// <summary>
        /// A missing element is not an error here; the reader is left where it is.
        /// </summary>
        protected override void ElementNotFound(XmlReader reader, string elementName, string val)
        {
            Log.WriteLine(this, "Element " + elementName + " not found, default value kept");
        }
    }
}
