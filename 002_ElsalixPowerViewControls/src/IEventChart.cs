/*
 * Contract for a chart that takes events with a time range and phase count, and can scroll or zoom
 * around a time.
 */
using System;
using System.Collections.Generic;

namespace Elsalix.PowerView.Controls
{
    public interface IEventChart
    {
        void SetEvents(IEnumerable<IEventInfo> eventInfoList, DateTime start, DateTime stop, Int32 numberOfPhases);
        void ScrollTo(DateTime from, DateTime to);

        void ZoomIn(DateTime time);

        void ZoomOut(DateTime time);
    }
}
