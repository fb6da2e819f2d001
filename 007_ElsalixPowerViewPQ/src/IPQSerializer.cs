/*
 * Saves a T to a named XML file and loads it back.
 */
namespace Elsalix.PowerView.PQ
{
    public interface IPQSerializer<T>
    {
        void XmlSerialize(string fileName, T data);
        T XmlDeserialize(string fileName);
    }
}
