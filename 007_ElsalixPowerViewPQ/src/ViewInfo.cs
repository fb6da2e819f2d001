using System;
using System.Linq;
using System.Xml.Serialization;

using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// This class represents properties of the single view
    /// </summary>
    public class ViewInfo : ViewProperty, IPQSimpleProperties
    {
        /// <summary>
        /// A new GUID is made per instance, so a copy made below gets its own ID unless one is
        /// assigned.
        /// </summary>
        private string _id = Guid.NewGuid().ToString();

        /// <summary>
        /// Returns or sets the unigue id
        /// </summary>
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Internal method for making a view copy
        /// </summary>
        /// <param name="oldRec"></param>
        /// <param name="newRec"></param>
        /// <returns></returns>
        protected override ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            ViewInfo copy = new ViewInfo();
            foreach (ViewProperty orgPropNode in Properties)
            {
                // Each child is copied through its own GetCopyAndRewire with the same record pair,
                // so nested properties are copied to any depth.
                copy.Properties.Add(orgPropNode.GetCopyAndRewire(oldRec, newRec));
            }
            return copy;
        }

        public override IPropertyDescriptionNode GetPropertyDescriptionNode()
        {
            var lProps = from p in this.Properties
                              select p.GetPropertyDescriptionNode();

            return new PropertyDescriptionNode(this.Name, lProps);
        }

        private SerializableList<ViewProperty> _properties = new SerializableList<ViewProperty>();
        /// <summary>
        /// Returns the list of view properties
        /// </summary>
        public SerializableList<ViewProperty> Properties 
        {
            get { return this._properties; }
            set { this._properties = value; }
        }
    }
}
