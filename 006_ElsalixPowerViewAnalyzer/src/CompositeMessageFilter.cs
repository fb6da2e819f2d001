using System.Windows.Forms;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Several message filters added to the application as one. A message stops at the first filter
    /// that handles it.
    /// </summary>
    public class CompositeMessageFilter : IMessageFilter
    {
        private readonly IMessageFilter[] _filters;

        public CompositeMessageFilter(params IMessageFilter[] filters)
        {
            _filters = filters;
        }

        public bool PreFilterMessage(ref Message m)
        {
            foreach (IMessageFilter filter in _filters)
            {
                if (filter.PreFilterMessage(ref m))
                    return true;
            }
            return false;
        }
    }
}
