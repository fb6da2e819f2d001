using System.Linq;
using System.Xml.Serialization;

using Elsalix.PowerView.Common;


namespace Elsalix.PowerView.PQ
{
    public class ViewSnapshot : IPQSimpleProperties
    {
        private string _id = System.Guid.NewGuid().ToString();
        private string _name = "New view snapshot";
        private string _recId;
        
        private SerializableList<ViewInfo> _views = new SerializableList<ViewInfo>();

        public ViewSnapshot()
        {
        }

        public ViewSnapshot(string name)
        {
            _name = name;
        }

        public ViewSnapshot(string name, PQDataSingleRecord parentRec)
        {
            _name = name;
            // parentRec must not be null; only its ID is kept, not the record.
            _recId = parentRec.ID;
        }

        public ViewSnapshot GetCopyAndRewire(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            // The copy gets a fresh ID and points at newRec through RecordId.
            ViewSnapshot copy = new ViewSnapshot();
            copy.Name = Name;
            copy.RecordId = newRec.ID;
            foreach (ViewInfo viewInfo in Views)
            {
                ViewProperty vp = viewInfo.GetCopyAndRewire(oldRec, newRec);
                // A rewired copy that is not a ViewInfo is added as null.
                copy.Views.Add(vp as ViewInfo);
            }
            return copy;
        }

        /// <summary>
        /// ID and RecordId are not compared, so a copy rewired to another record still matches. If
        /// Views is null, views are not compared.
        /// </summary>
        public bool IsDeepCopyOf(ViewSnapshot obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                if (Name != obj.Name)
                {
                    return false;
                }
                if (Views != null)
                {
                    if (Views.Count != obj.Views.Count)
                    {
                        return false;
                    }

                    for (int i = 0; i < Views.Count; i++)
                    {
                        // Views are matched by position, so the same views in another order do not
                        // match. A copied view has its own ID and copied properties, so views match
                        // by name and by their properties' names.
                        if (Views[i].Name != obj.Views[i].Name ||
                            !Views[i].Properties.Select(p => p.Name).SequenceEqual(obj.Views[i].Properties.Select(p => p.Name)))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns or sets the unigue id
        /// </summary>
        public string ID
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Returns or sets the name of the list
        /// </summary>
        [XmlAttribute]
        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        /// <summary>
        /// ID of the measurement record to which the views apply
        /// </summary>
        public string RecordId
        {
            get { return _recId; }
            set { _recId = value; }
        }

        /// <summary>
        /// Returns or sets the list of views
        /// </summary>
        public SerializableList<ViewInfo> Views
        {
            get { return this._views; }
            set { this._views = value; }
        }
    }
}
