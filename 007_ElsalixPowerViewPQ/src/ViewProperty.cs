/*
 * Base for named, XML-serializable view properties that can be copied from one record to another
 * and can describe themselves as a description tree.
 */
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ
{
    public abstract class ViewProperty
    {
        private string _name;

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public ViewProperty()
        {
        }

        public ViewProperty(string name)
        {
            _name = name;
        }

        public ViewProperty GetCopyAndRewire(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            ViewProperty ret = GetCopyAndRewireInternal(oldRec, newRec);
            // Setting the name here means subclass versions of GetCopyAndRewireInternal do not
            // need to copy it.
            ret.Name = Name;
            return ret;
        }

        protected abstract ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec);

        public abstract IPropertyDescriptionNode GetPropertyDescriptionNode();
    }
}
