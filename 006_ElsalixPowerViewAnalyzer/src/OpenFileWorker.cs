/*
 * Holds a file name and exposes a FileOpened event carrying PQData and a FileInvalid event; the
 * IWorker methods DoWork and CancelWork have empty bodies.
 */
using System;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.Common.Fourier;
using Elsalix.PowerView.Connections;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Analyzer
{
    public class OpenFileWorker : IWorker
    {
        public event EventHandler<PQDataEventArgs> FileOpened;

        protected void OnFileOpened(PQData pqData)
        {
            // Copying the delegate into a local before the null check means a handler removed
            // between check and call cannot cause a null invocation.
            EventHandler<PQDataEventArgs> handler = FileOpened;
            if (handler != null) handler(this, new PQDataEventArgs(pqData));
        }

        public event EventHandler FileInvalid;

        protected void OnFileInvalid()
        {
            EventHandler handler = FileInvalid;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        private string _fileName;

        public OpenFileWorker(string fileName)
        {
            _fileName = fileName;
        }

        #region IWorker

        public void DoWork()
        {
        }

        public void CancelWork ()
        {
            
        }

        #endregion
    }
}
