using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
	/// <summary>
	/// Represents any PQ measurement.
	/// </summary>
	public abstract class Measurement<T> : IMeasurement<T>
	{
		#region Constructor
		protected Measurement()
		{
			
		}
		#endregion
		#region Public required properties
		/// <summary>
		/// Gets all values from measurements formed as generic list.
		/// Users should not rely on this property, a safer method is <see cref="AsSafeArray"/>
		/// </summary>
		public abstract IList Data
		{
			get;
		}
		/// <summary>
		/// Gets all values from meausrements formed as enumerable generic list.
		/// </summary>
		public abstract MeasurementIndexer<T> DefaultData
		{
			get;
		}
		protected abstract T[] RebuildCache();
		/// <summary>
		/// Gets the name of this measurement.
		/// </summary>
		public abstract string Name
		{
			get;
		}
		/// <summary>
		/// Gets specific name for this measurement. 
		/// In case this measurement is created from a PQ record, Name property could be the 'parameter name', while this property could be the record name 
		/// </summary>
		public abstract string RecordName
		{
			get;
		}
		/// <summary>
		/// Gets the name of the metering site.
		/// </summary>
		public abstract string SiteName
		{
			get;
		}
		/// <summary>
		/// Gets quantity information for this measurement.
		/// </summary>
		public abstract QuantityInfo QuantityInfo
		{
			get;
		}
		/// <summary>
		/// Gets unit information for this measurement.
		/// </summary>
		public abstract UnitInfo UnitInfo
		{
			get;
		}
		/// <summary>
		/// Gets the interval type if available.
		/// </summary>
		public abstract IntervalType IntervalType
		{
			get;
		}
		/// <summary>
		/// Gets the minimal generic value from measurements.
		/// </summary>
		/// <remarks>
		/// For a not very clear reason, in the same enumeration there is sometimes minimal value and sometimes "below scale" value. 
		/// It is mapped to same generic type.
		/// </remarks>
		public abstract T Min
		{
			get;
		}
		/// <summary>
		/// Gets the maximal generic value from measurements.
		/// </summary>
		/// <remarks>
		/// For a not very clear reason, in the same enumeration there is sometimes maximal value and sometimes "above scale" value. 
		/// It is mapped to same generic type.
		/// </remarks>
		public abstract T Max
		{
			get;
		}
		
		public abstract int NumberOfSamples
		{
			get;
		}
		
		#endregion
		#region Protected
		protected TypeCode DataType
		{
			get
			{
				// For a type with no matching TypeCode, such as a struct or class other than the
				// built-in primitives, string, DateTime or decimal, this returns TypeCode.Object.
				return Type.GetTypeCode(typeof(T));
			}
		}
		///<summary>
		///Gets all values from meausrements formed as generic array.
		///</summary>
		public virtual T[] AsSafeArray
		{
			get
			{
				// Callers receive the cached array itself rather than a copy, so writes to it are
				// seen by every later caller until the cache is invalidated.
				RebuildSafeCacheIfNeeded();
				return _safeCache;
			}
		}

		public virtual void InvalidateCache()
		{
			_safeCache = null;
		}
		
		#endregion
		#region Private implementation
		private T[] _safeCache; // cache for casted generic type enumerable

		/// <summary>
		/// The cache is built lazily on first access and is reused until InvalidateCache clears it.
		/// The rebuild call is not synchronized, so concurrent first access can run RebuildCache
		/// more than once.
		/// </summary>
		private void RebuildSafeCacheIfNeeded()
		{
			if (_safeCache == null)
			{
				Elsalix.PowerView.Common.Log.DebugWriteLine(this, "REBUILD SAFE CACHE REQUEST");
				_safeCache = RebuildCache();
			}
		}	
		public bool MatchesCriteria(IntervalType intervalTypeFilter)
		{
			// A measurement with an unspecified interval type passes every filter. Otherwise it
			// matches if it shares at least one flag bit with the filter, so a filter of zero
			// matches only unspecified measurements.
			return (IntervalType == IntervalType.Undefined || (IntervalType & intervalTypeFilter) > 0);
		}
		#endregion

		#region Inherited Classes

		/// <summary>
		/// Enables raw and type cast access to generic measurements. 
		/// It is safe to use this class using index, or foreach loop. 
		/// </summary>
		public abstract class MeasurementIndexer<TT>
		{
			protected readonly Measurement<TT> _parent;

			public int Length
			{
				get
				{
					return _parent.Data.Count;
				}
			}

			public abstract TT this[int index]
			{
				get;
			}
			
			public MeasurementIndexer(Measurement<TT> parent)
			{
				_parent = parent;
			}

			public TT[] ToArray()
			{
				// The count is taken once before the loop, so the result holds exactly the element
				// count at call time.
				int len = _parent.Data.Count;
				TT[] ret = new TT[len];
				for (int i = 0; i < len; i++)
				{
					ret[i] = this[i];
				}
				return ret;
			}
			public object[] ToObjectArray()
			{
				int len = _parent.Data.Count;
				object[] ret = new object[len];
				for (int i = 0; i < len; i++)
				{
					// Value-type elements are boxed into new objects.
					ret[i] = this[i];
				}
				return ret;
			}
		}

		protected class DefaultGenericIndexer<Ttype> : MeasurementIndexer<Ttype>
		{
			public override Ttype this[int index]
			{
				get
				{
					// This is an unboxing or reference cast from the stored object. It throws if
					// an element is not exactly of type Ttype.
					return (Ttype)_parent.Data[index];
				}
			}

			public DefaultGenericIndexer(Measurement<Ttype> parent)
				: base(parent)
			{
			}
		}
		#endregion
	}

	/// <summary>
	/// Enables using an array to fulfill <see cref="Measurement{T}"/> requirements. 
	/// For each of the question about measurement propeties it returns empty values.
	/// </summary>
	public class CustomMeasurement<T> : Measurement<T>
	{
		private T[] _data;
		private readonly DefaultGenericIndexer<T> _defaultData;
		public CustomMeasurement(T[] array)
		{
			// The array is kept by reference, not copied. A null array is accepted here but makes
			// Data.Count, NumberOfSamples and indexing throw later.
			_data = array;
			_defaultData = new DefaultGenericIndexer<T>(this);
		}

		public CustomMeasurement(List<T> array)
		{
			// The list is copied, so later changes to the caller's list are not seen. A null list
			// throws here.
			_data = array.ToArray();
			_defaultData = new DefaultGenericIndexer<T>(this);
		}

		public override IList Data
		{
			// A T[] always implements IList, so this cast cannot fail. Writes through the IList
			// change the backing array, and Add or Remove throw because an array has a fixed size.
			get { return (IList)_data; }
		}

		public override MeasurementIndexer<T> DefaultData
		{
			get
			{
				return _defaultData;
			}
		}

		protected override T[] RebuildCache()
		{
			// This returns the backing array itself, so the safe cache, Data and this measurement
			// all share one array instance.
			return _data;
		}

		public override string Name
		{
			get { return null; }
		}

		public override string RecordName
		{
			get
			{
				return null;
			}
		}

		public override string SiteName
		{
			get { return null; }
		}

		public override QuantityInfo QuantityInfo
		{
			get { return QuantityInfo.Empty; }
		}

		public override UnitInfo UnitInfo
		{
			get { return UnitInfo.Empty; }
		}

		public override IntervalType IntervalType
		{
			get { return IntervalType.Undefined; }
		}

		public override T Min
		{
			// With no descriptive data, Min and Max fall back to default(T), for example 0 for
			// numeric types, rather than being computed from the values.
			get { return default(T); }
		}

		public override T Max
		{
			get { return default(T); }
		}


		public override int NumberOfSamples
		{
			get
			{
				return _data.Length;
			}
		}
	}
}
