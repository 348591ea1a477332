/*
 * Writes data through a .NET CryptoStream in write mode, encrypting or decrypting it on its way to
 * a wrapped SpcfStream. The first constructor builds the transform from the cipher and adapts the
 * SpcfStream with SpcfNativeStream; the second wraps a CryptoStream built elsewhere. Write calls
 * feed the transform, and Close ends the stream and marks this object closed, so every later Write
 * or Close fails with SpcfIOException. Platform exceptions from writing or closing are rethrown as
 * SpcfIOException.
 */
using System;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Crypto;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;
using System.Security.Cryptography;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Crypto
{
    public class SpcfCryptoOutputStreamImpl : SpcfCryptoOutputStream, IDisposable
    {
        private CryptoStream mPlatformSpecific;
        /// <summary>
        /// Set only after a successful Close. If closing throws an IOException or
        /// CryptographicException it stays false, so Close can be called again.
        /// </summary>
        private bool mStreamIsClosed;

        public SpcfCryptoOutputStreamImpl(SpcfStream stream, SpcfCipher cipher, bool encrypt)
        {
            SpcfParamValidator.CheckIsNotNull(stream, "stream");
            SpcfParamValidator.CheckIsNotNull(cipher, "cipher");

            if (!stream.CanWrite())
            {
                throw new SpcfIllegalArgumentException("Binary stream must be writable.");
            }

            // With no padding, data whose length is not a whole number of cipher blocks could not
            // be finished, so such ciphers are refused up front.
            if (cipher.Padding == SpcfPaddingModeEnum.None)
            {
                throw new SpcfCryptoException("Padding mode should be other than None for crypto streams.");
            }


            // Only SpcfCipherImpl is accepted; any other SpcfCipher fails this cast with
            // InvalidCastException.
            SpcfCipherImpl theCipher = (SpcfCipherImpl)cipher;
            SymmetricAlgorithm algorithm = theCipher.ToPlatformSpecific();
            
            try
            {
                ICryptoTransform transform = null;
                if (encrypt)
                {
                    transform = algorithm.CreateEncryptor();
                }
                else
                {
                    transform = algorithm.CreateDecryptor();
                }

                // CryptoStreamMode.Write pushes transformed bytes into the SpcfStream as blocks
                // fill, rather than reading from it.
                mPlatformSpecific = new CryptoStream(new SpcfNativeStream(stream), transform, CryptoStreamMode.Write);
            }
            catch (CryptographicException ex)
            {
                throw new SpcfCryptoException(ex);
            }
        }

        public SpcfCryptoOutputStreamImpl(CryptoStream platformSpecific)
        {
            SpcfParamValidator.CheckIsNotNull(platformSpecific, "platformSpecific");
            mPlatformSpecific = platformSpecific;
        }

        public override void Close()
        {
            ValidateCryptoStreamIsOpen();

            try
            {
                try
                {
                    // Closing a CryptoStream writes the last, padded block and closes the stream
                    // beneath it, so the output is incomplete until Close runs.
                    mPlatformSpecific.Close();
                    mPlatformSpecific.Dispose();
                }
                catch (IndexOutOfRangeException)
                {
                    // an IndexOutOfRangeException is thrown if we do not write to the output stream?
                }

                mStreamIsClosed = true;
            }
            catch (System.IO.IOException ex)
            {
                throw new SpcfIOException(ex);
            }
            catch (CryptographicException ex)
            {
                throw new SpcfIOException(ex);
            }
        }

        public override void Write(byte b)
        {
            ValidateCryptoStreamIsOpen();

            try
            {
                mPlatformSpecific.WriteByte(b);
            }
            catch (System.IO.IOException ex)
            {
                throw new SpcfIOException(ex);
            }
            catch (ObjectDisposedException ex)
            {
                throw new SpcfIOException(ex);
            }
            catch (CryptographicException ex)
            {
                throw new SpcfIOException(ex);
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            ValidateCryptoStreamIsOpen();
            // Checks the buffer, offset and count before any byte reaches the transform.
            SpcfParamValidator.CheckArrayParams(buffer, offset, count);

            try
            {
                mPlatformSpecific.Write(buffer, offset, count);
            }
            catch (System.IO.IOException ex)
            {
                throw new SpcfIOException(ex);
            }
            catch (ObjectDisposedException ex)
            {
                throw new SpcfIOException(ex);
            }
            catch (CryptographicException ex)
            {
                throw new SpcfIOException(ex);
            }
        }

        public CryptoStream ToSpecific()
        {
            // Writing or closing through the returned stream bypasses the mStreamIsClosed check.
            return mPlatformSpecific;
        }

        void IDisposable.Dispose()
        {
            try
            {
                // A second Dispose, or a Dispose after Close, hits the closed check, and that
                // exception is swallowed below.
                Close();
            }
            catch
            {
                // we are in a dispose, don't worry about errors
            }
        }

        private void ValidateCryptoStreamIsOpen()
        {
            if (mStreamIsClosed)
            {
                throw new SpcfIOException("Stream is closed.");
            }
        }
    }
}
