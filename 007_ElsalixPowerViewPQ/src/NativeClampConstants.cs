using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ {
	/// <remarks/>
	[GeneratedCode("xsd", "2.0.50727.42")]
	[Serializable()]
	[DesignerCategory("code")]
	[XmlType(Namespace = "http://tempuri.org/PQData.xsd")]
	public class NativeClampConstants : IUniqueDeepCopy, ITypeInfo {

		private double rangeField;

		private ulong intKField;

		private ulong outKField;

		private ulong outRangeIField;

		private ulong clampEquivalentField;

		private ulong secondaryField;

		private ulong clampCodeField;

		/// <remarks/>
		[XmlAttribute()]
		public ulong ClampCode {
			get {
				return this.clampCodeField;
			}
			set {
				this.clampCodeField = value;
			}
		}

		public NativeClampConstants() {
		}

		public NativeClampConstants(double range, ulong intK, ulong outK, ulong outRangeI, ulong clampEquivalent, ulong secondary)
			: this() {
			this.rangeField = range;
			this.intKField = intK;
			this.outKField = outK;
			this.outRangeIField = outRangeI;
			this.clampEquivalentField = clampEquivalent;
			this.secondaryField = secondary;
		}

		public bool ContainsFlags(ushort flags) {
			return (this.clampCodeField & flags) == flags;
		}

		/// <remarks/>
		[XmlAttribute()]
		public double Range {
			get {
				return this.rangeField;
			}
			set {
				this.rangeField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong IntK {
			get {
				return this.intKField;
			}
			set {
				this.intKField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong OutK {
			get {
				return this.outKField;
			}
			set {
				this.outKField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong OutRangeI {
			get {
				return this.outRangeIField;
			}
			set {
				this.outRangeIField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong ClampEquivalent {
			get {
				return this.clampEquivalentField;
			}
			set {
				this.clampEquivalentField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong Secondary {
			get {
				return this.secondaryField;
			}
			set {
				this.secondaryField = value;
			}
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj != null && obj.GetType().Equals(GetType())) {
				var myClass = obj as NativeClampConstants;
				if (myClass != null) {

					if (this.ClampCode != myClass.ClampCode) {
						return false;
					}
					if (this.Range != myClass.Range) {
						return false;
					}
					if (this.IntK != myClass.IntK) {
						return false;
					}
					if (this.OutK != myClass.OutK) {
						return false;
					}
					if (this.OutRangeI != myClass.OutRangeI) {
						return false;
					}
					if (this.ClampEquivalent != myClass.ClampEquivalent) {
						return false;
					}
					if (this.Secondary != myClass.Secondary) {
						return false;
					}

					return true;
				}
			}

			return base.Equals(obj);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		#region IUniqueDeepCopy Members

		public bool IsDeepCopyOf(NativeClampConstants obj) {
			if (obj != null && obj.GetType().Equals(this.GetType())) {
				var myClass = obj;
				if (myClass != null) {

					if (this.ClampCode != myClass.ClampCode) {
						return false;
					}
					if (this.Range != myClass.Range) {
						return false;
					}
					if (this.IntK != myClass.IntK) {
						return false;
					}
					if (this.OutK != myClass.OutK) {
						return false;
					}
					if (this.OutRangeI != myClass.OutRangeI) {
						return false;
					}
					if (this.ClampEquivalent != myClass.ClampEquivalent) {
						return false;
					}
					if (this.Secondary != myClass.Secondary) {
						return false;
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Performs a data deep copy of the NativeClampConstants class
		/// </summary>
		/// <returns>New class object with the same values</returns>
		public NativeClampConstants GetUniqueDeepCopy() {
			return new NativeClampConstants {
				ClampCode = this.ClampCode,
				Range = this.Range,
				IntK = this.IntK,
				OutK = this.OutK,
				OutRangeI = this.OutRangeI,
				ClampEquivalent = this.ClampEquivalent,
				Secondary = this.Secondary
			};
		}

		object IUniqueDeepCopy.GetUniqueDeepCopy() {
			return GetUniqueDeepCopy();
		}

		bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
			return IsDeepCopyOf(other as NativeClampConstants);
		}

		#endregion

		#region ITypeInfo Members

		/// <summary>
		/// Returns the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.NativeClampConstants;
			}
		}

		#endregion
	}
}
