/*
 * Declares the contracts that power-quality measurement, record and quantity objects implement.
 * Quantity description is layered: IQuantityInfoSimple carries only a QuantityType, IQuantityInfo
 * adds category, qualifier, sign, phase and harmonic number, and ISupportQuantityInfo and
 * ISupportQuantityUnit expose the concrete QuantityInfo and UnitInfo objects. Measurement
 * contracts build on IPQMeasurementInfo, which adds the IntervalType, and differ in how they hand
 * out samples: IMeasurementInfo as an IList<float>, IPQMeasurement as a float array. Other
 * interfaces cover record definitions, deep copies, unit-prefix rescaling and PQType tagging.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.PQ
{
    public interface IMeasurementInfo : IPQMeasurementInfo, ISupportQuantityUnit, ISupportQuantityInfo
    {
        IList<float> Data { get; }
    }

    public interface IPQAnalysisResults
    {
        SmartQUList<PQCriteriaResult> Results { get; }
        bool Passed { get; }
    }

    public interface IPQInrushInfo
    {
        DateTime InrushTriggerTime { get; }
    }

    public interface IPQMeasurement : IPQMeasurementInfo, ISupportQuantityUnit, ISupportQuantityInfo
    {
        float[] AsArray { get; }
    }

    public interface IPQMeasurementInfo : ISupportQuantityUnit, ISupportQuantityInfo
    {
        IntervalType IntervalType { get; }
    }

    public interface IPQRecord
    {
        PQDataSingleRecord ParentPQDataSingleRecord { get; }
        SmartPQMList GetMeasurements();
    }

    public interface IPQRecordDefinition
    {
        bool IsSameDefinitionAs(object otherDefinition);
        bool IsUndefinedYet { get; }
        bool IsUnknown { get; }
    }

    public interface IPQSimpleProperties
    {
        string ID { get; set; }
        string Name { get; set; }
    }

    public interface IPropertyDescriptionNode
    {
        IEnumerable<IPropertyDescriptionNode> Nodes { get; }
        string Description { get; }
    }

    public interface IQuantityInfo : IQuantityInfoSimple
    {
        QuantityCategory QuantityCategory { get; }
        Qualifier Qualifier { get; }
        QuantitySign QuantitySign { get; }
        PhaseType PhaseType { get; }
        int PhaseNumber { get; }
        int HarmonicNumber { get; }
        bool IsSingleHarmonic { get; }
    }

    public interface IQuantityInfoSimple
    {
        QuantityType QuantityType { get; }
    }

    /// <summary>
    /// QuantityType is declared here and in IQuantityInfoSimple too, so a class implementing both
    /// satisfies them with one property.
    /// </summary>
    public interface IQuantityUnitInfo
    {
        QuantityType QuantityType { get; }
        Unit Unit { get; }
        UnitPrefix UnitPrefix { get; }
    }

    public interface ISupportIntervalTypeFilter
    {
        /// <summary>
        /// The argument's low 16 bits are combinable flags, for example RmsMin | RmsAvg = 0x0005,
        /// while IntervalType values above them are whole codes.
        /// </summary>
        void SetIntervalFilter(IntervalType intervalsToFilter);
    }

    public interface ISupportQuantityInfo
    {
        QuantityInfo QuantityInfo { get; }
    }

    internal interface ISupportQuantityInfoSimple
    {
        IQuantityInfoSimple QuantityInfoSimple { get; }
    }

    public interface ISupportQuantityUnit : ISupportQuantityInfo
    {
        UnitInfo UnitInfo { get; }
    }

    public interface ISupportQuantityUnitValue : ISupportQuantityUnit, ISupportQuantityInfo
    {
        double Value { get; }
    }

    public interface ISupportUnitInfo
    {
        /// <summary>
        /// Unlike the get-only UnitInfo of ISupportQuantityUnit, this one can be set; a single
        /// get/set property can serve both interfaces.
        /// </summary>
        UnitInfo UnitInfo { get; set; }
    }

    public interface ISupportUnitPrefixScaling : ISupportQuantityUnit, ISupportQuantityInfo
    {
        void Rescale(double scaleFactor);
        double MaxAbsoluteValue { get; }
        void ChangePrefix(UnitPrefix unitPrefix);
    }

    public interface ITypeInfo
    {
        PQType PQType { get; }
    }

    public interface IUniqueDeepCopy
    {
        object GetUniqueDeepCopy();
        bool IsDeepCopyOf(object other);
    }

    public interface IUnitInfoSimple
    {
        Unit Unit { get; set; }
        UnitPrefix UnitPrefix { get; set; }
    }
}
