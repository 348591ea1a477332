/*
 * Defines the exception for a malformed regular expression, built from its cause. A catch of
 * SpcfIllegalArgumentException also catches it.
 */
using System;

using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.Portability.Text.RegularExpressions
{
    /// <summary>
    /// A regular expression is malformed.
    /// </summary>
    public class SpcfPatternSyntaxException : SpcfIllegalArgumentException
    {
        /// <summary>
        /// This is the only constructor, so every instance needs a causing exception, which is
        /// handed unchanged to the base class.
        /// </summary>
        public SpcfPatternSyntaxException(Exception innerException) : base(innerException)
        {
        }
    }
}
