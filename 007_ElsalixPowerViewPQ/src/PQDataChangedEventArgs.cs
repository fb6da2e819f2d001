namespace Elsalix.PowerView.PQ {

    /// <summary>
    /// Reports a change to a power-quality element; the element is fixed at construction while the
    /// property name stays settable.
    /// </summary>
    public class PQDataChangedEventArgs : System.EventArgs {
        /// <summary>
        /// ActualData -  the actual PowerQuality object
        /// </summary>
        private object actualData;

        /// <summary>
        /// propertyName - the name of the Property of the 
        /// </summary>
        private string propertyName;

        /// <summary>
        /// ActualData -  the actual PowerQuality object
        /// </summary>
        public object ActualData {
            get {
                return actualData;
            }
        }

        /// <summary>
        /// propertyName - the name of the Property of the 
        /// </summary>
        public string PropertyName {
            get {
                return propertyName;
            }
            set {
                propertyName = value;
            }
        }

        /// <summary>
        /// Stores the element reference itself, so handlers see any later changes to it.
        /// </summary>
        public PQDataChangedEventArgs(object actualPQDataElement, string propertyName) {
            actualData = actualPQDataElement;
            this.propertyName = propertyName;
        }
    }

    /// <summary>
    /// Adds the list position of the changed element.
    /// </summary>
    public class PQDataListChangedEventArgs : PQDataChangedEventArgs {

        /// <summary>
        /// listIndex
        /// </summary>
        private int listIndex;

        /// <summary>
        /// listIndex
        /// </summary>
        public int ListIndex {
            get {
                return listIndex;
            }
            set {
                listIndex = value;
            }
        }

        /// <summary>
        /// The index is kept as given, with no range check.
        /// </summary>
        public PQDataListChangedEventArgs(object actualPQDataElement, string propertyName, int listIdx)
            : base(actualPQDataElement, propertyName) {
            listIndex = listIdx;
        }
    }
}
