/*
 * Turns VoltScannerParser's event-driven settings upload into a blocking call. SendSettings
 * attaches handlers, starts the upload and waits on an AutoResetEvent. That event is set by the
 * success handler, the error handler, Cancel or Dispose, and the flags the handlers leave become
 * the result. Dispose wakes any waiting call and polls _running before disposing the parser.
 */
using System;
using System.Threading;
using Elsalix.PowerView.Connections;

namespace Elsalix.PowerView.Instrument
{
    public class SimpleVoltScannerParser : IDisposable
    {
        private readonly VoltScannerParser _parser;
        private readonly AutoResetEvent _signal = new AutoResetEvent(false);

        private volatile bool _running;
        private volatile bool _success;
        private ParsingErrorEventArgs _error;

        public SimpleVoltScannerParser(InstrumentProperties props, PortWrapper port)
        {
            // The cast throws InvalidCastException unless props is a
            // VoltScannerInstrumentProperties.
            _parser = new VoltScannerParser((VoltScannerInstrumentProperties) props, port);
        }

        #region Methods
        public SimpleResult<bool, ParsingErrorEventArgs> SendSettings(VSUploadSettings settings)
        {
            try
            {
                // Resetting first means a Cancel issued while no upload was running does not end
                // this wait at once. Clearing the flags keeps a previous result from leaking in.
                _signal.Reset();
                _success = false;
                _error = null;
                _running = true;
                AttachHandlers();
                _parser.UploadSettings(settings);
                // If Cancel or Dispose wakes this wait, both flags keep their cleared values, so
                // the result is false with a null error.
                _signal.WaitOne(); // block until parser signals it
                _running = false;

                return new SimpleResult<bool, ParsingErrorEventArgs>(_success, _error);
            }
            finally
            {
                // Detaching in finally also covers an exception from UploadSettings, so handlers
                // do not pile up across calls.
                DetachHandlers();
                _running = false;
            }
        }

        private void DetachHandlers()
        {
            _parser.SettingsUploaded -= _parser_SettingsUploaded;
            _parser.ParsingError -= _parser_ParsingError;
        }

        private void AttachHandlers()
        {
            _parser.SettingsUploaded += _parser_SettingsUploaded;
            _parser.ParsingError += _parser_ParsingError;
        }

        public void Cancel()
        {
            _signal.Set();
        }
        #endregion
        #region Event handlers

        private void _parser_SettingsUploaded(object sender, EventArgs e)
        {
            _success = true;
            _signal.Set();
        }

        private void _parser_ParsingError(object sender, ParsingErrorEventArgs e)
        {
            _error = e;
            _signal.Set();
        }

        #endregion
        #region IDisposable

        private readonly object _disposeLock = new object();

        private volatile bool _disposed;
        public void Dispose()
        {
            if (_disposed)
                return;

            lock (_disposeLock)
            {
                if (_disposed)
                    return;

                _disposed = true;
                // Wakes a blocked SendSettings so it can return and clear _running. The loop then
                // polls every 100 ms until that happens, so the parser is not disposed mid-upload.
                _signal.Set();
                while (_running)
                    Thread.Sleep(100);

                _parser.Dispose();
            }
        }

        #endregion
    }

    /// <summary>
    /// Groups event, periodic and basic settings. Each object is created once and exposed
    /// read-only, so callers fill it in place.
    /// </summary>
    public class VSUploadSettings
    {
        private readonly VoltScannerEventSettings _events = new VoltScannerEventSettings();
        private readonly VoltScannerPeriodicsSettings _periodics = new VoltScannerPeriodicsSettings();
        private readonly VSBasicSettings _settings = new VSBasicSettings();

        public VoltScannerEventSettings Events
        {
            get { return _events; }
        }
        public VoltScannerPeriodicsSettings Periodics
        {
            get { return _periodics; }
        }
        public VSBasicSettings Settings
        {
            get { return _settings; }
        }
    }
}
