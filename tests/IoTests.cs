/*
 * Exercises the portable I/O layer. SpcfStreamImpl wraps a MemoryStream, and the factory builds
 * text readers and writers, bit converters, and file, directory, text-file and binary-file
 * wrappers. Stream and converter tests run entirely in memory. FileTests inherit TempFolderTests,
 * so every file they touch sits in a folder made for that one test. Each test writes through one
 * wrapper, reads back through its partner and asserts exact bytes or text, which fixes the
 * expected encoding, byte order and line endings; failure cases assert the exact Spcf exception
 * type raised.
 */
using System;
using System.IO;
using Intuit.Spc.Foundations.Portability;
using Intuit.Spc.Foundations.Portability.Io;
using Intuit.Spc.Foundations.Portability.Text;
using Intuit.Spc.Foundations.PortabilitySpecific.Io;
using Xunit;

namespace Intuit.Spc.Foundations.PortabilitySpecific.Tests
{
    /// <summary>
    /// A fresh temporary folder for each test, removed afterwards.
    /// </summary>
    public abstract class TempFolderTests : IDisposable
    {
        /// <summary>
        /// The "N" Guid format gives 32 hex digits with no dashes, so each instance gets its own
        /// folder name under the system temp path; being readonly keeps PathOf and Dispose on the
        /// same folder.
        /// </summary>
        protected readonly string mFolder = Path.Combine(Path.GetTempPath(), "spcf-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance of the test class for every test, so each test starts with
        /// its own empty folder.
        /// </summary>
        protected TempFolderTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        /// <summary>
        /// Only joins the name onto the folder; nothing is created on disk, so callers make the
        /// file themselves.
        /// </summary>
        protected string PathOf(string name)
        {
            return Path.Combine(mFolder, name);
        }

        /// <summary>
        /// xUnit calls Dispose after each test; the recursive flag also removes any files and
        /// subfolders the test left behind.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }
    }

    public class StreamTests
    {
        [Fact]
        public void ReadsWritesAndSeeks()
        {
            MemoryStream memory = new MemoryStream();
            // The MemoryStream is readable, writable and seekable, and the wrapper reports the
            // same three capabilities.
            SpcfStream stream = new SpcfStreamImpl(memory);
            Assert.True(stream.CanRead() && stream.CanWrite() && stream.CanSeek());
            stream.Write(new byte[] { 1, 2, 3, 4, 5 }, 0, 5);
            stream.Write((byte)6);
            stream.Flush();
            // Five bytes from the array plus the single byte give a length of 6.
            Assert.Equal(6, stream.Length);
            // Seek returns the new position: an offset of 1 from the beginning gives 1.
            Assert.Equal(1, stream.Seek(1, SpcfSeekOriginEnum.BEGIN));
            // PeekByte returns the byte at position 1, which is 2, without moving; the next assert
            // confirms the position is still 1.
            Assert.Equal(2, stream.PeekByte());
            Assert.Equal(1, stream.Position);
            Assert.Equal(2, stream.ReadByte());
            // ReadByte moved the position to 2, so a relative seek of 2 lands on 4.
            Assert.Equal(4, stream.Seek(2, SpcfSeekOriginEnum.CURRENT));
            byte[] buffer = new byte[4];
            // Only bytes 5 and 6 remain after position 4, so asking for 3 bytes at offset 1
            // returns 2, and buffer slots 0 and 3 stay 0.
            Assert.Equal(2, stream.Read(buffer, 1, 3));
            Assert.Equal(new byte[] { 0, 5, 6, 0 }, buffer);
            Assert.Equal(0, stream.Read(buffer, 0, 4));
            // At the end, Read returns 0 but ReadByte throws SpcfIOException; it does not return
            // -1 the way Stream.ReadByte does.
            Assert.Throws<SpcfIOException>(() => stream.ReadByte());
            // An offset of -3 from the end of a 6-byte stream gives position 3.
            Assert.Equal(3, stream.Seek(-3, SpcfSeekOriginEnum.END));
            // Offset 3 plus count 2 passes the 4-slot buffer, so the arguments are rejected before
            // anything is read.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => stream.Read(buffer, 3, 2));
            stream.Close();
            // Once the stream is closed, writes raise SpcfInvalidOperationException.
            Assert.Throws<SpcfInvalidOperationException>(() => stream.Write((byte)1));
        }

        [Fact]
        public void ReadOnlyStreamRefusesWrites()
        {
            // Passing false makes the MemoryStream read-only, and CanWrite reflects that.
            SpcfStream stream = new SpcfStreamImpl(new MemoryStream(new byte[] { 9 }, false));
            Assert.False(stream.CanWrite());
            Assert.Throws<SpcfInvalidOperationException>(() => stream.Write((byte)1));
            Assert.Throws<SpcfInvalidOperationException>(() => stream.Write(new byte[1], 0, 1));
            // A null inner stream is rejected in the constructor.
            Assert.Throws<SpcfArgumentNullException>(() => new SpcfStreamImpl(null));
        }

        [Fact]
        public void ReaderAndWriterOverAStream()
        {
            MemoryStream memory = new MemoryStream();
            SpcfEncoding utf16 = SpcfEncoding.UTF_16BE;
            // The writer goes straight onto the wrapped MemoryStream, so memory.ToArray() after
            // Close holds everything that was written.
            SpcfWriter writer = Spcf.Factory.CreateWriter(new SpcfStreamImpl(memory), utf16);
            writer.WriteLine("grüße");
            writer.Write('x');
            writer.Write(new[] { 'a', 'b', 'c' }, 1, 2);
            writer.Write(true);
            writer.Write(7);
            writer.Write(8L);
            writer.WriteLine(new[] { '!' }, 0, 1);
            writer.Close();
            byte[] bytes = memory.ToArray();
            // With UTF-16BE the writer emits a byte-order mark first, so the first byte is 0xFE.
            Assert.Equal(0xFE, bytes[0]);

            SpcfReader reader = Spcf.Factory.CreateReader(new SpcfStreamImpl(new MemoryStream(bytes)), utf16);
            Assert.Equal("grüße", reader.ReadLine());
            Assert.Equal('x', reader.Read());
            char[] chars = new char[3];
            Assert.Equal(3, reader.Read(chars, 0, 3));
            // After 'x', the next characters are b and c, from indices 1 and 2 of the array,
            // followed by the first letter of "True" written for the boolean.
            Assert.Equal("bcT", new string(chars));
            // The rest of the line joins "rue", the int 7, the long 8 and "!", because none of
            // those writes adds a separator.
            Assert.Equal("rue78!", reader.ReadLine());
            Assert.Null(reader.ReadLine());
            // At the end, ReadLine returns null and the array Read returns -1.
            Assert.Equal(-1, reader.Read(chars, 0, 3));
            reader.Close();

            MemoryStream plain = new MemoryStream();
            // A null encoding falls back to UTF-8 without a preamble: "é" becomes exactly the two
            // bytes C3 A9.
            SpcfWriter defaultWriter = Spcf.Factory.CreateWriter(new SpcfStreamImpl(plain), null);
            defaultWriter.Write("é");
            defaultWriter.Flush();
            Assert.Equal(new byte[] { 0xC3, 0xA9 }, plain.ToArray());
        }

        [Fact]
        public void BitConvertersUseTheirByteOrder()
        {
            SpcfBitConverter little = Spcf.Factory.CreateBitConverter(SpcfByteOrderEnum.SPCF_LITTLE_ENDIAN);
            SpcfBitConverter big = Spcf.Factory.CreateBitConverter(SpcfByteOrderEnum.SPCF_BIG_ENDIAN);
            // Little-endian puts the low byte first and big-endian puts it last, so the value 1
            // gives 1,0,0,0 or 0,0,0,1.
            Assert.Equal(new byte[] { 1, 0, 0, 0 }, little.GetBytes(1));
            Assert.Equal(new byte[] { 0, 0, 0, 1 }, big.GetBytes(1));
            // 258 is 0x0102, so big-endian gives 1 then 2.
            Assert.Equal(new byte[] { 1, 2 }, big.GetBytes((short)258));
            // Round-trips through both converters, with negative and fractional values, so that
            // sign and floating-point layout survive either byte order.
            foreach (SpcfBitConverter c in new[] { little, big })
            {
                Assert.Equal((short)-2, c.ToInt16(c.GetBytes((short)-2), 0));
                Assert.Equal(123456, c.ToInt32(c.GetBytes(123456), 0));
                Assert.Equal(-5L << 40, c.ToInt64(c.GetBytes(-5L << 40), 0));
                Assert.Equal(1.5f, c.ToSingle(c.GetBytes(1.5f), 0));
                Assert.Equal(-2.25, c.ToDouble(c.GetBytes(-2.25), 0));
            }
            // Starting at index 1 reads 0,0,1,2 as big-endian, which is 258; the leading 9 is
            // skipped.
            Assert.Equal(258, big.ToInt32(new byte[] { 9, 0, 0, 1, 2 }, 1));
            // Four bytes from index 1 would need five, and the array holds four.
            Assert.Throws<SpcfIndexOutOfBoundsException>(() => big.ToInt32(new byte[4], 1));
        }
    }

    public class FileTests : TempFolderTests
    {
        [Fact]
        public void FilesAndFoldersKnowTheirPaths()
        {
            string path = PathOf("a.txt");
            File.WriteAllText(path, "x");
            SpcfFile file = Spcf.Factory.CreateFile(path);
            // Path is returned exactly as given, and FullName is the absolute form.
            Assert.Equal(path, file.Path);
            Assert.Equal(Path.GetFullPath(path), file.FullName);
            Assert.True(file.Exists());
            Assert.False(Spcf.Factory.CreateFile(PathOf("none.txt")).Exists());
            Assert.True(SpcfFile.Exists(path));
            SpcfFile.Delete(path);
            Assert.False(SpcfFile.Exists(path));
            // Deleting a file that no longer exists does not throw.
            SpcfFile.Delete(path);

            SpcfDirectory folder = Spcf.Factory.CreateDirectory(mFolder);
            Assert.True(folder.Exists());
            Assert.Equal(mFolder, folder.Path);
            Assert.Equal(Path.GetFullPath(mFolder), folder.FullName);
            Assert.False(Spcf.Factory.CreateDirectory(PathOf("sub")).Exists());
            // A file wrapper on a directory path reports false, so Exists does not match folders.
            Assert.False(Spcf.Factory.CreateFile(mFolder).Exists());
        }

        [Fact]
        public void TextFilesRoundTrip()
        {
            string path = PathOf("t.txt");
            SpcfTextFileWriterImpl writer = new SpcfTextFileWriterImpl(path, false);
            writer.WriteLine("first");
            writer.Write('c');
            // Index 1, count 2 of x,y,z writes "yz".
            writer.Write(new[] { 'x', 'y', 'z' }, 1, 2);
            writer.WriteLine('!');
            writer.Write(1.5);
            writer.Write(2.5f);
            writer.Close();

            SpcfTextFileWriterImpl appender = new SpcfTextFileWriterImpl(new SpcfFileImpl(path), true);
            appender.WriteLine("");
            appender.Write("last");
            appender.Close();
            // Line breaks come out as a bare "\n". The numbers are written with no separator
            // ("1.52.5"), and the appender keeps the earlier text, adding a newline and "last".
            Assert.Equal("first\ncyz!\n1.52.5\nlast", File.ReadAllText(path));

            SpcfTextFileReaderImpl reader = new SpcfTextFileReaderImpl(new FileInfo(path));
            Assert.Equal("first", reader.ReadLine());
            Assert.Equal('c', reader.Read());
            char[] chars = new char[2];
            // After ReadLine and one Read, the array read picks up at "yz", and the following
            // ReadLine returns the "!" that ends that line.
            Assert.Equal(2, reader.Read(chars, 0, 2));
            Assert.Equal("yz", new string(chars));
            Assert.Equal("!", reader.ReadLine());
            Assert.Equal("1.52.5", reader.ReadLine());
            Assert.Equal("last", reader.ReadLine());
            Assert.Null(reader.ReadLine());
            Assert.Equal(-1, reader.Read());
            reader.Close();

            // Opening a writer with append false truncates an existing file even when nothing is
            // written.
            new SpcfTextFileWriterImpl(path, false).Close();
            Assert.Equal(0, new FileInfo(path).Length);
        }

        [Fact]
        public void TextFilesInAnEncoding()
        {
            SpcfEncoding latin1 = new SpcfEncoding("ISO-8859-1");
            string path = PathOf("latin1.txt");
            SpcfTextFileWriterImpl writer = new SpcfTextFileWriterImpl(new FileInfo(path), false, latin1);
            writer.Write("grüße");
            writer.Flush();
            writer.Close();
            // Latin-1 uses one byte per character and writes no preamble, so the five characters
            // make a 5-byte file.
            Assert.Equal(5, new FileInfo(path).Length);
            new SpcfTextFileWriterImpl(Spcf.Factory.CreateFile(path), true, latin1).Close();
            new SpcfTextFileWriterImpl(path, true, SpcfEncoding.UTF_16BE).Close();
            // The file still decodes as exactly "grüße", so neither of the append-then-close
            // writers above added any bytes.
            Assert.Equal("grüße", new SpcfTextFileReaderImpl(path, latin1).ReadLine());
            Assert.Equal("grüße", new SpcfTextFileReaderImpl(new FileInfo(path), latin1).ReadLine());
            Assert.Equal("grüße", new SpcfTextFileReaderImpl(Spcf.Factory.CreateFile(path), latin1).ReadLine());
            // Reading without an encoding does not decode the Latin-1 bytes for ü and ß back to
            // the same text.
            Assert.NotEqual("grüße", new SpcfTextFileReaderImpl(Spcf.Factory.CreateFile(path)).ReadLine());
        }

        [Fact]
        public void MissingFilesAreNotFound()
        {
            string missing = PathOf("missing.txt");
            Assert.Throws<SpcfFileNotFoundException>(() => new SpcfTextFileReaderImpl(missing));
            Assert.Throws<SpcfFileNotFoundException>(() => new SpcfTextFileReaderImpl(new FileInfo(missing), null));
            Assert.Throws<SpcfFileNotFoundException>(() => new SpcfTextFileReaderImpl(Spcf.Factory.CreateFile(missing), null));
            Assert.Throws<SpcfFileNotFoundException>(() => new SpcfBinaryFileReaderImpl(missing));
            // A writer whose folder does not exist fails with the broader SpcfIOException, not
            // SpcfFileNotFoundException.
            Assert.Throws<SpcfIOException>(() => new SpcfTextFileWriterImpl(PathOf("no/such/dir.txt"), false));
        }

        [Fact]
        public void BinaryFilesRoundTripBigEndian()
        {
            string path = PathOf("b.bin");
            SpcfBinaryFileWriterImpl writer = new SpcfBinaryFileWriterImpl(path);
            writer.Write(1);
            writer.Write((short)-2);
            writer.Write(3L);
            writer.Write(1.5f);
            writer.Write(-2.5);
            writer.Write(true);
            writer.Write('é');
            writer.Write((sbyte)-1);
            writer.Write(new sbyte[] { 7, 8, 9 }, 1, 2);
            writer.Flush();
            writer.Close();
            byte[] bytes = File.ReadAllBytes(path);
            // Values are big-endian: the int 1 is 0,0,0,1 and the short -2 is FF FE.
            Assert.Equal(new byte[] { 0, 0, 0, 1, 0xFF, 0xFE }, bytes[..6]);

            SpcfBinaryFileReaderImpl reader = new SpcfBinaryFileReaderImpl(new FileInfo(path));
            Assert.Equal(1, reader.ReadInt());
            Assert.Equal(-2, reader.ReadShort());
            Assert.Equal(3L, reader.ReadLong());
            Assert.Equal(1.5f, reader.ReadFloat());
            Assert.Equal(-2.5, reader.ReadDouble());
            Assert.True(reader.ReadBoolean());
            Assert.Equal('é', reader.ReadChar());
            // ReadByte returns the signed value, so the sbyte -1 comes back as -1 and not 255.
            Assert.Equal(-1, reader.ReadByte());
            sbyte[] rest = new sbyte[3];
            // Only 8 and 9 remain, so a request for 3 returns 2 and leaves the last slot 0.
            Assert.Equal(2, reader.Read(rest, 0, 3));
            Assert.Equal(new sbyte[] { 8, 9, 0 }, rest);
            Assert.Equal(-1, reader.Read());
            reader.Close();

            // Append mode adds after the existing bytes: the first int still reads 1, and the
            // length grows by exactly one.
            SpcfBinaryFileWriterImpl appender = new SpcfBinaryFileWriterImpl(Spcf.Factory.CreateFile(path), true);
            appender.Write((sbyte)5);
            appender.Close();
            SpcfBinaryFileReaderImpl again = new SpcfBinaryFileReaderImpl(Spcf.Factory.CreateFile(path));
            Assert.Equal(1, again.ReadInt());
            again.Close();
            Assert.Equal(bytes.Length + 1, new FileInfo(path).Length);
        }
    }
}
