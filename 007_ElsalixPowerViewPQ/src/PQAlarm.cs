using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Elsalix.PowerView.PQ {
	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
	public class PQAlarm : INotifyPropertyChanged, ISupportUnitPrefixScaling, ISupportQuantityUnit, ISupportQuantityInfo, IUniqueDeepCopy, ITypeInfo {
		#region Constant definitions

		private string idField = Guid.NewGuid().ToString();

		#endregion

		#region Fields

		private string nameField;

		/// <remarks/>
		private QuantityInfo quantityInfoField;

		/// <remarks/>
		private bool quantityInfoFieldSpecified;

		/// <remarks/>
		private UnitInfo unitInfoField;

		/// <remarks/>
		private bool unitInfoFieldSpecified;

		private ulong numberField;

		/// <remarks/>
		private AlarmType alarmTypeField;

		/// <remarks/>
		private bool alarmTypeFieldSpecified;

		private ulong alarmTypeCodeField;

		private DateTime startTimeField;

		private DateTime endTimeField;

		private double recordedExtremeValue;

		private double thresholdValue;

		private double triggerDelayInMs;

		#endregion

		#region Properties

		/// <remarks/>
		[XmlAttribute()]
		public string ID {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public string Name {
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}

		/// <remarks/>
		public QuantityInfo QuantityInfo {
			get {
				return this.quantityInfoField;
			}
			set {
				this.quantityInfoField = value;
				this.quantityInfoFieldSpecified = true;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool QuantityInfoSpecified {
			get {
				return this.quantityInfoFieldSpecified;
			}
			set {
				this.quantityInfoFieldSpecified = value;
			}
		}

		/// <remarks/>
		public UnitInfo UnitInfo {
			get {
				return this.unitInfoField;
			}
			set {
				this.unitInfoField = value;
				this.unitInfoFieldSpecified = true;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool UnitInfoSpecified {
			get {
				return this.unitInfoFieldSpecified;
			}
			set {
				this.unitInfoFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong Number {
			get {
				return this.numberField;
			}
			set {
				this.numberField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public AlarmType Type {
			get {
				return this.alarmTypeField;
			}
			set {
				this.alarmTypeField = value;
				this.alarmTypeFieldSpecified = true;
			}
		}

		/// <remarks/>
		[XmlIgnore]
		public bool TypeSpecified {
			get {
				return this.alarmTypeFieldSpecified;
			}
			set {
				this.alarmTypeFieldSpecified = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public ulong TypeCode {
			get {
				return this.alarmTypeCodeField;
			}
			set {
				this.alarmTypeCodeField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public DateTime StartTime {
			get {
				return this.startTimeField;
			}
			set {
				this.startTimeField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public DateTime EndTime {
			get {
				return this.endTimeField;
			}
			set {
				this.endTimeField = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double RecordedExtremeValue {
			get {
				return this.recordedExtremeValue;
			}
			set {
				this.recordedExtremeValue = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double ThresholdValue {
			get {
				return this.thresholdValue;
			}
			set {
				this.thresholdValue = value;
			}
		}

		/// <remarks/>
		[XmlAttribute()]
		public double TriggerDelayInMs {
			get {
				return this.triggerDelayInMs;
			}
			set {
				this.triggerDelayInMs = value;
			}
		}

		/// <summary>
		/// Gets boolean value depending whether alarm is
		/// system or user alarm
		/// </summary>
		public bool IsSystemAlarm {
			get {
				return alarmTypeFieldSpecified;
			}
		}

		#endregion

		#region CTOR

		public PQAlarm() {
			this.quantityInfoField = QuantityInfo.Empty;
			this.unitInfoField = global::Elsalix.PowerView.PQ.UnitInfo.Empty;
		}

		#endregion

		#region Events

		/// <summary>
		/// Event raised upon property change
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Helper method to raise property changed event
		/// </summary>
		/// <param name="propertyName">Property name</param>
		protected void OnPropertyChanged(string propertyName) {
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) {
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		#region ISupportUnitPrefixScaling Members
		/// <summary>
		/// Rescales absolute member values
		/// </summary>
		/// <param name="scaleFactor">Scale factor</param>
		public void Rescale(double scaleFactor) {
			recordedExtremeValue *= scaleFactor;
			thresholdValue *= scaleFactor;
		}

		/// <summary>
		/// Returns maximum absolute value
		/// </summary>
		/// <remarks>This property is only used for determining suitable unit prefix.
		/// Therefore recorded threshold value should not be taken into account.</remarks>
		public double MaxAbsoluteValue {
			get {
				return this.recordedExtremeValue;
			}
		}

		/// <summary>
		/// Changes the unit prefix for this measurement
		/// </summary>
		/// <param name="unitPrefix"></param>
		public void ChangePrefix(UnitPrefix unitPrefix) {
			// Change unit, changes underlying values too
			this.UnitInfo = this.UnitInfo.SetUnitPrefix(unitPrefix);
		}

		#endregion

		#region IUniqueDeepCopy Members

		/// <summary>
		/// Returns whether the passed object is a deep copy of this class
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public bool IsDeepCopyOf(PQAlarm obj) {
			if (obj != null && obj.GetType().Equals(this.GetType())) {
				var myClass = obj;
				if (myClass != null) {

					if (this.Name != myClass.Name) {
						return false;
					}

					if (this.QuantityInfo != myClass.QuantityInfo) {
						return false;
					}

					if (this.UnitInfo != myClass.UnitInfo) {
						return false;
					}

					if (this.Number != myClass.Number) {
						return false;
					}

					if (this.Type != myClass.Type) {
						return false;
					}

					if (this.TypeCode != myClass.TypeCode) {
						return false;
					}

					if (this.StartTime != myClass.StartTime) {
						return false;
					}

					if (this.EndTime != myClass.EndTime) {
						return false;
					}

					if (this.RecordedExtremeValue != myClass.RecordedExtremeValue) {
						return false;
					}

					if (this.ThresholdValue != myClass.ThresholdValue) {
						return false;
					}

					if (this.TriggerDelayInMs != myClass.TriggerDelayInMs) {
						return false;
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Performs a data deep copy of the PQAlarm class
		/// </summary>
		/// <returns>New class object with the same values</returns>
		public PQAlarm GetUniqueDeepCopy() {
			return new PQAlarm {
				ID = Guid.NewGuid().ToString(),
				Name = this.Name,
				QuantityInfo = this.QuantityInfo,
				QuantityInfoSpecified = this.QuantityInfoSpecified,
				UnitInfo = this.UnitInfo,
				UnitInfoSpecified = this.UnitInfoSpecified,
				Number = this.Number,
				Type = this.Type,
				TypeSpecified = this.TypeSpecified,
				TypeCode = this.TypeCode,
				StartTime = this.StartTime,
				EndTime = this.EndTime,
				RecordedExtremeValue = this.RecordedExtremeValue,
				ThresholdValue = this.ThresholdValue,
				TriggerDelayInMs = this.TriggerDelayInMs
			};
		}

		object IUniqueDeepCopy.GetUniqueDeepCopy() {
			return GetUniqueDeepCopy();
		}

		bool IUniqueDeepCopy.IsDeepCopyOf(object other) {
			return IsDeepCopyOf(other as PQAlarm);
		}

		#endregion

		public override bool Equals(object obj) {
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj != null && obj.GetType().Equals(GetType())) {
				var myClass = obj as PQAlarm;
				if (myClass != null) {

					if (ID != myClass.ID) {
						return false;
					}

					if (this.Name != myClass.Name) {
						return false;
					}

					if (this.QuantityInfo != myClass.QuantityInfo) {
						return false;
					}

					if (this.UnitInfo != myClass.UnitInfo) {
						return false;
					}

					if (this.Number != myClass.Number) {
						return false;
					}

					if (this.Type != myClass.Type) {
						return false;
					}

					if (this.TypeCode != myClass.TypeCode) {
						return false;
					}

					if (this.StartTime != myClass.StartTime) {
						return false;
					}

					if (this.EndTime != myClass.EndTime) {
						return false;
					}

					if (this.RecordedExtremeValue != myClass.RecordedExtremeValue) {
						return false;
					}

					if (this.ThresholdValue != myClass.ThresholdValue) {
						return false;
					}

					if (this.TriggerDelayInMs != myClass.TriggerDelayInMs) {
						return false;
					}

					return true;
				}
			}

			return base.Equals(obj);
		}

		#region ITypeInfo Members

		/// <summary>
		/// Gets the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.PQAlarm;
			}
		}

		#endregion

		public override int GetHashCode() {
			if (ID != null) {
				return ID.GetHashCode();
			}
			return base.GetHashCode();
		}

	}
}
