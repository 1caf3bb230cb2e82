using System;

namespace Finite_Automata_Builder.Exceptions
{
    /// <summary>
    /// Raised when RegEx.Parse or RegEx.ParseExtended rejects an expression.
    /// </summary>
    public class RegExParseException : Exception
    {
        public RegExParseException(string expression)
            : base("\"" + expression + "\" is not a valid regular expression.")
        {
        }
    }
}
