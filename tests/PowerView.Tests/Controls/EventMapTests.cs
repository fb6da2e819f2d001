/*
 * Checks how events are laid out for a chart. A nested event is drawn whole and splits the outer
 * one into pieces. A later overlapping event cuts the earlier one short at its start. An event
 * starting inside a nested one is drawn from that one's end. MapToActual leads from a drawn piece
 * back to its event, and events of phases outside 0 to 3 are not mapped.
 */
using System;
using System.Collections.Generic;
using Elsalix.PowerView.Controls;
using Xunit;

namespace PowerView.Tests.Controls
{
    public class EventMapTests
    {
        private static readonly DateTime T0 = new DateTime(2020, 1, 1);

        /// <summary>
        /// Builds an event whose times are offsets in seconds from a fixed start, with an empty
        /// second text and phase 1 unless given.
        /// </summary>
        private static EventInfo Event(string name, int fromSeconds, int toSeconds, int level, int phase = 1)
        {
            return new EventInfo(name, "", level, T0.AddSeconds(fromSeconds), T0.AddSeconds(toSeconds), phase);
        }

        [Fact]
        public void NestedEventIsDrawnWholeAndSplitsTheOuterOne()
        {
            EventInfo outer = Event("dip", 0, 10, 0);
            EventInfo inner = Event("interruption", 3, 5, -1);
            EventInfo later = Event("swell", 12, 15, 1);
            EventInfo otherPhase = Event("dip L5", 0, 10, 0, 5);

            // The list is out of time order, and the map still gives the expected layout.
            EventMap map = EventMap.CreateFrom(new List<IEventInfo> { later, inner, outer, otherPhase });

            List<IEventInfo> pieces = map.MapToChart(outer);
            Assert.Equal(2, pieces.Count);
            Assert.Equal(T0, pieces[0].Start);
            Assert.Equal(T0.AddSeconds(3), pieces[0].Stop);
            Assert.Equal(T0.AddSeconds(5), pieces[1].Start);
            Assert.Equal(T0.AddSeconds(10), pieces[1].Stop);
            // A piece maps back to the original event, not to itself.
            Assert.Same(outer, map.MapToActual(pieces[1]));
            Assert.Same(inner, map.MapToChart(inner)[0]);
            Assert.Same(later, map.MapToActual(later));
            // Four chart events: two dip pieces, the interruption and the swell; the phase-5 event
            // adds none.
            Assert.Equal(4, new List<IEventInfo>(map.GetChartEvents()).Count);
            // Only phases 0 to 3 are mapped.
            Assert.Empty(map.MapToChart(otherPhase));
            Assert.Same(EventInfo.Empty, map.MapToActual(otherPhase));
        }

        [Fact]
        public void OverlappingEventEndsThePreviousOneAtItsStart()
        {
            EventInfo first = Event("dip", 0, 10, 0);
            EventInfo second = Event("swell", 6, 20, 1);

            EventMap map = EventMap.CreateFrom(new List<IEventInfo> { first, second });

            List<IEventInfo> pieces = map.MapToChart(first);
            Assert.Single(pieces);
            // The dip from 0 to 10 s is cut where the swell starts, at 6 s; the swell stays whole.
            Assert.Equal(T0.AddSeconds(6), pieces[0].Stop);
            Assert.Same(second, map.MapToChart(second)[0]);
        }

        [Fact]
        public void EventStartingInsideANestedOneIsDrawnFromItsEnd()
        {
            EventInfo outer = Event("dip", 0, 10, 0);
            EventInfo first = Event("interruption", 2, 5, -1);
            EventInfo second = Event("swell", 4, 7, 1);

            EventMap map = EventMap.CreateFrom(new List<IEventInfo> { outer, first, second });

            Assert.All(map.GetChartEvents(), e => Assert.True(e.Stop >= e.Start));
            List<IEventInfo> pieces = map.MapToChart(second);
            Assert.Single(pieces);
            // The swell starts at 4 s, inside the interruption that ends at 5 s, so it is drawn
            // from 5 s to 7 s.
            Assert.Equal(T0.AddSeconds(5), pieces[0].Start);
            Assert.Equal(T0.AddSeconds(7), pieces[0].Stop);
            Assert.Same(second, map.MapToActual(pieces[0]));
        }
    }
}
