using System;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    /// <summary>
    /// Event arguments when the progress is updated. Progress is defined from 0 to 1 (0% to 100%).
    /// </summary>
    public class ProviderProgressUpdatedEventArgs : ProgressUpdatedEventArgs
    {
        private ProviderState _providerState;
        private int _recordEntryNo;

        /// <summary>
        /// With progress alone, the state is Undefined and the record entry number is 0.
        /// </summary>
        public ProviderProgressUpdatedEventArgs(float progress)
            : base(progress)
        {
            _providerState = ProviderState.Undefined;
            _recordEntryNo = 0;
        }

        /// <summary>
        /// The state and entry number identify which phase of the download and which record the
        /// progress refers to.
        /// </summary>
        public ProviderProgressUpdatedEventArgs(float progress, ProviderState providerState, int recordEntryNo)
            : base(progress)
        {
            _providerState = providerState;
            _recordEntryNo = recordEntryNo;
        }

        /// <summary>
        /// Variant that additionally carries the amount of bytes for the current state.
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="totalBytes">Total amount of bytes that will be downloaded in specified state.</param>
        /// <param name="bytesDownloaded">Amount of bytes downloaded in this state.</param>
        /// <param name="providerState"></param>
        /// <param name="recordEntryNo"></param>
        public ProviderProgressUpdatedEventArgs(float progress, ProviderState providerState, int recordEntryNo, int totalBytes, int bytesDownloaded)
            : base(progress, totalBytes, bytesDownloaded)
        {
            _providerState = providerState;
            _recordEntryNo = recordEntryNo;
        }

        /// <summary>
        /// Settable, so a handler can change the state after the arguments have been created.
        /// </summary>
        public ProviderState ProviderState
        {
            get { return _providerState; }
            set { _providerState = value; }
        }

        public int RecordEntryNo
        {
            get { return _recordEntryNo; }
            set { _recordEntryNo = value; }
        }
    }
}
