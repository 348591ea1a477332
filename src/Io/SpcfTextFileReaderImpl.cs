using System;
using System.IO;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// Provides support for reading text from a file.
    /// </summary>
    public class SpcfTextFileReaderImpl : SpcfTextFileReader
    {
        /// <summary>
        /// Holds the only open reader; every read and close goes through it, so it stays null if
        /// opening failed and no other member guards against that.
        /// </summary>
        private StreamReader mReader;

        /// <summary>
        /// Creates SpcfTextFileReader
        /// </summary>
        /// <param name="file"></param>
        /// <param name="encoding">Null implies default encoding.</param>
        protected void CreateSpcfTextFileReader(FileInfo file, SpcfEncoding encoding)
        {
            // A null encoding picks the system's ANSI default, not UTF-8, so files written by
            // another encoding may decode differently.
            if (encoding != null)
            {
                System.Text.Encoding e = SpcfEncodingUtility.GetEncoding(encoding.Encoding);
                // FileShare.ReadWrite lets the file be opened while another process still writes
                // to it; narrowing the share mode makes such opens fail.
                mReader = new StreamReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), e);
            }
            else
                mReader = new StreamReader(new FileStream(file.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), System.Text.Encoding.Default);
        }

        /// <summary>
        /// Creates SpcfTextFileReader
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="encoding">Null implies default encoding.</param>
        protected void CreateSpcfTextFileReader(string fileName, SpcfEncoding encoding)
        {
            if (encoding != null)
            {
                System.Text.Encoding e = SpcfEncodingUtility.GetEncoding(encoding.Encoding);
                // Same open mode as the FileInfo overload; only the path source differs, so
                // changes to one should be mirrored in the other.
                mReader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), e);
            }
            else
                mReader = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), System.Text.Encoding.Default);
        }

        /// <summary>
        /// Open the file with default encoding.
        /// </summary>
        /// <param name="file"></param>
        /// <exception cref="SpcfFileNotFoundException">
        /// File<paramref name="file"/> not found.
        /// </exception>
        public SpcfTextFileReaderImpl(FileInfo file)
            : base()
        {
            // Every failure while opening, including access denied, surfaces as a not-found
            // exception, so callers cannot tell missing from forbidden.
            try
            {
                CreateSpcfTextFileReader(file, null);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Open the file with the specified encoding. If <paramref name="encoding"/> is set to <b>null</b>, the underlying system will choose the default encoding.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="encoding">Null implies default encoding.</param>
        /// <exception cref="SpcfFileNotFoundException">
        /// File<paramref name="file"/> not found.
        /// </exception>
        public SpcfTextFileReaderImpl(FileInfo file, SpcfEncoding encoding)
            : base()
        {
            try
            {
                CreateSpcfTextFileReader(file, encoding);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Open the file with default encoding.
        /// </summary>
        /// <param name="file"></param>
        /// <exception cref="SpcfFileNotFoundException">
        /// File<paramref name="file"/> not found.
        /// </exception>
        public SpcfTextFileReaderImpl(SpcfFile file)
            : base()
        {
            try
            {
                // Reading FullName inside the try means a bad path from the SpcfFile is also
                // reported as not found.
                CreateSpcfTextFileReader(file.FullName, null);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Open the file with the specified encoding. If <paramref name="encoding"/> is set to <b>null</b>, the underlying system will choose the default encoding.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="encoding">Null implies default encoding.</param>
        /// <exception cref="SpcfFileNotFoundException">
        /// File<paramref name="file"/> not found.
        /// </exception>
        public SpcfTextFileReaderImpl(SpcfFile file, SpcfEncoding encoding)
            : base()
        {
            try
            {
                CreateSpcfTextFileReader(file.FullName, encoding);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Open the file with default encoding.
        /// </summary>
        /// <param name="fileName"></param>
        /// <exception cref="SpcfFileNotFoundException">
        /// File<paramref name="fileName"/> not found.
        /// </exception>
        public SpcfTextFileReaderImpl(string fileName)
            : base()
        {
            try
            {
                CreateSpcfTextFileReader(fileName, null);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Open the file with the specified encoding. If <paramref name="encoding"/> is set to <b>null</b>, the underlying system will choose the default encoding.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="encoding">Null implies default encoding.</param>
        /// <exception cref="SpcfFileNotFoundException">
        /// File<paramref name="fileName"/> not found.
        /// </exception>
        public SpcfTextFileReaderImpl(string fileName, SpcfEncoding encoding)
            : base()
        {
            try
            {
                CreateSpcfTextFileReader(fileName, encoding);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (IOException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfFileNotFoundException(e);
            }
        }

        /// <summary>
        /// Converts the SpcfTextFileReader object to a C# StreamReader object.
        /// </summary>
        public StreamReader ToSpecific() { return mReader; }


        ///<summary>
        /// Closes the file, clean up the reader.
        ///</summary>
        public override void Close()
        {
            // Closing twice is tolerated by StreamReader; only IO failures are rewrapped.
            try
            {
                mReader.Close();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
        }

        ///<summary>
        /// Reads the next character from the input stream.
        ///</summary>
        public override int Read()
        {
            // Stays -1 only if the read threw; otherwise the reader's own -1 at end of stream is
            // returned unchanged.
            int character = -1;
            try
            {
                character = mReader.Read();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }

            return character;
        }

        /// <summary>
        /// Returns -1 instead of 0 at end of stream, so callers loop until -1, as with the
        /// single-character Read.
        /// </summary>
        public override int Read(char[] cbuf, int offset, int length)
        {
            int result = -1;
            try
            {
                result = mReader.Read(cbuf, offset, length);
                // A zero-length request also returns 0 from StreamReader and is therefore reported
                // as -1, the same as end of stream.
                if (result == 0)
                    result = -1;
            }
            catch (System.ArgumentNullException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return result;
        }

        ///<summary>
        /// Reads a line. A line is considered to be terminated by <CR>, <LF> or a <CR> and
		/// following <LF>. Line termination characters are not returned. This method will block
		/// until characters or until end of stream has been reached.
        ///</summary>
        public override string ReadLine()
        {
            string line = null;
            try
            {
                // Returns null at end of stream; an empty string means an empty line, so callers
                // must test for null, not emptiness.
                line = mReader.ReadLine();
            }
            catch (System.OutOfMemoryException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
            return line;
        }
    }
}
