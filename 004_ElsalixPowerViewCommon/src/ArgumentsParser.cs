namespace Elsalix.PowerView.Common
{
    using System;

    using System.Collections.Specialized;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Turns command-line switches into name/value pairs. Keys go into a StringDictionary, which
    /// lowercases them, so lookups ignore case.
    /// </summary>
    public class ArgumentsParser
    {

        private StringDictionary Parameters;

        public ArgumentsParser(string[] Args)
        {
            Parameters = new StringDictionary();
            Regex Spliter = new Regex(@"^-{1,2}|^/|=|:", 
                RegexOptions.IgnoreCase|RegexOptions.Compiled);

            // Strips at most one quote from each end, single or double. The two quotes need not
            // match.
            Regex Remover = new Regex(@"^['""]?(.*?)['""]?$", 
                RegexOptions.IgnoreCase|RegexOptions.Compiled);

            string Parameter = null;
            string[] Parts;

            // Valid parameters forms:
            // {-,/,--}param{ ,=,:}((",')value(",'))
            // Examples: 
            // -param1 value1 --param2 /param3:"Test-:-work" 
            //   /param4=happy -param5 '--=nice=--'
            foreach (string Txt in Args)
            {
                // Look for new parameters (-,/ or --) and a
                // possible enclosed value (=,:)
                Parts = (Txt.StartsWith("-") || Txt.StartsWith("/"))
                    ? Spliter.Split(Txt, 3)
                    : new string[] { Txt };

                // Split with a limit of 3 keeps any further = or : inside the value. A leading
                // prefix yields an empty first part: "-a" gives ["", "a"], "/a:b:c" gives ["",
                // "a", "b:c"], and a bare word gives one part.
                switch (Parts.Length)
                {
                    // Found a value (for the last parameter 
                    // found (space seperator))
                    case 1:
                        if (Parameter != null)
                        {
                            // The first occurrence of a name wins. Later duplicates are dropped,
                            // though their value is still consumed.
                            if (!Parameters.ContainsKey(Parameter))
                            {
                                Parts[0] =
                                    Remover.Replace(Parts[0], "$1");

                                Parameters.Add(Parameter, Parts[0]);
                            }
                            Parameter = null;
                        }
                        // else Error: no parameter waiting for a value (skipped)
                        break;

                    // Found just a parameter
                    case 2:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter)) 
                                Parameters.Add(Parameter, "true");
                        }
                        Parameter = Parts[1];
                        break;

                    // Parameter with enclosed value
                    case 3:
                        // The last parameter is still waiting. 
                        // With no value, set it to true.
                        if (Parameter != null)
                        {
                            if (!Parameters.ContainsKey(Parameter)) 
                                Parameters.Add(Parameter, "true");
                        }

                        Parameter = Parts[1];

                        // Remove possible enclosing characters (",')
                        if (!Parameters.ContainsKey(Parameter))
                        {
                            Parts[2] = Remover.Replace(Parts[2], "$1");
                            Parameters.Add(Parameter, Parts[2]);
                        }

                        Parameter = null;
                        break;
                }
            }
            // In case a parameter is still waiting
            if (Parameter != null)
            {
                if (!Parameters.ContainsKey(Parameter)) 
                    Parameters.Add(Parameter, "true");
            }
        }

        // Return a value for a given parameter
        public string this[string Param]
        {
            // Returns null for a name that was never given. A switch given without a value reads
            // "true".
            get
            {
                return (Parameters[Param]);
            }
        }

    }

}
