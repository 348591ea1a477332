using System;

namespace Intuit.Spc.Foundations.Portability.Io
{
    /// <summary>
    /// An input or output operation failed.
    /// </summary>
    public class SpcfIOException : Exception
    {
        public SpcfIOException()
        {
        }

        public SpcfIOException(string message) : base(message)
        {
        }

        public SpcfIOException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }

    /// <summary>
    /// A file could not be opened.
    /// </summary>
    public class SpcfFileNotFoundException : SpcfIOException
    {
        public SpcfFileNotFoundException()
        {
        }

        public SpcfFileNotFoundException(Exception innerException) : base(innerException)
        {
        }
    }

    /// <summary>
    /// The end of a stream was reached before the data asked for.
    /// </summary>
    public class SpcfEofException : SpcfIOException
    {
        public SpcfEofException()
        {
        }

        public SpcfEofException(Exception innerException) : base(innerException)
        {
        }
    }

    /// <summary>
    /// A byte order or character encoding is not supported.
    /// </summary>
    public class SpcfUnsupportedEncodingException : SpcfIOException
    {
        public SpcfUnsupportedEncodingException(string message) : base(message)
        {
        }
    }
}
