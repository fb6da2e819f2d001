namespace Elsalix.PowerView.PQ
{
    using System;

    /// <summary>
    /// Exception that is set when we try to merge PQ records with various measurement settigns
    /// </summary>
    public class PQMergeMeasurementSettingsNotEqualException : InvalidOperationException
    {
        public PQMergeMeasurementSettingsNotEqualException()
        {
        }
    }
}
