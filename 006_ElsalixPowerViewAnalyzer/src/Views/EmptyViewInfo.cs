using System.ComponentModel;

namespace Elsalix.PowerView.Analyzer.Views
{
    /// <summary>
    /// A view info object representing an empty view.
    /// </summary>
    public class EmptyViewInfo : IViewInfo
    {
        /// <summary>
        /// A static EmptyViewInfo instance.
        /// </summary>
        private static readonly EmptyViewInfo _inst = new EmptyViewInfo();

        /// <summary>
        /// Returns the static EmptyViewInfo instance.
        /// </summary>
        public static EmptyViewInfo Instance 
        {
            // Every caller shares this single instance, so it must hold no state.
            get
            {
                return _inst;
            }
        }

        /// <summary>
        /// Prevents creation of more instances.
        /// </summary>
        private EmptyViewInfo()
        {
            
        }

        /// <summary>
        /// Returns an empty string. Implements <see cref="IViewInfo.Text"/>.
        /// </summary>
        public string Text
        {
            get
            {
                // An empty view always shows an empty title.
                return "";
            }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Not implemented.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Text never changes, so handlers are discarded and no notifications are ever raised.
            add {}
            remove {}
        }

        #endregion
    }
}
