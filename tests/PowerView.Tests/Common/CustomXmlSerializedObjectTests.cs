/*
 * Checks that CustomXmlSerializedObject.WriteXml writes a field marked SerializeAsAttribute as an
 * attribute of the enclosing start tag, even when an element field is declared before it.
 */
using System.IO;
using System.Xml;
using Elsalix.PowerView.Common;
using Xunit;

namespace PowerView.Tests.Common
{
    public class CustomXmlSerializedObjectTests
    {
        private class Reading : CustomXmlSerializedObject
        {
            [SerializeImmutableAs("Value")]
            private readonly string _value = "230";
            [SerializeImmutableAs("Phase")]
            [SerializeAsAttribute]
            private readonly string _phase = "L1";
        }

        [Fact]
        public void AttributeDeclaredAfterAnElementIsWrittenOnTheStartTag()
        {
            var text = new StringWriter();
            // Omitting the XML declaration leaves only the Reading element in the output.
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Reading");
                new Reading().WriteXml(writer);
                writer.WriteEndElement();
            }
            Assert.Equal("<Reading Phase=\"L1\"><Value>230</Value></Reading>", text.ToString());
        }
    }
}
