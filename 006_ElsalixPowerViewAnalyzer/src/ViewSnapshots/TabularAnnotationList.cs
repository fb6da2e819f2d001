/*
 * Keeps an ordered list of tabular annotations as a view property that can be described and
 * copied. Copying it for another record deep-copies each annotation and remaps nothing.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    public class TabularAnnotationList : ViewProperty
    {
        #region Member objects
        private List<TabularAnnotation> _annotations = new List<TabularAnnotation>();
        #endregion

        #region Properties
        public List<TabularAnnotation> Annotations
        {
            get { return _annotations; }
        }
        #endregion

        #region Constructors
        public TabularAnnotationList()
        {
        }
        public TabularAnnotationList(IEnumerable<TabularAnnotation> annotations)
        {
            SetAnnotationList(annotations);
        }
        #endregion

        #region Public methods
        public IEnumerable<TabularAnnotation> GetAnnotationList()
        {
            // Returns the live list, so callers see later changes.
            return _annotations;
        }
        public void SetAnnotationList(IEnumerable<TabularAnnotation> annotations)
        {
            // Replaces the contents; passing this list's own Annotations would leave it empty,
            // since it is cleared before the copy.
            _annotations.Clear();
            _annotations.AddRange(annotations);
        }
        #endregion
            
        protected override ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            TabularAnnotationList ret = new TabularAnnotationList();
            // Both record arguments are ignored; only the annotations are copied.
            foreach (TabularAnnotation ann in _annotations)
            {
                ret.Annotations.Add(ann.GetDeepCopy());
            }
            return ret;
        }
        public override IPropertyDescriptionNode GetPropertyDescriptionNode()
        {
            return PropertyDescriptionNode.From(Name, _annotations);
        }
    }
}
