namespace Elsalix.PowerView.Common.Rss
{
    /// <summary>
    /// One news entry of a feed.
    /// </summary>
    public class RssItem
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Description { get; set; }
    }
}
