namespace Elsalix.PowerView.PQ
{
    /// <summary>
    /// A level at which an event of a quantity is detected, with a text that describes it.
    /// </summary>
    public interface IEventThreshold
    {
        string Description { get; }
        QuantityType QuantityType { get; }
        EventType EventType { get; }
        double Threshold { get; }
    }
}
