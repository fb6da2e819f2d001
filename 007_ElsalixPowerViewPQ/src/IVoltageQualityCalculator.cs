/*
 * Exposes criteria and interval providers and a method returning analysis results.
 */
namespace Elsalix.PowerView.PQ
{

    public interface IVoltageQualityCalculator
    {
        IPQCriteriaProvider CriteriaProvider {get;}
        IIntervalsProvider IntervalsProvider {get;}
        IPQAnalysisResults CalculateResults();
    }
}
