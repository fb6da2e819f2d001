namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Base of placeholder field types that <see cref="CustomXmlSerializedObject"/> leaves
    /// out of the written Xml.
    /// </summary>
    public abstract class DummyXmlElement
    {
    }
}
