namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    public enum ResultType
    {
        /// <summary>
        /// The reply matches the protocol's layout.
        /// </summary>
        Success,

        /// <summary>
        /// The reply is still too short to tell; wait for more of it.
        /// </summary>
        NotEnoughData,

        /// <summary>
        /// The instrument answered with its error layout and an error code.
        /// </summary>
        SpecificError,

        /// <summary>
        /// The reply matches neither the normal nor the error layout.
        /// </summary>
        FailedParsingResponse,

        /// <summary>
        /// The instrument reported that it is busy; the command can be sent again later.
        /// </summary>
        InstrumentBusy
    }
}
