using Elsalix.PowerView.Presentation;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// A named part of a view that applies to some records only.
    /// </summary>
    public interface IViewComponent
    {
        string Name { get; }

        bool IsRecordSupported(IDataNodeView recordNode);
    }
}
