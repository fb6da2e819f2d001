/*
 * Pairs a site or sub-site tree node with the document window that contains it, and precomputes a
 * display name for choosing a site. A parameterless placeholder instance stands for the option of
 * creating a new site instead.
 */
namespace Elsalix.PowerView.Analyzer
{
    using Elsalix.PowerView.PQ;
    using Elsalix.PowerView.Presentation;

    internal class DocumentSite : ISiteNodeInfo
    {
        private readonly string fullName;
        private readonly DocumentParent parentWindow;
        private readonly DataNode siteNode;
        private readonly PQType siteType;

        public DocumentSite(DocumentParent parentWindow, DataNode siteNode, PQType siteType)
        {
            this.parentWindow = parentWindow;
            this.siteNode = siteNode;
            this.siteType = siteType;
            // With either argument null, the name stays null while the other fields are still
            // stored.
            if ((parentWindow != null) && (siteNode != null))
            {
                string text = siteNode.Text;
                if (siteType == PQType.PQSubSite)
                {
                    text = siteNode.Parent.Text + "/" + text;
                }
                this.fullName = text + ", in file \"" + parentWindow.Text + "\"";
            }
        }

        /// <summary>
        /// The placeholder leaves the window, node and type at their defaults; only the name is
        /// set.
        /// </summary>
        protected DocumentSite()
        {
            this.fullName = "<Create a new site>";
        }

        /// <summary>
        /// Each read builds a new instance, so two reads are never the same reference.
        /// </summary>
        public static DocumentSite Empty
        {
            get
            {
                return new DocumentSite();
            }
        }

        public string FullName
        {
            get
            {
                return this.fullName;
            }
        }

        public DocumentParent ParentWindow
        {
            get
            {
                return this.parentWindow;
            }
        }

        public DataNode SiteNode
        {
            get
            {
                return this.siteNode;
            }
        }

        public PQType SiteType
        {
            get
            {
                return this.siteType;
            }
        }
    }
}
