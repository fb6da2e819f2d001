/*
 * Reads the alarm status of a PQ110 instrument: a reply of "AL000" followed by one placeholder
 * field is matched, and that field is bound to Status on the shared alarm settings returned by
 * Instance.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
    internal class AlarmSetupQueryProtocol : RemoteProtocol<AlarmSetup>
    {
        public AlarmSetupQueryProtocol(RemoteData setup)
            : base(setup) { }

        protected override ParserRule<AlarmSetup> CreateRule()
        {
            return new ParserRule<AlarmSetup>(Name,
                "AL000{1}",
                Map.Field("Status"));
        }

        protected override AlarmSetup Instance
        {
            get { return RemoteData.Settings.Alarms; }
        }
    }
}
