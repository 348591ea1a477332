/*
 * Declares a digest computer for one hash algorithm. It hashes a whole byte array, a slice of len
 * bytes starting at offset, or the bytes read from an SpcfStream.
 */
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.Portability.Crypto
{
    /// <summary>
    /// Names the hash function that a digest's Algorithm reports.
    /// </summary>
    public enum SpcfHashAlgorithmEnum
    {
        MD5,
        SHA1,
        SHA256,
        SHA512
    }

    /// <summary>
    /// Computes a message digest with one hash algorithm.
    /// </summary>
    public abstract class SpcfMessageDigest
    {
        public abstract SpcfHashAlgorithmEnum Algorithm { get; }

        public abstract byte[] ComputeDigest(byte[] input);

        public abstract byte[] ComputeDigest(byte[] input, int offset, int len);

        public abstract byte[] ComputeDigest(SpcfStream inputStream);
    }
}
