using System;

namespace Intuit.Spc.Foundations.Portability
{
    /// <summary>
    /// A universally unique identifier. Ids are equal when their standard forms are equal.
    /// </summary>
    [Serializable]
    public abstract class SpcfUniqueId
    {
        /// <summary>
        /// The lower-case dashed 8-4-4-4-12 form.
        /// </summary>
        public abstract string StandardFormatString { get; }

        protected abstract string DoGenerateRandomUniqueIdString();

        /// <summary>
        /// A new random id in the standard form.
        /// </summary>
        public static string GenerateRandomUniqueIdString()
        {
            return SpcfFactory.Instance.CreateUniqueId().DoGenerateRandomUniqueIdString();
        }

        public override bool Equals(object o)
        {
            SpcfUniqueId other = o as SpcfUniqueId;
            return other != null && StandardFormatString == other.StandardFormatString;
        }

        public override int GetHashCode()
        {
            return StandardFormatString.GetHashCode();
        }
    }
}
