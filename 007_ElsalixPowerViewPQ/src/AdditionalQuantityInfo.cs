/*
 * Holds an immutable pair of signaling frequency and signaling index, serialized through the
 * SerializeImmutableAs attributes on its readonly fields. Changing either value yields a new
 * instance, and equality compares both values.
 */
using Elsalix.PowerView.Common;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ
{
    public class AdditionalQuantityInfo : WeakXmlImmutableObject, ITypeInfo
    {
        [SerializeImmutableAs("SignalingFrequency")]
        private readonly double _signalingFrequency;

        [SerializeImmutableAs("SignalingIndex")]
        private readonly int _signalingIndex;

        public double SignalingFrequency
        {
            get { return _signalingFrequency; }
        }

        public int SignalingIndex
        {
            get { return _signalingIndex; }
        }

        /// <summary>
        /// Leaves the frequency at 0.0 and the index at 0.
        /// </summary>
        public AdditionalQuantityInfo()
        { }

        public AdditionalQuantityInfo(double signalingFrequency, int index)
        {
            _signalingFrequency = signalingFrequency;
            _signalingIndex = index;
        }

        /// <summary>
        /// Returns a new instance that keeps the current index and leaves this one unchanged;
        /// SetFrequencyIndex does the same for the index.
        /// </summary>
        public AdditionalQuantityInfo SetSignalingFrequency(double frequency)
        {
            return new AdditionalQuantityInfo(frequency, _signalingIndex);
        }

		public AdditionalQuantityInfo SetFrequencyIndex(int frequencyIndex)
		{
			return new AdditionalQuantityInfo(_signalingFrequency, frequencyIndex);
		}


		public override bool Equals(object obj)
		{
			return this == obj as AdditionalQuantityInfo;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static bool operator ==(AdditionalQuantityInfo left, AdditionalQuantityInfo right)
		{
			// Casting to object makes these null checks reference comparisons instead of recursive
			// calls into this operator. Two nulls are equal and one null is unequal; otherwise
			// both frequency and index must match exactly.
			if ((object)left != null)
			{
				if ((object)right != null)
				{
					if (left.SignalingFrequency != right.SignalingFrequency) return false;
					if (left.SignalingIndex != right.SignalingIndex) return false;
                    return true;
                }
				return false;
			}
			if ((object)right == null)
				return true;
			return false;
		}

		public static bool operator !=(AdditionalQuantityInfo left, AdditionalQuantityInfo right)
		{
			return !(left == right);
		}


        #region ITypeInfo Members

        /// <summary>
        /// XmlIgnore keeps this fixed type tag out of the serialized form.
        /// </summary>
        [XmlIgnore]
        public PQType PQType
        {
            get
            {
                return PQ.PQType.AdditionalQuantityInfo;
            }
        }

        #endregion
    }
}
