/*
 * Holds report options as settable properties, whose defaults the constructor sets: flagged events
 * ignored, normal conditions, no event graph and a Sync connection.
 */
namespace Elsalix.PowerView.Reporting
{
    public class EN50160ReportSettings
    {
        public bool ShouldIgnoreFlaggedEvents { get; set; }

        public ConnType ConnectionType { get; set; }

        public bool NormalConditions { get; set; }

        /// <summary>
        /// Left null by the constructor, unlike every other property here, which gets an explicit
        /// default.
        /// </summary>
        public string CustomConditionsDescription { get; set; }

        public EventGraphType IncludeEventGraph { get; set; }

        public enum ConnType { Sync, NoSync }

        public enum EventGraphType { None, ITIC, CBEMA }

        public EN50160ReportSettings()
        {
            ShouldIgnoreFlaggedEvents = true;
            NormalConditions = true;
            IncludeEventGraph = EventGraphType.None;
            ConnectionType = ConnType.Sync;
        }
    }
}
