using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ {


	/// <summary>
	/// Criteria provider implementation that takes the criteria from a list
	/// </summary>
	public class ListCriteriaProvider : IPQCriteriaProvider, ITypeInfo {

		/// <summary>
		/// Criteria containment list
		/// </summary>
		private readonly IList<PQCriteria> _criteriaList;

		/// <summary>
		/// Defaults to three minutes; the three-argument constructor or the setter replaces it.
		/// </summary>
		private TimeSpan _longInterruptionTimeThreshold = new TimeSpan(0, 3, 0);

		#region CTOR
		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="standard">PQ standard for which this provider is guiding compliance</param>
		/// <param name="criteriaList">Criteria containment list data</param>
		public ListCriteriaProvider(PQStandard standard, IList<PQCriteria> criteriaList) {
			if (criteriaList == null) {
				throw new ArgumentNullException();
			}

			_standard = standard;
			// The list is stored by reference, not copied, so edits by the caller or through List
			// change what every later query sees.
			_criteriaList = criteriaList;
		}

		/// <summary>
		/// CTOR
		/// </summary>
		/// <param name="standard">PQ standard for which this provider is guiding compliance</param>
		/// <param name="criteriaList">Criteria containment list data</param>
		/// <param name="interruptionTimeThreshold">Interruption time threshold (above which an 
		/// interruption is not classified as 'short')</param>
		public ListCriteriaProvider(PQStandard standard, IList<PQCriteria> criteriaList, TimeSpan interruptionTimeThreshold)
			: this(standard, criteriaList) {
			_longInterruptionTimeThreshold = interruptionTimeThreshold;
		}

		#endregion

		#region IPQCriteriaProvider Members

		/// <summary>
		/// Provides criteria matching a measurement
		/// </summary>
		/// <param name="measurement">Quantity measurement</param>
		/// <returns>List of criteria</returns>
		public IEnumerable<PQCriteria> GetCriteriaFor(IPQMeasurementInfo measurement) {
			// Total phase, but specific harmonic or interharmonic, is not allowed
			if (measurement.QuantityInfo.PhaseType != PhaseType.Totals && measurement.QuantityInfo.PhaseNumber == 0) {
				// A non-total phase with phase number 0 yields no criteria; MeasurementMatches
				// applies the same rule, so such measurements also drop out of
				// GetMeasurementsForCriteria.
				return Enumerable.Empty<PQCriteria>();
			}
			// Deferred query: matching runs on each enumeration, against the list's contents at
			// that moment.
			return _criteriaList.Where(delegate(PQCriteria c) { return MeasurementMatches(measurement, c); });
		}

		/// <summary>
		/// Provides measurements with matching criteria from the provided list of measurements
		/// </summary>
		/// <param name="criteria">Criteria to match</param>
		/// <param name="measurements">List of measurements to search through</param>
		/// <returns>List of measurements.<br />NOTE: returning an empty list might lead to unpredictable behavior</returns>
		public IEnumerable<IPQMeasurementInfo> GetMeasurementsForCriteria(PQCriteria criteria,
			IEnumerable<IPQMeasurementInfo> measurements) {
			// Materialised with ToList, unlike GetCriteriaFor, so the result is a snapshot and the
			// predicate runs once per measurement.
			return measurements.Where(delegate(IPQMeasurementInfo m) { return MeasurementMatches(m, criteria); }).ToList();
		}

		/// <summary>
		/// Provides event criteria matching an event type
		/// </summary>
		/// <param name="eType">Event type</param>
		/// <returns>List of criteria for the passed event type</returns>
		public IEnumerable<PQCriteria> GetCriteriaFor(EventType eType) {
			// Only criteria of quantity type Events qualify, and their event type must equal eType
			// exactly; deferred like the measurement overload.
			return
				_criteriaList.Where(
					delegate(PQCriteria c) { return c.QuantityInfo.QuantityType == QuantityType.Events && c.EventType == eType; });
		}

		/// <summary>
		/// Gets or sets the long interruption time threshold that this provider is set to
		/// </summary>
		public TimeSpan LongInterruptionTimeThreshold {
			get {
				return _longInterruptionTimeThreshold;
			}
			set {
				_longInterruptionTimeThreshold = value;
			}
		}

		public bool ShouldIgnoreFlaggedIntervals { get; set; }

		#endregion

		// Determine match for measurement and criteria
		private static bool MeasurementMatches(IPQMeasurementInfo m, PQCriteria c) {
			// A criterion on the base quantity type also matches measurements whose type carries a
			// qualifier or sign, since the stripped type is accepted too.
			if (c.QuantityInfo.QuantityType != m.QuantityInfo.QuantityType &&
				c.QuantityInfo.QuantityType != m.QuantityInfo.QuantityTypeWithoutQualifierAndSign) {
				return false;
			}

			// Criterion interval type 0 matches any interval; otherwise it is a bit mask and one
			// shared bit suffices, e.g. criterion 0x3 matches measurement 0x2 but not 0x4.
			if (c.QuantityInfo.IntervalType != 0 &&
				(c.QuantityInfo.IntervalType & m.IntervalType) == 0) {
				return false;
			}

			// Harmonic numbers are compared only for single-harmonic measurements; other
			// measurements ignore the criterion's harmonic number.
			if (m.QuantityInfo.IsSingleHarmonic && m.QuantityInfo.HarmonicNumber != c.QuantityInfo.HarmonicNumber) {
				return false;
			}

			if (m.QuantityInfo.PhaseType != PhaseType.Totals && m.QuantityInfo.PhaseNumber == 0) {
				return false;
			}

			if (c.UnitInfo.Unit != m.UnitInfo.Unit) {
				return false;
			}

			return true;
		}

		private PQStandard _standard;
		/// <summary>
		/// Gets or sets the PQ standard for which this criteria provider is guiding compliance
		/// </summary>
		/// <value>The PQ standard for which this criteria provider is guiding compliance</value>
		public PQStandard Standard {
			get {
				return _standard;
			}
			set {
				_standard = value;
			}
		}

		/// <summary>
		/// Gets a reference to the internal criteria container
		/// </summary>
		public IList<PQCriteria> List {
			get {
				return _criteriaList;
			}
		}

		/// <summary>
		/// Override for equality
		/// </summary>
		/// <param name="obj">Object to compare to</param>
		/// <returns>Returns true if equal</returns>
		public override bool Equals(object obj) {
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			if (obj != null && obj.GetType().Equals(GetType())) {
				var myClass = obj as ListCriteriaProvider;
				if (myClass != null) {

					if (List != null) {
						if (List.Count != myClass.List.Count) {
							return false;
						}
						int count = List.Count;
						for (int i = 0; i < count; i++) {
							if (!ReferenceEquals(List[i], myClass.List[i]) && List[i] != null && !List[i].Equals(myClass.List[i])) {
								return false;
							}
						}
					}


					if (LongInterruptionTimeThreshold != myClass.LongInterruptionTimeThreshold) {
						return false;
					}


					return true;
				}
			}

			return base.Equals(obj);
		}

		/// <summary>
		/// Override of GetHashCode()
		/// </summary>
		/// <returns>Default hash code</returns>
		public override int GetHashCode() {
			return base.GetHashCode();
		}

		#region ITypeInfo Members

		/// <summary>
		/// Gets the type of this class
		/// </summary>
		[XmlIgnore]
		public PQType PQType {
			get {
				return PQType.ListCriteriaProvider;
			}
		}

		#endregion
	}
}
