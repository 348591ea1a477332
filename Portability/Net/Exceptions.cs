using System;

using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.Portability.Net
{
    /// <summary>
    /// A URL could not be parsed or names an unsupported protocol.
    /// </summary>
    public class SpcfMalformedURLException : SpcfIOException
    {
        public SpcfMalformedURLException()
        {
        }

        public SpcfMalformedURLException(string message) : base(message)
        {
        }

        public SpcfMalformedURLException(Exception innerException) : base(innerException)
        {
        }
    }
}
