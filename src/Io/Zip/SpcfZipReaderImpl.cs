/*
 * Walks a zip archive held in a portable stream. GetNextEntry moves to the next entry, and Read
 * then returns that entry's decompressed bytes until it reports -1, after which the caller moves
 * on. SharpZipLib's zip errors become SpcfZipException and its IO errors SpcfIOException. Close
 * closes the input stream and, through SpcfNativeStream, the SpcfStream.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Io.Zip;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
    /// <summary>
    /// Reads a zip archive from a SpcfStream over SharpZipLib's ZipInputStream.
    /// </summary>
    public class SpcfZipReaderImpl : SpcfZipReader
    {
        private readonly ZipInputStream mPlatformSpecific;

        public SpcfZipReaderImpl(SpcfStream zipIn)
        {
            SpcfParamValidator.CheckIsNotNull(zipIn, "zipIn");
            mPlatformSpecific = new ZipInputStream(new SpcfNativeStream(zipIn));
        }

        public override SpcfZipEntry GetNextEntry()
        {
            try
            {
                ZipEntry entry = mPlatformSpecific.GetNextEntry();
                // SharpZipLib returns null after the last entry, and that null is passed on rather
                // than wrapped.
                return entry == null ? null : new SpcfZipEntryImpl(entry);
            }
            catch (ZipException e)
            {
                throw new SpcfZipException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Returns -1 at the end of the entry, and 0 only when count is 0.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            SpcfParamValidator.CheckArrayParams(buffer, offset, count);
            // Answered before reading, because 0 from the stream marks the end of the entry and
            // would otherwise become -1.
            if (count == 0)
                return 0;
            try
            {
                int read = mPlatformSpecific.Read(buffer, offset, count);
                return read <= 0 ? -1 : read;
            }
            catch (ZipException e)
            {
                throw new SpcfZipException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Close()
        {
            try
            {
                mPlatformSpecific.Close();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public ZipInputStream ToSpecific()
        {
            return mPlatformSpecific;
        }
    }
}
