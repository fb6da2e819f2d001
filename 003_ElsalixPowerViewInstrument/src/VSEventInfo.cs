/*
 * Immutable record that pairs a native event code with an event type, a phase number and two
 * limits, all set once in the constructor and exposed through read-only properties.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    internal class VSEventInfo
    {
        private readonly EventType _type;
        private readonly int _phaseNo;
        private readonly int _nativeCode;
        private readonly double _upperLimit;
        private readonly double _errorLimit;

        public EventType Type { get { return _type; } }
        public int PhaseNo { get { return _phaseNo; } }
        public int NativeCode { get { return _nativeCode; } }
        public double UpperLimit { get { return _upperLimit; } }
        public double ErrorLimit { get { return _errorLimit; } }

        /// <summary>
        /// The native code comes first, ahead of the type. No argument is checked, so any phase
        /// number or limit is stored as given.
        /// </summary>
        public VSEventInfo(int nativeCode, EventType type, int phaseNo, double upperLimit, double errorLimit)
        {
            _nativeCode = nativeCode;
            _type = type;
            _phaseNo = phaseNo;
            _upperLimit = upperLimit;
            _errorLimit = errorLimit;
        }
        /// <summary>
        /// Leaves out both limits. For example, code 5 and phase 2 give
        /// "Code:5,Type:&lt;type&gt;,Phase:2".
        /// </summary>
        public override string ToString()
        {
            return String.Format("Code:{0},Type:{1},Phase:{2}", _nativeCode, _type, _phaseNo);
        }
    }
}
