/*
 * Collects the series configurations and field mappings a chart is built from and turns them into
 * chart-ready objects on request. Callers fill Series and Fields through the exposed lists.
 * GetAllSeries then makes one SeriesAttributes per configuration, in list order, and has each
 * configuration copy its settings onto it for the bound chart. GetAllFields returns the field maps
 * as an array.
 */
using System.Collections.Generic;
using ChartFX.WinForms;

namespace Elsalix.PowerView.Analyzer
{
    class ChartDataSetup
    {
        readonly Chart _chart;
        readonly List<SeriesConfiguration> _seriesConfiguration = new List<SeriesConfiguration>();
        readonly List<FieldMap> _fieldConfiguration = new List<FieldMap>();

        public ChartDataSetup(Chart chart) {
            _chart = chart;
        }

        [System.ComponentModel.Description("Indicates the list of SeriesConfiguration objects.")]
        public List<SeriesConfiguration> Series { [System.Diagnostics.DebuggerStepThrough] get { return (_seriesConfiguration); } }

        [System.ComponentModel.Description("Indicates the list of FieldMap objects.")]
        public List<FieldMap> Fields { [System.Diagnostics.DebuggerStepThrough] get { return (_fieldConfiguration); } }

        internal SeriesAttributes[] GetAllSeries(bool splitToPanes)
        {
            List<SeriesAttributes> list = new List<SeriesAttributes>();
            foreach (var cfg in _seriesConfiguration)
            {
                // A new SeriesAttributes is made for each configuration on every call, so two
                // calls never hand out the same attribute objects.
                SeriesAttributes sa = new SeriesAttributes();
                // splitToPanes is passed unchanged to each configuration, which decides what it
                // means for its own series.
                cfg.CopyToChartSeries(_chart, sa, splitToPanes);
                list.Add(sa);
            }

            return list.ToArray();
        }

        internal FieldMap[] GetAllFields()
        {
            return _fieldConfiguration.ToArray();
        }
    }
}
