using System.Xml;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// An immutable object whose readonly fields are set from Xml, which reads files lacking some
    /// of its elements: a missing element leaves its field at the value the constructor gave it.
    /// </summary>
    public class WeakXmlImmutableObject : ImmutableObject
    {
        protected WeakXmlImmutableObject() { }

        /// <summary>
        /// A missing element is not an error here; the reader is left where it is.
        /// </summary>
        protected override void ElementNotFound(XmlReader reader, string elementName, string val)
        {
            Log.WriteLine(this, "Element " + elementName + " not found, default value kept");
        }
    }
}
