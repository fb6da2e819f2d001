using System;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Settings that tell their listeners of each change, with how far it reaches.
    /// </summary>
    public interface ISupportDataChanged
    {
        event EventHandler<DataChangedEventArgs> DataChanged;
    }
}
