using System.ComponentModel;

namespace Elsalix.PowerView.Common
{
    /// <summary>
    /// Base for objects that announce their property changes. A change inside a nested object is
    /// raised with the dotted path, for example "Settings.General".
    /// </summary>
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(params string[] propertyPath)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(string.Join(".", propertyPath)));
            }
        }
    }
}
