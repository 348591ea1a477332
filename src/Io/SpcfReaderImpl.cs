/*
 * Decodes characters from a portable byte stream by wrapping it in SpcfNativeStream and a
 * StreamReader. It maps the reader's results and failures to the portable contract: IO errors and
 * use after closing become SpcfIOException, and a bulk read of zero characters becomes -1. The
 * encoding is fixed once in the constructor, and a non-null SpcfEncoding is turned into a .NET
 * Encoding by SpcfEncodingUtility.
 */
using System;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Text;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    /// <summary>
    /// Reads text from a SpcfStream in an encoding; a null encoding means the default one, as for
    /// the text file reader. Closing it closes the stream.
    /// </summary>
    public class SpcfReaderImpl : SpcfReader
    {
        private readonly StreamReader mReader;

        public SpcfReaderImpl(SpcfStream binaryStream, SpcfEncoding encoding)
        {
            SpcfParamValidator.CheckIsNotNull(binaryStream, "binaryStream");
            System.Text.Encoding e = encoding == null
                ? System.Text.Encoding.Default : SpcfEncodingUtility.GetEncoding(encoding.Encoding);
            mReader = new StreamReader(new SpcfNativeStream(binaryStream), e);
        }

        public StreamReader ToSpecific()
        {
            return mReader;
        }

        public override void Close()
        {
            mReader.Close();
        }

        public override int Read()
        {
            try
            {
                // StreamReader.Read already returns -1 at the end of the stream, so its result
                // needs no mapping.
                return mReader.Read();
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

        /// <summary>
        /// Returns -1 instead of 0 at the end, as the text file reader does.
        /// </summary>
        public override int Read(char[] cbuf, int offset, int length)
        {
            SpcfParamValidator.CheckArrayParams(cbuf, offset, length);
            try
            {
                int result = mReader.Read(cbuf, offset, length);
                // StreamReader also returns 0 when length is 0, so a zero-length request reports
                // -1 as well, even before the end.
                return result == 0 ? -1 : result;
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

        public override string ReadLine()
        {
            try
            {
                // Returns null at the end of the stream; the returned line does not include its
                // line ending.
                return mReader.ReadLine();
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
