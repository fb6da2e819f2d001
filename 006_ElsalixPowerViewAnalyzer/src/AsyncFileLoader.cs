/*
 * Loads a file in the background through a SerializerAsync while a modal wait dialog blocks the
 * user, then reports the result through Finished. Open resets the state, takes ownership of the
 * serializer, rewires its events, starts TryOpenAsync and then blocks in ShowDialog. Serializer
 * callbacks are marshalled to the GUI target. Success, opening failure, abort after a validation
 * failure and closing the dialog all end in OnFinished, which raises Finished with the loaded data
 * or with null. Stop then disposes the serializer and closes the dialog. If no one subscribes to
 * Finished, the loaded data's DoCleanup runs so it does not linger.
 */
using System;
using System.Threading;
using System.Text;
using Elsalix.PowerView.Analyzer;
using System.Windows.Forms;
using System.ComponentModel;

using Elsalix.PowerView.PQ;
using Elsalix.PowerView.Presentation;
using T = Elsalix.PowerView.Analyzer.PQDataFileEventArgs;


using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.Analyzer
{
    /// <summary>
    /// Asynchronuously opens a PQ file via a SerializerAsync.
    /// </summary>
    internal class AsyncFileLoader<T> : IDisposable where T : IErrorCleanup
    {
        /// <summary>
        /// Set once Finished has been raised for the current Open, so closing the dialog afterwards
        /// does not raise it a second time.
        /// </summary>
        volatile bool _eventFired;
        volatile object _eventFiredLock = new object();
        public event EventHandler<DeserializedArgs<T>> Finished;
        /// <summary>
        /// A null e means the load failed or was cancelled. The flag is set before the handlers
        /// run, so a dialog close they cause sees it already set.
        /// </summary>
        protected void OnFinished(DeserializedArgs<T> e)
        {
            lock (_eventFiredLock)
            {
                _eventFired = true;
            }
            EventHandler<DeserializedArgs<T>> finished = Finished;
            if (finished != null)
                finished(this, e);
            else if (e != null)
                e.Data.DoCleanup();
            // Stop runs after the handlers, so they still see the serializer and dialog alive.
            Stop();
        }

        public string FileName
        {
            get { return _fileName; }
        }

        #region Memebers & Construction
        SerializerAsync<T> _pqSerializer;
        string _fileName;
        bool _validationFailed;
        ISynchronizeInvoke _guiTarget;
        AsyncLoadingMessage _am;
        /// <summary>
        /// The GUI target is used to move serializer events, which may arrive on other threads,
        /// onto the UI thread before message boxes are shown.
        /// </summary>
        public AsyncFileLoader(ISynchronizeInvoke guiTarget)
        {
            _guiTarget = guiTarget;
        }
        ~AsyncFileLoader()
        {
            Stop();
        }
        #endregion
        /// <summary>
        /// Does not return until the wait dialog closes, so Finished is normally raised before Open
        /// returns. A previous serializer and dialog are disposed and replaced.
        /// </summary>
        public void Open(string fileName, SerializerAsync<T> pqSerializer)
        {
            Log.DebugWriteLine(this, "Open start");
            _fileName = fileName;
            _closing = false;
            _eventFired = false;
            _validationFailed = false;
            if (_pqSerializer != null)
                _pqSerializer.Dispose();
            _pqSerializer = pqSerializer;

            // Detaching from the new serializer before attaching keeps its handlers from being
            // added twice.
            DetachHandlers();
            AttachHandlers();


            Log.DebugWriteLine(this, "Starting async open");
            // Loading starts before the dialog exists. Events that arrive early are queued through
            // the GUI target and handled once ShowDialog runs the message loop.
            _pqSerializer.TryOpenAsync(fileName);
            Log.DebugWriteLine(this, "Creating new AsyncLoadingMessage");
            if (_am != null)
            {
                _am.Dispose();
            }
            _am = new AsyncLoadingMessage();

            _am.FormClosing += new FormClosingEventHandler(_am_FormClosing);
            _am.Owner = MDIParentForm.MainForm;
            Log.DebugWriteLine(this, "Showing dialog");
            _am.ShowDialog();
        }

        bool _closing;
        /// <summary>
        /// Runs for every close, whether from the dialog's own button or from CloseMessageBox. It
        /// forgets the dialog, stops loading and, if no result was reported yet, reports
        /// cancellation with null.
        /// </summary>
        void _am_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_am != null)
            {
                // Marks the dialog as already closing, so a pending CloseMessageBox does not close
                // it again.
                _closing = true;
                _am.FormClosing -= _am_FormClosing;
                _am = null;
            }
            Stop();
            lock (_eventFiredLock)
            {
                if (!_eventFired)
                    OnFinished( null);
            }
        }
        void AttachHandlers()
        {
            if (_pqSerializer != null)
            {
                _pqSerializer.FileOpened += _pqSerializer_FileOpened;
                _pqSerializer.OpeningFailed += _pqSerializer_OpeningFailed;
                _pqSerializer.Timeout += _pqSerializer_Timeout;
                _pqSerializer.ValidationFailed += _pqSerializer_ValidationFailed;
            }
        }
        void DetachHandlers()
        {
            if (_pqSerializer != null)
            {
                _pqSerializer.FileOpened -= _pqSerializer_FileOpened;
                _pqSerializer.OpeningFailed -= _pqSerializer_OpeningFailed;
                _pqSerializer.Timeout -= _pqSerializer_Timeout;
                _pqSerializer.ValidationFailed -= _pqSerializer_ValidationFailed;
            }
        }

        /// <summary>
        /// Abort ends the load with null. Retry opens the file again. Ignore also reopens it but
        /// remembers the failure, so a later success shows an extra notice.
        /// </summary>
        void _pqSerializer_ValidationFailed(object sender, EventArgs e)
        {
            if (_guiTarget.InvokeRequired)
            {
                _guiTarget.BeginInvoke(new EventHandler(
                    _pqSerializer_ValidationFailed),
                    new object[] { this, e });
                return;
            }
            DialogResult res = MessageBox.Show(Presentation.Localization.InvalidPQDataFile(_fileName, "1.0"),
                           Presentation.Localization.GetString("ErrorInvalidPQDataFileTitle"),
                           MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
            if (res == DialogResult.Ignore)
            {
                _validationFailed = true;
                if (_pqSerializer != null)
                    _pqSerializer.TryOpenAsync(_fileName);
            }
            else if (res == DialogResult.Retry)
            {
                if (_pqSerializer != null)
                    _pqSerializer.TryOpenAsync(_fileName);
            }
            else
            {
                OnFinished(null);
            }
        }

        /// <summary>
        /// Disposes and releases the serializer and asks the dialog to close on its own thread. Any
        /// exception is logged and swallowed, since this also runs from Dispose and the finalizer.
        /// </summary>
        private void Stop()
        {
            try
            {
                if (_pqSerializer != null)
                    _pqSerializer.Dispose();

                DetachHandlers();
                _pqSerializer = null;

                if (_am != null)
                    _am.BeginInvoke(new System.Threading.ThreadStart(CloseMessageBox));
            }
            catch (Exception x)
            {
                Log.WriteException(this, x);
            }
        }

        private void CloseMessageBox()
        {
            try
            {
                if (_am != null && !_closing)
                    _am.Close();
            }
            catch (Exception x)
            {
                Log.WriteException(this, x);
            }
        }
        void _pqSerializer_Timeout(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows an error naming the application and ends the load with null.
        /// </summary>
        void _pqSerializer_OpeningFailed(object sender, EventArgs e)
        {
            if (this._guiTarget.InvokeRequired)
            {
                this._guiTarget.BeginInvoke(new EventHandler(
                    _pqSerializer_OpeningFailed),
                    new object[] { this, e });
                return;
            }
            MessageBox.Show(
                Presentation.Localization.GetAndFormat("ErrorInvalidPQDataFailedText", new object[] { VendorInfo.AppNameShort }),
                Presentation.Localization.GetString("ErrorInvalidPQDataFileTitle"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
            OnFinished(null);
        }

        /// <summary>
        /// Runs on the UI thread and hands the loaded data to Finished. If validation was ignored
        /// earlier, it first tells the user the file still loaded.
        /// </summary>
        void _pqSerializer_FileOpened(object sender, DeserializedArgs<T> e)
        {
            if (this._guiTarget.InvokeRequired)
            {
                this._guiTarget.BeginInvoke(new EventHandler<DeserializedArgs<T>>(
                    _pqSerializer_FileOpened),
                    new object[] { this, e });
                return;
            }
            if (_validationFailed)
            {
                MessageBox.Show(Presentation.Localization.InvalidPQDataFileSuccess(),
                                Presentation.Localization.GetString("ErrorInvalidPQDataSuccessTitle"),
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            OnFinished(e);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Stop();
        }

        #endregion
    }
}
