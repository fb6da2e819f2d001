/*
 * Holds the outcome of a server registration as a type, a message and an IP address, serializable
 * to XML under a Result root element.
 */
using System;
using System.Xml.Serialization;

namespace Elsalix.PowerView.Connections
{
    [XmlRoot("Result")]
    public class ServerRegistrationResult : IServerRegistrationResult
    {
        ResultType _type;
        string _ip;
        string _message;

        public ResultType Type { get { return _type; } set { _type = value; } }
        public String Ip { get { return _ip; } set { _ip = value; } }
        public String Message { get { return _message; } set { _message = value; } }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one starts from Unknown
        /// with an empty message and IP.
        /// </summary>
        public ServerRegistrationResult()
            : this(ResultType.Unknown, "", "") { }

        public ServerRegistrationResult(ResultType type, string message)
            : this(type, message, "") { }

        public ServerRegistrationResult(ResultType type, string message, String ip)
        {
            _type = type;
            _ip = ip;
            _message = message;
        }

        public override string ToString()
        {
            // The IP is left out of the text, and a null message prints as "null".
            return "Result type=" + _type.ToString() + ", message=" + (Message ?? "null");
        }
    }
}
