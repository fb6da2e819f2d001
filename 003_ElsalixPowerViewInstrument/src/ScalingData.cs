/*
 * Read-only bundle of the voltage and current ratios, clamp data, quantity info and wiring
 * configuration used to scale one quantity, either passed in directly or looked up from the
 * settings in IntermediateData.
 */
using System;
using System.Linq;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    public class ScalingData : IScalingData
    {
        private readonly PQChannelRatio _voltageRatio;
        private readonly PQChannelRatio _currentRatio;
        private readonly PQClampData _clampData;
        private readonly QuantityInfo _quantityInfo;
        private readonly WiringConfiguration _wiringConfiguration;

        public PQChannelRatio VoltageRatio
        {
            get { return _voltageRatio; }
        }

        public PQChannelRatio CurrentRatio
        {
            get { return _currentRatio; }
        }

        public PQClampData ClampData
        {
            get { return _clampData; }
        }

        public QuantityInfo QuantityInfo
        {
            get { return _quantityInfo; }
        }

        public WiringConfiguration WiringConfiguration
        {
            get { return _wiringConfiguration; }
        }

        /// <summary>
        /// Values are stored as passed, with no null checks.
        /// </summary>
        public ScalingData(QuantityInfo quantityInfo, PQChannelRatio voltageRatio, PQChannelRatio currentRatio, PQClampData clampData, WiringConfiguration wiringConfig)
        {
            _quantityInfo = quantityInfo;
            _clampData = clampData;
            _voltageRatio = voltageRatio;
            _currentRatio = currentRatio;
            _wiringConfiguration = wiringConfig;
        }

        /// <summary>
        /// The three channel-specific values are looked up by phase number in
        /// intermediateData.Settings; wiring is taken from the settings as a whole. A quantity
        /// whose PhaseType is Phase always uses phase 1, so one with PhaseNumber 3 still gets phase
        /// 1's ratios and clamp data; other phase types use their own PhaseNumber.
        /// </summary>
        public static ScalingData FromIntermediateData(IntermediateData intermediateData, QuantityInfo quantityInfo)
        {
            int phaseNumber = quantityInfo.PhaseNumber;
            if (quantityInfo.PhaseType == PhaseType.Phase)
            {
                phaseNumber = 1;
            }

            PQChannelRatio voltage = intermediateData.Settings.GetVoltageRatioByPhaseNumber(phaseNumber);
            PQChannelRatio current = intermediateData.Settings.GetCurrentRatioByPhaseNumber(phaseNumber);
            PQClampData clampData = intermediateData.Settings.GetClampDataByPhaseNumber(phaseNumber);
            WiringConfiguration wiringConfiguration = intermediateData.Settings.WiringConfiguration;
            return new ScalingData(quantityInfo, voltage, current, clampData, wiringConfiguration);
        }
    }
}
