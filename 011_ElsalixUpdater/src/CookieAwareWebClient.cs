using System;
using System.Net;

namespace Elsalix.Updater
{
    /// <summary>
    /// WebClient that sends the cookies of its container with every request, so a session cookie
    /// set by a login reaches the file requests, and that ends a request after Timeout ms.
    /// </summary>
    public class CookieAwareWebClient : WebClient
    {
        private readonly CookieContainer _cookies = new CookieContainer();
        private int _timeout = 100000;

        public CookieContainer Cookies
        {
            get { return _cookies; }
        }

        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            HttpWebRequest httpRequest = request as HttpWebRequest;
            if (httpRequest != null)
            {
                httpRequest.CookieContainer = _cookies;
            }
            request.Timeout = _timeout;
            return request;
        }
    }
}
