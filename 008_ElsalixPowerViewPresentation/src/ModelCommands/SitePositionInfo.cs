using System;
using System.Collections.Generic;
using Elsalix.PowerView.Presentation.Commands;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation.ModelCommands
{
	/// <summary>
	/// small helper class holding a subsite together with its records
	/// </summary>
	public class SubSiteInfo
	{
		readonly PQSubSite _subSite;

		/// <summary>
		/// Subsite
		/// </summary>
		public PQSubSite SubSite
		{
			get { return _subSite; }
		}

		/// <summary>
		/// list of records for the subsite
		/// </summary>
		public List<PQDataSingleRecord> Records
		{
			get { return _records; }
		}
		/// <summary>
		/// The records are copied into a list owned by this object, so later changes to the
		/// subsite's records are not reflected here.
		/// </summary>
		readonly List<PQDataSingleRecord> _records = new List<PQDataSingleRecord>();

		/// <summary>
		/// Constructor SubSiteInfo
		/// </summary>
		/// <param name="subSite">the subsite</param>
		/// <param name="records">records of the subsite</param>
		public SubSiteInfo(PQSubSite subSite, IEnumerable<PQDataSingleRecord> records)
		{
			_subSite = subSite;
			// A null record sequence throws here.
			_records.AddRange(records);
		}
	}
	/// <summary>
	/// Helper class used for node's Moving/Copying/Deleting . It holds the necessary information about node's location
	/// </summary>
    public class SitePositionInfo
    {
		#region Private Members

		private PQSite _site;
		readonly List<PQDataSingleRecord> _records = new List<PQDataSingleRecord>();
		readonly List<SubSiteInfo> _subSites = new List<SubSiteInfo>();
        private readonly LocationInfo _sourceInfo;
        private readonly LocationInfo _destinationInfo;

        #endregion Private Members

		#region Properties

		/// <summary>
		/// Node as Site
		/// </summary>
		public PQSite Site { get { return _site; } }

		/// <summary>
		/// records, that are not part of a subsite
		/// </summary>
		public List<PQDataSingleRecord> Records { get { return _records; } }

		/// <summary>
		/// Site's subsites with their records
		/// </summary>
		public List<SubSiteInfo> SubSites { get { return _subSites; } }

        /// <summary>
        /// information about source ( node's old location )
        /// </summary>
        public LocationInfo Source { get { return _sourceInfo; } }

        /// <summary>
        /// Information about destination ( node's new location )
        /// </summary>
        public LocationInfo Destination { get { return _destinationInfo; } }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Constructor for site
		/// </summary>
		/// <param name="site">Site at the source location</param>
		public SitePositionInfo(PQSite site)
			: this(
				site, GetSubsitesInfo(site), GetSiteRecords(site),
				new LocationInfo(),
				new LocationInfo())
        {
        }

        /// <summary>
        /// Full constructor for site
        /// </summary>
        /// <param name="site">Site where the data is stored </param>
        /// <param name="sourceInfo">Source information for the node</param>
        /// <param name="destinationInfo">Destination information for the site</param>
        public SitePositionInfo(PQSite site, LocationInfo sourceInfo, LocationInfo destinationInfo)
			: this(
				site, GetSubsitesInfo(site), GetSiteRecords(site),
				sourceInfo,
				destinationInfo)
        {
            
        }

		/// <summary>
		/// Used by Reversed and DeepCopy so they can pass in their own subsite and record lists
		/// instead of reading them again from the site.
		/// </summary>
		private SitePositionInfo(
			PQSite site, IEnumerable<SubSiteInfo> subsites, IEnumerable<PQDataSingleRecord> siteRecords,
			LocationInfo sourceInfo, LocationInfo destinationInfo)
		{
			if (site == null)
			{
				throw new ArgumentNullException();
			}
			_site = site;

			_subSites.AddRange(subsites);
			_records.AddRange(siteRecords);
			_sourceInfo = sourceInfo;
			_destinationInfo = destinationInfo;
		}

		private static List<SubSiteInfo> GetSubsitesInfo(PQSite site)
		{
			List<SubSiteInfo> retval = new List<SubSiteInfo>();
			// The site's subsites and their records are captured at construction, so a later
			// transfer works on this snapshot and not on the current contents.
			foreach (PQSubSite subSite in site.PQSubSites)
			{
				retval.Add(new SubSiteInfo(subSite, subSite.GetRecords()));
			}
			return retval;
		}

		private static List<PQDataSingleRecord> GetSiteRecords(PQSite site)
		{
			List<PQDataSingleRecord> records = new List<PQDataSingleRecord>();
			// Site records are collected only when the site has no subsites; otherwise all records
			// are taken per subsite.
			if (site.PQSubSites.Count == 0)
			{
				foreach (PQDataSingleRecord record in site.GetRecords())
				{
					records.Add(record);
				}
			}
			return records;
		}
		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// Returns the same node information, but sourceInfo </-> destinationInfo
		/// </summary>
		/// <returns></returns>
		public SitePositionInfo Reversed()
		{
			// The lists are copied into the new object, but the site, subsites and records
			// themselves are the same instances.
			return new SitePositionInfo(
				_site, _subSites,
				_records, _destinationInfo,
				_sourceInfo);
		}

		#endregion Public Method

		#region Helper classes

		/// <summary>
		/// Location information for given node
		/// </summary>
		public class LocationInfo
		{
			#region Private Members

			private DataNode _parentNode;
			private PQData _PQData;
			private PQDataManager _PQDataManager;
            private int? _pos;

			#endregion Private Members

			#region Properties

			/// <summary>
			/// Node's parent ( could be root for example - inactive data )
			/// </summary>
			public DataNode ParentNode { get { return _parentNode; } set { _parentNode = value; } }
			/// <summary>
			/// appropriate pqdata for this node ( site/subsite owner ) 
			/// </summary>
			public PQData PQData { get { return _PQData; } set { _PQData = value; } }
			/// <summary>
			/// Node's pqdata manager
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

				if( obj != null && obj.GetType().Equals(GetType()) ) {
					LocationInfo info = obj as LocationInfo;
					if( info != null ) {
						// Locations compare by reference identity of data and parent node, plus
						// position; the manager is not part of equality.
						if( !ReferenceEquals(PQData, info.PQData) ) {
							return false;
						}
						if( this.Position != info.Position ) {
							return false;
						}
						if( !ReferenceEquals(ParentNode, info.ParentNode) ) {
							return false;
						}
						return true;
					}
				}
				return base.Equals(obj);
			}

			/// <summary>
			/// Overrides Object.GetHashCode
			/// </summary>
			/// <returns></returns>
			public override int GetHashCode()
			{
				// Each part is shifted 8 bits, so high bits are lost; equal objects still get
				// equal hashes.
				int ret = 0;
				ret |= (PQData == null) ? 0 : this.PQData.GetHashCode();
				ret <<= 8;
				ret |= (ParentNode == null) ? 0 : this.ParentNode.GetHashCode();
				ret <<= 8;
                if (this.Position != null)
                {
                    ret ^= (int)this.Position;
                }
				return ret;
			}

			#endregion

			
		}

		#endregion
		#region Methods

		/// <summary>
		/// Returns the same location information with deep copies of the site, its subsites and records
		/// </summary>
		/// <returns></returns>
		public SitePositionInfo DeepCopy()
		{            
            PQSite newSite = _site != null ? _site.GetUniqueDeepCopy() : null;
            // The copied site's subsites are cleared and rebuilt below from the new subsite
            // copies, so that site and records point to the same subsite instances.
            newSite.PQSubSites.Clear();
			
			List<PQDataSingleRecord> newRecords = new List<PQDataSingleRecord>();
			foreach( PQDataSingleRecord record in _records )
			{
				PQDataSingleRecord copy = record.GetUniqueDeepCopy();
				// Each copied record is pointed at the copied site, so it does not refer back to
				// the original.
				copy.PQRecordProperties.ActualSiteUsed = newSite;
				newRecords.Add( copy );
			}
			
			List<SubSiteInfo> newSubInfo = new List<SubSiteInfo>();
			PQSubSite newSub;
			List<PQDataSingleRecord> newList;
			PQDataSingleRecord copyRecord;
			foreach( SubSiteInfo subSite in _subSites )
			{
				newSub = subSite.SubSite.GetUniqueDeepCopy();
				newList = new List<PQDataSingleRecord>();
				foreach( PQDataSingleRecord record in subSite.Records )
				{
					copyRecord = record.GetUniqueDeepCopy();
					copyRecord.PQRecordProperties.ActualSiteUsed = newSite;
					// Subsite records get both the new site and the new subsite, matching the
					// copied hierarchy.
					copyRecord.PQRecordProperties.ActualSubSiteUsed = newSub;

					newList.Add( copyRecord );
				}

                newSite.PQSubSites.Add(newSub);
				newSubInfo.Add( new SubSiteInfo( newSub, newList ) );
			}

			return new SitePositionInfo( 
				newSite, newSubInfo, 
				newRecords, _sourceInfo, _destinationInfo );
		}

		#endregion
	}
}
