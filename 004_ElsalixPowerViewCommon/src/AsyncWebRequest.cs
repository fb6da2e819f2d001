/*
 * Downloads the body at a URL as text without blocking the caller, reporting progress through
 * State and the DataReceived event. Begin marks the request Started and, through Async.Do, starts
 * BeginGetResponse and registers a one-shot wait that aborts the request once TimeoutMs elapses.
 * ResponseCallback takes the response and starts the first read; ReadCallBack appends each chunk
 * to a RequestState and issues the next read until a read returns zero bytes, then stores the text
 * and raises DataReceived. Both callbacks log failures and move State to CouldNotConnect or
 * UnknownError, and every change of State raises StateChanged, possibly on a thread other than the
 * caller's.
 */
namespace Elsalix.PowerView.Common
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Net;
    using System.IO;
    using System.Text;

    using System.Threading;

    /// <summary>
    /// Carries one request's buffer, accumulated text, request, response and stream from Begin
    /// through both callbacks as the async state object.
    /// </summary>
    internal class RequestState
    {
        public Stream             Stream      = null;
        public StringBuilder      Data;                      
        public byte[]             InputBuffer;               
        public HttpWebRequest     Request;                                      
        public HttpWebResponse    Response;                                     

        /// <summary>
        /// Defaults to no request and a 1024-byte buffer.
        /// </summary>
        public RequestState () : this(null, 1024)
        {
            return;
        }

        public RequestState (HttpWebRequest request, int bufferSize)
        {
            InputBuffer = new byte[bufferSize];
            Data        = new StringBuilder ("");                       
            Request     = request;
            Stream      = null;                
        }          
    }                   

    public class AsyncWebRequest
    {
        public enum AsyncState
        { 
            Idle, 
            Started, 
            ResponseReceived, 
            AllDataReceived, 
            CouldNotConnect, 
            Timeout, 
            UnknownError 
        }

        #region Fields

        public System.Threading.ManualResetEvent allDone = new ManualResetEvent (false);

        /// <summary>
        /// Both the length of the per-request buffer allocated in Begin and the most bytes each
        /// read asks for.
        /// </summary>
        private int _bufferSize = 1024;

        /// <summary>
        /// Milliseconds to wait for the response before aborting the request; 60000 is one minute.
        /// </summary>
        private int _timeoutMs = 60000;              

        private WebProxy _proxy;             

        private string _receivedData = String.Empty;

        private AsyncState _state;

        #endregion

        #region Properties

        public int BufferSize
        {
            set { _bufferSize = value; }
            get { return _bufferSize;  }
        }

        public int TimeoutMs
        {
            set { _timeoutMs = value; }                                      
            get { return _timeoutMs;  }                                         
        }   

        public virtual WebProxy Proxy
        {
            set { _proxy = value; }
            get { return _proxy;  }
        }

        private void TimeoutCallback (object state, bool timedOut)
        {
            // timedOut is true only when the wait elapses before the response handle is signalled;
            // the wait was registered to run once, so this fires at most once per request.
            if (timedOut)
            {                      
                HttpWebRequest request = state as HttpWebRequest;
                if (request != null)
                {
                    request.Abort ();
                }                    
                State = AsyncState.Timeout;
            }
        }

        public void Begin (string url)
        {
            State = AsyncState.Started;

            HttpWebRequest request = (HttpWebRequest) WebRequest.Create (url);                                      
            if (Proxy != null) request.Proxy = Proxy;

            RequestState myRequestState = new RequestState (request, BufferSize);

            // BeginGetResponse and the timeout registration run inside Async.Do, so Begin returns
            // without waiting for either.
            Dlg  dlg = new Dlg (
                delegate ()
                {
                    IAsyncResult result = 
                        (IAsyncResult) request.BeginGetResponse (new AsyncCallback (ResponseCallback), 
                                                                 myRequestState);

                    ThreadPool.RegisterWaitForSingleObject (result.AsyncWaitHandle, 
                                                            new WaitOrTimerCallback (TimeoutCallback), 
                                                            request, TimeoutMs, true);
                }
            );
            Async.Do (dlg);  
        }

        private void ResponseCallback (IAsyncResult asyncResult)
        {
            try
            {
                // State becomes ResponseReceived before EndGetResponse runs, so a failed
                // connection reports ResponseReceived and then CouldNotConnect.
                State = AsyncState.ResponseReceived;
                RequestState myRequestState    = (RequestState) (asyncResult.AsyncState);
                HttpWebRequest myHttpWebRequest = myRequestState.Request;
                myRequestState.Response         = (HttpWebResponse) myHttpWebRequest.EndGetResponse (asyncResult);
                Stream responseStream           = myRequestState.Response.GetResponseStream ();
                myRequestState.Stream           = responseStream;
                // Starts the read loop that ReadCallBack continues, reading into the buffer sized
                // when the request began.
                responseStream.BeginRead (myRequestState.InputBuffer, 0, BufferSize, 
                                          new AsyncCallback (ReadCallBack), myRequestState);
            }
            catch (WebException we)
            {
                Log.WriteException (this, we);
                State = AsyncState.CouldNotConnect;
            }
            catch (Exception e)
            {
                Log.WriteException (this, e);
                State = AsyncState.UnknownError;
            }
        }  

        private void ReadCallBack (IAsyncResult asyncResult)
        {
            try
            {
                RequestState myRequestState = (RequestState) asyncResult.AsyncState;
                Stream responseStream       = myRequestState.Stream;
                int read                    = responseStream.EndRead (asyncResult);
                // A zero-byte read marks the end of the body; any positive count is appended and
                // another read is issued.
                if (read>0)
                {
                    // Each chunk is decoded as ASCII, so bytes above 127 come out as question
                    // marks.
                    myRequestState.Data.Append (Encoding.ASCII.GetString(myRequestState.InputBuffer, 0, read));                               
                    responseStream.BeginRead (myRequestState.InputBuffer, 0, BufferSize, 
                                              new AsyncCallback(ReadCallBack), myRequestState);
                }
                else
                {
                    // ReceivedData is set before State changes and DataReceived fires, so handlers
                    // of either see the full text.
                    _receivedData = myRequestState.Data.ToString ();
                    responseStream.Close ();
                    myRequestState.Response.Close ();
                    State = AsyncState.AllDataReceived;

                    OnDataReceived ();
                }
            }
            catch (WebException we)
            {
                Log.WriteException (this, we);
                State = AsyncState.CouldNotConnect;
            }
            catch (Exception e)
            {
                Log.WriteException (this, e);
                State = AsyncState.UnknownError;
            }
        }

        public string ReceivedData 
        {
            get { return _receivedData; } 
        }

        public AsyncState State 
        {
            get { return _state; } 
            set 
            {
                // Handlers run only on a real change: setting the same value twice raises
                // StateChanged once.
                if (_state!=value) 
                {
                    _state = value;
                    OnStateChanged ();
                }
            }
        }

        [Description("Raised when DataReceived.")]
        public event EventHandlerExt<AsyncWebRequest, string> DataReceived;

        [DebuggerStepThrough]
        protected virtual void OnDataReceived ()
        {
            EventHelper.Invoke (this, this.DataReceived, new EventArgsExt<string> (_receivedData));
        }

        [Description("Raised when StateChanged.")]
        public event EventHandler StateChanged;

        [DebuggerStepThrough]
        protected virtual void OnStateChanged ()
        {
            EventHelper.Invoke (this, StateChanged);
        }

        #endregion
    }
}
