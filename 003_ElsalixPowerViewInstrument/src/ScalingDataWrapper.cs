/*
 * Every member except VoltageRatio is read from the parent on each access. VoltageRatio returns
 * the wrapper's own ratio when one was given, otherwise the parent's.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// This class can be used to dynamically wrap the voltage ratio until it's value is known.
    /// </summary>
    internal class ScalingDataWrapper : IScalingData
    {
        private readonly IScalingData _parent;
        /// <summary>
        /// Null means no override, and VoltageRatio then falls back to the parent's.
        /// </summary>
        private readonly PQChannelRatio _voltageRatio;

        private ScalingDataWrapper(IScalingData parent)
        {
            _parent = parent;
        }

        private ScalingDataWrapper(IScalingData parent, double newVoltageRatio)
        {
            _parent = parent;
            // A new PQChannelRatio is built from the parent's and the Ratio change is made on that
            // new object, not on the parent's.
            _voltageRatio = new PQChannelRatio(parent.VoltageRatio);
            _voltageRatio.Ratio = newVoltageRatio;
        }
        
        private ScalingDataWrapper(IScalingData parent, PQChannelRatio voltage)
        {
            _parent = parent;
            _voltageRatio = voltage;
        }

        public static ScalingDataWrapper SetVoltageRatio(IScalingData parent, double newVoltageRatio)
        {
            return new ScalingDataWrapper(parent, newVoltageRatio);
        }

        /// <summary>
        /// Instance forms wrap this wrapper, so calls chain:
        /// x.SetVoltageRatio(2).SetVoltageRange(400) builds the second ratio from the first
        /// wrapper's VoltageRatio, and reads of other members pass through both layers.
        /// </summary>
        public ScalingDataWrapper SetVoltageRatio(double newVoltageRatio)
        {
            return SetVoltageRatio(this, newVoltageRatio);
        }

        /// <summary>
        /// Works like SetVoltageRatio, but changes Range instead of Ratio on the new object.
        /// </summary>
        public static ScalingDataWrapper SetVoltageRange(IScalingData parent, double newVoltageRange)
        {
            var voltage = new PQChannelRatio(parent.VoltageRatio);
            voltage.Range = newVoltageRange;
            return new ScalingDataWrapper(parent, voltage);
        }

        public ScalingDataWrapper SetVoltageRange(double newVoltageRange)
        {
            return SetVoltageRange(this, newVoltageRange);
        }


        public PQClampData ClampData
        {
            get { return _parent.ClampData; }
        }

        public PQChannelRatio CurrentRatio
        {
            get { return _parent.CurrentRatio; }
        }

        public QuantityInfo QuantityInfo
        {
            get { return _parent.QuantityInfo; }
        }

        public PQChannelRatio VoltageRatio
        {
            get { return _voltageRatio ?? _parent.VoltageRatio; }
        }

        public WiringConfiguration WiringConfiguration
        {
            get { return _parent.WiringConfiguration; }
        }
    }
}
