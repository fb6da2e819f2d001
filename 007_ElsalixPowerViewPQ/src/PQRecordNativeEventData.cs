/*
 * Holds one native event record whose fields are all written as XML attributes, plus a computed
 * phase-event test. Equality compares every field, but only against an object of exactly the same
 * runtime type. GetUniqueDeepCopy builds a new instance field by field. IsDeepCopyOf checks the
 * same fields to confirm a copy matches its source. The explicit IUniqueDeepCopy methods pass
 * object-typed calls on to these typed versions.
 */
using System;
using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ
{
    public class PQRecordNativeEventData : IUniqueDeepCopy, ITypeInfo
    {
        /// <remarks/>
        [XmlAttribute]
        public EventType EventType;

        /// <remarks/>
        [XmlAttribute]
        public ushort cookie;

        /// <remarks/>
        [XmlAttribute]
        public ushort rec_no;

        /// <remarks/>
        [XmlAttribute]
        public DateTime StartTime;

        /// <remarks/>
        [XmlAttribute]
        public DateTime EndTime;

        /// <remarks/>
        [XmlAttribute]
        public ushort type;

        /// <remarks/>
        [XmlAttribute]
        public ushort val;

        /// <remarks/>
        [XmlAttribute]
        public ushort no;

        /// <remarks/>
        [XmlAttribute]
        public ushort threshold;

        /// <remarks/>
        [XmlAttribute]
        public ushort VEgroup;

        /// <remarks/>
        [XmlAttribute]
        public ushort vt;

        /// <remarks/>
        [XmlAttribute]
        public PhaseType PhaseType;

        /// <remarks/>
        [XmlAttribute]
        public byte PhaseNo;

        /// <summary>
        /// Computed from EventType and excluded from XML, so it is never stored and always follows
        /// the current EventType.
        /// </summary>
        [XmlIgnore]
        public bool IsEventTypePhase
        {
            get 
            {
                // True only for Dip, Swell or Interruption; every other EventType value gives
                // false.
                return
                    this.EventType == Elsalix.PowerView.PQ.EventType.Dip ||
                    this.EventType == Elsalix.PowerView.PQ.EventType.Swell ||
                    this.EventType == Elsalix.PowerView.PQ.EventType.Interruption;
            }
        }

        public override bool Equals(Object obj)
        {
            // Comparing an instance with itself returns true at once, skipping the field checks.
            if (Object.ReferenceEquals(this, obj))
                return true;

            // An exact runtime type match is required, so an instance of a subclass never equals a
            // base instance through the field comparison below.
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQRecordNativeEventData other = obj as PQRecordNativeEventData;
                if (other != null)
                {
                    if (this.EventType != other.EventType) return false;
                    if (this.cookie != other.cookie) return false;
                    if (this.rec_no != other.rec_no) return false;
                    if (this.StartTime != other.StartTime) return false;
                    if (this.EndTime != other.EndTime) return false;
                    if (this.type != other.type) return false;
                    if (this.val != other.val) return false;
                    if (this.no != other.no) return false;
                    if (this.threshold != other.threshold) return false;
                    if (this.VEgroup != other.VEgroup) return false;
                    if (this.vt != other.vt) return false;
                    if (this.PhaseType != other.PhaseType) return false;
                    if (this.PhaseNo != other.PhaseNo) return false;

                    return true;
                }
            }
            // Reached for null or a different runtime type, so the result comes from
            // object.Equals, which compares references.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Every copied field is a value type (ushort, byte, DateTime or an enum), so assigning
        /// each one leaves the copy sharing no state with the source.
        /// </summary>
        public PQRecordNativeEventData GetUniqueDeepCopy()
        {
            return new PQRecordNativeEventData()
            {
                EventType = this.EventType,
                cookie = this.cookie,
                rec_no = this.rec_no,
                StartTime = this.StartTime,
                EndTime = this.EndTime,
                type = this.type,
                val = this.val,
                no = this.no,
                threshold = this.threshold,
                VEgroup = this.VEgroup,
                vt = this.vt,
                PhaseType = this.PhaseType,
                PhaseNo = this.PhaseNo,
            };
        }

        /// <summary>
        /// Compares the same fields as Equals but has no reference shortcut, so a.IsDeepCopyOf(a)
        /// is true through the field checks. Null or a different runtime type gives false here, not
        /// an object.Equals fallback.
        /// </summary>
        public bool IsDeepCopyOf(PQRecordNativeEventData obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQRecordNativeEventData other = obj;
                if (other != null)
                {
                    if (this.EventType != other.EventType) return false;
                    if (this.cookie != other.cookie) return false;
                    if (this.rec_no != other.rec_no) return false;
                    if (this.StartTime != other.StartTime) return false;
                    if (this.EndTime != other.EndTime) return false;
                    if (this.type != other.type) return false;
                    if (this.val != other.val) return false;
                    if (this.no != other.no) return false;
                    if (this.threshold != other.threshold) return false;
                    if (this.VEgroup != other.VEgroup) return false;
                    if (this.vt != other.vt) return false;
                    if (this.PhaseType != other.PhaseType) return false;
                    if (this.PhaseNo != other.PhaseNo) return false;

                    return true;
                }
            }
            return false;
        }

        #region IUniqueDeepCopy Members

        object IUniqueDeepCopy.GetUniqueDeepCopy()
        {
            return this.GetUniqueDeepCopy();
        }

        bool IUniqueDeepCopy.IsDeepCopyOf(object other)
        {
            // Any argument that is not a PQRecordNativeEventData becomes null through "as", so the
            // typed overload returns false.
            return this.IsDeepCopyOf(other as PQRecordNativeEventData);
        }

        #endregion

        #region ITypeInfo Members

        [XmlIgnore]
        public PQType PQType
        {
            // Constant tag for this record type, excluded from XML because it never varies per
            // instance.
            get { return Elsalix.PowerView.PQ.PQType.PQRecordNativeEventData; }
        }

        #endregion
    }
}
