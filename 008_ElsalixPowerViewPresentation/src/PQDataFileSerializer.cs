/*
 * Saves PQDataFile to XML and loads it back through XmlHelper. On save, an attribute override
 * hides En50160CriteriaList on PQVoltageQualityData so that member is not written. Loading uses no
 * overrides.
 */
namespace Elsalix.PowerView.Presentation
{
    using System.Xml.Serialization;

    using Elsalix.PowerView.Common;
    using Elsalix.PowerView.PQ;

    public class PQDataFileSerializer : IPQSerializer<PQDataFile>
    {
        public void XmlSerialize(string fileName, PQDataFile data)
        {
            XmlAttributeOverrides a = new XmlAttributeOverrides();
            XmlAttributes attrs = new XmlAttributes();
            attrs.XmlIgnore = true;

            // This override applies only to this serialization call. It does not change the
            // attributes on the type itself.
            a.Add(typeof(PQVoltageQualityData), "En50160CriteriaList", attrs);

            XmlHelper<PQDataFile>.Serialize(data, fileName, a);
        }

        public PQDataFile XmlDeserialize(string fileName)
        {
            return XmlHelper<PQDataFile>.Deserialize(fileName);
        }
    }
}
