/*
 * Outcome of checking or parsing a response: a result type plus, for errors, a 16-bit code and a
 * message. Success and NotEnoughData are shared instances with code 0 and an empty message.
 */
using System;

using Elsalix.PowerView.RemoteConfiguration.Parser;

namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    public class ParserResult : IParserResult
    {
        private static readonly ParserResult _success = new ParserResult(ResultType.Success);
        private static readonly ParserResult _notEnough = new ParserResult(ResultType.NotEnoughData);
        
        private readonly ResultType _errorType;
        private readonly string _errMsg = "";
        private readonly ushort _errorCode;

        public static ParserResult Success { get { return _success; } }
        public static ParserResult NotEnoughData { get { return _notEnough; } }
        
        /// <summary>
        /// Any type other than Success or NotEnoughData counts as an error, including
        /// FailedParsingResponse.
        /// </summary>
        public bool IsError { get { return Type != ResultType.Success && Type != ResultType.NotEnoughData; } }
        public ResultType Type { get { return _errorType; } }
        public ushort Code { get { return _errorCode; } }
        public string Message { get { return _errMsg; } }
        
        /// <summary>
        /// Shortcut for a SpecificError that carries a code and a message.
        /// </summary>
        public ParserResult(ushort errorCode, string message)
            : this(ResultType.SpecificError, errorCode, message)
        {
        }
        
        public ParserResult(ResultType errorType)
            : this(errorType, 0, "")
        {
        }

        public ParserResult(ResultType errorType, ushort errorCode, string message)
        {
            _errorType = errorType;
            _errMsg = message;
            _errorCode = errorCode;
        }
    }
}
