using System.Security.Cryptography;
using Intuit.Spc.Foundations.Portability.Crypto;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Crypto
{
    /// <summary>
    /// Wraps a .NET HashAlgorithm chosen from the portable algorithm enum.
    /// </summary>
    public class SpcfMessageDigestImpl : SpcfMessageDigest
    {
        private HashAlgorithm mHash;
        private SpcfHashAlgorithmEnum mAlgo;

        /// <summary>
        /// Create a digester for a designated algorithm type
        /// 
        /// see: http://msdn.microsoft.com/en-us/library/system.security.cryptography.hashalgorithm.aspx
        /// </summary>
        /// <param name="algo"></param>
        public SpcfMessageDigestImpl(SpcfHashAlgorithmEnum algo)
        {
            SpcfParamValidator.CheckIsNotNull(algo, "algo");

            if (algo == SpcfHashAlgorithmEnum.MD5)
            {
                // MD5.Create returns the platform's default MD5 implementation.
                mHash = System.Security.Cryptography.MD5.Create();
            }
            else if (algo == SpcfHashAlgorithmEnum.SHA1)
            {
                mHash = new SHA1Managed();
            }
            else if (algo == SpcfHashAlgorithmEnum.SHA256)
            {
                mHash = new SHA256Managed();
            } 
            else if (algo == SpcfHashAlgorithmEnum.SHA512) 
            {
                mHash = new SHA512Managed();
            }
            // The enum is kept so that Algorithm reports what the caller asked for.
            mAlgo = algo;
        }

        /// <summary>
        /// The algorithm this object was created with   
        /// </summary>
        public override SpcfHashAlgorithmEnum Algorithm
        {
            get { return mAlgo; }
        }

        /// <summary>
        /// Compute a one-pass row based digest.
        /// 
        /// Notice when using this method, you can't get digest resulst after 
        /// multiple passes
        /// </summary>
        /// <param name="input"></param>
        /// <returns>byte[] containing digest</returns>
        public override byte[] ComputeDigest(byte[] input)
        {
            SpcfParamValidator.CheckIsNotNull(input, "input");

            // ComputeHash resets the algorithm after each call, so every call digests only its own
            // input. A HashAlgorithm instance is not safe to use from several threads at once.
            return mHash.ComputeHash(input);
        }

        /// <summary>
        /// Compute a one-pass row based digest.
        /// 
        /// Notice when using this method, you can't get digest resulst after 
        /// multiple passes
        /// </summary>
        /// <param name="input"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns>byte[] containing digest</returns>
        public override byte[] ComputeDigest(byte[] input, int offset, int len)
        {
            // The offset and length are checked against the array first, so bad ranges raise the
            // portable exception.
            SpcfParamValidator.CheckArrayParams(input, offset, len);

            return mHash.ComputeHash(input, offset, len);
        }

        /// <summary>
        /// Compute a one-pass row based digest.
        /// 
        /// Notice when using this method, you can't get digest resulst after 
        /// multiple passes
        /// </summary>
        /// <param name="inputStream"></param>
        /// <returns>byte[] containing digest</returns>
        public override byte[] ComputeDigest(SpcfStream inputStream)
        {
            SpcfParamValidator.CheckIsNotNull(inputStream, "inputStream");

            try
            {
                // The portable stream is adapted to a .NET Stream, and ComputeHash reads it to the
                // end.
                return mHash.ComputeHash(new SpcfNativeStream(inputStream));
            }
            catch (SpcfInvalidOperationException ioe)
            {
                // A read failure is reported to callers as the portable I/O exception.
                throw new SpcfIOException(ioe);
            }
        }
    }
}
