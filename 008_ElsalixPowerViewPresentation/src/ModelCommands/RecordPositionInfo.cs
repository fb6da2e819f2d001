using System;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
	/// <summary>
	/// Helper class used for Moving/Copying/Deleting PQDataSingleRecord(records). It holds the necessary information about sites' locations
	/// </summary>
	public class RecordPositionInfo
	{
		#region Private Members

		private PQDataSingleRecord _record;
		private readonly LocationInfo _sourceInfo;
		private readonly LocationInfo _destinationInfo;
        #endregion Private Members

		#region Properties

		/// <summary>
		/// Record to be transfered
		/// </summary>
		public PQDataSingleRecord Record { get { return _record; } }

		/// <summary>
		/// information about source ( record's old location )
		/// </summary>
		public LocationInfo Source { get { return _sourceInfo; } }

		/// <summary>
		/// Information about destination ( record's new location )
		/// </summary>
		public LocationInfo Destination { get { return _destinationInfo; } }


		#endregion Public Properties

		#region Constructors

		
		/// <summary>
		/// Constructor for record
		/// </summary>	
		/// <param name="record">Record for transfering</param>
		public RecordPositionInfo( PQDataSingleRecord record )
			: this( record, new LocationInfo(), new LocationInfo() )
		{

		}

		/// <summary>
		/// Full constructor for record
		/// </summary>
		/// <param name="record">record to transfer</param>
		/// <param name="sourceInfo">Source information for the record</param>
		/// <param name="destinationInfo">Destination information for the record</param>
		public RecordPositionInfo( PQDataSingleRecord record, LocationInfo sourceInfo, LocationInfo destinationInfo )
		{
			// The record is held by reference, so edits to it after construction show through this
			// object; only DeepCopy gives an independent record.
			_record = record;
			_sourceInfo = sourceInfo;
			_destinationInfo = destinationInfo;
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Returns the same node information, but sourceInfo </-> destinationInfo
		/// </summary>
		/// <returns></returns>
		public RecordPositionInfo Reversed()
		{
			// Undo of a transfer runs the same logic on the reversed info, so source and
			// destination swap while the record stays the same instance.
			return new RecordPositionInfo( _record, _destinationInfo, _sourceInfo );
		}

		/// <summary>
		/// Returns the same location information with a deep copy of the record
		/// </summary>
		/// <returns></returns>
		internal RecordPositionInfo DeepCopy()
		{
			// Source and destination objects are shared with the original, not copied; changing
			// one location changes it for both.
			return new RecordPositionInfo( _record.GetUniqueDeepCopy(), _sourceInfo, _destinationInfo );
		}

		#endregion Public Method

        #region Helper classes

		/// <summary>
		/// Location information for given record
		/// </summary>
		public class LocationInfo
		{
			#region Private Members

			private PQSite _site;
			private PQSubSite _subSite;
            private PQData _PQData;
            private PQDataManager _PQDataManager;
			private int? _pos;

			#endregion Private Members

			#region Properties

			/// <summary>
			/// Record's site -  it could be null, when the record is direct child of root (inactive data or active inactive )
			/// </summary>
			public PQSite Site { get { return _site; } set { _site = value; } }
			/// <summary>
			/// Record's subsite - could be null
			/// </summary>
			public PQSubSite SubSite { get { return _subSite; } set { _subSite = value; } }
			/// <summary>
			/// appropriate pqdata for this node ( site/subsite owner ) 
			/// </summary>
			public PQData PQData { get { return _PQData; } set { _PQData = value; } }
			/// <summary>
			/// Record's pqdata manager
			/// </summary>
			public PQDataManager PQDataManager { get { return _PQDataManager; } set { _PQDataManager = value; } }

			/// <summary>
			/// Position int the list 
			/// Null means - do not care
			/// </summary>
			public int? Position { get { return _pos; } set { _pos = value; } }

			#endregion Properties
			#region Object overrides

			/// <summary>
			/// Overrides Object.Equals
			/// </summary>
			/// <param name="obj">other objects</param>
			/// <returns>true if equals</returns>
			public override bool Equals( object obj )
			{
				if( ReferenceEquals( this, obj ) ) {
					return true;
				}

				// Only an object of exactly this type is compared by field; a subclass instance
				// falls through to reference equality.
				if( obj != null && obj.GetType().Equals(GetType()) ) {
					LocationInfo info = obj as LocationInfo;
					if( info != null ) {
						// Locations compare by reference identity of data, site and subsite, plus
						// position; the manager is not part of equality.
						if( !ReferenceEquals(PQData, info.PQData) ) {
							return false;
						}
						if( this.Position != info.Position ) {
							return false;
						}
						if( !ReferenceEquals(Site, info.Site) ) {
							return false;
						}
						if( !ReferenceEquals(SubSite, info.SubSite) ) {
							return false;
						}
						return true;
					}
				}
				// Reached only for null or a different type, where reference equality gives false.
				return base.Equals(obj);
			}

			/// <summary>
			/// Overrides Object.GetHashCode
			/// </summary>
			/// <returns></returns>
			public override int GetHashCode()
			{
				// Each part is shifted 8 bits, so earlier bits fall off the top; for example a
				// data hash of 0x01000000 is fully shifted out after the 24 bits of shifts. Equal
				// objects still get equal hashes, which is all that is required.
				int ret = 0;
				ret |= (PQData == null) ? 0 : this.PQData.GetHashCode();
				ret <<= 8;
				ret |= (Site == null) ? 0 : this.Site.GetHashCode();
				ret <<= 8;
				ret |= (SubSite == null) ? 0 : this.SubSite.GetHashCode();
				ret <<= 8;
				if( this.Position != null ) {
                    ret ^= (int)this.Position;
				}
				return ret;
			}

			#endregion

			
		}

		#endregion
	}
}
