/*
 * Holds the number of the axis that a chart series belongs to, which can be set at construction or
 * later, and shows it in ToString as "ChartSeries: Axis=n".
 */
using System.Runtime;

namespace Elsalix.PowerView.Analyzer
{
    class ChartSeries
    {
        private int axisNo;

        
        public int AxisNo
        {
            get { return axisNo; }
            set { axisNo = value; }
        }
        

        public ChartSeries(int axisNo)
        {
            this.axisNo = axisNo;
        }

        public override string ToString()
        {
            return "ChartSeries: Axis=" + axisNo;
        }
	 
    }

   



}
