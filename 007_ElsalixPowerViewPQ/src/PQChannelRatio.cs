/*
 * Holds a phase number with a range and a ratio, all stored as XML attributes. Equals,
 * IsDeepCopyOf and GetHashCode all work from the same three fields, so two instances with equal
 * values match and hash alike. A copy can be made either through the copy constructor or through
 * GetUniqueDeepCopy.
 */
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ {
	/// <remarks/>
	public class PQChannelRatio : IUniqueDeepCopy, ITypeInfo {

		private int phaseNumber;

		private double range;

		private double ratio;

		/// <remarks/>
		[XmlAttribute()]
		public int PhaseNumber {
			get {
				return this.phaseNumber;
			}
			set {
				this.phaseNumber = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double Range {
			get {
				return this.range;
			}
			set {
				this.range = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double Ratio {
			get {
				return this.ratio;
			}
			set {
				this.ratio = value;
			}
		}

		public PQChannelRatio(int phaseNumber, double range, double ratio) {
			this.phaseNumber = phaseNumber;
			this.range = range;
			this.ratio = ratio;
		}

		public PQChannelRatio() {
		}

		/// <summary>
		/// Copies the three value fields, so the new instance shares no state with copy; copy must
		/// not be null.
		/// </summary>
		public PQChannelRatio(PQChannelRatio copy) {
			this.phaseNumber = copy.phaseNumber;
			this.range = copy.range;
			this.ratio = copy.ratio;
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// Requires the exact same runtime type, so a subclass instance falls through to
			// object.Equals, a reference check that has already failed above.
			if (obj != null && obj.GetType().Equals(GetType())) {
				var myClass = obj as PQChannelRatio;
				if (myClass != null) {

					if (this.PhaseNumber != myClass.PhaseNumber) {
						return false;
					}

					if (this.Range != myClass.Range) {
						return false;
					}

					if (this.Ratio != myClass.Ratio) {
						return false;
					}

					return true;
				}
			}

			return base.Equals(obj);
		}

		#region IUniqueDeepCopy Members

		/// <summary>
		/// Checks the same fields as Equals, but returns false directly for null or a different
		/// type.
		/// </summary>
		public bool IsDeepCopyOf(PQChannelRatio obj) {
			if (obj != null && obj.GetType().Equals(this.GetType())) {
				var myClass = obj;
				if (myClass != null) {

					if (this.PhaseNumber != myClass.PhaseNumber) {
						return false;
					}

					if (this.Range != myClass.Range) {
						return false;
					}

					if (this.Ratio != myClass.Ratio) {
						return false;
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Performs a data deep copy of the PQChannelRatio class
		/// </summary>
		/// <returns>New class object with the same values</returns>
		public PQChannelRatio GetUniqueDeepCopy() {
			// All three fields are value types, so the copy is fully independent of this instance.
			return new PQChannelRatio {
				PhaseNumber = PhaseNumber,
				Range = Range,
				Ratio = Ratio
			};
		}

		object IUniqueDeepCopy.GetUniqueDeepCopy() {
			return GetUniqueDeepCopy();
		}

		bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
			return IsDeepCopyOf(other as PQChannelRatio);
		}

		#endregion

		public override int GetHashCode() {
			unchecked {
				// Example: phase 1, range 0 and ratio 0 give (17*31+1)*31*31 = 507408.
				int hash = 17;
				hash = hash * 31 + this.phaseNumber;
				// Mapping zero to 0 keeps 0.0 and -0.0, which == treats as equal, on the same
				// hash.
				hash = hash * 31 + (this.range == 0 ? 0 : this.range.GetHashCode());
				hash = hash * 31 + (this.ratio == 0 ? 0 : this.ratio.GetHashCode());
				return hash;
			}
		}

		#region ITypeInfo Members

		/// <summary>
		/// Returns the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.PQChannelRatio;
			}
		}

		#endregion
	}
}
