/*
 * Reads a file as a stream of big-endian primitives for the SpcfBinaryFileReader contract. Each
 * constructor opens the file read-only while letting others read and write it, wraps it in an
 * SpcfBEBinaryReader whose chars are decoded as UTF-16BE, and reports a failure to open as
 * SpcfFileNotFoundException. Each read then forwards to that reader and rethrows I/O and
 * disposed-stream errors as SpcfIOException. After Close, the reads fail with SpcfIOException
 * because the reader is disposed.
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
    public class SpcfBinaryFileReaderImpl : SpcfBinaryFileReader
    {
        /// <summary>
        /// Created once by a constructor and used by every read; ToSpecific hands out this same
        /// instance.
        /// </summary>
        private SpcfBEBinaryReader mReader;

        protected void CreateSpcfBinaryFileReader(FileInfo file)
        {
            // Only ReadChar depends on this encoding; the other reads take raw bytes.
            System.Text.Encoding
                jframeEncoding 
                    = SpcfEncodingUtility.GetEncoding(SpcfEncoding.UTF_16BE.Encoding);

            // FileMode.Open requires the file to exist; a missing file raises
            // FileNotFoundException, an IOException, which the constructors turn into
            // SpcfFileNotFoundException.
            this.mReader =
                new SpcfBEBinaryReader
                (
                    new FileStream(
                        file.FullName,
                        FileMode.Open,
                        FileAccess.Read,
                        FileShare.ReadWrite
                        ),
                    jframeEncoding
                    );
        }
        /// <summary>
        /// Same as the FileInfo overload but takes the path directly; the string and SpcfFile
        /// constructors use it.
        /// </summary>
        protected void CreateSpcfBinaryFileReader(string fileName)
        {
            System.Text.Encoding jframeEncoding = SpcfEncodingUtility.GetEncoding(SpcfEncoding.UTF_16BE.Encoding);
            this.mReader = new SpcfBEBinaryReader(
                    new FileStream(
                        fileName,
                        FileMode.Open,
                        FileAccess.Read,
                        FileShare.ReadWrite
                        ),
                    jframeEncoding
                    );
        }

        public SpcfBinaryFileReaderImpl(FileInfo file)
        {
            // ArgumentException covers a malformed or empty path, IOException a missing file or
            // sharing conflict, SecurityException a denied permission; all three become
            // SpcfFileNotFoundException.
            try
            {
                this.CreateSpcfBinaryFileReader(file);
            }
            catch (ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        public SpcfBinaryFileReaderImpl(SpcfFile file)
        {
            
            try
            {
                // Opens by the SpcfFile's FullName through the string overload.
                this.CreateSpcfBinaryFileReader(file.FullName);
            }
            catch (ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }



        public SpcfBinaryFileReaderImpl(string fileName)
        {
            try
            {
                this.CreateSpcfBinaryFileReader(fileName);
            }

            catch (ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Returns the live reader; reading from it advances the same stream position these wrapper
        /// methods use.
        /// </summary>
        public SpcfBEBinaryReader ToSpecific()
        {
            return this.mReader;
        }
        public override void Close()
        {
            try
            {
                // Closing the BinaryReader also closes the FileStream it owns.
                this.mReader.Close();
            }
            catch (IOException e)
            {

                throw new SpcfIOException(e);
            }
        }

        public override int Read()
        {
            int val = -1;
            try
            {
                // BinaryReader.ReadByte yields 0 to 255 as an int, e.g. 200 stays 200 here, unlike
                // the sbyte ReadByte below.
                val = this.mReader.ReadByte();
            }
            catch (EndOfStreamException)
            {
                // EndOfStreamException derives from IOException, so this catch must come before
                // the IOException one; end of stream becomes -1 instead of an exception.
                return -1;
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return val;
        }

        public override int Read(sbyte[] abuf, int off, int len)
        {
            int sz = -1;

            // The caller's sbyte array is copied whole into a byte array, read into at off for up
            // to len bytes, then copied whole back, so elements outside the read range come back
            // unchanged.
            int cnumbytes = abuf.Length;
            byte[] buf = new byte[cnumbytes];
            int i;
            for (i = 0; i < cnumbytes; i++)
                buf[i] = (byte)abuf[i];

            try 
            {
                // Returns how many bytes arrived, 0 at end of stream rather than -1; e.g. a
                // 10-element buffer with off 2, len 4 and 3 bytes left returns 3 and fills abuf[2]
                // to abuf[4]. An off or len outside the array raises ArgumentException, which is
                // not translated.
                sz = this.mReader.Read(buf, off, len);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            int bufsize = buf.Length;
            for (int p = 0; p < bufsize; p++)
                abuf[p] = (sbyte)buf[p];
            return sz;
        }

        public override bool ReadBoolean()
        {
            // The initial values in these read methods are never returned, since every catch
            // rethrows.
            bool ret = false;
            try 
            {
                ret = this.mReader.ReadBoolean();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

        public override sbyte ReadByte()
        {
            sbyte ret = 0;
            try
            {
                // No EndOfStreamException catch here, so end of stream surfaces as
                // SpcfIOException; values above 127 wrap, e.g. 255 becomes -1.
                ret = (sbyte)this.mReader.ReadByte();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

        public override char ReadChar()
        {
            char ret = '?';
            try
            {
                // Decoded as UTF-16BE, so a character in the Basic Multilingual Plane consumes two
                // bytes, e.g. 00 41 reads as 'A'.
                ret = this.mReader.ReadChar();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

        public override double ReadDouble()
        {
            double ret = 0.0;
            try
            {
                // Big-endian through the SpcfBEBinaryReader override, as are the float, int, long
                // and short reads below.
                ret = this.mReader.ReadDouble();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }



        public override float ReadFloat()
        {
            float ret = (float) 0.0;
            try
            {
                ret = this.mReader.ReadSingle();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

        public override int ReadInt()
        {
            int ret = 0;
            try
            {
                ret = this.mReader.ReadInt32();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

        public override long ReadLong()
        {
            long ret = 0L;
            try
            {
                ret = this.mReader.ReadInt64();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

        public override short ReadShort()
        {
            short ret = 0;
            try
            {
                ret = this.mReader.ReadInt16();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return ret;
        }

	}
}
