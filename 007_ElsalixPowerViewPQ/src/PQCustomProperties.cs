/*
 * Holds an ordered list of named string properties alongside trigger settings: value, threshold,
 * quantity, source and sample position. Lookups by name scan the list linearly and stop at the
 * first match. Equals and IsDeepCopyOf compare the same fields, including the pair list element by
 * element in order. GetUniqueDeepCopy builds a new instance with the pairs added in the same order
 * and every trigger field assigned, so its result passes IsDeepCopyOf against the source.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.PQ;

using System.Xml.Serialization;

namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// Represents the custom properties for PQ
    /// </summary>
    public class PQCustomProperties : WeakXmlObject, IUniqueDeepCopy, ITypeInfo
    {
        [SerializeImmutableAs("Properties")]
        readonly SerializableCollection<NameStringPair> nvc = new SerializableCollection<NameStringPair>();

        public IList<NameStringPair> Properties
        {
            get { return nvc; }
        }

        /// <summary>
        /// Appends without checking for an existing name. Duplicates are kept, and later lookups
        /// return the earliest one.
        /// </summary>
        public NameStringPair Add(string name, string value)
        {
            NameStringPair item = new NameStringPair(name, value);
            nvc.Add(item);
            return item;
        }
        
        /// <summary>
        /// Uses string == on each pair in list order, so matching is ordinal and case-sensitive.
        /// Returns null when the list is empty or no name matches.
        /// </summary>
        public NameStringPair Find(string key)
        {
            foreach (NameStringPair o in nvc)
	        {
		        if (o.Name == key)
                {
                    return o;
                }
	        }
	        return null;
        }

        /// <summary>
        /// Needed to tell a missing key apart from a stored empty value, because the indexer
        /// returns "" in both cases.
        /// </summary>
        public bool ContainsKey(string match)
        {
            NameStringPair item = Find(match);
            return item != null;
        }

        /// <summary>
        /// Returns the value of the custom properties with the given key
        /// </summary>
        public string this[string name]
        {
            // For example, after Add("a","1") and Add("a","2"), this["a"] gives "1" and this["b"]
            // gives "".
            get
            {
                NameStringPair item = Find(name);
                if (item != null)
                {
                    return item.Value;
                }
                return "";
            }
        }

        [SerializeImmutableAs("TriggerValue")]
        float _TriggerValue;
        public float TriggerValue
        {
            set { _TriggerValue = value; }
            get { return _TriggerValue; }
        }

        [SerializeImmutableAs("TriggerThresholdValue")]
        float _TriggerThresholdValue;
        public float TriggerThresholdValue
        {
            set { _TriggerThresholdValue = value; }
            get { return _TriggerThresholdValue; }
        }


        [SerializeImmutableAs("TriggerQuantity")]
        QuantityInfo _TriggerQuantity = QuantityInfo.Empty;
        public QuantityInfo TriggerQuantity
        {
            get { return _TriggerQuantity; }
            set { _TriggerQuantity = value; }
        }

        /// <summary>
        /// The serialization attribute gives the enum default as "None", and the sample position
        /// below uses "0".
        /// </summary>
        [SerializeImmutableAs("TriggerSource"), OptionalFieldByDefaultValue("None")]
        TriggerSource _TriggerSource;
        public TriggerSource TriggerSource
        {
            get
            {
                return _TriggerSource;
            }
            set
            {
                _TriggerSource = value;
            }
        }

        [SerializeImmutableAs("TriggerSamplePosition"), OptionalFieldByDefaultValue("0")]
        int _TriggerSamplePosition;
        public int TriggerSamplePosition
        {
            get
            {
                return _TriggerSamplePosition;
            }
            set
            {
                _TriggerSamplePosition = value;
            }
        }

        /// <summary>
        /// Equality requires the exact runtime type, so a derived instance never equals a base one
        /// through this branch. The pair lists must match in count and in order, so the same pairs
        /// added in a different order compare unequal. When obj is null or of another type, the
        /// result comes from the base class.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj))
                return true;

            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQCustomProperties right = obj as PQCustomProperties;
                if (right != null)
                {
                    if (this.Properties != null)
                    {
                        // The count check comes before indexing, so right.Properties[idx] cannot
                        // run past the end of a shorter list.
                        if (this.Properties.Count != right.Properties.Count)
                        {
                            return false;
                        }
                        int len = this.Properties.Count;
                        for (int idx = 0; idx < len; idx++)
                        {
                            if (this.Properties[idx] != right.Properties[idx])
                            {
                                return false;
                            }
                        }
                    }

                    if (this.TriggerValue != right.TriggerValue)
                    {
                        return false;
                    }

                    if (this.TriggerThresholdValue != right.TriggerThresholdValue)
                    {
                        return false;
                    }
                    if (this.TriggerQuantity != right.TriggerQuantity)
                    {
                        return false;
                    }
                    if (this.TriggerSource != right.TriggerSource)
                    {
                        return false;
                    }
                    if (this.TriggerSamplePosition != right.TriggerSamplePosition)
                    {
                        return false;
                    }
                    return true;
                }
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Assigning through the property setters in any order gives the same result, since the
        /// setters only store values. The loop goes straight to nvc because the new instance
        /// exposes no other way to fill its list.
        /// </summary>
        public PQCustomProperties GetUniqueDeepCopy()
        {
            PQCustomProperties result = new PQCustomProperties();
            if (this.nvc != null)
            {
                foreach (NameStringPair nv in this.nvc)
                {
                    result.nvc.Add(nv);
                }
            }
            result.TriggerThresholdValue = this.TriggerThresholdValue;
            result.TriggerValue = this.TriggerValue;
            result.TriggerQuantity = this.TriggerQuantity;
            result.TriggerSource = this.TriggerSource;
            result.TriggerSamplePosition = this.TriggerSamplePosition;
            return result;
        }

        /// <summary>
        /// Unlike Equals, this has no reference-equality shortcut and no base fallback. Null or a
        /// different runtime type gives false. The trigger fields are compared before the list, so
        /// a scalar mismatch returns without scanning the pairs.
        /// </summary>
        public bool IsDeepCopyOf(PQCustomProperties obj)
        {
            if (obj != null && obj.GetType().Equals(this.GetType()))
            {
                PQCustomProperties right = obj as PQCustomProperties;
                if (right != null)
                {
                    if (this.TriggerThresholdValue != right.TriggerThresholdValue)
                    {
                        return false;
                    }

                    if (this.TriggerValue != right.TriggerValue)
                    {
                        return false;
                    }

                    if (this.TriggerQuantity != right.TriggerQuantity)
                    {
                        return false;
                    }
                    if (this.TriggerSource != right.TriggerSource)
                    {
                        return false;
                    }
                    if (this.TriggerSamplePosition != right.TriggerSamplePosition)
                    {
                        return false;
                    }
                    if (this.Properties != null)
                    {
                        if (this.Properties.Count != right.Properties.Count)
                        {
                            return false;
                        }
                        int len = this.Properties.Count;
                        for (int idx = 0; idx < len; idx++)
                        {
                            if (this.Properties[idx] != right.Properties[idx])
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        #region IUniqueDeepCopy Methods
            /// <summary>
            /// Lets generic IUniqueDeepCopy callers get the typed copy, returned as object.
            /// </summary>
            object IUniqueDeepCopy.GetUniqueDeepCopy()
            {
                return this.GetUniqueDeepCopy();
            }

            /// <summary>
            /// The as cast turns any argument that is not a PQCustomProperties into null, which the
            /// typed overload rejects with false.
            /// </summary>
            bool IUniqueDeepCopy.IsDeepCopyOf(object other)
            {
                return this.IsDeepCopyOf(other as PQCustomProperties);
            }
        #endregion


        #region ITypeInfo Members

        /// <summary>
        /// XmlIgnore keeps this constant type tag out of the serialized form. It is fixed per
        /// class, so it needs no stored state.
        /// </summary>
        [XmlIgnore]
        public PQType PQType
        {
            get { return PQType.PQCustomProperties; }
        }

        #endregion
    }
}
