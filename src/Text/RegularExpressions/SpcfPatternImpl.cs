using System;
using System.Text.RegularExpressions;
using Intuit.Spc.Foundations.Portability.Text.RegularExpressions;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Text.RegularExpressions
{
    /// <summary>
    /// Wraps a .NET Regex and accepts the portable option bits and the portable pattern syntax.
    /// </summary>
    public class SpcfPatternImpl : SpcfPattern
    {
        private Regex mPlatformSpecific;

        public SpcfPatternImpl(String regex) 
            : this(regex, 0) { }

        /// <summary>
        /// Create a Pattern with specified regular expression and match options.
        /// 
        /// Available match options are defined in the Portability.Text.Regex.SpcfPattern object.
        /// </summary>
        /// <param name="regex">Pattern to compile</param>
        /// <param name="options">Matching options to use</param>
        public SpcfPatternImpl(String regex, int options) 
            : base(regex, options)            
        {
            // Portable option bits map as 1 IgnoreCase, 2 Singleline, 4 Multiline, 8
            // IgnorePatternWhitespace, and any other bits are ignored. For example, 5 becomes
            // IgnoreCase plus Multiline.
            RegexOptions netOptions = RegexOptions.None;
            if ((options & 1) == 1)
            {
                netOptions |= RegexOptions.IgnoreCase;
            }
            if ((options & 2) == 2)
            {
                netOptions |= RegexOptions.Singleline;
            }
            if ((options & 4) == 4)
            {
                // NOTICE - third party API's like ICU and DotNet use different combinations of Multiline
                // and Singleline to deal with different push the regex inputState around.  This can confuse people
                // when (for example) comparing regexes between platforms.  Whether modifying the numbers in this
                // class help is open to debate, but if you're porting then this may throw you of.
                netOptions |= RegexOptions.Multiline;
            }
            if ((options & 8) == 8)
            {
                netOptions |= RegexOptions.IgnorePatternWhitespace;
            }
            try
            {
                // Here is where we pre-process the the regex so our standarized (Java) equivalent code 
                // in our library works.  Adjust these operations or the decorators as needed/decribed.
                SpcfPOSIXCharClassDecorator posixCharRegexReplacer = new SpcfPOSIXCharClassDecorator();
                // POSIX character classes are rewritten before compiling, so patterns written in
                // the portable syntax compile under .NET.
                posixCharRegexReplacer.RegexPattern = regex;
                regex = posixCharRegexReplacer.Decorate();

                mPlatformSpecific = new Regex(regex, netOptions);
            }
            catch (ArgumentOutOfRangeException aore)
            {
                throw new SpcfIllegalArgumentException(aore);
            } 
            catch (ArgumentException argumentException) 
            {
                throw new SpcfPatternSyntaxException(argumentException);
            }
        }

        /// <summary>
        /// The regex parameter provided during the initialization of the pattern.
        /// Note that this may or may not be the same as the whats returned by the platform
        /// specific toString() APIs.  The component should strive to populate this member
        /// when wrapping platfrom specific regexes so that client side serialization or toString
        /// can be eased.
        /// </summary>
        public override string Regex
        {
            // The text the caller passed in, before POSIX rewriting; ToSpecific has the rewritten one.
            get { return mRegex; }
        }

        /// <summary>
        /// Returns the live Regex, which callers can use directly.
        /// </summary>
        public Regex ToSpecific()
        {
            return mPlatformSpecific;
        }

        /// <summary>
        /// Create a platform specific Matcher and return it.
        /// </summary>
        /// <param name="input">the input to test</param>
        /// <returns></returns>
        public override SpcfMatcher Matcher(String input)
        {
            SpcfParamValidator.CheckIsNotNull(input, "input");
            // The matcher receives this pattern and uses the compiled Regex through it.
            return new SpcfMatcherImpl(this, input);
        }
    }
}
