using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Options that tell how far each of their changes reaches.
    /// </summary>
    public interface ISupportDataChanged
    {
        event EventHandler<DataChangedEventArgs> DataChanged;
    }
}
