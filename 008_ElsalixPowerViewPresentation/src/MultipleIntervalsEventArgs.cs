/*
 * Carries a MultipleIntervals value as event data; the constructor sets it, and any holder of the
 * event arguments can replace it through the public setter.
 */
using System;

namespace Elsalix.PowerView.Presentation
{
    public class MultipleIntervalsEventArgs : EventArgs
    {
        private MultipleIntervals _multipleIntervals;
        public MultipleIntervals MultipleIntervals
        {
            get { return _multipleIntervals; }
            set { _multipleIntervals = value; }
        }

        public MultipleIntervalsEventArgs(MultipleIntervals multipleIntervals)
        {
            // The argument is stored as given with no check, so handlers can receive null.
            _multipleIntervals = multipleIntervals;
        }
    }
}
