using System;
using System.Text.RegularExpressions;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text.RegularExpressions
{
    /// <summary>
    /// Matches a compiled pattern against one input. Group reads the last match that Matches or
    /// Find made.
    /// </summary>
    public class SpcfMatcherImpl : SpcfMatcher
    {
        private readonly SpcfPatternImpl mPattern;
        private readonly string mInput;
        private Match mMatch;
        private Match mLastFound;

        public SpcfMatcherImpl(SpcfPatternImpl pattern, string input)
        {
            SpcfParamValidator.CheckIsNotNull(pattern, "pattern");
            SpcfParamValidator.CheckIsNotNull(input, "input");
            mPattern = pattern;
            mInput = input;
        }

        /// <summary>
        /// True when the whole input matches, not just a part of it.
        /// </summary>
        public override bool Matches()
        {
            Regex regex = mPattern.ToSpecific();
            // The non-capturing group keeps the pattern's own group numbers.
            Regex whole = new Regex(@"\A(?:" + regex.ToString() + @")\z", regex.Options);
            mMatch = whole.Match(mInput);
            return mMatch.Success;
        }

        /// <summary>
        /// Finds the next match, starting after the one found before.
        /// </summary>
        public override bool Find()
        {
            mLastFound = mLastFound == null ? mPattern.ToSpecific().Match(mInput) : mLastFound.NextMatch();
            mMatch = mLastFound;
            return mMatch.Success;
        }

        /// <summary>
        /// Without a successful match gives SpcfIllegalStateException; a group number the pattern
        /// lacks gives SpcfIndexOutOfBoundsException.
        /// </summary>
        public override string Group(int group)
        {
            if (mMatch == null || !mMatch.Success)
            {
                throw new SpcfIllegalStateException(new InvalidOperationException("No match found."));
            }
            if (group < 0 || group >= mMatch.Groups.Count)
            {
                throw new SpcfIndexOutOfBoundsException("No group " + group);
            }
            Group g = mMatch.Groups[group];
            return g.Success ? g.Value : null;
        }

        public Match ToSpecific()
        {
            return mMatch;
        }
    }
}
