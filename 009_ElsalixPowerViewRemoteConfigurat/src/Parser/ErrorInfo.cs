/*
 * Holds the 16-bit error code that RemoteProtocol parses out of an error response.
 */
namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public class ErrorInfo
    {
        private ushort _errorCode;

        public ushort ErrorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
    }
}
