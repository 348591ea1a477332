using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Portability.Io.Zip
{
    /// <summary>
    /// One entry of a zip archive.
    /// </summary>
    public abstract class SpcfZipEntry
    {
        public abstract string Name { get; }
    }

    /// <summary>
    /// A zip archive on disk, read by entry name or by iteration.
    /// </summary>
    public abstract class SpcfZipFile
    {
        /// <summary>
        /// The entry of that name, or null.
        /// </summary>
        public abstract SpcfZipEntry GetEntry(string name);

        public abstract SpcfStream GetInputStream(SpcfZipEntry entry);

        public abstract string Name { get; }

        public abstract void Close();

        public abstract ISpcfIterator<SpcfZipEntry> Iterator { get; }

        public abstract int ZipEntriesCount { get; }
    }

    /// <summary>
    /// Reads a zip archive from a stream, one entry after the other.
    /// </summary>
    public abstract class SpcfZipReader
    {
        /// <summary>
        /// Moves to the next entry and returns it, or null after the last.
        /// </summary>
        public abstract SpcfZipEntry GetNextEntry();

        /// <summary>
        /// Reads from the current entry; returns -1 at its end.
        /// </summary>
        public abstract int Read(byte[] buffer, int offset, int count);

        public abstract void Close();
    }

    /// <summary>
    /// Writes a zip archive to a stream, one entry after the other.
    /// </summary>
    public abstract class SpcfZipWriter
    {
        public abstract void PutNextEntry(SpcfZipEntry entry);

        public abstract void Write(byte[] buffer, int offset, int count);

        public abstract void CloseEntry();

        /// <summary>
        /// Finishes the archive and closes the stream under it.
        /// </summary>
        public abstract void Close();
    }

    /// <summary>
    /// A CRC-32 checksum.
    /// </summary>
    public abstract class SpcfCRC32
    {
        public abstract long Value { get; }

        public abstract void Reset();

        public abstract void Update(byte[] buffer);

        public abstract void Update(byte[] buffer, int off, int len);

        /// <summary>
        /// Adds the low byte of bval.
        /// </summary>
        public abstract void Update(int bval);
    }
}
