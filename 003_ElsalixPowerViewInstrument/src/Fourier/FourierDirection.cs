namespace Elsalix.PowerView.Common.Fourier
{
    /// <summary>
    /// Forward transforms with exp(+i...), backward with exp(-i...): BaseHarmonics reads the
    /// fundamental of a forward transform as the phasor (-Re, Im), which holds only under this sign.
    /// </summary>
    public enum FourierDirection
    {
        Forward = 1,
        Backward = -1
    }
}
