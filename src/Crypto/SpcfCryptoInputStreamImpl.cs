/*
 * Encrypts or decrypts data as it is read from an SpcfStream, by layering a .NET CryptoStream in
 * read mode over an adapter around the source stream. The cipher's symmetric algorithm supplies
 * the transform. Read returns -1 at end of data, ReadByte throws SpcfEofException there instead,
 * and platform exceptions surface as SpcfIOException. Once Close succeeds, any further Read,
 * ReadByte or Close call throws.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Crypto;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Crypto
{
    public class SpcfCryptoInputStreamImpl : SpcfCryptoInputStream, System.IDisposable
    {
        private CryptoStream mPlatformSpecific;
        /// <summary>
        /// Set only after the CryptoStream closes without an IOException or CryptographicException.
        /// ValidateCryptoStreamIsOpen checks it.
        /// </summary>
        private bool mStreamIsClosed = false;

        public SpcfCryptoInputStreamImpl(SpcfStream stream, SpcfCipher cipher, bool encrypt)
        {
            SpcfParamValidator.CheckIsNotNull(stream, "stream");
            SpcfParamValidator.CheckIsNotNull(cipher, "cipher");

            if (!stream.CanRead())
            {
                throw new SpcfIllegalArgumentException("Binary stream must be readable.");
            }
            // A cipher whose padding mode is None is refused here, before any transform is
            // created.
            if (cipher.Padding == SpcfPaddingModeEnum.None)
            {
                throw new SpcfCryptoException("Padding mode should be other than None for crypto streams.");
            }

            // The cast requires the cipher to be an SpcfCipherImpl. Any other SpcfCipher
            // implementation fails with InvalidCastException.
            SpcfCipherImpl cipherImpl = (SpcfCipherImpl)cipher;
            SymmetricAlgorithm platformSpecific = cipherImpl.ToPlatformSpecific();
            try
            {
                ICryptoTransform transform = null;
                if (encrypt)
                {
                    transform = platformSpecific.CreateEncryptor();
                }
                else
                {
                    transform = platformSpecific.CreateDecryptor();
                }
                // The encrypt flag chooses between the encryptor and the decryptor.
                // SpcfNativeStream presents the SpcfStream as a .NET Stream so the CryptoStream
                // can pull bytes from it.
                mPlatformSpecific = new CryptoStream(new SpcfNativeStream(stream), transform, CryptoStreamMode.Read);
            }
            catch (CryptographicException e)
            {
                throw new SpcfCryptoException(e);
            }
        }

        public SpcfCryptoInputStreamImpl(CryptoStream platformSpecific)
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
                 // An IndexOutOfRangeException while closing is ignored, and the stream still
                 // counts as closed.
                 mPlatformSpecific.Close();
                 mPlatformSpecific.Dispose();
                }
                catch (IndexOutOfRangeException)
                {
                }

                mStreamIsClosed = true;
            }
            catch (System.IO.IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (CryptographicException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            ValidateCryptoStreamIsOpen();
            SpcfParamValidator.CheckArrayParams(buffer, offset, count);

            // A zero count returns 0 without touching the CryptoStream, so 0 never signals end of
            // data.
            if (count == 0)
            {
                return 0;
            }

            try
            {
                int read = 0;
                try
                {
                    read = mPlatformSpecific.Read(buffer, offset, count);
                }
                catch (IndexOutOfRangeException)
                {
                    // An IndexOutOfRangeException from the CryptoStream is treated as end of data.
                    read = -1;
                }

                // A call that yields 10 bytes returns 10. Once the data is exhausted, the .NET
                // result 0 becomes -1.
                return read <= 0 ? -1 : read;
            }
            catch (System.IO.IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            catch (CryptographicException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override byte ReadByte()
        {
            ValidateCryptoStreamIsOpen();
            try
            {
                int readbyte = mPlatformSpecific.ReadByte();
                if (readbyte == -1)
                {
                    throw new SpcfEofException();
                }

                return (byte)readbyte;
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.IO.IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (CryptographicException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IndexOutOfRangeException e)
            {
                // Here IndexOutOfRangeException is reported as end of data, the same as a -1 from
                // the CryptoStream.
                throw new SpcfEofException(e);
            }
        }

        void System.IDisposable.Dispose()
        {
            // Swallows every exception, including the SpcfIOException that Close throws on an
            // already closed stream, so Dispose can follow an explicit Close.
            try
            {
                Close();
            }
            catch
            {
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
