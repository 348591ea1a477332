using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Io.Zip;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
    /// <summary>
    /// Writes a zip archive to a SpcfStream over SharpZipLib's ZipOutputStream.
    /// </summary>
    public class SpcfZipWriterImpl : SpcfZipWriter
    {
        private readonly ZipOutputStream mPlatformSpecific;

        public SpcfZipWriterImpl(SpcfStream zipOut)
        {
            SpcfParamValidator.CheckIsNotNull(zipOut, "zipOut");
            mPlatformSpecific = new ZipOutputStream(new SpcfNativeStream(zipOut));
        }

        /// <summary>
        /// Starts an entry, closing the one before; the entry must come from this layer.
        /// </summary>
        public override void PutNextEntry(SpcfZipEntry entry)
        {
            SpcfParamValidator.CheckIsNotNull(entry, "entry");
            Do(() => mPlatformSpecific.PutNextEntry(((SpcfZipEntryImpl)entry).ToSpecific()));
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            SpcfParamValidator.CheckArrayParams(buffer, offset, count);
            Do(() => mPlatformSpecific.Write(buffer, offset, count));
        }

        public override void CloseEntry()
        {
            Do(() => mPlatformSpecific.CloseEntry());
        }

        public override void Close()
        {
            Do(() => mPlatformSpecific.Close());
        }

        public ZipOutputStream ToSpecific()
        {
            return mPlatformSpecific;
        }

        /// <summary>
        /// Runs one archive call, reporting a zip format failure as SpcfZipException and an IO
        /// failure or a call out of order as SpcfIOException.
        /// </summary>
        private static void Do(Action write)
        {
            try
            {
                write();
            }
            catch (ZipException e)
            {
                throw new SpcfZipException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (InvalidOperationException e)
            {
                throw new SpcfIOException(e);
            }
        }
    }
}
