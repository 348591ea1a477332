/*
 * Encodes text onto a portable byte stream through a StreamWriter over SpcfNativeStream, with one
 * method per value type forwarded to the matching StreamWriter overload. Every call runs inside
 * Do, which turns IOException and ObjectDisposedException into SpcfIOException, so callers see one
 * portable error type. Numbers and booleans are written in their text form, not as binary values.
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
    /// Writes text to a SpcfStream in an encoding; a null encoding means the default one, as for
    /// the text file writer. Text is buffered until Flush or Close; closing it closes the stream.
    /// </summary>
    public class SpcfWriterImpl : SpcfWriter
    {
        private readonly StreamWriter mWriter;

        public SpcfWriterImpl(SpcfStream binaryStream, SpcfEncoding encoding)
        {
            SpcfParamValidator.CheckIsNotNull(binaryStream, "binaryStream");
            System.Text.Encoding e = encoding == null
                ? System.Text.Encoding.Default : SpcfEncodingUtility.GetEncoding(encoding.Encoding);
            mWriter = new StreamWriter(new SpcfNativeStream(binaryStream), e);
        }

        public StreamWriter ToSpecific()
        {
            return mWriter;
        }

        public override void Write(char achar)
        {
            // The lambda captures the arguments, so the one try/catch in Do serves every overload.
            Do(() => mWriter.Write(achar));
        }

        public override void Write(char[] cbuf, int offset, int length)
        {
            Do(() => mWriter.Write(cbuf, offset, length));
        }

        public override void WriteLine(char achar)
        {
            Do(() => mWriter.WriteLine(achar));
        }

        public override void WriteLine(char[] cbuf, int offset, int length)
        {
            // Writes the character range and then the writer's line terminator, which is
            // Environment.NewLine unless changed through ToSpecific.
            Do(() => mWriter.WriteLine(cbuf, offset, length));
        }

        public override void Write(string astring)
        {
            Do(() => mWriter.Write(astring));
        }

        public override void WriteLine(string astring)
        {
            Do(() => mWriter.WriteLine(astring));
        }

        public override void Write(bool abool)
        {
            // StreamWriter writes the text True or False, not a single byte.
            Do(() => mWriter.Write(abool));
        }

        public override void Write(double adouble)
        {
            Do(() => mWriter.Write(adouble));
        }

        public override void Write(float afloat)
        {
            Do(() => mWriter.Write(afloat));
        }

        public override void Write(int aint)
        {
            Do(() => mWriter.Write(aint));
        }

        public override void Write(long along)
        {
            Do(() => mWriter.Write(along));
        }

        public override void Close()
        {
            // Close flushes the buffer and then disposes the SpcfNativeStream, which closes the
            // SpcfStream. Any later call throws ObjectDisposedException, which Do reports as
            // SpcfIOException.
            Do(() => mWriter.Close());
        }

        public override void Flush()
        {
            Do(() => mWriter.Flush());
        }

        /// <summary>
        /// Runs one writer call, reporting its IO failures as SpcfIOException.
        /// </summary>
        private static void Do(Action write)
        {
            try
            {
                // Only these two failure types are caught; other exceptions, such as an
                // ArgumentException for a bad range, pass through unchanged.
                write();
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
