/*
 * Makes PQData serializable as XML under a root element named PQData. Every property reads and
 * writes through to the wrapped instance, so serializing this class writes the PQData contents.
 * Deserializing fills a new PQData created by the parameterless constructor. FileName is left out
 * of the XML, and DoCleanup disposes the wrapped data when error cleanup runs.
 */
namespace Elsalix.PowerView.Presentation
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    using PQ;

    using SysIO = System.IO;

    [XmlRoot("PQData", Namespace = "http://tempuri.org/PQData.xsd", IsNullable = false)]
    [XmlType(AnonymousType = true, Namespace = "http://tempuri.org/PQData.xsd")]
    public class PQDataFile : IErrorCleanup
    {
        private readonly PQData _pqData;

        /// <summary>
        /// XmlSerializer needs a parameterless constructor. This one supplies an empty PQData to
        /// receive the deserialized values.
        /// </summary>
        public PQDataFile() : this(new PQData()) { }

        public PQDataFile(PQData pqData)
        {
            _pqData = pqData;
        }

        /// <summary>
        /// Marked XmlIgnore so the path is never written to or read from the XML. It is only
        /// forwarded to the wrapped data.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get{return _pqData.FileName;}
            set
            {
                _pqData.FileName = value; 
            }
        }

        public PQData PQData
        {
            get { return _pqData; }
        }

        public PQDataProperties PQDataProperties
        {
            get { return _pqData.PQDataProperties; }
            set{ _pqData.PQDataProperties = value; }
        }

        /// <summary>
        /// Getter-only collections: when deserializing, XmlSerializer adds items to the collection
        /// this getter returns instead of replacing it.
        /// </summary>
        [XmlArrayItem(IsNullable = false)]
        public Collection<PQSite> PQSites
        {
            get { return _pqData.PQSites; }
        }

        [XmlArrayItem(IsNullable = false)]
        public Collection<PQInstrument> PQInstruments
        {
            get { return _pqData.PQInstruments; }
        }

        [XmlArrayItem(IsNullable = false)]
        public Collection<PQRecordSetting> PQRecordSettings
        {
            get { return _pqData.PQRecordSettings; }
        }

        [XmlArrayItem(IsNullable = false)]
        public Collection<PQDataSingleRecord> PQDataRecords
        {
            get { return _pqData.PQDataRecords; }
        }

        public void DoCleanup()
        {
            // _pqData is set only by the constructor, so it can be null only if null was passed
            // in.
            if (_pqData != null)
            {
                _pqData.Dispose();
            }
        }
    }
}
