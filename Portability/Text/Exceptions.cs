using System;

namespace Intuit.Spc.Foundations.Portability.Text
{
    /// <summary>
    /// A pattern or a text does not have the expected format.
    /// </summary>
    public class SpcfFormatException : Exception
    {
        public SpcfFormatException()
        {
        }

        public SpcfFormatException(string message) : base(message)
        {
        }

        public SpcfFormatException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
