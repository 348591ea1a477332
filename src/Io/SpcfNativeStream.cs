/*
 * Lets .NET readers, writers and zip streams work on a portable SpcfStream by forwarding each
 * Stream member to it. Capability flags, Length, Flush, Write and Seek pass straight through,
 * Position's setter becomes a seek from the start, and Read maps the portable end-of-stream value.
 * SetLength is not available. The text reader, text writer and zip reader and writer in this layer
 * each wrap their stream in one of these, so closing them reaches the SpcfStream through Dispose.
 */
using System;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// A .NET Stream over a SpcfStream, for .NET classes that read or write streams. Disposing it
    /// closes the SpcfStream.
    /// </summary>
    public class SpcfNativeStream : Stream
    {
        private readonly SpcfStream mStream;

        public SpcfNativeStream(SpcfStream stream)
        {
            SpcfParamValidator.CheckIsNotNull(stream, "stream");
            mStream = stream;
        }

        public SpcfStream ToSpecific()
        {
            return mStream;
        }

        public override bool CanRead
        {
            get { return mStream.CanRead(); }
        }

        public override bool CanSeek
        {
            get { return mStream.CanSeek(); }
        }

        public override bool CanWrite
        {
            get { return mStream.CanWrite(); }
        }

        public override long Length
        {
            get { return mStream.Length; }
        }

        public override long Position
        {
            get { return mStream.Position; }
            // Setting Position is a seek relative to the start, so Position = 10 places the stream
            // at byte 10.
            set { mStream.Seek(value, SpcfSeekOriginEnum.BEGIN); }
        }

        public override void Flush()
        {
            mStream.Flush();
        }

        /// <summary>
        /// The portable end-of-stream value -1 becomes .NET's 0.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = mStream.Read(buffer, offset, count);
            return read < 0 ? 0 : read;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // Begin and End map to their portable values; any other origin, in practice
            // SeekOrigin.Current, maps to CURRENT.
            SpcfSeekOriginEnum spcfOrigin = origin == SeekOrigin.Begin ? SpcfSeekOriginEnum.BEGIN
                : origin == SeekOrigin.End ? SpcfSeekOriginEnum.END : SpcfSeekOriginEnum.CURRENT;
            return mStream.Seek(offset, spcfOrigin);
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            mStream.Write(buffer, offset, count);
        }

        protected override void Dispose(bool disposing)
        {
            // Only an explicit Dispose or Close closes the SpcfStream; a call with disposing false
            // leaves it open.
            if (disposing)
            {
                mStream.Close();
            }
            base.Dispose(disposing);
        }
    }
}
