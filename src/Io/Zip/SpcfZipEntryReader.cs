/*
 * Presents a .NET stream, such as one opened for a zip entry, as a forward-only, read-only
 * SpcfStream. Read returns -1 at end of data, and ReadByte throws SpcfEofException there. Seeking,
 * peeking and writing throw SpcfInvalidOperationException, Length and Position always report 0,
 * and .NET exceptions are turned into Spcf ones.
 */
using System;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io.Zip
{
    internal class SpcfZipEntryReader : Intuit.Spc.Foundations.Portability.Io.SpcfStream
    {
        private Stream mStream;
        /// <summary>
        /// Becomes true only when Close and Dispose of the wrapped stream both complete. Read and
        /// CanRead consult it.
        /// </summary>
        private bool mClosed = false;
         
        internal SpcfZipEntryReader(Stream stream)
        {
            mStream = stream;
        }

        public override int Read(byte[] buf, int offset, int length)
        {
            EnsureOpen();
            SpcfParamValidator.CheckArrayParams(buf, offset, length);
            // A zero length returns 0 before reading, so 0 is never an end-of-data result.
            if (length == 0)
                return 0;
            try
            {
                int retInt = mStream.Read(buf, offset, length);
                // Turns the .NET end-of-stream value 0 into -1. A positive count passes through
                // unchanged.
                return retInt <=0 ? -1 : retInt;
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }

            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfIndexOutOfBoundsException(e);
            }
        }
        
        public override void Close()
        {
            try
            {
                // If Close or Dispose throws IOException, mClosed stays false and the exception
                // surfaces as SpcfIOException.
                mStream.Close();
                mStream.Dispose();
                mClosed = true;
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        private void EnsureOpen()
        {
            if (mClosed)
            {
                throw new SpcfIOException("Stream closed");
            }
        } 

        public override bool CanRead()
        {
            return !mClosed;
        }

        public override bool CanSeek()
        {
            return false;
        }

        public override bool CanWrite()
        {
            return false;
        }

        public override void Flush()
        {
        }

        /// <summary>
        /// Fixed value: the stream is not seekable, so neither its size nor its position is
        /// reported.
        /// </summary>
        public override long Length
        {
            get { return 0; }
        }

        public override long Position
        {
            get
            {
                return 0;
            }
        }

        public override byte PeekByte()
        {
            throw new SpcfInvalidOperationException("The method or operation is not implemented.");
        }

        public override byte ReadByte()
        {
            int retByte = -1;
            try
            {
                // Errors from the wrapped stream are mapped: NotSupportedException becomes
                // SpcfInvalidOperationException, disposal and IO failures become SpcfIOException,
                // and the .NET end value -1 becomes SpcfEofException.
                retByte = mStream.ReadByte();
            }
            catch (System.NotSupportedException e)
            {
                throw new SpcfInvalidOperationException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            if (retByte == -1) throw new SpcfEofException();
            return (byte)retByte;
        }

        public override long Seek(long position, SpcfSeekOriginEnum origin)
        {
            throw new SpcfInvalidOperationException("The method or operation is not implemented.");
        }

        public override void Write(byte b)
        {
            throw new SpcfInvalidOperationException("The method or operation is not implemented.");
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new SpcfInvalidOperationException("The method or operation is not implemented.");
        }
    }
}
