using System;

namespace Intuit.Spc.Foundations.Portability.Crypto
{
    public enum SpcfCryptoAlgorithmEnum
    {
        AES,
        TripleDES
    }

    public enum SpcfCipherModeEnum
    {
        CBC,
        ECB
    }

    public enum SpcfPaddingModeEnum
    {
        None,
        PKCS7
    }

    /// <summary>
    /// Transforms a block of data, encrypting or decrypting it.
    /// </summary>
    public interface ISpcfCryptoTransform
    {
        /// <summary>
        /// Transforms count bytes of input from offset as the last block, padding or unpadding it.
        /// </summary>
        byte[] TransformFinalBlock(byte[] input, int offset, int count);
    }

    /// <summary>
    /// A symmetric cipher: an algorithm, a mode and a padding, with the key and IV to use.
    /// </summary>
    public abstract class SpcfCipher
    {
        private readonly SpcfCryptoAlgorithmEnum mAlgorithm;
        private readonly SpcfCipherModeEnum mCipherMode;
        private readonly SpcfPaddingModeEnum mPadding;

        protected SpcfCipher(SpcfCryptoAlgorithmEnum algo, SpcfCipherModeEnum mode, SpcfPaddingModeEnum padding)
        {
            mAlgorithm = algo;
            mCipherMode = mode;
            mPadding = padding;
        }

        public SpcfCryptoAlgorithmEnum Algorithm
        {
            get { return mAlgorithm; }
        }

        public SpcfCipherModeEnum CipherMode
        {
            get { return mCipherMode; }
        }

        public SpcfPaddingModeEnum Padding
        {
            get { return mPadding; }
        }

        public byte[] Key { get; set; }

        /// <summary>
        /// The initialization vector, one block long; ECB does not use it.
        /// </summary>
        public byte[] IV { get; set; }

        public abstract ISpcfCryptoTransform CreateEncryptor();

        public abstract ISpcfCryptoTransform CreateDecryptor();

        public abstract byte[] GenerateRandomBytes(int totalBytes);

        public abstract bool IsWeakKey(byte[] key);
    }

    /// <summary>
    /// Reads the bytes of another stream through a cipher.
    /// </summary>
    public abstract class SpcfCryptoInputStream
    {
        public abstract void Close();

        public abstract int Read(byte[] buffer, int offset, int count);

        public abstract byte ReadByte();
    }

    /// <summary>
    /// Writes bytes through a cipher into another stream; Close writes the final block.
    /// </summary>
    public abstract class SpcfCryptoOutputStream
    {
        public abstract void Close();

        public abstract void Write(byte b);

        public abstract void Write(byte[] buffer, int offset, int count);
    }
}
