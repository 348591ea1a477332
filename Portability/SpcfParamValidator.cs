using System;

namespace Intuit.Spc.Foundations.Portability
{
    /// <summary>
    /// Argument checks shared by the implementations, each throwing the library's own exception.
    /// </summary>
    public static class SpcfParamValidator
    {
        /// <summary>
        /// Throws SpcfArgumentNullException when o is null.
        /// </summary>
        public static void CheckIsNotNull(object o, string name)
        {
            if (o == null)
            {
                throw new SpcfArgumentNullException(name);
            }
        }

        /// <summary>
        /// A null buffer throws SpcfArgumentNullException; an offset or count that does not lie
        /// inside the buffer throws SpcfIndexOutOfBoundsException.
        /// </summary>
        public static void CheckArrayParams(Array buffer, int offset, int count)
        {
            CheckIsNotNull(buffer, "buffer");
            if (offset < 0 || count < 0 || offset > buffer.Length - count)
            {
                throw new SpcfIndexOutOfBoundsException("offset " + offset + " and count " + count +
                    " do not fit an array of length " + buffer.Length);
            }
        }

        /// <summary>
        /// Null throws SpcfArgumentNullException; an empty or all-white-space string throws
        /// SpcfArgumentOutOfRangeException.
        /// </summary>
        public static void CheckIsNotNullOrBlankString(string s, string name)
        {
            CheckIsNotNull(s, name);
            if (s.Trim().Length == 0)
            {
                throw new SpcfArgumentOutOfRangeException(name, "blank string");
            }
        }

        /// <summary>
        /// Null throws SpcfArgumentNullException; an empty string throws
        /// SpcfArgumentOutOfRangeException.
        /// </summary>
        public static void CheckIsNotNullOrEmptyString(string s, string name)
        {
            CheckIsNotNull(s, name);
            if (s.Length == 0)
            {
                throw new SpcfArgumentOutOfRangeException(name, "empty string");
            }
        }
    }
}
