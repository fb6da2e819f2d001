/*
 * Holds one PQData container and edits its records, sites, sub-sites, instruments and view
 * snapshots. The add methods check Contains first, so an object already present is silently
 * skipped. The move methods reorder an item by removing it and reinserting it. Static helpers
 * prepare loaded data: LocalizePQData renames instruments and runs LocalizeRecord on each record,
 * which fills in missing metadata, names channels and copies sub-events to record level.
 * PostProcess derives TDD channels from current THD and demand-current channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Presentation.Properties;


namespace Elsalix.PowerView.Presentation
{
    public class PQDataManager
    {
        /// <summary>
        /// Every instance method acts on whatever container is assigned here when the method is
        /// called.
        /// </summary>
        public PQData PQData { get; set; }

        /// <summary>
        /// Read once when the type is first used. LocalizeRecord passes it the record description,
        /// the entry number and the actual start time, in that order.
        /// </summary>
        private static readonly string defaultRecordName = Localization.GetDefaultTreeNameFormat();

        public static int GetPriority(QuantityInfo quantityInfo)
        {
            return PQConversion.GetPriority(quantityInfo.QuantityType);
        }

        public PQDataManager()
        {
            PQData = new PQData();
        }

        public PQDataManager(PQData pqData)
        {
            PQData = pqData;
        }

        public void AddInstrument(PQInstrument instrument)
        {
            PQData.PQInstruments.Add(instrument);
        }

        public void AddRecord(PQDataSingleRecord pQDataSingleRecord)
        {
            // The Contains check makes repeated adds harmless, because a duplicate is ignored
            // rather than added twice.
            if (PQData.PQDataRecords.Contains(pQDataSingleRecord) == false)
            {
                PQData.PQDataRecords.Add(pQDataSingleRecord);
            }
        }

        //inserts the specified record at the specified position (e.g. in the middle)
        public void AddRecord(PQDataSingleRecord rec, int position)
        {
            // A record already present stays where it is. Otherwise position must lie between 0
            // and the current count for the insert to succeed.
            if (PQData.PQDataRecords.Contains(rec) == false)
            {
                PQData.PQDataRecords.Insert(position, rec);
            }
        }

        /// <summary>
        /// The list [A,B,C] shows how a move works. Moving A from index 0 to 3 removes it, leaving
        /// [B,C] with count 2. Since 3 &gt; 2, A is appended, giving [B,C,A]. Moving C from index 2
        /// to 0 removes it, leaving [A,B], then inserts it at 0, giving [C,A,B].
        /// </summary>
        public void AddOrMoveRecord(PQDataSingleRecord rec, int newPosition)
        {
            // Membership here is judged by the record's ParentPQData rather than by Contains. A
            // record from another container, or one with no parent, goes through the insert path.
            if (rec.ParentPQData != PQData)
            {
                AddRecord(rec, newPosition);
                return;
            }

            int oldPos = rec.ParentPQData.PQDataRecords.IndexOf(rec);
            if (newPosition == oldPos) return;

            PQData.PQDataRecords.Remove(rec);
            // A target past the end of the shortened list turns into an append.
            if (newPosition > PQData.PQDataRecords.Count)
            {
                PQData.PQDataRecords.Add(rec);
                return;
            }
            PQData.PQDataRecords.Insert(newPosition, rec);
        }

        public void AddRecords(IEnumerable<PQDataSingleRecord> list)
        {
            foreach (PQDataSingleRecord rec in list)
                AddRecord(rec);
        }

        public void RemoveRecord(PQDataSingleRecord pQDataSingleRecord)
        {
            PQData.PQDataRecords.Remove(pQDataSingleRecord);
        }

        public PQSite AddSite()
        {
            // Creates a new site named with the SiteUnknown resource string and appends it, unless
            // an equal site is already present.
            return AddSite(Resources.SiteUnknown);
        }

        public void AddSite(PQSite site, int newPosition)
        {
            if (PQData.PQSites.Contains(site) == false)
            {
                PQData.PQSites.Insert(newPosition, site);
            }
        }

        public void AddOrMoveSite(PQSite site, int newPosition)
        {
            if (PQData.PQSites.Contains(site) == false)
            {
                AddSite(site, newPosition);
                return;
            }

            int oldPos = site.ParentPQData.PQSites.IndexOf(site);
            if (newPosition == oldPos) return;
            // newPosition is read as a slot index in the list before removal. In [S0,S1,S2],
            // moving S0 to 3 becomes 2; after removal the list is [S1,S2], and S0 is inserted at
            // 2, giving [S1,S2,S0]. Moving S2 up to 0 needs no adjustment.
            if (newPosition > oldPos) newPosition--; //if move down, compensate the fact that element will be removed from current position first

            PQData.PQSites.Remove(site);
            if (newPosition > PQData.PQSites.Count)
            {
                PQData.PQSites.Add(site);
                return;
            }
            PQData.PQSites.Insert(newPosition, site);
        }

        public PQSubSite AddSubSiteToSite(PQSite pqSite)
        {
            return AddSubSiteToSite(pqSite, Resources.SubSiteUnknown);
        }

        public PQSubSite AddSubSiteToSite(PQSite pqSite, string name)
        {
            var sub = new PQSubSite {Name = name};
            return AddSubSiteToSite(pqSite, sub);
        }

        public PQSite AddSite(string name)
        {
            var site = new PQSite {Name = name};
            return AddSite(site);
        }

        /// <summary>
        /// Returns the given site whether it was added or was already present, so callers get the
        /// same reference either way.
        /// </summary>
        public PQSite AddSite(PQSite site)
        {
            if (PQData.PQSites.Contains(site) == false)
            {
                PQData.PQSites.Add(site);
            }
            return site;
        }

        /// <summary>
        /// Touches only the given site's list and does not check that the site belongs to this
        /// manager's PQData.
        /// </summary>
        public PQSubSite AddSubSiteToSite(PQSite site, PQSubSite subSite)
        {
            if (site.PQSubSites.Contains(subSite) == false)
            {
                site.PQSubSites.Add(subSite);
            }
            return subSite;
        }

        public void RemoveSite(PQSite oldSite)
        {
            PQData.PQSites.Remove(oldSite);
        }

        public void RemoveSubSite(PQSubSite oldSubSite)
        {
            // A sub-site with no ParentSite is left untouched. PQData itself is not consulted.
            PQSite site = oldSubSite.ParentSite;
            if (site != null)
            {
                site.PQSubSites.Remove(oldSubSite);
            }
        }

        /// <summary>
        /// An instrument's name is its friendly name, followed by " " and the model for the CMP
        /// family. For any other family it is followed by " Fw" and the extended firmware version,
        /// when that version is non-empty. For example, friendly name X with firmware 2.1 becomes
        /// "X Fw2.1". Instruments are handled before the records.
        /// </summary>
        public static void LocalizePQData(PQData pqData)
        {
            Log.DebugWriteLine("LocalizePQData");
            if (pqData == null) return;

            //Localize instruments
            foreach (var pqInstrument in pqData.PQInstruments)
            {
                string newName = Localization.GetFriendlyInstrumentName(pqInstrument);
                if (pqInstrument.Family == Family.CMP) newName += " " + pqInstrument.Model;
                else if (string.IsNullOrEmpty(pqInstrument.FirmwareVersionExtended) == false)
                    newName += " Fw" +  pqInstrument.FirmwareVersionExtended;
                
                if (pqInstrument.Name != newName)
                    pqInstrument.Name = newName;
            }

            // A missing record list ends the method after instruments have been renamed.
            if (pqData.PQDataRecords == null) return;

            foreach (var pqDataSingleRecord in pqData.PQDataRecords)
            {
                LocalizeRecord(pqDataSingleRecord);
            }
        }

        public static void LocalizeRecord(PQDataSingleRecord pqDataSingleRecord)
        {
            PQRecordProperties prop = pqDataSingleRecord.PQRecordProperties;
            // Only a null name is replaced. An empty string is kept, and the same holds for the
            // two fields below.
            if (prop.Name == null)
                prop.Name = string.Format(defaultRecordName,
                    Localization.GetRecordDescription(pqDataSingleRecord.PQRecordProperties),
                    pqDataSingleRecord.PQRecordProperties.DownloadedAsEntryNo,
                    pqDataSingleRecord.PQRecordProperties.ActualStartTime);

            if (prop.DownloadedWith == null)
                prop.DownloadedWith = Localization.GetApplicationNameAndFullVersion();

            if (prop.DownloadedUsingWindowsVersion == null)
                prop.DownloadedUsingWindowsVersion = Utility.CurrentWindowsVersionWithSP;

            // Channel and measurement names are overwritten unconditionally with localized
            // symbols, unlike the null-only property fields above.
            if (pqDataSingleRecord.PQRecord.PQChannels != null)
            {
                foreach (PQChannel channel in pqDataSingleRecord.PQRecord.PQChannels)
                {
                    channel.Name = Localization.GetSymbolPhase(channel.QuantityInfo);
                    foreach (PQMeasurement measurement in channel.PQMeasurements)
                        measurement.Name = Localization.GetSymbolPhaseUnitInterval(measurement);
                }
            }

            //add svn to advanced properties
            {
                const string advProp = "Svn branch";
                // The key check adds the entry only once per record. Its value is the working-copy
                // path, then ", rev. ", then the build number.
                if (!prop.AdvancedProperties.ContainsKey(advProp))
                    prop.AdvancedProperties.Add(advProp, SvnBuild.WorkingCopyProjectPath + ", rev. " + Localization.BuildNo);
            }

            //copy all subevents to record level
            pqDataSingleRecord.PQRecord.AddEventsAndGroupByStartTime(pqDataSingleRecord.PQRecord.GetAllSubEvents());
        }

        public void SetRecordSite(PQDataSingleRecord record, PQSite site)
        {
            // Clearing the sub-site first keeps the record from pointing at a sub-site chosen
            // under its previous site. A record without properties is ignored.
            if (record.PQRecordProperties != null)
            {
                record.PQRecordProperties.ActualSubSiteUsed = null;
                record.PQRecordProperties.ActualSiteUsed = site;
            }
        }

        public void SetRecordSubSite(PQDataSingleRecord record, PQSubSite subSite)
        {
            if (record.PQRecordProperties != null)
            {
                // Changes only the sub-site. ActualSiteUsed is left as it is, and the sub-site is
                // not checked against it.
                record.PQRecordProperties.ActualSubSiteUsed = subSite;
            }
        }

        public IEnumerable<PQDataSingleRecord> GetRecords()
        {
            // Lazy iteration over the live collection. GetRecordsList instead copies the items
            // into a separate list that can be iterated while records are added or removed.
            foreach (PQDataSingleRecord singleRecord in PQData.PQDataRecords)
                yield return singleRecord;
        }

        public List<PQDataSingleRecord> GetRecordsList()
        {
            var list = new List<PQDataSingleRecord>();
            foreach (PQDataSingleRecord singleRecord in PQData.PQDataRecords)
                list.Add(singleRecord);
            return list;
        }

        public IEnumerable<PQSite> GetSites()
        {
            foreach (PQSite singleSite in PQData.PQSites)
                yield return singleSite;
        }

        public IEnumerable<PQInstrument> GetInstruments()
        {
            foreach (PQInstrument singleInstrument in PQData.PQInstruments)
                yield return singleInstrument;
        }

        public List<PQInstrument> GetInstrumentsList()
        {
            var list = new List<PQInstrument>();
            foreach (PQInstrument singleInstrument in PQData.PQInstruments)
                list.Add(singleInstrument);
            return list;
        }

        public IEnumerable<PQRecordSetting> GetSettings()
        {
            foreach (PQRecordSetting singleSettings in PQData.PQRecordSettings)
                yield return singleSettings;
        }

        public bool RecordBelongsToSite(PQDataSingleRecord record, PQSite pQDataSingleSiteDefinition)
        {
            // A record without properties belongs to no site. Otherwise it compares the stored
            // site with the one given.
            if (record.PQRecordProperties == null) return false;
            return record.PQRecordProperties.ActualSiteUsed == pQDataSingleSiteDefinition;
        }

        public static void PerformPostCopyCleanup()
        {
        }

        public void RemoveRecords(IEnumerable<PQDataSingleRecord> records)
        {
            // Each removal changes PQData.PQDataRecords, so pass a separate collection such as
            // GetRecordsList() rather than the output of GetRecords().
            foreach (PQDataSingleRecord rec in records)
                RemoveRecord(rec);
        }

        public PQDataSingleRecord FindRecord(Predicate<PQDataSingleRecord> predicate)
        {
            // A linear scan that returns the first match in list order, or null when nothing
            // matches or the list is empty.
            foreach (PQDataSingleRecord rec in PQData.PQDataRecords)
                if (predicate(rec)) return rec;
            return null;
        }

        public PQDataSingleRecord GetRecordForViewSnapshot(ViewSnapshot snapshot)
        {
            return FindRecord(rec => rec.ID == snapshot.RecordId);
        }

        public void AddSnapshot(ViewSnapshot snapshot)
        {
            PQDataSingleRecord record = GetRecordForViewSnapshot(snapshot);
#pragma warning disable 0618
            record.ViewSnaphots.Add(snapshot);
#pragma warning restore 0618
        }

        public void InsertSnapshot(ViewSnapshot snapshot, int idx)
        {
            // A negative index means append. Any other index needs the same matching record as
            // AddSnapshot.
            if (idx < 0)
            {
                AddSnapshot(snapshot);
                return;
            }
            PQDataSingleRecord record = GetRecordForViewSnapshot(snapshot);
#pragma warning disable 0618
            record.ViewSnaphots.Insert(idx, snapshot);
#pragma warning restore 0618
        }

        public void RemoveSnapshot(ViewSnapshot snapshot)
        {
            PQDataSingleRecord record = GetRecordForViewSnapshot(snapshot);
            // Unlike add and insert, a snapshot with no matching record is quietly ignored.
            if (record != null)
            {
#pragma warning disable 0618
                record.ViewSnaphots.Remove(snapshot);
#pragma warning restore 0618
            }
        }

        /// <seealso cref="LibraryEx.CheckAndModifyPQDataIfNeeded"></seealso>
        public static void RepairIfNeeded(PQData pqData)
        {
        }

        public static void PostProcess(PQData pqData)
        {
            if (pqData == null) return;
            // Unlike LocalizePQData, there is no null check on PQDataRecords here.
            foreach (PQDataSingleRecord rec in pqData.PQDataRecords)
                PostProcess(rec);
        }

        public static void PostProcess(PQDataSingleRecord rec)
        {
            // Existing TDD channels are therefore kept as they are, and only records that lack
            // them get new ones.
            bool skipIfExists = true;
            AddTDDChannel(rec, skipIfExists);
        }

        /// <summary>
        /// Builds one TDD channel per current THD phase. Each sample is THD × unit scale × 100 /
        /// demand current. The demand current comes from TDDAverageCurrent when the user set it, or
        /// otherwise from the largest non-NaN demand value for that phase. New channels are
        /// attached to the record only at the end.
        /// </summary>
        public static void AddTDDChannel(PQDataSingleRecord rec, bool skipIfExists)
        {
            var tddChannels = rec.PQRecord.GetChannels(QuantityType.CurrentTDD); //if we are running an old pv file
            if (tddChannels.Count > 0 && skipIfExists) return; 

            var thdChannels = rec.PQRecord.GetChannels(QuantityType.Waveform_ITHD);
            if (thdChannels.IsEmpty()) return; //old file versions do not have THD => no tdd

            //remove too much
            tddChannels.RemoveAll(t => !thdChannels.Select(c => c.QuantityInfo.PhaseNumber).Any(p => p == t.QuantityInfo.PhaseNumber));

            var newTddChannels = new List<PQChannel>();

            if (tddChannels.Count == 0)
            {
                //create new tdd channel
                foreach (PQChannel thdChannel in thdChannels)
                {
                    // The new measurement starts as a zero-filled array as long as the THD
                    // channel's first measurement. Its values are replaced below.
                    var tddMeasurement = new PQMeasurement(IntervalType.Aggregation5MinHarmonics,
                        Unit.DimensionlessRatio, new float[thdChannel.PQMeasurements[0].AsArray.Length]);
                    var tdd = new PQChannel(thdChannel.QuantityInfo.SetQuantityType(QuantityType.CurrentTDD).SetPhaseType(PhaseType.Phase), tddMeasurement);
                    tddChannels.Add(tdd);
                    newTddChannels.Add(tdd);
                }
            }

            if (rec.PQRecordProperties.UserSpecifiedTDDCurrent == false)
            {
                //check if there are iDem

                IList<PQChannel> iDemChannels = rec.PQRecord.GetChannels(QuantityType.RMS_IDemand);
                // Without a demand-current channel for every THD channel the method returns here,
                // before newly created channels are attached.
                if (iDemChannels.Count != thdChannels.Count) return;
            }

            foreach (PQChannel tdd in tddChannels)
            {
                int phNo = tdd.QuantityInfo.PhaseNumber;
                PQMeasurement thdData = thdChannels.FirstOrDefault(t => t.QuantityInfo.PhaseNumber == phNo).GetMeasurements(IntervalType.Aggregation5SecMax).FirstOrDefault();
                if (thdData == null) continue;

                double i_dem =  rec.PQRecordProperties.TDDAverageCurrent;
                if (rec.PQRecordProperties.UserSpecifiedTDDCurrent == false) //special case; we cannot use non-scaled Idem
                {
                    IList<PQChannel> iDemChannels = rec.PQRecord.GetChannels(QuantityType.RMS_IDemand);
                    //I_dem in HI/LO per phase
                    PQMeasurement iDem =
                        iDemChannels.First(c => c.QuantityInfo.PhaseNumber == phNo).GetMeasurements(IntervalType.IDemand5MinAvg).FirstOrDefault();
                    if (iDem == null) continue;

                    double iDemScale = PQConversion.GetRatioFromUnitPrefix(iDem.UnitInfo.UnitPrefix);
                    // Example: values [NaN, 80, 95] give 95 × iDemScale. If every value is NaN,
                    // DefaultIfEmpty yields NaN, and the branch below marks the whole channel
                    // invalid.
                    i_dem = iDem.AsArray.Where(f => !float.IsNaN(f)).DefaultIfEmpty(float.NaN).Max() * iDemScale;
                }

                if (i_dem == 0 || double.IsNaN(i_dem))
                {
                    // The array returned by AsArray is filled with NaN in place and then passed
                    // back through SetData.
                    float[] invalid = tdd.PQMeasurements[0].AsArray;
                    for (int i = 0; i < invalid.Length; i++)
                    {
                        invalid[i] = float.NaN;
                    }
                    tdd.PQMeasurements[0].SetData(invalid);
                }
                else
                {
                    double thdScale = PQConversion.GetRatioFromUnitPrefix(thdData.UnitInfo.UnitPrefix);
                    // Example: a THD sample of 12 with scale 1 and i_dem 400 gives 12 × 1 × 100 /
                    // 400 = 3.
                    tdd.PQMeasurements[0].SetData(thdData.AsArray.Select(f => (float) (f*thdScale*100 / i_dem)).ToArray());
                }
            }
            foreach (PQChannel tdd in newTddChannels)
            {
                rec.PQRecord.AddChannel(tdd);
            }
        }
    }
}
