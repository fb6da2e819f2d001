/*
 * Holds one loaded power quality record independent of its source format: identification values,
 * instrument, settings and properties, lists of events, alarms and scalar values, a 10-second
 * frequency buffer and per-sample flag lists. Loading code fills it by adding to the exposed lists
 * and by calling the flag setters, which grow their lists on demand so samples can be flagged in
 * any order. Equals and IsDeepCopyOf walk the same members in the same order: the first calls each
 * member's Equals, the second its IsDeepCopyOf. GetUniqueDeepCopy builds a new record from copies
 * of every member.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Holds all the data independent of a source format.
    /// As data is loaded, this class gets filled with available data.
    /// It knows nothing about addressing folders or files, it only holds the recorded data.
    /// </summary>
    public class IntermediateData : IUniqueDeepCopy, ITypeInfo
    {
        // Indentification information
        private string name;
        private int entryNumber;
        private byte numberOfPhases;

        private UInt64 totalRecordSize;
        
        private PQInstrument instrumentUsed;
        private PQRecordSetting settings;
        private PQRecordProperties properties;
        private List<PQEvent> listOfVEvents;
        private List<PQAlarm> listOfAlarms;
        private List<ScalarValue> listOfScalars;
        
        /// Container for the flicker overflow flags
        /// A byte array index corresponds to a RMS array index
        private List<int> flickerFlags;

        /// <summary>
        /// Created in the constructor and exposed by Frequency10sBuffer, through which callers add
        /// values.
        /// </summary>
        private List<float> frequency10sBuffer;

        /// <summary>
        /// One IpFlags value per sample index, combined with bitwise OR by SetIpFlags; initialized
        /// here, so it exists before any constructor code runs.
        /// </summary>
        private List<IpFlags> _ipFlags = new List<IpFlags>();

        /// <summary>
        /// One entry per sample index, 0 or 1, written by SetFreq10EventFlags.
        /// </summary>
        private List<int> _freq10sEventFlags = new List<int>();

        /// <summary>
        /// Not set by the constructor; En50160data may stay null.
        /// </summary>
        private PQVoltageQualityData en50160data;

        /// <summary>
        /// Holds all the data about the records measured so far. You must not change it!
        /// </summary>
        public PQChannelDefinition[] ChannelDefinitions;

        /// <summary>
        /// Value comparison. The same reference is equal; otherwise the other object must have
        /// exactly the same runtime type, and every member below must match, stopping at the first
        /// difference. The flicker overflow flags are not part of the comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
                return true;

            if (!Object.Equals(null, obj) && obj.GetType().Equals(this.GetType()))
            {
                IntermediateData temp = obj as IntermediateData;
                if (temp != null)
                {
                    if (TotalRecordSize != temp.TotalRecordSize)
                        return false;

                    // List elements are compared by position, so the same items in another order
                    // are unequal; a reference-equal pair is skipped without calling Equals.
                    if (ListOfVEvents != null)
                    {
                        if (ListOfVEvents.Count != temp.ListOfVEvents.Count)
                            return false;

                        int count = ListOfVEvents.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ListOfVEvents[i], temp.ListOfVEvents[i]))
                                continue;

                            if (ListOfVEvents[i] != null && !ListOfVEvents[i].Equals(temp.ListOfVEvents[i]))
                                return false;
                        }
                    }

                    if (ListOfAlarms != null)
                    {
                        if (ListOfAlarms.Count != temp.ListOfAlarms.Count)
                            return false;

                        int count = ListOfAlarms.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ListOfAlarms[i], temp.ListOfAlarms[i]))
                                continue;

                            if (ListOfAlarms[i] != null && !ListOfAlarms[i].Equals(temp.ListOfAlarms[i]))
                                return false;
                        }
                    }

                    if (ListOfScalarValues != null)
                    {
                        if (ListOfScalarValues.Count != temp.ListOfScalarValues.Count)
                            return false;

                        int count = ListOfScalarValues.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ListOfScalarValues[i], temp.ListOfScalarValues[i]))
                                continue;

                            if (ListOfScalarValues[i] != null && !ListOfScalarValues[i].Equals(temp.ListOfScalarValues[i]))
                                return false;
                        }
                    }

                    // Plain float comparison: a NaN entry never equals another NaN, so a buffer
                    // holding NaN makes the records unequal.
                    if (Frequency10sBuffer != null)
                    {
                        if (Frequency10sBuffer.Count != temp.Frequency10sBuffer.Count)
                            return false;

                        int count = Frequency10sBuffer.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (Frequency10sBuffer[i] != temp.Frequency10sBuffer[i])
                                return false;
                        }
                    }

                    if (IpFlags != null)
                    {
                        if (IpFlags.Count != temp.IpFlags.Count)
                            return false;

                        int count = IpFlags.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (IpFlags[i] != temp.IpFlags[i])
                                return false;
                        }
                    }

                    if (Freq10EventFlags != null)
                    {
                        if (Freq10EventFlags.Count != temp.Freq10EventFlags.Count)
                            return false;

                        int count = Freq10EventFlags.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (Freq10EventFlags[i] != temp.Freq10EventFlags[i])
                                return false;
                        }
                    }

                    // Reference-equal members, including both null, are skipped; otherwise the
                    // member's own Equals decides.
                    if (!ReferenceEquals(Properties, temp.Properties))
                    {
                        if (Properties != null && !Properties.Equals(temp.Properties))
                            return false;
                    }

                    // Settings and InstrumentUsed are read through getters that substitute Unknown
                    // for null, so a null field compares as the Unknown value.
                    if (!ReferenceEquals(Settings, temp.Settings))
                    {
                        if (Settings != null && !Settings.Equals(temp.Settings))
                            return false;
                    }

                    if (EntryNumber != temp.EntryNumber)
                        return false;

                    if (Name != temp.Name)
                        return false;

                    if (NumberOfPhases != temp.NumberOfPhases)
                        return false;

                    if (!ReferenceEquals(InstrumentUsed, temp.InstrumentUsed))
                    {
                        if (InstrumentUsed != null && !InstrumentUsed.Equals(temp.InstrumentUsed))
                            return false;
                    }

                    if (!ReferenceEquals(En50160data, temp.En50160data))
                    {
                        if (En50160data != null && !En50160data.Equals(temp.En50160data))
                            return false;
                    }

                    // Channel definitions are checked in both directions for null and length
                    // before the element-by-element comparison.
                    if (ChannelDefinitions != null)
                    {
                        if (temp.ChannelDefinitions == null || ChannelDefinitions.Length != temp.ChannelDefinitions.Length)
                            return false;

                        int count = ChannelDefinitions.Length;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ChannelDefinitions[i], temp.ChannelDefinitions[i]))
                                continue;

                            if (ChannelDefinitions[i] != null && !ChannelDefinitions[i].Equals(temp.ChannelDefinitions[i]))
                                return false;
                        }
                    }

                    if (DateTimeRepresentation != temp.DateTimeRepresentation)
                        return false;

                    return true;
                }
            }

            // Reached only for null or a different runtime type; object's reference equality then
            // returns false, because the reference check above already failed.
            return base.Equals(obj);
        }

        /// <summary>
        /// Returns the identity-based hash from object, not one built from the members Equals
        /// compares.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Starts from a new record whose constructor supplies empty lists and fresh settings and
        /// properties, then fills in copies of every member. Value-typed members and the name
        /// string are assigned directly.
        /// </summary>
        public IntermediateData GetUniqueDeepCopy()
        {
            IntermediateData idata = new IntermediateData();

            idata.TotalRecordSize = TotalRecordSize;

            // Each element is added as the result of its own GetUniqueDeepCopy; a null element
            // would throw here.
            if (ListOfVEvents != null)
                foreach (PQEvent e in ListOfVEvents)
                    idata.ListOfVEvents.Add(e.GetUniqueDeepCopy());
            if (ListOfAlarms != null)
                foreach (PQAlarm a in ListOfAlarms)
                    idata.ListOfAlarms.Add(a.GetUniqueDeepCopy());

            if (ListOfScalarValues != null)
                foreach (ScalarValue scalar in ListOfScalarValues)
                    idata.ListOfScalarValues.Add(scalar.GetUniqueDeepCopy());

            // Floats, IpFlags and ints are added item by item into the new record's own lists.
            if (Frequency10sBuffer != null)
                foreach (float f in Frequency10sBuffer)
                {
                    idata.Frequency10sBuffer.Add(f);
                }

            if (IpFlags != null)
                foreach (IpFlags f in IpFlags)
                    idata.IpFlags.Add(f);

            if (Freq10EventFlags != null)
                foreach (int i in Freq10EventFlags)
                    idata.Freq10EventFlags.Add(i);

            // AddRange copies the int bitmasks, so flags set later on either record do not appear
            // in the other.
            idata.flickerFlags.AddRange(flickerFlags);

            if (Properties != null)
                idata.Properties = Properties.GetUniqueDeepCopy();

            // Settings is read through its getter, so a null settings field yields a deep copy of
            // PQRecordSetting.Unknown rather than null; InstrumentUsed below behaves the same way.
            if (Settings != null)
                idata.Settings = Settings.GetUniqueDeepCopy();

            idata.EntryNumber= EntryNumber;
            idata.Name = Name;
            idata.NumberOfPhases = NumberOfPhases;

            if (InstrumentUsed != null)
                idata.InstrumentUsed = InstrumentUsed.GetUniqueDeepCopy();

            if (En50160data != null)
                idata.En50160data = En50160data.GetUniqueDeepCopy();

            if (ChannelDefinitions != null)
            {
                // Keeps the same length and leaves null slots null; each filled slot gets its own
                // Clone.
                idata.ChannelDefinitions = new PQChannelDefinition[ChannelDefinitions.Length];
                for (int i = 0; i < ChannelDefinitions.Length; i++)
                    if (ChannelDefinitions[i] != null)
                        idata.ChannelDefinitions[i] = (ChannelDefinitions[i].Clone() as PQChannelDefinition);
            }
            idata.DateTimeRepresentation = DateTimeRepresentation;
            return idata;
        }

        #region IUniqueDeepCopy Members

        /// <summary>
        /// Mirrors Equals member by member but asks each nested object for IsDeepCopyOf; channel
        /// definitions still use Equals. Unlike Equals, there is no reference shortcut for the
        /// record itself, and a null or different-type argument returns false.
        /// </summary>
        public bool IsDeepCopyOf(IntermediateData obj)
        {
            if (!Object.Equals(null, obj) && obj.GetType().Equals(this.GetType()))
            {
                IntermediateData temp = obj as IntermediateData;
                if (temp != null)
                {
                    if (TotalRecordSize != temp.TotalRecordSize)
                        return false;

                    if (ListOfVEvents != null)
                    {
                        if (ListOfVEvents.Count != temp.ListOfVEvents.Count)
                            return false;

                        int count = ListOfVEvents.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ListOfVEvents[i], temp.ListOfVEvents[i]))
                                continue;

                            if (ListOfVEvents[i] != null && !ListOfVEvents[i].IsDeepCopyOf(temp.ListOfVEvents[i]))
                                return false;
                        }
                    }

                    if (ListOfAlarms != null)
                    {
                        if (ListOfAlarms.Count != temp.ListOfAlarms.Count)
                            return false;

                        int count = ListOfAlarms.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ListOfAlarms[i], temp.ListOfAlarms[i]))
                                continue;

                            if (ListOfAlarms[i] != null && !ListOfAlarms[i].IsDeepCopyOf(temp.ListOfAlarms[i]))
                                return false;
                        }
                    }

                    if (ListOfScalarValues != null)
                    {
                        if (ListOfScalarValues.Count != temp.ListOfScalarValues.Count)
                            return false;

                        int count = ListOfScalarValues.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ListOfScalarValues[i], temp.ListOfScalarValues[i]))
                                continue;

                            if (ListOfScalarValues[i] != null && !ListOfScalarValues[i].IsDeepCopyOf(temp.ListOfScalarValues[i]))
                                return false;
                        }
                    }

                    if (Frequency10sBuffer != null)
                    {
                        if (Frequency10sBuffer.Count != temp.Frequency10sBuffer.Count)
                            return false;

                        int count = Frequency10sBuffer.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (Frequency10sBuffer[i] != temp.Frequency10sBuffer[i])
                                return false;
                        }
                    }

                    if (IpFlags != null)
                    {
                        if (IpFlags.Count != temp.IpFlags.Count)
                            return false;

                        int count = IpFlags.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (IpFlags[i] != temp.IpFlags[i])
                                return false;
                        }
                    }

                    if (Freq10EventFlags != null)
                    {
                        if (Freq10EventFlags.Count != temp.Freq10EventFlags.Count)
                            return false;

                        int count = Freq10EventFlags.Count;
                        for (int i = 0; i < count; i++)
                        {
                            if (Freq10EventFlags[i] != temp.Freq10EventFlags[i])
                                return false;
                        }
                    }

                    if (!ReferenceEquals(Properties, temp.Properties))
                    {
                        if (Properties != null && !Properties.IsDeepCopyOf(temp.Properties))
                            return false;
                    }

                    if (!ReferenceEquals(Settings, temp.Settings))
                    {
                        if (Settings != null && !Settings.IsDeepCopyOf(temp.Settings))
                            return false;
                    }

                    if (EntryNumber != temp.EntryNumber)
                        return false;

                    if (Name != temp.Name)
                        return false;

                    if (NumberOfPhases != temp.NumberOfPhases)
                        return false;

                    if (!ReferenceEquals(InstrumentUsed, temp.InstrumentUsed))
                    {
                        if (InstrumentUsed != null && !InstrumentUsed.IsDeepCopyOf(temp.InstrumentUsed))
                            return false;
                    }

                    if (!ReferenceEquals(En50160data, temp.En50160data))
                    {
                        if (En50160data != null && !En50160data.IsDeepCopyOf(temp.En50160data))
                            return false;
                    }

                    if (ChannelDefinitions != null)
                    {
                        if (temp.ChannelDefinitions == null || ChannelDefinitions.Length != temp.ChannelDefinitions.Length)
                            return false;

                        int count = ChannelDefinitions.Length;
                        for (int i = 0; i < count; i++)
                        {
                            if (ReferenceEquals(ChannelDefinitions[i], temp.ChannelDefinitions[i]))
                                continue;

                            if (ChannelDefinitions[i] != null && !ChannelDefinitions[i].Equals(temp.ChannelDefinitions[i]))
                                return false;
                        }
                    }

                    if (DateTimeRepresentation != temp.DateTimeRepresentation)
                        return false;

                    return true;
                }
            }

            // Reached for null or a different runtime type.
            return false;
        }

        #endregion
        #region IUniqueDeepCopy explicit inteface implementation
        object IUniqueDeepCopy.GetUniqueDeepCopy() { return GetUniqueDeepCopy(); }
        /// <summary>
        /// Any argument that is not an IntermediateData becomes null and so returns false.
        /// </summary>
        bool IUniqueDeepCopy.IsDeepCopyOf(object other) { return IsDeepCopyOf(other as IntermediateData); }
        #endregion
        #region ITypeInfo
        /// <summary>
        /// XmlIgnore keeps this constant type tag out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PQType PQType
        {
            get { return PQType.IntermediateData; }
        }
        #endregion
        public UInt64 TotalRecordSize
        {
            get { return totalRecordSize; }
            set { totalRecordSize = value; }
        }

        /// <summary>
        /// Getter only: callers add to the list in place, and the list itself is created by the
        /// constructor.
        /// </summary>
        public List<PQEvent> ListOfVEvents
        {
            get { return listOfVEvents; }
        }
        public List<PQAlarm> ListOfAlarms
        {
            get { return listOfAlarms; }
        }

        /// <summary>
        /// A List of the scalar values.
        /// </summary>
        public List<ScalarValue> ListOfScalarValues
        {
            get { return listOfScalars; }
        }
        public List<float> Frequency10sBuffer
        {
            get { return frequency10sBuffer; }
        }
        /// <summary>
        /// Pads the list with 0 up to index, so an index past the current end is accepted, then ORs
        /// the quantity's bit into that sample's mask. Example: FlickerPST (base 4), RmsMax (offset
        /// 2) and phase number 1 give bit 7, a mask value of 128.
        /// </summary>
        public void SetFlickerOverflowFlag(int index, QuantityInfo quantityInfo, IntervalType intervalType)
        {
            while (flickerFlags.Count <= index) // This is for handling the error situations when the recorded arrays are not equaly long.
            {
                flickerFlags.Add(0);
            }
            int bitIndex = GetFlickerFlagBitIndexByQuantity(quantityInfo, intervalType);
            int flag = 1 << bitIndex;
            flickerFlags[index] = flickerFlags[index] | flag;
        }

        #region Flags
        /// <summary>
        /// length is the expected record length and is used to pre-size the list. An index at or
        /// beyond it logs a warning and grows the list to index + 1 instead of failing. Example:
        /// with an empty list, length 100 and index 5 give 100 None entries, with entry 5 ORed with
        /// flags.
        /// </summary>
        public void SetIpFlags(int index, IpFlags flags, int length)
        {
            if (index >= length)
            {
                Elsalix.PowerView.Common.Log.WriteLine(this, "WARNING! Index was greater than record length!");
                length = index + 1;
            }
            while (_ipFlags.Count < length)
                _ipFlags.Add(Elsalix.PowerView.PQ.IpFlags.None);

            // OR keeps the flags set by earlier calls for the same sample.
            _ipFlags[index] = _ipFlags[index] | flags;
        }

        public List<IpFlags> IpFlags
        {
            get { return _ipFlags; }
        }

        /// <summary>
        /// Pads with 0 up to index and sets that entry to 1; repeated calls leave it at 1.
        /// </summary>
        public void SetFreq10EventFlags(int index)
        {
            while (_freq10sEventFlags.Count <= index)
                _freq10sEventFlags.Add(0);

            _freq10sEventFlags[index] = 1;
        }

        public List<int> Freq10EventFlags
        {
            get { return _freq10sEventFlags; }
        }
        #endregion

        /// <summary>
        /// Indexes past the end read as not set, matching the zero padding SetFlickerOverflowFlag
        /// would add.
        /// </summary>
        public bool IsFlickerOverflowFlagSet(int index, QuantityInfo quantityInfo, IntervalType intervalType)
        {
            if (flickerFlags.Count <= index)
                return false;

            int bitIndex = GetFlickerFlagBitIndexByQuantity(quantityInfo, intervalType);
            int flag = 1 << bitIndex;
            
            return (flickerFlags[index] & flag) > 0;
        }

        /// <summary>
        /// Bit index = quantity base (0, 4 or 8) + interval offset (0 to 3) + phase number.
        /// Interval types other than the three listed, RmsAvg included, take the default branch
        /// with offset 0.
        /// </summary>
        private int GetFlickerFlagBitIndexByQuantity(QuantityInfo qInfo, IntervalType intervalType)
        {
            // Calculate bit offset
            int intervalOffset = 0;//Interval.RmsAvg
            switch (intervalType)
            {
                default:
                    break;
                case IntervalType.RmsAvgOn:
                    intervalOffset = 1;
                    break;
                case IntervalType.RmsMax:
                    intervalOffset = 2;
                    break;
                case IntervalType.RmsMin:
                    intervalOffset = 3;
                    break;
            }
            int phaseOffset = qInfo.PhaseNumber;//A-0, B-1, C-2, Tot-3

            return GetFlickerFlagByteByQuantity(qInfo.QuantityType) + intervalOffset + phaseOffset;
        }

        /// <summary>
        /// Any non-flicker quantity throws InvalidOperationException, so both flicker flag methods
        /// throw for it too.
        /// </summary>
        private int GetFlickerFlagByteByQuantity(QuantityType qType)
        {
            switch (qType)
            {
                case QuantityType.FlickerPLT:
                    return 0;
                case QuantityType.FlickerPST:
                    return 4;
                case QuantityType.FlickerPST1min:
                    return 8;
                default:
                    throw new InvalidOperationException("Flicker quantity expected!");
            }
        }

        public PQRecordProperties Properties
        {
            get { return properties; }
            set { properties = value; }
        }

        /// <summary>
        /// The settings used for this record. Should not be null.
        /// </summary>
        public PQRecordSetting Settings
        {
            // Never returns null: a null field yields PQRecordSetting.Unknown, though the setter
            // still stores null.
            get { return settings != null ? settings : PQRecordSetting.Unknown; }
            set { settings = value; }
        }

        /// <summary>
        /// The entry number from the index document.
        /// </summary>
        public int EntryNumber
        {
            get { return entryNumber; }
            set { entryNumber = value; }
        }
        /// <summary>
        /// The name of the record.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Describes the measurement scenario regarding number of phases. (1p, 2p, 3p)
        /// </summary>
        public Byte NumberOfPhases
        {
            get { return numberOfPhases; }
            set { numberOfPhases = value; }
        }
        
        /// <summary>
        /// The instrument used to perform this measurement. Should not be null.
        /// </summary>
        public PQInstrument InstrumentUsed
        {
            // Like Settings, a null field reads as PQInstrument.Unknown.
            get { return instrumentUsed != null ? instrumentUsed : PQInstrument.Unknown; }
            set { instrumentUsed = value; }
        }

        /// <summary>
        /// The EN 50160 Voltage Quality data. Might be null.
        /// </summary>
        public PQVoltageQualityData En50160data
        {
            get { return en50160data; }
            set { en50160data = value; }
        }

        /// <summary>
        /// Creates empty lists and new settings and properties; ChannelDefinitions, the instrument,
        /// the EN 50160 data and the name stay null until assigned.
        /// </summary>
        public IntermediateData()
        {
            properties = new PQRecordProperties();
            settings = new PQRecordSetting();
            listOfVEvents = new List<PQEvent>();
            listOfAlarms = new List<PQAlarm>();
            listOfScalars = new List<ScalarValue>();
            flickerFlags = new List<int>();
            frequency10sBuffer = new List<float>();
        }

        /// <summary>
        /// Returns the first channel definition whose quantity category, phase type and phase
        /// number all match, or null if none does. ChannelDefinitions must be assigned first,
        /// because iterating a null array throws.
        /// </summary>
        public PQChannelDefinition GetChannelDefinition(QuantityCategory quantityCategory, PhaseType phaseType, Int32 phaseNo)
        {
            foreach (PQChannelDefinition cDef in ChannelDefinitions)
                if (cDef.QuantityInfo.QuantityCategory == quantityCategory
                    && cDef.QuantityInfo.PhaseType == phaseType
                    && cDef.QuantityInfo.PhaseNumber == phaseNo)
                    return cDef;

            return null;
        }

        /// <summary>
        /// Copied by GetUniqueDeepCopy and compared by both Equals and IsDeepCopyOf.
        /// </summary>
        public Representation DateTimeRepresentation = Representation.EquallySpacedArray;
    }
}
