/*
 * Identifies a measured quantity by its type, phase type, phase number, harmonic number,
 * percent-interval setting and signalling number. Instances are built from a QuantityInfo and
 * compared either with Equals or with the looser MatchesExceptPhase, which ignores the phase
 * number. The hash fits both comparisons.
 */
using System;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Reporting
{
	/// <summary>
	/// Equality is not transitive, because Undefined matches any phase type, and SignalingNumber only
	/// counts for Signaling.
	/// </summary>
	internal class QuantityDef : IEquatable<QuantityDef>
	{
		/// <summary>
		/// The int cast truncates toward zero, so 95.7 becomes 95. SignalingNumber is not set here
		/// and stays 0.
		/// </summary>
		public static QuantityDef FromQuantityInfo(QuantityInfo info, double percentIntervals)
		{
			return new QuantityDef() {
				PercentIntervals = (int)percentIntervals,
				QuantityType = info.QuantityType,
				PhaseType = info.PhaseType,
				PhaseNo = info.PhaseNumber,
				HarmNo = info.HarmonicNumber,
			};
		}

		public int PercentIntervals { get; set; }
		public QuantityType QuantityType { get; set; }
		public PhaseType PhaseType { get; set; }
		public int PhaseNo { get; set; }
		public int HarmNo { get; set; }
		public int SignalingNumber { get; set; }

		/// <summary>
		/// Uses the same rules as Equals but leaves PhaseNo out, so the same harmonic of the same
		/// quantity matches on phase 1 and phase 3. Returns false for null.
		/// </summary>
		public bool MatchesExceptPhase(QuantityDef other)
		{
			if (other == null)
			{
				return false;
			}

			if (object.ReferenceEquals(this, other))
				return true;

			return 
				this.QuantityType == other.QuantityType &&
				this.HarmNo == other.HarmNo &&
				this.PercentIntervals == other.PercentIntervals &&
				(
				(this.PhaseType == other.PhaseType ||
				this.PhaseType == PhaseType.Undefined ||
				other.PhaseType == PhaseType.Undefined)) &&
				(
					this.QuantityType != QuantityType.Signaling || 
					this.SignalingNumber == other.SignalingNumber
				);
		}

		#region IEquatable<QuantityDef> Members

		public bool Equals(QuantityDef other)
		{
			if (other == null)
			{
				return false;
			}

			if (object.ReferenceEquals(this, other))
				return true;

			return
				this.QuantityType == other.QuantityType &&
				this.PhaseNo == other.PhaseNo &&
				this.HarmNo == other.HarmNo &&
				this.PercentIntervals == other.PercentIntervals &&
				(
				(this.PhaseType == other.PhaseType ||
				this.PhaseType == PhaseType.Undefined ||
				other.PhaseType == PhaseType.Undefined)) &&
				(
					this.QuantityType != QuantityType.Signaling ||
					this.SignalingNumber == other.SignalingNumber
				);
		}

		#endregion

		public override bool Equals(object obj)
		{
			return this.Equals(obj as QuantityDef);
		}

		/// <summary>
		/// The hash uses only fields that Equals always requires to be equal. PhaseType and
		/// SignalingNumber are left out, so values equal through Undefined or signalling rules still
		/// hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 13;
			hash = (hash * 17) + (int)QuantityType;
			hash = (hash * 17) + PhaseNo;
			hash = (hash * 17) + HarmNo;
			hash = (hash * 17) + PercentIntervals;
			return hash;
		}

		public override string ToString()
		{
			// PhaseType and SignalingNumber are not printed, so two values that are not equal can
			// produce the same text.
			return "[{0} L{1} H{2} P{3}]".FormatWith(QuantityType, PhaseNo, HarmNo, PercentIntervals);
		}
	}
}
