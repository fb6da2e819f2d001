/*
 * Describes a fixed-layout text record as a placeholder such as "AB{2}:{3}", where each {n} is an
 * n-character field and {*} takes the rest of the input. Each field is bound in turn to one
 * IParserMapping. The constructor scans the placeholder once to record field offsets, literal runs
 * for validation, the total expected length and a string.Format template. CheckMatching tests a
 * response against the literals and the length. Deserialize cuts out each field and hands it to
 * its mapping, Serialize fills the template with every mapping's text, and GetDifferentProperties
 * compares two responses field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Diagnostics;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
    public class ParserRule<T> : IParserRule<T> where T: new()
    {
        private readonly string _name;
        private readonly string _placeholder;
        private readonly string _template;

        /// <summary>
        /// One entry per brace token, in placeholder order; the n-th token uses the n-th mapping.
        /// </summary>
        private readonly List<TokenInfo> _tokens = new List<TokenInfo>();
        
        /// <summary>
        /// Holds the literal text runs that come before a token. Text after the last token counts
        /// toward the expected length but is never compared.
        /// </summary>
        private readonly List<IMatchInfo> _fixedChars = new List<IMatchInfo>();
        
        /// <summary>
        /// Total number of characters a complete response needs, with {*} counted as one.
        /// </summary>
        private readonly int _expectedLen;

        public int ExpectedLength { [DebuggerStepThrough] get { return _expectedLen; } }
        
        public string Placeholder
        {
            [DebuggerStepThrough]
            get { return _placeholder; }
        }
        
        /// <summary>
        /// Tracing "AB{2}:{3}": "AB" becomes a literal at 0, token 0 covers positions 2 to 3, and
        /// ":" is a literal at 4. Token 1 covers 5 to 7, the expected length is 8, and the template
        /// is "AB{0}:{1}". Fewer mappings than tokens throws IndexOutOfRangeException, as does a
        /// placeholder with no closing '}'.
        /// </summary>
        public ParserRule(string name, string placeholder, params IParserMapping[] mappings)
        {
            _name = name;
            _placeholder = placeholder;
            
            int len = 0;
            int i = 0;
            int map = 0;
            int lastFixedCharStart = 0;
            int lastFixedCharIdx = 0;
            
            StringBuilder templateSB = new StringBuilder();
            
            while (i < placeholder.Length)
            {
                // The opening brace is copied into the template, and the digits are replaced below
                // by the mapping index.
                templateSB.Append(placeholder[i]);
                
                if (placeholder[i] == '{')
                {
                    // parse fixed chars in between tokens, for validation
                    if (i > lastFixedCharStart)
                    {
                        _fixedChars.Add(new FixedCharInfo(
                            lastFixedCharIdx,
                            placeholder.Substring(lastFixedCharStart, i - lastFixedCharStart)));
                        lastFixedCharStart = i;
                    }
                
                    int tokenStart = len;
                    int tokenLen = 0;
                    i++;
                    // Digits build up as a decimal width, so {12} gives 12, and any '*' sets the
                    // width to -1 for a rest-of-input token.
                    while (placeholder[i] != '}')
                    {
                        if (placeholder[i] == '*')
                        {
                            tokenLen = -1;
                            i++;
                        }
                        else
                        {
                            tokenLen *= 10;
                            tokenLen += (int)(placeholder[i] - '0');
                            i++;
                        }
                    }

                    // Response offset where the next literal run starts, for example 4 after a {2}
                    // token that began at 2.
                    lastFixedCharIdx = len + tokenLen;
                    lastFixedCharStart = i + 1;

                    // Replaces the width with the mapping index, so string.Format can place the
                    // value later.
                    templateSB.Append(map);
                    templateSB.Append(placeholder[i]);

                    _tokens.Add(new TokenInfo(tokenStart, tokenLen, mappings[map]));
                    
                    map++;
                    
                    // A {*} token adds one to the expected length, so the response must contain at
                    // least one character for it.
                    len += tokenLen >= 0 ? tokenLen : 1;
                    
                    i++;
        
                    if (tokenLen == -1 && i < placeholder.Length)
                    {
                        throw new ArgumentOutOfRangeException(
                            "Variable token {*} can only appear at the end of the placeholder");
                    }
                }
                else
                {
                    i++;
                    len++;
                }
            }
            
            _expectedLen = len;
            _template = templateSB.ToString();
        }

        public static ParserRule<T> Create(string name, string placeholder, params IParserMapping[] mappings)
        {
            return new ParserRule<T>(name, placeholder, mappings);
        }

        [Conditional("DEBUG")]
        private void VerifyProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }

            Type t = typeof(T);
            PropertyInfo pi = t.GetProperty(propertyName);
            if (pi == null)
            {
                string msg = GetType() + ": {0} is not a public property of {1}.";
                msg = string.Format(msg, propertyName, t.FullName);
            }
        }

        /// <summary>
        /// Tests the literals in placeholder order and returns the first result that is not Match,
        /// so an early literal's NoMatch wins over a short input. Only after all literals match is
        /// the input length compared with the expected length.
        /// </summary>
        public MatchType CheckMatching(string input)
        {
            foreach (IMatchInfo match in _fixedChars)
            {
                MatchType type = match.CheckMatching(input);
                if (type != MatchType.Match)
                {
                    return type;
                }
            }
            
            if (input.Length < _expectedLen)
            {
                return MatchType.NotEnoughData;
            }
            
            return MatchType.Match;
        }
        
        /// <summary>
        /// A null result is replaced by a new T; value types are never null. The object is boxed
        /// once, so every mapping writes into the same instance even when T is a struct, and the
        /// box is unboxed on return. A failing mapping is rethrown as StringParserException
        /// carrying the property, its type, the input and the substring.
        /// </summary>
        public T Deserialize(string input, T result)
        {
            if (result == null)
            {
                result = (default(T) != null
                    ? default(T)
                    : (T) Activator.CreateInstance(typeof(T)));
            }
        
            object boxed = result;
            foreach (TokenInfo token in _tokens)
            {
                string sub = GetSubstring(input, token);
                try
                {
                    token.Map.SetProperty(boxed, sub);
                }
                catch(Exception ex)
                {
                    string exMsg = "";
                    if (string.IsNullOrEmpty(token.Map.PropertyName))
                    {
                        exMsg = ex.Message;
                    }
                    else
                    {
                        Type t = typeof(T);
                        PropertyInfo pi = t.GetProperty(token.Map.PropertyName);
                        exMsg = GetExceptionScope(token) +
                                string.Format("Cannot create property {0} (type {1}) from string \"{2}\".\r\n",
                                              token.Map.PropertyName, pi.PropertyType.Name, sub);
                    }
                    
                    exMsg += string.Format("\r\nInput string was: {0}\r\nParsed substring ({1},{2}) was: {3}\r\n",
                        input ?? "", token.From, token.Length, sub ?? "");

                    throw new StringParserException(exMsg, ex);
                }
            }
            
            return (T) boxed;
        }
        
        /// <summary>
        /// Left-pads each mapping's text with '0' up to the token width, so "1F" for a {4} token
        /// becomes "001F". Longer text is kept whole and shifts every later field, and {*} tokens
        /// get no padding.
        /// </summary>
        public string Serialize(T input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("Only non-null objects can be serialized");
            }

            List<object> parsedStrings = new List<object>();
            
            foreach (TokenInfo token in _tokens)
            {
                string parsed = "";
                try
                {
                    parsed = token.Map.GetProperty(input);
                }
                catch (Exception ex)
                {
                    string exMsg = "";
                    if (string.IsNullOrEmpty(token.Map.PropertyName))
                    {
                        exMsg = ex.Message;
                    }
                    else
                    {
                        Type t = typeof(T);
                        PropertyInfo pi = t.GetProperty(token.Map.PropertyName);
                        exMsg = GetExceptionScope(token) +
                                string.Format("Cannot create string \"{2}\" from property {0} (type {1}).",
                                              token.Map.PropertyName, pi.PropertyType.Name, parsed);
                    }
                    
                    throw new StringParserException(exMsg, ex);
                }

                if (parsed.Length < token.Length)
                {
                    parsed = new string('0', token.Length - parsed.Length) + parsed;
                }
                parsedStrings.Add(parsed);
            }
            
            try
            {
                // A '}' in the literal text makes string.Format throw, which is rethrown here as
                // StringParserException.
                string str = string.Format(_template, parsedStrings.ToArray());
                return str;
            }
            catch (Exception ex)
            {
                string exMsg = "Cannot format output template while serializing type " + typeof(T).Name;
                throw new StringParserException(exMsg, ex);
            }
        }

        /// <summary>
        /// A token of width 0 or -1 takes everything from its offset to the end. An input too short
        /// for the token throws ArgumentOutOfRangeException, which is wrapped in
        /// StringParserException.
        /// </summary>
        private string GetSubstring(string input, TokenInfo token)
        {
            try
            {
                if (token.Length > 0)
                {
                    return input.Substring(token.From, token.Length);
                }
                else
                {
                    return input.Substring(token.From);
                }
            }
            catch(Exception ex)
            {
                string exMsg = GetExceptionScope(token) + 
                    "\nReceived string: \"" + input + "\"\n\nIs input string too short?\n\n";
                    
                throw new StringParserException(exMsg, ex);
            }
        }

        /// <summary>
        /// Runs lazily, one token per step of the enumeration. Both strings must be long enough for
        /// every token, or the iteration throws partway through. Spare tokens report an empty
        /// property name.
        /// </summary>
        public IEnumerable<PropertyDifference> GetDifferentProperties(string current, string previous)
        {
            foreach (TokenInfo token in _tokens)
            {
                string currentStr = GetSubstring(current, token);
                string previousStr = GetSubstring(previous, token);
                
                if (currentStr != previousStr)
                {
                    yield return new PropertyDifference(token.Map.PropertyName, previousStr, currentStr);
                }
            }
        }

        private string GetExceptionScope(TokenInfo token)
        {
            return string.Format(
                "Exception in ParserRule {3}, rule placeholder \"{4}\".\nException while parsing property {0}, string position {1}, length {2}. ",
                token.Map.PropertyName, token.From, token.Length, _name, _placeholder);
        }

        /// <summary>
        /// Offset and width of a token in the response text, with a width of -1 for {*}.
        /// </summary>
        private class TokenInfo
        {
            private readonly int _from;
            private readonly int _length;
            private readonly IParserMapping _map;
            
            public int From { [DebuggerStepThrough] get { return _from; } }
            public int Length { [DebuggerStepThrough] get { return _length; } }
            public IParserMapping Map { [DebuggerStepThrough] get { return _map; } }
            
            public TokenInfo(int from, int len, IParserMapping map)
            {
                _from = from;
                _length = len;
                _map = map;
            }
            
            public override string ToString()
            {
                return "Start:" + _from + ", Len:" + _length;
            }
        }
        
        private class FixedCharInfo : IMatchInfo
        {
            private readonly int _from;
            private readonly string _match;
            
            public int From { [DebuggerStepThrough] get { return _from; } }
            public string Match { [DebuggerStepThrough] get { return _match; } }
        
            public FixedCharInfo(int from, string match)
            {
                _from = from;
                _match = match;
            }
            
            /// <summary>
            /// Needs the whole literal to be present. With "AB" at 0, "A" gives NotEnoughData, "AC"
            /// gives NoMatch and "ABxx" gives Match.
            /// </summary>
            public MatchType CheckMatching(string s)
            {
                if (s.Length < From + _match.Length)
                {
                    return MatchType.NotEnoughData;
                }
                
                for (int i = 0; i < _match.Length; i++)
                {
                    if (s[i + _from] != _match[i])
                    {
                        return MatchType.NoMatch;
                    }
                }
                
                return MatchType.Match;
            }
            
            public override string ToString()
            {
                return "Match:'" + _match + "', at idx:" + _from;
            }
        }
    }
}
