using System;

namespace Intuit.Spc.Foundations.Portability
{
    /// <summary>
    /// A required argument was null.
    /// </summary>
    public class SpcfArgumentNullException : Exception
    {
        public SpcfArgumentNullException(string paramName) : base(paramName + " must not be null")
        {
        }

        public SpcfArgumentNullException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// An argument lies outside the values the member accepts.
    /// </summary>
    public class SpcfArgumentOutOfRangeException : Exception
    {
        public SpcfArgumentOutOfRangeException(string paramName, string message) : base(paramName + ": " + message)
        {
        }
    }

    /// <summary>
    /// An object is not of the type an operation needs.
    /// </summary>
    public class SpcfClassCastException : Exception
    {
        public SpcfClassCastException()
        {
        }

        public SpcfClassCastException(Exception innerException) : base(innerException.Message, innerException)
        {
        }

        public SpcfClassCastException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// An argument has a value the member does not accept.
    /// </summary>
    public class SpcfIllegalArgumentException : Exception
    {
        public SpcfIllegalArgumentException()
        {
        }

        public SpcfIllegalArgumentException(string message) : base(message)
        {
        }

        public SpcfIllegalArgumentException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// An object is not in a state that allows the call.
    /// </summary>
    public class SpcfIllegalStateException : Exception
    {
        public SpcfIllegalStateException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// An index or range lies outside the object it addresses.
    /// </summary>
    public class SpcfIndexOutOfBoundsException : Exception
    {
        public SpcfIndexOutOfBoundsException()
        {
        }

        public SpcfIndexOutOfBoundsException(string message) : base(message)
        {
        }

        public SpcfIndexOutOfBoundsException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// The object does not support the call, for example a write to a read-only stream.
    /// </summary>
    public class SpcfInvalidOperationException : Exception
    {
        public SpcfInvalidOperationException()
        {
        }

        public SpcfInvalidOperationException(string message) : base(message)
        {
        }

        public SpcfInvalidOperationException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// A null reference was used where an object is required.
    /// </summary>
    public class SpcfNullPointerException : Exception
    {
        public SpcfNullPointerException()
        {
        }

        public SpcfNullPointerException(string message) : base(message)
        {
        }

        public SpcfNullPointerException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// The object does not support the operation, for example a change to a read-only collection.
    /// </summary>
    public class SpcfUnsupportedOperationException : Exception
    {
        public SpcfUnsupportedOperationException()
        {
        }

        public SpcfUnsupportedOperationException(string message) : base(message)
        {
        }

        public SpcfUnsupportedOperationException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
