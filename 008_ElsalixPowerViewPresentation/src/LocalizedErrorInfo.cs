using System;
using System.Text;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Defines object that provides localized strings for diagnostic error info. This is usefull for displaing
    /// error info to user when actions like save or open project could not be performed.
    /// </summary>
    public class LocalizedErrorInfo
    {
        private readonly string _description;
        private readonly string _troubleshooting;
        private readonly string _additionalInfo;

        /// <summary>
        /// Description of error. If the value is null, the property description will not be available
        /// </summary>
        public string Description { get { return _description; } }


        /// <summary>
        /// Recommanded troubleshooting of error. If the value is null, the property troubleshooting will not be available
        /// </summary>
        public string Troubleshooting { get { return _troubleshooting; } }

        /// <summary>
        /// Additional info about error. Depending on contents of AdditionalInfo, its contents can be formatted.
        /// If the value is null, the property additional info will not be available.
        /// </summary>
        public string AdditionalInfo { get { return _additionalInfo; } }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="description">Description</param>
        /// <param name="troubleshooting">Troubleshooting</param>
        /// <param name="additionalInfo">Additional info</param>
        public LocalizedErrorInfo(string description, string troubleshooting, string additionalInfo)
        {
            _description = description;
            _troubleshooting = troubleshooting;
            _additionalInfo = additionalInfo;
        }

        /// <summary>
        /// Initializes a new instance of the LocalizedErrorInfo class using the contents of a communication exception.
        /// </summary>
        /// <param name="ex">Source exception</param>
        /// <returns>New object</returns>
        public static LocalizedErrorInfo FromCommunicationException(Exception ex)
        {
            // Construction from a communication exception is delegated entirely to Localization,
            // which decides the three texts.
            return Localization.GetCommErrorInfo(ex);
        }

        /// <summary>
        /// Converts the value of the current object to its equivalent String representation
        /// by concatenating its properties delimited by a new line.
        /// </summary>
        /// <returns>A String representation of current object</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // Null parts are skipped entirely, so an instance with all three null yields an empty
            // string rather than blank lines.
            if (_description != null)
            {
                builder.Append(_description);
                builder.Append("\n");
            }
            if (_troubleshooting != null)
            {
                builder.Append(_troubleshooting);
                builder.Append("\n");
            }
            // Additional info comes last and gets no trailing newline, so the result never ends
            // with a line break when it is present.
            if (_additionalInfo != null)
            {
                // The localized label is prefixed only here; description and troubleshooting are
                // written bare.
                builder.Append(Localization.AdditionalInfo);
                builder.Append(": ");
                builder.Append(_additionalInfo);
            }

            return builder.ToString();
        }
    }
}
