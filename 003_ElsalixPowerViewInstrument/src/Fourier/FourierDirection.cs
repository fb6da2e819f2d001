namespace Elsalix.PowerView.Common.Fourier
{
    /// <summary>
    /// Forward transforms with exp(-i...), backward with exp(+i...).
    /// </summary>
    public enum FourierDirection
    {
        Forward = 1,
        Backward = -1
    }
}
