using System;
using System.IO;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// Provides support for writing text to a file.
    /// </summary>
    public class SpcfTextFileWriterImpl : SpcfTextFileWriter
    {
        /// <summary>
        /// The single writer behind all writes; it buffers output, so text reaches the file only on
        /// Flush or Close.
        /// </summary>
        private StreamWriter mWriter;

        /// <summary>
        /// Creates SpcfTextFileWriter
        /// </summary>
        /// <param name="file"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <param name="encoding">Null implies default encoding.</param>
        protected void CreateSpcfTextFileWriter(FileInfo file, bool append, SpcfEncoding encoding)
        {
            System.Text.Encoding e = null;

            // A null encoding means the system ANSI default; a StreamWriter given that encoding
            // writes no byte-order mark.
            if (encoding != null)
                e = SpcfEncodingUtility.GetEncoding(encoding.Encoding);
            else
                e = System.Text.Encoding.Default;

            // Append creates the file when missing and positions at its end; Create truncates an
            // existing file to zero length before writing.
            if (append)
                mWriter = new StreamWriter(new FileStream(file.FullName, FileMode.Append), e);
            else
                mWriter = new StreamWriter(new FileStream(file.FullName, FileMode.Create), e);
        }

		/// <summary>
        /// Creates SpcfTextFileWriter
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <param name="encoding">Null implies default encoding.</param>
        protected void CreateSpcfTextFileWriter(string fileName, bool append, SpcfEncoding encoding)
        {
            System.Text.Encoding e = null;
            if (encoding != null)
                e = SpcfEncodingUtility.GetEncoding(encoding.Encoding);
            else
                e = System.Text.Encoding.Default;

            // Same mode choice as the FileInfo overload; keep the two in step when changing
            // either.
            if (append)
                mWriter = new StreamWriter(new FileStream(fileName, FileMode.Append), e);
            else
                mWriter = new StreamWriter(new FileStream(fileName, FileMode.Create), e);
        }

        /// <summary>
        /// Opens the file with default encoding. 
        /// </summary>
        /// <note>
        /// When this constructor is used the SPCF implementation will choose the default
        /// encoding for the OS. 
        /// </note>
        /// <param name="file"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <exception cref="SpcfIOException">
        ///  Write or access failure is encountered while accessing the file.
        /// </exception>

        public SpcfTextFileWriterImpl(FileInfo file, bool append)
            : base()
        {
            // Unlike the reader, open failures here surface as SpcfIOException rather than a
            // not-found exception.
            try
            {
                CreateSpcfTextFileWriter(file, append, null);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Opens the file with the desired encoding. If encoding is set to <b>null</b>,
        /// the default encoding is assumed.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <param name="encoding">Null implies default encoding.</param>
        public SpcfTextFileWriterImpl(FileInfo file, bool append, SpcfEncoding encoding)
            : base() 
        {
            try
            {
                CreateSpcfTextFileWriter(file, append, encoding);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Opens the file with default encoding. 
        /// </summary>
        /// <note>
        /// When this constructor is used the SPCF implementation will choose the default
        /// encoding for the OS. 
        /// </note>
        /// <param name="file"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <exception cref="SpcfIOException">
        ///  Write or access failure is encountered while accessing the file.
        /// </exception>

        public SpcfTextFileWriterImpl(SpcfFile file, bool append)
            : base()
        {
            try
            {
                // Reading FullName inside the try lets a bad path from the SpcfFile be rewrapped
                // as an IO failure as well.
                CreateSpcfTextFileWriter(file.FullName, append, null);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Opens the file with the desired encoding. If encoding is set to <b>null</b>,
        /// the default encoding is assumed.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <param name="encoding">Null implies default encoding.</param>
        public SpcfTextFileWriterImpl(SpcfFile file, bool append, SpcfEncoding encoding)
            : base()
        {
            try
            {
                CreateSpcfTextFileWriter(file.FullName, append, encoding);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Opens the file with default encoding. 
        /// </summary>
        /// <note>
        /// When this constructor is used the SPCF implementation will choose the default
        /// encoding for the OS. 
        /// </note>
        /// <param name="fileName"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <exception cref="SpcfIOException">
        ///  Write or access failure is encountered while accessing the file.
        /// </exception>
        public SpcfTextFileWriterImpl(string fileName, bool append)
            : base()
        {
            try
            {
                CreateSpcfTextFileWriter(fileName, append, null);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Opens the file with the desired encoding. If encoding is set to <b>null</b>,
        /// the default encoding is assumed.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="append">TRUE implies file content here on is appended. FALSE imples file is overwritten</param>
        /// <param name="encoding">Null implies default encoding.</param>
        public SpcfTextFileWriterImpl(string fileName, bool append, SpcfEncoding encoding)
            : base() 
        {
            try
            {
                CreateSpcfTextFileWriter(fileName, append, encoding);
            }
            catch (System.ArgumentException e)
            {
                throw new SpcfIOException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new SpcfIOException(e);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.Security.SecurityException e)
            {
                throw new SpcfIOException(e);
            }
        }
        /// <summary>
        /// Converts the SpcfTextFileWriter to a C# StreamWriter
        /// </summary>
        public StreamWriter ToSpecific() { return mWriter; }

        public override void Write(char achar)
        {
            try
            {
                // Writes into the buffer; an IO error may only appear later, on Flush or Close.
                mWriter.Write(achar);
            }
                        
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        /// <summary>
        /// Out-of-range offset or length is not caught here, so those argument exceptions reach the
        /// caller unwrapped, unlike in the reader.
        /// </summary>
        public override void Write(char[] cbuf, int offset, int length)
        {
            try
            {
                mWriter.Write(cbuf, offset, length);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void WriteLine(char achar)
        {
            try
            {
                // Appends the writer's NewLine after the character, which is CR LF by default on
                // the desktop.
                mWriter.WriteLine(achar);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void WriteLine(char[] cbuf, int offset, int length)
        {
            try
            {
                mWriter.WriteLine(cbuf, offset, length);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(string astring)
        {
            try
            {
                mWriter.Write(astring);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void WriteLine(string astring)
        {
            try
            {
                mWriter.WriteLine(astring);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(bool abool)
        {
            try
            {
                mWriter.Write(abool);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(double adouble)
        {
            try
            {
                // Formats with the current culture, so the decimal separator depends on the
                // machine's locale.
                mWriter.Write(adouble);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(float afloat)
        {
            try
            {
                mWriter.Write(afloat);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(int aint)
        {
            try
            {
                mWriter.Write(aint);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Write(long along)
        {
            try
            {
                mWriter.Write(along);
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Close()
        {
            try
            {
                // Close flushes remaining buffered text first, so a pending write failure can
                // appear here.
                mWriter.Close();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }

        public override void Flush()
        {
            try
            {
                // Forces buffered text to the file without closing it; needed before another
                // reader can see recent writes.
                mWriter.Flush();
            }
            catch (IOException e)
            {
                throw new SpcfIOException(e);
            }
            catch (System.ObjectDisposedException e)
            {
                throw new SpcfIOException(e);
            }
        }
    }
}
