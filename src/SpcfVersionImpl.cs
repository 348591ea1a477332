/*
 * Wraps one parsed System.Version, and comparison, equality, hashing and printing all delegate to
 * it. The constructor turns the .NET parse failures it catches into SpcfIllegalArgumentException,
 * and ToSpecific hands out the wrapped value.
 */
using System;
using Intuit.Spc.Foundations.Portability;

namespace Intuit.Spc.Foundations.PortabilitySpecific
{
    /// <summary>
    /// A version number over System.Version: two to four dot-separated numbers.
    /// </summary>
    [Serializable]
    public class SpcfVersionImpl : SpcfVersion
    {
        private readonly Version mVersion;

        /// <summary>
        /// Parses ver; null gives SpcfArgumentNullException and a malformed text
        /// SpcfIllegalArgumentException.
        /// </summary>
        public SpcfVersionImpl(String ver)
        {
            SpcfParamValidator.CheckIsNotNull(ver, "ver");
            try
            {
                // Version throws ArgumentException for fewer than two or more than four parts (a
                // negative part gives its subclass ArgumentOutOfRangeException), FormatException
                // for a non-numeric part, and OverflowException for a part beyond Int32.
                mVersion = new Version(ver);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (FormatException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
            catch (OverflowException e)
            {
                throw new SpcfIllegalArgumentException(e);
            }
        }

        public Version ToSpecific()
        {
            return mVersion;
        }

        /// <summary>
        /// Compares part by part, so "1.10" is later than "1.9".
        /// </summary>
        public override int CompareTo(object o)
        {
            SpcfParamValidator.CheckIsNotNull(o, "o");
            SpcfVersionImpl other = o as SpcfVersionImpl;
            if (other == null)
            {
                throw new SpcfClassCastException();
            }
            // An absent build or revision counts as -1, so "1.2" sorts before "1.2.0".
            return mVersion.CompareTo(other.mVersion);
        }

        public override bool Equals(object o)
        {
            SpcfVersionImpl other = o as SpcfVersionImpl;
            // A null or foreign object gives false instead of the exceptions that CompareTo
            // throws.
            return other != null && mVersion.Equals(other.mVersion);
        }

        public override int GetHashCode()
        {
            return mVersion.GetHashCode();
        }

        public override string ToString()
        {
            return mVersion.ToString();
        }
    }
}
