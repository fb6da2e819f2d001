using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Elsalix.PowerView.Common.Rss
{
    /// <summary>
    /// Reads an RSS 2.0 document into an <see cref="RssChannel"/>. Markup in the descriptions is
    /// dropped, so they show as plain text.
    /// </summary>
    public class SimpleRssParser
    {
        [Flags]
        public enum Options
        {
            None = 0,
            /// <summary>
            /// An item without a link takes the first web address found in its description as its
            /// link.
            /// </summary>
            ConvertMatchToUrlToDataBind = 1
        }

        private static readonly Regex UrlRegex = new Regex(@"https?://[^\s""'<>]+", RegexOptions.IgnoreCase);
        private static readonly Regex TagRegex = new Regex("<[^>]*>");

        private readonly string _rss;
        private readonly Options _options;

        public SimpleRssParser(string rss, Options options)
        {
            _rss = rss;
            _options = options;
        }

        /// <summary>
        /// Throws when the text is not XML or holds no channel.
        /// </summary>
        public RssChannel GetRss()
        {
            XElement channelElement = XDocument.Parse(_rss).Descendants("channel").FirstOrDefault();
            if (channelElement == null)
                throw new FormatException("The RSS document holds no channel.");

            var channel = new RssChannel
            {
                Title = GetText(channelElement, "title"),
                Link = GetText(channelElement, "link"),
                Description = GetText(channelElement, "description")
            };
            foreach (XElement itemElement in channelElement.Elements("item"))
            {
                string rawDescription = (string)itemElement.Element("description") ?? string.Empty;
                var item = new RssItem
                {
                    Title = GetText(itemElement, "title"),
                    Link = ((string)itemElement.Element("link") ?? string.Empty).Trim(),
                    Description = ToPlainText(rawDescription)
                };
                if (string.IsNullOrEmpty(item.Link) && (_options & Options.ConvertMatchToUrlToDataBind) != 0)
                {
                    Match match = UrlRegex.Match(rawDescription);
                    if (match.Success)
                        item.Link = match.Value;
                }
                channel.RssItems.Add(item);
            }
            return channel;
        }

        private static string GetText(XElement parent, string name)
        {
            return ToPlainText((string)parent.Element(name) ?? string.Empty);
        }

        private static string ToPlainText(string text)
        {
            return System.Net.WebUtility.HtmlDecode(TagRegex.Replace(text, string.Empty)).Trim();
        }
    }
}
