/*
 * Exposes one PQClampData object as read-only properties, each tagged with the same localized
 * category so they show together. No value is cached: every getter reads the wrapped object when
 * it is accessed. IsValidData lets callers check that data is present before reading, because
 * every getter dereferences the wrapped object.
 */
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    public abstract class GlobalizedProperties : GlobalizedObject
    {
        /// <summary>
        /// Lets callers check for usable data before reading any property of a derived class.
        /// </summary>
        public abstract bool IsValidData();
    }

    public class ClampDataProperties : GlobalizedProperties
    {
        private readonly PQClampData _clampData;

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public string ClampType
        {
            get { return _clampData.ClampType.ToString(); }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public double BasePrimary
        {
            get { return _clampData.BasePrimary; }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public double Secondary
        {
            get { return _clampData.Secondary; }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public double PrimaryMultiplier
        {
            get { return _clampData.PrimaryMultiplier; }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public double SensitivityRangeInPercent
        {
            get { return _clampData.SensitivityRangeInPercent; }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public double ClampRatio
        {
            get { return _clampData.ClampRatio; }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public int PhaseNumber
        {
            get { return _clampData.PhaseNumber; }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public string NativeClampCode
        {
            get { return _clampData.NativeConstants.ClampCode.ToString(); }
        }

        [GlobalizedCategory("MeasurementSettingsClampData")]
        public string Description
        {
            // Built by Localization from the whole clamp data object rather than from one field.
            get { return Localization.GetClampData(_clampData); }
            set { } //to enable wrapping in textbox
        }

        public ClampDataProperties(PQClampData clampData)
        {
            _clampData = clampData;
        }

        public override bool IsValidData()
        {
            // Only a null wrapped object counts as invalid. The constructor stores null without a
            // check, and any getter would then throw NullReferenceException.
            return _clampData != null;
        }
    }
}
