/*
 * Tests for the portability layer's zip support. A helper builds a two-entry archive in memory
 * through the zip writer. The tests read that archive back with the streaming reader, and with the
 * zip file type opened from a path and from a file object. They also check the error cases and the
 * CRC-32 checksum. The archive bytes are rebuilt in each test, and tests that need a real file
 * write them under a path from the inherited PathOf.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Collections;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Io.Zip;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;
using Xunit;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    public class ZipTests : TempFolderTests
    {
        /// <summary>
        /// An archive with two entries written through the zip writer.
        /// </summary>
        private static byte[] WriteArchive()
        {
            // ToArray is called only after writer.Close, so the returned bytes include whatever
            // the writer emits when it closes.
            MemoryStream memory = new MemoryStream();
            SpcfZipWriter writer = Spcf.Factory.CreateZipWriter(new SpcfStreamImpl(memory));
            // The slash in "dir/b.txt" makes the tests cover an entry name with a folder part.
            // Each entry's content is "content of " plus its name, and the readers check for
            // exactly that.
            foreach (string name in new[] { "a.txt", "dir/b.txt" })
            {
                writer.PutNextEntry(Spcf.Factory.CreateZipEntry(name));
                byte[] content = Encoding.UTF8.GetBytes("content of " + name);
                writer.Write(content, 0, content.Length);
                writer.CloseEntry();
            }
            writer.Close();
            return memory.ToArray();
        }

        private static string ReadAll(SpcfStream stream)
        {
            MemoryStream result = new MemoryStream();
            // The four-byte buffer forces several reads per entry. For example, the 16 bytes of
            // "content of a.txt" take four full reads, and the fifth read returns -1.
            byte[] buffer = new byte[4];
            int read;
            // These streams signal the end with -1, not 0, so the loop stops only on -1.
            while ((read = stream.Read(buffer, 0, buffer.Length)) != -1)
            {
                result.Write(buffer, 0, read);
            }
            return Encoding.UTF8.GetString(result.ToArray());
        }

        [Fact]
        public void WriterAndReaderRoundTrip()
        {
            byte[] archive = WriteArchive();
            SpcfZipReader reader = Spcf.Factory.CreateZipReader(new SpcfStreamImpl(new MemoryStream(archive)));
            byte[] buffer = new byte[64];
            SpcfZipEntry first = reader.GetNextEntry();
            Assert.Equal("a.txt", first.Name);
            // One 64-byte read is expected to return the whole entry. The next read returns -1 at
            // the end of the entry instead of running on into the next one.
            int read = reader.Read(buffer, 0, buffer.Length);
            Assert.Equal("content of a.txt", Encoding.UTF8.GetString(buffer, 0, read));
            Assert.Equal(-1, reader.Read(buffer, 0, buffer.Length));
            Assert.Equal("dir/b.txt", reader.GetNextEntry().Name);
            read = reader.Read(buffer, 0, buffer.Length);
            Assert.Equal("content of dir/b.txt", Encoding.UTF8.GetString(buffer, 0, read));
            // After the last entry, GetNextEntry returns null rather than throwing.
            Assert.Null(reader.GetNextEntry());
            reader.Close();
            // Offset 60 plus count 10 runs past the 64-byte buffer. The bounds check is expected
            // to throw even though the reader is already closed.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => reader.Read(buffer, 60, 10));
        }

        [Fact]
        public void ZipFileReadsEntriesByNameAndInOrder()
        {
            string path = PathOf("archive.zip");
            File.WriteAllBytes(path, WriteArchive());
            SpcfZipFile zip = Spcf.Factory.CreateZipFile(path);
            Assert.Equal(2, zip.ZipEntriesCount);
            Assert.Equal(path, zip.Name);
            Assert.Null(zip.GetEntry("none.txt"));
            SpcfZipEntry entry = zip.GetEntry("dir/b.txt");
            Assert.Equal("content of dir/b.txt", ReadAll(zip.GetInputStream(entry)));

            List<string> names = new List<string>();
            ISpcfIterator<SpcfZipEntry> it = zip.Iterator;
            while (it.HasNext())
            {
                SpcfZipEntry e = it.Next();
                names.Add(e.Name);
                SpcfStream stream = zip.GetInputStream(e);
                // The first byte is read singly, and then ReadAll takes the rest, so ReadByte and
                // Read are mixed on one stream.
                Assert.Equal((byte)'c', stream.ReadByte());
                Assert.Equal("ontent of " + e.Name, ReadAll(stream));
                // At the end of the data, ReadByte throws instead of returning -1 as Read does.
                Assert.Throws<SpcfEofException>(() => stream.ReadByte());
                stream.Close();
                // Once the stream is closed, Read throws an IO exception.
                Assert.Throws<SpcfIOException>(() => stream.Read(new byte[1], 0, 1));
            }
            Assert.Equal(new[] { "a.txt", "dir/b.txt" }, names);
            zip.Close();

            SpcfZipFile fromFile = Spcf.Factory.CreateZipFile(Spcf.Factory.CreateFile(path));
            Assert.Equal(2, fromFile.ZipEntriesCount);
            fromFile.Close();
            // A second argument of 1 is accepted here, while ZipFileErrors shows that 2 is
            // rejected.
            SpcfZipFile withMode = Spcf.Factory.CreateZipFile(Spcf.Factory.CreateFile(path), 1);
            Assert.Equal("content of a.txt", ReadAll(withMode.GetInputStream(withMode.GetEntry("a.txt"))));
            withMode.Close();
            // Closing the zip files leaves the archive file on disk.
            Assert.True(File.Exists(path));
        }

        [Fact]
        public void ZipFileErrors()
        {
            string path = PathOf("archive.zip");
            File.WriteAllBytes(path, WriteArchive());
            Assert.Throws<SpcfFileNotFoundException>(() => Spcf.Factory.CreateZipFile(PathOf("none.zip")));
            // A blank path is reported as not found, just like a missing file.
            Assert.Throws<SpcfFileNotFoundException>(() => Spcf.Factory.CreateZipFile(" "));
            Assert.Throws<SpcfFileNotFoundException>(() => Spcf.Factory.CreateZipFile(Spcf.Factory.CreateFile(PathOf("none.zip"))));
            Assert.Throws<SpcfIllegalArgumentException>(() => Spcf.Factory.CreateZipFile(Spcf.Factory.CreateFile(path), 2));
            string notZip = PathOf("plain.txt");
            File.WriteAllText(notZip, "not a zip");
            // A file that exists but is not a zip archive raises the zip exception.
            Assert.Throws<SpcfZipException>(() => Spcf.Factory.CreateZipFile(notZip));
        }

        [Fact]
        public void Crc32OfKnownData()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            SpcfCRC32 crc = Spcf.Factory.CreateCRC32();
            crc.Update(data);
            // 0xCBF43926 is the standard CRC-32 check value for the ASCII text "123456789".
            Assert.Equal(0xCBF43926L, crc.Value);

            SpcfCRC32 slice = Spcf.Factory.CreateCRC32();
            // Offset 2 and length 9 select exactly "123456789" out of "xx123456789yy".
            slice.Update(Encoding.ASCII.GetBytes("xx123456789yy"), 2, 9);
            Assert.Equal(crc.Value, slice.Value);

            // Reset returns the value to 0. Feeding "12345678" and then the single char '9' gives
            // the same CRC, so updates are cumulative.
            slice.Reset();
            Assert.Equal(0L, slice.Value);
            slice.Update(Encoding.ASCII.GetBytes("12345678"));
            slice.Update('9');
            Assert.Equal(crc.Value, slice.Value);
            // Offset 5 plus length 9 is 14, which overruns the 9-byte array. A negative offset is
            // rejected as well.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => slice.Update(data, 5, 9));
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => slice.Update(data, -1, 2));
        }
    }
}
