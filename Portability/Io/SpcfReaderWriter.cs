namespace Intuit.Spc.Foundations.Portability.Io
{
    /// <summary>
    /// Reads characters and lines of text.
    /// </summary>
    public abstract class SpcfReader
    {
        public abstract void Close();

        /// <summary>
        /// Returns the next character, or -1 at the end.
        /// </summary>
        public abstract int Read();

        /// <summary>
        /// Reads up to length characters into cbuf and returns how many, or -1 at the end.
        /// </summary>
        public abstract int Read(char[] cbuf, int offset, int length);

        /// <summary>
        /// Returns the next line without its terminator, or null at the end.
        /// </summary>
        public abstract string ReadLine();
    }

    /// <summary>
    /// Writes characters, lines of text and the text form of values.
    /// </summary>
    public abstract class SpcfWriter
    {
        public abstract void Write(char achar);

        public abstract void Write(char[] cbuf, int offset, int length);

        public abstract void WriteLine(char achar);

        public abstract void WriteLine(char[] cbuf, int offset, int length);

        public abstract void Write(string astring);

        public abstract void WriteLine(string astring);

        public abstract void Write(bool abool);

        public abstract void Write(double adouble);

        public abstract void Write(float afloat);

        public abstract void Write(int aint);

        public abstract void Write(long along);

        public abstract void Close();

        public abstract void Flush();
    }

    /// <summary>
    /// Reads text from a file.
    /// </summary>
    public abstract class SpcfTextFileReader : SpcfReader
    {
    }

    /// <summary>
    /// Writes text to a file.
    /// </summary>
    public abstract class SpcfTextFileWriter : SpcfWriter
    {
    }

    /// <summary>
    /// Reads values from a binary file, numbers stored big-endian.
    /// </summary>
    public abstract class SpcfBinaryFileReader
    {
        public abstract void Close();

        public abstract int Read();

        public abstract int Read(sbyte[] abuf, int off, int len);

        public abstract bool ReadBoolean();

        public abstract sbyte ReadByte();

        public abstract char ReadChar();

        public abstract double ReadDouble();

        public abstract float ReadFloat();

        public abstract int ReadInt();

        public abstract long ReadLong();

        public abstract short ReadShort();
    }

    /// <summary>
    /// Writes values to a binary file, numbers stored big-endian.
    /// </summary>
    public abstract class SpcfBinaryFileWriter
    {
        public abstract void Write(sbyte abyte);

        public abstract void Write(sbyte[] abuf, int offset, int length);

        public abstract void Write(bool abool);

        public abstract void Write(char achar);

        public abstract void Write(double adouble);

        public abstract void Write(float afloat);

        public abstract void Write(int aint);

        public abstract void Write(long along);

        public abstract void Write(short ashort);

        public abstract void Close();

        public abstract void Flush();
    }
}
