using System;

namespace Intuit.Spc.Foundations.Portability.Crypto
{
    /// <summary>
    /// A cryptographic operation failed or was set up wrongly.
    /// </summary>
    public class SpcfCryptoException : Exception
    {
        public SpcfCryptoException(string message) : base(message)
        {
        }

        public SpcfCryptoException(Exception innerException) : base(innerException.Message, innerException)
        {
        }
    }
}
