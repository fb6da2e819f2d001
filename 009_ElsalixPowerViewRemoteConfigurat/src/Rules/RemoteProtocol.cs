/*
 * Base for one remote command. A subclass supplies the ParserRule for its response and the object
 * to fill. This class derives the query text, an error-response rule and the response
 * classification from that rule. GetParserResult decides whether a response is incomplete, valid
 * or an error report, and SetResponse parses a valid one into Instance. Both rules are built
 * lazily and cached unless ShouldCacheRule returns false.
 */
using System;
using System.Diagnostics;

using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Parser;


namespace Elsalix.PowerView.RemoteConfiguration.Rules
{
    public abstract class RemoteProtocol<T> : IRemoteProtocol
        where T : new()
    {
        private readonly RemoteData _remoteData;
        private ParserRule<T> _cachedRule;
        private IParserRule<ErrorInfo> _cachedErrorRule;
        private string _name;
        
        protected abstract ParserRule<T> CreateRule();

        protected abstract T Instance { get; }

        protected virtual RemoteData RemoteData { [DebuggerStepThrough]get { return _remoteData; } }
        
        public RemoteProtocol(RemoteData setup)
        {
            _remoteData = setup;
        }

        protected virtual bool ShouldCacheRule { get { return true; } }

        protected virtual IParserRule<T> Rule
        {
            get
            {
                if (!ShouldCacheRule)
                {
                    return CreateRule();
                }
                
                _cachedRule = _cachedRule ?? CreateRule();
                return _cachedRule;
            }
        }
        
        protected virtual IParserRule<ErrorInfo> ErrorRule
        {
            get
            {
                if (!ShouldCacheRule)
                {
                    return CreateErrorRule();
                }
                
                _cachedErrorRule = _cachedErrorRule ?? CreateErrorRule();
                return _cachedErrorRule;
            }
        }
        
        /// <summary>
        /// Built from the main placeholder's first two characters. For a rule starting "XY", the
        /// error rule is "XY:err{4}", and the response "XY:err001F" yields error code 31. The main
        /// placeholder must be at least two characters long.
        /// </summary>
        protected virtual IParserRule<ErrorInfo> CreateErrorRule()
        {
            return new ParserRule<ErrorInfo>(
                "ErrorInfoRule",
                Rule.Placeholder.Substring(0, 2) + ":err{4}",
                Map.Field("ErrorCode").Hex<ushort>());
        }

        public virtual string Name
        {
            get
            {
                // The class name with every "Protocol" removed, computed once; for example,
                // "VolumeProtocol" gives "Volume".
                _name = _name ?? GetType().Name.Replace("Protocol", "");
                return _name;
            }
        }

        public virtual string GetCommand()
        {
            // The query is the rule's two-character prefix followed by "????".
            return Rule.Placeholder.Substring(0, 2) + "????";
        }
        
        public virtual IParserResult GetParserResult(string response)
        {
            if (string.IsNullOrEmpty(response))
            {
                return new ParserResult(ResultType.NotEnoughData);
            }

            // Checks both rules against every response. A main match counts as success only if the
            // error literals do not match. Any NotEnoughData from the error rule, or from the main
            // rule while the error rule does not match, means more input is needed. Every other
            // case is parsed as an error response.
            MatchType mainTest = Rule.CheckMatching(response);
            MatchType errTest = ErrorRule.CheckMatching(response);
            
            if (mainTest == MatchType.Match && errTest == MatchType.NoMatch)
            {
                return ParserResult.Success;
            }
            
            if (mainTest == MatchType.NoMatch && errTest == MatchType.NoMatch)
            {
                return new ParserResult(ResultType.FailedParsingResponse);
            }
            
            if ((mainTest == MatchType.NotEnoughData && errTest != MatchType.Match) || 
                (errTest == MatchType.NotEnoughData))
            {
                return ParserResult.NotEnoughData;
            }
                
            ErrorInfo errInfo = ErrorRule.Deserialize(response, new ErrorInfo());
            return new ParserResult(ResultType.SpecificError, errInfo.ErrorCode, GetErrorMessage(errInfo));
        }
        
        public virtual void SetResponse(string response)
        {   
            // The value returned by Deserialize is not kept, so the parsed fields reach the caller
            // only through the object that Instance returns.
            Rule.Deserialize(response, Instance);
        }

        protected virtual string GetErrorMessage(ErrorInfo info)
        {
            return "";
        }
    }
}
