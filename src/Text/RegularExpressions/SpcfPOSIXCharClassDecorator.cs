using System;
using System.Collections.Generic;
using System.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text.RegularExpressions
{
    /// <summary>
    /// Rewrites the POSIX character classes of the portable syntax, \p{Alpha} and the others and
    /// their negations \P{...}, into .NET character classes. Outside brackets \p{Digit} becomes
    /// [0-9] and \P{Digit} [^0-9]; inside brackets \p{Digit} becomes 0-9. Other \p{...} names,
    /// such as the Unicode categories that .NET knows, and escaped backslashes are left as they
    /// are.
    /// </summary>
    internal class SpcfPOSIXCharClassDecorator
    {
        private static readonly Dictionary<string, string> sClasses = new Dictionary<string, string>
        {
            { "Lower", "a-z" },
            { "Upper", "A-Z" },
            { "ASCII", @"\x00-\x7F" },
            { "Alpha", "a-zA-Z" },
            { "Digit", "0-9" },
            { "Alnum", "a-zA-Z0-9" },
            { "Punct", @"\x21-\x2F\x3A-\x40\x5B-\x60\x7B-\x7E" },
            { "Graph", @"\x21-\x7E" },
            { "Print", @"\x20-\x7E" },
            { "Blank", @"\x20\t" },
            { "Cntrl", @"\x00-\x1F\x7F" },
            { "XDigit", "0-9a-fA-F" },
            { "Space", @"\x20\t\n\x0B\f\r" },
        };

        /// <summary>
        /// The pattern to rewrite.
        /// </summary>
        public string RegexPattern { get; set; }

        /// <summary>
        /// Returns RegexPattern with its POSIX classes rewritten.
        /// </summary>
        public string Decorate()
        {
            string pattern = RegexPattern;
            if (pattern == null) return null;
            StringBuilder result = new StringBuilder(pattern.Length);
            bool inClass = false;
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '\\' && i + 1 < pattern.Length)
                {
                    char next = pattern[i + 1];
                    int close = pattern.IndexOf('}', i);
                    string body;
                    if ((next == 'p' || next == 'P') && i + 2 < pattern.Length && pattern[i + 2] == '{' && close > 0 &&
                        sClasses.TryGetValue(pattern.Substring(i + 3, close - i - 3), out body) && !(inClass && next == 'P'))
                    {
                        result.Append(inClass ? body : (next == 'P' ? "[^" : "[") + body + "]");
                        i = close;
                    }
                    else
                    {
                        // Any other escape is copied whole, so an escaped bracket never opens or
                        // closes a class.
                        result.Append(c).Append(next);
                        i++;
                    }
                }
                else
                {
                    if (c == '[' && !inClass)
                    {
                        inClass = true;
                        result.Append(c);
                        // A ']' first in a class, also after '^', is a literal.
                        if (i + 1 < pattern.Length && pattern[i + 1] == '^') result.Append(pattern[++i]);
                        if (i + 1 < pattern.Length && pattern[i + 1] == ']') result.Append(pattern[++i]);
                        continue;
                    }
                    if (c == ']' && inClass)
                    {
                        inClass = false;
                    }
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
