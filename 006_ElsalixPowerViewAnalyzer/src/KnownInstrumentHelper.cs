namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView;
    using Elsalix.PowerView.PQ;
    using Elsalix.PowerView.Presentation;
    using Elsalix.PowerView.RemoteConnection;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Maps PQ instrument records onto KnownInstrument entries.
    /// </summary>
    class KnownInstrumentHelper
    {
        /// <summary>
        /// Creates a <see cref="KnownInstrument"/> instance that represents the information contained
        /// in the provided <paramref name="source"/> instance.
        /// </summary>
        /// <param name="source">Source PQ instrument</param>
        /// <returns>
        /// Instance of the <see cref="KnownInstrument"/> class that represents the information contained
        /// in the provided <paramref name="source"/> instance.
        /// </returns>
        public static KnownInstrument SingleFrom(PQInstrument source)
        {
            // The two string fields are passed as empty and the second date as DateTime.MinValue,
            // so only serial number, last connection, model version and user data come from the
            // source. A null source throws NullReferenceException.
            return new KnownInstrument(source.SerialNumber, "", "", source.LastConnected, DateTime.MinValue, Localization.GetInstrumentModelVersion(source), source.UserData);
        }

        /// <summary>
        /// Creates a sequence of <see cref="KnownInstrument"/> instances from the provided 
        /// collection of <see cref="PQInstrument"/> instances.
        /// </summary>
        /// <param name="pqInstruments">Collection of source PQ instruments</param>
        /// <returns>
        /// Sequence of instances of the <see cref="KnownInstrument"/> class that 
        /// represent the information contained in the provided 
        /// <paramref name="pqInstruments"/> collection.
        /// </returns>
        public static IEnumerable<KnownInstrument> From(IEnumerable<PQInstrument> pqInstruments)
        {
            // Deferred LINQ query: SingleFrom runs each time the result is enumerated, and changes
            // to the source collection before enumeration are reflected.
            return
                from i in pqInstruments
                select SingleFrom(i);
        }

        /// <summary>
        /// Creates a sequence of <see cref="KnownInstrument"/> instances from the provided 
        /// <see cref="PQInstrument"/> instance.
        /// </summary>
        /// <param name="pqInstrument">Source PQ instrument</param>
        /// <returns>
        /// Sequence with a single instance of the <see cref="KnownInstrument"/> class that 
        /// represents the information contained in the provided 
        /// <paramref name="pqInstrument"/> instance.
        /// </returns>
        public static IEnumerable<KnownInstrument> From(PQInstrument pqInstrument)
        {
            // Wraps one conversion so single instruments can go through the same sequence-based
            // APIs.
            return EnumerableHelper.FromSingleItem<KnownInstrument>(SingleFrom(pqInstrument));
        }
    }
}
