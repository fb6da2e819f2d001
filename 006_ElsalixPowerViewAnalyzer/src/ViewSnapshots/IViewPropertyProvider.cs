using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer.ViewSnapshots
{
    /// <summary>
    /// Gives one named property of one named view in the active snapshot.
    /// </summary>
    public interface IViewPropertyProvider<T> where T : ViewProperty, new()
    {
        string PropertyName { get; }

        string ViewName { get; }

        T Property { get; }
    }
}
