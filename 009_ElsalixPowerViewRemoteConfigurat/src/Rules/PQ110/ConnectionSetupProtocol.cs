/*
 * Reads and writes the connection setup through a CO command with five placeholder fields. The
 * query rule turns the sync channel and phase wiring codes into enum values and binds the other
 * three fields directly. The update subclass serializes the same rule from the current settings
 * and maps the instrument's error code to localized messages.
 */
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Data.Settings;
using Elsalix.PowerView.RemoteConfiguration.Parser;

using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.RemoteConfiguration.Rules.PQ110
{
    internal class ConnectionSetupQueryProtocol : RemoteProtocol<ConnectionSetup>
    {
        public ConnectionSetupQueryProtocol(RemoteData setup)
            : base(setup) { }

        protected override ParserRule<ConnectionSetup> CreateRule()
        {
            // Codes are positional: wiring 0 maps to ThreeWire, 1 to FourWire, 2 to TwoWire and 3
            // to OneWire, so each list must stay in step with its partner.
            return new ParserRule<ConnectionSetup>(Name,
                "CO{1}{1}{1}{1}{1}",
                Map.Field("SyncChannel")
                    .Distinct("0", "1")
                    .To(QuantityType.Voltage, QuantityType.Current),
                Map.Field("PhaseWiring")
                    .Distinct("0", "1", "2", "3")
                    .To(PhaseWiring.ThreeWire, PhaseWiring.FourWire, PhaseWiring.TwoWire, PhaseWiring.OneWire),
                Map.Field("CurrentPercentRange"),
                Map.Field("VoltageRange"),
                Map.Field("SystemFrequency")
            );
        }

        protected override ConnectionSetup Instance
        {
            get { return RemoteData.Settings.Connection; }
        }
    }

    internal class ConnectionSetupUpdateProtocol : ConnectionSetupQueryProtocol
    {
        public ConnectionSetupUpdateProtocol(RemoteData setup)
            : base(setup) { }

        public override string GetCommand()
        {
            return Rule.Serialize(Instance);
        }

        /// <summary>
        /// Each mapped value is a single bit of ErrorCode, from 1 up to 64. A code of 3, for
        /// example, sets both the system frequency bit and the voltage range bit.
        /// </summary>
        protected override string GetErrorMessage(ErrorInfo info)
        {
            return FlagsToMessageMapper.Map(info.ErrorCode,
                Fmap.Get(1, Localization.GetString("RemConfErrorSysFreq")),
                Fmap.Get(2, Localization.GetString("RemConfErrorVoltRange")),
                Fmap.Get(4, Localization.GetString("RemConfErrorCurrRange")),
                Fmap.Get(8, Localization.GetString("RemConfErrorWiringConf")),
                Fmap.Get(16, Localization.GetString("RemConfErrorSyncChan")),
                Fmap.Get(32, Localization.GetString("RemConfErrorCannotChange")),
                Fmap.Get(64, Localization.GetString("RemConfErrorRecActive")));
        }
    }
}
