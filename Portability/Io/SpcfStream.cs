namespace Intuit.Spc.Foundations.Portability.Io
{
    public enum SpcfSeekOriginEnum
    {
        BEGIN,
        CURRENT,
        END
    }

    /// <summary>
    /// A sequence of bytes that can be read, written or both.
    /// </summary>
    public abstract class SpcfStream
    {
        public abstract bool CanRead();

        public abstract bool CanWrite();

        public abstract bool CanSeek();

        public abstract void Close();

        public abstract void Flush();

        /// <summary>
        /// Returns the next byte without moving the position.
        /// </summary>
        public abstract byte PeekByte();

        public abstract int Read(byte[] buffer, int offset, int count);

        public abstract byte ReadByte();

        public abstract long Seek(long position, SpcfSeekOriginEnum origin);

        public abstract void Write(byte b);

        public abstract void Write(byte[] buffer, int offset, int count);

        public abstract long Length { get; }

        public abstract long Position { get; }
    }
}
