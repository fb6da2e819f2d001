using System.Collections.Generic;

namespace Elsalix.PowerView.Common.Rss
{
    /// <summary>
    /// A downloaded news feed: the channel and its items. Kept in the settings file, so it stays
    /// plain enough for the XML serializer.
    /// </summary>
    public class RssChannel
    {
        /// <summary>
        /// A new channel with no items each time, so that filling one never fills another.
        /// </summary>
        public static RssChannel Empty
        {
            get { return new RssChannel(); }
        }

        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }

        private List<RssItem> _rssItems = new List<RssItem>();
        public List<RssItem> RssItems
        {
            get { return _rssItems; }
            set { _rssItems = value ?? new List<RssItem>(); }
        }
    }
}
