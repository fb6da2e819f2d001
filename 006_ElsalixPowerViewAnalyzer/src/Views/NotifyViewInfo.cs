/*
 * View info with settable text that raises a property-changed notification for Text on every
 * assignment, even when the value is unchanged.
 */
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer.Views
{
    public class NotifyViewInfo : NotifyPropertyChangedBase, IViewInfo
    {
        private string _text = "";
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                OnPropertyChanged("Text");
            }
        }
    }
}
