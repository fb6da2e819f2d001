using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ {
	/// <summary>
	/// Current clamp settings of one phase: the clamp type, its primary and secondary currents and
	/// the native constants decoded from the instrument's clamp code.
	/// </summary>
	[GeneratedCode("xsd", "2.0.50727.42")]
	[Serializable()]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
	public class PQClampData : IUniqueDeepCopy, ITypeInfo {

		private int phaseNumberField;

		private ClampType clampTypeField;

		private double basePrimaryField;

		private double secondaryField;

		private double primaryMultiplierField;

		private double sensitivityRangeInPercentField;

		private double clampRatioField;

		private NativeClampConstants nativeConstantsField;

		/// <summary>
		/// Phase number [0..n], 0 is the neutral
		/// </summary>
		[XmlAttribute()]
		public int PhaseNumber {
			get {
				return this.phaseNumberField;
			}
			set {
				this.phaseNumberField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ClampType ClampType {
			get {
				return this.clampTypeField;
			}
			set {
				this.clampTypeField = value;
			}
		}

		/// <summary>
		/// Primary current of the clamp in amperes, before the primary multiplier
		/// </summary>
		[XmlAttribute()]
		public double BasePrimary {
			get {
				return this.basePrimaryField;
			}
			set {
				this.basePrimaryField = value;
			}
		}

		/// <summary>
		/// Secondary current in amperes (1 or 5)
		/// </summary>
		[XmlAttribute()]
		public double Secondary {
			get {
				return this.secondaryField;
			}
			set {
				this.secondaryField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double PrimaryMultiplier {
			get {
				return this.primaryMultiplierField;
			}
			set {
				this.primaryMultiplierField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double SensitivityRangeInPercent {
			get {
				return this.sensitivityRangeInPercentField;
			}
			set {
				this.sensitivityRangeInPercentField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double ClampRatio {
			get {
				return this.clampRatioField;
			}
			set {
				this.clampRatioField = value;
			}
		}

		/// <remarks/>
		public NativeClampConstants NativeConstants {
			get {
				return this.nativeConstantsField;
			}
			set {
				this.nativeConstantsField = value;
			}
		}

		/// <summary>
		/// Nominal primary current in amperes, as the clamp description shows it: the base primary
		/// alone for a 5 A secondary, otherwise the base primary times the primary multiplier.
		/// </summary>
		[XmlIgnore]
		public double NominalCurrent {
			get {
				if (this.Secondary == 5) {
					return this.BasePrimary;
				}
				return this.PrimaryMultiplier * this.BasePrimary;
			}
		}

		public PQClampData() {
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj != null && obj.GetType().Equals(GetType())) {
				var myClass = obj as PQClampData;
				if (myClass != null) {
					return HasSameValues(myClass) && Equals(this.NativeConstants, myClass.NativeConstants);
				}
			}

			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		private bool HasSameValues(PQClampData other) {
			return this.PhaseNumber == other.PhaseNumber
				&& this.ClampType == other.ClampType
				&& this.BasePrimary == other.BasePrimary
				&& this.Secondary == other.Secondary
				&& this.PrimaryMultiplier == other.PrimaryMultiplier
				&& this.SensitivityRangeInPercent == other.SensitivityRangeInPercent
				&& this.ClampRatio == other.ClampRatio;
		}

		public override string ToString() {
			return "Phase=" + this.PhaseNumber + ", Type=" + this.ClampType + ", BasePrimary=" + this.BasePrimary
				+ ", Secondary=" + this.Secondary + ", PrimaryMultiplier=" + this.PrimaryMultiplier
				+ ", Range=" + this.SensitivityRangeInPercent + "%, Ratio=" + this.ClampRatio;
		}

		#region IUniqueDeepCopy Members

		public bool IsDeepCopyOf(PQClampData obj) {
			if (obj != null && obj.GetType().Equals(this.GetType())) {
				if (!HasSameValues(obj)) {
					return false;
				}
				if (this.NativeConstants == null) {
					return obj.NativeConstants == null;
				}
				return this.NativeConstants.IsDeepCopyOf(obj.NativeConstants);
			}

			return false;
		}

		/// <summary>
		/// Performs a data deep copy of the PQClampData class
		/// </summary>
		/// <returns>New class object with the same values</returns>
		public PQClampData GetUniqueDeepCopy() {
			return new PQClampData {
				PhaseNumber = this.PhaseNumber,
				ClampType = this.ClampType,
				BasePrimary = this.BasePrimary,
				Secondary = this.Secondary,
				PrimaryMultiplier = this.PrimaryMultiplier,
				SensitivityRangeInPercent = this.SensitivityRangeInPercent,
				ClampRatio = this.ClampRatio,
				NativeConstants = this.NativeConstants != null ? this.NativeConstants.GetUniqueDeepCopy() : null
			};
		}

		object IUniqueDeepCopy.GetUniqueDeepCopy() {
			return GetUniqueDeepCopy();
		}

		bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
			return IsDeepCopyOf(other as PQClampData);
		}

		#endregion

		#region ITypeInfo Members

		/// <summary>
		/// Returns the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.PQClampData;
			}
		}

		#endregion
	}
}
