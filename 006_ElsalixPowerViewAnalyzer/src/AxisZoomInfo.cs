/*
 * Stores and reapplies the visible range of chart axes. AxisZoomInfo identifies one axis by
 * quantity and unit. SaveZoom captures the axis's scroll view, and RestoreZoom puts it back. Both
 * can work with offsets from the axis minimum, so a time window survives a shift in the data.
 * AxisZoomList finds the saved entry for a quantity. FullZoomInfo bundles the X-axis entry with
 * the Y-axis list as a snapshot view property that can be copied and described.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using Elsalix.PowerView.Common;
using System.Xml.Serialization;
using ChartFX.WinForms;
namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// This is a central class for axis zoom management
    /// </summary>
    public class AxisZoomInfo : ISupportQuantityUnit, ISupportQuantityInfo
    {
        #region [ Properties ]
        /// <summary>
        /// Lower bound of the saved view. It holds an offset from the axis minimum when saved with
        /// relative on a formatted axis, and it only matters while ZoomActive is true.
        /// </summary>
        private double _axisMinimum;
        [XmlAttribute]
        public double AxisMinimum
        {
            get
            {
                return _axisMinimum;
            }
            set
            {
                _axisMinimum = value;
            }
        }

        private double _axisMaximum;
        [XmlAttribute]
        public double AxisMaximum
        {
            get
            {
                return _axisMaximum;
            }
            set
            {
                _axisMaximum = value;
            }
        }

        /// <summary>
        /// True only when the last SaveZoom saw a view different from the full axis range; when it
        /// is false, RestoreZoom turns the axis zoom off.
        /// </summary>
        private bool _zoomActive;
        [XmlAttribute]
        public bool ZoomActive
        {
            get
            {
                return _zoomActive;
            }
            set
            {
                _zoomActive = value;
            }
        }

        #endregion

        #region [ Fields ]
        private QuantityInfo _quantityInfo;
        public QuantityInfo QuantityInfo
        {
            get { return _quantityInfo; }
            set { _quantityInfo = value; }
        }

        private UnitInfo _unitInfo;
        public UnitInfo UnitInfo
        {
            get { return _unitInfo; }
            set { _unitInfo = value; }
        }
        #endregion

        protected AxisZoomInfo()
        {
        }

        public AxisZoomInfo(QuantityInfo quantityInfo, UnitInfo unitInfo)
        {
            _quantityInfo = quantityInfo;
            _unitInfo = unitInfo;
        }

        public AxisZoomInfo(ISupportQuantityUnit quantityUnitInfo)
        {
            _quantityInfo = quantityUnitInfo.QuantityInfo;
            _unitInfo = quantityUnitInfo.UnitInfo;
        }

        public AxisZoomInfo(ISupportQuantityUnit quInfo, Axis chartAxis, double min, double max, bool relative) : this(quInfo)
        {
            SaveZoom(chartAxis, min, max, relative);
        }

        public bool IsSameInfoAs(ISupportQuantityUnit quantityInfo)
        {
            // Matches when the units are equal and the quantity types agree without qualifier and
            // sign. This is the same rule that groups channels on one Y axis, so a saved zoom is
            // found again for a merged axis.
            return AxisChannelGroupingManager.AxisShouldBeMerged(this, quantityInfo);
        }

        public void SaveZoom(Axis chartAxis)
        {
            SaveZoom(chartAxis, false);
        }

        public void SaveZoom(Axis chartAxis, bool relative)
        {
            double min = 0, max = 0;
            // Reads the currently visible range of the chart axis as the view to save.
            chartAxis.GetScrollView(out min, out max);
            SaveZoom(chartAxis, min, max, relative);
        }

        public void SaveZoom(Axis chartAxis, double min, double max, bool relative)
        {
            // A view equal to the full axis range means no zoom. In that case the old bounds stay
            // in the fields but are ignored because the flag is cleared.
            if (min != chartAxis.Min || max != chartAxis.Max)
            {
                _zoomActive = true;
                _axisMinimum = min;
                _axisMaximum = max;

                //-> this is important only for DateTime-based axis, as it is numeric00-based
                if (relative && chartAxis.DataFormat.Format != AxisFormat.None)
                {
                    // Example: axis Min 100, Max 200, view 120 to 150 saved relative gives stored
                    // bounds 20 and 50.
                    _axisMinimum -= chartAxis.Min;
                    _axisMaximum -= chartAxis.Min;
                }
            }
            else
            {
                _zoomActive = false;
            }
        }

        public void RestoreZoom(Axis chartAxis)
        {
            RestoreZoom(chartAxis, false);
        }

        public void RestoreZoom(Axis chartAxis, bool relative)
        {
            if (_zoomActive)
            {
                // Works on local copies so clamping below leaves the stored bounds unchanged.
                double viewMin = _axisMinimum, viewMax = _axisMaximum;

                ChartPanel.LogCurrentCondition(this, chartAxis);
                Log.WriteLine(this, "Relative:   min= ", viewMin.ToString("0000.00"), "max= ", viewMax.ToString("0000.00"));

                //-> this is important only for DateTime-based axis, as it is numeric00-based
                if (chartAxis.DataFormat.Format != AxisFormat.None)
                {
                    if (relative)
                    {
                        // Continuing the example, if the axis now starts at 300, the stored 20 and
                        // 50 become 320 and 350.
                        viewMin += chartAxis.Min;
                        viewMax += chartAxis.Min;
                        Log.WriteLine(this, "Translated: min= ", viewMin.ToString("0000.00"), "max= ", viewMax.ToString("0000.00"));
                    }

                    // Clamping keeps the view inside the current axis range; with Max 340 the view
                    // becomes 320 to 340.
                    if (viewMin < chartAxis.Min)
                    {
                        viewMin = chartAxis.Min;
                    }

                    if (viewMax > chartAxis.Max)
                    {
                        viewMax = chartAxis.Max;
                    }

                    // If the saved window lies wholly outside the current data, clamping leaves an
                    // empty or inverted range, so zoom is switched off instead of applied.
                    if (viewMax <= viewMin)
                    {
                        chartAxis.ZoomOff();
                        return;
                    }
                }

                // Axes with no data format reach this call with the stored bounds untranslated and
                // unclamped.
                chartAxis.Zoom(viewMin, viewMax);
                ChartPanel.LogCurrentCondition(this, chartAxis);
            }
            else
            {
                chartAxis.ZoomOff();
            }
        }

        public override string ToString()
        {
            return "Axis " + Localization.GetSymbolPhaseUnit(QuantityInfo.QuantityType, UnitInfo.Unit, UnitInfo.UnitPrefix) +
                " - Zoom " + (_zoomActive ? "Active (min=" + _axisMinimum.ToString() + ", max=" + _axisMaximum.ToString() + ")" : "Inactive");
        }

        public AxisZoomInfo GetDeepCopy()
        {
            // MemberwiseClone copies the fields one level deep, so the copy's bounds and flag can
            // change without touching this instance.
            return (AxisZoomInfo)MemberwiseClone();
        }
    }

    public class AxisZoomList : List<AxisZoomInfo>
    {
        public AxisZoomList()
        {
        }

        public AxisZoomList(IEnumerable<AxisZoomInfo> source) : base(source)
        {
        }

        /// <summary>
        /// Returns the first entry whose quantity and unit match, or null when none does.
        /// </summary>
        public AxisZoomInfo FindZoomInfoByQuantity( ISupportQuantityUnit quantityInfo )
        {
            foreach ( var axisInfo in this )
            {
                if ( axisInfo.IsSameInfoAs(quantityInfo) )
                {
                    return axisInfo;
                }
            }
            return null;
        }
    }

    public class FullZoomInfo : ViewProperty
    {
        private AxisZoomInfo _xAxisInfo;
        public AxisZoomInfo XAxisInfo
        {
            get { return _xAxisInfo; }
            set { _xAxisInfo = value; }
        }

        private AxisZoomList _axesInfoList;
        public AxisZoomList AxesInfoList
        {
            get { return _axesInfoList; }
            set { _axesInfoList = value; }
        }

        public FullZoomInfo( AxisZoomList list, AxisZoomInfo xAxisInfo )
        {
            _axesInfoList = list;
            _xAxisInfo = xAxisInfo;
        }

        /// <summary>
        /// The default X entry has empty quantity and unit and no active zoom.
        /// </summary>
        public FullZoomInfo() : this( new AxisZoomList(), new AxisZoomInfo(QuantityInfo.Empty, UnitInfo.Empty) )
        {
        }

        /// <summary>
        /// The record arguments are not used. The copy gets a fresh list of deep copies of each
        /// axis entry plus a copy of the X entry, so editing one snapshot's zoom leaves the other
        /// alone.
        /// </summary>
        protected override ViewProperty GetCopyAndRewireInternal(PQDataSingleRecord oldRec, PQDataSingleRecord newRec)
        {
            var copy = new FullZoomInfo();

            copy.AxesInfoList = new AxisZoomList();
            foreach ( var axis in _axesInfoList )
            {
                copy.AxesInfoList.Add(axis.GetDeepCopy());
            }

            copy.XAxisInfo = _xAxisInfo.GetDeepCopy();

            return copy;
        }

        public override IPropertyDescriptionNode GetPropertyDescriptionNode()
        {
            var children = new List<IPropertyDescriptionNode>();
            // The X-axis entry is listed first, then one node per saved Y axis.
            children.Add(new PropertyDescriptionNode(_xAxisInfo.ToString()));
            foreach (var axisInfo in _axesInfoList)
            {
                children.Add(new PropertyDescriptionNode(axisInfo.ToString()));
            }

            return new PropertyDescriptionNode(Name, children);
        }
    }
}
