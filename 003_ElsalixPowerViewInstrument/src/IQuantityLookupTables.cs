using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// A model's tables that map a recorded channel bit position to its quantity and phase type.
    /// </summary>
    internal interface IQuantityLookupTables
    {
        QuantityType[] Totals { get; }

        QuantityType[] PhaseQuantity { get; }

        PhaseType[] PhaseType { get; }
    }
}
