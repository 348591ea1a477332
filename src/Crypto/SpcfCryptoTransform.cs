using System;
using System.Security.Cryptography;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Crypto;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Crypto
{
    /// <summary>
    /// An encryptor or decryptor over a .NET ICryptoTransform.
    /// </summary>
    public class SpcfCryptoTransform : ISpcfCryptoTransform
    {
        private readonly ICryptoTransform mPlatformSpecific;

        public SpcfCryptoTransform(ICryptoTransform transform)
        {
            SpcfParamValidator.CheckIsNotNull(transform, "transform");
            mPlatformSpecific = transform;
        }

        /// <summary>
        /// Bad padding or, without padding, a length that is not a whole number of blocks gives
        /// SpcfCryptoException.
        /// </summary>
        public byte[] TransformFinalBlock(byte[] input, int offset, int count)
        {
            SpcfParamValidator.CheckArrayParams(input, offset, count);
            try
            {
                return mPlatformSpecific.TransformFinalBlock(input, offset, count);
            }
            catch (CryptographicException e)
            {
                throw new SpcfCryptoException(e);
            }
        }

        public ICryptoTransform ToSpecific()
        {
            return mPlatformSpecific;
        }
    }
}
