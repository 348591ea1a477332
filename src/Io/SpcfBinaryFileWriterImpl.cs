/*
 * Writes a file as a stream of big-endian primitives for the SpcfBinaryFileWriter contract. Each
 * constructor opens the file through one of two creation helpers, either truncating it or
 * appending to its end according to the append flag (false when not given). The stream is wrapped
 * in an SpcfBEBinaryWriter with UTF-16BE for chars, and a failure to open is reported as
 * SpcfIOException. Every write forwards to that writer and turns I/O or disposed-stream errors
 * into SpcfIOException. Output can stay in buffers until Flush or Close.
 */
using System;
using System.IO;
using System.Security;

using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.Portability.Threading;
using Intuit.Spc.Foundations.PortabilitySpecific;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    public class SpcfBinaryFileWriterImpl : SpcfBinaryFileWriter
    {
        /// <summary>
        /// Set once by a constructor; every Write, Flush and Close goes through it, and ToSpecific
        /// hands out this same instance.
        /// </summary>
        private SpcfBEBinaryWriter mWriter;
        
        protected void CreateSpcfBinaryFileWriter(FileInfo file, bool append)
        {
            System.Text.Encoding jframeEncoding = SpcfEncodingUtility.GetEncoding(SpcfEncoding.UTF_16BE.Encoding);
            // FileMode.Append creates the file if missing and positions at its end, opening it
            // write-only with this FileStream constructor; FileMode.Create makes a new file or
            // truncates an existing one to zero length.
            if (append)
            {
                this.mWriter
                    = new SpcfBEBinaryWriter(
                            new FileStream
                        (
                            file.FullName,
                            FileMode.Append
                            ),
                        jframeEncoding);
            }
            else
            {
             
                this.mWriter
                    = new SpcfBEBinaryWriter(
                            new FileStream
                        (
                            file.FullName,
                            FileMode.Create
                            ),
                        jframeEncoding);
            }
        }
        /// <summary>
        /// Makes the same choice as the FileInfo overload but takes the path directly; the SpcfFile
        /// and string constructors use it.
        /// </summary>
        protected void CreateSpcfBinaryFileWriter(string fileName, bool append)
        {
            System.Text.Encoding jframeEncoding = SpcfEncodingUtility.GetEncoding(SpcfEncoding.UTF_16BE.Encoding);
            if (append)
            {
                this.mWriter
                    = new SpcfBEBinaryWriter(
                            new FileStream
                        (
                            fileName,
                            FileMode.Append
                            ),
                        jframeEncoding);
            }
            else
            {

                this.mWriter
                    = new SpcfBEBinaryWriter(
                            new FileStream
                        (
                            fileName,
                            FileMode.Create
                            ),
                        jframeEncoding);
            }
        }

        public SpcfBinaryFileWriterImpl(FileInfo file)
        {
            // ArgumentException for a bad path, IOException for a locked file or missing
            // directory, SecurityException for denied permission; unlike the reader, all three
            // become SpcfIOException rather than a not-found exception.
            try
            {
                // Without an append flag the file is truncated.
                this.CreateSpcfBinaryFileWriter(file, false);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public SpcfBinaryFileWriterImpl(FileInfo file, bool append)
        {
            try
            {
                this.CreateSpcfBinaryFileWriter(file, append);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public SpcfBinaryFileWriterImpl(SpcfFile file)
        {
            try
            {
                this.CreateSpcfBinaryFileWriter(file.FullName, false);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public SpcfBinaryFileWriterImpl(SpcfFile file, bool append)
        {
            
            try
            {
                // Passes the SpcfFile's FullName to the string overload.
                this.CreateSpcfBinaryFileWriter(file.FullName, append);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public SpcfBinaryFileWriterImpl(String fileName)
        {
            try
            {
                this.CreateSpcfBinaryFileWriter(fileName, false);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public SpcfBinaryFileWriterImpl(String fileName, bool append)
        {
            try
            {
                this.CreateSpcfBinaryFileWriter(fileName, append);
            }
            catch (ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Returns the live writer; writes through it interleave with this wrapper's writes on the
        /// same stream.
        /// </summary>
        public SpcfBEBinaryWriter ToSpecific()
        {
            return this.mWriter;
        }
        public override void Write(sbyte abyte)
        {
            try
            {
                // Writes exactly one byte, e.g. -1 goes out as 0xFF.
                this.mWriter.Write(abyte);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(sbyte[] abuf, int offset, int length)
        {
            try
            {
                // The whole sbyte array is copied to bytes, then only length bytes from offset are
                // written; e.g. {-1, 5, 7} with offset 1 and length 2 writes 05 07. An offset or
                // length outside the array raises ArgumentException, which is not translated.
                int cnumbytes = abuf.Length;
                byte[] buf = new byte[cnumbytes];
                for (int i = 0; i < cnumbytes; i++)
                    buf[i] = (byte)abuf[i];

                this.mWriter.Write(buf, offset, length);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(bool abool)
        {
            try
            {
                // BinaryWriter stores a bool as one byte, 1 for true and 0 for false.
                this.mWriter.Write(abool);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(char achar)
        {
            try
            {
                // Encoded as UTF-16BE by the base BinaryWriter, so 'A' becomes 00 41.
                this.mWriter.Write(achar);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(double adouble)
        {
            try
            {
                // Goes to the big-endian override in SpcfBEBinaryWriter, as do the float, int,
                // long and short writes below.
                this.mWriter.Write(adouble);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(float afloat)
        {
            try
            {
                this.mWriter.Write(afloat);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(int aint)
        {
            try
            {
                // For example 1 is written as 00 00 00 01.
                this.mWriter.Write(aint);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
        public override void Write(long along)
        {
            try
            {
                this.mWriter.Write(along);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(short ashort)
        {
            try
            {
                this.mWriter.Write(ashort);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Close()
        {
            try
            {
                // Closing the BinaryWriter flushes it and closes the FileStream it owns.
                this.mWriter.Close();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Flush()
        {
            try
            {
                // Pushes buffered bytes into the file without closing it.
                this.mWriter.Flush();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

    }
}
