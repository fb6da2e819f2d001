namespace Elsalix.PowerView.Presentation {
    /// <summary>
    /// Represents options used in one of PowerView's presentation libraries
    /// </summary>
    static public class PresentationOptions {
        /// <summary>
        /// Reference to the ProcessingOptions object that contains various options regarding the data loading process.
        /// </summary>
        static public ProcessingOptions ProcessingOptions {
            get {
                return _processingOptions;
            }
            // Static state shared by every caller; a null assignment is stored as is and replaces
            // the default options.
            set {
                _processingOptions = value;
            }
        }
        /// <summary>
        /// Determines whether explicit data calculation is required on measurement data might have been modified in PropertiesForm
        /// </summary>
        static public bool AllowDirectDataModificationInPropertiesForm {
            get { return _allowDirectDataModificationInPropertiesForm; }
            set { _allowDirectDataModificationInPropertiesForm = value; }
        }
        /// <summary>
        /// Process-wide switch read by the display layer when labelling line RMS values.
        /// </summary>
        static public bool DisplayRmsLineValuesWithPhaseNumber {
            get { return _displayRmsLineValuesWithPhaseNumber; }
            set { _displayRmsLineValuesWithPhaseNumber = value; }
        }

        #region Private fields
        /// <summary>
        /// Reference to the ProcessingOptions object that contains various options regarding the data loading process.
        /// </summary>
        static private ProcessingOptions _processingOptions = ProcessingOptions.Default;
        /// <summary>
        /// Defaults to true, so data edited in PropertiesForm may be changed directly unless a
        /// caller turns this off.
        /// </summary>
        static private bool _allowDirectDataModificationInPropertiesForm = true;
        /// <summary>
        /// Defaults to false, so line RMS values are shown without phase numbers until enabled.
        /// </summary>
        static private bool _displayRmsLineValuesWithPhaseNumber = false;
        #endregion
    }
}
