using System;

using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.Portability.Io.Zip
{
    /// <summary>
    /// A zip archive could not be read or written.
    /// </summary>
    public class SpcfZipException : SpcfIOException
    {
        public SpcfZipException(Exception innerException) : base(innerException)
        {
        }
    }
}
