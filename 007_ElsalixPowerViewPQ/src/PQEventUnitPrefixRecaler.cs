namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Lets an event's recorded value take part in unit prefix rescaling like a voltage
    /// measurement.
    /// </summary>
    public class PQEventUnitPrefixRecaler : ISupportUnitPrefixScaling
    {
        private readonly PQEvent _event;

        /// <summary>
        /// Class that provides ISupportUnitPrefixScaling interface for PQEvent class
        /// It is necessary in some calculation and display purposes 
        /// (e.g. when user changes voltage display prefix unit also interruption threshold and voltage event depths segments 
        /// as well as interruption and voltage events must be rescaled to correct prefix)
        /// </summary>
        /// <param name="e"></param>
        public PQEventUnitPrefixRecaler(PQEvent e)
        {
            _event = e;
        }

        /// <summary>
        /// Leaves the event null; every member then fails until an event is given.
        /// </summary>
        public PQEventUnitPrefixRecaler()
        {
        }

        public void Rescale(double scaleFactor)
        {
            // Multiplies in place, so repeated calls compound.
            _event.RecordedValue *= scaleFactor;
        }

        public double MaxAbsoluteValue
        {
            get
            {
                // Returns the recorded value as is, with no absolute value taken.
                return _event.RecordedValue;
            }
        }

        public void ChangePrefix(UnitPrefix unitPrefix)
        {
            _event.UnitPrefix = unitPrefix;
        }

        public QuantityInfo QuantityInfo
        {
            get
            {
                return new QuantityInfo(QuantityType.Voltage, _event.PhaseType, (int)_event.PhaseNo);
            }
        }

        public UnitInfo UnitInfo
        {
            get
            {
                return new UnitInfo(_event.Unit, _event.UnitPrefix);
            }
        }
    }
}
