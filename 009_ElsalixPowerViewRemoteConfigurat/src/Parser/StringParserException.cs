/*
 * An exception type that pairs a message with the exception that caused it.
 */
using System;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public class StringParserException : Exception
    {
        public StringParserException(string msg, Exception innerException) 
            : base(msg, innerException)
        {
        }
    }
}
