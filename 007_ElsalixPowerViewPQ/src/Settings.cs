/*
 * Process-wide settings object reached through Current; the protected constructor leaves other
 * instances to subclasses. EN50160 event calculation defaults to multiphase events plus all-phase
 * interruptions, and saving system events defaults to on.
 */
namespace Elsalix.PowerView.PQ
{
    public class Settings
    {
        private static Settings _current = new Settings();
        /// <summary>
        /// Flags 1 | 16, giving the value 17.
        /// </summary>
        private const EN50160EventOptions DefaultEventCalculationMode =
            EN50160EventOptions.MultiphaseEvents |
            EN50160EventOptions.AllPhaseInterruptions;

        public EN50160EventOptions EN50160EventCalculationMode
        {
            get { return _en50160EventCalculationMode; }
            set { _en50160EventCalculationMode = value; }
        }

        public bool SaveSystemEvents
        {
            get { return _saveSystemEvents; }
            set { _saveSystemEvents = value; }
        }

        EN50160EventOptions _en50160EventCalculationMode = DefaultEventCalculationMode;
        bool _saveSystemEvents = true;

        protected Settings() { }

        public static Settings Current
        {
            get
            {
                return _current;
            }
        }
    }
}
