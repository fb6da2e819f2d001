/*
 * Abstract base for a channel definition: it holds the channel's QuantityInfo, UnitInfo and
 * ConversionConstants, and leaves to subclasses how units, interval types and measurement
 * positions are worked out from record data. SetDefaultUnit ties the two together by asking the
 * subclass for the unit of the record's main type and storing it as the channel's UnitInfo. Clone
 * copies the object member by member.
 */
using System;
using Elsalix.PowerView.PQ;
namespace Elsalix.PowerView.PQ
{
    public abstract class PQChannelDefinition : ISupportQuantityUnit, ISupportQuantityInfo
    {
        #region Data Members

        protected ConversionConstants conversionConstants;

        protected QuantityInfo quantityInfoField;

        protected UnitInfo unitInfoField;

        #endregion

        /// <summary>
        /// Single-argument overload; SetDefaultUnit calls it with the record's main type to pick
        /// the default unit.
        /// </summary>
        public abstract Unit GetUnit(RecordMainType recordMainType);

        //  This method returns the unit for the given record type and interval type.
        // If the default unit needs to be changed, 
        // override this method and add the necessary code
        public abstract Unit GetUnit(RecordMainType recordMainType, IntervalType intervalType);

        //  This method returns the IntervalType for the given measurement number.
        public abstract IntervalType GetIntervalType(IntermediateData intermediateData, int measurementNumber);

        public abstract int GetMeasurementIndex(IntervalType intervalType);

        public abstract int GetMeasurementsPerChannel(IntermediateData pqIntermediateData);

        #region Properties

        public ConversionConstants ConversionConstants
        {
            get { return conversionConstants; }
            set { conversionConstants = value; }
        }

        public override string ToString()
        {
            // This branch is reached only if a caller set QuantityInfo to null, since the
            // constructor starts it at QuantityInfo.Empty.
            if (this.quantityInfoField != null)
            {
                return this.quantityInfoField.ToString();
            }
            else
            {
                return "quantity info is null";
            }
        }

        #region ISupportQuantityInfo Members

        public QuantityInfo QuantityInfo
        {
            get
            {
                return quantityInfoField;
            }
            set
            {
                quantityInfoField = value;
            }
        }

        #endregion

        #region ISupportQuantityUnit Members

        public UnitInfo UnitInfo
        {
            get
            {
                return unitInfoField;
            }
            set
            {
                unitInfoField = value;
            }
        }

        #endregion

        public void SetDefaultUnit(IntermediateData intermediateData)
        {
            // Replaces any UnitInfo set earlier; the subclass's GetUnit decides the unit and no
            // prefix is given here.
            unitInfoField = new UnitInfo(this.GetUnit(intermediateData.Properties.MainType));
        }
        #endregion Properties

        #region Construction

        /// <summary>
        /// Fields start at Empty values and a fresh ConversionConstants, so they hold a value
        /// before a subclass assigns its own.
        /// </summary>
        protected PQChannelDefinition()
        {
            this.quantityInfoField = QuantityInfo.Empty;
            this.unitInfoField = UnitInfo.Empty;
            this.conversionConstants = new ConversionConstants();            
        }

        #endregion
        
        #region ICloneable Members

        public virtual object Clone()
        {
            // MemberwiseClone is shallow: reference-type fields such as QuantityInfo stay shared,
            // so a change made through a clone's reference is seen by the original.
            return MemberwiseClone();
        }

        #endregion
    }
}
