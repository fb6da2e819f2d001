namespace Elsalix.PowerView.PQ
{
	using System.Xml.Serialization;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using Elsalix.PowerView.Common;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/PQData.xsd")]
	public class PQRecord : INotifyPropertyChanged, IFilterMeasurements, IPQRecord, IUniqueDeepCopy, ITypeInfo
	{
		private PQDataSingleRecord parentPQDataSingleRecord;
		private PQChannelCollection pqChannelsField;
		private SmartQUList<ScalarValue> pqScalarsField;
		private SmartQUList<VectorValue> pqVectorsField;
		private PQEventCollection pqEventGroupField;
		private List<PQAlarm> pqAlarmsField;
		private PQVoltageQualityData pqVoltageQualityDataField;
		private PQRecordEnergy pQRecordEnergyField;
		private System.Collections.ObjectModel.Collection<PQRecordNativeEventData> pqRecordNativeEventDataField;

		/// <summary>
		/// Only used internally. Does not need to be serialized.
		/// PQRecord has a reference to its parent and child is this class.
		/// Properties like PQTimeAxis are accessed via child.
		/// </summary>
		[XmlIgnore]
		public PQDataSingleRecord ParentPQDataSingleRecord
		{
			get { return this.parentPQDataSingleRecord; }
			internal set { this.parentPQDataSingleRecord = value; }
		}

		[XmlArrayItem(IsNullable = false)]
		public SmartQUList<VectorValue> PQVectors
		{
			get
			{
				return this.pqVectorsField;
			}
		}

		[XmlArrayItem(IsNullable = false)]
		public SmartQUList<ScalarValue> PQScalars
		{
			get
			{
				return this.pqScalarsField;
			}
		}

		public System.Collections.ObjectModel.Collection<PQChannel> PQChannels
		{
			get
			{
				return this.pqChannelsField;
			}
		}

		public System.Collections.ObjectModel.Collection<PQEvent> PQEventGroups
		{
			get
			{
				return this.pqEventGroupField;
			}
		}

		public System.Collections.Generic.List<PQAlarm> PQAlarms
		{
			get
			{
				return this.pqAlarmsField;
			}
		}

		public System.Collections.ObjectModel.Collection<PQRecordNativeEventData> PQRecordNativeEventList
		{
			get
			{
				return this.pqRecordNativeEventDataField;
			}
		}

		public PQVoltageQualityData PQVoltageQualityData
		{
			get
			{
				return this.pqVoltageQualityDataField;
			}
			set
			{
				this.pqVoltageQualityDataField = value;
				if (value != null)
				{
					this.pqVoltageQualityDataField.ParentRecord = this;
				}
				RaisePropertyChanged("PQVoltageQualityData");
			}
		}
		
		public PQRecordEnergy PQRecordEnergy
		{
			get
			{
				return this.pQRecordEnergyField;
			}
			set
			{
				this.pQRecordEnergyField = value;
				RaisePropertyChanged("PQRecordEnergy");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public PQRecord()
		{
			this.pqChannelsField = new PQChannelCollection(this);
			this.pqEventGroupField = new PQEventCollection(this);

			// no event handlers needed for these three
			this.pqAlarmsField = new List<PQAlarm>();
			this.pqScalarsField = new SmartQUList<ScalarValue>();
			this.pqVectorsField = new SmartQUList<VectorValue>();

			this.pqVoltageQualityDataField = new PQVoltageQualityData();
			this.pqRecordNativeEventDataField = new System.Collections.ObjectModel.Collection<PQRecordNativeEventData>();
		}

		public void AddEventsAndGroupByStartTime(List<PQEvent> vEventList)
		{
			PQEventGroups.Clear();
			if (vEventList.Count == 0)
			{
				return;
			}
			vEventList = PQEvent.GroupOverlappingEvents(vEventList);

			PQEventGroups.AddRange(vEventList);
		}

		public SmartQUList<VectorValue> GetVectorsByCriteria(Predicate<VectorValue> vectorCriteriaMatch)
		{
			SmartQUList<VectorValue> list = new SmartQUList<VectorValue>();
			foreach (VectorValue vectorValue in PQVectors)
			{
				if (vectorCriteriaMatch(vectorValue))
				{
					list.Add(vectorValue);
				}
			}
			return list;
		}

		public VectorValue GetSingleVectorByCriteria(Predicate<VectorValue> vectorCriteriaMatch)
		{
			foreach (VectorValue vectorValue in PQVectors)
			{
				if (vectorCriteriaMatch(vectorValue))
				{
					return vectorValue;
				}
			}
			return null;
		}

		public List<ISupportUnitPrefixScaling> GetAllQuantitiesWhichSupportScalingFiltered(Predicate<QuantityInfo> quantityInfoMatch)
		{
			List<ISupportUnitPrefixScaling> result = new List<ISupportUnitPrefixScaling>();

			foreach (PQChannel channel in this.PQChannels)
			{
				foreach (PQMeasurement measurement in channel.PQMeasurements)
				{
					if (quantityInfoMatch(measurement.QuantityInfo))
					{
						result.Add(measurement);
					}
				}
			}

			foreach (VectorValue vector in this.PQVectors)
			{
				if (quantityInfoMatch(vector.QuantityInfo))
				{
					result.Add(vector);
				}
			}

			foreach (ScalarValue scalar in this.PQScalars)
			{
				if (quantityInfoMatch(scalar.QuantityInfo))
				{
					result.Add(scalar);
				}
			}


			foreach (PQEvent group in this.PQEventGroups)
			{
				if (group.IsEventTypeSystem)
				{
					continue;
				}

				foreach (PQEvent subEvent in group.SubEvents)
				{
					var recaler = new PQEventUnitPrefixRecaler(subEvent);
					if (quantityInfoMatch(recaler.QuantityInfo))
					{
						result.Add(recaler);
					}


				}
			}

			foreach (PQAlarm alarm in this.PQAlarms)
			{

				if (alarm.IsSystemAlarm)
				{
					continue;
				}

				if (quantityInfoMatch(alarm.QuantityInfo))
				{

					result.Add(alarm);
				}
			}


			return result;
		}

		public List<ISupportUnitPrefixScaling> GetAllQuantitiesWhichSupportScaling()
		{
			List<ISupportUnitPrefixScaling> result = new List<ISupportUnitPrefixScaling>();

			foreach (PQChannel channel in this.PQChannels)
			{
				foreach (PQMeasurement measurement in channel.PQMeasurements)
				{
					result.Add(measurement);
				}
			}

			foreach (VectorValue vector in this.PQVectors)
			{
				result.Add(vector);
			}

			foreach (ScalarValue scalar in this.PQScalars)
			{
				result.Add(scalar);
			}


			foreach (PQEvent group in this.PQEventGroups)
			{
				if (group.IsEventTypeSystem)
				{
					continue;
				}

				foreach (PQEvent subEvent in group.SubEvents)
				{
					result.Add(new PQEventUnitPrefixRecaler(subEvent));
				}
			}

			foreach (PQAlarm alarm in this.PQAlarms)
			{
				if (alarm.IsSystemAlarm)
				{
					continue;
				}

				result.Add(alarm);
			}


			return result;
		}

		public SmartQUList<VectorValue> GetVectorsByCriteria(Predicate<QuantityInfo> quantityInfoMatch)
		{
			return this.PQVectors.FilterByQuantity(quantityInfoMatch);
		}

		public SmartQUList<VectorValue> GetVectorsByCriteria(Predicate<QuantityInfo> quantityInfoMatch, Predicate<UnitInfo> unitInfoMatch)
		{
			return this.PQVectors.FilterByQuantityUnit(quantityInfoMatch, unitInfoMatch);
		}

		public SmartQUList<ScalarValue> GetScalarsByCriteria(Predicate<QuantityInfo> match)
		{
			return this.PQScalars.FilterByQuantity(match);
		}

		public SmartQUList<ScalarValue> GetScalarsByCriteria(Predicate<UnitInfo> match)
		{
			return this.PQScalars.FilterByUnit(match);
		}

		public SmartQUList<ScalarValue> GetScalarsByCriteria(int phaseNo)
		{
			return this.PQScalars.FilterByPhase(phaseNo);
		}

		public SmartPQMList GetMeasurements(Predicate<PQMeasurement> measurementCriteriaMatch)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
				{
					if (measurementCriteriaMatch(pqMeasurement))
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;

		}

		public SmartPQMList GetMeasurements(Predicate<QuantityInfo> channelCriteriaMatch, Predicate<IntervalType> measurementCriteriaMatch)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (channelCriteriaMatch(pqChannel.QuantityInfo))
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						if (measurementCriteriaMatch(pqMeasurement.IntervalType))
						{
							list.Add(pqMeasurement);
						}
					}
				}
			}
			return list;
		}


		public SmartPQMList GetMeasurements(QuantityType quantityType, IntervalType intervalType)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.QuantityType == quantityType)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						if ((pqMeasurement.IntervalType & intervalType) > 0)
						{
							list.Add(pqMeasurement);
						}
					}
				}
			}
			return list;

		}

		public SmartPQMList GetMeasurements(Predicate<QuantityInfo> channelCriteriaMatch)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (channelCriteriaMatch(pqChannel.QuantityInfo))
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;

		}

		public SmartQIList<PQChannel> GetChannels()
		{
			SmartQIList<PQChannel> list = new SmartQIList<PQChannel>();
			foreach (PQChannel channel in this.PQChannels)
			{
				list.Add(channel);

			}

			return list;
		}

		public List<PQEvent> GetEventGroups()
		{
			List<PQEvent> list = new List<PQEvent>();
			list.AddRange(this.pqEventGroupField);
			return list;
		}

		public List<PQEvent> GetAllSubEvents()
		{
			List<PQEvent> list = new List<PQEvent>();

			foreach (PQEvent grpEvent in this.pqEventGroupField)
			{
				list.AddRange(grpEvent.SubEvents);
			}
			return list;
		}

		public SmartQIList<PQChannel> GetChannels(Predicate<QuantityInfo> channelCriteriaMatch)
		{
			SmartQIList<PQChannel> list = new SmartQIList<PQChannel>();
			foreach (PQChannel channel in this.PQChannels)
			{
				if (channelCriteriaMatch(channel.QuantityInfo))
				{
					list.Add(channel);
				}
			}
			return list;

		}

		public SmartQIList<PQChannel> GetChannels(Predicate<PQChannel> channelCriteriaMatch)
		{
			SmartQIList<PQChannel> list = new SmartQIList<PQChannel>();
			foreach (PQChannel channel in this.PQChannels)
			{
				if (channelCriteriaMatch(channel))
				{
					list.Add(channel);
				}
			}
			return list;

		}

		public SmartQIList<PQChannel> GetChannels(QuantityType quantityType)
		{
			SmartQIList<PQChannel> list = new SmartQIList<PQChannel>();
			foreach (PQChannel channel in this.PQChannels)
			{
				if (channel.QuantityInfo.QuantityType == quantityType)
				{
					list.Add(channel);
				}
			}
			return list;

		}

		public SmartQIList<PQChannel> GetChannels(params QuantityType[] quantityTypes)
		{
			SmartQIList<PQChannel> list = new SmartQIList<PQChannel>();
			List<QuantityType> qutypes = new List<QuantityType>(quantityTypes);
			foreach (PQChannel channel in this.PQChannels)
			{
				if (qutypes.Contains(channel.QuantityInfo.QuantityType))
				{
					list.Add(channel);
				}
			}
			return list;

		}

		public PQChannel FindChannel(Predicate<PQChannel> channelCriteriaMatch)
		{
			foreach (PQChannel channel in this.PQChannels)
			{
				if (channelCriteriaMatch(channel))
				{
					return channel;
				}
			}
			return null;

		}

		public SmartPQMList GetMeasurements(QuantityType quantityType)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.QuantityType == quantityType)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;
		}

		public SmartPQMList GetMeasurements(QuantityInfo quantityInfo)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo == quantityInfo)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;
		}

		public SmartPQMList GetMeasurements(params QuantityType[] quantityTypeList)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				foreach (QuantityType qt in quantityTypeList)
				{
					if (qt == pqChannel.QuantityInfo.QuantityType)
					{
						foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
						{
							list.Add(pqMeasurement);
						}
						break;
					}
				}
			}
			return list;
		}

		public SmartPQMList GetMeasurements(PhaseType phaseType, int phaseNumber)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.PhaseType == phaseType
					&& pqChannel.QuantityInfo.PhaseNumber == phaseNumber)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;
		}

		public SmartPQMList GetMeasurements(QuantityType quantityType, PhaseType phaseType)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.QuantityType == quantityType && pqChannel.QuantityInfo.PhaseType == phaseType)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;

		}

		public SmartPQMList GetMeasurements(QuantityType quantityType, PhaseType phaseType, int phaseNumber)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.QuantityType == quantityType 
					&& pqChannel.QuantityInfo.PhaseType == phaseType
					&& pqChannel.QuantityInfo.PhaseNumber == phaseNumber)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;
		}

		public SmartPQMList GetMeasurements(PhaseType phaseType)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.PhaseType == phaseType)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}

			return list;
		}

		public SmartPQMList GetMeasurements(QuantityCategory quantityCategory)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				if (pqChannel.QuantityInfo.QuantityCategory == quantityCategory)
				{
					foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;

		}

		public SmartPQMList GetMeasurements(IntervalType intervalType)
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
				{
					if ((pqMeasurement.IntervalType & intervalType) > 0)
					{
						list.Add(pqMeasurement);
					}
				}
			}
			return list;
		}

		public bool ContainsMeasurements(IntervalType intervalType)
		{
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
				{
					if ((pqMeasurement.IntervalType & intervalType) > 0)
					{
						return true;
					}
				}
			}
			return false;

		}

		public SmartPQMList GetMeasurements()
		{
			SmartPQMList list = new SmartPQMList();
			foreach (PQChannel pqChannel in this.PQChannels)
			{
				foreach (PQMeasurement pqMeasurement in pqChannel.PQMeasurements)
				{
					list.Add(pqMeasurement);
				}
			}
			return list;

		}

		public SmartQUList<VectorValue> GetVectors()
		{
			return new SmartQUList<VectorValue>(this.PQVectors);
		}

		public SmartQUList<ScalarValue> GetScalars()
		{
			return new SmartQUList<ScalarValue>(this.PQScalars);
		}

		public void AddChannel(PQChannel pqChannel)
		{
			this.PQChannels.Add(pqChannel);
		}

		public void AddVector(VectorValue vectorValue)
		{
			this.PQVectors.Add(vectorValue);
		}

		public void AddScalar(ScalarValue scalarValue)
		{
			this.PQScalars.Add(scalarValue);
		}

		public void RemoveChannel(PQChannel pQChannel)
		{
			if (this.PQChannels.Contains(pQChannel))
			{
				this.PQChannels.Remove(pQChannel);
			}
		}

		public void RemoveChannels(Predicate<QuantityInfo> match)
		{
			this.GetChannels(match).ExecuteForAll(this.RemoveChannel);
		}

		public override bool Equals(object obj)
		{
			if (object.ReferenceEquals(this, obj)) return true;
			if (obj == null || !obj.GetType().Equals(this.GetType())) return base.Equals(obj);

			PQRecord other = obj as PQRecord;
			if (other != null)
			{
				if (this.PQVectors != null)
				{
					if (this.PQVectors.Count != other.PQVectors.Count) return false;
					for (int i = this.PQVectors.Count, n = 0; n < i; n++)
					{
						if (this.PQVectors[n] != other.PQVectors[n] && this.PQVectors[n] != null && !this.PQVectors[n].Equals(other.PQVectors[n])) return false;
					}
				}
				if (this.PQScalars != null)
				{
					if (this.PQScalars.Count != other.PQScalars.Count) return false;
					for (int i = this.PQScalars.Count, n = 0; n < i; n++)
					{
						if (this.PQScalars[n] != other.PQScalars[n] && this.PQScalars[n] != null && !this.PQScalars[n].Equals(other.PQScalars[n])) return false;
					}
				}

				if (this.PQChannels != null)
				{
					if (this.PQChannels.Count != other.PQChannels.Count) return false;
					for (int i = this.PQChannels.Count, n = 0; n < i; n++)
					{
						if (this.PQChannels[n] != other.PQChannels[n] && this.PQChannels[n] != null && !this.PQChannels[n].Equals(other.PQChannels[n])) return false;
					}
				}
				if (this.PQEventGroups != null)
				{
					if (this.PQEventGroups.Count != other.PQEventGroups.Count) return false;
					for (int i = this.PQEventGroups.Count, n = 0; n < i; n++)
					{
						if (this.PQEventGroups[n] != other.PQEventGroups[n] && this.PQEventGroups[n] != null && !this.PQEventGroups[n].Equals(other.PQEventGroups[n])) return false;
					}
				}
				if (this.PQAlarms != null)
				{
					if (this.PQAlarms.Count != other.PQAlarms.Count) return false;
					for (int i = this.PQAlarms.Count, n = 0; n < i; n++)
					{
						if (this.PQAlarms[n] != other.PQAlarms[n] && this.PQAlarms[n] != null && !this.PQAlarms[n].Equals(other.PQAlarms[n])) return false;
					}
				}
				if (this.PQRecordNativeEventList != null)
				{
					if (this.PQRecordNativeEventList.Count != other.PQRecordNativeEventList.Count) return false;
					for (int i = this.PQRecordNativeEventList.Count, n = 0; n < i; n++)
					{
						if (this.PQRecordNativeEventList[n] != other.PQRecordNativeEventList[n] && this.PQRecordNativeEventList[n] != null && !this.PQRecordNativeEventList[n].Equals(other.PQRecordNativeEventList[n])) return false;
					}
				}
				if (this.PQVoltageQualityData != other.PQVoltageQualityData && this.PQVoltageQualityData != null && !this.PQVoltageQualityData.Equals(other.PQVoltageQualityData)) return false;
				if (this.PQRecordEnergy != other.PQRecordEnergy && this.PQRecordEnergy != null && !this.PQRecordEnergy.Equals(other.PQRecordEnergy)) return false;
				return true;
			}

			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		public PQRecord GetUniqueDeepCopy()
		{
			PQRecord result = new PQRecord();
			if (this.PQVectors != null)
			{
				foreach (VectorValue item in this.PQVectors)
				{
					result.PQVectors.Add(item.GetUniqueDeepCopy());
				}
			}

			if (this.PQScalars != null)
			{
				foreach (ScalarValue item in this.PQScalars)
				{
					result.PQScalars.Add(item.GetUniqueDeepCopy());
				}
			}
			if (this.PQChannels != null)
			{
				foreach (PQChannel item in this.PQChannels)
				{
					result.PQChannels.Add(item.GetUniqueDeepCopy());
				}
			}
			if (this.PQEventGroups != null)
			{
				foreach (PQEvent item in this.PQEventGroups)
				{
					result.PQEventGroups.Add(item.GetUniqueDeepCopy());
				}
			}
			if (this.PQAlarms != null)
			{
				foreach (PQAlarm item in this.PQAlarms)
				{
					result.PQAlarms.Add(item.GetUniqueDeepCopy());
				}
			}
			if (this.PQRecordNativeEventList != null)
			{
				foreach (PQRecordNativeEventData item in this.PQRecordNativeEventList)
				{
					result.PQRecordNativeEventList.Add(item.GetUniqueDeepCopy());
				}
			}
			if (this.PQVoltageQualityData != null)
			{
				result.PQVoltageQualityData = this.PQVoltageQualityData.GetUniqueDeepCopy();
			}
			if (this.PQRecordEnergy != null)
			{
				result.PQRecordEnergy = this.PQRecordEnergy.GetUniqueDeepCopy();
			}
			return result;
		}
		public bool IsDeepCopyOf(PQRecord obj)
		{
			if (obj == null || !obj.GetType().Equals(this.GetType())) return false;
			PQRecord other = obj;
			if (other != null)
			{
				if (this.PQVectors != null)
				{
					if (this.PQVectors.Count != other.PQVectors.Count) return false;
					for (int i = this.PQVectors.Count, n = 0; n < i; n++)
					{
						if (this.PQVectors[n] != other.PQVectors[n] && this.PQVectors[n] != null && !this.PQVectors[n].IsDeepCopyOf(other.PQVectors[n])) return false;
					}
				}
				if (this.PQScalars != null)
				{
					if (this.PQScalars.Count != other.PQScalars.Count) return false;
					for (int i = this.PQScalars.Count, n = 0; n < i; n++)
					{
						if (this.PQScalars[n] != other.PQScalars[n] && this.PQScalars[n] != null && !this.PQScalars[n].IsDeepCopyOf(other.PQScalars[n])) return false;
					}
				}
				if (this.PQChannels != null)
				{
					if (this.PQChannels.Count != other.PQChannels.Count) return false;
					for (int i = this.PQChannels.Count, n = 0; n < i; n++)
					{
						if (this.PQChannels[n] != other.PQChannels[n] && this.PQChannels[n] != null && !this.PQChannels[n].IsDeepCopyOf(other.PQChannels[n])) return false;
					}
				}
				if (this.PQEventGroups != null)
				{
					if (this.PQEventGroups.Count != other.PQEventGroups.Count) return false;
					for (int i = this.PQEventGroups.Count, n = 0; n < i; n++)
					{
						if (this.PQEventGroups[n] != other.PQEventGroups[n] && this.PQEventGroups[n] != null && !this.PQEventGroups[n].IsDeepCopyOf(other.PQEventGroups[n])) return false;
					}
				}
				if (this.PQAlarms != null)
				{
					if (this.PQAlarms.Count != other.PQAlarms.Count) return false;
					for (int i = this.PQAlarms.Count, n = 0; n < i; n++)
					{
						if (this.PQAlarms[n] != other.PQAlarms[n] && this.PQAlarms[n] != null && !this.PQAlarms[n].IsDeepCopyOf(other.PQAlarms[n])) return false;
					}
				}
				if (this.PQRecordNativeEventList != null)
				{
					if (this.PQRecordNativeEventList.Count != other.PQRecordNativeEventList.Count) return false;
					for (int i = this.PQRecordNativeEventList.Count, n = 0; n < i; n++)
					{
						if (this.PQRecordNativeEventList[n] != other.PQRecordNativeEventList[n] && this.PQRecordNativeEventList[n] != null && !this.PQRecordNativeEventList[n].IsDeepCopyOf(other.PQRecordNativeEventList[n])) return false;
					}
				}
				if (this.PQVoltageQualityData != other.PQVoltageQualityData && this.PQVoltageQualityData != null && !this.PQVoltageQualityData.IsDeepCopyOf(other.PQVoltageQualityData)) return false;
				if (this.PQRecordEnergy != other.PQRecordEnergy && this.PQRecordEnergy != null && !this.PQRecordEnergy.IsDeepCopyOf(other.PQRecordEnergy)) return false;
				return true;
			}
			return false;
		}

		object IUniqueDeepCopy.GetUniqueDeepCopy()
		{
			return this.GetUniqueDeepCopy();
		}

		bool IUniqueDeepCopy.IsDeepCopyOf(Object other)
		{
			return this.IsDeepCopyOf(other as PQRecord);
		}

		class PQChannelCollection : System.Collections.ObjectModel.Collection<PQChannel>
		{
			PQRecord parentIpRecord;

			public PQChannelCollection(PQRecord parent)
				: base()
			{
				this.parentIpRecord = parent;
			}

			protected override void InsertItem(int index, PQChannel item)
			{
				item.ParentRecord = parentIpRecord;

				base.InsertItem(index, item);

				this.parentIpRecord.RaisePropertyChanged("PQChannels");
			}

			protected override void RemoveItem(int index)
			{
				this[index].ParentRecord = null;

				base.RemoveItem(index);

				this.parentIpRecord.RaisePropertyChanged("PQChannels");
			}

			protected override void SetItem(int index, PQChannel item)
			{
				if (item == null)
				{
					throw new ArgumentNullException("item");
				}

				this.RemoveAt(index);
				this.InsertItem(index, item);
			}

			protected override void ClearItems()
			{
				while (this.Count != 0)
				{
					this.RemoveAt(this.Count - 1);
				}
			}
		}

		class PQEventCollection : System.Collections.ObjectModel.Collection<PQEvent>
		{
			PQRecord parentIpRecord;

			public PQEventCollection(PQRecord parent)
				: base()
			{
				this.parentIpRecord = parent;
			}

			protected override void InsertItem(int index, PQEvent item)
			{
				base.InsertItem(index, item);

				this.parentIpRecord.RaisePropertyChanged("PQEvents");
			}

			protected override void RemoveItem(int index)
			{
				base.RemoveItem(index);

				this.parentIpRecord.RaisePropertyChanged("PQEvents");
			}

			protected override void SetItem(int index, PQEvent item)
			{
				if (item == null)
				{
					throw new ArgumentNullException("item");
				}
				this.RemoveAt(index);
				this.InsertItem(index, item);
			}

			protected override void ClearItems()
			{
				while (this.Count != 0)
				{
					this.RemoveAt(this.Count - 1);
				}
			}
		}

		[XmlIgnore]
		public PQType PQType
		{
			get { return PQType.PQRecord; }
		}

		public void AllocateChannels(IntermediateData pqIntermediateData)
		{
			if (pqIntermediateData.ChannelDefinitions == null)
			{
				return;
			}

			int vChannelCounter = pqIntermediateData.ChannelDefinitions.Length;
			if (vChannelCounter > 0)
			{
				int measurementsPerChannel = pqIntermediateData.ChannelDefinitions[0].GetMeasurementsPerChannel(pqIntermediateData);

				this.ParentPQDataSingleRecord.PQTimeAxis = new PQTimeAxis();
				this.ParentPQDataSingleRecord.PQTimeAxis.QuantityType = QuantityType.DateTime;
				this.ParentPQDataSingleRecord.PQTimeAxis.NumberOfSamples = pqIntermediateData.Properties.NumberOfIntervals;
				this.ParentPQDataSingleRecord.PQTimeAxis.Representation = pqIntermediateData.DateTimeRepresentation;
				if (pqIntermediateData.DateTimeRepresentation == Representation.EquallySpacedArray)
				{
					this.ParentPQDataSingleRecord.PQTimeAxis.Unit = Unit.Seconds;
					this.ParentPQDataSingleRecord.PQTimeAxis.UnitPrefix = UnitPrefix.Milli;
				}
				else
				{
					this.ParentPQDataSingleRecord.PQTimeAxis.AllocateBuffer((int)pqIntermediateData.Properties.NumberOfIntervals);
					this.ParentPQDataSingleRecord.PQTimeAxis.Unit = Unit.UTCDateTime;
				}

				for (int vChanelStep = 0; vChanelStep < vChannelCounter; vChanelStep++)
				{
					PQChannelDefinition pqChannelDef = pqIntermediateData.ChannelDefinitions[vChanelStep];
					PQChannel pqChannel = new PQChannel(pqChannelDef.QuantityInfo);
                    pqChannel.ParentRecord = this;
                    pqChannel.ID = Guid.NewGuid().ToString();

					for (int vMeasStep = 0; vMeasStep < measurementsPerChannel; vMeasStep++)
					{
						PQMeasurement pqMeasurement = new PQMeasurement(
							 pqChannelDef.GetIntervalType(pqIntermediateData, vMeasStep),
							 pqChannelDef.GetUnit(pqIntermediateData.Properties.MainType, pqChannelDef.GetIntervalType(pqIntermediateData, vMeasStep)));

                        pqMeasurement.Name = pqChannelDef.QuantityInfo.QuantityType.ToString() + "Ph" + pqChannelDef.QuantityInfo.PhaseNumber.ToString() +  pqMeasurement.IntervalType.ToString();
                        pqMeasurement.AllocateBuffer((int)pqIntermediateData.Properties.NumberOfIntervals);
                        if (this.ParentPQDataSingleRecord.IsRecordWaveformSnapshot)
                        {
                            pqMeasurement.ConversionConstants = pqChannelDef.ConversionConstants;
                        }
                        pqChannel.PQMeasurements.Add(pqMeasurement);
					}
					this.PQChannels.Add(pqChannel);
				}
				Log.DebugWriteLine(this, "Allocated ", vChannelCounter.ToString(), " channels, ", measurementsPerChannel.ToString(), " measurements per channel, ", pqIntermediateData.Properties.NumberOfIntervals.ToString(), " intervals each");
			}
		}

		public void SetMeasurementData(float[] values, PQChannelDefinition chanDef)
		{
			GetMeasurements(chanDef.QuantityInfo.QuantityCategory).FindByPhase(chanDef.QuantityInfo.PhaseNumber).SetData(values);
		}

		public void CopyPartialValues(float[] values, PQChannelDefinition chanDef, int offset, int length)
		{
			// old style PQ did not have measurements per QuantityType. Instead it had measurements per QuantityCategory.
			float[] buffer = this.GetMeasurements(chanDef.QuantityInfo.QuantityCategory).FindByPhase(chanDef.QuantityInfo.PhaseNumber).AsArray;
			Array.Copy(values, 0, buffer, offset, length);
		}
	}

}
