using System;

namespace Intuit.Spc.Foundations.Portability.Text.RegularExpressions
{
    /// <summary>
    /// A compiled regular expression. Option bits: 1 ignore case, 2 single line, 4 multi-line,
    /// 8 ignore pattern white space.
    /// </summary>
    public abstract class SpcfPattern
    {
        protected readonly String mRegex;
        protected readonly int mOptions;

        protected SpcfPattern(String regex, int options)
        {
            SpcfParamValidator.CheckIsNotNull(regex, "regex");
            mRegex = regex;
            mOptions = options;
        }

        public abstract string Regex { get; }

        public abstract SpcfMatcher Matcher(String input);
    }

    /// <summary>
    /// Matches a pattern against one input.
    /// </summary>
    public abstract class SpcfMatcher
    {
        /// <summary>
        /// True when the whole input matches.
        /// </summary>
        public abstract bool Matches();

        /// <summary>
        /// Finds the next match after the previous one; false when there is none.
        /// </summary>
        public abstract bool Find();

        /// <summary>
        /// The text of group number group in the last match (0 is the whole match), or null when
        /// that group took no part in it.
        /// </summary>
        public abstract string Group(int group);
    }
}
